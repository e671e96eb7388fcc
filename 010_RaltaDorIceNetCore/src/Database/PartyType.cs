namespace RaltaDor.IceNet.Core.Database;

/// <summary>
/// Stored as numbers, so existing values must not change.
/// </summary>
public enum PartyType
{
    User = 0,
    Group = 1,
    Role = 2,
    // any party type, where the type is not filtered (the product's tests, 074)
    Any = -1
}
