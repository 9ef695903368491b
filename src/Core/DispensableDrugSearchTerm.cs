using System;
using System.Data;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Stores the attributes for one search term. 
    /// </summary>
    [Serializable]
    public class DispensableDrugSearchTerm : IComparable<DispensableDrugSearchTerm>
    {
		#region constructor

		/// <summary>
		/// Creates a new <see cref="DispensableDrugSearchTerm">DispensableDrugSearchTerm</see> from a
		/// <see cref="DataRow">DataRow</see> created by a
		/// <see cref="DataSet">DataSet</see> or <see cref="DataTable">DataTable</see>.
		/// </summary>
		/// <param name="row">A <see cref="DataRow">DataRow</see> from the database.</param>
		internal DispensableDrugSearchTerm(DataRow row)
        {
            // GetInstance returns null for an unknown code, so SearchTermTypeCode can be null.
            SearchTermTypeCode = 
                DispensableDrugSearchTermType.GetInstance(
                    Utils.GetInt32(row,"searchtermtypecd"));
            SearchText = new Multistring(Utils.GetString(row, "textdisplay"));
            IsMedicalSupply = Utils.GetIndicator(row, "medicalsupplyind");
        }
        #endregion
        public DispensableDrugSearchTermType SearchTermTypeCode { get; private set; }
        public Multistring SearchText { get; private set; }
        public bool IsMedicalSupply { get; private set; }

        /// <summary>
        /// Provides the default search term sorting: by search text, 
        /// then by search term type, then by the medical supply indicator.
        /// </summary>
        /// <param name="other">DispensableDrugSearchTerm object</param>
        /// <returns>Comparison between this object and the next object</returns>
        public int CompareTo(DispensableDrugSearchTerm other)
        {
            // Null sorts before every term.
            if (other == null) return 1;

            int rv = SearchText.CompareTo(other.SearchText);
            if (rv != 0) return rv;

            // A null type sorts before any known type; only the text decides order before this
            // point.
            if (SearchTermTypeCode == null || other.SearchTermTypeCode == null)
                rv = (SearchTermTypeCode == null ? 0 : 1) - (other.SearchTermTypeCode == null ? 0 : 1);
            else
                rv = SearchTermTypeCode.CompareTo(other.SearchTermTypeCode);
            if (rv != 0) return rv;

            // With bool ordering, false sorts before true, so non-supply terms come first on a
            // tie.
            return IsMedicalSupply.CompareTo(other.IsMedicalSupply);
        }

        /// <summary>
        /// Returns the SearchText property as a string.
        /// </summary>
        /// <returns>The search text.</returns>
        public override string ToString() { return SearchText.ToString(); }

    }
}
