using System.Collections.Generic;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Provides access to information about high risk medication medical cycle values.
	/// 
	/// GALRITIX_CODETYPE_ID: 522
	/// 
	/// GALRITIX_CODEVALUE_HR_MED_PRE_TREATMENT: 700000
	/// GALRITIX_CODEVALUE_HR_MED_PRESCRIBING: 701000
	/// GALRITIX_CODEVALUE_HR_MED_DISPENSING: 702000
	/// GALRITIX_CODEVALUE_HR_MED_TRANSCRIPTION: 703000
	/// GALRITIX_CODEVALUE_HR_MED_ADMINISTRATION: 704000
	/// GALRITIX_CODEVALUE_HR_MED_MONITORING: 705000
	/// GALRITIX_CODEVALUE_HR_MED_PATIENT_COUNSELING: 706000
	/// GALRITIX_CODEVALUE_HR_MED_POST_TREATMENT: 707000
    /// </summary>
    public class HighRiskMedicalCycleCode : GALRITIXCode
    {
        #region Constants
        /// <summary>
        /// All of these codes belong to code type 522; the values are six-digit strings, not
        /// integers.
        /// </summary>
        private const int GALRITIX_CODETYPE_ID = 522;
        private const string GALRITIX_CODEVALUE_HR_MED_PRE_TREATMENT = "700000";
        private const string GALRITIX_CODEVALUE_HR_MED_PRESCRIBING = "701000";
        private const string GALRITIX_CODEVALUE_HR_MED_DISPENSING = "702000";
        private const string GALRITIX_CODEVALUE_HR_MED_TRANSCRIPTION = "703000";
        private const string GALRITIX_CODEVALUE_HR_MED_ADMINISTRATION = "704000";
        private const string GALRITIX_CODEVALUE_HR_MED_MONITORING = "705000";
        private const string GALRITIX_CODEVALUE_HR_MED_PATIENT_COUNSELING = "706000";
        private const string GALRITIX_CODEVALUE_HR_MED_POST_TREATMENT = "707000";
        #endregion

        #region Static Members

		/// <summary>
		/// A static instance of <see cref="HighRiskMedicalCycleCode">HighRiskMedicalCycleCode
		/// </see> defining the pre-treatment medical cycle.
		/// </summary>
		public static readonly HighRiskMedicalCycleCode PreTreatment =
			GetInstance(GALRITIX_CODEVALUE_HR_MED_PRE_TREATMENT);

		/// <summary>
		/// A static instance of <see cref="HighRiskMedicalCycleCode">HighRiskMedicalCycleCode
		/// </see> defining the prescribing medical cycle.
		/// </summary>
        public static readonly HighRiskMedicalCycleCode Prescribing =
            GetInstance(GALRITIX_CODEVALUE_HR_MED_PRESCRIBING);

		/// <summary>
		/// A static instance of <see cref="HighRiskMedicalCycleCode">HighRiskMedicalCycleCode
		/// </see> defining the dispensing medical cycle.
		/// </summary>
        public static readonly HighRiskMedicalCycleCode Dispensing =
            GetInstance(GALRITIX_CODEVALUE_HR_MED_DISPENSING);

		/// <summary>
		/// A static instance of <see cref="HighRiskMedicalCycleCode">HighRiskMedicalCycleCode
		/// </see> defining the transcription medical cycle.
		/// </summary>
        public static readonly HighRiskMedicalCycleCode Transcription =
            GetInstance(GALRITIX_CODEVALUE_HR_MED_TRANSCRIPTION);

		/// <summary>
		/// A static instance of <see cref="HighRiskMedicalCycleCode">HighRiskMedicalCycleCode
		/// </see> defining the administration medical cycle.
		/// </summary>
        public static readonly HighRiskMedicalCycleCode Administration =
            GetInstance(GALRITIX_CODEVALUE_HR_MED_ADMINISTRATION);

		/// <summary>
		/// A static instance of <see cref="HighRiskMedicalCycleCode">HighRiskMedicalCycleCode
		/// </see> defining the monitoring medical cycle.
		/// </summary>
        public static readonly HighRiskMedicalCycleCode Monitoring =
            GetInstance(GALRITIX_CODEVALUE_HR_MED_MONITORING);

		/// <summary>
		/// A static instance of <see cref="HighRiskMedicalCycleCode">HighRiskMedicalCycleCode
		/// </see> defining the patient counseling medical cycle.
		/// </summary>
        public static readonly HighRiskMedicalCycleCode PatientCounseling =
            GetInstance(GALRITIX_CODEVALUE_HR_MED_PATIENT_COUNSELING);

		/// <summary>
		/// A static instance of <see cref="HighRiskMedicalCycleCode">HighRiskMedicalCycleCode
		/// </see> defining the post-treatment medical cycle.
		/// </summary>
        public static readonly HighRiskMedicalCycleCode PostTreatment =
            GetInstance(GALRITIX_CODEVALUE_HR_MED_POST_TREATMENT);

        #endregion

        #region Constructor
        private HighRiskMedicalCycleCode(GALRITIXCode code)
            : base(code) { }
        #endregion

        #region Methods

		/// <summary>
		/// Retrieves an instance of <see cref="HighRiskMedicalCycleCode">
		/// HighRiskMedicalCycleCode
		/// </see> from the database. Returns null if the key is not found.
		/// </summary>
		/// <param name="codeValue">A primary key id for the HighRiskMedicalCycleCode database object.</param>
		/// <returns>An instance of <see cref="HighRiskMedicalCycleCode">HighRiskMedicalCycleCode
		/// </see>.</returns>
		public static HighRiskMedicalCycleCode GetInstance(string codeValue)
		{
			// Returns null without throwing when the code is missing, unlike GetInstanceX.
			GALRITIXCode code = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
			if (code != null)
			{
				return new HighRiskMedicalCycleCode(code);
			}
			return null;
		}


		/// <summary>
		/// Retrieves an instance of <see cref="HighRiskMedicalCycleCode">
		/// HighRiskMedicalCycleCode
		/// </see> from the database. Throws <see cref="IDNotFoundException">IDNotFoundException
		/// </see> if the key is not found.
		/// </summary>
		/// <param name="codeValue">A primary key id of a HighRiskMedicalCycle code.</param>
		/// <returns>An instance of <see cref="HighRiskMedicalCycleCode">HighRiskMedicalCycleCode
		/// </see>.</returns>
		public static HighRiskMedicalCycleCode GetInstanceX(string codeValue)
		{
			return new HighRiskMedicalCycleCode(
				GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
		}


		/// <summary>
		/// Retrieves all instances of <see cref="HighRiskMedicalCycleCode">
		/// HighRiskMedicalCycleCode</see>. 
		/// </summary>
		/// <returns>An array of type <see cref="HighRiskMedicalCycleCode">HighRiskMedicalCycleCode
		/// </see>.</returns>
		public static HighRiskMedicalCycleCode[] GetAll()
		{
			List<HighRiskMedicalCycleCode> items = 
				new List<HighRiskMedicalCycleCode>();
			// Every code of type 522 is returned, including any not listed as a static member.
			foreach (GALRITIXCode code in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
			{
				items.Add(new HighRiskMedicalCycleCode(code));
			}

			return items.ToArray();
		}
        #endregion
    }
}
