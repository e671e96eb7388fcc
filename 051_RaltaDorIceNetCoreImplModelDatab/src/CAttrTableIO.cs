/*
 * Stores an object's table-storage attributes as rows of an XML table and reads them back. <table>
 * starts with one <c id="attrDefId"/> per column, then one <r> per row whose children match the
 * columns by position: <a>text</a> for an assigned cell and <n/> for an unassigned one.
 * BuildPreallocatedValues defines the schema from the object type's attribute definitions with
 * Table storage. The reader copies that schema array for each row and fills it, while the writer
 * checks each row against the type and against the first row's column order. Values use the same
 * text forms as the bulk format.
 */
using RaltaDor.IceNet.CoreImpl.Utils;
using RaltaDor.IceNet.CoreImpl.Base;
using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Collections.Generic;
using System.Xml;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
// =================================================================================================
/// <summary>
///   CAttrTableReader is a utility class for reading attribute values from a memory buffer.
///   It parses an XML input which is sourced either from a stream or directly from a byte array.
/// </summary>
public sealed class CAttrTableReader : IDisposable
{
  // CAttrTableReader : Private attributes

  private XmlReader mReader;
  /// <summary>
  /// Supplies the schema that header ids are matched against.
  /// </summary>
  private IObjType  mObjType;

  // CAttrTableReader : Construction / Destruction

  private CAttrTableReader(Stream pStream, IObjType pObjType)
  {
    if (pStream == null)  throw new ArgumentNullException("pStream");
    if (pObjType == null) throw new ArgumentNullException("pObjType");

    mReader  = System.Xml.XmlReader.Create(pStream);
    mObjType = pObjType;
  }

  public void Dispose()
  {
    mReader.Close();
  }
  // CAttrTableReader : Private operations

  private List<AttrValue[]> ReadAttributes()
  {
    List<AttrValue[]> lstValues = new List<AttrValue[]>();
    // Template row: one entry per Table-storage definition, holding its default value and marked
    // unassigned.
    AttrValue[] schema = CAttrTableReader.BuildPreallocatedValues(mObjType);
    // Maps each column position to a schema index, in header order; -1 marks a column whose id has
    // no Table-storage definition on this type.
    List<int> headerPositions = new List<int>();
    AttrValue[] rowValues = null;
    int index = 0;
    
    while (mReader.Read()) {
      if (mReader.NodeType == XmlNodeType.Element && mReader.LocalName == "c") {
        string attrDefId = mReader["id"];
        int attrIndex = Array.FindIndex<AttrValue>(schema, match => match.AttrDef.Id == attrDefId);
        headerPositions.Add(attrIndex);

      } else if (mReader.NodeType == XmlNodeType.Element && mReader.LocalName == "r") {
        AttrValue[] cells = new AttrValue[schema.Length];
        Array.Copy(schema, cells, schema.Length);
        lstValues.Add(cells);
        rowValues = cells;
        // Cells are matched by position, so the counter restarts at the first column for every
        // row.
        index = 0;

      } else if (mReader.NodeType == XmlNodeType.Element && mReader.LocalName == "a") {
        // Unknown columns are skipped but still advance the counter, keeping later cells aligned
        // with their headers.
        if (headerPositions[index] >= 0) {
          IAttrDef attrDef = schema[headerPositions[index]].AttrDef;
          string strVal = mReader.ReadString();
          // E.g. with headers [A(Integer), B(Bool)], the row <r><a>7</a><a>t</a></r> sets A to 7L
          // and B to true, both assigned.
          if (strVal.Length > 0) {
            switch (attrDef.AttrType.ValueType) {
            case AttrValueType.Enum :
            case AttrValueType.String   : rowValues[headerPositions[index]].Value = strVal;                                                         break;
            case AttrValueType.Integer  : rowValues[headerPositions[index]].Value = Int64.Parse(strVal, CultureInfo.InvariantCulture);              break;
            case AttrValueType.Bool  : rowValues[headerPositions[index]].Value = strVal == "t";                                                  break;                            
            case AttrValueType.Real    : rowValues[headerPositions[index]].Value = Double.Parse(strVal, CultureInfo.InvariantCulture);             break;
            case AttrValueType.DateTime : rowValues[headerPositions[index]].Value = DateTimeExtensions.ParseUtcString(strVal);                           break;
            default : throw ExceptionHelper.CreateRuntimeError1001(null, "CAttrTableReader.ReadAttributes(...): AttrValueType mismatch.");
            }
          } else {
            // Empty table cell: Result value will be assigned be type-appropriate assigned-empty value
            rowValues[headerPositions[index]].Value = ModelUtils.GetDefaultValue(attrDef.AttrType.ValueType);
          }
          rowValues[headerPositions[index]].IsValueAssigned = true;
        }
        index += 1;

      } else if (mReader.NodeType == XmlNodeType.Element && mReader.LocalName == "n") {
        // <n/> marks a cell the writer saw as unassigned. It gets the type default and
        // IsValueAssigned false, unlike an empty <a/>, which counts as assigned.
        if (headerPositions[index] >= 0) {
          IAttrDef attrDef = schema[headerPositions[index]].AttrDef;
          rowValues[headerPositions[index]].Value = ModelUtils.GetDefaultValue(attrDef.AttrType.ValueType);
          rowValues[headerPositions[index]].IsValueAssigned = false;
        }
        index += 1;
      }
    }
    
    // One array per <r> in document order; a table with headers but no rows yields an empty list.
    return lstValues;
  }

