/*
 * Loads drug concepts by ID and follows them to their clinical records, then checks the records'
 * fields, links and custom per-category values. A getter called with a severity code returns only
 * the records at or above that level. An empty result means the concept has no record of that
 * kind. Expected ID lists are sorted ordinally before comparing, so the tests do not depend on the
 * order in which records are returned.
 */
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
using BrimeDex.DIF4.Screening;
using Xunit;

namespace BrimeDex.DIF4.Tests
{
    /// <summary>
    /// Clinical-module records of one drug (galritix_clinical_link and the record tables:
    /// interactions 1001-1003 with partners 30999-30997, food 2001-2003, duplicate-therapy classes
    /// 3001-3003, geriatric 4001-4002, lactation 5001-5002, pediatric 6001-6002, pregnancy 7001-7002).
    /// </summary>
    [Collection("db")]
    public class ClinicalRecordTests
    {
        /// <summary>
        /// Sorts with ordinal comparison so that the expected arrays match whatever order the
        /// records come in, under any culture.
        /// </summary>
        private static string[] Ids(IEnumerable<IUnivIDObject> items)
        {
            return items.Select(i => i.ID.ToString()).OrderBy(s => s, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void DrugRecordsComeFromItsClinicalIdsWithTheirSeverityFilters()
        {
            DispensableDrug lisinopril = DispensableDrug.GetInstanceX(10001);
            // The expected list holds no geriatric or pediatric entry, which matches the two empty
            // precaution lists checked next.
            Assert.Equal(new[] { "GALRITIX.DFIM+2003", "GALRITIX.DPT+3001", "GALRITIX.LACT+5001", "GALRITIX.PEMONO+7001", "GALRITIX.PREG+7001" },
                lisinopril.GetClinicalIds().Cast<UnivID>().Select(i => i.ToString()).OrderBy(s => s, StringComparer.Ordinal).ToArray());
            Assert.Equal("ACE Inhibitors", lisinopril.GetDuplicateTherapyClasses().Single().ToString());
            Assert.Empty(lisinopril.GetPrecautionsGeriatric());
            Assert.Empty(lisinopril.GetPrecautionsPediatric());

            DrugFoodRecord food = lisinopril.GetDrugFoodInteractions().Single();
            Assert.Equal("Potassium-containing salt substitutes", food.Interactor.ToString());
            Assert.Equal("Potassium levels may rise.", food.ClinicalResult.ToString());
            Assert.Equal("Avoid salt substitutes.", food.AdviceMessage.ToString());
            // The record is MoreSignificant, so the test expects the Significant filter to keep it
            // and the MostSignificant filter to drop it. The filter works as a floor.
            Assert.Equal(DrugFoodSignificanceCode.MoreSignificant, food.SignificanceCode);
            Assert.Single(lisinopril.GetDrugFoodInteractions(DrugFoodSignificanceCode.Significant));
            Assert.Empty(lisinopril.GetDrugFoodInteractions(DrugFoodSignificanceCode.MostSignificant));
            // One food record is shared by several dispensable drugs, so asking the record for its
            // drugs returns 10002 and 10101 as well as lisinopril itself.
            Assert.Equal(new[] { "GALRITIX.DISPDRUG+10001", "GALRITIX.DISPDRUG+10002", "GALRITIX.DISPDRUG+10101" }, Ids(food.GetDrugs(DispensableDrug.UnividType)));

            LactationRecord lactation = lisinopril.GetPrecautionsLactation().Single();
            Assert.Equal(LactationSeverityCode.Precaution, lactation.SeverityLevelCode);
            Assert.Equal("Excretion in breast milk unknown", lactation.ExcretionEffectCode.ToString());
            Assert.Equal("No data on excretion in breast milk.", lactation.Narrative.ToString());
            // The same floor rule applies to lactation: the Precaution record passes NoKnownRisk
            // but not AbsoluteContraindication.
            Assert.Single(lisinopril.GetPrecautionsLactation(LactationSeverityCode.NoKnownRisk));
            Assert.Empty(lisinopril.GetPrecautionsLactation(LactationSeverityCode.AbsoluteContraindication));
            Assert.Equal("Absolute contraindication: do not use while breastfeeding.", LactationSeverityCode.AbsoluteContraindication.GetFullDescription().ToString());

            PregnancyRecord pregnancy = lisinopril.GetPrecautionsPregnancy(PregnancySeverityCode.Contraindicated).Single();
            Assert.True(pregnancy.HasBoxedWarning);
            Assert.Equal("Contraindicated: the risk to the fetus outweighs any benefit.", pregnancy.SeverityLevelCode.GetFullDescription().ToString());
            PregnancyMonograph mono = pregnancy.Monographs.Single();
            Assert.Equal(801, mono.MonographID);
            // The expected text is built with Environment.NewLine, so it matches the monograph's
            // line break on any platform.
            Assert.Equal("Drugs acting on the renin-angiotensin system can injure the developing fetus." + Environment.NewLine + "Stop as soon as pregnancy is detected.", mono.GetMonographText());
            // Index 1 is the second section, so this relies on sections coming back in a stable
            // order.
            Assert.Equal("Clinical considerations", mono.GetSections()[1].PregnancyMonographSectionCode.ToString());
            Assert.Equal(new[] { "Journal article", "Product labeling" }, pregnancy.References.Select(r => r.ReferenceTypeCode.ToString()).ToArray());
            Assert.Equal("10000001", pregnancy.References[0].PubMedID);
            Assert.Equal("Avoid use from 30 weeks of gestation.", PregnancyMonograph.GetInstanceX(802).GetMonographText());
            // An unknown monograph ID gives null here, where GetInstanceX would throw.
            Assert.Null(PregnancyMonograph.GetInstance(899));

            DispensableDrug ibuprofen = DispensableDrug.GetInstanceX(10003);
            Assert.Empty(ibuprofen.GetPrecautionsPregnancy(PregnancySeverityCode.Contraindicated));
            GeriatricRecord geriatric = ibuprofen.GetPrecautionsGeriatric(GeriatricSeverityCode.Precaution).Single();
            Assert.Equal("Nonsteroidal anti-inflammatory agents", geriatric.ToString());
            // The list flags are compared through CodeValue, the raw "Y"/"N" text, not their
            // descriptions.
            Assert.Equal(new[] { "Y", "N", "Y" }, new[] { geriatric.BeersListCode.CodeValue, geriatric.HedisListCode.CodeValue, geriatric.StoppListCode.CodeValue });
            Assert.Equal("Affects the renal system", geriatric.SystemRenalCode.ToString());
            Assert.Empty(ibuprofen.GetPrecautionsGeriatric(GeriatricSeverityCode.Contraindication));
            PediatricRecord pediatric = ibuprofen.GetPrecautionsPediatric().Single();
            // The pediatric age range is given in days: this record covers 0 to 180 days.
            Assert.Equal(new[] { 0, 180 }, new[] { pediatric.AgeRange.AgeLowInDays, pediatric.AgeRange.AgeHighInDays });
            Assert.Equal(PediatricSeverityCode.Precaution, pediatric.SeverityLevelCode);
            Assert.Empty(ibuprofen.GetPrecautionsPediatric(PediatricSeverityCode.SeverePrecaution));
        }

        [Fact]
        public void DrugDrugLinksLeadToTheInteractionItsPartnerAndCustomValues()
        {
            DrugDrugLink link = DispensableDrug.GetInstanceX(10001).GetDrugDrugLinks().Single();
            Assert.False(link.IsInactiveIngredientLink);
            // The link's Drug is the dispensable drug the link was read from.
            Assert.Equal("GALRITIX.DISPDRUG+10001", link.Drug.ID.ToString());
            DrugDrugRecord record = link.InteractionRecord;
            Assert.Equal("ACE Inhibitors/NSAIDs", record.ToString());
            Assert.Equal(DrugDrugSeverityCode.Moderate, record.SeverityLevelCode);
            Assert.Equal("E-101", record.EDIPageReference);
            Assert.Equal("Decreased effect of the object drug", record.ClinicalEffectCode1.ToString());
            Assert.Equal(new[] { "Y", "N" }, new[] { record.DocHumanTrial.CodeValue, record.DocAnimalStudy.CodeValue });
            Assert.Equal(new[] { "GALRITIX.DISPGEN+7001", "GALRITIX.DISPGEN+7002" }, Ids(record.GetDrugs(DispensableGeneric.UnividType)));
            // A null concept type matches no drug and gives an empty array.
            Assert.Empty(record.GetDrugs(null));

            DrugDrugRecord partner = record.GetInteractingRecord();
            Assert.Equal(30999, partner.ID.IDAsInt);
            Assert.Equal("NSAIDs/ACE Inhibitors", partner.Description.ToString());
            // The partner record 30999 has no interacting record of its own, so following the link
            // a second time does not lead back to 1001.
            Assert.Null(partner.GetInteractingRecord());

            // Under category "CLINIC" the custom severity raises this Moderate record to Severe.
            Assert.Equal(DrugDrugSeverityCode.Severe, record.GetCustomSeverity("CLINIC").Single().GetSeverityLevelInstanceX());
            // Without a category, every custom severity of the record is returned, here CLINIC and
            // then WARD.
            Assert.Equal(new[] { "CLINIC", "WARD" }, record.GetCustomSeverity().Select(c => c.Category).ToArray());
            DrugDrugCustomDrugPairCategory pair = record.GetCustomDrugPairCategory("CLINIC").Single();
            Assert.Equal(new[] { "GALRITIX.DISPDRUG+10001", "GALRITIX.DISPDRUG+10003" }, new[] { pair.GetDrug1InstanceX().ID.ToString(), pair.GetDrug2InstanceX().ID.ToString() });
            Assert.Empty(record.GetCustomDrugPairCategory("NONE"));

            // Both expected descriptions keep a trailing space, so the comparison is exact.
            Assert.Equal("Moderate interaction: assess the risk and act as needed. ", DrugDrugSeverityCode.Moderate.GetFullDescription().ToString());
            Assert.Equal("Taking these medicines together may harm you. Ask your doctor first. ", DrugDrugSeverityCode.Severe.GetFullConsumerDescription().ToString());

            // A packaged drug takes its active links from its dispensable generic, its inactive ones from itself.
            PackagedDrug zestrilo = PackagedDrug.GetInstanceX("00002000130");
            Assert.Equal(1001, zestrilo.GetDrugDrugLinks().Single().InteractionRecord.ID.IDAsInt);
            DrugDrugLink inactive = zestrilo.GetDrugDrugInactiveLinks().Single();
            Assert.True(inactive.IsInactiveIngredientLink);
            Assert.Equal(30997, inactive.InteractionRecord.GetInteractingRecord().ID.IDAsInt);
            // Lisinopril 10001 has no inactive-ingredient links.
            Assert.Empty(DispensableDrug.GetInstanceX(10001).GetDrugDrugInactiveLinks());

            Assert.Null(DrugDrugRecord.GetInstance(9999));
            // The two lookups differ on an unknown ID: GetInstance returns null, while
            // GetInstanceX throws IDNotFoundException.
            Assert.Throws<IDNotFoundException>(() => DrugDrugRecord.GetInstanceX(9999));
        }

        [Fact]
        public void DuplicateTherapyClassesListTheirDrugsAndCustomAllowances()
        {
            // GetAll returns a fourth class besides the sample classes 3001 to 3003. The IDs are
            // sorted so that return order does not matter.
            Assert.Equal(new[] { 3001, 3002, 3003, 99999999 }, DuplicateTherapyClass.GetAll().Select(c => c.ID.IDAsInt).OrderBy(i => i).ToArray());
            Assert.Equal("Not applicable", DuplicateTherapyClass.NotApplicableClass.ToString());

            DuplicateTherapyClass ace = DuplicateTherapyClass.GetInstanceX(3001);
            // The base allowance of 0 means any second drug of the class counts as a duplicate.
            // The CLINIC custom allowance below raises it to 1.
            Assert.Equal(0, ace.DuplicateAllowance);
            // Packaged drugs are found through the class's dispensable generics.
            Assert.Equal(new[] { "GALRITIX.PACKDRUG+00001000110", "GALRITIX.PACKDRUG+00001000210", "GALRITIX.PACKDRUG+00002000130" }, Ids(ace.GetDrugs(PackagedDrug.UnividType)));
            Assert.Equal(new[] { "GALRITIX.DISPDRUG+10001", "GALRITIX.DISPDRUG+10002", "GALRITIX.DISPDRUG+10101" }, Ids(ace.GetDrugs(DispensableDrug.UnividType)));
            Assert.Equal(1, ace.GetCustomDuplicateAllowance("CLINIC").DuplicateAllowance);
            // Category names are matched by case: "clinic" finds nothing and returns null, not an
            // empty value.
            Assert.Null(ace.GetCustomDuplicateAllowance("clinic"));
            Assert.Empty(DuplicateTherapyClass.GetInstanceX(3002).GetCustomDuplicateAllowance());
        }

        [Fact]
        public void OtherConceptLevelsAndDrugsWithoutRecords()
        {
            // A packaged drug reads the clinical ids of its dispensable drug; routed concepts have their own.
            Assert.Equal(DispensableDrug.GetInstanceX(10001).GetClinicalIds().Count, PackagedDrug.GetInstanceX("00001000110").GetClinicalIds().Count);
            Assert.Equal("Alcohol", RoutedGeneric.GetInstanceX(5003).GetDrugFoodInteractions(DrugFoodSignificanceCode.MostSignificant).Single().ToString());
            Assert.Equal("Oxycodone", DispensableGeneric.GetInstanceX(7007).GetPrecautionsGeriatric(GeriatricSeverityCode.Contraindication).Single().ToString());

            RoutedGeneric lisinoprilOral = RoutedGeneric.GetInstanceX(5001);
            // Routed generic 5001 has no clinical IDs of its own, and every record getter on it
            // comes back empty.
            Assert.Empty(lisinoprilOral.GetClinicalIds());
            Assert.Empty(lisinoprilOral.GetDrugFoodInteractions());
            Assert.Empty(lisinoprilOral.GetDuplicateTherapyClasses());
        }
    }
}
