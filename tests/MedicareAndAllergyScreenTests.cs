/*
 * Runs the Medicare Part D accumulation screens and the drug-allergy screen on profiles built from
 * database concepts. Each fact builds a fresh GALRITIXProfile, adds screen drugs (with a DrugDose
 * attached for the Medicare screens) and allergens, then calls a static method on Screening
 * through the Scr alias. It checks the totals, threshold flags, message types or rendered text.
 * The Medicare screens turn each drug's dose and frequency into a daily amount and sum them,
 * leaving out with an input-error message the drugs they cannot count. The allergy screen takes
 * two flags, one for prospective-only screening and one for inactive-ingredient screening.
 */
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using BrimeDex.DIF4.Core;
using BrimeDex.DIF4.Core.Dosing;
using BrimeDex.DIF4.Core.MedicarePartD;
using BrimeDex.DIF4.Screening;
using BrimeDex.DIF4.Screening.MedicarePartD;
using Xunit;
using Scr = BrimeDex.DIF4.Screening.Screening;

namespace BrimeDex.DIF4.Tests
{
    /// <summary>
    /// Medicare Part D accumulation screens over the dose strengths of the packaged drugs
    /// (acetaminophen 500 mg tablets 00003000110, IV solution 00003000210 at 10 mg/mL, Oxyceta 00002000410
    /// with 325 mg acetaminophen and 7.5 MME per tablet).
    /// </summary>
    [Collection("db")]
    public class MedicareScreenTests
    {
        /// <summary>
        /// Converts the packaged drug to a screen drug, then attaches a maintenance dose. The dose
        /// uses the amount in the unit looked up by unitId, the route looked up by id (1 unless
        /// given) and the frequency looked up by its code, such as "QID", "Q6H" or "PRN".
        /// </summary>
        private static ScreenDrug Packaged(string ndc, decimal amount, int unitId, string sig, int route = 1)
        {
            ScreenDrug drug = PackagedDrug.GetInstanceX(ndc).ToScreenDrug(true);
            drug.Dosing = new DrugDose(new DoseAmount(amount, UnitOfMeasure.GetInstanceX(unitId)), DoseType.Maintenance, ClinicalRoute.GetInstanceX(route), DosingFrequencyInterval.GetInstanceX(sig));
            return drug;
        }

        /// <summary>
        /// Adds all the given drugs in a single AddDrug call.
        /// </summary>
        private static GALRITIXProfile Profile(params ScreenDrug[] drugs)
        {
            GALRITIXProfile profile = new GALRITIXProfile();
            profile.AddDrug(drugs);
            return profile;
        }

        /// <summary>
        /// Messages are cast to MedicareMessage to read their type. Their order is kept, so tests
        /// can assert the order in which the screen emits them.
        /// </summary>
        private static MedicareMessageType[] Types(MedicareScreenResult result)
        {
            return result.Messages.Cast<MedicareMessage>().Select(m => m.MessageType).ToArray();
        }

        /// <summary>
        /// A new profile is built on each call, so no screen is handed a profile that another
        /// screen already used.
        /// </summary>
        private static GALRITIXProfile TabletsProfile()
        {
            // 1000 mg four times a day of 500 mg tablets, two Oxyceta tablets every 6 hours
            return Profile(Packaged("00003000110", 1000, 1, "QID"), Packaged("00002000410", 2, 10, "Q6H"));
        }

