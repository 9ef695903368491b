using System;
using System.Resources;
using System.Collections.Generic;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// A class representing filters used to restrict content returns to an application.
	/// </summary>
	public sealed class ClassificationFilter : DrugFilter
	{
		/// <summary>
		/// A static instance of this class provides a default value for the GlobalDrugFilter.
		/// </summary>
		private static volatile ClassificationFilter globalFilter = new ClassificationFilter();

		/// <summary>
		/// Filters an array of classifications returning a list of those that match the filter.
		/// </summary>
		/// <param name="itemsToFilter">Array of classifications to filter</param>
		/// <returns>Array of classificartions matching the filter</returns>
		internal new List<Classification> FilterIUnivIDObjects(IUnivIDObject[] itemsToFilter)
		{
			// Converts the base filter's untyped result into a list of Classification so that
			// callers receive the typed list.
			return Classification.toTypedList(base.Filter(itemsToFilter));
		}

		/// <summary>
		/// Filters an array of classifications returning a list of those that match the filter.
		/// </summary>
		/// <param name="itemsToFilter">Array of Classifications to filter</param>
		/// <returns>Array of Classifications matching the filter</returns>
		public Classification[] Filter(Classification[] itemsToFilter)
		{
			List<Classification> filteredClassifications = new List<Classification>();

			// The base filter works on IUnivIDObject, so each match is cast back to
			// Classification; the cast assumes the base returns only items taken from the input
			// array.
			List<IUnivIDObject> mi = base.Filter(itemsToFilter);
			foreach (IUnivIDObject obj in mi)
			{
				filteredClassifications.Add((Classification)obj);
			}

			return filteredClassifications.ToArray();
		}

		/// <summary>
		/// The global classification filter.
		/// </summary>
		public static ClassificationFilter GlobalClassificationFilter
		{
			// The static field is volatile, so a filter assigned on one thread is seen by reads on
			// other threads without a lock.
			get { return ClassificationFilter.globalFilter; }
			set
			{
				// Null is rejected, so the global filter always holds an instance, starting with
				// the default built when the class loads.
				if (value == null)
					throw new ArgumentException(Utilities.GetResourceMessageString("DrugFilter_NullFilter"), "GlobalClassificationFilter");

				ClassificationFilter cf = value;
				ClassificationFilter.globalFilter = cf;
			}
		}

		/// <summary>
		/// Gets a list of status codes to filter the DrugName objects returned.
		/// </summary>
		public override List<StatusCodeDrug> StatusCodes
		{
			// A new empty list is returned on each read, so this filter never restricts results by
			// status code, and adding to the returned list has no effect.
			get { return new List<StatusCodeDrug>(); }
		}

		/// <summary>
		/// Gets or sets a value that specifies whether devices should be included in
		/// the filtered return.
		/// </summary>
		public override bool IncludeDevices
		{
			// Always true, and the setter ignores its value, so classifications are never narrowed
			// by device inclusion.
			get { return true; }
			set { includeDevices = true; }
		}

		/// <summary>
		/// Gets a list of name type codes to filter the DrugName objects returned.
		/// </summary>
		public override List<DrugNameTypeCode> NameTypeCodes
		{
			get { return new List<DrugNameTypeCode>(); }
		}

		/// <summary>
		/// Gets or sets a value that specifies whether multi-ingredient drugs should be
		/// included in the filtered return.
		/// </summary>
		public override bool IncludeMultiIngredientDrugs
		{
			get { return true; }
			// The assigned value is discarded; this option stays true whatever a caller sets.
			set { includeMultiIngredientDrugs = true; }
		}

		/// <summary>
		/// Gets or sets a value that specifies whether to includeNonPackageProductLinked drugs.
		/// </summary>
		public override bool IncludeNonPackagedProductLinkedDrugs
		{
			get { return true; }
			// The assigned value is discarded here as well, so the getter's fixed true always
			// wins.
			set { includeNonPackagedProductLinkedDrugs = true; }
		}

		/// <summary>
		/// Gets a list of ingredients to filter the DrugName objects returned.
		/// </summary>
		public override List<Ingredient> Ingredients
		{
			get { return new List<Ingredient>(); }
		}

		/// <summary>
		/// Gets a list of attributes that define the custom attributes to filter the DrugName
		/// objects returned.
		/// </summary>
		public override List<DrugFilterAttributeValue> CustomAttributes
		{
			get { return new List<DrugFilterAttributeValue>(); }
		}

		/// <summary>
		/// Gets a list of properties that define the extended properties to filter the DrugName
		/// objects returned.
		/// </summary>
		public override List<DrugFilterExtendedPropertyValue> ExtendedProperties
		{
			get
			{
				return new List<DrugFilterExtendedPropertyValue>();
			}
		}

		/// <summary>
		/// Gets a list of dose forms to filter the DrugName objects returned.
		/// </summary>
		public override List<BrimeDex.APIShared.Content.DosageForm> DoseForms
		{
			get { return new List<BrimeDex.APIShared.Content.DosageForm>(); }
		}

		/// <summary>
		/// Gets a list of administration routes to filter the DrugName objects returned.
		/// </summary>
		public override List<BrimeDex.APIShared.Content.ClinicalRoute> Routes
		{
			get { return new List<BrimeDex.APIShared.Content.ClinicalRoute>(); }
		}
	}

}
