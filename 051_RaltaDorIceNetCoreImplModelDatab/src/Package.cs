/*
 * Keeps a package's name, display name, description and version, writes each edit to the
 * repository's database, and manages the package's dependency links and the types and annotations
 * stored under it. Every property setter goes through Update, which validates and persists the
 * values before the fields change. Dependencies and dependents are read from the repository once
 * and then kept in step in memory, on both packages, by AddDependency and RemoveDependency.
 * Destroy refuses while other packages still reference this one, then removes owned content in a
 * fixed order before deleting the package itself. Database failures are turned into model errors
 * by error code.
 */
using RaltaDor.IceNet.CoreImpl.Utils;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;



namespace RaltaDor.IceNet.CoreImpl.Model.Database;



/// <summary>
/// All database access and type lookups go through the repository given to the constructor, so
/// Invalidate, which clears it, ends any further use of the instance.
/// </summary>
[DebuggerDisplay("Name:[{Name}], Id:[{Id}]")]
public class Package: aqdjti, IPackage, IAnnotationTarget
{

   #region Fields
   //
   // Field
   private string id;
   private string name;
   private string displayName;
   private string description;
   private string version;
   private bool isValid;
   /// <summary>
   /// Cache of required packages; it is complete only once dependenciesLoaded is true, until then
   /// it holds just the entries added in this session.
   /// </summary>
   private List<IPackage> dependencies = new List<IPackage>();
   private bool dependenciesLoaded;
   /// <summary>
   /// Cache of packages that depend on this one, filled by GetDependentPackages and by
   /// AddDependency on those packages; dependentsLoaded plays the same role as for dependencies.
   /// </summary>
   private List<IPackage> dependents = new List<IPackage>();
   private bool dependentsLoaded;
   public aqdjtv repository;
   #endregion



   #region Constructors
   //
   // Constructors
   public Package(aqdjtv pRepository, string id, string name, string displayName, string descr, string version)
   {
      this.id = id;
      this.name = name;
      this.displayName = displayName;
      this.description = descr;
      this.version = version;

      // The constructor does not validate its arguments; only Update does.
      this.isValid = true;

      this.repository = pRepository;
   }

   #endregion



   #region Properties
   //
   // Properties
	// IPackage
   public string Id {
      get {
         return this.id;
      }
   }

   public string Name {
      get {
         return this.name;
      }
      // Each setter passes the current values of the other three fields, so a single change still
      // gets full validation and a database write.
      set {
         this.Update(value, this.displayName, this.description, this.version);
      }
   }

   public string DisplayName {
      get {
         return this.displayName;
      }
      set {
         this.Update(this.name, value, this.description, this.version);
      }
   }

   public string Description {
      get {
         return this.description;
      }
      set {
         this.Update(this.name, this.displayName, value, this.version);
      }
   }

   public string Version {
      get {
         return this.version;
      }
      set {
         this.Update(this.name, this.displayName, this.description, value);
      }
   }

	public bool IsValid {
      get {
         return this.isValid;
      }
   }
   #endregion



   #region Public Methods
   //
   // Methods
	public void Invalidate()
	{
	   // Also drops the repository reference, so nothing here can reach the database afterwards.
	   this.isValid = false;
	   this.repository = null;
	}

