/*
 * Runs individual patient screens and shapes their output for display. Each runner's Run takes its
 * class's static lock, calls the matching Screening method with the profile, the prospective flag
 * and the filters, and stores the results. It records any exception in ErrorList under a short key
 * and always sets ProcessComplete, so a caller watching that flag sees completion on success or
 * failure. PediatricPatientAgeRange turns a range in days into text based on units. DrugDrugLink
 * reads one interaction link from a data row and loads its records on demand. DrugDrugScreenResult
 * pairs two drug lists and two links and builds its message once, when it is constructed.
 */
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
using BrimeDex.DIF4.Screening;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
	/// Duplicate Theraphy Screen Thread object
	/// </summary>

     internal class DuplicateTherapyScreenRunner : ScreenRunner
    {        
        private string customAllowanceCategory;
        private DuplicateTherapySourceCode duplicateAllowanceSource;
        private CustomExclusionInclusionCategories customExclusionInclusion;

        /// <summary>
        /// The allowance category and the exclusion/inclusion categories default to null; all
        /// values are stored unchanged and passed to the screen when Run executes.
        /// </summary>
        internal DuplicateTherapyScreenRunner(IProfile profile, bool prospectiveOnly, DuplicateTherapySourceCode duplicateAllowanceSource, string customAllowanceCategory = null, CustomExclusionInclusionCategories customExclusionInclusion = null)
            : base(profile, prospectiveOnly)
        {            
            this.customAllowanceCategory = customAllowanceCategory;
            this.duplicateAllowanceSource = duplicateAllowanceSource;
            this.customExclusionInclusion = customExclusionInclusion;
        }

        public override void Run()
        {
            // The lock is static, so Run calls on all DuplicateTherapyScreenRunner instances
            // execute one at a time; runners of other classes hold their own locks and can run
            // alongside.
            lock (lockit)
            {
                try
                {                    
                    ScreenResults = Screening.DuplicateTherapyScreen(Profile, ProspectiveOnly, duplicateAllowanceSource, customAllowanceCategory, customExclusionInclusion);
                    // Copies the runner's Tag onto each result. A result of any other type makes
                    // the cast throw, and that exception is recorded under DPT while the results
                    // already assigned to ScreenResults stay in place.
                    foreach (IScreenResult result in ScreenResults)
                        ((DuplicateTherapyScreenResult)result).Tag = Tag;
                }
                catch (Exception ex)
                {
                    // Any earlier error under the same key is removed first so Add does not meet
                    // an existing key; only the latest exception per screen is kept.
                    if (ErrorList.ContainsKey("DPT"))
                        ErrorList.Remove("DPT");
                    ErrorList.Add("DPT", ex);
                }
                finally
                {
                    // This is set in finally so completion is signalled whether the screen
                    // succeeded or threw; if the screen call itself throws, ScreenResults is not
                    // assigned.
                    ProcessComplete = true;
                }
            }
        }

        /// <summary>
        /// One lock object per runner class, shared by all its instances.
        /// </summary>
        private static readonly object lockit = new object();
    }

    /// <summary>
	/// Lactation Screen Thread object
	/// </summary>    
    internal class LactationScreenRunner : ScreenRunner
    {
        private LactationSeverityCode severityFilter;
        private CustomExclusionInclusionCategories customExclusionInclusion;

        /// <summary>
        /// The filters are stored as given and forwarded on each Run.
        /// </summary>
        internal LactationScreenRunner(IProfile profile, bool prospectiveOnly, LactationSeverityCode severityFilter, CustomExclusionInclusionCategories customExclusionInclusion)
            : base(profile, prospectiveOnly)
        {
            this.severityFilter = severityFilter;
            this.customExclusionInclusion = customExclusionInclusion;
        }

        /// <summary>
        /// Follows the duplicate therapy runner's pattern without tagging results; failures are
        /// kept under LACT.
        /// </summary>
        public override void Run()
        {
            lock (lockit)
            {
                try
                {
                    ScreenResults = Screening.LactationScreen(Profile, ProspectiveOnly, severityFilter, customExclusionInclusion);
                }
                catch (Exception ex)
                {
                    if (ErrorList.ContainsKey("LACT"))
                        ErrorList.Remove("LACT");
                    ErrorList.Add("LACT", ex);
                }
                finally
                {
                    ProcessComplete = true;
                }
            }
        }

        private static readonly object lockit = new object();
    }    

    /// <summary>
    /// PediatricPatientAgeRange - This class is a wrapper over the PatientAgeRange class that is returned by Screen methods in GALRITIX.DIF4.Screeing.Screening
    /// </summary>
    [Serializable]
    public sealed class PediatricPatientAgeRange
    {
        /// <summary>
        /// Keeps the raw day counts, then converts each end to a display unit, the high end first;
        /// the value assigned to ageValueHigh just before the call is replaced inside
        /// getPatientAgeRangeValue. Example: 45 to 100 days becomes a low of 6 weeks (45/7 = 6.43,
        /// truncated by AgeLow), a high of 4 months (100/30 = 3.33, rounded up), and 'to less
        /// than', which is chosen from the 100.
        /// </summary>
        public PediatricPatientAgeRange(PatientAgeRange patientAgeRange)
        {       
            ageValueHighInDays = patientAgeRange.High.AgeInDays;
            ageValueLowInDays = patientAgeRange.Low.AgeInDays;

            ageValueHigh = patientAgeRange.High.AgeInDays;
            getPatientAgeRangeValue(ageValueHigh, true);

            ageValueLow = patientAgeRange.Low.AgeInDays;
            getPatientAgeRangeValue(ageValueLow, false);

            actionDescriptorValue = getActionDescriptor(patientAgeRange.High.AgeInDays);
        }

        /// <summary>
        /// Get age (low age) in Days 
        /// ex. if Age is equal to 1 day then AgeLow returns 1
        ///     if Age is equal to 45 days or 6 weeks then AgeLow returns 45
        /// </summary>
        public int AgeLow
        {
            // The stored low value is in the chosen unit and may keep a fraction, which the int
            // cast truncates; for example, 45 days is stored as 6.43 weeks and returned as 6.
            get { return (int)ageValueLow; }
        }

        /// <summary>
        /// Get age (high age) in Days
        /// ex. if Age is equal to 1 day then AgeHigh returns 1
        ///     if Age is equal to 45 days or 6 weeks then AgeHigh returns 45     
        /// </summary>
        public int AgeHigh
        {
            // A high value with a fraction was already rounded up to a whole unit, so for example
            // 45 days gives 7 weeks here.
            get { return (int)ageValueHigh; }
        }

        /// <summary>
        /// Returns low age in Days as it is in the screening universe (ex. AgeLowInDays = 45, if particular screen result's age was between 45 days to 90 days )
        /// </summary>
        public int AgeLowInDays
        {
            // The raw day count from the source range, unaffected by unit conversion.
            get { return ageValueLowInDays; }
        }

        /// <summary>
        /// Returns high age in Day as it is in the screening universe (ex. AgeLowInDaySdays = 45, if particular screen result's age was between 45 days to 90 days )
        /// </summary>
        public int AgeHighInDays
        {
            get { return ageValueHighInDays; }
        }

        /// <summary>
        /// Get age descriptor for low age value ( ex. '1 day', '45 days' or '2 years' )
        /// </summary>
        public string AgeLowDescriptor
        {
            // Fills the resource format chosen for the low end with the truncated unit value.
            get { return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, ageLowDescriptorValue, AgeLow); }
        }

        /// <summary>
        /// Get age descriptor for high age value ( ex. '1 day', '45 days' or '2 years' )
        /// </summary>
        public string AgeHighDescriptor
        {
            get { return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, ageHighDescriptorValue, AgeHigh); }
        }

        /// <summary>
        /// Get Action Descriptor - ( ex. 'to less than' or 'through' )
        /// </summary>
        public string ActionDescriptor
        {
            get { return actionDescriptorValue; }
        }

        /// <summary>
        /// Overriden ToString function - returns 'low age' + 'action descriptor' + 'high age' (ex. '1 day to less than 12 Yrs', '45 days through 12 Yrs', '4 Weeks through 12 Yrs')
        /// </summary>
        public override string ToString()
        {
            // Because args is a string array, it supplies three format arguments: the formatted
            // low end, the action word and the formatted high end.
            string[] args = new String[] { string.Format(global::System.Globalization.CultureInfo.CurrentCulture, ageLowDescriptorValue, AgeLow), actionDescriptorValue, 
                string.Format(global::System.Globalization.CultureInfo.CurrentCulture, ageHighDescriptorValue, AgeHigh) };

            return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, MESS_XZY, args);
        }

        // Convert Age value into days, weeks, months or years when necessary
        private void getPatientAgeRangeValue(decimal ageValue, bool isAgeHigh)
        {
            decimal cvtAgeValue = 0;
            bool hasRemainder = false;
            string descriptor = "";

            // Example: 365 days gives floor(12.17) = 12 months, and 364 days also gives 12.
            if ( (ageValue == 364) || (ageValue % 365 == 0))
            {
                cvtAgeValue = Math.Floor(ageValue / 30);
                descriptor = MESS_XMONTHS;
            }
            else
            {
                if (ageValue == 1)
                {
                    cvtAgeValue = ageValue;
                    descriptor = MESS_XDAY;
                }

                if ((ageValue > 1) && (ageValue <= 30))
                {
                    cvtAgeValue = ageValue;
                    if (cvtAgeValue % 1 != 0)
                        hasRemainder = true;
                    descriptor = MESS_XDAYS;
                }

                if ((ageValue > 30) && (ageValue <= 58))
                {
                    // Example: 42 days gives exactly 6 weeks, while 45 gives 6.43 and sets
                    // hasRemainder.
                    cvtAgeValue = ageValue / 7;
                    if (cvtAgeValue % 1 != 0)
                        hasRemainder = true; 
                    descriptor = MESS_XWEEKS;
                }

                if ( (ageValue > 58) && (ageValue <= 728) )
                {
                    // Example: 90 days gives exactly 3 months, while 100 gives 3.33 and sets
                    // hasRemainder.
                    cvtAgeValue = ageValue / 30;  
                    if (cvtAgeValue % 1 != 0)
                        hasRemainder = true;
                    descriptor = MESS_XMONTHS;
                }                
            }
           
            // This year band sits outside the else, so it overrides the months result for
            // multiples of 365 within its range: 730 days first gives 24 months, then 2 years.
            if ((ageValue > 728) && (ageValue <= 6569))
            {
                cvtAgeValue = ageValue / 365;
                if (cvtAgeValue % 1 != 0)
                        hasRemainder = true;                
                descriptor = MESS_XYEARS;                
            }

            // Only the high end is rounded up when the division left a fraction, so the upper
            // label covers the full day count; the low end keeps its fraction until AgeLow
            // truncates it.
            if (isAgeHigh)
            {
                if (hasRemainder)
                    cvtAgeValue = Math.Ceiling(cvtAgeValue);
            }

            if (isAgeHigh)
            {
                if (hasRemainder)
                    cvtAgeValue = Math.Ceiling(cvtAgeValue);

                // The format and the converted value are stored as a pair, so the descriptor
                // properties always format a value with the format of its own unit.
                ageHighDescriptorValue = descriptor;
                ageValueHigh = cvtAgeValue;
            }
            else
            {
                ageLowDescriptorValue = descriptor;
                ageValueLow = cvtAgeValue;
            }
        }

        // Returns 'through' or 'to less than' based on age value passed
        private string getActionDescriptor(decimal ageD)
        {
            string actionDesc = "";

            if (ageD == 364 || (ageD % 365 == 0))
            {
                actionDesc = ACTION_THROUGH;
            }
            else
            {
                if (ageD == 1)
                {
                    actionDesc = ACTION_THROUGH;
                }

                if ((ageD > 1) && (ageD <= 30))
                {
                    actionDesc = ACTION_THROUGH; 
                }

                if ((ageD > 30) && (ageD <= 58))
                {
                   if (( ageD / 7 ) % 1 == 0)
                       actionDesc = ACTION_THROUGH; 
                   else
                       actionDesc = ACTION_TOLESSTHAN; 
                }

                if ((ageD > 58) && (ageD <= 728))
                {
                    if ((ageD / 30) % 1 == 0)
                        actionDesc = ACTION_THROUGH;
                    else
                        actionDesc = ACTION_TOLESSTHAN; 
                }

                // In the year band only multiples of 365 get 'through', because the first test
                // already caught them (e.g. 1095); any other count, such as 1000, gets 'to less
                // than'.
                if (ageD > 728 && ageD <= 6569)
                {
                    actionDesc = ACTION_TOLESSTHAN;
                }
            }
           
            return actionDesc;
        }

        // static fields
        private static readonly string MESS_XYEARS = Utilities.GetResourceMessageString("PatientAge_XYears");
        /// <summary>
        /// These resource formats, like MESS_XYEARS above, are loaded once at type initialisation;
        /// each is filled by string.Format with a unit value, and MESS_XZY joins the low part, the
        /// action word and the high part.
        /// </summary>
        private static readonly string MESS_XMONTHS = Utilities.GetResourceMessageString("PatientAge_XMonths");
        private static readonly string MESS_XWEEKS = Utilities.GetResourceMessageString("PatientAge_XWeeks");
        private static readonly string MESS_XDAYS = Utilities.GetResourceMessageString("PatientAge_XDays");
        private static readonly string MESS_XDAY = Utilities.GetResourceMessageString("PatientAge_XDay");
        private static readonly string MESS_XZY = Utilities.GetResourceMessageString("PatientAgeRange_XZY");        
        
        /// <summary>
        /// The action words are literal English text, not loaded from resources.
        /// </summary>
        private static readonly string ACTION_THROUGH = "through";
        private static readonly string ACTION_TOLESSTHAN = "to less than";

        /// <summary>
        /// Converted values in the chosen unit, not in days; the low one may keep a fraction.
        /// </summary>
        private decimal ageValueLow;
        private decimal ageValueHigh;
        /// <summary>
        /// Raw day counts from the source range.
        /// </summary>
        private int ageValueHighInDays;
        private int ageValueLowInDays;
        private string ageHighDescriptorValue;
        private string ageLowDescriptorValue;
        private string actionDescriptorValue;
    }   
    /// <summary>
	/// Pregnancy Screen Thread object
	/// </summary>    
    internal class PregnancyScreenRunner : ScreenRunner
    {
        /// <summary>
        /// Shared by all PregnancyScreenRunner instances, so their screens run one at a time.
        /// </summary>
        private static readonly object lockit = new object();
        private PregnancySeverityCode severityFilter;
        private CustomExclusionInclusionCategories customExclusionInclusion;

        internal PregnancyScreenRunner(IProfile profile, bool prospectiveOnly, PregnancySeverityCode severityFilter, CustomExclusionInclusionCategories customExclusionInclusion)
            : base(profile, prospectiveOnly)
        {
            this.severityFilter = severityFilter;
            this.customExclusionInclusion = customExclusionInclusion;
        }

        /// <summary>
        /// Same lock, error and completion pattern as the other runners, with failures kept under
        /// PREG.
        /// </summary>
        public override void Run()
        {
            lock (lockit)
            {
                try
                {
                    ScreenResults = Screening.PregnancyScreen(Profile, ProspectiveOnly, severityFilter, customExclusionInclusion);
                }
                catch (Exception ex)
                {                    
                    if (ErrorList.ContainsKey("PREG"))
                        ErrorList.Remove("PREG");
                    ErrorList.Add("PREG", ex);
                }
                finally
                {
                    ProcessComplete = true;
                }
            }
        }
    }

    /// <summary>
	/// Geriatric Screen Thread object
	/// </summary>    
    class GeriatricScreenRunner : ScreenRunner
    {
        private GeriatricSeverityCode severityFilter;        
        private static readonly object lockit = new object();
        private CustomExclusionInclusionCategories customExclusionInclusion;

        internal GeriatricScreenRunner(IProfile profile, bool prospectiveOnly, GeriatricSeverityCode severityFilter, CustomExclusionInclusionCategories customExclusionInclusion)
            : base(profile, prospectiveOnly)
        {
            this.severityFilter = severityFilter;
            this.customExclusionInclusion = customExclusionInclusion;
        }

        /// <summary>
        /// Same pattern as the other runners, with failures kept under GERI.
        /// </summary>
        public override void Run()
        {
            lock (lockit)
            {
                try
                {
                    ScreenResults = Screening.GeriatricScreen(Profile, ProspectiveOnly, severityFilter, customExclusionInclusion);
                }
                catch (Exception ex)
                {
                    if (ErrorList.ContainsKey("GERI"))
                        ErrorList.Remove("GERI");
                    ErrorList.Add("GERI", ex);
                }
                finally
                {
                    ProcessComplete = true;
                }
            }
        }
    }

    /// <summary>
	/// Pediatric Screen Thread object
	/// </summary>   
    internal class PediatricScreenRunner : ScreenRunner
    {
        private PediatricSeverityCode severityFilter;
        private CustomExclusionInclusionCategories customExclusionInclusion;
            
        private static readonly object lockit = new object();      

        internal PediatricScreenRunner(IProfile profile, bool prospectiveOnly, PediatricSeverityCode severityFilter, CustomExclusionInclusionCategories customExclusionInclusion)
            : base(profile, prospectiveOnly)
        {
            this.severityFilter = severityFilter;
            this.customExclusionInclusion = customExclusionInclusion;
        }        

        /// <summary>
        /// Same pattern as the other runners, with failures kept under PEDI.
        /// </summary>
        public override void Run()
        {
            lock (lockit)
            {
                try
                {
                    ScreenResults = Screening.PediatricScreen(Profile, ProspectiveOnly, severityFilter, customExclusionInclusion);
                }
                catch (Exception ex)
                {
                    if (ErrorList.ContainsKey("PEDI"))
                        ErrorList.Remove("PEDI");
                    ErrorList.Add("PEDI", ex);
                }
                finally
                {
                    ProcessComplete = true;
                }
            }
        }
    }

    /// <summary>
    /// Drug-Drug Link
    /// </summary>
    [Serializable]
    public sealed class DrugDrugLink : IComparable<DrugDrugLink>
    {        
        /// <summary>
        /// Column positions read from the row: the drug ID, the interaction ID, the complement ID
        /// and, when present, the ingredient sequence number.
        /// </summary>
        private const int FLD_UNIVID = 0;
        private const int FLD_INTERACTIONID = 1;
        private const int FLD_COMPLEMENTID = 2;
        private const int FLD_HICSEQNO = 3;
        private UnivID drugID;
        private int interactionId;
        private int complementId;
        private int hicseqno;
        /// <summary>
        /// Defaults to false and is not set anywhere in this class's own code.
        /// </summary>
        internal bool isInactiveIngredientLink = false;
        /// <summary>
        /// Cache for InteractionRecord, filled on first access.
        /// </summary>
        private DrugDrugRecord drugDrugInteration = null;        

        public DrugDrugLink(DataRow row)
        {
            drugID = new UnivID(Utils.GetString(row, FLD_UNIVID));
            interactionId = Utils.GetInt32(row, FLD_INTERACTIONID);
            complementId = Utils.GetInt32(row, FLD_COMPLEMENTID);
            // The sequence number is read only when the table has more than three columns;
            // otherwise hicseqno stays 0.
            if (row.Table.Columns.Count > 3)
            {
                hicseqno = Utils.GetInt32(row, FLD_HICSEQNO);
            }
        }

        /// <summary>
        /// Returns True/False for checking or getting whether Drug/Complement has Inactive Ingredient 
        /// </summary>
        public bool IsInactiveIngredientLink
        {
            get { return isInactiveIngredientLink; }
        }

        /// <summary>
        /// Returns Ingredient/InactiveIngredient object associated with this DrugDrugLink
        /// </summary>
        public Ingredient InactiveIngredient
        {
            get
            {
                // Looks up the ingredient by hicseqno on every access; the result is not cached.
                return Ingredient.GetInstance(hicseqno);                
            }
        }

        /// <summary>
        /// Returns Drug-Drug Interaction record
        /// </summary>
        public DrugDrugRecord InteractionRecord
        {
            get
            {
                // Loads the record by interactionId on first access and reuses it after that.
                return drugDrugInteration == null ? drugDrugInteration = DrugDrugRecord.GetInstanceX(interactionId) : drugDrugInteration;
            }
        }

        /// <summary>
        /// Returns the Drug in this particular Drug Drug Interaction record
        /// </summary>
        public IUnivIDObject Drug
        {
            get
            {
                // Resolves the drug from its ID on every access.
                return drugID.GetInstance();
            }
        }

        public override string ToString()
        {
            return Drug.Description.ToString();
        }

        #region - IComparable Members -

        /// <summary>
        /// Orders links by drug ID, then by the inactive flag (false before true), then by
        /// interaction record, then by the resolved drug. A null argument returns -1, placing this
        /// link before null; complementId and hicseqno take no part in the ordering.
        /// </summary>
        public int CompareTo(DrugDrugLink obj)
        {
            if (obj == null)
            {
                return -1;
            }
            int ret = drugID.CompareTo(obj.drugID);
            if (ret != 0)
            {
                return ret;
            }
            ret = IsInactiveIngredientLink.CompareTo(obj.IsInactiveIngredientLink);
            if (ret != 0)
            {
                return ret;
            }
            // Triggers the lazy interaction-record load on both links.
            ret = InteractionRecord.CompareTo(obj.InteractionRecord);
            if (ret != 0)
            {
                return ret;
            }
            // The resolved drug must implement IComparable, or this cast throws.
            ret = ((IComparable)Drug).CompareTo(obj.Drug);
            return ret;
        }

        #endregion
    }

    /// <summary>
    /// Drug-Drug Screen Result
    /// </summary>
    [Serializable]
    public sealed class DrugDrugScreenResult : IScreenResult, IComparable<DrugDrugScreenResult>
    {
        private ScreenDrug drug1;
        private ScreenDrug drug2;
        /// <summary>
        /// drug1s and drug2s hold every drug on each side of the pair, and drugs is their
        /// concatenation, built once in the constructor.
        /// </summary>
        private List<ScreenDrug> drug1s = new List<ScreenDrug>();
        private List<ScreenDrug> drug2s = new List<ScreenDrug>();
        private List<ScreenDrug> drugs = new List<ScreenDrug>();
        private DrugDrugLink ddimLink, ddimLink2;
        private Multistring screenMessage;
        /// <summary>
        /// Checked only when at least one link is marked inactive; it then selects the template
        /// that names both ingredients.
        /// </summary>
        private bool bothInactive = false;
        
        /// <summary>
        /// Without a duplicate map, each side holds only its own drug. With a map, each side takes
        /// the list keyed by its drug's ID string, so that key must exist or the indexer throws,
        /// and the map's own list object is stored. The message is built last because it reads both
        /// links and both drug lists.
        /// </summary>
        internal DrugDrugScreenResult(ScreenDrug drug1, ScreenDrug drug2, DrugDrugLink ddimLink, DrugDrugLink ddimLink2,
            string customSeverityCategory, Dictionary<string, List<ScreenDrug>> duplicateDrugs, bool bothInactive = false)
        {
            this.drug1 = drug1;
            drug1s = duplicateDrugs == null || duplicateDrugs.Count == 0 ? new List<ScreenDrug> { drug1 } : duplicateDrugs[drug1.ID.ToString()];
                       
            this.drug2 = drug2;
            drug2s = duplicateDrugs == null || duplicateDrugs.Count == 0 ? new List<ScreenDrug> { drug2 } : duplicateDrugs[drug2.ID.ToString()];

            // drugs is filled only here; later SetScreenDrug1s or SetScreenDrug2s calls replace
            // drug1s or drug2s but leave drugs unchanged.
            drugs.AddRange(drug1s);
            drugs.AddRange(drug2s);

            this.ddimLink = ddimLink;
            this.ddimLink2 = ddimLink2;
            this.bothInactive = bothInactive;

            screenMessage = buildScreeningMessage();
        }

        /// <summary>
        /// Replaces this side's list after construction; the message and GetDrugs still reflect the
        /// list that was in place during construction.
        /// </summary>
        internal void SetScreenDrug1s(List<ScreenDrug> drugs)
        {
            drug1s = drugs;
        }

        internal void SetScreenDrug2s(List<ScreenDrug> drugs)
        {
            drug2s = drugs;
        }

        /// <summary>
        /// Both links are dereferenced, so neither may be null. A description such as 'X/Y' becomes
        /// 'X and Y'. With neither link inactive, the plain template gets both drug lists and that
        /// text. Otherwise bothInactive uses both ingredients; failing that, an inactive ddimLink
        /// gives the drug 2 list, its ingredient, then the drug 1 list, and ddimLink2 gives the
        /// mirror order.
        /// </summary>
        private Multistring buildScreeningMessage()
        {
            string result = ddimLink.InteractionRecord.Description.ToString().Replace("/", " and ");
            string mesg = string.Empty;
            // Each side's drugs become one sorted comma-separated string joined with 'or', built
            // from the current drug1s and drug2s.
            string drug1Desc = Utilities.buildNoDupScreenDrugSortedCommaString(GetDrug1s(), "or");
            string drug2Desc = Utilities.buildNoDupScreenDrugSortedCommaString(GetDrug2s(), "or");
           
            if (!ddimLink.IsInactiveIngredientLink && !ddimLink2.IsInactiveIngredientLink)
            {
               mesg = Utilities.FormatMessage("ScreeningMessage_DrugDrug", drug1Desc, drug2Desc, null, null, result);
            }
            else if (bothInactive)
            {
                string inactive = ddimLink.InactiveIngredient.Description.ToString();
                string inactive2 = ddimLink2.InactiveIngredient.Description.ToString();
                mesg = Utilities.FormatMessage("ScreeningMessage_DrugDrug_InactiveBoth", inactive2, drug2Desc, inactive, drug1Desc);
            }
            else if (ddimLink.IsInactiveIngredientLink)
            {
                mesg = Utilities.FormatMessage("ScreeningMessage_DrugDrug_Inactive", drug2Desc, ddimLink.InactiveIngredient.Description.ToString(), drug1Desc);
            }
            else if (ddimLink2.IsInactiveIngredientLink)
            {
                mesg = Utilities.FormatMessage("ScreeningMessage_DrugDrug_Inactive", drug1Desc, ddimLink2.InactiveIngredient.Description.ToString(), drug2Desc);
            }

            return new Multistring(mesg);
            
        }

        /// <summary>
        /// The constructor does not set this, so it stays false unless it is assigned internally
        /// after creation.
        /// </summary>
        public bool ContainsDuplicateDrugs { get; internal set; }        

        /// <summary>
        /// Returns custom-drug-pair category and its value
        /// </summary>
        /// <returns></returns>
        public DrugDrugCustomDrugPairCategory[] GetCustomDrugPairCategory(string category = null)
        {
            // Queries rows for this result's interaction record, passing its integer ID as the
            // only parameter. Columns 0, 3, 1 and 2, in that order, are passed to each category
            // object, and a non-null category matches column 0 exactly, including case.
            DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.Int32, ddimLink.InteractionRecord.ID.IDAsInt);
            using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("DrugDrugRecord_GetCustomPair", par1, null))
            {
                List<DrugDrugCustomDrugPairCategory> list = new List<DrugDrugCustomDrugPairCategory>();

                foreach (DataRow row in dt.Rows)
                {
                    // With no category given, every row is kept.
                    if (category == null || Utils.GetString(row, 0) == category)
                    {     // Custom Drug Pair Category                            
                        list.Add(new DrugDrugCustomDrugPairCategory(Utils.GetString(row, 0), Utils.GetInt32(row, 3), Utils.GetString(row, 1), Utils.GetString(row, 2)));
                    }
                }
                // The table is disposed when the using block ends, after the array has been built.
                return list.ToArray();
            }
        }

        /// <summary>
        /// Returns custom-severity categories
        /// </summary>
        /// <returns></returns>
        public DrugDrugCustomSeverityCode[] GetCustomSeverity(string category = null)
        {
            // Same lookup as GetCustomDrugPairCategory but through the custom-severity query; a
            // non-null category keeps only rows whose column 0 equals it exactly.
            DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.Int32, ddimLink.InteractionRecord.ID.IDAsInt);
            using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("DrugDrugRecord_GetCustomSeverity", par1, null))
            {
                List<DrugDrugCustomSeverityCode> list = new List<DrugDrugCustomSeverityCode>();
                foreach (DataRow row in dt.Rows)
                {
                    if (category == null || Utils.GetString(row, 0) == category)
                    {
                        // Column 2 holds the severity value; the row's category name is
                        // stored with it.
                        list.Add(new DrugDrugCustomSeverityCode(Utils.GetString(row, 2), Utils.GetString(row, 0)));
                    }
                }
                return list.ToArray();
            }
        }

        /// <summary>
        /// Returns all the drugs involved in this Drug/Drug screen
        /// </summary>        
        /// <returns>Array of drugs</returns>
        public ScreenDrug[] GetDrugs()
        {
            // Returns a new array of the drugs captured at construction.
            return drugs.ToArray();
        }

        public ScreenDrug GetDrug1()
        {
            return drug1;
        }

        /// <summary>
        /// Returns all the primary drugs (Drug 1s) involved in this Drug/Drug Interaction 
        /// </summary>
        /// <returns>Array of primary drugs</returns>
        public ScreenDrug[] GetDrug1s()
        {
            // Each call copies the current list into a new array, so changes to the array do not
            // affect this result.
            return drug1s.ToArray();
        }

        public ScreenDrug GetDrug2()
        {
            return drug2;
        }

        /// <summary>
        /// Returns all the secondary drug (Drug 2s) involved in this Drug/Drug Interaction 
        /// </summary>
        /// <returns>Array of secondary drugs</returns>
        public ScreenDrug[] GetDrug2s()
        {
            return drug2s.ToArray();
        }
             
        public DrugDrugLink[] GetDrug1Link()
        {
            // Returns only the links of the single drug1, not the links of every drug in drug1s.
            return drug1.GetDDIMLinks().ToArray();
        }

        public DrugDrugLink[] GetDrug2Link()
        {
            return drug2.GetDDIMLinks().ToArray();
        }

        /// <summary>
        /// Returns the DrugDrugInteraction record that lead to this Screen Result
        /// </summary>
        /// <returns></returns>
        public DrugDrugRecord GetDrugDrugInteraction()
        {
            // Returns the record from the first link; ddimLink2's record is not consulted here.
            return ddimLink.InteractionRecord;
        }

        /// <summary>
        /// Returns screen message
        /// </summary>
        public Multistring ScreenMessage
        {
            get
            {
                return screenMessage;
            }
        }
        #region - Object Overriden Methods -

        public override string ToString()
        {
            return ScreenMessage.ToString();
        }

        #endregion

        #region - IComparable Members -

        /// <summary>
        /// Orders results by message text; a null argument returns 1, so this result orders after
        /// null.
        /// </summary>
        public int CompareTo(DrugDrugScreenResult other)
        {
            if (other == null)
            {
                return 1;
            }

            return ScreenMessage.CompareTo(other.ScreenMessage);
        }

        #endregion
    }
}
