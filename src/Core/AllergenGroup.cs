using System;
using System.Collections.Generic;
using System.Data;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core.Interoperability;
using BrimeDex.DIF4.Screening;

namespace BrimeDex.DIF4.Core {
    ///<summary>Summary description for AllergenGroup</summary>
    [Serializable()]
    public sealed class AllergenGroup : CodeDescription, IScreenableAllergen {
        /// <summary>
        /// Assigned by the static constructor, which also registers the type's cache; every lookup
        /// below depends on that registration.
        /// </summary>
        public static readonly UnivIDTypeSearchable UnividType;
        ///<summary>Field positional values obtained by execution of stored procedure: DAM_AllergenGroup_Load</summary>
        private const int FLD_ALLERGENGROUPID = 0;
        /// <summary>
        /// Column positions are shared by the load, search and phonetic search results, because
        /// each of them builds an instance from its own row.
        /// </summary>
        private const int FLD_DESCDISPLAY = 1;
        private const int FLD_STATUSCODE = 2;
        private const int FLD_POTENTIALLYINACTIVECODE = 3;
        // codetype_id = 129 for ContainsPotentiallyInactiveIngredient
        private const int GALRITIX_POTENTIALLY_INACTIVE_CODETYPE_ID = 129;
        /// <summary>
        /// Kept as raw codes and resolved to objects on each property read.
        /// </summary>
        private string statusCodeValue;
        private string potentiallyinactivecode;

        /// <summary>
        /// Volatile so that a thread which sees the loaded flag as set also reads the target that
        /// was stored before it.
        /// </summary>
        private volatile ExternalAllergenTarget externalallergentarget;

        private bool isexternalallergentargetloaded;
        
        private UnivIDSet replacementItems = new UnivIDSet();

        private volatile List<DrugAllergyLink> drugAllergyLinks = new List<DrugAllergyLink>();
        private bool areIngredientsLoaded;
        private UnivIDSet ingredients = new UnivIDSet();
        private bool areReplacementAllergenGroupsLoaded;
        /// <summary>
        /// Registers the type with its factory and a cache under the GALRITIX domain, once per
        /// process and before any instance can be requested.
        /// </summary>
        static AllergenGroup() {
            UnividType = UnivIDTypeSearchable.Register("ALGNGRP", "Allergen Group", true, false, new Factory());
            Cache.Register(UnividType, new UnivIDCache(UnivIDDomain.GALRITIX, UnividType));
            
        }

        private volatile List<ExternalVocabularyGALRITIXAssociated> externalVocabularyCache = new List<ExternalVocabularyGALRITIXAssociated>();
        private volatile List<ExternalVocabularyCategory> externalVocabCachedCategories = new List<ExternalVocabularyCategory>();
        private volatile Dictionary<string, ExternalVocabularyGALRITIXAssociated> evBestMatchCache = new Dictionary<string, ExternalVocabularyGALRITIXAssociated>();
        private volatile List<InteroperableAllergen> _interoperableAllergens = new List<InteroperableAllergen>();
        private volatile object lockit = new object();

        private const int FLD_VOCAB_ID = 0;
        private const int FLD_VOCAB_TYPE = 1;

        // Returns whether category is known to contain one of our existing cached vocabtypes.
        private bool isMemberOfCachedCategory(ExternalVocabularyTypeCode requestedType)
        {
            // Types in a remembered category are never queried again, even when nothing was found
            // for them. A category query already loaded every row of its types, so a missing entry
            // means there is no mapping.
            lock (externalVocabCachedCategories)
            {
                foreach (ExternalVocabularyCategory cachedCategory in externalVocabCachedCategories)
                {
                    foreach (ExternalVocabularyTypeCode cachedType in cachedCategory.ExternalVocabularyTypes)
                    {
                        if (cachedType.Equals(requestedType))
                        {
                            return true; // We are indeed a member of a cached category.
                        }
                    }
                }
            }
            return false; // None of our known-cached categories contain this type.
        }

