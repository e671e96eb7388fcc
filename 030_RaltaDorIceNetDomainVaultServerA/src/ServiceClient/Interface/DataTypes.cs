using System;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface
{
    // The data types of the Studio service's interface that the converters of the database and REST
    // clients fill and read: copies of the service's own types (RaltaDor.IceNet.Domain.Development.Service)
    // as classes, with the interface's enums.

    /// <summary>Interface copy of the Studio service's AttrTypeInfo (RaltaDor.IceNet.Domain.Development.Service), member by member.</summary>
    public class AttrTypeInfo
    {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
        public string PackageId;
        public AttrValueType ValueType;
        public string Uom;
        public string RangeSpec;
    }

    /// <summary>Interface copy of the Studio service's ContentVersionInfo (RaltaDor.IceNet.Domain.Development.Service), member by member.</summary>
    public class ContentVersionInfo
    {
        public long Version;
        public string Description;
        public string FileName;
        public string VaultName;
        public string CreatedBy;
        public string CreatedOn;
        public string ChangedBy;
        public string ChangedOn;
        public string Uuid;
        public long Size;
        public string Hash;
    }

    /// <summary>Interface copy of the Studio service's DocumentationInfo (RaltaDor.IceNet.Domain.Development.Service), member by member.</summary>
    public class DocumentationInfo
    {
        public string Id;
        public string Name;
        public string Description;
        public string FolderId;
        public string FolderName;
    }

    /// <summary>Interface copy of the Studio service's FileContentInfo (RaltaDor.IceNet.Domain.Development.Service), member by member.</summary>
    public class FileContentInfo
    {
        public string Uuid;
        public string VaultName;
        public long Size;
        public string Hash;
        public string CreatedBy;
        public string CreatedOn;
        public string ChangedBy;
        public string ChangedOn;
    }

    /// <summary>Interface copy of the Studio service's FolderInfoEx (RaltaDor.IceNet.Domain.Development.Service), member by member.</summary>
    public class FolderInfoEx
    {
        public string Id;
        public string Name;
        public string Description;
        public string CreatedBy;
        public string CreatedOn;
        public string ChangedBy;
        public string ChangedOn;
    }

    /// <summary>Interface copy of the Studio service's NumberRangeInfo (RaltaDor.IceNet.Domain.Development.Service), member by member.</summary>
    public class NumberRangeInfo
    {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
        public long MinValue;
        public long MaxValue;
    }

    /// <summary>Interface copy of the Studio service's ObjTypeInfo (RaltaDor.IceNet.Domain.Development.Service), member by member.</summary>
    public class ObjTypeInfo
    {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
        public bool IsAbstract;
        public bool IsBulk;
        public string PackageId;
    }

    /// <summary>Interface copy of the Studio service's ObjectInfoEx (RaltaDor.IceNet.Domain.Development.Service), member by member.</summary>
    public class ObjectInfoEx
    {
        public string Id;
        public string Name;
        public string Description;
        public string ObjTypeId;
        public string ObjTypeName;
        public string ObjTypeDisplayName;
        public string FolderId;
        public string CreatedBy;
        public string CreatedOn;
        public string ChangedBy;
        public string ChangedOn;
        public string LockedBy;
        public string LockedOn;
        public bool IsFile;
    }

    /// <summary>Interface copy of the Studio service's PackageInfo (RaltaDor.IceNet.Domain.Development.Service), member by member.</summary>
    public class PackageInfo
    {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
        public string Version;
    }

    /// <summary>Interface copy of the Studio service's PartyInfo (RaltaDor.IceNet.Domain.Development.Service), member by member.</summary>
    public class PartyInfo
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

    /// <summary>Interface copy of the Studio service's PolicyClassInfo (RaltaDor.IceNet.Domain.Development.Service), member by member.</summary>
    public class PolicyClassInfo
    {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
    }

    /// <summary>Interface copy of the Studio service's QualificationInfo (RaltaDor.IceNet.Domain.Development.Service), member by member.</summary>
    public class QualificationInfo
    {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
    }

    /// <summary>Interface copy of the Studio service's RelTypeInfo (RaltaDor.IceNet.Domain.Development.Service), member by member.</summary>
    public class RelTypeInfo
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
        public ObjTypeInfo[] ObjTypesFrom;
        public ObjTypeInfo[] ObjTypesTo;
    }

    /// <summary>Interface copy of the Studio service's RelationshipInfo (RaltaDor.IceNet.Domain.Development.Service), member by member.</summary>
    public class RelationshipInfo
    {
        public string Id;
        public string Description;
        public string RelTypeId;
        public string RelTypeName;
        public string RelTypeDisplayName;
        public ObjectInfoEx ObjFrom;
        public ObjectInfoEx ObjTo;
        public string CreatedBy;
        public string CreatedOn;
        public string ChangedBy;
        public string ChangedOn;
    }

    /// <summary>Interface copy of the Studio service's VaultInfo (RaltaDor.IceNet.Domain.Development.Service), member by member.</summary>
    public class VaultInfo
    {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
        public VaultType VaultType;
    }

}
