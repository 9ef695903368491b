/*
 * Wraps entries of code type 92 from GALRITIXCode as typed pediatric severity codes, with screen
 * messages taken from code type 1092 under the same value. The static constructor loads the three
 * named instances with GetInstanceX. An IDNotFoundException is turned into a
 * RowNotInTableException, so a missing entry makes the whole type unusable. getFilterBySingleCode
 * switches on the code value string to choose which named codes to add.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using BrimeDex.DIF4.Core;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Screening
{
    [Serializable]
    public sealed class PediatricSeverityCode : GALRITIXCode
    {
        private const int GALRITIX_CODETYPE_ID = 92;
        private const int GALRITIX_CODETYPE_SCREENMESSAGE_ID = 1092;

        private const String GALRITIX_CODEVALUE_CONTRAINDICATION = "1";
        private const String GALRITIX_CODEVALUE_SEVEREPRECAUTION = "2";
        private const String GALRITIX_CODEVALUE_PRECAUTION = "3";
        
        public static readonly PediatricSeverityCode Contraindication;
        public static readonly PediatricSeverityCode SeverePrecaution;
        public static readonly PediatricSeverityCode Precaution;

        private PediatricSeverityCode(GALRITIXCode code) : base(code)
        { }
        internal string GetScreenMessage()
        {
            GALRITIXCode galritixCode = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_SCREENMESSAGE_ID, this.CodeValue);
            return galritixCode.ToString();
        }
        /// <summary>
        /// Runs once before the first use of the type; an exception thrown here reaches callers
        /// wrapped in a TypeInitializationException, and later uses of the type fail too.
        /// </summary>
        static PediatricSeverityCode()
        {
            try
            {
                Contraindication = GetInstanceX(GALRITIX_CODEVALUE_CONTRAINDICATION);
                SeverePrecaution = GetInstanceX(GALRITIX_CODEVALUE_SEVEREPRECAUTION);
                Precaution = GetInstanceX(GALRITIX_CODEVALUE_PRECAUTION);
            }
            catch (IDNotFoundException idnfe)
            {
                // The message carries the UnivID of the entry that was not found, and the original
                // exception is kept as the inner exception.
                throw new RowNotInTableException(
                    String.Format("It appears that the galritix_codedefinition is empty or missing a key value. GALRITIXCode {0} is required for this application!",
                     idnfe.UnivID), idnfe);
            }
        }
        internal static List<PediatricSeverityCode> getFilterBySingleCode(PediatricSeverityCode aCode)
        {
            List<PediatricSeverityCode> list = new List<PediatricSeverityCode>();

            if (aCode != null)
            {
                list.Add(aCode);
                // Compares the raw value against literals that match the constants: "3"
                // (Precaution) gives [Precaution, SeverePrecaution, Contraindication], "2" gives
                // [SeverePrecaution, Contraindication], and "1" or any other value gives only the
                // code itself.
                switch (aCode.CodeValue.ToString())
                {
                    case "1":
                        break;
                    case "3":
                        list.Add(SeverePrecaution);
                        list.Add(Contraindication);
                        break;
                    case "2":
                        list.Add(Contraindication);
                        break;
                }
            }
            return list;
        }

        /// <summary>
        /// Returns an instance of Contraindication, SeverePrecaution or Precaution
        /// </summary>
        public static PediatricSeverityCode GetInstance(String codeValue)
        {
            // Returns null when type 92 has no entry for the value.
            GALRITIXCode galritixCode = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (galritixCode != null)
            {
                return new PediatricSeverityCode(galritixCode);
            }
            return null;
        }

        public static PediatricSeverityCode GetInstanceX(String codeValue)
        {
            // Has no null check; a missing value surfaces from the base GetInstanceX, which the
            // static constructor relies on to raise IDNotFoundException.
            return new PediatricSeverityCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        public static PediatricSeverityCode[] GetAll()
        {
            List<PediatricSeverityCode> codes = new List<PediatricSeverityCode>();
            // Every item of type 92 is wrapped in a new instance, so the results are not the
            // static fields.
            IEnumerable<GALRITIXCode> en = GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID);
            foreach (GALRITIXCode code in en)
            {
                codes.Add(new PediatricSeverityCode(code));
            }
            return codes.ToArray();
        }
    }
}
