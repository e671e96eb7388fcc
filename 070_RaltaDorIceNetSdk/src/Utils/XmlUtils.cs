using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;
using System.Globalization;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Xml;


namespace RaltaDor.IceNet.Sdk.Utils
{
  public static class XmlUtils
  {
    public delegate T Parse<T>(string serializedValue);



    /// <summary>
    /// Returns the element's direct child element nodes.
    /// </summary>
    /// <param name="xeElement"></param>
    /// <returns></returns>
    public static System.Collections.Generic.IEnumerable<XmlElement> GetChildElements(this XmlElement xeElement)
    {
      // Only element children are returned; text, comment and other nodes are skipped. The
      // sequence is lazy over the live ChildNodes list.
      return xeElement.ChildNodes.OfType<XmlElement>();
    }


    /// <summary>
    /// Retrieve a required XmlElement of element xeElement.
    /// </summary>
    /// <param name="xeElement"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static XmlElement GetRequiredElement(this XmlElement xeElement, string name)
    {
      return GetRequiredElementLib.GetRequiredElement(xeElement, name);
    }

    /// <summary>
    /// Retrieve a required XmlElement of element xeElement and invoke the specified action with it.
    /// </summary>
    /// <param name="xeElement"></param>
    /// <param name="name"></param>
    public static void ProcessRequiredElement(this XmlElement xeElement, string name, Action<XmlElement> dAction)
    {
      // A missing element is handled by GetRequiredElement before dAction is called, so dAction
      // only ever receives the element that was looked up.
      XmlElement xeChildElement = GetRequiredElement(xeElement, name);
      dAction(xeChildElement);
    }

    /// <summary>
    /// Reads a block of bytes from a stream holding XML data with binary parts, as a read does:
    /// the stream position ends behind the block.
    /// </summary>
    /// <param name="pStream">The stream to read from.</param>
    /// <param name="position">Where the block starts; -1 for the current position.</param>
    /// <param name="count">Number of bytes to read.</param>
    /// <returns>The bytes read; fewer than count only at the end of the stream.</returns>
    public static byte[] HandleFromMem(Stream pStream, long position, int count)
    {
      if (position >= 0)
      {
        pStream.Position = position;
      }

      byte[] aBuffer = new byte[count];
      int total = 0;
      int read;
      while (total < count && (read = pStream.Read(aBuffer, total, count - total)) > 0)
      {
        total += read;
      }

      if (total < count)
      {
        Array.Resize(ref aBuffer, total);
      }
      return aBuffer;
    }

    /// <summary>
    /// Retrieve an optional XmlElement of element xeElement and invoke the specified action with it.
    /// </summary>
    /// <param name="xeElement"></param>
    /// <param name="name"></param>
    public static void ProcessOptionalElement(this XmlElement xeElement, string name, Action<XmlElement> dAction)
    {
      // SelectSingleNode takes an XPath expression, so name may be a path and not only a child
      // name. If no node matches, nothing happens; a match that is not an element fails the cast.
      XmlElement xeChildElement = (XmlElement)xeElement.SelectSingleNode(name);

      if (xeChildElement != null)
      {
        dAction(xeChildElement);
      }
    }


    /// <summary>
    /// Retrieve a required XmlAttribute of element xeElement.
    /// </summary>
    /// <param name="xeElement"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static string GetRequiredAttribute(this XmlElement xeElement, string name)
    {
      return GetRequiredElementLib.GetRequiredAttribute(xeElement, name);
    }

    /// <summary>
    /// Retrieve a required XmlAttribute of element xeElement.
    /// </summary>
    /// <param name="xeElement"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static T GetRequiredAttribute<T>(this XmlElement xeElement, string name, Parse<T> dParse)
    {
      // The lambda adapts the Parse<T> delegate to the delegate type the library method expects.
      return GetRequiredElementLib.GetRequiredAttribute<T>(xeElement, name, newValue => dParse(newValue));
    }


    /// <summary>
    /// Retrieve an optional XmlAttribute of element xeElement.
    /// </summary>
    /// <param name="xeElement"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static string GetOptionalAttribute(this XmlElement xeElement, string name, string defaultValue)
    {
      return GetRequiredElementLib.GetOptionalAttribute(xeElement, name, defaultValue);
    }


