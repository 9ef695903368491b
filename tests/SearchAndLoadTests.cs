/*
 * Runs the Navigation searches and the GetInstance loaders against the sample database that the
 * shared "db" collection fixture builds, and compares ordered id lists with fixed expectations.
 * The helpers ids and filter reduce each result set to id strings and build a SearchFilter with a
 * chosen method and an optional phonetic mode. The tests cover the eight concept levels, each
 * search method, the phonetic fallback, brand names as search terms, the filter objects, rejected
 * input, NDC lookup, loading by id, and extended properties read through three paths. Every class
 * in the collection shares one database and the library's connection settings, so each expectation
 * depends only on the sample data as loaded.
 */
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using BrimeDex.DIF4.Core;
using Xunit;

namespace BrimeDex.DIF4.Tests
{
    /// <summary>
    /// Search drug concepts by name, search packaged drugs and NDCs, load concepts by id.
    /// </summary>
    [Collection("db")]
    public class SearchAndLoadTests
    {
        /// <summary>
        /// Reduces each result to its ID.ID string. Assert.Equal compares arrays element by
        /// element, so each expected array also fixes the order the search returns.
        /// </summary>
        private static string[] ids(IEnumerable<IUnivIDObject> items)
        {
            return items.Select(i => i.ID.ID).ToArray();
        }

        /// <summary>
        /// Sets only SearchMethod on a fresh SearchFilter. PhoneticSearch is assigned only when an
        /// argument is given, so a null argument keeps whatever the SearchFilter constructor sets.
        /// </summary>
        private static SearchFilter filter(SearchMethod method, PhoneticSearch phonetic = null)
        {
            SearchFilter f = new SearchFilter();
            f.SearchMethod = method;
            if (phonetic != null)
                f.PhoneticSearch = phonetic;
            return f;
        }

        /// <summary>
        /// Sends one fragment, "lisin", through each of the eight level searches, each with a
        /// default SearchFilter and an empty filter for that level. Each level returns its own
        /// concept ids, so a wrong table or join at any level shows up as a wrong id.
        /// </summary>
        [Fact]
        public void NameSearchFindsConceptsAtAllEightLevels()
        {
            Assert.Equal(new[] { "2001" }, ids(Navigation.DrugNameSearch("lisin", new SearchFilter(), new DrugNameFilter())));
            Assert.Equal(new[] { "4001" }, ids(Navigation.RoutedDrugSearch("lisin", new SearchFilter(), new RoutedDrugFilter())));
            Assert.Equal(new[] { "8001" }, ids(Navigation.RoutedDoseFormDrugSearch("lisin", new SearchFilter(), new RoutedDoseFormDrugFilter())));
            // At the dispensable drug and dispensable generic levels the same fragment matches two
            // concepts, where the other levels match one.
            Assert.Equal(new[] { "10001", "10002" }, ids(Navigation.DispensableDrugSearch("lisin", new SearchFilter(), new DispensableDrugFilter())));
            Assert.Equal(new[] { "1001" }, ids(Navigation.GenericDrugSearch("lisin", new SearchFilter(), new GenericDrugFilter())));
            Assert.Equal(new[] { "5001" }, ids(Navigation.RoutedGenericDrugSearch("lisin", new SearchFilter(), new RoutedGenericDrugFilter())));
            Assert.Equal(new[] { "6001" }, ids(Navigation.RoutedDoseFormGenericDrugSearch("lisin", new SearchFilter(), new RoutedDoseFormGenericDrugFilter())));
            Assert.Equal(new[] { "7001", "7002" }, ids(Navigation.DispensableGenericDrugSearch("lisin", new SearchFilter(), new DispensableGenericDrugFilter())));
        }

