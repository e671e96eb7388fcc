/*
 * Exposes object-type and package operations of StudioService as ticket-authenticated SOAP web
 * methods, each a thin wrapper that follows one fixed sequence. A call first logs its name and
 * request values. It then authenticates the incoming ticket, which yields the ticket handed back
 * to the client, and creates a fresh StudioService through the service factory. It attaches this
 * web service's authorization and infrastructure providers, converts each web argument through the
 * Convert helpers, invokes the matching core method and converts any out values back. Any
 * exception is logged and returned as a failed ServiceResult instead of escaping to the SOAP
 * layer; success yields a passed result and a response log.
 */
using System;
using System.Web.Services;
using System.Xml.Schema;
using System.Xml.Serialization;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Web.Service.TicketBased;
using ServiceResult = RaltaDor.IceNet.Web.Service.TicketBased.ServiceResult;

namespace RaltaDor.IceNet.Studio.Web.Service
{
    /// <summary>
    /// Erzeugte Web Service-Implementierung für StudioService.
    /// </summary>
    public partial class StudioServiceWebService : TicketBasedWebService
    {
        /// <summary>Web Service-Methode für Core-Methode <see cref="StudioService.ObjTypeSetExtended"/>.<para />Die Signatur der Core-Methode lautet: <c>void ObjTypeSetExtended(System.String id, System.Boolean extended)</c>.</summary>
        [WebMethod]
        public ServiceResult ObjTypeSetExtended([XmlElement("AuthTicket")] System.String authTicket,
                                                [XmlElement("Id")] System.String id,
                                                [XmlElement("Extended")] System.Boolean extended,
                                                [XmlElement("AuthTicketUpdate")] out System.String authTicketUpdate)
        {
            // The header is logged before anything that can fail, so even a call rejected at
            // authentication leaves a log entry naming the method.
            LogMethodHeader("ObjTypeSetExtended");
            // Request values are wrapped in brackets: id "A1" and extended true log as [A1] and
            // [True], while a null id concatenates as an empty string and shows as [], which keeps
            // null and empty apart from surrounding text.
            LogMethodParams(MethodParametersType.Request,
                            "id", "[" + id + "]",
                            "extended", "[" + extended + "]");

            // Stays null until one of the two exits assigns it; the catch path and the success
            // path each build their own result.
            ServiceResult serviceResult = null;

            // An out parameter must be definitely assigned before the catch block can return, so
            // it starts as the incoming ticket; if authentication throws before writing its out
            // argument, the client gets back exactly the ticket it sent.
            authTicketUpdate = authTicket;

            // Authentication, service creation, conversion and the core call all sit in this one
            // try, so an error from any of them becomes a ServiceResult instead of a fault thrown
            // to the caller.
            try
            {
                // Authentication runs first, so if it throws, no service is created and the core
                // method is never reached. Its out argument writes straight into this method's
                // authTicketUpdate, replacing the value set above.
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                // Each web call gets its own StudioService instance, so the handler subscriptions
                // below belong only to this call.
                StudioService service = Sdk.Service.ServiceFactory.CreateService<StudioService>();
                // Both providers are attached before the core call, so any authorization or
                // infrastructure request the service raises while working is answered by this web
                // service's handlers; moving these lines below the call would leave such requests
                // without a handler.
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Even plain string and bool values pass through the Convert helpers, keeping one
                // conversion point between web and core representations.
                string coreId = Convert.ToCore_String(id);
                bool coreExtended = Convert.ToCore_Boolean(extended);

                service.ObjTypeSetExtended(coreId,
                                           coreExtended);
            }
            catch (Exception exception)
            {
                // The failure path logs the exception, builds a failed result from it and logs
                // that result, but skips the response parameter log that the success path writes.
                LogException("ObjTypeSetExtended", exception);
                serviceResult = CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                // Returning from inside the catch keeps the success code below from running after
                // a failure; authTicketUpdate still holds whatever value it had when the exception
                // occurred.
                return serviceResult;
            }

            // Reached only when authentication, conversion and the core call all completed without
            // an exception.
            serviceResult = CreateServiceResultPassed();
            
            LogServiceResult(serviceResult);
            // Apart from the ticket this method has no out values, so the response log lists no
            // parameters.
            LogMethodParams(MethodParametersType.Response);

            return serviceResult;
        }

