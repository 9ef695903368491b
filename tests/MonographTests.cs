/*
 * Tests the monograph, disclaimer, counselling-message and label-warning lookups against the
 * shared SQLite sample database and against the XML files under db/ahfs and db/pem beside the test
 * binaries. The "db" collection gives every class in it the single SampleDatabase fixture, so the
 * connection is configured once and those classes do not run in parallel. xUnit creates a new
 * MonographTests for each test, and its constructor sets both XML root settings before the test
 * body runs. Most assertions sort IDs first, so they do not depend on the order the library
 * returns rows in; text arrays are compared in the order returned, so those assertions also fix
 * that order.
 */
using System.Xml.Schema;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
using BrimeDex.DIF4.Core.Dosing;
using BrimeDex.DIF4.Screening;
using Xunit;

namespace BrimeDex.DIF4.Tests
{
    /// <summary>
    /// AHFS monographs, patient-education, interaction and dosing monographs,
    /// disclaimers, counselling messages and label warnings (sample rows 7001-7003, files under db/ahfs and db/pem).
    /// </summary>
    [Collection("db")]
    public class MonographTests
    {
        private static readonly string AhfsRoot = Path.Combine(AppContext.BaseDirectory, "db", "ahfs");
        private static readonly string PemRoot = Path.Combine(AppContext.BaseDirectory, "db", "pem");

        public MonographTests()
        {
            Config.SetSetting("AHFSXMLRootDirectory", AhfsRoot);
            Config.SetSetting("PEMXMLRootDirectory", PemRoot);
        }

        /// <summary>
        /// Sorting makes the comparison independent of result order, e.g. monographs returned as
        /// 7003, 7002 become [7002, 7003].
        /// </summary>
        private static int[] Ids(IEnumerable<AHFSMonograph> monos)
        {
            return monos.Select(m => m.ID.IDAsInt).OrderBy(i => i).ToArray();
        }

        [Fact]
        public void AhfsTitleSearchFindsByTitleThenByPhoneticKeyAndHonoursTheFilter()
        {
            // "Lisino" matches the title "Lisinopril" directly, while the misspelt "Lisnoprill" on
            // the next line has to match through the phonetic key.
            Assert.Equal(new[] { 7001 }, Ids(Navigation.AHFSMonographSearchByTitle("Lisino")));
            Assert.Equal(new[] { 7001 }, Ids(Navigation.AHFSMonographSearchByTitle("Lisnoprill")));
            SearchFilter exhaustive = new SearchFilter { SearchMethod = SearchMethod.Exhaustive };
            Assert.Equal(new[] { 7003 }, Ids(Navigation.AHFSMonographSearchByTitle("statement general", exhaustive)));
            Assert.Empty(Navigation.AHFSMonographSearchByTitle("statement general", exhaustive, new AHFSMonographFilter { ExcludeGeneralStatements = true }));
            // The XML file of 124002 is missing: the row is skipped.
            Assert.Equal(new[] { 124001 }, Ids(Navigation.AHFSMonographSearchByTitle("naproxen", exhaustive)));

            // AHFSMonographsToFilter limits results to the listed monographs: "Lisino" still
            // matches 7001 but is dropped, and "Ibu" matches 7002, which is kept.
            AHFSMonographFilter onlyIbuprofen = new AHFSMonographFilter { AHFSMonographsToFilter = new[] { AHFSMonograph.GetInstance(7002) } };
            Assert.Empty(Navigation.AHFSMonographSearchByTitle("Lisino", null, onlyIbuprofen));
            Assert.Equal(new[] { 7002 }, Ids(Navigation.AHFSMonographSearchByTitle("Ibu", null, onlyIbuprofen)));
        }

