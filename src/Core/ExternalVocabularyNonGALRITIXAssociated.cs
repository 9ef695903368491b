/*
 * Represents an external vocabulary concept that is not tied to a GALRITIX concept, identified by
 * a UnivID string built from its type code and vocab ID. The static GetInstance and GetInstanceX
 * methods build that string, and the nested Factory parses it back, checks the per-type cache
 * registered in the static constructor, and otherwise loads a single row by named SQL. Instance
 * methods lazily load the ID history and the associated concepts, each behind one static lock and
 * its own loaded flag, and can check whether the same IDs also resolve as a GALRITIX-associated
 * concept. The Factory also runs text and metaphone searches; only the metaphone results are added
 * to the cache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// e.g. "paper coding set"-type-objects
    /// </summary>
    [Serializable]
    public sealed class ExternalVocabularyNonGALRITIXAssociated : ExternalVocabulary
    {
        /// <summary>
        /// The UnividType represents a general ExternalVocabularyNonGALRITIXAssociated
        /// </summary>
        public new static readonly UnivIDTypeSearchable UnividType =
            (UnivIDTypeSearchable)UnivIDTypeSearchable.Register("EXTVOCABNONFDB", 
            "ExternalVocabularyNonGALRITIX", true, false, new Factory());

        /// <summary>
        /// constructors
        /// </summary>
        static ExternalVocabularyNonGALRITIXAssociated()
        {
            // Registers this type's cache in the GALRITIX domain before any instance can be looked up;
            // Factory.cache relies on it.
            Cache.Register(UnividType,
                new UnivIDCache(UnivIDDomain.GALRITIX, UnividType));
        }

        /// <summary>
        /// Called only inside this class, with rows from the single-row load, the association
        /// queries and the searches; the base constructor reads the row under this type's
        /// UnividType before the description is set.
        /// </summary>
        private ExternalVocabularyNonGALRITIXAssociated(DataRow row)
            : base(row, UnividType)
        {
            // The description is computed once at construction, from getConcatenatedPropertyValue,
            // and stored on the instance.
            description = getConcatenatedPropertyValue();
        }

        /*
         * range position column constants
         */
        private const int FLD_EXTVOCABFDB_ID = 0;
        /// <summary>
        /// Each position follows the one before, so the ID is column 0, the code column 1 and the
        /// description column 2.
        /// </summary>
        private const int FLD_EXTVOCABFDB_CODE = FLD_EXTVOCABFDB_ID + 1;
        private const int FLD_EXTVOCABFDB_DESC = FLD_EXTVOCABFDB_CODE + 1;

        /* Avoid deadlocks between obtaining locks at different levels (caches and objects).
         * https://msdn.microsoft.com/en-us/library/system.threading.monitor.aspx
         * https://msdn.microsoft.com/en-us/library/aa645769(v=vs.71).aspx#cpconperformancenotes
         */
        private static readonly object lockit = new object();

        /*
         * object continuity purposes
         */
        private volatile List<String> galritixVocabIDs = new List<String>();
        /// <summary>
        /// This flag is set after the rows are added and stays true even if the query returned
        /// none, so the history is queried at most once per instance; if the query throws, the flag
        /// stays false and the next call tries again.
        /// </summary>
        private volatile bool galritixVocabIDsLoaded = false;

        /*
         * history
         */
        private void loadIDHistory()
        {
            // The lock is static, so history and association loads on every instance of this class
            // run one at a time, not just loads on the same object.
            lock (lockit)
            {
                // This check sits inside the lock, so two threads calling at once cannot both add
                // the history rows and leave duplicates.
                if (!galritixVocabIDsLoaded)
                {
                    // The table is disposed as soon as its rows have been copied into the list.
                    using (DataTable dt = loadIDHistoryData())
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            // Only the first column of each row is kept, converted to text.
                            galritixVocabIDs.Add(row[0].ToString());
                        }
                    }

                    galritixVocabIDsLoaded = true;
                }
            }
        }
        /// <summary>
        /// Binds par1 to this object's vocab ID and par2 to its type code value, each name prefixed
        /// with the current data connection's parameter symbol.
        /// </summary>
        private DataTable loadIDHistoryData()
        {
            List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter>();
            parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, vocabid));
            parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, typecode.CodeValue));
            const string sqlName = "ExternalVocabulary_GetIDHistory";

            return DataConnectionDIF4.GetInstance().ExecuteSQL(sqlName, parms, null);
        }

        /// <summary>
        /// Holds the associated concepts from whichever query direction returned rows; it is filled
        /// under the static lock and only read after a load.
        /// </summary>
        private List<ExternalVocabularyNonGALRITIXAssociated> externalVocabularyNonGALRITIXAssociated = new List<ExternalVocabularyNonGALRITIXAssociated>();
        private volatile bool externalVocabularyNonGALRITIXAssociatedLoaded = false;

        private void loadExternalVocabularyNonGALRITIXAssociated()
        {
            lock (lockit)
            {
                if (!externalVocabularyNonGALRITIXAssociatedLoaded)
                {
                    List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter>();
                    parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, vocabid));
                    parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, typecode.CodeValue));
                    const string sqlName1 = "ExternalVocabularyNonGALRITIXAssoc_Load1to2";
                    const string sqlName2 = "ExternalVocabularyNonGALRITIXAssoc_Load2to1";

                    using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(sqlName1, parms, null))
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Each row becomes a new object built directly, without going through
                            // the factory cache.
                            externalVocabularyNonGALRITIXAssociated.Add(new ExternalVocabularyNonGALRITIXAssociated(dr));
                        }
                    }

                    // The 1-to-2 query runs first, and the reverse 2-to-1 query runs only when
                    // that found nothing, so results from the two directions are never combined.
                    if (externalVocabularyNonGALRITIXAssociated.Count == 0)
                    {
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(sqlName2, parms, null))
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                externalVocabularyNonGALRITIXAssociated.Add(new ExternalVocabularyNonGALRITIXAssociated(dr));
                            }
                        }
                    }

                    // The flag is set only when something was found, so a concept with no
                    // associations runs both queries again on every call to
                    // GetExternalVocabularyNonGALRITIXAssociated.
                    if (externalVocabularyNonGALRITIXAssociated.Count > 0)
                    {
                        externalVocabularyNonGALRITIXAssociatedLoaded = true;
                    }
                }
            }
        }

        /// <summary>
        /// A null input gives an empty list, not null.
        /// </summary>
        internal static List<ExternalVocabularyNonGALRITIXAssociated> toTypedList(List<IUnivIDObject> items)
        {
            List<ExternalVocabularyNonGALRITIXAssociated> ret = new List<ExternalVocabularyNonGALRITIXAssociated>();

            if (items != null)
            {
                foreach (IUnivIDObject item in items)
                {
                    // Every item must be an ExternalVocabularyNonGALRITIXAssociated; any other type
                    // throws InvalidCastException.
                    ret.Add((ExternalVocabularyNonGALRITIXAssociated)item);
                }
            }

            return ret;
        }

        /// <summary>
        /// Obtain an instance of ExternalVocabularyNonGALRITIXAssociated associated with its vocabid and typecode
        /// </summary>
        /// <param name="vocabID">Vocabulary Id</param>
        /// <param name="typeCode">Vocabulary Type Code</param>
        public static ExternalVocabularyNonGALRITIXAssociated GetInstance(string vocabID, 
            ExternalVocabularyTypeCode typeCode)
        {
            UnivIDDomain domain =
                UnivIDObjectFactory.GetFactory(UnividType).UnivIDDomain;
            // The ID has the form EXTVOCABNONFDB+<type code>-<vocab ID>, the same layout that
            // Factory.GetInstance parses back; for type code AB and vocab ID 123 it is
            // EXTVOCABNONFDB+AB-123.
            UnivID myUnivID =
                new UnivID("EXTVOCABNONFDB+" + typeCode.CodeValue + "-" + vocabID);

            ExternalVocabularyNonGALRITIXAssociated ret = (ExternalVocabularyNonGALRITIXAssociated)myUnivID.GetInstance();
            // A null result means no instance was found for this ID, and only then is the history
            // checked.
            if (ret == null)
            {
                // checkForHistory gets the same vocab ID and type code; afterwards this method
                // still returns null unless that call throws.
                checkForHistory(vocabID, typeCode);
            }

            return ret;
        }

        /// <summary>
        /// gets instance or throws IDNotFoundException
        /// </summary>
        /// <param name="vocabID"></param>
        public static ExternalVocabularyNonGALRITIXAssociated GetInstanceX(string vocabID,
            ExternalVocabularyTypeCode typeCode)
        {
            ExternalVocabularyNonGALRITIXAssociated ret = null;

            UnivIDDomain domain =
                UnivIDObjectFactory.GetFactory(UnividType).UnivIDDomain;
            UnivID myUnivID =
                new UnivID("EXTVOCABNONFDB+" + typeCode.CodeValue + "-" + vocabID);

            // GetInstanceX differs from GetInstance in that a missing ID surfaces as
            // IDNotFoundException rather than a null return.
            try
            {
                ret = (ExternalVocabularyNonGALRITIXAssociated)myUnivID.GetInstanceX();
            }
            /* If we can't find exactly this VocabId (with this Typecode), then
             * this is a bad situation, that we need to check for, otherwise
             * calling applications might not handle correctly.
             */
            catch (IDNotFoundException)
            {
                checkForHistory(vocabID, typeCode);
                // The bare throw passes on the original IDNotFoundException with its stack trace
                // kept, after checkForHistory has run.
                throw;
            }

            return ret;
        }

        /*
         * instance methods
         */

        /// <summary>
        /// returns vocabId history
        /// </summary>
        public String[] GetIDHistory()
        {
            // The history loads on the first call; the returned array is a copy, so callers who
            // change it do not affect the stored list.
            loadIDHistory();
            return galritixVocabIDs.ToArray();
        }

        /// <summary>
        /// found associated in either direction... my scur may be anywhere
        /// </summary>
        public ExternalVocabularyNonGALRITIXAssociated[] GetExternalVocabularyNonGALRITIXAssociated()
        {
            // If an earlier load found no associations, this call runs both association queries
            // again before returning.
            loadExternalVocabularyNonGALRITIXAssociated();
            return externalVocabularyNonGALRITIXAssociated.ToArray();
        }

        public Boolean IsAlsoAssociatedConcept
        {
            get
            {
                // True whenever the same vocab ID and type code also resolve as an GALRITIX-associated
                // concept.
                ExternalVocabularyGALRITIXAssociated assocExtVocab = ExternalVocabularyGALRITIXAssociated.GetInstance(vocabid, typecode);

                if (assocExtVocab != null)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Runs a fresh lookup on each call with this object's vocab ID and type code; nothing is
        /// stored on the instance.
        /// </summary>
        public ExternalVocabularyGALRITIXAssociated GetAssociatedContext()
        {
            return ExternalVocabularyGALRITIXAssociated.GetInstance(vocabid, typecode);
        }

        /*
         * For object continuity, metaphone fields are included in the SELECTS, but need
         * not be stored within this object. Instead, just save them in the cache:
         */
        /// <summary>
        /// Address &quot;metaphone sounds&quot; column positions
        /// </summary>
        private const int FLD_METAPHONE_EXTVOCABFDB_ID = 0;
        /// <summary>
        /// The metaphone rows hold the ID, code, sequence number and property value at positions 0
        /// to 3, each constant one past the previous.
        /// </summary>
        private const int FLD_METAPHONE_EXTVOCABFDB_CODE = FLD_METAPHONE_EXTVOCABFDB_ID + 1;
        private const int FLD_METAPHONE_SEQUENCENUMBER = FLD_METAPHONE_EXTVOCABFDB_CODE + 1;
        private const int FLD_METAPHONE_PROPERTYVALUE = FLD_METAPHONE_SEQUENCENUMBER + 1;
        
        private sealed class Factory : UnivIDObjectFactorySearchable
        {
            public override UnivIDDomain UnivIDDomain
            {
                // Instances belong to the GALRITIX domain, which matches the cache registered in
                // the outer class's static constructor.
                get { return UnivIDDomain.GALRITIX; }
            }
            private static ICache cache
            {
                // The cache is fetched from the static Cache registry on every access rather than
                // kept in a field.
                get { return Cache.GetCache(UnividType); }
            }
            private IUnivIDObject getItemFromCache(UnivID univID)
            {
                return cache.GetItem(univID);
            }

            public override IUnivIDObject GetInstance(UnivID univID)
            {
                // A cache hit returns at once, with no database access and no parsing of the ID.
                IUnivIDObject univIDObject = getItemFromCache(univID);
                if (univIDObject != null) return univIDObject;

                // e.g. EXTVOCABNONFDB+XX-zzzzz
                //      ----------        -----  species
                //                 -----        genus (we're parsing this here)
                string vocabID = univID.ToString().Substring(univID.ToString().IndexOf("-") + 1);
                // The type code is the text between the first plus sign and the first hyphen; for
                // EXTVOCABNONFDB+AB-123 the plus is at index 14 and the hyphen at 17, giving
                // Substring(15, 2) = AB, while the vocab ID above is everything after that first
                // hyphen, 123, so a vocab ID may itself contain hyphens.
                ExternalVocabularyTypeCode typeCode = ExternalVocabularyTypeCode.GetInstance(
                    univID.ToString().Substring(
                        univID.ToString().IndexOf("+") + 1,
                        univID.ToString().IndexOf("-") - 1 - univID.ToString().IndexOf("+"))
                    );

                const String sqlName = "ExternalVocabularyNonGALRITIXAssoc_Load";
                List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter>();
                parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, vocabID));
                parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, typeCode.CodeValue));

                using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(sqlName, parms, null))
                {

                    // When no rows come back, univIDObject stays null, and that null is what
                    // GetInstance returns for an unknown ID.
                    if (dt.Rows.Count > 0)
                    {
                        // Only the first row is used if the query returns more than one.
                        ExternalVocabularyNonGALRITIXAssociated myInstance = new ExternalVocabularyNonGALRITIXAssociated(dt.Rows[0]);

                        // Check cache again just before placing it there.
                        univIDObject = getItemFromCache(univID);
                        // If another thread cached the same ID while the query ran, its instance
                        // is returned and the one just built is dropped, so callers share one
                        // object per ID.
                        if (univIDObject == null)
                        {
                            univIDObject = myInstance;
                            cache.Put(myInstance);
                        }
                    }
                }

                return univIDObject;
            }

            protected override IUnivIDObject[] SearchEquals(SearchableText text)
            {
                // For an exact match, the text is bound unchanged as par1 and passed with the
                // equals operator.
                DataConnectionSQLParameter objectToFind
                    = new DataConnectionSQLParameter("par1", DbType.String, text.ToString());
                IUnivIDObject[] ret = processSearchResults(objectToFind, "=");

                return ret;
            }

            protected override IUnivIDObject[] SearchStartsWith(SearchableText text)
            {
                // StartsWithSql turns the text into a LIKE pattern that uses % as the wildcard.
                DataConnectionSQLParameter objectToFind
                    = new DataConnectionSQLParameter("par1", DbType.String, text.StartsWithSql('%'));
                IUnivIDObject[] ret = processSearchResults(objectToFind, "like");

                return ret;
            }

            protected override IUnivIDObject[] SearchContains(SearchableText text)
            {
                // ContainsSql turns the text into a LIKE pattern that uses % as the wildcard,
                // matching the text anywhere in the value.
                DataConnectionSQLParameter objectToFind
                    = new DataConnectionSQLParameter("par1", DbType.String, text.ContainsSql('%'));
                IUnivIDObject[] ret = processSearchResults(objectToFind, "like");

                return ret;
            }

            protected override IUnivIDObject[] SearchExhaustive(SearchableText text)
            {
                List<ExternalVocabularyNonGALRITIXAssociated> ret = new List<ExternalVocabularyNonGALRITIXAssociated>();

                const string sqlName = "ExternalVocabularyNonGALRITIXAssoc_Search_Exhaustive";

                String executionText = Utilities.GetSQLText(sqlName);
                // The exhaustive clause is generated against UPPER(a.desc_search) and formatted
                // into the stored SQL text, so this query runs with no bound parameters.
                executionText = string.Format(executionText, text.ExhaustiveSql('%', "UPPER(a.desc_search)"));

                // Each result row becomes a new object, and none of them is put into the cache.
                using (DataTable rows = DataConnectionDIF4.GetInstance().ExecuteSQL(sqlName, executionText))
                {
                    ExternalVocabularyNonGALRITIXAssociated item = null;
                    foreach (DataRow row in rows.Rows)
                    {
                        item = new ExternalVocabularyNonGALRITIXAssociated(row);
                        ret.Add(item);
                    }
                }

                return ret.ToArray();
            }

            private ExternalVocabularyNonGALRITIXAssociated[] processSearchResults(DataConnectionSQLParameter parm1, String searchOperator)
            {
                const string sqlName = "ExternalVocabularyNonGALRITIXAssoc_Search";

                List<ExternalVocabularyNonGALRITIXAssociated> ret = new List<ExternalVocabularyNonGALRITIXAssociated>();

                // The single parameter and the operator string are passed together to the shared
                // named search SQL, so these three search kinds differ only in operator and
                // pattern.
                using (DataTable rows = DataConnectionDIF4.GetInstance().ExecuteSQL(sqlName,
                    parm1, searchOperator))
                {
                    ExternalVocabularyNonGALRITIXAssociated item = null;
                    foreach (DataRow row in rows.Rows)
                    {
                        item = new ExternalVocabularyNonGALRITIXAssociated(row);
                        ret.Add(item);
                    }

                    // Returning inside the using block still disposes the table once the array has
                    // been built.
                    return ret.ToArray();
                }
            }

            protected override IUnivIDObject[] SearchStartsWithMetaphone(Metaphone metaphone)
            {
                // Each metaphone search variant passes its own SearchMethod to searchMetaphone,
                // which does all the work.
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

            /*
             * This one is big.
             * As is, SQL has a LOT of dependencies on Table name and column names.
             * This may end up requiring SQL-stored-procedure support... Oh well.
             */
            private IUnivIDObject[] searchMetaphone(Metaphone metaphone, SearchMethod searchMethod)
            {
                List<ExternalVocabularyNonGALRITIXAssociated> ret = new List<ExternalVocabularyNonGALRITIXAssociated>();

                // A metaphone that is not meaningful runs no query and gives back an empty array.
                if (metaphone.IsMeaningful)
                {
                    // search matched metaphone
                    string searchClause = "";
                    if (searchMethod.Equals(SearchMethod.TextEquals))
                    {
                        // Single quotes are doubled because the metaphone text goes straight into
                        // the SQL text as a quoted literal.
                        searchClause = string.Format("alt_desc_search = '{0}'",
                            metaphone.ToString().Replace("'", "''"));
                    }
                    else if (searchMethod.Equals(SearchMethod.StartsWith))
                    {
                        searchClause = string.Format("alt_desc_search like '{0}'", metaphone.StartsWithSql('%').Replace("'", "''"));
                    }
                    else if (searchMethod.Equals(SearchMethod.Contains))
                    {
                        searchClause = string.Format("alt_desc_search like '{0}'", metaphone.ContainsSql('%').Replace("'", "''"));
                    }
                    else if (searchMethod.Equals(SearchMethod.Exhaustive))
                    {
                        // For the exhaustive method, the metaphone builds the whole condition over
                        // alt_desc_search itself.
                        searchClause = metaphone.ExhaustiveSql('%', "alt_desc_search");
                    }

                    const string sqlName = "ExternalVocabularyNonGALRITIXAssociated_Search1";
                    // The chosen search clause is put into the placeholder of the stored SQL text
                    // before it is run.
                    string executionText = Utilities.GetSQLText(sqlName);
                    using (DataTable dt = DataConnectionDIF4.GetInstance()
                        .ExecuteSQL(sqlName, 
                        String.Format(executionText, searchClause)))
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            UnivID univID = new UnivID(  // this row should always have a univID [for an ExternalVocabularyNonGALRITIXAssociated]
                                Utils.GetString(row, "univid"));
                            // A row whose ID is already cached reuses that instance, so metaphone
                            // results share objects with GetInstance; only new objects are added,
                            // through PutLazy.
                            ExternalVocabularyNonGALRITIXAssociated extVocab =
                                cache.GetItem(univID) as ExternalVocabularyNonGALRITIXAssociated;
                            if (extVocab == null)
                            {
                                extVocab = new ExternalVocabularyNonGALRITIXAssociated(row);
                                cache.PutLazy(extVocab);
                            }
                            ret.Add(extVocab);
                        }
                    }
                }

                return ret.ToArray();
            }
        }
        
    }
}
