using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace RaltaDor.IceNet.Core.Database.Implementation;

/// <summary>
/// This interface represents a Core Database.
/// <para>
/// The database implements persistent storage of the object classes provided by Core, in particular:
/// </para>
/// <a>
/// - Packages<br />
/// - Attribute types<br />
/// - Object types<br />
/// - Object type attribute declarations<br />
/// - Relationship types<br />
/// - Relationship type attribute declarations<br />
/// - Relationship type or object type participation (roles)<br />
/// - Inheritance relationships<br />
/// - Folders<br />
/// - Objects<br />
/// - Relationships<br />
/// - Number ranges<br />
/// - Profiles<br />
/// - Policy clauses<br />
/// - Folder and object policy assignments<br />
/// - Files<br />
/// - Vaults<br />
/// <para>The methods provide access to the class instance stored in the data base.
/// They can thus be used to manage the persistent storage of Core.</para>
/// </a>
public interface IDatabase 
{
    /// <summary>
    /// This attribute represents the database identification.
    /// </summary>
    string Id { get; }

    /// <summary>
    /// This attribute represents the database service instance name. Because a single database schema can theoretically support multiple 
    /// service instances, a specific service instance must be qualified.
    /// The value is a local name that is unique for all service instances using the same database schema.
    /// </summary>
    string Service { get; }

    /// <summary>
    /// Thie attribute represents the connection string for accessing the database.
    /// </summary>
    string ConnectionString { get; }

    /// <summary>
    /// This attribute represents the database family.
    /// </summary>
    DatabaseFamily DatabaseFamily { get; }

    /// <summary>
    /// This atttribute denotes the database schema version compatible with this database implementation version.
    /// The attribute is read-only.
    /// </summary>
    string CompatibleSchemaVersion { get; }

    /// <summary>
    /// This method retrieves the version number of the database schema.
    /// </summary>
    /// <param name="schemaVersion">Output parameter which receives the database schema version.</param>
    void GetDatabaseSchemaVersion(out string schemaVersion);

    /// <summary>
    /// This method starts a new transaction.
    /// </summary>
    ITransactionContext BeginTransaction();

    /// <summary>
    /// This method starts a new transaction with a specific isolation level.
    /// </summary>
    /// <param name="isolationLevel">The isolation level.</param>
    ITransactionContext BeginTransaction(IsolationLevel isolationLevel);

    /// <summary>
    /// This attribute reads the state of the current transaction. 
    /// Inside a transaction, the result will be an object of type <see cref="ITransactionContext"/>, otherwise it will be null (Nothing).
    /// The attribute is read-only.
    /// </summary>
    ITransactionContext TransactionContext { get; }

    /// <summary>
    /// This attribute reads the state of the current update operation (update transaction).
    /// Inside an update operation, the result will be an object of type <see cref="IUpdateContext"/>, otherwise it will be null (Nothing).
    /// The attribute is read-only.
    /// </summary>
    IUpdateContext UpdateContext { get; }

    /// <summary>
    /// This attribute sets the timeout value (in seconds) for database commands.
    /// </summary>
    int CommandTimeout { get; set; }

    /// <summary>
    /// This method creates a package.
    /// </summary>
    /// <param name="name">The package name</param>
    /// <param name="displayName">The display name</param>
    /// <param name="description">The description</param>
    /// <param name="version">The version</param>
    /// <param name="id">Output parameter which receives the newly created package ID.</param>
    /// <exception cref="Exception">Exceptions that can occur are: InvalidRecordException, PackageAlreadyExists, IceNetException.</exception>
    void PackageCreate(string name, string displayName, string description, string version, out string id);

    /// <summary>
    /// This method deletes a package.
    /// </summary>
    /// <param name="id">Package ID.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, PackageIdNotFound, IceNetException.</exception>
    void PackageDelete(string id);

    /// <summary>
    /// This method updates a package.
    /// </summary>
    /// <param name="id">Package ID.</param>
    /// <param name="name">The transient name</param>
    /// <param name="displayName">The display name</param>
    /// <param name="description">The description</param>
    /// <param name="version">The version</param>
    /// <exception cref="Exception">Exceptions that can occur are: PackageIdNotFound, IceNetException.</exception>
    void PackageUpdate(string id, string name, string displayName, string description, string version);

    /// <summary>
    /// This method retrieves a package. When the package cannot be found, no exception is returned, but the is-found argument will be false,
    /// indicating the package was not found.
    /// </summary>
    /// <param name="id">Package ID.</param>
    /// <param name="isFound">Output parameter indicating whether the package was found or not.</param>
    /// <param name="sRecord">Output parameter which receives the package details.</param>
    void PackageGetDetails(string id, out bool isFound, out PackageRecord sRecord);

    /// <summary>
    /// This method retrieves a package by name. When the package cannot be found, no exception is returned, but the is-found argument will be false,
    /// indicating the package was not found.
    /// </summary>
    /// <param name="name">The transient name.</param>
    /// <param name="isFound">Output parameter indicating whether the package was found or not.</param>
    /// <param name="sRecord">Output parameter which receives the package details.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, IceNetException.</exception>
    void PackageGetDetailsByName(string name, out bool isFound, out PackageRecord sRecord);

    /// <summary>
    /// This method retrieves the list of packages.
    /// </summary>
    /// <param name="aPackages">Output parameter which receives the list of packages.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, IceNetException.</exception>
    void PackageGetList(out PackageRecord[] aPackages);

    /// <summary>
    /// This method creates a package dependency between two packages.
    /// </summary>
    /// <param name="id">Package ID.</param>
    /// <param name="targetId">The target package ID.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, InvalidRecordException, IceNetException.</exception>
    void PackageAddDependency(string id, string targetId);

    /// <summary>
    /// This method removes a package dependency between two packages.
    /// </summary>
    /// <param name="id">Package ID.</param>
    /// <param name="targetId">The target package ID.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, IceNetException.</exception>
    void PackageRemoveDependency(string id, string targetId);

    /// <summary>
    /// This method retrieves the dependent packages a specific package.
    /// </summary>
    /// <param name="id">Package ID.</param>
    /// <param name="aTargetPackages">Output parameter which receives the target packages.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, IceNetException.</exception>
    void PackageGetDependencies(string id, out PackageRecord[] aTargetPackages);

    /// <summary>
    /// This method retrieves the packages that are dependent upon a specific package.
    /// </summary>
    /// <param name="id">Package ID.</param>
    /// <param name="aDependentPackages">Output parameter which receives the dependent packages.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, IceNetException.</exception>
    void PackageGetDependentPackages(string id, out PackageRecord[] aDependentPackages);

    /// <summary>
    /// This method retrieves the attribute types assigned to a specific package.
    /// </summary>
    /// <param name="id">Package ID.</param>
    /// <param name="aAttrTypes">Output parameter which receives the attribute types.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, IceNetException.</exception>
    void PackageGetAttrTypes(string id, out AttrTypeRecord[] aAttrTypes);

    /// <summary>
    /// This method retrieves the object types assigned to a specific package.
    /// </summary>
    /// <param name="id">Package ID.</param>
    /// <param name="aObjTypes">Output parameter which receives the object types.</param>
    void PackageGetObjTypes(string id, out ObjTypeRecord[] aObjTypes);

    /// <summary>
    /// This method retrieves the relationship types assigned to a specific package.
    /// </summary>
    /// <param name="id">Package ID.</param>
    /// <param name="aRelTypes">Output parameter which receives the relationship types.</param>
    void PackageGetRelTypes(string id, out RelTypeRecord[] aRelTypes);

    /// <summary>
    /// This method creates an attribute type.
    /// </summary>
    /// <param name="name">The transient name.</param>
    /// <param name="displayName">The display name.</param>
    /// <param name="description">The description.</param>
    /// <param name="valueType">The value type.</param>
    /// <param name="uom">The unit of measurement.</param>
    /// <param name="rangeSpec">The range specification.</param>
    /// <param name="packId">The package ID. The type is assigned to this package.</param>
    /// <param name="id">Output parameter which receives the newly created attribute type ID.</param>
    /// <exception cref="Exception">Exceptions that can occur are: PackageIdNotFound, AttrTypeAlreadyExists, IceNetException.</exception>
    void AttrTypeCreate(string name, string displayName, string description, AttrValueType valueType, string uom, string rangeSpec,
        string packId, out string id);

    /// <summary>
    /// This method deletes an attribute type.
    /// </summary>
    /// <param name="id">Attribute type ID.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, AttrTypeIdNotFound, IceNetException.</exception>
    void AttrTypeDelete(string id);

    /// <summary>
    /// This method updates an attribute type.
    /// </summary>
    /// <param name="id">Attribute type ID.</param>
    /// <param name="name">The transient name.</param>
    /// <param name="displayName">The display name.</param>
    /// <param name="description">The description.</param>
    /// <param name="uom">The unit of measurement.</param>
    /// <param name="rangeSpec">The range specification.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, AttrTypeIdNotFound, IceNetException.</exception>
    void AttrTypeUpdate(string id, string name, string displayName, string description, string uom, string rangeSpec);

    /// <summary>
    /// This method moves an attribute type to another package.
    /// </summary>
    /// <param name="id">Attribute type ID.</param>
    /// <param name="packageId">The new package ID.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, PackageIdNotFound, AttrTypeIdNotFound, IceNetException.</exception>
    void AttrTypeMoveToPackage(string id, string packageId);

    /// <summary>
    /// This method retrieves an attribute type by ID.
    /// </summary>
    /// <param name="id">Attribute type ID.</param>
    /// <param name="isFound">Output parameter indicating whether the attribute type was found or not.</param>
    /// <param name="sAttrType">Output parameter which receives the attribute type details.</param>
    void AttrTypeGetDetails(string id, out bool isFound, out AttrTypeRecord sAttrType);

    /// <summary>
    /// This method retrieves an attribute type by name.
    /// </summary>
    /// <param name="name">The transient name.</param>
    /// <param name="isFound">Output parameter indicating whether the attribute type was found or not.</param>
    /// <param name="sAttrType">Output parameter which receives the attribute type details. When the attribute type was not found, the contents will be undefined.</param>
    void AttrTypeGetDetailsByName(string name, out bool isFound, out AttrTypeRecord sAttrType);

