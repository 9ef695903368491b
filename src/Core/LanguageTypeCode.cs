using System;
using System.Collections.Generic;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Represents the GALRITIX Language Type Code type.
    /// </summary>
    public sealed class LanguageTypeCode : GALRITIXCode
    {
        /// <summary>
        /// Using the Code Type ID as shown in the GALRITIX database table 'fdbdCodeType'
        /// </summary>
        private const int GALRITIX_CODETYPE_ID = 158;

        /// <summary>
        /// Using the Code Value as shown in the GALRITIX database table 'fdbdCode'
        /// </summary>
        private const string GALRITIX_CODEVALUE_USENGLISH = "1";

        /// <summary>
        /// Using the Code Value as shown in the GALRITIX database table 'fdbdCode'
        /// </summary>
        private const string GALRITIX_CODEVALUE_USSPANISH = "2";

        /// <summary>
        /// Using the Code Value as shown in the GALRITIX database table 'fdbdCode'
        /// </summary>
        private const string GALRITIX_CODEVALUE_USFRENCH = "3";

        /// <summary>
        /// Unlike the navigation codes these use GetInstanceX, so any code absent from type 158
        /// makes type initialization fail instead of leaving the field null.
        /// </summary>
        public static readonly LanguageTypeCode US_English = GetInstanceX(GALRITIX_CODEVALUE_USENGLISH);
        public static readonly LanguageTypeCode US_Spanish = GetInstanceX(GALRITIX_CODEVALUE_USSPANISH);
        public static readonly LanguageTypeCode US_French = GetInstanceX(GALRITIX_CODEVALUE_USFRENCH);

        /// <summary>
        /// Private so instances only come from the factories, which pin the code type to 158.
        /// </summary>
        private LanguageTypeCode(GALRITIXCode code) : base(code)
        {
        }

        /// <summary>
        /// Returns null when no code 158 with this value exists.
        /// </summary>
        public static LanguageTypeCode GetInstance(string codeValue)
        {
            GALRITIXCode code = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (code != null)
            {
                return new LanguageTypeCode(code);
            }
            return null;
        }

        /// <summary>
        /// No null check on the base result; used by the static fields above.
        /// </summary>
        public static LanguageTypeCode GetInstanceX(string codeValue)
        {
            return new LanguageTypeCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        /// <summary>
        /// Every code of type 158, including ones without a ready-made field; returns an empty
        /// array when none exist.
        /// </summary>
        public static LanguageTypeCode[] GetAll()
        {
            List<LanguageTypeCode> result = new List<LanguageTypeCode>();
            foreach (GALRITIXCode code in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                result.Add(new LanguageTypeCode(code));
            }
            return result.ToArray();
        }
    }
}
