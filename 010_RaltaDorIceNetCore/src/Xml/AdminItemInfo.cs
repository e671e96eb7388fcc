/*
 * Empty base type for the party and profile XML info classes.
 */
namespace RaltaDor.IceNet.Core.Xml;

public class AdminItemInfo {
  public AdminItemInfo() {}
}
