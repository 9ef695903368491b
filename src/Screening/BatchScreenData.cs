/*
 * Holds the settings for one batch screening run: the profiles to screen and, for each kind of
 * screening, a severity or significance filter, a custom exclusion/inclusion category set and a
 * prospective-only flag. It also holds inactive-ingredient switches, a duplicate-therapy
 * allowance, a dose module and two daily accumulation thresholds. Each member is a plain get/set
 * pair or auto-property with no checks. Whatever a caller assigns, including null, is stored as is
 * and read back unchanged. Fields that are never assigned keep their type's default value: false
 * for the flags and null for the strings.
 */
using System;
using System.Collections.Generic;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
using BrimeDex.DIF4.Core.Dosing;

namespace BrimeDex.DIF4.Screening {
	public class BatchScreenData {
		/// <summary>
		/// Starts as an empty list, so a new instance reads back an empty batch rather than null.
		/// The setter replaces the reference outright, so assigning null makes the getter return
		/// null.
		/// </summary>
		private List<GALRITIXProfile> profiles = new List<GALRITIXProfile>();
		/// <summary>
		/// The fields below come in one group per screening kind; each field stays at its type
		/// default until the matching property is set.
		/// </summary>
		private DrugDiseaseSeverityCode drugDisease_SeverityFilter;
		private Boolean drugDisease_ProspectiveOnly;
		private DrugDrugSeverityCode drugDrug_SeverityFilter;
		/// <summary>
		/// Free-text drug-drug category. It is stored without any check against the severity filter
		/// and is null until assigned.
		/// </summary>
		private String drugDrug_CustomSeverityCategory;
		private CustomExclusionInclusionCategories drugDrug_CustomExclusionInclusion;
		private bool drugDrug_ProspectiveOnly;
		/// <summary>
		/// Drug-drug and drug-allergy are the only kinds here with an inactive-ingredient switch;
		/// both default to false.
		/// </summary>
		private bool drugDrug_DoInactiveIngredientScreening;
		private DrugFoodSignificanceCode drugFood_SignificanceFilter;
		private CustomExclusionInclusionCategories drugFood_CustomExclusionInclusion;
		private Boolean drugFood_ProspectiveOnly;
		private Boolean drugAllergy_DoInactiveScreening;
		private Boolean drugAllergy_ProspectiveOnly;
		private LactationSeverityCode lactation_SeverityFilter;
		private CustomExclusionInclusionCategories lactation_CustomExclusionInclusion;
		private Boolean lactation_ProspectiveOnly;
		private PediatricSeverityCode pediatric_SeverityFilter;
		private CustomExclusionInclusionCategories pediatric_CustomExclusionInclusion;
		private Boolean pediatric_ProspectiveOnly;
		private GeriatricSeverityCode geriatric_SeverityFilter;
		private CustomExclusionInclusionCategories geriatric_CustomExclusionInclusion;
		private Boolean geriatric_ProspectiveOnly;
		private PregnancySeverityCode pregnancy_SeverityFilter;
		private CustomExclusionInclusionCategories pregnancy_CustomExclusionInclusion;
		private Boolean pregnancy_ProspectiveOnly;
		private DuplicateTherapySourceCode duptherapy_SourceCode;
		/// <summary>
		/// Free-text allowance for duplicate therapy, stored alongside the source code. Like the
		/// other strings it is null until set.
		/// </summary>
		private String duptherapy_CustomAllowance;
		private CustomExclusionInclusionCategories duptherapy_CustomExclusionInclusion;
		private Boolean duptherapy_ProspectiveOnly;
		/// <summary>
		/// Side effects take both a severity and a frequency filter, but unlike most other kinds
		/// they have no custom exclusion/inclusion field.
		/// </summary>
		private SideEffectSeverityCode sideEffect_SeverityFilter;
		private SideEffectFrequencyCode sideEffect_FrequencyFilter;
		private Boolean sideEffect_ProspectiveOnly;
        /// <summary>
        /// The dose module and its prospective flag are the only dosing settings kept here, apart
        /// from the two thresholds at the end.
        /// </summary>
        private DoseModule doseModule;
        private bool dosingProspectiveOnlyFlag;

		public List<GALRITIXProfile> Profiles
		{
			// Returns the stored list itself, not a copy, so profiles added through this getter
			// become part of the batch.
			get { return this.profiles; }
			set { this.profiles = value; }
		}

		public DrugDiseaseSeverityCode DrugDiseaseSeverityFilter
		{
			get { return this.drugDisease_SeverityFilter; }
			set { this.drugDisease_SeverityFilter = value; }
		}

		public Boolean DrugDiseaseProspectiveOnly
		{
			get { return this.drugDisease_ProspectiveOnly; }
			set { this.drugDisease_ProspectiveOnly = value; }
		}

		public DrugDrugSeverityCode DrugDrugSeverityFilter
		{
			get { return this.drugDrug_SeverityFilter; }
			set { this.drugDrug_SeverityFilter = value; }
		}

		/// <summary>
		/// Any string is accepted, including null or empty; nothing here ties it to
		/// DrugDrugSeverityFilter.
		/// </summary>
		public String DrugDrugCustomSeverityCategory
		{
			get { return this.drugDrug_CustomSeverityCategory; }
			set { this.drugDrug_CustomSeverityCategory = value; }
		}

		public Boolean DrugDrugProspectiveOnly
		{
			get { return this.drugDrug_ProspectiveOnly; }
			set { this.drugDrug_ProspectiveOnly = value; }
		}

		public CustomExclusionInclusionCategories DrugDrugCustomExclusionInclusion {
			get { return drugDrug_CustomExclusionInclusion; }
			set { drugDrug_CustomExclusionInclusion = value; }
		}