  // CAttrTableReader.ReadAttributesFromBytes - Bound values array construction

  public static List<AttrValue[]> ReadAttributesFromBytes(IObjType pObjType, byte[] aAttrBulk)
  {
    // Null or empty input is refused before parsing and is not wrapped by the catch below.
    if (aAttrBulk == null || aAttrBulk.Length == 0) {
      ExceptionHelper.ThrowRuntimeError1001(null, "CAttrTableReader.ReadAttributesFromBytes(...) requires non-empty binary input.");
    }

    List<AttrValue[]> lstValues = new List<AttrValue[]>();
    try {
      using (MemoryStream ms = new MemoryStream(aAttrBulk)) {
        using (CAttrTableReader tableReader = new CAttrTableReader(ms, pObjType)) {
          lstValues = tableReader.ReadAttributes();
        }
      }
    }
    catch (Exception ex) {
      // Any parse or format failure is reported as runtime error 1001 carrying the original
      // exception.
      ExceptionHelper.ThrowRuntimeError1001(ex, "CAttrTableReader.ReadAttributesFromBytes(...) failed: " + ex.Message);
    }
    return lstValues;
  }

  /// <summary>
  /// Public, so callers can build value arrays in the same order the reader returns: definitions
  /// from GetAttrDefs(true) in that order, filtered to Table storage, each with its type's default
  /// value and IsValueAssigned false.
  /// </summary>
  public static AttrValue[] BuildPreallocatedValues(IObjType pObjType)
  {
    IAttrDef[] attrs = pObjType.GetAttrDefs(true);
    List<IAttrDef> table = new List<IAttrDef>();

    foreach (var attr in attrs) {
      if (attr.StorageType == AttrStorageType.Table) {
        table.Add(attr);
      }
    }
    return table.ConvertAll<AttrValue>(x => new AttrValue(x, ModelUtils.GetDefaultValue(x.AttrType.ValueType), false)).ToArray();
  }
}

// =================================================================================================
/// <summary>
///   CAttrTableWriter is a utility class for writing object attribute table values to a memory buffer
///   in XML format.
/// </summary>
public sealed class CAttrTableWriter : IDisposable
{
  // CAttrTableWriter : Private attributes

  private XmlTextWriter mWriter;
  private IObjType      mObjType;
  private string        mObjId;
  
  // CAttrTableWriter : Construction / Destruction

  public CAttrTableWriter(Stream pStream, IObjType pObjType, string objectId)
  {
    if (pStream == null)  throw new ArgumentNullException("pStream");
    if (pObjType == null) throw new ArgumentNullException("pObjType");

    mWriter   = new System.Xml.XmlTextWriter(pStream, System.Text.Encoding.UTF8);
    mObjType  = pObjType;
    mObjId    = objectId;
  }

  public void Dispose()
  {
    mWriter.Close();
  }

  // CAttrTableWriter : Public operations
  
  // CAttrTableWriter.WriteAttributes
  
