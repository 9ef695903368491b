// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System.Collections.Specialized;
using System.Data;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// A factory for small code tables: on first use it runs the type's load-all SQL through the
    /// type's data connection and puts every row's object into the type's all-or-none cache.
    /// </summary>
    public abstract class AllOrNoneFactory : UnivIDObjectFactory
    {
        public override UnivIDDomain UnivIDDomain
        {
            get { return UnivIDDomain.GALRITIX; }
        }

        public override IUnivIDObject GetInstance(UnivID univID)
        {
            return GetCache().GetItem(univID);
        }

        /// <summary>
        /// The type's cache, loaded completely if it was not yet.
        /// </summary>
        public ICache GetCache()
        {
            Cache cache = (Cache)Cache.GetCache(GetUnivIDType());

            lock (cache)
            {
                // Loading is checked so that an object built during the load that looks up its own
                // type does not start the load again.
                if (cache.IsAllOrNoneCache && !cache.IsAllOrNoneLoaded && !cache.Loading)
                {
                    cache.Loading = true;
                    try
                    {
                        // Ordered, so the cache keeps the SQL's row order.
                        OrderedDictionary items = new OrderedDictionary();
                        using (DataTable table = GetDataConnection().ExecuteSQL(GetLoadAllSQL()))
                        {
                            foreach (DataRow row in table.Rows)
                            {
                                IUnivIDObject item = GetInstance(row);
                                items[item.ID] = item;
                            }
                        }
                        cache.PutAllOrNone(items);
                    }
                    finally
                    {
                        cache.Loading = false;
                    }
                }
            }

            return cache;
        }

        protected abstract IUnivIDObject GetInstance(DataRow row);

        /// <summary>
        /// The name of the SQL that returns every row of the type.
        /// </summary>
        protected abstract string GetLoadAllSQL();

        protected abstract UnivIDType GetUnivIDType();

        protected abstract IDataConnection GetDataConnection();
    }
}
