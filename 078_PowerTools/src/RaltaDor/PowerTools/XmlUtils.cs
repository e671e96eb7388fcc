using System.IO;
using System.Xml;

namespace RaltaDor.PowerTools;

internal static class XmlUtils {
  /// <summary>
  /// Prohibit makes any DOCTYPE throw XmlException, and a null resolver fetches nothing external.
  /// This instance is shared by all calls.
  /// </summary>
  private static readonly XmlReaderSettings XML_READER_SETTINGS = new XmlReaderSettings {
    XmlResolver = null,
    DtdProcessing = DtdProcessing.Prohibit
  };

  /// <summary>
  /// Loads the <see cref="XmlDocument"/> from the specified stream.
  /// </summary>
  public static XmlDocument LoadXmlDocument(Stream xmlStream) {
    var xmlDoc = new XmlDocument();
    // The reader does not close the caller's stream; CloseInput defaults to false.
    using (XmlReader reader = XmlReader.Create(xmlStream, XmlUtils.XML_READER_SETTINGS)) {
      try {
        xmlDoc.Load(reader);
      } finally {
        reader.Close();
      }
    }
    return (xmlDoc);
  }

  /// <summary>
  /// Loads the <see cref="XmlDocument"/> from the specified byte array.
  /// </summary>
  public static XmlDocument LoadXmlDocument(byte[] xmlContent) {
    XmlDocument xmlDoc;
    using (var xmlStream = new MemoryStream(xmlContent)) {
        xmlDoc = XmlUtils.LoadXmlDocument(xmlStream);
    }
    return (xmlDoc);
  }
}
