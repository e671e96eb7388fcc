namespace RaltaDor.IceNet.CoreImpl.Model.Database;

using System;
using System.Collections.Generic;
using System.Linq;

using Core;
using Core.Base;
using Core.Database;
using Core.Database.Implementation;
using Core.Model;
using Core.Model.Base;
using Core.Model.Implementation;
using Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;
using Model.Base;

/// <summary>
/// Read-only repository over a CModelCache. Live elements are created lazily on first lookup and
/// then shared; create, rename, delete and flag setters always throw.
/// </summary>
public class CRepositoryImpl : CRepositoryBaseImpl
{
	private readonly IModelImplRegistry m_pImplRegistry;

	/// Model cache.
	internal readonly CModelCache m_pModelCache;

	// Package Ids map: PackageId.Id -> CPackage.
	private readonly Dictionary<string, IPackage> m_ptPackages = new Dictionary<string, IPackage>();

	// Package Names map: PackageId.Name -> CPackage.
	private readonly Dictionary<string, IPackage> m_ptPackageNames = new Dictionary<string, IPackage>();

	// Attribute-type Ids map: AttributeId.Id -> CAttrType.
	private readonly Dictionary<string, IAttrType> m_ptAttrTypes = new Dictionary<string, IAttrType>();

	// Attribute-type Names map: AttributeId.Name -> CAttrType.
	private readonly Dictionary<string, IAttrType> m_ptAttrTypeNames = new Dictionary<string, IAttrType>();

	// Object-type Ids map: ObjTypeId.Id -> CObjType.
	private readonly Dictionary<string, IObjType> m_ptObjTypes = new Dictionary<string, IObjType>();

	// Object-type Names map: ObjTypeId.Name -> CObjType.
	private readonly Dictionary<string, IObjType> m_ptObjTypeNames = new Dictionary<string, IObjType>();

	// Relationship-type Ids map: RelTypeId.Id -> CRelType.
	private readonly Dictionary<string, IRelType> m_ptRelTypes = new Dictionary<string, IRelType>();

	// Relationship-type Names map: RelTypeId.Name -> CRelType.
	private readonly Dictionary<string, IRelType> m_ptRelTypeNames = new Dictionary<string, IRelType>();

	// Object Ids map: ObjectId.Id -> CObject.
	private readonly Dictionary<string, IObject> m_ptObjects = new Dictionary<string, IObject>();

