/*
 * Profile data with name, description, permissions and qualifications; the lists stay null until
 * assigned.
 */
using System.Collections.Generic;

namespace RaltaDor.IceNet.Core.Xml;

public class ProfileInfo : AdminItemInfo
{
  public string Name;
  public string Description;

  public List<PermissionInfo> Permissions;
  public List<QualificationInfo> Qualifications;

  public ProfileInfo() {}
}
