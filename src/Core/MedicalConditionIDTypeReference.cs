using System;
using System.Collections.Generic;
using System.Linq;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Codes that represent a reference to a medical condition or its supporting ID
    /// </summary>
    public sealed class MedicalConditionIDTypeReference : MedicalConditionIDType
    {
        /// <summary>
        /// Code type that groups every reference value this class resolves.
        /// </summary>
        private const int GALRITIX_CODETYPE_ID = 500;

        private const string GALRITIX_CODEVALUE_ICD9_DISEASEINJURY = "01";
        private const string GALRITIX_CODEVALUE_ICD9_PROCEDURES = "02";
        private const string GALRITIX_CODEVALUE_ICD9_VCODES = "03";
        private const string GALRITIX_CODEVALUE_ICD9_ECODES = "04";
        private const string GALRITIX_CODEVALUE_ICD10CM = "05";
        private const string GALRITIX_CODEVALUE_ICD10PCS = "06";
        private const string GALRITIX_CODEVALUE_DXID = "07";

        /// <summary>
        /// Gets the term index identifier
        /// </summary>
        public static readonly MedicalConditionIDTypeReference DXID = MedicalConditionIDTypeReference.GetInstance(GALRITIX_CODEVALUE_DXID);
        /// <summary>
        /// Gets the ICD9DISEASEINJURY reference code
        /// </summary>
        public static MedicalConditionIDTypeReference ICD9DISEASEINJURY = MedicalConditionIDTypeReference.GetInstance(GALRITIX_CODEVALUE_ICD9_DISEASEINJURY);
        /// <summary>
        /// Gets the ICD9PROCEDURES code
        /// </summary>
        public static readonly MedicalConditionIDTypeReference ICD9PROCEDURES = MedicalConditionIDTypeReference.GetInstance(GALRITIX_CODEVALUE_ICD9_PROCEDURES);
        /// <summary>
        /// Get the ICD9VCODES code
        /// </summary>
        public static readonly MedicalConditionIDTypeReference ICD9VCODES = MedicalConditionIDTypeReference.GetInstance(GALRITIX_CODEVALUE_ICD9_VCODES);
        /// <summary>
        /// Get the ICD9ECODES code
        /// </summary>
        public static readonly MedicalConditionIDTypeReference ICD9ECODES = MedicalConditionIDTypeReference.GetInstance(GALRITIX_CODEVALUE_ICD9_ECODES);
        /// <summary>
        /// Get the ICD10CM reference code
        /// </summary>
        public static readonly MedicalConditionIDTypeReference ICD10CM = MedicalConditionIDTypeReference.GetInstance(GALRITIX_CODEVALUE_ICD10CM);
        /// <summary>
        /// Get the ICD10PCS reference code
        /// </summary>
        public static readonly MedicalConditionIDTypeReference ICD10PCS = MedicalConditionIDTypeReference.GetInstance(GALRITIX_CODEVALUE_ICD10PCS);
        /// <summary>
        /// Get the SNOMED reference code
        /// </summary>
        public static readonly MedicalConditionIDTypeReference SNOMED = MedicalConditionIDTypeReference.GetInstance("10");

        private MedicalConditionIDTypeReference(GALRITIXCode code) : base(code) { }

        /// <summary>
        /// Factory constructor, returns the MedicalConditionIDTypeReference that is identified by the provided &lt;paramref name="codeValue"&gt;GALRITIX Code&lt;/paramref&gt;.  Returns NULL when the GALRITIX Code could not be found.  Use GetInstanceX instead if an exception should be thrown.
        /// </summary>
        /// <param name="codeValue">GALRITIX Code Identifier for the MedicalConditionIDTypeReference</param>
        /// <returns>MedicalConditionIDTypeReference instance if found in GALRITIX Codes data, or NULL</returns>
        public static MedicalConditionIDTypeReference GetInstance(string codeValue)
        {
            // Since FDBDX shouldn't be allowed to get returned through this call,
            // simply return null as if the code was not found.
            GALRITIXCode code = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);

            // FDBDX is treated as not found, so callers get null here and have to use DXID.
            if (code == MedicalConditionIDTypeReference.FDBDX)
                return null;
            else if (code != null)
                return new MedicalConditionIDTypeReference(code);
            else
                return null;
        }

        /// <summary>
        /// Factory constructor, returns the MedicalConditionIDTypeReference that is identified by the provided &lt;paramref name="codeValue"&gt;GALRITIX Code&lt;/paramref&gt;.  Throws an exception if the GALRITIXCode is not found.  Use GetInstance instead if null should be returned and no exception should be thrown.
        /// </summary>
        /// <param name="codeValue">GALRITIX Code Identifier for the MedicalConditionIDTypeReference</param>
        /// <returns>MedicalConditionIDTypeReference instance if found in GALRITIX Codes data, or NULL</returns>
        public static MedicalConditionIDTypeReference GetInstanceX(string codeValue)
        {
            // Throws for FDBDX before the throwing lookup runs, so the error tells the caller
            // which code to use instead.
            GALRITIXCode code = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);

            // If the user is referencing FDBDX, they should use the helper method
            // to get that and return it back as a sub-class.
            if (code != null && code == MedicalConditionIDTypeReference.FDBDX)
                throw new NotSupportedException("Retrieval by FDBDX is not supported.  Use "
                    + "DXID instead.");

            return new MedicalConditionIDTypeReference(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        /// <summary>
        /// Returns the list of all MedicalConditionIDTypeReference Codes that are provided within the API and API Data.  Excludes FDBDX as it should not
        /// be referenced in addition to DXID.
        /// </summary>
        /// <returns>list of all MedicalConditionIDTypeReference objects</returns>
        public static MedicalConditionIDTypeReference[] GetAll()
        {
            List<MedicalConditionIDTypeReference> rv = new List<MedicalConditionIDTypeReference>();
            foreach (GALRITIXCode code in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                // Compares by code value. FDBDX is left out so that it is never listed alongside
                // DXID.
                if (code.CodeValue != GALRITIX_CODEVALUE_FDBDX)
                    rv.Add(new MedicalConditionIDTypeReference(code));
            }
            return rv.ToArray();
        }
    }
}
