using BrimeDex.APIShared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Filter to return specific values of DispensableDrug.
    /// </summary>
    public sealed class DispensableDrugFilter : DrugFilterMedName
    {
        /// <summary>
        /// Filter the supplied univid objects
        /// </summary>
        /// <param name="itemsToFilter">items to filter</param>
        /// <returns>items that meet the criteria</returns>
        internal List<DispensableDrug> FilterIUnivIDObjects(IUnivIDObject[] itemsToFilter)
        {
            // Runs the base filter and converts the result to a typed list.
            return DispensableDrug.toTypedList(Filter(itemsToFilter));
        }

        /// <summary>
        /// Initializes a new instance
        /// </summary>
        public DispensableDrugFilter() : base()
        {
            // Defaults: medical supplies included, search terms not filtered, and no search term
            // types selected.
            DispensableDrugSearchTermTypes = new List<DispensableDrugSearchTermType>();
            this.IncludeMedicalSupplies = true;
            this.IncludeSearchTerms = false;
        }
        /// <summary>
        /// Filter Search terms too
        /// </summary>
        public bool IncludeSearchTerms { get; set; }

        /// <summary>
        /// Filter these searchterm codes too.
        /// </summary>
        public List<DispensableDrugSearchTermType> DispensableDrugSearchTermTypes { get; private set; }

        /// <summary>
        /// Flag to include medical supplies
        /// </summary>
        public bool IncludeMedicalSupplies { get; set; }

        /// <summary>
        /// Filter the supplied items.
        /// </summary>
        /// <param name="itemsToFilter">items to filter</param>
        /// <returns>items that meet the filter criteria</returns>
        public DispensableDrug[] Filter(DispensableDrug[] itemsToFilter)
        {
            // The base filter works on IUnivIDObject; every item returned must be a
            // DispensableDrug or the cast below throws.
            List<DispensableDrug> typedcollection;
            IUnivIDObject[] untyped = itemsToFilter;

            List<IUnivIDObject> filtereditems = this.Filter(untyped);

            typedcollection = new List<DispensableDrug>();

            foreach (IUnivIDObject item in filtereditems)
            {
                typedcollection.Add((DispensableDrug)item);
            }
            return typedcollection.ToArray();
        }


        /// <summary>
        /// Gets or sets the global dispensable drug filter.
        /// </summary>
        /// <exception cref="ArgumentException">thrown if setting the filter too null.</exception>
        public static DispensableDrugFilter GlobalDispensableDrugFilter
        {
            get
            {
                return DispensableDrugFilter.globalFilter;
            }
            set
            {
                // Null is refused, so the getter never returns null.
                if (value == null)
                {
                    throw new ArgumentException(Utilities.GetResourceMessageString("DrugFilter_NullFilter"), "GlobalDispensableDrugFilter");
                }

                DispensableDrugFilter.globalFilter = value;
            }
        }
        #region Private data members.

        /// <summary>
        /// Volatile, so a filter set on one thread is seen by readers on others. Only the reference
        /// swap is covered; a shared instance whose settings are changed in place is not.
        /// </summary>
        private static volatile DispensableDrugFilter globalFilter = new DispensableDrugFilter();
        #endregion
    }
}
