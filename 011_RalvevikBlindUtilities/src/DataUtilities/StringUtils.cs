using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;

namespace Ralvevik.BlindUtilities.DataUtilities {
    public static class StringUtils {
        /// <summary>
        /// Determines whether the specified text is null or empty.
        /// </summary>
        /// <param name="text">Text to test on emptiness or null</param>
        /// <returns><c>true</c> if the string value is null or empty; otherwise, <c>false</c>.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsNullOrEmpty(this string text) => string.IsNullOrEmpty(text);

        /// <summary>Determines whether the specified text is null or whitespace.</summary>
        /// <param name="text">Text to test on emptiness or null</param>
        /// <returns><c>true</c> if the string value is null or whitespace; otherwise, <c>false</c>.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsNullOrWhitespace(this string text) => string.IsNullOrWhiteSpace(text);

        /// <summary>
        /// Empty and whitespace-only input give an empty string, so the first character is only
        /// lowered once there is one.
        /// </summary>
        public static string Camelize(this string text) {
            if (string.IsNullOrWhiteSpace(text)) {
                return string.Empty;
            }
            // Lowering only index 0 of the Pascal form, so "my value" becomes "MyValue" and then
            // "myValue".
            var pascalized = text.Pascalize().ToCharArray();
            pascalized[0] = char.ToLower(pascalized[0]);
            return new string(pascalized);
        }

        public static string Pascalize(this string text) {
            if (string.IsNullOrWhiteSpace(text)) {
                return string.Empty;
            }
            // Spaces are added before case breaks so title casing sees word starts; "fooBar"
            // becomes "foo Bar", then "Foo Bar", then "FooBar".
            var text2 = text.AddSpacesToSentence();
            // Title casing follows the current culture, so the result can differ between machines
            // with different culture settings.
            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(text2).Replace(" ", string.Empty);
        }

        public static string ToScreamingCaps(this string text) {
            if (string.IsNullOrWhiteSpace(text)) {
                return string.Empty;
            }
            // "fooBar" becomes "FOO_BAR"; upper casing here also uses the current culture.
            return text.AddSpacesToSentence().ToUpper().Replace(" ", "_");
        }

        /// <summary>
        /// Throws on null, empty or whitespace; otherwise keeps only letters, digits and
        /// underscores, and prefixes "_" when the first character is a digit.
        /// </summary>
        public static string ToCompilableName(this string text) {
            if (string.IsNullOrWhiteSpace(text)) {
                throw new ArgumentException($"Variable name cannot be null or empty. Provided variable base name: {text}");
            }
            text = text.RemoveWhitespaces();
            var stringBuilder = new StringBuilder(text);
            // Walking backwards keeps earlier indices valid while characters are removed from the
            // builder.
            for (int i = text.Length - 1; i >= 0; i--) {
                if (!char.IsLetterOrDigit(text[i]) && text[i] != '_') {
                    stringBuilder.Remove(i, 1);
                }
            }

            // This checks the text after symbols were stripped, so "#1a" gives "_1a".
            if (stringBuilder.Length > 0 && char.IsDigit(stringBuilder[0])) {
                stringBuilder.Insert(0, "_");
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// A space goes in only where an uppercase letter follows a lowercase letter or a digit, so
        /// runs of capitals such as "HTTPServer" stay together.
        /// </summary>
        public static string AddSpacesToSentence(this string text) {
            if (string.IsNullOrWhiteSpace(text)) {
                return string.Empty;
            }
            var stringBuilder = new StringBuilder(text.Length * 2); // Preallocate space for efficiency
            stringBuilder.Append(text[0]);

            for (int i = 1; i < text.Length; i++) {
                // Insert a space before an uppercase letter (except the first character)
                if (char.IsUpper(text[i]) && char.IsLetterOrDigit(text[i - 1]) && !char.IsUpper(text[i - 1])) {
                    stringBuilder.Append(' ');
                }
                stringBuilder.Append(text[i]);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns the first run of digits, so "a12b34" gives 12; throws when no digit is present.
        /// A run too long for int makes int.Parse throw.
        /// </summary>
        public static int ExtractInteger(this string text) {
            if (!string.IsNullOrWhiteSpace(text)) {
                FindInteger(text, out int start, out int len);
                if (start != -1) {
                    return int.Parse(text.Substring(start, len));
                }
            }
            throw new ArgumentException($"There's no number in the text: {text}");
        }

        public static bool TryExtractInteger(this string text, out int number) {
            if (string.IsNullOrWhiteSpace(text)) {
                number = 0;
                return false;
            }
            // The number is int.MinValue on a failed search in non-blank text but 0 for blank
            // text; callers should rely on the return value.
            number = int.MinValue;
            FindInteger(text, out int start, out int len);
            if (start != -1) {
                return int.TryParse(text.Substring(start, len), out number);
            }
            return false;
        }

        //Version of GetHashCode that is guaranteed to be the same between versions of .NET framework.
        public static unsafe int GetPersistentHashCode(this string value) {
            int length = value.Length;
            // Two interleaved accumulators take even and odd characters, and the result is
            // combined at the end.
            int num = 352654597;
            int num2 = num;
            fixed (char* ptr = value) {
                char* ptr2 = ptr;
                for (int i = 0; i < length; i++) {
                    int num3 = *(ptr2++);
                    num = (num << 5) + num ^ num3;
                    // The loop index steps twice per pass, one character for each accumulator.
                    if (++i >= length) {
                        break;
                    }
                    num3 = *(ptr2++);
                    num2 = (num2 << 5) + num2 ^ num3;
                }
            }
            return num + num2 * 1566083941;
        }

        // Private function. Finds the first interval of characters representing a number, ignoring the rest of the string (numbers come later or periods)
        // startIndex = -1 if not found.
        private static void FindInteger(string text, out int startIndex, out int length) {
            if (string.IsNullOrWhiteSpace(text)) {
                startIndex = -1;
                length = 0;
                return;
            }
            startIndex = -1;
            length = 0;
            for (int i = 0; i < text.Length; i++) {
                // char.IsDigit also accepts non-ASCII decimal digits, which int.Parse may reject.
                if (char.IsDigit(text[i])) {
                    if (startIndex == -1) {
                        startIndex = i;
                    }
                    ++length;
                }
                else if (startIndex != -1) {
                    break;
                }
            }
        }

        public static string RemoveWhitespaces(this string text) {
            if (string.IsNullOrWhiteSpace(text)) {
                return string.Empty;
            }
            var len = text.Length;
            var src = text.ToCharArray();
            int dstIdx = 0;
            for (int i = 0; i < len; i++) {
                var ch = src[i];
                // Characters are compacted in place into the copied array, and only the first
                // dstIdx entries are kept.
                if (!CharUtils.IsWhiteSpaceUnicode(ch)) {
                    src[dstIdx++] = ch;
                }
            }
            return new string(src, 0, dstIdx);
        }
    }
}
