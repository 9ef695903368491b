using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using BrimeDex.DIF4.Core;
using BrimeDex.DIF4.Core.Dosing;
using BrimeDex.DIF4.Screening;
using BrimeDex.DIF4.Screening.Dosing;
using Xunit;
using Xunit.Abstractions;

namespace BrimeDex.DIF4.Tests
{
    [Collection("db")]
    public class DoseScreenTests
    {
        private readonly ITestOutputHelper output;

        public DoseScreenTests(ITestOutputHelper output)
        {
            this.output = output;
        }

        private static GALRITIXProfile profile(int ageInYears, DispensableGeneric drug, DrugDose dose)
        {
            ScreenDrug screenDrug = drug.ToScreenDrug(true);
            screenDrug.Dosing = dose;
            GALRITIXProfile p = new GALRITIXProfile { Age = new PatientAge(ageInYears, false) };
            p.AddDrug(screenDrug);
            return p;
        }

        private static DrugDose oral(decimal amount, int unitId, string sig)
        {
            return new DrugDose(new DoseAmount(amount, UnitOfMeasure.GetInstanceX(unitId)), DoseType.Maintenance, ClinicalRoute.GetInstanceX(1), DosingFrequencyInterval.GetInstanceX(sig));
        }

        [Fact]
        public void Explore()
        {
            DispensableGeneric apap = DispensableGeneric.GetInstanceX(7005);
            foreach (DoseModule m in new[] { DoseModule.MinMax, DoseModule.DRC })
            {
                DoseScreenResultsSet set = Screening.Screening.DoseScreen(profile(40, apap, oral(500, 1, "QID")), false, m);
                foreach (DoseScreenResults rs in set)
                    foreach (DoseScreenResult r in rs)
                        output.WriteLine(m + ": " + r.DoseThresholdResult.Status + " | " + r.DoseThresholdResult.ScreenMessage + " | " + r.SingleDoseResult.ScreenMessage + " | " + r.FrequencyRangeResult.ScreenMessage + " | " + r.DurationRangeResult.Status);
            }
        }
    }
}