        [Fact]
        public void EachSearchMethodMatchesItsWay()
        {
            // TextEquals returns only 2003. The Contains call below, with the same word in lower
            // case, also returns 2004, so 2004 holds the word inside a longer text.
            Assert.Equal(new[] { "2003" }, ids(Navigation.DrugNameSearch("Acetaminophen", filter(SearchMethod.TextEquals), new DrugNameFilter())));
            Assert.Equal(new[] { "2003", "2004" }, ids(Navigation.DrugNameSearch("acetaminophen", filter(SearchMethod.Contains), new DrugNameFilter())));
            // StartsWith on the fragment "acetam" returns both routed drugs, 4003 and 4004. The
            // route filter further down narrows this same pair.
            Assert.Equal(new[] { "4003", "4004" }, ids(Navigation.RoutedDrugSearch("acetam", filter(SearchMethod.StartsWith), new RoutedDrugFilter())));
            // Exhaustive: every word somewhere in the text, in any order.
            Assert.Equal(new[] { "10004", "10103" }, ids(Navigation.DispensableDrugSearch("tablet 500", filter(SearchMethod.Exhaustive), new DispensableDrugFilter())));
            // Exhaustive works the same way for packaged drugs. Their ids are eleven-digit NDC
            // strings, not numeric ids.
            Assert.Equal(new[] { "00002000320", "00003000110" }, ids(Navigation.PackagedDrugSearch("tablet 500", filter(SearchMethod.Exhaustive), new PackagedDrugFilter())));
        }

        [Fact]
        public void PhoneticSearchRunsOnlyWhenAllowedAndTextFindsNothing()
        {
            // "Lysinoprill" has no text match but the same Metaphone key as Lisinopril.
            Assert.Equal(new[] { "2001" }, ids(Navigation.DrugNameSearch("Lysinoprill", new SearchFilter(), new DrugNameFilter())));
            // With a default SearchFilter the phonetic fallback also reaches the dispensable
            // generic and dispensable drug levels. It returns the same ids that "lisin" finds
            // there.
            Assert.Equal(new[] { "7001", "7002" }, ids(Navigation.DispensableGenericDrugSearch("Lysinoprill", new SearchFilter(), new DispensableGenericDrugFilter())));
            Assert.Equal(new[] { "10001", "10002" }, ids(Navigation.DispensableDrugSearch("Lysinoprill", new SearchFilter(), new DispensableDrugFilter())));
            // With NoPhonetic the misspelling finds nothing: StartsWith has no text hit, and the
            // fallback is switched off.
            Assert.Empty(Navigation.DrugNameSearch("Lysinoprill", filter(SearchMethod.StartsWith, PhoneticSearch.NoPhonetic), new DrugNameFilter()));
            // PhoneticOnly skips the text search.
            Assert.Equal(new[] { "5001" }, ids(Navigation.RoutedGenericDrugSearch("Lysinoprill oral", filter(SearchMethod.TextEquals, PhoneticSearch.PhoneticOnly), new RoutedGenericDrugFilter())));
        }

        [Fact]
        public void GenericSearchMatchesBrandNamesAsSearchTerms()
        {
            // The generic found by a brand-name fragment is 1001. The asserts below show that its
            // SearchTerm holds the matched brand text "Zestrilo" and its NameTypeCode is
            // BrandName, not the generic's own name.
            GenericDrug[] byBrand = Navigation.GenericDrugSearch("zestr", new SearchFilter(), new GenericDrugFilter());
            Assert.Equal(new[] { "1001" }, ids(byBrand));
            Assert.Equal("Zestrilo", byBrand[0].SearchTerm.SearchText.ToString());
            Assert.Equal(DrugNameTypeCode.BrandName, byBrand[0].NameTypeCode);

            // The same brand match works at the routed dose-form generic level and returns only
            // 6003.
            RoutedDoseFormGeneric[] capsule = Navigation.RoutedDoseFormGenericDrugSearch("ibuprex", new SearchFilter(), new RoutedDoseFormGenericDrugFilter());
            Assert.Equal(new[] { "6003" }, ids(capsule));

            // Aspirin is a branded generic: its generic name counts as both.
            Assert.Equal(DrugNameTypeCode.Both, Navigation.GenericDrugSearch("aspirin", new SearchFilter(), new GenericDrugFilter())[0].NameTypeCode);
            // A name that is only generic reports GenericName. Aspirin, just above, reports Both.
            Assert.Equal(DrugNameTypeCode.GenericName, Navigation.GenericDrugSearch("ibuprofen", new SearchFilter(), new GenericDrugFilter())[0].NameTypeCode);
        }

