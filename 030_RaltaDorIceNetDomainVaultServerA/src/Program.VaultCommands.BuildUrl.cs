/*
 * Implements the tool's content commands against a vault service over HTTP: printing a signed URL,
 * uploading a local file, downloading a whole file or a byte range into a local file, and querying
 * a stored content's size. Each command builds its URL through the shared BuildUrl overloads,
 * which add a signed, expiring ticket. It then sends one or more HttpWebRequest calls through
 * ProcessRequest, which checks the status and the ice_status header before running the callback
 * that reads the response. Optional gzip compression is requested by appending zip=true and
 * applied on this side with GZipStream. The transfer commands end by printing timing and
 * throughput via LogTransferPerformance.
 */
#region Namespaces

using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

#endregion

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool
{
  partial class Program
  {

    // command helper classes

    [Command("buildurl", Description = "[Experimental] Builds a URL to access an ice.NET vault service.")]
    public class BuildUrlCommand : VaultServiceCommand<BuildUrlCommand.CommandLineArguments>
    {
      public BuildUrlCommand(string[] args) : base(args) { }
      /// <summary>
      /// Adds the command name and the ticket lifetime to the shared vault arguments.
      /// </summary>
      public class CommandLineArguments : VaultServiceCommandLineArguments
      {
        /// <summary>
        /// Must be a name BuildUrl accepts; a name outside its command list, or readpart, makes
        /// BuildUrl throw ArgumentException, which the base Execute prints before returning 1.
        /// </summary>
        [Argument(ArgumentType.Value, LongName = "command", ShortName = "cmd", HelpText = "The vault service command: {create|append|read}")]
        public string Command = "";

        /// <summary>
        /// Minutes added to the current UTC time to form the ticket expiration; with the default
        /// 60, the ticket's expiration lies one hour after UtcNow.
        /// </summary>
        [Argument(ArgumentType.NoValue, LongName = "expiration", ShortName = "exp", HelpText = "Expiration timespan (in minutes), default is 60")]
        public int Expiration = 60;
      }

      public override void Execute(
        string      privateKeyXml,
        int         maxRequestSize)
      {
        // Only prints the URL; no request is sent, so the printed URL and its ticket are meant for
        // use by another client.
        Console.WriteLine(BuildUrl(Arguments.ContentUuid, Arguments.Command, DateTime.UtcNow + TimeSpan.FromMinutes(Arguments.Expiration)));
      }
    }


    [Command("createcontent", Description = "[Experimental] Creates file content on an ice.NET vault service.")]
    public class CreateContentCommand : VaultServiceCommand<CreateContentCommand.CommandLineArguments>
    {
      public CreateContentCommand(string[] args) : base(args) { }
      public class CommandLineArguments : VaultServiceCommandLineArguments
      {
        /// <summary>
        /// Local file to upload; it is opened before any request is made, so a missing file fails
        /// before the vault is contacted.
        /// </summary>
        [Argument(ArgumentType.Value, LongName = "filename", ShortName = "fn")]
        public string FileName = "";

        /// <summary>
        /// Gzip-compresses each request body and adds zip=true to every URL; maxRequestSize still
        /// counts uncompressed file bytes.
        /// </summary>
        [Argument(ArgumentType.NoValue, LongName = "compressed", ShortName = "c", HelpText = "Requests compressed content and decompresses on write.")]
        public bool Compressed;
      }

      /// <summary>
      /// Uploads the file in slices of at most maxRequestSize bytes. The first slice is POSTed with
      /// the create command and must return 201 Created, and each later slice goes to an append URL
      /// and must return 200 OK. For example, a 1,200 KB file with the default 512 KB limit takes
      /// three requests of 512, 512 and 176 KB. An empty file sends no request at all, so no
      /// content is created.
      /// </summary>
      public override void Execute(
        string      privateKeyXml,
        int         maxRequestSize)
      {
        DateTime startTime = DateTime.UtcNow;
        long transferSize = 0;

        using (FileStream fileStream = File.OpenRead(Arguments.FileName))
        {
          byte[] buffer = new byte[1024 * 1024];
          // Create URL for the first slice; its ticket carries permission c and a fixed expiration
          // 60 minutes from now.
          string url = BuildUrl(Arguments.ContentUuid, "create", DateTime.UtcNow + TimeSpan.FromMinutes(60));
          if (Arguments.Compressed)
            url += "&zip=true";
          Console.WriteLine("URL: " + url);

          while (transferSize < fileStream.Length)
          {
            // True only right after the first full slice, because transferSize then equals exactly
            // one slice; the URL switches to append once, and every later slice reuses that append
            // URL and its ticket.
            if (transferSize == maxRequestSize)
            {
              url = BuildUrl(Arguments.ContentUuid, "append", DateTime.UtcNow + TimeSpan.FromMinutes(60));
              if (Arguments.Compressed)
                url += "&zip=true";
              Console.WriteLine("URL: " + url);
            }

            int requestReadSize = 0;
            // A fresh request is built for each slice, since an HttpWebRequest can be sent only
            // once.
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
            request.Method = "POST"; // create file
            // Redirects are not followed, so a redirect response fails ProcessRequest's status
            // check instead of resending the body elsewhere.
            request.AllowAutoRedirect = false;

            // write using a http request stream
            try
            {
              using (Stream requestStream = request.GetRequestStream())
              {
                // With compression, disposing the GZipStream at the end of this block writes the
                // gzip trailer, so the body is complete before the response is requested.
                using (Stream requestWriteStream = Arguments.Compressed
                  ? new GZipStream(requestStream, CompressionMode.Compress)
                  : requestStream)
                {
                  int read;
                  // Reads until the slice holds maxRequestSize bytes or the file ends; the
                  // Math.Min cap keeps the last read from overshooting the slice. With the 1 MB
                  // buffer and a 512 KB slice, each read asks for at most 524,288 bytes.
                  while ((requestReadSize < maxRequestSize) && (read = fileStream.Read(buffer, 0, Math.Min(buffer.Length, maxRequestSize - requestReadSize))) > 0)
                  {
                    requestWriteStream.Write(buffer, 0, read);
                    requestReadSize += read;

                    if(Arguments.Debug)
                      Console.Write(read + ".");
                  }
                }

                if (Arguments.Debug)
                  Console.WriteLine();
              }
            }
            catch (Exception ex)
            {
              // Any failure while writing the body becomes a VaultProtocolException, which the
              // base Execute reports before returning exit code 1.
              throw new VaultProtocolException("Error processing [create/append] command: cannot properly access the request stream: " + ex.Message, ex);
            }

            // The command name and expected status both follow transferSize, which still holds the
            // count before this slice; zero means this is the create request.
            ProcessRequest(
              request,
              transferSize == 0 ? "create" : "append",
              transferSize == 0 ? (int)HttpStatusCode.Created : (int)HttpStatusCode.OK,
              response => { });

            // Advanced only after the response passed its checks, since ProcessRequest throws on a
            // failed slice and ends the upload.
            transferSize += requestReadSize;
          }
        }

        // Reports the number of uncompressed file bytes sent.
        LogTransferPerformance(startTime, transferSize);
      }
    }


    [Command("readcontent", Description = "[Experimental] Reads file content from an ice.NET vault service.")]
    public class ReadContentCommand : VaultServiceCommand<ReadContentCommand.CommandLineArguments>
    {
      public ReadContentCommand(string[] args) : base(args) { }
      public class CommandLineArguments : VaultServiceCommandLineArguments
      {
        [Argument(ArgumentType.Value, LongName = "filename", ShortName = "fn", HelpText="Writes the content to this file.")]
        public string FileName = "";

        [Argument(ArgumentType.NoValue, LongName = "compressed", ShortName = "c", HelpText = "Requests compressed content and decompresses on write.")]
        public bool Compressed;

        /// <summary>
        /// Switches the copy loop to overlap each network read with the previous file write, using
        /// two buffers.
        /// </summary>
        [Argument(ArgumentType.NoValue, LongName = "async", ShortName="a", HelpText="Reads from stream and writes to file asynchronously. Default is synchronous operation.")]
        public bool AsyncRead;
      }

      /// <summary>
      /// Downloads the whole content with one GET and writes it into FileName, which File.Create
      /// replaces if it exists. The file is created only inside the response callback, so a request
      /// that fails its checks leaves any existing file untouched.
      /// </summary>
      public override void Execute(
        string      privateKeyXml,
        int         maxRequestSize)
      {      
        string url = BuildUrl(Arguments.ContentUuid, "read", DateTime.UtcNow + TimeSpan.FromMinutes(60));
        if (Arguments.Compressed)
          url += "&zip=true";
        Console.WriteLine("URL: " + url);

        DateTime startTime = DateTime.UtcNow;
        long bytesTransferred = 0;
        
        HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
        request.Method = "GET";

        ProcessRequest(
          request,
          "read", 
          (int)HttpStatusCode.OK,
          response =>
          {
            using (Stream responseStream = response.GetResponseStream())
            {
              // leaveOpen true keeps the response stream open when the gzip stream is disposed;
              // the outer using still closes it.
              using (Stream returnReadStream = Arguments.Compressed
                ? new GZipStream(responseStream, CompressionMode.Decompress, true)
                : responseStream)
              {
                using (FileStream fileStream = File.Create(Arguments.FileName))
                {
                  if (Arguments.AsyncRead)
                  {
                    int bufferSize = 1024 * 1024;

                    int read;

                    byte[] readBuffer = new byte[bufferSize];
                    byte[] writeBuffer = new byte[bufferSize];

                    // The first chunk is read synchronously so the loop starts with data to write;
                    // a zero here means empty content, the loop is skipped, and an empty file is
                    // left.
                    read = returnReadStream.Read(readBuffer, 0, bufferSize);

                    // buffer1 = write ; buffer2 = read
                    readBuffer = Interlocked.Exchange(ref writeBuffer, readBuffer);
                    
                    // Each pass writes the chunk in writeBuffer while reading the next chunk into
                    // readBuffer. Waiting for the write before EndRead, and swapping only
                    // afterwards, keeps a buffer from being written and filled at the same time.
                    // Before the loop, the exchange has already moved the first chunk into
                    // writeBuffer.
                    while (read > 0)
                    {
                      // flip the buffers
                      IAsyncResult fileWriteAsyncResult = fileStream.BeginWrite(writeBuffer, 0, read, null, null);
                      IAsyncResult returnReadAsyncResult = returnReadStream.BeginRead(readBuffer, 0, bufferSize, null, null);

                      fileStream.EndWrite(fileWriteAsyncResult);

                      // Counted after EndWrite, so the total reflects bytes handed to the file
                      // rather than bytes still pending.
                      bytesTransferred += read;
                      read = returnReadStream.EndRead(returnReadAsyncResult);

                      // Same swap as before the loop: the just-filled buffer becomes writeBuffer
                      // for the next pass, and the written one is reused for reading.
                      readBuffer = Interlocked.Exchange(ref writeBuffer, readBuffer);

                      if (Arguments.Debug)
                        Console.Write(read + ".");
                    }
                  }
                  else
                  {
                    int read;
                    byte[] buffer = new byte[1024 * 1024];
                    // Plain copy: one buffer, with each chunk written before the next read starts.
                    while ((read = returnReadStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                      fileStream.Write(buffer, 0, read);

                      bytesTransferred += read;
                      if (Arguments.Debug)
                        Console.Write(read + ".");
                    }
                  }

                  if (Arguments.Debug)
                    Console.WriteLine();
                }
              }
            }
          });

        // With compression, this counts the decompressed bytes written to the file.
        LogTransferPerformance(startTime, bytesTransferred);
      }
    }


    [Command("readcontentpart", Description = "[Experimental] Reads part of file content from an ice.NET vault service.")]
    public class ReadContentPartCommand : VaultServiceCommand<ReadContentPartCommand.CommandLineArguments>
    {
      public ReadContentPartCommand(string[] args) : base(args) { }
      public class CommandLineArguments : VaultServiceCommandLineArguments
      {
        [Argument(ArgumentType.Value, LongName = "filename", ShortName = "fn")]
        public string FileName = "";

        [Argument(ArgumentType.NoValue, LongName = "compressed", ShortName = "c", HelpText = "Requests compressed content and decompresses on write.")]
        public bool Compressed;

        /// <summary>
        /// Offset and Size are sent as the offset and size query values of the readpart URL.
        /// </summary>
        [Argument(ArgumentType.Value, LongName = "offset", ShortName = "of")]
        public long Offset;

        [Argument(ArgumentType.Value, LongName = "size", ShortName = "sz")]
        public int Size;
      }

      /// <summary>
      /// Fetches one byte range and appends it to FileName, so calls for consecutive ranges, such
      /// as offset 0 size 1000 then offset 1000 size 1000, build the file in order. The local file
      /// is never truncated, so any existing content stays in front.
      /// </summary>
      public override void Execute(
        string      privateKeyXml,
        int         maxRequestSize)
      {
        // Uses the offset-and-size overload, the only BuildUrl that accepts readpart.
        string url = BuildUrl(Arguments.ContentUuid, "readpart", Arguments.Offset, Arguments.Size, DateTime.UtcNow + TimeSpan.FromMinutes(60));
        if (Arguments.Compressed)
          url += "&zip=true";
        Console.WriteLine("URL: " + url);

        DateTime startTime = DateTime.UtcNow;
        long bytesTransferred = 0;

         HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
        request.Method = "GET";

        ProcessRequest(
          request,
          "readpart",
          (int)HttpStatusCode.OK,
          response =>
          {
            using (Stream responseStream = response.GetResponseStream())
            {
              using (Stream returnReadStream = Arguments.Compressed
                ? new GZipStream(responseStream, CompressionMode.Decompress, true)
                : responseStream)
              {
                // FileMode.Append creates the file if it is missing and positions every write at
                // its end.
                using (FileStream fileStream = File.Open(Arguments.FileName, FileMode.Append, FileAccess.Write))
                {
                  int read;
                  byte[] readBuffer = new byte[1024*1024];
                  while ((read = returnReadStream.Read(readBuffer, 0, readBuffer.Length)) > 0)
                  {
                    fileStream.Write(readBuffer, 0, read);

                    bytesTransferred += read;
                    if (Arguments.Debug)
                      Console.Write(read + ".");
                  }

                  if (Arguments.Debug)
                    Console.WriteLine();
                }
              }
            }
          });

        LogTransferPerformance(startTime, bytesTransferred);
      }
    }


    [Command("getcontentsize", Description = "[Experimental] Retrieves the size of a file content from an ice.NET vault service.")]
    public class GetContentSizeCommand : VaultServiceCommand<GetContentSizeCommand.CommandLineArguments>
    {
      public GetContentSizeCommand(string[] args) : base(args) { }
      public class CommandLineArguments : VaultServiceCommandLineArguments
      {
        
      }

      /// <summary>
      /// Sends a getsize GET and takes the size only from the ice_size response header. No body is
      /// read, so the performance line always reports 0 bytes and only its elapsed time is
      /// meaningful.
      /// </summary>
      public override void Execute(
        string      privateKeyXml,
        int         maxRequestSize)
      {
        string url = BuildUrl(Arguments.ContentUuid, "getsize", DateTime.UtcNow + TimeSpan.FromMinutes(60));
        Console.WriteLine("URL: " + url);

        DateTime startTime = DateTime.UtcNow;
        long bytesTransferred = 0;

        HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
        request.Method = "GET";

        // Printed as -1 only if the callback never ran, but ProcessRequest throws in every such
        // case, so a printed size always comes from the header.
        long size = -1;

        ProcessRequest(
          request,
          "getsize",
          (int)HttpStatusCode.OK,
          response =>
          {
            // A missing ice_size header makes long.Parse throw, which the base Execute prints;
            // invariant culture keeps the digits parsed the same under any culture.
            size = long.Parse(response.Headers["ice_size"], CultureInfo.InvariantCulture);
          });

        LogTransferPerformance(startTime, bytesTransferred);
        Console.WriteLine("Size [UUID={0}]: {1:#,0} bytes", Arguments.ContentUuid, size);
      }
    }


  }
}
