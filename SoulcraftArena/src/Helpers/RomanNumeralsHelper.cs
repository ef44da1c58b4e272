/*
 * Converts between integers and Roman numerals using one value table sorted from largest to
 * smallest, with subtractive pairs such as CM and IV as entries of their own. ToString spends the
 * value greedily down the table, and TryParse walks the string preferring two-letter entries over
 * single letters. Zero is written as N.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SoulcraftArena.Helpers
{
    internal static class RomanNumeralsHelper
    {
        private class RomanInfo
        {
            public int Value { get; set; }
            public string Numerals { get; set; }
        }
        /// <summary>
        /// Filled once in the static constructor, and ToString depends on its descending order.
        /// </summary>
        private static List<RomanInfo> lookup;

        static RomanNumeralsHelper()
        {
            lookup = new List<RomanInfo>();
            lookup.Add(new RomanInfo { Value = 1000, Numerals = "M" });
            lookup.Add(new RomanInfo { Value = 900, Numerals = "CM" });
            lookup.Add(new RomanInfo { Value = 500, Numerals = "D" });
            lookup.Add(new RomanInfo { Value = 400, Numerals = "CD" });
            lookup.Add(new RomanInfo { Value = 100, Numerals = "C" });
            lookup.Add(new RomanInfo { Value = 90, Numerals = "XC" });
            lookup.Add(new RomanInfo { Value = 50, Numerals = "L" });
            lookup.Add(new RomanInfo { Value = 40, Numerals = "XL" });
            lookup.Add(new RomanInfo { Value = 10, Numerals = "X" });
            lookup.Add(new RomanInfo { Value = 9, Numerals = "IX" });
            lookup.Add(new RomanInfo { Value = 5, Numerals = "V" });
            lookup.Add(new RomanInfo { Value = 4, Numerals = "IV" });
            lookup.Add(new RomanInfo { Value = 1, Numerals = "I" });
        }

        public static String ToString(int value)
        {
            if (value == 0) return "N";

            StringBuilder sb = new StringBuilder();
            // Greedy: 1994 takes M (994 left), CM (94), XC (4) and IV, giving MCMXCIV. Negative
            // values match no entry and give an empty string.
            foreach (var info in lookup)
            {
                while (value >= info.Value)
                {
                    sb.Append(info.Numerals);
                    value -= info.Value;
                }
            }

            return sb.ToString();
        }

        public static int Parse(string s)
        {
            int value;
            // Any string that TryParse rejects raises an ArgumentException with no message.
            if (!TryParse(s, out value))
                throw new ArgumentException();
            return value;
        }

        public static bool TryParse(string s, out int result)
        {
            // s must not be null; case and surrounding spaces are ignored.
            s = s.Trim().ToUpper();
            int ival = 0;
            result = 0;
            // A leading N is skipped, so "N" alone parses as 0 and succeeds.
            if (s.Length > 0 && s[ival] == 'N') ival++;
            // Parsing stops at the first whitespace, and anything after it is ignored.
            while (ival < s.Length && !Char.IsWhiteSpace(s[ival]))
            {
                RomanInfo info;
                // Pairs are tried first so that "IV" counts as 4 rather than 1 + 5. For "XIV",
                // "XI" is no entry, so X adds 10, then "IV" adds 4, giving 14.
                if (s.Length - ival >= 2)
                {
                    string pair = s.Substring(ival, 2);
                    info = lookup.Find(i => i.Numerals == pair);
                    if (info != null)
                    {
                        result += info.Value;
                        ival += 2;
                        continue;
                    }
                }
                //try single char
                string single = s.Substring(ival, 1);
                info = lookup.Find(i => i.Numerals == single);
                if (info != null)
                {
                    result += info.Value;
                    ival += 1;
                    continue;
                }
                //if we reached here, failed both single and pair sizes
                return false;
            }
            // An empty string leaves ival at 0 and fails.
            return ival > 0; //any successful parse would move i

        }

    }
}
