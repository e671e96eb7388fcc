/*
 * Bridges the Studio package and party operations between interface types and a core
 * StudioService, and reports each outcome as an Interface.ServiceResult. Every method takes the
 * same path. It logs the request, resets its out values and creates a new core service for the
 * call. It then hooks this class's RequestInfrastructureProvider handler onto that service,
 * converts the arguments to core types, calls the matching core method and converts any outputs
 * back. Any exception inside that block is logged and turned into a failed result that returns at
 * once. A passed result is built and response values are logged only on success.
 */
using System;

using RaltaDor.IceNet.Sdk.Service;

using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using CoreTypes = RaltaDor.IceNet.Domain.Development.Service;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.DatabaseClient
{
    public partial class StudioServiceDatabaseClient : IStudioServiceImpl, IStudioService
    {
        /// <summary>
        /// Gets the list of all Packages
        /// </summary>
        public Interface.ServiceResult PackageGetList(out Interface.PackageInfo[] packageList)
        {
            // Logging happens before the try block, so the request is recorded even when creating
            // the service or calling it fails. This method has no inputs, so only the request kind
            // is passed.
            LogMethodHeader(nameof(PackageGetList));
            LogMethodParams(MethodParametersType.Request);

            Interface.ServiceResult result = null;
            // The out array is set to null before the try because C# requires every out parameter
            // to be assigned before any return, including the early return in the catch. A failed
            // call therefore hands the caller null.
            packageList = null;
            try
            {
                // A new core service is created for each call rather than shared, so the event
                // subscription on the next line belongs only to this request's instance.
                CoreTypes.StudioService service = ServiceFactory.CreateService<CoreTypes.StudioService>();
                // The handler is attached before any core method runs. If the core service raises
                // this event while serving the call, this class's RequestInfrastructureProvider
                // answers it.
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                CoreTypes.PackageInfo[] coreInfo = null;
                // The null start value of coreInfo is overwritten by the out parameter of the core
                // call.
                service.PackageGetList(out coreInfo);

                // Converting back keeps core types out of the public interface. The response
                // logging below still guards against a null packageList, so whatever the converter
                // returns for an empty core result is logged without failing.
                packageList = Convert.ToInterface_Array_PackageInfo(coreInfo);
                
            }
            catch (Exception ex)
            {
                // Exceptions of every type end here, including those thrown by the conversions.
                // Callers of these methods therefore receive a failed ServiceResult instead of an
                // exception. If the conversion on the line above throws, packageList keeps the
                // null set earlier.
                LogException(nameof(PackageGetList), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                // The early return skips the passed result and the response logging, so the log
                // for a failed call has a request line and an exception but no response values.
                return result;
            }

            // This line is reached only when the whole try block completed, so a passed result
            // means both the core call and the conversion back returned normally.
            result = CreateServiceResultPassed();
            LogServiceResult(result);

            // Response values are logged as name and text pairs after the result. Arrays are
            // summarized by length, not content, so a list of three packages logs as "<Array,
            // Length=3>" and a null one as "<Array, null>".
            LogMethodParams(MethodParametersType.Response,
                nameof(packageList), "<Array, " + (packageList == null ? "null" : "Length=" + packageList.Length.ToString()) + ">");

            return result;
        }

        /// <summary>
        /// Gets the type schema for the given package
        /// </summary>
        public Interface.ServiceResult PackageGetObjTypes(string id, out Interface.ObjTypeInfo[] objTypeList)
        {
            LogMethodHeader(nameof(PackageGetObjTypes));
            // The id is logged in brackets, so an id of "P1" logs as "[P1]". A null id logs as
            // "[]" because concatenating a null string adds nothing.
            LogMethodParams(MethodParametersType.Request,
                nameof(id), "[" + id + "]");

            Interface.ServiceResult result = null;
            // Like every out value in this class, objTypeList is reset first so the failure return
            // still leaves it assigned.
            objTypeList = null;
            try
            {
                CoreTypes.StudioService service = ServiceFactory.CreateService<CoreTypes.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // The id goes through the string converter like every other argument, which keeps
                // one conversion point per type between interface and core values.
                string coreId = Convert.ToCore_String( id);

                CoreTypes.ObjTypeInfo[] coreInfo = null;
                // This layer makes no check on the id. Any rejection of it by the core service
                // arrives as an exception and becomes a failed result in the catch below.
                service.PackageGetObjTypes(  coreId,   out coreInfo);

                objTypeList = Convert.ToInterface_Array_ObjTypeInfo( coreInfo);
                
            }
            catch (Exception ex)
            {
                LogException(nameof(PackageGetObjTypes), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);

            // The element count is logged only on the success path; a failed call never reaches
            // this line.
            LogMethodParams(MethodParametersType.Response,
                nameof(objTypeList), "<Array, " + (objTypeList == null ? "null" : "Length=" + objTypeList.Length.ToString()) + ">");

            return result;
        }

        /// <summary>
        /// Gets the relation type schema for the given package
        /// </summary>
        public Interface.ServiceResult PackageGetRelTypes(string id, out Interface.RelTypeInfo[] relTypeList)
        {
            LogMethodHeader(nameof(PackageGetRelTypes));
            LogMethodParams(MethodParametersType.Request,
                nameof(id), "[" + id + "]");

            Interface.ServiceResult result = null;
            relTypeList = null;
            try
            {
                CoreTypes.StudioService service = ServiceFactory.CreateService<CoreTypes.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // This method matches PackageGetObjTypes step for step. It differs only in the
                // core method called and in the element type converted back.
                string coreId = Convert.ToCore_String(id);

                CoreTypes.RelTypeInfo[] coreInfo = null;
                service.PackageGetRelTypes(coreId, out coreInfo);

                relTypeList = Convert.ToInterface_Array_RelTypeInfo(coreInfo);

            }
            catch (Exception ex)
            {
                LogException(nameof(PackageGetRelTypes), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);

            // A package with five relation types logs as "<Array, Length=5>".
            LogMethodParams(MethodParametersType.Response,
                nameof(relTypeList), "<Array, " + (relTypeList == null ? "null" : "Length=" + relTypeList.Length.ToString()) + ">");

            return result;
        }

        /// <summary>
        /// Imports a given model definition
        /// </summary>
        public Interface.ServiceResult PackageImportXml( byte[] xmlContent,  bool updatePackage, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel)
        {
            LogMethodHeader(nameof(PackageImportXml));
            // Only the length of the XML content is logged, never its bytes, so a 2048-byte
            // document logs as "<Array, Length=2048>". Each flag logs as "[True]" or "[False]"
            // through bool.ToString.
            LogMethodParams(MethodParametersType.Request,
                nameof(xmlContent), "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">",
                nameof(updatePackage), "[" + updatePackage.ToString() + "]",
                nameof(useAnalysis), "[" + useAnalysis.ToString() + "]",
                nameof(allowMainTypeTravel), "[" + allowMainTypeTravel.ToString() + "]",
                nameof(allowAttributeTravel), "[" + allowAttributeTravel.ToString() + "]");

            Interface.ServiceResult result = null;
            try
            {
                CoreTypes.StudioService service = ServiceFactory.CreateService<CoreTypes.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Each argument, the plain booleans included, passes through a converter before
                // the core call. A change in how core values are represented therefore needs
                // editing only in the Convert members.
                byte[] coreXmlContent = Convert.ToCore_Array_Byte(xmlContent);
                bool coreUpdatePackage = Convert.ToCore_Boolean( updatePackage);
                bool coreUseAnalysis = Convert.ToCore_Boolean( useAnalysis);
                bool coreAllowMainTypeTravel = Convert.ToCore_Boolean( allowMainTypeTravel);
                bool coreAllowAttributeTravel = Convert.ToCore_Boolean( allowAttributeTravel);

                // The core import gives no output here. Its completing without an exception is the
                // only success signal, and it becomes the passed result below.
                service.PackageImportXml( coreXmlContent, coreUpdatePackage, coreUseAnalysis, coreAllowMainTypeTravel, coreAllowAttributeTravel);

            }
            catch (Exception ex)
            {
                LogException(nameof(PackageImportXml), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);

            // With no outputs, the response log carries only the response kind, so each successful
            // call still pairs a request line with a response line.
            LogMethodParams(MethodParametersType.Response);

            return result;
        }

        /// <summary>
        /// Tests whether a package is depended on another package
        /// </summary>
        public Interface.ServiceResult PackageIsDependentOnPackage(string id, string dependency, out bool isDependent)
        {
            LogMethodHeader(nameof(PackageIsDependentOnPackage));
            // Both package ids are logged in brackets, so a test of "A" against "B" logs "[A]" and
            // "[B]".
            LogMethodParams(MethodParametersType.Request,
                nameof(id), "[" + id + "]",
                nameof(dependency), "[" + dependency + "]");

            Interface.ServiceResult result = null;
            // isDependent starts as false, so a caller that ignores a failed result reads false
            // rather than an unassigned value.
            isDependent = false;
            try
            {
                CoreTypes.StudioService service = ServiceFactory.CreateService<CoreTypes.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string coreId = Convert.ToCore_String(id);
                string coreDependentTo = Convert.ToCore_String(dependency);
                bool coreIsDependent = false;
                // coreIsDependent is read only after this call returns. If the call throws,
                // isDependent keeps the false set above.
                service.PackageIsDependentOnPackage( coreId, coreDependentTo, out coreIsDependent);

                isDependent = Convert.ToInterface_Boolean( coreIsDependent);
                
            }
            catch (Exception ex)
            {
                LogException(nameof(PackageIsDependentOnPackage), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);

            // A boolean response logs as "[True]" or "[False]".
            LogMethodParams(MethodParametersType.Response,
                nameof(isDependent), "[" + isDependent.ToString() + "]");

            return result;
        }

        /// <summary>
        /// Test an import process and deliver the model updates as HTML report.
        /// </summary>
        public Interface.ServiceResult PackagePreviewUpdateStep(byte[] xmlContent, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel, out byte[] htmlReport)
        {
            LogMethodHeader(nameof(PackagePreviewUpdateStep));
            // updatePackage is absent here, unlike PackageImportXml. The remaining three flags and
            // the content are logged the same way as there.
            LogMethodParams(MethodParametersType.Request,
                nameof(xmlContent), "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">",
                nameof(useAnalysis), "[" + useAnalysis.ToString() + "]",
                nameof(allowMainTypeTravel), "[" + allowMainTypeTravel.ToString() + "]",
                nameof(allowAttributeTravel), "[" + allowAttributeTravel.ToString() + "]");

            Interface.ServiceResult result = null;
            // htmlReport is cleared first, so a failed preview returns null rather than an
            // unassigned value.
            htmlReport = null;
            try
            {
                CoreTypes.StudioService service = ServiceFactory.CreateService<CoreTypes.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                byte[] coreXmlContent = Convert.ToCore_Array_Byte( xmlContent);
                bool coreUseAnalysis = Convert.ToCore_Boolean( useAnalysis);
                bool coreAllowMainTypeTravel = Convert.ToCore_Boolean( allowMainTypeTravel);
                bool coreAllowAttributeTravel = Convert.ToCore_Boolean( allowAttributeTravel);
                byte[] coreHtmlReport = null;
                // The report comes back as raw bytes, and the converter below passes it on as a
                // byte array. This layer does no text decoding of the HTML.
                service.PackagePreviewUpdateStep( coreXmlContent, coreUseAnalysis, coreAllowMainTypeTravel, coreAllowAttributeTravel, out coreHtmlReport);

                htmlReport = Convert.ToInterface_Array_Byte( coreHtmlReport);
                
            }
            catch (Exception ex)
            {
                LogException(nameof(PackagePreviewUpdateStep), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);

            // Only the report's byte length is logged, so a 10 KB report appears as "<Array,
            // Length=10240>" and its content never reaches the log.
            LogMethodParams(MethodParametersType.Response,
                nameof(htmlReport), "<Array, " + (htmlReport == null ? "null" : "Length=" + htmlReport.Length.ToString()) + ">");

            return result;
        }

        /// <summary>
        /// Test an import process and deliver the model updates as list of datas.
        /// </summary>
        public Interface.ServiceResult PackagePreviewUpdateStepEx(byte[] xmlContent, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel, out Interface.ModelUpdateReportLineInfo[] report)
        {
            LogMethodHeader(nameof(PackagePreviewUpdateStepEx));
            LogMethodParams(MethodParametersType.Request,
                nameof(xmlContent), "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">",
                nameof(useAnalysis), "[" + useAnalysis.ToString() + "]",
                nameof(allowMainTypeTravel), "[" + allowMainTypeTravel.ToString() + "]",
                nameof(allowAttributeTravel), "[" + allowAttributeTravel.ToString() + "]");

            Interface.ServiceResult result = null;
            // report is cleared first, so a failed call returns null here too.
            report = null;
            try
            {
                CoreTypes.StudioService service = ServiceFactory.CreateService<CoreTypes.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                byte[] coreXmlContent = Convert.ToCore_Array_Byte( xmlContent);
                bool coreUseAnalysis = Convert.ToCore_Boolean( useAnalysis);
                bool coreAllowMainTypeTravel = Convert.ToCore_Boolean( allowMainTypeTravel);
                bool coreAllowAttributeTravel = Convert.ToCore_Boolean( allowAttributeTravel);
                CoreTypes.ModelUpdateReportLineInfo[] coreReport = null;
                // This call takes the same inputs as PackagePreviewUpdateStep but returns
                // structured report lines instead of HTML bytes.
                service.PackagePreviewUpdateStepEx( coreXmlContent, coreUseAnalysis, coreAllowMainTypeTravel, coreAllowAttributeTravel, out coreReport);

                // The whole array is converted in one call. How each line maps between core and
                // interface form is decided by the Convert member.
                report = Convert.ToInterface_Array_ModelUpdateReportLineInfo( coreReport);
                
            }
            catch (Exception ex)
            {
                LogException(nameof(PackagePreviewUpdateStepEx), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);

            // The log shows how many report lines came back, not what they say.
            LogMethodParams(MethodParametersType.Response,
                nameof(report), "<Array, " + (report == null ? "null" : "Length=" + report.Length.ToString()) + ">");

            return result;
        }

        /// <summary>
        /// Test whether a model definition can be imported and deliver the model updates as HTML report.
        /// </summary>
        public Interface.ServiceResult PackagePreviewXml(byte[] xmlContent, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel, out byte[] htmlReport)
        {
            LogMethodHeader(nameof(PackagePreviewXml));
            LogMethodParams(MethodParametersType.Request,
                nameof(xmlContent), "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">",
                nameof(useAnalysis), "[" + useAnalysis.ToString() + "]",
                nameof(allowMainTypeTravel), "[" + allowMainTypeTravel.ToString() + "]",
                nameof(allowAttributeTravel), "[" + allowAttributeTravel.ToString() + "]");

            Interface.ServiceResult result = null;
            htmlReport = null;
            try
            {
                CoreTypes.StudioService service = ServiceFactory.CreateService<CoreTypes.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                byte[] coreXmlContent = Convert.ToCore_Array_Byte( xmlContent);
                bool coreUseAnalysis = Convert.ToCore_Boolean( useAnalysis);
                bool coreAllowMainTypeTravel = Convert.ToCore_Boolean( allowMainTypeTravel);
                bool coreAllowAttributeTravel = Convert.ToCore_Boolean( allowAttributeTravel);
                byte[] coreHtmlReport = null;
                // This call differs from PackagePreviewUpdateStep only in the core method it
                // invokes. The content, the three flags and the HTML byte output are handled the
                // same way.
                service.PackagePreviewXml( coreXmlContent, coreUseAnalysis, coreAllowMainTypeTravel, coreAllowAttributeTravel, out coreHtmlReport);

                htmlReport = Convert.ToInterface_Array_Byte( coreHtmlReport);
                
            }
            catch (Exception ex)
            {
                LogException(nameof(PackagePreviewXml), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);

            // On success the report size is logged in the same "<Array, Length=n>" form as the
            // other byte outputs.
            LogMethodParams(MethodParametersType.Response,
                nameof(htmlReport), "<Array, " + (htmlReport == null ? "null" : "Length=" + htmlReport.Length.ToString()) + ">");

            return result;
        }

        /// <summary>
        /// Test whether a model definition can be imported and deliver the model updates as list of datas.
        /// </summary>
        public Interface.ServiceResult PackagePreviewXmlEx(byte[] xmlContent, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel, out Interface.ModelUpdateReportLineInfo[] report)
        {
            LogMethodHeader(nameof(PackagePreviewXmlEx));
            LogMethodParams(MethodParametersType.Request,
                nameof(xmlContent), "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">",
                nameof(useAnalysis), "[" + useAnalysis.ToString() + "]",
                nameof(allowMainTypeTravel), "[" + allowMainTypeTravel.ToString() + "]",
                nameof(allowAttributeTravel), "[" + allowAttributeTravel.ToString() + "]");

            Interface.ServiceResult result = null;
            report = null;
            try
            {
                CoreTypes.StudioService service = ServiceFactory.CreateService<CoreTypes.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                byte[] coreXmlContent = Convert.ToCore_Array_Byte( xmlContent);
                bool coreUseAnalysis = Convert.ToCore_Boolean( useAnalysis);
                bool coreAllowMainTypeTravel = Convert.ToCore_Boolean( allowMainTypeTravel);
                bool coreAllowAttributeTravel = Convert.ToCore_Boolean( allowAttributeTravel);
                CoreTypes.ModelUpdateReportLineInfo[] coreReport = null;
                // This call is the list form of PackagePreviewXml and mirrors
                // PackagePreviewUpdateStepEx except for the core method called.
                service.PackagePreviewXmlEx( coreXmlContent, coreUseAnalysis, coreAllowMainTypeTravel, coreAllowAttributeTravel, out coreReport);

                report = Convert.ToInterface_Array_ModelUpdateReportLineInfo( coreReport);
                
            }
            catch (Exception ex)
            {
                LogException(nameof(PackagePreviewXmlEx), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);

            // A null or empty report is still logged without failing because of the null guard.
            LogMethodParams(MethodParametersType.Response,
                nameof(report), "<Array, " + (report == null ? "null" : "Length=" + report.Length.ToString()) + ">");

            return result;
        }

        /// <summary>
        /// Removes a package dependency
        /// </summary>
        public Interface.ServiceResult PackageRemoveDependency(string id, string toPackageId)
        {
            LogMethodHeader(nameof(PackageRemoveDependency));
            // Both ids are logged in brackets in the order they are passed.
            LogMethodParams(MethodParametersType.Request,
                nameof(id), "[" + id + "]",
                nameof(toPackageId), "[" + toPackageId + "]");

            Interface.ServiceResult result = null;
            try
            {
                CoreTypes.StudioService service = ServiceFactory.CreateService<CoreTypes.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string coreId = Convert.ToCore_String(id);
                // Both ids are converted separately, and no check is made here that they differ or
                // exist.
                string coreToId = Convert.ToCore_String(toPackageId);

                // The core method returns nothing, so completing without an exception is the only
                // sign that the dependency was removed.
                service.PackageRemoveDependency( coreId, coreToId);

            }
            catch (Exception ex)
            {
                LogException(nameof(PackageRemoveDependency), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);

            // There are no response values, so only the response kind is logged.
            LogMethodParams(MethodParametersType.Response);

            return result;
        }

        /// <summary>
        /// Updates the given package information
        /// </summary>
        public Interface.ServiceResult PackageUpdate(Interface.PackageInfo packageInfo)
        {
            LogMethodHeader(nameof(PackageUpdate));
            // None of packageInfo's fields are written to the log. A null value logs as
            // "<PackageInfo, null>" and any other value logs as "<PackageInfo>".
            LogMethodParams(MethodParametersType.Request,
                nameof(packageInfo), "<PackageInfo" + (packageInfo == null ? ", null" : "") + ">");

            Interface.ServiceResult result = null;
            try
            {
                CoreTypes.StudioService service = ServiceFactory.CreateService<CoreTypes.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // The required-input check runs inside the try after the service is created, so
                // any exception it raises is caught and returned as a failed result. The name
                // passed to it is the literal "sPackageInfo".
                CheckRequiredInputParameter("sPackageInfo", packageInfo, false);

                // Conversion comes after the check, so it runs only if the check returned
                // normally.
                CoreTypes.PackageInfo corePackageInfo = Convert.ToCore_PackageInfo(packageInfo);

                // Success means only that the core update did not throw; nothing is read back.
                service.PackageUpdate( corePackageInfo);

            }
            catch (Exception ex)
            {
                LogException(nameof(PackageUpdate), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);

            LogMethodParams(MethodParametersType.Response);

            return result;
        }

        /// <summary>
        /// Changes the password of the given party (user/institution).
        /// </summary>
        public Interface.ServiceResult PartyChangePwd(string id, string password, bool noPassword)
        {
            LogMethodHeader(nameof(PartyChangePwd));
            // The password is replaced by the fixed mask "<*******>" whatever its value, length or
            // nullness, so none of these reaches the log. The id and the noPassword flag are
            // logged in full.
            LogMethodParams(MethodParametersType.Request,
                nameof(id), "[" + id + "]",
                nameof(password), "<*******>",
                nameof(noPassword), "[" + noPassword.ToString() + "]");

            Interface.ServiceResult result = null;
            try
            {
                CoreTypes.StudioService service = ServiceFactory.CreateService<CoreTypes.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string coreId = Convert.ToCore_String(id);
                string corePassword = Convert.ToCore_String(password);
                // The password and the noPassword flag are forwarded together without being
                // reconciled here. How a password combined with noPassword set to true is treated
                // is left to the core service.
                bool coreNoPassword = Convert.ToCore_Boolean(noPassword);

                // The core call gives no output, so the passed result reports only that it did not
                // throw.
                service.PartyChangePwd( coreId, corePassword, coreNoPassword);

            }
            catch (Exception ex)
            {
                LogException(nameof(PartyChangePwd), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);

            LogMethodParams(MethodParametersType.Response);

            return result;
        }

        /// <summary>
        /// Creates a new party.
        /// </summary>
        public Interface.ServiceResult PartyCreate(string name, Interface.PartyType partyType, string description, string password, bool noPassword, string externalId, bool isInactive, out string id)
        {
            LogMethodHeader(nameof(PartyCreate));
            // Every argument except the password is logged. The password gets the same fixed mask
            // as in PartyChangePwd, and partyType is logged through its ToString.
            LogMethodParams(MethodParametersType.Request,
                nameof(name), "[" + name + "]",
                nameof(partyType), "[" + partyType.ToString() + "]",
                nameof(description), "[" + description + "]",
                nameof(password), "<*******>",
                nameof(noPassword), "[" + noPassword.ToString() + "]",
                nameof(externalId), "[" + externalId + "]",
                nameof(isInactive), "[" + isInactive.ToString() + "]");

            Interface.ServiceResult result = null;
            // id stays null unless the core call and the conversion back both succeed.
            id = null;
            try
            {
                CoreTypes.StudioService service = ServiceFactory.CreateService<CoreTypes.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string coreName = Convert.ToCore_String(name);
                // partyType is the only argument with its own converter, which maps
                // Interface.PartyType to CoreTypes.PartyType.
                CoreTypes.PartyType corePartyType = Convert.ToCore_PartyType(partyType);
                string coreDescription = Convert.ToCore_String(description);
                string corePassword = Convert.ToCore_String(password);
                bool coreNoPassword = Convert.ToCore_Boolean(noPassword);
                string coreExternalId = Convert.ToCore_String(externalId);
                bool coreIsInactive = Convert.ToCore_Boolean(isInactive);

                string coreId = null;
                // The new party's id comes from the core service through coreId. This layer
                // neither generates nor checks it.
                service.PartyCreate( coreName, corePartyType, coreDescription, corePassword, coreNoPassword, coreExternalId, coreIsInactive, out coreId);

                id = Convert.ToInterface_String(coreId);
                
            }
            catch (Exception ex)
            {
                LogException(nameof(PartyCreate), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);

            // The new id is logged on success, so an id of "42" logs as "[42]" and a null one as
            // "[]".
            LogMethodParams(MethodParametersType.Response,
                nameof(id), "[" + id + "]");

            return result;
        }

        /// <summary>
        /// Removes a given party.
        /// </summary>
        public Interface.ServiceResult PartyDelete(string id)
        {
            LogMethodHeader(nameof(PartyDelete));
            LogMethodParams(MethodParametersType.Request,
                nameof(id), "[" + id + "]");

            Interface.ServiceResult result = null;
            try
            {
                CoreTypes.StudioService service = ServiceFactory.CreateService<CoreTypes.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // The id is passed to the core delete unchecked.
                string coreId = Convert.ToCore_String(id);

                // As with the other void core calls, completing without an exception is the only
                // success signal.
                service.PartyDelete( coreId);

            }
            catch (Exception ex)
            {
                LogException(nameof(PartyDelete), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);

            LogMethodParams(MethodParametersType.Response);

            return result;
        }

        /// <summary>
        /// Gets the party with the given id.
        /// </summary>
        public Interface.ServiceResult PartyGetInfo(string id, out Interface.PartyInfo partyInfo)
        {
            LogMethodHeader(nameof(PartyGetInfo));
            LogMethodParams(MethodParametersType.Request,
                nameof(id), "[" + id + "]");

            Interface.ServiceResult result = null;
            // partyInfo is reset first, so a failed lookup returns null.
            partyInfo = null;
            try
            {
                CoreTypes.StudioService service = ServiceFactory.CreateService<CoreTypes.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string coreId = Convert.ToCore_String(id);

                // coreInfo starts at the default of CoreTypes.PartyInfo, and the out call then
                // overwrites it.
                CoreTypes.PartyInfo coreInfo = default(CoreTypes.PartyInfo);
                service.PartyGetInfo( coreId, out coreInfo);

                // The core record is converted into the interface PartyInfo before it leaves this
                // layer.
                partyInfo = Convert.ToInterface_PartyInfo( coreInfo);
                
            }
            catch (Exception ex)
            {
                LogException(nameof(PartyGetInfo), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);

            // Only whether a party came back is logged, as "<PartyInfo>" or "<PartyInfo, null>".
            // Its fields are not logged.
            LogMethodParams(MethodParametersType.Response,
                nameof(partyInfo), "<PartyInfo" + (partyInfo == null ? ", null" : "") + ">");

            return result;
        }

        /// <summary>
        /// Gets the party with the given name.
        /// </summary>
        public Interface.ServiceResult PartyGetInfoByName(string name, out Interface.PartyInfo partyInfo)
        {
            LogMethodHeader(nameof(PartyGetInfoByName));
            LogMethodParams(MethodParametersType.Request,
                nameof(name), "[" + name + "]");

            Interface.ServiceResult result = null;
            partyInfo = null;
            try
            {
                CoreTypes.StudioService service = ServiceFactory.CreateService<CoreTypes.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // This method matches PartyGetInfo except that the lookup key is a name rather
                // than an id.
                string coreName = Convert.ToCore_String(name);

                CoreTypes.PartyInfo coreInfo = default(CoreTypes.PartyInfo);
                // The name is passed to the core service as converted, with no trimming or case
                // handling in this layer.
                service.PartyGetInfoByName( coreName, out coreInfo);

                partyInfo = Convert.ToInterface_PartyInfo( coreInfo);

            }
            catch (Exception ex)
            {
                LogException(nameof(PartyGetInfoByName), ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);

            // The logged form matches PartyGetInfo, so results from both lookups read the same in
            // the log.
            LogMethodParams(MethodParametersType.Response,
                nameof(partyInfo), "<PartyInfo" + (partyInfo == null ? ", null" : "") + ">");

            return result;
        }
    }
}
