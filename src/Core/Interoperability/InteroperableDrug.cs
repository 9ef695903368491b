using System;
using System.Collections.Generic;
using System.Data;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Screening;

namespace BrimeDex.DIF4.Core.Interoperability
{
    /// <summary>
    /// Concrete Interoperable Drug.
    /// </summary>
    [Serializable]
    public sealed class InteroperableDrug : AbstractInteropConcept
    {

        /// <summary>
        /// The cache key for the Interoperable Drug. required by the factory static constructor.
        /// </summary>
        /// <value>"GALRITIX.INOPDRUG"</value>
        public new const string CACHE_KEY = "GALRITIX.INOPDRUG";

        /// <summary>
        /// The cache object for the Interoperable Drug. required by the factory static constructor.
        /// </summary>
        /// <value>A new instance of <see cref="GALRITIXObjectCache"/>.</value>
        private static Cache _cache;

        //the list of unscreened RxCui (from interop_link_univ_id_data) for the drug
        private volatile System.Collections.Generic.List<UnscreenedRxCUI> _unscreenedRxCUI = new System.Collections.Generic.List<UnscreenedRxCUI>();
        /// <summary>
        /// The flag is volatile so that the unlocked first check sees a load another thread has
        /// already finished.
        /// </summary>
        private volatile bool _unscreenedRxCUILoaded = false;
        /// <summary>
        /// Each drug has its own lock, so loading unscreened RxCUIs for one drug never blocks
        /// another.
        /// </summary>
        private Object locker = new Object();

        /// <summary>
        /// Static constructor for the Interoperable Drug class.
        /// </summary>
        static InteroperableDrug()
        {
            // This instance is handed to the factory together with CACHE_KEY, so every drug lookup
            // and search reads and fills this one cache.
            _cache = new GALRITIXObjectCache(UnivIDDomain.GALRITIX);
            Cache.Register(CACHE_KEY, _cache);
        }

        /// <summary>
        /// Construct a new InteroperableDrug object using the provided data row.
        /// </summary>
        /// <param name="row">A <see cref="DataRow"/> containing the required data.</param>
        internal InteroperableDrug(DataRow row)
            : base(row)
        {
        }

        /// <summary>
        /// Gets an instance of the InteroperableDrug class with the provided External Vocabulary. 
        /// </summary>
        /// <param name="extVocab">The <see cref="ExternalVocabularyGALRITIXAssociated"/> object containing the External Vocabulary of the InteroperableDrug.</param>
        /// <returns>An instance of the InteroperableDrug.</returns>
        public static InteroperableDrug GetInstance(ExternalVocabularyGALRITIXAssociated extVocab)
        {
            if (extVocab != null)
            {
                // The vocabulary's code value is turned into a type code so that the typed
                // overload can do the lookup.
                return GetInstance(extVocab.ID.ID, InteroperableTypeCode.GetInstance(extVocab.VocabularyType.CodeValue));
            }
            return null;
        }

        /// <summary>
        /// Gets an instance of the InteroperableDrug class with the provided External Vocabulary. 
        /// </summary>
        /// <param name="extVocab">The <see cref="ExternalVocabularyGALRITIXAssociated"/> object containing the External Vocabulary of the InteroperableDrug.</param>
        /// <returns>An instance of the InteroperableDrug.</returns>
        /// <exception cref="IDNotFoundException">Thrown if no object is found for the provided criteria.</exception>
        public static InteroperableDrug GetInstanceX(ExternalVocabularyGALRITIXAssociated extVocab)
        {
            if (extVocab == null)
            {
                // A null vocabulary throws IDNotFoundException, the same as an id that is not
                // found.
                throw new IDNotFoundException("Object can not be NULL");
            }
            return GetInstanceX(extVocab.ID.ID, InteroperableTypeCode.GetInstance(extVocab.VocabularyType.CodeValue));
        }

