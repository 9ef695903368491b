/*
 * Holds one infobyte row tied to a high-risk record and loads its actions on demand. The
 * constructor copies eight columns by position. The category is kept as a number and turned into a
 * HighRiskCategoryCode on each read, and actions are queried again on every call to
 * GetHighRiskInfobyteActions.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    public class HighRiskInfobyte
    {
        /// <summary>
        /// Column positions in the row handed to the constructor; they must match the
        /// HighRisk_Infobytes result that HighRisk.GetHighRiskInfobytes passes in.
        /// </summary>
        private const int INFOBYTE_ID           = 0;
        private const int INFOBYTE_DESC         = 1;
        private const int RISK_ID               = 2;
        private const int INFOBYTE_SEQUENCE_NUMBER = 3;
        private const int CATEGORY_CD           = 4;
        private const int INFOBYTE_START_DATE   = 5;
        private const int INFOBYTE_END_DATE     = 6;
        private const int INFOBYTE_VERSION_DATE = 7;

        private int infobyteId;
        private string infobyteDesc;
        private int riskId;
        private int infobyteSequenceNumber;
        private int categoryCd;
        private string infobyteStartDate;
        private string infobyteEndDate;
        private string infobyteVersionDate;
        private object lockit = new object();

        internal HighRiskInfobyte( System.Data.DataRow row)
        {

            // Utils.GetInt32 and GetString read by position, so a reordered result set would fill
            // the wrong fields.
            this.infobyteId = Utils.GetInt32(row, INFOBYTE_ID);
            this.infobyteDesc = Utils.GetString(row, INFOBYTE_DESC);
            this.riskId = Utils.GetInt32(row, RISK_ID);
            this.infobyteSequenceNumber = Utils.GetInt32(row, INFOBYTE_SEQUENCE_NUMBER);
            this.categoryCd = Utils.GetInt32(row, CATEGORY_CD);
            this.infobyteStartDate = Utils.GetString(row, INFOBYTE_START_DATE);
            this.infobyteEndDate = Utils.GetString(row, INFOBYTE_END_DATE);
            this.infobyteVersionDate = Utils.GetString(row, INFOBYTE_VERSION_DATE);

        }
        
        public int ID
        {
            get
            {
                return this.infobyteId;
            }

        }

        public int RiskID
        {
            get
            {
                return this.riskId;
            }
        }

        public string StartDate
        {
            get
            {
                return this.infobyteStartDate;
            }
        }
        public string EndDate
        {
            get
            {
                return this.infobyteEndDate;
            }
        }
        public string VersionDate
        {
            get
            {
                return this.infobyteVersionDate;
            }

        }

        public HighRiskCategoryCode CategoryCode
        {
            get
            {
                // The stored number becomes text for the lookup, so 2 becomes "2". A value with no
                // matching code gives null, because GetInstance returns null when the base finds
                // nothing.
                return HighRiskCategoryCode.GetInstance(categoryCd.ToString());
            }

        }
        /// <summary>
        /// Get HighRisk Infobyte Actions for the current Bx Infobyte
        /// </summary>
        /// <returns>array of HighRiskInfobyteAction</returns>
        public HighRiskInfobyteAction[] GetHighRiskInfobyteActions()
        {
            List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter>();
            // The key is the pair of risk id and infobyte id, both read from this object's own
            // row, so the actions are limited to this infobyte within its risk.
            parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.Int32, this.riskId));
            parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", System.Data.DbType.Int32, this.infobyteId));
            using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("HighRisk_InfobyteActions", parms))
            {
                var actions = new List<HighRiskInfobyteAction>();
                foreach (DataRow row in results.Rows)
                {
                    actions.Add(new HighRiskInfobyteAction(row));
                }

                // Returns an empty array when no rows come back.
                return actions.ToArray();
            }

        }
  
    }
}
