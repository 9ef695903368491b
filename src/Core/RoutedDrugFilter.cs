#region File Description
//This class contains routed drug name extensions to the filter that is used to filter out objects according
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

    public sealed class RoutedDrugFilter : DrugFilterMedName
    {

        /// <summary>
        /// Internal entry for untyped input: filters through the base and converts the result to a
        /// List&lt;RoutedDrug&gt; via RoutedDrug.toTypedList.
        /// </summary>
        internal List<RoutedDrug> FilterIUnivIDObjects(IUnivIDObject[] itemsToFilter)
        {
            return RoutedDrug.toTypedList(base.Filter(itemsToFilter));
        }

        /// <summary>
        /// Array covariance lets the RoutedDrug[] pass as IUnivIDObject[] without copying; each
        /// item the base keeps is cast back, so a non-RoutedDrug result would throw
        /// InvalidCastException.
        /// </summary>
        public RoutedDrug[] Filter(RoutedDrug[] itemsToFilter)
        {
            IUnivIDObject[] idOjects = itemsToFilter;
            List<IUnivIDObject> filtered = base.Filter(idOjects);

            List<RoutedDrug> rDrugs = new List<RoutedDrug>();

            foreach (IUnivIDObject id in filtered)
            {
                rDrugs.Add((RoutedDrug)id);
            }

            return rDrugs.ToArray();
        }
        public static RoutedDrugFilter GlobalRoutedDrugFilter
        {
            get
            {
                return RoutedDrugFilter.globalFilter;
            }
            set
            {
                // Refusing null keeps the getter from ever handing out a null filter; the message
                // comes from the DrugFilter_NullFilter resource.
                if (value == null)
                {
                    throw new ArgumentException(Utilities.GetResourceMessageString("DrugFilter_NullFilter"), "GlobalRoutedDrugFilter");
                }

                RoutedDrugFilter.globalFilter = value;
            }
        }

        /// <summary>
        /// Shared default instance built when the class initializes; volatile makes a replacement
        /// set on one thread visible to others.
        /// </summary>
        private static volatile RoutedDrugFilter globalFilter = new RoutedDrugFilter();
    }
}
