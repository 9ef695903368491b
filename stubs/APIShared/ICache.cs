// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

namespace BrimeDex.APIShared
{
    /// <summary>
    /// A cache of objects keyed by UnivID or by a string.
    /// </summary>
    public interface ICache
    {
        int CurrentSize { get; }

        IUnivIDObject GetItem(UnivID id);

        object GetItem(string key);

        void Put(IUnivIDObject item);

        void Put(string key, object value);

        void PutLazy(IUnivIDObject item);

        void PutLazy(string key, object value);

        object[] ToArray(object[] array);
    }
}
