// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System;
using System.Data;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// Base of the objects that are a code with a description.
    /// </summary>
    [Serializable]
    public abstract class CodeDescription : IUnivIDObject, IComparable
    {
        private readonly UnivID id;
        private readonly Multistring description;

        protected CodeDescription(UnivID id, Multistring description)
        {
            this.id = id;
            this.description = description;
        }

        // Reads the id from column 0 and the description text from column 1 of the row.
        protected CodeDescription(UnivIDType type, DataRow row)
            : this(new UnivID(domainOf(type), type, Utils.GetString(row, 0)), new Multistring(Utils.GetString(row, 1)))
        {
        }

        public virtual UnivID ID
        {
            get { return id; }
        }

        public virtual Multistring Description
        {
            get { return description; }
        }

        /// <summary>
        /// Orders by description text, then by id; null sorts first.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            if (obj == null)
                return 1;

            CodeDescription other = obj as CodeDescription;
            if (other == null)
                throw new InvalidCastException(String.Format(Utils.ClassCastException(this, obj), GetType().FullName, obj.GetType().FullName));

            int cmp = String.Compare(Convert.ToString(Description), Convert.ToString(other.Description), StringComparison.CurrentCultureIgnoreCase);
            if (cmp != 0)
                return cmp;

            return ID == null ? (other.ID == null ? 0 : -1) : ID.CompareTo(other.ID);
        }

        public override string ToString()
        {
            return Convert.ToString(Description);
        }

        public static IUnivIDObject GetInstance(UnivID id)
        {
            return id.GetInstance();
        }

        public static IUnivIDObject GetInstanceX(UnivID id)
        {
            return id.GetInstanceX();
        }

        public static CodeDescription GetInstance(UnivIDType type, int id)
        {
            return (CodeDescription)new UnivID(domainOf(type), type, id).GetInstance();
        }

        public static CodeDescription GetInstance(UnivIDType type, string id)
        {
            return (CodeDescription)new UnivID(domainOf(type), type, id).GetInstance();
        }

        public static CodeDescription GetInstanceX(UnivIDType type, int id)
        {
            return (CodeDescription)new UnivID(domainOf(type), type, id).GetInstanceX();
        }

        public static CodeDescription GetInstanceX(UnivIDType type, string id)
        {
            return (CodeDescription)new UnivID(domainOf(type), type, id).GetInstanceX();
        }

        private static UnivIDDomain domainOf(UnivIDType type)
        {
            UnivIDObjectFactory factory = UnivIDObjectFactory.GetFactory(type);
            return factory == null ? UnivIDDomain.GALRITIX : factory.UnivIDDomain;
        }
    }
}
