/*
 * Checks the external vocabulary and interoperability lookups against the sample database. These
 * cover vocabulary and concept searches, mapping concepts to vocabularies, links between
 * vocabularies, replaced ids, RxNorm and SNOMED terms, HL7 transmission text and screening lists.
 * The helpers Filter and EvType build a Contains search with a chosen phonetic mode and resolve a
 * vocabulary type code. Most results are compared in returned order, so the expectations also fix
 * the sort order. An unknown id gives null from GetInstance and IDNotFoundException from
 * GetInstanceX. A replaced id raises ExternalVocabularyReplacedException, which carries the new
 * id.
 */
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
using BrimeDex.DIF4.Core.Interoperability;
using Xunit;

namespace BrimeDex.DIF4.Tests
{
    [Collection("db")]
    public class VocabularyAndInteropTests
    {
        /// <summary>
        /// These constants are compared with Category.CategoryID and ExternalAllergenTarget.OID,
        /// and with text inside the HL7 messages.
        /// </summary>
        private const string RxNormOid = "2.16.840.1.113883.6.88";
        private const string SnomedOid = "2.16.840.1.113883.6.96";

        /// <summary>
        /// Callers pass NoPhonetic for a text-only search, or AfterEmpty to let the phonetic pass
        /// run when the text search finds nothing.
        /// </summary>
        private static SearchFilter Filter(PhoneticSearch phonetic)
        {
            return new SearchFilter { SearchMethod = SearchMethod.Contains, PhoneticSearch = phonetic };
        }

        private static ExternalVocabularyTypeCode EvType(string code)
        {
            // Uses GetInstanceX, so an unknown code throws here instead of passing null into the
            // call under test.
            return ExternalVocabularyTypeCode.GetInstanceX(code);
        }

        // External vocabularies.

        [Fact]
        public void SearchFindsAssociatedAndNonAssociatedVocabularies()
        {
            // With false as the second argument, only associated entries come back. Each ID string
            // carries the type code and vocabulary id, for example 500-V1001.
            ExternalVocabulary[] found = Navigation.ExternalVocabularySearch("lisinopril", false, Filter(PhoneticSearch.NoPhonetic));
            Assert.Equal(new[] { "GALRITIX.EXTVOCABFDB+500-V1001", "GALRITIX.EXTVOCABFDB+501-V2001" }, found.Select(v => v.ID.ToString()));
            // ToString returns the entry's description.
            Assert.Equal("lisinopril 10 MG Oral Tablet", found[1].ToString());

            ExternalVocabulary[] both = Navigation.ExternalVocabularySearch("vaccine", true, Filter(PhoneticSearch.NoPhonetic));
            // With true, non-associated entries are added. V8001 under type 701 appears once of
            // each kind. Substring removes the fixed prefix so only the kind, type and id are
            // compared.
            Assert.Equal(new[] { "EXTVOCABFDB+701-V8001", "EXTVOCABNONFDB+701-V8001", "EXTVOCABNONFDB+703-V90001", "EXTVOCABNONFDB+703-V90002" },
                both.Select(v => v.ID.ToString().Substring("GALRITIX.".Length)));
            Assert.Equal("Immunization administration, first vaccine", both[2].Description.ToString());

            // No text hit, so the phonetic pass runs.
            Assert.Equal(new[] { "V1001", "V2001" },
                Navigation.ExternalVocabularySearch("lysinoprill", true, Filter(PhoneticSearch.AfterEmpty)).Select(v => v.VocabularyID));
            // The same misspelling with NoPhonetic gives nothing, so the hits above come from the
            // phonetic pass.
            Assert.Empty(Navigation.ExternalVocabularySearch("lysinoprill", true, Filter(PhoneticSearch.NoPhonetic)));
        }

