namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Class that describes the part of ivalue of a drug filter rule that is defined as an extended property.
    /// </summary>
    public sealed class DrugFilterExtendedPropertyValue
    {
        private ExtendedPropertyName attrName;
        /// <summary>
        /// Starts as an empty array so an instance used for a present-or-absent check exposes zero
        /// values rather than null.
        /// </summary>
        private string[] attrValue = new string[0];

        /// <summary>
        /// Default constructor for an extended property value when the extended propertys filter check is just present or absent.
        /// </summary>
        /// <param name="propertyName">Name of this extended property.</param>
        public DrugFilterExtendedPropertyValue(ExtendedPropertyName propertyName)
        {
            attrName = propertyName;
            attrValue = new string[0];
        }

        /// <summary>
        /// Constructor for an extended property value that is expected to have a single value.
        /// </summary>
        /// <param name="propertyName">Name of this extended property.</param>
        /// <param name="propertyValue">Value of this extended property.</param>
        public DrugFilterExtendedPropertyValue(ExtendedPropertyName propertyName, string propertyValue)
        {
            attrName = propertyName;
            // Wraps the single value in a one-element array so Values has the same shape for one
            // or many values; a null value gives a one-element array holding null.
            attrValue = new string[1];
            attrValue[0] = propertyValue;
        }

        /// <summary>
        /// Constructor for an extended property value that is expected to have multiple values.
        /// </summary>
        /// <param name="propertyName">Name of this extended property.</param>
        /// <param name="propertyValues">Values of this extended property</param>
        public DrugFilterExtendedPropertyValue(ExtendedPropertyName propertyName, string[] propertyValues)
        {
            attrName = propertyName;
            // The caller's array is stored as given, not copied, so later changes to it show
            // through Values; a null argument leaves Values null, unlike the other constructors.
            attrValue = propertyValues;
        }

        /// <summary>
        /// Name of the extended attribute.
        /// </summary>
        public ExtendedPropertyName Name
        {
            get { return attrName; }
        }

        /// <summary>
        /// Value(s) of the extended attribute.
        /// </summary>
        public string[] Values
        {
            // Returns the stored array itself, so callers can change its elements in place.
            get { return attrValue; }
        }
    }
}
