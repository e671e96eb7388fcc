/*
 * Serves a read-only model repository from a CModelCache snapshot, handing out one wrapper object
 * per package, attribute type, object type, relationship type and annotation object. Each by-id or
 * by-name lookup checks a local dictionary first; on a miss it reads the cache and calls the
 * matching Map*Entry method, which builds the wrapper and stores it in both the id and the name
 * dictionary. Bulk and graph queries walk cache collections and resolve every entry through the
 * by-id getters, so they return the same instances as single lookups. ResetBufferDerived
 * invalidates and drops those wrappers so later lookups rebuild them from the cache. Errors from
 * the bulk queries keep IceNetRuntimeException as is, pass DatabaseImplException to LogAndThrow,
 * and wrap anything else with ThrowError.
 */
namespace RaltaDor.IceNet.CoreImpl.Model.Database;

using System;
using System.Collections.Generic;
using System.Linq;

using Core;
using Core.Database;
using Core.Database.Implementation;
using Core.Model;
using Core.Model.Implementation;
using Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.CoreImpl.Utils;
using RaltaDor.IceNet.Database.SqlBridge;
using Model.Base;

/// <summary>
/// Wrappers are created lazily and live until ResetBufferDerived clears the maps; annotation
/// objects in m_ptObjects are not part of that reset.
/// </summary>
public class aqdjre : aqdjtv
{
	/// <summary>
	/// Set once by the constructor and returned unchanged by ImplRegistry.
	/// </summary>
	private readonly aqdjtw m_pImplRegistry;

	/// Model cache.
	internal readonly CModelCache m_pModelCache;

	// Package Ids map: PackageId.Id -> aqdjti.
	private readonly Dictionary<string, IPackage> m_ptPackages = new Dictionary<string, IPackage>();

	// Package Names map: PackageId.Name -> aqdjti.
	private readonly Dictionary<string, IPackage> m_ptPackageNames = new Dictionary<string, IPackage>();

	// Attribute-type Ids map: AttributeId.Id -> aqdjtj.
	private readonly Dictionary<string, IAttrType> m_ptAttrTypes = new Dictionary<string, IAttrType>();

	// Attribute-type Names map: AttributeId.Name -> aqdjtj.
	private readonly Dictionary<string, IAttrType> m_ptAttrTypeNames = new Dictionary<string, IAttrType>();

	// Object-type Ids map: ObjTypeId.Id -> aqdjtm.
	private readonly Dictionary<string, IObjType> m_ptObjTypes = new Dictionary<string, IObjType>();

	// Object-type Names map: ObjTypeId.Name -> aqdjtm.
	private readonly Dictionary<string, IObjType> m_ptObjTypeNames = new Dictionary<string, IObjType>();

	// Relationship-type Ids map: RelTypeId.Id -> aqdjtn.
	private readonly Dictionary<string, IRelType> m_ptRelTypes = new Dictionary<string, IRelType>();

	// Relationship-type Names map: RelTypeId.Name -> aqdjtn.
	private readonly Dictionary<string, IRelType> m_ptRelTypeNames = new Dictionary<string, IRelType>();

	// Object Ids map: ObjectId.Id -> aqdjtp.
	private readonly Dictionary<string, IObject> m_ptObjects = new Dictionary<string, IObject>();

	/// <summary>
	/// Only stores references and forwards the rest to the base class; nothing is loaded here, so
	/// every wrapper appears on its first lookup.
	/// </summary>
	public aqdjre(
		IDatabase pDatabase,
		DateTime runtimeTimeStamp,
		aqdjtw pImplRegistry,
		CModelCache pModelCache,
		SqlBridgeManager pSqlBridge,
		VaultProtocolFactory dRequestVaultProtocol,
		ILicenseInfo pLicenseInfo
		)
		: base(
			pDatabase,
			runtimeTimeStamp,
			pSqlBridge,
			dRequestVaultProtocol,
			pLicenseInfo
			)
	{
		m_pImplRegistry = pImplRegistry;
		m_pModelCache = pModelCache;
	}

	public override aqdjtw ImplRegistry
	{
		get { return m_pImplRegistry; }
	}

	/// <summary>
	/// Invalidation runs before Clear because, once the maps are cleared, this class holds no
	/// reference left to invalidate. Only the id maps are iterated: Map*Entry puts the same
	/// instance into both the id and the name map, so the name maps hold no extra objects. Each
	/// foreach casts its values to the named type, so a stored value of another type would raise
	/// InvalidCastException.
	/// </summary>
	protected override void ResetBufferDerived()
	{
		foreach (aqdjti pPackage in m_ptPackages.Values)
		{
			pPackage.Invalidate();
		}

		foreach (aqdjtj pAttrType in m_ptAttrTypes.Values)
		{
			pAttrType.Invalidate();
		}

		foreach (aqdjtm pObjType in m_ptObjTypes.Values)
		{
			pObjType.kvktxw();
		}

		foreach (aqdjtn pRelType in m_ptRelTypes.Values)
		{
			pRelType.ywyqgx();
		}

		// With both maps of each kind empty, the next lookup misses locally and builds a fresh
		// wrapper from m_pModelCache.
		m_ptPackages.Clear();
		m_ptPackageNames.Clear();
		m_ptAttrTypes.Clear();
		m_ptAttrTypeNames.Clear();
		m_ptObjTypes.Clear();
		m_ptObjTypeNames.Clear();
		m_ptRelTypes.Clear();
		m_ptRelTypeNames.Clear();
	}

