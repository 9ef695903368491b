/*
 * Checks condition lookup, condition search, hierarchy navigation and the links between conditions
 * and drugs, all against the data in the shared database. Each fact loads objects by ID, mostly
 * through Dx, and compares projected ID strings, so the expected arrays also fix the order in
 * which the API returns results. Some facts change one filter object between calls, so their
 * assertions must stay in order. The "db" collection keeps xUnit from running this class in
 * parallel with other classes of that collection.
 */
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
using BrimeDex.DIF4.Screening;
using Xunit;

namespace BrimeDex.DIF4.Tests
{
    /// <summary>
    /// Medical conditions (DXID 4892, 15001-15012; ICD-10-CM, ICD-9 and SNOMED conditions),
    /// the drugs linked to them and the clinical facts of one drug.
    /// </summary>
    [Collection("db")]
    public class ConditionTests
    {
        /// <summary>
        /// Uses the throwing GetInstanceX with the DXID type. A fact that names a missing DXID
        /// therefore stops at once with IDNotFoundException, as asserted for 15999, instead of
        /// passing a null along.
        /// </summary>
        private static MedicalCondition Dx(int dxid)
        {
            return MedicalCondition.GetInstanceX(dxid.ToString(), MedicalConditionIDType.DXID);
        }

        /// <summary>
        /// Reduces each condition to its bare ID text, such as "15002" or "I15.0", without the type
        /// tag that ID.ToString adds. The returned order is kept, so the comparisons also check
        /// ordering.
        /// </summary>
        private static string[] Ids(IEnumerable<MedicalCondition> conditions)
        {
            return conditions.Select(c => c.ID.ID).ToArray();
        }

        [Fact]
        public void ConditionLoadsByEachIdTypeAndUnknownIdsFail()
        {
            MedicalCondition htn = Dx(15002);
            // The full ID text puts a type tag before the ID. The DXID form here and the ICD-10-CM
            // form below differ in that tag.
            Assert.Equal("GALRITIX.MEDCON+07-15002", htn.ID.ToString());
            Assert.Equal("Hypertension", htn.ToString());
            Assert.Equal("HYPERTENSION", htn.AbbreviatedDescription.ToString());
            Assert.Equal(MedicalConditionDurationCode.Chronic, htn.MedicalConditionDurationCode);
            // The flags are grouped with && and ||, so each assertion covers several flags and a
            // failure does not say which one broke.
            Assert.True(htn.HasChildren && htn.HasDrugsToTreat && htn.HasDrugsToAvoid && htn.IsClinicallyLinked);
            Assert.False(htn.IsTopLevelCondition || htn.HasDrugsThatCause || htn.IsReplaced);
            Assert.Equal("All Common Indications", MedicalCondition.AllCommonIndications.ToString());

            // An FDBDX ID resolves to a condition that is equal to the one loaded by DXID, so
            // equality holds across the two ID types.
            Assert.Equal(htn, MedicalCondition.GetInstance("F15002", MedicalConditionIDType.FDBDX));

            // The lower-case "i15.0" still loads, and the stored ID comes back upper-case, so
            // ICD-10-CM lookup ignores case.
            MedicalCondition renovascular = MedicalCondition.GetInstanceX("i15.0", MedicalConditionIDType.ICD10CM);
            Assert.Equal("GALRITIX.MEDCON+05-I15.0", renovascular.ID.ToString());
            Assert.Equal("Renovascular hypertension", renovascular.ToString());
            Assert.Equal("20151001", renovascular.ICDFirstDate);
            Assert.True(renovascular.HasDrugsToAvoid && renovascular.IsClinicallyLinked);
            Assert.Equal("Hypertensive disorder", MedicalCondition.GetInstance("38341003", MedicalConditionIDType.SNOMED).ToString());

            // GetInstance answers an unknown ID of either type with null. GetInstanceX turns the
            // same DXID miss into IDNotFoundException.
            Assert.Null(MedicalCondition.GetInstance("15999", MedicalConditionIDType.DXID));
            Assert.Null(MedicalCondition.GetInstance("Z99", MedicalConditionIDType.ICD10CM));
            Assert.Throws<IDNotFoundException>(() => MedicalCondition.GetInstanceX("15999", MedicalConditionIDType.DXID));
        }

