using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// Class representing a Pregnancy Monograph with sections
    /// </summary>
    [Serializable]
    public sealed class PregnancyMonograph
    {
        /// <summary>
        /// Filled lazily by GetSections; the list holds sections in the order rows come back from
        /// the query, and each section keeps its own lines.
        /// </summary>
        internal List<PregnancyMonographSection> sections = new List<PregnancyMonographSection>();

        internal PregnancyMonograph(int monographid)
        {
            MonographID = monographid;
        }

        /// <summary>
        /// Gets the Monograph id
        /// </summary>
        public int MonographID { get; private set; }


        /// <summary>
        /// Gets a new instance of an instance of a PregnancyMonograph.
        /// Returns null if not found
        /// </summary>
        /// <param name="id">Monograph id</param>
        /// <returns>An instance of a PregnancyMonograph if found, otherwise NULL</returns>
        public static PregnancyMonograph GetInstance(int id)
        {
            PregnancyMonograph retVal = null;
            try
            {
                // Any failure, including a monograph with no sections, becomes a null result here
                // instead of an exception.
                retVal = GetInstanceX(id);
            }
            catch
            {
                return null;
            }
            return retVal;
        }

        /// <summary>
        /// Gets a new instance of a PregnancyMonograph.
        /// Throws exception if not found
        /// </summary>
        /// <param name="id">Monograph id</param>
        /// <returns>An instance of an PregnancyMonograph</returns>
        public static PregnancyMonograph GetInstanceX(int id)
        {
            PregnancyMonograph retVal = null;
            try
            {
                retVal = new PregnancyMonograph(id);
                // Loads from the database; an id with no rows leaves the list empty, which the
                // next check turns into IDNotFoundException.
                retVal.GetSections();

                if (retVal.sections == null || (retVal.sections.Count == 0))
                {
                    throw new IDNotFoundException("PregnancyMono+" + id.ToString());
                }

            }
            catch (Exception)
            {
                throw;
            }
            return retVal;
        }

        /// <summary>
        /// Gets the list of Sections in the Monograph
        /// </summary>
        /// <returns>The list of sections in the Monograph</returns>
        public PregnancyMonographSection[] GetSections()
        {
            // Loads only when nothing is cached, so a monograph whose query returned no rows
            // queries again on every call.
            if (sections == null || (sections.Count == 0))
            {
                loadSections(MonographID);
            }
            // Returns a copy, so callers cannot add or remove sections of the cached list.
            return sections.ToArray();
        }

        /// <summary>
        /// Combines text from all the sections in a Monograph and returns it
        /// as one text string
        /// </summary>
        /// <returns>
        /// All the section text combined into a single text string
        /// </returns>
        public string GetMonographText()
        {
            int idx = 1;
            StringBuilder sb = new StringBuilder();
            PregnancyMonographSection[] sections = GetSections();

            foreach (PregnancyMonographSection section in sections)
            {
                // Puts a newline between sections only, never before the first or after the last;
                // three sections give text, newline, text, newline, text.
                if ((idx > 1) && (idx <= sections.Length))
                {
                    sb.Append(System.Environment.NewLine);
                }

                sb.Append(section.GetSectionText());
                idx++;
            }//end foreach (PregnancyMonographSection section in sections)

            return sb.ToString();
        }

        private void loadSections(int ID)
        {
            DataConnectionSQLParameter par1 =
               new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, ID);

            using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(
                    "PregnancyMono_GetMonograph", par1, null))
            {
                int sectioncode;
                // The previous section code and line number start at zero, but the firstRecord
                // flag, not these values, decides how the first row is handled.
                int prevSectionCode = 0;
                int monographslsn;
                int previousslsn = 0;

                PregnancyMonographSection section = null;
                string line = string.Empty;

                bool firstRecord = true;

                foreach (DataRow row in dt.Rows)
                {
                    sectioncode = Utils.GetInt32(row, "monographsectioncd");
                    monographslsn = Utils.GetInt32(row, "monographslsn");
                    line = Utils.GetString(row, "monographtext");

                    // The first row always opens a section, whatever its code, so a real section
                    // code of zero is not mistaken for a continuation.
                    if (firstRecord)
                    {
                        prevSectionCode = sectioncode;
                        previousslsn = monographslsn;

                        section = new PregnancyMonographSection(sectioncode, monographslsn, line);
                        sections.Add(section);

                        firstRecord = false;

                    }
                    else if (sectioncode == prevSectionCode)
                    {
                        // A row with the same section code and the same line number as the row
                        // that opened the section is dropped as a duplicate of it.
                        if (monographslsn != previousslsn)
                            section.lines.Add(new PregnancyMonographLine(monographslsn, line));

                    }
                    else
                    {
                        // A change of section code opens a new section. If a code that was seen
                        // earlier comes back after another code, it becomes a second section with
                        // the same code rather than being merged.
                        section = new PregnancyMonographSection(sectioncode, monographslsn, line);
                        sections.Add(section);

                        prevSectionCode = sectioncode;
                        previousslsn = monographslsn;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Class representing a line of a sectoin of a pregnancy Monograph
    /// </summary>
    public class PregnancyMonographLine
    {
        /// <summary>
        /// Kept from the monographslsn column and exposed as LineNumber.
        /// </summary>
        private int sequence;
        private string text = string.Empty;

        internal PregnancyMonographLine(int sequence, string text)
        {
            this.sequence = sequence;
            this.text = text;
        }

        /// <summary>
        /// Gets the text of the line
        /// </summary>
        public string LineText
        {
            get { return text; }
        }

        /// <summary>
        /// Gets the line number of the line
        /// </summary>
        public int LineNumber
        {
            get { return sequence; }
        }

        public override String ToString()
        {
            return LineText;
        }
    }

    /// <summary>
    /// Class representing one section of a Pregnancy Monograph
    /// </summary>
    public sealed class PregnancyMonographSection
    {
        /// <summary>
        /// Code type under which SectionCode is looked up as a GALRITIXCode.
        /// </summary>
        private const int GALRITIX_CODETYPE_ID = 181;

        private int sectionCode;
        internal List<PregnancyMonographLine> lines = new List<PregnancyMonographLine>();

        internal PregnancyMonographSection(int sectionCode, int sequence, string text)
        {
            this.sectionCode = sectionCode;

            // A section is never empty: the row that opens it becomes its first line.
            lines.Add(new PregnancyMonographLine(sequence, text));
        }

        /// <summary>
        /// Gets the section code.
        /// See <see cref="PregnancyMonographSectionCode"/> for a description of codes.
        /// </summary>
        public int SectionCode
        {
            get { return sectionCode; }
        }


        /// <summary>
        /// Gets the code for the section.
        /// Codes represent <see cref="PregnancyMedicationCategory"/>, <see cref="PregnancyRecommendation"/>,
        /// and <see cref="GeneralPregnancyRisk"/>
        /// </summary>
        public GALRITIXCode PregnancyMonographSectionCode
        {
            // Looks up the code again on every read and returns whatever GALRITIXCode.GetInstance
            // gives for this code type and value.
            get { return GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, sectionCode.ToString()); }
        }


        /// <summary>
        /// Gets the lines in the section
        /// </summary>
        /// <returns>The lines in the section</returns>
        public PregnancyMonographLine[] GetSectionLines()
        {
            return lines.ToArray();
        }

        /// <summary>
        /// Combines the text of the lines in the section into one string text.
        /// It does not include line number text.
        /// </summary>
        /// <returns>All the text of the lines combined into a single text string</returns>
        public string GetSectionText()
        {
            int idx = 1;
            StringBuilder sb = new StringBuilder();

            PregnancyMonographLine[] lines = GetSectionLines();

            foreach (PregnancyMonographLine line in lines)
            {
                // Lines are joined with a single space, and each line is trimmed first; the lines
                // "  a " and "b" give "a b".
                if ((idx > 1) && (idx <= lines.Length))
                {
                    sb.Append(" ");
                }

                sb.Append(line.ToString().Trim());
                idx++;
            }

            return sb.ToString();
        }
    }
}