	public override aqdjtj GetAttrType(AttrTypeRecord sRecord)
	{
		throw IceNetException.ThrowNotImplemented(null, CCheckImpl.GetCallerMethod());
	}

	public override aqdjtm GetObjType(ObjTypeRecord sRecord)
	{
		throw IceNetException.ThrowNotImplemented(null, CCheckImpl.GetCallerMethod());
	}

	public override aqdjtn GetRelType(RelTypeRecord sRecord)
	{
		throw IceNetException.ThrowNotImplemented(null, CCheckImpl.GetCallerMethod());
	}

	public override IPackage CreatePackage(string name, string displayName, string description, string version)
	{
		throw IceNetException.ThrowNotImplemented(null, CCheckImpl.GetCallerMethod());
	}
	/// <summary>
	/// Throwing form of TryGetPackageById; ThrowPackageNotFoundById is called only when both the
	/// local map and the cache miss.
	/// </summary>
	public override IPackage GetPackageById(string id)
	{
		IPackage pResult;
		if (!TryGetPackageById(id, out pResult))
		{
			IceNetException.ThrowPackageNotFoundById(null, id);
		}
		return pResult;
	}

	/// <summary>
	/// Example: the first call for id "P1" misses m_ptPackages, finds the cache entry and builds a
	/// DatabasePackage through MapPackageEntry. A second call for "P1" returns that same instance
	/// from m_ptPackages. If both lookups miss, the result is false and pResult is null.
	/// </summary>
	public override bool TryGetPackageById(string id, out IPackage pResult)
	{
		CCheckImpl.CheckParamNotNull("id", id, true);

		pResult = null;
		CModelCache.Package pPackageEntry;
		// On a miss TryGetValue leaves pResult null, so the final null test reflects only the
		// cache fallback.
		if (!m_ptPackages.TryGetValue(id, out pResult))
		{
			if (m_pModelCache.PackagesById.TryGetValue(id, out pPackageEntry))
			{
				pResult = MapPackageEntry(pPackageEntry);
			}
		}
		return pResult != null;
	}

	public override IPackage GetPackageByName(string name)
	{
		IPackage pResult;
		if (!TryGetPackageByName(name, out pResult))
		{
			IceNetException.ThrowPackageNotFoundByName(null, name);
		}
		return pResult;
	}

	/// <summary>
	/// The name map is filled by MapPackageEntry whichever path created the wrapper, so a package
	/// first fetched by id is found here by name without reading the cache.
	/// </summary>
	public override bool TryGetPackageByName(string name, out IPackage pResult)
	{
		CCheckImpl.CheckParamNotNull("name", name, true);

		pResult = null;
		CModelCache.Package pPackageEntry;
		if (!m_ptPackageNames.TryGetValue(name, out pResult))
		{
			if (m_pModelCache.PackagesByName.TryGetValue(name, out pPackageEntry))
			{
				pResult = MapPackageEntry(pPackageEntry);
			}
		}
		return pResult != null;
	}

	/// <summary>
	/// The array is sized from the cache count and filled in the cache's enumeration order; three
	/// cache entries give a three-element array.
	/// </summary>
	public override IPackage[] GetPackages()
	{
		try
		{
			var ptResult = new IPackage[m_pModelCache.PackagesById.Count];
			int index = 0;
			foreach (CModelCache.Package pPackageEntry in m_pModelCache.PackagesById.Values)
			{
				ptResult[index] = GetPackageById(pPackageEntry.Id);
				index++;
			}
			return ptResult;
		}
		catch(IceNetRuntimeException)
		{
			// Errors already in the runtime exception form propagate unchanged.
			throw;
		}
		catch (DatabaseImplException exc)
		{
			CCheckImpl.LogAndThrow(exc);
			// Rethrows the original exception if LogAndThrow returns without throwing.
			throw;
		}
		catch(Exception exc)
		{
			// Any other failure, such as a KeyNotFoundException, is wrapped through ThrowError.
			throw IceNetException.ThrowError(exc);
		}
	}

