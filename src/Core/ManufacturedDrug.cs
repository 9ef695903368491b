#region Using Directives

using System;
using BrimeDex.APIShared;

#endregion

namespace BrimeDex.DIF4.Core
{
    #region ManufacturedDrug

    /// <summary>
    /// Represents a particular drug product produced by a manufacturer.  It will be associated
    /// with a generic drug.
    /// </summary>
    [Serializable]
    [Obsolete("ManufacturedDrug class is not recommended to be used for new implementations.")]
    public partial class ManufacturedDrug : IUnivIDObject, IComparable
    {
        #region Class EXTENSION POINT -- call IUnivIDObject Factory.Register

        /// <summary>
        /// Unividtype 'category' as defined by the conceptual-model unived-type.
        /// </summary>
        public static readonly UnivIDTypeSearchable UnividType = (UnivIDTypeSearchable)UnivIDTypeSearchable.Register(
            "MANDRUG",                                  // String id
            "Manufactured Drug",                        // String displayLabel
            true,                                       // bool createsCacheFile -- this object should be cached
            false,                                      // bool isMemoryOnly -- does not apply to this type
            new Factory());                             // UnivIDObjectFactory

        /// <summary>
        /// Nested Factory class per class extension guidelines
        /// </summary>
        private sealed partial class Factory : UnivIDObjectFactorySearchable
        {
            #region Obligatory derived members

            /// <summary>
            /// Specifies the source of the keys for this object, which will be used to allow client
            /// developers to better understand where different objects come from.
            /// </summary>
            public override UnivIDDomain UnivIDDomain
            {
                // Every key this factory yields is reported as coming from this one domain.
                get { return UnivIDDomain.GALRITIX; }
            }

            #endregion // Obligatory derived members

            #region Derived Searching

            /// <summary>
            /// Gets an IUnivIDObject instance for each object in the data store whose ID code property
            /// equals the given text. Results are not guaranteed to be unique or in any order.
            /// </summary>
            /// <param name="text">SearchableText</param>
            /// <returns>Array of IUnivIDObject instances</returns>
            protected override IUnivIDObject[] SearchEquals(SearchableText text)
            {
                // The text goes in as a bound parameter named "par1" rather than being spliced
                // into SQL, so any quotes in the search text stay data.
                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1",
                    System.Data.DbType.String, text.ToString());
                // Exact match uses "=" so no wildcard expansion applies; a '%' in the text is
                // compared literally.
                IUnivIDObject[] results = processSearchResults(parm1, "=");
                return results;
            }

            /// <summary>
            /// Gets an IUnivIDObject instance for each object in the data store whose ID code property
            /// starts with the given text. Results are not guaranteed to be unique or in any order.
            /// </summary>
            /// <param name="text">SearchableText</param>
            /// <returns>Array of IUnivIDObject instances</returns>
            protected override IUnivIDObject[] SearchStartsWith(SearchableText text)
            {
                // StartsWithSql appends the '%' wildcard to the text, so with "like" a search for
                // "ASP" matches codes beginning "ASP".
                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1",
                    System.Data.DbType.String, text.StartsWithSql('%'));
                // The operator must be "like"; with "=" the trailing '%' would be compared
                // literally and almost nothing would match.
                IUnivIDObject[] results = processSearchResults(parm1, "like");
                return results;
            }

            /// <summary>
            /// Gets an IUnivIDObject instance for each object in the data store whose ID code property
            /// contains the given text. Results are not guaranteed to be unique or in any order.
            /// </summary>
            /// <param name="text">SearchableText</param>
            /// <returns>Array of IUnivIDObject instances</returns>
            protected override IUnivIDObject[] SearchContains(SearchableText text)
            {
                // ContainsSql wraps the text in '%' on both sides, so "PIR" matches any code
                // holding "PIR" anywhere.
                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1",
                    System.Data.DbType.String, text.ContainsSql('%'));
                // Both "like" searches share the same parameter name and helper, so only the
                // pattern built above differs between them.
                IUnivIDObject[] results = processSearchResults(parm1, "like");
                return results;
            }

            #endregion

            #region Metaphone Overrides

            /// <summary>
            /// Searches the metaphones table with the provided metaphone (startswith).
            /// </summary>
            /// <returns>Array of IUnivIDObject instances</returns>
            protected override IUnivIDObject[] SearchStartsWithMetaphone(Metaphone metaphone)
            {
                // All three sound-alike searches share one helper and differ only in the
                // SearchMethod passed, so they stay consistent with one another.
                return searchMetaphone(metaphone, SearchMethod.StartsWith);
            }

            /// <summary>
            /// Searches the metaphones table with the provided metaphone (contains).
            /// </summary>
            /// <returns>Array of IUnivIDObject instances</returns>
            protected override IUnivIDObject[] SearchContainsMetaphone(Metaphone metaphone)
            {
                // Contains matching on metaphones gives the broadest and usually the largest
                // sound-alike result set.
                return searchMetaphone(metaphone, SearchMethod.Contains);
            }

            /// <summary>
            /// Searches the metaphones table with the provided metaphone (exact match).
            /// </summary>
            /// <returns>Array of IUnivIDObject instances</returns>
            protected override IUnivIDObject[] SearchEqualsMetaphone(Metaphone metaphone)
            {
                // TextEquals is the narrowest metaphone search: the whole stored metaphone must
                // equal the given one.
                return searchMetaphone(metaphone, SearchMethod.TextEquals);
            }

            #endregion
        } // Class Factory

        #endregion // Class EXTENSION POINT -- call IUnivIDObject Factory.Register
    } // Class ManufacturedDrug

    #endregion // ManufacturedDrug
} // Namespace
