using System;
using System.Collections.Generic;
using System.Linq;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// Filter used when performing a prescreen.  This determines which modules will be screened for alerts.
    /// </summary>
    public class PreScreenFilter : List<ScreenType>
    {
        /// <summary>
        /// Creates a new PreScreenFilter
        /// </summary>
        public PreScreenFilter()
        {
        }
    }

    /// <summary>
    /// The results of a prescreen performed on a drug.
    /// </summary>
    public class PreScreenResult
    {
        #region Fields

        /// <summary>
        /// Both lists are built on first access and cached. Result arrays assigned after that point
        /// are not reflected in ModulesWithAlerts or GetAllResults.
        /// </summary>
        private volatile List<ScreenType> screeningAlerts;
        private volatile List<IScreenResult> allResults;
        private List<IScreenResult> pendingResults;
        private Dictionary<string, Exception> errorList = new Dictionary<string, Exception>();
        private object locker = new object();

        #endregion

        #region Constructor

        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal PreScreenResult()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets/sets the screen drug in which this result is for.
        /// </summary>
        public ScreenDrug ScreenDrug { get; set; }

        /// <summary>
        /// Gets an array of modules which have alerts.
        /// </summary>
        public ScreenType[] ModulesWithAlerts
        {
            // Double-checked locking: the outer null test skips the lock once the list exists, and
            // the inner test stops a second thread from rebuilding it.
            get
            {
                if (screeningAlerts == null)
                {
                    lock (locker)
                    {
                        if (screeningAlerts == null)
                        {
                            List<ScreenType> alerts = new List<ScreenType>();
                            // A null or zero-length array means the module has no alert. The two
                            // single-result modules below count as alerting whenever they are
                            // non-null.
                            if ((DrugDrugScreenResults != null) && (DrugDrugScreenResults.Length > 0))
                            {
                                alerts.Add(ScreenType.DrugDrug);
                            }
                            if ((DuplicateTherapyScreenResults != null) && (DuplicateTherapyScreenResults.Length > 0))
                            {
                                alerts.Add(ScreenType.DuplicateTherapy);
                            }
                            if ((DrugFoodScreenResults != null) && (DrugFoodScreenResults.Length > 0))
                            {
                                alerts.Add(ScreenType.DrugFood);
                            }
                            if ((DrugAllergyScreenResults != null) && (DrugAllergyScreenResults.Length > 0))
                            {
                                alerts.Add(ScreenType.DrugAllergy);
                            }
                            if ((DrugDiseaseScreenResults != null) && (DrugDiseaseScreenResults.Length > 0))
                            {
                                alerts.Add(ScreenType.DrugDisease);
                            }
                            if ((GeriatricScreenResults != null) && (GeriatricScreenResults.Length > 0))
                            {
                                alerts.Add(ScreenType.Geriatric);
                            }
                            if ((LactationScreenResults != null) && (LactationScreenResults.Length > 0))
                            {
                                alerts.Add(ScreenType.Lactation);
                            }
                            if ((PediatricScreenResults != null) && (PediatricScreenResults.Length > 0))
                            {
                                alerts.Add(ScreenType.Pediatric);
                            }
                            if ((PregnancyScreenResults != null) && (PregnancyScreenResults.Length > 0))
                            {
                                alerts.Add(ScreenType.Pregnancy);
                            }
                            if ((SideEffectScreenResults != null) && (SideEffectScreenResults.Length > 0))
                            {
                                alerts.Add(ScreenType.SideEffect);
                            }
                            if (AcetaminophenDailyMaxResult != null)
                            {
                                alerts.Add(ScreenType.AcetaminophenDailyMax);
                            }
                            if (MorphineEquivalentDoseResult != null)
                            {
                                alerts.Add(ScreenType.MorphineEquivalentDose);
                            }
                            screeningAlerts = alerts;
                        }
                    }
                }
                // Returns a copy, so callers cannot alter the cached list.
                return screeningAlerts.ToArray();
            }
        }

        /// <summary>
        /// Returns true/false for whether or not this result has any errors.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                // Guards against null because the internal setter can assign null.
                if (errorList != null && errorList.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Holds the errors that may be present in the screening result. The key is a human-readable description
        /// of the screening  module which had errors and the value is the runtime exception that was triggered.
        /// </summary>
        public Dictionary<string, Exception> ErrorList
        {
            get
            {
                return errorList;
            }
            // May be set to null; HasErrors treats null as no errors.
            internal set
            {
                errorList = value;
            }
        }

        /// <summary>
        /// Gets/sets the patient profile which is to be used when performing a screen.
        /// </summary>
        public GALRITIXProfile Profile { get; set; }

        /// <summary>
        /// DrugDrug Screening Module results.
        /// </summary>
        public DrugDrugScreenResult[] DrugDrugScreenResults { get; internal set; }

        /// <summary>
        /// DrugFood Screening Module results.
        /// </summary>
        public DrugFoodScreenResult[] DrugFoodScreenResults { get; internal set; }

        /// <summary>
        /// DrugAllergy Screening Module results.
        /// </summary>
        public DrugAllergyScreenResult[] DrugAllergyScreenResults { get; internal set; }

        /// <summary>
        /// Pediatric Screening Module results.
        /// </summary>
        public PediatricScreenResult[] PediatricScreenResults { get; internal set; }

        /// <summary>
        /// Geriatric Screening Module results.
        /// </summary>
        public GeriatricScreenResult[] GeriatricScreenResults { get; internal set; }

        /// <summary>
        /// Lactation Screening Module results.
        /// </summary>
        public LactationScreenResult[] LactationScreenResults { get; internal set; }

        /// <summary>
        /// Pregnancy Screening Module results.
        /// </summary>
        public PregnancyScreenResult[] PregnancyScreenResults { get; internal set; }

        /// <summary>
        /// Duplicate Therapy Screening Module results.
        /// </summary>
        public DuplicateTherapyScreenResult[] DuplicateTherapyScreenResults { get; internal set; }

        /// <summary>
        /// Side Effect Screening Module results.
        /// </summary>
        public SideEffectScreenResult[] SideEffectScreenResults { get; internal set; }

        /// <summary>
        /// Drug Disease Screening Module results.
        /// </summary>
        public DrugDiseaseScreenResult[] DrugDiseaseScreenResults { get; internal set; }

        /// <summary>
        /// Acetaminophen Daily Max Screening Module results.
        /// </summary>
        public MedicarePartD.AcetaminophenDailyMaxResult AcetaminophenDailyMaxResult { get; internal set; }

        /// <summary>
        /// Morphine Equivalent Dose Screening Module results.
        /// </summary>
        public MedicarePartD.MorphineEquivalentDoseResult MorphineEquivalentDoseResult { get; internal set; }
        #endregion

        #region Private Methods

        /// <summary>
        /// Precondition: pendingResults must already exist. These helpers are only called from inside the
        /// lock in GetAllResults, after it is created. Null or empty input adds nothing.
        /// </summary>
        private void combineScreenResults(IScreenResult[] results)
        {
            if (results == null || results.Length == 0) { return; }
            pendingResults.AddRange(results);
        }

        private void combineScreenResults(IScreenResult result)
        {
            if (result != null) { pendingResults.Add(result); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Obtains an aggregated array of all IScreenResult (ICombinedScreenResult and IUvUMResult) results.
        /// </summary>
        /// <returns>An array of all screen results.</returns>
        public IScreenResult[] GetAllResults()
        {
            // Same double-checked pattern as ModulesWithAlerts. Results are ordered module by
            // module in the sequence below, which differs from the order used by
            // ModulesWithAlerts.
            if (allResults == null)
            {
                lock (locker)
                {
                    if (allResults == null)
                    {
                        pendingResults = new List<IScreenResult>();

                        // The typed result arrays are assigned to IScreenResult[] through array
                        // covariance, so one helper handles all of them.
                        IScreenResult[] results = DrugDrugScreenResults;
                        combineScreenResults(results);
                        results = DrugFoodScreenResults;
                        combineScreenResults(results);
                        results = DrugAllergyScreenResults;
                        combineScreenResults(results);
                        results = PediatricScreenResults;
                        combineScreenResults(results);
                        results = GeriatricScreenResults;
                        combineScreenResults(results);
                        results = LactationScreenResults;
                        combineScreenResults(results);
                        results = PregnancyScreenResults;
                        combineScreenResults(results);
                        results = DuplicateTherapyScreenResults;
                        combineScreenResults(results);
                        results = SideEffectScreenResults;
                        combineScreenResults(results);
                        results = DrugDiseaseScreenResults;
                        combineScreenResults(results);
                        combineScreenResults(AcetaminophenDailyMaxResult);
                        combineScreenResults(MorphineEquivalentDoseResult);
                        allResults = pendingResults;
                        pendingResults = null;
                    }
                }
            }
            // Returns a copy of the cached list.
            return allResults.ToArray();
        }

        #endregion
    }
}
