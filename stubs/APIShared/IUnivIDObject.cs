// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

namespace BrimeDex.APIShared
{
    /// <summary>
    /// An object that is known by a UnivID.
    /// </summary>
    public interface IUnivIDObject
    {
        UnivID ID { get; }

        Multistring Description { get; }
    }
}
