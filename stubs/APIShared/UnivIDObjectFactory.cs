// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

namespace BrimeDex.APIShared
{
    /// <summary>
    /// Builds the objects of one UnivIDType from their ids.
    /// </summary>
    public abstract class UnivIDObjectFactory
    {
        public abstract UnivIDDomain UnivIDDomain { get; }

        public abstract IUnivIDObject GetInstance(UnivID univID);

        /// <summary>
        /// The factory registered for the type, or null.
        /// </summary>
        public static UnivIDObjectFactory GetFactory(UnivIDType type)
        {
            return type == null ? null : type.Factory;
        }
    }

    /// <summary>
    /// A factory that builds a new object on each request, in the GALRITIX domain.
    /// </summary>
    public abstract class UnividFactorySingleInstance : UnivIDObjectFactory
    {
        public override UnivIDDomain UnivIDDomain
        {
            get { return UnivIDDomain.GALRITIX; }
        }
    }

    /// <summary>
    /// A factory whose objects can be searched by text or by sound; a search a factory does not
    /// offer finds nothing.
    /// </summary>
    public abstract class UnivIDObjectFactorySearchable : UnivIDObjectFactory
    {
        protected internal virtual IUnivIDObject[] SearchAll()
        {
            return new IUnivIDObject[0];
        }

        protected internal virtual IUnivIDObject[] SearchEquals(SearchableText text)
        {
            return new IUnivIDObject[0];
        }

        protected internal virtual IUnivIDObject[] SearchStartsWith(SearchableText text)
        {
            return new IUnivIDObject[0];
        }

        protected internal virtual IUnivIDObject[] SearchContains(SearchableText text)
        {
            return new IUnivIDObject[0];
        }

        protected internal virtual IUnivIDObject[] SearchExhaustive(SearchableText text)
        {
            return new IUnivIDObject[0];
        }

        protected internal virtual IUnivIDObject[] SearchEqualsMetaphone(Metaphone metaphone)
        {
            return new IUnivIDObject[0];
        }

        protected internal virtual IUnivIDObject[] SearchStartsWithMetaphone(Metaphone metaphone)
        {
            return new IUnivIDObject[0];
        }

        protected internal virtual IUnivIDObject[] SearchContainsMetaphone(Metaphone metaphone)
        {
            return new IUnivIDObject[0];
        }

        protected internal virtual IUnivIDObject[] SearchExhaustiveMetaphone(Metaphone metaphone)
        {
            return new IUnivIDObject[0];
        }
    }
}