        [Fact]
        public void DispensableSearchTermsAreFilteredBySupplyAndType()
        {
            // IncludeSearchTerms is set to true, so "APAP" matches through dispensable search
            // terms.
            DispensableDrugFilter f = new DispensableDrugFilter { IncludeSearchTerms = true };
            Assert.Equal(new[] { "10004", "10103", "10005" }, ids(Navigation.DispensableDrugSearch("APAP", filter(SearchMethod.Contains), f)));
            // With a default DispensableDrugFilter the same search returns nothing, so search
            // terms are matched only when the filter asks for them.
            Assert.Empty(Navigation.DispensableDrugSearch("APAP", filter(SearchMethod.Contains), new DispensableDrugFilter()));

            // Turning off IncludeMedicalSupplies drops 10005 from the three hits above, so 10005
            // counts as a medical supply in the sample data.
            f = new DispensableDrugFilter { IncludeSearchTerms = true, IncludeMedicalSupplies = false };
            Assert.Equal(new[] { "10004", "10103" }, ids(Navigation.DispensableDrugSearch("APAP", filter(SearchMethod.Contains), f)));

            f = new DispensableDrugFilter { IncludeSearchTerms = true };
            // Listing a term type keeps only matches through terms of that type. Of the three,
            // only 10005 matches "APAP" through an alternative name.
            f.DispensableDrugSearchTermTypes.Add(DispensableDrugSearchTermType.AlternativeNames);
            Assert.Equal(new[] { "10005" }, ids(Navigation.DispensableDrugSearch("APAP", filter(SearchMethod.Contains), f)));

            // Phonetic search on the search terms' Metaphone keys.
            f = new DispensableDrugFilter { IncludeSearchTerms = true };
            // "Babie" has no text match, so the default fallback compares Metaphone keys of the
            // search terms and finds 10006.
            Assert.Equal(new[] { "10006" }, ids(Navigation.DispensableDrugSearch("Babie", new SearchFilter(), f)));
        }

