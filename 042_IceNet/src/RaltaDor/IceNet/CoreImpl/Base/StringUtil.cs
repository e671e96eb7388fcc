using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

using RaltaDor.IceNet.Core;

namespace RaltaDor.IceNet.CoreImpl.Base
{
    /// <summary>
    /// Group of operations for raw contents (binary or text encoded) manipulation.
    /// </summary>
    public static class StringUtil
    {
        internal const char ZERO_WIDTH_SPACE = '\u200B';

        public static string ConvertBinaryToHexString(byte[] aBytes)
        {
            if (aBytes == null || aBytes.Length == 0)
            {
                throw new ArgumentException("byte[] must not be null or empty.", "aBytes");
            }

            StringBuilder sb = new StringBuilder(2 * aBytes.Length);

            for (int i = 0; i < aBytes.Length; i++)
            {
                // Two uppercase digits per byte, so {0x0A, 0xFF} gives "0AFF".
                sb.AppendFormat("{0:X2}", aBytes[i]);
            }

            return sb.ToString();
        }

        public static byte[] ConvertHexStringToBinary(string hexString)
        {
            // An empty string passes this check and yields an empty array.
            if (hexString == null || (hexString.Length % 2) != 0)
            {
                throw new ArgumentException("Hex string must not be null or have odd length.", "hexString");
            }

            byte[] result = new byte[hexString.Length / 2];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = 0;

                switch (hexString[2 * i])
                {
                    case '0': result[i] += 0x00; break;
                    case '1': result[i] += 0x10; break;
                    case '2': result[i] += 0x20; break;
                    case '3': result[i] += 0x30; break;
                    case '4': result[i] += 0x40; break;
                    case '5': result[i] += 0x50; break;
                    case '6': result[i] += 0x60; break;
                    case '7': result[i] += 0x70; break;
                    case '8': result[i] += 0x80; break;
                    case '9': result[i] += 0x90; break;
                    case 'A': case 'a': result[i] += 0xA0; break;
                    case 'B': case 'b': result[i] += 0xB0; break;
                    case 'C': case 'c': result[i] += 0xC0; break;
                    case 'D': case 'd': result[i] += 0xD0; break;
                    case 'E': case 'e': result[i] += 0xE0; break;
                    case 'F': case 'f': result[i] += 0xF0; break;
                    default: throw new ArgumentException("Hex string contains invalid characters.", "hexString");
                }

                switch (hexString[2 * i + 1])
                {
                    case '0': result[i] += 0x00; break;
                    case '1': result[i] += 0x01; break;
                    case '2': result[i] += 0x02; break;
                    case '3': result[i] += 0x03; break;
                    case '4': result[i] += 0x04; break;
                    case '5': result[i] += 0x05; break;
                    case '6': result[i] += 0x06; break;
                    case '7': result[i] += 0x07; break;
                    case '8': result[i] += 0x08; break;
                    case '9': result[i] += 0x09; break;
                    case 'A': case 'a': result[i] += 0x0A; break;
                    case 'B': case 'b': result[i] += 0x0B; break;
                    case 'C': case 'c': result[i] += 0x0C; break;
                    case 'D': case 'd': result[i] += 0x0D; break;
                    case 'E': case 'e': result[i] += 0x0E; break;
                    case 'F': case 'f': result[i] += 0x0F; break;
                    default: throw new ArgumentException("Hex string contains invalid characters.", "hexString");
                }
            }

            return result;
        }


        /// <summary>
        /// Escapes String to be encoded as a field of another string (usually a record encoded in String with backslash character as an Escape character).
        /// </summary>
        /// <param name="unencodedField">Field to encode.</param>
        /// <param name="separatorChar">Separator char the encoded string is intended to use</param>
        /// <returns>Encoded result.</returns>
        public static string EncodeStringFieldForEscapedString(string unencodedField, string separatorChar)
        {
            if (unencodedField == null)
            {
                throw new ArgumentNullException("unencodedField");
            }
            // Backslashes are doubled before the separator is replaced; in the other order the
            // backslash of each "\s" would be doubled too.
            return unencodedField.Replace("\\", "\\\\").Replace(separatorChar, "\\s");
        }

        /// <summary>
        /// Unescapes String with {@code EncodeStringFieldForEscapedString}.
        /// </summary>
        /// <param name="encodedField">Encoded field to decode</param>
        /// <param name="separator">Separator char the encoded string uses.</param>
        /// <returns>Decoded result.</returns>
        public static string DecodeStringFieldFromEscapedString(string encodedField, char separator)
        {
            if (encodedField == null)
            {
                throw new ArgumentNullException("encodedField");
            }

            // Without a backslash there is nothing to unescape, so the input is returned as is.
            if (!encodedField.Contains("\\"))
            {
                return encodedField;
            }

            bool isInEscapeMode = false;
            StringBuilder buf = new StringBuilder();
            foreach (char c in encodedField)
            {
                if (isInEscapeMode)
                {
                    if (c == '\\')
                    {
                        buf.Append('\\');
                    }
                    else if (c == 's')
                    {
                        buf.Append(separator);
                    }
                    else
                    {
                        // Any escape other than "\\" or "\s" is rejected; a trailing lone
                        // backslash is dropped without error.
                        throw new ArgumentException("The 'encodedField' argument is invalid.", "encodedField");
                    }
                    isInEscapeMode = false;
                }
                else
                {
                    if (c == '\\')
                    {
                        isInEscapeMode = true;
                    }
                    else
                    {
                        buf.Append(c);
                    }
                }
            }
            return buf.ToString();
        }