   // IPackage
	public void Update(string name, string displayName, string description, string version)
	{
		// Checks run before anything else, so a bad value never reaches the database: content,
		// maximum length (version is capped at 64), trimming, and the identifier rule for the name
		// only.
		Guard.CheckString("name", name, true);
		Guard.CheckString("displayName", displayName, true);
		Guard.CheckString("description", description, false);
		Guard.CheckString("version", version, true);
		Guard.CheckMaxLength("name", name, ModelUtils.MaxNameLength);
		Guard.CheckMaxLength("displayName", displayName, ModelUtils.MaxNameLength);
		Guard.CheckMaxLength("description", description, ModelUtils.MaxDescriptionLength);
		Guard.CheckMaxLength("version", version, 64);
		Guard.CheckTrimmed("name", name);
		Guard.CheckTrimmed("displayName", displayName);
		Guard.CheckTrimmed("description", description);
		Guard.CheckTrimmed("version", version);
		Guard.CheckIdentifier("name", name);
		Guard.CheckValid(this);

		// The package named Core cannot be renamed, although its display name, description and
		// version may still change.
		if (this.name == "Core" && name != "Core")
		{
			ExceptionHelper.ThrowModelError2203(null, this.name);
		}
		try
		{
			((IDatabaseRepository)this.repository).Database.PackageUpdate(this.id, name, displayName, description, version);
			if (name != this.name)
			{
				// Runs before this.name is assigned, so the repository receives both the old and
				// the new name.
				this.repository.NotifyRenamePackage(this, this.name, name);
			}
			this.name = name;
			this.displayName = displayName;
			this.description = description;
			this.version = version;
		}
		catch (IceNetRuntimeException)
		{
			// Model errors already raised above pass through unchanged, so the broad handler below
			// does not wrap them a second time.
			throw;
		}
		catch (DatabaseImplException ex)
		{
			// Known database error codes become specific model errors; any other code is left to
			// Guard.ThrowDatabaseError.
			Guard.HandleErrorCode(ex, DatabaseImplErrorCode.PackageIdNotFound, delegate
				{
					ExceptionHelper.ThrowModelError2200(ex, ex.InternalErrorValues[0]);
				});
			Guard.HandleErrorCode(ex, DatabaseImplErrorCode.PackageAlreadyExists, delegate
				{
					ExceptionHelper.ThrowModelError2202(ex, name);
				});
			Guard.ThrowDatabaseError(ex);
		}
		catch (Exception innerException)
		{
			// Any other failure is wrapped as a runtime error with the original as its inner
			// exception.
			throw ExceptionHelper.CreateRuntimeError1000(innerException);
		}
	}

