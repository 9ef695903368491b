using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using BrimeDex.APIShared; //needed for GetInt32 and GetString
using BrimeDex.DIF4.Core; //needed for Utilities.buildNoDupScreenDrugSortedCommaString

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// This class allows the Exclusion category and Drug In/Exclusion Category (lds_DXMVCATEG)
    /// code type to be customized for the various countries such as the UK. There is additional data stored in the UK
    /// repository that has values in Lds_CategoryCode that are not in the aus database for Lds_DXMVCategory.
    /// By default they use the Two Drug In/Exclusion values. If the info is added at a later date, change it here.
    /// </summary>
    public sealed class CustomExclusionInclusionCategories
    {

        private string exclusionCategory;
        private string drugExclusionCategory;
        private string drugInclusionCategory;

        public CustomExclusionInclusionCategories(string customExclusionCategory,
                                                  string customDrugExclusionCategory,
                                                  string customDrugInclusionCategory)

        {
            exclusionCategory = customExclusionCategory;
            drugExclusionCategory = customDrugExclusionCategory;
            drugInclusionCategory = customDrugInclusionCategory;
        }

        public string ExclusionCategory
        {
            get
            {
                return exclusionCategory;
            }
            set
            {
                exclusionCategory = value;
            }
        }

        public string DrugExclusionCategory
        {
            get
            {
                return drugExclusionCategory;
            }
            set
            {
                drugExclusionCategory = value;
            }
        }

        public string DrugInclusionCategory
        {
            get
            {
                return drugInclusionCategory;
            }
            set
            {
                drugInclusionCategory = value;
            }
        }

    }


    /// <summary>
    /// Base for one screen run. Run is expected to store its output in ScreenResults, record any
    /// failure in ErrorList under a tag, and set ProcessComplete once it finishes, whether it
    /// succeeded or not.
    /// </summary>
    internal abstract class ScreenRunner
    {
        public abstract void Run();

        internal string Tag { get; set; }

        private Boolean processComplete = false;
        internal Boolean ProcessComplete
        {
            get { return processComplete; }
            set { processComplete = value; }
        }

        /// <summary>
        /// Keyed by a per-screen tag, so each screen type keeps at most one exception: a later
        /// failure replaces the earlier one instead of adding another entry.
        /// </summary>
        private Dictionary<string, Exception> errorList = new Dictionary<string, Exception>(); 
        internal Dictionary<string, Exception> ErrorList
        {
            get { return errorList; }
        }

        private IProfile profile;
        internal IProfile Profile
        {
            get { return profile; }
        }

        private Boolean prospectiveOnly = false;
        internal Boolean ProspectiveOnly
        {
            get { return prospectiveOnly; }
        }

        internal ScreenRunner(IProfile profile, Boolean prospectiveOnly)
        {
            this.profile = profile;
            this.prospectiveOnly = prospectiveOnly;
        }

        /// <summary>
        /// Stays null until Run succeeds; after a failed run it is still null, so callers should
        /// check ErrorList rather than rely on this array.
        /// </summary>
        private IScreenResult[] results;
        internal IScreenResult[] ScreenResults
        {
            get { return results; }
            set { results = value; }
        }
    }

    /// <summary>
    /// Side Effect Frequency code.  This type is important in the Side Effect screening, as it represents 
    /// the frequency of the reaction happening.  Used in SideEffectRecord, SideEffectScreenResult, and as a 
    /// filter in the SideEffectScreen method.
    /// </summary>
    [Serializable]
    public sealed class SideEffectFrequencyCode : Core.GALRITIXCode
    {
        const int GALRITIX_CODETYPE_ID = 94;

        const string GALRITIX_CODEVALUE_MORE_FREQ = "0";
        const string GALRITIX_CODEVALUE_LESS_FREQ = "1";
        const string GALRITIX_CODEVALUE_RARE = "2";

        
        private SideEffectFrequencyCode(Core.GALRITIXCode code) : base(code) { }

        ///<summary>
        ///Returns a SideEffectFrequencyCode instance that contains the specified CodeValue.  If the specified CodeValue does not represent 
        ///an instance of the SideEffectFrequencyCode type, this method will return null.
        ///</summary>
        ///<param name="codeValue">Parameter validation will be performed.  The value of this parameter can not be empty or null.</param>
        public static SideEffectFrequencyCode GetInstance(string codeValue)
        {
            Core.GALRITIXCode c = Core.GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            return (c == null) ? null : new SideEffectFrequencyCode(c);
        }

        ///<summary>
        ///Creates and returns a SideEffectFrequencyCode instance that contains the specified CodeValue.  If the specified CodeValue does not exist
        ///in the database, no database populate will be performed.  This method will always return a SideEffectFrequencyCode instance with the 
        ///specified CodeValue.
        ///</summary>
        ///<param name="codeValue">Parameter validation will be performed.  The value of this parameter can not be empty or null.</param>
        public static SideEffectFrequencyCode GetInstanceX(string codeValue)
        {
            return new SideEffectFrequencyCode(Core.GALRITIXCode.GetInstanceX(SideEffectFrequencyCode.GALRITIX_CODETYPE_ID, codeValue));
        }

        ///<summary>
        ///Creates and returns all instances of the SideEffectFrequencyCode type.
        ///</summary>
        public static SideEffectFrequencyCode[] GetAll()
        {
            List<SideEffectFrequencyCode> codes = new List<SideEffectFrequencyCode>();
            foreach (Core.GALRITIXCode c in Core.GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
                codes.Add(new SideEffectFrequencyCode(c));
            return codes.ToArray();
        }

        /// <summary>
        /// Widens a single frequency filter to include every frequency that is more common. For
        /// example, RareOrVeryRare gives {RareOrVeryRare, LessFrequent, MoreFrequent}, LessFrequent
        /// gives {LessFrequent, MoreFrequent}, and MoreFrequent gives only itself. A null filter
        /// gives an empty list, which FilterByCodes treats as "no frequency filtering".
        /// </summary>
        internal static List<SideEffectFrequencyCode> getFilterBySingleCode(SideEffectFrequencyCode aCode)
        {
            List<SideEffectFrequencyCode> list = new List<SideEffectFrequencyCode>();

            if (aCode != null)
            {
                list.Add(aCode);  // at the very least, include the value the user passed in

                // rare or very rare screens will get messages labled as less frequently
                if (aCode.CodeValue == SideEffectFrequencyCode.RareOrVeryRare.CodeValue)
                {
                    list.Add(SideEffectFrequencyCode.LessFrequent);
                    list.Add(SideEffectFrequencyCode.MoreFrequent);
                }
                else if (aCode == SideEffectFrequencyCode.LessFrequent)
                    list.Add(SideEffectFrequencyCode.MoreFrequent);
            }

            return list;
        }


        /// <summary>
        /// These are resolved through GetInstance when the type initialises, so any of them is null
        /// if its code value is missing from code type 94. getFilterBySingleCode reads
        /// RareOrVeryRare.CodeValue, so a missing rare code would throw there.
        /// </summary>
        public static readonly SideEffectFrequencyCode MoreFrequent = GetInstance(GALRITIX_CODEVALUE_MORE_FREQ);
        public static readonly SideEffectFrequencyCode LessFrequent = GetInstance(GALRITIX_CODEVALUE_LESS_FREQ);
        public static readonly SideEffectFrequencyCode RareOrVeryRare = GetInstance(GALRITIX_CODEVALUE_RARE);

    }


    /// <summary>
    /// This class represents the side effects for a drug.  This class provides the logic for populating the records from
    /// the database.  This class derives from the abstract class MedicalConditionDrugLink.  This class has a number of
    /// public properties that are not a part of the class MedicalConditionDrugLink that setups the side effect.
    /// </summary>
    [Serializable]
    public sealed class SideEffectRecord : Core.MedicalConditionDrugLink
    {

        const int FLD_SIDEID = 0;
        const int FLD_SEQ_NUM = 1;
        const int FLD_HITDRUGDESC = 2;
        const int FLD_FREQUENCY_CODE = 3;
        const int FLD_SEVERITY_CODE = 4;
        const int FLD_VISIBILITY_CODE = 5;
        const int FLD_LABCODE = 6;
        const int FLD_PHYSICIAN_CODE = 7;
        const int FLD_HYPERSENS_IND = 8;
        const int FLD_DXID = 9;
        const int FLD_HIT_COND_DESC = 10;
        const int FLD_NAVCODE = 11;
        const int FLD_CONDITIONID = 12;
        const int FLD_CONDITIONTYPE = 13;
        const int FLD_CONDITIONDESC = 14;
        const int FLD_DRUG_ID = 15;
        const int FLD_DRUG_DESC = 16;
        const int FLD_DRUG_DESC_TM = 17;

        /// <summary>
        /// The base class uses this offset to find the drug columns. FLD_DRUG_ID is 15, the same as
        /// OFFSET, so the drug fields start where the offset points; the column constants have to
        /// stay in line with it.
        /// </summary>
        const int OFFSET = 15; // mult by +1 to get next column position

        const int GALRITIX_PHYSICIAN_CODE_ID = 98;
        const int GALRITIX_LABDIAGNOSTIC_CODE_ID = 97;
        const int GALRITIX_VIS_CODE_ID = 96;

        private int sideID;
        private string frequencyCode;
        private string severityLevelCode;
        private string visibilityCode;
        private string labDiagnosticCode;
        private string physicianCode;
        private string hypersensitivityInd;

        /// <summary>
        /// Side Effect constructor with no parameters.
        /// </summary>
        public SideEffectRecord()
            : base()
        { }

        /// <summary>
        /// Columns are read by position, so the result sets from the SideEffect_* procedures have
        /// to keep the FLD_* order. FLD_DRUG_DESC_TM is not read here.
        /// </summary>
        internal override void init(DataRow row)
        {
            this.sideID = Utils.GetInt32(row, FLD_SIDEID);
            this.sequenceNum = Utils.GetInt32(row, FLD_SEQ_NUM);
            this.severityLevelCode = Utils.GetString(row, FLD_SEVERITY_CODE);
            this.visibilityCode = Utils.GetString(row, FLD_VISIBILITY_CODE);
            this.labDiagnosticCode = Utils.GetString(row, FLD_LABCODE);
            this.physicianCode = Utils.GetString(row, FLD_PHYSICIAN_CODE);
            this.drugDescription = Utils.GetString(row, FLD_DRUG_DESC);
            this.frequencyCode = Utils.GetString(row, FLD_FREQUENCY_CODE);
            this.hypersensitivityInd = Utils.GetString(row, FLD_HYPERSENS_IND);
            this.dxid = Utils.GetInt32(row, FLD_DXID);
            this.setDrugId(Utils.GetString(row, FLD_DRUG_ID));
            this.hitDrugDescription = Utils.GetString(row, FLD_HITDRUGDESC);
            this.hitConditionDescription = Utils.GetString(row, FLD_HIT_COND_DESC);
            this.conditionId = Utils.GetString(row, FLD_CONDITIONID);
            this.conditionType = Utils.GetString(row, FLD_CONDITIONTYPE);
            this.conditiondescription = Utils.GetString(row, FLD_CONDITIONDESC);
            this.navigationCode = Utils.GetString(row, FLD_NAVCODE);
        }

        internal SideEffectRecord(DataRow row) { init(row); } 
        


        ///<summary>
        ///This property returns the side effect severity code.
        ///</summary>
        public SideEffectSeverityCode SeverityLevelCode { get { return severityLevelCode == null ? null : SideEffectSeverityCode.GetInstance(severityLevelCode); } }

        ///<summary>
        ///This property returns the visibility code.
        ///</summary>
        public Core.GALRITIXCode VisibilityCode { get { return Core.GALRITIXCode.GetInstance(GALRITIX_VIS_CODE_ID, this.visibilityCode.ToString()); } }

        ///<summary>
        ///This property returns the frequency code.
        ///</summary>
        public SideEffectFrequencyCode FrequencyCode { get { return SideEffectFrequencyCode.GetInstance(frequencyCode.ToString()); } }

        ///<summary>
        ///This property returns the physician code.
        ///</summary>
        public Core.GALRITIXCode ContactPhysicianCode { get { return Core.GALRITIXCode.GetInstance(GALRITIX_PHYSICIAN_CODE_ID, this.physicianCode.ToString()); } }

        ///<summary>
        ///This property returns the lab test code.
        ///</summary>
        public Core.GALRITIXCode LabTestCode { get { return Core.GALRITIXCode.GetInstance(GALRITIX_LABDIAGNOSTIC_CODE_ID, this.labDiagnosticCode.ToString()); } }

        ///<summary>
        ///This property returns the hypersensitivity indicator.
        ///</summary>
        public Boolean HypersensitivityIndicator
        {
            get
            {
                // Any non-empty indicator counts as true. The value itself ("N", "0" and so on) is
                // not looked at.
                if (String.IsNullOrEmpty(hypersensitivityInd))
                    return false;
                else
                    return true;
            }
        }

        // MedicalCondiditonDrugLink abstract members, override them here 
        /// <summary>
        /// This method overrides the abstract method getDrugOffSet.
        /// </summary>
        protected override int getDrugOffSet()
        {
            return OFFSET;
        }
        /// <summary>
        /// This method overrides the abstract method getDrugsThatCauseDxidSql.
        /// </summary>
        protected override string getDrugsThatCauseDxidSql()
        {
            return "SideEffect_GetFromDxid";
        }
        /// <summary>
        /// This method overrides the abstract method getDrugsThatCauseExtSql.
        /// </summary>
        protected override string getDrugsThatCauseExtSql()
        {
            return "SideEffect_GetFromExt";
        }
        /// <summary>
        /// This method overrides the abstract method getByDrugSql.
        /// </summary>
        /// <param name="MedTypeId">This parameter must always contain Core.MedicalConditionIDType.DXID for side effects</param>
        protected override string getByDrugSql(Core.MedicalConditionIDType MedTypeId)
        {
            if (MedTypeId == Core.MedicalConditionIDType.DXID)
                return "SideEffect_GetByDrug";
            else
                throw new NotSupportedException("Side Effects only supports returning conditions by DXID.");
        }
       
        #region internal member and methods

        /// <summary>
        /// A record is kept only if it passes both filters. A filter whose widened list is empty (a
        /// null filter) lets every record through. Contains compares code instances, so a match
        /// depends on the equality that GALRITIXCode defines.
        /// </summary>
        internal static List<SideEffectRecord> FilterByCodes(List<SideEffectRecord> sideEffects, 
                                                             SideEffectSeverityCode severityFilter, 
                                                             SideEffectFrequencyCode frequencyFilter)
        {
            List<SideEffectRecord> filteredList = new List<SideEffectRecord>();

            List<SideEffectSeverityCode> severityCodes = 
                SideEffectSeverityCode.getFilterBySingleCode(severityFilter);
            List<SideEffectFrequencyCode> frequencyCodes =
                SideEffectFrequencyCode.getFilterBySingleCode(frequencyFilter);
            
            foreach (SideEffectRecord sideRecord in sideEffects)
            {
                Boolean add = true;
                if ((severityCodes.Count > 0) && !severityCodes.Contains(sideRecord.SeverityLevelCode))
                    add = false;
                if ((frequencyCodes.Count > 0) && !frequencyCodes.Contains(sideRecord.FrequencyCode))
                    add = false;

                if (add) 
                    filteredList.Add(sideRecord);
                   
            }

            return filteredList;
        }

        #endregion

    }


    /// <summary>
    /// This class provides the result of a side effect screen.  The results are contained in this object
    /// and a list is returned containing a collection of these results.
    /// </summary>
    [Serializable]
    public sealed class SideEffectScreenResult : IScreenResult, IComparable<SideEffectScreenResult>
    {
        private ScreenDrug drug;
        private SideEffectRecord seRecord;
        Multistring screenMessage;
        ScreenCondition condition;
        Core.MedicalConditionNavigationCode navcode;
        private Boolean isSingleIngredient = true;
        private String customConditionDescription = String.Empty;

        private List<ScreenDrug> drugs = new List<ScreenDrug>();

        internal SideEffectScreenResult(ScreenDrug drug, ScreenCondition cond, SideEffectRecord seRecord, Core.MedicalConditionNavigationCode navcode, String customConditionDescription, List<ScreenDrug> duplicateDrugs = null)
        {
            this.drug = drug;
            // When no duplicate list is given, or it is empty, the result covers only the primary
            // drug. The message is built from this list, so it has to be set before
            // buildScreeningMessage runs.
            this.drugs = (duplicateDrugs != null && duplicateDrugs.Count > 0) ? duplicateDrugs : new List<ScreenDrug>() { drug };
            this.seRecord = seRecord;
            this.navcode = navcode;
            this.condition = cond;
            this.customConditionDescription = customConditionDescription;

            isSingleIngredient = drug.IsSingleIngredient;
            // The message is built once, here. A later SetScreenDrugs call changes GetDrugs but
            // does not rebuild ScreenMessage.
            screenMessage = buildScreeningMessage();
        }

        //used primarily for non first call screens
        internal void SetScreenDrugs(List<ScreenDrug> drugs) 
        {
            this.drugs = drugs; 
        }

        private Multistring buildScreeningMessage()
        {
            //example of full message for a single drug
            //ESTRADIOL_TRANSDERMAL may increase risk of cervical cancer at the Birth Control - Estrogen threshold. 

            String noDupSortedCsv = Core.Utilities.buildNoDupScreenDrugSortedCommaString(GetDrugs(), "and");
            
            String hitCondition = seRecord.HitConditionDescription.ToString();
            String hitDrug = seRecord.HitDrugDescription.ToString();
            String screenedCondition = condition.Description.ToString();

            // Removes a single trailing period, presumably because the message template adds its
            // own punctuation. For example, "Nausea." becomes "Nausea".
            if (hitCondition.EndsWith("."))
                hitCondition = hitCondition.Remove(hitCondition.Length - 1);

            if (customConditionDescription.Length > 0)
                screenedCondition = customConditionDescription;

            String resourceKey = "ScreeningMessage_SideEffect_Related_SingleIngredient"; //default
            String extraDesc = "";

            // The "_MultipleDescriptions" suffix is added only when more than one drug is listed
            // and the drug text still joins distinct names with " and ". Duplicates that collapse
            // to one name keep the singular template.
            if (GetDrugs().Length > 1 && noDupSortedCsv.Contains(" and "))
                extraDesc = "_MultipleDescriptions";

            if (navcode.Equals(Core.MedicalConditionNavigationCode.Equal))
            {
                if (isSingleIngredient)
                    resourceKey = "ScreeningMessage_SideEffect_Equivalent_SingleIngredient";
                else
                    resourceKey = "ScreeningMessage_SideEffect_Equivalent_MultiIngredient";
            }
            else
            {
                if (isSingleIngredient)
                    resourceKey = "ScreeningMessage_SideEffect_Related_SingleIngredient";
                else
                    resourceKey = "ScreeningMessage_SideEffect_Related_MultiIngredient";
            }

            // The key is the base key plus the optional suffix. For example,
            // "ScreeningMessage_SideEffect_Equivalent_MultiIngredient_MultipleDescriptions". Every
            // such combination has to exist as a message resource.
            resourceKey += extraDesc;

            // The argument order (drug list, hit drug, hit condition, screened condition) has to
            // match the placeholders in every template selected above.
            return new Multistring(Core.Utilities.FormatMessage(resourceKey, noDupSortedCsv, hitDrug, hitCondition, screenedCondition));
        }

        /// <summary>
        /// Gets the side effect result medical condition object.
        /// </summary>
        public Core.MedicalCondition GetMedicalCondition()
        {
            return Core.MedicalCondition.GetInstance(seRecord.HitConditionId.ToString(), Core.MedicalConditionIDType.DXID);
        }
        /// <summary>
        /// Gets the screen condition object
        /// </summary>
        public ScreenCondition ScreenCondition { get { return condition; } }
        /// <summary>
        /// Gets the duplicated drugs for each ScreenDrug record that is the same.
        /// </summary>
        public ScreenDrug[] GetDrugs() { return drugs.ToArray(); }

        /// <summary>
        /// This property returns the screen message to the caller.
        /// </summary>
        public Multistring ScreenMessage { get { return screenMessage; } }

        public Boolean ContainsDuplicateDrugs { get; internal set; }

        /// <summary>
        /// This method returns the SideEffectRecord for this particular object.
        /// </summary>
        public SideEffectRecord GetSideEffectRecord() { return this.seRecord; }

        /// <summary>
        /// Compares the message against the other's message.  Primarily used only for sorting in dif4 and other DIF wrapper
        /// methods, under normal circumstances it will not be used at all.
        /// </summary>
        /// <param name="other">The result object you wish to compare this message to.</param>
        public int CompareTo(SideEffectScreenResult other)
        {
            // A null result sorts before any non-null one.
            if (other == null) return 1;
            return this.ScreenMessage.CompareTo(other.ScreenMessage);
        }

        public override String ToString()
        {
            return this.ScreenMessage.ToString();
        }
    }

    internal class SideEffectScreenRunner : ScreenRunner
    {
        SideEffectSeverityCode severityFilter = null;
        SideEffectFrequencyCode frequencyFilter = null;
        /// <summary>
        /// The lock is static, so side effect screens on every runner instance run one at a time,
        /// even on separate threads.
        /// </summary>
        static readonly object lockit = new object();

        internal SideEffectScreenRunner(IProfile profile, Boolean prospectiveOnly,
                                        SideEffectSeverityCode severityFilter, SideEffectFrequencyCode frequencyFilter)
            : base(profile, prospectiveOnly)
        {
            this.severityFilter = severityFilter;
            this.frequencyFilter = frequencyFilter;
        }


        public override void Run()
        {
            lock (lockit)
            {
                try
                {
                    ScreenResults = Screening.SideEffectScreen((IProfile)Profile, ProspectiveOnly, severityFilter, frequencyFilter);
                }
                catch (Exception e)
                {

                    // Replaces any error from an earlier run of this runner so that Add cannot
                    // throw on a duplicate key.
                    if (ErrorList.ContainsKey("SIDE")) ErrorList.Remove("SIDE");
                    ErrorList.Add("SIDE", e);
                }
                finally
                {
                    // Set in finally so that anyone waiting on ProcessComplete is released even
                    // when the screen throws.
                    ProcessComplete = true;
                }
            }
        }

    }

    /// <summary>
    /// Side Effect Severity code.  This type is important in the Side Effect screening, as it represents 
    /// the severity of the reaction.  Used in SideEffectRecord, SideEffectScreenResult, and as a 
    /// filter in the SideEffectScreen method.
    /// </summary>
    [Serializable]
    public sealed class SideEffectSeverityCode : Core.GALRITIXCode
    {
        const int GALRITIX_CODETYPE_ID = 95;

        const string GALRITIX_CODEVALUE_LESS_SEVERE = "0";
        const string GALRITIX_CODEVALUE_SEVERE = "1";

        
        private SideEffectSeverityCode(Core.GALRITIXCode code) : base(code) { }

        ///<summary>
        ///Returns a SideEffectSeverityCode instance that contains the specified CodeValue.  If the specified CodeValue does not represent 
        ///an instance of the SideEffectSeverityCode type, this method will return null.
        ///</summary>
        ///<param name="codeValue">Paramater validation will be performed.  The value of this parameter can not be empty or null.</param>
        public static SideEffectSeverityCode GetInstance(string codeValue)
        {
            Core.GALRITIXCode c = Core.GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            return  (c == null) ? null : new SideEffectSeverityCode(c);
        }

        ///<summary>
        ///Creates and returns a SideEffectSeverityCode instance that contains the specified CodeValue.  If the specified CodeValue does not exist
        ///in the database, no database populate will be performed.  This method will always return a SideEffectSeverityCode instance with the 
        ///specified CodeValue.
        ///</summary>
        ///<param name="codeValue">Paramater validation will be performed.  The value of this parameter can not be empty or null.</param>
        public static SideEffectSeverityCode GetInstanceX(string codeValue)
        {
            return new SideEffectSeverityCode(Core.GALRITIXCode.GetInstanceX(SideEffectSeverityCode.GALRITIX_CODETYPE_ID, codeValue));
        }

        ///<summary>
        ///Creates and returns all instances of the SideEffectSeverityCode type.
        ///</summary>
        public static SideEffectSeverityCode[] GetAll()
        {
            List<SideEffectSeverityCode> codes = new List<SideEffectSeverityCode>();
            foreach (Core.GALRITIXCode c in Core.GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
                codes.Add(new SideEffectSeverityCode(c));
            return codes.ToArray();
        }

        /// <summary>
        /// Widens a severity filter upward: LessSevere gives {LessSevere, Severe}, and Severe gives
        /// only itself. A null filter gives an empty list, meaning no severity filtering.
        /// </summary>
        internal static List<SideEffectSeverityCode> getFilterBySingleCode(SideEffectSeverityCode aCode)
        {
            List<SideEffectSeverityCode> list = new List<SideEffectSeverityCode>();

            if (aCode != null)
            {
                list.Add(aCode);  // at the very least, include the value the user passed in

                // less severe screens will get messages flagged as severe also
                if (aCode.CodeValue == SideEffectSeverityCode.LessSevere.CodeValue)
                    list.Add(SideEffectSeverityCode.Severe);
            }

            return list;
        }

        /// <summary>
        /// Resolved when the type initialises. If the less-severe code is missing from code type
        /// 95, LessSevere is null and getFilterBySingleCode throws when it reads
        /// LessSevere.CodeValue.
        /// </summary>
        public static readonly SideEffectSeverityCode Severe = GetInstance(GALRITIX_CODEVALUE_SEVERE);
        public static readonly SideEffectSeverityCode LessSevere = GetInstance(GALRITIX_CODEVALUE_LESS_SEVERE);

    }
}
