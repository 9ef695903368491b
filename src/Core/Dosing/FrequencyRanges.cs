using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using BrimeDex.DIF4.Core;
using System.Diagnostics.CodeAnalysis;

namespace BrimeDex.DIF4.Core.Dosing
{
    /// <summary>
    /// Pairs a frequency range expressed in metric units with one in dosage-form units.
    /// </summary>
    public sealed class FrequencyRanges
    {
        #region Constructors
        /// <summary>
        /// Either range may be null; no check is made.
        /// </summary>
        internal FrequencyRanges(FrequencyRange metric, FrequencyRange form)
        {
            this.metric = metric;
            this.form = form;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns the metric units for this dosing record.
        /// </summary>
        public FrequencyRange Metric
        {
            get { return metric; }
        }

        /// <summary>
        /// Returns the form units for this dosing record.
        /// </summary>
        public FrequencyRange Form
        {
            get { return form; }
        }
        #endregion

        #region members
        private readonly FrequencyRange metric;
        private readonly FrequencyRange form;
        #endregion
    }
}