	public void Destroy()
	{
	   Guard.CheckValid(this);

	   // The Core package can never be destroyed.
	   if (this.name == "Core") {
	      ExceptionHelper.ThrowModelError2203(null, this.name);
	   }
	   try
	   {
	      // Every check up to the annotation loop only reads; nothing is deleted until all checks
	      // have passed.
	      IPackage[] dependentPackages = this.GetDependentPackages();
	      if (dependentPackages.Length != 0)
	      {
	         ExceptionHelper.ThrowModelError2204(null, this.Name, dependentPackages[0].Name);
	      }
	      // Refuses when an attribute type of this package is used by an object or relation type
	      // that belongs to another package; the message names the path that was found.
	      foreach (IAttrType attrType in this.GetAttrTypes())
	      {
	         IAttrDef[] attrDefs;
	         IRelAttrDef[] relAttrDefs;
	         attrType.GetWhereUsedList(out attrDefs, out relAttrDefs);
	         foreach (IAttrDef attrDef in attrDefs)
	         {
	            if (attrDef.ObjType.Package != this)
	            {
	               ExceptionHelper.ThrowModelError2209(null, attrDef.ObjType.Package.Name, this.Name, "ObjType " + attrDef.ObjType.Name + " -> AttrType " + attrType.Name);
	            }
	         }
	         foreach (IRelAttrDef relAttrDef in relAttrDefs)
	         {
	            if (relAttrDef.RelType.Package != this)
	            {
	               ExceptionHelper.ThrowModelError2209(null, relAttrDef.RelType.Package.Name, this.Name, "RelType " + relAttrDef.RelType.Name + " -> AttrType " + attrType.Name);
	            }
	         }
	      }
	      // Likewise refuses when another package holds a subtype of one of this package's object
	      // types, or a relation type linked to one of them in either direction.
	      foreach (IObjType objType in this.GetObjTypes())
	      {
	         foreach (IObjType subtype in objType.GetSubtypes())
	         {
	            if (subtype.Package != this)
	            {
	               ExceptionHelper.ThrowModelError2209(null, subtype.Package.Name, this.Name, "ObjType " + subtype.Name + " -> ObjType " + objType.Name);
	            }
	         }
	         RelDirection[] directions = new RelDirection[]{RelDirection.Forward, RelDirection.Reverse};
	         foreach (RelDirection direction in directions)
	         {
	            foreach (IRelType relType in objType.GetRelTypes(direction, false))
	            {
	               if (relType.Package != this)
	               {
	                  ExceptionHelper.ThrowModelError2209(null, relType.Package.Name, this.Name, "RelType " + relType.Name + " -> ObjType " + objType.Name);
	               }
	            }
	         }
	      }
	      foreach (IObject annotation in this.GetAnnotations())
	      {
	         annotation.Destroy();
	      }
	      foreach (IObject annotationObject in this.GetAnnotationObjects())
	      {
	         annotationObject.Destroy();
	      }
	      // Relation types are removed before object types, and attribute types only after both.
	      foreach (IRelType relType in this.GetRelTypes())
	      {
	         relType.Destroy();
	      }
	      IObjType[] objTypes;
	      // Re-reads the list each pass and destroys a leaf first: from the first type it follows
	      // the first subtype until none is left. For A with subtype B, and B with subtype C, the
	      // passes destroy C, then B, then A.
	      for (objTypes = this.GetObjTypes(); objTypes.Length != 0; objTypes = this.GetObjTypes())
	      {
	         IObjType leafType = objTypes[0];
	         IObjType[] subtypes = leafType.GetSubtypes();
	         while (subtypes.Length != 0)
	         {
	            leafType = subtypes[0];
	            subtypes = leafType.GetSubtypes();
	         }
	         leafType.Destroy();
	      }
	      foreach (IAttrType attrType in this.GetAttrTypes())
	      {
	         attrType.Destroy();
	      }
	      // GetDependencies returns a copy, so removing entries inside this loop does not disturb
	      // it.
	      foreach (IPackage package in this.GetDependencies())
	      {
	         this.RemoveDependency(package);
	      }
	      ((IDatabaseRepository)this.repository).Database.PackageDelete(this.id);
	      // The package row is deleted before the repository is notified.
	      this.repository.NotifyDeletePackage(this);
	   }
	   catch (IceNetRuntimeException)
	   {
	      throw;
	   }
	   catch (DatabaseImplException ex)
	   {
	      Guard.HandleErrorCode(ex, DatabaseImplErrorCode.PackageIdNotFound, delegate
	      {
	         ExceptionHelper.ThrowModelError2200(ex, ex.InternalErrorValues[0]);
	      });
		Guard.ThrowDatabaseError(ex);
	   }
	   catch
	   {
	      // Unlike Update, any other exception propagates unchanged instead of being wrapped.
	      throw;
	   }
	}

	public void AddDependency(IPackage pToPackage)
	{
		Guard.CheckNotNull("pToPackage", pToPackage);
		this.Repository.CheckMatchingRepository(pToPackage);

		Guard.CheckValid(this);

		// Rejects a self-link or any link that would close a cycle. If B already depends on A,
		// directly or through others, then A.AddDependency(B) is refused.
		if (this == pToPackage || pToPackage.IsDependentOn(this, true))
		{
			ExceptionHelper.ThrowModelError2207(null, this.name, pToPackage.Name);
		}

		// Only the entries cached so far are checked; a duplicate that has not been loaded yet
		// shows up as PackageDependencyAlreadyExists from the database below.
		if (this.dependencies.Contains(pToPackage))
		{
			ExceptionHelper.ThrowModelError2206(null, this.name, pToPackage.Name);
		}

		try
		{
			// Loads the cache first so the new entry is added to the full set read from the
			// database, not to a partial list.
			this.GetDependencies();
			this.DatabaseImpl.PackageAddDependency(this.Id, pToPackage.Id);
			// Both caches are updated only after the database call succeeds; the cast requires the
			// other package to be this class.
			this.dependencies.Add(pToPackage);
			((Package)pToPackage).dependents.Add(this);
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException ex)
		{
			Guard.HandleErrorCode(ex, DatabaseImplErrorCode.PackageIdNotFound, delegate
			{
				ExceptionHelper.ThrowModelError2200(ex, ex.InternalErrorValues[0]);
			});
			Guard.HandleErrorCode(ex, DatabaseImplErrorCode.PackageDependencyAlreadyExists, delegate
			{
				ExceptionHelper.ThrowModelError2206(ex, this.name, pToPackage.Name);
			});
			Guard.ThrowDatabaseError(ex);
		}
		catch (Exception innerException)
		{
			throw ExceptionHelper.CreateRuntimeError1000(innerException);
		}
	}

