using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Screening;

namespace BrimeDex.DIF4.Core.Interoperability
{
    /// <summary>
    /// Concrete Interoperable Allergen.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "extends base class with too many classes.")]
    [Serializable]
    public sealed class InteroperableAllergen : AbstractInteropConcept
    {

        /// <summary>
        /// The cache key for the Interoperable Allergen. required by the factory static constructor.
        /// </summary>
        /// <value>"GALRITIX.INOPALRGN"</value>
        public new const string CACHE_KEY = "GALRITIX.INOPALRGN";

        //cache key for the ExternalAllergenTarget cache
        /// <summary>   The external allergen target cache. </summary>
        private const string EXTERNALALLERGENTARGET_CACHE = "EXTERNALALLERGENTARGET_CACHE";

        /// <summary>
        /// The cache object for the Interoperable Allergen. required by the factory static constructor.
        /// </summary>
        /// <value>A new instance of <see cref="GALRITIXObjectCache"/>.</value>
        private static Cache _cache;

        /// <summary>
        /// Static constructor for the Interoperable Allergen class.
        /// </summary>
        static InteroperableAllergen()
        {
            // The factory takes this instance and CACHE_KEY together, so the object registered
            // here is the same one every GetInstance and search call reads and fills.
            _cache = new GALRITIXObjectCache(UnivIDDomain.GALRITIX);
            Cache.Register(CACHE_KEY, _cache);

            //cached allergen target which uses the cacheKey EXTERNALALLERGENTARGET_CACHE
            Cache.Register(InteroperableAllergen.EXTERNALALLERGENTARGET_CACHE, new GALRITIXObjectCache(UnivIDDomain.GALRITIX)); 
        }

        /// <summary>
        /// Construct a new InteroperableAllergen object using the provided data row.
        /// </summary>
        /// <param name="row">A <see cref="DataRow"/> containing the required data.</param>
        internal InteroperableAllergen(DataRow row)
            : base(row)
        {
        }

        /// <summary>
        /// Gets an instance of the InteroperableAllergen class with the provided External Vocabulary. 
        /// </summary>
        /// <param name="extVocab">The <see cref="ExternalVocabularyGALRITIXAssociated"/> object containing the External Vocabulary of the InteroperableAllergen.</param>
        /// <returns>An instance of the InteroperableAllergen.</returns>
        public static InteroperableAllergen GetInstance(ExternalVocabularyGALRITIXAssociated extVocab)
        {
            // A null vocabulary gives back null rather than throwing, which is how the non-X
            // methods here handle a missing input.
            if (extVocab != null)
            {
                // The vocabulary's code value becomes an InteroperableTypeCode, so the
                // two-argument overload picks the SNOMED or general load procedure.
                return GetInstance(extVocab.ID.ID, InteroperableTypeCode.GetInstance(extVocab.VocabularyType.CodeValue));
            }
            return null;
        }

        /// <summary>
        /// Gets an instance of the InteroperableAllergen class with the provided External Vocabulary. 
        /// </summary>
        /// <param name="extVocab">The <see cref="ExternalVocabularyGALRITIXAssociated"/> object containing the External Vocabulary of the InteroperableAllergen.</param>
        /// <returns>An instance of the InteroperableAllergen.</returns>
        /// <exception cref="IDNotFoundException">Thrown if no object is found for the provided data.</exception>
        public static InteroperableAllergen GetInstanceX(ExternalVocabularyGALRITIXAssociated extVocab)
        {
            if (extVocab == null)
            {
                // A null argument throws IDNotFoundException, not ArgumentNullException, so
                // callers catching "not found" also catch a missing input.
                throw new IDNotFoundException("Object can not be NULL");
            }
            return GetInstanceX(extVocab.ID.ID, InteroperableTypeCode.GetInstance(extVocab.VocabularyType.CodeValue));
        }