	/// <summary>
	/// Reads the raw cache entry to reach its Dependents list, then resolves each dependent through
	/// GetPackageById so the array holds shared wrappers.
	/// </summary>
	public override IPackage[] GetDependentPackages(string packageId)
	{
		try
		{
			CModelCache.Package pEntry;
			if (!m_pModelCache.PackagesById.TryGetValue(packageId, out pEntry))
			{
				IceNetException.ThrowPackageNotFoundById(null, packageId);
			}
			var ptResult = new IPackage[pEntry.Dependents.Count];
			int index = 0;
			foreach (CModelCache.Package pSuccessorEntry in pEntry.Dependents)
			{
				ptResult[index] = GetPackageById(pSuccessorEntry.Id);
				index++;
			}
			return ptResult;
		}
		catch(IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException exc)
		{
			// A DatabaseImplException with the PackageIdNotFound code is reported as
			// package-not-found, using InternalErrorValues[0] as the id; LogAndThrow handles what
			// remains.
			CCheckImpl.CheckException(exc, DatabaseImplErrorCode.PackageIdNotFound, () => IceNetException.ThrowPackageNotFoundById(exc, exc.InternalErrorValues[0]));
			CCheckImpl.LogAndThrow(exc);
			throw;
		}
		catch(Exception exc)
		{
			throw IceNetException.ThrowError(exc);
		}
	}

	/// <summary>
	/// Mirrors GetDependentPackages but walks the entry's Dependencies list instead of Dependents.
	/// </summary>
	public override IPackage[] GetRequiredPackages(string packageId)
	{
		try
		{
			CModelCache.Package pEntry;
			if (!m_pModelCache.PackagesById.TryGetValue(packageId, out pEntry))
			{
				IceNetException.ThrowPackageNotFoundById(null, packageId);
			}
			var ptResult = new IPackage[pEntry.Dependencies.Count];
			int index = 0;
			foreach (CModelCache.Package pPredecessorEntry in pEntry.Dependencies)
			{
				ptResult[index] = GetPackageById(pPredecessorEntry.Id);
				index++;
			}
			return ptResult;
		}
		catch(IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException exc)
		{
			CCheckImpl.CheckException(exc, DatabaseImplErrorCode.PackageIdNotFound, () => IceNetException.ThrowPackageNotFoundById(exc, exc.InternalErrorValues[0]));
			CCheckImpl.LogAndThrow(exc);
			throw;
		}
		catch(Exception exc)
		{
			throw IceNetException.ThrowError(exc);
		}
	}

	/// <summary>
	/// Works per id: an existing wrapper is returned as is. The name map is written with the
	/// indexer, so a later entry with the same Name replaces the earlier value instead of throwing.
	/// </summary>
	public IPackage MapPackageEntry(CModelCache.Package pPackageEntry)
	{
		IPackage pResult;
		if (!m_ptPackages.TryGetValue(pPackageEntry.Id, out pResult))
		{
			pResult = new DatabasePackage(this, pPackageEntry.Id, pPackageEntry.Name, pPackageEntry.DisplayName, pPackageEntry.Description, pPackageEntry.Version);

			m_ptPackages[pPackageEntry.Id] = pResult;
			m_ptPackageNames[pPackageEntry.Name] = pResult;
		}
		return pResult;
	}

	public override void NotifyDeletePackage(aqdjti pPackage)
	{
		IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
	}

	public override void NotifyRenamePackage(IPackage pPackage, string oldName, string newName)
	{
		IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
	}

	public override IAttrType CreateAttrType(string name, string displayName, string description, AttrValueType valueType, string uom, string rangeSpec, IPackage pPackage)
	{
		throw IceNetException.ThrowNotImplemented(null, CCheckImpl.GetCallerMethod());
	}

	/// <summary>
	/// Passes only the owning package's Id, so building an attribute type triggers no package
	/// lookup.
	/// </summary>
	public IAttrType MapAttrTypeEntry(CModelCache.AttrType pEntry)
	{
		IAttrType pResult;
		if (!m_ptAttrTypes.TryGetValue(pEntry.Id, out pResult))
		{
			pResult = new ModelAttrType_DB(this, pEntry.Package.Id, pEntry.Id, pEntry.Name, pEntry.DisplayName, pEntry.Description, pEntry.ValueType, pEntry.Uom, pEntry.RangeSpec);

			m_ptAttrTypes[pEntry.Id] = pResult;
			m_ptAttrTypeNames[pEntry.Name] = pResult;
		}
		return pResult;
	}

	public override IAttrType GetAttrTypeById(string id)
	{
		IAttrType pResult;
		if (!TryGetAttrTypeById(id, out pResult))
		{
			IceNetException.ThrowAttrTypeNotFoundById(null, id);
		}
		return pResult;
	}

	/// <summary>
	/// Same two-level lookup as TryGetPackageById: m_ptAttrTypes first, then AttrTypesById through
	/// MapAttrTypeEntry.
	/// </summary>
	public override bool TryGetAttrTypeById(string id, out IAttrType pResult)
	{
		CCheckImpl.CheckParamNotNull("id", id, true);
		pResult = null;
		CModelCache.AttrType pEntry;
		if (!m_ptAttrTypes.TryGetValue(id, out pResult))
		{
			if (m_pModelCache.AttrTypesById.TryGetValue(id, out pEntry))
			{
				pResult = MapAttrTypeEntry(pEntry);
			}
		}
		return pResult != null;
	}

