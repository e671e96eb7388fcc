/*
 * Exposes party (user, group, role), membership and policy operations as SOAP web methods. Each
 * one is a thin wrapper with the same steps: log the request with passwords masked, pre-set its
 * out values, and check the auth ticket, which yields an updated ticket. It then gets a
 * StudioService from ServiceFactory, attaches this class's two provider handlers, maps the
 * web-facing arguments to domain types through Convert, and calls the service method of the same
 * name. Outputs are mapped back, and the method returns a passed ServiceResult. Any exception is
 * logged and returned as a failed ServiceResult instead of a SOAP fault.
 */
namespace RaltaDor.IceNet.Studio.Web.Service
{
	using System;
	using System.Web;
	using System.Web.Services;
	using System.Web.Services.Protocols;
	using System.Xml;
	using System.Xml.Serialization;
	using RaltaDor.IceNet.Domain.Development.Service;
	using RaltaDor.IceNet.Sdk.Service;
	using RaltaDor.IceNet.Web.Service.TicketBased;

	public partial class StudioServiceWebService : TicketBasedWebService
	{
		#region Web-Methods

		/// <summary>
		/// Sets or clears a party's password through StudioService.PartyChangePwd, with both values
		/// passed through unchanged after mapping. Only a ServiceResult and the refreshed ticket
		/// come back.
		/// </summary>
		[WebMethod(Description="Changes the password of a user.")]
		public ServiceResult PartyChangePwd([XmlElement("AuthTicket")]string authTicket,
			[XmlElement("Id")]string id,
			[XmlElement("Password")]string password,
			[XmlElement("NoPassword")]bool noPassword,
			[XmlElement("AuthTicketUpdate")]out string authTicketUpdate
		)
		{
			LogMethodHeader("PartyChangePwd");
			// The password is logged as a fixed mask, so its text never reaches the log;
			// noPassword is logged as True or False.
			LogMethodParams(MethodParametersType.Request,
				"id", "["+id+"]",
				"password", "<*******>",
				"noPassword", "["+noPassword.ToString()+"]"
			);
			ServiceResult serviceResult = null;
			// The out ticket must be assigned before the try, because the catch block returns it.
			// If authentication throws before writing it, the caller gets back the ticket it sent.
			authTicketUpdate = authTicket;
			try
			{
				// Authentication runs before any service work. If it throws, no service is created
				// and the catch returns a failed result.
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				// The handlers are attached before the service method runs, so the service can
				// raise these events during the call and be answered by this class's handlers.
				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
				// Convert input parameters
				string coreId = Convert.ToCore_String(id);
				string corePassword = Convert.ToCore_String(password);
				bool coreNoPassword = Convert.ToCore_Boolean(noPassword);
				// Convert is the project's mapping class, not System.Convert, because it provides
				// the ToCore_ and ToWS_ methods. Any exception from mapping or from the service
				// lands in the catch below.
				service.PartyChangePwd(coreId, corePassword, coreNoPassword);
			}
			catch (Exception exception)
			{
				LogException("PartyChangePwd", exception);
				// Failures become a ServiceResult rather than a thrown exception, so a SOAP client
				// always gets a normal response and must check the result. On this path the
				// response parameters are never logged.
				serviceResult = CreateServiceResultFailed(exception);
				LogServiceResult(serviceResult);
				return serviceResult;
			}
			// The passed result is created only after the whole try block finished without an
			// exception.
			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			// Nothing besides the ticket is returned here, so the response log carries no
			// name/value pairs.
			LogMethodParams(MethodParametersType.Response);
			return serviceResult;
		}

