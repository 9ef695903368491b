using System;
using System.Collections.Generic;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// Immutable object that describes the 
	/// GALRITIX CODES 500 List.  This list described
	/// the ID  used in a medical condition.  
	/// A medical condition can have multiple IDs 
	/// attached to it (ME Type MC Code, ClML, etc.).
	/// </summary>
	/// <example>
	/// The following code sample demonstrates the salient features
	/// available to this class:
	/// <code>
	///	ShowMedicalConditionIDTypes();
	///	MedicalConditionIDType mcType = MedicalConditionIDType.GetInstance("08");
	/// GeneralReport.Text += "\r\nCodeId: " + mcType.CodeTypeId;
	/// GeneralReport.Text += "\r\nCodeValue: " + mcType.CodeValue;
	/// GeneralReport.Text += "\r\nCodeValueIndex: " + mcType.CodeValueIndex;
	///
	///	private void ShowMedicalConditionIDTypes()
	/// {
	///		// Loop through all medical condition IDs
	///		foreach (MedicalConditionIDType medType in MedicalConditionIDType.GetAll())
	///		{
	///			GeneralReport.Text += "\r\nCodeId: " + medType.CodeTypeId;
	///			GeneralReport.Text += "\r\nCodeValue: " + medType.CodeValue;
	///			GeneralReport.Text += "\r\nCodeValueIndex: " + medType.CodeValueIndex;
	///		}
	///	}
	/// </code>
	/// </example>
	[Serializable]
	public class MedicalConditionIDType : GALRITIXCode
	{

        /// <summary>
        /// All codes of this class share code type 500, and the string values below are looked up
        /// under that type.
        /// </summary>
        private const int GALRITIX_CODETYPE_ID = 500;
        private const string GALRITIX_CODEVALUE_ICD9_DISEASEINJURY = "01";
        private const string GALRITIX_CODEVALUE_ICD9_PROCEDURES = "02";
        private const string GALRITIX_CODEVALUE_ICD9_VCODES = "03";
        private const string GALRITIX_CODEVALUE_ICD9_ECODES = "04";
        private const string GALRITIX_CODEVALUE_ICD10CM = "05";
        private const string GALRITIX_CODEVALUE_ICD10PCS = "06";
        private const string GALRITIX_CODEVALUE_DXID = "07";
        protected const string GALRITIX_CODEVALUE_FDBDX = "08";
        protected const string GALRITIX_CODEVALUE_SNOMED = "10";
        /// <summary>
        /// These fields are null if the code table lacks the value, because GetInstance returns
        /// null for unknown codes.
        /// </summary>
        public static readonly MedicalConditionIDType DXID = GetInstance(GALRITIX_CODEVALUE_DXID);
        public static readonly MedicalConditionIDType FDBDX = GetInstance(GALRITIX_CODEVALUE_FDBDX);
        public static readonly MedicalConditionIDType ICD9DISEASEINJURY = GetInstance(GALRITIX_CODEVALUE_ICD9_DISEASEINJURY);
        public static readonly MedicalConditionIDType ICD9PROCEDURES = GetInstance(GALRITIX_CODEVALUE_ICD9_PROCEDURES);
        public static readonly MedicalConditionIDType ICD9VCODES = GetInstance(GALRITIX_CODEVALUE_ICD9_VCODES);
        public static readonly MedicalConditionIDType ICD9ECODES = GetInstance(GALRITIX_CODEVALUE_ICD9_ECODES);
        public static readonly MedicalConditionIDType ICD10CM = GetInstance(GALRITIX_CODEVALUE_ICD10CM);
        public static readonly MedicalConditionIDType ICD10PCS = GetInstance(GALRITIX_CODEVALUE_ICD10PCS);
        public static readonly MedicalConditionIDType SNOMED = GetInstance(GALRITIX_CODEVALUE_SNOMED);
        
		/// <summary>
		/// Protected so a subclass can use the FDBDX and SNOMED values, which are likewise
		/// protected.
		/// </summary>
		protected MedicalConditionIDType(GALRITIXCode code)
            : base(code)
        {
        }
        /// <summary>
        /// Factory method that returns a singleton object 
        /// instance for this code value, or null if the code value is invalid.
        /// </summary>
		/// <param name="codeValue">
		/// GALRITIX_CODETYPE_ID= 500;
		/// GALRITIX_CODEVALUE_ICD9_DISEASEINJURY="01";
		/// GALRITIX_CODEVALUE_ICD9_PROCEDURES = "02";
		/// GALRITIX_CODEVALUE_ICD9_VCODES = "03";
		/// GALRITIX_CODEVALUE_ICD9_ECODES = "04";
		/// GALRITIX_CODEVALUE_ICD10CM = "05";
		/// GALRITIX_CODEVALUE_ICD10PCS = "06";
		/// GALRITIX_CODEVALUE_DXID = "07";	              
		/// </param>
		public static MedicalConditionIDType GetInstance(string codeValue)
        {
            // Each call builds a new wrapper around the looked-up code, so two calls for the same
            // value give distinct objects.
            GALRITIXCode code = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (code != null)
            {
                return new MedicalConditionIDType(code);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
		/// GALRITIX_CODETYPE_ID= 500;
		/// GALRITIX_CODEVALUE_ICD9_DISEASEINJURY="01";
		/// GALRITIX_CODEVALUE_ICD9_PROCEDURES = "02";
		/// GALRITIX_CODEVALUE_ICD9_VCODES = "03";
		/// GALRITIX_CODEVALUE_ICD9_ECODES = "04";
		/// GALRITIX_CODEVALUE_ICD10CM = "05";
		/// GALRITIX_CODEVALUE_ICD10PCS = "06";
		/// GALRITIX_CODEVALUE_DXID = "07";
		/// </summary>
		public static MedicalConditionIDType GetInstanceX(string codeValue)
		{
			// Unlike GetInstance, this has no null check; a failed lookup comes from
			// GALRITIXCode.GetInstanceX.
			return new MedicalConditionIDType(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue)); 
		}

		/// <summary>
		/// Wraps every type-500 code in the code table, including values that have no named field
		/// here.
		/// </summary>
		public static MedicalConditionIDType[] GetAll()
        {
            List<MedicalConditionIDType> list = new List<MedicalConditionIDType>();
            foreach (GALRITIXCode code in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                list.Add(new MedicalConditionIDType(code));
            }
            return list.ToArray();
        }
    }
}
