/*
 * Loads the dosing monograph text for one identifier and language from the database and groups the
 * rows into sections by section code. The static constructor registers the monograph identifier
 * type with a factory that always builds the US English version. GetInstance turns any failure
 * during construction into null, and GetInstanceX turns it into IDNotFoundException. load fills
 * the inherited sections collection, which ToString and Description then read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
using System.Data;

namespace BrimeDex.DIF4.Core.Dosing
{
    public sealed class MonographDosing : Monograph
    {
        #region Members
        /// <summary>
        /// Column positions in the rows returned by MonographDRC_GetText; column 0 is not read
        /// here.
        /// </summary>
        const int FLD_SECTION_CD = 1;
        const int FLD_LINE_NUMBER = 2;
        const int FLD_FORMAT_CD = 3;
        const int FLD_TEXT = 4;
        const int FLD_LANGUAGE_ID = 5;

        public static new readonly UnivIDType UnividType;

        #endregion

        #region Constructors
        static MonographDosing()
        {
            UnividType = UnivIDType.Register("DRCMONO", "Dosing Monograph", new Factory());
        }

        MonographDosing(int id, LanguageTypeCode language)
            : base(id, UnividType, language, null) { }
        #endregion

        #region Methods
        internal override void load()
        {
            // The language code value is converted to an integer, so a non-numeric code value
            // makes Convert.ToInt32 throw before the query runs.
            DataConnectionSQLParameter par1 = new DataConnectionSQLParameter("par1", DbType.Int32, ID.IDAsInt);
            DataConnectionSQLParameter par2 = new DataConnectionSQLParameter("par2", DbType.Int32, Convert.ToInt32(this.Language.CodeValue));

            List<DataConnectionSQLParameter> parameters = new List<DataConnectionSQLParameter>();
            parameters.Add(par1);
            parameters.Add(par2);

            using (DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL("MonographDRC_GetText", parameters, null))
            {
                MonographDosingSectionCode sectionCode = null;
                String text;
                int lineNumber;
                List<MonographLine> lines = new List<MonographLine>();
                int sectionnumber = 0;
                LanguageTypeCode language = null;

                // An empty result means no text exists for this identifier and language, and it is
                // reported as IDNotFoundException.
                if (table.Rows.Count == 0)
                {
                    throw new IDNotFoundException(this.ID);
                }

                if (table.Rows.Count > 0)
                {
                    // Consecutive rows with the same section code are gathered into one section.
                    // The grouping therefore depends on the procedure returning each section's
                    // rows together: if another section's rows fall between them, they become
                    // separate sections.
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        DataRow row = table.Rows[i];

                        sectionCode = MonographDosingSectionCode.GetInstance(Convert.ToString(row[MonographDosing.FLD_SECTION_CD]));

                        int secondindex = i + 1;
                        text = Utils.GetString(row, FLD_TEXT);
                        lineNumber = Utils.GetInt32(row, FLD_LINE_NUMBER);
                        sectionCode = MonographDosingSectionCode.GetInstance(Utils.GetString(row, FLD_SECTION_CD));
                        int formatCode = Utils.GetInt32(row, FLD_FORMAT_CD);
                        // Each line keeps the language of its own row, while each section takes
                        // the language of the row that closed it.
                        language = LanguageTypeCode.GetInstance(Convert.ToString(row[FLD_LANGUAGE_ID]));

                        lines.Add(new MonographLine(text, lineNumber, sectionCode, formatCode, language, TextVersionCode.ConsumerText));

                        // The last row always closes the open section. Example: section codes A,
                        // A, B give a section A of two lines when index 1 sees that index 2
                        // differs, then a section B of one line at the final row.
                        if (secondindex + 1 > table.Rows.Count)
                        {
                            sections.Add(new MonographSectionDosing(sectionCode, sectionnumber + 1, language, null, lines));
                        }
                        else
                        {
                            // Compares code values with the next row's section code; when they
                            // differ, the lines gathered so far become a section and a new list
                            // starts.
                            if (!MonographDosingSectionCode.GetInstance(Convert.ToString(table.Rows[secondindex][MonographDosing.FLD_SECTION_CD])).CodeValue.Equals(sectionCode.CodeValue))
                            {
                                sections.Add(new MonographSectionDosing(sectionCode, sectionnumber, language, null, lines));
                                lines = new List<MonographLine>();
                                sectionnumber++;
                            }
                        }

                    }

                }
            }
        }

        public static MonographDosing GetInstance(int id, LanguageTypeCode language)
        {
            MonographDosing monograph = null;
            try
            {
                monograph = new MonographDosing(id, language);
            }
            catch
            {
                // An exception of any type during construction gives null instead of propagating.
                return null;
            }
            return monograph;
        }

        public static MonographDosing GetInstanceX(int id, LanguageTypeCode language)
        {
            MonographDosing monograph = null;
            try
            {
                monograph = new MonographDosing(id, language);
            }
            catch (Exception)
            {
                // The caught exception is replaced, so its type and message are lost.
                throw new IDNotFoundException("GALRITIX.DRCMONO+" + id);
            }
            return monograph;
        }
        #endregion

        #region Overrides

        public override String ToString()
        {
            // Returns the text of the section with code "19", the same code value as
            // MonographDosingSectionCode.Title. Returns an empty string when there are no sections
            // or that section is absent.
            if (sections.Count > 0)
            {
                MonographSection section = this.GetSection(MonographDosingSectionCode.GetInstance("19"));

                if (section != null)
                {
                    return section.ToString();
                }
                else { return ""; }
            }
            else
            { return ""; }
        }

        public override Multistring Description
        {
            // Uses the first section's text with every newline character removed.
            get { return new Multistring(sections[0].ToString().Replace("\n","")); }
        }

        public MonographSection GetDisclaimer()
        {
            return null;
        }
        #endregion

        #region Factory
        class Factory : UnividFactorySingleInstance
        {
            /// <summary>
            /// The identifier alone selects the monograph; the language here is always US English.
            /// </summary>
            public override IUnivIDObject GetInstance(UnivID univID)
            {
                return new MonographDosing(univID.IDAsInt, LanguageTypeCode.US_English);
            }


        }
        #endregion
    }
}
