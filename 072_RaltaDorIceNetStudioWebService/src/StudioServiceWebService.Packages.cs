/*
 * Exposes the domain studio service's package operations as SOAP web methods on a ticket-based
 * service. Each method runs the same pipeline: it logs the header and request parameters, presets
 * its out values, authenticates and refreshes the caller's ticket, and creates the domain service
 * through ServiceFactory. It then attaches the authorization and infrastructure provider handlers,
 * converts web inputs to core types, calls the matching domain method and converts any output back
 * to web types. Any exception from these steps is logged and returned as a failed ServiceResult.
 * Otherwise a passed result is returned and the response is logged.
 */
using System;
using System.Web.Services;
using System.Xml.Serialization;
using RaltaDor.IceNet.Web.Service.TicketBased;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Sdk.Service;
using DomainStudioService = RaltaDor.IceNet.Domain.Development.Service.StudioService;

// ReSharper disable once CheckNamespace
namespace RaltaDor.IceNet.Studio.Web.Service
{
    public partial class StudioServiceWebService : TicketBasedWebService
    {
        #region StudioService - PACKAGE

        /// <summary>
        /// Returns every package the domain service lists. There is no filter or paging, so the
        /// whole set is converted and sent in one response.
        /// </summary>
        [WebMethod(Description = "Retrieves the list of all packages.")]
        public ServiceResult PackageGetList(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("PackageList")] out PackageInfo[] packageList,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            // The header is logged first, so the log has an entry even when authentication later
            // fails. There are no inputs besides the ticket, and the ticket is never written to
            // the log.
            LogMethodHeader("PackageGetList");
            LogMethodParams(MethodParametersType.Request);

            // Initialize return values
            ServiceResult result = null;
            // Out parameters are assigned before the try because the catch returns early, and C#
            // requires every out parameter to be definitely assigned on each return path. Echoing
            // the incoming ticket gives the client a usable value when no refreshed one is
            // produced.
            authTicketUpdate = authTicket;
            packageList = null;

            // Implement method
            try
            {
                // Authentication
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // Create instance of service class
                var studioService = ServiceFactory.CreateService<DomainStudioService>();

                // Install Event Handler in order to establish infrastructure on demand
                studioService.RequestAuthorizationProvider += RequestAuthorizationProvider;
                // Both handlers are attached right after the service is created and before any
                // domain call. This way they are already in place when the domain method runs and
                // asks for providers.
                studioService.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Execute
                Domain.Development.Service.PackageInfo[] packageListCore = null;
                // The core array is a domain-layer type. It is kept separate from the web-layer
                // PackageInfo array, and the Convert step below maps one to the other.
                studioService.PackageGetList(out packageListCore);

                // Response
                packageList = Convert.ToWS_Array_PackageInfo(packageListCore);
            }
            catch (Exception exception)
            {
                // This single catch covers authentication, service creation, parameter conversion,
                // the domain call and response conversion alike. An invalid ticket and a domain
                // error therefore both reach the client as a failed ServiceResult, not as an
                // exception leaving the web method.
                LogException("PackageGetList", exception);
                result = CreateServiceResultFailed(exception);
                LogServiceResult(result);
                // The early return skips the response-parameter log. A failed call leaves only the
                // header, request parameters, exception and result in the log.
                return result;
            }

            // Return result
            result = CreateServiceResultPassed();
            // The passed result is created only after the whole try block finishes, so a
            // conversion error in the response step still counts as a failure.
            LogServiceResult(result);
            // Only the array's null state or length is logged, never its contents. For example,
            // three packages log as "<Array, Length=3>", and a null list logs as "<Array, null>".
            LogMethodParams(MethodParametersType.Response, "packageList", "<Array, " + (packageList == null ? "null" : "Length=" + packageList.Length.ToString()) + ">");

            // On success, packageList and authTicketUpdate hold the values assigned inside the
            // try.
            return result;
        }

