// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System;
using System.Collections;
using System.Collections.Generic;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// In-memory cache, and the registry of caches by UnivIDType or by name. Put replaces an
    /// entry, PutLazy keeps an entry already there. An all-or-none cache holds either nothing or
    /// every object of its kind (filled at once by PutAllOrNone).
    /// </summary>
    public class Cache : ICache
    {
        private static readonly Dictionary<object, Cache> caches = new Dictionary<object, Cache>();

        private readonly Dictionary<object, object> items = new Dictionary<object, object>();
        private readonly bool isAllOrNoneCache;
        private bool isAllOrNoneLoaded;
        internal bool Loading;

        protected Cache(UnivIDDomain domain, bool isAllOrNoneCache)
        {
            this.isAllOrNoneCache = isAllOrNoneCache;
        }

        public static void Register(UnivIDType type, Cache cache)
        {
            lock (caches) { caches[type] = cache; }
        }

        public static void Register(string name, Cache cache)
        {
            lock (caches) { caches[name] = cache; }
        }

        public static ICache GetCache(UnivIDType type)
        {
            return find(type);
        }

        public static ICache GetCache(string name)
        {
            return find(name);
        }

        private static Cache find(object key)
        {
            lock (caches)
            {
                Cache cache;
                caches.TryGetValue(key, out cache);
                return cache;
            }
        }

        public bool IsAllOrNoneCache
        {
            get { return isAllOrNoneCache; }
        }

        public bool IsAllOrNoneLoaded
        {
            get { return isAllOrNoneLoaded; }
        }

        public virtual int CurrentSize
        {
            get { lock (items) { return items.Count; } }
        }

        public virtual IUnivIDObject GetItem(UnivID id)
        {
            return get(id) as IUnivIDObject;
        }

        public virtual object GetItem(string key)
        {
            return get(key);
        }

        public virtual void Put(IUnivIDObject item)
        {
            lock (items) { items[item.ID] = item; }
        }

        public virtual void Put(string key, object value)
        {
            lock (items) { items[key] = value; }
        }

        public virtual void PutLazy(IUnivIDObject item)
        {
            lock (items) { items.TryAdd(item.ID, item); }
        }

        public virtual void PutLazy(string key, object value)
        {
            lock (items) { items.TryAdd(key, value); }
        }

        /// <summary>
        /// Copies every value into the given array when it is large enough, otherwise into a new
        /// array of the same element type.
        /// </summary>
        public virtual object[] ToArray(object[] array)
        {
            lock (items)
            {
                if (array.Length < items.Count)
                    array = (object[])Array.CreateInstance(array.GetType().GetElementType(), items.Count);

                ICollection values = items.Values;
                values.CopyTo(array, 0);
                return array;
            }
        }

        /// <summary>
        /// Fills an all-or-none cache with every object of its kind, in the given order, and marks
        /// it loaded.
        /// </summary>
        public void PutAllOrNone(IDictionary allItems)
        {
            lock (items)
            {
                foreach (DictionaryEntry entry in allItems)
                    items[entry.Key] = entry.Value;
                isAllOrNoneLoaded = true;
            }
        }

        private object get(object key)
        {
            lock (items)
            {
                object value;
                items.TryGetValue(key, out value);
                return value;
            }
        }
    }

    /// <summary>
    /// The cache of one UnivIDType's objects.
    /// </summary>
    public class UnivIDCache : Cache
    {
        public UnivIDCache(UnivIDDomain domain, UnivIDType type)
            : base(domain, false)
        {
        }
    }

    /// <summary>
    /// The cache of one UnivIDType whose objects are all loaded at once by its AllOrNoneFactory.
    /// </summary>
    public class AllOrNoneUnivIDCache : Cache
    {
        public AllOrNoneUnivIDCache(UnivIDDomain domain, UnivIDType type)
            : base(domain, true)
        {
        }
    }

    /// <summary>
    /// A named cache of any objects (lists, lookups) kept under string keys.
    /// </summary>
    public class GALRITIXObjectCache : Cache
    {
        public GALRITIXObjectCache(UnivIDDomain domain)
            : base(domain, false)
        {
        }
    }
}
