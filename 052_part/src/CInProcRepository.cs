using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Model.Base;

namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

/// <summary>
/// A transient in-memory model repository.
/// </summary>
public class CInProcRepository : MarshalByRefObject, IInternalRepository, IRepository
{
    #region Fields

    private string id;

    public Dictionary<string, Package> PackagesById = new Dictionary<string, Package>();

    public Dictionary<string, AttrType> AttrTypesById = new Dictionary<string, AttrType>();

    public Dictionary<string, AttrType> AttrTypesByName = new Dictionary<string, AttrType>();

    public ObjectType CoreObjectType;

    public Dictionary<string, ObjectType> ObjTypesById = new Dictionary<string, ObjectType>();

    public Dictionary<string, ObjectType> ObjTypesByName = new Dictionary<string, ObjectType>();

    public Dictionary<string, RelationshipType> RelTypesById = new Dictionary<string, RelationshipType>();

    public Dictionary<string, RelationshipType> RelTypesByName = new Dictionary<string, RelationshipType>();

    public Folder RootFolderNode;

    public Dictionary<string, Folder> FoldersById = new Dictionary<string, Folder>();

    public Dictionary<string, StoredObject> ObjectsById = new Dictionary<string, StoredObject>();

    public Dictionary<string, Relationship> RelationshipsById = new Dictionary<string, Relationship>();

    public AnnotationFolder VirtualRootFolder;

    public IDictionary<string, IFolder> FoldersByKey = new Dictionary<string, IFolder>();

    public IDictionary<string, IObject> ObjectsByKey = new Dictionary<string, IObject>();

    public List<NumberRange> NumberRanges = new List<NumberRange>();

    private ObjectTypeCatalog objectTypeCatalog;

    private ICollection<Assembly> businessObjectAssemblies = null;

    private ICollection<IObjectImplFactory> businessObjectFactories = null;

    public bool EnforceDependencies;

    public PackageDependencyValidator Dependencies;

    internal bool Initializing;

    internal bool Frozen;

    private ILicenseInfo licenseInfo;

