/*
 * Typed wrapper over the GALRITIX codes of code type 529, with three named values resolved when
 * the class initializes. Every lookup builds a new wrapper around the base code.
 */
using System.Collections.Generic;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// High Risk Category Code Collection
    /// </summary>
	public class HighRiskCategoryCode : GALRITIXCode
    {
        private const int GALRITIX_CODETYPE_ID = 529;
        private const string GALRITIX_CODEVALUE_HR_CAT_ADVERSE = "1";
        private const string GALRITIX_CODEVALUE_HR_CAT_SERIOUS = "2";
        private const string GALRITIX_CODEVALUE_HR_CAT_FDA = "3";

        /// <summary>
        /// Built through GetInstance, so each field is null if its value is missing from the code
        /// type.
        /// </summary>
        public static readonly HighRiskCategoryCode Adverse = GetInstance(GALRITIX_CODEVALUE_HR_CAT_ADVERSE);
        public static readonly HighRiskCategoryCode Serious = GetInstance(GALRITIX_CODEVALUE_HR_CAT_SERIOUS);
        public static readonly HighRiskCategoryCode FDA = GetInstance(GALRITIX_CODEVALUE_HR_CAT_FDA);
        
        private HighRiskCategoryCode(GALRITIXCode code) : base(code) { }

        /// <summary>
        /// Returns null, not a wrapper around null, when the base lookup finds nothing.
        /// </summary>
        public static HighRiskCategoryCode GetInstance(string codeValue)
        {
            GALRITIXCode c = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);

            if (c != null)
            {
                return new HighRiskCategoryCode(c);
            }

            return null;
        }

        public static HighRiskCategoryCode GetInstanceX(string codeValue)
        {
            // Wraps whatever the base GetInstanceX returns, with no null check of its own.
            return new HighRiskCategoryCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        public static HighRiskCategoryCode[] GetAll()
        {
            var codes = new List<HighRiskCategoryCode>();
            

            // One wrapper for each item the base returns for this code type, in the base's order.
            foreach (GALRITIXCode code in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                codes.Add(new HighRiskCategoryCode(code));
            }
            return codes.ToArray();
        }

    }
}
