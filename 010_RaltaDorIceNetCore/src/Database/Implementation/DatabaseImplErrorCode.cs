namespace RaltaDor.IceNet.Core.Database.Implementation;

/// <summary>
/// Error codes for database implementation.
/// </summary>
public enum DatabaseImplErrorCode
{
    /// <summary>
    /// The numeric values are explicit and contiguous from 0, so a new code belongs at the end with
    /// the next free number; renumbering an existing member changes every stored or transmitted
    /// integer that refers to it.
    /// </summary>
    Unexpected = 0,
    /// <summary>
    /// Timeout and Deadlock describe the execution of a command and not the state of any record,
    /// which sets them apart from the not-found and already-exists codes that follow.
    /// </summary>
    Timeout = 1,
    Deadlock = 2,
    PackageAlreadyExists = 3,
    PackageIdNotFound = 4,
    PackageNameNotFound = 5,
    PackageDependencyAlreadyExists = 6,
    PackageDependencyNotFound = 7,
    AttrTypeAlreadyExists = 8,
    AttrTypeIdNotFound = 9,
    AttrTypeNameNotFound = 10,
    /// <summary>
    /// Referenced codes such as this one report a delete that is refused while other records still
    /// use the item, and not a missing item.
    /// </summary>
    AttrTypeReferenced = 11,
    AttrTypeEnumValueAlreadyExists = 12,
    AttrTypeEnumValueNotFound = 13,
    ObjTypeAlreadyExists = 14, 
    ObjTypeIdNotFound = 15,
    ObjTypeNameNotFound = 16,
    ObjAttrDefAlreadyExists = 17, 
    ObjAttrDefIdNotFound = 18,
    ObjAttrDefNameNotFound = 19,
    InheritanceAlreadyExists = 20,
    InheritanceNotFound = 21,
    RelTypeAlreadyExists = 22,
    RelTypeIdNotFound = 23,
    RelTypeNameNotFound = 24,
    RelAttrDefAlreadyExists = 25, 
    RelAttrDefIdNotFound = 26,
    RelAttrDefNameNotFound = 27,
    RelTypeRelatedObjTypeAlreadyExists = 28,
    RelTypeRelatedObjTypeNotFound = 29,
    FolderIdNotFound = 30,
    FolderKeyAlreadyExists = 31, 
    FolderKeyNotFound = 32,
    FolderHasChildFolders = 33,
    ObjectIdNotFound = 34,
    ObjectKeyAlreadyExists = 35,
    ObjectKeyNotFound = 36,
    /// <summary>
    /// ObjectIdAlreadyLocked and ObjectIdNotLocked pair with the lock and release operations on
    /// objects.
    /// </summary>
    ObjectIdAlreadyLocked = 37,
    ObjectIdNotLocked = 38,
    RelationshipIdNotFound = 39,
    ProfileAlreadyExists = 40, 
    ProfileIdNotFound = 41,
    ProfileNameNotFound = 42,
    PolicyClassNameAlreadyExists = 43,
    PolicyClassIdNotFound = 44,
    PolicyClassNameNotFound = 45,
    PolicyClassReferenced = 46,
    PolicyNameAlreadyExists = 47,
    PolicyIdNotFound = 48,
    PolicyNameNotFound = 49,
    PolicyObjectAssignmentAlreadyExists = 50,
    PolicyObjectAssignmentNotFound = 51,
    VaultAlreadyExists = 52,
    VaultIdNotFound = 53,
    VaultNameNotFound = 54,
    VaultReferenced = 55,
    FileContentIdNotFound = 56,
    FileContentReferenced = 57,
    FileContentIdBlobNotFound = 58,
    NumberRangeAlreadyExists = 59,
    NumberRangeIdNotFound = 60,
    PartyAlreadyExists = 61,
    PartyIdNotFound = 62,
    PartyNameNotFound = 63,
    PartyMembershipAlreadyExists = 64,
    PartyMembershipNotFound = 65,
    /// <summary>
    /// The party membership codes cover three rules: no cycle in team membership, only teams have
    /// members, and only users belong to everyone.
    /// </summary>
    PartyMembershipCycle = 66,
    PartyOnlyTeamsHaveMembers = 67,
    PartyOnlyUsersInEveryone = 68,
    QualificationAlreadyExists = 69,
    QualificationIdNotFound = 70,
    QualificationNameNotFound = 71,
    QualificationObjectAssignmentNotFound = 72,
    QualificationFolderAssignmentNotFound = 73,
    QualificationPolicyAssignmentNotFound = 74,
    QualificationObjectAssignmentAlreadyExists = 75,
    QualificationFolderAssignmentAlreadyExists = 76,
    QualificationPolicyAssignmentAlreadyExists = 77,
    ProjectAlreadyExists = 78,
    ProjectIdNotFound = 79,
}