        [Fact]
        public void PackagedDrugsGiveTheirMedicareDoseStrengths()
        {
            // ToString renders amount and unit. A single-ingredient tablet is included as "Single
            // ingredient" with a daily timeframe, while the combination is included as
            // "Combination".
            AcetaminophenDoseStrength apap = PackagedDrug.GetInstanceX("00003000110").GetAcetaminophenDosing();
            Assert.Equal("500 mg", apap.ToString());
            Assert.Equal("Single ingredient", apap.InclusionReason.ReasonType);
            Assert.Equal("Daily", apap.Timeframe.TimeframeType);
            PackagedDrug oxyceta = PackagedDrug.GetInstanceX("00002000410");
            Assert.Equal(325m, oxyceta.GetAcetaminophenDosing().AcetaminophenDoseAmount.Amount);
            Assert.Equal("Combination", oxyceta.GetAcetaminophenDosing().InclusionReason.ReasonType);
            MorphineEquivalentDoseStrength mme = oxyceta.GetMorphineEquivalentDosing();
            Assert.Equal(7.5m, mme.MorphineEquivalentDoseAmount.Amount);
            Assert.Equal("Opioid", mme.InclusionReason.ReasonType);
            // A drug that does not qualify returns null rather than a zero amount: plain
            // acetaminophen has no MME dosing, and the lisinopril package has no acetaminophen
            // dosing.
            Assert.Null(PackagedDrug.GetInstanceX("00003000110").GetMorphineEquivalentDosing());
            Assert.Null(PackagedDrug.GetInstanceX("00001000110").GetAcetaminophenDosing());
        }

        [Fact]
        public void AcetaminophenScreenSumsTheDailyAmountsAgainstTheThreshold()
        {
            // 4 x 1000 mg + 4 x 2 x 325 mg = 6600 mg
            AcetaminophenDailyMaxResult exceeded = Scr.AcetaminophenDailyMaxScreen(TabletsProfile(), new MeasuredAmount(4, UnitOfMeasure.Gram));
            Assert.Equal(6600m, exceeded.CalculatedDailyAmount.Amount);
            Assert.Equal(4000m, exceeded.ThresholdAmount.Amount);
            Assert.True(exceeded.IsThresholdExceeded);
            Assert.Equal(2, exceeded.GetDrugs().Length);
            Assert.Equal("The total daily acetaminophen dose of 6600 mg exceeds the threshold of 4000 mg.", exceeded.ToString());
            Assert.Equal(MedicareMessageType.Message_ThresholdExceeded, Assert.Single(Types(exceeded)));

            // Without a threshold the total is still computed, but ThresholdAmount is null, the
            // flag stays false and the only message is NoThreshold.
            AcetaminophenDailyMaxResult total = Scr.AcetaminophenDailyMaxScreen(TabletsProfile());
            Assert.False(total.IsThresholdExceeded);
            Assert.Null(total.ThresholdAmount);
            Assert.Equal(MedicareMessageType.Message_NoThreshold, Assert.Single(Types(total)));

            // An 8000 mg threshold is above the 6600 mg total, so it is not exceeded.
            AcetaminophenDailyMaxResult below = Scr.AcetaminophenDailyMaxScreen(TabletsProfile(), new MeasuredAmount(8000, UnitOfMeasure.Milligram));
            Assert.False(below.IsThresholdExceeded);
            Assert.Equal(MedicareMessageType.Message_ThresholdNotExceeded, Assert.Single(Types(below)));

            // IV solution in mL: 4 x 100 mL x 10 mg/mL
            Assert.Equal(4000m, Scr.AcetaminophenDailyMaxScreen(Profile(Packaged("00003000210", 100, 6, "Q6H", 2))).CalculatedDailyAmount.Amount);
            // a dose per kg needs the weight: 15 mg/kg x 20 kg = 300 mg, four times a day
            GALRITIXProfile child = Profile(Packaged("00003000110", 15, 40, "Q6H"));
            child.Weight = new PatientWeight(20, UnitOfMeasure.Kilogram);
            // The weight is set on the profile, not on the drug. Removing it yields a
            // missing-patient-parameter error, which the test only requires to be among the
            // messages.
            Assert.Equal(1200m, Scr.AcetaminophenDailyMaxScreen(child).CalculatedDailyAmount.Amount);
            child.Weight = null;
            Assert.Contains(MedicareMessageType.InputError_MissingPatientParameter, Types(Scr.AcetaminophenDailyMaxScreen(child)));
        }

