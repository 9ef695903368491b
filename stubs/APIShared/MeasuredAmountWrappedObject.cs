// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using BrimeDex.APIShared.Content;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// Base of the objects that hold one measured amount (dose amount, duration, half-life ...).
    /// </summary>
    public abstract class MeasuredAmountWrappedObject
    {
        protected MeasuredAmount measuredAmount;

        public decimal Amount
        {
            get { return measuredAmount.Amount; }
        }

        public UnitOfMeasure Unit
        {
            get { return measuredAmount.Unit; }
        }

        /// <summary>
        /// True when no amount has been set.
        /// </summary>
        public bool IsNull
        {
            get { return measuredAmount == null; }
        }

        public MeasuredAmount ToMeasuredAmount()
        {
            return measuredAmount;
        }
    }
}