	public override IAttrType GetAttrTypeByName(string name)
	{
		IAttrType pResult;
		if (!TryGetAttrTypeByName(name, out pResult))
		{
			IceNetException.ThrowAttrTypeNotFoundByName(null, name);
		}
		return pResult;
	}

	/// <summary>
	/// Uses m_ptAttrTypeNames, which MapAttrTypeEntry fills whichever path first created the
	/// wrapper.
	/// </summary>
	public override bool TryGetAttrTypeByName(string name, out IAttrType pResult)
	{
		CCheckImpl.CheckParamNotNull("name", name, true);

		pResult = null;
		CModelCache.AttrType pEntry;
		if (!m_ptAttrTypeNames.TryGetValue(name, out pResult))
		{
			if (m_pModelCache.AttrTypesByName.TryGetValue(name, out pEntry))
			{
				pResult = MapAttrTypeEntry(pEntry);
			}
		}
		return pResult != null;
	}

	/// <summary>
	/// Resolves every cache entry by id, so a wrapper already built is reused and a missing one is
	/// created on the way.
	/// </summary>
	public override IAttrType[] GetAttrTypes()
	{
		try
		{
			var ptResult = new IAttrType[m_pModelCache.AttrTypesById.Count];
			int index = 0;
			foreach (CModelCache.AttrType pEntry in m_pModelCache.AttrTypesById.Values)
			{
				ptResult[index] = GetAttrTypeById(pEntry.Id);
				index++;
			}
			return ptResult;
		}
		catch(IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException exc)
		{
			CCheckImpl.LogAndThrow(exc);
			throw;
		}
		catch(Exception exc)
		{
			throw IceNetException.ThrowError(exc);
		}
	}

	public override void NotifyDeleteAttrType(aqdjtj pAttrType)
	{
		IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
	}

	public override void NotifyRenameAttrType(IAttrType pAttrType, string oldName, string newName)
	{
		IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
	}

	public override IObjType CreateObjType(string name, string displayName, string description, bool isAbstract, IPackage pPackage)
	{
		throw IceNetException.ThrowNotImplemented(null, CCheckImpl.GetCallerMethod());
	}

	/// <summary>
	/// Copies the IsAbstract, IsBulk and IsExtended flags from the cache entry into a new aqdjrh;
	/// later casts to aqdjrh in MapObjectEntry depend on this type.
	/// </summary>
	public IObjType MapObjTypeEntry(CModelCache.ObjType pEntry)
	{
		IObjType pResult;
		if (!m_ptObjTypes.TryGetValue(pEntry.Id, out pResult))
		{
			pResult = new aqdjrh(this, pEntry.Package.Id, pEntry.Id, pEntry.Name, pEntry.DisplayName, pEntry.Description, pEntry.IsAbstract, pEntry.IsBulk, pEntry.IsExtended);

			m_ptObjTypes[pEntry.Id] = pResult;
			m_ptObjTypeNames[pEntry.Name] = pResult;
		}
		return pResult;
	}

	public override IObjType GetObjTypeById(string id)
	{
		IObjType pResult;
		if (!TryGetObjTypeById(id, out pResult))
		{
			IceNetException.ThrowObjTypeNotFoundById(null, id);
		}
		return pResult;
	}

	/// <summary>
	/// Two-level lookup over m_ptObjTypes and ObjTypesById, identical in shape to the package
	/// version.
	/// </summary>
	public override bool TryGetObjTypeById(string id, out IObjType pResult)
	{
		CCheckImpl.CheckParamNotNull("id", id, true);

		pResult = null;
		CModelCache.ObjType pEntry;
		if (!m_ptObjTypes.TryGetValue(id, out pResult))
		{
			if (m_pModelCache.ObjTypesById.TryGetValue(id, out pEntry))
			{
				pResult = MapObjTypeEntry(pEntry);
			}
		}
		return pResult != null;
	}

	public override IObjType GetObjTypeByName(string name)
	{
		IObjType pResult;
		if (!TryGetObjTypeByName(name, out pResult))
		{
			IceNetException.ThrowObjTypeNotFoundByName(null, name);
		}
		return pResult;
	}

	/// <summary>
	/// Name lookups hit m_ptObjTypeNames first; the by-name cache fallback is also used by
	/// GetRootObjType.
	/// </summary>
	public override bool TryGetObjTypeByName(string name, out IObjType pResult)
	{
		CCheckImpl.CheckParamNotNull("name", name, true);

		pResult = null;
		CModelCache.ObjType pEntry;
		if (!m_ptObjTypeNames.TryGetValue(name, out pResult))
		{
			if (m_pModelCache.ObjTypesByName.TryGetValue(name, out pEntry))
			{
				pResult = MapObjTypeEntry(pEntry);
			}
		}
		return pResult != null;
	}

