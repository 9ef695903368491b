using System;
using System.Text;

using BrimeDex.APIShared;
using System.Data;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// Represents a Duplicate Therapy Custom Allowance entity based on the provided Duplicate Therapy Class
    /// </summary>
    public sealed class DuplicateTherapyCustomAllowance : IComparable<DuplicateTherapyCustomAllowance>
    {
        //Database column indices
        private const int FLD_CATEGORY = 0;
        private const int FLD_ALLOWANCE = 1;

        private string category;

        private int allowance;

        /// <summary>
        /// The row is read by position: category in column 0, allowance in column 1.
        /// </summary>
        internal DuplicateTherapyCustomAllowance(DataRow row)
        {
            allowance = Utils.GetInt32(row, FLD_ALLOWANCE);
            category = Utils.GetString(row, FLD_CATEGORY);
        }

        /// <summary>
        /// Gets the Duplicate Allowance for a Custom Category
        /// </summary>
        public int DuplicateAllowance
        {
            get { return allowance; }
        }


        /// <summary>
        /// Gets the Custom Category that is associated with this Custom Allowance
        /// </summary>
        public string Category
        {
            get { return category; }
        }

        /// <summary>
        /// Performs comparison between Custom Allowances
        /// </summary>
        public int CompareTo(DuplicateTherapyCustomAllowance other)
        {
            // A null other sorts before this instance.
            if (other == null) return 1;

            // Sorts by category first and by allowance only when the categories are equal. A null
            // Category on this instance would throw.
            int result = Category.CompareTo(other.Category);
            if (result != 0) return result;

            return DuplicateAllowance.CompareTo(other.DuplicateAllowance);
        }
    }
}
