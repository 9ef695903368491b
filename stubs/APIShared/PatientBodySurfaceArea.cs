// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using BrimeDex.APIShared.Content;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// The body surface area of a patient in an area unit. An area of zero counts as not given.
    /// </summary>
    public class PatientBodySurfaceArea : IPatientParameter
    {
        private readonly decimal amount;
        private readonly UnitOfMeasure unit;

        public PatientBodySurfaceArea(decimal amount, UnitOfMeasure unit)
        {
            this.amount = amount;
            this.unit = unit;
        }

        public decimal Amount
        {
            get { return amount; }
        }

        internal UnitOfMeasure Unit
        {
            get { return unit; }
        }

        public bool IsNull
        {
            get { return amount == decimal.Zero; }
        }

        public override string ToString()
        {
            return new MeasuredAmount(amount, unit).ToString();
        }
    }
}
