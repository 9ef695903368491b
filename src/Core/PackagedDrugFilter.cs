using System;
using System.Collections.Generic;
using System.Linq;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// This class defines the class type used for filtering packaged drug objects for drug databases
    /// </summary>
    public sealed class PackagedDrugFilter : DrugFilterMedName
    {   
        /// <summary>
        /// The global filter for the system
        /// </summary>
        private static  volatile PackagedDrugFilter globalFilter = new PackagedDrugFilter();

        /// <summary>
        /// Filters the given objects and returns the results as a typed list of packaged drugs
        /// </summary>
        /// <param name="itemsToFilter"></param>
        /// <returns></returns>
        internal List<PackagedDrug> FilterIUnivIDObjects(IUnivIDObject[] itemsToFilter)
        {
            // The base filter returns untyped results, and toTypedList turns them back into
            // packaged drugs for internal callers.
            return PackagedDrug.toTypedList(base.Filter(itemsToFilter));
        }   

        /// <summary>
        /// This method is used to control
        /// which items are included or excluded based on the settings
        /// of the filter.
        /// </summary>
        /// <param name="itemsToFilter"></param>
        /// <returns></returns>
        public PackagedDrug[] Filter(PackagedDrug[] itemsToFilter)
        {
            List<PackagedDrug> filteredItems;
            // The base filter decides inclusion; this method only restores the element type of
            // what it kept.
            List<IUnivIDObject> results = base.Filter(itemsToFilter);
            filteredItems = new List<PackagedDrug>();

            foreach (IUnivIDObject item in results)
            {
                // The cast holds because the base filter returns only items taken from the
                // packaged drug array passed in.
                filteredItems.Add((PackagedDrug)item);
            }

            return filteredItems.ToArray();
        }

        /// <summary>
        /// This property is used to obtain or assign the global packaged drug filter
        /// </summary>
        public static PackagedDrugFilter GlobalPackagedDrugFilter
        {
            get { return globalFilter; }
            set
            {
                // A null global filter is rejected so readers of the property never get null; it
                // starts as a default filter.
                if (value == null)
                {
                    throw new ArgumentException(Utilities.GetResourceMessageString("DrugFilter_NullFilter"), "GlobalPackagedDrugFilter");
                }
                // The field is volatile, so a filter assigned here is seen at once by other
                // threads reading the property.
                globalFilter = value;
            }
        }
    }
}
