/*
 * Forwards object, attribute, key, lock, policy and relationship operations from the web proxy
 * interface types to a StudioService from the domain layer. Every method takes the same path. It
 * logs the method name and request parameters, creates a new StudioService through ServiceFactory
 * and attaches this client's RequestInfrastructureProvider handler. It then converts each argument
 * with the Convert helpers, calls the matching service method and converts any out values back to
 * interface types. An exception from creation, conversion or the call is caught, logged and
 * returned as a failed ServiceResult; otherwise a passed result is logged, then the response
 * values. No service instance is kept between calls, so the methods share only the partial class's
 * logging and conversion helpers.
 */
using System;

using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using RaltaDor.IceNet.Sdk.Service;

using StudioService = RaltaDor.IceNet.Domain.Development.Service.StudioService;


namespace RaltaDor.IceNet.Client.Studio.WebProxy.DatabaseClient
{
	// Inside the namespace: at file level "Core" binds to the namespace RaltaDor.IceNet.Core.
	using Core = RaltaDor.IceNet.Domain.Development.Service;
	public partial class StudioServiceDatabaseClient : IStudioServiceImpl, IStudioService
	{
		/// <summary>
		/// Forwards the indexed flag for the attribute definition named by id. It has no out
		/// values, so the only output is the ServiceResult: passed when the service call returns,
		/// failed with the exception otherwise.
		/// </summary>
		public Interface.ServiceResult ObjAttrDefSetIndexed(string id, bool indexed)
		{
			LogMethodHeader("ObjAttrDefSetIndexed");
			// A bool concatenates through ToString, so indexed true logs as "[True]". A null id
			// concatenates as an empty string and logs "[]", which looks the same as an empty id.
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "indexed", "[" + indexed + "]");

			// Left null here and assigned on exactly one of the two return paths below.
			Interface.ServiceResult serviceResult = null;
			try
			{
				// A fresh service instance is made per call and nothing created here is stored on
				// the client, so no service state carries over between calls.
				var service = ServiceFactory.CreateService<StudioService>();
				// The handler is attached before any service method runs so it is in place for the
				// whole call. The instance is dropped afterwards, so the subscription is never
				// removed.
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// Convert interface method parameters into the corresponding Core method parameters
				var coreId = Convert.ToCore_String(id);
				// Conversion sits inside the try, so a failure while converting an argument is
				// reported as a failed result just like a failure in the service itself.
				var coreIndexed = Convert.ToCore_Boolean(indexed);

				// Call method of StudioService
				service.ObjAttrDefSetIndexed(coreId, coreIndexed);

			}
			catch (Exception ex)
			{
				LogException("ObjAttrDefSetIndexed", ex);
				// The exception becomes the returned result rather than being rethrown, so a
				// caller only learns of the failure by checking the result.
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				// The early return keeps the failure path away from the passed result and the
				// response log, so a failed call logs no response entry.
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			// With no out values, the response entry carries only the type marker and no
			// name/value pairs.
			LogMethodParams(MethodParametersType.Response);
			return serviceResult;
		}

		/// <summary>
		/// Forwards id and objTypeId to the service's ObjectChangeObjType. Success or failure is
		/// reported only through the returned result.
		/// </summary>
		public Interface.ServiceResult ObjectChangeObjType(string id, string objTypeId)
		{
			LogMethodHeader("ObjectChangeObjType");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "objTypeId", "[" + objTypeId + "]");

			Interface.ServiceResult serviceResult = null;
			try
			{
				var service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// Convert interface method parameters into the corresponding Core method parameters
				var coreId = Convert.ToCore_String(id);
				// Both ids are strings converted separately, in the same order the service method
				// takes them.
				var coreObjTypeId = Convert.ToCore_String(objTypeId);

				// Call method of StudioService
				service.ObjectChangeObjType(coreId, coreObjTypeId);

			}
			catch (Exception ex)
			{
				LogException("ObjectChangeObjType", ex);
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);
			return serviceResult;
		}