    /// <summary>
    /// Retrieve an optional XmlAttribute of element xeElement.
    /// </summary>
    /// <param name="xeElement"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static T GetOptionalAttribute<T>(this XmlElement xeElement, string name, Parse<T> dParse, T defaultValue)
    {
      return GetRequiredElementLib.GetOptionalAttribute<T>(xeElement, name, newValue => dParse(newValue), defaultValue);
    }

    /// <summary>
    /// Checks if the specified character is legal in an Xml document.
    /// </summary>
    /// <param name="character"></param>
    /// <returns></returns>
    public static bool IsLegalXmlChar(int character)
    {
      return GetRequiredElementLib.IsLegalXmlChar(character);
    }


    /// <summary>
    /// Checks if the specified text is legal in an Xml document.
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public static bool IsLegalXmlText(string text)
    {
      return GetRequiredElementLib.IsLegalXmlText(text);
    }


    /// <summary>
    /// Writes the current Xml node from the reader to the writer unchanged.
    /// </summary>
    /// <param name="reader"></param>
    /// <param name="writer"></param>
    public static void WriteShallowNode(XmlReader reader, XmlWriter writer)
    {
      if (reader == null)
      {
        throw new ArgumentNullException("reader");
      }

      if (writer == null)
      {
        throw new ArgumentNullException("writer");
      }

      // Node types not listed here, such as EndEntity, are dropped without writing anything.
      switch (reader.NodeType)
      {
        case XmlNodeType.Element:
        {
          writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);

          // Copies all attributes of the current element, including default attributes from a DTD
          // or schema (second argument true). This leaves the reader positioned back on the
          // element.
          writer.WriteAttributes(reader, true);

          // An empty element such as <a/> gets no EndElement node from the reader, so it must be
          // closed here. A non-empty element is closed later when its EndElement node arrives.
          if (reader.IsEmptyElement)
          {
            writer.WriteEndElement();
          }

          break;
        }
        case XmlNodeType.Text:
        {
          writer.WriteString(reader.Value);

          break;
        }
        case XmlNodeType.Whitespace:
        case XmlNodeType.SignificantWhitespace:
        {
          writer.WriteWhitespace(reader.Value);

          break;
        }
        case XmlNodeType.CDATA:
        {
          writer.WriteCData(reader.Value);

          break;
        }
        case XmlNodeType.EntityReference:
        {
          writer.WriteEntityRef(reader.Name);

          break;
        }
        case XmlNodeType.ProcessingInstruction:
        // The XML declaration is written as a processing instruction named "xml". An XmlWriter
        // accepts it only as the first node of its output.
        case XmlNodeType.XmlDeclaration:
        {
          writer.WriteProcessingInstruction(reader.Name, reader.Value);

          break;
        }
        case XmlNodeType.DocumentType:
        {
          // The reader exposes the public and system identifiers as the pseudo-attributes "PUBLIC"
          // and "SYSTEM", and the internal subset as Value. A missing identifier comes back as
          // null.
          writer.WriteDocType(reader.Name, reader.GetAttribute("PUBLIC"), reader.GetAttribute("SYSTEM"), reader.Value);

          break;
        }
        case XmlNodeType.Comment:
        {
          writer.WriteComment(reader.Value);

          break;
        }
        case XmlNodeType.EndElement:
        {
          // Writes a full end tag, so an element that had an explicit closing tag in the input
          // never collapses to <a/>, even if it had no content.
          writer.WriteFullEndElement();

          break;
        }
      }
    }


    /// <summary>
    /// Saves the XmlDocument as a formatted (i.e. multi-line) Xml file using the specified filename.
    /// If the Xml file already exists, it will be overwritten.
    /// </summary>
    /// <param name="filePath"></param>
    /// <param name="xdDocument"></param>
    public static void SaveFormatted(string filePath, XmlDocument xdDocument)
    {
      GetRequiredElementLib.SaveFormatted(filePath, xdDocument);
    }

    /// <summary>
    /// Saves the XmlDocument as a formatted (i.e. multi-line) Xml file using the specified filename and indentation characters.
    /// If the Xml file already exists, it will be overwritten.
    /// </summary>
    /// <param name="filePath"></param>
    /// <param name="xdDocument"></param>
    /// <param name="indentChars"></param>
    public static void SaveFormatted(string filePath, XmlDocument xdDocument, string indentChars)
    {
      GetRequiredElementLib.SaveFormatted(filePath, xdDocument, indentChars);
    }


