using System;
using System.Collections.Generic;
using System.Data;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Screening {

    /// <summary>
    /// The <see cref="CustomClinicalDrugRecord"/> class represents a C# representation of data from 
    /// the <c>CustomClinicalDrugRecord</c> database table. 
    /// </summary>
    [Serializable]
    public sealed class CustomClinicalDrugRecord : IComparable<CustomClinicalDrugRecord> {
        private string category;
        private UnivID clinicalModule;
        private UnivID drugID;
        private bool includeDrug;

        /// <summary>
        /// Instances are built only by GetCustomClinicalDrugRecords, one per row of the load-all
        /// query.
        /// </summary>
        private CustomClinicalDrugRecord (string category, UnivID moduleID, UnivID drugID, bool includeDrug) {
            this.category = category;
            this.clinicalModule = moduleID;
            this.drugID = drugID;
            this.includeDrug = includeDrug;
        }

        /// <summary>
        /// This property simply returns the value of the <c>Category</c> column.
        /// </summary>
        public string Category { get { return category; } }

        /// <summary>
        /// This property simply returns the value of the <c>ModuleID</c> column.
        /// </summary>
        public UnivID ClinicalModule { get { return clinicalModule; } }

        /// <summary>
        /// This property simply returns the value of the <c>DrugID</c> column.
        /// </summary>
        public UnivID Drug { get { return drugID; } }

        /// <summary>
        /// This property simply returns the value of the <c>IncludeDrug</c> column.
        /// </summary>
        public bool IncludeDrug { get { return includeDrug; } }

        /// <summary>
        /// This method compares this <see cref="CustomClinicalDrugRecord"/> to
        /// another <see cref="CustomClinicalDrugRecord"/>.
        /// </summary>
        /// <param name="other">the other <see cref="CustomClinicalDrugRecord"/></param>
        /// <returns>-1 if this instance comes before the other instance;<br />
        /// 0 if the instances are equal; or <br />
        /// 1 if this instance comes after the other instance.</returns>
        public int CompareTo(CustomClinicalDrugRecord other) {
            // A null other sorts before every record, so nulls go first in an ascending sort.
            if (other == null) {
                return 1;
            }
            // Order is category, then module, then include flag, then drug. Category compares
            // case-sensitively here, while the loader's category filter ignores case.
            int compareTo = Category.CompareTo(other.Category);
            if (compareTo != 0) {
                return compareTo;
            }
            compareTo = ClinicalModule.CompareTo(other.ClinicalModule);
            if (compareTo != 0) {
                return compareTo;
            }
            // With bool comparison, false sorts before true, so excluded drugs come ahead of
            // included ones within a module.
            compareTo = IncludeDrug.CompareTo(other.IncludeDrug);
            if (compareTo != 0) {
                return compareTo;
            }
            return Drug.CompareTo(other.Drug);
        }

        /// <summary>
        /// This method loads all of the custom clinical drug records. 
        /// </summary>
        /// <param name="category">the custom category or null -- only records matching the descriptor are returned</param>
        /// <param name="moduleType">The {@link UnivIDType} of ModuleID-- only records matching the given type are returned. 
        /// If null, then all types are returned.</param>
        /// <param name="drugID">The {@link UnivID} of DrugID-- only records that match this drug are returned. 
        /// If null, then all drugs are returned.</param>
        /// <returns>the records matching the given params or all CustomClinicalDrugRecords if the params are null</returns>
        public static CustomClinicalDrugRecord[] GetCustomClinicalDrugRecords(string category = null, UnivIDType moduleType = null, UnivID drugID = null) {
            List<CustomClinicalDrugRecord> records = new List<CustomClinicalDrugRecord>();
            // The whole table is read on every call and filtered in memory, so the cost does not
            // shrink with narrower filters.
            using (DataTable table = Core.DataConnectionDIF4.GetInstance().ExecuteSQL("CustomClinicalDrugRecord_LoadAll")) {
                foreach (DataRow row in table.Rows) {
                    // Columns are read by position: 0 category, 1 module ID, 2 drug ID, 3 include
                    // indicator. Changing the query's column order breaks this mapping.
                    string currCategory = Utils.GetString(row, 0);
                    UnivID moduleID = new UnivID(Utils.GetString(row, 1));
                    UnivID currDrugID = new UnivID(Utils.GetString(row, 2));
                    bool includeDrug = Utils.GetIndicator(row, 3);

                    // The category match ignores case by upper-casing both sides. A row with a
                    // null category would throw here when a category filter is given.
                    if (category != null && !category.ToUpper().Equals(currCategory.ToUpper())) {
                        continue;
                    }
                    // Only the type of the module ID is compared, not the whole ID, so every
                    // module of that type passes.
                    if (moduleType != null && !moduleType.Equals(moduleID.UnivIDType)) {
                        continue;
                    }
                    if (drugID != null && !drugID.Equals(currDrugID)) {
                        continue;
                    }
                    records.Add(new CustomClinicalDrugRecord(currCategory, moduleID, currDrugID, includeDrug));
                }
                // An empty array is returned, never null, when nothing matches.
                return records.ToArray();
            }
        }
    }
}
