// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System.Data;

namespace BrimeDex.APIShared.Content
{
    /// <summary>
    /// A clinical route of administration (table galritix_master_route).
    /// </summary>
    public sealed class ClinicalRoute : CodeDescription
    {
        private static readonly CodeTable<ClinicalRoute> table = new CodeTable<ClinicalRoute>(
            "SELECT route_id, description, continuous_ind FROM galritix_master_route ORDER BY route_id",
            row => new ClinicalRoute(row));

        private static readonly UnivIDType unividType = UnivIDType.Register("ROUTE", "Clinical Route", new CodeTableFactory<ClinicalRoute>(table));

        private readonly bool isContinuous;

        private ClinicalRoute(DataRow row)
            : base(new UnivID(UnivIDDomain.GALRITIX, unividType, Utils.GetInt32(row, "route_id")), new Multistring(Utils.GetString(row, "description")))
        {
            isContinuous = Utils.GetIndicator(row, "continuous_ind");
        }

        public static UnivIDType UnividType
        {
            get { return unividType; }
        }

        /// <summary>
        /// True for a route given as a continuous infusion.
        /// </summary>
        public bool IsContinuous
        {
            get { return isContinuous; }
        }

        public static ClinicalRoute GetInstance(int id)
        {
            return table.Get(id);
        }

        public static ClinicalRoute GetInstanceX(int id)
        {
            return table.GetX(id, unividType);
        }
    }
}
