/*
 * Empty base class with a public parameterless constructor and no members.
 */
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
	public class ConceptFilterBase
	{
        
 
        public ConceptFilterBase()
        {

        }

    }
}
