/*
 * Keeps in-memory wrappers for packages, attribute types, object types, relationship types and
 * annotation objects. Each wrapper is built once from a database record and then served from
 * dictionaries keyed by id and, for the types, also by name. Every lookup checks its dictionary
 * first, falls back to a Database details or list call, and sends the record through GetPackage,
 * GetAttrType, GetObjType or GetRelType, which add the new wrapper to both dictionaries of its
 * pair. The Notify methods keep those pairs in step on delete and rename, and ResetBufferDerived
 * invalidates and empties the type caches. Inside the try blocks, an IceNetRuntimeException passes
 * through unchanged, a DatabaseImplException is either mapped to a specific error for known codes
 * or logged and rethrown, and any other exception is wrapped as runtime error 1000.
 */
using RaltaDor.IceNet.CoreImpl.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Database.SqlBridge;
using RaltaDor.IceNet.CoreImpl.Model.Base;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    /// <summary>
    /// Derives from aqdjtv. The Database member that every storage call below goes through is
    /// inherited rather than declared here.
    /// </summary>
    public class aqdjrx: 
        aqdjtv 
    {

        /// <summary>
        /// Registry handed in by the constructor. It is exposed through ImplRegistry and used by
        /// ResetMetadata, which calls its cettgm with the current Database.
        /// </summary>
        private aqdjtw pmImplRegistry;
        /// <summary>
        /// The by-id and by-name package dictionaries hold the same instances. GetPackage inserts
        /// into both and NotifyDeletePackage removes from both. NotifyRenamePackage re-keys only
        /// the name side, because the id never changes.
        /// </summary>
        private Dictionary<string, IPackage> pmPackageById = new Dictionary<string, IPackage>();
        private Dictionary<string, IPackage> pmPackageByName = new Dictionary<string, IPackage>();
        /// <summary>
        /// Attribute types are kept in a pair like the packages, typed as aqdjtj so
        /// ResetBufferDerived can call Invalidate without a cast.
        /// </summary>
        private Dictionary<string, aqdjtj> pmAttrTypeById = new Dictionary<string, aqdjtj>();
        private Dictionary<string, aqdjtj> pmAttrTypeByName = new Dictionary<string, aqdjtj>();
        /// <summary>
        /// Object types by id. The field is internal rather than private, so other types in this
        /// assembly can read or change it directly, bypassing the matching name dictionary.
        /// </summary>
        internal Dictionary<string, aqdjtm> pmObjTypeById = new Dictionary<string, aqdjtm>();
        private Dictionary<string, aqdjtm> pmObjTypeByName = new Dictionary<string, aqdjtm>();
        /// <summary>
        /// Relationship types by id, also internal. GetRelTypes(IObjType, RelDirection) checks it
        /// before building a wrapper from a role record.
        /// </summary>
        internal Dictionary<string, aqdjtn> pmRelTypeById = new Dictionary<string, aqdjtn>();
        private Dictionary<string, aqdjtn> pmRelTypeByName = new Dictionary<string, aqdjtn>();
        /// <summary>
        /// Annotation objects by id, filled by GetObject. ResetBufferDerived does not clear it.
        /// Entries leave only through NotifyDeleteObjType, for objects of a deleted type, and
        /// through NotifyDeleteAnnotationObject.
        /// </summary>
        private Dictionary<string, IObject> pmObjectById = new Dictionary<string, IObject>();
        /// <summary>
        /// Set once in the constructor and reported by IsXpmAvailable.
        /// </summary>
        internal bool pmImplIsCoreEditable;
        /// <summary>
        /// Set once in the constructor and reported by IsXpmEnabled.
        /// </summary>
        internal bool pmImplEnforceDependencies;

        /// <summary>
        /// Database, timestamp, SQL bridge, vault protocol factory and license go to the base
        /// constructor. Only the registry and the two flags are kept here, and none of the
        /// arguments is null-checked in this constructor.
        /// </summary>
        public aqdjrx(IDatabase pDatabase, DateTime runtimeTimeStamp, aqdjtw pImplRegistry, bool isCoreEditable, bool enforceDependencies,
                               SqlBridgeManager pSqlBridge, VaultProtocolFactory dRequestVaultProtocol, ILicenseInfo pLicenseInfo)
            : base (pDatabase, runtimeTimeStamp, pSqlBridge, dRequestVaultProtocol, pLicenseInfo)
        {
            this.pmImplRegistry = pImplRegistry;
            this.pmImplIsCoreEditable = isCoreEditable;
            this.pmImplEnforceDependencies = enforceDependencies;
        }

        public override aqdjtw ImplRegistry { get { return pmImplRegistry; } }

        /// <summary>
        /// Backed by the isCoreEditable constructor flag, while enforceDependencies backs
        /// IsXpmEnabled below.
        /// </summary>
        public override bool IsXpmAvailable { get { return pmImplIsCoreEditable; } }

        public override bool IsXpmEnabled { get { return pmImplEnforceDependencies; } }

        /// <summary>
        /// Drops every cached type wrapper. Each cached package, attribute type, object type and
        /// relationship type is first told to invalidate itself, through Invalidate, kvktxw or
        /// ywyqgx. Then all eight dictionaries are emptied, so the next lookup builds a new wrapper
        /// from a fresh database record. Only the by-id dictionaries are walked, because every
        /// by-name entry points at an instance that is also held by id.
        /// </summary>
        protected override void ResetBufferDerived()
        {
            // The cast assumes every cached package is a aqdjti. GetPackage stores
            // only CPackage instances.
            foreach (IPackage c_Package in pmPackageById.Values)
            {
                ((aqdjti) c_Package).Invalidate();
            }
            foreach (aqdjtj pCAttrType in pmAttrTypeById.Values)
            {
                pCAttrType.Invalidate();
            }
            // Object types are reset through kvktxw and relationship types through ywyqgx, not
            // through an Invalidate method.
            foreach (aqdjtm pCObjType in pmObjTypeById.Values)
            {
                pCObjType.kvktxw();
            }
            foreach (aqdjtn pCRelType in pmRelTypeById.Values)
            {
                pCRelType.ywyqgx();
            }
            // Clearing has to come after the loops; clearing first would leave nothing to
            // invalidate.
            pmPackageById.Clear();
            pmPackageByName.Clear();
            pmAttrTypeById.Clear();
            pmAttrTypeByName.Clear();
            pmObjTypeById.Clear();
            pmObjTypeByName.Clear();
            pmRelTypeById.Clear();
            pmRelTypeByName.Clear();
        }

        #region IPackageStage


        /// <summary>
        /// Validates all four strings before touching the database. Null checks come first, with
        /// description checked with false where the others pass true. Then length limits:
        /// ModelUtils.MaxNameLength for name and displayName, ModelUtils.MaxDescriptionLength for
        /// description, 64 for version. Character checks come last. A duplicate name is rejected
        /// with model error 2202 before any write.
        /// </summary>
        public override IPackage CreatePackage(string name, string displayName, string description, string version)
        {
            string timestamp;

            CCheckImpl.CheckParamNotNull("name", name, true);
            CCheckImpl.CheckParamNotNull("displayName", displayName, true);
            CCheckImpl.CheckParamNotNull("description", description, false);
            CCheckImpl.CheckParamNotNull("version", version, true);

            CCheckImpl.CheckParamNotTooLong("name", name, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("displayName", displayName, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("description", description, ModelUtils.MaxDescriptionLength);
            CCheckImpl.CheckParamNotTooLong("version", version, 64);

            CCheckImpl.CheckParamHasValidChars("name", name);
            CCheckImpl.CheckParamHasValidChars("displayName", displayName);
            CCheckImpl.CheckParamHasValidChars("description", description);
            CCheckImpl.CheckParamHasValidChars("version", version);

            // This up-front check and the PackageAlreadyExists mapping below both end in error
            // 2202. Callers see one error whether the duplicate is caught here or by the database.
            if (ModelUtils.ContainsPackage(this, name)) ExceptionHelper.ThrowModelError2202(null, name);

            try
            {
                // PackageCreate hands back, through the out parameter named timestamp, the value
                // that the next line uses as the new package's id.
                Database.PackageCreate(name,
                                       displayName,
                                       description,
                                       version,
                                       out timestamp);

                // Reloading by id goes through TryGetPackageById. The new package is read back
                // from the database and placed in both package dictionaries.
                return this.GetPackageById(timestamp);
            }
            catch (IceNetRuntimeException)
            {
                // Errors already in runtime form, such as a not-found raised by GetPackageById,
                // pass through here instead of being wrapped as error 1000 by the last catch.
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                // When the code is PackageAlreadyExists, the callback raises model error 2202 with
                // the database error as cause. Any other code falls through to LogAndThrow.
                CCheckImpl.CheckException(dDbImplException, DatabaseImplErrorCode.PackageAlreadyExists,
                                                new ThrowCallback(delegate
                                                                  {
                                                                      ExceptionHelper.ThrowModelError2202(dDbImplException, name);
                                                                  }));
                
                CCheckImpl.LogAndThrow(dDbImplException);

                // To the compiler LogAndThrow is an ordinary call, so this rethrow keeps every
                // path of the catch block ending in a throw. It also rethrows the original
                // exception if LogAndThrow returns.
                throw;
            }
            catch (Exception exc)
            {
                // Anything else, such as a framework exception, is wrapped as runtime error 1000
                // around the original.
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        /// <summary>
        /// Throwing wrapper over TryGetPackageById. An unknown id raises the package-not-found
        /// error; otherwise the found package is returned.
        /// </summary>
        public override IPackage GetPackageById(string id)
        {
            IPackage pResult;
            if (!this.TryGetPackageById(id, out pResult))
            {
                IceNetException.ThrowPackageNotFoundById(null, id);
            }
            return pResult;
        }

        /// <summary>
        /// Looks in pmPackageById first. On a miss it asks Database.PackageGetDetails and, if the
        /// row exists, builds and caches the wrapper through GetPackage. Returns false with a null
        /// result when neither source has the id. The null check on id sits outside the try, so its
        /// exception is not wrapped as error 1000.
        /// </summary>
        public override bool TryGetPackageById(string id, out IPackage pResult)
        {
            CCheckImpl.CheckParamNotNull("id", id, true);

            try
            {
                pResult = null;

                if (!this.pmPackageById.TryGetValue(id, out pResult))
                {
                    bool IsFound;
                    PackageRecord sRecord;

                    // Reached only on a cache miss; a cache hit returns without any database call.
                    Database.PackageGetDetails(id, out IsFound, out sRecord);

                    if (IsFound)
                    {
                        pResult = this.GetPackage(sRecord);
                    }
                }

                // The result is derived from the object rather than from IsFound, so a cache hit
                // and a database hit both report true.
                return pResult != null;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                CCheckImpl.LogAndThrow(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        /// <summary>
        /// Throwing wrapper over TryGetPackageByName, raising package-not-found with the given
        /// name.
        /// </summary>
        public override IPackage GetPackageByName(string name)
        {
            IPackage pResult;
            if (!this.TryGetPackageByName(name, out pResult))
            {
                IceNetException.ThrowPackageNotFoundByName(null, name);
            }
            return pResult;
        }

        /// <summary>
        /// Same flow as TryGetPackageById but keyed by name: pmPackageByName first, then
        /// Database.PackageGetDetailsByName. A package found this way is cached under both its id
        /// and its recorded name.
        /// </summary>
        public override bool TryGetPackageByName(string name, out IPackage pResult)
        {
            CCheckImpl.CheckParamNotNull("name", name, true);
            
            try
            {
                pResult = null;

                if (!this.pmPackageByName.TryGetValue(name, out pResult))
                {
                    bool IsFound;
                    PackageRecord sRecord;

                    Database.PackageGetDetailsByName(name, out IsFound, out sRecord);

                    if (IsFound)
                    {
                        pResult = this.GetPackage(sRecord);
                    }
                }

                return pResult != null;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                CCheckImpl.LogAndThrow(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        /// <summary>
        /// Always asks Database.PackageGetList for the full list rather than answering from the
        /// cache. Each record goes through GetPackage, so an id already cached yields the existing
        /// wrapper instead of a new one. An empty list gives an empty array.
        /// </summary>
        public override IPackage[] GetPackages()
        {
            try
            {
                PackageRecord[] sRecords;

                Database.PackageGetList(out sRecords);

                // Capacity is preset to the record count, since exactly one package is added per
                // record.
                var pResult = new List<IPackage>(sRecords.Length);

                foreach (PackageRecord sRecord in sRecords)
                {
                    pResult.Add(this.GetPackage(sRecord));
                }

                return pResult.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                CCheckImpl.LogAndThrow(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        /// <summary>
        /// Fetches the packages the given package depends on through
        /// Database.PackageGetDependencies; packageId is not null-checked here. A PackageIdNotFound
        /// error becomes the package-not-found error, naming the id carried as the first of the
        /// database error's InternalErrorValues.
        /// </summary>
        public override IPackage[] GetRequiredPackages(string packageId)
        {
            try
            {
                PackageRecord[] sRecords;

                Database.PackageGetDependencies(packageId, out sRecords);

                var pResult = new List<IPackage>(sRecords.Length);

                foreach (PackageRecord sRecord in sRecords)
                {
                    pResult.Add(this.GetPackage(sRecord));
                }

                return pResult.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                CCheckImpl.CheckException(dDbImplException, DatabaseImplErrorCode.PackageIdNotFound,
                    new ThrowCallback(delegate
                    {
                        IceNetException.ThrowPackageNotFoundById(dDbImplException, dDbImplException.InternalErrorValues[0]);
                    }));

                CCheckImpl.LogAndThrow(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        /// <summary>
        /// Works like GetRequiredPackages in the other direction:
        /// Database.PackageGetDependentPackages lists the packages that depend on packageId. The
        /// error mapping is the same.
        /// </summary>
        public override IPackage[] GetDependentPackages(string packageId)
        {
            try
            {
                PackageRecord[] sRecords;

                Database.PackageGetDependentPackages(packageId, out sRecords);

                var pResult = new List<IPackage>(sRecords.Length);

                foreach (PackageRecord sRecord in sRecords)
                {
                    pResult.Add(this.GetPackage(sRecord));
                }

                return pResult.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                CCheckImpl.CheckException(dDbImplException, DatabaseImplErrorCode.PackageIdNotFound,
                    new ThrowCallback(delegate
                    {
                        IceNetException.ThrowPackageNotFoundById(dDbImplException, dDbImplException.InternalErrorValues[0]);
                    }));

                CCheckImpl.LogAndThrow(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        #endregion

        #region Notifier

        /// <summary>
        /// The only place in this class that creates package wrappers. If the record's id is
        /// already cached, the existing wrapper is returned and the record's other fields are
        /// ignored. A new wrapper is stored under its id and its name, and the name indexer
        /// overwrites any entry already using that name. A null Id in the record makes the
        /// dictionary throw ArgumentNullException.
        /// </summary>
        public IPackage GetPackage(PackageRecord sRecord)
        {
            IPackage pResult;

            if (!this.pmPackageById.TryGetValue(sRecord.Id, out pResult))
            {
                pResult = new Package(this,
                                   sRecord.Id,
                                   sRecord.Name,
                                   sRecord.DisplayName,
                                   sRecord.Description,
                                   sRecord.Version);

                this.pmPackageById[sRecord.Id] = pResult;
                this.pmPackageByName[sRecord.Name] = pResult;
            }

            return pResult;
        }

        /// <summary>
        /// Removes the package by its current Id and Name. The name key matches only if every
        /// rename was reported through NotifyRenamePackage. Dictionary.Remove on a missing key just
        /// returns false, so a repeated delete does nothing.
        /// </summary>
        public override void NotifyDeletePackage(aqdjti pPackage)
        {
              this.pmPackageById.Remove(((IPackage)pPackage).Id);
              this.pmPackageByName.Remove(((IPackage)pPackage).Name);
        } 

        /// <summary>
        /// Re-keys the name dictionary after a rename. Throws a logic error if oldName is not
        /// cached, or is cached for a different instance. pmPackageById is left alone because the
        /// id does not change. Example: renaming A to B removes the A entry and adds B pointing at
        /// the same package.
        /// </summary>
        public override void NotifyRenamePackage(IPackage pPackage, string oldName, string newName)
        {
            IPackage pInnerPackage;
            if (!this.pmPackageByName.TryGetValue(oldName, out pInnerPackage))
            {
                IceNetException.ThrowLogicError(null, "CRepositoryImpl.NotifyRenamePackage: name [" + oldName +
                                                           "] not found.");
            }
            // Both operands are of interface type IPackage, so != compares references: the cached
            // entry must be the very instance being renamed.
            if (pInnerPackage != pPackage)
            {
                IceNetException.ThrowLogicError(null, "CRepositoryImpl.NotifyRenamePackage: name mismatch.");
            }
            this.pmPackageByName.Remove(oldName);
            // Indexer assignment replaces any other package already cached under newName.
            this.pmPackageByName[newName] = pPackage;
        }

        #endregion


        #region IAttrTypeStage

        /// <summary>
        /// Follows the CreatePackage pattern, adding uom (at most 50 characters) and rangeSpec (at
        /// most 512), both checked with false like description. The package must be non-null, pass
        /// CheckMatchingRepository and be editable. Editability is checked after the duplicate-name
        /// check, so a duplicate name in a read-only package reports error 2302 rather than an
        /// editability error.
        /// </summary>
        public override IAttrType CreateAttrType(string name, string displayName, string description,
                                     AttrValueType valueType, string uom,
                                     string rangeSpec, IPackage pPackage)
        {
            CCheckImpl.CheckParamNotNull("name", name, true);
            CCheckImpl.CheckParamNotNull("displayName", displayName, true);
            CCheckImpl.CheckParamNotNull("description", description, false);
            CCheckImpl.CheckParamNotNull("uom", uom, false);
            CCheckImpl.CheckParamNotNull("rangeSpec", rangeSpec, false);

            CCheckImpl.CheckParamNotNull("pPackage", pPackage);

            CCheckImpl.CheckParamNotTooLong("name", name, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("displayName", displayName, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("description", description, ModelUtils.MaxDescriptionLength);
            CCheckImpl.CheckParamNotTooLong("uom", uom, 50);
            CCheckImpl.CheckParamNotTooLong("rangeSpec", rangeSpec, 512);

            this.CheckMatchingRepository(pPackage);

            CCheckImpl.CheckParamHasValidChars("name", name);
            CCheckImpl.CheckParamHasValidChars("displayName", displayName);
            CCheckImpl.CheckParamHasValidChars("description", description);
            CCheckImpl.CheckParamHasValidChars("uom", uom);
            CCheckImpl.CheckParamHasValidChars("rangeSpec", rangeSpec);

            if (ModelUtils.ContainsAttrType(this, name)) ExceptionHelper.ThrowModelError2302(null, name);

            CCheckImpl.CheckParamPackageIsEditable(pPackage);

            try
            {
                string _id;

                // valueType is forwarded without validation in this method; the new id comes back
                // in _id and is then reloaded, which caches it.
                Database.AttrTypeCreate(name, displayName, description,
                                        valueType, uom,
                                        rangeSpec, pPackage.Id, 
                                        out _id);

                return this.GetAttrTypeById(_id);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                // Two codes are mapped in turn. PackageIdNotFound becomes package-not-found with
                // the id from InternalErrorValues[0]; AttrTypeAlreadyExists becomes model error
                // 2302. Any other code is logged and rethrown.
                CCheckImpl.CheckException(dDbImplException, DatabaseImplErrorCode.PackageIdNotFound,
                    new ThrowCallback(delegate
                    {
                        IceNetException.ThrowPackageNotFoundById(dDbImplException, dDbImplException.InternalErrorValues[0]);
                    }));


                CCheckImpl.CheckException(dDbImplException, DatabaseImplErrorCode.AttrTypeAlreadyExists,
                                                new ThrowCallback(delegate
                                                                  {
                                                                      ExceptionHelper.ThrowModelError2302(dDbImplException, name);
                                                                  }));

                CCheckImpl.LogAndThrow(dDbImplException);

                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        /// <summary>
        /// Throwing wrapper over TryGetAttrTypeById.
        /// </summary>
        public override IAttrType GetAttrTypeById(string id)
        {
            IAttrType pResult;
            if (!this.TryGetAttrTypeById(id, out pResult))
            {
                IceNetException.ThrowAttrTypeNotFoundById(null, id);
            }
            return pResult;
        }

        /// <summary>
        /// Cache-then-database lookup like TryGetPackageById, using Database.AttrTypeGetDetails and
        /// GetAttrType.
        /// </summary>
        public override bool TryGetAttrTypeById(string id, out IAttrType pResult)
        {
            CCheckImpl.CheckParamNotNull("id", id, true);

            try
            {
                // An out argument must match the dictionary's value type exactly, so the lookup
                // uses an aqdjtj local and copies it into the IAttrType out parameter afterwards.
                aqdjtj pInnerResult = null;

                if (!this.pmAttrTypeById.TryGetValue(id, out pInnerResult))
                {
                    bool IsFound;
                    AttrTypeRecord sRecord;

                    Database.AttrTypeGetDetails(id, out IsFound, out sRecord);

                    if (IsFound)
                    {
                        pInnerResult = this.GetAttrType(sRecord);
                    }
                }

                // Assigned on every normal path, which also meets the rule that an out parameter
                // must be set before returning.
                pResult = pInnerResult;

                return pResult != null;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                CCheckImpl.LogAndThrow(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        /// <summary>
        /// Throwing wrapper over TryGetAttrTypeByName.
        /// </summary>
        public override IAttrType GetAttrTypeByName(string name)
        {
            IAttrType pResult;
            if (!this.TryGetAttrTypeByName(name, out pResult))
            {
                IceNetException.ThrowAttrTypeNotFoundByName(null, name);
            }
            return pResult;
        }

        /// <summary>
        /// By-name variant: pmAttrTypeByName first, then Database.AttrTypeGetDetailsByName. A type
        /// found in the database is cached under both id and name.
        /// </summary>
        public override bool TryGetAttrTypeByName(string name, out IAttrType pResult)
        {
            CCheckImpl.CheckParamNotNull("name", name, true);

            try
            {
                aqdjtj pInnerResult = null;

                if (!this.pmAttrTypeByName.TryGetValue(name, out pInnerResult))
                {
                    bool IsFound;
                    AttrTypeRecord sRecord;

                    Database.AttrTypeGetDetailsByName(name, out IsFound, out sRecord);

                    if (IsFound)
                    {
                        pInnerResult = this.GetAttrType(sRecord);
                    }
                }

                pResult = pInnerResult;

                return pResult != null;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                CCheckImpl.LogAndThrow(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        /// <summary>
        /// Lists all attribute types from the database on each call, reusing cached wrappers by id
        /// through GetAttrType.
        /// </summary>
        public override IAttrType[] GetAttrTypes()
        {
            try
            {
                AttrTypeRecord[] sRecords;

                Database.AttrTypeGetList(out sRecords);

                var pResult = new List<IAttrType>(sRecords.Length);

                foreach (AttrTypeRecord sRecord in sRecords)
                {
                    pResult.Add(this.GetAttrType(sRecord));
                }

                return pResult.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                CCheckImpl.LogAndThrow(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        #endregion

        #region Notifier

        /// <summary>
        /// For an uncached id, creates an AttrType from the record's package id, names,
        /// description, value type, uom and range spec, and indexes it by id and by name. A cached
        /// id returns the existing wrapper and ignores the record.
        /// </summary>
        public override aqdjtj GetAttrType(AttrTypeRecord sRecord)
        {
            aqdjtj pResult;

            if (!this.pmAttrTypeById.TryGetValue(sRecord.Id, out pResult))
            {
                pResult = new AttrType(this,
                                        sRecord.PackageId,
                                        sRecord.Id,
                                        sRecord.Name,
                                        sRecord.DisplayName,
                                        sRecord.Description,
                                        sRecord.ValueType,
                                        sRecord.Uom,
                                        sRecord.RangeSpec);


                this.pmAttrTypeById[sRecord.Id] = pResult;
                this.pmAttrTypeByName[sRecord.Name] = pResult;
            }

            return pResult;
        }

        /// <summary>
        /// Removes the attribute type from both dictionaries using its current Id and Name. No
        /// cached objects are touched here.
        /// </summary>
        public override void NotifyDeleteAttrType(aqdjtj pAttrType)
        {
            this.pmAttrTypeById.Remove(((IAttrType)pAttrType).Id);
            this.pmAttrTypeByName.Remove(((IAttrType)pAttrType).Name);
        }

        /// <summary>
        /// Uses the same checks as NotifyRenamePackage. The casts to object force a reference
        /// comparison between the aqdjtj entry and the IAttrType argument.
        /// </summary>
        public override void NotifyRenameAttrType(IAttrType pAttrType, string oldName, string newName)
        {
            aqdjtj pInnerAttrType;
            if (!this.pmAttrTypeByName.TryGetValue(oldName, out pInnerAttrType))
            {
                IceNetException.ThrowLogicError(null, "CRepositoryImpl.NotifyRenameAttrType: name [" + oldName +
                                                           "] not found.");
            }
            if ((object)pInnerAttrType != (object)pAttrType)
            {
                IceNetException.ThrowLogicError(null, "CRepositoryImpl.NotifyRenameAttrType: name mismatch.");
            }
            this.pmAttrTypeByName.Remove(oldName);
            // The cached aqdjtj is stored rather than the argument because the dictionary's value
            // type is aqdjtj. The check above guarantees they are the same instance.
            this.pmAttrTypeByName[newName] = pInnerAttrType;
        }

        #endregion

        #region IObjTypeStage

        /// <summary>
        /// Validates like the other create methods, with error 2402 for a duplicate name. It then
        /// makes two database writes: the type row, and an inheritance link between RootObjType and
        /// the new type. ResetMetadata runs before the new type is read back.
        /// </summary>
        public override IObjType CreateObjType(string name, string displayName, string description, bool isAbstract, IPackage pPackage)
        {
            CCheckImpl.CheckParamNotNull("name", name, true);
            CCheckImpl.CheckParamNotNull("displayName", displayName, true);
            CCheckImpl.CheckParamNotNull("description", description, false);

            CCheckImpl.CheckParamNotNull("pPackage", pPackage);

            CCheckImpl.CheckParamNotTooLong("name", name, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("displayName", displayName, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("description", description, ModelUtils.MaxDescriptionLength);

            this.CheckMatchingRepository(pPackage);

            CCheckImpl.CheckParamHasValidChars("name", name);
            CCheckImpl.CheckParamHasValidChars("displayName", displayName);
            CCheckImpl.CheckParamHasValidChars("description", description);

            if (ModelUtils.ContainsObjType(this, name)) ExceptionHelper.ThrowModelError2402(null, name);

            CCheckImpl.CheckParamPackageIsEditable(pPackage);

            try
            {
                string  _id;

                // isAbstract is forwarded, and the two literal false arguments are fixed for every
                // type created through this method. The new id is returned in _id.
                Database.ObjTypeCreate(name, displayName, description, isAbstract, false,
                                       pPackage.Id, false,
                                       out _id);

                // Needs the id produced by ObjTypeCreate above, passed here as the second argument
                // next to the id of RootObjType.
                Database.ObjTypeCreateInherit(this.RootObjType.Id, _id);


                // Placed after both writes and before the read-back below.
                this.ResetMetadata();

                // _id is a string, so this resolves to the private GetObjType(string, bool).
                // Passing true gives a wrapper built on a cache miss isJustCreated = true. If the
                // id is already cached, the flag has no effect.
                return this.GetObjType(_id, true);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                CCheckImpl.CheckException(dDbImplException, DatabaseImplErrorCode.PackageIdNotFound,
                    new ThrowCallback(delegate
                    {
                        IceNetException.ThrowPackageNotFoundById(dDbImplException, dDbImplException.InternalErrorValues[0]);
                    }));

                CCheckImpl.CheckException(dDbImplException, DatabaseImplErrorCode.ObjTypeAlreadyExists,
                                                new ThrowCallback(delegate
                                                                  {
                                                                      ExceptionHelper.ThrowModelError2402(dDbImplException, name);
                                                                  }));

                CCheckImpl.LogAndThrow(dDbImplException);

                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        #endregion

        #region Notifier

        /// <summary>
        /// Public entry for building from a record; it always passes isJustCreated = false.
        /// </summary>
        public override aqdjtm GetObjType(ObjTypeRecord sRecord)
        {
            return this.GetObjType(sRecord, false);
        }

        /// <summary>
        /// For an uncached id, builds a CStdObjTypeImpl from the record's package id, names,
        /// description, the abstract, bulk and extended flags, and isJustCreated, then indexes it
        /// by id and name. isJustCreated matters only for this first construction.
        /// </summary>
        private aqdjtm GetObjType(ObjTypeRecord sRecord, bool isJustCreated)
        {
            aqdjtm pResult;

            if (!this.pmObjTypeById.TryGetValue(sRecord.Id, out pResult))
            {
                pResult = new CStdObjTypeImpl(this,
                                      sRecord.PackageId,
                                      sRecord.Id,
                                      sRecord.Name,
                                      sRecord.DisplayName,
                                      sRecord.Description,
                                      sRecord.IsAbstract,
                                      sRecord.IsBulk,
                                      sRecord.IsExtended,
                                      isJustCreated);

                this.pmObjTypeById[sRecord.Id] = pResult;
                this.pmObjTypeByName[sRecord.Name] = pResult;
            }

            return pResult;
        }

        /// <summary>
        /// Drops the type from both dictionaries. It also invalidates and evicts every cached
        /// annotation object whose ObjType.Id equals the deleted id. Example: with objects o1 and
        /// o2 of type T and o3 of type U cached, deleting T leaves only o3.
        /// </summary>
        public override void NotifyDeleteObjType(aqdjtm pObjType)
        {
            string Id = ((IObjType)pObjType).Id;
            string Name = ((IObjType)pObjType).Name;

            this.pmObjTypeById.Remove(Id);
            this.pmObjTypeByName.Remove(Name);

            // The matching ids are copied into a list first. Removing entries from pmObjectById
            // while enumerating it would make the enumerator throw InvalidOperationException.
            List<string> oIds = (from item in pmObjectById
                                 where item.Value.ObjType.Id == Id
                                 select item.Value.Id).ToList();

            // Each matched object is cast to aqdjtp and invalidated before it is removed. The cast
            // expects every cached object of this type to be an aqdjtp.
            foreach (string oId in oIds)
            {
                #region Inner

                ((aqdjtp)pmObjectById[oId]).Invalidate();
                pmObjectById.Remove(oId);

                #endregion
            }
        }

        /// <summary>
        /// Does the same rename bookkeeping as for attribute types, on the object type
        /// dictionaries, with the same reference check.
        /// </summary>
        public override void NotifyRenameObjType(IObjType pObjType, string oldName, string newName)
        {
            aqdjtm pInnerObjType;
            if (!this.pmObjTypeByName.TryGetValue(oldName, out pInnerObjType))
            {
                IceNetException.ThrowLogicError(null, "CRepositoryImpl.NotifyRenameObjType: name [" + oldName +
                                                           "] not found.");
            }
            if ((object)pInnerObjType != (object)pObjType)
            {
                IceNetException.ThrowLogicError(null, "CRepositoryImpl.NotifyRenameObjType: name mismatch.");
            }
            this.pmObjTypeByName.Remove(oldName);
            this.pmObjTypeByName[newName] = pInnerObjType;
        }

        #endregion
        
        #region IObjTypeStage

        /// <summary>
        /// Throwing lookup by id through the private GetObjType(string, bool), with isJustCreated =
        /// false.
        /// </summary>
        public override IObjType GetObjTypeById(string id)
        {
            return this.GetObjType(id, false);
        }

        /// <summary>
        /// Non-throwing lookup by id; a wrapper built here gets isJustCreated = false.
        /// </summary>
        public override bool TryGetObjTypeById(string id, out IObjType pResult)
        {
            return this.TryGetObjType(id, out pResult, false);
        }

        /// <summary>
        /// Public cache-then-database lookup that forwards isJustCreated to the wrapper constructor
        /// on a miss. Passing true for an id that is already cached returns the cached wrapper
        /// unchanged.
        /// </summary>
        public bool TryGetObjType(string id, out IObjType pResult, bool isJustCreated)
        {
            CCheckImpl.CheckParamNotNull("id", id, true);

            try
            {
                aqdjtm pInnerResult;

                if (!this.pmObjTypeById.TryGetValue(id, out pInnerResult))
                {
                    bool IsFound;
                    ObjTypeRecord sRecord;

                    Database.ObjTypeGetDetails(id, out IsFound, out sRecord);

                    if (IsFound)
                    {
                        pInnerResult = this.GetObjType(sRecord, isJustCreated);
                    }
                }

                pResult = pInnerResult;

                return pResult != null;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                CCheckImpl.LogAndThrow(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        /// <summary>
        /// Throws the object-type-not-found error when TryGetObjType reports false. GetObjTypeById
        /// and CreateObjType both use it.
        /// </summary>
        private IObjType GetObjType(string id, bool isJustCreated)
        {
            IObjType pResult;

            if (!this.TryGetObjType(id, out pResult, isJustCreated))
            {
                IceNetException.ThrowObjTypeNotFoundById(null, id);
            }

            return pResult;
        }


        /// <summary>
        /// Throwing wrapper over TryGetObjTypeByName.
        /// </summary>
        public override IObjType GetObjTypeByName(string name)
        {
            IObjType pResult;
            if (!this.TryGetObjTypeByName(name, out pResult))
            {
                IceNetException.ThrowObjTypeNotFoundByName(null, name);
            }
            return pResult;
        }

        /// <summary>
        /// By-name lookup through pmObjTypeByName and then Database.ObjTypeGetDetailsByName. A type
        /// found this way is built with isJustCreated = false.
        /// </summary>
        public override bool TryGetObjTypeByName(string name, out IObjType pResult)
        {
            CCheckImpl.CheckParamNotNull("name", name, true);

            try
            {
                aqdjtm pInnerResult;

                if (!this.pmObjTypeByName.TryGetValue(name, out pInnerResult))
                {
                    bool IsFound;
                    ObjTypeRecord sRecord;

                    Database.ObjTypeGetDetailsByName(name, out IsFound, out sRecord);

                    if (IsFound)
                    {
                        pInnerResult = this.GetObjType(sRecord, false);
                    }
                }

                pResult = pInnerResult;

                return pResult != null;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                CCheckImpl.LogAndThrow(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        /// <summary>
        /// Lists object types through Database.ObjTypeGetList by role. objTypeId is required only
        /// for Descendants and DescendantsAndSelf; for All, Super and Sub it goes to the database
        /// without a null check. ObjTypeIdNotFound is reported as object-type-not-found for
        /// objTypeId itself, not for a value from the database error.
        /// </summary>
        public IObjType[] GetObjTypes(ObjTypeRole role, string objTypeId)
        {
            if (
                role == ObjTypeRole.DescendantsAndSelf
                || role == ObjTypeRole.Descendants)
                CCheckImpl.CheckParamNotNull("objTypeId", objTypeId, true);

            try
            {
                ObjTypeRecord[] sRecords;

                Database.ObjTypeGetList(role, objTypeId, out sRecords);

                var pResult = new List<IObjType>(sRecords.Length);

                foreach (ObjTypeRecord sRecord in sRecords)
                {
                    // Uses the record overload, so a type first seen here gets isJustCreated =
                    // false.
                    pResult.Add(this.GetObjType(sRecord));
                }

                return pResult.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                CCheckImpl.CheckException(dDbImplException, DatabaseImplErrorCode.ObjTypeIdNotFound,
                    new ThrowCallback(delegate
                    {
                        IceNetException.ThrowObjTypeNotFoundById(dDbImplException, objTypeId);
                    }));

                CCheckImpl.LogAndThrow(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        /// <summary>
        /// Resolved by the fixed name Core.Object through the name cache or the database. Throws
        /// not-found if no type has that name.
        /// </summary>
        public override IObjType GetRootObjType()
        {
            return this.GetObjTypeByName("Core.Object");
        }

        /// <summary>
        /// The id argument is an empty string for ObjTypeRole.All.
        /// </summary>
        public override IObjType[] GetObjTypes()
        {
            return GetObjTypes(ObjTypeRole.All, "");
        }

        /// <summary>
        /// Each of these four methods only fixes the role: Super here, then Sub, Descendants and
        /// DescendantsAndSelf. Only the last two get the null check on id.
        /// </summary>
        public override IObjType[] GetProperObjTypes(string id)
        {
            return this.GetObjTypes(ObjTypeRole.Super, id);
        }

        public override IObjType[] GetDerivedObjTypes(string id)
        {
            return this.GetObjTypes(ObjTypeRole.Sub, id);
        }

        public IObjType[] GetDescendants(string id)
        {
            return this.GetObjTypes(ObjTypeRole.Descendants, id);
        }

        public IObjType[] GetDescendantsAndSelf(string id)
        {
            return this.GetObjTypes(ObjTypeRole.DescendantsAndSelf, id);
        }

        #endregion   

        #region IRelTypeStage

        /// <summary>
        /// Validates like the other create methods, adding descriptionFrom and descriptionTo, both
        /// optional and limited to ModelUtils.MaxDescriptionLength. A duplicate name gives model
        /// error 2502. Cardinalities and ordering flags are forwarded without checks. After
        /// Database.RelTypeCreate, the new type is reloaded by id, which caches it.
        /// </summary>
        public override IRelType CreateRelType(string name, string displayName, string description,
                                       string descriptionFrom, string descriptionTo,
                                       Cardinality cardFrom, Cardinality cardTo,
                                       bool isOrderedFrom, bool isOrderedTo,
                                       IPackage pPackage)
        {
            CCheckImpl.CheckParamNotNull("name", name, true);
            CCheckImpl.CheckParamNotNull("displayName", displayName, true);
            CCheckImpl.CheckParamNotNull("description", description, false);
            CCheckImpl.CheckParamNotNull("descriptionFrom", descriptionFrom, false);
            CCheckImpl.CheckParamNotNull("descriptionTo", descriptionTo, false);

            CCheckImpl.CheckParamNotNull("pPackage", pPackage);

            CCheckImpl.CheckParamNotTooLong("name", name, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("displayName", displayName, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("description", description, ModelUtils.MaxDescriptionLength);
            CCheckImpl.CheckParamNotTooLong("descriptionFrom", descriptionFrom, ModelUtils.MaxDescriptionLength);
            CCheckImpl.CheckParamNotTooLong("descriptionTo", descriptionTo, ModelUtils.MaxDescriptionLength);

            this.CheckMatchingRepository(pPackage);

            CCheckImpl.CheckParamHasValidChars("name", name);
            CCheckImpl.CheckParamHasValidChars("displayName", displayName);
            CCheckImpl.CheckParamHasValidChars("description", description);
            CCheckImpl.CheckParamHasValidChars("descriptionFrom", descriptionFrom);
            CCheckImpl.CheckParamHasValidChars("descriptionTo", descriptionTo);

            if (ModelUtils.ContainsRelType(this, name)) ExceptionHelper.ThrowModelError2502(null, name);

            CCheckImpl.CheckParamPackageIsEditable(pPackage);

            try
            {
                string  _id;

                // The literal false is the same for every call from this method; the new id comes
                // back in _id.
                Database.RelTypeCreate(name, displayName, description,
                                       descriptionFrom, descriptionTo,
                                       cardFrom, cardTo,
                                       isOrderedFrom, isOrderedTo,
                                       pPackage.Id, false,
                                       out _id);

                return this.GetRelTypeById(_id);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                // PackageIdNotFound maps to package-not-found with the id from
                // InternalErrorValues[0], and RelTypeAlreadyExists maps to model error 2502.
                // Anything else is logged and rethrown.
                CCheckImpl.CheckException(dDbImplException, DatabaseImplErrorCode.PackageIdNotFound,
                    new ThrowCallback(delegate
                    {
                        IceNetException.ThrowPackageNotFoundById(dDbImplException, dDbImplException.InternalErrorValues[0]);
                    }));

                CCheckImpl.CheckException(dDbImplException, DatabaseImplErrorCode.RelTypeAlreadyExists,
                                                new ThrowCallback(delegate
                                                                  {
                                                                      ExceptionHelper.ThrowModelError2502(dDbImplException, name);
                                                                  }));

                CCheckImpl.LogAndThrow(dDbImplException);

                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        #endregion

        #region Notifier

        /// <summary>
        /// For an uncached id, builds a RelType from the record's package id, names, three
        /// descriptions, both cardinalities, both ordering flags and IsExtended. A cached id
        /// returns the existing wrapper and ignores the record.
        /// </summary>
        public override aqdjtn GetRelType(RelTypeRecord sRecord)
        {
            aqdjtn pResult;

            if (!this.pmRelTypeById.TryGetValue(sRecord.Id, out pResult))
            {
                pResult = new RelType(this,
                                       sRecord.PackageId,
                                       sRecord.Id,
                                       sRecord.Name,
                                       sRecord.DisplayName,
                                       sRecord.Description,
                                       sRecord.DescriptionFrom,
                                       sRecord.DescriptionTo,
                                       sRecord.CardinalityFrom,
                                       sRecord.CardinalityTo,
                                       sRecord.IsOrderedFrom,
                                       sRecord.IsOrderedTo,
                                       sRecord.IsExtended);

                this.pmRelTypeById[sRecord.Id] = pResult;
                this.pmRelTypeByName[sRecord.Name] = pResult;
            }

            return pResult;
        }

        /// <summary>
        /// Removes the type from both relationship dictionaries only. Unlike NotifyDeleteObjType,
        /// it touches no cached objects.
        /// </summary>
        public override void NotifyDeleteRelType(aqdjtn pRelType)
        {
            this.pmRelTypeById.Remove(((IRelType)pRelType).Id);
            this.pmRelTypeByName.Remove(((IRelType)pRelType).Name);
        }

        /// <summary>
        /// Does the same rename bookkeeping as the other Notify methods, on the relationship
        /// dictionaries, storing the cached aqdjtn instance.
        /// </summary>
        public override void NotifyRenameRelType(IRelType pRelType, string oldName, string newName)
        {
            aqdjtn pInnerRelType;
            if (!this.pmRelTypeByName.TryGetValue(oldName, out pInnerRelType))
            {
                IceNetException.ThrowLogicError(null, "CRepositoryImpl.NotifyRenameRelType: name [" + oldName +
                                                           "] not found.");
            }
            if ((object)pInnerRelType != (object)pRelType)
            {
                IceNetException.ThrowLogicError(null, "CRepositoryImpl.NotifyRenameRelType: name mismatch.");
            }
            this.pmRelTypeByName.Remove(oldName);
            this.pmRelTypeByName[newName] = pInnerRelType;
        }

        #endregion

        #region IRelTypeStage

        /// <summary>
        /// Throwing wrapper over TryGetRelTypeById.
        /// </summary>
        public override IRelType GetRelTypeById(string id)
        {
            IRelType pResult;
            if (!this.TryGetRelTypeById(id, out pResult))
            {
                IceNetException.ThrowRelTypeNotFoundById(null, id);
            }
            return pResult;
        }

        /// <summary>
        /// Cache-then-database lookup through Database.RelTypeGetDetails, building on a miss
        /// through GetRelType.
        /// </summary>
        public override bool TryGetRelTypeById(string id, out IRelType pResult)
        {
            CCheckImpl.CheckParamNotNull("id", id, true);

            try
            {
                aqdjtn pInnerResult;

                if (!this.pmRelTypeById.TryGetValue(id, out pInnerResult))
                {
                    bool IsFound;
                    RelTypeRecord sRecord;
                    ArcTypeRecord[] sArcTypeRecords;

                    Database.RelTypeGetDetails(id, out IsFound, out sRecord, out sArcTypeRecords);

                    if (IsFound)
                    {
                        pInnerResult = this.GetRelType(sRecord);
                    }
                }

                pResult = pInnerResult;

                return pResult != null;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                CCheckImpl.LogAndThrow(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        /// <summary>
        /// Throwing wrapper over TryGetRelTypeByName.
        /// </summary>
        public override IRelType GetRelTypeByName(string name)
        {
            IRelType pResult;
            if (!this.TryGetRelTypeByName(name, out pResult))
            {
                IceNetException.ThrowRelTypeNotFoundByName(null, name);
            }
            return pResult;
        }

        /// <summary>
        /// By-name variant: pmRelTypeByName first, then Database.RelTypeGetDetailsByName. A type
        /// found in the database is cached under both id and name.
        /// </summary>
        public override bool TryGetRelTypeByName(string name, out IRelType pResult)
        {
            CCheckImpl.CheckParamNotNull("name", name, true);

            try
            {
                aqdjtn pInnerResult;

                if (!this.pmRelTypeByName.TryGetValue(name, out pInnerResult))
                {
                    bool IsFound;
                    RelTypeRecord sRecord;
                    ArcTypeRecord[] sArcTypeRecords;

                    Database.RelTypeGetDetailsByName(name, out IsFound, out sRecord, out sArcTypeRecords);

                    if (IsFound)
                    {
                        pInnerResult = this.GetRelType(sRecord);
                    }
                }

                pResult = pInnerResult;

                return pResult != null;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                CCheckImpl.LogAndThrow(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        /// <summary>
        /// Lists all relationship types from the database on each call, reusing cached wrappers by
        /// id through GetRelType.
        /// </summary>
        public override IRelType[] GetRelTypes()
        {
            try
            {
                RelTypeRecord[] sRecords;

                Database.RelTypeGetList(out sRecords);

                var pResult = new List<IRelType>(sRecords.Length);

                foreach (RelTypeRecord sRecord in sRecords)
                {
                    pResult.Add(this.GetRelType(sRecord));
                }

                return pResult.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                CCheckImpl.LogAndThrow(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        /// <summary>
        /// Returns, as aqdjtn, the relationship types the given object type takes part in for the
        /// given direction. Database.ObjTypeGetRoles returns role records that already carry the
        /// relationship type's columns, so an uncached type is built from them without another
        /// details query. pObjType is checked for null but not against this repository.
        /// </summary>
        public override aqdjtn[] GetRelTypes(IObjType pObjType, RelDirection direction)
        {
            CCheckImpl.CheckParamNotNull("pObjType", pObjType);

            try
            {
                RoleTypeRecord[] sRecords;

                Database.ObjTypeGetRoles(pObjType.Id, direction, out sRecords);

                var pResult = new List<aqdjtn>(sRecords.Length);

                foreach (RoleTypeRecord sRecord in sRecords)
                {
                    aqdjtn pInnerRelType;

                    // Checks the cache by RelTypeId. A RelTypeRecord is assembled only on a miss.
                    if (!this.pmRelTypeById.TryGetValue(sRecord.RelTypeId, out pInnerRelType))
                    {
                        // Copies each RelType-prefixed column of the role record into the matching
                        // RelTypeRecord field. GetRelType can then build the same wrapper a
                        // details query would give.
                        var sInnerRecord = new RelTypeRecord();

                        sInnerRecord.Id = sRecord.RelTypeId;
                        sInnerRecord.Name = sRecord.RelTypeName;
                        sInnerRecord.DisplayName = sRecord.RelTypeDisplayName;
                        sInnerRecord.Description = sRecord.RelTypeDescription;
                        sInnerRecord.DescriptionFrom = sRecord.RelTypeDescriptionFrom;
                        sInnerRecord.DescriptionTo = sRecord.RelTypeDescriptionTo;
                        sInnerRecord.CardinalityFrom = sRecord.RelTypeCardinalityFrom;
                        sInnerRecord.CardinalityTo = sRecord.RelTypeCardinalityTo;
                        sInnerRecord.IsOrderedFrom = sRecord.RelTypeIsOrderedFrom;
                        sInnerRecord.IsOrderedTo = sRecord.RelTypeIsOrderedTo;
                        sInnerRecord.PackageId = sRecord.RelTypePackageId;
                        sInnerRecord.IsExtended = sRecord.RelTypeIsExtended;

                        pInnerRelType = this.GetRelType(sInnerRecord);
                    }

                    // One entry is added per role record, with no de-duplication here.
                    pResult.Add(pInnerRelType);
                }

                return pResult.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                CCheckImpl.LogAndThrow(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        #endregion

        #region Notifier

        /// <summary>
        /// Removes the object from the object cache by its Id. Unlike NotifyDeleteObjType, this
        /// method calls no Invalidate.
        /// </summary>
        public override void NotifyDeleteAnnotationObject(aqdjtp pObject)
        {
            pmObjectById.Remove(((IObject)pObject).Id);
        }

        #endregion

        #region IAnnotationService

        /// <summary>
        /// Finds everything annotated with objects of the given annotation type, which must be
        /// non-null and pass CheckMatchingRepository. Database.AnnotationGetList is queried with
        /// the type id, true, AnnotationTargetType.ObjType and two null arguments. Each record is
        /// resolved to its target, and repeats are removed.
        /// </summary>
        public override IAnnotationTarget[] GetAnnotated(IObjType pAnnotationType)
        {
            CCheckImpl.CheckParamNotNull("pAnnotationType", pAnnotationType);

            this.CheckMatchingRepository(pAnnotationType);

            try
            {
                AnnotationRecord[] sAnnotationRecords;

                Database.AnnotationGetList(pAnnotationType.Id, true, AnnotationTargetType.ObjType,
                                           null,
                                           null,
                                           out sAnnotationRecords);

                // Distinct uses the default equality of the resolved targets, so several records
                // pointing at one target collapse to one entry when they resolve to equal objects.
                // No records gives an empty array.
                return (from item in sAnnotationRecords
                        select this.GetAnnotationTarget(item)).Distinct().ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                CCheckImpl.LogAndThrow(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        /// <summary>
        /// Forwards the record's target type and target id to the two-argument GetAnnotationTarget.
        /// </summary>
        private IAnnotationTarget GetAnnotationTarget(AnnotationRecord sAnnotationRecord)
        {
            return this.GetAnnotationTarget(sAnnotationRecord.TargetType, sAnnotationRecord.TargetId);
        }

        /// <summary>
        /// Cache-then-database lookup for annotation objects through Database.AnnotationGetDetails
        /// and GetObject. Unlike the type lookups, it has no null check on id and no try block. A
        /// null id reaches Dictionary.TryGetValue, which throws ArgumentNullException, and database
        /// exceptions pass through unmapped.
        /// </summary>
        public override bool TryGetDatabaseRepositoryById(string id, out IObject pResult)
        {
            if (!this.pmObjectById.TryGetValue(id, out pResult))
            {
                bool IsFound;
                AnnotationRecord sAnnotationRecord;

                Database.AnnotationGetDetails(id, out IsFound, out sAnnotationRecord);

                if (IsFound)
                {
                    pResult = this.GetObject(sAnnotationRecord);
                }
            }
            return pResult != null;
        }

        /// <summary>
        /// Returns the cached object for the record's ObjId. Otherwise it asks the record's object
        /// type, looked up by TypeId and cast to aqdjtm, to build the object through kvktyf. The
        /// cast holds for types built in this class, whose caches store aqdjtm.
        /// </summary>
        public override IObject GetObject(AnnotationRecord sAnnotationRecord)
        {
            CCheckImpl.CheckParamNotNull("sAnnotationRecord.ObjId", sAnnotationRecord.ObjId, true);

            IObject pResult = null;

            if (!pmObjectById.TryGetValue(sAnnotationRecord.ObjId, out pResult))
            {
                pResult = ((aqdjtm)this.GetObjTypeById(sAnnotationRecord.TypeId)).kvktyf(sAnnotationRecord);

                // Cached under the built object's Id. Later hits by ObjId rely on that Id being
                // equal to the record's ObjId.
                pmObjectById[pResult.Id] = pResult;
            }

            return pResult;
        }

        /// <summary>
        /// Delegates to the registry's cettgm with this repository's Database. CreateObjType calls
        /// it after writing a new type.
        /// </summary>
        public override void ResetMetadata()
        {
            this.pmImplRegistry.cettgm(Database);
        }

        /// <summary>
        /// Reads yempfq from the implementation object. The argument must be non-null, pass
        /// CheckMatchingRepository and be an aqdjtm; any other IObjType implementation raises
        /// ThrowImplMismatch.
        /// </summary>
        public override bool IsExtended(IObjType pObjType)
        {
            CCheckImpl.CheckParamNotNull("pObjType", pObjType);

            this.CheckMatchingRepository(pObjType);

            if (!(pObjType is aqdjtm))
            {
                IceNetException.ThrowImplMismatch(null);
            }

            aqdjtm pCObjType = (aqdjtm) pObjType;

            return pCObjType.yempfq;
        }

        /// <summary>
        /// Uses the same checks as IsExtended, and the owning package must also be editable;
        /// editability is checked before the implementation type. Only the in-memory yempfq field
        /// is written, and this method makes no Database call.
        /// </summary>
        public override void SetExtended(IObjType pObjType, bool isExtended)
        {
            CCheckImpl.CheckParamNotNull("pObjType", pObjType);

            this.CheckMatchingRepository(pObjType);

            CCheckImpl.CheckParamPackageIsEditable(pObjType.Package);

            if (!(pObjType is aqdjtm))
            {
                IceNetException.ThrowImplMismatch(null);
            }

            aqdjtm pCObjType = (aqdjtm) pObjType;

            pCObjType.yempfq = isExtended;
        }

        /// <summary>
        /// Reads rrapfk after the null, repository and aqdjtk type checks; any other IAttrDef
        /// implementation raises ThrowImplMismatch.
        /// </summary>
        public override bool IsIndexed(IAttrDef pAttrDef)
        {
            CCheckImpl.CheckParamNotNull("pAttrDef", pAttrDef);

            this.CheckMatchingRepository(pAttrDef);

            if (!(pAttrDef is aqdjtk))
            {
                IceNetException.ThrowImplMismatch(null);
            }

            aqdjtk pCAttrDef = (aqdjtk)pAttrDef;

            return pCAttrDef.rrapfk;
        }

        /// <summary>
        /// Editability is checked on pAttrDef.ObjType.Package, the package of the attribute's
        /// object type, before the aqdjtk type check. Then rrapfk is set in memory.
        /// </summary>
        public override void SetIndexed(IAttrDef pAttrDef, bool isIndexed)
        {
            CCheckImpl.CheckParamNotNull("pAttrDef", pAttrDef);

            this.CheckMatchingRepository(pAttrDef);

            CCheckImpl.CheckParamPackageIsEditable(pAttrDef.ObjType.Package);

            if (!(pAttrDef is aqdjtk))
            {
                IceNetException.ThrowImplMismatch(null);
            }

            aqdjtk pCAttrDef = (aqdjtk)pAttrDef;

            pCAttrDef.rrapfk = isIndexed;
        }

        /// <summary>
        /// Reads rcgyxt after the null, repository and aqdjtn type checks.
        /// </summary>
        public override bool IsExtended(IRelType pRelType)
        {
            CCheckImpl.CheckParamNotNull("pRelType", pRelType);

            this.CheckMatchingRepository(pRelType);

            if (!(pRelType is aqdjtn))
            {
                IceNetException.ThrowImplMismatch(null);
            }

            aqdjtn pCRelType = (aqdjtn)pRelType;

            return pCRelType.rcgyxt;
        }

        /// <summary>
        /// Requires the relationship type's own package to be editable, then sets rcgyxt in memory
        /// without a Database call.
        /// </summary>
        public override void SetExtended(IRelType pRelType, bool isExtended)
        {
            CCheckImpl.CheckParamNotNull("pRelType", pRelType);

            this.CheckMatchingRepository(pRelType);

            CCheckImpl.CheckParamPackageIsEditable(pRelType.Package);

            if (!(pRelType is aqdjtn))
            {
                IceNetException.ThrowImplMismatch(null);
            }

            aqdjtn pCRelType = (aqdjtn)pRelType;

            pCRelType.rcgyxt = isExtended;
        }

        /// <summary>
        /// Relationship attribute definitions must be aqdjtl specifically, not just any
        /// subclass of an abstract base.
        /// </summary>
        public override bool IsIndexed(IRelAttrDef pAttrDef)
        {
            // Reads uurgvg after the null, repository and type checks.
            CCheckImpl.CheckParamNotNull("pAttrDef", pAttrDef);

            this.CheckMatchingRepository(pAttrDef);

            if (!(pAttrDef is aqdjtl))
            {
                IceNetException.ThrowImplMismatch(null);
            }

            aqdjtl pCAttrDef = (aqdjtl)pAttrDef;

            return pCAttrDef.uurgvg;
        }

        /// <summary>
        /// Editability comes from pAttrDef.RelType.Package, the package of the owning relationship
        /// type. Then uurgvg is set in memory.
        /// </summary>
        public override void SetIndexed(IRelAttrDef pAttrDef, bool isIndexed)
        {
            CCheckImpl.CheckParamNotNull("pAttrDef", pAttrDef);

            this.CheckMatchingRepository(pAttrDef);

            CCheckImpl.CheckParamPackageIsEditable(pAttrDef.RelType.Package);

            if (!(pAttrDef is aqdjtl))
            {
                IceNetException.ThrowImplMismatch(null);
            }

            aqdjtl pCAttrDef = (aqdjtl)pAttrDef;

            pCAttrDef.uurgvg = isIndexed;
        }


        /// <summary>
        /// Throwing wrapper over TryGetObjAttrDefById.
        /// </summary>
        public override IAttrDef GetObjAttrDefById(string id)
        {
            IAttrDef pResult;
            if (!this.TryGetObjAttrDefById(id, out pResult))
            {
                IceNetException.ThrowObjAttrDefNotFoundById(null, id);
            }
            return pResult;
        }

        /// <summary>
        /// Has no cache of its own: every call asks Database.ObjTypeGetAttrDef for the record. It
        /// then resolves the owning object type by ObjTypeId through the object type caches and
        /// returns that type's definition with the record's Name, so the result is the instance the
        /// object type itself hands out. Reports true only when GetAttrDefByName returns non-null.
        /// </summary>
        public override bool TryGetObjAttrDefById(string id, out IAttrDef pResult)
        {
            CCheckImpl.CheckParamNotNull("id", id, true);

            try
            {
                pResult = null;

                bool IsFound;
                ObjAttrDefRecord sRecord;

                Database.ObjTypeGetAttrDef(id, out IsFound, out sRecord);

                if (IsFound)
                {
                    pResult = this.GetObjTypeById(sRecord.ObjTypeId).GetAttrDefByName(sRecord.Name);
                }

                return pResult != null;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                CCheckImpl.LogAndThrow(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        /// <summary>
        /// Throwing wrapper over TryGetRelAttrDefById.
        /// </summary>
        public override IRelAttrDef GetRelAttrDefById(string id)
        {
            IRelAttrDef pResult;
            if (!this.TryGetRelAttrDefById(id, out pResult))
            {
                IceNetException.ThrowRelAttrDefNotFoundById(null, id);
            }
            return pResult;
        }

        /// <summary>
        /// Uses the same two-step resolution for relationship attribute definitions:
        /// Database.RelTypeGetAttrDef, then GetRelTypeById on RelTypeId, then GetAttrDefByName on
        /// the record's Name. Nothing is cached here beyond the relationship type.
        /// </summary>
        public override bool TryGetRelAttrDefById(string id, out IRelAttrDef pResult)
        {
            CCheckImpl.CheckParamNotNull("id", id, true);

            try
            {
                pResult = null;

                bool IsFound;
                RelAttrDefRecord sRecord;

                Database.RelTypeGetAttrDef(id, out IsFound, out sRecord);

                if (IsFound)
                {
                    pResult = this.GetRelTypeById(sRecord.RelTypeId).GetAttrDefByName(sRecord.Name);
                }

                return pResult != null;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                CCheckImpl.LogAndThrow(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        #endregion
    }
}
