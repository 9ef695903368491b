/*
 * Holds only string constants, one per SQL text name, with no logic. Each value is spelled exactly
 * as its member name, so renaming a member leaves the text it names unchanged, while editing a
 * value changes which text every user of that member names.
 */
namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Names of the PRILAVELSQL texts that PackagedDrug runs.
    /// </summary>
    internal static class GALRITIXStoredProcedure
    {
        internal const string PackagedDrug_Load = "PackagedDrug_Load";
        internal const string PackagedDrug_Search = "PackagedDrug_Search";
        internal const string PackagedDrug_Search_Exhaustive = "PackagedDrug_Search_Exhaustive";
        internal const string PackagedDrug_GetExtendedProperties = "PackagedDrug_GetExtendedProperties";
        internal const string PackagedDrug_ClinicalQuantityUOM = "PackagedDrug_ClinicalQuantityUOM";
        internal const string PackagedDrug_GetIngredients = "PackagedDrug_GetIngredients";
        /// <summary>
        /// Unlike most names here, it carries no PackagedDrug prefix. The MedicarePartDCode enum
        /// (Acetaminophen 1, MorphineEquivalent 2) names the measure whose dose strength this text
        /// returns.
        /// </summary>
        internal const string MedicareDoseStrength_NDC = "MedicareDoseStrength_NDC";
        internal const string PackagedDrug_GetInactiveEvaluated = "PackagedDrug_GetInactiveEvaluated";
        internal const string PackagedDrug_LoadPrices = "PackagedDrug_LoadPrices";
        internal const string ProductPrices_Load = "ProductPrices_Load";
        internal const string ProductPriceAttributes_Load = "ProductPriceAttributes_Load";
        internal const string PackagedDrug_LoadMoveHistory = "PackagedDrug_LoadMoveHistory";
        internal const string FDAAppRelationships_Load = "FDAAppRelationships_Load";
        internal const string PackagedDrugValue_LoadByBLA = "PackagedDrugValue_LoadByBLA";
        internal const string PackagedDrug_GetAHFSMonographs = "PackagedDrug_GetAHFSMonographs";
    }
}
