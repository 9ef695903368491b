/*
 * Exercises the drug-concept API against the shared test database. Each fact fetches concepts by
 * id with GetInstanceX, walks to related concepts, and compares the returned ids, descriptions or
 * amounts with fixed expectations. The ids, names and filter helpers reduce API results to plain
 * arrays, so Assert.Equal checks both content and order; where the order is not part of the
 * expectation, the test sorts first. Brand and generic paths are checked from both ends, for
 * example 2101 reached from generic 1001 and 1001 reached from 2101. Strengths,
 * inactive-ingredient lookups, ingredient search and external-vocabulary mapping are checked on
 * the same data. The "db" collection keeps xUnit from running these classes in parallel with each
 * other.
 */
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using BrimeDex.DIF4.Core;
using Xunit;

namespace BrimeDex.DIF4.Tests
{
    /// <summary>
    /// Navigate the concept hierarchy; ingredients, strengths and inactive ingredients;
    /// search and inspect ingredients.
    /// </summary>
    [Collection("db")]
    public class HierarchyAndIngredientTests
    {
        /// <summary>
        /// Projects each item's ID.ID string in enumeration order. xUnit compares arrays element by
        /// element, so every assertion built on this helper also fixes the order the API returns.
        /// </summary>
        private static string[] ids(IEnumerable<IUnivIDObject> items)
        {
            return items.Select(i => i.ID.ID).ToArray();
        }

        /// <summary>
        /// The same reduction for code-description lists, using the Description text, so route and
        /// dose-form results compare as plain names such as "oral" or "tablet".
        /// </summary>
        private static string[] names(IEnumerable<CodeDescription> items)
        {
            return items.Select(i => i.Description.ToString()).ToArray();
        }

        /// <summary>
        /// Sets only the search method and leaves every other filter property at its default, so
        /// each search assertion varies one thing.
        /// </summary>
        private static SearchFilter filter(SearchMethod method)
        {
            SearchFilter f = new SearchFilter();
            f.SearchMethod = method;
            return f;
        }

        [Fact]
        public void BrandSideWalksDownAndAcrossToGenerics()
        {
            // Brand name 2101 is walked down through its routed (4101), routed dose form (8101),
            // dispensable (10101) and packaged levels, then across to generic 1001 and generic
            // name 2001.
            DrugName zestrilo = DrugName.GetInstanceX(2101);
            Assert.Equal(new[] { "4101" }, ids(zestrilo.GetRoutedDrugs()));
            Assert.Equal(new[] { "8101" }, ids(zestrilo.GetRoutedDoseFormDrugs()));
            Assert.Equal(new[] { "10101" }, ids(zestrilo.GetDispensableDrugs()));
            Assert.Equal(new[] { "00002000130" }, ids(zestrilo.GetPackagedDrugs()));
            Assert.Equal(new[] { "1001" }, ids(zestrilo.GetGenericDrugs()));
            Assert.Equal(new[] { "2001" }, ids(zestrilo.GetGenericDrugNames()));
            // Equivalents share a generic concept of the same level, and never include the drug itself.
            Assert.Equal(new[] { "2001" }, ids(zestrilo.GetEquivalentItems()));
            // The equivalent packaged drug is 00001000110, not the brand's own package 00002000130
            // returned by GetPackagedDrugs above.
            Assert.Equal(new[] { "00001000110" }, ids(zestrilo.GetEquivalentPackagedDrugs()));

            // At each lower brand level the equivalent sits at the same level on the generic side:
            // 4101 leads to 4001, 8101 to 8001 and 10101 to 10001.
            RoutedDrug routed = RoutedDrug.GetInstanceX(4101);
            Assert.Equal(new[] { "5001" }, ids(routed.GetRoutedGenerics()));
            Assert.Equal(new[] { "7001" }, ids(routed.GetDispensableGenerics()));
            Assert.Equal(new[] { "4001" }, ids(routed.GetEquivalentItems()));
            Assert.Equal(new[] { "2001" }, ids(routed.GetGenericDrugNames()));

            RoutedDoseFormDrug rdf = RoutedDoseFormDrug.GetInstanceX(8101);
            Assert.Equal(new[] { "6001" }, ids(rdf.GetRoutedDoseFormGenerics()));
            Assert.Equal(new[] { "8001" }, ids(rdf.GetEquivalentItems()));
            Assert.Equal(new[] { "00001000110" }, ids(rdf.GetEquivalentPackagedDrugs()));

            DispensableDrug disp = DispensableDrug.GetInstanceX(10101);
            Assert.Equal(new[] { "7001" }, ids(disp.GetDispensableGenerics()));
            Assert.Equal(new[] { "10001" }, ids(disp.GetEquivalentItems()));
            Assert.Equal(new[] { "00001000110" }, ids(disp.GetEquivalentPackagedDrugs()));
            Assert.Equal(new[] { "00002000130" }, ids(disp.GetPackagedDrugs()));
            // Assert.Single fails unless exactly one id and description pair comes back, and
            // returns that pair for the field checks.
            ConceptIDAndDescription generic = Assert.Single(disp.GetGenericDrugIDAndDescription());
            Assert.Equal("2001", generic.ConceptID);
            Assert.Equal("Lisinopril", generic.ConceptDescription);
            // Dispensable drug 10005 checks that a search term carries the medical-supply flag as
            // well as its text.
            DispensableDrugSearchTerm term = Assert.Single(DispensableDrug.GetInstanceX(10005).GetSearchTerms());
            Assert.Equal("APAP IV Infusion Set", term.SearchText.ToString());
            Assert.True(term.IsMedicalSupply);
        }

