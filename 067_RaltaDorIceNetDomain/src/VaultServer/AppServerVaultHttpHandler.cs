/*
 * Serves vault file commands over HTTP from within the application server, passing each request
 * straight to the protocol object of the named vault in the repository. ProcessRequest first
 * answers a few special query forms (version, ping, stylesheet, fwauth), then reads command,
 * vault, id and ticket, validates them with CheckArguments and checks the ticket with
 * CheckInternalAuthorization before running the command's branch. Uploads are read fully into
 * memory through CopyStream, and downloads are streamed back through the response overload of
 * CopyStream, which flushes in chunks. Failures are mapped to 400 or 500 responses whose body is
 * an XML error document built by BuildErrorXml. The handler keeps only static fields, so one
 * instance can serve many requests.
 */
using System;
using System.IO;
using System.Xml;
using System.Web;
using System.Text.RegularExpressions;
using System.Text;
using System.Globalization;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Platform;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Domain.VaultServer
{

  /// <summary>
  /// A Vault HTTP handler that can serve protocol requests directly from an application server.
  /// This implementation cascades any vault requests directly into the repository's vault protocols
  /// and thus eliminates the need for a separate Vault Server.
  /// </summary>
  public class AppServerVaultHttpHandler : IceNetHttpHandler
  {

    /// <summary>
    /// Shared logger; most tracing below is written only at debug level.
    /// </summary>
    private static readonly RaltaDor.IceNet.Core.Runtime.ILogger log =
      LoggingUtils.GetLogger("ic.dm.vs");
    private const bool FORCE_SLOW_SPEED = true;
    /// <summary>
    /// 64 KiB (65536 bytes): the size of the copy buffer handed to every CopyStream call.
    /// </summary>
    private const int PROGRESS_BUFFER_LIMIT = 0x10000;
    /// <summary>
    /// 1 MiB (1048576 bytes) of written but unflushed output, after which the response overload of
    /// CopyStream checks the client and flushes.
    /// </summary>
    private const int FLUSH_BUFFER_LIMIT = 0x100000;
    /// <summary>
    /// The ten accepted command values; CheckArguments rejects anything else, and each value has
    /// its own branch in ProcessRequest.
    /// </summary>
    private static readonly string[] verbs = new string[]
      { "create", "create-start", "create-continue", "create-complete", "create-cancel", "append", "delete", "read", "readpart", "getsize" };



    /// <summary>
    /// Safe to reuse because the class holds no per-request instance state; everything a request
    /// needs lives in locals.
    /// </summary>
    public override bool IsReusable { get { return true; } }



    public override void ProcessRequest(HttpContext pContext)
    {
      // Logs before any check, so the raw URL, including the ticket, shows up in debug logs.
      log.DebugFormat("HTTP request: method=[{0}], url=[{1}]", pContext.Request.HttpMethod, pContext.Request.RawUrl);

      // Note: Ignore OPTIONS requests (e.g. cross-origin framework is checking related URLs)

      if (String.Equals(pContext.Request.HttpMethod, "OPTIONS", StringComparison.InvariantCultureIgnoreCase))
      {
        // Returning without writing anything leaves the default empty response, so no vault work
        // is done for OPTIONS.
        log.Debug("Skipping OPTIONS request.");
        return;
      }


      // Check for indirect URLs

      if (UrlUtils.ContainsNamelessUrlParameterValue(pContext.Request, "version"))
      {
        // Plain-text banner for a 'version' query; it is answered before any parameter or ticket
        // check.
        pContext.Response.ContentType = "text/plain";
        pContext.Response.Charset = Encoding.UTF8.WebName;
        pContext.Response.ContentEncoding = Encoding.UTF8;
        pContext.Response.Output.Write("ice.NET AppServer Vault version " +
          ReflectionUtils.AssemblyFileVersion<AppServerVaultHttpHandler>.VersionWithBuildDate + "\n");
        pContext.Response.Output.Write("This is not a regular ice.NET Vault Server.\n");
        pContext.Response.Output.Write("Copyright (c) Example Software Company. All rights reserved.\n");
        return;
      }

      if (UrlUtils.ContainsNamelessUrlParameterValue(pContext.Request, "ping"))
      {
        // Liveness answer: the ice_status header plus a one-line body, with no repository access.
        pContext.Response.StatusCode = 200;
        pContext.Response.AppendHeader("ice_status", "ok");
        pContext.Response.ContentType = "text/plain";
        pContext.Response.Charset = Encoding.UTF8.WebName;
        pContext.Response.ContentEncoding = Encoding.UTF8;
        pContext.Response.Output.Write("[OK]\n");
        return;
      }

      if (UrlUtils.ContainsNamelessUrlParameterValue(pContext.Request, "stylesheet"))
      {
        // Reads the embedded XSLT into memory with a single Read call and returns it as text/xsl.
        // The error XML built by BuildErrorXml points its xml-stylesheet instruction at
        // '?stylesheet', so this branch is what browsers fetch to render those errors.
        byte[] sss = null;
        using (Stream strm = GetType().Assembly.GetManifestResourceStream("RaltaDor.IceNet.Domain.VaultServer.Resources.BrowserStylesheet.xslt"))
        {
          sss = new byte[strm.Length];
          strm.Read(sss, 0, (int)strm.Length);
        }
        pContext.Response.ContentType = "text/xsl";
        pContext.Response.Charset = Encoding.UTF8.WebName;
        pContext.Response.ContentEncoding = Encoding.UTF8;
        pContext.Response.OutputStream.Write(sss, 0, sss.Length);
        return;
      }


      if (UrlUtils.ContainsNamelessUrlParameterValue(pContext.Request, "fwauth"))
      {
        // Fills the cookie-name placeholder in the embedded HTML page. An empty or whitespace name
        // only logs a warning and is still substituted; a null name makes string.Replace remove
        // the placeholder.
        string fwAuth = ReflectionUtils.GetTextResource(
          GetType().Assembly, "RaltaDor.IceNet.Domain.VaultServer.Resources.FwAuth.html");

        string cookieName = RaltaDor.IceNet.Sdk.Implementation.XmlConfigBase<FirewallConfig>.Settings.AuthCookieName;
        if (string.IsNullOrWhiteSpace(cookieName))
        {
          log.Warn("Firewall configuration settings error: authentication cookie name is empty.");
        }
        string html = fwAuth.Replace("${FW_AUTH_COOKIE_NAME}", cookieName);
        
        pContext.Response.ContentType = "text/html";
        pContext.Response.Charset = Encoding.UTF8.WebName;
        pContext.Response.ContentEncoding = Encoding.UTF8;
        pContext.Response.Write(html);
        return;
      }


      // Standard operation

      try
      {
        // All four values come from Request.Params, so they may arrive in the query string or in a
        // posted form.
        string cmd = pContext.Request.Params["command"];
        string vault = pContext.Request.Params["vault"];
        string vfile = pContext.Request.Params["id"];
        string ticket = pContext.Request.Params["ticket"];
        // With an authenticated user name the handler's own Repository is used. Otherwise a
        // repository is created for "Administrator", so anonymous requests rely entirely on the
        // ticket check for authorization.
        IDatabaseRepository rep =
          !string.IsNullOrEmpty(IceNetUserName) ? Repository : IceNetHttpApplication.Current.CreateRepository("Administrator");

        // Must run before the log line below, which reads ticket.Length and would fail on a null
        // ticket.
        CheckArguments(cmd, vault, vfile, ticket);

        log.DebugFormat("Processing request: command=[{0}], vault=[{1}], id=[{2}], ticket.length=[{3}]...",
          cmd, vault, vfile, ticket.Length);

        if (String.Equals(cmd, "create"))
        {
          // Every branch checks the ticket before touching the vault, so an invalid ticket ends as
          // a 400 with nothing written to the vault.
          CheckInternalAuthorization(rep, cmd, vault, vfile, ticket);
          byte[] fileContent = null;
          // The whole request body is buffered in memory before the vault is looked up, so the
          // size limit below is checked on the complete upload.
          using (MemoryStream ms = new MemoryStream())
          {
            CopyStream(pContext.Request.InputStream, ms, new byte[PROGRESS_BUFFER_LIMIT]);
            fileContent = ms.ToArray();
          }
          log.DebugFormat("--> transferSize = {0:#,0} bytes", fileContent.Length);
          IVault vaultEntity = rep.GetVaultByName(vault);
          IVaultProtocol proto = vaultEntity.GetProtocol();
          // 5 * 1024 * 1024 = 5242880 bytes. The limit applies only to CryptoVault vaults, and
          // only when the system stage is "Production" or "Training"; other stages store larger
          // content. The ApplicationException ends as a 500 general error.
          if( vaultEntity.VaultType==VaultType.CryptoVault && fileContent.Length > 5 * 1024 * 1024 )
          {
            string systemStage = PlatformConfig.Settings[rep].SystemStage;
            if( systemStage=="Production" || systemStage=="Training" )
            {
              throw new ApplicationException("Maximum content size of 5MB for database vault exceeded.");
            }
          }
          proto.CreateFileContent(vfile, fileContent);
          // A single-shot create answers 201; all other successful commands answer 200.
          pContext.Response.StatusCode = 201;
          pContext.Response.AppendHeader("ice_status", "ok");
        }
        else if (String.Equals(cmd, "create-start"))
        {
          CheckInternalAuthorization(rep, cmd, vault, vfile, ticket);
          byte[] fileContent = null;
          using (MemoryStream ms = new MemoryStream())
          {
            CopyStream(pContext.Request.InputStream, ms, new byte[PROGRESS_BUFFER_LIMIT]);
            fileContent = ms.ToArray();
          }
          log.DebugFormat("--> transferSize = {0:#,0} bytes", fileContent.Length);
          IVault vaultEntity = rep.GetVaultByName(vault);
          IVaultProtocol proto = vaultEntity.GetProtocol();
          if (vaultEntity.VaultType == VaultType.CryptoVault && fileContent.Length > 5 * 1024 * 1024)
          {
            string systemStage = PlatformConfig.Settings[rep].SystemStage;
            if (systemStage == "Production" || systemStage == "Training")
            {
              throw new ApplicationException("Maximum content size of 5MB for database vault exceeded.");
            }
          }
          // Starts a part-wise upload and stores this request's body as its first part in the same
          // call. The handler keeps no state between create-start, create-continue and
          // create-complete/cancel; each request fetches the protocol anew, so any sequencing
          // lives in the protocol.
          proto.CreateFileContentPartStart(vfile);
          proto.CreateFileContentPartContinue(vfile, "#", 0, 0, fileContent);
          pContext.Response.StatusCode = 200;
          pContext.Response.AppendHeader("ice_status", "ok");
        }
        else if (String.Equals(cmd, "create-continue"))
        {
          CheckInternalAuthorization(rep, cmd, vault, vfile, ticket);
          byte[] fileContent = null;
          using (MemoryStream ms = new MemoryStream())
          {
            CopyStream(pContext.Request.InputStream, ms, new byte[PROGRESS_BUFFER_LIMIT]);
            fileContent = ms.ToArray();
          }
          log.DebugFormat("--> transferSize = {0:#,0} bytes", fileContent.Length);
          IVault vaultEntity = rep.GetVaultByName(vault);
          IVaultProtocol proto = vaultEntity.GetProtocol();
          // Only the size of this part is checked, not the accumulated size of the upload.
          if (vaultEntity.VaultType == VaultType.CryptoVault && fileContent.Length > 5 * 1024 * 1024)
          {
            string systemStage = PlatformConfig.Settings[rep].SystemStage;
            if (systemStage == "Production" || systemStage == "Training")
            {
              throw new ApplicationException("Maximum content size of 5MB for database vault exceeded.");
            }
          }
          // Same part marker as create-start, but with -1 in both numeric positions instead of 0.
          proto.CreateFileContentPartContinue(vfile, "#", -1, -1, fileContent);
          pContext.Response.StatusCode = 200;
          pContext.Response.AppendHeader("ice_status", "ok");
        }
        else if (String.Equals(cmd, "create-complete"))
        {
          CheckInternalAuthorization(rep, cmd, vault, vfile, ticket);
          IVaultProtocol proto = rep.GetVaultByName(vault).GetProtocol();
          // Completion and cancel carry no body, so no input is read and no size check applies.
          proto.CreateFileContentPartComplete(vfile, "#", -1, -1);
          pContext.Response.StatusCode = 200;
          pContext.Response.AppendHeader("ice_status", "ok");
        }
        else if (String.Equals(cmd, "create-cancel"))
        {
          CheckInternalAuthorization(rep, cmd, vault, vfile, ticket);
          IVaultProtocol proto = rep.GetVaultByName(vault).GetProtocol();
          proto.CreateFileContentPartCancel(vfile, "#", -1);
          pContext.Response.StatusCode = 200;
          pContext.Response.AppendHeader("ice_status", "ok");
        }
        else if (String.Equals(cmd, "append"))
        {
          CheckInternalAuthorization(rep, cmd, vault, vfile, ticket);
          byte[] fileContent = null;
          using (MemoryStream ms = new MemoryStream())
          {
            CopyStream(pContext.Request.InputStream, ms, new byte[PROGRESS_BUFFER_LIMIT]);
            fileContent = ms.ToArray();
          }
          log.DebugFormat("--> transferSize = {0:#,0} bytes", fileContent.Length);
          IVault vaultEntity = rep.GetVaultByName(vault);
          IVaultProtocol proto = vaultEntity.GetProtocol();
          // Unlike the create branches, the stored size is added to the new bytes. Example:
          // 4,000,000 stored plus 1,500,000 appended gives 5,500,000 > 5,242,880, which is
          // rejected in Production or Training.
          long size = proto.GetFileContentSize(vfile);
          if (vaultEntity.VaultType == VaultType.CryptoVault && size + fileContent.Length > 5 * 1024 * 1024)
          {
            string systemStage = PlatformConfig.Settings[rep].SystemStage;
            if (systemStage == "Production" || systemStage == "Training")
            {
              throw new ApplicationException("Maximum content size of 5MB for database vault exceeded.");
            }
          }
          proto.AppendFileContent(vfile, fileContent);
          pContext.Response.StatusCode = 200;
          pContext.Response.AppendHeader("ice_status", "ok");
        }
        else if (String.Equals(cmd, "delete"))
        {
          CheckInternalAuthorization(rep, cmd, vault, vfile, ticket);
          IVaultProtocol proto = rep.GetVaultByName(vault).GetProtocol();
          proto.DeleteFileContent(vfile);
          pContext.Response.StatusCode = 200;
          pContext.Response.AppendHeader("ice_status", "ok");
        }
        else if (String.Equals(cmd, "read"))
        {
          CheckInternalAuthorization(rep, cmd, vault, vfile, ticket);

          // Defaults apply per parameter: when mime, file or disp is absent, octet-stream, the
          // vault id and "attachment" are used.
          string mimeType = pContext.Request.Params["mime"] ?? "application/octet-stream";
          string fileName = pContext.Request.Params["file"] ?? vfile;
          string disposition = pContext.Request.Params["disp"] ?? "attachment";

          // The helper returns application/octet-stream for any input, so the 'mime' value never
          // reaches the response.
          mimeType = SuppressXssCodeSent(mimeType);

          IVaultProtocol proto = rep.GetVaultByName(vault).GetProtocol();
          byte[] fileContent = null;
          // The whole file is loaded into memory before any header is written, so ice_size and
          // Content-Length both equal the full length.
          proto.RetrieveFileContent(vfile, out fileContent);

          using (MemoryStream ms = new MemoryStream(fileContent))
          {
            log.DebugFormat("--> transferSize = {0:#,0} bytes", fileContent.Length);

            pContext.Response.StatusCode = 200;
            pContext.Response.AppendHeader("ice_status", "ok");
            pContext.Response.AppendHeader("ice_size", fileContent.Length.ToString(CultureInfo.InvariantCulture));
            // nosniff, together with the fixed content type, stops browsers from guessing a
            // content type for the returned bytes.
            pContext.Response.AppendHeader("X-Content-Type-Options", "nosniff");
            pContext.Response.AppendHeader("Content-Disposition", HttpUtils.GetContentDispositionHeaderValue(disposition, fileName));
            pContext.Response.AppendHeader("Content-Length", fileContent.Length.ToString(CultureInfo.InvariantCulture));
            pContext.Response.ContentType = mimeType;

            // Streams to the response with periodic flushes; a disconnected client ends the
            // response early (see CopyStream).
            CopyStream(ms, pContext.Response, new byte[PROGRESS_BUFFER_LIMIT]);
          }
        }
        else if (String.Equals(cmd, "readpart"))
        {
          CheckInternalAuthorization(rep, cmd, vault, vfile, ticket);

          // Missing or non-numeric offset/size values throw from long.Parse, which is not a
          // ParameterException, so they end as a 500 general error rather than a 400.
          long offset = long.Parse(pContext.Request.Params["offset"], CultureInfo.InvariantCulture);
          long size = long.Parse(pContext.Request.Params["size"], CultureInfo.InvariantCulture);

          IVaultProtocol proto = rep.GetVaultByName(vault).GetProtocol();
          // The whole-file size is fetched separately because ice_size reports it, while
          // Content-Length reports only the returned part. Example: a 200000-byte file read at
          // offset 0 with size 65536 gives ice_size 200000 and, if the protocol returns all 65536
          // bytes, Content-Length 65536.
          long wholeSize = proto.GetFileContentSize(vfile);
          byte[] fileContent = null;
          // The requested size is narrowed to int for the protocol call.
          proto.RetrieveFileContentPart(vfile, offset, (int)size, out fileContent);

          using (MemoryStream ms = new MemoryStream(fileContent))
          {
            log.DebugFormat("--> transferSize = {0:#,0} bytes", fileContent.Length);

            pContext.Response.StatusCode = 200;
            pContext.Response.AppendHeader("ice_status", "ok");
            pContext.Response.AppendHeader("ice_size", wholeSize.ToString(CultureInfo.InvariantCulture));
            pContext.Response.AppendHeader("X-Content-Type-Options", "nosniff");
            pContext.Response.AppendHeader("Content-Length", fileContent.Length.ToString(CultureInfo.InvariantCulture));
            pContext.Response.ContentType = "application/octet-stream";
            CopyStream(ms, pContext.Response, new byte[PROGRESS_BUFFER_LIMIT]);
          }
        }
        else if (String.Equals(cmd, "getsize"))
        {
          CheckInternalAuthorization(rep, cmd, vault, vfile, ticket);

          IVaultProtocol proto = rep.GetVaultByName(vault).GetProtocol();
          // The size goes out twice: in the ice_size header and as a small XML body.
          long size = proto.GetFileContentSize(vfile);

          pContext.Response.StatusCode = 200;
          pContext.Response.AppendHeader("ice_status", "ok");
          pContext.Response.AppendHeader("ice_size", size.ToString(CultureInfo.InvariantCulture));
          byte[] fileContent = BuildSizeXml(size);
          pContext.Response.ContentType = "text/xml";
          pContext.Response.Charset = Encoding.UTF8.WebName;
          pContext.Response.ContentEncoding = Encoding.UTF8;
          pContext.Response.OutputStream.Write(fileContent, 0, fileContent.Length);
        }
      }
      catch (ParameterException pex)
      {
        // Parameter and authorization failures are reported as 400, anything else as 500; each
        // goes through ReportErrorToClient, which replaces headers set earlier in the request.
        ReportErrorToClient(pContext, 400, String.Format("Vault Service parameter error: {0}", pex.Message), pex);
      }
      catch (VaultAuthorizationException ax)
      {
        ReportErrorToClient(pContext, 400, String.Format("Vault Service authorization error: {0}", ax.Message), ax);
      }
      catch (System.Threading.ThreadAbortException tae)
      {
        // Raised by HttpResponse.End when CopyStream finds the client gone. Only a debug line is
        // logged and no error body is written; the runtime rethrows this exception after the catch
        // block.
        log.Debug("ThreadAbortException: " + tae.Message, tae);
      }
      catch (Exception ex)
      {
        ReportErrorToClient(pContext, 500, String.Format("Vault Service general error: {0}", ex.Message), ex);
      }
    }



    /// <summary>
    /// Checks are made in parameter order and the first failure wins. The offending value is echoed
    /// into the message, which the client then receives in the 400 error XML.
    /// </summary>
    private void CheckArguments(string command, string vault, string vfile, string ticket)
    {
      if (command == null)
      {
        throw new ParameterException("Missing URL parameter 'command'.", "command");
      }
      // Ordinal, case-sensitive match, so "Read" is rejected.
      if (Array.Exists(verbs, cmd => cmd == command) == false)
      {
        throw new ParameterException(String.Format("Invalid URL parameter 'command' value [{0}].", command), "command");
      }

      if (vault == null)
      {
        throw new ParameterException("Missing URL parameter 'vault'.", "vault");
      }
      // 1 to 128 characters of letters, digits, dot and underscore. The regex alone would accept
      // an empty string; the length check rejects it.
      if (vault.Length < 1 || vault.Length > 128 || !Regex.IsMatch(vault, "^[0-9a-zA-Z\\._]*$"))
      {
        throw new ParameterException(String.Format("Invalid URL parameter 'vault' value [{0}].", vault), "vault");
      }

      if (vfile == null)
      {
        throw new ParameterException("Missing URL parameter 'id'.", "id");
      }
      // 20 to 64 characters of letters, digits, hyphen and underscore; a 19-character id is
      // rejected before any vault access.
      if (vfile.Length < 20 || vfile.Length > 64 || !Regex.IsMatch(vfile, "^[0-9a-zA-Z\\-_]*$"))
      {
        throw new ParameterException(String.Format("Invalid URL parameter 'id' value [{0}].", vfile), "id");
      }

      if (ticket == null)
      {
        throw new ParameterException("Missing URL parameter 'ticket'.", "ticket");
      }
      // Only a minimum length of 20 is enforced here; the content of the ticket is judged by
      // CheckInternalAuthorization.
      if (ticket.Length < 20)
      {
        throw new ParameterException(String.Format("Invalid URL parameter 'ticket' value [{0}].", ticket), "ticket");
      }
    }

    /// <summary>
    /// Turns every failure of the ticket check into a VaultAuthorizationException so that
    /// ProcessRequest answers 400 instead of 500. Service and application errors keep their
    /// message. Any other exception is logged and wrapped as a "technical reason" failure.
    /// </summary>
    private void CheckInternalAuthorization(IDatabaseRepository rep, string command, string vault, string vfile, string ticket)
    {
      try
      {
        try
        {
          // The ticket is checked against a scope built from the vault name and a key built from
          // the command plus the file id (as AppServerVaultUrlBuilder issues it), so a ticket only
          // covers one command on one id.
          ServiceAuthorizationToken.CheckAuthorization(rep, ticket, "", "appsvault-" + vault, command + "-" + vfile);
        }
        catch (ApplicationException ax1)
        {
          // Both ApplicationException and IceNetServiceException keep only their message; the
          // inner exception is dropped.
          throw new VaultAuthorizationException(ax1.Message);
        }
        catch (IceNetServiceException sx)
        {
          throw new VaultAuthorizationException(sx.Message);
        }
      }
      catch (VaultAuthorizationException)
      {
        // Rethrown as is so the outer catch-all does not wrap the conversions made just above.
        throw;
      }
      catch (Exception ix)
      {
        log.Debug("Authorization check failed for technical reason: " + ix.Message, ix);
        throw new VaultAuthorizationException("Authorization check failed for technical reason: " + ix.Message, ix);
      }
    }



    /// <summary>
    /// Copies until Read returns 0, writing only the count actually read, since a read may return
    /// fewer bytes than the buffer holds. Used to pull request bodies into memory, with no size cap
    /// of its own.
    /// </summary>
    internal void CopyStream(Stream input, Stream output, byte[] buffer)
    {
      if (buffer == null)
      {
        throw new ArgumentNullException("buffer");
      }
      if (input == null)
      {
        throw new ArgumentNullException("input");
      }
      if (output == null)
      {
        throw new ArgumentNullException("output");
      }
      if (buffer.Length == 0)
      {
        throw new ArgumentException("Buffer has length of 0");
      }

      DateTime start = DateTime.UtcNow;
      long totalByteCount = 0;
      int bytes;
      while ((bytes = input.Read(buffer, 0, buffer.Length)) > 0)
      {
        output.Write(buffer, 0, bytes);
        totalByteCount += bytes;
      }
      LogTransferSpeed(start, totalByteCount);
    }



    /// <summary>
    /// Writes to the response stream and flushes after each 1 MiB of unflushed output. With a 64
    /// KiB buffer that is every 16 full reads. Output below the limit stays buffered until the
    /// response ends.
    /// </summary>
    internal void CopyStream(Stream input, HttpResponse response, byte[] buffer)
    {
      if (buffer == null)
      {
        throw new ArgumentNullException("buffer");
      }
      if (input == null)
      {
        throw new ArgumentNullException("input");
      }
      if (response == null)
      {
        throw new ArgumentNullException("response");
      }
      if (buffer.Length == 0)
      {
        throw new ArgumentException("Buffer must have a length greater than 0.", "buffer");
      }


      DateTime start = DateTime.UtcNow;

      int limit = FLUSH_BUFFER_LIMIT;
      long totalByteCount = 0;
      int unflushed = 0;
      int bytes;
      while ((bytes = input.Read(buffer, 0, buffer.Length)) > 0)
      {
        response.OutputStream.Write(buffer, 0, bytes);
        totalByteCount += bytes;

        unflushed += bytes;
        if (unflushed >= limit)
        {
          // The client check happens only at flush points. If the client has left, End stops the
          // request (raising ThreadAbortException) and the transfer speed is not logged.
          if (response.IsClientConnected == false)
          {
            response.End();
            return;
          }
          response.Flush();
          unflushed = 0;
        }
      }
      LogTransferSpeed(start, totalByteCount);
    }

    /// <summary>
    /// Reports throughput only when debug logging is on. Example: 10485760 bytes in 2 s gives
    /// 5242880 bytes/s, divided by 1048576 equals 5 MB/s.
    /// </summary>
    private void LogTransferSpeed(DateTime start, long totalByteCount)
    {
      if (log.IsDebugEnabled)
      {
        double secs = (DateTime.UtcNow - start).TotalSeconds;
        // Guards against dividing by zero when the elapsed time rounds to nothing.
        if (secs > 0)
        {
          double speedInMbPerSecond = (totalByteCount / secs) / 1048576.0;
          log.DebugFormat("--> transferred {0:#,0} bytes in {1:0.###} s: {2:0.###} MB/s.", totalByteCount, secs, speedInMbPerSecond);
        }
        else
        {
          log.DebugFormat("--> transferred {0:#,0} bytes in not measurable time.", totalByteCount);
        }
      }
    }



    private void ReportErrorToClient(HttpContext pContext, int statusCode, string message)
    {
      ReportErrorToClient(pContext, statusCode, message, null);
    }

    /// <summary>
    /// The exception, with its stack trace, goes into the log only when debug is enabled; otherwise
    /// only the message is logged at error level.
    /// </summary>
    private void ReportErrorToClient(HttpContext pContext, int statusCode, string message, Exception x)
    {
      if (x != null && log.IsDebugEnabled)
      {
        log.Error(message, x);
      }
      else
      {
        log.Error(message);
      }
      RawReportErrorToClient(pContext, statusCode, message, x);
    }

    private void RawReportErrorToClient(HttpContext pContext, int statusCode, string message)
    {
      RawReportErrorToClient(pContext, statusCode, message, null);
    }

    private void RawReportErrorToClient(HttpContext pContext, int statusCode, string message, Exception x)
    {
      byte[] buffer = BuildErrorXml(message, x);

      // Clears headers already appended by a branch (such as ice_status or Content-Length) so that
      // the error does not carry success headers.
      pContext.Response.ClearHeaders();
      // Asks IIS not to replace this XML body with its own custom error page for 400 or 500 status
      // codes.
      pContext.Response.TrySkipIisCustomErrors = true;
      pContext.Response.StatusCode = statusCode;
      pContext.Response.ContentType = "text/xml";
      pContext.Response.Charset = Encoding.UTF8.WebName;
      pContext.Response.ContentEncoding = Encoding.UTF8;
      pContext.Response.OutputStream.Write(buffer, 0, buffer.Length);
    }



    private byte[] BuildErrorXml(string message)
    {
      return BuildErrorXml(message, null);
    }

    /// <summary>
    /// Builds an indented UTF-8 document with a root 'iceVaultError' holding 'message', 'details'
    /// and a trailing comment from WritePad. It refers back to this handler's '?stylesheet' URL for
    /// browser display.
    /// </summary>
    private byte[] BuildErrorXml(string message, Exception x)
    {
      byte[] buffer;
      using (MemoryStream ms = new MemoryStream())
      {
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Encoding = Encoding.UTF8;
        settings.CloseOutput = true;
        settings.OmitXmlDeclaration = false;
        settings.Indent = true;

        using (XmlWriter xw = XmlWriter.Create(ms, settings))
        {
          xw.WriteStartDocument();
          xw.WriteProcessingInstruction("xml-stylesheet", "href=\"?stylesheet\" type=\"text/xsl\"");

          xw.WriteStartElement("iceVaultError");
          xw.WriteStartElement("message");
          xw.WriteString(message);
          xw.WriteEndElement();

          xw.WriteStartElement("details");
          bool reportDetails = false;
          // If the configuration cannot be read, details stay off. With details on but no
          // exception, the 'details' element is left empty.
          try { reportDetails = RaltaDor.IceNet.Sdk.Implementation.XmlConfigBase<RaltaDor.IceNet.Web.WebConfig>.Settings.Runtime.ErrorDetails; }
          catch (RaltaDor.IceNet.Core.Runtime.ConfigurationException) { }
          if (reportDetails)
          {
            if (x != null)
            {
              xw.WriteString(ExceptionUtils.BuildCompleteStackTrace(x));
            }
          }
          else
          {
            xw.WriteString("=== Error details disabled by configuration. ===");
          }
          xw.WriteEndElement();

          WritePad(xw);
          xw.WriteEndElement();
          xw.WriteEndDocument();
        }

        buffer = ms.ToArray();
      }
      return buffer;
    }

    /// <summary>
    /// Inserts the text of an embedded resource as an XML comment inside the error root element.
    /// </summary>
    private void WritePad(XmlWriter xw)
    {
      xw.WriteComment(
        ReflectionUtils.GetTextResource(
          typeof(AppServerVaultHttpHandler).Assembly,
          "RaltaDor.IceNet.Domain.VaultServer.Resources.PadErrorResponse.txt")
      );
    }

    /// <summary>
    /// Example: a size of 12345 gives an XML declaration followed by
    /// &lt;size&gt;12345&lt;/size&gt;, formatted with the invariant culture.
    /// </summary>
    private byte[] BuildSizeXml(long size)
    {
      byte[] buffer;
      using (MemoryStream ms = new MemoryStream())
      {
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Encoding = Encoding.UTF8;
        settings.CloseOutput = true;
        settings.OmitXmlDeclaration = false;
        settings.Indent = true;

        using (XmlWriter xw = XmlWriter.Create(ms, settings))
        {
          xw.WriteStartDocument();

          xw.WriteStartElement("size");
          xw.WriteString(size.ToString(CultureInfo.InvariantCulture));
          xw.WriteEndElement();

          xw.WriteEndDocument();
        }

        buffer = ms.ToArray();
      }
      return buffer;
    }



    #region Helper methods
    /// <summary>
    /// Ignores its argument and returns application/octet-stream for any input.
    /// </summary>
    private string SuppressXssCodeSent(string pMime)
    {
      return "application/octet-stream";
    }
    #endregion

  }

}
