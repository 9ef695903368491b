// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// A type whose objects can be searched by text; the searches go to its factory.
    /// </summary>
    [Serializable]
    public class UnivIDTypeSearchable : UnivIDType
    {
        private readonly bool idAsIntValid;

        private UnivIDTypeSearchable(string id, string displayLabel, bool createsCacheFile, bool isMemoryOnly, UnivIDObjectFactory factory, bool idAsIntValid)
            : base(id, displayLabel, factory, false)
        {
            this.idAsIntValid = idAsIntValid;
        }

        public static UnivIDTypeSearchable Register(string id, string displayLabel, bool createsCacheFile, bool isMemoryOnly, UnivIDObjectFactory factory)
        {
            return Register(id, displayLabel, createsCacheFile, isMemoryOnly, factory, true);
        }

        /// <summary>
        /// idAsIntValid: false for types whose ids are not whole numbers (e.g. "CLASS+1-23").
        /// </summary>
        public static UnivIDTypeSearchable Register(string id, string displayLabel, bool createsCacheFile, bool isMemoryOnly, UnivIDObjectFactory factory, bool idAsIntValid)
        {
            return (UnivIDTypeSearchable)Add(new UnivIDTypeSearchable(id, displayLabel, createsCacheFile, isMemoryOnly, factory, idAsIntValid));
        }

        public bool IdAsIntValid
        {
            get { return idAsIntValid; }
        }

        private UnivIDObjectFactorySearchable searchFactory
        {
            get { return (UnivIDObjectFactorySearchable)Factory; }
        }

        public IUnivIDObject[] SearchEquals(SearchableText text)
        {
            return searchFactory.SearchEquals(text);
        }

        public IUnivIDObject[] SearchStartsWith(SearchableText text)
        {
            return searchFactory.SearchStartsWith(text);
        }

        public IUnivIDObject[] SearchContains(SearchableText text)
        {
            return searchFactory.SearchContains(text);
        }

        public IUnivIDObject[] SearchExhaustive(SearchableText text)
        {
            return searchFactory.SearchExhaustive(text);
        }

        public IUnivIDObject[] SearchEqualsMetaphone(Metaphone metaphone)
        {
            return searchFactory.SearchEqualsMetaphone(metaphone);
        }

        public IUnivIDObject[] SearchStartsWithMetaphone(Metaphone metaphone)
        {
            return searchFactory.SearchStartsWithMetaphone(metaphone);
        }

        public IUnivIDObject[] SearchContainsMetaphone(Metaphone metaphone)
        {
            return searchFactory.SearchContainsMetaphone(metaphone);
        }

        public IUnivIDObject[] SearchExhaustiveMetaphone(Metaphone metaphone)
        {
            return searchFactory.SearchExhaustiveMetaphone(metaphone);
        }
    }
}
