/*
 * Exercises the pre-screen, batch-screen and prospective-comparison entry points of Scr against
 * the shared test data. The class joins the "db" collection, so xUnit runs it one test at a time
 * with the other classes in that collection. Small helpers build screen drugs from dispensable IDs
 * or packaged NDCs, optionally with a maintenance dose, and wrap them into profiles; each test
 * then screens that data and checks the results. Most checks compare result ToString text, so they
 * depend on the exact alert wording. The tests also cover error handling: a failing screen records
 * its error under a key while the other screens keep their results, and invalid input either
 * throws or yields a per-profile error.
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
    /// <summary>
    /// Several screens at once (PreScreen, BatchScreen, CompareProspective) over the screens of
    /// InteractionScreenTests and DoseScreenTests. Lisinopril 10001 is on the profile; ibuprofen 10003
    /// interacts with it, Zestrilo 10101 duplicates it (ACE inhibitors), aspirin 10006 interacts with it;
    /// the pre-screen patient is allergic to ibuprofen (an NSAID).
    /// </summary>
    [Collection("db")]
    public class PreScreenTests
    {
        /// <summary>
        /// Looks up a dispensable drug by its ID and converts it to a screen drug; pass true for
        /// prospective only where a screen expects proposed items, because the pre-screen profile
        /// rejects them.
        /// </summary>
        private static ScreenDrug Drug(int medid, bool prospective = false)
        {
            return DispensableDrug.GetInstanceX(medid).ToScreenDrug(prospective);
        }

        /// <summary>
        /// Builds an undosed screen drug from an NDC, then attaches a single maintenance dose from
        /// the amount, unit ID, route ID and frequency code, which the dose-based screens need.
        /// </summary>
        private static ScreenDrug Dosed(string ndc, decimal amount, int unitId, string sig, int route)
        {
            ScreenDrug drug = PackagedDrug.GetInstanceX(ndc).ToScreenDrug();
            drug.Dosing = new DrugDose(new DoseAmount(amount, UnitOfMeasure.GetInstanceX(unitId)), DoseType.Maintenance, ClinicalRoute.GetInstanceX(route), DosingFrequencyInterval.GetInstanceX(sig));
            return drug;
        }

        /// <summary>
        /// The age may be null, which lets a test trigger the pediatric screen's missing-age error;
        /// AddDrug takes the params array in one call.
        /// </summary>
        private static GALRITIXProfile Profile(string id, PatientAge age, params ScreenDrug[] drugs)
        {
            GALRITIXProfile profile = new GALRITIXProfile(id) { Age = age };
            profile.AddDrug(drugs);
            return profile;
        }

        /// <summary>
        /// Every pre-screen test shares this setup: lisinopril on the profile, the ibuprofen
        /// allergy, and the three proposed drugs in a fixed order that sets the result order.
        /// </summary>
        private static PreScreenResult[] PreScreen(PatientAge age, params ScreenType[] types)
        {
            // The patient is allergic to ibuprofen (ingredient 3002).
            PreScreenData data = new PreScreenData { Profile = Profile("P", age, Drug(10001)) };
            data.Profile.AddAllergen(Ingredient.GetInstanceX(3002).ToScreenAllergen(false));
            data.AddDrugToPreScreen(new[] { Drug(10003), Drug(10101), Drug(10006) });
            PreScreenFilter filter = new PreScreenFilter();
            filter.AddRange(types);
            return Scr.PreScreen(data, filter);
        }

        /// <summary>
        /// Flattens results to their display text so that whole alert lists can be compared as
        /// string arrays.
        /// </summary>
        private static string[] Messages(IEnumerable<IScreenResult> results)
        {
            return results.Select(r => r.ToString()).ToArray();
        }

        [Fact]
        public void PreScreenRunsEachScreenPerProposedDrugAndSplitsTheResults()
        {
            // An age of 10 makes the pediatric screen apply; the six types chosen here decide
            // which screens run for each proposed drug.
            PreScreenResult[] results = PreScreen(new PatientAge(10, false),
                ScreenType.DrugDrug, ScreenType.DrugFood, ScreenType.DuplicateTherapy, ScreenType.Pediatric, ScreenType.Pregnancy, ScreenType.DrugAllergy);

            // There is one result per proposed drug, in the order the drugs were added to the
            // pre-screen.
            Assert.Equal(new[] { "Ibuprofen 200 mg Oral Tablet", "Zestrilo 10 mg Oral Tablet", "Aspirin 81 mg Oral Tablet" }, results.Select(r => r.ScreenDrug.ToString()).ToArray());
            Assert.All(results, r => Assert.False(r.HasErrors));
            Assert.Equal(new[]
            {
                "Lisinopril 10 mg Oral Tablet may interact with Ibuprofen 200 mg Oral Tablet: ACE Inhibitors and NSAIDs.",
                "Ibuprofen 200 mg Oral Tablet may interact with food: Food slows absorption but reduces stomach upset.",
                "Ibuprofen 200 mg Oral Tablet contains an ingredient that matches the patient's reported allergy to ibuprofen.",
                "Pregnancy precaution for Ibuprofen 200 mg Oral Tablet: assess risk and benefit.",
            }, Messages(results[0].GetAllResults()));
            // Only screens that raised an alert for this drug are listed, so Zestrilo shows no
            // DrugDrug entry.
            Assert.Equal(new[] { ScreenType.DuplicateTherapy, ScreenType.DrugFood, ScreenType.Pregnancy }, results[1].ModulesWithAlerts);
            Assert.Equal("Duplicate therapy: Lisinopril 10 mg Oral Tablet and Zestrilo 10 mg Oral Tablet are in the same therapeutic class: ACE Inhibitors.",
                results[1].DuplicateTherapyScreenResults.Single().ToString());
            // A screen that ran with nothing to report leaves its array null rather than empty.
            Assert.Null(results[1].DrugDrugScreenResults);
            // Drug interactions run per proposed drug, so aspirin and ibuprofen are never paired; the one
            // allergy runner screens all proposed drugs and its results are split by drug.
            Assert.Equal(new[]
            {
                "Lisinopril 10 mg Oral Tablet may interact with Aspirin 81 mg Oral Tablet: ACE Inhibitors and NSAIDs.",
                "Aspirin 81 mg Oral Tablet contains NSAIDs, which belongs to the allergen group of the patient's reported allergy to ibuprofen.",
                "Pediatric precaution for Aspirin 81 mg Oral Tablet in patients aged 0 months to less than 18 years: contraindicated.",
            }, Messages(results[2].GetAllResults()));
        }

        [Fact]
        public void PreScreenTotalsTheProposedDosesAndLeavesTheCallersDrugsAsTheyWere()
        {
            // 1300 mg four times a day on the profile; 30 mL of the 10 mg/mL solution every 6 hours proposed.
            GALRITIXProfile profile = Profile("P", null, Dosed("00003000110", 1300, 1, "QID", 1));
            // The gestational age is set only to check later that a profile copy keeps it.
            profile.GestationalAge = new PatientGestationalAge(30);
            ScreenDrug iv = Dosed("00003000210", 30, 6, "Q6H", 2);
            PreScreenFilter filter = new PreScreenFilter { ScreenType.AcetaminophenDailyMax };
            PreScreenData data = new PreScreenData { Profile = profile, AcetaminophenDailyAccumulationThreshold = new MeasuredAmount(6000, UnitOfMeasure.Milligram) };
            data.AddDrugToPreScreen(iv);
            // Traced: 1300 mg four times a day gives 5200 mg; 30 mL at 10 mg/mL is 300 mg every 6
            // hours, so 1200 mg; 5200 + 1200 = 6400, which is above the 6000 mg threshold.
            Assert.Equal("The total daily acetaminophen dose of 6400 mg exceeds the threshold of 6000 mg.", Scr.PreScreen(data, filter).Single().AcetaminophenDailyMaxResult.ToString());
            // The pre-screen must not mark the caller's own drug object as prospective.
            Assert.False(iv.Prospective);

            // The accepted drug goes on the profile; the next proposal is totalled with both.
            profile.AddDrug(iv);
            // This second pre-screen sets no threshold, so only the calculated total is checked,
            // not the message.
            PreScreenData next = new PreScreenData { Profile = profile };
            next.AddDrugToPreScreen(Dosed("00003000110", 500, 1, "QID", 1));
            // Traced: the profile now totals 5200 + 1200 = 6400 mg, and 500 mg four times a day
            // adds 2000 mg, giving 8400.
            Assert.Equal(8400m, Scr.PreScreen(next, filter).Single().AcetaminophenDailyMaxResult.CalculatedDailyAmount.Amount);
            // The copy must refer to the same gestational-age instance, not a new one.
            Assert.Same(profile.GestationalAge, GALRITIXProfile.CopyTo(profile).GestationalAge);
        }

        [Fact]
        public void BatchScreenScreensEachProfileWithTheChosenScreens()
        {
            ScreenDrug apap = DispensableGeneric.GetInstanceX(7005).ToScreenDrug();
            apap.Dosing = new DrugDose(new DoseAmount(1500, UnitOfMeasure.GetInstanceX(1)), DoseType.Maintenance, ClinicalRoute.GetInstanceX(1), DosingFrequencyInterval.GetInstanceX("QID"));
            // MinMax selects the min/max dose module, which the Dosing screen type below uses.
            BatchScreenData data = new BatchScreenData { DoseModule = DoseModule.MinMax };
            // Profile A is 10 years old, which makes the pediatric screen apply, and it holds
            // aspirin and ibuprofen together, so unlike the pre-screen those two can be paired.
            data.Profiles.Add(Profile("A", new PatientAge(10, false), Drug(10001), Drug(10003), Drug(10006)));
            data.Profiles.Add(Profile("B", new PatientAge(40, false), Drug(10001), Drug(10101), apap));
            BatchScreenFilter filter = new BatchScreenFilter();
            foreach (string type in new[] { BatchScreenFilter.DrugDrug, BatchScreenFilter.DuplicateTherapy, BatchScreenFilter.Pediatric, BatchScreenFilter.Dosing, BatchScreenFilter.DrugDrug })
                filter.AddScreenType(type);

            // There is one result per profile, in the order the profiles were added.
            BatchScreenResult[] results = Scr.BatchScreen(data, filter);
            Assert.Equal(new[] { "A", "B" }, results.Select(r => r.Profile.ID).ToArray());
            Assert.All(results, r => Assert.False(r.HasErrors));

            BatchScreenResult a = results[0];
            // The three drugs on A give three interaction results.
            Assert.Equal(3, a.DrugDrugScreenResults.Length);
            Assert.Equal("Duplicate therapy: Aspirin 81 mg Oral Tablet and Ibuprofen 200 mg Oral Tablet are in the same therapeutic class: NSAIDs.", a.DuplicateTherapyScreenResults.Single().ToString());
            Assert.Equal(6001, a.PediatricScreenResults.Single().GetPediatricPrecaution().ID.IDAsInt);
            // The count matches the three drugs on profile A.
            Assert.Equal(3, a.DoseScreenResults.Count());

            BatchScreenResult b = results[1];
            Assert.Empty(b.DrugDrugScreenResults);
            Assert.Empty(b.PediatricScreenResults);
            Assert.Equal("ACE Inhibitors", b.DuplicateTherapyScreenResults.Single().GetDuplicateTherapyClasses().Single().ToString());
            // The dose results are grouped by drug, so a group is picked by matching the drug's
            // text, then its single entry is read. Traced: 1500 mg four times a day is 6000 mg per
            // day, which is over the maximum.
            Assert.Equal(DoseScreenResultStatus.ExceedsMax, b.DoseScreenResults.Single(d => d.ToString() == apap.ToString()).Single().DoseThresholdResult.Status);
        }

        [Fact]
        public void CompareProspectiveSortsEachProposedDrugIntoPassOrFail()
        {
            GALRITIXProfile profile = Profile("P", null, Drug(10001));
            // Drug 10004 is added so that one proposed drug passes both screens.
            List<ScreenDrug> proposed = new List<ScreenDrug> { Drug(10003, true), Drug(10101, true), Drug(10004, true) };
            CompareProspectiveResult result = Scr.CompareProspective(profile, proposed,
                new CompareProspectiveFilter { DoDrugDrugScreening = true, DoDuplicateTherapyScreening = true });

            Assert.Equal("Acetaminophen 500 mg Oral Tablet", result.DrugsThatPassAll.Single().ToString());
            Assert.Equal(new[] { "Ibuprofen 200 mg Oral Tablet", "Zestrilo 10 mg Oral Tablet" }, result.DrugsThatFail.Select(d => d.ToString()).ToArray());
            Assert.Equal("Ibuprofen 200 mg Oral Tablet", result.DrugDrug_DrugsThatFail.Single().ToString());
            Assert.Equal("Zestrilo 10 mg Oral Tablet", result.DuplicateTherapy_DrugsThatFail.Single().ToString());
            // Ibuprofen and acetaminophen pass the duplicate-therapy screen, even though ibuprofen
            // fails the drug-drug screen.
            Assert.Equal(2, result.DuplicateTherapy_DrugsThatPass.Length);
            // One drug-drug alert plus one duplicate-therapy alert.
            Assert.Equal(2, result.AllScreenResults.Length);
            Assert.False(result.HasErrors);
            // Each drug is screened on a fresh copy: the caller's profile is left as it was.
            Assert.Single(profile.Drugs);
        }

        [Fact]
        public void AFailingScreenIsRecordedUnderItsKeyAndTheOtherScreensKeepTheirResults()
        {
            // Pediatric screening needs the age: all three per-drug runners fail under "PEDI".
            PreScreenResult[] results = PreScreen(null, ScreenType.DrugDrug, ScreenType.Pediatric, ScreenType.DrugDisease);
            // The keys are sorted ordinally so the assertion does not depend on dictionary order;
            // NO_SCREEN_CONDITIONS_FOUND comes from the drug-disease screen on a profile with no
            // conditions.
            Assert.Equal(new[] { "NO_SCREEN_CONDITIONS_FOUND", "PEDI" }, results[0].ErrorList.Keys.OrderBy(k => k, StringComparer.Ordinal).ToArray());
            Assert.Equal("Patient age is required to perform pediatric screening.", results[0].ErrorList["PEDI"].Message);
            // All per-drug results of one pre-screen share a single error dictionary instance.
            Assert.Same(results[0].ErrorList, results[2].ErrorList);
            // Traced: ibuprofen and aspirin each interact with lisinopril, so each gives one
            // result; Zestrilo's array is null, which the ?? turns into 0. The drug-drug screen
            // still reports even though the pediatric screen failed.
            Assert.Equal(new[] { 1, 0, 1 }, results.Select(r => r.DrugDrugScreenResults?.Length ?? 0).ToArray());

            PreScreenData onProfile = new PreScreenData { Profile = Profile("P", null, Drug(10001, true)) };
            // Unlike CompareProspective, a pre-screen rejects a profile with prospective drugs,
            // before any screen runs.
            Assert.Equal("The profile for a pre-screen cannot contain prospective items.", Assert.Throws<ArgumentException>(() => Scr.PreScreen(onProfile, new PreScreenFilter())).Message);
            Assert.Equal("The pre-screen filter cannot be null.", Assert.Throws<ArgumentNullException>(() => Scr.PreScreen(new PreScreenData(), null)).ParamName);

            BatchScreenData data = new BatchScreenData();
            // A null profile and a profile with no drugs still produce results, one per entry,
            // carrying an error instead of an exception.
            data.Profiles.AddRange(new[] { Profile("A", null, Drug(10001), Drug(10006)), null, Profile("E", null) });
            BatchScreenFilter filter = new BatchScreenFilter();
            filter.AddScreenType(BatchScreenFilter.DrugDrug);
            filter.AddScreenType(BatchScreenFilter.Pediatric);
            BatchScreenResult[] batch = Scr.BatchScreen(data, filter);
            Assert.Equal("PEDI", batch[0].ErrorList.Keys.Single());
            // The lisinopril and aspirin pair still yields one interaction despite the pediatric
            // error.
            Assert.Single(batch[0].DrugDrugScreenResults);
            Assert.Equal("NO_PROFILE_FOUND", batch[1].ErrorList.Keys.Single());
            Assert.Equal("NO_SCREEN_DRUGS_FOUND", batch[2].ErrorList.Keys.Single());
        }
    }
}
