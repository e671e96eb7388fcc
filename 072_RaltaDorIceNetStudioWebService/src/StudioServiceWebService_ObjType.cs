/*
 * Exposes object-type operations of the studio domain service as ticket-authenticated SOAP web
 * methods, each built on the same pipeline. Every method logs its header and request arguments,
 * then authenticates the incoming ticket and obtains a refreshed one. It then creates a fresh
 * domain StudioService, attaches this class's authorization and infrastructure providers to it,
 * converts web-facing arguments to domain types and makes one domain call. Domain outputs are
 * converted back for the caller, and any exception is logged and turned into a failed
 * ServiceResult instead of escaping as a SOAP fault. No state is kept between calls except what
 * the inherited base class holds.
 */
using System;
using System.Xml.Serialization;
using System.Web.Services;
using RaltaDor.IceNet.Web.Service.TicketBased;

using RaltaDor.IceNet.Sdk.Service;

namespace RaltaDor.IceNet.Studio.Web.Service
{
  public partial class StudioServiceWebService : TicketBasedWebService
  {
    #region --- Methods ---

    //------------------------------------------------------------------------
    /// <summary>
    /// Deletes a specific object type.
    /// </summary>
    [WebMethod(Description =
      "Deletes a specific object type.")]
    public ServiceResult ObjTypeDestroy(
      [XmlElement("AuthTicket")]
      string authTicket,
      [XmlElement("Id")]
      string id,
      [XmlElement("AuthTicketUpdate")]
      out string authTicketUpdate
    )
    {
      // The header is logged before anything that can throw, so every request, even one whose
      // ticket is rejected, leaves a log entry naming the operation.
      LogMethodHeader("ObjTypeDestroy");
      // Values are wrapped in brackets so blanks stay visible, but a null id and an empty id both
      // log as "[]" because string concatenation turns null into an empty string.
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

      // Stays null until exactly one of the two outcomes, failed in the catch or passed after the
      // try, assigns it.
      ServiceResult res = null;
      // C# requires every out parameter to be assigned before any return, including the early
      // return in the catch. Seeding it with the incoming ticket means a caller whose request
      // fails before authentication assigns a new value still gets a usable ticket back.
      authTicketUpdate = authTicket;
      try
      {
        // Authentication runs before the domain service is created, so a rejected ticket throws
        // straight into the catch and no domain work is attempted. On success the out argument
        // carries the refreshed ticket returned to the caller.
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        // A new domain service instance is obtained through the factory on every request; no
        // instance is cached or shared between web calls.
        RaltaDor.IceNet.Domain.Development.Service.StudioService svc = 
          RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
        // Both provider handlers are attached before the domain call, so they are already in place
        // if the service raises either event while it runs. Each handler subscribes a method of
        // this class, letting the domain layer reach the web request's authorization and
        // infrastructure context.
        svc.RequestAuthorizationProvider += 
          new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
        svc.RequestInfrastructureProvider += 
          new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        // Inbound values pass through Convert.ToCore_* before reaching the domain layer, and
        // outbound values pass through Convert.ToWS_*. That keeps the web-facing types in the
        // signature apart from the domain types under RaltaDor.IceNet.Domain.Development.Service.
        string ws_id = Convert.ToCore_String(id);
        // The domain call returns nothing here; success is signalled only by the absence of an
        // exception.
        svc.ObjTypeDestroy(ws_id);
      }
      catch (Exception ex)
      { 
        // Any exception, from authentication, conversion or the domain call, ends up here and is
        // logged under the operation name before the failure result is built.
        LogException("ObjTypeDestroy", ex);
        // The exception becomes a failed ServiceResult that is returned to the client, so failures
        // arrive as a normal SOAP response rather than a fault.
        res = CreateServiceResultFailed(ex);
        LogServiceResult(res);
        // Returning from the catch skips the passed result and the response-parameter logging
        // below, so a failed call logs only its exception and failed result.
        return res;
      }

      // Only reached when every statement in the try completed, so a passed result means
      // authentication, all conversions and the domain call succeeded.
      res = CreateServiceResultPassed();
      LogServiceResult(res);

      // With no outputs besides the ticket, the response entry records only that the method
      // completed; the refreshed ticket itself is not logged.
      LogMethodParams(MethodParametersType.Response);

      return res;
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// Retrieves the connectable objects together with relationship type information. It expands the subtype hierarchy and filters out any abstract object types. The [RelTypeInfo] result structures contain only object type information on the relevant direction. This method is used mainly to support advanced GUI actions and therefore not part of the ice.NET API.
    /// </summary>
    [WebMethod(Description =
      "Retrieves the connectable objects together with relationship type information. It expands the subtype hierarchy and filters out any abstract object types. The [RelTypeInfo] result structures contain only object type information on the relevant direction. This method is used mainly to support advanced GUI actions and therefore not part of the ice.NET API.")]
    public ServiceResult ObjTypeGetConnectableObjTypes(
      [XmlElement("AuthTicket")]
      string authTicket,
      [XmlElement("Id")]
      string id,
      [XmlElement("RelDirection")]
      RelDirection relDirection,
      [XmlElement("RelTypeList")]
      out RelTypeInfo[] relTypeList,
      [XmlElement("AuthTicketUpdate")]
      out string authTicketUpdate
    )
    {
      LogMethodHeader("ObjTypeGetConnectableObjTypes");
      // The enum is logged through its ToString, so a direction appears by name inside the
      // brackets.
      LogMethodParams(MethodParametersType.Request, 
        "id", "[" + id + "]",
        "relDirection", "[" + relDirection + "]");

      ServiceResult res = null;
      authTicketUpdate = authTicket;
      // The list defaults to null, so a failed call returns a null list alongside the failed
      // result.
      relTypeList = null;
      try
      {
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        RaltaDor.IceNet.Domain.Development.Service.StudioService svc = 
          RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
        svc.RequestAuthorizationProvider += 
          new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
        svc.RequestInfrastructureProvider += 
          new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        string ws_id = Convert.ToCore_String(id);
        // The web-facing direction enum is mapped to the domain's own RelDirection type; being a
        // value type, it has no null case to handle.
        RaltaDor.IceNet.Domain.Development.Service.RelDirection ws_relDirection = Convert.ToCore_RelDirection(relDirection);
        RaltaDor.IceNet.Domain.Development.Service.RelTypeInfo[] rl = null;
        // The domain method fills rl through its out parameter; the null assigned just above is
        // only a starting value, because an out call must assign it.
        svc.ObjTypeGetConnectableObjTypes(ws_id, ws_relDirection, out rl);
        // Conversion to the web array happens inside the try, so a conversion error is reported as
        // a failed result like a domain error.
        relTypeList = Convert.ToWS_Array_RelTypeInfo(rl);
      }
      catch (Exception ex)
      { 
        LogException("ObjTypeGetConnectableObjTypes", ex);
        res = CreateServiceResultFailed(ex);
        LogServiceResult(res);
        return res;
      }

      res = CreateServiceResultPassed();
      LogServiceResult(res);

      // Only the array's length is logged, not its contents: three entries log as "<Array,
      // Length=3>" and a null list logs as "<Array, null>".
      LogMethodParams(MethodParametersType.Response,
        "relTypeList", "<Array, " + (relTypeList == null ? "null" : "Length=" + relTypeList.Length) + ">");

      return res;
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// Retrieves the detailed data of an object type identified by its ID.
    /// </summary>
    [WebMethod(Description =
      "Retrieves the detailed data of an object type identified by its ID.")]
    public ServiceResult ObjTypeGetDetails(
      [XmlElement("AuthTicket")]
      string authTicket,
      [XmlElement("Id")]
      string id,
      [XmlElement("Inherited")]
      bool inherited,
      [XmlElement("ObjTypeInfo")]
      out ObjTypeInfo objTypeInfo,
      [XmlElement("SupertypesList")]
      out ObjTypeInfo[] supertypesList,
      [XmlElement("SubtypesList")]
      out ObjTypeInfo[] subtypesList,
      [XmlElement("AttrDefList")]
      out AttrDefInfo[] attrDefList,
      [XmlElement("AuthTicketUpdate")]
      out string authTicketUpdate
    )
    {
      LogMethodHeader("ObjTypeGetDetails");
      // Both id and the inherited flag are logged; the bool prints as "[True]" or "[False]".
      LogMethodParams(MethodParametersType.Request, 
        "id", "[" + id + "]",
        "inherited", "[" + inherited + "]");

      ServiceResult res = null;
      authTicketUpdate = authTicket;
      // All four result outputs start as null so that every return path leaves them assigned, as
      // C# requires for out parameters.
      objTypeInfo = null;
      supertypesList = null;
      subtypesList = null;
      attrDefList = null;
      try
      {
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        RaltaDor.IceNet.Domain.Development.Service.StudioService svc = 
          RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
        svc.RequestAuthorizationProvider += 
          new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
        svc.RequestInfrastructureProvider += 
          new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        string ws_id = Convert.ToCore_String(id);
        bool ws_inherited = Convert.ToCore_Boolean(inherited);
        RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo ot = new RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo();
        RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo[] stl = null;
        RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo[] sul = null;
        RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo[] adl = null;
        // One domain call yields the object type plus its supertypes, subtypes and attribute
        // definitions, with the inherited flag passed through unchanged.
        svc.ObjTypeGetDetails(ws_id, ws_inherited, out ot, out stl, out sul, out adl);
        // The four conversions run in order inside the try. If a later one throws, outputs
        // assigned earlier keep their converted values while the result reports failure, so
        // callers should check the ServiceResult before using any output.
        objTypeInfo = Convert.ToWS_ObjTypeInfo(ot);
        supertypesList = Convert.ToWS_Array_ObjTypeInfo(stl);
        subtypesList = Convert.ToWS_Array_ObjTypeInfo(sul);
        attrDefList = Convert.ToWS_Array_AttrDefInfo(adl);
      }
      catch (Exception ex)
      { 
        LogException("ObjTypeGetDetails", ex);
        res = CreateServiceResultFailed(ex);
        LogServiceResult(res);
        return res;
      }

      res = CreateServiceResultPassed();
      LogServiceResult(res);

      // Each output is summarised rather than dumped: a present object type logs "<ObjTypeInfo>",
      // a missing one "<ObjTypeInfo, null>", and each array logs its length or null.
      LogMethodParams(MethodParametersType.Response,
        "objTypeInfo", "<ObjTypeInfo" + (objTypeInfo == null ? ", null" : "") + ">",
        "supertypesList", "<Array, " + (supertypesList == null ? "null" : "Length=" + supertypesList.Length) + ">",
        "subtypesList", "<Array, " + (subtypesList == null ? "null" : "Length=" + subtypesList.Length) + ">",
        "attrDefList", "<Array, " + (attrDefList == null ? "null" : "Length=" + attrDefList.Length) + ">");

      return res;
    }

    //------------------------------------------------------------------------
    [WebMethod]
    public ServiceResult ObjTypeGetExtended(
      [XmlElement("AuthTicket")]
      string authTicket,
      [XmlElement("Id")]
      string id,
      [XmlElement("Extended")]
      out bool extended,
      [XmlElement("AuthTicketUpdate")]
      out string authTicketUpdate
    )
    {
      LogMethodHeader("ObjTypeGetExtended");
      LogMethodParams(MethodParametersType.Request, 
        "id", "[" + id + "]");

      ServiceResult res = null;
      authTicketUpdate = authTicket;
      // Defaults to false, so on failure the caller receives false, which looks the same as a real
      // false; only the ServiceResult tells them apart.
      extended = false;
      try
      {
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        RaltaDor.IceNet.Domain.Development.Service.StudioService svc = 
          RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
        svc.RequestAuthorizationProvider += 
          new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
        svc.RequestInfrastructureProvider += 
          new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        string ws_id = Convert.ToCore_String(id);
        bool ws_extended = false;
        // The domain result arrives in the local ws_extended and is copied to the out parameter
        // only after conversion on the next line.
        svc.ObjTypeGetExtended(ws_id, out ws_extended);
        extended = Convert.ToWS_Boolean(ws_extended);
      }
      catch (Exception ex)
      { 
        LogException("ObjTypeGetExtended", ex);
        res = CreateServiceResultFailed(ex);
        LogServiceResult(res);
        return res;
      }

      res = CreateServiceResultPassed();
      LogServiceResult(res);

      // The flag is logged as its value in brackets, for example "[True]".
      LogMethodParams(MethodParametersType.Response,
        "extended", "[" + extended + "]");

      return res;
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// Retrieves the data of an object type identified by its ID.
    /// </summary>
    [WebMethod(Description =
      "Retrieves the data of an object type identified by its ID.")]
    public ServiceResult ObjTypeGetInfo(
      [XmlElement("AuthTicket")]
      string authTicket,
      [XmlElement("Id")]
      string id,
      [XmlElement("ObjTypeInfo")]
      out ObjTypeInfo objTypeInfo,
      [XmlElement("AuthTicketUpdate")]
      out string authTicketUpdate
    )
    {
      LogMethodHeader("ObjTypeGetInfo");
      LogMethodParams(MethodParametersType.Request, 
        "id", "[" + id + "]");

      ServiceResult res = null;
      authTicketUpdate = authTicket;
      // Defaults to null so a failed lookup returns no object type together with the failed
      // result.
      objTypeInfo = null;
      try
      {
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        RaltaDor.IceNet.Domain.Development.Service.StudioService svc = 
          RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
        svc.RequestAuthorizationProvider += 
          new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
        svc.RequestInfrastructureProvider += 
          new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        string ws_id = Convert.ToCore_String(id);
        RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo ot = new RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo();
        // The lookup is by id; the domain method supplies ot through its out parameter before it
        // is converted to the web type.
        svc.ObjTypeGetInfo(ws_id, out ot);
        objTypeInfo = Convert.ToWS_ObjTypeInfo(ot);
      }
      catch (Exception ex)
      { 
        LogException("ObjTypeGetInfo", ex);
        res = CreateServiceResultFailed(ex);
        LogServiceResult(res);
        return res;
      }

      res = CreateServiceResultPassed();
      LogServiceResult(res);

      // Logs only whether an object type came back, not its fields.
      LogMethodParams(MethodParametersType.Response,
        "objTypeInfo", "<ObjTypeInfo" + (objTypeInfo == null ? ", null" : "") + ">");

      return res;
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// Retrieves the data of an object type identified by its name.
    /// </summary>
    [WebMethod(Description =
      "Retrieves the data of an object type identified by its name.")]
    public ServiceResult ObjTypeGetInfoByName(
      [XmlElement("AuthTicket")]
      string authTicket,
      [XmlElement("Name")]
      string name,
      [XmlElement("ObjTypeInfo")]
      out ObjTypeInfo objTypeInfo,
      [XmlElement("AuthTicketUpdate")]
      out string authTicketUpdate
    )
    {
      LogMethodHeader("ObjTypeGetInfoByName");
      // Unlike the other lookups this one is keyed by name, so the name rather than an id is
      // logged; a null and an empty name both appear as "[]".
      LogMethodParams(MethodParametersType.Request, 
        "name", "[" + name + "]");

      ServiceResult res = null;
      authTicketUpdate = authTicket;
      objTypeInfo = null;
      try
      {
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        RaltaDor.IceNet.Domain.Development.Service.StudioService svc = 
          RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
        svc.RequestAuthorizationProvider += 
          new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
        svc.RequestInfrastructureProvider += 
          new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        // The name goes through the same string conversion the id-based methods use before
        // reaching the domain lookup.
        string ws_name = Convert.ToCore_String(name);
        RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo ot = new RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo();
        svc.ObjTypeGetInfoByName(ws_name, out ot);
        objTypeInfo = Convert.ToWS_ObjTypeInfo(ot);
      }
      catch (Exception ex)
      { 
        LogException("ObjTypeGetInfoByName", ex);
        res = CreateServiceResultFailed(ex);
        LogServiceResult(res);
        return res;
      }

      res = CreateServiceResultPassed();
      LogServiceResult(res);

      LogMethodParams(MethodParametersType.Response,
        "objTypeInfo", "<ObjTypeInfo" + (objTypeInfo == null ? ", null" : "") + ">");

      return res;
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// Retrieves the connected relationship types of an object type.
    /// </summary>
    [WebMethod(Description =
      "Retrieves the connected relationship types of an object type.")]
    public ServiceResult ObjTypeGetRoles(
      [XmlElement("AuthTicket")]
      string authTicket,
      [XmlElement("Id")]
      string id,
      [XmlElement("RelDirection")]
      RelDirection relDirection,
      [XmlElement("Inherited")]
      bool inherited,
      [XmlElement("RelTypeList")]
      out RelTypeInfo[] relTypeList,
      [XmlElement("AuthTicketUpdate")]
      out string authTicketUpdate
    )
    {
      LogMethodHeader("ObjTypeGetRoles");
      // All three request arguments are logged, so the log shows which direction and whether
      // inherited roles were asked for.
      LogMethodParams(MethodParametersType.Request, 
        "id", "[" + id + "]",
        "relDirection", "[" + relDirection + "]",
        "inherited", "[" + inherited + "]");

      ServiceResult res = null;
      authTicketUpdate = authTicket;
      // Defaults to null, so the caller receives a null list whenever the call fails.
      relTypeList = null;
      try
      {
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        RaltaDor.IceNet.Domain.Development.Service.StudioService svc = 
          RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
        svc.RequestAuthorizationProvider += 
          new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
        svc.RequestInfrastructureProvider += 
          new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        string ws_id = Convert.ToCore_String(id);
        RaltaDor.IceNet.Domain.Development.Service.RelDirection ws_relDirection = Convert.ToCore_RelDirection(relDirection);
        // The inherited flag is converted and passed along with id and direction; the domain
        // service alone decides what including inherited roles means.
        bool ws_inherited = Convert.ToCore_Boolean(inherited);
        RaltaDor.IceNet.Domain.Development.Service.RelTypeInfo[] rl = null;
        // Arguments are passed in the order id, direction, inherited flag, and the relationship
        // types come back through rl.
        svc.ObjTypeGetRoles(ws_id, ws_relDirection, ws_inherited, out rl);
        relTypeList = Convert.ToWS_Array_RelTypeInfo(rl);
      }
      catch (Exception ex)
      { 
        LogException("ObjTypeGetRoles", ex);
        res = CreateServiceResultFailed(ex);
        LogServiceResult(res);
        return res;
      }

      res = CreateServiceResultPassed();
      LogServiceResult(res);

      LogMethodParams(MethodParametersType.Response,
        "relTypeList", "<Array, " + (relTypeList == null ? "null" : "Length=" + relTypeList.Length) + ">");

      return res;
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// Moves an attribute definition to another object type.
    /// </summary>
    [WebMethod(Description =
      "Moves an attribute definition to another object type.")]
    public ServiceResult ObjTypeMoveAttrDef(
      [XmlElement("AuthTicket")]
      string authTicket,
      [XmlElement("AttrDefId")]
      string attrDefId,
      [XmlElement("TargetObjTypeId")]
      string targetObjTypeId,
      [XmlElement("AuthTicketUpdate")]
      out string authTicketUpdate
    )
    {
      LogMethodHeader("ObjTypeMoveAttrDef");
      // Both identifiers are logged; this method carries no object-type id of its own, only the
      // attribute definition and its destination.
      LogMethodParams(MethodParametersType.Request, 
        "attrDefId", "[" + attrDefId + "]",
        "targetObjTypeId", "[" + targetObjTypeId + "]");

      ServiceResult res = null;
      authTicketUpdate = authTicket;
      try
      {
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        RaltaDor.IceNet.Domain.Development.Service.StudioService svc = 
          RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
        svc.RequestAuthorizationProvider += 
          new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
        svc.RequestInfrastructureProvider += 
          new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        // The attribute-definition id comes first and the target object-type id second, the
        // reverse of ObjTypeRemoveAttrDef, which takes the owning object type first.
        string ws_attrDefId = Convert.ToCore_String(attrDefId);
        string ws_targetObjTypeId = Convert.ToCore_String(targetObjTypeId);
        // A move has no outputs; a passed result is the only confirmation the domain layer
        // accepted it.
        svc.ObjTypeMoveAttrDef(ws_attrDefId, ws_targetObjTypeId);
      }
      catch (Exception ex)
      { 
        LogException("ObjTypeMoveAttrDef", ex);
        res = CreateServiceResultFailed(ex);
        LogServiceResult(res);
        return res;
      }

      res = CreateServiceResultPassed();
      LogServiceResult(res);

      LogMethodParams(MethodParametersType.Response);

      return res;
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// Moves an object type to another package.
    /// </summary>
    [WebMethod(Description =
      "Moves an object type to another package.")]
    public ServiceResult ObjTypeMoveTo(
      [XmlElement("AuthTicket")]
      string authTicket,
      [XmlElement("Id")]
      string id,
      [XmlElement("PackageId")]
      string packageId,
      [XmlElement("AuthTicketUpdate")]
      out string authTicketUpdate
    )
    {
      LogMethodHeader("ObjTypeMoveTo");
      // Logs the object type and the destination package so a move can be traced from the log
      // alone.
      LogMethodParams(MethodParametersType.Request, 
        "id", "[" + id + "]",
        "packageId", "[" + packageId + "]");

      ServiceResult res = null;
      authTicketUpdate = authTicket;
      try
      {
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        RaltaDor.IceNet.Domain.Development.Service.StudioService svc = 
          RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
        svc.RequestAuthorizationProvider += 
          new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
        svc.RequestInfrastructureProvider += 
          new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        string ws_id = Convert.ToCore_String(id);
        // The package id is converted the same way as object-type ids before both are passed in
        // the order object type, then package.
        string ws_packageId = Convert.ToCore_String(packageId);
        svc.ObjTypeMoveTo(ws_id, ws_packageId);
      }
      catch (Exception ex)
      { 
        LogException("ObjTypeMoveTo", ex);
        res = CreateServiceResultFailed(ex);
        LogServiceResult(res);
        return res;
      }

      res = CreateServiceResultPassed();
      LogServiceResult(res);

      LogMethodParams(MethodParametersType.Response);

      return res;
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// Deletes an attribute definition of an object type.
    /// </summary>
    [WebMethod(Description =
      "Deletes an attribute definition of an object type.")]
    public ServiceResult ObjTypeRemoveAttrDef(
      [XmlElement("AuthTicket")]
      string authTicket,
      [XmlElement("Id")]
      string id,
      [XmlElement("AttrDefId")]
      string attrDefId,
      [XmlElement("AuthTicketUpdate")]
      out string authTicketUpdate
    )
    {
      LogMethodHeader("ObjTypeRemoveAttrDef");
      // The owning object type and the attribute definition are both logged, so the log names
      // which type lost which definition.
      LogMethodParams(MethodParametersType.Request, 
        "id", "[" + id + "]",
        "attrDefId", "[" + attrDefId + "]");

      ServiceResult res = null;
      authTicketUpdate = authTicket;
      try
      {
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        RaltaDor.IceNet.Domain.Development.Service.StudioService svc = 
          RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
        svc.RequestAuthorizationProvider += 
          new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
        svc.RequestInfrastructureProvider += 
          new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        string ws_id = Convert.ToCore_String(id);
        // Here the object-type id precedes the attribute-definition id, the opposite order from
        // ObjTypeMoveAttrDef.
        string ws_attrDefId = Convert.ToCore_String(attrDefId);
        // The domain call gets both ids; any rule linking them, such as the definition belonging
        // to that object type, is left to the domain service, which reports a violation by
        // throwing.
        svc.ObjTypeRemoveAttrDef(ws_id, ws_attrDefId);
      }
      catch (Exception ex)
      { 
        LogException("ObjTypeRemoveAttrDef", ex);
        res = CreateServiceResultFailed(ex);
        LogServiceResult(res);
        return res;
      }

      res = CreateServiceResultPassed();
      LogServiceResult(res);

      LogMethodParams(MethodParametersType.Response);

      return res;
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// Removes a supertype from an object type.
    /// </summary>
    [WebMethod(Description =
      "Removes a supertype from an object type.")]
    public ServiceResult ObjTypeRemoveSupertype(
      [XmlElement("AuthTicket")]
      string authTicket,
      [XmlElement("Id")]
      string id,
      [XmlElement("SupertypeId")]
      string supertypeId,
      [XmlElement("AuthTicketUpdate")]
      out string authTicketUpdate
    )
    {
      LogMethodHeader("ObjTypeRemoveSupertype");
      // Both the subtype id and the supertype id are logged before the hierarchy is changed.
      LogMethodParams(MethodParametersType.Request, 
        "id", "[" + id + "]",
        "supertypeId", "[" + supertypeId + "]");

      ServiceResult res = null;
      authTicketUpdate = authTicket;
      try
      {
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        RaltaDor.IceNet.Domain.Development.Service.StudioService svc = 
          RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
        svc.RequestAuthorizationProvider += 
          new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
        svc.RequestInfrastructureProvider += 
          new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        string ws_id = Convert.ToCore_String(id);
        string ws_supertypeId = Convert.ToCore_String(supertypeId);
        // The object type whose supertype is removed comes first, the supertype second; swapping
        // them would address a different pair in the hierarchy.
        svc.ObjTypeRemoveSupertype(ws_id, ws_supertypeId);
      }
      catch (Exception ex)
      { 
        LogException("ObjTypeRemoveSupertype", ex);
        res = CreateServiceResultFailed(ex);
        LogServiceResult(res);
        return res;
      }

      res = CreateServiceResultPassed();
      LogServiceResult(res);

      LogMethodParams(MethodParametersType.Response);

      return res;
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// Sets the ordering sequence of the attribute definitions of an object type.
    /// </summary>
    [WebMethod(Description =
      "Sets the ordering sequence of the attribute definitions of an object type.")]
    public ServiceResult ObjTypeSetAttrDefIndices(
      [XmlElement("AuthTicket")]
      string authTicket,
      [XmlElement("Id")]
      string id,
      [XmlElement("AttrDefIds")]
      string[] attrDefIds,
      [XmlElement("AuthTicketUpdate")]
      out string authTicketUpdate
    )
    {
      LogMethodHeader("ObjTypeSetAttrDefIndices");
      // Only the array's length is logged, not the ids: five ids log as "<Array, Length=5>" and a
      // missing array as "<Array, null>".
      LogMethodParams(MethodParametersType.Request, 
        "id", "[" + id + "]",
        "attrDefIds", "<Array, " + (attrDefIds == null ? "null" : "Length=" + attrDefIds.Length) + ">");

      ServiceResult res = null;
      authTicketUpdate = authTicket;
      try
      {
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        RaltaDor.IceNet.Domain.Development.Service.StudioService svc = 
          RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
        svc.RequestAuthorizationProvider += 
          new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
        svc.RequestInfrastructureProvider += 
          new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        string ws_id = Convert.ToCore_String(id);
        // The whole id array is converted in one call, and its order is handed to the domain
        // service unchanged.
        string[] ws_attrDefIds = Convert.ToCore_Array_String(attrDefIds);
        // The domain call receives the object type and the ordered ids; how missing or repeated
        // ids are handled is left entirely to the domain service.
        svc.ObjTypeSetAttrDefIndices(ws_id, ws_attrDefIds);
      }
      catch (Exception ex)
      { 
        LogException("ObjTypeSetAttrDefIndices", ex);
        res = CreateServiceResultFailed(ex);
        LogServiceResult(res);
        return res;
      }

      res = CreateServiceResultPassed();
      LogServiceResult(res);

      LogMethodParams(MethodParametersType.Response);

      return res;
    }

    #endregion
  }
}
