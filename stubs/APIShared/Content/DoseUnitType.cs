// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

namespace BrimeDex.APIShared.Content
{
    /// <summary>
    /// How a unit may be used for a dose (column dose_unit_type_code of galritix_master_unit).
    /// </summary>
    public enum DoseUnitType
    {
        NotAvailableForDosing = 0,
        DosingMetricUnit = 1,
        DosingFormUnit = 2
    }
}
