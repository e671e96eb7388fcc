using System;
using System.Web;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Web.Utils
{
    /// <summary>
    /// A helper class with frequently used string operations.
    /// </summary>
    public static class StringUtils
    {

        /// <summary>
        /// The zero-width space character.
        /// </summary>
        public const char ZeroWidthSpaceChar = '\u200B';

        /// <summary>
        /// The zero-width space character as string.
        /// </summary>
        public const string ZeroWidthSpaceString = "\u200B";

        /// <summary>
        /// The zero-width space character as HTML entity.
        /// </summary>
        public const string ZeroWidthSpaceHtmlEntity = "&#8203;";

        /// <summary>
        /// Encodes a string to be used directly in HTML.
        /// </summary>
        /// <param name="text">The string to HTML encode.</param>
        /// <returns>The HTML encoded string.</returns>
        public static string Html(string text)
        {
            // HtmlEncode returns null for a null input, so callers that concatenate the result get
            // an empty piece rather than an exception.
            return HttpUtility.HtmlEncode(text);
        }

        /// <summary>
        /// Encodes a string to be used directly in an URL.
        /// </summary>
        /// <param name="text">The string to URL encode.</param>
        /// <returns>The URL encoded string.</returns>
        public static string Url(string text)
        {
            // UrlEncode turns spaces into '+' rather than "%20", which suits query values but not
            // path segments.
            return HttpUtility.UrlEncode(text);
        }

        /// <summary>
        /// equivalent to Oracle Databases NVL function.
        /// Compares passed value for nullness and if is equal to <code>null</code> returns default value
        /// instead of passed value. Otherwise returns original value.
        /// </summary>
        /// <param name="value">value to compare.</param>
        /// <param name="defaultValue">value to return if compared value is <code>null</code>.</param>
        /// <returns>defaultValue if value is <code>null</code>, otherwise value.</returns>
        public static string Nvl(string value, string defaultValue)
        {
            // Only null is replaced; an empty string is returned as it stands, unlike a blank
            // check.
            if (value == null)
            {
                return defaultValue;
            }

            return value;
        }

        /// <summary>
        /// Inserts zero-width spaces into the specified text after 72 characters by default.
        /// <para>
        /// This allows breaking long lines on word wrap points,
        /// as web browsers can break lines from Unicode.WordBreak#Zero_Width_Space.
        /// Without this hint, web browsers break them sometimes (here only Chrome had a problem).
        /// </para>
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>The text with zero-width spaces inserted.</returns>
        public static string InsertZeroWidthSpaces(string text)
        {
            // 72 is the default chunk length; a caller needing another width uses the two-argument
            // overload.
            return InsertZeroWidthSpaces(text, 72);
        }

        /// <summary>
        /// Inserts zero-width spaces into the specified text after the specified number of
        /// characters at least.
        /// <para>
        /// This allows breaking long lines on word wrap points,
        /// as web browsers can break lines from Unicode.WordBreak#Zero_Width_Space.
        /// Without this hint, web browsers break them sometimes (here only Chrome had a problem).
        /// </para>
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="maxChunkSize">
        /// The maximum number of characters before a space is inserted.
        /// Larger values are used when there is no suitable insert location.
        /// </param>
        /// <returns>The text with zero-width spaces inserted.</returns>
        public static string InsertZeroWidthSpaces(string text, int maxChunkSize)
        {
            // The actual placement of break hints is left to the SDK's TextUtils; this overload only
            // forwards the chunk size.
            return TextUtils.InsertZeroWidthSpaces(text, maxChunkSize);
        }

        /// <summary>
        /// Truncates the specified string to compare until a specific length.
        /// </summary>
        /// <param name="value">The original string.</param>
        /// <param name="length">The length to truncate.</param>
        /// <returns>The truncated string.</returns>
        /// <exception cref="ArgumentNullException">
        /// if the passed string is <code>null</code>.
        /// </exception>
        public static string Truncate(this string value, int length)
        {
            // The null check comes first so a null value fails with the parameter name rather than
            // a NullReferenceException on Length.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // A length equal to or above the string's length returns the same instance; a negative
            // length makes Substring throw ArgumentOutOfRangeException.
            return (value.Length <= length)
                ? value
                : value.Substring(0, length);
        }

    }
}