        internal static readonly char[] INSERT_CHARS = new[]{'\u200B', ' ', '\t', '\r', '\n'};

        /// <summary>
        /// Utility method to chop non-breakable text to chunks and insert hyphenation candidates at the boundary. 
        /// Note that word break algorithm support varies by rich text editing control.
        /// If it doesn't recognize zero-width space characters as word break hints, it may be wiser to use a normal space character instead and accept the larger impact in the displayed text.
        /// </summary>
        /// <param name="text">Original text to process.</param>
        /// <param name="maxChunkSize">Maximum length of a run without a word break char (zero width space, space, tab, CR or LF); longer runs get zero width spaces inserted.</param>
        /// <returns>The trunked text with word break characters.</returns>
        public static string InsertWordBreaks(string text, int maxChunkSize)
        {
            // Text shorter than maxChunkSize cannot hold an over-long run, so it is returned
            // unchanged.
            if (text.Length < maxChunkSize) return text;

            // The builder is created only once a run needs splitting; until then nothing is copied
            // and the original text is returned.
            System.Text.StringBuilder? buf = null;
            int i = 0;
            while (i < text.Length)
            {
                var nextBreakAt = text.IndexOfAny(INSERT_CHARS, i);
                if (nextBreakAt < 0) // end of text
                {
                    if (text.Length - i <= maxChunkSize)
                    {
                        if (buf != null) buf.Append(text, i, text.Length - i);
                        i = text.Length;
                        continue;
                    }

                    if (buf == null)
                    {
                        buf = new System.Text.StringBuilder(text.Length * 2);
                        buf.Append(text, 0, i);
                    }

                    while (i < text.Length)
                    {
                        buf.Append(text, i, Math.Min(maxChunkSize, text.Length - i));
                        // No break is added after the last chunk; with maxChunkSize 3, "abcdefg"
                        // becomes "abc", ZWSP, "def", ZWSP, "g".
                        if (text.Length - i > maxChunkSize) buf.Append(ZERO_WIDTH_SPACE);
                        i += Math.Min(maxChunkSize, text.Length - i);
                    }
                    continue;
                }
                // nextBreakAt found
                if (nextBreakAt - i <= maxChunkSize)
                {
                    if (buf != null) buf.Append(text, i, nextBreakAt - i + 1); // include the break char
                    i = nextBreakAt + 1; // include the break char
                    continue;
                }

                if (buf == null)
                {
                    buf = new System.Text.StringBuilder(text.Length * 2);
                    buf.Append(text, 0, i);
                }

                while (i < nextBreakAt)
                {
                    buf.Append(text, i, Math.Min(maxChunkSize, nextBreakAt - i));
                    if (nextBreakAt - i > maxChunkSize) buf.Append(ZERO_WIDTH_SPACE);
                    i += Math.Min(maxChunkSize, nextBreakAt - i);
                }
                buf.Append(text[nextBreakAt]); // the break char itself last
                i = nextBreakAt + 1; // include the break char
            }

            return buf == null ? text : buf.ToString();
        }


        public static string ConvertGuidToGuid22(Guid guid)
        {
            // A GUID is 16 bytes, so Base64 gives 24 characters ending in "=="; dropping those
            // leaves 22, and "/" and "+" are swapped for URL-friendly characters.
            return Convert.ToBase64String(guid.ToByteArray()).Substring(0, 22).Replace('/', '-').Replace('+', '_');
        }

        public static string ConvertGuidStringToGuid22(string guidString)
        {
            return ConvertGuidToGuid22(new Guid(guidString));
        }

        public static Guid ConvertGuid22ToGuid(string guid22String)
        {
            // The swap is reversed and the "==" padding restored before decoding.
            return new Guid(Convert.FromBase64String(guid22String.Replace('-', '/').Replace('_', '+') + "=="));
        }


        ///<summary>Converts a wildcard pattern to a regular expression.</summary>
        ///<param name="pattern">The wildcard pattern to convert.</param>
        ///<returns>A regular expression equivalent of the given wildcard pattern.</returns>
        public static string ConvertWildcardPatternToRegExpression(string pattern)
        {
            string regexPattern = "^" + Regex.Escape(pattern) + "$";
            // Regex.Escape turns "*" and "?" into "\*" and "\?", which are then mapped to ".*" and
            // "."; for example "a*.txt" becomes "^a.*\.txt$".
            return regexPattern.Replace(@"\*", ".*").Replace(@"\?", ".");
        }