        //In some cases you may want to pass a allergen snomed code directly to this method so you don't have extract the
        //the right information from it to call the appropriate GetInstance method.
        /// <summary>
        /// Gets an instance of the InteroperableAllergen class with the provided SNOMED allergen code.
        /// </summary>
        /// <param name="code">The <see cref="SNOMEDAllergenCode"/> of the InteroperableAllergen.</param>
        /// <remarks>Snomed reaction codes are excluded.</remarks>
        /// <returns>An instance of the InteroperableAllergen.</returns>
        public static InteroperableAllergen GetInstance(SNOMEDAllergenCode code)
        {
            // Codes in the Reaction value set belong to InteroperableCondition, so this returns
            // null for them, the same as for a missing code.
            if (code == null)
            {
                return null;
            }
            else if (code.ValueSet.Equals(InteroperableTypeClassification.SNOMED_Reaction))
            {
                return null;
            }
            return GetInstance(code.ID, code.TypeCode);
        }

        /// <summary>
        /// Gets an instance of the InteroperableAllergen class with the provided SNOMED allergen code.
        /// </summary>
        /// <param name="code">The <see cref="SNOMEDAllergenCode"/> of the InteroperableAllergen.</param>
        /// <exception cref="IDNotFoundException">When the provided code is null.</exception>
        /// <exception cref="System.InvalidOperationException">When the SNOMEDAllergenCode value set is not allergen.</exception>
        /// <returns>An instance of the InteroperableAllergen.</returns>
        public static InteroperableAllergen GetInstanceX(SNOMEDAllergenCode code)
        {
            // This is the throwing twin of GetInstance(SNOMEDAllergenCode). A null code throws
            // IDNotFoundException, and a Reaction code throws InvalidOperationException, so the
            // two cases can be told apart.
            if (code == null)
            {
                throw new IDNotFoundException("Object can not be NULL");
            }
            else if (code.ValueSet.Equals(InteroperableTypeClassification.SNOMED_Reaction))
            {
                throw new System.InvalidOperationException("SNOMED Codes within the 'Reaction' value set are not valid in this context, use InteroperableCondition instead");
            }
            return GetInstanceX(code.ID, code.TypeCode);
        }

        /// <summary>
        /// Gets an instance of the InteroperableAllergen class with the provided id and interoperable type code.
        /// </summary>
        /// <param name="id">The id of the Interoperable Allergen.</param>
        /// <param name="type">The type of the Interoperable Allergen.</param>
        /// <returns>An instance of the InteroperableAllergen.</returns>
        public static InteroperableAllergen GetInstance(string id, InteroperableTypeCode type)
        {
            if (id == null || type == null)
            {
                return null;
            }

            // SNOMED_CT codes load through their own procedure and every other vocabulary goes
            // through the general one. The test uses type.Equals here, while GetInstanceX compares
            // CodeValue strings, so the two can pick differently if type equality is not by code
            // value.
            string sql = type.Equals(InteroperableTypeCode.SNOMED_CT) ? "InteroperableAllergen_LoadSNOMED" : "InteroperableAllergen_Load";

            // The factory reads the cache first and returns null when the procedure finds no row.
            return (InteroperableAllergen)AbstractInteropConcept.Factory.GetInstance(id, type, CACHE_KEY, _cache,
               sql, InteropType.InteroperableAllergen);
        }


