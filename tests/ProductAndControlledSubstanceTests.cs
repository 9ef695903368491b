/*
 * Checks the data lookups around packaged and dispensable drugs against the shared "db" test data:
 * prices and price history, labelers, clinical quantity units, NDC move history, biosimilar links,
 * federal and state schedules, PDMP monitoring, Script DEA codes and high-risk records. Many
 * lookups take optional state lists, date ranges or type filters, and the tests compare the
 * unfiltered call with filtered calls to show which rows each filter keeps. Null state lists mean
 * all states, and null type filters mean all types. Some tests sort returned IDs or arrays before
 * comparing, so those assertions hold whatever order the data comes back in, while others rely on
 * the order the lookup returns. The search tests go through Navigation, building a search filter
 * step by step and checking the row count after each change.
 */
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
using Xunit;

namespace BrimeDex.DIF4.Tests
{
    /// <summary>
    /// Packaged-drug prices, supply data, controlled substances, high-risk drugs.
    /// </summary>
    [Collection("db")]
    public class ProductAndControlledSubstanceTests
    {
        /// <summary>
        /// A fixed reference date, passed as both the start and end of a range, asks which rows are
        /// in effect on that single day.
        /// </summary>
        private static readonly DateTime Jan2023 = new DateTime(2023, 1, 1);
        /// <summary>
        /// This NDC has both current and historical price rows and a federal schedule, so several
        /// tests reuse it.
        /// </summary>
        private const string Oxyceta = "00002000410";

