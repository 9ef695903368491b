using System;
using System.Collections.Generic;
using System.Data;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Screening;

namespace BrimeDex.DIF4.Core.Interoperability
{
    /// <summary>
    /// Concrete Interoperable Condition.
    /// </summary>
    [Serializable]
    public sealed class InteroperableCondition : AbstractInteropConcept
    {

        /// <summary>
        /// The cache key for the Interoperable Condition. required by the factory static constructor.
        /// </summary>
        /// <value>"GALRITIX.INOPCOND"</value>
        public new const string CACHE_KEY = "GALRITIX.INOPCOND";

        /// <summary>
        /// The cache object for the Interoperable Condition. required by the factory static constructor.
        /// </summary>
        /// <value>A new instance of <see cref="GALRITIXObjectCache"/>.</value>
        private static Cache _cache;

        /// <summary>
        /// Static constructor for the Interoperable Condition class.
        /// </summary>
        static InteroperableCondition()
        {
            // This instance and CACHE_KEY go to the factory as a pair, so lookups and searches for
            // this type share one cache.
            _cache = new GALRITIXObjectCache(UnivIDDomain.GALRITIX);
            Cache.Register(CACHE_KEY, _cache);
        }

        /// <summary>
        /// Construct a new InteroperableCondition object using the provided data row.
        /// </summary>
        /// <param name="row">A <see cref="DataRow"/> containing the required data.</param>
        internal InteroperableCondition(DataRow row)
            : base(row)
        {
        }


        //In some cases you may want to pass a condition snomed code directly to this method so you don't have extract the
        //the right information from it to call the appropriate GetInstance method.
        /// <summary>
        /// Gets an instance of the InteroperableCondition class with the provided <see cref="SNOMEDAllergenCode"/>
        /// </summary>
        /// <param name="code">The condition code for which this instance is being created.</param>
        /// <returns>An instance of the InteroperableCondition</returns>
        public static InteroperableCondition GetInstance(SNOMEDAllergenCode code)
        {
            // This class accepts only Reaction value-set codes, the opposite of
            // InteroperableAllergen. Any other value set gives null.
            if (code == null)
            {
                return null;
            }
            else if (!code.ValueSet.Equals(InteroperableTypeClassification.SNOMED_Reaction))
            {
                return null;
            }
            return GetInstance(code.ID, code.TypeCode);
        }

        //In some cases you may want to pass a condition snomed code directly to this method so you don't have extract the
        //the right information from it to call the appropriate GetInstance method.
        /// <summary>
        /// Gets an instance of the InteroperableCondition class with the provided <see cref="SNOMEDAllergenCode"/>
        /// </summary>
        /// <param name="code">The condition code for which this instance is being created.</param>
        /// <returns>An instance of the InteroperableCondition</returns>
        /// <exception cref="IDNotFoundException">Thrown if no object is found for the provided data.</exception>
        public static InteroperableCondition GetInstanceX(SNOMEDAllergenCode code)
        {

            // A null code throws IDNotFoundException. A code outside the Reaction value set throws
            // InvalidOperationException.
            if (code == null)
            {
                throw new IDNotFoundException("Object can not be NULL");
            }
            else if (!code.ValueSet.Equals(InteroperableTypeClassification.SNOMED_Reaction))
            {
                throw new InvalidOperationException("Only SNOMED codes belonging to the 'Reaction' value set are valid in this context");
            }
            return GetInstanceX(code.ID, code.TypeCode);
        }


        /// <summary>
        /// Gets an instance of the InteroperableCondition class with the provided id and interoperable type code.
        /// </summary>
        /// <param name="id">The id of the Interoperable Condition.</param>
        /// <param name="type">The type of the Interoperable Condition.</param>
        /// <returns>An instance of the InteroperableCondition.</returns>
        public static InteroperableCondition GetInstance(string id, InteroperableTypeCode type)
        {
            // There is only one load procedure, whatever the vocabulary type; there is no
            // SNOMED-specific branch here.
            if (id == null || type == null)
            {
                return null;
            }

            // The factory returns null when no row matches, and that null passes straight back to
            // the caller.
            return (InteroperableCondition)AbstractInteropConcept.Factory.GetInstance(id, type, InteroperableCondition.CACHE_KEY, _cache,
                "InteroperableCondition_Load", InteropType.InteroperableCondition);
        }

          


