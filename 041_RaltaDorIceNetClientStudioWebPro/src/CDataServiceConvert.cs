using System;

namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
    /// <summary>
    /// Converts between the client structures of IDataService (Cs) and the Studio service contract
    /// types (Ws, namespace Interface) for CDataServiceImpl and the desktop model sync. Members are
    /// copied by name; enums are mapped by member name, because the two enum families order their
    /// members differently (Cardinality).
    /// </summary>
    internal static class CDataServiceConvert
    {
        /// <summary>
        /// Enum.Parse is case-sensitive here, so both enums must spell each shared member
        /// identically, or it throws ArgumentException. A value without any name, such as a number
        /// cast into the enum, makes Enum.GetName return null, and Enum.Parse then throws
        /// ArgumentNullException.
        /// </summary>
        private static TOut ByName<TOut>(Enum value)
        {
            // Only for the enums without other spellings (aliases), where each value has exactly one
            // name; the others are mapped member by member below.
            return (TOut)Enum.Parse(typeof(TOut), Enum.GetName(value.GetType(), value));
        }

        // ----- enums -------------------------------------------------------------------------

        internal static Interface.AttrStorageType AttrStorageTypeCs2Ws(AttrStorageType v)
        {
            // The switch mappers pair members by name and never by underlying value, so the two
            // enums may number their members differently. A value with no case, such as a member
            // added on one side only, throws ArgumentException naming v.
            switch (v)
            {
                case AttrStorageType.Standard: return Interface.AttrStorageType.Standard;
                case AttrStorageType.Bulk: return Interface.AttrStorageType.Bulk;
                case AttrStorageType.Table: return Interface.AttrStorageType.Table;
                default: throw new ArgumentException("Unexpected value!", nameof(v));
            }
        }
        internal static AttrStorageType AttrStorageTypeWs2Cs(Interface.AttrStorageType v)
        {
            switch (v)
            {
                case Interface.AttrStorageType.Standard: return AttrStorageType.Standard;
                case Interface.AttrStorageType.Bulk: return AttrStorageType.Bulk;
                case Interface.AttrStorageType.Table: return AttrStorageType.Table;
                default: throw new ArgumentException("Unexpected value!", nameof(v));
            }
        }
        internal static Interface.AttrValueType AttrValueTypeCs2Ws(AttrValueType v)
        {
            switch (v)
            {
                case AttrValueType.String: return Interface.AttrValueType.String;
                case AttrValueType.Enum: return Interface.AttrValueType.Enum;
                case AttrValueType.Bool: return Interface.AttrValueType.Bool;
                case AttrValueType.Integer: return Interface.AttrValueType.Integer;
                case AttrValueType.Real: return Interface.AttrValueType.Real;
                case AttrValueType.DateTime: return Interface.AttrValueType.DateTime;
                default: throw new ArgumentException("Unexpected value!", nameof(v));
            }
        }
        internal static AttrValueType AttrValueTypeWs2Cs(Interface.AttrValueType v)
        {
            // A value the service sends that this client has no case for throws here. That aborts
            // the conversion of the whole item or array containing it.
            switch (v)
            {
                case Interface.AttrValueType.String: return AttrValueType.String;
                case Interface.AttrValueType.Enum: return AttrValueType.Enum;
                case Interface.AttrValueType.Bool: return AttrValueType.Bool;
                case Interface.AttrValueType.Integer: return AttrValueType.Integer;
                case Interface.AttrValueType.Real: return AttrValueType.Real;
                case Interface.AttrValueType.DateTime: return AttrValueType.DateTime;
                default: throw new ArgumentException("Unexpected value!", nameof(v));
            }
        }
        /// <summary>
        /// A plain cast would keep the integer and land on whatever member sits at that position on
        /// the other side, since the two Cardinality enums are ordered differently. Every member
        /// therefore needs its own case here.
        /// </summary>
        internal static Interface.Cardinality CardinalityCs2Ws(Cardinality v)
        {
            switch (v)
            {
                case Cardinality.Aggregation: return Interface.Cardinality.Aggregation;
                case Cardinality.C1: return Interface.Cardinality.C1;
                case Cardinality.C0_1: return Interface.Cardinality.C0_1;
                case Cardinality.C0_n: return Interface.Cardinality.C0_n;
                case Cardinality.C1_n: return Interface.Cardinality.C1_n;
                default: throw new ArgumentException("Unexpected value!", nameof(v));
            }
        }
        internal static Cardinality CardinalityWs2Cs(Interface.Cardinality v)
        {
            switch (v)
            {
                case Interface.Cardinality.Aggregation: return Cardinality.Aggregation;
                case Interface.Cardinality.C1: return Cardinality.C1;
                case Interface.Cardinality.C0_1: return Cardinality.C0_1;
                case Interface.Cardinality.C0_n: return Cardinality.C0_n;
                case Interface.Cardinality.C1_n: return Cardinality.C1_n;
                default: throw new ArgumentException("Unexpected value!", nameof(v));
            }
        }
        /// <summary>
        /// Form for callers passing both by reference; v is only read. If the mapping throws, r
        /// keeps its previous value.
        /// </summary>
        internal static void CardinalityCs2Ws(ref Cardinality v, ref Interface.Cardinality r) { r = CardinalityCs2Ws(v); }
        internal static Interface.PartyType PartyTypeCs2Ws(PartyType v)
        {
            switch (v)
            {
                case PartyType.User: return Interface.PartyType.User;
                case PartyType.Group: return Interface.PartyType.Group;
                case PartyType.Role: return Interface.PartyType.Role;
                default: throw new ArgumentException("Unexpected value!", nameof(v));
            }
        }
        internal static PartyType PartyTypeWs2Cs(Interface.PartyType v)
        {
            switch (v)
            {
                case Interface.PartyType.User: return PartyType.User;
                case Interface.PartyType.Group: return PartyType.Group;
                case Interface.PartyType.Role: return PartyType.Role;
                default: throw new ArgumentException("Unexpected value!", nameof(v));
            }
        }
        /// <summary>
        /// Goes by name through ByName. A VaultType member added on one side without the same
        /// spelling on the other compiles, but throws at run time.
        /// </summary>
        internal static Interface.VaultType VaultTypeCs2Ws(VaultType v) { return ByName<Interface.VaultType>(v); }
        internal static VaultType VaultTypeWs2Cs(Interface.VaultType v) { return ByName<VaultType>(v); }
        internal static Interface.AnnotationTargetType AnnotationTargetTypeCs2Ws(AnnotationTargetType v)
        {
            switch (v)
            {
                case AnnotationTargetType.Package: return Interface.AnnotationTargetType.Package;
                case AnnotationTargetType.AttrType: return Interface.AnnotationTargetType.AttrType;
                case AnnotationTargetType.ObjType: return Interface.AnnotationTargetType.ObjType;
                case AnnotationTargetType.RelType: return Interface.AnnotationTargetType.RelType;
                case AnnotationTargetType.ObjAttrDef: return Interface.AnnotationTargetType.ObjAttrDef;
                case AnnotationTargetType.RelAttrDef: return Interface.AnnotationTargetType.RelAttrDef;
                default: throw new ArgumentException("Unexpected value!", nameof(v));
            }
        }
        internal static AnnotationTargetType AnnotationTargetTypeWs2Cs(Interface.AnnotationTargetType v)
        {
            switch (v)
            {
                case Interface.AnnotationTargetType.Package: return AnnotationTargetType.Package;
                case Interface.AnnotationTargetType.AttrType: return AnnotationTargetType.AttrType;
                case Interface.AnnotationTargetType.ObjType: return AnnotationTargetType.ObjType;
                case Interface.AnnotationTargetType.RelType: return AnnotationTargetType.RelType;
                case Interface.AnnotationTargetType.ObjAttrDef: return AnnotationTargetType.ObjAttrDef;
                case Interface.AnnotationTargetType.RelAttrDef: return AnnotationTargetType.RelAttrDef;
                default: throw new ArgumentException("Unexpected value!", nameof(v));
            }
        }
        internal static Interface.AttrQueryType AttrQueryTypeCs2Ws(AttrQueryType v)
        {
            switch (v)
            {
                case AttrQueryType.None: return Interface.AttrQueryType.None;
                case AttrQueryType.Equal: return Interface.AttrQueryType.Equal;
                case AttrQueryType.Like: return Interface.AttrQueryType.Like;
                case AttrQueryType.Between: return Interface.AttrQueryType.Between;
                case AttrQueryType.Less: return Interface.AttrQueryType.Less;
                case AttrQueryType.LessEqual: return Interface.AttrQueryType.LessEqual;
                case AttrQueryType.Greater: return Interface.AttrQueryType.Greater;
                case AttrQueryType.GreaterEqual: return Interface.AttrQueryType.GreaterEqual;
                default: throw new ArgumentException("Unexpected value!", nameof(v));
            }
        }
        internal static AttrQueryType AttrQueryTypeWs2Cs(Interface.AttrQueryType v)
        {
            switch (v)
            {
                case Interface.AttrQueryType.None: return AttrQueryType.None;
                case Interface.AttrQueryType.Equal: return AttrQueryType.Equal;
                case Interface.AttrQueryType.Like: return AttrQueryType.Like;
                case Interface.AttrQueryType.Between: return AttrQueryType.Between;
                case Interface.AttrQueryType.Less: return AttrQueryType.Less;
                case Interface.AttrQueryType.LessEqual: return AttrQueryType.LessEqual;
                case Interface.AttrQueryType.Greater: return AttrQueryType.Greater;
                case Interface.AttrQueryType.GreaterEqual: return AttrQueryType.GreaterEqual;
                default: throw new ArgumentException("Unexpected value!", nameof(v));
            }
        }
        /// <summary>
        /// By name and in one direction only. A client member missing from the service enum throws
        /// at run time.
        /// </summary>
        internal static Interface.DocumentableItemType DocumentableItemTypeCs2Ws(DocumentableItemType v) { return ByName<Interface.DocumentableItemType>(v); }
        internal static Interface.PartyRole PartyRoleCs2Ws(PartyRole v)
        {
            switch (v)
            {
                case PartyRole.All: return Interface.PartyRole.All;
                case PartyRole.Users: return Interface.PartyRole.Users;
                case PartyRole.Roles: return Interface.PartyRole.Roles;
                case PartyRole.Groups: return Interface.PartyRole.Groups;
                case PartyRole.Super: return Interface.PartyRole.Super;
                case PartyRole.Sub: return Interface.PartyRole.Sub;
                default: throw new ArgumentException("Unexpected value!", nameof(v));
            }
        }
        internal static void DirectionCs2Ws(ref Direction v, ref Interface.Direction r)
        {
            // r is written only on a match. An unknown v throws before r is touched.
            switch (v)
            {
                case Direction.From: r = Interface.Direction.From; break;
                case Direction.To: r = Interface.Direction.To; break;
                default: throw new ArgumentException("Unexpected value!", nameof(v));
            }
        }
        internal static void RelDirectionCs2Ws(ref RelDirection v, ref Interface.RelDirection r)
        {
            switch (v)
            {
                case RelDirection.Forward: r = Interface.RelDirection.Forward; break;
                case RelDirection.Reverse: r = Interface.RelDirection.Reverse; break;
                default: throw new ArgumentException("Unexpected value!", nameof(v));
            }
        }

        /// <summary>
        /// System items are the profiles of the service; qualifications are no authorized item kind.
        /// </summary>
        internal static Interface.AuthorizedItemType AuthItemTypeCs2Ws(AuthItemType v)
        {
            switch (v)
            {
                case AuthItemType.Object: return Interface.AuthorizedItemType.Object;
                case AuthItemType.Folder: return Interface.AuthorizedItemType.Folder;
                case AuthItemType.Package: return Interface.AuthorizedItemType.Package;
                case AuthItemType.Party: return Interface.AuthorizedItemType.Party;
                case AuthItemType.Policy: return Interface.AuthorizedItemType.Policy;
                // The only pair in this switch whose names differ. Any AuthItemType not listed
                // throws.
                case AuthItemType.SystemItem: return Interface.AuthorizedItemType.Profile;
                default: throw new ArgumentException("Unexpected value!", nameof(v));
            }
        }

        /// <summary>
        /// Uses the same table as AuthItemTypeCs2Ws, so it accepts and rejects exactly the same
        /// values.
        /// </summary>
        internal static Interface.AuthorizedItemType QualificationTypeCs2Ws(AuthItemType v) { return AuthItemTypeCs2Ws(v); }

        // ----- structures ----------------------------------------------------------------------

        internal static AnnotationInfo AnnotationInfoWs2Cs(Interface.AnnotationInfo i) { return AnnotationInfoToCs(i); }
        /// <summary>
        /// Array.ConvertAll throws ArgumentNullException for a null array. This form therefore
        /// needs a non-null i, unlike AttrDefArrayWs2Cs.
        /// </summary>
        internal static void AnnotationInfoArrayWs2Cs(ref Interface.AnnotationInfo[] i, ref AnnotationInfo[] o) { o = Array.ConvertAll(i, AnnotationInfoToCs); }
        internal static Interface.AnnotationSearchOptions AnnotationSearchOptionsCs2Ws(AnnotationSearchOptions i) { return AnnotationSearchOptionsToWs(i); }
        internal static void AnnotationTargetInfoArrayWs2Cs(ref Interface.AnnotationTargetInfo[] i, ref AnnotationTargetInfo[] o) { o = Array.ConvertAll(i, AnnotationTargetInfoToCs); }
        internal static AttrDefInfo AttrDefWs2Cs(Interface.AttrDefInfo i) { return AttrDefInfoToCs(i); }
        /// <summary>
        /// A null service array becomes an empty client array, so callers can iterate the result
        /// without a null check.
        /// </summary>
        internal static void AttrDefArrayWs2Cs(Interface.AttrDefInfo[] i, ref AttrDefInfo[] o) { o = i == null ? new AttrDefInfo[0] : Array.ConvertAll(i, AttrDefInfoToCs); }
        internal static RelAttrDefInfo RelAttrDefWs2Cs(Interface.RelAttrDefInfo i) { return RelAttrDefInfoToCs(i); }
        internal static void RelAttrDefArrayWs2Cs(Interface.RelAttrDefInfo[] i, ref RelAttrDefInfo[] o) { o = i == null ? new RelAttrDefInfo[0] : Array.ConvertAll(i, RelAttrDefInfoToCs); }
        internal static Interface.AttrTypeInfo AttrTypeInfoCs2Ws(AttrTypeInfo i) { return AttrTypeInfoToWs(i); }
        internal static AttrTypeInfo AttrTypeInfoWs2Cs(Interface.AttrTypeInfo i) { return AttrTypeInfoToCs(i); }
        internal static Interface.AttrValueInfo AttrValueInfoCs2Ws(AttrValueInfo i) { return AttrValueInfoToWs(i); }
        internal static AttrValueInfo AttrValueInfoWs2Cs(Interface.AttrValueInfo i) { return AttrValueInfoToCs(i); }
        internal static AuthLevelInfo AuthLevelWs2Cs(Interface.AuthLevelInfo i) { return AuthLevelInfoToCs(i); }
        internal static AuthRecord AuthRecordWs2Cs(Interface.AuthAssignmentInfo i) { return AuthRecordToCs(i); }
        internal static QualificationRecord QualificationRecordWs2Cs(Interface.QualificationAssignmentInfo i) { return QualificationRecordToCs(i); }
        internal static ContentVersionInfo ContentVersionInfoWs2Cs(Interface.ContentVersionInfo i) { return ContentVersionInfoToCs(i); }
        /// <summary>
        /// A null array throws. Each null element becomes an empty DocumentationInfo.
        /// </summary>
        internal static DocumentationInfo[] DocumentationInfoWs2Cs(Interface.DocumentationInfo[] i) { return Array.ConvertAll(i, DocumentationInfoToCs); }
        internal static FileContentInfo FileContentInfoWs2Cs(Interface.FileContentInfo i) { return FileContentInfoToCs(i); }
        internal static FileContentUsage[] FileContentUsageInfoWs2Cs(Interface.FileContentUsageInfo[] i) { return Array.ConvertAll(i, FileContentUsageToCs); }
        internal static Interface.FolderInfoEx FolderInfoCs2Ws(FolderInfo i) { return FolderInfoToWs(i); }
        internal static FolderInfo FolderInfoWs2Cs(Interface.FolderInfoEx i) { return FolderInfoToCs(i); }
        /// <summary>
        /// Needs a non-null array, unlike ObjectInfoArrayWs2Cs, which turns null into an empty
        /// array.
        /// </summary>
        internal static FolderInfo[] FolderInfoArrayWs2Cs(Interface.FolderInfoEx[] i) { return Array.ConvertAll(i, FolderInfoToCs); }
        internal static Interface.NumberRangeInfo NumberRangeInfoCs2Ws(NumberRangeInfo i) { return NumberRangeInfoToWs(i); }
        internal static NumberRangeInfo NumberRangeInfoWs2Cs(Interface.NumberRangeInfo i) { return NumberRangeInfoToCs(i); }
        /// <summary>
        /// Only o is written; i is passed by reference but never changed.
        /// </summary>
        internal static void ObjTypeCs2Ws(ref ObjectTypeInfo i, ref Interface.ObjTypeInfo o) { o = ObjectTypeInfoToWs(i); }
        /// <summary>
        /// o is replaced by a new object, not filled in place. An object the caller held before is
        /// left unchanged.
        /// </summary>
        internal static void ObjTypeWs2Cs(Interface.ObjTypeInfo i, ref ObjectTypeInfo o) { o = ObjectTypeInfoToCs(i); }
        internal static void ObjTypeArrayWs2Cs(Interface.ObjTypeInfo[] i, ref ObjectTypeInfo[] o) { o = i == null ? new ObjectTypeInfo[0] : Array.ConvertAll(i, ObjectTypeInfoToCs); }
        /// <summary>
        /// This overload differs from the one above only by element type: it takes ObjTypeDetails
        /// and converts supertypes and attribute definitions too.
        /// </summary>
        internal static void ObjTypeArrayWs2Cs(Interface.ObjTypeDetails[] i, ref ObjectTypeDetails[] o) { o = i == null ? new ObjectTypeDetails[0] : Array.ConvertAll(i, ObjectTypeDetailsToCs); }
        internal static ObjectDetail ObjectDetailWs2Cs(Interface.ObjectDetail i) { return ObjectDetailToCs(i); }
        internal static Interface.ObjectInfoEx ObjectInfoCs2WsEx(ObjectInfo i) { return ObjectInfoToWs(i); }
        internal static ObjectInfo ObjectInfoWs2Cs(Interface.ObjectInfoEx i) { return ObjectInfoToCs(i); }
        internal static ObjectInfo[] ObjectInfoArrayWs2Cs(Interface.ObjectInfoEx[] i) { return i == null ? new ObjectInfo[0] : Array.ConvertAll(i, ObjectInfoToCs); }
        /// <summary>
        /// i must not be null here, although it is passed by reference.
        /// </summary>
        internal static void PackageInfoArrayWs2Cs(ref Interface.PackageInfo[] i, ref PackageInfo[] o) { o = Array.ConvertAll(i, PackageInfoToCs); }
        internal static void PackageInfoCs2Ws(ref PackageInfo i, ref Interface.PackageInfo o) { o = PackageInfoToWs(i); }
        internal static void PackageInfoWs2Cs(ref Interface.PackageInfo i, ref PackageInfo o) { o = PackageInfoToCs(i); }
        internal static Interface.PartyInfo PartyInfoCs2Ws(PartyInfo i) { return PartyInfoToWs(i); }
        internal static PartyInfo PartyInfoWs2Cs(Interface.PartyInfo i) { return PartyInfoToCs(i); }
        internal static Interface.PolicyClassInfo PolicyClassInfoCs2Ws(PolicyClassInfo i) { return PolicyClassInfoToWs(i); }
        internal static PolicyClassInfo PolicyClassInfoWs2Cs(Interface.PolicyClassInfo i) { return PolicyClassInfoToCs(i); }
        internal static Interface.PolicyInfo PolicyInfoCs2Ws(PolicyInfo i) { return PolicyInfoToWs(i); }
        internal static PolicyInfo PolicyInfoWs2Cs(Interface.PolicyInfo i) { return PolicyInfoToCs(i); }
        internal static Interface.QualificationInfo QualificationInfoCs2Ws(QualificationInfo i) { return QualificationInfoToWs(i); }
        internal static QualificationInfo QualificationInfoWs2Cs(Interface.QualificationInfo i) { return QualificationInfoToCs(i); }
        /// <summary>
        /// The client SysAuthItemInfo is the service ProfileInfo, matching the SystemItem to
        /// Profile enum pairing.
        /// </summary>
        internal static Interface.ProfileInfo SysAuthItemInfoCs2Ws(SysAuthItemInfo i) { return SysAuthItemInfoToWs(i); }
        internal static SysAuthItemInfo SysAuthItemInfoWs2Cs(Interface.ProfileInfo i) { return SysAuthItemInfoToCs(i); }
        internal static void RelTypeCs2Ws(ref RelTypeInfo i, ref Interface.RelTypeInfo o) { o = RelTypeInfoToWs(i); }
        internal static void RelTypeWs2Cs(Interface.RelTypeInfo i, ref RelTypeInfo o) { o = RelTypeInfoToCs(i); }
        internal static void RelTypeArrayWs2Cs(ref Interface.RelTypeInfo[] i, ref RelTypeInfo[] o) { o = i == null ? new RelTypeInfo[0] : Array.ConvertAll(i, RelTypeInfoToCs); }
        internal static void RelTypeArrayWs2Cs(ref Interface.RelTypeDetails[] i, ref RelTypeDetails[] o) { o = i == null ? new RelTypeDetails[0] : Array.ConvertAll(i, RelTypeDetailsToCs); }
        internal static Interface.RelationshipInfo RelationshipInfoCs2Ws(RelationshipInfo i) { return RelationshipInfoToWs(i); }
        internal static RelationshipInfo RelationshipInfoWs2Cs(Interface.RelationshipInfo i) { return RelationshipInfoToCs(i); }
        internal static RelationshipInfo[] RelationshipInfoArrayWs2Cs(Interface.RelationshipInfo[] i) { return i == null ? new RelationshipInfo[0] : Array.ConvertAll(i, RelationshipInfoToCs); }
        /// <summary>
        /// A null list becomes an empty array, but a null element throws, because ReportParamToWs
        /// dereferences its input without a check.
        /// </summary>
        internal static Interface.ReportParam[] ReportParamCs2Ws(ReportParam[] i) { return i == null ? new Interface.ReportParam[0] : Array.ConvertAll(i, ReportParamToWs); }
        internal static Interface.VaultInfo VaultInfoCs2Ws(VaultInfo i) { return VaultInfoToWs(i); }
        internal static VaultInfo VaultInfoWs2Cs(Interface.VaultInfo i) { return VaultInfoToCs(i); }
        internal static Interface.VaultParameter VaultParameterCs2Ws(VaultParameter i) { return VaultParameterToWs(i); }
        internal static VaultParameter VaultParameterWs2Cs(Interface.VaultParameter i) { return VaultParameterToCs(i); }

        // ----- member copies -------------------------------------------------------------------

        internal static Interface.PackageInfo PackageInfoToWs(PackageInfo i)
        {
            // The ToWs copies require a non-null i and throw NullReferenceException otherwise. The
            // ToCs copies return a new empty object for null instead.
            Interface.PackageInfo o = new Interface.PackageInfo();
            o.Id = i.Id;
            o.Name = i.Name;
            o.DisplayName = i.DisplayName;
            o.Description = i.Description;
            o.Version = i.Version;
            return o;
        }

        internal static PackageInfo PackageInfoToCs(Interface.PackageInfo i)
        {
            PackageInfo o = new PackageInfo();
            // A null service item becomes a default-constructed client object, never null. A
            // missing item and an empty one look alike afterwards.
            if (i == null)
                return o;
            o.Id = i.Id;
            o.Name = i.Name;
            o.DisplayName = i.DisplayName;
            o.Description = i.Description;
            o.Version = i.Version;
            return o;
        }

        internal static Interface.PartyInfo PartyInfoToWs(PartyInfo i)
        {
            Interface.PartyInfo o = new Interface.PartyInfo();
            o.Id = i.Id;
            o.Name = i.Name;
            // Enum members go through the switch mappers. An unmapped PartyType throws
            // ArgumentException, and no object is returned.
            o.PartyType = PartyTypeCs2Ws(i.PartyType);
            o.IsInactive = i.IsInactive;
            o.Description = i.Description;
            o.ExternalId = i.ExternalId;
            o.LastActiveOn = i.LastActiveOn;
            o.CreatedBy = i.CreatedBy;
            o.CreatedOn = i.CreatedOn;
            o.ChangedBy = i.ChangedBy;
            o.ChangedOn = i.ChangedOn;
            return o;
        }

        internal static PartyInfo PartyInfoToCs(Interface.PartyInfo i)
        {
            PartyInfo o = new PartyInfo();
            if (i == null)
                return o;
            o.Id = i.Id;
            o.Name = i.Name;
            o.PartyType = PartyTypeWs2Cs(i.PartyType);
            o.IsInactive = i.IsInactive;
            o.Description = i.Description;
            o.ExternalId = i.ExternalId;
            o.LastActiveOn = i.LastActiveOn;
            o.CreatedBy = i.CreatedBy;
            o.CreatedOn = i.CreatedOn;
            o.ChangedBy = i.ChangedBy;
            o.ChangedOn = i.ChangedOn;
            return o;
        }

        internal static Interface.PolicyClassInfo PolicyClassInfoToWs(PolicyClassInfo i)
        {
            Interface.PolicyClassInfo o = new Interface.PolicyClassInfo();
            o.Id = i.Id;
            o.Name = i.Name;
            o.DisplayName = i.DisplayName;
            o.Description = i.Description;
            return o;
        }

        internal static PolicyClassInfo PolicyClassInfoToCs(Interface.PolicyClassInfo i)
        {
            PolicyClassInfo o = new PolicyClassInfo();
            if (i == null)
                return o;
            o.Id = i.Id;
            o.Name = i.Name;
            o.DisplayName = i.DisplayName;
            o.Description = i.Description;
            return o;
        }

        internal static Interface.PolicyInfo PolicyInfoToWs(PolicyInfo i)
        {
            Interface.PolicyInfo o = new Interface.PolicyInfo();
            o.Id = i.Id;
            o.Name = i.Name;
            o.Description = i.Description;
            // The nested policy class must be non-null here. PolicyInfoToCs turns a null one into
            // an empty PolicyClassInfo.
            o.PolicyClass = PolicyClassInfoToWs(i.PolicyClass);
            return o;
        }

        internal static PolicyInfo PolicyInfoToCs(Interface.PolicyInfo i)
        {
            PolicyInfo o = new PolicyInfo();
            if (i == null)
                return o;
            o.Id = i.Id;
            o.Name = i.Name;
            o.Description = i.Description;
            o.PolicyClass = PolicyClassInfoToCs(i.PolicyClass);
            return o;
        }

        internal static Interface.QualificationInfo QualificationInfoToWs(QualificationInfo i)
        {
            Interface.QualificationInfo o = new Interface.QualificationInfo();
            o.Id = i.Id;
            o.Name = i.Name;
            o.DisplayName = i.DisplayName;
            o.Description = i.Description;
            return o;
        }

        internal static QualificationInfo QualificationInfoToCs(Interface.QualificationInfo i)
        {
            QualificationInfo o = new QualificationInfo();
            if (i == null)
                return o;
            o.Id = i.Id;
            o.Name = i.Name;
            o.DisplayName = i.DisplayName;
            o.Description = i.Description;
            return o;
        }

        internal static Interface.RelAttrDefInfo RelAttrDefInfoToWs(RelAttrDefInfo i)
        {
            Interface.RelAttrDefInfo o = new Interface.RelAttrDefInfo();
            o.Id = i.Id;
            o.Name = i.Name;
            o.DisplayName = i.DisplayName;
            o.Description = i.Description;
            // StorageType and AttrTypeValueType go through the throwing mappers; the other members
            // are plain assignments.
            o.StorageType = AttrStorageTypeCs2Ws(i.StorageType);
            o.RelTypeId = i.RelTypeId;
            o.AttrTypeId = i.AttrTypeId;
            o.AttrTypeName = i.AttrTypeName;
            o.AttrTypeDisplayName = i.AttrTypeDisplayName;
            o.AttrTypeUom = i.AttrTypeUom;
            o.AttrTypeRangeSpec = i.AttrTypeRangeSpec;
            o.AttrTypeValueType = AttrValueTypeCs2Ws(i.AttrTypeValueType);
            return o;
        }

        internal static RelAttrDefInfo RelAttrDefInfoToCs(Interface.RelAttrDefInfo i)
        {
            RelAttrDefInfo o = new RelAttrDefInfo();
            if (i == null)
                return o;
            o.Id = i.Id;
            o.Name = i.Name;
            o.DisplayName = i.DisplayName;
            o.Description = i.Description;
            o.StorageType = AttrStorageTypeWs2Cs(i.StorageType);
            o.RelTypeId = i.RelTypeId;
            o.AttrTypeId = i.AttrTypeId;
            o.AttrTypeName = i.AttrTypeName;
            o.AttrTypeDisplayName = i.AttrTypeDisplayName;
            o.AttrTypeUom = i.AttrTypeUom;
            o.AttrTypeRangeSpec = i.AttrTypeRangeSpec;
            o.AttrTypeValueType = AttrValueTypeWs2Cs(i.AttrTypeValueType);
            return o;
        }

        internal static Interface.RelTypeInfo RelTypeInfoToWs(RelTypeInfo i)
        {
            Interface.RelTypeInfo o = new Interface.RelTypeInfo();
            o.Id = i.Id;
            o.Name = i.Name;
            o.DisplayName = i.DisplayName;
            o.Description = i.Description;
            o.PackageId = i.PackageId;
            o.RoleDescrFrom = i.RoleDescrFrom;
            o.RoleDescrTo = i.RoleDescrTo;
            o.CardinalityFrom = CardinalityCs2Ws(i.CardinalityFrom);
            o.CardinalityTo = CardinalityCs2Ws(i.CardinalityTo);
            o.IsOrderedFrom = i.IsOrderedFrom;
            o.IsOrderedTo = i.IsOrderedTo;
            // Null member arrays stay null here, unlike the top-level array wrappers, which return
            // empty arrays.
            o.ObjTypesFrom = (i.ObjTypesFrom == null ? null : Array.ConvertAll(i.ObjTypesFrom, ObjectTypeInfoToWs));
            o.ObjTypesTo = (i.ObjTypesTo == null ? null : Array.ConvertAll(i.ObjTypesTo, ObjectTypeInfoToWs));
            return o;
        }

        internal static RelTypeInfo RelTypeInfoToCs(Interface.RelTypeInfo i)
        {
            RelTypeInfo o = new RelTypeInfo();
            if (i == null)
                return o;
            o.Id = i.Id;
            o.Name = i.Name;
            o.DisplayName = i.DisplayName;
            o.Description = i.Description;
            o.PackageId = i.PackageId;
            o.RoleDescrFrom = i.RoleDescrFrom;
            o.RoleDescrTo = i.RoleDescrTo;
            o.CardinalityFrom = CardinalityWs2Cs(i.CardinalityFrom);
            o.CardinalityTo = CardinalityWs2Cs(i.CardinalityTo);
            o.IsOrderedFrom = i.IsOrderedFrom;
            o.IsOrderedTo = i.IsOrderedTo;
            // Each null element of these arrays becomes an empty ObjectTypeInfo.
            o.ObjTypesFrom = (i.ObjTypesFrom == null ? null : Array.ConvertAll(i.ObjTypesFrom, ObjectTypeInfoToCs));
            o.ObjTypesTo = (i.ObjTypesTo == null ? null : Array.ConvertAll(i.ObjTypesTo, ObjectTypeInfoToCs));
            return o;
        }

        internal static Interface.RelTypeDetails RelTypeDetailsToWs(RelTypeDetails i)
        {
            Interface.RelTypeDetails o = new Interface.RelTypeDetails();
            // RelTypeInfo must be set; RelAttrDefsInfo may be null and then stays null.
            o.RelTypeInfo = RelTypeInfoToWs(i.RelTypeInfo);
            o.RelAttrDefsInfo = (i.RelAttrDefsInfo == null ? null : Array.ConvertAll(i.RelAttrDefsInfo, RelAttrDefInfoToWs));
            return o;
        }

        internal static RelTypeDetails RelTypeDetailsToCs(Interface.RelTypeDetails i)
        {
            RelTypeDetails o = new RelTypeDetails();
            if (i == null)
                return o;
            o.RelTypeInfo = RelTypeInfoToCs(i.RelTypeInfo);
            o.RelAttrDefsInfo = (i.RelAttrDefsInfo == null ? null : Array.ConvertAll(i.RelAttrDefsInfo, RelAttrDefInfoToCs));
            return o;
        }

        internal static Interface.RelationshipInfo RelationshipInfoToWs(RelationshipInfo i)
        {
            Interface.RelationshipInfo o = new Interface.RelationshipInfo();
            o.Id = i.Id;
            o.Description = i.Description;
            o.RelTypeId = i.RelTypeId;
            o.RelTypeName = i.RelTypeName;
            o.RelTypeDisplayName = i.RelTypeDisplayName;
            // The names differ: client ObjectFrom and ObjectTo against service ObjFrom and ObjTo.
            // A null end object throws here, since ObjectInfoToWs does no check.
            o.ObjFrom = ObjectInfoToWs(i.ObjectFrom);
            o.ObjTo = ObjectInfoToWs(i.ObjectTo);
            o.CreatedBy = i.CreatedBy;
            o.CreatedOn = i.CreatedOn;
            o.ChangedBy = i.ChangedBy;
            o.ChangedOn = i.ChangedOn;
            return o;
        }

        internal static RelationshipInfo RelationshipInfoToCs(Interface.RelationshipInfo i)
        {
            RelationshipInfo o = new RelationshipInfo();
            if (i == null)
                return o;
            o.Id = i.Id;
            o.Description = i.Description;
            o.RelTypeId = i.RelTypeId;
            o.RelTypeName = i.RelTypeName;
            o.RelTypeDisplayName = i.RelTypeDisplayName;
            // A null end object from the service becomes an empty ObjectInfo, not null.
            o.ObjectFrom = ObjectInfoToCs(i.ObjFrom);
            o.ObjectTo = ObjectInfoToCs(i.ObjTo);
            o.CreatedBy = i.CreatedBy;
            o.CreatedOn = i.CreatedOn;
            o.ChangedBy = i.ChangedBy;
            o.ChangedOn = i.ChangedOn;
            return o;
        }

        internal static Interface.ReportParam ReportParamToWs(ReportParam i)
        {
            Interface.ReportParam o = new Interface.ReportParam();
            o.Name = i.Name;
            o.Value = i.Value;
            return o;
        }

        internal static ReportParam ReportParamToCs(Interface.ReportParam i)
        {
            ReportParam o = new ReportParam();
            if (i == null)
                return o;
            o.Name = i.Name;
            o.Value = i.Value;
            return o;
        }

        internal static Interface.ProfileInfo SysAuthItemInfoToWs(SysAuthItemInfo i)
        {
            // SysAuthItemInfo maps to ProfileInfo; only Id, Name and Description are copied.
            Interface.ProfileInfo o = new Interface.ProfileInfo();
            o.Id = i.Id;
            o.Name = i.Name;
            o.Description = i.Description;
            return o;
        }

        internal static SysAuthItemInfo SysAuthItemInfoToCs(Interface.ProfileInfo i)
        {
            SysAuthItemInfo o = new SysAuthItemInfo();
            if (i == null)
                return o;
            o.Id = i.Id;
            o.Name = i.Name;
            o.Description = i.Description;
            return o;
        }

        internal static Interface.VaultInfo VaultInfoToWs(VaultInfo i)
        {
            Interface.VaultInfo o = new Interface.VaultInfo();
            o.Id = i.Id;
            o.Name = i.Name;
            o.DisplayName = i.DisplayName;
            o.Description = i.Description;
            o.VaultType = VaultTypeCs2Ws(i.VaultType);
            return o;
        }

        internal static VaultInfo VaultInfoToCs(Interface.VaultInfo i)
        {
            VaultInfo o = new VaultInfo();
            if (i == null)
                return o;
            o.Id = i.Id;
            o.Name = i.Name;
            o.DisplayName = i.DisplayName;
            o.Description = i.Description;
            o.VaultType = VaultTypeWs2Cs(i.VaultType);
            return o;
        }

        internal static Interface.VaultParameter VaultParameterToWs(VaultParameter i)
        {
            Interface.VaultParameter o = new Interface.VaultParameter();
            o.Name = i.Name;
            o.Value = i.Value;
            return o;
        }

        internal static VaultParameter VaultParameterToCs(Interface.VaultParameter i)
        {
            VaultParameter o = new VaultParameter();
            if (i == null)
                return o;
            o.Name = i.Name;
            o.Value = i.Value;
            return o;
        }

        internal static Interface.FolderInfoEx FolderInfoToWs(FolderInfo i)
        {
            // The client FolderInfo pairs with the service FolderInfoEx type.
            Interface.FolderInfoEx o = new Interface.FolderInfoEx();
            o.Id = i.Id;
            o.Name = i.Name;
            o.Description = i.Description;
            o.CreatedBy = i.CreatedBy;
            o.CreatedOn = i.CreatedOn;
            o.ChangedBy = i.ChangedBy;
            o.ChangedOn = i.ChangedOn;
            return o;
        }

        internal static FolderInfo FolderInfoToCs(Interface.FolderInfoEx i)
        {
            FolderInfo o = new FolderInfo();
            if (i == null)
                return o;
            o.Id = i.Id;
            o.Name = i.Name;
            o.Description = i.Description;
            o.CreatedBy = i.CreatedBy;
            o.CreatedOn = i.CreatedOn;
            o.ChangedBy = i.ChangedBy;
            o.ChangedOn = i.ChangedOn;
            return o;
        }

        internal static Interface.AuthLevelInfo AuthLevelInfoToWs(AuthLevelInfo i)
        {
            Interface.AuthLevelInfo o = new Interface.AuthLevelInfo();
            o.Name = i.Name;
            // Authorization is assigned as is, without a mapper.
            o.Authorization = i.Authorization;
            return o;
        }

        internal static AuthLevelInfo AuthLevelInfoToCs(Interface.AuthLevelInfo i)
        {
            AuthLevelInfo o = new AuthLevelInfo();
            if (i == null)
                return o;
            o.Name = i.Name;
            o.Authorization = i.Authorization;
            return o;
        }

        internal static Interface.AttrDefInfo AttrDefInfoToWs(AttrDefInfo i)
        {
            Interface.AttrDefInfo o = new Interface.AttrDefInfo();
            o.Id = i.Id;
            o.Name = i.Name;
            o.DisplayName = i.DisplayName;
            o.Description = i.Description;
            o.StorageType = AttrStorageTypeCs2Ws(i.StorageType);
            o.ObjTypeId = i.ObjTypeId;
            o.AttrTypeName = i.AttrTypeName;
            o.AttrTypeDisplayName = i.AttrTypeDisplayName;
            o.AttrTypeId = i.AttrTypeId;
            o.AttrTypeUom = i.AttrTypeUom;
            o.AttrTypeRangeSpec = i.AttrTypeRangeSpec;
            o.AttrTypeValueType = AttrValueTypeCs2Ws(i.AttrTypeValueType);
            return o;
        }

        internal static AttrDefInfo AttrDefInfoToCs(Interface.AttrDefInfo i)
        {
            AttrDefInfo o = new AttrDefInfo();
            if (i == null)
                return o;
            o.Id = i.Id;
            o.Name = i.Name;
            o.DisplayName = i.DisplayName;
            o.Description = i.Description;
            o.StorageType = AttrStorageTypeWs2Cs(i.StorageType);
            o.ObjTypeId = i.ObjTypeId;
            o.AttrTypeName = i.AttrTypeName;
            o.AttrTypeDisplayName = i.AttrTypeDisplayName;
            o.AttrTypeId = i.AttrTypeId;
            o.AttrTypeUom = i.AttrTypeUom;
            o.AttrTypeRangeSpec = i.AttrTypeRangeSpec;
            o.AttrTypeValueType = AttrValueTypeWs2Cs(i.AttrTypeValueType);
            return o;
        }

        internal static Interface.AttrValueInfo AttrValueInfoToWs(AttrValueInfo i)
        {
            Interface.AttrValueInfo o = new Interface.AttrValueInfo();
            o.AttrDefId = i.AttrDefId;
            o.AttrTypeId = i.AttrTypeId;
            // The names differ: client ValueType, service AttrValueType.
            o.AttrValueType = AttrValueTypeCs2Ws(i.ValueType);
            o.IsValueAssigned = i.IsValueAssigned;
            o.Value = i.Value;
            return o;
        }

        internal static AttrValueInfo AttrValueInfoToCs(Interface.AttrValueInfo i)
        {
            AttrValueInfo o = new AttrValueInfo();
            if (i == null)
                return o;
            o.AttrDefId = i.AttrDefId;
            o.AttrTypeId = i.AttrTypeId;
            o.ValueType = AttrValueTypeWs2Cs(i.AttrValueType);
            o.IsValueAssigned = i.IsValueAssigned;
            o.Value = i.Value;
            return o;
        }

        internal static Interface.AttrTypeInfo AttrTypeInfoToWs(AttrTypeInfo i)
        {
            Interface.AttrTypeInfo o = new Interface.AttrTypeInfo();
            o.Id = i.Id;
            o.Name = i.Name;
            o.DisplayName = i.DisplayName;
            o.Description = i.Description;
            o.ValueType = AttrValueTypeCs2Ws(i.ValueType);
            o.Uom = i.Uom;
            o.RangeSpec = i.RangeSpec;
            return o;
        }

        internal static AttrTypeInfo AttrTypeInfoToCs(Interface.AttrTypeInfo i)
        {
            AttrTypeInfo o = new AttrTypeInfo();
            if (i == null)
                return o;
            o.Id = i.Id;
            o.Name = i.Name;
            o.DisplayName = i.DisplayName;
            o.Description = i.Description;
            o.ValueType = AttrValueTypeWs2Cs(i.ValueType);
            o.Uom = i.Uom;
            o.RangeSpec = i.RangeSpec;
            return o;
        }

        internal static Interface.DocumentationInfo DocumentationInfoToWs(DocumentationInfo i)
        {
            Interface.DocumentationInfo o = new Interface.DocumentationInfo();
            o.Id = i.Id;
            o.Name = i.Name;
            o.Description = i.Description;
            o.FolderId = i.FolderId;
            o.FolderName = i.FolderName;
            return o;
        }

        internal static DocumentationInfo DocumentationInfoToCs(Interface.DocumentationInfo i)
        {
            DocumentationInfo o = new DocumentationInfo();
            if (i == null)
                return o;
            o.Id = i.Id;
            o.Name = i.Name;
            o.Description = i.Description;
            o.FolderId = i.FolderId;
            o.FolderName = i.FolderName;
            return o;
        }

        internal static Interface.ContentVersionInfo ContentVersionInfoToWs(ContentVersionInfo i)
        {
            Interface.ContentVersionInfo o = new Interface.ContentVersionInfo();
            o.Version = i.Version;
            o.Description = i.Description;
            o.FileName = i.FileName;
            o.VaultName = i.VaultName;
            o.CreatedBy = i.CreatedBy;
            o.CreatedOn = i.CreatedOn;
            o.ChangedBy = i.ChangedBy;
            o.ChangedOn = i.ChangedOn;
            o.Uuid = i.Uuid;
            o.Size = i.Size;
            o.Hash = i.Hash;
            return o;
        }

        internal static ContentVersionInfo ContentVersionInfoToCs(Interface.ContentVersionInfo i)
        {
            ContentVersionInfo o = new ContentVersionInfo();
            if (i == null)
                return o;
            o.Version = i.Version;
            o.Description = i.Description;
            o.FileName = i.FileName;
            o.VaultName = i.VaultName;
            o.CreatedBy = i.CreatedBy;
            o.CreatedOn = i.CreatedOn;
            o.ChangedBy = i.ChangedBy;
            o.ChangedOn = i.ChangedOn;
            o.Uuid = i.Uuid;
            o.Size = i.Size;
            o.Hash = i.Hash;
            return o;
        }

        internal static Interface.AuthAssignmentInfo AuthRecordToWs(AuthRecord i)
        {
            Interface.AuthAssignmentInfo o = new Interface.AuthAssignmentInfo();
            o.PartyId = i.PartyId;
            o.PartyName = i.PartyName;
            // AuthRecord pairs with AuthAssignmentInfo. PartyType is the only converted member.
            o.PartyType = PartyTypeCs2Ws(i.PartyType);
            o.Authorization = i.Authorization;
            return o;
        }

        internal static AuthRecord AuthRecordToCs(Interface.AuthAssignmentInfo i)
        {
            AuthRecord o = new AuthRecord();
            if (i == null)
                return o;
            o.PartyId = i.PartyId;
            o.PartyName = i.PartyName;
            o.PartyType = PartyTypeWs2Cs(i.PartyType);
            o.Authorization = i.Authorization;
            return o;
        }

        internal static Interface.AnnotationInfo AnnotationInfoToWs(AnnotationInfo i)
        {
            Interface.AnnotationInfo o = new Interface.AnnotationInfo();
            o.Id = i.Id;
            o.Name = i.Name;
            o.Description = i.Description;
            o.ObjTypeId = i.ObjTypeId;
            o.ObjTypeName = i.ObjTypeName;
            o.ObjTypeDisplayName = i.ObjTypeDisplayName;
            // Target is required; a null one throws inside AnnotationTargetInfoToWs.
            o.Target = AnnotationTargetInfoToWs(i.Target);
            o.PackageId = i.PackageId;
            o.PackageName = i.PackageName;
            o.PackageDisplayName = i.PackageDisplayName;
            return o;
        }

        internal static AnnotationInfo AnnotationInfoToCs(Interface.AnnotationInfo i)
        {
            AnnotationInfo o = new AnnotationInfo();
            if (i == null)
                return o;
            o.Id = i.Id;
            o.Name = i.Name;
            o.Description = i.Description;
            o.ObjTypeId = i.ObjTypeId;
            o.ObjTypeName = i.ObjTypeName;
            o.ObjTypeDisplayName = i.ObjTypeDisplayName;
            // A null target from the service becomes an empty AnnotationTargetInfo.
            o.Target = AnnotationTargetInfoToCs(i.Target);
            o.PackageId = i.PackageId;
            o.PackageName = i.PackageName;
            o.PackageDisplayName = i.PackageDisplayName;
            return o;
        }

        internal static Interface.AnnotationSearchOptions AnnotationSearchOptionsToWs(AnnotationSearchOptions i)
        {
            Interface.AnnotationSearchOptions o = new Interface.AnnotationSearchOptions();
            o.FilterByAnnotationType = i.FilterByAnnotationType;
            o.FilterByContainerPackage = i.FilterByContainerPackage;
            o.FilterByAnnotationTargetType = i.FilterByAnnotationTargetType;
            o.FilterByTargetItemPackage = i.FilterByTargetItemPackage;
            o.AnnotationTypeId = i.AnnotationTypeId;
            o.ContainerPackageId = i.ContainerPackageId;
            // TargetTypes must not be null, as Array.ConvertAll throws on a null array. Any
            // unmapped target type throws ArgumentException.
            o.TargetTypes = Array.ConvertAll(i.TargetTypes, AnnotationTargetTypeCs2Ws);
            o.TargetItemPackage = i.TargetItemPackage;
            return o;
        }

        internal static AnnotationSearchOptions AnnotationSearchOptionsToCs(Interface.AnnotationSearchOptions i)
        {
            AnnotationSearchOptions o = new AnnotationSearchOptions();
            if (i == null)
                return o;
            o.FilterByAnnotationType = i.FilterByAnnotationType;
            o.FilterByContainerPackage = i.FilterByContainerPackage;
            o.FilterByAnnotationTargetType = i.FilterByAnnotationTargetType;
            o.FilterByTargetItemPackage = i.FilterByTargetItemPackage;
            o.AnnotationTypeId = i.AnnotationTypeId;
            o.ContainerPackageId = i.ContainerPackageId;
            // The service must send a TargetTypes array, even an empty one, or this throws.
            o.TargetTypes = Array.ConvertAll(i.TargetTypes, AnnotationTargetTypeWs2Cs);
            o.TargetItemPackage = i.TargetItemPackage;
            return o;
        }

        internal static Interface.AnnotationTargetInfo AnnotationTargetInfoToWs(AnnotationTargetInfo i)
        {
            Interface.AnnotationTargetInfo o = new Interface.AnnotationTargetInfo();
            o.TargetType = AnnotationTargetTypeCs2Ws(i.TargetType);
            o.Id = i.Id;
            o.Name = i.Name;
            return o;
        }

        internal static AnnotationTargetInfo AnnotationTargetInfoToCs(Interface.AnnotationTargetInfo i)
        {
            AnnotationTargetInfo o = new AnnotationTargetInfo();
            if (i == null)
                return o;
            o.TargetType = AnnotationTargetTypeWs2Cs(i.TargetType);
            o.Id = i.Id;
            o.Name = i.Name;
            return o;
        }

        internal static Interface.NumberRangeInfo NumberRangeInfoToWs(NumberRangeInfo i)
        {
            Interface.NumberRangeInfo o = new Interface.NumberRangeInfo();
            o.Id = i.Id;
            o.Name = i.Name;
            o.DisplayName = i.DisplayName;
            o.Description = i.Description;
            o.MinValue = i.MinValue;
            o.MaxValue = i.MaxValue;
            return o;
        }

        internal static NumberRangeInfo NumberRangeInfoToCs(Interface.NumberRangeInfo i)
        {
            NumberRangeInfo o = new NumberRangeInfo();
            if (i == null)
                return o;
            o.Id = i.Id;
            o.Name = i.Name;
            o.DisplayName = i.DisplayName;
            o.Description = i.Description;
            o.MinValue = i.MinValue;
            o.MaxValue = i.MaxValue;
            return o;
        }

        internal static Interface.ObjectInfoEx ObjectInfoToWs(ObjectInfo i)
        {
            Interface.ObjectInfoEx o = new Interface.ObjectInfoEx();
            o.Id = i.Id;
            o.Name = i.Name;
            o.Description = i.Description;
            o.ObjTypeId = i.ObjTypeId;
            o.ObjTypeName = i.ObjTypeName;
            o.ObjTypeDisplayName = i.ObjTypeDisplayName;
            o.CreatedBy = i.CreatedBy;
            o.CreatedOn = i.CreatedOn;
            o.ChangedBy = i.ChangedBy;
            o.ChangedOn = i.ChangedOn;
            o.LockedBy = i.LockedBy;
            o.LockedOn = i.LockedOn;
            o.FolderId = i.FolderId;
            o.IsFile = i.IsFile;
            return o;
        }

        internal static ObjectInfo ObjectInfoToCs(Interface.ObjectInfoEx i)
        {
            ObjectInfo o = new ObjectInfo();
            if (i == null)
                return o;
            o.Id = i.Id;
            o.Name = i.Name;
            o.Description = i.Description;
            o.ObjTypeId = i.ObjTypeId;
            o.ObjTypeName = i.ObjTypeName;
            o.ObjTypeDisplayName = i.ObjTypeDisplayName;
            o.CreatedBy = i.CreatedBy;
            o.CreatedOn = i.CreatedOn;
            o.ChangedBy = i.ChangedBy;
            o.ChangedOn = i.ChangedOn;
            o.LockedBy = i.LockedBy;
            o.LockedOn = i.LockedOn;
            o.FolderId = i.FolderId;
            o.IsFile = i.IsFile;
            return o;
        }

        internal static Interface.ObjectDetail ObjectDetailToWs(ObjectDetail i)
        {
            Interface.ObjectDetail o = new Interface.ObjectDetail();
            // ObjInfo must be set; AttrValues may be null and then stays null.
            o.ObjInfo = ObjectInfoToWs(i.ObjInfo);
            o.AttrValues = (i.AttrValues == null ? null : Array.ConvertAll(i.AttrValues, AttrValueInfoToWs));
            return o;
        }

        internal static ObjectDetail ObjectDetailToCs(Interface.ObjectDetail i)
        {
            ObjectDetail o = new ObjectDetail();
            if (i == null)
                return o;
            o.ObjInfo = ObjectInfoToCs(i.ObjInfo);
            o.AttrValues = (i.AttrValues == null ? null : Array.ConvertAll(i.AttrValues, AttrValueInfoToCs));
            return o;
        }

        internal static Interface.ObjTypeInfo ObjectTypeInfoToWs(ObjectTypeInfo i)
        {
            Interface.ObjTypeInfo o = new Interface.ObjTypeInfo();
            o.Id = i.Id;
            o.Name = i.Name;
            o.DisplayName = i.DisplayName;
            o.Description = i.Description;
            o.IsAbstract = i.IsAbstract;
            o.IsBulk = i.IsBulk;
            o.PackageId = i.PackageId;
            return o;
        }

        internal static ObjectTypeInfo ObjectTypeInfoToCs(Interface.ObjTypeInfo i)
        {
            ObjectTypeInfo o = new ObjectTypeInfo();
            if (i == null)
                return o;
            o.Id = i.Id;
            o.Name = i.Name;
            o.DisplayName = i.DisplayName;
            o.Description = i.Description;
            o.IsAbstract = i.IsAbstract;
            o.IsBulk = i.IsBulk;
            o.PackageId = i.PackageId;
            return o;
        }

        internal static Interface.ObjTypeDetails ObjectTypeDetailsToWs(ObjectTypeDetails i)
        {
            Interface.ObjTypeDetails o = new Interface.ObjTypeDetails();
            o.ObjTypeInfo = ObjectTypeInfoToWs(i.ObjTypeInfo);
            // SuperTypes and AttrDefsInfo may be null, ObjTypeInfo may not.
            o.SuperTypes = (i.SuperTypes == null ? null : Array.ConvertAll(i.SuperTypes, ObjectTypeInfoToWs));
            o.AttrDefsInfo = (i.AttrDefsInfo == null ? null : Array.ConvertAll(i.AttrDefsInfo, AttrDefInfoToWs));
            return o;
        }

        internal static ObjectTypeDetails ObjectTypeDetailsToCs(Interface.ObjTypeDetails i)
        {
            ObjectTypeDetails o = new ObjectTypeDetails();
            if (i == null)
                return o;
            o.ObjTypeInfo = ObjectTypeInfoToCs(i.ObjTypeInfo);
            o.SuperTypes = (i.SuperTypes == null ? null : Array.ConvertAll(i.SuperTypes, ObjectTypeInfoToCs));
            o.AttrDefsInfo = (i.AttrDefsInfo == null ? null : Array.ConvertAll(i.AttrDefsInfo, AttrDefInfoToCs));
            return o;
        }

        internal static Interface.FileContentInfo FileContentInfoToWs(FileContentInfo i)
        {
            Interface.FileContentInfo o = new Interface.FileContentInfo();
            o.Uuid = i.Uuid;
            o.VaultName = i.VaultName;
            o.Size = i.Size;
            o.Hash = i.Hash;
            o.CreatedBy = i.CreatedBy;
            o.CreatedOn = i.CreatedOn;
            o.ChangedBy = i.ChangedBy;
            o.ChangedOn = i.ChangedOn;
            return o;
        }

        internal static FileContentInfo FileContentInfoToCs(Interface.FileContentInfo i)
        {
            FileContentInfo o = new FileContentInfo();
            if (i == null)
                return o;
            o.Uuid = i.Uuid;
            o.VaultName = i.VaultName;
            o.Size = i.Size;
            o.Hash = i.Hash;
            o.CreatedBy = i.CreatedBy;
            o.CreatedOn = i.CreatedOn;
            o.ChangedBy = i.ChangedBy;
            o.ChangedOn = i.ChangedOn;
            return o;
        }

        internal static Interface.FileContentUsageInfo FileContentUsageToWs(FileContentUsage i)
        {
            Interface.FileContentUsageInfo o = new Interface.FileContentUsageInfo();
            // File and Version must both be set. On the way back, null ones become empty objects.
            o.File = ObjectInfoToWs(i.File);
            o.Version = ContentVersionInfoToWs(i.Version);
            return o;
        }

        internal static FileContentUsage FileContentUsageToCs(Interface.FileContentUsageInfo i)
        {
            FileContentUsage o = new FileContentUsage();
            if (i == null)
                return o;
            o.File = ObjectInfoToCs(i.File);
            o.Version = ContentVersionInfoToCs(i.Version);
            return o;
        }

        internal static Interface.QualificationAssignmentInfo QualificationRecordToWs(QualificationRecord i)
        {
            Interface.QualificationAssignmentInfo o = new Interface.QualificationAssignmentInfo();
            o.PartyId = i.PartyId;
            o.PartyName = i.PartyName;
            o.PartyType = PartyTypeCs2Ws(i.PartyType);
            // The names differ: client Qualification, service QualificationName.
            o.QualificationName = i.Qualification;
            return o;
        }

        internal static QualificationRecord QualificationRecordToCs(Interface.QualificationAssignmentInfo i)
        {
            QualificationRecord o = new QualificationRecord();
            if (i == null)
                return o;
            o.PartyId = i.PartyId;
            o.PartyName = i.PartyName;
            o.PartyType = PartyTypeWs2Cs(i.PartyType);
            o.Qualification = i.QualificationName;
            return o;
        }

        internal static Interface.QueryAttrValueInfo QueryAttrValueInfoToWs(QueryAttrValueInfo i)
        {
            Interface.QueryAttrValueInfo o = new Interface.QueryAttrValueInfo();
            o.AttrDefDeclTypeName = i.AttrDefDeclTypeName;
            o.AttrDefName = i.AttrDefName;
            o.QueryType = AttrQueryTypeCs2Ws(i.QueryType);
            // AttrValues is assigned directly, without element conversion.
            o.AttrValues = i.AttrValues;
            return o;
        }

        internal static QueryAttrValueInfo QueryAttrValueInfoToCs(Interface.QueryAttrValueInfo i)
        {
            QueryAttrValueInfo o = new QueryAttrValueInfo();
            if (i == null)
                return o;
            o.AttrDefDeclTypeName = i.AttrDefDeclTypeName;
            o.AttrDefName = i.AttrDefName;
            o.QueryType = AttrQueryTypeWs2Cs(i.QueryType);
            o.AttrValues = i.AttrValues;
            return o;
        }

        internal static Interface.QueryInfo QueryInfoToWs(QueryInfo i)
        {
            Interface.QueryInfo o = new Interface.QueryInfo();
            o.ObjTypeName = i.ObjTypeName;
            // ObjName and ObjDescription must be non-null; only AttrQueries may be null.
            o.ObjName = QueryAttrValueInfoToWs(i.ObjName);
            o.ObjDescription = QueryAttrValueInfoToWs(i.ObjDescription);
            o.AttrQueries = (i.AttrQueries == null ? null : Array.ConvertAll(i.AttrQueries, QueryAttrValueInfoToWs));
            return o;
        }

        internal static QueryInfo QueryInfoToCs(Interface.QueryInfo i)
        {
            QueryInfo o = new QueryInfo();
            if (i == null)
                return o;
            o.ObjTypeName = i.ObjTypeName;
            o.ObjName = QueryAttrValueInfoToCs(i.ObjName);
            o.ObjDescription = QueryAttrValueInfoToCs(i.ObjDescription);
            // Null queries from the service become empty QueryAttrValueInfo objects.
            o.AttrQueries = (i.AttrQueries == null ? null : Array.ConvertAll(i.AttrQueries, QueryAttrValueInfoToCs));
            return o;
        }

        internal static Interface.TableAttrValueRowInfo TableAttrValueRowInfoToWs(TableAttrValueRowInfo i)
        {
            Interface.TableAttrValueRowInfo o = new Interface.TableAttrValueRowInfo();
            // A row whose AttrValues is null keeps null rather than an empty array.
            o.AttrValues = (i.AttrValues == null ? null : Array.ConvertAll(i.AttrValues, AttrValueInfoToWs));
            return o;
        }

        internal static TableAttrValueRowInfo TableAttrValueRowInfoToCs(Interface.TableAttrValueRowInfo i)
        {
            TableAttrValueRowInfo o = new TableAttrValueRowInfo();
            if (i == null)
                return o;
            o.AttrValues = (i.AttrValues == null ? null : Array.ConvertAll(i.AttrValues, AttrValueInfoToCs));
            return o;
        }
    }
}
