using System;
using System.Collections.Generic;
using System.Linq;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// Code representing how an indication is approved by the FDA via the Drug Label
    /// </summary>
    [Serializable]
    public sealed class IndicationLabeledCode : GALRITIXCode
    {
        /// <summary>
        /// Code type shared by all labeled-indication codes; the three values below are looked up
        /// under it.
        /// </summary>
        private const int GALRITIX_CODETYPE_ID = 86;
        private const String GALRITIX_CODEVALUE_APPROVED = "L";
        private const String GALRITIX_CODEVALUE_PROXY = "P";
        private const String GALRITIX_CODEVALUE_NONAPPROVED = "U";

        /// <summary>
        /// Drug/Condition is approved by the FDA via the Drug Label
        /// </summary>
        public static readonly IndicationLabeledCode ApprovedByFDA = IndicationLabeledCode.GetInstance(GALRITIX_CODEVALUE_APPROVED);

        /// <summary>
        /// A grouping code to aid Proxy Drug/Condition matches
        /// </summary>
        internal static readonly IndicationLabeledCode GrouperForProxyOnly = IndicationLabeledCode.GetInstance(GALRITIX_CODEVALUE_PROXY);

        /// <summary>
        /// Drug/Condition is not approved by the FDA via the Drug Label
        /// </summary>
        public static readonly IndicationLabeledCode NonFDAApproved = IndicationLabeledCode.GetInstance(GALRITIX_CODEVALUE_NONAPPROVED);
        
        private IndicationLabeledCode(GALRITIXCode code)
            : base(code)
        {
        }

        /// <summary>
        /// Gets the new instance of an IndicationLabeledCode.
        /// Returns null if not found.
        /// </summary>
        /// <param name="codeValue">Code value for desired code</param>
        /// <returns>An instance of a IndicationLabeledCode code if found, otherwise NULL</returns>
        public static IndicationLabeledCode GetInstance(string codeValue)
        {
            // Returns null instead of throwing when the code value is unknown under this code
            // type.
            GALRITIXCode c = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (c != null)
            {
                return new IndicationLabeledCode(c);
            }
            return null;
        }

        /// <summary>
        /// Gets the new instance of an IndicationLabeledCode
        /// Throws exception if not found.
        /// </summary>
        /// <param name="codeValue">Code value for desired code</param>
        /// <returns>An instance of an IndicationLabeledCode code</returns>
        public static IndicationLabeledCode GetInstanceX(string codeValue)
        {
            // The exception from GetInstanceX reaches the caller when the code value is not found.
            return new IndicationLabeledCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }


        /// <summary>
        /// Gets all IndicationLabeledCode codes
        /// </summary>
        /// <returns>An array of all <see cref="IndicationLabeledCode"/></returns>
        public static IndicationLabeledCode[] GetAll()
        {
            List<IndicationLabeledCode> codes = new List<IndicationLabeledCode>();

            // Wraps every code of this code type, so values beyond the three named here are
            // returned as well.
            foreach (GALRITIXCode code in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                codes.Add(new IndicationLabeledCode(code));
            }

            return codes.ToArray();
        }
    }
}