        [Fact]
        public void GenericSideWalksDownAndOverToBrandConcepts()
        {
            GenericDrug lisinopril = GenericDrug.GetInstanceX(1001);
            // From the generic side, 1001 lists both its generic name 2001 and the brand name
            // 2101, and also reaches 7002 and 00001000210, which the brand side does not.
            Assert.Equal(new[] { "2001", "2101" }, ids(lisinopril.GetDrugNames()));
            Assert.Equal(new[] { "5001" }, ids(lisinopril.GetRoutedGenerics()));
            Assert.Equal(new[] { "6001" }, ids(lisinopril.GetRoutedDoseFormGenerics()));
            Assert.Equal(new[] { "7001", "7002" }, ids(lisinopril.GetDispensableGenerics()));
            Assert.Equal(new[] { "00001000110", "00001000210", "00002000130" }, ids(lisinopril.GetPackagedDrugs()));
            // GetBrandNames returns search terms rather than concepts; the single Zestrilo term is
            // reused below as a filter.
            GenericDrugConceptSearchTerm brand = Assert.Single(lisinopril.GetBrandNames());
            Assert.Equal("Zestrilo", brand.SearchText.ToString());
            Assert.Equal(new[] { "2101" }, ids(lisinopril.GetBrandNameDrugConcepts()));

            RoutedGeneric routed = RoutedGeneric.GetInstanceX(5001);
            Assert.Equal(new[] { "4001", "4101" }, ids(routed.GetRoutedDrugs()));
            Assert.Equal(new[] { "6001" }, ids(routed.GetRoutedDoseFormGenerics()));
            // Filtered by the Zestrilo term, only the brand routed drug 4101 remains of the two
            // routed drugs 4001 and 4101.
            Assert.Equal(new[] { "4101" }, ids(routed.GetBrandNameDrugConcepts(brand)));

            RoutedDoseFormGeneric rdf = RoutedDoseFormGeneric.GetInstanceX(6001);
            Assert.Equal(new[] { "8001", "8101" }, ids(rdf.GetRoutedDoseFormDrugs()));
            Assert.Equal(new[] { "8101" }, ids(rdf.GetBrandNameDrugConcepts()));

            DispensableGeneric dg = DispensableGeneric.GetInstanceX(7001);
            Assert.Equal(new[] { "10001", "10101" }, ids(dg.GetDispensableDrugs()));
            Assert.Equal(new[] { "00001000110", "00002000130" }, ids(dg.GetPackagedDrugs()));
            Assert.Equal(new[] { "10101" }, ids(dg.GetBrandNameDrugConcepts()));
            // Brand names are compared by their SearchText, because the terms are not
            // IUnivIDObject and cannot go through ids.
            Assert.Equal(new[] { "Zestrilo" }, dg.GetBrandNames().Select(t => t.SearchText.ToString()).ToArray());

            // A search-term filter of another generic's brand removes every brand concept.
            GenericDrugConceptSearchTerm ibuprex = Assert.Single(GenericDrug.GetInstanceX(1002).GetBrandNames());
            // Filtered by the Ibuprex term, both a generic whose brand list would otherwise hold
            // Zestrilo (7001) and one without it (7002) return nothing.
            Assert.Empty(DispensableGeneric.GetInstanceX(7002).GetBrandNameDrugConcepts(ibuprex));
            Assert.Empty(dg.GetBrandNameDrugConcepts(ibuprex));
        }