    /// <summary>
    /// This method retrieves the list of attribute types.
    /// </summary>
    /// <param name="aAttrTypes">Output parameter which receives the attribute types.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, IceNetException.</exception>
    void AttrTypeGetList(out AttrTypeRecord[] aAttrTypes);

    /// <summary>
    /// This method adds an enum value to a specific attribute type. The method cannot be invoked for value types other than enum.
    /// </summary>
    /// <param name="id">Attribute type ID.</param>
    /// <param name="enumValue">The enum value.</param>
    /// <exception cref="Exception">Exceptions that can occur are: AttrTypeIdNotFound, AttrTypeEnumValueAlreadyExists, IceNetException.</exception>
    void AttrTypeAddEnum(string id, string enumValue);

    /// <summary>
    /// This method removes an enum value from a specific attribute type. The method cannot be invoked for value types other than enum. 
    /// </summary>
    /// <param name="id">Attribute type ID.</param>
    /// <param name="enumValue">The enum value.</param>
    void AttrTypeRemoveEnum(string id, string enumValue);

    /// <summary>
    /// This method retrieves the (ordered) enum values of a specific attribute type. The method cannot be invoked for value types other than enum. 
    /// </summary>
    /// <param name="id">Attribute type ID.</param>
    /// <param name="aEnumValues">Output parameter which receives the enum values list.</param>
    void AttrTypeGetEnums(string id, out string[] aEnumValues);

    /// <summary>
    /// Change the position of an enum value to a specific position.
    /// The method cannot be invoked for value types other than enum. 
    /// </summary>
    /// <param name="attrTypeId">The attribute type ID.</param>
    /// <param name="enumValue">The enum value.</param>
    /// <param name="position">The new position in the enums assigned to the attribute type.
    /// The position is zero-based, i.e. 0 specifies the first position.</param>
    void AttrTypeSetEnumPos(string attrTypeId, string enumValue, int position);

    /// <summary>
    /// This method retrieves a list of attribute declarations of object types and relationship types using a specific attribute type.
    /// </summary>
    /// <param name="attrTypeId">Attribute type ID.</param>
    /// <param name="aObjAttrDefs">Output parameter which receives the object type attribute declarations.</param>
    /// <param name="aRelAttrDefs">Output parameter which receives the relationship attribute declarations.</param>
    void AttrTypeWhereUsedList(string attrTypeId, out ObjAttrDefRecord[] aObjAttrDefs, out RelAttrDefRecord[] aRelAttrDefs);

    /// <summary>
    /// This method creates an object type.
    /// </summary>
    /// <param name="name">The transient name.</param>
    /// <param name="displayName">The display name.</param>
    /// <param name="description">The description.</param>
    /// <param name="isAbstract">Indicates whether the object type is abstract.</param>
    /// <param name="isBulk">Indicates whether the object type is bulk data.</param>
    /// <param name="packId">The package ID. The type is assigned to this package.</param>
    /// <param name="isExtended">Indicates whether the object type is extended.</param>
    /// <param name="id">Output parameter which receives the newly created object type ID.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, PackageIdNotFound, ObjTypeAlreadyExists, InvalidRecordException, IceNetException.</exception>
    void ObjTypeCreate(string name, string displayName, string description, 
        bool isAbstract, bool isBulk, string packId, bool isExtended, out string id);

    /// <summary>
    /// This method deletes an object type.
    /// </summary>
    /// <param name="id">Object type ID.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, ObjTypeIdNotFound, IceNetException.</exception>
    void ObjTypeDelete(string id);

    /// <summary>
    /// This method updates an object type.
    /// </summary>
    /// <param name="id">Object type ID.</param>
    /// <param name="name">The transient name.</param>
    /// <param name="displayName">The display name.</param>
    /// <param name="description">The description.</param>
    /// <param name="isAbstract">Indicates whether the object type is abstract.</param>
    /// <param name="isBulk">Indicates whether the object type is bulk data.</param>
    /// <param name="isExtended">Indicates whether the object type is extended.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, ObjTypeIdNotFound, IceNetException.</exception>
    void ObjTypeUpdate(string id, string name, string displayName, string description, bool isAbstract, bool isBulk, bool isExtended);

    /// <summary>
    /// This method moves an object type to another package.
    /// </summary>
    /// <param name="id">Object type ID.</param>
    /// <param name="packageId">The new package ID.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, PackageIdNotFound, ObjTypeIdNotFound, IceNetException.</exception>
    void ObjTypeMoveToPackage(string id, string packageId);

    /// <summary>
    /// This method creates an object type inheritance relationship.
    /// </summary>
    /// <param name="idSuper">Object type ID of the superordinately object type.</param>
    /// <param name="idSub">Obhject type ID of the subordinate object type.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, ObjTypeIdNotFound, InheritanceAlreadyExists, IceNetException.</exception>
    void ObjTypeCreateInherit(string idSuper, string idSub);

    /// <summary>
    /// This method removes an object type inheritance relationship.
    /// </summary>
    /// <param name="idSuper">Object type ID of the superordinately object type.</param>
    /// <param name="idSub">Obhject type ID of the subordinate object type.</param>
    void ObjTypeDeleteInherit(string idSuper, string idSub);

    /// <summary>
    /// Takes the same parameters as ObjTypeDeleteInheritPrepare_Xpm, whose documentation describes
    /// the three arrays.
    /// </summary>
    void ObjTypeDeleteInheritPrepare(string objTypeId, string[] aDeleteObjTypeInfo, string[] aDeleteRelTypesFrom, string[] aDeleteRelTypesTo);

    /// <summary>
    /// This method retrieves an object type by ID.
    /// </summary>
    /// <param name="id">Object type ID.</param>
    /// <param name="isFound">Output parameter indicating whether the object type was found or not.</param>
    /// <param name="sObjType">Output parameter which receives the object type details.</param>
    void ObjTypeGetDetails(string id, out bool isFound, out ObjTypeRecord sObjType);

    /// <summary>
    /// This method retrieves an object type by name.
    /// </summary>
    /// <param name="name">The transient name.</param>
    /// <param name="isFound">Output parameter indicating whether the object type was found or not.</param>
    /// <param name="sObjType">Output parameter which receives the object type details.</param>
    void ObjTypeGetDetailsByName(string name, out bool isFound, out ObjTypeRecord sObjType);

    /// <summary>
    /// This method retrieves the list of object types.
    /// </summary>
    /// <param name="role">Object type to determine result list ordering.</param>
    /// <param name="baseTypeId">Object type ID.
    /// If specified, only object types that are subordinate to this base type and the base type itself are returned.</param>
    /// <param name="objTypes">Output parameter which receives the object types.</param>
    void ObjTypeGetList(ObjTypeRole role, string baseTypeId, out ObjTypeRecord[] objTypes);

    /// <summary>
    /// This method retrieves the relationship types for which and object type has a certain role (participation).
    /// </summary>
    /// <param name="id">Object type ID</param>
    /// <param name="direction">Object type participating from or to the retrieved relationship type.</param>
    /// <param name="aRoles">Output parameter which receives the roles.</param>
    void ObjTypeGetRoles(string id, RelDirection direction, out RoleTypeRecord[] aRoles);

    /// <summary>
    /// This method creates an attribute declaration for an object type. Additional indexes might be created as required by the storage type.
    /// </summary>
    /// <param name="objTypeId">Declaring object type ID.</param>
    /// <param name="attrTypeId">Attribute type ID.</param>
    /// <param name="name">The transient name.</param>
    /// <param name="displayName">The display name.</param>
    /// <param name="description">The description.</param>
    /// <param name="storageType">The storage type.</param>
    /// <param name="isIndexed">Indicates whether a value index shall be created.</param>
    /// <param name="position">The position of the attribute declaration in the collection of attribute declarations of the declaring object type.
    /// If the value is negative or too large, the new attribute is appended to the end of the collection.</param>
    /// <param name="id">Output parameter which receives the newly created attribute declaration ID.</param>
    /// <exception cref="Exception">Exceptions that can occur are: ObjTypeIdNotFound, AttrTypeIdNotFound, ObjAttrDefAlreadyExists, IceNetException.</exception>
    void ObjTypeCreateAttrDef(string objTypeId, string attrTypeId, string name, string displayName, string description,
        AttrStorageType storageType, bool isIndexed, int position, out string id);

    /// <summary>
    /// This method deletes an attribute declaration of an object type. Additional indexes might be removed as required by the storage type.
    /// </summary>
    /// <param name="objTypeId">Declaring object type ID.</param>
    /// <param name="attrDefId">Attribute declaration ID.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, ObjTypeIdNotFound, ObjAttrDefIdNotFound, InvalidRecordException, IceNetException.</exception>
    void ObjTypeDeleteAttrDef(string objTypeId, string attrDefId);

    /// <summary>
    /// This method updates an attribute declaration of an object type.
    /// If an attribute storage type value is changed, the corresponding indices are also updated automatically.
    /// </summary>
    /// <param name="id">Attribute declaration ID.</param>
    /// <param name="name">The transient name.</param>
    /// <param name="displayName">The display name.</param>
    /// <param name="description">The description.</param>
    /// <param name="storageType">The storage type.</param>
    /// <param name="isIndexed">Indicates whether a value index shall be created.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, ObjAttrDefIdNotFound, IceNetException.</exception>
    void ObjTypeUpdateAttrDef(string id, string name, string displayName, string description, AttrStorageType storageType, bool isIndexed);

    /// <summary>
    /// This method changes the assigned attribute type.
    /// </summary>
    /// <param name="attrDefId">The attribute declaration ID.</param>
    /// <param name="attrTypeId">The new attribute type ID.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, ObjAttrDefIdNotFound, AttrTypeIdNotFound, IceNetException.</exception>
    void ObjTypeChangeAttrDefAttrType(string attrDefId, string attrTypeId);

    /// <summary>
    /// This method moves an attribute declaration to another object type.
    /// </summary>
    /// <param name="attrDefId">Attribute declaration ID.</param>
    /// <param name="objTypeId">Declaring object type ID.</param>
    /// <param name="position">The new position in the collection of attribute declarations of the specific object type.
    /// If the value is negative or too large, the existing attribute is appended to the end of the collection.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, ObjAttrDefIdNotFound, ObjTypeIdNotFound, InvalidRecordException, IceNetException.</exception>
    void ObjTypeMoveAttrDef(string attrDefId, string objTypeId, int position);

