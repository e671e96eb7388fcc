/*
 * Adapts the SDK's authorization provider interface to the IceNet core by forwarding every call to
 * AuthorizationCache with its arguments unchanged. The class holds no fields, so instances are
 * interchangeable and all results depend on AuthorizationCache alone. Methods come in pairs:
 * HasAuthorization and HasQualification return a bool answer, while CheckAuthorization and
 * CheckQualification return nothing and leave any response to a failed check to
 * AuthorizationCache.
 */
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;


namespace RaltaDor.IceNet.Web.Rest.Providers
{
	/// <summary>
	/// Provider for the IceNet authorization system.
	/// </summary>
	internal class AuthorizationProvider : IAuthorizationProvider
	{
		#region ***** Construction Code *****
		/// <summary>
		/// Construction.
		/// </summary>
		public AuthorizationProvider()
		{
		}
		#endregion


		#region ***** #require RaltaDor.IceNet.Sdk.Service.IAuthorizationProvider *****
		/// <summary>
		/// Folder-level check; the required level is passed through as given, with no range
		/// checking here.
		/// </summary>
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


		/// <summary>
		/// Checks by profile name instead of an object; a null or empty name reaches
		/// AuthorizationCache unchanged.
		/// </summary>
		public bool HasAuthorization(string profileName, int requiredAuthLevel)
		{
			return AuthorizationCache.HasAuthorization(profileName, requiredAuthLevel);
		}


		/// <summary>
		/// Generic form that names the item by its AuthorizedItemType and an id string rather than
		/// by an object reference.
		/// </summary>
		public bool HasAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
		{
			return AuthorizationCache.HasAuthorization(itemType, itemId, requiredAuthLevel);
		}


		/// <summary>
		/// Qualifications are tested by name, separately from numeric authorization levels.
		/// </summary>
		public bool HasQualification(IObject pObject, string qualificationName)
		{
			return AuthorizationCache.HasQualification(pObject, qualificationName);
		}


		public bool HasQualification(IFolder pFolder, string qualificationName)
		{
			return AuthorizationCache.HasQualification(pFolder, qualificationName);
		}


		/// <summary>
		/// Check overloads mirror the HasAuthorization overloads one to one but return no result,
		/// so any refusal can only surface from within AuthorizationCache.
		/// </summary>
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


		public void CheckAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
		{
			AuthorizationCache.CheckAuthorization(itemType, itemId, requiredAuthLevel);
		}


		/// <summary>
		/// Same forwarding for qualifications, with object and folder overloads only.
		/// </summary>
		public void CheckQualification(IObject pObject, string qualificationName)
		{
			AuthorizationCache.CheckQualification(pObject, qualificationName);
		}


		public void CheckQualification(IFolder pFolder, string qualificationName)
		{
			AuthorizationCache.CheckQualification(pFolder, qualificationName);
		}
		#endregion
	}
}
