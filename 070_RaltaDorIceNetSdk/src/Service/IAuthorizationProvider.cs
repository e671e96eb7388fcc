using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Sdk.Service
{
    /// <summary>
    /// Provides authorization and qualification checks.
    /// </summary>
    public interface IAuthorizationProvider
    {
        /// <summary>
        /// Returns true if the folder grants the required authorization level.
        /// </summary>
        bool HasAuthorization(IFolder pFolder, int requiredAuthLevel);

        /// <summary>
        /// Returns true if the object grants the required authorization level.
        /// </summary>
        bool HasAuthorization(IObject pObject, int requiredAuthLevel);

        /// <summary>
        /// Returns true if the package grants the required authorization level.
        /// </summary>
        bool HasAuthorization(IPackage pPackage, int requiredAuthLevel);

        /// <summary>
        /// Returns true if the party grants the required authorization level.
        /// </summary>
        bool HasAuthorization(IParty pParty, int requiredAuthLevel);

        /// <summary>
        /// Returns true if the profile grants the required authorization level.
        /// </summary>
        bool HasAuthorization(string profileName, int requiredAuthLevel);

        /// <summary>
        /// Returns true if the authorized item grants the required authorization level.
        /// </summary>
        bool HasAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel);

        /// <summary>
        /// Returns true if the folder has the qualification.
        /// </summary>
        bool HasQualification(IFolder pFolder, string qualificationName);

        /// <summary>
        /// Returns true if the object has the qualification.
        /// </summary>
        bool HasQualification(IObject pObject, string qualificationName);

        /// <summary>
        /// Checks the required authorization level for the folder.
        /// </summary>
        void CheckAuthorization(IFolder pFolder, int requiredAuthLevel);

        /// <summary>
        /// Checks the required authorization level for the object.
        /// </summary>
        void CheckAuthorization(IObject pObject, int requiredAuthLevel);

        /// <summary>
        /// Checks the required authorization level for the package.
        /// </summary>
        void CheckAuthorization(IPackage pPackage, int requiredAuthLevel);

        /// <summary>
        /// Checks the required authorization level for the party.
        /// </summary>
        void CheckAuthorization(IParty pParty, int requiredAuthLevel);

        /// <summary>
        /// Checks the required authorization level for the profile.
        /// </summary>
        void CheckAuthorization(string profileName, int requiredAuthLevel);

        /// <summary>
        /// Checks the required authorization level for the authorized item.
        /// </summary>
        void CheckAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel);

        /// <summary>
        /// Checks the qualification for the folder.
        /// </summary>
        void CheckQualification(IFolder pFolder, string qualificationName);

        /// <summary>
        /// Checks the qualification for the object.
        /// </summary>
        void CheckQualification(IObject pObject, string qualificationName);

        /// <summary>
        /// Returns true if the object has the policy qualifications.
        /// </summary>
        bool HasPolicyQualification(IObject pObject, params string[] aQualificationNames);

        /// <summary>
        /// Checks the policy qualifications for the object.
        /// </summary>
        void CheckPolicyQualification(IObject pObject, params string[] aQualificationNames);
    }
}
