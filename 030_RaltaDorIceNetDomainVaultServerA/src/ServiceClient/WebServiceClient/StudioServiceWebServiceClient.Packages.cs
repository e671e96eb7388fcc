/*
 * Wraps each package operation of the remote studio service so that callers get an interface-side
 * ServiceResult and interface types instead of Proxy types. Every method follows one sequence: log
 * the header and request parameters, reset the out values, convert the inputs with the ToWS_
 * helpers, and call the matching m_pProxy method. It then converts the outputs back only when the
 * remote result reports success, and builds and logs the result. All calls share the
 * m_authenticationTicket field, which is sent with each request and replaced by the ticket the
 * service returns, so each call on one instance uses the ticket left by the previous call.
 * Exceptions inside the try become a failed result logged as technical instead of propagating.
 */
using System;

using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient
{
  public partial class StudioServiceWebServiceClient : IStudioServiceImpl
  {
    #region IStudioService Members

    /// <summary>
    /// Creates a package from name, display name, description and version, and hands back the new
    /// package's id through id. After a remote failure or an exception, id stays null, so callers
    /// must check the returned result before using id.
    /// </summary>
    public ServiceResult PackageCreate(string name, string displayName, string description, string version, out string id)
    {
      // Header and request logging run before the try block, so an exception raised by them
      // reaches the caller instead of being turned into a failed result.
      LogMethodHeader("PackageCreate");
      // Values are wrapped in brackets so that empty text stays visible in the log. String
      // concatenation turns null into an empty string, so both null and "" are logged as "[]".
      LogMethodParams(MethodParametersType.Request, new string[] { "name", "[" + name + "]", "displayName", "[" + displayName + "]", "description", "[" + description + "]", "version", "[" + version + "]" });

      // serviceResult starts as null, but every path that reaches the return assigns it, either in
      // the try or in the catch.
      ServiceResult serviceResult = null;
      // C# requires the out value to be assigned on every path, including the catch path. Null is
      // what the caller sees whenever the call does not succeed.
      id = null;

      try
      {
        // Eingabeparamter in WS-Typen konvertieren
        string ws_name = Convert.ToWS_String(name);
        string ws_displayName = Convert.ToWS_String(displayName);
        string ws_description = Convert.ToWS_String(description);
        string ws_version = Convert.ToWS_String(version);

        // Web-Service Methode ausführen
        string ws_id;
        // The current ticket is evaluated as an argument before the call, and the same field is
        // the out target. The ticket sent is therefore the old one, and after the call the field
        // holds whatever the service returned, which later calls on this instance then use.
        Proxy.ServiceResult wsServiceResult = m_pProxy.PackageCreate(m_authenticationTicket, ws_name, ws_displayName, ws_description, ws_version,
          out ws_id, out m_authenticationTicket);

        // Rückgabeparameter von WS-Typen konvertieren
        if (wsServiceResult.Success)
          id = Convert.ToInterface_String(ws_id);

        // Ergebnis zurückliefern
        serviceResult = CreateServiceResult(wsServiceResult);

        // Service-level failures, where the remote call returned but reported no success, are
        // logged with the Service type. This keeps them apart from the Technical type used for
        // exceptions in the catch block. The response line is written only when the result
        // succeeded.
        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, new string[] { "id", "[" + id + "]" });
      }
      catch (Exception ex)
      {
        // Any exception from conversion, the remote call, result creation or logging inside the
        // try ends up here. Because id is assigned before the logging calls, an exception thrown
        // later in the try can leave id set while the returned result is the failed one.
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Deletes the package with the given id. There is no out value, so success and failure are
    /// visible only through the returned result.
    /// </summary>
    public ServiceResult PackageDestroy(string id)
    {
      LogMethodHeader("PackageDestroy");
      LogMethodParams(MethodParametersType.Request, new string[] { "id", "[" + id + "]" });

      ServiceResult serviceResult = null;

      try
      {
        // Eingabeparamter in WS-Typen konvertieren
        string ws_id = Convert.ToWS_String(id);

        // Web-Service Methode ausführen
        Proxy.ServiceResult wsServiceResult = m_pProxy.PackageDestroy(m_authenticationTicket, ws_id, out m_authenticationTicket);

        // Ergebnis zurückliefern
        serviceResult = CreateServiceResult(wsServiceResult);

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        // For operations without out values, the response entry is logged with no parameters and
        // only marks that the call succeeded.
        if (serviceResult.Success) LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Exports a package as XML bytes. xmlContent is null unless the remote call succeeded. The
    /// bytes are never written to the log, only their count.
    /// </summary>
    public ServiceResult PackageExportXml(string id, out byte[] xmlContent)
    {
      LogMethodHeader("PackageExportXml");
      LogMethodParams(MethodParametersType.Request, new string[] { "id", "[" + id + "]" });

      ServiceResult serviceResult = null;
      xmlContent = null;

      try
      {
        // Eingabeparamter in WS-Typen konvertieren
        string ws_id = Convert.ToWS_String(id);

        // Web-Service Methode ausführen
        byte[] ws_xmlContent;
        Proxy.ServiceResult wsServiceResult = m_pProxy.PackageExportXml(m_authenticationTicket, ws_id,
          out ws_xmlContent, out m_authenticationTicket);

        // Rückgabeparameter von WS-Typen konvertieren
        if (wsServiceResult.Success)
          xmlContent = Convert.ToInterface_Array_Byte(ws_xmlContent);

        // Ergebnis zurückliefern
        serviceResult = CreateServiceResult(wsServiceResult);

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        // Only a summary of the array is logged. For example, a 2048-byte export logs "<Array,
        // Length=2048>", while a null array after a successful call logs "<Array, null>".
        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, new string[] { "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length) + ">" });
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Lists the attribute types belonging to the package with the given id, converting the
    /// Proxy.AttrTypeInfo array to the interface type with the array helper. attrTypeList stays
    /// null on failure.
    /// </summary>
    public ServiceResult PackageGetAttrTypes(string id, out AttrTypeInfo[] attrTypeList)
    {
      LogMethodHeader("PackageGetAttrTypes");
      LogMethodParams(MethodParametersType.Request, new string[] { "id", "[" + id + "]" });

      ServiceResult serviceResult = null;
      attrTypeList = null;

      try
      {
        // Eingabeparamter in WS-Typen konvertieren
        string ws_id = Convert.ToWS_String(id);

        // Web-Service Methode ausführen
        Proxy.AttrTypeInfo[] ws_attrTypeList;
        Proxy.ServiceResult wsServiceResult = m_pProxy.PackageGetAttrTypes(m_authenticationTicket, ws_id,
          out ws_attrTypeList, out m_authenticationTicket);

        // Rückgabeparameter von WS-Typen konvertieren
        if (wsServiceResult.Success)
          attrTypeList = Convert.ToInterface_Array_AttrTypeInfo(ws_attrTypeList);

        // Ergebnis zurückliefern
        serviceResult = CreateServiceResult(wsServiceResult);

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, new string[] { "attrTypeList", "<Array, " + (attrTypeList == null ? "null" : "Length=" + attrTypeList.Length) + ">" });
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Returns the packages that the given package depends on. Together with
    /// PackageGetDependentPackages it covers both directions of the dependency relation, and both
    /// use the same PackageInfo array conversion.
    /// </summary>
    public ServiceResult PackageGetDependencies(string id, out PackageInfo[] dependencies)
    {
      LogMethodHeader("PackageGetDependencies");
      LogMethodParams(MethodParametersType.Request, new string[] { "id", "[" + id + "]" });

      ServiceResult serviceResult = null;
      dependencies = null;

      try
      {
        // Eingabeparamter in WS-Typen konvertieren
        string ws_id = Convert.ToWS_String(id);

        // Web-Service Methode ausführen
        Proxy.PackageInfo[] ws_dependencies;
        // ws_dependencies is converted only after the Success check, so any array the service
        // sends along with a failed result is discarded.
        Proxy.ServiceResult wsServiceResult = m_pProxy.PackageGetDependencies(m_authenticationTicket, ws_id,
          out ws_dependencies, out m_authenticationTicket);

        // Rückgabeparameter von WS-Typen konvertieren
        if (wsServiceResult.Success)
          dependencies = Convert.ToInterface_Array_PackageInfo(ws_dependencies);

        // Ergebnis zurückliefern
        serviceResult = CreateServiceResult(wsServiceResult);

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, new string[] { "dependencies", "<Array, " + (dependencies == null ? "null" : "Length=" + dependencies.Length) + ">" });
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Returns the packages that depend on the given package, the opposite direction to
    /// PackageGetDependencies. dependentPackages stays null unless the remote call succeeded.
    /// </summary>
    public ServiceResult PackageGetDependentPackages(string id, out PackageInfo[] dependentPackages)
    {
      LogMethodHeader("PackageGetDependentPackages");
      LogMethodParams(MethodParametersType.Request, new string[] { "id", "[" + id + "]" });

      ServiceResult serviceResult = null;
      dependentPackages = null;

      try
      {
        // Eingabeparamter in WS-Typen konvertieren
        string ws_id = Convert.ToWS_String(id);

        // Web-Service Methode ausführen
        Proxy.PackageInfo[] ws_dependentPackages;
        Proxy.ServiceResult wsServiceResult = m_pProxy.PackageGetDependentPackages(m_authenticationTicket, ws_id,
          out ws_dependentPackages, out m_authenticationTicket);

        // Rückgabeparameter von WS-Typen konvertieren
        if (wsServiceResult.Success)
          dependentPackages = Convert.ToInterface_Array_PackageInfo(ws_dependentPackages);

        // Ergebnis zurückliefern
        serviceResult = CreateServiceResult(wsServiceResult);

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, new string[] { "dependentPackages", "<Array, " + (dependentPackages == null ? "null" : "Length=" + dependentPackages.Length) + ">" });
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Looks up one package by id. The single PackageInfo is converted with the non-array helper,
    /// and a failed call leaves packageInfo null.
    /// </summary>
    public ServiceResult PackageGetInfo(string id, out PackageInfo packageInfo)
    {
      LogMethodHeader("PackageGetInfo");
      LogMethodParams(MethodParametersType.Request, new string[] { "id", "[" + id + "]" });

      ServiceResult serviceResult = null;
      packageInfo = null;

      try
      {
        // Eingabeparamter in WS-Typen konvertieren
        string ws_id = Convert.ToWS_String(id);

        // Web-Service Methode ausführen
        Proxy.PackageInfo ws_packageInfo;
        Proxy.ServiceResult wsServiceResult = m_pProxy.PackageGetInfo(m_authenticationTicket, ws_id,
          out ws_packageInfo, out m_authenticationTicket);

        // Rückgabeparameter von WS-Typen konvertieren
        if (wsServiceResult.Success)
          packageInfo = Convert.ToInterface_PackageInfo(ws_packageInfo);

        // Ergebnis zurückliefern
        serviceResult = CreateServiceResult(wsServiceResult);

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        // Only the presence of the object is logged, not its fields: "<PackageInfo>" when it is
        // set, and "<PackageInfo, null>" when the service succeeded but returned nothing.
        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, new string[] { "packageInfo", "<PackageInfo" + (packageInfo == null ? ", null" : "") + ">" });
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Performs the same lookup as PackageGetInfo but keyed by name. Only the input parameter and
    /// the proxy method differ, and the out value follows the same null-on-failure rule.
    /// </summary>
    public ServiceResult PackageGetInfoByName(string name, out PackageInfo packageInfo)
    {
      LogMethodHeader("PackageGetInfoByName");
      LogMethodParams(MethodParametersType.Request, new string[] { "name", "[" + name + "]" });

      ServiceResult serviceResult = null;
      packageInfo = null;

      try
      {
        // Eingabeparamter in WS-Typen konvertieren
        string ws_name = Convert.ToWS_String(name);

        // Web-Service Methode ausführen
        Proxy.PackageInfo ws_packageInfo;
        Proxy.ServiceResult wsServiceResult = m_pProxy.PackageGetInfoByName(m_authenticationTicket, ws_name, 
          out ws_packageInfo, out m_authenticationTicket);

        // Rückgabeparameter von WS-Typen konvertieren
        if (wsServiceResult.Success)
          packageInfo = Convert.ToInterface_PackageInfo(ws_packageInfo);

        // Ergebnis zurückliefern
        serviceResult = CreateServiceResult(wsServiceResult);

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, new string[] { "packageInfo", "<PackageInfo" + (packageInfo == null ? ", null" : "") + ">" });
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Lists all packages. It takes no input, so it skips the input conversion and logs the request
    /// with no parameters.
    /// </summary>
    public ServiceResult PackageGetList(out PackageInfo[] packageList)
    {
      LogMethodHeader("PackageGetList");
      LogMethodParams(MethodParametersType.Request);

      ServiceResult serviceResult = null;
      packageList = null;

      try
      {
        // Web-Service Methode ausführen
        Proxy.PackageInfo[] ws_packageList;
        // The proxy takes only the ticket and the out values here, yet the ticket is still renewed
        // from the response as in every other call.
        Proxy.ServiceResult wsServiceResult = m_pProxy.PackageGetList(m_authenticationTicket, 
          out ws_packageList, out m_authenticationTicket);

        // Rückgabeparameter von WS-Typen konvertieren
        if (wsServiceResult.Success)
          packageList = Convert.ToInterface_Array_PackageInfo(ws_packageList);

        // Ergebnis zurückliefern
        serviceResult = CreateServiceResult(wsServiceResult);

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, new string[] { "packageList", "<Array, " + (packageList == null ? "null" : "Length=" + packageList.Length) + ">" });
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Returns the object types of the package with the given id. objTypeList stays null unless the
    /// call succeeded.
    /// </summary>
    public ServiceResult PackageGetObjTypes(string id, out ObjTypeInfo[] objTypeList)
    {
      LogMethodHeader("PackageGetObjTypes");
      LogMethodParams(MethodParametersType.Request, new string[] { "id", "[" + id + "]" });

      ServiceResult serviceResult = null;
      objTypeList = null;

      try
      {
        // Eingabeparamter in WS-Typen konvertieren
        string ws_id = Convert.ToWS_String(id);

        // Web-Service Methode ausführen
        Proxy.ObjTypeInfo[] ws_objTypeList;
        Proxy.ServiceResult wsServiceResult = m_pProxy.PackageGetObjTypes(m_authenticationTicket, ws_id,
          out ws_objTypeList, out m_authenticationTicket);

        // Rückgabeparameter von WS-Typen konvertieren
        if (wsServiceResult.Success)
          objTypeList = Convert.ToInterface_Array_ObjTypeInfo(ws_objTypeList);

        // Ergebnis zurückliefern
        serviceResult = CreateServiceResult(wsServiceResult);

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, new string[] { "objTypeList", "<Array, " + (objTypeList == null ? "null" : "Length=" + objTypeList.Length) + ">" });
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Returns the relation types of the package with the given id, following the same pattern with
    /// RelTypeInfo arrays.
    /// </summary>
    public ServiceResult PackageGetRelTypes(string id, out RelTypeInfo[] relTypeList)
    {
      LogMethodHeader("PackageGetRelTypes");
      LogMethodParams(MethodParametersType.Request, new string[] { "id", "[" + id + "]" });

      ServiceResult serviceResult = null;
      relTypeList = null;

      try
      {
        // Eingabeparamter in WS-Typen konvertieren
        string ws_id = Convert.ToWS_String(id);

        // Web-Service Methode ausführen
        Proxy.RelTypeInfo[] ws_relTypeList;
        Proxy.ServiceResult wsServiceResult = m_pProxy.PackageGetRelTypes(m_authenticationTicket, ws_id,
          out ws_relTypeList, out m_authenticationTicket);

        // Rückgabeparameter von WS-Typen konvertieren
        if (wsServiceResult.Success)
          relTypeList = Convert.ToInterface_Array_RelTypeInfo(ws_relTypeList);

        // Ergebnis zurückliefern
        serviceResult = CreateServiceResult(wsServiceResult);

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, new string[] { "relTypeList", "<Array, " + (relTypeList == null ? "null" : "Length=" + relTypeList.Length) + ">" });
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Sends XML content to the service for import, passing the four flags in order after
    /// ToWS_Boolean conversion. Nothing comes back except the result and the renewed ticket.
    /// </summary>
    public ServiceResult PackageImportXml(byte[] xmlContent, bool updatePackage, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel)
    {
      LogMethodHeader("PackageImportXml");
      // The request log shows the XML only as its length, for example "<Array, Length=512>". The
      // flags appear as "[True]" or "[False]", taken from the string form of bool.
      LogMethodParams(MethodParametersType.Request, new string[] { "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length) + ">",
        "updatePackage", "[" + updatePackage + "]", "useAnalysis", "[" + useAnalysis + "]", "allowMainTypeTravel", "[" + allowMainTypeTravel + "]", "allowAttributeTravel", "[" + allowAttributeTravel + "]" });

      ServiceResult serviceResult = null;

      try
      {
        // Eingabeparamter in WS-Typen konvertieren
        byte[] ws_xmlContent = Convert.ToWS_Array_Byte(xmlContent);
        // Each flag goes through its own ToWS_Boolean conversion, so the booleans cross the same
        // conversion layer as the strings and arrays.
        bool ws_updatePackage = Convert.ToWS_Boolean(updatePackage);
        bool ws_useAnalysis = Convert.ToWS_Boolean(useAnalysis);
        bool ws_allowMainTypeTravel = Convert.ToWS_Boolean(allowMainTypeTravel);
        bool ws_allowAttributeTravel = Convert.ToWS_Boolean(allowAttributeTravel);

        // Web-Service Methode ausführen
        Proxy.ServiceResult wsServiceResult = m_pProxy.PackageImportXml(m_authenticationTicket, 
          ws_xmlContent, ws_updatePackage, ws_useAnalysis, ws_allowMainTypeTravel, ws_allowAttributeTravel, out m_authenticationTicket);

        // Ergebnis zurückliefern
        serviceResult = CreateServiceResult(wsServiceResult);

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success) LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Asks the service whether package id depends on package dependency, and returns the answer in
    /// isDependent.
    /// </summary>
    public ServiceResult PackageIsDependentOnPackage(string id, string dependency, out bool isDependent)
    {
      LogMethodHeader("PackageIsDependentOnPackage");
      LogMethodParams(MethodParametersType.Request, new string[] { "id", "[" + id + "]", "dependency", "[" + dependency + "]" });

      ServiceResult serviceResult = null;
      // isDependent defaults to false, so a failed call and a real "no" both leave it false. Only
      // the returned result tells them apart.
      isDependent = false;

      try
      {
        // Eingabeparamter in WS-Typen konvertieren
        string ws_id = Convert.ToWS_String(id);
        string ws_dependency = Convert.ToWS_String(dependency);

        // Web-Service Methode ausführen
        bool ws_isDependent;
        Proxy.ServiceResult wsServiceResult = m_pProxy.PackageIsDependentOnPackage(m_authenticationTicket, ws_id, ws_dependency,
          out ws_isDependent, out m_authenticationTicket);

        // Rückgabeparameter von WS-Typen konvertieren
        if (wsServiceResult.Success)
          isDependent = Convert.ToInterface_Boolean(ws_isDependent);

        // Ergebnis zurückliefern
        serviceResult = CreateServiceResult(wsServiceResult);

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        // isDependent.ToString() yields "True" or "False", so a positive answer is logged as
        // "[True]".
        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, new string[] { "isDependent", "[" + isDependent.ToString() + "]" });
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Sends XML content with the same three analysis and travel flags as PackageImportXml, but
    /// without updatePackage. It receives an HTML report as bytes in htmlReport, which stays null
    /// unless the call succeeded.
    /// </summary>
    public ServiceResult PackagePreviewUpdateStep(byte[] xmlContent, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel, out byte[] htmlReport)
    {
      LogMethodHeader("PackagePreviewUpdateStep");
      LogMethodParams(MethodParametersType.Request, new string[] { "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length) + ">",
        "useAnalysis", "[" + useAnalysis + "]", "allowMainTypeTravel", "[" + allowMainTypeTravel + "]", "allowAttributeTravel", "[" + allowAttributeTravel + "]" });

      ServiceResult serviceResult = null;
      htmlReport = null;

      try
      {
        // Eingabeparamter in WS-Typen konvertieren
        byte[] ws_xmlContent = Convert.ToWS_Array_Byte(xmlContent);
        bool ws_useAnalysis = Convert.ToWS_Boolean(useAnalysis);
        bool ws_allowMainTypeTravel = Convert.ToWS_Boolean(allowMainTypeTravel);
        bool ws_allowAttributeTravel = Convert.ToWS_Boolean(allowAttributeTravel);

        // Web-Service Methode ausführen
        byte[] ws_htmlReport;
        // The flags must follow the order of the proxy signature: useAnalysis, then
        // allowMainTypeTravel, then allowAttributeTravel, all before the out parameters.
        Proxy.ServiceResult wsServiceResult = m_pProxy.PackagePreviewUpdateStep(m_authenticationTicket, ws_xmlContent,
          ws_useAnalysis, ws_allowMainTypeTravel, ws_allowAttributeTravel,
          out ws_htmlReport, out m_authenticationTicket);

        // Rückgabeparameter von WS-Typen konvertieren
        if (wsServiceResult.Success)
          htmlReport = Convert.ToInterface_Array_Byte(ws_htmlReport);

        // Ergebnis zurückliefern
        serviceResult = CreateServiceResult(wsServiceResult);

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, new string[] { "htmlReport", "<Array, " + (htmlReport == null ? "null" : "Length=" + htmlReport.Length) + ">" });
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Has the same parameter list and flow as PackagePreviewUpdateStep but calls the proxy's
    /// PackagePreviewXml. The two differ only in which remote operation produces the HTML report.
    /// </summary>
    public ServiceResult PackagePreviewXml(byte[] xmlContent, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel, out byte[] htmlReport)
    {
      LogMethodHeader("PackagePreviewXml");
      LogMethodParams(MethodParametersType.Request, new string[] { "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length) + ">", 
        "useAnalysis", "[" + useAnalysis + "]", "allowMainTypeTravel", "[" + allowMainTypeTravel + "]", "allowAttributeTravel", "[" + allowAttributeTravel + "]" });

      ServiceResult serviceResult = null;
      htmlReport = null;

      try
      {
        // Eingabeparamter in WS-Typen konvertieren
        byte[] ws_xmlContent = Convert.ToWS_Array_Byte(xmlContent);
        bool ws_useAnalysis = Convert.ToWS_Boolean(useAnalysis);
        bool ws_allowMainTypeTravel = Convert.ToWS_Boolean(allowMainTypeTravel);
        bool ws_allowAttributeTravel = Convert.ToWS_Boolean(allowAttributeTravel);

        // Web-Service Methode ausführen
        byte[] ws_htmlReport;
        Proxy.ServiceResult wsServiceResult = m_pProxy.PackagePreviewXml(m_authenticationTicket, ws_xmlContent, 
          ws_useAnalysis, ws_allowMainTypeTravel, ws_allowAttributeTravel,
          out ws_htmlReport, out m_authenticationTicket);

        // Rückgabeparameter von WS-Typen konvertieren
        if (wsServiceResult.Success)
          htmlReport = Convert.ToInterface_Array_Byte(ws_htmlReport);

        // Ergebnis zurückliefern
        serviceResult = CreateServiceResult(wsServiceResult);

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, new string[] { "htmlReport", "<Array, " + (htmlReport == null ? "null" : "Length=" + htmlReport.Length) + ">" });
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Removes the dependency from package id to package toPackageId. The order matters: the proxy
    /// receives id first and toPackageId second.
    /// </summary>
    public ServiceResult PackageRemoveDependency(string id, string toPackageId)
    {
      LogMethodHeader("PackageRemoveDependency");
      LogMethodParams(MethodParametersType.Request, new string[] { "id", "[" + id + "]", "toPackageId", "[" + toPackageId + "]" });

      // Like the other methods without out values, this one has nothing to reset before the try,
      // so only serviceResult is declared.
      ServiceResult serviceResult = null;
      try
      {
        // Eingabeparamter in WS-Typen konvertieren
        string ws_id = Convert.ToWS_String(id);
        string ws_toPackageId = Convert.ToWS_String(toPackageId);

        // Web-Service Methode ausführen
        Proxy.ServiceResult wsServiceResult = m_pProxy.PackageRemoveDependency(m_authenticationTicket, ws_id, ws_toPackageId,
          out m_authenticationTicket);

        // Ergebnis zurückliefern
        serviceResult = CreateServiceResult(wsServiceResult);

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Sends a changed PackageInfo to the service after converting it to the Proxy type with
    /// ToWS_PackageInfo. The returned result is the only feedback.
    /// </summary>
    public ServiceResult PackageUpdate(PackageInfo packageInfo)
    {
      LogMethodHeader("PackageUpdate");
      // A null packageInfo is not rejected here. It is logged as "<PackageInfo, null>" and still
      // passed to the converter inside the try, so any exception that follows becomes a technical
      // failure.
      LogMethodParams(MethodParametersType.Request, new string[] { "packageInfo", "<PackageInfo" + (packageInfo == null ? ", null" : "") + ">" });

      ServiceResult serviceResult = null;

      try
      {
        // Eingabeparamter in WS-Typen konvertieren
        Proxy.PackageInfo ws_packageInfo = Convert.ToWS_PackageInfo(packageInfo);

        // Web-Service Methode ausführen
        Proxy.ServiceResult wsServiceResult = m_pProxy.PackageUpdate(m_authenticationTicket, ws_packageInfo, out m_authenticationTicket);

        // Ergebnis zurückliefern
        serviceResult = CreateServiceResult(wsServiceResult);

        // The response is logged without parameters because the operation returns nothing beyond
        // the result.
        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }
    #endregion
  }
}
