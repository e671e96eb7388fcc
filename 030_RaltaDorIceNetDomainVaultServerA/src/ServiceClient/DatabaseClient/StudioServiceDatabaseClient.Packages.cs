/*
 * Relays package and party maintenance requests from the admin tool's interface types to a studio
 * service in the development domain, converting arguments and results between the two type
 * families. Each method follows the same sequence: log a header and the request arguments, give
 * the out values a default, create a new service, attach this client's
 * RequestInfrastructureProvider handler, convert the inputs, call the service, convert the
 * outputs, then log and return a passed result. Exceptions from creating the service, from
 * conversion or from the call itself are logged, wrapped in a failed result and returned before
 * the response log runs. Callers therefore see failures as result objects rather than thrown
 * exceptions, and on failure the out values keep their defaults.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.DatabaseClient
{
    using System;
    using System.Linq;
    using RaltaDor.IceNet.Sdk.Service;
    using Interface = RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

    public partial class StudioServiceDatabaseClient :
        Interface.IStudioServiceImpl
    {
        #region interface PackageMaintenance

        /// <summary>
        /// Fetches the attribute type list for one package id. On success, attrTypeList holds the
        /// converted array and a passed result is returned. On failure, attrTypeList stays null and
        /// the failed result wraps the exception.
        /// </summary>
        public Interface.ServiceResult PackageGetAttrTypes(
            string id,
            out Interface.AttrTypeInfo[] attrTypeList
            )
        {
            #region Declarations

            // Stays null until one of the two return paths assigns a passed or failed result.
            // Nothing in between reads it.
            Interface.ServiceResult result = null;

            #endregion

            // The header is written before anything else, so the log shows a call was made even
            // when argument logging or the service call fails later.
            LogMethodHeader("PackageGetAttrTypes");
            #region Log
            // The id is bracketed so blank values stay visible. "P1" is logged as [P1], and both
            // null and empty become [], because string.Concat treats null as an empty string.
            LogMethodParams(MethodParametersType.Request,
                            new string[] { "id", string.Concat("[", (id), "]") }
            );
            #endregion

            // An out parameter must be assigned before any return. Setting it here, ahead of the
            // try, is what the catch path relies on to hand back null.
            attrTypeList = null;

            try
            {
                #region Request

                // A new service instance is created for every call instead of being shared.
                // Because creation sits inside the try, a factory failure becomes a failed result
                // rather than an exception.
                var service = ServiceFactory.CreateService<global::RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                // Subscribes this client's handler to the service's RequestInfrastructureProvider
                // event. This must happen before the request is sent so that the service can raise
                // the event during the call.
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                // This Convert is not System.Convert, which has no ToCore_ or ToInterface_
                // methods. It maps interface values to core values here, and core results back to
                // interface values after the call.
                var corePackageId = Convert.ToCore_String(id);

                global::RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo[] coreAttrTypeList;

                // The core array is filled only through this out argument. If the call throws,
                // control leaves before the conversion below.
                service.PackageGetAttrTypes(
                    corePackageId,
                    out coreAttrTypeList
                    );
                // Conversion runs only after the service call has returned. If conversion throws,
                // the assignment never completes and attrTypeList is still null in the catch path.
                attrTypeList = Convert.ToInterface_Array_AttrTypeInfo(coreAttrTypeList);

                #endregion
            }
            catch (Exception ex)
            {
                // The exception is logged under the method's own name so that entries from
                // different operations can be told apart.
                LogException("PackageGetAttrTypes", ex);

                // The failed result is returned immediately, so the response parameter log below
                // runs only on success.
                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            // Reached only when the service call and the output conversion both completed without
            // throwing.
            result = this.CreateServiceResultPassed();
            LogServiceResult(result);
            #region Log
            // Only the array's size is logged, not its contents. Three entries appear as <Array,
            // Length=3>, and a null array as <Array, null>.
            LogMethodParams(MethodParametersType.Response,
                            new string[] {
                                "attrTypeList",
                                string.Concat("<Array, ",
                                    (attrTypeList == null ? "null" : "Length=" + attrTypeList.Length),
                                    ">")
                            }
            );
            #endregion

            return result;
        }

        /// <summary>
        /// Relays the service's PackageGetDependencies for one package id and converts the returned
        /// core PackageInfo array back into interface PackageInfo objects.
        /// </summary>
        public Interface.ServiceResult PackageGetDependencies(
            string id,
            out Interface.PackageInfo[] dependencies
            )
        {
            #region Declarations

            Interface.ServiceResult result = null;

            #endregion

            LogMethodHeader("PackageGetDependencies");
            #region Log
            LogMethodParams(MethodParametersType.Request,
                            new string[] { "id", string.Concat("[", (id), "]") }
            );
            #endregion

            // The default used when any later step throws. Callers must check the result before
            // treating null as meaning no dependencies.
            dependencies = null;

            try
            {
                #region Request

                // A new service per call, with the handler subscribed on that instance only.
                var service = ServiceFactory.CreateService<global::RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                // The id goes through the same string conversion as every other id in this class,
                // so a change to that mapping affects all of them together.
                var corePackageId = Convert.ToCore_String(id);

                global::RaltaDor.IceNet.Domain.Development.Service.PackageInfo[] coreDependencies;

                service.PackageGetDependencies(
                    corePackageId,
                    out coreDependencies
                    );
                // Uses the same array mapping as PackageGetDependentPackages and PackageGetList,
                // so changes to the PackageInfo conversion reach all three.
                dependencies = Convert.ToInterface_Array_PackageInfo(coreDependencies);

                #endregion
            }
            catch (Exception ex)
            {
                // From here the path matches every other method: log the exception, build a failed
                // result, log it and return.
                LogException("PackageGetDependencies", ex);

                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = this.CreateServiceResultPassed();
            LogServiceResult(result);
            #region Log
            // A successful call that yields an empty array logs <Array, Length=0>, which keeps it
            // distinct from a null array.
            LogMethodParams(MethodParametersType.Response,
                            new string[] {
                                "dependencies",
                                string.Concat("<Array, ",
                                    (dependencies == null ? "null" : "Length=" + dependencies.Length),
                                    ">")
                            }
            );
            #endregion

            return result;
        }

        /// <summary>
        /// Has the same shape as PackageGetDependencies and differs only in which service method
        /// supplies the array. Keep the two in step when the PackageInfo mapping changes.
        /// </summary>
        public Interface.ServiceResult PackageGetDependentPackages(
            string id,
            out Interface.PackageInfo[] dependentPackages
            )
        {
            #region Declarations

            Interface.ServiceResult result = null;

            #endregion

            LogMethodHeader("PackageGetDependentPackages");
            #region Log
            LogMethodParams(MethodParametersType.Request,
                            new string[] { "id", string.Concat("[", (id), "]") }
            );
            #endregion

            // Null until conversion succeeds, so a failed call never exposes a partial list.
            dependentPackages = null;

            try
            {
                #region Request

                var service = ServiceFactory.CreateService<global::RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                var corePackageId = Convert.ToCore_String(id);

                global::RaltaDor.IceNet.Domain.Development.Service.PackageInfo[] coreDependentPackages;

                // The service decides which packages count as dependents. This client only
                // forwards the id and relays the answer.
                service.PackageGetDependentPackages(
                    corePackageId,
                    out coreDependentPackages
                    );
                // Converted with the same array mapping as the dependency list, so both lists
                // carry interface PackageInfo objects of the same form.
                dependentPackages = Convert.ToInterface_Array_PackageInfo(coreDependentPackages);

                #endregion
            }
            catch (Exception ex)
            {
                LogException("PackageGetDependentPackages", ex);

                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = this.CreateServiceResultPassed();
            LogServiceResult(result);
            #region Log
            // Only the array length is logged. Package names and ids do not appear in the response
            // entry.
            LogMethodParams(MethodParametersType.Response,
                            new string[] {
                                "dependentPackages",
                                string.Concat("<Array, ",
                                    (dependentPackages == null ? "null" : "Length=" + dependentPackages.Length),
                                    ">")
                            }
            );
            #endregion

            return result;
        }

        /// <summary>
        /// Looks up a single package by id and returns one converted PackageInfo rather than an
        /// array.
        /// </summary>
        public Interface.ServiceResult PackageGetInfo(
            string id,
            out Interface.PackageInfo packageInfo
            )
        {
            #region Declarations

            Interface.ServiceResult result = null;

            #endregion

            LogMethodHeader("PackageGetInfo");
            #region Log
            LogMethodParams(MethodParametersType.Request,
                            new string[] { "id", string.Concat("[", (id), "]") }
            );
            #endregion

            // A single object rather than an array, but defaulted the same way. On failure,
            // packageInfo is null.
            packageInfo = null;

            try
            {
                #region Request

                var service = ServiceFactory.CreateService<global::RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                var corePackageId = Convert.ToCore_String(id);

                global::RaltaDor.IceNet.Domain.Development.Service.PackageInfo corePackageInfo;

                service.PackageGetInfo(
                    corePackageId,
                    out corePackageInfo
                    );
                // Uses the single-object mapping ToInterface_PackageInfo, not the array mapping
                // used by the list methods.
                packageInfo = Convert.ToInterface_PackageInfo(corePackageInfo);

                #endregion
            }
            catch (Exception ex)
            {
                LogException("PackageGetInfo", ex);

                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = this.CreateServiceResultPassed();
            LogServiceResult(result);
            #region Log
            // Only presence is logged, with no field values. A found package logs <PackageInfo>,
            // and a null one logs <PackageInfo, null>.
            LogMethodParams(MethodParametersType.Response,
                            new string[] { "packageInfo", string.Concat("<PackageInfo", (packageInfo == null ? ", null" : ""), ">") }
            );
            #endregion

            return result;
        }

        /// <summary>
        /// Follows the same path as PackageGetInfo, but the lookup key is a package name instead of
        /// an id. The same single-object conversion is applied to the answer.
        /// </summary>
        public Interface.ServiceResult PackageGetInfoByName(
            string name,
            out Interface.PackageInfo packageInfo
            )
        {
            #region Declarations

            Interface.ServiceResult result = null;

            #endregion

            LogMethodHeader("PackageGetInfoByName");
            #region Log
            // The name is bracketed like an id, so an empty or null name is logged as [].
            LogMethodParams(MethodParametersType.Request,
                            new string[] { "name", string.Concat("[", (name), "]") }
            );
            #endregion

            packageInfo = null;

            try
            {
                #region Request

                var service = ServiceFactory.CreateService<global::RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                // The name passes through the same string conversion that ids use elsewhere.
                var coreName = Convert.ToCore_String(name);

                global::RaltaDor.IceNet.Domain.Development.Service.PackageInfo corePackageInfo;

                service.PackageGetInfoByName(
                    coreName,
                    out corePackageInfo
                    );
                // If the service finds nothing, whatever it returns is converted and passed back
                // as is. The result is still passed, because only exceptions produce a failed one.
                packageInfo = Convert.ToInterface_PackageInfo(corePackageInfo);

                #endregion
            }
            catch (Exception ex)
            {
                LogException("PackageGetInfoByName", ex);

                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = this.CreateServiceResultPassed();
            LogServiceResult(result);
            #region Log
            LogMethodParams(MethodParametersType.Response,
                            new string[] { "packageInfo", string.Concat("<PackageInfo", (packageInfo == null ? ", null" : ""), ">") }
            );
            #endregion

            return result;
        }

        /// <summary>
        /// Returns the package list the service supplies for a request that takes no input.
        /// </summary>
        public Interface.ServiceResult PackageGetList(
            out Interface.PackageInfo[] packageList
            )
        {
            #region Declarations

            Interface.ServiceResult result = null;

            #endregion

            LogMethodHeader("PackageGetList");
            #region Log
            // An empty array is still passed, so the request entry exists even when there are no
            // arguments to record.
            LogMethodParams(MethodParametersType.Request,
                            new string[] { }
            );
            #endregion

            // Defaulted before the try so that the catch path can return without assigning it.
            packageList = null;

            try
            {
                #region Request

                var service = ServiceFactory.CreateService<global::RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                global::RaltaDor.IceNet.Domain.Development.Service.PackageInfo[] corePackageList;

                service.PackageGetList(
                    out corePackageList
                    );
                // Uses the same PackageInfo array mapping as the dependency methods above.
                packageList = Convert.ToInterface_Array_PackageInfo(corePackageList);

                #endregion
            }
            catch (Exception ex)
            {
                LogException("PackageGetList", ex);

                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = this.CreateServiceResultPassed();
            LogServiceResult(result);
            #region Log
            LogMethodParams(MethodParametersType.Response,
                            new string[] {
                                "packageList",
                                string.Concat("<Array, ",
                                    (packageList == null ? "null" : "Length=" + packageList.Length),
                                    ">")
                            }
            );
            #endregion

            return result;
        }

        /// <summary>
        /// Fetches the object type list for one package id and converts it with the ObjTypeInfo
        /// array mapping.
        /// </summary>
        public Interface.ServiceResult PackageGetObjTypes(
            string id,
            out Interface.ObjTypeInfo[] objTypeList
            )
        {
            #region Declarations

            Interface.ServiceResult result = null;

            #endregion

            LogMethodHeader("PackageGetObjTypes");
            #region Log
            LogMethodParams(MethodParametersType.Request,
                            new string[] { "id", string.Concat("[", (id), "]") }
            );
            #endregion

            // Null on every failure path, including a failure inside the array conversion.
            objTypeList = null;

            try
            {
                #region Request

                var service = ServiceFactory.CreateService<global::RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                var corePackageId = Convert.ToCore_String(id);

                global::RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo[] coreObjTypeList;

                service.PackageGetObjTypes(
                    corePackageId,
                    out coreObjTypeList
                    );
                // Each type family has its own ToInterface_Array_ mapping. Adding a new list
                // method means adding a matching converter.
                objTypeList = Convert.ToInterface_Array_ObjTypeInfo(coreObjTypeList);

                #endregion
            }
            catch (Exception ex)
            {
                LogException("PackageGetObjTypes", ex);

                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = this.CreateServiceResultPassed();
            LogServiceResult(result);
            #region Log
            // The entry name objTypeList matches the out parameter's name, so log lines can be
            // traced back to this argument.
            LogMethodParams(MethodParametersType.Response,
                            new string[] {
                                "objTypeList",
                                string.Concat("<Array, ",
                                    (objTypeList == null ? "null" : "Length=" + objTypeList.Length),
                                    ">")
                            }
            );
            #endregion

            return result;
        }

        /// <summary>
        /// Fetches the relation type list for one package id. It mirrors PackageGetObjTypes, apart
        /// from the service method and the RelTypeInfo mapping.
        /// </summary>
        public Interface.ServiceResult PackageGetRelTypes(
            string id,
            out Interface.RelTypeInfo[] relTypeList
            )
        {
            #region Declarations

            Interface.ServiceResult result = null;

            #endregion

            LogMethodHeader("PackageGetRelTypes");
            #region Log
            LogMethodParams(MethodParametersType.Request,
                            new string[] { "id", string.Concat("[", (id), "]") }
            );
            #endregion

            // Assigned only after both the service call and the conversion succeed.
            relTypeList = null;

            try
            {
                #region Request

                var service = ServiceFactory.CreateService<global::RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                var corePackageId = Convert.ToCore_String(id);

                global::RaltaDor.IceNet.Domain.Development.Service.RelTypeInfo[] coreRelTypeList;

                service.PackageGetRelTypes(
                    corePackageId,
                    out coreRelTypeList
                    );
                // If this conversion throws, the catch below still returns relTypeList as null.
                relTypeList = Convert.ToInterface_Array_RelTypeInfo(coreRelTypeList);

                #endregion
            }
            catch (Exception ex)
            {
                LogException("PackageGetRelTypes", ex);

                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = this.CreateServiceResultPassed();
            LogServiceResult(result);
            #region Log
            // Logs the size of the relation type array, or null.
            LogMethodParams(MethodParametersType.Response,
                            new string[] {
                                "relTypeList",
                                string.Concat("<Array, ",
                                    (relTypeList == null ? "null" : "Length=" + relTypeList.Length),
                                    ">")
                            }
            );
            #endregion

            return result;
        }

        /// <summary>
        /// Sends raw XML bytes and four flags to the service's import. There is no out value, so
        /// the returned result is the only sign of success or failure.
        /// </summary>
        public Interface.ServiceResult PackageImportXml(
            byte[] xmlContent,
            bool updatePackage,
            bool useAnalysis,
            bool allowMainTypeTravel,
            bool allowAttributeTravel
            )
        {
            #region Declarations

            Interface.ServiceResult result = null;

            #endregion

            LogMethodHeader("PackageImportXml");
            #region Log
            // The XML payload is logged by length only, for example <Array, Length=2048>. The
            // flags are logged as [True] or [False].
            LogMethodParams(MethodParametersType.Request,
                            new string[] { "xmlContent", string.Concat("<Array, ",
                                    (xmlContent == null ? "null" : "Length=" + xmlContent.Length),
                                    ">"), "updatePackage", string.Concat("[", (updatePackage), "]"), "useAnalysis", string.Concat("[", (useAnalysis), "]"), "allowMainTypeTravel", string.Concat("[", (allowMainTypeTravel), "]"), "allowAttributeTravel", string.Concat("[", (allowAttributeTravel), "]") }
            );
            #endregion

            try
            {
                #region Request

                var service = ServiceFactory.CreateService<global::RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                // All five inputs are converted before the call, so a conversion failure aborts
                // the request before the service receives any of it.
                var coreXmlContent = Convert.ToCore_Array_Byte(xmlContent);
                var coreUpdatePackage = Convert.ToCore_Boolean(updatePackage);
                var coreUseAnalysis = Convert.ToCore_Boolean(useAnalysis);
                var coreAllowMainTypeTravel = Convert.ToCore_Boolean(allowMainTypeTravel);
                var coreAllowAttributeTravel = Convert.ToCore_Boolean(allowAttributeTravel);

                // Success here means only that the service returned without throwing. No data
                // comes back to check.
                service.PackageImportXml(
                    coreXmlContent,
                    coreUpdatePackage,
                    coreUseAnalysis,
                    coreAllowMainTypeTravel,
                    coreAllowAttributeTravel
                    );

                #endregion
            }
            catch (Exception ex)
            {
                LogException("PackageImportXml", ex);

                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            // The passed result is built only after the import call has returned.
            result = this.CreateServiceResultPassed();
            LogServiceResult(result);
            #region Log
            // An empty parameter list still produces a response entry, which marks the call's
            // completion in the log.
            LogMethodParams(MethodParametersType.Response,
                            new string[] { }
            );
            #endregion

            return result;
        }

        /// <summary>
        /// Asks the service whether the package id relates to the given dependency id, returning
        /// the answer through isDependent.
        /// </summary>
        public Interface.ServiceResult PackageIsDependentOnPackage(
            string id,
            string dependency,
            out bool isDependent
            )
        {
            #region Declarations

            Interface.ServiceResult result = null;

            #endregion

            LogMethodHeader("PackageIsDependentOnPackage");
            #region Log
            // Both ids are bracketed separately, so a null dependency shows as [] next to the
            // other id.
            LogMethodParams(MethodParametersType.Request,
                            new string[] { "id", string.Concat("[", (id), "]"), "dependency", string.Concat("[", (dependency), "]") }
            );
            #endregion

            // False is also what the caller receives on failure. A false answer can be trusted
            // only when the result is passed.
            isDependent = false;

            try
            {
                #region Request

                var service = ServiceFactory.CreateService<global::RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                // The two ids are converted in the same order the service expects them: the
                // package first, the dependency second.
                var corePackageId = Convert.ToCore_String(id);
                var coreDependency = Convert.ToCore_String(dependency);

                bool coreIsDependent;

                service.PackageIsDependentOnPackage(
                    corePackageId,
                    coreDependency,
                    out coreIsDependent
                    );
                // The boolean goes through the class's own mapping rather than being assigned
                // directly, keeping every value on the same conversion path.
                isDependent = Convert.ToInterface_Boolean(coreIsDependent);

                #endregion
            }
            catch (Exception ex)
            {
                LogException("PackageIsDependentOnPackage", ex);

                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = this.CreateServiceResultPassed();
            LogServiceResult(result);
            #region Log
            // The answer is logged as [True] or [False].
            LogMethodParams(MethodParametersType.Response,
                            new string[] { "isDependent", string.Concat("[", (isDependent), "]") }
            );
            #endregion

            return result;
        }

        /// <summary>
        /// Sends XML bytes and three flags, like PackagePreviewXml, to a different service method,
        /// and returns that method's report bytes through htmlReport.
        /// </summary>
        public Interface.ServiceResult PackagePreviewUpdateStep(
            byte[] xmlContent,
            bool useAnalysis,
            bool allowMainTypeTravel,
            bool allowAttributeTravel,
            out byte[] htmlReport
            )
        {
            #region Declarations

            Interface.ServiceResult result = null;

            #endregion

            LogMethodHeader("PackagePreviewUpdateStep");
            #region Log
            // As in the import, only the length of xmlContent is logged, never its contents.
            LogMethodParams(MethodParametersType.Request,
                            new string[] { "xmlContent", string.Concat("<Array, ",
                                    (xmlContent == null ? "null" : "Length=" + xmlContent.Length),
                                    ">"), "useAnalysis", string.Concat("[", (useAnalysis), "]"), "allowMainTypeTravel", string.Concat("[", (allowMainTypeTravel), "]"), "allowAttributeTravel", string.Concat("[", (allowAttributeTravel), "]") }
            );
            #endregion

            // Null when any step fails. A successful call may still return a null report, which
            // the response log shows as <Array, null>.
            htmlReport = null;

            try
            {
                #region Request

                var service = ServiceFactory.CreateService<global::RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                // Uses the same byte and boolean conversions as PackageImportXml, just without
                // updatePackage.
                var coreXmlContent = Convert.ToCore_Array_Byte(xmlContent);
                var coreUseAnalysis = Convert.ToCore_Boolean(useAnalysis);
                var coreAllowMainTypeTravel = Convert.ToCore_Boolean(allowMainTypeTravel);
                var coreAllowAttributeTravel = Convert.ToCore_Boolean(allowAttributeTravel);

                byte[] coreHtmlReport;

                service.PackagePreviewUpdateStep(
                    coreXmlContent,
                    coreUseAnalysis,
                    coreAllowMainTypeTravel,
                    coreAllowAttributeTravel,
                    out coreHtmlReport
                    );
                // The report bytes come back converted through the byte-array mapping, not as the
                // service's array reference itself.
                htmlReport = Convert.ToInterface_Array_Byte(coreHtmlReport);

                #endregion
            }
            catch (Exception ex)
            {
                LogException("PackagePreviewUpdateStep", ex);

                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = this.CreateServiceResultPassed();
            LogServiceResult(result);
            #region Log
            // Only the report's length is logged, not the report itself.
            LogMethodParams(MethodParametersType.Response,
                            new string[] {
                                "htmlReport",
                                string.Concat("<Array, ",
                                    (htmlReport == null ? "null" : "Length=" + htmlReport.Length),
                                    ">")
                            }
            );
            #endregion

            return result;
        }

        /// <summary>
        /// Takes the same inputs as PackagePreviewUpdateStep and returns a report the same way;
        /// only the service method called differs.
        /// </summary>
        public Interface.ServiceResult PackagePreviewXml(
            byte[] xmlContent,
            bool useAnalysis,
            bool allowMainTypeTravel,
            bool allowAttributeTravel,
            out byte[] htmlReport
            )
        {
            #region Declarations

            Interface.ServiceResult result = null;

            #endregion

            LogMethodHeader("PackagePreviewXml");
            #region Log
            LogMethodParams(MethodParametersType.Request,
                            new string[] { "xmlContent", string.Concat("<Array, ",
                                    (xmlContent == null ? "null" : "Length=" + xmlContent.Length),
                                    ">"), "useAnalysis", string.Concat("[", (useAnalysis), "]"), "allowMainTypeTravel", string.Concat("[", (allowMainTypeTravel), "]"), "allowAttributeTravel", string.Concat("[", (allowAttributeTravel), "]") }
            );
            #endregion

            // Defaulted before the try so the failure path can return without assigning the
            // report.
            htmlReport = null;

            try
            {
                #region Request

                var service = ServiceFactory.CreateService<global::RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                // Four inputs are converted before the call, in the order the service method takes
                // them.
                var coreXmlContent = Convert.ToCore_Array_Byte(xmlContent);
                var coreUseAnalysis = Convert.ToCore_Boolean(useAnalysis);
                var coreAllowMainTypeTravel = Convert.ToCore_Boolean(allowMainTypeTravel);
                var coreAllowAttributeTravel = Convert.ToCore_Boolean(allowAttributeTravel);

                byte[] coreHtmlReport;

                service.PackagePreviewXml(
                    coreXmlContent,
                    coreUseAnalysis,
                    coreAllowMainTypeTravel,
                    coreAllowAttributeTravel,
                    out coreHtmlReport
                    );
                // Uses the same conversion as PackagePreviewUpdateStep, so both report methods
                // hand back bytes of the same interface form.
                htmlReport = Convert.ToInterface_Array_Byte(coreHtmlReport);

                #endregion
            }
            catch (Exception ex)
            {
                LogException("PackagePreviewXml", ex);

                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = this.CreateServiceResultPassed();
            LogServiceResult(result);
            #region Log
            // Logs the report's size, for example <Array, Length=512>.
            LogMethodParams(MethodParametersType.Response,
                            new string[] {
                                "htmlReport",
                                string.Concat("<Array, ",
                                    (htmlReport == null ? "null" : "Length=" + htmlReport.Length),
                                    ">")
                            }
            );
            #endregion

            return result;
        }

        /// <summary>
        /// Forwards a package id and a target package id to the service's dependency removal. There
        /// is no out value, so success is reported only through the result.
        /// </summary>
        public Interface.ServiceResult PackageRemoveDependency(
            string id,
            string toPackageId
            )
        {
            #region Declarations

            Interface.ServiceResult result = null;

            #endregion

            LogMethodHeader("PackageRemoveDependency");
            #region Log
            // Both ids appear in the request entry, which records which link the call targeted.
            LogMethodParams(MethodParametersType.Request,
                            new string[] { "id", string.Concat("[", (id), "]"), "toPackageId", string.Concat("[", (toPackageId), "]") }
            );
            #endregion

            try
            {
                #region Request

                var service = ServiceFactory.CreateService<global::RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                // The order matters: the first converted id is the package and the second is
                // toPackageId, matching the service call below.
                var corePackageId = Convert.ToCore_String(id);
                var coreToPackageId = Convert.ToCore_String(toPackageId);

                service.PackageRemoveDependency(
                    corePackageId,
                    coreToPackageId
                    );

                #endregion
            }
            catch (Exception ex)
            {
                LogException("PackageRemoveDependency", ex);

                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            // A passed result means the service call returned without throwing.
            result = this.CreateServiceResultPassed();
            LogServiceResult(result);
            #region Log
            LogMethodParams(MethodParametersType.Response,
                            new string[] { }
            );
            #endregion

            return result;
        }

        /// <summary>
        /// Sends a whole PackageInfo to the service. It is the only method here that checks an
        /// input before converting it.
        /// </summary>
        public Interface.ServiceResult PackageUpdate(
            Interface.PackageInfo packageInfo
            )
        {
            #region Declarations

            Interface.ServiceResult result = null;

            #endregion

            LogMethodHeader("PackageUpdate");
            #region Log
            // Like the lookups, it logs only whether the object is null, not its fields.
            LogMethodParams(MethodParametersType.Request,
                            new string[] { "packageInfo", string.Concat("<PackageInfo", (packageInfo == null ? ", null" : ""), ">") }
            );
            #endregion

            try
            {
                #region Request

                var service = ServiceFactory.CreateService<global::RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                // The check runs after the service is created but before conversion. Anything it
                // throws is caught below and returned as a failed result, so conversion and the
                // service call are skipped.
                this.CheckRequiredInputParameter("sPackageInfo", packageInfo, false);

                // Maps the interface PackageInfo to the core type. This is the reverse of the
                // ToInterface_PackageInfo mapping used by the lookups.
                var corePackageInfo = Convert.ToCore_PackageInfo(packageInfo);

                service.PackageUpdate(
                    corePackageInfo
                    );

                #endregion
            }
            catch (Exception ex)
            {
                LogException("PackageUpdate", ex);

                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            // Reached only if the check, the conversion and the service call all completed.
            result = this.CreateServiceResultPassed();
            LogServiceResult(result);
            #region Log
            LogMethodParams(MethodParametersType.Response,
                            new string[] { }
            );
            #endregion

            return result;
        }

        #endregion

        #region interface PartyMaintenance

        /// <summary>
        /// Forwards a party id, a password and the noPassword flag to the service's password
        /// change. The outcome is reported only through the result.
        /// </summary>
        public Interface.ServiceResult PartyChangePwd(
            string id,
            string password,
            bool noPassword
            )
        {
            #region Declarations

            Interface.ServiceResult result = null;

            #endregion

            LogMethodHeader("PartyChangePwd");
            #region Log
            // The password is replaced with a fixed <*******>, so the log reveals neither its
            // value nor its length. The id and noPassword are logged as usual.
            LogMethodParams(MethodParametersType.Request,
                            new string[] { "id", string.Concat("[", (id), "]"), "password", string.Concat("<", "*******", ">"), "noPassword", string.Concat("[", (noPassword), "]") }
            );
            #endregion

            try
            {
                #region Request

                var service = ServiceFactory.CreateService<global::RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                // Each input is converted separately, and the password goes through the same
                // string mapping as the id.
                var coreId = Convert.ToCore_String(id);
                var corePassword = Convert.ToCore_String(password);
                var coreNoPassword = Convert.ToCore_Boolean(noPassword);

                // Both the password and the noPassword flag are passed through. How they combine
                // is left to the service.
                service.PartyChangePwd(
                    coreId,
                    corePassword,
                    coreNoPassword
                    );

                #endregion
            }
            catch (Exception ex)
            {
                LogException("PartyChangePwd", ex);

                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            // A passed result means only that the service returned without throwing.
            result = this.CreateServiceResultPassed();
            LogServiceResult(result);
            #region Log
            LogMethodParams(MethodParametersType.Response,
                            new string[] { }
            );
            #endregion

            return result;
        }

        /// <summary>
        /// Creates a party from seven inputs and returns the new party's id, as converted from the
        /// service's answer.
        /// </summary>
        public Interface.ServiceResult PartyCreate(
            string name,
            Interface.PartyType partyType,
            string description,
            string password,
            bool noPassword,
            string externalId,
            bool isInactive,
            out string id
            )
        {
            #region Declarations

            Interface.ServiceResult result = null;

            #endregion

            LogMethodHeader("PartyCreate");
            #region Log
            // The password is masked as in PartyChangePwd. partyType is logged through its enum
            // ToString, so a member value appears under its name in brackets.
            LogMethodParams(MethodParametersType.Request,
                            new string[] { "name", string.Concat("[", (name), "]"), "partyType", string.Concat("[", (partyType), "]"), "description", string.Concat("[", (description), "]"), "password", string.Concat("<", "*******", ">"), "noPassword", string.Concat("[", (noPassword), "]"), "externalId", string.Concat("[", (externalId), "]"), "isInactive", string.Concat("[", (isInactive), "]") }
            );
            #endregion

            // Stays null if creation or conversion fails. A non-null id means the service returned
            // one.
            id = null;

            try
            {
                #region Request

                var service = ServiceFactory.CreateService<global::RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

                var coreName = Convert.ToCore_String(name);
                // The interface and core party types are separate types, so the enum needs its own
                // converter.
                var corePartyType = Convert.ToCore_PartyType(partyType);
                var coreDescription = Convert.ToCore_String(description);
                var corePassword = Convert.ToCore_String(password);
                var coreNoPassword = Convert.ToCore_Boolean(noPassword);
                var coreExternalId = Convert.ToCore_String(externalId);
                var coreIsInactive = Convert.ToCore_Boolean(isInactive);

                // Filled only through the service's out argument.
                string coreID;

                service.PartyCreate(
                    coreName,
                    corePartyType,
                    coreDescription,
                    corePassword,
                    coreNoPassword,
                    coreExternalId,
                    coreIsInactive,
                    out coreID
                    );
                // The new id is converted back through the interface string mapping before being
                // handed to the caller.
                id = Convert.ToInterface_String(coreID);

                #endregion
            }
            catch (Exception ex)
            {
                LogException("PartyCreate", ex);

                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = this.CreateServiceResultPassed();
            LogServiceResult(result);
            #region Log
            // The created id is bracketed, so an empty id returned by the service is logged as [].
            LogMethodParams(MethodParametersType.Response,
                            new string[] { "id", string.Concat("[", (id), "]") }
            );
            #endregion

            return result;
        }

        #endregion

    }
}
