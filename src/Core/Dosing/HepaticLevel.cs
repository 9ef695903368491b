namespace BrimeDex.DIF4.Core.Dosing {
	using System;
	using System.Collections.Generic;
	using System.Data;

	using BrimeDex.APIShared;

	/// <summary>
	/// GALRITIXCode (drived from the <see cref="CodeDescription"/>) object which provides
	/// patient hepatic level information.
	/// </summary>
	/// <remarks>
	/// This object and the <see cref="PatientHepaticLevelUnit"/> object offer the
	/// ability to screen for doses against a patient's hepatic level and help
	/// determine if a certain medical condition exists based upon the level, e.g.
	/// if the hepatic level is 3 a severe condition exists.
	/// </remarks>
	public sealed class HepaticLevel : GALRITIXCode {
		#region Properties
		/// <summary>
		/// Code type under which hepatic levels are stored in the code definition table. Every
		/// lookup here passes it.
		/// </summary>
		private const int GALRITIX_CODETYPE_ID = 514;
		#endregion

		private HepaticLevel(GALRITIXCode code)
			: base(code) { }

		#region Static Declarations
        /// <summary>
        /// Represents a patient with Normal Hepatic level (i.e., no failure).
        /// </summary>
        public static readonly HepaticLevel Normal;

		/// <summary>
		/// Represents hepatic failure that is mild
		/// </summary>
		public static readonly HepaticLevel Mild;

		/// <summary>
		/// Represents hepatic failure that is moderate
		/// </summary>
		public static readonly HepaticLevel Moderate;

		/// <summary>
		/// Represents hepatic failure that is severe
		/// </summary>
		public static readonly HepaticLevel Severe;
		#endregion

		#region Static Constructor
		/// <summary>
		/// Registers the known/required hepatic levels inside this object.
		/// </summary>
		static HepaticLevel() {
			// Levels 0 to 3 must all exist. A missing one is rethrown as RowNotInTableException.
			// Because this is a static constructor, the first use of HepaticLevel then fails with
			// TypeInitializationException for the rest of the application domain.
			try {
				Normal = HepaticLevel.GetInstanceX("0");
				Mild = HepaticLevel.GetInstanceX("1");
				Moderate = HepaticLevel.GetInstanceX("2");
				Severe = HepaticLevel.GetInstanceX("3");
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
        /// Matches a string in the database and returns an HepaticLevel object.
        /// </summary>
        /// <param name="codeValue">String version of the required code.</param>
        /// <returns>Returns an HepaticLevel object matching the codevalue 
        /// in the NDDF.</returns>
        public static HepaticLevel GetInstance(string codeValue)
        {
            // Returns null for an unknown code. Each call wraps the row in a new instance.
            GALRITIXCode c = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (c != null)
            {
                return new HepaticLevel(c);
            }
            return null;
        }

        /// <summary>
        /// Matches a string in the database and returns an HepaticLevel object.
        /// In the case where a match is not found, an exception is thrown.
        /// </summary>
        /// <param name="codeValue">String version of the required code.</param>
        /// <returns>Returns an HepaticLevel object matching the codevalue.</returns>
        public static HepaticLevel GetInstanceX(string codeValue)
        {
            return new HepaticLevel(GALRITIXCode.GetInstanceX(
                GALRITIX_CODETYPE_ID, codeValue));
		}

		/// <summary>
		/// Returns whether or not this HepaticLevel object is considered a failure
		/// condition.
		/// </summary>
		public bool IsFailure {
			get {
				// Uses Equals rather than reference comparison because each lookup returns a new
				// wrapper. Normal, and any code other than levels 1 to 3, is not a failure.
				return this.Equals(HepaticLevel.Mild) || this.Equals(HepaticLevel.Moderate) || this.Equals(HepaticLevel.Severe);
			}
		}
		#endregion

		#region GetAll
		/// <summary>
		/// A complete list of all known hepatic level types.
		/// </summary>
		/// <remarks>This method prompts a query to the database.</remarks>
		/// <returns>An array of all objects.</returns>
		public static HepaticLevel[] GetAll() {
			List<HepaticLevel> retval = new List<HepaticLevel>();
			// Queries the database on every call.
			GALRITIXCode[] codes = GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID);
			foreach (GALRITIXCode c in codes) {
				retval.Add(new HepaticLevel(c));
			}
			return retval.ToArray();
		}
		#endregion
	}
}
