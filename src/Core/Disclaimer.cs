using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// Caches disclaimers per section, language and text version after their first load.
	/// </summary>
	public sealed class Disclaimer
	{
        private const int FLD_FORMAT_CODE           = 0;
        private const int FLD_TEXT                  = 1;
        private const int FLD_SECTION_CODE          = 2;
        private const int FLD_SEQUENCE              = 3;



        /// <summary>
        /// Keyed "category-language-version"; entries are added only under lockit and are never
        /// removed.
        /// </summary>
        private static Dictionary<string, MonographSection> disclaimers = new Dictionary<string, MonographSection>();
        private static object lockit = new object();

        public static MonographSection GetMonographDisclaimer(LanguageTypeCode language, TextVersionCode textVersion, MonographSectionCode sectionCode)
        {
            // If a code type (eg Language) were ever to have its format codes changed for an existing code value (which is an exident 
            // waiting to happen) we may face data integrity issues
            String hashableCodeValues = sectionCode.CategoryCode + "-" + language.CodeValue + "-" + textVersion.CodeValue;
            // Loading has to happen before the indexer; a key that is absent afterwards throws
            // KeyNotFoundException.
            loadDisclaimers(language, textVersion, sectionCode);

            lock (lockit) { return disclaimers[hashableCodeValues]; }
        }


        /// <summary>
        /// A null version defaults to professional text and a null language to US English.
        /// </summary>
        public static MonographSection GetGeneralDisclaimer(LanguageTypeCode language, TextVersionCode version = null)
        {
            // The cast makes the null test use GALRITIXCode's comparison.
            if ((GALRITIXCode)version == null)
            {
                version = TextVersionCode.ProfessionalText;
            }

            // if this is null, go ahead and use American English
            if ((GALRITIXCode)language == null)
            {
                language = LanguageTypeCode.US_English;
            }

            // The key is built the same way as in loadDisclaimers, so the lookup after the load
            // finds the cached entry.
            GeneralDisclaimerSectionCode generalDisclaimerSectionCode = GeneralDisclaimerSectionCode.GetInstance();
            // If a code type (eg Language) were ever to have its format codes changed for an existing code value (which is an exident 
            // waiting to happen) we may face data integrity issues

            String hashableCodeValues = generalDisclaimerSectionCode.CategoryCode + "-" + language.CodeValue + "-" + version.CodeValue;
            loadDisclaimers(language, version, generalDisclaimerSectionCode);

            lock (lockit) { return disclaimers[hashableCodeValues]; }
        }

        /// <summary>
        /// Not cached: each call queries the database again, and the year placeholder is filled
        /// with the current year at that time.
        /// </summary>
        internal static XmlNode GetAHFSMonographDisclaimer()
        {
            return loadAHFSDisclaimer();
        }        
        
        private static XmlNode loadAHFSDisclaimer()
        {
            // The Disclaimer information will be loaded into a XmlNode
            XmlDocument disclaimerXML = new XmlDocument();
            // With no resolver, external entities and DTDs in the stored text are never fetched.
            disclaimerXML.XmlResolver = null;

            // A string object to hold the disclaimer records
            string ahfsDisclaimerText = string.Empty;

            // Read the Disclaimer from the database.
            using (DataTable monographDataTable = DataConnectionDIF4.GetInstance().ExecuteSQL("AHFSMonograph_LoadDisclaimer"))
            {

                // Loop through all records returned.
                foreach (DataRow row in monographDataTable.Rows)
                {
                    // Append the cell text for the current record.
                    ahfsDisclaimerText += Utils.GetString(row, 0);
                }
            }

            // Replace the GALRITIX Year holder with the current year.
            ahfsDisclaimerText = ahfsDisclaimerText.Replace("[FDBYEAR]", DateTime.Now.Year.ToString());

            // Returns null when there are no rows; text that is not well-formed XML makes LoadXml
            // throw.
            if (ahfsDisclaimerText.Length > 0)
            {

                // Load the Disclaimer record into the XML Document
                disclaimerXML.LoadXml(ahfsDisclaimerText);

                // Return the record requested.
                return disclaimerXML.DocumentElement;
                
            }
            else
            {
                // Return null if there is no disclaimer.
                return null;
            }
        }
        
        private static void loadDisclaimers(LanguageTypeCode language, TextVersionCode textVersion, MonographSectionCode sectionCode)
        {
            // If a code type (eg Language) were ever to have its format codes changed for an existing code value (which is an exident 
            // waiting to happen) we may face data integrity issues

            String hashableCodeValues = sectionCode.CategoryCode + "-" + language.CodeValue + "-" + textVersion.CodeValue;
            // Both tests run under the lock, so two threads never load and add the same key and
            // no read overlaps a write.
            lock (lockit)
            {
                if (disclaimers.ContainsKey(hashableCodeValues) == false)
                {
                    using (DataTable dt = getMonoData(language, textVersion, sectionCode.CategoryCode))
                    {

                        int seq = 0;
                        string txt = "";
                        int fmt = 0;
                        List<MonographLine> lines = new List<MonographLine>();

                        foreach (DataRow row in dt.Rows)
                        {

                            fmt = Utils.GetInt32(row, FLD_FORMAT_CODE);
                            txt = Utils.GetString(row, FLD_TEXT);
                            seq = Utils.GetInt32(row, FLD_SEQUENCE);

                            lines.Add(new MonographLine(txt, seq, sectionCode, fmt, language, textVersion));

                        }

                        // Lines keep the query's row order; 99 is passed as the section's fixed
                        // number.
                        MonographSection section = new MonographSection(sectionCode, 99, language, textVersion, lines);

                        // Even with no rows, an empty section is cached, so the later lookup does
                        // not throw.
                        disclaimers.Add(hashableCodeValues, section);
                    }
                }
            }

        }


        /// <summary>
        /// Unlike the other queries, these parameter names carry no PSParameterSymbol prefix.
        /// </summary>
        private static System.Data.DataTable getMonoData(LanguageTypeCode language, TextVersionCode textVersion, string module)
        {
            DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", System.Data.DbType.String, module);
            // The language code value must be numeric or Convert.ToInt32 throws FormatException.
            DataConnectionSQLParameter parm2 = new DataConnectionSQLParameter("par2", System.Data.DbType.Int32, Convert.ToInt32(language.CodeValue));
            DataConnectionSQLParameter parm3 = new DataConnectionSQLParameter("par3", System.Data.DbType.String, textVersion.CodeValue);

            System.Collections.Generic.List<DataConnectionSQLParameter> parms = new System.Collections.Generic.List<DataConnectionSQLParameter>();
            parms.Add(parm1);
            parms.Add(parm2);
            parms.Add(parm3);

            return DataConnectionDIF4.GetInstance().ExecuteSQL("Monograph_Disclaimer_Load", parms);
        }
	}
}
