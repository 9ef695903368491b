namespace BrimeDex.DIF4.Core.Dosing {
	using System;
	using System.Data;
	using System.Collections.Generic;

	using BrimeDex.APIShared;

	/// <summary>
    /// An GALRITIX matching code to a Renal Adjustment, No Adjustment, 
    /// or Hepatic Adjustment Required Code.
	/// </summary>
	[Serializable()]
	public sealed class DoseRecordOrganAdjustmentIndicator : GALRITIXCode {
		/// <summary>
		/// Code type under which the organ adjustment codes are stored in the code definition
		/// table. Every lookup in this class passes it.
		/// </summary>
		private const int GALRITIX_CODETYPE_ID = 515;

		/// <summary>
        /// Private internal constructor for GALRITIXCode based object.
		/// </summary>
		/// <param name="code">GALRITIXCode object.</param>
		private DoseRecordOrganAdjustmentIndicator(GALRITIXCode code)
			: base(code) { }

		#region static strings

		/// <summary>
        /// Represents GALRITIX Matching Code for Renal Adjustment for this drug.
		/// </summary>
        public static readonly DoseRecordOrganAdjustmentIndicator RenalAdjustment;

        /// <summary>
        /// Represents GALRITIX Matching Code for a drug that requires No Adjustment.
        /// </summary>
        public static readonly DoseRecordOrganAdjustmentIndicator NoAdjustment;

		/// <summary>
        /// Represents GALRITIX Matching Code for HepaticAdjustment for this drug.
		/// </summary>
        public static readonly DoseRecordOrganAdjustmentIndicator HepaticAdjustment;
		#endregion

		#region Static Constructor
		/// <summary>
		/// Static constructor to ensure all required codes are present in the
		/// code definition table.
		/// </summary>
		static DoseRecordOrganAdjustmentIndicator() {
			// Codes 1 to 3 must all exist. A missing one is rethrown as RowNotInTableException.
			// Because that happens in a static constructor, the first use of the type fails with
			// TypeInitializationException, and the type stays unusable for the rest of the
			// application domain.
			try {
                NoAdjustment = GetInstanceX("1");
				RenalAdjustment = GetInstanceX("2");
				HepaticAdjustment = GetInstanceX("3");
			}
			catch (IDNotFoundException ex) {
				throw new RowNotInTableException(String.Format(
					"It appears that the galritix_codedefinition is empty or missing a key value. Code {0} is " +
					"required for this application!", ex.UnivID), ex);
			}
		}
		#endregion

		#region GetInstance

		/// <summary>
        /// Matches a string in the database and returns a DoseRecordOrganAdjustmentIndicator object.  If no match is
        /// found, a null value is returned.
		/// </summary>
		/// <param name="codeValue">String version of the required code.</param>
        /// <returns>Returns a DoseRecordOrganAdjustmentIndicator object matching the codevalue in the galritix_matchcode
        /// table in the database.</returns>
        public static DoseRecordOrganAdjustmentIndicator GetInstance(string codeValue)
        {
			// Returns null rather than throwing when no code matches. Each call builds a new
			// wrapper instance.
			GALRITIXCode c = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
			if (c != null) {
                return new DoseRecordOrganAdjustmentIndicator(c);
            }
			return null;
		}

        /// <summary>
        /// Matches a string in the database and returns a DoseRecordOrganAdjustmentIndicator object.
        /// 
        /// In the case where a match is not found, an exception is thrown.
        /// </summary>
        /// <param name="codeValue">String version of the required code.</param>
        /// <returns>Returns a DoseRecordOrganAdjustmentIndicator object matching the codevalue in the galritix_matchcode
        /// table in the database.</returns>
        public static DoseRecordOrganAdjustmentIndicator GetInstanceX(string codeValue)
        {
            // Throws when the code is absent. The static constructor catches IDNotFoundException
            // from these calls to report which code is missing.
            return new DoseRecordOrganAdjustmentIndicator(GALRITIXCode.GetInstanceX(
                GALRITIX_CODETYPE_ID, codeValue));
		}
		#endregion

		#region GetAll
        /// <summary>
        /// A complete list of all organ adjustment indicator types in GALRITIX.
        /// </summary>
        /// <returns>An array of all objects.</returns>
        public static DoseRecordOrganAdjustmentIndicator[] GetAll()
        {
            List<DoseRecordOrganAdjustmentIndicator> returnValue = new List<DoseRecordOrganAdjustmentIndicator>();
            // Queries the table on every call and wraps each row in a new instance. An empty
            // result gives an empty array.
            GALRITIXCode[] codes = GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID);
            foreach (GALRITIXCode c in codes)
            {
                returnValue.Add(new DoseRecordOrganAdjustmentIndicator(c));
            }
            return returnValue.ToArray();
        }
		#endregion

	}
}
