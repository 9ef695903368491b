// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System;
using System.Data;
using System.Globalization;
using System.Resources;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// Typed readers of DataRow values (a null value gives the type's default) and small helpers.
    /// </summary>
    public static class Utils
    {
        public static string GetString(DataRow row, int column)
        {
            return toString(row[column]);
        }

        public static string GetString(DataRow row, string column)
        {
            return toString(row[column]);
        }

        public static int GetInt32(DataRow row, int column)
        {
            return toInt32(row[column]);
        }

        public static int GetInt32(DataRow row, string column)
        {
            return toInt32(row[column]);
        }

        public static decimal GetDecimal(DataRow row, int column)
        {
            return toDecimal(row[column]);
        }

        public static decimal GetDecimal(DataRow row, string column)
        {
            return toDecimal(row[column]);
        }

        public static decimal? GetNullableDecimal(DataRow row, string column)
        {
            if (row.IsNull(column))
                return null;
            return toDecimal(row[column]);
        }

        /// <summary>
        /// A flag column: true for a boolean true, a non-zero number, or the text "Y", "YES", "T",
        /// "TRUE" or "1" (any case); false for anything else and for null.
        /// </summary>
        public static bool GetIndicator(DataRow row, int column)
        {
            return toIndicator(row[column]);
        }

        public static bool GetIndicator(DataRow row, string column)
        {
            return toIndicator(row[column]);
        }

        public static bool IsDBNull(DataRow row, int column)
        {
            return row.IsNull(column);
        }

        /// <summary>
        /// The SQL text of the name in the given resources, or null when there is none.
        /// </summary>
        public static string GetSQLText(string sqlName, ResourceManager resourceManager)
        {
            return resourceManager.GetString(sqlName, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The message format (for String.Format with the two type names) of a failed comparison.
        /// </summary>
        public static string ClassCastException(object thisObject, object otherObject)
        {
            return "An object of type {0} cannot be compared with an object of type {1}.";
        }

        private static string toString(object value)
        {
            if (value == null || value is DBNull)
                return null;
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static int toInt32(object value)
        {
            if (value == null || value is DBNull)
                return 0;
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        private static decimal toDecimal(object value)
        {
            if (value == null || value is DBNull)
                return 0m;
            return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        private static bool toIndicator(object value)
        {
            if (value == null || value is DBNull)
                return false;
            if (value is bool)
                return (bool)value;
            if (value is string)
            {
                switch (((string)value).Trim().ToUpperInvariant())
                {
                    case "Y":
                    case "YES":
                    case "T":
                    case "TRUE":
                    case "1":
                        return true;
                    default:
                        return false;
                }
            }
            return Convert.ToDecimal(value, CultureInfo.InvariantCulture) != 0m;
        }
    }
}
