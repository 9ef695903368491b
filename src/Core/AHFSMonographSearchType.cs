using System;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Enumerated datatype for search type of AHFS Therapeutic Classes
    /// </summary>
    public sealed class AHFSMonographSearchType
    {
        #region Member Variables

        /// <summary>
        /// The service expects these string codes, so each must stay unique and unchanged.
        /// </summary>
        private const string GALRITIX_CODEVALUE_CONTAINS = "1";
        private const string GALRITIX_CODEVALUE_STARTSWITH = "2";

        private string id;

        #endregion
        #region Properties

        /// <summary>
        /// Contains
        /// </summary>
        public static readonly AHFSMonographSearchType Contains = new AHFSMonographSearchType(GALRITIX_CODEVALUE_CONTAINS);

        /// <summary>
        /// Starts With
        /// </summary>
        public static readonly AHFSMonographSearchType StartsWith = new AHFSMonographSearchType(GALRITIX_CODEVALUE_STARTSWITH);

        #endregion
        #region Constructors

        /// <summary>
        /// Enumerated datatype for search type of AHFS Therapeutic Classes
        /// </summary>
        /// <param name="id">Code value for type of search</param>
        private AHFSMonographSearchType(String id)
        {
            // With a private constructor, Contains and StartsWith are the only instances, so two
            // values match only when they are the same reference.
            this.id = id;
        }

        #endregion
    }
}