    /// <summary>
    /// Change the position of an attribute declaration in the object type. The attribute declaration remains in the same object type.
    /// </summary>
    /// <param name="attrDefId">The attribute declaration ID.</param>
    /// <param name="position">The new position in the collection of attribute declarations of the declaring object type.
    /// The position is zero-based, i.e. 0 specifies the first position.</param>
    void ObjTypeSetAttrDefPos(string attrDefId, int position);

    /// <summary>
    /// This method retrieves the attribute declarations of a specific object type, ordered by their position.
    /// </summary>
    /// <param name="objTypeId">Object type ID.</param>
    /// <param name="aRecords">Output parameter which receives the attribute declarations.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, ObjTypeIdNotFound, IceNetException.</exception>
    void ObjTypeGetAttrDefs(string objTypeId, out ObjAttrDefRecord[] aRecords);

    /// <summary>
    /// This method retrieves an attribute declaration.
    /// </summary>
    /// <param name="attrDefId">Attribute declaration ID.</param>
    /// <param name="isFound">Output parameter indicating whether the attribute declaration was found or not.</param>
    /// <param name="sRecord">Output parameter which receives the attribute declaration details.</param>
    void ObjTypeGetAttrDef(string attrDefId, out bool isFound, out ObjAttrDefRecord sRecord);

    /// <summary>
    /// This method creates a new relationship type.
    /// </summary>
    /// <param name="name">The transient name.</param>
    /// <param name="displayName">The display name.</param>
    /// <param name="description">The description.</param>
    /// <param name="descriptionFrom">The source description.</param>
    /// <param name="descriptionTo">The target description.</param>
    /// <param name="cardinalityFrom">The source cardinality.</param>
    /// <param name="cardinalityTo">The target cardinality.</param>
    /// <param name="isOrderedFrom">Indicates whether the relationship instances are sorted at object of type from.</param>
    /// <param name="isOrderedTo">Indicates whether the relationship instances are sorted at object of type to.</param>
    /// <param name="packId">The package ID. The type is assigned to this package.</param>
    /// <param name="isExtended">Indicates whether the relationship type is extended.</param>
    /// <param name="id">Output parameter which receives the newly created relationship type ID.</param>
    /// <exception cref="Exception">Exceptions that can occur are: PackageIdNotFound, RelTypeAlreadyExists, InvalidRecordException, IceNetException.</exception>
    void RelTypeCreate(string name, string displayName, string description, string descriptionFrom, string descriptionTo,
        Cardinality cardinalityFrom, Cardinality cardinalityTo, bool isOrderedFrom, bool isOrderedTo,
        string packId, bool isExtended, out string id);

    /// <summary>
    /// This method deletes a relationship type.
    /// </summary>
    /// <param name="id">Relationship type ID.</param>
    /// <exception cref="Exception">Exceptions that can occur are: RelTypeIdNotFound, IceNetException.</exception>
    void RelTypeDelete(string id);

    /// <summary>
    /// This method updates a relationship type. 
    /// </summary>
    /// <param name="id">Relationship type ID.</param>
    /// <param name="name">The transient name.</param>
    /// <param name="displayName">The display name.</param>
    /// <param name="description">The description.</param>
    /// <param name="descriptionFrom">The source description.</param>
    /// <param name="descriptionTo">The target description.</param>
    /// <param name="cardFrom">The source cardinality.</param>
    /// <param name="cardTo">The target cardinality.</param>
    /// <param name="isOrderedFrom">Indicates whether the relationship instances are sorted at object of type from.</param>
    /// <param name="isOrderedTo">Indicates whether the relationship instances are sorted at object of type to.</param>
    /// <param name="isExtended">Indicates whether the relationship type is extended.</param>
    /// <exception cref="Exception">Exceptions that can occur are: RelTypeIdNotFound, InvalidRecordException, IceNetException.</exception>
    void RelTypeUpdate(string id, string name, string displayName, string description, string descriptionFrom, string descriptionTo,
        Cardinality cardFrom, Cardinality cardTo, bool isOrderedFrom, bool isOrderedTo, bool isExtended);

    /// <summary>
    /// This method moves a relationship type to another package.
    /// </summary>
    /// <param name="id">Relationship type ID.</param>
    /// <param name="packageId">The new package ID.</param>
    /// <exception cref="Exception">Exceptions that can occur are: PackageIdNotFound, RelTypeIdNotFound, IceNetException.</exception>
    void RelTypeMoveToPackage(string id, string packageId);

    /// <summary>
    /// This method creates a relationship type role, i.e an object type that may assume a role towards and from the relationship type.
    /// </summary>
    /// <param name="relTypeId">Relationship type ID.</param>
    /// <param name="direction">Direction, i.e. perspective of the role.</param>
    /// <param name="objTypeId">Object type ID.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, RelTypeIdNotFound, ObjTypeIdNotFound, RelTypeRelatedObjTypeAlreadyExists, IceNetException.</exception>
    void RelTypeCreateRole(string relTypeId, Direction direction, string objTypeId);

    /// <summary>
    /// This method deletes a relationship type role, i.e. an object type that may assume a role towards and from the relationship type.
    /// This also deletes existing relationship instances as required.
    /// </summary>
    /// <param name="relTypeId">Relationship type ID.</param>
    /// <param name="direction">Direction, i.e. perspective of the role.</param>
    /// <param name="objTypeId">Object type ID.</param>
    /// <param name="aObjTypesDelete">Source and target object types in the deleted relationship type role</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, RelTypeIdNotFound, ObjTypeIdNotFound, RelTypeRelatedObjTypeNotFound, InvalidRecordException, IceNetException.</exception>
    void RelTypeDeleteRole(string relTypeId, Direction direction, string objTypeId, string[] aObjTypesDelete);

    /// <summary>
    /// This method retrieves the relationship type list.
    /// </summary>
    /// <param name="aRecords">Output parameter which receives the relationship types.</param>
    void RelTypeGetList(out RelTypeRecord[] aRecords);

    /// <summary>
    /// This method retrieves the details of a specific relationship type.
    /// </summary>
    /// <param name="id">Relationship type ID.</param>
    /// <param name="isFound">Output parameter indicating whether the relationship type was found or not.</param>
    /// <param name="sDetails">Output parameter which receives the relationship type details.</param>
    /// <param name="sArcs">Output parameter which receives the role related object types.</param>
    void RelTypeGetDetails(string id, out bool isFound, out RelTypeRecord sDetails, out ArcTypeRecord[] sArcs);

    /// <summary>
    /// This method retrieves the details of a specific relationship type by name.
    /// </summary>
    /// <param name="name">The transient name.</param>
    /// <param name="isFound">Output parameter indicating whether the relationship type was found or not.</param>
    /// <param name="sDetails">Output parameter which receives the relationship type details.</param>
    /// <param name="sArcs">Output parameter which receives the role related object types.</param>
    void RelTypeGetDetailsByName(string name, out bool isFound, out RelTypeRecord sDetails, out ArcTypeRecord[] sArcs);

    /// <summary>
    /// This method creates an attribute declaration for a relationship type. Additional indexes might be created as required by the storage type.
    /// </summary>
    /// <param name="relTypeId">Declaring relationship type ID.</param>
    /// <param name="attrTypeId">Attribute type ID.</param>
    /// <param name="name">The transient name.</param>
    /// <param name="displayName">The display name.</param>
    /// <param name="description">The description.</param>
    /// <param name="storageType">The storage type.</param>
    /// <param name="isIndexed">Indicates whether a value index shall be created.</param>
    /// <param name="position">The position of the attribute declaration in the collection of attribute declarations of the declaring relationship type.
    /// If the position is less than 0 or bigger than the number of attributes, the new attribute declaration is appended to the end.</param>
    /// <param name="id">Output parameter which receives the newly created attribute declaration ID.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, RelTypeIdNotFound, AttrTypeIdNotFound, RelAttrDefAlreadyExists, IceNetException.</exception>
    void RelTypeCreateAttrDef(string relTypeId, string attrTypeId, string name, string displayName, string description,
        AttrStorageType storageType, bool isIndexed, int position, out string id);

    /// <summary>
    /// This method deletes an attribute declaration of a relationship type. Additional indexes will be removed as required by the underllying attribute value type.
    /// </summary>
    /// <param name="relTypeId">Declaring relationship type ID.</param>
    /// <param name="attrDefId">Attribute declaration ID.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, RelTypeIdNotFound, RelAttrDefIdNotFound, InvalidRecordException, IceNetException.</exception>
    void RelTypeDeleteAttrDef(string relTypeId, string attrDefId);

    /// <summary>
    /// This method updates an attribute declaration of a relationship type.
    /// If the attribute storage type value is changed, the corresponding indexes will also be updated automatically.
    /// </summary>
    /// <param name="id">Attribute declaration ID.</param>
    /// <param name="name">The transient name.</param>
    /// <param name="displayName">The display name.</param>
    /// <param name="description">The description.</param>
    /// <param name="storageType">The storage type.</param>
    /// <param name="isIndexed">Indicates whether a value index shall be created.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, RelAttrDefIdNotFound, IceNetException.</exception>
    void RelTypeUpdateAttrDef(string id, string name, string displayName, string description, AttrStorageType storageType, bool isIndexed);

    /// <summary>
    /// This method changes the assigned attribute type.
    /// </summary>
    /// <param name="attrDefId">The attribute declaration ID.</param>
    /// <param name="attrTypeId">The new attribute type ID.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, AttrTypeIdNotFound, RelAttrDefIdNotFound, IceNetException.</exception>
    void RelTypeChangeAttrDefAttrType(string attrDefId, string attrTypeId);

    /// <summary>
    /// This method changes the position of an assigned attribute declaration.
    /// </summary>
    /// <param name="attrDefId">Attribute declaration ID.</param>
    /// <param name="position">The new position in the collection of attribute declarations of the declaring relationship type.
    /// If the position is less than 0 or bigger than the number of attributes, the attribute declaration is appended to the end.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, RelAttrDefIdNotFound, InvalidRecordException, IceNetException.</exception>
    void RelTypeSetAttrDefPos(string attrDefId, int position);

