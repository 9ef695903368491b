/*
 * Wraps the shared code-table entries of code type 119 as typed ClassificationTypeCode values.
 * Each lookup asks GALRITIXCode for the entry by type ID and code value and wraps the result in a
 * new instance, so two lookups of the same value give distinct objects. The named static fields
 * are filled once, when the type loads, from the private code values.
 */
using System;
using System.Collections.Generic;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    /// <remarks/>
    [Serializable]
    public class ClassificationTypeCode : GALRITIXCode
    {
        /// <remarks/>
        public static readonly int GALRITIX_CODETYPE_ID = 119;
        /// <remarks/>
        public static readonly ClassificationTypeCode AHFS = GetInstance(GALRITIX_CODEVALUE_AHFS);
        /// <remarks/>
        public static readonly ClassificationTypeCode GALRITIX = GetInstance(GALRITIX_CODEVALUE_GALRITIX);
        /// <remarks/>
        /// <summary>
        /// Enhanced Therapeutic Classification
        /// </summary>
        public static readonly ClassificationTypeCode ETC = GetInstance(GALRITIX_CODEVALUE_ETC);
        /// <remarks/>
        public static readonly ClassificationTypeCode ATC = GetInstance(GALRITIX_CODEVALUE_ATC);
        /// <summary>
        /// These are compile-time constants, so the static fields above can use them even though
        /// they are declared earlier. GALRITIX_CODETYPE_ID is a static readonly field instead, and
        /// it must stay declared before AHFS: static initializers run in textual order, and a later
        /// declaration would still read 0.
        /// </summary>
        private const string GALRITIX_CODEVALUE_AHFS = "1";
        private const string GALRITIX_CODEVALUE_GALRITIX = "2";
        private const string GALRITIX_CODEVALUE_ETC = "3";
        private const string GALRITIX_CODEVALUE_ATC = "5";

        /// <summary>
        /// Copies the looked-up entry through the base constructor; it is private so instances come
        /// only from the lookup methods below.
        /// </summary>
        private ClassificationTypeCode(GALRITIXCode code) : base(code)
        {
        }

        /// <remarks/>
        public static ClassificationTypeCode GetInstance(string codeValue)
        {
            // Returns null for unknown values, whereas GetInstanceX leaves the not-found handling
            // to GALRITIXCode.GetInstanceX.
            GALRITIXCode item = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            // A null lookup result is passed on as null rather than wrapped.
            if (item != null)
                return new ClassificationTypeCode(item);
            return null;
        }
        /// <remarks/>
        public static ClassificationTypeCode GetInstanceX(string codeValue)
        {
            return new ClassificationTypeCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        /// <remarks/>
        public static ClassificationTypeCode[] GetAll()
        {
            List<ClassificationTypeCode> list = new List<ClassificationTypeCode>();
            // Wraps every entry of type 119 in the order GetItems yields them; a type with no
            // entries gives an empty array, not null.
            foreach (GALRITIXCode item in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                list.Add(new ClassificationTypeCode(item));
            }
            return list.ToArray();
        }
    }
}
