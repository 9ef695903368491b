using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Object containing the first and last billable dates for a medical
    /// condition.  In most case, a medical condition has only a first billable
    /// date.  The second billable date appears only when multiple versions of the
    /// same icd9 code are used for the same meaning.
    /// </summary>
    [Serializable]
    public sealed class MedicalConditionBillableHistory
    {
        #region Fields

        /// <summary>
        /// This is the internal table structure column that hold the first billable date
        /// </summary>
        private const Int32 FLD_FIRSTBILLABLEDATE = 2;

        /// <summary>
        /// This is the internal table structure column that holds the last billable date
        /// </summary>
        private const Int32 FLD_LASTBILLABLEDATE = 3;

        /// <summary>
        /// The First Bilable Date
        /// </summary>
        private volatile string firstBillableDate = string.Empty;

        /// <summary>
        /// The Last Billable Date
        /// </summary>
        private volatile string lastBillableDate = string.Empty;


        #endregion

        #region Constructors
        /// <summary>
        /// Creates the billable history from a data row.
        /// </summary>
        /// <param name="row"></param>
        internal MedicalConditionBillableHistory(DataRow row)
        {
            // Dates are stored as raw yyyyMMdd strings. An empty column leaves the field as
            // string.Empty.
            if (!string.IsNullOrEmpty(Utils.GetString(row, FLD_FIRSTBILLABLEDATE)))
            {
                firstBillableDate = Utils.GetString(row, FLD_FIRSTBILLABLEDATE);
            }
            if (!string.IsNullOrEmpty(Utils.GetString(row, FLD_LASTBILLABLEDATE)))
            {
                lastBillableDate = Utils.GetString(row, FLD_LASTBILLABLEDATE);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The First Bilable Date
        /// </summary>
        public string FirstBillableDate
        {
            get { return firstBillableDate; }
        }

        /// <summary>
        /// The Last Billable Date
        /// </summary>
        public string LastBillableDate
        {
            get { return lastBillableDate; }
        }


        #endregion

        #region Object methods

        /// <summary>
        /// Returns a string showing billable date range for the MedicalCondition, as follows:
        /// 
        /// 'Billable after 01/01/2007' 
        /// or 
        /// 'Billable between 01/01/2000 and 12/31/2005'.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // ToString parses the first date as yyyyMMdd, so a row without one makes this throw.
            // The output uses the current culture's short date format. For example, 20070101
            // becomes 1/1/2007 under en-US.
            string startDate = string.Empty;
            string endDate = string.Empty;

            startDate = DateTime.ParseExact(this.firstBillableDate, 
                "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture).ToShortDateString();

            // An empty last date means the range is open-ended.
            if (!this.lastBillableDate.Equals(string.Empty))
            {
                endDate = DateTime.ParseExact(this.lastBillableDate,
                    "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture).ToShortDateString();
            }
            else
            {
                return "Billable after " + startDate + ".";
            }

            return "Billable between " + startDate + " and " + endDate + ".";
        }

        /// <summary>
        /// Equality compares the formatted strings, so it depends on the current culture and also
        /// matches any object with the same ToString text.
        /// </summary>
        public override Boolean Equals(Object mcbh)
        {
            if (mcbh == null) { return false; }

            if (this.ToString().Equals(mcbh.ToString()))
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ base.GetHashCode();
        }

        #endregion
    }
}