    /// <summary>
    /// This method retrieves the attribute declarations of a specific relationship type, ordered by their position.
    /// </summary>
    /// <param name="relTypeId">Relationship type ID.</param>
    /// <param name="aRecords">Output parameter which receives the set of attribute declarations.</param>
    /// <exception cref="Exception">Exceptions that can occur are: DatabaseException, RelTypeIdNotFound, IceNetException.</exception>
    void RelTypeGetAttrDefs(string relTypeId, out RelAttrDefRecord[] aRecords);

    /// <summary>
    /// This method retrieves the details of a specific attribute declaration of a relationship type.
    /// </summary>
    /// <param name="attrDefId">Attribute declaration ID.</param>
    /// <param name="isFound">Output parameter indicating whether the attribute declaration was found or not.</param>
    /// <param name="sRecord">Output parameter which receives the details of the attribute declaration.</param>
    void RelTypeGetAttrDef(string attrDefId, out bool isFound, out RelAttrDefRecord sRecord);

    /// <summary>
    /// The targetType and targetId arguments select what the annotation is attached to, and
    /// objTypeId supplies the type whose attributes it carries.
    /// </summary>
    void AnnotationCreate(string packageId, string objTypeId, 
        AnnotationTargetType targetType, string targetId, 
        string name, string description, out string id);

    /// <summary>
    /// Removes the annotation identified by the given ID.
    /// </summary>
    void AnnotationDelete(string id);

    /// <summary>
    /// The otid argument is the new object type ID, following the same convention as
    /// ObjectChangeType.
    /// </summary>
    void AnnotationChangeType(string id, string otid);

    /// <summary>
    /// Changes only the name and the description of the annotation.
    /// </summary>
    void AnnotationUpdate(string id, string name, string description);

    /// <summary>
    /// When isFound is false, the contents of sDetails carry no meaning.
    /// </summary>
    void AnnotationGetDetails(string id, out bool isFound, out AnnotationRecord sDetails);

    /// <summary>
    /// The caller passes the value type in order to fix the runtime type of attrValue;
    /// isAttrValueAssigned separates an unset value from one that is set.
    /// </summary>
    void AnnotationGetAttrValue(string id, string attrDefId, AttrValueType attrValueType, out object attrValue, out bool isAttrValueAssigned);

    /// <summary>
    /// Returns the scalar values only; bulk and table values are read through the separate methods
    /// below.
    /// </summary>
    void AnnotationGetAttrValues(string id, out AttrValueRecord[] aAttrValues);

    /// <summary>
    /// Writes the listed values to the annotation.
    /// </summary>
    void AnnotationSetAttrValues(string id, AttrValueRecord[] aAttrValues);

    /// <summary>
    /// Only the values that are listed are removed from the annotation.
    /// </summary>
    void AnnotationRemoveAttrValues(string id, AttrValueRecord[] aAttrValues);

    /// <summary>
    /// Bulk data moves as a raw byte array that this layer passes through without interpreting it.
    /// </summary>
    void AnnotationGetAttrBulk(string id, out byte[] aDbAttrBulk);

    /// <summary>
    /// Writes the given bytes as the bulk data of the annotation.
    /// </summary>
    void AnnotationSetAttrBulk(string id, byte[] aDbAttrBulk);

    /// <summary>
    /// Clears the bulk data of the annotation; its scalar values are not touched.
    /// </summary>
    void AnnotationRemoveAttrBulk(string id);

    /// <summary>
    /// Table data moves as a raw byte array, in the same way as the bulk data.
    /// </summary>
    void AnnotationGetAttrTable(string id, out byte[] aDbAttrTable);

    /// <summary>
    /// Writes the given bytes as the table data of the annotation.
    /// </summary>
    void AnnotationSetAttrTable(string id, byte[] aDbAttrTable);

    /// <summary>
    /// The parameters filter the list; inclSubtypes widens the objTypeId filter to include its
    /// subordinate types.
    /// </summary>
    void AnnotationGetList(string objTypeId, bool inclSubtypes,
        AnnotationTargetType targetType, string targetId, 
        string packageId, out AnnotationRecord[] aAnnotations);

    /// <summary>
    /// Returns the scalar, table and bulk values of all annotations in one call, split across three
    /// separate output arrays.
    /// </summary>
    void AnnotationsGetAllAttrValues(out AnnotationAttrValueRecord[] aAttrValues, 
        out AnnotationTableAttrValueRecord[] aTableAttrValues, 
        out AnnotationBulkAttrValueRecord[] aBulkAttrValues);

    /// <summary>
    /// Create a folder.
    /// </summary>
    void FolderCreate(string parentId, string name, string description, out string fid);

    /// <summary>
    /// Move a folder.
    /// </summary>
    void FolderMove(string id, string newParentId);

    /// <summary>
    /// Change the position of a folder.
    /// </summary>
    void FolderSetPos(string id, int position);

    /// <summary>
    /// Delete an empty folder.
    /// </summary>
    void FolderDelete(string id);

    /// <summary>
    /// Update a folder.
    /// </summary>
    void FolderUpdate(string id, string name, string descr);

    /// <summary>
    /// Touch a folder.
    /// </summary>
    void FolderTouch(string id);

    /// <summary>
    /// Get folder info.
    /// </summary>
    void FolderGetDetails(string fid, out bool isFound, out FolderRecord sFolder);

    /// <summary>
    /// Get parent folder.
    /// </summary>
    void FolderGetParent(string fid, out bool isFound, out FolderRecord sParentFolder);

    /// <summary>
    /// Get child folders.
    /// </summary>
    void FolderGetChildren(string fid, out FolderRecord[] aChildFolders);

    /// <summary>
    /// Get number of objects in folder.
    /// </summary>
    void FolderGetObjsCount(string fid, out int count);

    /// <summary>
    /// Get objects in folder.
    /// </summary>
    void FolderGetObjs(string fid, int maxCount, out ObjectRecord[] aDetail);

    /// <summary>
    /// Get objects of type in folder.
    /// </summary>
    void FolderGetObjsByType(string id, string otid, bool inclSubtypes, int maxCount, out ObjectRecord[] aObjects);

    /// <summary>
    /// Get root folders.
    /// </summary>
    void FolderGetRoots(out FolderRecord[] roots);

    /// <summary>
    /// Create a folder alias.
    /// </summary>
    void FolderAliasCreate(string id, string aliasId);

    /// <summary>
    /// Delete a folder alias.
    /// </summary>
    void FolderAliasDelete(string aliasId);

    /// <summary>
    /// Get the folder alias list of a folder.
    /// </summary>
    void FolderAliasGetList(string id, out string[] aAlias);

    /// <summary>
    /// Find folder by alias.
    /// </summary>
    void FolderAliasFind(string aliasId, out bool isFound, out string id);

    /// <summary>
    /// Create an object.
    /// </summary>
    void ObjectCreate(string folderId, string objTypeId, string name, string description, out string objectId);

    /// <summary>
    /// Delete an object and all its dependents.
    /// </summary>
    void ObjectDelete(string id);

    /// <summary>
    /// Change the type of an object.
    /// </summary>
    void ObjectChangeType(string id, string otid);

    /// <summary>
    /// Update an object.
    /// </summary>
    void ObjectUpdate(string id, string name, string description);

    /// <summary>
    /// Touch an object.
    /// </summary>
    void ObjectTouch(string id);

    /// <summary>
    /// Move an object into another folder.
    /// </summary>
    void ObjectMove(string id, string fid);

    /// <summary>
    /// Get object details.
    /// </summary>
    void ObjectGetDetails(string id, out bool isFound, out ObjectRecord sDetails);

    /// <summary>
    /// Get objects of a type.
    /// </summary>
    void ObjectGetList(string objTypeId, bool inclSubtypes, string folderId, int maxResults, out ObjectRecord[] aObjects);

    /// <summary>
    /// Get relationships of an object.
    /// </summary>
    void ObjectGetRels(string id, RelDirection direction, out RelArcRecord[] aRelArcs);

    /// <summary>
    /// Get relationships of an object and relationship type.
    /// </summary>
    void ObjectGetRels(string id, string relTypeId, RelDirection direction, out RelArcRecord[] aRelArcs);

    /// <summary>
    /// Get the value of a derived attribute assigned to an object.
    /// </summary>
    void ObjectGetAttrValue(string id, string attrDefId, AttrValueType attrValueType, out object attrValue, out bool isAttrValueAssigned);

    /// <summary>
    /// Get derived attribute values of an object
    /// </summary>
    void ObjectGetAttrValues(string id, out AttrValueRecord[] aDbAttrValues);

    /// <summary>
    /// Assign derived attributes to an object.
    /// </summary>
    void ObjectSetAttrValues(string id, AttrValueRecord[] aAttrValues);

    /// <summary>
    /// Remove assigned derived attribute values from an object.
    /// </summary>
    void ObjectRemoveAttrValues(string id, AttrValueRecord[] aAttrValues);

    /// <summary>
    /// Object bulk data is carried as an opaque byte array.
    /// </summary>
    void ObjectGetAttrBulk(string id, out byte[] aDbAttrBulk);

    /// <summary>
    /// Writes the given bytes as the bulk data of the object.
    /// </summary>
    void ObjectSetAttrBulk(string id, byte[] aDbAttrBulk);

    /// <summary>
    /// Clears the bulk data of the object; scalar attribute values are not touched.
    /// </summary>
    void ObjectRemoveAttrBulk(string id);

    /// <summary>
    /// Object table data is carried as an opaque byte array.
    /// </summary>
    void ObjectGetAttrTable(string id, out byte[] aDbAttrTable);

    /// <summary>
    /// Writes the given bytes as the table data of the object.
    /// </summary>
    void ObjectSetAttrTable(string id, byte[] aDbAttrTable);

    /// <summary>
    /// Lock an object.
    /// </summary>
    void ObjectLock(string id, string userId);

    /// <summary>
    /// Release the lock on an object.
    /// </summary>
    void ObjectRelease(string id);

    /// <summary>
    /// Get the lock state of an object.
    /// </summary>
    void ObjectGetLock(string id, out string userName, out DateTime timestamp);

    /// <summary>
    /// Get a list of objects locked by a user.
    /// </summary>
    void ObjectGetLockedByUser(string userName, out LockEntry[] aLockedObjs);

    /// <summary>
    /// Append data to the object trail.
    /// </summary>
    void ObjectAppendTrail(string id, byte[] aContent);

    /// <summary>
    /// Remove all data from the object trail.
    /// </summary>
    void ObjectResetTrail(string id);

