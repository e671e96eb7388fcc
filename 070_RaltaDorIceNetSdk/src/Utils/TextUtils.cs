using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Sdk.Utils {

    /// <summary>
    /// Contains text utility functions.
    /// </summary>
    public static class TextUtils {

        internal static readonly ILogger kLogger = LoggingUtils.GetLogger("ic.sk.ut");

        /// <summary>
        /// Determines whether a UTF-8 character code is valid in XML 1.0.
        /// </summary>
        /// <param name="character">The character code.</param>
        /// <returns><code>True</code> if the character code is valid, otherwise <code>false</code>.</returns>
        public static bool IsLegalChar(int character) {
            return ContentUtils.IsLegalChar(character);
        }

        /// <summary>
        /// Determines whether a text is valid in XML 1.0.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns><code>True</code> if the text is valid, otherwise <code>false</code>.</returns>
        public static bool IsValidText(string text) {
            return ContentUtils.IsValidString(text);
        }

        /// <summary>
        /// Determines whether a text is valid in XML 1.0, and returns the first invalid character.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="invalidChar">The first invalid character.</param>
        /// <returns><code>True</code> if the text is valid, otherwise <code>false</code>.</returns>
        public static bool IsValidText(string text, out int invalidChar) {
            return ContentUtils.IsValidString(text, out invalidChar);
        }

        /// <summary>
        /// Returns a text from a given resource that is loaded in the current UI culture.
        /// </summary>
        /// <param name="componentName">The componentName of the corresponding assembly.</param>
        /// <param name="resourceKey">The resource key.</param>
        /// <returns>The resource text.</returns>
        public static string GetResourceText(string componentName, string resourceKey) {
            return GetResourceText(componentName, resourceKey, CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// Returns a text from a given resource.
        /// </summary>
        /// <param name="componentName">The componentName of the corresponding assembly.</param>
        /// <param name="resourceKey">The resource key.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The resource text.</returns>
        public static string GetResourceText(string componentName, string resourceKey, CultureInfo culture) {
            var resourceText = GetResourceText(componentName, resourceKey, culture, null);
            if (resourceText == null) {
                throw new ApplicationException("Resource key [" + resourceKey + "] of component [" + componentName + "] not found.");
            }
            return resourceText;
        }

        /// <summary>
        /// Returns a text from a given resource that is loaded in the invariant culture, or <code>null</code> if the resource key is not found.
        /// </summary>
        /// <param name="componentName">The componentName of the corresponding assembly.</param>
        /// <param name="resourceKey">The resource key.</param>
        /// <param name="defaultText">The default text returned when the resource key is not found.</param>
        /// <returns>The resource text, or <code>null</code> if the resource key is not found.</returns>
        public static string GetResourceText(string componentName, string resourceKey, string defaultText) {
            return Implementation.ConfigTextManager.GetResourceText(componentName, resourceKey, defaultText);
        }

        /// <summary>
        /// Returns a text from a given resource, or <code>null</code> if the resource key is not found.
        /// </summary>
        /// <param name="componentName">The componentName of the corresponding assembly.</param>
        /// <param name="resourceKey">The resource key.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="defaultText">The default text returned when the resource key is not found.</param>
        /// <returns>The resource text, or <code>null</code> if the resource key is not found.</returns>
        public static string GetResourceText(string componentName, string resourceKey, CultureInfo culture, string defaultText) {
            return Implementation.ConfigTextManager.GetResourceText(componentName, resourceKey, culture, defaultText);
        }

        /// <summary>
        /// Returns all resource texts of a certain componentName of the invariant culture.
        /// </summary>
        /// <param name="componentName">The componentName of the corresponding assembly.</param>
        public static Dictionary<string, string> GetAllResourceTexts(string componentName) {
            return Implementation.ConfigTextManager.GetAllResourceTexts(componentName);
        }

        /// <summary>
        /// Returns all resource texts of a certain componentName.
        /// </summary>
        /// <param name="componentName">The componentName of the corresponding assembly.</param>
        /// <param name="culture">The culture.</param>
        public static Dictionary<string, string> GetAllResourceTexts(string componentName, CultureInfo culture) {
            return Implementation.ConfigTextManager.GetAllResourceTexts(componentName, culture);
        }

        /// <summary>
        /// Drops the fallback flag. An invalid markup input still comes back as escaped text in a
        /// pre block.
        /// </summary>
        public static string GetSafeMarkdownHtml(string markupText) {
            bool isFallbackResult;
            return GetSafeMarkdownHtml(markupText, out isFallbackResult);
        }

        /// <summary>
        /// Gets the inner XML String of the Body Element of the converted result of a given markdown text.
        /// Only safe elements are allowed as descendants of the result.
        /// </summary>
        /// <param name="markupText">The markup text.</param>
        /// <param name="isFallbackResult">Indicator whether the result is a fallback result because of invalid markup.</param>
        /// <returns>The converted HTML</returns>
        public static string GetSafeMarkdownHtml(string markupText, out bool isFallbackResult) {
            string result = string.Empty;
            isFallbackResult = false;

            // The container name is only a wrapper, because only its inner XML is returned.
            var xmlDocument = GetSafeMarkdownHtml(markupText, "dummy");
            if (xmlDocument != null) {
                result = xmlDocument.DocumentElement.InnerXml;
            } else {
                // Invalid markdown is shown literally. HTML encoding keeps the raw text from being
                // read as markup.
                result = "<pre>" + WebUtility.HtmlEncode(markupText) + "</pre>";
                isFallbackResult = true;
            }
            return result;

        }

        /// <summary>
        /// Creates the safe markdown HTML from a given markup text.
        /// Only safe elements are allowed as descendants of the XmlElement whose local name is provided by <paramref name="containerElementName"/>.
        /// </summary>
        /// <param name="markupText">The markup text.</param>
        /// <param name="containerElementName">Name of the container element.</param>
        /// <returns>The result, of <c>null</c> if the markup text is not valid.</returns>
        public static XmlDocument GetSafeMarkdownHtml(string markupText, string containerElementName) {
            XmlDocument result = null;
            XmlDocument unsafeXmlDocument = GetUnsafeMarkdownHtml(markupText, containerElementName);
            if (unsafeXmlDocument != null) {
                result = new XmlDocument();
                // The safe copy starts from an empty container, so nothing from the unsafe
                // document is carried over except what CreateSafeClone copies.
                result.LoadXml("<" + containerElementName + " />");
                CreateSafeClone(unsafeXmlDocument.DocumentElement, result.DocumentElement);
            }
            return result;
        }

        /// <summary>
        /// Creates the unsafe markdown HTML from a given markup text.
        /// </summary>
        /// <param name="markupText">The markup text.</param>
        /// <param name="containerElementName">Name of the container element.</param>
        /// <returns>The result, of <c>null</c> if the markup text is not valid.</returns>
        public static XmlDocument GetUnsafeMarkdownHtml(string markupText, string containerElementName) {
            MarkdownParser markdownParser = new MarkdownParser();
            markdownParser.EnableToHtml = true;

            XmlDocument result = null;
            try {
                // The converted HTML must be well-formed XML once it is wrapped. Otherwise LoadXml
                // throws and null is returned.
                string innerXml = markdownParser.ConvertToHtml(markupText);
                result = new XmlDocument();
                // ReSharper disable once AssignNullToNotNullAttribute
                result.LoadXml("<" + containerElementName + ">" + innerXml + "</" + containerElementName + ">");
            } catch (Exception ex) {
                // ReSharper disable once ExceptionNotDocumented
                kLogger.Debug("Markdown transformation failed: " + ex.Message, ex);
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Only these element names survive. Matching is by local name and is case-sensitive.
        /// </summary>
        internal static readonly string[] kAllowedElementLocalNames = { "div", "p", "br", "pre", "code", "ul", "ol", "li", "h1", "h2", "h3", "strong", "em" };

        /// <summary>
        /// Copies only allowed elements, without any of their attributes, along with text nodes. A
        /// disallowed element is dropped together with all of its content. Comments, CDATA and
        /// other node types are dropped as well.
        /// </summary>
        internal static void CreateSafeClone(XmlElement fromXmlElement, XmlElement toXmlElement) {
            foreach (XmlNode childNode in fromXmlElement.ChildNodes) {
                if (childNode.NodeType == XmlNodeType.Element) {
                    XmlElement childElement = (XmlElement) childNode;
                    if (Array.IndexOf(kAllowedElementLocalNames, childElement.LocalName) >= 0) {
                        XmlElement newChildElement = toXmlElement.OwnerDocument.CreateElement(childElement.LocalName);
                        toXmlElement.AppendChild(newChildElement);
                        CreateSafeClone(childElement, newChildElement);
                    }
                } else if (childNode.NodeType == XmlNodeType.Text) {
                    toXmlElement.AppendChild(toXmlElement.OwnerDocument.CreateTextNode(childNode.Value));
                }
            }
        }

        public static string WildcardToRegex(string pattern) {
            return StrUtils.WildcardToRegEx(pattern);
        }

        public static string InsertZeroWidthSpaces(this string text, int maxChunkSize) {
            return StrUtils.InsertZeroWidthSpaces(text, maxChunkSize);
        }


        public static List<string> GetSeparatedNames(string commaSeparatedNames, params char[] aSeparators) {
            return StrUtils.StringToSlist(commaSeparatedNames, aSeparators);
        }

        /// <summary>
        /// Generates a cryptographically strong short id of a certain length.
        /// </summary>
        /// <param name="length">The number of characters of the short id.</param>
        /// <returns>The generated short id.</returns>
        public static string GenerateShortId(int length) {
            if (length < 1) {
                throw new ArgumentException("Length must be a positive number.", "length");
            }
            string result = "";
            // Each GUID gives 24 base-64 characters, and removing '+', '/' and '=' leaves at most
            // 22. Longer ids are built from several GUIDs. For example, a length of 30 takes 22
            // characters from the first GUID and 8 from the next.
            while (result.Length < length) {
                result += new string(Convert.ToBase64String(Guid.NewGuid().ToByteArray()).Where(c => c != '+' && c != '/' && c != '=').Take(length - result.Length).ToArray());
            }
            return result;
        }

        /// <summary>
        /// Compresses a text using the GZip algorithm and converts the binary result into a base 64 string.
        /// </summary>
        /// <param name="text">The uncompressed text.</param>
        /// <returns>The compressed text in base 64 format.</returns>
        public static string CompressText(string text) {
            if (text == null) {
                throw new ArgumentNullException("text");
            }
            // The text is encoded as UTF-8 before compressing, and UncompressText decodes it as
            // UTF-8 in the same way.
            return Convert.ToBase64String(ZipUtils.ZipBytes(Encoding.UTF8.GetBytes(text)));
        }

        /// <summary>
        /// Expands a text from its compressed base 64 string.
        /// </summary>
        /// <param name="compressedText">The compressed text in base 64 format.</param>
        /// <returns>The uncompressed text.</returns>
        public static string UncompressText(string compressedText) {
            if (compressedText == null) {
                throw new ArgumentNullException("compressedText");
            }
            var bytes = ZipUtils.UnzipBytes(Convert.FromBase64String(compressedText));
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// Converts a text to its camel case representation.
        /// </summary>
        /// <param name="s">The original text.</param>
        /// <returns>The text in camel case.</returns>
        public static string ToCamelCase(this string s) {
            return StrUtils.ToCamelCase(s);
        }

        /// <summary>
        /// Replaces all line-breaks with a certain text.
        /// </summary>
        /// <param name="s">The original text.</param>
        /// <param name="newValue">The replacement text i.e. new line-breaks.</param>
        /// <returns>A new text with new line-breaks.</returns>
        public static string ReplaceLineBreaks(string s, string newValue) {
            return StrUtils.ReplaceLineBreaks(s, newValue);
        }

        /// <summary>
        /// Computes the Levenshtein-Distance metric between two values.
        /// </summary>
        /// <param name="value1">The first text.</param>
        /// <param name="value2">The second text.</param>
        /// <returns>The Levenshtein-Distance.</returns>
        public static int GetLevenshteinDistance(string value1, string value2) {
            if (value1 == null) {
                throw new ArgumentNullException("value1");
            }
            if (value2 == null) {
                throw new ArgumentNullException("value2");
            }
            return StrUtils.GetLevenshteinDistance(value1, value2);
        }

        /// <summary>
        /// Provides a function that accepts values that shall be compared to a certain text using the Levenshtein-Distance metric.
        /// </summary>
        /// <param name="value">The original text.</param>
        /// <returns>A function that computes the Levenshtein-Distance from any text to the original text.</returns>
        public static Func<string, int> GetLevenshteinDistanceFunction(string value) {
            if (value == null) {
                throw new ArgumentNullException("value");
            }
            var levenshteinTransform = new StrUtils.LevenshteinTransform(value);
            // The transform is prepared once for value and reused on each call of the returned
            // function.
            return value2 => {
                if (value2 == null) {
                    throw new ArgumentNullException("value2");
                }
                return levenshteinTransform.Compute(value2);
            };
        }

        /// <summary>
        /// Serializes an object to a JSON String.
        /// </summary>
        /// <param name="toSerialize">The object to serialize.</param>
        /// <returns>A JSON representation of the given object.</returns>
        public static string SerializeToJsonString(object toSerialize) {
            string result;
            // Dates are written with the fixed pattern given here.
            var jsonSerializerSettings = new DataContractJsonSerializerSettings() {
                DateTimeFormat = new System.Runtime.Serialization.DateTimeFormat("yyyy-MM-ddTHH:mm:ss.fffK"),
            };

            // The serializer is chosen from the runtime type of toSerialize, so a null argument
            // throws here.
            var serializer = new DataContractJsonSerializer(toSerialize.GetType(), jsonSerializerSettings);
            using (var memoryStream = new MemoryStream()) {
                serializer.WriteObject(memoryStream, toSerialize);
                result = Encoding.UTF8.GetString(memoryStream.ToArray());
            }
            return result;

        }
    }
}
