using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// A custom drug pair category that belongs to a DDIM
    /// </summary>
    public sealed class DrugDrugCustomDrugPairCategory
    {
        /// <summary>
        /// The category.
        /// </summary>
        private string category;
        
        /// <summary>
        /// The first drug id.
        /// </summary>
        private string drugId1;

        /// <summary>
        /// The second drug id.
        /// </summary>
        private string drugId2;

        /// <summary>
        /// The id of the DDIM.
        /// </summary>
        private int interactionId;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="interactionId">The id of the DDIM.</param>
        /// <param name="drugId1">The first drug id.</param>
        /// <param name="drugId2">The second drug id.</param>
        internal DrugDrugCustomDrugPairCategory(string category,
                                                int interactionId,
                                                string drugId1,
                                                string drugId2)
        {
            // Drug ids are kept as strings and are resolved only when the GetDrug methods are
            // called.
            this.category = category;
            this.interactionId = interactionId;
            this.drugId1 = drugId1;
            this.drugId2 = drugId2;
        }

        /// <summary>
        /// Gets the category.
        /// </summary>
        public string Category
        {
            get
            {
                return this.category;
            }
        }

        /// <summary>
        /// Gets the first drug as an instance.
        /// </summary>
        /// <returns>The first drug.</returns>
        public IUnivIDObject GetDrug1InstanceX()
        {
            // Resolves the drug on every call; the result is not kept.
            UnivID id = new BrimeDex.APIShared.UnivID(this.drugId1);
            return id.GetInstance();
        }

        /// <summary>
        /// Gets the second drug as an instance.
        /// </summary>
        /// <returns>The second drug.</returns>
        public IUnivIDObject GetDrug2InstanceX()
        {
            UnivID id = new BrimeDex.APIShared.UnivID(this.drugId2);
            return id.GetInstance();
        }

        /// <summary>
        /// Converts into string form as the category-drug1-drug2.
        /// </summary>
        /// <returns>The custom drug pair category data.</returns>
        public override string ToString()
        {
            // Resolves both drugs each time and throws if either id does not resolve to a drug.
            return this.category + " " + this.GetDrug1InstanceX().Description + " " + this.GetDrug2InstanceX().Description;
        }
    }
}
