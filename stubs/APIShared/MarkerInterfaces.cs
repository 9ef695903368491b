// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using BrimeDex.APIShared.Content;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// An ingredient known by its HIC sequence number.
    /// </summary>
    public interface IHICSeqNo
    {
    }

    /// <summary>
    /// A patient value (weight, body surface area) that an amount can be applied to.
    /// </summary>
    public interface IPatientParameter
    {
    }

    /// <summary>
    /// A drug that can be dispensed and reports the strength of its ingredients.
    /// </summary>
    public interface IDispensable
    {
        IngredientStrength GetNDDFIngredientStrength(IHICSeqNo ingredient);
    }
}
