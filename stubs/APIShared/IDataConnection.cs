// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System;
using System.Data;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// A database connection that runs named SQL (used by the all-or-none factories).
    /// </summary>
    public interface IDataConnection
    {
        void SetConnectionInformation(String connectionProvider, String connectionString, String bindingParameterSymbol);

        DataTable ExecuteSQL(String SQLName);
    }
}