        /// <summary>
        /// IDs are sorted so that assertions don't depend on the order a lookup returns.
        /// </summary>
        private static string[] ids(IEnumerable<IUnivIDObject> items)
        {
            return items.Select(i => i.ID.ID).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void PackagedDrugPricesKeepCurrentRowsAndHistoryKeepsAll()
        {
            PackagedDrug pd = PackagedDrug.GetInstance(Oxyceta);
            // GetPrices returns only the current row of each price type: one unit price and one
            // package price.
            Assert.Equal(new[] { 0.95m, 95.00m }, pd.GetPrices().Select(p => p.Price).OrderBy(p => p).ToArray());
            Assert.Equal(new[] { 0.95m }, pd.GetPrices(PriceTypeCode.WholesaleAcquisitionCost_UnitPrice).Select(p => p.Price).ToArray());
            // The history keeps every row, including the superseded unit price, so there are
            // three.
            Assert.Equal(3, pd.GetPriceHistory().Length);
            // For one price type the history comes newest first.
            Assert.Equal(new[] { "20240101", "20230101" }, pd.GetPriceHistory(PriceTypeCode.WholesaleAcquisitionCost_UnitPrice).Select(p => p.EffectiveDate).ToArray());
            // A packaged drug with no price rows gives an empty array, not null.
            Assert.Empty(PackagedDrug.GetInstance("00001000110").GetPrices());
        }

        [Fact]
        public void ProductPricesPickLatestPastPriceWithHistoryAndFutureOptions()
        {
            PackagedDrug pd = PackagedDrug.GetInstance(Oxyceta);
            ProductPrice[] current = pd.GetProductPrices();
            // Without options, each price type yields only its latest price whose effective date
            // has already passed.
            Assert.Equal(new[] { "20240101", "20240601" }, current.Select(p => p.PriceEffectiveDate).OrderBy(d => d).ToArray());
            ProductPrice wac = current.Single(p => p.PriceType.ShortDescription == "WAC");
            Assert.Equal(95.00m, wac.Price);
            // A current price has an open-ended end date.
            Assert.Equal("20991231", wac.PriceEndDate);
            Assert.Equal(ProductPriceUOMCode.Bottle, wac.PriceUnitOfMeasure);
            Assert.Equal(new[] { "AGP Indirect Attribute", "Package Size Basis" }, wac.Attributes.Select(a => a.ToString()).ToArray());

            // With history included, the superseded row also appears; its end date is the
            // effective date of the row that replaced it.
            ProductPrice[] history = pd.GetProductPrices(null, includeHistory: true);
            Assert.Equal(new[] { "20230101", "20240101", "20240601" }, history.Select(p => p.PriceEffectiveDate).OrderBy(d => d).ToArray());
            Assert.Equal("20240101", history.Single(p => p.PriceEffectiveDate == "20230101").PriceEndDate);
            // Future prices are included through a separate flag.
            Assert.Equal(3, pd.GetProductPrices(null, false, futurePrices: true).Length);
            // Passing a price type keeps only that type's rows.
            Assert.Equal(new[] { 60.00m }, pd.GetProductPrices(ProductPriceType.GetInstance(2)).Select(p => p.Price).ToArray());

            Assert.Equal(new[] { "FUL", "WAC" }, ProductPriceType.GetAll().Select(t => t.ShortDescription).OrderBy(s => s).ToArray());
        }

        [Fact]
        public void LabelersOfPackagedAndDispensableDrugs()
        {
            Labeler labeler = PackagedDrug.GetInstance(Oxyceta).GetLabeler();
            Assert.Equal("Beta Brands LLC", labeler.Description.ToString());
            // A labeler lists every packaged drug it labels, not only the one it was reached from.
            Assert.Equal(new[] { "00002000130", "00002000260", "00002000320", "00002000410" }, ids(labeler.GetAssociatedPackagedDrugs()));

            DispensableLabeler[] labelers = DispensableDrug.GetInstance(10104).GetLabelers();
            // The labelers are sorted so that the index checks below have a stable order.
            Array.Sort(labelers);
            Assert.Equal(new[] { "Beta Brands LLC", "Gamma Pharma Co" }, labelers.Select(l => l.ToString()).ToArray());
            Assert.True(labelers[0].PackagedProductNameLink);
            // Only the second labeler is checked for a repackager code.
            Assert.Equal("1", labelers[1].RepackagerCode.CodeValue);
        }

        [Fact]
        public void ClinicalQuantityUnitsAtPackagedDispensableAndGenericLevel()
        {
            // At the packaged level there is one unit, linked back to that same NDC.
            ClinicalQuantityUnitOfMeasure pq = PackagedDrug.GetInstance("00003000210").GetClinicalQuantityUnitsOfMeasure().Single();
            Assert.Equal("1 vial (100 mL)", pq.Description);
            Assert.Equal("00003000210", pq.AssociatedPackagedDrugs.Single().ID.ID);

            // At the dispensable level the unit links to the packaged drugs under it.
            ClinicalQuantityUnitOfMeasure dq = DispensableDrug.GetInstance(10004).GetClinicalQuantityUnitsOfMeasure().Single();
            Assert.Equal("1 tablet", dq.Description);
            Assert.Equal(new[] { "00003000110" }, ids(dq.AssociatedPackagedDrugs));

            // The generic groups its quantities by dispensable drug.
            ClinicalQuantityUnitOfMeasure[] gq = DispensableGeneric.GetInstance(7001).GetClinicalQuantityUnitsOfMeasure();
            // There is one quantity unit per dispensable drug under the generic, each linked to a
            // single NDC.
            Assert.Equal(new[] { "10001", "10101" }, gq.Select(q => q.Drug.ID.ID).ToArray());
            Assert.Equal(new[] { "00001000110", "00002000130" }, gq.Select(q => q.AssociatedPackagedDrugs.Single().ID.ID).ToArray());

            // A drug with no quantity units gives an empty array.
            Assert.Empty(DispensableDrug.GetInstance(10006).GetClinicalQuantityUnitsOfMeasure());
        }

        [Fact]
        public void MoveHistoryListsMovesWithTheirReasons()
        {
            PkgDrugDispDrugMoveHistory[] moves = PackagedDrug.GetInstance("00002000320").DispDrugMoveHistory;
            // Moves are listed in production-date order, oldest first.
            Assert.Equal(new[] { "20230615", "20240110" }, moves.Select(m => m.ProductionDate).ToArray());
            Assert.Equal(PkgDrugDispDrugMoveTypeCode.NDCMedIDMove, moves[0].MoveTypeCode);
            Assert.Equal(10004, moves[0].PreviousMedID);
            // One move can carry several reasons, kept in a fixed order.
            Assert.Equal(new[] { PkgDrugDispDrugMoveReasonCode.BrandNameChange, PkgDrugDispDrugMoveReasonCode.AssociatedWithGenMedID }, moves[0].Reasons.Select(r => r.MoveReasonCode).ToArray());
            Assert.Empty(PackagedDrug.GetInstance("00003000110").DispDrugMoveHistory);
        }

        [Fact]
        public void BiosimilarLinksFromBothSidesAndThroughTheSearch()
        {
            BiosimilarDrugLink link = PackagedDrug.GetInstance("00002000320").GetBiosimilarDrugLinks().Single();
            // The link is reached from one NDC and points to the other.
            Assert.Equal("00003000110", link.BiosimilarDrug.ID.ID);
            Assert.Equal(BiosimilarRelationshipTypeCode.Interchangeable, link.RelationshipType);
            Assert.Equal(BiosimilarApplicationTypeCode.BLA351K, link.ApplicationTypeBiosimilarDrug);
            Assert.Null(link.ApplicationRelationshipEndDate);

            // The same link is also reachable from the other side.
            BiosimilarDrugLink back = PackagedDrug.GetInstance("00003000110").GetBiosimilarDrugLinks().Single();
            Assert.Equal("00002000320", back.BiosimilarDrug.ID.ID);
            // Filtering by relationship type drops the Interchangeable link, leaving nothing.
            Assert.Empty(PackagedDrug.GetInstance("00003000110").GetBiosimilarDrugLinks(new List<BiosimilarRelationshipTypeCode> { BiosimilarRelationshipTypeCode.BioSimilar }));

            BiosimilarDrugLink[] found = Navigation.BiosimilarDrugSearch("Paracetol", new SearchFilter(), new PackagedDrugFilter());
            Assert.Equal("00003000110", found.Single().BiosimilarDrug.ID.ID);
            // A name with no biosimilar relation gives an empty array.
            Assert.Empty(Navigation.BiosimilarDrugSearch("Lisinopril", new SearchFilter(), new PackagedDrugFilter()));
        }

        [Fact]
        public void DrugSchedulesNarcoticAndMultiSourceFlags()
        {
            FederalDrugSchedule fed = DispensableDrug.GetInstance(10104).GetFederalSchedules().Single();
            Assert.Equal(DrugScheduleCode.Schedule2, fed.ScheduleCode);
            Assert.True(fed.IsNarcotic);
            // The calculated schedule value is the plain schedule number when no state suffix
            // applies.
            Assert.Equal("2", fed.CalculatedScheduleCodeValue);
            Assert.True(fed.IsMultiSource);

            // 10005: schedule 5 until 2021, then 4; not a narcotic and not multi-source.
            DispensableDrug iv = DispensableDrug.GetInstance(10005);
            // With no date range both rows come back, the earlier and the later schedule.
            Assert.Equal(2, iv.GetFederalSchedules().Length);
            // A one-day range keeps only the row in effect on that day.
            FederalDrugSchedule now = iv.GetFederalSchedules(Jan2023, Jan2023).Single();
            Assert.Equal(DrugScheduleCode.Schedule4, now.ScheduleCode);
            Assert.False(now.IsNarcotic);
            Assert.False(now.IsMultiSource);
            // An end date before the start date throws rather than returning nothing.
            Assert.Throws<ArgumentOutOfRangeException>(() => iv.GetFederalSchedules(Jan2023, Jan2023.AddDays(-1)));

            StateDrugSchedule[] states = DispensableDrug.GetInstance(10104).GetStateSchedules(null);
            // A null state list returns every state's schedule.
            Assert.Equal(new[] { "CA", "TX" }, states.Select(s => s.StateCode.CodeValue).ToArray());
            Assert.Equal(new[] { true, false }, states.Select(s => s.IsMultiSource).ToArray());
            Assert.Equal(StateFederalDIFCode.SameAsFederal, states[0].StateFederalDIFCode);
            // A state list keeps only those states' rows.
            Assert.Equal("TX", DispensableDrug.GetInstance(10104).GetStateSchedules(new List<GALRITIXStateCode> { GALRITIXStateCode.STATE_TEXAS }).Single().StateCode.CodeValue);

            Assert.Single(PackagedDrug.GetInstance(Oxyceta).GetFederalSchedules());
            // A generic with no controlled-substance rows gives an empty array.
            Assert.Empty(DispensableGeneric.GetInstance(7007).GetFederalSchedules());
        }

        [Fact]
        public void MostRestrictiveScheduleComparesFederalAndStateRows()
        {
            DispensableDrug iv = DispensableDrug.GetInstance(10005);
            // On the reference date the state's schedule 3 row is more restrictive than the
            // federal schedule 4, so the state row is returned alone.
            DrugSchedule nyNow = iv.GetMostRestrictiveSchedules(null, Jan2023, Jan2023).Single();
            Assert.Equal(DrugSchedule.DrugScheduleType.StateSchedule, nyNow.ScheduleType);
            Assert.Equal(DrugScheduleCode.Schedule3, nyNow.ScheduleCode);
            // The state row's calculated value carries a suffix after the schedule number, unlike
            // the federal value.
            Assert.Equal("3N", nyNow.CalculatedScheduleCodeValue);

            // At the earlier date the federal schedule 5 row is returned.
            DrugSchedule fed2019 = iv.GetMostRestrictiveSchedules(null, new DateTime(2019, 6, 1), new DateTime(2019, 6, 1)).Single();
            Assert.Equal(DrugScheduleCode.Schedule5, fed2019.ToFederalScheduleX().ScheduleCode);
            // Converting a state schedule to a federal one throws the base Exception type, which
            // Assert.Throws matches exactly.
            Assert.Throws<Exception>(() => nyNow.ToFederalScheduleX());

            // A tie between federal and state schedule 2 returns all of them, federal first.
            DrugSchedule[] tie = DispensableDrug.GetInstance(10104).GetMostRestrictiveSchedules(new List<GALRITIXStateCode> { GALRITIXStateCode.STATE_CALIFORNIA });
            Assert.Equal(new[] { DrugSchedule.DrugScheduleType.FederalSchedule, DrugSchedule.DrugScheduleType.StateSchedule }, tie.Select(s => s.ScheduleType).ToArray());
            // A drug with no schedules at all gives an empty array.
            Assert.Empty(DispensableDrug.GetInstance(10001).GetMostRestrictiveSchedules(null));
        }

        [Fact]
        public void PdmpMonitoringFiltersByStateListTypeAndDate()
        {
            DispensableDrug oxy = DispensableDrug.GetInstance(10104);
            // A null state list returns monitors for all states, here two.
            Assert.Equal(2, oxy.GetPDMPMonitoring(null).Length);
            PDMPMonitor ny = oxy.GetPDMPMonitoring(new List<GALRITIXStateCode> { GALRITIXStateCode.STATE_NEWYORK }).Single();
            Assert.Equal(PDMPListTypeCode.MONTYPE2, ny.ListTypeCode);
            Assert.Equal(PDMPSourceCode.DRGOFCNCRN, ny.SourceCode);
            // The list-type filter is the fourth argument; the nulls leave the state and date
            // filters unset.
            Assert.Equal("CA", oxy.GetPDMPMonitoring(null, null, null, PDMPListTypeCode.MONTYPE1).Single().StateCode.CodeValue);
            // Only the California monitor is in effect on the reference date.
            Assert.Equal("CA", oxy.GetPDMPMonitoring(null, Jan2023, Jan2023).Single().StateCode.CodeValue);
        }

        [Fact]
        public void PdmpMultiSourceUsesThePdmpListAndAnUndatedRowCountsAsStarted()
        {
            // 10005 is on the New York PDMP multi-source list (type 2); 10104 only on California's
            // state-schedule list (type 1).
            DispensableDrug iv = DispensableDrug.GetInstance(10005);
            // The single type-1 row still reports IsMultiSource as true, because that flag comes
            // from the type-2 list, not from the row's own list type.
            Assert.True(iv.GetPDMPMonitoring(null, null, null, PDMPListTypeCode.MONTYPE1).Single().IsMultiSource);
            // Being on only a type-1 list is not enough for the flag.
            Assert.False(DispensableDrug.GetInstance(10104).GetPDMPMonitoring(null).Single(m => m.StateCode.CodeValue == "CA").IsMultiSource);

            // With only an end date, the type-2 row with no start date counts as started.
            Assert.Equal(new[] { "", "20220101" }, iv.GetPDMPMonitoring(null, null, Jan2023).Select(m => m.StartDate).OrderBy(d => d).ToArray());
        }

        [Fact]
        public void CounselingMessageKeepsTheDrugItWasAskedFor()
        {
            // GetInstance and GetInstanceX both take the message ID, a drug ID and a third
            // argument left null.
            PatientCounselingMessage a = PatientCounselingMessage.GetInstance(7001, DispensableDrug.GetInstance(10001).ID, null);
            PatientCounselingMessage b = PatientCounselingMessage.GetInstanceX(7001, DispensableDrug.GetInstance(10003).ID, null);
            Assert.Equal("Lisinopril 10 mg Oral Tablet", a.Description.ToString());
            // Asked for lisinopril, the message links to the generic it is attached to.
            Assert.Equal("GALRITIX.DISPGEN+7001", a.GetDrugLink().DrugUnivID.ToString());
            Assert.Equal("Ibuprofen 200 mg Oral Tablet", b.Description.ToString());
            // The description follows the drug passed in, but for ibuprofen there is no drug link.
            Assert.Null(b.GetDrugLink());
        }

        [Fact]
        public void ScheduleSearchesApplyTheirFilters()
        {
            var fed = new FederalDrugScheduleSearchFilter();
            fed.ConceptTypesInclude.Add(ControlledSubstanceConceptType.DispensableDrug);
            // Limited to dispensable drugs, three rows match.
            Assert.Equal(3, Navigation.FederalDrugScheduleSearch(fed).Length);
            fed.NarcoticInclusion = ControlledSubstanceNarcoticInclusion.NonNarcoticOnly;
            // Distinct is applied because 10005 has more than one non-narcotic row.
            Assert.Equal(new[] { "GALRITIX.DISPDRUG+10005" }, Navigation.FederalDrugScheduleSearch(fed).Select(s => s.Drug.ID.ToString()).Distinct().ToArray());
            fed.NarcoticInclusion = ControlledSubstanceNarcoticInclusion.Both;
            // Narcotic filtering is turned off again so that only the schedule code narrows the
            // result.
            fed.ScheduleCodeInclude.Add(DrugScheduleCode.Schedule2);
            Assert.Equal("10104", Navigation.FederalDrugScheduleSearch(fed).Single().Drug.ID.ID);

            // Dates: active within a range, or starting within it.
            var dated = new FederalDrugScheduleSearchFilter { StartDate = Jan2023, EndDate = Jan2023 };
            // By default the dates select rows active on some part of the range; four are active
            // on the reference day.
            Assert.Equal(4, Navigation.FederalDrugScheduleSearch(dated).Length);
            dated.DateSearchType = ScheduleOrMonitorDateSearchType.StartsWithin;
            dated.StartDate = new DateTime(2022, 1, 1);
            // With StartsWithin, only rows starting inside the range match; a single schedule 4
            // row does.
            Assert.Equal(DrugScheduleCode.Schedule4, Navigation.FederalDrugScheduleSearch(dated).Single().ScheduleCode);

            // A narcotic-only search over non-narcotic drugs short-circuits to nothing.
            var drugs = new FederalDrugScheduleSearchFilter { NarcoticInclusion = ControlledSubstanceNarcoticInclusion.NarcoticOnly };
            drugs.DrugsToInclude.Add(DispensableDrug.GetInstance(10005));
            // 10005 is not a narcotic, so a narcotic-only search over it matches nothing.
            Assert.Empty(Navigation.FederalDrugScheduleSearch(drugs));
            drugs.DrugsToInclude.Add(PackagedDrug.GetInstance(Oxyceta));
            // Adding the packaged drug, which is a narcotic, brings back its row only.
            Assert.Equal("00002000410", Navigation.FederalDrugScheduleSearch(drugs).Single().Drug.ID.ID);
            // A null filter gives an empty array rather than throwing.
            Assert.Empty(Navigation.FederalDrugScheduleSearch(null));

            var state = new StateDrugScheduleSearchFilter();
            state.StateFederalDIFCodesToInclude.Add(StateFederalDIFCode.MoreStringent);
            // Only the state rows flagged as more stringent than federal are kept.
            Assert.Equal(new[] { "KY", "NY" }, Navigation.StateDrugScheduleSearch(state).Select(s => s.StateCode.CodeValue).OrderBy(c => c).ToArray());
            // A new filter is created so that the earlier DIF-code filter does not carry over.
            state = new StateDrugScheduleSearchFilter();
            state.States.Add(GALRITIXStateCode.STATE_CALIFORNIA);
            Assert.Equal(2, Navigation.StateDrugScheduleSearch(state).Length);

            var pdmp = new PDMPMonitorSearchFilter();
            pdmp.PDMPListTypeInclude.Add(PDMPListTypeCode.MONTYPE1);
            // Three monitors are on a type-1 list.
            Assert.Equal(3, Navigation.PDMPMonitorSearch(pdmp).Length);
            pdmp.States.Add(GALRITIXStateCode.STATE_NEWYORK);
            // Adding a state narrows the result to New York's type-1 row.
            Assert.Equal("10005", Navigation.PDMPMonitorSearch(pdmp).Single().Drug.ID.ID);
            // Only a start date: monitors still active on or after it.
            Assert.Equal(3, Navigation.PDMPMonitorSearch(new PDMPMonitorSearchFilter { StartDate = Jan2023 }).Length);
        }

        [Fact]
        public void SchedulesAndMonitorsOfAnExternalDrug()
        {
            ExternalVocabularyGALRITIXAssociated scd = ExternalVocabularyGALRITIXAssociated.GetInstanceX("V2002", ExternalVocabularyTypeCode.RxNorm_SemanticClinicalDrug);
            // External drugs are looked up through Navigation rather than through a drug instance.
            FederalDrugSchedule fed = Navigation.GetFederalSchedulesForExternalDrug(scd).Single();
            Assert.Equal(DrugScheduleCode.Schedule5, fed.ScheduleCode);
            Assert.True(fed.DrugIsExternallyDefined);
            // For an external drug the row has no internal drug; the external record fills in for
            // it.
            Assert.Null(fed.Drug);
            Assert.Equal(scd.ID, fed.ExternalDrug.ID);
            Assert.Equal("KY", Navigation.GetStateSchedulesForExternalDrug(scd).Single().StateCode.CodeValue);
            // The states argument is named because the call is made with only the drug and that
            // list.
            Assert.Empty(Navigation.GetStateSchedulesForExternalDrug(scd, states: new List<GALRITIXStateCode> { GALRITIXStateCode.STATE_OHIO }));
            PDMPMonitor monitor = Navigation.GetPDMPMonitorsForExternalDrug(scd).Single();
            Assert.Equal(PDMPSourceCode.DRGOFCNCRN, monitor.SourceCode);
            // The most restrictive schedule here is a state row, so it is converted with the state
            // conversion.
            Assert.Equal(DrugScheduleCode.Schedule4, Navigation.GetMostRestrictiveSchedulesForExternalDrug(scd, null).Single().ToStateScheduleX().ScheduleCode);
        }

        [Fact]
        public void ScriptDeaCodesPerScheduleAndSubset()
        {
            ScriptDEASubsetID subset1 = ScriptDEASubsetID.GetInstanceX(1);
            ScriptDEASubsetID subset2 = ScriptDEASubsetID.GetInstanceX(2);
            // There are seven Script DEA codes across all subsets.
            Assert.Equal(7, ScriptDEA.GetAll().Length);
            Assert.Equal("C48672", DrugScheduleCode.Schedule2.GetScriptDEA(subset1).DEACode);
            // The same schedule maps to a different code in each subset.
            Assert.Equal("CII", DrugScheduleCode.Schedule2.GetScriptDEA(subset2).DEACode);
            // No code for schedule 6: the subset's unspecified code stands in.
            Assert.Equal("C38046", DrugScheduleCode.Schedule6.GetScriptDEA(subset1).DEACode);
            ScriptDEA unspecified = ScriptDEA.GetUnspecifiedScriptDEACode(subset2);
            Assert.Equal("NG", unspecified.DEACode);
            Assert.Equal("20201231", unspecified.ObsoleteDate);
            // A null subset gives null here, but GetUnspecifiedScriptDEACode throws for null.
            Assert.Null(DrugScheduleCode.Schedule2.GetScriptDEA(null));
            Assert.Throws<ArgumentNullException>(() => ScriptDEA.GetUnspecifiedScriptDEACode(null));
        }

        [Fact]
        public void HighRiskRecordsVersionsAndDateLookup()
        {
            DispensableDrug oxy = DispensableDrug.GetInstance(10104);
            // Without a date, the current records are returned.
            Assert.Equal(new[] { "8002", "8003" }, ids(oxy.GetHighRiskRecords()));
            // In 2017 the REMS was its earlier version and the boxed warning did not exist yet.
            Assert.Equal(new[] { "8001" }, ids(oxy.GetHighRiskRecords(new DateTime(2017, 6, 1))));
            // The packaged drug shows only one of the dispensable drug's two records.
            Assert.Equal(new[] { "8002" }, ids(PackagedDrug.GetInstance(Oxyceta).GetHighRiskRecords()));
            Assert.Empty(DispensableDrug.GetInstance(10001).GetHighRiskRecords());

            HighRisk old = HighRisk.GetInstanceX(8001);
            Assert.Equal(HighRiskStatusCode.Replaced, old.StatusCode);
            // A replaced record points forward to its successor, and the successor points back.
            Assert.Equal("8002", old.GetNextHighRisk().ID.ID);
            Assert.Equal("8001", HighRisk.GetInstance(8002).GetPreviousHighRisk().ID.ID);
            // GetAll includes replaced records, so there are three.
            Assert.Equal(3, HighRisk.GetAll().Length);
        }

        [Fact]
        public void HighRiskRemsActionsMonographsAndInfobytes()
        {
            HighRisk rems = HighRisk.GetInstanceX(8002);
            HighRiskREMSAction[] actions = rems.GetHighRiskREMSActions();
            // Actions come in sequence-number order.
            Assert.Equal(new[] { 1, 2 }, actions.Select(a => a.SequenceNumber).ToArray());
            Assert.Equal(HighRiskActorCode.ActorPrescriber, actions[0].Actor);
            // The first action has a parent action; the second has none.
            Assert.Equal("Complete the prescriber training", actions[0].GetParentAction().Description);
            Assert.Null(actions[1].GetParentAction());

            Assert.Equal(2, rems.GetHighRiskMonographs().Length);
            HighRiskMonograph full = rems.GetHighRiskMonographs(HighRiskMonographTypeCode.FullText).Single();
            // The full-text monograph joins its lines with Environment.NewLine.
            Assert.Equal("Opioid analgesics carry a risk of addiction." + Environment.NewLine + "Prescribers complete the training before prescribing.", full.MonographText);
            // A record with no monographs gives an empty array.
            Assert.Empty(HighRisk.GetInstanceX(8003).GetHighRiskMonographs());

            HighRiskInfobyte[] infobytes = HighRisk.GetInstanceX(8003).GetHighRiskInfobytes();
            // Infobytes come in a fixed order, Serious before Adverse.
            Assert.Equal(new[] { HighRiskCategoryCode.Serious, HighRiskCategoryCode.Adverse }, infobytes.Select(i => i.CategoryCode).ToArray());
            HighRiskInfobyteAction ia = infobytes[0].GetHighRiskInfobyteActions().Single();
            Assert.Equal(HighRiskActorCode.ActorPatient, ia.Actor);
            Assert.Equal("Counsel the patient on safe storage and disposal", ia.Description);
            // An infobyte with no actions gives an empty array.
            Assert.Empty(infobytes[1].GetHighRiskInfobyteActions());
        }
    }
}