        [Fact]
        public void SearchFindsByTextSynonymPhoneticKeyAndVocabulary()
        {
            // The default search for "hyper" returns only 15002, while the exhaustive search for
            // "hypertension" below also returns 15003.
            Assert.Equal(new[] { "15002" }, Ids(Navigation.MedicalConditionSearch("hyper")));
            // With phonetic matching off and no synonym filter, the layman text matches nothing.
            // On the next call IncludeSynonymSearch finds 15002 through its synonym, and that call
            // accepts a null SearchFilter.
            Assert.Empty(Navigation.MedicalConditionSearch("high blood", new SearchFilter { PhoneticSearch = PhoneticSearch.NoPhonetic }));
            MedicalConditionFilter synonyms = new MedicalConditionFilter { IncludeSynonymSearch = true };
            Assert.Equal(new[] { "15002" }, Ids(Navigation.MedicalConditionSearch("high blood", null, synonyms)));
            Assert.Empty(Navigation.MedicalConditionSearch("aches", new SearchFilter { PhoneticSearch = PhoneticSearch.NoPhonetic }, synonyms));
            // Changes the shared filter, so every later call in this fact searches abbreviation
            // synonyms only. "HTN" is one for 15002; "stomach" finds nothing.
            synonyms.MedicalConditionSynonymType = MedicalConditionSynonymType.Abbreviation;
            Assert.Equal(new[] { "15002" }, Ids(Navigation.MedicalConditionSearch("HTN", null, synonyms)));
            Assert.Empty(Navigation.MedicalConditionSearch("stomach", new SearchFilter { PhoneticSearch = PhoneticSearch.NoPhonetic }, synonyms));

            Assert.Equal(new[] { "15011" }, Ids(Navigation.MedicalConditionSearch("Fevur", new SearchFilter { PhoneticSearch = PhoneticSearch.PhoneticOnly })));
            SearchFilter exhaustive = new SearchFilter { SearchMethod = SearchMethod.Exhaustive };
            Assert.Equal(new[] { "15002", "15003" }, Ids(Navigation.MedicalConditionSearch("hypertension", exhaustive)));
            // ParentOnly drops 15003, whose parent is 15002, and leaves 15002.
            Assert.Equal(new[] { "15002" }, Ids(Navigation.MedicalConditionSearch("hypertension", exhaustive, new MedicalConditionFilter { ParentOnly = true })));

            MedicalConditionFilter icd10 = new MedicalConditionFilter { MedicalConditionIDType = MedicalConditionIDType.ICD10CM };
            // For ICD-10-CM, the Contains and Exhaustive methods return the same three codes in
            // the same order.
            Assert.Equal(new[] { "I10", "I15", "I15.0" }, Ids(Navigation.MedicalConditionSearch("hypertension", new SearchFilter { SearchMethod = SearchMethod.Contains }, icd10)));
            Assert.Equal(new[] { "I10", "I15", "I15.0" }, Ids(Navigation.MedicalConditionSearch("hypertension", exhaustive, icd10)));
            // The icd10 filter is changed in place from here on; HasDrugsToTreat keeps only I10 of
            // the three codes.
            icd10.HasDrugsToTreat = true;
            Assert.Equal(new[] { "I10" }, Ids(Navigation.MedicalConditionSearch("hypertension", exhaustive, icd10)));
            icd10.IncludeSynonymSearch = true;
            // Adding IncludeSynonymSearch to the ICD-10-CM filter makes a null SearchFilter throw
            // ArgumentNullException, although the DXID synonym search above accepts null.
            Assert.Throws<ArgumentNullException>(() => Navigation.MedicalConditionSearch("hypertension", null, icd10));
        }

