/*
 * Defines plain record classes that hold a repository's model and object data in memory as a graph
 * of packages, attribute types, object types, relationship types, attribute definitions and
 * objects. Records point at each other directly: an object type lists its super- and subtypes and
 * the relationship types leaving and entering it, and a relationship type lists its From and To
 * object types. RepositoryCache indexes these records in dictionaries by id, and packages and
 * types by name as well. The classes carry no logic, so code that fills them has to keep paired
 * links such as SuperTypes and SubTypes in step.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    /// <summary>
    /// A package has both a single ParentPackId and a ParentPackages list, which can hold more than
    /// one record; its contents are kept in string-keyed dictionaries, with objects and annotation
    /// objects in separate lists.
    /// </summary>
    public class MCPackRecord
    {
        public string PackId;
        public string ParentPackId;
        public string Name;
        public string DisplayName;
        public string Description;
        /// <summary>
        /// Every collection field in these classes starts as an empty instance, so a new record can
        /// be added to without null checks.
        /// </summary>
        public List<MCPackRecord> ChildPackages = new List<MCPackRecord>();
        public List<MCPackRecord> ParentPackages = new List<MCPackRecord>();
        public Dictionary<string, MCAttrTypeRecord> AttrTypeRecords = new Dictionary<string, MCAttrTypeRecord>();
        public Dictionary<string, MCObjTypeRecord> ObjTypeRecords = new Dictionary<string, MCObjTypeRecord>();
        public Dictionary<string, MCRelTypeRecord> RelTypeRecords = new Dictionary<string, MCRelTypeRecord>();
        public List<MCObjRecord> ObjRecords = new List<MCObjRecord>();
        public List<MCObjRecord> AnnotObjRecords = new List<MCObjRecord>();
    }

    /// <summary>
    /// Points both to its owning object type and to its attribute type, so the definition can be
    /// reached from either side.
    /// </summary>
    public class MCObjTypeAttrDefRecord
    {
        public string ObjAttrDefId;
        public string Name;
        public string DisplayName;
        public string Description;
        public AttrStorageType AttrStorageType;
        public bool IsRequired;
        public MCAttrTypeRecord AttrTypeRecord;
        public MCObjTypeRecord ObjTypeRecord;
        public List<MCObjRecord> AnnotObjRecords = new List<MCObjRecord>();
    }

    public class MCAttrRecord
    {
        public MCObjTypeAttrDefRecord ObjTypeAttrDefRecord;
        /// <summary>
        /// Value is typed object; the definition record supplies the storage type here, and its
        /// attribute type supplies the value type.
        /// </summary>
        public object Value;
    }

    public class MCRelTypeAttrDefRecord
    {
        public string RelAttrDefId;
        public string Name;
        public string DisplayName;
        public string Description;
        public AttrStorageType AttrStorageType;
        public bool IsRequired;
        public MCAttrTypeRecord AttrTypeRecord;
        public MCRelTypeRecord RelTypeRecord;
        public List<MCObjRecord> AnnotObjRecords = new List<MCObjRecord>();
    }

    public class MCAttrTypeRecord
    {
        public string AttrTypeId;
        public string Name;
        public string DisplayName;
        public string Description;
        public MCPackRecord PackRecord;
        public AttrValueType ValueType;
        /// <summary>
        /// Unlike the lists, array fields such as EnumValues, Icon and Thumbnail start as null.
        /// </summary>
        public string[] EnumValues;
        /// <summary>
        /// These are ids rather than record references, so they have to be resolved through
        /// ObjTypesById.
        /// </summary>
        public string ContainedObjTypeId;
        public string ReferencedObjTypeId;
        public List<MCObjRecord> AnnotObjRecords = new List<MCObjRecord>();
    }

    public class MCObjTypeRecord
    {
        public string ObjTypeId;
        public string Name;
        public string DisplayName;
        public string Description;
        public bool IsAbstract;
        public bool IsSystem;
        public MCPackRecord PackageRecord;
        public bool IsExtended;
        public List<MCObjTypeRecord> SuperTypes = new List<MCObjTypeRecord>();
        public List<MCObjTypeRecord> SubTypes = new List<MCObjTypeRecord>();
        public List<MCRelTypeRecord> RelTypesFrom = new List<MCRelTypeRecord>();
        public List<MCRelTypeRecord> RelTypesTo = new List<MCRelTypeRecord>();
        public List<MCObjTypeAttrDefRecord> ObjTypeAttrDefRecords = new List<MCObjTypeAttrDefRecord>();
        public List<MCObjRecord> AnnotObjRecords = new List<MCObjRecord>();
    }

    public class MCObjRecord
    {
        public string ObjId;
        public string Name;
        public string Description;
        public MCObjTypeRecord ObjTypeRecord;
        public MCPackRecord PackageRecord;
        public object Data;
        public byte[] Icon;
        public byte[] Thumbnail;
        public List<MCAttrRecord> AttrRecords = new List<MCAttrRecord>();
    }

    public class MCRelTypeRecord
    {
        public string RelTypeId;
        public string Name;
        public string DisplayName;
        public string Description;
        public string DescriptionFrom;
        public string DescriptionTo;
        public MCPackRecord PackRecord;
        public Cardinality CardinalityFrom;
        public Cardinality CardinalityTo;
        public bool IsOrderedFrom;
        public bool IsOrderedTo;
        public bool IsExtended;
        public List<MCObjTypeRecord> FromObjTypes = new List<MCObjTypeRecord>();
        public List<MCObjTypeRecord> ToObjTypes = new List<MCObjTypeRecord>();
        public List<MCRelTypeAttrDefRecord> RelTypeAttrDefRecords = new List<MCRelTypeAttrDefRecord>();
        public List<MCObjRecord> AnnotObjRecords = new List<MCObjRecord>();
    }

    /// <summary>
    /// The dictionaries use default string comparison, so by-name lookups are case-sensitive; Add
    /// throws on a duplicate key, while the indexer replaces the existing entry. Attribute
    /// definitions and objects are indexed by id only.
    /// </summary>
    public class RepositoryCache
    {
        public Dictionary<string, MCPackRecord> PackagesById = new Dictionary<string, MCPackRecord>();
        public Dictionary<string, MCPackRecord> PackagesByName = new Dictionary<string, MCPackRecord>();
        public Dictionary<string, MCAttrTypeRecord> AttrTypesById = new Dictionary<string, MCAttrTypeRecord>();
        public Dictionary<string, MCAttrTypeRecord> AttrTypesByName = new Dictionary<string, MCAttrTypeRecord>();
        public Dictionary<string, MCObjTypeRecord> ObjTypesById = new Dictionary<string, MCObjTypeRecord>();
        public Dictionary<string, MCObjTypeRecord> ObjTypesByName = new Dictionary<string, MCObjTypeRecord>();
        public Dictionary<string, MCRelTypeRecord> RelTypesById = new Dictionary<string, MCRelTypeRecord>();
        public Dictionary<string, MCRelTypeRecord> RelTypesByName = new Dictionary<string, MCRelTypeRecord>();
        public Dictionary<string, MCObjTypeAttrDefRecord> ObjAttrDefsById = new Dictionary<string, MCObjTypeAttrDefRecord>();
        public Dictionary<string, MCRelTypeAttrDefRecord> RelAttrDefsById = new Dictionary<string, MCRelTypeAttrDefRecord>();
        public Dictionary<string, MCObjRecord> ObjectsById = new Dictionary<string, MCObjRecord>();
    }
}
