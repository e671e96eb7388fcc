using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Licence checks through the core's licence reader and the repository's licence.
    /// </summary>
    public static class LicensingUtils
    {
        /// <summary>
        /// Reads and verifies the licence at the path (file, builtinlicense:// or data: URI); an
        /// unreadable or invalid licence throws the core's LicenseException.
        /// </summary>
        public static ILicenseInfo CheckLicense(string licensePath)
        {
            ILicenseInfo info = new qwqhmn().rdhldg(licensePath);
            if (info == null)
            {
                ExceptionHelper.ThrowLicenseError1100(null, licensePath);
            }
            return info;
        }

        /// <summary>
        /// True when the repository's licence covers the feature; a repository without licence
        /// has no licensed feature.
        /// </summary>
        public static bool IsFeatureLicensedForUser(IRepository pRepository, string featureName, string userName)
        {
            return pRepository.LicenseInfo != null && pRepository.LicenseInfo.IsFeatureLicensed(featureName);
        }

        /// <summary>
        /// Checks the feature profiles of the repository against its licence: a profile named after
        /// a feature of the licence may be granted to no more users (directly or through their
        /// teams) than the licence counts; more throw licence error 1120.
        /// </summary>
        public static void CheckFeatureLicensing(IDatabaseRepository pRepository)
        {
            ILicenseInfo licenseInfo = pRepository.LicenseInfo;
            foreach (IProfile profile in pRepository.GetProfiles())
            {
                if (!licenseInfo.IsFeatureLicensed(profile.Name))
                    continue;
                HashSet<string> userIds = new HashSet<string>();
                foreach (AuthorizationEntry authorization in pRepository.GetAuthorizations(profile.Name))
                {
                    IParty party = pRepository.GetPartyById(authorization.PartyId);
                    if (party is IUser)
                        userIds.Add(party.Id);
                    else
                        foreach (IUser user in DatabaseUtils.GetAllUsers((ITeam)party))
                            userIds.Add(user.Id);
                }
                if (userIds.Count > licenseInfo.LicensedUsersCount)
                    ExceptionHelper.ThrowLicenseError1120(null, licenseInfo.LicensedUsersCount, userIds.Count);
            }
        }
    }
}
