using System;
using System.Collections.Generic;
using System.Linq;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Specifies whether an object is live, replaced or retired.
    /// </summary>
    public sealed class StatusCodeAllergenGroup : GALRITIXCode
    {
        /// <summary>
        /// Code type 122 selects the allergen group status rows; changing it makes every lookup
        /// below read a different code type.
        /// </summary>
        private const int GALRITIX_CODETYPE_ID = 122;
        private const string GALRITIX_CODEVALUE_LIVE        = "0";
        private const string GALRITIX_CODEVALUE_REPLACED    = "1";
        private const string GALRITIX_CODEVALUE_RETIRED     = "2";

        // ***********
        // Constructor
        // ***********
        private StatusCodeAllergenGroup (GALRITIXCode code) : base(code)
        {

        }

        // ***************
        // Static Methods
        // ***************

        /// <summary>
        /// Retrieves an instance of StatusCodeAllergenGroup by value.
        /// </summary>
        /// <param name="codeValue">A string specifying the StatusCodeAllergenGroup value to retrieve</param>
        /// <returns>A StatusCodeAllergenGroup instance for the code profile and value corresponding to the
        /// value supplied. Returns NULL if no match is found.</returns>
        public static StatusCodeAllergenGroup GetInstance(string codeValue)
        {
            // The base lookup gives null when the value is not found, so this method passes that
            // null on instead of wrapping it.
            GALRITIXCode galritixCode = GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (galritixCode != null)
            {
                return new StatusCodeAllergenGroup (galritixCode);
            }

            return null;
        }

        /// <summary>
        /// Retrieves an instance of StatusCodeAllergenGroup by value - throws an exception if not found.
        /// </summary>
        /// <param name="codeValue">A string specifying the StatusCodeAllergenGroup value to retrieve</param>
        /// <returns>A StatusCodeAllergenGroup instance for the code profile and value corresponding to the
        /// value supplied. Raises an exception if no match is found.</returns>
        public static StatusCodeAllergenGroup GetInstanceX(string codeValue)
        {
            // No null check here, because the base GetInstanceX raises the exception itself when
            // the value is missing.
            return new StatusCodeAllergenGroup(GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        /// <summary>
        /// Retrieves all status code AllergenGroup objects.
        /// </summary>
        /// <returns>Array of StatusCodeAllergenGroup objects - one for each StatusCodeAllergenGroup value in the database.
        /// Empty array returned if nothing found</returns>
        public static StatusCodeAllergenGroup[] GetAll()
        {
            List<StatusCodeAllergenGroup> statusCodeAllergenGroupItems = new List<StatusCodeAllergenGroup> ();

            // One wrapper per stored code, kept in the order the base returns them; when there are
            // no codes the result is an empty array, never null.
            foreach (GALRITIXCode codeItem in GetItems(GALRITIX_CODETYPE_ID))
            {
                statusCodeAllergenGroupItems.Add(new StatusCodeAllergenGroup (codeItem));
            }
            return statusCodeAllergenGroupItems.ToArray();
        }

        /// <summary>
        /// Filter a list of AllergenGroup objects  If no Status code specified ALL will be returned.
        /// </summary>
        /// <param name="itemsToFilter">Array of AllergenGroup objects</param>
        /// <param name="statusCodesToFilterFor"> StatusCodeAllergenGroup objects to filter for.  If null ALL will be returned</param>
        /// <returns> Array of AllergenGroup filtered base on StatusCodeAllergenGroup parameter</returns>
        public static AllergenGroup[] Filter(AllergenGroup[] itemsToFilter, StatusCodeAllergenGroup[] statusCodesToFilterFor)
        {
            List<AllergenGroup> filteredList = new List<AllergenGroup> ();

            // A null input array gives an empty result rather than an exception.
            if (itemsToFilter != null)
            {
                foreach (AllergenGroup aI in itemsToFilter)
                {
                    // A null filter keeps every item, but an empty filter array keeps none.
                    // Matching uses Contains, so it depends on how the status code type defines
                    // equality.
                    if (statusCodesToFilterFor == null || statusCodesToFilterFor.Contains(aI.StatusCode))
                    {
                        filteredList.Add (aI);
                    }
                }
            }

            // The order of the input is kept, and duplicate items stay duplicated.
            return filteredList.ToArray();
        }
        // **************
        // Static Members
        // **************

        public static readonly  StatusCodeAllergenGroup Live = GetInstance(GALRITIX_CODEVALUE_LIVE);
        /// <summary>
        /// These fields are filled in text order when the type is first used, and each one is null
        /// if its value is not in the database.
        /// </summary>
        public static readonly StatusCodeAllergenGroup Replaced = GetInstance(GALRITIX_CODEVALUE_REPLACED);
        public static readonly StatusCodeAllergenGroup Retired = GetInstance(GALRITIX_CODEVALUE_RETIRED);
    }
}
