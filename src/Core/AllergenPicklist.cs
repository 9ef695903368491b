/*
 * Registers the ALGNPICKLIST searchable univid type and supplies the factory that answers its text
 * and phonetic searches. Equality, starts-with and contains text searches run the named
 * AllergenPicklist_Search query with one bound parameter and an '=' or 'like' operator. Exhaustive
 * text searches and all phonetic searches work differently: they load stored SQL text by key and
 * fill its {0} placeholder with a generated where clause. Every result row carries a univid
 * string, which is resolved into its object with UnivID.GetInstance and added in row order. The
 * static constructor also registers a GALRITIX-domain cache for the type and makes three related
 * classes initialize.
 */
using BrimeDex.APIShared;
using System;
using System.Collections.Generic;
using System.Data;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Represents methods to perform a Allergen Picklist search. A picklist search searches 
    /// both the picklist description (for example 'Milk') and any associated cross-reference 
    /// descriptions for that allergen.  For example, a picklist search for 'Milk' would also 
    /// find the allergen 'Cheese' since Cheese is a cross-reference description for the allergen 
    /// picklist 'Milk'.
    /// </summary>
    internal class AllergenPicklist
    {
        #region Private Constants
        #region DB field indexes
        // Search Results
        private const int FLD_ID = 0;
        /// <summary>
        /// Column positions in the search result rows; FLD_ID holds the univid string of each hit.
        /// </summary>
        private const int FLD_DESCSEARCH = 1;
        #endregion
        #endregion
        #region Public, Static Methods
        /// <summary>
        /// Univid Type
        /// </summary>
        internal static readonly UnivIDTypeSearchable UnividType;
        /// <summary>
        /// Factory behind the ALGNPICKLIST searchable type; every search returns the objects whose
        /// univids the picklist query yields, so results can be of any registered GALRITIX type.
        /// </summary>
        private sealed class Factory : UnivIDObjectFactorySearchable
        {
            public override UnivIDDomain UnivIDDomain
            {
                get { return UnivIDDomain.GALRITIX; }
            }

            /// <summary>
            /// Gets an instace for computed univid
            /// </summary>
            /// <returns></returns>
            public override IUnivIDObject GetInstance(UnivID univID)
            {
                // Only GALRITIX-domain univids are resolved here; any other domain gets null rather
                // than an exception.
                if (!univID.Domain.Equals(UnivIDDomain))
                    return null;

                
                return univID.GetInstance();
            }

            protected override IUnivIDObject[] SearchEquals(SearchableText text)
            {
                // Equality search passes the text unchanged as the par1 parameter, so the named
                // query compares it with '=' against an exact value.
                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, (object)text.ToString());
                return processSearchResults(parm1, "=");
            }

            protected override IUnivIDObject[] SearchStartsWith(SearchableText text)
            {
                // The starts-with pattern built with % as the wildcard is matched with like; the
                // pattern still travels as a bound parameter rather than inside the SQL text.
                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, (object)text.StartsWithSql('%'));
                return processSearchResults(parm1, "like");
            }

            protected override IUnivIDObject[] SearchContains(SearchableText text)
            {
                // Same as starts-with, except the pattern from ContainsSql lets the text match
                // anywhere in the description.
                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, (object)text.ContainsSql('%'));

                return processSearchResults(parm1, "like");
            }

            protected override IUnivIDObject[] SearchExhaustive(SearchableText text)
            {
                List<IUnivIDObject> rv = new List<IUnivIDObject>();

                // The stored SQL text must carry a {0} placeholder for the where clause built
                // below; because String.Format is used, any literal braces in that text have to be
                // doubled or formatting throws a FormatException.
                string sql = Utilities.GetSQLText("AllergenPicklist_Search_Exhaustive");
                // ExhaustiveSql writes the whole condition against the descsearch column itself,
                // so unlike the other text searches no parameter is bound.
                string whereClause = text.ExhaustiveSql('%', "descsearch");
                sql = String.Format(sql, whereClause);

                // The using block disposes the table even if resolving a univid throws partway
                // through the rows.
                using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("AllergenPicklist_Search_Exhaustive", sql))
                {
                    // Returns UnivID
                    foreach (DataRow row in dt.Rows)
                    {
                        UnivID univID = new UnivID(Utils.GetString(row, FLD_ID));
                        // Rows are not deduplicated, so a univid returned twice appears twice in
                        // the result.
                        rv.Add(univID.GetInstance());
                    }
                }

                return rv.ToArray();
            }

            /// <summary>
            /// Shared by the three simple text searches: runs AllergenPicklist_Search with the
            /// given parameter and operator, then resolves column FLD_ID of each row into its
            /// object; a query with no rows yields an empty array.
            /// </summary>
            private IUnivIDObject[] processSearchResults(DataConnectionSQLParameter parm1, string searchOperator)
            {
                List<IUnivIDObject> rv = new List<IUnivIDObject>();
                DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("AllergenPicklist_Search", parm1, searchOperator);
                // Returns UnivID
                foreach (DataRow row in dt.Rows)
                {
                    UnivID univID = new UnivID(Utils.GetString(row, FLD_ID));
                    rv.Add(univID.GetInstance());
                }
                dt.Dispose();

                return rv.ToArray();
            }

            /// <summary>
            /// The four phonetic overrides differ only in the SearchMethod they pass to
            /// searchMetaphone.
            /// </summary>
            protected override IUnivIDObject[] SearchStartsWithMetaphone(Metaphone metaphone)
            {
                return this.searchMetaphone(metaphone, SearchMethod.StartsWith);
            }

            protected override IUnivIDObject[] SearchContainsMetaphone(Metaphone metaphone)
            {
                return this.searchMetaphone(metaphone, SearchMethod.Contains);
            }

            protected override IUnivIDObject[] SearchEqualsMetaphone(Metaphone metaphone)
            {
                return this.searchMetaphone(metaphone, SearchMethod.TextEquals);
            }

            protected override IUnivIDObject[] SearchExhaustiveMetaphone(Metaphone metaphone)
            {
                return this.searchMetaphone(metaphone, SearchMethod.Exhaustive);
            }

            /// <summary>
            /// Performs a search
            /// </summary>
            /// <param name="metaphone"></param>
            ///  <param name="searchMethod"></param>
            /// <returns></returns>
            private IUnivIDObject[] searchMetaphone(Metaphone metaphone, SearchMethod searchMethod)
            {
                List<IUnivIDObject> rv = new List<IUnivIDObject>();
                // A metaphone that is not meaningful returns an empty array without touching the
                // database.
                if (metaphone.IsMeaningful == true)
                {
                    string sqlKey = "";

                    // Builds one condition on the altdescsearch column; single quotes are doubled
                    // so the key stays one SQL literal, e.g. a key ab'c yields altdescsearch =
                    // 'ab''c'.
                    if (searchMethod.Equals(SearchMethod.TextEquals))
                    {
                        sqlKey += String.Format("altdescsearch = '{0}'", metaphone.ToString().Replace("'", "''"));
                    }
                    else if (searchMethod.Equals(SearchMethod.StartsWith))
                    {
                        sqlKey += String.Format("altdescsearch like '{0}'", metaphone.StartsWithSql('%').Replace("'", "''"));
                    }
                    else if (searchMethod.Equals(SearchMethod.Contains))
                    {
                        sqlKey += String.Format("altdescsearch like '{0}'", metaphone.ContainsSql('%').Replace("'", "''"));
                    }
                    else if (searchMethod.Equals(SearchMethod.Exhaustive))
                    {
                        // The exhaustive clause comes whole from ExhaustiveSql and is not
                        // quote-doubled here.
                        sqlKey += metaphone.ExhaustiveSql('%', "altdescsearch");
                    }

                    // The stored SQL's {0} placeholder receives the condition built above.
                    string sql = Utilities.GetSQLText("AllergenPicklistPhonetic_Search");
                    using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("AllergenPicklistPhonetic_Search", String.Format(sql, sqlKey)))  
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            // Phonetic result rows are read by the column name conceptunivid
                            // rather than by the FLD_ID position.
                            UnivID univID = new UnivID(Convert.ToString(row["conceptunivid"]));
                            rv.Add(univID.GetInstance());
                        }
                    }
                }

                return rv.ToArray();
            }

        }
        #endregion
        #region Static Constructor
        /// <summary>
        /// Static constructor that register itself with the univid type service
        /// </summary>
        static AllergenPicklist()
        {
            UnividType = UnivIDTypeSearchable.Register("ALGNPICKLIST", "Allergen Picklist Search", true, false, new Factory());
            // The cache is registered in the GALRITIX domain, the same domain the factory reports.
            BrimeDex.APIShared.Cache.Register(UnividType, new BrimeDex.APIShared.UnivIDCache(UnivIDDomain.GALRITIX, UnividType));

            // Reading these static fields makes the runtime initialize the AllergenGroup,
            // Ingredient and DrugName classes as a side effect; the locals themselves are never
            // used.
            var pAllergenGroup = AllergenGroup.UnividType;
            var pIngredient = Ingredient.UnividType;
            var pDrugName = DrugName.UnividType;
        }
        #endregion
    }
}
