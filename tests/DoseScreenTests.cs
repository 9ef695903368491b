/*
 * Runs dose screening of one-drug patient profiles with the MinMax and DRC modules and checks the
 * status and message of each part of the result. profile turns a generic into a screen drug that
 * carries one dose. screen runs Screening.DoseScreen and requires exactly one drug set holding one
 * result. The messages show the derived daily dose as single amount times doses per day. Later
 * facts read dosing records, record filters and sig-code parsing directly.
 */
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using BrimeDex.DIF4.Core;
using BrimeDex.DIF4.Core.Dosing;
using BrimeDex.DIF4.Screening;
using BrimeDex.DIF4.Screening.Dosing;
using Xunit;
using Scr = BrimeDex.DIF4.Screening.Screening;

namespace BrimeDex.DIF4.Tests
{
    /// <summary>Dose-range checking against the min/max and DRC records of the sample data.</summary>
    [Collection("db")]
    public class DoseScreenTests
    {
        /// <summary>
        /// The generic is loaded with GetInstanceX and becomes a screen drug with the given
        /// prospective flag (true by default). It gets the dose, and the profile gets an age in
        /// years and holds only this drug.
        /// </summary>
        private static GALRITIXProfile profile(int ageInYears, int gcnSeqNo, DrugDose dose, bool prospective = true)
        {
            ScreenDrug drug = DispensableGeneric.GetInstanceX(gcnSeqNo).ToScreenDrug(prospective);
            drug.Dosing = dose;
            GALRITIXProfile p = new GALRITIXProfile { Age = new PatientAge(ageInYears, false) };
            p.AddDrug(drug);
            return p;
        }

        /// <summary>
        /// Builds a maintenance dose from the amount, the unit, route 1 and the frequency parsed
        /// from the sig code. No duration is set, which is why the DRC duration check reports
        /// missing data.
        /// </summary>
        private static DrugDose oral(decimal amount, int unitId, string sig)
        {
            return new DrugDose(new DoseAmount(amount, UnitOfMeasure.GetInstanceX(unitId)), DoseType.Maintenance, ClinicalRoute.GetInstanceX(1), DosingFrequencyInterval.GetInstanceX(sig));
        }

        /// <summary>
        /// Passes false for prospectiveOnly, so drugs are screened whatever their prospective flag.
        /// The nested Assert.Single calls fail unless there is one set with one result, and then
        /// return that result.
        /// </summary>
        private static DoseScreenResult screen(GALRITIXProfile p, DoseModule module)
        {
            DoseScreenResultsSet set = Scr.DoseScreen(p, false, module);
            return Assert.Single(Assert.Single(set));
        }