		/// <summary>
		/// Passes the four strings to the service and returns the service's ObjectInfoEx converted
		/// to the interface type through the out parameter.
		/// </summary>
		public Interface.ServiceResult ObjectCreate(string folderId, string name, string description, string objTypeId, out Interface.ObjectInfoEx objectInfo)
		{
			LogMethodHeader("ObjectCreate");
			LogMethodParams(MethodParametersType.Request, "folderId", "[" + folderId + "]", "name", "[" + name + "]", "description", "[" + description + "]", "objTypeId", "[" + objTypeId + "]");

			Interface.ServiceResult serviceResult = null;
			// C# requires an out parameter to be assigned on every return path, including the
			// catch below, so it is set before the try. If anything fails, the caller receives
			// this default.
			objectInfo = default(Interface.ObjectInfoEx);
			try
			{
				var service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// Convert interface method parameters into the corresponding Core method parameters
				var coreFolderId = Convert.ToCore_String(folderId);
				var coreName = Convert.ToCore_String(name);
				var coreDescription = Convert.ToCore_String(description);
				var coreObjTypeId = Convert.ToCore_String(objTypeId);
				// Typed through the Core alias, which inside this namespace names the domain
				// service namespace. The initial value is replaced by the service's out argument.
				Core.ObjectInfoEx coreObjectInfo = default(Core.ObjectInfoEx);

				// Call method of StudioService
				service.ObjectCreate(coreFolderId, coreName, coreDescription, coreObjTypeId, out coreObjectInfo);

				// Convert Core method parameters into the corresponding Interface method parameters
				objectInfo = Convert.ToInterface_ObjectInfoEx(coreObjectInfo);
			}
			catch (Exception ex)
			{
				LogException("ObjectCreate", ex);
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			// Logs only whether an object came back, as "<ObjectInfoEx>" or "<ObjectInfoEx,
			// null>", and never its contents.
			LogMethodParams(MethodParametersType.Response, "objectInfo", "<ObjectInfoEx" + (objectInfo == null ? ", null" : "") + ">");
			return serviceResult;
		}

		/// <summary>
		/// Forwards id and key to the service's ObjectCreateKey and has no out values.
		/// ObjectDeleteKey below takes the same pair of arguments for the reverse operation.
		/// </summary>
		public Interface.ServiceResult ObjectCreateKey(string id, string key)
		{
			LogMethodHeader("ObjectCreateKey");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "key", "[" + key + "]");

			Interface.ServiceResult serviceResult = null;
			try
			{
				var service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// Convert interface method parameters into the corresponding Core method parameters
				var coreId = Convert.ToCore_String(id);
				// The key is converted with the same string helper as the id.
				var coreKey = Convert.ToCore_String(key);

				// Call method of StudioService
				service.ObjectCreateKey(coreId, coreKey);
			}
			catch (Exception ex)
			{
				LogException("ObjectCreateKey", ex);
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);
			return serviceResult;
		}

		/// <summary>
		/// Mirrors ObjectCreateKey, sending the same id and key pair to ObjectDeleteKey.
		/// </summary>
		public Interface.ServiceResult ObjectDeleteKey(string id, string key)
		{
			LogMethodHeader("ObjectDeleteKey");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "key", "[" + key + "]");

