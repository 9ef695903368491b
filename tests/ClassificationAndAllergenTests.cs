/*
 * Tests of classification and allergen navigation, run against the test database of the xUnit "db"
 * collection, which runs its test classes one at a time rather than in parallel. Each test fetches
 * classes, drugs or allergen groups through Navigation and the concept classes, then checks ids,
 * order, flags and counts against fixed expected values. Lookups by text use SearchFilter: the
 * shared ContainsOnly filter switches phonetics off, while several calls keep phonetics on or use
 * an exhaustive search. Ids keeps the result order, so those asserts also check the order, while
 * Drugs sorts the links first.
 */
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
using BrimeDex.DIF4.Screening;
using Xunit;

namespace BrimeDex.DIF4.Tests
{
    /// <summary>
    /// Classifications (AHFS 24/28 trees, ETC 2500) and their drug links.
    /// </summary>
    [Collection("db")]
    public class ClassificationTests
    {
        /// <summary>
        /// A Contains search with phonetics off, so a text that matches nothing gives an empty
        /// result, as the "zzzz" asserts expect, while the default filter falls back to a phonetic
        /// key.
        /// </summary>
        private static readonly SearchFilter ContainsOnly = new SearchFilter { SearchMethod = SearchMethod.Contains, PhoneticSearch = PhoneticSearch.NoPhonetic };

        /// <summary>
        /// Keeps the order the search or navigation returned, so an assert on these ids also checks
        /// that order.
        /// </summary>
        private static string[] Ids(IEnumerable<Classification> classes)
        {
            return classes.Select(c => c.ClassificationID).ToArray();
        }

        /// <summary>
        /// Sorts the printed UnivIDs, so these asserts only check which drugs are linked, not the
        /// order the links come back in.
        /// </summary>
        private static string[] Drugs(IEnumerable<ClassificationDrugLink> links)
        {
            return links.Select(l => l.DrugUnivID.ToString()).OrderBy(s => s).ToArray();
        }

