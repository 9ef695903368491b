using System;
using System.Collections.Generic;
using C = BrimeDex.APIShared.Content.Custom;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// Represents type that holds information of the various filters that can be used to filter search results of Routed Dose Form Concept objects.
	/// </summary>
	public sealed class RoutedDoseFormGenericDrugFilter : DrugFilterGeneric
	{
		/// <summary>
		/// Returns only the items from itemsToFilter that pass all filters.
		/// </summary>
		/// <param name="itemsToFilter">Array of Drug Objects to filter.</param>
		/// <returns>Array of Drugs items that pass all filters.</returns>
		internal  List<RoutedDoseFormGeneric> FilterIUnivIDObjects(BrimeDex.APIShared.IUnivIDObject[] itemsToFilter)
		{
			// Lets internal callers that hold untyped objects use the same base filtering and get
			// back a typed list.
			return RoutedDoseFormGeneric.toTypedList(base.Filter(itemsToFilter));
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public RoutedDoseFormGenericDrugFilter() 
			:base()
		{
		}

		/// <summary>
		/// Returns only the items from itemsToFilter that pass all filters.
		/// </summary>
		/// <param name="itemsToFilter">Array of Drug Objects to filter.</param>
		/// <returns>Array of Drugs items that pass all filters.</returns>
		public RoutedDoseFormGeneric[] Filter(RoutedDoseFormGeneric[] itemsToFilter)
		{   
			List<RoutedDoseFormGeneric> collection;

			// The base filter applies the rules. Each result comes from the input array, so it is
			// cast back to RoutedDoseFormGeneric below.
			List<BrimeDex.APIShared.IUnivIDObject> iUnivIDobjs = base.Filter(itemsToFilter);
			collection = new List<RoutedDoseFormGeneric>();
			foreach (BrimeDex.APIShared.IUnivIDObject iUD in iUnivIDobjs)
			{
				collection.Add((RoutedDoseFormGeneric)iUD);
			}
			return collection.ToArray();
		}




		/// <summary>
		/// Volatile, so a replacement filter is visible to all threads. Filter settings changed on
		/// the shared instance affect everyone who uses it.
		/// </summary>
		private static volatile RoutedDoseFormGenericDrugFilter globalFilter = new RoutedDoseFormGenericDrugFilter();
		/// <summary>
		/// Gets and sets the global filter.
		/// </summary>
		public static RoutedDoseFormGenericDrugFilter GlobalRoutedDoseFormGenericDrugFilter 
		{ 
			get { return globalFilter; }
			set
			{
				if (value == null)
				{
					throw new ArgumentException(Utilities.GetResourceMessageString("DrugFilter_NullFilter"),"GlobalRoutedDoseFormGenericDrugFilter");
				}
				globalFilter = value;
			}
		}
	}
}
