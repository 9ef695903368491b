// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System.Data;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// The type of a dose (table galritix_master_dose_type: 1 maintenance, 2 loading, 3 single).
    /// </summary>
    public sealed class DoseType : CodeDescription
    {
        private static readonly CodeTable<DoseType> table = new CodeTable<DoseType>(
            "SELECT dose_type_id, description FROM galritix_master_dose_type ORDER BY dose_type_id",
            row => new DoseType(row));

        private static readonly UnivIDType unividType = UnivIDType.Register("DOSETYPE", "Dose Type", new CodeTableFactory<DoseType>(table));

        private DoseType(DataRow row)
            : base(new UnivID(UnivIDDomain.GALRITIX, unividType, Utils.GetInt32(row, "dose_type_id")), new Multistring(Utils.GetString(row, "description")))
        {
        }

        public static DoseType Maintenance
        {
            get { return table.GetX(1, unividType); }
        }

        public static DoseType Single
        {
            get { return table.GetX(3, unividType); }
        }

        public static DoseType GetInstanceX(int id)
        {
            return table.GetX(id, unividType);
        }
    }
}
