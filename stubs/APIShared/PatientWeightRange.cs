// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// A range of weights; both ends belong to the range, and a high weight of zero leaves the
    /// range open upwards.
    /// </summary>
    public class PatientWeightRange
    {
        private readonly PatientWeight lowWeight;
        private readonly PatientWeight highWeight;

        /// <summary>
        /// The range from low to high. The description is not used. Unless overrideRangeValidation
        /// is set, a low weight above a non-zero high weight throws ArgumentException.
        /// </summary>
        public PatientWeightRange(PatientWeight low, PatientWeight high, string description, bool overrideRangeValidation)
        {
            if (!overrideRangeValidation && !high.IsNull && low.PatientWeightinGrams > high.PatientWeightinGrams)
            {
                throw new ArgumentException(string.Format("The weight range from {0} to {1} is not valid.", low, high));
            }
            lowWeight = low;
            highWeight = high;
        }

        public PatientWeight LowWeight
        {
            get { return lowWeight; }
        }

        public PatientWeight HighWeight
        {
            get { return highWeight; }
        }

        public bool Contains(PatientWeight weight)
        {
            decimal grams = weight.PatientWeightinGrams;
            return grams >= lowWeight.PatientWeightinGrams && (highWeight.IsNull || grams <= highWeight.PatientWeightinGrams);
        }

        public override bool Equals(object obj)
        {
            PatientWeightRange other = obj as PatientWeightRange;
            return other != null && other.lowWeight.Equals(lowWeight) && other.highWeight.Equals(highWeight);
        }

        public override int GetHashCode()
        {
            return lowWeight.GetHashCode() ^ highWeight.GetHashCode();
        }
    }
}
