using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using BrimeDex.APIShared;
using System.Data;
using BrimeDex.DIF4.Core.Dosing;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// This Object represents a state drug schedule for a given monitor
    /// concept.  It is returned from a API query as part of a Controlled
    /// Substance Schedule Search.
    ///  The data is from the CONTROLLEDSUBSTANCE_FED_SCHEDULE (CSFS) table
    /// in the DIF4 DB and can contain, not only concepts which are part
    /// of a federal drug schedule, but also those which are not part of a
    /// federal drug schedule(i.e. if the state schedule has no relationship
    /// to the federal schedule).  There are distinguished by the federalschedule_cd
    /// field in the CSFS table which is available as a property in the DrugSchedule
    /// class, but not part of a StateDrugSchedule object.
    /// 
    /// For example, if you queried the API for alcohol: DrugControlSchedules_GetState_for_Alcohol.
    /// The results as collected in the StateDrugSchedule objects would then show
    /// federal drug schedule 9(in each state) and then federalschedule_cd = '4' for the state of louisiana,
    /// alaska, and Michigan.
    /// 
    /// </summary>
    [Serializable]
    public sealed class StateDrugSchedule : DrugSchedule,
        IEquatable<StateDrugSchedule>, IEquatable<Object>
    { 
        #region Fields

        /// <summary>
        /// Column ordinals of the state schedule queries. Column 0 and the ordinals passed to the
        /// base are read by DrugSchedule.
        /// </summary>
        private const Int32 FIELD_STARTDATE = 1;
        private const Int32 FIELD_ENDDATE = 2;
        private const Int32 FIELD_CODEVALUE_DIFCODE = 3;
        private const Int32 FIELD_STATESCHEDULECODE = 4;
        private const Int32 FIELD_STATECODE = 5;
        private const Int32 FIELD_NARCOTIC_IND = 6;

        private StateFederalDIFCode stateFederalDIFCode;
        private GALRITIXStateCode stateCode;

        #endregion
        /// <summary>
        /// The parameterless constructor leaves every field unset. The state code and the
        /// comparison code stay null until they are assigned some other way.
        /// </summary>
        public StateDrugSchedule()
            : base()
        {
            //This constructor is here for legacy serialization.
        }
        /// <summary>
        /// The comparison code is looked up leniently and may be null for an unknown value. The
        /// state code uses GetInstanceX, so it has to resolve.
        /// </summary>
        private StateDrugSchedule(DataRow row)
            : base(row, FIELD_STARTDATE, FIELD_ENDDATE, FIELD_STATESCHEDULECODE, 
                FIELD_NARCOTIC_IND, DrugScheduleType.StateSchedule)
        {

            // Set all field values
            stateFederalDIFCode = StateFederalDIFCode.GetInstance(Utils.GetString(row, FIELD_CODEVALUE_DIFCODE));
            stateCode = GALRITIXStateCode.GetInstanceX(Utils.GetString(row, FIELD_STATECODE));
        }

        #region IEquatable

        /// <summary>
        /// Two schedules are equal when the base schedule fields, the multi-source flag, the state
        /// and the comparison code all match. Comparing the flag can trigger its lazy load on both
        /// objects.
        /// </summary>
        public bool Equals(StateDrugSchedule other)
        {
            if(other == null) return false;
            return this.IsMultiSource.Equals(other.IsMultiSource)  &&
                base.Equals(other) &&
                this.StateCode.Equals(other.StateCode)&&
                Object.Equals(this.StateFederalDIFCode, other.StateFederalDIFCode);
            

        }

        /// <summary>
        /// Casting to StateDrugSchedule makes any other type compare unequal.
        /// </summary>
        public bool Equals(object other)
        {
            return other == null? false: this.Equals(other as StateDrugSchedule);
        }
        #endregion

        /// <summary>
        /// This property indicates the relationship of the StateSchedule to the
        /// FederalSchedule.  If a concept is not part of a federal schedule then
        /// it will show NotOnSchedule.  This mirrors the use of (or lack of) the
        /// 're-infers to federal drug schedule' element in DCX.
        /// 
        /// </summary>
        public StateFederalDIFCode StateFederalDIFCode
        {
            get { return stateFederalDIFCode; }
        }

        /// <summary>
        /// Gets the State Code (example MI, or AL) for the DrugSchedule object.
        /// </summary>
        public GALRITIXStateCode StateCode
        {
            get { return stateCode; }
        }

        private bool isMultisource;
        private bool isMultiSourceLoaded = false;
        /// <summary>
        /// Lazily asks whether this concept is multi-source for this state. The flag is set only
        /// after the value is stored, so a reader that sees the flag also sees the value. Two
        /// threads can both do the lookup, but each stores the same result.
        /// </summary>
        public bool IsMultiSource
        {
            get
            {
                if (!isMultiSourceLoaded)
                {
                    lock (lockit)
                    {
                        isMultisource = ControlledSubstanceMultiSourceCode.IsMultiCode(
                            this.univID, this.StateCode, ControlledSubstanceMultiSourceCode.StateSchedule);
                        isMultiSourceLoaded = true;
                    }
                }
                return isMultisource;
            }
        }

        private class Factory
        {
            #region Fields

            private const String CACHE_NAME = "StateDrugSchedule";

            #endregion

            #region Constructors
            /// <summary>
            /// The static constructor registers the named cache before getCache is first called.
            /// </summary>
            static Factory()
            {
                Cache.Register(CACHE_NAME,
                    new GALRITIXObjectCache(UnivIDDomain.GALRITIX));
            }
            #endregion

            #region Public and Private Methods

            private static ICache getCache()
            {
                return Cache.GetCache(CACHE_NAME);
            }

            private static StateDrugSchedule[] get(UnivID id)
            {
                return (StateDrugSchedule[])getCache().GetItem(id.ToString());
            }

            /// <summary>
            /// If another caller already cached schedules for this ID, that array is kept and
            /// returned. The cache then holds one array per concept.
            /// </summary>
            private static StateDrugSchedule[] put(UnivID id, List<StateDrugSchedule> schedules)
            {
                StateDrugSchedule[] rv = get(id);
                if (rv == null)
                {
                    getCache().Put(id.ToString(), rv = schedules.ToArray());
                }
                return rv;
            }

            /// <summary>
            /// Returns every state schedule for a concept, cached by its ID string. An ID of an
            /// unsupported type gives an empty array and is never cached or queried.
            /// </summary>
            public static StateDrugSchedule[] GetInstance(UnivID id)
            {
                getCache();
                StateDrugSchedule[] items = get(id);

                if (items == null)
                {
                    string sql = "";

                    // Only dispensable drugs, packaged drugs and external vocabulary concepts have
                    // a state schedule query. The ID string is passed as a bound parameter.
                    if(DispensableDrug.UnividType.Equals(id.UnivIDType)) {
                        sql = "ControlledSubstances_StateSchedule_DispensableDrug";
                    } else if(PackagedDrug.UnividType.Equals(id.UnivIDType)){
                        sql = "ControlledSubstances_StateSchedule_PackagedDrug";
                    } else if(ExternalVocabularyGALRITIXAssociated.UnividType.Equals(id.UnivIDType)) {
                        sql = "ControlledSubstances_StateSchedule_ExternalVocab";
                    } else {
                        return Enumerable.Empty<StateDrugSchedule>().ToArray();
                    }

                    using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(sql,
                        new DataConnectionSQLParameter(
                            DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
                            DbType.String, id.ToString()), null))
                    {
                        List<StateDrugSchedule> schedules = new List<StateDrugSchedule>(dt.Rows.Count);
                        foreach (DataRow row in dt.Rows)
                        {
                            schedules.Add(new StateDrugSchedule(row));
                        }
                        items = put(id, schedules);
                    }
                }

                return items;
            }

            /// <summary>
            /// Dates are validated before anything is loaded. The full cached list is then narrowed
            /// by state and by date.
            /// </summary>
            public static StateDrugSchedule[] GetInstance(
         UnivID id, DateTime? startdate, DateTime? enddate, List<GALRITIXStateCode> states)
            {

                StateDrugScheduleCollection.validateDate(startdate, enddate);
                return StateDrugScheduleCollection.GetInstance(id, startdate, enddate, states);
            }

            private class StateDrugScheduleCollection : ControlledSubstanceCollection
            {
                private StateDrugScheduleCollection()
                {

                }

                public static StateDrugSchedule[] GetInstance(
                    UnivID id, DateTime? startdate, DateTime? enddate, List<GALRITIXStateCode> states)
                {
                    StateDrugScheduleCollection cdsc =
                        new StateDrugScheduleCollection(Factory.GetInstance(id));
                    // The state filter runs first, then the date logic, both over the full
                    // per-concept list.
                    return cdsc.Filter(states).ScheduleDateLogicFilter(startdate, enddate).ToStateDrugScheduleArray();
                }

                private StateDrugScheduleCollection(StateDrugSchedule[] items)
                {
                    foreach (StateDrugSchedule item in items)
                    {
                        this.Add(item);
                    }
                }

                public StateDrugScheduleCollection Filter(List<GALRITIXStateCode> states)
                {
                    // A null or empty state list means all states, and the same collection is
                    // returned unfiltered.
                    if (states == null || states.Count == 0) return this;

                    StateDrugScheduleCollection stateDrugSchedules = new StateDrugScheduleCollection();

                    foreach (StateDrugSchedule drugschedule in this.ToArray())
                    {
                        if (states.Contains(drugschedule.StateCode))
                        {
                            stateDrugSchedules.Add(drugschedule);
                        }
                    }
                    return stateDrugSchedules;
                }
            }
            #endregion
        }

       internal static StateDrugSchedule[] GetInstance(
             UnivID id, DateTime? startdate, DateTime? enddate, List<GALRITIXStateCode> states)
        {
            return Factory.GetInstance(id, startdate, enddate, states);
        }

       /// <summary>
       /// Builds WHERE clauses into the query template's {0} slot. Exact IDs combined with concept
       /// types take one path. Otherwise the ID list is built, and an empty result is returned
       /// without querying if everything was filtered out.
       /// </summary>
       internal static List<StateDrugSchedule> Search(StateDrugScheduleSearchFilter filter)
       {
           StringBuilder sb = new StringBuilder(Utilities.GetSQLText("ControlledSubstances_StateSchedule"));
           StringBuilder unividFilters = new StringBuilder();

           if (filter.DrugsToInclude.Count > 0 && filter.ConceptTypesInclude.Count>0)
           {
               filter.buildExactAndConceptType(ref unividFilters);
           }
           else
           {
               if (filter.buildUnividStringOrReturnTrueBecauseEverythingWasFilteredOut(ref unividFilters))
               {
                   return new List<StateDrugSchedule>();//Short circuit
               }
               filter.buildUnividList(ref unividFilters);
           }
           filter.buildDates(ref unividFilters);
           filter.buildStates(ref unividFilters);
           filter.buildSchedules(ref unividFilters);

           // Null codes are skipped. If all codes are null, no IN clause is added, because the
           // list is opened only on the first non-null code.
           if (filter.StateFederalDIFCodesToInclude.Count > 0)
           {
               bool first = true;
               foreach (StateFederalDIFCode code in filter.StateFederalDIFCodesToInclude)
               {
                   if (code != null)
                   {
                       // Codes are quoted inline, so single quotes are doubled to keep the literal
                       // intact. For example, a'b becomes 'a''b'.
                       string codeValue = (code.CodeValue ?? String.Empty).Replace("'", "''");
                       if (first)
                       {
                           first = false;
                           unividFilters.AppendFormat(" and a.statefederaldiff_cd in ('{0}'", codeValue);
                       }
                       else
                       {
                           unividFilters.AppendFormat(",'{0}'", codeValue);
                       }
                   }
               }
               if (!first)
               {
                   unividFilters.Append(")");
               }
           }

           // Stored narcotic flags are uppercase, so the literals must be 'Y' and 'N'. Any other
           // inclusion value adds no narcotic clause.
           if (filter.NarcoticInclusion == ControlledSubstanceNarcoticInclusion.NarcoticOnly)
           {
               unividFilters.Append(" and c.propertyvalue = 'Y'");//uppercase Y or N
           }
           else if (filter.NarcoticInclusion == ControlledSubstanceNarcoticInclusion.NonNarcoticOnly)
           {
               unividFilters.Append(" and c.propertyvalue = 'N'");//uppercase Y or N
           }

           using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("State_ControlledSubstanceSearch",
               String.Format(sb.ToString(), unividFilters.ToString())))
           {
               List<StateDrugSchedule> schedules = new List<StateDrugSchedule>(dt.Rows.Count);
               foreach (DataRow row in dt.Rows)
               {
                   schedules.Add(new StateDrugSchedule(row));
               }
               return schedules;

           }
       }
        
    }
}
