using System.Collections.Generic;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// Describes the type of DispensableDrugSearchTerm.
	/// </summary>
	/// <remarks>
	/// <para>
	/// GALRITIX_CODETYPE_ID: 1057
	/// </para>
	/// <para>
	/// GALRITIX_CODEVALUE_DESCRIPTION: 0
	/// </para>
	/// <para>
	/// GALRITIX_CODEVALUE_ALTERNATIVE_NAMES: 1
	/// </para>
	/// <para>
	/// GALRITIX_CODEVALUE_ABBRV_ACRONYMS: 2
	/// </para>
	/// <para>
	/// GALRITIX_CODEVALUE_OBSOLETE_BRAND_NAMES: 3
	/// </para>
	/// <para>
	/// GALRITIX_CODEVALUE_MEDICATION_DESCRIPTION: 4
	/// </para>
	/// <para>
	/// GALRITIX_CODEVALUE_GENERIC_MED_FOR_BRAND_MED: 5
	/// </para>
	/// <para>
	/// GALRITIX_CODEVALUE_BRAND_MED_FOR_GENERIC_MED: 6
	/// </para>
	/// <para>
	/// GALRITIX_CODEVALUE_ALTERNATE_BRAND_FOR_BRAND: 7
	/// </para>
	/// </remarks>
	[System.Serializable]
	public class DispensableDrugSearchTermType : GALRITIXCode
	{
        #region Constants
        /// <summary>
        /// Represents the galritix_code.code_type_id value for the DispensableDrugSearchTermType codes.
        /// </summary>
        private const int GALRITIX_CODETYPE_ID = 1057;

        /// <summary>
        /// Represents the galritix_code.code_value value for the DescriptionSearchTermType code.
        /// </summary>
        private const int GALRITIX_CODEVALUE_DESCRIPTION = 0;

        /// <summary>
        /// Represents the galritix_code.code_value value for the AlternativeSearchTermType code.
        /// </summary>
        private const int GALRITIX_CODEVALUE_ALTERNATIVE_NAMES = 1;

        /// <summary>
        /// Represents the galritix_code.code_value value for the AcronymsSearchTermType code.
        /// </summary>
        private const int GALRITIX_CODEVALUE_ABBRV_ACRONYMS = 2;

        /// <summary>
        /// Represents the galritix_code.code_value value for the ObsoleteSearchTermType code.
        /// </summary>
        private const int GALRITIX_CODEVALUE_OBSOLETE_BRAND_NAMES = 3;

        /// <summary>
        /// Represents the galritix_code.code_value value for the MedicationDescriptionSearchTermType code.
        /// </summary>
        private const int GALRITIX_CODEVALUE_MEDICATION_DESCRIPTION = 4;

        /// <summary>
        /// Represents the galritix_code.code_value value for the AlternativeGenericSearchTermType code.
        /// </summary>
        private const int GALRITIX_CODEVALUE_GENERIC_MED_FOR_BRAND_MED = 5;

        /// <summary>
        /// Represents the galritix_code.code_value value for the AlternativeBrandSearchTermType code.
        /// </summary>
        private const int GALRITIX_CODEVALUE_BRAND_MED_FOR_GENERIC_MED = 6;

        /// <summary>
        /// Code value for search terms that give another brand name for a brand.
        /// </summary>
        private const int GALRITIX_CODEVALUE_ALTERNATE_BRAND_FOR_BRAND = 7;
        #endregion

        #region Static Members

        /// <summary>
        /// Each field makes a database lookup during static initialization and is null if that code
        /// is missing.
        /// </summary>
        public static readonly DispensableDrugSearchTermType DrugDescription =
            GetInstance(GALRITIX_CODEVALUE_DESCRIPTION);
        public static readonly DispensableDrugSearchTermType AlternativeNames =
            GetInstance(GALRITIX_CODEVALUE_ALTERNATIVE_NAMES);
        public static readonly DispensableDrugSearchTermType AbbreviationsAndAcronyms =
             GetInstance(GALRITIX_CODEVALUE_ABBRV_ACRONYMS);
        public static readonly DispensableDrugSearchTermType ObsoleteBrandNames =
             GetInstance(GALRITIX_CODEVALUE_OBSOLETE_BRAND_NAMES);
        public static readonly DispensableDrugSearchTermType MedicationDescription =
            GetInstance(GALRITIX_CODEVALUE_MEDICATION_DESCRIPTION);
        public static readonly DispensableDrugSearchTermType GenericMedicationForBrandMedication =
            GetInstance(GALRITIX_CODEVALUE_GENERIC_MED_FOR_BRAND_MED);
        public static readonly DispensableDrugSearchTermType BrandMedicationForGenericMedication =
            GetInstance(GALRITIX_CODEVALUE_BRAND_MED_FOR_GENERIC_MED);
        public static readonly DispensableDrugSearchTermType AlternateBrandForBrand =
            GetInstance(GALRITIX_CODEVALUE_ALTERNATE_BRAND_FOR_BRAND);

		#endregion



        #region Constructors

		/// <summary>
		/// Creates a new <see cref="DispensableDrugSearchTermType">
		/// DispensableDrugSearchTermType</see> from an <see cref="GALRITIXCode">GALRITIXCode</see> object.
		/// </summary>
		/// <param name="code">An <see cref="GALRITIXCode">GALRITIXCode</see> storing information from the
		/// galritix_code table in the database.</param>
		private DispensableDrugSearchTermType(GALRITIXCode code) : base(code) { }

        #endregion

        #region Factory Methods

		/// <summary>
		/// Retrieves an instance of <see cref="DispensableDrugSearchTermType">
		/// DispensableDrugSearchTermType</see> from the database. Returns null if the key is not
		/// found.
		/// </summary>
		/// <param name="id">A primary key id for the search term type database.</param>
		/// <returns>An instance of <see cref="DispensableDrugSearchTermType">
		/// DispensableDrugSearchTermType</see>.</returns>
        public static DispensableDrugSearchTermType GetInstance(int id)
        {
            // Only IDNotFoundException is turned into null; other lookup errors still propagate.
            try { return GetInstanceX(id);} 
            catch (IDNotFoundException) { return null;  }
        }

		/// <summary>
		/// Retrieves an instance of <see cref="DispensableDrugSearchTermType">
		/// DispensableDrugSearchTermType</see> from the database. Throws 
		/// <see cref="IDNotFoundException">IDNotFoundException</see>
		/// if the key is not found.
		/// </summary>
		/// <param name="id">A primary key id for the search term type database.</param>
		/// <returns>An instance of <see cref="DispensableDrugSearchTermType">
		/// DispensableDrugSearchTermType</see>.</returns>
		public static DispensableDrugSearchTermType GetInstanceX(int id)
		{
			// Code values are stored as text, so the integer is converted with ToString before the
			// lookup.
			return new DispensableDrugSearchTermType(GALRITIXCode.GetInstanceX(
				GALRITIX_CODETYPE_ID, id.ToString()));
		}


		/// <summary>
		/// Retrieves all instances of <see cref="DispensableDrugSearchTermType">
		/// DispensableDrugSearchTermType</see>. 
		/// </summary>
		/// <returns>An array of type <see cref="DispensableDrugSearchTermType">
		/// DispensableDrugSearchTermType</see>.</returns>
		public static DispensableDrugSearchTermType[] GetAll()
		{
			// GetItems is called twice, once to size the list and once to fill it.
			List<DispensableDrugSearchTermType> items = 
                new List<DispensableDrugSearchTermType>(
                    GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID).Length);
			foreach (GALRITIXCode code in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
			{
                items.Add(new DispensableDrugSearchTermType(code));
			}

			return items.ToArray();
		}

        #endregion
    }
}
