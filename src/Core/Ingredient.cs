using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using BrimeDex.DIF4.Core.Interoperability;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Screening;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// A class which represents an ingredient.
    /// </summary>
    [Serializable]
    public sealed class Ingredient : CodeDescription, IHICSeqNo, IUnivIDObject, IComparable, IScreenableAllergen
    {
        public static readonly UnivIDTypeSearchable UnividType;
        #region static register
        static Ingredient()
        {
            // Registers the ingredient type and its cache once per process. Every GetInstance call
            // and every cache lookup below relies on both being in place before any Ingredient is
            // built.
            UnividType = (UnivIDTypeSearchable)UnivIDTypeSearchable.Register("INGREDIENT", "HIC Sequence Number (Ingredient)", true, false, new Factory());
            Cache.Register(UnividType, new UnivIDCache(UnivIDDomain.GALRITIX, UnividType));
        }
        #endregion

        #region load GenericDrugs
        private List<GenericDrug> genericDrugs = new List<GenericDrug>();
        #endregion

        #region load Classifications
        private List<Classification> classifications = new List<Classification>();
        #endregion
        #region lazys
        UnivIDSet replacementItems = new UnivIDSet();
        UnivIDSet allergenGroups = new UnivIDSet();
        private volatile List<DrugAllergyLink> drugAllergyLinks = new List<DrugAllergyLink>();
        #endregion
        #region Private internal fields
        /// <summary>
        /// These are column positions in the rows returned by the load and search queries. Those
        /// rows must keep this column order, because the constructor reads by position.
        /// </summary>
        private const int FLD_HICSEQNO = 0,
            FLD_DESCDISPLAY = 1,
            FLD_BASEINGREDID = 2,
            FLD_STATUSCODE = 3,
            FLD_POTENTIALLYINACTIVECODE = 4;
        #endregion

        
        private UnivID hicRoot;
        private string potentiallyinactivecode;
        private string statusCodeValue;
        private const int GALRITIX_POTENTIALLY_INACTIVE_CODETYPE_ID = 129;

        internal Ingredient(DataRow row) : base(UnividType, row)
        {
            // The row's base ingredient id becomes a UnivID of this same type, so HICRoot resolves
            // it through the same factory and cache as any other Ingredient.
            hicRoot = new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(row, FLD_BASEINGREDID));
            statusCodeValue = Utils.GetString(row, FLD_STATUSCODE);
            potentiallyinactivecode = Utils.GetString(row, FLD_POTENTIALLYINACTIVECODE);
        }
        
        
        
        #region external allergen target members 

        private static readonly object lockit = new object();

        private volatile ExternalAllergenTarget externalallergentarget;
        private bool isexternalallergentargetloaded = false;
        #endregion
        #region implement IHICSeqNo
        /// <summary>
        /// The HIC sequence number (object).
        /// </summary>
        public IHICSeqNo HICRoot { get { return (Ingredient)hicRoot.GetInstance(); } }
        #endregion

        #region public properties
        /// <summary>
        /// Returns a code indicating whether there is something in the 
        /// data which indicates this Ingredient may be inactive, though
        /// specific attributes of any Ingredient instance should always be
        /// regarded as determinant, and this code should not be used to
        /// broadly determine whether data elements may be inactive.
        /// </summary>
        public GALRITIXCode PotentiallyInactive
        {
            get
            {
                return GALRITIXCode.GetInstance(
                    GALRITIX_POTENTIALLY_INACTIVE_CODETYPE_ID, potentiallyinactivecode);
                
            }
        }

        /// <summary>
        /// Returns an indicator of the status of this Ingredient.
        /// </summary>
        public StatusCodeIngredient StatusCode
        {
            get
            {
                return StatusCodeIngredient.GetInstance(statusCodeValue);
            }
        }
        #endregion

        #region show allergen groups
        public AllergenGroup[] GetAllergenGroups()
        {
            lock (lockit)
            {
                // An empty set counts as not loaded. An ingredient with no allergen groups
                // therefore queries the database again on every call.
                if (allergenGroups.Count == 0)
                {
                    DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.Int32, ID.IDAsInt);

                    DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL("Ingredient_GetAllergenGroups", parm1, null);
                    foreach (DataRow row in table.Rows)
                    {
                        allergenGroups.Add(new UnivID(UnivIDDomain.GALRITIX, AllergenGroup.UnividType, Utils.GetInt32(row, 0)));
                    }
                    table.Dispose();
                }
            }
            // The copy is made outside the lock, so it reads the set as it stands after loading.
            AllergenGroup[] instances = new AllergenGroup[allergenGroups.Count];
            allergenGroups.GetInstances().CopyTo(instances, 0);
            return instances;
        }
        #endregion

        #region ExternalVocabulary
        /// <summary>
        /// Loads the External Vocabulary associated with this Ingredient
        /// for the given vocabulary types.
        /// </summary>
        /// <param name="vocabTypes"></param>
        /// <returns></returns>
        public ExternalVocabularyGALRITIXAssociated[] GetExternalVocabulary(List<ExternalVocabularyTypeCode> vocabTypes)
        {
            return getExternalVocabulary(vocabTypes.ToArray());
        }

        /// <summary>
        /// Loads the External Vocabulary associated with this Ingredient
        /// for the given category.
        /// 
        /// The category specified determines which ExternalVocabulary types
        /// are associated with this Ingredient for the given category, and not
        /// just those vocabularies which this Ingredient is associated with.
        /// That is, there may be some external vocabularies from a given
        /// vocabulary type (such as ATC) which this Ingredient *is* associated
        /// with and other vocabularies of that type which are available in this
        /// installation but which Ingredient is not associated with.  Regardless
        /// of the external vocabularies this particular Ingredient is specifically
        /// mapped to, this method returns all of the ExternalVocabulary items a
        /// consuming client might be interested in.
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public ExternalVocabularyGALRITIXAssociated[] GetExternalVocabulary(ExternalVocabularyCategory category)
        {
            // The category is recorded only after its types have been loaded. From then on, a
            // request for any type in it is answered from the cache alone, even when the cache
            // holds no items of that type.
            ExternalVocabularyGALRITIXAssociated[] result = getExternalVocabulary(category.ExternalVocabularyTypes);
            lock (lockit)
            {
                // Each category is recorded once, so isMemberOfCachedCategory does not scan the
                // same category twice.
                if (!externalVocabCachedCategories.Contains(category))
                {
                    externalVocabCachedCategories.Add(category);
                }
            }
            return result;
        }

        /// <summary>
        /// A List of ExternalVocabularies loaded for this Ingredient.
        /// </summary>
        private volatile List<ExternalVocabularyGALRITIXAssociated> externalVocabularyCache = new List<ExternalVocabularyGALRITIXAssociated>();
        /// <summary>
        /// A List of those ExternalVocabularyCategories which we have already
        /// loaded this Ingredient for.
        /// </summary>
        private volatile List<ExternalVocabularyCategory> externalVocabCachedCategories = new List<ExternalVocabularyCategory>();

        /// <summary>
        /// Returns true if the given typecode is a member of any category we
        /// have cached.
        /// </summary>
        /// <param name="requestedType"></param>
        /// <returns></returns>
        private bool isMemberOfCachedCategory(ExternalVocabularyTypeCode requestedType)
        {
            lock (lockit)
            foreach (ExternalVocabularyCategory cat in externalVocabCachedCategories)
            {
                foreach (ExternalVocabularyTypeCode type in cat.ExternalVocabularyTypes)
                {
                    if (type.Equals(requestedType))
                    {
                        return true;
                    }
                    
                }
            }
            return false;
        }

        private ExternalVocabularyGALRITIXAssociated[] getExternalVocabulary(ExternalVocabularyTypeCode[] vocabTypes)
        {
            List<ExternalVocabularyGALRITIXAssociated> result = new List<ExternalVocabularyGALRITIXAssociated>();
            List<ExternalVocabularyTypeCode> vocabTypesToLoad = new List<ExternalVocabularyTypeCode>();
            List<ExternalVocabularyTypeCode> alreadyLoaded = new List<ExternalVocabularyTypeCode>();
            // first find and move into the result set any items from the cache
            lock (lockit)
            foreach (ExternalVocabularyGALRITIXAssociated cacheditem in externalVocabularyCache)
            {
                foreach (ExternalVocabularyTypeCode vocabType in vocabTypes)
                {
                    // The type ids are compared as strings, so two type instances with equal ids
                    // match even if they are different objects.
                    if (cacheditem.typecode.ID.ToString().Equals(vocabType.ID.ToString()))
                    {
                        result.Add(cacheditem);
                        // A type found in the cache is marked as loaded so the loop below does not
                        // query it again.
                        alreadyLoaded.Add(vocabType);
                    }
                }
            }
            // next load any items which are not already loaded
            foreach (ExternalVocabularyTypeCode vocabType in vocabTypes)
            {
                // A type is skipped when cached items of it exist, or when it belongs to a
                // category that has already been loaded. A type from a loaded category that had no
                // rows therefore returns nothing without a query.
                if (!alreadyLoaded.Contains(vocabType) && !isMemberOfCachedCategory(vocabType))
                {
                    vocabTypesToLoad.Add(vocabType);
                }
            }
            if (vocabTypesToLoad.Count > 0)
            {
                // load those vocabTypesToLoad
                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.String, ID.ToString());

                // The query returns every vocabulary row for this ingredient. Only rows whose type
                // was requested and not yet loaded are kept.
                using (DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL("GetExternalVocabularyGALRITIXAssociateds", parm1, null))
                {
                    foreach (DataRow row in table.Rows)
                    {
                        ExternalVocabularyTypeCode vocabtype = ExternalVocabularyTypeCode.GetInstance(Utils.GetString(row, 1));
                        // Rows whose type code does not resolve to a known type are dropped.
                        if (vocabTypesToLoad.Contains(vocabtype) && (GALRITIXCode)vocabtype != (GALRITIXCode)null)
                        {
                            ExternalVocabularyGALRITIXAssociated actualExtVocab = ExternalVocabularyGALRITIXAssociated.GetInstance(Utils.GetString(row, 0), vocabtype);
                            result.Add(actualExtVocab);
                            lock (lockit)
                            {
                                // The Contains check keeps an item from being cached twice when
                                // two threads load the same type at once.
                                if (!externalVocabularyCache.Contains(actualExtVocab))
                                {
                                    externalVocabularyCache.Add(actualExtVocab);
                                }
                            }
                        }
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// A method to return the single best matched category
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        /// The highest ranking external vocabulary term will be returned.  A ranking of zero
        /// is the highest ranking.  Ranking is determined within the context of a given
        /// category, meaning that some other category which this Ingredient is mapped to also
        /// may have a term with a ranking of zero, but that term may nevertheless not be a
        /// best match with respect to the category in question.
        public ExternalVocabularyGALRITIXAssociated GetExternalVocabularyBestMatch(ExternalVocabularyCategory category)
        {
            ExternalVocabularyGALRITIXAssociated result = null;
            List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter>();
            // Cached best matches are keyed by category id.
            lock (lockit)
            {
                evBestMatchCache.TryGetValue(category.CategoryID, out result);
            }
            if (result == null)
            {
                parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.String, ID.ToString()));
                parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", System.Data.DbType.String, category.CategoryID));
                using (DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL("ExternalVocabulary_LoadBestMatch_GALRITIXAssoc", parms, null))
                {
                    // If the query returns several rows, the last row with a known type becomes
                    // the result.
                    foreach (DataRow row in table.Rows)
                    {
                        ExternalVocabularyTypeCode vocabtype = ExternalVocabularyTypeCode.GetInstance(Utils.GetString(row, 1));
                        if ((GALRITIXCode)vocabtype != (GALRITIXCode)null)
                        {
                            result = ExternalVocabularyGALRITIXAssociated.GetInstance(Utils.GetString(row, 0), vocabtype);
                        }
                    }
                }
            }
            if (result != null)
            {
                lock (lockit)
                {
                    // The key is checked again under the lock because another thread may have
                    // added it since the first check. A null result is never cached, so a category
                    // with no best match queries again on each call.
                    if (!evBestMatchCache.ContainsKey(category.CategoryID))
                    {
                        evBestMatchCache.Add(category.CategoryID, result);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Returns true if this ingredient has external vocabulary ID mapped to it.
        /// </summary>
        /// <param name="vocabID"></param>
        /// <param name="vocabType"></param>
        /// <returns></returns>
        /// Note that this method will not return true just because an external
        /// vocabulary ID exists and exists in the provided type.  Rather, this
        /// method is strictly testing whether a mapping has been made between
        /// this ingredient and the provided ID and type.
        public bool IsMappedToExternalVocabulary(string vocabID, ExternalVocabularyTypeCode vocabType)
        {
            ExternalVocabularyGALRITIXAssociated v = ExternalVocabularyGALRITIXAssociated.GetInstance(vocabID, vocabType);
            if (v != null && Array.IndexOf(v.GetAssociatedUnivIDs(), ID) >= 0)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region best match cache for External Vocabulary
        /// <summary>
        /// A dictionary of best match ExternalVocabulary by category id
        /// </summary>
        private volatile Dictionary<string, ExternalVocabularyGALRITIXAssociated> evBestMatchCache = new Dictionary<string, ExternalVocabularyGALRITIXAssociated>();
        #endregion
        #region track if GenericDrugs are loaded
        /// <summary>
        /// Used for lazy loading - indicates if genericDrugs has been loaded for this Ingredient
        /// </summary>
        private bool areGenericDrugsLoaded = false;
        #endregion

        #region implement GetGenericDrugs
        public GenericDrug[] GetGenericDrugs()
        {
            // This is a double-checked load. The flag is set only after the list is fully
            // replaced, so a reader that sees true also sees the loaded list.
            if (!areGenericDrugsLoaded)
            {
                // The lock is taken on the current list object. The list is replaced inside the
                // lock, so a later caller may lock a different object; the second flag check still
                // prevents a second load.
                lock (genericDrugs)
                {
                    if (!areGenericDrugsLoaded)
                    {
                        // connect to the sql database and get all of the generic drugs for this ingredient
                        List<IUnivIDObject> all = new List<IUnivIDObject>();

                        DataConnectionSQLParameter parm1 =
                            new DataConnectionSQLParameter(
                            DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
                            System.Data.DbType.Int32, ID.IDAsInt);

                        using (DataTable loadedGenericDrugs = DataConnectionDIF4.GetInstance().ExecuteSQL("Ingredient_GetGenericDrugs", parm1, null))
                        {
                            // The loaded rows are combined with an empty list, and the result is
                            // cast to GenericDrug, so every row must yield a GenericDrug.
                            genericDrugs = new List<GenericDrug>(GenericDrug.SearchCombine(loadedGenericDrugs, all, false).Cast<GenericDrug>());
                            areGenericDrugsLoaded = true;
                        }
                    }
                }
            }
            return genericDrugs.ToArray();
        }

        #endregion

        #region public properties and methods
        public Ingredient[] GetReplacementIngredients()
        {
            lock (lockit)
            {
                // An empty set counts as not loaded, so an ingredient with no replacements calls
                // the loader again on every call.
                if (replacementItems.Count == 0)
                {
                    replacementItems.AddAll(ReplacementItemLoader.getReplacementItems(ID));
                }
            }


            // The copy is made outside the lock.
            Ingredient[] instances = new Ingredient[replacementItems.Count];
            replacementItems.GetInstances().CopyTo(instances, 0);
            return instances;
        }
        #endregion

        #region utility methods
        
        internal static UnivIDSet loadDrugIngredients(UnivID univID)
        {
            UnivIDSet result = new UnivIDSet();
            // The id is sent as the string form of the UnivID, not as an integer.
            DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.String, univID.ToString());

            using (DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL("Ingredient_GetDrugIngredientIDs", parm1, null))
            {
                foreach (DataRow row in table.Rows)
                {
                    result.Add(new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(row, 0)));
                }
            }
            return result;
        }

        private static ICache getCache()
        {
            return Cache.GetCache(UnividType);
        }
        #endregion

        public static Ingredient GetInstance(int id)
        {
            return (Ingredient)GetInstance(UnividType, id);
        }

        public static Ingredient GetInstanceX(int id)
        {
            return (Ingredient)GetInstanceX(UnividType, id);
        }

        #region factory implementation
        private sealed class Factory : UnivIDObjectFactorySearchable
        {
            /// <summary>
            /// Indicates the domain of this factory.
            /// </summary>
            public override UnivIDDomain UnivIDDomain { get { return UnivIDDomain.GALRITIX; } }

            /// <summary>
            /// Get an instance from the cache if the instance already exists,
            /// otherwise construct an instance of the type handled by this
            /// factory, load it from the database, cache it, and return it.
            /// </summary>
            /// <param name="univID">The universal id to return the instance for.</param>
            /// <returns>An instance of a type corresponding to the given universal id.</returns>
            public override IUnivIDObject GetInstance(UnivID univID)
            {
                // Ids from other domains are not handled here and return null.
                if (!univID.Domain.Equals(this.UnivIDDomain))
                {
                    return null;
                }

                Ingredient result = (Ingredient)getCache().GetItem(univID);

                if (result == null)
                {
                    DataConnectionSQLParameter parm =
                        new DataConnectionSQLParameter(
                        DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
                        System.Data.DbType.Int32, univID.IDAsInt);

                    using (DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL("Ingredient_Load", parm, null))
                    {
                        // When no row is found, nothing is cached and null is returned, so a later
                        // call for the same id queries again.
                        if (table.Rows.Count > 0)
                        {
                            // Put is used for a full load. The search paths use PutLazy for rows
                            // they build from search results.
                            getCache().Put(result = new Ingredient(table.Rows[0]));
                        }
                    }
                }

                return result;
            }

            protected override IUnivIDObject[] SearchEquals(SearchableText text)
            {
                DataConnectionSQLParameter parm1 =
                    new DataConnectionSQLParameter(
                    "par1", System.Data.DbType.String, text.ToString());

                return processSearchResults(parm1, "=");
            }

            protected override IUnivIDObject[] SearchStartsWith(SearchableText text)
            {
                DataConnectionSQLParameter parm1 = 
                    new DataConnectionSQLParameter(
                    "par1", System.Data.DbType.String, text.StartsWithSql('%'));

                return processSearchResults(parm1, "like");
            }

            protected override IUnivIDObject[] SearchContains(SearchableText text)
            {
                DataConnectionSQLParameter parm1 =
                    new DataConnectionSQLParameter(
                    "par1", System.Data.DbType.String, text.ContainsSql('%'));

                return processSearchResults(parm1, "like");
            }

            protected override IUnivIDObject[] SearchExhaustive(SearchableText text)
            {
                List<IUnivIDObject> result = new List<IUnivIDObject>();

                string sql = Utilities.GetSQLText("Ingredient_Search_Exhaustive");
                // The exhaustive search clause, built on the descsearch column, fills the {0}
                // placeholder of the stored SQL text.
                sql = String.Format(sql, text.ExhaustiveSql('%', "descsearch"));

                using (DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL("Ingredient_Search_Exhaustive", sql))
                {
                    UnivID univID;
                    Ingredient item = null;
                    foreach (DataRow row in table.Rows)
                    {
                        univID = new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(row, FLD_HICSEQNO));
                        // Items already in the cache are reused, so a search returns the same
                        // instances as GetInstance.
                        item = (Ingredient)getCache().GetItem(univID);

                        if (item == null)
                        {
                            item = new Ingredient(row);
                            getCache().PutLazy(item);
                        }
                        result.Add(item);
                    }
                }

                return result.ToArray();
            }

            private IUnivIDObject[] processSearchResults(DataConnectionSQLParameter parm1, string searchOperator)
            {
                List<Ingredient> result = new List<Ingredient>();
                // The search operator ("=" or "like") is passed with the parameter. The
                // starts-with and contains callers put the '%' wildcards into the parameter value.
                DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL("Ingredient_Search", parm1, searchOperator);
                UnivID univID;
                Ingredient item = null;
                foreach (DataRow row in table.Rows)
                {
                    univID = new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(row, FLD_HICSEQNO));
                    item = (Ingredient)getCache().GetItem(univID);

                    if (item == null)
                    {
                        item = new Ingredient(row);
                        getCache().PutLazy(item);
                    }
                    result.Add(item);
                }
                table.Dispose();

                return result.ToArray();
            }

            protected override IUnivIDObject[] SearchStartsWithMetaphone(Metaphone metaphone)
            {
                return searchMetaphone(metaphone, SearchMethod.StartsWith);
            }

            protected override IUnivIDObject[] SearchContainsMetaphone(Metaphone metaphone)
            {
                return searchMetaphone(metaphone, SearchMethod.Contains);
            }

            protected override IUnivIDObject[] SearchEqualsMetaphone(Metaphone metaphone)
            {
                return searchMetaphone(metaphone, SearchMethod.TextEquals);
            }

            protected override IUnivIDObject[] SearchExhaustiveMetaphone(Metaphone metaphone)
            {
                return searchMetaphone(metaphone, SearchMethod.Exhaustive);
            }

            private IUnivIDObject[] searchMetaphone(Metaphone metaphone, SearchMethod searchMethod)
            {
                List<Ingredient> result = new List<Ingredient>();

                // A metaphone that is not meaningful produces an empty result without a query.
                if (metaphone.IsMeaningful)
                {
                    string metaphoneSearchString = "";
                    if (searchMethod.Equals(SearchMethod.TextEquals))
                    {
                        // The value is written into the SQL text as a quoted literal, so single
                        // quotes are doubled.
                        metaphoneSearchString =
                            String.Format("altdescsearch = '{0}'", metaphone.ToString().Replace("'", "''"));
                    }
                    else if (searchMethod.Equals(SearchMethod.StartsWith))
                    {
                        metaphoneSearchString =
                            String.Format("altdescsearch like '{0}'", metaphone.StartsWithSql('%').Replace("'", "''"));
                    }
                    else if (searchMethod.Equals(SearchMethod.Contains))
                    {
                        metaphoneSearchString =
                            String.Format("altdescsearch like '{0}'", metaphone.ContainsSql('%').Replace("'", "''"));
                    }
                    else if (searchMethod.Equals(SearchMethod.Exhaustive))
                    {
                        // The exhaustive form builds its own clause on the altdescsearch column.
                        metaphoneSearchString = metaphone.ExhaustiveSql('%', "altdescsearch");
                    }

                    string sql =
                       Utilities.GetSQLText("IngredientPhonetic_Search");
                    sql = String.Format(sql, metaphoneSearchString);
                    using (DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL("IngredientPhonetic_Search", sql))
                    {
                        foreach (DataRow row in table.Rows)
                        {
                            // Phonetic rows carry the full UnivID text in the univid column,
                            // rather than the HIC sequence number read by position.
                            UnivID univID = new UnivID(Convert.ToString(row["univid"]));
                            Ingredient item = (Ingredient)getCache().GetItem(univID);

                            if (item == null)
                            {
                                item = new Ingredient(row);
                                getCache().PutLazy(item);
                            }
                            result.Add(item);
                        }
                    }
                }

                return result.ToArray();
            }
        }
        #endregion

        private bool areClassificationsLoaded = false;

        #region show classifications
        public Classification[] GetClassifications()
        {            
            // This is a double-checked load. The flag is set only after all rows have been added,
            // so a reader that sees true gets the full list.
            if (!areClassificationsLoaded)
            {
                lock (classifications)
                {
                    if (!areClassificationsLoaded)
                    {
                        // connect to the sql database and get all of the classifications for this ingredient

                        DataConnectionSQLParameter parm1 =
                            new DataConnectionSQLParameter(
                            DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
                            System.Data.DbType.String, ID.ToString());

                        using (DataTable tbl = DataConnectionDIF4.GetInstance().ExecuteSQL("Ingredient_GetClassifications", parm1, null))
                        {
                            foreach (DataRow row in tbl.Rows)
                            {
                                UnivID temp = new UnivID(Utils.GetString(row, "univid"));
                                // Classification instances are shared through their own type
                                // cache, so an existing instance is reused instead of being
                                // rebuilt from the row.
                                Classification cla = Cache.GetCache(Classification.UnividType).GetItem(temp)
                                    as Classification;
                                if (cla == null)
                                {
                                    cla = new Classification(row);
                                    Cache.GetCache(Classification.UnividType).Put(cla);
                                }
                                classifications.Add(cla);
                            }
                        }
                        areClassificationsLoaded = true;
                    }                    
                }
            }            
            return classifications.ToArray();
        }
        #endregion

        #region versions

        public FDBHL7ObjectIdentifierType HL7ObjectIdentifierType
        {
            get { return FDBHL7ObjectIdentifierType.HIC_SEQN; }
        }
        #endregion

        #region implement external allergen
        public ExternalAllergenTarget GetExternalAllergenTarget()
        {
            // This is a double-checked load. The target is fetched once, and a null target still
            // counts as loaded, so it is not fetched again.
            if (!isexternalallergentargetloaded)
            {
                lock (lockit)
                {
                    if (!isexternalallergentargetloaded)
                    {
                        // The flag is set after the field, so a reader that sees true also sees
                        // the target.
                        externalallergentarget = ExternalAllergenTarget.GetExternalAllergenTarget( this );
                        isexternalallergentargetloaded = true;
                    }
                }
            }
            return externalallergentarget;
        }
        #endregion

        public ScreenAllergen ToScreenAllergen( bool prospective = false )
        {
            // By default the allergen is screened as not prospective.
            return ScreenAllergen.GetInstanceX( this, prospective );
        }

        private const int FLD_VOCAB_ID = 0,
                   FLD_VOCAB_TYPE = 1;
    }
}
