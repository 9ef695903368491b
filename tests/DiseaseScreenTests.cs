/*
 * Runs the drug-disease and side-effect screens over profiles built from dispensable generics and
 * medical conditions. Conditions enter by DXID, SNOMED or ICD-10-CM code. Each test reduces the
 * results to "drug|condition|code" keys and checks them in returned order, along with messages and
 * matched conditions. The cases covered are hits through related conditions, replaced conditions,
 * external codes, and proxy conditions implied by another profile drug's indication.
 */
using BrimeDex.DIF4.Core;
using BrimeDex.DIF4.Screening;
using Xunit;

namespace BrimeDex.DIF4.Tests
{
    /// <summary>
    /// Drug-disease and side-effect screening of dispensable generics 7001 (lisinopril),
    /// 7003 (ibuprofen), 7005 (acetaminophen) and 7008 (aspirin) against the sample conditions.
    /// </summary>
    [Collection("db")]
    public class DiseaseScreenTests
    {
        /// <summary>
        /// Drugs are added before conditions, each in the order given. Later assertions index into
        /// results and into profile.Conditions, so that order matters.
        /// </summary>
        private static GALRITIXProfile Profile(int[] gcns, params MedicalCondition[] conditions)
        {
            GALRITIXProfile profile = new GALRITIXProfile();
            foreach (int gcn in gcns)
            {
                profile.AddDrug(DispensableGeneric.GetInstanceX(gcn).ToScreenDrug());
            }
            foreach (MedicalCondition condition in conditions)
            {
                profile.AddCondition(condition.ToScreenCondition());
            }
            return profile;
        }

        /// <summary>
        /// Loads a condition by its DXID code.
        /// </summary>
        private static MedicalCondition Dx(string id)
        {
            return MedicalCondition.GetInstanceX(id, MedicalConditionIDType.DXID);
        }

        [Fact]
        public void DrugDiseaseScreenFindsRelatedReplacedAndExternalConditionsAndFiltersBySeverity()
        {
            GALRITIXProfile profile = Profile(new[] { 7003, 7008, 7005 },
                MedicalCondition.GetInstanceX("38341003", MedicalConditionIDType.SNOMED), Dx("15003"), Dx("15010"));

            // The second argument false means all drugs are screened, not only prospective ones.
            DrugDiseaseScreenResult[] results = Screening.Screening.DrugDiseaseScreen(profile, false);
            // The SNOMED condition was added first, yet its hit comes last, so the expected order
            // is not the profile's condition order.
            Assert.Equal(new[] { "7003|15003|3", "7003|15010|1", "7008|15010|2", "7003|38341003|3" },
                results.Select(r => r.GetDrugs()[0].ID.ID + "|" + r.ScreenCondition.ID.ID + "|" + r.GetDrugDiseaseContraindicationRecord().SeverityLevelCode.CodeValue).ToArray());
            Assert.Equal("ibuprofen 200 mg oral tablet should be used with caution in patients with Hypertension, which is related to the patient's condition Renal Hypertension.",
                results[0].ScreenMessage.ToString());
            Assert.Equal("ibuprofen 200 mg oral tablet is contraindicated in patients with Gastric Ulcer (Retired Code) (Peptic Ulcer Disease).", results[1].ScreenMessage.ToString());
            // The result is kept under the profile's condition 15010, but its matched condition is
            // 15005, which replaces it.
            Assert.Equal(15005, results[1].GetMedicalCondition().ID.IDAsInt);
            Assert.DoesNotContain(results, r => r.IsProxyBasedResult);

            // Severity works as a floor where a lower code is more severe. Contraindication keeps
            // only code 1 (7003 with 15010). SevereWarning keeps codes 1 and 2 (adding 7008 with
            // 15010) and drops the two code-3 hits.
            Assert.Equal(new[] { "7003|15010" }, Screening.Screening.DrugDiseaseScreen(profile, false, DrugDiseaseSeverityCode.Contraindication)
                .Select(r => r.GetDrugs()[0].ID.ID + "|" + r.ScreenCondition.ID.ID).ToArray());
            Assert.Equal(new[] { "7003|15010", "7008|15010" }, Screening.Screening.DrugDiseaseScreen(profile, false, DrugDiseaseSeverityCode.SevereWarning)
                .Select(r => r.GetDrugs()[0].ID.ID + "|" + r.ScreenCondition.ID.ID).ToArray());
            // No drug here was added as prospective, so keeping only prospective drugs leaves
            // nothing.
            Assert.Empty(Screening.Screening.DrugDiseaseScreen(profile, true));
        }

