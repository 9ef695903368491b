using BrimeDex.APIShared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrimeDex.DIF4.Core
{
   
    /// <summary>
    /// Filter to return specific values of RoutedDoseFormDrug.
    /// </summary>
    public sealed class RoutedDoseFormDrugFilter : DrugFilterMedName
    {
        /// <summary>
        /// Filter the supplied univid objects using AND like functionality. If more than 1 value is set.
        /// </summary>
        /// <param name="itemsToFilter">items to filter</param>
        /// <returns>items that meet the criteria</returns>
        internal List<RoutedDoseFormDrug> FilterIUnivIDObjects(IUnivIDObject[] itemsToFilter)
        {
            // Runs the base filter and converts the result to a typed list.
            return RoutedDoseFormDrug.toTypedList(Filter(itemsToFilter));
        }

        /// <summary>
        /// Initializes a new instance
        /// </summary>
        public RoutedDoseFormDrugFilter() : base()
        {

        }

        /// <summary>
        /// Filter the supplied items.
        /// </summary>
        /// <param name="itemsToFilter">items to filter</param>
        /// <returns>items that meet the filter criteria</returns>
        public RoutedDoseFormDrug[] Filter(RoutedDoseFormDrug[] itemsToFilter)
        {
            List<RoutedDoseFormDrug> typedcollection;
            IUnivIDObject[] untyped = itemsToFilter;

            // The cast below throws if the base filter returns anything other than a
            // RoutedDoseFormDrug.
            List<IUnivIDObject> filtereditems = this.Filter(untyped);

            typedcollection = new List<RoutedDoseFormDrug>();

            foreach (IUnivIDObject item in filtereditems)
            {
                typedcollection.Add((RoutedDoseFormDrug)item);
            }
            return typedcollection.ToArray();
        }
        /// <summary>
        /// Gets or sets the global routed dose form drug filter.
        /// </summary>
        /// <exception cref="ArgumentException">thrown if setting the filter too null.</exception>
        public static RoutedDoseFormDrugFilter GlobalRoutedDoseFormDrugFilter
        {
            get
            {
                return RoutedDoseFormDrugFilter.globalFilter;
            }
            set
            {
                // Null is refused, so the global filter always holds an instance.
                if (value == null)
                {
                    throw new ArgumentException(Utilities.GetResourceMessageString("DrugFilter_NullFilter"), "GlobalRoutedDoseFormDrugFilter");
                }

                RoutedDoseFormDrugFilter.globalFilter = value;
            }
        }

        #region Private data members.

        /// <summary>
        /// Volatile covers publishing the swapped reference, not later changes to that filter's
        /// properties.
        /// </summary>
        private static volatile RoutedDoseFormDrugFilter globalFilter = new RoutedDoseFormDrugFilter();
        #endregion
    }
}