        [Fact]
        public void DrugFiltersRemoveItems()
        {
            // Contains on "acetaminophen" gives 2003 and 2004. Excluding multi-ingredient drugs
            // leaves 2003, so 2004 is multi-ingredient.
            Assert.Equal(new[] { "2003" }, ids(Navigation.DrugNameSearch("acetaminophen", filter(SearchMethod.Contains), new DrugNameFilter { IncludeMultiIngredientDrugs = false })));

            RoutedDrugFilter byRoute = new RoutedDrugFilter();
            // Adding ClinicalRoute 2 narrows the StartsWith pair 4003 and 4004 to 4004 alone.
            byRoute.Routes.Add(ClinicalRoute.GetInstance(2));
            Assert.Equal(new[] { "4004" }, ids(Navigation.RoutedDrugSearch("acetam", new SearchFilter(), byRoute)));

            // Drug names and generic drugs read their routes and dose forms from the levels below.
            DrugNameFilter nameByRoute = new DrugNameFilter();
            nameByRoute.Routes.Add(ClinicalRoute.GetInstance(2));
            // The same route keeps only drug name 2003, which the code reads from the routed
            // levels below the name.
            Assert.Equal(new[] { "2003" }, ids(Navigation.DrugNameSearch("acetaminophen", filter(SearchMethod.Contains), nameByRoute)));
            GenericDrugFilter genericByForm = new GenericDrugFilter();
            genericByForm.DoseForms.Add(DosageForm.GetInstance(3));
            // Dose form 3 keeps generic 1003 out of the generics that match "acetaminophen".
            Assert.Equal(new[] { "1003" }, ids(Navigation.GenericDrugSearch("acetaminophen", filter(SearchMethod.Contains), genericByForm)));

            DispensableGenericDrugFilter byForm = new DispensableGenericDrugFilter();
            byForm.DoseForms.Add(DosageForm.GetInstance(2));
            // Dose form 2 keeps 7004 out of the ibuprofen dispensable generics.
            Assert.Equal(new[] { "7004" }, ids(Navigation.DispensableGenericDrugSearch("ibuprofen", new SearchFilter(), byForm)));
            // The search term's region and sequence come from the row that holds the brand name.
            GenericDrugConceptSearchTerm ibuprex = Navigation.DispensableGenericDrugSearch("ibuprex", new SearchFilter(), new DispensableGenericDrugFilter()).Single().SearchTerm;
            // Compares the matched brand text and its sequence number as one tuple. The value 2
            // comes from the row that holds the brand name.
            Assert.Equal(("Ibuprex 400 mg Oral Capsule", 2), (ibuprex.SearchText.ToString(), ibuprex.SequenceNumber));

            DispensableDrugFilter brands = new DispensableDrugFilter();
            brands.NameTypeCodes.Add(DrugNameTypeCode.BrandName);
            // Of the Contains hits for "500", only 10103 carries a brand name, so filtering on
            // BrandName keeps it alone.
            Assert.Equal(new[] { "10103" }, ids(Navigation.DispensableDrugSearch("500", filter(SearchMethod.Contains), brands)));

            PackagedDrugFilter withSerial = new PackagedDrugFilter();
            // A property filter with no values keeps any packaged drug that has property 9101 at
            // all. Of the two lisinopril packages, only 00001000110 has it.
            withSerial.ExtendedProperties.Add(new DrugFilterExtendedPropertyValue(ExtendedPropertyName.GetInstance(9101)));
            Assert.Equal(new[] { "00001000110" }, ids(Navigation.PackagedDrugSearch("lisinopril", new SearchFilter(), withSerial)));
            // With values given, every value of the property must be one of them.
            PackagedDrugFilter oneSerial = new PackagedDrugFilter();
            // 00001000110 holds the serial numbers SN-0001 and SN-0002, as the bulk-fetch check
            // below shows. SN-0001 is not in the allowed list, so the package is removed and the
            // result is empty.
            oneSerial.ExtendedProperties.Add(new DrugFilterExtendedPropertyValue(ExtendedPropertyName.GetInstance(9101), "SN-0002"));
            Assert.Empty(Navigation.PackagedDrugSearch("lisinopril", new SearchFilter(), oneSerial));

            // Filter(null) returns an empty result instead of throwing.
            Assert.Empty(new DrugFilter().Filter(null));
            // Null entries in the input are dropped and the one real DrugName is kept.
            Assert.Single(new DrugFilter().Filter(new IUnivIDObject[] { null, DrugName.GetInstance(2001) }));
        }

        [Fact]
        public void BadSearchTextIsRejected()
        {
            // Empty search text throws ArgumentException before any query runs.
            Assert.Throws<ArgumentException>(() => Navigation.DrugNameSearch(""));
            // Text made only of the characters % ' and _ is rejected as well.
            Assert.Throws<ArgumentException>(() => Navigation.GenericDrugSearch("%'_"));
            // Well-formed text with no match gives an empty array, not an exception.
            Assert.Empty(Navigation.RoutedDrugSearch("nosuchdrug", new SearchFilter(), new RoutedDrugFilter()));
        }

