/*
 * Repeats the Interface enumerations in the RestServiceClient namespace with the same names and
 * positions, except that ServiceErrorCategory has one member fewer. Each enum is a set of
 * constants without state or behaviour, numbered from 0 by position unless a member gives its own
 * number.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy.RestServiceClient
{
    public enum AnnotationTargetType
    {
        Package,
        AttrType,
        ObjType,
        RelType,
        ObjAttrDef,
        RelAttrDef
    }

    public enum AttrQueryType
    {
        None = 0,
        Equal = 1,
        Like = 2,
        Between = 3,
        Less = 4,
        LessEqual = 5,
        Greater = 6,
        GreaterEqual = 7
    }

    public enum AttrStorageType
    {
        Standard = 0,
        Bulk = 1,
        Table = 2
    }

    public enum AttrValueType
    {
        String = 0,
        Enum = 1,
        Bool = 2,
        Integer = 3,
        Real = 4,
        DateTime = 5
    }

    public enum AuthorizedItemType
    {
        Object,
        Folder,
        Package,
        Party,
        Policy,
        Profile
    }

    public enum Cardinality
    {
        Aggregation,
        C1,
        C0_1,
        C0_n,
        C1_n
    }

    public enum Direction
    {
        From,
        To
    }

    public enum DocumentableItemType
    {
        Package,
        AttrType,
        ObjType,
        RelType,
        ObjAttrDef,
        RelAttrDef
    }

    public enum DocumentionFormat
    {
        Html,
        XslFo
    }

    public enum PartyRole
    {
        // filter for "Users & Roles"
        All,
        // filter for "Users"
        Users,
        // filter for "Roles"
        Roles,
        // filter for "Groups"
        Groups,
        // filter for "Super Parties"
        Super,
        // filter for "Sub Parties"
        Sub
    }

    public enum PartyType
    {
        User,
        Group,
        Role
    }

    public enum RelDirection
    {
        Forward,
        Reverse
    }

    public enum RepositoryMode
    {
        Design,
        Runtime
    }

    /// <summary>
    /// Without a ConnectionError member, NotAuthenticated is 1 and NotAuthorized 2 here, one lower
    /// than in the Interface enum; an integer cast from this NotAuthenticated (1) to the Interface
    /// enum would give ConnectionError.
    /// </summary>
    public enum ServiceErrorCategory
    {
        None,
        NotAuthenticated,
        NotAuthorized,
        Other
    }

    public enum SyncMode
    {
        AddNothing,
        Complete,
        AddToComplete,
        Complex
    }

    /// <summary>
    /// Explicit numbers keep DatabaseVault, FileVault and CryptoVault at 0, 1 and 2 in both
    /// namespaces, so these values match across the two copies.
    /// </summary>
    public enum VaultType
    {
        DatabaseVault = 0,
        FileVault = 1,
        CryptoVault = 2
    }
}
