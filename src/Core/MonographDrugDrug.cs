// Stereotype: coreentity
// Version: 4.4.9 (API v5) DNA:847-245-733
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Schema;
using System.Xml.Xsl;
using System.Data;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Represents an instance of an GALRITIX Monograph.
    /// </summary>
    public sealed class MonographDrugDrug : Monograph
    {
        /// <summary>
        /// Column positions in the result of MonographDDIM_GetText; columns 5 and 6 are not read.
        /// </summary>
        private const int FLD_ID = 0;
        private const int FLD_SECTION_CODE = 1;
        private const int FLD_SEQUENCE = 2;
        private const int FLD_FORMATE_CODE = 3;
        private const int FLD_TEXT = 4;
        private const int FLD_REFCAT = 7;

        public static BrimeDex.APIShared.UnivIDType UnividType;

        /// <summary>
        /// Registers the univid type once per class so UnividType is set before any instance is
        /// made.
        /// </summary>
        static MonographDrugDrug()
        {
            ///<summary>Initialization</summary>
            ///<remarks>This sets parameters that are specific to this univid object, and stores instances of this init code.  These should only ever be done once per class, on class instantiation.</remarks>
            UnividType = BrimeDex.APIShared.UnivIDType.Register("DIFDDIMMONO", "Drug Drug Interaction Monograph", new Factory());
        }

        private MonographDrugDrug(int id, LanguageTypeCode language, TextVersionCode textVersion)
            : base(id, UnividType, language, textVersion)
        {
        }

        /// <summary>
        /// Loads a Monograph Drug-Drug.
        /// </summary>
        internal override void load()
        {
            // Rows must be grouped by section code; each change of code between adjacent rows
            // starts a new section.
            DataTable dt = getData();
            
            using (dt)
            {
                MonographDrugDrugSectionCode sectionCode = null;
                int lineNumber;
                int lineFormatCode;
                string text;
                string refCat = "";
                List<MonographLine> lines = new List<MonographLine>();
                int sortOrder = 0;

                // No rows means the ID has no text in this language and version, reported as
                // IDNotFoundException.
                if (dt.Rows.Count == 0)
                {
                    throw new BrimeDex.APIShared.IDNotFoundException(this.ID);
                }

                //******************************************************************
                //* Load DisClaimer for only for Consumer Text monographs.
                //******************************************************************
                if (this.TextVersion == TextVersionCode.ConsumerText)
                {
                    loadDisclaimer(this.Language, TextVersionCode.ConsumerText, MonographDrugDrugSectionCode.GetInstance("Z", TextVersionCode.ConsumerText));
                }

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow row = dt.Rows[i];

                    int i2 = i + 1;

                    sectionCode = MonographDrugDrugSectionCode.GetInstance(Convert.ToString(row[(int)FLD_SECTION_CODE]), TextVersion);
                    text = BrimeDex.APIShared.Utils.GetString(row, (int)FLD_TEXT);
                    lineNumber = BrimeDex.APIShared.Utils.GetInt32(row, (int)FLD_SEQUENCE);
                    lineFormatCode = BrimeDex.APIShared.Utils.GetInt32(row, (int)FLD_FORMATE_CODE);
                    // The reference category column is stored per line; an empty string later
                    // reads back as a null ReferenceCategoryCode.
                    refCat = BrimeDex.APIShared.Utils.GetString(row, (int)FLD_REFCAT);

                    lines.Add(new MonographLine(text, lineNumber, sectionCode, lineFormatCode, Language, TextVersion, refCat));

                    // Holds while a next row exists, so the look-ahead at i2 is always within
                    // range.
                    if (i2 + 1 <= dt.Rows.Count)
                    {
                        // Code values are compared because each GetInstance call returns a fresh
                        // object.
                        if (!MonographDrugDrugSectionCode.GetInstance(Convert.ToString(dt.Rows[i2][(int)FLD_SECTION_CODE]), TextVersion).CodeValue.Equals(sectionCode.CodeValue))
                        {
                            // The finished line list passes to the section and a new list starts,
                            // so lines are never shared.
                            this.sections.Add(new MonographSection(sectionCode, sortOrder, Language, TextVersion, lines));
                            lines = new List<MonographLine>();
                            sortOrder++;
                        }
                    }
                    else
                    {
                        // The final section is numbered sortOrder + 1, leaving a gap; with three
                        // sections the orders are 0, 1 and 3.
                        this.sections.Add(new MonographSection(sectionCode, sortOrder + 1, Language, TextVersion, lines));
                    }
                }
            }
        }

        /// <summary>
        /// Gets data from Drug-Drug Monograph data source.
        /// </summary>
        private DataTable getData()
        {
            BrimeDex.APIShared.DataConnectionSQLParameter par1 = new BrimeDex.APIShared.DataConnectionSQLParameter("par1", DbType.Int32, this.ID.IDAsInt);
            BrimeDex.APIShared.DataConnectionSQLParameter par2 = new BrimeDex.APIShared.DataConnectionSQLParameter("par2", DbType.Int32, Convert.ToInt32(this.Language.CodeValue));
            // Text version is passed as its code value string while ID and language are integers.
            BrimeDex.APIShared.DataConnectionSQLParameter par3 = new BrimeDex.APIShared.DataConnectionSQLParameter("par3", DbType.String, Convert.ToString(this.TextVersion.CodeValue));
            List<BrimeDex.APIShared.DataConnectionSQLParameter> parms = new List<BrimeDex.APIShared.DataConnectionSQLParameter>();
            parms.Add(par1);
            parms.Add(par2);
            parms.Add(par3);

            return DataConnectionDIF4.GetInstance().ExecuteSQL("MonographDDIM_GetText", parms, null);
        }

        /// <summary>
        /// Gets the Drug-Drug Interaction Monograph instance for the specified language.  (Added from Resource File.)
        /// </summary>
        /// <param name="id">The monograph ID code.</param>
        /// <param name="language">The Multilex language code representing the language of the text being requested.</param>
        /// <param name="textVersion">The Multilex text version of the text being requested.</param>
        /// <returns>The Drug-Drug Interaction Monograph, or <b>null</b> if the monograph code could not be found.</returns>
        public static MonographDrugDrug GetInstance(int id, LanguageTypeCode language, TextVersionCode textVersion)
        {
            MonographDrugDrug result = null;

            if (textVersion == (GALRITIXCode)null)
            {
                textVersion = TextVersionCode.ProfessionalText;
            }

            try
            {
                result = new MonographDrugDrug(id, language, textVersion);
            }
            catch
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Gets the Drug-Drug Interaction Monograph instance for the specified language.  (Added from Resource File.)
        /// </summary>
        /// <param name="id">The monograph ID code.</param>
        /// <param name="language">The Multilex language code representing the language of the text being requested.</param>
        /// <param name="textVersion">The Multilex text version of the text being requested.</param>
        /// <returns>The Drug-Drug Interaction Monograph.  Throws an <c>Exception</c> if the monograph code could not be found.</returns>
        public static MonographDrugDrug GetInstanceX(int id, LanguageTypeCode language, TextVersionCode textVersion)
        {
            MonographDrugDrug result = null;

            if (textVersion == (GALRITIXCode)null)
            {
                textVersion = TextVersionCode.ProfessionalText;
            }

            try
            {
                result = new MonographDrugDrug(id, language, textVersion);
            }
            catch (Exception)
            {
                throw new BrimeDex.APIShared.IDNotFoundException("GALRITIX.DIFDDIMMONO+" + id);
            }

            return result;
        }

        /// <summary>
        /// Text description of this monograph.
        /// </summary>
        public override BrimeDex.APIShared.Multistring Description
        {
            get
            {
                return new BrimeDex.APIShared.Multistring(ToString());
            }
        }

        /// <summary>
        /// Returns the text (warning section title, not entire monograph...) of this monograph in the specified language.
        /// </summary>
        /// <returns>A string containing the text of this monograph.</returns>
        public override string ToString()
        {
            // Returns only the title section text and throws if that section is absent.
            return GetSection(MonographDrugDrugSectionCode.GetInstance("T", TextVersion)).GetSectionText();
        }

        private class Factory : BrimeDex.APIShared.UnividFactorySingleInstance
        {

            /// <summary>
            /// Factory-built instances are always professional text with a null language.
            /// </summary>
            public override IUnivIDObject GetInstance(UnivID univID)
            {
                return new MonographDrugDrug(univID.IDAsInt, null, TextVersionCode.ProfessionalText);
            }
        }
    }
}