	/// <summary>
	/// objTypeId is used only by the Derived and Base branches. All ignores it and Proper starts
	/// from the type named "Core.Object". Each branch reads links from cache entries and resolves
	/// them through GetObjTypeById.
	/// </summary>
	public IObjType[] GetObjTypes(ObjTypeRole role, string objTypeId)
	{
		try
		{
			IObjType[] ptResult = null;
			switch (role)
			{
				case ObjTypeRole.All:
					{
					ptResult = new IObjType[m_pModelCache.ObjTypesById.Count];
					int index = 0;
					foreach (CModelCache.ObjType pEntry in m_pModelCache.ObjTypesById.Values)
					{
						ptResult[index] = GetObjTypeById(pEntry.Id);
						index++;
					}
					break;
				}
				case ObjTypeRole.Proper:
					{
					CModelCache.ObjType pRootEntry;
					// The root is looked up in the cache by its literal name, not through the
					// wrapper maps, to reach its Subtypes list.
					if (!m_pModelCache.ObjTypesByName.TryGetValue("Core.Object", out pRootEntry))
					{
						IceNetException.ThrowObjTypeNotFoundByName(null, "Core.Object");
					}
					ptResult = new IObjType[pRootEntry.Subtypes.Count];
					int subIndex = 0;
					foreach (CModelCache.ObjType pSubEntry in pRootEntry.Subtypes)
					{
						ptResult[subIndex] = GetObjTypeById(pSubEntry.Id);
						subIndex++;
					}
					break;
				}
				case ObjTypeRole.Derived:
					{
					CModelCache.ObjType pEntry;
					if (!m_pModelCache.ObjTypesById.TryGetValue(objTypeId, out pEntry))
					{
						IceNetException.ThrowObjTypeNotFoundById(null, objTypeId);
					}
					// The Derived branch lists the entry's Supertypes.
					ptResult = new IObjType[pEntry.Supertypes.Count];
					int index = 0;
					foreach (CModelCache.ObjType pSuperEntry in pEntry.Supertypes)
					{
						ptResult[index] = GetObjTypeById(pSuperEntry.Id);
						index++;
					}
					break;
				}
				case ObjTypeRole.Base:
					{
					CModelCache.ObjType pEntry;
					if (!m_pModelCache.ObjTypesById.TryGetValue(objTypeId, out pEntry))
					{
						IceNetException.ThrowObjTypeNotFoundById(null, objTypeId);
					}
					// The Base branch lists the entry's Subtypes.
					ptResult = new IObjType[pEntry.Subtypes.Count];
					int index = 0;
					foreach (CModelCache.ObjType pSubEntry in pEntry.Subtypes)
					{
						ptResult[index] = GetObjTypeById(pSubEntry.Id);
						index++;
					}
					break;
				}
			}
			// A role value not handled by the switch leaves ptResult null.
			return ptResult;
		}
		catch(IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException exc)
		{
			CCheckImpl.LogAndThrow(exc);
			throw;
		}
		catch(Exception exc)
		{
			throw IceNetException.ThrowError(exc);
		}
	}

	/// <summary>
	/// Uses the same literal name as the Proper branch of GetObjTypes.
	/// </summary>
	public override IObjType GetRootObjType()
	{
		return GetObjTypeByName("Core.Object");
	}

	public override IObjType[] GetObjTypes()
	{
		// Passes ObjTypeRole.All; the empty id is never read on that branch.
		return GetObjTypes(ObjTypeRole.All, string.Empty);
	}

	public override IObjType[] GetProperObjTypes(string id)
	{
		// Routes to the Derived branch, so the result is the Supertypes list cached for id.
		return GetObjTypes(ObjTypeRole.Derived, id);
	}

	public override IObjType[] GetDerivedObjTypes(string id)
	{
		// Routes to the Base branch, so the result is the Subtypes list cached for id.
		return GetObjTypes(ObjTypeRole.Base, id);
	}

	public override void NotifyDeleteObjType(aqdjtm pObjType)
	{
		IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
	}

	public override void NotifyRenameObjType(IObjType pObjType, string oldName, string newName)
	{
		IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
	}

	public override IRelType CreateRelType(string name, string displayName, string description, string descrRoleFrom, string descrRoleTo, Cardinality cardFrom, Cardinality cardTo, bool isOrderedFrom, bool isOrderedTo, IPackage pPackage)
	{
		throw IceNetException.ThrowNotImplemented(null, CCheckImpl.GetCallerMethod());
	}

	/// <summary>
	/// Copies the role descriptions, cardinalities, ordering flags and IsExtended from the cache
	/// entry into a new DbRelType keyed by id and name.
	/// </summary>
	public IRelType MapRelTypeEntry(CModelCache.RelType pEntry)
	{
		IRelType pResult;
		if (!m_ptRelTypes.TryGetValue(pEntry.Id, out pResult))
		{
			pResult = new DbRelType(this, pEntry.Package.Id, pEntry.Id, pEntry.Name, pEntry.DisplayName, pEntry.Description, pEntry.DescriptionFrom, pEntry.DescriptionTo, pEntry.CardinalityFrom, pEntry.CardinalityTo, pEntry.IsOrderedFrom, pEntry.IsOrderedTo, pEntry.IsExtended);

			m_ptRelTypes[pEntry.Id] = pResult;
			m_ptRelTypeNames[pEntry.Name] = pResult;
		}
		return pResult;
	}

