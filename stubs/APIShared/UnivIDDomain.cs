// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

namespace BrimeDex.APIShared
{
    /// <summary>
    /// The owner of an id: the vendor data or the customer's own data.
    /// </summary>
    public enum UnivIDDomain
    {
        GALRITIX,
        Custom
    }
}
