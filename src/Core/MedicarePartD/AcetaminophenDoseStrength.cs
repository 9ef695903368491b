/*
 * Medicare dose strength whose amount is an acetaminophen strength, built from a data row's
 * strength value and unit id after the base constructor reads the inclusion reason and timeframe.
 */
using System;
using System.Data;
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;

namespace BrimeDex.DIF4.Core.MedicarePartD {
    [Serializable]
    public class AcetaminophenDoseStrength : MedicareDoseStrength {
        public MeasuredAmount AcetaminophenDoseAmount { get; private set; }

        internal AcetaminophenDoseStrength(DataRow row)
            : base(row) {
            this.AcetaminophenDoseAmount = new MeasuredAmount(Utils.GetDecimal(row, "strength"), UnitOfMeasure.GetInstanceX(Utils.GetInt32(row, "strength_uom_id")));
        }

        public override string ToString() {
            return this.AcetaminophenDoseAmount.ToString();
        }
    }
}
