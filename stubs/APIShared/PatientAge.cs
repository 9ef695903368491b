// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

namespace BrimeDex.APIShared
{
    /// <summary>
    /// The age of a patient, held in days.
    /// </summary>
    public class PatientAge
    {
        private readonly int ageInDays;

        /// <summary>
        /// An age of amount days, or of amount years (365 days each) when inDays is false.
        /// </summary>
        public PatientAge(int amount, bool inDays)
        {
            ageInDays = inDays ? amount : amount * 365;
        }

        public int AgeInDays
        {
            get { return ageInDays; }
        }

        public override bool Equals(object obj)
        {
            PatientAge other = obj as PatientAge;
            return other != null && other.ageInDays == ageInDays;
        }

        public override int GetHashCode()
        {
            return ageInDays;
        }

        public override string ToString()
        {
            return ageInDays + (ageInDays == 1 ? " day" : " days");
        }
    }
}