    /// <summary>
    /// Read the object trail.
    /// </summary>
    void ObjectReadTrail(string id, out byte[] aContent);

    /// <summary>
    /// Create an object alias.
    /// </summary>
    void ObjectAliasCreate(string id, string aliasId);

    /// <summary>
    /// Delete an object alias.
    /// </summary>
    void ObjectAliasDelete(string aliasId);

    /// <summary>
    /// Get the list of object aliases of a specific object.
    /// </summary>
    void ObjectAliasGetList(string id, out string[] aAlias);

    /// <summary>
    /// Find object by alias.
    /// </summary>
    void ObjectAliasFind(string aliasId, out bool isFound, out string id);

    /// <summary>
    /// This method creates a relationship instance.
    /// </summary>
    /// <param name="rtid">The relationship type ID.</param>
    /// <param name="oidFrom">The source object ID.</param>
    /// <param name="oidTo">The target object ID.</param>
    /// <param name="descr">The description.</param>
    /// <param name="posFrom">The position at the object of type from.
    /// If the position is less than 0 or bigger than the number of attributes, the position is set to the end when the type is ordered at source.</param>
    /// <param name="posTo">The position at the object of type to.
    /// If the position is less than 0 or bigger than the number of attributes, the position is set to the end when the type is ordered at target.</param>
    /// <param name="id">Output parameter which receives the newly created relationship id.</param>
    void RelationshipCreate(string rtid, string oidFrom, string oidTo, string descr, int posFrom, int posTo, out string id);

    /// <summary>
    /// This method deletes a relationship instance.
    /// </summary>
    /// <param name="id">Relationship ID.</param>
    void RelationshipDelete(string id);

    /// <summary>
    /// This method updates a relationship instance.
    /// </summary>
    /// <param name="id">Relationship ID.</param>
    /// <param name="description">The description.</param>
    void RelationshipUpdate(string id, string description);

    /// <summary>
    /// This method touches a relationship instance.
    /// </summary>
    /// <param name="id">Relationship ID.</param>
    void RelationshipTouch(string id);

    /// <summary>
    /// This method changes the position of a relationship instance at a source or target object type.
    /// </summary>
    /// <param name="id">Relationship ID.</param>
    /// <param name="direction">Direction, i.e. perspective from which perspective to set the position.</param>
    /// <param name="pos">The new position in the list ordered by that position.
    /// If the position is less than 0 or bigger than the number of attributes, the position will be set to the end.</param>
    void RelationshipSetPos(string id, Direction direction, int pos);

    /// <summary>
    /// This method retrieves details of a relationship instance.
    /// </summary>
    /// <param name="id">Relationship ID.</param>
    /// <param name="isFound">Output parameter indicating whether the relationship instance was found or not.</param>
    /// <param name="sRecord">Ouput parameter which receives the relationship instance details.</param>
    void RelationshipGetDetails(string id, out bool isFound, out RelRecord sRecord);

    /// <summary>
    /// This method retrieves the assigned attribute value of a relationship instance, if present.
    /// </summary>
    /// <param name="id">Relationship ID.</param>
    /// <param name="attrDefId">Attribute declaration ID of the denoted attribute declaration.</param>
    /// <param name="attrValueType">The attribute value type.</param>
    /// <param name="attrValue">Output parameter which receives the attribute value.</param>
    /// <param name="isAttrValueAssigned">Output parameter indicating whether the relationship instance value is assigned or not.</param>
    void RelationshipGetAttrValue(string id, string attrDefId, AttrValueType attrValueType, out object attrValue, out bool isAttrValueAssigned);

    /// <summary>
    /// Get derived attribute values of a relationship.
    /// </summary>
    void RelationshipGetAttrValues(string id, out RelAttrValueRecord[] aDbAttrValues);

    /// <summary>
    /// Assign derived attributes to a relationship.
    /// </summary>
    void RelationshipSetAttrValues(string id, RelAttrValueRecord[] aDbAttrValues);

    /// <summary>
    /// Remove assigned derived attribute values from a relationship.
    /// </summary>
    void RelationshipRemoveAttrValues(string id, RelAttrValueRecord[] aDbAttrValues);

    /// <summary>
    /// Relationship bulk data is carried as an opaque byte array, in the same way as object bulk
    /// data.
    /// </summary>
    void RelationshipGetAttrBulk(string id, out byte[] aDbAttrBulk);

    /// <summary>
    /// Writes the given bytes as the bulk data of the relationship.
    /// </summary>
    void RelationshipSetAttrBulk(string id, byte[] aDbAttrBulk);

    /// <summary>
    /// Clears the bulk data of the relationship.
    /// </summary>
    void RelationshipRemoveAttrBulk(string id);

    /// <summary>
    /// Create a policy class.
    /// </summary>
    void PolicyClassCreate(string name, string displayName, string description, out string id);

    /// <summary>
    /// Update a policy class.
    /// </summary>
    void PolicyClassUpdate(string id, string name, string displayName, string description);

    /// <summary>
    /// Delete a policy class.
    /// </summary>
    void PolicyClassDelete(string id);

    /// <summary>
    /// Get the list of policy classes.
    /// </summary>
    void PolicyClassGetList(out PolicyClassRecord[] aPolicyClasses);

    /// <summary>
    /// Get details of a policy class.
    /// </summary>
    void PolicyClassGetDetails(string id, out bool isFound, out PolicyClassRecord sPolicyClass);

    /// <summary>
    /// Get details of a policy class by name.
    /// </summary>
    void PolicyClassGetDetailsByName(string name, out bool isFound, out PolicyClassRecord sPolicyClass);

    /// <summary>
    /// Get policies of a policy class.
    /// </summary>
    void PolicyClassGetPolicies(string id, out PolicyRecord[] aPolicies);

    /// <summary>
    /// Create a new policy.
    /// </summary>
    void PolicyCreate(string name, string description, string classId, out string id);

    /// <summary>
    /// Update a policy.
    /// </summary>
    void PolicyUpdate(string id, string name, string description);

    /// <summary>
    /// Delete a policy.
    /// </summary>
    void PolicyDelete(string id);

    /// <summary>
    /// Get all policies.
    /// </summary>
    void PolicyGetList(out PolicyRecord[] aPolicies);

    /// <summary>
    /// Get policies assigned to item.
    /// </summary>
    void PolicyGetList(string itemId, AuthorizedItemType itemType, out PolicyRecord[] aPolicies);

    /// <summary>
    /// Get details of a policy.
    /// </summary>
    void PolicyGetDetails(string id, out bool isFound, out PolicyRecord sPolicy);

    /// <summary>
    /// Get details of a policy by name.
    /// </summary>
    void PolicyGetDetailsByName(string name, out bool isFound, out PolicyRecord sPolicy);

    /// <summary>
    /// Assign a policy to a folder or an object.
    /// </summary>
    void PolicyAddItem(string id, AuthorizedItemType itemType, string itemId);

    /// <summary>
    /// Remove the assignment of a policy from a folder or an object.
    /// </summary>
    void PolicyRemoveItem(string policyId, AuthorizedItemType itemType, string itemId);

    /// <summary>
    /// Get objects of a policy.
    /// </summary>
    void PolicyGetObjects(string id, int maxResults, out ObjectRecord[] aObjects);

    /// <summary>
    /// Get objectsof policy and object type.
    /// </summary>
    void PolicyGetObjsByType(string policyId, string objTypeId, bool inclSubtypes, int maxCount, out ObjectRecord[] aObjects);

    /// <summary>
    /// Get number of objects of a policy.
    /// </summary>
    void PolicyGetObjsCount(string policyId, out int count);

    /// <summary>
    /// Check whether a policy is assigned to a folder or an object.
    /// </summary>
    void PolicyAssignmentGet(string policyId, AuthorizedItemType itemType, string itemId, out bool isFound);

    /// <summary>
    /// The access level is returned as a plain integer and is resolved by user name rather than by
    /// party ID.
    /// </summary>
    void PolicyAuthGet(AuthorizedItemType itemType, string itemId, string userName, out int authLevel);

    /// <summary>
    /// The vaultType value is given only at creation; VaultUpdate has no parameter for it.
    /// </summary>
    void VaultCreate(string name, string displayName, string description, VaultType vaultType, out string id);

    /// <summary>
    /// Changes the names and the description only; the vault type stays as it was created.
    /// </summary>
    void VaultUpdate(string id, string name, string displayName, string description);

    /// <summary>
    /// Can be refused while file contents still reference the vault, as the VaultReferenced error
    /// code shows.
    /// </summary>
    void VaultDelete(string id);

    /// <summary>
    /// Returns all vaults.
    /// </summary>
    void VaultGetList(out VaultRecord[] aVaults);

    /// <summary>
    /// When isFound is false, the contents of sVault carry no meaning.
    /// </summary>
    void VaultGetDetailsById(string id, out bool isFound, out VaultRecord sVault);

    /// <summary>
    /// Looks up a vault by name; when isFound is false, the contents of sVault carry no meaning.
    /// </summary>
    void VaultGetDetailsByName(string name, out bool isFound, out VaultRecord sVault);

    /// <summary>
    /// Parameters are stored as name and value strings under the given vault.
    /// </summary>
    void VaultSetParameter(string id, string parameterName, string parameterValue);

    /// <summary>
    /// Removes one named parameter from the vault.
    /// </summary>
    void VaultRemoveParameter(string id, string parameterName);

    /// <summary>
    /// Returns every parameter stored for the vault.
    /// </summary>
    void VaultGetParameters(string id, out VaultParameter[] aParameterValues);

    /// <summary>
    /// The uuid is the external key that FileContentGetDetailsByUuid and the tracked path methods
    /// use, while id is the internal key returned here.
    /// </summary>
    void FileContentCreate(string vaultId, string uuid, long size, string hash, string cryptoKey, out string id);

    /// <summary>
    /// Touch methods change no data fields and exist to mark the record as changed.
    /// </summary>
    void FileContentTouch(string id);

    /// <summary>
    /// Size, hash and cryptoKey are updated together and describe the stored content.
    /// </summary>
    void FileContentUpdate(string id, long size, string hash, string cryptoKey);

    /// <summary>
    /// Can be refused while files still reference the content, as the FileContentReferenced error
    /// code shows.
    /// </summary>
    void FileContentDelete(string id);

