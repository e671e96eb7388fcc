using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    /// <summary>
    /// The model read once from the database by ModelCacheBuilder; the Full repository (aqdjre)
    /// builds its read-only packages and types from it.
    /// </summary>
    public class CModelCache
    {
        /// <summary>
        /// Every map uses the default string comparer, so ids and names match case-sensitively, and
        /// a lookup with different casing misses.
        /// </summary>
        public Dictionary<string, Package> PackagesById = new Dictionary<string, Package>();
        public Dictionary<string, Package> PackagesByName = new Dictionary<string, Package>();
        public Dictionary<string, AttrType> AttrTypesById = new Dictionary<string, AttrType>();
        public Dictionary<string, AttrType> AttrTypesByName = new Dictionary<string, AttrType>();
        public Dictionary<string, ObjType> ObjTypesById = new Dictionary<string, ObjType>();
        public Dictionary<string, ObjType> ObjTypesByName = new Dictionary<string, ObjType>();
        /// <summary>
        /// Attribute definitions are indexed by id only; to find one by name, go through its owning
        /// ObjType or RelType.
        /// </summary>
        public Dictionary<string, ObjAttrDef> ObjAttrDefsById = new Dictionary<string, ObjAttrDef>();
        public Dictionary<string, RelType> RelTypesById = new Dictionary<string, RelType>();
        public Dictionary<string, RelType> RelTypesByName = new Dictionary<string, RelType>();
        public Dictionary<string, RelAttrDef> RelAttrDefsById = new Dictionary<string, RelAttrDef>();
        public Dictionary<string, Annotation> AnnotationsById = new Dictionary<string, Annotation>();

        /// <summary>
        /// The nested classes reference each other in both directions; for example,
        /// Package.AttrTypes holds types whose Package field points back. The graph therefore has
        /// cycles, and any recursive walk or copy must track visited nodes.
        /// </summary>
        public class Package
        {
            public string Id, Name, DisplayName, Description, Version;
            public List<Package> Dependencies = new List<Package>();
            public List<Package> Dependents = new List<Package>();
            public Dictionary<string, AttrType> AttrTypes = new Dictionary<string, AttrType>();
            public Dictionary<string, ObjType> ObjTypes = new Dictionary<string, ObjType>();
            public Dictionary<string, RelType> RelTypes = new Dictionary<string, RelType>();
            public List<Annotation> Annotations = new List<Annotation>();
            public List<Annotation> OwnedAnnotations = new List<Annotation>();
        }

        public class AttrType
        {
            public string Id, Name, DisplayName, Description, Uom, RangeSpec;
            public AttrValueType ValueType;
            public string[] EnumValues;
            public Package Package;
            public List<Annotation> Annotations = new List<Annotation>();
        }

        public class ObjType
        {
            public string Id, Name, DisplayName, Description;
            public bool IsAbstract, IsBulk, IsExtended;
            public Package Package;
            /// <summary>
            /// This is a list, so a type may have more than one supertype.
            /// </summary>
            public List<ObjType> Supertypes = new List<ObjType>();
            public List<ObjType> Subtypes = new List<ObjType>();
            public List<ObjAttrDef> AttrDefs = new List<ObjAttrDef>();
            public List<RelType> RelTypesForward = new List<RelType>();
            public List<RelType> RelTypesReverse = new List<RelType>();
            public List<Annotation> Annotations = new List<Annotation>();
        }

        public class ObjAttrDef
        {
            public string Id, Name, DisplayName, Description;
            public AttrStorageType StorageType;
            public bool IsIndexed;
            public AttrType AttrType;
            public ObjType ObjType;
            public List<Annotation> Annotations = new List<Annotation>();
        }

        public class RelType
        {
            public string Id, Name, DisplayName, Description, DescriptionFrom, DescriptionTo;
            public Cardinality CardinalityFrom, CardinalityTo;
            public bool IsOrderedFrom, IsOrderedTo, IsExtended;
            public Package Package;
            public List<RelAttrDef> AttrDefs = new List<RelAttrDef>();
            /// <summary>
            /// Each end holds a list, so one relation type may connect several object types on
            /// either side.
            /// </summary>
            public List<ObjType> ObjTypesFrom = new List<ObjType>();
            public List<ObjType> ObjTypesTo = new List<ObjType>();
            public List<Annotation> Annotations = new List<Annotation>();
        }

        public class RelAttrDef
        {
            public string Id, Name, DisplayName, Description;
            public AttrStorageType StorageType;
            public bool IsIndexed;
            public AttrType AttrType;
            public RelType RelType;
            public List<Annotation> Annotations = new List<Annotation>();
        }

        /// <summary>An annotation object; Target is the cached package, type or definition it annotates.</summary>
        public class Annotation
        {
            public string Id, Name, Description;
            public ObjType Type;
            public Package Package;
            /// <summary>
            /// This is typed as object because it can be any of the cached classes, so readers must
            /// test its runtime type before use.
            /// </summary>
            public object Target;
            public List<ObjInstAttrValue> AttrValues = new List<ObjInstAttrValue>();
            public byte[] TableAttrContent, BulkAttrContent;
        }

        public class ObjInstAttrValue
        {
            public ObjAttrDef AttrDef;
            /// <summary>
            /// Value types arrive boxed here, so compare with Equals; == on object compares
            /// references.
            /// </summary>
            public object Value;
        }
    }
}
