namespace BrimeDex.DIF4.Core
{
    using BrimeDex.APIShared;
    using BrimeDex.APIShared.Content;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// This filter allows for the filtering of an array of BrimeDex.Vocabulary.IUnivIDObject items.  Options for filtering include StatusCodes, NameTypeCodes, Routes, Dosage Forms, and Ingredients.  
    /// </summary>
    public class DrugFilter : ConceptFilterBase
    {
        /// <summary>
        /// Get Clinical Routes. Many concepts have routes, along with a few additional concepts like RoutedGeneric and DispensableGeneric.
        /// </summary>
        /// <param name="unividObject">Object to extract Clinical Routes.</param>
        /// <returns>Clinical Routes if item has any, otherwise empty list.</returns>
        private List<ClinicalRoute> getRoutes(IUnivIDObject unividObject)
        {
            List<ClinicalRoute> routes = new List<ClinicalRoute>();

            if (unividObject is GenericDrug)
            {
                routes.AddRange(((GenericDrug)unividObject).GetRoutes());
            }

            if (unividObject is RoutedGeneric)
            {
                routes.Add(((RoutedGeneric)unividObject).Route);
            }

            if (unividObject is RoutedDoseFormGeneric)
            {
                routes.Add(((RoutedDoseFormGeneric)unividObject).Route);
            }

            if (unividObject is DispensableGeneric)
            {
                routes.Add(((DispensableGeneric)unividObject).Route);
            }

            if (unividObject is DrugName)
            {
                routes.AddRange(((DrugName)unividObject).GetRoutes());
            }

            if (unividObject is RoutedDrug)
            {
                routes.Add(((RoutedDrug)unividObject).Route);
            }

            if (unividObject is RoutedDoseFormDrug)
            {
                routes.Add(((RoutedDoseFormDrug)unividObject).Route);
            }

            if (unividObject is DispensableDrug)
            {
                routes.Add(((DispensableDrug)unividObject).Route);
            }

            if (unividObject is PackagedDrug)
            {
                routes.Add(((PackagedDrug)unividObject).Route);
            }

            return routes;
        }

        /// <summary>
        /// Get Dosage Forms.
        /// </summary>
        /// <param name="unividObject">Object to extract Dosage Forms.</param>
        /// <returns>Dosage Forms if item has any, otherwise empty list.</returns>
        private List<DosageForm> getDosageForms(IUnivIDObject unividObject)
        {
            List<DosageForm> doseForms = new List<DosageForm>();

            if (unividObject is GenericDrug)
            {
                doseForms.AddRange(((GenericDrug)unividObject).GetDoseForms());
            }

            if (unividObject is RoutedGeneric)
            {
                doseForms.AddRange(((RoutedGeneric)unividObject).GetDoseForms());
            }

            if (unividObject is RoutedDoseFormGeneric)
            {
                doseForms.Add(((RoutedDoseFormGeneric)unividObject).DoseForm);
            }

            if (unividObject is DispensableGeneric)
            {
                doseForms.Add(((DispensableGeneric)unividObject).DoseForm);
            }

            if (unividObject is DrugName)
            {
                doseForms.AddRange(((DrugName)unividObject).GetDoseForms());
            }

            if (unividObject is RoutedDrug)
            {
                doseForms.AddRange(((RoutedDrug)unividObject).GetDoseForms());
            }

            if (unividObject is RoutedDoseFormDrug)
            {
                doseForms.Add(((RoutedDoseFormDrug)unividObject).DoseForm);
            }

            if (unividObject is DispensableDrug)
            {
                doseForms.Add(((DispensableDrug)unividObject).DoseForm);
            }

            if (unividObject is PackagedDrug)
            {
                doseForms.Add(((PackagedDrug)unividObject).DoseForm);
            }

            return doseForms;
        }

        /// <summary>
        /// Boolean value whether or not to include Devices.
        /// </summary>
        protected internal bool includeDevices = true;

        /// <summary>
        /// Boolean value whether or not to include Multi Ingredient Drugs.
        /// </summary>
        protected internal bool includeMultiIngredientDrugs = true;

        /// <summary>
        /// Boolean value whether or not to include Non Packaged Product Linked Drugs.
        /// </summary>
        protected internal bool includeNonPackagedProductLinkedDrugs = true;

