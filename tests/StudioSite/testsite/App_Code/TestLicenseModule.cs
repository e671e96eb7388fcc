// Test code, copied into the test's own copy of the site (never into the site of the tree): hands the site's
// repository connector the test's own licence in process, as the SDK and domain tests do, under the licence path
// of the site's <ice.net> section.
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Web;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Sdk;
using RaltaDor.IceNet.Sdk;

public class TestLicenseModule : IHttpModule
{
    private class TestLicense : ILicenseInfo
    {
        public LicenseType LicenseType { get { return LicenseType.Test; } }
        public int LicensedUsersCount { get { return 5; } }
        public string LicenseText { get { return "Studio site tests"; } }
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
