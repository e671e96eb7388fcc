/*
 * Forwards service and vault administration requests from the interface layer to the SOAP-style
 * proxy in m_pProxy and turns each reply into a ServiceResult. Every public method follows the
 * same sequence: log the method name and request parameters, convert arguments to proxy types with
 * the nested Convert helpers, call the proxy, and convert any returned data back only when the
 * proxy reports success. The reply is then wrapped and logged, and response values are logged only
 * on success. Any exception inside the try block becomes a failed ServiceResult logged as a
 * technical failure, so such errors reach the caller as a result value instead of an exception.
 * Every call reads m_authenticationTicket and also receives it as an out argument, so each call
 * can replace the ticket that the next call sends. The Convert part shown here maps attribute
 * definition records, singly and as arrays, between the proxy and interface types.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient
{
	public partial class StudioServiceWebServiceClient : IStudioServiceImpl
	{
		/// <summary>
		/// Static, so one logger instance is created per type and shared by all client instances;
		/// it is obtained from LoggingUtils under a fixed category name.
		/// </summary>
		protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("svc.sb");

		/// <summary>
		/// Sends only the authentication ticket and returns no data beyond the ServiceResult
		/// status.
		/// </summary>
		public ServiceResult ServiceImportDevelopmentModel()
		{
			LogMethodHeader("ServiceImportDevelopmentModel");
			LogMethodParams(MethodParametersType.Request);
			// Starts as null, but both the try path and the catch path assign it before the
			// return.
			ServiceResult result = null;
			
			try
			{
				// The same field is passed as the input ticket and the out target, so the ticket
				// the proxy hands back replaces the stored one for all later calls on this
				// instance.
				var pWSServiceResult = m_pProxy.ServiceImportDevelopmentModel(
					m_authenticationTicket,
					out m_authenticationTicket);

				// The Service failure type marks problems the server reported in its reply, while
				// the catch block uses Technical for exceptions raised on the client side.
				result = CreateServiceResult(pWSServiceResult);
				LogServiceResult(result, FailedServiceResultType.Service);

				if (result.Success)
				{
					// No response values exist here, so only an empty response entry is logged,
					// and only when the call succeeded.
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception e)
			{
				// Catches failures from conversion, transport and result creation alike, so the
				// method returns a result instead of throwing.
				result = CreateServiceResultFailed(e);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}
			
			return result;
		}

		public ServiceResult ServiceKeepAlive()
		{
			// Same round trip as the other wrappers with no arguments; the visible effect on the
			// client is the refreshed authentication ticket.
			LogMethodHeader("ServiceKeepAlive");
			LogMethodParams(MethodParametersType.Request);
			ServiceResult result = null;
			
			try
			{
				var pWSServiceResult = m_pProxy.ServiceKeepAlive(
					m_authenticationTicket,
					out m_authenticationTicket);

				result = CreateServiceResult(pWSServiceResult);
				LogServiceResult(result, FailedServiceResultType.Service);

				if (result.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception e)
			{
				result = CreateServiceResultFailed(e);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}
			
			return result;
		}

		public ServiceResult ServiceMove(string[] folderIdList, string[] objectIdList, string targetFolderId)
		{
			LogMethodHeader("ServiceMove");
			// Arrays are logged only as null or their length, never their contents. A null
			// targetFolderId concatenates as an empty string, so both null and "" log as "[]".
			LogMethodParams(MethodParametersType.Request,
				"folderIdList", "<Array, " + (folderIdList == null ? "null" : "Length=" + folderIdList.Length) + ">",
				"objectIdList", "<Array, " + (objectIdList == null ? "null" : "Length=" + objectIdList.Length) + ">",
				"targetFolderId", "[" + targetFolderId + "]");
			ServiceResult result = null;
			
			try
			{
				// Conversions run inside the try block, so a failing conversion is reported as a
				// technical failure result rather than thrown.
				string[] pWSFolderIdList = Convert.ToWS_Array_String(folderIdList);
				string[] pWSObjectIdList = Convert.ToWS_Array_String(objectIdList);
				string pWSTargetFolderId = Convert.ToWS_String(targetFolderId);
				// Both id arrays and the target folder go out in a single request; this client
				// does not split or validate them.
				var pWSServiceResult = m_pProxy.ServiceMove(
					m_authenticationTicket,
					pWSFolderIdList,
					pWSObjectIdList,
					pWSTargetFolderId,
					out m_authenticationTicket);

				result = CreateServiceResult(pWSServiceResult);
				LogServiceResult(result, FailedServiceResultType.Service);

				if (result.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception e)
			{
				result = CreateServiceResultFailed(e);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}
			
			return result;
		}

		/// <summary>
		/// Returns the generated SQL text through sqlBridgeViews, which stays null unless the proxy
		/// reports success.
		/// </summary>
		public ServiceResult SqlBridgeGenerateViews(string[] packageNames, string objTypePrefix, string relTypePrefix, bool packagePrefix, string tablePrefix, string databaseServer, out string sqlBridgeViews)
		{
			LogMethodHeader("SqlBridgeGenerateViews");
			// The bool is logged through its string form, so packagePrefix appears as "[True]" or
			// "[False]".
			LogMethodParams(MethodParametersType.Request,
				"packageNames", "<Array, " + (packageNames == null ? "null" : "Length=" + packageNames.Length) + ">",
				"objTypePrefix", "[" + objTypePrefix + "]",
				"relTypePrefix", "[" + relTypePrefix + "]",
				"packagePrefix", "[" + packagePrefix + "]",
				"tablePrefix", "[" + tablePrefix + "]",
				"databaseServer", "[" + databaseServer + "]");
			ServiceResult result = null;
			// The out parameter must be definitely assigned on every path, including the catch
			// path, so it is cleared before the try block.
			sqlBridgeViews = null;
			
			try
			{
				string[] pWSPackageNames = Convert.ToWS_Array_String(packageNames);
				string pWSObjTypePrefix = Convert.ToWS_String(objTypePrefix);
				string pWSRelTypePrefix = Convert.ToWS_String(relTypePrefix);
				bool pWSPackagePrefix = Convert.ToWS_Boolean(packagePrefix);
				string pWSTablePrefix = Convert.ToWS_String(tablePrefix);
				string pWSDatabaseServer = Convert.ToWS_String(databaseServer);
				string pWSSqlBridgeViews = null;
				// The order of arguments follows the proxy signature: the ticket first, then the
				// inputs, then the data out parameter, and the new ticket last.
				var pWSServiceResult = m_pProxy.SqlBridgeGenerateViews(
					m_authenticationTicket,
					pWSPackageNames,
					pWSObjTypePrefix,
					pWSRelTypePrefix,
					pWSPackagePrefix,
					pWSTablePrefix,
					pWSDatabaseServer,
					out pWSSqlBridgeViews,
					out m_authenticationTicket);
				// Tests the proxy's own Success flag before conversion, so a failed reply never
				// fills the output even if the proxy set a value.
				if (pWSServiceResult.Success) { sqlBridgeViews = Convert.ToInterface_String(pWSSqlBridgeViews); }

				result = CreateServiceResult(pWSServiceResult);
				LogServiceResult(result, FailedServiceResultType.Service);

				if (result.Success)
				{
					// Logs the whole generated SQL text inside brackets, so a large result gives
					// an equally large log entry.
					LogMethodParams(MethodParametersType.Response,
						"sqlBridgeViews", "[" + sqlBridgeViews + "]");
				}
			}
			catch (Exception e)
			{
				result = CreateServiceResultFailed(e);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}
			
			return result;
		}

		/// <summary>
		/// On success, id receives the identifier the server returned for the new vault; otherwise
		/// it stays null.
		/// </summary>
		public ServiceResult VaultCreate(string name, string displayName, string description, VaultType vaultType, out string id)
		{
			LogMethodHeader("VaultCreate");
			LogMethodParams(MethodParametersType.Request,
				"name", "[" + name + "]",
				"displayName", "[" + displayName + "]",
				"description", "[" + description + "]",
				"vaultType", "[" + vaultType + "]");
			ServiceResult result = null;
			// Cleared up front so the out parameter is assigned even when an exception skips the
			// success branch.
			id = null;
			
			try
			{
				string pWSName = Convert.ToWS_String(name);
				string pWSDisplayName = Convert.ToWS_String(displayName);
				string pWSDescription = Convert.ToWS_String(description);
				// The interface enum is mapped to the proxy enum type by a dedicated converter
				// instead of being passed straight through.
				WebServiceClient.Proxy.VaultType pWSVaultType = Convert.ToWS_VaultType(vaultType);
				string pWSId = null;
				var pWSServiceResult = m_pProxy.VaultCreate(
					m_authenticationTicket,
					pWSName,
					pWSDisplayName,
					pWSDescription,
					pWSVaultType,
					out pWSId,
					out m_authenticationTicket);
				// The id is copied only from a successful proxy reply.
				if (pWSServiceResult.Success) { id = Convert.ToInterface_String(pWSId); }

				result = CreateServiceResult(pWSServiceResult);
				LogServiceResult(result, FailedServiceResultType.Service);

				if (result.Success)
				{
					LogMethodParams(MethodParametersType.Response,
						"id", "[" + id + "]");
				}
			}
			catch (Exception e)
			{
				result = CreateServiceResultFailed(e);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}
			
			return result;
		}

		public ServiceResult VaultDelete(string id)
		{
			// Sends only the vault id, and success carries no data back.
			LogMethodHeader("VaultDelete");
			LogMethodParams(MethodParametersType.Request,
				"id", "[" + id + "]");
			ServiceResult result = null;
			
			try
			{
				string pWSId = Convert.ToWS_String(id);
				var pWSServiceResult = m_pProxy.VaultDelete(
					m_authenticationTicket,
					pWSId,
					out m_authenticationTicket);

				result = CreateServiceResult(pWSServiceResult);
				LogServiceResult(result, FailedServiceResultType.Service);

				if (result.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception e)
			{
				result = CreateServiceResultFailed(e);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}
			
			return result;
		}

		public ServiceResult VaultGetFileContentInventory(string vaultName, string fileContentUuidPrefix, out List<FileContentInfo> fileContentInventory)
		{
			// The UUID prefix is passed to the server unchanged; any matching against it happens
			// on the server.
			LogMethodHeader("VaultGetFileContentInventory");
			LogMethodParams(MethodParametersType.Request,
				"vaultName", "[" + vaultName + "]",
				"fileContentUuidPrefix", "[" + fileContentUuidPrefix + "]");
			ServiceResult result = null;
			fileContentInventory = null;
			
			try
			{
				string pWSVaultName = Convert.ToWS_String(vaultName);
				string pWSFileContentUuidPrefix = Convert.ToWS_String(fileContentUuidPrefix);
				WebServiceClient.Proxy.FileContentInfo[] pWSFileContentInventory = null;
				var pWSServiceResult = m_pProxy.VaultGetFileContentInventory(
					m_authenticationTicket,
					pWSVaultName,
					pWSFileContentUuidPrefix,
					out pWSFileContentInventory,
					out m_authenticationTicket);
				// The proxy returns an array, which is converted into an interface-side List. For
				// example, three proxy entries are logged as "<List, Count=3>".
				if (pWSServiceResult.Success) { fileContentInventory = Convert.ToInterface_List_FileContentInfo(pWSFileContentInventory); }

				result = CreateServiceResult(pWSServiceResult);
				LogServiceResult(result, FailedServiceResultType.Service);

				if (result.Success)
				{
					LogMethodParams(MethodParametersType.Response,
						"fileContentInventory", "<List, " + (fileContentInventory == null ? "null" : "Count=" + fileContentInventory.Count) + ">");
				}
			}
			catch (Exception e)
			{
				result = CreateServiceResultFailed(e);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}
			
			return result;
		}

		/// <summary>
		/// The lower UUID bound, the unreferencedOnly flag and maxResults go to the server
		/// unchanged; this method applies no limit or ordering itself.
		/// </summary>
		public ServiceResult VaultGetFileContentInventory2(string vaultName, string fileContentUuidGreaterThan, bool unreferencedOnly, int maxResults, out List<FileContentInfo> fileContentInventory)
		{
			LogMethodHeader("VaultGetFileContentInventory2");
			LogMethodParams(MethodParametersType.Request,
				"vaultName", "[" + vaultName + "]",
				"fileContentUuidGreaterThan", "[" + fileContentUuidGreaterThan + "]",
				"unreferencedOnly", "[" + unreferencedOnly + "]",
				"maxResults", "[" + maxResults + "]");
			ServiceResult result = null;
			fileContentInventory = null;
			
			try
			{
				string pWSVaultName = Convert.ToWS_String(vaultName);
				string pWSFileContentUuidGreaterThan = Convert.ToWS_String(fileContentUuidGreaterThan);
				bool pWSUnreferencedOnly = Convert.ToWS_Boolean(unreferencedOnly);
				// maxResults is passed through a converter even though both sides use int, keeping
				// every argument on the same conversion path.
				int pWSMaxResults = Convert.ToWS_Int32(maxResults);
				WebServiceClient.Proxy.FileContentInfo[] pWSFileContentInventory = null;
				var pWSServiceResult = m_pProxy.VaultGetFileContentInventory2(
					m_authenticationTicket,
					pWSVaultName,
					pWSFileContentUuidGreaterThan,
					pWSUnreferencedOnly,
					pWSMaxResults,
					out pWSFileContentInventory,
					out m_authenticationTicket);
				// As in the other queries, the inventory is converted only after the proxy reports
				// success.
				if (pWSServiceResult.Success) { fileContentInventory = Convert.ToInterface_List_FileContentInfo(pWSFileContentInventory); }

				result = CreateServiceResult(pWSServiceResult);
				LogServiceResult(result, FailedServiceResultType.Service);

				if (result.Success)
				{
					LogMethodParams(MethodParametersType.Response,
						"fileContentInventory", "<List, " + (fileContentInventory == null ? "null" : "Count=" + fileContentInventory.Count) + ">");
				}
			}
			catch (Exception e)
			{
				result = CreateServiceResultFailed(e);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}
			
			return result;
		}

		public ServiceResult VaultGetFileContents(string vaultName, FileContentFilterInfo fileContentFilter, int maxResults, out List<FileContentInfo> fileContentInventory)
		{
			LogMethodHeader("VaultGetFileContents");
			// The filter object is logged only as present or null, for example
			// "<FileContentFilterInfo>" or "<FileContentFilterInfo, null>", never its fields.
			LogMethodParams(MethodParametersType.Request,
				"vaultName", "[" + vaultName + "]",
				"fileContentFilter", "<FileContentFilterInfo" + (fileContentFilter == null ? ", null" : "") + ">",
				"maxResults", "[" + maxResults + "]");
			ServiceResult result = null;
			fileContentInventory = null;
			
			try
			{
				string pWSVaultName = Convert.ToWS_String(vaultName);
				// The whole filter is converted to its proxy counterpart before the call; its
				// matching is done by the server.
				WebServiceClient.Proxy.FileContentFilterInfo pWSFileContentFilter = Convert.ToWS_FileContentFilterInfo(fileContentFilter);
				int pWSMaxResults = Convert.ToWS_Int32(maxResults);
				WebServiceClient.Proxy.FileContentInfo[] pWSFileContentInventory = null;
				var pWSServiceResult = m_pProxy.VaultGetFileContents(
					m_authenticationTicket,
					pWSVaultName,
					pWSFileContentFilter,
					pWSMaxResults,
					out pWSFileContentInventory,
					out m_authenticationTicket);
				// The output keeps its null default unless the proxy reports success.
				if (pWSServiceResult.Success) { fileContentInventory = Convert.ToInterface_List_FileContentInfo(pWSFileContentInventory); }

				result = CreateServiceResult(pWSServiceResult);
				LogServiceResult(result, FailedServiceResultType.Service);

				if (result.Success)
				{
					LogMethodParams(MethodParametersType.Response,
						"fileContentInventory", "<List, " + (fileContentInventory == null ? "null" : "Count=" + fileContentInventory.Count) + ">");
				}
			}
			catch (Exception e)
			{
				result = CreateServiceResultFailed(e);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}
			
			return result;
		}

		public ServiceResult VaultGetInfo(string id, out VaultInfo vaultInfo)
		{
			// Looks up one vault by id and returns its description through vaultInfo.
			LogMethodHeader("VaultGetInfo");
			LogMethodParams(MethodParametersType.Request,
				"id", "[" + id + "]");
			ServiceResult result = null;
			vaultInfo = null;
			
			try
			{
				string pWSId = Convert.ToWS_String(id);
				WebServiceClient.Proxy.VaultInfo pWSVaultInfo = null;
				var pWSServiceResult = m_pProxy.VaultGetInfo(
					m_authenticationTicket,
					pWSId,
					out pWSVaultInfo,
					out m_authenticationTicket);
				// The proxy record is mapped to the interface VaultInfo only for a successful
				// reply.
				if (pWSServiceResult.Success) { vaultInfo = Convert.ToInterface_VaultInfo(pWSVaultInfo); }

				result = CreateServiceResult(pWSServiceResult);
				LogServiceResult(result, FailedServiceResultType.Service);

				if (result.Success)
				{
					// Only the presence of vaultInfo is logged, not its contents.
					LogMethodParams(MethodParametersType.Response,
						"vaultInfo", "<VaultInfo" + (vaultInfo == null ? ", null" : "") + ">");
				}
			}
			catch (Exception e)
			{
				result = CreateServiceResultFailed(e);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}
			
			return result;
		}

		public ServiceResult VaultGetList(out VaultInfo[] vaultList)
		{
			// Sends only the ticket and receives every vault the server returns.
			LogMethodHeader("VaultGetList");
			LogMethodParams(MethodParametersType.Request);
			ServiceResult result = null;
			vaultList = null;
			
			try
			{
				WebServiceClient.Proxy.VaultInfo[] pWSVaultList = null;
				var pWSServiceResult = m_pProxy.VaultGetList(
					m_authenticationTicket,
					out pWSVaultList,
					out m_authenticationTicket);
				// Converts the proxy array into the interface array type, again only on success.
				if (pWSServiceResult.Success) { vaultList = Convert.ToInterface_Array_VaultInfo(pWSVaultList); }

				result = CreateServiceResult(pWSServiceResult);
				LogServiceResult(result, FailedServiceResultType.Service);

				if (result.Success)
				{
					// Logged as a length, for example "<Array, Length=2>" for two vaults, or
					// "<Array, null>".
					LogMethodParams(MethodParametersType.Response,
						"vaultList", "<Array, " + (vaultList == null ? "null" : "Length=" + vaultList.Length) + ">");
				}
			}
			catch (Exception e)
			{
				result = CreateServiceResultFailed(e);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}
			
			return result;
		}

		public ServiceResult VaultGetParameters(string id, out VaultParameter[] vaultParameters)
		{
			// Reads the parameter set of the vault with the given id.
			LogMethodHeader("VaultGetParameters");
			LogMethodParams(MethodParametersType.Request,
				"id", "[" + id + "]");
			ServiceResult result = null;
			vaultParameters = null;
			
			try
			{
				string pWSId = Convert.ToWS_String(id);
				WebServiceClient.Proxy.VaultParameter[] pWSVaultParameters = null;
				var pWSServiceResult = m_pProxy.VaultGetParameters(
					m_authenticationTicket,
					pWSId,
					out pWSVaultParameters,
					out m_authenticationTicket);
				// The parameters are copied into interface types only when the proxy reports
				// success.
				if (pWSServiceResult.Success) { vaultParameters = Convert.ToInterface_Array_VaultParameter(pWSVaultParameters); }

				result = CreateServiceResult(pWSServiceResult);
				LogServiceResult(result, FailedServiceResultType.Service);

				if (result.Success)
				{
					LogMethodParams(MethodParametersType.Response,
						"vaultParameters", "<Array, " + (vaultParameters == null ? "null" : "Length=" + vaultParameters.Length) + ">");
				}
			}
			catch (Exception e)
			{
				result = CreateServiceResultFailed(e);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}
			
			return result;
		}

		public ServiceResult VaultGetProtocolInfoByName(string name, out VaultProtocolInfo vaultProtocolInfo)
		{
			// Looks up protocol information by name rather than by id, unlike the other vault
			// queries.
			LogMethodHeader("VaultGetProtocolInfoByName");
			LogMethodParams(MethodParametersType.Request,
				"name", "[" + name + "]");
			ServiceResult result = null;
			vaultProtocolInfo = null;
			
			try
			{
				string pWSName = Convert.ToWS_String(name);
				WebServiceClient.Proxy.VaultProtocolInfo pWSVaultProtocolInfo = null;
				var pWSServiceResult = m_pProxy.VaultGetProtocolInfoByName(
					m_authenticationTicket,
					pWSName,
					out pWSVaultProtocolInfo,
					out m_authenticationTicket);
				// Maps the proxy protocol record to the interface type on success only.
				if (pWSServiceResult.Success) { vaultProtocolInfo = Convert.ToInterface_VaultProtocolInfo(pWSVaultProtocolInfo); }

				result = CreateServiceResult(pWSServiceResult);
				LogServiceResult(result, FailedServiceResultType.Service);

				if (result.Success)
				{
					LogMethodParams(MethodParametersType.Response,
						"vaultProtocolInfo", "<VaultProtocolInfo" + (vaultProtocolInfo == null ? ", null" : "") + ">");
				}
			}
			catch (Exception e)
			{
				result = CreateServiceResultFailed(e);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}
			
			return result;
		}

		public ServiceResult VaultSetParameters(string id, VaultParameter[] vaultParameters)
		{
			// Writes parameters for one vault; success carries no data back.
			LogMethodHeader("VaultSetParameters");
			LogMethodParams(MethodParametersType.Request,
				"id", "[" + id + "]",
				"vaultParameters", "<Array, " + (vaultParameters == null ? "null" : "Length=" + vaultParameters.Length) + ">");
			ServiceResult result = null;
			
			try
			{
				string pWSId = Convert.ToWS_String(id);
				// The whole interface array is converted to proxy parameter records before the
				// request is sent.
				WebServiceClient.Proxy.VaultParameter[] pWSVaultParameters = Convert.ToWS_Array_VaultParameter(vaultParameters);
				var pWSServiceResult = m_pProxy.VaultSetParameters(
					m_authenticationTicket,
					pWSId,
					pWSVaultParameters,
					out m_authenticationTicket);

				result = CreateServiceResult(pWSServiceResult);
				LogServiceResult(result, FailedServiceResultType.Service);

				if (result.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception e)
			{
				result = CreateServiceResultFailed(e);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}
			
			return result;
		}

		/// <summary>
		/// Sends a complete VaultInfo record to the server; success carries no data back.
		/// </summary>
		public ServiceResult VaultUpdate(VaultInfo vaultInfo)
		{
			LogMethodHeader("VaultUpdate");
			LogMethodParams(MethodParametersType.Request,
				"vaultInfo", "<VaultInfo" + (vaultInfo == null ? ", null" : "") + ">");
			ServiceResult result = null;
			
			try
			{
				// The interface record is mapped field by field into a new proxy VaultInfo by the
				// converter.
				WebServiceClient.Proxy.VaultInfo pWSVaultInfo = Convert.ToWS_VaultInfo(vaultInfo);
				var pWSServiceResult = m_pProxy.VaultUpdate(
					m_authenticationTicket,
					pWSVaultInfo,
					out m_authenticationTicket);

				result = CreateServiceResult(pWSServiceResult);
				LogServiceResult(result, FailedServiceResultType.Service);

				if (result.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception e)
			{
				result = CreateServiceResultFailed(e);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}
			
			return result;
		}

		
		internal static partial class Convert
		{

			/// <summary>
			/// Builds a new interface record by copying each field through its matching converter.
			/// input is dereferenced directly, so a null argument throws NullReferenceException.
			/// </summary>
			public static AttrDefInfo ToInterface_AttrDefInfo(WebServiceClient.Proxy.AttrDefInfo input)
			{
				return new AttrDefInfo()
				{
					Id = ToInterface_String(input.Id),
					Name = ToInterface_String(input.Name),
					DisplayName = ToInterface_String(input.DisplayName),
					Description = ToInterface_String(input.Description),
					StorageType = ToInterface_AttrStorageType(input.StorageType),
					ObjTypeId = ToInterface_String(input.ObjTypeId),
					AttrTypeId = ToInterface_String(input.AttrTypeId),
					AttrTypeName = ToInterface_String(input.AttrTypeName),
					AttrTypeDisplayName = ToInterface_String(input.AttrTypeDisplayName),
					AttrTypeUom = ToInterface_String(input.AttrTypeUom),
					AttrTypeRangeSpec = ToInterface_String(input.AttrTypeRangeSpec),
					AttrTypeValueType = ToInterface_AttrValueType(input.AttrTypeValueType)
				};
			}

			/// <summary>
			/// Mirrors ToInterface_AttrDefInfo in the other direction, converting the storage and
			/// value type enums with their own helpers. As there, a null input throws.
			/// </summary>
			public static WebServiceClient.Proxy.AttrDefInfo ToWS_AttrDefInfo(AttrDefInfo input)
			{
				return new WebServiceClient.Proxy.AttrDefInfo()
				{
					Id = ToWS_String(input.Id),
					Name = ToWS_String(input.Name),
					DisplayName = ToWS_String(input.DisplayName),
					Description = ToWS_String(input.Description),
					StorageType = ToWS_AttrStorageType(input.StorageType),
					ObjTypeId = ToWS_String(input.ObjTypeId),
					AttrTypeId = ToWS_String(input.AttrTypeId),
					AttrTypeName = ToWS_String(input.AttrTypeName),
					AttrTypeDisplayName = ToWS_String(input.AttrTypeDisplayName),
					AttrTypeUom = ToWS_String(input.AttrTypeUom),
					AttrTypeRangeSpec = ToWS_String(input.AttrTypeRangeSpec),
					AttrTypeValueType = ToWS_AttrValueType(input.AttrTypeValueType),
				};
			}

			/// <summary>
			/// Returns an empty array rather than null for a null input, so callers can iterate the
			/// result without a null check.
			/// </summary>
			public static AttrDefInfo[] ToInterface_Array_AttrDefInfo(WebServiceClient.Proxy.AttrDefInfo[] input)
			{
				// For example, a null proxy array gives AttrDefInfo[0], while a proxy array of two
				// records gives two converted records in the same order.
				if (input == null) { return new AttrDefInfo[0]; }
				List<AttrDefInfo> result = new List<AttrDefInfo>();
				// Each element goes through ToInterface_AttrDefInfo, so a null element inside a
				// non-null array throws, and the catch block of the calling wrapper reports it as
				// a technical failure.
				for (int i = 0; i < input.Length; i++) { result.Add(ToInterface_AttrDefInfo(input[i])); }
				return result.ToArray();
			}
		}
	}
}