        /// <summary>
        /// List of StatusCodeDrugs to filter on.
        /// </summary>
        protected internal List<StatusCodeDrug> statusCodes = new List<StatusCodeDrug>();

        /// <summary>
        /// List of Clinical Routes to filter on.
        /// </summary>
        protected internal List<ClinicalRoute> filterRoutes = new List<ClinicalRoute>();

        /// <summary>
        /// List of DosageForms to filter on.
        /// </summary>
        protected internal List<DosageForm> filterDosageForms = new List<DosageForm>();

        /// <summary>
        /// List of Ingredients to filter on.
        /// </summary>
        protected internal List<Ingredient> filterIngredients = new List<Ingredient>();

        /// <summary>
        /// List of DrugNameTypeCodes to filter on.
        /// </summary>
        protected internal List<DrugNameTypeCode> filterNameTypeCodes = new List<DrugNameTypeCode>();

        /// <summary>
        /// List of Custom Attributes to filter on.
        /// </summary>
        protected internal List<DrugFilterAttributeValue> filterCustomAttributes = new List<DrugFilterAttributeValue>();

        /// <summary>
        /// List of Extended Properties to filter on.
        /// </summary>
        protected internal List<DrugFilterExtendedPropertyValue> filterExtendedProperties = new List<DrugFilterExtendedPropertyValue>();

        /// <summary>
        /// Dictionary of Properties to filter on. Value contains a list of values.
        /// </summary>
        protected internal Dictionary<string, List<string>> filterPropertiesExclude = new Dictionary<string, List<string>>();

        /// <summary>
        /// Dictionary of Properties to filter on. Value contains a list of values.
        /// </summary>
        protected internal Dictionary<string, List<string>> filterPropertiesInclude = new Dictionary<string, List<string>>();

