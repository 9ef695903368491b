using System;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// Represents a search method and phonetic search filter.  This Global filter is settable/gettable at the DataItemControl level.
	/// </summary>
	public sealed class SearchFilter
	{

		/// <summary>
		/// The phonetic search type for all searches.
		/// </summary>
		private PhoneticSearch phoneticSearch;

		/// <summary>
		/// Defaults are AfterEmpty and StartsWith, so a new filter matches the global default until
		/// it is changed.
		/// </summary>
		public SearchFilter()
		{
			phoneticSearch = PhoneticSearch.AfterEmpty;
			searchMethod = SearchMethod.StartsWith;
		}
	

		/// <summary>
		/// Gets or sets the phonetic search type for all searches.
		/// </summary>
		public PhoneticSearch PhoneticSearch {
			get { return phoneticSearch; }
			set {
				// Rejecting null means readers of this property never need a null check.
				if (value == null) {
					throw new ArgumentException(Utilities.GetResourceMessageString("SearchFilter_NullPhoneticSearch"),  "PhoneticSearch");
				}
				phoneticSearch = value;
			}
		}

		/// <summary>
		/// The SearchMethod used on a search
		/// </summary>
		private SearchMethod searchMethod;
		/// <summary>
		/// Gets or sets the SearchMethod used on a search
		/// </summary>
		public SearchMethod SearchMethod 
		{ 
			get { return searchMethod; }
			set
			{
				// SearchMethod is a class rather than an enum, so null is possible and is rejected
				// here.
				if (value == null)
				{
					throw new ArgumentException(Utilities.GetResourceMessageString("SearchFilter_NullSearchMethod"),"SearchMethod");
				}
				searchMethod = value;
			}
		}



		/// <summary>
		/// Volatile, so a filter swapped in by one thread is seen by others. The setter replaces
		/// the whole object, but changing properties on the shared instance affects every user of
		/// it.
		/// </summary>
		private static volatile SearchFilter globalSearchFilter = new SearchFilter();


		/// <summary>
		/// Gets or sets the global search filter.
		/// </summary>
		public static SearchFilter GlobalSearchFilter 
		{ 
			get { return globalSearchFilter; }
			set
			{
				if (value == null)
				{
					throw new ArgumentException(Utilities.GetResourceMessageString("SearchFilter_NullFilter"),"GlobalSearchFilter");
				}
				globalSearchFilter = value;
			}
		}





	}
}
