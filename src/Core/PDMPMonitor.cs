/*
 * Models one row of a drug monitoring table: a drug ID, a state, a list type, a source and an
 * active date range. The factory loads every row for one drug ID with a named SQL text and caches
 * the resulting array under that ID. Later calls filter a copy of that array in memory by states,
 * list type and dates. Search instead builds a full WHERE clause from a PDMPMonitorSearchFilter
 * and queries each time, without the cache. The static constructor registers the cache before any
 * factory lookup can use it.
 */
using BrimeDex.DIF4.Core.Dosing;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using BrimeDex.APIShared;
namespace BrimeDex.DIF4.Core
{
    public sealed class PDMPMonitor : IEquatable<PDMPMonitor>, IEquatable<object>
    {
        /// <summary>
        /// The static constructor registers the cache under this name, and Factory.getCache looks
        /// it up by the same name, so the two must match.
        /// </summary>
        private const string CACHE_NAME = "PDMPMonitor";
        /// <summary>
        /// Column indexes the constructor reads from each DataRow. They must follow the column
        /// order of the "ControlledSubstances_PDMPMonitor" SQL text.
        /// </summary>
        private const int FIELD_DRUGUNIVID = 0;
        private const int FIELD_CODEVALUE_STATECODE = 1;
        private const int FIELD_STARTDATE = 2;
        private const int FIELD_ENDDATE = 3;
        private const int FIELD_CODEVALUE_MONITORTYPE = 4;
        private const int FIELD_CODEVALUE_MONITORSOURCE = 5;

        /// <summary>
        /// Compares field by field, including the runtime type and the parsed Start/End dates
        /// rather than the raw date strings. Reading IsMultiSource on both objects triggers its
        /// lazy lookup the first time.
        /// </summary>
        public bool Equals(PDMPMonitor other)
        {
            return other != null &&
                  this.univID.Equals(other.univID) &&
                  this.GetType().Equals(other.GetType()) &&
                  this.Start.Equals(other.Start) &&
                  this.End.Equals(other.End) &&
                  this.SourceCode.Equals(other.SourceCode) &&
                  this.IsMultiSource.Equals(other.IsMultiSource) &&
                  this.ListTypeCode.Equals(other.ListTypeCode) &&
                  this.StateCode.Equals(other.StateCode);
        }

        #region Hidden or Unused Interface Methods
        public override int GetHashCode()
        {
            // Required for an object that supports IEquatable
            // https://msdn.microsoft.com/en-us/library/ms224763.aspx
            return base.GetHashCode() ^ base.GetHashCode();
        }

        /// <summary>
        /// Accepts only PDMPMonitor instances and then hands off to the typed Equals, so any other
        /// type compares unequal.
        /// </summary>
        public override bool Equals(object other)
        {
            return other != null && other is PDMPMonitor && this.Equals(other as PDMPMonitor);
        }

        #endregion Hidden or Unused Interface Methods

        /// <summary>
        /// The drug identifier as read from the row. The constructor sets isExternal when its text
        /// contains a hyphen, and that flag decides whether Drug or ExternalDrug resolves it.
        /// </summary>
        private UnivID univID;
        private PDMPSourceCode pdmpSourceCode;
        private PDMPListTypeCode pdmpListTypeCode;
        private GALRITIXStateCode stateCode;
        /// <summary>
        /// The raw date text from the row. Start and End expose the parsed forms instead.
        /// </summary>
        private string startDate, endDate;
        private bool isMultisource = false;
        /// <summary>
        /// Stays false until IsMultiSource has run its lookup once. After that, isMultisource holds
        /// the cached answer.
        /// </summary>
        private bool isMultiSourceLoaded = false;
        private bool isExternal = false;
        /// <summary>
        /// Parsed from startDate/endDate in the constructor. They stay null when the text is blank,
        /// and Between then passes null to the date rule.
        /// </summary>
        private DateTime? startCalculatedDate = null;
        private DateTime? endCalculatedDate = null;

        /// <summary>
        /// Per-instance lock that guards the lazy IsMultiSource lookup.
        /// </summary>
        private object lockit = new object();

