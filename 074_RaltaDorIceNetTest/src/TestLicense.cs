using System;
using System.Collections.Concurrent;
using System.Reflection;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Sdk;

namespace RaltaDor.IceNet.Test;

/// <summary>
/// The test run's own licence, handed in process to the repository connector's per-key licence cache for the
/// licence key the test bases name (the built-in licence resource, which the tree does not hold). The product's
/// licence check stays as it is: a key without an entry is read by the product's own reader.
/// </summary>
internal sealed class TestLicense : ILicenseInfo
{
    public LicenseType LicenseType => LicenseType.Test;
    public int LicensedUsersCount => 5;
    public string LicenseText => "";
    public string LicenseNumber => "";
    public DateTime LicenseExpiryDate => DateTime.MaxValue;
    public bool IsFeatureLicensed(string featureName) => true;

    /// <summary>Puts the test licence into the connector's cache for the given licence key.</summary>
    public static void Register(string licenseKey)
    {
        var cache = (ConcurrentDictionary<int, ILicenseInfo>)typeof(RepositoryConnector)
            .GetField("mLicenseInfoCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        cache[licenseKey.GetHashCode()] = new TestLicense();
    }
}
