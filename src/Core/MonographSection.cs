/*
 * Groups the lines of one monograph section under a section code and a sort order, and joins their
 * text using each line's format code. Sections sort by sort order, then by section code, then by
 * their joined text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BrimeDex.DIF4.Core
{
    public class MonographSection : IComparable
    {
        private LanguageTypeCode language;
        private MonographSectionCode sectionCode;
        private int sortOrder;
        /// <summary>
        /// The constructor stores the caller's list itself, so any later change to that list shows
        /// up in this section.
        /// </summary>
        protected internal List<MonographLine> lines;
        private TextVersionCode textVersion;

        internal MonographSection(MonographSectionCode sectionCode, int sortOrder, LanguageTypeCode language, TextVersionCode textVersion, List<MonographLine> lines)
        {
            this.sortOrder = sortOrder;
            this.sectionCode = sectionCode;
            this.lines = lines;
            this.language = language;
            this.textVersion = textVersion;
        }

        public MonographSectionCode SectionCode
        {
            get { return sectionCode; }
        }

        public int CompareTo(object obj)
        {
            return CompareTo(obj as MonographSection);
        }

        public int CompareTo(MonographSection item)
        {
            if (item == null) return 1;

            // A lower sort order sorts first, for example 0 before 1.
            int result = this.sortOrder - item.sortOrder;
            if (result != 0) return result;

            //tie breaker using SectionCode
            result = this.SectionCode.CompareTo(item.SectionCode);
            if (result != 0) return result;

            // The last tie-breaker builds the full text of both sections, so it costs more than
            // the earlier checks.
            return string.CompareOrdinal(this.GetSectionText(), item.GetSectionText());
        }

        public virtual string GetSectionText()
        {
            StringBuilder sb = new StringBuilder();

            foreach (MonographLine line in lines)
            {
                // Breaks go before the line's text, never after it. Lines "A" with code 1 and "B"
                // with code 2 give newline, A, newline, newline, B. Any other format code adds no
                // break.
                if (line.FormatCode == 1) //MonographLineFormatCodes.SINGLE_SPACE
                {
                    sb.Append(Environment.NewLine);
                }
                else if (line.FormatCode == 2) //MonographLineFormatCodes.DOUBLE_SPACE
                {
                    sb.Append(Environment.NewLine);
                    sb.Append(Environment.NewLine);
                }

                sb.Append(line.ToString());
            }

            return sb.ToString();
        }

        public MonographLine[] GetSectionLines()
        {
            // Returns a new array, so changing it does not change the section's lines.
            return lines.ToArray();
        }

        public override string ToString()
        {
            return GetSectionText();
        }

    }
}
