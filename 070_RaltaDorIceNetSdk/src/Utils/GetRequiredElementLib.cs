using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// The XML helpers behind XmlUtils; a missing required element or attribute is a configuration error.
    /// </summary>
    internal static class GetRequiredElementLib
    {
        public static XmlElement GetRequiredElement(XmlElement xeElement, string name)
        {
            // The name is an XPath expression relative to the element, and the first match is
            // used. A match that is not an element counts as missing.
            var xe = xeElement.SelectSingleNode(name) as XmlElement;
            if (xe == null) ExceptionUtils.ThrowConfigurationError(null, "Element <" + xeElement.Name + "> has no required child element <" + name + ">.");
            return xe;
        }

        public static string GetRequiredAttribute(XmlElement xeElement, string name)
        {
            // A present but empty attribute passes and returns "".
            if (!xeElement.HasAttribute(name)) ExceptionUtils.ThrowConfigurationError(null, "Element <" + xeElement.Name + "> has no required attribute '" + name + "'.");
            return xeElement.GetAttribute(name);
        }

        /// <summary>
        /// Exceptions from dParse propagate unchanged.
        /// </summary>
        public static T GetRequiredAttribute<T>(XmlElement xeElement, string name, Func<string, T> dParse)
        {
            return dParse(GetRequiredAttribute(xeElement, name));
        }

        public static string GetOptionalAttribute(XmlElement xeElement, string name, string defaultValue)
        {
            return xeElement.HasAttribute(name) ? xeElement.GetAttribute(name) : defaultValue;
        }

        public static T GetOptionalAttribute<T>(XmlElement xeElement, string name, Func<string, T> dParse, T defaultValue)
        {
            // The default is returned as is and never parsed.
            return xeElement.HasAttribute(name) ? dParse(xeElement.GetAttribute(name)) : defaultValue;
        }

        public static bool IsLegalXmlChar(int character) { return ContentUtils.IsLegalChar(character); }

        public static bool IsLegalXmlText(string text) { return ContentUtils.IsValidString(text); }

        public static void SaveFormatted(string filePath, XmlDocument xdDocument, string indentChars = "  ")
        {
            // File.Create truncates an existing file.
            using (Stream s = File.Create(filePath)) SaveFormatted(s, xdDocument, indentChars);
        }

        public static void SaveFormatted(Stream pOutStream, XmlDocument xdDocument, string indentChars = "  ")
        {
            // UTF-8 without a byte order mark.
            Save(pOutStream, xdDocument, new XmlWriterSettings { Indent = true, IndentChars = indentChars, Encoding = new UTF8Encoding(false) });
        }

        public static void SaveUnformatted(string filePath, XmlDocument xdDocument)
        {
            using (Stream s = File.Create(filePath)) SaveUnformatted(s, xdDocument);
        }

        public static void SaveUnformatted(Stream pOutStream, XmlDocument xdDocument)
        {
            Save(pOutStream, xdDocument, new XmlWriterSettings { Indent = false, Encoding = new UTF8Encoding(false) });
        }

        private static void Save(Stream pOutStream, XmlDocument xdDocument, XmlWriterSettings settings)
        {
            // CloseOutput is left false, so the caller's stream stays open after the writer is
            // disposed.
            using (XmlWriter w = XmlWriter.Create(pOutStream, settings)) xdDocument.Save(w);
        }

        /// <summary>
        /// Loads without DTD processing or external resolution.
        /// </summary>
        public static XmlDocument LoadSafeDocument(Stream stream)
        {
            // The resolver is cleared on the document as well as on the reader, so no external
            // resource is fetched.
            var doc = new XmlDocument { XmlResolver = null };
            using (XmlReader r = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })) doc.Load(r);
            return doc;
        }

        /// <summary>
        /// The bytes are decoded as text first (UTF-8 unless a byte order mark says otherwise), so an XML
        /// declaration of a document serialized from a string (encoding="utf-16", as icevaultadm's vault
        /// tickets carry it over ASCII bytes) does not switch the decoding.
        /// </summary>
        public static XmlDocument LoadSafeDocument(byte[] aXml)
        {
            var doc = new XmlDocument { XmlResolver = null };
            using (var text = new StreamReader(new MemoryStream(aXml), Encoding.UTF8, true))
            using (XmlReader r = XmlReader.Create(text, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })) doc.Load(r);
            return doc;
        }

        public static string SerializeToXmlString(object toSerialize)
        {
            using (var sw = new StringWriter())
            {
                new XmlSerializer(toSerialize.GetType()).Serialize(sw, toSerialize);
                // StringWriter reports UTF-16, so the declaration says encoding="utf-16" whatever
                // encoding the text is later stored in.
                return sw.ToString();
            }
        }
    }
}
