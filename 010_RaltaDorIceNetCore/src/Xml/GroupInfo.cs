/*
 * Team info subtype for groups, adding nothing to TeamInfo.
 */
namespace RaltaDor.IceNet.Core.Xml;

public class GroupInfo : TeamInfo {
  public GroupInfo() {}
}
