// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using BrimeDex.APIShared.Content;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// The weight of a patient in a mass unit. A weight of zero counts as not given.
    /// </summary>
    public class PatientWeight : IPatientParameter
    {
        private readonly decimal amount;
        private readonly UnitOfMeasure unit;

        public PatientWeight(decimal amount, UnitOfMeasure unit)
        {
            this.amount = amount;
            this.unit = unit;
        }

        public decimal Amount
        {
            get { return amount; }
        }

        public UnitOfMeasure Unit
        {
            get { return unit; }
        }

        public bool IsNull
        {
            get { return amount == decimal.Zero; }
        }

        public decimal PatientWeightinGrams
        {
            get { return new MeasuredAmount(amount, unit).Convert(UnitOfMeasure.Gram, 28).Amount; }
        }

        public decimal PatientWeightinKilograms
        {
            get { return new MeasuredAmount(amount, unit).Convert(UnitOfMeasure.Kilogram, 28).Amount; }
        }

        /// <summary>
        /// The same weight, in any mass unit.
        /// </summary>
        public override bool Equals(object obj)
        {
            PatientWeight other = obj as PatientWeight;
            return other != null && other.PatientWeightinGrams == PatientWeightinGrams;
        }

        public override int GetHashCode()
        {
            return PatientWeightinGrams.GetHashCode();
        }

        public override string ToString()
        {
            return new MeasuredAmount(amount, unit).ToString();
        }
    }
}
