/*
 * Medicare dose strength holding a morphine equivalent amount, read from a data row's strength and
 * strength unit id after the base constructor resolves the inclusion reason and timeframe;
 * ToString prints only that amount.
 */
using System;
using System.Data;
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;

namespace BrimeDex.DIF4.Core.MedicarePartD {
    [Serializable]
    public class MorphineEquivalentDoseStrength : MedicareDoseStrength {
        public MeasuredAmount MorphineEquivalentDoseAmount { get; private set; }

        internal MorphineEquivalentDoseStrength(DataRow row)
            : base(row) {
            this.MorphineEquivalentDoseAmount = new MeasuredAmount(Utils.GetDecimal(row, "strength"), UnitOfMeasure.GetInstanceX(Utils.GetInt32(row, "strength_uom_id")));
        }

        public override string ToString() {
            return this.MorphineEquivalentDoseAmount.ToString();
        }
    }
}