        // Private constructor
        private AllergenGroup(DataRow row)
            : base(AllergenGroup.UnividType, row) {
            statusCodeValue = Utils.GetString(row, FLD_STATUSCODE);
            potentiallyinactivecode = Utils.GetString(row, FLD_POTENTIALLYINACTIVECODE);
        }

        private static ICache getCache() {
            return Cache.GetCache(UnividType);
        }

        /// <summary>
        /// Returns an AllergenGroup instance with the supplied id. If the instance has already been created it is retrieved from the cache otherwise
        /// the AllergenGroup instance will be created and added to the cache before returning.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public new static AllergenGroup GetInstance(int id) {
            return (AllergenGroup)CodeDescription.GetInstance(UnividType, id);
        }

        /// <summary>
        /// Returns an AllergenGroup instance with the supplied id. If the instance has already been created it is retrieved from the cache otherwise
        /// the AllergenGroup instance will be created and added to the cache before returning.
        /// If a item is not found an exception is thrown.
        /// </summary>
        /// <param name="id">UnivID id of AllergenGroup</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">Item not found</exception>
        public new static AllergenGroup GetInstanceX(int id) {
            return (AllergenGroup)CodeDescription.GetInstanceX(UnividType, id);
        }
        /// <summary>
        /// Returns vocabulary mappings of the requested types.
        /// </summary>
        /// <param name="vocabTypes">Identifies what possible external vocabularies we would like mapped.</param>
        /// <returns>An array of ExternalVocabularyGALRITIXAssociated returned, sorted by vocabulary type</returns>
        public ExternalVocabularyGALRITIXAssociated[] GetExternalVocabulary(List<ExternalVocabularyTypeCode> vocabTypes) {
            return GetExternalVocabulary(vocabTypes.ToArray());
        }