        [Fact]
        public void PackagedDrugSearchAndNDCLookup()
        {
            PackagedDrug[] found = Navigation.PackagedDrugSearch("lisinopril", new SearchFilter(), new PackagedDrugFilter());
            // These are the two lisinopril packages. The first one carries the serial-number
            // property.
            Assert.Equal(new[] { "00001000110", "00001000210" }, ids(found));
            // The search pre-fetched the extended properties in bulk.
            Assert.Equal(new[] { "SN-0001", "SN-0002" }, found[0].GetExtendedPropertiesByName("Serial Number").Select(p => p.PropertyValue.ToString()).ToArray());
            // A package without the property gives an empty array from
            // GetExtendedPropertiesByName, not null.
            Assert.Empty(found[1].GetExtendedPropertiesByName("Serial Number"));
            // "Zestrillo" is not a substring of the description "Zestrilo 10 mg Oral Tablet", so
            // this hit depends on the phonetic pass that the default filter allows.
            Assert.Equal(new[] { "00002000130" }, ids(Navigation.PackagedDrugSearch("Zestrillo", new SearchFilter(), new PackagedDrugFilter())));

            // A bare five-digit labeler code returns all three packages of labeler 00001, in NDC
            // order.
            Assert.Equal(new[] { "00001000110", "00001000210", "00001000350" }, ids(Navigation.NDCSearch("00001", new PackagedDrugFilter())));
            // The hyphenated 5-4-2 form is read as 00001000110.
            Assert.Equal(new[] { "00001000110" }, ids(Navigation.NDCSearch("00001-0001-10", new PackagedDrugFilter())));
            // A four-digit first segment is read as labeler 00001 and product 0001. That prefix
            // matches only 00001000110, not 00001000210, whose product segment is 0002.
            Assert.Equal(new[] { "00001000110" }, ids(Navigation.NDCSearch("0001-0001", new PackagedDrugFilter())));
            Assert.Equal(new[] { "00003000390" }, ids(Navigation.NDCSearch("00003000390", new PackagedDrugFilter())));
            // Labeler 00002 has four packages. The next call shows that excluding multi-ingredient
            // drugs drops 00002000410.
            Assert.Equal(4, Navigation.NDCSearch("00002", new PackagedDrugFilter()).Length);
            Assert.DoesNotContain("00002000410", ids(Navigation.NDCSearch("00002", new PackagedDrugFilter { IncludeMultiIngredientDrugs = false })));

            // An unhyphenated six-digit string is rejected, and the exception message repeats the
            // input.
            ArgumentException bad = Assert.Throws<ArgumentException>(() => Navigation.NDCSearch("123456"));
            Assert.Contains("123456", bad.Message);
            // A letter inside a segment is rejected.
            Assert.Throws<ArgumentException>(() => Navigation.NDCSearch("00001-00a1"));
            // Segments too short to form an NDC prefix are rejected.
            Assert.Throws<ArgumentException>(() => Navigation.NDCSearch("12-34"));
        }

        [Fact]
        public void LoadEachConceptTypeById()
        {
            // Loads a DrugName directly and reads its description, name type, single-ingredient
            // flag, status and federal legend code.
            DrugName dn = DrugName.GetInstance(2104);
            Assert.Equal("Oxyceta", dn.Description.ToString());
            Assert.Equal(DrugNameTypeCode.BrandName, dn.NameTypeCode);
            Assert.False(dn.IsSingleIngredient);
            Assert.Equal(StatusCodeDrug.Active, dn.StatusCode);
            Assert.Equal("2", dn.FederalLegendCode.CodeValue);

            // At each level, the route or dose form is exposed as a loaded object whose ID gives
            // the numeric value.
            Assert.Equal(2, RoutedDrug.GetInstance(4004).Route.ID.IDAsInt);
            Assert.Equal(2, RoutedDoseFormDrug.GetInstance(8102).DoseForm.ID.IDAsInt);
            Assert.Equal("acetaminophen intravenous", RoutedGeneric.GetInstance(5004).Description.ToString());
            Assert.Equal(3, RoutedDoseFormGeneric.GetInstance(6005).DoseForm.ID.IDAsInt);
            Assert.Equal(DrugNameTypeCode.Both, GenericDrug.GetInstance(1005).NameTypeCode);

            DispensableDrug dd = DispensableDrug.GetInstance(10104);
            // MedStrength is text, so a combined strength such as "5-325" survives unchanged.
            Assert.Equal("5-325", dd.MedStrength.ToString());
            // The three cost fields are decimals and are compared as one array.
            Assert.Equal(new decimal[] { 1, 2, 3 }, new[] { dd.ItemCost, dd.AccessCost, dd.SplitCost });
            // GetExtendedPropertiesByName returns every row with that name, while
            // GetExtendedPropertyByName returns a single property.
            Assert.Equal("May be habit forming.", dd.GetExtendedPropertiesByName("Caution Statement")[0].PropertyValue.ToString());
            Assert.Equal("Y", dd.GetExtendedPropertyByName("Narcotic").PropertyValue.ToString());

            // A long text spread over two lines is joined.
            Assert.Equal("Contains an opioid; keep out of reach of children.",
                DispensableGeneric.GetInstance(7007).GetExtendedPropertyByName("Caution Statement").PropertyValue.ToString());
            // Dispensable generics expose the same three cost fields.
            Assert.Equal(new decimal[] { 1, 2, 3 }, new[] { DispensableGeneric.GetInstance(7007).ItemCost, DispensableGeneric.GetInstance(7007).AccessCost, DispensableGeneric.GetInstance(7007).SplitCost });

            PackagedDrug pd = PackagedDrug.GetInstance("00002000130");
            Assert.Equal("Zestrilo 10 mg Oral Tablet", pd.Description.ToString());
            // NDCFormatted splits the eleven digits 5-4-2: 00002000130 becomes 00002-0001-30.
            Assert.Equal("00002-0001-30", pd.NDCFormatted);
            Assert.Equal("SN-0100", pd.GetExtendedPropertyByName("Serial Number").PropertyValue.ToString());

            // Asks for several concepts by their full id strings. The unknown 99999 and the
            // malformed "nonsense" are left out without an exception, and the two found concepts
            // keep their input order.
            IFDBDrugConcept[] several = GALRITIXDrugConceptBase.GetInstance(new[] { "GALRITIX.DISPDRUG+10001", "GALRITIX.GENDRUG+1004", "GALRITIX.DISPDRUG+99999", "nonsense" });
            Assert.Equal(new[] { "10001", "1004" }, several.Select(c => ((IUnivIDObject)c).ID.ID).ToArray());
        }

