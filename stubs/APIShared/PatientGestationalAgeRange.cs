// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

namespace BrimeDex.APIShared
{
    /// <summary>
    /// A range of gestational ages in weeks; both ends belong to the range, and a high age of zero
    /// leaves the range open upwards.
    /// </summary>
    public class PatientGestationalAgeRange
    {
        private readonly PatientGestationalAge lowAge;
        private readonly PatientGestationalAge highAge;

        /// <summary>
        /// The range from low to high; the description is not used.
        /// </summary>
        public PatientGestationalAgeRange(PatientGestationalAge low, PatientGestationalAge high, string description)
        {
            lowAge = low;
            highAge = high;
        }

        public PatientGestationalAge LowAge
        {
            get { return lowAge; }
        }

        public PatientGestationalAge HighAge
        {
            get { return highAge; }
        }

        /// <summary>
        /// True when neither end is set (0 to 0 weeks).
        /// </summary>
        public bool UnBounded
        {
            get { return lowAge.IsNull && highAge.IsNull; }
        }

        public bool Contains(PatientGestationalAge age)
        {
            int weeks = age.PatientGestationalAgeInWeeks;
            return weeks >= lowAge.PatientGestationalAgeInWeeks && (highAge.IsNull || weeks <= highAge.PatientGestationalAgeInWeeks);
        }

        public override bool Equals(object obj)
        {
            PatientGestationalAgeRange other = obj as PatientGestationalAgeRange;
            return other != null && other.lowAge.Equals(lowAge) && other.highAge.Equals(highAge);
        }

        public override int GetHashCode()
        {
            return lowAge.GetHashCode() ^ (highAge.GetHashCode() << 16);
        }
    }
}
