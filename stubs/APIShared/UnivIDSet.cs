// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System;
using System.Collections;
using System.Collections.Generic;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// A set of UnivIDs in the order they were added.
    /// </summary>
    [Serializable]
    public class UnivIDSet : IEnumerable<UnivID>
    {
        private readonly List<UnivID> ids = new List<UnivID>();
        private readonly HashSet<UnivID> members = new HashSet<UnivID>();

        public UnivIDSet()
        {
        }

        public int Count
        {
            get { lock (ids) { return ids.Count; } }
        }

        public void Add(UnivID id)
        {
            lock (ids)
            {
                if (members.Add(id))
                    ids.Add(id);
            }
        }

        public void Add(IUnivIDObject item)
        {
            Add(item.ID);
        }

        public void AddAll(UnivIDSet set)
        {
            foreach (UnivID id in set)
                Add(id);
        }

        public bool Contains(UnivID id)
        {
            lock (ids) { return members.Contains(id); }
        }

        /// <summary>
        /// The objects of the ids, in order; an id that resolves to nothing gives null.
        /// </summary>
        public IUnivIDObject[] GetInstances()
        {
            UnivID[] copy;
            lock (ids) { copy = ids.ToArray(); }

            IUnivIDObject[] items = new IUnivIDObject[copy.Length];
            for (int i = 0; i < copy.Length; i++)
                items[i] = copy[i].GetInstance();
            return items;
        }

        public IEnumerator<UnivID> GetEnumerator()
        {
            UnivID[] copy;
            lock (ids) { copy = ids.ToArray(); }
            return ((IEnumerable<UnivID>)copy).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
