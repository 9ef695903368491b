using BrimeDex.APIShared;
using System;
using System.Linq;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// encapsulation of a search result from an AHFS Monograph Search
    /// </summary>
    public sealed class AHFSMonographSearchResult
    {
        string monographID = string.Empty;
        string monographTitle = string.Empty;
        AHFSMonographSearchResultItem[] resultItems;
        string searchTerm = string.Empty;

        /// <summary>
        /// Values are stored as given. No null or empty checks are made.
        /// </summary>
        internal AHFSMonographSearchResult(string monographID, string monographTitle, AHFSMonographSearchResultItem[] resultItems, string searchTerm)
        {
            this.monographID = monographID;
            this.monographTitle = monographTitle;
            this.resultItems = resultItems;
            this.searchTerm = searchTerm;
        }

        /// <summary>
        /// ID of monograph
        /// </summary>
        public UnivID MonographID
        {
            // A new UnivID is built on each read, in the GALRITIX domain with type AHFSMONO, from the
            // stored id string.
            get { return new UnivID(UnivIDDomain.GALRITIX, UnivIDType.GetInstance("AHFSMONO"), monographID); }
        }

        /// <summary>
        /// Title of monograph
        /// </summary>
        public string MonographTitle
        {
            get { return this.monographTitle; }
        }
        
        /// <summary>
        /// Search term used for this class
        /// </summary>
        public string SearchTerm
        {
            get { return this.searchTerm; }
        }

        /// <summary>
        /// Range of search results found in this monograph
        /// </summary>
        public AHFSMonographSearchResultItem[] SearchResultItems
        {
            // The stored array itself is returned, so a caller's changes to its elements are seen
            // by every later reader.
            get { return this.resultItems; }
        }
    }
}
