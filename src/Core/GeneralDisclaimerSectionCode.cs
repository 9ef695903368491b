using System;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Represents the GALRITIX General Disclaimer Section Code type.
    /// </summary>
    public sealed class GeneralDisclaimerSectionCode : MonographSectionCode
    {
        /// <summary>
        /// Using the Code Type ID as shown in the GALRITIX database table 'fdbdCodeType'
        /// </summary>
        private const int GALRITIX_CODETYPE_ID = 156;

        /// <summary>
        /// Private so the wrapped code always has type 156.
        /// </summary>
        private GeneralDisclaimerSectionCode(GALRITIXCode code) : base(code)
        {
        }

        /// <summary>
        /// Always asks for code value "Z"; returns null when that row is absent.
        /// </summary>
        public static GeneralDisclaimerSectionCode GetInstance()
        {
            GALRITIXCode code = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, "Z");
            if (code != null)
            {
                return new GeneralDisclaimerSectionCode(code);
            }
            return null;
        }

        /// <summary>
        /// Fixed for every instance rather than read from the database.
        /// </summary>
        public override string CategoryCode
        {
            get { return "General"; }
        }
    }
}