	public override IRelType GetRelTypeById(string id)
	{
		IRelType pResult;
		if (!TryGetRelTypeById(id, out pResult))
		{
			IceNetException.ThrowRelTypeNotFoundById(null, id);
		}
		return pResult;
	}

	/// <summary>
	/// Two-level lookup over m_ptRelTypes and RelTypesById through MapRelTypeEntry.
	/// </summary>
	public override bool TryGetRelTypeById(string id, out IRelType pResult)
	{
		CCheckImpl.CheckParamNotNull("id", id, true);
		pResult = null;
		CModelCache.RelType pEntry;
		if (!m_ptRelTypes.TryGetValue(id, out pResult))
		{
			if (m_pModelCache.RelTypesById.TryGetValue(id, out pEntry))
			{
				pResult = MapRelTypeEntry(pEntry);
			}
		}
		return pResult != null;
	}

	public override IRelType GetRelTypeByName(string name)
	{
		IRelType pResult;
		if (!TryGetRelTypeByName(name, out pResult))
		{
			IceNetException.ThrowRelTypeNotFoundByName(null, name);
		}
		return pResult;
	}

	/// <summary>
	/// Searches m_ptRelTypeNames first, then RelTypesByName.
	/// </summary>
	public override bool TryGetRelTypeByName(string name, out IRelType pResult)
	{
		CCheckImpl.CheckParamNotNull("name", name, true);
		pResult = null;
		CModelCache.RelType pEntry;
		if (!m_ptRelTypeNames.TryGetValue(name, out pResult))
		{
			if (m_pModelCache.RelTypesByName.TryGetValue(name, out pEntry))
			{
				pResult = MapRelTypeEntry(pEntry);
			}
		}
		return pResult != null;
	}

	/// <summary>
	/// Returns relationship types in the cache's enumeration order, each resolved through
	/// GetRelTypeById.
	/// </summary>
	public override IRelType[] GetRelTypes()
	{
		try
		{
			var ptResult = new IRelType[m_pModelCache.RelTypesById.Count];
			int index = 0;
			foreach (CModelCache.RelType pEntry in m_pModelCache.RelTypesById.Values)
			{
				ptResult[index] = GetRelTypeById(pEntry.Id);
				index++;
			}
			return ptResult;
		}
		catch(IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException exc)
		{
			CCheckImpl.LogAndThrow(exc);
			throw;
		}
		catch(Exception exc)
		{
			throw IceNetException.ThrowError(exc);
		}
	}

	public override aqdjtn[] GetRelTypes(
		IObjType pObjType,
		RelDirection direction
		)
	{
		try
		{
			// Indexer access throws KeyNotFoundException for an id missing from the cache. A null
			// pObjType raises NullReferenceException. Both reach the general catch and are wrapped
			// by ThrowError.
			CModelCache.ObjType pEntry = m_pModelCache.ObjTypesById[pObjType.Id];

			// Forward selects RelTypesForward; every other direction value selects
			// RelTypesReverse.
			List<CModelCache.RelType> ptRelTypeEntries = direction == RelDirection.Forward
				? pEntry.RelTypesForward
				: pEntry.RelTypesReverse;

			var ptResult = new aqdjtn[ptRelTypeEntries.Count];
			int index = 0;
			foreach (CModelCache.RelType pRelTypeEntry in ptRelTypeEntries)
			{
				// The cast requires every mapped relationship type to derive from aqdjtn.
				ptResult[index] = (aqdjtn)GetRelTypeById(pRelTypeEntry.Id);
				index++;
			}
			return ptResult;
		}
		catch(IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException exc)
		{
			CCheckImpl.LogAndThrow(exc);
			throw;
		}
		catch(Exception exc)
		{
			throw IceNetException.ThrowError(exc);
		}
	}

	public override void NotifyDeleteRelType(aqdjtn pRelType)
	{
		IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
	}

	public override void NotifyRenameRelType(IRelType pRelType, string oldName, string newName)
	{
		IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
	}

	public override IAttrDef GetObjAttrDefById(string id)
	{
		IAttrDef pResult;
		if (!TryGetObjAttrDefById(id, out pResult))
		{
			IceNetException.ThrowObjAttrDefNotFoundById(null, id);
		}
		return pResult;
	}