        [Fact]
        public void MorphineEquivalentScreenCountsOnlyOpioidsAndRejectsAnUnconvertibleThreshold()
        {
            // A 90 mg threshold is above the 60 MME total, while the 50 mg threshold below is not,
            // so only that one is exceeded.
            MorphineEquivalentDoseResult result = Scr.MorphineEquivalentDoseScreen(TabletsProfile(), new MeasuredAmount(90, UnitOfMeasure.Milligram));
            // 4 x 2 tablets x 7.5 MME; the plain acetaminophen tablets add nothing and are not listed
            Assert.Equal(60m, result.CalculatedDailyAmount.Amount);
            Assert.False(result.IsThresholdExceeded);
            Assert.Equal("00002000410", Assert.Single(result.GetDrugs()).ID.ID);
            Assert.True(Scr.MorphineEquivalentDoseScreen(TabletsProfile(), new MeasuredAmount(50, UnitOfMeasure.Milligram)).IsThresholdExceeded);
            // Without a threshold, the text form reports only the total, in MME.
            Assert.Equal("The total daily morphine milligram equivalent dose is 60 MME.", Scr.MorphineEquivalentDoseScreen(TabletsProfile()).ToString());

            // An mL threshold cannot be converted to the screen's unit, so the screen throws
            // instead of returning a result, with the exact message checked.
            ArgumentException e = Assert.Throws<ArgumentException>(() => Scr.MorphineEquivalentDoseScreen(TabletsProfile(), new MeasuredAmount(5, UnitOfMeasure.Milliliter)));
            Assert.Equal("The threshold unit mL cannot be converted to the unit of the screen.", e.Message);
        }

        [Fact]
        public void DrugsWithoutUsableDosingAreLeftOutWithAMessage()
        {
            // no packaged drug at all
            GALRITIXProfile dispensable = Profile(DispensableDrug.GetInstanceX(10004).ToScreenDrug(true));
            // A dispensable concept has no packaged drug to read dosing from, so the total is 0
            // rather than null and the only message is UnsupportedDrugConcepts.
            AcetaminophenDailyMaxResult unsupported = Scr.AcetaminophenDailyMaxScreen(dispensable);
            Assert.Equal(0m, unsupported.CalculatedDailyAmount.Amount);
            Assert.Equal(MedicareMessageType.InputError_UnsupportedDrugConcepts, Assert.Single(Types(unsupported)));
            // no dose, and a dose as needed
            Assert.Equal(MedicareMessageType.InputError_MissingDosing, Assert.Single(Types(Scr.AcetaminophenDailyMaxScreen(Profile(PackagedDrug.GetInstanceX("00003000110").ToScreenDrug())))));
            Assert.Equal(MedicareMessageType.InputError_MissingDoseFrequencies, Assert.Single(Types(Scr.MorphineEquivalentDoseScreen(Profile(Packaged("00002000410", 1, 10, "PRN"))))));

            // a mg dose of the combination product cannot be counted; the other drugs still are
            GALRITIXProfile mixed = Profile(Packaged("00003000110", 500, 1, "TID"), Packaged("00002000410", 10, 1, "QID"), DispensableDrug.GetInstanceX(10004).ToScreenDrug(true));
            AcetaminophenDailyMaxResult partial = Scr.AcetaminophenDailyMaxScreen(mixed);
            // Only the 500 mg three-times-daily tablets are counted, 3 x 500 = 1500 mg. The
            // message order is NoThreshold, then the combination's multiple-ingredient error, then
            // the unsupported concept.
            Assert.Equal(1500m, partial.CalculatedDailyAmount.Amount);
            Assert.Equal(new[] { MedicareMessageType.Message_NoThreshold, MedicareMessageType.InputError_MultipleIngredientNoDosageForm, MedicareMessageType.InputError_UnsupportedDrugConcepts },
                Types(partial));
        }
    }
}