    #endregion
    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CInProcRepository"/> class.
    /// </summary>
    /// <param name="enforceDependencies">
    /// A value indicating whether dependency errors shall be handled as exceptions.
    /// </param>
    public CInProcRepository(bool enforceDependencies)
    {
        this.EnforceDependencies = enforceDependencies;

        // The checker receives this repository before the core model exists. The core model is set
        // up immediately afterwards.
        this.Dependencies = new PackageDependencyValidator(this, this.EnforceDependencies);

        this.InitializeCoreModel();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CInProcRepository"/> class. 
    /// </summary>
    /// <param name="enforceDependencies">
    /// A value indicating whether dependency errors shall be handled as exceptions.
    /// </param>
    /// <param name="pBusinessObjectAssemblies">
    /// Assemblies containing .NET based business object implementations.
    /// </param>
    /// <param name="pBusinessObjectFactories">
    /// Factories used for instantiation of business object instances of targeted .NET types.
    /// </param>
    /// <param name="pLicenseInfo">
    /// Encapsulates runtime information about available licenses.
    /// </param>
    public CInProcRepository(bool enforceDependencies,
        ICollection<Assembly> pBusinessObjectAssemblies,
        ICollection<IObjectImplFactory> pBusinessObjectFactories,
        ILicenseInfo pLicenseInfo)
    {
        this.licenseInfo = pLicenseInfo;
        // The same initialization sequence as the single-argument constructor, plus the license
        // info and the business object sources.
        this.EnforceDependencies = enforceDependencies;

        this.Dependencies = new PackageDependencyValidator(this, this.EnforceDependencies);

        this.InitializeCoreModel();

        // These are assigned after InitializeCoreModel. Any catalog needs them, but the core setup
        // never reads ImplementationReport, and CreateObjType there only clears the cache. So the
        // first catalog is built later, with these collections in place.
        this.businessObjectAssemblies = pBusinessObjectAssemblies;
        this.businessObjectFactories = pBusinessObjectFactories;
    }
    #endregion
    #region Methods

    internal void InitializeCoreModel()
    {
        // Each repository instance gets a new GUID as its identifier.
        this.id = Guid.NewGuid().ToString();
        // Must be set before any Create* call below: those calls run EnsurePackageMutable, which
        // rejects changes to the "Core" package unless Initializing is true.
        this.Initializing = true;
        // The root folder uses the fixed id "0" and has no parent. Lookups by id find it through
        // FoldersById.
        this.RootFolderNode = new Folder(this, null, "0", "Root", "Root");
        this.FoldersById["0"] = this.RootFolderNode;
        // The annotation root is held apart from FoldersById and is reached only through the
        // special id "a.0".
        this.VirtualRootFolder = new AnnotationFolder(this);

        var coreDef = new Package(this, "Core", "Core", "Core", "Core", "1.0.0.0");

        // The core package is keyed by the id "Core", not by a GUID. Its name is also "Core",
        // which is what EnsurePackageMutable checks.
        this.PackagesById["Core"] = coreDef;

        // The root object type is built directly rather than through CreateObjType, because
        // CreateObjType adds CoreObjectType as the supertype of every new type. Going through it
        // here would make the root its own supertype, or fail because CoreObjectType is still
        // null.
        this.CoreObjectType = new ObjectType(this, coreDef, "0", "Core.Object", "Object", "Object", true, false);

        coreDef.ObjTypes.Add(this.CoreObjectType);

        // The root object type uses the fixed id "0". Types created later get GUID ids, so they
        // cannot collide with it.
        this.ObjTypesById["0"] = this.CoreObjectType;
        this.ObjTypesByName["Core.Object"] = this.CoreObjectType;

        const string CoreAnnotationName = "Core.Annotation";

        // The name constant is fully qualified as "Core.<Type>". The later by-name lookups, such
        // as GetRootObjType's "Core.Object", use this same form.
        this.CreateObjType(CoreAnnotationName, "Annotation", "Annotation", true, coreDef);

        const string CoreFileExtensionName = "Core.FileExtension";

        var fileExtensionAttrType = this.CreateAttrType(CoreFileExtensionName, "File Extension", string.Empty, AttrValueType.String, string.Empty, string.Empty, coreDef);

        const string CoreFileName = "Core.File";

        var fileType = this.CreateObjType(CoreFileName, "File", "File", false, coreDef);

        // Gives the built-in file type an "Extension" attribute backed by the core file-extension
        // attribute type created just above. That attribute type must therefore exist first.
        fileType.CreateAttrDef("Extension", "Extension", string.Empty, fileExtensionAttrType);

        // From here on, the "Core" package can no longer be changed through CreateAttrType,
        // CreateObjType or CreateRelType.
        this.Initializing = false;
    }

    /// <summary>
    /// Freezes the model schema; afterwards changes are not allowed.
    /// </summary>
    public void FreezeModel()
    {
        // One-way: nothing shown resets Frozen. Schema-changing methods that call EnsureNotFrozen
        // or EnsurePackageMutable throw from then on.
        this.Frozen = true;
    }

    private void EnsureNotFrozen()
    {
        if (this.Frozen)
        {
            // This throws a plain ApplicationException rather than going through ModelErrors.
            throw new ApplicationException("Model is frozen, changes are not allowed.");
        }
    }
    #endregion
    #region Properties

    /// <summary>
    /// Gets the repository identifier.
    /// </summary>
    public string Id
    {
        get
        {
            return this.id;
        }
    }

    /// <summary>
    /// Gets information about licensed resources available.
    /// </summary>
    public ILicenseInfo LicenseInfo
    {
        get
        {
            return this.licenseInfo;
        }
    }

    /// <summary>
    /// Gets the handler pushing object events to .NET business object instances.
    /// </summary>
    public IObjectImplRegistry ImplRegistry
    {
        get
        {
            // Built lazily on first access and cached until InvalidateImplementationReport clears
            // it. After any object type change, the next access builds a new catalog from the
            // current assemblies, factories and types.
            return this.objectTypeCatalog ?? (this.objectTypeCatalog = new ObjectTypeCatalog(this.businessObjectAssemblies, this.businessObjectFactories, this));
        }
    }

    internal void InvalidateImplementationReport()
    {
        this.objectTypeCatalog = null;
    }
    #endregion
    #region Package management methods

    /// <summary>
    /// Create a new package definition.
    /// </summary>
    /// <param name="name">
    /// The name of the new package definition. It must be unique within all existing package definitions.
    /// The name can include [a-z],[A-Z],[0-9] and [_]; it must not start with a number.
    /// </param>
    /// <param name="displayName">
    /// The display name of the package definition.
    /// </param>
    /// <param name="description">The description of the package definition.</param>
    /// <param name="version">
    /// The version of the package.
    /// </param>
    /// <returns>The created package definition.</returns>
    public IPackage CreatePackage(string name, string displayName, string description, string version)
    {
        ArgumentGuard.RequireValidString("name", name, true);
        ArgumentGuard.RequireValidString("displayName", displayName, true);
        ArgumentGuard.RequireValidString("description", description, false);
        ArgumentGuard.RequireValidString("version", version, true);
        ArgumentGuard.RequireMaxLength("name", name, DefaultValues.MaxNameLength);
        ArgumentGuard.RequireMaxLength("displayName", displayName, DefaultValues.MaxDisplayNameLength);
        ArgumentGuard.RequireMaxLength("description", description, DefaultValues.MaxDescriptionLength);
        ArgumentGuard.RequireMaxLength("version", version, 64);
        ArgumentGuard.RequireInteger("name", name);
        ArgumentGuard.RequireInteger("displayName", displayName);
        ArgumentGuard.RequireInteger("description", description);
        ArgumentGuard.RequireInteger("version", version);
        ArgumentGuard.RequireValidIdentifier("name", name);
        // Checked only after all argument checks, so invalid arguments are reported even on a
        // frozen model.
        this.EnsureNotFrozen();

        IPackage tmp;

        // Name uniqueness is checked against existing packages, including "Core", before the id is
        // allocated. A duplicate name makes ModelErrors throw, so nothing is added.
        if (this.TryGetPackageByName(name, out tmp))
        {
            ModelErrors.ThrowPackageExists(null, name);
        }

        // Ids are fresh GUID strings. The by-id dictionaries therefore never see a duplicate key
        // from this path, and indexer assignment cannot overwrite an existing entry.
        var newId = Guid.NewGuid().ToString();

        var pkgDef = new Package(this, newId, name, displayName, description, version);

        this.PackagesById[newId] = pkgDef;

        return pkgDef;
    }

    /// <summary>
    /// Gets a package by its unique identifier.
    /// </summary>
    /// <param name="id">The unique identifier.</param>
    /// <returns>The determined package.</returns>
    public IPackage GetPackageById(string id)
    {
        ArgumentGuard.RequireValidString("id", id, true);

        IPackage result;

        if (!this.TryGetPackageById(id, out result))
        {
            ModelErrors.ThrowUnknownPackageId(null, id);
        }

        return result;
    }

    /// <summary>
    /// Gets a package by its unique identifier.
    /// </summary>
    /// <param name="id">The unique identifier.</param>
    /// <param name="pResult">The determined package.</param>
    /// <returns>A value indicating whether successful.</returns>
    public bool TryGetPackageById(string id, out IPackage pResult)
    {
        ArgumentGuard.RequireValidString("id", id, true);

        pResult = null;

        Package result;

        if (this.PackagesById.TryGetValue(id, out result))
        {
            pResult = result;
        }

        // A stored null value would also be reported as not found.
        return pResult != null;
    }

    /// <summary>
    /// Gets a package by its unique name.
    /// </summary>
    /// <param name="name">The unique name.</param>
    /// <returns>The determined package.</returns>
    public IPackage GetPackageByName(string name)
    {
        ArgumentGuard.RequireValidString("name", name, true);

        IPackage result;

        if (!this.TryGetPackageByName(name, out result))
        {
            ModelErrors.ThrowUnknownPackageName(null, name);
        }

        return result;
    }

    /// <summary>
    /// Gets a package by its unique name.
    /// </summary>
    /// <param name="name">The unique name.</param>
    /// <param name="pResult">The determined package.</param>
    /// <returns>A value indicating whether successful.</returns>
    public bool TryGetPackageByName(string name, out IPackage pResult)
    {
        ArgumentGuard.RequireValidString("name", name, true);

        pResult = null;

        // Packages have no by-name index, so this is a linear scan over all packages. The loop
        // does not stop at the first hit: if names repeated, the last package enumerated would be
        // returned.
        foreach (var result in this.PackagesById.Values)
        {
            if (result.Name == name)
            {
                pResult = result;
            }
        }

        return pResult != null;
    }

    /// <summary>
    /// Gets all packages defined in the model.
    /// </summary>
    /// <returns>All packages defined in the model.</returns>
    public IPackage[] GetPackages()
    {
        // Returns a snapshot array. Later changes to the repository do not affect it.
        return this.PackagesById.Values.ToArray<IPackage>();
    }
    #endregion
    #region Attribute type management methods

    /// <summary>
    /// Create a new attribute type definition.
    /// </summary>
    /// <param name="name">
    /// The name of the new attribute type definition. It must be unique within all existing attribute type
    /// definitions. The name can include [a-z],[A-Z],[0-9] and [_]; it must not start with a number.
    /// </param>
    /// <param name="displayName">
    /// The display name of the attribute type definition.
    /// </param>
    /// <param name="description">The description of the attribute type definition.</param>
    /// <param name="valueType">Indicates the data type of the attribute type.</param>
    /// <param name="uom">The unit of measure of the attribute type. The maximum length of the string must not
    /// exceed 50 characters.</param>
    /// <param name="rangeSpec">The range specification for attributes of string type or the reference specification
    /// for attributes of map type. The maximum length of the string must not exceed 512 characters.</param>
    /// <param name="pPackage">The package in which the attribute type shall be created.</param>
    /// <returns>The created attribute type definition.</returns>
    public IAttrType CreateAttrType(string name, string displayName, string description, AttrValueType valueType, string uom, string rangeSpec, IPackage pPackage)
    {
        ArgumentGuard.RequireValidString("name", name, true);
        ArgumentGuard.RequireValidString("displayName", displayName, true);
        ArgumentGuard.RequireValidString("description", description, false);
        ArgumentGuard.RequireValidString("uom", uom, false);
        ArgumentGuard.RequireValidString("rangeSpec", rangeSpec, false);
        ArgumentGuard.RequireNotNull("pPackage", pPackage);
        ArgumentGuard.RequireMaxLength("name", name, DefaultValues.MaxNameLength);
        ArgumentGuard.RequireMaxLength("displayName", displayName, DefaultValues.MaxDisplayNameLength);
        ArgumentGuard.RequireMaxLength("description", description, DefaultValues.MaxDescriptionLength);
        ArgumentGuard.RequireMaxLength("uom", uom, 50);
        ArgumentGuard.RequireMaxLength("rangeSpec", rangeSpec, 512);
        // This guarantees pPackage is a Package owned by this repository. The direct casts to
        // Package further down depend on it.
        this.EnsurePackageBelongs(pPackage);
        ArgumentGuard.RequireInteger("name", name);
        ArgumentGuard.RequireInteger("displayName", displayName);
        ArgumentGuard.RequireInteger("description", description);
        ArgumentGuard.RequireInteger("uom", uom);
        ArgumentGuard.RequireInteger("rangeSpec", rangeSpec);
        ArgumentGuard.RequireValidIdentifier("name", name);
        // This also checks Frozen, and rejects the "Core" package once initialization has
        // finished. It comes after EnsurePackageBelongs, so the Package cast below is valid.
        this.EnsurePackageMutable(pPackage);

        IAttrType tmp;

        if (this.TryGetAttrTypeByName(name, out tmp))
        {
            ModelErrors.ThrowAttrTypeExists(null, name);
        }

        var newId = Guid.NewGuid().ToString();
        // The attribute type is registered in three places: the owning package's list, the id
        // index and the name index. All three must be kept in step when types are added or
        // removed.
        var newAttr = new AttrType(this, (Package)pPackage, newId, name, displayName, description, valueType, uom, rangeSpec);

        ((Package)pPackage).AttrTypes.Add(newAttr);

        this.AttrTypesById[newId] = newAttr;
        // The name index is what TryGetAttrTypeByName consults, so uniqueness across all packages
        // depends on this entry being present.
        this.AttrTypesByName[name] = newAttr;

        return newAttr;
    }

    /// <summary>
    /// Gets an attribute type definition by its unique identifier.
    /// </summary>
    /// <param name="id">The unique identifier.</param>
    /// <returns>The determined attribute type definition.</returns>
    public IAttrType GetAttrTypeById(string id)
    {
        ArgumentGuard.RequireValidString("id", id, true);

        IAttrType result;

        if (!this.TryGetAttrTypeById(id, out result))
        {
            ModelErrors.ThrowUnknownAttrTypeId(null, id);
        }

        return result;
    }

    /// <summary>
    /// Gets an attribute type definition by its unique identifier.
    /// </summary>
    /// <param name="id">The unique identifier.</param>
    /// <param name="pResult">The determined attribute type definition.</param>
    /// <returns>A value indicating whether successful.</returns>
    public bool TryGetAttrTypeById(string id, out IAttrType pResult)
    {
        ArgumentGuard.RequireValidString("id", id, true);

        pResult = null;

        AttrType result;

        if (this.AttrTypesById.TryGetValue(id, out result))
        {
            pResult = result;
        }

        return pResult != null;
    }

    /// <summary>
    /// Gets an attribute type definition by its unique name.
    /// </summary>
    /// <param name="name">The unique name.</param>
    /// <returns>The determined attribute type definition.</returns>
    public IAttrType GetAttrTypeByName(string name)
    {
        ArgumentGuard.RequireValidString("name", name, true);

        IAttrType result;

        if (!this.TryGetAttrTypeByName(name, out result))
        {
            ModelErrors.ThrowUnknownAttrTypeName(null, name);
        }

        return result;
    }

    /// <summary>
    /// Gets an attribute type definition by its unique name.
    /// </summary>
    /// <param name="name">The unique name.</param>
    /// <param name="pResult">The determined attribute type definition.</param>
    /// <returns>A value indicating whether successful.</returns>
    public bool TryGetAttrTypeByName(string name, out IAttrType pResult)
    {
        ArgumentGuard.RequireValidString("name", name, true);

        pResult = null;

        AttrType result;

        if (this.AttrTypesByName.TryGetValue(name, out result))
        {
            pResult = result;
        }

        return pResult != null;
    }

    /// <summary>
    /// Gets all attribute type definitions in the model.
    /// </summary>
    /// <returns>All attribute type definitions in the model.</returns>
    public IAttrType[] GetAttrTypes()
    {
        return this.AttrTypesById.Values.ToArray<IAttrType>();
    }
    #endregion
    #region Object type management methods

    /// <summary>
    /// Create a new object type definition.
    /// </summary>
    /// <param name="name">
    /// The name of the new object type definition. It must be unique within all existing object type definitions.
    /// The name can include [a-z],[A-Z],[0-9] and [_]; it must not start with a number.
    /// </param>
    /// <param name="displayName">
    /// The display name of the object type definition.
    /// </param>
    /// <param name="description">The description of the object type definition.</param>
    /// <param name="isAbstract">
    /// Indicates whether the new object type definition is abstract.
    /// </param>
    /// <param name="pPackage">The package in which the object type shall be created.</param>
    /// <returns>The created object type definition.</returns>
    public IObjType CreateObjType(string name, string displayName, string description, bool isAbstract, IPackage pPackage)
    {
        ArgumentGuard.RequireValidString("name", name, true);
        ArgumentGuard.RequireValidString("displayName", displayName, true);
        ArgumentGuard.RequireValidString("description", description, false);
        ArgumentGuard.RequireNotNull("pPackage", pPackage);
        ArgumentGuard.RequireMaxLength("name", name, DefaultValues.MaxNameLength);
        ArgumentGuard.RequireMaxLength("displayName", displayName, DefaultValues.MaxDisplayNameLength);
        ArgumentGuard.RequireMaxLength("description", description, DefaultValues.MaxDescriptionLength);
        // This guarantees pPackage is a Package owned by this repository, which the casts below
        // rely on.
        this.EnsurePackageBelongs(pPackage);
        ArgumentGuard.RequireInteger("name", name);
        ArgumentGuard.RequireInteger("displayName", displayName);
        ArgumentGuard.RequireInteger("description", description);
        ArgumentGuard.RequireValidIdentifier("name", name);
        // Also rejects a frozen model, and rejects the "Core" package outside initialization.
        this.EnsurePackageMutable(pPackage);

        IObjType tmp;

        // Names are unique across every package, not just within pPackage.
        if (this.TryGetObjTypeByName(name, out tmp))
        {
            ModelErrors.ThrowObjTypeExists(null, name);
        }

        var newId = Guid.NewGuid().ToString();
        var newType = new ObjectType(this, (Package)pPackage, newId, name, displayName, description, isAbstract, false);

        // Every object type created through this method becomes a direct subtype of the root type.
        // The link is recorded on both sides so that walking up or down the hierarchy gives the
        // same result.
        newType.Supertypes.Add(this.CoreObjectType);
        this.CoreObjectType.Subtypes.Add(newType);
        ((Package)pPackage).ObjTypes.Add(newType);
        this.ObjTypesById[newId] = newType;
        this.ObjTypesByName[name] = newType;
        // A new object type can change which business object implementations apply, so the cached
        // catalog is dropped and rebuilt on the next ImplementationReport access.
        this.InvalidateImplementationReport();

        return newType;
    }

    /// <summary>
    /// Gets an object type definition by its unique identifier.
    /// </summary>
    /// <param name="id">The unique identifier.</param>
    /// <returns>The determined object type definition.</returns>
    public IObjType GetObjTypeById(string id)
    {
        ArgumentGuard.RequireValidString("id", id, true);

        IObjType result;

        if (!this.TryGetObjTypeById(id, out result))
        {
            ModelErrors.ThrowUnknownObjTypeId(null, id);
        }

        return result;
    }

    /// <summary>
    /// Gets an object type definition by its unique identifier.
    /// </summary>
    /// <param name="id">The unique identifier.</param>
    /// <param name="pResult">The determined object type definition.</param>
    /// <returns>A value indicating whether successful.</returns>
    public bool TryGetObjTypeById(string id, out IObjType pResult)
    {
        ArgumentGuard.RequireValidString("id", id, true);

        pResult = null;

        ObjectType result;

        if (this.ObjTypesById.TryGetValue(id, out result))
        {
            pResult = result;
        }

        return pResult != null;
    }

    /// <summary>
    /// Gets an object type definition by its unique name.
    /// </summary>
    /// <param name="name">The unique name.</param>
    /// <returns>The determined object type definition.</returns>
    public IObjType GetObjTypeByName(string name)
    {
        ArgumentGuard.RequireValidString("name", name, true);

        IObjType result;

        if (!this.TryGetObjTypeByName(name, out result))
        {
            ModelErrors.ThrowUnknownObjTypeName(null, name);
        }

        return result;
    }

    /// <summary>
    /// Gets an object type definition by its unique name.
    /// </summary>
    /// <param name="name">The unique name.</param>
    /// <param name="pResult">The determined object type definition.</param>
    /// <returns>A value indicating whether successful.</returns>
    public bool TryGetObjTypeByName(string name, out IObjType pResult)
    {
        ArgumentGuard.RequireValidString("name", name, true);

        pResult = null;

        ObjectType result;

        if (this.ObjTypesByName.TryGetValue(name, out result))
        {
            pResult = result;
        }

        return pResult != null;
    }

    /// <summary>
    /// Gets all object type definitions in the model.
    /// </summary>
    /// <returns>All object type definitions in the model.</returns>
    public IObjType[] GetObjTypes()
    {
        return this.ObjTypesById.Values.ToArray<IObjType>();
    }

    /// <summary>
    /// Gets the root object type.
    /// </summary>
    public IObjType RootObjType
    {
        get { return this.GetRootObjType(); }
    }

    /// <summary>
    /// Gets the root object type.
    /// </summary>
    /// <returns>The root object type.</returns>
    public IObjType GetRootObjType()
    {
        // Resolves the root by its fixed name every time instead of returning CoreObjectType. This
        // relies on "Core.Object" staying registered in ObjTypesByName.
        return this.GetObjTypeByName("Core.Object");
    }
    #endregion
    #region Relationship type management methods

    /// <summary>
    /// Create a new relationship type definition.
    /// </summary>
    /// <param name="name">
    /// The name of the new relationship type definition. It must be unique within all existing relationship type
    /// definitions. The name can include [a-z],[A-Z],[0-9] and [_]; it must not start with a number.
    /// </param>
    /// <param name="displayName">
    /// The display name of the relationship type definition.
    /// </param>
    /// <param name="description">The description of the relationship type definition.</param>
    /// <param name="descriptionFrom">A description of the relationship type as seen from its source object instances;
    /// for example "Sibling of".</param>
    /// <param name="descriptionTo">A description of the relationship type as seen from its target object instances;
    /// for example "Parent of".</param>
    /// <param name="cardFrom">The cardinality of object instances with respect to the relationship type at the
    /// source side.</param>
    /// <param name="cardTo">The cardinality of object instances with respect to the relationship type at the target
    /// side.</param>
    /// <param name="isOrderedFrom">A value indicating whether the relationship instances are ordered at the source
    /// side.</param>
    /// <param name="isOrderedTo">A value indicating whether the relationship instances are ordered at the target
    /// side.</param>
    /// <param name="pPackage">The package in which the relationship type shall be created.</param>
    /// <returns>The created relationship type definition.</returns>
    public IRelType CreateRelType(string name, string displayName, string description, string descriptionFrom, string descriptionTo, Cardinality cardFrom, Cardinality cardTo, bool isOrderedFrom, bool isOrderedTo, IPackage pPackage)
    {
        ArgumentGuard.RequireValidString("name", name, true);
        ArgumentGuard.RequireValidString("displayName", displayName, true);
        ArgumentGuard.RequireValidString("description", description, false);
        ArgumentGuard.RequireValidString("descriptionFrom", descriptionFrom, false);
        ArgumentGuard.RequireValidString("descriptionTo", descriptionTo, false);
        ArgumentGuard.RequireNotNull("pPackage", pPackage);
        ArgumentGuard.RequireMaxLength("name", name, DefaultValues.MaxNameLength);
        ArgumentGuard.RequireMaxLength("displayName", displayName, DefaultValues.MaxDisplayNameLength);
        ArgumentGuard.RequireMaxLength("description", description, DefaultValues.MaxDescriptionLength);
        ArgumentGuard.RequireMaxLength("descriptionFrom", descriptionFrom, DefaultValues.MaxDescriptionLength);
        ArgumentGuard.RequireMaxLength("descriptionTo", descriptionTo, DefaultValues.MaxDescriptionLength);
        // This guarantees pPackage is a Package owned by this repository, which makes the cast
        // below valid.
        this.EnsurePackageBelongs(pPackage);
        ArgumentGuard.RequireInteger("name", name);
        ArgumentGuard.RequireInteger("displayName", displayName);
        ArgumentGuard.RequireInteger("description", description);
        ArgumentGuard.RequireInteger("descriptionFrom", descriptionFrom);
        ArgumentGuard.RequireInteger("descriptionTo", descriptionTo);
        ArgumentGuard.RequireValidIdentifier("name", name);
        // Rejects a frozen model, and rejects the "Core" package outside initialization.
        this.EnsurePackageMutable(pPackage);

        IRelType tmp;

        if (this.TryGetRelTypeByName(name, out tmp))
        {
            ModelErrors.ThrowRelTypeExists(null, name);
        }

        var newId = Guid.NewGuid().ToString();
        // Unlike object types, relationship types are not linked into any hierarchy, and creating
        // one does not clear the implementation catalog.
        var newType = new RelationshipType(this, (Package)pPackage, newId, name, displayName, description, descriptionFrom, descriptionTo, cardFrom, cardTo, isOrderedFrom, isOrderedTo);

        ((Package)pPackage).RelTypes.Add(newType);
        // Kept in step with the package list and the name index, just as for attribute and object
        // types.
        this.RelTypesById[newId] = newType;
        this.RelTypesByName[name] = newType;

        return newType;
    }

    /// <summary>
    /// Gets a relationship type definition by its unique identifier.
    /// </summary>
    /// <param name="id">The unique identifier.</param>
    /// <returns>The determined relationship type definition.</returns>
    public IRelType GetRelTypeById(string id)
    {
        ArgumentGuard.RequireValidString("id", id, true);

        IRelType result;

        if (!this.TryGetRelTypeById(id, out result))
        {
            ModelErrors.ThrowUnknownRelTypeId(null, id);
        }

        return result;
    }

    /// <summary>
    /// Gets a relationship type definition by its unique identifier.
    /// </summary>
    /// <param name="id">The unique identifier.</param>
    /// <param name="pResult">The determined relationship type definition.</param>
    /// <returns>A value indicating whether successful.</returns>
    public bool TryGetRelTypeById(string id, out IRelType pResult)
    {
        ArgumentGuard.RequireValidString("id", id, true);

        pResult = null;

        RelationshipType result;

        if (this.RelTypesById.TryGetValue(id, out result))
        {
            pResult = result;
        }

        return pResult != null;
    }

    /// <summary>
    /// Gets a relationship type definition by its unique name.
    /// </summary>
    /// <param name="name">The unique name.</param>
    /// <returns>The determined relationship type definition.</returns>
    public IRelType GetRelTypeByName(string name)
    {
        ArgumentGuard.RequireValidString("name", name, true);

        IRelType result;

        if (!this.TryGetRelTypeByName(name, out result))
        {
            ModelErrors.ThrowUnknownRelTypeName(null, name);
        }

        return result;
    }

    /// <summary>
    /// Gets a relationship type definition by its unique name.
    /// </summary>
    /// <param name="name">The unique name.</param>
    /// <param name="pResult">The determined relationship type definition.</param>
    /// <returns>A value indicating whether successful.</returns>
    public bool TryGetRelTypeByName(string name, out IRelType pResult)
    {
        ArgumentGuard.RequireValidString("name", name, true);

        pResult = null;

        RelationshipType result;

        if (this.RelTypesByName.TryGetValue(name, out result))
        {
            pResult = result;
        }

        return pResult != null;
    }

    /// <summary>
    /// Gets all relationship types in the model.
    /// </summary>
    /// <returns>All relationship types in the model.</returns>
    public IRelType[] GetRelTypes()
    {
        return this.RelTypesById.Values.ToArray<IRelType>();
    }
    #endregion
    #region Attribute definition management methods

    /// <summary>
    /// Gets an attribute definition of any object type by its identifier.
    /// </summary>
    /// <param name="id">The unique identifier.</param>
    /// <returns>The determined attribute definition.</returns>
    public IAttrDef GetObjAttrDefById(string id)
    {
        // The id is not pre-validated here. An id that matches nothing makes ModelErrors throw
        // with that id.
        IAttrDef result = null;

        if (!this.TryGetObjAttrDefById(id, out result))
        {
            ModelErrors.ThrowUnknownObjAttrDef(null, id);
        }

        return result;
    }

    /// <summary>
    /// Determines an attribute definition of any object type by its identifier.
    /// </summary>
    /// <param name="id">The unique identifier.</param>
    /// <param name="pResult">The determined attribute definition.</param>
    /// <returns>A value indicating whether successful.</returns>
    public bool TryGetObjAttrDefById(string id, out IAttrDef pResult)
    {
        pResult = null;

        // There is no index for attribute definitions, so this scans every object type's own
        // definitions (GetAttrDefs(false)) and returns the first id match. Cost grows with the
        // total number of types and definitions.
        foreach (var type in this.GetObjTypes())
        {
            foreach (var def in type.GetAttrDefs(false))
            {
                if (def.Id == id)
                {
                    pResult = def;

                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Gets an attribute definition of any relationship type by its identifier.
    /// </summary>
    /// <param name="id">The unique identifier.</param>
    /// <returns>The determined attribute definition.</returns>
    public IRelAttrDef GetRelAttrDefById(string id)
    {
        IRelAttrDef result = null;

        if (!this.TryGetRelAttrDefById(id, out result))
        {
            ModelErrors.ThrowUnknownRelAttrDef(null, id);
        }

        return result;
    }

    /// <summary>
    /// Determines an attribute definition of any relationship type by its identifier.
    /// </summary>
    /// <param name="id">The unique identifier.</param>
    /// <param name="pResult">The determined attribute definition.</param>
    /// <returns>A value indicating whether successful.</returns>
    public bool TryGetRelAttrDefById(string id, out IRelAttrDef pResult)
    {
        pResult = null;

        // Same linear scan as for object attribute definitions, this time over the definitions of
        // every relationship type.
        foreach (var type in this.GetRelTypes())
        {
            foreach (var def in type.GetAttrDefs())
            {
                if (def.Id == id)
                {
                    pResult = def;

                    return true;
                }
            }
        }

        return false;
    }
    #endregion
    #region Object management methods

    /// <summary>
    /// Gets an object by its unique identifier.
    /// </summary>
    /// <param name="id">The unique identifier.</param>
    /// <returns>The determined object.</returns>
    public IObject GetObject(string id)
    {
        ArgumentGuard.RequireValidString("id", id, true);

        IObject result;

        if (!this.TryGetObject(id, out result))
        {
            ModelErrors.ThrowUnknownObjectId(null, id);
        }

        return result;
    }

    /// <summary>
    /// Gets an object by its unique identifier.
    /// </summary>
    /// <param name="id">The unique identifier.</param>
    /// <param name="pResult">The determined object.</param>
    /// <returns>A value indicating whether successful.</returns>
    public bool TryGetObject(string id, out IObject pResult)
    {
        ArgumentGuard.RequireValidString("id", id, true);

        pResult = null;

        StoredObject result;

        if (this.ObjectsById.TryGetValue(id, out result))
        {
            pResult = result;
        }

        return pResult != null;
    }

    /// <summary>
    /// Gets an object by its unique identifier.
    /// </summary>
    /// <typeparam name="T">
    /// The static type of the expected result. Must implement <see cref="IObject"/>.
    /// </typeparam>
    /// <param name="id">The unique identifier.</param>
    /// <returns>The determined object cast to type <typeparamref name="T"/>.</returns>
    public T Get<T>(string id) where T : class, IObject
    {
        ArgumentGuard.RequireValidString("id", id, true);

        // GetObject throws for an unknown id before Cast is attempted.
        return this.GetObject(id).Cast<T>();
    }

    /// <summary>
    /// Gets an object by its unique identifier.
    /// </summary>
    /// <typeparam name="T">
    /// The static type of the expected result. Must implement <see cref="IObject"/>.
    /// </typeparam>
    /// <param name="id">The unique identifier.</param>
    /// <param name="pResult">The determined object cast to type <typeparamref name="T"/>.</param>
    /// <returns>A value indicating whether successful.</returns>
    public bool TryGet<T>(string id, out T pResult) where T : class, IObject
    {
        ArgumentGuard.RequireValidString("id", id, true);

        pResult = default(T);

        IObject obj;

        if (this.TryGetObject(id, out obj))
        {
            // If the object exists but is not a T, TryCast leaves pResult null and the method
            // returns false. Success therefore means both found and of type T.
            obj.TryCast<T>(out pResult);
        }

        return pResult != null;
    }

    /// <summary>
    /// Gets an object by its unique key.
    /// </summary>
    /// <param name="key">The unique key.</param>
    /// <returns>The determined object.</returns>
    public IObject GetObjectByKey(string key)
    {
        ArgumentGuard.RequireValidString("key", key, true);

        IObject result = null;

        if (!this.TryGetObjectByKey(key, out result))
        {
            ModelErrors.ThrowUnknownObjectKey(null, key);
        }

        return result;
    }

    /// <summary>
    /// Gets an object by its unique key.
    /// </summary>
    /// <param name="key">The unique key.</param>
    /// <param name="pResult">The determined object.</param>
    /// <returns>A value indicating whether successful.</returns>
    public bool TryGetObjectByKey(string key, out IObject pResult)
    {
        ArgumentGuard.RequireValidString("key", key, true);

        pResult = null;

        // The out value is the dictionary's default (null) when the key is missing, so the null
        // check below decides success.
        this.ObjectsByKey.TryGetValue(key, out pResult);

        return pResult != null;
    }

    /// <summary>
    /// Gets an object by its unique key.
    /// </summary>
    /// <typeparam name="T">
    /// The static type of the expected result. Must implement <see cref="IObject"/>.
    /// </typeparam>
    /// <param name="key">The unique key.</param>
    /// <returns>The determined object cast to type <typeparamref name="T"/>.</returns>
    public T GetByKey<T>(string key) where T : class, IObject
    {
        ArgumentGuard.RequireValidString("key", key, true);

        return this.GetObjectByKey(key).Cast<T>();
    }

    /// <summary>
    /// Gets an object by its unique key.
    /// </summary>
    /// <typeparam name="T">
    /// The static type of the expected result. Must implement <see cref="IObject"/>.
    /// </typeparam>
    /// <param name="key">The unique key.</param>
    /// <param name="pResult">The determined object cast to type <typeparamref name="T"/>.</param>
    /// <returns>A value indicating whether successful.</returns>
    public bool TryGetByKey<T>(string key, out T pResult) where T : class, IObject
    {
        ArgumentGuard.RequireValidString("key", key, true);

        pResult = default(T);

        IObject obj;

        if (this.TryGetObjectByKey(key, out obj))
        {
            // A key that exists but refers to an object that is not a T yields false, not an
            // exception.
            obj.TryCast<T>(out pResult);
        }

        return pResult != null;
    }

    /// <summary>
    /// Gets a relationship by its unique identifier.
    /// </summary>
    /// <param name="id">The unique identifier.</param>
    /// <returns>The determined relationship.</returns>
    public IRelationship GetRelationship(string id)
    {
        ArgumentGuard.RequireValidString("id", id, true);

        IRelationship result;

        if (!this.TryGetRelationship(id, out result))
        {
            ModelErrors.ThrowUnknownRelationship(null, id);
        }

        return result;
    }

    /// <summary>
    /// Gets a relationship by its unique identifier.
    /// </summary>
    /// <param name="id">The unique identifier.</param>
    /// <param name="pResult">The determined relationship.</param>
    /// <returns>A value indicating whether successful.</returns>
    public bool TryGetRelationship(string id, out IRelationship pResult)
    {
        ArgumentGuard.RequireValidString("id", id, true);

        pResult = null;

        Relationship result;

        if (this.RelationshipsById.TryGetValue(id, out result))
        {
            pResult = result;
        }

        return pResult != null;
    }
    #endregion
    #region Folder and root folder management methods

    /// <summary>
    /// Gets the root folder of the model.
    /// </summary>
    public IFolder RootFolder
    {
        get { return this.GetRootFolder(); }
    }

    /// <summary>
    /// Gets the root folder of the model.
    /// </summary>
    /// <returns>The root folder.</returns>
    public IFolder GetRootFolder()
    {
        // RootFolderNode is set once in InitializeCoreModel.
        return this.RootFolderNode;
    }

    /// <summary>
    /// Gets a folder by its unique identifier.
    /// </summary>
    /// <param name="id">The unique identifier.</param>
    /// <returns>The determined folder.</returns>
    public IFolder GetFolder(string id)
    {
        ArgumentGuard.RequireValidString("id", id, true);

        // The id "a.0" never reaches FoldersById. It always yields VirtualRootFolder, which is an
        // AnnotationFolder and not a Folder, so it cannot be stored in that dictionary.
        if (id == "a.0")
        {
            return this.VirtualRootFolder;
        }

        Folder result;

        if (!this.FoldersById.TryGetValue(id, out result))
        {
            ModelErrors.ThrowUnknownFolderId(null, id);
        }

        return result;
    }

    /// <summary>
    /// Gets a folder by its unique identifier.
    /// </summary>
    /// <param name="id">The unique identifier.</param>
    /// <param name="pResult">The determined folder.</param>
    /// <returns>A value indicating whether successful.</returns>
    public bool TryGetFolder(string id, out IFolder pResult)
    {
        ArgumentGuard.RequireValidString("id", id, true);

        // Same special id as in GetFolder, so that GetFolder and TryGetFolder agree on the
        // annotation root.
        if (id == "a.0")
        {
            pResult = this.VirtualRootFolder;
        }
        else
        {
            Folder result;

            // The return value of TryGetValue is ignored. A missing id leaves result null, which
            // makes the method return false.
            this.FoldersById.TryGetValue(id, out result);
            pResult = result;
        }

        return pResult != null;
    }

    /// <summary>
    /// Gets a folder by its unique key.
    /// </summary>
    /// <param name="key">The unique key.</param>
    /// <returns>The determined folder.</returns>
    public IFolder GetFolderByKey(string key)
    {
        ArgumentGuard.RequireValidString("key", key, true);

        IFolder result = null;

        if (!this.TryGetFolderByKey(key, out result))
        {
            ModelErrors.ThrowUnknownFolderKey(null, key);
        }

        return result;
    }

    /// <summary>
    /// Gets a folder by its unique key.
    /// </summary>
    /// <param name="key">The unique key.</param>
    /// <param name="pResult">The determined folder.</param>
    /// <returns>A value indicating whether successful.</returns>
    public bool TryGetFolderByKey(string key, out IFolder pResult)
    {
        ArgumentGuard.RequireValidString("key", key, true);

        pResult = null;

        // The result is null when the key is absent, and the return value reflects that.
        this.FoldersByKey.TryGetValue(key, out pResult);

        return pResult != null;
    }
    #endregion
    #region Number range management methods

    /// <summary>
    /// Create a new number range.
    /// </summary>
    /// <param name="name">
    /// The name of the new number range. It must be unique within all existing number ranges.
    /// The name can include [a-z],[A-Z],[0-9] and [_]; it must not start with a number.
    /// </param>
    /// <param name="displayName">
    /// The display name of the number range.
    /// </param>
    /// <param name="description">The description of the number range.</param>
    /// <param name="minValue">
    /// The start value of the number range.
    /// </param>
    /// <param name="maxValue">
    /// The end value of the number range.
    /// </param>
    /// <returns>The created number range.</returns>
    public INumberRange CreateNumberRange(string name, string displayName, string description, long minValue, long maxValue)
    {
        ArgumentGuard.RequireValidString("name", name, true);
        ArgumentGuard.RequireValidString("displayName", displayName, true);
        ArgumentGuard.RequireValidString("description", description, false);
        ArgumentGuard.RequireMaxLength("name", name, DefaultValues.MaxNameLength);
        ArgumentGuard.RequireMaxLength("displayName", displayName, DefaultValues.MaxDisplayNameLength);
        ArgumentGuard.RequireMaxLength("description", description, DefaultValues.MaxDescriptionLength);
        ArgumentGuard.RequireInteger("name", name);
        ArgumentGuard.RequireInteger("displayName", displayName);
        ArgumentGuard.RequireInteger("description", description);
        ArgumentGuard.RequireValidIdentifier("name", name);

        INumberRange tmp;

        // Number ranges are not tied to a package and are checked only for name uniqueness. They
        // are kept in a list, so this check is a linear scan.
        if (this.TryGetNumberRangeByName(name, out tmp))
        {
            ModelErrors.ThrowNumberRangeExists(null, name);
        }

        var newId = Guid.NewGuid().ToString();
        // minValue and maxValue are passed through as given.
        var newObj = new NumberRange(this, newId, name, displayName, description, minValue, maxValue);

        this.NumberRanges.Add(newObj);

        return newObj;
    }

    /// <summary>
    /// Determines a number range by its unique identifier.
    /// </summary>
    /// <param name="id">The unique identifier.</param>
    /// <returns>The determined number range.</returns>
    public INumberRange GetNumberRangeById(string id)
    {
        // Does not validate id itself. TryGetNumberRangeById does that before any lookup.
        INumberRange result;

        if (!this.TryGetNumberRangeById(id, out result))
        {
            ModelErrors.ThrowUnknownNumberRangeId(null, id);
        }

        return result;
    }

    /// <summary>
    /// Determines a number range by its unique identifier.
    /// </summary>
    /// <param name="id">The unique identifier.</param>
    /// <param name="pResult">The determined number range.</param>
    /// <returns>A value indicating whether successful.</returns>
    public bool TryGetNumberRangeById(string id, out INumberRange pResult)
    {
        ArgumentGuard.RequireValidString("id", id, true);

        pResult = null;

        // Linear search over the list; returns the first range whose Id matches.
        var result = this.NumberRanges.FirstOrDefault(ng => ng.Id == id);

        if (result != null)
        {
            pResult = result;
        }

        return pResult != null;
    }

    /// <summary>
    /// Gets a number range by its unique name.
    /// </summary>
    /// <param name="name">The unique name.</param>
    /// <returns>The determined number range.</returns>
    public INumberRange GetNumberRangeByName(string name)
    {
        // The name is validated inside TryGetNumberRangeByName.
        INumberRange result;

        if (!this.TryGetNumberRangeByName(name, out result))
        {
            ModelErrors.ThrowUnknownNumberRangeName(null, name);
        }

        return result;
    }

    /// <summary>
    /// Gets a number range by its unique name.
    /// </summary>
    /// <param name="name">The unique name.</param>
    /// <param name="pResult">The determined number range.</param>
    /// <returns>A value indicating whether successful.</returns>
    public bool TryGetNumberRangeByName(string name, out INumberRange pResult)
    {
        ArgumentGuard.RequireValidString("name", name, true);

        pResult = null;

        var result = this.NumberRanges.FirstOrDefault(ng => ng.Name == name);

        if (result != null)
        {
            pResult = result;
        }

        return pResult != null;
    }

    /// <summary>
    /// Gets all number ranges in the model.
    /// </summary>
    /// <returns>All number ranges in the model.</returns>
    public INumberRange[] GetNumberRanges()
    {
        return this.NumberRanges.ToArray<INumberRange>();
    }

    /// <summary>
    /// Gets information on methods and events implemented for business objects of the repository. 
    /// </summary>
    /// <param name="dcBOMethods">
    /// A dictionary containing for each business object type a list of names of implemented methods and
    /// their help texts.
    /// </param>
    /// <param name="dcBOEvents">
    /// A dictionary containing for each business object type a dictionary that maps event names to a list
    /// of names of item types for which implementations are available.
    /// </param>
    public void GetImplementationReport(out IDictionary<string, IDictionary<string, string>> dcBOMethods, out IDictionary<string, IDictionary<string, IList<string>>> dcBOEvents)
    {
        // Both reports come from the same cached catalog, unless an object type is created between
        // the two calls.
        dcBOMethods = this.ImplRegistry.GetImplTypeMappings();
        dcBOEvents = this.ImplRegistry.GetImplTypeListMappings();
    }
    #endregion
    #region Package methods

    internal void EnsurePackageMutable(IPackage package)
    {
        this.EnsureNotFrozen();

        // Only the package named "Core" is protected. The Initializing flag lets
        // InitializeCoreModel add the built-in annotation, file-extension and file types to it,
        // which would otherwise be rejected here.
        if (package.Name == "Core" && !this.Initializing)
        {
            ModelErrors.ThrowCorePackageImmutable(null, "Core");
        }
    }

    #endregion
    #region Object checking methods

    /// <summary>
    /// Verifies that the specified package under inspection was instantiated by this implementation of the API;
    /// otherwise, an exception is thrown.
    /// </summary>
    public void EnsurePackageBelongs(IPackage pPackage)
    {
        var transformed = pPackage as Package;

        // This is a reference comparison against this repository. A Package from another
        // CInProcRepository instance is rejected just like a non-Package implementation.
        if (transformed == null || (object)this != transformed.Repository)
        {
            ModelErrors.ThrowForeignImplementation(null);
        }
    }

    /// <summary>
    /// Verifies that the specified attribute type definition under inspection was instantiated by this
    /// implementation of the API; otherwise, an exception is thrown.
    /// </summary>
    public void EnsureAttrTypeBelongs(IAttrType pAttrType)
    {
        var transformed = pAttrType as AttrType;

        if (transformed == null || (object)this != transformed.OwnerRepository)
        {
            ModelErrors.ThrowForeignImplementation(null);
        }
    }

    /// <summary>
    /// Verifies that the specified object type definition under inspection was instantiated by this implementation
    /// of the API; otherwise, an exception is thrown.
    /// </summary>
    public void EnsureObjTypeBelongs(IObjType pObjType)
    {
        var transformed = pObjType as ObjectType;

        if (transformed == null || (object)this != transformed.Repository)
        {
            ModelErrors.ThrowForeignImplementation(null);
        }
    }

    /// <summary>
    /// Verifies that the specified relationship type definition under inspection was instantiated by this
    /// implementation of the API; otherwise, an exception is thrown.
    /// </summary>
    public void EnsureRelTypeBelongs(IRelType pRelType)
    {
        var transformed = pRelType as RelationshipType;

        if (transformed == null || (object)this != transformed.OwningRepository)
        {
            ModelErrors.ThrowForeignImplementation(null);
        }
    }

    /// <summary>
    /// Verifies that the specified attribute definition under inspection was instantiated by this implementation
    /// of the API; otherwise, an exception is thrown.
    /// </summary>
    public void EnsureAttrDefBelongs(IAttrDef pAttrDef)
    {
        var transformed = pAttrDef as AttributeDefinition;

        // Ownership is derived through the owning object type's repository, because the definition
        // holds no direct repository reference in this check.
        if (transformed == null || (object)this != transformed.OwnerObjType.Repository)
        {
            ModelErrors.ThrowForeignImplementation(null);
        }
    }

    /// <summary>
    /// Verifies that the specified relationship attribute definition under inspection was instantiated by this
    /// implementation of the API; otherwise, an exception is thrown.
    /// </summary>
    public void EnsureRelAttrDefBelongs(IRelAttrDef pRelAttrDef)
    {
        var transformed = pRelAttrDef as RelAttrDef;

        // Ownership is taken from the relationship type that the definition belongs to.
        if (transformed == null || (object)this != transformed.RelTypeRef.OwningRepository)
        {
            ModelErrors.ThrowForeignImplementation(null);
        }
    }

    /// <summary>
    /// Verifies that the specified folder under inspection was instantiated by this implementation of the API;
    /// otherwise, an exception is thrown.
    /// </summary>
    public void EnsureFolderBelongs(IFolder pFolder)
    {
        // Checked through the IRepositoryFolder interface rather than a concrete class, so both
        // Folder and the annotation root folder can pass.
        var transformed = pFolder as IRepositoryFolder;

        if (transformed == null || (object)this != transformed.Repository)
        {
            ModelErrors.ThrowForeignImplementation(null);
        }
    }

    /// <summary>
    /// Verifies that the specified object under inspection was instantiated by this implementation of the API;
    /// otherwise, an exception is thrown.
    /// </summary>
    public void EnsureObjectBelongs(IObject pObject)
    {
        // Checked through IObjectImpl rather than StoredObject, so other object implementations
        // that belong to this repository also pass.
        var transformed = pObject as IObjectImpl;

        if (transformed == null || (object)this != transformed.Repository)
        {
            ModelErrors.ThrowForeignImplementation(null);
        }
    }

    /// <summary>
    /// Verifies that the specified relationship under inspection was instantiated by this implementation of the API;
    /// otherwise, an exception is thrown.
    /// </summary>
    public void EnsureRelationshipBelongs(IRelationship pRelationship)
    {
        var transformed = pRelationship as Relationship;

        // Ownership follows from the relationship's type, not from the relationship itself.
        if (transformed == null || (object)this != transformed.RelationType.OwningRepository)
        {
            ModelErrors.ThrowForeignImplementation(null);
        }
    }
    #endregion
    #region Annotation methods

    private T[] GetAnnotationTargets<T>(IObjType annotationType) where T : IAnnotationTarget
    {
        // Collects the targets of all annotation objects in every package. A null annotationType
        // matches every annotation. The public overloads always pass a non-null type, because they
        // check their argument or resolve it by name first.
        return
            (from pkg in this.GetPackages()
             from obj in pkg.GetAnnotationObjects()
             where annotationType == null || obj.IsOf(annotationType)
             select obj.Cast<IAnnotation>().AnnotationTarget).OfType<T>().Distinct().ToArray();
    }

    /// <summary>
    /// Gets all instances across the entire model that are of a specified annotation type
    /// (or subtype thereof).
    /// </summary>
    /// <param name="annotationType">
    /// Indicates the object type of which matching annotations must be instances.
    /// </param>
    /// <returns>
    /// All instances across the entire model that have the type of interest.
    /// </returns>
    /// <remarks>
    /// Example: An API client can use <see cref="IRepository.RootObjType"/>.<see cref="IObjType.Name"/> to search
    /// for all annotation targets. Name equals "Core.Object".
    /// </remarks>
    public IAnnotationTarget[] GetAnnotated(IObjType annotationType)
    {
        // The typed overload requires a non-null type, even though the shared helper treats null
        // as "match everything".
        ModelErrors.CheckNotNull("annotationType", annotationType);

        return this.GetAnnotationTargets<IAnnotationTarget>(annotationType);
    }

    /// <summary>
    /// Gets all instances across the entire model that are of a specified annotation type
    /// (or subtype thereof).
    /// </summary>
    /// <param name="annotationTypeName">
    /// Indicates the name of the annotation type of which matching annotations must be instances.
    /// Must be a non-empty string.
    /// </param>
    /// <returns>
    /// All instances across the entire model that have the type of interest.
    /// </returns>
    /// <remarks>
    /// Example: An API client can use <see cref="IRepository.RootObjType"/>.<see cref="IObjType.Name"/> to search
    /// for all annotation targets. Name equals "Core.Object".
    /// </remarks>
    public IAnnotationTarget[] GetAnnotated(string annotationTypeName)
    {
        // Rejects null or empty names before the lookup.
        ModelErrors.CheckString("annotationTypeName", annotationTypeName, true);

        // GetObjTypeByName throws for an unknown name, so an unknown type name fails here instead
        // of returning an empty array.
        var annotationObjType = this.GetObjTypeByName(annotationTypeName);

        return this.GetAnnotationTargets<IAnnotationTarget>(annotationObjType);
    }

    /// <summary>
    /// Gets all instances across the entire model that are of a specified annotation type
    /// (or subtype thereof).
    /// </summary>
    /// <typeparam name="T">
    /// The desired result type. The method result will contain only items that are assignable from
    /// type <typeparamref name="T"/>.
    /// </typeparam>
    /// <param name="annotationType">
    /// Indicates the object type of which matching annotations must be instances.
    /// </param>
    /// <returns>
    /// All instances across the entire model that are of a specified annotation type
    /// (or subtype thereof).
    /// </returns>
    /// <remarks>
    /// Example: An API client can use <see cref="IRepository.RootObjType"/>.<see cref="IObjType.Name"/> to search
    /// for all annotation targets.
    /// </remarks>
    public T[] GetAnnotated<T>(IObjType annotationType) where T : IAnnotationTarget
    {
        ModelErrors.CheckNotNull("annotationType", annotationType);

        return this.GetAnnotationTargets<T>(annotationType);
    }

    /// <summary>
    /// Gets all instances across the entire model that are of a specified annotation type
    /// (or subtype thereof).
    /// </summary>
    /// <typeparam name="T">
    /// The desired result type. The method result will contain only items that are assignable from
    /// type <typeparamref name="T"/>.
    /// </typeparam>
    /// <param name="annotationTypeName">
    /// Indicates the name of the annotation type of which matching annotations must be instances.
    /// Must be a non-empty string.
    /// </param>
    /// <returns>
    /// All instances across the entire model that are of a specified annotation type
    /// (or subtype thereof).
    /// </returns>
    /// <remarks>
    /// Example: An API client can use <see cref="IRepository.RootObjType"/>.<see cref="IObjType.Name"/> to search
    /// for all annotation targets. Name equals "Core.Object".
    /// </remarks>
    public T[] GetAnnotated<T>(string annotationTypeName) where T : IAnnotationTarget
    {
        ModelErrors.CheckString("annotationTypeName", annotationTypeName, true);

        // An unknown type name throws here rather than yielding no results.
        var annotationObjType = this.GetObjTypeByName(annotationTypeName);

        return this.GetAnnotationTargets<T>(annotationObjType);
    }
    #endregion
}
