/*
 * Builds screening profiles from screen drugs, some marked prospective, and runs the drug-drug,
 * drug-food, duplicate-therapy, geriatric, lactation, pediatric and pregnancy screens. Each screen
 * call takes the profile, a prospective-only flag, an optional severity or significance floor and
 * optional custom categories. The tests check the returned record IDs, drug order and messages.
 * Message lists are sorted ordinally so that result order does not matter, and worked counts
 * follow the exclusions listed in the class summary.
 */
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using BrimeDex.DIF4.Core;
using BrimeDex.DIF4.Core.Dosing;
using BrimeDex.DIF4.Screening;
using Xunit;
using Scr = BrimeDex.DIF4.Screening.Screening;

namespace BrimeDex.DIF4.Tests
{
    /// <summary>
    /// The screening profile and the drug-drug, drug-food, duplicate-therapy
    /// and patient-precaution screens over the clinical-module sample rows (see ClinicalRecordTests).
    /// Custom category "CLINIC" excludes DDIM 1001, DFIM 2002, GERI 4001 and PREG 7002, removes PEDI 6002
    /// from ibuprofen 10003 and adds LACT 5001.
    /// </summary>
    [Collection("db")]
    public class InteractionScreenTests
    {
        /// <summary>
        /// With prospective true, the drug is kept by screens called with the prospective-only flag
        /// set.
        /// </summary>
        private static ScreenDrug Drug(int medid, bool prospective = false)
        {
            return DispensableDrug.GetInstanceX(medid).ToScreenDrug(prospective);
        }

        private static GALRITIXProfile Profile(params ScreenDrug[] drugs)
        {
            GALRITIXProfile profile = new GALRITIXProfile();
            profile.AddDrug(drugs);
            return profile;
        }