    /// <summary>
    /// The isFound output reports whether any file versions refer to the content.
    /// </summary>
    void FileContentHasVersions(string id, out bool isFound);

    /// <summary>
    /// Returns the file versions that refer to this content.
    /// </summary>
    void FileContentGetVersions(string id, out ContentVersionRecord[] aVersions);

    /// <summary>
    /// Lookup uses the uuid and not the internal ID.
    /// </summary>
    void FileContentGetDetailsByUuid(string uuid, out bool isFound, out ContentRecord sContent);

    /// <summary>
    /// The filter value selects which of the following criteria apply, and maxResults caps how many
    /// records come back.
    /// </summary>
    void FileContentGetList(FileContentFilter filter, string vaultId, DateTime changedBefore, DateTime changedAfter,
        string uuidParameter, string hashParameter, int maxResults, out ContentRecord[] aContents);

    /// <summary>
    /// Each call produces a new version number for the object, which is returned in fileVersion.
    /// </summary>
    void FileCreate(string objId, string description, string contentId, string filename, out long fileVersion);

    /// <summary>
    /// Updates one existing version that is identified by the pair of object ID and version number.
    /// </summary>
    void FileUpdate(string objId, long fileVersion, string description, string contentId, string filename);

    /// <summary>
    /// Touches a single version of an object's file.
    /// </summary>
    void FileTouch(string objId, long fileVersion);

    /// <summary>
    /// Copies the file entries from one object to another.
    /// </summary>
    void FileClone(string fromObjId, string toObjId);

    /// <summary>
    /// Removes the files of the object across all versions, whereas FileDeleteVersion removes only
    /// one.
    /// </summary>
    void FileDelete(string objId);

    /// <summary>
    /// Removes a single version of an object's file.
    /// </summary>
    void FileDeleteVersion(string objId, long fileVersion);

    /// <summary>
    /// When isFound is false, the contents of sVersion carry no meaning.
    /// </summary>
    void FileGetVersion(string objId, long fileVersion, out bool isFound, out ContentVersionRecord sVersion);

    /// <summary>
    /// Returns every version of an object's file.
    /// </summary>
    void FileGetVersions(string objId, out ContentVersionRecord[] aVersions);

    /// <summary>
    /// Replaces the blob with the given bytes, while FileContentWriteBlobAppend adds to the end; a
    /// large blob can be written in chunks by one write followed by appends.
    /// </summary>
    void FileContentWriteBlob(string id, byte[] aContent);

    /// <summary>
    /// Adds the given bytes to the end of the existing blob.
    /// </summary>
    void FileContentWriteBlobAppend(string id, byte[] aContent);

    /// <summary>
    /// Copies the blob of originalId into the content identified by id.
    /// </summary>
    void FileContentWriteBlobClone(string id, string originalId);

    /// <summary>
    /// Removes the blob only; the content record stays in place.
    /// </summary>
    void FileContentDeleteBlob(string id);

    /// <summary>
    /// The size is given in bytes.
    /// </summary>
    void FileContentGetBlobSize(string id, out long contentSize);

    /// <summary>
    /// Reads the whole blob into memory at once; FileContentReadBlobPart avoids this for large
    /// blobs.
    /// </summary>
    void FileContentReadBlob(string id, out byte[] aContent);

    /// <summary>
    /// The offset is a long while size is an int, so one call reads at most int.MaxValue bytes from
    /// any position in a blob larger than that.
    /// </summary>
    void FileContentReadBlobPart(string id, long offset, int size, out byte[] aContent);

    /// <summary>
    /// Tracked path methods are keyed by the uuid, except FileContentGetTrackedPath, which takes an
    /// ID.
    /// </summary>
    void FileContentSetTrackedPath(string uuid, string vaultName, string path);

    /// <summary>
    /// Removes the tracked path recorded for the given uuid.
    /// </summary>
    void FileContentDeleteTrackedPath(string uuid);

    /// <summary>
    /// When isFound is false, the vaultName and path outputs carry no meaning.
    /// </summary>
    void FileContentGetTrackedPath(string id, out bool isFound, out string vaultName, out string path);

    /// <summary>
    /// The minValue and maxValue arguments bound the numbers the range issues.
    /// </summary>
    void NumberRangeCreate(string name, string displayName, string description, long minValue, long maxValue, out string id);

    /// <summary>
    /// Can change both bounds of the range.
    /// </summary>
    void NumberRangeUpdate(string id, string name, string displayName, string description, long minValue, long maxValue);

    /// <summary>
    /// Removes the number range.
    /// </summary>
    void NumberRangeDelete(string id);

    /// <summary>
    /// Returns the range to its initial state.
    /// </summary>
    void NumberRangeReset(string id);

    /// <summary>
    /// Returns all number ranges.
    /// </summary>
    void NumberRangeGetList(out NumberRangeRecord[] aNumberRanges);

    /// <summary>
    /// When isFound is false, the contents of sNumberRange carry no meaning.
    /// </summary>
    void NumberRangeGetDetailsById(string id, out bool isFound, out NumberRangeRecord sNumberRange);

    /// <summary>
    /// Looks up a range by name; when isFound is false, the contents of sNumberRange carry no
    /// meaning.
    /// </summary>
    void NumberRangeGetDetailsByName(string name, out bool isFound, out NumberRangeRecord sNumberRange);

    /// <summary>
    /// Shows the value that would come next without reserving it, so a later GetNextValue may
    /// return a different value under concurrent use.
    /// </summary>
    void NumberRangeGetNextValuePreview(string id, out long nextValuePreview);

    /// <summary>
    /// Reserves blockSize values at once and returns the first of them; for example, a blockSize of
    /// 10 with a first value of 100 leaves 100 through 109 to the caller.
    /// </summary>
    void NumberRangeGetNextValue(string id, int blockSize, out long nextValue);

    /// <summary>
    /// Create a party.
    /// </summary>
    void PartyCreate(string name, PartyType partyType, string description, string externalId, string pwdHash, string pwdSalt, bool isInactive, out string id);

    /// <summary>
    /// Delete a party.
    /// </summary>
    void PartyDelete(string id);

    /// <summary>
    /// Update a party.
    /// </summary>
    void PartyUpdate(string id, string name, string description, string externalId, bool isInactive, DateTime lastActiveOn);

    /// <summary>
    /// Change the password of a user.
    /// </summary>
    void PartyChangePwd(string id, string pwdHash, string pwdSalt);

    /// <summary>
    /// Add a user or team to a team.
    /// </summary>
    void PartyInclude(string roleId, string memberId);

    /// <summary>
    /// Remove a user or team from a team.
    /// </summary>
    void PartyRemove(string roleId, string memberId);

    /// <summary>
    /// Check whether a party is a member of a team.
    /// </summary>
    void PartyIsMemberOf(string partyId, string teamId, out bool isMember);

    /// <summary>
    /// Get details of a party.
    /// </summary>
    void PartyGetDetails(string id, out bool isFound, out PartyRecord sParty);

    /// <summary>
    /// Get details of a party by name.
    /// </summary>
    void PartyGetDetailsByName(string name, out bool isFound, out PartyRecord sParty);

    /// <summary>
    /// Get list of parties.
    /// </summary>
    void PartyGetList(PartyRole partyRole, string basePartyId, out PartyRecord[] aParties);

    /// <summary>
    /// Get list of historic parties.
    /// </summary>
    void PartyGetListHistoric(out HistoricPartyEntry[] aHistoricParties);

    /// <summary>
    /// Get authorized policies and objects of party.
    /// </summary>
    void PartyGetAuths(string partyId, AuthorizedItemType itemType, out AuthRecord[] aAuthorizations);

    /// <summary>
    /// Get the list of user cache entries.
    /// </summary>
    void PartyGetUserCache(out UserCacheRecord[] aUserCache);

    /// <summary>
    /// Initialize the user cache. This may take a long time.
    /// </summary>
    void PartyInitializeUserCache();

    /// <summary>
    /// Get the list of system authorizations.
    /// </summary>
    void SysAuthGetList(out SysAuthItemRecord[] aAuthItems);

    /// <summary>
    /// Get details of a system authorization.
    /// </summary>
    void SysAuthGetDetails(string id, out bool isFound, out SysAuthItemRecord sAuthItem);

    /// <summary>
    /// Get details of a system authorization by name.
    /// </summary>
    void SysAuthGetDetailsByName(string name, out bool isFound, out SysAuthItemRecord sAuthItem);

    /// <summary>
    /// Create a system authorization.
    /// </summary>
    void SysAuthCreate(string name, string description, out string id);

    /// <summary>
    /// Update a system authorization.
    /// </summary>
    void SysAuthUpdate(string id, string name, string description);

    /// <summary>
    /// Delete a system authorization.
    /// </summary>
    void SysAuthDelete(string id);

    /// <summary>
    /// Assign an authorization level to a policy or object for a party.
    /// </summary>
    void AuthAdd(AuthorizedItemType itemType, string itemId, string partyId, int authorization);

    /// <summary>
    /// Remove an authorization for a policy or object for a party.
    /// </summary>
    void AuthRemove(AuthorizedItemType itemType, string itemId, string partyId);

    /// <summary>
    /// Get an authorization level of a policy or object for a user.
    /// </summary>
    void AuthGet(AuthorizedItemType itemType, string itemId, string userName, out int authorization);

    /// <summary>
    /// Get an authorization level of a policy or object retrieval by name for a user.
    /// </summary>
    void AuthGetByName(AuthorizedItemType itemType, string itemName, string userName, out int authorization);

    /// <summary>
    /// Get authorization records of a policy or an object.
    /// </summary>
    void AuthGetList(AuthorizedItemType itemType, string itemId, out AuthRecord[] aAuthorizations);

    /// <summary>
    /// Create a qualification.
    /// </summary>
    void QualificationCreate(string name, string displayName, string description, out string id);

    /// <summary>
    /// Update a qualification.
    /// </summary>
    void QualificationUpdate(string id, string name, string displayName, string description);

    /// <summary>
    /// Delete a qualification.
    /// </summary>
    void QualificationDelete(string id);

    /// <summary>
    /// Get details of a qualification.
    /// </summary>
    void QualificationGetDetails(string id, out bool isFound, out QualificationRecord sQualification);