        [Fact]
        public void MinMaxScreenComparesTheDailyDoseWithTheAgeRecord()
        {
            // acetaminophen 500 mg tablet (7005), adult record 1300-4000 mg/day
            Assert.Equal(DoseScreenResultStatus.WithinClinical, screen(profile(40, 7005, oral(500, 1, "QID")), DoseModule.MinMax).DoseThresholdResult.Status);
            // 1500 mg taken four times a day (QID) gives 6000 mg/day, above the 4000 maximum, so
            // the status is ExceedsMax.
            DoseScreenResultItem above = screen(profile(40, 7005, oral(1500, 1, "QID")), DoseModule.MinMax).DoseThresholdResult;
            Assert.Equal(DoseScreenResultStatus.ExceedsMax, above.Status);
            Assert.Equal("The daily dose of 6000 mg/day exceeds the maximum dose of 4000 mg/day.", above.ScreenMessage.ToString());
            // 250 mg once a day is 250 mg/day, under the usual low of 1300, so the status is
            // BelowLow; the message still names the maximum.
            DoseScreenResultItem below = screen(profile(40, 7005, oral(250, 1, "QD")), DoseModule.MinMax).DoseThresholdResult;
            Assert.Equal(DoseScreenResultStatus.BelowLow, below.Status);
            Assert.Equal("The daily dose of 250 mg/day is below the usual dose of 1300 mg/day (maximum 4000 mg/day).", below.ScreenMessage.ToString());
            // an order in grams is converted to the record's unit for the comparison
            Assert.Equal("The daily dose of 6 g/day exceeds the maximum dose of 4 g/day.", screen(profile(40, 7005, oral(1.5M, 2, "QID")), DoseModule.MinMax).DoseThresholdResult.ScreenMessage.ToString());
            // ibuprofen 200 mg tablet (7003): 400 to max 1200, not-to-exceed 3200 mg/day; a rate of 1000 mg/day lies within
            DrugDose rate = new DrugDose(new DoseAmount(1000, UnitOfMeasure.GetInstanceX(42)), DoseType.Maintenance, ClinicalRoute.GetInstanceX(3), null);
            Assert.Equal(DoseScreenResultStatus.WithinClinical, screen(profile(40, 7003, rate), DoseModule.MinMax).DoseThresholdResult.Status);
            // 400 × 4 = 1600 mg/day is over the 1200 maximum but under the 3200 not-to-exceed
            // limit, so the status stays ExceedsMax.
            Assert.Equal(DoseScreenResultStatus.ExceedsMax, screen(profile(40, 7003, oral(400, 1, "QID")), DoseModule.MinMax).DoseThresholdResult.Status);
            // 1000 × 4 = 4000 mg/day passes the 3200 limit, so the status is ExceedsDailyNTE and
            // the message names both limits.
            DoseScreenResultItem nte = screen(profile(40, 7003, oral(1000, 1, "QID")), DoseModule.MinMax).DoseThresholdResult;
            Assert.Equal(DoseScreenResultStatus.ExceedsDailyNTE, nte.Status);
            Assert.Equal("The daily dose of 4000 mg/day exceeds the not-to-exceed dose of 3200 mg/day (maximum 1200 mg/day).", nte.ScreenMessage.ToString());
        }

        [Fact]
        public void DrcScreenChecksSingleDoseFrequencyAndDailyRange()
        {
            // DRC reports the single dose, the frequency and the daily range as separate items.
            // Even a passing result carries the record's renal warning message.
            DoseScreenResult within = screen(profile(40, 7005, oral(500, 1, "QID")), DoseModule.DRC);
            Assert.Equal(DoseScreenResultStatus.WithinClinical, within.DoseThresholdResult.Status);
            Assert.Equal(DoseScreenResultStatus.WithinClinical, within.SingleDoseResult.Status);
            Assert.Equal(DoseScreenResultStatus.WithinClinical, within.FrequencyRangeResult.Status);
            Assert.Equal(DoseScreenResultStatus.UnableToCheck_NoDataProvided, within.DurationRangeResult.Status);
            Assert.Contains(within.DoseRecord.Messages.Cast<DosingMessage>(), m => m.Type == DosingMessageType.WarningMessage_RenalWarningMessage);

            DoseScreenResult above = screen(profile(40, 7005, oral(1.5M, 2, "QID")), DoseModule.DRC);
            // 1.5 g breaks both the 1 g single-dose maximum and, at four doses, the 4 g daily
            // maximum. Both messages keep the ordered unit.
            Assert.Equal("The single dose of 1.5 g exceeds the maximum single dose of 1 g.", above.SingleDoseResult.ScreenMessage.ToString());
            Assert.Equal("The daily dose of 6 g/day exceeds the maximum dose of 4 g/day.", above.DoseThresholdResult.ScreenMessage.ToString());
            // a dose-form order is checked against the record's tablet range
            DoseScreenResultItem tablets = screen(profile(40, 7005, oral(2, 10, "Q6H")), DoseModule.DRC).DoseThresholdResult;
            // Q6H gives four doses, so 2 × 4 = 8 tablet/day. That is above the usual 6.5 but equal
            // to the maximum of 8, so the status is ExceedsHigh, not ExceedsMax.
            Assert.Equal(DoseScreenResultStatus.ExceedsHigh, tablets.Status);
            Assert.Equal("The daily dose of 8 tablet/day exceeds the usual range of 2 tablet/day to 6.5 tablet/day but not the maximum of 8 tablet/day.", tablets.ScreenMessage.ToString());
        }

