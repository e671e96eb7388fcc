/*
 * Folder data with parent id, keys, permissions and qualifications; the lists stay null until
 * assigned.
 */
using System.Collections.Generic;

namespace RaltaDor.IceNet.Core.Xml;

public class FolderInfo : DataItemInfo
{
  public string Id;
  public string Name;
  public string Description;
  public string ParentId;
  public List<string> Keys;
  public List<PermissionInfo> Permissions;
  public List<QualificationInfo> Qualifications;

  public FolderInfo() {}
}
