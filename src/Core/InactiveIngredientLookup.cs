using System;
using System.Data;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core {
    /// <summary>Summary description for InactiveIngredientLookup</summary>
    [Serializable()]
    public sealed class InactiveIngredientLookup {

        ///<summary>Field positional values obtained by execution of stored procedure: GetDrugInactiveIngredientSummary</summary>
        private const int FLD_TOTALPRODUCTSCOUNT = 0;
        private const int FLD_PRODUCTSRESEARCHEDCOUNT = 1;

        private UnivID drugUnivID;
        private int totalProductsCount;
        private int totalProductsResearchedCount;

        private volatile InactiveIngredient[] inactiveIngredients;

        private InactiveIngredientLookup(UnivID drugUnivID, int totalProducts, int researchedProducts) {
            this.drugUnivID = drugUnivID;
            this.totalProductsCount = totalProducts;
            this.totalProductsResearchedCount = researchedProducts;
        }

        /// <summary>
        /// Returns null when the lookup query yields no row for the drug. Only the first row is
        /// read.
        /// </summary>
        internal static InactiveIngredientLookup getInstance(UnivID drugUnivID) {
            InactiveIngredientLookup toReturn = null;

            DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
                DbType.String, drugUnivID.ToString());

            using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("InactiveIngredientLookup_Load", par1)) {
                if (results.Rows.Count > 0) {
                    toReturn = new InactiveIngredientLookup(drugUnivID, Utils.GetInt32(results.Rows[0], FLD_TOTALPRODUCTSCOUNT),
                        Utils.GetInt32(results.Rows[0], FLD_PRODUCTSRESEARCHEDCOUNT));
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Returns the total number of products for this drug item
        /// </summary>
        public int TotalProductsCount {
            get { return this.totalProductsCount;}
        }
        
        /// <summary>
        /// Reutrns the total number of products that have been researched
        /// </summary>
        public int TotalProductsResearchedCount {
            get { return this.totalProductsResearchedCount; }
        }

        /// <summary>
        /// Returns the percentage of products that were researched
        /// </summary>
        public decimal PercentageProductsResearched {
            // Rounded to one decimal, midpoints away from zero. For example, 1 of 16 gives 6.25,
            // which becomes 6.3, and 3 of 8 gives 37.5. A zero total gives 0 rather than a
            // division error.
            get {
                decimal toReturn = default(decimal);

                if (this.TotalProductsCount != 0) {
                    toReturn = ((decimal)this.TotalProductsResearchedCount / (decimal)this.TotalProductsCount) * 100;
                }
                return Decimal.Round(toReturn, 1, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Returns the list of inactive ingredients
        /// </summary>
        /// <returns></returns>
        public InactiveIngredient[] GetIngredients() {
            // Loaded lazily without a lock. Concurrent first calls may both load, and either
            // result may be kept; volatile makes the stored array visible to other threads.
            if (this.inactiveIngredients == null) {
                this.inactiveIngredients = InactiveIngredient.loadDrugInactiveIngredients(this.drugUnivID);
            }

            return this.inactiveIngredients;
        }

        /// <summary>
        /// Returns a string representation of this instance
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            // The percentage is formatted with one decimal to match its rounding.
            return Utilities.FormatMessage("InactiveIngredientLookup_ToString", this.TotalProductsResearchedCount.ToString(),
                this.TotalProductsCount.ToString(), this.PercentageProductsResearched.ToString("0.0"));
        }

    }
}