	public void RemoveDependency(IPackage pToPackage)
	{
		Guard.CheckNotNull("pToPackage", pToPackage);
		this.Repository.CheckMatchingRepository(pToPackage);

		Guard.CheckValid(this);

		// The dependency validator decides whether the link can go, for example whether types still
		// depend on it. That check runs before any change.
		this.Repository.Dependencies.VerifyDependencyRemoval(this, pToPackage);

		try
		{
			this.GetDependencies();
			this.DatabaseImpl.PackageRemoveDependency(this.Id, pToPackage.Id);
			// List.Remove does nothing if the entry is absent, so both caches stay consistent even
			// if one of them was partial.
			this.dependencies.Remove(pToPackage);
			((Package)pToPackage).dependents.Remove(this);
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException ex)
		{
			Guard.HandleErrorCode(ex, DatabaseImplErrorCode.PackageIdNotFound, delegate
			{
				ExceptionHelper.ThrowModelError2200(ex, ex.InternalErrorValues[0]);
			});
			Guard.HandleErrorCode(ex, DatabaseImplErrorCode.PackageDependencyNotFound, delegate
			{
				ExceptionHelper.ThrowModelError2205(ex, this.name, pToPackage.Name);
			});
			Guard.ThrowDatabaseError(ex);
		}
		catch (Exception innerException)
		{
			throw ExceptionHelper.CreateRuntimeError1000(innerException);
		}
	}

	public IPackage[] GetDependencies()
	{
		// Loaded once; the Contains check keeps entries already added by AddDependency from
		// appearing twice.
		if (!this.dependenciesLoaded)
		{
			IPackage[] loaded = this.repository.GetRequiredPackages(this.id);
			foreach (IPackage package in loaded)
			{
				if (!this.dependencies.Contains(package))
				{
					this.dependencies.Add(package);
				}
			}
			this.dependenciesLoaded = true;
		}
		// Returns a copy, so callers cannot change the cache.
		return this.dependencies.ToArray();
	}

	public bool IsDependentOn(IPackage pPackage, bool recursive)
	{
		Guard.CheckNotNull("pPackage", pPackage);
		this.Repository.CheckMatchingRepository(pPackage);

	   IPackage[] dependencies = this.GetDependencies();
	   bool dependent = dependencies.Contains(pPackage);
	   // Depth-first search through required packages. For A→B→C, A.IsDependentOn(C, true) finds
	   // no C among A's direct list [B], then asks B, which holds C, and returns true. It has no
	   // visited set and depends on AddDependency keeping the graph free of cycles.
	   if (!dependent && recursive) {
	      foreach (IPackage package in dependencies) {
	         if (package.IsDependentOn(pPackage, true)) {
	            dependent = true;
	            break;
	         }
	      }
	   }

	   return dependent;
	}

	public IPackage[] GetDependentPackages()
	{
		// Same lazy load and merge as GetDependencies, reading dependents from the repository.
		if (!this.dependentsLoaded)
		{
			IPackage[] loaded = this.repository.GetDependentPackages(this.id);
			foreach (IPackage package in loaded)
			{
				if (!this.dependents.Contains(package))
				{
					this.dependents.Add(package);
				}
			}
			this.dependentsLoaded = true;
		}
		return this.dependents.ToArray();
	}

	/// <summary>
	/// Not cached; each call queries the database and maps every record through the repository.
	/// </summary>
	public IAttrType[] GetAttrTypes()
	{
	   AttrTypeRecord[] records;
		((IDatabaseRepository)this.repository).Database.PackageGetAttrTypes(this.Id, out records);
		List<IAttrType> list = new List<IAttrType>(records.Length);
		foreach (AttrTypeRecord record in records) {
			list.Add(this.repository.GetAttrType(record));
		}
		return list.ToArray();
	}

