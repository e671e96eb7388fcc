/*
 * Converts attribute values held for bulk storage to and from a compact XML document of the form
 * <bulk><a id="attrDefId">text</a>...</bulk>, for both object (AttrValue) and relationship
 * (RelAttrValue) value arrays. Writing goes through the static WriteAttributesToBytes, which runs
 * a CAttrBulkWriter over a MemoryStream and returns its bytes. Reading goes through the static
 * ReadAttributesFromBytes, which runs a CAttrBulkReader over the bytes and fills a caller-supplied
 * array in place. Both sides share one text encoding: "t"/"f" for booleans, invariant-culture
 * numbers and DateTimeExtensions UTC strings. For object values an attribute counts as bulk when
 * its object type is bulk or its storage type is Bulk; for relationship values only the storage
 * type decides.
 */
using RaltaDor.IceNet.CoreImpl.Base;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;


namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
// =================================================================================================
/// <summary>
///   CAttrBulkReader is a utility class for reading attribute values from a memory buffer.
///   It parses an XML input which is sourced either from a stream or directly from a byte array.
/// </summary>
public sealed class CAttrBulkReader : IDisposable
{
  // CAttrBulkReader : Private attributes

  private System.Xml.XmlReader mReader;

  // CAttrBulkReader : Construction / Destruction

  private CAttrBulkReader(System.IO.Stream pStream)
  {
    if (pStream == null)
      throw new ArgumentNullException("pStream");

    // The constructor is private, so readers exist only inside ReadAttributesFromBytes; the
    // XmlReader is forward-only, so each instance parses its input once in a single ReadAttributes
    // call.
    mReader = System.Xml.XmlReader.Create(pStream);
  }

  public void Dispose()
  {
    mReader.Close();
  }

  // CAttrBulkReader : Private operations

  private void ReadAttributes(RaltaDor.IceNet.Core.Model.AttrValue[] aValueSet)
  {
    Dictionary<string, int> dictAttrDefIndex;
    string attrDefId;
    int attrIndex;
    string strVal;

    // Maps each attribute definition id to its slot in the caller's array, so each <a> element is
    // placed with one lookup; if two entries share an id, the later slot wins.
    dictAttrDefIndex = new Dictionary<string, int>(aValueSet.Length);
    for (int i = 0; i < aValueSet.Length; i++)
      dictAttrDefIndex[aValueSet[i].AttrDef.Id] = i;

    // Walks every node of the document. Elements other than <a>, and <a> elements whose id is not
    // in the array, are passed over, leaving those slots as the caller preallocated them.
    while (mReader.Read()) {
      if (mReader.NodeType == XmlNodeType.Element) {
        if (mReader.LocalName == "a") {
          attrDefId = mReader["id"];
          // ReadString returns the element's text, or an empty string for an empty element; the
          // cases below turn empty text into a type default.
          strVal    = mReader.ReadString();
          if (dictAttrDefIndex.TryGetValue(attrDefId, out attrIndex)) {
            // Values present in the XML but not stored in bulk for this definition are left
            // untouched.
            if (aValueSet[attrIndex].AttrDef.ObjType.IsBulk || aValueSet[attrIndex].AttrDef.StorageType == Core.Model.AttrStorageType.Bulk) {
              switch (aValueSet[attrIndex].AttrDef.AttrType.ValueType) {
              case Core.Model.AttrValueType.Enum :
              case Core.Model.AttrValueType.String   : aValueSet[attrIndex].Value = strVal;                                                        break;
              // Empty text maps to 0, 0.0, false or DateTimeExtensions.MIN_UTC_VALUE. Otherwise,
              // e.g. "42" on an Integer definition becomes the Int64 42 and "t" on a Bool becomes
              // true, while any other non-empty Bool text, including "f", becomes false.
              case Core.Model.AttrValueType.Integer  : aValueSet[attrIndex].Value = strVal != "" ? Int64.Parse(strVal, CultureInfo.InvariantCulture) : 0; break;
              case Core.Model.AttrValueType.Bool  : aValueSet[attrIndex].Value = strVal != "" ? (strVal == "t") : false;;                        break;
              case Core.Model.AttrValueType.Real    : aValueSet[attrIndex].Value = strVal != "" ? Double.Parse(strVal, CultureInfo.InvariantCulture) : 0; break;
              case Core.Model.AttrValueType.DateTime : aValueSet[attrIndex].Value = strVal != "" ? DateTimeExtensions.ParseUtcString(strVal) : DateTimeExtensions.MIN_UTC_VALUE; break;
              default : throw ExceptionHelper.CreateRuntimeError1001(null, "CAttrBulkReader.ReadAttributes(...): AttrValueType mismatch.");
              }
              // Set only after the value parsed; a format error from Parse skips this and leaves
              // through the exception, which ReadAttributesFromBytes then wraps.
              aValueSet[attrIndex].IsValueAssigned = true;
            }
          }
        }
      }
    }
  }

