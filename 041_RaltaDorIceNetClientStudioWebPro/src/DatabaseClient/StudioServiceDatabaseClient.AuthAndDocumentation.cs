//===============================================
// Studio Service DatabaseClient
//===============================================

using System;

using RaltaDor.IceNet.Core;

using RaltaDor.IceNet.Sdk.Service;

using RaltaDor.IceNet.Domain.Development;
using RaltaDor.IceNet.Domain.Development.Service;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.DatabaseClient {
	//===============================================
	public partial class StudioServiceDatabaseClient : Interface.IStudioServiceImpl, Interface.IStudioService {
		//---------------------------------------------
		public Interface.ServiceResult AttrTypeGetWhereUsedList(string id, out Interface.AttrDefInfo[] objAttrDefs, out Interface.RelAttrDefInfo[] relAttrDefs) {
			// Every wrapper here follows the same sequence: log the method name, log the request
			// arguments, call a fresh StudioService inside a try block, then log and return a
			// passed or failed ServiceResult. Request logging comes first, so the log holds the
			// arguments even when the call later fails. String arguments are wrapped in brackets,
			// and in C# a null string concatenates as empty, so a null id logs as "[]".
			LogMethodHeader("AttrTypeGetWhereUsedList");
			LogMethodParams(MethodParametersType.Request,
				"id", "[" + id + "]");
			// The result stays null until one of the two exit paths assigns it.
			Interface.ServiceResult result = null;
			// The out parameters are set to null before the try block because C# requires them to
			// be assigned on every return path. This includes the early return from the catch
			// block, where the caller therefore receives null arrays.
			objAttrDefs = null; relAttrDefs = null;
			try {
				// A StudioService is obtained from the factory on every call rather than kept in a
				// field, so this method holds no service state between calls.
				StudioService studioService = ServiceFactory.CreateService<StudioService>();
				// The handler is attached right after creation and before any service method runs.
				// Anything the service requests through this event during the call is answered by
				// this client's RequestInfrastructureProvider method.
				studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				// Interface-side values are converted to the core types the service expects.
				// Conversion happens inside the try block, so a conversion failure becomes a
				// failed ServiceResult instead of an escaping exception.
				string _id = Convert.ToCore_String(id);
				// These locals receive the service's domain-type output arrays, which are
				// converted back to interface types after the call.
				RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo[] _objAttrDefs = null;
				RaltaDor.IceNet.Domain.Development.Service.RelAttrDefInfo[] _relAttrDefs = null;
				studioService.AttrTypeGetWhereUsedList(_id, out _objAttrDefs, out _relAttrDefs);
				// The two conversions run one after another inside the try block. If the second
				// one throws, objAttrDefs keeps the already converted array while the returned
				// result reports failure.
				objAttrDefs = Convert.ToInterface_Array_AttrDefInfo(_objAttrDefs);
				relAttrDefs = Convert.ToInterface_Array_RelAttrDefInfo(_relAttrDefs);
			}
			catch (Exception exception) {
				LogException("AttrTypeGetWhereUsedList", exception);
				result = CreateServiceResultFailed(exception);
				LogServiceResult(result);
				// The early return skips the Response parameter log, so a failed call leaves the
				// header, request parameters, exception and result in the log, but no response
				// entry.
				return result;
			}
			// This line is reached only when the service call and every conversion completed
			// without throwing.
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			// Arrays are logged by length only, never by content. An objAttrDefs of three items
			// logs as "<Array, Length=3>", and a null array logs as "<Array, null>".
			LogMethodParams(MethodParametersType.Response,
				"objAttrDefs", "<Array, " + (objAttrDefs == null ? "null" : "Length=" + objAttrDefs.Length.ToString()) + ">",
				"relAttrDefs", "<Array, " + (relAttrDefs == null ? "null" : "Length=" + relAttrDefs.Length.ToString()) + ">");
			return result;
		}
		//---------------------------------------------
		public Interface.ServiceResult AttrTypeMoveTo(string id, string packageId) {
			LogMethodHeader("AttrTypeMoveTo");
			LogMethodParams(MethodParametersType.Request,
				"id", "[" + id + "]",
				"packageId", "[" + packageId + "]");
			// This method and the other void-style wrappers below have no out parameters, so
			// success is reported only through the ServiceResult.
			Interface.ServiceResult result = null;
			try {
				StudioService studioService = ServiceFactory.CreateService<StudioService>();
				studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				// Both identifiers are converted separately and passed in the order id, packageId,
				// matching the service signature.
				string _id = Convert.ToCore_String(id);
				string _packageId = Convert.ToCore_String(packageId);
				studioService.AttrTypeMoveTo(_id, _packageId);
			}
			catch (Exception exception) {
				LogException("AttrTypeMoveTo", exception);
				result = CreateServiceResultFailed(exception);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			// The response is still logged with no name and value pairs, so every successful call
			// writes a response entry, even when there is nothing to return.
			LogMethodParams(MethodParametersType.Response);
			return result;
		}
		//---------------------------------------------
		public Interface.ServiceResult AttrTypeRemoveEnumValue(string id, string enumValue) {
			LogMethodHeader("AttrTypeRemoveEnumValue");
			LogMethodParams(MethodParametersType.Request,
				"id", "[" + id + "]",
				"enumValue", "[" + enumValue + "]");
			Interface.ServiceResult result = null;
			try {
				StudioService studioService = ServiceFactory.CreateService<StudioService>();
				studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				string _id = Convert.ToCore_String(id);
				// The enum value is passed as a string and is not checked here. Whether it must
				// already exist on the type is decided by the service.
				string _enumValue = Convert.ToCore_String(enumValue);
				studioService.AttrTypeRemoveEnumValue(_id, _enumValue);
			}
			catch (Exception exception) {
				LogException("AttrTypeRemoveEnumValue", exception);
				result = CreateServiceResultFailed(exception);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			LogMethodParams(MethodParametersType.Response);
			return result;
		}
		//---------------------------------------------
		public Interface.ServiceResult AttrTypeSetEnumValueIndices(string id, string[] enumValueList) {
			LogMethodHeader("AttrTypeSetEnumValueIndices");
			LogMethodParams(MethodParametersType.Request,
				"id", "[" + id + "]",
				"enumValueList", "<Array, " + (enumValueList == null ? "null" : "Length=" + enumValueList.Length.ToString()) + ">");
			Interface.ServiceResult result = null;
			try {
				StudioService studioService = ServiceFactory.CreateService<StudioService>();
				studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				string _id = Convert.ToCore_String(id);
				// The whole array is converted in one call. Any element order the caller set is
				// handed to the service as the converter returns it.
				string[] _enumValueList = Convert.ToCore_Array_String(enumValueList);
				studioService.AttrTypeSetEnumValueIndices(_id, _enumValueList);
			}
			catch (Exception exception) {
				LogException("AttrTypeSetEnumValueIndices", exception);
				result = CreateServiceResultFailed(exception);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			LogMethodParams(MethodParametersType.Response);
			return result;
		}
		//---------------------------------------------
		public Interface.ServiceResult AttrTypeUpdate(Interface.AttrTypeInfo attrTypeInfo) {
			LogMethodHeader("AttrTypeUpdate");
			LogMethodParams(MethodParametersType.Request,
				"attrTypeInfo", "<AttrTypeInfo" + (attrTypeInfo == null ? ", null" : "") + ">");
			Interface.ServiceResult result = null;
			try {
				StudioService studioService = ServiceFactory.CreateService<StudioService>();
				studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				// The entire info object is converted to its domain counterpart in one step. How a
				// null argument converts is left to Convert.ToCore_AttrTypeInfo.
				RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo _attrTypeInfo = Convert.ToCore_AttrTypeInfo(attrTypeInfo);
				studioService.AttrTypeUpdate(_attrTypeInfo);
			}
			catch (Exception exception) {
				LogException("AttrTypeUpdate", exception);
				result = CreateServiceResultFailed(exception);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			LogMethodParams(MethodParametersType.Response);
			return result;
		}
		//---------------------------------------------
		public Interface.ServiceResult AuthAdd(Interface.AuthorizedItemType authItemType, string id, string partyId, int authLevel, bool propagateToSubItems) {
			LogMethodHeader("AuthAdd");
			// The non-string arguments are logged through ToString. An authLevel of 5 logs as
			// "[5]" and a propagateToSubItems of true logs as "[True]".
			LogMethodParams(MethodParametersType.Request,
				"authItemType", "[" + authItemType.ToString() + "]",
				"id", "[" + id + "]",
				"partyId", "[" + partyId + "]",
				"authLevel", "[" + authLevel.ToString() + "]",
				"propagateToSubItems", "[" + propagateToSubItems.ToString() + "]");
			Interface.ServiceResult result = null;
			try {
				StudioService studioService = ServiceFactory.CreateService<StudioService>();
				studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				// The item type is mapped from the interface type to the domain type of the same
				// name, because the two types are distinct even though they share a name.
				RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType _authItemType = Convert.ToCore_AuthorizedItemType(authItemType);
				string _id = Convert.ToCore_String(id);
				string _partyId = Convert.ToCore_String(partyId);
				// Value-type arguments also pass through Convert, so every argument reaches the
				// service through the same conversion layer.
				int _authLevel = Convert.ToCore_Int32(authLevel);
				bool _propagateToSubItems = Convert.ToCore_Boolean(propagateToSubItems);
				// The arguments reach the service in declaration order: item type, id, party,
				// level and propagation flag.
				studioService.AuthAdd(_authItemType, _id, _partyId, _authLevel, _propagateToSubItems);
			}
			catch (Exception exception) {
				LogException("AuthAdd", exception);
				result = CreateServiceResultFailed(exception);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			LogMethodParams(MethodParametersType.Response);
			return result;
		}
		//---------------------------------------------
		public Interface.ServiceResult AuthApplyToSubstructure(Interface.AuthorizedItemType authItemType, string id) {
			LogMethodHeader("AuthApplyToSubstructure");
			LogMethodParams(MethodParametersType.Request,
				"authItemType", "[" + authItemType.ToString() + "]",
				"id", "[" + id + "]");
			Interface.ServiceResult result = null;
			try {
				StudioService studioService = ServiceFactory.CreateService<StudioService>();
				studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType _authItemType = Convert.ToCore_AuthorizedItemType(authItemType);
				string _id = Convert.ToCore_String(id);
				studioService.AuthApplyToSubstructure(_authItemType, _id);
			}
			catch (Exception exception) {
				LogException("AuthApplyToSubstructure", exception);
				result = CreateServiceResultFailed(exception);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			LogMethodParams(MethodParametersType.Response);
			return result;
		}
		//---------------------------------------------
		public Interface.ServiceResult AuthGetLevels(out Interface.AuthLevelInfo[] authLevelList) {
			LogMethodHeader("AuthGetLevels");
			// A request entry is logged with no pairs because this method takes no input
			// arguments.
			LogMethodParams(MethodParametersType.Request);
			Interface.ServiceResult result = null;
			// Assigned up front so that the catch path returns a null list, as C# requires for out
			// parameters.
			authLevelList = null;
			try {
				StudioService studioService = ServiceFactory.CreateService<StudioService>();
				studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo[] _authLevelList = null;
				studioService.AuthGetLevels(out _authLevelList);
				// The domain array is converted to interface AuthLevelInfo items. Conversion
				// failures land in the catch block like service failures.
				authLevelList = Convert.ToInterface_Array_AuthLevelInfo(_authLevelList);
			}
			catch (Exception exception) {
				LogException("AuthGetLevels", exception);
				result = CreateServiceResultFailed(exception);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			LogMethodParams(MethodParametersType.Response,
				"authLevelList", "<Array, " + (authLevelList == null ? "null" : "Length=" + authLevelList.Length.ToString()) + ">");
			return result;
		}
		//---------------------------------------------
		public Interface.ServiceResult AuthGetList(Interface.AuthorizedItemType authItemType, string id, out Interface.AuthAssignmentInfo[] authList) {
			LogMethodHeader("AuthGetList");
			LogMethodParams(MethodParametersType.Request,
				"authItemType", "[" + authItemType.ToString() + "]",
				"id", "[" + id + "]");
			Interface.ServiceResult result = null;
			authList = null;
			try {
				StudioService studioService = ServiceFactory.CreateService<StudioService>();
				studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				// The item type and id together select the item whose assignments are listed. Both
				// are converted before the call.
				RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType _authItemType = Convert.ToCore_AuthorizedItemType(authItemType);
				string _id = Convert.ToCore_String(id);
				RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo[] _authList = null;
				studioService.AuthGetList(_authItemType, _id, out _authList);
				// The converted list is what the caller gets back, and its length, not its
				// content, is written to the response log.
				authList = Convert.ToInterface_Array_AuthAssignmentInfo(_authList);
			}
			catch (Exception exception) {
				LogException("AuthGetList", exception);
				result = CreateServiceResultFailed(exception);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			LogMethodParams(MethodParametersType.Response,
				"authList", "<Array, " + (authList == null ? "null" : "Length=" + authList.Length.ToString()) + ">");
			return result;
		}
		//---------------------------------------------
		public Interface.ServiceResult AuthRemove(Interface.AuthorizedItemType authItemType, string id, string partyId, bool propagateToSubItems) {
			LogMethodHeader("AuthRemove");
			LogMethodParams(MethodParametersType.Request,
				"authItemType", "[" + authItemType.ToString() + "]",
				"id", "[" + id + "]",
				"partyId", "[" + partyId + "]",
				"propagateToSubItems", "[" + propagateToSubItems.ToString() + "]");
			Interface.ServiceResult result = null;
			try {
				StudioService studioService = ServiceFactory.CreateService<StudioService>();
				studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType _authItemType = Convert.ToCore_AuthorizedItemType(authItemType);
				string _id = Convert.ToCore_String(id);
				string _partyId = Convert.ToCore_String(partyId);
				bool _propagateToSubItems = Convert.ToCore_Boolean(propagateToSubItems);
				studioService.AuthRemove(_authItemType, _id, _partyId, _propagateToSubItems);
			}
			catch (Exception exception) {
				LogException("AuthRemove", exception);
				result = CreateServiceResultFailed(exception);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			LogMethodParams(MethodParametersType.Response);
			return result;
		}
		//---------------------------------------------
		public Interface.ServiceResult DevelopmentDocumentationGenerate(string documentationId, out byte[] htmlZipContent) {
			LogMethodHeader("DevelopmentDocumentationGenerate");
			LogMethodParams(MethodParametersType.Request,
				"documentationId", "[" + documentationId + "]");
			Interface.ServiceResult result = null;
			// Null until the service returns, so on failure the caller gets no partial archive
			// bytes.
			htmlZipContent = null;
			try {
				StudioService studioService = ServiceFactory.CreateService<StudioService>();
				studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				string _documentationId = Convert.ToCore_String(documentationId);
				byte[] _htmlZipContent = null;
				studioService.DevelopmentDocumentationGenerate(_documentationId, out _htmlZipContent);
				// The byte array passes through the same Convert layer as the other outputs before
				// it is returned.
				htmlZipContent = Convert.ToInterface_Array_Byte(_htmlZipContent);
			}
			catch (Exception exception) {
				LogException("DevelopmentDocumentationGenerate", exception);
				result = CreateServiceResultFailed(exception);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			// Only the archive's byte count is logged. A 2048-byte result logs "<Array,
			// Length=2048>".
			LogMethodParams(MethodParametersType.Response,
				"htmlZipContent", "<Array, " + (htmlZipContent == null ? "null" : "Length=" + htmlZipContent.Length.ToString()) + ">");
			return result;
		}
		//---------------------------------------------
		public Interface.ServiceResult DevelopmentDocumentationGenerateGetResult(string jobId, out bool finished, out bool success, out string errorMessage, out byte[] zipContent) {
			LogMethodHeader("DevelopmentDocumentationGenerateGetResult");
			LogMethodParams(MethodParametersType.Request,
				"jobId", "[" + jobId + "]");
			Interface.ServiceResult result = null;
			// All four outputs get defaults before the try block. On a failed call the caller sees
			// finished false, success false, a null message and null content, so a failed poll
			// looks like an unfinished job.
			finished = false; success = false; errorMessage = null; zipContent = null;
			try {
				StudioService studioService = ServiceFactory.CreateService<StudioService>();
				studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				// The job is identified only by this string. Its value comes from the caller, for
				// example the jobId that DevelopmentDocumentationGenerateStart hands back.
				string _jobId = Convert.ToCore_String(jobId);
				bool _finished = false;
				bool _success = false;
				string _errorMessage = null;
				byte[] _zipContent = null;
				// The service fills all four outputs in one call. finished and success are
				// separate flags, so the caller reads success only after finished is true.
				studioService.DevelopmentDocumentationGenerateGetResult(_jobId, out _finished, out _success, out _errorMessage, out _zipContent);
				// The outputs are converted one by one in a fixed order. If a later conversion
				// throws, the earlier outputs keep their converted values while the result reports
				// failure.
				finished = Convert.ToInterface_Boolean(_finished);
				success = Convert.ToInterface_Boolean(_success);
				errorMessage = Convert.ToInterface_String(_errorMessage);
				zipContent = Convert.ToInterface_Array_Byte(_zipContent);
			}
			catch (Exception exception) {
				LogException("DevelopmentDocumentationGenerateGetResult", exception);
				result = CreateServiceResultFailed(exception);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			// errorMessage is written to the log in full, while zipContent is logged only as null
			// or its length.
			LogMethodParams(MethodParametersType.Response,
				"finished", "[" + finished.ToString() + "]",
				"success", "[" + success.ToString() + "]",
				"errorMessage", "[" + errorMessage + "]",
				"zipContent", "<Array, " + (zipContent == null ? "null" : "Length=" + zipContent.Length.ToString()) + ">");
			return result;
		}
		//---------------------------------------------
		public Interface.ServiceResult DevelopmentDocumentationGenerateStart(string documentationId, Interface.DocumentionFormat documentationFormat, out string jobId) {
			LogMethodHeader("DevelopmentDocumentationGenerateStart");
			LogMethodParams(MethodParametersType.Request,
				"documentationId", "[" + documentationId + "]",
				"documentationFormat", "[" + documentationFormat.ToString() + "]");
			Interface.ServiceResult result = null;
			jobId = null;
			try {
				StudioService studioService = ServiceFactory.CreateService<StudioService>();
				studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				string _documentationId = Convert.ToCore_String(documentationId);
				// The format is converted from the interface enum type to the domain type named
				// DocumentionFormat, spelled the same way on both sides.
				RaltaDor.IceNet.Domain.Development.Service.DocumentionFormat _documentationFormat = Convert.ToCore_DocumentionFormat(documentationFormat);
				string _jobId = null;
				studioService.DevelopmentDocumentationGenerateStart(_documentationId, _documentationFormat, out _jobId);
				// Null when the service leaves _jobId unset, because the local starts at null and
				// is converted as it is.
				jobId = Convert.ToInterface_String(_jobId);
			}
			catch (Exception exception) {
				LogException("DevelopmentDocumentationGenerateStart", exception);
				result = CreateServiceResultFailed(exception);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			// The job identifier is logged in full so that a later GetResult call can be matched
			// to this start in the log.
			LogMethodParams(MethodParametersType.Response,
				"jobId", "[" + jobId + "]");
			return result;
		}
		//---------------------------------------------
		public Interface.ServiceResult DevelopmentDocumentationGenerateXml(string documentationId, out byte[] xmlZipContent) {
			LogMethodHeader("DevelopmentDocumentationGenerateXml");
			LogMethodParams(MethodParametersType.Request,
				"documentationId", "[" + documentationId + "]");
			Interface.ServiceResult result = null;
			xmlZipContent = null;
			try {
				StudioService studioService = ServiceFactory.CreateService<StudioService>();
				studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				string _documentationId = Convert.ToCore_String(documentationId);
				byte[] _xmlZipContent = null;
				studioService.DevelopmentDocumentationGenerateXml(_documentationId, out _xmlZipContent);
				// Converted inside the try block, so a failure here still returns a null
				// xmlZipContent together with a failed result.
				xmlZipContent = Convert.ToInterface_Array_Byte(_xmlZipContent);
			}
			catch (Exception exception) {
				LogException("DevelopmentDocumentationGenerateXml", exception);
				result = CreateServiceResultFailed(exception);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			LogMethodParams(MethodParametersType.Response,
				"xmlZipContent", "<Array, " + (xmlZipContent == null ? "null" : "Length=" + xmlZipContent.Length.ToString()) + ">");
			return result;
		}
		//---------------------------------------------
		public Interface.ServiceResult DevelopmentMarkupTextGet(string documentationId, Interface.DocumentableItemType itemType, string itemId, out string markupText) {
			LogMethodHeader("DevelopmentMarkupTextGet");
			LogMethodParams(MethodParametersType.Request,
				"documentationId", "[" + documentationId + "]",
				"itemType", "[" + itemType.ToString() + "]",
				"itemId", "[" + itemId + "]");
			Interface.ServiceResult result = null;
			markupText = null;
			try {
				StudioService studioService = ServiceFactory.CreateService<StudioService>();
				studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				string _documentationId = Convert.ToCore_String(documentationId);
				RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType _itemType = Convert.ToCore_DocumentableItemType(itemType);
				string _itemId = Convert.ToCore_String(itemId);
				string _markupText = null;
				studioService.DevelopmentMarkupTextGet(_documentationId, _itemType, _itemId, out _markupText);
				// The fetched text is converted back to an interface string and returned through
				// markupText.
				markupText = Convert.ToInterface_String(_markupText);
			}
			catch (Exception exception) {
				LogException("DevelopmentMarkupTextGet", exception);
				result = CreateServiceResultFailed(exception);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			LogMethodParams(MethodParametersType.Response,
				"markupText", "[" + markupText + "]");
			return result;
		}
		//---------------------------------------------
		public Interface.ServiceResult DevelopmentMarkupTextSave(string documentationId, Interface.DocumentableItemType itemType, string itemId, string markupText) {
			LogMethodHeader("DevelopmentMarkupTextSave");
			LogMethodParams(MethodParametersType.Request,
				"documentationId", "[" + documentationId + "]",
				"itemType", "[" + itemType.ToString() + "]",
				"itemId", "[" + itemId + "]",
				"markupText", "[" + markupText + "]");
			Interface.ServiceResult result = null;
			try {
				StudioService studioService = ServiceFactory.CreateService<StudioService>();
				studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				string _documentationId = Convert.ToCore_String(documentationId);
				RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType _itemType = Convert.ToCore_DocumentableItemType(itemType);
				string _itemId = Convert.ToCore_String(itemId);
				string _markupText = Convert.ToCore_String(markupText);
				// Arguments are passed in the same order as DevelopmentMarkupTextGet, with the
				// text added last.
				studioService.DevelopmentMarkupTextSave(_documentationId, _itemType, _itemId, _markupText);
			}
			catch (Exception exception) {
				LogException("DevelopmentMarkupTextSave", exception);
				result = CreateServiceResultFailed(exception);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			// A successful save returns nothing, so the response entry has no pairs and the
			// outcome is known only from the ServiceResult.
			LogMethodParams(MethodParametersType.Response);
			return result;
		}
		//---------------------------------------------
	}
	//===============================================
}