        [Fact]
        public void PackagedDrugNamesItsParents()
        {
            // A packaged drug exposes each ancestor as a single-valued property rather than a
            // list, and each points to the same chain walked in the first test.
            PackagedDrug pd = PackagedDrug.GetInstanceX("00002000130");
            Assert.Equal("10101", pd.DispensableDrug.ID.ID);
            Assert.Equal("8101", pd.RoutedDoseFormDrug.ID.ID);
            Assert.Equal("4101", pd.RoutedDrug.ID.ID);
            Assert.Equal("2101", pd.DrugName.ID.ID);
            Assert.Equal("7001", pd.DispensableGeneric.ID.ID);
        }

        [Fact]
        public void RoutesAndDoseFormsComeFromTheLevelsBelow()
        {
            // A drug name's routes and dose forms are gathered from the levels below it. For 2003
            // they span two routes and two dose forms, in the order asserted.
            Assert.Equal(new[] { "oral", "intravenous" }, names(DrugName.GetInstanceX(2003).GetRoutes()));
            Assert.Equal(new[] { "tablet", "solution" }, names(DrugName.GetInstanceX(2003).GetDoseForms()));
            Assert.Equal(new[] { "tablet", "capsule" }, names(GenericDrug.GetInstanceX(1002).GetDoseForms()));
            // Routed drug 4102 lists only capsule, while generic 1002 above lists both tablet and
            // capsule.
            Assert.Equal(new[] { "capsule" }, names(RoutedDrug.GetInstanceX(4102).GetDoseForms()));
        }

        [Fact]
        public void ReplacementsLeadFromRetiredConceptsOnly()
        {
            // Retired name 13001 leads to 2101 and has no dispensable drugs of its own. The active
            // 2101 has no replacements, and ingredient 13010 leads to 3003.
            DrugName retired = DrugName.GetInstanceX(13001);
            Assert.Equal(new[] { "2101" }, ids(retired.GetReplacementDrugs()));
            Assert.Empty(retired.GetDispensableDrugs());
            Assert.Empty(DrugName.GetInstanceX(2101).GetReplacementDrugs());
            Assert.Equal(new[] { "3003" }, ids(Ingredient.GetInstanceX(13010).GetReplacementIngredients()));
        }

        [Fact]
        public void IngredientsOfDrugsAtEachLevel()
        {
            // The order of a combination's ingredients is not part of the expectation, so the ids
            // are sorted before comparing.
            Assert.Equal(new[] { "3003", "3004" }, ids(DispensableDrug.GetInstanceX(10104).GetIngredients()).OrderBy(s => s).ToArray());
            Assert.Equal(new[] { "3003", "3004" }, ids(GenericDrug.GetInstanceX(1004).GetIngredients()).OrderBy(s => s).ToArray());
            Assert.Equal(new[] { "3001" }, ids(PackagedDrug.GetInstanceX("00002000130").GetIngredients()));
            Assert.Equal(new[] { "3002" }, ids(DispensableGeneric.GetInstanceX(7004).GetIngredients()));
        }

