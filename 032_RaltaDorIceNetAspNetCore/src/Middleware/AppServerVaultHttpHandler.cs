using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Reflection.Metadata;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using RaltaDor.IceNet.AspNetCore.Utils;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Platform;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.Extensions.Primitives;

namespace RaltaDor.IceNet.AspNetCore.Middleware
{
	/// <summary>
	/// AppServerVaultHttpHandler class.
	/// </summary>
	public class AppServerVaultHttpHandler
	{
		#region // Data

		private const bool						CONST_LOG_DATA_TRANSFER = true;					// Log performance of the data transfer.

		private const int						CONST_XFER_BUFFER_SIZE = 65536;					// Data transfer buffer size.
		private const int						CONST_XFER_BUFFER_FLUSH_SIZE = 1024 * 1024;		// Data transfer buffer flush size (every N bytes to limit memory consumption).

		private static readonly ILogger			mLog = LoggingUtils.GetLogger("ic.dm.vs");

		private static readonly string[]		mCommandArray = new string[] { "create", "create-start", "create-continue", "create-complete", "create-cancel", "append", "delete", "read", "readpart", "getsize" };

		#endregion

		#region // AppServerVaultHttpHandler ctor

			/// <summary>
			/// The next delegate is not kept, so this handler always ends the pipeline.
			/// </summary>
			public AppServerVaultHttpHandler(RequestDelegate next)
			{
			}

		#endregion

		#region // AppServerVaultHttpHandler public methods  -------------------------------------------------- AppServerVaultHttpHandler public methods ----------

		//----------------------------------------------------AppServerVaultHttpHandler public methods - Processing
		#region // AppServerVaultHttpHandler public methods - Processing

		//------------------------------------AppServerVaultHttpHandler public methods - Processing - Operational processing
		#region // AppServerVaultHttpHandler public methods - Processing - Operational processing