        [Fact]
        public void ConditionWalksHierarchySynonymsReplacementsPropertiesHistoryAndCrossReferences()
        {
            MedicalCondition renal = Dx(15003);
            // 15003's parent is 15002 and its top level is 15001, so the chain is 15001 > 15002 >
            // 15003 and the top level is found two steps up. A leaf gives an empty child array and
            // a root gives an empty parent array, not null.
            Assert.Equal(new[] { "15002" }, Ids(renal.GetParents()));
            Assert.Equal(new[] { "15001" }, Ids(renal.GetTopLevelMedicalConditions()));
            Assert.Equal(new[] { "15002" }, Ids(Dx(15001).GetChildren()));
            Assert.Empty(renal.GetChildren());
            Assert.Empty(Dx(15001).GetParents());
            MedicalCondition i15 = MedicalCondition.GetInstance("I15", MedicalConditionIDType.ICD10CM);
            // In the ICD-10-CM tree, I15 is both the only parent and the top level of I15.0, one
            // step up.
            Assert.Equal(new[] { "I15.0" }, Ids(i15.GetChildren()));
            Assert.Equal(new[] { "I15" }, Ids(i15.GetChildren()[0].GetParents()));
            Assert.Equal(new[] { "I15" }, Ids(i15.GetChildren()[0].GetTopLevelMedicalConditions()));

            MedicalConditionSynonym[] synonyms = Dx(15002).GetSynonyms();
            // The unfiltered call returns synonyms of every type. Index 1 is the Layman one, and a
            // type array on 15004 narrows its result to the Layman "Aches".
            Assert.Equal(new[] { "Arterial Hypertension", "High Blood Pressure", "HTN" }, synonyms.Select(x => x.Description.ToString()).ToArray());
            Assert.Equal(MedicalConditionSynonymType.Layman, synonyms[1].MedicalConditionSynonymType);
            Assert.Equal(new[] { "Aches" }, Dx(15004).GetSynonyms(new[] { MedicalConditionSynonymType.Layman }).Select(x => x.Description.ToString()).ToArray());
            Assert.Empty(i15.GetSynonyms());

            // 15010 is both flagged and coded as Replaced and points to 15005. The replacement
            // itself has none, and an ICD-9 code can be replaced as well.
            MedicalCondition old = Dx(15010);
            Assert.True(old.IsReplaced);
            Assert.Equal(MedicalConditionStatusCode.Replaced, old.StatusCode);
            Assert.Equal(new[] { "15005" }, Ids(old.GetReplacementMedicalConditions()));
            Assert.Empty(Dx(15005).GetReplacementMedicalConditions());
            Assert.True(MedicalCondition.GetInstanceX("533.9", MedicalConditionIDType.ICD9DISEASEINJURY).IsReplaced);

            // Property values come back in the asserted order for both a DXID and an ICD-10-CM
            // condition.
            Assert.Equal(new[] { "Cardiovascular", "Confirm with two readings on separate visits." },
                Dx(15002).GetExtendedProperties().Select(x => x.PropertyValue.ToString()).ToArray());
            Assert.Equal(new[] { "Circulatory system" }, MedicalCondition.GetInstance("I10", MedicalConditionIDType.ICD10CM).GetExtendedProperties().Select(x => x.PropertyValue.ToString()).ToArray());

            MedicalConditionBillableHistory[] history = i15.GetMedicalConditionBillableHistory();
            // Each period is joined as first|last. The two I15 periods stay separate across the
            // gap, and the later one has no text after the bar. A DXID condition has no history.
            Assert.Equal(new[] { "20151001|20171231", "20190101|" }, history.Select(h => h.FirstBillableDate + "|" + h.LastBillableDate).ToArray());
            Assert.Empty(Dx(15002).GetMedicalConditionBillableHistory());

            // Without an argument only the active best fit, I10, comes back. Passing true puts the
            // inactive ICD-9 link 401.9 first, with IsCurrentlyActive false and its last active
            // date. I15 has no best fit.
            Assert.Equal(new[] { "I10" }, Dx(15002).GetBestFitExtMedicalCondition().Select(b => b.BestFitExternalMedicalCondition.ID.ID).ToArray());
            MedicalConditionBestFitExternalVocabulary[] withHistory = Dx(15002).GetBestFitExtMedicalCondition(true);
            Assert.Equal(new[] { "401.9|False", "I10|True" }, withHistory.Select(b => b.BestFitExternalMedicalCondition.ID.ID + "|" + b.IsCurrentlyActive).ToArray());
            Assert.Equal("20150930", withHistory[0].LinkLastActiveDate);
            Assert.Empty(i15.GetBestFitExtMedicalCondition());

            // The cross-references map DXID to ICD-10-CM and back (the lower-case "i10" resolves),
            // and FDBDX to DXID. I10 has no SNOMED link and 15002 has no FDBDX link; both give
            // empty arrays.
            Assert.Equal(new[] { "I10" }, Ids(Navigation.MedicalConditionsXRef("15002", MedicalConditionIDType.DXID, MedicalConditionIDType.ICD10CM)));
            Assert.Equal(new[] { "15002" }, Ids(Navigation.MedicalConditionsXRef("i10", MedicalConditionIDType.ICD10CM, MedicalConditionIDType.DXID)));
            Assert.Equal(new[] { "15003" }, Ids(Navigation.MedicalConditionsXRef("F15003", MedicalConditionIDType.FDBDX, MedicalConditionIDType.DXID)));
            Assert.Empty(Navigation.MedicalConditionsXRef("I10", MedicalConditionIDType.ICD10CM, MedicalConditionIDType.SNOMED));
            Assert.Empty(Navigation.MedicalConditionsXRef("15002", MedicalConditionIDType.DXID, MedicalConditionIDType.FDBDX));

            // The screen condition copies the prospective flag and takes the vocabulary ID and
            // type from an ICD-10-CM condition. The DXID condition, converted without an argument,
            // gets an empty VocabID.
            ScreenCondition screen = i15.ToScreenCondition(true);
            Assert.True(screen.Prospective);
            Assert.Equal("I15", screen.VocabID);
            Assert.Equal(MedicalConditionIDType.ICD10CM, screen.ConditionType);
            Assert.Equal("", Dx(15002).ToScreenCondition().VocabID);
        }

