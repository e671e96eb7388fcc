/*
 * One file content version with its raw bytes and vault name; unset fields stay null.
 */
namespace RaltaDor.IceNet.Core.Xml;

public class FileContentInfo : DataItemInfo
{
  public string Version;
  public string Description;
  public string FileName;
  public string ContentUuid;
  public byte[] Content;
  public string VaultName;

  public FileContentInfo() {}
}
