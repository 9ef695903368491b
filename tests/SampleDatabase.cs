using System.Data.Common;
using BrimeDex.DIF4.Core;
using Microsoft.Data.Sqlite;
using Xunit;

namespace BrimeDex.DIF4.Tests
{
    /// <summary>
    /// Builds a temp SQLite database from db/schema.sql and db/sample-data.sql and connects the
    /// library to it the way a caller does: register the provider, then SetConnectionInformation.
    /// </summary>
    public sealed class SampleDatabase
    {
        public const string Provider = "Microsoft.Data.Sqlite";

        public SampleDatabase()
        {
            string file = Path.Combine(Path.GetTempPath(), "brimedex-sample-" + Guid.NewGuid().ToString("N") + ".db");
            using (var conn = new SqliteConnection("Data Source=" + file))
            {
                conn.Open();
                foreach (string script in new[] { "schema.sql", "sample-data.sql" })
                {
                    using var cmd = conn.CreateCommand();
                    cmd.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "db", script));
                    cmd.ExecuteNonQuery();
                }
            }
            DbProviderFactories.RegisterFactory(Provider, SqliteFactory.Instance);
            DataConnectionDIF4.GetInstance().SetConnectionInformation(Provider, "Data Source=" + file);
        }
    }

    [CollectionDefinition("db")]
    public sealed class DatabaseCollection : ICollectionFixture<SampleDatabase>
    {
    }
}
