using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// Provides methods for calling Screen methods with prescreen data
    /// </summary>
    public class PreScreenData
    {
        #region publicmethods
        /// <summary>
        /// Add one ScreenDrug to drugs that will undergo pre-screening
        /// </summary>
        /// <param name="drug">ScreenDrug to include in pre-screening</param>
        public void AddDrugToPreScreen(ScreenDrug drug)
        {
            if (drug == null)
            {
                // A null drug is ignored instead of being added to the list.
                return;
            }

            _drugsToPreScreen.Add(drug);
        }

        /// <summary>
        /// Add an array of ScreenDrugs to drugs that will undergo pre-screening
        /// </summary>
        /// <param name="drugs">Array of ScreenDrugs to include in pre-screening</param>
        public void AddDrugToPreScreen(ScreenDrug[] drugs)
        {
            if (drugs == null)
            {
                return;
            }

            // Null elements inside the array are added as they are; only a null array is ignored.
            _drugsToPreScreen.AddRange(drugs);
        }

        /// <summary>
        /// Add one IScreenableDrug to drugs that will undergo pre-screening
        /// </summary>
        /// <param name="drug">IScreenableDrug to include in pre-screening</param>
        public void AddDrugToPreScreen(IScreenableDrug drug)
        {
            if (drug == null)
            {
                return;
            }

            // Converted with ToScreenDrug(false) at the moment it is added, so later changes to
            // the source drug are not picked up.
            _drugsToPreScreen.Add(drug.ToScreenDrug(false));

        }

        /// <summary>
        /// Add an array of IScreenableDrugs to drugs that will undergo pre-screening
        /// </summary>
        /// <param name="drugs">Array of IScreenableDrugs to include in pre-screening</param>
        public void AddDrugToPreScreen(IScreenableDrug[] drugs)
        {
            if (drugs == null)
            {
                return;
            }

            foreach (IScreenableDrug d in drugs)
            {
                // Elements are not checked for null here, unlike the single-drug overload.
                _drugsToPreScreen.Add(d.ToScreenDrug(false));
            }
        }
        #endregion publicmethods

        #region publicproperties

        /// <summary>
        /// Gets the list drugs that will be pre-screened in the next pre-screen call
        /// </summary>
        public ScreenDrug[] DrugsToPreScreen
        {
            get
            {
                // Returns a copy; the list of drugs can only grow through the AddDrugToPreScreen
                // overloads.
                return _drugsToPreScreen.ToArray();
            }
        }

        /// <summary>
        /// Gets the profile set in the last prescreen call
        /// </summary>
        public GALRITIXProfile Profile { get; set; }
        #endregion publicproperties
        #region fields
        /// <summary>
        /// Duplicates are kept; adding the same drug twice lists it twice.
        /// </summary>
        List<ScreenDrug> _drugsToPreScreen = new List<ScreenDrug>();
        #endregion fields

        /// <summary>
        /// Gets or sets severity filter for Drug/Disease screening
        /// </summary>
        public DrugDiseaseSeverityCode DrugDiseaseSeverityFilter { get; set; }


        /// <summary>
        /// Gets or sets severity filter for <see cref="DrugDrugSeverityCode"/> for Drug/Drug screening
        /// </summary>
        public DrugDrugSeverityCode DrugDrugSeverityFilter { get; set; }

        /// <summary>
        /// Gets or sets the custom category name for Drug/Drug screening
        /// </summary>
        public string DrugDrugCustomSeverityCategory { get; set; }

        /// <summary>
        /// Gets or sets <see cref="CustomExclusionInclusionCategories"/> for Drug/Drug screening
        /// </summary>
        public CustomExclusionInclusionCategories DrugDrugCustomExclusionInclusion { get; set; }



        /// <summary>
        /// Gets or sets whether to filter based on the inactive setting on the Drug/Drug screen 
        /// </summary>
        public bool DrugDrugDoInactiveIngredientScreening { get; set; }

        /// <summary>
        /// Gets or sets severity filter for  <see cref="DrugFoodSignificanceCode"/> for Drug/Food screening
        /// </summary>
        public DrugFoodSignificanceCode DrugFoodSignificanceFilter { get; set; }

        /// <summary>
        /// Gets or sets <see cref="CustomExclusionInclusionCategories"/> for Drug/Food screening
        /// </summary>
        public CustomExclusionInclusionCategories DrugFoodCustomExclusionInclusion { get; set; }


        /// <summary>
        /// Gets or sets whether to filter based on the inactive setting on the Drug/Allergy screen 
        /// </summary>
        public bool DrugAllergyDoInactiveScreening { get; set; }

        /// <summary>
        /// Gets or sets severity filter for  <see cref="LactationSeverityCode"/> for Drug/Lactation screening
        /// </summary>
        public LactationSeverityCode LactationSeverityFilter { get; set; }

        /// <summary>
        /// Gets or sets <see cref="CustomExclusionInclusionCategories"/> for Drug/Lactation screening
        /// </summary>
        public CustomExclusionInclusionCategories LactationCustomExclusionInclusion { get; set; }

        /// <summary>
        /// Gets or sets severity filter for  <see cref="PediatricSeverityCode"/> for Drug/Pediatric screening
        /// </summary>
        public PediatricSeverityCode PediatricSeverityFilter { get; set; }

        /// <summary>
        /// Gets or sets <see cref="CustomExclusionInclusionCategories"/> for Drug/Pediatric screening
        /// </summary>
        public CustomExclusionInclusionCategories PediatricCustomExclusionInclusion { get; set; }

        /// <summary>
        /// Gets or sets severity filter for  <see cref="GeriatricSeverityCode"/> for Drug/Geriatric screening
        /// </summary>
        public GeriatricSeverityCode GeriatricSeverityFilter { get; set; }

        /// <summary>
        /// Gets or sets <see cref="CustomExclusionInclusionCategories"/> for Drug/Geriatric screening
        /// </summary>
        public CustomExclusionInclusionCategories GeriatricCustomExclusionInclusion { get; set; }

        /// <summary>
        /// Gets or sets severity filter for  <see cref="PregnancySeverityCode"/> for Drug/Pregnancy screening
        /// </summary>
        public PregnancySeverityCode PregnancySeverityFilter { get; set; }

        /// <summary>
        /// Gets or sets <see cref="CustomExclusionInclusionCategories"/> for Drug/Pregnancy screening
        /// </summary>
        public CustomExclusionInclusionCategories PregnancyCustomExclusionInclusion { get; set; }

        /// <summary>
        /// Gets or sets severity filter for <see cref="SideEffectSeverityCode"/> for <see cref="SideEffectResultSet"/> screening
        /// </summary>
        public SideEffectSeverityCode SideEffectSeverityFilter { get; set; }

        /// <summary>
        /// Gets or sets severity filter for <see cref="SideEffectFrequencyCode"/> for <see cref="SideEffectResultSet"/> screening
        /// </summary>
        public SideEffectFrequencyCode SideEffectFrequencyFilter { get; set; }

        /// <summary>
        /// Gets or sets <see cref="DuplicateTherapySourceCode"/> for Duplicate Therapy screening
        /// </summary>
        public DuplicateTherapySourceCode DuplicateTherapySourceCode { get; set; }

        /// <summary>
        /// Gets or sets the custom allowance for Duplicate Therapy screening
        /// </summary>
        public string DuplicateTherapyCustomAllowance { get; set; }

        /// <summary>
        /// Gets or sets <see cref="CustomExclusionInclusionCategories"/> for Duplicate Therapy screening
        /// </summary>
        public CustomExclusionInclusionCategories DuplicateTherapyCustomExclusionInclusion { get; set; }

        /// <summary>
        /// Gets or sets Acetaminophen Daily Accumulation threshold (in mg)
        /// </summary>
        public MeasuredAmount AcetaminophenDailyAccumulationThreshold { get; set; }

        /// <summary>
        /// Gets or sets Morphine equivalent daily accumulation threshold (in mg)
        /// </summary>
        public MeasuredAmount MorphineEquivalentDailyAccumulationThreshold { get; set; }
    }
}