        [Fact]
        public void InvalidOrMissingInputIsReportedNotScreened()
        {
            DrugDose zero = oral(0, 1, "QID");
            // A zero amount fails validation with one error. Screening reports InvalidOrder, with
            // the general message before the specific one.
            Assert.False(zero.IsValid(DoseModule.DRC));
            Assert.Equal(DosingMessageType.ScreeningInputError_DosingAmountMustBeGreaterThanZero, Assert.Single(zero.GetValidationErrors(DoseModule.DRC).Cast<DosingMessage>()).Type);
            DoseScreenResult invalid = screen(profile(40, 7005, zero), DoseModule.DRC);
            Assert.Equal(DoseScreenResultStatus.UnableToCheck_InvalidOrder, invalid.DoseThresholdResult.Status);
            Assert.Equal(new[] { "Valid dosing information is required for dose screening.", "The dose amount must be greater than zero." }, invalid.Messages.Cast<DosingMessage>().Select(m => m.ToString()));

            DrugDose noAmount = new DrugDose(null, DoseType.Maintenance, ClinicalRoute.GetInstanceX(1), DosingFrequencyInterval.GetInstanceX("QD"));
            // A missing amount is missing information rather than an invalid order, so the status
            // is NoDataProvided, not InvalidOrder.
            Assert.Equal(DosingMessageType.MissingOrderInformation_SingleDoseRequired, Assert.Single(noAmount.GetValidationErrors(DoseModule.MinMax).Cast<DosingMessage>()).Type);
            Assert.Equal(DoseScreenResultStatus.UnableToCheck_NoDataProvided, screen(profile(40, 7005, noAmount), DoseModule.MinMax).DoseThresholdResult.Status);

            GALRITIXProfile noAge = profile(40, 7005, oral(500, 1, "QID"));
            // The age is cleared after the profile is built, and the result then carries the
            // PatientAgeRequired message.
            noAge.Age = null;
            Assert.Contains(screen(noAge, DoseModule.MinMax).Messages.Cast<DosingMessage>(), m => m.Type == DosingMessageType.MissingOrderInformation_PatientAgeRequired);
            // prospectiveOnly leaves the set of a drug already taken empty
            Assert.Empty(Assert.Single(Scr.DoseScreen(profile(40, 7005, oral(500, 1, "QID"), false), true, DoseModule.MinMax)));
        }