        ///<summary>Splits a string into a list of substrings, using any of the characters in the given array as separator.</summary>
        public static List<string> SplitList(string commaSeparatedNames, params char[] aSeparators)
        {
            ExceptionHelper.CheckParameterNotNull("commaSeparatedNames", commaSeparatedNames);
            ExceptionHelper.CheckParameterNotNull("aSeparators", aSeparators);
            if (aSeparators.Length == 0)
            {
                throw new ArgumentException("The array of separators must not be empty.", "aSeparators");
            }

            List<String> result = new List<string>();

            foreach (String ltName in commaSeparatedNames.Split(aSeparators, StringSplitOptions.RemoveEmptyEntries))
            {
                String ltNameTrimmed = ltName.Trim();
                if (!String.IsNullOrWhiteSpace(ltNameTrimmed))
                {
                    result.Add(ltNameTrimmed);
                }
            }

            return result;
        }

        ///<summary>
        ///Converts the leading upper case acronym of a string to lower case.
        ///
        ///Example:
        ///   "ABSplusDB.TestConfigItem" -> "abSplusDB.TestConfigItem"
        ///   "ventilation.AHU" -> "ventilation.AHU" (no change)
        ///</summary>
        public static string JavaCaseLeadingAcronym(string s)
        {
            if (String.IsNullOrEmpty(s) || !Char.IsUpper(s[0])) return s;

            char[] chars = s.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                // When the second character is lower case, only the first is lowered, so "Abc"
                // becomes "abc" and "ABc" becomes "aBc".
                if (i == 1 && !Char.IsUpper(chars[i])) break;
                bool hasNext = (i + 1 < chars.Length);
                // The last capital of an acronym stays upper case when a lower-case letter
                // follows, as it starts the next word.
                if (i > 0 && hasNext && !Char.IsUpper(chars[i + 1]))
                {
                    if (!Char.IsSeparator(chars[i+1])) break;
                    // Special case: an acronym followed by a separator is lowered completely: "AB CD" -> "ab CD"
                    chars[i] = Char.ToLowerInvariant(chars[i]);
                    break;
                }
                chars[i] = Char.ToLowerInvariant(chars[i]);
            }

            return new String(chars);
        }


        /// <summary>
        /// Replaces every line break (CRLF, LF or CR) in the given String with the given new string.
        /// </summary>
        public static string ReplaceNewLines(string s, string newValue)
        {
                                // CRLF is replaced first so that it counts as one line break and
                                // not two.
                                return s.Replace("\r\n", newValue).Replace("\n", newValue).Replace("\r", newValue);

        }



        public static int Levenshtein(string value1, string value2)
        {
            // An empty value1 leaves the row at its start values, so the result is value2's
            // length.
            if (value2.Length == 0)
                return value1.Length;

            // One row of the distance table is kept; v0[j] holds the distance to the first j+1
            // characters of value2.
            int[] v0 = new int[value2.Length];
            for (int i = 0; i < v0.Length; i++)
                v0[i] = i + 1;

            for (int i = 0; i < value1.Length; i++)
            {
                int upper = i;
                var left = i;
                char ch = value1[i];

                for (int j = 0; j < value2.Length; j++)
                {
                    // cell starts from the diagonal value, which is kept when the characters are
                    // equal; otherwise it takes the minimum of the three neighbours plus one.
                    int cell = upper;
                    upper = v0[j];
                    if (ch != value2[j])
                    {
                        if (left < cell)
                            cell = left;
                        if (upper < cell)
                            cell = upper;
                        ++cell;
                    }
                    v0[j] = cell;
                    left = cell;
                }
            }

            return v0[v0.Length - 1];
        }

        /// <summary>
        /// Holds the target string and reuses its row buffer across calls, so one instance must not
        /// be used by several threads at once.
        /// </summary>
        public class TokenDifferent
        {
            readonly string _dest;
            readonly int[] _v0;

            public TokenDifferent(string value)
            {
                _dest = value;
                _v0 = new int[_dest.Length];
            }

            public int Length
            {
                get { return _dest.Length; }
            }

            public int Levenshtein(string value)
            {
                if (_v0.Length == 0)
                    return value.Length;              

                // The row is reset on every call because the buffer holds the values from the
                // previous comparison.
                for (int i = 0; i < _v0.Length; i++)
                    _v0[i] = i + 1;

                for (int i = 0; i < value.Length; i++)
                {
                    int upper = i;
                    var left = i;
                    char ch = value[i];

                    for (int j = 0; j < _dest.Length; j++)
                    {
                        int cell = upper;
                        upper = _v0[j];
                        if (ch != _dest[j])
                        {
                            if (left < cell)
                                cell = left;
                            if (upper < cell)
                                cell = upper;
                            ++cell;
                        }
                        _v0[j] = cell;
                        left = cell;
                    }
                }

                return _v0[_v0.Length - 1];
            }
        }
    }
}