        [Fact]
        public void AhfsMonographLoadsTitleDrugsGeneralStatementAndLists()
        {
            AHFSMonograph lisinopril = AHFSMonograph.GetInstanceX(7001);
            Assert.Equal("Lisinopril", lisinopril.Title);
            // Drugs are compared through their universal ID strings and in the order returned, not
            // sorted.
            Assert.Equal(new[] { "GALRITIX.DISPGEN+7001", "GALRITIX.DISPGEN+7002" },
                lisinopril.GetAssociatedDrugs().Select(d => d.ID.ToString()).ToArray());
            // 7001 has no general statement, while 7002 points to 7003, and 7003 in turn lists the
            // monographs that point to it.
            Assert.Null(lisinopril.GetGeneralStatement());
            Assert.Equal(new[] { "Angiotensin-Converting Enzyme Inhibitors", "Renin-Angiotensin-Aldosterone System Inhibitors" },
                lisinopril.GetAssociatedClassifications().Select(c => c.Description.ToString()).ToArray());

            AHFSMonograph ibuprofen = AHFSMonograph.GetInstance(7002);
            AHFSMonograph statement = ibuprofen.GetGeneralStatement();
            Assert.Equal(7003, statement.ID.IDAsInt);
            Assert.Equal(new[] { 7002, 124001 }, Ids(statement.GetAHFSMonographs()));
            // A regular monograph lists no monographs of its own; only a general statement does.
            Assert.Empty(ibuprofen.GetAHFSMonographs());

            Assert.Null(AHFSMonograph.GetInstance(7999));
            Assert.Throws<IDNotFoundException>(() => AHFSMonograph.GetInstanceX(7999));

            Assert.Equal(new[] { "Ibuprofen", "Lisinopril", "Naproxen", "Naproxen Sodium" }, AHFSMonograph.GetAHFSMonographList(AHFSMonographListType.ExcludeGeneralStatements).Select(i => i.Title).ToArray());
            // Five is the four regular monographs from the previous line plus the one general
            // statement, 7003.
            Assert.Equal(5, AHFSMonograph.GetAHFSMonographList(AHFSMonographListType.IncludeGeneralStatements).Length);
            Assert.Equal(new[] { "7003" }, AHFSMonograph.GetAHFSMonographList(AHFSMonographListType.OnlyGeneralStatements).Select(i => i.ID).ToArray());
        }

        [Fact]
        public void AhfsPlainTextAndHtmlFollowTheirOptions()
        {
            AHFSMonograph mono = AHFSMonograph.GetInstance(7001);
            string year = DateTime.Now.Year.ToString();

            // The default call includes reference markers such as "[1]", the reference list and
            // the disclaimer; passing false for the three options drops all three.
            string text = mono.GetPlainText();
            Assert.StartsWith("Lisinopril" + Environment.NewLine, text);
            Assert.Contains("  Angiotensin-Converting Enzyme Inhibitors (24:32.04)", text);
            Assert.Contains("Sample notice: the lisinopril tablet labeling was revised.", text);
            Assert.Contains("copyright " + year + ". For professional use only.", text);
            Assert.Contains("Lisinopril is used to manage hypertension in adults[1].", text);
            Assert.Contains("1. Doe A. Lisinopril in hypertension. Sample J. 2001.", text);

            string bare = mono.GetPlainText(false, false, false);
            Assert.DoesNotContain("[1]", bare);
            Assert.DoesNotContain("Doe A.", bare);
            Assert.DoesNotContain("Disclaimer:", bare);
            Assert.Contains("Dry cough occurs in some patients.", bare);

            // Both cells of the table row wrap; each keeps its wrapped text and every paragraph.
            string table = AHFSMonograph.GetInstance(124001).GetPlainText(false, false, false, 30);
            // At a width of 30 a cell's text breaks across lines, so only short words that fit on
            // one line are checked, not whole phrases.
            Assert.Contains("moderate", table);
            Assert.Contains("2 years", table);
            Assert.Contains("needed", table);
            // the secondary class repeats the primary one and is listed once
            Assert.Contains("Class:" + Environment.NewLine + "  Nonsteroidal Anti-inflammatory Agents (28:08.04)" + Environment.NewLine, table);

            // By default references are rendered as data attributes and "#ref-1" anchors;
            // useReferences: false removes the anchor.
            string html = mono.GetHTML();
            Assert.Contains("<h1 class='ahfsTitle'>Lisinopril</h1>", html);
            Assert.Contains("<i>hypertension</i>", html);
            Assert.Contains("dataType=\"Reference\" data=\"Doe A. Lisinopril in hypertension. Sample J. 2001.\"", html);
            Assert.DoesNotContain("href=\"#ref-1\"", mono.GetHTML(useReferences: false));

            Assert.Contains(year, mono.DisclaimerPlainText);
            Assert.Equal("<p>Sample notice: the lisinopril tablet labeling was revised.</p>", mono.NotificationsHTML);
        }

