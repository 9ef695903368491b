using System;
using BrimeDex.DIF4.Core;
using System.Collections.Generic;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core {
    /// <summary>Summary description for DrugFilterGeneric</summary>
    public class DrugFilterGeneric : DrugFilter {


        // DiF4 Integration: design note: assume that RegionCode univID is the same as the univID language id of the ground truth in the database
        //                                assume that a SearchTerm is dependent on a RegionCode, as the property suggests
        private RegionCode getRegionCode(IUnivIDObject unividObject) {
            // The checks are not exclusive; for a type matching more than one, the last match
            // wins. Other types, or items without a search term, give null.
            GenericDrugConceptSearchTerm searchTerm = null;

            if (unividObject is GenericDrug) { searchTerm = ((GenericDrug)unividObject).SearchTerm; }
            if (unividObject is RoutedGeneric) { searchTerm = ((RoutedGeneric)unividObject).SearchTerm; }
            if (unividObject is RoutedDoseFormGeneric) { searchTerm = ((RoutedDoseFormGeneric)unividObject).SearchTerm; }
            if (unividObject is DispensableGeneric) { searchTerm = ((DispensableGeneric)unividObject).SearchTerm; }

            if (searchTerm != null) {
                return searchTerm.RegionCode;
            }
            return null;
        }

        private List<RegionCode> regionCodes = new List<RegionCode>();

        /// <summary>
        /// default constructor, since the sortActionTypes and sortDosageTypes are option sets
        /// </summary>
        public DrugFilterGeneric() : base() {
            return;
        }

        /// <summary>
        /// Observe the filter criteria to include only the desired UnivIDObjects.
        /// </summary>
        /// <param name="itemsToFilter">The list of UnivIDObjects to filter.</param>
        /// <returns>Items that match all active filter criteria.</returns>
        public override List<IUnivIDObject> Filter(IUnivIDObject[] itemsToFilter) {
            List<IUnivIDObject> filteredItems = base.Filter(itemsToFilter);
            // Checked after the base filter has run, so a null entry fails every call regardless
            // of the items.
            if (this.regionCodes.Contains(null)) {
                // Developer caused error. Fix developer code. Calling regionCodes.Add(null) is not allowed.
                throw new ApplicationException("Region Codes filter should not contain invalid value.");
            }
            // Walks backwards so that RemoveAt does not shift items that have not been visited
            // yet.
            for (int i = filteredItems.Count-1; i >= 0; i--) {
                IUnivIDObject item = filteredItems[i];
                RegionCode regionCode = getRegionCode(item);
                // An empty filter list keeps everything. Items whose region code is null are kept
                // even when a filter is set.
                if (regionCodes.Count > 0 && regionCode != null) {
                    // The request is to filter region codes. If a region code filter is specified then the item returned must match it.
                    if (!regionCodes.Contains(regionCode)) {
                        // Filtered out.
                        filteredItems.RemoveAt(i);
                        continue;
                    } 
                } else {
                    // no region codes filter. don't filter it out, even if it has a null regional code (like if it has no search term attached)
                }
            }
            
            return filteredItems;
        }
       
        /// <summary>
        /// Filter by region code
        /// </summary>
        public List<RegionCode> RegionCodes { 
            // Returns the live list; callers add region codes to it directly.
            get { 
                return this.regionCodes; 
            } 
        }

    }
    
}
