/*
 * Supplies the shared base for the vault commands: the common command-line options, the step from
 * options to the command-specific Execute, URL building with a signed ticket, and the request and
 * error handling every command uses. BuildUrl maps the command to a one-letter permission.
 * CreateTicket signs vault name, id, permission and expiration with the RSA private key from
 * RsaKeyFile and wraps them in a base64 XML ticket. ProcessRequest sends the request and turns a
 * wrong status code, a non-ok ice_status header or a WebException into a VaultProtocolException,
 * using the server's XML error text where it can be read. Otherwise it hands the open response to
 * the caller's callback.
 */
#region Namespaces

using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Xml;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

#endregion

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool
{
  // partial class of ice.NET vault administration tool, actually helper classes
  partial class Program
  {
    // argument helper classes
    public class VaultServiceCommandLineArguments
    {
      [Argument(ArgumentType.NoValue, LongName = "help", ShortName = "h")]
      public bool Help;

      [Argument(ArgumentType.NoValue, LongName = "debug", ShortName = "dbg")]
      public bool Debug;

      [Argument(ArgumentType.Value, LongName = "vaultname", ShortName = "v")]
      public string VaultName = "";

      [Argument(ArgumentType.Value, LongName = "vaulturl", ShortName = "url")]
      public string VaultUrl = "";

      /// <summary>
      /// Path of the private key text; Execute reads it once, and it is read again each time a
      /// ticket is signed.
      /// </summary>
      [Argument(ArgumentType.Value, LongName = "rsakeyfile", ShortName = "key", HelpText = "Private RSA application server key")]
      public string RsaKeyFile = "";

      [Argument(ArgumentType.NoValue, LongName = "contentuuid", ShortName = "uuid")]
      public string ContentUuid = "";

      /// <summary>
      /// When set, it is sent as the key URL parameter and switches ticket signing to SHA-1.
      /// </summary>
      [Argument(ArgumentType.NoValue, LongName = "cryptokey", ShortName = "ck")]
      public string CryptoKey = "";

      /// <summary>
      /// In KB; Execute multiplies by 1024, so the default 512 gives slices of 524,288 bytes.
      /// </summary>
      [Argument(ArgumentType.NoValue, LongName = "maxrequestsize", ShortName = "mrs", HelpText = "Maximum request size in KB")]
      public int MaxRequestSize = 512;
    }


    /// <summary>
    /// Subclasses implement the two-parameter Execute; the parameterless Execute wraps it with key
    /// loading and error reporting.
    /// </summary>
    public abstract class VaultServiceCommand<TArguments> : CommandBase<TArguments> where TArguments : VaultServiceCommandLineArguments, new()
    {
      public abstract void Execute(
        string      privateKeyXml,
        int         maxRequestSize);


      public VaultServiceCommand(string[] args) : base(args) { }

      /// <summary>
      /// Returns 0 on success and 1 on any exception; a missing or unreadable key file also fails
      /// here, before the command runs.
      /// </summary>
      public override int Execute()
      {
        try
        {
          string privateKeyXml = File.ReadAllText(Arguments.RsaKeyFile);
          int maxRequestSize = Arguments.MaxRequestSize * 1024;

          Execute(privateKeyXml, maxRequestSize);
          return 0;
        }
        catch (VaultProtocolException exception)
        {
          // invalid Vault operation - invalid arguments or Vault internal inconsistencies
          Console.WriteLine("VaultProtocolException: " + exception.Message);
          // When ProcessRequest raised the exception, Details holds the server's parsed details,
          // or an empty string if they could not be parsed.
          Console.WriteLine("Details: " + exception.Details);
        }
        catch (Exception exception)
        {
          // unexpected errors
          Console.WriteLine(exception);
        }

        // Failures are printed above and return 1, so callers can tell success from
        // failure by exit code.
        return 1;
      }

      /// <summary>
      /// Rejects names outside VaultProtocolCommands.AllCommands, and also readpart, which needs
      /// the offset overload. The permission letter defaults to r, so read, getsize and any other
      /// listed command not named in the switch get read permission. For example, append yields
      /// command=append in the URL and permission w in the signed ticket.
      /// </summary>
      protected string BuildUrl(
        string contentUuid,
        string command,
        DateTime expiration)
      {
        // filter command except e.g. readpart
        if ((Array.IndexOf(VaultProtocolCommands.AllCommands, command) < 0) || (command == "readpart"))
          throw new ArgumentException("Wrong value for argument [command].", "command");

        string cmdForTicket = "r";
        switch (command)
        {
          case "create":
            cmdForTicket = "c";
            break;
          case "append":
            cmdForTicket = "w";
            break;
          case "delete":
            cmdForTicket = "d";
            break;
          default:
            // read or get size
            break;
        }

        // The ticket is base64 text that can contain +, / and =, so it is escaped to survive as a
        // query value; the other values are inserted as given.
        return Arguments.VaultUrl
                  + "?command=" + command
                  + "&vault=" + Arguments.VaultName
                  + "&id=" + contentUuid
                  + GetKeyParam()
                  + "&ticket=" + Uri.EscapeDataString(CreateTicket(contentUuid, cmdForTicket, expiration));
      }

      /// <summary>
      /// Read URL that also passes a file name, MIME type and content disposition, each escaped as
      /// a query value; only read is accepted, and the ticket always grants r.
      /// </summary>
      protected string BuildUrl(
        string contentUuid,
        string command,
        string fileName,
        string mimeType,
        string contDisp,
        DateTime expiration)
      {
        // filter command except e.g. readpart
        if (command != "read")
          throw new ArgumentException("Wrong value for argument [command]: only [Read] is allowed.", "command");

        string cmdForTicket = "r";

        return Arguments.VaultUrl
          + "?command=" + command
          + "&vault=" + Arguments.VaultName
          + "&id=" + contentUuid
          + GetKeyParam()
          + "&ticket=" + Uri.EscapeDataString(CreateTicket(contentUuid, cmdForTicket, expiration))
          + "&file=" + Uri.EscapeDataString(fileName)
          + "&mime=" + Uri.EscapeDataString(mimeType)
          + "&disp=" + Uri.EscapeDataString(contDisp);
      }

      /// <summary>
      /// Range read: after the check, the command is written as the literal readpart, and offset
      /// and size go into the query before the key and the ticket. The signed ticket covers only
      /// vault, id, r and expiration, not the range.
      /// </summary>
      protected string BuildUrl(
        string contentUuid,
        string command,
        long offset,
        int size,
        DateTime expiration)
      {
        // filter command except e.g. readpart
        if (command != "readpart")
          throw new ArgumentException("Wrong value for argument [command]: only [ReadPart] is allowed.", "command");

        string cmdForTicket = "r";

        return Arguments.VaultUrl
          + "?command=" + "readpart"
          + "&vault=" + Arguments.VaultName
          + "&id=" + contentUuid
          + "&offset=" + offset.ToString()
          + "&size=" + size.ToString()
          + GetKeyParam()
          + "&ticket=" + Uri.EscapeDataString(CreateTicket(contentUuid, cmdForTicket, expiration));
      }

      /// <summary>
      /// Returns an empty string when no crypto key is set, so URLs then omit the key parameter
      /// entirely.
      /// </summary>
      private string GetKeyParam()
      {
        if (string.IsNullOrEmpty(Arguments.CryptoKey))
          return "";

        return "&key=" + Arguments.CryptoKey;
      }

      /// <summary>
      /// Builds a t element with attributes v, i, p, e and s, serializes it to a string, and
      /// base64-encodes its ASCII bytes. The expiration text is produced once and used both for the
      /// signature and for the e attribute, so the two cannot differ.
      /// </summary>
      private string CreateTicket(
        string      id,
        string      permission,
        DateTime    expirationTimestamp)
      {
        string expiration = DateTimeUtils.SerializeUtc(expirationTimestamp);
        string signature = CreateSignature(id, permission, expiration, false);

        StringBuilder sb = new StringBuilder(400);
        using (XmlWriter xmlWriter = XmlWriter.Create(sb))
        {
          xmlWriter.WriteStartElement("t"); // ticket

          xmlWriter.WriteAttributeString("v", Arguments.VaultName);
          xmlWriter.WriteAttributeString("i", id);
          xmlWriter.WriteAttributeString("p", permission);
          xmlWriter.WriteAttributeString("e", expiration);
          xmlWriter.WriteAttributeString("s", signature);
        }

        return Convert.ToBase64String(Encoding.ASCII.GetBytes(sb.ToString()));
      }

      /// <summary>
      /// Signs the ASCII bytes of VaultName, id, permission and expiration, joined with no
      /// separator. For example, vault v1, id abc and permission r give v1abcr followed by the
      /// expiration text; this order defines the signed value. CreateTicket always passes
      /// isSymmetric as false.
      /// </summary>
      private string CreateSignature(
        string      id,
        string      permission,
        string      expiration,
        bool        isSymmetric)
      {
        string signature = string.Empty;

        if (isSymmetric)
        {
          throw new NotSupportedException("Symmetric signatures are not supported.");
        }
        else
        {
          // signature data contains content id and permission "c" {create}, "r" {read / getsize}, "w" {append}, "d" {delete}
          byte[] signatureData = Encoding.ASCII.GetBytes(Arguments.VaultName + id + permission + expiration);

          // sign with RSA private key; with a crypto key over SHA-1, as CryptoVaultProtocol signs crypto-vault tickets
          signature = string.IsNullOrEmpty(Arguments.CryptoKey)
            ? SecurityUtils.RsaCreateDigitalSignature(File.ReadAllText(Arguments.RsaKeyFile), signatureData)
            : SecurityUtils.RsaCreateDigitalSignature(File.ReadAllText(Arguments.RsaKeyFile), SecurityUtils.RsaSigningHash.Sha1, signatureData);
        }

        return signature;
      }

      /// <summary>
      /// The callback runs while the response is still open, so it can read both headers and the
      /// body stream.
      /// </summary>
      public delegate void ResponseAction(HttpWebResponse response);

      /// <summary>
      /// Throws VaultProtocolException unless the status equals expectedStatus and the ice_status
      /// header is exactly ok; only then does it run dResponseAction. A WebException, whether from
      /// GetResponse on error statuses and network failures or from reading inside the callback, is
      /// translated using the server's XML message when one can be parsed.
      /// </summary>
      protected void ProcessRequest(
        HttpWebRequest      request,
        string              command,
        int                 expectedStatus,
        ResponseAction      dResponseAction)
      {
        try
        {
          using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
          {
            // Checked before ice_status, so a wrong status is reported with both codes even when
            // the body carries an error document.
            if ((int)response.StatusCode != expectedStatus)
              ThrowVaultProtocolException(command, "Received status code [" + ((int)response.StatusCode).ToString() + "], expected [" + expectedStatus.ToString() + "].");

            // ice_status header
            if (response.Headers["ice_status"] != "ok")
            {
              Pair<string, string> messageAndDetails;
              // Consumes the body as the error document; both branches throw, so the callback
              // never runs for this response.
              if (TryGetMessageDetailsFromWebExceptionResponse(response, out messageAndDetails))
                ThrowVaultProtocolException(command, "[ice_status] is not set to [ok]: " + messageAndDetails.First, messageAndDetails.Second);
              else
                ThrowVaultProtocolException(command, "[ice_status] is not set to [ok]. Unable to retrieve further details.");
            }

            // Runs inside the using block, so the response is disposed after the callback returns
            // or throws.
            dResponseAction(response);
          }
        }
        catch (WebException ex)
        {
          Pair<string, string> messageAndDetails;
          if (TryGetMessageDetailsFromWebExceptionResponse(ex, out messageAndDetails))
            ThrowVaultProtocolException(command, messageAndDetails.First, messageAndDetails.Second, ex);
          else
            ThrowVaultProtocolException(command, "A WebException occured with status [" + ex.Status.ToString() + "]: " + ex.Message, ex);
        }
      }

      private void ThrowVaultProtocolException(
        string    command,
        string    message)
      {
        ThrowVaultProtocolException(command, message, "", null);
      }

      private void ThrowVaultProtocolException(
        string    command,
        string    message,
        string    details)
      {
        ThrowVaultProtocolException(command, message, details, null);
      }

      private void ThrowVaultProtocolException(
        string      command,
        string      message,
        Exception   innerException)
      {
        ThrowVaultProtocolException(command, message, "", innerException);
      }

      /// <summary>
      /// Every overload ends here. The message gets a fixed invariant-culture prefix; for example,
      /// vault v1, command read and message x give IceNetVaultProtocol [Vault=v1] error processing
      /// [read] command: x.
      /// </summary>
      private void ThrowVaultProtocolException(
        string      command,
        string      message,
        string      details,
        Exception   innerException)
      {
        string msg = string.Format(CultureInfo.InvariantCulture, "IceNetVaultProtocol [Vault={0}] error processing [{1}] command: {2}",
          Arguments.VaultName,
          command,
          message);

        throw new VaultProtocolException(
          Arguments.VaultName,
          msg,
          details,
          innerException);
      }

      private bool TryGetMessageDetailsFromWebExceptionResponse(
        WebException                  ex,
        out Pair<string, string>      sMessageAndDetails)
      {
        // A WebException without an HTTP response, such as a connection failure, has no body to
        // parse, so empty strings are returned with false.
        HttpWebResponse response = ex.Response as HttpWebResponse;
        if(response != null)
          return TryGetMessageDetailsFromWebExceptionResponse(response, out sMessageAndDetails);

        sMessageAndDetails = Pair.Make("", "");
        return false;
      }

      /// <summary>
      /// Expects a body rooted at iceVaultError with message and details children. Any failure,
      /// including a non-XML body or a missing element whose null node makes InnerText throw, is
      /// caught, so this method never throws; it then returns false with explanatory texts.
      /// </summary>
      private bool TryGetMessageDetailsFromWebExceptionResponse(
        HttpWebResponse               response,
        out Pair<string, string>      sMessageAndDetails)
      {
        string message = "";
        string details = "";
        
        bool bSuccess = false;
        try
        {
          using (Stream responseStream = response.GetResponseStream())
          {
            XmlDocument errorDoc = new XmlDocument();
            // A null resolver stops the parser from fetching external DTDs or entities referenced
            // by the response.
            errorDoc.XmlResolver = null;
            errorDoc.Load(responseStream);

            XmlNode messageNode = errorDoc.SelectSingleNode("iceVaultError/message");
            XmlNode detailsNode = errorDoc.SelectSingleNode("iceVaultError/details");

            message = messageNode.InnerText;
            details = detailsNode.InnerText;

            bSuccess = true;
          }
        }
        catch (Exception ex)
        {
          message = "Unable to retrieve error message: " + ex.Message;
          details = "Unable to retrieve error details: " + ex.Message;
        }

        sMessageAndDetails = Pair.Make(message, details);
        return bSuccess;
      }
  
    }

  }
}
