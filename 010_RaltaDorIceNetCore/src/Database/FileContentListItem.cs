/*
 * Pairs one file content UUID with its size in a long.
 */
namespace RaltaDor.IceNet.Core.Database;

public class FileContentListItem
{
  public string ContentUuid;
  public long ContentSize;

  public FileContentListItem() {}
}