        [Fact]
        public void DrugDiseaseProxyPassLinksAContraindicationToAnotherDrugsIndication()
        {
            GALRITIXProfile profile = Profile(new[] { 7001, 7003 });
            // The profile has no conditions, and the proxy pass is off by default, so there are no
            // results.
            Assert.Empty(Screening.Screening.DrugDiseaseScreen(profile, false));

            // With the Certain predictor level, ibuprofen's contraindication is matched to the
            // hypertension that lisinopril is indicated for. That result is marked as proxy-based.
            DrugDiseaseScreenResult proxy = Screening.Screening.DrugDiseaseScreen(profile, false, null, IndicationProxyPredictorCode.Certain).Single();
            Assert.True(proxy.IsProxyBasedResult);
            Assert.Equal("GALRITIX.DISPGEN+7003", proxy.GetDrugs()[0].ID.ToString());
            Assert.Equal("GALRITIX.DISPGEN+7001", proxy.ProxyDrug.ID.ToString());
            Assert.Equal("Hypertension", proxy.ProxyCondition.Description.ToString());
            Assert.EndsWith("in patients with Hypertension, a condition indicated by lisinopril 10 mg oral tablet.", proxy.ScreenMessage.ToString());

            Assert.Empty(Screening.Screening.DrugDiseaseScreen(profile, false, DrugDiseaseSeverityCode.SevereWarning, IndicationProxyPredictorCode.Uncertain));
        }

        [Fact]
        public void SideEffectScreenMatchesDxidAndExternalConditionsWithSeverityAndFrequencyFilters()
        {
            GALRITIXProfile profile = Profile(new[] { 7001, 7003 },
                Dx("15008"), Dx("15006"), MedicalCondition.GetInstanceX("49727002", MedicalConditionIDType.SNOMED));

            SideEffectScreenResult[] results = Screening.Screening.SideEffectScreen(profile, false);
            // The keys use the side-effect record's ConditionId. The SNOMED condition matches
            // lisinopril through its external code.
            Assert.Equal(new[] { "7003|15006", "7001|15008", "7001|49727002" },
                results.Select(r => r.GetDrugs()[0].ID.ID + "|" + r.GetSideEffectRecord().ConditionId).ToArray());
            Assert.Contains("may cause Gastrointestinal Hemorrhage", results[0].ScreenMessage.ToString());

            // Only ibuprofen's code-1 record meets the Severe floor, while LessSevere keeps all
            // three.
            Assert.Equal(new[] { "7003|1" }, Screening.Screening.SideEffectScreen(profile, false, SideEffectSeverityCode.Severe)
                .Select(r => r.GetDrugs()[0].ID.ID + "|" + r.GetSideEffectRecord().SeverityLevelCode.CodeValue).ToArray());
            Assert.Equal(3, Screening.Screening.SideEffectScreen(profile, false, SideEffectSeverityCode.LessSevere).Length);
            // The frequency floor MoreFrequent keeps the two lisinopril hits, while LessFrequent
            // keeps all three.
            Assert.Equal(new[] { "15008", "49727002" }, Screening.Screening.SideEffectScreen(profile, false, null, SideEffectFrequencyCode.MoreFrequent)
                .Select(r => r.GetSideEffectRecord().ConditionId).ToArray());
            Assert.Equal(3, Screening.Screening.SideEffectScreen(profile, false, null, SideEffectFrequencyCode.LessFrequent).Length);
            // Acetaminophen 7005 has no side-effect record for 15008, so the result is empty.
            Assert.Empty(Screening.Screening.SideEffectScreen(Profile(new[] { 7005 }, Dx("15008")), false));
        }

        [Fact]
        public void HitsOnReplacementsOfSeveralConditionsAndIcd10ConditionsKeepTheProfileCondition()
        {
            // 21001 is replaced by 21002 and by 21003 (itself replaced by 21004); 15010 by 15005.
            ScreenDrug ibuprex = PackagedDrug.GetInstanceX("00002000260").ToScreenDrug();
            GALRITIXProfile profile = Profile(new[] { 7001 }, Dx("21001"), Dx("15010"), MedicalCondition.GetInstanceX("K92.2", MedicalConditionIDType.ICD10CM));
            profile.AddDrug(ibuprex);

            // Packaged Ibuprex has direct hits, so it gets no proxy alert for lisinopril's hypertension.
            DrugDiseaseScreenResult[] results = Screening.Screening.DrugDiseaseScreen(profile, false, null, IndicationProxyPredictorCode.Certain);
            // Each hit keeps the profile's condition ID but reports the matched condition's
            // description. Condition 21001 yields one hit even though it has two replacements.
            Assert.Equal(new[] { "00002000260|15010|Peptic Ulcer Disease", "00002000260|21001|Gastritis" },
                results.Select(r => r.GetDrugs()[0].ID.ID + "|" + r.ScreenCondition.ID.ID + "|" + r.GetMedicalCondition().Description).ToArray());
            GALRITIXProfile external = Profile(new[] { 7001 }, MedicalCondition.GetInstanceX("K25", MedicalConditionIDType.ICD10CM));
            external.AddDrug(ibuprex);
            // An ICD-10-CM profile condition is still reported under its own external code, K25.
            Assert.Equal("K25", Screening.Screening.DrugDiseaseScreen(external, false, null, IndicationProxyPredictorCode.Certain).Single().ScreenCondition.ID.ID);

            SideEffectScreenResult[] sideEffects = Screening.Screening.SideEffectScreen(profile, false);
            // The side effect is recorded against replacement 21002, yet the result belongs to the
            // profile's DXID condition.
            Assert.Equal(new[] { "21002", "K92.2" }, sideEffects.Select(r => r.GetSideEffectRecord().ConditionId).ToArray());
            // Assert.Same checks object identity: the result holds the profile's own
            // ScreenCondition instance, not a copy.
            Assert.Same(profile.Conditions[0], sideEffects[0].ScreenCondition);
        }
    }
}
