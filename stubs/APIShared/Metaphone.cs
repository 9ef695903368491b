// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.
using System.Collections.Generic;
using System.Text;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// The phonetic key of a text by the classic (1990) Metaphone rules: the text is normalised as
    /// <see cref="SearchableText"/> does, each word is keyed on its letters A-Z only, and the
    /// non-empty keys are joined by single spaces ("ASPIRIN 81 MG" gives "ASPRN MK").
    /// </summary>
    public class Metaphone
    {
        private readonly string key;

        public Metaphone(string text)
        {
            List<string> keys = new List<string>();
            foreach (string word in SearchableText.Normalise(text).Split(' '))
            {
                StringBuilder letters = new StringBuilder();
                foreach (char c in word)
                {
                    if (c >= 'A' && c <= 'Z')
                    {
                        letters.Append(c);
                    }
                }
                if (letters.Length > 0)
                {
                    string wordKey = encode(letters.ToString());
                    if (wordKey.Length > 0)
                    {
                        keys.Add(wordKey);
                    }
                }
            }
            key = string.Join(" ", keys);
        }

        /// <summary>
        /// False when the text gives no key.
        /// </summary>
        public bool IsMeaningful
        {
            get { return key.Length > 0; }
        }

        public bool Contains(Metaphone other)
        {
            return key.Contains(other.key);
        }

        public bool StartsWith(Metaphone other)
        {
            return key.StartsWith(other.key, System.StringComparison.Ordinal);
        }

        public string StartsWithSql()
        {
            return StartsWithSql('%');
        }

        public string StartsWithSql(char wildcard)
        {
            return key + wildcard;
        }

        public string ContainsSql()
        {
            return ContainsSql('%');
        }

        public string ContainsSql(char wildcard)
        {
            return wildcard + key + wildcard;
        }

        /// <summary>
        /// A WHERE-clause fragment that holds when the key of every word is in the column.
        /// </summary>
        public string ExhaustiveSql(char wildcard, string columnName)
        {
            return SearchableText.ExhaustiveSql(key, wildcard, columnName);
        }

        public override bool Equals(object obj)
        {
            Metaphone other = obj as Metaphone;
            return other != null && key == other.key;
        }

        public override int GetHashCode()
        {
            return key.GetHashCode();
        }

        public override string ToString()
        {
            return key;
        }

        private static bool isVowel(char c)
        {
            return c == 'A' || c == 'E' || c == 'I' || c == 'O' || c == 'U';
        }

        private static bool isFrontVowel(char c)
        {
            return c == 'E' || c == 'I' || c == 'Y';
        }

        /// <summary>
        /// The key of one word of letters A-Z.
        /// </summary>
        private static string encode(string w)
        {
            StringBuilder sb = new StringBuilder();
            int start = 0;
            if (w.StartsWith("KN") || w.StartsWith("GN") || w.StartsWith("PN") || w.StartsWith("AE") || w.StartsWith("WR"))
            {
                start = 1;
            }
            else if (w[0] == 'X')
            {
                sb.Append('S');
                start = 1;
            }
            else if (w.StartsWith("WH"))
            {
                sb.Append('W');
                start = 2;
            }

            for (int i = start; i < w.Length; i++)
            {
                char c = w[i];
                char prev = i > 0 ? w[i - 1] : '\0';
                char next = i + 1 < w.Length ? w[i + 1] : '\0';
                char next2 = i + 2 < w.Length ? w[i + 2] : '\0';
                bool last = i == w.Length - 1;

                // Adjacent equal letters count once, except C.
                if (c == prev && c != 'C')
                {
                    continue;
                }

                switch (c)
                {
                    case 'A':
                    case 'E':
                    case 'I':
                    case 'O':
                    case 'U':
                        // A vowel is kept only as the first letter of the key.
                        if (i == start && sb.Length == 0)
                        {
                            sb.Append(c);
                        }
                        break;
                    case 'B':
                        if (!(prev == 'M' && last))
                        {
                            sb.Append('B');
                        }
                        break;
                    case 'C':
                        if (prev == 'S' && isFrontVowel(next))
                        {
                            // SCI, SCE, SCY: the C is silent.
                        }
                        else if (next == 'I' && next2 == 'A')
                        {
                            sb.Append('X');
                        }
                        else if (next == 'H')
                        {
                            sb.Append(prev == 'S' ? 'K' : 'X');
                        }
                        else if (isFrontVowel(next))
                        {
                            sb.Append('S');
                        }
                        else
                        {
                            sb.Append('K');
                        }
                        break;
                    case 'D':
                        sb.Append(next == 'G' && isFrontVowel(next2) ? 'J' : 'T');
                        break;
                    case 'G':
                        if (next == 'H' && i + 2 < w.Length && !isVowel(next2))
                        {
                            // GH before a consonant: silent.
                        }
                        else if (next == 'N' && (i + 2 == w.Length || (i + 4 == w.Length && next2 == 'E' && w[i + 3] == 'D')))
                        {
                            // GN and GNED at the end: silent.
                        }
                        else if (prev == 'D' && isFrontVowel(next))
                        {
                            // DGE, DGI, DGY: the D gave J.
                        }
                        else
                        {
                            sb.Append(isFrontVowel(next) ? 'J' : 'K');
                        }
                        break;
                    case 'H':
                        // After C, G, P, S, T the H belongs to that letter; after a vowel it is
                        // heard only before a vowel.
                        if (prev != 'C' && prev != 'G' && prev != 'P' && prev != 'S' && prev != 'T'
                            && !(isVowel(prev) && !isVowel(next)))
                        {
                            sb.Append('H');
                        }
                        break;
                    case 'K':
                        if (prev != 'C')
                        {
                            sb.Append('K');
                        }
                        break;
                    case 'P':
                        sb.Append(next == 'H' ? 'F' : 'P');
                        break;
                    case 'Q':
                        sb.Append('K');
                        break;
                    case 'S':
                        sb.Append(next == 'H' || (next == 'I' && (next2 == 'O' || next2 == 'A')) ? 'X' : 'S');
                        break;
                    case 'T':
                        if (next == 'I' && (next2 == 'O' || next2 == 'A'))
                        {
                            sb.Append('X');
                        }
                        else if (next == 'H')
                        {
                            sb.Append('0');
                        }
                        else if (!(next == 'C' && next2 == 'H'))
                        {
                            sb.Append('T');
                        }
                        break;
                    case 'V':
                        sb.Append('F');
                        break;
                    case 'W':
                    case 'Y':
                        if (isVowel(next))
                        {
                            sb.Append(c);
                        }
                        break;
                    case 'X':
                        sb.Append("KS");
                        break;
                    case 'Z':
                        sb.Append('S');
                        break;
                    default:
                        // F, J, L, M, N, R
                        sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }
    }
}
