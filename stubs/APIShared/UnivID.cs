// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System;
using System.Globalization;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// Universal id of an object: domain, type and id, written "DOMAIN.TYPE+id"
    /// (e.g. "GALRITIX.DISPDRUG+123"). A string without a domain ("CMM+1-42") is in the GALRITIX
    /// domain. The full id is everything after the first '+', so it may itself hold '-' or '+'.
    /// </summary>
    [Serializable]
    public class UnivID : IComparable
    {
        private readonly UnivIDDomain domain;
        private readonly UnivIDType univIDType;
        private readonly string id;

        public UnivID(string univID)
        {
            int plus = univID.IndexOf('+');
            if (plus < 0)
                throw new ArgumentException("Not a UnivID: " + univID, "univID");

            string head = univID.Substring(0, plus);
            id = univID.Substring(plus + 1);

            domain = UnivIDDomain.GALRITIX;
            int dot = head.IndexOf('.');
            if (dot >= 0)
            {
                domain = (UnivIDDomain)Enum.Parse(typeof(UnivIDDomain), head.Substring(0, dot), true);
                head = head.Substring(dot + 1);
            }

            univIDType = UnivIDType.GetInstance(head);
            if (univIDType == null)
                throw new ArgumentException("Unknown UnivID type: " + head, "univID");
        }

        public UnivID(UnivIDDomain domain, UnivIDType type, int id)
            : this(domain, type, id.ToString(CultureInfo.InvariantCulture))
        {
        }

        public UnivID(UnivIDDomain domain, UnivIDType type, string id)
        {
            this.domain = domain;
            this.univIDType = type;
            this.id = id;
        }

        public UnivIDDomain Domain
        {
            get { return domain; }
        }

        public UnivIDType UnivIDType
        {
            get { return univIDType; }
        }

        /// <summary>
        /// The id; for a qualified id "QUALIFIER-id" (e.g. a medical condition "07-4892") the part after the '-'.
        /// </summary>
        public string ID
        {
            get { return id.IndexOf('-') > 0 ? id.Substring(id.IndexOf('-') + 1) : id; }
        }

        public int IDAsInt
        {
            get { return int.Parse(ID, NumberStyles.Integer, CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// The object through the factory of this id's type; null when there is none.
        /// </summary>
        public IUnivIDObject GetInstance()
        {
            UnivIDObjectFactory factory = UnivIDObjectFactory.GetFactory(univIDType);
            if (factory == null)
                return null;

            try
            {
                return factory.GetInstance(this);
            }
            catch (IDNotFoundException)
            {
                return null;
            }
        }

        /// <summary>
        /// As GetInstance, but throws IDNotFoundException when there is no object.
        /// </summary>
        public IUnivIDObject GetInstanceX()
        {
            UnivIDObjectFactory factory = UnivIDObjectFactory.GetFactory(univIDType);
            IUnivIDObject item = factory == null ? null : factory.GetInstance(this);
            if (item == null)
                throw new IDNotFoundException(this);

            return item;
        }

        /// <summary>
        /// Orders by domain and type, then numerically when both ids are numbers, else by text.
        /// </summary>
        public int CompareTo(object obj)
        {
            UnivID other = obj as UnivID;
            if (other == null)
                return 1;

            int cmp = domain.CompareTo(other.domain);
            if (cmp == 0)
                cmp = String.CompareOrdinal(TypeName, other.TypeName);
            if (cmp != 0)
                return cmp;

            long a, b;
            if (long.TryParse(id, NumberStyles.Integer, CultureInfo.InvariantCulture, out a)
                && long.TryParse(other.id, NumberStyles.Integer, CultureInfo.InvariantCulture, out b))
                return a.CompareTo(b);

            return String.CompareOrdinal(id, other.id);
        }

        public override bool Equals(object obj)
        {
            UnivID other = obj as UnivID;
            return other != null && domain == other.domain && TypeName == other.TypeName && id == other.id;
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        public override string ToString()
        {
            return domain.ToString().ToUpperInvariant() + "." + TypeName + "+" + id;
        }

        private string TypeName
        {
            get { return univIDType == null ? null : univIDType.Name; }
        }
    }
}
