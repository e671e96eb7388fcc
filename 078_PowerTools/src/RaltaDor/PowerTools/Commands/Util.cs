/*
 * Commands get shared helpers here: two methods that always throw an ApplicationException with a
 * prefixed message, a command contract, and an XML loader whose byte-array overload wraps the
 * bytes in a stream for the stream overload.
 */
using System;
using System.Xml;
using System.IO;

namespace RaltaDor.PowerTools.Commands
{
    internal class ErrorHelper
    {
        #region Methods
        /// <summary>
        /// Never returns normally; the parent exception becomes InnerException.
        /// </summary>
        internal static void ThrowConfigurationError(Exception parentException, string message)
        {
            throw new ApplicationException("Configuration error: " + message, parentException);
        }

        internal static void ThrowInternalError(Exception parentException, string message)
        {
            throw new ApplicationException("Internal error: " + message, parentException);
        }
        #endregion
    }

    internal interface ICommand
    {
        int Execute();
        string Name { get; }
        System.Type ArgumentsType { get; }
        bool ShowHelp { get; }
    }

    static class XmlUtils
    {
        /// <summary>
        /// With no resolver and DTD processing prohibited, any input containing a DOCTYPE makes
        /// Load throw XmlException.
        /// </summary>
        private static readonly XmlReaderSettings SafeXmlSettings =
            new() { XmlResolver = null, DtdProcessing = DtdProcessing.Prohibit };

        public static XmlDocument LoadXml(Stream stream)
        {
            XmlDocument doc = new();
            // Disposing the reader leaves the caller's stream open, since CloseInput defaults to
            // false.
            using (XmlReader reader = XmlReader.Create(stream, SafeXmlSettings))
            {
                doc.Load(reader);
            }
            return doc;
        }

        public static XmlDocument LoadXml(byte[] bytes)
        {
            using MemoryStream stream = new(bytes);
            return LoadXml(stream);
        }
    }
}