        /// <summary>
        /// This method filters the passed in array of BrimeDex.Vocabulary.IUnivIDObject items.
        /// </summary>
        /// <param name="itemsToFilter">An array of objects of type BrimeDex.Vocabulary.IUnivIDObject for purposes of filtering.</param>
        /// <returns>A list of BrimeDex.Vocabualary.IUnivIDObject objects which results from the filtering operation.</returns>
        public virtual List<IUnivIDObject> Filter(IUnivIDObject[] itemsToFilter)
        {
            /* So, we want to assure the following behaviors from the filter
             * (1) We want the end result to preserve the order of the input array
             * (2) We want to filter out any null entries in the row array */

            // Skip work if there are no items to filter
            if (itemsToFilter == null)
            {
                // A null input gives an empty list rather than null, so callers can enumerate the
                // result without checking.
                return new List<IUnivIDObject>();
            }

            List<IUnivIDObject> row = new List<IUnivIDObject>(itemsToFilter);
            // Nulls are removed before any filter step so that no later check has to guard against
            // them.
            row.RemoveAll(item => item == null);

            // As we get through each of the filter steps, we will remove items from the row array
            // In order to do that, we must iterate backwards
            for (int i = row.Count - 1; i >= 0; i--)
            {
                // Walking from the end keeps the unvisited indexes valid after RemoveAt, and the
                // kept items stay in input order.
                var item = row[i];

                // If this item is an external vocabulary, it cannot be filtered out.
                if (item is ExternalVocabulary)
                {
                    continue;
                }

                // Does this row pass through device filtering?
                if (!this.includeDevices)
                {
                    var unividMedicalDevice = item as IMedicalDevice;
                    // With devices excluded, an item that does not implement IMedicalDevice is
                    // dropped too, not kept.
                    if (unividMedicalDevice == null || unividMedicalDevice.IsMedicalDevice)
                    {
                        // If the item cannot be cast to IMedicalDevice, it must not be a drug and must be removed
                        // If the item can be cast to an IMedicalDevice and the IsMedicalDevice property returns true, it must be removed
                        row.RemoveAt(i);
                        continue;
                    }
                }

                // Does this row pass through multi-ingredient filtering?
                if (!this.includeMultiIngredientDrugs)
                {
                    var unividSingleIngredient = item as ISingleIngredient;
                    // With multi-ingredient drugs excluded, an item that does not implement
                    // ISingleIngredient is also dropped.
                    if (unividSingleIngredient == null || !unividSingleIngredient.IsSingleIngredient)
                    {
                        // If the item cannot be cast to ISingleIngredient, it must not be a drug (or drug-derivative) and must be removed
                        // If the item can be cast to an ISingleIngredient and the IsSingleIngredient property returns false, it must be removed
                        row.RemoveAt(i);
                        continue;
                    }
                }

                // Does this row pass through status code filtering?
                var unividStatus = item as IStatusCode;
                // An empty status list disables this check; once it has entries, items without a
                // status code are removed.
                if (this.statusCodes.Count > 0)
                {
                    if (unividStatus == null || !this.statusCodes.Contains(unividStatus.StatusCode))
                    {
                        row.RemoveAt(i);
                        continue;
                    }
                }

                // Does this row pass through the name type code filtering?
                var unividNameTypeCode = item as INameTypeCode;
                // As with status codes, an empty list means no name-type filtering, and items
                // without a name type are dropped when it is set.
                if (this.filterNameTypeCodes.Count > 0)
                {
                    if (unividNameTypeCode == null || !this.filterNameTypeCodes.Contains(unividNameTypeCode.NameTypeCode))
                    {
                        row.RemoveAt(i);
                        continue;
                    }
                }
                // This step has no explanatory comment of its own; it removes items not linked to
                // any packaged product, and items that cannot report such links.
                if (!this.includeNonPackagedProductLinkedDrugs)
                {
                    var unividNDC = item as IHasPackagedDrug;
                    if (unividNDC == null || (!unividNDC.HasPackagedDrugs))
                    {
                        row.RemoveAt(i);
                        continue;
                    }
                }
            }

            // This step and every step after it run outside the main loop, so they apply to the
            // survivors of the earlier checks.
            if (this.filterCustomAttributes.Count > 0)
            {
                // currently list of custom attributes is expected to be small 
                // so use of List<string> instead of UnivIDSet.
                List<string> idList = new List<string>();
                foreach (DrugFilterAttributeValue dfav in this.filterCustomAttributes)
                {
                    if (dfav != null && dfav.Name != null)
                    {
                        foreach (BrimeDex.APIShared.Content.Custom.CustomAttributeValue cav in dfav.Name.GetItems())
                        {
                            // An attribute with no values matches every item carrying that
                            // attribute; otherwise the value's string form must be one of the
                            // listed values.
                            if (dfav.Values.Length == 0 || dfav.Values.Contains<string>(((object)cav.AttributeValue).ToString()))
                            {
                                idList.Add(cav.ID);
                            }
                        }
                    }
                }

                for (int i = row.Count - 1; i >= 0; i--)
                {
                    var item = row[i];
                    // Only items whose ID string appears among the matching attribute values are
                    // kept. If no attribute yields a match, every item is removed.
                    if (!idList.Contains(((object)item.ID).ToString()))
                    {
                        row.RemoveAt(i);
                        continue;
                    }
                }
            }

            if (this.filterExtendedProperties.Count > 0)
            {
                for (int i = row.Count - 1; i >= 0; i--)
                {
                    // Items that are not this concept type are left untouched by the
                    // extended-property filter.
                    var item = row[i] as GALRITIXDrugConceptBase;
                    
                    if (item is GALRITIXDrugConceptBase)
                    {
                        bool itemRemoved = false;

                        foreach (DrugFilterExtendedPropertyValue dfepv in this.filterExtendedProperties)
                        {
                            if (itemRemoved)
                            {
                                break;
                            }
                            if (dfepv != null && dfepv.Name != null)
                            {
                                ExtendedProperty[] eps = item.GetExtendedPropertiesByName(dfepv.Name.ToString());

                                // Every named property must be present on the item, so the
                                // properties are ANDed.
                                if (eps.Length == 0)
                                {
                                    row.RemoveAt(i);
                                    // The flag ends the outer loop once the item has been removed,
                                    // so RemoveAt(i) never runs twice for the same item.
                                    itemRemoved = true;
                                    break;
                                }

                                foreach (var ep in eps)
                                {
                                    // Values are compared ignoring case. Every occurrence of the
                                    // property must match one of the listed values, and an empty
                                    // value list only requires that the property exist.
                                    if (dfepv.Values.Length != 0 && !dfepv.Values.Contains<string>(((object)ep.PropertyValue).ToString(), StringComparer.OrdinalIgnoreCase))
                                    {
                                        row.RemoveAt(i);
                                        itemRemoved = true;
                                        break;
                                    }
                                }    
                            }
                        }
                    }
                }
            }

            // Does this row pass through route filtering?
            if (this.filterRoutes.Count > 0)
            {
                for (int i = row.Count - 1; i >= 0; i--)
                {
                    var item = row[i];

                    // If this item is an external vocabulary, it cannot be filtered out.
                    if (item is ExternalVocabulary)
                    {
                        continue;
                    }

                    var routesInCommon = this.getRoutes(item);
                    // An item is kept if it shares at least one route with the filter; equality is
                    // decided by the route type's Equals.
                    if (this.filterRoutes.Intersect(routesInCommon).Count() == 0)
                    {
                        row.RemoveAt(i);
                        continue;
                    }
                }
            }

            // Does this row pass through dose form filtering?
            if (this.filterDosageForms.Count > 0)
            {
                for (int i = row.Count - 1; i >= 0; i--)
                {
                    var item = row[i];

                    // If this item is an external vocabulary, it cannot be filtered out.
                    if (item is ExternalVocabulary)
                    {
                        continue;
                    }

                    var doseFormsInCommon = this.getDosageForms(item);
                    // An item is kept if it shares at least one dose form with the filter; a
                    // concept with no dose forms is removed.
                    if (this.filterDosageForms.Intersect(doseFormsInCommon).Count() == 0)
                    {
                        row.RemoveAt(i);
                        continue;
                    }
                }
            }

            // Does this row pass through ingredient filtering?
            if (this.filterIngredients.Count > 0)
            {
                for (int i = row.Count - 1; i >= 0; i--)
                {
                    var item = row[i];

                    // If this item is an external vocabulary, it cannot be filtered out.
                    if (item is ExternalVocabulary)
                    {
                        continue;
                    }

                    var unividIngredientHolder = item as IHasIngredients;
                    // Items that cannot list their ingredients are removed whenever an ingredient
                    // filter is set.
                    if (unividIngredientHolder == null)
                    {
                        row.RemoveAt(i);
                        continue;
                    }

                    List<Ingredient> itemIngredients = new List<Ingredient>(unividIngredientHolder.GetIngredients());
                    var unionOfIngredients = this.filterIngredients.Intersect(itemIngredients);
                    if (unionOfIngredients.Count() == 0)
                    {
                        row.RemoveAt(i);
                    }
                }
            }

            if (this.filterPropertiesInclude.Count > 0)
            {
                // The dictionary is re-keyed ignoring case so property names match regardless of
                // letter case. This replaces the caller's dictionary instance, so later edits
                // through the caller's old reference no longer reach the filter.
                filterPropertiesInclude = new Dictionary<string, List<string>>(filterPropertiesInclude, StringComparer.OrdinalIgnoreCase);
                List<IUnivIDObject> returnlist = new List<IUnivIDObject>();

                for (int i = row.Count - 1; i >= 0; i--)
                {
                    var item = row[i];

                    // Properties are looked up on the runtime type, so the same key can match
                    // different members on different concept classes.
                    PropertyInfo[] propertyInfo = item.GetType().GetProperties();

                    int discCount = filterPropertiesInclude.Count, count = 0;
                    bool found = true;

                    foreach (PropertyInfo ppi in propertyInfo)
                    {
                        if (filterPropertiesInclude.ContainsKey(ppi.Name))
                        {
                            count++;
                            // A null property value is compared as an empty string, so an empty
                            // entry in the value list matches null properties.
                            var a = ppi.GetValue(item, null) == null ? "" : Convert.ToString(ppi.GetValue(item, null));
                            List<string> values = filterPropertiesInclude[ppi.Name];

                            Boolean flag = false;

                            foreach (string v in values)
                            {
                                if (a.ToLower().Equals(v.ToLower()))
                                {
                                    flag = true;
                                    break;
                                }
                            }
                            if(!flag)
                            {
                                found = false;
                                break;
                            }
                        }
                    }

                    // Every key must name a property of the item; a key with no such property
                    // excludes the item. For example, 2 keys with only 1 matching property gives
                    // count 1, which is not 2, so the item is dropped.
                    if (found && discCount != count)
                        found = false;

                    // Inserting at the front while walking backwards rebuilds the list in its
                    // original order; duplicate references are kept only once.
                    if (found && !returnlist.Contains(item))
                        returnlist.Insert(0, item);

                }

                row = returnlist;
            }

            if (this.filterPropertiesExclude.Count > 0)
            {
                // As with the include dictionary, keys are matched ignoring case, and the caller's
                // dictionary is replaced by a copy.
                filterPropertiesExclude = new Dictionary<string, List<string>>(filterPropertiesExclude, StringComparer.OrdinalIgnoreCase);
                for (int i = row.Count - 1; i >= 0; i--)
                {
                    var item = row[i];

                    PropertyInfo[] propertyInfo = item.GetType().GetProperties();

                    Boolean foundflag = false;

                    foreach (PropertyInfo ppi in propertyInfo)
                    {
                        if (filterPropertiesExclude.ContainsKey(ppi.Name))
                        {
                            var a = ppi.GetValue(item, null) == null ? "" : Convert.ToString(ppi.GetValue(item, null));
                            List<string> values = filterPropertiesExclude[ppi.Name];

                            foreach (string v in values)
                            {
                                if (a.ToLower().Equals(v.ToLower()))
                                {
                                    foundflag = true;
                                    break;
                                }
                            }

                            // A single matching value in any listed property is enough to exclude
                            // the item, so the search stops there.
                            if (foundflag)
                                break;
                        }
                    }

                    if (foundflag && row.Contains(item))
                        row.RemoveAt(i);
                }
            }
            return row;
        }

