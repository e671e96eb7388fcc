using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Core.Database.Implementation;

/// <summary>
/// This structure represents an enum value.
/// </summary>
public struct EnumValueRecord
{
    /// <summary>
    /// Holds the ID of the attribute type that owns this enum value, and not its name.
    /// </summary>
    public string AttrTypeId;

    /// <summary>
    /// The value text alone identifies no row; only the pair with the attribute type ID is
    /// meaningful.
    /// </summary>
    public string EnumValue;
}