        [Fact]
        public void AhfsSectionsGiveFragmentsAndWrappedPlainText()
        {
            AHFSMonographSection[] top = AHFSMonograph.GetInstance(7001).GetTopLevelAHFSMonographSections();
            Assert.Equal(new[] { "Uses", "Cautions", "Copyright", "References" }, top.Select(s => s.SectionName).ToArray());

            AHFSMonographSection[] children = top[0].GetSections();
            Assert.Equal("Heart Failure", Assert.Single(children).SectionName);

            // A fragment renders the section's children too: the top level as an h2 with class
            // topLevelTitle and a child as an h3.
            string fragment = top[0].GetHTMLFragment();
            Assert.Contains("<h2 class=\"topLevelTitle\">Uses</h2>", fragment);
            Assert.Contains("<h3>Heart Failure</h3>", fragment);
            Assert.Contains("<p class=\"copyright\">Copyright &copy; sample monograph publisher.</p>", top[2].GetHTMLFragment());
            // Image sources are resolved against AHFSXMLRootDirectory, so the expected src is
            // AhfsRoot joined with the file name.
            Assert.Contains("<img src=\"" + Path.Combine(AhfsRoot, "g7002.png") + "\">", AHFSMonograph.GetInstance(7002).GetTopLevelAHFSMonographSections()[0].GetHTMLFragment());

            // Splitting on '\n' leaves a trailing '\r' when NewLine is "\r\n", so it is trimmed
            // before the width of 30 is checked.
            string wrapped = top[0].GetPlainText(true, 30);
            Assert.All(wrapped.Split('\n'), line => Assert.True(line.TrimEnd('\r').Length <= 30, line));
            Assert.Contains("Copyright (CR) sample monograph publisher.", top[2].GetPlainText(false));
        }

        [Fact]
        public void AhfsTextSearchMatchesParagraphsByTypeCaseAndGeneralStatements()
        {
            // Sorts the monograph IDs of the results, so the assertions do not depend on the order
            // of the results.
            int[] Found(AHFSMonographSearchResult[] results)
            {
                return results.Select(r => r.MonographID.IDAsInt).OrderBy(i => i).ToArray();
            }

            // A Contains search for "patients" hits the regular monographs 7001 and 7002 and the
            // general statement 7003.
            AHFSMonographSearchResult[] contains = Navigation.AHFSMonographTextSearch("patients", AHFSMonographSearchType.Contains);
            Assert.Equal(new[] { 7001, 7002, 7003 }, Found(contains));
            AHFSMonographSearchResult lisinopril = contains.Single(r => r.MonographTitle == "Lisinopril");
            // Each result item carries the section that matched; "Heart Failure" is a child
            // section, and ParentSection leads back to "Uses".
            Assert.Equal(new[] { "Cautions", "Heart Failure" }, lisinopril.SearchResultItems.Select(i => i.Section.SectionName).OrderBy(n => n).ToArray());
            Assert.Equal("Uses", lisinopril.SearchResultItems.Single(i => i.Section.SectionName == "Heart Failure").Section.ParentSection.SectionName);

            // Passing false here drops 7003, the general statement, and keeps the two regular
            // monographs.
            Assert.Equal(new[] { 7001, 7002 }, Found(Navigation.AHFSMonographTextSearch("patients", AHFSMonographSearchType.Contains, null, false)));
            // StartsWith keeps only a paragraph that begins with the term, and matches "Patients"
            // against the lower-case query.
            AHFSMonographSearchResult startsWith = Assert.Single(Navigation.AHFSMonographTextSearch("patients", AHFSMonographSearchType.StartsWith));
            Assert.Equal("Patients with stomach ulcers should not take ibuprofen.", Assert.Single(startsWith.SearchResultItems).ResultString);
            // With the last argument true the capitalised "Patients" matches only in 7002, so case
            // is then compared exactly.
            Assert.Equal(new[] { 7002 }, Found(Navigation.AHFSMonographTextSearch("Patients", AHFSMonographSearchType.Contains, null, true, true)));
            Assert.Empty(Navigation.AHFSMonographTextSearch("insulin", AHFSMonographSearchType.Contains));

            // A root with a trailing separator must still resolve the XML files; the constructor
            // sets the plain root back before the next test.
            Config.SetSetting("AHFSXMLRootDirectory", AhfsRoot + Path.DirectorySeparatorChar);
            Assert.Equal(new[] { 124001 }, Found(Navigation.AHFSMonographTextSearch("with food", AHFSMonographSearchType.Contains)));
        }

