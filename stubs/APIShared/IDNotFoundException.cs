// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// Thrown when an id does not resolve to an object.
    /// </summary>
    [Serializable]
    public class IDNotFoundException : Exception
    {
        private readonly UnivID univID;

        public IDNotFoundException(string message)
            : base(message)
        {
        }

        public IDNotFoundException(UnivID univID)
            : base("ID not found: " + univID)
        {
            this.univID = univID;
        }

        public UnivID UnivID
        {
            get { return univID; }
        }
    }
}
