namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// AHFS Monograph listing type
    /// </summary>
    public sealed class AHFSMonographListType
    {
        /// <summary>
        /// Holds "1", "2" or "3" for the matching listing choice.
        /// </summary>
        private string id;

        /// <summary>
        /// Private so the three static fields below are the only instances, and callers can compare
        /// choices by reference.
        /// </summary>
        private AHFSMonographListType(string id)
        {
            this.id = id;
        }
        /// <summary>
        /// Include all for list
        /// </summary>
        public static readonly AHFSMonographListType IncludeGeneralStatements = new AHFSMonographListType("1");
        /// <summary>
        /// Exclude General statements with listing
        /// </summary>
        public static readonly AHFSMonographListType ExcludeGeneralStatements = new AHFSMonographListType("2");
        /// <summary>
        /// only for list9ing
        /// </summary>
        public static readonly AHFSMonographListType OnlyGeneralStatements = new AHFSMonographListType("3");
    }
}
