/*
 * Holds a metric and a form dose amount for a maximum lifetime dose in the fields inherited from
 * DosePair.
 */
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core.Dosing;
using BrimeDex.APIShared.Content;

namespace BrimeDex.DIF4.Core.Dosing
{
    public sealed class MaxLifeTimeDoses : DosePair
    {
        #region constructor
        internal MaxLifeTimeDoses(DoseAmount metric, DoseAmount form)
        {
            this.form = form;
            this.metric = metric;
        }

        #endregion
    }
}
