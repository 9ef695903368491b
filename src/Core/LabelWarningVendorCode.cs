using System;
using System.Data;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Represents the GALRITIX Label Warning Vendor Code type.
    /// </summary>
    [Serializable]
    public sealed class LabelWarningVendorCode
    {
        // Column ordinal for the fdbdLabelWarningVendor table
        private const int FLD_ID = 0;
        /// <summary>
        /// Ordinals are positional, so the query feeding this row must return columns in this
        /// order.
        /// </summary>
        private const int FLD_VERSIONCODE = 1;
        private const int FLD_VENDORCODE = 2;

        private GALRITIXCode versionCode = null;
        private string vendorCode = "";

        /// <summary>
        /// The column at FLD_ID is not read.
        /// </summary>
        internal LabelWarningVendorCode(DataRow row)
        {
            // The version is resolved against code type 75 and may be null when that value is not
            // found there.
            this.versionCode = GALRITIXCode.GetInstance(75, Convert.ToString(row[FLD_VERSIONCODE]));
            // Convert.ToString turns a DBNull cell into an empty string rather than null.
            this.vendorCode = Convert.ToString(row[FLD_VENDORCODE]);
        }

        /// <summary>
        /// Gets the version code for this label.
        /// </summary>
        public GALRITIXCode VersionCode
        {
            get { return versionCode; }
        }

        /// <summary>
        /// Gets the vendor code assigned to a specific label
        /// </summary>
        public string VendorCode
        {
            get { return vendorCode; }
        }
    }
}
