// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.
namespace BrimeDex.APIShared
{
    /// <summary>
    /// The kind of text held by a <see cref="Multistring"/> entry.
    /// </summary>
    public enum MultistringType
    {
        LongDescription,
        ShortDescription
    }
}
