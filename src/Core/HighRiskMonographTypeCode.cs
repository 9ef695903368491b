/*
 * Typed wrapper over GALRITIX code type 518 that exposes FullText and Summary. GetInstance returns
 * null for an unknown value, GetInstanceX wraps the base result directly, and GetAll lists every
 * code of the type.
 */
using System.Collections.Generic;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// High Risk Monograph Type Code Collection
    /// </summary>
	public class HighRiskMonographTypeCode : GALRITIXCode
    {
        private const int GALRITIX_CODETYPE_ID = 518;
        private const string GALRITIX_CODEVALUE_HR_MONOGRAPH_TYPE_FULLTEXT = "1";
        private const string GALRITIX_CODEVALUE_HR_MONOGRAPH_TYPE_SUMMARY = "2";

        /// <summary>
        /// Resolved during type initialization through GetInstance; a missing value leaves the
        /// field null.
        /// </summary>
        public static readonly HighRiskMonographTypeCode FullText = GetInstance(GALRITIX_CODEVALUE_HR_MONOGRAPH_TYPE_FULLTEXT);
        public static readonly HighRiskMonographTypeCode Summary = GetInstance(GALRITIX_CODEVALUE_HR_MONOGRAPH_TYPE_SUMMARY);
        
        private HighRiskMonographTypeCode(GALRITIXCode code) : base(code) { }

        public static HighRiskMonographTypeCode GetInstance(string codeValue)
        {
            GALRITIXCode c = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);

            // Only a found base code is wrapped; otherwise the result is null.
            if (c != null)
            {
                return new HighRiskMonographTypeCode(c);
            }

            return null;
        }

        public static HighRiskMonographTypeCode GetInstanceX(string codeValue)
        {
            return new HighRiskMonographTypeCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        public static HighRiskMonographTypeCode[] GetAll()
        {
            var codes = new List<HighRiskMonographTypeCode>();
            

            // Each call builds fresh wrappers, so the entries are not the same objects as FullText
            // or Summary.
            foreach (GALRITIXCode code in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                codes.Add(new HighRiskMonographTypeCode(code));
            }
            return codes.ToArray();
        }

    }
}
