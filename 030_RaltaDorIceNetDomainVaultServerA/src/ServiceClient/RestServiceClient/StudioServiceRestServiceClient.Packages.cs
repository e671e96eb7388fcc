using System;
using System.Linq;
using System.Reflection;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient;

/// <summary>
/// Service functions of IStudioService (impl. by RestClient)
/// </summary>
public partial class StudioServiceRestServiceClient :
    Interface.IStudioServiceImpl
{
    #region Public functions

    /// <summary>
    /// Get the attrTypes of a package
    /// </summary>
    public Interface.ServiceResult PackageGetAttrTypes(string id, out Interface.AttrTypeInfo[] attrTypeList)
    {
        // The method name comes from reflection, so the log header follows any rename without a
        // matching string edit.
        LogMethodHeader(MethodBase.GetCurrentMethod().Name);
        // Null and empty ids both log as "[]", because concatenating null yields an empty string.
        LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");

        // The result is only ever null before the try; every path below replaces it, so callers
        // always receive a non-null ServiceResult.
        Interface.ServiceResult result = null;
        // The out list is cleared before the try so it is definitely assigned on every path,
        // including the catch. A failed call therefore always yields null, never stale data.
        attrTypeList = null;
        try
        {
            // Execute the request with connection check, authentication & service result check
            var request = new PackageGetAttrTypesRequest(); 
            request.id = Convert.ToWS_String(id);
            var wsRequest = new RestSharp.RestRequest("/api/PackageGetAttrTypes", RestSharp.Method.POST);
            wsRequest.AddJsonBody(request);
            // Per the comment above, connection, authentication and result checks happen inside
            // ExecuteRequest. Any exception it throws is handled by the catch below and never
            // reaches the caller.
            var wsResponse = client.ExecuteRequest<PackageGetAttrTypesResponse>(wsRequest);

            // Result of the service / Convert out parameters of the service
            result = CreateServiceResult(wsResponse.serviceResult);
            // The payload is converted only when the server reports success, so a failed result
            // never exposes a partly filled list. Callers must check Success before using the out
            // value.
            if (result.Success)
            {
                // If this conversion throws, the catch replaces the success result with a failed
                // one and attrTypeList stays null.
                attrTypeList = Convert.ToInterface_Array_AttrTypeInfo(wsResponse.attrTypeList);
            }

            // Log the result of the service
            LogServiceResult(result, FailedServiceResultType.Service);
            // The response is logged only after the service result and only on success. Only the
            // array length is written, never its contents; for example, three entries log as
            // "<Array, Length=3>".
            if (result.Success)
            {
                LogMethodParams(MethodParametersType.Response, "attrTypeList", "<Array, "+(attrTypeList == null ? "null" :"Length="+ attrTypeList.Length)+">");
            }
        }
        catch (System.Exception ex)
        {
            // Create a service result with error status and exception message
            result = CreateServiceResultFailed(ex);
            // Log the error result
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        // This method never throws for service or transport failures. The Service and Technical
        // log types are the only place where a server-reported failure is told apart from an
        // exception.
        return result;
    }
    /// <summary>
    /// Get the dependencies of a package
    /// </summary>
    public Interface.ServiceResult PackageGetDependencies(string id, out Interface.PackageInfo[] dependencies)
    {
        LogMethodHeader(MethodBase.GetCurrentMethod().Name);
        LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");

        Interface.ServiceResult result = null;
        // Cleared up front so the out value is null on failure or exception and never left
        // unassigned.
        dependencies = null;
        try
        {
            // Execute the request with connection check, authentication & service result check
            var request = new PackageGetDependenciesRequest(); 
            request.id = Convert.ToWS_String(id);
            var wsRequest = new RestSharp.RestRequest("/api/PackageGetDependencies", RestSharp.Method.POST);
            wsRequest.AddJsonBody(request);
            var wsResponse = client.ExecuteRequest<PackageGetDependenciesResponse>(wsRequest);

            // Result of the service / Convert out parameters of the service
            result = CreateServiceResult(wsResponse.serviceResult);
            // Dependencies are converted only on success; otherwise the out array stays null.
            if (result.Success)
            {
                dependencies = Convert.ToInterface_Array_PackageInfo(wsResponse.dependencies);
            }

            // Log the result of the service
            LogServiceResult(result, FailedServiceResultType.Service);
            if (result.Success)
            {
                // Only the count is logged, for example "<Array, Length=0>" for a package without
                // dependencies, or "null" if the conversion returned null.
                LogMethodParams(MethodParametersType.Response, "dependencies", "<Array, "+(dependencies == null ? "null" :"Length="+ dependencies.Length)+">");
            }
        }
        catch (System.Exception ex)
        {
            // Create a service result with error status and exception message
            result = CreateServiceResultFailed(ex);
            // Log the error result
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;
    }
    /// <summary>
    /// Get the dependent packages of a package
    /// </summary>
    public Interface.ServiceResult PackageGetDependentPackages(string id, out Interface.PackageInfo[] dependentPackages)
    {
        LogMethodHeader(MethodBase.GetCurrentMethod().Name);
        LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");

        Interface.ServiceResult result = null;
        // Cleared up front so the out value is null on every failing path.
        dependentPackages = null;
        try
        {
            // Execute the request with connection check, authentication & service result check
            var request = new PackageGetDependentPackagesRequest(); 
            request.id = Convert.ToWS_String(id);
            var wsRequest = new RestSharp.RestRequest("/api/PackageGetDependentPackages", RestSharp.Method.POST);
            wsRequest.AddJsonBody(request);
            var wsResponse = client.ExecuteRequest<PackageGetDependentPackagesResponse>(wsRequest);

            // Result of the service / Convert out parameters of the service
            result = CreateServiceResult(wsResponse.serviceResult);
            // Dependent packages are read only when the server reports success.
            if (result.Success)
            {
                dependentPackages = Convert.ToInterface_Array_PackageInfo(wsResponse.dependentPackages);
            }

            // Log the result of the service
            LogServiceResult(result, FailedServiceResultType.Service);
            if (result.Success)
            {
                LogMethodParams(MethodParametersType.Response, "dependentPackages", "<Array, "+(dependentPackages == null ? "null" :"Length="+ dependentPackages.Length)+">");
            }
        }
        catch (System.Exception ex)
        {
            // Create a service result with error status and exception message
            result = CreateServiceResultFailed(ex);
            // Log the error result
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;
    }
    /// <summary>
    /// Get package info
    /// </summary>
    public Interface.ServiceResult PackageGetInfo(string id, out Interface.PackageInfo packageInfo)
    {
        LogMethodHeader(MethodBase.GetCurrentMethod().Name);
        LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");

        Interface.ServiceResult result = null;
        // A failed lookup leaves packageInfo null, so null alone does not tell a missing package
        // from an error; check result.Success.
        packageInfo = null;
        try
        {
            // Execute the request with connection check, authentication & service result check
            var request = new PackageGetInfoRequest(); 
            request.id = Convert.ToWS_String(id);
            var wsRequest = new RestSharp.RestRequest("/api/PackageGetInfo", RestSharp.Method.POST);
            wsRequest.AddJsonBody(request);
            var wsResponse = client.ExecuteRequest<PackageGetInfoResponse>(wsRequest);

            // Result of the service / Convert out parameters of the service
            result = CreateServiceResult(wsResponse.serviceResult);
            if (result.Success)
            {
                // Converted only on success; a conversion exception turns the whole call into a
                // failed result.
                packageInfo = Convert.ToInterface_PackageInfo(wsResponse.packageInfo);
            }

            // Log the result of the service
            LogServiceResult(result, FailedServiceResultType.Service);
            if (result.Success)
            {
                // The object itself is never logged. A null result logs as "<PackageInfo, null>"
                // and a present one as "<PackageInfo>".
                LogMethodParams(MethodParametersType.Response, "packageInfo", "<PackageInfo" + (packageInfo == null ? ", null" : "") + ">");
            }
        }
        catch (System.Exception ex)
        {
            // Create a service result with error status and exception message
            result = CreateServiceResultFailed(ex);
            // Log the error result
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;
    }
    /// <summary>
    /// Get package info by name
    /// </summary>
    public Interface.ServiceResult PackageGetInfoByName(string name, out Interface.PackageInfo packageInfo)
    {
        LogMethodHeader(MethodBase.GetCurrentMethod().Name);
        // The name is logged verbatim in brackets, so null and empty both appear as "[]".
        LogMethodParams(MethodParametersType.Request, "name", "["+name+"]");

        Interface.ServiceResult result = null;
        // Cleared up front so a failed name lookup always returns null.
        packageInfo = null;
        try
        {
            // Execute the request with connection check, authentication & service result check
            var request = new PackageGetInfoByNameRequest(); 
            request.name = Convert.ToWS_String(name);
            var wsRequest = new RestSharp.RestRequest("/api/PackageGetInfoByName", RestSharp.Method.POST);
            wsRequest.AddJsonBody(request);
            var wsResponse = client.ExecuteRequest<PackageGetInfoByNameResponse>(wsRequest);

            // Result of the service / Convert out parameters of the service
            result = CreateServiceResult(wsResponse.serviceResult);
            if (result.Success)
            {
                packageInfo = Convert.ToInterface_PackageInfo(wsResponse.packageInfo);
            }

            // Log the result of the service
            LogServiceResult(result, FailedServiceResultType.Service);
            if (result.Success)
            {
                LogMethodParams(MethodParametersType.Response, "packageInfo", "<PackageInfo" + (packageInfo == null ? ", null" : "") + ">");
            }
        }
        catch (System.Exception ex)
        {
            // Create a service result with error status and exception message
            result = CreateServiceResultFailed(ex);
            // Log the error result
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;
    }
    /// <summary>
    /// Get list of package infos
    /// </summary>
    public Interface.ServiceResult PackageGetList(out Interface.PackageInfo[] packageList)
    {
        LogMethodHeader(MethodBase.GetCurrentMethod().Name);
        // This request carries no parameters, so only the header entry is logged.
        LogMethodParams(MethodParametersType.Request);

        Interface.ServiceResult result = null;
        packageList = null;
        try
        {
            // Execute the request with connection check, authentication & service result check
            var request = new PackageGetListRequest(); 
            var wsRequest = new RestSharp.RestRequest("/api/PackageGetList", RestSharp.Method.POST);
            wsRequest.AddJsonBody(request);
            var wsResponse = client.ExecuteRequest<PackageGetListResponse>(wsRequest);

            // Result of the service / Convert out parameters of the service
            result = CreateServiceResult(wsResponse.serviceResult);
            if (result.Success)
            {
                // The list is converted only on success; otherwise packageList stays null.
                packageList = Convert.ToInterface_Array_PackageInfo(wsResponse.packageList);
            }

            // Log the result of the service
            LogServiceResult(result, FailedServiceResultType.Service);
            if (result.Success)
            {
                LogMethodParams(MethodParametersType.Response, "packageList", "<Array, "+(packageList == null ? "null" :"Length="+ packageList.Length)+">");
            }
        }
        catch (System.Exception ex)
        {
            // Create a service result with error status and exception message
            result = CreateServiceResultFailed(ex);
            // Log the error result
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;
    }
    /// <summary>
    /// Get the objTypes of a package
    /// </summary>
    public Interface.ServiceResult PackageGetObjTypes(string id, out Interface.ObjTypeInfo[] objTypeList)
    {
        LogMethodHeader(MethodBase.GetCurrentMethod().Name);
        LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");

        Interface.ServiceResult result = null;
        // Cleared up front so the out value is null whenever the call fails.
        objTypeList = null;
        try
        {
            // Execute the request with connection check, authentication & service result check
            var request = new PackageGetObjTypesRequest(); 
            request.id = Convert.ToWS_String(id);
            var wsRequest = new RestSharp.RestRequest("/api/PackageGetObjTypes", RestSharp.Method.POST);
            wsRequest.AddJsonBody(request);
            var wsResponse = client.ExecuteRequest<PackageGetObjTypesResponse>(wsRequest);

            // Result of the service / Convert out parameters of the service
            result = CreateServiceResult(wsResponse.serviceResult);
            if (result.Success)
            {
                // Object types are converted only when the server reports success.
                objTypeList = Convert.ToInterface_Array_ObjTypeInfo(wsResponse.objTypeList);
            }

            // Log the result of the service
            LogServiceResult(result, FailedServiceResultType.Service);
            if (result.Success)
            {
                LogMethodParams(MethodParametersType.Response, "objTypeList", "<Array, "+(objTypeList == null ? "null" :"Length="+ objTypeList.Length)+">");
            }
        }
        catch (System.Exception ex)
        {
            // Create a service result with error status and exception message
            result = CreateServiceResultFailed(ex);
            // Log the error result
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;
    }
    /// <summary>
    /// Get the relTypes of a package
    /// </summary>
    public Interface.ServiceResult PackageGetRelTypes(string id, out Interface.RelTypeInfo[] relTypeList)
    {
        LogMethodHeader(MethodBase.GetCurrentMethod().Name);
        LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");

        Interface.ServiceResult result = null;
        // Cleared up front so the out value is null whenever the call fails.
        relTypeList = null;
        try
        {
            // Execute the request with connection check, authentication & service result check
            var request = new PackageGetRelTypesRequest(); 
            request.id = Convert.ToWS_String(id);
            var wsRequest = new RestSharp.RestRequest("/api/PackageGetRelTypes", RestSharp.Method.POST);
            wsRequest.AddJsonBody(request);
            var wsResponse = client.ExecuteRequest<PackageGetRelTypesResponse>(wsRequest);

            // Result of the service / Convert out parameters of the service
            result = CreateServiceResult(wsResponse.serviceResult);
            if (result.Success)
            {
                // Relation types are converted only when the server reports success.
                relTypeList = Convert.ToInterface_Array_RelTypeInfo(wsResponse.relTypeList);
            }

            // Log the result of the service
            LogServiceResult(result, FailedServiceResultType.Service);
            if (result.Success)
            {
                LogMethodParams(MethodParametersType.Response, "relTypeList", "<Array, "+(relTypeList == null ? "null" :"Length="+ relTypeList.Length)+">");
            }
        }
        catch (System.Exception ex)
        {
            // Create a service result with error status and exception message
            result = CreateServiceResultFailed(ex);
            // Log the error result
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;
    }
    /// <summary>
    /// Imports a package by a xml file
    /// A "lock on package object" is needed for this function !
    /// </summary>
    public Interface.ServiceResult PackageImportXml(byte[] xmlContent, bool updatePackage, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel)
    {
        LogMethodHeader(MethodBase.GetCurrentMethod().Name);
        // The XML content is logged by length only, for example "<Array, Length=2048>", never as
        // raw bytes. Each flag is logged as "[True]" or "[False]".
        LogMethodParams(MethodParametersType.Request, "xmlContent", "<Array, "+(xmlContent == null ? "null" :"Length="+ xmlContent.Length)+">", "updatePackage", "["+updatePackage.ToString()+"]", "useAnalysis", "["+useAnalysis.ToString()+"]", "allowMainTypeTravel", "["+allowMainTypeTravel.ToString()+"]", "allowAttributeTravel", "["+allowAttributeTravel.ToString()+"]");

        Interface.ServiceResult result = null;
        try
        {
            // Execute the request with connection check, authentication & service result check
            var request = new PackageImportXmlRequest(); 
            // Per the summary, the caller must already hold the package object lock; this method
            // does not acquire it.
            request.xmlContent = Convert.ToWS_Binary(xmlContent);
            request.updatePackage = Convert.ToWS_Boolean(updatePackage);
            request.useAnalysis = Convert.ToWS_Boolean(useAnalysis);
            request.allowMainTypeTravel = Convert.ToWS_Boolean(allowMainTypeTravel);
            request.allowAttributeTravel = Convert.ToWS_Boolean(allowAttributeTravel);
            var wsRequest = new RestSharp.RestRequest("/api/PackageImportXml", RestSharp.Method.POST);
            wsRequest.AddJsonBody(request);
            var wsResponse = client.ExecuteRequest<PackageImportXmlResponse>(wsRequest);

            // Result of the service
            result = CreateServiceResult(wsResponse.serviceResult);

            // Log the result of the service
            LogServiceResult(result, FailedServiceResultType.Service);
            // Import has no out data, so a successful call logs an empty response entry.
            if (result.Success)
            {
                LogMethodParams(MethodParametersType.Response);
            }
        }
        catch (System.Exception ex)
        {
            // Create a service result with error status and exception message
            result = CreateServiceResultFailed(ex);
            // Log the error result
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;
    }
    /// <summary>
    /// Checks if the package is dependent on another package
    /// </summary>
    public Interface.ServiceResult PackageIsDependentOnPackage(string id, string dependency, out bool isDependent)
    {
        LogMethodHeader(MethodBase.GetCurrentMethod().Name);
        // Both ids are logged, so a failing dependency check can be traced to the exact pair.
        LogMethodParams(MethodParametersType.Request, "id", "["+id+"]", "dependency", "["+dependency+"]");

        Interface.ServiceResult result = null;
        // False is also the value returned on failure, so "not dependent" and "call failed" look
        // the same unless result.Success is checked.
        isDependent = false;
        try
        {
            // Execute the request with connection check, authentication & service result check
            var request = new PackageIsDependentOnPackageRequest(); 
            request.id = Convert.ToWS_String(id);
            request.dependency = Convert.ToWS_String(dependency);
            var wsRequest = new RestSharp.RestRequest("/api/PackageIsDependentOnPackage", RestSharp.Method.POST);
            wsRequest.AddJsonBody(request);
            var wsResponse = client.ExecuteRequest<PackageIsDependentOnPackageResponse>(wsRequest);

            // Result of the service / Convert out parameters of the service
            result = CreateServiceResult(wsResponse.serviceResult);
            if (result.Success)
            {
                // isDependent is set only on success; on failure it stays at the false assigned
                // above.
                isDependent = Convert.ToInterface_Boolean(wsResponse.isDependent);
            }

            // Log the result of the service
            LogServiceResult(result, FailedServiceResultType.Service);
            if (result.Success)
            {
                LogMethodParams(MethodParametersType.Response, "isDependent", "["+isDependent.ToString()+"]");
            }
        }
        catch (System.Exception ex)
        {
            // Create a service result with error status and exception message
            result = CreateServiceResultFailed(ex);
            // Log the error result
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;
    }
    /// <summary>
    /// Preview of package update step
    /// There is no "lock on package object" needed for this function !
    /// </summary>
    public Interface.ServiceResult PackagePreviewUpdateStep(byte[] xmlContent, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel, out byte[] htmlReport)
    {
        LogMethodHeader(MethodBase.GetCurrentMethod().Name);
        // Unlike import, no lock is required per the summary, so the preview can run while another
        // client holds the package.
        LogMethodParams(MethodParametersType.Request, "xmlContent", "<Array, "+(xmlContent == null ? "null" :"Length="+ xmlContent.Length)+">", "useAnalysis", "["+useAnalysis.ToString()+"]", "allowMainTypeTravel", "["+allowMainTypeTravel.ToString()+"]", "allowAttributeTravel", "["+allowAttributeTravel.ToString()+"]");

        Interface.ServiceResult result = null;
        // Cleared up front so the report is null on any failure.
        htmlReport = null;
        try
        {
            // Execute the request with connection check, authentication & service result check
            var request = new PackagePreviewUpdateStepRequest(); 
            request.xmlContent = Convert.ToWS_Binary(xmlContent);
            request.useAnalysis = Convert.ToWS_Boolean(useAnalysis);
            request.allowMainTypeTravel = Convert.ToWS_Boolean(allowMainTypeTravel);
            request.allowAttributeTravel = Convert.ToWS_Boolean(allowAttributeTravel);
            var wsRequest = new RestSharp.RestRequest("/api/PackagePreviewUpdateStep", RestSharp.Method.POST);
            wsRequest.AddJsonBody(request);
            var wsResponse = client.ExecuteRequest<PackagePreviewUpdateStepResponse>(wsRequest);

            // Result of the service / Convert out parameters of the service
            result = CreateServiceResult(wsResponse.serviceResult);
            if (result.Success)
            {
                // The HTML report is returned as raw bytes; decoding is left to the caller.
                htmlReport = Convert.ToInterface_Binary(wsResponse.htmlReport);
            }

            // Log the result of the service
            LogServiceResult(result, FailedServiceResultType.Service);
            if (result.Success)
            {
                // Only the report size is logged, never its HTML content.
                LogMethodParams(MethodParametersType.Response, "htmlReport", "<Array, "+(htmlReport == null ? "null" :"Length="+ htmlReport.Length)+">");
            }
        }
        catch (System.Exception ex)
        {
            // Create a service result with error status and exception message
            result = CreateServiceResultFailed(ex);
            // Log the error result
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;
    }
    /// <summary>
    /// Preview of package import
    /// There is no "lock on package object" needed for this function !
    /// </summary>
    public Interface.ServiceResult PackagePreviewXml(byte[] xmlContent, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel, out byte[] htmlReport)
    {
        LogMethodHeader(MethodBase.GetCurrentMethod().Name);
        // The same flags as the import are sent, minus updatePackage, so a preview can mirror a
        // later PackageImportXml call.
        LogMethodParams(MethodParametersType.Request, "xmlContent", "<Array, "+(xmlContent == null ? "null" :"Length="+ xmlContent.Length)+">", "useAnalysis", "["+useAnalysis.ToString()+"]", "allowMainTypeTravel", "["+allowMainTypeTravel.ToString()+"]", "allowAttributeTravel", "["+allowAttributeTravel.ToString()+"]");

        Interface.ServiceResult result = null;
        // Cleared up front so no report is returned when the preview fails.
        htmlReport = null;
        try
        {
            // Execute the request with connection check, authentication & service result check
            var request = new PackagePreviewXmlRequest(); 
            request.xmlContent = Convert.ToWS_Binary(xmlContent);
            request.useAnalysis = Convert.ToWS_Boolean(useAnalysis);
            request.allowMainTypeTravel = Convert.ToWS_Boolean(allowMainTypeTravel);
            request.allowAttributeTravel = Convert.ToWS_Boolean(allowAttributeTravel);
            var wsRequest = new RestSharp.RestRequest("/api/PackagePreviewXml", RestSharp.Method.POST);
            wsRequest.AddJsonBody(request);
            var wsResponse = client.ExecuteRequest<PackagePreviewXmlResponse>(wsRequest);

            // Result of the service / Convert out parameters of the service
            result = CreateServiceResult(wsResponse.serviceResult);
            if (result.Success)
            {
                // The report is converted only when the server reports success.
                htmlReport = Convert.ToInterface_Binary(wsResponse.htmlReport);
            }

            // Log the result of the service
            LogServiceResult(result, FailedServiceResultType.Service);
            if (result.Success)
            {
                LogMethodParams(MethodParametersType.Response, "htmlReport", "<Array, "+(htmlReport == null ? "null" :"Length="+ htmlReport.Length)+">");
            }
        }
        catch (System.Exception ex)
        {
            // Create a service result with error status and exception message
            result = CreateServiceResultFailed(ex);
            // Log the error result
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;
    }
    /// <summary>
    /// Removes a package dependency from database
    /// </summary>
    public Interface.ServiceResult PackageRemoveDependency(string id, string toPackageId)
    {
        LogMethodHeader(MethodBase.GetCurrentMethod().Name);
        // Both ends of the dependency are logged, so a removal can be traced afterwards.
        LogMethodParams(MethodParametersType.Request, "id", "["+id+"]", "toPackageId", "["+toPackageId+"]");

        Interface.ServiceResult result = null;
        try
        {
            // Execute the request with connection check, authentication & service result check
            var request = new PackageRemoveDependencyRequest(); 
            request.id = Convert.ToWS_String(id);
            request.toPackageId = Convert.ToWS_String(toPackageId);
            var wsRequest = new RestSharp.RestRequest("/api/PackageRemoveDependency", RestSharp.Method.POST);
            wsRequest.AddJsonBody(request);
            var wsResponse = client.ExecuteRequest<PackageRemoveDependencyResponse>(wsRequest);

            // Result of the service
            result = CreateServiceResult(wsResponse.serviceResult);

            // Log the result of the service
            LogServiceResult(result, FailedServiceResultType.Service);
            if (result.Success)
            {
                LogMethodParams(MethodParametersType.Response);
            }
        }
        catch (System.Exception ex)
        {
            // Create a service result with error status and exception message
            result = CreateServiceResultFailed(ex);
            // Log the error result
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;
    }
    /// <summary>
    /// Updates a package
    /// </summary>
    public Interface.ServiceResult PackageUpdate(Interface.PackageInfo packageInfo)
    {
        LogMethodHeader(MethodBase.GetCurrentMethod().Name);
        // The package object is never dumped into the log; only its presence is logged, as
        // "<PackageInfo>" or "<PackageInfo, null>".
        LogMethodParams(MethodParametersType.Request, "packageInfo", "<PackageInfo" + (packageInfo == null ? ", null" : "") + ">");

        Interface.ServiceResult result = null;
        try
        {
            // Execute the request with connection check, authentication & service result check
            var request = new PackageUpdateRequest(); 
            // A null packageInfo is still passed through the converter; how it is handled there
            // decides what the server receives.
            request.packageInfo = Convert.ToWS_PackageInfo(packageInfo);
            var wsRequest = new RestSharp.RestRequest("/api/PackageUpdate", RestSharp.Method.POST);
            wsRequest.AddJsonBody(request);
            var wsResponse = client.ExecuteRequest<PackageUpdateResponse>(wsRequest);

            // Result of the service
            result = CreateServiceResult(wsResponse.serviceResult);

            // Log the result of the service
            LogServiceResult(result, FailedServiceResultType.Service);
            if (result.Success)
            {
                LogMethodParams(MethodParametersType.Response);
            }
        }
        catch (System.Exception ex)
        {
            // Create a service result with error status and exception message
            result = CreateServiceResultFailed(ex);
            // Log the error result
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;
    }
    /// <summary>
    /// Change the password of the party
    /// </summary>
    public Interface.ServiceResult PartyChangePwd(string id, string password, bool noPassword)
    {
        LogMethodHeader(MethodBase.GetCurrentMethod().Name);
        // The password is always logged as a fixed mask of the same length, so neither its value
        // nor its length reaches the log.
        LogMethodParams(MethodParametersType.Request, "id", "["+id+"]", "password", "<*******>", "noPassword", "["+noPassword.ToString()+"]");

        Interface.ServiceResult result = null;
        try
        {
            // Execute the request with connection check, authentication & service result check
            var request = new PartyChangePwdRequest(); 
            request.id = Convert.ToWS_String(id);
            // The plain password goes into the JSON body as given; only the log masks it.
            request.password = Convert.ToWS_String(password);
            // noPassword is sent alongside the password, so the server receives both even when one
            // of them is meaningless.
            request.noPassword = Convert.ToWS_Boolean(noPassword);
            var wsRequest = new RestSharp.RestRequest("/api/PartyChangePwd", RestSharp.Method.POST);
            wsRequest.AddJsonBody(request);
            var wsResponse = client.ExecuteRequest<PartyChangePwdResponse>(wsRequest);

            // Result of the service
            result = CreateServiceResult(wsResponse.serviceResult);

            // Log the result of the service
            LogServiceResult(result, FailedServiceResultType.Service);
            if (result.Success)
            {
                LogMethodParams(MethodParametersType.Response);
            }
        }
        catch (System.Exception ex)
        {
            // Create a service result with error status and exception message
            result = CreateServiceResultFailed(ex);
            // Log the error result
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;
    }
    /// <summary>
    /// Creates a new party, object id will be generated
    /// </summary>
    public Interface.ServiceResult PartyCreate(string name, Interface.PartyType partyType, string description, string password, bool noPassword, string externalId, bool isInactive, out string id)
    {
        LogMethodHeader(MethodBase.GetCurrentMethod().Name);
        // The password is masked as in PartyChangePwd, while the other fields, including
        // externalId, are logged verbatim.
        LogMethodParams(MethodParametersType.Request, "name", "["+name+"]", "partyType", "["+partyType.ToString()+"]", "description", "["+description+"]", "password", "<*******>", "noPassword", "["+noPassword.ToString()+"]", "externalId", "["+externalId+"]", "isInactive", "["+isInactive.ToString()+"]");

        Interface.ServiceResult result = null;
        // The generated id is known only after the server answers; it stays null whenever creation
        // fails or throws.
        id = null;
        try
        {
            // Execute the request with connection check, authentication & service result check
            var request = new PartyCreateRequest(); 
            request.name = Convert.ToWS_String(name);
            // The party type is converted to its web-service form, while the log above uses its
            // ToString name.
            request.partyType = Convert.ToWS_PartyType(partyType);
            request.description = Convert.ToWS_String(description);
            request.password = Convert.ToWS_String(password);
            request.noPassword = Convert.ToWS_Boolean(noPassword);
            request.externalId = Convert.ToWS_String(externalId);
            request.isInactive = Convert.ToWS_Boolean(isInactive);
            var wsRequest = new RestSharp.RestRequest("/api/PartyCreate", RestSharp.Method.POST);
            wsRequest.AddJsonBody(request);
            var wsResponse = client.ExecuteRequest<PartyCreateResponse>(wsRequest);

            // Result of the service / Convert out parameters of the service
            result = CreateServiceResult(wsResponse.serviceResult);
            if (result.Success)
            {
                // The id is produced by the server, not the client, per the summary.
                id = Convert.ToInterface_String(wsResponse.id);
            }

            // Log the result of the service
            LogServiceResult(result, FailedServiceResultType.Service);
            if (result.Success)
            {
                // The new id is logged on success, which ties the creation log entry to the
                // created party.
                LogMethodParams(MethodParametersType.Response, "id", "["+id+"]");
            }
        }
        catch (System.Exception ex)
        {
            // Create a service result with error status and exception message
            result = CreateServiceResultFailed(ex);
            // Log the error result
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;
    }

    #endregion
}
