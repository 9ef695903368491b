using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
using BrimeDex.DIF4.Screening;
using Xunit;
using Scr = BrimeDex.DIF4.Screening.Screening;

namespace BrimeDex.DIF4.Tests
{
    /// <summary>
    /// Screens on profiles that hold one drug twice, custom inclusions for one drug and custom categories
    /// (see InteractionScreenTests for the sample records).
    /// </summary>
    [Collection("db")]
    public class ScreeningProfileTests
    {
        private static ScreenDrug Drug(int medid, bool prospective = false)
        {
            return DispensableDrug.GetInstanceX(medid).ToScreenDrug(prospective);
        }

        private static GALRITIXProfile Profile(params ScreenDrug[] drugs)
        {
            GALRITIXProfile profile = new GALRITIXProfile { Age = new PatientAge(60, true) };
            profile.AddDrug(drugs);
            return profile;
        }

        [Fact]
        public void PrecautionResultsListEveryDrugOfTheRecordAndCustomInclusionsOnlyTheirDrug()
        {
            // Zestrilo twice with lisinopril, Ibuprex twice with ibuprofen: each pair shares its records.
            GALRITIXProfile profile = Profile(Drug(10101), Drug(10101), Drug(10001), Drug(10102), Drug(10102), Drug(10003));
            IScreenResult[] results = Scr.DrugFoodScreen(profile, false).Cast<IScreenResult>().Concat(Scr.GeriatricScreen(profile, false))
                .Concat(Scr.LactationScreen(profile, false)).Concat(Scr.PregnancyScreen(profile, false)).Concat(Scr.PediatricScreen(profile, false)).ToArray();
            Assert.Equal(7, results.Length);
            Assert.All(results, r => Assert.Equal(3, r.GetDrugs().Length));

            // CLINIC adds the lisinopril lactation record to aspirin only.
            LactationScreenResult lactation = Scr.LactationScreen(Profile(Drug(10006), Drug(10003)), false, null, new CustomExclusionInclusionCategories(null, null, "CLINIC")).Single();
            Assert.Equal("GALRITIX.DISPDRUG+10006", lactation.GetDrugs().Single().ID.ToString());
        }

        [Fact]
        public void AProfiledAndProposedDrugAOneWayInteractionAndNoCategoryDoNotFailTheScreens()
        {
            // Ibuprofen profiled and proposed; a new allergy to ibuprofen and a known one to salicylates.
            GALRITIXProfile allergic = Profile(Drug(10003), Drug(10003, true));
            allergic.AddAllergen(Ingredient.GetInstanceX(3002).ToScreenAllergen(true));
            allergic.AddAllergen(AllergenGroup.GetInstanceX(4).ToScreenAllergen(false));
            Assert.Equal(2, Scr.DrugAllergyScreen(allergic, true, false).Length);

            // Acetaminophen IV links the interaction 10999, which has no reverse record.
            DrugDrugScreenResult ace = Assert.Single(Scr.DrugDrugScreen(Profile(Drug(10005), Drug(10001), Drug(10003)), false));
            Assert.Equal(1001, ace.GetDrugDrugInteraction().ID.IDAsInt);
            Assert.Null(DrugDrugRecord.GetInstanceX(10999).GetInteractingRecord());

            // Without a category every custom row of the interaction comes back.
            Assert.Equal(new[] { "CLINIC", "WARD" }, ace.GetCustomSeverity().Select(c => c.Category).ToArray());
            Assert.Equal(new[] { "CLINIC", "WARD" }, ace.GetCustomDrugPairCategory().Select(c => c.Category).ToArray());
            Assert.Equal(new[] { "CLINIC", "WARD" }, ace.GetDrugDrugInteraction().GetCustomSeverity().Select(c => c.Category).ToArray());
            Assert.Equal(new[] { "CLINIC", "WARD" }, ace.GetDrugDrugInteraction().GetCustomDrugPairCategory().Select(c => c.Category).ToArray());
        }
    }
}