        /// <summary>
        /// Filter Properties (Exclude Properties)
        /// </summary>
        public Dictionary<string, List<string>> FilterPropertiesExclude
        {
            get { return filterPropertiesExclude; }
            // Setting null here makes the next Filter call throw when it reads Count.
            set { filterPropertiesExclude = value; }
        }

        /// <summary>
        /// Filter Properties (Include Properties)
        /// </summary>
        public Dictionary<string, List<string>> FilterPropertiesIncludeOnly
        {
            get { return filterPropertiesInclude; }
            set { filterPropertiesInclude = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not to include Devices.
        /// </summary>
        public virtual bool IncludeDevices
        {
            get { return this.includeDevices; }
            set { this.includeDevices = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not to include Multi Ingredient Drugs.
        /// </summary>
        public virtual bool IncludeMultiIngredientDrugs
        {
            get { return this.includeMultiIngredientDrugs; }
            set { this.includeMultiIngredientDrugs = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not to include Non Packaged Product Linked Drugs.
        /// </summary>
        public virtual bool IncludeNonPackagedProductLinkedDrugs
        {
            get { return this.includeNonPackagedProductLinkedDrugs; }
            set { this.includeNonPackagedProductLinkedDrugs = value; }
        }

        /// <summary>
        /// Gets a list of status codes that this filter will filter against.
        /// </summary>
        public virtual List<StatusCodeDrug> StatusCodes
        {
            // The live list is returned, so callers configure the filter by adding to it directly;
            // the same holds for the list getters below.
            get
            {
                return this.statusCodes;
            }
        }

        /// <summary>
        /// Gets a list of dosage forms that this filter will filter against.
        /// </summary>
        public virtual List<DosageForm> DoseForms
        {
            get
            {
                return this.filterDosageForms;
            }
        }

        /// <summary>
        /// Gets a list of routes that this filter will filter against.
        /// </summary>
        public virtual List<ClinicalRoute> Routes
        {
            get
            {
                return this.filterRoutes;
            }
        }

        /// <summary>
        /// Gets a list of ingredients that this filter will filter against.
        /// </summary>
        public virtual List<Ingredient> Ingredients
        {
            get
            {
                return this.filterIngredients;
            }
        }

        /// <summary>
        /// Gets a list of name type codes that this filter will filter against.
        /// </summary>
        public virtual List<DrugNameTypeCode> NameTypeCodes
        {
            get
            {
                return this.filterNameTypeCodes;
            }
        }

        /// <summary>
        /// Gets a list of attributes that this filter will filter against.
        /// </summary>
        public virtual List<DrugFilterAttributeValue> CustomAttributes
        {
            get
            {
                return this.filterCustomAttributes;
            }
        }

        /// <summary>
        /// Gets a list of extended properties that this filter will filter against.
        /// </summary>
        public virtual List<DrugFilterExtendedPropertyValue> ExtendedProperties
        {
            get
            {
                return this.filterExtendedProperties;
            }
        }
    }
}
