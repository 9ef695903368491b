/*
 * Represents one SNOMED CT allergen description row and loads these rows by ID or by text search.
 * ID lookups go through the nested Factory, which builds the query from stored SQL text plus
 * designation and active filters. Factory caches each ID query's result list and also caches each
 * row object under a value-set, vocab-ID and description-ID key, so lists and searches share
 * instances. Searches build a WHERE clause from the search method and either the plain or the
 * metaphone column, and are not cached as lists.
 */
using System;
using System.Collections.Generic;
using BrimeDex.APIShared;
using System.Data;

namespace BrimeDex.DIF4.Core.Interoperability
{
    [Serializable]
    public class SNOMEDAllergenCode
    {
        #region Private Variables
        /// <summary>
        /// These fields are set only in the constructor and no member changes them, so an instance
        /// does not change after it is built.
        /// </summary>
        InteroperableTypeClassification _valueSet = null;
        private string _id = null;
        private string _description = null;
        private InteroperableTypeCode _type = InteroperableTypeCode.SNOMED_CT;
        private string _addDate = null;
        private string _inactiveDate = null;
        private SNOMEDAllergenCodeDesignation _designation = SNOMEDAllergenCodeDesignation.Undefined;
        #endregion

        /// <summary>
        /// Reads columns by position: 0 value set ID, 1 code ID, 2 type code, 3 description, 4 and
        /// 5 dates as text, 6 designation cast to the enum. The load and search queries must both
        /// return columns in this order and must also carry the named columns used for cache keys.
        /// </summary>
        private SNOMEDAllergenCode(DataRow row)
        {
            _id = Utils.GetString(row, 1);
            _type = InteroperableTypeCode.GetInstance(Utils.GetString(row, 2));
            _description = Utils.GetString(row, 3);
            _valueSet = InteroperableTypeClassification.GetInstance(Utils.GetInt32(row, 0));
            _addDate = Utils.GetString(row, 4);
            _inactiveDate = Utils.GetString(row, 5);
            _designation = (SNOMEDAllergenCodeDesignation)Utils.GetInt32(row, 6);
        }

        public InteroperableTypeCode TypeCode
        {
            get {
                return this._type;
            }
        }

        #region Methods
        /// <summary>
        /// A null ID returns an empty array without querying; otherwise the lookup defaults to
        /// preferred designation and includes inactive codes. ToArray copies the list, so callers
        /// cannot change the cached list.
        /// </summary>
        public static SNOMEDAllergenCode[] GetInstance(string id, SNOMEDAllergenCodeDesignation type = SNOMEDAllergenCodeDesignation.Preferred, bool activeOnly = false)
        {
            if (id == null)
            {
                List<SNOMEDAllergenCode> list = new List<SNOMEDAllergenCode>();
                return list.ToArray();
            }
            else
            {
                return Factory.getInstance(id, type, activeOnly).ToArray();
            }
        }

        /// <summary>
        /// Same lookup as GetInstance, but an empty result counts as an error. A null ID or no rows
        /// throws IDNotFoundException whose ID joins the ID and the designation's integer value;
        /// for example, ID "X1" with a designation valued 2 gives "SNOMEDALRGN+X1-2".
        /// </summary>
        public static SNOMEDAllergenCode[] GetInstanceX(string id, SNOMEDAllergenCodeDesignation type = SNOMEDAllergenCodeDesignation.Preferred, bool activeOnly = false)
        {
            if (id == null)
            {
                throw new IDNotFoundException("SNOMEDALRGN+null-" + ((int)type));
            }
            else
            {
                List<SNOMEDAllergenCode> list = new List<SNOMEDAllergenCode>();
                list.AddRange(Factory.getInstance(id, type, activeOnly));
                if (list.Count == 0)
                {
                    throw new IDNotFoundException("SNOMEDALRGN+" + id + "-" + ((int)type));
                }

                return list.ToArray();
            }
        }

