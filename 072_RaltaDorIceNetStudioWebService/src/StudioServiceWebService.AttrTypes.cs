/*
 * Exposes the attribute-type operations of StudioService as SOAP web methods: lookup by ID or by
 * name, listing, where-used queries, moving a type to another package, removing and reordering
 * enum values, and updating. Every method follows the same path. It logs the request,
 * authenticates the ticket and obtains its renewed form, and builds a fresh StudioService with the
 * authorization and infrastructure provider handlers attached. It then converts web-service
 * arguments to core types through Convert, calls the matching service method and converts any
 * results back. Any exception is logged and turned into a failed ServiceResult instead of
 * propagating, and authTicketUpdate is assigned on every path.
 */
using System;
using System.Linq;
using System.Web.Services;
using System.Xml.Serialization;

using RaltaDor.IceNet.Web.Service.TicketBased;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Domain.Development.Service;

namespace RaltaDor.IceNet.Studio.Web.Service
{
    public partial class StudioServiceWebService : TicketBasedWebService
    {
        // AttrTypeGetInfo

        [WebMethod(Description = @"Retrieves the data of a specific attribute type aidentified by its ID.")]
        public ServiceResult AttrTypeGetInfo(
			[XmlElement("AuthTicket")] string authTicket,
			[XmlElement("Id")] string id,
			[XmlElement("AttrTypeInfo")] out AttrTypeInfo attrTypeInfo,
			[XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            // Logging happens before authentication, so a request with a bad ticket still leaves
            // its header and ID in the log.
            LogMethodHeader("AttrTypeGetInfo");
            // The ID is wrapped in brackets so empty or whitespace values stay visible in the log;
            // a null ID logs as "[]" because string concatenation treats null as empty.
            LogMethodParams(MethodParametersType.Request,
				"id", "[" + id + "]");

            ServiceResult serviceResult = null;
			// Out parameters are given values up front because C# requires them to be assigned on
			// every return, including the early return from the catch. Seeding authTicketUpdate
			// with the incoming ticket means that a failure before authentication hands the caller
			// back the ticket it sent.
			authTicketUpdate = authTicket;
			// Stays null unless the try block runs through the final conversion without throwing.
			attrTypeInfo = null;

            // Authentication, service construction, argument conversion, the service call and
            // result conversion all sit inside this try, so any of them failing ends in the same
            // catch.
            try {
				// Authenticate user and update ticket.

				this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				// Create service object stack.

				StudioService service = ServiceFactory.CreateService<StudioService>();
				// A new StudioService is built for each request. Both handlers are attached to
				// that instance before the service call, so they are in place if the service
				// raises these events while it works.
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				// Call service method.

				string coreId = Convert.ToCore_String(id);

				// The domain type is written out in full to keep it apart from the AttrTypeInfo of
				// the method signature; ToWS_AttrTypeInfo maps between the two.
				RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo coreAttrTypeInfo = default(RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo);
				// The service delivers its result through an out parameter rather than a return
				// value.
				service.AttrTypeGetInfo(coreId, out coreAttrTypeInfo);

				// If this conversion or any earlier step throws, attrTypeInfo keeps the null it
				// was given at the start.
				attrTypeInfo = Convert.ToWS_AttrTypeInfo(coreAttrTypeInfo);
			}
            catch (Exception exception) {
				// This method handles all internal exception of Service.

                LogException("AttrTypeGetInfo", exception);

				// The catch takes every exception type, including authentication failures, so the
				// caller learns of errors only through the failed ServiceResult. Out values
				// assigned before the throw, such as a renewed ticket, are still returned.
				serviceResult = this.CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                // Returns at once so that the passed result and the response log below are never
                // produced for a failed call.
                return serviceResult;
            }

            // Reached only when the whole try block finished without an exception.
            serviceResult = this.CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Only whether the result is null is logged, never its contents: a found type logs
            // "<AttrTypeInfo>", a null one "<AttrTypeInfo, null>".
            LogMethodParams(MethodParametersType.Response,
				"attrTypeInfo", "<AttrTypeInfo" + ((attrTypeInfo == null) ? ", null" : "") + ">");

            return serviceResult;
        }

        // AttrTypeGetInfoByName

        [WebMethod(Description = @"Retrieves the data of a specific attribute type aidentified by its name.")]
        public ServiceResult AttrTypeGetInfoByName(
			[XmlElement("AuthTicket")] string authTicket,
			[XmlElement("Name")] string name,
			[XmlElement("AttrTypeInfo")] out AttrTypeInfo attrTypeInfo,
			[XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            // Same flow as AttrTypeGetInfo, except that the lookup key is the type's name instead
            // of its ID.
            LogMethodHeader("AttrTypeGetInfoByName");
            LogMethodParams(MethodParametersType.Request,
				"name", "[" + name + "]");

            ServiceResult serviceResult = null;
			authTicketUpdate = authTicket;
			attrTypeInfo = null;

            try {
				// Authenticate user and update ticket.

				this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				// Create service object stack.

				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				// Call service method.

				string coreName = Convert.ToCore_String(name);

				RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo coreAttrTypeInfo = default(RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo);
				// The name goes through the same ToCore_String conversion as an ID does; the
				// result comes back through an out parameter and is mapped at the next step.
				service.AttrTypeGetInfoByName(coreName, out coreAttrTypeInfo);

				attrTypeInfo = Convert.ToWS_AttrTypeInfo(coreAttrTypeInfo);
			}
            catch (Exception exception) {
				// This method handles all internal exception of Service.

                LogException("AttrTypeGetInfoByName", exception);

				serviceResult = this.CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                return serviceResult;
            }

            serviceResult = this.CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // The passed path does not check for null, so if attrTypeInfo ends up null without an
            // exception the call still reports success; only this log entry shows the null.
            LogMethodParams(MethodParametersType.Response,
				"attrTypeInfo", "<AttrTypeInfo" + ((attrTypeInfo == null) ? ", null" : "") + ">");

            return serviceResult;
        }

        // AttrTypeGetList

        [WebMethod(Description = @"Retrieves all attribute types (of all packages).")]
        public ServiceResult AttrTypeGetList(
			[XmlElement("AuthTicket")] string authTicket,
			[XmlElement("AttrTypeList")] out AttrTypeInfo[] attrTypeList,
			[XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("AttrTypeGetList");
            // Called with no name/value pairs because the ticket is the only input, and the ticket
            // is not written to the log by any method here.
            LogMethodParams(MethodParametersType.Request);

            ServiceResult serviceResult = null;
			authTicketUpdate = authTicket;
			// Starts null so the out parameter is assigned on the failure path as well.
			attrTypeList = null;

            try {
				// Authenticate user and update ticket.

				this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				// Create service object stack.

				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				// Call service method.

				RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo[] coreAttrTypeList = null;
				// Nothing needs converting on the way in; the service fills the domain array
				// through its out parameter.
				service.AttrTypeGetList(out coreAttrTypeList);

				// The whole array is converted in one call; if this throws, attrTypeList stays
				// null in the failed response.
				attrTypeList = Convert.ToWS_Array_AttrTypeInfo(coreAttrTypeList);
			}
            catch (Exception exception) {
				// This method handles all internal exception of Service.

                LogException("AttrTypeGetList", exception);

				serviceResult = this.CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                return serviceResult;
            }

            serviceResult = this.CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Logs the array length rather than its items: three attribute types log as "<Array,
            // Length=3>", and a null list logs as "<Array, null>".
            LogMethodParams(MethodParametersType.Response,
				"attrTypeList", "<Array, " + ((attrTypeList == null) ? "null" : "Length=" + attrTypeList.Length.ToString()) + ">");

            return serviceResult;
        }

        // AttrTypeGetWhereUsedList

        [WebMethod(Description = @"Retrieves the list of attribute definitions (of object types and relationship types) that use a specific attribute type.")]
        public ServiceResult AttrTypeGetWhereUsedList(
			[XmlElement("AuthTicket")] string authTicket,
			[XmlElement("Id")] string id,
			[XmlElement("ObjAttrDefs")] out AttrDefInfo[] objAttrDefs,
			[XmlElement("RelAttrDefs")] out RelAttrDefInfo[] relAttrDefs,
			[XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("AttrTypeGetWhereUsedList");
            LogMethodParams(MethodParametersType.Request,
				"id", "[" + id + "]");

            ServiceResult serviceResult = null;
			authTicketUpdate = authTicket;
			// Both lists start null so each is assigned on the failure path.
			objAttrDefs = null;
			relAttrDefs = null;

            try {
				// Authenticate user and update ticket.

				this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				// Create service object stack.

				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				// Call service method.

				string coreId = Convert.ToCore_String(id);

				RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo[] coreObjAttrDefs = null;
				RaltaDor.IceNet.Domain.Development.Service.RelAttrDefInfo[] coreRelAttrDefs = null;
				// One service call fills two separate lists, one of attribute definitions on
				// object types and one on relationship types.
				service.AttrTypeGetWhereUsedList(coreId, out coreObjAttrDefs, out coreRelAttrDefs);

				// The two conversions run in order. If the second one throws, objAttrDefs has
				// already been assigned and is returned alongside the failed result.
				objAttrDefs = Convert.ToWS_Array_AttrDefInfo(coreObjAttrDefs);
				relAttrDefs = Convert.ToWS_Array_RelAttrDefInfo(coreRelAttrDefs);
			}
            catch (Exception exception) {
				// This method handles all internal exception of Service.

                LogException("AttrTypeGetWhereUsedList", exception);

				serviceResult = this.CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                return serviceResult;
            }

            serviceResult = this.CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Each list is logged on its own, so one can show a length while the other shows null,
            // e.g. "<Array, Length=2>" and "<Array, null>".
            LogMethodParams(MethodParametersType.Response,
				"objAttrDefs", "<Array, " + ((objAttrDefs == null) ? "null" : "Length=" + objAttrDefs.Length.ToString()) + ">",
				"relAttrDefs", "<Array, " + ((relAttrDefs == null) ? "null" : "Length=" + relAttrDefs.Length.ToString()) + ">");

            return serviceResult;
        }

        // AttrTypeMoveTo

        [WebMethod(Description = @"Moves an attribute type to another package.")]
        public ServiceResult AttrTypeMoveTo(
			[XmlElement("AuthTicket")] string authTicket,
			[XmlElement("Id")] string id,
			[XmlElement("PackageId")] string packageId,
			[XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("AttrTypeMoveTo");
            LogMethodParams(MethodParametersType.Request,
				"id", "[" + id + "]",
				"packageId", "[" + packageId + "]");

            ServiceResult serviceResult = null;
			// The method returns no data besides the ticket, so only authTicketUpdate needs an
			// initial value.
			authTicketUpdate = authTicket;

            try {
				// Authenticate user and update ticket.

				this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				// Create service object stack.

				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				// Call service method.

				string coreId = Convert.ToCore_String(id);
				string corePackageId = Convert.ToCore_String(packageId);
				// Both IDs are converted before the call and passed in the order attribute type,
				// then target package.
				service.AttrTypeMoveTo(coreId, corePackageId);
			}
            catch (Exception exception) {
				// This method handles all internal exception of Service.

                LogException("AttrTypeMoveTo", exception);

				serviceResult = this.CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                return serviceResult;
            }

            serviceResult = this.CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // The response entry carries no values because nothing besides the ticket is returned.
            LogMethodParams(MethodParametersType.Response);

            return serviceResult;
        }

        // AttrTypeRemoveEnumValue

        [WebMethod(Description = @"Removes a reference value from an attribute type. This is only allowed if the value type is [Enum].")]
        public ServiceResult AttrTypeRemoveEnumValue(
			[XmlElement("AuthTicket")] string authTicket,
			[XmlElement("Id")] string id,
			[XmlElement("EnumValue")] string enumValue,
			[XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("AttrTypeRemoveEnumValue");
            // The value to remove is logged in brackets next to the ID, so the log shows exactly
            // which value was targeted.
            LogMethodParams(MethodParametersType.Request,
				"id", "[" + id + "]",
				"enumValue", "[" + enumValue + "]");

            ServiceResult serviceResult = null;
			authTicketUpdate = authTicket;

            try {
				// Authenticate user and update ticket.

				this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				// Create service object stack.

				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				// Call service method.

				string coreId = Convert.ToCore_String(id);
				string coreEnumValue = Convert.ToCore_String(enumValue);
				// This method does not check the attribute type's value type itself; if the
				// service rejects the call by throwing, the caller gets a failed result.
				service.AttrTypeRemoveEnumValue(coreId, coreEnumValue);
			}
            catch (Exception exception) {
				// This method handles all internal exception of Service.

                LogException("AttrTypeRemoveEnumValue", exception);

				serviceResult = this.CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                return serviceResult;
            }

            serviceResult = this.CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);

            return serviceResult;
        }

        // AttrTypeSetEnumValueIndices

        [WebMethod(Description = @"Sets the ordering sequence of the reference values. This is only allowed if the value type is [Enum]. All values must be included in the [EnumValueList] parameter.")]
        public ServiceResult AttrTypeSetEnumValueIndices(
			[XmlElement("AuthTicket")] string authTicket,
			[XmlElement("Id")] string id,
			[XmlElement("EnumValueList")] string[] enumValueList,
			[XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("AttrTypeSetEnumValueIndices");
            // Only the list length is logged, e.g. four values log as "<Array, Length=4>". The
            // null check keeps the logging from throwing when the client omits the list.
            LogMethodParams(MethodParametersType.Request,
				"id", "[" + id + "]",
				"enumValueList", "<Array, " + ((enumValueList == null) ? "null" : "Length=" + enumValueList.Length.ToString()) + ">");

            ServiceResult serviceResult = null;
			authTicketUpdate = authTicket;

            try {
				// Authenticate user and update ticket.

				this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				// Create service object stack.

				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				// Call service method.

				string coreId = Convert.ToCore_String(id);
				// The array is converted as a whole. This method does not itself check that every
				// value is listed.
				string[] coreEnumValueList = Convert.ToCore_Array_String(enumValueList);
				service.AttrTypeSetEnumValueIndices(coreId, coreEnumValueList);
			}
            catch (Exception exception) {
				// This method handles all internal exception of Service.

                LogException("AttrTypeSetEnumValueIndices", exception);

				serviceResult = this.CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                return serviceResult;
            }

            serviceResult = this.CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);

            return serviceResult;
        }

        // AttrTypeUpdate
        [WebMethod(Description = @"Updates the properties of an attribute type.")]
        public ServiceResult AttrTypeUpdate(
			[XmlElement("AuthTicket")] string authTicket,
			[XmlElement("AttrTypeInfo")] AttrTypeInfo attrTypeInfo,
			[XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("AttrTypeUpdate");
            // Logs only whether attrTypeInfo is null, not its fields.
            LogMethodParams(MethodParametersType.Request,
				"attrTypeInfo", "<AttrTypeInfo" + ((attrTypeInfo == null) ? ", null" : "") + ">");

            ServiceResult serviceResult = null;
			authTicketUpdate = authTicket;

            try {
				// Authenticate user and update ticket.

				this.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				// Create service object stack.

				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				// Call service method.

				RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo coreAttrTypeInfo = Convert.ToCore_AttrTypeInfo(attrTypeInfo);
				// The web-service object is converted to the domain type first, so a conversion
				// failure stops the update before the service is called.
				service.AttrTypeUpdate(coreAttrTypeInfo);
			}
            catch (Exception exception) {
				// This method handles all internal exception of Service.

                LogException("AttrTypeUpdate", exception);

                serviceResult = this.CreateServiceResultFailed(exception);
                LogServiceResult(serviceResult);

                return serviceResult;
            }

            serviceResult = this.CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);

            return serviceResult;
        }
    }
}