        /// <summary>
        /// Gets an instance of the InteroperableDrug class with the provided id and interoperable type code.
        /// </summary>
        /// <param name="id">The id of the Interoperable Drug.</param>
        /// <param name="type">The type of the Interoperable Drug.</param>
        /// <returns>An instance of the InteroperableDrug.</returns>
        public static InteroperableDrug GetInstance(string id, InteroperableTypeCode type)
        {
            if (id == null || type == null)
            {
                return null;
            }

            // Drugs load through a single procedure for every vocabulary type, and the call
            // returns null when nothing matches.
            return (InteroperableDrug)AbstractInteropConcept.Factory.GetInstance(id, type, CACHE_KEY, _cache, "InteroperableDrug_Load", InteropType.InteroperableDrug);
        }

       

        /// <summary>
        /// Gets an instance of the InteroperableDrug class with the provided id and interoperable type code.
        /// </summary>
        /// <param name="id">The id of the Interoperable Drug.</param>
        /// <param name="type">The type of the Interoperable Drug.</param>
        /// <returns>An instance of the InteroperableDrug.</returns>
        /// <exception cref="IDNotFoundException">Thrown if no object is found for the provided criteria.</exception>
        public static InteroperableDrug GetInstanceX(string id, InteroperableTypeCode type)
        {
            if (id == null || type == null)
            {
                throw new IDNotFoundException("Object can not be NULL");
            }

            InteroperableDrug ans = (InteroperableDrug)AbstractInteropConcept.Factory.GetInstance(id, type, CACHE_KEY, _cache, "InteroperableDrug_Load", InteropType.InteroperableDrug);
            if (ans == null)
            {
                // The message has the form key+typeID-id, for example "GALRITIX.INOPDRUG+<type
                // id>-<id>".
                throw new IDNotFoundException(CACHE_KEY + "+" + type.ID.ID + "-" + id);
            }
            return ans;
        }


        /// <summary>
        /// Gets an instance of the InteroperableDrug class with the provided id.
        /// </summary>
        /// <param name="id">The id of the Interoperable Drug.</param>
        /// <returns>An instance of the InteroperableDrug.</returns>
        /// <remarks>Used when called by DIDA.</remarks>
        public static InteroperableDrug GetInstance(string id)
        {
            if (id == null)
            {
                return null;
            }

            // This lookup goes by id alone through the IDOnly procedure, and it shares the typed
            // lookups' cache key.
            return (InteroperableDrug)AbstractInteropConcept.Factory.GetInstance(id, CACHE_KEY, _cache,
                "InteroperableDrug_Load_IDOnly", InteropType.InteroperableDrug);
        }

        /// <summary>
        /// Gets an instance of the InteroperableDrug class with the provided id.
        /// </summary>
        /// <param name="id">The id of the Interoperable Drug.</param>
        /// <returns>An instance of the InteroperableDrug.</returns>
        /// <remarks>Used when called by DIDA.</remarks>
        /// <exception cref="IDNotFoundException">Thrown if no object is found for the provided data.</exception>
        public static InteroperableDrug GetInstanceX(string id)
        {
            if (id == null)
            {
                throw new IDNotFoundException("Object can not be NULL");
            }

            InteroperableDrug ans = (InteroperableDrug)AbstractInteropConcept.Factory.GetInstance(id, CACHE_KEY, _cache,
                    "InteroperableDrug_Load_IDOnly", InteropType.InteroperableDrug);

            if (ans == null)
            {
                // There is no type here, so the message uses UNKNOWN_TYPE where the type id would
                // go.
                throw new IDNotFoundException(CACHE_KEY+"+UNKNOWN_TYPE-"+id);
            }
            return ans;
        }    

        

        /// <summary>
        /// Get the preferred Dispensable Drug for this object.
        /// </summary>
        /// <returns>A single non-inactive preferred <see cref="DispensableDrug"/>DispensableDrug for this concept, or <c>null</c> if one can not be found.</returns>
        public DispensableDrug GetPreferredDispensableDrug()
        {

            DispensableDrug ans = null;


            // This reads the _unividData field directly, not the UnivIDData property that the
            // other methods use.
            foreach (InteropLinkedUnivIDData linked in this._unividData)
            {
                // Only a link that is preferred, still active and of the dispensable-drug univ id
                // type is taken, and the first match ends the loop.
                if (linked.IsPreferred && linked.UnivID.UnivIDType.Equals(DispensableDrug.UnividType)
                   && linked.LinkInactiveDate == null)
                {
                    // The cast assumes that an id of that type always resolves to a
                    // DispensableDrug. A lookup that returns null gives a null result here.
                    ans = (DispensableDrug)CodeDescription.GetInstance(linked.UnivID);
                    break;
                }
            }
            return ans;
        }

