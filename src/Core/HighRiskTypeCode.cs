/*
 * Typed wrapper over GALRITIX code type 519 with REMS and BXW values. HighRisk.TypeCode resolves
 * its stored string through GetInstanceX here.
 */
using System.Collections.Generic;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// High Risk Type Code Collection
    /// </summary>
	public class HighRiskTypeCode : GALRITIXCode
    {
        private const int GALRITIX_CODETYPE_ID = 519;
        private const string GALRITIX_CODEVALUE_REMS = "1";
        private const string GALRITIX_CODEVALUE_BXW = "2";

        /// <summary>
        /// Both are resolved once when the type initializes, and each is null if its code is not
        /// found.
        /// </summary>
        public static readonly HighRiskTypeCode REMS = GetInstance(GALRITIX_CODEVALUE_REMS);
        public static readonly HighRiskTypeCode BXW = GetInstance(GALRITIX_CODEVALUE_BXW);
        
        private HighRiskTypeCode(GALRITIXCode code) : base(code) { }

        public static HighRiskTypeCode GetInstance(string codeValue)
        {
            // The base result is null-checked, so an unknown value returns null instead of a
            // wrapper around null.
            GALRITIXCode c = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);

            if (c != null)
            {
                return new HighRiskTypeCode(c);
            }

            return null;
        }

        public static HighRiskTypeCode GetInstanceX(string codeValue)
        {
            return new HighRiskTypeCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        public static HighRiskTypeCode[] GetAll()
        {
            var codes = new List<HighRiskTypeCode>();
            

            // A fresh wrapper per base item, so these are new objects, not REMS or BXW themselves.
            foreach (GALRITIXCode code in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                codes.Add(new HighRiskTypeCode(code));
            }
            return codes.ToArray();
        }

    }
}
