using System;
using System.Collections.Generic;

using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Used to filter content by external vocabluary
    /// </summary>
    [Serializable]
    public sealed class ExternalVocabularyFilter : DrugFilter
    {
        /// <summary>
        /// Converts the base filter's result back to a typed list; every item passed in must be an
        /// ExternalVocabulary or the cast inside toTypedList throws.
        /// </summary>
        internal List<ExternalVocabulary> FilterIUnivIDObjects(IUnivIDObject[] itemsToFilter)
        {
            return ExternalVocabulary.toTypedList(Filter(itemsToFilter));
        }

        /// <summary>
        /// Filter the array of ExternalVocabulary items
        /// </summary>
        /// <param name="itemsToFilter">ExternalVocabulary items to Filter</param>
        /// <returns>Filtered ExternalVocabulary items</returns>
        public ExternalVocabulary[] Filter(ExternalVocabulary[] itemsToFilter)
        {
            List<ExternalVocabulary> ret;
            // The array is passed as IUnivIDObject[] so the base Filter overload is chosen rather
            // than this method calling itself.
            IUnivIDObject[] r = itemsToFilter; List<IUnivIDObject> f = this.Filter(r);
            ret = new List<ExternalVocabulary>();
            foreach (IUnivIDObject i in f)
            {
                // The cast holds because the input array only ever held ExternalVocabulary items,
                // and filtering only removes items.
                ret.Add((ExternalVocabulary)i);
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Volatile so that a filter assigned on one thread is seen by readers on other threads
        /// without taking a lock.
        /// </summary>
        private static volatile ExternalVocabularyFilter globalFilter = new ExternalVocabularyFilter();

        public static ExternalVocabularyFilter GlobalExternalVocabularyFilter
        {
            get { return globalFilter; }
            set
            {
                // Null is refused so callers reading the global filter never have to check for it.
                if (value == null)
                {
                    throw new System.ArgumentException(
                        Utilities.GetResourceMessageString("DrugFilter_NullFilter"),
                        "GlobalExternalVocabularyFilter");
                }
                globalFilter = value;
            }
        }

        #region NoOp for unused Attributes
        /// <summary>
        /// Not relevant for ExternalVocabulary content
        /// </summary>
        public override List<StatusCodeDrug> StatusCodes
        {
            // A new empty list is returned on each read, so anything added to it is discarded and
            // never affects filtering.
            get { return new List<StatusCodeDrug>(); }
        }

        /// <summary>
        /// Returns hard-setting "true" value. ExternalVocabulary always includes Devices.
        /// </summary>
        public override bool IncludeDevices
        {
            get { return true; }
            // Any assigned value is ignored and the field is forced to true, keeping the field in
            // step with the getter.
            set { includeDevices = true; }
        }

        /// <summary>
        /// Not relevant for ExternalVocabulary content
        /// </summary>
        public override List<DrugNameTypeCode> NameTypeCodes
        {
            get { return new List<DrugNameTypeCode>(); }
        }

        /// <summary>
        /// Returns hard-setting "true" value. ExternalVocabulary always includes multi-ingredient drugs.
        /// </summary>
        public override bool IncludeMultiIngredientDrugs
        {
            get { return true; }
            // Forced to true whatever the caller passes, as with IncludeDevices.
            set { includeMultiIngredientDrugs = true; }
        }

        /// <summary>
        /// Returns hard-setting "true" value. ExternalVocabulary always includes non-packaged-product-linked drugs.
        /// </summary>
        public override bool IncludeNonPackagedProductLinkedDrugs
        {
            get { return true; }
            // Forced to true whatever the caller passes, as with IncludeDevices.
            set { includeNonPackagedProductLinkedDrugs = true; }
        }

        /// <summary>
        /// Not relevant for ExternalVocabulary content
        /// </summary>
        public override List<Ingredient> Ingredients
        {
            get { return new List<Ingredient>(); }
        }

        /// <summary>
        /// Not relevant for ExternalVocabulary content
        /// </summary>
        public override List<DrugFilterAttributeValue> CustomAttributes
        {
            get { return new List<DrugFilterAttributeValue>(); }
        }

        /// <summary>
        /// Not relevant for ExternalVocabulary content
        /// </summary>
        public override List<DrugFilterExtendedPropertyValue> ExtendedProperties
        {
            get { return new List<DrugFilterExtendedPropertyValue>(); }
        }

        /// <summary>
        /// Not relevant for ExternalVocabulary content
        /// </summary>
        public override List<DosageForm> DoseForms
        {
            get { return new List<DosageForm>(); }
        }

        /// <summary>
        /// Not relevant for ExternalVocabulary content
        /// </summary>
        public override List<ClinicalRoute> Routes
        {
            get { return new List<ClinicalRoute>(); }
        }
        #endregion
    }
}
