/*
 * Exposes the profile, qualification and relationship operations of StudioService as SOAP web
 * methods on the ticket-based web service. Every method runs the same sequence: it logs the
 * request, gives each out parameter a default, authenticates the caller and refreshes the ticket,
 * and gets a StudioService from the factory with this class's two provider handlers attached. It
 * then converts the inputs to core types through the Convert helpers, calls the service method of
 * the same name and converts any output back to web-service types. Any exception raised inside the
 * try block is logged and returned as a failed ServiceResult instead of reaching the SOAP caller.
 */
using System;
using System.Web.Services;
using System.Xml.Serialization;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Domain.Development;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Service.TicketBased;

namespace RaltaDor.IceNet.Studio.Web.Service {
  /// <summary>
  /// This is the web service for the Studio service.
  /// </summary>
  public partial class StudioServiceWebService : TicketBasedWebService {

    /// <summary>
    /// Deletes a profile.
    /// </summary>
    /// <param name="authTicket">The authentication ticket.</param>
    /// <param name="id">The document's ID.</param>
    /// <param name="authTicketUpdate">The updated authentication ticket.</param>
    /// <returns>A Web Service Result holding the success status and an message text respectively.</returns>
    /// <exception>None.</exception>
    [WebMethod(Description = "Deletes a profile.")]
    public ServiceResult ProfileDestroy(
      [XmlElement(ElementName = "AuthTicket")] string authTicket,
      [XmlElement(ElementName = "Id")] string id,
      [XmlElement(ElementName = "AuthTicketUpdate")] out string authTicketUpdate
      ) {
      // The method header is logged before authentication, so every call leaves a trace naming the
      // method, even a call that carries a rejected ticket.
      LogMethodHeader("ProfileDestroy");
      // Each value is wrapped in brackets. In C#, concatenating a null string gives an empty
      // string, so a null id and an empty id both log as "[]" and cannot be told apart in the log.
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

      ServiceResult wsr = null;
      // Pre-assigning the out ticket meets the C# rule that out parameters are set on every return
      // path, including the early return from the catch block. If authentication throws before it
      // writes its out argument, the caller gets back the ticket it sent.
      authTicketUpdate = authTicket;

      try {
        // Authentication is the first step inside the try. A failure here ends the call in the
        // catch block before any service is requested or any input is converted. On success it
        // writes the refreshed ticket straight into authTicketUpdate, which is returned to the
        // caller together with the result.
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        // The service is requested from the factory on every call, and its handlers are attached
        // immediately afterwards, before any service method runs.
        StudioService studioService = ServiceFactory.CreateService<StudioService>();
        // Both subscriptions must be in place before the service method is called. If the service
        // raises either event during the call, the RequestAuthorizationProvider and
        // RequestInfrastructureProvider handlers of this web service answer it.
        studioService.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
        studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

        // The conversion happens inside the try, so an input that the converter rejects is
        // reported as a failed result, the same way a service error is.
        String id_core = Convert.ToCore_String(id);

        // The delete returns nothing. Success is signalled only by the call returning without an
        // exception.
        studioService.ProfileDestroy(id_core);
      }
      catch (Exception ex) {
        // One catch covers errors from authentication, the factory, conversion and the service
        // alike. Each becomes a failed result built from the exception, and the method returns at
        // once, so the Response parameter log below is written only for calls that succeed.
        LogException("ProfileDestroy", ex);
        wsr = CreateServiceResultFailed(ex);
        LogServiceResult(wsr);
        return wsr;
      }
      // This point is reached only when every step in the try block has completed without an
      // exception.
      wsr = CreateServiceResultPassed();
      LogServiceResult(wsr);
      // The delete has no output values, so the Response entry is logged with no name-value pairs.
      LogMethodParams(MethodParametersType.Response);
      return wsr;
    }
    /// <summary>
    /// Retrieves all profiles.
    /// </summary>
    /// <param name="authTicket">The authentication ticket.</param>
    /// <param name="profileList"></param>
    /// <param name="authTicketUpdate">The updated authentication ticket.</param>
    /// <returns>A Web Service Result holding the success status and an message text respectively.</returns>
    /// <exception>None.</exception>
    [WebMethod(Description = "Retrieves all profiles.")]
    public ServiceResult ProfileGetList(
      [XmlElement(ElementName = "AuthTicket")] string authTicket,
      [XmlElement(ElementName = "ProfileList")] out ProfileInfo[] profileList,
      [XmlElement(ElementName = "AuthTicketUpdate")] out string authTicketUpdate
      ) {
      // The ticket is not among the logged values in any method here; only the business inputs are
      // logged. This method has no business inputs, so the Request entry is empty.
      LogMethodHeader("ProfileGetList");
      LogMethodParams(MethodParametersType.Request);

      ServiceResult wsr = null;
      authTicketUpdate = authTicket;

      // The list defaults to null, so a call that fails at any step returns a null list alongside
      // the failed result.
      profileList = null;

      try {
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        StudioService studioService = ServiceFactory.CreateService<StudioService>();
        studioService.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
        studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

        global::RaltaDor.IceNet.Domain.Development.Service.ProfileInfo[] profileList_core;

        // The service fills a core array of the domain ProfileInfo type through its out parameter.
        studioService.ProfileGetList(out profileList_core);

        // profileList is assigned only when the converter returns normally. If the conversion
        // throws, the list keeps its null default.
        profileList = Convert.ToWS_Array_ProfileInfo(profileList_core);

      }
      catch (Exception ex) {
        LogException("ProfileGetList", ex);
        wsr = CreateServiceResultFailed(ex);
        LogServiceResult(wsr);
        return wsr;
      }
      wsr = CreateServiceResultPassed();
      LogServiceResult(wsr);
      // Only the array size is logged, not its elements. Three profiles log as "<Array,
      // Length=3>", while a null list logs as "<Array, null>", which keeps it distinct from an
      // empty array's "Length=0".
      LogMethodParams(MethodParametersType.Response, "profileList", "<Array, " + (profileList == null ? "null" : "Length=" + profileList.Length.ToString()) + ">");
      return wsr;
    }
    /// <summary>
    /// Updates a profile.
    /// </summary>
    /// <param name="authTicket">The authentication ticket.</param>
    /// <param name="profileInfo"></param>
    /// <param name="authTicketUpdate">The updated authentication ticket.</param>
    /// <returns>A Web Service Result holding the success status and an message text respectively.</returns>
    /// <exception>None.</exception>
    [WebMethod(Description = "Updates a profile.")]
    public ServiceResult ProfileUpdate(
      [XmlElement(ElementName = "AuthTicket")] string authTicket,
      [XmlElement(ElementName = "ProfileInfo")] ProfileInfo profileInfo,
      [XmlElement(ElementName = "AuthTicketUpdate")] out string authTicketUpdate
      ) {
      LogMethodHeader("ProfileUpdate");
      // For an object input, only the type name is logged, with ", null" appended when no object
      // arrived, for example "<ProfileInfo, null>". None of its fields appear in the log.
      LogMethodParams(MethodParametersType.Request, "profileInfo", "<ProfileInfo" + (profileInfo == null ? ", null" : "") + ">");

      ServiceResult wsr = null;
      authTicketUpdate = authTicket;

      try {
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        StudioService studioService = ServiceFactory.CreateService<StudioService>();
        studioService.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
        studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

        // The web-service ProfileInfo and the domain ProfileInfo are separate types with the same
        // name, hence the global:: qualified name. How a null input is handled is left to the
        // converter and the service.
        global::RaltaDor.IceNet.Domain.Development.Service.ProfileInfo profileInfo_core = Convert.ToCore_ProfileInfo(profileInfo);

        // Unlike ProfileDestroy, the update takes no separate id argument; the whole converted
        // object is passed to the service.
        studioService.ProfileUpdate(profileInfo_core);
      }
      catch (Exception ex) {
        LogException("ProfileUpdate", ex);
        wsr = CreateServiceResultFailed(ex);
        LogServiceResult(wsr);
        return wsr;
      }
      wsr = CreateServiceResultPassed();
      LogServiceResult(wsr);
      LogMethodParams(MethodParametersType.Response);
      return wsr;
    }
    /// <summary>
    /// Creates a qualification.
    /// </summary>
    /// <param name="authTicket">The authentication ticket.</param>
    /// <param name="name">The document's technical name.</param>
    /// <param name="displayName">The document's display name.</param>
    /// <param name="description">The document's description.</param>
    /// <param name="id">The document's ID.</param>
    /// <param name="authTicketUpdate">The updated authentication ticket.</param>
    /// <returns>A Web Service Result holding the success status and an message text respectively.</returns>
    /// <exception>None.</exception>
    [WebMethod(Description = "Creates a qualification.")]
    public ServiceResult QualificationCreate(
      [XmlElement(ElementName = "AuthTicket")] string authTicket,
      [XmlElement(ElementName = "Name")] string name,
      [XmlElement(ElementName = "DisplayName")] string displayName,
      [XmlElement(ElementName = "Description")] string description,
      [XmlElement(ElementName = "Id")] out string id,
      [XmlElement(ElementName = "AuthTicketUpdate")] out string authTicketUpdate
      ) {
      // QualificationCreate hands back the new id as a plain string, whereas RelationshipCreate
      // below hands back a whole info object.
      LogMethodHeader("QualificationCreate");
      // All three text inputs are logged in bracketed form, in parameter order, so an empty
      // description shows as "[]".
      LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "displayName", "[" + displayName + "]", "description", "[" + description + "]");

