using System;
using System.Collections.Generic;
using System.Linq;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Specifies whether an object is live, replaced or retired.
    /// </summary>
    public sealed class StatusCodeIngredient : GALRITIXCode
    {
        /// <summary>
        /// Code type 121 selects the ingredient status rows, which differ from the allergen group
        /// type 122, while the value strings are the same.
        /// </summary>
        private const int GALRITIX_CODETYPE_ID = 121;
        private const string GALRITIX_CODEVALUE_LIVE = "0";
        private const string GALRITIX_CODEVALUE_REPLACED = "1";
        private const string GALRITIX_CODEVALUE_RETIRED = "2";

        // ***********
        // Constructor
        // ***********
        private StatusCodeIngredient(GALRITIXCode code)
            : base(code)
        {

        }

        // ***************
        // Static Methods
        // ***************

        /// <summary>
        /// Retrieves an instance of StatusCodeIngredient by value.
        /// </summary>
        /// <param name="codeValue">A string specifying the StatusCodeIngredient value to retrieve</param>
        /// <returns>A StatusCodeIngredient instance for the code profile and value corresponding to the
        /// value supplied. Returns NULL if no match is found.</returns>
        public static StatusCodeIngredient GetInstance(string codeValue)
        {
            // When nothing is found the base lookup returns null, and this method returns null as
            // well.
            GALRITIXCode galritixCode = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (galritixCode != null)
            {
                return new StatusCodeIngredient(galritixCode);
            }

            return null;
        }

        /// <summary>
        /// Retrieves an instance of StatusCodeIngredient by value - throws an exception if not found.
        /// </summary>
        /// <param name="codeValue">A string specifying the StatusCodeIngredient value to retrieve</param>
        /// <returns>A StatusCodeIngredient instance for the code profile and value corresponding to the
        /// value supplied. Raises an exception if no match is found.</returns>
        public static StatusCodeIngredient GetInstanceX(string codeValue)
        {
            // The missing-value exception comes from the base GetInstanceX, so the constructor
            // never receives null here.
            return new StatusCodeIngredient(GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        /// <summary>
        /// Retrieves all status code Ingredient objects.
        /// </summary>
        /// <returns>Array of StatusCodeIngredient objects - one for each StatusCodeIngredient value in the database.
        /// Empty array returned if nothing found</returns>
        public static StatusCodeIngredient[] GetAll()
        {
            List<StatusCodeIngredient> statusCodeIngredientItems = new List<StatusCodeIngredient>();

            // An empty code type gives an empty array.
            foreach (GALRITIXCode codeItem in GetItems(GALRITIX_CODETYPE_ID))
            {
                statusCodeIngredientItems.Add(new StatusCodeIngredient (codeItem));
            }

            return statusCodeIngredientItems.ToArray();
        }

        /// <summary>
        /// Filter a list of Ingredient objects  If no Status code specified ALL will be returned.
        /// </summary>
        /// <param name="itemsToFilter">Array of Ingredient objects</param>
        /// <param name="statusCodesToFilterFor">StatusCodeIngredient objects to filter for.  If null ALL will be returned</param>
        /// <returns>Array of Ingredient filtered base on StatusCodeIngredient parameter</returns>
        public static Ingredient[] Filter(Ingredient[] itemsToFilter, StatusCodeIngredient[] statusCodesToFilterFor)
        {
            List<Ingredient> filteredList = new List<Ingredient>();

            // When the input array is null, the result is empty.
            if (itemsToFilter != null)
            {
                foreach (Ingredient aI in itemsToFilter)
                {
                    // Null statusCodesToFilterFor means no filtering, and an empty array removes
                    // everything. Items whose StatusCode is null only match a null entry in the
                    // filter.
                    if (statusCodesToFilterFor == null || statusCodesToFilterFor.Contains(aI.StatusCode))
                    {
                        filteredList.Add(aI);
                    }
                }
            }

            // Input order and duplicates are preserved.
            return filteredList.ToArray();
        }
        // **************
        // Static Members
        // **************

        public static readonly StatusCodeIngredient Live = GetInstance(GALRITIX_CODEVALUE_LIVE);
        /// <summary>
        /// These are set when the type initializes, in declaration order, and may be null if the
        /// code is absent.
        /// </summary>
        public static readonly StatusCodeIngredient Replaced = GetInstance(GALRITIX_CODEVALUE_REPLACED);
        public static readonly StatusCodeIngredient Retired = GetInstance(GALRITIX_CODEVALUE_RETIRED);
    }
}
