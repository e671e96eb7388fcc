using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.CoreImpl.Model.Base;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    /// <summary>
    /// Repository backed by a database layer that caches schema metadata in memory. Packages,
    /// attribute types, object types and relationship types each have one map keyed by id and one
    /// keyed by name, and both maps must always point at the same instance. Annotation objects are
    /// cached by id only.
    /// </summary>
    public class CRepositoryImpl: 
        CAbstractRepositoryImpl 
    {

        private CImplRegistry pmImplRegistry;
        private Dictionary<string, IPackage> pmPackageById = new Dictionary<string, IPackage>();
        private Dictionary<string, IPackage> pmPackageByName = new Dictionary<string, IPackage>();
        private Dictionary<string, CAbstractAttrTypeImpl> pmAttrTypeById = new Dictionary<string, CAbstractAttrTypeImpl>();
        private Dictionary<string, CAbstractAttrTypeImpl> pmAttrTypeByName = new Dictionary<string, CAbstractAttrTypeImpl>();
        internal Dictionary<string, CAbstractObjTypeImpl> pmObjTypeById = new Dictionary<string, CAbstractObjTypeImpl>();
        private Dictionary<string, CAbstractObjTypeImpl> pmObjTypeByName = new Dictionary<string, CAbstractObjTypeImpl>();
        internal Dictionary<string, CAbstractRelTypeImpl> pmRelTypeById = new Dictionary<string, CAbstractRelTypeImpl>();
        private Dictionary<string, CAbstractRelTypeImpl> pmRelTypeByName = new Dictionary<string, CAbstractRelTypeImpl>();
        private Dictionary<string, IObject> pmObjectById = new Dictionary<string, IObject>();
        internal bool pmImplIsCoreEditable;
        internal bool pmImplEnforceDependencies;

        public CRepositoryImpl(IDatabase pDatabase, DateTime runtimeTimeStamp, CImplRegistry pImplRegistry, bool isCoreEditable, bool enforceDependencies,
                               CAbstractSqlBridge pSqlBridge, CRequestVaultProtocol dRequestVaultProtocol, ILicenseInfo pLicenseInfo)
            : base (pDatabase, runtimeTimeStamp, pSqlBridge, dRequestVaultProtocol, pLicenseInfo)
        {
            this.pmImplRegistry = pImplRegistry;
            this.pmImplIsCoreEditable = isCoreEditable;
            this.pmImplEnforceDependencies = enforceDependencies;
        }

        public override CAbstractImplRegistryImpl b_ImplRegistry { get { return pmImplRegistry; } }

        public override bool b_IsCoreEditable { get { return pmImplIsCoreEditable; } }

        public override bool b_EnforceDependencies { get { return pmImplEnforceDependencies; } }

        /// <summary>
        /// Every cached type is reset first and the maps are cleared only afterwards. Clearing
        /// first would leave the loops with nothing to iterate, and the old instances would keep
        /// their derived state. pmObjectById is not cleared here.
        /// </summary>
        protected override void ResetBufferDerived()
        {
            // The cast assumes every cached package is a CAbstractPackageImpl. GetPackage stores
            // only CPackage instances.
            foreach (IPackage c_Package in pmPackageById.Values)
            {
                ((CAbstractPackageImpl) c_Package).ResetChildTypes();
            }
            foreach (CAbstractAttrTypeImpl pCAttrType in pmAttrTypeById.Values)
            {
                pCAttrType.ResetAbstractAttrTypeImpl();
            }
            foreach (CAbstractObjTypeImpl pCObjType in pmObjTypeById.Values)
            {
                pCObjType.ResetAbstractObjTypeImpl();
            }
            foreach (CAbstractRelTypeImpl pCRelType in pmRelTypeById.Values)
            {
                pCRelType.ResetAbstractRelTypeImpl();
            }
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


        public override IPackage CreatePackage(string name, string displayName, string description, string version)
        {
            string timestamp;

            CCommon.VerifyArgString("name", name, true);
            CCommon.VerifyArgString("displayName", displayName, true);
            CCommon.VerifyArgString("description", description, false);
            CCommon.VerifyArgString("version", version, true);

            CCommon.VerifyMaximum("name", name, Intf.NameMaximum);
            CCommon.VerifyMaximum("displayName", displayName, Intf.DisplayNameMaximum);
            CCommon.VerifyMaximum("description", description, Intf.DescriptionMaximum);
            CCommon.VerifyMaximum("version", version, 64);

            CCommon.VerifyReservedWords("name", name);
            CCommon.VerifyReservedWords("displayName", displayName);
            CCommon.VerifyReservedWords("description", description);
            CCommon.VerifyReservedWords("version", version);

            CCommon.VerifyUniqueness("name", name);

            try
            {
                Database.PackageCreate(name,
                                       displayName,
                                       description,
                                       version,
                                       out timestamp);

                // The out value from PackageCreate is passed as the package id. Reading it back
                // through GetPackageById builds the cache entry from the database record, so both
                // maps get filled.
                return this.GetPackageById(timestamp);
            }
            catch (IceNetRuntimeException)
            {
                // Domain exceptions are rethrown unchanged. Without this catch they would fall
                // into the generic handler below and be wrapped a second time.
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                // GenerateError runs the delegate only when the database error carries the given
                // code. In that case the delegate throws, and a uniqueness violation becomes a
                // name-conflict exception for the package.
                CCommon.GenerateError(dDbImplException, DatabaseImplErrorCode.CorePackageUniqueness,
                                                new CDelegate(delegate
                                                                  {
                                                                      CExceptions.ThrowPackageIdentificationNameConflictException(dDbImplException, name);
                                                                  }));
                
                // Any database error not matched above is converted to a generic database
                // exception here.
                CCommon.ThrowDatabaseException(dDbImplException);

                // This throw is reached only if ThrowDatabaseException returns without throwing.
                // It also satisfies the compiler that every path exits.
                throw;
            }
            catch (Exception exc)
            {
                // Any other failure is wrapped as a core exception, so callers only ever see
                // domain exception types.
                throw CExceptions.GenerateCoreException(exc);
            }
        }

        public override IPackage GetPackageById(string id)
        {
            IPackage pResult;
            if (!this.TryGetPackageById(id, out pResult))
            {
                // The first argument is null because no inner exception caused this; the lookup
                // simply found nothing.
                CExceptions.ThrowPackageIdentificationNotFoundException(null, id);
            }
            return pResult;
        }

        /// <summary>
        /// Lookup checks the cache first and goes to the database only on a miss. A record that is
        /// found is cached through GetPackage. The method returns false, with a null result, when
        /// the id exists in neither place.
        /// </summary>
        public override bool TryGetPackageById(string id, out IPackage pResult)
        {
            CCommon.VerifyArgString("id", id, true);

            try
            {
                pResult = null;

                // On a miss TryGetValue sets pResult to null, so the check on IsFound below is
                // what decides the return value.
                if (!this.pmPackageById.TryGetValue(id, out pResult))
                {
                    bool IsFound;
                    PackageRecord sRecord;

                    Database.PackageGetDetails(id, out IsFound, out sRecord);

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
                CCommon.ThrowDatabaseException(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw CExceptions.GenerateCoreException(exc);
            }
        }

        public override IPackage GetPackageByName(string name)
        {
            IPackage pResult;
            if (!this.TryGetPackageByName(name, out pResult))
            {
                CExceptions.ThrowPackageIdentificationNameNotFoundException(null, name);
            }
            return pResult;
        }

        /// <summary>
        /// Works the same way as TryGetPackageById, but keyed by name. It relies on
        /// NotifyRenamePackage keeping the name map up to date.
        /// </summary>
        public override bool TryGetPackageByName(string name, out IPackage pResult)
        {
            CCommon.VerifyArgString("name", name, true);
            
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
                CCommon.ThrowDatabaseException(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw CExceptions.GenerateCoreException(exc);
            }
        }

        /// <summary>
        /// Every record returned is routed through GetPackage. Packages already cached keep their
        /// existing instance; records not yet cached are added. An empty list from the database
        /// gives an empty array.
        /// </summary>
        public override IPackage[] GetPackages()
        {
            try
            {
                PackageRecord[] sRecords;

                Database.PackageGetList(out sRecords);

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
                CCommon.ThrowDatabaseException(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw CExceptions.GenerateCoreException(exc);
            }
        }

        /// <summary>
        /// No argument check is made on packageId here. An unknown id comes back from the database
        /// as an error carrying a temporary-identifier code.
        /// </summary>
        public override IPackage[] GetDependencies(string packageId)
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
                CCommon.GenerateError(dDbImplException, DatabaseImplErrorCode.CoreTempIdentifierNotFound,
                    new CDelegate(delegate
                    {
                        // The id that was not found is taken from the first value of the database
                        // error, not from packageId.
                        CExceptions.ThrowPackageIdentificationNotFoundException(dDbImplException, dDbImplException.InternalErrorValues[0]);
                    }));

                CCommon.ThrowDatabaseException(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw CExceptions.GenerateCoreException(exc);
            }
        }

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
                CCommon.GenerateError(dDbImplException, DatabaseImplErrorCode.CoreTempIdentifierNotFound,
                    new CDelegate(delegate
                    {
                        CExceptions.ThrowPackageIdentificationNotFoundException(dDbImplException, dDbImplException.InternalErrorValues[0]);
                    }));

                CCommon.ThrowDatabaseException(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw CExceptions.GenerateCoreException(exc);
            }
        }

        #endregion

        #region Notifier

        /// <summary>
        /// Returns the cached instance when the id is already known, so each package id maps to
        /// exactly one object. On a miss the new instance is stored under both its id and its name.
        /// </summary>
        public IPackage GetPackage(PackageRecord sRecord)
        {
            IPackage pResult;

            if (!this.pmPackageById.TryGetValue(sRecord.Id, out pResult))
            {
                pResult = new CPackage(this,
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
        /// Both entries are removed by the package's current Name, which means renames must have
        /// gone through NotifyRenamePackage for the name entry to be found.
        /// </summary>
        public override void NotifyRemovePackage(CAbstractPackageImpl pPackage)
        {
              this.pmPackageById.Remove(((IPackage)pPackage).Id);
              this.pmPackageByName.Remove(((IPackage)pPackage).Name);
        } 

        /// <summary>
        /// Moves the name key from oldName to newName. It fails with an internal error if oldName
        /// is not cached, or if it is cached under a different instance. The id map needs no change
        /// because the instance stays the same.
        /// </summary>
        public override void NotifyRenamePackage(IPackage pPackage, string oldName, string newName)
        {
            IPackage pInnerPackage;
            if (!this.pmPackageByName.TryGetValue(oldName, out pInnerPackage))
            {
                CExceptions.ThrowInternalErrorException(null, "CRepositoryImpl.NotifyRenamePackage: name [" + oldName +
                                                           "] not found.");
            }
            // This is a reference comparison. A different instance cached under the same name
            // means the two maps have drifted apart.
            if (pInnerPackage != pPackage)
            {
                CExceptions.ThrowInternalErrorException(null, "CRepositoryImpl.NotifyRenamePackage: name mismatch.");
            }
            this.pmPackageByName.Remove(oldName);
            this.pmPackageByName[newName] = pPackage;
        }

        #endregion


        #region IAttrTypeStage

        /// <summary>
        /// The order of checks is: argument presence, length limits, editability of the package,
        /// reserved words, name uniqueness, then package implementation consistency. Only after all
        /// of them pass is the database touched.
        /// </summary>
        public override IAttrType CreateAttrType(string name, string displayName, string description,
                                     AttrValueType valueType, string uom,
                                     string rangeSpec, IPackage pPackage)
        {
            CCommon.VerifyArgString("name", name, true);
            CCommon.VerifyArgString("displayName", displayName, true);
            CCommon.VerifyArgString("description", description, false);
            CCommon.VerifyArgString("uom", uom, false);
            CCommon.VerifyArgString("rangeSpec", rangeSpec, false);

            // pPackage must be non-null, because pPackage.Id is dereferenced further down.
            CCommon.VerifyArgObject("pPackage", pPackage);

            CCommon.VerifyMaximum("name", name, Intf.NameMaximum);
            CCommon.VerifyMaximum("displayName", displayName, Intf.DisplayNameMaximum);
            CCommon.VerifyMaximum("description", description, Intf.DescriptionMaximum);
            // The unit of measure is limited to 50 characters and the range spec to 512. These are
            // fixed numbers here, unlike the other limits, which come from Intf.
            CCommon.VerifyMaximum("uom", uom, 50);
            CCommon.VerifyMaximum("rangeSpec", rangeSpec, 512);

            // Creation is refused when the target package is not currently editable. This check
            // comes before the reserved-word and uniqueness checks.
            this.VerifyCurrentEditable(pPackage);

            CCommon.VerifyReservedWords("name", name);
            CCommon.VerifyReservedWords("displayName", displayName);
            CCommon.VerifyReservedWords("description", description);
            CCommon.VerifyReservedWords("uom", uom);
            CCommon.VerifyReservedWords("rangeSpec", rangeSpec);

            CCommon.VerifyUniqueness("name", name);

            CCommon.VerifyPackageImplConsistency(pPackage);

            try
            {
                string _id;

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
                // A temporary-identifier error from the database is reported as a missing package.
                // Its first error value holds the package id.
                CCommon.GenerateError(dDbImplException, DatabaseImplErrorCode.CoreTempIdentifierNotFound,
                    new CDelegate(delegate
                    {
                        CExceptions.ThrowPackageIdentificationNotFoundException(dDbImplException, dDbImplException.InternalErrorValues[0]);
                    }));


                // A duplicate error from the database becomes a name conflict for the attribute
                // type. The codes are checked in order, and the first one that matches throws.
                CCommon.GenerateError(dDbImplException, DatabaseImplErrorCode.CoreDuplicateAttrType,
                                                new CDelegate(delegate
                                                                  {
                                                                      CExceptions.ThrowAttributeIdentificationNameConflictException(dDbImplException, name);
                                                                  }));

                CCommon.ThrowDatabaseException(dDbImplException);

                throw;
            }
            catch (Exception exc)
            {
                throw CExceptions.GenerateCoreException(exc);
            }
        }

        public override IAttrType GetAttrTypeById(string id)
        {
            IAttrType pResult;
            if (!this.TryGetAttrTypeById(id, out pResult))
            {
                CExceptions.ThrowAttributeIdentificationNotFoundException(null, id);
            }
            return pResult;
        }

        public override bool TryGetAttrTypeById(string id, out IAttrType pResult)
        {
            CCommon.VerifyArgString("id", id, true);

            try
            {
                CAbstractAttrTypeImpl pInnerResult = null;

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

                pResult = pInnerResult;

                return pResult != null;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                CCommon.ThrowDatabaseException(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw CExceptions.GenerateCoreException(exc);
            }
        }

        public override IAttrType GetAttrTypeByName(string name)
        {
            IAttrType pResult;
            if (!this.TryGetAttrTypeByName(name, out pResult))
            {
                CExceptions.ThrowAttributeIdentificationNameNotFoundException(null, name);
            }
            return pResult;
        }

        public override bool TryGetAttrTypeByName(string name, out IAttrType pResult)
        {
            CCommon.VerifyArgString("name", name, true);

            try
            {
                CAbstractAttrTypeImpl pInnerResult = null;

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
                CCommon.ThrowDatabaseException(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw CExceptions.GenerateCoreException(exc);
            }
        }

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
                CCommon.ThrowDatabaseException(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw CExceptions.GenerateCoreException(exc);
            }
        }

        #endregion

        #region Notifier

        /// <summary>
        /// Same caching rule as GetPackage: one instance per id, and it is registered under both id
        /// and name on first sight.
        /// </summary>
        public override CAbstractAttrTypeImpl GetAttrType(AttrTypeRecord sRecord)
        {
            CAbstractAttrTypeImpl pResult;

            if (!this.pmAttrTypeById.TryGetValue(sRecord.Id, out pResult))
            {
                pResult = new CAttrType(this,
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

        public override void NotifyRemoveAttrType(CAbstractAttrTypeImpl pAttrType)
        {
            this.pmAttrTypeById.Remove(((IAttrType)pAttrType).Id);
            this.pmAttrTypeByName.Remove(((IAttrType)pAttrType).Name);
        }

        public override void NotifyRenameAttrType(IAttrType pAttrType, string oldName, string newName)
        {
            CAbstractAttrTypeImpl pInnerAttrType;
            if (!this.pmAttrTypeByName.TryGetValue(oldName, out pInnerAttrType))
            {
                CExceptions.ThrowInternalErrorException(null, "CRepositoryImpl.NotifyRenameAttrType: name [" + oldName +
                                                           "] not found.");
            }
            // The casts to object force a reference comparison, so no overloaded equality operator
            // can take part.
            if ((object)pInnerAttrType != (object)pAttrType)
            {
                CExceptions.ThrowInternalErrorException(null, "CRepositoryImpl.NotifyRenameAttrType: name mismatch.");
            }
            this.pmAttrTypeByName.Remove(oldName);
            this.pmAttrTypeByName[newName] = pInnerAttrType;
        }

        #endregion

        #region IObjTypeStage

        /// <summary>
        /// Creates the type in the database, links it as a child of the root object type,
        /// re-registers the models, and then loads it with the just-created flag set.
        /// </summary>
        public override IObjType CreateObjType(string name, string displayName, string description, bool isAbstract, IPackage pPackage)
        {
            CCommon.VerifyArgString("name", name, true);
            CCommon.VerifyArgString("displayName", displayName, true);
            CCommon.VerifyArgString("description", description, false);

            CCommon.VerifyArgObject("pPackage", pPackage);

            CCommon.VerifyMaximum("name", name, Intf.NameMaximum);
            CCommon.VerifyMaximum("displayName", displayName, Intf.DisplayNameMaximum);
            CCommon.VerifyMaximum("description", description, Intf.DescriptionMaximum);

            this.VerifyCurrentEditable(pPackage);

            CCommon.VerifyReservedWords("name", name);
            CCommon.VerifyReservedWords("displayName", displayName);
            CCommon.VerifyReservedWords("description", description);

            CCommon.VerifyUniqueness("name", name);

            CCommon.VerifyPackageImplConsistency(pPackage);

            try
            {
                string  _id;

                // The false arguments passed to ObjTypeCreate are fixed by this method; callers
                // have no way to set them.
                Database.ObjTypeCreate(name, displayName, description, isAbstract, false,
                                       pPackage.Id, false,
                                       out _id);

                // Every new object type inherits from the root type. RootObjType is resolved by
                // the name "Core.Object".
                Database.ObjTypeCreateInherit(this.RootObjType.Id, _id);


                // Models are re-registered after the type and its inheritance exist, before the
                // type is loaded and returned.
                this.UpdateRepository();

                // Loads through the id path with isJustCreated set to true. This only has an
                // effect if the type is not cached yet; an instance that is already cached keeps
                // the flag it was built with.
                return this.GetObjType(_id, true);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                CCommon.GenerateError(dDbImplException, DatabaseImplErrorCode.CoreTempIdentifierNotFound,
                    new CDelegate(delegate
                    {
                        CExceptions.ThrowPackageIdentificationNotFoundException(dDbImplException, dDbImplException.InternalErrorValues[0]);
                    }));

                CCommon.GenerateError(dDbImplException, DatabaseImplErrorCode.CoreObjTypeUniqueness,
                                                new CDelegate(delegate
                                                                  {
                                                                      CExceptions.ThrowTypeIdentificationNameConflictException(dDbImplException, name);
                                                                  }));

                CCommon.ThrowDatabaseException(dDbImplException);

                throw;
            }
            catch (Exception exc)
            {
                throw CExceptions.GenerateCoreException(exc);
            }
        }

        #endregion

        #region Notifier

        /// <summary>
        /// Public entry point, which always builds types with isJustCreated set to false.
        /// </summary>
        public override CAbstractObjTypeImpl GetObjType(ObjTypeRecord sRecord)
        {
            return this.GetObjType(sRecord, false);
        }

        private CAbstractObjTypeImpl GetObjType(ObjTypeRecord sRecord, bool isJustCreated)
        {
            CAbstractObjTypeImpl pResult;

            if (!this.pmObjTypeById.TryGetValue(sRecord.Id, out pResult))
            {
                pResult = new CObjType(this,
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

        public override void NotifyRemoveObjType(CAbstractObjTypeImpl pObjType)
        {
            // Id and Name are read before the maps change, so both dictionary removals use the
            // values the type had at the moment of removal.
            string Id = ((IObjType)pObjType).Id;
            string Name = ((IObjType)pObjType).Name;

            this.pmObjTypeById.Remove(Id);
            this.pmObjTypeByName.Remove(Name);

            // The matching ids are copied into a list before any removal, because removing entries
            // from pmObjectById while the LINQ query is still enumerating it would throw.
            List<string> oIds = (from item in pmObjectById
                                 where item.Value.ObjType.Id == Id
                                 select item.Value.Id).ToList();

            // Every cached object whose type is being removed is invalidated and dropped from the
            // cache, so later lookups cannot hand back an instance that refers to a type that no
            // longer exists.
            foreach (string oId in oIds)
            {
                #region Inner

                ((CObject)pmObjectById[oId]).NotifyInvalidate();
                pmObjectById.Remove(oId);

                #endregion
            }
        }

        public override void NotifyRenameObjType(IObjType pObjType, string oldName, string newName)
        {
            CAbstractObjTypeImpl pInnerObjType;
            if (!this.pmObjTypeByName.TryGetValue(oldName, out pInnerObjType))
            {
                CExceptions.ThrowInternalErrorException(null, "CRepositoryImpl.NotifyRenameObjType: name [" + oldName +
                                                           "] not found.");
            }
            if ((object)pInnerObjType != (object)pObjType)
            {
                CExceptions.ThrowInternalErrorException(null, "CRepositoryImpl.NotifyRenameObjType: name mismatch.");
            }
            this.pmObjTypeByName.Remove(oldName);
            this.pmObjTypeByName[newName] = pInnerObjType;
        }

        #endregion
        
        #region IObjTypeStage

        public override IObjType GetObjTypeById(string id)
        {
            return this.GetObjType(id, false);
        }

        public override bool TryGetObjTypeById(string id, out IObjType pResult)
        {
            return this.TryGetObjType(id, out pResult, false);
        }

        /// <summary>
        /// isJustCreated is applied only when the record has to be loaded from the database. A
        /// cache hit returns the existing instance as it is.
        /// </summary>
        public bool TryGetObjType(string id, out IObjType pResult, bool isJustCreated)
        {
            CCommon.VerifyArgString("id", id, true);

            try
            {
                CAbstractObjTypeImpl pInnerResult;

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
                CCommon.ThrowDatabaseException(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw CExceptions.GenerateCoreException(exc);
            }
        }

        private IObjType GetObjType(string id, bool isJustCreated)
        {
            IObjType pResult;

            if (!this.TryGetObjType(id, out pResult, isJustCreated))
            {
                CExceptions.ThrowTypeIdentificationNotFoundException(null, id);
            }

            return pResult;
        }


        public override IObjType GetObjTypeByName(string name)
        {
            IObjType pResult;
            if (!this.TryGetObjTypeByName(name, out pResult))
            {
                CExceptions.ThrowTypeIdentificationNameNotFoundException(null, name);
            }
            return pResult;
        }

        public override bool TryGetObjTypeByName(string name, out IObjType pResult)
        {
            CCommon.VerifyArgString("name", name, true);

            try
            {
                CAbstractObjTypeImpl pInnerResult;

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
                CCommon.ThrowDatabaseException(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw CExceptions.GenerateCoreException(exc);
            }
        }

        /// <summary>
        /// An id is required only for the descendant roles. For the other roles objTypeId may be
        /// empty, and GetObjTypes() passes "".
        /// </summary>
        public IObjType[] GetObjTypes(ObjTypeRole role, string objTypeId)
        {
            if (
                role == ObjTypeRole.DescendantsAndSelf
                || role == ObjTypeRole.Descendants)
                CCommon.VerifyArgString("objTypeId", objTypeId, true);

            try
            {
                ObjTypeRecord[] sRecords;

                Database.ObjTypeGetList(role, objTypeId, out sRecords);

                var pResult = new List<IObjType>(sRecords.Length);

                foreach (ObjTypeRecord sRecord in sRecords)
                {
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
                // When the database reports that the object type is missing, the exception is
                // thrown with objTypeId as the caller supplied it.
                CCommon.GenerateError(dDbImplException, DatabaseImplErrorCode.CoreObjTypeNotFound,
                    new CDelegate(delegate
                    {
                        CExceptions.ThrowTypeIdentificationNotFoundException(dDbImplException, objTypeId);
                    }));

                CCommon.ThrowDatabaseException(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw CExceptions.GenerateCoreException(exc);
            }
        }

        /// <summary>
        /// The root type is located by its fixed name, so it must exist under exactly that name.
        /// </summary>
        public override IObjType GetRootObjType()
        {
            return this.GetObjTypeByName("Core.Object");
        }

        public override IObjType[] GetObjTypes()
        {
            return GetObjTypes(ObjTypeRole.All, "");
        }

        public override IObjType[] GetDescendants(string id)
        {
            return this.GetObjTypes(ObjTypeRole.Descendants, id);
        }

        public override IObjType[] GetDescendantsAndSelf(string id)
        {
            return this.GetObjTypes(ObjTypeRole.DescendantsAndSelf, id);
        }

        #endregion   

        #region IRelTypeStage

        public override IRelType CreateRelType(string name, string displayName, string description,
                                       string descriptionFrom, string descriptionTo,
                                       Cardinality cardFrom, Cardinality cardTo,
                                       bool isOrderedFrom, bool isOrderedTo,
                                       IPackage pPackage)
        {
            CCommon.VerifyArgString("name", name, true);
            CCommon.VerifyArgString("displayName", displayName, true);
            CCommon.VerifyArgString("description", description, false);
            CCommon.VerifyArgString("descriptionFrom", descriptionFrom, false);
            CCommon.VerifyArgString("descriptionTo", descriptionTo, false);

            CCommon.VerifyArgObject("pPackage", pPackage);

            CCommon.VerifyMaximum("name", name, Intf.NameMaximum);
            CCommon.VerifyMaximum("displayName", displayName, Intf.DisplayNameMaximum);
            CCommon.VerifyMaximum("description", description, Intf.DescriptionMaximum);
            CCommon.VerifyMaximum("descriptionFrom", descriptionFrom, Intf.DescriptionMaximum);
            CCommon.VerifyMaximum("descriptionTo", descriptionTo, Intf.DescriptionMaximum);

            this.VerifyCurrentEditable(pPackage);

            CCommon.VerifyReservedWords("name", name);
            CCommon.VerifyReservedWords("displayName", displayName);
            CCommon.VerifyReservedWords("description", description);
            CCommon.VerifyReservedWords("descriptionFrom", descriptionFrom);
            CCommon.VerifyReservedWords("descriptionTo", descriptionTo);

            CCommon.VerifyUniqueness("name", name);

            CCommon.VerifyPackageImplConsistency(pPackage);

            try
            {
                string  _id;

                // The false argument passed to RelTypeCreate is fixed by this method.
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
                CCommon.GenerateError(dDbImplException, DatabaseImplErrorCode.CoreTempIdentifierNotFound,
                    new CDelegate(delegate
                    {
                        CExceptions.ThrowPackageIdentificationNotFoundException(dDbImplException, dDbImplException.InternalErrorValues[0]);
                    }));

                CCommon.GenerateError(dDbImplException, DatabaseImplErrorCode.CoreDuplicateRelType,
                                                new CDelegate(delegate
                                                                  {
                                                                      CExceptions.ThrowRelationshipIdentificationNameConflictException(dDbImplException, name);
                                                                  }));

                CCommon.ThrowDatabaseException(dDbImplException);

                throw;
            }
            catch (Exception exc)
            {
                throw CExceptions.GenerateCoreException(exc);
            }
        }

        #endregion

        #region Notifier

        public override CAbstractRelTypeImpl GetRelType(RelTypeRecord sRecord)
        {
            CAbstractRelTypeImpl pResult;

            if (!this.pmRelTypeById.TryGetValue(sRecord.Id, out pResult))
            {
                pResult = new CRelType(this,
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

        public override void NotifyRemoveRelType(CAbstractRelTypeImpl pRelType)
        {
            this.pmRelTypeById.Remove(((IRelType)pRelType).Id);
            this.pmRelTypeByName.Remove(((IRelType)pRelType).Name);
        }

        public override void NotifyRenameRelType(IRelType pRelType, string oldName, string newName)
        {
            CAbstractRelTypeImpl pInnerRelType;
            if (!this.pmRelTypeByName.TryGetValue(oldName, out pInnerRelType))
            {
                CExceptions.ThrowInternalErrorException(null, "CRepositoryImpl.NotifyRenameRelType: name [" + oldName +
                                                           "] not found.");
            }
            if ((object)pInnerRelType != (object)pRelType)
            {
                CExceptions.ThrowInternalErrorException(null, "CRepositoryImpl.NotifyRenameRelType: name mismatch.");
            }
            this.pmRelTypeByName.Remove(oldName);
            this.pmRelTypeByName[newName] = pInnerRelType;
        }

        #endregion

        #region IRelTypeStage

        public override IRelType GetRelTypeById(string id)
        {
            IRelType pResult;
            if (!this.TryGetRelTypeById(id, out pResult))
            {
                CExceptions.ThrowRelationshipIdentificationNotFoundException(null, id);
            }
            return pResult;
        }

        public override bool TryGetRelTypeById(string id, out IRelType pResult)
        {
            CCommon.VerifyArgString("id", id, true);

            try
            {
                CAbstractRelTypeImpl pInnerResult;

                if (!this.pmRelTypeById.TryGetValue(id, out pInnerResult))
                {
                    bool IsFound;
                    RelTypeRecord sRecord;
                    ArcTypeRecord[] sArcTypeRecords;

                    // The arc type records are read here but not used. Only the relationship type
                    // record itself is cached.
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
                CCommon.ThrowDatabaseException(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw CExceptions.GenerateCoreException(exc);
            }
        }

        public override IRelType GetRelTypeByName(string name)
        {
            IRelType pResult;
            if (!this.TryGetRelTypeByName(name, out pResult))
            {
                CExceptions.ThrowRelationshipIdentificationNameNotFoundException(null, name);
            }
            return pResult;
        }

        public override bool TryGetRelTypeByName(string name, out IRelType pResult)
        {
            CCommon.VerifyArgString("name", name, true);

            try
            {
                CAbstractRelTypeImpl pInnerResult;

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
                CCommon.ThrowDatabaseException(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw CExceptions.GenerateCoreException(exc);
            }
        }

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
                CCommon.ThrowDatabaseException(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw CExceptions.GenerateCoreException(exc);
            }
        }

        /// <summary>
        /// Each role record carries the relationship type's fields flattened out. On a cache miss
        /// they are copied into a RelTypeRecord so that GetRelType can build and cache the instance
        /// without making a second database call.
        /// </summary>
        public override CAbstractRelTypeImpl[] GetRelTypes(IObjType pObjType, RelDirection direction)
        {
            CCommon.VerifyArgObject("pObjType", pObjType);

            try
            {
                RoleTypeRecord[] sRecords;

                Database.ObjTypeGetRoles(pObjType.Id, direction, out sRecords);

                var pResult = new List<CAbstractRelTypeImpl>(sRecords.Length);

                foreach (RoleTypeRecord sRecord in sRecords)
                {
                    CAbstractRelTypeImpl pInnerRelType;

                    // A cached relationship type takes priority, so instances stay unique per id
                    // even when they are reached through role records.
                    if (!this.pmRelTypeById.TryGetValue(sRecord.RelTypeId, out pInnerRelType))
                    {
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
                CCommon.ThrowDatabaseException(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw CExceptions.GenerateCoreException(exc);
            }
        }

        #endregion

        #region Notifier

        public override void NotifyRemoveObject(CObject pObject)
        {
            pmObjectById.Remove(((IObject)pObject).Id);
        }

        #endregion

        #region IAnnotationService

        public override IAnnotationTarget[] GetAnnotated(IObjType pAnnotationType)
        {
            CCommon.VerifyArgObject("pAnnotationType", pAnnotationType);

            this.VerifyCurrentEditable(pAnnotationType);

            try
            {
                AnnotationRecord[] sAnnotationRecords;

                Database.AnnotationGetList(pAnnotationType.Id, true, AnnotationTargetType.Object,
                                           null,
                                           null,
                                           out sAnnotationRecords);

                // A target that several annotations point at is returned only once. Distinct uses
                // the default equality of the returned targets.
                return (from item in sAnnotationRecords
                        select this.GetAnnotationTarget(item)).Distinct().ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException dDbImplException)
            {
                CCommon.ThrowDatabaseException(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw CExceptions.GenerateCoreException(exc);
            }
        }

        private IAnnotationTarget GetAnnotationTarget(AnnotationRecord sAnnotationRecord)
        {
            return this.GetTarget(sAnnotationRecord.TargetType, sAnnotationRecord.TargetId);
        }

        /// <summary>
        /// Unlike the other Try methods, this one does no argument check and does not map
        /// exceptions. A database error goes to the caller as it is.
        /// </summary>
        public override bool TryGetObject(string id, out IObject pResult)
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
        /// ObjId must be non-empty. Objects are built by their object type, which is looked up by
        /// the record's TypeId; that lookup throws if the type does not exist.
        /// </summary>
        public override IObject GetObject(AnnotationRecord sAnnotationRecord)
        {
            CCommon.VerifyArgString("sAnnotationRecord.ObjId", sAnnotationRecord.ObjId, true);

            IObject pResult = null;

            if (!pmObjectById.TryGetValue(sAnnotationRecord.ObjId, out pResult))
            {
                pResult = ((CAbstractObjTypeImpl)this.GetObjTypeById(sAnnotationRecord.TypeId)).CreateNewObject(sAnnotationRecord);

                // The cache entry is keyed by the new object's Id, not by the ObjId in the record.
                pmObjectById[pResult.Id] = pResult;
            }

            return pResult;
        }

        public override void UpdateRepository()
        {
            this.pmImplRegistry.RegisterModels(Database);
        }

        /// <summary>
        /// Reads the internal extended flag. This requires the type to be editable and to be
        /// implemented by this layer; any other implementation is reported as an internal error.
        /// </summary>
        public override bool IsExtended(IObjType pObjType)
        {
            CCommon.VerifyArgObject("pObjType", pObjType);

            this.VerifyCurrentEditable(pObjType);

            if (!(pObjType is CAbstractObjTypeImpl))
            {
                CExceptions.ThrowInternalErrorException(null);
            }

            CAbstractObjTypeImpl pCObjType = (CAbstractObjTypeImpl) pObjType;

            return pCObjType.isExtendedCore;
        }

        /// <summary>
        /// Changes only the in-memory flag. Nothing in this method writes it to the database.
        /// </summary>
        public override void SetExtended(IObjType pObjType, bool isExtended)
        {
            CCommon.VerifyArgObject("pObjType", pObjType);

            this.VerifyCurrentEditable(pObjType);

            // The package is checked for consistency before the implementation type check, so a
            // non-null pObjType.Package is relied on here.
            CCommon.VerifyPackageImplConsistency(pObjType.Package);

            if (!(pObjType is CAbstractObjTypeImpl))
            {
                CExceptions.ThrowInternalErrorException(null);
            }

            CAbstractObjTypeImpl pCObjType = (CAbstractObjTypeImpl) pObjType;

            pCObjType.isExtendedCore = isExtended;
        }

        public override bool IsIndexed(IAttrDef pAttrDef)
        {
            CCommon.VerifyArgObject("pAttrDef", pAttrDef);

            this.VerifyCurrentEditable(pAttrDef);

            if (!(pAttrDef is CAbstractAttrDefImpl))
            {
                CExceptions.ThrowInternalErrorException(null);
            }

            CAbstractAttrDefImpl pCAttrDef = (CAbstractAttrDefImpl)pAttrDef;

            return pCAttrDef.isIndexedCore;
        }

        public override void SetIndexed(IAttrDef pAttrDef, bool isIndexed)
        {
            CCommon.VerifyArgObject("pAttrDef", pAttrDef);

            this.VerifyCurrentEditable(pAttrDef);

            // The attribute definition's object type and its package must be reachable, because
            // the consistency check dereferences both.
            CCommon.VerifyPackageImplConsistency(pAttrDef.ObjType.Package);

            if (!(pAttrDef is CAbstractAttrDefImpl))
            {
                CExceptions.ThrowInternalErrorException(null);
            }

            CAbstractAttrDefImpl pCAttrDef = (CAbstractAttrDefImpl)pAttrDef;

            pCAttrDef.isIndexedCore = isIndexed;
        }

        public override bool IsExtended(IRelType pRelType)
        {
            CCommon.VerifyArgObject("pRelType", pRelType);

            this.VerifyCurrentEditable(pRelType);

            if (!(pRelType is CAbstractRelTypeImpl))
            {
                CExceptions.ThrowInternalErrorException(null);
            }

            CAbstractRelTypeImpl pCRelType = (CAbstractRelTypeImpl)pRelType;

            return pCRelType.isExtendedCore;
        }

        public override void SetExtended(IRelType pRelType, bool isExtended)
        {
            CCommon.VerifyArgObject("pRelType", pRelType);

            this.VerifyCurrentEditable(pRelType);

            CCommon.VerifyPackageImplConsistency(pRelType.Package);

            if (!(pRelType is CAbstractRelTypeImpl))
            {
                CExceptions.ThrowInternalErrorException(null);
            }

            CAbstractRelTypeImpl pCRelType = (CAbstractRelTypeImpl)pRelType;

            pCRelType.isExtendedCore = isExtended;
        }

        /// <summary>
        /// Relationship attribute definitions must be CRelAttrDef specifically, not just any
        /// subclass of an abstract base.
        /// </summary>
        public override bool IsIndexed(IRelAttrDef pAttrDef)
        {
            CCommon.VerifyArgObject("pAttrDef", pAttrDef);

            this.VerifyCurrentEditable(pAttrDef);

            if (!(pAttrDef is CRelAttrDef))
            {
                CExceptions.ThrowInternalErrorException(null);
            }

            CRelAttrDef pCAttrDef = (CRelAttrDef)pAttrDef;

            return pCAttrDef.isIndexedCore;
        }

        public override void SetIndexed(IRelAttrDef pAttrDef, bool isIndexed)
        {
            CCommon.VerifyArgObject("pAttrDef", pAttrDef);

            this.VerifyCurrentEditable(pAttrDef);

            CCommon.VerifyPackageImplConsistency(pAttrDef.RelType.Package);

            if (!(pAttrDef is CRelAttrDef))
            {
                CExceptions.ThrowInternalErrorException(null);
            }

            CRelAttrDef pCAttrDef = (CRelAttrDef)pAttrDef;

            pCAttrDef.isIndexedCore = isIndexed;
        }


        public override IAttrDef GetObjAttrDefById(string id)
        {
            IAttrDef pResult;
            if (!this.TryGetObjAttrDefById(id, out pResult))
            {
                CExceptions.ThrowAttrDefIdentificationNotFoundException(null, id);
            }
            return pResult;
        }

        /// <summary>
        /// Object attribute definitions are not cached here. Each call reads the database to find
        /// the owning type and then resolves the definition by name on that type.
        /// </summary>
        public override bool TryGetObjAttrDefById(string id, out IAttrDef pResult)
        {
            CCommon.VerifyArgString("id", id, true);

            try
            {
                pResult = null;

                bool IsFound;
                ObjAttrDefRecord sRecord;

                Database.ObjTypeGetAttrDef(id, out IsFound, out sRecord);

                if (IsFound)
                {
                    // GetObjTypeById throws if the owning type is missing, so a definition that
                    // exists in the database but has no owning type raises an exception instead of
                    // returning false.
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
                CCommon.ThrowDatabaseException(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw CExceptions.GenerateCoreException(exc);
            }
        }

        public override IRelAttrDef GetRelAttrDefById(string id)
        {
            IRelAttrDef pResult;
            if (!this.TryGetRelAttrDefById(id, out pResult))
            {
                CExceptions.ThrowRelAttrDefIdentificationNotFoundException(null, id);
            }
            return pResult;
        }

        /// <summary>
        /// Mirrors TryGetObjAttrDefById, resolving the definition through its owning relationship
        /// type.
        /// </summary>
        public override bool TryGetRelAttrDefById(string id, out IRelAttrDef pResult)
        {
            CCommon.VerifyArgString("id", id, true);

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
                CCommon.ThrowDatabaseException(dDbImplException);
                throw;
            }
            catch (Exception exc)
            {
                throw CExceptions.GenerateCoreException(exc);
            }
        }

        #endregion
    }
}