        /// <summary>Web Service-Methode für Core-Methode <see cref="StudioService.ObjTypeUpdate"/>.<para />Die Signatur der Core-Methode lautet: <c>void ObjTypeUpdate(ObjTypeInfo objTypeInfo)</c>.</summary>
        [WebMethod(Description = "Updates the properties of an object type.")]
        public ServiceResult ObjTypeUpdate([XmlElement("AuthTicket")] System.String authTicket,
                                           [XmlElement("ObjTypeInfo")] ObjTypeInfo objTypeInfo,
                                           [XmlElement("AuthTicketUpdate")] out System.String authTicketUpdate)
        {
            LogMethodHeader("ObjTypeUpdate");
            // The object argument is not expanded in the log: a present objTypeInfo logs as
            // <ObjTypeInfo> and a null one as <ObjTypeInfo, null>, so the log shows only whether a
            // value arrived.
            LogMethodParams(MethodParametersType.Request,
                            "objTypeInfo", "<ObjTypeInfo" + ((objTypeInfo == null) ? ", null" : "") + ">");

            ServiceResult serviceResult = null;

            // Same ticket default as in ObjTypeSetExtended, required because the catch path
            // returns without assigning the out parameter again.
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService service = Sdk.Service.ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // The target is named with its full namespace so that it refers to the domain
                // service's ObjTypeInfo whatever the unqualified name in the signature resolves
                // to. What happens to a null objTypeInfo is left to the converter and the core
                // method; any exception they raise ends in the catch below.
                RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo coreObjTypeInfo = Convert.ToCore_ObjTypeInfo(objTypeInfo);

                // The core method returns nothing, so success is signalled only by the absence of
                // an exception.
                service.ObjTypeUpdate(coreObjTypeInfo);
            }
            catch (Exception exception)
            {
                LogException("ObjTypeUpdate", exception);
                serviceResult = CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);

            return serviceResult;
        }

        /// <summary>Web Service-Methode für Core-Methode <see cref="StudioService.ObjTypeUpdateAttrDef"/>.<para />Die Signatur der Core-Methode lautet: <c>void ObjTypeUpdateAttrDef(System.String id, System.String attrDefId, System.String attrDefName, System.String attrDefDisplayName, System.String attrDefDescription, AttrStorageType attrDefStorageType)</c>.</summary>
        [WebMethod(Description = "Updates the properties of an attribute definition of an object type.")]
        public ServiceResult ObjTypeUpdateAttrDef([XmlElement("AuthTicket")] System.String authTicket,
                                                  [XmlElement("Id")] System.String id,
                                                  [XmlElement("AttrDefId")] System.String attrDefId,
                                                  [XmlElement("AttrDefName")] System.String attrDefName,
                                                  [XmlElement("AttrDefDisplayName")] System.String attrDefDisplayName,
                                                  [XmlElement("AttrDefDescription")] System.String attrDefDescription,
                                                  [XmlElement("AttrDefStorageType")] AttrStorageType attrDefStorageType,
                                                  [XmlElement("AuthTicketUpdate")] out System.String authTicketUpdate)
        {
            LogMethodHeader("ObjTypeUpdateAttrDef");
            // All six request values are logged, the enum included; an enum concatenates as its
            // member name, or as its number when the value has no defined name.
            LogMethodParams(MethodParametersType.Request,
                            "id", "[" + id + "]",
                            "attrDefId", "[" + attrDefId + "]",
                            "attrDefName", "[" + attrDefName + "]",
                            "attrDefDisplayName", "[" + attrDefDisplayName + "]",
                            "attrDefDescription", "[" + attrDefDescription + "]",
                            "attrDefStorageType", "[" + attrDefStorageType + "]");

            ServiceResult serviceResult = null;

            // Same ticket default as the other methods, needed because the catch path returns
            // without assigning the out parameter again.
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService service = Sdk.Service.ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string coreId = Convert.ToCore_String(id);
                string coreAttrDefId = Convert.ToCore_String(attrDefId);
                string coreAttrDefName = Convert.ToCore_String(attrDefName);
                string coreAttrDefDisplayName = Convert.ToCore_String(attrDefDisplayName);
                string coreAttrDefDescription = Convert.ToCore_String(attrDefDescription);
                // The storage type is mapped separately from the web enum to the core
                // AttrStorageType. The conversions run in order before the core call, so one that
                // throws stops the call before any update is attempted.
                RaltaDor.IceNet.Domain.Development.Service.AttrStorageType coreAttrDefStorageType = Convert.ToCore_AttrStorageType(attrDefStorageType);

                // Arguments go positionally in the core signature's order: object type id,
                // attribute definition id, then name, display name, description and storage type;
                // swapping two strings would still compile, so this order must be kept by hand.
                service.ObjTypeUpdateAttrDef(coreId,
                                             coreAttrDefId,
                                             coreAttrDefName,
                                             coreAttrDefDisplayName,
                                             coreAttrDefDescription,
                                             coreAttrDefStorageType);
            }
            catch (Exception exception)
            {
                LogException("ObjTypeUpdateAttrDef", exception);
                serviceResult = CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);

