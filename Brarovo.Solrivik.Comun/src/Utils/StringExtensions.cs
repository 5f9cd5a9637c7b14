using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class StringExtensions
    {
        /// <summary>
        /// Determines whether this instance validate the specified regex.
        /// </summary>
        /// <returns><c>true</c> if this instance validate the specified regex; otherwise, <c>false</c>.</returns>
        /// <param name="str">String.</param>
        /// <param name="regex">Regex.</param>
        public static bool Validate(this string str, string regex)
        {
            if (str == null)
            {
                return false;
            }

            // IsMatch finds the pattern anywhere in str unless it is anchored with ^ and $, so
            // "ab1" validates against "\d".
            return Regex.IsMatch(str, regex);
        }

        /// <summary>
        /// Determines whether this string is the same as the specified comparer string.
        /// </summary>
        /// <returns><c>true</c> if this instance is equal the specified str compareString; otherwise, <c>false</c>.</returns>
        /// <param name="str">Source String.</param>
        /// <param name="compareString">Destination String.</param>
        public static bool IsEqual(this string str, string compareString)
        {
            // Ordinal and case-insensitive. Two nulls are equal.
            return string.Equals(str, compareString, System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Determines whether this instance is any equal string in the comparer collection.
        /// </summary>
        /// <returns><c>true</c> if this instance is any equal string in the comparer collection; otherwise, <c>false</c>.</returns>
        /// <param name="str">String.</param>
        /// <param name="compareStrings">Compare strings.</param>
        public static bool AreAnyEqualString(this string str, params string[] compareStrings)
        {
            // compareStrings must not be null. A null str matches a null entry.
            return compareStrings.Any(str.IsEqual);
        }

        public static string ToStringDecoded(this string str)
        {
            return WebUtility.UrlDecode(str);
        }

        public static string ToStringEncoded(this string str)
        {
            // Null and empty are returned unchanged. Spaces encode as '+'.
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }

            return WebUtility.UrlEncode(str);
        }

        /// <summary>
        /// Devolvemos todo el texto que hay entre dos palabras clave
        /// </summary>
        /// <param name="str"></param>
        /// <param name="startString"></param>
        /// <param name="finalString"></param>
        /// <returns></returns>
        public static string TextInto(this string str, string startString = null, string finalString = null)
        {
            // Null or whitespace-only text gives an empty string.
            if (string.IsNullOrWhiteSpace(str))
            {
                return string.Empty;
            }

            // Extraemos el texto que se encuentra entre esas dos palabras
            var start = startString != null && str.IndexOf(startString, System.StringComparison.Ordinal) >= 0
                ? str.IndexOf(startString, System.StringComparison.Ordinal) + startString.Length
                : 0;

            // The end marker is searched from start, after the start marker, so an earlier
            // occurrence is skipped. A missing marker means the start or the end of str.
            var longitudString = finalString != null && str.IndexOf(finalString, start, System.StringComparison.Ordinal) >= 0
                ? str.IndexOf(finalString, start, System.StringComparison.Ordinal) - start
                : str.Length - start;

            // E.g. "a[b]c" with "[" and "]": start 2, end index 3, length 1, result "b".
            return str.Substring(start, longitudString);
        }

        public static string ToTileCase(this string str)
        {
            if (str == null)
            {
                return null;
            }

            // Splits on single spaces only. Runs of spaces leave empty words, which are skipped
            // below, so the original spacing survives: "hello  WORLD" becomes "Hello  World".
            // ToLower and ToUpper follow the current culture.
            var words = str.ToLower().Split(' ');

            for (var i = 0; i < words.Length; i++)
            {
                if (words[i].Length == 0)
                {
                    continue;
                }

                var rest = words[i].Length > 1 ? words[i].Substring(1).ToLower() : string.Empty;
                words[i] = char.ToUpper(words[i][0]) + rest;
            }

            return string.Join(" ", words);
        }

        /// <summary>
        /// The text with its first character in upper case and the rest unchanged: "hello World"
        /// gives "Hello World". Null and empty are returned as they are.
        /// </summary>
        public static string FirstCharToUpper(this string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                return source;
            }

            return char.ToUpper(source[0]) + source.Substring(1);
        }

        public static string ToUpperCase(this string source)
        {
            // source must not be null.
            source = source.ToUpper();

            // The language check is exact and case-sensitive. For "el", accented capital vowels
            // are mapped to plain ones, e.g. 'Ά' to 'Α'. Other accented capitals such as 'Ϊ' stay.
            if (!LocalizeService.GetLanguage().Equals("el"))
            {
                return source;
            }

            try
            {
                var replaceDictionary = new Dictionary<char, char> {
                                        {'Ά', 'Α'},
                                        {'Έ', 'Ε'},
                                        {'Ή', 'Η'},
                                        {'Ί', 'Ι'},
                                        {'Ό', 'Ο'},
                                        {'Ύ', 'Υ'},
                                        {'Ώ', 'Ω'}
                };

                // Same length as source, so each character maps to the one at the same index.
                char[] charArray = new char[source.Length];

                for (int i = 0; i < charArray.Length; i++)
                {
                    charArray[i] = replaceDictionary.ContainsKey(source[i])
                        ? replaceDictionary[source[i]]
                        : source[i];
                }
    
                return new string(charArray);
            }
            catch(System.Exception e)
            {
                return source;
            }
        }

        /// <summary>
        /// Transforma un string a double controlando errores de formato
        /// </summary>
        /// <returns>The double Invariant with culture info.</returns>
        /// <param name="source">Source.</param>
        /// <param name="defaultValue">Default value.</param>
        public static double ToDoubleInvariantCulture(this string source, double defaultValue = 0.00)
        {
            // Commas become dots, so "3,5" parses as 3.5. "1,234.5" becomes "1.234.5", which fails
            // and gives defaultValue, as null does. NumberStyles.Any also accepts signs, currency
            // symbols, parentheses and exponents.
            var sourceNoWhite = source?.Replace(",", ".");

            if (double.TryParse(sourceNoWhite, NumberStyles.Any, CultureInfo.InvariantCulture, out var result))
            {
                return result;
            }

            return defaultValue;
        }

        /// <summary>
        /// Removes the whitespace chars.
        /// </summary>
        /// <returns>The text without whitespace chars.</returns>
        /// <param name="input">Input.</param>
        public static string RemoveWhitespace(this string input)
        {
            if (input == null)
            {
                return string.Empty;
            }
            else
            {
                // char.IsWhiteSpace also removes tabs, line breaks and non-breaking spaces.
                return new string(input.ToCharArray()
                    .Where(c => !char.IsWhiteSpace(c))
                    .ToArray());
            }
        }

        /// <summary>
        /// Truncates value for length with '...'
        /// </summary>
        /// <param name="value"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static string TruncateForDisplay(this string value, int length)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;

            var result = value;

            // E.g. "hello big world" with length 9 cuts to "hello big" and returns "hello ...".
            // The cut goes back to the last space even when it falls at a word end, and " ..." can
            // make the result longer than length.
            if (value.Length > length)
            {
                // Trim to next whole word
                var str = value.Substring(0, length);
                var lastIndex = str.LastIndexOf(' ');
                // With no space after index 0 in the first length chars, the whole value is
                // returned untruncated. length must not be negative.
                if (lastIndex > 0)
                {
                    result = str.Substring(0, lastIndex) + " ...";
                }
            }

            return result;
        }
    }
}
