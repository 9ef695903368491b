// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.
namespace BrimeDex.APIShared
{
    /// <summary>
    /// The writing standard of a <see cref="Multistring"/> entry (null for plain text).
    /// </summary>
    public enum MultistringStandard
    {
        Tallman
    }
}
