// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// A text held as one or more entries. The first entry is the default one: ToString gives it,
    /// and equality, hash and order go by it.
    /// </summary>
    public class Multistring : IComparable
    {
        private readonly List<string> entries = new List<string>();

        /// <summary>
        /// Creates the text with its default entry. The callers pass false as flag and null for
        /// standard, extra1 and extra2, or leave them out.
        /// </summary>
        public Multistring(string text, CultureInfo culture = null, bool flag = false,
            MultistringType type = MultistringType.LongDescription, MultistringStandard? standard = null,
            object extra1 = null, object extra2 = null)
        {
            AddEntry(text, culture, flag, type, standard, extra1, extra2);
        }

        /// <summary>
        /// Adds a further entry; the default entry stays the first one.
        /// </summary>
        public void AddEntry(string text, CultureInfo culture, bool flag, MultistringType type,
            MultistringStandard? standard = null, object extra1 = null, object extra2 = null)
        {
            entries.Add(text);
        }

        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }
            return string.Compare(ToString(), obj.ToString(), StringComparison.CurrentCulture);
        }

        public override bool Equals(object obj)
        {
            Multistring other = obj as Multistring;
            return other != null && ToString() == other.ToString();
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        public override string ToString()
        {
            return entries[0] ?? string.Empty;
        }
    }
}
