// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Xml;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// Runs SQL on the ADO.NET connection it is given: "|par" markers become the parameter
    /// symbol, every parameter is bound to the command, and with tracing on each statement is
    /// written to the trace file.
    /// </summary>
    public class DataConnection
    {
        private string psParameterSymbol = "@";
        private bool sqlTraceOn;
        private StreamWriter sqlTraceFile;
        private IDbConnection connection;

        public DataConnection()
        {
        }

        public string PSParameterSymbol
        {
            get { return psParameterSymbol; }
            set { psParameterSymbol = value; }
        }

        public bool SQLTraceOn
        {
            get { return sqlTraceOn; }
            set { sqlTraceOn = value; }
        }

        public StreamWriter SQLTraceFile
        {
            get { return sqlTraceFile; }
            set { sqlTraceFile = value; }
        }

        public IDbConnection Connection
        {
            get { return connection; }
            set { connection = value; }
        }

        /// <summary>
        /// Runs the SQL and returns its rows; sqlName only labels the statement in the trace.
        /// </summary>
        public DataTable ExecuteSQL(string sql, string sqlName, List<DataConnectionSQLParameter> parameters)
        {
            sql = sql.Replace("|par", psParameterSymbol + "par");
            trace(sql, sqlName, parameters);

            bool opened = false;
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
                opened = true;
            }

            try
            {
                using (IDbCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    if (parameters != null)
                    {
                        foreach (DataConnectionSQLParameter p in parameters)
                        {
                            if (p == null)
                                continue;

                            IDbDataParameter parameter = command.CreateParameter();
                            parameter.ParameterName = p.ParameterName;
                            parameter.DbType = p.ParameterType;
                            parameter.Value = p.ParameterValue ?? DBNull.Value;
                            command.Parameters.Add(parameter);
                        }
                    }

                    using (IDataReader reader = command.ExecuteReader())
                    {
                        return read(reader, sqlName);
                    }
                }
            }
            finally
            {
                if (opened)
                    connection.Close();
            }
        }

        /// <summary>
        /// Runs the SQL and returns one XmlDocument per row, parsed from the row's first column.
        /// </summary>
        public XmlDocument[] ExecuteSQLforXML(string sql, string sqlName, List<DataConnectionSQLParameter> parameters)
        {
            using (DataTable table = ExecuteSQL(sql, sqlName, parameters))
            {
                XmlDocument[] documents = new XmlDocument[table.Rows.Count];
                for (int i = 0; i < documents.Length; i++)
                {
                    documents[i] = new XmlDocument();
                    documents[i].LoadXml(Convert.ToString(table.Rows[i][0], CultureInfo.InvariantCulture));
                }
                return documents;
            }
        }

        /// <summary>
        /// Copies the rows into a DataTable. A column takes the type its values share (the
        /// reader's type when all are null, object when they differ); repeated names get a number.
        /// </summary>
        private static DataTable read(IDataReader reader, string sqlName)
        {
            List<object[]> rows = new List<object[]>();
            while (reader.Read())
            {
                object[] values = new object[reader.FieldCount];
                reader.GetValues(values);
                rows.Add(values);
            }

            DataTable table = new DataTable(sqlName ?? string.Empty);
            table.Locale = CultureInfo.InvariantCulture;
            for (int i = 0; i < reader.FieldCount; i++)
            {
                Type type = null;
                foreach (object[] values in rows)
                {
                    if (values[i] is DBNull)
                        continue;
                    if (type == null)
                        type = values[i].GetType();
                    else if (type != values[i].GetType())
                    {
                        type = typeof(object);
                        break;
                    }
                }

                string name = reader.GetName(i);
                for (int n = 1; table.Columns.Contains(name); n++)
                    name = reader.GetName(i) + n.ToString(CultureInfo.InvariantCulture);

                // With no rows there is no value to type a column by; it is taken as text.
                table.Columns.Add(name, type ?? typeof(string));
            }

            foreach (object[] values in rows)
                table.Rows.Add(values);

            return table;
        }

        private void trace(string sql, string sqlName, List<DataConnectionSQLParameter> parameters)
        {
            if (!sqlTraceOn || sqlTraceFile == null)
                return;

            lock (sqlTraceFile)
            {
                sqlTraceFile.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " " + sqlName);
                sqlTraceFile.WriteLine(sql);
                if (parameters != null)
                {
                    foreach (DataConnectionSQLParameter p in parameters)
                    {
                        if (p != null)
                            sqlTraceFile.WriteLine("  " + p.ParameterName + " (" + p.ParameterType + ") = " + Convert.ToString(p.ParameterValue, CultureInfo.InvariantCulture));
                    }
                }
                sqlTraceFile.Flush();
            }
        }
    }
}
