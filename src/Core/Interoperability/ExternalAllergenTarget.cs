/*
 * Looks up the external vocabulary link for an object's ID with the GetExternalAllergenTarget
 * query and wraps one result row as a read-only, serializable value. Columns are read by fixed
 * position. When several rows come back, only the first and last rows are checked, and one whose
 * link inactive date is null is preferred.
 */
using System;
using System.Data;
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using BrimeDex.DIF4.Core.Interoperability;

namespace BrimeDex.DIF4.Core.Interoperability
{
    [Serializable]
    public sealed class ExternalAllergenTarget
    {
        //fields must have a corresponding column and index.  these are always mapped to a datarow.
        private const int FLD_EXTVOCABID = 0,
                    FLD_EXTVOCABTYPECODE = 1,
                    FLD_LINK_INACTIVE_DATE = 2,
                    FLD_RXCUI = 3,
                    FLD_OID = 4,
                    FLD_DESCRIPTION = 5;

        private string externalVocabularyID;
        private string interoprableTypeCode;
        private string rxcui;
        private string oID;
        private string description;

        private const int FIRSTROW_INDEX = 0;

        public string ID { get { return this.externalVocabularyID; } }
        /// <summary>
        /// The stored code is converted on every access rather than once when the row is read.
        /// </summary>
        public InteroperableTypeCode InteroperableTypeCode { get { return InteroperableTypeCode.GetInstanceX(this.interoprableTypeCode); } }
        public string RxCUI { get { return this.rxcui; } }
        public string OID { get { return this.oID; } }
        public string Description { get { return this.description; } }

        public override string ToString()
        {
            return this.Description;
        }

        /// <summary>
        /// The link inactive date column is used only to choose the row and is not kept on the
        /// instance.
        /// </summary>
        private ExternalAllergenTarget(DataRow row)
        {
            this.interoprableTypeCode = APIShared.Utils.GetString(row, FLD_EXTVOCABTYPECODE);
            this.externalVocabularyID = APIShared.Utils.GetString(row, FLD_EXTVOCABID);
            this.rxcui = APIShared.Utils.GetString(row, FLD_RXCUI);
            this.oID = APIShared.Utils.GetString(row, FLD_OID);
            this.description = APIShared.Utils.GetString(row, FLD_DESCRIPTION);
        }

        /// <summary>
        /// Given an object that implements IUnivIDObject - this method will retrieve the
        /// ExternalAllergenTarget, or null when none exists.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        internal static ExternalAllergenTarget GetExternalAllergenTarget(IUnivIDObject obj)
        {
            //Given drug.ID - the rows hold the desc of the drug preceeded by the appropriate OID.
            //The link inactive date is used to pick the active record (link inactive date is null)
            DataRow row = null;
            // The parameter name must match the placeholder in the GetExternalAllergenTarget SQL
            // text, so it is built from the connection's parameter symbol plus "par1".
            DataConnectionSQLParameter iDParm = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, obj.ID.ToString());
            using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("GetExternalAllergenTarget", iDParm))
            {
                if (results.Rows.Count == 0)
                {
                    return null;
                }
                int index = results.Rows.Count - 1;
                // A single row, or a first row with no inactive date, is taken as the active link
                // without looking further.
                if (results.Rows.Count == 1 || APIShared.Utils.IsDBNull(results.Rows[0], FLD_LINK_INACTIVE_DATE))
                {
                    row = results.Rows[FIRSTROW_INDEX];
                }
                else
                {
                    // The first row is inactive here, so an active last row wins.
                    if (APIShared.Utils.IsDBNull(results.Rows[index], FLD_LINK_INACTIVE_DATE))
                    {
                        row = results.Rows[index];
                    }
                    else
                    {
                        // Both rows are inactive, so their dates are compared as integers and the
                        // later one wins; for example, 5 against 9 picks the last row, and a tie
                        // keeps the first. Rows between the first and last are never examined.
                        int FirstLink_InActive_date = APIShared.Utils.GetInt32(results.Rows[0], FLD_LINK_INACTIVE_DATE);
                        int LastLink_InActive_date = APIShared.Utils.GetInt32(results.Rows[index], FLD_LINK_INACTIVE_DATE);
                        row = (LastLink_InActive_date > FirstLink_InActive_date) ? results.Rows[index] : results.Rows[FIRSTROW_INDEX];
                    }
                }
            }
            return new ExternalAllergenTarget(row);
        }


    }
}
