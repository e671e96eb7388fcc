/*
 * Represents one stored attribute type and keeps a local copy of its fields, which every change
 * writes to the repository database first and then to memory. The name, display name, description,
 * unit and range setters all go through one method that validates the five values and updates them
 * together. Enum values are read from the database on first use, cached, and kept in step by the
 * add and remove methods. Moving, deleting and editing first check that the owning package may be
 * modified. Database errors are translated into model errors by code, and other exceptions are
 * wrapped as runtime errors.
 */
using RaltaDor.IceNet.CoreImpl.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Model.Base;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
	[System.Diagnostics.DebuggerDisplay("Name:[{Name}], Id:[{Id}]")]
	public class AttrType : aqdjtj, IAttrType, IAnnotationTarget
	{
		/// <summary>
		/// Invalidation sets IsValid to false and drops the enum cache and the repository
		/// reference, so members that reach the repository no longer have one.
		/// </summary>
		void aqdjtj.Invalidate() => OnObjectPropertiesAndPackageUnloaded();
		public string id;
		public string name;
		public string displayName;
		public string description;
		public bool isValid;
		public AttrValueType valueType;
		public string uom;
		public string rangeSpec;
		/// <summary>
		/// Null until GetEnumValues first loads the list; enumValuesLoaded, not a null check,
		/// decides whether the database is read again.
		/// </summary>
		public List<string> enumValues;
		public bool enumValuesLoaded;
		/// <summary>
		/// Changed only by MoveToPackage, and only after the database move returns.
		/// </summary>
		public string packageId;
		public aqdjtv repository;

		/// <summary>
		/// A new instance starts valid, with the enum cache empty and marked as not loaded.
		/// </summary>
		public AttrType(aqdjtv pRepository, string packId, string id, string name, string displayName, string description,
			AttrValueType valueType, string uom, string rangeSpec)
		{
			this.id = id;
			this.name = name;
			this.displayName = displayName;
			this.description = description;
			this.isValid = true;
			this.valueType = valueType;
			this.uom = uom;
			this.rangeSpec = rangeSpec;
			this.enumValues = null;
			this.enumValuesLoaded = false;
			this.packageId = packId;
			this.repository = pRepository;
		}

		#region IAttrType members

		public String Id
		{
			get
			{
				return this.id;
			}
		}
		public String Name
		{
			get
			{
				return this.name;
			}
			// The other four fields are passed through unchanged, so the update method validates
			// and stores all five values as one set.
			set
			{
				OnModifyNamePropertiesUom(value, this.displayName, this.description, this.uom, this.rangeSpec);
			}
		}
		public String DisplayName
		{
			get
			{
				return this.displayName;
			}
			set
			{
				OnModifyNamePropertiesUom(this.name, value, this.description, this.uom, this.rangeSpec);
			}
		}
		public String Description
		{
			get
			{
				return this.description;
			}
			set
			{
				OnModifyNamePropertiesUom(this.name, this.displayName, value, this.uom, this.rangeSpec);
			}
		}
		public IPackage Package
		{
			get
			{
				return this.GetPackage();
			}
		}
		public Boolean IsValid
		{
			get
			{
				return this.isValid;
			}
		}
		public void OnObjectPropertiesAndPackageUnloaded()
		{
			this.isValid = false;
			this.enumValues = null;
			this.repository = null;
		}
		public AttrValueType ValueType
		{
			get
			{
				return this.valueType;
			}
			// Assigning the current value is accepted and does nothing; any other value throws.
			set
			{
				// The value type of a stored attribute type cannot be changed.
				if (value != this.valueType)
				{
					ExceptionHelper.ThrowRuntimeError1001(null, "Attribute value types cannot be changed.");
				}
			}
		}
		public String Uom
		{
			get
			{
				return this.uom;
			}
			set
			{
				this.OnModifyNamePropertiesUom(this.name, this.displayName, this.description, value, this.rangeSpec);
			}
		}
		public String RangeSpec
		{
			get
			{
				return this.rangeSpec;
			}
			set
			{
				this.OnModifyNamePropertiesUom(this.name, this.displayName, this.description, this.uom, value);
			}
		}
		/// <summary>
		/// The package is looked up by id on every call rather than held as a reference.
		/// </summary>
		public IPackage GetPackage()
		{
			return this.repository.GetPackageById(this.packageId);
		}
		/// <summary>
		/// Checks run in this order: non-null argument, same repository, both the old and new
		/// package modifiable, then dependency rules. Only after that is the database updated.
		/// </summary>
		public void MoveToPackage(IPackage pPackage)
		{
			ArgHelper.AssertNotNull("pPackage", pPackage);
			Repository.CheckMatchingRepository(pPackage);

			ArgHelper.AssertObjectModification(Package);
			ArgHelper.AssertObjectModification(pPackage);

			repository.Dependencies.VerifyAttrTypeMove(this, pPackage);

			try
			{
				repository.Database.AttrTypeMoveToPackage(this.id, pPackage.Id);
				// Assigned after the database call so a failed move leaves the local package id
				// unchanged.
				packageId = pPackage.Id;
			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException e)
			{
				// Known database error codes become model errors, with the first internal error
				// value as the argument. Any other database exception goes to the generic rethrow
				// helper.
				ArgHelper.IfGetIceNetExDoThrow(e, DatabaseImplErrorCode.AttrTypeIdNotFound, delegate() { ExceptionHelper.ThrowModelError2300(e, e.InternalErrorValues[0]); });
				ArgHelper.IfGetIceNetExDoThrow(e, DatabaseImplErrorCode.AttrTypeAlreadyExists, delegate() { ExceptionHelper.ThrowModelError2302(e, e.InternalErrorValues[0]); });
				ArgHelper.RethrowAsIceNetEx(e);
			}
			catch (Exception e)
			{
				throw ExceptionHelper.CreateRuntimeError1000(e);
			}
		}
		/// <summary>
		/// Removes every object and relation attribute definition that uses this type, destroys its
		/// annotations, deletes the database row and then notifies the repository.
		/// </summary>
		public void Destroy()
		{
			ArgHelper.AssertObjectModification(Package);

			ObjAttrDefRecord[] where;
			RelAttrDefRecord[] whereR;
			repository.Database.AttrTypeWhereUsedList(id, out where, out whereR);

			foreach (ObjAttrDefRecord w in where)
			{
				aqdjtm objType;
				// Only types already held in the repository's id dictionaries are updated; records
				// for types not present there are skipped in memory.
				if (((aqdjrx)repository).pmObjTypeById.TryGetValue(w.ObjTypeId, out objType))
				{
					((CStdObjTypeImpl)objType)._RemoveAttrDef(w.Id);
				}
			}
			foreach (RelAttrDefRecord wr in whereR)
			{
				aqdjtn relType;
				if (((aqdjrx)repository).pmRelTypeById.TryGetValue(wr.RelTypeId, out relType))
				{
					((RelType)relType)._RemoveAttrDef(wr.Id);
				}
			}

			// Annotations are destroyed before the attribute type row is deleted.
			foreach (IObject annotation in GetAnnotations())
			{
				annotation.Destroy();
			}

			repository.Database.AttrTypeDelete(id);

			repository.NotifyDeleteAttrType(this);
		}

		#endregion

		/// <summary>
		/// Name and display name are required and the other three are optional, as the true and
		/// false flags show. Unit is limited to 50 characters and range spec to 512, and the name
		/// must also pass the identifier check. The fields are assigned only after the database
		/// update succeeds, so a failure leaves the object as it was.
		/// </summary>
		private void OnModifyNamePropertiesUom(string newName, string newDisplayName, string newDescription, string newUom, string newRangeSpec)
		{
			ArgHelper.AssertString("name", newName, true);
			ArgHelper.AssertString("displayName", newDisplayName, true);
			ArgHelper.AssertString("description", newDescription, false);
			ArgHelper.AssertString("uom", newUom, false);
			ArgHelper.AssertString("rangeSpec", newRangeSpec, false);

			ArgHelper.AssertLengthMax("name", newName, ModelUtils.MaxNameLength);
			ArgHelper.AssertLengthMax("displayName", newDisplayName, ModelUtils.MaxNameLength);
			ArgHelper.AssertLengthMax("description", newDescription, ModelUtils.MaxDescriptionLength);
			ArgHelper.AssertLengthMax("uom", newUom, 50);
			ArgHelper.AssertLengthMax("rangeSpec", newRangeSpec, 512);

			ArgHelper.AssertValidTrimmedString("name", newName);
			ArgHelper.AssertValidTrimmedString("displayName", newDisplayName);
			ArgHelper.AssertValidTrimmedString("description", newDescription);
			ArgHelper.AssertValidTrimmedString("uom", newUom);
			ArgHelper.AssertValidTrimmedString("rangeSpec", newRangeSpec);

			ArgHelper.AssertValidIdentifier("name", newName);
			ArgHelper.AssertObjectModification(Package);

			try
			{
				repository.Database.AttrTypeUpdate(id, newName, newDisplayName, newDescription, newUom, newRangeSpec);

				// The rename notice is sent before the field is assigned, because name still holds
				// the old value at this point.
				if (newName != name)
				{
					repository.NotifyRenameAttrType(this, name, newName);
				}

				name = newName;
				displayName = newDisplayName;
				description = newDescription;
				uom = newUom;
				rangeSpec = newRangeSpec;
			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException e)
			{
				ArgHelper.IfGetIceNetExDoThrow(e, DatabaseImplErrorCode.AttrTypeIdNotFound, delegate() { ExceptionHelper.ThrowModelError2300(e, e.InternalErrorValues[0]); });
				ArgHelper.IfGetIceNetExDoThrow(e, DatabaseImplErrorCode.AttrTypeAlreadyExists, delegate() { ExceptionHelper.ThrowModelError2302(e, e.InternalErrorValues[0]); });
				ArgHelper.RethrowAsIceNetEx(e);
			}
			catch (Exception e)
			{
				throw ExceptionHelper.CreateRuntimeError1000(e);
			}
		}
		/// <summary>
		/// Only enum-typed attribute types accept values. The cache is loaded first so that
		/// duplicates are caught locally (error 2307). Otherwise the value is written to the
		/// database and then appended to the cached list.
		/// </summary>
		public void AddEnumValue(string enumValue)
		{
			ArgHelper.AssertString("enumValue", enumValue, true);
			ArgHelper.AssertValidTrimmedString("enumValue", enumValue);

			ArgHelper.AssertObjectModification(Package);

			if (valueType != AttrValueType.Enum)
			{
				ExceptionHelper.ThrowModelError2305(null, this.name);
			}

			try
			{
				// Called for its side effect of filling enumValues; the returned copy is not
				// needed here.
				GetEnumValues();
				if (enumValues.Contains(enumValue))
				{
					ExceptionHelper.ThrowModelError2307(null, this.name, enumValue);
				}

				repository.Database.AttrTypeAddEnum(id, enumValue);
				enumValues.Add(enumValue);
			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException e)
			{
				ArgHelper.IfGetIceNetExDoThrow(e, DatabaseImplErrorCode.AttrTypeIdNotFound, delegate() { ExceptionHelper.ThrowModelError2300(e, e.InternalErrorValues[0]); });
				ArgHelper.IfGetIceNetExDoThrow(e, DatabaseImplErrorCode.AttrTypeEnumValueAlreadyExists, delegate() { ExceptionHelper.ThrowModelError2307(e, this.name, enumValue); });
				ArgHelper.RethrowAsIceNetEx(e);
			}
			catch (Exception e)
			{
				throw ExceptionHelper.CreateRuntimeError1000(e);
			}
		}
		/// <summary>
		/// Mirrors AddEnumValue. A value missing from the loaded list raises error 2306 before the
		/// database is touched.
		/// </summary>
		public void RemoveEnumValue(string enumValue)
		{
			ArgHelper.AssertString("enumValue", enumValue, true);

			ArgHelper.AssertObjectModification(Package);

			if (valueType != AttrValueType.Enum)
			{
				ExceptionHelper.ThrowModelError2305(null, this.name);
			}

			try
			{
				GetEnumValues();
				if (!enumValues.Contains(enumValue))
				{
					ExceptionHelper.ThrowModelError2306(null, this.name, enumValue);
				}

				repository.Database.AttrTypeRemoveEnum(id, enumValue);
				enumValues.Remove(enumValue);
			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException e)
			{
				ArgHelper.IfGetIceNetExDoThrow(e, DatabaseImplErrorCode.AttrTypeIdNotFound, delegate() { ExceptionHelper.ThrowModelError2300(e, e.InternalErrorValues[0]); });
				ArgHelper.IfGetIceNetExDoThrow(e, DatabaseImplErrorCode.AttrTypeEnumValueNotFound, delegate() { ExceptionHelper.ThrowModelError2306(e, this.name, enumValue); });
				ArgHelper.RethrowAsIceNetEx(e);
			}
			catch (Exception e)
			{
				throw ExceptionHelper.CreateRuntimeError1000(e);
			}
		}
		/// <summary>
		/// Non-enum types throw. The first call reads the values into the cache, and every call
		/// returns a new array, so callers cannot change the cached list.
		/// </summary>
		public string[] GetEnumValues()
		{
			if (valueType != AttrValueType.Enum)
			{
				ExceptionHelper.ThrowModelError2305(null, this.name);
			}

			try
			{
				if (!enumValuesLoaded)
				{
					string[] enums;
					repository.Database.AttrTypeGetEnums(id, out enums);
					enumValues = new List<string>(enums);
					enumValuesLoaded = true;
				}
				return enumValues.ToArray();
			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException e)
			{
				ArgHelper.RethrowAsIceNetEx(e);
				throw;
			}
			catch (Exception e)
			{
				throw ExceptionHelper.CreateRuntimeError1000(e);
			}
		}
		/// <summary>
		/// The given array must contain the same values as the current list. A value that is not
		/// currently defined raises 2306, and a current value left out raises 2308. Each value's
		/// position is its index in the array; for example, current A,B,C and input C,A,B store
		/// C=0, A=1, B=2.
		/// </summary>
		public void SetEnumValueIndices(string[] aEnumValues)
		{
			ArgHelper.AssertObjectModification(Package);

			if (valueType != AttrValueType.Enum)
			{
				ExceptionHelper.ThrowModelError2305(null, this.name);
			}

			try
			{
				ArgHelper.AssertNotNull("aEnumValues", aEnumValues);
				string[] enumCurrent = GetEnumValues();

				foreach (string een in aEnumValues)
				{
					if (Array.Find(enumCurrent, delegate(string val) { return val == een; }) == null)
					{
						ExceptionHelper.ThrowModelError2306(null, this.name, een);
					}
				}

				foreach (string en in enumCurrent)
				{
					if (Array.Find(aEnumValues, delegate(string val) { return val == en; }) == null)
					{
						ExceptionHelper.ThrowModelError2308(null, this.name, en);
					}
				}

				// Cleared before the position writes, so the next GetEnumValues reads the new
				// order from the database, even if a write fails partway.
				enumValuesLoaded = false;
				int pos = 0;
				foreach (string een in aEnumValues)
				{
					repository.Database.AttrTypeSetEnumPos(Id, een, pos);
					++pos;
				}
			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException e)
			{
				ArgHelper.IfGetIceNetExDoThrow(e, DatabaseImplErrorCode.AttrTypeIdNotFound, delegate() { ExceptionHelper.ThrowModelError2300(e, e.InternalErrorValues[0]); });
				ArgHelper.IfGetIceNetExDoThrow(e, DatabaseImplErrorCode.AttrTypeEnumValueNotFound, delegate() { ExceptionHelper.ThrowModelError2306(e, this.name, e.InternalErrorValues[1]); });
				ArgHelper.RethrowAsIceNetEx(e);
			}
			catch (Exception e)
			{
				throw ExceptionHelper.CreateRuntimeError1000(e);
			}
		}
		/// <summary>
		/// Both output arrays match the record counts and order returned by the where-used query.
		/// </summary>
		public void GetWhereUsedList(out IAttrDef[] aAttrDefs, out IRelAttrDef[] aRelAttrDefs)
		{
			aAttrDefs = null;

			ObjAttrDefRecord[] where;
			RelAttrDefRecord[] whereR;
			repository.Database.AttrTypeWhereUsedList(id, out where, out whereR);

			aAttrDefs = new IAttrDef[where.Length];
			int rI = 0;
			foreach (ObjAttrDefRecord w in where)
			{
				// The owning type is looked up by id before each attribute definition lookup; the
				// returned type itself is not used.
				repository.GetObjTypeById(w.ObjTypeId);
				IAttrDef r = repository.GetObjAttrDefById(w.Id);
				aAttrDefs[rI] = r;
				rI++;
			}

			aRelAttrDefs = new IRelAttrDef[whereR.Length];
			rI = 0;
			foreach (RelAttrDefRecord wr in whereR)
			{
				repository.GetRelTypeById(wr.RelTypeId);
				IRelAttrDef r = repository.GetRelAttrDefById(wr.Id);
				aRelAttrDefs[rI] = r;
				rI++;
			}
		}
		/// <summary>
		/// Lists annotations on this attribute type without filtering by object type, and turns
		/// each record into an object through the repository.
		/// </summary>
		public IObject[] GetAnnotations()
		{
			IObject[] result = null;
			try
			{
				AnnotationRecord[] records;
				repository.Database.AnnotationGetList(null,
					false, AnnotationTargetType.AttrType, id, null, out records);

				result = (from a in records
						  select repository.GetObject(a)).ToArray<IObject>();
			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException e)
			{
				ArgHelper.RethrowAsIceNetEx(e);
			}
			catch (Exception e)
			{
				throw ExceptionHelper.CreateRuntimeError1000(e);
			}

			return result;
		}
		/// <summary>
		/// Same as the unfiltered list, but passes the object type's id with the filter flag set.
		/// The type must belong to this repository.
		/// </summary>
		public IObject[] GetAnnotations(IObjType pObjType)
		{
			ArgHelper.AssertNotNull("pObjType", pObjType);
			repository.CheckMatchingRepository(pObjType);

			IObject[] result = null;
			try
			{
				AnnotationRecord[] records;
				repository.Database.AnnotationGetList(pObjType.Id, 
					true, AnnotationTargetType.AttrType, id, null, out records);

				result = (from a in records
						  select repository.GetObject(a)).ToArray<IObject>();
			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException e)
			{
				ArgHelper.RethrowAsIceNetEx(e);
			}
			catch (Exception e)
			{
				throw ExceptionHelper.CreateRuntimeError1000(e);
			}

			return result;
		}
		/// <summary>
		/// Resolves the object type by name and then uses the filtered overload.
		/// </summary>
		public IObject[] GetAnnotations(string objTypeName)
		{
			ArgHelper.AssertString("objTypeName", objTypeName, true);

			return GetAnnotations(repository.GetObjTypeByName(objTypeName));
		}
		/// <summary>
		/// Each annotation is converted with Cast&lt;T&gt; to give a typed array.
		/// </summary>
		public T[] GetAnnotations<T>(string objTypeName)
			where T : class, IObject
		{
			ArgHelper.AssertString("objTypeName", objTypeName, true);

			return (from o in GetAnnotations(objTypeName) select o.Cast<T>()).ToArray<T>();
		}
		public T[] GetAnnotations<T>(IObjType pObjType)
			where T : class, IObject
		{
			ArgHelper.AssertNotNull("pObjType", pObjType);

			return (from o in GetAnnotations(pObjType) select o.Cast<T>()).ToArray<T>();
		}

		/// <summary>
		/// Database and Repository both read through the repository field, which invalidation sets
		/// to null.
		/// </summary>
		public IDatabase Database
		{
			get
			{
				return repository.Database;
			}
		}
		public aqdjtv Repository
		{
			get
			{
				return repository;
			}
		}
	}
}