        /// <summary>
        /// Runs once, before the type's first use. The Factory's cache lookups depend on this
        /// registration.
        /// </summary>
        static PDMPMonitor()
        {
            // Register the cache by name
            Cache.Register(CACHE_NAME, new GALRITIXObjectCache(UnivIDDomain.GALRITIX));
        }

        /// <summary>
        /// return true if the drug is from an external source
        /// </summary>
        public bool DrugIsExternallyDefined
        {
            get
            {
                return isExternal;
            }
        }

        public PDMPSourceCode SourceCode
        {
            get
            {
                return pdmpSourceCode;
            }
        }

        public PDMPListTypeCode ListTypeCode
        {
            get
            {
                return pdmpListTypeCode;
            }
        }

        public string StartDate
        {
            get
            {
                return startDate;
            }
        }

        public string EndDate
        {
            get
            {
                return endDate;
            }
        }

        /// <summary>
        /// gets the fdbcodedescription id if the drug is not in a designated external vocabulary
        /// </summary>
        public IFDBDrugConcept Drug
        {
            get
            {
                // At most one of Drug and ExternalDrug returns a value, and isExternal chooses
                // which one looks up the ID.
                if (!isExternal)
                {
                    return (IFDBDrugConcept)CodeDescription.GetInstance(univID);
                }
                else
                    return null;
            }
        }

        public ExternalVocabularyGALRITIXAssociated ExternalDrug
        {
            get
            {
                if (isExternal)
                {
                    return DrugSchedule.GetExternalVocab(univID);
                }
                else return null;
            }
        }

        /// <summary>
        /// Gets a value indicating which state this schedule is valid for
        /// </summary>
        public GALRITIXStateCode StateCode
        {
            get
            {
                return stateCode;
            }
        }

        /// <summary>
        /// Is this drug contained in the multiple source drug list for the particular drug in question?
        /// </summary>
        public bool IsMultiSource
        {
            get
            {
                // The first read runs the multi-source lookup for this drug, state and list type
                // and then sets the flag. Later reads return the stored value without calling the
                // lookup again. The flag is checked before the lock is taken, so concurrent first
                // readers may each run the lookup.
                if (!isMultiSourceLoaded)
                {
                    lock (lockit)
                    {
                        isMultisource = ControlledSubstanceMultiSourceCode.IsMultiCode(univID, StateCode, ControlledSubstanceMultiSourceCode.PDMPListType);
                        isMultiSourceLoaded = true;
                    }
                }
                return isMultisource;
            }
        }

        /// <summary>
        /// Parsed start date, or null. PDMPMonitorCollection.Between uses Start and End to keep or
        /// drop each item.
        /// </summary>
        internal DateTime? Start
        {
            get
            {
                return startCalculatedDate;
            }
        }

        internal DateTime? End
        {
            get
            {
                return endCalculatedDate;
            }
        }

        /// <summary>
        /// Builds an instance from one query row. The state, list type and source codes come from
        /// GetInstance calls, which yield null for unknown values rather than throwing. Each date
        /// is parsed only when its text is not blank.
        /// </summary>
        private PDMPMonitor(DataRow row)
        {
            univID = new UnivID(Utils.GetString(row, FIELD_DRUGUNIVID));
            stateCode = GALRITIXStateCode.GetInstance(Utils.GetString(row, FIELD_CODEVALUE_STATECODE));
            startDate = Utils.GetString(row, FIELD_STARTDATE);
            pdmpListTypeCode = PDMPListTypeCode.GetInstance(Utils.GetString(row, FIELD_CODEVALUE_MONITORTYPE));
            pdmpSourceCode = PDMPSourceCode.GetInstance(Utils.GetString(row, FIELD_CODEVALUE_MONITORSOURCE));

            endDate = Utils.GetString(row, FIELD_ENDDATE);
            if (!String.IsNullOrWhiteSpace(StartDate))
            {
                startCalculatedDate = Utilities.convertToDateTime(StartDate);
            }

            if (!string.IsNullOrWhiteSpace(EndDate))
            {
                endCalculatedDate = Utilities.convertToDateTime(EndDate);
            }

            // For example, an ID whose text contains "-" is treated as external vocabulary, while
            // one without a hyphen is a coded drug.
            isExternal = univID.ToString().Contains("-");
        }