        public string ID
        {
            get
            {
                return _id;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
        }

        /// <summary>
        /// Returns the description, so a row with a null description gives a null string.
        /// </summary>
        public override string ToString()
        {
            return _description;
        }

        public InteroperableTypeClassification ValueSet
        {
            get { return _valueSet; }
        }

        public string AddDate
        {
            get { return _addDate; }
        }

        public string InactiveDate
        {
            get { return _inactiveDate; }
        }

        public SNOMEDAllergenCodeDesignation Designation
        {
            get { return _designation; }
        }
        #endregion

        #region Searching
        /// <summary>
        /// The four text searches differ only in the SearchMethod passed; Exhaustive leaves
        /// building the whole clause to SearchableText.
        /// </summary>
        public static SNOMEDAllergenCode[] SearchEquals(SearchableText text)
        {
            return Factory.processSearchResults(text, SearchMethod.TextEquals);
        }

        public static SNOMEDAllergenCode[] SearchContains(SearchableText text)
        {
            return Factory.processSearchResults(text, SearchMethod.Contains);
        }

        public static SNOMEDAllergenCode[] SearchStartsWith(SearchableText text)
        {
            return Factory.processSearchResults(text, SearchMethod.StartsWith);
        }

        public static SNOMEDAllergenCode[] SearchExhaustive(SearchableText text)
        {
            return Factory.processSearchResults(text, SearchMethod.Exhaustive);
        }

        /// <summary>
        /// The metaphone variants run the same search query but compare against alt_term_search
        /// instead of term_search.
        /// </summary>
        public static SNOMEDAllergenCode[] SearchEqualsMetaphone(Metaphone text)
        {
            return Factory.searchMetaphone(text, SearchMethod.TextEquals);
        }

        public static SNOMEDAllergenCode[] SearchContainsMetaphone(Metaphone text)
        {
            return Factory.searchMetaphone(text, SearchMethod.Contains);
        }

        public static SNOMEDAllergenCode[] SearchStartsWithMetaphone(Metaphone text)
        {
            return Factory.searchMetaphone(text, SearchMethod.StartsWith);
        }

        public static SNOMEDAllergenCode[] SearchExhaustiveMetaphone(Metaphone text)
        {
            return Factory.searchMetaphone(text, SearchMethod.Exhaustive);
        }
        #endregion

        #region Factory Class
        class Factory
        {
            /// <summary>
            /// The cache name is registered once, in the static constructor, before the cache
            /// property first looks it up by this name.
            /// </summary>
            private const string CACHE_NAME = "SNOWMEDALLERGENCODE";

            static Factory()
            {
                Cache.Register(CACHE_NAME, new GALRITIXObjectCache(UnivIDDomain.GALRITIX));
            }

            /// <summary>
            /// Looked up by name on every access rather than held in a field.
            /// </summary>
            public static ICache cache
            {
                get
                {
                    return Cache.GetCache(CACHE_NAME);
                }
            }

            /// <summary>
            /// Defaults to All here, while the public entry points default to Preferred. The
            /// designation filter is appended only when the designation is not All, and the active
            /// filter only when activeOnly is true. Both are appended after the stored SQL text,
            /// and the ID is bound as parameter par1.
            /// </summary>
            internal static List<SNOMEDAllergenCode> getInstance(string id, SNOMEDAllergenCodeDesignation type = SNOMEDAllergenCodeDesignation.All, bool activeOnly = false)
            {
                List<SNOMEDAllergenCode> snomedcodes = null;
                System.Text.StringBuilder sql = new System.Text.StringBuilder(Utilities.GetSQLText("SNOMEDCode_Load"));
                if (type != SNOMEDAllergenCodeDesignation.All)
                {
                    sql.AppendFormat(" and sct_type_id = {0}", Convert.ToInt32(type));
                }
                if (activeOnly == true)
                {
                    sql.Append(" and inactive_date is null");
                }

                // The list key covers every input that changes the query: ID "X1", designation
                // value 2 and activeOnly false give "SNOWMEDALLERGENCODE-X1-2-False".
                string key = "SNOWMEDALLERGENCODE-" + id + "-" + Convert.ToInt32(type) + "-" + activeOnly.ToString();
                // The as cast yields null both on a cache miss and on an entry of another type,
                // and either case reloads from the database. The cached list itself is returned,
                // so callers copy it before handing it out.
                snomedcodes = cache.GetItem(key) as List<SNOMEDAllergenCode>;

                if (snomedcodes == null)
                {
                    List<DataConnectionSQLParameter> p = new List<DataConnectionSQLParameter>(1);
                    p.Add(new DataConnectionSQLParameter("par1", System.Data.DbType.String, id));
                    using (DataTable datatable = DataConnectionDIF4.GetInstance().ExecuteSQL("SNOMEDCode_Load", sql.ToString(), p))
                    {
                        snomedcodes = new List<SNOMEDAllergenCode>(datatable.Rows.Count);
                        foreach (DataRow row in datatable.Rows)
                        {
                            // Items are keyed by row identity, not by the requested ID, so a row
                            // already built by another lookup or search is reused instead of
                            // rebuilt.
                            string itemkey = "SNOWMEDALLERGENCODE-" + Utils.GetString(row, "snomed_value_set_id") + "-" +
                                            Utils.GetString(row, "extvocabid") + "-" +
                                            Utils.GetString(row, "sct_description_id");
                            SNOMEDAllergenCode item = cache.GetItem(itemkey) as SNOMEDAllergenCode;
                            if (item == null)
                            {
                                item = new SNOMEDAllergenCode(row);
                                cache.Put(itemkey, item);
                            }
                            snomedcodes.Add(item);
                        }
                        // An empty list is cached too, so repeating an unknown ID is answered from
                        // the cache while the entry remains.
                        cache.Put(key, snomedcodes);
                    }
                }

                return snomedcodes;
            }

            internal static SNOMEDAllergenCode[] processSearchResults(SearchableText text, SearchMethod searchMethod)
            {
                List<SNOMEDAllergenCode> snomedcodes = new List<SNOMEDAllergenCode>();
                // Text that is not meaningful returns an empty array with no query. A method other
                // than the four handled leaves the clause empty, and that empty string is still
                // formatted into the stored SQL.
                if (text.IsMeaningful)
                {
                    string where = "";

                    if (searchMethod.Equals(SearchMethod.TextEquals))
                    {
                        where = string.Format("term_search = '{0}'", text.ToString());
                    }
                    else if (searchMethod.Equals(SearchMethod.StartsWith))
                    {
                        where = string.Format("term_search like '{0}'", text.StartsWithSql('%'));
                    }
                    else if (searchMethod.Equals(SearchMethod.Contains))
                    {
                        where = string.Format("term_search like '{0}'", text.ContainsSql('%'));
                    }
                    else if (searchMethod.Equals(SearchMethod.Exhaustive))
                    {
                        where = text.ExhaustiveSql('%', "term_search");
                    }
                    // The clause is inserted with string.Format, so the stored search text must
                    // hold a {0} placeholder and no other unescaped braces.
                    string sql = Utilities.GetSQLText("SNOMEDCode_Search");
                    using (DataTable datatable = DataConnectionDIF4.GetInstance().ExecuteSQL("SNOMEDCode_Search", string.Format(sql, where)))
                    {
                        foreach (DataRow row in datatable.Rows)
                        {
                            string key = "SNOWMEDALLERGENCODE-" + Utils.GetString(row, "snomed_value_set_id") + "-" +
                                            Utils.GetString(row, "extvocabid") + "-" +
                                            Utils.GetString(row, "sct_description_id");
                            SNOMEDAllergenCode item = cache.GetItem(key) as SNOMEDAllergenCode;
                            if (item == null)
                            {
                                item = new SNOMEDAllergenCode(row);
                                // Search hits are stored with PutLazy rather than Put; the hit
                                // list itself is not cached, so every search runs its query.
                                cache.PutLazy(key, item);
                            }
                            snomedcodes.Add(item);
                        }
                    }
                }
                return snomedcodes.ToArray();
            }

            internal static SNOMEDAllergenCode[] searchMetaphone(Metaphone metaphone, SearchMethod searchMethod)
            {
                List<SNOMEDAllergenCode> snomedcodes = new List<SNOMEDAllergenCode>();
                // Mirrors processSearchResults step for step; only the input type and the
                // alt_term_search column differ.
                if (metaphone.IsMeaningful)
                {
                    string where = "";

                    if (searchMethod.Equals(SearchMethod.TextEquals))
                    {
                        where = string.Format("alt_term_search = '{0}'", metaphone.ToString());
                    }
                    else if (searchMethod.Equals(SearchMethod.StartsWith))
                    {
                        where = string.Format("alt_term_search like '{0}'", metaphone.StartsWithSql('%'));
                    }
                    else if (searchMethod.Equals(SearchMethod.Contains))
                    {
                        where = string.Format("alt_term_search like '{0}'", metaphone.ContainsSql('%'));
                    }
                    else if (searchMethod.Equals(SearchMethod.Exhaustive))
                    {
                        where = metaphone.ExhaustiveSql('%', "alt_term_search");
                    }
                    string sql = Utilities.GetSQLText("SNOMEDCode_Search");
                    using (DataTable datatable = DataConnectionDIF4.GetInstance().ExecuteSQL("SNOMEDCode_Search", string.Format(sql, where)))
                    {
                        foreach (DataRow row in datatable.Rows)
                        {
                            string key = "SNOWMEDALLERGENCODE-" + Utils.GetString(row, "snomed_value_set_id") + "-" +
                                            Utils.GetString(row, "extvocabid") + "-" +
                                            Utils.GetString(row, "sct_description_id");
                            SNOMEDAllergenCode item = cache.GetItem(key) as SNOMEDAllergenCode;
                            if (item == null)
                            {
                                item = new SNOMEDAllergenCode(row);
                                cache.PutLazy(key, item);
                            }
                            snomedcodes.Add(item);
                        }
                    }
                }
                return snomedcodes.ToArray();
            }
        }
        #endregion
    }
}