            return serviceResult;
        }

        /// <summary>Web Service-Methode für Core-Methode <see cref="StudioService.PackageAddDependency"/>.<para />Die Signatur der Core-Methode lautet: <c>void PackageAddDependency(System.String id, System.String toPackageId)</c>.</summary>
        [WebMethod(Description = "Adds a package dependency.")]
        public ServiceResult PackageAddDependency([XmlElement("AuthTicket")] System.String authTicket,
                                                  [XmlElement("Id")] System.String id,
                                                  [XmlElement("ToPackageId")] System.String toPackageId,
                                                  [XmlElement("AuthTicketUpdate")] out System.String authTicketUpdate)
        {
            LogMethodHeader("PackageAddDependency");
            // Both ids are logged, so a dependency request can be traced in the log from the
            // package it starts at to the package it points to.
            LogMethodParams(MethodParametersType.Request,
                            "id", "[" + id + "]",
                            "toPackageId", "[" + toPackageId + "]");

            ServiceResult serviceResult = null;

            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService service = Sdk.Service.ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string coreId = Convert.ToCore_String(id);
                // Order matters: id is passed first and toPackageId second, matching the core
                // signature; since both are strings, swapping them would compile and pass the
                // packages the other way round.
                string coreToPackageId = Convert.ToCore_String(toPackageId);

                service.PackageAddDependency(coreId,
                                             coreToPackageId);
            }
            catch (Exception exception)
            {
                LogException("PackageAddDependency", exception);
                serviceResult = CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);

            return serviceResult;
        }

        /// <summary>Web Service-Methode für Core-Methode <see cref="StudioService.PackageCreate"/>.<para />Die Signatur der Core-Methode lautet: <c>void PackageCreate(System.String name, System.String displayName, System.String description, System.String version, out System.String id)</c>.</summary>
        [WebMethod(Description = "Creates a package.")]
        public ServiceResult PackageCreate([XmlElement("AuthTicket")] System.String authTicket,
                                           [XmlElement("Name")] System.String name,
                                           [XmlElement("DisplayName")] System.String displayName,
                                           [XmlElement("Description")] System.String description,
                                           [XmlElement("Version")] System.String version,
                                           [XmlElement("Id")] out System.String id,
                                           [XmlElement("AuthTicketUpdate")] out System.String authTicketUpdate)
        {
            LogMethodHeader("PackageCreate");
            // All four descriptive inputs are logged; the id does not exist yet and appears only
            // in the response log.
            LogMethodParams(MethodParametersType.Request,
                            "name", "[" + name + "]",
                            "displayName", "[" + displayName + "]",
                            "description", "[" + description + "]",
                            "version", "[" + version + "]");

            ServiceResult serviceResult = null;

            authTicketUpdate = authTicket;
            // The new package id is an out value, so it is also set to null up front; a failed
            // call therefore returns a null Id together with the failed result.
            id = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService service = Sdk.Service.ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string coreName = Convert.ToCore_String(name);
                string coreDisplayName = Convert.ToCore_String(displayName);
                string coreDescription = Convert.ToCore_String(description);
                string coreVersion = Convert.ToCore_String(version);
                // Left unassigned here because the core method must assign it through its out
                // parameter before returning normally.
                string coreId;

                service.PackageCreate(coreName,
                                      coreDisplayName,
                                      coreDescription,
                                      coreVersion,
                                      out coreId);
                // The core id is converted to its web form only after PackageCreate returns; if
                // the call throws, id keeps the null set above.
                id = Convert.ToWS_String(coreId);
            }
            catch (Exception exception)
            {
                LogException("PackageCreate", exception);
                serviceResult = CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            
            LogServiceResult(serviceResult);
            // Unlike methods without results, the success log includes the created id, for example
            // [P1] for an id of P1.
            LogMethodParams(MethodParametersType.Response,
                            "id", "[" + id + "]");

            return serviceResult;
        }

        /// <summary>Web Service-Methode für Core-Methode <see cref="StudioService.PackageDestroy"/>.<para />Die Signatur der Core-Methode lautet: <c>void PackageDestroy(System.String id)</c>.</summary>
        [WebMethod(Description = "Deletes a package. It is required that other packages do not depend on this package.")]
        public ServiceResult PackageDestroy([XmlElement("AuthTicket")] System.String authTicket,
                                            [XmlElement("Id")] System.String id,
                                            [XmlElement("AuthTicketUpdate")] out System.String authTicketUpdate)
        {
            LogMethodHeader("PackageDestroy");
            // Only the id is logged, so the log shows which package a delete request targeted even
            // when the delete fails.
            LogMethodParams(MethodParametersType.Request,
                            "id", "[" + id + "]");

            ServiceResult serviceResult = null;

            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService service = Sdk.Service.ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string coreId = Convert.ToCore_String(id);

                // Whether other packages still depend on this one is not checked here; any refusal
                // from the core call arrives as an exception and is returned as a failed result.
                service.PackageDestroy(coreId);
            }
            catch (Exception exception)
            {
                LogException("PackageDestroy", exception);
                serviceResult = CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            
            LogServiceResult(serviceResult);
            // A successful delete returns no data besides the ticket, so the response log lists no
            // parameters.
            LogMethodParams(MethodParametersType.Response);

            return serviceResult;
        }

        /// <summary>Web Service-Methode für Core-Methode <see cref="StudioService.PackageExportXml"/>.<para />Die Signatur der Core-Methode lautet: <c>void PackageExportXml(System.String id, out System.Byte[] xmlContent)</c>.</summary>
        [WebMethod]
        public ServiceResult PackageExportXml([XmlElement("AuthTicket")] System.String authTicket,
                                              [XmlElement("Id")] System.String id,
                                              [XmlElement("XmlContent")] out System.Byte[] xmlContent,
                                              [XmlElement("AuthTicketUpdate")] out System.String authTicketUpdate)
        {
            LogMethodHeader("PackageExportXml");
            LogMethodParams(MethodParametersType.Request,
                            "id", "[" + id + "]");

            ServiceResult serviceResult = null;

            authTicketUpdate = authTicket;
            // xmlContent defaults to null so that a failed export returns no content, only the
            // failed result.
            xmlContent = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService service = Sdk.Service.ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string coreId = Convert.ToCore_String(id);
                byte[] coreXmlContent;

                // The exported XML comes back as raw bytes rather than a string, so no text
                // encoding is applied in this method.
                service.PackageExportXml(coreId,
                                         out coreXmlContent);
                // The bytes pass through Convert.ToWS_Array_Byte on their way out; XmlSerializer
                // writes a byte array as base64 text inside the XmlContent element.
                xmlContent = Convert.ToWS_Array_Byte(coreXmlContent);
            }
            catch (Exception exception)
            {
                LogException("PackageExportXml", exception);
                serviceResult = CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            
            LogServiceResult(serviceResult);
            // Only the length is logged, never the content: 2048 bytes log as <Array, Length=2048>
            // and a null array as <Array, null>. This line sits outside the try, so the null check
            // keeps a null result from throwing past the error handling.
            LogMethodParams(MethodParametersType.Response,
                            "xmlContent", "<Array, " + ((xmlContent == null) ? "null" : "Length=" + xmlContent.Length) + ">");

            return serviceResult;
        }

        /// <summary>Web Service-Methode für Core-Methode <see cref="StudioService.PackageGetAnnotationObjects"/>.<para />Die Signatur der Core-Methode lautet: <c>void PackageGetAnnotationObjects(System.String packageId, out AnnotationInfo[] annotations)</c>.</summary>
        [WebMethod]
        public ServiceResult PackageGetAnnotationObjects([XmlElement("AuthTicket")] System.String authTicket,
                                                         [XmlElement("PackageId")] System.String packageId,
                                                         [XmlElement("Annotations")] out AnnotationInfo[] annotations,
                                                         [XmlElement("AuthTicketUpdate")] out System.String authTicketUpdate)
        {
            LogMethodHeader("PackageGetAnnotationObjects");
            LogMethodParams(MethodParametersType.Request,
                            "packageId", "[" + packageId + "]");

            ServiceResult serviceResult = null;

            authTicketUpdate = authTicket;
            // Defaulting the out array to null means a failed call returns no annotations at all
            // rather than an empty array.
            annotations = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService service = Sdk.Service.ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // This method's input is named packageId, and its web element is PackageId rather
                // than the Id used by the other package methods, so clients must send that element
                // name.
                string corePackageId = Convert.ToCore_String(packageId);
                RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo[] coreAnnotations;

                service.PackageGetAnnotationObjects(corePackageId,
                                                    out coreAnnotations);
                // The core array is converted through Convert.ToWS_Array_AnnotationInfo only after
                // the core call returns; if either throws, annotations keeps its null default.
                annotations = Convert.ToWS_Array_AnnotationInfo(coreAnnotations);
            }
            catch (Exception exception)
            {
                LogException("PackageGetAnnotationObjects", exception);
                serviceResult = CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            
            LogServiceResult(serviceResult);
            // Same length-only logging as the export; three annotations log as <Array, Length=3>.
            LogMethodParams(MethodParametersType.Response,
                            "annotations", "<Array, " + ((annotations == null) ? "null" : "Length=" + annotations.Length) + ">");

            return serviceResult;
        }

        /// <summary>Web Service-Methode für Core-Methode <see cref="StudioService.PackageGetAttrTypes"/>.<para />Die Signatur der Core-Methode lautet: <c>void PackageGetAttrTypes(System.String id, out AttrTypeInfo[] attrTypeList)</c>.</summary>
        [WebMethod(Description = "Retrieves all attribute types of a specific package.")]
        public ServiceResult PackageGetAttrTypes([XmlElement("AuthTicket")] System.String authTicket,
                                                 [XmlElement("Id")] System.String id,
                                                 [XmlElement("AttrTypeList")] out AttrTypeInfo[] attrTypeList,
                                                 [XmlElement("AuthTicketUpdate")] out System.String authTicketUpdate)
        {
            LogMethodHeader("PackageGetAttrTypes");
            LogMethodParams(MethodParametersType.Request,
                            "id", "[" + id + "]");

            ServiceResult serviceResult = null;

            authTicketUpdate = authTicket;
            // attrTypeList starts as null so the failure path returns no list.
            attrTypeList = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService service = Sdk.Service.ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string coreId = Convert.ToCore_String(id);
                RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo[] coreAttrTypeList;

                service.PackageGetAttrTypes(coreId,
                                            out coreAttrTypeList);
                // The core attribute type array is converted through
                // Convert.ToWS_Array_AttrTypeInfo once the core call has filled it.
                attrTypeList = Convert.ToWS_Array_AttrTypeInfo(coreAttrTypeList);
            }
            catch (Exception exception)
            {
                LogException("PackageGetAttrTypes", exception);
                serviceResult = CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            
            LogServiceResult(serviceResult);
            // The null check matters here too, since this log line runs outside the try and reads
            // Length.
            LogMethodParams(MethodParametersType.Response,
                            "attrTypeList", "<Array, " + ((attrTypeList == null) ? "null" : "Length=" + attrTypeList.Length) + ">");

            return serviceResult;
        }

        /// <summary>Web Service-Methode für Core-Methode <see cref="StudioService.PackageGetDependencies"/>.<para />Die Signatur der Core-Methode lautet: <c>void PackageGetDependencies(System.String id, out PackageInfo[] dependencies)</c>.</summary>
        [WebMethod(Description = "Retrieves all dependencies of a specific package.")]
        public ServiceResult PackageGetDependencies([XmlElement("AuthTicket")] System.String authTicket,
                                                    [XmlElement("Id")] System.String id,
                                                    [XmlElement("Dependencies")] out PackageInfo[] dependencies,
                                                    [XmlElement("AuthTicketUpdate")] out System.String authTicketUpdate)
        {
            LogMethodHeader("PackageGetDependencies");
            LogMethodParams(MethodParametersType.Request,
                            "id", "[" + id + "]");

            ServiceResult serviceResult = null;

            authTicketUpdate = authTicket;
            // dependencies starts as null so that a failed lookup returns no list.
            dependencies = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService service = Sdk.Service.ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string coreId = Convert.ToCore_String(id);
                RaltaDor.IceNet.Domain.Development.Service.PackageInfo[] coreDependencies;

                service.PackageGetDependencies(coreId,
                                               out coreDependencies);
                // Convert.ToWS_Array_PackageInfo serves this method and
                // PackageGetDependentPackages alike, so a change to it affects both results.
                dependencies = Convert.ToWS_Array_PackageInfo(coreDependencies);
            }
            catch (Exception exception)
            {
                LogException("PackageGetDependencies", exception);
                serviceResult = CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            
            LogServiceResult(serviceResult);
            // Logs only the count, for example <Array, Length=0> when the core call returns an
            // empty array.
            LogMethodParams(MethodParametersType.Response,
                            "dependencies", "<Array, " + ((dependencies == null) ? "null" : "Length=" + dependencies.Length) + ">");

            return serviceResult;
        }

        /// <summary>Web Service-Methode für Core-Methode <see cref="StudioService.PackageGetDependentPackages"/>.<para />Die Signatur der Core-Methode lautet: <c>void PackageGetDependentPackages(System.String id, out PackageInfo[] dependentPackages)</c>.</summary>
        [WebMethod(Description = "Retrieves all packages that depend on a specific package.")]
        public ServiceResult PackageGetDependentPackages([XmlElement("AuthTicket")] System.String authTicket,
                                                         [XmlElement("Id")] System.String id,
                                                         [XmlElement("DependentPackages")] out PackageInfo[] dependentPackages,
                                                         [XmlElement("AuthTicketUpdate")] out System.String authTicketUpdate)
        {
            LogMethodHeader("PackageGetDependentPackages");
            LogMethodParams(MethodParametersType.Request,
                            "id", "[" + id + "]");

            ServiceResult serviceResult = null;

            authTicketUpdate = authTicket;
            // dependentPackages starts as null so that a failed lookup returns no list.
            dependentPackages = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService service = Sdk.Service.ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string coreId = Convert.ToCore_String(id);
                RaltaDor.IceNet.Domain.Development.Service.PackageInfo[] coreDependentPackages;

                // Differs from PackageGetDependencies only in the core method it calls and the
                // element name DependentPackages; input, conversion and logging are the same.
                service.PackageGetDependentPackages(coreId,
                                                    out coreDependentPackages);
                dependentPackages = Convert.ToWS_Array_PackageInfo(coreDependentPackages);
            }
            catch (Exception exception)
            {
                LogException("PackageGetDependentPackages", exception);
                serviceResult = CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            
            LogServiceResult(serviceResult);
            // As with dependencies, only the array length reaches the log, never the package
            // entries.
            LogMethodParams(MethodParametersType.Response,
                            "dependentPackages", "<Array, " + ((dependentPackages == null) ? "null" : "Length=" + dependentPackages.Length) + ">");

            return serviceResult;
        }

        /// <summary>Web Service-Methode für Core-Methode <see cref="StudioService.PackageGetInfo"/>.<para />Die Signatur der Core-Methode lautet: <c>void PackageGetInfo(System.String id, out PackageInfo packageInfo)</c>.</summary>
        [WebMethod(Description = "Retrieves information about a package.")]
        public ServiceResult PackageGetInfo([XmlElement("AuthTicket")] System.String authTicket,
                                            [XmlElement("Id")] System.String id,
                                            [XmlElement("PackageInfo")] out PackageInfo packageInfo,
                                            [XmlElement("AuthTicketUpdate")] out System.String authTicketUpdate)
        {
            LogMethodHeader("PackageGetInfo");
            LogMethodParams(MethodParametersType.Request,
                            "id", "[" + id + "]");

            ServiceResult serviceResult = null;

            authTicketUpdate = authTicket;
            // packageInfo starts as null so that a failed lookup returns no package.
            packageInfo = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService service = Sdk.Service.ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string coreId = Convert.ToCore_String(id);
                // Although created with new, the variable is passed as out, so the core method
                // must assign it and the converted value is whatever it assigned.
                RaltaDor.IceNet.Domain.Development.Service.PackageInfo corePackageInfo = new RaltaDor.IceNet.Domain.Development.Service.PackageInfo();

                service.PackageGetInfo(coreId,
                                       out corePackageInfo);
                // The single core PackageInfo is mapped through Convert.ToWS_PackageInfo, the
                // single-object counterpart of the array converter used by the dependency methods.
                packageInfo = Convert.ToWS_PackageInfo(corePackageInfo);
            }
            catch (Exception exception)
            {
                LogException("PackageGetInfo", exception);
                serviceResult = CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            
            LogServiceResult(serviceResult);
            // A single object is logged like the request objects: <PackageInfo> when present and
            // <PackageInfo, null> when the converted value is null, which this check also keeps
            // from throwing outside the try.
            LogMethodParams(MethodParametersType.Response,
                            "packageInfo", "<PackageInfo" + ((packageInfo == null) ? ", null" : "") + ">");

            return serviceResult;
        }

        /// <summary>Web Service-Methode für Core-Methode <see cref="StudioService.PackageGetInfoByName"/>.<para />Die Signatur der Core-Methode lautet: <c>void PackageGetInfoByName(System.String name, out PackageInfo packageInfo)</c>.</summary>
        [WebMethod(Description = "Retrieves information about a package identified by name.")]
        public ServiceResult PackageGetInfoByName([XmlElement("AuthTicket")] System.String authTicket,
                                                  [XmlElement("Name")] System.String name,
                                                  [XmlElement("PackageInfo")] out PackageInfo packageInfo,
                                                  [XmlElement("AuthTicketUpdate")] out System.String authTicketUpdate)
        {
            LogMethodHeader("PackageGetInfoByName");
            LogMethodParams(MethodParametersType.Request,
                            "name", "[" + name + "]");

            ServiceResult serviceResult = null;

            authTicketUpdate = authTicket;
            // packageInfo starts as null so that a failed lookup returns no package.
            packageInfo = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
                StudioService service = Sdk.Service.ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Looks a package up by name instead of by id; apart from that input and the core
                // method called, the flow matches PackageGetInfo.
                string coreName = Convert.ToCore_String(name);
                RaltaDor.IceNet.Domain.Development.Service.PackageInfo corePackageInfo = new RaltaDor.IceNet.Domain.Development.Service.PackageInfo();

                service.PackageGetInfoByName(coreName,
                                             out corePackageInfo);
                // Uses the same converter as PackageGetInfo, so a package returns in the same
                // shape whether it is looked up by id or by name.
                packageInfo = Convert.ToWS_PackageInfo(corePackageInfo);
            }
            catch (Exception exception)
            {
                LogException("PackageGetInfoByName", exception);
                serviceResult = CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            
            LogServiceResult(serviceResult);
            // The response log shows only whether a package came back, not its fields.
            LogMethodParams(MethodParametersType.Response,
                            "packageInfo", "<PackageInfo" + ((packageInfo == null) ? ", null" : "") + ">");

            return serviceResult;
        }
    }
}
