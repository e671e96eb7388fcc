using System;
using System.Diagnostics.CodeAnalysis;
using System.Web.Services;
using System.Xml.Serialization;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Web.Service.TicketBased;

namespace RaltaDor.IceNet.Studio.Web.Service
{
	/// <summary>
	/// The IceNet studio service.
	/// </summary>
	public partial class StudioServiceWebService : TicketBasedWebService
	{
		/// <summary>
		/// Gets the status of the repository.
		/// </summary>
		/// <param name="authTicket">Used for authentication.</param>
		/// <param name="repositoryMode">The mode of the connected repository.</param>
		/// <param name="databaseTimestamp">The database version-timestamp.</param>
		/// <param name="runtimeTimestamp">The runtime version-timestamp.</param>
		/// <param name="modelTimestamp">The model version-timestamp.</param>
		/// <param name="configTimestamp">The config version-timestamp.</param>
		/// <param name="authTicketUpdate">Used for authentication purposes.</param>
		/// <returns>The service result.</returns>
		[WebMethod]
		public ServiceResult RepositoryGetStatus(
			[XmlElement("AuthTicket")] string authTicket,
			[XmlElement("RepositoryMode")] out RepositoryMode repositoryMode,
			[XmlElement("DatabaseTimestamp")] out DateTime databaseTimestamp,
			[XmlElement("RuntimeTimestamp")] out DateTime runtimeTimestamp,
			[XmlElement("ModelTimestamp")] out DateTime modelTimestamp,
			[XmlElement("ConfigTimestamp")] out DateTime configTimestamp,
			[XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
		{
			// Every web method here follows one pattern: log the request, authenticate, create a
			// fresh domain service, convert arguments to core types, call, convert results back,
			// and log. Exceptions never leave the method; they become a failed ServiceResult.
			LogMethodHeader("RepositoryGetStatus");
			LogMethodParams(MethodParametersType.Request);
			ServiceResult serviceResult = null;

			// Out parameters must be assigned on every path, including the early return in catch.
			// Presetting the ticket means a failed call echoes the caller's own ticket back
			// unchanged.
			authTicketUpdate = authTicket;
			// These defaults are what the client receives when the call fails. The mode then reads
			// Design and every timestamp is DateTime.MinValue, so clients must check the
			// ServiceResult before trusting them.
			repositoryMode = RepositoryMode.Design;
			databaseTimestamp = new DateTime();
			runtimeTimestamp = new DateTime();
			modelTimestamp = new DateTime();
			configTimestamp = new DateTime();

			try
			{
				// Authentication runs before the domain service is created. If it throws, the
				// catch returns a failed result and no repository work is done. On success it
				// replaces the preset ticket with the updated one.
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				//Initialize service...
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				// Both providers are attached before any domain call, so the domain service can
				// reach authorization and infrastructure for this request. A new service instance
				// is created per call, so handlers never accumulate on a shared object.
				service.RequestAuthorizationProvider += RequestAuthorizationProvider;
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// Locals hold the core-typed results, which are converted to the web-service types
				// only after the call succeeds.
				RaltaDor.IceNet.Core.Database.RepositoryMode coreRepositoryMode =
					new RaltaDor.IceNet.Core.Database.RepositoryMode();
				DateTime coreDatabaseTimestamp = new DateTime();
				DateTime coreRuntimeTimestamp = new DateTime();
				DateTime coreModelTimestamp = new DateTime();
				DateTime coreConfigTimestamp = new DateTime();

				service.RepositoryGetStatus(
					out coreRepositoryMode,
					out coreDatabaseTimestamp,
					out coreRuntimeTimestamp,
					out coreModelTimestamp,
					out coreConfigTimestamp);

				// Conversion happens inside the try, so a conversion failure is reported as a
				// failed result rather than an unhandled fault.
				repositoryMode = Convert.ToWS_RepositoryMode(
					coreRepositoryMode);
				databaseTimestamp = Convert.ToWS_DateTime(coreDatabaseTimestamp);
				runtimeTimestamp = Convert.ToWS_DateTime(coreRuntimeTimestamp);
				modelTimestamp = Convert.ToWS_DateTime(coreModelTimestamp);
				configTimestamp = Convert.ToWS_DateTime(coreConfigTimestamp);
			}
			catch (Exception e)
			{
				// The exception is logged under the method name, then turned into a failed result.
				// Nothing is rethrown to the SOAP layer.
				LogException("RepositoryGetStatus", e);
				serviceResult = CreateServiceResultFailed(e);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			// The passed result and the response parameters are logged only on the success path;
			// the failure path logs just the result.
			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(
				MethodParametersType.Response,
				"repositoryMode", "[" + repositoryMode.ToString() + "]",
				"databaseTimestamp", "[" + databaseTimestamp.ToString() + "]",
				"runtimeTimestamp", "[" + runtimeTimestamp.ToString() + "]",
				"modelTimestamp", "[" + modelTimestamp.ToString() + "]",
				"configTimestamp", "[" + configTimestamp.ToString() + "]");
			return serviceResult;
		}

		/// <summary>
		/// Sets the repository mode.
		/// </summary>
		/// <param name="authTicket">Used for authentication.</param>
		/// <param name="repositoryMode">The mode of the connected repository.</param>
		/// <param name="authTicketUpdate">Used for authentication purposes.</param>
		/// <returns>The service result.</returns>
		[WebMethod]
		public ServiceResult RepositorySetMode(
			[XmlElement("AuthTicket")] string authTicket,
			[XmlElement("RepositoryMode")] RepositoryMode repositoryMode,
			[XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
		{
			LogMethodHeader("RepositorySetMode");
			// The requested mode is logged before authentication, so every attempt appears in the
			// log, including rejected ones.
			LogMethodParams(
				MethodParametersType.Request,
				"repositoryMode", "[" + repositoryMode.ToString() + "]");
			ServiceResult serviceResult = null;

			// Echoes the incoming ticket if authentication or the mode change fails.
			authTicketUpdate = authTicket;

			try
			{
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				//Initialize service...
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				service.RequestAuthorizationProvider += RequestAuthorizationProvider;
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// The web-service enum is mapped to the core database enum before the call. A
				// value the mapping cannot handle fails inside the try and yields a failed result.
				RaltaDor.IceNet.Core.Database.RepositoryMode coreRepositoryMode =
					Convert.ToCore_RepositoryMode(repositoryMode);

				service.RepositorySetMode(
					coreRepositoryMode);
			}
			catch (Exception e)
			{
				LogException("RepositorySetMode", e);
				serviceResult = CreateServiceResultFailed(e);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);
			return serviceResult;
		}

		/// <summary>
		/// Resets the common cache database table.
		/// </summary>
		/// <param name="authTicket">Used for authentication.</param>
		/// <param name="authTicketUpdate">Used for authentication.</param>
		/// <returns>The service result.</returns>
		[WebMethod(Description = "Resets the common cache database table.")]
		public ServiceResult ResetCommonCache(
			[XmlElement("AuthTicket")] string authTicket,
			[XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
		{
			LogMethodHeader("ResetCommonCache");
			LogMethodParams(MethodParametersType.Request);

			ServiceResult serviceResult = null;

			// The ticket is preset so the failure path still returns a ticket to the client.
			authTicketUpdate = authTicket;
			try
			{
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				//Initialize service...
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				service.RequestAuthorizationProvider += RequestAuthorizationProvider;
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// Takes no arguments; its whole effect is on the common cache, after
				// authentication has succeeded.
				service.ResetCommonCache();
			}
			catch (Exception e)
			{
				LogException("ResetCommonCache", e);
				serviceResult = CreateServiceResultFailed(e);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);
			return serviceResult;
		}

		/// <summary>
		/// Resets the config timestamp of the caches.
		/// </summary>
		/// <param name="authTicket">Used for authentication.</param>
		/// <param name="authTicketUpdate">Used for authentication purposes.</param>
		/// <returns>The service result.</returns>
		[WebMethod(Description = "Resets the config timestamp of the caches.")]
		public ServiceResult ResetConfigTimestamp(
			[XmlElement("AuthTicket")] string authTicket,
			[XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
		{
			LogMethodHeader("ResetConfigTimestamp");
			LogMethodParams(MethodParametersType.Request);

			ServiceResult serviceResult = null;

			// The ticket is preset so the failure path still returns a ticket to the client.
			authTicketUpdate = authTicket;
			try
			{
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				//Initialize service...
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				service.RequestAuthorizationProvider += RequestAuthorizationProvider;
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// Takes no arguments; its whole effect is on the cache config timestamp, after
				// authentication has succeeded.
				service.ResetConfigTimestamp();
			}
			catch (Exception e)
			{
				LogException("ResetConfigTimestamp", e);
				serviceResult = CreateServiceResultFailed(e);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);
			return serviceResult;
		}

		/// <summary>
		/// Finds objects based on specific criteria.
		/// </summary>
		/// <param name="authTicket">Used for authentication.</param>
		/// <param name="folderId">The folder ID to look for objects in.</param>
		/// <param name="queryInfo">Additional criteria like querying subfolders or filtering by special IceNet types and object properties.</param>
		/// <param name="maxResults">The number of maximum results.</param>
		/// <param name="searchResult">A list containing the search results.</param>
		/// <param name="authTicketUpdate">Used for authentication.</param>
		/// <returns>The service result.</returns>
		[WebMethod(Description = "Finds objects based on specific criteria.")]
		public ServiceResult SearchObjects(
			[XmlElement("AuthTicket")] string authTicket,
			[XmlElement("FolderId")] string folderId,
			[XmlElement("QueryInfo")] QueryInfo queryInfo,
			[XmlElement("MaxResults")] int maxResults,
			[XmlElement("SearchResult")] out ObjectInfoEx[] searchResult,
			[XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
		{
			LogMethodHeader("SearchObjects");
			// Only whether queryInfo is null is logged, not its contents, so the log stays one
			// line per parameter.
			LogMethodParams(
				MethodParametersType.Request,
				"folderId", "[" + folderId + "]",
				"queryInfo", "<QueryInfo" + (queryInfo == null ? ", null" : "") + ">",
				"maxResults", "[" + maxResults.ToString() + "]");

			ServiceResult serviceResult = null;

			authTicketUpdate = authTicket;
			// On failure the client gets a null array, not an empty one.
			searchResult = null;
			try
			{
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				//Initialize service...
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				service.RequestAuthorizationProvider += RequestAuthorizationProvider;
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				string coreFolderId = Convert.ToCore_String(folderId);
				RaltaDor.IceNet.Domain.Development.Service.QueryInfo coreQueryInfo = Convert.ToCore_QueryInfo(queryInfo);
				// maxResults is passed through as given; any range rule such as zero or negative
				// values is left to the domain service.
				int coreMaxResults = Convert.ToCore_Int32(maxResults);
				RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] coreSearchResult = null;

				service.SearchObjects(
					coreFolderId,
					coreQueryInfo,
					coreMaxResults,
					out coreSearchResult);

				// The core array is converted into web-service ObjectInfoEx items. The response
				// log below handles a null result by writing "null" instead of a length.
				searchResult = Convert.ToWS_Array_ObjectInfoEx(
					coreSearchResult);
			}
			catch (Exception e)
			{
				LogException("SearchObjects", e);
				serviceResult = CreateServiceResultFailed(e);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			// Only the array length is logged, never the found objects.
			LogMethodParams(
				MethodParametersType.Response,
				"searchResult", "<Array, " + (searchResult == null ? "null" : "Length=" + searchResult.Length.ToString()) + ">");
			return serviceResult;
		}

		/// <summary>
		/// Finds objects based on specific criteria.
		/// </summary>
		/// <param name="authTicket">Used for authentication.</param>
		/// <param name="folderId">The folder ID to look for objects in.</param>
		/// <param name="queryInfo">Additional criteria like querying subfolders or filtering by special IceNet types and object properties.</param>
		/// <param name="offset">The number of results to skip.</param>
		/// <param name="maxResults">The number of maximum results.</param>
		/// <param name="searchResult">The search result of objects.</param>
		/// <param name="totalCount">The total count of results matching the search criteria.</param>
		/// <param name="authTicketUpdate">Used for authentication.</param>
		/// <returns>The service result.</returns>
		[WebMethod(Description = "Finds objects based on specific criteria.")]
		public ServiceResult SearchObjectsEx(
			[XmlElement("AuthTicket")] string authTicket,
			[XmlElement("FolderId")] string folderId,
			[XmlElement("QueryInfo")] QueryInfo queryInfo,
			[XmlElement("Offset")] int offset,
			[XmlElement("MaxResults")] int maxResults,
			[XmlElement("SearchResult")] out ObjectInfoEx[] searchResult,
			[XmlElement("TotalCount")] out int totalCount,
			[XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
		{
			LogMethodHeader("SearchObjectsEx");
			// Only whether queryInfo is null is logged, not its contents.
			LogMethodParams(
				MethodParametersType.Request,
				"folderId", "[" + folderId + "]",
				"queryInfo", "<QueryInfo" + (queryInfo == null ? ", null" : "") + ">",
				"offset", "[" + offset.ToString() + "]",
				"maxResults", "[" + maxResults.ToString() + "]");

			ServiceResult serviceResult = null;

			authTicketUpdate = authTicket;
			// On failure the client gets a null array and a total count of 0.
			searchResult = null;
			totalCount = 0;
			try
			{
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				//Initialize service...
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				service.RequestAuthorizationProvider += RequestAuthorizationProvider;
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				string coreFolderId = Convert.ToCore_String(folderId);
				RaltaDor.IceNet.Domain.Development.Service.QueryInfo coreQueryInfo = Convert.ToCore_QueryInfo(queryInfo);
				// Offset and maxResults are passed through unchanged, so paging bounds are decided
				// by the domain service. For example, offset 20 with maxResults 10 requests the
				// third page of ten.
				int coreOffset = Convert.ToCore_Int32(offset);
				int coreMaxResults = Convert.ToCore_Int32(maxResults);
				RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] coreSearchResult = null;
				int coreTotalCount = 0;

				service.SearchObjectsEx(
					coreFolderId,
					coreQueryInfo,
					coreOffset,
					coreMaxResults,
					out coreSearchResult,
					out coreTotalCount);

				searchResult = Convert.ToWS_Array_ObjectInfoEx(
					coreSearchResult);
				// totalCount is the number of all matches, not the length of this page. With 45
				// matches, offset 40 and maxResults 10, the array holds 5 items and totalCount is
				// 45.
				totalCount = Convert.ToWS_Int32(coreTotalCount);
			}
			catch (Exception e)
			{
				LogException("SearchObjectsEx", e);
				serviceResult = CreateServiceResultFailed(e);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(
				MethodParametersType.Response,
				"searchResult", "<Array, " + (searchResult == null ? "null" : "Length=" + searchResult.Length.ToString()) + ">",
				"totalCount", "[" + totalCount.ToString() + "]");
			return serviceResult;
		}

		/// <summary>
		/// Copies folders and objects to a specific target folder.
		/// </summary>
		/// <param name="authTicket">Used for authentication.</param>
		/// <param name="folderIdList">The IDs of folders to copy.</param>
		/// <param name="objectIdList">The IDs of objects to copy.</param>
		/// <param name="targetFolderId">The target folder's ID to copy to. NULL references the root folder.</param>
		/// <param name="authTicketUpdate">Used for authentication.</param>
		/// <returns>The service result.</returns>
		[WebMethod(Description = "Copies folders and objects to a specific target folder.")]
		public ServiceResult ServiceCopy(
			[XmlElement("AuthTicket")] string authTicket,
			[XmlElement("FolderIdList")] string[] folderIdList,
			[XmlElement("ObjectIdList")] string[] objectIdList,
			[XmlElement("TargetFolderId")] string targetFolderId,
			[XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
		{
			LogMethodHeader("ServiceCopy");
			// Lists are logged as lengths only, and a null list is logged as "null", so a missing
			// list is told apart from an empty one.
			LogMethodParams(
				MethodParametersType.Request,
				"folderIdList", "<Array, " + (folderIdList == null ? "null" : "Length=" + folderIdList.Length.ToString()) + ">",
				"objectIdList", "<Array, " + (objectIdList == null ? "null" : "Length=" + objectIdList.Length.ToString()) + ">",
				"targetFolderId", "[" + targetFolderId + "]");

			ServiceResult serviceResult = null;

			// The ticket is preset so the failure path still returns a ticket to the client.
			authTicketUpdate = authTicket;
			try
			{
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				//Initialize service...
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				service.RequestAuthorizationProvider += RequestAuthorizationProvider;
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// Each list is converted separately; either may be null or empty, and the handling
				// of that is up to the domain service.
				string[] coreFolderIdList = Convert.ToCore_Array_String(folderIdList);
				string[] coreObjectIdList = Convert.ToCore_Array_String(objectIdList);
				// Per the parameter documentation, a null target folder means the root folder, so
				// null is passed through rather than rejected.
				string coreTargetFolderId = Convert.ToCore_String(targetFolderId);

				service.ServiceCopy(
					coreFolderIdList,
					coreObjectIdList,
					coreTargetFolderId);
			}
			catch (Exception e)
			{
				LogException("ServiceCopy", e);
				serviceResult = CreateServiceResultFailed(e);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);
			return serviceResult;
		}

		/// <summary>
		/// Imports the development model.
		/// </summary>
		/// <param name="authTicket">Used for authentication.</param>
		/// <param name="authTicketUpdate">Used for authentication purposes.</param>
		[WebMethod]
		public ServiceResult ServiceImportDevelopmentModel(
			[XmlElement("AuthTicket")] string authTicket,
			[XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
		{
			LogMethodHeader("ServiceImportDevelopmentModel");
			LogMethodParams(MethodParametersType.Request);
			ServiceResult serviceResult = null;

			// The ticket is preset so the failure path still returns a ticket to the client.
			authTicketUpdate = authTicket;
			try
			{
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				//Initialize service...
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				service.RequestAuthorizationProvider += RequestAuthorizationProvider;
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// The import takes no input from the request; it acts on the development model
				// known to the domain service.
				service.ServiceImportDevelopmentModel();
			}
			catch (Exception e)
			{
				LogException("ServiceImportDevelopmentModel", e);
				serviceResult = CreateServiceResultFailed(e);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);
			return serviceResult;
		}

		/// <summary>
		/// Keeps the service alive.
		/// </summary>
		/// <param name="authTicket">Used for authentication.</param>
		/// <param name="authTicketUpdate">Used for authentication purposes.</param>
		[WebMethod]
		public ServiceResult ServiceKeepAlive(
			[XmlElement("AuthTicket")] string authTicket,
			[XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
		{
			LogMethodHeader("ServiceKeepAlive");
			LogMethodParams(MethodParametersType.Request);
			ServiceResult serviceResult = null;

			// The ticket is preset so the failure path still returns a ticket to the client.
			authTicketUpdate = authTicket;
			try
			{
				// Even the keep-alive call authenticates first, so it also refreshes the ticket
				// returned to the client.
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				//Initialize service...
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				service.RequestAuthorizationProvider += RequestAuthorizationProvider;
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				service.ServiceKeepAlive();
			}
			catch (Exception e)
			{
				LogException("ServiceKeepAlive", e);
				serviceResult = CreateServiceResultFailed(e);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);
			return serviceResult;
		}

		/// <summary>
		/// Moves folders and objects to a new target folder.
		/// </summary>
		/// <param name="authTicket">Used for authentication.</param>
		/// <param name="folderIdList">The IDs of folders to move.</param>
		/// <param name="objectIdList">The IDs of objects to move.</param>
		/// <param name="targetFolderId">The target folder's ID to move to. NULL references the root folder.</param>
		/// <param name="authTicketUpdate">Used for authentication.</param>
		/// <returns>The service result.</returns>
		[WebMethod(Description = "Moves folders and objects to a new target folder.")]
		public ServiceResult ServiceMove(
			[XmlElement("AuthTicket")] string authTicket,
			[XmlElement("FolderIdList")] string[] folderIdList,
			[XmlElement("ObjectIdList")] string[] objectIdList,
			[XmlElement("TargetFolderId")] string targetFolderId,
			[XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
		{
			LogMethodHeader("ServiceMove");
			// Lists are logged as lengths only, with null shown as "null".
			LogMethodParams(
				MethodParametersType.Request,
				"folderIdList", "<Array, " + (folderIdList == null ? "null" : "Length=" + folderIdList.Length.ToString()) + ">",
				"objectIdList", "<Array, " + (objectIdList == null ? "null" : "Length=" + objectIdList.Length.ToString()) + ">",
				"targetFolderId", "[" + targetFolderId + "]");

			ServiceResult serviceResult = null;

			// The ticket is preset so the failure path still returns a ticket to the client.
			authTicketUpdate = authTicket;
			try
			{
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				//Initialize service...
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				service.RequestAuthorizationProvider += RequestAuthorizationProvider;
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// The conversion mirrors ServiceCopy; either list may be null or empty.
				string[] coreFolderIdList = Convert.ToCore_Array_String(folderIdList);
				string[] coreObjectIdList = Convert.ToCore_Array_String(objectIdList);
				// Per the parameter documentation, a null target folder means the root folder.
				string coreTargetFolderId = Convert.ToCore_String(targetFolderId);

				service.ServiceMove(
					coreFolderIdList,
					coreObjectIdList,
					coreTargetFolderId);
			}
			catch (Exception e)
			{
				LogException("ServiceMove", e);
				serviceResult = CreateServiceResultFailed(e);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);
			return serviceResult;
		}

		/// <summary>
		/// Generates SQL database scripts for SQL bridge views
		/// </summary>
		/// <param name="authTicket">Used for authentication.</param>
		/// <param name="packageNames">The names of the packages to export the SQL bridge views for.</param>
		/// <param name="objTypePrefix">A prefix to prepend the objecttypes.</param>
		/// <param name="relTypePrefix">A prefix to prepend the relationtypes.</param>
		/// <param name="packagePrefix">If true, the package name is used as prefix for each element</param>
		/// <param name="tablePrefix">A prefix to prepend the database tables.</param>
		/// <param name="databaseServer">If specified, the database server SQL function are exported during generation.</param>
		/// <param name="sqlBridgeViews">The generated SQL bridge views SQL document.</param>
		/// <param name="authTicketUpdate">Used for authentication.</param>
		/// <returns>The service result.</returns>
		[WebMethod]
		public ServiceResult SqlBridgeGenerateViews(
			[XmlElement("AuthTicket")] string authTicket,
			[XmlElement("PackageNames")] string[] packageNames,
			[XmlElement("ObjTypePrefix")] string objTypePrefix,
			[XmlElement("RelTypePrefix")] string relTypePrefix,
			[XmlElement("PackagePrefix")] bool packagePrefix,
			[XmlElement("TablePrefix")] string tablePrefix,
			[XmlElement("DatabaseServer")] string databaseServer,
			[XmlElement("SqlBridgeViews")] out string sqlBridgeViews,
			[XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
		{
			LogMethodHeader("SqlBridgeGenerateViews");
			// Only the count of package names is logged, while the prefixes and server are logged
			// as given.
			LogMethodParams(
				MethodParametersType.Request,
				"packageNames", "<Array, " + (packageNames == null ? "null" : "Length=" + packageNames.Length.ToString()) + ">",
				"objTypePrefix", "[" + objTypePrefix + "]",
				"relTypePrefix", "[" + relTypePrefix + "]",
				"packagePrefix", "[" + packagePrefix.ToString() + "]",
				"tablePrefix", "[" + tablePrefix + "]",
				"databaseServer", "[" + databaseServer + "]");

			ServiceResult serviceResult = null;

			// On failure the client receives a null SQL document.
			sqlBridgeViews = null;
			authTicketUpdate = authTicket;
			try
			{
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				//Initialize service...
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				service.RequestAuthorizationProvider += RequestAuthorizationProvider;
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				string[] corePackageNames = Convert.ToCore_Array_String(
					packageNames);
				string coreObjTypePrefix = Convert.ToCore_String(
					objTypePrefix);
				string coreRelTypePrefix = Convert.ToCore_String(
					relTypePrefix);
				// packagePrefix is a plain bool, so it always has a value; false is sent when the
				// client omits it.
				bool corePackagePrefix = Convert.ToCore_Boolean(
					packagePrefix);
				string coreTablePrefix = Convert.ToCore_String(
					tablePrefix);
				// Per the parameter documentation, databaseServer is optional; when it is given,
				// the server SQL functions are included in the generated output.
				string coreDatabaseServer = Convert.ToCore_String(
					databaseServer);
				string coreSqlBridgeViews = null;

				service.SqlBridgeGenerateViews(
					corePackageNames,
					coreObjTypePrefix,
					coreRelTypePrefix,
					corePackagePrefix,
					coreTablePrefix,
					coreDatabaseServer,
					out coreSqlBridgeViews);

				// The whole generated SQL text is returned as one string.
				sqlBridgeViews = Convert.ToWS_String(
					coreSqlBridgeViews);
			}
			catch (Exception e)
			{
				LogException("SqlBridgeGenerateViews", e);
				serviceResult = CreateServiceResultFailed(e);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			// The full generated document is written into the response log, so log size grows with
			// the number of packages.
			LogMethodParams(MethodParametersType.Response,
				"sqlBridgeViews", "[" + sqlBridgeViews + "]");
			return serviceResult;
		}

		/// <summary>
		/// Creates a vault and returns its ID.
		/// </summary>
		/// <param name="authTicket">Used for authentication.</param>
		/// <param name="name">The name of the vault.</param>
		/// <param name="displayName">The display name of the vault.</param>
		/// <param name="description">The description of the vault.</param>
		/// <param name="vaultType">The type of the vault.</param>
		/// <param name="id">The ID of the created vault.</param>
		/// <param name="authTicketUpdate">Used for authentication.</param>
		/// <returns>The service result.</returns>
		[WebMethod(Description = "Creates a vault and returns its ID.")]
		public ServiceResult VaultCreate(
			[XmlElement("AuthTicket")] string authTicket,
			[XmlElement("Name")] string name,
			[XmlElement("DisplayName")] string displayName,
			[XmlElement("Description")] string description,
			[XmlElement("VaultType")] VaultType vaultType,
			[XmlElement("Id")] out string id,
			[XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
		{
			LogMethodHeader("VaultCreate");
			// The vault type is an enum and is always logged, while the string parameters may be
			// logged as empty brackets when they are null.
			LogMethodParams(
				MethodParametersType.Request,
				"name", "[" + name + "]",
				"displayName", "[" + displayName + "]",
				"description", "[" + description + "]",
				"vaultType", "[" + vaultType.ToString() + "]");

			ServiceResult serviceResult = null;

			authTicketUpdate = authTicket;
			// On failure the client receives a null id, so a null id means no vault was reported
			// as created.
			id = null;
			try
			{
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				//Initialize service...
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				service.RequestAuthorizationProvider += RequestAuthorizationProvider;
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				string coreName = Convert.ToCore_String(name);
				string coreDisplayName = Convert.ToCore_String(displayName);
				string coreDescription = Convert.ToCore_String(description);
				// The web-service vault type is mapped to the domain type; an unmappable value
				// fails inside the try.
				RaltaDor.IceNet.Domain.Development.Service.VaultType coreVaultType =
					Convert.ToCore_VaultType(vaultType);
				string coreId = null;

				service.VaultCreate(
					coreName,
					coreDisplayName,
					coreDescription,
					coreVaultType,
					out coreId);

				// The id comes only from the domain service; this layer does not create or check
				// it.
				id = Convert.ToWS_String(
					coreId);
			}
			catch (Exception e)
			{
				LogException("VaultCreate", e);
				serviceResult = CreateServiceResultFailed(e);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(
				MethodParametersType.Response,
				"id", "[" + id + "]");
			return serviceResult;
		}
	}
}
