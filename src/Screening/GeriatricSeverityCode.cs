using System;
using System.Collections.Generic;
using BrimeDex.APIShared;
using System.Data;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// Severity Level for geriatric interactions.
    /// </summary>
    [Serializable]
    public sealed class GeriatricSeverityCode : GALRITIXCode
    {
        #region Code definitions

        /// <summary>
        /// The GALRITIX_CODETYPE_ID of the code type,
        /// "Geriatric Interaction Unique Severity Level Code".
        /// </summary>
        private const int GALRITIX_CODETYPE_ID = 88;

        /// <summary>
        /// The code value for contraindication.
        /// </summary>
        private const string GALRITIX_CODEVALUE_CONTRAINDICATION = "1";

        /// <summary>
        /// The code value for precautions.
        /// </summary>
        private const string GALRITIX_CODEVALUE_PRECAUTION = "2";

        /// <summary>
        /// Contraindication severity.
        /// </summary>
        public static readonly GeriatricSeverityCode Contraindication;

        /// <summary>
        /// Precaution severity.
        /// </summary>
        public static readonly GeriatricSeverityCode Precaution;

        #endregion

        /// <summary>
        /// Hides consructor.
        /// </summary>
        /// <param name="code">The GALRITIX code to base this object on.</param>
        private GeriatricSeverityCode(GALRITIXCode code)
            : base(code)
        {
        }

        /// <summary>
        /// The message to use for the alert.
        /// </summary>
        /// <returns>The message to display for the screen.</returns>
        internal string GetScreenMessage()
        {
            // A separate code type holds the message text for each severity value; a missing entry
            // throws on the ToString call.
            GALRITIXCode code = GALRITIXCode.GetInstance(1088, this.CodeValue);
            return code.ToString();
        }

        /// <summary>
        /// Factory method to produce a Geriatric severity code instance given its
        /// codeValue.
        /// </summary>
        /// <param name="codeValue">The code value used to search for the Geriatric
        /// severity code.</param>
        /// <returns>The Geriatric severity code instance, or null if not found.</returns>
        public static new GeriatricSeverityCode GetInstance(string codeValue)
        {
            GALRITIXCode code = GALRITIXCode.GetInstance(GeriatricSeverityCode.GALRITIX_CODETYPE_ID, codeValue);
            if (code != null)
            {
                return new GeriatricSeverityCode(code);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Factory method to produce a Geriatric severity code instance using the
        /// its codeValue.
        /// </summary>
        /// <param name="codeValue">The code value used to search for the Geriatric
        /// severity code.</param>
        /// <returns>The Geriatric severity code instance.</returns>
        /// <remarks>Throws IDNotFoundException if the severity code cannot
        /// be found.  This method should be used if we know (deterministically)
        /// that the Geriatric severity code should exist.</remarks>
        public static new GeriatricSeverityCode GetInstanceX(string codeValue)
        {
            return new GeriatricSeverityCode(GALRITIXCode.GetInstanceX(GeriatricSeverityCode.GALRITIX_CODETYPE_ID, codeValue));
        }

        /// <summary>
        /// Gets all of the severity codes in no specific order.
        /// </summary>
        /// <returns>All the severity codes.</returns>
        public static new GeriatricSeverityCode[] GetAll()
        {
            List<GeriatricSeverityCode> myList = new List<GeriatricSeverityCode>();

            foreach (GALRITIXCode code in GALRITIXCode.GetItems(GeriatricSeverityCode.GALRITIX_CODETYPE_ID))
            {
                myList.Add(new GeriatricSeverityCode(code));
            }

            return myList.ToArray();
        }

        /// <summary>
        /// Serveral logic pathways can use this to get a collection of 
        /// filtered severity codes. The supplied code will be included
        /// in the collection, and any codes that are more severe. That is,
        /// if you supply "Precaution" then that code along with "Contraindication"
        /// will be included in the list.
        /// </summary>
        /// <param name="aCode">Geriatric Severity Code.</param>
        /// <returns>A list of severity codes.</returns>
        internal static List<GeriatricSeverityCode> getFilterBySingleCode(GeriatricSeverityCode aCode)
        {
            List<GeriatricSeverityCode> codes = new List<GeriatricSeverityCode>();

            if (((GALRITIXCode)aCode) != (GALRITIXCode)null)
            {
                // A null code gives an empty list; Precaution expands to itself and
                // Contraindication, and any other code gives only itself.
                codes.Add(aCode);

                // If they pass in Precaution, they get them all!
                if (aCode.Equals((GALRITIXCode)GeriatricSeverityCode.Precaution))
                {
                    codes.Add(GeriatricSeverityCode.Contraindication);
                }
            }

            return codes;
        }

        /// <summary>
        /// Unlike DrugDrugSeverityCode, the statics here use GetInstanceX, so a missing value fails
        /// type initialisation instead of leaving a null.
        /// </summary>
        static GeriatricSeverityCode()
        {
            try
            {
                GeriatricSeverityCode.Contraindication = GeriatricSeverityCode.GetInstanceX(GeriatricSeverityCode.GALRITIX_CODEVALUE_CONTRAINDICATION);
                GeriatricSeverityCode.Precaution = GeriatricSeverityCode.GetInstanceX(GeriatricSeverityCode.GALRITIX_CODEVALUE_PRECAUTION);
            }
            catch (IDNotFoundException exc)
            {
                // The exception is rethrown as a RowNotInTableException; callers receive it
                // wrapped in a TypeInitializationException.
                throw new RowNotInTableException(string.Format("It appears that the galritix_codedefinition is empty or missing a key value. GALRITIXCode {0} is required for this application!", exc.UnivID), exc);
            }
        }
    }
}