        [Fact]
        public void SynonymFilterBestFitAndEmptyPredictorAnswerEachCallOnItsOwn()
        {
            // The type filter applies on every call, whichever call filled the list.
            MedicalCondition htn = Dx(15002);
            MedicalConditionSynonymType[] layman = { MedicalConditionSynonymType.Layman };
            Assert.Equal(new[] { "High Blood Pressure" }, htn.GetSynonyms(layman).Select(x => x.Description.ToString()).ToArray());
            // Between two equal filtered calls, the unfiltered call must still see all three
            // synonyms. Neither call may leave the other's result behind.
            Assert.Equal(3, htn.GetSynonyms().Length);
            Assert.Equal(new[] { "High Blood Pressure" }, htn.GetSynonyms(layman).Select(x => x.Description.ToString()).ToArray());

            // An FDBDX lookup of another condition leaves this DXID condition's best fit alone.
            MedicalCondition.GetInstance("F15003", MedicalConditionIDType.FDBDX);
            Assert.Equal(new[] { "I10" }, htn.GetBestFitExtMedicalCondition().Select(b => b.BestFitExternalMedicalCondition.ID.ID).ToArray());

            // An indication with no proxy predictor has no predictor code.
            Assert.Null(DispensableDrug.GetInstance(10003).GetIndications()[0].PredictorCode);
        }

