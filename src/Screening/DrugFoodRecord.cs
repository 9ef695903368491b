using System;
using System.Collections.Generic;
using System.Data;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening {

    /// <summary>
    /// The <c>DrugFoodRecord</c> class represents a C# representation of data from 
    /// the <c>DrugFoodRecord</c> database table. 
    /// </summary>
    [Serializable]
    public sealed class DrugFoodRecord : CodeDescription {
        /// <exclude/>
        public static readonly UnivIDType UnividType;

        /// <summary>
        /// These are column positions in the DrugFoodRecord_LoadAll result and must match its
        /// column order. The base class reads the ID and interactor columns itself.
        /// </summary>
        private const int FLD_INTERACTIONID = 0;
        private const int FLD_INTERACTOR = 1;
        private const int FLD_MONOGRAPHID = 2;
        private const int FLD_INTERACTIONRESULT = 3;
        private const int FLD_INTERACTIONMESSAGE = 4;
        private const int FLD_SIGNIFICANCELEVELCODE = 5;

        private string adviceMessage;
        private string clinicalResult;
        private string significanceLevelCode;
        private int monographid;

        /// <summary>
        /// The static constructor registers the "DFIM" type and its all-or-none cache before any
        /// instance can be looked up by ID.
        /// </summary>
        static DrugFoodRecord() {
            UnividType = UnivIDType.Register("DFIM", "Drug-Food Interaction", new Factory(), true);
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
                return new DrugFoodRecord(row);
            }
            protected override String GetLoadAllSQL() {
                return "DrugFoodRecord_LoadAll";
            }
            protected override UnivIDType GetUnivIDType() {
                return UnividType;
            }
            protected override IDataConnection GetDataConnection() {
                return Core.DataConnectionDIF4.GetInstance();
            }
        }

        private DrugFoodRecord(DataRow row)
            : base(UnividType, row) {
            // Message and result text stay raw strings here and become Multistrings only when
            // read.
            adviceMessage = Utils.GetString(row, FLD_INTERACTIONMESSAGE);
            clinicalResult = Utils.GetString(row, FLD_INTERACTIONRESULT);
            significanceLevelCode = Utils.GetString(row, FLD_SIGNIFICANCELEVELCODE);
            monographid = Utils.GetInt32(row, FLD_MONOGRAPHID);
        }

        private static ICache getCache() {
            return Cache.GetCache(UnividType);
        }

        public static DrugFoodRecord GetInstance(int id) {
            return (DrugFoodRecord)CodeDescription.GetInstance(UnividType, id);
        }

        public static DrugFoodRecord GetInstanceX(int id) {
            return (DrugFoodRecord)CodeDescription.GetInstanceX(UnividType, id);
        }

        /// <summary>
        /// This property returns the Interaction Message attribute.
        /// </summary>
        public Multistring AdviceMessage {
            get {
                // Empty or missing text is reported as null rather than as an empty Multistring,
                // so callers must check for null.
                if (String.IsNullOrEmpty(adviceMessage)) {
                    return null;
                }
                return new Multistring(this.adviceMessage);
            }
        }

        /// <summary>
        /// This property returns the Interaction Result attribute.
        /// </summary>
        public Multistring ClinicalResult {
            get {
                if (String.IsNullOrEmpty(clinicalResult)) {
                    return null;
                }
                return new Multistring(this.clinicalResult);
            }
        }

        /// <summary>
        /// This property returns the Interactor attribute.
        /// </summary>
        public Multistring Interactor {
            get { return this.Description; }
        }

        /// <summary>
        /// This property returns the Significance Level Code attribute.
        /// </summary>
        public DrugFoodSignificanceCode SignificanceCode {
            // This throws if the significance code column was null, because ToString is called on
            // the stored string.
            get { return DrugFoodSignificanceCode.GetInstance(this.significanceLevelCode.ToString()); }
        }

        /// <summary>
        /// The drug ID list is filled once, on the first call that finds it empty, and reused after
        /// that. If the query returns no rows, the query runs again on every call.
        /// </summary>
        private volatile List<String> drugIDs = new List<String>();
        private static readonly object lockit = new object();
        /// <summary>
        /// This method returns the collection of IUnivIDObjects that were indexed by this <c>DrugFoodRecord</c>. 
        /// The collection is filtered by the drug type; if null is passed in no drugs are returned.
        /// </summary>
        /// <param name="drugType">on types of drugs to return</param>
        /// <returns>the IUnivIDObjects that match the drugType param, or an empty array if the param is null.</returns>
        public IUnivIDObject[] GetDrugs(UnivIDType drugType) {
            List<IUnivIDObject> drugs = new List<IUnivIDObject>();
            // The lock object is static, so it serialises loading across all DrugFoodRecord
            // instances, not just this one.
            lock (lockit) {
                if (drugIDs.Count == 0) {
                    // The query parameter is this record's ID in string form.
                    DataConnectionSQLParameter param1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
                                System.Data.DbType.String, ID.ToString());
                    using (DataTable tableID = DataConnectionDIF4.GetInstance().ExecuteSQL("DrugFoodRecord_GetDrugs", param1, null)) {
                        foreach (DataRow row in tableID.Rows) {
                            drugIDs.Add(Utils.GetString(row, 0));
                        }
                    }
                }
            }
            // The drug IDs are still loaded when drugType is null, but nothing is returned for
            // them.
            if (drugType != null) {
                foreach (string univID in drugIDs) {
                    // This is a substring match on the ID text against the type's string form, not
                    // a parsed type comparison.
                    if (univID.Contains(drugType.ToString())) {
                        UnivID id = new UnivID(univID);
                        IUnivIDObject drug = id.GetInstance();
                        // IDs that do not resolve to an object are skipped silently.
                        if (drug != null) {
                            drugs.Add(drug);
                        }
                    }
                }
            }
            return drugs.ToArray();
        }

        /// <summary>
        /// This method returns the <c>Monograph</c> for this <c>DrugFoodRecord</c>.  This method uses the 
        /// professional label text, the default TextVersionCode, and the default language.
        /// </summary>
        /// <returns>the corresponding <c>Monograph</c></returns>
        public MonographDrugFood GetMonograph() {
            // A null language means the default language.
            return GetMonograph(TextVersionCode.ProfessionalText, null);
        }

        /// <summary>
        /// This method returns the <c>Monograph</c> for this <c>DrugFoodRecord</c>.  
        /// This uses the <c>TextVersionCode</c> that is passed in and the language that is passed in. 
        /// If language is passed in as null, then the default language is used.
        /// </summary>
        /// <param name="textVersion">the version of this monograph</param>
        /// <param name="language">the language for the monograph text</param>
        public MonographDrugFood GetMonograph(TextVersionCode textVersion, LanguageTypeCode language = null) {
            return MonographDrugFood.GetInstance(monographid, language, textVersion);
        }

        /// <summary>
        /// The toString method returns a string representation of the interactor.
        /// This is the same as the Interactor attribute.
        /// </summary>
        /// <returns>a string representation of this record</returns>
        public override string ToString() {
            // This throws if the record has no interactor description.
            return this.Interactor.ToString();
        }
    }
}
