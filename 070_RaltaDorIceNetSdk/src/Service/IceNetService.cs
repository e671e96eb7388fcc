/*
 * Base class for services that make authorization decisions for one user name. A service gets its
 * repository and user name lazily through InfrastructureProvider, which raises
 * RequestInfrastructureProvider and caches the reply, so a handler must be attached before first
 * use. An optional authorization provider is fetched the same way. When no authorization provider
 * is supplied, every Has and Check method falls back to the repository with the service's user
 * name. The token methods serialize and verify ServiceAuthorizationToken values bound to that same
 * user name and repository.
 */
using System;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.Sdk.Service
{
	/// <summary>
	/// A handler of RequestInfrastructureProvider fills this in, and the service reads the field
	/// back after raising the event.
	/// </summary>
	public class RequestInfrastructureProviderEventArgs : EventArgs
	{
		public IInfrastructureProvider InfrastructureProvider;
	}

	/// <summary>
	/// A handler of RequestAuthorizationProvider fills this in; leaving it null keeps the
	/// repository fallback.
	/// </summary>
	public class RequestAuthorizationProviderEventArgs : EventArgs
	{
		public IAuthorizationProvider AuthorizationProvider;
	}

	public abstract class IceNetService
	{
		#region Member and methods

		/// <summary>
		/// Holds the cached reply of the RequestInfrastructureProvider handlers, and stays null
		/// until the first read of InfrastructureProvider.
		/// </summary>
		private IInfrastructureProvider _infrastructureProvider = null;
		internal IInfrastructureProvider InfrastructureProvider
		{
			get
			{
				// If a handler leaves the field null, nothing is cached and the event is raised
				// again on the next read.
				if (_infrastructureProvider == null)
				{
					// With no handler, no provider can be obtained, so the first read of
					// Repository or IceNetUserName throws here.
					if (RequestInfrastructureProvider == null)
					{
						throw new ApplicationException("IceNetService error: no RequestInfrastructureProvider handler registered.");
					}
					var e = new RequestInfrastructureProviderEventArgs();
					// If several handlers are attached, each runs in order and the value set by
					// the last one is kept.
					RequestInfrastructureProvider(this, e);
					_infrastructureProvider = e.InfrastructureProvider;
				}
				return _infrastructureProvider;
			}
		}


		/// <summary>
		/// This provider is optional, unlike the infrastructure provider; null means decisions are
		/// made by the repository.
		/// </summary>
		private IAuthorizationProvider _authorizationProvider = null;

		internal IAuthorizationProvider AuthorizationProvider
		{
			get
			{
				// Having no handler is allowed, and the property then stays null. A null reply is
				// not cached, so any handlers are asked again on each read.
				if (_authorizationProvider == null && RequestAuthorizationProvider != null)
				{
					var e = new RequestAuthorizationProviderEventArgs();
					RequestAuthorizationProvider(this, e);
					_authorizationProvider = e.AuthorizationProvider;
				}
				return _authorizationProvider;
			}
		}

		/// <summary>
		/// The adapter classes attach handlers here, and each handler sets InfrastructureProvider
		/// on the event arguments.
		/// </summary>
		public event EventHandler<RequestInfrastructureProviderEventArgs> RequestInfrastructureProvider;
		public event EventHandler<RequestAuthorizationProviderEventArgs> RequestAuthorizationProvider;

		/// <summary>
		/// Both properties go through InfrastructureProvider, so the first access to either one
		/// raises the event.
		/// </summary>
		public IDatabaseRepository Repository
		{
			get { return InfrastructureProvider.Repository; }
		}

		public string IceNetUserName
		{
			get { return InfrastructureProvider.IceNetUserName; }
		}

		#endregion
		#region Issuing and checking authorization tokens

		/// <summary>
		/// Uses a fixed expiration span of 30 minutes.
		/// </summary>
		public string CreateAuthorizationToken(string subject, string subjectParameter)
		{
			return CreateAuthorizationToken(subject, subjectParameter, TimeSpan.FromMinutes(30));
		}

		public string CreateAuthorizationToken(string subject, string subjectParameter, TimeSpan expiration)
		{
			// The token carries the current IceNetUserName, and the repository is passed to
			// Serialize.
			return new ServiceAuthorizationToken(IceNetUserName, subject, subjectParameter, expiration).Serialize(Repository);
		}


		/// <summary>
		/// Verification is done by ServiceAuthorizationToken.CheckAuthorization against the current
		/// user name and fixed expected values; this method returns nothing.
		/// </summary>
		public void CheckAuthorizationToken(string token, string expectedSubject, string expectedSubjectParameter)
		{
			ServiceAuthorizationToken.CheckAuthorization(Repository, token, IceNetUserName, expectedSubject, expectedSubjectParameter);
		}


		/// <summary>
		/// Passes the caller's two-string delegate on in place of fixed expected subject and
		/// parameter values.
		/// </summary>
		public void CheckAuthorizationToken(string token, Action<string, string> dCheckSubjectAndParameter)
		{
			ServiceAuthorizationToken.CheckAuthorization(Repository, token, IceNetUserName, dCheckSubjectAndParameter);
		}


		#endregion
		#region Checking security of IceNetUserName

		#region Has - methods

		/// <summary>
		/// Every Has method follows one rule. With an authorization provider, the provider decides
		/// without being given the user name; without one, the repository decides for
		/// IceNetUserName. Reading AuthorizationProvider here may raise
		/// RequestAuthorizationProvider.
		/// </summary>
		public bool HasAuthorization(IFolder pFolder, int requiredAuthLevel)
		{
			return (AuthorizationProvider == null ? Repository.HasAuthorization(pFolder, IceNetUserName, requiredAuthLevel) : AuthorizationProvider.HasAuthorization(pFolder, requiredAuthLevel));

		}

		public bool HasAuthorization(IObject pObject, int requiredAuthLevel)
		{
			return (AuthorizationProvider == null ? Repository.HasAuthorization(pObject, IceNetUserName, requiredAuthLevel) : AuthorizationProvider.HasAuthorization(pObject, requiredAuthLevel));

		}

		public bool HasAuthorization(IPackage pPackage, int requiredAuthLevel)
		{
			return (AuthorizationProvider == null ? Repository.HasAuthorization(pPackage, IceNetUserName, requiredAuthLevel) : AuthorizationProvider.HasAuthorization(pPackage, requiredAuthLevel));

		}

		public bool HasAuthorization(IParty pParty, int requiredAuthLevel)
		{
			return (AuthorizationProvider == null ? Repository.HasAuthorization(pParty, IceNetUserName, requiredAuthLevel) : AuthorizationProvider.HasAuthorization(pParty, requiredAuthLevel));

		}

		public bool HasAuthorization(string profileName, int requiredAuthLevel)
		{
			return (AuthorizationProvider == null ? Repository.HasAuthorization(profileName, IceNetUserName, requiredAuthLevel) : AuthorizationProvider.HasAuthorization(profileName, requiredAuthLevel));

		}

		/// <summary>
		/// Addresses the item by type and id instead of by object.
		/// </summary>
		public bool HasAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
		{
			return (AuthorizationProvider == null ? Repository.HasAuthorization(itemType, itemId, IceNetUserName, requiredAuthLevel) : AuthorizationProvider.HasAuthorization(itemType, itemId, requiredAuthLevel));

		}


		public bool HasQualification(IObject pObject, string qualificationName)
		{
			return (AuthorizationProvider == null ? Repository.HasQualification(pObject, IceNetUserName, qualificationName) : AuthorizationProvider.HasQualification(pObject, qualificationName));

		}

		public bool HasQualification(IFolder pFolder, string qualificationName)
		{
			return (AuthorizationProvider == null ? Repository.HasQualification(pFolder, IceNetUserName, qualificationName) : AuthorizationProvider.HasQualification(pFolder, qualificationName));

		}

		/// <summary>
		/// Because of params, zero or more names can be passed, and the array is forwarded as
		/// received.
		/// </summary>
		public bool HasPolicyQualification(IObject pObject, params string[] aQualificationNames)
		{
			return (AuthorizationProvider == null ? Repository.HasPolicyQualification(pObject, IceNetUserName, aQualificationNames) : AuthorizationProvider.HasPolicyQualification(pObject, aQualificationNames));

		}

		#endregion

		#region Check - methods
		/// <summary>
		/// The Check methods make the same provider-or-repository choice as the Has methods but
		/// return nothing, so the called method decides how a failure is reported.
		/// </summary>
		public void CheckAuthorization(IFolder pFolder, int requiredAuthLevel)
		{
			// AuthorizationProvider is read once for the test and again in the provider branch;
			// once non-null, it is cached, so both reads give the same object.
			if (AuthorizationProvider == null)
				Repository.CheckAuthorization(pFolder, IceNetUserName, requiredAuthLevel);
			else
				AuthorizationProvider.CheckAuthorization(pFolder, requiredAuthLevel);

		}


		public void CheckAuthorization(IObject pObject, int requiredAuthLevel)
		{
			if (AuthorizationProvider == null)
				Repository.CheckAuthorization(pObject, IceNetUserName, requiredAuthLevel);
			else
				AuthorizationProvider.CheckAuthorization(pObject, requiredAuthLevel);

		}


		public void CheckAuthorization(IPackage pPackage, int requiredAuthLevel)
		{
			if (AuthorizationProvider == null)
				Repository.CheckAuthorization(pPackage, IceNetUserName, requiredAuthLevel);
			else
				AuthorizationProvider.CheckAuthorization(pPackage, requiredAuthLevel);

		}


		public void CheckAuthorization(IParty pParty, int requiredAuthLevel)
		{
			if (AuthorizationProvider == null)
				Repository.CheckAuthorization(pParty, IceNetUserName, requiredAuthLevel);
			else
				AuthorizationProvider.CheckAuthorization(pParty, requiredAuthLevel);

		}


		public void CheckAuthorization(string profileName, int requiredAuthLevel)
		{
			if (AuthorizationProvider == null)
				Repository.CheckAuthorization(profileName, IceNetUserName, requiredAuthLevel);
			else
				AuthorizationProvider.CheckAuthorization(profileName, requiredAuthLevel);

		}


		public void CheckAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
		{
			if (AuthorizationProvider == null)
				Repository.CheckAuthorization(itemType, itemId, IceNetUserName, requiredAuthLevel);
			else
				AuthorizationProvider.CheckAuthorization(itemType, itemId, requiredAuthLevel);

		}


		public void CheckQualification(IObject pObject, string qualificationName)
		{
			if (AuthorizationProvider == null)
				Repository.CheckQualification(pObject, IceNetUserName, qualificationName);
			else
				AuthorizationProvider.CheckQualification(pObject, qualificationName);

		}

		public void CheckQualification(IFolder pFolder, string qualificationName)
		{
			if (AuthorizationProvider == null)
				Repository.CheckQualification(pFolder, IceNetUserName, qualificationName);
			else
				AuthorizationProvider.CheckQualification(pFolder, qualificationName);

		}

		/// <summary>
		/// Like HasPolicyQualification, this forwards the params array unchanged to whichever side
		/// decides.
		/// </summary>
		public void CheckPolicyQualification(IObject pObject, params string[] aQualificationNames)
		{
			if (AuthorizationProvider == null)
				Repository.CheckPolicyQualification(pObject, IceNetUserName, aQualificationNames);
			else
				AuthorizationProvider.CheckPolicyQualification(pObject, aQualificationNames);

		}

		#endregion
		#endregion

	}
}