        [Fact]
        public void DrugsForConditionTreatAvoidCauseAndCustomIndications()
        {
            // Each record is joined as drug|labeled code, so L and U records appear together.
            // NonFDAApproved keeps only 10006, the U record. On the drug side, ApprovedByFDA keeps
            // ibuprofen's L indication.
            IndicationRecord[] treatPain = Dx(15004).GetDrugsToTreat();
            Assert.Equal(new[] { "10003|L", "10004|L", "10006|U", "10102|L", "10103|L", "10104|L" },
                treatPain.Select(r => r.DrugId.ID + "|" + r.LabeledCode.CodeValue).ToArray());
            Assert.Equal(new[] { "10006" }, Dx(15004).GetDrugsToTreat(new List<IndicationLabeledCode> { IndicationLabeledCode.NonFDAApproved }).Select(r => r.DrugId.ID).ToArray());
            // 15012 returns the same six drugs as 15004, and its records carry the Broader
            // navigation code.
            Assert.Equal(new[] { "10003", "10004", "10006", "10102", "10103", "10104" }, Dx(15012).GetDrugsToTreat().Select(r => r.DrugId.ID).ToArray());
            Assert.Equal(MedicalConditionNavigationCode.Broader, Dx(15012).GetDrugsToTreat()[0].HitConditionNavigationCode);
            Assert.Equal(new[] { "10001", "10002", "10101" }, MedicalCondition.GetInstance("I10", MedicalConditionIDType.ICD10CM).GetDrugsToTreat().Select(r => r.DrugId.ID).ToArray());

            // Routed drugs and routed dose-form drugs are compared by integer ID, and the
            // labeled-code filter narrows these lists too.
            Assert.Equal(new[] { 4001, 4101 }, Dx(15002).GetRoutedDrugsToTreat().Select(d => d.ID.IDAsInt).ToArray());
            Assert.Equal(new[] { 4002, 4003, 4102, 4103, 4104 }, Dx(15004).GetRoutedDrugsToTreat(new List<IndicationLabeledCode> { IndicationLabeledCode.ApprovedByFDA }).Select(d => d.ID.IDAsInt).ToArray());
            Assert.Equal(new[] { 8001, 8101 }, MedicalCondition.GetInstance("I10", MedicalConditionIDType.ICD10CM).GetRoutedDoseFormDrugsToTreat().Select(d => d.ID.IDAsInt).ToArray());
            Assert.Equal(new[] { 8005 }, Dx(15004).GetRoutedDoseFormDrugsToTreat(new List<IndicationLabeledCode> { IndicationLabeledCode.NonFDAApproved }).Select(d => d.ID.IDAsInt).ToArray());

            // The Contraindication filter keeps the two level-1 records and drops 10006, which is
            // at level 2. Each record also carries the condition description.
            DrugDiseaseContraindicationRecord[] avoid = Dx(15005).GetDrugsToAvoid();
            Assert.Equal(new[] { "10003|1", "10006|2", "10102|1" }, avoid.Select(r => r.DrugId.ID + "|" + r.SeverityLevelCode.CodeValue).ToArray());
            Assert.Equal(new[] { "10003", "10102" }, Dx(15005).GetDrugsToAvoid(DrugDiseaseSeverityCode.Contraindication).Select(r => r.DrugId.ID).ToArray());
            Assert.Equal("Peptic Ulcer Disease", avoid[0].ConditionDescription.ToString());

            SideEffectRecord[] cause = Dx(15006).GetDrugsThatCause();
            // Passing null severity with LessFrequent keeps the two records with frequency code 1.
            // A Severe filter on 15008 leaves nothing.
            Assert.Equal(new[] { "10003|1", "10006|2", "10102|1" }, cause.Select(r => r.DrugId.ID + "|" + r.FrequencyCode.CodeValue).ToArray());
            Assert.Equal(new[] { "10003", "10102" }, Dx(15006).GetDrugsThatCause(null, SideEffectFrequencyCode.LessFrequent).Select(r => r.DrugId.ID).ToArray());
            Assert.Empty(Dx(15008).GetDrugsThatCause(SideEffectSeverityCode.Severe));
            Assert.Equal(new[] { "10006" }, MedicalCondition.GetInstance("K92.2", MedicalConditionIDType.ICD10CM).GetDrugsThatCause(null, SideEffectFrequencyCode.RareOrVeryRare).Where(r => r.FrequencyCode.CodeValue == "2").Select(r => r.DrugId.ID).ToArray());

            CustomIndicationRecord[] custom = Dx(15002).GetDrugsToTreatCustom();
            // Category matching ignores case: "formulary" finds the I10 record stored as
            // "Formulary". "CLINIC" finds nothing for 15002, whose only custom record has the
            // Formulary category.
            Assert.Equal("GALRITIX.RTGEN+5001", custom.Single().DrugId.ToString());
            Assert.Equal("Preferred agent", custom.Single().Comment);
            Assert.Single(MedicalCondition.GetInstance("I10", MedicalConditionIDType.ICD10CM).GetDrugsToTreatCustom("formulary"));
            Assert.Empty(Dx(15002).GetDrugsToTreatCustom("CLINIC"));
            // A condition with no indications gives an empty array, not null.
            Assert.Empty(Dx(15009).GetDrugsToTreat());
        }

