// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System.Globalization;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// Text forms of decimal amounts.
    /// </summary>
    public static class DecimalUtilities
    {
        /// <summary>
        /// The amount without trailing zeros, in the current culture (2.50 gives "2.5").
        /// </summary>
        public static string FormatForDisplay(this decimal value)
        {
            return value.ToString("0.############################", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The amount as the US safe-practice rules write it: a leading zero, no trailing zeros and
        /// thousands separated by commas (0.5, 5, 5,000).
        /// </summary>
        public static string FormatForUSISMP(this decimal value)
        {
            return value.ToString("#,0.############################", CultureInfo.InvariantCulture);
        }
    }
}
