using System;
using System.Collections.Generic;
using BrimeDex.APIShared;
using System.Data;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// Severity Level for Drug Drug Interactions.  (GALRITIX Code Type 14)
    /// </summary>
    [Serializable]
    public sealed class DrugDrugSeverityCode : GALRITIXCode
    {
        #region Code definitions

        /// <summary>
        /// The galritix_codetype for the severity level.
        /// </summary>
        private const int GALRITIX_CODETYPE_ID = 14;

        /// <summary>
        /// A Contraindicated Drug-Drug Interaction.
        /// </summary>
        public static readonly DrugDrugSeverityCode Contraindicated = GetInstance("1");

        /// <summary>
        /// A Severe Drug-Drug Interaction.
        /// </summary>
        public static readonly DrugDrugSeverityCode Severe = GetInstance("2");

        /// <summary>
        /// A Moderate Drug-Drug Interaction.
        /// </summary>
        public static readonly DrugDrugSeverityCode Moderate = GetInstance("3");

        /// <summary>
        /// An Unknown Severity Drug-Drug Interaction.
        /// </summary>
        public static readonly DrugDrugSeverityCode Unknown = GetInstance("9");

        /// <summary>
        /// The GALRITIXCode for a Contraindicated Drug-Drug severity code.
        /// </summary>
        private const string GALRITIX_CODEVALUE_CONTRAINDICATED = "1";

        /// <summary>
        /// The GALRITIXCode for a Severe Drug-Drug severity code.
        /// </summary>
        private const string GALRITIX_CODEVALUE_SEVERE = "2";

        /// <summary>
        /// The GALRITIXCode for a Moderate Drug-Drug severity code.
        /// </summary>
        private const string GALRITIX_CODEVALUE_MODERATE = "3";

        /// <summary>
        /// The GALRITIXCode for an Unknown Drug-Drug severity code.
        /// </summary>
        private const string GALRITIX_CODEVALUE_UNKNOWN = "9";

        #endregion

        /// <summary>
        /// The full description for the severity code.
        /// </summary>
        private Multistring fullDescription;

        /// <summary>
        /// The full consumer description for the severity code.
        /// </summary>
        private Multistring fullConsumerDescription;

        /// <summary>
        /// Hides consructor.
        /// </summary>
        /// <param name="code">The GALRITIX code to base this object on.</param>
        private DrugDrugSeverityCode(GALRITIXCode code)
            : base(code)
        {
        }

        /// <summary>
        /// Gets the full description for the severity code.
        /// </summary>
        /// <returns>The full descriptoin.</returns>
        public Multistring GetFullDescription()
        {
            // Lazily loaded and kept; racing threads may each run the query once, and the last
            // write wins.
            if (this.fullDescription == null)
            {
                string desc = "";
                DataConnectionSQLParameter para1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, this.CodeValue);
                DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("DrugDrugSeverityCode_GetFullDescription", para1);
                foreach (DataRow row in dt.Rows)
                {
                    // The rows are joined with spaces, so the result ends with a trailing space;
                    // no rows gives an empty string.
                    desc += Utils.GetString(row, 0) + " ";
                }
                this.fullDescription = new Multistring(desc);
                // The table is not disposed if the query or the loop throws.
                dt.Dispose();
            }
            
            return this.fullDescription;
        }

        /// <summary>
        /// Gets the full consumer description for the severity code.
        /// </summary>
        /// <returns>The full duseriptoin.</returns>
        public Multistring GetFullConsumerDescription()
        {
            if (this.fullConsumerDescription == null)
            {
                string desc = "";
                DataConnectionSQLParameter para1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, this.CodeValue);
                DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("DrugDrugSeverityCode_GetFullConsumerDescription", para1);
                foreach (DataRow row in dt.Rows)
                {
                    // The rows are joined the same way as the full description, with a trailing
                    // space.
                    desc += Utils.GetString(row, 0) + " ";
                }
                this.fullConsumerDescription = new Multistring(desc);
                dt.Dispose();
            }

            return this.fullConsumerDescription;
        }

        /// <summary>
        /// Factory method to produce a DDI record given its
        /// codeValue.
        /// </summary>
        /// <param name="codeValue">The code value used to search for the DDI
        /// record.</param>
        /// <returns>The DDI record, or null if not found.</returns>
        public static DrugDrugSeverityCode GetInstance(string codeValue)
        {
            GALRITIXCode code = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (code != null)
            {
                // Each call wraps the code in a new instance, so compare with Equals rather than
                // by reference.
                return new DrugDrugSeverityCode(code);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Factory method to produce a DDI code.
        /// </summary>
        /// <param name="codeValue">The value of the GALRITIXCode.</param>
        /// <returns>A DrugDrugSeverityCode.</returns>
        /// <remarks>
        /// Throws IDNotFoundException if the severity code cannot
        /// be found.  This method should be used if we know (deterministically)
        /// that the ddi type should exist.
        /// </remarks>
        public static DrugDrugSeverityCode GetInstanceX(string codeValue)
        {
            return new DrugDrugSeverityCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        /// <summary>
        /// Gets all of the severity codes in no specific order.
        /// </summary>
        /// <returns>All the severity codes.</returns>
        public static DrugDrugSeverityCode[] GetAll()
        {
            List<DrugDrugSeverityCode> myList = new List<DrugDrugSeverityCode>();

            foreach (GALRITIXCode code in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                myList.Add(new DrugDrugSeverityCode(code));
            }

            return myList.ToArray();
        }

        /// <summary>
        /// Serveral logic pathways can use this to get a collection of 
        /// filtered severity codes. The supplied code will be included
        /// in the collection, and any codes that are more severe. That is,
        /// if you supply "Moderate" then that code along with "Severe"
        /// and "Contraindicated" will be included in the list.
        /// </summary>
        /// <param name="aCode">Drug-Drug Severity Code.</param>
        /// <returns>A list of severity codes.</returns>
        internal static List<DrugDrugSeverityCode> getFilterBySingleCode(DrugDrugSeverityCode aCode)
        {
            List<DrugDrugSeverityCode> codes = new List<DrugDrugSeverityCode>();

            // A null code gives an empty list.
            if (((GALRITIXCode)aCode) != (GALRITIXCode)null)
            {
                // The list puts the given code first, then the more severe ones; a code outside 1,
                // 2, 3 and 9 gives only itself.
                codes.Add(aCode);

                // If they pass in Unknown, they get them all!
                if (aCode.Equals((GALRITIXCode)DrugDrugSeverityCode.Unknown))
                {
                    // With Unknown, the list is 9, 3, 2, 1, which covers every defined level.
                    codes.Add(DrugDrugSeverityCode.Moderate);
                    codes.Add(DrugDrugSeverityCode.Severe);
                    codes.Add(DrugDrugSeverityCode.Contraindicated);
                }

                if (aCode.Equals((GALRITIXCode)DrugDrugSeverityCode.Moderate))
                {
                    codes.Add(DrugDrugSeverityCode.Severe);
                    codes.Add(DrugDrugSeverityCode.Contraindicated);
                }

                if (aCode.Equals((GALRITIXCode)DrugDrugSeverityCode.Severe))
                {
                    codes.Add(DrugDrugSeverityCode.Contraindicated);
                }
            }

            return codes;
        }
    }
}