        /// <summary>
        /// Gets an instance of the InteroperableAllergen class with the provided id and interoperable type code.
        /// </summary>
        /// <param name="id">The id of the Interoperable Allergen.</param>
        /// <param name="type">The type of the Interoperable Allergen.</param>
        /// <returns>An instance of the InteroperableAllergen.</returns>
        /// <exception cref="IDNotFoundException">Thrown if no object is found for the provided data.</exception>
        public static InteroperableAllergen GetInstanceX(string id, InteroperableTypeCode type)
        {
            if (id == null || type == null)
            {
                throw new IDNotFoundException("Object can not be NULL");
            }
            // The test compares code values, so any type object carrying the SNOMED_CT code value
            // takes the SNOMED load.
            string sql = type.CodeValue.Equals(InteroperableTypeCode.SNOMED_CT.CodeValue) ? "InteroperableAllergen_LoadSNOMED" : "InteroperableAllergen_Load";

            InteroperableAllergen ans = (InteroperableAllergen)AbstractInteropConcept.Factory.GetInstance(id, type, CACHE_KEY, _cache,
                sql, InteropType.InteroperableAllergen);

            if (ans == null)
            {
                // The message has the form key+typeID-id, for example "GALRITIX.INOPALRGN+<type
                // id>-<id>", so a failed lookup can be traced to both the vocabulary and the code.
                throw new IDNotFoundException(CACHE_KEY + "+" + type.ID.ID + "-" + id);
            }
            return ans;
        }

        /// <summary>
        /// Gets an instance of the InteroperableAllergen class with the provided id.
        /// </summary>
        /// <param name="id">The id of the Interoperable Allergen.</param>
        /// <returns>An instance of the InteroperableAllergen.</returns>
        /// <remarks>Used when called by DIDA.</remarks>
        public static InteroperableAllergen GetInstance(string id)
        {
            if (id == null)
            {
                return null;
            }

            // Without a type the lookup goes by id alone through the IDOnly procedure, and it may
            // still hit entries cached by the typed lookups under the same key.
            return (InteroperableAllergen)AbstractInteropConcept.Factory.GetInstance(id, CACHE_KEY, _cache,
                "InteroperableAllergen_Load_IDOnly", InteropType.InteroperableAllergen);
        }

        /// <summary>
        /// Gets an instance of the InteroperableAllergen class with the provided id.
        /// </summary>
        /// <param name="id">The id of the Interoperable Allergen.</param>
        /// <returns>An instance of the InteroperableAllergen.</returns>
        /// <remarks>Used when called by DIDA.</remarks>
        /// <exception cref="IDNotFoundException">Thrown if no object is found for the provided data.</exception>
        public static InteroperableAllergen GetInstanceX(string id)
        {
            if (id == null)
            {
                throw new IDNotFoundException("Object can not be NULL");
            }

            InteroperableAllergen ans = (InteroperableAllergen)AbstractInteropConcept.Factory.GetInstance(id, CACHE_KEY, _cache,
                    "InteroperableAllergen_Load_IDOnly", InteropType.InteroperableAllergen);

               if (ans == null)
                {
                    // No type is known here, so the message puts UNKNOWN_TYPE where the type id
                    // would go.
                    throw new IDNotFoundException(CACHE_KEY+"+UNKNOWN_TYPE-"+id);
                } 
                return ans;
        }

        /// <summary>
        /// Get the preferred Screen Allergen for this object.
        /// </summary>
        /// <returns>A single non-inactive preferred <see cref="ScreenAllergen"/> for this concept, or <c>null</c> if one can not be found.</returns>
        public ScreenAllergen GetPreferredScreenAllergen()
        {
            IUnivIDObject screenable;
            // Can't really do this in a good way and still have a consistent API.........
            foreach (InteropLinkedUnivIDData linked in UnivIDData)
            {
                // Only a preferred link that is still active counts. The first one that resolves
                // to a screenable allergen wins, and any others are skipped.
                if (linked.IsPreferred && linked.LinkInactiveDate == null)
                {
                    // GetInstanceX is used here, so a preferred link whose id does not resolve
                    // throws instead of being passed over.
                    screenable = CodeDescription.GetInstanceX(linked.UnivID);

                    if (screenable is IScreenableAllergen)
                    {
                        // A preferred link that is not an allergen is passed over, and the loop
                        // goes on to the next one.
                        return ScreenAllergen.GetInstanceX((IScreenableAllergen)screenable);
                    }
                }
            }
            // This is reached when no link is preferred, active and an allergen.
            return null;

        }

