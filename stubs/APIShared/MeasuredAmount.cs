// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System;
using BrimeDex.APIShared.Content;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// An amount in a unit of measure. Amounts convert to any unit of the same kind; comparing or
    /// converting across kinds throws ArgumentException. The digits arguments are decimal places
    /// the amounts are rounded to (0 to 28).
    /// </summary>
    public class MeasuredAmount
    {
        private readonly decimal amount;
        private readonly UnitOfMeasure unit;

        public MeasuredAmount(decimal amount, UnitOfMeasure unit)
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

        public decimal AbsoluteAmount
        {
            get { return Math.Abs(amount); }
        }

        /// <summary>
        /// This amount in the given unit, rounded to digits.
        /// </summary>
        /// <exception cref="ArgumentException">The unit is not of the same kind.</exception>
        public MeasuredAmount Convert(UnitOfMeasure unit, int digits)
        {
            if (!IsConvertibleResultingInClinicalValue(unit))
            {
                throw new ArgumentException(string.Format("{0} cannot be converted to {1}.", this, unit));
            }
            return new MeasuredAmount(Math.Round(amount * this.unit.ratioTo(unit), digits), unit);
        }

        public bool IsConvertibleResultingInClinicalValue(UnitOfMeasure unit)
        {
            return this.unit.IsConvertibleResultingInClinicalValue(unit);
        }

        public bool IsComparable(MeasuredAmount other)
        {
            return other != null && unit.IsConvertible(other.unit);
        }

        /// <summary>
        /// Applies the patient parameter the unit needs (weight or body surface area): 2 mg/kg for
        /// 10 kg gives 20 mg. An amount whose unit needs none, or with no such parameter given, is
        /// returned as it is.
        /// </summary>
        public MeasuredAmount ApplyPatientParameter(IPatientParameter parameter, int digits)
        {
            return ApplyPatientParameter(new IPatientParameter[] { parameter }, digits);
        }

        public MeasuredAmount ApplyPatientParameter(IPatientParameter[] parameters, int digits)
        {
            if (parameters == null || !unit.IsPatientParameterRequired)
            {
                return this;
            }
            foreach (IPatientParameter parameter in parameters)
            {
                MeasuredAmount value = null;
                if (unit.RequiredPatientParameterCode == 1 && parameter is PatientWeight)
                {
                    value = new MeasuredAmount(((PatientWeight)parameter).Amount, ((PatientWeight)parameter).Unit);
                }
                else if (unit.RequiredPatientParameterCode != 1 && parameter is PatientBodySurfaceArea)
                {
                    value = new MeasuredAmount(((PatientBodySurfaceArea)parameter).Amount, ((PatientBodySurfaceArea)parameter).Unit);
                }
                if (value == null)
                {
                    continue;
                }
                UnitOfMeasure per = unit.Component3 != null && unit.Component3.IsConvertible(value.unit) ? unit.Component3 : unit.Component2;
                decimal perAmount = value.amount * value.unit.ratioTo(per);
                return new MeasuredAmount(Math.Round(amount * perAmount, digits), unit.ParameterIncorporatedUnit);
            }
            return this;
        }

        public bool Equivalent(MeasuredAmount other, int digits)
        {
            return IsComparable(other) && compare(other, digits) == 0;
        }

        public bool IsGreaterThan(MeasuredAmount other, int digits = GALRITIXConstants.CLINCALSIG)
        {
            return IsComparable(other) && compare(other, digits) > 0;
        }

        public bool IsGreaterThanOrEqualTo(MeasuredAmount other, int digits = GALRITIXConstants.CLINCALSIG)
        {
            return IsComparable(other) && compare(other, digits) >= 0;
        }

        public bool IsLessThan(MeasuredAmount other, int digits = GALRITIXConstants.CLINCALSIG)
        {
            return IsComparable(other) && compare(other, digits) < 0;
        }

        public bool IsLessThanOrEqualTo(MeasuredAmount other, int digits = GALRITIXConstants.CLINCALSIG)
        {
            return IsComparable(other) && compare(other, digits) <= 0;
        }

        /// <summary>
        /// The absolute difference of the two amounts in this amount's unit; decimal.MaxValue when
        /// they cannot be compared.
        /// </summary>
        public decimal Variance(MeasuredAmount other, int digits)
        {
            if (!IsComparable(other))
            {
                return decimal.MaxValue;
            }
            return Math.Abs(Math.Round(amount, digits) - Math.Round(other.amount * other.unit.ratioTo(unit), digits));
        }

        /// <summary>
        /// The comparisons above are false for amounts of different kinds (dose screening tests a
        /// daily rate and a daily total against one threshold and takes either).
        /// </summary>
        private int compare(MeasuredAmount other, int digits)
        {
            if (!IsComparable(other))
            {
                throw new ArgumentException(string.Format("{0} cannot be compared with {1}.", this, other));
            }
            return Math.Round(amount, digits).CompareTo(Math.Round(other.amount * other.unit.ratioTo(unit), digits));
        }

        /// <summary>
        /// Same amount in the same unit.
        /// </summary>
        public override bool Equals(object obj)
        {
            MeasuredAmount other = obj as MeasuredAmount;
            return other != null && other.amount == amount && Equals(other.unit, unit);
        }

        public override int GetHashCode()
        {
            return amount.GetHashCode() ^ (unit == null ? 0 : unit.GetHashCode());
        }

        public override string ToString()
        {
            return amount.FormatForDisplay() + " " + unit;
        }
    }
}
