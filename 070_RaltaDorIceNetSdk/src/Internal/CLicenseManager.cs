using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.Sdk.Internal
{
    /// <summary>
    /// Loads the licence of an in-process repository through the core's licence reader, the same
    /// one the database connector uses; it makes no licence of its own.
    /// </summary>
    internal class CLicenseManager
    {
        public ILicenseInfo LoadLicenseInfo(string licenseFilePath)
        {
            return new qwqhmn().rdhldg(licenseFilePath);
        }
    }
}
