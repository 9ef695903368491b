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
    public sealed class MonographDrugFood : Monograph
    {
        /// <summary>
        /// Column positions in the result of MonographDFIM_GetText; FLD_ID is declared but not read
        /// here.
        /// </summary>
        private const int FLD_ID = 0;
        private const int FLD_SECTION_CODE = 1;
        private const int FLD_SEQUENCE = 2;
        private const int FLD_FORMATE_CODE = 3;
        private const int FLD_TEXT = 4;
        public static BrimeDex.APIShared.UnivIDType UnividType;

        /// <summary>
        /// Registers the univid type once per class, before any instance or Factory call can use
        /// UnividType.
        /// </summary>
        static MonographDrugFood()
        {
            ///<summary>Initialization</summary>
            ///<remarks>This sets parameters that are specific to this univid object, and stores instances of this init code.  These should only ever be done once per class, on class instantiation.</remarks>
            UnividType = BrimeDex.APIShared.UnivIDType.Register("DIFDFIMMONO", "Drug Food Interaction Monograph", new Factory());
        }

        private MonographDrugFood(int id, LanguageTypeCode language, TextVersionCode textVersion)
            : base(id, UnividType, language, textVersion)
        {
        }

        /// <summary>
        /// Loads a Monograph Drug-Food.
        /// </summary>
        internal override void load()
        {
            // Builds sections from rows that must arrive ordered by section, since a section is
            // closed whenever the next row's code differs.
            DataTable dt = getData();
            
            using (dt)
            {
                MonographDrugFoodSectionCode sectionCode = null;
                int lineNumber;
                int lineFormatCode;
                string text;
                List<MonographLine> lines = new List<MonographLine>();
                int sortOrder = 0;

                // An empty result means the ID has no text, which surfaces as IDNotFoundException
                // from the constructor path.
                if (dt.Rows.Count == 0)
                {
                    throw new BrimeDex.APIShared.IDNotFoundException(this.ID);
                }

                //******************************************************************
                //* Load DisClaimer for only for Consumer Text monographs.
                //******************************************************************
                if (this.TextVersion == TextVersionCode.ConsumerText)
                {
                    loadDisclaimer(this.Language, TextVersionCode.ConsumerText, MonographDrugFoodSectionCode.GetInstance("Z", TextVersionCode.ConsumerText));
                }

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow row = dt.Rows[i];

                    // Index of the next row, used to look ahead and decide whether the current
                    // section ends here.
                    int i2 = i + 1;

                    sectionCode = MonographDrugFoodSectionCode.GetInstance(Convert.ToString(row[(int)FLD_SECTION_CODE]), TextVersion);
                    text = BrimeDex.APIShared.Utils.GetString(row, (int)FLD_TEXT);
                    lineNumber = BrimeDex.APIShared.Utils.GetInt32(row, (int)FLD_SEQUENCE);
                    lineFormatCode = BrimeDex.APIShared.Utils.GetInt32(row, (int)FLD_FORMATE_CODE);

                    lines.Add(new MonographLine(text, lineNumber, sectionCode, lineFormatCode, this.Language, this.TextVersion));

                    // True while a next row exists; for 3 rows this holds at i = 0 and 1 and fails
                    // at i = 2.
                    if (i2 + 1 <= dt.Rows.Count)
                    {
                        // Compares code values, not instances, because GetInstance builds a new
                        // object on every call.
                        if (!MonographDrugFoodSectionCode.GetInstance(Convert.ToString(dt.Rows[i2][(int)FLD_SECTION_CODE]), TextVersion).CodeValue.Equals(sectionCode.CodeValue))
                        {
                            // The current line list is handed to the section and then replaced, so
                            // sections never share a list.
                            sections.Add(new MonographSection(sectionCode, sortOrder, Language, TextVersion, lines));
                            lines = new List<MonographLine>();
                            sortOrder++;
                        }
                    }
                    else
                    {
                        // The last section gets sortOrder + 1, not sortOrder; with sections A,B,C
                        // the orders are 0, 1 and 3.
                        sections.Add(new MonographSection(sectionCode, sortOrder + 1, Language, TextVersion, lines));
                    }
                }
            }
        }

        /// <summary>
        /// Gets data from Drug-Food Monograph data source.
        /// </summary>
        private DataTable getData()
        {
            BrimeDex.APIShared.DataConnectionSQLParameter par1 = new BrimeDex.APIShared.DataConnectionSQLParameter("par1", DbType.Int32, this.ID.IDAsInt);
            BrimeDex.APIShared.DataConnectionSQLParameter par2 = new BrimeDex.APIShared.DataConnectionSQLParameter("par2", DbType.Int32, Convert.ToInt32(this.Language.CodeValue));
            // The text version goes in as its code value string, while ID and language are sent as
            // integers.
            BrimeDex.APIShared.DataConnectionSQLParameter par3 = new BrimeDex.APIShared.DataConnectionSQLParameter("par3", DbType.String, Convert.ToString(this.TextVersion.CodeValue));
            List<BrimeDex.APIShared.DataConnectionSQLParameter> parms = new List<BrimeDex.APIShared.DataConnectionSQLParameter>();
            parms.Add(par1);
            parms.Add(par2);
            parms.Add(par3);

            return DataConnectionDIF4.GetInstance().ExecuteSQL("MonographDFIM_GetText", parms, null);
        }

        /// <summary>
        /// Gets the Drug-Food Interaction Monograph instance for the specified language.  (Added from Resource File.)
        /// </summary>
        /// <param name="id">The monograph ID code.</param>
        /// <param name="language">The Multilex language code representing the language of the text being requested.</param>
        /// <param name="textVersion">The Multilex text version of the text being requested.</param>
        /// <returns>The Drug-Food Interaction Monograph, or <b>null</b> if the monograph code could not be found.</returns>
        public static MonographDrugFood GetInstance(int id, LanguageTypeCode language, TextVersionCode textVersion)
        {
            MonographDrugFood result = null;

            // A null text version defaults to professional before the constructor runs load.
            if (textVersion == (GALRITIXCode)null)
            {
                textVersion = TextVersionCode.ProfessionalText;
            }

            try
            {
                result = new MonographDrugFood(id, language, textVersion);
            }
            catch
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Gets the Food-Drug Interaction Monograph instance for the specified language.  (Added from Resource File.)
        /// </summary>
        /// <param name="id">The monograph ID code.</param>
        /// <param name="language">The Multilex language code representing the language of the text being requested.</param>
        /// <param name="textVersion">The Multilex text version of the text being requested.</param>
        /// <returns>The Drug-Food Interaction Monograph.  Throws an <c>Exception</c> if the monograph code could not be found.</returns>
        public static MonographDrugFood GetInstanceX(int id, LanguageTypeCode language, TextVersionCode textVersion)
        {
            MonographDrugFood result = null;

            if (textVersion == (GALRITIXCode)null)
            {
                textVersion = TextVersionCode.ProfessionalText;
            }

            try
            {
                result = new MonographDrugFood(id, language, textVersion);
            }
            catch (Exception)
            {
                throw new BrimeDex.APIShared.IDNotFoundException("GALRITIX.DFIMONO+" + id);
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
            // Uses only the title section; throws if the monograph has no title section because
            // GetSection's result is used directly.
            return GetSection(MonographDrugFoodSectionCode.GetInstance("T", TextVersion)).GetSectionText();
        }

        private class Factory : BrimeDex.APIShared.UnividFactorySingleInstance
        {

            /// <summary>
            /// Factory instances always use professional text and pass a null language.
            /// </summary>
            public override IUnivIDObject GetInstance(UnivID univID)
            {
                return new MonographDrugFood(univID.IDAsInt, null, TextVersionCode.ProfessionalText);
            }
        }
    }
}
