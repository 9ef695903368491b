/*
 * Holds a metric and a form not-to-exceed dose amount in DosePair's inherited fields; SingleDoses
 * combines it with MaxSingleDoses.
 */
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core.Dosing;
using BrimeDex.APIShared.Content;

namespace BrimeDex.DIF4.Core.Dosing
{
    public sealed class NotToExceeds : DosePair
    {
        #region constructor
        internal NotToExceeds(DoseAmount metric, DoseAmount form)
        {
            this.metric = metric;
            this.form = form;
        }

        #endregion
    }
}
