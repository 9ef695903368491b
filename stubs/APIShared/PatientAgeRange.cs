// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

namespace BrimeDex.APIShared
{
    /// <summary>
    /// A range of ages in days; both ends belong to the range.
    /// </summary>
    public class PatientAgeRange
    {
        private readonly PatientAge low;
        private readonly PatientAge high;

        public PatientAgeRange(int low, int high)
        {
            this.low = new PatientAge(low, true);
            this.high = new PatientAge(high, true);
        }

        public PatientAge Low
        {
            get { return low; }
        }

        public PatientAge High
        {
            get { return high; }
        }

        public bool Contains(PatientAge age)
        {
            return age != null && age.AgeInDays >= low.AgeInDays && age.AgeInDays <= high.AgeInDays;
        }

        public override bool Equals(object obj)
        {
            PatientAgeRange other = obj as PatientAgeRange;
            return other != null && other.low.Equals(low) && other.high.Equals(high);
        }

        public override int GetHashCode()
        {
            return low.GetHashCode() ^ (high.GetHashCode() << 16);
        }

        public override string ToString()
        {
            return low + " to " + high;
        }
    }
}