        /// <summary>
        /// Walks one AHFS class from search through its parent chain, then checks each kind of drug
        /// link, its ingredients and its monographs.
        /// </summary>
        [Fact]
        public void SearchFindsClassesAndWalksTheTreeDrugLinksIngredientsAndMonographs()
        {
            // The child 24320400 comes ahead of its parent 24320000 in the expected order.
            Assert.Equal(new[] { "24320400", "24320000" }, Ids(Navigation.ClassificationSearch("angiotensin", ContainsOnly)));

            // The id holds the digits of the AltCode padded to eight: 24:32.04 gives 24320400, at
            // level 3, with parent 24:32 (24320000) and top 24 (24000000).
            Classification ace = Classification.GetInstanceX("24320400", ClassificationTypeCode.AHFS);
            Assert.Equal("24:32.04", ace.AltCode);
            Assert.Equal(3, ace.ClassLevel);
            Assert.Empty(ace.GetChildren());
            Assert.Equal("24320000", ace.ParentClassification.ClassificationID);
            Assert.Equal(new[] { "24320400" }, Ids(ace.ParentClassification.GetChildren()));
            Assert.Equal("24000000", ace.UltimateParentClassification.ClassificationID);
            Assert.Null(ace.UltimateParentClassification.ParentClassification);

            ClassificationDrugLink[] dispensable = ace.GetDispensableDrugLinks();
            Assert.Equal(new[] { "GALRITIX.DISPDRUG+10001", "GALRITIX.DISPDRUG+10002", "GALRITIX.DISPDRUG+10101" }, Drugs(dispensable));
            // IDAsInt parses the id text after the '+', so GALRITIX.DISPDRUG+10002 gives 10002 and
            // Single picks that one link.
            ClassificationDrugLink twenty = dispensable.Single(l => l.DrugUnivID.IDAsInt == 10002);
            Assert.True(twenty.CommonUseInd);
            Assert.False(twenty.DefaultUseInd);
            Assert.Equal(2, twenty.RelativeOrder);
            // Each link kind below returns its own UnivID type, and each list holds the lisinopril
            // entry (x0xx1) and, where present, a second entry.
            Assert.Equal(new[] { "GALRITIX.DRUGNAME+2001", "GALRITIX.DRUGNAME+2101" }, Drugs(ace.GetDrugNameLinks()));
            Assert.Equal(new[] { "GALRITIX.RTDRUG+4001", "GALRITIX.RTDRUG+4101" }, Drugs(ace.GetRoutedDrugLinks()));
            Assert.Equal(new[] { "GALRITIX.RTDFDRUG+8001", "GALRITIX.RTDFDRUG+8101" }, Drugs(ace.GetRoutedDoseFormDrugLinks()));
            Assert.Equal(new[] { "GALRITIX.GENDRUG+1001" }, Drugs(ace.GetGenericDrugLinks()));
            Assert.Equal(new[] { "GALRITIX.RTGEN+5001" }, Drugs(ace.GetRoutedGenericLinks()));
            Assert.Equal(new[] { "GALRITIX.RTDFGEN+6001" }, Drugs(ace.GetRoutedDoseFormGenericLinks()));
            Assert.Equal(new[] { "GALRITIX.DISPGEN+7001", "GALRITIX.DISPGEN+7002" }, Drugs(ace.GetDispensableGenericLinks()));
            // Package ids keep their leading zeros because they are compared as text, not through
            // IDAsInt.
            Assert.Equal(new[] { "GALRITIX.PACKDRUG+00001000110", "GALRITIX.PACKDRUG+00001000210", "GALRITIX.PACKDRUG+00002000130" },
                Drugs(ace.GetPackagedDrugLinks()));
            Assert.Equal(new[] { 3001 }, ace.GetIngredients().Select(i => i.ID.IDAsInt).ToArray());

            Classification nsaids = Classification.GetInstance("28080400", ClassificationTypeCode.AHFS);
            Assert.Equal(new[] { 3002, 3006 }, nsaids.GetIngredients().Select(i => i.ID.IDAsInt).ToArray());
            // Points the AHFS monograph root at the db/ahfs folder under the test output; it is
            // set here, ahead of the first GetAHFSMonographs call below.
            Config.SetSetting("AHFSXMLRootDirectory", Path.Combine(AppContext.BaseDirectory, "db", "ahfs"));
            // 7003 is both linked directly and the general statement of 7002: listed once.
            Assert.Equal(new[] { 7002, 7003 }, nsaids.GetAHFSMonographs().Select(m => m.ID.IDAsInt).ToArray());
            Assert.Equal(new[] { 7001 }, ace.GetAHFSMonographs().Select(m => m.ID.IDAsInt).ToArray());
            // A class of the ETC type gives null for AHFS monographs, not an empty array.
            Assert.Null(Classification.GetInstance("2553", ClassificationTypeCode.ETC).GetAHFSMonographs());
        }

        /// <summary>
        /// Passing a parent drug id narrows each link list to the drugs under that parent.
        /// </summary>
        [Fact]
        public void ParentDrugIdsNarrowTheLinksToThatParentsDrugs()
        {
            Classification ace = Classification.GetInstance("24320400", ClassificationTypeCode.AHFS);
            Classification nsaids = Classification.GetInstance("28080400", ClassificationTypeCode.AHFS);
            UnivID lisinoprilTablet = new UnivID("GALRITIX.RTDFDRUG+8001");

            // The routed dose form drug 8001 keeps dispensables 10001 and 10002 but drops 10101,
            // which the unfiltered list at 748 still has.
            Assert.Equal(new[] { "GALRITIX.DISPDRUG+10001", "GALRITIX.DISPDRUG+10002" }, Drugs(ace.GetDispensableDrugLinks(null, lisinoprilTablet)));
            // Ibuprofen's names only; aspirin's name (also NSAID) is not under generic 1002.
            Assert.Equal(new[] { "GALRITIX.DRUGNAME+2002", "GALRITIX.DRUGNAME+2102" }, Drugs(nsaids.GetDrugNameLinks(null, new UnivID("GALRITIX.GENDRUG+1002"))));
            // The drug name 2002 leaves a single routed drug, 4002.
            Assert.Equal(new[] { "GALRITIX.RTDRUG+4002" }, Drugs(nsaids.GetRoutedDrugLinks(null, new UnivID("GALRITIX.DRUGNAME+2002"))));
            Assert.Equal(new[] { "GALRITIX.RTDFGEN+6002", "GALRITIX.RTDFGEN+6003" }, Drugs(nsaids.GetRoutedDoseFormGenericLinks(null, new UnivID("GALRITIX.RTGEN+5002"))));
            // Under the NSAID class the lisinopril tablet matches nothing, so the list is empty.
            Assert.Empty(nsaids.GetDispensableDrugLinks(null, lisinoprilTablet));

            // Single also asserts that exactly one package sits under dispensable 10002, and it is
            // the same 00001000210 that the unfiltered list holds.
            ClassificationDrugLink package = ace.GetPackagedDrugLinks(null, new UnivID("GALRITIX.DISPDRUG+10002")).Single();
            Assert.Equal("GALRITIX.PACKDRUG+00001000210", package.DrugUnivID.ToString());
            Assert.False(package.DefaultUseInd);
        }

