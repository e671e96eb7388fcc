using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.VaultServer
{
  /// <summary>
  /// Keeps file contents on an FTP server, logged in with user name and password: below the
  /// directory UrlBaseDirectory of BaseUrl, in the layout of the vault server
  /// (&lt;uuid[0..2]&gt;/&lt;uuid[0..4]&gt;/&lt;uuid&gt;). Multipart uploads collect their parts in
  /// &lt;uuid&gt;.crt, which completion renames.
  /// </summary>
  public class FtpFileProtocol : IVaultProtocol
  {
    private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.vs");

    private readonly string m_baseUrl;
    private readonly string m_user;
    private readonly string m_password;
    private readonly string m_rootUrl;

    public FtpFileProtocol(string baseUrl, string user, string password, string urlBaseDirectory)
    {
      ExceptionUtils.CheckParamNotNull("baseUrl", baseUrl, true);

      m_baseUrl = baseUrl;
      m_user = user;
      m_password = password;
      // m_rootUrl never ends in '/', because each path adds its own. For example, a base ending in
      // '/' with directory "/vault/" gives the base plus "/vault". A directory made only of
      // slashes adds nothing. m_baseUrl stays as given and appears only in log and error messages.
      m_rootUrl = baseUrl.TrimEnd('/');
      if (!string.IsNullOrEmpty(urlBaseDirectory) && urlBaseDirectory.Trim('/').Length > 0)
        m_rootUrl += "/" + urlBaseDirectory.Trim('/');
    }

    // === IVaultProtocol Implementation =================================

    public bool TestConnection(out string message)
    {
      message = string.Empty;
      try
      {
        // Any failure, such as a rejected login or a missing root directory, returns false with a
        // message instead of throwing.
        using (CreateRequest(m_rootUrl + "/", WebRequestMethods.Ftp.ListDirectory).GetResponse())
        {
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

      s_pLog.DebugFormat("FtpFileProtocol.CreateFileContent: [URL={0}] [UUID={1}] Size=[{2}]", m_baseUrl, contentUuid, aContent.Length);

      Execute("CreateFileContent", contentUuid, delegate
      {
        EnsureDirectories(contentUuid);
        Upload(GetContentUrl(contentUuid), WebRequestMethods.Ftp.UploadFile, aContent);
      });
    }

    public long PartSizeMin
    {
      // No lower or upper limit applies to part sizes, because each part is appended as it
      // arrives.
      get { return 0; }
    }

    public long PartSizeMax
    {
      get { return long.MaxValue; }
    }

    /// <summary>
    /// The parts go to one temporary file per content, so the content uuid serves as correlation
    /// id.
    /// </summary>
    public string CreateFileContentPartStart(string contentUuid)
    {
      ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid, true);

      s_pLog.DebugFormat("FtpFileProtocol.CreateFileContentPartStart: [URL={0}] [UUID={1}]", m_baseUrl, contentUuid);

      Execute("CreateFileContentPartStart", contentUuid, delegate
      {
        EnsureDirectories(contentUuid);
        // Uploading an empty array creates the .crt file, or empties one left by an earlier
        // attempt, so appends always start from zero bytes.
        Upload(GetContentUrl(contentUuid) + ".crt", WebRequestMethods.Ftp.UploadFile, new byte[0]);
      });
      return contentUuid;
    }

    /// <summary>
    /// With an offset given (not -1), the temporary file must hold exactly that many bytes.
    /// </summary>
    public void CreateFileContentPartContinue(string contentUuid, string correlationId, int sequenceNumber, long offset, byte[] aContentPart)
    {
      ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid, true);
      ExceptionUtils.CheckParamNotNull("aContentPart", aContentPart);

      s_pLog.DebugFormat("FtpFileProtocol.CreateFileContentPartContinue: [URL={0}] [UUID={1}] [CID={2}] [SNR={3}] Size=[{4}]", m_baseUrl, contentUuid, correlationId, sequenceNumber, aContentPart.Length);

      Execute("CreateFileContentPartContinue", contentUuid, delegate
      {
        string tempUrl = GetContentUrl(contentUuid) + ".crt";
        // The stored length is checked before appending, so a part sent twice or skipped fails
        // here instead of corrupting the file. For example, after two parts of 1000 bytes the next
        // offset must be 2000.
        CheckOffset(tempUrl, contentUuid, offset);
        Upload(tempUrl, WebRequestMethods.Ftp.AppendFile, aContentPart);
      });
    }

    public void CreateFileContentPartComplete(string contentUuid, string correlationId, int sequenceCount, long offset = -1)
    {
      ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid, true);

      s_pLog.DebugFormat("FtpFileProtocol.CreateFileContentPartComplete: [URL={0}] [UUID={1}] [CID={2}] [SCNT={3}]", m_baseUrl, contentUuid, correlationId, sequenceCount);

      Execute("CreateFileContentPartComplete", contentUuid, delegate
      {
        string tempUrl = GetContentUrl(contentUuid) + ".crt";
        // With the final offset given, the file must hold the whole upload before it is renamed.
        // The default -1 skips this check.
        CheckOffset(tempUrl, contentUuid, offset);
        FtpWebRequest request = CreateRequest(tempUrl, WebRequestMethods.Ftp.Rename);
        // The new name carries no path, so the finished content stays in the directory of the .crt
        // file, at the URL GetContentUrl builds.
        request.RenameTo = contentUuid;
        using (request.GetResponse())
        {
        }
      });
    }

    public void CreateFileContentPartCancel(string contentUuid, string correlationId, int sequenceCount)
    {
      ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid, true);

      s_pLog.DebugFormat("FtpFileProtocol.CreateFileContentPartCancel: [URL={0}] [UUID={1}] [CID={2}] [SCNT={3}]", m_baseUrl, contentUuid, correlationId, sequenceCount);

      Execute("CreateFileContentPartCancel", contentUuid, delegate
      {
        try
        {
          using (CreateRequest(GetContentUrl(contentUuid) + ".crt", WebRequestMethods.Ftp.DeleteFile).GetResponse())
          {
          }
        }
        catch (WebException ex) when (IsFileUnavailable(ex))
        {
          // Nothing was started: nothing to cancel.
        }
      });
    }

    public bool IsAppendSupported
    {
      get { return true; }
    }

    public void AppendFileContent(string contentUuid, byte[] aContent)
    {
      ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid, true);
      ExceptionUtils.CheckParamNotNull("aContent", aContent);

      s_pLog.DebugFormat("FtpFileProtocol.AppendFileContent: [URL={0}] [UUID={1}] Size=[{2}]", m_baseUrl, contentUuid, aContent.Length);

      Execute("AppendFileContent", contentUuid, delegate
      {
        // APPE would create a missing file: the content must exist already.
        GetSize(GetContentUrl(contentUuid));
        Upload(GetContentUrl(contentUuid), WebRequestMethods.Ftp.AppendFile, aContent);
      });
    }

    public void DeleteFileContent(string contentUuid)
    {
      ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid, true);

      s_pLog.DebugFormat("FtpFileProtocol.DeleteFileContent: [URL={0}] [UUID={1}]", m_baseUrl, contentUuid);

      Execute("DeleteFileContent", contentUuid, delegate
      {
        using (CreateRequest(GetContentUrl(contentUuid), WebRequestMethods.Ftp.DeleteFile).GetResponse())
        {
        }
      });
    }

    public long RetrieveFileContent(string contentUuid, out byte[] aContent)
    {
      ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid, true);

      s_pLog.DebugFormat("FtpFileProtocol.RetrieveFileContent: [URL={0}] [UUID={1}]", m_baseUrl, contentUuid);

      byte[] aResult = null;
      Execute("RetrieveFileContent", contentUuid, delegate
      {
        aResult = Download(GetContentUrl(contentUuid), 0, -1);
      });
      aContent = aResult;
      // Download with size -1 reads the whole file, so the returned length is the full content
      // size.
      return aContent.Length;
    }

    /// <summary>
    /// Returns the size of the whole content, not the length of the part.
    /// </summary>
    public long RetrieveFileContentPart(string contentUuid, long offset, int size, out byte[] aContent)
    {
      ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid, true);

      s_pLog.DebugFormat("FtpFileProtocol.RetrieveFileContentPart: [URL={0}] [UUID={1}] Offset=[{2}] Size=[{3}]", m_baseUrl, contentUuid, offset, size);

      byte[] aResult = null;
      long contentSize = -1;
      Execute("RetrieveFileContentPart", contentUuid, delegate
      {
        contentSize = GetSize(GetContentUrl(contentUuid));
        // An offset at or past the end returns an empty array without a download. For example, a
        // 10-byte content read at offset 10 gives no bytes and returns 10.
        aResult = offset < contentSize ? Download(GetContentUrl(contentUuid), offset, size) : new byte[0];
      });
      aContent = aResult;
      return contentSize;
    }

    public long GetFileContentSize(string contentUuid)
    {
      ExceptionUtils.CheckParamNotNull("contentUuid", contentUuid, true);

      s_pLog.DebugFormat("FtpFileProtocol.GetFileContentSize: [URL={0}] [UUID={1}]", m_baseUrl, contentUuid);

      long size = -1;
      Execute("GetFileContentSize", contentUuid, delegate
      {
        size = GetSize(GetContentUrl(contentUuid));
      });
      return size;
    }

    public List<FileContentListItem> ListFileContents(string continuationToken, int maxResults, out bool isContinued, out string nextContinuationToken)
    {
      throw new VaultProtocolException(string.Format("FtpFileProtocol [URL={0}] error: listing file contents is not supported.", m_baseUrl));
    }

    // === Private methods ===============================================

    private string GetContentUrl(string contentUuid)
    {
      // Precondition: contentUuid has at least four characters. For example, uuid "1a2b3c" maps to
      // root/1a/1a2b/1a2b3c.
      return m_rootUrl + "/" + contentUuid.Substring(0, 2) + "/" + contentUuid.Substring(0, 4) + "/" + contentUuid;
    }

    private FtpWebRequest CreateRequest(string url, string method)
    {
      var request = (FtpWebRequest)WebRequest.Create(url);
      request.Method = method;
      // Binary mode transfers the bytes unchanged. ASCII mode could rewrite line endings.
      request.UseBinary = true;
      if (!string.IsNullOrEmpty(m_user))
        request.Credentials = new NetworkCredential(m_user, m_password);
      return request;
    }

    /// <summary>
    /// Creates both directory levels of the content; a directory that exists already is fine.
    /// </summary>
    private void EnsureDirectories(string contentUuid)
    {
      // The outer level comes first because a nested directory cannot be made while its parent
      // does not exist.
      foreach (string directoryUrl in new string[] { m_rootUrl + "/" + contentUuid.Substring(0, 2), m_rootUrl + "/" + contentUuid.Substring(0, 2) + "/" + contentUuid.Substring(0, 4) })
      {
        try
        {
          using (CreateRequest(directoryUrl, WebRequestMethods.Ftp.MakeDirectory).GetResponse())
          {
          }
        }
        catch (WebException ex) when (IsFileUnavailable(ex))
        {
          // Exists already.
        }
      }
    }

    private void Upload(string url, string method, byte[] aContent)
    {
      FtpWebRequest request = CreateRequest(url, method);
      request.ContentLength = aContent.Length;
      using (Stream requestStream = request.GetRequestStream())
      {
        requestStream.Write(aContent, 0, aContent.Length);
      }
      // The reply is read only after the data stream is closed, so a failed transfer surfaces here
      // as a WebException.
      using (request.GetResponse())
      {
      }
    }

    /// <summary>
    /// Reads size bytes from offset on (size below 0: to the end).
    /// </summary>
    private byte[] Download(string url, long offset, int size)
    {
      FtpWebRequest request = CreateRequest(url, WebRequestMethods.Ftp.DownloadFile);
      request.ContentOffset = offset;
      var output = new MemoryStream();
      // ContentOffset makes the server start sending at that byte, so the returned array begins at
      // offset, not at the start of the file.
      var response = (FtpWebResponse)request.GetResponse();
      try
      {
        Stream responseStream = response.GetResponseStream();
        byte[] buffer = new byte[65536];
        int read;
        // The loop stops once size bytes are collected or the stream ends, and each read asks only
        // for the bytes still missing. For example, size 100000 reads up to 65536 bytes, then up
        // to 34464. A file shorter than size returns fewer bytes.
        while ((size < 0 || output.Length < size) &&
          (read = responseStream.Read(buffer, 0, size < 0 ? buffer.Length : (int)Math.Min(buffer.Length, size - output.Length))) > 0)
        {
          output.Write(buffer, 0, read);
        }
      }
      finally
      {
        // A part read ends before the file does: drop the transfer instead of reading the rest.
        if (size < 0)
          response.Close();
        else
          request.Abort();
      }
      return output.ToArray();
    }

    private long GetSize(string url)
    {
      using (var response = (FtpWebResponse)CreateRequest(url, WebRequestMethods.Ftp.GetFileSize).GetResponse())
      {
        return response.ContentLength;
      }
    }

    private void CheckOffset(string url, string contentUuid, long offset)
    {
      if (offset >= 0)
      {
        long storedSize = GetSize(url);
        if (storedSize != offset)
          throw new VaultProtocolException(string.Format("FtpFileProtocol [URL={0}] error: partial file content [UUID={1}] stored size [{2}] does not match expected offset [{3}].", m_baseUrl, contentUuid, storedSize, offset));
      }
    }

    private static bool IsFileUnavailable(WebException ex)
    {
      var response = ex.Response as FtpWebResponse;
      // 550 is the FTP reply for a file or directory that is unavailable.
      return response != null && response.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable;
    }

    /// <summary>
    /// Runs one FTP operation; failures leave as VaultProtocolException, a missing file with the
    /// error code for content not found.
    /// </summary>
    private void Execute(string operation, string contentUuid, Action dOperation)
    {
      try
      {
        dOperation();
      }
      catch (VaultProtocolException)
      {
        // A VaultProtocolException, such as an offset mismatch, passes on unchanged. It keeps its
        // own error code and is not logged a second time.
        throw;
      }
      catch (Exception ex)
      {
        // Only an FTP 550 reply maps to not found. Every other failure becomes
        // VaultProtocolOthers, including the exception GetContentUrl throws for a uuid under four
        // characters.
        var errorCode = ex is WebException && IsFileUnavailable((WebException)ex) ? VaultProtocolErrorCode.VaultProtocolUuidNotFound : VaultProtocolErrorCode.VaultProtocolOthers;
        string msg = string.Format("FtpFileProtocol [URL={0}] error processing [{1}] operation on file content [UUID={2}]: {3}", m_baseUrl, operation, contentUuid, ex.Message);
        s_pLog.ErrorFormat("{0}", msg);
        throw new VaultProtocolException("N/N", (int)errorCode, msg, "", ex);
      }
    }
  }
}
