using BrimeDex.APIShared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Filter to return specific values of DispensableGeneric.
    /// </summary>
    public sealed class DispensableGenericDrugFilter : DrugFilterGeneric
    {
        /// <summary>
        /// Filter using and AND option if more than 1 filter is set.
        /// </summary>
        /// <param name="itemsToFilter">items</param>
        /// <returns></returns>
        internal List<DispensableGeneric> FilterIUnivIDObjects(IUnivIDObject[] itemsToFilter)
        {
            // Runs the base filter and converts the result to a typed list.
            return DispensableGeneric.toTypedList(Filter(itemsToFilter));
        }
        /// <summary>
        /// Initializes a new instance
        /// </summary>
        public DispensableGenericDrugFilter() : base()
        {

        }

        /// <summary>
        /// Filter the supplied items.
        /// </summary>
        /// <param name="itemsToFilter">items to filter</param>
        /// <returns>items that meet the filter criteria</returns>
        public DispensableGeneric[] Filter(DispensableGeneric[] itemsToFilter)
        {
            List<DispensableGeneric> typedcollection;
            IUnivIDObject[] untyped = itemsToFilter;

            // The cast below assumes the base filter returns only items it was given.
            List<IUnivIDObject> filtereditems = this.Filter(untyped);

            typedcollection = new List<DispensableGeneric>();

            foreach (IUnivIDObject item in filtereditems)
            {
                typedcollection.Add((DispensableGeneric)item);
            }
            return typedcollection.ToArray();
        }
        /// <summary>
        /// Gets or sets the global dispensable generic drug filter.
        /// </summary>
        /// <exception cref="ArgumentException">thrown if setting the filter too null.</exception>
        public static DispensableGenericDrugFilter GlobalDispensableGenericDrugFilter
        {
            get
            {
                return DispensableGenericDrugFilter.globalFilter;
            }
            set
            {
                // Null is refused, so callers can use the getter without a null check.
                if (value == null)
                {
                    throw new ArgumentException(Utilities.GetResourceMessageString("DrugFilter_NullFilter"), "GlobalDispensableGenericDrugFilter");
                }

                DispensableGenericDrugFilter.globalFilter = value;
            }
        }

        #region Private data members.

        /// <summary>
        /// Volatile makes the replaced reference visible across threads; changes made to the
        /// filter's own settings are not covered.
        /// </summary>
        private static volatile DispensableGenericDrugFilter globalFilter = new DispensableGenericDrugFilter();
        #endregion
    }
}
