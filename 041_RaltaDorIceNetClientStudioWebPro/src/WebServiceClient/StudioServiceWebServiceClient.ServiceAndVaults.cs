/*
 * Forwards report, repository, search, copy and move, SQL bridge and vault requests from the
 * studio interface to the generated web service proxy m_pProxy, translating values both ways
 * through the Convert helpers. Every method follows one sequence: log the method name and a
 * summary of its inputs, preset its out values, convert the inputs, call the proxy with the stored
 * authentication ticket, convert the outputs only when the proxy reports success, then wrap and
 * log the result. The proxy hands back a ticket on every call, and it overwrites
 * m_authenticationTicket, so each later call on the same instance sends the ticket from the
 * previous one. Exceptions raised inside the try become a failed result logged as technical rather
 * than being thrown.
 */
using ICSharpCode.SharpZipLib.GZip;
using System;
using System.Net;
namespace RaltaDor.IceNet.Client.Studio.WebProxy.WebServiceClient
{
	public partial class StudioServiceWebServiceClient : Interface.IStudioServiceImpl, Interface.IStudioService
	{
		/// <summary>
		/// Asks the service to build the named report from the given parameters and hands back its
		/// content as bytes in xmlContent. xmlContent stays null unless the proxy reports success,
		/// so the returned ServiceResult, not the out value, is what tells the caller whether the
		/// call worked.
		/// </summary>
		public Interface.ServiceResult ReportCreate(string name, Interface.ReportParam[] parameters, out byte[] xmlContent)
		{
			this.LogMethodHeader("ReportCreate");
			// Request logging summarises rather than dumps its inputs: strings are wrapped in
			// brackets and arrays are reduced to a length. Three parameters log as <Array,
			// Length=3> and a null array as <Array, null>. A null name logs as [] because string
			// concatenation treats null as empty. This call sits outside the try, so an exception
			// while logging reaches the caller.
			this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[]
			{
				"name",
				"[" + name + "]",
				"parameters",
				"<Array, " + ((parameters == null) ? "null" : ("Length=" + parameters.Length)) + ">"
			});
			Interface.ServiceResult serviceResult = null;
			// The out value is set before the try so it is definitely assigned on every path,
			// including the catch, where it remains null.
			xmlContent = null;
			Interface.ServiceResult result;
			try
			{
				// Inputs are converted one by one before the call. An exception in any converter
				// skips the proxy call entirely, so the stored ticket is left unchanged.
				string name2 = StudioServiceWebServiceClient.Convert.ToWS_String(name);
				StudioWebService.ReportParam[] parameters2 = StudioServiceWebServiceClient.Convert.ToWS_Array_ReportParam(parameters);
				byte[] pXmlContent;
				// The current ticket is read as an argument, and the fresh ticket comes back
				// through the out into the same field. After this call, m_authenticationTicket
				// holds whatever the service returned, ready for the next request.
				StudioWebService.ServiceResult serviceResult2 = this.m_pProxy.ReportCreate(this.m_authenticationTicket, name2, parameters2, out pXmlContent, out this.m_authenticationTicket);
				// Output conversion is gated on the raw proxy flag, while the response logging
				// below checks the wrapped result built from it.
				if (serviceResult2.Success)
				{
					xmlContent = StudioServiceWebServiceClient.Convert.ToInterface_Array_Byte(pXmlContent);
				}
				// CreateServiceResult maps the proxy's result type onto the interface result type
				// that this method returns to its caller.
				serviceResult = this.CreateServiceResult(serviceResult2);
				// Service marks an outcome reported by the server. The catch uses Technical
				// instead, for exceptions thrown while preparing, sending or unpacking the call.
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					// Response logging mirrors request logging: the byte content is summarised by
					// length, for example <Array, Length=1024>, and is never written out.
					this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[]
					{
						"xmlContent",
						"<Array, " + ((xmlContent == null) ? "null" : ("Length=" + xmlContent.Length)) + ">"
					});
				}
			}
			catch (Exception ex)
			{
				// Any exception from conversion, the proxy call, output handling or the response
				// logging lands here and becomes a failed result instead of being rethrown. An out
				// value assigned before the throw keeps that value.
				serviceResult = this.CreateServiceResultFailed(ex);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
			}
			result = serviceResult;
			return result;
		}
		/// <summary>
		/// Reads the repository mode and four timestamps in one call. On any failure the caller
		/// gets Design, and default(DateTime), which is 0001-01-01 00:00:00, for every timestamp,
		/// so the returned result must be checked before these values are used.
		/// </summary>
		public Interface.ServiceResult RepositoryGetStatus(out Interface.RepositoryMode repositoryMode, out DateTime databaseTimestamp, out DateTime runtimeTimestamp, out DateTime modelTimestamp, out DateTime configTimestamp)
		{
			this.LogMethodHeader("RepositoryGetStatus");
			this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[0]);
			Interface.ServiceResult serviceResult = null;
			repositoryMode = Interface.RepositoryMode.Design;
			databaseTimestamp = default(DateTime);
			runtimeTimestamp = default(DateTime);
			modelTimestamp = default(DateTime);
			configTimestamp = default(DateTime);
			Interface.ServiceResult result;
			try
			{
				// The proxy-side locals are preset too, although the out call assigns them; they
				// use the same defaults as the interface values above.
				StudioWebService.RepositoryMode pRepositoryMode = StudioWebService.RepositoryMode.Design;
				DateTime pDatabaseTimestamp = default(DateTime);
				DateTime pRuntimeTimestamp = default(DateTime);
				DateTime pModelTimestamp = default(DateTime);
				DateTime pConfigTimestamp = default(DateTime);
				// All five values and the new ticket come back through out parameters in a single
				// round trip.
				StudioWebService.ServiceResult serviceResult2 = this.m_pProxy.RepositoryGetStatus(this.m_authenticationTicket, out pRepositoryMode, out pDatabaseTimestamp, out pRuntimeTimestamp, out pModelTimestamp, out pConfigTimestamp, out this.m_authenticationTicket);
				if (serviceResult2.Success)
				{
					// Each value is converted from the proxy's types only here, after success. On
					// failure, the defaults set before the try are what the caller receives.
					repositoryMode = StudioServiceWebServiceClient.Convert.ToInterface_RepositoryMode(pRepositoryMode);
					databaseTimestamp = StudioServiceWebServiceClient.Convert.ToInterface_DateTime(pDatabaseTimestamp);
					runtimeTimestamp = StudioServiceWebServiceClient.Convert.ToInterface_DateTime(pRuntimeTimestamp);
					modelTimestamp = StudioServiceWebServiceClient.Convert.ToInterface_DateTime(pModelTimestamp);
					configTimestamp = StudioServiceWebServiceClient.Convert.ToInterface_DateTime(pConfigTimestamp);
				}
				serviceResult = this.CreateServiceResult(serviceResult2);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					// DateTime.ToString follows the current culture, so the logged timestamps can
					// differ in format from one machine to another.
					this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[]
					{
						"repositoryMode",
						"[" + repositoryMode.ToString() + "]",
						"databaseTimestamp",
						"[" + databaseTimestamp.ToString() + "]",
						"runtimeTimestamp",
						"[" + runtimeTimestamp.ToString() + "]",
						"modelTimestamp",
						"[" + modelTimestamp.ToString() + "]",
						"configTimestamp",
						"[" + configTimestamp.ToString() + "]"
					});
				}
			}
			catch (Exception ex)
			{
				serviceResult = this.CreateServiceResultFailed(ex);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
			}
			result = serviceResult;
			return result;
		}
		/// <summary>
		/// Sends a new repository mode to the server. There is no output besides the result, so the
		/// response log line lists no parameters; the refreshed ticket is the only other effect on
		/// this client.
		/// </summary>
		public Interface.ServiceResult RepositorySetMode(Interface.RepositoryMode repositoryMode)
		{
			this.LogMethodHeader("RepositorySetMode");
			this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[]
			{
				"repositoryMode",
				"[" + repositoryMode.ToString() + "]"
			});
			Interface.ServiceResult serviceResult = null;
			Interface.ServiceResult result;
			try
			{
				StudioWebService.RepositoryMode pRepositoryMode = StudioServiceWebServiceClient.Convert.ToWS_RepositoryMode(repositoryMode);
				// Even a call that returns no payload still replaces the stored ticket.
				StudioWebService.ServiceResult serviceResult2 = this.m_pProxy.RepositorySetMode(this.m_authenticationTicket, pRepositoryMode, out this.m_authenticationTicket);
				_ = serviceResult2.Success;
				serviceResult = this.CreateServiceResult(serviceResult2);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[0]);
				}
			}
			catch (Exception ex)
			{
				serviceResult = this.CreateServiceResultFailed(ex);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
			}
			result = serviceResult;
			return result;
		}
		/// <summary>
		/// Runs a query in the folder given by folderId, passes maxResults to the service, and
		/// returns the matches as ObjectInfoEx entries in searchResult.
		/// </summary>
		public Interface.ServiceResult SearchObjects(string folderId, Interface.QueryInfo queryInfo, int maxResults, out Interface.ObjectInfoEx[] searchResult)
		{
			this.LogMethodHeader("SearchObjects");
			// queryInfo is logged only as a presence marker, <QueryInfo> or <QueryInfo, null>,
			// never with its contents. maxResults logs as its number, for example [50].
			this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[]
			{
				"folderId",
				"[" + folderId + "]",
				"queryInfo",
				"<QueryInfo" + ((queryInfo == null) ? ", null" : "") + ">",
				"maxResults",
				"[" + maxResults.ToString() + "]"
			});
			Interface.ServiceResult serviceResult = null;
			searchResult = null;
			Interface.ServiceResult result;
			try
			{
				string folderId2 = StudioServiceWebServiceClient.Convert.ToWS_String(folderId);
				// This method does not reject a null queryInfo or folderId. Each is handed to its
				// converter as is, and what the converters and the service do with it decides the
				// outcome.
				StudioWebService.QueryInfo queryInfo2 = StudioServiceWebServiceClient.Convert.ToWS_QueryInfo(queryInfo);
				int maxResults2 = StudioServiceWebServiceClient.Convert.ToWS_Int32(maxResults);
				StudioWebService.ObjectInfoEx[] searchResults;
				StudioWebService.ServiceResult serviceResult2 = this.m_pProxy.SearchObjects(this.m_authenticationTicket, folderId2, queryInfo2, maxResults2, out searchResults, out this.m_authenticationTicket);
				if (serviceResult2.Success)
				{
					// searchResult stays null when the server reports failure. On success it holds
					// the converted array, and the response log shows either null or its length.
					searchResult = StudioServiceWebServiceClient.Convert.ToInterface_Array_ObjectInfoEx(searchResults);
				}
				serviceResult = this.CreateServiceResult(serviceResult2);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[]
					{
						"searchResult",
						"<Array, " + ((searchResult == null) ? "null" : ("Length=" + searchResult.Length)) + ">"
					});
				}
			}
			catch (Exception ex)
			{
				serviceResult = this.CreateServiceResultFailed(ex);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
			}
			result = serviceResult;
			return result;
		}
		/// <summary>
		/// Sends a list of folder ids and a list of object ids, together with a target folder id,
		/// to the proxy's ServiceCopy. The two lists are converted and passed independently, so
		/// this method accepts either one being null or empty on its own.
		/// </summary>
		public Interface.ServiceResult ServiceCopy(string[] folderIdList, string[] objectIdList, string targetFolderId)
		{
			this.LogMethodHeader("ServiceCopy");
			// Only the sizes of the id lists are logged, for example <Array, Length=2> for two
			// folders, which keeps long id lists out of the log. The target id is logged in full.
			this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[]
			{
				"folderIdList",
				"<Array, " + ((folderIdList == null) ? "null" : ("Length=" + folderIdList.Length)) + ">",
				"objectIdList",
				"<Array, " + ((objectIdList == null) ? "null" : ("Length=" + objectIdList.Length)) + ">",
				"targetFolderId",
				"[" + targetFolderId + "]"
			});
			Interface.ServiceResult serviceResult = null;
			Interface.ServiceResult result;
			try
			{
				string[] folderIds = StudioServiceWebServiceClient.Convert.ToWS_Array_String(folderIdList);
				string[] objectIds = StudioServiceWebServiceClient.Convert.ToWS_Array_String(objectIdList);
				string targetFolderId2 = StudioServiceWebServiceClient.Convert.ToWS_String(targetFolderId);
				// Both lists and the target travel in a single request, which also carries the
				// ticket.
				StudioWebService.ServiceResult serviceResult2 = this.m_pProxy.ServiceCopy(this.m_authenticationTicket, folderIds, objectIds, targetFolderId2, out this.m_authenticationTicket);
				_ = serviceResult2.Success;
				serviceResult = this.CreateServiceResult(serviceResult2);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[0]);
				}
			}
			catch (Exception ex)
			{
				serviceResult = this.CreateServiceResultFailed(ex);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
			}
			result = serviceResult;
			return result;
		}
		/// <summary>
		/// Calls the proxy's ServiceImportDevelopmentModel with nothing but the ticket, and returns
		/// only the wrapped result.
		/// </summary>
		public Interface.ServiceResult ServiceImportDevelopmentModel()
		{
			this.LogMethodHeader("ServiceImportDevelopmentModel");
			this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[0]);
			Interface.ServiceResult serviceResult = null;
			Interface.ServiceResult result;
			try
			{
				StudioWebService.ServiceResult serviceResult2 = this.m_pProxy.ServiceImportDevelopmentModel(this.m_authenticationTicket, out this.m_authenticationTicket);
				_ = serviceResult2.Success;
				serviceResult = this.CreateServiceResult(serviceResult2);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[0]);
				}
			}
			catch (Exception ex)
			{
				serviceResult = this.CreateServiceResultFailed(ex);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
			}
			result = serviceResult;
			return result;
		}
		/// <summary>
		/// Sends only the ticket and gets a new one back. Apart from logging and the result, its
		/// only effect on this client is to replace m_authenticationTicket with the ticket the
		/// service returns.
		/// </summary>
		public Interface.ServiceResult ServiceKeepAlive()
		{
			this.LogMethodHeader("ServiceKeepAlive");
			this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[0]);
			Interface.ServiceResult serviceResult = null;
			Interface.ServiceResult result;
			try
			{
				StudioWebService.ServiceResult serviceResult2 = this.m_pProxy.ServiceKeepAlive(this.m_authenticationTicket, out this.m_authenticationTicket);
				_ = serviceResult2.Success;
				serviceResult = this.CreateServiceResult(serviceResult2);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[0]);
				}
			}
			catch (Exception ex)
			{
				serviceResult = this.CreateServiceResultFailed(ex);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
			}
			result = serviceResult;
			return result;
		}
		/// <summary>
		/// Has the same shape as ServiceCopy, with identical conversion and logging, but calls the
		/// proxy's ServiceMove. The two methods share no code, so a change to argument handling in
		/// one has to be repeated in the other.
		/// </summary>
		public Interface.ServiceResult ServiceMove(string[] folderIdList, string[] objectIdList, string targetFolderId)
		{
			this.LogMethodHeader("ServiceMove");
			this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[]
			{
				"folderIdList",
				"<Array, " + ((folderIdList == null) ? "null" : ("Length=" + folderIdList.Length)) + ">",
				"objectIdList",
				"<Array, " + ((objectIdList == null) ? "null" : ("Length=" + objectIdList.Length)) + ">",
				"targetFolderId",
				"[" + targetFolderId + "]"
			});
			Interface.ServiceResult serviceResult = null;
			Interface.ServiceResult result;
			try
			{
				string[] folderIds = StudioServiceWebServiceClient.Convert.ToWS_Array_String(folderIdList);
				string[] objectIds = StudioServiceWebServiceClient.Convert.ToWS_Array_String(objectIdList);
				string targetFolderId2 = StudioServiceWebServiceClient.Convert.ToWS_String(targetFolderId);
				StudioWebService.ServiceResult serviceResult2 = this.m_pProxy.ServiceMove(this.m_authenticationTicket, folderIds, objectIds, targetFolderId2, out this.m_authenticationTicket);
				_ = serviceResult2.Success;
				serviceResult = this.CreateServiceResult(serviceResult2);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[0]);
				}
			}
			catch (Exception ex)
			{
				serviceResult = this.CreateServiceResultFailed(ex);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
			}
			result = serviceResult;
			return result;
		}
		/// <summary>
		/// Asks the service to generate SQL bridge view text for the named packages, using the
		/// supplied type and table prefixes, the packagePrefix flag and the database server name.
		/// The result comes back as a single string.
		/// </summary>
		public Interface.ServiceResult SqlBridgeGenerateViews(string[] packageNames, string objTypePrefix, string relTypePrefix, bool packagePrefix, string tablePrefix, string databaseServer, out string sqlBridgeViews)
		{
			this.LogMethodHeader("SqlBridgeGenerateViews");
			// The boolean flag logs through ToString as [True] or [False]. String inputs log
			// verbatim, so an empty prefix and a null one both appear as [].
			this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[]
			{
				"packageNames",
				"<Array, " + ((packageNames == null) ? "null" : ("Length=" + packageNames.Length)) + ">",
				"objTypePrefix",
				"[" + objTypePrefix + "]",
				"relTypePrefix",
				"[" + relTypePrefix + "]",
				"packagePrefix",
				"[" + packagePrefix.ToString() + "]",
				"tablePrefix",
				"[" + tablePrefix + "]",
				"databaseServer",
				"[" + databaseServer + "]"
			});
			Interface.ServiceResult serviceResult = null;
			sqlBridgeViews = null;
			Interface.ServiceResult result;
			try
			{
				string[] packageNames2 = StudioServiceWebServiceClient.Convert.ToWS_Array_String(packageNames);
				string objTypePrefix2 = StudioServiceWebServiceClient.Convert.ToWS_String(objTypePrefix);
				string relTypePrefix2 = StudioServiceWebServiceClient.Convert.ToWS_String(relTypePrefix);
				bool packagePrefix2 = StudioServiceWebServiceClient.Convert.ToWS_Boolean(packagePrefix);
				string tablePrefix2 = StudioServiceWebServiceClient.Convert.ToWS_String(tablePrefix);
				string databaseServer2 = StudioServiceWebServiceClient.Convert.ToWS_String(databaseServer);
				string pSqlBridgeViews;
				// pSqlBridgeViews is read only when the proxy reports success.
				StudioWebService.ServiceResult serviceResult2 = this.m_pProxy.SqlBridgeGenerateViews(this.m_authenticationTicket, packageNames2, objTypePrefix2, relTypePrefix2, packagePrefix2, tablePrefix2, databaseServer2, out pSqlBridgeViews, out this.m_authenticationTicket);
				if (serviceResult2.Success)
				{
					sqlBridgeViews = StudioServiceWebServiceClient.Convert.ToInterface_String(pSqlBridgeViews);
				}
				serviceResult = this.CreateServiceResult(serviceResult2);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					// Unlike the array outputs, the generated view text is logged in full, so its
					// whole length goes into the log on every successful call.
					this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[]
					{
						"sqlBridgeViews",
						"[" + sqlBridgeViews + "]"
					});
				}
			}
			catch (Exception ex)
			{
				serviceResult = this.CreateServiceResultFailed(ex);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
			}
			result = serviceResult;
			return result;
		}
		/// <summary>
		/// Creates a vault from the given name, display name, description and type, and hands back
		/// the id the service assigned. id stays null unless the proxy reports success.
		/// </summary>
		public Interface.ServiceResult VaultCreate(string name, string displayName, string description, Interface.VaultType vaultType, out string id)
		{
			this.LogMethodHeader("VaultCreate");
			this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[]
			{
				"name",
				"[" + name + "]",
				"displayName",
				"[" + displayName + "]",
				"description",
				"[" + description + "]",
				"vaultType",
				"[" + vaultType.ToString() + "]"
			});
			Interface.ServiceResult serviceResult = null;
			id = null;
			Interface.ServiceResult result;
			try
			{
				string name2 = StudioServiceWebServiceClient.Convert.ToWS_String(name);
				string displayName2 = StudioServiceWebServiceClient.Convert.ToWS_String(displayName);
				string description2 = StudioServiceWebServiceClient.Convert.ToWS_String(description);
				// vaultType is mapped to the proxy's type by its converter, while the request log
				// above used the interface value's ToString.
				StudioWebService.VaultType vaultType2 = StudioServiceWebServiceClient.Convert.ToWS_VaultType(vaultType);
				string pId;
				// The new id arrives through pId alongside the refreshed ticket.
				StudioWebService.ServiceResult serviceResult2 = this.m_pProxy.VaultCreate(this.m_authenticationTicket, name2, displayName2, description2, vaultType2, out pId, out this.m_authenticationTicket);
				if (serviceResult2.Success)
				{
					id = StudioServiceWebServiceClient.Convert.ToInterface_String(pId);
				}
				serviceResult = this.CreateServiceResult(serviceResult2);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[]
					{
						"id",
						"[" + id + "]"
					});
				}
			}
			catch (Exception ex)
			{
				serviceResult = this.CreateServiceResultFailed(ex);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
			}
			result = serviceResult;
			return result;
		}
		/// <summary>
		/// Sends the vault id to the proxy's VaultDelete. Only the result and the refreshed ticket
		/// come back.
		/// </summary>
		public Interface.ServiceResult VaultDelete(string id)
		{
			this.LogMethodHeader("VaultDelete");
			this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[]
			{
				"id",
				"[" + id + "]"
			});
			Interface.ServiceResult serviceResult = null;
			Interface.ServiceResult result;
			try
			{
				string id2 = StudioServiceWebServiceClient.Convert.ToWS_String(id);
				StudioWebService.ServiceResult serviceResult2 = this.m_pProxy.VaultDelete(this.m_authenticationTicket, id2, out this.m_authenticationTicket);
				_ = serviceResult2.Success;
				serviceResult = this.CreateServiceResult(serviceResult2);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[0]);
				}
			}
			catch (Exception ex)
			{
				serviceResult = this.CreateServiceResultFailed(ex);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
			}
			result = serviceResult;
			return result;
		}
		/// <summary>
		/// Lists file content entries of the named vault, filtered by fileContentUuidPrefix, and
		/// turns the proxy's array into a List.
		/// </summary>
		public Interface.ServiceResult VaultGetFileContentInventory(string vaultName, string fileContentUuidPrefix, out System.Collections.Generic.List<Interface.FileContentInfo> fileContentInventory)
		{
			this.LogMethodHeader("VaultGetFileContentInventory");
			this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[]
			{
				"vaultName",
				"[" + vaultName + "]",
				"fileContentUuidPrefix",
				"[" + fileContentUuidPrefix + "]"
			});
			Interface.ServiceResult serviceResult = null;
			fileContentInventory = null;
			Interface.ServiceResult result;
			try
			{
				string vaultName2 = StudioServiceWebServiceClient.Convert.ToWS_String(vaultName);
				string fileContentUuidPrefix2 = StudioServiceWebServiceClient.Convert.ToWS_String(fileContentUuidPrefix);
				StudioWebService.FileContentInfo[] fileContentInfoArray;
				// fileContentInfoArray is converted only when the proxy reports success, so a
				// failed call leaves fileContentInventory null.
				StudioWebService.ServiceResult serviceResult2 = this.m_pProxy.VaultGetFileContentInventory(this.m_authenticationTicket, vaultName2, fileContentUuidPrefix2, out fileContentInfoArray, out this.m_authenticationTicket);
				if (serviceResult2.Success)
				{
					// The proxy returns an array but callers receive a List, so the response log
					// uses the <List, Count=n> form rather than the array Length form.
					fileContentInventory = StudioServiceWebServiceClient.Convert.ToInterface_List_FileContentInfo(fileContentInfoArray);
				}
				serviceResult = this.CreateServiceResult(serviceResult2);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[]
					{
						"fileContentInventory",
						"<List, " + ((fileContentInventory == null) ? "null" : ("Count=" + fileContentInventory.Count)) + ">"
					});
				}
			}
			catch (Exception ex)
			{
				serviceResult = this.CreateServiceResultFailed(ex);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
			}
			result = serviceResult;
			return result;
		}
		/// <summary>
		/// Variant of the inventory call that sends a uuid bound, an unreferenced-only flag and a
		/// result limit instead of a prefix. The output type, conversion and logging match
		/// VaultGetFileContentInventory.
		/// </summary>
		public Interface.ServiceResult VaultGetFileContentInventory2(string vaultName, string fileContentUuidGreaterThan, bool unreferencedOnly, int maxResults, out System.Collections.Generic.List<Interface.FileContentInfo> fileContentInventory)
		{
			this.LogMethodHeader("VaultGetFileContentInventory2");
			this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[]
			{
				"vaultName",
				"[" + vaultName + "]",
				"fileContentUuidGreaterThan",
				"[" + fileContentUuidGreaterThan + "]",
				"unreferencedOnly",
				"[" + unreferencedOnly.ToString() + "]",
				"maxResults",
				"[" + maxResults.ToString() + "]"
			});
			Interface.ServiceResult serviceResult = null;
			fileContentInventory = null;
			Interface.ServiceResult result;
			try
			{
				string vaultName2 = StudioServiceWebServiceClient.Convert.ToWS_String(vaultName);
				string fileContentUuidGreaterThan2 = StudioServiceWebServiceClient.Convert.ToWS_String(fileContentUuidGreaterThan);
				bool unreferencedOnly2 = StudioServiceWebServiceClient.Convert.ToWS_Boolean(unreferencedOnly);
				// This method makes no range check on maxResults before conversion; zero or
				// negative values reach the converter as given.
				int maxResults2 = StudioServiceWebServiceClient.Convert.ToWS_Int32(maxResults);
				StudioWebService.FileContentInfo[] fileContentInfoArray;
				StudioWebService.ServiceResult serviceResult2 = this.m_pProxy.VaultGetFileContentInventory2(this.m_authenticationTicket, vaultName2, fileContentUuidGreaterThan2, unreferencedOnly2, maxResults2, out fileContentInfoArray, out this.m_authenticationTicket);
				if (serviceResult2.Success)
				{
					fileContentInventory = StudioServiceWebServiceClient.Convert.ToInterface_List_FileContentInfo(fileContentInfoArray);
				}
				serviceResult = this.CreateServiceResult(serviceResult2);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[]
					{
						"fileContentInventory",
						"<List, " + ((fileContentInventory == null) ? "null" : ("Count=" + fileContentInventory.Count)) + ">"
					});
				}
			}
			catch (Exception ex)
			{
				serviceResult = this.CreateServiceResultFailed(ex);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
			}
			result = serviceResult;
			return result;
		}
		/// <summary>
		/// Fetches file content entries of a vault selected by a FileContentFilterInfo rather than
		/// by a prefix or bound, and converts the results the same way as the inventory calls. Its
		/// out parameter is named fileContentInventory, like theirs.
		/// </summary>
		public Interface.ServiceResult VaultGetFileContents(string vaultName, Interface.FileContentFilterInfo fileContentFilter, int maxResults, out System.Collections.Generic.List<Interface.FileContentInfo> fileContentInventory)
		{
			this.LogMethodHeader("VaultGetFileContents");
			// The filter is logged only as <FileContentFilterInfo> or <FileContentFilterInfo,
			// null>.
			this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[]
			{
				"vaultName",
				"[" + vaultName + "]",
				"fileContentFilter",
				"<FileContentFilterInfo" + ((fileContentFilter == null) ? ", null" : "") + ">",
				"maxResults",
				"[" + maxResults.ToString() + "]"
			});
			Interface.ServiceResult serviceResult = null;
			fileContentInventory = null;
			Interface.ServiceResult result;
			try
			{
				string vaultName2 = StudioServiceWebServiceClient.Convert.ToWS_String(vaultName);
				StudioWebService.FileContentFilterInfo fileContentFilter2 = StudioServiceWebServiceClient.Convert.ToWS_FileContentFilterInfo(fileContentFilter);
				int maxResults2 = StudioServiceWebServiceClient.Convert.ToWS_Int32(maxResults);
				StudioWebService.FileContentInfo[] fileContentInfoArray;
				StudioWebService.ServiceResult serviceResult2 = this.m_pProxy.VaultGetFileContents(this.m_authenticationTicket, vaultName2, fileContentFilter2, maxResults2, out fileContentInfoArray, out this.m_authenticationTicket);
				if (serviceResult2.Success)
				{
					fileContentInventory = StudioServiceWebServiceClient.Convert.ToInterface_List_FileContentInfo(fileContentInfoArray);
				}
				serviceResult = this.CreateServiceResult(serviceResult2);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[]
					{
						"fileContentInventory",
						"<List, " + ((fileContentInventory == null) ? "null" : ("Count=" + fileContentInventory.Count)) + ">"
					});
				}
			}
			catch (Exception ex)
			{
				serviceResult = this.CreateServiceResultFailed(ex);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
			}
			result = serviceResult;
			return result;
		}
		/// <summary>
		/// Fetches the VaultInfo for one vault id. vaultInfo stays null on failure, and the
		/// response log records only whether the converted object is null.
		/// </summary>
		public Interface.ServiceResult VaultGetInfo(string id, out Interface.VaultInfo vaultInfo)
		{
			this.LogMethodHeader("VaultGetInfo");
			this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[]
			{
				"id",
				"[" + id + "]"
			});
			Interface.ServiceResult serviceResult = null;
			vaultInfo = null;
			Interface.ServiceResult result;
			try
			{
				string id2 = StudioServiceWebServiceClient.Convert.ToWS_String(id);
				StudioWebService.VaultInfo webVaultInfo = null;
				StudioWebService.ServiceResult serviceResult2 = this.m_pProxy.VaultGetInfo(this.m_authenticationTicket, id2, out webVaultInfo, out this.m_authenticationTicket);
				if (serviceResult2.Success)
				{
					vaultInfo = StudioServiceWebServiceClient.Convert.ToInterface_VaultInfo(webVaultInfo);
				}
				serviceResult = this.CreateServiceResult(serviceResult2);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[]
					{
						"vaultInfo",
						"<VaultInfo" + ((vaultInfo == null) ? ", null" : "") + ">"
					});
				}
			}
			catch (Exception ex)
			{
				serviceResult = this.CreateServiceResultFailed(ex);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
			}
			result = serviceResult;
			return result;
		}
		/// <summary>
		/// Returns the vaults the service lists as an array of VaultInfo. On failure vaultList
		/// stays null; on success whatever array came back is converted and logged by length, for
		/// example &lt;Array, Length=0&gt; for none.
		/// </summary>
		public Interface.ServiceResult VaultGetList(out Interface.VaultInfo[] vaultList)
		{
			this.LogMethodHeader("VaultGetList");
			this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[0]);
			Interface.ServiceResult serviceResult = null;
			vaultList = null;
			Interface.ServiceResult result;
			try
			{
				StudioWebService.VaultInfo[] webVaultList = null;
				StudioWebService.ServiceResult serviceResult2 = this.m_pProxy.VaultGetList(this.m_authenticationTicket, out webVaultList, out this.m_authenticationTicket);
				if (serviceResult2.Success)
				{
					vaultList = StudioServiceWebServiceClient.Convert.ToInterface_Array_VaultInfo(webVaultList);
				}
				serviceResult = this.CreateServiceResult(serviceResult2);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[]
					{
						"vaultList",
						"<Array, " + ((vaultList == null) ? "null" : ("Length=" + vaultList.Length)) + ">"
					});
				}
			}
			catch (Exception ex)
			{
				serviceResult = this.CreateServiceResultFailed(ex);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
			}
			result = serviceResult;
			return result;
		}
		/// <summary>
		/// Fetches the parameters of the vault with the given id as an array of VaultParameter. It
		/// follows the same rules as the other array outputs: null on failure and length-only
		/// logging.
		/// </summary>
		public Interface.ServiceResult VaultGetParameters(string id, out Interface.VaultParameter[] vaultParameters)
		{
			this.LogMethodHeader("VaultGetParameters");
			this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[]
			{
				"id",
				"[" + id + "]"
			});
			Interface.ServiceResult serviceResult = null;
			vaultParameters = null;
			Interface.ServiceResult result;
			try
			{
				string id2 = StudioServiceWebServiceClient.Convert.ToWS_String(id);
				// The proxy local is preset to null even though the out call assigns it.
				StudioWebService.VaultParameter[] webVaultParameters = null;
				StudioWebService.ServiceResult serviceResult2 = this.m_pProxy.VaultGetParameters(this.m_authenticationTicket, id2, out webVaultParameters, out this.m_authenticationTicket);
				if (serviceResult2.Success)
				{
					vaultParameters = StudioServiceWebServiceClient.Convert.ToInterface_Array_VaultParameter(webVaultParameters);
				}
				serviceResult = this.CreateServiceResult(serviceResult2);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[]
					{
						"vaultParameters",
						"<Array, " + ((vaultParameters == null) ? "null" : ("Length=" + vaultParameters.Length)) + ">"
					});
				}
			}
			catch (Exception ex)
			{
				serviceResult = this.CreateServiceResultFailed(ex);
				this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
			}
			result = serviceResult;
			return result;
		}
	}
}