	/// <summary>
	/// Attribute definitions have no local map. Each call reads the cache entry, resolves the
	/// owning object type and asks it for the definition by name. An id missing from the cache
	/// returns false, while a cached entry whose owning type cannot be resolved raises not-found
	/// from GetObjTypeById.
	/// </summary>
	public override bool TryGetObjAttrDefById(string id, out IAttrDef pResult)
	{
		CCheckImpl.CheckParamNotNull("id", id, true);
		try
		{
			pResult = null;
			CModelCache.ObjAttrDef pEntry;
			if (m_pModelCache.ObjAttrDefsById.TryGetValue(id, out pEntry))
			{
				pResult = GetObjTypeById(pEntry.ObjType.Id).GetAttrDefByName(pEntry.Name);
			}
			return pResult != null;
		}
		catch(IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException exc)
		{
			CCheckImpl.LogAndThrow(exc);
			throw;
		}
		catch(Exception exc)
		{
			throw IceNetException.ThrowError(exc);
		}
	}

	public override IRelAttrDef GetRelAttrDefById(string id)
	{
		IRelAttrDef pResult;
		if (!TryGetRelAttrDefById(id, out pResult))
		{
			IceNetException.ThrowRelAttrDefNotFoundById(null, id);
		}
		return pResult;
	}

	/// <summary>
	/// Same scheme as TryGetObjAttrDefById, resolving through the owning relationship type.
	/// </summary>
	public override bool TryGetRelAttrDefById(string id, out IRelAttrDef pResult)
	{
		CCheckImpl.CheckParamNotNull("id", id, true);
		try
		{
			pResult = null;
			if (m_pModelCache.RelAttrDefsById.TryGetValue(id, out var pEntry))
			{
				pResult = GetRelTypeById(pEntry.RelType.Id).GetAttrDefByName(pEntry.Name);
			}
			return pResult != null;
		}
		catch(IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException exc)
		{
			CCheckImpl.LogAndThrow(exc);
			throw;
		}
		catch(Exception exc)
		{
			throw IceNetException.ThrowError(exc);
		}
	}

	public override void NotifyDeleteAnnotationObject(aqdjtp pObject)
	{
		IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
	}

	/// <summary>
	/// Collects the ids of the annotation type and its subtypes, keeps the cached annotations whose
	/// Type id is in that set, and maps each one to its target. Distinct removes repeats: two
	/// annotations on one package resolve to the same cached wrapper and yield a single result.
	/// </summary>
	public override IAnnotationTarget[] GetAnnotated(IObjType pAnnotationType)
	{
		CCheckImpl.CheckParamNotNull("pAnnotationType", pAnnotationType);
		CheckMatchingRepository(pAnnotationType);
		try
		{
			// The HashSet keeps the membership test per annotation constant-time instead of
			// scanning the type list.
			HashSet<string> ptTypeIDs = new HashSet<string>(ModelUtils.GetTypeAndAllSubtypes(pAnnotationType, true).Select((type) => type.Id));
			IAnnotationTarget[] ptResult = m_pModelCache.AnnotationsById.Values
				.Where((entry) => ptTypeIDs.Contains(entry.Type.Id))
				.ToArray()
				.Select(GetAnnotationTarget)
				.Distinct()
				.ToArray<IAnnotationTarget>();
			return ptResult;
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException exc)
		{
			CCheckImpl.LogAndThrow(exc);
			throw;
		}
		catch (Exception exc)
		{
			throw IceNetException.ThrowError(exc);
		}
	}

	/// <summary>
	/// Dispatches on the runtime class of Target and resolves it through the matching by-id getter.
	/// The cast to IAnnotationTarget raises InvalidCastException if that wrapper does not implement
	/// it. For an unmatched class, ThrowLogicError is called and pResult is still null.
	/// </summary>
	public IAnnotationTarget GetAnnotationTarget(CModelCache.Annotation pEntry)
	{
		IAnnotationTarget pResult = null;
		if (pEntry.Target is CModelCache.Package pPackageEntry)
		{
			pResult = (IAnnotationTarget)GetPackageById(pPackageEntry.Id);
		}
		else if (pEntry.Target is CModelCache.AttrType pAttrTypeEntry)
		{
			pResult = (IAnnotationTarget)GetAttrTypeById(pAttrTypeEntry.Id);
		}
		else if (pEntry.Target is CModelCache.ObjType pObjTypeEntry)
		{
			pResult = (IAnnotationTarget)GetObjTypeById(pObjTypeEntry.Id);
		}
		else if (pEntry.Target is CModelCache.RelType pRelTypeEntry)
		{
			pResult = (IAnnotationTarget)GetRelTypeById(pRelTypeEntry.Id);
		}
		else if (pEntry.Target is CModelCache.ObjAttrDef pObjAttrDEntry)
		{
			pResult = (IAnnotationTarget)GetObjAttrDefById(pObjAttrDEntry.Id);
		}
		else if (pEntry.Target is CModelCache.RelAttrDef pRelAttrDEntry)
		{
			pResult = (IAnnotationTarget)GetRelAttrDefById(pRelAttrDEntry.Id);
		}
		else
		{
			IceNetException.ThrowLogicError(null, "CRepositoryImpl.GetAnnotationTarget error: CModelCache.Annotation.Target class mismatch.");
		}
		return pResult;
	}