        /// <summary>
        /// Looks up the object types of the package named by id. The same pipeline is used, with
        /// one string input converted before the call.
        /// </summary>
        [WebMethod(Description = "Retrieves all object types of a specific package.")]
        public ServiceResult PackageGetObjTypes(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("Id")] string id,
            [XmlElement("ObjTypeList")] out ObjTypeInfo[] objTypeList,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            // The id is logged in square brackets so empty or whitespace values stay visible. An
            // empty id logs as "[]".
            LogMethodHeader("PackageGetObjTypes");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            // Initialize return values
            ServiceResult result = null;
            // The list stays null if the call fails, so clients must check the ServiceResult
            // before reading objTypeList.
            authTicketUpdate = authTicket;
            objTypeList = null;

            // Implement method
            try
            {
                // Authentication
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // Create instance of service class
                var studioService = ServiceFactory.CreateService<DomainStudioService>();

                // Install Event Handler in order to establish infrastructure on demand
                studioService.RequestAuthorizationProvider += RequestAuthorizationProvider;
                // The handlers are attached before the id conversion and the domain call, in the
                // same order as every other method here.
                studioService.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Convert parameters
                var idCore = Convert.ToCore_String(id);

                // Execute
                Domain.Development.Service.ObjTypeInfo[] objTypeListCore = null;
                // The converted id is what reaches the domain service. Whether an unknown id
                // yields an empty list or an exception depends on the domain side, and either
                // outcome passes through this wrapper.
                studioService.PackageGetObjTypes(idCore, out objTypeListCore);

                // Response
                objTypeList = Convert.ToWS_Array_ObjTypeInfo(objTypeListCore);
            }
            catch (Exception exception)
            {
                // The method name is passed as a literal, so renaming the method also means
                // updating this string and the header string.
                LogException("PackageGetObjTypes", exception);
                result = CreateServiceResultFailed(exception);
                LogServiceResult(result);
                return result;
            }

            // Return result
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Only the length is logged. For example, five object types log as "<Array,
            // Length=5>".
            LogMethodParams(MethodParametersType.Response, "objTypeList", "<Array, " + (objTypeList == null ? "null" : "Length=" + objTypeList.Length.ToString()) + ">");

