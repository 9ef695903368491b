namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// A custom severity that belongs to a DDIM.
    /// </summary>
    public sealed class DrugDrugCustomSeverityCode
    {
        /// <summary>
        /// The category.
        /// </summary>
        private string category;

        /// <summary>
        /// The severity code value.
        /// </summary>
        private string severityCodeValue;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="severityCodeValue">The severity code value.</param>
        /// <param name="category">The category.</param>
        internal DrugDrugCustomSeverityCode(string severityCodeValue, string category = null)
        {
            // The category is null when built through the one-argument form.
            this.category = category;
            this.severityCodeValue = severityCodeValue;
        }

        /// <summary>
        /// Gets the severity level as an instance.
        /// </summary>
        /// <returns>The severity level.</returns>
        public DrugDrugSeverityCode GetSeverityLevelInstanceX()
        {
            // Throws IDNotFoundException if the stored value is not a severity code of type 14.
            return DrugDrugSeverityCode.GetInstanceX(this.severityCodeValue);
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
    }
}
