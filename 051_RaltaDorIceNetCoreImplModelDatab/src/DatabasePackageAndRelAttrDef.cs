#region Using directives

using System;
using System.Diagnostics;
using System.Linq;

using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Model.Base;
using RaltaDor.IceNet.Core.Database;

using RaltaDor.IceNet.CoreImpl.Base;

#endregion

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
	#region Class DatabasePackage
	
	/// <summary>Provides the implementation of the IPackage interface.
	/// Access the package as an <see cref="IPackage"/> to call
	/// the methods that are defined in the interface.</summary>
	[DebuggerDisplay ("Name:[{Name}], Id:[{Id}]")]
	public class DatabasePackage : aqdjti, IPackage, IAnnotationTarget
	{
		#region Creation methods
		
		/// <summary>Creates a new instance of the DatabasePackage class with the specified parent repository,
		/// identifier, name and value.</summary>
		/// <param name="pRepository">A reference to the parent <see cref="aqdjtv"/>.</param>
		/// <param name="id">A string that specifies the unique identifier of the database
		/// object within the repository.</param>
		/// <param name="name">A string that specifies the name value.</param>
		/// <param name="displayName">A string that specifies the display name value.</param>
		/// <param name="description">A string that specifies the description value.</param>
		/// <param name="version">A string that specifies the version value.</param>
		public DatabasePackage (aqdjtv pRepository, string id, string name, string displayName, string description, string version)
		{
			mId = id;
			mName = name;
			mDisplayName = displayName;
			mDescription = description;
			mVersion = version;

			// A new package always starts as valid until RemoveFromCache is called.
			mIsValid = true;
			mRepository = pRepository;
		}
		
		#endregion
		
		#region IPackage Members
		
		/// <summary>Gets the unique identifier of the package.</summary>
		public string Id
		{
			get	{ return mId; }
		}
		
		/// <summary>Gets the name of the package within the namespace.</summary>
		public string Name
		{
			get	{ return mName; }
			// The model is read-only, so every setter and mutator in this class throws instead of
			// storing the value.
			set	{ throw IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod()); }
		}
		
		/// <summary>Gets the display name a user can see in the UI to
		/// associate with the package within the namespace.</summary>
		public string DisplayName
		{
			get	{ return mDisplayName; }
			set	{ throw IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod()); }
		}
		
		/// <summary>Gets the description of the package.</summary>
		public string Description
		{
			get	{ return mDescription; }
			set	{ throw IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod()); }
		}
		
		/// <summary>Gets the version of the package.</summary>
		public string Version
		{
			get	{ return mVersion; }
			set	{ throw IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod()); }
		}
		
		/// <summary>Gets a value indicating whether the package is valid.</summary>
		public bool IsValid
		{
			get	{ return mIsValid; }
		}
		
		/// <summary>
		/// Only the validity flag is cleared; cached annotation arrays and the repository reference
		/// stay as they are.
		/// </summary>
		public void RemoveFromCache ()
		{
			mIsValid = false;
		}

		void aqdjti.Invalidate () => RemoveFromCache ();
		
		/// <summary>Updates the package with the specified values.</summary>
		/// <param name="name">A string incl. the namespace that specifies the new name for the package.</param>
		/// <param name="displayName">A string that specifies the new display name for the package.</param>
		/// <param name="description">A string that specifies the new description of the package.</param>
		/// <param name="version">A string that specifies the new version of the package.</param>
		public void Update (string name, string displayName, string description, string version)
		{
			throw IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
		}
		
		/// <summary>Destroys the package and its dependencies.</summary>
		public void Destroy ()
		{
			throw IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
		}
		
		/// <summary>Adds the specified package as required
		/// from the calling package.</summary>
		/// <param name="pToPackage">A reference to the <see cref="IPackage"/>
		/// interface of the required package.</param>
		public void AddDependency (IPackage pToPackage)
		{
			throw IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
		}
		
		/// <summary>Removes the specified as required declared dependency
		/// from the calling package to the specified required package.</summary>
		/// <param name="pToPackage">A reference to the <see cref="IPackage"/>
		/// interface of the required package.</param>
		public void RemoveDependency (IPackage pToPackage)
		{
			throw IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
		}
		
		/// <summary>Returns an array of references to <see cref="IPackage"/>
		/// interfaces to which the calling package depends to.</summary>
		/// <returns>Returns an array of references to <see cref="IPackage"/>
		/// interfaces to which the calling package depends to.</returns>
		public IPackage[] GetDependencies ()
		{
			// Dependencies are fetched from the repository on every call and not cached, so
			// IsDependentOn sees the current state each time.
			return mRepository.GetRequiredPackages (mId);
		}
		
		/// <summary>Returns true, if the package depends (directly or indirectly in case of
		/// some or all RequiredPackages are also packages) on the specified package.</summary>
		/// <param name="pPackage">A reference to an <see cref="IPackage"/> with the dependant package.</param>
		/// <param name="recursive">A bool that specifies whether the
		/// dependencies should be recursive or not.</param>
		/// <returns>Returns true, if the package depends on the specified package.</returns>
		public bool IsDependentOn (IPackage pPackage, bool recursive)
		{
			// A null package fails here with the guard's exception instead of matching nothing in
			// Contains.
			CCheckImpl.CheckParamNotNull ("pPackage", pPackage);
			// The argument is passed to the repository before any dependency is read, so every
			// check below runs only after that call has returned normally.
			Repository.CheckMatchingRepository(pPackage);
			
			var packages = GetDependencies ();
			// Direct dependencies are checked first; the recursive walk only runs when the package
			// is not among them, so a direct hit never touches the database again.
			bool hasDependency = packages.Contains (pPackage);
			
			// Break as soon as any dependency
			// package claims to depend on it...
			if ((hasDependency == false) && recursive)
			{
				// Depth-first walk that stops at the first dependency reporting a path. Each level
				// asks the repository for its dependencies again, and nothing here tracks visited
				// packages, so a dependency cycle that does not contain pPackage keeps recursing.
				foreach (var dependency in packages)
				{
					if (dependency.IsDependentOn (pPackage, true) == true)
					{
						hasDependency = true;
						break;
					}
				}
			}
			
			return hasDependency;
		}
		
		/// <summary>Returns an array of references to <see cref="IPackage"/>
		/// interfaces which depend on the calling package.</summary>
		/// <returns>Returns an array of references to <see cref="IPackage"/>
		/// interfaces which depend on the calling package.</returns>
		public IPackage[] GetDependentPackages ()
		{
			// Dependent packages are likewise queried from the repository per call.
			return mRepository.GetDependentPackages (mId);
		}
		
		/// <summary>Returns an array of references to <see cref="IAttrType"/>
		/// interfaces which are defined in the package.</summary>
		/// <returns>Returns an array of references to <see cref="IAttrType"/>
		/// interfaces which are defined in the package.</returns>
		public IAttrType[] GetAttrTypes ()
		{
			// The package entry is looked up by mId in the repository data each call; these type
			// lists are not cached, unlike the annotations.
			var attrs = RepositoryData.PackagesById[mId].AttrTypes;
			
			// Prepare array to return...
			var retVal = new IAttrType [attrs.Count];
			int i = 0;
			
			foreach (var attrDef in attrs.Values)
			{
				// Each entry is turned into the public attribute type through the repository by
				// its identifier, so callers get the repository's instance rather than the raw
				// definition.
				retVal[i] = ((IRepository) mRepository).GetAttrTypeById (attrDef.Id);
				++i;
			}
			
			// Return the result...
			return retVal;
		}
		
		/// <summary>Returns an array of references to <see cref="IObjType"/>
		/// interfaces which are defined in the package.</summary>
		/// <returns>Returns an array of references to <see cref="IObjType"/>
		/// interfaces which are defined in the package.</returns>
		public IObjType[] GetObjTypes ()
		{
			var objTypes = RepositoryData.PackagesById[mId].ObjTypes;
			
			// Prepare array to return...
			var retVal = new IObjType [objTypes.Count];
			int i = 0;
			
			foreach (var objType in objTypes.Values)
			{
				retVal[i] = ((IRepository) mRepository).GetObjTypeById (objType.Id);
				++i;
			}
			
			// Return the result...
			return retVal;
		}
		
		/// <summary>Returns an array of references to <see cref="IRelType"/>
		/// interfaces which are defined in the package.</summary>
		/// <returns>Returns an array of references to <see cref="IRelType"/>
		/// interfaces which are defined in the package.</returns>
		public IRelType[] GetRelTypes ()
		{
			var relTypes = RepositoryData.PackagesById[mId].RelTypes;
			
			// Prepare array to return...
			var retVal = new IRelType [relTypes.Count];
			int i = 0;
			
			foreach (var relType in relTypes.Values)
			{
				retVal[i] = ((IRepository) mRepository).GetRelTypeById (relType.Id);
				++i;
			}
			
			// Return the result...
			return retVal;
		}
		
		/// <summary>Returns an array of references to <see cref="IObject"/> interfaces
		/// which represents all objects that are annotations of the specified
		/// annotation target.</summary>
		/// <returns>Returns an array of references to <see cref="IObject"/> interfaces
		/// which represents all objects that are annotations of the specified
		/// annotation target.</returns>
		public IObject[] GetAnnotationObjects ()
		{
			// The annotation objects are resolved once and cached for the lifetime of this
			// instance. Later repository changes are not reflected, and RemoveFromCache does not
			// clear this array.
			if (mAnnotationObjects == null)
			{
				var definitionList = RepositoryData.PackagesById[mId].OwnedAnnotations;
				mAnnotationObjects = definitionList.Select (ResolveAnnotationObject).ToArray ();
			}
			
			return mAnnotationObjects;
		}
		/// <summary>Returns an array of references to <see cref="IObject"/> interfaces
		/// which represents all objects that are annotations of the specified
		/// annotation target.</summary>
		/// <returns>Returns an array of references to <see cref="IObject"/> interfaces
		/// which represents all objects that are annotations of the specified
		/// annotation target.</returns>
		public IObject[] GetAnnotations ()
		{
			// Same lazy caching as GetAnnotationObjects, but read from a different list of the
			// package entry, so the two arrays are cached independently.
			if (mAnnotations == null)
			{
				var definitionList = RepositoryData.PackagesById[mId].Annotations;
				mAnnotations = definitionList.Select (ResolveAnnotation).ToArray ();
			}
			
			return mAnnotations;
		}
		/// <summary>Returns an array of references to <see cref="IObject"/> interfaces
		/// which represents all objects of the specified object type
		/// that are annotations of the specified annotation target.</summary>
		/// <param name="objType">A reference to an <see cref="IObjType"/> interface.</param>
		/// <returns>Returns an array of references to <see cref="IObject"/> interfaces
		/// that are annotations of the specified object type and
		/// the specified annotation target.</returns>
		public IObject[] GetAnnotations (IObjType objType)
		{
			// Called only for its side effect of filling mAnnotations, which the filter below
			// reads directly. Removing this call would leave the field null on first use.
			GetAnnotations ();
			// Filtering runs against the cached array on every call, so each call returns a new
			// array while the resolved objects are shared.
			return mAnnotations.Where (obj => obj.IsOf (objType)).ToArray ();
		}
		/// <summary>Returns an array of references to <see cref="IObject"/> interfaces
		/// which represents all objects of the specified object type
		/// that are annotations of the specified annotation target.</summary>
		/// <param name="objTypeName">A string that specifies the
		/// fully qualified name of an <see cref="IObjType"/> interface.</param>
		/// <returns>Returns an array of references to <see cref="IObject"/> interfaces
		/// that are annotations of the specified object type and
		/// the specified annotation target.</returns>
		public IObject[] GetAnnotations (string objTypeName)
		{
			// The name is resolved through the repository first, so an unknown name behaves
			// exactly as the IObjType overload does for the value that lookup returns.
			return GetAnnotations (((IRepository) Repository).GetObjTypeByName (objTypeName));
		}
		/// <summary>Returns an array of references to object interfaces
		/// which represents all objects of the specified object type
		/// that are annotations of the specified annotation target.</summary>
		/// <typeparam name="T">Defines the CIL interface of the object for which the annotations are requested.</typeparam>
		/// <param name="objType">A reference to an <see cref="IObjType"/> interface.</param>
		/// <returns>Returns an array of references to <see cref="IObject"/> interfaces
		/// that are annotations of the specified object type and
		/// the specified annotation target.</returns>
		public T[] GetAnnotations<T> (IObjType objType)
			where T : class, IObject
		{
			// Each filtered annotation is converted with Cast, so the result keeps the same length
			// and order as the untyped overload for the same type.
			return GetAnnotations (objType).Select (obj => obj.Cast<T> ()).ToArray ();
		}
		/// <summary>Returns an array of references to object interfaces
		/// which represents all objects of the specified object type
		/// that are annotations of the specified annotation target.</summary>
		/// <typeparam name="T">Defines the CIL interface of the object for which the annotations are requested.</typeparam>
		/// <param name="objTypeName">A string that specifies the
		/// fully qualified name of an <see cref="IObjType"/> interface.</param>
		/// <returns>Returns an array of references to <see cref="IObject"/> interfaces
		/// that are annotations of the specified object type and
		/// the specified annotation target.</returns>
		public T[] GetAnnotations<T> (string objTypeName) where T : class, IObject
		{
			return GetAnnotations<T> (((IRepository) Repository).GetObjTypeByName (objTypeName));
		}
		
		#endregion

		/// <summary>Gets the database instance associated with this instance.</summary>
		public IDatabase Database => ((IDatabaseRepository) mRepository).Database;
		
		/// <summary>Gets a reference to the hosting repository.</summary>
		public aqdjtv Repository => mRepository;

		// Helper property...
		CModelCache RepositoryData => ((aqdjre) mRepository).m_pModelCache;

		// Helper method for faster access to the repository...
		IObject ResolveAnnotationObject (CModelCache.Annotation refDef)
		{
			return ((aqdjre) Repository).MapObjectEntry (refDef);
		}
		// Helper method for faster access to the repository...
		IObject ResolveAnnotation (CModelCache.Annotation refDef)
		{
			return ((aqdjre) Repository).MapObjectEntry (refDef);
		}

		#region Fields
		
		string mId;
		string mName;
		string mDisplayName;
		string mDescription;
		string mVersion;
		
		bool mIsValid;
		
		IObject[] mAnnotations;
		IObject[] mAnnotationObjects;
		
		/// <summary>Points to the hosting database repository.</summary>
		public aqdjtv mRepository;
		
		#endregion
	}
	
	#endregion
	
	#region Class DatabaseRelAttrDef

	/// <summary>Provides the implementation of the IRelAttrDef interface.
	/// Access the relationship type as an IRelAttrDef to call the
	/// methods that are defined in the interface.</summary>
	[DebuggerDisplay ("Name:[{RelType.Name},{Name}], Id:[{Id}]")]
	public class DatabaseRelAttrDef : aqdjtl, IRelAttrDef, IAnnotationTarget
	{
		
		/// <summary>
		/// The relationship type must not be null, because Repository and every annotation lookup
		/// go through it.
		/// </summary>
		public DatabaseRelAttrDef (string id, string name, string displayName, string descr, AttrStorageType storageType, bool isIndexed, aqdjtn pRelType, IAttrType pAttrType)
		{
			mId = id;
			mName = name;
			mDisplayName = displayName;
			mDescription = descr;
			mStorageType = storageType;
			mIsIndexed = isIndexed;
			
			// Unlike the package, validity here also has a public setter, so it can be switched
			// back to true after RemoveFromCache.
			mIsValid = true;
			mRelType = pRelType;
			mAttrType = pAttrType;
		}
		
		#region IRelAttrDef Members
		
		/// <summary>Gets the identifier of the relationship attribute definition.</summary>
		public string Id
		{
			get	{ return mId; }
		}

		/// <summary>Gets the name of the relationship attribute definition.</summary>
		public string Name
		{
			get	{ return mName; }
			set	{ throw IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod()); }
		}
		
		/// <summary>Gets the display name a user can see in the UI to associate with the
		/// relationship attribute definition and the associated relationship type.</summary>
		public string DisplayName
		{
			get	{ return mDisplayName; }
			set	{ throw IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod()); }
		}
		
		/// <summary>Gets the description of the relationship attribute definition.</summary>
		public string Description
		{
			get	{ return mDescription; }
			set	{ throw IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod()); }
		}
		
		/// <summary>Gets the storage type of the relationship attribute definition.</summary>
		/// <value>The value is an <see cref="AttrStorageType"/> enumeration.</value>
		/// <exception cref="NotSupportedException">The model is read-only.</exception>
		public AttrStorageType StorageType
		{
			get	{ return mStorageType; }
			set	{ throw IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod()); }
		}
		
		/// <summary>Gets a reference to the <see cref="IAttrType"/> interface
		/// of the relationship attribute definition.</summary>
		public IAttrType AttrType
		{
			// Both type properties return the references given at construction, so they never hit
			// the repository.
			get	{ return GetAttrType (); }
		}
		
		/// <summary>Gets a reference to the <see cref="IRelType"/> interface
		/// of the relationship attribute definition.</summary>
		public IRelType RelType
		{
			get	{ return GetRelType (); }
		}
		
		/// <summary>Gets a value to indicate the validity of the relationship attribute definition.
		/// A relationship attribute definition is valid if it has not been removed from the repository database.</summary>
		/// <value>Evaluates to <c>true</c>, if the relationship attribute definition is valid, otherwise <c>false</c>.</value>
		public bool IsValid
		{
			get { return mIsValid; }
			set	{ mIsValid = value; }
		}
		
		/// <summary>Marks this relationship attribute definition
		/// as invalid.</summary>
		public void RemoveFromCache ()
		{
			mIsValid = false;
		}

		bool aqdjtl.uurgvg { get => IsIndexed; set => IsIndexed = value; }

		aqdjtv aqdjtl.uurgvh => Repository;
		
		/// <summary>Destroys the relationship attribute definition.</summary>
		public void Destroy ()
		{
			throw IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
		}
		
		/// <summary>Returns the <see cref="IRelType"/> interface
		/// to which the relationship attribute definition
		/// is related to.</summary>
		/// <returns>Returns a reference to the <see cref="IRelType"/>
		/// interface of the relationship type where the relationship
		/// attribute definition is defined in.</returns>
		public IRelType GetRelType ()
		{
			return mRelType;
		}
		
		/// <summary>Returns the attribute type of the relationship attribute definition.</summary>
		/// <returns>Returns a reference to the <see cref="IAttrType"/>
		/// interface that represents the attribute type
		/// of the relationship attribute definition.</returns>
		public IAttrType GetAttrType ()
		{
			return mAttrType;
		}
		
		/// <summary>Changes the attribute type of the relationship attribute definition.</summary>
		/// <param name="pAttrType">A reference to an <see cref="IAttrType"/> interface to which the type of the attribute should be changed.</param>
		public void ChangeAttrType (IAttrType pAttrType)
		{
			throw IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
		}
		
		/// <summary>Returns an array of references to <see cref="IObject"/>
		/// interfaces which represents all objects that are
		/// annotations of the explicitly defined relationship attribute definition.</summary>
		/// <returns>Returns all annotation objects that are explicitly connected with this relationship attribute definition.</returns>
		public IObject[] GetAnnotations ()
		{
			if (mAnnotations == null)
			{
				// Annotations for this definition are looked up by mId in a separate table from
				// the package entries, and are cached after the first call like the package's.
				var definitionList = RepositoryData.RelAttrDefsById[mId].Annotations;
				mAnnotations = definitionList.Select (ResolveAnnotation).ToArray ();
			}
			
			return mAnnotations;
		}
		
		/// <summary>Returns an array of references to <see cref="IObject"/>
		/// interfaces which represents all objects of the specified object
		/// type that are annotations of the explicitly defined relationship
		/// attribute definition.</summary>
		/// <param name="objType">A reference to an <see cref="IObjType"/> interface.</param>
		/// <returns>Returns embedded structures of the specified object type and
		/// of the explicitly defined relationship attribute definition.</returns>
		public IObject[] GetAnnotations (IObjType objType)
		{
			// Fills mAnnotations before the filter reads the field; without it the first filtered
			// call would dereference null.
			GetAnnotations ();
			return mAnnotations.Where (obj => obj.IsOf (objType)).ToArray ();
		}
		/// <summary>Returns an array of references to <see cref="IObject"/> interfaces
		/// which represents all objects of the specified object
		/// type that are annotations of the explicitly defined relationship
		/// attribute definition.</summary>
		/// <param name="objTypeName">A string that specifies the
		/// fully qualified name of an <see cref="IObjType"/> interface.</param>
		/// <returns>Returns an array of references to <see cref="IObject"/> interfaces
		/// that are annotations of the specified object type and the explicitly defined relationship attribute definition.</returns>
		public IObject[] GetAnnotations (string objTypeName)
		{
			// The object type name is resolved through the repository reached via the relationship
			// type.
			return GetAnnotations (((IRepository) Repository).GetObjTypeByName (objTypeName));
		}
		/// <summary>Returns an array of references to object interfaces
		/// which represents all objects of the specified object type
		/// that are annotations of the explicitly defined relationship attribute definition.</summary>
		/// <typeparam name="T">Defines the CIL interface of the object for which the annotations are requested.</typeparam>
		/// <param name="objType">A reference to an <see cref="IObjType"/> interface.</param>
		/// <returns>Returns embedded structures of the specified object type and
		/// of the explicitly defined relationship attribute definition.</returns>
		public T[] GetAnnotations<T> (IObjType objType)
			where T : class, IObject
		{
			return GetAnnotations (objType).Select (obj => obj.Cast<T> ()).ToArray ();
		}
		/// <summary>Returns an array of references to object
		/// interfaces which represents all objects of the specified
		/// object type that are annotations of the explicitly defined relationship attribute definition.</summary>
		/// <typeparam name="T">Defines the CIL interface of the object for which the annotations are requested.</typeparam>
		/// <param name="objTypeName">A string that specifies
		/// the fully qualified name of an <see cref="IObjType"/> interface.</param>
		/// <returns>Returns embedded structures of the specified object type and
		/// of the explicitly defined relationship attribute definition.</returns>
		public T[] GetAnnotations<T> (string objTypeName) where T : class, IObject
		{
			return GetAnnotations<T> (((IRepository) Repository).GetObjTypeByName (objTypeName));
		}
		#endregion

		/// <summary>Gets a value indicating whether the relationship attribute is indexed.</summary>
		public bool IsIndexed
		{
			get { return mIsIndexed; }
			set	{ throw IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod()); }
		}
		
		/// <summary>Gets a reference to the hosting database repository.</summary>
		public aqdjtv Repository => mRelType.rcgyxv;

		// Helper property...
		CModelCache RepositoryData => ((aqdjre) Repository).m_pModelCache;

		// Helper method for faster access to the repository...
		IObject ResolveAnnotation (CModelCache.Annotation refDef)
		{
			return ((aqdjre) Repository).MapObjectEntry (refDef);
		}

		#region Fields

		public string mId;
		public string mName;
		public string mDisplayName;
		public string mDescription;
		public AttrStorageType mStorageType;
		bool mIsIndexed;

		/// <summary>Gets or sets the validity flag for this database object.</summary>
		public bool mIsValid;

		/// <summary>Points to the hosting database relationship type.</summary>
		public aqdjtn mRelType;

		/// <summary>Points to the embedded database attribute type.</summary>
		public IAttrType mAttrType;

		/// <summary>
		/// Cached on first GetAnnotations call and never cleared, even when the definition is
		/// marked invalid.
		/// </summary>
		IObject[] mAnnotations;

		#endregion
	}
	
	#endregion
}
