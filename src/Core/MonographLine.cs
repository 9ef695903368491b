/*
 * Holds one line of monograph text together with its sequence number, section code, format code,
 * language, text version and an optional reference category. Sections sort lines by sequence and
 * then by text, and the format code tells MonographSection.GetSectionText how many line breaks to
 * put before the text.
 */
using System;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    public sealed class MonographLine : IComparable
    {
        private LanguageTypeCode language;
        private TextVersionCode textVersion;
        private int sequence;
        private MonographSectionCode sectionCode;
        private int formatCode;
        private string text = "";
        /// <summary>
        /// An empty value means no reference category. The six-argument constructor leaves it
        /// empty.
        /// </summary>
        private string referencecategorycode = "";

        internal MonographLine(string text, int sequence, MonographSectionCode sectionCode, int formatCode, LanguageTypeCode language, TextVersionCode textVersion)
        {
            this.text = text;
            this.sequence = sequence;
            this.sectionCode = sectionCode;
            this.formatCode = formatCode;
            this.language = language;
            this.textVersion = textVersion;
        }

        internal MonographLine(string text, int sequence, MonographSectionCode sectionCode, int formatCode, LanguageTypeCode language, TextVersionCode textVersion, string referencecategorycode)
        {
            this.text = text;
            this.sequence = sequence;
            this.sectionCode = sectionCode;
            this.formatCode = formatCode;
            this.language = language;
            this.textVersion = textVersion;
            this.referencecategorycode = referencecategorycode;
        }

        public LanguageTypeCode Language
        {
            get { return language; }
        }

        public TextVersionCode TextVersion
        {
            get { return textVersion; }
        }

        public string LineText
        {
            get { return text; }
        }

        public int FormatCode
        {
            get { return formatCode; }
        }

        public int LineNumber
        {
            get { return sequence; }
        }
        
        public MonographSectionCode SectionCode
        {
            get { return sectionCode; }
        }		

        /// <summary>
        /// Anything that is not a MonographLine becomes null here and so compares as greater,
        /// giving 1.
        /// </summary>
        public int CompareTo(Object obj)
        {
            return CompareTo(obj as MonographLine);
        }

        public int CompareTo(MonographLine item)
        {
            if (item == null) return 1;

            // Sequence decides first: sequences 3 and 5 give -2, so the line numbered 3 sorts
            // first.
            int result = sequence - item.sequence;
            if (result != 0) return result;

            // Only lines with equal sequence reach this ordinal, case-sensitive comparison of
            // their text.
            return string.CompareOrdinal(text, item.LineText);
        }

        public override string ToString()
        {
            return LineText;
        }

        /// <summary>
        /// Returns the reference category.
        /// </summary>
        public GALRITIXCode ReferenceCategoryCode
        {
            get
            {
                // Builds a new code object from code type 157 on every read. An empty stored value
                // gives null with no lookup.
                return (referencecategorycode == "") ? null : GALRITIXCode.GetInstance(157, referencecategorycode);
            }
        }
    }
}