	public IObjType[] GetObjTypes()
	{
		ObjTypeRecord[] records;
		((IDatabaseRepository)this.repository).Database.PackageGetObjTypes(this.Id, out records);
		List<IObjType> list = new List<IObjType>(records.Length);
		foreach (ObjTypeRecord objTypeRecord in records)
		{
			list.Add(this.repository.GetObjType(objTypeRecord));
		}
		return list.ToArray();
	}

	public IRelType[] GetRelTypes()
	{
		RelTypeRecord[] records;
		((IDatabaseRepository)this.repository).Database.PackageGetRelTypes(this.Id, out records);
		List<IRelType> list = new List<IRelType>(records.Length);
		foreach (RelTypeRecord relTypeRecord in records)
		{
			list.Add(this.repository.GetRelType(relTypeRecord));
		}
		return list.ToArray();
	}

	public IObject[] GetAnnotationObjects()
	{
		// Stays null only if Guard.ThrowDatabaseError returns instead of throwing.
		IObject[] array = null;
		try
		{
			AnnotationRecord[] records;
			((IDatabaseRepository)Repository).Database.AnnotationGetList(null, false, AnnotationTargetType.Package, null, id, out records);
			array = records.Select((AnnotationRecord record) => Repository.GetObject(record)).ToArray();
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException inner)
		{
			Guard.ThrowDatabaseError(inner);
		}
		catch (Exception innerException)
		{
			throw ExceptionHelper.CreateRuntimeError1000(innerException);
		}
		return array;
	}

	public IObject[] GetAnnotations()
	{
		IObject[] array = null;
		try
		{
			AnnotationRecord[] records;
			((IDatabaseRepository)Repository).Database.AnnotationGetList(null, false, AnnotationTargetType.Package, id, null, out records);
			array = records.Select((AnnotationRecord record) => Repository.GetObject(record)).ToArray();
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException inner)
		{
			Guard.ThrowDatabaseError(inner);
		}
		catch (Exception innerException)
		{
			throw ExceptionHelper.CreateRuntimeError1000(innerException);
		}
		return array;
	}

	public IObject[] GetAnnotations(IObjType pObjType)
	{
		Guard.CheckNotNull("pObjType", pObjType);
		Repository.CheckMatchingRepository(pObjType);
		IObject[] array = null;
		try
		{
			AnnotationRecord[] records;
			((IDatabaseRepository)Repository).Database.AnnotationGetList(pObjType.Id, true, AnnotationTargetType.Package, id, null, out records);
			array = records.Select((AnnotationRecord record) => Repository.GetObject(record)).ToArray();
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException inner)
		{
			Guard.ThrowDatabaseError(inner);
		}
		catch (Exception innerException)
		{
			throw ExceptionHelper.CreateRuntimeError1000(innerException);
		}
		return array;
	}

	public IObject[] GetAnnotations(string objTypeName)
	{
		Guard.CheckString("objTypeName", objTypeName, true);
		// Resolves the name through the repository and hands the result to the IObjType overload,
		// which rejects null.
		return GetAnnotations(((IRepository)Repository).GetObjTypeByName(objTypeName));
	}

	public T[] GetAnnotations<T>(string objTypeName) where T : class, IObject
	{
		Guard.CheckString("objTypeName", objTypeName, true);
		// Each result is converted with Cast<T>, so the element type follows T.
		return GetAnnotations(objTypeName).Select((IObject annotation) => annotation.Cast<T>()).ToArray();
	}

	public T[] GetAnnotations<T>(IObjType pObjType) where T : class, IObject
	{
		Guard.CheckNotNull("pObjType", pObjType);
		return GetAnnotations(pObjType).Select((IObject annotation) => annotation.Cast<T>()).ToArray();
	}
   #endregion



   #region Repository Access Properties
   //
   // Properties
   public IDatabase DatabaseImpl {
      get {
         // Casts the repository on each access; after Invalidate the reference is null.
         return ((IDatabaseRepository)repository).Database;
      }
   }

   public aqdjtv Repository {
      get {
         return repository;
      }
   }
   #endregion
}
