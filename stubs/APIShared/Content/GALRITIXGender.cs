// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System.Data;

namespace BrimeDex.APIShared.Content
{
    /// <summary>
    /// A patient gender (table galritix_master_gender: 1 female, 2 male, 3 not gender specific).
    /// </summary>
    public sealed class GALRITIXGender : CodeDescription
    {
        private static readonly CodeTable<GALRITIXGender> table = new CodeTable<GALRITIXGender>(
            "SELECT gender_id, description FROM galritix_master_gender ORDER BY gender_id",
            row => new GALRITIXGender(row));

        private static readonly UnivIDType unividType = UnivIDType.Register("GENDER", "Gender", new CodeTableFactory<GALRITIXGender>(table));

        private GALRITIXGender(DataRow row)
            : base(new UnivID(UnivIDDomain.GALRITIX, unividType, Utils.GetInt32(row, "gender_id")), new Multistring(Utils.GetString(row, "description")))
        {
        }

        public static GALRITIXGender Female
        {
            get { return table.GetX(1, unividType); }
        }

        public static GALRITIXGender Male
        {
            get { return table.GetX(2, unividType); }
        }

        public static GALRITIXGender NonGenderSpecific
        {
            get { return table.GetX(3, unividType); }
        }

        public static GALRITIXGender[] GetAll()
        {
            return table.GetAll();
        }
    }
}
