/*
 * Forwards package and party operations of the studio service to a REST endpoint, one method per
 * operation, each following the same sequence. A method logs its name and request arguments. It
 * copies the arguments into a request object through Convert.ToWS_* helpers and posts it as JSON
 * through the client field. It then turns the response's serviceResult into an
 * Interface.ServiceResult, and converts output values back with Convert.ToInterface_* only when
 * that result reports success. An exception inside the try block is returned as a failed result,
 * logged as technical rather than service.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy.RestServiceClient
{
    using System;
    using RestSharp;
    using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
    
    public partial class StudioServiceRestServiceClient
        : RaltaDor.IceNet.Client.Studio.WebProxy.Interface.IStudioServiceImpl, RaltaDor.IceNet.Client.Studio.WebProxy.Interface.IStudioService
    {
        /// <summary>
        /// Fetches the rel-type list for the package with this id. relTypeList is null unless the
        /// service reports success. After success, a null converted array logs as "&lt;Array,
        /// null&gt;" and a three-element one as "&lt;Array, Length=3&gt;".
        /// </summary>
        public Interface.ServiceResult PackageGetRelTypes(string id, out Interface.RelTypeInfo[] relTypeList)
        {
            this.LogMethodHeader("PackageGetRelTypes");
            // String arguments are wrapped in brackets, so empty values and surrounding whitespace
            // stay visible: id "P1" logs as "[P1]". A null id logs as "[]" because C# string
            // concatenation treats null as empty, so null and "" look the same in the log.
            this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Request, "id", "[" + id + "]");
            Interface.ServiceResult result = null;
            // An out parameter must be assigned on every path, including the catch path, so it is
            // cleared before the try. Callers get null whenever the call fails.
            relTypeList = null;
            
            try
            {
                // Request building sits inside the try, so a conversion that throws is reported as
                // a technical failure in the same way as a transport error.
                PackageGetRelTypesRequest request = new PackageGetRelTypesRequest();
                request.id = Convert.ToWS_String(id);
                // Every call is a POST to a path built from the operation name, so this literal,
                // the request type and the response type must all match the server's operation.
                RestRequest r = new RestRequest("/api/PackageGetRelTypes", Method.POST);
                // AddJsonBody serializes the request object, so the body's field names follow the
                // fields of PackageGetRelTypesRequest.
                r.AddJsonBody(request);
                PackageGetRelTypesResponse response =
                    client.ExecuteRequest<PackageGetRelTypesResponse>(r);
                result = CreateServiceResult(response.serviceResult);
                // The out value is converted only on success, so data carried by a failed response
                // never reaches the caller.
                if (result.Success)
                {
                    relTypeList = Convert.ToInterface_Array_RelTypeInfo(response.relTypeList);
                }
                // Logged as a service outcome: the call completed and the result came from the
                // server, as opposed to the technical logging in the catch.
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Service);
                if (result.Success)
                {
                    // Arrays are logged by length only, never by content. This happens only after
                    // success and after the service-result line.
                    this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Response, "relTypeList", "<Array, " + (relTypeList == null ? "null" : "Length=" + relTypeList.Length.ToString()) + ">");
                }
            }
            catch (Exception ex)
            {
                // Every exception from the try block ends here and becomes a failed result, so
                // callers must check the returned result rather than rely on try/catch. Exceptions
                // from the logging calls before the try are not covered.
                result = CreateServiceResultFailed(ex);
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Technical);
            }
            
            return result;
        }
        /// <summary>
        /// Sends XML package content for import with four flags and returns nothing but the result.
        /// The flags log through bool.ToString, so updatePackage set to true appears as "[True]".
        /// </summary>
        public Interface.ServiceResult PackageImportXml(byte[] xmlContent, bool updatePackage, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel)
        {
            this.LogMethodHeader("PackageImportXml");
            // A 2048-byte payload logs as "<Array, Length=2048>" and a null one as "<Array,
            // null>". The log records payload size, never the XML itself.
            this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Request, "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">", "updatePackage", "[" + updatePackage.ToString() + "]", "useAnalysis", "[" + useAnalysis.ToString() + "]", "allowMainTypeTravel", "[" + allowMainTypeTravel.ToString() + "]", "allowAttributeTravel", "[" + allowAttributeTravel.ToString() + "]");
            Interface.ServiceResult result = null;
            
            try
            {
                PackageImportXmlRequest request = new PackageImportXmlRequest();
                // The byte array is handed to ToWS_Binary, which gives the request its form of the
                // XML content.
                request.xmlContent = Convert.ToWS_Binary(xmlContent);
                request.updatePackage = Convert.ToWS_Boolean(updatePackage);
                request.useAnalysis = Convert.ToWS_Boolean(useAnalysis);
                request.allowMainTypeTravel = Convert.ToWS_Boolean(allowMainTypeTravel);
                request.allowAttributeTravel = Convert.ToWS_Boolean(allowAttributeTravel);
                RestRequest r = new RestRequest("/api/PackageImportXml", Method.POST);
                r.AddJsonBody(request);
                PackageImportXmlResponse response =
                    client.ExecuteRequest<PackageImportXmlResponse>(r);
                result = CreateServiceResult(response.serviceResult);
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Service);
                if (result.Success)
                {
                    // With no output values, the response log entry carries only the parameter
                    // type, which marks that the call succeeded.
                    this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Technical);
            }
            
            return result;
        }
        /// <summary>
        /// Asks the service whether package id depends on package dependency and returns the answer
        /// in isDependent.
        /// </summary>
        public Interface.ServiceResult PackageIsDependentOnPackage(string id, string dependency, out bool isDependent)
        {
            this.LogMethodHeader("PackageIsDependentOnPackage");
            this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Request, "id", "[" + id + "]", "dependency", "[" + dependency + "]");
            Interface.ServiceResult result = null;
            // False is also what a failed call leaves here. A false value means "not dependent"
            // only when the returned result reports success.
            isDependent = false;
            
            try
            {
                PackageIsDependentOnPackageRequest request = new PackageIsDependentOnPackageRequest();
                request.id = Convert.ToWS_String(id);
                request.dependency = Convert.ToWS_String(dependency);
                RestRequest r = new RestRequest("/api/PackageIsDependentOnPackage", Method.POST);
                r.AddJsonBody(request);
                PackageIsDependentOnPackageResponse response =
                    client.ExecuteRequest<PackageIsDependentOnPackageResponse>(r);
                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    // The service's value is converted only on success, so isDependent is true
                    // only when the server said so in a successful response.
                    isDependent = Convert.ToInterface_Boolean(response.isDependent);
                }
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Service);
                if (result.Success)
                {
                    this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Response, "isDependent", "[" + isDependent.ToString() + "]");
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Technical);
            }
            
            return result;
        }
        /// <summary>
        /// Has the same argument list and byte-array output as PackagePreviewXml; only the endpoint
        /// and the request and response types differ. The report arrives through ToInterface_Binary
        /// and stays null on failure.
        /// </summary>
        public Interface.ServiceResult PackagePreviewUpdateStep(byte[] xmlContent, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel, out byte[] htmlReport)
        {
            this.LogMethodHeader("PackagePreviewUpdateStep");
            this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Request, "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">", "useAnalysis", "[" + useAnalysis.ToString() + "]", "allowMainTypeTravel", "[" + allowMainTypeTravel.ToString() + "]", "allowAttributeTravel", "[" + allowAttributeTravel.ToString() + "]");
            Interface.ServiceResult result = null;
            htmlReport = null;
            
            try
            {
                PackagePreviewUpdateStepRequest request = new PackagePreviewUpdateStepRequest();
                request.xmlContent = Convert.ToWS_Binary(xmlContent);
                request.useAnalysis = Convert.ToWS_Boolean(useAnalysis);
                request.allowMainTypeTravel = Convert.ToWS_Boolean(allowMainTypeTravel);
                request.allowAttributeTravel = Convert.ToWS_Boolean(allowAttributeTravel);
                RestRequest r = new RestRequest("/api/PackagePreviewUpdateStep", Method.POST);
                r.AddJsonBody(request);
                PackagePreviewUpdateStepResponse response =
                    client.ExecuteRequest<PackagePreviewUpdateStepResponse>(r);
                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    htmlReport = Convert.ToInterface_Binary(response.htmlReport);
                }
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Service);
                if (result.Success)
                {
                    // Only the byte length of the HTML report is logged, for example "<Array,
                    // Length=512>" for a 512-byte report.
                    this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Response, "htmlReport", "<Array, " + (htmlReport == null ? "null" : "Length=" + htmlReport.Length.ToString()) + ">");
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Technical);
            }
            
            return result;
        }
        /// <summary>
        /// Counterpart of PackagePreviewUpdateStep that returns the report as
        /// ModelUpdateReportLineInfo entries instead of a byte array. The inputs and the request
        /// flow are identical.
        /// </summary>
        public Interface.ServiceResult PackagePreviewUpdateStepEx(byte[] xmlContent, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel, out Interface.ModelUpdateReportLineInfo[] report)
        {
            this.LogMethodHeader("PackagePreviewUpdateStepEx");
            this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Request, "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">", "useAnalysis", "[" + useAnalysis.ToString() + "]", "allowMainTypeTravel", "[" + allowMainTypeTravel.ToString() + "]", "allowAttributeTravel", "[" + allowAttributeTravel.ToString() + "]");
            Interface.ServiceResult result = null;
            report = null;
            
            try
            {
                PackagePreviewUpdateStepExRequest request = new PackagePreviewUpdateStepExRequest();
                request.xmlContent = Convert.ToWS_Binary(xmlContent);
                request.useAnalysis = Convert.ToWS_Boolean(useAnalysis);
                request.allowMainTypeTravel = Convert.ToWS_Boolean(allowMainTypeTravel);
                request.allowAttributeTravel = Convert.ToWS_Boolean(allowAttributeTravel);
                RestRequest r = new RestRequest("/api/PackagePreviewUpdateStepEx", Method.POST);
                r.AddJsonBody(request);
                PackagePreviewUpdateStepExResponse response =
                    client.ExecuteRequest<PackagePreviewUpdateStepExResponse>(r);
                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    // The array converter runs only after success. A failed call leaves report
                    // null, so callers can tell the cases apart only through the result.
                    report = Convert.ToInterface_Array_ModelUpdateReportLineInfo(response.report);
                }
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Service);
                if (result.Success)
                {
                    this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Response, "report", "<Array, " + (report == null ? "null" : "Length=" + report.Length.ToString()) + ">");
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Technical);
            }
            
            return result;
        }
        /// <summary>
        /// Takes the same inputs and produces the same byte-array report as
        /// PackagePreviewUpdateStep, but posts to /api/PackagePreviewXml. Unlike PackageImportXml,
        /// there is no updatePackage flag.
        /// </summary>
        public Interface.ServiceResult PackagePreviewXml(byte[] xmlContent, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel, out byte[] htmlReport)
        {
            this.LogMethodHeader("PackagePreviewXml");
            this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Request, "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">", "useAnalysis", "[" + useAnalysis.ToString() + "]", "allowMainTypeTravel", "[" + allowMainTypeTravel.ToString() + "]", "allowAttributeTravel", "[" + allowAttributeTravel.ToString() + "]");
            Interface.ServiceResult result = null;
            htmlReport = null;
            
            try
            {
                PackagePreviewXmlRequest request = new PackagePreviewXmlRequest();
                request.xmlContent = Convert.ToWS_Binary(xmlContent);
                request.useAnalysis = Convert.ToWS_Boolean(useAnalysis);
                request.allowMainTypeTravel = Convert.ToWS_Boolean(allowMainTypeTravel);
                request.allowAttributeTravel = Convert.ToWS_Boolean(allowAttributeTravel);
                RestRequest r = new RestRequest("/api/PackagePreviewXml", Method.POST);
                r.AddJsonBody(request);
                PackagePreviewXmlResponse response =
                    client.ExecuteRequest<PackagePreviewXmlResponse>(r);
                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    htmlReport = Convert.ToInterface_Binary(response.htmlReport);
                }
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Service);
                if (result.Success)
                {
                    this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Response, "htmlReport", "<Array, " + (htmlReport == null ? "null" : "Length=" + htmlReport.Length.ToString()) + ">");
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Technical);
            }
            
            return result;
        }
        /// <summary>
        /// Array form of PackagePreviewXml. report holds ModelUpdateReportLineInfo entries built by
        /// ToInterface_Array_ModelUpdateReportLineInfo and is null unless the call succeeds.
        /// </summary>
        public Interface.ServiceResult PackagePreviewXmlEx(byte[] xmlContent, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel, out Interface.ModelUpdateReportLineInfo[] report)
        {
            this.LogMethodHeader("PackagePreviewXmlEx");
            this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Request, "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">", "useAnalysis", "[" + useAnalysis.ToString() + "]", "allowMainTypeTravel", "[" + allowMainTypeTravel.ToString() + "]", "allowAttributeTravel", "[" + allowAttributeTravel.ToString() + "]");
            Interface.ServiceResult result = null;
            report = null;
            
            try
            {
                PackagePreviewXmlExRequest request = new PackagePreviewXmlExRequest();
                request.xmlContent = Convert.ToWS_Binary(xmlContent);
                request.useAnalysis = Convert.ToWS_Boolean(useAnalysis);
                request.allowMainTypeTravel = Convert.ToWS_Boolean(allowMainTypeTravel);
                request.allowAttributeTravel = Convert.ToWS_Boolean(allowAttributeTravel);
                RestRequest r = new RestRequest("/api/PackagePreviewXmlEx", Method.POST);
                r.AddJsonBody(request);
                PackagePreviewXmlExResponse response =
                    client.ExecuteRequest<PackagePreviewXmlExResponse>(r);
                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    // Converted only on success; the success path below logs its length.
                    report = Convert.ToInterface_Array_ModelUpdateReportLineInfo(response.report);
                }
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Service);
                if (result.Success)
                {
                    this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Response, "report", "<Array, " + (report == null ? "null" : "Length=" + report.Length.ToString()) + ">");
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Technical);
            }
            
            return result;
        }
        /// <summary>
        /// Removes the dependency of package id on toPackageId. Both ids are sent unchanged as
        /// strings, and only the result comes back.
        /// </summary>
        public Interface.ServiceResult PackageRemoveDependency(string id, string toPackageId)
        {
            this.LogMethodHeader("PackageRemoveDependency");
            this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Request, "id", "[" + id + "]", "toPackageId", "[" + toPackageId + "]");
            Interface.ServiceResult result = null;
            
            try
            {
                PackageRemoveDependencyRequest request = new PackageRemoveDependencyRequest();
                request.id = Convert.ToWS_String(id);
                request.toPackageId = Convert.ToWS_String(toPackageId);
                RestRequest r = new RestRequest("/api/PackageRemoveDependency", Method.POST);
                r.AddJsonBody(request);
                PackageRemoveDependencyResponse response =
                    client.ExecuteRequest<PackageRemoveDependencyResponse>(r);
                result = CreateServiceResult(response.serviceResult);
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Service);
                if (result.Success)
                {
                    this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Technical);
            }
            
            return result;
        }
        /// <summary>
        /// Sends a whole PackageInfo through ToWS_PackageInfo and returns only the result.
        /// </summary>
        public Interface.ServiceResult PackageUpdate(Interface.PackageInfo packageInfo)
        {
            this.LogMethodHeader("PackageUpdate");
            // The log shows only whether packageInfo is null: "<PackageInfo>" for an object and
            // "<PackageInfo, null>" for null, with none of its fields.
            this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Request, "packageInfo", "<PackageInfo" + (packageInfo == null ? ", null" : "") + ">");
            Interface.ServiceResult result = null;
            
            try
            {
                PackageUpdateRequest request = new PackageUpdateRequest();
                // The whole PackageInfo is converted inside the try, so an exception in
                // ToWS_PackageInfo becomes a failed result rather than reaching the caller.
                request.packageInfo = Convert.ToWS_PackageInfo(packageInfo);
                RestRequest r = new RestRequest("/api/PackageUpdate", Method.POST);
                r.AddJsonBody(request);
                PackageUpdateResponse response =
                    client.ExecuteRequest<PackageUpdateResponse>(r);
                result = CreateServiceResult(response.serviceResult);
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Service);
                if (result.Success)
                {
                    this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Technical);
            }
            
            return result;
        }
        /// <summary>
        /// Changes a party's password. The noPassword flag travels in the same request as the
        /// password string.
        /// </summary>
        public Interface.ServiceResult PartyChangePwd(string id, string password, bool noPassword)
        {
            this.LogMethodHeader("PartyChangePwd");
            // The password is replaced by a fixed mask in the log, so neither its value nor its
            // length is recorded. The id and noPassword are logged in full.
            this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Request, "id", "[" + id + "]", "password", "<*******>", "noPassword", "[" + noPassword.ToString() + "]");
            Interface.ServiceResult result = null;
            
            try
            {
                PartyChangePwdRequest request = new PartyChangePwdRequest();
                request.id = Convert.ToWS_String(id);
                // The actual password value appears only in the request body built here.
                request.password = Convert.ToWS_String(password);
                request.noPassword = Convert.ToWS_Boolean(noPassword);
                RestRequest r = new RestRequest("/api/PartyChangePwd", Method.POST);
                r.AddJsonBody(request);
                PartyChangePwdResponse response =
                    client.ExecuteRequest<PartyChangePwdResponse>(r);
                result = CreateServiceResult(response.serviceResult);
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Service);
                if (result.Success)
                {
                    this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Technical);
            }
            
            return result;
        }
        /// <summary>
        /// Creates a party from the given fields and returns its new id, which stays null unless
        /// the server reports success.
        /// </summary>
        public Interface.ServiceResult PartyCreate(string name, Interface.PartyType partyType, string description, string password, bool noPassword, string externalId, bool isInactive, out string id)
        {
            this.LogMethodHeader("PartyCreate");
            // The password is masked as in PartyChangePwd. partyType logs through the enum's
            // ToString, which gives the member name, while description and externalId are logged
            // verbatim.
            this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Request, "name", "[" + name + "]", "partyType", "[" + partyType.ToString() + "]", "description", "[" + description + "]", "password", "<*******>", "noPassword", "[" + noPassword.ToString() + "]", "externalId", "[" + externalId + "]", "isInactive", "[" + isInactive.ToString() + "]");
            Interface.ServiceResult result = null;
            id = null;
            
            try
            {
                PartyCreateRequest request = new PartyCreateRequest();
                request.name = Convert.ToWS_String(name);
                // The enum is converted with ToWS_PartyType rather than sent as the interface
                // value.
                request.partyType = Convert.ToWS_PartyType(partyType);
                request.description = Convert.ToWS_String(description);
                request.password = Convert.ToWS_String(password);
                request.noPassword = Convert.ToWS_Boolean(noPassword);
                request.externalId = Convert.ToWS_String(externalId);
                request.isInactive = Convert.ToWS_Boolean(isInactive);
                RestRequest r = new RestRequest("/api/PartyCreate", Method.POST);
                r.AddJsonBody(request);
                PartyCreateResponse response =
                    client.ExecuteRequest<PartyCreateResponse>(r);
                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    id = Convert.ToInterface_String(response.id);
                }
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Service);
                if (result.Success)
                {
                    // The new id is logged in brackets, so an empty or null id shows as "[]".
                    this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Response, "id", "[" + id + "]");
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Technical);
            }
            
            return result;
        }
        /// <summary>
        /// Deletes the party with this id. Only the result comes back, and a failure is reported
        /// through it rather than thrown.
        /// </summary>
        public Interface.ServiceResult PartyDelete(string id)
        {
            this.LogMethodHeader("PartyDelete");
            this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Request, "id", "[" + id + "]");
            Interface.ServiceResult result = null;
            
            try
            {
                PartyDeleteRequest request = new PartyDeleteRequest();
                request.id = Convert.ToWS_String(id);
                RestRequest r = new RestRequest("/api/PartyDelete", Method.POST);
                r.AddJsonBody(request);
                PartyDeleteResponse response =
                    client.ExecuteRequest<PartyDeleteResponse>(r);
                result = CreateServiceResult(response.serviceResult);
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Service);
                if (result.Success)
                {
                    this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Technical);
            }
            
            return result;
        }
        /// <summary>
        /// Looks up one party by id and returns it in partyInfo, which is null unless the call
        /// succeeds.
        /// </summary>
        public Interface.ServiceResult PartyGetInfo(string id, out Interface.PartyInfo partyInfo)
        {
            this.LogMethodHeader("PartyGetInfo");
            this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Request, "id", "[" + id + "]");
            Interface.ServiceResult result = null;
            partyInfo = null;
            
            try
            {
                PartyGetInfoRequest request = new PartyGetInfoRequest();
                request.id = Convert.ToWS_String(id);
                RestRequest r = new RestRequest("/api/PartyGetInfo", Method.POST);
                r.AddJsonBody(request);
                PartyGetInfoResponse response =
                    client.ExecuteRequest<PartyGetInfoResponse>(r);
                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    // On success the party data passes through ToInterface_PartyInfo. The log
                    // below records only whether the converted object is null.
                    partyInfo = Convert.ToInterface_PartyInfo(response.partyInfo);
                }
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Service);
                if (result.Success)
                {
                    this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Response, "partyInfo", "<PartyInfo" + (partyInfo == null ? ", null" : "") + ">");
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Technical);
            }
            
            return result;
        }
        /// <summary>
        /// Works like PartyGetInfo but uses the name as the lookup key and posts to
        /// /api/PartyGetInfoByName. The output goes through the same ToInterface_PartyInfo
        /// conversion.
        /// </summary>
        public Interface.ServiceResult PartyGetInfoByName(string name, out Interface.PartyInfo partyInfo)
        {
            this.LogMethodHeader("PartyGetInfoByName");
            this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Request, "name", "[" + name + "]");
            Interface.ServiceResult result = null;
            partyInfo = null;
            
            try
            {
                PartyGetInfoByNameRequest request = new PartyGetInfoByNameRequest();
                request.name = Convert.ToWS_String(name);
                RestRequest r = new RestRequest("/api/PartyGetInfoByName", Method.POST);
                r.AddJsonBody(request);
                PartyGetInfoByNameResponse response =
                    client.ExecuteRequest<PartyGetInfoByNameResponse>(r);
                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    partyInfo = Convert.ToInterface_PartyInfo(response.partyInfo);
                }
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Service);
                if (result.Success)
                {
                    this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Response, "partyInfo", "<PartyInfo" + (partyInfo == null ? ", null" : "") + ">");
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Technical);
            }
            
            return result;
        }
        /// <summary>
        /// Lists parties for a PartyRole and party id. The result array is null on failure and is
        /// logged by length on success, for example "&lt;Array, Length=5&gt;" for five parties.
        /// </summary>
        public Interface.ServiceResult PartyGetList(Interface.PartyRole queryRole, string partyId, out Interface.PartyInfo[] partyInfo)
        {
            this.LogMethodHeader("PartyGetList");
            // queryRole is logged by its enum member name, and partyId in brackets, so a null
            // partyId shows as "[]".
            this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Request, "queryRole", "[" + queryRole.ToString() + "]", "partyId", "[" + partyId + "]");
            Interface.ServiceResult result = null;
            partyInfo = null;
            
            try
            {
                PartyGetListRequest request = new PartyGetListRequest();
                // The role is converted with ToWS_PartyRole before it is sent.
                request.queryRole = Convert.ToWS_PartyRole(queryRole);
                request.partyId = Convert.ToWS_String(partyId);
                RestRequest r = new RestRequest("/api/PartyGetList", Method.POST);
                r.AddJsonBody(request);
                PartyGetListResponse response =
                    client.ExecuteRequest<PartyGetListResponse>(r);
                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    partyInfo = Convert.ToInterface_Array_PartyInfo(response.partyInfo);
                }
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Service);
                if (result.Success)
                {
                    this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Response, "partyInfo", "<Array, " + (partyInfo == null ? "null" : "Length=" + partyInfo.Length.ToString()) + ">");
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Technical);
            }
            
            return result;
        }
        /// <summary>
        /// Links two parties by sending includingPartyId and includedPartyId in separate fields.
        /// The arguments are passed through unchanged, so swapping them at the call site sends them
        /// reversed.
        /// </summary>
        public Interface.ServiceResult PartyInclude(string includingPartyId, string includedPartyId)
        {
            this.LogMethodHeader("PartyInclude");
            this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Request, "includingPartyId", "[" + includingPartyId + "]", "includedPartyId", "[" + includedPartyId + "]");
            Interface.ServiceResult result = null;
            
            try
            {
                PartyIncludeRequest request = new PartyIncludeRequest();
                request.includingPartyId = Convert.ToWS_String(includingPartyId);
                request.includedPartyId = Convert.ToWS_String(includedPartyId);
                RestRequest r = new RestRequest("/api/PartyInclude", Method.POST);
                r.AddJsonBody(request);
                PartyIncludeResponse response =
                    client.ExecuteRequest<PartyIncludeResponse>(r);
                result = CreateServiceResult(response.serviceResult);
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Service);
                if (result.Success)
                {
                    this.LogMethodParams(StudioServiceRestServiceClient.MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                this.LogServiceResult(result, StudioServiceRestServiceClient.FailedServiceResultType.Technical);
            }
            
            // Returns either the server's result after a completed call or the
            // CreateServiceResultFailed result after an exception.
            return result;
        }
    }
}
