namespace RaltaDor.IceNet.Core.Runtime;

public interface ILicenseInfo
{
    LicenseType LicenseType { get; }
    int LicensedUsersCount { get; }
    string LicenseText { get; }
    string LicenseNumber { get; }
    DateTime LicenseExpiryDate { get; }
    bool IsFeatureLicensed(string featureName);
}

/// <summary>
/// No explicit numbers are given: SingleUser is 0 and Test is 5. Inserting a member shifts every
/// later value.
/// </summary>
public enum LicenseType
{
    SingleUser,
    SingleUserWithTimeSpreadUsersCount,
    MultiUser,
    Evaluation,
    Standard,
    Test,
}
