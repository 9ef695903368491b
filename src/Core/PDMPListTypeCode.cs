using System;
using System.Collections.Generic;
using System.Linq;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// acts as a constant to define the controlled substance monitor list type codes
    /// </summary>
    [Serializable]
    public class PDMPListTypeCode : GALRITIXCode
    {
        /// <summary>
        /// Code type that groups the PDMP list type values.
        /// </summary>
        private const int GALRITIX_CODETYPE_ID = 523;

        private const string GALRITIX_CODEVALUE_MONTYPE1 = "1";
        private const string GALRITIX_CODEVALUE_MONTYPE2 = "2";
        
        /// <summary>
        /// Controlled substance monitoring program type (PDMP) - Programs with direct physician access, to include PDMP data in a physician's electronic medical record (EMR).
        /// </summary>
        public static readonly PDMPListTypeCode MONTYPE1 = PDMPListTypeCode.GetInstanceX(GALRITIX_CODEVALUE_MONTYPE1);

        /// <summary>
        ///Controlled substance monitoring program type (PDMP) - Programs without direct physician access, where a physician must file an official “Request for Information” to access PDMP data.
        /// </summary>
        public static readonly PDMPListTypeCode MONTYPE2 = PDMPListTypeCode.GetInstanceX(GALRITIX_CODEVALUE_MONTYPE2);
        
        private PDMPListTypeCode(GALRITIXCode code) : base(code) { }

        /// <summary>
        /// Factory constructor, returns the PDMPListTypeCode that is identified by the provided &lt;paramref name="codeValue"&gt;GALRITIX Code&lt;/paramref&gt;.  Returns NULL when the GALRITIX Code could not be found.  Use GetInstanceX instead if an exception should be thrown.
        /// </summary>
        /// <param name="codeValue">GALRITIX Code Identifier for the PDMPListTypeCode</param>
        /// <returns>PDMPListTypeCode instance if found in GALRITIX Codes data, or NULL</returns>
        public static PDMPListTypeCode GetInstance(string codeValue)
        {
            // Returns null for an unknown value. Search and the collection filters treat a null
            // list type as no filter.
            GALRITIXCode code = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (code != null)
                return new PDMPListTypeCode(code);
            else
                return null;
        }

        /// <summary>
        /// Factory constructor, returns the PDMPListTypeCode that is identified by the provided &lt;paramref name="codeValue"&gt;GALRITIX Code&lt;/paramref&gt;.  Throws an exception if the GALRITIXCode is not found.  Use GetInstance instead if null should be returned and no exception should be thrown.
        /// </summary>
        /// <param name="codeValue">GALRITIX Code Identifier for the PDMPListTypeCode</param>
        /// <returns>PDMPListTypeCode instance if found in GALRITIX Codes data, or NULL</returns>
        public static PDMPListTypeCode GetInstanceX(string codeValue)
        {
            return new PDMPListTypeCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        /// <summary>
        /// Returns the list of all of the PDMPListTypeCode codes implemented in the API and API Data
        /// </summary>
        /// <returns>list of all PDMPListTypeCode objects</returns>
        public static PDMPListTypeCode[] GetAll()
        {
            List<PDMPListTypeCode> rv = new List<PDMPListTypeCode>();
            // Every list type code is returned in the order GetItems supplies them, with nothing
            // excluded.
            foreach (GALRITIXCode code in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                rv.Add(new PDMPListTypeCode(code));
            }
            return rv.ToArray();
        }
    }
}
