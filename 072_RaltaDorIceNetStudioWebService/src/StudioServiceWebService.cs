/*
 * Exposes Studio operations as ticket-authenticated SOAP web methods and turns every outcome into
 * a ServiceResult. Login checks a user name and password against a repository and, on success,
 * issues a ticket that expires after the configured timeout. Every other method follows the same
 * steps. It logs the call and its inputs, checks and refreshes the incoming ticket, and creates a
 * StudioService whose provider events are wired to handlers here. It then converts the web-facing
 * arguments to core types with Convert, calls the service, and converts any output back. Any
 * exception is caught, logged and turned into a failed result by CreateServiceResultFailed, whose
 * DeveloperDetails text comes from CreateDeveloperDetails.
 */
using System;
using System.Text;
using System.Web.Services;
using System.Web.Services.Protocols;

using System.Xml.Serialization;

using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Service.TicketBased;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

using RaltaDor.IceNet.Domain.Development.Service;

namespace RaltaDor.IceNet.Studio.Web.Service
{
  [WebService(Namespace = "http://ice.raltador.de/studio/7.2")]
  [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
  public partial class StudioServiceWebService : TicketBasedWebService
  {

    //##### Logging #####

    public void LogMessage(string msg)
    {
      // Writes to log
      s_pLog.Debug(msg);
    }

    /// <summary>
    /// Every web method calls this first, so each call in the log starts with a line reading
    /// "Service call (WS): " followed by the method name.
    /// </summary>
    public void LogMethodHeader(string method)
    {
      // Writes to log
      this.LogMessage("Service call (WS): " + method);
    }

    /// <summary>
    /// aParams holds alternating name/value pairs, and the loop runs Length/2 times, so a trailing
    /// unpaired element is ignored. For example, five elements give two iterations and the fifth is
    /// dropped. A null or empty array logs nothing, which is why calls that pass only a
    /// MethodParametersType produce no output.
    /// </summary>
    public void LogMethodParams(MethodParametersType parametersType, params string[] aParams)
    {
      // Writes to log
      if (aParams == null || aParams.Length == 0) return;
      for (int i = 0; i < aParams.Length / 2; i++)
      {
        // Pair i sits at indexes 2i and 2i+1; for i = 1 the name is aParams[2] and the value is
        // aParams[3].
        string sName = aParams[i * 2];
        string sValue = aParams[i * 2 + 1];
        if (parametersType == MethodParametersType.Request)
        {
          // The {0,-20} format left-aligns the name in a 20-character field, so values line up in
          // the log; longer names are not cut.
          this.LogMessage(string.Format("\tRequest:  {0,-20} = {1}", sName, sValue));
        }
        else
        {
          this.LogMessage(string.Format("\tResponse: {0,-20} = {1}", sName, sValue));
        }
      }
    }

    /// <summary>
    /// Dereferences result without a null check, so callers must pass a built result. Success
    /// writes one line. Failure writes the category, message, platform code, each error value with
    /// its index, and the developer details.
    /// </summary>
    public void LogServiceResult(ServiceResult result)
    {
      // Writes to log
      if (result.Success)
      {
        this.LogMessage("\tResult: Success");
      }
      else
      {
        this.LogMessage("\tResult: Error");
        this.LogMessage("\tErrorCategory: " + result.ErrorCategory.ToString());
        this.LogMessage("\tErrorMessage: " + result.ErrorMessage);
        this.LogMessage("\tErrorCode: " + result.PlatformErrorCode.ToString());
        // The error-value lines are skipped when the array is null or empty, so no empty index
        // lines appear.
        if (result.PlatformErrorValues != null && result.PlatformErrorValues.Length > 0)
        {
          for (int i = 0; i < result.PlatformErrorValues.Length; i++)
          {
            this.LogMessage("\tErrorValue[" + i.ToString() + "]: " + result.PlatformErrorValues[i]);
          }
        }
        this.LogMessage("\tDeveloperDetails: " + result.DeveloperDetails);
      }
    }

    /// <summary>
    /// Logged at info level with the exception object attached, separately from the result lines
    /// LogServiceResult writes afterwards.
    /// </summary>
    public void LogException(string methodName, Exception ex)
    {
      // Writes to log
      s_pLog.InfoFormat(ex, "Service Method [Name={0}] Error: {1}", methodName, ex.Message);
    }

    //##### Infrastructure and authorization providers #####

    void RequestInfrastructureProvider(object sender, RequestInfrastructureProviderEventArgs e)
    {
      // Handler subscribed on every StudioService this class creates; each time the service raises
      // the event it receives a new InfrastructureProvider built around this web service instance.
      e.InfrastructureProvider = new InfrastructureProvider(this);
    }

    void RequestAuthorizationProvider(object sender, RequestAuthorizationProviderEventArgs e)
    {
      // Unlike the infrastructure handler, the authorization provider is created without any
      // reference to this web service instance.
      e.AuthorizationProvider = new AuthorizationProvider();
    }

    //##### Services #####

    //### Login ###

    [WebMethod]
    public override ServiceResult Login([XmlElement("User")] string user, [XmlElement("Password")] string password, [XmlElement("AuthTicket")] out string authTicket)
    {
      // Service call
      authTicket = "";
      // Login starts with authTicket set to an empty string, so every early return and every
      // failure hands the caller an empty ticket.
      this.LogMethodHeader("Login");
      // Only the user name goes to the log; the password argument is never passed to
      // LogMethodParams.
      this.LogMethodParams(MethodParametersType.Request, "user", "[" + user + "]");
      try
      {
        // Validate the users password
        var repos = IceNetHttpApplication.Current.CreateRepository("Administrator");
        // Filled by ValidateAuthentication with the reason for a rejection, and used as the
        // ErrorMessage of the failure result.
        string msgInvalidAuthentication = null;
        // Credentials are checked against a repository created for "Administrator". When they
        // pass, the ticket is created with the user name, an empty principal, and an expiry of
        // UtcNow plus AuthenticationTimeout minutes; a timeout of 30 gives an expiry 30 minutes
        // after the call.
        if (!RaltaDor.IceNet.Domain.UserManagement.UserManagementUtils.ValidateAuthentication(repos, user, password, out msgInvalidAuthentication))
        {
          // Authentication failed
          var result = new ServiceResult();
          // This failure result is built by hand instead of through CreateServiceResultFailed, so
          // it sets no platform error code, values or developer details.
          result.Success = false;
          result.ErrorCategory = ServiceErrorCategory.NotAuthenticated;
          result.ErrorMessage = msgInvalidAuthentication;
          this.LogServiceResult(result);
          return result;
        }
        // Create ticket with expiration time and empty principal
        authTicket = TicketBasedWebService.CreateTicket(user, DateTime.UtcNow.AddMinutes(XmlConfigBase<WebConfig>.Settings.Service.AuthenticationTimeout), "");
      }
      catch (Exception ex)
      {
        // Handle exception
        this.LogException("Login", ex);
        // Exceptions from creating the repository, from validation or from ticket creation all end
        // here, and authTicket keeps its empty value.
        var result = CreateServiceResultFailed(ex);
        this.LogServiceResult(result);
        return result;
      }
      // Reached only when validation passed and a ticket was created without throwing.
      var resultX = CreateServiceResultPassed();
      this.LogServiceResult(resultX);
      return resultX;
    }

    /// <summary>
    /// Returns a new ServiceResult with nothing set, so what a success looks like to the caller
    /// depends on ServiceResult's own defaults.
    /// </summary>
    ServiceResult CreateServiceResultPassed()
    {
      return new ServiceResult();
    }

    /// <summary>
    /// The message starts as ex.Message. The category is chosen by exception type:
    /// AuthenticationException maps to NotAuthenticated, AuthorizationException to NotAuthorized,
    /// and anything else to Other.
    /// </summary>
    ServiceResult CreateServiceResultFailed(Exception ex)
    {
      // Create result object
      var result = new ServiceResult();
      result.Success = false;
      result.ErrorMessage = ex.Message;
      // The IceNetException check further down is separate from this chain, so an authentication
      // or authorization exception that is also an IceNetException gets both its category and its
      // platform code.
      if (ex is AuthenticationException)
      {
        result.ErrorCategory = ServiceErrorCategory.NotAuthenticated;
      }
      else if (ex is AuthorizationException)
      {
        // Fill out more detailed information for end user                                
        result.ErrorCategory = ServiceErrorCategory.NotAuthorized;
        // If looking up the detailed text fails, the error is only logged and ErrorMessage keeps
        // ex.Message, so the caller still gets a NotAuthorized result.
        try
        {
          // Replaces the raw exception message with the message produced from the application's
          // current repository for this authorization exception.
          result.ErrorMessage = DatabaseUtils.GetAuthorizationExceptionInfo(IceNetHttpApplication.Current.Repository, (AuthorizationException)ex).Message;
        }
        catch (Exception exInner)
        {
          s_pLog.Error("Error retrieving AuthorizationException info: " + exInner.Message, exInner);
        }
      }
      else
      {
        result.ErrorCategory = ServiceErrorCategory.Other;
      }
      // Only IceNetException carries a platform code and values; for other exceptions these fields
      // keep their ServiceResult defaults.
      if (ex is IceNetException)
      {
        IceNetException inEx = (IceNetException)ex;
        result.PlatformErrorCode = inEx.ErrorCode;
        result.PlatformErrorValues = inEx.ErrorValues;
      }
      // Runs last so the details reflect the final message, category and code, including an
      // authorization message that replaced ex.Message.
      result.DeveloperDetails = CreateDeveloperDetails(result, ex);
      return result;
    }

    /// <summary>
    /// The result is the error message, a separator, a summary block with the category, optional
    /// code and values, and message, a second separator, and then either the full stack trace or a
    /// notice that details are turned off.
    /// </summary>
    static string CreateDeveloperDetails(ServiceResult sRes, Exception ex)
    {
      // Build detailed error description for developers
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      sb.AppendLine(sRes.ErrorMessage);
      sb.AppendLine("------------------------------------------");
      sb.AppendLine("[ServiceResult]");
      sb.AppendLine("ErrorCategory:           " + sRes.ErrorCategory.ToString());
      // A code of -1 or below counts as no platform code, and the code line and value lines are
      // left out. A code of 0 is still printed.
      if (sRes.PlatformErrorCode > -1)
      {
        sb.AppendLine("ErrorCode:               " + sRes.PlatformErrorCode.ToString());
        if (sRes.PlatformErrorValues != null && sRes.PlatformErrorValues.Length > 0)
        {
          for (int i = 0; i < sRes.PlatformErrorValues.Length; i++)
          {
            // Error values are written only inside the code branch, so values attached to a code
            // at or below -1 never appear here.
            sb.AppendLine("ErrorValues[" + i.ToString() + "]:          " + sRes.PlatformErrorValues[i]);
          }
        }
      }
      sb.AppendLine("ErrorMessage:            " + sRes.ErrorMessage);
      sb.AppendLine("------------------------------------------");
      // Any failure reading the configuration or building the trace is logged and swallowed, and
      // the text then ends at the second separator.
      try
      {
        // The Runtime.ErrorDetails setting decides whether the full exception chain from
        // ExceptionUtils reaches the caller or only the localized "disabled" notice does.
        bool bCreateDetails = XmlConfigBase<WebConfig>.Settings.Runtime.ErrorDetails;
        if (bCreateDetails)
        {
          sb.AppendLine(ExceptionUtils.BuildCompleteStackTrace(ex));
        }
        else
        {
          sb.AppendLine("=== " + WebTexts.ErrorDetailsDisabledByConfiguration + " ===");
        }
      }
      catch (Exception exInner)
      {
        s_pLog.Error("Error creating developer details: " + exInner.Message, exInner);
      }
      return sb.ToString();
    }

    /// <summary>
    /// This is the first of the forwarding methods; each of the following web methods repeats its
    /// steps and differs only in the arguments converted and the outputs returned.
    /// </summary>
    [WebMethod]
    public ServiceResult AnnotationSearch([XmlElement("AuthTicket")] string authTicket, [XmlElement("SearchOptions")] AnnotationSearchOptions searchOptions, [XmlElement("SearchResult")] out AnnotationInfo[] searchResult, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
    {
      this.LogMethodHeader("AnnotationSearch");
      // Only whether searchOptions is null is logged, not its contents.
      this.LogMethodParams(MethodParametersType.Request, "searchOptions", "<AnnotationSearchOptions" + (searchOptions == null ? ", null" : "") + ">");
      ServiceResult sRes = null;
      // The update starts as the incoming ticket and each output starts as null, so every out
      // parameter is defined even when an exception ends the call early.
      authTicketUpdate = authTicket;
      searchResult = null;
      try
      {
        // Must come before any service work; an exception here skips the rest of the try block,
        // and the failure result is built from that exception's type.
        this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
        // A new StudioService is created for each call. Both handlers are subscribed before the
        // service method runs, so the providers can be requested during that call.
        StudioService service = ServiceFactory.CreateService<StudioService>();
        service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
        // Convert maps the SOAP-facing types to their Domain.Development.Service counterparts; the
        // WS output types are converted back the same way after the call.
        var x_searchOptions = Convert.ToCore_AnnotationSearchOptions(searchOptions);
        RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo[] x_searchResult = null;
        service.AnnotationSearch(x_searchOptions, out x_searchResult);
        // The output is assigned only after the service returns normally, so a failed call returns
        // searchResult as null.
        searchResult = Convert.ToWS_Array_AnnotationInfo(x_searchResult);
      }
      catch (Exception ex)
      {
        this.LogException("AnnotationSearch", ex);
        sRes = this.CreateServiceResultFailed(ex);
        this.LogServiceResult(sRes);
        return sRes;
      }
      sRes = this.CreateServiceResultPassed();
      this.LogServiceResult(sRes);
      // The response is logged only on success, and only as the array length or null, never its
      // elements.
      this.LogMethodParams(MethodParametersType.Response, "searchResult", "<Array, " + (searchResult == null ? "null" : "Length=" + searchResult.Length.ToString()) + ">");
      return sRes;
    }

    /// <summary>
    /// Finds targets of a given type that carry the annotation type named by annotationTypeId,
    /// following the same steps as AnnotationSearch.
    /// </summary>
    [WebMethod]
    public ServiceResult AnnotationTargetFindAnnotated([XmlElement("AuthTicket")] string authTicket, [XmlElement("TargetType")] AnnotationTargetType targetType, [XmlElement("AnnotationTypeId")] string annotationTypeId, [XmlElement("AnnotatedTargets")] out AnnotationTargetInfo[] annotatedTargets, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
    {
      this.LogMethodHeader("AnnotationTargetFindAnnotated");
      // The enum is logged through ToString, so the log shows its member name.
      this.LogMethodParams(MethodParametersType.Request, "targetType", "[" + targetType.ToString() + "]", "annotationTypeId", "[" + annotationTypeId + "]");
      ServiceResult sRes = null;
      authTicketUpdate = authTicket;
      annotatedTargets = null;
      try
      {
        this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
        StudioService service = ServiceFactory.CreateService<StudioService>();
        service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
        var x_targetType = Convert.ToCore_AnnotationTargetType(targetType);
        var x_annotationTypeId = Convert.ToCore_String(annotationTypeId);
        RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo[] x_annotatedTargets = null;
        // Both converted inputs are passed in the order the core method expects, and its result
        // array comes back through the out parameter.
        service.AnnotationTargetFindAnnotated(x_targetType, x_annotationTypeId, out x_annotatedTargets);
        annotatedTargets = Convert.ToWS_Array_AnnotationTargetInfo(x_annotatedTargets);
      }
      catch (Exception ex)
      {
        this.LogException("AnnotationTargetFindAnnotated", ex);
        sRes = this.CreateServiceResultFailed(ex);
        this.LogServiceResult(sRes);
        return sRes;
      }
      sRes = this.CreateServiceResultPassed();
      this.LogServiceResult(sRes);
      this.LogMethodParams(MethodParametersType.Response, "annotatedTargets", "<Array, " + (annotatedTargets == null ? "null" : "Length=" + annotatedTargets.Length.ToString()) + ">");
      return sRes;
    }

    /// <summary>
    /// Returns the annotations attached to a single target, identified by its id together with its
    /// target type.
    /// </summary>
    [WebMethod]
    public ServiceResult AnnotationTargetGetAnnotations([XmlElement("AuthTicket")] string authTicket, [XmlElement("TargetId")] string targetId, [XmlElement("TargetType")] AnnotationTargetType targetType, [XmlElement("Annotations")] out AnnotationInfo[] annotations, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
    {
      this.LogMethodHeader("AnnotationTargetGetAnnotations");
      this.LogMethodParams(MethodParametersType.Request, "targetId", "[" + targetId + "]", "targetType", "[" + targetType.ToString() + "]");
      ServiceResult sRes = null;
      authTicketUpdate = authTicket;
      annotations = null;
      try
      {
        this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
        StudioService service = ServiceFactory.CreateService<StudioService>();
        service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
        var x_targetId = Convert.ToCore_String(targetId);
        var x_targetType = Convert.ToCore_AnnotationTargetType(targetType);
        RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo[] x_annotations = null;
        // The id and the type must both be given; on failure the annotations output stays null.
        service.AnnotationTargetGetAnnotations(x_targetId, x_targetType, out x_annotations);
        annotations = Convert.ToWS_Array_AnnotationInfo(x_annotations);
      }
      catch (Exception ex)
      {
        this.LogException("AnnotationTargetGetAnnotations", ex);
        sRes = this.CreateServiceResultFailed(ex);
        this.LogServiceResult(sRes);
        return sRes;
      }
      sRes = this.CreateServiceResultPassed();
      this.LogServiceResult(sRes);
      this.LogMethodParams(MethodParametersType.Response, "annotations", "<Array, " + (annotations == null ? "null" : "Length=" + annotations.Length.ToString()) + ">");
      return sRes;
    }

    /// <summary>
    /// The rule that both attribute types share a value type, stated in the description, is not
    /// checked here; the call relies on the service to apply it.
    /// </summary>
    [WebMethod(Description = "Changes the attribute type of an attribute definition of an object type. This is only allowed if the old and the new attribute type have the same value type.")]
    public ServiceResult AttrDefChangeAttrType([XmlElement("AuthTicket")] string authTicket, [XmlElement("AttrDefId")] string attrDefId, [XmlElement("AttrTypeId")] string attrTypeId, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
    {
      this.LogMethodHeader("AttrDefChangeAttrType");
      this.LogMethodParams(MethodParametersType.Request, "attrDefId", "[" + attrDefId + "]", "attrTypeId", "[" + attrTypeId + "]");
      ServiceResult sRes = null;
      authTicketUpdate = authTicket;
      try
      {
        this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
        StudioService service = ServiceFactory.CreateService<StudioService>();
        service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
        var x_attrDefId = Convert.ToCore_String(attrDefId);
        var x_attrTypeId = Convert.ToCore_String(attrTypeId);
        // No output is produced, so success means only that the service call returned without
        // throwing.
        service.AttrDefChangeAttrType(x_attrDefId, x_attrTypeId);
      }
      catch (Exception ex)
      {
        this.LogException("AttrDefChangeAttrType", ex);
        sRes = this.CreateServiceResultFailed(ex);
        this.LogServiceResult(sRes);
        return sRes;
      }
      sRes = this.CreateServiceResultPassed();
      this.LogServiceResult(sRes);
      // Called with no name/value pairs, so on success no response line is written.
      this.LogMethodParams(MethodParametersType.Response);
      return sRes;
    }

    /// <summary>
    /// Returns the data of one attribute definition as a single object rather than an array.
    /// </summary>
    [WebMethod(Description = "Retrieves the data of an attribute definition of an object type.")]
    public ServiceResult AttrDefGetInfo([XmlElement("AuthTicket")] string authTicket, [XmlElement("AttrDefId")] string attrDefId, [XmlElement("AttrDefInfo")] out AttrDefInfo attrDefInfo, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
    {
      this.LogMethodHeader("AttrDefGetInfo");
      this.LogMethodParams(MethodParametersType.Request, "attrDefId", "[" + attrDefId + "]");
      ServiceResult sRes = null;
      authTicketUpdate = authTicket;
      attrDefInfo = null;
      try
      {
        this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
        StudioService service = ServiceFactory.CreateService<StudioService>();
        service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
        var x_attrDefId = Convert.ToCore_String(attrDefId);
        // Starts at the default value, so a null reference is what Convert receives if the service
        // leaves it unset.
        RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo x_attrDefInfo = default(RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo);
        service.AttrDefGetInfo(x_attrDefId, out x_attrDefInfo);
        attrDefInfo = Convert.ToWS_AttrDefInfo(x_attrDefInfo);
      }
      catch (Exception ex)
      {
        this.LogException("AttrDefGetInfo", ex);
        sRes = this.CreateServiceResultFailed(ex);
        this.LogServiceResult(sRes);
        return sRes;
      }
      sRes = this.CreateServiceResultPassed();
      this.LogServiceResult(sRes);
      // Logs only whether the returned object is null.
      this.LogMethodParams(MethodParametersType.Response, "attrDefInfo", "<AttrDefInfo" + (attrDefInfo == null ? ", null" : "") + ">");
      return sRes;
    }

    /// <summary>
    /// The Enum-only restriction from the description is left to the service; this method only
    /// forwards the id and the value.
    /// </summary>
    [WebMethod(Description = "Adds a reference value to an attribute type. This is only allowed if the value type is [Enum].")]
    public ServiceResult AttrTypeAddEnumValue([XmlElement("AuthTicket")] string authTicket, [XmlElement("Id")] string id, [XmlElement("EnumValue")] string enumValue, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
    {
      this.LogMethodHeader("AttrTypeAddEnumValue");
      this.LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "enumValue", "[" + enumValue + "]");
      ServiceResult sRes = null;
      authTicketUpdate = authTicket;
      try
      {
        this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
        StudioService service = ServiceFactory.CreateService<StudioService>();
        service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
        var x_id = Convert.ToCore_String(id);
        var x_enumValue = Convert.ToCore_String(enumValue);
        service.AttrTypeAddEnumValue(x_id, x_enumValue);
      }
      catch (Exception ex)
      {
        this.LogException("AttrTypeAddEnumValue", ex);
        sRes = this.CreateServiceResultFailed(ex);
        this.LogServiceResult(sRes);
        return sRes;
      }
      sRes = this.CreateServiceResultPassed();
      this.LogServiceResult(sRes);
      this.LogMethodParams(MethodParametersType.Response);
      return sRes;
    }

    /// <summary>
    /// Creates an attribute type from seven inputs and returns the new ID; a failed call leaves id
    /// null.
    /// </summary>
    [WebMethod(Description = "Creates an attribute type and returns the ID.")]
    public ServiceResult AttrTypeCreate([XmlElement("AuthTicket")] string authTicket, [XmlElement("Name")] string name, [XmlElement("DisplayName")] string displayName, [XmlElement("Description")] string description, [XmlElement("ValueType")] AttrValueType valueType, [XmlElement("Unit")] string unit, [XmlElement("RangeSpec")] string rangeSpec, [XmlElement("PackageId")] string packageId, [XmlElement("Id")] out string id, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
    {
      this.LogMethodHeader("AttrTypeCreate");
      // All seven inputs are logged, each in brackets, with valueType shown by its member name.
      this.LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "displayName", "[" + displayName + "]", "description", "[" + description + "]", "valueType", "[" + valueType.ToString() + "]", "unit", "[" + unit + "]", "rangeSpec", "[" + rangeSpec + "]", "packageId", "[" + packageId + "]");
      ServiceResult sRes = null;
      authTicketUpdate = authTicket;
      id = null;
      try
      {
        this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
        StudioService service = ServiceFactory.CreateService<StudioService>();
        service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
        var x_name = Convert.ToCore_String(name);
        var x_displayName = Convert.ToCore_String(displayName);
        var x_description = Convert.ToCore_String(description);
        var x_valueType = Convert.ToCore_AttrValueType(valueType);
        var x_unit = Convert.ToCore_String(unit);
        var x_rangeSpec = Convert.ToCore_String(rangeSpec);
        var x_packageId = Convert.ToCore_String(packageId);
        string x_id = null;
        // The converted arguments are passed in the same order as the web method's own parameters,
        // followed by the out ID.
        service.AttrTypeCreate(x_name, x_displayName, x_description, x_valueType, x_unit, x_rangeSpec, x_packageId, out x_id);
        // The core ID is converted back to its web form before it is returned and logged.
        id = Convert.ToWS_String(x_id);
      }
      catch (Exception ex)
      {
        this.LogException("AttrTypeCreate", ex);
        sRes = this.CreateServiceResultFailed(ex);
        this.LogServiceResult(sRes);
        return sRes;
      }
      sRes = this.CreateServiceResultPassed();
      this.LogServiceResult(sRes);
      this.LogMethodParams(MethodParametersType.Response, "id", "[" + id + "]");
      return sRes;
    }

    /// <summary>
    /// Removes the attribute type with the given ID and returns no data beyond the result.
    /// </summary>
    [WebMethod(Description = "Deletes a specific attribute type.")]
    public ServiceResult AttrTypeDestroy([XmlElement("AuthTicket")] string authTicket, [XmlElement("Id")] string id, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
    {
      this.LogMethodHeader("AttrTypeDestroy");
      this.LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
      ServiceResult sRes = null;
      authTicketUpdate = authTicket;
      try
      {
        this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
        StudioService service = ServiceFactory.CreateService<StudioService>();
        service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
        var x_id = Convert.ToCore_String(id);
        // The only input is the converted ID, and any error the service raises becomes a failed
        // result.
        service.AttrTypeDestroy(x_id);
      }
      catch (Exception ex)
      {
        this.LogException("AttrTypeDestroy", ex);
        sRes = this.CreateServiceResultFailed(ex);
        this.LogServiceResult(sRes);
        return sRes;
      }
      sRes = this.CreateServiceResultPassed();
      this.LogServiceResult(sRes);
      this.LogMethodParams(MethodParametersType.Response);
      return sRes;
    }

    /// <summary>
    /// Lists the reference values of an attribute type as strings; the Enum-only restriction is
    /// left to the service.
    /// </summary>
    [WebMethod(Description = "Retrieves all reference values from an attribute type. This is only allowed if the value type is [Enum].")]
    public ServiceResult AttrTypeGetEnumValues([XmlElement("AuthTicket")] string authTicket, [XmlElement("Id")] string id, [XmlElement("EnumValueList")] out string[] enumValueList, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
    {
      this.LogMethodHeader("AttrTypeGetEnumValues");
      this.LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
      ServiceResult sRes = null;
      authTicketUpdate = authTicket;
      enumValueList = null;
      try
      {
        this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
        StudioService service = ServiceFactory.CreateService<StudioService>();
        service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(this.RequestAuthorizationProvider);
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
        var x_id = Convert.ToCore_String(id);
        string[] x_enumValueList = null;
        service.AttrTypeGetEnumValues(x_id, out x_enumValueList);
        // The core string array goes through the same Convert step as the other outputs before it
        // is returned.
        enumValueList = Convert.ToWS_Array_String(x_enumValueList);
      }
      catch (Exception ex)
      {
        this.LogException("AttrTypeGetEnumValues", ex);
        sRes = this.CreateServiceResultFailed(ex);
        this.LogServiceResult(sRes);
        return sRes;
      }
      sRes = this.CreateServiceResultPassed();
      this.LogServiceResult(sRes);
      // As in the other array results, only the length or null is logged, not the values.
      this.LogMethodParams(MethodParametersType.Response, "enumValueList", "<Array, " + (enumValueList == null ? "null" : "Length=" + enumValueList.Length.ToString()) + ">");
      return sRes;
    }

  }

}