  // CAttrBulkReader.ReadAttributesFromBytes - Bound values array construction

  /// <summary>
  /// Populates preallocated bound attribute values array from binary attribute bulk data.
  /// Bundle object attribute values due to CAttrStorageType.ltBulk and unbound (sync) values.
  /// IsValueAssigned flag is set upon successful parsing of input data.
  /// </summary>
  public static void ReadAttributesFromBytes(byte[] aAttrBulk, Core.Model.AttrValue[] aAttrValues)
  {
    // Checked before the try block, so this error is raised directly rather than being wrapped as
    // a parse failure.
    if (aAttrBulk == null || aAttrBulk.Length == 0) {
      ExceptionHelper.ThrowRuntimeError1001(null, "CAttrBulkReader.ReadAttributesFromBytes(...) requires non-empty binary input.");
    }

    try {
      // Disposing the reader closes the XmlReader at the end of the using block, also when parsing
      // throws.
      using (CAttrBulkReader bulkReader = new CAttrBulkReader(new System.IO.MemoryStream(aAttrBulk))) {
        bulkReader.ReadAttributes(aAttrValues);
      }
    }
    catch (Exception ex) {
      // Any exception from parsing, including an AttrValueType mismatch or a bad number, is
      // reported as runtime error 1001 with the original as inner exception and its message
      // appended.
      ExceptionHelper.ThrowRuntimeError1001(ex, "CAttrBulkReader.ReadAttributesFromBytes(...) failed: " + ex.Message);
    }
  }

  // CAttrBulkReader.ReadAttributesFromBytes - Relationship values array construction

