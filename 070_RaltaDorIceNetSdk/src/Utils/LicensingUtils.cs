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
    }
}
