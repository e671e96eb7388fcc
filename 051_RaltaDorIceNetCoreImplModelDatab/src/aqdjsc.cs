/*
 * Represents one attribute definition on a relationship type. It caches the id, names, storage
 * type, index flag, validity, relationship type and attribute type in fields. Every change to
 * names, storage type or indexing goes through a private method that checks the package is
 * editable, writes the change through the relationship type's database accessor (exabyl.rcgyxu),
 * and updates the cached field after the RelTypeUpdateAttrDef call succeeds. Database errors are
 * mapped to specific error codes, other exceptions are wrapped, and IceNetRuntimeException passes
 * through unchanged. The repository (uurgvh) is reached through exabyl, so it depends on the
 * cached relationship type.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    [System.Diagnostics.DebuggerDisplay("Name:[{RelType.Name},{Name}], Id:[{Id}]")]
	public class aqdjsc : aqdjtl, IRelAttrDef, IAnnotationTarget
	{
		/// <summary>
		/// Id of the definition, used as its key in every database call; it is set only by the
		/// constructor and has no setter.
		/// </summary>
		public string exabye = null;

		/// <summary>
		/// Name, display name and description are changed only through SetNames, which keeps the
		/// three in step with the stored record.
		/// </summary>
		public string exabyf = null;

		public string exabyg = null;

		public string exabyh = null;

        /// <summary>
        /// Storage type; SetStorageType rejects Table, and Destroy and SetStorageType treat
        /// Standard and Bulk differently.
        /// </summary>
        public AttrStorageType exabyi = AttrStorageType.Standard;

        /// <summary>
        /// Index flag, exposed through uurgvg and changed only by SetIndexed.
        /// </summary>
        private bool isIndexed = false;

		public bool exabyk = true;

		/// <summary>
		/// Owning relationship type; it supplies the database accessor rcgyxu, the rcgyxt flag that
		/// gates the extra storage steps, and the repository rcgyxv.
		/// </summary>
		public aqdjtn exabyl = null;

		public IAttrType exabym = null;

        /// <summary>
        /// Stores the arguments as given, with no validation and no database call, and always
        /// starts the definition as valid.
        /// </summary>
        public aqdjsc(string id, string name, string displayName, string descr, AttrStorageType storageType, bool isIndexed, global::RaltaDor.IceNet.CoreImpl.Model.Database.aqdjtn pRelType, IAttrType pAttrType)
        {
            this.exabye = id;
            this.exabyf = name;
            this.exabyg = displayName;
            this.exabyh = descr;
            this.exabyi = storageType;
            this.isIndexed = isIndexed;
            this.exabyk = true;
            this.exabyl = pRelType;
            this.exabym = pAttrType;
        }

        public string Id
        {
            get
            {
                return this.exabye;
            }
        }

        public string Name
        {
            get
            {
                return this.exabyf;
            }
            set
            {
                // Passes the current display name and description so only the name changes, but
                // all three values are validated and written again in one RelTypeUpdateAttrDef
                // call.
                this.SetNames(value, this.exabyg, this.exabyh);
            }
        }

        public string DisplayName
        {
            get
            {
                return this.exabyg;
            }
            set
            {
                this.SetNames(this.exabyf, value, this.exabyh);
            }
        }

        public string Description
        {
            get
            {
                return this.exabyh;
            }
            set
            {
                this.SetNames(this.exabyf, this.exabyg, value);
            }
        }

        public AttrStorageType StorageType
        {
            get
            {
                return this.exabyi;
            }
            set
            {
                this.SetStorageType(value);
            }
        }

        public IAttrType AttrType
        {
            get
            {
                return this.GetAttrType();
            }
        }

        public IRelType RelType
        {
            get
            {
                return this.GetRelType();
            }
        }

		public bool IsValid
		{
			get
			{
				return this.exabyk;
			}
			set
			{
				this.exabyk = value;
				// Marking the definition invalid also drops the cached relationship type and
				// attribute type, so members that go through them will fail after this.
				if (!value)
				{
					this.exabyl = null;
					this.exabym = null;
				}
			}
		}

	    /// <summary>
	    /// Clears only the validity flag; unlike setting IsValid to false, it keeps the cached
	    /// relationship type and attribute type.
	    /// </summary>
	    public void lecmyo()
        {
            this.exabyk = false;
        }

	    /// <summary>
	    /// Removes the definition in a fixed order: its annotations, then index and extra storage,
	    /// then the definition record, and finally passes itself to the relationship type's ywyqgz.
	    /// </summary>
	    public void Destroy()
		{
			CCheckImpl.CheckParamPackageIsEditable(this.RelType.Package);
			try
			{
				// Annotations are destroyed first so none stay attached to a definition id that no
				// longer exists.
				global::System.Collections.Generic.IEnumerable<IObject> pItems = this.GetAnnotations();
				foreach (IObject current in pItems)
				{
					current.Destroy();
				}
				// The index and the extra "_Xpm" storage steps run only when the relationship
				// type's rcgyxt flag is set; otherwise only the definition record is deleted.
				if (this.exabyl.rcgyxt)
				{
					// The index is dropped before its storage goes; SetIndexed returns early when
					// the definition is not indexed.
					this.SetIndexed(false);
					// A Standard attribute has its own storage, which is removed directly. Bulk
					// attributes of one relationship type share a single bulk store.
					if (this.exabyi == AttrStorageType.Standard)
					{
						this.exabyl.rcgyxu.RelTypeDeleteAttrDef_Xpm(((global::RaltaDor.IceNet.Core.Model.IRelType)this.exabyl).Id, this.exabye);
					}
					else
					{
						if (this.exabyi == AttrStorageType.Bulk)
						{
							// This definition is still in GetAttrDefs at this point, so it is
							// filtered out. Example: with Bulk definitions A and B, destroying A
							// finds B and keeps the bulk store; destroying B afterwards finds none
							// and deletes it.
							if (!((global::System.Collections.Generic.IEnumerable<IRelAttrDef>)from attrDef in ((global::RaltaDor.IceNet.Core.Model.IRelType)this.exabyl).GetAttrDefs()
                                where attrDef != this
                                where attrDef.StorageType == AttrStorageType.Bulk
                                select attrDef).Any<IRelAttrDef>())
						    {
                                this.exabyl.rcgyxu.RelTypeDeleteBulk_Xpm(((global::RaltaDor.IceNet.Core.Model.IRelType)this.exabyl).Id);
                            }
						}
					}
				}
				// The record is deleted only after storage cleanup, and ywyqgz is called only
				// after this delete succeeds.
				this.exabyl.rcgyxu.RelTypeDeleteAttrDef(((global::RaltaDor.IceNet.Core.Model.IRelType)this.exabyl).Id, this.exabye);
				this.exabyl.ywyqgz(this);
			}
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException ex)
			{
				DatabaseImplException pEx = ex;
                // Each CheckException call takes an error code and a delegate that passes the
                // exception and its first internal error value to qwqhkm; LogAndThrow follows as
                // the last step.
                CCheckImpl.CheckException(pEx, DatabaseImplErrorCode.RelTypeIdNotFound, delegate
                {
                    qwqhkm.gpnwbk(pEx, pEx.InternalErrorValues[0]);
                });
                CCheckImpl.CheckException(pEx, DatabaseImplErrorCode.RelAttrDefIdNotFound, delegate
                {
                    qwqhkm.gpnwbo(pEx, pEx.InternalErrorValues[0]);
                });
                CCheckImpl.LogAndThrow(pEx);
			}
			catch (Exception ex)
			{
				// Any other exception is wrapped by qwqhkm.gpnvzc and thrown in its place.
				throw qwqhkm.gpnvzc(ex);
			}
		}

	    public IRelType GetRelType()
		{
			return this.exabyl;
		}

	    public IAttrType GetAttrType()
		{
			return this.exabym;
		}

	    /// <summary>
	    /// Checks run in order: not null, same repository, package editable, dependency check. The
	    /// new type must then have the same value type as the current one, or it is reported
	    /// through qwqhkm.gpnwbr.
	    /// </summary>
	    public void ChangeAttrType(IAttrType pAttrType)
		{
			CCheckImpl.CheckParamNotNull("pAttrType", pAttrType);
			this.uurgvh.CheckMatchingRepository(pAttrType);
			CCheckImpl.CheckParamPackageIsEditable(this.RelType.Package);
            this.uurgvh.Dependencies.VerifyRelAttrDefAttrType(this, pAttrType);
            if(pAttrType.ValueType != this.exabym.ValueType)
			{
				qwqhkm.gpnwbr(null, this.RelType.Name, this.exabyf, pAttrType.Name);
			}
			try
			{
				// The database is changed first, and the cached attribute type is replaced only
				// when that call succeeds.
				this.exabyl.rcgyxu.RelTypeChangeAttrDefAttrType(this.exabye, pAttrType.Id);
				this.exabym = pAttrType;
			}
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException ex)
			{
				DatabaseImplException pEx = ex;
                CCheckImpl.CheckException(pEx, DatabaseImplErrorCode.RelAttrDefIdNotFound, delegate
                {
                    qwqhkm.gpnwbo(pEx, pEx.InternalErrorValues[0]);
                });
                CCheckImpl.CheckException(pEx, DatabaseImplErrorCode.AttrTypeIdNotFound, delegate
                {
                    qwqhkm.gpnwal(pEx, pEx.InternalErrorValues[0]);
                });
                CCheckImpl.LogAndThrow(pEx);
			}
			catch (Exception ex)
			{
				throw qwqhkm.gpnvzc(ex);
			}
		}

	    private void SetNames(string name, string displayName, string description)
		{
            // Name and display name pass true as the third argument, and description passes false;
            // only the name is also checked as a valid file name.
            CCheckImpl.CheckParamNotNull( "name", name, true);
			CCheckImpl.CheckParamNotNull( "displayName", displayName, true);
			CCheckImpl.CheckParamNotNull( "description", description, false);
			CCheckImpl.CheckParamNotTooLong("name", name, qwqhkq.ynapid);
			CCheckImpl.CheckParamNotTooLong("displayName", displayName, qwqhkq.ynapie);
			CCheckImpl.CheckParamNotTooLong("description", description, qwqhkq.ynapig);
			CCheckImpl.CheckParamHasValidChars("name", name);
			CCheckImpl.CheckParamHasValidChars("displayName", displayName);
			CCheckImpl.CheckParamHasValidChars("description", description);
			CCheckImpl.CheckParamHasValidFileName("name", name);
			CCheckImpl.CheckParamPackageIsEditable(this.RelType.Package);
			try
			{
				// The storage type and index flag are sent unchanged from the cached fields,
				// because the update writes the whole record.
				this.exabyl.rcgyxu.RelTypeUpdateAttrDef(this.exabye, name, displayName, description, this.exabyi, this.isIndexed);
				this.exabyf = name;
				this.exabyg = displayName;
				this.exabyh = description;
			}
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException pEx)
			{
                CCheckImpl.CheckException(pEx, DatabaseImplErrorCode.RelAttrDefIdNotFound, delegate
                {
                    qwqhkm.gpnwbo(pEx, pEx.InternalErrorValues[0]);
                });
                CCheckImpl.CheckException(pEx, DatabaseImplErrorCode.RelAttrDefAlreadyExists, delegate
                {
                    // A duplicate is reported with the relationship type's name and the rejected
                    // new name, not with internal error values.
                    qwqhkm.gpnwbq(pEx, this.RelType.Name, name);
                });
                CCheckImpl.LogAndThrow(pEx);
			}
			catch (Exception ex)
			{
				throw qwqhkm.gpnvzc(ex);
			}
		}

	    private void SetStorageType(AttrStorageType storageType)
		{
			CCheckImpl.CheckParamPackageIsEditable(this.RelType.Package);
			// Table is rejected before the same-value check, so even an unchanged Table value is
			// refused. An unchanged value of another type returns without a database call.
			if(storageType == AttrStorageType.Table)
			{
				qwqhkm.gpnvzf(null, "Storage type [Table] is not allowed for relationship attributes.");
			}
			if(this.exabyi == storageType)
			{
				return;
			}
			try
			{
				if (this.exabyl.rcgyxt)
				{
					// Moving to Bulk creates the shared bulk store only if no other Bulk
					// definition exists. It then drops the index, which Bulk cannot have, and
					// deletes this attribute's own storage.
					if(storageType == AttrStorageType.Bulk)
					{
					    if (!((global::System.Collections.Generic.IEnumerable<IRelAttrDef>)from attrDef in ((global::RaltaDor.IceNet.Core.Model.IRelType)this.exabyl).GetAttrDefs()
					        where attrDef != this
					        where attrDef.StorageType == AttrStorageType.Bulk
					        select attrDef).Any<IRelAttrDef>())
					    {
					        this.exabyl.rcgyxu.RelTypeCreateBulk_Xpm(((global::RaltaDor.IceNet.Core.Model.IRelType)this.exabyl).Id);
                        }
						// exabyi still holds the old storage type here, and switching indexing off
						// passes SetIndexed's checks either way.
						this.SetIndexed(false);
						this.exabyl.rcgyxu.RelTypeDeleteAttrDef_Xpm(((global::RaltaDor.IceNet.Core.Model.IRelType)this.exabyl).Id, this.exabye);
					}
					else
					{
						// For any other target, this attribute's own storage is first created with
						// the attribute type's value type. The bulk store is deleted if no other
						// definition is Bulk. Because this definition is excluded from that test,
						// its old Bulk status does not keep the store alive.
						this.exabyl.rcgyxu.RelTypeCreateAttrDef_Xpm(((global::RaltaDor.IceNet.Core.Model.IRelType)this.exabyl).Id, this.exabye, exabym.ValueType);
						if (!((global::System.Collections.Generic.IEnumerable<IRelAttrDef>)from attrDef in ((global::RaltaDor.IceNet.Core.Model.IRelType)this.exabyl).GetAttrDefs()
                            where attrDef != this
                            where attrDef.StorageType == AttrStorageType.Bulk
                            select attrDef).Any<IRelAttrDef>())
						{
                            exabyl.rcgyxu.RelTypeDeleteBulk_Xpm(((global::RaltaDor.IceNet.Core.Model.IRelType)exabyl).Id);
						}
					}
				}
				// The record is written last, and the cached storage type changes only after all
				// the storage steps have succeeded.
				this.exabyl.rcgyxu.RelTypeUpdateAttrDef(this.exabye, this.exabyf, this.exabyg, this.exabyh, storageType, this.isIndexed);
				this.exabyi = storageType;
			}
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException ex)
			{
				DatabaseImplException pEx = ex;
                CCheckImpl.CheckException(pEx, DatabaseImplErrorCode.RelAttrDefIdNotFound, delegate
                {
                    qwqhkm.gpnwbo(pEx, pEx.InternalErrorValues[0]);
                });
                CCheckImpl.LogAndThrow(pEx);
			}
			catch (Exception ex)
			{
				throw qwqhkm.gpnvzc(ex);
			}
		}

	    private void SetIndexed(bool indexed)
		{
			CCheckImpl.CheckParamPackageIsEditable(this.RelType.Package);
			// Only switching indexing on is restricted: it needs the rcgyxt flag and non-Bulk
			// storage. Switching it off passes both checks.
			if(indexed && !this.exabyl.rcgyxt)
			{
				qwqhkm.gpnvzf(null, "Indexed attributes are not allowed for non-extended relationship types.");
			}
			if(indexed && this.exabyi == AttrStorageType.Bulk)
			{
				qwqhkm.gpnvzf(null, "Indexing is not allowed for bulk attributes.");
			}
			if(this.isIndexed == indexed)
			{
				return;
			}
			try
			{
				// When switching off, the index is removed before the record is updated. When
				// switching on, the record and flag are updated first and the index is created
				// last.
				if(!indexed)
				{
					this.exabyl.rcgyxu.RelTypeDeleteAttrDefIndex_Xpm(((global::RaltaDor.IceNet.Core.Model.IRelType)this.exabyl).Id, this.exabye);
				}
				this.exabyl.rcgyxu.RelTypeUpdateAttrDef(this.exabye, this.exabyf, this.exabyg, this.exabyh, this.exabyi, indexed);
				this.isIndexed = indexed;
				if(indexed)
				{
					this.exabyl.rcgyxu.RelTypeCreateAttrDefIndex_Xpm(((global::RaltaDor.IceNet.Core.Model.IRelType)this.exabyl).Id, this.exabye);
				}
			}
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException ex)
			{
				DatabaseImplException pEx = ex;
                CCheckImpl.CheckException(pEx, DatabaseImplErrorCode.RelAttrDefIdNotFound, delegate
                {
                    qwqhkm.gpnwbo(pEx, pEx.InternalErrorValues[0]);
                });
                CCheckImpl.LogAndThrow(pEx);
			}
			catch (Exception ex)
			{
				throw qwqhkm.gpnvzc(ex);
			}
		}

	    public IObject[] GetAnnotations()
        {
            IObject[] pObjects = null;
            try
			{
				global::RaltaDor.IceNet.Core.Database.Implementation.AnnotationRecord[] pRecords;
                
                ((IDatabaseRepository)this.uurgvh).Database.AnnotationGetList(null, false, AnnotationTargetType.RelAttrDef, exabye, null, out pRecords);
				pObjects = (from record in pRecords
					select this.uurgvh.GetObject(record)).ToArray<IObject>();
			}
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException ex)
			{
				CCheckImpl.LogAndThrow(ex);
			}
			catch (Exception ex)
			{
				throw qwqhkm.gpnvzc(ex);
			}
			return pObjects;
		}

	    public IObject[] GetAnnotations(IObjType pObjType)
		{
			CCheckImpl.CheckParamNotNull("pObjType", pObjType);
			this.uurgvh.CheckMatchingRepository(pObjType);
			IObject[] pObjects = null;
			try
			{
				global::RaltaDor.IceNet.Core.Database.Implementation.AnnotationRecord[] pRecords;
                
                ((IDatabaseRepository)this.uurgvh).Database.AnnotationGetList(pObjType.Id, true, AnnotationTargetType.RelAttrDef, exabye, null, out pRecords);
				pObjects = (from record in pRecords
					select this.uurgvh.GetObject(record)).ToArray<IObject>();
			}
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException ex)
			{
				CCheckImpl.LogAndThrow(ex);
			}
			catch (Exception ex)
			{
				throw qwqhkm.gpnvzc(ex);
			}
			return pObjects;
		}

	    public IObject[] GetAnnotations(string objTypeName)
		{
			CCheckImpl.CheckParamNotNull("objTypeName", objTypeName, true);
			// Resolves the type by name in the repository and uses the type-based overload.
			return this.GetAnnotations(((IRepository)this.uurgvh).GetObjTypeByName(objTypeName));
		}

	    public T[] GetAnnotations<T>(string objTypeName) where T : class, IObject
		{
			CCheckImpl.CheckParamNotNull("objTypeName", objTypeName, true);
			// Each annotation is converted with its own Cast<T> method, so the result has one
			// entry per annotation found.
			return (from annotation in this.GetAnnotations(objTypeName)
				select annotation.Cast<T>()).ToArray<T>();
		}

	    public T[] GetAnnotations<T>(IObjType pObjType) where T : class, IObject
		{
			CCheckImpl.CheckParamNotNull("pObjType", pObjType);
			return (from annotation in this.GetAnnotations(pObjType)
				select annotation.Cast<T>()).ToArray<T>();
		}

	    /// <summary>
	    /// Index flag; the setter goes through SetIndexed with all its checks and database steps.
	    /// </summary>
	    public bool uurgvg
		{
			get
			{
				return this.isIndexed;
			}
			set
			{
				this.SetIndexed(value);
			}
		}

	    /// <summary>
	    /// The repository is read through exabyl each time, so it is not reachable once IsValid is
	    /// set to false.
	    /// </summary>
	    public aqdjtv uurgvh
		{
			get
			{
				return this.exabyl.rcgyxv;
			}
		}
	}
}