        /// <summary>
        /// Entry point for cached, filtered retrieval: the Factory loads or reuses all rows for the
        /// ID, then narrows them by states, list type and dates.
        /// </summary>
        internal static PDMPMonitor[] GetInstance(UnivID id,
            DateTime? startdate, DateTime? enddate, List<GALRITIXStateCode> states, PDMPListTypeCode listype)
        {
            return Factory.GetInstance(id, startdate, enddate, states, listype);
        }

        /// <summary>
        /// Runs an uncached query whose WHERE clause is assembled from the filter's criteria, and
        /// returns one monitor per result row.
        /// </summary>
        internal static List<PDMPMonitor> Search(PDMPMonitorSearchFilter filter)
        {
            StringBuilder rv = new StringBuilder(Utilities.GetSQLText("ControlledSubstances_PDMPMonitor"));            
            // Starting with "1=1" lets every later fragment begin with " and" without tracking
            // whether it is the first condition.
            rv.Append(" where 1=1");

            // With both drug IDs and concept types present, the two are combined with OR.
            // Otherwise, drugs and concept-type prefixes are each added as separate AND
            // conditions.
            if (filter.DrugsToInclude.Count > 0 && filter.ConceptTypesInclude.Count > 0)
            {
                filter.buildExactAndConceptType(ref rv);
            }
            else
            {
                // True means drugs were given but none passed the null and narcotic checks. The
                // builder then holds an unmatched closing fragment, so the method returns an empty
                // list without querying.
                if (filter.buildUnividStringOrReturnTrueBecauseEverythingWasFilteredOut(ref rv))
                    return new List<PDMPMonitor>();  // If returning true, everything was filtered out on a drug concept id!!   no data will be in this result!!!!

                filter.buildUnividList(ref rv);
            }
            filter.buildDates(ref rv);
            filter.buildStates(ref rv);
            // Null entries are skipped. If every entry is null, first stays true and no clause is
            // added. For example, list type codes "1" and "2" append " and a.pdmplisttype_cd in
            // ('1', '2' )".
            if (filter.PDMPListTypeInclude != null && filter.PDMPListTypeInclude.Count > 0)
            {
                bool first = true;
                foreach (PDMPListTypeCode listTypeCode in filter.PDMPListTypeInclude)
                {
                    if (listTypeCode != null)
                    {
                        if (first)
                        {
                            rv.AppendFormat(" and a.pdmplisttype_cd in ('{0}'", listTypeCode.CodeValue);
                            first = false;
                        }
                        else
                        {
                            rv.Append(", '" + listTypeCode.CodeValue + "' ");
                        }
                    }
                }

                if (!first)
                {
                    rv.Append(")");
                }
            }

            List<PDMPMonitor> sr = null;

            // The DataTable is disposed when the block ends, after every row has been turned into
            // a monitor.
            using (var dt = DataConnectionDIF4.GetInstance().ExecuteSQL("", rv.ToString()))
            {
                sr = new List<PDMPMonitor>(dt.Rows.Count);
                foreach (DataRow row in dt.Rows)
                {
                    sr.Add(new PDMPMonitor(row));
                }
            }
            return sr;
        }

        /// <summary>
        /// Loads and caches the full set of monitors per drug ID. Filtered requests go through
        /// PDMPMonitorCollection.
        /// </summary>
        private class Factory
        {

            private static ICache getCache()
            {
                return Cache.GetCache(CACHE_NAME);
            }

            private static PDMPMonitor[] get(UnivID id)
            {
                // The cache key is the ID's text. This returns null when nothing is cached, or
                // when the cached value is not a PDMPMonitor array.
                return getCache().GetItem(id.ToString()) as PDMPMonitor[];
            }

            /// <summary>
            /// If another caller cached an array for the same ID first, that array is returned and
            /// the new list is discarded, so all callers share the first stored array.
            /// </summary>
            private static PDMPMonitor[] put(UnivID id, List<PDMPMonitor> monitors)
            {
                PDMPMonitor[] rv = get(id);
                if (rv == null)
                {
                    getCache().Put(id.ToString(), rv = monitors.ToArray());
                }
                return rv;
            }

