/*
 * Supplies the supporting pieces shared by the web methods of this partial class: a static logger,
 * two provider adapters and the repository access used by the conversion layer.
 * InfrastructureProvider exposes the user name and repository of a ticket-based web service.
 * AuthorizationProvider forwards every authorization and qualification query to
 * AuthorizationCache, and Convert takes its repository from the running IceNet HTTP application.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Service.TicketBased;

namespace RaltaDor.IceNet.Studio.Web.Service
{
	public partial class StudioServiceWebService
	{
		/// <summary>
		/// One logger instance is shared by all instances of this class because the field is
		/// static.
		/// </summary>
		protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("svc.sb");

		/// <summary>
		/// The wrapped web service is stored, not its values, so IceNetUserName and Repository are
		/// read from it at the moment of access and reflect its state then.
		/// </summary>
		private class InfrastructureProvider : IInfrastructureProvider
		{
			private TicketBasedWebService webService;
			public InfrastructureProvider(TicketBasedWebService webService)
			{
				this.webService = webService;
			}

			public string IceNetUserName
			{
				get { return webService.IceNetUserName; }
			}

			public IDatabaseRepository Repository
			{
				get { return webService.Repository; }
			}
		}

		/// <summary>
		/// The provider holds no state. Each member passes its arguments unchanged to the matching
		/// static AuthorizationCache method, so the Has methods return the cache's answer as a bool
		/// and the Check methods return nothing.
		/// </summary>
		private class AuthorizationProvider : IAuthorizationProvider
		{
			public bool HasAuthorization(IFolder pFolder, int requiredAuthLevel)
			{
				return AuthorizationCache.HasAuthorization(pFolder, requiredAuthLevel);
			}

			public bool HasAuthorization(IObject pObject, int requiredAuthLevel)
			{
				return AuthorizationCache.HasAuthorization(pObject, requiredAuthLevel);
			}

			public bool HasAuthorization(IPackage pPackage, int requiredAuthLevel)
			{
				return AuthorizationCache.HasAuthorization(pPackage, requiredAuthLevel);
			}

			public bool HasAuthorization(IParty pParty, int requiredAuthLevel)
			{
				return AuthorizationCache.HasAuthorization(pParty, requiredAuthLevel);
			}

			public bool HasAuthorization(string profileName, int requiredAuthLevel)
			{
				return AuthorizationCache.HasAuthorization(profileName, requiredAuthLevel);
			}

			public bool HasAuthorization(RaltaDor.IceNet.Core.Database.AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
			{
				return AuthorizationCache.HasAuthorization(itemType, itemId, requiredAuthLevel);
			}

			public bool HasQualification(IObject pObject, string qualificationName)
			{
				return AuthorizationCache.HasQualification(pObject, qualificationName);
			}

			public bool HasQualification(IFolder pFolder, string qualificationName)
			{
				return AuthorizationCache.HasQualification(pFolder, qualificationName);
			}

			public bool HasPolicyQualification(IObject pObject, params string[] aQualificationNames)
			{
				return AuthorizationCache.HasPolicyQualification(pObject, aQualificationNames);
			}

			public void CheckAuthorization(IFolder pFolder, int requiredAuthLevel)
			{
				AuthorizationCache.CheckAuthorization(pFolder, requiredAuthLevel);
			}

			public void CheckAuthorization(IObject pObject, int requiredAuthLevel)
			{
				AuthorizationCache.CheckAuthorization(pObject, requiredAuthLevel);
			}

			public void CheckAuthorization(IPackage pPackage, int requiredAuthLevel)
			{
				AuthorizationCache.CheckAuthorization(pPackage, requiredAuthLevel);
			}

			public void CheckAuthorization(IParty pParty, int requiredAuthLevel)
			{
				AuthorizationCache.CheckAuthorization(pParty, requiredAuthLevel);
			}

			public void CheckAuthorization(string profileName, int requiredAuthLevel)
			{
				AuthorizationCache.CheckAuthorization(profileName, requiredAuthLevel);
			}

			public void CheckAuthorization(RaltaDor.IceNet.Core.Database.AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
			{
				AuthorizationCache.CheckAuthorization(itemType, itemId, requiredAuthLevel);
			}

			public void CheckQualification(IObject pObject, string qualificationName)
			{
				AuthorizationCache.CheckQualification(pObject, qualificationName);
			}

			public void CheckQualification(IFolder pFolder, string qualificationName)
			{
				AuthorizationCache.CheckQualification(pFolder, qualificationName);
			}

			public void CheckPolicyQualification(IObject pObject, params string[] aQualificationNames)
			{
				AuthorizationCache.CheckPolicyQualification(pObject, aQualificationNames);
			}
		}

		internal static partial class Convert
		{
			/// <summary>
			/// The repository is looked up through IceNetHttpApplication.Current on every access
			/// instead of being cached, so conversions use whatever application instance is current
			/// at call time.
			/// </summary>
			private static IDatabaseRepository Repository
			{
				get { return IceNetHttpApplication.Current.Repository; }
			}
		}
	}
}