  public void WriteAttributes(List<AttrValue[]> ltValues)
  {
    IAttrDef[]       headers;   
    List<string>     strHeaders;
    List<string>     attrs;
   
    // All definitions of the type as returned by GetAttrDefs(true); only those with Table storage
    // are kept below as allowed columns.
    headers = mObjType.GetAttrDefs(true);
    mWriter.Formatting = Formatting.None;
    mWriter.WriteStartDocument();
    mWriter.WriteStartElement("table");

    // With no rows, only an empty <table /> is written, which reads back as an empty list.
    if (ltValues.Count > 0) {
      
      // Collect schema table attributes
      attrs = new List<string>(headers.Length);
      for (int i = 0; i < headers.Length; i++) {
        if (headers[i].StorageType == RaltaDor.IceNet.Core.Model.AttrStorageType.Table) {
          attrs.Add(headers[i].Id);
        }
      }

      // Prepare header IDs list
      strHeaders = new List<string>(attrs.Count);

      // Header row
      for (int j = 0; j < ltValues[0].Length; j++) {
        // Column order comes from the first row, not from the schema. Each of its definitions must
        // use Table storage (model error 2809) and belong to this type's table columns (runtime
        // error 2817).
        if (ltValues[0][j].AttrDef.StorageType != RaltaDor.IceNet.Core.Model.AttrStorageType.Table) {
          ExceptionHelper.ThrowModelError2809(null, mObjId, ltValues[0][j].AttrDef.ObjType.Name, ltValues[0][j].AttrDef.Name);
        }
        if (!attrs.Contains(ltValues[0][j].AttrDef.Id)) {
          ExceptionHelper.ThrowRuntimeError2817(null, mObjId, mObjType.Name, ltValues[0][j].AttrDef.ObjType.Name, ltValues[0][j].AttrDef.Name);
        }
        // Kept so that every later row can be checked cell by cell against the first row.
        strHeaders.Add(ltValues[0][j].AttrDef.Id);

        mWriter.WriteStartElement("c");
        mWriter.WriteAttributeString("id", ltValues[0][j].AttrDef.Id);
        mWriter.WriteEndElement();
      }

      // Row by row
      foreach (AttrValue[] rowValues in ltValues) {

        mWriter.WriteStartElement("r");

        for (int x = 0; x < rowValues.Length; x++) {
          // Each row must list the same definitions in the same order as the first row; otherwise
          // model error 2810 is raised for this object id.
          if (rowValues[x].AttrDef.Id != strHeaders[x]) {
            ExceptionHelper.ThrowModelError2810(null, mObjId);
          }
          string vStd = string.Empty; 
          // An assigned null is written as the type's fallback text: "", "0", "f", "0" or the
          // MIN_UTC_VALUE string.
          if (rowValues[x].IsValueAssigned) {
            switch ((rowValues[x].AttrDef.AttrType.ValueType)) {
            case RaltaDor.IceNet.Core.Model.AttrValueType.Enum : 
            case RaltaDor.IceNet.Core.Model.AttrValueType.String : 
                vStd = (string)(rowValues[x].Value ?? ""); 
                break;
            case RaltaDor.IceNet.Core.Model.AttrValueType.Integer : 
                vStd = ((Int64)(rowValues[x].Value ?? 0L)).ToString(CultureInfo.InvariantCulture); 
                break;
            case RaltaDor.IceNet.Core.Model.AttrValueType.Bool : 
                vStd = ((Boolean)(rowValues[x].Value ?? false)) ? "t" : "f"; 
                break;
            case RaltaDor.IceNet.Core.Model.AttrValueType.Real : 
                vStd = ((Double)(rowValues[x].Value ?? 0.0)).ToString(CultureInfo.InvariantCulture); 
                break;
            case RaltaDor.IceNet.Core.Model.AttrValueType.DateTime : 
                vStd = DateTimeExtensions.ToUtcString((DateTime)(rowValues[x].Value ?? DateTimeExtensions.MIN_UTC_VALUE)); 
                break;   
            default :  throw ExceptionHelper.CreateRuntimeError1001(null, "CAttrTableWriter.WriteAttributes(...): AttrValueType mismatch."); 
            }
            // Assigned cells always produce <a>, even with empty text, so the reader can tell them
            // apart from unassigned <n/> cells.
            mWriter.WriteElementString("a", vStd);

          } else {
            mWriter.WriteElementString("n", string.Empty);
          }
        }
        mWriter.WriteEndElement();
      }
    }

    mWriter.WriteEndElement();
    mWriter.WriteEndDocument();
  }

  // CAttrTableWriter.WriteAttributesToBytes
  
  public static byte[] WriteAttributesToBytes(IObjType pObjType, string objectId, List<AttrValue[]> ltValues)
  {
    byte[] result;
    using (MemoryStream ms = new MemoryStream()) {
      using (CAttrTableWriter tableWriter = new CAttrTableWriter(ms, pObjType, objectId)) {
        tableWriter.WriteAttributes(ltValues);
      }
    // Read after the writer is disposed, since disposing flushes the XML; ToArray still works on
    // the closed MemoryStream.
    result = ms.ToArray();
    }
    return result;
  }
}
}