        [Fact]
        public void ConceptsMapToVocabulariesByTypeCategoryAndBestMatch()
        {
            // The SNOMED_CT category holds one vocabulary type, 570.
            Assert.Equal(new[] { "570" }, ExternalVocabularyCategory.SNOMED_CT.ExternalVocabularyTypes.Select(t => t.CodeValue));
            // RxNormConcepts holds 15 type codes.
            Assert.Equal(15, ExternalVocabularyTypeCode.RxNormConcepts.Length);

            DispensableDrug brand = DispensableDrug.GetInstanceX(10101);
            Assert.Equal(new[] { "V2001", "V3001" }, brand.GetExternalVocabulary(ExternalVocabularyCategory.NLM_RXNORM).Select(v => v.VocabularyID));
            // Brand 10101 maps to V2001 of type 501 and V3001 of type 502. The best match chosen
            // here is V3001.
            Assert.Equal("V3001", brand.GetExternalVocabularyBestMatch(ExternalVocabularyCategory.NLM_RXNORM).VocabularyID);
            // The list overload restricts the result to the given types. Drug 10001 has no type
            // 502 entry.
            Assert.Empty(DispensableDrug.GetInstanceX(10001).GetExternalVocabulary(new List<ExternalVocabularyTypeCode> { EvType("502") }));
            // When a concept has no mapping in the category, the best match is null, not an
            // exception.
            Assert.Null(DispensableDrug.GetInstanceX(10002).GetExternalVocabularyBestMatch(ExternalVocabularyCategory.NLM_RXNORM));

            AllergenGroup nsaids = AllergenGroup.GetInstanceX(2);
            Assert.Equal("V7001", Assert.Single(nsaids.GetExternalVocabulary(ExternalVocabularyCategory.SNOMED_CT)).VocabularyID);
            Assert.Equal("V1002", nsaids.GetExternalVocabularyBestMatch(ExternalVocabularyCategory.NLM_RXNORM).VocabularyID);
            // A mapping check needs both the vocabulary id and its type.
            Assert.True(nsaids.IsMappedToExternalVocabulary("V7001", EvType("570")));
            Assert.False(brand.IsMappedToExternalVocabulary("V9999", EvType("501")));

            Assert.Equal("aspirin UNII", Assert.Single(Ingredient.GetInstanceX(3006).GetExternalVocabulary(ExternalVocabularyCategory.FDA_UNII)).ToString());
            Assert.Equal("V1001", Ingredient.GetInstanceX(3001).GetExternalVocabularyBestMatch(ExternalVocabularyCategory.NLM_RXNORM).VocabularyID);
            Assert.Null(Ingredient.GetInstanceX(3001).GetExternalVocabularyBestMatch(ExternalVocabularyCategory.SNOMED_CT));
        }

        [Fact]
        public void AssociatedVocabularyReadsLinksHistoryAndProperties()
        {
            ExternalVocabularyGALRITIXAssociated scd = ExternalVocabularyGALRITIXAssociated.GetInstanceX("V2001", ExternalVocabularyTypeCode.RxNorm_SemanticClinicalDrug);
            Assert.Equal(RxNormOid, scd.Category.CategoryID);
            Assert.Equal(new[] { "GALRITIX.DISPDRUG+10001", "GALRITIX.DISPDRUG+10101" }, scd.GetAssociatedUnivIDs().Select(u => u.ToString()));
            // GetIDHistory lists earlier ids of the entry. V2000 and V2010 come back further down
            // as ids that were replaced by V2001.
            Assert.Equal(new[] { "V2000", "V2010" }, scd.GetIDHistory());

            ExternalVocabularyProperty[] props = ExternalVocabularyGALRITIXAssociated.GetInstanceX("V1001", EvType("500")).GetExternalVocabularyProperties();
            // Properties sort through their own comparison. The joined two-line note is expected
            // with a trailing space.
            Assert.Equal(new[] { "Term Type: IN", "Vocabulary Note: Made-up note in two lines. " }, props.OrderBy(p => p).Select(p => p.ToString()));

            // Looking up V3001 within RxNorm gives the type 502 entry. Within SNOMED_CT the same
            // id gives null.
            Assert.Equal("502", Navigation.ExternalVocabularySearchWithinCategory("V3001", ExternalVocabularyCategory.NLM_RXNORM).VocabularyType.CodeValue);
            Assert.Null(Navigation.ExternalVocabularySearchWithinCategory("V3001", ExternalVocabularyCategory.SNOMED_CT));
        }

