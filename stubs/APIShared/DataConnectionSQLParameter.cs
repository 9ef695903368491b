// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System.Data;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// One bind parameter of an SQL statement.
    /// </summary>
    public class DataConnectionSQLParameter
    {
        private readonly string parameterName;
        private readonly DbType parameterType;
        private readonly object parameterValue;

        public DataConnectionSQLParameter(string parameterName, DbType parameterType, object parameterValue)
        {
            this.parameterName = parameterName;
            this.parameterType = parameterType;
            this.parameterValue = parameterValue;
        }

        public string ParameterName
        {
            get { return parameterName; }
        }

        public DbType ParameterType
        {
            get { return parameterType; }
        }

        public object ParameterValue
        {
            get { return parameterValue; }
        }
    }
}