  private void ReadAttributes(RaltaDor.IceNet.Core.Model.RelAttrValue[] aValueSet)
  {
    Dictionary<string, int> dictAttrDefIndex;
    string attrDefId;
    int attrIndex;
    string strVal;

    dictAttrDefIndex = new Dictionary<string, int>(aValueSet.Length);
    for (int i = 0; i < aValueSet.Length; i++)
      dictAttrDefIndex[aValueSet[i].AttrDef.Id] = i;

    while (mReader.Read()) {
      if (mReader.NodeType == XmlNodeType.Element) {
        if (mReader.LocalName == "a") {
          attrDefId = mReader["id"];
          strVal    = mReader.ReadString();
          if (dictAttrDefIndex.TryGetValue(attrDefId, out attrIndex)) {
            // Unlike the object variant, relationship values are not checked against a type-level
            // bulk flag, so only definitions with Bulk storage are filled.
            if (aValueSet[attrIndex].AttrDef.StorageType == Core.Model.AttrStorageType.Bulk) {
              switch (aValueSet[attrIndex].AttrDef.AttrType.ValueType) {
              case Core.Model.AttrValueType.Enum :
              case Core.Model.AttrValueType.String   : aValueSet[attrIndex].Value = strVal;                                                        break;
              case Core.Model.AttrValueType.Integer  : aValueSet[attrIndex].Value = strVal != "" ? Int64.Parse(strVal, CultureInfo.InvariantCulture) : 0; break;
              case Core.Model.AttrValueType.Bool  : aValueSet[attrIndex].Value = strVal != "" ? (strVal == "t") : false;;                        break;
              case Core.Model.AttrValueType.Real    : aValueSet[attrIndex].Value = strVal != "" ? Double.Parse(strVal, CultureInfo.InvariantCulture) : 0; break;
              case Core.Model.AttrValueType.DateTime : aValueSet[attrIndex].Value = strVal != "" ? DateTimeExtensions.ParseUtcString(strVal) : DateTimeExtensions.MIN_UTC_VALUE; break;
              default : throw ExceptionHelper.CreateRuntimeError1001(null, "CAttrBulkReader.ReadAttributes(...): AttrValueType mismatch.");
              }
              aValueSet[attrIndex].IsValueAssigned = true;
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Same contract as the AttrValue overload: non-empty input is required, values are filled in
  /// place, and failures are reported as runtime error 1001.
  /// </summary>
  public static void ReadAttributesFromBytes(byte[] aAttrBulk, Core.Model.RelAttrValue[] aAttrValues)
  {
    if (aAttrBulk == null || aAttrBulk.Length == 0) {
      ExceptionHelper.ThrowRuntimeError1001(null, "CAttrBulkReader.ReadAttributesFromBytes(...) requires non-empty binary input.");
    }

    try {
      using (CAttrBulkReader bulkReader = new CAttrBulkReader(new System.IO.MemoryStream(aAttrBulk))) {
        bulkReader.ReadAttributes(aAttrValues);
      }
    }
    catch (Exception ex) {
      ExceptionHelper.ThrowRuntimeError1001(ex, "CAttrBulkReader.ReadAttributesFromBytes(...) failed: " + ex.Message);
    }
  }
}

// =================================================================================================
/// <summary>
///   CAttrBulkWriter is a utility class for writing object/relationship attribute values to a memory buffer
///   in XML format.
/// </summary>
public sealed class CAttrBulkWriter : IDisposable
{
  // CAttrBulkWriter : Private attributes

  private System.Xml.XmlTextWriter mWriter;

  // CAttrBulkWriter : Construction / Destruction

  public CAttrBulkWriter(System.IO.Stream pStream)
  {
    if (pStream == null)
      throw new ArgumentNullException("pStream");

    mWriter = new System.Xml.XmlTextWriter(pStream, System.Text.Encoding.UTF8);
  }

  public void Dispose()
  {
    // Closing the XmlTextWriter also closes the stream it writes to, which is why the static
    // wrappers read the MemoryStream only afterwards.
    mWriter.Close();
  }

  // CAttrBulkWriter : Public operations

  // CAttrBulkWriter.WriteAttributes

  public int WriteAttributes(Core.Model.AttrValue[] aAttribs)
  {
    int bulkAttrCount = 0;

    // No indentation, so the output carries no whitespace between elements and stays compact.
    mWriter.Formatting = Formatting.None;
    mWriter.WriteStartDocument();
    mWriter.WriteStartElement("bulk");
    foreach (Core.Model.AttrValue attrib in aAttribs) {
      // Unassigned values and values not stored in bulk are skipped, so the document holds only
      // the subset the reader accepts for the same definitions.
      if (attrib.IsValueAssigned) {
        if (attrib.AttrDef.ObjType.IsBulk || attrib.AttrDef.StorageType == Core.Model.AttrStorageType.Bulk) {
          mWriter.WriteStartElement("a");
          mWriter.WriteAttributeString("id", attrib.AttrDef.Id);
          switch (attrib.AttrDef.AttrType.ValueType) {
          case Core.Model.AttrValueType.Enum :
          // Value must already hold the CLR type matching the definition's value type (String,
          // Boolean, Int64, Double or DateTime); any other boxed type fails the cast.
          case Core.Model.AttrValueType.String   : mWriter.WriteString((String)  attrib.Value);                                           break;
          case Core.Model.AttrValueType.Bool  : mWriter.WriteString((Boolean) attrib.Value ? "t" : "f");                               break;
          case Core.Model.AttrValueType.Integer  : mWriter.WriteString(((Int64)  attrib.Value).ToString(CultureInfo.InvariantCulture)); break;
          case Core.Model.AttrValueType.Real    : mWriter.WriteString(((Double) attrib.Value).ToString(CultureInfo.InvariantCulture)); break;
          case Core.Model.AttrValueType.DateTime : mWriter.WriteString(DateTimeExtensions.ToUtcString((DateTime) attrib.Value));        break;
          default : throw ExceptionHelper.CreateRuntimeError1001(null, "CAttrBulkWriter.WriteAttributes(...): AttrValueType mismatch.");
          }
          mWriter.WriteEndElement();
          bulkAttrCount += 1;
        }
      }
    }
    mWriter.WriteEndElement();
    mWriter.WriteEndDocument();
    // Number of <a> elements written; an array with nothing to store still yields an empty <bulk
    // /> document and 0.
    return bulkAttrCount;
  }

  // CAttrBulkWriter.WriteAttributesToBytes

  public static byte[] WriteAttributesToBytes(Core.Model.AttrValue[] aAttribs)
  {
    byte[] result;
    using (System.IO.MemoryStream ms = new System.IO.MemoryStream()) {
      using (CAttrBulkWriter bulkWriter = new CAttrBulkWriter(ms)) {
        bulkWriter.WriteAttributes(aAttribs);
      }
      // ToArray runs after the writer is disposed, because disposing flushes the buffered XML, and
      // MemoryStream.ToArray still works on the closed stream.
      result = ms.ToArray();
    }
    return result;
  }

  // CAttrBulkWriter.WriteAttributesToBytes - Relationships

  public int WriteAttributes(Core.Model.RelAttrValue[] aAttribs)
  {
    int bulkAttrCount = 0;

    mWriter.Formatting = Formatting.None;
    mWriter.WriteStartDocument();
    mWriter.WriteStartElement("bulk");
    foreach (Core.Model.RelAttrValue attrib in aAttribs) {
      // Relationship values count as bulk only through their storage type, matching the reader's
      // relationship overload.
      if (attrib.IsValueAssigned && attrib.AttrDef.StorageType == Core.Model.AttrStorageType.Bulk) {
        mWriter.WriteStartElement("a");
        mWriter.WriteAttributeString("id", attrib.AttrDef.Id);
        switch (attrib.AttrDef.AttrType.ValueType) {
        case Core.Model.AttrValueType.Enum :
        case Core.Model.AttrValueType.String   : mWriter.WriteString((String)  attrib.Value);                                           break;
        case Core.Model.AttrValueType.Bool  : mWriter.WriteString((Boolean) attrib.Value ? "t" : "f");                               break;
        case Core.Model.AttrValueType.Integer  : mWriter.WriteString(((Int64)  attrib.Value).ToString(CultureInfo.InvariantCulture)); break;
        case Core.Model.AttrValueType.Real    : mWriter.WriteString(((Double) attrib.Value).ToString(CultureInfo.InvariantCulture)); break;
        case Core.Model.AttrValueType.DateTime : mWriter.WriteString(DateTimeExtensions.ToUtcString((DateTime) attrib.Value));        break;
        default : throw ExceptionHelper.CreateRuntimeError1001(null, "CAttrBulkWriter.WriteAttributes(...): AttrValueType mismatch.");
        }
        mWriter.WriteEndElement();
        bulkAttrCount += 1;
      }
    }
    mWriter.WriteEndElement();
    mWriter.WriteEndDocument();
    return bulkAttrCount;
  }

  /// <summary>
  /// Produces the relationship-value document in the same way as the AttrValue overload, discarding
  /// the count.
  /// </summary>
  public static byte[] WriteAttributesToBytes(Core.Model.RelAttrValue[] aAttribs)
  {
    byte[] result;
    using (System.IO.MemoryStream ms = new System.IO.MemoryStream()) {
      using (CAttrBulkWriter bulkWriter = new CAttrBulkWriter(ms)) {
        bulkWriter.WriteAttributes(aAttribs);
      }
      result = ms.ToArray();
    }
    return result;
  }
}
}