        /// <summary>
        /// Level, top and depth queries return only classes of the requested types.
        /// </summary>
        [Fact]
        public void LevelsTopsAndDepthFollowTheRequestedTypes()
        {
            var ahfs = new List<ClassificationTypeCode> { ClassificationTypeCode.AHFS };
            var etc = new List<ClassificationTypeCode> { ClassificationTypeCode.ETC };
            // The four AHFS classes at level 3, in id order.
            Assert.Equal(new[] { "24320400", "28080400", "28080800", "28089200" }, Ids(Navigation.ClassificationsGetLevel(ahfs, 3)));
            Assert.Equal(new[] { "2553", "2554" }, Ids(Navigation.ClassificationsGetLevel(etc, 2)));
            // ETC goes only two levels deep (its maximum depth is 2 below), so level 3 is empty.
            Assert.Empty(Navigation.ClassificationsGetLevel(etc, 3));
            // Tops of two types together come AHFS first, then ETC.
            Assert.Equal(new[] { "24000000", "28000000", "2500" },
                Ids(Navigation.ClassificationsLoadTop(new List<ClassificationTypeCode> { ClassificationTypeCode.AHFS, ClassificationTypeCode.ETC })));
            // ATC has no classes in the test data, so there is no top and its depth is 0.
            Assert.Empty(Navigation.ClassificationsLoadTop(new List<ClassificationTypeCode> { ClassificationTypeCode.ATC }));
            Assert.Equal(3, Navigation.ClassificationsGetMaximumDepth(ClassificationTypeCode.AHFS));
            Assert.Equal(2, Navigation.ClassificationsGetMaximumDepth(ClassificationTypeCode.ETC));
            Assert.Equal(0, Navigation.ClassificationsGetMaximumDepth(ClassificationTypeCode.ATC));
        }

        /// <summary>
        /// A drug's classes for one type, narrowed by how the drug is linked.
        /// </summary>
        [Fact]
        public void DrugClassificationsByTypeAndUse()
        {
            DispensableDrug ibuprofen = DispensableDrug.GetInstance(10003);
            Assert.Equal(new[] { "28080400" }, Ids(ibuprofen.GetClassifications(ClassificationTypeCode.AHFS)));
            Assert.Equal(new[] { "2553" }, Ids(ibuprofen.GetClassifications(ClassificationTypeCode.ETC)));

            DispensableDrug lisinopril20 = DispensableDrug.GetInstance(10002);
            // The link from 10002 to 24320400 is common use but not default use (see 750 and 751),
            // so CommonUse keeps it and DefaultUse drops it.
            Assert.Equal(new[] { "24320400" }, Ids(lisinopril20.GetClassifications(ClassificationTypeCode.AHFS, DrugClassificationUseFilter.All)));
            Assert.Equal(new[] { "24320400" }, Ids(lisinopril20.GetClassifications(ClassificationTypeCode.AHFS, DrugClassificationUseFilter.CommonUse)));
            Assert.Empty(lisinopril20.GetClassifications(ClassificationTypeCode.AHFS, DrugClassificationUseFilter.DefaultUse));
            // 10002 has no ETC class, so that list is empty.
            Assert.Empty(lisinopril20.GetClassifications(ClassificationTypeCode.ETC));

            // A package takes the classes of its dispensable generic (7003).
            Assert.Equal(new[] { "2553" }, Ids(PackagedDrug.GetInstance("00001000350").GetClassifications(ClassificationTypeCode.ETC, DrugClassificationUseFilter.DefaultUse)));
        }

