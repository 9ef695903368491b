// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.
using System.Collections.Generic;
using System.Data;

namespace BrimeDex.APIShared.Content.Custom
{
    /// <summary>
    /// A user-defined attribute that items carry (table custom_attribute).
    /// </summary>
    public class CustomAttributeName
    {
        private readonly string name;

        public CustomAttributeName(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// The items that carry this attribute, each with its value.
        /// </summary>
        public CustomAttributeValue[] GetItems()
        {
            List<DataConnectionSQLParameter> parameters = new List<DataConnectionSQLParameter>();
            parameters.Add(new DataConnectionSQLParameter("par1", DbType.String, name));
            List<CustomAttributeValue> items = new List<CustomAttributeValue>();
            using (DataTable dt = DataConnectionAPIShared.GetInstance().ExecuteSQLText(
                "SELECT item_id, attribute_value FROM custom_attribute WHERE attribute_name = |par1", parameters))
            {
                foreach (DataRow row in dt.Rows)
                {
                    items.Add(new CustomAttributeValue(row[0].ToString(), row[1]));
                }
            }
            return items.ToArray();
        }
    }
}
