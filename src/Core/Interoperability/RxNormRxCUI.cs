using System;
using System.Collections.Generic;

using System.Data;

using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core.Interoperability
{
    /// <summary>
    ///  This is an RxNorm concept object identified by its RxCUI.  Items are loaded from
    /// persistent storage on demand and kept in the cache.
    /// </summary>
    [Serializable()]
    public class RxNormRxCUI
    {
        #region declarations
        private class Factory
        {

            #region Cache definition

            // Caching key to be used for accessing the cache for this type.
            internal const string CACHE_KEY = "GALRITIX.RXNORMRXCUI";
            internal const string HYPHEN = "-";

            public static ICache cache
            {
                get
                {
                    return GALRITIXObjectCache.GetCache(CACHE_KEY);
                }
            }

            static Factory()
            {
                GALRITIXObjectCache.Register(CACHE_KEY, new GALRITIXObjectCache(UnivIDDomain.GALRITIX));
            }


            #endregion  

            internal static RxNormRxCUI[] getInstance(string rxCUI)
            {
                string key = CACHE_KEY + "+" + rxCUI;
                List<RxNormRxCUI> items = cache.GetItem(key) as List<RxNormRxCUI>;

                // A cache hit returns a new array copied from the cached list, so changing the
                // returned array does not change the cache.
                if (items != null)
                    return items.ToArray();
                
                DataConnectionSQLParameter param1 = new DataConnectionSQLParameter("par1", DbType.String, rxCUI);

                using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("Interop_RxCUI_Load", param1))
                {
                    items = new List<RxNormRxCUI>(dt.Rows.Count);

                    foreach (DataRow row in dt.Rows)
                    {
                        items.Add(new RxNormRxCUI(row));
                    }

                    // The list is cached even when it is empty, so a miss is not queried again
                    // while the entry stays in the cache.
                    cache.Put(key, items);
                }
                return items.ToArray();
            }


            #region .. finders ..

            internal static RxNormRxCUI[] processSearchResults(SearchableText text, SearchMethod searchMethod)
            {
                List<RxNormRxCUI> items = new List<RxNormRxCUI>();

                // When the text is not meaningful, no query runs and an empty array is returned.
                if (text.IsMeaningful)
                {
                    string key = "";
                    string temp = "";
                    // If the method matches none of these branches, temp stays empty and the query
                    // template is formatted with an empty condition.
                    if (searchMethod.Equals(SearchMethod.TextEquals))
                        temp = "search_desc = '" + text.ToString().Replace("'", "''") + "'";

                    else if (searchMethod.Equals(SearchMethod.StartsWith))
                        temp = "search_desc like '" + text.StartsWithSql('%') + "'";

                    else if (searchMethod.Equals(SearchMethod.Contains))
                        temp = "search_desc like '" + text.ContainsSql('%') + "'";

                    else if (searchMethod.Equals(SearchMethod.Exhaustive))
                        temp = text.ExhaustiveSql('%', "search_desc");

                    string precompile = Utilities.GetSQLText("Interop_RxCUI_Search");

                    // The condition is inserted into the stored SQL text with string.Format, so
                    // the template must contain a {0} placeholder.
                    using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("Interop_RxCUI_Search", string.Format(precompile, temp)))
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            // Search results are cached as single objects under a "-" key. Lookups
                            // by RxCUI cache a list under a "+" key, so the two paths never share
                            // entries.
                            key = CACHE_KEY + HYPHEN + Utils.GetString(row, "rxn_term_id");
                            RxNormRxCUI row_item =  cache.GetItem(key) as RxNormRxCUI;

                            // 1:M's with RXCUI_2's and searching methods other than TextEquals can have duplicates in cache for rxCUI
                            // currently mostly from RXNCONSO.  If item is not in cache then it should be added.
                            if (row_item == null) // The item was not in the cache
                            {                                
                                row_item = new RxNormRxCUI(row);
                                // The first object cached for a term ID is kept. Later searches
                                // reuse it even if a different search row for that term ID would
                                // have built a different object.
                                cache.PutLazy(key, row_item);                                
                            }
                            // Every row is added, including rows whose term ID was already seen in
                            // this search. The result can therefore hold the same object more than
                            // once.
                            items.Add(row_item);
                            // It was in the cache but that's okay because the item in cache may be stale compared to the results of this method
                            // t.g., a prior 'method' yielded ingredient set while this yields brand set
                            // we'll ignore adding it a second time and let the earlier take precendence           
                        }
                    }
                }
                return items.ToArray();
            }


            ///
            /// This version of the search is used only when the source begins with a JNM:
            /// (JNM= the Jaro Winkler Metaphone) and concerns whether the alternate 
            /// metaphone search field contains any translations from the JNM logic.  It
            /// shares much of the same logic as above, just on a different field name.
            ///
            internal static RxNormRxCUI[] searchMetaphone(Metaphone metaphone, SearchMethod searchMethod)
            {
                List<RxNormRxCUI> items = new List<RxNormRxCUI>();

                // When the metaphone is not meaningful, no query runs and an empty array is
                // returned.
                if (metaphone.IsMeaningful)
                {
                    string key = "", temp = "";

                    if (searchMethod.Equals(SearchMethod.TextEquals))
                        temp = "alt_search_desc = '" + metaphone.ToString().Replace("'", "''") + "'";

                    else if (searchMethod.Equals(SearchMethod.StartsWith))
                        temp = "alt_search_desc like '" + metaphone.StartsWithSql('%') + "'";

                    else if (searchMethod.Equals(SearchMethod.Contains))
                        temp = "alt_search_desc like '" + metaphone.ContainsSql('%') + "'";

                    else if (searchMethod.Equals(SearchMethod.Exhaustive))
                        temp = metaphone.ExhaustiveSql('%', "alt_search_desc");

                    string precompile = Utilities.GetSQLText("Interop_RxCUI_Search");

                    // The text search and the metaphone search use the same stored query, so both
                    // need term ID and description columns in the result.
                    using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("Interop_RxCUI_Search", string.Format(precompile, temp)))
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            key = CACHE_KEY + HYPHEN + Utils.GetString(row, "rxn_term_id");
                            RxNormRxCUI rxnCUI = cache.GetItem(key) as RxNormRxCUI;

                            if ( rxnCUI == null )
                            {
                                rxnCUI = new RxNormRxCUI(row);
                                cache.PutLazy(key, rxnCUI);
                            }
                            
                            items.Add(rxnCUI);
                        }
                    }
                }
                return items.ToArray();
            }


            #endregion

        }

        #endregion



        /// <summary>
        /// Returns the RxNorm concept objects for the RxCUI passed.  An empty array is
        /// returned when nothing matches.
        /// </summary>
        public static RxNormRxCUI[] GetInstance(string rxCUI)
        {
            // The result can hold several concepts for one RxCUI, one for each row the load query
            // returns.
            return Factory.getInstance(rxCUI);
            
        }

        /// <summary>
        /// Returns the RxNorm concept objects for the RxCUI passed.  An IDNotFoundException
        /// is thrown if no result can be produced.
        /// </summary>
        public static RxNormRxCUI[] GetInstanceX(string rxCUI)
        {
            var x = Factory.getInstance(rxCUI);
            // Factory.getInstance always returns an array, so an RxCUI with no rows gives an empty
            // array here, not an exception.
            if (x == null)
            {
                throw new IDNotFoundException(Factory.CACHE_KEY + "+" + rxCUI);
            }

            return x;
        }

        
        #region primary property members

        private string _id = null;
        private string _description = null;
        private ExternalVocabularyTypeCode _extVocabTypeCode = null;

        /// <summary>
        /// Returns the TermType
        /// </summary>
        public string TermType { get; private set; }

        /// <summary>
        /// Returns the SourceAbbrieviation
        /// </summary>
        public string SourceAbbreviation { get; private set; }

        /// <summary>
        /// Returns the RxNorm Code Identifier
        /// </summary>
        public string RxNormCode { get; private set; }

        /// <summary>
        /// SUPPRESSIBLE FLAG
        /// Returns a suppressable flag. When this item is Y, then this term is not intended 
        /// to be visible to either end users or source officials.
        /// </summary>
        public string SupressableFlag { get; private set; }

        /// <summary>
        /// Returns the Interoperable Drug Object
        /// version in effect for the retrieval.  May return null.
        /// </summary>
        /// <returns></returns>
        public InteroperableDrug ToInteroperableDrug()
        {
            // Resolution uses the RxCUI read from the row, and the result may be null.
            InteroperableDrug item = InteroperableDrug.GetInstance(this._id);
            return item;
        }


        /// <summary>
        /// Returns the drug as interoperable allergen using the same object but using the 
        /// external vocabulary to convert the object. If the object does not implement and 
        /// interoperable allergen a null is returned.
        /// </summary>
        /// <returns></returns>
        public InteroperableAllergen ToInteroperableAllergen()
        {
            ExternalVocabularyGALRITIXAssociated e = ToExternalVocabulary();

            if (e == null)
                return null;

            return InteroperableAllergen.GetInstance(e);
        }


        /// <summary>
        /// Returns the external vocabulary object.  If there are multiple external
        /// vocabulary objects managed to a rxnorm rxcui then this call will get the
        /// initial non-excluded occurance.
        /// </summary>
        /// <returns></returns>
        public ExternalVocabularyGALRITIXAssociated ToExternalVocabulary()
        {
            // When the row has no external vocabulary type code, no lookup runs and null is
            // returned.
            if (_extVocabTypeCode != null)
                return ExternalVocabularyGALRITIXAssociated.GetInstance(_id, _extVocabTypeCode);
            return null;
        }

        /// <summary>
        /// RXN_GALRITIX_EXCLUDE_RXCUI_IND
        /// Flag indicating whether or not this term is excluded from GALRITIX content sets.  
        /// Excluded terms remain in the RxCUI inventory, they are left in GALRITIX content 
        /// sets due to their involvement in gene/antibody product terms.
        /// </summary>
        public bool IsGALRITIXExcluded { get; private set; }

        /// <summary>
        /// RXN_EVD_PRESCRIBABLE_RXCUI_IND
        /// Flag indicating whether or not. True indicates that a term is current prescribable.
        /// False indicates that a term may be, or may have formerly been, prescribable, but 
        /// current content may not provide confirmation of its prescribability.
        /// </summary>
        public bool IsPrescribable { get; private set; }

        #endregion


        #region .... FIND METHODS


        #region search methods

        public static RxNormRxCUI[] SearchEquals(SearchableText text)
        {
            return Factory.processSearchResults(text, SearchMethod.TextEquals);
        }


        public static RxNormRxCUI[] SearchContains(SearchableText text)
        {
            return Factory.processSearchResults(text, SearchMethod.Contains);
        }


        public static RxNormRxCUI[] SearchStartsWith(SearchableText text)
        {
            return Factory.processSearchResults(text, SearchMethod.StartsWith);
        }


        public static RxNormRxCUI[] SearchExhaustive(SearchableText text)
        {
            return Factory.processSearchResults(text, SearchMethod.Exhaustive);
        }


        public static RxNormRxCUI[] SearchEqualsMetaphone(Metaphone text)
        {
            return Factory.searchMetaphone(text, SearchMethod.TextEquals);
        }


        public static RxNormRxCUI[] SearchContainsMetaphone(Metaphone text)
        {
            return Factory.searchMetaphone(text, SearchMethod.Contains);
        }


        public static RxNormRxCUI[] SearchStartsWithMetaphone(Metaphone text)
        {
            return Factory.searchMetaphone(text, SearchMethod.StartsWith);
        }


        public static RxNormRxCUI[] SearchExhaustiveMetaphone(Metaphone text)
        {
            return Factory.searchMetaphone(text, SearchMethod.Exhaustive);
        }

        #endregion


        #endregion

        public override string ToString()
        {
            // This returns the row's description and may be null if that column is null.
            return _description;
        }

       

        #region constructor

        internal RxNormRxCUI(DataRow row)
        {
            _id = Utils.GetString(row, "rxcui");
            _description = Utils.GetString(row, "description");
            // The vocabulary type code may be null when the column value does not resolve.
            // ToExternalVocabulary then returns null.
            _extVocabTypeCode = ExternalVocabularyTypeCode.GetInstance(Utils.GetString(row, "extvocabtypecode"));
            SourceAbbreviation = Utils.GetString(row, "rxn_sab");  
            TermType = Utils.GetString(row, "rxn_tty");
            RxNormCode = Utils.GetString(row, "rxn_code");			
            SupressableFlag = Utils.GetString(row, "rxn_suppress");
            // These indicator columns are converted to bool by Utils.GetIndicator.
            IsGALRITIXExcluded = Utils.GetIndicator(row,"galritix_exclude_rxcui_ind");		
            IsPrescribable = Utils.GetIndicator(row, "evd_prescribable_rxcui_ind");		
        }

        #endregion
    }
}
