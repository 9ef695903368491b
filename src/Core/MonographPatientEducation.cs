// Domain: MonographPatientEducation
// Stereotype: coreentity
// Version: 4.4.9
using BrimeDex.APIShared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Xsl;
using System.Data;
using System.IO;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Represents an instance of an GALRITIX Monograph.
    /// </summary>
    public sealed class MonographPatientEducation : Monograph
    {
        /// <summary>
        /// Column positions in MonographPEM_GetText results; column 5 carries a per-row language.
        /// </summary>
        private const int FLD_SECTION_CD = 1;
        private const int FLD_LINE_NUMBER = 2;
        private const int FLD_FORMAT_CD = 3;
        private const int FLD_TEXT = 4;
        private const int FLD_LANGUAGE_ID = 5;
        public static readonly BrimeDex.APIShared.UnivIDType UnividType;

        static MonographPatientEducation()
        {
            ///<summary>Initialization</summary>
            ///<remarks>This sets parameters that are specific to this univid object, and stores instances of this init code.  These should only ever be done once per class, on class instantiation.</remarks>
            UnividType = BrimeDex.APIShared.UnivIDType.Register("PEMONO", "Patient Education Monograph", new Factory());
        }

        /// <summary>
        /// Factory-built patient education monographs always use US English.
        /// </summary>
        private class Factory : BrimeDex.APIShared.UnividFactorySingleInstance
        {

            public override IUnivIDObject GetInstance(UnivID univID)
            {
                return new MonographPatientEducation(univID.IDAsInt, LanguageTypeCode.US_English);
            }
        }

        /// <summary>
        /// Patient education monographs pass a null text version to the base, so TextVersion is not
        /// set here.
        /// </summary>
        private MonographPatientEducation(int id, LanguageTypeCode language)

            : base(id, UnividType, language, null)
        {
        }

        /// <summary>
        /// Loads a Monograph Patient Education.
        /// </summary>
        internal override void load()
        {
            // Rows must come grouped by section code, since sections split where adjacent rows
            // differ.
            DataTable dt = getData();
            
            using (dt)
            {
                MonographPatientEducationSectionCode sectionCode = null;
                string text;
                int lineNumber;
                int lineFormatCode;
                List<MonographLine> lines = new List<MonographLine>();
                int sortorder = 0;
                LanguageTypeCode lang = null;

                if (dt.Rows.Count == 0)
                {
                    throw new BrimeDex.APIShared.IDNotFoundException(this.ID);
                }

                // Every patient education monograph gets the consumer disclaimer, whatever the
                // requested language.
                loadDisclaimer(this.Language, TextVersionCode.ConsumerText, MonographPatientEducationSectionCode.GetInstance("Z"));

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow row = dt.Rows[i];

                    sectionCode = MonographPatientEducationSectionCode.GetInstance(Convert.ToString(row[(int)FLD_SECTION_CD]));

                    int i2 = i + 1;

                    text = BrimeDex.APIShared.Utils.GetString(row, (int)FLD_TEXT);
                    lineNumber =  BrimeDex.APIShared.Utils.GetInt32(row, (int)FLD_LINE_NUMBER);
                    // Recomputes the section code from the same column read above, now through
                    // Utils.GetString.
                    sectionCode = MonographPatientEducationSectionCode.GetInstance(BrimeDex.APIShared.Utils.GetString(row, (int)FLD_SECTION_CD));
                    lineFormatCode = BrimeDex.APIShared.Utils.GetInt32(row, (int)FLD_FORMAT_CD);
                    // Each line takes its language from the row, so lines may carry a language
                    // other than the requested one.
                    lang = LanguageTypeCode.GetInstance(Convert.ToString(row[(int)FLD_LANGUAGE_ID]));

                    lines.Add(new MonographLine(text, lineNumber, sectionCode, lineFormatCode, lang, TextVersionCode.ConsumerText));

                    // True while another row follows, keeping the look-ahead index in range.
                    if (i2 + 1 <= dt.Rows.Count)
                    {
                        if (!MonographPatientEducationSectionCode.GetInstance(Convert.ToString(dt.Rows[i2][(int)FLD_SECTION_CD])).CodeValue.Equals(sectionCode.CodeValue))
                        {
                            // The section gets the language of its last row and a null text
                            // version.
                            this.sections.Add(new MonographSection(sectionCode, sortorder, lang, null, lines));
                            lines = new List<MonographLine>();
                            sortorder++;
                        }
                    }
                    else
                    {
                        // The final section uses sortorder + 1, so with three sections the orders
                        // are 0, 1 and 3.
                        this.sections.Add(new MonographSection(sectionCode, sortorder + 1, lang, null, lines));
                    }
                }
            }
        }

        /// <summary>
        /// Gets data from Patient Education Monograph data source.
        /// </summary>
        private DataTable getData()
        {
            BrimeDex.APIShared.DataConnectionSQLParameter par1 = new BrimeDex.APIShared.DataConnectionSQLParameter("par1", DbType.Int32, this.ID.IDAsInt);
            BrimeDex.APIShared.DataConnectionSQLParameter par2 = new BrimeDex.APIShared.DataConnectionSQLParameter("par2", DbType.Int32, Convert.ToInt32(this.Language.CodeValue));
            List<BrimeDex.APIShared.DataConnectionSQLParameter> parms = new List<BrimeDex.APIShared.DataConnectionSQLParameter>();
            parms.Add(par1);
            parms.Add(par2);

            return DataConnectionDIF4.GetInstance().ExecuteSQL("MonographPEM_GetText", parms, null);
        }

        /// <summary>
        /// If a monograph with ID 0 is loaded, any attributes other that title are removed from this monograph object.
        /// </summary>
        internal void cleanseForMonographZero()
        {
            // Walks backwards so RemoveAt does not shift sections still to be visited.
            for (int i = sections.Count - 1; i >= 0; i--)
            {
                // Keeps only the title, which for monograph 0 holds the generic no-monograph
                // message.
                if (sections[i].SectionCode.CodeValue != "T")
                {
                    sections.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Gets the Patient Education Monograph instance for the specified language.
        /// </summary>
        /// <param name="id">The monograph ID code.</param>
        /// <param name="language">The Multilex language code representing the language of the text being requested.</param>
        /// <returns>The Patient Education Monograph, or <b>null</b> if the monograph code could not be found.</returns>
        public static MonographPatientEducation GetInstance(int id, LanguageTypeCode language)
        {
            MonographPatientEducation result = null;

            try
            {
                // A missing ID falls back to monograph 0, stripped to its title, so callers get a
                // message rather than null.
                result = new MonographPatientEducation(id, language);
            }
            catch (BrimeDex.APIShared.IDNotFoundException)
            {
                //if the id cannot be found, attempt to load the monograph with
                //id = 0.
                if (id == 0)
                {
                    return null;
                }

                //call again with id zero
                result = GetInstance(0, language);
                if (result != null)
                {
                    result.cleanseForMonographZero();
                }
            }
            catch
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Gets the Patient Education Monograph instance for the specified language.
        /// </summary>
        /// <param name="id">The monograph ID code.</param>
        /// <param name="language">The Multilex language code representing the language of the text being requested.</param>
        /// <returns>The Patient Education Monograph.  Throws an <c>Exception</c> if the monograph code could not be found.</returns>
        public static MonographPatientEducation GetInstanceX(int id, LanguageTypeCode language)
        {
            // Despite its name this never throws for a missing ID; it returns the same result as
            // GetInstance.
            return GetInstance(id, language);
            //monograph does not throw exception if id is not found - just returns monograph with message
        }

        /// <summary>
        /// Static method to get a generic No Monograph Available message.
        /// </summary>
        /// <param name="language">The language of the localized message to retrieve.  There is special logic to ensure a non-<c>null</c> result is returned.</param>
        public static string GetNoMonographAvailableMessage(LanguageTypeCode language)
        {
            // Monograph 0 supplies the localized message; an empty string is returned if it cannot
            // be loaded.
            MonographPatientEducation mzero = GetInstance(0, language);
            if (mzero != (MonographPatientEducation)null)
            {
                //Take line feeds out
                return (mzero.ToString()).Replace(Environment.NewLine, string.Empty);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the text (title section title, not entire monograph...) of this monograph in the specified language.
        /// </summary>
        /// <returns>A string containing the text of this monograph.</returns>
        public override string ToString()
        {
            // Returns an empty string rather than throwing when there are no sections or no title
            // section.
            if (sections.Count > 0)
            {
                MonographSection section = GetSection(MonographPatientEducationSectionCode.GetInstance("T"));
                if (section != null)
                {
                    return section.ToString();
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the <see cref="Description"/> for the instance.
        /// </summary>
        /// <returns>A <see cref="System.String"/> containing a description of this monograph.</returns>

        public override BrimeDex.APIShared.Multistring Description
        {
            get
            {
                //Take line feeds out
                return new Multistring(ToString().Replace(Environment.NewLine, string.Empty));
            }
        }

        /// <summary>
        /// Generates a representation of a Patient Education Monograph.
        /// For Monograph 0 the title is returned.
        /// Requires PEMXMLRootDirecory key in APP.CONFIG or function parameter.
        /// </summary>
        /// <param name="pemXmlRootPath">The path to the XML version of the PEMs.</param>
        /// <returns>The monograph represented as a <see cref="System.String"/> containing embedded HTML.</returns>
        public string GetMonographTextFormatted(string pemXmlRootPath = null)
        {
            // Passes a null stylesheet, which selects Default.xsl.
            return GetMonographTextFormatted(pemXmlRootPath, null);
        }

        /// <summary>
        /// Generates html representation of PEM.
        /// </summary>
        /// <param name="pemXmlRootPath">The path to The base PEM XSL File.  If null, value is gotten from config file.</param>
        /// <param name="xsltFileName">The XSL Transformation to be applied.  If null, use <i>Default.xsl</i> in the Directory <i>xmlLibraryPath\LanguageName-TextVersionName\XSL_FILES</i>.</param>
        /// <returns>The monograph represented as a <see cref="System.String"/> containing embedded HTML.</returns>
        public string GetMonographTextFormatted(string pemXmlRootPath = null, string xsltFileName = null)
        {
            if (xsltFileName == null)
            {
                xsltFileName = "Default.xsl";
            }

            // The folder name joins language and text version descriptions with a hyphen.
            string langTextVersionDir = Language.Description.ToString() + "-" + TextVersion.Description.ToString();

            if (pemXmlRootPath == null)
            {
                pemXmlRootPath = Config.GetSetting("PEMXMLRootDirectory");
            }

            // A null, empty or nonexistent root, after the config fallback, raises
            // FileNotFoundException.
            if (pemXmlRootPath == null || pemXmlRootPath.Length == 0 || !Directory.Exists(pemXmlRootPath))
            {
                throw new FileNotFoundException(String.Format("Invalid PEM XML Root File Path '{0}'.", pemXmlRootPath));
            }

            // Ensures a trailing directory separator so the path parts below join correctly.
            if (!pemXmlRootPath.EndsWith(Path.DirectorySeparatorChar))
            {
                pemXmlRootPath += Path.DirectorySeparatorChar;
            }

            // The XML file name is the ID padded to four digits; ID 42 gives 0042.xml, and IDs
            // over 9999 keep all their digits.
            string xmlFilePath = pemXmlRootPath + langTextVersionDir + Path.DirectorySeparatorChar +  ID.IDAsInt.ToString().PadLeft(4, '0') + ".xml";
            string xsltFilePath = Path.Combine(pemXmlRootPath + langTextVersionDir, "XSL_FILES", xsltFileName);

            // Only the stylesheet is checked here; a missing XML file fails when XmlReader.Create
            // opens it.
            if (!File.Exists(xsltFilePath))
            {
                throw new FileNotFoundException(String.Format("XSL file '{0}' not found.", xsltFileName));
            }

            XmlReaderSettings xrs = new XmlReaderSettings();
            // DTD parsing and validation are turned on, and any validation error aborts the
            // transform through ValidationCallBack.
            xrs.DtdProcessing = DtdProcessing.Parse;
            xrs.ValidationType = ValidationType.DTD;
            xrs.XmlResolver = new XmlUrlResolver();
            xrs.ValidationEventHandler += new ValidationEventHandler(ValidationCallBack);

            XmlReader xrd = XmlReader.Create(xmlFilePath, xrs);

            // Load compiled stylesheet for the transformation
            XslCompiledTransform xsl = new XslCompiledTransform();
            xsl.Load(xsltFilePath);

            StringBuilder sb = new StringBuilder();

            // The writer is disposed before the builder is read, so all output is flushed into sb.
            using (TextWriter tw = new StringWriter(sb))
            {
                xsl.Transform(xrd, null, tw);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Turns every validation event, warnings included, into an exception that stops reading.
        /// </summary>
        private static void ValidationCallBack(object sender, ValidationEventArgs e)
        {
            throw new XmlSchemaValidationException(String.Format("Validation Error: {0}", e.Message.ToString()));
        }
    }
}
