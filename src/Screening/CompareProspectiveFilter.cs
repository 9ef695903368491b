namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// Class for filtering prospective results
    /// </summary>
    public class CompareProspectiveFilter
    {
        #region fields
        /// <summary>
        /// Defaults used until a caller sets these filters: moderate warnings, moderate severity,
        /// and duplicate-therapy data from the library's own source only.
        /// </summary>
        DrugDiseaseSeverityCode _ddis_severity = DrugDiseaseSeverityCode.ModerateWarning;
        DrugDrugSeverityCode _dd_severity = DrugDrugSeverityCode.Moderate;
        DuplicateTherapySourceCode _dt_source = DuplicateTherapySourceCode.GALRITIXOnly;
        #endregion fields

        #region public properties

        /// <summary>
        /// Gets or sets whether to filter based on the inactive setting of the Drug/Allergy screen 
        /// </summary>
        public bool DrugAllergyDoInactiveScreening { get; set; }

        /// <summary>
        /// Gets or sets severity filter for Drug/Disease screening
        /// </summary>
        public DrugDiseaseSeverityCode DrugDiseaseSeverityFilter
        {
            get
            { return _ddis_severity; }
            set { _ddis_severity = value; }
        }

        /// <summary>
        /// Gets or sets severity filter for <see cref="IndicationProxyPredictorCode"/> code for Drug/Disease screening
        /// </summary>
        public IndicationProxyPredictorCode DrugDiseaseProxyPredictorCodeFilter { get; set; }


        /// <summary>
        /// Gets severity filter for <see cref="DrugDrugSeverityCode"/> for Drug/Drug screening
        /// </summary>
        public DrugDrugSeverityCode DrugDrugSeverityFilter
        {
            get
            { return _dd_severity; }
            set { _dd_severity = value; }
        }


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
        /// Gets or sets <see cref="DuplicateTherapySourceCode"/> for  Duplicate Therapy Filter
        /// </summary>
        public DuplicateTherapySourceCode DuplicateTherapySourceCode
        {
            get { return _dt_source; }
            set { _dt_source = value; }
        }


        /// <summary>
        /// Gets or sets the custom allowance for Duplicate Therapy screening
        /// </summary>
        public string DuplicateTherapyCustomAllowance { get; set; }

        /// <summary>
        /// Gets or sets <see cref="CustomExclusionInclusionCategories"/> for Duplicate Therapy screening
        /// </summary>
        public CustomExclusionInclusionCategories DuplicateTherapyCustomExclusionInclusion { get; set; }

        /// <summary>
        /// Gets or sets whether Drug/Drug screening is performed
        /// </summary>
        public bool DoDrugDrugScreening { get; set; }

        /// <summary>
        /// Gets or sets whether Drug/Allergy screening is performed
        /// </summary>
        public bool DoDrugAllergyScreening { get; set; }

        /// <summary>
        /// Gets or sets whether Duplicate Therapy screening is performed
        /// </summary>
        public bool DoDuplicateTherapyScreening { get; set; }

        /// <summary>
        /// Gets or sets whether Drug/Disease screening is performed
        /// </summary>
        public bool DoDrugDiseaseScreening { get; set; }

        #endregion public properties
    }
}