		/// <summary>
		/// Invokes this middleware handler.
		/// </summary>
		/// <param name="pContext">The HTTP context.</param>
		/// <param name="pIceContext">The ice.NET application context.</param>
		/// <returns>Returns the task.</returns>
		public async Task Invoke(HttpContext pContext, IceNetApplicationContext pIceContext)
		{
			// The URL is only built when debug logging is on.
			if (mLog.IsDebugEnabled == true)
			{ mLog.DebugFormat("HTTP request: method=[{0}], url=[{1}]", pContext.Request.Method, UriHelper.GetEncodedUrl(pContext.Request)); }

			// Handle HTTP 'OPTIONS' request.
			if (string.Equals(pContext.Request.Method, "OPTIONS", StringComparison.InvariantCultureIgnoreCase))
			{
				mLog.Debug("Skipping OPTIONS request.");
				// OPTIONS requests end here with nothing written, leaving the default status.
				return;
			}

			// HTTP 'version' request: Handle plain HTTP request to test server.
			else if (UrlUtils.ContainsNamelessUrlParameterValue(pContext.Request, "version"))
			{
				pContext.Response.ContentType = "text/plain";
				await pContext.Response.WriteAsync(string.Format("ice.NET AppServer Vault version {0}\n", ReflectionUtils.AssemblyFileVersion<AppServerVaultHttpHandler>.VersionWithBuildDate));
				await pContext.Response.WriteAsync("This is not a regular ice.NET Vault Server.\n");
				await pContext.Response.WriteAsync("Copyright (c) Example Vendor. All rights reserved.\n");
			}

			// HTTP '?ping' request: Return a plain status response.
			else if (UrlUtils.ContainsNamelessUrlParameterValue(pContext.Request, "ping"))
			{
				pContext.Response.StatusCode = 200;
				pContext.Response.Headers["ice_status"] = "ok";
				pContext.Response.ContentType = "text/plain";
				await pContext.Response.WriteAsync("[OK]\n");
			}

			// HTTP "?stylesheet" request: Return the server side YaW stylesheet. 
			else if (UrlUtils.ContainsNamelessUrlParameterValue(pContext.Request, "stylesheet"))
			{
				var xsltBytes = new Byte[0];
				// The buffer is sized from the resource length, and ReadExactly fills it
				// completely or throws.
				using (var xsltResourceStream = this.GetType().Assembly.GetManifestResourceStream("RaltaDor.IceNet.AspNetCore.Resources.BrowserStylesheet.xslt"))
				{
					xsltBytes = new Byte[xsltResourceStream.Length];
					xsltResourceStream.ReadExactly(xsltBytes);
				}

				pContext.Response.ContentType = "text/xsl";
				await pContext.Response.Body.WriteAsync(xsltBytes, 0, xsltBytes.Length);
			}

			// Handle HTTP "?fwauth" request: Return firewall authentication page.
			else if (UrlUtils.ContainsNamelessUrlParameterValue(pContext.Request, "fwauth"))
			{
				string mimeTypeContentHtml = ReflectionUtils.GetTextResource(((this.GetType()).Assembly), "RaltaDor.IceNet.AspNetCore.Resources.FwAuth.html");
				string fwAuthCookieName = FirewallConfig.Settings.AuthCookieName;
				// An empty cookie name only logs a warning; the page is still served with the
				// placeholder replaced by that value.
				if (string.IsNullOrWhiteSpace(fwAuthCookieName) == true)
				{ mLog.Warn("Firewall configuration settings error: authentication cookie name is empty."); }

				// The placeholder is replaced literally wherever it appears in the HTML.
				string mimeTypeContent = mimeTypeContentHtml.Replace("${FW_AUTH_COOKIE_NAME}", fwAuthCookieName);

				pContext.Response.ContentType = "text/html";
				await pContext.Response.WriteAsync(mimeTypeContent);
			}


			//=========================================================================================================================
			// Here starts normal operation.
			else
			{
				try
				{
					// Check URL parameters.
					var command = (String)pContext.Request.Query["command"];
					var vaultName = (String)pContext.Request.Query["vault"];
					var innerName = (String)pContext.Request.Query["id"];
					var accessKey = (String)pContext.Request.Query["ticket"];
					// Without an ice.NET user name on the context, a repository is created for
					// "Administrator".
					var repository = !string.IsNullOrEmpty(pIceContext.IceNetUserName) ? pIceContext.Repository : pIceContext.CreateRepository("Administrator");

					// The parameters are validated before any authorization or vault access, so
					// malformed requests fail with 400 without touching the database.
					CheckUrlParameters(command, vaultName, innerName, accessKey);
					mLog.DebugFormat("Processing request: command=[{0}], vault=[{1}], id=[{2}], ticket.length=[{3}]...", command, vaultName, innerName, accessKey.Length);

					// Symmetric encrypt/decrypt parameters (if any).
					if (string.IsNullOrEmpty((String)pContext.Request.Query["key"]) == false)
					{ throw new System.ApplicationException("VaultServerHttpHandler error: URL param [key] is valid for Crypto Vaults only."); }

					// Handle 'create' command.
					// - Avoids "buffering whole file in memory" by consuming the input stream.
					if (string.Equals(command, "create") == true)
					{
						// Check command - inner name mapping.
						CheckAuthorization(repository, command, vaultName, innerName, accessKey);

						// Read transfer data.
						byte[] transferData = null;
						// The whole request body is copied into memory before the vault and size
						// checks run.
						using (var transferDataStream = new MemoryStream())
						{
							// Consume whole input data (just pass data to appropriate output stream)...
							await TransferData(
								pContext.Request.Body,
								transferDataStream,
								new byte[CONST_XFER_BUFFER_SIZE]
								);

							// Convert byte copy to array used later on.
							transferData = transferDataStream.ToArray();
						}

						mLog.DebugFormat("--> transferSize = {0:#,0} bytes", transferData.Length);

						// Build vault protocol, handler type.
						var vault = repository.GetVaultByName(vaultName);
						var vaultProtocol = vault.GetProtocol();
						CheckVaultProtocol(vault, vaultProtocol);
						// The size check runs before anything is written, so an oversized create
						// stores nothing.
						CheckContentSizeLimit(repository, vault, transferData.Length);

						// Execute command: create - full create in a single HTTP request.
						vaultProtocol.CreateFileContent(innerName, transferData);

						// Set the status to 201 Created and end the request
						pContext.Response.StatusCode = 201;
						pContext.Response.Headers["ice_status"] = "ok";
					}

					// Handle 'create-start' command.
					// - Avoids "buffering whole file in memory" by consuming the input stream.
					else if (string.Equals(command, "create-start") == true)
					{
						// Check command - inner name mapping.
						CheckAuthorization(repository, command, vaultName, innerName, accessKey);

						// Read transfer data.
						byte[] transferData = null;
						using (var transferDataStream = new MemoryStream())
						{
							// Consume whole input data (just pass data to appropriate output stream)...
							await TransferData(
								pContext.Request.Body,
								transferDataStream,
								new byte[CONST_XFER_BUFFER_SIZE]
								);

							// Convert byte copy to array used later on.
							transferData = transferDataStream.ToArray();
						}

						mLog.DebugFormat("--> transferSize = {0:#,0} bytes", transferData.Length);

						// Build vault protocol, handler type.
						var vault = repository.GetVaultByName(vaultName);
						var vaultProtocol = vault.GetProtocol();
						CheckVaultProtocol(vault, vaultProtocol);
						CheckContentSizeLimit(repository, vault, transferData.Length);

						// Execute command: create start - part of chunked create.
						vaultProtocol.CreateFileContentPartStart(innerName);
						// A chunked create is opened and its first chunk written in the same
						// request, so the body of 'create-start' is always stored at offset 0.
						vaultProtocol.CreateFileContentPartContinue(innerName, "#", 0, 0L, transferData);

						// Set the status to 200 OK and end the request
						pContext.Response.StatusCode = 200;
						pContext.Response.Headers["ice_status"] = "ok";
					}

					// Handle 'create-continue' command.
					// - Avoids "buffering whole file in memory" by consuming the input stream.
					else if (string.Equals(command, "create-continue") == true)
					{
						// Check command - inner name mapping.
						CheckAuthorization(repository, command, vaultName, innerName, accessKey);
						// The offset is optional and arrives as -1 when absent.
						var offset = GetLongUrlParameter(pContext.Request, "offset", pRequired: false);

						// Read transfer data.
						byte[] transferData = null;
						using (var transferDataStream = new MemoryStream())
						{
							// Consume whole input data (just pass data to appropriate output stream)...
							await TransferData(
								pContext.Request.Body,
								transferDataStream,
								new byte[CONST_XFER_BUFFER_SIZE]
								);

							// Convert byte copy to array used later on.
							transferData = transferDataStream.ToArray();
						}

						mLog.DebugFormat("--> transferSize = {0:#,0} bytes", transferData.Length);

						// Build vault protocol, handler type.
						var vault = repository.GetVaultByName(vaultName);
						var vaultProtocol = vault.GetProtocol();
						CheckVaultProtocol(vault, vaultProtocol);

						// Execute command: create continue - another part of chunked create.
						var fileSize = vaultProtocol.GetFileContentSize(innerName);
						// The limit applies to the stored size plus this chunk, not to the chunk
						// alone. For example, 4,194,304 bytes already stored plus a 2,097,152 byte
						// chunk gives 6,291,456, which is over the 5,242,880 byte database limit.
						CheckContentSizeLimit(repository, vault, fileSize + transferData.Length);
						vaultProtocol.CreateFileContentPartContinue(innerName, "#", -1, offset, transferData);

						// Set the status to 200 OK and end the request
						pContext.Response.StatusCode = 200;
						pContext.Response.Headers["ice_status"] = "ok";
					}

					// Handle 'create-complete' command.
					// - Avoids "buffering whole file in memory" by consuming the input stream.
					else if (string.Equals(command, "create-complete") == true)
					{
						// Check command - inner name mapping.
						CheckAuthorization(repository, command, vaultName, innerName, accessKey);
						var offset = GetLongUrlParameter(pContext.Request, "offset", pRequired: false);

						// Build vault protocol, handler type.
						var vault = repository.GetVaultByName(vaultName);
						var vaultProtocol = vault.GetProtocol();
						CheckVaultProtocol(vault, vaultProtocol);

						// Execute command: create complete - final part of chunked create.
						vaultProtocol.CreateFileContentPartComplete(innerName, "#", -1, offset);

						// Set the status to 200 OK and end the request
						pContext.Response.StatusCode = 200;
						pContext.Response.Headers["ice_status"] = "ok";
					}

					// Handle 'create-cancel' command.
					else if (string.Equals(command, "create-cancel") == true)
					{
						// Check command - inner name mapping.
						CheckAuthorization(repository, command, vaultName, innerName, accessKey);

						// Build vault protocol, handler type.
						var vault = repository.GetVaultByName(vaultName);
						var vaultProtocol = vault.GetProtocol();
						CheckVaultProtocol(vault, vaultProtocol);

						// Execute command: create cancel - cancel a chunked create.
						vaultProtocol.CreateFileContentPartCancel(innerName, "#", -1);

						// Set the status to 200 OK and end the request
						pContext.Response.StatusCode = 200;
						pContext.Response.Headers["ice_status"] = "ok";
					}
					
					// Handle 'append' command.
					// - Avoids "buffering whole file in memory" by consuming the input stream.
					else if (string.Equals(command, "append") == true)
					{
						// Check command - inner name mapping.
						CheckAuthorization(repository, command, vaultName, innerName, accessKey);
						GetLongUrlParameter(pContext.Request, "offset", pRequired: false);

						// Read transfer data.
						byte[] transferData = null;
						using (var transferDataStream = new MemoryStream())
						{
							// Consume whole input data (just pass data to appropriate output stream)...
							await TransferData(
								pContext.Request.Body,
								transferDataStream,
								new byte[CONST_XFER_BUFFER_SIZE]
								);

							// Convert byte copy to array used later on.
							transferData = transferDataStream.ToArray();
						}

						mLog.DebugFormat("--> transferSize = {0:#,0} bytes", transferData.Length);

						// Build vault protocol, handler type.
						var vault = repository.GetVaultByName(vaultName);
						var vaultProtocol = vault.GetProtocol();
						CheckVaultProtocol(vault, vaultProtocol);

						// Execute command: append.
						var fileSize = vaultProtocol.GetFileContentSize(innerName);
						CheckContentSizeLimit(repository, vault, fileSize + transferData.Length);
						vaultProtocol.AppendFileContent(innerName, transferData);

						// Set the status to 200 OK and end the request
						pContext.Response.StatusCode = 200;
						pContext.Response.Headers["ice_status"] = "ok";
					}
					
					// Handle 'delete' command.
					else if (string.Equals(command, "delete") == true)
					{
						// Check command - inner name mapping.
						CheckAuthorization(repository, command, vaultName, innerName, accessKey);

						// Build vault protocol, handler type.
						var vault = repository.GetVaultByName(vaultName);
						var vaultProtocol = vault.GetProtocol();
						CheckVaultProtocol(vault, vaultProtocol);

						// Execute command: delete.
						vaultProtocol.DeleteFileContent(innerName);

						// Set the status to 200 OK and end the request
						pContext.Response.StatusCode = 200;
						pContext.Response.Headers["ice_status"] = "ok";
					}

					// Handle 'read' command.
					// - Avoids "buffering whole file in memory" by streaming from protocol handler to HTTP.
					else if (string.Equals(command, "read") == true)
					{
						// Check command - inner name mapping.
						CheckAuthorization(repository, command, vaultName, innerName, accessKey);

						// Get MIME type, body transfer size, preferred file name and content disposition from HTTP parameters.
						var mimeType = (string)pContext.Request.Query["mime"] ?? "application/octet-stream";
						// Without a 'file' parameter, the id is used as the download file name.
						var fileName = (string)pContext.Request.Query["file"] ?? innerName;
						var disposition = (string)pContext.Request.Query["disp"] ?? "attachment";

						// The MIME type from the query is passed through GetSafeMimeTypeValue
						// before it is written to a response header.
						mimeType = HttpUtils.GetSafeMimeTypeValue(mimeType);

						// Build vault protocol, handler type.
						var vault = repository.GetVaultByName(vaultName);
						var vaultProtocol = vault.GetProtocol();
						CheckVaultProtocol(vault, vaultProtocol);

						// Execute command: read.
						byte[] transferData = null;
						vaultProtocol.RetrieveFileContent(innerName, out transferData);

						// Make stream from byte array.
						using (var transferDataStream = new MemoryStream(transferData))
						{
							mLog.DebugFormat("--> transferSize = {0:#,0} bytes", transferData.Length);

							// Set the HTTP status and body transfer size.
							pContext.Response.StatusCode = 200;
							pContext.Response.Headers["ice_status"] = "ok";
							// For 'read', ice_size and Content-Length are both the length of the
							// returned content.
							pContext.Response.Headers["ice_size"] = transferData.Length.ToString(CultureInfo.InvariantCulture);

							// Set the content headers.
							pContext.Response.Headers["Content-Disposition"] = HttpUtils.GetContentDispositionHeaderValue(disposition, fileName);
							pContext.Response.Headers["Content-Length"] = transferData.Length.ToString(CultureInfo.InvariantCulture);

							// Set the content MIME type.
							pContext.Response.ContentType = mimeType;

							// Write directly to HTTP stream (avoids memory allocation - consumes the input stream).
							await TransferDataToResponse(
								transferDataStream,
								pContext,
								pContext.Response.Body,
								new byte[CONST_XFER_BUFFER_SIZE]
								).ConfigureAwait(false);
						}
					}

					// Handle 'readpart' command.
					// - Avoids "buffering whole file in memory" by streaming from protocol handler to HTTP.
					else if (string.Equals(command, "readpart") == true)
					{
						// Check command - inner name mapping.
						CheckAuthorization(repository, command, vaultName, innerName, accessKey);
						// 'readpart' requires both offset and size; a missing or non-numeric value
						// ends in HTTP 400.
						var offset = GetLongUrlParameter(pContext.Request, "offset", pRequired: true);
						var size = GetLongUrlParameter(pContext.Request, "size", pRequired: true);

						// Build vault protocol, handler type.
						var vault = repository.GetVaultByName(vaultName);
						var vaultProtocol = vault.GetProtocol();
						CheckVaultProtocol(vault, vaultProtocol);
						var fileSize = vaultProtocol.GetFileContentSize(innerName);

						// Execute command: read.
						byte[] transferData = null;
						// The requested size is narrowed to int for the protocol call.
						vaultProtocol.RetrieveFileContentPart(innerName, offset, (int) size, out transferData);

						// Make stream from byte array.
						using (var transferDataStream = new MemoryStream(transferData))
						{
							mLog.DebugFormat("--> transferSize = {0:#,0} bytes", transferData.Length);

							// Set the HTTP status and body transfer size.
							pContext.Response.StatusCode = 200;
							pContext.Response.Headers["ice_status"] = "ok";
							// For 'readpart', ice_size carries the size of the whole stored file,
							// while Content-Length carries only the size of the returned part.
							pContext.Response.Headers["ice_size"] = fileSize.ToString(CultureInfo.InvariantCulture);
							pContext.Response.Headers["Content-Length"] = transferData.Length.ToString(CultureInfo.InvariantCulture);

							// Write directly to HTTP stream (avoids memory allocation - consumes the input stream).
							await TransferDataToResponse(
								transferDataStream,
								pContext,
								pContext.Response.Body,
								new byte[CONST_XFER_BUFFER_SIZE]
								).ConfigureAwait(false);
						}
					}

					// Handle 'getsize' command.
					else if (string.Equals(command, "getsize") == true)
					{
						// Check command - inner name mapping.
						CheckAuthorization(repository, command, vaultName, innerName, accessKey);

						// Build vault protocol, handler type.
						var vault = repository.GetVaultByName(vaultName);
						var vaultProtocol = vault.GetProtocol();
						CheckVaultProtocol(vault, vaultProtocol);

						// Execute command: getsize.
						var size = vaultProtocol.GetFileContentSize(innerName);

						// Set the HTTP headers.
						pContext.Response.StatusCode = 200;
						pContext.Response.Headers["ice_status"] = "ok";
						pContext.Response.Headers["ice_size"] = size.ToString(CultureInfo.InvariantCulture);

						// Directly write to HTTP stream (avoids memory allocation - consumes the input stream).
						var transferData = BuildSizeDocument(size);
						pContext.Response.ContentType = "text/xml";
						await pContext.Response.Body.WriteAsync(transferData, 0, transferData.Length);
					}
				}

				// ... catch argument exception and return HTTP 400 (BAD REQUEST) error...
				catch (ArgumentException ex)
				{
					await LogAndWriteErrorResponse(
						pContext,
						400,
						string.Format("Vault Service parameter error: {0}", ex.Message),
						ex
					);
				}

				// ... catch argument exception and return HTTP 400 (BAD REQUEST) error...
				catch (ParameterException pex)
				{
					await LogAndWriteErrorResponse(
						pContext,
						400,
						string.Format("Vault Service parameter error: {0}", pex.Message),
						pex
					);
				}

				// ... catch authorization exception and return HTTP 400 (BAD REQUEST) error...
				catch (AppServerVaultHttpHandler.VaultAuthorizationException aex)
				{
					await LogAndWriteErrorResponse(
						pContext,
						400,
						string.Format("Vault Service authorization error: {0}", aex.Message),
						aex
					);
				}

				// Catch aborting handled internally (ASP.NET thread abort).
				catch (ThreadAbortException ex)
				{
					// No error response is written for this exception.
					mLog.Debug("ThreadAbortException: " + ex.Message, ex);
				}

				// Catch general exceptions and return HTTP 500 (INTERNAL SERVER ERROR) error.
				catch (Exception ex)
				{
					await LogAndWriteErrorResponse(
						pContext,
						500,
						string.Format("Vault Service general error: {0}", ex.Message),
						ex
					);
				}
			}
		}