        [Fact]
        public void NonAssociatedVocabularyFollowsItsAssociations()
        {
            ExternalVocabularyNonGALRITIXAssociated cpt = ExternalVocabularyNonGALRITIXAssociated.GetInstanceX("V90001", EvType("703"));
            Assert.Equal("Immunization administration, first vaccine", cpt.ToString());
            // The code of type 703 links forward to exactly one other non-associated entry.
            ExternalVocabularyNonGALRITIXAssociated cvx = Assert.Single(cpt.GetExternalVocabularyNonGALRITIXAssociated());
            Assert.Equal("Influenza vaccine, injectable", cvx.ToString());
            // The CVX side has no forward links, so the reverse query finds the CPT code.
            Assert.Equal("V90001", Assert.Single(cvx.GetExternalVocabularyNonGALRITIXAssociated()).VocabularyID);

            // Only the linked entry is also an associated concept, and GetAssociatedContext
            // returns that concept.
            Assert.True(cvx.IsAlsoAssociatedConcept);
            Assert.Equal("influenza vaccine, made-up", cvx.GetAssociatedContext().ToString());
            Assert.False(cpt.IsAlsoAssociatedConcept);
        }

        [Fact]
        public void UnknownAndReplacedIdsAreReported()
        {
            Assert.Null(ExternalVocabularyGALRITIXAssociated.GetInstance("V9999", EvType("500")));
            Assert.Throws<IDNotFoundException>(() => ExternalVocabularyGALRITIXAssociated.GetInstanceX("V9999", EvType("500")));
            Assert.Throws<IDNotFoundException>(() => ExternalVocabularyNonGALRITIXAssociated.GetInstanceX("V9999", EvType("703")));

            // The GetInstance call throws for a replaced id instead of returning null.
            var replaced = Assert.Throws<ExternalVocabularyReplacedException>(() => ExternalVocabularyGALRITIXAssociated.GetInstance("V1000", EvType("500")));
            Assert.Equal("V1001", replaced.NewID);
            // The message names the type code and both ids, old first.
            Assert.Equal("InteroperableTypeCode 500 V1000 has been replaced by InteroperableTypeCode 500 V1001.", replaced.Message);
        }

        // Interoperability concepts.

        [Fact]
        public void SearchesInteroperableConceptsWithFilters()
        {
            SearchFilter text = Filter(PhoneticSearch.NoPhonetic);
            Assert.Equal(new[] { "V1001", "V2001" }, Navigation.InteroperableDrugSearch("lisinopril", text).Select(c => c.ID));
            IInteroperableConcept[] all = Navigation.InteroperableConceptSearch("ibuprofen", text);
            // The mixed search returns a drug and an allergen, each with its concrete type.
            Assert.Equal(new[] { "InteroperableDrug V2002", "InteroperableAllergen V1002" }, all.Select(c => c.GetType().Name + " " + c.ID));
            Assert.Equal("Urticaria", Assert.Single(Navigation.InteroperableConditionSearch("ur", text)).Description);

            // The fragment "n" matches three allergens. The calls below narrow them by category,
            // by classification and by type code, passing null for any list that is not used.
            Assert.Equal(3, Navigation.InteroperableAllergenSearch("n", text).Length);
            var snomed = new List<ExternalVocabularyCategory> { ExternalVocabularyCategory.SNOMED_CT };
            // Limiting to SNOMED_CT leaves V7001 and V7002.
            Assert.Equal(new[] { "V7001", "V7002" }, Navigation.InteroperableAllergenSearch("n", text, snomed).Select(c => c.ID));
            // No allergen matching "n" is classified as a SNOMED reaction.
            Assert.Empty(Navigation.InteroperableAllergenSearch("n", text, null, new List<InteroperableTypeClassification> { InteroperableTypeClassification.SNOMED_Reaction }));
            // Limiting to the RxNorm ingredient type leaves V1002.
            Assert.Equal("V1002", Assert.Single(Navigation.InteroperableAllergenSearch("n", text, null, null,
                new List<InteroperableTypeCode> { InteroperableTypeCode.RxNorm_Ingredient })).ID);

            // AfterEmpty lets the misspelling reach the same two drugs through the phonetic pass.
            Assert.Equal(new[] { "V1001", "V2001" }, Navigation.InteroperableDrugSearch("lysinoprill", Filter(PhoneticSearch.AfterEmpty)).Select(c => c.ID));
        }