            // The ticket update and the type list are returned alongside the passed result.
            return result;
        }

        /// <summary>
        /// This method mirrors PackageGetObjTypes but asks for relationship types. Only the domain
        /// call and the converters differ.
        /// </summary>
        [WebMethod(Description = "Retrieves all relationship types of a specific package.")]
        public ServiceResult PackageGetRelTypes(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("Id")] string id,
            [XmlElement("RelTypeList")] out RelTypeInfo[] relTypeList,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            // The header and the bracketed id are logged before any authentication happens.
            LogMethodHeader("PackageGetRelTypes");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            // Initialize return values
            ServiceResult result = null;
            authTicketUpdate = authTicket;
            // relTypeList is preset to null so the early return in the catch is valid.
            relTypeList = null;

            // Implement method
            try
            {
                // Authentication
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // Create instance of service class
                var studioService = ServiceFactory.CreateService<DomainStudioService>();

                // Install Event Handler in order to establish infrastructure on demand
                studioService.RequestAuthorizationProvider += RequestAuthorizationProvider;
                // As in every method here, both provider handlers are attached before the domain
                // call.
                studioService.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Convert parameters
                var idCore = Convert.ToCore_String(id);

                // Execute
                Domain.Development.Service.RelTypeInfo[] relTypeListCore = null;
                // The domain method fills relTypeListCore through its out parameter. That array is
                // then mapped to web RelTypeInfo items.
                studioService.PackageGetRelTypes(idCore, out relTypeListCore);

                // Response
                relTypeList = Convert.ToWS_Array_RelTypeInfo(relTypeListCore);
            }
            catch (Exception exception)
            {
                // Failures are logged with this method's own name, keeping log entries
                // distinguishable across the near-identical methods.
                LogException("PackageGetRelTypes", exception);
                result = CreateServiceResultFailed(exception);
                LogServiceResult(result);
                return result;
            }

            // Return result
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // This logs the relationship-type count, or "null" if conversion produced no array.
            LogMethodParams(MethodParametersType.Response, "relTypeList", "<Array, " + (relTypeList == null ? "null" : "Length=" + relTypeList.Length.ToString()) + ">");

            // The refreshed ticket travels back with the result.
            return result;
        }

        /// <summary>
        /// Imports a package from raw XML bytes. The updatePackage flag and three analysis and
        /// travel flags are forwarded unchanged to the domain import. Nothing is returned except
        /// the result and the ticket.
        /// </summary>
        [WebMethod]
        public ServiceResult PackageImportXml(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("XmlContent")] byte[] xmlContent,
            [XmlElement("UpdatePackage")] bool updatePackage,
            [XmlElement("UseAnalysis")] bool useAnalysis,
            [XmlElement("AllowMainTypeTravel")] bool allowMainTypeTravel,
            [XmlElement("AllowAttributeTravel")] bool allowAttributeTravel,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            // The header is logged before the large request-parameter line.
            LogMethodHeader("PackageImportXml");
            // The byte content is logged only by length, and each flag by its bool text. For
            // example, a 2048-byte file with only updatePackage set logs "<Array, Length=2048>",
            // "[True]", "[False]", "[False]", "[False]".
            LogMethodParams(MethodParametersType.Request, "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">", "updatePackage", "[" + updatePackage.ToString() + "]", "useAnalysis", "[" + useAnalysis.ToString() + "]", "allowMainTypeTravel", "[" + allowMainTypeTravel.ToString() + "]", "allowAttributeTravel", "[" + allowAttributeTravel.ToString() + "]");

            // Initialize return values
            ServiceResult result = null;
            // There is no data output, so only the ticket needs presetting for the early return.
            authTicketUpdate = authTicket;

            // Implement method
            try
            {
                // Authentication
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // Create instance of service class
                var studioService = ServiceFactory.CreateService<DomainStudioService>();

                // Install Event Handler in order to establish infrastructure on demand
                studioService.RequestAuthorizationProvider += RequestAuthorizationProvider;
                // Both provider handlers are in place before the import call that follows.
                studioService.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Convert parameters
                var xmlContentCore = Convert.ToCore_Array_Byte(xmlContent);
                // Each flag is converted separately, in the same order as the domain method's
                // parameters. Swapping two lines here or in the call would silently exchange
                // options, because all four have the same type.
                var updatePackageCore = Convert.ToCore_Boolean(updatePackage);
                var useAnalysisCore = Convert.ToCore_Boolean(useAnalysis);
                var allowMainTypeTravelCore = Convert.ToCore_Boolean(allowMainTypeTravel);
                var allowAttributeTravelCore = Convert.ToCore_Boolean(allowAttributeTravel);

                // Execute
                studioService.PackageImportXml(xmlContentCore, updatePackageCore, useAnalysisCore, allowMainTypeTravelCore, allowAttributeTravelCore);
            }
            catch (Exception exception)
            {
                // An import that fails partway is reported only through this failed result. No
                // report is returned to the caller.
                LogException("PackageImportXml", exception);
                result = CreateServiceResultFailed(exception);
                LogServiceResult(result);
                return result;
            }

            // Return result
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // This logs the response marker with no name-value pairs, since the method has no data
            // outputs.
            LogMethodParams(MethodParametersType.Response);

            // A passed result here means the domain import returned without throwing.
            return result;
        }

        /// <summary>
        /// Asks the domain service whether package id depends on package dependency. Per the
        /// description this check is recursive, so indirect dependencies count.
        /// </summary>
        [WebMethod(Description = "Retrieves if a specific package recursively depends on another specific package.")]
        public ServiceResult PackageIsDependentOnPackage(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("Id")] string id,
            [XmlElement("Dependency")] string dependency,
            [XmlElement("IsDependent")] out bool isDependent,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("PackageIsDependentOnPackage");
            // Both ids are logged in brackets, in parameter order.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "dependency", "[" + dependency + "]");

            // Initialize return values
            ServiceResult result = null;
            authTicketUpdate = authTicket;
            // isDependent defaults to false. A failed call and a genuine "not dependent" answer
            // therefore look the same unless the client checks the ServiceResult.
            isDependent = false;

            // Implement method
            try
            {
                // Authentication
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // Create instance of service class
                var studioService = ServiceFactory.CreateService<DomainStudioService>();

                // Install Event Handler in order to establish infrastructure on demand
                studioService.RequestAuthorizationProvider += RequestAuthorizationProvider;
                // The handlers are attached before either id is converted.
                studioService.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Convert parameters
                var idCore = Convert.ToCore_String(id);
                // Both ids are converted independently and passed in the same order they arrive,
                // id first and then dependency.
                var dependencyCore = Convert.ToCore_String(dependency);

                // Execute
                bool isDependentCore = false;
                // The core flag starts at false and is overwritten by the domain method's out
                // parameter.
                studioService.PackageIsDependentOnPackage(idCore, dependencyCore, out isDependentCore);

                // Response
                isDependent = Convert.ToWS_Boolean(isDependentCore);
            }
            catch (Exception exception)
            {
                // On failure, isDependent keeps its preset false value.
                LogException("PackageIsDependentOnPackage", exception);
                result = CreateServiceResultFailed(exception);
                LogServiceResult(result);
                return result;
            }

            // Return result
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The answer is logged as "[True]" or "[False]".
            LogMethodParams(MethodParametersType.Response, "isDependent", "[" + isDependent.ToString() + "]");

            // The ticket update and the dependency flag are returned with the passed result.
            return result;
        }

        /// <summary>
        /// Previews an update step for the given XML without the updatePackage flag used by the
        /// import. It returns the domain's HTML report as a byte array.
        /// </summary>
        [WebMethod]
        public ServiceResult PackagePreviewUpdateStep(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("XmlContent")] byte[] xmlContent,
            [XmlElement("UseAnalysis")] bool useAnalysis,
            [XmlElement("AllowMainTypeTravel")] bool allowMainTypeTravel,
            [XmlElement("AllowAttributeTravel")] bool allowAttributeTravel,
            [XmlElement("HtmlReport")] out byte[] htmlReport,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            // The request log for all four preview methods has the same shape: the XML length
            // followed by three bracketed flags.
            LogMethodHeader("PackagePreviewUpdateStep");
            // The XML is logged only by length, and the three flags by value.
            LogMethodParams(MethodParametersType.Request, "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">", "useAnalysis", "[" + useAnalysis.ToString() + "]", "allowMainTypeTravel", "[" + allowMainTypeTravel.ToString() + "]", "allowAttributeTravel", "[" + allowAttributeTravel.ToString() + "]");

            // Initialize return values
            ServiceResult result = null;
            authTicketUpdate = authTicket;
            // htmlReport stays null on failure.
            htmlReport = null;

            // Implement method
            try
            {
                // Authentication
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // Create instance of service class
                var studioService = ServiceFactory.CreateService<DomainStudioService>();

                // Install Event Handler in order to establish infrastructure on demand
                studioService.RequestAuthorizationProvider += RequestAuthorizationProvider;
                // The provider handlers are attached before the preview call.
                studioService.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Convert parameters
                var xmlContentCore = Convert.ToCore_Array_Byte(xmlContent);
                var useAnalysisCore = Convert.ToCore_Boolean(useAnalysis);
                var allowMainTypeTravelCore = Convert.ToCore_Boolean(allowMainTypeTravel);
                // The flags are converted in the same order as the domain call's parameters.
                var allowAttributeTravelCore = Convert.ToCore_Boolean(allowAttributeTravel);

                // Execute
                byte[] htmlReportCore = null;
                // The report is produced as core bytes and copied through the byte-array
                // converter. It is not otherwise parsed or checked here.
                studioService.PackagePreviewUpdateStep(xmlContentCore, useAnalysisCore, allowMainTypeTravelCore, allowAttributeTravelCore, out htmlReportCore);

                // Response
                htmlReport = Convert.ToWS_Array_Byte(htmlReportCore);
            }
            catch (Exception exception)
            {
                // Preview failures are logged under this method's name.
                LogException("PackagePreviewUpdateStep", exception);
                result = CreateServiceResultFailed(exception);
                LogServiceResult(result);
                return result;
            }

            // Return result
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The report is logged only by byte length.
            LogMethodParams(MethodParametersType.Response, "htmlReport", "<Array, " + (htmlReport == null ? "null" : "Length=" + htmlReport.Length.ToString()) + ">");

            // The refreshed ticket and report bytes are returned.
            return result;
        }

        /// <summary>
        /// Takes the same inputs as PackagePreviewUpdateStep, but returns the report as structured
        /// ModelUpdateReportLineInfo lines instead of HTML bytes.
        /// </summary>
        [WebMethod]
        public ServiceResult PackagePreviewUpdateStepEx(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("XmlContent")] byte[] xmlContent,
            [XmlElement("UseAnalysis")] bool useAnalysis,
            [XmlElement("AllowMainTypeTravel")] bool allowMainTypeTravel,
            [XmlElement("AllowAttributeTravel")] bool allowAttributeTravel,
            [XmlElement("Report")] out ModelUpdateReportLineInfo[] report,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            // The header names the Ex variant so its logs stay separate from the HTML variant.
            LogMethodHeader("PackagePreviewUpdateStepEx");
            // The request log matches the HTML variant: XML length plus three flags.
            LogMethodParams(MethodParametersType.Request, "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">", "useAnalysis", "[" + useAnalysis.ToString() + "]", "allowMainTypeTravel", "[" + allowMainTypeTravel.ToString() + "]", "allowAttributeTravel", "[" + allowAttributeTravel.ToString() + "]");

            // Initialize return values
            ServiceResult result = null;
            authTicketUpdate = authTicket;
            // The report line array stays null on failure.
            report = null;

            // Implement method
            try
            {
                // Authentication
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // Create instance of service class
                var studioService = ServiceFactory.CreateService<DomainStudioService>();

                // Install Event Handler in order to establish infrastructure on demand
                studioService.RequestAuthorizationProvider += RequestAuthorizationProvider;
                // The handlers are attached before the domain call, as elsewhere.
                studioService.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Convert parameters
                var xmlContentCore = Convert.ToCore_Array_Byte(xmlContent);
                var useAnalysisCore = Convert.ToCore_Boolean(useAnalysis);
                var allowMainTypeTravelCore = Convert.ToCore_Boolean(allowMainTypeTravel);
                // The three flags are converted in the domain parameter order.
                var allowAttributeTravelCore = Convert.ToCore_Boolean(allowAttributeTravel);

                // Execute
                Domain.Development.Service.ModelUpdateReportLineInfo[] reportCore = null;
                // The domain method fills reportCore with line items. These are mapped to web
                // types in the next step.
                studioService.PackagePreviewUpdateStepEx(xmlContentCore, useAnalysisCore, allowMainTypeTravelCore, allowAttributeTravelCore, out reportCore);

                // Response
                report = Convert.ToWS_Array_ModelUpdateReportLineInfo(reportCore);
            }
            catch (Exception exception)
            {
                // Exceptions become a failed result, and report stays null.
                LogException("PackagePreviewUpdateStepEx", exception);
                result = CreateServiceResultFailed(exception);
                LogServiceResult(result);
                return result;
            }

            // Return result
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Only the number of report lines is logged, for example "<Array, Length=12>".
            LogMethodParams(MethodParametersType.Response, "report", "<Array, " + (report == null ? "null" : "Length=" + report.Length.ToString()) + ">");

            // The lines and the ticket are returned with the passed result.
            return result;
        }

        /// <summary>
        /// Previews an XML package with the same three flags and returns an HTML report as bytes.
        /// It calls the domain's PackagePreviewXml rather than the update-step preview.
        /// </summary>
        [WebMethod]
        public ServiceResult PackagePreviewXml(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("XmlContent")] byte[] xmlContent,
            [XmlElement("UseAnalysis")] bool useAnalysis,
            [XmlElement("AllowMainTypeTravel")] bool allowMainTypeTravel,
            [XmlElement("AllowAttributeTravel")] bool allowAttributeTravel,
            [XmlElement("HtmlReport")] out byte[] htmlReport,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            // The method name is logged as the header.
            LogMethodHeader("PackagePreviewXml");
            // The XML length and flags are logged. No XML content is written to the log.
            LogMethodParams(MethodParametersType.Request, "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">", "useAnalysis", "[" + useAnalysis.ToString() + "]", "allowMainTypeTravel", "[" + allowMainTypeTravel.ToString() + "]", "allowAttributeTravel", "[" + allowAttributeTravel.ToString() + "]");

            // Initialize return values
            ServiceResult result = null;
            authTicketUpdate = authTicket;
            // htmlReport defaults to null for the failure path.
            htmlReport = null;

            // Implement method
            try
            {
                // Authentication
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // Create instance of service class
                var studioService = ServiceFactory.CreateService<DomainStudioService>();

                // Install Event Handler in order to establish infrastructure on demand
                studioService.RequestAuthorizationProvider += RequestAuthorizationProvider;
                // Both provider handlers are attached before the preview call.
                studioService.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Convert parameters
                var xmlContentCore = Convert.ToCore_Array_Byte(xmlContent);
                var useAnalysisCore = Convert.ToCore_Boolean(useAnalysis);
                var allowMainTypeTravelCore = Convert.ToCore_Boolean(allowMainTypeTravel);
                // The flags are converted one by one, keeping the parameter order.
                var allowAttributeTravelCore = Convert.ToCore_Boolean(allowAttributeTravel);

                // Execute
                byte[] htmlReportCore = null;
                // The report bytes come back through the domain out parameter.
                studioService.PackagePreviewXml(xmlContentCore, useAnalysisCore, allowMainTypeTravelCore, allowAttributeTravelCore, out htmlReportCore);

                // Response
                htmlReport = Convert.ToWS_Array_Byte(htmlReportCore);
            }
            catch (Exception exception)
            {
                // Failures are logged under PackagePreviewXml.
                LogException("PackagePreviewXml", exception);
                result = CreateServiceResultFailed(exception);
                LogServiceResult(result);
                return result;
            }

            // Return result
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The report is logged by length only.
            LogMethodParams(MethodParametersType.Response, "htmlReport", "<Array, " + (htmlReport == null ? "null" : "Length=" + htmlReport.Length.ToString()) + ">");

            // The report and the ticket are returned.
            return result;
        }

        /// <summary>
        /// This is the structured-report counterpart of PackagePreviewXml, returning
        /// ModelUpdateReportLineInfo lines instead of HTML bytes.
        /// </summary>
        [WebMethod]
        public ServiceResult PackagePreviewXmlEx(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("XmlContent")] byte[] xmlContent,
            [XmlElement("UseAnalysis")] bool useAnalysis,
            [XmlElement("AllowMainTypeTravel")] bool allowMainTypeTravel,
            [XmlElement("AllowAttributeTravel")] bool allowAttributeTravel,
            [XmlElement("Report")] out ModelUpdateReportLineInfo[] report,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            // The header names the Ex variant.
            LogMethodHeader("PackagePreviewXmlEx");
            // The XML is logged only by length.
            LogMethodParams(MethodParametersType.Request, "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">", "useAnalysis", "[" + useAnalysis.ToString() + "]", "allowMainTypeTravel", "[" + allowMainTypeTravel.ToString() + "]", "allowAttributeTravel", "[" + allowAttributeTravel.ToString() + "]");

            // Initialize return values
            ServiceResult result = null;
            authTicketUpdate = authTicket;
            // report stays null unless the domain call and conversion both succeed.
            report = null;

            // Implement method
            try
            {
                // Authentication
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // Create instance of service class
                var studioService = ServiceFactory.CreateService<DomainStudioService>();

                // Install Event Handler in order to establish infrastructure on demand
                studioService.RequestAuthorizationProvider += RequestAuthorizationProvider;
                // The handlers are attached before execution.
                studioService.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Convert parameters
                var xmlContentCore = Convert.ToCore_Array_Byte(xmlContent);
                var useAnalysisCore = Convert.ToCore_Boolean(useAnalysis);
                var allowMainTypeTravelCore = Convert.ToCore_Boolean(allowMainTypeTravel);
                // The converted flags keep the parameter order of the domain call.
                var allowAttributeTravelCore = Convert.ToCore_Boolean(allowAttributeTravel);

                // Execute
                Domain.Development.Service.ModelUpdateReportLineInfo[] reportCore = null;
                // The domain preview fills reportCore through its out parameter.
                studioService.PackagePreviewXmlEx(xmlContentCore, useAnalysisCore, allowMainTypeTravelCore, allowAttributeTravelCore, out reportCore);

                // Response
                report = Convert.ToWS_Array_ModelUpdateReportLineInfo(reportCore);
            }
            catch (Exception exception)
            {
                // Failures are logged with this variant's name.
                LogException("PackagePreviewXmlEx", exception);
                result = CreateServiceResultFailed(exception);
                LogServiceResult(result);
                return result;
            }

            // Return result
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Only the report line count is logged.
            LogMethodParams(MethodParametersType.Response, "report", "<Array, " + (report == null ? "null" : "Length=" + report.Length.ToString()) + ">");

            // The lines and the ticket are returned.
            return result;
        }

        /// <summary>
        /// Removes the dependency between package id and package toPackageId. Both values are
        /// forwarded as converted strings, and the domain service decides what a missing dependency
        /// means.
        /// </summary>
        [WebMethod(Description = "Removes a package dependency.")]
        public ServiceResult PackageRemoveDependency(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("Id")] string id,
            [XmlElement("ToPackageId")] string toPackageId,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            // The header is logged before parameters and authentication.
            LogMethodHeader("PackageRemoveDependency");
            // Both ids are logged in brackets, in argument order.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "toPackageId", "[" + toPackageId + "]");

            // Initialize return values
            ServiceResult result = null;
            // Only the ticket is an out value here.
            authTicketUpdate = authTicket;

            // Implement method
            try
            {
                // Authentication
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // Create instance of service class
                var studioService = ServiceFactory.CreateService<DomainStudioService>();

                // Install Event Handler in order to establish infrastructure on demand
                studioService.RequestAuthorizationProvider += RequestAuthorizationProvider;
                // The handlers are attached before the removal call.
                studioService.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Convert parameters
                var idCore = Convert.ToCore_String(id);
                // Both ids are converted and passed in the same order, id then toPackageId.
                // Swapping them would target the reverse relationship.
                var toPackageIdCore = Convert.ToCore_String(toPackageId);

                // Execute
                studioService.PackageRemoveDependency(idCore, toPackageIdCore);
            }
            catch (Exception exception)
            {
                // A failed removal is reported only through the ServiceResult.
                LogException("PackageRemoveDependency", exception);
                result = CreateServiceResultFailed(exception);
                LogServiceResult(result);
                return result;
            }

            // Return result
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // There is no data output, so the response log carries no pairs.
            LogMethodParams(MethodParametersType.Response);

            // A passed result means the domain call returned without throwing.
            return result;
        }

        /// <summary>
        /// Sends a whole PackageInfo to the domain update after converting it to the core type.
        /// </summary>
        [WebMethod(Description = "Updates properties of a package.")]
        public ServiceResult PackageUpdate(
            [XmlElement("AuthTicket")] string authTicket,
            [XmlElement("PackageInfo")] PackageInfo packageInfo,
            [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            // The method name is logged as the header.
            LogMethodHeader("PackageUpdate");
            // Only whether packageInfo is null is logged, as "<PackageInfo>" or "<PackageInfo,
            // null>", never its fields.
            LogMethodParams(MethodParametersType.Request, "packageInfo", "<PackageInfo" + (packageInfo == null ? ", null" : "") + ">");

            // Initialize return values
            ServiceResult result = null;
            // Only the ticket needs presetting.
            authTicketUpdate = authTicket;

            // Implement method
            try
            {
                // Authentication
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // Create instance of service class
                var studioService = ServiceFactory.CreateService<DomainStudioService>();

                // Install Event Handler in order to establish infrastructure on demand
                studioService.RequestAuthorizationProvider += RequestAuthorizationProvider;
                // The handlers are attached before conversion and update.
                studioService.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Convert parameters
                var packageInfoCore = Convert.ToCore_PackageInfo(packageInfo);

                // Execute
                studioService.PackageUpdate(packageInfoCore);
            }
            catch (Exception exception)
            {
                // Any error, including one from converting packageInfo, is logged here.
                LogException("PackageUpdate", exception);
                result = CreateServiceResultFailed(exception);
                LogServiceResult(result);
                return result;
            }

            // Return result
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The response log has no data pairs.
            LogMethodParams(MethodParametersType.Response);

            // The method returns the passed result together with the refreshed ticket.
            return result;
        }

        #endregion
    }
}