    /// <summary>
    /// Get details of a qualification by name.
    /// </summary>
    void QualificationGetDetailsByName(string name, out bool isFound, out QualificationRecord sQualification);

    /// <summary>
    /// Get the list of qualifications.
    /// </summary>
    void QualificationGetList(out QualificationRecord[] aQualifications);

    /// <summary>
    /// Assign a policy or object for a party to a qualification.
    /// </summary>
    void QualificationAssignmentSet(AuthorizedItemType itemType, string itemId, string partyId, string qualiId);

    /// <summary>
    /// Remove an assignment of a policy or object for a party for a qualification.
    /// </summary>
    void QualificationAssignmentRemove(AuthorizedItemType itemType, string itemId, string partyId, string qualiId);

    /// <summary>
    /// Check whether a user is qualified to access a policy or object.
    /// </summary>
    void QualificationAssignmentGet(AuthorizedItemType itemType, string itemId, string userName, string qualiId, out bool isQualified);

    /// <summary>
    /// Get qualifications of a policy or an object.
    /// </summary>
    void QualificationAssignmentGetList(AuthorizedItemType itemType, string itemId, out QualificationAssignmentRecord[] aQualifications);

    /// <summary>
    /// Check whether a user is qualified to access a policy or object.
    /// </summary>
    void PolicyQualificationAssignmentGet(AuthorizedItemType itemType, string itemId, string userName, bool ignoreMemberships, string[] aQualiIds, out bool isQualified);

    /// <summary>
    /// Create a favorite for a user.
    /// </summary>
    void FavoriteAdd(string userName, string objectId, string description);

    /// <summary>
    /// Set a favorite description
    /// </summary>
    void FavoriteSetDescription(string userName, string objectId, string description);

    /// <summary>
    /// Get the favorite list of a user.
    /// </summary>
    void FavoriteGetList(string userName, out FavoriteObjectEntry[] aFavorites);

    /// <summary>
    /// Get the favorite list of a user with object type.
    /// </summary>
    void FavoriteGetList(string userName, string objTypeId, out FavoriteObjectEntry[] aFavorites);

    /// <summary>
    /// Remove an object favorite of a user.
    /// </summary>
    void FavoriteDelete(string userName, string objId);

    /// <summary>
    /// Create a folder favorite for a user.
    /// </summary>
    void FavoriteFolderAdd(string userName, string folderId, string description);

    /// <summary>
    /// Set a favorite folder description
    /// </summary>
    void FavoriteFolderSetDescription(string userName, string folderId, string description);

    /// <summary>
    /// Get the favorite list of a user.
    /// </summary>
    void FavoriteFolderGetList(string userName, out FavoriteFolderEntry[] aFavorites);

    /// <summary>
    /// Remove a folder favorite of a user.
    /// </summary>
    void FavoriteFolderDelete(string userName, string objId);

    /// <summary>
    /// Returns the database's idea of the current time, which can differ from the clock of the
    /// calling host.
    /// </summary>
    void GetCurrentTimestamp(out DateTime timeStamp);

    /// <summary>
    /// Named timestamps are stored under a string key, and isFound is false when the name is
    /// absent.
    /// </summary>
    void TimestampGet(string name, out bool isFound, out DateTime timeStamp);

    /// <summary>
    /// Stores the given timestamp under the name.
    /// </summary>
    void TimestampSet(string name, DateTime timeStamp);

    /// <summary>
    /// Removes the named timestamp.
    /// </summary>
    void TimestampDelete(string name);

    /// <summary>
    /// Returns every package dependency in one call.
    /// </summary>
    void PackageDependenciesGetlist(out PackageDependencyRecord[] aDependencies);

    /// <summary>
    /// The orderBy argument sets the ordering of the result, in the same way as the role argument
    /// of ObjTypeGetList.
    /// </summary>
    void InheritGetlist(ObjTypeRole orderBy, out InheritRecord[] aInherits);

    /// <summary>
    /// Returns every relationship type role in one call.
    /// </summary>
    void RolesGetlist(out ArcTypeRecord[] aRoles);

    /// <summary>
    /// Returns the enum values of all attribute types, each paired with its owning type ID through
    /// EnumValueRecord and kept in their defined order.
    /// </summary>
    void EnumValueGetlistOrdered(out EnumValueRecord[] aEnumValues);

    /// <summary>
    /// Returns database parameters as name and value pairs.
    /// </summary>
    IDictionary<string, string> GetDbParameters();

    /// <summary>
    /// Fills a DatabaseStatistics structure.
    /// </summary>
    void GetDbStats(out DatabaseStatistics sDbStats);

    #region Session administration

    /// <summary>
    /// Get the ID of a stored session for a user.
    /// </summary>
    void SessionGetSid(string userId, out string sessionId, out DateTime timestamp);

    /// <summary>
    /// Store a session.
    /// </summary>
    void SessionSetSid(string userId, string sessionId, DateTime timestamp);

    /// <summary>
    /// Delete a stored session.
    /// </summary>
    void SessionDelSid(string userId);

    /// <summary>
    /// Get a list of all sessions.
    /// </summary>
    void SessionGetList(DateTime timestamp, out SessionEntry[] aSessions);

    #endregion

    #region Common cache administration

    /// <summary>
    /// Set a data item in the common cache.
    /// </summary>
    void CommonCacheDataSet(string key, DateTime expiration, byte[] data);

    /// <summary>
    /// Get a data item from the common cache.
    /// </summary>
    void CommonCacheDataGet(string key, out bool isFound, out DateTime expiration, out byte[] data);

    /// <summary>
    /// Remove a data item from the common cache.
    /// </summary>
    void CommonCacheDataDelete(string key);

    /// <summary>
    /// Remove older entries from the common cache
    /// </summary>
    void CommonCacheDataClean(DateTime expiration);

    #endregion

    /// <summary>
    /// This method switches the extended property of an object type. When the type is changed from extended to unextended, it is ensured, that the attribute types covered are removed first. The set of attributes covered by the object type, which depends on the depth of extendedness, is changed accordingly.
    /// </summary>
    /// <param name="objTypeId">The object type ID.</param>
    /// <param name="isExtended">New extended setting.</param>
    void ObjTypeSwitchExtended_Xpm(string objTypeId, bool isExtended);

    /// <summary>
    /// This method deletes an object type.
    /// </summary>
    /// <param name="id">Object type ID.</param>
    void ObjTypeDelete_Xpm(string id);

    /// <summary>
    /// This method prepares the deletion of object type instances related to deletion of an object type inheritance relationship.
    /// Since the content database might need preparation, the SQL implementation will be inadequate.
    /// </summary>
    /// <param name="objTypeId">Object type ID of the superordinately object type.</param>
    /// <param name="aDeleteObjTypeInfo">Subordinate object types to remove inherited attribute types for.</param>
    /// <param name="aDeleteRelTypesFrom">Relationship types to remove object types as role at.</param>
    /// <param name="aDeleteRelTypesTo">Relationship types to remove object types from.</param>
    void ObjTypeDeleteInheritPrepare_Xpm(string objTypeId, string[] aDeleteObjTypeInfo, string[] aDeleteRelTypesFrom, string[] aDeleteRelTypesTo);

    /// <summary>
    /// This method is responsible for creating attribute indexes for a newly created object type attribute declaration.
    /// </summary>
    /// <param name="objTypeId">Declaring object type ID.</param>
    /// <param name="attrDefId">Attribute declaration ID.</param>
    /// <param name="valueType">The value type.</param>
    void ObjTypeCreateAttrDef_Xpm(string objTypeId, string attrDefId, AttrValueType valueType);

    /// <summary>
    /// This method is responsible for deleting attribute indexes for a deleted object type attribute declaration.
    /// </summary>
    /// <param name="objTypeId">Declaring object type ID.</param>
    /// <param name="attrDefId">Attribute declaration ID.</param>
    void ObjTypeDeleteAttrDef_Xpm(string objTypeId, string attrDefId);

    /// <summary>
    /// This method is responsible for creating an attribute index for a new indexed attribute declaration.
    /// </summary>
    /// <param name="objTypeId">Declaring object type ID.</param>
    /// <param name="attrDefId">Attribute declaration ID.</param>
    void ObjTypeCreateAttrDefIndex_Xpm(string objTypeId, string attrDefId);

    /// <summary>
    /// This method is responsible for deleting an attribute index for an unindexed attribute declaration.
    /// </summary>
    /// <param name="objTypeId">Declaring object type ID.</param>
    /// <param name="attrDefId">Attribute declaration ID.</param>
    void ObjTypeDeleteAttrDefIndex_Xpm(string objTypeId, string attrDefId);

    /// <summary>
    /// This method is responsible for moving all object type attribute declaration contents from one object type base column to another.
    /// </summary>
    /// <param name="objTypeIdSrc">Source object type ID.</param>
    /// <param name="objTypeIdTgt">Target object type ID.</param>
    /// <param name="attrDefId">Attribute declaration ID.</param>
    /// <param name="valueType">The value type.</param>
    /// <param name="isExtendedSrc">Source extended state.</param>
    /// <param name="isExtendedTgt">Target extended state.</param>
    void ObjTypeMoveAttrDef_Xpm(string objTypeIdSrc, string objTypeIdTgt, string attrDefId, AttrValueType valueType, bool isExtendedSrc, bool isExtendedTgt);

    /// <summary>
    /// This method switches the extended property of a relationship type.
    /// When the type is changed from extended to unextended, it is ensured, that the attribute types covered are removed first. The set of attribute types covered by the relationship type, which depends on the depth of extendedness, is changed accordingly.
    /// </summary>
    /// <param name="relTypeId">The relationship type ID.</param>
    /// <param name="isExtended">New extended setting.</param>
    void RelTypeSwitchExtended_Xpm(string relTypeId, bool isExtended);

    /// <summary>
    /// This method deletes a relationship type.
    /// </summary>
    /// <param name="id">Relationship type ID.</param>
    void RelTypeDelete_Xpm(string id);

    /// <summary>
    /// This method prepares the deletion of object type instances related to deletion of a relationship type role.
    /// Because the content database might need preparation, the SQL implementation will be inadequate.
    /// </summary>
    /// <param name="relTypeId">Relationship type ID.</param>
    /// <param name="direction">Direction, i.e. perspective of the role.</param>
    /// <param name="aObjTypesDelete">Source and target object types to check, because at least one is to be deleted. When calling with From perspective, the From object types to check and the To object types to be deleted are specified. When calling with To perspective, the To object types to check and the From object types to be deleted are specified.</param>
    void RelTypeDeleteRolePrepare_Xpm(string relTypeId, Direction direction, string[] aObjTypesDelete);

