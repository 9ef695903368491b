// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.
using System;
using System.Text;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// A search text in the form the search columns (descsearch ...) are stored in: upper-case
    /// (invariant), the characters ' % _ removed, runs of white space made one space, trimmed.
    /// All other punctuation is kept.
    /// </summary>
    public class SearchableText
    {
        private readonly string text;

        public SearchableText(string text)
        {
            this.text = Normalise(text);
        }

        /// <summary>
        /// False when nothing is left of the text after normalising.
        /// </summary>
        public bool IsMeaningful
        {
            get { return text.Length > 0; }
        }

        public string StartsWithSql()
        {
            return StartsWithSql('%');
        }

        /// <summary>
        /// The LIKE pattern for a prefix match, e.g. "ASPIRIN%".
        /// </summary>
        public string StartsWithSql(char wildcard)
        {
            return text + wildcard;
        }

        public string ContainsSql()
        {
            return ContainsSql('%');
        }

        /// <summary>
        /// The LIKE pattern for a match anywhere, e.g. "%ASPIRIN%".
        /// </summary>
        public string ContainsSql(char wildcard)
        {
            return wildcard + text + wildcard;
        }

        /// <summary>
        /// A WHERE-clause fragment that holds when every word is in the column, e.g.
        /// "(descsearch LIKE '%A%' AND descsearch LIKE '%B%')".
        /// </summary>
        public string ExhaustiveSql(char wildcard, string columnName)
        {
            return ExhaustiveSql(text, wildcard, columnName);
        }

        public override string ToString()
        {
            return text;
        }

        internal static string Normalise(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in (text ?? string.Empty).ToUpperInvariant())
            {
                if (c == '\'' || c == '%' || c == '_')
                {
                    continue;
                }
                if (char.IsWhiteSpace(c))
                {
                    if (sb.Length > 0 && sb[sb.Length - 1] != ' ')
                    {
                        sb.Append(' ');
                    }
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString().TrimEnd(' ');
        }

        internal static string ExhaustiveSql(string words, char wildcard, string columnName)
        {
            StringBuilder sb = new StringBuilder("(");
            foreach (string word in words.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (sb.Length > 1)
                {
                    sb.Append(" AND ");
                }
                sb.Append(columnName).Append(" LIKE '").Append(wildcard).Append(word).Append(wildcard).Append('\'');
            }
            return sb.Append(')').ToString();
        }
    }
}
