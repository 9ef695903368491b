using System;
using System.Data;
using System.Collections.Generic;

using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening
{
    [Serializable]
    public sealed class PediatricRecord : CodeDescription
    {
        /// <summary>
        /// Assigned in the static constructor, which also registers the factory and cache that
        /// GetInstance depends on.
        /// </summary>
        public static readonly UnivIDType UnividType;
        private const int FLD_PEDICODE = 0;
        private const int FLD_DESCRIPTION = 1;
        private const int FLD_SEVERITYLEVELCODE = 2;
        private const int FLD_AGEINDAYSLOW = 3;
        private const int FLD_AGEINDAYSHIGH = 4;
        private const int FLD_NARRATIVE = 5;

        /// <summary>
        /// Filled lazily on the first GetDrugs call and then reused; an empty list means not loaded
        /// yet.
        /// </summary>
        private volatile List<string> drugIDs = new List<string>();
        private string severityLevelCode;
        private int ageLow;
        private int ageHigh;
        private string narrative;
        /// <summary>
        /// Static, so one lock guards the drug ID load for all records, not just this one.
        /// </summary>
        private static readonly object lockit = new Object();
        


        /// <summary>
        /// Registration must happen before any lookup by UnividType, which the static constructor
        /// guarantees.
        /// </summary>
        static PediatricRecord()
        {
            UnividType = UnivIDType.Register("PEDI", "Pediatric Precaution", new Factory(), true);
            Cache.Register(UnividType, new MyCache());
        }

        private PediatricRecord(DataRow row)
            : base(UnividType, row)
        {
            severityLevelCode = Utils.GetString(row, FLD_SEVERITYLEVELCODE);
            // Age bounds are in days, as the field names say, and are wrapped into an age range on
            // each read.
            ageLow = Utils.GetInt32(row, FLD_AGEINDAYSLOW);
            ageHigh = Utils.GetInt32(row, FLD_AGEINDAYSHIGH);
            narrative = Utils.GetString(row, FLD_NARRATIVE);
        }
        private static ICache getCache()
        {
            return Cache.GetCache(PediatricRecord.UnividType);
        }

        /// <summary>
        /// Returns the instance with the specified id from the database, or returns null if no 
        /// instance exists.
        /// </summary>
        /// <param name="id">the id of the instance</param>
        /// <returns>the associated instance, or null if no instance exists.</returns>
        public static PediatricRecord GetInstance(int id)
        {
            return (PediatricRecord)GetInstance(UnividType, id);
        }

        /// <summary>
        /// Returns the instance with the specified id from the database, or throws 
        /// an IDNotFoundException  if the instance doesn't exist.
        /// </summary>
        /// <param name="id">the id of the instance</param>
        /// <returns>the instance of this class</returns>
        /// <exception cref="IDNotFoundException">if no instance exists for this id</exception>
        public static PediatricRecord GetInstanceX(int id)
        {
            return (PediatricRecord)GetInstanceX(UnividType, id);
        }

        /// <summary>
        /// Looked up on each access; null if the stored code value has no matching severity code.
        /// </summary>
        public PediatricSeverityCode SeverityLevelCode
        {
            get
            {
                return PediatricSeverityCode.GetInstance(severityLevelCode);
            }
        }
        public PediatricPatientAgeRange AgeRange
        {
            get
            {
                PatientAgeRange range = new PatientAgeRange(ageLow, ageHigh);
                return new PediatricPatientAgeRange(range);
            }
        }
        public Multistring Narrative
        {
            get
            {
                return new Multistring(narrative);
            }
        }


        /// <summary>
        /// Returns all drugs of the specified drug type linked to this record.  
        /// Return order is not guaranteed, nor guaranteed to be randomized or sorted.
        /// </summary>
        /// <param name="drugType">the drug type</param>
        /// <returns>all drugs of the specified drug type for this record</returns>
        public IUnivIDObject[] GetDrugs(UnivIDType drugType)
        {
            List<IUnivIDObject> objs = new List<IUnivIDObject>();
            lock (lockit)
            {
                // If the query returns no rows the list stays empty, so the query runs again on
                // every later call.
                if (drugIDs.Count == 0)
                {
                    DataConnectionSQLParameter parm = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, ID.ToString());
                    using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("PediatricRecord_GetDrugs", parm))
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            drugIDs.Add(Utils.GetString(dr, 0));
                        }
                    }
                    
                }
            }
            // A null drugType gives an empty array but still triggers the load.
            if(drugType != null)
            {
                // This read happens outside the lock, so it can overlap with another thread
                // filling the list.
                foreach(String uid in drugIDs)
                {
                    if (uid.Contains(drugType.ToString()))
                    {
                        UnivID drugID = new UnivID(uid);
                        IUnivIDObject obj = drugID.GetInstance();
                        // IDs that no longer resolve to an object are left out silently.
                        if (obj != null)
                        {
                            objs.Add(obj);
                        }
                    }
                }
            }
            return objs.ToArray();
        }
        public override string ToString()
        {
            return base.Description.ToString();
        }
        /// <summary>
        /// All-or-none cache: records are loaded together through the factory's load-all query.
        /// </summary>
        private sealed class MyCache : AllOrNoneUnivIDCache
        {
            /// <summary>
            /// Creates a cache for PediatricRecord instances
            /// </summary>
            internal MyCache()
                : base(UnivIDDomain.GALRITIX, PediatricRecord.UnividType)
            { }
        }
        private sealed class Factory : AllOrNoneFactory
        {
            public override UnivIDDomain UnivIDDomain
            {
                get
                {
                    return UnivIDDomain.GALRITIX;
                }
            }
            protected override IUnivIDObject GetInstance(DataRow row)
            {
                return new PediatricRecord(row);
            }
            protected override string GetLoadAllSQL()
            {
                return "PediatricRecord_LoadAll";
            }
            protected override UnivIDType GetUnivIDType()
            {
                return PediatricRecord.UnividType;
            }
            protected override IDataConnection GetDataConnection()
            {
                return DataConnectionDIF4.GetInstance();
            }
        }
    }
}