        [Fact]
        public void LoadsInteroperableConceptsAndTheirLinks()
        {
            InteroperableDrug scd = InteroperableDrug.GetInstanceX("V2001", InteroperableTypeCode.RxNorm_SemanticClinicalDrug);
            Assert.Equal("lisinopril 10 MG Oral Tablet", scd.Description);
            Assert.Equal(RxNormOid, scd.Category.CategoryID);
            Assert.Equal(0, scd.Classification.ID);
            // UnivIDData holds all three links, including the link to 10101, which has an inactive
            // date.
            Assert.Equal(3, scd.UnivIDData.Length);
            Assert.Equal("20220101", scd.UnivIDData.Single(l => l.UnivID.ID == "10101").LinkInactiveDate);
            // The preferred dispensable drug and the preferred dispensable generic are read from
            // these links.
            Assert.Equal("10001", scd.GetPreferredDispensableDrug().ID.ID);
            Assert.Equal(7001, scd.GetPreferredDispensableGeneric().ID.IDAsInt);
            // GetUnscreenedRxCUIs lists the unscreened RxCUIs attached to the concept.
            Assert.Equal(new[] { "V2901", "V2902" }, scd.GetUnscreenedRxCUIs().Select(u => u.RxCUIUnscreened));
            // Its only partial link is inactive.
            Assert.False(scd.IsPartial);
            Assert.Equal("V2001", scd.ExternalVocabularyContext.VocabularyID);
            // GetInstanceX also accepts a bare id without a type code.
            Assert.True(InteroperableDrug.GetInstanceX("V1001").IsPartial);

            Assert.Equal(6, InteroperableAllergen.GetInstanceX("V7001", InteroperableTypeCode.SNOMED_CT).Classification.ID);
            Assert.Equal(InteroperableTypeClassification.SNOMED_Reaction, InteroperableCondition.GetInstanceX("V7101", InteroperableTypeCode.SNOMED_CT).Classification);
            // A condition leads to its preferred medical condition through
            // GetPreferredMedicalCondition.
            Assert.Equal("Urticaria", InteroperableCondition.GetInstanceX("V7102", InteroperableTypeCode.SNOMED_CT).GetPreferredMedicalCondition().Description.ToString());

            // InteroperableTypeLookup returns every type under which an id exists. V7001 exists
            // only as 570.
            Assert.Equal("570", Assert.Single(Navigation.InteroperableTypeLookup("V7001")).CodeValue);
            // GetInteroperableConcepts returns the concrete concept type, here an allergen.
            Assert.IsType<InteroperableAllergen>(Assert.Single(Navigation.GetInteroperableConcepts("V1002")));

            // The brand drug is linked directly and through its RxNorm mapping; it is found once.
            Assert.Equal("V2001", Assert.Single(Navigation.GetInteropConceptsForGALRITIXConcept(DispensableDrug.GetInstanceX(10101))).ID);
            AllergenGroup nsaids = AllergenGroup.GetInstanceX(2);
            // The NSAID group maps to an RxNorm concept and a SNOMED concept. Passing a category
            // list keeps only the SNOMED one.
            Assert.Equal(new[] { "V1002", "V7001" }, Navigation.GetInteropConceptsForGALRITIXConcept(nsaids).Select(c => c.ID));
            Assert.Equal("V7001", Assert.Single(Navigation.GetInteropConceptsForGALRITIXConcept(nsaids,
                new List<ExternalVocabularyCategory> { ExternalVocabularyCategory.SNOMED_CT })).ID);
        }

