/*
 * Wraps GALRITIX code entries of one fixed code type as indication proxy predictor codes. It
 * exposes three preset values and a full description that is loaded once through a named SQL
 * statement. Instances are built only from base lookups. getFilterBySingleCode turns one chosen
 * code into a list that also holds the codes named as more certain.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening {
    [Serializable]
    public sealed class IndicationProxyPredictorCode : GALRITIXCode {
        /// <summary>
        /// Passed to every base lookup here, so only entries of this code type are returned.
        /// </summary>
        private const int GALRITIX_CODETYPE_ID = 115;

        /// <summary>
        /// GetInstance returns null when the lookup finds nothing, so any of these three fields can
        /// be null if its value is absent.
        /// </summary>
        public static readonly IndicationProxyPredictorCode Certain = IndicationProxyPredictorCode.GetInstance("1");
        public static readonly IndicationProxyPredictorCode SomewhatCertain = IndicationProxyPredictorCode.GetInstance("2");
        public static readonly IndicationProxyPredictorCode Uncertain = IndicationProxyPredictorCode.GetInstance("3");

        private const string GALRITIX_CODEVALUE_CERTAIN = "1";
        private const string GALRITIX_CODEVALUE_SOMEWHAT_CERTAIN = "2";
        private const string GALRITIX_CODEVALUE_UNCERTAIN = "3";
        /// <summary>
        /// Cache for GetFullDescription; null means the description has not been loaded yet.
        /// </summary>
        private Multistring fullDescription = null;

        /// <summary>
        /// Private, so instances come only from GetAll, GetInstance and GetInstanceX.
        /// </summary>
        private IndicationProxyPredictorCode(GALRITIXCode code)
            : base(code) {
        }

        public static IndicationProxyPredictorCode[] GetAll() {
            List<IndicationProxyPredictorCode> results = new List<IndicationProxyPredictorCode>();
            // Each call wraps every entry in a new object, so the returned items are never the
            // preset fields themselves.
            IEnumerable<GALRITIXCode> allCodes = GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID);
            foreach (GALRITIXCode code in allCodes) {
                results.Add(new IndicationProxyPredictorCode(code));
            }
            return results.ToArray();
        }
        public static IndicationProxyPredictorCode GetInstance(String codeValue) {
            GALRITIXCode code = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (code != null) {
                return (new IndicationProxyPredictorCode(code));
            }
            return null;
        }

        public static IndicationProxyPredictorCode GetInstanceX(String codeValue) {
            // Unlike GetInstance, there is no null check here; the result of the base GetInstanceX
            // is wrapped as returned.
            return new IndicationProxyPredictorCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        public Multistring GetFullDescription() {
            // Runs the query only on the first call. An empty result still caches a Multistring
            // built from empty text, so the query is not repeated.
            if (fullDescription == null) {
                String descr = "";
                DataConnectionSQLParameter par = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, CodeValue);
                DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("IndicationProxyPredictorCode_GetFullDescription", par);
                // Concatenates column 0 of every row in row order with no separator, joining a
                // description split across rows into one string.
                foreach (DataRow row in dt.Rows) {
                    descr += Utils.GetString(row, 0);
                }
                fullDescription = new Multistring(descr);
                dt.Dispose();
            }
            return fullDescription;
        }

        //** INTERNAL methods *****

        internal static List<IndicationProxyPredictorCode> getFilterBySingleCode(IndicationProxyPredictorCode aCode) {
            // Returns the given code plus the codes named as more certain. Uncertain gives
            // Uncertain, SomewhatCertain, Certain; SomewhatCertain gives SomewhatCertain, Certain;
            // Certain or any other code gives just itself; null gives an empty list.
            List<IndicationProxyPredictorCode> codes = new List<IndicationProxyPredictorCode>();
            if (aCode != null) {
                codes.Add(aCode);
                // Both branches use Equals, so a code built by a separate lookup matches
                // through either.
                if (aCode.Equals(Uncertain)) {
                    codes.Add(SomewhatCertain);
                    codes.Add(Certain);
                }
                else if (aCode.Equals(SomewhatCertain)) {
                    codes.Add(Certain);
                }
            }
            return codes;
        }
    }
}