        /// <summary>
        /// GetInstance gives null for an unknown id, while GetInstanceX throws IDNotFoundException.
        /// </summary>
        [Fact]
        public void UnknownIdsPhoneticAndExhaustiveSearchAndRetiredClasses()
        {
            Assert.Null(Classification.GetInstance("99999999", ClassificationTypeCode.AHFS));
            Assert.Throws<IDNotFoundException>(() => Classification.GetInstanceX("99999999", ClassificationTypeCode.AHFS));
            Assert.Empty(Navigation.ClassificationSearch("zzzz", ContainsOnly));

            // No text hit, so the phonetic key ANLJSK is searched.
            Assert.Equal(new[] { "2553", "2554", "2500", "28080000", "28089200" }, Ids(Navigation.ClassificationSearch("analjesic")));
            // An exhaustive search with two words finds only the miscellaneous analgesics class.
            Assert.Equal(new[] { "28089200" },
                Ids(Navigation.ClassificationSearch("miscellaneous analgesics", new SearchFilter { SearchMethod = SearchMethod.Exhaustive })));

            // 2554 is also one of the two ETC level-2 classes at 798: retired classes are still
            // listed there.
            Classification retired = Classification.GetInstance("2554", ClassificationTypeCode.ETC);
            Assert.True(retired.IsRetired);
            // RetiredDate comes back as the stored text, not as a parsed date.
            Assert.Equal("20240101", retired.RetiredDate);
            Assert.False(Classification.GetInstance("2553", ClassificationTypeCode.ETC).IsRetired);
        }
    }

    /// <summary>
    /// Allergen groups 1-5, cross-sensitivities 1-2 and the GALRITIX and custom pick-lists.
    /// </summary>
    [Collection("db")]
    public class AllergenTests
    {
        /// <summary>
        /// Same text-only filter as in the classification tests.
        /// </summary>
        private static readonly SearchFilter ContainsOnly = new SearchFilter { SearchMethod = SearchMethod.Contains, PhoneticSearch = PhoneticSearch.NoPhonetic };

        /// <summary>
        /// ToString of a UnivID gives "DOMAIN.TYPE+id", so the expected values hold the full
        /// printed id.
        /// </summary>
        private static string[] Ids(IEnumerable<IUnivIDObject> items)
        {
            return items.Select(i => i.ID.ToString()).ToArray();
        }

        /// <summary>
        /// Allergen group search by text, misspelling and exhaustive words, then one group's
        /// status, ingredients and replacements.
        /// </summary>
        [Fact]
        public void AllergenGroupSearchLoadAndIngredients()
        {
            Assert.Equal(new[] { "GALRITIX.ALGNGRP+4", "GALRITIX.ALGNGRP+5" }, Ids(Navigation.AllergenGroupSearch("s")));
            // The misspelt "opiod" still finds the opioid group through the default filter.
            Assert.Equal(new[] { "GALRITIX.ALGNGRP+3" }, Ids(Navigation.AllergenGroupSearch("opiod")));
            Assert.Equal(new[] { "GALRITIX.ALGNGRP+3" }, Ids(Navigation.AllergenGroupSearch("analgesics opioid", new SearchFilter { SearchMethod = SearchMethod.Exhaustive })));
            Assert.Empty(Navigation.AllergenGroupSearch("zzzz", ContainsOnly));

            // Group 2 is Live and has ingredients 3002 and 3006, sorted here before the compare.
            AllergenGroup nsaids = AllergenGroup.GetInstanceX(2);
            Assert.Equal("NSAIDs", nsaids.Description.ToString());
            Assert.Equal(StatusCodeAllergenGroup.Live, nsaids.StatusCode);
            Assert.Equal(new[] { 3002, 3006 }, nsaids.GetIngredients().Select(i => i.ID.IDAsInt).OrderBy(i => i).ToArray());
            // Group 5 is Retired and has no ingredients.
            Assert.Equal(StatusCodeAllergenGroup.Retired, AllergenGroup.GetInstance(5).StatusCode);
            Assert.Empty(AllergenGroup.GetInstance(5).GetIngredients());
            AllergenGroup salicylates = AllergenGroup.GetInstance(4);
            Assert.Equal(StatusCodeAllergenGroup.Replaced, salicylates.StatusCode);
            // Assert.Same asks for the very instance fetched at 865, not an equal copy.
            Assert.Same(nsaids, salicylates.GetReplacementAllergenGroups().Single());
            Assert.Empty(nsaids.GetReplacementAllergenGroups());

            // As with classes, GetInstance gives null and GetInstanceX throws for unknown group
            // 99.
            Assert.Null(AllergenGroup.GetInstance(99));
            Assert.Throws<IDNotFoundException>(() => AllergenGroup.GetInstanceX(99));
        }

