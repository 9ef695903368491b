/*
 * Adds no filtering of its own: the parameterless constructor and Filter both pass straight
 * through to DrugFilter.
 */
using System.Collections.Generic;

using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    public class DrugFilterMedName : DrugFilter
    {
        public DrugFilterMedName()
            : base()
        {
        }

        public override List<IUnivIDObject> Filter(IUnivIDObject[] itemsToFilter)
        {
            return base.Filter(itemsToFilter);
        }
    }
}