		/// <summary>
		/// Creates a party and returns its new id. The web-facing PartyType is mapped to the domain
		/// PartyType first, and id stays null unless the create call and the back-mapping both
		/// succeed.
		/// </summary>
		[WebMethod(Description="Creates a party (user, group or role).")]
		public ServiceResult PartyCreate([XmlElement("AuthTicket")]string authTicket,
			[XmlElement("Name")]string name,
			[XmlElement("PartyType")]PartyType partyType,
			[XmlElement("Description")]string description,
			[XmlElement("Password")]string password,
			[XmlElement("NoPassword")]bool noPassword,
			[XmlElement("ExternalId")]string externalId,
			[XmlElement("IsInactive")]bool isInactive,
			[XmlElement("Id")]out string id,
			[XmlElement("AuthTicketUpdate")]out string authTicketUpdate
		)
		{
			LogMethodHeader("PartyCreate");
			// Each value is wrapped in brackets, so an empty name logs as "[]" and a null one also
			// shows as "[]" through string concatenation. Only the password is masked.
			LogMethodParams(MethodParametersType.Request,
				"name", "["+name+"]",
				"partyType", "["+partyType.ToString()+"]",
				"description", "["+description+"]",
				"password", "<*******>",
				"noPassword", "["+noPassword.ToString()+"]",
				"externalId", "["+externalId+"]",
				"isInactive", "["+isInactive.ToString()+"]"
			);
			ServiceResult serviceResult = null;
			authTicketUpdate = authTicket;
			// Like the ticket, id must be assigned before the try so the early return in the catch
			// compiles.
			id = null;
			try
			{
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
				// Convert input parameters
				string coreName = Convert.ToCore_String(name);
				// The full name selects the domain PartyType, which is distinct from the
				// web-facing PartyType in the signature.
				RaltaDor.IceNet.Domain.Development.Service.PartyType corePartyType = Convert.ToCore_PartyType(partyType);
				string coreDescription = Convert.ToCore_String(description);
				string corePassword = Convert.ToCore_String(password);
				bool coreNoPassword = Convert.ToCore_Boolean(noPassword);
				string coreExternalId = Convert.ToCore_String(externalId);
				bool coreIsInactive = Convert.ToCore_Boolean(isInactive);
				string coreId = null;
				// The service reports the new id through its own out parameter, which is then
				// mapped to the web form.
				service.PartyCreate(coreName, corePartyType, coreDescription, corePassword, coreNoPassword, coreExternalId, coreIsInactive, out coreId);
				// Convert output parameters
				id = Convert.ToWS_String(coreId);
			}
			catch (Exception exception)
			{
				LogException("PartyCreate", exception);
				serviceResult = CreateServiceResultFailed(exception);
				LogServiceResult(serviceResult);
				return serviceResult;
			}
			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			// Only the success path logs the generated id, for example "[42]" if the service
			// returned "42".
			LogMethodParams(MethodParametersType.Response,
				"id", "["+id+"]"
			);
			return serviceResult;
		}

		/// <summary>
		/// Deletes the party with the given id through StudioService.PartyDelete. Apart from the
		/// ticket, only the ServiceResult comes back.
		/// </summary>
		[WebMethod(Description="Deletes a party.")]
		public ServiceResult PartyDelete([XmlElement("AuthTicket")]string authTicket,
			[XmlElement("Id")]string id,
			[XmlElement("AuthTicketUpdate")]out string authTicketUpdate
		)
		{
			LogMethodHeader("PartyDelete");
			LogMethodParams(MethodParametersType.Request,
				"id", "["+id+"]"
			);
			ServiceResult serviceResult = null;
			authTicketUpdate = authTicket;
			try
			{
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
				// Convert input parameters
				string coreId = Convert.ToCore_String(id);
				service.PartyDelete(coreId);
			}
			catch (Exception exception)
			{
				LogException("PartyDelete", exception);
				serviceResult = CreateServiceResultFailed(exception);
				LogServiceResult(serviceResult);
				return serviceResult;
			}
			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);
			return serviceResult;
		}

		/// <summary>
		/// Looks up one party by id and returns it as a web-facing PartyInfo, mapped from the
		/// domain PartyInfo the service fills.
		/// </summary>
		[WebMethod(Description="Retrieves information about a party (user, group or role).")]
		public ServiceResult PartyGetInfo([XmlElement("AuthTicket")]string authTicket,
			[XmlElement("Id")]string id,
			[XmlElement("PartyInfo")] out PartyInfo partyInfo,
			[XmlElement("AuthTicketUpdate")]out string authTicketUpdate
		)
		{
			LogMethodHeader("PartyGetInfo");
			LogMethodParams(MethodParametersType.Request,
				"id", "["+id+"]"
			);
			ServiceResult serviceResult = null;
			authTicketUpdate = authTicket;
			// The caller sees null here whenever the method fails, because the catch returns
			// before any value is assigned.
			partyInfo = null;
			try
			{
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
				// Convert input parameters
				string coreId = Convert.ToCore_String(id);
				// The local needs no initial value because the service fills it through an out
				// parameter.
				RaltaDor.IceNet.Domain.Development.Service.PartyInfo corePartyInfo;
				service.PartyGetInfo(coreId, out corePartyInfo);
				// Convert output parameters
				partyInfo = Convert.ToWS_PartyInfo(corePartyInfo);
			}
			catch (Exception exception)
			{
				LogException("PartyGetInfo", exception);
				serviceResult = CreateServiceResultFailed(exception);
				LogServiceResult(serviceResult);
				return serviceResult;
			}
			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			// Only the presence of the object is logged, as "<PartyInfo>" or "<PartyInfo, null>",
			// never its fields.
			LogMethodParams(MethodParametersType.Response,
				"partyInfo", "<PartyInfo"+(partyInfo==null?", null":"")+">"
			);
			return serviceResult;
		}

