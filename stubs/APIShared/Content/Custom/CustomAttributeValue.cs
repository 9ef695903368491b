// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.
namespace BrimeDex.APIShared.Content.Custom
{
    /// <summary>
    /// The value of a <see cref="CustomAttributeName"/> on one item.
    /// </summary>
    public class CustomAttributeValue
    {
        private readonly string id;
        private readonly object attributeValue;

        internal CustomAttributeValue(string id, object attributeValue)
        {
            this.id = id;
            this.attributeValue = attributeValue;
        }

        /// <summary>
        /// The UnivID string of the item, as UnivID.ToString() gives it.
        /// </summary>
        public string ID
        {
            get { return id; }
        }

        public object AttributeValue
        {
            get { return attributeValue; }
        }
    }
}
