/*
 * Team info subtype for roles, adding nothing to TeamInfo.
 */
namespace RaltaDor.IceNet.Core.Xml;

public class RoleInfo : TeamInfo {
  public RoleInfo() {}
}