			Interface.ServiceResult serviceResult = null;
			try
			{
				var service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// Convert interface method parameters into the corresponding Core method parameters
				var coreId = Convert.ToCore_String(id);
				var coreKey = Convert.ToCore_String(key);

				// Call method of StudioService
				service.ObjectDeleteKey(coreId, coreKey);
			}
			catch (Exception ex)
			{
				LogException("ObjectDeleteKey", ex);
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);
			return serviceResult;
		}

		/// <summary>
		/// Takes only the id. A passed result means only that the service call returned without
		/// throwing.
		/// </summary>
		public Interface.ServiceResult ObjectDestroy(string id)
		{
			LogMethodHeader("ObjectDestroy");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

			Interface.ServiceResult serviceResult = null;
			try
			{
				var service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// Convert interface method parameters into the corresponding Core method parameters
				var coreId = Convert.ToCore_String(id);

				// Call method of StudioService
				service.ObjectDestroy(coreId);
			}
			catch (Exception ex)
			{
				LogException("ObjectDestroy", ex);
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);
			return serviceResult;
		}

		/// <summary>
		/// Fetches the service's XML export for id as raw bytes and hands them back through
		/// xmlContent.
		/// </summary>
		public Interface.ServiceResult ObjectExportDataXml(string id, out byte[] xmlContent)
		{
			LogMethodHeader("ObjectExportDataXml");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

			Interface.ServiceResult serviceResult = null;
			// Stays null if creation, conversion or the call throws, so a failed result always
			// comes with a null array.
			xmlContent = null;
			try
			{
				var service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// Convert interface method parameters into the corresponding Core method parameters
				var coreId = Convert.ToCore_String(id);
				// Receives the service's out bytes, which are then passed through
				// ToInterface_Array_Byte before reaching the caller.
				byte[] coreXmlContent = null;

				// Call method of StudioService
				service.ObjectExportDataXml(coreId, out coreXmlContent);

				// Convert Core method parameters into the corresponding Interface method parameters
				xmlContent = Convert.ToInterface_Array_Byte(coreXmlContent);
			}
			catch (Exception ex)
			{
				LogException("ObjectExportDataXml", ex);
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			// Only the size is logged. For example, 512 bytes log as "<Array, Length=512>" and a
			// null array as "<Array, null>". The null test comes first, so Length is never read on
			// null.
			LogMethodParams(MethodParametersType.Response, "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length) + ">");
			return serviceResult;
		}

		/// <summary>
		/// Looks up the detail record for id and returns it converted to Interface.ObjectDetail.
		/// </summary>
		public Interface.ServiceResult ObjectGetDetails(string id, out Interface.ObjectDetail objectDetail)
		{

			LogMethodHeader("ObjectGetDetails");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

			Interface.ServiceResult serviceResult = null;
			// Assigned before the try to meet C#'s out-parameter rule on the catch path.
			objectDetail = null;
			try
			{
				var service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// Convert interface method parameters into the corresponding Core method parameters
				var coreId = Convert.ToCore_String(id);
				// Holds the service's out value before conversion. Any conversion failure is still
				// caught below.
				Core.ObjectDetail coreObjectDetail = default(Core.ObjectDetail);

				// Call method of StudioService
				service.ObjectGetDetails(coreId, out coreObjectDetail);

				// Convert Core method parameters into the corresponding Interface method parameters
				objectDetail = Convert.ToInterface_ObjectDetail(coreObjectDetail);
			}
			catch (Exception ex)
			{
				LogException("ObjectGetDetails", ex);
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			// Logs "<ObjectDetail>" or "<ObjectDetail, null>", depending on whether the converted
			// result is null.
			LogMethodParams(MethodParametersType.Response, "objectDetail", "<ObjectDetail" + (objectDetail == null ? ", null" : "") + ">");
			return serviceResult;
		}

		/// <summary>
		/// Looks up an object by id and converts the result to the same Interface.ObjectInfoEx type
		/// that ObjectCreate returns.
		/// </summary>
		public Interface.ServiceResult ObjectGetInfo(string id, out Interface.ObjectInfoEx objectInfo)
		{
			LogMethodHeader("ObjectGetInfo");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

			Interface.ServiceResult serviceResult = null;
			// Starts as null, so a failed call leaves objectInfo null.
			objectInfo = null;
			try
			{
				var service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// Convert interface method parameters into the corresponding Core method parameters
				var coreId = Convert.ToCore_String(id);
				Core.ObjectInfoEx coreObjectInfo = default(Core.ObjectInfoEx);

				// Call method of StudioService
				service.ObjectGetInfo(coreId, out coreObjectInfo);

				// Convert Core method parameters into the corresponding Interface method parameters
				objectInfo = Convert.ToInterface_ObjectInfoEx(coreObjectInfo);
			}
			catch (Exception ex)
			{
				LogException("ObjectGetInfo", ex);
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			// Logs only the presence of the result, never its fields.
			LogMethodParams(MethodParametersType.Response, "objectInfo", "<ObjectInfoEx" + (objectInfo == null ? ", null" : "") + ">");
			return serviceResult;
		}

		/// <summary>
		/// Same as ObjectGetInfo, but the object is found by key rather than by id. The key is the
		/// only request value logged.
		/// </summary>
		public Interface.ServiceResult ObjectGetInfoByKey(string key, out Interface.ObjectInfoEx objectInfo)
		{
			LogMethodHeader("ObjectGetInfoByKey");
			LogMethodParams(MethodParametersType.Request, "key", "[" + key + "]");

			Interface.ServiceResult serviceResult = null;
			objectInfo = null;
			try
			{
				var service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// Convert interface method parameters into the corresponding Core method parameters
				var coreKey = Convert.ToCore_String(key);
				// Receives the service's out value, converted below with the same helper as
				// ObjectGetInfo.
				Core.ObjectInfoEx coreObjectInfo = default(Core.ObjectInfoEx);

				// Call method of StudioService
				service.ObjectGetInfoByKey(coreKey, out coreObjectInfo);

				// Convert Core method parameters into the corresponding Interface method parameters
				objectInfo = Convert.ToInterface_ObjectInfoEx(coreObjectInfo);
			}
			catch (Exception ex)
			{
				LogException("ObjectGetInfoByKey", ex);
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response, "objectInfo", "<ObjectInfoEx" + (objectInfo == null ? ", null" : "") + ">");
			return serviceResult;
		}

		/// <summary>
		/// Returns the keys the service reports for id as a string array.
		/// </summary>
		public Interface.ServiceResult ObjectGetKeyList(string id, out string[] keyList)
		{
			LogMethodHeader("ObjectGetKeyList");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

			Interface.ServiceResult serviceResult = null;
			// Null on failure, so a caller can't tell "no keys" from a failure without checking
			// the result.
			keyList = null;
			try
			{
				var service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// Convert interface method parameters into the corresponding Core method parameters
				var coreId = Convert.ToCore_String(id);
				// Set from the service's out argument and then converted as a whole array.
				string[] coreKeyList = null;

				// Call method of StudioService
				service.ObjectGetKeyList(coreId, out coreKeyList);

				// Convert Core method parameters into the corresponding Interface method parameters
				keyList = Convert.ToInterface_Array_String(coreKeyList);
			}
			catch (Exception ex)
			{
				LogException("ObjectGetKeyList", ex);
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			// Logs only the count. For example, two keys log as "<Array, Length=2>".
			LogMethodParams(MethodParametersType.Response, "keyList", "<Array, " + (keyList == null ? "null" : "Length=" + keyList.Length) + ">");
			return serviceResult;
		}

		/// <summary>
		/// Returns three out values for id: whether the object is locked, plus two strings for who
		/// holds the lock and when it was taken.
		/// </summary>
		public Interface.ServiceResult ObjectGetLock(string id, out bool isLocked, out string lockedBy, out string lockedOn)
		{
			LogMethodHeader("ObjectGetLock");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

			Interface.ServiceResult serviceResult = null;
			// All three outputs are assigned before the try. A failed call therefore yields
			// isLocked false with null strings, which looks like an unlocked object unless the
			// result is checked.
			isLocked = false;
			lockedBy = null;
			lockedOn = null;
			try
			{
				var service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// Convert interface method parameters into the corresponding Core method parameters
				var coreId = Convert.ToCore_String(id);
				// The Core-side locals are initialized in matching order and overwritten by the
				// service's out arguments.
				bool coreIsLocked = false;
				string coreLockedBy = null;
				string coreLockedOn = null;

				// Call method of StudioService
				service.ObjectGetLock(coreId, out coreIsLocked, out coreLockedBy, out coreLockedOn);

				// Convert Core method parameters into the corresponding Interface method parameters
				isLocked = Convert.ToInterface_Boolean(coreIsLocked);
				// Each string is converted separately, so lockedBy and lockedOn can each come back
				// null.
				lockedBy = Convert.ToInterface_String(coreLockedBy);
				lockedOn = Convert.ToInterface_String(coreLockedOn);
			}
			catch (Exception ex)
			{
				LogException("ObjectGetLock", ex);
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			// Unlike array outputs, the lock values are logged in full. A null string logs as "[]"
			// and a false flag as "[False]".
			LogMethodParams(MethodParametersType.Response, "isLocked", "[" + isLocked + "]", "lockedBy", "[" + lockedBy + "]", "lockedOn", "[" + lockedOn + "]");
			return serviceResult;
		}

		/// <summary>
		/// Returns the policies the service reports for id, converted element type and all to
		/// Interface.PolicyInfo.
		/// </summary>
		public Interface.ServiceResult ObjectGetPolicies(string id, out Interface.PolicyInfo[] policies)
		{
			LogMethodHeader("ObjectGetPolicies");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

			Interface.ServiceResult serviceResult = null;
			policies = null;
			try
			{
				var service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// Convert interface method parameters into the corresponding Core method parameters
				var coreId = Convert.ToCore_String(id);
				// Written with the full namespace. This is the same namespace the Core alias
				// names.
				RaltaDor.IceNet.Domain.Development.Service.PolicyInfo[] corePolicies = null;

				// Call method of StudioService
				service.ObjectGetPolicies(coreId, out corePolicies);

				// Convert Core method parameters into the corresponding Interface method parameters
				policies = Convert.ToInterface_Array_PolicyInfo(corePolicies);
			}
			catch (Exception ex)
			{
				LogException("ObjectGetPolicies", ex);
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			// Logs the policy count only, or "<Array, null>" when no array came back.
			LogMethodParams(MethodParametersType.Response, "policies", "<Array, " + (policies == null ? "null" : "Length=" + policies.Length) + ">");
			return serviceResult;
		}

		/// <summary>
		/// Fetches relationships of id filtered by relTypeId and relDirection, and returns them as
		/// an interface array.
		/// </summary>
		public Interface.ServiceResult ObjectGetRelationships(string id, string relTypeId, Interface.RelDirection relDirection, out Interface.RelationshipInfo[] relationshipInfoList)
		{
			LogMethodHeader("ObjectGetRelationships");
			// The enum concatenates through ToString, so it logs its member name, or its number if
			// the value is not a defined member.
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "relTypeId", "[" + relTypeId + "]", "relDirection", "[" + relDirection + "]");

			Interface.ServiceResult serviceResult = null;
			relationshipInfoList = null;
			try
			{
				var service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// Convert interface method parameters into the corresponding Core method parameters
				var coreId = Convert.ToCore_String(id);
				var coreRelTypeId = Convert.ToCore_String(relTypeId);
				// The direction enum needs its own converter because the interface and domain
				// define separate RelDirection types.
				RaltaDor.IceNet.Domain.Development.Service.RelDirection coreRelDirection = Convert.ToCore_RelDirection(relDirection);
				// Receives the service's out array, converted below by
				// ToInterface_Array_RelationshipInfo.
				RaltaDor.IceNet.Domain.Development.Service.RelationshipInfo[] coreRelationshipInfoList = null;

				// Call method of StudioService
				service.ObjectGetRelationships(coreId, coreRelTypeId, coreRelDirection, out coreRelationshipInfoList);

				// Convert Core method parameters into the corresponding Interface method parameters
				relationshipInfoList = Convert.ToInterface_Array_RelationshipInfo(coreRelationshipInfoList);
			}
			catch (Exception ex)
			{
				LogException("ObjectGetRelationships", ex);
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			// Logs only the number of relationships returned.
			LogMethodParams(MethodParametersType.Response, "relationshipInfoList", "<Array, " + (relationshipInfoList == null ? "null" : "Length=" + relationshipInfoList.Length) + ">");
			return serviceResult;
		}

		/// <summary>
		/// Returns the table attribute rows for id as an Interface.TableAttrValueRowInfo array.
		/// </summary>
		public Interface.ServiceResult ObjectGetTableAttrValues(string id, out Interface.TableAttrValueRowInfo[] tableAttrValues)
		{
			LogMethodHeader("ObjectGetTableAttrValues");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

			Interface.ServiceResult serviceResult = null;
			tableAttrValues = null;
			try
			{
				var service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// Convert interface method parameters into the corresponding Core method parameters
				var coreId = Convert.ToCore_String(id);
				// Domain row array filled by the service's out argument.
				RaltaDor.IceNet.Domain.Development.Service.TableAttrValueRowInfo[] coreTableAttrValues = null;

				// Call method of StudioService
				service.ObjectGetTableAttrValues(coreId, out coreTableAttrValues);

				// Convert Core method parameters into the corresponding Interface method parameters
				tableAttrValues = Convert.ToInterface_Array_TableAttrValueRowInfo(coreTableAttrValues);
			}
			catch (Exception ex)
			{
				LogException("ObjectGetTableAttrValues", ex);
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			// Logs the row count, or "<Array, null>" when no array came back.
			LogMethodParams(MethodParametersType.Response, "tableAttrValues", "<Array, " + (tableAttrValues == null ? "null" : "Length=" + tableAttrValues.Length) + ">");
			return serviceResult;
		}

		/// <summary>
		/// Sends a lock request for id. ObjectGetLock is the read side of the same lock state.
		/// </summary>
		public Interface.ServiceResult ObjectLock(string id)
		{
			LogMethodHeader("ObjectLock");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

			Interface.ServiceResult serviceResult = null;
			try
			{
				var service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// Convert interface method parameters into the corresponding Core method parameters
				var coreId = Convert.ToCore_String(id);

				// Call method of StudioService
				service.ObjectLock(coreId);
			}
			catch (Exception ex)
			{
				LogException("ObjectLock", ex);
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);
			return serviceResult;
		}

		/// <summary>
		/// Forwards id and the target folderId to the service's ObjectMoveTo.
		/// </summary>
		public Interface.ServiceResult ObjectMoveTo(string id, string folderId)
		{
			LogMethodHeader("ObjectMoveTo");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "folderId", "[" + folderId + "]");

			Interface.ServiceResult serviceResult = null;
			try
			{
				var service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// Convert interface method parameters into the corresponding Core method parameters
				var coreId = Convert.ToCore_String(id);
				// The folder id is converted the same way as the object id.
				var coreFolderId = Convert.ToCore_String(folderId);

				// Call method of StudioService
				service.ObjectMoveTo(coreId, coreFolderId);
			}
			catch (Exception ex)
			{
				LogException("ObjectMoveTo", ex);
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);
			return serviceResult;
		}

		/// <summary>
		/// Sends the relationship ids of id, for the given type and direction, to the service in
		/// the array as passed in orderesRelationshipIds.
		/// </summary>
		public Interface.ServiceResult ObjectOrderRelationships(string id, string relTypeId, Interface.RelDirection relDirection, string[] orderesRelationshipIds)
		{
			LogMethodHeader("ObjectOrderRelationships");
			// Only the array's length is logged, so the ids never reach the log. For example,
			// three ids log as "<Array, Length=3>" and a null array as "<Array, null>".
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "relTypeId", "[" + relTypeId + "]", "relDirection", "[" + relDirection + "]", "orderesRelationshipIds", "<Array, " + (orderesRelationshipIds == null ? "null" : "Length=" + orderesRelationshipIds.Length) + ">");

			Interface.ServiceResult serviceResult = null;
			try
			{
				var service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// Convert interface method parameters into the corresponding Core method parameters
				var coreId = Convert.ToCore_String(id);
				var coreRelTypeId = Convert.ToCore_String(relTypeId);
				RaltaDor.IceNet.Domain.Development.Service.RelDirection coreRelDirection = Convert.ToCore_RelDirection(relDirection);
				// The id array is converted as a whole before the call, so a conversion failure is
				// caught and reported like any other failure.
				string[] coreOrderesRelationshipIds = Convert.ToCore_Array_String(orderesRelationshipIds);

				// Call method of StudioService
				service.ObjectOrderRelationships(coreId, coreRelTypeId, coreRelDirection, coreOrderesRelationshipIds);

			}
			catch (Exception ex)
			{
				LogException("ObjectOrderRelationships", ex);
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			// No out values, so the response entry has no name/value pairs.
			LogMethodParams(MethodParametersType.Response);
			return serviceResult;
		}
	}
}