	public CRepositoryImpl(
		IDatabase pDatabase,
		DateTime runtimeTimeStamp,
		CImplRegistry pImplRegistry,
		CModelCache pModelCache,
		CSqlBridge pSqlBridge,
		RequestVaultProtocol dRequestVaultProtocol,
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

	public override IModelImplRegistry Registry
	{
		get { return m_pImplRegistry; }
	}

	/// <summary>
	/// Buffer ids are reset on every mapped package and type before the tables are cleared, because
	/// the tables are the only record of which instances were handed out. After clearing, the next
	/// lookup builds fresh instances from the model cache. Objects in m_ptObjects are not touched
	/// here.
	/// </summary>
	protected override void ResetBufferDerived()
	{
		foreach (CPackage pPackage in m_ptPackages.Values)
		{
			pPackage.ResetBufferId();
		}

		foreach (CAttrType pAttrType in m_ptAttrTypes.Values)
		{
			pAttrType.ResetBufferId();
		}

		foreach (CObjType pObjType in m_ptObjTypes.Values)
		{
			pObjType.ResetBufferId();
		}

		foreach (CRelType pRelType in m_ptRelTypes.Values)
		{
			pRelType.ResetBufferId();
		}

		m_ptPackages.Clear();
		m_ptPackageNames.Clear();
		m_ptAttrTypes.Clear();
		m_ptAttrTypeNames.Clear();
		m_ptObjTypes.Clear();
		m_ptObjTypeNames.Clear();
		m_ptRelTypes.Clear();
		m_ptRelTypeNames.Clear();
	}

	public override CAttrType MapAttrTypeRecord(AttrTypeRecord sRecord)
	{
		throw IceNetException.ThrowNotImplemented(null, CSI.GetCurrentMethodName());
	}

	public override CObjType MapObjTypeRecord(ObjTypeRecord sRecord)
	{
		throw IceNetException.ThrowNotImplemented(null, CSI.GetCurrentMethodName());
	}

	public override CRelType MapRelTypeRecord(RelTypeRecord sRecord)
	{
		throw IceNetException.ThrowNotImplemented(null, CSI.GetCurrentMethodName());
	}

	public override IPackage CreatePackage(string name, string displayName, string description, string version)
	{
		throw IceNetException.ThrowNotImplemented(null, CSI.GetCurrentMethodName());
	}
	public override IPackage GetPackageById(string id)
	{
		IPackage pResult;
		if (!TryGetPackageById(id, out pResult))
		{
			IceNetException.ThrowPackageNotFoundById(null, id);
		}
		return pResult;
	}

	public override bool TryGetPackageById(string id, out IPackage pResult)
	{
		CSI.CheckNotNull("id", id, true);

		pResult = null;
		CPackageEntry pPackageEntry;
		// The local table is checked first so a package already mapped is returned as the same
		// instance; the model cache is consulted only on a miss. An id unknown to both leaves
		// pResult null and the method returns false.
		if (!m_ptPackages.TryGetValue(id, out pResult))
		{
			if (m_pModelCache.m_ptPackages.TryGetValue(id, out pPackageEntry))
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

	public override bool TryGetPackageByName(string name, out IPackage pResult)
	{
		CSI.CheckNotNull("name", name, true);

		pResult = null;
		CPackageEntry pPackageEntry;
		// Looking up by name uses the name table, which MapPackageEntry fills together with the id
		// table, so a package mapped by id is also found here by name.
		if (!m_ptPackageNames.TryGetValue(name, out pResult))
		{
			if (m_pModelCache.m_ptPackageNames.TryGetValue(name, out pPackageEntry))
			{
				pResult = MapPackageEntry(pPackageEntry);
			}
		}
		return pResult != null;
	}

	public override IPackage[] GetPackages()
	{
		// Runtime errors pass through unchanged, database errors go through the shared handler
		// before being rethrown, and anything else is wrapped by ThrowError.
		try
		{
			// The array is sized from the cache count and each slot is filled through
			// GetPackageById, which maps missing instances as a side effect; the result keeps the
			// cache's enumeration order.
			var ptResult = new IPackage[m_pModelCache.m_ptPackages.Count];
			int index = 0;
			foreach (CPackageEntry pPackageEntry in m_pModelCache.m_ptPackages.Values)
			{
				ptResult[index] = GetPackageById(pPackageEntry.Id);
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
			CSI.HandleError(exc);
			throw;
		}
		catch(Exception exc)
		{
			throw IceNetException.ThrowError(exc);
		}
	}

	/// <summary>
	/// Throws a not-found error when the id is absent from the model cache rather than returning an
	/// empty array; a package with no successors gives an empty array.
	/// </summary>
	public override IPackage[] GetPackageSuccessors(string packageId)
	{
		try
		{
			CPackageEntry pEntry;
			if (!m_pModelCache.m_ptPackages.TryGetValue(packageId, out pEntry))
			{
				IceNetException.ThrowPackageNotFoundById(null, packageId);
			}
			var ptResult = new IPackage[pEntry.m_ptPackageSuccessors.Count];
			int index = 0;
			foreach (CPackageEntry pSuccessorEntry in pEntry.m_ptPackageSuccessors)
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
			// A database not-found error is turned into a package-not-found error carrying the
			// first internal error value; other database errors go through the generic handler.
			CSI.HandleError(exc, DatabaseImplErrorCode.ObjectNotFound, () => IceNetException.ThrowPackageNotFoundById(exc, exc.InternalErrorValues[0]));
			CSI.HandleError(exc);
			throw;
		}
		catch(Exception exc)
		{
			throw IceNetException.ThrowError(exc);
		}
	}

	/// <summary>
	/// Same rules as GetPackageSuccessors, walking the predecessor list instead.
	/// </summary>
	public override IPackage[] GetPackagePredecessors(string packageId)
	{
		try
		{
			CPackageEntry pEntry;
			if (!m_pModelCache.m_ptPackages.TryGetValue(packageId, out pEntry))
			{
				IceNetException.ThrowPackageNotFoundById(null, packageId);
			}
			var ptResult = new IPackage[pEntry.m_ptPackagePredecessors.Count];
			int index = 0;
			foreach (CPackageEntry pPredecessorEntry in pEntry.m_ptPackagePredecessors)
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
			CSI.HandleError(exc, DatabaseImplErrorCode.ObjectNotFound, () => IceNetException.ThrowPackageNotFoundById(exc, exc.InternalErrorValues[0]));
			CSI.HandleError(exc);
			throw;
		}
		catch(Exception exc)
		{
			throw IceNetException.ThrowError(exc);
		}
	}

	/// <summary>
	/// Maps one cached package entry to at most one live package, keyed by its id. Both the id and
	/// name tables are filled together so later lookups by either key return this instance; if two
	/// entries shared a name, the later one would replace the earlier one in the name table only.
	/// </summary>
	public IPackage MapPackageEntry(CPackageEntry pPackageEntry)
	{
		IPackage pResult;
		if (!m_ptPackages.TryGetValue(pPackageEntry.Id, out pResult))
		{
			pResult = new CCachedPackage(this, pPackageEntry.Id, pPackageEntry.Name, pPackageEntry.DisplayName, pPackageEntry.Description, pPackageEntry.Version);

			m_ptPackages[pPackageEntry.Id] = pResult;
			m_ptPackageNames[pPackageEntry.Name] = pResult;
		}
		return pResult;
	}

	public override void DeletePackage(CPackage pPackage)
	{
		IceNetException.ThrowNotSupported(null, CSI.GetCurrentMethodName());
	}

	public override void SetPackageName(IPackage pPackage, string oldName, string newName)
	{
		IceNetException.ThrowNotSupported(null, CSI.GetCurrentMethodName());
	}

	public override IAttrType CreateAttrType(string name, string displayName, string description, AttrValueType valueType, string uom, string rangeSpec, IPackage pPackage)
	{
		throw IceNetException.ThrowNotImplemented(null, CSI.GetCurrentMethodName());
	}

	/// <summary>
	/// Maps an attribute-type entry once per id and records it under both id and name, following
	/// the same rule as MapPackageEntry.
	/// </summary>
	public IAttrType MapAttrTypeEntry(CAttrTypeEntry pEntry)
	{
		IAttrType pResult;
		if (!m_ptAttrTypes.TryGetValue(pEntry.m_sId, out pResult))
		{
			pResult = new CCachedAttrType(this, pEntry.m_sPackageId.Id, pEntry.m_sId, pEntry.m_sName, pEntry.m_sDisplayName, pEntry.m_sDescription, pEntry.m_sValueType, pEntry.m_sUom, pEntry.m_sRangeSpec);

			m_ptAttrTypes[pEntry.m_sId] = pResult;
			m_ptAttrTypeNames[pEntry.m_sName] = pResult;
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

	public override bool TryGetAttrTypeById(string id, out IAttrType pResult)
	{
		CSI.CheckNotNull("id", id, true);
		pResult = null;
		CAttrTypeEntry pEntry;
		if (!m_ptAttrTypes.TryGetValue(id, out pResult))
		{
			if (m_pModelCache.m_ptAttrTypes.TryGetValue(id, out pEntry))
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

	public override bool TryGetAttrTypeByName(string name, out IAttrType pResult)
	{
		CSI.CheckNotNull("name", name, true);

		pResult = null;
		CAttrTypeEntry pEntry;
		if (!m_ptAttrTypeNames.TryGetValue(name, out pResult))
		{
			if (m_pModelCache.m_ptAttrTypeNames.TryGetValue(name, out pEntry))
			{
				pResult = MapAttrTypeEntry(pEntry);
			}
		}
		return pResult != null;
	}

	public override IAttrType[] GetAttrTypes()
	{
		try
		{
			var ptResult = new IAttrType[m_pModelCache.m_ptAttrTypes.Count];
			int index = 0;
			foreach (CAttrTypeEntry pEntry in m_pModelCache.m_ptAttrTypes.Values)
			{
				ptResult[index] = GetAttrTypeById(pEntry.m_sId);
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
			CSI.HandleError(exc);
			throw;
		}
		catch(Exception exc)
		{
			throw IceNetException.ThrowError(exc);
		}
	}

	public override void DeleteAttrType(CAttrType pAttrType)
	{
		IceNetException.ThrowNotSupported(null, CSI.GetCurrentMethodName());
	}

	public override void SetAttrTypeName(IAttrType pAttrType, string oldName, string newName)
	{
		IceNetException.ThrowNotSupported(null, CSI.GetCurrentMethodName());
	}

	public override IObjType CreateObjType(string name, string displayName, string description, bool isAbstract, IPackage pPackage)
	{
		throw IceNetException.ThrowNotImplemented(null, CSI.GetCurrentMethodName());
	}

	/// <summary>
	/// Maps an object-type entry once per id; the extended and root flags are taken from the cache
	/// entry at that moment and are not refreshed while the instance stays in the table.
	/// </summary>
	public IObjType MapObjTypeEntry(CObjTypeEntry pEntry)
	{
		IObjType pResult;
		if (!m_ptObjTypes.TryGetValue(pEntry.m_sId, out pResult))
		{
			pResult = new CCachedObjType(this, pEntry.m_sPackageId.Id, pEntry.m_sId, pEntry.m_sName, pEntry.m_sDisplayName, pEntry.m_sDescription, pEntry.m_sIsAbstract, pEntry.m_bIsExtended, pEntry.m_bIsRoot);

			m_ptObjTypes[pEntry.m_sId] = pResult;
			m_ptObjTypeNames[pEntry.m_sName] = pResult;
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

	public override bool TryGetObjTypeById(string id, out IObjType pResult)
	{
		CSI.CheckNotNull("id", id, true);

		pResult = null;
		CObjTypeEntry pEntry;
		if (!m_ptObjTypes.TryGetValue(id, out pResult))
		{
			if (m_pModelCache.m_ptObjTypes.TryGetValue(id, out pEntry))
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

	public override bool TryGetObjTypeByName(string name, out IObjType pResult)
	{
		CSI.CheckNotNull("name", name, true);

		pResult = null;
		CObjTypeEntry pEntry;
		if (!m_ptObjTypeNames.TryGetValue(name, out pResult))
		{
			if (m_pModelCache.m_ptObjTypeNames.TryGetValue(name, out pEntry))
			{
				pResult = MapObjTypeEntry(pEntry);
			}
		}
		return pResult != null;
	}

	/// <summary>
	/// Selects object types by role. All ignores objTypeId; Proper returns the direct subtypes of
	/// "Core.Object" and also ignores objTypeId; Derived returns the supertypes of the given type;
	/// Base returns its subtypes. A role not listed here returns null.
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
					ptResult = new IObjType[m_pModelCache.m_ptObjTypes.Count];
					int index = 0;
					foreach (CObjTypeEntry pEntry in m_pModelCache.m_ptObjTypes.Values)
					{
						ptResult[index] = GetObjTypeById(pEntry.m_sId);
						index++;
					}
					break;
				}
				case ObjTypeRole.Proper:
					{
					CObjTypeEntry pRootEntry;
					// The root type is looked up by its fixed name, so a cache without
					// "Core.Object" makes this role throw a not-found-by-name error.
					if (!m_pModelCache.m_ptObjTypeNames.TryGetValue("Core.Object", out pRootEntry))
					{
						IceNetException.ThrowObjTypeNotFoundByName(null, "Core.Object");
					}
					ptResult = new IObjType[pRootEntry.m_ptSubtypes.Count];
					int subIndex = 0;
					foreach (CObjTypeEntry pSubEntry in pRootEntry.m_ptSubtypes)
					{
						ptResult[subIndex] = GetObjTypeById(pSubEntry.m_sId);
						subIndex++;
					}
					break;
				}
				case ObjTypeRole.Derived:
					{
					CObjTypeEntry pEntry;
					if (!m_pModelCache.m_ptObjTypes.TryGetValue(objTypeId, out pEntry))
					{
						IceNetException.ThrowObjTypeNotFoundById(null, objTypeId);
					}
					ptResult = new IObjType[pEntry.m_ptSupertypes.Count];
					int index = 0;
					foreach (CObjTypeEntry pSuperEntry in pEntry.m_ptSupertypes)
					{
						ptResult[index] = GetObjTypeById(pSuperEntry.m_sId);
						index++;
					}
					break;
				}
				case ObjTypeRole.Base:
					{
					CObjTypeEntry pEntry;
					if (!m_pModelCache.m_ptObjTypes.TryGetValue(objTypeId, out pEntry))
					{
						IceNetException.ThrowObjTypeNotFoundById(null, objTypeId);
					}
					ptResult = new IObjType[pEntry.m_ptSubtypes.Count];
					int index = 0;
					foreach (CObjTypeEntry pSubEntry in pEntry.m_ptSubtypes)
					{
						ptResult[index] = GetObjTypeById(pSubEntry.m_sId);
						index++;
					}
					break;
				}
			}
			return ptResult;
		}
		catch(IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException exc)
		{
			CSI.HandleError(exc);
			throw;
		}
		catch(Exception exc)
		{
			throw IceNetException.ThrowError(exc);
		}
	}

	public override IObjType GetRootObjType()
	{
		return GetObjTypeByName("Core.Object");
	}

	public override IObjType[] GetObjTypes()
	{
		// The id is unused by the All role, so an empty string is passed.
		return GetObjTypes(ObjTypeRole.All, string.Empty);
	}

	/// <summary>
	/// Passes the Derived role, which walks the supertypes of the given type.
	/// </summary>
	public override IObjType[] GetProperObjTypes(string id)
	{
		return GetObjTypes(ObjTypeRole.Derived, id);
	}

	/// <summary>
	/// Passes the Base role, which walks the subtypes of the given type.
	/// </summary>
	public override IObjType[] GetDerivedObjTypes(string id)
	{
		return GetObjTypes(ObjTypeRole.Base, id);
	}

	public override void DeleteObjType(CObjType pObjType)
	{
		IceNetException.ThrowNotSupported(null, CSI.GetCurrentMethodName());
	}

	public override void SetObjTypeName(IObjType pObjType, string oldName, string newName)
	{
		IceNetException.ThrowNotSupported(null, CSI.GetCurrentMethodName());
	}

	public override IRelType CreateRelType(string name, string displayName, string description, string descrRoleFrom, string descrRoleTo, Cardinality cardFrom, Cardinality cardTo, bool isOrderedFrom, bool isOrderedTo, IPackage pPackage)
	{
		throw IceNetException.ThrowNotImplemented(null, CSI.GetCurrentMethodName());
	}

	/// <summary>
	/// Maps a relationship-type entry once per id and records it under both id and name.
	/// </summary>
	public IRelType MapRelTypeEntry(CRelTypeEntry pEntry)
	{
		IRelType pResult;
		if (!m_ptRelTypes.TryGetValue(pEntry.m_sId, out pResult))
		{
			pResult = new CCachedRelType(this, pEntry.m_sPackageId.Id, pEntry.m_sId, pEntry.m_sName, pEntry.m_sDisplayName, pEntry.m_sDescription, pEntry.m_sDescrRoleFrom, pEntry.m_sDescrRoleTo, pEntry.m_sCardFrom, pEntry.m_sCardTo, pEntry.m_sIsOrderedFrom, pEntry.m_sIsOrderedTo, pEntry.m_sIsExtended);

			m_ptRelTypes[pEntry.m_sId] = pResult;
			m_ptRelTypeNames[pEntry.m_sName] = pResult;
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

	public override bool TryGetRelTypeById(string id, out IRelType pResult)
	{
		CSI.CheckNotNull("id", id, true);
		pResult = null;
		CRelTypeEntry pEntry;
		if (!m_ptRelTypes.TryGetValue(id, out pResult))
		{
			if (m_pModelCache.m_ptRelTypes.TryGetValue(id, out pEntry))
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

	public override bool TryGetRelTypeByName(string name, out IRelType pResult)
	{
		CSI.CheckNotNull("name", name, true);
		pResult = null;
		CRelTypeEntry pEntry;
		if (!m_ptRelTypeNames.TryGetValue(name, out pResult))
		{
			if (m_pModelCache.m_ptRelTypeNames.TryGetValue(name, out pEntry))
			{
				pResult = MapRelTypeEntry(pEntry);
			}
		}
		return pResult != null;
	}

	public override IRelType[] GetRelTypes()
	{
		try
		{
			var ptResult = new IRelType[m_pModelCache.m_ptRelTypes.Count];
			int index = 0;
			foreach (CRelTypeEntry pEntry in m_pModelCache.m_ptRelTypes.Values)
			{
				ptResult[index] = GetRelTypeById(pEntry.m_sId);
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
			CSI.HandleError(exc);
			throw;
		}
		catch(Exception exc)
		{
			throw IceNetException.ThrowError(exc);
		}
	}

	public override CRelType[] GetRelTypes(
		IObjType pObjType,
		RelDirection direction
		)
	{
		try
		{
			// The indexer throws KeyNotFoundException for an object type unknown to the cache; it
			// falls to the last catch and is wrapped by ThrowError.
			CObjTypeEntry pEntry = m_pModelCache.m_ptObjTypes[pObjType.Id];

			// Outgoing selects relationship types for which the object type is the source; every
			// other direction selects those for which it is the target.
			List<CRelTypeEntry> ptRelTypeEntries = direction == RelDirection.Outgoing
				? pEntry.m_ptSourceRelTypes
				: pEntry.m_ptTargetRelTypes;

			var ptResult = new CRelType[ptRelTypeEntries.Count];
			int index = 0;
			foreach (CRelTypeEntry pRelTypeEntry in ptRelTypeEntries)
			{
				// The cast requires every mapped relationship type to derive from CRelType.
				ptResult[index] = (CRelType)GetRelTypeById(pRelTypeEntry.m_sId);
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
			CSI.HandleError(exc);
			throw;
		}
		catch(Exception exc)
		{
			throw IceNetException.ThrowError(exc);
		}
	}

	public override void DeleteRelType(CRelType pRelType)
	{
		IceNetException.ThrowNotSupported(null, CSI.GetCurrentMethodName());
	}

	public override void SetRelTypeName(IRelType pRelType, string oldName, string newName)
	{
		IceNetException.ThrowNotSupported(null, CSI.GetCurrentMethodName());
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
	/// The attribute definition is reached through its owning object type and its name there, so
	/// the owning type is mapped first and must exist; an unknown attribute id returns false
	/// without throwing.
	/// </summary>
	public override bool TryGetObjAttrDefById(string id, out IAttrDef pResult)
	{
		CSI.CheckNotNull("id", id, true);
		try
		{
			pResult = null;
			CObjTypeAttrEntry pEntry;
			if (m_pModelCache.m_ptObjTypeAttrs.TryGetValue(id, out pEntry))
			{
				pResult = GetObjTypeById(pEntry.m_target.m_sId).GetAttrDefByName(pEntry.m_sTargetName);
			}
			return pResult != null;
		}
		catch(IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException exc)
		{
			CSI.HandleError(exc);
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
	/// Same rules as TryGetObjAttrDefById, going through the owning relationship type.
	/// </summary>
	public override bool TryGetRelAttrDefById(string id, out IRelAttrDef pResult)
	{
		CSI.CheckNotNull("id", id, true);
		try
		{
			pResult = null;
			if (m_pModelCache.m_ptRelTypeAttrs.TryGetValue(id, out var pEntry))
			{
				pResult = GetRelTypeById(pEntry.m_target.m_sId).GetAttrDefByName(pEntry.m_sTargetName);
			}
			return pResult != null;
		}
		catch(IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException exc)
		{
			CSI.HandleError(exc);
			throw;
		}
		catch(Exception exc)
		{
			throw IceNetException.ThrowError(exc);
		}
	}

	public override void DeleteObject(CObject pObject)
	{
		IceNetException.ThrowNotSupported(null, CSI.GetCurrentMethodName());
	}

	public override IAnnotationTarget[] GetAnnotated(IObjType pAnnotationType)
	{
		CSI.CheckNotNull("pAnnotationType", pAnnotationType);
		CheckRuntime(pAnnotationType);
		try
		{
			// The set holds the ids of the annotation type and every type derived from it, so a
			// target annotated with a subtype is also returned; it is built once so each cache
			// entry costs one hash lookup.
			HashSet<string> ptTypeIDs = new HashSet<string>(pAnnotationType.GetDerivedTransitive(true).Select((type) => type.Id));
			// Entries are filtered first, then each matching entry is mapped to its target
			// element; Distinct collapses targets annotated more than once, because each target
			// maps to one shared instance.
			IAnnotationTarget[] ptResult = m_pModelCache.m_ptAnnotationTargets.Values
				.Where((entry) => ptTypeIDs.Contains(entry.m_pObjType.m_sId))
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
			CSI.HandleError(exc);
			throw;
		}
		catch (Exception exc)
		{
			throw IceNetException.ThrowError(exc);
		}
	}

	/// <summary>
	/// Dispatches on the runtime class of the cached target and resolves it through the matching
	/// by-id getter, so the result is the shared mapped instance. Any other target class is a logic
	/// error.
	/// </summary>
	public IAnnotationTarget GetAnnotationTarget(CAnnotationCacheEntry pEntry)
	{
		IAnnotationTarget pResult = null;
		if (pEntry.m_pTarget is CPackageEntry pPackageEntry)
		{
			pResult = GetPackageById(pPackageEntry.Id);
		}
		else if (pEntry.m_pTarget is CAttrTypeEntry pAttrTypeEntry)
		{
			pResult = GetAttrTypeById(pAttrTypeEntry.m_sId);
		}
		else if (pEntry.m_pTarget is CObjTypeEntry pObjTypeEntry)
		{
			pResult = GetObjTypeById(pObjTypeEntry.m_sId);
		}
		else if (pEntry.m_pTarget is CRelTypeEntry pRelTypeEntry)
		{
			pResult = GetRelTypeById(pRelTypeEntry.m_sId);
		}
		else if (pEntry.m_pTarget is CObjTypeAttrEntry pObjAttrDEntry)
		{
			pResult = GetObjAttrDefById(pObjAttrDEntry.m_sId);
		}
		else if (pEntry.m_pTarget is CRelTypeAttrEntry pRelAttrDEntry)
		{
			pResult = GetRelAttrDefById(pRelAttrDEntry.m_sId);
		}
		else
		{
			IceNetException.ThrowLogicError(null, "CRepositoryImpl.GetAnnotationTarget error: CAnnotationCacheEntry.m_pTarget class mismatch.");
		}
		return pResult;
	}

	public override bool TryGetObject(string id, out IObject pResult)
	{
		CAnnotationCacheEntry pEntry;
		if (!m_ptObjects.TryGetValue(id, out pResult))
		{
			if (m_pModelCache.m_ptAnnotationTargets.TryGetValue(id, out pEntry))
			{
				pResult = MapObjectEntry(pEntry);
			}
		}
		return pResult != null;
	}

	/// <summary>
	/// Objects are keyed by annotation-target id and built with the object type resolved by id, so
	/// this throws when the entry's object type is not in the model cache.
	/// </summary>
	public IObject MapObjectEntry(CAnnotationCacheEntry pEntry)
	{
		IObject pResult;
		if (!m_ptObjects.TryGetValue(pEntry.Id, out pResult))
		{
			pResult = new CCachedObject((CObjType)GetObjTypeById(pEntry.m_pObjType.m_sId), pEntry.Id, pEntry.m_sArchiveId, pEntry.m_sSplitId);

			m_ptObjects[pEntry.Id] = pResult;
		}
		return pResult;
	}

	public override IObject GetObject(AnnotationRecord sAnnotationRecord)
	{
		return GetObject(sAnnotationRecord.ObjId);
	}

	public override void DeleteObjects()
	{
		IceNetException.ThrowNotSupported(null, CSI.GetCurrentMethodName());
	}

	/// <summary>
	/// Only model instances of CObjType carry the flag; another implementation of the interface
	/// causes an implementation-mismatch error.
	/// </summary>
	public override bool IsExtended(IObjType pObjType)
	{
		CSI.CheckNotNull("pObjType", pObjType);
		CheckRuntime(pObjType);

		var pImplObjType = pObjType as CObjType;
		if (pImplObjType is null)
		{
			IceNetException.ThrowImplMismatch(null);
		}

		return pImplObjType.m_bIsExtended;
	}
	public override void SetExtended(IObjType pObjType, bool isExtended)
	{
		IceNetException.ThrowNotSupported(null, CSI.GetCurrentMethodName());
	}

	/// <summary>
	/// Requires a CAttrDef instance; others cause an implementation-mismatch error.
	/// </summary>
	public override bool IsIndexed(IAttrDef pAttrDef)
	{
		CSI.CheckNotNull("pAttrDef", pAttrDef);
		CheckRuntime(pAttrDef);

		var pImplAttrDef = pAttrDef as CAttrDef;
		if (pImplAttrDef is null)
		{
			IceNetException.ThrowImplMismatch(null);
		}

		return pImplAttrDef.m_bIsIndexed;
	}

	public override void SetIndexed(IAttrDef pAttrDef, bool isIndexed)
	{
		IceNetException.ThrowNotSupported(null, CSI.GetCurrentMethodName());
	}

	/// <summary>
	/// Requires a CRelType instance; others cause an implementation-mismatch error.
	/// </summary>
	public override bool IsExtended(IRelType pRelType)
	{
		CSI.CheckNotNull("pRelType", pRelType);
		CheckRuntime(pRelType);

		var pImplRelType = pRelType as CRelType;
		if (pImplRelType is null)
		{
			IceNetException.ThrowImplMismatch(null);
		}

		return pImplRelType.m_bIsExtended;
	}
	public override void SetExtended(IRelType pRelType, bool isExtended)
	{
		IceNetException.ThrowNotSupported(null, CSI.GetCurrentMethodName());
	}

	/// <summary>
	/// Requires a CRelAttrDef instance; others cause an implementation-mismatch error.
	/// </summary>
	public override bool IsIndexed(IRelAttrDef pAttrDef)
	{
		CSI.CheckNotNull("pAttrDef", pAttrDef);
		CheckRuntime(pAttrDef);

		var pImplRelAttrDef = pAttrDef as CRelAttrDef;
		if (pImplRelAttrDef is null)
		{
			IceNetException.ThrowImplMismatch(null);
		}

		return pImplRelAttrDef.m_bIsIndexed;
	}

	public override void SetIndexed(IRelAttrDef pAttrDef, bool isIndexed)
	{
		IceNetException.ThrowNotSupported(null, CSI.GetCurrentMethodName());
	}
	/// <summary>
	/// The cached model is never checked out.
	/// </summary>
	public override bool IsCheckedOut
	{
		get { return false; }
	}

	/// <summary>
	/// Always reports being in a transaction.
	/// </summary>
	public override bool IsInTransaction
	{
		get { return true; }
	}
}