    /// <summary>
    /// Saves the XmlDocument as a formatted (i.e. multi-line) Xml file to the specified stream.
    /// </summary>
    /// <param name="pOutStream"></param>
    /// <param name="xdDocument"></param>
    public static void SaveFormatted(Stream pOutStream, XmlDocument xdDocument)
    {
      GetRequiredElementLib.SaveFormatted(pOutStream, xdDocument);
    }

    /// <summary>
    /// Saves the XmlDocument as a formatted (i.e. multi-line) Xml file to the specified stream using the specified indentation characters.
    /// </summary>
    /// <param name="pOutStream"></param>
    /// <param name="xdDocument"></param>
    /// <param name="indentChars"></param>
    public static void SaveFormatted(Stream pOutStream, XmlDocument xdDocument, string indentChars)
    {
      GetRequiredElementLib.SaveFormatted(pOutStream, xdDocument, indentChars);
    }


    /// <summary>
    /// Saves the XmlDocument as a unformatted Xml file using the specified filename.
    /// If the Xml file already exists, it will be overwritten.
    /// </summary>
    /// <param name="filePath"></param>
    /// <param name="xdDocument"></param>
    public static void SaveUnformatted(string filePath, XmlDocument xdDocument)
    {
      GetRequiredElementLib.SaveUnformatted(filePath, xdDocument);
    }


    /// <summary>
    /// Saves the XmlDocument as a unformatted (i.e. single-line) Xml file to the specified stream.
    /// </summary>
    /// <param name="pOutStream"></param>
    /// <param name="xdDocument"></param>
    public static void SaveUnformatted(Stream pOutStream, XmlDocument xdDocument)
    {
      GetRequiredElementLib.SaveUnformatted(pOutStream, xdDocument);
    }


    /// <summary>
    /// Loads an XML document from the specified stream. 
    /// Loading is restricted to prevent XML external entity (XXE) attacks.
    /// </summary>
    /// <param name="stream">The stream containing the XML document to load.</param>
    /// <returns>An XmlDocument object that represents the loaded document.</returns>
    public static XmlDocument LoadSafeDocument(Stream stream)
    {
      return GetRequiredElementLib.LoadSafeDocument(stream);
    }


    /// <summary>
    /// Loads an XML document from a byte array in a secure manner, preventing 
    /// XML external entity (XXE) attacks.
    /// </summary>
    /// <param name="aXml">The byte array containing the XML data to be loaded.</param>
    /// <returns>An XmlDocument object representing the loaded XML data.</returns>
    public static XmlDocument LoadSafeDocument(byte[] aXml)
    {
      return GetRequiredElementLib.LoadSafeDocument(aXml);
    }


    
    /// <summary>
    /// Writes the keys from the Xml data to the Xml database.
    /// </summary>
    /// <param name="pRepository"></param>
    /// <param name="pImporter"></param>
    public static void ImportKeys(IDatabaseRepository pRepository, IXmlDataImporter pImporter)
    {
      // Folder keys are added before object keys. Each entry pairs a key (Key) with the folder or
      // object it belongs to (Value), so one target can receive several keys.
      foreach (var keyData in pImporter.FolderKeys)
      {
        pRepository.GetFolder(keyData.Value).AddKey(keyData.Key);
      }

      foreach (var keyData in pImporter.ObjectKeys)
      {
        pRepository.GetObject(keyData.Value).AddKey(keyData.Key);
      }
    }



    /// <summary>
    /// Writes the authorization from the Xml data to the Xml database.
    /// </summary>
    /// <param name="pRepository"></param>
    /// <param name="pImporter"></param>
    public static void ImportAuthorization(IDatabaseRepository pRepository, IXmlDataImporter pImporter)
    {
      // The import runs in this order: folder permissions, folder qualifications, object
      // permissions, object qualifications. Each entry maps one folder or object identifier to its
      // list of grants.
      foreach (var permissionData in pImporter.FolderPermissions)
      {
        // The folder is looked up once per entry and reused for every permission in its list.
        var folder = pRepository.GetFolder(permissionData.Key);

        foreach (var permission in permissionData.Value) 
        {
          pRepository.AddAuthorization(folder, permission.PartyName, permission.Score);
        }
      }

      foreach (var qualificationData in pImporter.FolderQualifications)
      {
        var folder = pRepository.GetFolder(qualificationData.Key);

        foreach (var qualification in qualificationData.Value)
        {
          pRepository.AssignQualification(folder, qualification.PartyName, qualification.QualificationName);
        }
      }

      foreach (var permissionData in pImporter.ObjectPermissions)
      {
        var obj = pRepository.GetObject(permissionData.Key);

        foreach (var permission in permissionData.Value)
        {
          pRepository.AddAuthorization(obj, permission.PartyName, permission.Score);
        }
      }

      foreach (var qualificationData in pImporter.ObjectQualifications)
      {
        var obj = pRepository.GetObject(qualificationData.Key);

        foreach (var qualification in qualificationData.Value)
        {
          pRepository.AssignQualification(obj, qualification.PartyName, qualification.QualificationName);
        }
      }
    }