        [Fact]
        public void StrengthsComeFromTheDispensableGenericsIngredientStrengths()
        {
            // A single-ingredient dispensable drug takes its 10 mg strength from ingredient 3001
            // with type NotSpecified. The cast from StrengthIngredient to Ingredient is needed to
            // read its ID.
            DispensableDrug lisinopril = DispensableDrug.GetInstanceX(10001);
            Assert.Equal(10m, lisinopril.Strength.Amount);
            Assert.Equal("mg", lisinopril.Strength.Unit.Description.ToString());
            Assert.Equal("3001", ((Ingredient)lisinopril.StrengthIngredient).ID.ID);
            Assert.Equal(IngredientStrengthTypeCode.NotSpecified, lisinopril.StrengthTypeCode);

            // An IV dispensable generic carries a compound unit, which is reported through the
            // same Unit description as "mg/mL".
            DispensableGeneric iv = DispensableGeneric.GetInstanceX(7006);
            Assert.Equal(10m, iv.Strength.Amount);
            Assert.Equal("mg/mL", iv.Strength.Unit.Description.ToString());

            // A combination has no single strength; each ingredient's strength is asked for by ingredient.
            DispensableGeneric combo = DispensableGeneric.GetInstanceX(7007);
            // The parameterless overload returns every ingredient strength, two for this
            // two-ingredient combination. Passing null returns null rather than throwing.
            Assert.Equal(2, combo.GetNDDFIngredientStrength().Length);
            Assert.Null(combo.GetNDDFIngredientStrength(null));
            Assert.Null(combo.Strength);
            IngredientStrength oxy = combo.GetNDDFIngredientStrength(Ingredient.GetInstanceX(3004));
            Assert.Equal(5m, oxy.Strength.Amount);
            // For salt ingredient 3004, GetAppropriateStrength with Base gives 4.4815 against the
            // stated 5, so the strength type chosen changes the amount.
            Assert.Equal(4.4815m, oxy.GetAppropriateStrength(IngredientStrengthTypeCode.Base).Amount);
            Assert.Equal(325m, combo.GetNDDFIngredientStrength(Ingredient.GetInstanceX(3003)).Strength.Amount);
        }

        [Fact]
        public void InactiveIngredientsAndResearchShare()
        {
            // The lookup for 7001 covers two products, all of them researched, and lists three
            // inactive ingredients in alphabetical order.
            InactiveIngredientLookup lookup = DispensableGeneric.GetInstanceX(7001).GetInactiveIngredients();
            Assert.Equal(2, lookup.TotalProductsCount);
            Assert.Equal(100.0m, lookup.PercentageProductsResearched);
            Assert.Equal(new[] { "FD&C Yellow No. 6", "lactose monohydrate", "magnesium stearate" },
                lookup.GetIngredients().Select(i => i.Ingredient.Description.ToString()).ToArray());
            // With two products all researched, 50.0 matches an ingredient found in one of them
            // and 100.0 one found in both.
            Assert.Equal(new[] { 50.0m, 100.0m, 50.0m }, lookup.GetIngredients().Select(i => i.PercentagePresent).ToArray());

            // At the drug-name level only half of the products under 2001 are researched.
            Assert.Equal(50.0m, DrugName.GetInstanceX(2001).GetInactiveIngredients().PercentageProductsResearched);
            // 10003 returns a lookup with zero percent and no ingredients, but 10002 returns null,
            // so callers must handle both an empty lookup and no lookup.
            InactiveIngredientLookup none = DispensableDrug.GetInstanceX(10003).GetInactiveIngredients();
            Assert.Equal(0m, none.PercentageProductsResearched);
            Assert.Empty(none.GetIngredients());
            Assert.Null(DispensableDrug.GetInstanceX(10002).GetInactiveIngredients());

            // The evaluation flag is per package: 00001000110 has one and 00001000350 does not.
            Assert.True(PackagedDrug.GetInstanceX("00001000110").HasInactiveIngredientEvaluation);
            Assert.False(PackagedDrug.GetInstanceX("00001000350").HasInactiveIngredientEvaluation);
        }

