/*
 * Represents one high-risk monograph: its ids and type come from the row, and its text is
 * assembled at construction by a second query. Each object therefore reads the database once when
 * it is built.
 */
using System.Data;
using System.Text;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    public class HighRiskMonograph
    {
        private const int MONOGRAPH_ID = 0;
        private const int RISK_ID = 1;
        private const int MONOGRAPH_TYPE_CD = 2;
        
        private int monographId;
        private int riskId;
        private int monographTypeCd;
        private string monographText;
        private object lockit = new object();
        internal HighRiskMonograph(System.Data.DataRow row)
        {
            this.monographId = Utils.GetInt32(row, MONOGRAPH_ID);
            this.riskId = Utils.GetInt32(row, RISK_ID);
            this.monographTypeCd = Utils.GetInt32(row, MONOGRAPH_TYPE_CD);
            // Must stay after monographId is set. CompileMonographRecord keys its query on
            // this.ID, which would still be 0 if this line ran first.
            this.monographText = CompileMonographRecord(Utils.GetInt32(row, MONOGRAPH_ID));

        }
        
        public int ID
        {
            get
            {
                return this.monographId;
            }

        }

        public string MonographText
        {
            get
            {
                return this.monographText;
            }
        }
        public HighRiskMonographTypeCode MonographType
        {
            get
            {
                return HighRiskMonographTypeCode.GetInstance(monographTypeCd.ToString());
            }
        }
        private string CompileMonographRecord(int Monograph_ID)
        {
            DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.Int32, this.ID);

            StringBuilder text = new StringBuilder();

            using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("HighRisk_MonographText", parm1))
            {
                // No rows gives an empty string rather than null.
                if (results.Rows.Count == 0)
                    return text.ToString();


                foreach (DataRow row in results.Rows)
                {
                    // The separator goes before every line but the first, so lines "A" and "B"
                    // give "A", a newline, then "B", with no trailing newline.
                    if (text.Length > 0)
                    {
                        text.Append(System.Environment.NewLine);
                    }

                    // Column 2 of each row holds the text, and rows are joined in the order
                    // returned.
                    text.Append ( Utils.GetString(row, 2));                     
                }

                return text.ToString();
            }
        }
    }

}
