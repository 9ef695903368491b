namespace BrimeDex.DIF4.Core
{
    using System;

    /// <summary>
    /// This filter is used to filter a collection of RoutedGenerics.
    /// </summary>
    public sealed class RoutedGenericDrugFilter : DrugFilterGeneric
    {
        /// <summary>
        /// Returns a list of RoutedGenerics from the input IUnivIDObjects by calling Filter(BrimeDex.Vocabulary.IUnivIDObject[] itemsToFilter)
        /// </summary>
        /// <param name="itemsToFilter">list of IUnivIDObjects to filter.</param>
        /// <returns>List of RoutedGenerics</returns>
        internal System.Collections.Generic.List<RoutedGeneric> FilterIUnivIDObjects(BrimeDex.APIShared.IUnivIDObject[] itemsToFilter)
        {
            // Narrows the base Filter result to RoutedGeneric items through toTypedList.
            return RoutedGeneric.toTypedList(this.Filter(itemsToFilter));
        }

        /// <summary>
        /// Gets or sets the global RoutedGeneric drug filter.
        /// </summary>
        public static RoutedGenericDrugFilter GlobalRoutedGenericDrugFilter
        {
            get
            {
                return globalFilter;
            }

            set
            {
                // A null global filter is rejected, so readers of this property always receive an
                // instance.
                if (value == null)
                {
                    throw new System.ArgumentException(Utilities.GetResourceMessageString("DrugFilter_NullFilter"), "GlobalRoutedGenericDrugFilter");
                }

                // The backing field is volatile, so a filter swapped in on one thread is the one
                // other threads read next.
                globalFilter = value;
            }
        }

        /// <summary>
        /// GlobalRoutedGenericDrugFilter backing member;
        /// </summary>
        private static volatile RoutedGenericDrugFilter globalFilter = new RoutedGenericDrugFilter();

        /// <summary>
        /// Returns filtered array.
        /// </summary>
        /// <param name="itemsToFilter">An array composed of RoutedGeneric items.</param>
        /// <returns>RoutedGeneric array after filtering.</returns>
        public RoutedGeneric[] Filter(RoutedGeneric[] itemsToFilter)
        {
            // Viewing the typed array as IUnivIDObject[] routes the call to the base Filter
            // overload instead of back into this method.
            BrimeDex.APIShared.IUnivIDObject[] tempArray = itemsToFilter;
            return RoutedGeneric.toTypedList(this.Filter(tempArray)).ToArray();
        }
    }
}