        /// <summary>
        /// Get the preferred Dispensable Generic for this object.
        /// </summary>
        /// <returns>A single non-inactive preferred <see cref="DispensableGeneric"/> for this concept, or <c>null</c> if one can not be found.</returns>
        public DispensableGeneric GetPreferredDispensableGeneric()
        {
            DispensableGeneric ans = null;


            foreach (InteropLinkedUnivIDData linked in this._unividData)
            {
                // This follows the same rule as the preferred dispensable drug, but filters on the
                // DispensableGeneric univ id type.
                if (linked.IsPreferred && linked.UnivID.UnivIDType.Equals(DispensableGeneric.UnividType)
                   && linked.LinkInactiveDate == null)
                {
                    ans = (DispensableGeneric)CodeDescription.GetInstance(linked.UnivID);
                    break;
                }
            }
            return ans;
        }

        /// <summary>
        /// Get all Screen Drugs that this Interoperable concept could resolve to.
        /// </summary>
        /// <param name="includeInactiveLinks">Flag to indicate wether to include inactive links.</param>
        /// <returns>An array of Screen drugs.</returns>
        /// <remarks>
        /// Load screen drugs via a batch query.
        /// </remarks>
        public ScreenDrug[] GetAllScreenDrugs(bool includeInactiveLinks = false)
        {
            List<IScreenableDrug> screenables = new List<IScreenableDrug>();
            string uniividStr;
            List<string> uniivids = new List<string>(); 
            foreach (InteropLinkedUnivIDData link in this.UnivIDData)
            {
                // An active link is always included, and an inactive one only when
                // includeInactiveLinks is set.
                if (link.LinkInactiveDate == null || includeInactiveLinks)
                {
                    uniividStr = link.UnivID.ToString();
                    uniivids.Add(uniividStr);
                }
            }

            // All the ids are loaded in one batch call rather than one lookup per link, and the
            // result is then filtered by type.
            IFDBDrugConcept[] fdbdrugconcepts = GALRITIXDrugConceptBase.GetInstance(uniivids.ToArray());

            foreach (IFDBDrugConcept concept in fdbdrugconcepts)
            {
                
                // Concepts that are not screenable drugs are dropped, so the result can be shorter
                // than the list of links.
                if (concept is IScreenableDrug)
                {
                        screenables.Add((IScreenableDrug)concept);
                }
            }

            return ScreenDrug.GetInstanceX(screenables.ToArray(), false);

        }


        /// <summary>
        /// Get all Screen Allergens that this Interoperable concept has (ingredients)
        /// </summary>
        /// <param name="includeInactiveLinks">Wether to include inactive links.</param>
        /// <returns>Array of <see cref="ScreenAllergen"/> or empty array if no allergens are available.</returns>
        public ScreenAllergen[] GetAllScreenAllergens(bool includeInactiveLinks = false)
        {
            
            List<ScreenAllergen> ans = new List<ScreenAllergen>();
            IUnivIDObject screenable;

            foreach (InteropLinkedUnivIDData link in this.UnivIDData)
            {
                // A link that does not resolve comes back null from the non-throwing GetInstance,
                // fails the type test and is skipped.
                screenable = CodeDescription.GetInstance(link.UnivID);

                if (screenable is IScreenableAllergen)
                {
                    // Inactive links are kept only when includeInactiveLinks is set. Otherwise a
                    // link must have no inactive date.
                    if (includeInactiveLinks)
                    {
                        ans.Add(ScreenAllergen.GetInstanceX((IScreenableAllergen)screenable));
                    }
                    else
                    {
                        if (link.LinkInactiveDate == null)
                        {
                            ans.Add(ScreenAllergen.GetInstanceX((IScreenableAllergen)screenable));
                        }
                    }

                }
            }

            return ans.ToArray();
        }