		/// <summary>
		/// Same flow as PartyGetInfo, but the party is found by name instead of by id.
		/// </summary>
		[WebMethod(Description="Retrieves information about a party (user, group or role) by name.")]
		public ServiceResult PartyGetInfoByName([XmlElement("AuthTicket")]string authTicket,
			[XmlElement("Name")]string name,
			[XmlElement("PartyInfo")] out PartyInfo partyInfo,
			[XmlElement("AuthTicketUpdate")]out string authTicketUpdate
		)
		{
			LogMethodHeader("PartyGetInfoByName");
			LogMethodParams(MethodParametersType.Request,
				"name", "["+name+"]"
			);
			ServiceResult serviceResult = null;
			authTicketUpdate = authTicket;
			partyInfo = null;
			try
			{
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
				// Convert input parameters
				string coreName = Convert.ToCore_String(name);
				RaltaDor.IceNet.Domain.Development.Service.PartyInfo corePartyInfo;
				service.PartyGetInfoByName(coreName, out corePartyInfo);
				// Convert output parameters
				partyInfo = Convert.ToWS_PartyInfo(corePartyInfo);
			}
			catch (Exception exception)
			{
				LogException("PartyGetInfoByName", exception);
				serviceResult = CreateServiceResultFailed(exception);
				LogServiceResult(serviceResult);
				return serviceResult;
			}
			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response,
				"partyInfo", "<PartyInfo"+(partyInfo==null?", null":"")+">"
			);
			return serviceResult;
		}

		/// <summary>
		/// Returns an array of parties selected by the domain PartyRole mapped from queryRole and
		/// by partyId. The array is mapped element-wise by ToWS_Array_PartyInfo.
		/// </summary>
		[WebMethod(Description="Retrieves a list of parties (users, groups or roles).")]
		public ServiceResult PartyGetList([XmlElement("AuthTicket")]string authTicket,
			[XmlElement("QueryRole")]PartyRole queryRole,
			[XmlElement("PartyId")]string partyId,
			[XmlElement("PartyInfo")] out PartyInfo[] partyInfo,
			[XmlElement("AuthTicketUpdate")]out string authTicketUpdate
		)
		{
			LogMethodHeader("PartyGetList");
			LogMethodParams(MethodParametersType.Request,
				"queryRole", "["+queryRole.ToString()+"]",
				"partyId", "["+partyId+"]"
			);
			ServiceResult serviceResult = null;
			authTicketUpdate = authTicket;
			partyInfo = null;
			try
			{
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
				// Convert input parameters
				RaltaDor.IceNet.Domain.Development.Service.PartyRole coreQueryRole = Convert.ToCore_PartyRole(queryRole);
				string corePartyId = Convert.ToCore_String(partyId);
				RaltaDor.IceNet.Domain.Development.Service.PartyInfo[] corePartyInfo = null;
				service.PartyGetList(coreQueryRole, corePartyId, out corePartyInfo);
				// Convert output parameters
				partyInfo = Convert.ToWS_Array_PartyInfo(corePartyInfo);
			}
			catch (Exception exception)
			{
				LogException("PartyGetList", exception);
				serviceResult = CreateServiceResultFailed(exception);
				LogServiceResult(serviceResult);
				return serviceResult;
			}
			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			// The array is logged only by size, for example "<Array, Length=3>" for three entries
			// or "<Array, null>" when none was returned.
			LogMethodParams(MethodParametersType.Response,
				"partyInfo", "<Array, " + (partyInfo==null?"null":"Length="+partyInfo.Length.ToString()) + ">"
			);
			return serviceResult;
		}

		/// <summary>
		/// Adds a membership in which the first id is the including party and the second the
		/// included one. Swapping them asks the service for the reverse membership.
		/// </summary>
		[WebMethod(Description="Creates a membership.")]
		public ServiceResult PartyInclude([XmlElement("AuthTicket")]string authTicket,
			[XmlElement("IncludingPartyId")]string includingPartyId,
			[XmlElement("IncludedPartyId")]string includedPartyId,
			[XmlElement("AuthTicketUpdate")]out string authTicketUpdate
		)
		{
			LogMethodHeader("PartyInclude");
			LogMethodParams(MethodParametersType.Request,
				"includingPartyId", "["+includingPartyId+"]",
				"includedPartyId", "["+includedPartyId+"]"
			);
			ServiceResult serviceResult = null;
			authTicketUpdate = authTicket;
			try
			{
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
				// Convert input parameters
				string coreIncludingPartyId = Convert.ToCore_String(includingPartyId);
				string coreIncludedPartyId = Convert.ToCore_String(includedPartyId);
				// Argument order matches the web method: including party first, included party
				// second.
				service.PartyInclude(coreIncludingPartyId, coreIncludedPartyId);
			}
			catch (Exception exception)
			{
				LogException("PartyInclude", exception);
				serviceResult = CreateServiceResultFailed(exception);
				LogServiceResult(serviceResult);
				return serviceResult;
			}
			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);
			return serviceResult;
		}

		/// <summary>
		/// Removes a membership. It takes the same pair of ids in the same order as PartyInclude.
		/// </summary>
		[WebMethod(Description="Removes a membership.")]
		public ServiceResult PartyRemove([XmlElement("AuthTicket")]string authTicket,
			[XmlElement("IncludingPartyId")]string includingPartyId,
			[XmlElement("IncludedPartyId")]string includedPartyId,
			[XmlElement("AuthTicketUpdate")]out string authTicketUpdate
		)
		{
			LogMethodHeader("PartyRemove");
			LogMethodParams(MethodParametersType.Request,
				"includingPartyId", "["+includingPartyId+"]",
				"includedPartyId", "["+includedPartyId+"]"
			);
			ServiceResult serviceResult = null;
			authTicketUpdate = authTicket;
			try
			{
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
				// Convert input parameters
				string coreIncludingPartyId = Convert.ToCore_String(includingPartyId);
				string coreIncludedPartyId = Convert.ToCore_String(includedPartyId);
				service.PartyRemove(coreIncludingPartyId, coreIncludedPartyId);
			}
			catch (Exception exception)
			{
				LogException("PartyRemove", exception);
				serviceResult = CreateServiceResultFailed(exception);
				LogServiceResult(serviceResult);
				return serviceResult;
			}
			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);
			return serviceResult;
		}

		/// <summary>
		/// Writes back a whole PartyInfo by mapping it to the domain type and calling
		/// StudioService.PartyUpdate.
		/// </summary>
		[WebMethod(Description="Updates a party.")]
		public ServiceResult PartyUpdate([XmlElement("AuthTicket")]string authTicket,
			[XmlElement("PartyInfo")]PartyInfo partyInfo,
			[XmlElement("AuthTicketUpdate")]out string authTicketUpdate
		)
		{
			LogMethodHeader("PartyUpdate");
			// A null PartyInfo from the client is logged as "<PartyInfo, null>" and still passed
			// on to the mapping below.
			LogMethodParams(MethodParametersType.Request,
				"partyInfo", "<PartyInfo"+(partyInfo==null?", null":"")+">"
			);
			ServiceResult serviceResult = null;
			authTicketUpdate = authTicket;
			try
			{
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
				// Convert input parameters
				RaltaDor.IceNet.Domain.Development.Service.PartyInfo corePartyInfo = Convert.ToCore_PartyInfo(partyInfo);
				service.PartyUpdate(corePartyInfo);
			}
			catch (Exception exception)
			{
				LogException("PartyUpdate", exception);
				serviceResult = CreateServiceResultFailed(exception);
				LogServiceResult(serviceResult);
				return serviceResult;
			}
			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);
			return serviceResult;
		}

		/// <summary>
		/// Takes no data but still checks the ticket and calls StudioService.Ping. A passed result
		/// therefore means the ticket was accepted and the service call succeeded, and the caller
		/// also gets the updated ticket.
		/// </summary>
		[WebMethod]
		public ServiceResult Ping(
			[XmlElement("AuthTicket")]string authTicket,
			[XmlElement("AuthTicketUpdate")]out string authTicketUpdate
		)
		{
			LogMethodHeader("Ping");
			// Only the header and an empty request entry are logged, because the ticket itself is
			// not written to the log.
			LogMethodParams(MethodParametersType.Request);
			ServiceResult serviceResult = null;
			authTicketUpdate = authTicket;
			try
			{
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
				service.Ping();
			}
			catch (Exception exception)
			{
				LogException("Ping", exception);
				serviceResult = CreateServiceResultFailed(exception);
				LogServiceResult(serviceResult);
				return serviceResult;
			}
			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);
			return serviceResult;
		}

		/// <summary>
		/// Assigns the object with objectId to the policy with policyId by calling
		/// StudioService.PolicyAddObject with both mapped ids.
		/// </summary>
		[WebMethod(Description="Adds an object to a policy if it is not assigned to the policy.")]
		public ServiceResult PolicyAddObject([XmlElement("AuthTicket")]string authTicket,
			[XmlElement("PolicyId")]string policyId,
			[XmlElement("ObjectId")]string objectId,
			[XmlElement("AuthTicketUpdate")]out string authTicketUpdate
		)
		{
			LogMethodHeader("PolicyAddObject");
			LogMethodParams(MethodParametersType.Request,
				"policyId", "["+policyId+"]",
				"objectId", "["+objectId+"]"
			);
			ServiceResult serviceResult = null;
			authTicketUpdate = authTicket;
			try
			{
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
				// Convert input parameters
				string corePolicyId = Convert.ToCore_String(policyId);
				string coreObjectId = Convert.ToCore_String(objectId);
				// Policy id comes first and object id second, the same order as the web
				// parameters.
				service.PolicyAddObject(corePolicyId, coreObjectId);
			}
			catch (Exception exception)
			{
				LogException("PolicyAddObject", exception);
				serviceResult = CreateServiceResultFailed(exception);
				LogServiceResult(serviceResult);
				return serviceResult;
			}
			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);
			return serviceResult;
		}

		/// <summary>
		/// Creates a policy class from a name, a display name and a description. The new id comes
		/// back the same way as in PartyCreate.
		/// </summary>
		[WebMethod(Description="Creates a policy class.")]
		public ServiceResult PolicyClassCreate([XmlElement("AuthTicket")]string authTicket,
			[XmlElement("Name")]string name,
			[XmlElement("DisplayName")]string displayName,
			[XmlElement("Description")]string description,
			[XmlElement("Id")]out string id,
			[XmlElement("AuthTicketUpdate")]out string authTicketUpdate
		)
		{
			LogMethodHeader("PolicyClassCreate");
			LogMethodParams(MethodParametersType.Request,
				"name", "["+name+"]",
				"displayName", "["+displayName+"]",
				"description", "["+description+"]"
			);
			ServiceResult serviceResult = null;
			authTicketUpdate = authTicket;
			// Pre-set so the failure path can return with id still null.
			id = null;
			try
			{
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
				// Convert input parameters
				string coreName = Convert.ToCore_String(name);
				string coreDisplayName = Convert.ToCore_String(displayName);
				string coreDescription = Convert.ToCore_String(description);
				string coreId = null;
				// The service reports the id through coreId, which is mapped back only if this
				// call returns normally.
				service.PolicyClassCreate(coreName, coreDisplayName, coreDescription, out coreId);
				// Convert output parameters
				id = Convert.ToWS_String(coreId);
			}
			catch (Exception exception)
			{
				LogException("PolicyClassCreate", exception);
				serviceResult = CreateServiceResultFailed(exception);
				LogServiceResult(serviceResult);
				return serviceResult;
			}
			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response,
				"id", "["+id+"]"
			);
			return serviceResult;
		}

		/// <summary>
		/// Destroys the policy class with the given id through StudioService.PolicyClassDestroy.
		/// Apart from the ticket, only a ServiceResult is returned.
		/// </summary>
		[WebMethod(Description="Destroys a policy class.")]
		public ServiceResult PolicyClassDestroy([XmlElement("AuthTicket")]string authTicket,
			[XmlElement("Id")]string id,
			[XmlElement("AuthTicketUpdate")]out string authTicketUpdate
		)
		{
			LogMethodHeader("PolicyClassDestroy");
			LogMethodParams(MethodParametersType.Request,
				"id", "["+id+"]"
			);
			ServiceResult serviceResult = null;
			authTicketUpdate = authTicket;
			try
			{
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(RequestAuthorizationProvider);
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
				// Convert input parameters
				string coreId = Convert.ToCore_String(id);
				service.PolicyClassDestroy(coreId);
			}
			catch (Exception exception)
			{
				LogException("PolicyClassDestroy", exception);
				serviceResult = CreateServiceResultFailed(exception);
				LogServiceResult(serviceResult);
				return serviceResult;
			}
			// The same success tail as the other methods: create, log, log the empty response,
			// return.
			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);
			return serviceResult;
		}

		#endregion
	}
}
