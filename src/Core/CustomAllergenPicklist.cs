/*
 * Registers the CSTALGNPICKLIST searchable type, whose factory searches custom allergen picklist
 * descriptions. Text searches follow the standard picklist: the named
 * CustomAllergenPicklist_Search query with '=' or 'like', or an exhaustive where clause inserted
 * into stored SQL text. Phonetic searches take a different route: instead of querying a phonetic
 * column, they load every description and compare Metaphone codes in memory. Every matching row's
 * univid is resolved with GetInstanceX, and the type's cache lives in the Custom domain.
 */
using BrimeDex.APIShared;
using System;
using System.Collections.Generic;
using System.Data;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Represents methods to perform a Custom Allergen Picklist search. A picklist search searches 
    /// both the Custom Allergen picklist description (for example 'Milk') and any associated cross-reference 
    /// descriptions for that allergen.  For example, a Custom Allergen picklist search for 'Milk' would also 
    /// find the custom allergen 'Cheese' since Cheese is a cross-reference description for the Custom Allergen 
    /// picklist 'Milk'.
    /// </summary>
    internal class CustomAllergenPicklist
    {
        #region Private Constants
        #region DB field indexes
        // Search Results
        private const int FLD_ID = 0;
        /// <summary>
        /// Column positions of result rows; FLD_ID is the univid string of a hit, and
        /// searchMetaphone reads the same positions as plain 0 and 1.
        /// </summary>
        private const int FLD_DESCSEARCH = 1;
        #endregion
        #endregion

        #region Public, Static Methods
        /// <summary>
        /// Univid Type
        /// </summary>
        internal static readonly UnivIDTypeSearchable UnividType;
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
                // The factory reports the GALRITIX domain although the cache is registered under the
                // Custom domain.
                if (!univID.Domain.Equals(UnivIDDomain))
                    return null;


                return univID.GetInstance();
            }

            protected override IUnivIDObject[] SearchEquals(SearchableText text)
            {
                // As in the standard picklist, the simple searches bind par1 and choose '=' for
                // exact text or 'like' for the % patterns built by StartsWithSql and ContainsSql.
                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, (object)text.ToString());
                return processSearchResults(parm1, "=");
            }

            protected override IUnivIDObject[] SearchStartsWith(SearchableText text)
            {
                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, (object)text.StartsWithSql('%'));
                return processSearchResults(parm1, "like");
            }

            protected override IUnivIDObject[] SearchContains(SearchableText text)
            {
                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, (object)text.ContainsSql('%'));

                return processSearchResults(parm1, "like");
            }

            protected override IUnivIDObject[] SearchExhaustive(SearchableText text)
            {
                List<IUnivIDObject> rv = new List<IUnivIDObject>();

                // The stored SQL must contain a {0} placeholder; the generated descsearch
                // condition is inserted there by String.Format, so any literal braces in that text
                // must be doubled.
                string sql = Utilities.GetSQLText("CustomAllergenPicklist_Search_Exhaustive");
                string whereClause = text.ExhaustiveSql('%', "descsearch");
                sql = String.Format(sql, whereClause);

                using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("CustomAllergenPicklist_Search_Exhaustive", sql))
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        UnivID univID = new UnivID(Utils.GetString(row, FLD_ID));
                        // Custom hits are resolved with GetInstanceX instead of the GetInstance
                        // used by the standard picklist.
                        rv.Add(univID.GetInstanceX());
                    }
                }

                return rv.ToArray();
            }

            /// <summary>
            /// Runs CustomAllergenPicklist_Search with the bound parameter and operator; an empty
            /// table gives an empty array, and duplicate univids are kept.
            /// </summary>
            private IUnivIDObject[] processSearchResults(DataConnectionSQLParameter parm1, string searchOperator)
            {
                List<IUnivIDObject> rv = new List<IUnivIDObject>();
                DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("CustomAllergenPicklist_Search", parm1, searchOperator);
                foreach (DataRow row in dt.Rows)
                {
                    UnivID univID = new UnivID(Utils.GetString(row, FLD_ID));
                    rv.Add(univID.GetInstanceX());
                }
                dt.Dispose();

                return rv.ToArray();
            }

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
                // Exhaustive phonetic search is carried out as a Contains match; searchMetaphone
                // has no Exhaustive branch, and any method it does not handle leaves isMatch
                // false.
                return this.searchMetaphone(metaphone, SearchMethod.Contains);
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
                // Returns an empty array without a query when the metaphone is not meaningful.
                if (metaphone.IsMeaningful)
                {
                    // Loads every custom description and computes each Metaphone in memory, so
                    // every phonetic search costs work in proportion to the whole table, not to
                    // the number of hits.
                    using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("CustomAllergenPicklist_LoadDescriptions"))
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            Metaphone checkMetaphone = new Metaphone(Utils.GetString(row, 1));
                            bool isMatch = false;
                            // The row's code is tested against the searched code, e.g. StartsWith
                            // asks whether the description's metaphone begins with the searched
                            // one.
                            if (searchMethod.Equals(SearchMethod.Contains))
                            {
                                isMatch = checkMetaphone.Contains(metaphone);
                            }
                            else if (searchMethod.Equals(SearchMethod.StartsWith))
                            {
                                isMatch = checkMetaphone.StartsWith(metaphone);
                            }
                            else if (searchMethod.Equals(SearchMethod.TextEquals))
                            {
                                isMatch = checkMetaphone.Equals(metaphone);
                            }

                            // If matched to search
                            if (isMatch)
                            {
                                // Column 0 holds the univid, the same position as FLD_ID.
                                UnivID univID = new UnivID(Utils.GetString(row, 0));
                                rv.Add(univID.GetInstanceX());
                            }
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
        static CustomAllergenPicklist()
        {
            // Cached in the Custom domain, unlike the GALRITIX-domain standard picklist.
            UnividType = UnivIDTypeSearchable.Register("CSTALGNPICKLIST", "Custom Allergen Picklist Search", true, false, new Factory());
            BrimeDex.APIShared.Cache.Register(UnividType, new BrimeDex.APIShared.UnivIDCache(UnivIDDomain.Custom, UnividType));

        }

        #endregion
    }
}