        // public property to tell whether it is a partial interoperable concept or not
        /// <summary>
        /// Determine if this concept is potentially partial.
        /// </summary>
        /// <remarks>
        /// This value will not include inactive links and should only be used by screening. It does not necessary indicate that there is a at least one  
        /// partial link on this concept.
        /// </remarks>
        public bool IsPartial
        {
            get
            {
                // Any one active partial link makes the whole concept count as partial.
                foreach (InteropLinkedUnivIDData linked in this.UnivIDData)
                {
                    if (linked.IsPartial && linked.LinkInactiveDate == null)
                    {
                        return true;
                    }
                }
                return false;
            }
        }


        /// <summary>
        /// Returns the array of unscreened RxCUI for this drug.
        /// </summary>
        /// <returns>Array of <see cref="UnscreenedRxCUI"/> which contains all unscreened RxCUI for this driug or empty array if none is available.</returns>
        public UnscreenedRxCUI[] GetUnscreenedRxCUIs()
        {
            // This is double-checked locking. The unlocked check skips the lock once the load is
            // done, and the second check stops two threads that both waited on the lock from
            // loading the rows twice.
            if (!_unscreenedRxCUILoaded)
            {
                lock (locker)
                {
                    if (!_unscreenedRxCUILoaded)
                    {

                        // The drug's own ID is the only parameter the procedure gets.
                        DataConnectionSQLParameter param1 = new DataConnectionSQLParameter("par1", DbType.String, this.ID);
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("Interop_UnscreenedRxCUILoad",
                            param1))
                        {
                            foreach (DataRow row in dt.Rows)
                            {
                                _unscreenedRxCUI.Add(new UnscreenedRxCUI(Utils.GetString(row, 0), Utils.GetString(row, 1), Utils.GetString(row, 2)));
                            }
                        }
                        // The flag is set only after every row has been added, so a reader that
                        // sees true gets the full list. If the query throws, the flag stays false,
                        // rows already added stay in the list, and the next call runs the load
                        // again and adds to them.
                        _unscreenedRxCUILoaded = true;
                    }
                }
            }
            // ToArray hands back a fresh array, so callers cannot change the cached list through
            // it.
            return _unscreenedRxCUI.ToArray();
        }
          

        /// <summary>
        /// Searches the appropriate search column for (where &lt;search column&gt; = text)
        /// for the Interoperable Drug class.
        /// </summary>
        /// <param name="text">The text to search for.</param>
        /// <returns>An array of InteroperableDrug matching the criteria, or an empty array if none are found.</returns>
        public static InteroperableDrug[] SearchEquals(SearchableText text)
        {
            // "=" gives an exact match. The contains and starts-with forms use "like" with '%'
            // patterns.
            List<IInteroperableConcept> concepts =
                processSearchResults(new DataConnectionSQLParameter("par1", DbType.String, text.ToString()), "=",
                "InteroperableDrug_Search", InteropType.InteroperableDrug, CACHE_KEY, _cache);
            return convertToConcreteType(concepts);
        }

        /// <summary>
        /// Searches the appropriate search column for (where &lt;search column&gt; contains text)
        /// for the Interoperable Drug class.
        /// </summary>
        /// <param name="text">The text to search for.</param>
        /// <returns>An array of InteroperableDrug matching the criteria, or an empty array if none are found.</returns>
        public static InteroperableDrug[] SearchContains(SearchableText text)
        {
            List<IInteroperableConcept> concepts =
                processSearchResults(new DataConnectionSQLParameter("par1", DbType.String, text.ContainsSql('%')), "like",
                "InteroperableDrug_Search", InteropType.InteroperableDrug, CACHE_KEY, _cache); ;

            return convertToConcreteType(concepts);

        }

        /// <summary>
        /// Searches the appropriate search column for (where &lt;search column&gt; starts with text)
        /// for the Interoperable Drug class.
        /// </summary>
        /// <param name="text">The text to search for.</param>
        /// <returns>An array of InteroperableDrug matching the criteria, or an empty array if none are found.</returns>
        public static InteroperableDrug[] SearchStartsWith(SearchableText text)
        {
            List<IInteroperableConcept> concepts =
                processSearchResults(new DataConnectionSQLParameter("par1", DbType.String, text.StartsWithSql('%')), "like",
                "InteroperableDrug_Search", InteropType.InteroperableDrug, CACHE_KEY, _cache); ;

            return convertToConcreteType(concepts);
        }

