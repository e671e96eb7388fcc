using RaltaDor.IceNet.Core.Database;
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
        /// The licence state of the repository as the installation page shows it: the licence the
        /// repository runs with, or that it has none.
        /// </summary>
        public static LicensingStatus GetLicensingStatus(IRepository pRepository)
        {
            return new LicensingStatus(pRepository.LicenseInfo);
        }

        /// <summary>
        /// Throws the core's licence error 1141 when the feature is not licensed for the user
        /// (<see cref="IsFeatureLicensedForUser"/>).
        /// </summary>
        public static void CheckFeatureLicensedForUser(IRepository pRepository, string featureName, string userName)
        {
            if (!IsFeatureLicensedForUser(pRepository, featureName, userName))
            {
                ExceptionHelper.ThrowFeatureNotLicensed(null, featureName);
            }
        }

        /// <summary>
        /// Throws the core's licence error 1141 when the repository's licence does not cover the
        /// feature; a repository without licence covers no feature.
        /// </summary>
        public static void CheckFeatureLicensed(IRepository pRepository, string featureName)
        {
            if (pRepository.LicenseInfo == null || !pRepository.LicenseInfo.IsFeatureLicensed(featureName))
            {
                ExceptionHelper.ThrowFeatureNotLicensed(null, featureName);
            }
        }

        /// <summary>
        /// Checks the users granted the profiles that are licensed features against the licensed
        /// user count and throws the core's licence error 1140 for the first profile with more users
        /// than licensed. Run after changing users, memberships or profile permissions, inside the
        /// same transaction, so the check sees the change.
        /// </summary>
        public static void CheckFeatureLicensing(IDatabaseRepository pRepository)
        {
            ILicenseInfo pLicenseInfo = pRepository.LicenseInfo;
            if (pLicenseInfo == null)
            {
                ExceptionHelper.ThrowLicenseError1105(null, "LicenseInfo");
            }

            foreach (IProfile pProfile in pRepository.GetProfiles())
            {
                if (!pLicenseInfo.IsFeatureLicensed(pProfile.Name))
                    continue;

                int userCount = DatabaseUtils.GetUsersWithProfileAuthorization(pRepository, pProfile.Name, AuthorizationLevel.Read).Count;
                if (userCount > pLicenseInfo.LicensedUsersCount)
                {
                    ExceptionHelper.ThrowLicenseError1140(null, pProfile.Name, pLicenseInfo.LicensedUsersCount, userCount);
                }
            }
        }

        /// <summary>
        /// Records the party's last activity for the concurrent-user count of the licence (the query the connector
        /// runs when a user connects), in a transaction of its own.
        /// </summary>
        public static void UpdateConcurrentUserStatus(IDatabaseRepository pRepository, string partyId)
        {
            var pParameters = new RaltaDor.IceNet.CoreImpl.Sdk.UpdateConcurrentUserStatusQuerySpecification.Parameters { UserId = partyId };
            pRepository.ExecuteTransaction(delegate { pRepository.ExecuteQuery(new RaltaDor.IceNet.CoreImpl.Sdk.UpdateConcurrentUserStatusQuerySpecification(), pParameters); });
        }
    }

    /// <summary>
    /// Licence state of a repository (see <see cref="LicensingUtils.GetLicensingStatus"/>).
    /// </summary>
    public class LicensingStatus
    {
        public LicensingStatus(ILicenseInfo licenseInfo)
        {
            LicenseInfo = licenseInfo;
        }

        /// <summary>
        /// The repository's licence, or null when it runs without one.
        /// </summary>
        public ILicenseInfo LicenseInfo { get; private set; }

        public bool IsLicensed
        {
            get { return LicenseInfo != null; }
        }

        /// <summary>
        /// One line: licence number, type, user count and expiry, or "Not licensed".
        /// </summary>
        public string LicensingStatusText
        {
            get
            {
                if (LicenseInfo == null)
                {
                    return "Not licensed";
                }
                return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "Licensed: {0} ({1}), {2} users, expires {3:yyyy-MM-dd}",
                    LicenseInfo.LicenseNumber, LicenseInfo.LicenseType, LicenseInfo.LicensedUsersCount, LicenseInfo.LicenseExpiryDate);
            }
        }
    }
}
