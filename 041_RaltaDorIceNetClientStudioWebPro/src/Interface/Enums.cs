/*
 * Declares the enumerations that the IStudioService signatures in this namespace take and return,
 * such as attribute value types, relationship directions, party filters and vault kinds. Each enum
 * is a closed set of constants with no state or behaviour, numbered from 0 by position unless a
 * member sets its own number.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy.Interface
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

    /// <summary>
    /// Because these members carry explicit numbers, their integer values stay the same if the list
    /// is reordered; enums without them, such as AnnotationTargetType, renumber when members move.
    /// </summary>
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
    /// ConnectionError takes 1 here, so NotAuthenticated is 2, NotAuthorized 3 and Other 4;
    /// conversions to the RestServiceClient enum of the same name must go by member name, not
    /// integer value.
    /// </summary>
    public enum ServiceErrorCategory
    {
        None,
        ConnectionError,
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

    public enum VaultType
    {
        DatabaseVault = 0,
        FileVault = 1,
        CryptoVault = 2
    }
}