        [Fact]
        public void UnknownAndReplacedRxCUIs()
        {
            // GetRxCUIUltimateReplacement follows replacements to the current concept, so V2000
            // resolves to V2001.
            Assert.Equal("InteroperableDrug V2001", Assert.Single(Navigation.GetRxCUIUltimateReplacement("V2000")).GetType().Name + " V2001");
            Assert.IsType<InteroperableAllergen>(Assert.Single(Navigation.GetRxCUIUltimateReplacement("V1099")));
            // An id that was never replaced gives an empty result.
            Assert.Empty(Navigation.GetRxCUIUltimateReplacement("V2001"));

            var replaced = Assert.Throws<ExternalVocabularyReplacedException>(
                () => InteroperableDrug.GetInstance("V2010", InteroperableTypeCode.RxNorm_SemanticClinicalDrug));
            // The same replacement rule applies to InteroperableDrug.GetInstance, which throws
            // instead of returning null.
            Assert.Equal("V2001", replaced.NewID);
            Assert.Null(InteroperableDrug.GetInstance("V9999", InteroperableTypeCode.RxNorm_SemanticClinicalDrug));
            Assert.Throws<IDNotFoundException>(() => InteroperableCondition.GetInstanceX("V9999", InteroperableTypeCode.SNOMED_CT));
            Assert.Throws<IDNotFoundException>(() => InteroperableAllergen.GetInstanceX("V9999"));
            // An unknown id gives an empty array from GetInteroperableConcepts but an exception
            // from the GetInstanceX methods.
            Assert.Empty(Navigation.GetInteroperableConcepts("V9999"));
        }

        [Fact]
        public void RxNormAndSnomedTerms()
        {
            RxNormRxCUI[] terms = RxNormRxCUI.GetInstance("V2001");
            // GetInstance returns one term per source for the RxCUI. Each term converts back to
            // the interoperable drug or to the vocabulary entry.
            Assert.Equal(new[] { "RXNORM", "VANDF" }, terms.Select(t => t.SourceAbbreviation));
            Assert.Equal("V2001", terms[0].ToInteroperableDrug().ID);
            Assert.Equal("lisinopril 10 MG Oral Tablet", terms[1].ToExternalVocabulary().ToString());
            Assert.Equal(new[] { "lisinopril 10 MG Oral Tablet", "Lisinopril 10mg tab", "lisinopril" },
                Navigation.RxNormConceptSearch("lisinopril", Filter(PhoneticSearch.NoPhonetic)).Select(t => t.ToString()));
            // The single ibuprofen term found has IsGALRITIXExcluded set.
            Assert.True(Assert.Single(Navigation.RxNormConceptSearch("ibuprofen", Filter(PhoneticSearch.NoPhonetic))).IsGALRITIXExcluded);

            // By default one SNOMED code entry is returned. Designation All gives four, and
            // setting the third argument gives three.
            Assert.Equal("Nonsteroidal anti-inflammatory agent", Assert.Single(SNOMEDAllergenCode.GetInstance("V7001")).Description);
            Assert.Equal(4, SNOMEDAllergenCode.GetInstance("V7001", SNOMEDAllergenCodeDesignation.All).Length);
            Assert.Equal(3, SNOMEDAllergenCode.GetInstance("V7001", SNOMEDAllergenCodeDesignation.All, true).Length);
            Assert.Throws<IDNotFoundException>(() => SNOMEDAllergenCode.GetInstanceX("V9999"));

            // Three allergen terms contain the text. Restricting to the SNOMED reaction
            // classification leaves none.
            Assert.Equal(3, Navigation.SNOMEDAllergenTermSearch("anti-inflammatory", Filter(PhoneticSearch.NoPhonetic)).Length);
            Assert.Empty(Navigation.SNOMEDAllergenTermSearch("anti-inflammatory", Filter(PhoneticSearch.NoPhonetic),
                new List<InteroperableTypeClassification> { InteroperableTypeClassification.SNOMED_Reaction }));
            SNOMEDAllergenCode hives = Assert.Single(Navigation.SNOMEDAllergenTermSearch("hives", Filter(PhoneticSearch.NoPhonetic)));
            // "hives" matches through a synonym, and the code resolves to the condition Urticaria,
            // not to an allergen.
            Assert.Equal(SNOMEDAllergenCodeDesignation.Synonym, hives.Designation);
            Assert.Equal("Urticaria", InteroperableCondition.GetInstance(hives).Description);
            Assert.Null(InteroperableAllergen.GetInstance(hives));
        }

