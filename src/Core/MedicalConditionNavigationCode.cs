using System;
using System.Collections.Generic;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Represents the GALRITIX Medical Condition Navigation Code type.
    /// </summary>
    [Serializable]
    public sealed class MedicalConditionNavigationCode : GALRITIXCode
    {
        /// <summary>
        /// Using the Code Type ID as shown in the GALRITIX database table 'fdbdCodeType'
        /// </summary>
        private const int GALRITIX_CODETYPE_ID = 502;

        /// <summary>
        /// Using the Code Value as shown in the GALRITIX database table 'fdbdCode'
        /// </summary>
        private const string GALRITIX_CODEVALUE_EQUAL = "01";

        /// <summary>
        /// Using the Code Value as shown in the GALRITIX database table 'fdbdCode'
        /// </summary>
        private const string GALRITIX_CODEVALUE_BROADER = "02";

        /// <summary>
        /// Using the Code Value as shown in the GALRITIX database table 'fdbdCode'
        /// </summary>
        private const string GALRITIX_CODEVALUE_NARROWER = "03";

        /// <summary>
        /// Using the Code Value as shown in the GALRITIX database table 'fdbdCode'
        /// </summary>
        private const string GALRITIX_CODEVALUE_RELATED = "04";

        /// <summary>
        /// Each field is looked up once when the type is first touched; GetInstance returns null
        /// for a missing code, so any of these may be null.
        /// </summary>
        public static readonly MedicalConditionNavigationCode Equal = GetInstance(GALRITIX_CODEVALUE_EQUAL);
        public static readonly MedicalConditionNavigationCode Broader = GetInstance(GALRITIX_CODEVALUE_BROADER);
        public static readonly MedicalConditionNavigationCode Narrower = GetInstance(GALRITIX_CODEVALUE_NARROWER);
        public static readonly MedicalConditionNavigationCode Related = GetInstance(GALRITIX_CODEVALUE_RELATED);

        /// <summary>
        /// Private so that instances only come from the factories below, which pin the code type to
        /// 502.
        /// </summary>
        private MedicalConditionNavigationCode(GALRITIXCode code) : base(code)
        {
        }

        /// <summary>
        /// Returns null when the database holds no code 502 with this value, rather than throwing.
        /// </summary>
        public static MedicalConditionNavigationCode GetInstance(string codeValue)
        {
            GALRITIXCode code = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (code != null)
            {
                return new MedicalConditionNavigationCode(code);
            }
            return null;
        }

        /// <summary>
        /// Passes the base result straight to the constructor with no null check, so a missing code
        /// fails in this path instead of yielding null.
        /// </summary>
        public static MedicalConditionNavigationCode GetInstanceX(string codeValue)
        {
            return new MedicalConditionNavigationCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        /// <summary>
        /// Wraps every code of type 502; returns an empty array, never null, when none are found.
        /// </summary>
        public static MedicalConditionNavigationCode[] GetAll()
        {
            List<MedicalConditionNavigationCode> result = new List<MedicalConditionNavigationCode>();
            foreach (GALRITIXCode code in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                result.Add(new MedicalConditionNavigationCode(code));
            }
            return result.ToArray();
        }
    }
}
