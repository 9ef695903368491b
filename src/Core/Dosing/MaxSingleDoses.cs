/*
 * Holds a metric and a form maximum single dose in DosePair's inherited fields; unlike the sibling
 * pairs, its constructor is public.
 */
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using BrimeDex.DIF4.Core;
using System.Diagnostics.CodeAnalysis;

namespace BrimeDex.DIF4.Core.Dosing
{
    public sealed class MaxSingleDoses : DosePair
    {
        #region Constructors
        public MaxSingleDoses(DoseAmount metric, DoseAmount form)
        {
            this.metric = metric;
            this.form = form;
        }
        #endregion
    }
}
