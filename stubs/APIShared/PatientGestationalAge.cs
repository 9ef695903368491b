// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

namespace BrimeDex.APIShared
{
    /// <summary>
    /// The gestational age at birth in weeks. Zero weeks stands for full term (no gestational age).
    /// </summary>
    public class PatientGestationalAge
    {
        private static readonly PatientGestationalAge fullTerm = new PatientGestationalAge(0);

        private readonly int weeks;

        public PatientGestationalAge(int weeks)
        {
            this.weeks = weeks;
        }

        public static PatientGestationalAge FullTerm
        {
            get { return fullTerm; }
        }

        public decimal Amount
        {
            get { return weeks; }
        }

        public bool IsNull
        {
            get { return weeks == 0; }
        }

        public int PatientGestationalAgeInWeeks
        {
            get { return weeks; }
        }

        public override bool Equals(object obj)
        {
            PatientGestationalAge other = obj as PatientGestationalAge;
            return other != null && other.weeks == weeks;
        }

        public override int GetHashCode()
        {
            return weeks;
        }

        public override string ToString()
        {
            return weeks + " weeks";
        }
    }
}
