/*
 * Abstract shared data of users and teams, with a protected constructor so only subclasses are
 * built; its lists start null.
 */
using System.Collections.Generic;

namespace RaltaDor.IceNet.Core.Xml;

public abstract class PartyInfo : AdminItemInfo
{
  public string Name;
  public string Description;
  public string ExternalId;
  public bool IsInactive;
  public List<AttributeInfo> Attributes;
  public List<AttributeInfo[]> TableAttributes;

  public List<PermissionInfo> Permissions;
  public List<QualificationInfo> Qualifications;

  protected PartyInfo() {}
}