        /// <summary>
        /// The same pick-list search under each data source, with and without phonetics.
        /// </summary>
        [Fact]
        public void PicklistSearchesEachDataSource()
        {
            // With no data source given the result matches GALRITIXOnly.
            Assert.Equal(new[] { "GALRITIX.ALGNGRP+3" }, Ids(Navigation.AllergenPicklistSearch("pain", ContainsOnly)));
            Assert.Equal(new[] { "GALRITIX.ALGNGRP+3" }, Ids(Navigation.AllergenPicklistSearch("pain", ContainsOnly, DataSourceCode.GALRITIXOnly)));
            Assert.Equal(new[] { "GALRITIX.ALGNGRP+2" }, Ids(Navigation.AllergenPicklistSearch("pain", ContainsOnly, DataSourceCode.CustomOnly)));
            // Custom data has a hit for "pain", so CustomWithGALRITIXDefault gives the custom
            // result only.
            Assert.Equal(new[] { "GALRITIX.ALGNGRP+2" }, Ids(Navigation.AllergenPicklistSearch("pain", ContainsOnly, DataSourceCode.CustomWithGALRITIXDefault)));
            // All gives both lists, custom group 2 ahead of GALRITIX group 3.
            Assert.Equal(new[] { "GALRITIX.ALGNGRP+2", "GALRITIX.ALGNGRP+3" }, Ids(Navigation.AllergenPicklistSearch("pain", ContainsOnly, DataSourceCode.All)));

            // No custom hit: the GALRITIX pick-list gives a drug name and an ingredient.
            IScreenableAllergen[] ibu = Navigation.AllergenPicklistSearch("ibupr", null, DataSourceCode.CustomWithGALRITIXDefault);
            Assert.Equal(new[] { "GALRITIX.DRUGNAME+2102", "GALRITIX.INGREDIENT+3002" }, Ids(ibu));
            Assert.IsType<DrugName>(ibu[0]);
            Assert.IsType<Ingredient>(ibu[1]);

            // Phonetic (key RLFRS) in both lists; the group found twice is listed once.
            SearchFilter phonetic = new SearchFilter { SearchMethod = SearchMethod.Contains };
            // Both lists find group 2 by sound, yet it appears once in the result.
            Assert.Equal(new[] { "GALRITIX.ALGNGRP+2", "GALRITIX.ALGNGRP+3" }, Ids(Navigation.AllergenPicklistSearch("releevers", phonetic, DataSourceCode.All)));
            Assert.Equal(new[] { "GALRITIX.ALGNGRP+2" }, Ids(Navigation.AllergenPicklistSearch("anti-inflammatory", ContainsOnly, DataSourceCode.All)));
            SearchFilter exhaustive = new SearchFilter { SearchMethod = SearchMethod.Exhaustive };
            // The custom pick-list can hold an ingredient, found here by an exhaustive search.
            Assert.Equal(new[] { "GALRITIX.INGREDIENT+3003" }, Ids(Navigation.AllergenPicklistSearch("reducers fever", exhaustive, DataSourceCode.CustomOnly)));
            Assert.Equal(new[] { "GALRITIX.ALGNGRP+3" }, Ids(Navigation.AllergenPicklistSearch("relievers opioid", exhaustive)));
            Assert.Empty(Navigation.AllergenPicklistSearch("zzzz", ContainsOnly, DataSourceCode.All));
        }

        /// <summary>
        /// Cross-sensitivity groups, loaded by id.
        /// </summary>
        [Fact]
        public void CrossSensitivityGroupsLoadAllAtOnce()
        {
            AllergenGroupXSensitivity nsaids = AllergenGroupXSensitivity.GetInstance(1);
            Assert.Equal("NSAIDs and Salicylates", nsaids.Description.ToString());
            Assert.Equal(StatusCodeAllergenGroupXSensitivity.Live, nsaids.StatusCode);
            // Group 2 is Replaced, read through GetInstanceX.
            Assert.Equal(StatusCodeAllergenGroupXSensitivity.Replaced, AllergenGroupXSensitivity.GetInstanceX(2).StatusCode);
        }
    }
}
