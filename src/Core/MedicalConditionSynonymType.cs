using System;
using System.Collections.Generic;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// Immutable object that describes the 
	/// GALRITIX CODE 503. This CODE describes 
	/// the connection between a medical 
	/// condition and its synonyms.
	/// </summary>
	[Serializable]
	public sealed class MedicalConditionSynonymType : GALRITIXCode
	{
        /// <summary>
        /// All synonym types share code type 503.
        /// </summary>
        private const int GALRITIX_CODETYPE_ID = 503;
        private const string GALRITIX_CODEVALUE_PROFESSIONAL = "01";
		private const string GALRITIX_CODEVALUE_PRIMARY_LAYMAN = "02";
        private const string GALRITIX_CODEVALUE_LAYMAN = "03";
		private const string GALRITIX_CODEVALUE_ABBREVIATION = "04";

		/// <summary>
		/// These stay null if the code table lacks the value.
		/// </summary>
		public static readonly MedicalConditionSynonymType Professional = GetInstance(GALRITIX_CODEVALUE_PROFESSIONAL);
		public static readonly MedicalConditionSynonymType PrimaryLayman = GetInstance(GALRITIX_CODEVALUE_PRIMARY_LAYMAN);
        public static readonly MedicalConditionSynonymType Layman = GetInstance(GALRITIX_CODEVALUE_LAYMAN);
		public static readonly MedicalConditionSynonymType Abbreviation = GetInstance(GALRITIX_CODEVALUE_ABBREVIATION);

		private MedicalConditionSynonymType(GALRITIXCode code)
            : base(code)
        {
        }

        /// <summary>
        /// Factory method that returns a singleton object 
        /// instance for this code value, or null if the code value is invalid.
        /// </summary>
		/// <param name="codeValue">
		/// Professional		= 01
		/// PrimaryLayman		= 02
		/// AlternateLayman		= 03
		/// Abbreviation		= 04
		/// </param>
		public static MedicalConditionSynonymType GetInstance(string codeValue)
        {
            GALRITIXCode code = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (code != null)
            {
                return new MedicalConditionSynonymType(code);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
		/// Professional		= 01
		/// PrimaryLayman		= 02
		/// AlternateLayman		= 03
		/// Abbreviation		= 04
		/// </summary>
		public static MedicalConditionSynonymType GetInstanceX(string codeValue)
		{
			// No null check here; failure behavior comes from GALRITIXCode.GetInstanceX.
			return new MedicalConditionSynonymType(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
		}

		/// <summary>
		/// Includes every type-503 code, not only the four named ones.
		/// </summary>
		public static MedicalConditionSynonymType[] GetAll()
        {
			List<MedicalConditionSynonymType> list = new List<MedicalConditionSynonymType>();
			foreach (GALRITIXCode code in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
			{
				list.Add(new MedicalConditionSynonymType(code));
			}
			return list.ToArray();
		}
	}
}