            /// <summary>
            /// On a cache hit, this returns the cached array itself with no query, so callers must
            /// not modify it. On a miss, it queries all rows for the ID and stores them through
            /// put.
            /// </summary>
            public static PDMPMonitor[] GetInstance(UnivID id)
            {
                getCache();
                PDMPMonitor[] rv = get(id);
                string query = Utilities.GetSQLText("ControlledSubstances_PDMPMonitor");

                // Single quotes in the ID text are doubled so the ID stays inside the SQL string
                // literal. The query is built on every call but executed only on a cache miss.
                query += " where a.drugunivid = '" + id.ToString().Replace("'", "''") + "'";
                if (rv == null)
                {
                    // get the data from the database
                    using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("", query))
                    {
                        List<PDMPMonitor> sr = new List<PDMPMonitor>(dt.Rows.Count);
                        foreach (DataRow row in dt.Rows)
                        {
                            sr.Add(new PDMPMonitor(row));
                        }
                        rv = put(id, sr);
                    }
                }
                return rv;
            }

            public static PDMPMonitor[] GetInstance(UnivID id,
                DateTime? startdate, DateTime? enddate, List<GALRITIXStateCode> states, PDMPListTypeCode listype)
            {
                return PDMPMonitorCollection.GetInstance(id, startdate, enddate, states, listype);
            }

            /// <summary>
            /// A list that supports chained narrowing. Each filter returns this collection
            /// unchanged when its argument is null or empty, and otherwise returns a new collection
            /// holding only the matches.
            /// </summary>
            internal class PDMPMonitorCollection : List<PDMPMonitor>
            {
                public static PDMPMonitor[] GetInstance(UnivID id,
                DateTime? startdate, DateTime? enddate, List<GALRITIXStateCode> states, PDMPListTypeCode listype)
                {
                    // The date range is checked by validateDate before anything is loaded or
                    // filtered.
                    ControlledSubstanceCollection.validateDate(startdate, enddate);

                    // Copies the cached array into a new list, so later filtering never touches
                    // the cached array.
                    PDMPMonitorCollection rv = new PDMPMonitorCollection(Factory.GetInstance(id));

                    // Each step narrows the previous result: states first, then list type, then
                    // the date range.
                    return rv.Filter(states).Filter(listype).Between(startdate, enddate).ToArray();
                }

                public PDMPMonitorCollection()
                {
                }

                public PDMPMonitorCollection(PDMPMonitor[] items)
                {
                    foreach (PDMPMonitor item in items)
                    {
                        Add(item);
                    }
                }

                public PDMPMonitorCollection Filter(PDMPListTypeCode code)
                {
                    if (code == null)
                        return this;
                    PDMPMonitorCollection rv = new PDMPMonitorCollection();
                    // Iterates a snapshot array and builds a separate result, so this collection
                    // is not changed while it is being read.
                    foreach (PDMPMonitor item in this.ToArray())
                    {
                        if (code.Equals(item.ListTypeCode))
                            rv.Add(item);
                    }
                    return rv;
                }

                public PDMPMonitorCollection Filter(List<GALRITIXStateCode> states)
                {
                    if (states == null || states.Count == 0)
                        return this;
                    PDMPMonitorCollection rv = new PDMPMonitorCollection();
                    foreach (PDMPMonitor item in this.ToArray())
                    {
                        // Matches by the list's Contains, which relies on the state code's
                        // equality.
                        if (states.Contains(item.StateCode))
                            rv.Add(item);
                    }
                    return rv;
                }

                public PDMPMonitorCollection Between(DateTime? startdate, DateTime? enddate)
                {
                    // With neither bound set, no date check is applied. Otherwise,
                    // retainthisItemDate decides for each item, using its parsed Start/End, which
                    // may be null.
                    if (!startdate.HasValue && !enddate.HasValue)
                        return this;
                    PDMPMonitorCollection rv = new PDMPMonitorCollection();
                    foreach (PDMPMonitor item in this.ToArray())
                    {
                        if (ControlledSubstanceCollection.retainthisItemDate(item.Start, item.End, startdate, enddate))
                            rv.Add(item);
                    }
                    return rv;
                }

            }
        }
    }
}
