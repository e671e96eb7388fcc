/*
 * Exposes the relationship-type operations of StudioService as SOAP web methods, and every method
 * follows the same sequence. It logs the request, presets the out parameters and authenticates the
 * ticket. It then creates a StudioService through ServiceFactory, hooks this instance's
 * authorization and infrastructure providers to it, converts each web argument to its domain form
 * with the Convert helpers, calls the service method of the same name and converts any domain
 * result back. Any exception raised inside the try block becomes a failed ServiceResult, so those
 * errors reach the caller as a result object. Response values are logged only on the success path.
 */
namespace RaltaDor.IceNet.Studio.Web.Service
{
   using RaltaDor.IceNet.Web.Service;
using RaltaDor.IceNet.Web.Service.TicketBased;
   using RaltaDor.IceNet.Sdk.Service;
   using RaltaDor.IceNet.Domain.Development.Service;
   using System;
   using System.Linq;
   using System.Web;
   using System.Web.Services;
 using System.Xml.Serialization;

   public partial class StudioServiceWebService
   {
       /// <summary>
       /// Returns through relTypeList the relationship types the service reports for the pair
       /// objTypeFromId and objTypeToId, and the two IDs are passed to the service in the order
       /// they arrive.
       /// </summary>
       [WebMethod(Description="Retrieves the list of relationship types that are compatible to connect objects of two specifc object types.")]
public ServiceResult RelTypeGetCompatibleList([XmlElement("AuthTicket")]string authTicket, [XmlElement("ObjTypeFromId")]string objTypeFromId, [XmlElement("ObjTypeToId")]string objTypeToId, [XmlElement("RelTypeList")]out RelTypeInfo[] relTypeList, [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
{
LogMethodHeader("RelTypeGetCompatibleList");
// Only the IDs are logged, because authTicket is never passed to LogMethodParams. Each value is
// wrapped in brackets and a null string concatenates as empty, so objTypeFromId "7" logs as "[7]"
// and null logs as "[]".
LogMethodParams(MethodParametersType.Request, "objTypeFromId", "[" + objTypeFromId + "]", "objTypeToId", "[" + objTypeToId + "]");
ServiceResult serviceResult = null;
// C# requires out parameters to be assigned on every return, including the catch path where the
// authentication call may not have finished. They therefore start as the incoming ticket and null,
// and a failure returns the original ticket unless the authentication call wrote a new one before
// throwing.
authTicketUpdate = authTicket;
relTypeList = null;

try
{
// Authentication runs before the service is created, so a rejected ticket goes straight to the
// catch block with no service work done. On success, authTicketUpdate holds whatever ticket this
// call writes out for the client.
base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
StudioService service = ServiceFactory.CreateService<StudioService>();
// Both provider handlers are attached before any service method is called, so they are in place
// for the whole service call.
service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
string core_ObjTypeFromId = Convert.ToCore_String(objTypeFromId);
string core_ObjTypeToId = Convert.ToCore_String(objTypeToId);
// The fully qualified name selects the domain RelTypeInfo, which is separate from the unqualified
// RelTypeInfo in the web signature, and Convert.ToWS_Array_RelTypeInfo maps between the two
// afterwards.
RaltaDor.IceNet.Domain.Development.Service.RelTypeInfo[] core_RelTypeList = null;
service.RelTypeGetCompatibleList(core_ObjTypeFromId, core_ObjTypeToId, out core_RelTypeList);
// relTypeList is assigned only after both the service call and the conversion return, so if either
// throws the client receives the null set at the start.
relTypeList = Convert.ToWS_Array_RelTypeInfo(core_RelTypeList);
}
catch (System.Exception exception)
{
LogException("RelTypeGetCompatibleList", exception);
// The exception is logged and reduced to a failed ServiceResult that returns at once. The out
// values stay as preset, and the response parameter log is skipped.
serviceResult = this.CreateServiceResultFailed(exception);
LogServiceResult(serviceResult);
return serviceResult;
}

// Reached only when the try block finished without an exception.
serviceResult = this.CreateServiceResultPassed();
LogServiceResult(serviceResult);
// The array is logged by length, not by content: three entries log as "<Array, Length=3>", and a
// null list logs as "<Array, null>".
LogMethodParams(MethodParametersType.Response, "relTypeList", "<Array, " + (relTypeList == null ? "null" : "Length=" + relTypeList.Length.ToString() ) + ">");
return serviceResult;
}

   /// <summary>
   /// Reads the boolean extended flag of the relationship type with the given id, and this web
   /// method carries no Description text.
   /// </summary>
   [WebMethod()]
public ServiceResult RelTypeGetExtended([XmlElement("AuthTicket")]string authTicket, [XmlElement("Id")]string id, [XmlElement("Extended")]out bool extended, [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
{
LogMethodHeader("RelTypeGetExtended");
LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
ServiceResult serviceResult = null;
authTicketUpdate = authTicket;
// false is what the client receives whenever authentication, the service call or the conversion
// throws.
extended = false;

try
{
base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
StudioService service = ServiceFactory.CreateService<StudioService>();
service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
string core_Id = Convert.ToCore_String(id);
// default(bool) is false and is replaced by the service's out argument.
bool core_Extended = default(bool);
service.RelTypeGetExtended(core_Id, out core_Extended);
extended = Convert.ToWS_Boolean(core_Extended);
}
catch (System.Exception exception)
{
LogException("RelTypeGetExtended", exception);
serviceResult = this.CreateServiceResultFailed(exception);
LogServiceResult(serviceResult);
return serviceResult;
}

serviceResult = this.CreateServiceResultPassed();
LogServiceResult(serviceResult);
// A bool concatenates through its ToString, so the response logs as "[True]" or "[False]".
LogMethodParams(MethodParametersType.Response, "extended", "[" + extended + "]");
return serviceResult;
}

   /// <summary>
   /// Looks up one relationship type by id and returns its web form in relTypeInfo, which stays
   /// null when any step throws.
   /// </summary>
   [WebMethod(Description="Retrieves the data of a relationship type identified by ID.")]
public ServiceResult RelTypeGetInfo([XmlElement("AuthTicket")]string authTicket, [XmlElement("Id")]string id, [XmlElement("RelTypeInfo")]out RelTypeInfo relTypeInfo, [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
{
LogMethodHeader("RelTypeGetInfo");
LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
ServiceResult serviceResult = null;
authTicketUpdate = authTicket;
relTypeInfo = null;

try
{
base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
StudioService service = ServiceFactory.CreateService<StudioService>();
service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
string core_Id = Convert.ToCore_String(id);
RaltaDor.IceNet.Domain.Development.Service.RelTypeInfo core_RelTypeInfo = default(RaltaDor.IceNet.Domain.Development.Service.RelTypeInfo);
service.RelTypeGetInfo(core_Id, out core_RelTypeInfo);
relTypeInfo = Convert.ToWS_RelTypeInfo(core_RelTypeInfo);
}
catch (System.Exception exception)
{
LogException("RelTypeGetInfo", exception);
serviceResult = this.CreateServiceResultFailed(exception);
LogServiceResult(serviceResult);
return serviceResult;
}

serviceResult = this.CreateServiceResultPassed();
LogServiceResult(serviceResult);
// Single objects are logged by type name only: a null result appends ", null", giving
// "<RelTypeInfo, null>", and otherwise "<RelTypeInfo>".
LogMethodParams(MethodParametersType.Response, "relTypeInfo", "<RelTypeInfo" + (relTypeInfo == null ? ", null" : "") + ">");
return serviceResult;
}

   /// <summary>
   /// Follows the same flow as RelTypeGetInfo but keys the lookup by name, and the name reaches the
   /// service only through ToCore_String with no other handling here.
   /// </summary>
   [WebMethod(Description="Retrieves the data of a relationship type identified by name.")]
public ServiceResult RelTypeGetInfoByName([XmlElement("AuthTicket")]string authTicket, [XmlElement("Name")]string name, [XmlElement("RelTypeInfo")]out RelTypeInfo relTypeInfo, [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
{
LogMethodHeader("RelTypeGetInfoByName");
LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]");
ServiceResult serviceResult = null;
authTicketUpdate = authTicket;
relTypeInfo = null;

try
{
base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
StudioService service = ServiceFactory.CreateService<StudioService>();
service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
string core_Name = Convert.ToCore_String(name);
RaltaDor.IceNet.Domain.Development.Service.RelTypeInfo core_RelTypeInfo = default(RaltaDor.IceNet.Domain.Development.Service.RelTypeInfo);
service.RelTypeGetInfoByName(core_Name, out core_RelTypeInfo);
relTypeInfo = Convert.ToWS_RelTypeInfo(core_RelTypeInfo);
}
catch (System.Exception exception)
{
LogException("RelTypeGetInfoByName", exception);
serviceResult = this.CreateServiceResultFailed(exception);
LogServiceResult(serviceResult);
return serviceResult;
}

serviceResult = this.CreateServiceResultPassed();
LogServiceResult(serviceResult);
LogMethodParams(MethodParametersType.Response, "relTypeInfo", "<RelTypeInfo" + (relTypeInfo == null ? ", null" : "") + ">");
return serviceResult;
}

   /// <summary>
   /// Returns every relationship type, and because the ticket is the only input the request log
   /// carries no parameter values.
   /// </summary>
   [WebMethod(Description="Retrieves all relationship types.")]
public ServiceResult RelTypeGetList([XmlElement("AuthTicket")]string authTicket, [XmlElement("RelTypeList")]out RelTypeInfo[] relTypeList, [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
{
LogMethodHeader("RelTypeGetList");
LogMethodParams(MethodParametersType.Request);
ServiceResult serviceResult = null;
authTicketUpdate = authTicket;
relTypeList = null;

try
{
base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
StudioService service = ServiceFactory.CreateService<StudioService>();
service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
RaltaDor.IceNet.Domain.Development.Service.RelTypeInfo[] core_RelTypeList = null;
service.RelTypeGetList(out core_RelTypeList);
// A null or empty domain list is handed to the converter as is, and the response log then reports
// whatever the converter returns.
relTypeList = Convert.ToWS_Array_RelTypeInfo(core_RelTypeList);
}
catch (System.Exception exception)
{
LogException("RelTypeGetList", exception);
serviceResult = this.CreateServiceResultFailed(exception);
LogServiceResult(serviceResult);
return serviceResult;
}

serviceResult = this.CreateServiceResultPassed();
LogServiceResult(serviceResult);
LogMethodParams(MethodParametersType.Response, "relTypeList", "<Array, " + (relTypeList == null ? "null" : "Length=" + relTypeList.Length.ToString() ) + ">");
return serviceResult;
}

   /// <summary>
   /// Moves the relationship type id into the package packageId, and the only outputs are the
   /// ServiceResult and the updated ticket.
   /// </summary>
   [WebMethod(Description="Moves a relationship type to another package.")]
public ServiceResult RelTypeMoveTo([XmlElement("AuthTicket")]string authTicket, [XmlElement("Id")]string id, [XmlElement("PackageId")]string packageId, [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
{
LogMethodHeader("RelTypeMoveTo");
LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "packageId", "[" + packageId + "]");
ServiceResult serviceResult = null;
authTicketUpdate = authTicket;

try
{
base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
StudioService service = ServiceFactory.CreateService<StudioService>();
service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
string core_Id = Convert.ToCore_String(id);
string core_PackageId = Convert.ToCore_String(packageId);
// The service call is the last step in the try block, so no later local step can fail after the
// move has been requested.
service.RelTypeMoveTo(core_Id, core_PackageId);
}
catch (System.Exception exception)
{
LogException("RelTypeMoveTo", exception);
serviceResult = this.CreateServiceResultFailed(exception);
LogServiceResult(serviceResult);
return serviceResult;
}

serviceResult = this.CreateServiceResultPassed();
LogServiceResult(serviceResult);
// The response log carries no values because the operation returns no data.
LogMethodParams(MethodParametersType.Response);
return serviceResult;
}

   /// <summary>
   /// Removes the attribute definition attrDefId from the relationship type id.
   /// </summary>
   [WebMethod(Description="Deletes an attribute definition of a relationship type.")]
public ServiceResult RelTypeRemoveAttrDef([XmlElement("AuthTicket")]string authTicket, [XmlElement("Id")]string id, [XmlElement("AttrDefId")]string attrDefId, [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
{
LogMethodHeader("RelTypeRemoveAttrDef");
LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "attrDefId", "[" + attrDefId + "]");
ServiceResult serviceResult = null;
authTicketUpdate = authTicket;

try
{
base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
StudioService service = ServiceFactory.CreateService<StudioService>();
service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
string core_Id = Convert.ToCore_String(id);
string core_AttrDefId = Convert.ToCore_String(attrDefId);
service.RelTypeRemoveAttrDef(core_Id, core_AttrDefId);
}
catch (System.Exception exception)
{
LogException("RelTypeRemoveAttrDef", exception);
serviceResult = this.CreateServiceResultFailed(exception);
LogServiceResult(serviceResult);
return serviceResult;
}

serviceResult = this.CreateServiceResultPassed();
LogServiceResult(serviceResult);
LogMethodParams(MethodParametersType.Response);
return serviceResult;
}

   /// <summary>
   /// Takes a Direction along with the two IDs, and the web enum is converted separately because
   /// the service expects the domain Direction type.
   /// </summary>
   [WebMethod(Description="Removes an object type from the list of connectable types.")]
public ServiceResult RelTypeRemoveObjType([XmlElement("AuthTicket")]string authTicket, [XmlElement("Id")]string id, [XmlElement("ObjTypeId")]string objTypeId, [XmlElement("Direction")]Direction direction, [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
{
LogMethodHeader("RelTypeRemoveObjType");
// An enum concatenates as its member name, so the direction appears by name inside brackets.
LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "objTypeId", "[" + objTypeId + "]", "direction", "[" + direction + "]");
ServiceResult serviceResult = null;
authTicketUpdate = authTicket;

try
{
base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
StudioService service = ServiceFactory.CreateService<StudioService>();
service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
string core_Id = Convert.ToCore_String(id);
string core_ObjTypeId = Convert.ToCore_String(objTypeId);
RaltaDor.IceNet.Domain.Development.Service.Direction core_Direction = Convert.ToCore_Direction(direction);
service.RelTypeRemoveObjType(core_Id, core_ObjTypeId, core_Direction);
}
catch (System.Exception exception)
{
LogException("RelTypeRemoveObjType", exception);
serviceResult = this.CreateServiceResultFailed(exception);
LogServiceResult(serviceResult);
return serviceResult;
}

serviceResult = this.CreateServiceResultPassed();
LogServiceResult(serviceResult);
LogMethodParams(MethodParametersType.Response);
return serviceResult;
}

   /// <summary>
   /// Sends the new ordering of the attribute definitions of relationship type id as an array of
   /// IDs, and the array order is what the service receives.
   /// </summary>
   [WebMethod(Description="Sets the ordering sequence of the attribute definitions of a relationship type.")]
public ServiceResult RelTypeSetAttrDefIndices([XmlElement("AuthTicket")]string authTicket, [XmlElement("Id")]string id, [XmlElement("AttrDefIds")]string[] attrDefIds, [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
{
LogMethodHeader("RelTypeSetAttrDefIndices");
// Only the array size is logged: five IDs log as "<Array, Length=5>", and a missing array logs as
// "<Array, null>".
LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "attrDefIds", "<Array, " + (attrDefIds == null ? "null" : "Length=" + attrDefIds.Length.ToString() ) + ">");
ServiceResult serviceResult = null;
authTicketUpdate = authTicket;

try
{
base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
StudioService service = ServiceFactory.CreateService<StudioService>();
service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
string core_Id = Convert.ToCore_String(id);
// The whole ID array is converted in one call, and a null array is passed to the converter
// unchanged.
string[] core_AttrDefIds = Convert.ToCore_Array_String(attrDefIds);
service.RelTypeSetAttrDefIndices(core_Id, core_AttrDefIds);
}
catch (System.Exception exception)
{
LogException("RelTypeSetAttrDefIndices", exception);
serviceResult = this.CreateServiceResultFailed(exception);
LogServiceResult(serviceResult);
return serviceResult;
}

serviceResult = this.CreateServiceResultPassed();
LogServiceResult(serviceResult);
LogMethodParams(MethodParametersType.Response);
return serviceResult;
}

   /// <summary>
   /// Writes the flag that RelTypeGetExtended reads, and like that method it has no Description
   /// text.
   /// </summary>
   [WebMethod()]
public ServiceResult RelTypeSetExtended([XmlElement("AuthTicket")]string authTicket, [XmlElement("Id")]string id, [XmlElement("Extended")]bool extended, [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
{
LogMethodHeader("RelTypeSetExtended");
// Both the id and the flag are logged, so the flag shows as "[True]" or "[False]".
LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "extended", "[" + extended + "]");
ServiceResult serviceResult = null;
authTicketUpdate = authTicket;

try
{
base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
StudioService service = ServiceFactory.CreateService<StudioService>();
service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
string core_Id = Convert.ToCore_String(id);
bool core_Extended = Convert.ToCore_Boolean(extended);
service.RelTypeSetExtended(core_Id, core_Extended);
}
catch (System.Exception exception)
{
LogException("RelTypeSetExtended", exception);
serviceResult = this.CreateServiceResultFailed(exception);
LogServiceResult(serviceResult);
return serviceResult;
}

serviceResult = this.CreateServiceResultPassed();
LogServiceResult(serviceResult);
LogMethodParams(MethodParametersType.Response);
return serviceResult;
}

   /// <summary>
   /// Sends a complete web RelTypeInfo to the service after converting it to the domain type.
   /// </summary>
   [WebMethod(Description="Updates the properties of the relationship type.")]
public ServiceResult RelTypeUpdate([XmlElement("AuthTicket")]string authTicket, [XmlElement("RelTypeInfo")]RelTypeInfo relTypeInfo, [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
{
LogMethodHeader("RelTypeUpdate");
// Only whether relTypeInfo is null is logged, not any of its fields.
LogMethodParams(MethodParametersType.Request, "relTypeInfo", "<RelTypeInfo" + (relTypeInfo == null ? ", null" : "") + ">");
ServiceResult serviceResult = null;
authTicketUpdate = authTicket;

try
{
base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
StudioService service = ServiceFactory.CreateService<StudioService>();
service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
// A null relTypeInfo is passed to the converter without a check in this method, so how null is
// handled depends on ToCore_RelTypeInfo and the service.
RaltaDor.IceNet.Domain.Development.Service.RelTypeInfo core_RelTypeInfo = Convert.ToCore_RelTypeInfo(relTypeInfo);
service.RelTypeUpdate(core_RelTypeInfo);
}
catch (System.Exception exception)
{
LogException("RelTypeUpdate", exception);
serviceResult = this.CreateServiceResultFailed(exception);
LogServiceResult(serviceResult);
return serviceResult;
}

serviceResult = this.CreateServiceResultPassed();
LogServiceResult(serviceResult);
LogMethodParams(MethodParametersType.Response);
return serviceResult;
}

   /// <summary>
   /// Replaces the name, display name, description and storage type of attribute definition
   /// attrDefId on relationship type id in a single service call.
   /// </summary>
   [WebMethod(Description="Updates the properties of an attribute definition of a relationship type.")]
public ServiceResult RelTypeUpdateAttrDef([XmlElement("AuthTicket")]string authTicket, [XmlElement("Id")]string id, [XmlElement("AttrDefId")]string attrDefId, [XmlElement("AttrDefName")]string attrDefName, [XmlElement("AttrDefDisplayName")]string attrDefDisplayName, [XmlElement("AttrDefDescription")]string attrDefDescription, [XmlElement("AttrDefStorageType")]AttrStorageType attrDefStorageType, [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
{
LogMethodHeader("RelTypeUpdateAttrDef");
// All six request values are logged, with each string in brackets and the storage type shown by
// its enum member name.
LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "attrDefId", "[" + attrDefId + "]", "attrDefName", "[" + attrDefName + "]", "attrDefDisplayName", "[" + attrDefDisplayName + "]", "attrDefDescription", "[" + attrDefDescription + "]", "attrDefStorageType", "[" + attrDefStorageType + "]");
ServiceResult serviceResult = null;
authTicketUpdate = authTicket;

try
{
base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
StudioService service = ServiceFactory.CreateService<StudioService>();
service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
string core_Id = Convert.ToCore_String(id);
string core_AttrDefId = Convert.ToCore_String(attrDefId);
string core_AttrDefName = Convert.ToCore_String(attrDefName);
string core_AttrDefDisplayName = Convert.ToCore_String(attrDefDisplayName);
string core_AttrDefDescription = Convert.ToCore_String(attrDefDescription);
// The storage type enum is mapped to the domain AttrStorageType in the same way as Direction in
// RelTypeRemoveObjType.
RaltaDor.IceNet.Domain.Development.Service.AttrStorageType core_AttrDefStorageType = Convert.ToCore_AttrStorageType(attrDefStorageType);
service.RelTypeUpdateAttrDef(core_Id, core_AttrDefId, core_AttrDefName, core_AttrDefDisplayName, core_AttrDefDescription, core_AttrDefStorageType);
}
catch (System.Exception exception)
{
LogException("RelTypeUpdateAttrDef", exception);
serviceResult = this.CreateServiceResultFailed(exception);
LogServiceResult(serviceResult);
return serviceResult;
}

serviceResult = this.CreateServiceResultPassed();
LogServiceResult(serviceResult);
LogMethodParams(MethodParametersType.Response);
return serviceResult;
}

   }
}