        [Fact]
        public void DrugClinicalFactsIndicationsContraindicationsSideEffectsAndCustomIndications()
        {
            DispensableDrug ibuprofen = DispensableDrug.GetInstance(10003);
            IndicationRecord[] indications = ibuprofen.GetIndications();
            // Each indication record points back to the drug's ID and description. The
            // ApprovedByFDA filter keeps only the L indication, 15004.
            Assert.Equal(new[] { "15004|L", "15011|U" }, indications.Select(r => r.DXID + "|" + r.LabeledCode.CodeValue).ToArray());
            Assert.Equal(ibuprofen.ID, indications[0].DrugId);
            Assert.Equal("Ibuprofen 200 mg Oral Tablet", indications[0].DrugDescription.ToString());
            Assert.Equal(new[] { 15004 }, ibuprofen.GetIndications(new List<IndicationLabeledCode> { IndicationLabeledCode.ApprovedByFDA }).Select(r => r.DXID).ToArray());

            DispensableGeneric lisinopril = DispensableGeneric.GetInstance(7001);
            // The generic 7001 has one indication, whose Certain predictor code carries the
            // asserted full description.
            IndicationRecord proxy = lisinopril.GetIndications().Single();
            Assert.Equal(IndicationProxyPredictorCode.Certain, proxy.PredictorCode);
            Assert.Equal("The drug is given almost only for this condition.", proxy.PredictorCode.GetFullDescription().ToString());
            // Asking for two vocabularies returns their IDs with type codes "05" for ICD-10-CM and
            // "01" for ICD-9. The result is sorted because its order is not checked.
            Assert.Equal(new[] { "401.9|01", "I10|05", "I15|05" }, lisinopril.GetIndications(new List<MedicalConditionIDTypeReference> { MedicalConditionIDTypeReference.ICD10CM, MedicalConditionIDTypeReference.ICD9DISEASEINJURY })
                .Select(r => r.ConditionId + "|" + r.ConditionType.CodeValue).OrderBy(s => s).ToArray());
            // A type reference loaded by a code the method does not support makes GetIndications
            // throw NotSupportedException instead of returning an empty array.
            Assert.Throws<NotSupportedException>(() => lisinopril.GetIndications(MedicalConditionIDTypeReference.GetInstanceX("08")));

            // Ibuprofen's contraindications come in the returned order, 15005 at level 1 and then
            // 15002 at level 3. SevereWarning keeps only 15005, and lisinopril has none.
            Assert.Equal(new[] { "15005|1", "15002|3" }, ibuprofen.GetDiseaseContraindications().Select(r => r.DXID + "|" + r.SeverityLevelCode.CodeValue).ToArray());
            Assert.Equal(new[] { 15005 }, ibuprofen.GetDiseaseContraindications(DrugDiseaseSeverityCode.SevereWarning).Select(r => r.DXID).ToArray());
            Assert.Empty(lisinopril.GetDiseaseContraindications());

            SideEffectRecord[] sideEffects = lisinopril.GetSideEffects();
            // The Severe filter keeps the hypersensitivity record 15007, and MoreFrequent with
            // null severity keeps 15008. A packaged drug also resolves its side effects.
            Assert.Equal(new[] { "15008|False", "15007|True" }, sideEffects.Select(r => r.DXID + "|" + r.HypersensitivityIndicator).ToArray());
            Assert.Equal("Contact Physician", sideEffects[1].ContactPhysicianCode.Description.ToString());
            Assert.Equal(new[] { 15007 }, lisinopril.GetSideEffects(SideEffectSeverityCode.Severe).Select(r => r.DXID).ToArray());
            Assert.Equal(new[] { 15008 }, lisinopril.GetSideEffects(null, SideEffectFrequencyCode.MoreFrequent).Select(r => r.DXID).ToArray());
            Assert.Equal(new[] { 15006 }, PackagedDrug.GetInstance("00003000390").GetSideEffects().Select(r => r.DXID).ToArray());

            CustomIndicationRecord[] custom = lisinopril.GetCustomIndications();
            // Custom indications can name both DXID and ICD-10-CM conditions, and each record
            // points back to the drug. "formulary" matches the two Formulary records, and 7005
            // gives an empty array.
            Assert.Equal(new[] { "CLINIC|15003|Renal Hypertension", "Formulary|15002|Hypertension", "Formulary|I10|Essential (primary) hypertension" },
                custom.Select(c => c.Category + "|" + c.ConditionId + "|" + c.ConditionDescription).OrderBy(s => s).ToArray());
            Assert.Equal(lisinopril.ID, custom[0].DrugId);
            Assert.Equal(2, lisinopril.GetCustomIndications("formulary").Length);
            Assert.Empty(DispensableGeneric.GetInstance(7005).GetCustomIndications());
        }
    }

}