		#endregion

		//------------------------------------AppServerVaultHttpHandler public methods - Processing - Helper methods
		#region // AppServerVaultHttpHandler private methods - Processing - Helper methods

		/// <summary>
		/// Parses a parameter from query string.
		/// </summary>
		/// <param name="pRequest">The HTTP request.</param>
		/// <param name="pName">The parameter name.</param>
		/// <param name="pRequired">True if the param is required.</param>
		/// <param name="pDefault">The value returned for a missing optional parameter.</param>
		/// <returns>The parameter value</returns>
		/// <exception cref="ParameterException">Missing URL parameter '{name}'.</exception>
		/// <exception cref="ParameterException">Invalid URL parameter '{name}'.</exception>
		private long GetLongUrlParameter(HttpRequest pRequest, string pName, bool pRequired, long pDefault = -1)
		{
			String	value = (String) pRequest.Query[pName];

			// Return optional or throw error.
			if (string.IsNullOrEmpty(value) == true)
			{
				// A missing or empty optional parameter yields pDefault, which is -1 unless given.
				if (pRequired == true)
					throw new ParameterException("Missing URL parameter '" + pName + "'.", "name");
				else
					return pDefault;
			}

			long	result = 0;
			// NumberStyles.Integer accepts a leading sign and surrounding white space, so negative
			// values pass this parse.
			if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) == false)
				throw new ParameterException("Invalid URL parameter '" + pName + "'.", "name");

