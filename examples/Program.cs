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

// Search dispensable drugs by name, then load the first one found by its id.
DispensableDrug[] found = Navigation.DispensableDrugSearch("lisinopril");
foreach (DispensableDrug drug in found)
    Console.WriteLine($"Found {drug.ID}: {drug.Description}");
DispensableDrug loaded = DispensableDrug.GetInstanceX(found[0].ID.IDAsInt);
Console.WriteLine($"Loaded {loaded.Description}: strength {loaded.MedStrength} {loaded.MedStrengthUnit}, {loaded.NameTypeCode}, {loaded.StatusCode}");
foreach (ExtendedProperty property in loaded.GetExtendedProperties())
    Console.WriteLine($"  {property}");

// Drug-drug screen of a two-drug profile: lisinopril on file, ibuprofen proposed.
var profile = new BrimeDex.DIF4.Screening.GALRITIXProfile();
profile.AddDrug(DispensableDrug.GetInstanceX(10001).ToScreenDrug());
profile.AddDrug(DispensableDrug.GetInstanceX(10003).ToScreenDrug(true));
foreach (var interaction in BrimeDex.DIF4.Screening.Screening.DrugDrugScreen(profile, false))
    Console.WriteLine($"Interaction ({interaction.GetDrugDrugInteraction().SeverityLevelCode}): {interaction.ScreenMessage}");