        /// <summary>
        /// Get all Screen Allergens for this object.
        /// </summary>
        /// <returns>An array of zero or more <see cref="ScreenAllergen"/> for this concept.</returns>
        public ScreenAllergen[] GetAllScreenAllergens(bool includeInactiveLinks = false)
        {
            List<ScreenAllergen> ans = new List<ScreenAllergen>();
            IUnivIDObject screenable;

            foreach (InteropLinkedUnivIDData linked in this.UnivIDData)
            {
                // Unlike the preferred lookup, this uses the non-throwing GetInstance. A link that
                // does not resolve comes back null, fails the type test and is silently skipped.
                screenable = CodeDescription.GetInstance(linked.UnivID);

                if (screenable is IScreenableAllergen)
                {
                    // With includeInactiveLinks set, links carrying an inactive date are kept too.
                    // Otherwise only links with no inactive date are kept.
                    if (includeInactiveLinks)
                    {
                        ans.Add(ScreenAllergen.GetInstanceX((IScreenableAllergen)screenable));
                    }
                    else
                    {
                        if (linked.LinkInactiveDate == null)
                        {
                            ans.Add(ScreenAllergen.GetInstanceX((IScreenableAllergen)screenable));
                        }
                    }
                }
            }
            return ans.ToArray();
        }

        /// <summary>
        /// Searches the appropriate search column for (where &lt;search column&gt; = text)
        /// for the Interoperable Allergen class.
        /// </summary>
        /// <param name="text">The text to search for.</param>
        /// <returns>An array of InteroperableAllergen matching the criteria, or an empty array if none are found.</returns>
        public static InteroperableAllergen[] SearchEquals(SearchableText text)
        {
            // "=" against the plain text is an exact match. The other text searches pass "like"
            // with a '%' pattern built by SearchableText.
            List<IInteroperableConcept> concepts =
                processSearchResults(new DataConnectionSQLParameter("par1", DbType.String, text.ToString()), "=",
                "InteroperableAllergen_Search", InteropType.InteroperableAllergen, CACHE_KEY, _cache);
            return convertToConcreteType(concepts);
        }

        /// <summary>
        /// Searches the appropriate search column for (where &lt;search column&gt; contains text)
        /// for the Interoperable Allergen class.
        /// </summary>
        /// <param name="text">The text to search for.</param>
        /// <returns>An array of InteroperableAllergen matching the criteria, or an empty array if none are found.</returns>
        public static InteroperableAllergen[] SearchContains(SearchableText text)
        {
            // ContainsSql('%') builds the wildcard pattern, and the operator passed has to be
            // "like" for that wildcard to take effect.
            List<IInteroperableConcept> concepts =
                processSearchResults(new DataConnectionSQLParameter("par1", DbType.String, text.ContainsSql('%')), "like",
                "InteroperableAllergen_Search", InteropType.InteroperableAllergen, CACHE_KEY, _cache); ;

            return convertToConcreteType(concepts);

        }

        /// <summary>
        /// Searches the appropriate search column for (where &lt;search column&gt; starts with text)
        /// for the Interoperable Allergen class.
        /// </summary>
        /// <param name="text">The text to search for.</param>
        /// <returns>An array of InteroperableAllergen matching the criteria, or an empty array if none are found.</returns>
        public static InteroperableAllergen[] SearchStartsWith(SearchableText text)
        {
            List<IInteroperableConcept> concepts =
                processSearchResults(new DataConnectionSQLParameter("par1", DbType.String, text.StartsWithSql('%')), "like",
                "InteroperableAllergen_Search", InteropType.InteroperableAllergen, CACHE_KEY, _cache); ;

            return convertToConcreteType(concepts);
        }

