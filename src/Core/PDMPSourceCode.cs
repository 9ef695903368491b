using BrimeDex.APIShared;
using System.Collections.Generic;
using System.Linq;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// acts as a constant to define the controlled substance monitor source codes
    /// </summary>
    public sealed class PDMPSourceCode : GALRITIXCode
    {
        private const int GALRITIX_CODETYPE_ID = 524;

        private const string GALRITIX_CODEVALUE_DRGOFCNCRN = "1";

        private const string GALRITIX_CODEVALUE_STSCHDDRUG = "2";

        /// <summary>
        /// Resolved when the type is initialized. GetInstanceX throws if the code is missing from
        /// the data, so a missing code makes the type unusable.
        /// </summary>
        public static readonly PDMPSourceCode DRGOFCNCRN = PDMPSourceCode.GetInstanceX(GALRITIX_CODEVALUE_DRGOFCNCRN);

        public static readonly PDMPSourceCode STSCHDDRUG = PDMPSourceCode.GetInstanceX(GALRITIX_CODEVALUE_STSCHDDRUG);
        
        private PDMPSourceCode(GALRITIXCode code) : base(code) { }

        /// <summary>
        /// Factory constructor, returns the PDMPSourceCode that is identified by the provided &lt;paramref name="codeValue"&gt;GALRITIX Code&lt;/paramref&gt;.  Returns NULL when the GALRITIX Code could not be found.  Use GetInstanceX instead if an exception should be thrown.
        /// </summary>
        /// <param name="codeValue">GALRITIX Code Identifier for the PDMPSourceCode</param>
        /// <returns>PDMPSourceCode instance if found in GALRITIX Codes data, or NULL</returns>
        public static PDMPSourceCode GetInstance(string codeValue)
        {
            // Returns a new wrapper on every call, so compare instances with Equals rather than by
            // reference.
            GALRITIXCode code = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (code != null)
                return new PDMPSourceCode(code);
            else
                return null;
        }

        /// <summary>
        /// Factory constructor, returns the PDMPSourceCode that is identified by the provided &lt;paramref name="codeValue"&gt;GALRITIX Code&lt;/paramref&gt;.  Throws an exception if the GALRITIXCode is not found.  Use GetInstance instead if null should be returned and no exception should be thrown.
        /// </summary>
        /// <param name="codeValue">GALRITIX Code Identifier for the PDMPSourceCode</param>
        /// <returns>PDMPSourceCode instance if found in GALRITIX Codes data, or NULL</returns>
        public static PDMPSourceCode GetInstanceX(string codeValue)
        {
            return new PDMPSourceCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }
        
        /// <summary>
        /// Returns the list of all of the PDMPSourceCode codes implemented in the API and API Data
        /// </summary>
        /// <returns>list of all PDMPSourceCode objects</returns>
        public static PDMPSourceCode[] GetAll()
        {
            List<PDMPSourceCode> rv = new List<PDMPSourceCode>();
            // Every code of this type is returned in the order GetItems supplies them, with
            // nothing excluded.
            foreach (GALRITIXCode code in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                rv.Add(new PDMPSourceCode(code));
            }
            return rv.ToArray();
        }
    }
}
