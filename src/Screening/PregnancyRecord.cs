/*
 * Represents one pregnancy precaution row of UnivID type "PREG". The type is registered with a
 * factory and an all-or-none cache, so instances come from GetInstance or GetInstanceX. Each
 * record keeps its severity code value and boxed-warning flag from its row. It loads linked drug
 * IDs, references and monographs through stored queries on first use. Monograph rows arrive flat
 * and are regrouped into monograph, section and line objects.
 */
using System;
using System.Data;
using System.Collections.Generic;

using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening
{
    [Serializable]
    public sealed class PregnancyRecord : CodeDescription
    {
        /// <summary>
        /// Assigned once in the static constructor; it keys both the cache and the base GetInstance
        /// lookups.
        /// </summary>
        public static readonly UnivIDType UnividType;
        /// <summary>
        /// Column positions in the row passed to the constructor; only FLD_SEVERITYLEVELCODE and
        /// FLD_BOXEDWARNINGIND are read in this class.
        /// </summary>
        private const int FLD_PREGCODE = 0;
        private const int FLD_DESCRIPTION = 1;
        private const int FLD_SEVERITYLEVELCODE = 2;
        private const int FLD_BOXEDWARNINGIND = 3;

        /// <summary>
        /// GetDrugs fills this once; an empty list counts as not loaded, so a record with no linked
        /// drugs runs the query again on every call.
        /// </summary>
        private volatile List<string> drugIDs = new List<string>();
        private string severityLevelCode;
        private bool hasBoxedWarning;
        private Reference[] references;
        private PregnancyMonograph[] monogrpahs;

        /// <summary>
        /// These locks are static, so loads of the same kind are serialized across all records, not
        /// just per record.
        /// </summary>
        private static readonly object lockit = new Object();
        private static readonly object monographslock = new Object();
        private static readonly object referenceslock = new Object();

        static PregnancyRecord()
        {
            // Registration has to come before Cache.Register and before any lookup; the static
            // constructor guarantees this runs before the first use of UnividType.
            UnividType = UnivIDType.Register("PREG", "Pregnancy Precaution", new Factory(), true);
            Cache.Register(UnividType, new MyCache());
        }

        private PregnancyRecord(DataRow row)
            : base(UnividType, row)
        {
            // Only the raw code value is kept; SeverityLevelCode turns it into a
            // PregnancySeverityCode on each read.
            severityLevelCode = Utils.GetString(row, FLD_SEVERITYLEVELCODE);
            hasBoxedWarning = Utils.GetIndicator(row, FLD_BOXEDWARNINGIND);
        }
        private static ICache getCache()
        {
            return Cache.GetCache(PregnancyRecord.UnividType);
        }

        /// <summary>
        /// Returns the instance with the specified id from the database, or returns null if no 
        /// instance exists.
        /// </summary>
        /// <param name="id">the id of the instance</param>
        /// <returns>the associated instance, or null if no instance exists.</returns>
        public static PregnancyRecord GetInstance(int id)
        {
            return (PregnancyRecord)GetInstance(UnividType, id);
        }

        /// <summary>
        /// Returns the instance with the specified id from the database, or throws 
        /// an IDNotFoundException  if the instance doesn't exist.
        /// </summary>
        /// <param name="id">the id of the instance</param>
        /// <returns>the instance of this class</returns>
        /// <exception cref="IDNotFoundException">if no instance exists for this id</exception>
        public static PregnancyRecord GetInstanceX(int id)
        {
            return (PregnancyRecord)GetInstanceX(UnividType, id);
        }

        public PregnancySeverityCode SeverityLevelCode
        {
            get
            {
                // Builds a new wrapper on every read, and gives null when the stored value has no
                // type entry.
                return PregnancySeverityCode.GetInstance(severityLevelCode);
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
            // The emptiness check and the fill sit under the same lock, so concurrent first calls
            // load the IDs only once.
            lock (lockit)
            {
                if (drugIDs.Count == 0)
                {
                    DataConnectionSQLParameter parm = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, ID.ToString());
                    using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("PregnancyRecord_GetDrugs", parm))
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            drugIDs.Add(Utils.GetString(dr, 0));
                        }
                    }

                }
            }
            // A null drugType still loads the IDs but returns an empty array.
            if (drugType != null)
            {
                foreach (String uid in drugIDs)
                {
                    // Plain substring test: an ID is kept when its text contains
                    // drugType.ToString(); IDs that resolve to null are dropped.
                    if (uid.Contains(drugType.ToString()))
                    {
                        UnivID drugID = new UnivID(uid);
                        IUnivIDObject obj = drugID.GetInstance();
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
        public bool HasBoxedWarning
        {
            get
            {
                return hasBoxedWarning;
            }
        }
        public Reference[] References
        {
            get
            {
                // The first read runs loadReferences; an empty result is cached as an empty array,
                // so the query does not run again.
                if (references == null)
                {
                    loadReferences();
                }
                return references;
            }
        }
        public PregnancyMonograph[] Monographs
        {
            get
            {
                // Same pattern as References: loaded once, and an empty array is cached as well.
                if (monogrpahs == null)
                {
                    loadMonographs();
                }
                return monogrpahs;
            }
        }
        private void loadMonographs()
        {
            List<PregnancyMonograph> monographs = new List<PregnancyMonograph>();
            lock (monographslock)
            {
                DataConnectionSQLParameter parm = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, ID.ToString());
                using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("PregnancyRecord_GetMonographs", parm))
                {
                    int monographID;
                    int previousMonographID = 0;
                    int monographSectionCD;
                    int monographSectionCD_Prev =0;
                    int monoSectionLSN;
                    int monoSectionLSN_Prev=0;
                    bool firstMonograph = true;
                    PregnancyMonograph currentMonograph = null;
                    PregnancyMonographSection secton = null;
                    String monographText = String.Empty;
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Columns are read by name here, unlike the constructor, which reads them
                        // by position.
                        monographID = Utils.GetInt32(dr, "monographid");
                        monographSectionCD = Utils.GetInt32(dr, "monographsectioncd");
                        monoSectionLSN = Utils.GetInt32(dr, "monographslsn");
                        monographText = Utils.GetString(dr, "monographtext");
                        // The first row and any row with a new monograph ID both open a monograph
                        // whose first section takes that row's text.
                        if (firstMonograph)
                        {
                            previousMonographID = monographID;
                            monographSectionCD_Prev = monographSectionCD;
                            monoSectionLSN_Prev = monoSectionLSN;
                            currentMonograph = new PregnancyMonograph(monographID);
                            secton = new PregnancyMonographSection(monographSectionCD, monoSectionLSN, monographText);
                            currentMonograph.sections.Add(secton);
                            firstMonograph = false;
                            monographs.Add(currentMonograph);
                        }else if(monographID != previousMonographID)
                        {
                            currentMonograph = new PregnancyMonograph(monographID);
                            secton = new PregnancyMonographSection(monographSectionCD, monoSectionLSN, monographText);
                            currentMonograph.sections.Add(secton);
                            previousMonographID = monographID;
                            monographSectionCD_Prev = monographSectionCD;
                            monoSectionLSN_Prev = monoSectionLSN;
                            monographs.Add(currentMonograph);
                        }else if(monographSectionCD == monographSectionCD_Prev)
                        {
                            // monoSectionLSN_Prev changes only when a section starts, so within a
                            // section a row becomes a line only when its LSN differs from the
                            // section's starting LSN. A row repeating that starting LSN is
                            // dropped.
                            if (monoSectionLSN != monoSectionLSN_Prev)
                            {
                                secton.lines.Add(new PregnancyMonographLine(monoSectionLSN, monographText));
                            }
                        }
                        else 
                        {
                            // A section code different from the previous row's, within the same
                            // monograph, opens a new section even if that code appeared earlier in
                            // the monograph.
                            secton = new PregnancyMonographSection(monographSectionCD, monoSectionLSN, monographText);
                            currentMonograph.sections.Add(secton);
                            monographSectionCD_Prev = monographSectionCD;
                            monoSectionLSN_Prev = monoSectionLSN;
                        }
                    }
                }
            }
            // Assigned after the lock is released; no rows give an empty array.
            monogrpahs = monographs.ToArray();
        }
        private void loadReferences()
        {
            List<Reference> references = new List<Reference>();
            lock (referenceslock)
            {
                DataConnectionSQLParameter parm = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, ID.ToString());
                using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("PregnancyRecord_GetReferences", parm))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Each row becomes one Reference, in query order.
                        references.Add(new Reference(dr));
                    }
                }
            }
            this.references = references.ToArray();

        }

        /// <summary>
        /// All-or-none cache for this UnivID type, registered in the static constructor.
        /// </summary>
        private sealed class MyCache : AllOrNoneUnivIDCache
        {
            /// <summary>
            /// Creates a cache for PregnancyRecord instances
            /// </summary>
            internal MyCache()
                : base(UnivIDDomain.GALRITIX, PregnancyRecord.UnividType)
            { }
        }
        /// <summary>
        /// Supplies the base factory with the load-all query, the row constructor, the domain and
        /// the connection used to load every PregnancyRecord.
        /// </summary>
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
                // The only place a PregnancyRecord is constructed, one for each row of the
                // load-all query.
                return new PregnancyRecord(row);
            }
            protected override string GetLoadAllSQL()
            {
                return "PregnancyRecord_LoadAll";
            }
            protected override UnivIDType GetUnivIDType()
            {
                return PregnancyRecord.UnividType;
            }
            protected override IDataConnection GetDataConnection()
            {
                return DataConnectionDIF4.GetInstance();
            }
        }
    }
}