	/// <summary>
	/// Checks m_ptObjects, then AnnotationsById; a hit is wrapped by MapObjectEntry and cached.
	/// </summary>
	public override bool TryGetDatabaseRepositoryById(string id, out IObject pResult)
	{
		CModelCache.Annotation pEntry;
		if (!m_ptObjects.TryGetValue(id, out pResult))
		{
			if (m_pModelCache.AnnotationsById.TryGetValue(id, out pEntry))
			{
				pResult = MapObjectEntry(pEntry);
			}
		}
		return pResult != null;
	}

	/// <summary>
	/// The object type comes from GetObjTypeById and is cast to aqdjrh. That cast holds for
	/// wrappers built by MapObjTypeEntry, and any other type would raise InvalidCastException. The
	/// result is stored only in m_ptObjects.
	/// </summary>
	public IObject MapObjectEntry(CModelCache.Annotation pEntry)
	{
		IObject pResult;
		if (!m_ptObjects.TryGetValue(pEntry.Id, out pResult))
		{
			pResult = new CAnnObjectImpl((aqdjrh)GetObjTypeById(pEntry.Type.Id), pEntry.Id, pEntry.Name, pEntry.Description);

			m_ptObjects[pEntry.Id] = pResult;
		}
		return pResult;
	}

	public override IObject GetObject(AnnotationRecord sAnnotationRecord)
	{
		// Forwards the record's ObjId to the string overload of GetObject.
		return GetObject(sAnnotationRecord.ObjId);
	}

	/// <summary>
	/// Metadata cannot be reset here; the call is rejected through ThrowNotSupported.
	/// </summary>
	public override void ResetMetadata()
	{
		IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
	}

	/// <summary>
	/// Only model instances of aqdjtm carry the flag; another implementation of the interface
	/// causes an implementation-mismatch error.
	/// </summary>
	public override bool IsExtended(IObjType pObjType)
	{
		// The null check and CheckMatchingRepository run before the type test, so a null or
		// foreign-repository argument fails before the mismatch check.
		CCheckImpl.CheckParamNotNull("pObjType", pObjType);
		CheckMatchingRepository(pObjType);

		// as yields null instead of throwing, so the explicit null test turns a wrong
		// implementation into ThrowImplMismatch.
		var pImplObjType = pObjType as aqdjtm;
		if (pImplObjType is null)
		{
			IceNetException.ThrowImplMismatch(null);
		}

		return pImplObjType.yempfq;
	}
	public override void SetExtended(IObjType pObjType, bool isExtended)
	{
		IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
	}

	/// <summary>
	/// Requires a aqdjtk instance; others cause an implementation-mismatch error.
	/// </summary>
	public override bool IsIndexed(IAttrDef pAttrDef)
	{
		CCheckImpl.CheckParamNotNull("pAttrDef", pAttrDef);
		CheckMatchingRepository(pAttrDef);

		// Same order as IsExtended: null check, repository match, then the implementation-type
		// test.
		var pImplAttrDef = pAttrDef as aqdjtk;
		if (pImplAttrDef is null)
		{
			IceNetException.ThrowImplMismatch(null);
		}

		return pImplAttrDef.rrapfk;
	}

	public override void SetIndexed(IAttrDef pAttrDef, bool isIndexed)
	{
		IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
	}

	/// <summary>
	/// Requires a aqdjtn instance; others cause an implementation-mismatch error.
	/// </summary>
	public override bool IsExtended(IRelType pRelType)
	{
		CCheckImpl.CheckParamNotNull("pRelType", pRelType);
		CheckMatchingRepository(pRelType);

		// A relationship type from another implementation is reported through ThrowImplMismatch
		// rather than an invalid cast.
		var pImplRelType = pRelType as aqdjtn;
		if (pImplRelType is null)
		{
			IceNetException.ThrowImplMismatch(null);
		}

		return pImplRelType.rcgyxt;
	}
	public override void SetExtended(IRelType pRelType, bool isExtended)
	{
		IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
	}

	/// <summary>
	/// Requires a aqdjtl instance; others cause an implementation-mismatch error.
	/// </summary>
	public override bool IsIndexed(IRelAttrDef pAttrDef)
	{
		CCheckImpl.CheckParamNotNull("pAttrDef", pAttrDef);
		CheckMatchingRepository(pAttrDef);

		// The attribute-definition variant of the same checks, requiring aqdjtl before reading its
		// flag.
		var pImplRelAttrDef = pAttrDef as aqdjtl;
		if (pImplRelAttrDef is null)
		{
			IceNetException.ThrowImplMismatch(null);
		}

		return pImplRelAttrDef.uurgvg;
	}

	public override void SetIndexed(IRelAttrDef pAttrDef, bool isIndexed)
	{
		IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
	}
	/// <summary>
	/// The cached model is never editable.
	/// </summary>
	public override bool IsXpmAvailable
	{
		get { return false; }
	}

	/// <summary>
	/// Package dependencies are always enforced.
	/// </summary>
	public override bool IsXpmEnabled
	{
		get { return true; }
	}
}