        /// <summary>
        /// Returns vocabulary mappings of the requested types.
        /// </summary>
        /// <param name="vocabTypes">Identifies what possible external vocabularies we would like mapped.</param>
        /// <returns>An array of ExternalVocabularyGALRITIXAssociated returned, sorted by vocabulary type</returns>
        private ExternalVocabularyGALRITIXAssociated[] GetExternalVocabulary(ExternalVocabularyTypeCode[] vocabTypes)
        {
            List<ExternalVocabularyGALRITIXAssociated> vocabularyMappings = new List<ExternalVocabularyGALRITIXAssociated>();
            List<ExternalVocabularyTypeCode> typesNeedingQueryRegenerated = new List<ExternalVocabularyTypeCode>();
            List<ExternalVocabularyTypeCode> typesAlreadyMatched = new List<ExternalVocabularyTypeCode>();

            // First check the cache to see if we already have the requested terms.
            lock (externalVocabularyCache)
            {
                foreach (ExternalVocabularyGALRITIXAssociated externalVocab in externalVocabularyCache)
                {
                    foreach (ExternalVocabularyTypeCode requestedType in vocabTypes)
                    {
                        // Types are matched by the string form of their ID, not by reference, so
                        // equal codes from different instances still match.
                        if (externalVocab.typecode.ID.ToString() == requestedType.ID.ToString())
                        {
                            vocabularyMappings.Add(externalVocab);
                            typesAlreadyMatched.Add(requestedType);
                        }
                    }
                }
            }
            // We need to query for terms that weren't already in our cache.
            foreach (ExternalVocabularyTypeCode requestedType in vocabTypes)
            {
                if (!typesAlreadyMatched.Contains(requestedType) && !isMemberOfCachedCategory(requestedType))
                {
                    typesNeedingQueryRegenerated.Add(requestedType);
                }
            }
            // Go source the non cached vocab types.
            if (typesNeedingQueryRegenerated.Count > 0)
            {
                // The query returns every vocabulary row for this group. Rows are then kept only
                // when their type was among those still missing.
                DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
                    DbType.String, ID.ToString());
                using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("GetExternalVocabularyGALRITIXAssociateds", par1))
                {
                    // Held while the results are merged, so that a concurrent call cannot add the
                    // same mapping twice.
                    lock (externalVocabularyCache)
                    {
                        foreach (DataRow row in results.Rows)
                        {
                            ExternalVocabularyTypeCode returnedType = ExternalVocabularyTypeCode.GetInstance(Utils.GetString(row, FLD_VOCAB_TYPE));
                            // An unknown type code yields null, which is never in the needed list,
                            // so such rows are dropped.
                            if (typesNeedingQueryRegenerated.Contains(returnedType) && returnedType != null)
                            {
                                ExternalVocabularyGALRITIXAssociated returnedVocab = ExternalVocabularyGALRITIXAssociated.GetInstance(Utils.GetString(row, FLD_VOCAB_ID), returnedType);
                                vocabularyMappings.Add(returnedVocab);
                                if (!externalVocabularyCache.Contains(returnedVocab))
                                {
                                    externalVocabularyCache.Add(returnedVocab);
                                }
                            }
                        }
                    }
                }
            }

            return vocabularyMappings.ToArray();
        }

        /// <summary>
        /// Returns vocabulary based on category settings. This should only
        /// contain 1 entry, but its possible to have multiple entries if the
        /// best match defined in your filters does not exist, but another one does.
        /// In this case we will return the first 'best matched' one we find.
        /// </summary>
        /// <returns>An array of ExternalVocabularyGALRITIXAssociated returned, matching the category</returns>
        public ExternalVocabularyGALRITIXAssociated[] GetExternalVocabulary(ExternalVocabularyCategory category)
        {
            // The category is remembered only after its types have been fetched. A concurrent
            // caller that sees it earlier would treat those types as loaded.
            ExternalVocabularyGALRITIXAssociated[] results = GetExternalVocabulary(category.ExternalVocabularyTypes);
            lock (externalVocabCachedCategories)
            {
                if (!externalVocabCachedCategories.Contains(category))
                { // Remember the categories we've got cached so that we can be aware of them in the future (they may contain other types, which otherwise we would perform needless and repetitive database queries on)
                    externalVocabCachedCategories.Add(category);
                }
            }

            return results;
        }
        /// <summary>
        /// Returns a vocabulary object based on category best match preferences.
        /// </summary>
        /// <returns>A ExternalVocabularyGALRITIXAssociated returned, matching the category</returns>
        public ExternalVocabularyGALRITIXAssociated GetExternalVocabularyBestMatch(ExternalVocabularyCategory category)
        {
            ExternalVocabularyGALRITIXAssociated result = null;
            List<DataConnectionSQLParameter> parameters = new List<DataConnectionSQLParameter>();

            lock (evBestMatchCache)
            {
                // The lock is released before the query, so two threads may both miss here and
                // both query.
                evBestMatchCache.TryGetValue(category.CategoryID, out result);
            }
            if (result == null)
            {
                parameters.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, ID.ToString()));
                parameters.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, category.CategoryID));
                using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("ExternalVocabulary_LoadBestMatch_GALRITIXAssoc", parameters))
                {
                    // Each row with a known type overwrites the result, so the last such row is
                    // kept.
                    foreach (DataRow row in results.Rows)
                    {
                        ExternalVocabularyTypeCode returnedType = ExternalVocabularyTypeCode.GetInstance(Utils.GetString(row, FLD_VOCAB_TYPE));
                        if (returnedType != null)
                        {
                            result = ExternalVocabularyGALRITIXAssociated.GetInstance(Utils.GetString(row, FLD_VOCAB_ID), returnedType);
                        }
                    }
                }
            }
            // Only a found match is cached. A category with no match is queried again on every
            // call.
            if (result != null)
            {
                lock (evBestMatchCache)
                {
                    // Another thread may have stored a result for this category since the lookup
                    // above; the first stored result is kept.
                    if (!evBestMatchCache.ContainsKey(category.CategoryID))
                    {
                        evBestMatchCache.Add(category.CategoryID, result);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Returns whether the allergen group is mapped to the external vocabulary supplied in the parameters.
        /// </summary>
        /// <param name="vocabID">ID of the external vocabulary</param>
        /// <param name="vocabType">ExternalVocabularyTypeCode of the passed in id</param>
        /// <returns>Boolean indication if this allergen group is mapped to the external vocab passed in.</returns>
        public Boolean IsMappedToExternalVocabulary(String vocabID, ExternalVocabularyTypeCode vocabType)
        {
            ExternalVocabularyGALRITIXAssociated v = ExternalVocabularyGALRITIXAssociated.GetInstance(vocabID, vocabType);
            // The mapping is read from the vocabulary side, listing the IDs it is associated with,
            // rather than from this group's cache.
            if (v != null && Array.IndexOf(v.GetAssociatedUnivIDs(), ID) >= 0)
            {
                return true;
            }
            return false;
        }



        /// <summary>
        /// Gets the flag that indicates the allergen contains inactive ingredients
        /// </summary>
        public GALRITIXCode ContainsPotentiallyInactiveIngredient {
            get {
                return GALRITIXCode.GetInstance(GALRITIX_POTENTIALLY_INACTIVE_CODETYPE_ID, potentiallyinactivecode);
            }
        }

        /// <summary>
        /// Gets the status of the drug
        /// </summary>
        public StatusCodeAllergenGroup StatusCode {
            get {
                return StatusCodeAllergenGroup.GetInstance(statusCodeValue);
            }
        }

        /// <summary>
        /// Returns the ingredient that this allergen group represents
        /// </summary>
        public Ingredient[] GetIngredients() {
            // Double-checked so the query runs at most once. The flag is set only after all rows
            // are added, so a failing query leaves it false and the next call tries again.
            if (!areIngredientsLoaded) {
                lock (ingredients) {
                    if (!areIngredientsLoaded) {
                        DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
                            DbType.Int32, ID.IDAsInt);
                        using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("AllergenGroup_GetIngredients", par1)) {
                            foreach (DataRow row in results.Rows) {
                                ingredients.Add(new UnivID(UnivIDDomain.GALRITIX, Ingredient.UnividType, 
                                    Utils.GetInt32(row, 0)));
                            }
                            areIngredientsLoaded = true;
                        }
                    }
                }
            }
            // The array is sized from the current count before the copy, so the set must not
            // change between these two lines.
            Ingredient[] ings = new Ingredient[ingredients.Count];
            ingredients.GetInstances().CopyTo(ings, 0);
            return ings;
        }

        /// <summary>
        /// Returns an array of AllergenGroup that this item is replaced by.
        /// </summary>
        /// <returns>Returns an array of AllergenGroup that this item is replaced by.</returns>
        public AllergenGroup[] GetReplacementAllergenGroups() {
            // Same load-once pattern as the ingredients, guarded by the set it fills.
            if (!areReplacementAllergenGroupsLoaded) {
                lock (replacementItems) {
                    if (!areReplacementAllergenGroupsLoaded) {
                        replacementItems.AddAll(ReplacementItemLoader.getReplacementItems(ID));
                        areReplacementAllergenGroupsLoaded = true;
                    }
                }
            }

            AllergenGroup[] reps = new AllergenGroup[replacementItems.Count];
            replacementItems.GetInstances().CopyTo(reps, 0);
            return reps;
        }

        /// <summary>
        /// Returns the DAM_ALRGN_GRP code.
        /// </summary>
        public FDBHL7ObjectIdentifierType HL7ObjectIdentifierType {
            get {
                return FDBHL7ObjectIdentifierType.DAM_ALRGN_GRP;
            }
        }
		
        /// <summary>
        /// Returns external allergen targets for this allergen group
        /// </summary>
        /// <returns></returns>
        public ExternalAllergenTarget GetExternalAllergenTarget() {
            // The flag is set even when no target is found, so a null result is also cached and
            // never looked up again.
            if (!isexternalallergentargetloaded) {
                lock(lockit) {
                    if(!isexternalallergentargetloaded) {
                        this.externalallergentarget = ExternalAllergenTarget.GetExternalAllergenTarget(this);
                        isexternalallergentargetloaded = true;
                    }
                }
            }
            return this.externalallergentarget;
        }
        

        #region IScreenableAllergen Interface
        /// <summary>
        /// Returns the ScreenAllergen object for this AllergenGroup
        /// </summary>
        /// <param name="prospective">True for prospective screening</param>
        /// <returns></returns>
        public Screening.ScreenAllergen ToScreenAllergen(bool prospective = false) {
            return ScreenAllergen.GetInstanceX(this, prospective);
        }
        #endregion IScreenableAllergen Interface

        #region Factory Class
        // ===============================================
        // Factory class for UnivID lookup management
        // ===============================================
        // IUnivIDObjectFactory interface implementation.
        // DiF4 Integration: method location must be in as close proximity as possible (i.e., in the same file)
        //                   with UnivIDTypeSearchable.Register()
        private sealed class Factory : UnivIDObjectFactorySearchable {
            public override UnivIDDomain UnivIDDomain {
                get {
                    return UnivIDDomain.GALRITIX;
                }
            }
            /// <summary>
            /// Returns null for a UnivID from another domain. An ID with no row also returns null
            /// and is not cached, so it is queried again on the next request.
            /// </summary>
            public override IUnivIDObject GetInstance(UnivID univID) {
                if (!univID.Domain.Equals(UnivIDDomain)) {
                    return null;
                }

                AllergenGroup univIDObject = (AllergenGroup)getCache().GetItem(univID);
                if (univIDObject == null) {
                    DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
                        DbType.Int32, univID.IDAsInt);
                    using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("AllergenGroup_Load", par1)) {
                        if (results.Rows.Count > 0) {
                            // Only the first row is used if the load returns several.
                            getCache().Put(univIDObject = new AllergenGroup(results.Rows[0]));
                        }
                    }
                }
                return univIDObject;
            }

            /// <summary>
            /// The value is bound as a parameter and the operator is passed as text to the query.
            /// </summary>
            protected override IUnivIDObject[] SearchEquals(SearchableText text) {
                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, text.ToString());

                return processSearchResults(parm1, "=");
            }

            protected override IUnivIDObject[] SearchStartsWith(SearchableText text) {

                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, text.StartsWithSql('%'));

                // perform like search using the rest of the text
                return processSearchResults(parm1, "like");
            }

            protected override IUnivIDObject[] SearchContains(SearchableText text) {

                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, text.ContainsSql('%'));

                // perform like search using the rest of the text
                return processSearchResults(parm1, "like");
            }

            /// <summary>
            /// The stored SQL text is a format template. Its placeholder receives the exhaustive
            /// where clause over the descsearch column.
            /// </summary>
            protected override IUnivIDObject[] SearchExhaustive(SearchableText text) {
                List<IUnivIDObject> allergens = new List<IUnivIDObject>();

                string sql = Utilities.GetSQLText("AllergenGroup_Search_Exhaustive");
                sql = string.Format(sql, text.ExhaustiveSql('%', "descsearch"));

                using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("AllergenGroup_Search_Exhaustive", sql)) {
                    UnivID univID;

                    AllergenGroup allergen = null;
                    
                    foreach (DataRow row in results.Rows) {
                        univID = new UnivID(UnivIDDomain.GALRITIX, AllergenGroup.UnividType, Utils.GetInt32(row, FLD_ALLERGENGROUPID));

                        // An instance already in the cache is reused, so all callers share one
                        // object per ID. New ones are added lazily.
                        allergen = (AllergenGroup)getCache().GetItem(univID);

                        if (allergen == null) {
                            allergen = new AllergenGroup(row);
                            getCache().PutLazy(allergen);
                        }

                        allergens.Add(allergen);
                    }
                }

                return allergens.ToArray();
            }

            /// <summary>
            /// Rows from this search are handed to the constructor, so they must follow the same
            /// column positions as the load.
            /// </summary>
            private IUnivIDObject[] processSearchResults(DataConnectionSQLParameter parm1, string searchOperator) {

                List<AllergenGroup> allergens = new List<AllergenGroup>();

                System.Data.DataTable results =
                    DataConnectionDIF4.GetInstance().ExecuteSQL("AllergenGroup_Search", parm1, searchOperator);

                UnivID univID;

                AllergenGroup allergen;
                foreach (System.Data.DataRow row in results.Rows) {
                    univID = new UnivID(UnivIDDomain.GALRITIX, AllergenGroup.UnividType, Utils.GetInt32(row, FLD_ALLERGENGROUPID));

                    allergen = (AllergenGroup)getCache().GetItem(univID);

                    if (allergen == null) {
                        allergen = new AllergenGroup(row);
                        getCache().PutLazy(allergen);
                    }

                    allergens.Add(allergen);
                }

                // The table is disposed only on this path; an exception while reading rows skips
                // it.
                results.Dispose();

                return allergens.ToArray();
            }

            protected override IUnivIDObject[] SearchStartsWithMetaphone(Metaphone metaphone) {
                return searchMetaphone(metaphone, SearchMethod.StartsWith);
            }

            protected override IUnivIDObject[] SearchContainsMetaphone(Metaphone metaphone) {
                return searchMetaphone(metaphone, SearchMethod.Contains);
            }

            protected override IUnivIDObject[] SearchEqualsMetaphone(Metaphone metaphone) {
                return searchMetaphone(metaphone, SearchMethod.TextEquals);
            }

            protected override IUnivIDObject[] SearchExhaustiveMetaphone(Metaphone metaphone) {
                return searchMetaphone(metaphone, SearchMethod.Exhaustive);
            }

            /// <summary>
            /// Returns an empty array when the metaphone is not meaningful, without touching the
            /// database.
            /// </summary>
            private IUnivIDObject[] searchMetaphone(Metaphone metaphone, SearchMethod searchMethod) {
                List<AllergenGroup> allergens = new List<AllergenGroup>();

                if (metaphone.IsMeaningful) {
                    // append the sql statement rows
                    string whereClause = "";
                    // A search method not listed below leaves the where clause empty.
                    if (searchMethod.Equals(SearchMethod.TextEquals)) {
                        whereClause = string.Format("altdescsearch = '{0}'", metaphone.ToString());
                    } else if (searchMethod.Equals(SearchMethod.StartsWith)) {
                        whereClause = string.Format("altdescsearch like '{0}'", metaphone.StartsWithSql('%'));
                    } else if (searchMethod.Equals(SearchMethod.Contains)) {
                        whereClause = string.Format("altdescsearch like '{0}'", metaphone.ContainsSql('%'));
                    } else if (searchMethod.Equals(SearchMethod.Exhaustive)) {
                        whereClause = metaphone.ExhaustiveSql('%', "altdescsearch");
                    }

                    string sql = Utilities.GetSQLText("AllergenGroupPhonetic_Search");
                    using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("AllergenGroupPhonetic_Search", string.Format(sql, whereClause))) {
                        foreach (DataRow row in results.Rows) {
                            // The ID is read from the named univid column, while the constructor
                            // reads the same row by position.
                            UnivID allergenGroupUnivID = new UnivID(Convert.ToString(row["univid"]));
                            AllergenGroup allergenGroup = (AllergenGroup)getCache().GetItem(allergenGroupUnivID);

                            if (allergenGroup == null) {
                                allergenGroup = new AllergenGroup(row);
                                getCache().PutLazy(allergenGroup);
                            }
                            allergens.Add(allergenGroup);
                        }
                    }
                }
                return allergens.ToArray();
            }
        }
        #endregion Factory Class
    }
}
