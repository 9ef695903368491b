/*
 * Base for Medicare dose strengths: the constructor resolves the row's inclusion reason code and
 * timeframe id into their lookup objects, which derived classes share while adding their own
 * amount.
 */
using System;
using System.Data;

using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core.MedicarePartD {
    [Serializable]
    public abstract class MedicareDoseStrength {
        public  InclusionReasonIdentifier InclusionReason { get; private set; }

        public MedicareMeasureTimeframe Timeframe { get; private set; }

        protected internal MedicareDoseStrength(DataRow row) {
            this.InclusionReason = InclusionReasonIdentifier.GetInstanceX(Utils.GetInt32(row, "galritix_inclusion_reason_cd"));
            this.Timeframe = MedicareMeasureTimeframe.GetInstanceX(Utils.GetInt32(row, "mc_measure_timeframe_id"));
        }
    }
}
