// Test only (tests/BatchHubWeb): the test's copy of a site compiles this and loads it as a module, so that the site's
// repositories find the test's own licence in the connector's licence cache, as the in-process tests hand it.
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Web;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Sdk;
using RaltaDor.IceNet.Sdk;

public class TestLicenseModule : IHttpModule
{
    class TestLicense : ILicenseInfo
    {
        public LicenseType LicenseType { get { return LicenseType.Test; } }
        public int LicensedUsersCount { get { return 5; } }
        public string LicenseText { get { return ""; } }
        public string LicenseNumber { get { return ""; } }
        public DateTime LicenseExpiryDate { get { return DateTime.MaxValue; } }
        public bool IsFeatureLicensed(string featureName) { return true; }
    }

    public void Init(HttpApplication application)
    {
        var cache = (ConcurrentDictionary<int, ILicenseInfo>)typeof(RepositoryConnector)
            .GetField("mLicenseInfoCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        cache[IceNetConfig.Settings.LicensePath.GetHashCode()] = new TestLicense();
    }

    public void Dispose()
    {
    }
}