namespace BrimeDex.DIF4.Tests
{
    /// <summary>
    /// Drug-allergy screening over the links of ibuprofen 200 mg (10003), aspirin 81 mg (10006),
    /// lisinopril 10 mg (10001) and acetaminophen 500 mg (10004) against ingredient, allergen-group and drug allergens.
    /// </summary>
    [Collection("db")]
    public class DrugAllergyScreenTests
    {
        /// <summary>
        /// Every allergen passed in is combined into one ScreenAllergen through
        /// GetInstanceX(allergens, true), and each medid becomes a screen drug built with true.
        /// </summary>
        private static GALRITIXProfile Profile(int[] medids, params IScreenableAllergen[] allergens)
        {
            GALRITIXProfile profile = new GALRITIXProfile();
            profile.AddDrug(medids.Select(m => DispensableDrug.GetInstanceX(m).ToScreenDrug(true)).ToArray());
            profile.AddAllergen(ScreenAllergen.GetInstanceX(allergens, true));
            return profile;
        }

        /// <summary>
        /// Results are sorted by their text with ordinal comparison, so the expected arrays are
        /// written in that sorted order and do not depend on the screen's order.
        /// </summary>
        private static string[] Messages(DrugAllergyScreenResult[] results)
        {
            return results.Select(r => r.ToString()).OrderBy(s => s, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void IngredientGroupAndCrossSensitivityHitsAreReported()
        {
            // Ibuprofen, aspirin and lisinopril are screened against ingredient 3002 and allergen
            // group 4. Lisinopril produces no message.
            GALRITIXProfile profile = Profile(new[] { 10003, 10006, 10001 }, Ingredient.GetInstanceX(3002), AllergenGroup.GetInstanceX(4));
            // Both flags are false: the screen is not prospective-only and does not screen
            // inactive ingredients.
            DrugAllergyScreenResult[] results = Scr.DrugAllergyScreen(profile, false, false);
            Assert.Equal(new[] {
                "Aspirin 81 mg Oral Tablet contains NSAIDs, which belongs to the allergen group of the patient's reported allergy to ibuprofen.",
                "Aspirin 81 mg Oral Tablet contains Salicylates, which belongs to the allergen group of the patient's reported allergy to Salicylates.",
                "Ibuprofen 200 mg Oral Tablet contains NSAIDs and Salicylates, which may be cross-sensitive with the patient's reported allergy to Salicylates.",
                "Ibuprofen 200 mg Oral Tablet contains an ingredient that matches the patient's reported allergy to ibuprofen." }, Messages(results));
            // Aspirin's group hit also ends with "to ibuprofen.", so the drug id is needed to pick
            // out the ingredient match.
            DrugAllergyScreenResult ingredientHit = results.Single(r => r.ToString().EndsWith("to ibuprofen.") && r.GetDrugs()[0].ID.ID == "10003");
            // The ingredient match carries one link, whose AllergenMatch is ingredient 3002
            // itself.
            Assert.Equal("3002", ((Ingredient)Assert.Single(ingredientHit.GetDrugAllergyLinks()).AllergenMatch).ID.ID);

            // an allergen group reports the drug's own ingredient; a replaced ingredient names its replacement
            Assert.Equal(new[] { "Ibuprofen 200 mg Oral Tablet contains an ingredient, ibuprofen, that matches the patient's reported allergy to NSAIDs." },
                Messages(Scr.DrugAllergyScreen(Profile(new[] { 10003, 10001 }, AllergenGroup.GetInstanceX(2)), false, false)));
            // Ingredient 13010 as an allergen still matches acetaminophen drug 10004, and the
            // message names the replacing ingredient.
            Assert.Equal(new[] { "Acetaminophen 500 mg Oral Tablet contains an ingredient that matches the patient's reported allergy to paracetamol, which has been replaced by acetaminophen." },
                Messages(Scr.DrugAllergyScreen(Profile(new[] { 10004 }, Ingredient.GetInstanceX(13010)), false, false)));

            // the ids of groups 21 and 2 share a prefix: each group keeps its own result
            Assert.Equal(new[] {
                "Aspirin 81 mg Oral Tablet contains Antiplatelet Agents, which belongs to the allergen group of the patient's reported allergy to Antiplatelet Agents.",
                "Aspirin 81 mg Oral Tablet contains NSAIDs, which belongs to the allergen group of the patient's reported allergy to NSAIDs." },
                Messages(Scr.DrugAllergyScreen(Profile(new[] { 10006 }, AllergenGroup.GetInstanceX(21), AllergenGroup.GetInstanceX(2)), false, false)));
        }

        [Fact]
        public void DrugAllergensAreExpandedToTheirIngredients()
        {
            GALRITIXProfile profile = Profile(new[] { 10003, 10006 });
            // A drug name becomes an allergen. Reaction and ReactionSeverity are set before it is
            // added and appear in the text as "severe hives".
            ScreenAllergen ibuprex = DrugName.GetInstanceX(2102).ToScreenAllergen();
            ibuprex.Reaction = "hives";
            ibuprex.ReactionSeverity = "severe";
            profile.AddAllergen(ibuprex);
            DrugAllergyScreenResult[] results = Scr.DrugAllergyScreen(profile, false, false);
            Assert.Equal(new[] {
                "Aspirin 81 mg Oral Tablet contains NSAIDs, which belongs to the allergen group of the patient's reported allergy to Ibuprex in which severe hives was experienced.",
                "Ibuprofen 200 mg Oral Tablet contains an ingredient, ibuprofen, that matches the patient's reported allergy to Ibuprex in which severe hives was experienced." }, Messages(results));
            // Assert.Same checks that each result returns the very allergen instance that was
            // added, not a copy.
            Assert.All(results, r => Assert.Same(ibuprex, r.GetAllergen()));
        }

        [Fact]
        public void InactiveIngredientsNotReviewedAndProspectiveOnly()
        {
            // lactose is an inactive ingredient of lisinopril: a hit only with inactive screening
            GALRITIXProfile profile = Profile(new[] { 10001, 10003, 10006 }, Ingredient.GetInstanceX(13001));
            Assert.Empty(Scr.DrugAllergyScreen(profile, false, false));
            DrugAllergyScreenResult[] results = Scr.DrugAllergyScreen(profile, false, true);
            // ibuprofen has no researched product, aspirin no inactive-ingredient data at all
            Assert.Equal(new[] {
                "Lisinopril 10 mg Oral Tablet contains an ingredient that matches the patient's reported allergy to lactose monohydrate.",
                "The inactive ingredients of this drug have not been reviewed for allergens.",
                "The inactive ingredients of this drug have not been reviewed for allergens." }, Messages(results));
            // Results without an allergen are the "not reviewed" notices, one each for ibuprofen
            // 10003 and aspirin 10006.
            Assert.Equal(new[] { "10003", "10006" }, results.Where(r => r.GetAllergen() == null).Select(r => r.GetDrugs()[0].ID.ID).OrderBy(s => s).ToArray());

            // a drug already taken and an allergen already known give no hit in prospective-only mode
            GALRITIXProfile known = new GALRITIXProfile();
            // ToScreenDrug(false) and ToScreenAllergen(false) mark both as already known. The
            // single hit in full mode disappears when the prospective-only flag is true.
            known.AddDrug(DispensableDrug.GetInstanceX(10003).ToScreenDrug(false));
            known.AddAllergen(Ingredient.GetInstanceX(3002).ToScreenAllergen(false));
            Assert.Single(Scr.DrugAllergyScreen(known, false, false));
            Assert.Empty(Scr.DrugAllergyScreen(known, true, false));
            // A profile with no allergens gives no results at all.
            Assert.Empty(Scr.DrugAllergyScreen(Profile(new[] { 10003 }), false, false));
        }
    }
}
