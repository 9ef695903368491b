// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System.Data;

namespace BrimeDex.APIShared.Content
{
    /// <summary>
    /// A dosage form (table galritix_master_dosage_form).
    /// </summary>
    public sealed class DosageForm : CodeDescription
    {
        private static readonly CodeTable<DosageForm> table = new CodeTable<DosageForm>(
            "SELECT dosage_form_id, description FROM galritix_master_dosage_form ORDER BY dosage_form_id",
            row => new DosageForm(row));

        private static readonly UnivIDType unividType = UnivIDType.Register("DOSEFORM", "Dosage Form", new CodeTableFactory<DosageForm>(table));

        private DosageForm(DataRow row)
            : base(new UnivID(UnivIDDomain.GALRITIX, unividType, Utils.GetInt32(row, "dosage_form_id")), new Multistring(Utils.GetString(row, "description")))
        {
        }

        public static UnivIDType UnividType
        {
            get { return unividType; }
        }

        public static DosageForm GetInstance(int id)
        {
            return table.Get(id);
        }

        public static DosageForm GetInstanceX(int id)
        {
            return table.GetX(id, unividType);
        }
    }
}
