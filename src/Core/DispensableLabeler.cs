using BrimeDex.APIShared;
using System;
using System.Data;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// The class represents the Labeler object for a DispensableDrug object. It represents the labeler of record for product, or what is commonly known 
    /// as the licensed labeler, marketer, or distributor of the product, as well as the labeler's ‘repackaging’ code. It also contains the flag indicating 
    /// whether the product's product name and the associated package name are linked, meaning that the 
    /// package description is derived from the product's product name and does not represent an authentic package/product combination.
    /// </summary>
    [Serializable]
    public sealed class DispensableLabeler : IComparable<DispensableLabeler>
    {
        #region Private Static Constants
        private const int FLD_LABLERID = 0;
        private const int FLD_REPACKAGER_CODE = 1;
        private const int FLD_PACKAGED_PROD_NAME_LINK_IND = 2;
        #endregion

        #region Private Member Variables
        private UnivID dipsDrugUnivID;
        private string laberlID;
        private string repackagerCode;
        private bool packageProdNameLinkInd;
        #endregion

        #region Constructors
        /// <summary>
        /// Stores raw ids and codes only; Labeler and RepackagerCode are looked up again on each
        /// property read.
        /// </summary>
        internal DispensableLabeler(UnivID dispDrugID, DataRow row)
        {
            this.dipsDrugUnivID = dispDrugID;
            this.laberlID = Utils.GetString(row, FLD_LABLERID);
            this.repackagerCode = Utils.GetString(row, FLD_REPACKAGER_CODE);
            this.packageProdNameLinkInd = Utils.GetIndicator(row, FLD_PACKAGED_PROD_NAME_LINK_IND);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Labeler of Record
        /// </summary>
        public Labeler Labeler { get { return BrimeDex.DIF4.Core.Labeler.GetInstance(this.laberlID); } }
        /// <summary>
        /// Repackager code
        /// </summary>
        public GALRITIXCode RepackagerCode { get { return GALRITIXCode.GetInstance(84, this.repackagerCode); } }
        /// <summary>
        /// Package Product name Link Indicator
        /// </summary>
        public bool PackagedProductNameLink { get { return this.packageProdNameLinkInd; } } 
        #endregion
        #region ToString Override
        /// <summary>
        /// Overide the ToString() method to return the labeler name
        /// </summary>
        public override string ToString()
        {
            // Throws NullReferenceException if the labeler id resolves to no Labeler.
            return this.Labeler.ToString();
        }
        #endregion
        #region IComparable Implementation
        /// <summary>
        /// Sort order: linked-name entries first, then by repackager code, then by labeler. A null
        /// other sorts before this instance.
        /// </summary>
        public int CompareTo(DispensableLabeler other)
        {
            // Put 'NULL' dispensable first, if there is one
            if (other == null)
                return 1;

            // Compare Package Product Name Link Indicator.  Order such that "True's" come before "False's"
            int comparison = this.PackagedProductNameLink.CompareTo(other.PackagedProductNameLink);
            if (comparison != 0)
            {
                // Entries where this is true sort first, whatever bool.CompareTo would give.
                if (this.PackagedProductNameLink)
                    return -1;

                return 1;
            }

            // Throws if RepackagerCode resolves to null for this instance.
            comparison = this.RepackagerCode.CompareTo(other.RepackagerCode);
            if (comparison != 0)
                return comparison;


            return this.Labeler.CompareTo(other.Labeler);
        }
        #endregion
    }

}
