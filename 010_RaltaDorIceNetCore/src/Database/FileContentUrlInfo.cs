/*
 * Two value types that carry what a client needs to move file content to or from an HTTP/S vault.
 * Download gives one URL string, while upload gives an array of URLs plus part size bounds. Being
 * structs, both are copied on assignment, though a copy still shares the same UploadUrls array.
 * Members that are never set stay null or zero.
 */
using System.ComponentModel;

namespace RaltaDor.IceNet.Core.Database;

[Description("The information required to download file content from an HTTP/S vault.")]
public struct FileContentDownloadUrlInfo
{
  [Description("The vault name.")]
  public string VaultName { get; set; }

  [Description("The vault interface type.")]
  public string VaultInterfaceType { get; set; }

  [Description("The file content UUID.")]
  public string ContentUuid { get; set; }

  [Description("URLs to download the file content. Use the URLs according to the VaultInterfaceType property.")]
  public string DownloadUrl { get; set; }
}

[Description("The information required to upload file content to an HTTP/S vault.")]
public struct FileContentUploadUrlInfo
{
  [Description("The vault name.")]
  public string VaultName { get; set; }

  [Description("The vault interface type.")]
  public string VaultInterfaceType { get; set; }

  [Description("The file content UUID.")]
  public string ContentUuid { get; set; }

  [Description("The URLs to upload the file content. Use the URLs according to the VaultInterfaceType property.")]
  public string[] UploadUrls { get; set; }

  [Description("The minimum part size (relevant for multipart uploads only).")]
  public long PartSizeMin { get; set; }

  [Description("The maximum part size (relevant for multipart uploads only).")]
  public long PartSizeMax { get; set; }
}
