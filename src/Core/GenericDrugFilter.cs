#region Using Directives

using System;
using System.Collections.Generic;
using BrimeDex.APIShared; // utility functions

#endregion

namespace BrimeDex.DIF4.Core
{
    #region GenericDrugFilter

    /// <summary>
    /// Class -- virtual filter for generic healthterms.  Allows users to filter drugs
    /// from a 'master' list.
    /// </summary>
    public sealed class GenericDrugFilter : DrugFilterGeneric
    {
        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public GenericDrugFilter()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns all items (Generic Drugs) of a filtered list.
        /// </summary>
        /// <param name="itemsToFilter">Array of items that will be tested to find the 
        /// subset of items in the filtered list.</param>
        /// <returns>An array containing all items of a filtered list of Generic Drugs.</returns>
        public GenericDrug[] Filter(GenericDrug[] itemsToFilter)
        {
            List<GenericDrug> result;
            // Array covariance lets a GenericDrug[] be passed as IUnivIDObject[] without copying,
            // so the base filter can be shared across drug types.
            IUnivIDObject[] itemsAsIUnivIDObject = itemsToFilter; // treat all members of the array as IUnivIDObject
            List<IUnivIDObject> filterMemberArray = base.Filter(itemsAsIUnivIDObject); // converts back to a List<>
            result = new List<GenericDrug>();
            foreach (IUnivIDObject tempObject in filterMemberArray)
            {
                // The cast assumes the base filter only returns items taken from the input array;
                // anything else would throw InvalidCastException here.
                result.Add((GenericDrug)tempObject); // cast all the members back to Generic Drugs
            }
            return result.ToArray();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Returns a typed list containing array of items of a filtered list.
        /// </summary>
        /// <param name="itemsToFilter">Array of items that will be tested to find the 
        /// subset of items in the filtered list.</param>
        /// <returns>A typed list containing all items of a filtered list of Generic Drugs.</returns>
        internal List<GenericDrug> FilterIUnivIDObjects(IUnivIDObject[] itemsToFilter)
        {
            // This calls the public Filter overload with IUnivIDObject[], so non-GenericDrug items
            // reach the base filter before the typed conversion.
            return GenericDrug.toTypedList(Filter(itemsToFilter));
        }

        #endregion

        #region Singleton

        #region Public Properties

        /// <summary>
        /// volatile makes a filter swapped in by one thread visible to readers on other threads
        /// without locking.
        /// </summary>
        private static volatile GenericDrugFilter globalFilter = new GenericDrugFilter();

        /// <summary>
        /// Global filter object -- the singleton. (DrugFilter)
        /// </summary>
        public static GenericDrugFilter GlobalGenericDrugFilter
        {
            get { return globalFilter; }
            set
            {
                // Null is rejected so callers reading the global filter can always use it without
                // a null check.
                if (value == null)
                {
                    throw new ArgumentException(Utilities.GetResourceMessageString("DrugFilter_NullFilter"),
                        "GlobalGenericDrugFilter");
                }
                // Replacement is a single reference write; callers already holding the old filter
                // keep using it.
                globalFilter = value;
            }
        }    // global access path

        #endregion

        #endregion

    } // Class GenericDrugFilter

    #endregion
} // Namespace
