/*
 * Holds search criteria for controlled-substance schedule and monitor queries. Its build methods
 * append SQL WHERE fragments, each starting with " and", to a builder that already contains a
 * "1=1" condition. Drug IDs become an IN list filtered by narcotic inclusion, and concept types
 * become LIKE prefix patterns. Dates, states and schedules each become their own condition, and
 * criteria covering every known code add nothing. DrugLimit is read once from configuration,
 * defaulting to 500, and sets how many drugs a subclass puts in one query. getBaseElements copies
 * the criteria into a new filter when a subclass splits a search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core.Dosing;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Property getters return new empty lists when the backing fields are null, so build methods
    /// and loops never see null collections.
    /// </summary>
    public abstract class ScheduleMonitorSearchFilter
    {

        /// <summary>
        /// Creates a maximum number of GALRITIX drug ids in the WHERE clause of the SQL call
        /// </summary>
        internal static int DrugLimit = Config.HasSetting("SFCS_DrugConceptIdsPerQuery") ? Convert.ToInt32(Config.GetSetting("SFCS_DrugConceptIdsPerQuery")) : 500;
                
        /// <summary>
        /// Defaults to ActiveWithin, so date bounds match rows whose active period overlaps the
        /// range unless a caller changes the type.
        /// </summary>
        internal ScheduleOrMonitorDateSearchType dateSearchType = ScheduleOrMonitorDateSearchType.ActiveWithin;
        internal List<DrugScheduleCode> schedules = new List<DrugScheduleCode>();
        internal List<StateFederalDIFCode> stateFederalDIFCodeInclude = new List<StateFederalDIFCode>();
        internal List<ControlledSubstanceConceptType> types = new List<ControlledSubstanceConceptType>();
        internal List<GALRITIXStateCode> states = new List<GALRITIXStateCode>();        
        internal List<IUnivIDObject> univids = new List<IUnivIDObject>();        
        /// <summary>
        /// Both keeps every drug ID, so no narcotic lookup runs unless a caller sets another value.
        /// </summary>
        internal ControlledSubstanceNarcoticInclusion narcoInclusion = ControlledSubstanceNarcoticInclusion.Both;

        internal ControlledSubstanceNarcoticInclusion NarcoticInclusion { get { return narcoInclusion; } }

        /// <summary>
        /// The Date Type to refer to when evaluating the controlled substances and states against this search filter
        /// </summary>
        public ScheduleOrMonitorDateSearchType DateSearchType
        {
            get
            {
                return dateSearchType;
            }
            set
            {
                dateSearchType = value;
            }
        }

        /// <summary>
        /// A range of drug classifications to be returned.
        /// </summary>
        public List<ControlledSubstanceConceptType> ConceptTypesInclude 
        {
            // When the backing field is null, this returns a new empty list, and items added to it
            // are lost.
            get
            {
                if (types != null)
                    return types;
                return new List<ControlledSubstanceConceptType>(); 
            }
            set
            {
                types = value;
            }
        }

        /// <summary>
        /// A list of UnivIDs representing a list of drugs to Include in the search.
        /// </summary>
        public List<IUnivIDObject> DrugsToInclude 
        {
            get
            {
                if (univids != null)
                    return univids;
                return new List<IUnivIDObject>(); 
            }
            set
            {
                univids = value;
            }
        }

        /// <summary>
        /// The Start Date of the date range.  A valid date or default(DateTime.MinValue)
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// The End Date of the date range.  A valid date or default(DateTime.MinValue)
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// List of schedule codes provided for the search
        /// </summary>
        List<DrugScheduleCode> ScheduleCodeInclude 
        {
            // Readable only inside this class. It is filled through the schedules field or through
            // getBaseElements on a copy.
            get
            {
                if (schedules != null)
                    return schedules;

                // Do not return null because calls like getDistinctDrugsToInclude will need to iterate
                return new List<DrugScheduleCode>();
            }
        }
        
        /// <summary>
        /// Returns true if the provided search is going to include all schedule codes
        /// </summary>
        internal bool isAllSchedules
        {
            // True when every code from GetAll is in the list. Selecting every code adds no
            // restriction, so buildSchedules then skips the clause.
            get
            {
                foreach (DrugScheduleCode scheduleCode in DrugScheduleCode.GetAll())
                {
                    if (!ScheduleCodeInclude.Contains(scheduleCode))
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Appends nothing when no schedules are given or when all are given. For example, codes
        /// "2" and "3" with column name c append " and a.c in ('2','3')". Null entries are skipped,
        /// and if all are null no clause is added.
        /// </summary>
        internal void buildSchedules(ref StringBuilder sb, string columnname)
        {
            if (ScheduleCodeInclude.Count > 0 && !isAllSchedules)
            {
                bool first = true;
                foreach (DrugScheduleCode scd in ScheduleCodeInclude)
                {
                    if (scd != null)
                    {
                        if (first)
                        {
                            first = false;
                            sb.AppendFormat(" and a.{0} in ('{1}'", columnname, scd.CodeValue);
                        }
                        else
                        {
                            sb.AppendFormat(",'{0}'", scd.CodeValue);
                        }
                    }
                }
                if (!first)
                {
                    sb.Append(")");
                }
            }
        }

        /// <summary>
        /// Returns true if the provided search is going to include all state codes
        /// </summary>
        internal bool isAllStates
        {
            // Same rule as isAllSchedules, applied to state codes for buildStates.
            get
            {
                foreach (GALRITIXStateCode stateCode in GALRITIXStateCode.GetAll())
                {
                    if (!States.Contains(stateCode))
                        return false;
                }
                return true;
            }
        }


        /// <summary>
        /// List of state codes provided for the search
        /// </summary>
        internal List<GALRITIXStateCode> States 
        {
            get
            {
                if (states != null)
                    return states;
                return new List<GALRITIXStateCode>(); 

            }
        }
                 
        /// <summary>
        /// Produces " and (1=1  and (a.drugunivid in ('D1','D2')) or ( 1=1  and (a.drugunivid like
        /// 'C%')))". Because AND binds tighter than OR, this matches either the listed drugs or the
        /// concept prefixes. When every drug is filtered out, the partial builder is dropped and
        /// only the prefix condition is added to sb.
        /// </summary>
        internal void buildExactAndConceptType(ref StringBuilder sb)
        {
            StringBuilder itemIDs = new StringBuilder(" and (1=1 ");
            if (buildUnividStringOrReturnTrueBecauseEverythingWasFilteredOut(ref itemIDs))
            {
                this.buildUnividList(ref sb);
                return;
            }            

            itemIDs.Append(" or ( 1=1 ");
            buildUnividList(ref itemIDs);
            itemIDs.Append("))");
            sb.Append(itemIDs);
        }

        /// <summary>
        /// Both keeps every non-null drug, NarcoticOnly keeps those IsNarcotic reports true for,
        /// and NonNarcoticOnly keeps the rest. Single quotes in IDs are doubled. It returns true
        /// only when drugs were given but none were kept. In that case, only the closing "))" was
        /// appended, so callers must discard sb or stop. With no drugs, it returns false and
        /// appends nothing.
        /// </summary>
        internal bool buildUnividStringOrReturnTrueBecauseEverythingWasFilteredOut(ref StringBuilder sb)
        {
            if (DrugsToInclude.Count > 0)
            {
                bool first = true;
                int count = 0;
                foreach (IUnivIDObject item in DrugsToInclude)
                {
                    if (item != null)
                    {
                        if (NarcoticInclusion == ControlledSubstanceNarcoticInclusion.Both ||
                            (NarcoticInclusion == ControlledSubstanceNarcoticInclusion.NarcoticOnly && ControlledSubstanceNarcotic.IsNarcotic(item.ID)) ||
                            (NarcoticInclusion == ControlledSubstanceNarcoticInclusion.NonNarcoticOnly && !ControlledSubstanceNarcotic.IsNarcotic(item.ID)))
                        {
                            count = count + 1;
                            if(first)
                            {
                                sb.AppendFormat(" and (a.drugunivid in ('{0}'"
                                    , item.ID.ToString().Replace("'", "''"));
                                first = false;
                            }
                            else
                            {
                                sb.AppendFormat(",'{0}'", item.ID.ToString().Replace("'", "''"));
                            }
                        }
                    }
                }
                sb.Append("))");
                return first;
                
            }
            return false;
        }

        /// <summary>
        /// Builds the sb object based on the univids
        /// 
        /// assumes that sb has filled in the 1=1
        /// </summary>
        /// <param name="sb"></param>
        internal void buildUnividList(ref StringBuilder sb)
        {
            bool first = true;
            foreach (ControlledSubstanceConceptType item in ConceptTypesInclude)
            {
                if (item != null)
                {
                    if (first)
                    {
                        sb.AppendFormat(" and (a.drugunivid like '{0}%'"
                            , item.ToString());
                        first = false;
                    }
                    else
                    {
                        sb.AppendFormat(" or a.drugunivid like '{0}%'", item.ToString());
                    }
                }
            }

            if (!first)
            {
                sb.Append(")");
            }
        }

        internal void buildDates(ref StringBuilder sb)
        {
            // DateTime.MinValue means a bound is unset, so a search with neither bound adds no
            // date condition.
            if (StartDate == DateTime.MinValue && EndDate == DateTime.MinValue)
            {
                return;
            }
            else
            {
                // Only checked when both bounds are set. With StartDate 2021-05-01 and EndDate
                // 2021-04-01, this throws before any SQL is appended.
                if (StartDate != DateTime.MinValue && EndDate != DateTime.MinValue && StartDate > EndDate)
                {
                    throw new ArgumentOutOfRangeException("The start date must be less than or equal to the end date");
                }
            }

            // ActiveWithin matches rows whose active period overlaps the range; a null enddate means
            // still active. StartsWithin matches rows whose startdate falls within the range. Dates are
            // compared as yyyyMMdd text, for example 2020-03-05 becomes '20200305'.
            if (dateSearchType == ScheduleOrMonitorDateSearchType.ActiveWithin)
            {
                if (StartDate != DateTime.MinValue && EndDate != DateTime.MinValue)
                {
                    sb.AppendFormat(" and (a.enddate >= '{0}' or a.enddate is null) and a.startdate <= '{1}'", StartDate.ToString("yyyyMMdd"), EndDate.ToString("yyyyMMdd"));
                }
                else if (StartDate != DateTime.MinValue)
                {
                    // With only StartDate 2020-01-01, this appends " and ('20200101' <= a.enddate
                    // or a.enddate is null)".
                    sb.AppendFormat(" and ('{0}' <= a.enddate or a.enddate is null)", StartDate.ToString("yyyyMMdd"));
                }
                else
                {
                    sb.AppendFormat(" and (a.startdate <= '{0}')", EndDate.ToString("yyyyMMdd"));
                }
            }
            else // (dateSearchType == ScheduleOrMonitorDateSearchType.StartsWithin)
            {
                if (StartDate != DateTime.MinValue && EndDate != DateTime.MinValue)
                {
                    sb.AppendFormat(" and '{0}' <= a.startdate and a.startdate <= '{1}'", StartDate.ToString("yyyyMMdd"), EndDate.ToString("yyyyMMdd"));
                }
                else if (StartDate != DateTime.MinValue)
                {
                    sb.AppendFormat(" and ('{0}' <= a.startdate)", StartDate.ToString("yyyyMMdd"));
                }
                else
                {
                    sb.AppendFormat(" and (a.startdate <= '{0}')", EndDate.ToString("yyyyMMdd"));
                }
            }
        }

        internal void buildStates(ref StringBuilder sb)
        {
            // Skipped when no states are given or when they cover every known state. For example,
            // two states with code values X and Y give " and a.state_cd in ('X','Y')".
            if (States.Count > 0 && !isAllStates)
            {
                sb.Append(" and a.state_cd in (");
                bool first = true;
                foreach (GALRITIXCode stateCode in States)
                {
                    if (stateCode != null)
                    {
                        if (first)
                        {
                            first = false;
                            sb.AppendFormat("'{0}'", stateCode.CodeValue);
                        }
                        else
                        {
                            sb.AppendFormat(",'{0}'", stateCode.CodeValue);
                        }
                    }
                }
                if (!first)
                {
                    sb.Append(")");
                }
            }
        }
        
        /// <summary>
        /// Copies dates, narcotic inclusion, states, schedules and date search type into rv,
        /// appending to its existing lists. Drug IDs and concept types are not copied. It returns
        /// rv so subclasses can cast it back to their own type.
        /// </summary>
        internal virtual ScheduleMonitorSearchFilter getBaseElements(ScheduleMonitorSearchFilter rv)
        {
            rv.EndDate = this.EndDate;
            rv.StartDate = this.StartDate;

            rv.narcoInclusion = this.NarcoticInclusion;

            if (this.States != null)
                rv.States.AddRange(this.States.ToArray());

            if (this.ScheduleCodeInclude != null)
                rv.ScheduleCodeInclude.AddRange(this.ScheduleCodeInclude.ToArray());

            rv.DateSearchType = this.DateSearchType;
            return rv;
        }

        /// <summary>
        /// Returns the list of expanded univids including those that would appear in the cross reference for external vocab queries
        /// </summary>
        /// <returns></returns>
        internal IUnivIDObject[] getDistinctDrugsToInclude()
        {
            // Removes duplicates by ID text, keeping the first occurrence. It also drops any drug
            // whose ID starts with a selected concept type, since the prefix query already covers
            // it. For example, with concept type "X" and drugs "X1", "Y2", "Y2", only one "Y2" is
            // returned.
            Dictionary<string, IUnivIDObject> rv = new Dictionary<string, IUnivIDObject>();
            foreach (IUnivIDObject item in DrugsToInclude)
            {
                if (item != null)
                {
                    string univid = item.ID.ToString();
                    if (!rv.ContainsKey(univid))
                    {
                        bool addIt = true;
                        if (ConceptTypesInclude != null && ConceptTypesInclude.Count > 0)
                        {
                            foreach (ControlledSubstanceConceptType conceptType in ConceptTypesInclude)
                            {
                                if (univid.StartsWith(conceptType.ToString()))
                                {
                                    addIt = false;
                                    break;
                                }
                            }
                        }
                        if(addIt)
                            rv.Add(univid, item);
                    }
                }
            }
            return rv.Values.ToArray();
        }
    }
}
