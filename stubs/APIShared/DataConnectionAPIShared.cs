// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// The connection for this library's own queries. It uses the provider, connection string and
    /// parameter symbol given by SetConnectionInformation, and opens a new connection per query.
    /// </summary>
    public class DataConnectionAPIShared : IDataConnection
    {
        private static readonly DataConnectionAPIShared instance = new DataConnectionAPIShared();

        // This library's named SQL texts.
        private static readonly Dictionary<string, string> sqlTexts = new Dictionary<string, string>
        {
            { "DosingServerityLevel_LoadAll",
                "select severity_level_code, severity_level_desc, severity_level_message_text, geri_severity_level_code, pedi_severity_level_code " +
                "from galritix_dosing_severity_level order by severity_level_code" }
        };

        private string connectionProvider;
        private string connectionString;
        private string parameterSymbol;

        private DataConnectionAPIShared()
        {
        }

        public static DataConnectionAPIShared GetInstance()
        {
            return instance;
        }

        public void SetConnectionInformation(String connectionProvider, String connectionString, String bindingParameterSymbol)
        {
            lock (this)
            {
                this.connectionProvider = connectionProvider;
                this.connectionString = connectionString;
                this.parameterSymbol = bindingParameterSymbol;
            }
        }

        /// <summary>
        /// Runs one of this library's named SQL texts.
        /// </summary>
        public DataTable ExecuteSQL(String SQLName)
        {
            string sql;
            if (!sqlTexts.TryGetValue(SQLName, out sql))
                throw new ArgumentException("Unknown SQL name: " + SQLName, "SQLName");

            return ExecuteSQLText(sql, new List<DataConnectionSQLParameter>());
        }

        /// <summary>
        /// Runs the SQL text on a new connection, with its "|par" markers turned into the parameter
        /// symbol and every parameter bound.
        /// </summary>
        public DataTable ExecuteSQLText(string sqlText, List<DataConnectionSQLParameter> parameters)
        {
            string provider, connString, symbol;
            lock (this)
            {
                provider = connectionProvider;
                connString = connectionString;
                symbol = parameterSymbol;
            }

            using (DbConnection connection = DbProviderFactories.GetFactory(provider).CreateConnection())
            {
                connection.ConnectionString = connString;

                DataConnection dataConnection = new DataConnection();
                dataConnection.PSParameterSymbol = symbol;
                dataConnection.Connection = connection;
                return dataConnection.ExecuteSQL(sqlText, "APIShared", parameters);
            }
        }
    }
}
