// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

namespace BrimeDex.APIShared
{
    /// <summary>
    /// Constants of the library.
    /// </summary>
    public static class GALRITIXConstants
    {
        /// <summary>
        /// Decimal places of clinical significance that amounts are rounded to.
        /// </summary>
        public const int CLINCALSIG = 5;
    }
}
