/*
 * Defines plain data carriers and enumerations at the root WebProxy namespace: public-field
 * structs describing packages, parties, policies, queries, relationships and vaults, plus two
 * event delegate types. The structs have no methods and no validation; assigning one copies every
 * field, but array fields still point at the same arrays. Three of the enums add alias members
 * that equal an earlier member, so many spellings reduce to a few underlying values.
 */
using System;

namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
    public struct PackageInfo
    {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
        public string Version;
    }

    /// <summary>
    /// LastActiveOn is a DateTime while the created and changed stamps are strings carried
    /// unparsed; a default instance has null strings, PartyType User (0) and LastActiveOn at
    /// DateTime.MinValue.
    /// </summary>
    public struct PartyInfo
    {
        public string Id;
        public string Name;
        public PartyType PartyType;
        public bool IsInactive;
        public string Description;
        public string ExternalId;
        public DateTime LastActiveOn;
        public string CreatedBy;
        public string CreatedOn;
        public string ChangedBy;
        public string ChangedOn;
    }

    /// <summary>
    /// Aliases share the value of the member they name, so Enum.Parse of "Parent" or
    /// "GENERALIZATION" yields Super; ToString on such a value may return any of its names, so
    /// compare values rather than strings.
    /// </summary>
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
        Sub,
        // spellings of the Studio controls (037)
        None = All,
        Undefined = All,
        User = Users,
        PartyRole_User = Users,
        Role = Roles,
        PartyRole_Role = Roles,
        Group = Groups,
        PartyRole_Group = Groups,
        Parent = Super,
        GENERALIZATION = Super,
        Child = Sub,
        SPECIALIZATION = Sub,
        PartyRole_Member = Sub
    }

    /// <summary>
    /// Every alias folds into one of the three base values: Person becomes User (0), Team and both
    /// organization spellings become Group (1), and AREA becomes Role (2).
    /// </summary>
    public enum PartyType
    {
        User,
        Group,
        Role,
        // spellings of the Studio controls (037)
        PartyType_User = User,
        Person = User,
        PartyType_Group = Group,
        GROUP = Group,
        Team = Group,
        ExternalOrganization = Group,
        InternalOrganization = Group,
        PartyType_Role = Role,
        AREA = Role
    }

    public struct PolicyClassInfo
    {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
    }

    /// <summary>
    /// PolicyClass is embedded by value, so changing it on a copy leaves the original PolicyInfo
    /// untouched.
    /// </summary>
    public struct PolicyInfo
    {
        public string Id;
        public string Name;
        public string Description;
        public PolicyClassInfo PolicyClass;
    }

    public struct QualificationInfo
    {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
    }

    public struct QualificationRecord
    {
        public string PartyId;
        public string PartyName;
        public PartyType PartyType;
        public string Qualification;
    }

    public struct QueryAttrValueInfo
    {
        public string AttrDefDeclTypeName;
        public string AttrDefName;
        public AttrQueryType QueryType;
        public string[] AttrValues;
    }

    /// <summary>
    /// ObjName and ObjDescription are struct fields and so are never null, while AttrQueries is an
    /// array that stays null in a default instance.
    /// </summary>
    public struct QueryInfo
    {
        public string ObjTypeName;
        public QueryAttrValueInfo ObjName;
        public QueryAttrValueInfo ObjDescription;
        public QueryAttrValueInfo[] AttrQueries;
    }

    public struct RelAttrDefInfo
    {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
        public AttrStorageType StorageType;
        public string RelTypeId;
        public string AttrTypeId;
        public string AttrTypeName;
        public string AttrTypeDisplayName;
        public string AttrTypeUom;
        public string AttrTypeRangeSpec;
        public AttrValueType AttrTypeValueType;
    }

    /// <summary>
    /// Undefined sits at -1, outside 0 and 1, yet a default RelDirection is Forward (0), not
    /// Undefined. The lowercase from and to are names separate from From and To because enum names
    /// are case-sensitive, but all reduce to Forward or Reverse.
    /// </summary>
    public enum RelDirection
    {
        Forward,
        Reverse,
        /// <summary>No direction (a tree node that is no relationship group).</summary>
        Undefined = -1,
        // spellings of the Studio controls (037): Forward is from the object (type) to the related
        // one (its relationships start from it), Reverse towards it
        From = Forward,
        from = Forward,
        Source = Forward,
        RelDirFrom = Forward,
        rtSubjectToTarget = Forward,
        Outgoing = Forward,
        To = Reverse,
        to = Reverse,
        Target = Reverse,
        RelDirTo = Reverse,
        Backward = Reverse,
        Incoming = Reverse
    }

    /// <summary>
    /// Copying this struct copies RelTypeInfo by value but shares the RelAttrDefsInfo array with
    /// the source.
    /// </summary>
    public struct RelTypeDetails
    {
        public RelTypeInfo RelTypeInfo;
        public RelAttrDefInfo[] RelAttrDefsInfo;
    }

    public struct RelTypeInfo
    {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
        public string PackageId;
        public string RoleDescrFrom;
        public string RoleDescrTo;
        public Cardinality CardinalityFrom;
        public Cardinality CardinalityTo;
        public bool IsOrderedFrom;
        public bool IsOrderedTo;
        public ObjectTypeInfo[] ObjTypesFrom;
        public ObjectTypeInfo[] ObjTypesTo;
    }

    public struct RelationshipInfo
    {
        public string Id;
        public string Description;

        public string RelTypeId;
        public string RelTypeName;
        public string RelTypeDisplayName;

        public ObjectInfo ObjectFrom;
        public ObjectInfo ObjectTo;

        public string CreatedBy;
        public string CreatedOn;
        public string ChangedBy;
        public string ChangedOn;
    }

    public struct ReportParam
    {
        public string Name;
        public string Value;
    }

    public enum RepositoryMode
    {
        Design,
        Runtime
    }

    public delegate void ServiceErrorEventHandler(object sender, ServiceErrorEventArgs e);

    public enum SyncMode
    {
        AddNothing,
        Complete,
        AddToComplete,
        Complex
    }

    public struct SysAuthItemInfo
    {
        public string Id;
        public string Name;
        public string Description;
    }

    public struct TableAttrValueRowInfo
    {
        public AttrValueInfo[] AttrValues;
    }

    /// <summary>
    /// Carries only the sender, so a handler learns that something was touched but receives no
    /// further details.
    /// </summary>
    public delegate void TouchedEventHandler(object sender);

    public struct VaultInfo
    {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
        public VaultType VaultType;
    }

    public struct VaultParameter
    {
        public string Name;
        public string Value;
    }

    public enum VaultType
    {
        DatabaseVault = 0,
        FileVault = 1,
        CryptoVault = 2
    }
}
