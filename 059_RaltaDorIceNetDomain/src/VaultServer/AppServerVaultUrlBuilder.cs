using System;
using System.Globalization;
using System.Text;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Service;

namespace RaltaDor.IceNet.Domain.VaultServer
{
  /// <summary>
  /// Builds the signed URLs to the application server's vault handler (AppServerVaultHttpHandler,
  /// served under platform/appsvault) for vaults whose protocol builds no URLs itself. Every URL
  /// carries the query parameters command, vault, id and ticket; read adds file, mime and disp,
  /// readpart adds offset and size, create-continue and append add offset when it is not negative.
  /// The ticket is a ServiceAuthorizationToken without user name, with subject "appsvault-" + vault
  /// and subject parameter command + "-" + id, signed with the platform's CommonKey and valid for
  /// 60 minutes, so a ticket covers one command on one content of one vault.
  /// </summary>
  public static class AppServerVaultUrlBuilder
  {
    /// <summary>
    /// Lifetime of a ticket, the same as the signed links of the vault protocols' URL builders.
    /// </summary>
    private static readonly TimeSpan TicketLifetime = TimeSpan.FromMinutes(60);

    /// <summary>URL to upload the whole content in one request (command create).</summary>
    public static string CreateUploadUrl(IDatabaseRepository pRepository, string baseUrl, string vaultName, string contentUuid)
    {
      return BuildUrl(pRepository, baseUrl, vaultName, contentUuid, "create", null);
    }

    /// <summary>URL to append to the content (command append); a negative offset is left out.</summary>
    public static string CreateAppendUrl(IDatabaseRepository pRepository, string baseUrl, string vaultName, string contentUuid, long offset)
    {
      return BuildUrl(pRepository, baseUrl, vaultName, contentUuid, "append", OffsetParameter(offset));
    }

    /// <summary>URL to upload the next part of a chunked upload (command create-continue); a negative offset is left out.</summary>
    public static string CreateMultipartUploadContinueUrl(IDatabaseRepository pRepository, string baseUrl, string vaultName, string contentUuid, long offset)
    {
      return BuildUrl(pRepository, baseUrl, vaultName, contentUuid, "create-continue", OffsetParameter(offset));
    }

    /// <summary>URL to delete the content (command delete).</summary>
    public static string CreateDeleteUrl(IDatabaseRepository pRepository, string baseUrl, string vaultName, string contentUuid)
    {
      return BuildUrl(pRepository, baseUrl, vaultName, contentUuid, "delete", null);
    }

    /// <summary>URL to download the content (command read) under the handler's defaults for file name and disposition.</summary>
    public static string CreateDownloadUrl(IDatabaseRepository pRepository, string baseUrl, string vaultName, string contentUuid)
    {
      return CreateDownloadUrl(pRepository, baseUrl, vaultName, contentUuid, null, null, null);
    }

    /// <summary>
    /// URL to download the content (command read); file name, MIME type and content disposition
    /// go into the parameters file, mime and disp, null or empty values are left out.
    /// </summary>
    public static string CreateDownloadUrl(IDatabaseRepository pRepository, string baseUrl, string vaultName, string contentUuid,
      string fileName, string mimeType, string contentDisposition)
    {
      var sbParameters = new StringBuilder();
      if (!string.IsNullOrEmpty(fileName))
        sbParameters.Append("&file=").Append(Uri.EscapeDataString(fileName));
      if (!string.IsNullOrEmpty(mimeType))
        sbParameters.Append("&mime=").Append(Uri.EscapeDataString(mimeType));
      if (!string.IsNullOrEmpty(contentDisposition))
        sbParameters.Append("&disp=").Append(Uri.EscapeDataString(contentDisposition));
      return BuildUrl(pRepository, baseUrl, vaultName, contentUuid, "read", sbParameters.ToString());
    }

    /// <summary>URL to download size bytes of the content from offset on (command readpart).</summary>
    public static string CreateDownloadPartUrl(IDatabaseRepository pRepository, string baseUrl, string vaultName, string contentUuid, long offset, int size)
    {
      return BuildUrl(pRepository, baseUrl, vaultName, contentUuid, "readpart",
        "&offset=" + offset.ToString(CultureInfo.InvariantCulture) + "&size=" + size.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>URL to get the size of the content (command getsize).</summary>
    public static string CreateGetSizeUrl(IDatabaseRepository pRepository, string baseUrl, string vaultName, string contentUuid)
    {
      return BuildUrl(pRepository, baseUrl, vaultName, contentUuid, "getsize", null);
    }

    // === Private methods ===============================================

    /// <summary>
    /// The URL of one command on one content with its ticket; extraParameters (starting with
    /// '&amp;') are added after the ticket.
    /// </summary>
    private static string BuildUrl(IDatabaseRepository pRepository, string baseUrl, string vaultName, string contentUuid, string command, string extraParameters)
    {
      string ticket = new ServiceAuthorizationToken(string.Empty, "appsvault-" + vaultName, command + "-" + contentUuid, TicketLifetime)
        .Serialize(pRepository);
      return baseUrl + (baseUrl.IndexOf('?') >= 0 ? "&" : "?") +
        "command=" + Uri.EscapeDataString(command) +
        "&vault=" + Uri.EscapeDataString(vaultName) +
        "&id=" + Uri.EscapeDataString(contentUuid) +
        "&ticket=" + Uri.EscapeDataString(ticket) +
        (extraParameters ?? "");
    }

    private static string OffsetParameter(long offset)
    {
      return offset >= 0 ? "&offset=" + offset.ToString(CultureInfo.InvariantCulture) : null;
    }
  }
}
