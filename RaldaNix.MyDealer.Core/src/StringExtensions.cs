/*
 * String helpers: a lenient bool parse, removal of every occurrence of a substring, and a
 * case-insensitive containment check.
 */
using System;

namespace RaldaNix.MyDealer.Core
{
    public static class StringExtensions
    {
        public static bool ToBool(this string str)
        {
            // Null or whitespace gives false; other text must read true or false, in any case, or
            // Convert.ToBoolean throws.
            return !string.IsNullOrWhiteSpace(str) && Convert.ToBoolean(str);
        }

        public static string Remove(this string str, string stringToRemove)
        {
            return str.Replace(stringToRemove, string.Empty);
        }

        public static bool ContainsIgnoreCase(this string source, string toCheck)
        {
            if (string.IsNullOrEmpty(source))
            {
                return false;
            }

            // toCheck is trimmed first, so an empty or all-space toCheck matches any non-empty
            // source.
            return source.IndexOf(toCheck.Trim(), StringComparison.InvariantCultureIgnoreCase) >= 0;
        }
    }
}
