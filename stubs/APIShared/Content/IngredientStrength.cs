// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

namespace BrimeDex.APIShared.Content
{
    /// <summary>
    /// The strength of one ingredient of a drug: a flat strength, a base (or other typed) strength
    /// and range values. The id, status and the base and total range maxima are not kept.
    /// </summary>
    public class IngredientStrength
    {
        private readonly IHICSeqNo nddfHicSeqNo;
        private readonly MeasuredAmount strength;
        private readonly MeasuredAmount rangeMin;
        private readonly IngredientStrengthTypeCode strengthTypeCode;
        private readonly MeasuredAmount strengthBase;
        private readonly IngredientStrengthTypeCode strengthTypeCodeBase;
        private readonly MeasuredAmount rangeMax;

        public IngredientStrength(UnivID id, IHICSeqNo nddfHicSeqNo, IngredientStrengthStatusCode statusCode,
            MeasuredAmount strength, MeasuredAmount rangeMin, IngredientStrengthTypeCode strengthTypeCode,
            MeasuredAmount strengthBase, IngredientStrengthTypeCode strengthTypeCodeBase, MeasuredAmount rangeMax,
            MeasuredAmount rangeBaseMax, MeasuredAmount rangeTotalMax)
        {
            this.nddfHicSeqNo = nddfHicSeqNo;
            this.strength = strength;
            this.rangeMin = rangeMin;
            this.strengthTypeCode = strengthTypeCode;
            this.strengthBase = strengthBase;
            this.strengthTypeCodeBase = strengthTypeCodeBase;
            this.rangeMax = rangeMax;
        }

        public IHICSeqNo NDDFHICSeqNo
        {
            get { return nddfHicSeqNo; }
        }

        public MeasuredAmount Strength
        {
            get { return strength; }
        }

        public IngredientStrengthTypeCode StrengthTypeCode
        {
            get { return strengthTypeCode; }
        }

        public MeasuredAmount RangeMin
        {
            get { return rangeMin; }
        }

        public MeasuredAmount RangeMax
        {
            get { return rangeMax; }
        }

        /// <summary>
        /// The amount the strength is given per (1 mL for mg/mL), or null for a strength that is
        /// not per an amount.
        /// </summary>
        public MeasuredAmount Volume
        {
            get
            {
                if (strength == null || strength.Unit.Component2 == null)
                {
                    return null;
                }
                return new MeasuredAmount(decimal.One, strength.Unit.Component2);
            }
        }

        /// <summary>
        /// The strength of the given type: the strength when it is of that type, else the base
        /// strength when that is of that type, else null.
        /// </summary>
        public MeasuredAmount GetAppropriateStrength(IngredientStrengthTypeCode typeCode)
        {
            if (typeCode == null)
            {
                return null;
            }
            if (strength != null && typeCode.Equals(strengthTypeCode))
            {
                return strength;
            }
            if (strengthBase != null && typeCode.Equals(strengthTypeCodeBase))
            {
                return strengthBase;
            }
            return null;
        }
    }
}
