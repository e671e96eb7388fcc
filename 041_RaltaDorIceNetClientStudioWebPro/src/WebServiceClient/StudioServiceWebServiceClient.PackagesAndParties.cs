/*
 * Maps package, party, ping and profile operations from the interface side onto the web-service
 * proxy m_pProxy, with one wrapper per operation. Each wrapper logs its request, converts its
 * arguments to the proxy's types through Convert and calls the proxy. It converts outputs back
 * only when the proxy reports success, then wraps the outcome with CreateServiceResult and logs
 * it. Every proxy call sends m_authenticationTicket and receives a replacement into that same
 * field, so each call uses the ticket the previous call left behind. Exceptions raised inside each
 * try block become a failed result built by CreateServiceResultFailed and are logged as technical
 * failures.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy.WebServiceClient
{
  using System;
  using System.Net;
  using System.Runtime.CompilerServices;
  using System.Web.Services.Protocols;
  using WebProxy.Interface;
  using Client = StudioWebService;

  public partial class StudioServiceWebServiceClient : IStudioServiceImpl
  {
    #region Public Methods

    /// <summary>
    /// Fetches the ObjTypeInfo entries for the package identified by id and hands them back through
    /// objTypeList. The returned ServiceResult says whether the call worked, and objTypeList stays
    /// null unless the service reports success.
    /// </summary>
    public ServiceResult PackageGetObjTypes(
      /* [in]  */ string id,
      /* [out] */ out ObjTypeInfo[] objTypeList)
    {
      LogMethodHeader();
      // Strings are logged inside square brackets, and C# concatenation turns null into an empty
      // string. A null id therefore logs as [], the same as an empty id.
      LogMethodParams(
        MethodParametersType.Request,
        "id", "[" + id + "]");

      ServiceResult          result          = null;
      // The out parameter is set before the try block because C# requires it on every return path,
      // including the catch path, which returns it as null.
      objTypeList = (ObjTypeInfo[])null;
      try
      {
        string                          wid              = Convert.ToWS_String(id);
        Client.ObjTypeInfo[]            wobjTypeList     = null;
        // The ticket field is passed in and also overwritten through the proxy's out argument.
        // After this call m_authenticationTicket holds whatever ticket the service returned, and
        // the next wrapper call sends that one.
        Client.ServiceResult            wresult          = m_pProxy.PackageGetObjTypes(m_authenticationTicket, wid, out wobjTypeList, out m_authenticationTicket);

        // Output is converted only when the proxy reports success. On a service failure
        // objTypeList keeps the null assigned above.
        if (wresult.Success)
        {
          objTypeList = Convert.ToInterface_Array_ObjTypeInfo(wobjTypeList);
        }

        // The proxy result is wrapped into the interface ServiceResult and logged as a
        // service-level outcome, whether it succeeded or not.
        result = CreateServiceResult(wresult);
        LogServiceResult(result, FailedServiceResultType.Service);
        // Response logging depends on the wrapped result, and arrays are logged by size only.
        // Three entries log as <Array, Length=3> and a null array as <Array, null>.
        if (result.Success)
        {
          LogMethodParams(
            MethodParametersType.Response,
            "objTypeList", "<Array, " + (objTypeList == null ? "null" : "Length=" + objTypeList.Length) + ">");
        }
      }
      catch (Exception ex)
      {
        // An exception from conversion, the proxy call or result handling lands here as a
        // technical failure. If it happens after the success branch has run, objTypeList may
        // already hold the converted array.
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Follows the same flow as PackageGetObjTypes, returning RelTypeInfo entries for package id
    /// through relTypeList. relTypeList stays null on failure.
    /// </summary>
    public ServiceResult PackageGetRelTypes(
      /* [in]  */ string id,
      /* [out] */ out RelTypeInfo[] relTypeList)
    {
      LogMethodHeader();
      LogMethodParams(
        MethodParametersType.Request,
        "id", "[" + id + "]");

      ServiceResult          result          = null;
      // Initialised before the try block so the catch path can return with relTypeList definitely
      // assigned.
      relTypeList = (RelTypeInfo[])null;
      try
      {
        string                          wid              = Convert.ToWS_String(id);
        Client.RelTypeInfo[]            wrelTypeList     = null;
        // Like every wrapper here, this call replaces m_authenticationTicket with the ticket the
        // service returns.
        Client.ServiceResult            wresult          = m_pProxy.PackageGetRelTypes(m_authenticationTicket, wid, out wrelTypeList, out m_authenticationTicket);

        if (wresult.Success)
        {
          // Converted only on proxy success; otherwise relTypeList stays null.
          relTypeList = Convert.ToInterface_Array_RelTypeInfo(wrelTypeList);
        }

        result = CreateServiceResult(wresult);
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
        {
          LogMethodParams(
            MethodParametersType.Response,
            "relTypeList", "<Array, " + (relTypeList == null ? "null" : "Length=" + relTypeList.Length) + ">");
        }
      }
      catch (Exception ex)
      {
        // Exceptions become a failed result logged as technical, never as a service failure.
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Sends raw XML bytes and four flags to the service's import operation. There is no output
    /// besides the ServiceResult, so a successful call logs an empty response entry.
    /// </summary>
    public ServiceResult PackageImportXml(
      /* [in]  */ byte[] xmlContent,
      /* [in]  */ bool updatePackage,
      /* [in]  */ bool useAnalysis,
      /* [in]  */ bool allowMainTypeTravel,
      /* [in]  */ bool allowAttributeTravel)
    {
      LogMethodHeader();
      // The XML payload is never written to the log, only its length: a 2048-byte payload logs as
      // <Array, Length=2048>. The flags log as [True] or [False] through bool.ToString.
      LogMethodParams(
        MethodParametersType.Request,
        "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length) + ">",
        "updatePackage", "[" + updatePackage.ToString() + "]",
        "useAnalysis", "[" + useAnalysis.ToString() + "]",
        "allowMainTypeTravel", "[" + allowMainTypeTravel.ToString() + "]",
        "allowAttributeTravel", "[" + allowAttributeTravel.ToString() + "]");

      ServiceResult               result = null;
      try
      {
        // Each argument passes through its own Convert method inside the try block, so a
        // conversion failure becomes a technical failure result.
        byte[]                          wxmlContent          = Convert.ToWS_Array_Byte(xmlContent);
        bool                            wupdatePackage       = Convert.ToWS_Boolean(updatePackage);
        bool                            wuseAnalysis         = Convert.ToWS_Boolean(useAnalysis);
        bool                            wallowMainTypeTravel = Convert.ToWS_Boolean(allowMainTypeTravel);
        bool                            wallowAttributeTravel = Convert.ToWS_Boolean(allowAttributeTravel);
        // The ticket is sent and replaced in the same call, as in every other wrapper.
        Client.ServiceResult            wresult              = m_pProxy.PackageImportXml(m_authenticationTicket, wxmlContent, wupdatePackage, wuseAnalysis, wallowMainTypeTravel, wallowAttributeTravel, out m_authenticationTicket);

        if (wresult.Success)
        {
        }

        result = CreateServiceResult(wresult);
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
        {
          // With no out values, this response entry carries no parameters; it only records that a
          // successful response came back.
          LogMethodParams(
            MethodParametersType.Response);
        }
      }
      catch (Exception ex)
      {
        // Any exception, including one from converting the XML array, ends here as a technical
        // failure.
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Asks the service whether package id depends on package dependency and returns the answer in
    /// isDependent. False comes back both when the service says no and when the call fails, so
    /// callers must check the ServiceResult to tell the two apart.
    /// </summary>
    public ServiceResult PackageIsDependentOnPackage(
      /* [in]  */ string id,
      /* [in]  */ string dependency,
      /* [out] */ out bool isDependent)
    {
      LogMethodHeader();
      LogMethodParams(
        MethodParametersType.Request,
        "id", "[" + id + "]",
        "dependency", "[" + dependency + "]");

      ServiceResult          result          = null;
      // The false default covers the failure and exception paths, since an out bool must be
      // assigned before returning.
      isDependent = (bool)false;
      try
      {
        string                          wid              = Convert.ToWS_String(id);
        string                          wdependency      = Convert.ToWS_String(dependency);
        bool                            wisDependent     = (bool)false;
        // Both identifiers are sent in the order id, dependency; swapping them asks the reverse
        // question.
        Client.ServiceResult            wresult          = m_pProxy.PackageIsDependentOnPackage(m_authenticationTicket, wid, wdependency, out wisDependent, out m_authenticationTicket);

        if (wresult.Success)
        {
          // Only a successful service result copies the answer; a failed one leaves the false
          // default.
          isDependent = Convert.ToInterface_Boolean(wisDependent);
        }

        result = CreateServiceResult(wresult);
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
        {
          // Logs the answer as [True] or [False] after a successful call.
          LogMethodParams(
            MethodParametersType.Response,
            "isDependent", "[" + isDependent.ToString() + "]");
        }
      }
      catch (Exception ex)
      {
        // A caught exception leaves isDependent false unless the success branch had already
        // assigned it.
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Sends XML content and three flags, but no update flag unlike PackageImportXml. Returns a
    /// report as raw bytes in htmlReport, which stays null unless the service reports success.
    /// </summary>
    public ServiceResult PackagePreviewUpdateStep(
      /* [in]  */ byte[] xmlContent,
      /* [in]  */ bool useAnalysis,
      /* [in]  */ bool allowMainTypeTravel,
      /* [in]  */ bool allowAttributeTravel,
      /* [out] */ out byte[] htmlReport)
    {
      LogMethodHeader();
      LogMethodParams(
        MethodParametersType.Request,
        "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length) + ">",
        "useAnalysis", "[" + useAnalysis.ToString() + "]",
        "allowMainTypeTravel", "[" + allowMainTypeTravel.ToString() + "]",
        "allowAttributeTravel", "[" + allowAttributeTravel.ToString() + "]");

      ServiceResult               result = null;
      // Assigned before the try block so the catch path returns a definite null report.
      htmlReport = (byte[])null;
      try
      {
        byte[]                          wxmlContent          = Convert.ToWS_Array_Byte(xmlContent);
        bool                            wuseAnalysis         = Convert.ToWS_Boolean(useAnalysis);
        bool                            wallowMainTypeTravel = Convert.ToWS_Boolean(allowMainTypeTravel);
        bool                            wallowAttributeTravel = Convert.ToWS_Boolean(allowAttributeTravel);
        byte[]                          whtmlReport          = (byte[])null;
        // The report arrives through the proxy's out argument, and the ticket field is replaced in
        // the same call.
        Client.ServiceResult            wresult              = m_pProxy.PackagePreviewUpdateStep(m_authenticationTicket, wxmlContent, wuseAnalysis, wallowMainTypeTravel, wallowAttributeTravel, out whtmlReport, out m_authenticationTicket);

        if (wresult.Success)
        {
          // The report bytes are converted only on a successful service result.
          htmlReport = Convert.ToInterface_Array_Byte(whtmlReport);
        }

        result = CreateServiceResult(wresult);
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
        {
          // Only the report's length is logged, e.g. <Array, Length=5120>, never its content.
          LogMethodParams(
            MethodParametersType.Response,
            "htmlReport", "<Array, " + (htmlReport == null ? "null" : "Length=" + htmlReport.Length) + ">");
        }
      }
      catch (Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Has the same shape as PackagePreviewUpdateStep, with the same inputs, the same htmlReport
    /// output and the same null-on-failure rule. It differs only in which proxy operation it calls.
    /// </summary>
    public ServiceResult PackagePreviewXml(
      /* [in]  */ byte[] xmlContent,
      /* [in]  */ bool useAnalysis,
      /* [in]  */ bool allowMainTypeTravel,
      /* [in]  */ bool allowAttributeTravel,
      /* [out] */ out byte[] htmlReport)
    {
      LogMethodHeader();
      LogMethodParams(
        MethodParametersType.Request,
        "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length) + ">",
        "useAnalysis", "[" + useAnalysis.ToString() + "]",
        "allowMainTypeTravel", "[" + allowMainTypeTravel.ToString() + "]",
        "allowAttributeTravel", "[" + allowAttributeTravel.ToString() + "]");

      ServiceResult               result = null;
      htmlReport = (byte[])null;
      try
      {
        byte[]                          wxmlContent          = Convert.ToWS_Array_Byte(xmlContent);
        bool                            wuseAnalysis         = Convert.ToWS_Boolean(useAnalysis);
        bool                            wallowMainTypeTravel = Convert.ToWS_Boolean(allowMainTypeTravel);
        bool                            wallowAttributeTravel = Convert.ToWS_Boolean(allowAttributeTravel);
        byte[]                          whtmlReport          = (byte[])null;
        // Calls the proxy's PackagePreviewXml operation, which is the only difference from
        // PackagePreviewUpdateStep.
        Client.ServiceResult            wresult              = m_pProxy.PackagePreviewXml(m_authenticationTicket, wxmlContent, wuseAnalysis, wallowMainTypeTravel, wallowAttributeTravel, out whtmlReport, out m_authenticationTicket);

        if (wresult.Success)
        {
          htmlReport = Convert.ToInterface_Array_Byte(whtmlReport);
        }

        result = CreateServiceResult(wresult);
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
        {
          LogMethodParams(
            MethodParametersType.Response,
            "htmlReport", "<Array, " + (htmlReport == null ? "null" : "Length=" + htmlReport.Length) + ">");
        }
      }
      catch (Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Sends package id and toPackageId to the service's dependency removal operation. Nothing is
    /// returned besides the ServiceResult.
    /// </summary>
    public ServiceResult PackageRemoveDependency(
      /* [in]  */ string id,
      /* [in]  */ string toPackageId)
    {
      LogMethodHeader();
      LogMethodParams(
        MethodParametersType.Request,
        "id", "[" + id + "]",
        "toPackageId", "[" + toPackageId + "]");

      ServiceResult               result = null;
      try
      {
        string                          wid              = Convert.ToWS_String(id);
        string                          wtoPackageId     = Convert.ToWS_String(toPackageId);
        // The two identifiers are sent in declaration order, so id and toPackageId must not be
        // swapped.
        Client.ServiceResult            wresult          = m_pProxy.PackageRemoveDependency(m_authenticationTicket, wid, wtoPackageId, out m_authenticationTicket);

        if (wresult.Success)
        {
        }

        result = CreateServiceResult(wresult);
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
        {
          LogMethodParams(
            MethodParametersType.Response);
        }
      }
      catch (Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Sends a whole PackageInfo, converted by Convert.ToWS_PackageInfo, to the service's update
    /// operation. The log shows only whether the object is null, as &lt;PackageInfo, null&gt; or
    /// &lt;PackageInfo&gt;, never its contents.
    /// </summary>
    public ServiceResult PackageUpdate(
      /* [in]  */ PackageInfo packageInfo)
    {
      LogMethodHeader();
      LogMethodParams(
        MethodParametersType.Request,
        "packageInfo", "<PackageInfo" + (packageInfo == null ? ", null" : "") + ">");

      ServiceResult               result = null;
      try
      {
        // Conversion runs inside the try block, so an exception while converting the PackageInfo
        // becomes a technical failure result instead of propagating to the caller.
        Client.PackageInfo              wpackageInfo     = Convert.ToWS_PackageInfo(packageInfo);
        Client.ServiceResult            wresult          = m_pProxy.PackageUpdate(m_authenticationTicket, wpackageInfo, out m_authenticationTicket);

        if (wresult.Success)
        {
        }

        result = CreateServiceResult(wresult);
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
        {
          LogMethodParams(
            MethodParametersType.Response);
        }
      }
      catch (Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Sends party id, a password and the noPassword flag to the service's password change
    /// operation. The ServiceResult is the only output.
    /// </summary>
    public ServiceResult PartyChangePwd(
      /* [in]  */ string id,
      /* [in]  */ string password,
      /* [in]  */ bool noPassword)
    {
      LogMethodHeader();
      // A fixed mask replaces the password in the log, so its value, length and nullness never
      // appear there.
      LogMethodParams(
        MethodParametersType.Request,
        "id", "[" + id + "]",
        "password", "<*******>",
        "noPassword", "[" + noPassword.ToString() + "]");

      ServiceResult               result = null;
      try
      {
        string                          wid              = Convert.ToWS_String(id);
        string                          wpassword        = Convert.ToWS_String(password);
        bool                            wnoPassword      = Convert.ToWS_Boolean(noPassword);
        // The password string goes to the proxy after Convert.ToWS_String, together with the
        // ticket, which is replaced on return.
        Client.ServiceResult            wresult          = m_pProxy.PartyChangePwd(m_authenticationTicket, wid, wpassword, wnoPassword, out m_authenticationTicket);

        if (wresult.Success)
        {
        }

        result = CreateServiceResult(wresult);
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
        {
          LogMethodParams(
            MethodParametersType.Response);
        }
      }
      catch (Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Creates a party from the given fields and returns the service's new identifier in id. id
    /// stays null if the service reports failure or an exception occurs before the success branch
    /// runs.
    /// </summary>
    public ServiceResult PartyCreate(
      /* [in]  */ string name,
      /* [in]  */ PartyType partyType,
      /* [in]  */ string description,
      /* [in]  */ string password,
      /* [in]  */ bool noPassword,
      /* [in]  */ string externalId,
      /* [in]  */ bool isInactive,
      /* [out] */ out string id)
    {
      LogMethodHeader();
      // partyType is logged by its enum name through ToString, and the password is masked as in
      // PartyChangePwd.
      LogMethodParams(
        MethodParametersType.Request,
        "name", "[" + name + "]",
        "partyType", "[" + partyType.ToString() + "]",
        "description", "[" + description + "]",
        "password", "<*******>",
        "noPassword", "[" + noPassword.ToString() + "]",
        "externalId", "[" + externalId + "]",
        "isInactive", "[" + isInactive.ToString() + "]");

      ServiceResult          result          = null;
      id = (string)null;
      try
      {
        string                          wname            = Convert.ToWS_String(name);
        // The interface PartyType is mapped to Client.PartyType, a distinct type declared on the
        // proxy side, before the call.
        Client.PartyType                wpartyType       = Convert.ToWS_PartyType(partyType);
        string                          wdescription     = Convert.ToWS_String(description);
        string                          wpassword        = Convert.ToWS_String(password);
        bool                            wnoPassword      = Convert.ToWS_Boolean(noPassword);
        string                          wexternalId      = Convert.ToWS_String(externalId);
        bool                            wisInactive      = Convert.ToWS_Boolean(isInactive);
        string                          wid              = (string)null;
        // The proxy receives seven converted inputs in declaration order and returns the new
        // identifier through wid.
        Client.ServiceResult            wresult          = m_pProxy.PartyCreate(m_authenticationTicket, wname, wpartyType, wdescription, wpassword, wnoPassword, wexternalId, wisInactive, out wid, out m_authenticationTicket);

        if (wresult.Success)
        {
          // The identifier is copied back only on proxy success.
          id = Convert.ToInterface_String(wid);
        }

        result = CreateServiceResult(wresult);
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
        {
          // Logs the returned identifier in brackets; an identifier "42" logs as [42].
          LogMethodParams(
            MethodParametersType.Response,
            "id", "[" + id + "]");
        }
      }
      catch (Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Sends party id to the service's delete operation; the ServiceResult is the only output.
    /// </summary>
    public ServiceResult PartyDelete(
      /* [in]  */ string id)
    {
      LogMethodHeader();
      LogMethodParams(
        MethodParametersType.Request,
        "id", "[" + id + "]");

      ServiceResult               result = null;
      try
      {
        string                          wid              = Convert.ToWS_String(id);
        // The ticket is sent and replaced, as in every wrapper.
        Client.ServiceResult            wresult          = m_pProxy.PartyDelete(m_authenticationTicket, wid, out m_authenticationTicket);

        if (wresult.Success)
        {
        }

        result = CreateServiceResult(wresult);
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
        {
          LogMethodParams(
            MethodParametersType.Response);
        }
      }
      catch (Exception ex)
      {
        // Failures thrown during the call are reported as technical, separately from
        // service-reported failures logged above.
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Looks up a single party by id and returns it in partyInfo. partyInfo stays null unless the
    /// service reports success.
    /// </summary>
    public ServiceResult PartyGetInfo(
      /* [in]  */ string id,
      /* [out] */ out PartyInfo partyInfo)
    {
      LogMethodHeader();
      LogMethodParams(
        MethodParametersType.Request,
        "id", "[" + id + "]");

      ServiceResult          result          = null;
      // Set before the try block so the catch path returns a definite null.
      partyInfo = (PartyInfo)null;
      try
      {
        string                          wid              = Convert.ToWS_String(id);
        Client.PartyInfo                wpartyInfo      = null;
        Client.ServiceResult            wresult          = m_pProxy.PartyGetInfo(m_authenticationTicket, wid, out wpartyInfo, out m_authenticationTicket);

        if (wresult.Success)
        {
          // The proxy's PartyInfo is converted to the interface PartyInfo only on proxy success.
          partyInfo = Convert.ToInterface_PartyInfo(wpartyInfo);
        }

        result = CreateServiceResult(wresult);
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
        {
          // Logs only presence: <PartyInfo> for an object, <PartyInfo, null> when the conversion
          // produced null.
          LogMethodParams(
            MethodParametersType.Response,
            "partyInfo", "<PartyInfo" + (partyInfo == null ? ", null" : "") + ">");
        }
      }
      catch (Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Does the same as PartyGetInfo but is keyed by name. Both pass the proxy's PartyInfo through
    /// Convert.ToInterface_PartyInfo.
    /// </summary>
    public ServiceResult PartyGetInfoByName(
      /* [in]  */ string name,
      /* [out] */ out PartyInfo partyInfo)
    {
      LogMethodHeader();
      LogMethodParams(
        MethodParametersType.Request,
        "name", "[" + name + "]");

      ServiceResult          result          = null;
      partyInfo = (PartyInfo)null;
      try
      {
        string                          wname            = Convert.ToWS_String(name);
        Client.PartyInfo                wpartyInfo      = null;
        // Sends the converted name instead of an id; the ticket is replaced as usual.
        Client.ServiceResult            wresult          = m_pProxy.PartyGetInfoByName(m_authenticationTicket, wname, out wpartyInfo, out m_authenticationTicket);

        if (wresult.Success)
        {
          // Conversion happens only when the service reports success.
          partyInfo = Convert.ToInterface_PartyInfo(wpartyInfo);
        }

        result = CreateServiceResult(wresult);
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
        {
          LogMethodParams(
            MethodParametersType.Response,
            "partyInfo", "<PartyInfo" + (partyInfo == null ? ", null" : "") + ">");
        }
      }
      catch (Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Requests a PartyInfo array from the service, using queryRole and partyId as the query, and
    /// returns it in partyInfo. partyInfo stays null on failure.
    /// </summary>
    public ServiceResult PartyGetList(
      /* [in]  */ PartyRole queryRole,
      /* [in]  */ string partyId,
      /* [out] */ out PartyInfo[] partyInfo)
    {
      LogMethodHeader();
      LogMethodParams(
        MethodParametersType.Request,
        "queryRole", "[" + queryRole.ToString() + "]",
        "partyId", "[" + partyId + "]");

      ServiceResult          result          = null;
      partyInfo = (PartyInfo[])null;
      try
      {
        // PartyRole is mapped to the proxy's enum in the same way PartyCreate maps PartyType.
        Client.PartyRole                wqueryRole       = Convert.ToWS_PartyRole(queryRole);
        string                          wpartyId         = Convert.ToWS_String(partyId);
        Client.PartyInfo[]              wpartyInfo      = null;
        Client.ServiceResult            wresult          = m_pProxy.PartyGetList(m_authenticationTicket, wqueryRole, wpartyId, out wpartyInfo, out m_authenticationTicket);

        if (wresult.Success)
        {
          // The array is converted only on proxy success.
          partyInfo = Convert.ToInterface_Array_PartyInfo(wpartyInfo);
        }

        result = CreateServiceResult(wresult);
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
        {
          // Logs only the array length; a result of two parties logs as <Array, Length=2>.
          LogMethodParams(
            MethodParametersType.Response,
            "partyInfo", "<Array, " + (partyInfo == null ? "null" : "Length=" + partyInfo.Length) + ">");
        }
      }
      catch (Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Sends the including and included party identifiers to the service's include operation.
    /// PartyRemove sends the same pair in the same order to its own operation, so argument order
    /// must match between the two.
    /// </summary>
    public ServiceResult PartyInclude(
      /* [in]  */ string includingPartyId,
      /* [in]  */ string includedPartyId)
    {
      LogMethodHeader();
      LogMethodParams(
        MethodParametersType.Request,
        "includingPartyId", "[" + includingPartyId + "]",
        "includedPartyId", "[" + includedPartyId + "]");

      ServiceResult               result = null;
      try
      {
        string                          wincludingPartyId = Convert.ToWS_String(includingPartyId);
        string                          wincludedPartyId = Convert.ToWS_String(includedPartyId);
        // The identifiers are sent including first, then included.
        Client.ServiceResult            wresult          = m_pProxy.PartyInclude(m_authenticationTicket, wincludingPartyId, wincludedPartyId, out m_authenticationTicket);

        if (wresult.Success)
        {
        }

        result = CreateServiceResult(wresult);
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
        {
          LogMethodParams(
            MethodParametersType.Response);
        }
      }
      catch (Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Mirrors PartyInclude, with the same two identifiers in the same order, but calls the proxy's
    /// remove operation.
    /// </summary>
    public ServiceResult PartyRemove(
      /* [in]  */ string includingPartyId,
      /* [in]  */ string includedPartyId)
    {
      LogMethodHeader();
      LogMethodParams(
        MethodParametersType.Request,
        "includingPartyId", "[" + includingPartyId + "]",
        "includedPartyId", "[" + includedPartyId + "]");

      ServiceResult               result = null;
      try
      {
        string                          wincludingPartyId = Convert.ToWS_String(includingPartyId);
        string                          wincludedPartyId = Convert.ToWS_String(includedPartyId);
        // The pair is sent in the same order as PartyInclude sends it.
        Client.ServiceResult            wresult          = m_pProxy.PartyRemove(m_authenticationTicket, wincludingPartyId, wincludedPartyId, out m_authenticationTicket);

        if (wresult.Success)
        {
        }

        result = CreateServiceResult(wresult);
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
        {
          LogMethodParams(
            MethodParametersType.Response);
        }
      }
      catch (Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Sends a whole PartyInfo, converted by Convert.ToWS_PartyInfo, to the service's update
    /// operation. Only its null state is logged.
    /// </summary>
    public ServiceResult PartyUpdate(
      /* [in]  */ PartyInfo partyInfo)
    {
      LogMethodHeader();
      LogMethodParams(
        MethodParametersType.Request,
        "partyInfo", "<PartyInfo" + (partyInfo == null ? ", null" : "") + ">");

      ServiceResult               result = null;
      try
      {
        // Conversion sits inside the try block, so a conversion exception becomes a technical
        // failure result.
        Client.PartyInfo                wpartyInfo      = Convert.ToWS_PartyInfo(partyInfo);
        Client.ServiceResult            wresult          = m_pProxy.PartyUpdate(m_authenticationTicket, wpartyInfo, out m_authenticationTicket);

        if (wresult.Success)
        {
        }

        result = CreateServiceResult(wresult);
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
        {
          LogMethodParams(
            MethodParametersType.Response);
        }
      }
      catch (Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Calls the service with nothing but the ticket. Like every other wrapper, it stores the
    /// returned ticket, and a transport exception comes back as a technical failed result rather
    /// than being thrown.
    /// </summary>
    public ServiceResult Ping()
    {
      LogMethodHeader();
      LogMethodParams(
        MethodParametersType.Request);

      ServiceResult               result = null;
      try
      {
        // The call sends only m_authenticationTicket and overwrites it with the ticket the service
        // returns.
        Client.ServiceResult            wresult          = m_pProxy.Ping(m_authenticationTicket, out m_authenticationTicket);

        if (wresult.Success)
        {
        }

        result = CreateServiceResult(wresult);
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
        {
          LogMethodParams(
            MethodParametersType.Response);
        }
      }
      catch (Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Creates a profile from name and description and returns its new identifier in id. It follows
    /// the same out-value rules as PartyCreate: id stays null unless the service reports success.
    /// </summary>
    public ServiceResult ProfileCreate(
      /* [in]  */ string name,
      /* [in]  */ string description,
      /* [out] */ out string id)
    {
      LogMethodHeader();
      LogMethodParams(
        MethodParametersType.Request,
        "name", "[" + name + "]",
        "description", "[" + description + "]");

      ServiceResult          result          = null;
      id = (string)null;
      try
      {
        string                          wname            = Convert.ToWS_String(name);
        string                          wdescription     = Convert.ToWS_String(description);
        string                          wid              = (string)null;
        // The new identifier arrives through wid, and the ticket field is replaced in the same
        // call.
        Client.ServiceResult            wresult          = m_pProxy.ProfileCreate(m_authenticationTicket, wname, wdescription, out wid, out m_authenticationTicket);

        if (wresult.Success)
        {
          // The identifier is copied back only on proxy success.
          id = Convert.ToInterface_String(wid);
        }

        result = CreateServiceResult(wresult);
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
        {
          LogMethodParams(
            MethodParametersType.Response,
            "id", "[" + id + "]");
        }
      }
      catch (Exception ex)
      {
        // An exception leaves id null unless the success branch had already assigned it.
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    #endregion
  }
}