        /// <summary>
        /// Searches the appropriate search column exhaustively for the provided text
        /// for the Interoperable Allergen class.
        /// </summary>
        /// <param name="text">The text to search for.</param>
        /// <returns>An array of InteroperableAllergen matching the criteria, or an empty array if none are found.</returns>
        public static InteroperableAllergen[] SearchExhaustive(SearchableText text)
        {
            List<IInteroperableConcept> concepts =
                processSearchResultsExhaustive(text, "InteroperableAllergen_Search_Exhaustive", "a.desc_search", InteropType.InteroperableAllergen,
                CACHE_KEY, _cache); ;

            return convertToConcreteType(concepts);
        }

        /// <summary>
        /// Searches the appropriate search column for (where &lt;search column&gt; = Metaphone)
        /// for the Interoperable Allergen class.
        /// </summary>
        /// <param name="text">The Metaphone to search for.</param>
        /// <returns>An array of InteroperableAllergen matching the criteria, or an empty array if none are found.</returns>
        public static InteroperableAllergen[] SearchEqualsMetaphone(Metaphone text)
        {
            // The phonetic searches use their own procedure and take a Metaphone key instead of
            // the display text.
            List<IInteroperableConcept> concepts =
                processSearchResults(new DataConnectionSQLParameter("par1", DbType.String, text.ToString()), "=",
                "InteroperableAllergen_SearchPhonetic", InteropType.InteroperableAllergen, CACHE_KEY, _cache); ;

            return convertToConcreteType(concepts);
        }

        /// <summary>
        /// Searches the appropriate search column for (where &lt;search column&gt; contains Metaphone)
        /// for the Interoperable Allergen class.
        /// </summary>
        /// <param name="text">The Metaphone to search for.</param>
        /// <returns>An array of InteroperableAllergen matching the criteria, or an empty array if none are found.</returns>
        public static InteroperableAllergen[] SearchContainsMetaphone(Metaphone text)
        {
            List<IInteroperableConcept> concepts =
                processSearchResults(new DataConnectionSQLParameter("par1", DbType.String, text.ContainsSql('%')), "like",
                "InteroperableAllergen_SearchPhonetic", InteropType.InteroperableAllergen, CACHE_KEY, _cache); ;
            return convertToConcreteType(concepts);

        }

        /// <summary>
        /// Searches the appropriate search column for (where &lt;search column&gt; starts with Metaphone)
        /// for the Interoperable Allergen class.
        /// </summary>
        /// <param name="text">The Metaphone to search for.</param>
        /// <returns>An array of InteroperableAllergen matching the criteria, or an empty array if none are found.</returns>
        public static InteroperableAllergen[] SearchStartsWithMetaphone(Metaphone text)
        {
            List<IInteroperableConcept> concepts =
                processSearchResults(new DataConnectionSQLParameter("par1", DbType.String, text.StartsWithSql('%')), "like",
                "InteroperableAllergen_SearchPhonetic", InteropType.InteroperableAllergen, CACHE_KEY, _cache); ;

            return convertToConcreteType(concepts);
        }

        /// <summary>
        /// Searches the appropriate search column for (where &lt;search column&gt; starts with or ends with Metaphone)
        /// for the Interoperable Allergen class.
        /// </summary>
        /// <param name="text">The Metaphone to search for.</param>
        /// <returns>An array of InteroperableAllergen matching the criteria, or an empty array if none are found.</returns>
        public static InteroperableAllergen[] SearchExhaustiveMetaphone(Metaphone text)
        {
            List<IInteroperableConcept> concepts =
                processSearchResultsExhaustiveMetaphone(text, "InteroperableAllergen_PhoneticSearchExhaustive", "a.alt_desc_search",
                InteropType.InteroperableAllergen, CACHE_KEY, _cache); ;

            return convertToConcreteType(concepts);

        }

        private static InteroperableAllergen[] convertToConcreteType(List<IInteroperableConcept> concepts)
        {
            // The array is sized from the list, so an empty result gives an empty array, never
            // null. CopyTo throws if any element is not an InteroperableAllergen.
            InteroperableAllergen[] ans = new InteroperableAllergen[concepts.Count];
            concepts.CopyTo(ans);
            return ans;
        }
    }
}
