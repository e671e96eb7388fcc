/*
 * Declares the database-side contracts for model elements. Each interface extends a core model
 * interface (package, attribute type, attribute definition, relationship attribute definition,
 * object type or relationship type) together with IAnnotationTarget, so every such element can be
 * an annotation's target. On top of the core members they add an aqdjtv SystemAttrBulk value and,
 * for definitions and types, a settable IsAffiliate flag; packages and object and relationship
 * types also expose their IDatabase. CModelTransWork is a parameterless callback and
 * CRecreateReaderCallback takes an IDataReader.
 */
using System;
using System.Data;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Database.SqlBridge;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
// -------------------------------------------------------------------------------------------------
public delegate void CModelTransWork();
// -------------------------------------------------------------------------------------------------
internal delegate void CRecreateReaderCallback(IDataReader aReader);
// -------------------------------------------------------------------------------------------------
// CBasePackage : 'Core::Package' database repository implementation
// -------------------------------------------------------------------------------------------------
public interface CBasePackage : IPackage, IAnnotationTarget
{
  void PackageBreak();
  IDatabase Database { get; }
  aqdjtv SystemAttrBulk { get; }
}
// -------------------------------------------------------------------------------------------------
// CAttrType
// -------------------------------------------------------------------------------------------------
public interface CAttrType : IAttrType, IAnnotationTarget
{
  void AttrTypeBreak(); 
  aqdjtv SystemAttrBulk { get; }
}
// -------------------------------------------------------------------------------------------------
// CAttrDef
// -------------------------------------------------------------------------------------------------
public interface CAttrDef : IAttrDef, IAnnotationTarget 
{
  aqdjtv SystemAttrBulk { get; }
  bool IsAffiliate { get; set; }
}
// -------------------------------------------------------------------------------------------------
// CRelAttrDef
// -------------------------------------------------------------------------------------------------
public interface CRelAttrDef : IRelAttrDef, IAnnotationTarget
{
  aqdjtv SystemAttrBulk { get; }
  bool IsAffiliate { get; set; }
}

// -------------------------------------------------------------------------------------------------
// CBaseObjType
// -------------------------------------------------------------------------------------------------
public interface CBaseObjType : IObjType, IAnnotationTarget
{
  void ObjTypeBreak();
  /// <summary>
  /// Paired add and remove members for an object type's direct subtypes, source roles and attribute
  /// definitions; attribute definitions can also be removed by id.
  /// </summary>
  void AddDirectSubtype(CBaseObjType pSubtype);
  void RemoveDirectSubtype(CBaseObjType pSubtype);
  void AddDirectSourceRole(StructDirectedRelType role);
  void RemoveDirectSourceRole(StructDirectedRelType role);
  void AddDirectAttrDef(IAttrDef pAttrDef);
  void RemoveDirectAttrDef(IAttrDef pAttrDef);
  void RemoveDirectAttrDef(String attrDefId);
  /// <summary>
  /// Build model objects from raw database records: an ObjectRecord becomes an IDatabaseObject and
  /// an AnnotationRecord becomes an IObject.
  /// </summary>
  IDatabaseObject GetObjectByRecord(ObjectRecord sRecord);
  IObject GetAnnotationByRecord(AnnotationRecord sRecord);
  IDatabase Database { get; }
  aqdjtv SystemAttrBulk { get; }
  /// <summary>
  /// Storage type of the object type itself, separate from the per-attribute storage types.
  /// </summary>
  ObjectStorageType StorageType { get; }
  bool IsAffiliate { get; set; }
}
// -------------------------------------------------------------------------------------------------
// CBaseRelType
// -------------------------------------------------------------------------------------------------
public interface CBaseRelType : IRelType, IAnnotationTarget
{
  void RelTypeBreak();
  IDatabaseRelationship RelByRecord(RelRecord aRecords);
  void RemoveDirectAttrDef(IRelAttrDef pAttrDef);
  void RemoveDirectAttrDef(String attrDefId);
  /// <summary>
  /// Relationships of one object come either from supplied arc records or, through
  /// RelsByObjInternal, from a direction alone.
  /// </summary>
  IDatabaseRelationship[] RelsByObjRecords(IDatabaseObject pObject, RelArcRecord[] aRecords);
  IDatabaseRelationship[] RelsByObjInternal(IDatabaseObject pObject, RelDirection direction);
  IDatabase Database { get; }
  aqdjtv SystemAttrBulk { get; }
  RelationshipStorageType StorageType { get; }
  bool IsAffiliate { get; set; }
}
}