			return result;
		}

		/// <summary>
		/// Checks the URL parameters.
		/// </summary>
		/// <param name="pCommand">The command.</param>
		/// <param name="pVault">The vault.</param>
		/// <param name="pInnerName">The inner name.</param>
		/// <param name="pAccessKey">The access key.</param>
		/// <exception cref="ParameterException">Missing or invalid URL parameter.</exception>
		private void CheckUrlParameters(string pCommand, string pVault, string pInnerName, string pAccessKey)
		{
			// Perform checks...
			if (pCommand == null)
			{ throw new ParameterException("Missing URL parameter 'command'.", "command"); }
			// Command names must match an entry in mCommandArray exactly, including case.
			if (Array.Exists(
					mCommandArray,
					delegate (string pElem)
					{ return pElem == pCommand; }
					) == false)
			{ throw new ParameterException(String.Format("Invalid URL parameter 'command' value [{0}].", pCommand), "command"); }

			if (pVault == null)
			{ throw new ParameterException("Missing URL parameter 'vault'.", "vault"); }
			// The vault name must be 1 to 128 characters of letters, digits, '.' or '_'. The
			// length check rejects the empty string that the regex alone would allow.
			if (pVault.Length < 1 || pVault.Length > 128 || !Regex.IsMatch(pVault, @"^[0-9a-zA-Z\._]*$"))
			{ throw new ParameterException(String.Format("Invalid URL parameter 'vault' value [{0}].", pVault), "vault"); }

			if (pInnerName == null)
			{ throw new ParameterException("Missing URL parameter 'id'.", "id"); }
			// The id must be 20 to 64 characters of letters, digits, '-' or '_'.
			if (pInnerName.Length < 20 || pInnerName.Length > 64 || !Regex.IsMatch(pInnerName, @"^[0-9a-zA-Z\-_]*$"))
			{ throw new ParameterException(String.Format("Invalid URL parameter 'id' value [{0}].", pInnerName), "id"); }

			if (pAccessKey == null)
			{ throw new ParameterException("Missing URL parameter 'ticket'.", "ticket"); }
			// Only the ticket length is checked here. Its validity is decided in
			// CheckAuthorization.
			if (pAccessKey.Length < 20)
			{ throw new ParameterException(String.Format("Invalid URL parameter 'ticket' value [{0}].", pAccessKey), "ticket"); }

		}

		/// <summary>
		/// Checks whether the authorization ticket (access key), provided within the url parameters, is valid and grants the
		/// request the right to perform the remote operation.
		/// </summary>
		/// <param name="pDb">The database.</param>
		/// <param name="pCommand">The command.</param>
		/// <param name="pVault">The vault.</param>
		/// <param name="pInnerName">The inner name.</param>
		/// <param name="pAccessKey">The access key.</param>
		/// <exception cref="VaultAuthorizationException">The authorization failed.</exception>
		private void CheckAuthorization(IDatabaseRepository pDb, string pCommand, string pVault, string pInnerName, string pAccessKey)
		{
			// Authorization ticket (access key) check.
			try
			{
				// The ticket is checked against a scope built from the vault and the command plus
				// id. For example, vault "Docs" and command "read" give "appsvault-Docs" and
				// "read-<id>", so a ticket only covers one command on one id.
				ServiceAuthorizationToken.CheckAuthorization(
					pDb,
					pAccessKey,
					String.Empty,
					"appsvault-" + pVault,
					pCommand + "-" + pInnerName
					);
			}
			catch (ApplicationException ex)
			{
				throw new AppServerVaultHttpHandler.VaultAuthorizationException(ex.Message);
			}
			catch (IceNetServiceException ex)
			{
				throw new AppServerVaultHttpHandler.VaultAuthorizationException(ex.Message);
			}
			catch (Exception ex)
			{
				mLog.Debug("Authorization check failed for technical reason: " + ex.Message, ex);
				throw new AppServerVaultHttpHandler.VaultAuthorizationException("Authorization check failed for technical reason: " + ex.Message, ex);
			}
		}

		/// <summary>
		/// Checks the vault protocol.
		/// </summary>
		/// <param name="pVault">The vault.</param>
		/// <param name="pVaultProtocol">The vault protocol.</param>
		/// <exception cref="ApplicationException">Vault error [{name}] is not supported by VaultServer implementation. Only Database vaults, SimpleFile vaults and IceVault protocols are supported.</exception>
		private void CheckVaultProtocol(IVault pVault, IVaultProtocol pVaultProtocol)
		{
			// Return on database vaults - always supported...
			if (pVault.VaultType == VaultType.DatabaseVault)
				return;

			// Get plain protocol representation...
			IVaultUrlBuilder	vUrlBuilder = pVaultProtocol as IVaultUrlBuilder;
			if (vUrlBuilder == null)
				return;

			// Check - return - standard IceVault...
			if	(vUrlBuilder.VaultInterfaceType == "IceVault")
				return;

			// Throw application exception...
			throw new ApplicationException("Vault [Name=" + pVault.Name + "] is not supported by AppServerVault implementation. Only Database vaults, SimpleFile vaults and IceVault protocols are supported.");
		}

		/// <summary>
		/// Checks the content size limit for production and training stages.
		/// </summary>
		/// <param name="pDb">The database.</param>
		/// <param name="pVault">The vault.</param>
		/// <param name="pFileSizeNoNum">The file size no number.</param>
		/// <exception cref="ApplicationException">Maximum content size of 5 MB for database vault exceeded.</exception>
		private void CheckContentSizeLimit(IDatabaseRepository pDb, IVault pVault, long pFileSizeNoNum)
		{
			if	(
				pVault.VaultType == VaultType.DatabaseVault &&
				pFileSizeNoNum > 5L * 1024L * 1024L
				)
			{
				string	customSystemStage = PlatformConfig.Settings[pDb].SystemStage;
				// The limit is enforced only when the stage is exactly "Production" or "Training",
				// compared case-sensitively. Any other stage, or a non-database vault, accepts any
				// size here.
				if	(
					string.Equals(customSystemStage, "Production") == true	||
					string.Equals(customSystemStage, "Training") == true
					)
				{
					throw new ApplicationException("Maximum content size of 5MB for database vault exceeded.");
				}
			}
		}

		/// <summary>
		/// Transfers data from input to output stream and sends progress notification events.
		/// </summary>
		/// <param name="pInput">The input stream.</param>
		/// <param name="pOutput">The output stream.</param>
		/// <param name="pBuffer">The buffer.</param>
		/// <param name="pCount">The byte count limit.</param>
		internal async Task TransferData(Stream pInput, Stream pOutput, byte[] pBuffer, long pCount = -1)
		{
			DateTime	transferStartTime = DateTime.UtcNow;
			long		transferByteCount = 0;

			// Check parameters.
			if (pBuffer == null)
				throw new ArgumentNullException("buffer");

			if (pInput == null)
				throw new ArgumentNullException("input");

			if (pOutput == null)
				throw new ArgumentNullException("output");

			if (pBuffer.Length == 0)
				throw new ArgumentException("Buffer has length of 0");

			// Copy the content in chunks until 0 bytes are left.
			int read = 0;
			while (pCount < 0L || transferByteCount < pCount)
			{
				// A negative pCount means no limit, so reads fill the whole buffer. Otherwise each
				// read is capped at the remaining count. For example, pCount 100,000 with a 65,536
				// byte buffer reads 65,536 and then 34,464.
				read = await pInput.ReadAsync(pBuffer, 0, (pCount < 0) ? pBuffer.Length : ((int) Math.Min(pCount - transferByteCount, pBuffer.Length))).ConfigureAwait(false);
				if	(read <= 0)
				{ break; }

				await pOutput.WriteAsync(pBuffer, 0, read).ConfigureAwait(false);
				transferByteCount += read;
			}

			// Trace...
			LogTransferStatistics(transferStartTime, transferByteCount);
		}

		/// <summary>
		/// Transfers data from input to output stream and sends progress notification events.
		/// Flushes data to output stream (directly to HTTP response stream) prior buffer growth.
		/// </summary>
		/// <param name="pInput">The input stream.</param>
		/// <param name="pContext">The HTTP context.</param>
		/// <param name="pOutput">The output stream.</param>
		/// <param name="pBuffer">The buffer.</param>
		/// <param name="pCount">The byte count limit.</param>
		internal async Task TransferDataToResponse(Stream pInput, HttpContext pContext, Stream pOutput, byte[] pBuffer, long pCount = -1)
		{
			DateTime	transferStartTime = DateTime.UtcNow;
			long		transferByteCount = 0;

			int			transferFlushBufferCount = CONST_XFER_BUFFER_FLUSH_SIZE;
			int			transferFlushBufferFill = 0;

			// Check parameters.
			if (pBuffer == null)
				throw new ArgumentNullException("buffer");

			if (pInput == null)
				throw new ArgumentNullException("input");

			if (pContext == null)
				throw new ArgumentNullException("context");

			if (pBuffer.Length == 0)
				throw new ArgumentException("Buffer must have a length greater than 0.", "buffer");

			// Copy the content in chunks until 0 bytes are left.
			int					read = 0;
			while (pCount < 0L || transferByteCount < pCount)
			{
				read = await pInput.ReadAsync(pBuffer, 0, (pCount < 0) ? pBuffer.Length : ((int) Math.Min(pCount - transferByteCount, pBuffer.Length))).ConfigureAwait(false);
				if	(read <= 0)
				{ break; }

				// Output data.
				await pOutput.WriteAsync(pBuffer, 0, read).ConfigureAwait(false);
				transferByteCount += read;
				transferFlushBufferFill += read;

				// Flush out intermediatelly data when flush buffer is full. (limits memory consumption).
				if (transferFlushBufferFill >= transferFlushBufferCount)
				{
					// If the client has gone, the method returns at once without flushing and
					// without logging statistics.
					if (pContext.RequestAborted.IsCancellationRequested == true)
						return;

					await pOutput.FlushAsync().ConfigureAwait(false);
					transferFlushBufferFill = 0;
				}
			}

			// Trace...
			LogTransferStatistics(transferStartTime, transferByteCount);
		}

		/// <summary>
		/// Writes server performance statistics into log file.
		/// </summary>
		/// <param name="pStartTime">The start time.</param>
		/// <param name="pBytesTrasnferred">The bytes trasnferred.</param>
		private void LogTransferStatistics(DateTime pStartTime, long pBytesTrasnferred)
		{
			if	(mLog.IsDebugEnabled == true)
			{
				double	transferTime = (DateTime.UtcNow - pStartTime).TotalSeconds;
				// A zero elapsed time skips the rate calculation instead of dividing by zero.
				if	(transferTime > 0)
				{
					// The rate is in MiB/s. For example, 10,485,760 bytes in 2 s gives 5 MB/s.
					double	mbPerSecond = pBytesTrasnferred / transferTime / 1024 / 1024;
					mLog.DebugFormat("--> transferred {0:#,0} bytes in {1:0.###} s: {2:0.###} MB/s.", pBytesTrasnferred, transferTime, mbPerSecond);
				}
				else
				{
					mLog.DebugFormat("--> transferred {0:#,0} bytes in not measurable time.", pBytesTrasnferred);
				}
			}
		}

		/// <summary>
		/// Logs the error and writes an error response.
		/// </summary>
		/// <param name="pContext">The context.</param>
		/// <param name="pStatusCode">The status code.</param>
		/// <param name="pMessage">The message.</param>
		private async Task LogAndWriteErrorResponse(HttpContext pContext, int pStatusCode, String pMessage)
		{
			// Delegate point to LogAndWriteErrorResponse() method.
			await LogAndWriteErrorResponse(pContext, pStatusCode, pMessage, null);
		}

		/// <summary>
		/// Logs the error and writes an error response.
		/// </summary>
		/// <param name="pContext">The context.</param>
		/// <param name="pStatusCode">The status code.</param>
		/// <param name="pMessage">The message.</param>
		/// <param name="pException">The exception.</param>
		private async Task LogAndWriteErrorResponse(HttpContext pContext, int pStatusCode, String pMessage, Exception pException)
		{
			// Log the error (with exception details in debug mode only).
			if (pException != null && mLog.IsDebugEnabled == true)
				mLog.Error(pMessage, pException);
			else
				mLog.Error(pMessage);

			await WriteErrorResponse(pContext, pStatusCode, pMessage, pException);
		}

		/// <summary>
		/// Writes an error response.
		/// </summary>
		/// <param name="pContext">The context.</param>
		/// <param name="pStatusCode">The status code.</param>
		/// <param name="pMessage">The message.</param>
		private async Task WriteErrorResponse(HttpContext pContext, int pStatusCode, String pMessage)
		{
			// Delegate point to WriteErrorResponse() method.
			await WriteErrorResponse(pContext, pStatusCode, pMessage, null);
		}

		/// <summary>
		/// Writes an error response.
		/// </summary>
		/// <param name="pContext">The context.</param>
		/// <param name="pStatusCode">The status code.</param>
		/// <param name="pMessage">The message.</param>
		/// <param name="pException">The exception.</param>
		private async Task WriteErrorResponse(HttpContext pContext, int pStatusCode, String pMessage, Exception pException)
		{
			var responseBytes = BuildErrorDocument(pMessage, pException);

			// Clear existing headers to start from scratch
			pContext.Response.Headers.Remove("Content-Length");
			pContext.Response.Headers.Remove("Content-Disposition");

			// Set headers and write response
			pContext.Response.StatusCode = pStatusCode;
			pContext.Response.ContentType = "text/xml";
			await pContext.Response.Body.WriteAsync(responseBytes, 0, responseBytes.Length);
		}

		/// <summary>
		/// Builds a formatted error document for the client.
		/// </summary>
		private byte[] BuildErrorDocument(String pMessage)
		{
			// Delegate point to BuildErrorDocument method...
			return BuildErrorDocument(pMessage, null);
		}

		/// <summary>
		/// Builds a formatted error document for the client.
		/// </summary>
		/// <param name="pMessage">Processing message.</param>
		/// <param name="pException">Optional (processing) exception or null.</param>
		/// <returns>A newly constructed xml document.</returns>
		private byte[] BuildErrorDocument(string pMessage, Exception pException)
		{
			byte[]			xmlBytes;

			using (var xmlStream = new MemoryStream())
			{
				var xmlWriterSettings = new XmlWriterSettings();
				xmlWriterSettings.Encoding = Encoding.UTF8;
				// CloseOutput closes the MemoryStream when the writer is disposed. ToArray still
				// works on a closed MemoryStream.
				xmlWriterSettings.CloseOutput = true;
				xmlWriterSettings.OmitXmlDeclaration = false;
				xmlWriterSettings.Indent = true;

				using (XmlWriter xmlWriter = XmlWriter.Create(xmlStream, xmlWriterSettings))
				{
					xmlWriter.WriteStartDocument();
					// The processing instruction points browsers at this handler's own
					// "?stylesheet" answer, so error documents render in a browser.
					xmlWriter.WriteProcessingInstruction("xml-stylesheet", "href=\"?stylesheet\" type=\"text/xsl\"");
					xmlWriter.WriteStartElement("iceVaultError");

					xmlWriter.WriteStartElement("message");
					xmlWriter.WriteString(pMessage);
					xmlWriter.WriteEndElement();		// "message"

					xmlWriter.WriteStartElement("details");
					bool enableErrorDetails = false;
					// A configuration failure is treated as "details disabled", so building an
					// error document never throws for that reason.
					try { enableErrorDetails = XmlConfigBase<WebConfig>.Settings.Runtime.ErrorDetails; }
					catch (ConfigurationException) { }
					// Details are written only when enabled and an exception is present. If
					// enabled but there is no exception, the element is left empty.
					if	(enableErrorDetails == true)
					{
						if (pException != null)
						{
							xmlWriter.WriteString(ExceptionUtils.BuildCompleteStackTrace(pException));
						}
					}
					else
					{
						xmlWriter.WriteString("=== Error details disabled by configuration. ===");
					}
					xmlWriter.WriteEndElement();		// "details"

					// The comment text comes from an embedded resource and is added after the
					// details element.
					WriteErrorComment(xmlWriter);

					xmlWriter.WriteEndElement();		// "iceVaultError"
					xmlWriter.WriteEndDocument();
				}

				xmlBytes = xmlStream.ToArray();
			}
			return xmlBytes;
		}

		/// <summary>
		/// Writes the xml error comment.
		/// </summary>
		/// <param name="pXmlWriter">The XML writer.</param>
		private void WriteErrorComment(XmlWriter pXmlWriter)
		{
			pXmlWriter.WriteComment(
				ReflectionUtils.GetTextResource(typeof(AppServerVaultHttpHandler).Assembly, "RaltaDor.IceNet.AspNetCore.Resources.PadErrorResponse.txt")
				);
		}

		/// <summary>
		/// Builds a size document for the client.
		/// </summary>
		/// <param name="pSize">The size of file content.</param>
		/// <returns>A newly constructed xml document.</returns>
		private byte[] BuildSizeDocument(long pSize)
		{
			byte[]			xmlBytes;

			using (var xmlStream = new MemoryStream())
			{
				var xmlWriterSettings = new XmlWriterSettings();
				xmlWriterSettings.Encoding = Encoding.UTF8;
				xmlWriterSettings.CloseOutput = true;
				xmlWriterSettings.OmitXmlDeclaration = false;
				xmlWriterSettings.Indent = true;

				using (XmlWriter xmlWriter = XmlWriter.Create(xmlStream, xmlWriterSettings))
				{
					xmlWriter.WriteStartDocument();
					xmlWriter.WriteStartElement("size");
					xmlWriter.WriteString(pSize.ToString(CultureInfo.InvariantCulture));
					xmlWriter.WriteEndElement();
					xmlWriter.WriteEndDocument();
				}

				xmlBytes = xmlStream.ToArray();
			}
			return xmlBytes;
		}

		#endregion

		#endregion
		#endregion

		#region // Nested types

		/// <summary>
		/// Exception thrown when a URL parameter of a vault request is missing or invalid.
		/// </summary>
		internal class ParameterException : ApplicationException
		{
			public ParameterException(string pMessage, string pParameterName) : base(pMessage)
			{
			}
		}

		/// <summary>
		/// Exception thrown when a vault request is not authorized.
		/// </summary>
		internal class VaultAuthorizationException : ApplicationException
		{
			/// <summary>
			/// This exception is thrown only from CheckAuthorization and is answered with HTTP 400.
			/// </summary>
			public VaultAuthorizationException(string pMessage) : base(pMessage)
			{
			}

			public VaultAuthorizationException(string pMessage, Exception pInnerException) : base(pMessage, pInnerException)
			{
			}
		}

		#endregion
	}
}