        /// <summary>
        /// Gets an instance of the InteroperableCondition class with the provided id and interoperable type code.
        /// </summary>
        /// <param name="id">The id of the Interoperable Condition.</param>
        /// <param name="type">The type of the Interoperable Condition.</param>
        /// <returns>An instance of the InteroperableCondition.</returns>
        /// <exception cref="IDNotFoundException">Thrown if no object is found for the provided criteria.</exception>
        public static InteroperableCondition GetInstanceX(string id, InteroperableTypeCode type)
        {
            if (id == null || type == null)
            {
                throw new IDNotFoundException("Object can not be NULL");
            }

            

            InteroperableCondition ans = (InteroperableCondition)AbstractInteropConcept.Factory.GetInstance(id, type, InteroperableCondition.CACHE_KEY, _cache,
                "InteroperableCondition_Load", InteropType.InteroperableCondition);

            if (ans == null)
            {
                // The message has the form key+typeID-id, so the vocabulary shows up in a failed
                // lookup.
                throw new IDNotFoundException(InteroperableCondition.CACHE_KEY + "+"+type.ID.ID+"-" + id);
            }

            return ans;
        }


        /// <summary>
        /// Get the preferred Medical Condition for this object.
        /// </summary>
        /// <returns>The first linked <see cref="MedicalCondition"/> for this concept, or <c>null</c> if one can not be found.</returns>
        public MedicalCondition GetPreferredMedicalCondition()
        {
            IUnivIDObject screenable;
           
            foreach (InteropLinkedUnivIDData linked in this.UnivIDData)
            {
                // The id is prefixed with "07-" before the lookup, so the resolved object has that
                // prefix where the raw link id does not.
                screenable = CodeDescription.GetInstance(linked.UnivID.UnivIDType, "07-" + linked.UnivID.ID);

                // The first link that resolves to a screenable condition is returned. Preference
                // and inactive dates are never checked, unlike the allergen and drug lookups.
                if (screenable is IScreenableCondition)
                {
                    // The cast assumes that every IScreenableCondition here is a MedicalCondition,
                    // and it throws InvalidCastException if one is not.
                    return (MedicalCondition)screenable;
                }
            }
            return null;
           
        }

        /// <summary>
        /// Searches the appropriate search column for (where &lt;search column&gt; = text)
        /// for the Interoperable Condition class.
        /// </summary>
        /// <param name="text">The text to search for.</param>
        /// <returns>An array of <see cref="InteroperableCondition"/> matching the criteria.</returns>
        /// <exception cref="DataAccessException">Thrown if there was an error loading the data</exception>
        public static InteroperableCondition[] SearchEquals(SearchableText text)
        {
            // "=" gives an exact match. The like-searches below depend on the '%' wildcards that
            // ContainsSql and StartsWithSql add.
            List<IInteroperableConcept> concepts =
                processSearchResults(new DataConnectionSQLParameter("par1", DbType.String, text.ToString()), "=",
                "InteroperableCondition_Search", InteropType.InteroperableCondition, CACHE_KEY, _cache);
            return convertToConcreteType(concepts);
        }

        /// <summary>
        /// Searches the appropriate search column for (where &lt;search column&gt; contains text)
        /// for the Interoperable Condition class.
        /// </summary>
        /// <param name="text">The text to search for.</param>
        /// <returns>An array of <see cref="InteroperableCondition"/> matching the criteria.</returns>
        /// <exception cref="DataAccessException">Thrown if there was an error loading the data</exception>
        public static InteroperableCondition[] SearchContains(SearchableText text)
        {
            List<IInteroperableConcept> concepts =
                processSearchResults(new DataConnectionSQLParameter("par1", DbType.String, text.ContainsSql('%')), "like",
                "InteroperableCondition_Search", InteropType.InteroperableCondition, CACHE_KEY, _cache); ;

            return convertToConcreteType(concepts);

        }

        /// <summary>
        /// Searches the appropriate search column for (where &lt;search column&gt; starts with text)
        /// for the Interoperable Condition class.
        /// </summary>
        /// <param name="text">The text to search for.</param>
        /// <returns>An array of <see cref="InteroperableCondition"/> matching the criteria.</returns>
        /// <exception cref="DataAccessException">Thrown if there was an error loading the data</exception>
        public static InteroperableCondition[] SearchStartsWith(SearchableText text)
        {
            List<IInteroperableConcept> concepts =
                processSearchResults(new DataConnectionSQLParameter("par1", DbType.String, text.StartsWithSql('%')), "like",
                "InteroperableCondition_Search", InteropType.InteroperableCondition, CACHE_KEY, _cache); ;

            return convertToConcreteType(concepts);
        }

