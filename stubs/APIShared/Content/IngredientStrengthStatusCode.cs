// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System.Data;

namespace BrimeDex.APIShared.Content
{
    /// <summary>
    /// The status of an ingredient strength (table galritix_master_strength_status).
    /// </summary>
    public sealed class IngredientStrengthStatusCode : CodeDescription
    {
        private static readonly CodeTable<IngredientStrengthStatusCode> table = new CodeTable<IngredientStrengthStatusCode>(
            "SELECT strength_status_id, description FROM galritix_master_strength_status ORDER BY strength_status_id",
            row => new IngredientStrengthStatusCode(row));

        private static readonly UnivIDType unividType = UnivIDType.Register("STRSTAT", "Ingredient Strength Status", new CodeTableFactory<IngredientStrengthStatusCode>(table));

        private IngredientStrengthStatusCode(DataRow row)
            : base(new UnivID(UnivIDDomain.GALRITIX, unividType, Utils.GetInt32(row, "strength_status_id")), new Multistring(Utils.GetString(row, "description")))
        {
        }

        public static IngredientStrengthStatusCode GetInstance(int id)
        {
            return table.Get(id);
        }
    }
}