        [Fact]
        public void PatientWeightAgeAndCreatinineClearanceSelectTheRecord()
        {
            // Both modules must reach the same outcome for the same child.
            foreach (DoseModule module in new[] { DoseModule.MinMax, DoseModule.DRC })
            {
                // 15 mg/kg every 6 hours for a 6-year-old: 40-75 mg/kg/day
                GALRITIXProfile child = profile(6, 7005, oral(15, 40, "Q6H"));
                // One child profile is reused and changed, so the order of steps matters. Without
                // a weight the check cannot run; at 20 kg, 15 mg/kg × 4 = 60 mg/kg/day lies within
                // 40-75.
                DoseScreenResultItem noWeight = screen(child, module).DoseThresholdResult;
                Assert.Equal(DoseScreenResultStatus.UnableToCheck_NoDataProvided, noWeight.Status);
                Assert.Equal("The patient's weight is required.", noWeight.ScreenMessage.ToString());
                child.Weight = new PatientWeight(20, UnitOfMeasure.Kilogram);
                Assert.Equal(DoseScreenResultStatus.WithinClinical, screen(child, module).DoseThresholdResult.Status);
            }
            Assert.Equal("Moderate", screen(profile(6, 7005, oral(15, 40, "Q6H")), DoseModule.DRC).DoseRecord.SeverityLevel.ToString());

            // infants: MinMax has no record for the age, DRC an exclusion record with its text
            Assert.True(screen(profile(0, 7005, oral(100, 1, "QID")), DoseModule.MinMax).IsExcluded);
            // MinMax only flags the infant as excluded, while DRC returns an exclusion record with
            // code "2" and a message text.
            DoseScreenResult infant = screen(profile(0, 7005, oral(100, 1, "QID")), DoseModule.DRC);
            Assert.Equal(DoseScreenResultStatus.UnableToCheck_Excluded, infant.DoseThresholdResult.Status);
            Assert.Equal("2", infant.DoseRecord.ExclusionCode.CodeValue);
            Assert.Equal("Dosing of acetaminophen 500 mg oral tablet for infants under one year is not covered.", infant.DoseRecord.Messages.Cast<DosingMessage>().First().ToString());

            // creatinine clearance 20 mL/minute: the renal record (code 10, 1300-2600 mg/day)
            GALRITIXProfile renal = profile(70, 7005, oral(1000, 1, "TID"));
            renal.CreatinineLevel = new CreatinineClearanceLevel(20, UnitOfMeasure.GetInstanceX(195));
            // 1000 × 3 = 3000 mg/day is above the renal record's usual 2600 but not above its 3000
            // maximum. The result also carries a notification that the default record was
            // selected.
            DoseScreenResult adjusted = screen(renal, DoseModule.DRC);
            Assert.Equal("10", adjusted.DoseRecord.RenalAdjustmentCode.CodeValue);
            Assert.Equal("The daily dose of 3000 mg/day exceeds the usual range of 1300 mg/day to 2600 mg/day but not the maximum of 3000 mg/day.", adjusted.DoseThresholdResult.ScreenMessage.ToString());
            Assert.Contains(adjusted.Messages.Cast<DosingMessage>(), m => m.Type == DosingMessageType.Notification_PreferredRenalAdjustmentCodeNotSelectedDefaultRecordSelected);
            // below 10 mL/minute the renal record is an exclusion
            renal.CreatinineLevel = new CreatinineClearanceLevel(5, UnitOfMeasure.GetInstanceX(195));
            // At 5 mL/minute the renal record chosen is an exclusion with code "20", and the
            // status becomes Excluded.
            DoseScreenResult avoid = screen(renal, DoseModule.DRC);
            Assert.Equal(DoseScreenResultStatus.UnableToCheck_Excluded, avoid.DoseThresholdResult.Status);
            Assert.Equal("20", avoid.DoseRecord.ExclusionCode.CodeValue);
        }

        [Fact]
        public void PerDrugDosingDataAndFilters()
        {
            DispensableGeneric apap = DispensableGeneric.GetInstanceX(7005);
            DispensableGeneric aspirin = DispensableGeneric.GetInstanceX(7008);
            // The returned collection is cleared, yet the next call still counts 5, so a caller's
            // Clear does not reach later GetDosing calls.
            apap.GetDosing(DoseModule.DRC).Clear();
            Assert.Equal(5, apap.GetDosing(DoseModule.DRC).Count); // 3 standard + 2 renal
            Assert.Equal(new[] { "oral" }, apap.GetClinicalRoutes().Select(r => r.ToString()));
            Assert.Equal(new[] { DoseType.Maintenance }, apap.GetDoseTypes());
            Assert.True(apap.HasDosing(DoseModule.DRC));
            // A drug with dosing records has no drug exclusion code.
            Assert.Null(apap.DrugExclusionCode);
            // aspirin has one DRC exclusion (code 3); lisinopril has no dosing at all
            Assert.False(aspirin.HasDosing(DoseModule.DRC));
            // Aspirin reports no DRC dosing even though it has an exclusion code, so HasDosing
            // does not count exclusions.
            Assert.Equal("3", aspirin.DrugExclusionCode.CodeValue);
            Assert.False(DispensableGeneric.GetInstanceX(7001).HasDosing(DoseModule.DRC));
            // MinMax: the child and adult records plus an exclusion for the first year
            DoseRecords minMax = apap.GetDosing(DoseModule.MinMax);
            Assert.Equal(3, minMax.Count);
            // A filter holding only the age 40 keeps exactly one MinMax record, and its metric low
            // is 1300 mg/day. The age 6 record needs the weight as its only patient parameter.
            DoseRecord adult = Assert.Single(minMax.FilterInclude(new DoseRecordFilter { new PatientAge(40, false) }).Cast<DoseRecord>());
            Assert.Equal("1300 mg/day", adult.DoseThresholdRanges.Metric.Low.ToString());
            Assert.Equal(PatientParameterUnit.WeightRequired, Assert.Single(Assert.Single(minMax.FilterInclude(new DoseRecordFilter { new PatientAge(6, false) }).Cast<DoseRecord>()).RequiredPatientParameters));
            // the same records reached through a brand dispensable drug of 7005
            Assert.Equal(5, DispensableDrug.GetInstanceX(10103).GetDosing(DoseModule.DRC).Count);

            // The first DRC exclusion code is "20". There are four pediatric weight entries, two
            // of them female, and four severity levels.
            Assert.Equal("20", Navigation.GetDosingExclusionCodes(DoseModule.DRC)[0].CodeValue);
            Assert.Equal(4, PediatricWeightCollection.GetAll().Count);
            Assert.Equal(2, PediatricWeightCollection.FilterInclude(GALRITIXGender.Female).Count);
            Assert.Equal(4, DosingSeverityLevel.GetAll().Length);
        }