        [Fact]
        public void IngredientSearchMatchesTextThenSoundsLike()
        {
            // The default search returns base 3005 before salt 3004 for "oxycodone", in the order
            // asserted.
            Assert.Equal(new[] { "3005", "3004" }, ids(Navigation.IngredientSearch("oxycodone")));
            // Contains matches a word inside a longer description, so "hydrochloride" finds only
            // the salt.
            Assert.Equal(new[] { "3004" }, ids(Navigation.IngredientSearch("hydrochloride", filter(SearchMethod.Contains))));
            // Exhaustive matches all the words regardless of their order in the description.
            Assert.Equal(new[] { "3004" }, ids(Navigation.IngredientSearch("hydrochloride oxycodone", filter(SearchMethod.Exhaustive))));
            // TextEquals returns only the whole-description match 3005 and leaves out the salt,
            // even though its description starts with the same word.
            Assert.Equal(new[] { "3005" }, ids(Navigation.IngredientSearch("Oxycodone", filter(SearchMethod.TextEquals))));
            // No text match, so the phonetic search runs.
            Assert.Equal(new[] { "3003" }, ids(Navigation.IngredientSearch("asetaminofen")));
            // When neither text nor phonetic search matches, the result is empty. An empty search
            // string throws instead.
            Assert.Empty(Navigation.IngredientSearch("zzqx"));
            Assert.Throws<ArgumentException>(() => Navigation.IngredientSearch(""));
        }

        [Fact]
        public void IsMappedToExternalVocabularyTestsThisConcept()
        {
            // A type code can be fetched by its code string here or taken from a predefined member
            // such as RxNorm_SemanticClinicalDrug.
            ExternalVocabularyTypeCode rxnormIngredient = ExternalVocabularyTypeCode.GetInstanceX("500");
            Assert.True(Ingredient.GetInstanceX(3001).IsMappedToExternalVocabulary("V1001", rxnormIngredient));
            // The pairs exist, but are mapped to other concepts.
            Assert.False(Ingredient.GetInstanceX(3002).IsMappedToExternalVocabulary("V1001", rxnormIngredient));
            Assert.False(DispensableDrug.GetInstanceX(10003).IsMappedToExternalVocabulary("V2001", ExternalVocabularyTypeCode.RxNorm_SemanticClinicalDrug));
            // The same mapping check is also available on AllergenGroup, with its own vocabulary
            // type code.
            Assert.False(AllergenGroup.GetInstanceX(1).IsMappedToExternalVocabulary("V7001", ExternalVocabularyTypeCode.GetInstanceX("570")));
        }

        [Fact]
        public void IngredientNamesItsBaseStatusAndGenericDrugs()
        {
            // The salt 3004 names 3005 as its HICRoot; the cast to Ingredient is needed to read
            // the ID.
            Ingredient salt = Ingredient.GetInstanceX(3004);
            Assert.Equal("oxycodone hydrochloride", salt.Description.ToString());
            Assert.Equal("3005", ((Ingredient)salt.HICRoot).ID.ID);
            // The active salt has status code 0, while 13010, which has a replacement ingredient,
            // has status 1.
            Assert.Equal("0", salt.StatusCode.CodeValue);
            Assert.Equal(new[] { "1004" }, ids(salt.GetGenericDrugs()));
            Assert.Equal(new[] { "1003", "1004" }, ids(Ingredient.GetInstanceX(3003).GetGenericDrugs()));
            Assert.Equal("1", Ingredient.GetInstanceX(13010).StatusCode.CodeValue);
            // The group ids are sorted before comparing, and string order places "21" between "2"
            // and "4".
            Assert.Equal(new[] { "2", "21", "4" }, Ingredient.GetInstanceX(3006).GetAllergenGroups().Select(g => g.ID.ID).OrderBy(i => i));
            // ID.ToString() gives the whole classification key as one string.
            Assert.Equal("GALRITIX.CLASS+1-28080400", Assert.Single(Ingredient.GetInstanceX(3006).GetClassifications()).ID.ToString());
            Assert.Empty(Ingredient.GetInstanceX(13010).GetClassifications());

            // GetInstance returns null for an unknown id, while GetInstanceX throws
            // IDNotFoundException. The tests use GetInstanceX so that missing fixture data fails
            // loudly.
            Assert.Null(Ingredient.GetInstance(99999));
            Assert.Throws<IDNotFoundException>(() => Ingredient.GetInstanceX(99999));
        }
    }
}
