using System;
using System.Net;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient
{
  /// <summary>
  /// Client for the Web Service (WS).
  /// </summary>
  public partial class StudioServiceWebServiceClient : IStudioServiceImpl, IStudioService
  {
    #region Fields

    /// <summary>
    /// Ticket for the authentication.
    /// </summary>
    private string m_authenticationTicket;

    /// <summary>
    /// The Proxy for the communication with the Web-Service.
    /// </summary>
    private readonly CustomProxy m_pProxy = new CustomProxy();

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="url">the URL of the web service</param>
    public StudioServiceWebServiceClient(string url)
    {
      // The proxy is created with the field and only gets its URL here. Connection options can
      // still be changed later through the properties below.
      m_pProxy.Url = url;
    }

    #endregion

    #region internal functions

    /// <summary>
    /// Adds a message to the log.
    /// </summary>
    /// <param name="msg"></param>
    public void LogMessage(string msg)
    {
      // All client logging goes through here at debug level, so nothing appears unless debug
      // output is enabled for this logger.
      s_pLog.Debug(msg);
    }

    /// <summary>
    /// Adds the header of a method to the log.
    /// </summary>
    /// <param name="method">the method name</param>
    public void LogMethodHeader(string method)
    {
      // Every service method starts with this header, so each call's request and result lines can
      // be grouped under it.
      LogMessage("Service call (WS): " + method);
    }

    /// <summary>
    /// Parameters types.
    /// </summary>
    public enum MethodParametersType
    {
      /// <summary>
      /// Parameters array contains request values.
      /// </summary>
      Request,
      /// <summary>
      /// Parameters array contains response values.
      /// </summary>
      Response
    }

    /// <summary>
    /// Adds the parameters of a method to the log.
    /// </summary>
    /// <param name="parametersType">the type of the parameters</param>
    /// <param name="aParams">array of parameters. Name and value following each other. The name appears in the log, the value is the object converted by the ToString method to the string.</param>
    public void LogMethodParams(MethodParametersType parametersType, params string[] aParams)
    {
      // A null or empty array logs nothing. Response logging calls this with no pairs just to mark
      // a call without return values.
      if (aParams == null || aParams.Length == 0)
      {
        return;
      }
      // Entries are read as name/value pairs, and integer division drops a trailing unpaired
      // entry. For example, 5 entries give 2 lines, and the fifth name is never logged.
      for (int i = 0; i < (aParams.Length / 2); i++)
      {
        string strName = aParams[i * 2];
        string strValue = aParams[i * 2 + 1];

        if (parametersType == MethodParametersType.Request)
        {
          // The name is left-aligned and padded to 20 characters, so the values line up in the
          // debug log.
          LogMessage(String.Format("\tRequest:  {0,-20} = {1}", strName, strValue));
        }
        else
        {
          LogMessage(String.Format("\tResponse: {0,-20} = {1}", strName, strValue));
        }
      }
    }

    /// <summary>
    /// Types of failed(success == false) ServiceResult
    /// </summary>
    public enum FailedServiceResultType
    {
      /// <summary>
      /// ServiceErrors
      /// </summary>
      Service,

      /// <summary>
      /// Technical errors
      /// </summary>
      Technical
    }


    /// <summary>
    /// Adds the ServiceResult to the log.
    /// </summary>
    /// <param name="result">ServiceResult to log</param>
    /// <param name="errorType">Type of error when the ServiceResult is failed(success == false)</param>
    public void LogServiceResult(ServiceResult result, FailedServiceResultType errorType)
    {
      // Only a failed result is logged in detail. The error type says whether the failure came
      // back from the service or from a caught exception.
      if (result.Success)
      {
        LogMessage("\tResult: Success");
      }
      else
      {
        if (errorType == FailedServiceResultType.Service)
        {
          LogMessage("\tResult: Service Error");
        }
        else
        {
          LogMessage("\tResult: Technical Error");
        }
        LogMessage("\tErrorCategory: " + result.ErrorCategory.ToString());
        LogMessage("\tErrorMessage: " + result.ErrorMessage);
        LogMessage("\tErrorCode: " + result.PlatformErrorCode.ToString());
        // Error values are optional. A null or empty array leaves out the indexed ErrorValue
        // lines.
        if (result.PlatformErrorValues != null && result.PlatformErrorValues.Length > 0)
        {
          for (int i = 0; i < result.PlatformErrorValues.Length; i++)
          {
            LogMessage("\tErrorValue[" + i.ToString() + "]: " + result.PlatformErrorValues[i]);
          }
        }
        LogMessage("\tDeveloperDetails: " + result.DeveloperDetails);
      }
    }

    #endregion

    #region public properties

    /// <summary>
    /// Ticket of the authentication.
    /// </summary>
    public string AuthenticationTicket
    {
      get
      {
        return m_authenticationTicket;
      }
      set
      {
        // Setting this lets a ticket be reused without calling Login. Any service call then
        // replaces it with the ticket the service returns.
        m_authenticationTicket = value;
      }
    }

    /// <summary>
    /// Proxy for the communication with the Web-Service.
    /// </summary>
    public Proxy.StudioServiceWebService Proxy
    {
      get
      {
        // This exposes the same proxy instance the client uses, so changes made through it affect
        // this client's calls.
        return m_pProxy;
      }
    }

    /// <summary>
    /// Flag, if the keep-alive tag for the http connection should be disabled. When you set this to true, a new TCP connection will be created for each web service call.
    /// </summary>
    public bool DisableHttpKeepAlive
    {
      get
      {
        return m_pProxy.DisableHttpKeepAlive;
      }
      set
      {
        // This setting goes straight to the proxy and applies to every later call from this
        // client.
        m_pProxy.DisableHttpKeepAlive = value;
      }
    }

    /// <summary>
    /// Flag if the Expect100Continue should be disabled.
    /// </summary>
    public bool DisableExpect100Continue
    {
      get
      {
        return m_pProxy.DisableExpect100Continue;
      }
      set
      {
        // Like the keep-alive flag, this setting is stored on the proxy and applies to every later
        // request.
        m_pProxy.DisableExpect100Continue = value;
      }
    }

    /// <summary>
    /// The web proxy to be used.
    /// </summary>
    public IWebProxy WebProxy
    {
      get
      {
        return m_pProxy.WebProxy;
      }
      set
      {
        // This setting is passed through to the proxy. Assign it before calling Login so the login
        // request already uses it.
        m_pProxy.WebProxy = value;
      }
    }

    /// <summary>
    /// The accepted languages
    /// </summary>
    public string AcceptLanguage
    {
      get
      {
        return m_pProxy.AcceptLanguage;
      }
      set
      {
        // The proxy stores this value for the requests it sends, and it applies to calls made
        // after it is set.
        m_pProxy.AcceptLanguage = value;
      }
    }

    #endregion

    #region IStudioService Members

    /// <summary>
    /// Meaningless for this Service.
    /// </summary>
    /// <returns></returns>
    public System.IDisposable BeginAccess()
    {
      // This client keeps no access scope, so it returns null. Callers that use the result in a
      // using block are fine, because using skips a null resource.
      return null;
    }


    /// <summary>
    /// Create a service result for the Interface-Result from the Web-Service-Result.
    /// </summary>
    /// <param name="sr">Web-Service-Result</param>
    /// <returns>Interface-Result</returns>
    public ServiceResult CreateServiceResult(Proxy.ServiceResult sr)
    {
      ServiceResult ir = new ServiceResult();

      ir.Success = sr.Success;

      // Only None, NotAuthenticated and NotAuthorized are mapped one to one. Every other service
      // category, including any added later, becomes Other, so callers can only branch on these
      // three.
      if (sr.ErrorCategory == WebServiceClient.Proxy.ServiceErrorCategory.None)
      {
        ir.ErrorCategory = ServiceErrorCategory.None;
      }
      else if (sr.ErrorCategory == WebServiceClient.Proxy.ServiceErrorCategory.NotAuthenticated)
      {
        ir.ErrorCategory = ServiceErrorCategory.NotAuthenticated;
      }
      else if (sr.ErrorCategory == WebServiceClient.Proxy.ServiceErrorCategory.NotAuthorized)
      {
        ir.ErrorCategory = ServiceErrorCategory.NotAuthorized;
      }
      else
      {
        ir.ErrorCategory = ServiceErrorCategory.Other;
      }

      // Message, details, code and values are passed through without change, so the interface
      // result shows what the service reported.
      ir.ErrorMessage = sr.ErrorMessage;
      ir.DeveloperDetails = sr.DeveloperDetails;
      ir.PlatformErrorCode = sr.PlatformErrorCode;
      ir.PlatformErrorValues = sr.PlatformErrorValues;

      return ir;
    }

    /// <summary>
    /// This is used when the call itself threw, so no service result exists. The result is always
    /// marked as a ConnectionError, whatever the exception type. The full exception text, with its
    /// stack trace, goes into DeveloperDetails, while the short message goes into ErrorMessage.
    /// </summary>
    public ServiceResult CreateServiceResultFailed(Exception e)
    {
      return new ServiceResult()
      {
        Success = false,
        ErrorCategory = ServiceErrorCategory.ConnectionError,
        ErrorMessage = e.Message,
        DeveloperDetails = e.ToString()
      };
    }

    /// <summary>
    /// Perform a user login
    /// </summary>
    /// <param name="user">username</param>
    /// <param name="password">password</param>
    ///<returns></returns>
    public ServiceResult Login(string user, string password)
    {
      LogMethodHeader("Login");
      // The user name is wrapped in brackets so empty or whitespace values stay visible in the
      // log.
      LogMethodParams(MethodParametersType.Request, "user", "[" + user + "]");

      ServiceResult result = null;

      try
      {
        // The ticket is written straight into the field through the out parameter, so every later
        // call on this instance uses the ticket from the latest login. The password is passed on
        // but never logged; only the user name goes into the request log.
        Proxy.ServiceResult wsresult = m_pProxy.Login(user, password, out m_authenticationTicket);
        result = CreateServiceResult(wsresult);
        // A result that came back from the service is logged as a service error if it failed, as
        // opposed to an exception, which is logged as a technical error.
        LogServiceResult(result, FailedServiceResultType.Service);

        return result;
      }
      catch (Exception e)
      {
        // Exceptions are turned into a failed result and not rethrown. Callers must check Success
        // rather than catch.
        result = CreateServiceResultFailed(e);
        LogServiceResult(result, FailedServiceResultType.Technical);

        return result;
      }
    }

    /// <summary>
    /// Change the type of an attribute definition
    /// </summary>
    /// <param name="attrDefId">id of attribute definition, to change</param>
    /// <param name="attrTypeId">id of new attribute type</param>
    ///<returns></returns>
    public ServiceResult AttrDefChangeAttrType(string attrDefId, string attrTypeId)
    {
      LogMethodHeader("AttrDefChangeAttrType");
      LogMethodParams(MethodParametersType.Request, "attrDefId", "[" + attrDefId + "]", "attrTypeId", "[" + attrTypeId + "]");

      ServiceResult result = null;

      try
      {
        string wsAttrDefId = Convert.ToWS_String(attrDefId);
        string wsAttrTypeId = Convert.ToWS_String(attrTypeId);

        // The current ticket is read as an argument before the call, and the out parameter then
        // overwrites the field with the ticket the service returns. Every service method follows
        // this pattern, so each call sends the ticket from the previous call.
        Proxy.ServiceResult wsresult = m_pProxy.AttrDefChangeAttrType(m_authenticationTicket, wsAttrDefId, wsAttrTypeId, out m_authenticationTicket);

        if (wsresult.Success)
        {
          //No response values
        }

        result = CreateServiceResult(wsresult);
        LogServiceResult(result, FailedServiceResultType.Service);

        // The response section is logged only after success. This method has no return values, so
        // it adds no lines.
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
    /// Fetch the info for an attribute definition
    /// </summary>
    /// <param name="attrDefId">id of the attribute definition, for which the info should be fetched</param>
    /// <param name="attrDefInfo">info of the attribute definition (Out)</param>
    ///<returns></returns>
    public ServiceResult AttrDefGetInfo(string attrDefId, out AttrDefInfo attrDefInfo)
    {
      LogMethodHeader("AttrDefGetInfo");
      LogMethodParams(MethodParametersType.Request, "attrDefId", "[" + attrDefId + "]");

      ServiceResult result = null;
      // Out values start as null so callers get null on both service errors and exceptions. They
      // are set only when the service reports success.
      attrDefInfo = null;

      try
      {
        string wsAttrDefId = Convert.ToWS_String(attrDefId);
        Proxy.AttrDefInfo wsAttrDefInfo = null;

        Proxy.ServiceResult wsresult = m_pProxy.AttrDefGetInfo(m_authenticationTicket, wsAttrDefId, out wsAttrDefInfo, out m_authenticationTicket);

        // The service output is converted only on success. On failure it may not be filled in, and
        // attrDefInfo stays null.
        if (wsresult.Success)
        {
          attrDefInfo = Convert.ToInterface_AttrDefInfo(wsAttrDefInfo);
        }

        result = CreateServiceResult(wsresult);
        LogServiceResult(result, FailedServiceResultType.Service);

        if (result.Success)
        {
          // Only whether the info object is present is logged, not its contents. This keeps the
          // log line short.
          LogMethodParams(MethodParametersType.Response, "attrDefInfo", "<AttrDefInfo" + (attrDefInfo == null ? ", null" : "") + ">");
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
    /// Add an enum value to an enum attribute type
    /// </summary>
    /// <param name="id">id of the attribute type, to which the enum value should be added</param>
    /// <param name="enumValue">enum value</param>
    ///<returns></returns>
    public ServiceResult AttrTypeAddEnumValue(string id, string enumValue)
    {
      LogMethodHeader("AttrTypeAddEnumValue");
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "enumValue", "[" + enumValue + "]");

      ServiceResult result = null;

      try
      {
        string wsId = Convert.ToWS_String(id);
        string wsEnumValue = Convert.ToWS_String(enumValue);

        Proxy.ServiceResult wsresult = m_pProxy.AttrTypeAddEnumValue(m_authenticationTicket, wsId, wsEnumValue, out m_authenticationTicket);

        if (wsresult.Success)
        {
          //No response values
        }

        result = CreateServiceResult(wsresult);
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
    /// Create a new attribute type
    /// </summary>
    /// <param name="name">name of the new attribute type</param>
    /// <param name="displayName">display name of the new attribute type</param>
    /// <param name="description">free text description of the new attribute type</param>
    /// <param name="valueType">value type of the new attribute type</param>
    /// <param name="unit">unit of the new attribute type</param>
    /// <param name="rangeSpec">range specification of the new attribute type</param>
    /// <param name="packageId">package to which the new attribute type should belong</param>
    /// <param name="id">id of the new attribute type (Out)</param>
    ///<returns></returns>
    public ServiceResult AttrTypeCreate(string name, string displayName, string description, AttrValueType valueType, string unit, string rangeSpec, string packageId, out string id)
    {
      LogMethodHeader("AttrTypeCreate");
      LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "displayName", "[" + displayName + "]", "description", "[" + description + "]", "valueType", "[" + valueType.ToString() + "]", "unit", "[" + unit + "]", "rangeSpec", "[" + rangeSpec + "]", "packageId", "[" + packageId + "]");

      ServiceResult result = null;
      // Without a successful create, id stays null. Callers should use it only when Success is
      // true.
      id = null;

      try
      {
        string wsName = Convert.ToWS_String(name);
        string wsDisplayName = Convert.ToWS_String(displayName);
        string wsDescription = Convert.ToWS_String(description);
        // The interface value type is mapped to the proxy enum before the call. A mismatch between
        // the two enums shows up here as an exception and so becomes a ConnectionError result.
        Proxy.AttrValueType wsValueType = Convert.ToWS_AttrValueType(valueType);
        string wsUnit = Convert.ToWS_String(unit);
        string wsRangeSpec = Convert.ToWS_String(rangeSpec);
        string wsPackageId = Convert.ToWS_String(packageId);
        string wsId = null;

        Proxy.ServiceResult wsresult = m_pProxy.AttrTypeCreate(m_authenticationTicket, wsName, wsDisplayName, wsDescription, wsValueType, wsUnit, wsRangeSpec, wsPackageId, out wsId, out m_authenticationTicket);

        if (wsresult.Success)
        {
          // The new id comes from the service and is converted back to the interface form before
          // it is handed to the caller.
          id = Convert.ToInterface_String(wsId);
        }

        result = CreateServiceResult(wsresult);
        LogServiceResult(result, FailedServiceResultType.Service);

        if (result.Success)
        {
          // The id is logged only after a successful create. On failure it would always be null.
          LogMethodParams(MethodParametersType.Response, "id", "[" + id + "]");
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
    /// Destroy an existing attribute type
    /// </summary>
    /// <param name="id">id of the attribute type, to destroy</param>
    ///<returns></returns>
    public ServiceResult AttrTypeDestroy(string id)
    {
      LogMethodHeader("AttrTypeDestroy");
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

      ServiceResult result = null;

      try
      {
        string wsId = Convert.ToWS_String(id);

        Proxy.ServiceResult wsresult = m_pProxy.AttrTypeDestroy(m_authenticationTicket, wsId, out m_authenticationTicket);

        if (wsresult.Success)
        {
          //No response values
        }

        result = CreateServiceResult(wsresult);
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
    /// Fetch the value list for an enum attribute type
    /// </summary>
    /// <param name="id">id of the attribute type, for which the value list should be fetched</param>
    /// <param name="enumValueList">enum values (Out)</param>
    ///<returns></returns>
    public ServiceResult AttrTypeGetEnumValues(string id, out string[] enumValueList)
    {
      LogMethodHeader("AttrTypeGetEnumValues");
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

      ServiceResult result = null;
      enumValueList = null;

      try
      {
        string wsId = Convert.ToWS_String(id);
        string[] wsEnumValueList = null;

        Proxy.ServiceResult wsresult = m_pProxy.AttrTypeGetEnumValues(m_authenticationTicket, wsId, out wsEnumValueList, out m_authenticationTicket);

        if (wsresult.Success)
        {
          enumValueList = Convert.ToInterface_Array_String(wsEnumValueList);
        }

        result = CreateServiceResult(wsresult);
        LogServiceResult(result, FailedServiceResultType.Service);

        if (result.Success)
        {
          // Only the array length is logged, not the values, so large enum lists do not flood the
          // log. A null array is logged as "null" rather than as a length of zero.
          LogMethodParams(MethodParametersType.Response, "enumValueList", "<Array, " + (enumValueList == null ? "null" : "Length=" + enumValueList.Length.ToString()) + ">");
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
    /// Fetch the info for an attribute type
    /// </summary>
    /// <param name="id">id of the attribute type, for which the info should be fetched</param>
    /// <param name="attrTypeInfo">info of the attribute type (Out)</param>
    ///<returns></returns>
    public ServiceResult AttrTypeGetInfo(string id, out AttrTypeInfo attrTypeInfo)
    {
      LogMethodHeader("AttrTypeGetInfo");
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

      ServiceResult result = null;
      attrTypeInfo = null;

      try
      {
        string wsId = Convert.ToWS_String(id);
        Proxy.AttrTypeInfo wsAttrTypeInfo = null;

        Proxy.ServiceResult wsresult = m_pProxy.AttrTypeGetInfo(m_authenticationTicket, wsId, out wsAttrTypeInfo, out m_authenticationTicket);

        if (wsresult.Success)
        {
          attrTypeInfo = Convert.ToInterface_AttrTypeInfo(wsAttrTypeInfo);
        }

        result = CreateServiceResult(wsresult);
        LogServiceResult(result, FailedServiceResultType.Service);

        if (result.Success)
        {
          LogMethodParams(MethodParametersType.Response, "attrTypeInfo", "<AttrTypeInfo" + (attrTypeInfo == null ? ", null" : "") + ">");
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
    /// Fetch the info for an attribute type
    /// </summary>
    /// <param name="name">name of the attribute type, for which the info should be fetched</param>
    /// <param name="attrTypeInfo">info of the attribute type (Out)</param>
    ///<returns></returns>
    public ServiceResult AttrTypeGetInfoByName(string name, out AttrTypeInfo attrTypeInfo)
    {
      LogMethodHeader("AttrTypeGetInfoByName");
      LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]");

      ServiceResult result = null;
      attrTypeInfo = null;

      try
      {
        string wsName = Convert.ToWS_String(name);
        Proxy.AttrTypeInfo wsAttrTypeInfo = null;

        Proxy.ServiceResult wsresult = m_pProxy.AttrTypeGetInfoByName(m_authenticationTicket, wsName, out wsAttrTypeInfo, out m_authenticationTicket);

        if (wsresult.Success)
        {
          attrTypeInfo = Convert.ToInterface_AttrTypeInfo(wsAttrTypeInfo);
        }

        result = CreateServiceResult(wsresult);
        LogServiceResult(result, FailedServiceResultType.Service);

        if (result.Success)
        {
          LogMethodParams(MethodParametersType.Response, "attrTypeInfo", "<AttrTypeInfo" + (attrTypeInfo == null ? ", null" : "") + ">");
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
    /// Fetch the list of info for all attribute types
    /// </summary>
    /// <param name="attrTypeList">list of info of all attribute types (Out)</param>
    ///<returns></returns>
    public ServiceResult AttrTypeGetList(out AttrTypeInfo[] attrTypeList)
    {
      LogMethodHeader("AttrTypeGetList");
      LogMethodParams(MethodParametersType.Request);

      ServiceResult result = null;
      attrTypeList = null;

      try
      {
        Proxy.AttrTypeInfo[] wsAttrTypeList = null;

        Proxy.ServiceResult wsresult = m_pProxy.AttrTypeGetList(m_authenticationTicket, out wsAttrTypeList, out m_authenticationTicket);

        if (wsresult.Success)
        {
          // The whole list is converted only on success. On failure attrTypeList stays null, never
          // an empty array.
          attrTypeList = Convert.ToInterface_Array_AttrTypeInfo(wsAttrTypeList);
        }

        result = CreateServiceResult(wsresult);
        LogServiceResult(result, FailedServiceResultType.Service);

        if (result.Success)
        {
          // As with other arrays, only the length or "null" is logged.
          LogMethodParams(MethodParametersType.Response, "attrTypeList", "<Array, " + (attrTypeList == null ? "null" : "Length=" + attrTypeList.Length.ToString()) + ">");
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
    /// Fetch the list of object and relation attribute definitions, in which the attribute type is used
    /// </summary>
    /// <param name="id">id of the attribute type, for which the whereUsedList should be fetched</param>
    /// <param name="objAttrDefs">list of object attribute definitions (Out)</param>
    /// <param name="relAttrDefs">list of relation attribute definitions (Out)</param>
    ///<returns></returns>
    public ServiceResult AttrTypeGetWhereUsedList(string id, out AttrDefInfo[] objAttrDefs, out RelAttrDefInfo[] relAttrDefs)
    {
      LogMethodHeader("AttrTypeGetWhereUsedList");
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

      ServiceResult result = null;
      objAttrDefs = null;
      relAttrDefs = null;

      try
      {
        string wsId = Convert.ToWS_String(id);
        Proxy.AttrDefInfo[] wsObjAttrDefs = null;
        Proxy.RelAttrDefInfo[] wsRelAttrDefs = null;

        Proxy.ServiceResult wsresult = m_pProxy.AttrTypeGetWhereUsedList(m_authenticationTicket, wsId, out wsObjAttrDefs, out wsRelAttrDefs, out m_authenticationTicket);

        if (wsresult.Success)
        {
          // Both lists are converted together only on success. On failure both stay null even if
          // the service filled one of them.
          objAttrDefs = Convert.ToInterface_Array_AttrDefInfo(wsObjAttrDefs);
          relAttrDefs = Convert.ToInterface_Array_RelAttrDefInfo(wsRelAttrDefs);
        }

        result = CreateServiceResult(wsresult);
        LogServiceResult(result, FailedServiceResultType.Service);

        if (result.Success)
        {
          // Each list's presence and length are logged separately, so a null list can be told
          // apart from an empty one.
          LogMethodParams(MethodParametersType.Response, "objAttrDefs", "<Array, " + (objAttrDefs == null ? "null" : "Length=" + objAttrDefs.Length.ToString()) + ">", "relAttrDefs", "<Array, " + (relAttrDefs == null ? "null" : "Length=" + relAttrDefs.Length.ToString()) + ">");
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
    /// Move an attribute type to a package
    /// </summary>
    /// <param name="id">id of the attribute type, to move</param>
    /// <param name="packageId">id of the package to move to</param>
    ///<returns></returns>
    public ServiceResult AttrTypeMoveTo(string id, string packageId)
    {
      LogMethodHeader("AttrTypeMoveTo");
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "packageId", "[" + packageId + "]");

      ServiceResult result = null;

      try
      {
        string wsId = Convert.ToWS_String(id);
        string wsPackageId = Convert.ToWS_String(packageId);

        Proxy.ServiceResult wsresult = m_pProxy.AttrTypeMoveTo(m_authenticationTicket, wsId, wsPackageId, out m_authenticationTicket);

        if (wsresult.Success)
        {
          //No response values
        }

        result = CreateServiceResult(wsresult);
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
    /// Remove an enum value from an enum attribute type
    /// </summary>
    /// <param name="id">id of the attribute type, from which the enum value should be removed</param>
    /// <param name="enumValue">enum value</param>
    ///<returns></returns>
    public ServiceResult AttrTypeRemoveEnumValue(string id, string enumValue)
    {
      LogMethodHeader("AttrTypeRemoveEnumValue");
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "enumValue", "[" + enumValue + "]");

      ServiceResult result = null;

      try
      {
        string wsId = Convert.ToWS_String(id);
        string wsEnumValue = Convert.ToWS_String(enumValue);

        Proxy.ServiceResult wsresult = m_pProxy.AttrTypeRemoveEnumValue(m_authenticationTicket, wsId, wsEnumValue, out m_authenticationTicket);

        if (wsresult.Success)
        {
          //No response values
        }

        result = CreateServiceResult(wsresult);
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
    /// Change the order of the enum values in an enum attribute type
    /// </summary>
    /// <param name="id">id of the attribute type, for which the order of the enum values should be changed</param>
    /// <param name="enumValueList">new ordered list of enum values</param>
    ///<returns></returns>
    public ServiceResult AttrTypeSetEnumValueIndices(string id, string[] enumValueList)
    {
      LogMethodHeader("AttrTypeSetEnumValueIndices");
      // The request log shows only the length of the new order, not the values themselves.
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "enumValueList", "<Array, " + (enumValueList == null ? "null" : "Length=" + enumValueList.Length.ToString()) + ">");

      ServiceResult result = null;

      try
      {
        string wsId = Convert.ToWS_String(id);
        // The array order is what the service gets as the new index order, so it must be preserved
        // through conversion.
        string[] wsEnumValueList = Convert.ToWS_Array_String(enumValueList);

        Proxy.ServiceResult wsresult = m_pProxy.AttrTypeSetEnumValueIndices(m_authenticationTicket, wsId, wsEnumValueList, out m_authenticationTicket);

        if (wsresult.Success)
        {
          //No response values
        }

        result = CreateServiceResult(wsresult);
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
    /// Update an existing attribute type
    /// </summary>
    /// <param name="attrTypeInfo">info of the attribute type, which should be updated</param>
    ///<returns></returns>
    public ServiceResult AttrTypeUpdate(AttrTypeInfo attrTypeInfo)
    {
      LogMethodHeader("AttrTypeUpdate");
      LogMethodParams(MethodParametersType.Request, "attrTypeInfo", "<AttrTypeInfo" + (attrTypeInfo == null ? ", null" : "") + ">");

      ServiceResult result = null;

      try
      {
        // A null attrTypeInfo is still passed to the converter. Whatever the converter does with
        // it, an exception is caught below and reported as a failed result.
        Proxy.AttrTypeInfo wsAttrTypeInfo = Convert.ToWS_AttrTypeInfo(attrTypeInfo);

        Proxy.ServiceResult wsresult = m_pProxy.AttrTypeUpdate(m_authenticationTicket, wsAttrTypeInfo, out m_authenticationTicket);

        if (wsresult.Success)
        {
          //No response values
        }

        result = CreateServiceResult(wsresult);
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

    #endregion
  }
}