		public bool DrugDrugDoInactiveIngredientScreening {
			get { return drugDrug_DoInactiveIngredientScreening; }
			set { drugDrug_DoInactiveIngredientScreening = value; }
		}

		public DrugFoodSignificanceCode DrugFoodSignificanceFilter {
			get { return this.drugFood_SignificanceFilter; }
			set { this.drugFood_SignificanceFilter = value; }
		}

		public Boolean DrugFoodProspectiveOnly {
			get { return this.drugFood_ProspectiveOnly; }
			set { this.drugFood_ProspectiveOnly = value; }
		}

		public CustomExclusionInclusionCategories DrugFoodCustomExclusionInclusion {
			get { return drugFood_CustomExclusionInclusion; }
			set { drugFood_CustomExclusionInclusion = value; }
		}

		/// <summary>
		/// Drug allergy has flags only; this class carries no severity filter or
		/// exclusion/inclusion set for it.
		/// </summary>
		public Boolean DrugAllergyDoInactiveScreening {
			get { return this.drugAllergy_DoInactiveScreening; }
			set { this.drugAllergy_DoInactiveScreening = value; }
		}

		public Boolean DrugAllergyProspectiveOnly {
			get { return this.drugAllergy_ProspectiveOnly; }
			set { this.drugAllergy_ProspectiveOnly = value; }
		}

		public LactationSeverityCode LactationSeverityFilter
		{
			get { return this.lactation_SeverityFilter; }
			set { this.lactation_SeverityFilter = value; }
		}

		public CustomExclusionInclusionCategories LactationCustomExclusionInclusion {
			get { return lactation_CustomExclusionInclusion; }
			set { lactation_CustomExclusionInclusion = value; }
		}

		public Boolean LactationProspectiveOnly
		{
			get { return this.lactation_ProspectiveOnly; }
			set { this.lactation_ProspectiveOnly = value; }
		}

		public PediatricSeverityCode PediatricSeverityFilter
		{
			get { return this.pediatric_SeverityFilter; }
			set { this.pediatric_SeverityFilter = value; }
		}

		public CustomExclusionInclusionCategories PediatricCustomExclusionInclusion {
			get { return pediatric_CustomExclusionInclusion; }
			set { pediatric_CustomExclusionInclusion = value; }
		}

		public Boolean PediatricProspectiveOnly
		{
			get { return this.pediatric_ProspectiveOnly; }
			set { this.pediatric_ProspectiveOnly = value; }
		}

		public GeriatricSeverityCode GeriatricSeverityFilter
		{
			get { return this.geriatric_SeverityFilter; }
			set { this.geriatric_SeverityFilter = value; }
		}

		public CustomExclusionInclusionCategories GeriatricCustomExclusionInclusion {
			get { return geriatric_CustomExclusionInclusion; }
			set { geriatric_CustomExclusionInclusion = value; }
		}

		public Boolean GeriatricProspectiveOnly
		{
			get { return this.geriatric_ProspectiveOnly; }
			set { this.geriatric_ProspectiveOnly = value; }
		}

		public PregnancySeverityCode PregnancySeverityFilter
		{
			get { return this.pregnancy_SeverityFilter; }
			set { this.pregnancy_SeverityFilter = value; }
		}

		public CustomExclusionInclusionCategories PregnancyCustomExclusionInclusion {
			get { return pregnancy_CustomExclusionInclusion; }
			set { pregnancy_CustomExclusionInclusion = value; }
		}

		public Boolean PregnancyProspectiveOnly
		{
			get { return this.pregnancy_ProspectiveOnly; }
			set { this.pregnancy_ProspectiveOnly = value; }
		}

		public SideEffectSeverityCode SideEffectSeverityFilter
		{
			get { return this.sideEffect_SeverityFilter; }
			set { this.sideEffect_SeverityFilter = value; }
		}

		public SideEffectFrequencyCode SideEffectFrequencyFilter
		{
			get { return this.sideEffect_FrequencyFilter; }
			set { this.sideEffect_FrequencyFilter = value; }
		}

		public Boolean SideEffectProspectiveOnly
		{
			get { return this.sideEffect_ProspectiveOnly; }
			set { this.sideEffect_ProspectiveOnly = value; }
		}

		public DuplicateTherapySourceCode DuplicateTherapySourceCode
		{
			get { return this.duptherapy_SourceCode; }
			set { this.duptherapy_SourceCode = value; }
		}

		/// <summary>
		/// Stored as a raw string with no parsing or range check.
		/// </summary>
		public String DuplicateTherapyCustomAllowance
		{
			get { return this.duptherapy_CustomAllowance; }
			set { this.duptherapy_CustomAllowance = value; }
		}

		public CustomExclusionInclusionCategories DuplicateTherapyCustomExclusionInclusion {
			get { return duptherapy_CustomExclusionInclusion; }
			set { duptherapy_CustomExclusionInclusion = value; }
		}

		public Boolean DuplicateTherapyProspectiveOnly
		{
			get { return this.duptherapy_ProspectiveOnly; }
			set { this.duptherapy_ProspectiveOnly = value; }
		}

		/// <summary>
		/// Holds whatever module reference the caller assigns; it is not created by this class.
		/// </summary>
		public DoseModule DoseModule {
			get { return doseModule; }
			set { doseModule = value; }
		}

		public bool DosingProspectiveOnlyFlag {
			get { return dosingProspectiveOnlyFlag; }
			set { dosingProspectiveOnlyFlag = value; }
		}

		/// <summary>
		/// The two thresholds are auto-properties with no backing field in this class, so each
		/// keeps its default until assigned.
		/// </summary>
		public MeasuredAmount AcetaminophenDailyAccumulationThreshold { get; set; }

		public MeasuredAmount MorphineEquivalentDailyAccumulationThreshold { get; set; }

	}
}
