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

public enum LicenseType
{
    SingleUser,
    SingleUserWithTimeSpreadUsersCount,
    MultiUser,
    Evaluation,
    Standard,
    Test,
    Concurrent = MultiUser,
    Std = Standard,
    // spellings of the domain web (067), after 059's user count (IsLicensedNumberOfUsersReached: on Test every user
    // counts, on Std an inactive user only within a day) and 053's time-spread count
    Reader = Test,
    Admin = Standard,
    IceNetOnlyLicense = SingleUserWithTimeSpreadUsersCount
}