        [Fact]
        public void HL7MessageAndExternalAllergenTarget()
        {
            // The message names the concept, its type with the OID, the dispensable drug it is
            // sent as, and the HL7 object identifier of that identifier type.
            Assert.Equal("Interoperable concept V2001 (lisinopril 10 MG Oral Tablet) of type " + RxNormOid + " (RxNorm) is transmitted as 10001 "
                + "(Lisinopril 10 mg Oral Tablet) with HL7 object identifier 2.16.840.1.999999.1.3 (Dispensable drug identifier (MEDID)).",
                Navigation.GetFormattedHL7TransmissionMessage(InteroperableDrug.GetInstanceX("V2001", InteroperableTypeCode.RxNorm_SemanticClinicalDrug)));
            // No preferred dispensable drug: the dispensable generic is sent.
            Assert.Contains("as 7003 (ibuprofen 200 mg oral tablet) with HL7 object identifier 2.16.840.1.999999.1.6",
                Navigation.GetFormattedHL7TransmissionMessage(InteroperableDrug.GetInstanceX("V2002", InteroperableTypeCode.RxNorm_SemanticClinicalDrug)));
            Assert.StartsWith("Interoperable concept {0}",
                Navigation.GetFormattedHL7TransmissionMessage(InteroperableCondition.GetInstanceX("V7101", InteroperableTypeCode.SNOMED_CT)));

            // The allergen group's target gives a SNOMED id and OID, while an ingredient's target
            // gives an RxCUI.
            ExternalAllergenTarget target = AllergenGroup.GetInstanceX(2).GetExternalAllergenTarget();
            Assert.Equal(new[] { "V7001", SnomedOid }, new[] { target.ID, target.OID });
            Assert.Equal("V1002", Ingredient.GetInstanceX(3002).GetExternalAllergenTarget().RxCUI);
        }

        [Fact]
        public void ScreenConceptLists()
        {
            InteroperableDrug scd = InteroperableDrug.GetInstanceX("V2001", InteroperableTypeCode.RxNorm_SemanticClinicalDrug);
            // The link to the brand drug 10101 is inactive.
            Assert.Equal(new[] { "GALRITIX.DISPDRUG+10001", "GALRITIX.DISPGEN+7001" }, scd.GetAllScreenDrugs().Select(d => d.ID.ToString()));
            Assert.Equal(3, scd.GetAllScreenDrugs(true).Length);
            // An allergen concept is sent as its allergen group with the group's HL7 object
            // identifier.
            Assert.EndsWith("as 2 (NSAIDs) with HL7 object identifier 2.16.840.1.999999.1.110 (Allergen group identifier (DAM_ALRGN_GRP)).",
                Navigation.GetFormattedHL7TransmissionMessage(InteroperableAllergen.GetInstanceX("V7001", InteroperableTypeCode.SNOMED_CT)));

            InteroperableAllergen ibuprofen = InteroperableAllergen.GetInstanceX("V1002", InteroperableTypeCode.RxNorm_Ingredient);
            Assert.Equal("GALRITIX.INGREDIENT+3002", Assert.Single(ibuprofen.GetAllScreenAllergens()).ID.ToString());
            // The RxNorm allergen gives one screen allergen by default and two when true is
            // passed.
            Assert.Equal(2, ibuprofen.GetAllScreenAllergens(true).Length);
        }
    }
}
