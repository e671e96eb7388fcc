/*
 * Data structs for relationship types, their attribute definitions and concrete relationships
 * between two objects, plus a direction enum. RelTypeDetails bundles one type with its attribute
 * definitions, and each RelAttrDefInfo points back to its type through RelTypeId.
 */
namespace RaltaDor.IceNet.Domain.Development.Service
{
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
        public RaltaDor.IceNet.Core.Model.AttrValueType AttrTypeValueType;
    }

    public enum RelDirection
    {
        Forward,
        Reverse
    }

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
        /// <summary>
        /// The From and To fields come in pairs, one for each end of the relationship type, and
        /// ObjTypesFrom and ObjTypesTo list the object types for each end.
        /// </summary>
        public Cardinality CardinalityFrom;
        public Cardinality CardinalityTo;
        public bool IsOrderedFrom;
        public bool IsOrderedTo;
        public ObjTypeInfo[] ObjTypesFrom;
        public ObjTypeInfo[] ObjTypesTo;
    }

    /// <summary>
    /// A relationship records its type by ID, name and display name, along with its two end
    /// objects; the created and changed fields are strings rather than DateTime.
    /// </summary>
    public struct RelationshipInfo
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
}
