/*
 * Wraps a shared DataConnection with connection settings held in static fields: provider invariant
 * name, connection string, parameter symbol and an optional SQL trace file, first read from
 * configuration in the static constructor. Each wrapper, whether from GetInstance or the static
 * DataConnection property, builds a fresh inner DataConnection in init and copies the static
 * symbol and trace settings into it. The execute methods check that the inner object has a
 * connection, creating one from the provider factory on first use. They look up SQL text by name
 * through Utilities.GetSQLText, optionally format a search operator into it, and pass text, name
 * and parameters to the inner object. SetConnectionInformation replaces the static settings for
 * later wrappers and forwards them to DataConnectionAPIShared, while GetFormattedSQL rewrites
 * parameter markers for the current provider.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Data;
using System.Data.Common;

using System.Globalization;
using System.Text.RegularExpressions;
using System.Diagnostics;


using System.Resources;
using System.Reflection;

using System.IO;
using System.Xml.Serialization;

using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Database Util Class
    /// </summary>
    public class DataConnectionDIF4 : IDataConnection
    {
        #region Private Variables

        /// <summary>
        /// Resource manager over the named resource set in this class's assembly, shared by every
        /// instance.
        /// </summary>
        protected internal static readonly ResourceManager SQLResourceManager = new ResourceManager("BrimeDex.DIF4.Core.PRILAVELSQL", Assembly.GetAssembly(typeof(DataConnectionDIF4)));
        /// <summary>
        /// The static fields below are shared by all wrappers, so changing them through
        /// SetConnectionInformation affects every wrapper created afterwards.
        /// </summary>
        private static string dbConnectionString = string.Empty;
        private static string dbConnectionProvider = string.Empty;
        private static string dbParameterSymbol = string.Empty;
        private static StreamWriter sqlTraceFile = null;
        private static bool sqlTraceOn = false;
        /// <summary>
        /// Per-wrapper inner connection object, replaced each time init runs.
        /// </summary>
        private BrimeDex.APIShared.DataConnection dataConnection;
        /// <summary>
        /// Set only by createDbFactory when the provider is registered; otherwise it keeps its
        /// previous value, which starts as null.
        /// </summary>
        private static DbProviderFactory dbfactory = null;
        /// <summary>
        /// Lock object, used only around opening the trace file.
        /// </summary>
        private static Object lockit = new Object();

        #endregion

        #region Constructors / Destructors

        // static initializer instead of explict constructor
        // since we need to only do this initialization once
        static DataConnectionDIF4()
        {
            // read configuration from file
            dbConnectionString = Config.GetSetting("DBConnectionString");
            // The provider must be read before createDbFactory runs, because that method reads the
            // static field rather than taking an argument.
            dbConnectionProvider = Config.GetSetting("DBConnectionProvider");

            // The result is ignored here, so an unregistered provider is only traced, whereas
            // SetConnectionInformation throws in the same case.
            createDbFactory();

            dbParameterSymbol = Config.GetSetting("DBParameterSymbol");

            String traceOn = string.Empty;
            traceOn = Config.GetSetting("DBSQLTraceOn");

            // Compared in upper case with the invariant culture, so "true", "True" or "TRUE" turn
            // tracing on; a missing or any other value turns it off.
            if (!String.IsNullOrEmpty(traceOn) && traceOn.ToUpper(CultureInfo.InvariantCulture).Equals("TRUE"))
            {
                sqlTraceOn = true;
            }
            else
                sqlTraceOn = false;

            // if tracing on, get all the settings now
            if (sqlTraceOn)
            {
                // The same variable now holds the trace file path.
                traceOn = Config.GetSetting("DBSQLTraceFile");
                if (!String.IsNullOrEmpty(traceOn))
                {
                    try
                    {
                        lock (lockit)
                        {
                            // The second argument opens the file in append mode, so earlier trace
                            // output is kept.
                            sqlTraceFile = new StreamWriter(traceOn, true);
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure to open the file is written to Trace and swallowed, leaving
                        // sqlTraceFile null while sqlTraceOn stays true.
                        Trace.WriteLine(Utilities.FormatMessage(CultureInfo.CurrentCulture, "Database_CreatingTraceFile"));
                        Trace.WriteLine(e.Message);
                        Trace.WriteLine(e.StackTrace);
                        Trace.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// Private, so wrappers are created only through GetInstance and the DataConnection
        /// property.
        /// </summary>
        private DataConnectionDIF4()
        {
            init();
        }

        public void SetConnectionInformation(String connectionProvider, String connectionString)
        {
            // The symbol is derived from the provider name, for example "System.Data.Odbc" gives
            // "?".
            SetConnectionInformation(connectionProvider, connectionString, getDatabaseParameterSymbol(connectionProvider));
        }

        public void SetConnectionInformation(String connectionProvider, String connectionString, String bindingParameterSymbol)
        {
            // Wrappers that already exist keep the symbol copied into their inner object until
            // init runs again on them.
            dbConnectionProvider = connectionProvider;
            dbConnectionString = connectionString;
            dbParameterSymbol = bindingParameterSymbol;

            // The new values are already stored when this check runs, so they stay in place even
            // when the exception is thrown.
            if (!createDbFactory())
                throw new ApplicationException(Utilities.FormatMessage(CultureInfo.CurrentCulture, "Database_DBConnectionProvider_NotInstalled", dbConnectionProvider));

            // initialize the object
            init();

            // The same three values are passed on to the shared API's connection holder.
            DataConnectionAPIShared.GetInstance().SetConnectionInformation(connectionProvider, connectionString, bindingParameterSymbol);
        }

        static public BrimeDex.APIShared.DataConnection DataConnection
        {
            get
            {
                // Each read creates a new wrapper and so a new inner object, so two reads return
                // two distinct DataConnection objects.
                DataConnectionDIF4 dataConnection = new DataConnectionDIF4();
                return dataConnection.dataConnection;
            }
        }

        static public String DbConnectionString
        {
            get
            {
                return dbConnectionString;
            }
        }

        static public String DbConnectionProvider
        {
            get
            {
                return dbConnectionProvider;
            }
        }

        static public String DbParameterSymbol
        {
            get
            {
                return dbParameterSymbol;
            }
        }

        /// <summary>
        /// Returns true only when the provider is non-empty and listed among the registered
        /// factories; an empty provider returns false without touching dbfactory.
        /// </summary>
        static bool createDbFactory()
        {
            bool found = false;

            // see if the ConnectionProvider is installed on the users machine
            if (!String.IsNullOrEmpty(dbConnectionProvider))
            {
                // check if the specified Provider is even installed, otherwise this will crap out
                foreach (DataRow r in DbProviderFactories.GetFactoryClasses().Rows)
                {
                    // Exact, case-sensitive match on the registered invariant name.
                    if (r["InvariantName"].ToString().Equals(dbConnectionProvider))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    Trace.WriteLine(Utilities.FormatMessage(CultureInfo.CurrentCulture, "Database_DBConnectionProvider_NotInstalled", dbConnectionProvider));
                    Trace.Flush();
                }
                else
                {
                    try
                    {
                        dbfactory = DbProviderFactories.GetFactory(dbConnectionProvider);
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(Utilities.FormatMessage(CultureInfo.CurrentCulture, "Database_DBConnectionProvider_NotLocated", dbConnectionProvider) + "\n\nSTACK\n" + e.StackTrace);
                        Trace.Flush();
                        // Rethrows the original exception after tracing it.
                        throw;
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Defaults to "@": ODBC gets "?" and the two Oracle providers get ":", but only when the
        /// name is also registered, because the switch runs just for a matching row.
        /// </summary>
        private String getDatabaseParameterSymbol(String providerName)
        {
            String sym = "@";

            foreach (DataRow r in DbProviderFactories.GetFactoryClasses().Rows)
            {
                if (r["InvariantName"].ToString().Equals(providerName))
                {
                    switch(providerName)
                    {
                        case "System.Data.Odbc":
                            sym = "?";
                            break;
                        case "System.Data.OracleClient":
                        case "Oracle.DataAccess.Client":
                            sym = ":";
                            break;
                        default:
                            sym = "@";
                            break;
                    }
                }
            }

            return sym;
        }

        /// <summary>
        /// Initialize DataConnection class
        /// </summary>
        private void init()
        {
            // The connection held by the previous inner object, if any, is no longer reachable
            // through this wrapper.
            dataConnection = new BrimeDex.APIShared.DataConnection();
            dataConnection.PSParameterSymbol = dbParameterSymbol;
            dataConnection.SQLTraceOn = sqlTraceOn;
            // May be null when no trace path was configured or the file could not be opened.
            dataConnection.SQLTraceFile = sqlTraceFile;
        }

        /// <summary>
        /// Get database connection
        /// </summary>
        /// <returns>Database Connection</returns>
        public static DataConnectionDIF4 GetInstance()
        {
            // Each call returns a new wrapper with its own inner object, not a shared instance.
            DataConnectionDIF4 dbManager = new DataConnectionDIF4();
            return dbManager;
        }

        /// <summary>
        /// Returns true only for non-empty text; any exception during lookup, including a null
        /// result's Length access, is reported as false.
        /// </summary>
        internal static bool SQLExists(string sqlName)
        {
            try
            {
                string sql = Utilities.GetSQLText(sqlName);

                if (sql.Length > 0)
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }

            return false;
        }


        private IDbConnection getConnection()
        {
            // A connection already on the inner object is reused as is.
            IDbConnection conn = dataConnection.Connection;

            if (conn != null)
            {
                return conn;
            }
            else
            {
                // Null tells callers the settings are missing; they turn it into an
                // ArgumentException.
                if (String.IsNullOrEmpty(dbConnectionString) || String.IsNullOrEmpty(dbConnectionProvider))
                    return null;

                // Uses the cached factory, and the connection is created but not opened here.
                conn = dbfactory.CreateConnection();

                conn.ConnectionString = dbConnectionString;
                dataConnection.Connection = conn;

                return conn;
            }
        }

        private IDbConnection getConnectionXML()
        {
            IDbConnection conn = dataConnection.Connection;

            if (conn != null)
            {
                return conn;
            }
            else
            {
                if (String.IsNullOrEmpty(dbConnectionString) || String.IsNullOrEmpty(dbConnectionProvider))
                    return null;

                // Unlike getConnection, the factory is looked up by provider name on every call
                // instead of using the cached one.
                DbProviderFactory fact = DbProviderFactories.GetFactory(dbConnectionProvider);
                conn = fact.CreateConnection();

                conn.ConnectionString = dbConnectionString;
                dataConnection.Connection = conn;

                return conn;
            }
        }

        public DataTable ExecuteSQL(String SQLName)
        {
            // An empty operator means no String.Format substitution takes place.
            return ExecuteSQL(SQLName, new List<DataConnectionSQLParameter>(), string.Empty);
        }

        public DataTable ExecuteSQL(String SQLName, DataConnectionSQLParameter GALRITIXPar, String SearchOperator = null)
        {
            List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter>(1);
            // The single parameter becomes a one-element list for the list overload.
            parms.Add(GALRITIXPar);

            return ExecuteSQL(SQLName, parms, SearchOperator);
        }

        internal static DataTable ExecuteSQLSingleParameter(String SQLName, DataConnectionSQLParameter GALRITIXPar)
        {
            List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter>(1);
            parms.Add(GALRITIXPar);

            String sql = Utilities.GetSQLText(SQLName);

            // Goes through the static DataConnection property, so it runs on a new inner object
            // without the connection check the instance methods make.
            return DataConnection.ExecuteSQL(sql, SQLName, parms);
        }

        public XmlDocument[] ExecuteSQLforXML(String SQLName, List<DataConnectionSQLParameter> GALRITIXParameters)
        {

            // The connection is checked first, so missing settings are reported before an unknown
            // SQL name.
            if (getConnectionXML() == null)
            {
                throw new ArgumentException(Utilities.GetResourceMessageString("Database_InvalidConnInfo"));
            }

            String SQL = Utilities.GetSQLText(SQLName);

            if (SQL == null)
                throw new ArgumentException(Utilities.FormatMessage(CultureInfo.CurrentCulture, "Database_InvalidSQLName", SQLName));

            return dataConnection.ExecuteSQLforXML(SQL, SQLName, GALRITIXParameters);
        }

        public XmlDocument[] ExecuteSQLforXML(String SQLName, DataConnectionSQLParameter GALRITIXParam = null)
        {
            if (getConnectionXML() == null)
            {
                throw new ArgumentException(Utilities.GetResourceMessageString("Database_InvalidConnInfo"));
            }

            List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter>();
            // With the default argument the list holds one null element.
            parms.Add(GALRITIXParam);

            String SQL = Utilities.GetSQLText(SQLName);

            if (SQL == null)
                throw new ArgumentException(Utilities.FormatMessage(CultureInfo.CurrentCulture, "Database_InvalidSQLName", SQLName));

            return dataConnection.ExecuteSQLforXML(SQL, SQLName, parms);
        }

        public DataTable ExecuteSQL(String SQLName, List<DataConnectionSQLParameter> GALRITIXParameters, String SearchOperator = null)
        {
            if (getConnection() == null)
            {
                throw new ArgumentException(Utilities.GetResourceMessageString("Database_InvalidConnInfo"));
            }

            String SQL = Utilities.GetSQLText(SQLName);

            if (SQL == null)
                throw new ArgumentException(Utilities.FormatMessage(CultureInfo.CurrentCulture, "Database_InvalidSQLName", SQLName));

            // The operator fills {0} in the stored text, so "WHERE name {0} |par1" with "LIKE"
            // becomes "WHERE name LIKE |par1"; any literal braces in that text must be doubled for
            // String.Format.
            if (!String.IsNullOrEmpty(SearchOperator))
                SQL = String.Format(CultureInfo.CurrentCulture, SQL, SearchOperator);

            return dataConnection.ExecuteSQL(SQL, SQLName, GALRITIXParameters);
        }

        /// <summary>
        /// The caller supplies the SQL text directly; SQLName is passed along with it unchanged.
        /// </summary>
        protected internal DataTable ExecuteSQL(String SQLName, String SQLToExecute, List<DataConnectionSQLParameter> GALRITIXParameters)
        {
            if (getConnection() == null)
            {
                throw new ArgumentException(Utilities.GetResourceMessageString("Database_InvalidConnInfo"));
            }

            return dataConnection.ExecuteSQL(SQLToExecute, SQLName, GALRITIXParameters);
        }

        /// <summary>
        /// Same as the overload above, with an empty parameter list.
        /// </summary>
        protected internal DataTable ExecuteSQL(String SQLName, String SQLToExecute)
        {
            if (getConnection() == null)
            {
                throw new ArgumentException(Utilities.GetResourceMessageString("Database_InvalidConnInfo"));
            }

            return dataConnection.ExecuteSQL(SQLToExecute, SQLName, new List<DataConnectionSQLParameter>());
        }

        /// <summary>
        /// Static and uses only the static symbol, so no connection is needed to build the text.
        /// </summary>
        protected internal static String GetFormattedSQL(String SQLName, List<DataConnectionSQLParameter> parms, String searchOperator = null)
        {
            String SQL = Utilities.GetSQLText(SQLName);

            if (SQL == null)
                throw new ArgumentException(Utilities.FormatMessage(CultureInfo.CurrentCulture, "Database_InvalidSQLName", SQLName));

            if (!String.IsNullOrEmpty(searchOperator))
                SQL = String.Format(CultureInfo.CurrentCulture, SQL, searchOperator);

            // With "@", "|par1" becomes "@par1"; with ":", it becomes ":par1".
            SQL = SQL.Replace("|par", dbParameterSymbol + "par");

            // For ODBC, named markers are turned into positional "?" markers, one replacement pass
            // for each parameter.
            if (dbParameterSymbol.Equals("?"))
            {
                foreach (DataConnectionSQLParameter p in parms)
                {
                    // This only matches when ParameterName equals the name written in the SQL,
                    // with or without the symbol. A name that is a prefix of another name, such as
                    // "par1" and "par10", matches only where no further name character follows.
                    SQL = Regex.Replace(SQL, Regex.Escape(p.ParameterName) + @"(?!\w)", "?");
                }

                // With "?", "|par1" first became "?par1"; a ParameterName of "par1" then turns
                // that into "??", which is collapsed here to "?", while a ParameterName of "?par1"
                // gives "?" directly.
                SQL = SQL.Replace("??", "?");
            }


            return SQL;

        }

        /// <summary>
        /// Wraps the single parameter in a list and reuses the list overload.
        /// </summary>
        protected internal static String GetFormattedSQL(String SQLName, DataConnectionSQLParameter parm, String searchOperator = null)
        {
            List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter>();
            parms.Add(parm);

            return GetFormattedSQL(SQLName, parms, searchOperator);
        }

        #endregion

    }
}