        [Fact]
        public void DrugsGetTheirAhfsMonographsWithOrWithoutGeneralStatements()
        {
            // Called without an argument, GetAHFSMonographs includes the general statement 7003;
            // passing false leaves only 7002.
            Assert.Equal(new[] { 7002, 7003 }, Ids(DispensableGeneric.GetInstance(7003).GetAHFSMonographs()));
            Assert.Equal(new[] { 7002 }, Ids(DispensableGeneric.GetInstance(7003).GetAHFSMonographs(false)));
            Assert.Equal(new[] { 7001 }, Ids(DrugName.GetInstance(2001).GetAHFSMonographs()));
            Assert.Equal(new[] { 7002 }, Ids(PackagedDrug.GetInstance("00001000350").GetAHFSMonographs()));
            // A drug with no monographs gives an empty array, not null.
            Assert.Empty(DispensableGeneric.GetInstance(7005).GetAHFSMonographs());
            // 7002 and 124001 share the general statement 7003: it is listed once.
            Assert.Equal(new[] { 7002, 7003, 124001 }, Ids(DispensableGeneric.GetInstance(7004).GetAHFSMonographs()));
            // A drug name and an AHFS classification reach the same three monographs as generic
            // 7004, with 7003 listed once.
            Assert.Equal(new[] { 7002, 7003, 124001 }, Ids(DrugName.GetInstance(2102).GetAHFSMonographs()));
            Assert.Equal(new[] { 7002, 7003, 124001 }, Ids(Classification.GetInstance("28080000", ClassificationTypeCode.AHFS).GetAHFSMonographs()));
        }

        [Fact]
        public void PatientEducationMonographLoadsSectionsLanguageAndFormattedText()
        {
            MonographPatientEducation mono = MonographPatientEducation.GetInstanceX(7001, LanguageTypeCode.US_English);
            Assert.Equal("LISINOPRIL - ORAL", mono.ToString());
            Assert.Equal(new[] { "Z", "T", "U", "S" }, mono.GetSections().Select(s => s.SectionCode.CodeValue).ToArray());
            Assert.Equal("Sample patient education disclaimer.", mono.GetDisclaimer().GetSectionText());
            // The section text starts with a newline before its first line.
            Assert.Equal(Environment.NewLine + "A dry cough may occur.", mono.GetSection(MonographPatientEducationSectionCode.GetInstance("S")).GetSectionText());
            Assert.Equal("LISINOPRIL - ORAL (SPANISH)", MonographPatientEducation.GetInstance(7001, LanguageTypeCode.US_Spanish).ToString());

            string html = mono.GetMonographTextFormatted(null);
            Assert.Contains("<h1>LISINOPRIL - ORAL</h1>", html);
            // Rendering monograph 7002 from PemRoot fails XML schema validation, while 7001
            // renders.
            Assert.Throws<XmlSchemaValidationException>(() => MonographPatientEducation.GetInstance(7002, null).GetMonographTextFormatted(PemRoot));
            // An unknown stylesheet name and a directory that does not exist both raise
            // FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => mono.GetMonographTextFormatted(PemRoot, "Other.xsl"));
            Assert.Throws<FileNotFoundException>(() => mono.GetMonographTextFormatted(Path.Combine(PemRoot, "missing")));
        }

        [Fact]
        public void DrugsGetTheirPatientEducationMonographsInTheRequestedLanguage()
        {
            Assert.Equal("LISINOPRIL - ORAL", Assert.Single(DispensableDrug.GetInstance(10001).GetPatientEducationMonographs(null)).ToString());
            Assert.Equal("LISINOPRIL - ORAL (SPANISH)", Assert.Single(DispensableGeneric.GetInstance(7001).GetPatientEducationMonographs(LanguageTypeCode.US_Spanish)).ToString());
            Assert.Empty(DispensableDrug.GetInstance(10003).GetPatientEducationMonographs(LanguageTypeCode.US_Spanish));
            // Drug 10004 gets the fallback monograph with ID 0 instead of an empty array.
            Assert.Equal(0, Assert.Single(DispensableDrug.GetInstance(10004).GetPatientEducationMonographs(null)).ID.IDAsInt);
        }

        [Fact]
        public void PatientEducationMonographFallsBackToMonographZero()
        {
            // An unknown ID in English falls back to monograph 0, which has the single section
            // "T"; for French the same ID gives null.
            MonographPatientEducation none = MonographPatientEducation.GetInstance(7999, LanguageTypeCode.US_English);
            Assert.Equal(0, none.ID.IDAsInt);
            Assert.Equal("T", Assert.Single(none.GetSections()).SectionCode.CodeValue);
            Assert.Equal("No patient education monograph is available for this drug.", MonographPatientEducation.GetNoMonographAvailableMessage(LanguageTypeCode.US_English));
            Assert.Null(MonographPatientEducation.GetInstance(7999, LanguageTypeCode.US_French));
        }

