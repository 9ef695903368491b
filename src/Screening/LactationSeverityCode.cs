/*
 * Wraps entries of code type 89 from GALRITIXCode as typed lactation severity codes, with three
 * static instances for the values "1", "2" and "3". Each instance is built by wrapping a
 * GALRITIXCode returned from a base lookup. GetScreenMessage takes the same code value from the
 * parallel code type 1089. getFilterBySingleCode widens one chosen code into a list that also
 * holds the codes it adds. GetFullDescription loads a joined description from the database once
 * per instance and caches it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
namespace BrimeDex.DIF4.Screening
{
    [Serializable]
    public sealed class LactationSeverityCode : GALRITIXCode
    {
        private const int GALRITIX_CODETYPE_ID = 89;
        private const int GALRITIX_CODETYPE_SCREENMESSAGE_ID = 1089;

        private const String GALRITIX_CODEVALUE_ABSOLUTECONTRAINDICATION = "1";
        private const String GALRITIX_CODEVALUE_PRECAUTION = "2";
        private const String GALRITIX_CODEVALUE_NOKNOWNRISK = "3";

        /// <summary>
        /// Static fields initialize in textual order after the constants; GetInstance returns null
        /// when type 89 has no entry for the value, so these fields can end up null instead of
        /// failing at type load.
        /// </summary>
        public static readonly LactationSeverityCode AbsoluteContraindication = GetInstance(GALRITIX_CODEVALUE_ABSOLUTECONTRAINDICATION);
        public static readonly LactationSeverityCode Precaution = GetInstance(GALRITIX_CODEVALUE_PRECAUTION);
        public static readonly LactationSeverityCode NoKnownRisk = GetInstance(GALRITIX_CODEVALUE_NOKNOWNRISK);

        private Multistring fullDescription;

        private LactationSeverityCode(GALRITIXCode code) : base(code)
        { }
        internal string GetScreenMessage()
        {
            // Relies on code type 1089 holding an entry with the same CodeValue as this type-89
            // code; the message text is that entry's ToString.
            GALRITIXCode galritixCode = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_SCREENMESSAGE_ID, this.CodeValue);
            return galritixCode.ToString();
        }

        internal static List<LactationSeverityCode> getFilterBySingleCode(LactationSeverityCode aCode)
        {
            // Matching uses the base Equals, and the chosen code always comes first; for example
            // Precaution gives [Precaution, AbsoluteContraindication], NoKnownRisk gives all
            // three, AbsoluteContraindication gives only itself, and null gives an empty list.
            List<LactationSeverityCode> list = new List<LactationSeverityCode>();

            if (aCode != null)
            {
                list.Add(aCode);
                if (aCode.Equals(NoKnownRisk))
                {
                    list.Add(Precaution);
                    list.Add(AbsoluteContraindication);
                }

                if (aCode.Equals(Precaution))
                {
                    list.Add(AbsoluteContraindication);
                }
            }
            return list;
        }
        public Multistring GetFullDescription()
        {
            // The first call runs the query with CodeValue as par1 and joins column 0 of each row
            // with single spaces, so rows "A" and "B" give "A B". With no rows the result is an
            // empty Multistring, which is still cached, so the query is not run again.
            if (fullDescription == null)
            {
                String desc = "";
                DataConnectionSQLParameter parm = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, CodeValue);
                DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("LactationSeverityCode_GetFullDescription", parm);
                foreach (DataRow dr in dt.Rows)
                {
                    if (desc.Length > 0)
                    {
                        desc = desc + " " + Utils.GetString(dr, 0);
                    }
                    else
                    {
                        desc = desc + Utils.GetString(dr, 0);
                    }
                }

                fullDescription = new Multistring(desc);
                dt.Dispose();
            }
            return fullDescription;
        }

        /// <summary>
        /// Returns an instance of AbsoluteContraindication, Precaution or NoKnownRisk
        /// </summary>
        public static LactationSeverityCode GetInstance(String codeValue)
        {
            // A missing code value gives null here, not an exception.
            GALRITIXCode galritixCode = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (galritixCode != null)
            {
                return new LactationSeverityCode(galritixCode);
            }
            return null;
        }

        public static LactationSeverityCode GetInstanceX(String codeValue)
        {
            // Unlike GetInstance, a missing code value surfaces from GALRITIXCode.GetInstanceX instead
            // of returning null.
            return new LactationSeverityCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        public static LactationSeverityCode[] GetAll()
        {
            List<LactationSeverityCode> codes = new List<LactationSeverityCode>();
            // Each item is wrapped in a new instance in the order GetItems yields them, so the
            // results are not the static field instances.
            IEnumerable<GALRITIXCode> en = GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID);
            foreach (GALRITIXCode code in en)
            {
                codes.Add(new LactationSeverityCode(code));
            }
            return codes.ToArray();
        }
    }
}