    /// <summary>
    /// This method is responsible for creating attribute indexes for a newly created relationship type attribute declaration.
    /// </summary>
    /// <param name="relTypeId">Declaring relationship type ID.</param>
    /// <param name="attrDefId">Attribute declaration ID.</param>
    /// <param name="valueType">The value type.</param>
    void RelTypeCreateAttrDef_Xpm(string relTypeId, string attrDefId, AttrValueType valueType);

    /// <summary>
    /// This method is responsible the creation operations if a relationship type with bulk data is created, e.g. a bulk data column.
    /// </summary>
    /// <param name="id">Relationship type ID.</param>
    void RelTypeCreateBulk_Xpm(string id);

    /// <summary>
    /// This method is responsible for deleting attribute indexes for a deleted relationship type attribute declaration.
    /// </summary>
    /// <param name="id">The relationship type ID</param>
    /// <param name="attrDefId">Relationship attribute declaration ID.</param>
    void RelTypeDeleteAttrDef_Xpm(string id, string attrDefId);

    /// <summary>
    /// This method is responsible the deletion operations if a relationship type with bulk data is deleted, e.g. a bulk data column.
    /// </summary>
    /// <param name="id">Relationship type ID.</param>
    void RelTypeDeleteBulk_Xpm(string id);

    /// <summary>
    /// This method is responsible for creating an attribute index for a new indexed relationship type attribute declaration.
    /// </summary>
    /// <param name="relTypeId">Declaring relationship type ID.</param>
    /// <param name="attrDefId">Attribute declaration ID.</param>
    void RelTypeCreateAttrDefIndex_Xpm(string relTypeId, string attrDefId);

    /// <summary>
    /// This method is responsible for deleting an attribute index for an unindexed relationship type attribute declaration.
    /// </summary>
    /// <param name="relTypeId">Declaring relationship type ID.</param>
    /// <param name="attrDefId">Attribute declaration ID.</param>
    void RelTypeDeleteAttrDefIndex_Xpm(string relTypeId, string attrDefId);

    /// <summary>
    /// This method retrieves the relationships of a specific object and a relationship type.
    /// </summary>
    /// <param name="id">The object ID.</param>
    /// <param name="relTypeId">The relationship type ID.</param>
    /// <param name="direction">Perspective of the search.</param>
    /// <param name="aArcs">Output parameter receives the definitions of the relationship arcs.</param>
    void ObjectGetRels_Xpm(string id, string relTypeId, RelDirection direction, out RelArcRecord[] aArcs);

    /// <summary>
    /// This method deletes the relationships of a specific object and a relationship type.
    /// </summary>
    /// <param name="id">The object ID.</param>
    /// <param name="relTypeId">The relationship type ID.</param>
    /// <param name="direction">Perspective of the deletion.</param>
    void ObjectDeleteRels_Xpm(string id, string relTypeId, RelDirection direction);

    /// <summary>
    /// This method retrieves the assigned attribute value of an object.
    /// </summary>
    /// <param name="id">The object ID.</param>
    /// <param name="declTypeId">The declaring object type ID of the denoted attribute declaration.</param>
    /// <param name="attrDefId">Attribute declaration ID of the denoted attribute declaration.</param>
    /// <param name="attrValueType">The attribute value type.</param>
    /// <param name="attrValue">Output parameter which receives the attribute value.</param>
    /// <param name="isAttrValueAssigned">Output parameter indicating whether the object value of the is assigned or not. If not assigned, the returned attribute value is the default value as derived from the attribute type.</param>
    void ObjectGetAttrValue_Xpm(string id, string declTypeId, string attrDefId, AttrValueType attrValueType, out object attrValue, out bool isAttrValueAssigned);

    /// <summary>
    /// This method retrieves all assigned derived attributes of a specific object type.
    /// </summary>
    /// <param name="id">The object ID.</param>
    /// <param name="pDeclType">The declaring type of the assigned attributes.</param>
    /// <param name="aAttrValues">Output parameter which receives the attribute values.</param>
    void ObjectGetAttrValues_Xpm(string id, IObjType pDeclType, out AttrValueRecord[] aAttrValues);

    /// <summary>
    /// This method assigns derived attributes to an object.
    /// <para>The object must have been declared at least at one attribute.
    /// </para>
    /// </summary>
    /// <param name="id">The object ID.</param>
    /// <param name="declTypeId">The context type ID.</param>
    /// <param name="aAttrValues">Attribute values to assign to the object.</param>
    void ObjectSetAttrValues_Xpm(string id, string declTypeId, AttrValueRecord[] aAttrValues);

    /// <summary>
    /// This method removes all assigned derived attribute values from a specific object.
    /// </summary>
    /// <param name="id">The object ID.</param>
    /// <param name="declTypeId">The declaring type of the assigned values.</param>
    /// <param name="aAttrValues">Attribute values to be removed from the object.</param>
    void ObjectRemoveAttrValues_Xpm(string id, string declTypeId, AttrValueRecord[] aAttrValues);

    /// <summary>
    /// This method creates a relationship instance.
    /// </summary>
    /// <param name="relTypeId">The relationship type ID.</param>
    /// <param name="objFromId">The source object ID.</param>
    /// <param name="objToId">The target object ID.</param>
    /// <param name="description">The description.</param>
    /// <param name="posFrom">The position at the object of type from.
    /// If the position is less than 0 or bigger than the number of attributes, the position is set to the end when the type is ordered at source.</param>
    /// <param name="posTo">The position at the object of type to.
    /// If the position is less than 0 or bigger than the number of attributes, the position is set to the end when the type is ordered at target.</param>
    /// <param name="id">Output parameter which receives the newly created relationship id.</param>
    void RelationshipCreate_Xpm(string relTypeId, string objFromId, string objToId, string description, int posFrom, int posTo, out string id);

    /// <summary>
    /// This method deletes a relationship instance.
    /// </summary>
    /// <param name="id">Relationship ID.</param>
    void RelationshipDelete_Xpm(string id);

    /// <summary>
    /// This method updates a relationship instance.
    /// </summary>
    /// <param name="id">Relationship ID.</param>
    /// <param name="description">The description.</param>
    void RelationshipUpdate_Xpm(string id, string description);

    /// <summary>
    /// This method touches a relationship instance.
    /// </summary>
    /// <param name="id">Relationship ID.</param>
    void RelationshipTouch_Xpm(string id);

    /// <summary>
    /// This method changes the position of a relationship instance at a source or target object type.
    /// </summary>
    /// <param name="id">Relationship ID.</param>
    /// <param name="direction">Direction, i.e. perspective from which perspective to set the position.</param>
    /// <param name="pos">The new position in the list ordered by that position.
    /// If the position is less than 0 or bigger than the number of attributes, the position will be set to the end.</param>
    void RelationshipSetPos_Xpm(string id, Direction direction, int pos);

    /// <summary>
    /// This method retrieves details of a relationship instance.
    /// </summary>
    /// <param name="id">Relationship ID.</param>
    /// <param name="isFound">Output parameter indicating whether the relationship instance was found or not.</param>
    /// <param name="sRel">Ouput parameter which receives the relationship instance details.</param>
    void RelationshipGetDetails_Xpm(string id, out bool isFound, out RelRecord sRel);

    /// <summary>
    /// This method retrieves the assigned attribute value of a relationship instance, if present.
    /// </summary>
    /// <param name="id">Relationship ID.</param>
    /// <param name="attrDefId">The declaring type ID of the denoted attribute declaration.</param>
    /// <param name="attrValueType">The attribute value type.</param>
    /// <param name="attrValue">Output parameter which receives the attribute value.</param>
    /// <param name="isAttrValueAssigned">Output parameter indicating whether the relationship instance value is assigned or not. If not assigned, the returned attribute value is the default value as derived from the attribute type.</param>
    void RelationshipGetAttrValue_Xpm(string id, string attrDefId, AttrValueType attrValueType, out object attrValue, out bool isAttrValueAssigned);

    /// <summary>
    /// This method retrieves all derived attributes of a relationship.
    /// </summary>
    /// <param name="id">Relationship ID.</param>
    /// <param name="pRelType">The relationship type.</param>
    /// <param name="aAttrValues">Output parameter which receives the attribute values.</param>
    void RelationshipGetAttrValues_Xpm(string id, IRelType pRelType, out RelAttrValueRecord[] aAttrValues);

    /// <summary>
    /// Assign derived attributes to a relationship.
    /// </summary>
    /// <param name="id">Relationship ID.</param>
    /// <param name="aAttrValues">Attribute values</param>
    void RelationshipSetAttrValues_Xpm(string id, RelAttrValueRecord[] aAttrValues);

    /// <summary>
    /// Remove assigned derived attribute values from a relationship.
    /// </summary>
    /// <param name="id">Relationship ID.</param>
    /// <param name="aAttrValues">Attribute values.</param>
    void RelationshipRemoveAttrValues_Xpm(string id, RelAttrValueRecord[] aAttrValues);

    /// <summary>
    /// Takes the same arguments as RelationshipGetAttrBulk.
    /// </summary>
    void RelationshipGetAttrBulk_Xpm(string id, out byte[] aDbAttrBulk);

    /// <summary>
    /// Takes the same arguments as RelationshipSetAttrBulk.
    /// </summary>
    void RelationshipSetAttrBulk_Xpm(string id, byte[] aDbAttrBulk);

    /// <summary>
    /// Takes the same arguments as RelationshipRemoveAttrBulk.
    /// </summary>
    void RelationshipRemoveAttrBulk_Xpm(string id);

    /// <summary>
    /// Compilation is kept separate from execution so that one compiled query can be run many times
    /// with different parameters.
    /// </summary>
    ICompiledQuery CompileQuery(IDatabaseRepository pRepository, IQuerySpecification pSpecification);

    /// <summary>
    /// The pQuery argument should come from CompileQuery; pParameters supplies the values for this
    /// particular run.
    /// </summary>
    IQueryResult ExecuteQuery(IDatabaseRepository pRepository, ICompiledQuery pQuery, IQueryParameters pParameters);
}