        [Fact]
        public void InteractionMonographsLoadSectionsByTextVersion()
        {
            // GetMonograph with no version gives the professional text; record 30999 with
            // ProfessionalText gives an equal monograph, and record 1003 has none.
            MonographDrugDrug professional = DrugDrugRecord.GetInstance(1001).GetMonograph();
            Assert.Equal(professional, DrugDrugRecord.GetInstance(30999).GetMonograph(TextVersionCode.ProfessionalText));
            Assert.Null(DrugDrugRecord.GetInstance(1003).GetMonograph());
            Assert.Equal("ACE Inhibitors/NSAIDs", professional.ToString());
            Assert.Equal(new[] { "T", "M", "E", "R" }, professional.GetSections().Select(s => s.SectionCode.CodeValue).ToArray());
            MonographSection effects = professional.GetSection(MonographDrugDrugSectionCode.GetInstance("E", TextVersionCode.ProfessionalText));
            string nl = Environment.NewLine;
            // Each line of the section is preceded by a newline, and a blank line separates the
            // two paragraphs.
            Assert.Equal(nl + "The antihypertensive effect may be reduced." + nl + nl + "Renal function may decline.", effects.GetSectionText());
            // Every section line carries its own reference category, returned in line order.
            Assert.Equal(new[] { "Clinical Study", "Case Report" }, effects.GetSectionLines().Select(l => l.ReferenceCategoryCode.Description.ToString()).ToArray());
            Assert.Null(professional.GetDisclaimer());

            MonographDrugDrug consumer = MonographDrugDrug.GetInstance(7001, LanguageTypeCode.US_English, TextVersionCode.ConsumerText);
            Assert.Equal("Sample drug interaction disclaimer.", consumer.GetDisclaimer().GetSectionText());
            Assert.Equal("Blood Pressure Medicines and Pain Relievers", consumer.ToString());
            Assert.Null(MonographDrugDrug.GetInstance(7999, null, null));
            // Monograph 7002 has no consumer text, so the throwing form raises IDNotFoundException
            // instead of returning null.
            Assert.Throws<IDNotFoundException>(() => MonographDrugDrug.GetInstanceX(7002, null, TextVersionCode.ConsumerText));

            MonographDrugFood food = DrugFoodRecord.GetInstance(2001).GetMonograph(TextVersionCode.ConsumerText);
            Assert.Equal(new[] { "Z", "T", "R" }, food.GetSections().Select(s => s.SectionCode.CodeValue).ToArray());
            Assert.Contains("Do not drink alcohol while taking this medicine.", food.GetMonographText());
            Assert.Equal("Ibuprofen/Food", DrugFoodRecord.GetInstance(2002).GetMonograph().ToString());
            // Food record 2002 has a professional monograph only, so asking for consumer text
            // gives null.
            Assert.Null(DrugFoodRecord.GetInstance(2002).GetMonograph(TextVersionCode.ConsumerText));
            Assert.Null(DrugFoodRecord.GetInstance(2003).GetMonograph());
        }

        [Fact]
        public void DosingMonographJoinsItsLines()
        {
            MonographDosing mono = MonographDosing.GetInstanceX(7001, LanguageTypeCode.US_English);
            Assert.Equal("Lisinopril Renal Dosing", mono.ToString());
            // The two lines of section 20 are joined with a space into one paragraph after the
            // leading newline.
            Assert.Equal(Environment.NewLine + "Reduce the starting dose when creatinine clearance is low. Adjust by response.",
                mono.GetSection(MonographDosingSectionCode.GetInstance("20")).GetSectionText());
            Assert.Null(MonographDosing.GetInstance(7001, LanguageTypeCode.US_Spanish));
            Assert.Throws<IDNotFoundException>(() => MonographDosing.GetInstanceX(7999, LanguageTypeCode.US_English));
        }

