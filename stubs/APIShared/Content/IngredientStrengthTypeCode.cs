// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System.Data;

namespace BrimeDex.APIShared.Content
{
    /// <summary>
    /// The kind of an ingredient strength (table galritix_master_strength_type: 0 not specified,
    /// 1 base, 2 elemental).
    /// </summary>
    public sealed class IngredientStrengthTypeCode : CodeDescription
    {
        private static readonly CodeTable<IngredientStrengthTypeCode> table = new CodeTable<IngredientStrengthTypeCode>(
            "SELECT strength_type_id, description FROM galritix_master_strength_type ORDER BY strength_type_id",
            row => new IngredientStrengthTypeCode(row));

        private static readonly UnivIDType unividType = UnivIDType.Register("STRTYPE", "Ingredient Strength Type", new CodeTableFactory<IngredientStrengthTypeCode>(table));

        private IngredientStrengthTypeCode(DataRow row)
            : base(new UnivID(UnivIDDomain.GALRITIX, unividType, Utils.GetInt32(row, "strength_type_id")), new Multistring(Utils.GetString(row, "description")))
        {
        }

        public static IngredientStrengthTypeCode NotSpecified
        {
            get { return table.GetX(0, unividType); }
        }

        public static IngredientStrengthTypeCode Base
        {
            get { return table.GetX(1, unividType); }
        }

        public static IngredientStrengthTypeCode Elemental
        {
            get { return table.GetX(2, unividType); }
        }

        public static IngredientStrengthTypeCode GetInstance(int id)
        {
            return table.Get(id);
        }
    }
}
