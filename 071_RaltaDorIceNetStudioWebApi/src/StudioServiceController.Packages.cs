/*
 * Exposes package operations, plus one update of an object type's attribute definition, as POST
 * endpoints that forward each request to a StudioService. Every action takes the same path. It
 * logs the header and request fields, pre-sets any output fields to null, and then runs one try
 * block. That block rejects a null request, authenticates and updates the ticket, creates the
 * service, registers providers on it, converts request fields to core values, calls the matching
 * service method and converts any out values to wire form. An exception raised in that block
 * becomes a failed ServiceResult rather than propagating, and result logging runs afterwards in
 * both cases.
 */
using System;
using System.Web.Http;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Web.Rest;

namespace RaltaDor.IceNet.Studio.Web.Api
{
    public partial class StudioServiceController : IceNetApiController
    {
		
        /// <summary>
        /// Updates one attribute definition of an object type and returns only a ServiceResult,
        /// with no data fields. The attribute is addressed by the pair id and attrDefId, and the
        /// other four request fields carry the new name, display name, description and storage
        /// type.
        /// </summary>
        [HttpPost]
        [Route("api/objTypeUpdateAttrDef")]
        public ObjTypeUpdateAttrDefResponse objTypeUpdateAttrDef([FromBody] ObjTypeUpdateAttrDefRequest content)
        {
            // Logging the header first means even a request with no body leaves a trace before
            // anything else happens.
            LogMethodHeader("ObjTypeUpdateAttrDef");

            if (content != null)
            {
                // Each field is wrapped in square brackets so that empty strings and leading or
                // trailing spaces stay visible in the log. The storage type is logged through
                // ToString, which prints the enum member name.
                LogMethodParams(MethodParametersType.Request, "id", $"[{content.id}]", "attrDefId", $"[{content.attrDefId}]", "attrDefName", $"[{content.attrDefName}]", "attrDefDisplayName", $"[{content.attrDefDisplayName}]", "attrDefDescription", $"[{content.attrDefDescription}]", "attrDefStorageType", $"[{content.attrDefStorageType.ToString()}]");
            }
            else
            {
                // This only logs the problem, and execution continues. The request is actually
                // rejected by the null check inside the try block, so that it is reported through
                // the normal failed-result path.
                LogMessage($"ERROR: Request parameters for method [ObjTypeUpdateAttrDef] could not be retrieved.");
            }

            // Stays null until the try block or the catch assigns it, and exactly one of them does
            // on every path before it is logged and attached.
            ServiceResult serviceResult = null;
            // Created before the try block so that a response object exists to return even when
            // the call fails.
            ObjTypeUpdateAttrDefResponse response = new ObjTypeUpdateAttrDefResponse();

            try
            {
				// The request is checked again here, inside the try, so that the thrown
				// IceNetServiceException is caught below. The caller then gets a failed result
				// carrying CommonParameterValueIsNull and the method name, not an unhandled error.
				if (content == null)
                {
                    throw new IceNetServiceException($"Request parameters for method [ObjTypeUpdateAttrDef] could not be retrieved.", 
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjTypeUpdateAttrDef" });
                }
					
                // Runs before the service is created. If it throws, no service is built or called,
                // and the failure is returned like any other exception.
                AuthenticateUserAndUpdateTicket();

				// A new service instance is created for each request, and providers must be
				// registered on it before any of its methods are called.
				var studioService = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(studioService);
					
                // Each wire field is converted separately before the service call. If a conversion
                // throws, the service is never invoked and the result is failed.
                var idCore = Convert_ToCore_String(content.id);
                var attrDefIdCore = Convert_ToCore_String(content.attrDefId);
                var attrDefNameCore = Convert_ToCore_String(content.attrDefName);
                var attrDefDisplayNameCore = Convert_ToCore_String(content.attrDefDisplayName);
                var attrDefDescriptionCore = Convert_ToCore_String(content.attrDefDescription);
                // The storage type has its own converter because it is an enum-typed field, not a
                // string.
                var attrDefStorageTypeCore = Convert_ToCore_AttrStorageType(content.attrDefStorageType);
					
				// The service performs the update and reports failure only by throwing, since no
				// return or out value is read here.
				studioService.ObjTypeUpdateAttrDef(idCore, attrDefIdCore, attrDefNameCore, attrDefDisplayNameCore, attrDefDescriptionCore, attrDefStorageTypeCore);
					
                // Reached only if every step above completed without throwing.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception e)
            {
                // The method name is passed explicitly, matching the name used in the header and
                // error messages, so that log lines for one call can be correlated.
                LogException("ObjTypeUpdateAttrDef", e);
                // The exception is turned into the failed result that the client receives. Nothing
                // is rethrown, so the HTTP action itself completes normally.
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
            }

            // Runs on both the success and the failure path, because it sits outside the try
            // block.
            LogServiceResult(serviceResult);
            // No response fields are listed because this action returns nothing but the result.
            LogMethodParams(MethodParametersType.Response);

            // The result is attached last, after logging, so the response always carries either
            // the passed or the failed result computed above.
            response.serviceResult = serviceResult;
            return response;
        }

		
        /// <summary>
        /// Records that the package id depends on the package toPackageId. Both ids are passed to
        /// the service as strings and nothing is returned except the ServiceResult.
        /// </summary>
        [HttpPost]
        [Route("api/packageAddDependency")]
        public PackageAddDependencyResponse packageAddDependency([FromBody] PackageAddDependencyRequest content)
        {
            LogMethodHeader("PackageAddDependency");

            if (content != null)
            {
                // Both ids are logged in brackets, so an empty or missing id shows up as [] in the
                // log.
                LogMethodParams(MethodParametersType.Request, "id", $"[{content.id}]", "toPackageId", $"[{content.toPackageId}]");
            }
            else
            {
                LogMessage($"ERROR: Request parameters for method [PackageAddDependency] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            PackageAddDependencyResponse response = new PackageAddDependencyResponse();

            try
            {
				if (content == null)
                {
                    // As in every action here, throwing inside the try turns a missing body into a
                    // failed result with CommonParameterValueIsNull instead of an unhandled
                    // exception.
                    throw new IceNetServiceException($"Request parameters for method [PackageAddDependency] could not be retrieved.", 
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "PackageAddDependency" });
                }
					
                AuthenticateUserAndUpdateTicket();

				var studioService = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(studioService);
					
                var idCore = Convert_ToCore_String(content.id);
                var toPackageIdCore = Convert_ToCore_String(content.toPackageId);
					
				// Argument order matters: the first id is the package that gains the dependency,
				// and the second is the package it points to, following the parameter names.
				studioService.PackageAddDependency(idCore, toPackageIdCore);
					
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception e)
            {
                LogException("PackageAddDependency", e);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
            }

            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);

            response.serviceResult = serviceResult;
            return response;
        }

		
        /// <summary>
        /// Creates a package from name, display name, description and version, and returns the new
        /// package id. This is the only action in this group that validates its inputs explicitly
        /// before calling the service.
        /// </summary>
        [HttpPost]
        [Route("api/packageCreate")]
        public PackageCreateResponse packageCreate([FromBody] PackageCreateRequest content)
        {
            LogMethodHeader("PackageCreate");

            if (content != null)
            {
                // All four inputs are logged before validation, so a request rejected by the
                // checks below still has its values in the log.
                LogMethodParams(MethodParametersType.Request, "name", $"[{content.name}]", "displayName", $"[{content.displayName}]", "description", $"[{content.description}]", "version", $"[{content.version}]");
            }
            else
            {
                LogMessage($"ERROR: Request parameters for method [PackageCreate] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            PackageCreateResponse response = new PackageCreateResponse();

            // Pre-set so that on any failure the response carries a null id and the response log
            // prints id as [].
            response.id = null;

            try
            {
				if (content == null)
                {
                    throw new IceNetServiceException($"Request parameters for method [PackageCreate] could not be retrieved.", 
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "PackageCreate" });
                }
					
                AuthenticateUserAndUpdateTicket();

				var studioService = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(studioService);
					

				// The required-parameter checks run after authentication and service setup but
				// before any conversion, so an invalid request never reaches PackageCreate. A
				// failing check throws into the catch below.
				CheckRequiredInputParameter("packageName", content.name, false);
				CheckRequiredInputParameter("packageDisplayName", content.displayName, false);
				// Only the description check passes true as the third argument, while name,
				// display name and version pass false. The meaning of the flag lies in
				// CheckRequiredInputParameter.
				CheckRequiredInputParameter("packageDescr", content.description, true);
				CheckRequiredInputParameter("packageVersion", content.version, false);

                var nameCore = Convert_ToCore_String(content.name);
                var displayNameCore = Convert_ToCore_String(content.displayName);
                var descriptionCore = Convert_ToCore_String(content.description);
                var versionCore = Convert_ToCore_String(content.version);
					
                // Declared here to receive the service's out parameter.
                string idCore = null;
				// The new id is handed back through the out parameter, not as a return value.
				studioService.PackageCreate(nameCore, displayNameCore, descriptionCore, versionCore, out idCore);
				// The returned id is checked before it is copied into the response. If the check
				// throws, response.id stays null and the result is failed, even though the service
				// call itself returned.
				CheckRequiredOutputParameter("packageId", idCore, false);

                // The core id is converted back to wire form only after it has passed the output
                // check.
                response.id = Convert_ToWS_String(idCore);
					
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception e)
            {
                LogException("PackageCreate", e);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
            }

            LogServiceResult(serviceResult);
            // Unlike the void actions, the response log includes the id. On failure it prints []
            // because the id was left null.
            LogMethodParams(MethodParametersType.Response, "id", $"[{response.id}]");

            response.serviceResult = serviceResult;
            return response;
        }

		
        /// <summary>
        /// Destroys the package with the given id. Success or failure is reported only through the
        /// ServiceResult.
        /// </summary>
        [HttpPost]
        [Route("api/packageDestroy")]
        public PackageDestroyResponse packageDestroy([FromBody] PackageDestroyRequest content)
        {
            LogMethodHeader("PackageDestroy");

            if (content != null)
            {
                LogMethodParams(MethodParametersType.Request, "id", $"[{content.id}]");
            }
            else
            {
                LogMessage($"ERROR: Request parameters for method [PackageDestroy] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            PackageDestroyResponse response = new PackageDestroyResponse();

            try
            {
				if (content == null)
                {
                    throw new IceNetServiceException($"Request parameters for method [PackageDestroy] could not be retrieved.", 
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "PackageDestroy" });
                }
					
                AuthenticateUserAndUpdateTicket();

				var studioService = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(studioService);
					
                var idCore = Convert_ToCore_String(content.id);
					
				// The outcome is not read back. A missing or undeletable package would surface
				// only as an exception turned into a failed result.
				studioService.PackageDestroy(idCore);
					
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception e)
            {
                LogException("PackageDestroy", e);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
            }

            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);

            response.serviceResult = serviceResult;
            return response;
        }

		
        /// <summary>
        /// Exports a package as XML and returns the content as a byte array, not a string.
        /// </summary>
        [HttpPost]
        [Route("api/packageExportXml")]
        public PackageExportXmlResponse packageExportXml([FromBody] PackageExportXmlRequest content)
        {
            LogMethodHeader("PackageExportXml");

            if (content != null)
            {
                LogMethodParams(MethodParametersType.Request, "id", $"[{content.id}]");
            }
            else
            {
                LogMessage($"ERROR: Request parameters for method [PackageExportXml] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            PackageExportXmlResponse response = new PackageExportXmlResponse();

            // Left null on failure, which makes the response log print "Array, null" instead of a
            // length.
            response.xmlContent = null;

            try
            {
				if (content == null)
                {
                    throw new IceNetServiceException($"Request parameters for method [PackageExportXml] could not be retrieved.", 
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "PackageExportXml" });
                }
					
                AuthenticateUserAndUpdateTicket();

				var studioService = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(studioService);
					
                var idCore = Convert_ToCore_String(content.id);
					
                // The core layer fills this byte buffer through the out parameter.
                byte[] xmlContentCore = null;
				studioService.PackageExportXml(idCore, out xmlContentCore);

                // The bytes go through the binary converter rather than the string converter, so
                // the client receives the raw XML bytes in whatever form that converter produces.
                response.xmlContent = Convert_ToWS_Binary(xmlContentCore);
					
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception e)
            {
                LogException("PackageExportXml", e);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
            }

            LogServiceResult(serviceResult);
            // Only the length of the export is logged, never the bytes. For a 2048-byte export the
            // entry reads "<Array, Length=2048>", and on failure it reads "<Array, null>".
            LogMethodParams(MethodParametersType.Response, "xmlContent", $"<{((response.xmlContent == null) ? "Array, null" : "Array, Length=" + response.xmlContent.Length.ToString())}>");

            response.serviceResult = serviceResult;
            return response;
        }

		
        /// <summary>
        /// Returns the annotation objects of a package. Note that this request names its key
        /// packageId, while most actions here use id.
        /// </summary>
        [HttpPost]
        [Route("api/packageGetAnnotationObjects")]
        public PackageGetAnnotationObjectsResponse packageGetAnnotationObjects([FromBody] PackageGetAnnotationObjectsRequest content)
        {
            LogMethodHeader("PackageGetAnnotationObjects");

            if (content != null)
            {
                LogMethodParams(MethodParametersType.Request, "packageId", $"[{content.packageId}]");
            }
            else
            {
                LogMessage($"ERROR: Request parameters for method [PackageGetAnnotationObjects] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            PackageGetAnnotationObjectsResponse response = new PackageGetAnnotationObjectsResponse();

            // Pre-set to null, so a failed call returns no annotation array.
            response.annotations = null;

            try
            {
				if (content == null)
                {
                    throw new IceNetServiceException($"Request parameters for method [PackageGetAnnotationObjects] could not be retrieved.", 
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "PackageGetAnnotationObjects" });
                }
					
                AuthenticateUserAndUpdateTicket();

				var studioService = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(studioService);
					
                var packageIdCore = Convert_ToCore_String(content.packageId);
					
                // The fully qualified type name selects the core AnnotationInfo from the domain
                // namespace, as distinct from the wire type the response holds.
                RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo[] annotationsCore = null;
				studioService.PackageGetAnnotationObjects(packageIdCore, out annotationsCore);

                // Converts the whole core array to the wire array in one call. How a null core
                // array is handled is up to Convert_ToWS_Array_AnnotationInfo.
                response.annotations = Convert_ToWS_Array_AnnotationInfo(annotationsCore);
					
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception e)
            {
                LogException("PackageGetAnnotationObjects", e);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
            }

            LogServiceResult(serviceResult);
            // As with every array output here, only null-ness and the element count are logged,
            // for example "<Array, Length=3>" for three annotations.
            LogMethodParams(MethodParametersType.Response, "annotations", $"<{((response.annotations == null) ? "Array, null" : "Array, Length=" + response.annotations.Length.ToString())}>");

            response.serviceResult = serviceResult;
            return response;
        }

		
        /// <summary>
        /// Lists the attribute types belonging to the package id.
        /// </summary>
        [HttpPost]
        [Route("api/packageGetAttrTypes")]
        public PackageGetAttrTypesResponse packageGetAttrTypes([FromBody] PackageGetAttrTypesRequest content)
        {
            LogMethodHeader("PackageGetAttrTypes");

            if (content != null)
            {
                LogMethodParams(MethodParametersType.Request, "id", $"[{content.id}]");
            }
            else
            {
                LogMessage($"ERROR: Request parameters for method [PackageGetAttrTypes] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            PackageGetAttrTypesResponse response = new PackageGetAttrTypesResponse();

            // Pre-set to null, so a failed call leaves the list null in the response.
            response.attrTypeList = null;

            try
            {
				if (content == null)
                {
                    throw new IceNetServiceException($"Request parameters for method [PackageGetAttrTypes] could not be retrieved.", 
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "PackageGetAttrTypes" });
                }
					
                AuthenticateUserAndUpdateTicket();

				var studioService = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(studioService);
					
                var idCore = Convert_ToCore_String(content.id);
					
                RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo[] attrTypeListCore = null;
				// The list comes back through the out parameter, and the local stays null if the
				// service throws before assigning it.
				studioService.PackageGetAttrTypes(idCore, out attrTypeListCore);

                response.attrTypeList = Convert_ToWS_Array_AttrTypeInfo(attrTypeListCore);
					
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception e)
            {
                LogException("PackageGetAttrTypes", e);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
            }

            LogServiceResult(serviceResult);
            // Logs the list length, or "Array, null" when the call failed and the field kept its
            // pre-set value.
            LogMethodParams(MethodParametersType.Response, "attrTypeList", $"<{((response.attrTypeList == null) ? "Array, null" : "Array, Length=" + response.attrTypeList.Length.ToString())}>");

            response.serviceResult = serviceResult;
            return response;
        }

		
        /// <summary>
        /// Returns the packages that the given package depends on, as a PackageInfo array.
        /// </summary>
        [HttpPost]
        [Route("api/packageGetDependencies")]
        public PackageGetDependenciesResponse packageGetDependencies([FromBody] PackageGetDependenciesRequest content)
        {
            LogMethodHeader("PackageGetDependencies");

            if (content != null)
            {
                LogMethodParams(MethodParametersType.Request, "id", $"[{content.id}]");
            }
            else
            {
                LogMessage($"ERROR: Request parameters for method [PackageGetDependencies] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            PackageGetDependenciesResponse response = new PackageGetDependenciesResponse();

            response.dependencies = null;

            try
            {
				if (content == null)
                {
                    throw new IceNetServiceException($"Request parameters for method [PackageGetDependencies] could not be retrieved.", 
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "PackageGetDependencies" });
                }
					
                AuthenticateUserAndUpdateTicket();

				var studioService = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(studioService);
					
                var idCore = Convert_ToCore_String(content.id);
					
                // The same core PackageInfo array type and converter are used here and in
                // packageGetDependentPackages and packageGetList. A change to
                // Convert_ToWS_Array_PackageInfo affects all three responses.
                RaltaDor.IceNet.Domain.Development.Service.PackageInfo[] dependenciesCore = null;
				// The direction of the dependency query is decided entirely by the service method.
				// This action only passes the id through.
				studioService.PackageGetDependencies(idCore, out dependenciesCore);

                response.dependencies = Convert_ToWS_Array_PackageInfo(dependenciesCore);
					
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception e)
            {
                LogException("PackageGetDependencies", e);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
            }

            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, "dependencies", $"<{((response.dependencies == null) ? "Array, null" : "Array, Length=" + response.dependencies.Length.ToString())}>");

            response.serviceResult = serviceResult;
            return response;
        }

		
        /// <summary>
        /// Returns the packages that depend on the given package, the reverse direction of
        /// packageGetDependencies, with the same request and output shape.
        /// </summary>
        [HttpPost]
        [Route("api/packageGetDependentPackages")]
        public PackageGetDependentPackagesResponse packageGetDependentPackages([FromBody] PackageGetDependentPackagesRequest content)
        {
            LogMethodHeader("PackageGetDependentPackages");

            if (content != null)
            {
                LogMethodParams(MethodParametersType.Request, "id", $"[{content.id}]");
            }
            else
            {
                LogMessage($"ERROR: Request parameters for method [PackageGetDependentPackages] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            PackageGetDependentPackagesResponse response = new PackageGetDependentPackagesResponse();

            response.dependentPackages = null;

            try
            {
				if (content == null)
                {
                    throw new IceNetServiceException($"Request parameters for method [PackageGetDependentPackages] could not be retrieved.", 
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "PackageGetDependentPackages" });
                }
					
                AuthenticateUserAndUpdateTicket();

				var studioService = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(studioService);
					
                var idCore = Convert_ToCore_String(content.id);
					
                RaltaDor.IceNet.Domain.Development.Service.PackageInfo[] dependentPackagesCore = null;
				// Shares its conversion path with packageGetDependencies, so the two responses are
				// built identically and differ only in which service method fills the array.
				studioService.PackageGetDependentPackages(idCore, out dependentPackagesCore);

                response.dependentPackages = Convert_ToWS_Array_PackageInfo(dependentPackagesCore);
					
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception e)
            {
                LogException("PackageGetDependentPackages", e);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
            }

            LogServiceResult(serviceResult);
            // Logs only the count of dependent packages, or "Array, null" on failure.
            LogMethodParams(MethodParametersType.Response, "dependentPackages", $"<{((response.dependentPackages == null) ? "Array, null" : "Array, Length=" + response.dependentPackages.Length.ToString())}>");

            response.serviceResult = serviceResult;
            return response;
        }

		
        /// <summary>
        /// Looks up a single package by id and returns its PackageInfo.
        /// </summary>
        [HttpPost]
        [Route("api/packageGetInfo")]
        public PackageGetInfoResponse packageGetInfo([FromBody] PackageGetInfoRequest content)
        {
            LogMethodHeader("PackageGetInfo");

            if (content != null)
            {
                LogMethodParams(MethodParametersType.Request, "id", $"[{content.id}]");
            }
            else
            {
                LogMessage($"ERROR: Request parameters for method [PackageGetInfo] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            PackageGetInfoResponse response = new PackageGetInfoResponse();

            // Pre-set to null. On failure the response log prints "PackageInfo, null" and the
            // client gets no package data.
            response.packageInfo = null;

            try
            {
				if (content == null)
                {
                    throw new IceNetServiceException($"Request parameters for method [PackageGetInfo] could not be retrieved.", 
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "PackageGetInfo" });
                }
					
                AuthenticateUserAndUpdateTicket();

				var studioService = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(studioService);
					
                var idCore = Convert_ToCore_String(content.id);
					
                // Starts from the type's default value because the variable is a single object,
                // not an array, before the service assigns it through the out parameter.
                RaltaDor.IceNet.Domain.Development.Service.PackageInfo packageInfoCore = default(RaltaDor.IceNet.Domain.Development.Service.PackageInfo);
				studioService.PackageGetInfo(idCore, out packageInfoCore);

                // The single-object converter is used here, unlike the array converter used by the
                // list actions.
                response.packageInfo = Convert_ToWS_PackageInfo(packageInfoCore);
					
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception e)
            {
                LogException("PackageGetInfo", e);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
            }

            LogServiceResult(serviceResult);
            // For a single object only its presence is logged, as "<PackageInfo>" or
            // "<PackageInfo, null>", not its contents.
            LogMethodParams(MethodParametersType.Response, "packageInfo", $"<{((response.packageInfo == null) ? "PackageInfo, null" : "PackageInfo")}>");

            response.serviceResult = serviceResult;
            return response;
        }

		
        /// <summary>
        /// Same as packageGetInfo, except that the package is located by name instead of by id.
        /// </summary>
        [HttpPost]
        [Route("api/packageGetInfoByName")]
        public PackageGetInfoByNameResponse packageGetInfoByName([FromBody] PackageGetInfoByNameRequest content)
        {
            LogMethodHeader("PackageGetInfoByName");

            if (content != null)
            {
                // The name is logged in brackets, so surrounding spaces that could make a name
                // lookup fail stay visible.
                LogMethodParams(MethodParametersType.Request, "name", $"[{content.name}]");
            }
            else
            {
                LogMessage($"ERROR: Request parameters for method [PackageGetInfoByName] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            PackageGetInfoByNameResponse response = new PackageGetInfoByNameResponse();

            response.packageInfo = null;

            try
            {
				if (content == null)
                {
                    throw new IceNetServiceException($"Request parameters for method [PackageGetInfoByName] could not be retrieved.", 
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "PackageGetInfoByName" });
                }
					
                AuthenticateUserAndUpdateTicket();

				var studioService = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(studioService);
					
                var nameCore = Convert_ToCore_String(content.name);
					
                RaltaDor.IceNet.Domain.Development.Service.PackageInfo packageInfoCore = default(RaltaDor.IceNet.Domain.Development.Service.PackageInfo);
				// Whether a name with no matching package throws or leaves the out value empty is
				// decided by the service. Only a thrown exception produces a failed result here.
				studioService.PackageGetInfoByName(nameCore, out packageInfoCore);

                response.packageInfo = Convert_ToWS_PackageInfo(packageInfoCore);
					
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception e)
            {
                LogException("PackageGetInfoByName", e);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
            }

            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, "packageInfo", $"<{((response.packageInfo == null) ? "PackageInfo, null" : "PackageInfo")}>");

            response.serviceResult = serviceResult;
            return response;
        }

		
        /// <summary>
        /// Returns all packages. The request carries no fields that this action reads.
        /// </summary>
        [HttpPost]
        [Route("api/packageGetList")]
        public PackageGetListResponse packageGetList([FromBody] PackageGetListRequest content)
        {
            LogMethodHeader("PackageGetList");

            if (content != null)
            {
                // Called with no field pairs, so the log records the request without any values.
                LogMethodParams(MethodParametersType.Request);
            }
            else
            {
                LogMessage($"ERROR: Request parameters for method [PackageGetList] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            PackageGetListResponse response = new PackageGetListResponse();

            response.packageList = null;

            try
            {
				// Although no field of the request is used, a null request is still rejected. A
				// body that binds to null therefore yields a failed result even for this
				// parameterless query.
				if (content == null)
                {
                    throw new IceNetServiceException($"Request parameters for method [PackageGetList] could not be retrieved.", 
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "PackageGetList" });
                }
					
                AuthenticateUserAndUpdateTicket();

				var studioService = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(studioService);
					

                // There is no conversion step before this point because there are no inputs to
                // convert.
                RaltaDor.IceNet.Domain.Development.Service.PackageInfo[] packageListCore = null;
				// The service is called with only the out parameter and fills the full package
				// list.
				studioService.PackageGetList(out packageListCore);

                response.packageList = Convert_ToWS_Array_PackageInfo(packageListCore);
					
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception e)
            {
                LogException("PackageGetList", e);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
            }

            LogServiceResult(serviceResult);
            // Logs the number of packages returned, which can be large, without logging any
            // package details.
            LogMethodParams(MethodParametersType.Response, "packageList", $"<{((response.packageList == null) ? "Array, null" : "Array, Length=" + response.packageList.Length.ToString())}>");

            response.serviceResult = serviceResult;
            return response;
        }

		
        /// <summary>
        /// Lists the object types that belong to the package id.
        /// </summary>
        [HttpPost]
        [Route("api/packageGetObjTypes")]
        public PackageGetObjTypesResponse packageGetObjTypes([FromBody] PackageGetObjTypesRequest content)
        {
            LogMethodHeader("PackageGetObjTypes");

            if (content != null)
            {
                LogMethodParams(MethodParametersType.Request, "id", $"[{content.id}]");
            }
            else
            {
                LogMessage($"ERROR: Request parameters for method [PackageGetObjTypes] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            PackageGetObjTypesResponse response = new PackageGetObjTypesResponse();

            // Pre-set to null, so a failed call returns no object type list.
            response.objTypeList = null;

            try
            {
				if (content == null)
                {
                    throw new IceNetServiceException($"Request parameters for method [PackageGetObjTypes] could not be retrieved.", 
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "PackageGetObjTypes" });
                }
					
                AuthenticateUserAndUpdateTicket();

				var studioService = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(studioService);
					
                var idCore = Convert_ToCore_String(content.id);
					
                RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo[] objTypeListCore = null;
				// The list is returned through the out parameter, and an exception from the
				// service leaves the local at its initial null.
				studioService.PackageGetObjTypes(idCore, out objTypeListCore);

                // Converted with the ObjTypeInfo array converter before success is recorded. An
                // exception thrown during conversion still turns the whole call into a failed
                // result.
                response.objTypeList = Convert_ToWS_Array_ObjTypeInfo(objTypeListCore);
					
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception e)
            {
                LogException("PackageGetObjTypes", e);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
            }

            LogServiceResult(serviceResult);
            // Logs the element count, or "Array, null" when the list was never filled.
            LogMethodParams(MethodParametersType.Response, "objTypeList", $"<{((response.objTypeList == null) ? "Array, null" : "Array, Length=" + response.objTypeList.Length.ToString())}>");

            response.serviceResult = serviceResult;
            return response;
        }

    }
}
