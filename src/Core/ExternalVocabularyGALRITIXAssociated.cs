/*
 * Represents GALRITIX-domain external vocabulary entries, each identified by a composite universal
 * ID of the form EXTVOCABFDB+<type code>-<vocab id>. Entries are loaded through named SQL queries
 * and shared through a per-type cache. The static constructor registers the ID type with the
 * private Factory and then registers a cache for it. The Factory resolves an ID by cache lookup
 * and falls back to a parameterized load query, while its search overrides build text or metaphone
 * queries. Instances lazily load their ID history and associated universal IDs on first request,
 * guarding each list with a volatile loaded flag and a lock.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using BrimeDex.APIShared;
using System.Data;
using BrimeDex.DIF4.Core.Interoperability;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// This class represents the ExternalVocabulary object.
    /// This class is GALRITIX managed content only.  
    /// External Vocabularies may be GALRITIX-Provided, Customer-Provided or shared between GALRITIX 
    /// and a third-party.  This class represents only the GALRITIX provided ExternalVocabularies.
    /// </summary>
    [Serializable]
    public sealed class ExternalVocabularyGALRITIXAssociated : ExternalVocabulary
    {
        /// <summary>
        /// Assigned once in the static constructor; the Factory's cache property and the public
        /// lookups rely on it being set before they run.
        /// </summary>
        public static readonly UnivIDTypeSearchable UnividType;

        private const int FLD_EXTVOCABFDB_ID = 0;
        private const int FLD_EXTVOCABFDB_CODE = 1;
        private const int EXTVOCAB_DESC_SQL = 4;
        /// <summary>
        /// Column ordinal of the universal ID in the rows returned by the associated-IDs query,
        /// read by loadUnivIDs.
        /// </summary>
        private const int FLD_UNIVID = 3;

        static ExternalVocabularyGALRITIXAssociated()
        {
            // The type is registered with its Factory first, so the cache registered next can be
            // keyed by the resulting UnividType.
            UnividType = UnivIDTypeSearchable.Register("EXTVOCABFDB", "ExternalVocabularyGALRITIX", true, false, new Factory());
            Cache.Register(UnividType, new UnivIDCache(UnivIDDomain.GALRITIX, UnividType));
        }

        /// <summary>
        /// The base constructor reads the shared columns from the row, and the description is then
        /// taken by the column name description rather than by ordinal.
        /// </summary>
        private ExternalVocabularyGALRITIXAssociated(DataRow row)
            : base(row, UnividType)
        {
            description = new Multistring(Utils.GetString(row, "description"));
        }

        private volatile List<string> galritixVocabIDs = new List<String>();
        /// <summary>
        /// The flag is set only after the list is filled inside the lock, so a reader that sees it
        /// true finds the entries already added.
        /// </summary>
        private volatile bool galritixVocabIDsLoaded = false;

        /// <summary>
        /// Double-checked lazy load: the query runs outside the lock, so two first callers may both
        /// query. Only the caller that wins the lock and still sees the flag false adds rows; the
        /// other discards its table.
        /// </summary>
        private void loadIDHistory()
        {
            if (!galritixVocabIDsLoaded)
            {
                using (DataTable dt = loadIDHistoryData())
                {
                    lock (galritixVocabIDs)
                    {
                        if (!galritixVocabIDsLoaded)
                        {
                            foreach (DataRow row in dt.Rows)
                            {
                                // Only the first column of each history row is kept, converted to
                                // a string.
                                galritixVocabIDs.Add(row[0].ToString());
                            }
                            galritixVocabIDsLoaded = true;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Binds the vocabulary ID and the type code value as string parameters named with the
        /// connection's parameter symbol; the caller disposes the returned table.
        /// </summary>
        private DataTable loadIDHistoryData()
        {
            List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter>();
            parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.String, vocabid));
            parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", System.Data.DbType.String, typecode.CodeValue.ToString()));
            return DataConnectionDIF4.GetInstance().ExecuteSQL("ExternalVocabulary_GetIDHistory", parms);
        }

        private volatile List<UnivID> galritixUnivIDs = new List<UnivID>();
        /// <summary>
        /// Holds the associated universal IDs once loaded; loadUnivIDs hands out copies of it.
        /// </summary>
        private volatile List<UnivID> tempIDs = new List<UnivID>();
        private volatile bool galritixUnivIDsLoaded = false;


        /// <summary>
        /// Follows the same lazy pattern as loadIDHistory, locking on tempIDs and turning each
        /// row's FLD_UNIVID column into a UnivID. The result is a fresh array, so callers cannot
        /// alter the cached list.
        /// </summary>
        private UnivID[] loadUnivIDs()
        {
            //vocab_id
            List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter>();
            parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.String, vocabid));
            parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", System.Data.DbType.String, typecode.CodeValue.ToString()));

            if (!galritixUnivIDsLoaded)
            {
                using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("ExternalVocabularyGALRITIXAssoc_GetUnivIDs", parms))
                {
                    lock (tempIDs)
                    {
                        if(!galritixUnivIDsLoaded)
                        {
                            foreach (DataRow row in dt.Rows)
                            {
                                tempIDs.Add(new UnivID(Utils.GetString(row, FLD_UNIVID)));
                            }
                        }

                        galritixUnivIDsLoaded = true;
                    }
                }
            }

            return tempIDs.ToArray();
        }

        #region TypeSafe


        /// <summary>
        /// Casts each item to this type, so an item of another type throws InvalidCastException. A
        /// null list yields an empty list.
        /// </summary>
        internal static List<ExternalVocabularyGALRITIXAssociated> toTypedList(List<IUnivIDObject> items)
        {
            List<ExternalVocabularyGALRITIXAssociated> typedItems = new List<ExternalVocabularyGALRITIXAssociated>();
            if (items != null)
            {
                foreach (IUnivIDObject item in items)
                {
                    typedItems.Add((ExternalVocabularyGALRITIXAssociated)item);
                }
            }
            return typedItems;
        }
        #endregion

        #region GetByStringID
        /// <summary>
        /// Builds the composite ID that Factory.GetInstance later splits apart; for example, type
        /// code 7 and vocabID 123 give EXTVOCABFDB+7-123. When nothing is found, the pair is passed
        /// to checkForHistory and null is returned.
        /// </summary>
        public static ExternalVocabularyGALRITIXAssociated GetInstance(string vocabID, ExternalVocabularyTypeCode typeCode)
        {
            UnivIDDomain domain = UnivIDObjectFactory.GetFactory(UnividType).UnivIDDomain;
            UnivID vocabUnivID = new UnivID("EXTVOCABFDB+" + typeCode.CodeValue.ToString() + "-" + vocabID);
            ExternalVocabularyGALRITIXAssociated extVoc = (ExternalVocabularyGALRITIXAssociated)vocabUnivID.GetInstance();

            if (extVoc == null)
            {
                ExternalVocabulary.checkForHistory(vocabID, typeCode);
            }

            return extVoc;
        }

        /// <summary>
        /// Throwing counterpart of GetInstance: on IDNotFoundException it calls checkForHistory
        /// with the same pair and rethrows with a bare throw, which keeps the original stack trace.
        /// If checkForHistory itself throws, that exception propagates instead.
        /// </summary>
        public static ExternalVocabularyGALRITIXAssociated GetInstanceX(string vocabID, ExternalVocabularyTypeCode typeCode)
        {
            ExternalVocabularyGALRITIXAssociated obj = null;
            UnivIDDomain domain = UnivIDObjectFactory.GetFactory(UnividType).UnivIDDomain;
            UnivID vocabUnivID = new UnivID("EXTVOCABFDB+" + typeCode.CodeValue.ToString() + "-" + vocabID);

            try
            {
                obj = (ExternalVocabularyGALRITIXAssociated)vocabUnivID.GetInstanceX();
            }
            catch (IDNotFoundException)
            {
                ExternalVocabulary.checkForHistory(vocabID, typeCode);
                throw;
            }

            return obj;
        }
        #endregion
        /// <summary>
        /// Resolved on every access from the inherited hl7_oid through the throwing lookup; nothing
        /// is stored on the instance.
        /// </summary>
        public ExternalVocabularyCategory Category
        {
            get { return ExternalVocabularyCategory.GetInstanceX(hl7_oid); }
        }
        /// <summary>
        /// Triggers the one-time history load, then returns a copy so callers cannot change the
        /// shared list.
        /// </summary>
        public String[] GetIDHistory()
        {
            loadIDHistory();
            return galritixVocabIDs.ToArray();
        }
        #region UnivID
        
        public UnivID[] GetAssociatedUnivIDs()
        {
            return loadUnivIDs();
        }

        #endregion

        /// <summary>
        /// Returns extVocab list as an Array
        /// </summary>
        /// <returns></returns>
        internal static ExternalVocabularyGALRITIXAssociated[] ToArray(List<ExternalVocabularyGALRITIXAssociated> list)
        {
            return list.ToArray();
        }

        /// <summary>
        /// Get additional IGS Interoperability data for this ExternalVocabulary
        /// </summary>
        /// <returns></returns>
        public IInteroperableConcept[] GetInteroperableContext()
        {
            // Adds the drug view first and the allergen view second, skipping any lookup that
            // returns null, so the result holds zero, one or two entries in that order.
            List<IInteroperableConcept> icons = new List<IInteroperableConcept>();

            // Drug                
            InteroperableDrug idrug= InteroperableDrug.GetInstance(this);
            if(idrug!=null)
                icons.Add(idrug);

            InteroperableAllergen iall= InteroperableAllergen.GetInstance(this);
            if (iall != null)
                icons.Add(iall);

            return icons.ToArray();

        }


        /// <summary>
        /// This Factory allows a UnivIDObject to find itself based on its string value.
        /// </summary>
        private sealed class Factory : UnivIDObjectFactorySearchable
        {

            /// <summary>
            /// Every ID this factory resolves belongs to the GALRITIX domain, matching the cache
            /// registered in the outer static constructor.
            /// </summary>
            public override UnivIDDomain UnivIDDomain
            {
                get { return UnivIDDomain.GALRITIX; }
            }

            /// <summary>
            /// Looked up on each use from the registry keyed by UnividType, so the outer static
            /// constructor must already have run.
            /// </summary>
            private static ICache cache
            {
                get
                {
                    return Cache.GetCache(UnividType);
                }
            }
            #region Store/Retrieve Cache

            // Get item from Cache if it exists there.
            private IUnivIDObject getItemFromCache(UnivID univID)
            {
                IUnivIDObject univIDObject = cache.GetItem(univID);

                return univIDObject;
            }
            #endregion

            #region GetInstance
            /// <summary>
            /// Cache-first resolution: on a miss, the ID string is split back into vocab id and
            /// type code, the load query runs, and the first row found becomes a new instance.
            /// Returns null when the query yields no rows.
            /// </summary>
            public override IUnivIDObject GetInstance(UnivID univID)
            {
                IUnivIDObject retVal = getItemFromCache(univID);

                if (retVal != null)
                    return retVal;


                // Parse and get vocab
                string vocab = univID.ToString().Substring(univID.ToString().IndexOf("-") + 1);

                // The type code segment lies between the first plus sign and the first hyphen; in
                // EXTVOCABFDB+7-123 it is 7, and its length is IndexOf("-") - IndexOf("+") - 1.
                GALRITIXCode typecode = GALRITIXCode.GetInstance(170, univID.ToString().Substring(univID.ToString().IndexOf("+") + 1, univID.ToString().IndexOf("-") - univID.ToString().IndexOf("+") - 1));

                // Query for it
                List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter>();
                parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, vocab));
                parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, typecode.CodeValue));

                using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("ExternalVocabularyGALRITIXAssoc_Load", parms))
                {
                    if (dt.Rows.Count > 0)
                    {
                        ExternalVocabularyGALRITIXAssociated vocabGALRITIXAssoc = new ExternalVocabularyGALRITIXAssociated(dt.Rows[0]);
                        // The cache is checked again after building. If another thread stored the
                        // same ID meanwhile, its instance is returned and the new one is dropped,
                        // keeping one cached object per ID.
                        retVal = getItemFromCache(univID);
                        if (retVal == null)
                        {
                            retVal = vocabGALRITIXAssoc;
                            cache.Put(vocabGALRITIXAssoc);
                        }
                    }
                }

                return retVal;
            }
            #endregion GetInstance

            #region Search
            protected override IUnivIDObject[] SearchAll()
            {
                // Listing every entry is not offered; callers get NotSupportedException.
                throw new NotSupportedException();
            }

            protected override IUnivIDObject[] SearchEquals(SearchableText text)
            {
                // Exact match: the raw text is the parameter value and = is the operator.
                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, text.ToString());
                IUnivIDObject[] objs = processSearchResults(parm1, "=");
                return objs;
            }

            protected override IUnivIDObject[] SearchStartsWith(SearchableText text)
            {
                // StartsWithSql with % supplies the LIKE pattern, which processSearchResults pairs
                // with the like operator.
                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, text.StartsWithSql('%'));
                IUnivIDObject[] objs = processSearchResults(parm1, "like");
                return objs;
            }

            protected override IUnivIDObject[] SearchContains(SearchableText text)
            {
                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, text.ContainsSql('%'));
                IUnivIDObject[] objs = processSearchResults(parm1, "like");
                return objs;
            }

            protected override IUnivIDObject[] SearchExhaustive(SearchableText text)
            {
                // Formats the stored SQL template with a clause over UPPER(a.desc_search) instead
                // of binding a parameter. Each row becomes a new instance without consulting or
                // filling the cache.
                List<ExternalVocabularyGALRITIXAssociated> items = new List<ExternalVocabularyGALRITIXAssociated>();
                String sql = Utilities.GetSQLText("ExternalVocabularyGALRITIXAssoc_Search_Exhaustive");
                sql = String.Format(sql, text.ExhaustiveSql('%', "UPPER(a.desc_search)"));
                using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("ExternalVocabularyGALRITIXAssoc_Search_Exhaustive", sql))
                {
                    ExternalVocabularyGALRITIXAssociated item = null;
                    foreach (DataRow row in dt.Rows)
                    {
                        item = new ExternalVocabularyGALRITIXAssociated(row);
                        items.Add(item);

                    }
                }
                return items.ToArray();
            }

            /// <summary>
            /// Shared by the equals, starts-with and contains searches: it runs one query with the
            /// given parameter and operator and returns one new, uncached instance per row, in
            /// query order.
            /// </summary>
            private ExternalVocabularyGALRITIXAssociated[] processSearchResults(DataConnectionSQLParameter parm1, String searchOperator)
            {

                List<ExternalVocabularyGALRITIXAssociated> items = new List<ExternalVocabularyGALRITIXAssociated>();
                ExternalVocabularyGALRITIXAssociated item = null;

                using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("ExternalVocabularyGALRITIXAssoc_Search", parm1, searchOperator))
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        item = new ExternalVocabularyGALRITIXAssociated(row);
                        items.Add(item);
                    }
                }

                return items.ToArray();
            }


            /// <summary>
            /// Each metaphone search forwards its SearchMethod to searchMetaphone, which chooses
            /// the filter.
            /// </summary>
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


            /// <summary>
            /// Returns an empty array without querying when the metaphone is not meaningful.
            /// Otherwise the filter on alt_desc_search uses = for TextEquals, like with a
            /// starts-with or contains pattern, or the metaphone's exhaustive clause, and is
            /// formatted into the stored SQL template.
            /// </summary>
            private IUnivIDObject[] searchMetaphone(Metaphone metaphone, SearchMethod searchMethod)
            {
                List<ExternalVocabulary> extVocals = new List<ExternalVocabulary>();

                if (metaphone.IsMeaningful)
                {
                    string filter = "";
                    if (searchMethod.Equals(SearchMethod.TextEquals))
                    {
                        filter = string.Format("alt_desc_search = '{0}'", metaphone);
                    }
                    else if (searchMethod.Equals(SearchMethod.StartsWith))
                    {
                        filter = string.Format("alt_desc_search like '{0}'", metaphone.StartsWithSql('%'));
                    }
                    else if (searchMethod.Equals(SearchMethod.Contains))
                    {
                        filter = string.Format("alt_desc_search like '{0}'", metaphone.ContainsSql('%'));
                    }
                    else if (searchMethod.Equals(SearchMethod.Exhaustive))
                    {
                        filter = metaphone.ExhaustiveSql('%', "alt_desc_search");
                    }

                    String sql = Utilities.GetSQLText("ExternalVocabularyGALRITIXAssociated_Search");
                    using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("ExternalVocabularyGALRITIXAssociated_Search", String.Format(sql, filter)))
                    {

                        foreach (DataRow row in dt.Rows)
                        {
                            // Rows are matched to cached instances by their univid column, so
                            // repeated searches return the same objects; new instances are added
                            // with PutLazy rather than Put.
                            UnivID univid = new UnivID(Utils.GetString(row, "univid"));
                            ExternalVocabularyGALRITIXAssociated extVocab = cache.GetItem(univid) as ExternalVocabularyGALRITIXAssociated;

                            if (extVocab == null)
                            {
                                extVocab = new ExternalVocabularyGALRITIXAssociated(row);
                                cache.PutLazy(extVocab);
                            }

                            extVocals.Add(extVocab);
                        }
                    }
                }


                return extVocals.ToArray();
            }

            #endregion
        }
    }
}