    /// <summary>
    /// Create serialized XML string for the specified object.
    /// </summary>
    /// <param name="toSerialize">The object to serialize.</param>
    /// <returns>A serialized XML string of the object.</returns>
    public static string SerializeToXmlString(object toSerialize)
    {
      return GetRequiredElementLib.SerializeToXmlString(toSerialize);
    }




    /// <summary>
    /// Localizes the specified element and all its descendant elements by translating values according to the specified component
    /// into the culture of the current UI thread.
    /// </summary>
    /// <param name="componentName"></param>
    /// <param name="xeElement"></param>
    public static void Localize(string componentName, XmlElement xeElement)
    {
      // Uses the UI culture of the calling thread at the moment of the call.
      Localize(componentName, xeElement, CultureInfo.CurrentUICulture);
    }

    /// <summary>
    /// Localizes the specified element and all its descendant elements by translating values according to the specified component
    /// into the specified culture.
    /// </summary>
    /// <param name="componentName"></param>
    /// <param name="xeElement"></param>
    /// <param name="culture"></param>
    public static void Localize(string componentName, XmlElement xeElement, CultureInfo culture)
    {
      // Walks the element's children recursively, so marked text anywhere in the subtree is
      // translated in place.
      foreach (XmlNode xnChild in xeElement.ChildNodes)
      {
        if (xnChild.NodeType == XmlNodeType.Element)
        {
          Localize(componentName, (XmlElement)xnChild, culture);
        }
        else if ((xnChild.NodeType == XmlNodeType.Text) && xnChild.Value.StartsWith("[T:") && xnChild.Value.EndsWith("]"))
        {
          // Strips the "[T:" prefix and the closing "]" and uses the rest as the resource key: for
          // "[T:Title]" (length 9), Substring(3, 9 - 4) gives "Title".
          xnChild.Value = TextUtils.GetResourceText(componentName, xnChild.Value.Substring("[T:".Length, xnChild.Value.Length - "[T:]".Length), culture);
        }
      }
    }

    /// <summary>
    /// Localizes the specified document by translating values according to the specified component into the culture of the current UI thread.
    /// </summary>
    /// <param name="componentName"></param>
    /// <param name="reader"></param>
    /// <param name="writer"></param>
    public static void Localize(string componentName, XmlReader reader, XmlWriter writer)
    {
      Localize(componentName, reader, writer, CultureInfo.CurrentUICulture);
    }


    /// <summary>
    /// Localizes the specified document by translating values according to the specified component into the specified culture.
    /// </summary>
    /// <param name="componentName"></param>
    /// <param name="reader"></param>
    /// <param name="writer"></param>
    /// <param name="culture"></param>
    public static void Localize(string componentName, XmlReader reader, XmlWriter writer, CultureInfo culture)
    {
      // Streams the whole document node by node. Marked text nodes are replaced and every other
      // node is copied unchanged through WriteShallowNode, so the output keeps the input's
      // structure.
      while (reader.Read())
      {
        if ((reader.NodeType == XmlNodeType.Text) && reader.Value.StartsWith("[T:") && reader.Value.EndsWith("]"))
        {
          // Same key extraction as the element overload: "[T:Title]" becomes "Title". Plain
          // WriteString is used, so the writer escapes any markup characters in the resource text.
          string resourceText = TextUtils.GetResourceText(componentName, reader.Value.Substring("[T:".Length, reader.Value.Length - "[T:]".Length), culture);
          writer.WriteString(resourceText);
        }
        else
        {
          WriteShallowNode(reader, writer);
        }
      }
    }

  }
}
