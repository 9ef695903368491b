using System;
using System.Collections.Generic;
using BrimeDex.APIShared;
using System.Data;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// DDI record.
    /// </summary>
    [Serializable]
    public sealed class DrugDrugRecord : CodeDescription
    {
        /// <summary>
        /// The DIF 4 univid type for Drug Drug Interactions.
        /// </summary>
        public static readonly UnivIDType UnividType;
        
        /// <summary>
        /// The field offset for the interaction code.
        /// </summary>
        private const int FLD_DDIMCODE = 0;

        /// <summary>
        /// The description of the Drug Drug Interaction.
        /// </summary>
        private const int FLD_DESCRIPTION = 1;

        /// <summary>
        /// The field offset for the severity code of the drug drug interaction.
        /// </summary>
        private const int FLD_SEVERITYLEVELCODE = 2;

        /// <summary>
        /// The field offset for the monograph id.
        /// </summary>
        private const int FLD_MONOGRAPHID = 3;
        
        /// <summary>
        /// The field offset for the EDI page reference.
        /// </summary>
        private const int FLD_EDIPAGEREFERENCE = 4;

        /// <summary>
        /// Field-type ids passed to GALRITIXCode.GetInstance as the code type, one per documentation
        /// kind; these are not column offsets, unlike the FLD_ constants below.
        /// </summary>
        private const int GALRITIX_DOC_MANUF_CODE_ID = 134;
        private const int GALRITIX_DOC_HUMAN_TRIAL_CODE_ID = 135;
        private const int GALRITIX_DOC_CASE_REPORT_ID = 136;
        private const int GALRITIX_DOC_MEETING_ABSTRACT_CODE_ID = 137;
        private const int GALRITIX_DOC_ANIMAL_STUDY_CODE_ID = 138;
        private const int GALRITIX_DOC_REVIEW_ARTICLE_CODE_ID = 139;
        /// <summary>
        /// Column offsets 5 to 10 in the load-all row; note the order differs from the GALRITIX_DOC_ ids
        /// above (animal study is column 7 but type 138).
        /// </summary>
        private const int FLD_DOCMANUFCODE = 5;
        private const int FLD_DOCHUMANTRIALCODE = 6;
        private const int FLD_DOCANIMALSTUDYCODE = 7;
        private const int FLD_DOCMEETINGABSTRACTCODE = 8;
        private const int FLD_DOCREVIEWARTICLECODE = 9;
        private const int FLD_DOCCASEREPORTCODE = 10;

        /// <summary>
        /// The field offset for the first clinical effect code.
        /// </summary>
        private const int FLD_CLINEFFECTCODE1 = 11;

        /// <summary>
        /// The field offset for the second clinical effect code.
        /// </summary>
        private const int FLD_CLINEFFECTCODE2 = 12;

        /// <summary>
        /// Both clinical effect codes resolve against the same code type, so only the column offset
        /// tells them apart.
        /// </summary>
        private const int GALRITIX_CLIN_EFFECT_CODE1_ID = 15;
        private const int GALRITIX_CLIN_EFFECT_CODE2_ID = 15;

        /// <summary>
        /// The first clinical effect code value.
        /// </summary>
        private string clinicalEffectCode1;

        /// <summary>
        /// The second clinical effect code value.
        /// </summary>
        private string clinicalEffectCode2;

        /// <summary>
        /// The monograph id.
        /// </summary>
        private int monographid;

        /// <summary>
        /// The animal study documentation code value.
        /// </summary>
        private string docAnimalStudy;

        /// <summary>
        /// The case report documentation code value.
        /// </summary>
        private string docCaseReport;

        /// <summary>
        /// The human trial documentation code value.
        /// </summary>
        private string docHumanTrial;

        /// <summary>
        /// The manufacturer documentation code value.
        /// </summary>
        private string docManufacturer;

        /// <summary>
        /// The meeting abstract documentation code value.
        /// </summary>
        private string docMeetingAbstract;

        /// <summary>
        /// The review article documentation code value.
        /// </summary>
        private string docReviewArticle;

        /// <summary>
        /// The EDI page reference.
        /// </summary>
        private string ediPageReference;

        /// <summary>
        /// The severity level code value.
        /// </summary>
        private string severityLevelCode;

        /// <summary>
        /// The interaction id.
        /// </summary>
        private int interactionID;

        /// <summary>
        /// The same interaction with the agents in reverse order.
        /// </summary>
        private DrugDrugRecord _interactingRecord;

        /// <summary>
        /// Static constructor.
        /// </summary>
        static DrugDrugRecord()
        {
            // Registration must run before the cache is registered, because MyCache's constructor
            // reads UnividType.
            UnividType = UnivIDType.Register("DDIM", "Drug Drug Interaction", new Factory(), true);

            // The cache is keyed by UnividType, so getCache and GetInstance depend on this line
            // having run first.
            Cache.Register(UnividType, new MyCache());
        }

        /// <summary>
        /// The ids of the drugs referenced by this DrugDrugRecord.
        /// </summary>
        private volatile List<string> drugIDs = new List<string>();

        /// <summary>
        /// The lock for drugIDs.
        /// </summary>
        private static readonly object lockit = new object();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="row"></param>
        private DrugDrugRecord(System.Data.DataRow row)
            : base(UnividType, row)
        {
            // The description column (offset 1) is not read here; the base CodeDescription
            // constructor is given the whole row.
            severityLevelCode = Utils.GetString(row, FLD_SEVERITYLEVELCODE);
            clinicalEffectCode1 = Utils.GetString(row, FLD_CLINEFFECTCODE1);
            clinicalEffectCode2 = Utils.GetString(row, FLD_CLINEFFECTCODE2);
            // The monograph id feeds GetMonograph; a missing value gives whatever Utils.GetInt32
            // returns for that column.
            monographid = Utils.GetInt32(row, FLD_MONOGRAPHID);
            docAnimalStudy = Utils.GetString(row, FLD_DOCANIMALSTUDYCODE);
            docCaseReport = Utils.GetString(row, FLD_DOCCASEREPORTCODE);
            docHumanTrial = Utils.GetString(row, FLD_DOCHUMANTRIALCODE);
            docManufacturer = Utils.GetString(row, FLD_DOCMANUFCODE);
            docMeetingAbstract = Utils.GetString(row, FLD_DOCMEETINGABSTRACTCODE);
            docReviewArticle = Utils.GetString(row, FLD_DOCREVIEWARTICLECODE);
            ediPageReference = Utils.GetString(row, FLD_EDIPAGEREFERENCE);
            // interactionID, not ID.IDAsInt, is the key for GetDrugs, GetCustomSeverity and the
            // reverse-record arithmetic.
            interactionID = Utils.GetInt32(row, FLD_DDIMCODE);
        }

        /// <summary>
        /// Gets the cached objects
        /// </summary>
        /// <returns>The cached objects</returns>
        private static ICache getCache()
        {
            // Returns the cache registered in the static constructor for this type.
            return Cache.GetCache(DrugDrugRecord.UnividType);
        }

        /// <summary>
        /// Get a drug drug interaction indication record by id.
        /// </summary>
        /// <param name="id">The interaction indicator record's Home2 id.</param>
        /// <returns>The interaction indicator or null of it's not found.</returns>
        public static DrugDrugRecord GetInstance(int id)
        {
            // Looks up through the shared CodeDescription machinery, which uses the factory and
            // cache registered for UnividType.
            return (DrugDrugRecord)CodeDescription.GetInstance(UnividType, id);
        }

        /// <summary>
        /// Get a drug drug interaction record by id.
        /// </summary>
        /// <param name="id">The interaction indicator record's Home2 id.</param>
        /// <returns>Returns a DIF4X.  It throws a
        /// IDNotFoundException if the ID is not found.</returns>
        public static DrugDrugRecord GetInstanceX(int id)
        {
            return (DrugDrugRecord)CodeDescription.GetInstanceX(UnividType, id);
        }
        
        /// <summary>
        /// Gets the typed severity level code for this object.
        /// </summary>
        public DrugDrugSeverityCode SeverityLevelCode
        {
            get
            {
                // A null severity column gives null.
                return this.severityLevelCode == null ? null : DrugDrugSeverityCode.GetInstance(this.severityLevelCode);
            }
        }
        
        /// <summary>
        /// Gets the first clinical effect code for this object.
        /// </summary>
        public GALRITIXCode ClinicalEffectCode1
        {
            get
            {
                // Each call creates a fresh lookup; nothing is memoised on the record.
                return GALRITIXCode.GetInstance(GALRITIX_CLIN_EFFECT_CODE1_ID, clinicalEffectCode1);
            }
        }
        
        /// <summary>
        /// Gets the second clinical effect code for this object.
        /// </summary>
        public GALRITIXCode ClinicalEffectCode2
        {
            get
            {
                return GALRITIXCode.GetInstance(GALRITIX_CLIN_EFFECT_CODE2_ID, clinicalEffectCode2);
            }
        }

        /// <summary>
        /// Gets the documentation code for an animal study for this drug-drug interaction.
        /// </summary>
        public GALRITIXCode DocAnimalStudy
        {
            get
            {
                return GALRITIXCode.GetInstance(GALRITIX_DOC_ANIMAL_STUDY_CODE_ID, docAnimalStudy);
            }
        }

        /// <summary>
        /// Gets the documentation code for a case report for this drug-drug interaction.
        /// </summary>
        public GALRITIXCode DocCaseReport
        {
            get
            {
                return GALRITIXCode.GetInstance(GALRITIX_DOC_CASE_REPORT_ID, docCaseReport);
            }
        }

        /// <summary>
        /// Gets the documentation code for a human trial for this drug-drug interaction.
        /// </summary>
        public GALRITIXCode DocHumanTrial
        {
            get
            {
                return GALRITIXCode.GetInstance(GALRITIX_DOC_HUMAN_TRIAL_CODE_ID, docHumanTrial);
            }
        }

        /// <summary>
        /// Gets the documentation code for the manufacturer for this drug-drug interaction.
        /// </summary>
        public GALRITIXCode DocManufacturer
        {
            get
            {
                return GALRITIXCode.GetInstance(GALRITIX_DOC_MANUF_CODE_ID, docManufacturer);
            }
        }

        /// <summary>
        /// Gets the documentation code for a meeting abstract for this drug-drug interaction.
        /// </summary>
        public GALRITIXCode DocMeetingAbstract
        {
            get
            {
                return GALRITIXCode.GetInstance(GALRITIX_DOC_MEETING_ABSTRACT_CODE_ID, docMeetingAbstract);
            }
        }

        /// <summary>
        /// Gets the documentation code for a review article for this drug-drug interaction.
        /// </summary>
        public GALRITIXCode DocReviewArticle
        {
            get
            {
                return GALRITIXCode.GetInstance(GALRITIX_DOC_REVIEW_ARTICLE_CODE_ID, docReviewArticle);
            }
        }

        /// <summary>
        /// Gets the Drugs that are referenced by this Drug Drug Interaction.
        /// </summary>
        /// <param name="drugType">The univid type of the drugs that are desired.  If null then
        /// no drug is returned.</param>
        /// <returns>The drugs that match. Always returns a non-null array.</returns>
        public IUnivIDObject[] GetDrugs(UnivIDType drugType)
        {
            List<IUnivIDObject> drugList = new List<IUnivIDObject>();

            // The lock is static, so loading drug ids for any record blocks every other record's
            // load too.
            lock (lockit)
            {
                // Lazy load on first call; an interaction with no rows in the database stays empty
                // and is queried again on every call.
                if (drugIDs.Count == 0)
                {
                    // Keyed by interactionID rather than the base ID.
                    DataConnectionSQLParameter para1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.interactionID);
                    using (DataTable sourceData = DataConnectionDIF4.GetInstance().ExecuteSQL("DrugDrugRecord_GetDrugs", para1))
                    {
                        foreach (DataRow row in sourceData.Rows)
                        {
                            this.drugIDs.Add(Utils.GetString(row, 0));
                        }
                    }
                }
            }
            
            // The drug-id list is filled even when drugType is null, so a null type still costs a
            // query the first time.
            if (drugType != null)
            {
                // The list is read outside the lock; another thread may be filling it at the same
                // moment during a first load.
                foreach (string drugid in this.drugIDs)
                {
                    // A substring match on the type's string form; any id containing that text is
                    // taken as that type.
                    if (drugid.Contains(drugType.ToString()))
                    {
                        UnivID unividid = new BrimeDex.APIShared.UnivID(drugid);
                        IUnivIDObject drug = unividid.GetInstance();
                        // Ids that no longer resolve are dropped silently rather than returned as
                        // null entries.
                        if (drug != null)
                        {
                            drugList.Add(drug);
                        }
                    }
                }
            }

            return drugList.ToArray();
        }

        /// <summary>
        /// Gets the record that is the same interaction but with the agents in reverse order.
        /// </summary>
        /// <returns>The record. or null if the 2 way interactions are not on.</returns>
        public DrugDrugRecord GetInteractingRecord()
        {
            // Once found, the reverse record is kept; a null result is not kept and is recomputed
            // on every call.
            if (this._interactingRecord != null)
            {
                return this._interactingRecord;
            }

            // Only ids up to 16000 have a mirrored partner, found by reflecting about 32000; for
            // example id 15000 pairs with 17000.
            if (this.interactionID < 16001)
            {
                int newid = 32000 - this.interactionID;
                // Null when the mirrored id is absent (a one-way record).
                this._interactingRecord = DrugDrugRecord.GetInstance(newid);
                return this._interactingRecord;
            }
            return null;
        }

        /// <summary>
        /// Gets the monograph for the default professional text version
        /// and default language for this drug-drug interaction.
        /// </summary>
        /// <returns>The monograph.</returns>
        public MonographDrugDrug GetMonograph()
        {
            return this.GetMonograph(TextVersionCode.ProfessionalText, null);
        }

        /// <summary>
        /// The monograph for the specified text version
        /// and given language for this drug-drug interaction.
        /// </summary>
        /// <param name="textVersion">The text version.</param>
        /// <returns>The monograph.</returns>
        public MonographDrugDrug GetMonograph(TextVersionCode textVersion, LanguageTypeCode language = null)
        {
            // A null language is passed straight through to MonographDrugDrug.GetInstance.
            return MonographDrugDrug.GetInstance(this.monographid, language, textVersion);
        }

        /// <summary>
        /// Gets the custom DrugPairCategories for this Drug-Drug interaction.
        /// </summary>
        /// <param name="category">An optional filter for only custom DrugPairCategories of the
        /// given category.</param>
        /// <returns>Returns all the custome DrugPairCategories or none if nothing
        /// found.</returns>
        public DrugDrugCustomDrugPairCategory[] GetCustomDrugPairCategory(string category = null)
        {
            // This query is keyed by ID.IDAsInt, whereas GetCustomSeverity and GetDrugs use
            // interactionID.
            DataConnectionSQLParameter param = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
            using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("DrugDrugRecord_GetCustomPair", param))
            {
                List<DrugDrugCustomDrugPairCategory> catList = new List<DrugDrugCustomDrugPairCategory>();
                foreach (DataRow row in dt.Rows)
                {
                    // A null category matches every row.
                    if (category == null || Utils.GetString(row, 0) == category)
                    {
                        // Row columns: 0 is the category, 1 and 2 are the drug ids, and 3 is the
                        // interaction id.
                        DrugDrugCustomDrugPairCategory newCat = 
                            new DrugDrugCustomDrugPairCategory(Utils.GetString(row, 0),
                                                               Utils.GetInt32(row, 3), 
                                                               Utils.GetString(row, 1),
                                                               Utils.GetString(row, 2));
                        catList.Add(newCat);
                    }
                }
                return catList.ToArray();
            }
        }

        /// <summary>
        /// Gets the custom Severity for this Drug-Drug interaction.
        /// </summary>
        /// <param name="category">An optional filter for only custom SeverityCode of the
        /// given category.</param>
        /// <returns>Returns all the custome SeverityCodes or none if nothing
        /// found.</returns>
        public DrugDrugCustomSeverityCode[] GetCustomSeverity(string category = null)
        {
            DataConnectionSQLParameter param = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.interactionID);
            using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("DrugDrugRecord_GetCustomSeverity", param))
            {
                List<DrugDrugCustomSeverityCode> catList = new List<DrugDrugCustomSeverityCode>();
                foreach (DataRow row in dt.Rows)
                {
                    // As with custom pairs, a null category matches every row.
                    if (category == null || Utils.GetString(row, 0) == category)
                    {
                        DrugDrugCustomSeverityCode newCat =
                            new DrugDrugCustomSeverityCode(Utils.GetString(row, 2), Utils.GetString(row, 0));
                        catList.Add(newCat);
                    }
                }
                return catList.ToArray();
            }
        }

        /// <summary>
        /// Converts to the string version.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // This throws if Description is null.
            return this.Description.ToString();
        }

        #region CachedEntity Class
        /// <summary>
        /// A DDI Instance Holder
        /// </summary>
        private sealed class MyCache : AllOrNoneUnivIDCache
        {
            /// <summary>
            /// The all-or-none cache loads every record at once into the GALRITIX domain.
            /// </summary>
            internal MyCache() : base(UnivIDDomain.GALRITIX, DrugDrugRecord.UnividType) { }
        }
        #endregion

        #region Factory Class
        /// <summary>
        /// A factory for making DDI instances.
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
                return new DrugDrugRecord(row);
            }

            protected override string GetLoadAllSQL()
            {
                // The name of the stored SQL that the all-or-none factory runs to fill the whole
                // cache.
                return "DrugDrugRecord_LoadAll";
            }

            protected override UnivIDType GetUnivIDType()
            {
                return DrugDrugRecord.UnividType;
            }

            protected override IDataConnection GetDataConnection()
            {
                return DataConnectionDIF4.GetInstance();
            }
        }
        #endregion

        public string EDIPageReference
        {
            get { return this.ediPageReference; }
        }
    }
}
