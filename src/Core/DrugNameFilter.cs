#region File Description
//This class contains drug name extensions to the filter that is used to filter out objects according
//to user-specified logic
//
//Document control information:
//Updated: 10/19/2011 - Created
#endregion End File Description

using System;
using System.Collections.Generic;

using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{

    public sealed class DrugNameFilter : DrugFilterMedName
    {

        /// <summary>
        /// Runs the inherited filter on untyped items and turns the survivors into a
        /// List&lt;DrugName&gt; with DrugName.toTypedList, for callers inside the assembly.
        /// </summary>
        internal List<DrugName> FilterIUnivIDObjects(IUnivIDObject[] itemsToFilter)
        {
            return DrugName.toTypedList(base.Filter(itemsToFilter));
        }

        /// <summary>
        /// Hands the array to the inherited filter as IUnivIDObject[], then casts each kept item
        /// back to DrugName in the order the base list returns them.
        /// </summary>
        public DrugName[] Filter(DrugName[] itemsToFilter)
        {
            IUnivIDObject[] idOjects = itemsToFilter;
            List<IUnivIDObject> filtered = base.Filter(idOjects);

            List<DrugName> rDrugs = new List<DrugName>();

            foreach (IUnivIDObject id in filtered)
            {
                rDrugs.Add((DrugName)id);
            }

            return rDrugs.ToArray();
        }
        public static DrugNameFilter GlobalDrugNameFilter
        {
            get
            {
                return DrugNameFilter.globalFilter;
            }
            set
            {
                // The global filter can be replaced but not cleared; null throws ArgumentException
                // with the DrugFilter_NullFilter resource message.
                if (value == null)
                {
                    throw new ArgumentException(Utilities.GetResourceMessageString("DrugFilter_NullFilter"), "GlobalDrugNameFilter");
                }

                DrugNameFilter.globalFilter = value;
            }
        }

        /// <summary>
        /// Starts as a default DrugNameFilter; volatile lets a replacement assigned on one thread
        /// be seen by readers on others.
        /// </summary>
        private static volatile DrugNameFilter globalFilter = new DrugNameFilter();
    }
}