        [Fact]
        public void ExternalVocabularySearchWithoutFilterKeepsTheGlobalPhoneticPass()
        {
            // A search without a SearchFilter comes first, so the next line can check that it left
            // the default phonetic fallback working for later searches.
            Assert.NotEmpty(Navigation.ExternalVocabularySearch("lisinopril", false));
            // No text hit, so a later default-filter search still runs its phonetic pass.
            Assert.Equal(new[] { "2001" }, ids(Navigation.DrugNameSearch("Lysinoprill")));
        }

        [Fact]
        public void MultiLinePropertiesAroundAOneLinePropertyAreAllKept()
        {
            // Properties print as "Name: value". The expected strings are already in alphabetical
            // order to match the OrderBy below, and the Where keeps only these three because the
            // concept can have other properties.
            string[] expected = { "Caution Statement: Chew well before swallowing.", "Serial Number: SN-23500", "Storage Note: Keep below 25 degrees." };
            // Pre-fetched in bulk by the search, read on demand, and read through ExtendedProperty.
            DispensableDrug found = Assert.Single(Navigation.DispensableDrugSearch("quovexal", new SearchFilter(), new DispensableDrugFilter()));
            // The first path reads properties that the search fetched in bulk.
            Assert.Equal(expected, found.GetExtendedProperties().Select(p => p.ToString()).Where(expected.Contains).OrderBy(s => s));
            // The second path loads the generic by id and reads its properties on demand. Both
            // paths must give the same three strings.
            Assert.Equal(expected, GenericDrug.GetInstanceX(23500).GetExtendedProperties().Select(p => p.ToString()).Where(expected.Contains).OrderBy(s => s));
            ExternalVocabularyGALRITIXAssociated unii = ExternalVocabularyGALRITIXAssociated.GetInstanceX("V23500", ExternalVocabularyTypeCode.GetInstanceX("550"));
            // The third path reads through ExtendedProperty.GetExtendedProperties. Here the full
            // list is compared, so the vocabulary entry must have exactly these three properties.
            Assert.Equal(new[] { "External Vocabulary Description: Quovexal, made-up", "Term Type: IN", "Vocabulary Note: Note in two lines." },
                ExtendedProperty.GetExtendedProperties(unii).Select(p => p.ToString()).OrderBy(s => s));
        }

        [Fact]
        public void UnknownIdGivesNullOrThrows()
        {
            // GetInstance returns null for an unknown id.
            Assert.Null(DrugName.GetInstance(99999));
            Assert.Null(DispensableGeneric.GetInstance(99999));
            Assert.Null(PackagedDrug.GetInstance("99999999999"));
            // GetInstanceX throws IDNotFoundException for an unknown id instead of returning null.
            Assert.Throws<IDNotFoundException>(() => RoutedDrug.GetInstanceX(99999));
            Assert.Throws<IDNotFoundException>(() => GenericDrug.GetInstanceX(99999));
        }
    }
}
