// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System;
using System.Collections.Generic;
using System.Data;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// A clinical code table (units, routes, dose forms ...): read whole from the database on first
    /// use and then kept by id, so each code is one shared instance.
    /// </summary>
    internal sealed class CodeTable<T> where T : class, IUnivIDObject
    {
        private readonly string sqlText;
        private readonly Func<DataRow, T> create;
        private readonly object sync = new object();
        private Dictionary<int, T> items;
        private T[] all;

        internal CodeTable(string sqlText, Func<DataRow, T> create)
        {
            this.sqlText = sqlText;
            this.create = create;
        }

        /// <summary>
        /// The code of this id, or null.
        /// </summary>
        internal T Get(int id)
        {
            T item;
            load().TryGetValue(id, out item);
            return item;
        }

        /// <summary>
        /// The code of this id; throws IDNotFoundException when there is none.
        /// </summary>
        internal T GetX(int id, UnivIDType type)
        {
            T item = Get(id);
            if (item == null)
            {
                throw new IDNotFoundException(new UnivID(UnivIDDomain.GALRITIX, type, id));
            }
            return item;
        }

        /// <summary>
        /// All codes in the order of the SQL.
        /// </summary>
        internal T[] GetAll()
        {
            load();
            return (T[])all.Clone();
        }

        private Dictionary<int, T> load()
        {
            lock (sync)
            {
                if (items == null)
                {
                    Dictionary<int, T> map = new Dictionary<int, T>();
                    List<T> list = new List<T>();
                    DataTable table = DataConnectionAPIShared.GetInstance().ExecuteSQLText(sqlText, new List<DataConnectionSQLParameter>());
                    foreach (DataRow row in table.Rows)
                    {
                        T item = create(row);
                        map[item.ID.IDAsInt] = item;
                        list.Add(item);
                    }
                    all = list.ToArray();
                    items = map;
                }
                return items;
            }
        }
    }

    /// <summary>
    /// Resolves the UnivIDs of a code table.
    /// </summary>
    internal sealed class CodeTableFactory<T> : UnivIDObjectFactory where T : class, IUnivIDObject
    {
        private readonly CodeTable<T> table;

        internal CodeTableFactory(CodeTable<T> table)
        {
            this.table = table;
        }

        public override UnivIDDomain UnivIDDomain
        {
            get { return UnivIDDomain.GALRITIX; }
        }

        public override IUnivIDObject GetInstance(UnivID univID)
        {
            return univID.Domain.Equals(UnivIDDomain) ? table.Get(univID.IDAsInt) : null;
        }
    }
}