        [Fact]
        public void DisclaimersLoadByLanguageVersionAndModule()
        {
            string nl = Environment.NewLine;
            // A null language still finds the professional general disclaimer, and its two lines
            // are joined with NewLine.
            Assert.Equal("Sample general disclaimer for professionals." + nl + "Use clinical judgement.", Disclaimer.GetGeneralDisclaimer(null).GetSectionText());
            Assert.Equal("Sample general disclaimer for consumers.", Disclaimer.GetGeneralDisclaimer(LanguageTypeCode.US_English, TextVersionCode.ConsumerText).ToString());
            Assert.Equal("Sample food interaction disclaimer.",
                Disclaimer.GetMonographDisclaimer(LanguageTypeCode.US_English, TextVersionCode.ConsumerText, MonographDrugFoodSectionCode.Disclaimer).ToString());
            // For French the general disclaimer is an object with no lines, not null.
            Assert.Empty(Disclaimer.GetGeneralDisclaimer(LanguageTypeCode.US_French).GetSectionLines());
        }

        [Fact]
        public void CounselingMessagesOfADrugComeFromItsGenericByLanguage()
        {
            // Drug 10001 gets its messages from generic 7001, which is why each link points to
            // GALRITIX.DISPGEN+7001.
            DispensableDrug lisinopril = DispensableDrug.GetInstance(10001);
            PatientCounselingMessage[] english = lisinopril.GetPatientCounselingMessages(null);
            Assert.Equal(new[] { "This medicine may make you dizzy at first.", "Tell your doctor if a dry cough develops." }, english.Select(m => m.PatientText1).ToArray());
            Assert.Equal("Lisinopril 10 mg Oral Tablet", english[0].Description.ToString());
            Assert.Equal("GALRITIX.CMM+1-7001", english[0].ID.ToString());
            PatientCounselingMessageDrugLink link = english[1].GetDrugLink();
            // The second message has priority 2 in its link to the generic.
            Assert.Equal(2, link.Priority);
            Assert.Equal("GALRITIX.DISPGEN+7001", link.DrugUnivID.ToString());

            Assert.Equal("Sample Spanish patient message.", Assert.Single(lisinopril.GetPatientCounselingMessages(LanguageTypeCode.US_Spanish)).PatientText1);
            Assert.Equal("Counsel to take with food.", Assert.Single(PackagedDrug.GetInstance("00001000350").GetPatientCounselingMessages(null)).ProfessionalText1);
            Assert.Empty(DispensableGeneric.GetInstance(7005).GetPatientCounselingMessages(null));

            // An unknown message gives null, and message 7003 has no Spanish row, so the throwing
            // form raises IDNotFoundException.
            Assert.Null(PatientCounselingMessage.GetInstance(7999, lisinopril.ID, null));
            Assert.Throws<IDNotFoundException>(() => PatientCounselingMessage.GetInstanceX(7003, lisinopril.ID, LanguageTypeCode.US_Spanish));
        }

        [Fact]
        public void LabelWarningsOfADrugHaveTextLinksAndVendorCodes()
        {
            // Warnings are compared in the order returned, and each warning's description is the
            // drug it was requested for.
            LabelWarning[] warnings = DispensableDrug.GetInstance(10003).GetLabelWarnings(null);
            Assert.Equal(new[] { "Take with food.", "May cause drowsiness. Alcohol may intensify this effect." }, warnings.Select(w => w.WarningText).ToArray());
            Assert.Equal("Ibuprofen 200 mg Oral Tablet", warnings[0].Description.ToString());

            LabelWarningDrugLink link = warnings[0].GetDrugLink();
            Assert.Equal("GALRITIX.DISPGEN+7003", link.DrugUnivID.ToString());
            Assert.Equal(1, link.Priority);
            // Vendor codes belong to the drug link, not to the warning itself, and each code
            // carries a version code with a description.
            LabelWarningVendorCode[] codes = link.GetVendorCodes();
            Assert.Equal(new[] { "A07", "B12" }, codes.Select(c => c.VendorCode).ToArray());
            Assert.Equal("Version 2", codes[1].VersionCode.Description.ToString());

            Assert.Equal("Sample Spanish label warning.", Assert.Single(DispensableGeneric.GetInstance(7003).GetLabelWarnings(LanguageTypeCode.US_Spanish)).WarningText);
            Assert.Equal("Do not take with potassium supplements.", Assert.Single(PackagedDrug.GetInstance("00001000110").GetLabelWarnings(null)).WarningText);
            // Label warnings take a string ID, unlike the integer IDs of the other lookups; an
            // unknown one gives null here and throws below.
            Assert.Null(LabelWarning.GetInstance("7999", DispensableGeneric.GetInstance(7003).ID, null));
            Assert.Throws<IDNotFoundException>(() => LabelWarning.GetInstanceX("7999", DispensableGeneric.GetInstance(7003).ID, null));
        }
    }
}