        /// <summary>
        /// Searches the appropriate search column exhaustively for the provided text
        /// for the Interoperable Drug class.
        /// </summary>
        /// <param name="text">The text to search for.</param>
        /// <returns>An array of InteroperableDrug matching the criteria, or an empty array if none are found.</returns>
        public static InteroperableDrug[] SearchExhaustive(SearchableText text)
        {
            List<IInteroperableConcept> concepts =
                processSearchResultsExhaustive(text, "InteroperableDrug_Search_Exhaustive", "a.desc_search", InteropType.InteroperableDrug,
                CACHE_KEY, _cache); ;

            return convertToConcreteType(concepts);
        }

        /// <summary>
        /// Searches the appropriate search column for (where &lt;search column&gt; = Metaphone)
        /// for the Interoperable Drug class.
        /// </summary>
        /// <param name="text">The Metaphone to search for.</param>
        /// <returns>An array of InteroperableDrug matching the criteria, or an empty array if none are found.</returns>
        public static InteroperableDrug[] SearchEqualsMetaphone(Metaphone text)
        {
            List<IInteroperableConcept> concepts =
                processSearchResults(new DataConnectionSQLParameter("par1", DbType.String, text.ToString()), "=",
                "InteroperableDrug_SearchPhonetic", InteropType.InteroperableDrug, CACHE_KEY, _cache); ;

            return convertToConcreteType(concepts);
        }

        /// <summary>
        /// Searches the appropriate search column for (where &lt;search column&gt; contains Metaphone)
        /// for the Interoperable Drug class.
        /// </summary>
        /// <param name="text">The Metaphone to search for.</param>
        /// <returns>An array of InteroperableDrug matching the criteria, or an empty array if none are found.</returns>
        public static InteroperableDrug[] SearchContainsMetaphone(Metaphone text)
        {
            List<IInteroperableConcept> concepts =
                 processSearchResults(new DataConnectionSQLParameter("par1", DbType.String, text.ContainsSql('%')), "like",
                 "InteroperableDrug_SearchPhonetic", InteropType.InteroperableDrug, CACHE_KEY, _cache); ;
            return convertToConcreteType(concepts);

        }

        /// <summary>
        /// Searches the appropriate search column for (where &lt;search column&gt; starts with Metaphone)
        /// for the Interoperable Drug class.
        /// </summary>
        /// <param name="text">The Metaphone to search for.</param>
        /// <returns>An array of InteroperableDrug matching the criteria, or an empty array if none are found.</returns>
        public static InteroperableDrug[] SearchStartsWithMetaphone(Metaphone text)
        {
            List<IInteroperableConcept> concepts =
                processSearchResults(new DataConnectionSQLParameter("par1", DbType.String, text.StartsWithSql('%')), "like",
                "InteroperableDrug_SearchPhonetic", InteropType.InteroperableDrug, CACHE_KEY, _cache); ;

            return convertToConcreteType(concepts);
        }

        /// <summary>
        /// Searches the appropriate search column for (where &lt;search column&gt; starts with or ends with Metaphone)
        /// for the Interoperable Drug class.
        /// </summary>
        /// <param name="text">The Metaphone to search for.</param>
        /// <returns>An array of InteroperableDrug matching the criteria, or an empty array if none are found.</returns>
        public static InteroperableDrug[] SearchExhaustiveMetaphone(Metaphone text)
        {
            List<IInteroperableConcept> concepts =
                processSearchResultsExhaustiveMetaphone(text, "InteroperableDrug_SearchPhoneticExhaustive", "a.alt_desc_search",
                InteropType.InteroperableDrug, CACHE_KEY, _cache); ;

            return convertToConcreteType(concepts);

        }

        /// <summary>
        /// Convert the provided Concepts to a InteroperableDrug[]
        /// </summary>
        /// <param name="concepts">Concepts to convert to a InteroperableDrug[]</param>
        /// <returns>InteroperableDrug[] containing the contents of the provided concepts.</returns>
        private static InteroperableDrug[] convertToConcreteType(List<IInteroperableConcept> concepts)
        {
            // No results give an empty array, never null. CopyTo throws if any element is not an
            // InteroperableDrug.
            InteroperableDrug[] ans = new InteroperableDrug[concepts.Count];
            concepts.CopyTo(ans);
            return ans;
        }
    }
}