        /// <summary>
        /// Searches the appropriate search column exhaustively for the provided text
        /// for the Interoperable Condition class.
        /// </summary>
        /// <param name="text">The text to search for.</param>
        /// <returns>An array of <see cref="InteroperableCondition"/> matching the criteria.</returns>
        /// <exception cref="DataAccessException">Thrown if there was an error loading the data</exception>
        public static InteroperableCondition[] SearchExhaustive(SearchableText text)
        {
            List<IInteroperableConcept> concepts =
                processSearchResultsExhaustive(text, "InteroperableCondition_Search_Exhaustive", "b.term_search", InteropType.InteroperableCondition,
                CACHE_KEY, _cache); ;

            return convertToConcreteType(concepts);
        }

        /// <summary>
        /// Searches the appropriate search column for (where &lt;search column&gt; = Metaphone)
        /// for the Interoperable Condition class.
        /// </summary>
        /// <param name="text">The Metaphone to search for.</param>
        /// <returns>An array of <see cref="InteroperableCondition"/> matching the criteria.</returns>
        /// <exception cref="DataAccessException">Thrown if there was an error loading the data</exception>
        public static InteroperableCondition[] SearchEqualsMetaphone(Metaphone text)
        {
            List<IInteroperableConcept> concepts =
                processSearchResults(new DataConnectionSQLParameter("par1", DbType.String, text.ToString()), "=",
                "InteroperableCondition_SearchPhonetic", InteropType.InteroperableCondition, CACHE_KEY, _cache); ;

            return convertToConcreteType(concepts);
        }

        /// <summary>
        /// Searches the appropriate search column for (where &lt;search column&gt; contains Metaphone)
        /// for the Interoperable Condition class.
        /// </summary>
        /// <param name="text">The Metaphone to search for.</param>
        /// <returns>An array of <see cref="InteroperableCondition"/> matching the criteria.</returns>
        /// <exception cref="DataAccessException">Thrown if there was an error loading the data</exception>
        public static InteroperableCondition[] SearchContainsMetaphone(Metaphone text)
        {
            List<IInteroperableConcept> concepts =
                processSearchResults(new DataConnectionSQLParameter("par1", DbType.String, text.ContainsSql('%')), "like",
                "InteroperableCondition_SearchPhonetic", InteropType.InteroperableCondition, CACHE_KEY, _cache); ;
            return convertToConcreteType(concepts);

        }

        /// <summary>
        /// Searches the appropriate search column for (where &lt;search column&gt; starts with Metaphone)
        /// for the Interoperable Condition class.
        /// </summary>
        /// <param name="text">The Metaphone to search for.</param>
        /// <returns>An array of <see cref="InteroperableCondition"/> matching the criteria.</returns>
        /// <exception cref="DataAccessException">Thrown if there was an error loading the data</exception>
        public static InteroperableCondition[] SearchStartsWithMetaphone(Metaphone text)
        {
            List<IInteroperableConcept> concepts =
                processSearchResults(new DataConnectionSQLParameter("par1", DbType.String, text.StartsWithSql('%')), "like",
                "InteroperableCondition_SearchPhonetic", InteropType.InteroperableCondition, CACHE_KEY, _cache); ;

            return convertToConcreteType(concepts);
        }

        /// <summary>
        /// Searches the appropriate search column for (where &lt;search column&gt; starts with or ends with Metaphone)
        /// for the Interoperable Condition class.
        /// </summary>
        /// <param name="text">The Metaphone to search for.</param>
        /// <returns>An array of <see cref="InteroperableCondition"/> matching the criteria.</returns>
        /// <exception cref="DataAccessException">Thrown if there was an error loading the data</exception>
        public static InteroperableCondition[] SearchExhaustiveMetaphone(Metaphone text)
        {
            List<IInteroperableConcept> concepts =
                processSearchResultsExhaustiveMetaphone(text, "InteroperableCondition_SearchPhoneticExhaustive", "b.alt_term_search",
                InteropType.InteroperableCondition, CACHE_KEY, _cache); ;

            return convertToConcreteType(concepts);

        }

        /// <summary>
        /// Convert the provided Concepts to a InteroperableCondition[]
        /// </summary>
        /// <param name="concepts">Concepts to convert to a InteroperableCondition[]</param>
        /// <returns>InteroperableCondition[] containing the contents of the provided concepts.</returns>
        private static InteroperableCondition[] convertToConcreteType(List<IInteroperableConcept> concepts)
        {
            // An empty result list gives a zero-length array. Any element that is not an
            // InteroperableCondition makes CopyTo throw.
            InteroperableCondition[] ans = new InteroperableCondition[concepts.Count];
            concepts.CopyTo(ans);
            return ans;
        }
    }
}
