/*
 * Extension helpers that change the case of the first character of a string, split it into words
 * at capital letters, strip whitespace, test file extensions and do substring searches with a
 * chosen comparison. Each method works on its own, and none of them keeps any state.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Lannera.VSPlugin.Core.Source.Utils
{
    public static class StringUtils
    {
        /// <summary>
        /// Lowercases only the first character and keeps the rest, so "FooBar" becomes "fooBar".
        /// Null and empty strings come back unchanged. ToLower uses the current culture.
        /// </summary>
        public static string ToCamelcase(this string instance)
        {
            if (string.IsNullOrEmpty(instance))
            {
                return instance;
            }
            return instance.First().ToString().ToLower() + instance.Substring(1);
        }

        /// <summary>
        /// Mirror of ToCamelcase that uppercases the first character, so "fooBar" becomes "FooBar".
        /// </summary>
        public static string ToPascalcase(this string instance)
        {
            if (string.IsNullOrEmpty(instance))
            {
                return instance;
            }
            return instance.First().ToString().ToUpper() + instance.Substring(1);
        }

        public static string ToHumanReadable(this string instance)
        {
            if (instance == null)
            {
                return null;
            }
            // Puts a space before every uppercase character, so "MyViewModel" becomes " My View
            // Model" and then "My View Model" after the trim. A run of capitals is split letter by
            // letter, so "HTMLPage" gives "H T M L Page".
            var vals = instance
                .ToCharArray()
                .Select(x => char.IsUpper(x) ? $" {x}" : x.ToString());
            // The trim removes the leading space that a first uppercase letter produces.
            return string.Join(string.Empty, vals).Trim();
        }

        public static bool IsNullOrEmpty(this string instance)
        {
            return string.IsNullOrEmpty(instance);
        }

        /// <summary>
        /// The check is case-sensitive, so "app.JS" does not match, and a null instance throws.
        /// </summary>
        public static bool IsJavascriptFile(this string instance)
        {
            return instance.EndsWith(".js");
        }

        public static bool IsSassFile(this string instance)
        {
            return instance.EndsWith(".scss");
        }

        /// <summary>
        /// Finds the substring with IndexOf, so the comparison type controls case and culture. An
        /// empty value is found in any string.
        /// </summary>
        public static bool Contains(this string instance, string value, StringComparison comparisonType)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            return instance.IndexOf(value, comparisonType) >= 0;
        }

        /// <summary>
        /// The pattern "\s+" removes spaces, tabs and line breaks anywhere in the string, so "a
        /// b\tc" becomes "abc".
        /// </summary>
        public static string RemoveWhitespaces(this string instance)
        {
            return Regex.Replace(instance, @"\s+", string.Empty);
        }
    }
}
