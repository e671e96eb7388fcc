/*
 * Empty base type for folder, object, relationship and file content info.
 */
namespace RaltaDor.IceNet.Core.Xml;

public class DataItemInfo
{
  public DataItemInfo() {}
}
