/*
 * Supplies the two provider objects an IceNetService asks for, one for authorization and one for
 * infrastructure. CachedAuthorizationProvider keeps no state and hands every Has and Check call,
 * with its arguments unchanged, to the static AuthorizationCache, so any instance answers the same
 * as any other. ControllerInfrastructureProvider wraps one IceNetApiController and reads the user
 * name and repository from it at each access instead of copying them. Both are created by the
 * event handlers that IceNetApiController.RegisterProviders attaches to a service.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Rest;


// --------------------------------------------------------------
// Provider classes
// --------------------------------------------------------------

/// <summary />
class CachedAuthorizationProvider : IAuthorizationProvider
{
    #region IAuthorizationProvider Members

    /// <summary>
    /// The Has overloads return the cache's boolean answer as it is; the int value is passed
    /// through untouched, so its meaning is whatever AuthorizationCache gives it.
    /// </summary>
    public bool HasAuthorization(IFolder destinationFolder, int authorizations)
    {
        return AuthorizationCache.HasAuthorization(destinationFolder, authorizations);
    }

    public bool HasAuthorization(IObject objectToCheck, int authorizations)
    {
        return AuthorizationCache.HasAuthorization(objectToCheck, authorizations);
    }

    public bool HasAuthorization(IPackage packageToCheck, int authorizations)
    {
        return AuthorizationCache.HasAuthorization(packageToCheck, authorizations);
    }

    public bool HasAuthorization(IParty partyToCheck, int authorizations)
    {
        return AuthorizationCache.HasAuthorization(partyToCheck, authorizations);
    }

    public bool HasAuthorization(string entityName, int authorizations)
    {
        return AuthorizationCache.HasAuthorization(entityName, authorizations);
    }

    public bool HasAuthorization(AuthorizedItemType itemType, string name, int authorizations)
    {
        return AuthorizationCache.HasAuthorization(itemType, name, authorizations);
    }

    public bool HasQualification(IObject objectToCheck, string qualificationName)
    {
        return AuthorizationCache.HasQualification(objectToCheck, qualificationName);
    }

    public bool HasQualification(IFolder folderToCheck, string qualificationName)
    {
        return AuthorizationCache.HasQualification(folderToCheck, qualificationName);
    }

    /// <summary>
    /// The whole params array is forwarded, so a call with no names reaches the cache as an empty
    /// array.
    /// </summary>
    public bool HasPolicyQualification(IObject objectToCheck, params string[] qualificationNames)
    {
        return AuthorizationCache.HasPolicyQualification(objectToCheck, qualificationNames);
    }

    /// <summary>
    /// The Check overloads mirror the Has ones but return nothing, so any sign of a failed check
    /// has to come from AuthorizationCache, since this wrapper adds no handling of its own.
    /// </summary>
    public void CheckAuthorization(IFolder destinationFolder, int authorizations)
    {
        AuthorizationCache.CheckAuthorization(destinationFolder, authorizations);
    }

    public void CheckAuthorization(IObject objectToCheck, int authorizations)
    {
        AuthorizationCache.CheckAuthorization(objectToCheck, authorizations);
    }

    public void CheckAuthorization(IPackage packageToCheck, int authorizations)
    {
        AuthorizationCache.CheckAuthorization(packageToCheck, authorizations);
    }

    public void CheckAuthorization(IParty partyToCheck, int authorizations)
    {
        AuthorizationCache.CheckAuthorization(partyToCheck, authorizations);
    }

    public void CheckAuthorization(string entityName, int authorizations)
    {
        AuthorizationCache.CheckAuthorization(entityName, authorizations);
    }

    public void CheckAuthorization(AuthorizedItemType itemType, string name, int authorizations)
    {
        AuthorizationCache.CheckAuthorization(itemType, name, authorizations);
    }

    public void CheckQualification(IObject objectToCheck, string qualificationName)
    {
        AuthorizationCache.CheckQualification(objectToCheck, qualificationName);
    }

    public void CheckQualification(IFolder folderToCheck, string qualificationName)
    {
        AuthorizationCache.CheckQualification(folderToCheck, qualificationName);
    }

    public void CheckPolicyQualification(IObject objectToCheck, params string[] qualificationNames)
    {
        AuthorizationCache.CheckPolicyQualification(objectToCheck, qualificationNames);
    }

    #endregion
}

// --------------------------------------------------------------

/// <summary />
class ControllerInfrastructureProvider : IInfrastructureProvider
{
    #region Initialization

    /// <summary>
    /// Stores the controller whose values this provider exposes; both properties read through it
    /// each time they are accessed.
    /// </summary>
    public ControllerInfrastructureProvider(IceNetApiController parent)
    {
        _parent = parent;
    }

    #endregion Initialization

    #region IInfrastructureProvider Members

    /// <summary>
    /// Returns the controller's user name, which the controller reads from
    /// IceNetHttpApplication.Current, so it reflects whatever SetIceNetUser last stored there.
    /// </summary>
    public string IceNetUserName
    {
        get
        {
            return _parent.IceNetUserName;
        }
    }

    /// <summary>
    /// Returns the controller's repository at call time; nothing is created or cached here.
    /// </summary>
    public IDatabaseRepository Repository
    {
        get
        {
            return _parent.Repository;
        }
    }

    #endregion IInfrastructureProvider Members

    private IceNetApiController _parent;
}
