using System;
using System.Collections.Generic;
using System.Data;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening {

    /// <summary>
    /// The <c>GeriatricRecord</c> class represents a C# representation of data from 
    /// the <c>GeriatricRecord</c> database table. 
    /// </summary>
    [Serializable]
    public sealed class GeriatricRecord : CodeDescription {

        /// <exclude />
        public static readonly UnivIDType UnividType;

        /// <summary>
        /// These are column positions in the GeriatricRecord_LoadAll result and must match its
        /// column order. Columns 0 and 1 are read by the base class.
        /// </summary>
        private const int FLD_GERICODE = 0;
        private const int FLD_DESCRIPTION = 1;
        private const int FLD_SEVERITYLEVELCODE = 2;
        private const int FLD_SYSRENALCODE = 3;
        private const int FLD_SYSHEPATICCODE = 4;
        private const int FLD_SYSCARDIOCODE = 5;
        private const int FLD_SYSPULMCODE = 6;
        private const int FLD_SYSNEURCODE = 7;
        private const int FLD_SYSENDOCODE = 8;
        private const int FLD_BEERSLISTCODE = 9;
        private const int FLD_HEDISLISTCODE = 10;
        private const int FLD_STOPPLISTCODE = 11;
        private const int FLD_NARRATIVE = 12;

        /// <summary>
        /// These are the code type IDs used to look up each stored code value. Each property pairs
        /// one field with one type.
        /// </summary>
        private const int GALRITIX_BEERS_CODETYPE_ID = 150;
        private const int GALRITIX_CARDIOVASCULAR_CODETYPE_ID = 146;
        private const int GALRITIX_ENDOCRINE_CODETYPE_ID = 149;
        private const int GALRITIX_HEDIS_CODETYPE_ID = 151;
        private const int GALRITIX_HEPATIC_CODETYPE_ID = 145;
        private const int GALRITIX_NEUROLOGIC_CODETYPE_ID = 148;
        private const int GALRITIX_PULMONARY_CODETYPE_ID = 147;
        private const int GALRITIX_RENAL_CODETYPE_ID = 144;
        private const int GALRITIX_STOPP_CODETYPE_ID = 152;

        private string severityLevelCode;
        private string beersListCode;
        private string systemCardiovascularCode;
        private string systemEndocrineCode;
        private string hedisListCode;
        private string systemHepaticCode;
        private string systemNeurologicCode;
        private string systemPulmonaryCode;
        private string systemRenalCode;
        private string stoppListCode;
        private Multistring narrative = null;

        /// <summary>
        /// The static constructor registers the "GERI" type and its all-or-none cache before any
        /// lookup by ID.
        /// </summary>
        static GeriatricRecord() {
            UnividType = UnivIDType.Register("GERI", "Geriatric Precaution", new Factory(), true);
            Cache.Register(UnividType, new MyCache());
        }
        private sealed class MyCache : AllOrNoneUnivIDCache {
            internal MyCache()
                : base(UnivIDDomain.GALRITIX, UnividType) {
            }
        }

        private sealed class Factory : AllOrNoneFactory {
            public override UnivIDDomain UnivIDDomain {
                get { return UnivIDDomain.GALRITIX; }
            }

            protected override IUnivIDObject GetInstance(DataRow row) {
                return new GeriatricRecord(row);
            }
            protected override String GetLoadAllSQL() {
                return "GeriatricRecord_LoadAll";
            }
            protected override UnivIDType GetUnivIDType() {
                return UnividType;
            }
            protected override IDataConnection GetDataConnection() {
                return Core.DataConnectionDIF4.GetInstance();
            }
        }

        private GeriatricRecord(DataRow row)
            : base(UnividType, row) {
            severityLevelCode = Utils.GetString(row, FLD_SEVERITYLEVELCODE);
            beersListCode = Utils.GetString(row, FLD_BEERSLISTCODE);
            systemCardiovascularCode = Utils.GetString(row, FLD_SYSCARDIOCODE);
            systemEndocrineCode = Utils.GetString(row, FLD_SYSENDOCODE);
            hedisListCode = Utils.GetString(row, FLD_HEDISLISTCODE);
            systemHepaticCode = Utils.GetString(row, FLD_SYSHEPATICCODE);
            systemNeurologicCode = Utils.GetString(row, FLD_SYSNEURCODE);
            systemPulmonaryCode = Utils.GetString(row, FLD_SYSPULMCODE);
            systemRenalCode = Utils.GetString(row, FLD_SYSRENALCODE);
            stoppListCode = Utils.GetString(row, FLD_STOPPLISTCODE);
            string temp = Utils.GetString(row, FLD_NARRATIVE);
            // Narrative stays null when the column is empty, so Narrative can return null.
            if (!String.IsNullOrEmpty(temp)) {
                narrative = new Multistring(temp, Utilities.APILocale, false, MultistringType.LongDescription, null, null, null);
            }
        }

        private static ICache getCache() {
            return Cache.GetCache(UnividType);
        }

        public static GeriatricRecord GetInstance(int id) {
            return (GeriatricRecord) CodeDescription.GetInstance(UnividType, id);
        }

        public static GeriatricRecord GetInstanceX(int id) {
            return (GeriatricRecord) CodeDescription.GetInstanceX(UnividType, id);
        }

        /// <summary>
        /// This property returns the Narrative attribute.
        /// </summary>
        public Multistring Narrative { get { return this.narrative; } }

        /// <summary>
        /// This property returns the Severity Level Code attribute.
        /// </summary>
        public GeriatricSeverityCode SeverityLevelCode {
            // This returns null if the severity column was null.
            get { return this.severityLevelCode == null ? null : GeriatricSeverityCode.GetInstance(this.severityLevelCode); }
        }

        /// <summary>
        /// This property returns the Beers List Code attribute.
        /// </summary>
        public GALRITIXCode BeersListCode {
            // The lookup runs on every read and may return null for an unknown value. The message
            // builder dereferences the result without checking.
            get { return GALRITIXCode.GetInstance(GALRITIX_BEERS_CODETYPE_ID, this.beersListCode); }
        }

        /// <summary>
        /// This property returns the System Cardiovascular Code attribute.
        /// </summary>
        public GALRITIXCode SystemCardiovascularCode {
            get { return GALRITIXCode.GetInstance(GALRITIX_CARDIOVASCULAR_CODETYPE_ID, this.systemCardiovascularCode); }
        }

        /// <summary>
        /// This property returns the System Endocrine Code attribute.
        /// </summary>
        public GALRITIXCode SystemEndocrineCode {
            get { return GALRITIXCode.GetInstance(GALRITIX_ENDOCRINE_CODETYPE_ID, this.systemEndocrineCode); }
        }

        /// <summary>
        /// This property returns the HEDIS List Code attribute.
        /// </summary>
        public GALRITIXCode HedisListCode {
            get { return GALRITIXCode.GetInstance(GALRITIX_HEDIS_CODETYPE_ID, this.hedisListCode); }
        }

        /// <summary>
        /// This property returns the System Hepatic Code attribute.
        /// </summary>
        public GALRITIXCode SystemHepaticCode {
            get { return GALRITIXCode.GetInstance(GALRITIX_HEPATIC_CODETYPE_ID, this.systemHepaticCode); }
        }

        /// <summary>
        /// This property returns the System Neurologic Code attribute.
        /// </summary>
        public GALRITIXCode SystemNeurologicCode {
            get { return GALRITIXCode.GetInstance(GALRITIX_NEUROLOGIC_CODETYPE_ID, this.systemNeurologicCode); }
        }

        /// <summary>
        /// This property returns the System Pulmonary Code attribute.
        /// </summary>
        public GALRITIXCode SystemPulmonaryCode {
            get { return GALRITIXCode.GetInstance(GALRITIX_PULMONARY_CODETYPE_ID, this.systemPulmonaryCode); }
        }

        /// <summary>
        /// This property returns the System Renal Code attribute.
        /// </summary>
        public GALRITIXCode SystemRenalCode {
            get { return GALRITIXCode.GetInstance(GALRITIX_RENAL_CODETYPE_ID, this.systemRenalCode); }
        }

        /// <summary>
        /// This property returns the Stopp List Code attribute.
        /// </summary>
        public GALRITIXCode StoppListCode {
            get { return GALRITIXCode.GetInstance(GALRITIX_STOPP_CODETYPE_ID, this.stoppListCode); }
        }

        /// <summary>
        /// The drug ID list is filled once, on the first call that finds it empty. If the query
        /// returns no rows, it runs again on every call.
        /// </summary>
        private volatile List<String> drugIDs = new List<String>();
        private static readonly object lockit = new object();
        /// <summary>
        /// This method returns the collection of IUnivIDObjects that were indexed by this <c>GeriatricRecord</c>. 
        /// The collection is filtered by the drug type; if null is passed in no drugs are returned.
        /// </summary>
        /// <param name="drugType">on types of drugs to return</param>
        /// <returns>the IUnivIDObjects that match the drugType param, or an empty array if the param is null.</returns>
        public IUnivIDObject[] GetDrugs(UnivIDType drugType) {
            List<IUnivIDObject> drugs = new List<IUnivIDObject>();
            // The lock object is static, so it serialises loading across all GeriatricRecord
            // instances.
            lock (lockit) {
                if (drugIDs.Count == 0) {
                    DataConnectionSQLParameter param1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
                                System.Data.DbType.String, ID.ToString());
                    using (DataTable tableID = DataConnectionDIF4.GetInstance().ExecuteSQL("GeriatricRecord_GetDrugs", param1, null)) {
                        foreach (DataRow row in tableID.Rows) {
                            drugIDs.Add(Utils.GetString(row, 0));
                        }
                    }
                }
            }
            // The drug IDs are loaded even when drugType is null, but nothing is returned for
            // them.
            if (drugType != null) {
                foreach (string univID in drugIDs) {
                    // This is a substring match on the ID text against the type's string form. IDs
                    // that do not resolve to an object are skipped.
                    if (univID.Contains(drugType.ToString())) {
                        UnivID id = new UnivID(univID);
                        IUnivIDObject drug = id.GetInstance();
                        if (drug != null) {
                            drugs.Add(drug);
                        }
                    }
                }
            }
            return drugs.ToArray();
        }
    }
}
