/*
 * Loads high-risk records as cached, typed objects and walks their replacement chain. The static
 * constructor registers the HIGHRISK id type with the nested Factory and an all-or-none cache, so
 * this happens before any static member of the class is used. Each instance holds string fields
 * from one row. It lazily fetches its previous and next replacements under per-instance locks, and
 * GetHighRiskForDate follows those links to the record whose dates cover a given date. Actions,
 * monographs and infobytes are queried fresh on every call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    public class HighRisk : CodeDescription
    {
        private static object lockit = new object();

        /// <summary>
        /// Flags and cached results for the lazy replacement lookups. A flag turns true only after
        /// its query finishes, so a null replacement with the flag set means no row was found, and
        /// the query is not repeated.
        /// </summary>
        private bool previousHighRiskReplacementLoaded;
        private bool nextHighRiskReplacementLoaded;
        private HighRisk previousReplacedHighRisk;
        private HighRisk nextReplacedHighRisk;

        private const int FLD_RISK_ID = 0;
        private const int FLD_TYPECODE = 1;
        private const int FLD_STATUSCODE = 2;
        private const int FLD_GROUP_DESC = 3;
        private const int FLD_URLTEXT = 4;
        private const int FLD_DATE_START = 5;
        private const int FLD_DATE_END = 6;
        private const int FLD_DATE_VERSION = 7;

        private string statusCode;
        private string typeCode;
        private string urlText;
        private string startDate;
        private string endDate;
        private string versionDate;

        public static UnivIDType UnividType { get; internal set; }

        /// <summary>
        /// Resolved on each access from the factory registered for UnividType. The cast relies on
        /// that factory being the AllOrNoneFactory that init registers.
        /// </summary>
        private static ICache cache
        {
            get
            {
                return ((AllOrNoneFactory)UnivIDObjectFactory.GetFactory(UnividType)).GetCache();
            }
        }

        private readonly object prevHighRiskLock = new object();
        private readonly object nextHighRiskLock = new object();

        /// <summary>
        /// Reads columns 0 to 7 in the order of the FLD constants; column 0 becomes the
        /// GALRITIX-domain id and column 3 the description text.
        /// </summary>
        private HighRisk(DataRow row)
            : base(new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(row, FLD_RISK_ID)), new Multistring(Utils.GetString(row, FLD_GROUP_DESC)))
        {
            this.statusCode = Utils.GetString(row, FLD_STATUSCODE);
            this.typeCode = Utils.GetString(row, FLD_TYPECODE);
            this.urlText = Utils.GetString(row, FLD_URLTEXT);
            this.startDate = Utils.GetString(row, FLD_DATE_START);
            this.endDate = Utils.GetString(row, FLD_DATE_END);
            this.versionDate = Utils.GetString(row, FLD_DATE_VERSION);
        }

        static HighRisk()
        {
            init();
        }

        private static void init()
        {
            UnividType = UnivIDType.Register("HIGHRISK", "High Risk", new HighRisk.Factory());
            Cache.Register(UnividType, new AllOrNoneUnivIDCache(UnivIDDomain.GALRITIX, UnividType));
        }

        public static HighRisk GetInstance(int id)
        {
            return (HighRisk)CodeDescription.GetInstance(UnividType, id);
        }

        public static HighRisk GetInstanceX(int id)
        {
            return (HighRisk)CodeDescription.GetInstanceX(UnividType, id);
        }

        public static HighRisk[] GetAll()
        {
            // When the cache reports no items, registration runs again before the cache is read.
            if (cache.CurrentSize == 0)
            {
                init();
            }

            ICache highRiskCache = cache;
            // A zero-length HighRisk[] is passed as the template, and the cast on the next line
            // requires the returned array to be of that type.
            IUnivIDObject[] template = new HighRisk[0];
            return (HighRisk[])highRiskCache.ToArray(template);
        }

        public string StartDate
        {
            get
            {
                return this.startDate;
            }
        }

        public string EndDate
        {
            get
            {
                return this.endDate;
            }
        }

        public string VersionDate
        {
            get
            {
                return this.versionDate;
            }
        }

        public HighRiskStatusCode StatusCode
        {
            get
            {
                // Uses the X lookup, so how an unknown status is handled depends on
                // GALRITIXCode.GetInstanceX.
                return HighRiskStatusCode.GetInstanceX(statusCode);
            }
        }

        /// <summary>
        /// Resolved through GetInstanceX as StatusCode is, with a new code wrapper built on each
        /// read.
        /// </summary>
        public HighRiskTypeCode TypeCode
        {
            get
            {
                return HighRiskTypeCode.GetInstanceX(typeCode);
            }
        }

        public string URLText
        {
            get
            {
                return this.urlText;
            }
        }

        public HighRisk GetNextHighRisk()
        {
            // Double-checked lazy load: the unlocked test skips the lock once loaded, and the
            // second test inside the lock stops a thread that was waiting from running the query
            // again. If the query throws, the flag stays false and the next call retries.
            if (!nextHighRiskReplacementLoaded)
            {
                lock (nextHighRiskLock)
                {
                    if (!nextHighRiskReplacementLoaded)
                    {
                        DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.Int32, this.ID.IDAsInt);

                        using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("HighRisk_NextReplacement", parm1))
                        {
                            foreach (DataRow row in results.Rows)
                            {
                                // If several rows come back, each one overwrites the field, so the
                                // final row wins; no rows leaves the field null.
                                nextReplacedHighRisk = GetInstanceX(Utils.GetInt32(row, 0));
                            }
                        }

                        nextHighRiskReplacementLoaded = true;
                    }
                }
            }

            return nextReplacedHighRisk;
        }

        public HighRisk GetPreviousHighRisk()
        {
            // Same pattern as GetNextHighRisk, but with its own lock, so the two directions never
            // block each other.
            if (!previousHighRiskReplacementLoaded)
            {
                lock (prevHighRiskLock)
                {
                    if (!previousHighRiskReplacementLoaded)
                    {
                        DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.Int32, this.ID.IDAsInt);

                        using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("HighRisk_PreviousReplacement", parm1))
                        {
                            foreach (DataRow row in results.Rows)
                            {
                                previousReplacedHighRisk = GetInstanceX(Utils.GetInt32(row, 0));
                            }
                        }

                        previousHighRiskReplacementLoaded = true;
                    }
                }
            }

            return previousReplacedHighRisk;
        }

        internal HighRisk GetHighRiskForDate(DateTime date, bool getPrevious = false)
        {
            // StartDate must be eight digits in yyyyMMdd form, or ParseExact throws
            // FormatException. A blank EndDate means the record has no end.
            DateTime start = DateTime.ParseExact(StartDate, "yyyyMMdd", CultureInfo.InvariantCulture);
            DateTime? end = null;

            if (!string.IsNullOrWhiteSpace(EndDate))
            {
                end = DateTime.ParseExact(EndDate, "yyyyMMdd", CultureInfo.InvariantCulture);
            }

            // Both bounds are inclusive, but date keeps its time of day while the parsed bounds
            // sit at midnight. With end 20201231, 31 Dec 2020 at 10:00 compares as after the end.
            if (date.CompareTo(start) >= 0)
            {
                if (!end.HasValue || date.CompareTo(end.Value) <= 0)
                {
                    return this;
                }
            }

            HighRisk replacement = null;

            // A date before start walks back through previous replacements and sets getPrevious,
            // which the recursion carries along. For a record covering 20200101 to 20201231, 15
            // Mar 2021 follows the next replacement and 15 Mar 2019 follows the previous one. Once
            // getPrevious is set, a date after a record's end returns null instead of turning
            // forward again, so the walk does not swing back and forth between two records.
            if (date.CompareTo(start) < 0)
            {
                getPrevious = true;
                replacement = GetPreviousHighRisk();
            }
            else if (!getPrevious)
            {
                replacement = GetNextHighRisk();
            }

            // The recursion stops at a record that covers the date, and null is returned when a
            // link is missing.
            if (replacement != null)
            {
                return replacement.GetHighRiskForDate(date, getPrevious);
            }

            return null;
        }

        public HighRiskREMSAction[] GetHighRiskREMSActions()
        {
            // Not cached: each call runs the mitigation query and builds one action per row,
            // returning an empty array when none match.
            DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.Int32, this.ID.IDAsInt);
            List<HighRiskREMSAction> actions = new List<HighRiskREMSAction>();

            using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("HighRisk_Mitigation", parm1))
            {
                foreach (DataRow row in results.Rows)
                {
                    actions.Add(new HighRiskREMSAction(row));
                }
            }

            return actions.ToArray();
        }

        public HighRiskMonograph[] GetHighRiskMonographs(HighRiskMonographTypeCode monographType = null)
        {
            List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter>();
            // The query switches to the typed variant, and par2 is added, only when a monograph
            // type is given.
            string sqlName = "HighRisk_MonographDistinct";

            parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.Int32, this.ID.IDAsInt));

            // The cast makes the null test use GALRITIXCode's comparison rather than the derived
            // type's.
            if ((GALRITIXCode)monographType != null)
            {
                parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", System.Data.DbType.Int32, monographType.CodeValue));
                sqlName = "HighRisk_MonographDistinct_WithType";
            }

            List<HighRiskMonograph> monographs = new List<HighRiskMonograph>();

            // Each HighRiskMonograph constructor runs its own text query, so this call costs one
            // query plus one more per row.
            using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL(sqlName, parms))
            {
                foreach (DataRow row in results.Rows)
                {
                    monographs.Add(new HighRiskMonograph(row));
                }
            }

            return monographs.ToArray();
        }

        public HighRiskInfobyte[] GetHighRiskInfobytes()
        {
            // Not cached; one HighRiskInfobyte per returned row, and an empty array when there are
            // no rows.
            DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.Int32, this.ID.IDAsInt);
            List<HighRiskInfobyte> infobytes = new List<HighRiskInfobyte>();

            using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("HighRisk_Infobytes", parm1))
            {
                foreach (DataRow row in results.Rows)
                {
                    infobytes.Add(new HighRiskInfobyte(row));
                }
            }

            return infobytes.ToArray();
        }

        /// <summary>
        /// Hooks for AllOrNoneFactory: how to build one object from a row, which id type it serves,
        /// which query loads every record, and which connection runs it.
        /// </summary>
        private class Factory : AllOrNoneFactory
        {
            protected override IUnivIDObject GetInstance(DataRow row)
            {
                return new HighRisk(row);
            }

            protected override UnivIDType GetUnivIDType()
            {
                return HighRisk.UnividType;
            }

            protected override string GetLoadAllSQL()
            {
                return "HighRisk_RiskByID_Load";
            }

            protected override IDataConnection GetDataConnection()
            {
                return DataConnectionDIF4.GetInstance();
            }
        }
    }
}
