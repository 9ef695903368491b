using System.Data.Common;
using BrimeDex.DIF4.Core;
using Microsoft.Data.Sqlite;

// Build the sample database from db/*.sql into a temp file.
string file = Path.Combine(Path.GetTempPath(), "brimedex-example.db");
File.Delete(file);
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
SqliteConnection.ClearAllPools();

// Connect the library as a caller does.
DbProviderFactories.RegisterFactory("Microsoft.Data.Sqlite", SqliteFactory.Instance);
DataConnectionDIF4.GetInstance().SetConnectionInformation("Microsoft.Data.Sqlite", "Data Source=" + file);

FWStatus status = Navigation.GetFrameworkStatus();
Console.WriteLine($"Database {status.DatabaseVersion} ({status.Country}), produced {status.ProductionDate}");
