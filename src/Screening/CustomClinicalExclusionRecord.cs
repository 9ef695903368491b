using System;
using System.Collections.Generic;
using System.Data;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Screening {
    /// <summary>
    /// The <code>CustomClinicalExclusionRecord</code> class represents a C# representation of data from 
    /// the <c>CustomClinicalExclusionRecord</c> database table. 
    /// </summary>
    [Serializable]
    public sealed class CustomClinicalExclusionRecord : IComparable<CustomClinicalExclusionRecord> {
        private string category;

        private UnivID excludedClinicalModule;

        /// <summary>
        /// Instances are built only by GetExcludedClinicalModules, one per row of the load-all
        /// query.
        /// </summary>
        private CustomClinicalExclusionRecord (string category, UnivID module) {
            this.excludedClinicalModule = module;
            this.category = category;
        }

        /// <summary>
        /// This method returns the value of the <c>ModuleID</c> column as an <c>IUnivIDObject</c>.<br />
        /// The object returned is usually a clinical monograph record (e.g. 
        /// <c>ADIM</c>, <c>GERI</c>, <c>PDIM</c>, <c>DPIM</c>, <c>DFIM</c>, <c>DLIM</c>, <c>DAIM</c>).
        /// </summary>
        /// <returns>the <c>IUnivIDObject</c> that was excluded for this category</returns>
        public IUnivIDObject GetExcludedModule() {
            // This resolves the stored ID to its object on each call and may return null if the ID
            // does not resolve.
            return excludedClinicalModule.GetInstance();
        }

        /// <summary>
        /// This property simply returns the value of the <c>Category</c> column.
        /// </summary>
        public string Category { get { return category; } }

        /// <summary>
        /// This method compares this {@link CustomClinicalExclusionRecord} to
        /// another {@link CustomClinicalExclusionRecord}.
        /// </summary>
        /// <param name="other">the other {@link CustomClinicalExclusionRecord}</param>
        /// <returns>-1 if this instance comes before the other instance;<br />
        /// 0 if the instances are equal; or <br />
        /// 1 if this instance comes after the other instance.</returns>
        public int CompareTo(CustomClinicalExclusionRecord other) {
            if (other == null) {
                return 1;
            }
            int compareTo = Category.CompareTo(other.Category);
            if (compareTo != 0) {
                return compareTo;
            }

            // Modules are resolved here so that unresolvable ones can be ordered: two nulls, or
            // the same instance, compare equal.
            IUnivIDObject thisModule = null;
            thisModule = excludedClinicalModule.GetInstance();
            IUnivIDObject otherModule = null;
            otherModule = other.excludedClinicalModule.GetInstance();
            if (thisModule == otherModule) {
                return 0;
            }
            // An unresolved module sorts before a resolved one.
            if (thisModule != null && otherModule == null) {
                return 1;
            }
            if (thisModule == null && otherModule != null) {
                return -1;
            }
            // Resolved modules are ordered by their string form, not by ID.
            return GetExcludedModule().ToString().CompareTo(other.GetExcludedModule().ToString());
        }

        /// <summary>
        /// This method retrieves an array of all of the <code>CustomClinicalExclusionRecord</code>s. 
        /// </summary>
        /// <param name="category">the custom category or null -- only records matching the descriptor are returned</param>
        /// <param name="moduleType">The {@link UnivIDType} of ModuleID-- only records matching the given type are returned. 
        /// If null, then all types are returned.</param>
        /// <returns>The clinical monograph categories excluded or all clinical monograph categories, if null was passed in.</returns>
        public static CustomClinicalExclusionRecord[] GetExcludedClinicalModules(string category = null, UnivIDType moduleType = null) {
            List<CustomClinicalExclusionRecord> records = new List<CustomClinicalExclusionRecord>();
            using (DataTable table = Core.DataConnectionDIF4.GetInstance().ExecuteSQL("CustomClinicalExclusionRecord_LoadAll")) {
                foreach (DataRow row in table.Rows) {
                    // Column 1 holds the module ID and column 0 the category, the reverse of the
                    // order in which they are read here.
                    UnivID currModule = new UnivID(Utils.GetString(row, 1));
                    string currCat = Utils.GetString(row, 0);
                    // The category match ignores case, so "abc" and "ABC" select the same rows.
                    if (category != null && !category.ToUpper().Equals(currCat.ToUpper())) {
                        continue;
                    }
                    if (moduleType != null && !moduleType.Equals(currModule.UnivIDType)) {
                        continue;
                    }
                    records.Add(new CustomClinicalExclusionRecord(currCat, currModule));
                }
                // An empty array is returned, never null, when nothing matches.
                return records.ToArray();
            }
        }
    }
}
