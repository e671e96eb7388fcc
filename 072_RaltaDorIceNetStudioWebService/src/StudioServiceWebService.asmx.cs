/*
 * Exposes the domain StudioService as SOAP web methods on a partial class that derives from
 * TicketBasedWebService. The operations cover permission removal, documentation generation (a zip
 * returned in one call, or a job started and then polled), markup text read and save, package
 * chart and documentation listing, and file content lookup and deletion. Every method takes the
 * same path: log the header and request values, seed the out parameters, authenticate the ticket
 * and get a refreshed one, create a new StudioService, attach this instance's provider handlers,
 * convert inputs to domain types, call the domain method, convert outputs back, and return a
 * passed or failed ServiceResult.
 */
namespace RaltaDor.IceNet.Studio.Web.Service
{
  #region Using Directives

  using System;
  using System.Web;
  using System.Web.Security;
  using System.Web.Services;
  using System.Web.Services.Protocols;
  using System.Xml.Serialization;

  using RaltaDor.IceNet.Sdk.Service;
  using RaltaDor.IceNet.Web.Service.TicketBased;
  using RaltaDor.IceNet.Domain.Development.Service;

  #endregion

  public partial class StudioServiceWebService : TicketBasedWebService
  {
    #region WS - AuthRemove

    /// <summary>WebService interface to AuthRemove.</summary>
    /// <returns>The result of the method call.</returns>
    [WebMethod(Description = @"Removes a permission.")]
    public ServiceResult AuthRemove(
      [XmlElement("AuthTicket")] string authTicket,
      [XmlElement("AuthItemType")] AuthorizedItemType authItemType,
      [XmlElement("Id")] string id,
      [XmlElement("PartyId")] string partyId,
      [XmlElement("PropagateToSubItems")] bool propagateToSubItems,
      [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
    {
      // Logging starts before authentication, so every request leaves its header and parameter
      // values in the log, including requests that are later rejected.
      this.LogMethodHeader("AuthRemove");
      // Each value is wrapped in brackets so that empty or whitespace strings stay visible, e.g.
      // an empty id logs as "[]". The auth ticket itself is never among the logged values.
      this.LogMethodParams(
        MethodParametersType.Request,
        "authItemType", "[" + authItemType + "]",
        "id", "[" + id + "]",
        "partyId", "[" + partyId + "]",
        "propagateToSubItems", "[" + propagateToSubItems + "]");
      // Create the result
      ServiceResult serviceResult = null;
      // Out parameters must be assigned on every return path, including the early return from the
      // catch block. Seeding this one with the incoming ticket means a failure hands back the
      // ticket the caller sent, unless the authentication call wrote a new value through its out
      // reference before the failure.
      authTicketUpdate = authTicket;
      // Authentication, conversion and the domain call all sit in one try block. An invalid
      // ticket, a conversion error and a domain failure therefore all end as a failed
      // ServiceResult instead of propagating out of the web method.
      try
      {
        // Check session
        this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
        // Create service instance
        RaltaDor.IceNet.Domain.Development.Service.StudioService service =
          ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
        // The handlers are attached to the newly created service before the domain call below. Any
        // provider request the service raises during that call is then answered by this web
        // service instance.
        service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
        // This is wired alongside the authorization handler. Each request's service has its own
        // subscriptions because the factory creates a new service object for every call.
        service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
        // Convert input paramrs
        RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType core_authItemType = Convert.ToCore_AuthorizedItemType(authItemType);
        // Convert here is the project converter with ToCore_ and ToWS_ members, not
        // System.Convert. It maps values from the web contract types to the domain types,
        // including strings whose type does not change.
        string core_id = Convert.ToCore_String(id);
        string core_partyId = Convert.ToCore_String(partyId);
        // propagateToSubItems is a value type, so the domain call always receives a definite true
        // or false.
        bool core_propagateToSubItems = Convert.ToCore_Boolean(propagateToSubItems);
        // Call Studio-Service     
        service.AuthRemove(core_authItemType, core_id, core_partyId, core_propagateToSubItems);
      }
      catch (Exception exception)
      {
        // The catch path logs the exception under the method name, then builds and logs a failed
        // result and returns at once. The response-parameter logging further down therefore runs
        // only on success.
        this.LogException("AuthRemove", exception);
        serviceResult = this.CreateServiceResultFailed(exception);
        this.LogServiceResult(serviceResult);
        return serviceResult;
      }
      // Reaching this line means authentication, conversion and the domain call all finished
      // without throwing.
      serviceResult = this.CreateServiceResultPassed();
      this.LogServiceResult(serviceResult);
      // No name/value pairs are passed, so only the response marker is logged. AuthRemove has no
      // outputs besides the refreshed ticket, and that ticket is not logged.
      this.LogMethodParams(MethodParametersType.Response);
      return serviceResult;
    }

    #endregion

    #region WS - DevelopmentDocumentationGenerate

    /// <summary>WebService interface to DevelopmentDocumentationGenerate.</summary>
    /// <returns>The result of the method call.</returns>
    [WebMethod]
    public ServiceResult DevelopmentDocumentationGenerate(
      [XmlElement("AuthTicket")] string authTicket,
      [XmlElement("DocumentationId")] string documentationId,
      [XmlElement("HtmlZipContent")] out Byte[] htmlZipContent,
      [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
    {
      // Generates the documentation identified by documentationId in one synchronous call and
      // returns the bytes in htmlZipContent. DevelopmentDocumentationGenerateStart is the
      // job-based counterpart.
      this.LogMethodHeader("DevelopmentDocumentationGenerate");
      this.LogMethodParams(
        MethodParametersType.Request,
        "documentationId", "[" + documentationId + "]");
      // Create the result
      ServiceResult serviceResult = null;
      authTicketUpdate = authTicket;
      // Seeded to null so that a failed call, which returns from the catch block, sends no content
      // alongside the failed result.
      htmlZipContent = null;
      try
      {
        // Check session
        this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
        // Create service instance
        RaltaDor.IceNet.Domain.Development.Service.StudioService service =
          ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
        service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
        service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
        // Convert input paramrs
        string core_documentationId = Convert.ToCore_String(documentationId);
        // Call Studio-Service
        Byte[] core_htmlZipContent = null;
        // The domain call fills a local variable first, and the contract output is set only after
        // ToWS_Array_Byte converts it. If the domain call throws, htmlZipContent keeps its null
        // seed.
        service.DevelopmentDocumentationGenerate(core_documentationId, out core_htmlZipContent);
        htmlZipContent = Convert.ToWS_Array_Byte(core_htmlZipContent);
      }
      catch (Exception exception)
      {
        this.LogException("DevelopmentDocumentationGenerate", exception);
        serviceResult = this.CreateServiceResultFailed(exception);
        this.LogServiceResult(serviceResult);
        return serviceResult;
      }
      serviceResult = this.CreateServiceResultPassed();
      this.LogServiceResult(serviceResult);
      // Only the array length is logged, keeping the binary content out of the log. For example, a
      // 40960-byte zip logs as "<Array, Length=40960>", and a missing one logs as "<Array, null>".
      this.LogMethodParams(MethodParametersType.Response,
        "htmlZipContent", "<Array, " + (htmlZipContent != null ? ("Length=" + htmlZipContent.Length) : "null") + ">");
      return serviceResult;
    }

    #endregion

    #region WS - DevelopmentDocumentationGenerateGetResult

    /// <summary>WebService interface to DevelopmentDocumentationGenerateGetResult.</summary>
    /// <returns>The result of the method call.</returns>
    [WebMethod]
    public ServiceResult DevelopmentDocumentationGenerateGetResult(
      [XmlElement("AuthTicket")] string authTicket,
      [XmlElement("JobId")] string jobId,
      [XmlElement("Finished")] out bool finished,
      [XmlElement("Success")] out bool success,
      [XmlElement("ErrorMessage")] out string errorMessage,
      [XmlElement("ZipContent")] out Byte[] zipContent,
      [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
    {
      // Polls a job started by DevelopmentDocumentationGenerateStart. The expected order is: call
      // Start, then call this method with the returned jobId, repeating while finished stays
      // false.
      this.LogMethodHeader("DevelopmentDocumentationGenerateGetResult");
      this.LogMethodParams(
        MethodParametersType.Request,
        "jobId", "[" + jobId + "]");
      // Create the result
      ServiceResult serviceResult = null;
      authTicketUpdate = authTicket;
      // All four outputs are seeded so the early return from the catch block has them assigned. A
      // failed poll reports finished and success as false, and errorMessage and zipContent as
      // null.
      finished = false;
      success = false;
      errorMessage = null;
      zipContent = null;
      try
      {
        // Check session
        this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
        // Create service instance
        RaltaDor.IceNet.Domain.Development.Service.StudioService service =
          ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
        service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
        service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
        // Convert input paramrs
        string core_jobId = Convert.ToCore_String(jobId);
        // Call Studio-Service
        bool core_finished = false;
        // The domain outputs land in domain-typed locals and are converted one by one below. If a
        // later conversion throws, outputs converted earlier (such as finished and success) keep
        // their converted values, while the catch block still returns a failed result.
        bool core_success = false;
        string core_errorMessage = null;
        Byte[] core_zipContent = null;
        service.DevelopmentDocumentationGenerateGetResult(core_jobId, out core_finished, out core_success, out core_errorMessage, out core_zipContent);
        // A passed ServiceResult only means the poll itself worked; the job's own outcome is in
        // finished and success. For example, finished true with success false and an error message
        // set describes a completed but failed job, still returned under a passed result.
        finished = Convert.ToWS_Boolean(core_finished);
        success = Convert.ToWS_Boolean(core_success);
        errorMessage = Convert.ToWS_String(core_errorMessage);
        zipContent = Convert.ToWS_Array_Byte(core_zipContent);
      }
      catch (Exception exception)
      {
        this.LogException("DevelopmentDocumentationGenerateGetResult", exception);
        serviceResult = this.CreateServiceResultFailed(exception);
        this.LogServiceResult(serviceResult);
        return serviceResult;
      }
      serviceResult = this.CreateServiceResultPassed();
      this.LogServiceResult(serviceResult);
      // errorMessage is logged in full between brackets, while zipContent is logged only by its
      // length, as the other byte outputs are.
      this.LogMethodParams(MethodParametersType.Response,
        "finished", "[" + finished + "]",
        "success", "[" + success + "]",
        "errorMessage", "[" + errorMessage + "]",
        "zipContent", "<Array, " + (zipContent != null ? ("Length=" + zipContent.Length) : "null") + ">");
      return serviceResult;
    }

    #endregion

    #region WS - DevelopmentDocumentationGenerateStart

    /// <summary>WebService interface to DevelopmentDocumentationGenerateStart.</summary>
    /// <returns>The result of the method call.</returns>
    [WebMethod]
    public ServiceResult DevelopmentDocumentationGenerateStart(
      [XmlElement("AuthTicket")] string authTicket,
      [XmlElement("DocumentationId")] string documentationId,
      [XmlElement("DocumentationFormat")] DocumentionFormat documentationFormat,
      [XmlElement("JobId")] out string jobId,
      [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
    {
      // Starts documentation generation without returning content directly. The jobId it hands out
      // is the key that DevelopmentDocumentationGenerateGetResult polls with.
      this.LogMethodHeader("DevelopmentDocumentationGenerateStart");
      this.LogMethodParams(
        MethodParametersType.Request,
        "documentationId", "[" + documentationId + "]",
        "documentationFormat", "[" + documentationFormat + "]");
      // Create the result
      ServiceResult serviceResult = null;
      authTicketUpdate = authTicket;
      // jobId stays null when the start fails, so a failed start hands back no id to poll with.
      jobId = null;
      try
      {
        // Check session
        this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
        // Create service instance
        RaltaDor.IceNet.Domain.Development.Service.StudioService service =
          ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
        service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
        service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
        // Convert input paramrs
        string core_documentationId = Convert.ToCore_String(documentationId);
        // The contract enum DocumentionFormat is mapped to the domain enum of the same name before
        // the call. That spelling is part of the type name on both sides.
        RaltaDor.IceNet.Domain.Development.Service.DocumentionFormat core_documentationFormat = Convert.ToCore_DocumentionFormat(documentationFormat);
        // Call Studio-Service
        string core_jobId = null;
        // The job id comes back from the domain service through a local and is converted with
        // ToWS_String before being exposed as the jobId output.
        service.DevelopmentDocumentationGenerateStart(core_documentationId, core_documentationFormat, out core_jobId);
        jobId = Convert.ToWS_String(core_jobId);
      }
      catch (Exception exception)
      {
        this.LogException("DevelopmentDocumentationGenerateStart", exception);
        serviceResult = this.CreateServiceResultFailed(exception);
        this.LogServiceResult(serviceResult);
        return serviceResult;
      }
      serviceResult = this.CreateServiceResultPassed();
      this.LogServiceResult(serviceResult);
      // The job id is logged on success, so later GetResult polls can be matched to this start in
      // the log.
      this.LogMethodParams(MethodParametersType.Response,
        "jobId", "[" + jobId + "]");
      return serviceResult;
    }

    #endregion

    #region WS - DevelopmentDocumentationGenerateXml

    /// <summary>WebService interface to DevelopmentDocumentationGenerateXml.</summary>
    /// <returns>The result of the method call.</returns>
    [WebMethod]
    public ServiceResult DevelopmentDocumentationGenerateXml(
      [XmlElement("AuthTicket")] string authTicket,
      [XmlElement("DocumentationId")] string documentationId,
      [XmlElement("XmlZipContent")] out Byte[] xmlZipContent,
      [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
    {
      // Follows the same flow as DevelopmentDocumentationGenerate, except that the domain call is
      // DevelopmentDocumentationGenerateXml and the bytes come back in xmlZipContent.
      this.LogMethodHeader("DevelopmentDocumentationGenerateXml");
      this.LogMethodParams(
        MethodParametersType.Request,
        "documentationId", "[" + documentationId + "]");
      // Create the result
      ServiceResult serviceResult = null;
      authTicketUpdate = authTicket;
      // Seeded to null so the failure path returns no content.
      xmlZipContent = null;
      try
      {
        // Check session
        this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
        // Create service instance
        RaltaDor.IceNet.Domain.Development.Service.StudioService service =
          ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
        service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
        service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
        // Convert input paramrs
        string core_documentationId = Convert.ToCore_String(documentationId);
        // Call Studio-Service
        Byte[] core_xmlZipContent = null;
        service.DevelopmentDocumentationGenerateXml(core_documentationId, out core_xmlZipContent);
        // The contract output is assigned only after the domain call returns, so a thrown domain
        // error leaves xmlZipContent null.
        xmlZipContent = Convert.ToWS_Array_Byte(core_xmlZipContent);
      }
      catch (Exception exception)
      {
        this.LogException("DevelopmentDocumentationGenerateXml", exception);
        serviceResult = this.CreateServiceResultFailed(exception);
        this.LogServiceResult(serviceResult);
        return serviceResult;
      }
      serviceResult = this.CreateServiceResultPassed();
      this.LogServiceResult(serviceResult);
      // Only the length is logged, as in the HTML variant.
      this.LogMethodParams(MethodParametersType.Response,
        "xmlZipContent", "<Array, " + (xmlZipContent != null ? ("Length=" + xmlZipContent.Length) : "null") + ">");
      return serviceResult;
    }

    #endregion

    #region WS - DevelopmentMarkupTextGet

    /// <summary>WebService interface to DevelopmentMarkupTextGet.</summary>
    /// <returns>The result of the method call.</returns>
    [WebMethod]
    public ServiceResult DevelopmentMarkupTextGet(
      [XmlElement("AuthTicket")] string authTicket,
      [XmlElement("DocumentationId")] string documentationId,
      [XmlElement("ItemType")] DocumentableItemType itemType,
      [XmlElement("ItemId")] string itemId,
      [XmlElement("MarkupText")] out string markupText,
      [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
    {
      // Reads the markup text stored for one item, addressed by documentationId, itemType and
      // itemId together. DevelopmentMarkupTextSave writes to the item addressed by the same three
      // values.
      this.LogMethodHeader("DevelopmentMarkupTextGet");
      this.LogMethodParams(
        MethodParametersType.Request,
        "documentationId", "[" + documentationId + "]",
        "itemType", "[" + itemType + "]",
        "itemId", "[" + itemId + "]");
      // Create the result
      ServiceResult serviceResult = null;
      authTicketUpdate = authTicket;
      // Seeded to null so a failed read returns no text.
      markupText = null;
      try
      {
        // Check session
        this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
        // Create service instance
        RaltaDor.IceNet.Domain.Development.Service.StudioService service =
          ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
        service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
        service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
        // Convert input paramrs
        string core_documentationId = Convert.ToCore_String(documentationId);
        // itemType is mapped from the contract DocumentableItemType to the domain enum; both ids
        // pass through ToCore_String.
        RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType core_itemType = Convert.ToCore_DocumentableItemType(itemType);
        string core_itemId = Convert.ToCore_String(itemId);
        // Call Studio-Service
        string core_markupText = null;
        service.DevelopmentMarkupTextGet(core_documentationId, core_itemType, core_itemId, out core_markupText);
        // The text the domain service returned is converted back with ToWS_String before it
        // becomes the markupText output.
        markupText = Convert.ToWS_String(core_markupText);
      }
      catch (Exception exception)
      {
        this.LogException("DevelopmentMarkupTextGet", exception);
        serviceResult = this.CreateServiceResultFailed(exception);
        this.LogServiceResult(serviceResult);
        return serviceResult;
      }
      serviceResult = this.CreateServiceResultPassed();
      this.LogServiceResult(serviceResult);
      // The markup text is logged in full inside brackets, so a long text produces an equally long
      // log line.
      this.LogMethodParams(MethodParametersType.Response,
        "markupText", "[" + markupText + "]");
      return serviceResult;
    }

    #endregion

    #region WS - DevelopmentMarkupTextSave

    /// <summary>WebService interface to DevelopmentMarkupTextSave.</summary>
    /// <returns>The result of the method call.</returns>
    [WebMethod]
    public ServiceResult DevelopmentMarkupTextSave(
      [XmlElement("AuthTicket")] string authTicket,
      [XmlElement("DocumentationId")] string documentationId,
      [XmlElement("ItemType")] DocumentableItemType itemType,
      [XmlElement("ItemId")] string itemId,
      [XmlElement("MarkupText")] string markupText,
      [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
    {
      // Writes markupText to the item addressed by the same documentationId, itemType and itemId
      // that DevelopmentMarkupTextGet reads with.
      this.LogMethodHeader("DevelopmentMarkupTextSave");
      // The full markup text is logged on the request side, before authentication has run.
      this.LogMethodParams(
        MethodParametersType.Request,
        "documentationId", "[" + documentationId + "]",
        "itemType", "[" + itemType + "]",
        "itemId", "[" + itemId + "]",
        "markupText", "[" + markupText + "]");
      // Create the result
      ServiceResult serviceResult = null;
      authTicketUpdate = authTicket;
      try
      {
        // Check session
        this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
        // Create service instance
        RaltaDor.IceNet.Domain.Development.Service.StudioService service =
          ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
        service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
        service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
        // Convert input paramrs
        string core_documentationId = Convert.ToCore_String(documentationId);
        RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType core_itemType = Convert.ToCore_DocumentableItemType(itemType);
        string core_itemId = Convert.ToCore_String(itemId);
        // The text is converted like the ids and handed to the domain save in a single call.
        string core_markupText = Convert.ToCore_String(markupText);
        // Call Studio-Service     
        service.DevelopmentMarkupTextSave(core_documentationId, core_itemType, core_itemId, core_markupText);
      }
      catch (Exception exception)
      {
        this.LogException("DevelopmentMarkupTextSave", exception);
        serviceResult = this.CreateServiceResultFailed(exception);
        this.LogServiceResult(serviceResult);
        return serviceResult;
      }
      serviceResult = this.CreateServiceResultPassed();
      this.LogServiceResult(serviceResult);
      // As in AuthRemove, only the result and the refreshed ticket go back, so the response log
      // holds just its marker.
      this.LogMethodParams(MethodParametersType.Response);
      return serviceResult;
    }

    #endregion

    #region WS - DevelopmentPackageGetCharts

    /// <summary>WebService interface to DevelopmentPackageGetCharts.</summary>
    /// <returns>The result of the method call.</returns>
    [WebMethod]
    public ServiceResult DevelopmentPackageGetCharts(
      [XmlElement("AuthTicket")] string authTicket,
      [XmlElement("PackageName")] string packageName,
      [XmlElement("ChartList")] out ObjectInfoEx[] chartList,
      [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
    {
      // Lists the charts for the package named packageName as ObjectInfoEx entries.
      this.LogMethodHeader("DevelopmentPackageGetCharts");
      this.LogMethodParams(
        MethodParametersType.Request,
        "packageName", "[" + packageName + "]");
      // Create the result
      ServiceResult serviceResult = null;
      authTicketUpdate = authTicket;
      // Seeded to null so a failed call returns no list.
      chartList = null;
      try
      {
        // Check session
        this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
        // Create service instance
        RaltaDor.IceNet.Domain.Development.Service.StudioService service =
          ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
        service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
        service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
        // Convert input paramrs
        string core_packageName = Convert.ToCore_String(packageName);
        // Call Studio-Service
        RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] core_chartList = null;
        service.DevelopmentPackageGetCharts(core_packageName, out core_chartList);
        // ToWS_Array_ObjectInfoEx turns the domain ObjectInfoEx array into the contract array of
        // the same element name.
        chartList = Convert.ToWS_Array_ObjectInfoEx(core_chartList);
      }
      catch (Exception exception)
      {
        this.LogException("DevelopmentPackageGetCharts", exception);
        serviceResult = this.CreateServiceResultFailed(exception);
        this.LogServiceResult(serviceResult);
        return serviceResult;
      }
      serviceResult = this.CreateServiceResultPassed();
      this.LogServiceResult(serviceResult);
      // Only the element count is logged, e.g. "<Array, Length=3>" for three charts or "<Array,
      // null>" when no array came back.
      this.LogMethodParams(MethodParametersType.Response,
        "chartList", "<Array, " + (chartList != null ? ("Length=" + chartList.Length) : "null") + ">");
      return serviceResult;
    }

    #endregion

    #region WS - DocumentationGetList

    /// <summary>WebService interface to DocumentationGetList.</summary>
    /// <returns>The result of the method call.</returns>
    [WebMethod]
    public ServiceResult DocumentationGetList(
      [XmlElement("AuthTicket")] string authTicket,
      [XmlElement("Documentations")] out DocumentationInfo[] documentations,
      [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
    {
      // Takes no input besides the ticket, so the request log holds only its marker.
      this.LogMethodHeader("DocumentationGetList");
      this.LogMethodParams(
        MethodParametersType.Request);
      // Create the result
      ServiceResult serviceResult = null;
      authTicketUpdate = authTicket;
      // Seeded to null so the failure path returns no list.
      documentations = null;
      try
      {
        // Check session
        this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
        // Create service instance
        RaltaDor.IceNet.Domain.Development.Service.StudioService service =
          ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
        service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
        service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
        // Call Studio-Service
        RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo[] core_documentations = null;
        // The domain fills a DocumentationInfo array of its own type, which
        // ToWS_Array_DocumentationInfo then converts to the contract type.
        service.DocumentationGetList(out core_documentations);
        documentations = Convert.ToWS_Array_DocumentationInfo(core_documentations);
      }
      catch (Exception exception)
      {
        this.LogException("DocumentationGetList", exception);
        serviceResult = this.CreateServiceResultFailed(exception);
        this.LogServiceResult(serviceResult);
        return serviceResult;
      }
      serviceResult = this.CreateServiceResultPassed();
      this.LogServiceResult(serviceResult);
      // The list is logged by length only.
      this.LogMethodParams(MethodParametersType.Response,
        "documentations", "<Array, " + (documentations != null ? ("Length=" + documentations.Length) : "null") + ">");
      return serviceResult;
    }

    #endregion

    #region WS - FileContentDestroy

    /// <summary>WebService interface to FileContentDestroy.</summary>
    /// <returns>The result of the method call.</returns>
    [WebMethod(Description = @"Deletes an unreferenced file content identified by UUID.")]
    public ServiceResult FileContentDestroy(
      [XmlElement("AuthTicket")] string authTicket,
      [XmlElement("Uuid")] string uuid,
      [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
    {
      // Deletes the file content identified by uuid. Any exception the domain service throws for
      // that uuid comes back as a failed result through the shared catch block.
      this.LogMethodHeader("FileContentDestroy");
      this.LogMethodParams(
        MethodParametersType.Request,
        "uuid", "[" + uuid + "]");
      // Create the result
      ServiceResult serviceResult = null;
      authTicketUpdate = authTicket;
      try
      {
        // Check session
        this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
        // Create service instance
        RaltaDor.IceNet.Domain.Development.Service.StudioService service =
          ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
        service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
        service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
        // Convert input paramrs
        string core_uuid = Convert.ToCore_String(uuid);
        // Call Studio-Service     
        service.FileContentDestroy(core_uuid);
      }
      catch (Exception exception)
      {
        this.LogException("FileContentDestroy", exception);
        serviceResult = this.CreateServiceResultFailed(exception);
        this.LogServiceResult(serviceResult);
        return serviceResult;
      }
      serviceResult = this.CreateServiceResultPassed();
      this.LogServiceResult(serviceResult);
      // Only the response marker is logged, since no outputs exist.
      this.LogMethodParams(MethodParametersType.Response);
      return serviceResult;
    }

    #endregion

    #region WS - FileContentGetInfoByUuid

    /// <summary>WebService interface to FileContentGetInfoByUuid.</summary>
    /// <returns>The result of the method call.</returns>
    [WebMethod(Description = @"Retrieves a file content identified by UUID.")]
    public ServiceResult FileContentGetInfoByUuid(
      [XmlElement("AuthTicket")] string authTicket,
      [XmlElement("Uuid")] string uuid,
      [XmlElement("FileContent")] out FileContentInfo fileContent,
      [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
    {
      // Looks up a single file content by uuid and returns it as one FileContentInfo, not as an
      // array.
      this.LogMethodHeader("FileContentGetInfoByUuid");
      this.LogMethodParams(
        MethodParametersType.Request,
        "uuid", "[" + uuid + "]");
      // Create the result
      ServiceResult serviceResult = null;
      authTicketUpdate = authTicket;
      // Seeded to null so a failed lookup returns no object.
      fileContent = null;
      try
      {
        // Check session
        this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
        // Create service instance
        RaltaDor.IceNet.Domain.Development.Service.StudioService service =
          ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
        service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
        service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
        // Convert input paramrs
        string core_uuid = Convert.ToCore_String(uuid);
        // Call Studio-Service
        RaltaDor.IceNet.Domain.Development.Service.FileContentInfo core_fileContent = null;
        service.FileContentGetInfoByUuid(core_uuid, out core_fileContent);
        // ToWS_FileContentInfo converts the single domain object to the contract type after the
        // domain call returns.
        fileContent = Convert.ToWS_FileContentInfo(core_fileContent);
      }
      catch (Exception exception)
      {
        this.LogException("FileContentGetInfoByUuid", exception);
        serviceResult = this.CreateServiceResultFailed(exception);
        this.LogServiceResult(serviceResult);
        return serviceResult;
      }
      serviceResult = this.CreateServiceResultPassed();
      this.LogServiceResult(serviceResult);
      // The object's fields are not logged. The entry reads "<FileContentInfo>" when an object
      // came back and "<FileContentInfo, null>" when the service returned none.
      this.LogMethodParams(MethodParametersType.Response,
        "fileContent", "<FileContentInfo" + (fileContent != null ? "" : ", null") + ">");
      return serviceResult;
    }

    #endregion

    #region WS - FileContentGetListByHash

    /// <summary>WebService interface to FileContentGetListByHash.</summary>
    /// <returns>The result of the method call.</returns>
    [WebMethod(Description = @"Retrieves all file contents by hash value.")]
    public ServiceResult FileContentGetListByHash(
      [XmlElement("AuthTicket")] string authTicket,
      [XmlElement("Hash")] string hash,
      [XmlElement("MaxResults")] int maxResults,
      [XmlElement("FileContents")] out FileContentInfo[] fileContents,
      [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
    {
      // Looks up file contents by hash, limited by maxResults, and returns an array of
      // FileContentInfo.
      this.LogMethodHeader("FileContentGetListByHash");
      this.LogMethodParams(
        MethodParametersType.Request,
        "hash", "[" + hash + "]",
        "maxResults", "[" + maxResults + "]");
      // Create the result
      ServiceResult serviceResult = null;
      authTicketUpdate = authTicket;
      // Seeded to null so the failure path returns no array.
      fileContents = null;
      try
      {
        // Check session
        this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
        // Create service instance
        RaltaDor.IceNet.Domain.Development.Service.StudioService service =
          ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
        service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
        service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
        // Convert input paramrs
        string core_hash = Convert.ToCore_String(hash);
        // maxResults is passed through ToCore_Int32 without a range check in this method, so zero
        // or negative values reach the domain service exactly as sent.
        int core_maxResults = Convert.ToCore_Int32(maxResults);
        // Call Studio-Service
        RaltaDor.IceNet.Domain.Development.Service.FileContentInfo[] core_fileContents = null;
        service.FileContentGetListByHash(core_hash, core_maxResults, out core_fileContents);
        // The domain array is converted element type by element type with
        // ToWS_Array_FileContentInfo.
        fileContents = Convert.ToWS_Array_FileContentInfo(core_fileContents);
      }
      catch (Exception exception)
      {
        this.LogException("FileContentGetListByHash", exception);
        serviceResult = this.CreateServiceResultFailed(exception);
        this.LogServiceResult(serviceResult);
        return serviceResult;
      }
      serviceResult = this.CreateServiceResultPassed();
      this.LogServiceResult(serviceResult);
      // Only the array length is logged, e.g. "<Array, Length=2>" when two contents share the
      // hash.
      this.LogMethodParams(MethodParametersType.Response,
        "fileContents", "<Array, " + (fileContents != null ? ("Length=" + fileContents.Length) : "null") + ">");
      return serviceResult;
    }

    #endregion
  }
}
