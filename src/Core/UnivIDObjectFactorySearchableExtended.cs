// Stereotype: unividfactorysearchableextended
// Version: 4.4.9 (API v5) DNA:847-245-733

using System;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
     /// <summary>
     /// Adds two search hooks to the shared searchable factory.
     /// </summary>
     public abstract class UnivIDObjectFactorySearchableExtended : BrimeDex.APIShared.UnivIDObjectFactorySearchable
    {
        /// <summary>
        /// Text search, narrowed by both filters.
        /// </summary>
        protected internal abstract IUnivIDObject[] Search(SearchableText text, SearchFilter searchFilter, ConceptFilterBase conceptFilterBase);
        /// <summary>
        /// Phonetic search driven by a Metaphone key.
        /// </summary>
        protected internal abstract IUnivIDObject[] SearchPhonetic(Metaphone metaphone, SearchFilter searchFilter, ConceptFilterBase conceptFilterBase);
    }
}
