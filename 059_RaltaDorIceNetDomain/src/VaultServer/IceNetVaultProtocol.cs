using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Xml;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.VaultServer
{
  /// <summary>
  /// Client of the ice.NET vault server (the /icevault handler): every operation is one HTTP request
  /// with the query parameters command, vault, id and ticket. The ticket is base64 of an XML element
  /// whose attributes v (vault), i (content id), p (permissions c/w/r/d/l) and e (UTC expiration)
  /// are signed with the application server's private RSA key (attribute s); the vault server checks
  /// it with the matching public key. The same signed URLs are handed to clients (BaseClientUrl), so
  /// they can move the bytes directly.
  /// </summary>
  public class IceNetVaultProtocol : IVaultProtocol, RaltaDor.IceNet.Core.Database.IVaultUrlBuilder
  {
    // -- Members -------------------------------------------------------

    private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.vs");

    private static readonly HttpClient s_pHttpClient = new HttpClient();

    /// <summary>
    /// The vault server lists the contents after the given id; no content id sorts before this one.
    /// </summary>
    private const string ListStartUuid = "00000000-0000-0000-0000-000000000000";

    protected readonly IDatabaseRepository m_pRepository;
    protected readonly string m_vaultName;
    protected readonly string m_baseUrl;
    protected readonly string m_baseClientUrl;
    protected readonly IceNetVaultAuthorizationMethod m_authorizationMethod;
    protected readonly string m_privateKey;
    protected readonly int m_maxRequestSize;

    // -- Construction --------------------------------------------------

    /// <summary>
    /// maxRequestSize is in bytes: content larger than that is sent in several requests.
    /// </summary>
    public IceNetVaultProtocol(IDatabaseRepository pRepository, string vaultName, string baseUrl, string baseClientUrl,
      IceNetVaultAuthorizationMethod authorizationMethod, string privateKey, int maxRequestSize)
    {
      ExceptionUtils.CheckParamNotNull("vaultName", vaultName, true);
      ExceptionUtils.CheckParamNotNull("baseUrl", baseUrl, true);
      ExceptionUtils.CheckParamNotNull("privateKey", privateKey, true);

      m_pRepository = pRepository;
      m_vaultName = vaultName;
      m_baseUrl = baseUrl;
      m_baseClientUrl = string.IsNullOrEmpty(baseClientUrl) ? baseUrl : baseClientUrl;
      m_authorizationMethod = authorizationMethod;
      m_privateKey = privateKey;
      m_maxRequestSize = maxRequestSize > 0 ? maxRequestSize : 512 * 1024;
    }

    /// <summary>
    /// When set, content larger than MaxRequestSize is written with create and append commands
    /// (for vault servers without the create-start/-continue/-complete commands).
    /// </summary>
    public bool UseLegacyCreateAppend { get; set; }

    // -- Keys ----------------------------------------------------------

    /// <summary>
    /// Creates a new RSA key pair (XML) for the application server; the vault server gets its
    /// public part (GetPublicKey).
    /// </summary>
    public static string CreatePrivateKey(bool useCspUserKeyStore = false)
    {
      return SecurityUtils.RsaCreatePrivateKey(2048);
    }

    /// <summary>
    /// The public key (XML) of a key pair made by CreatePrivateKey.
    /// </summary>
    public static string GetPublicKey(string privateKey)
    {
      return SecurityUtils.RsaGetPublicKey(privateKey);
    }

    // === IVaultProtocol Implementation =================================

    public bool TestConnection(out string message)
    {
      message = string.Empty;
      try
      {
        using (var response = s_pHttpClient.GetAsync(AppendQuery(m_baseUrl, "ping")).ConfigureAwait(false).GetAwaiter().GetResult())
        {
          if (response.StatusCode != HttpStatusCode.OK || GetHeader(response, "ice_status") != "ok")
          {
            message = string.Format("Vault connection failed: vault server answered status code [{0}].", (int)response.StatusCode);
            return false;
          }
        }
      }
      catch (Exception ex)
      {
        message = "Vault connection failed: " + ExceptionUtils.GetCompleteMessage(ex);
        return false;
      }
      return true;
    }

    public void CreateFileContent(string contentUuid, byte[] aContent)
    {
      ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid, true);
      ExceptionUtils.CheckParamNotNull("aContent", aContent);

      s_pLog.DebugFormat("{0}.CreateFileContent: [Vault={1}] [UUID={2}] Size=[{3}]", GetType().Name, m_vaultName, contentUuid, aContent.Length);

      if (aContent.Length <= m_maxRequestSize)
      {
        Post(BuildCommandUrl(false, contentUuid, "create", null), "create", aContent, 0, aContent.Length, 201);
      }
      else if (UseLegacyCreateAppend)
      {
        Post(BuildCommandUrl(false, contentUuid, "create", null), "create", aContent, 0, m_maxRequestSize, 201);
        SendParts(contentUuid, "append", aContent, m_maxRequestSize, m_maxRequestSize);
      }
      else
      {
        Post(BuildCommandUrl(false, contentUuid, "create-start", null), "create-start", aContent, 0, m_maxRequestSize, 200);
        SendParts(contentUuid, "create-continue", aContent, m_maxRequestSize, m_maxRequestSize);
        Post(BuildCommandUrl(false, contentUuid, "create-complete", OffsetParameter(aContent.Length)), "create-complete", null, 0, 0, 200);
      }
    }

    public long PartSizeMin
    {
      get { return 0; }
    }

    public long PartSizeMax
    {
      get { return long.MaxValue; }
    }

    /// <summary>
    /// The vault server keeps one temporary file per content, so the content uuid serves as
    /// correlation id.
    /// </summary>
    public string CreateFileContentPartStart(string contentUuid)
    {
      ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid, true);

      s_pLog.DebugFormat("{0}.CreateFileContentPartStart: [Vault={1}] [UUID={2}]", GetType().Name, m_vaultName, contentUuid);

      Post(BuildCommandUrl(false, contentUuid, "create-start", null), "create-start", null, 0, 0, 200);
      return contentUuid;
    }

    public void CreateFileContentPartContinue(string contentUuid, string correlationId, int sequenceNumber, long offset, byte[] aContentPart)
    {
      ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid, true);
      ExceptionUtils.CheckParamNotNull("aContentPart", aContentPart);

      s_pLog.DebugFormat("{0}.CreateFileContentPartContinue: [Vault={1}] [UUID={2}] [CID={3}] [SNR={4}] Size=[{5}]", GetType().Name, m_vaultName, contentUuid, correlationId, sequenceNumber, aContentPart.Length);

      // A part bigger than MaxRequestSize goes in several requests; with a known offset each one
      // carries its own, so the vault server checks the size stored before it.
      for (int start = 0; start == 0 || start < aContentPart.Length; start += m_maxRequestSize)
      {
        int count = Math.Min(m_maxRequestSize, aContentPart.Length - start);
        Post(BuildCommandUrl(false, contentUuid, "create-continue", offset >= 0 ? OffsetParameter(offset + start) : null), "create-continue", aContentPart, start, count, 200);
      }
    }

    public void CreateFileContentPartComplete(string contentUuid, string correlationId, int sequenceCount, long offset = -1)
    {
      ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid, true);

      s_pLog.DebugFormat("{0}.CreateFileContentPartComplete: [Vault={1}] [UUID={2}] [CID={3}] [SCNT={4}]", GetType().Name, m_vaultName, contentUuid, correlationId, sequenceCount);

      Post(BuildCommandUrl(false, contentUuid, "create-complete", offset >= 0 ? OffsetParameter(offset) : null), "create-complete", null, 0, 0, 200);
    }

    public void CreateFileContentPartCancel(string contentUuid, string correlationId, int sequenceCount)
    {
      ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid, true);

      s_pLog.DebugFormat("{0}.CreateFileContentPartCancel: [Vault={1}] [UUID={2}] [CID={3}] [SCNT={4}]", GetType().Name, m_vaultName, contentUuid, correlationId, sequenceCount);

      Post(BuildCommandUrl(false, contentUuid, "create-cancel", null), "create-cancel", null, 0, 0, 200);
    }

    public bool IsAppendSupported
    {
      get { return true; }
    }

    public void AppendFileContent(string contentUuid, byte[] aContent)
    {
      ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid, true);
      ExceptionUtils.CheckParamNotNull("aContent", aContent);

      s_pLog.DebugFormat("{0}.AppendFileContent: [Vault={1}] [UUID={2}] Size=[{3}]", GetType().Name, m_vaultName, contentUuid, aContent.Length);

      for (int start = 0; start == 0 || start < aContent.Length; start += m_maxRequestSize)
      {
        Post(BuildCommandUrl(false, contentUuid, "append", null), "append", aContent, start, Math.Min(m_maxRequestSize, aContent.Length - start), 200);
      }
    }

    public void DeleteFileContent(string contentUuid)
    {
      ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid, true);

      s_pLog.DebugFormat("{0}.DeleteFileContent: [Vault={1}] [UUID={2}]", GetType().Name, m_vaultName, contentUuid);

      Post(BuildCommandUrl(false, contentUuid, "delete", null), "delete", null, 0, 0, 200);
    }

    public long RetrieveFileContent(string contentUuid, out byte[] aContent)
    {
      ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid, true);

      s_pLog.DebugFormat("{0}.RetrieveFileContent: [Vault={1}] [UUID={2}]", GetType().Name, m_vaultName, contentUuid);

      byte[] aResult = null;
      Send(HttpMethod.Get, BuildCommandUrl(false, contentUuid, "read", null), "read", null, 0, 0, 200,
        response => aResult = response.Content.ReadAsByteArrayAsync().ConfigureAwait(false).GetAwaiter().GetResult());
      aContent = aResult;
      return aContent.Length;
    }

    /// <summary>
    /// Returns the size of the whole content (ice_size), not the length of the part.
    /// </summary>
    public long RetrieveFileContentPart(string contentUuid, long offset, int size, out byte[] aContent)
    {
      ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid, true);

      s_pLog.DebugFormat("{0}.RetrieveFileContentPart: [Vault={1}] [UUID={2}] Offset=[{3}] Size=[{4}]", GetType().Name, m_vaultName, contentUuid, offset, size);

      byte[] aResult = null;
      long contentSize = -1;
      Send(HttpMethod.Get, BuildCommandUrl(false, contentUuid, "readpart", OffsetParameter(offset) + "&size=" + size.ToString(CultureInfo.InvariantCulture)), "readpart", null, 0, 0, 200,
        response =>
        {
          contentSize = long.Parse(GetRequiredHeader(response, "readpart", "ice_size"), CultureInfo.InvariantCulture);
          aResult = response.Content.ReadAsByteArrayAsync().ConfigureAwait(false).GetAwaiter().GetResult();
        });
      aContent = aResult;
      return contentSize;
    }

    public long GetFileContentSize(string contentUuid)
    {
      ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid, true);

      s_pLog.DebugFormat("{0}.GetFileContentSize: [Vault={1}] [UUID={2}]", GetType().Name, m_vaultName, contentUuid);

      long size = -1;
      Send(HttpMethod.Get, BuildCommandUrl(false, contentUuid, "getsize", null), "getsize", null, 0, 0, 200,
        response => size = long.Parse(GetRequiredHeader(response, "getsize", "ice_size"), CultureInfo.InvariantCulture));
      return size;
    }

    /// <summary>
    /// The continuation token is the uuid of the last content listed; the vault server answers
    /// &lt;contents&gt;&lt;content uuid size/&gt;...&lt;/contents&gt; in uuid order.
    /// </summary>
    public List<FileContentListItem> ListFileContents(string continuationToken, int maxResults, out bool isContinued, out string nextContinuationToken)
    {
      s_pLog.DebugFormat("{0}.ListFileContents: [Vault={1}] [After={2}] [Max={3}]", GetType().Name, m_vaultName, continuationToken, maxResults);

      string afterUuid = string.IsNullOrEmpty(continuationToken) ? ListStartUuid : continuationToken;
      var ltResult = new List<FileContentListItem>();
      Send(HttpMethod.Get, BuildCommandUrl(false, afterUuid, "list", "&maxresults=" + maxResults.ToString(CultureInfo.InvariantCulture)), "list", null, 0, 0, 200,
        response =>
        {
          XmlDocument docList = XmlUtils.LoadSafeDocument(response.Content.ReadAsStreamAsync().ConfigureAwait(false).GetAwaiter().GetResult());
          foreach (XmlElement xeContent in docList.DocumentElement.SelectNodes("content"))
          {
            ltResult.Add(new FileContentListItem()
            {
              ContentUuid = xeContent.GetAttribute("uuid"),
              ContentSize = long.Parse(xeContent.GetAttribute("size"), CultureInfo.InvariantCulture),
            });
          }
        });

      // A full page may be followed by more contents; the next page starts after its last uuid.
      isContinued = ltResult.Count > 0 && ltResult.Count >= maxResults;
      nextContinuationToken = ltResult.Count > 0 ? ltResult[ltResult.Count - 1].ContentUuid : continuationToken;
      return ltResult;
    }

    // === IVaultUrlBuilder Implementation ===============================

    public string VaultInterfaceType
    {
      get { return "IceVault"; }
    }

    public long MaxRequestSize
    {
      get { return m_maxRequestSize; }
    }

    public string BuildDownloadUrl(bool isClient, string contentUuid, DateTime expiration,
      string fileName = null, string mimeType = null, string contentDisposition = null)
    {
      return BuildUrl(isClient, contentUuid, "read", fileName, mimeType, contentDisposition, expiration);
    }

    public string BuildDownloadUrl(bool isClient, string contentUuid, long offset, int size, DateTime expiration)
    {
      return BuildUrl(isClient, contentUuid, "readpart", offset, size, expiration);
    }

    public string BuildUploadUrl(bool isClient, string contentUuid, DateTime expiration)
    {
      return BuildUrl(isClient, contentUuid, "create", expiration);
    }

    public string BuildMultipartStartUrl(bool isClient, string contentUuid, DateTime expiration)
    {
      return BuildUrl(isClient, contentUuid, "create-start", expiration);
    }

    /// <summary>
    /// Parts are appended in the order they arrive; the caller adds the offset parameter to have
    /// the vault server check it.
    /// </summary>
    public string BuildMultipartUploadUrl(bool isClient, string contentUuid, string correlationId, int sequenceNumber, DateTime expiration)
    {
      return BuildUrl(isClient, contentUuid, "create-continue", expiration);
    }

    public string BuildMultipartCompleteUrl(bool isClient, string contentUuid, DateTime expiration)
    {
      return BuildUrl(isClient, contentUuid, "create-complete", expiration);
    }

    public string BuildMultipartCancelUrl(bool isClient, string contentUuid, DateTime expiration)
    {
      return BuildUrl(isClient, contentUuid, "create-cancel", expiration);
    }

    public string BuildDeleteUrl(bool isClient, string contentUuid, DateTime expiration)
    {
      return BuildUrl(isClient, contentUuid, "delete", expiration);
    }

    public string BuildGetSizeUrl(bool isClient, string contentUuid, DateTime expiration)
    {
      return BuildUrl(isClient, contentUuid, "getsize", expiration);
    }

    public FileContentDownloadUrlInfo BuildDownloadUrlInfo(bool isClient, string contentUuid, DateTime expiration,
      string fileName = null, string mimeType = null, string contentDisposition = null)
    {
      return new FileContentDownloadUrlInfo()
      {
        VaultName = m_vaultName,
        VaultInterfaceType = VaultInterfaceType,
        ContentUuid = contentUuid,
        DownloadUrl = BuildDownloadUrl(isClient, contentUuid, expiration, fileName, mimeType, contentDisposition),
      };
    }

    /// <summary>
    /// The first URL creates the content; content larger than MaxRequestSize also gets the append
    /// URL, to which the client adds the offset of each further chunk.
    /// </summary>
    public FileContentUploadUrlInfo BuildUploadUrlInfo(bool isClient, string contentUuid, long size, DateTime expiration)
    {
      return new FileContentUploadUrlInfo()
      {
        VaultName = m_vaultName,
        VaultInterfaceType = VaultInterfaceType,
        ContentUuid = contentUuid,
        PartSizeMin = PartSizeMin,
        PartSizeMax = PartSizeMax,
        UploadUrls = size > m_maxRequestSize
          ? new string[] { BuildUploadUrl(isClient, contentUuid, expiration), BuildAppendUrl(isClient, contentUuid, expiration) }
          : new string[] { BuildUploadUrl(isClient, contentUuid, expiration) },
      };
    }

    public string BuildAppendUrl(bool isClient, string contentUuid, DateTime expiration)
    {
      return BuildUrl(isClient, contentUuid, "append", expiration);
    }

    // -- Command URLs ----------------------------------------------------

    public string BuildUrl(string contentUuid, string command, DateTime expiration)
    {
      return BuildUrl(false, contentUuid, command, expiration);
    }

    public string BuildUrl(string contentUuid, string command, string fileName, string mimeType, DateTime expiration)
    {
      return BuildUrl(false, contentUuid, command, fileName, mimeType, expiration);
    }

    public string BuildUrl(string contentUuid, string command, string fileName, string mimeType, string contDisp, DateTime expiration)
    {
      return BuildUrl(false, contentUuid, command, fileName, mimeType, contDisp, expiration);
    }

    public string BuildUrl(string contentUuid, string command, long offset, int size, DateTime expiration)
    {
      return BuildUrl(false, contentUuid, command, offset, size, expiration);
    }

    public string BuildUrl(bool isClient, string contentUuid, string command, DateTime expiration)
    {
      return BuildCommandUrl(isClient, contentUuid, command, null, expiration);
    }

    public string BuildUrl(bool isClient, string contentUuid, string command, string fileName, string mimeType, DateTime expiration)
    {
      return BuildUrl(isClient, contentUuid, command, fileName, mimeType, null, expiration);
    }

    /// <summary>
    /// File name, mime type and content disposition are given to the read command (parameters
    /// file, mime and disp); null or empty values are left out.
    /// </summary>
    public string BuildUrl(bool isClient, string contentUuid, string command, string fileName, string mimeType, string contDisp, DateTime expiration)
    {
      var sbParameters = new StringBuilder();
      if (!string.IsNullOrEmpty(fileName))
        sbParameters.Append("&file=").Append(Uri.EscapeDataString(fileName));
      if (!string.IsNullOrEmpty(mimeType))
        sbParameters.Append("&mime=").Append(Uri.EscapeDataString(mimeType));
      if (!string.IsNullOrEmpty(contDisp))
        sbParameters.Append("&disp=").Append(Uri.EscapeDataString(contDisp));
      return BuildCommandUrl(isClient, contentUuid, command, sbParameters.ToString(), expiration);
    }

    public string BuildUrl(bool isClient, string contentUuid, string command, long offset, int size, DateTime expiration)
    {
      return BuildCommandUrl(isClient, contentUuid, command, OffsetParameter(offset) + "&size=" + size.ToString(CultureInfo.InvariantCulture), expiration);
    }

    // === Protected and private methods =================================

    /// <summary>
    /// The base URL of the vault server handler: BaseClientUrl for URLs handed to clients, BaseUrl
    /// for the application server's own requests.
    /// </summary>
    protected virtual string GetBaseUrl(bool isClient)
    {
      return isClient ? m_baseClientUrl : m_baseUrl;
    }

    /// <summary>
    /// Hash of the ticket signature; the /icevault handler checks SHA-256.
    /// </summary>
    protected virtual SecurityUtils.RsaSigningHash SigningHash
    {
      get { return SecurityUtils.RsaSigningHash.Sha256; }
    }

    /// <summary>
    /// Further query parameters that every command on the content needs (none for IceVault).
    /// </summary>
    protected virtual string GetContentParameters(string contentUuid, string command)
    {
      return "";
    }

    /// <summary>
    /// The signed URL of one command on one content, valid until expiration; extraParameters
    /// (starting with '&amp;') are added after the ticket.
    /// </summary>
    protected string BuildCommandUrl(bool isClient, string contentUuid, string command, string extraParameters, DateTime expiration)
    {
      ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid, true);
      ExceptionUtils.CheckParamNotNull("command", command, true);

      string ticket = CreateTicket(contentUuid, GetPermission(command), expiration);
      return AppendQuery(GetBaseUrl(isClient),
        "command=" + Uri.EscapeDataString(command) +
        "&vault=" + Uri.EscapeDataString(m_vaultName) +
        "&id=" + Uri.EscapeDataString(contentUuid) +
        "&ticket=" + Uri.EscapeDataString(ticket) +
        GetContentParameters(contentUuid, command) +
        (extraParameters ?? ""));
    }

    private string BuildCommandUrl(bool isClient, string contentUuid, string command, string extraParameters)
    {
      return BuildCommandUrl(isClient, contentUuid, command, extraParameters, DateTime.UtcNow.AddHours(1));
    }

    /// <summary>
    /// Base64 of &lt;ticket v i p e s/&gt;; the signature covers vault, id, permission and
    /// expiration joined without separator.
    /// </summary>
    private string CreateTicket(string contentUuid, string permission, DateTime expiration)
    {
      string expirationText = DateTimeUtils.SerializeUtc(expiration);
      string signature = SecurityUtils.RsaCreateDigitalSignature(m_privateKey, SigningHash,
        m_authorizationMethod == IceNetVaultAuthorizationMethod.RsaPss ? SecurityUtils.RsaPadding.Pss : SecurityUtils.RsaPadding.Default,
        Encoding.ASCII.GetBytes(m_vaultName + contentUuid + permission + expirationText));

      var docTicket = new XmlDocument();
      XmlElement xeTicket = docTicket.CreateElement("ticket");
      xeTicket.SetAttribute("v", m_vaultName);
      xeTicket.SetAttribute("i", contentUuid);
      xeTicket.SetAttribute("p", permission);
      xeTicket.SetAttribute("e", expirationText);
      xeTicket.SetAttribute("s", signature);
      return Convert.ToBase64String(Encoding.UTF8.GetBytes(xeTicket.OuterXml));
    }

    /// <summary>
    /// The permission letter the vault server requires for the command.
    /// </summary>
    private string GetPermission(string command)
    {
      switch (command)
      {
        case "create":
        case "create-start":
        case "create-continue":
        case "create-complete":
        case "create-cancel":
          return "c";
        case "append":
          return "w";
        case "read":
        case "readpart":
        case "getsize":
          return "r";
        case "delete":
          return "d";
        case "list":
          return "l";
        default:
          throw new VaultProtocolException(m_vaultName, string.Format("{0} [Vault={1}] error: invalid command [{2}].", GetType().Name, m_vaultName, command));
      }
    }

    private static string AppendQuery(string url, string query)
    {
      return url + (url.IndexOf('?') >= 0 ? "&" : "?") + query;
    }

    private static string OffsetParameter(long offset)
    {
      return "&offset=" + offset.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Sends aContent from start on in requests of at most chunkSize bytes, each with the offset
    /// the vault server must already hold.
    /// </summary>
    private void SendParts(string contentUuid, string command, byte[] aContent, int start, int chunkSize)
    {
      for (; start < aContent.Length; start += chunkSize)
      {
        Post(BuildCommandUrl(false, contentUuid, command, OffsetParameter(start)), command, aContent, start, Math.Min(chunkSize, aContent.Length - start), 200);
      }
    }

    private void Post(string url, string command, byte[] aContent, int start, int count, int expectedStatus)
    {
      Send(HttpMethod.Post, url, command, aContent, start, count, expectedStatus, null);
    }

    /// <summary>
    /// Sends one request and checks the HTTP status and the ice_status header; a failure becomes a
    /// VaultProtocolException with the vault server's error message (&lt;iceVaultError&gt;).
    /// </summary>
    private void Send(HttpMethod method, string url, string command, byte[] aContent, int start, int count, int expectedStatus, Action<HttpResponseMessage> dResponseAction)
    {
      HttpResponseMessage response = null;
      try
      {
        using (var request = new HttpRequestMessage(method, url))
        {
          if (method == HttpMethod.Post)
          {
            request.Content = new ByteArrayContent(aContent ?? new byte[0], aContent == null ? 0 : start, aContent == null ? 0 : count);
            request.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
          }
          response = s_pHttpClient.SendAsync(request).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        if ((int)response.StatusCode != expectedStatus || GetHeader(response, "ice_status") != "ok")
        {
          string message, details;
          TryGetErrorDetails(response, out message, out details);
          ThrowVaultProtocolException(
            response.StatusCode == HttpStatusCode.NotFound ? VaultProtocolErrorCode.VaultProtocolUuidNotFound : VaultProtocolErrorCode.VaultProtocolOthers,
            command, string.Format("Received status code [{0}], expected [{1}]: {2}", (int)response.StatusCode, expectedStatus, message), details, null);
        }

        if (dResponseAction != null)
          dResponseAction(response);
      }
      catch (VaultProtocolException)
      {
        throw;
      }
      catch (Exception ex)
      {
        ThrowVaultProtocolException(VaultProtocolErrorCode.VaultProtocolOthers, command, "Communication with the vault server failed: " + ExceptionUtils.GetCompleteMessage(ex), "", ex);
      }
      finally
      {
        if (response != null)
          response.Dispose();
      }
    }

    private static string GetHeader(HttpResponseMessage response, string name)
    {
      IEnumerable<string> values;
      return response.Headers.TryGetValues(name, out values) ? values.FirstOrDefault() : null;
    }

    private string GetRequiredHeader(HttpResponseMessage response, string command, string name)
    {
      string value = GetHeader(response, name);
      if (value == null)
        ThrowVaultProtocolException(VaultProtocolErrorCode.VaultProtocolOthers, command, "Required response header [" + name + "] value not found.", "", null);
      return value;
    }

    /// <summary>
    /// Reads message and details of the vault server's error XML; never throws.
    /// </summary>
    private static void TryGetErrorDetails(HttpResponseMessage response, out string message, out string details)
    {
      message = "";
      details = "";
      try
      {
        XmlDocument docError = XmlUtils.LoadSafeDocument(response.Content.ReadAsStreamAsync().ConfigureAwait(false).GetAwaiter().GetResult());
        message = docError.SelectSingleNode("iceVaultError/message").InnerText;
        details = docError.SelectSingleNode("iceVaultError/details").InnerText;
      }
      catch (Exception ex)
      {
        message = "Unable to retrieve error message: " + ex.Message;
      }
    }

    private void ThrowVaultProtocolException(VaultProtocolErrorCode errorCode, string command, string message, string details, Exception innerException)
    {
      string msg = string.Format("{0} [Vault={1}] error processing [{2}] command: {3}", GetType().Name, m_vaultName, command, message);
      s_pLog.ErrorFormat("{0}", msg);
      if (innerException != null)
        s_pLog.DebugFormat(innerException, "--- Inner exception [Type={0}]: {1}", innerException.GetType().Name, innerException.Message);
      throw new VaultProtocolException(m_vaultName, (int)errorCode, msg, details, innerException);
    }
  }
}