      ServiceResult wsr = null;
      authTicketUpdate = authTicket;

      // The id defaults to null, so a failed create reports no id to the caller.
      id = null;

      try {
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        StudioService studioService = ServiceFactory.CreateService<StudioService>();
        studioService.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
        studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

        // Each string goes through the same converter one by one before the service call. A
        // failure on any of them stops the call before anything is created.
        String name_core = Convert.ToCore_String(name);
        String displayName_core = Convert.ToCore_String(displayName);
        String description_core = Convert.ToCore_String(description);

        string id_core;

        // The service reports the new id through an out parameter, in core form.
        studioService.QualificationCreate(name_core, displayName_core, description_core, out id_core);

        // The id is converted back while still inside the try. A conversion failure therefore
        // yields a failed result and leaves id null.
        id = Convert.ToWS_String(id_core);

      }
      catch (Exception ex) {
        LogException("QualificationCreate", ex);
        wsr = CreateServiceResultFailed(ex);
        LogServiceResult(wsr);
        return wsr;
      }
      wsr = CreateServiceResultPassed();
      LogServiceResult(wsr);
      // On success the new id is logged in brackets, so an id of abc appears as "[abc]".
      LogMethodParams(MethodParametersType.Response, "id", "[" + id + "]");
      return wsr;
    }
    /// <summary>
    /// Deletes a qualification.
    /// </summary>
    /// <param name="authTicket">The authentication ticket.</param>
    /// <param name="id">The document's ID.</param>
    /// <param name="authTicketUpdate">The updated authentication ticket.</param>
    /// <returns>A Web Service Result holding the success status and an message text respectively.</returns>
    /// <exception>None.</exception>
    [WebMethod(Description = "Deletes a qualification.")]
    public ServiceResult QualificationDestroy(
      [XmlElement(ElementName = "AuthTicket")] string authTicket,
      [XmlElement(ElementName = "Id")] string id,
      [XmlElement(ElementName = "AuthTicketUpdate")] out string authTicketUpdate
      ) {
      LogMethodHeader("QualificationDestroy");
      // This method has the same shape as ProfileDestroy; only the logged method name and the
      // service method called at the end differ.
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

      ServiceResult wsr = null;
      authTicketUpdate = authTicket;

      try {
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        StudioService studioService = ServiceFactory.CreateService<StudioService>();
        studioService.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
        studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

        String id_core = Convert.ToCore_String(id);

        // The converted id is passed alone. Success again means only that no exception was thrown.
        studioService.QualificationDestroy(id_core);
      }
      catch (Exception ex) {
        LogException("QualificationDestroy", ex);
        wsr = CreateServiceResultFailed(ex);
        LogServiceResult(wsr);
        return wsr;
      }
      wsr = CreateServiceResultPassed();
      LogServiceResult(wsr);
      LogMethodParams(MethodParametersType.Response);
      return wsr;
    }
    /// <summary>
    /// Retrieves qualification assignments.
    /// </summary>
    /// <param name="authTicket">The authentication ticket.</param>
    /// <param name="authItemType"></param>
    /// <param name="id">The document's ID.</param>
    /// <param name="qualificationEntryList"></param>
    /// <param name="authTicketUpdate">The updated authentication ticket.</param>
    /// <returns>A Web Service Result holding the success status and an message text respectively.</returns>
    /// <exception>None.</exception>
    [WebMethod(Description = "Retrieves qualification assignments.")]
    public ServiceResult QualificationGetAssignments(
      [XmlElement(ElementName = "AuthTicket")] string authTicket,
      [XmlElement(ElementName = "AuthItemType")] AuthorizedItemType authItemType,
      [XmlElement(ElementName = "Id")] string id,
      [XmlElement(ElementName = "QualificationEntryList")] out QualificationAssignmentInfo[] qualificationEntryList,
      [XmlElement(ElementName = "AuthTicketUpdate")] out string authTicketUpdate
      ) {
      LogMethodHeader("QualificationGetAssignments");
      // The enum is logged through ToString, which writes the member name rather than its number.
      LogMethodParams(MethodParametersType.Request, "authItemType", "[" + authItemType.ToString() + "]", "id", "[" + id + "]");

      ServiceResult wsr = null;
      authTicketUpdate = authTicket;

      // The list defaults to null, so failed calls return a null assignment list.
      qualificationEntryList = null;

      try {
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        StudioService studioService = ServiceFactory.CreateService<StudioService>();
        studioService.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
        studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

        // AuthorizedItemType exists as both a web-service enum and a domain enum, and the
        // converter maps one to the other. The item type and the id are passed together to the
        // service.
        global::RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType authItemType_core = Convert.ToCore_AuthorizedItemType(authItemType);
        String id_core = Convert.ToCore_String(id);

        global::RaltaDor.IceNet.Domain.Development.Service.QualificationAssignmentInfo[] qualificationEntryList_core;

        // The service receives the converted type and id and fills the core assignment array
        // through its out parameter.
        studioService.QualificationGetAssignments(authItemType_core, id_core, out qualificationEntryList_core);

        // qualificationEntryList is set only if this conversion returns. Otherwise it keeps its
        // null default from before the try.
        qualificationEntryList = Convert.ToWS_Array_QualificationAssignmentInfo(qualificationEntryList_core);

      }
      catch (Exception ex) {
        LogException("QualificationGetAssignments", ex);
        wsr = CreateServiceResultFailed(ex);
        LogServiceResult(wsr);
        return wsr;
      }
      wsr = CreateServiceResultPassed();
      LogServiceResult(wsr);
      // The log records only the length, for example "<Array, Length=0>" when the item has no
      // assignments, or "<Array, null>" when no array came back.
      LogMethodParams(MethodParametersType.Response, "qualificationEntryList", "<Array, " + (qualificationEntryList == null ? "null" : "Length=" + qualificationEntryList.Length.ToString()) + ">");
      return wsr;
    }
    /// <summary>
    /// Retrieves all Qualifications.
    /// </summary>
    /// <param name="authTicket">The authentication ticket.</param>
    /// <param name="qualificationList"></param>
    /// <param name="authTicketUpdate">The updated authentication ticket.</param>
    /// <returns>A Web Service Result holding the success status and an message text respectively.</returns>
    /// <exception>None.</exception>
    [WebMethod(Description = "Retrieves all Qualifications.")]
    public ServiceResult QualificationGetList(
      [XmlElement(ElementName = "AuthTicket")] string authTicket,
      [XmlElement(ElementName = "QualificationList")] out QualificationInfo[] qualificationList,
      [XmlElement(ElementName = "AuthTicketUpdate")] out string authTicketUpdate
      ) {
      LogMethodHeader("QualificationGetList");
      // QualificationGetList mirrors ProfileGetList, with the domain QualificationInfo array in
      // place of the profile array.
      LogMethodParams(MethodParametersType.Request);

      ServiceResult wsr = null;
      authTicketUpdate = authTicket;

      qualificationList = null;

      try {
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        StudioService studioService = ServiceFactory.CreateService<StudioService>();
        studioService.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
        studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

        global::RaltaDor.IceNet.Domain.Development.Service.QualificationInfo[] qualificationList_core;

        // The core array comes back through the service's out parameter.
        studioService.QualificationGetList(out qualificationList_core);

        // The conversion to the web-service QualificationInfo array runs inside the try, so its
        // failure is reported like any service failure.
        qualificationList = Convert.ToWS_Array_QualificationInfo(qualificationList_core);

      }
      catch (Exception ex) {
        LogException("QualificationGetList", ex);
        wsr = CreateServiceResultFailed(ex);
        LogServiceResult(wsr);
        return wsr;
      }
      wsr = CreateServiceResultPassed();
      LogServiceResult(wsr);
      // This is the same length-only logging as the other list methods, so the contents of
      // qualifications never reach the log.
      LogMethodParams(MethodParametersType.Response, "qualificationList", "<Array, " + (qualificationList == null ? "null" : "Length=" + qualificationList.Length.ToString()) + ">");
      return wsr;
    }
    /// <summary>
    /// Remove qualification assigment.
    /// </summary>
    /// <param name="authTicket">The authentication ticket.</param>
    /// <param name="qualificationName">The qualification assignment technical name.</param>
    /// <param name="authItemType"></param>
    /// <param name="id">The document's ID.</param>
    /// <param name="partyName">The partys' name.</param>
    /// <param name="propagateToSubItems"></param>
    /// <param name="authTicketUpdate">The updated authentication ticket.</param>
    /// <returns>A Web Service Result holding the success status and an message text respectively.</returns>
    /// <exception>None.</exception>
    [WebMethod(Description = "Remove qualification assigment.")]
    public ServiceResult QualificationRemoveAssignment(
      [XmlElement(ElementName = "AuthTicket")] string authTicket,
      [XmlElement(ElementName = "QualificationName")] string qualificationName,
      [XmlElement(ElementName = "AuthItemType")] AuthorizedItemType authItemType,
      [XmlElement(ElementName = "Id")] string id,
      [XmlElement(ElementName = "PartyName")] string partyName,
      [XmlElement(ElementName = "PropagateToSubItems")] bool propagateToSubItems,
      [XmlElement(ElementName = "AuthTicketUpdate")] out string authTicketUpdate
      ) {
      LogMethodHeader("QualificationRemoveAssignment");
      // All five inputs are logged in parameter order. The bool is logged through ToString, so it
      // appears as "[True]" or "[False]".
      LogMethodParams(MethodParametersType.Request, "qualificationName", "[" + qualificationName + "]", "authItemType", "[" + authItemType.ToString() + "]", "id", "[" + id + "]", "partyName", "[" + partyName + "]", "propagateToSubItems", "[" + propagateToSubItems.ToString() + "]");

      ServiceResult wsr = null;
      authTicketUpdate = authTicket;

      try {
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        StudioService studioService = ServiceFactory.CreateService<StudioService>();
        studioService.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
        studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

        String qualificationName_core = Convert.ToCore_String(qualificationName);
        global::RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType authItemType_core = Convert.ToCore_AuthorizedItemType(authItemType);
        String id_core = Convert.ToCore_String(id);
        String partyName_core = Convert.ToCore_String(partyName);
        // Even the bool passes through a converter, so every input to this service call follows
        // the same conversion path.
        Boolean propagateToSubItems_core = Convert.ToCore_Boolean(propagateToSubItems);

        // The five converted values are passed in the same order as the web method's parameters.
        // propagateToSubItems reaches the service unchanged apart from the conversion.
        studioService.QualificationRemoveAssignment(qualificationName_core, authItemType_core, id_core, partyName_core, propagateToSubItems_core);
      }
      catch (Exception ex) {
        LogException("QualificationRemoveAssignment", ex);
        wsr = CreateServiceResultFailed(ex);
        LogServiceResult(wsr);
        return wsr;
      }
      wsr = CreateServiceResultPassed();
      LogServiceResult(wsr);
      LogMethodParams(MethodParametersType.Response);
      return wsr;
    }
    /// <summary>
    /// Set qualification assigment.
    /// </summary>
    /// <param name="authTicket">The authentication ticket.</param>
    /// <param name="qualificationName">The qualification assignment technical name.</param>
    /// <param name="authItemType"></param>
    /// <param name="id">The document's ID.</param>
    /// <param name="partyName">The partys' name.</param>
    /// <param name="propagateToSubItems"></param>
    /// <param name="authTicketUpdate">The updated authentication ticket.</param>
    /// <returns>A Web Service Result holding the success status and an message text respectively.</returns>
    /// <exception>None.</exception>
    [WebMethod(Description = "Set qualification assigment.")]
    public ServiceResult QualificationSetAssignment(
      [XmlElement(ElementName = "AuthTicket")] string authTicket,
      [XmlElement(ElementName = "QualificationName")] string qualificationName,
      [XmlElement(ElementName = "AuthItemType")] AuthorizedItemType authItemType,
      [XmlElement(ElementName = "Id")] string id,
      [XmlElement(ElementName = "PartyName")] string partyName,
      [XmlElement(ElementName = "PropagateToSubItems")] bool propagateToSubItems,
      [XmlElement(ElementName = "AuthTicketUpdate")] out string authTicketUpdate
      ) {
      LogMethodHeader("QualificationSetAssignment");
      // QualificationSetAssignment has the same parameters, logging and conversions as
      // QualificationRemoveAssignment. The two differ only in the service method called at the
      // end.
      LogMethodParams(MethodParametersType.Request, "qualificationName", "[" + qualificationName + "]", "authItemType", "[" + authItemType.ToString() + "]", "id", "[" + id + "]", "partyName", "[" + partyName + "]", "propagateToSubItems", "[" + propagateToSubItems.ToString() + "]");

      ServiceResult wsr = null;
      authTicketUpdate = authTicket;

      try {
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        StudioService studioService = ServiceFactory.CreateService<StudioService>();
        studioService.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
        studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

        String qualificationName_core = Convert.ToCore_String(qualificationName);
        global::RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType authItemType_core = Convert.ToCore_AuthorizedItemType(authItemType);
        String id_core = Convert.ToCore_String(id);
        String partyName_core = Convert.ToCore_String(partyName);
        Boolean propagateToSubItems_core = Convert.ToCore_Boolean(propagateToSubItems);

        // The same five converted values go to the set operation. The outcome is reported only
        // through the presence or absence of an exception.
        studioService.QualificationSetAssignment(qualificationName_core, authItemType_core, id_core, partyName_core, propagateToSubItems_core);
      }
      catch (Exception ex) {
        LogException("QualificationSetAssignment", ex);
        wsr = CreateServiceResultFailed(ex);
        LogServiceResult(wsr);
        return wsr;
      }
      wsr = CreateServiceResultPassed();
      LogServiceResult(wsr);
      LogMethodParams(MethodParametersType.Response);
      return wsr;
    }
    /// <summary>
    /// Updates a qualification.
    /// </summary>
    /// <param name="authTicket">The authentication ticket.</param>
    /// <param name="qualificationInfo"></param>
    /// <param name="authTicketUpdate">The updated authentication ticket.</param>
    /// <returns>A Web Service Result holding the success status and an message text respectively.</returns>
    /// <exception>None.</exception>
    [WebMethod(Description = "Updates a qualification.")]
    public ServiceResult QualificationUpdate(
      [XmlElement(ElementName = "AuthTicket")] string authTicket,
      [XmlElement(ElementName = "QualificationInfo")] QualificationInfo qualificationInfo,
      [XmlElement(ElementName = "AuthTicketUpdate")] out string authTicketUpdate
      ) {
      LogMethodHeader("QualificationUpdate");
      // The logging follows the object-input form used by ProfileUpdate: "<QualificationInfo>", or
      // "<QualificationInfo, null>" when no object arrived.
      LogMethodParams(MethodParametersType.Request, "qualificationInfo", "<QualificationInfo" + (qualificationInfo == null ? ", null" : "") + ">");

      ServiceResult wsr = null;
      authTicketUpdate = authTicket;

      try {
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        StudioService studioService = ServiceFactory.CreateService<StudioService>();
        studioService.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
        studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

        // The web-service QualificationInfo is mapped to the domain type of the same name before
        // the update.
        global::RaltaDor.IceNet.Domain.Development.Service.QualificationInfo qualificationInfo_core = Convert.ToCore_QualificationInfo(qualificationInfo);

        // As with ProfileUpdate, the whole converted object is passed to the service, with no
        // separate id argument.
        studioService.QualificationUpdate(qualificationInfo_core);
      }
      catch (Exception ex) {
        LogException("QualificationUpdate", ex);
        wsr = CreateServiceResultFailed(ex);
        LogServiceResult(wsr);
        return wsr;
      }
      wsr = CreateServiceResultPassed();
      LogServiceResult(wsr);
      LogMethodParams(MethodParametersType.Response);
      return wsr;
    }
    /// <summary>
    /// Creates a relationship between two objects and returns its ID.
    /// </summary>
    /// <param name="authTicket">The authentication ticket.</param>
    /// <param name="relTypeId"></param>
    /// <param name="objectFromId"></param>
    /// <param name="objectToId"></param>
    /// <param name="relationshipInfo"></param>
    /// <param name="authTicketUpdate">The updated authentication ticket.</param>
    /// <returns>A Web Service Result holding the success status and an message text respectively.</returns>
    /// <exception>None.</exception>
    [WebMethod(Description = "Creates a relationship between two objects and returns its ID.")]
    public ServiceResult RelationshipCreate(
      [XmlElement(ElementName = "AuthTicket")] string authTicket,
      [XmlElement(ElementName = "RelTypeId")] string relTypeId,
      [XmlElement(ElementName = "ObjectFromId")] string objectFromId,
      [XmlElement(ElementName = "ObjectToId")] string objectToId,
      [XmlElement(ElementName = "RelationshipInfo")] out RelationshipInfo relationshipInfo,
      [XmlElement(ElementName = "AuthTicketUpdate")] out string authTicketUpdate
      ) {
      LogMethodHeader("RelationshipCreate");
      // The relationship type id and both object ids are logged, each in brackets.
      LogMethodParams(MethodParametersType.Request, "relTypeId", "[" + relTypeId + "]", "objectFromId", "[" + objectFromId + "]", "objectToId", "[" + objectToId + "]");

      ServiceResult wsr = null;
      authTicketUpdate = authTicket;

      // The info defaults to null, so failed calls return no relationship.
      relationshipInfo = null;

      try {
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        StudioService studioService = ServiceFactory.CreateService<StudioService>();
        studioService.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
        studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

        // The three ids are converted in turn, so a rejected id stops the call before the
        // relationship is created.
        String relTypeId_core = Convert.ToCore_String(relTypeId);
        String objectFromId_core = Convert.ToCore_String(objectFromId);
        String objectToId_core = Convert.ToCore_String(objectToId);

        global::RaltaDor.IceNet.Domain.Development.Service.RelationshipInfo relationshipInfo_core;

        // The service returns a complete domain RelationshipInfo through its out parameter, not
        // just an id string, so the caller receives the whole relationship object.
        studioService.RelationshipCreate(relTypeId_core, objectFromId_core, objectToId_core, out relationshipInfo_core);

        // The relationship is converted back to the web-service RelationshipInfo inside the try.
        // If this conversion throws, the out value stays null.
        relationshipInfo = Convert.ToWS_RelationshipInfo(relationshipInfo_core);

      }
      catch (Exception ex) {
        LogException("RelationshipCreate", ex);
        wsr = CreateServiceResultFailed(ex);
        LogServiceResult(wsr);
        return wsr;
      }
      wsr = CreateServiceResultPassed();
      LogServiceResult(wsr);
      // Only the type name is logged for the returned object, with ", null" appended when the
      // conversion yields no object.
      LogMethodParams(MethodParametersType.Response, "relationshipInfo", "<RelationshipInfo" + (relationshipInfo == null ? ", null" : "") + ">");
      return wsr;
    }
    /// <summary>
    /// Deletes a specific relationship.
    /// </summary>
    /// <param name="authTicket">The authentication ticket.</param>
    /// <param name="id">The document's ID.</param>
    /// <param name="authTicketUpdate">The updated authentication ticket.</param>
    /// <returns>A Web Service Result holding the success status and an message text respectively.</returns>
    /// <exception>None.</exception>
    [WebMethod(Description = "Deletes a specific relationship.")]
    public ServiceResult RelationshipDestroy(
      [XmlElement(ElementName = "AuthTicket")] string authTicket,
      [XmlElement(ElementName = "Id")] string id,
      [XmlElement(ElementName = "AuthTicketUpdate")] out string authTicketUpdate
      ) {
      LogMethodHeader("RelationshipDestroy");
      // RelationshipDestroy follows the same single-id delete pattern as ProfileDestroy and
      // QualificationDestroy.
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

      ServiceResult wsr = null;
      authTicketUpdate = authTicket;

      try {
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        StudioService studioService = ServiceFactory.CreateService<StudioService>();
        studioService.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
        studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

        String id_core = Convert.ToCore_String(id);

        // The service receives only the converted relationship id and returns nothing.
        studioService.RelationshipDestroy(id_core);
      }
      catch (Exception ex) {
        LogException("RelationshipDestroy", ex);
        wsr = CreateServiceResultFailed(ex);
        LogServiceResult(wsr);
        return wsr;
      }
      wsr = CreateServiceResultPassed();
      LogServiceResult(wsr);
      LogMethodParams(MethodParametersType.Response);
      return wsr;
    }
    /// <summary>
    /// Retrieves the attribute values of a relationship.
    /// </summary>
    /// <param name="authTicket">The authentication ticket.</param>
    /// <param name="id">The document's ID.</param>
    /// <param name="attrValueList"></param>
    /// <param name="authTicketUpdate">The updated authentication ticket.</param>
    /// <returns>A Web Service Result holding the success status and an message text respectively.</returns>
    /// <exception>None.</exception>
    [WebMethod(Description = "Retrieves the attribute values of a relationship.")]
    public ServiceResult RelationshipGetAttrValues(
      [XmlElement(ElementName = "AuthTicket")] string authTicket,
      [XmlElement(ElementName = "Id")] string id,
      [XmlElement(ElementName = "AttrValueList")] out AttrValueInfo[] attrValueList,
      [XmlElement(ElementName = "AuthTicketUpdate")] out string authTicketUpdate
      ) {
      LogMethodHeader("RelationshipGetAttrValues");
      // The relationship id is the only business input and is logged in bracketed form.
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

      ServiceResult wsr = null;
      authTicketUpdate = authTicket;

      // The attribute list defaults to null, so failed calls return a null list with the failed
      // result.
      attrValueList = null;

      try {
        AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

        StudioService studioService = ServiceFactory.CreateService<StudioService>();
        studioService.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
        studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

        String id_core = Convert.ToCore_String(id);

        global::RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo[] attrValueList_core;

        // The service fills a core array of attribute values for the given relationship through
        // its out parameter.
        studioService.RelationshipGetAttrValues(id_core, out attrValueList_core);

        // The array is converted to web-service AttrValueInfo items inside the try, so a
        // conversion failure leaves the list null.
        attrValueList = Convert.ToWS_Array_AttrValueInfo(attrValueList_core);

      }
      catch (Exception ex) {
        LogException("RelationshipGetAttrValues", ex);
        wsr = CreateServiceResultFailed(ex);
        LogServiceResult(wsr);
        return wsr;
      }
      wsr = CreateServiceResultPassed();
      LogServiceResult(wsr);
      // Only the attribute count is logged, for example "<Array, Length=2>" for two values.
      // Individual attribute values are never written to the log.
      LogMethodParams(MethodParametersType.Response, "attrValueList", "<Array, " + (attrValueList == null ? "null" : "Length=" + attrValueList.Length.ToString()) + ">");
      return wsr;
    }
  }
}