        /// <summary>
        /// Taking IEnumerable&lt;object&gt; lets any array of result classes pass through
        /// covariance. ToString on a result gives its screen message.
        /// </summary>
        private static string[] Messages(IEnumerable<object> results)
        {
            return results.Select(r => r.ToString()).OrderBy(s => s, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void ProfileHoldsPatientValuesAndScreenDrugsOfEveryScreenableLevel()
        {
            GALRITIXProfile profile = new GALRITIXProfile("P-1");
            profile.Age = new PatientAge(70, false);
            profile.Weight = new PatientWeight(80m, UnitOfMeasure.Kilogram);
            profile.BSA = new PatientBodySurfaceArea(1.9m, UnitOfMeasure.MeterSquared);
            profile.CreatinineLevel = new CreatinineClearanceLevel(60m, CreatinineClearanceLevel.MilliliterPerMinute);
            profile.HepaticLevel = HepaticLevel.Mild;
            profile.GestationalAge = new PatientGestationalAge(39);

            // Acetaminophen at every level that may be screened; all carry the alcohol interaction (DFIM 2001).
            IFDBDrugConcept[] concepts =
            {
                PackagedDrug.GetInstanceX("00003000110"), DispensableDrug.GetInstanceX(10103), DispensableGeneric.GetInstanceX(7005),
                RoutedDrug.GetInstanceX(4003), RoutedDoseFormDrug.GetInstanceX(8003), RoutedGeneric.GetInstanceX(5003), RoutedDoseFormGeneric.GetInstanceX(6004)
            };
            // The concepts are cast to the concept base class because the interface does not
            // expose ToScreenDrug.
            profile.AddDrug(concepts.Select(c => ((GALRITIXDrugConceptBase)c).ToScreenDrug()).ToArray());
            profile.AddAllergen(ScreenAllergen.GetInstanceX(Ingredient.GetInstanceX(3006)));
            profile.AddCondition(MedicalCondition.GetInstanceX("15002", MedicalConditionIDType.DXID).ToScreenCondition());
            Assert.Equal(new[] { 1, 1 }, new[] { profile.Allergens.Length, profile.Conditions.Length });

            DrugFoodScreenResult food = Scr.DrugFoodScreen(profile, false).Single();
            Assert.Equal(2001, food.GetDrugFoodInteraction().ID.IDAsInt);
            // All seven concepts share one food interaction, so the screen folds them into a
            // single result that lists every drug.
            Assert.Equal(concepts.Select(c => c.ID.ToString()).OrderBy(s => s).ToArray(), food.GetDrugs().Select(d => d.ID.ToString()).OrderBy(s => s).ToArray());

            // CopyTo is static and returns a new profile, and the profile ID carries over.
            GALRITIXProfile copy = GALRITIXProfile.CopyTo(profile);
            Assert.Equal("P-1", copy.ID);

            // Concepts that are not screenable, such as a drug name or a generic drug, are
            // rejected with ArgumentException rather than skipped.
            Assert.Equal("DrugName does not implement the IScreenableDrug interface and is not valid in this context",
                Assert.Throws<ArgumentException>(() => DrugName.GetInstanceX(2003).ToScreenDrug()).Message);
            Assert.Throws<ArgumentException>(() => GenericDrug.GetInstanceX(1003).ToScreenDrug());
            Assert.StartsWith("The screenable drug cannot be null.", Assert.Throws<ArgumentException>(() => ScreenDrug.GetInstanceX((IScreenableDrug)null)).Message);
            // An array holding a null element is reported against the "drugs" parameter.
            Assert.Equal("drugs", Assert.Throws<ArgumentException>(() => ScreenDrug.GetInstanceX(new IScreenableDrug[] { null })).ParamName);
            Assert.Throws<ArgumentException>(() => ScreenAllergen.GetInstanceX((IScreenableAllergen)null));
            Assert.Equal("condition", Assert.Throws<ArgumentException>(() => ScreenCondition.GetInstanceX((IScreenableCondition)null)).ParamName);
            Assert.Equal("The profile cannot be null.", Assert.Throws<ArgumentException>(() => Scr.DrugFoodScreen(null, false)).Message);
            // A profile with no drugs is rejected as well, not answered with an empty result.
            Assert.Throws<ArgumentException>(() => Scr.DrugDrugScreen(new GALRITIXProfile(), false));
        }

        [Fact]
        public void DrugDrugScreenPairsInteractingRecordsWithItsFilters()
        {
            GALRITIXProfile profile = Profile(Drug(10001), Drug(10003, true), Drug(10006));
            DrugDrugScreenResult[] results = Scr.DrugDrugScreen(profile, false);
            // Three drugs give three interacting pairs. Each message names the first drug, then
            // the second, then the record's two classes.
            Assert.Equal(new[]
            {
                "Aspirin 81 mg Oral Tablet may interact with Ibuprofen 200 mg Oral Tablet: Aspirin and Ibuprofen.",
                "Lisinopril 10 mg Oral Tablet may interact with Aspirin 81 mg Oral Tablet: ACE Inhibitors and NSAIDs.",
                "Lisinopril 10 mg Oral Tablet may interact with Ibuprofen 200 mg Oral Tablet: ACE Inhibitors and NSAIDs.",
            }, Messages(results));

            DrugDrugScreenResult severe = results.Single(r => r.GetDrugDrugInteraction().ID.IDAsInt == 1002);
            // Within the pair, aspirin is Drug1 and the prospective ibuprofen is Drug2.
            Assert.Equal("GALRITIX.DISPDRUG+10006", severe.GetDrug1().ID.ToString());
            Assert.Equal("GALRITIX.DISPDRUG+10003", severe.GetDrug2().ID.ToString());
            Assert.Equal("Aspirin/Ibuprofen", severe.GetDrugDrugInteraction().GetMonograph().ToString());
            // CLINIC raises this record's custom severity to Contraindicated.
            Assert.Equal(DrugDrugSeverityCode.Contraindicated, severe.GetCustomSeverity("CLINIC").Single().GetSeverityLevelInstanceX());
            Assert.False(severe.ContainsDuplicateDrugs);

            Assert.Equal(1002, Scr.DrugDrugScreen(profile, false, DrugDrugSeverityCode.Severe).Single().GetDrugDrugInteraction().ID.IDAsInt);
            // The Contraindicated floor finds nothing, so the floor uses the base severity, not
            // the custom one.
            Assert.Empty(Scr.DrugDrugScreen(profile, false, DrugDrugSeverityCode.Contraindicated));
            // Lisinopril's only link is record 1001, so excluding it under CLINIC removes both
            // lisinopril pairs and leaves 1002.
            Assert.Equal(1002, Scr.DrugDrugScreen(profile, false, null, "CLINIC", new CustomExclusionInclusionCategories("CLINIC", null, null)).Single().GetDrugDrugInteraction().ID.IDAsInt);
            // Only pairs with the prospective ibuprofen remain.
            Assert.All(Scr.DrugDrugScreen(profile, true), r => Assert.Equal("GALRITIX.DISPDRUG+10003", r.GetDrug2().ID.ToString()));
            // The aspirin-lisinopril pair is dropped, leaving two of the three results.
            Assert.Equal(2, Scr.DrugDrugScreen(profile, true).Length);

            DrugDrugScreenResult dup = Scr.DrugDrugScreen(Profile(Drug(10001), Drug(10001), Drug(10003)), false).Single();
            Assert.True(dup.ContainsDuplicateDrugs);
            // Lisinopril listed twice collapses into one result that holds both entries as Drug1s.
            Assert.Equal(2, dup.GetDrug1s().Length);
        }

        [Fact]
        public void DrugDrugScreenAddsInactiveIngredientLinksOnRequest()
        {
            // Zestrilo 10101 holds FD&C Yellow No. 6 (13003) as an inactive ingredient; aspirin interacts with it.
            GALRITIXProfile profile = Profile(Drug(10101), Drug(10006));
            // Without the inactive-ingredient flag, only the active link 1001 is found.
            Assert.Equal(1001, Scr.DrugDrugScreen(profile, false).Single().GetDrugDrugInteraction().ID.IDAsInt);

            // The sixth argument true adds inactive-ingredient links, giving a second result,
            // 1003.
            DrugDrugScreenResult[] results = Scr.DrugDrugScreen(profile, false, null, null, null, true);
            DrugDrugScreenResult inactive = results.Single(r => r.GetDrugDrugInteraction().ID.IDAsInt == 1003);
            Assert.Equal(2, results.Length);
            Assert.Equal("Aspirin 81 mg Oral Tablet may interact with FD&C Yellow No. 6, an inactive ingredient of Zestrilo 10 mg Oral Tablet.", inactive.ScreenMessage.ToString());
        }

        [Fact]
        public void DrugFoodScreenFiltersBySignificanceExclusionAndProspectiveDrugs()
        {
            // Acetaminophen 10004 is the only prospective drug.
            GALRITIXProfile profile = Profile(Drug(10001), Drug(10003), Drug(10004, true));
            DrugFoodScreenResult[] results = Scr.DrugFoodScreen(profile, false);
            Assert.Equal(new[]
            {
                "Acetaminophen 500 mg Oral Tablet may interact with food: Regular alcohol use may increase the risk of liver injury.",
                "Ibuprofen 200 mg Oral Tablet may interact with food: Food slows absorption but reduces stomach upset.",
                "Lisinopril 10 mg Oral Tablet may interact with food: Potassium levels may rise.",
            }, Messages(results));

            // The MoreSignificant floor keeps records 2001 and 2003 and drops ibuprofen's lower
            // one.
            Assert.Equal(new[] { 2001, 2003 }, Scr.DrugFoodScreen(profile, false, DrugFoodSignificanceCode.MoreSignificant).Select(r => r.GetDrugFoodInteraction().ID.IDAsInt).OrderBy(i => i).ToArray());
            Assert.Equal(3, Scr.DrugFoodScreen(profile, false, DrugFoodSignificanceCode.Significant).Length);
            // CLINIC excludes DFIM 2002, so three results become two.
            Assert.Equal(2, Scr.DrugFoodScreen(profile, false, null, new CustomExclusionInclusionCategories("CLINIC", null, null)).Length);
            // With the prospective-only flag, just acetaminophen's 2001 remains.
            Assert.Equal(2001, Scr.DrugFoodScreen(profile, true).Single().GetDrugFoodInteraction().ID.IDAsInt);

            DrugFoodScreenResult dup = Scr.DrugFoodScreen(Profile(Drug(10004), Drug(10004)), false).Single();
            Assert.True(dup.ContainsDuplicateDrugs);
            // Acetaminophen listed twice gives one result that lists both entries.
            Assert.Equal(2, dup.GetDrugs().Length);
        }

        [Fact]
        public void DuplicateTherapyScreenWeighsTheAllowanceSource()
        {
            // Lisinopril and 10101 share ACE Inhibitors, whose base allowance is 0, so the second
            // drug already triggers the alert.
            DuplicateTherapyScreenResult ace = Scr.DuplicateTherapyScreen(Profile(Drug(10001), Drug(10101)), false, null).Single();
            Assert.Equal("Duplicate therapy: Lisinopril 10 mg Oral Tablet and Zestrilo 10 mg Oral Tablet are in the same therapeutic class: ACE Inhibitors.", ace.ToString());
            Assert.False(ace.ContainsDuplicateDrugs);
            // The custom allowance of 1 lets two ACE inhibitors pass.
            Assert.Empty(Scr.DuplicateTherapyScreen(Profile(Drug(10001), Drug(10101)), false, null, "CLINIC"));
            // This source keeps the alert even with CLINIC given, so it ignores the custom
            // allowance of 1.
            Assert.Single(Scr.DuplicateTherapyScreen(Profile(Drug(10001), Drug(10101)), false, DuplicateTherapySourceCode.GALRITIXOnly, "CLINIC"));
            // The repeated lisinopril is flagged within the single result rather than producing a
            // second one.
            Assert.True(Scr.DuplicateTherapyScreen(Profile(Drug(10001), Drug(10001), Drug(10101)), false, null).Single().ContainsDuplicateDrugs);

            // Ibuprofen and acetaminophen share "Analgesics" (allowance 1).
            GALRITIXProfile analgesics = Profile(Drug(10003), Drug(10004, true));
            // Analgesics allows 1 duplicate, so under this source two analgesics pass.
            // DoNotUseAllowance below reports them.
            Assert.Empty(Scr.DuplicateTherapyScreen(analgesics, false, DuplicateTherapySourceCode.GALRITIXOnly));
            Assert.Equal("Analgesics", Scr.DuplicateTherapyScreen(analgesics, false, DuplicateTherapySourceCode.DoNotUseAllowance).Single().GetDuplicateTherapyClasses().Single().ToString());
            // CustomOnly with CLINIC still alerts. The prospective acetaminophen keeps the pair
            // alive under the prospective-only flag.
            Assert.Single(Scr.DuplicateTherapyScreen(analgesics, true, DuplicateTherapySourceCode.CustomOnly, "CLINIC"));
            // With CustomOnly and no category, no custom allowance applies, and the test expects
            // an alert.
            Assert.Single(Scr.DuplicateTherapyScreen(analgesics, false, DuplicateTherapySourceCode.CustomOnly));

            // Results over the same drugs are merged into one with both classes.
            DuplicateTherapyScreenResult merged = Scr.DuplicateTherapyScreen(Profile(Drug(10003), Drug(10102)), false, DuplicateTherapySourceCode.DoNotUseAllowance).Single();
            Assert.Equal(new[] { "Analgesics", "NSAIDs" }, merged.GetDuplicateTherapyClasses().Select(c => c.ToString()).OrderBy(s => s).ToArray());
            // With two classes the message switches to the plural "therapeutic classes".
            Assert.Contains("therapeutic classes:", merged.ToString());

            // No duplicate found: drugs without a duplicate-therapy class are reported as not screened.
            DuplicateTherapyScreenResult none = Scr.DuplicateTherapyScreen(Profile(Drug(10005), Drug(10004)), false, null).Single();
            Assert.True(none.IsNonActionable);
            Assert.Equal("Acetaminophen 1,000 mg/100 mL Intravenous Solution is not screened for duplicate therapy because it does not meet the inclusion criteria.", none.ToString());
            // With no prospective drug, the prospective-only run returns nothing, not even a
            // not-screened result.
            Assert.Empty(Scr.DuplicateTherapyScreen(Profile(Drug(10001), Drug(10101)), true, null));
            // A single drug cannot form a duplicate, so the result is empty.
            Assert.Empty(Scr.DuplicateTherapyScreen(Profile(Drug(10005)), false, null));
        }

        [Fact]
        public void GeriatricAndLactationScreensUseSeverityAndCustomCategories()
        {
            // The packaged ibuprofen is screened through its dispensable generic.
            GALRITIXProfile profile = Profile(PackagedDrug.GetInstanceX("00001000350").ToScreenDrug(), Drug(10104), Drug(10001));
            Assert.Equal(new[]
            {
                "Ibuprofen 200 mg Oral Tablet, a BEERS and STOPP listed drug ingredient, may be inappropriate for geriatric patients: use with caution.",
                "Oxyceta 5-325 mg Oral Tablet (based on the BEERS and HEDIS listed drug ingredient Oxycodone) may be inappropriate for geriatric patients: contraindicated.",
            }, Messages(Scr.GeriatricScreen(profile, false)));
            // Only oxycodone's 4002 meets the Contraindication floor.
            Assert.Equal(4002, Scr.GeriatricScreen(profile, false, GeriatricSeverityCode.Contraindication).Single().GetGeriatricPrecaution().ID.IDAsInt);
            // CLINIC excludes 4001, so of the two results only 4002 is left.
            Assert.Equal(4002, Scr.GeriatricScreen(profile, false, null, new CustomExclusionInclusionCategories("CLINIC", null, null)).Single().GetGeriatricPrecaution().ID.IDAsInt);

            Assert.Equal(new[]
            {
                "Lactation precaution for Lisinopril 10 mg Oral Tablet: use with caution while breastfeeding.",
                "Lactation precaution for Oxyceta 5-325 mg Oral Tablet (based on Oxycodone): contraindicated while breastfeeding.",
            }, Messages(Scr.LactationScreen(profile, false)));
            // Only 5002 meets the AbsoluteContraindication floor, which drops lisinopril's
            // Precaution record.
            Assert.Equal(5002, Scr.LactationScreen(profile, false, LactationSeverityCode.AbsoluteContraindication).Single().GetLactationPrecaution().ID.IDAsInt);
            // A custom inclusion adds the lisinopril precaution to aspirin.
            GALRITIXProfile aspirin = Profile(Drug(10006));
            Assert.Empty(Scr.LactationScreen(aspirin, false));
            // The third category slot is the inclusion. It attaches LACT 5001 to aspirin, which
            // has no lactation record of its own.
            Assert.Equal("GALRITIX.DISPDRUG+10006", Scr.LactationScreen(aspirin, false, null, new CustomExclusionInclusionCategories(null, null, "CLINIC")).Single().GetDrugs().Single().ID.ToString());
        }

        [Fact]
        public void PediatricAndPregnancyScreensCheckAgeSeverityAndCustomCategories()
        {
            GALRITIXProfile profile = Profile(Drug(10006), Drug(10003), Drug(10001, true));
            // The profile has no Age yet, and the pediatric screen rejects it with
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => Scr.PediatricScreen(profile, false));

            profile.Age = new PatientAge(10, false);
            PediatricScreenResult aspirin = Scr.PediatricScreen(profile, false).Single();
            // Only aspirin's record matches this age. The AgeLow and AgeHigh values of 0 and 18
            // appear in the message as months and years.
            Assert.Equal("Pediatric precaution for Aspirin 81 mg Oral Tablet in patients aged 0 months to less than 18 years: contraindicated.", aspirin.ToString());
            Assert.Equal(new[] { 0, 18 }, new[] { aspirin.GetPediatricPrecaution().AgeRange.AgeLow, aspirin.GetPediatricPrecaution().AgeRange.AgeHigh });

            profile.Age = new PatientAge(60, true);
            // The second age value makes the patient match two pediatric records.
            Assert.Equal(2, Scr.PediatricScreen(profile, false).Length);
            Assert.Equal(6001, Scr.PediatricScreen(profile, false, PediatricSeverityCode.Contraindication).Single().GetPediatricPrecaution().ID.IDAsInt);
            // CLINIC in the second slot removes PEDI 6002 from ibuprofen, leaving 6001.
            Assert.Equal(6001, Scr.PediatricScreen(profile, false, null, new CustomExclusionInclusionCategories(null, "CLINIC", null)).Single().GetPediatricPrecaution().ID.IDAsInt);
            // The prospective drug is lisinopril, which has no pediatric record, so the result is
            // empty.
            Assert.Empty(Scr.PediatricScreen(profile, true));

            Assert.Equal(new[]
            {
                "Pregnancy precaution for Ibuprofen 200 mg Oral Tablet: assess risk and benefit.",
                "Pregnancy precaution for Lisinopril 10 mg Oral Tablet: contraindicated in pregnancy.",
            }, Messages(Scr.PregnancyScreen(profile, false)));
            // Prospective-only keeps lisinopril, whose precaution carries monograph 801 and two
            // references.
            PregnancyScreenResult lisinopril = Scr.PregnancyScreen(profile, true).Single();
            Assert.Equal(801, lisinopril.GetPregnancyPrecaution().Monographs.Single().MonographID);
            Assert.Equal(2, lisinopril.GetPregnancyPrecaution().References.Length);
            Assert.Single(Scr.PregnancyScreen(profile, false, PregnancySeverityCode.Contraindicated));
            // Both precautions pass the AssessRiskBenefit floor, while only lisinopril's passes
            // Contraindicated.
            Assert.Equal(2, Scr.PregnancyScreen(profile, false, PregnancySeverityCode.AssessRiskBenefit).Length);
            // CLINIC excludes PREG 7002, so only lisinopril's 7001 remains.
            Assert.Equal(7001, Scr.PregnancyScreen(profile, false, null, new CustomExclusionInclusionCategories("CLINIC", null, null)).Single().GetPregnancyPrecaution().ID.IDAsInt);
        }
    }
}
