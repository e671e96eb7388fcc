/*
 * Object data for XML: identity, type, folder, attributes, keys, file content, permissions and
 * qualifications. Each TableAttributes entry is an AttributeInfo array, and all lists stay null
 * until assigned.
 */
using System.Collections.Generic;

namespace RaltaDor.IceNet.Core.Xml;

public class ObjectInfo : DataItemInfo
{
  public string Id;
  public string Name;
  public string Description;
  public string TypeName;
  public string FolderId;
  public List<AttributeInfo> Attributes;
  public List<AttributeInfo[]> TableAttributes;
  public List<string> Keys;
  public List<FileContentInfo> FileContent;
  public List<PermissionInfo> Permissions;
  public List<QualificationInfo> Qualifications;
  public byte[] AuditTrailContent;

  public ObjectInfo() {}
}
