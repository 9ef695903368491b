/*
 * Base for monographs identified by an integer GALRITIX UnivID, with a language and text version
 * that default to US English and consumer text. The constructor sets these and then calls the
 * abstract load, through which a derived class fills the shared sections list; loadDisclaimer can
 * append one more section. The lookup and text methods read that list in insertion order, and
 * equality, ordering and hashing all go through the ID.
 */
using System;
using System.Collections.Generic;
using System.Text;

using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    public abstract class Monograph : IUnivIDObject, IComparable
    {
        /// <summary>
        /// Created by a field initializer, so it already exists when the base constructor calls
        /// load; insertion order is the order returned and printed.
        /// </summary>
        protected internal List<MonographSection> sections = new List<MonographSection>();

        private UnivID id;
        private LanguageTypeCode language;
        private TextVersionCode textVersion;

        internal Monograph(int id, UnivIDType univid, LanguageTypeCode language = null, TextVersionCode textVersion = null)
        {
            this.id = new UnivID(UnivIDDomain.GALRITIX, univid, id);
            if( language == null)
            {
                this.language = LanguageTypeCode.US_English;
            }
            else
            {
                this.language = language;
            }
            if (textVersion == null)
            {
                this.textVersion = TextVersionCode.ConsumerText;
            }
            else
            {
                this.textVersion = textVersion;
            }

            // load runs inside the base constructor, before the derived constructor body, so it
            // can rely only on base fields and derived field initializers, not on values set in
            // the derived constructor.
            load();
        }

        internal abstract void load();

        public LanguageTypeCode Language
        {
            get 
            {
                return this.language;
            }
        }

        public TextVersionCode TextVersion
        {
            get 
            {
                return this.textVersion;
            }
        }
        public UnivID ID
        {
            get
            {
                return this.id;
            }
        }
        public abstract Multistring Description { get; }

        /// <summary>
        /// Returns a copy, so loops over the result are unaffected by later additions to sections.
        /// </summary>
        public MonographSection[] GetSections()
        {

            return sections.ToArray();
        }

        #region IComparable<Monograph> Members

        /// <summary>
        /// Null reaches the typed overload and returns 1; a non-Monograph argument throws
        /// InvalidCastException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj != null && !(obj is Monograph))
            {
                string[] strArray = new string[2] { this.GetType().FullName, obj.GetType().FullName };
                string formatString = Utils.ClassCastException(this, obj);
                object[] args = strArray;
                throw new InvalidCastException(string.Format(formatString, args));
            }
            return CompareTo(obj as Monograph);
        }

        /// <summary>
        /// Orders by integer ID: ID 10 against ID 7 returns 3, so the lower ID sorts first.
        /// </summary>
        public int CompareTo(Monograph item)
        {
            if (item == null)
                return 1;
            return this.ID.IDAsInt - item.ID.IDAsInt;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Monograph);
        }
        public bool Equals(Monograph item)
        {
            return item != null && this.id.Equals(item.id);
        }

        #endregion
        /// <summary>
        /// Retrieves the Disclaimer section out of the Monograph, if it exists.
        /// </summary>
        public MonographSection GetDisclaimer()
        {
            // Returns the first section whose code value is "Z", or null when none matches,
            // including when sections is empty.
            foreach (MonographSection msec in this.sections)
            {
                if (msec.SectionCode.CodeValue == "Z")
                    return msec;
            }
            return null;
        }

        /// <summary>
        /// Returns a string containing the entirety of the Monograph, with section headings and necessary formatting for tables.
        /// </summary>
        public string GetMonographText()
        {
            StringBuilder ms = new StringBuilder();
            // Each section's text is followed by a newline, the last included; with no sections
            // the result is an empty string.
            foreach (MonographSection msec in this.GetSections())
            {
                ms.Append(msec.GetSectionText());
                ms.Append(Environment.NewLine);
            }

            return ms.ToString();
        }

        public MonographSection GetSection(MonographSectionCode sectionCode)
        {
            // A null code returns null rather than throwing; sections with a null SectionCode are
            // skipped, and the first CodeValue match wins.
            if (sectionCode == null)
                return null;

            foreach (MonographSection msec in this.GetSections())
            {
                if (msec.SectionCode != null && msec.SectionCode.CodeValue.Equals( sectionCode.CodeValue))
                    return msec;
            }
            return null;
        }

        /// <summary>
        /// Fetches the disclaimer section for the given language, text version and section code
        /// and appends it to the Monograph sections.
        /// </summary>
        /// <param name="language"></param>
        /// <param name="textVersion"></param>
        /// <param name="sectionCode"></param>
        internal void loadDisclaimer(LanguageTypeCode language, TextVersionCode textVersion, MonographSectionCode sectionCode)
        {
            // Appended at the end of sections, so when called after load the disclaimer is the
            // last section in GetMonographText.
            MonographSection disclaimer = Disclaimer.GetMonographDisclaimer(language, textVersion, sectionCode);
            this.sections.Add(disclaimer);
        }

        /// <summary>
        /// Hashes only the ID, matching Equals, which also compares only the ID.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ID.GetHashCode();
        }
    }
}