        [Fact]
        public void RenalRecordKeepsEveryParentsMessagesAndWeightRangeRequiresWeight()
        {
            // 22001: two adult records with hepatic warnings, the older from 50 kg; one renal record spans both
            DoseRecords drc = DispensableGeneric.GetInstanceX(22001).GetDosing(DoseModule.DRC);
            // Over all records of 22001, the older record's weight range makes WeightRequired the
            // only required parameter.
            Assert.Equal(new[] { PatientParameterUnit.WeightRequired }, drc.GetRequiredPatientParameters());
            DoseRecord renal = Assert.Single(drc.Cast<DoseRecord>(), r => r.RenalAdjustmentCode != null);
            // The single renal record keeps one hepatic warning from each of its two parent
            // records.
            Assert.Equal(2, renal.Messages.FilterInclude(DosingMessageType.WarningMessage_HepaticWarningMessage).Count);
        }

        [Fact]
        public void FrequencyIntervalsParseSigCodes()
        {
            // Sig codes parse without regard to case. Q3H is parsed although it is not a GALRITIX
            // frequency: 24 / 3 = 8 doses a day.
            DosingFrequencyInterval qid = DosingFrequencyInterval.GetInstanceX("qid");
            Assert.True(qid.IsGALRITIXFrequency);
            Assert.Equal(4M, qid.DosesPerDay.Amount);
            DosingFrequencyInterval q3h = DosingFrequencyInterval.GetInstanceX("Q3H");
            Assert.False(q3h.IsGALRITIXFrequency);
            Assert.Equal(8M, q3h.DosesPerDay.Amount);
            // X3D gives 3 doses a day for screening and QSHIFT gives 3 doses a day. A numeric
            // frequency gives its own value; zero throws ArgumentOutOfRangeException, and Z2D and
            // Q2Y are rejected as sig codes.
            Assert.Equal(3M, DosingFrequencyInterval.GetInstanceX("X3D").DoseScreeningDosesPerDay.Amount);
            Assert.Equal(3M, DosingFrequencyInterval.GetInstanceX("QSHIFT").DosesPerDay.Amount);
            Assert.Equal(2.5M, DosingFrequencyInterval.GetInstanceX(2.5M).DosesPerDay.Amount);
            Assert.False(DosingFrequencyInterval.IsValidSigCode("Z2D"));
            Assert.False(DosingFrequencyInterval.IsValidSigCode("Q2Y"));
            Assert.Throws<ArgumentOutOfRangeException>(() => DosingFrequencyInterval.GetInstanceX(0M));
        }
    }
}
