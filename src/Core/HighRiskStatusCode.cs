/*
 * Typed wrapper over GALRITIX code type 520 with Active, Replaced and Retired values.
 * HighRisk.StatusCode converts its stored string through GetInstanceX here.
 */
using System.Collections.Generic;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// High Risk Status Code Collection
    /// </summary>
	public class HighRiskStatusCode : GALRITIXCode
    {
        private const int GALRITIX_CODETYPE_ID = 520;
        private const string GALRITIX_CODEVALUE_HR_STATUS_ACTIVE = "0";
        private const string GALRITIX_CODEVALUE_HR_STATUS_REPLACED = "1";
        private const string GALRITIX_CODEVALUE_HR_STATUS_RETIRED = "2";

        /// <summary>
        /// Looked up once at type initialization; each field is null if its value is absent.
        /// </summary>
        public static readonly HighRiskStatusCode Active = GetInstance(GALRITIX_CODEVALUE_HR_STATUS_ACTIVE);
        public static readonly HighRiskStatusCode Replaced = GetInstance(GALRITIX_CODEVALUE_HR_STATUS_REPLACED);
        public static readonly HighRiskStatusCode Retired = GetInstance(GALRITIX_CODEVALUE_HR_STATUS_RETIRED);
        
        private HighRiskStatusCode(GALRITIXCode code) : base(code) { }

        /// <summary>
        /// Every successful call creates a new wrapper, so two calls for "0" give distinct objects;
        /// whether they compare equal depends on GALRITIXCode.
        /// </summary>
        public static HighRiskStatusCode GetInstance(string codeValue)
        {
            GALRITIXCode c = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);

            if (c != null)
            {
                return new HighRiskStatusCode(c);
            }

            return null;
        }

        public static HighRiskStatusCode GetInstanceX(string codeValue)
        {
            // No null check here, unlike GetInstance.
            return new HighRiskStatusCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        public static HighRiskStatusCode[] GetAll()
        {
            var codes = new List<HighRiskStatusCode>();
            

            // Wraps every item of code type 520, in the base's order.
            foreach (GALRITIXCode code in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                codes.Add(new HighRiskStatusCode(code));
            }
            return codes.ToArray();
        }

    }
}
