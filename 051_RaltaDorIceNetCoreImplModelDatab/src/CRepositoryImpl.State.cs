/*
 * Core state and lookups of the abstract repository aqdjtv. It holds the IDatabase handle, SQL
 * bridge, license info and vault protocol factory given to the constructor, plus the caches that
 * make each id map to one shared model instance. Lookups follow one pattern: search the cache; on
 * a miss ask the database, or the SQL bridge for bridged ids; then build and cache the instance
 * through a NotifyLoad method. NotifyDelete methods drop single entries. Transactions opened here
 * carry a pre-commit check that the stored RUNTIME timestamp still equals the constructor's value.
 * Metadata handling is left to abstract members that derived classes implement.
 */
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Base.Basics;
using RaltaDor.IceNet.CoreImpl.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Database.SqlBridge;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Model.Base;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    public abstract partial class aqdjtv : CoreObject, IDatabaseRepository, IRepository
    {
        #region fields

        /// <summary>
        /// Copy of pDatabase.Id taken at construction and returned by Id.
        /// </summary>
        private string m_databaseId;
        /// <summary>
        /// Runtime timestamp from the constructor. Each transaction opened by BeginTransaction
        /// compares it with the stored RUNTIME timestamp before commit.
        /// </summary>
        private DateTime m_timestamp;
        /// <summary>
        /// Instance for the metadata folder "a.0", created in the constructor. TryGetFolder returns
        /// it without touching m_buffFolder or the database, and ResetBuffer leaves it in place.
        /// </summary>
        public aqdjtr m_pFolder0;
        private IDatabase m_database;
        private SqlBridgeManager m_sqlBridge;
        private ILicenseInfo m_pLicenseInfo;
        /// <summary>
        /// Created on the first read of Dependencies and kept for the life of the repository.
        /// </summary>
        private PackageDependencyValidator m_objectStoreMapping;
        /// <summary>
        /// Factory delegate that GetVaultProtocol calls with this repository and a vault name.
        /// </summary>
        private VaultProtocolFactory m_dRequestVaultProtocol;

        /// <summary>
        /// Change caches keyed by id, holding one instance per folder, object and relationship.
        /// ResetBuffer invalidates every entry and clears the maps; the NotifyDelete methods drop
        /// single entries.
        /// </summary>
        public Dictionary<string, aqdjtr> m_buffFolder = new Dictionary<string, aqdjtr>();
        public Dictionary<string, aqdjtp> m_buffObject = new Dictionary<string, aqdjtp>();
        public Dictionary<string, aqdjtq> m_buffRelationship = new Dictionary<string, aqdjtq>();
        /// <summary>
        /// List caches searched linearly by id or name; each NotifyLoad method adds at most one
        /// instance per id.
        /// </summary>
        public List<IProfile> m_buffProfile = new List<IProfile>();
        public List<IQualification> m_buffQualification = new List<IQualification>();
        public List<IPolicyClass> m_buffPolicyClass = new List<IPolicyClass>();
        /// <summary>
        /// Two views of the same policy instances: ById is keyed by id and ByName by current name,
        /// and both must hold the same set of policies.
        /// </summary>
        public Dictionary<string, IPolicy> m_buffPolicyById = new Dictionary<string, IPolicy>();
        public Dictionary<string, IPolicy> m_buffPolicyByName = new Dictionary<string, IPolicy>();
        public List<IDatabaseVault> m_buffVault = new List<IDatabaseVault>();
        public List<IDatabaseNumberRange> m_buffNumberRange = new List<IDatabaseNumberRange>();
        public List<IParty> m_buffParty = new List<IParty>();

        /// <summary>
        /// Static logger shared by every instance, obtained once from qwqhmi.semqkr.
        /// </summary>
        private static readonly ILogger s_logger = qwqhmi.semqkr("ic.md");

        #endregion

        #region abstract members

        /// <summary>
        /// Package, attribute type, object type and relationship type management is left to derived
        /// classes. Concrete methods here call these members, for example GetAnnotationTarget,
        /// GetObject and TryGetRelationship.
        /// </summary>
        public abstract IPackage CreatePackage(string name, string dispName, string descr, string version);
        public abstract IPackage GetPackageById(string id);
        public abstract bool TryGetPackageById(string id, out IPackage pPackage);
        public abstract IPackage GetPackageByName(string name);
        public abstract bool TryGetPackageByName(string name, out IPackage pPackage);
        public abstract IPackage[] GetPackages();
        public abstract void NotifyDeletePackage(aqdjti pPackage);
        public abstract void NotifyRenamePackage(IPackage pPackage, string oldName, string newName);

        public abstract IAttrType CreateAttrType(string name, string descr, string dispName, AttrValueType valueType, string uom, string rangeSpec, IPackage pPackage);
        public abstract IAttrType GetAttrTypeById(string id);
        public abstract bool TryGetAttrTypeById(string id, out IAttrType pAttrType);
        public abstract IAttrType GetAttrTypeByName(string name);
        public abstract bool TryGetAttrTypeByName(string name, out IAttrType pAttrType);
        public abstract IAttrType[] GetAttrTypes();
        public abstract void NotifyDeleteAttrType(aqdjtj pAttrType);
        public abstract void NotifyRenameAttrType(IAttrType pAttrType, string oldName, string newName);

        public abstract IObjType CreateObjType(string name, string dispName, string descr, bool isAbstract, IPackage pPackage);
        public abstract IObjType GetRootObjType();
        public abstract IObjType GetObjTypeById(string id);
        public abstract bool TryGetObjTypeById(string id, out IObjType pObjType);
        public abstract IObjType GetObjTypeByName(string name);
        public abstract bool TryGetObjTypeByName(string name, out IObjType pObjType);
        public abstract IObjType[] GetObjTypes();
        public abstract void NotifyDeleteObjType(aqdjtm pObjType);
        public abstract void NotifyRenameObjType(IObjType pObjType, string oldName, string newName);

        public abstract IRelType CreateRelType(string name, string dispName, string descr, string descrFrom, string descrTo, Cardinality cardFrom, Cardinality cardTo, bool isOrderedFrom, bool isOrderedTo, IPackage pPackage);
        public abstract IRelType GetRelTypeById(string id);
        /// <summary>
        /// Used by IsRelshipExtended to resolve the prefix of a relationship id.
        /// </summary>
        public abstract bool TryGetRelTypeById(string id, out IRelType pRelType);
        public abstract IRelType GetRelTypeByName(string name);
        public abstract bool TryGetRelTypeByName(string name, out IRelType pRelType);
        public abstract IRelType[] GetRelTypes();
        public abstract void NotifyDeleteRelType(aqdjtn pRelType);
        public abstract void NotifyRenameRelType(IRelType pRelType, string oldName, string newName);

        public abstract aqdjtj GetAttrType(AttrTypeRecord sRecord);
        public abstract aqdjtm GetObjType(ObjTypeRecord sRecord);
        public abstract aqdjtn GetRelType(RelTypeRecord sRecord);
        public abstract aqdjtn[] GetRelTypes(IObjType pObjType, RelDirection direction);
        public abstract IObjType[] GetProperObjTypes(string objTypeId);
        public abstract IObjType[] GetDerivedObjTypes(string objTypeId);

        public abstract IAttrDef GetObjAttrDefById(string id);
        public abstract bool TryGetObjAttrDefById(string id, out IAttrDef pAttrDef);
        public abstract IRelAttrDef GetRelAttrDefById(string id);
        public abstract bool TryGetRelAttrDefById(string id, out IRelAttrDef pAttrDef);

        public abstract void NotifyDeleteAnnotationObject(aqdjtp pObject);
        public abstract void ResetMetadata();
        public abstract IPackage[] GetDependentPackages(string packageId);
        public abstract IPackage[] GetRequiredPackages(string packageId);

        /// <summary>
        /// Read by GetImplementationReport for its two mapping reports.
        /// </summary>
        public abstract aqdjtw ImplRegistry { get; }

        public abstract bool IsExtended(IObjType pObjType);
        public abstract void SetExtended(IObjType pObjType, bool isExtended);
        public abstract bool IsIndexed(IAttrDef pAttrDef);
        public abstract void SetIndexed(IAttrDef pAttrDef, bool isIndexed);
        /// <summary>
        /// Consulted for relationship ids whose prefix names a type; a true result sends
        /// TryGetRelationship to the Xpm query.
        /// </summary>
        public abstract bool IsExtended(IRelType pRelType);
        public abstract void SetExtended(IRelType pRelType, bool isExtended);
        public abstract bool IsIndexed(IRelAttrDef pAttrDef);
        public abstract void SetIndexed(IRelAttrDef pAttrDef, bool isIndexed);

        /// <summary>
        /// Called first by ResetBuffer, so the derived caches are cleared before the shared ones.
        /// </summary>
        protected abstract void ResetBufferDerived();

        public abstract bool IsXpmAvailable { get; }
        /// <summary>
        /// IsXpmEnabled is read once, when Dependencies builds its PackageDependencyValidator.
        /// </summary>
        public abstract bool IsXpmEnabled { get; }

        /// <summary>
        /// TryGetObject tries this first for ids beginning "a.".
        /// </summary>
        public abstract bool TryGetDatabaseRepositoryById(string id, out IObject pResult);
        public abstract IObject GetObject(AnnotationRecord sAnnotationRecord);
        /// <summary>
        /// Target of the name-based and generic GetAnnotated methods.
        /// </summary>
        public abstract IAnnotationTarget[] GetAnnotated(IObjType annotationType);

        #endregion

        #region constructor/destructor

        /// <summary>
        /// Stores the handles and creates the metadata folder instance. No database call is made
        /// here: the runtime timestamp is kept as given and is compared only in the pre-commit
        /// action of transactions.
        /// </summary>
        public aqdjtv(IDatabase pDatabase, DateTime runtimeTimeStamp, SqlBridgeManager pSqlBridge, VaultProtocolFactory dRequestVaultProtocol
                               , ILicenseInfo pLicenseInfo)
        {
            m_databaseId = pDatabase.Id;
            m_timestamp = runtimeTimeStamp;
            m_database = pDatabase;
            m_sqlBridge = pSqlBridge;
            m_dRequestVaultProtocol = dRequestVaultProtocol;
            m_pLicenseInfo = pLicenseInfo;

            // Built eagerly so TryGetFolder can hand out the "a.0" folder without a lookup.
            m_pFolder0 = new CAnnFolderImpl(this);
        }

        #endregion

        #region metadata

        public string Id { get { return m_databaseId; } }

        public ILicenseInfo LicenseInfo { get { return m_pLicenseInfo; } }

        public IDatabase Database { get { return m_database; } }

        #endregion

        #region IDatabaseRepository - miscellaneous

        /// <summary>
        /// Read from the database layer on every access.
        /// </summary>
        public string CompatibleDatabaseSchemaVersion { get { return Database.CompatibleSchemaVersion; } }

        /// <summary>
        /// Queries the schema version on each read. The local starts as the empty string and is
        /// replaced by the out argument when GetDatabaseSchemaVersion returns normally.
        /// </summary>
        public string CurrentDatabaseSchemaVersion
        {
            get
            {
                string result = "";

                try
                {
                    Database.GetDatabaseSchemaVersion(out result);
                }
                catch (IceNetRuntimeException)
                {
                    throw;
                }
                catch (DatabaseImplException e)
                {
                    CCheckImpl.LogAndThrow(e);
                }
                catch (Exception e)
                {
                    throw ExceptionHelper.CreateRuntimeError1000(e);
                }
                return result;
            }
        }

        /// <summary>
        /// Asks the database for its current time on every access. If the handler returns without
        /// throwing, DateTimeExtensions.MIN_UTC_VALUE comes back.
        /// </summary>
        public DateTime DatabaseTime
        {
            get
            {
                DateTime dtResult = DateTimeExtensions.MIN_UTC_VALUE;
                try
                {
                    Database.GetCurrentTimestamp(out dtResult);
                }
                catch (IceNetRuntimeException)
                {
                    throw;
                }
                catch (DatabaseImplException e)
                {
                    CCheckImpl.LogAndThrow(e);
                }
                catch (Exception e)
                {
                    throw ExceptionHelper.CreateRuntimeError1000(e);
                }
                return dtResult;
            }
        }

        #endregion

        #region IRepository implementation

        /// <summary>
        /// Forwarded to the abstract GetRootObjType on every read.
        /// </summary>
        public IObjType RootObjType
        {
            get { return GetRootObjType(); }
        }

        #endregion

        #region transaction control and update

        /// <summary>
        /// Starts a transaction with IsolationLevel.Unspecified, leaving the choice of level to the
        /// database layer.
        /// </summary>
        public ITransactionContext BeginTransaction()
        {
            return BeginTransaction(IsolationLevel.Unspecified);
        }

        /// <summary>
        /// Opens a transaction on the database and registers a VerifyTimestampObserver as a
        /// pre-commit action. A commit through this context then raises error 4120 if the stored
        /// RUNTIME timestamp no longer equals the one this repository was built with.
        /// </summary>
        public ITransactionContext BeginTransaction(IsolationLevel isolationLevel)
        {
            try
            {
                ITransactionContext transactionContext = Database.BeginTransaction(isolationLevel);

                // Registration happens before the context is returned, so no caller can reach
                // Commit on it without the check being in place.
                transactionContext.RegisterPreCommitAction(new VerifyTimestampObserver(Database, m_timestamp));

                return transactionContext;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// The database's current transaction. ExecuteTransaction treats a non-null value as an
        /// open transaction.
        /// </summary>
        public ITransactionContext TransactionContext { get { return Database.TransactionContext; } }

        /// <summary>
        /// Runs the delegate in a transaction at IsolationLevel.Unspecified.
        /// </summary>
        public void ExecuteTransaction(Transactional dTransactional)
        {
            ExecuteTransaction(IsolationLevel.Unspecified, dTransactional);
        }

        /// <summary>
        /// If a transaction is already open on the database, the delegate simply runs inside it.
        /// There is then no commit and no rollback here, and the isolationLevel argument is
        /// ignored; both stay with whoever opened the outer transaction. Otherwise a new
        /// transaction wraps the delegate.
        /// </summary>
        public void ExecuteTransaction(IsolationLevel isolationLevel, Transactional dTransactional)
        {
            if (TransactionContext != null)
            {
                //Transaction already pending

                dTransactional();
            }
            else
            {
                //Execute in new transaction set

                ExecuteInNewTransaction(isolationLevel, dTransactional);
            }
        }

        /// <summary>
        /// Runs the delegate in a transaction of its own and commits on success. On any failure,
        /// including one from Commit, a rollback is attempted and the caught exception is rethrown.
        /// A DatabaseException with error code 4107 is the exception: it is rethrown at once,
        /// without the rollback attempt. The using block disposes the context in every case.
        /// </summary>
        internal void ExecuteInNewTransaction(IsolationLevel isolationLevel, Transactional dTransactional)
        {
            using (ITransactionContext transactionContext = BeginTransaction(isolationLevel))
                try
                {
                    dTransactional();

                    transactionContext.Commit();
                }
                catch (DatabaseException e) when (e.ErrorCode == 4107)
                {
                    throw;
                }
                catch (Exception e)
                {
                    // Errors from Rollback are passed to IgnoreException and dropped, so they do
                    // not replace the exception that led to the rollback.
                    try
                    {
                        transactionContext.Rollback();
                    }
                    catch (Exception ex)
                    {
                       ExceptionHelper.IgnoreException(ex);
                    }

                    // throw without an operand rethrows the caught exception with its stack trace
                    // intact.
                    throw;
                }
        }

        public IUpdateContext UpdateContext { get { return Database.UpdateContext; } }

        /// <summary>
        /// Passes through to the database's CommandTimeout. Negative values are refused with
        /// ArgumentException, while 0 is accepted and handed on.
        /// </summary>
        public int CommandTimeout
        {
            get { return Database.CommandTimeout; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException(
                        "IDatabaseRepository.CommandTimeout cannot be negative.",
                        "CommandTimeout");
                }
                Database.CommandTimeout = value;
            }
        }

        #endregion

        #region buffer

        /// <summary>
        /// Drops every cached instance. The derived caches go first, then the list and policy
        /// caches. Next, each cached folder, object and relationship gets its call (wiwjis,
        /// Invalidate, ytktxn) while still reachable through the maps, and only then are those maps
        /// cleared; clearing first would leave nothing to iterate. Callers keep any instances they
        /// already hold, and later lookups build new ones.
        /// </summary>
        public void ResetBuffer()
        {
            ResetBufferDerived();

            m_buffProfile.Clear();
            m_buffQualification.Clear();
            m_buffPolicyClass.Clear();
            m_buffPolicyById.Clear();
            m_buffPolicyByName.Clear();
            m_buffVault.Clear();
            m_buffNumberRange.Clear();
            m_buffParty.Clear();

            foreach (aqdjtr pFolder in m_buffFolder.Values)
                pFolder.wiwjis();
            foreach (aqdjtp pObj in m_buffObject.Values)
                pObj.Invalidate();
            foreach (aqdjtq pRelationship in m_buffRelationship.Values)
                pRelationship.ytktxn();

            m_buffFolder.Clear();
            m_buffObject.Clear();
            m_buffRelationship.Clear();
        }

        #endregion
            
        #region object store mapping and table utilities

        /// <summary>
        /// Built on first access with the IsXpmEnabled value at that moment, then reused;
        /// ResetBuffer does not recreate it.
        /// </summary>
        public PackageDependencyValidator Dependencies
        {
            get
            {
                if (m_objectStoreMapping == null)
                {
                    m_objectStoreMapping = new PackageDependencyValidator(this, IsXpmEnabled);
                }
                return m_objectStoreMapping;
            }
        }

        public SqlBridgeManager SqlBridge { get { return m_sqlBridge; } }

        #endregion

        #region IRepository ICommonDatabaseService Implementation

        /// <summary>
        /// Reads the storage type from the concrete aqdjtm. An IObjType of another implementation
        /// raises InvalidCastException, and a null argument raises NullReferenceException.
        /// </summary>
        public ObjectStorageType GetStorageType(IObjType pObjType)
        {
            return ((aqdjtm)pObjType).yempfp;
        }

        /// <summary>
        /// Same for relationship types, through aqdjtn.
        /// </summary>
        public RelationshipStorageType GetStorageType(IRelType pRelType)
        {
            return ((aqdjtn)pRelType).rcgyxs;
        }

        #endregion

        #region IDatabaseRepository - ICommonDatabaseService implementation

        #region object/relationship metadata

        /// <summary>
        /// Maps an annotation target kind and an id to the metadata element, using the abstract
        /// lookups. The casts require each of those elements to implement IAnnotationTarget. An
        /// unknown kind raises runtime error 1001.
        /// </summary>
        public IAnnotationTarget GetAnnotationTarget(AnnotationTargetType type, string id)
        {
            IAnnotationTarget result = null;

            switch (type)
            {
                case AnnotationTargetType.Package:
                    result = (IAnnotationTarget)GetPackageById(id);
                    break;
                case AnnotationTargetType.AttrType:
                    result = (IAnnotationTarget)GetAttrTypeById(id);
                    break;
                case AnnotationTargetType.ObjType:
                    result = (IAnnotationTarget)GetObjTypeById(id);
                    break;
                case AnnotationTargetType.RelType:
                    result = (IAnnotationTarget)GetRelTypeById(id);
                    break;
                case AnnotationTargetType.ObjAttrDef:
                    result = (IAnnotationTarget)GetObjAttrDefById(id);
                    break;
                case AnnotationTargetType.RelAttrDef:
                    result = (IAnnotationTarget)GetRelAttrDefById(id);
                    break;
                default:
                    ExceptionHelper.ThrowRuntimeError1001(null, "CRepositoryImpl.GetAnnotationTarget error: Invalid target type.");
                    break;
            }
            return result;
        }

        #endregion

        #region objects

        /// <summary>
        /// Returns the cached instance for the record's ObjId, or builds one. On a hit the record
        /// is not applied, so the cached object keeps its current state. On a miss the record's
        /// TypeId is resolved, and the object type's kvktye builds the instance.
        /// </summary>
        public IObject GetObject(ObjectRecord sObjectRecord)
        {
            CCheckImpl.CheckParamNotNull("sObjectRecord.ObjId", sObjectRecord.ObjId, true);

            // Change cache (return cached element if existing):

            aqdjtp pObject = null;
            if (!m_buffObject.TryGetValue(sObjectRecord.ObjId, out pObject))
            {
                // Cache update (add object to cache):

                pObject = ((aqdjtm)GetObjTypeById(sObjectRecord.TypeId)).kvktye(sObjectRecord);
                // The key is the built object's own Id. TryGetObject later reads m_buffObject[id]
                // under the requested id, so the two must agree.
                m_buffObject[((IObject)pObject).Id] = pObject;
            }

            return pObject;
        }

        /// <summary>
        /// Throws model error 2800 when no object has this id.
        /// </summary>
        public IObject GetObject(string id)
        {
            IObject pObject = null;
            if (!TryGetObject(id, out pObject))
            {
                ExceptionHelper.ThrowModelError2800(null, id);
            }
            return pObject;
        }

        /// <summary>
        /// Object lookup in three stages. Ids beginning "a." are first offered to
        /// TryGetDatabaseRepositoryById; next comes the change cache; last, the SQL bridge for
        /// bridged ids or ObjectGetDetails otherwise. An "a." id that the first stage does not
        /// resolve continues down the same path as any other id.
        /// </summary>
        public bool TryGetObject(string id, out IObject pResult)
        {
            CCheckImpl.CheckParamNotNull("id", id, true);

            try
            {
                // For ids this stage resolves, neither the cache nor the database is touched.
                if (id.StartsWith("a.") && TryGetDatabaseRepositoryById(id, out pResult))
                {
                    return true;
                }

                // Change cache (return cached element if existing):

                aqdjtp pObject = null;
                if (!m_buffObject.TryGetValue(id, out pObject))
                {
                    // Change cache miss --> Database query (and cache update):

                    bool bExists;
                    ObjectRecord objectRecord;

                    // Bridged ids never reach ObjectGetDetails; the bridge reports whether the
                    // object exists through its return value rather than an out flag.
                    if (SqlBridge.IsBridgedId(id))
                    {
                        bExists = SqlBridge.GetObject(this, id, out objectRecord);
                    }
                    else
                    { 
                        Database.ObjectGetDetails(id, out bExists, out objectRecord);
                    }

                    if (bExists)
                    {
                        //GetObject caches the element into the change cache.

                        GetObject(objectRecord);
                        pObject = m_buffObject[id];
                    }
                }

                pResult = pObject;
                return (pResult != null);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exception)
            {
                CCheckImpl.LogAndThrow(exception);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Loads the object and converts it with Cast&lt;T&gt;; an unknown id fails with error 2800
        /// from GetObject.
        /// </summary>
        public T Get<T>(string id) where T : class, IObject
        {
            return GetObject(id).Cast<T>();
        }
        
        /// <summary>
        /// Returns false both when the id is unknown and when the object is not a T; pResult is
        /// null in either case.
        /// </summary>
        public bool TryGet<T>(string id, out T pResult) where T : class, IObject
        {
            pResult = null;
            IObject pObject;
            if (TryGetObject(id, out pObject))
            {
                pObject.TryCast(out pResult);
            }
            return (pResult != null);
        }

        /// <summary>
        /// Throws model error 2801 when the key has no alias.
        /// </summary>
        public IObject GetObjectByKey(string key)
        {
            IObject pObject = null;
            if (!TryGetObjectByKey(key, out pObject))
            {
                ExceptionHelper.ThrowModelError2801(null, key);
            }
            return pObject;
        }

        /// <summary>
        /// Resolves a key to an object id through ObjectAliasFind, then loads the object by id
        /// through the usual cache path.
        /// </summary>
        public bool TryGetObjectByKey(string key, out IObject pResult)
        {
            CCheckImpl.CheckParamNotNull("key", key, true);

            try
            {
                pResult = null;

                bool bExists;
                string objectId;
                Database.ObjectAliasFind(key, out bExists, out objectId);

                if (bExists)
                {
                    // GetObject throws if the object does not exist,
                    // but in this context here we know that it exists.

                    pResult = GetObject(objectId);
                }

                return (pResult != null);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exception)
            {
                CCheckImpl.LogAndThrow(exception);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }
        
        /// <summary>
        /// Key-based counterpart of Get&lt;T&gt;.
        /// </summary>
        public T GetByKey<T>(string key) where T : class, IObject
        {
            return GetObjectByKey(key).Cast<T>();
        }
        
        /// <summary>
        /// Key-based counterpart of TryGet&lt;T&gt;, with the same false-on-mismatch rule.
        /// </summary>
        public bool TryGetByKey<T>(string key, out T pResult) where T : class, IObject
        {
            pResult = null;
            IObject pObject;
            if (TryGetObjectByKey(key, out pObject))
            {
                pObject.TryCast(out pResult);
            }
            return (pResult != null);
        }

        /// <summary>
        /// Drops the object from the change cache by its Id; an id that is not cached is ignored.
        /// </summary>
        public void NotifyDeleteObject(aqdjtp pObject)
        {
            m_buffObject.Remove(((IObject)pObject).Id);
        }

        #endregion

        #region relationships

        /// <summary>
        /// Throws model error 2900 for an unknown id.
        /// </summary>
        public IRelationship GetRelationship(string id)
        {
            IRelationship pRelationship = null;
            if (!TryGetRelationship(id, out pRelationship))
            {
                ExceptionHelper.ThrowModelError2900(null, id);
            }
            return pRelationship;
        }

        /// <summary>
        /// Relationship lookup. It checks the change cache first, then picks one of three sources
        /// in order: the Xpm query when the id's prefix names an extended relationship type, the
        /// SQL bridge for bridged ids, otherwise RelationshipGetDetails. An id that is both
        /// extended and bridged takes the Xpm path.
        /// </summary>
        public bool TryGetRelationship(string id, out IRelationship pResult)
        {
            CCheckImpl.CheckParamNotNull("id", id, true);
            try
            {
                // Change cache (return cached element if existing):

                aqdjtq pRelationship = null;
                if (!m_buffRelationship.TryGetValue(id, out pRelationship))
                {
                    // Change cache miss --> Database query (and cache update):

                    bool bExists;
                    RelRecord relationshipRecord;

                    if (IsRelshipExtended(id))
                    {
                        Database.RelationshipGetDetails_Xpm(id, out bExists, out relationshipRecord);
                    }
                    else if (SqlBridge.IsBridgedId(id))
                    {
                        bExists = SqlBridge.GetRelationship(this, id, out relationshipRecord);
                    }
                    else
                    {
                        Database.RelationshipGetDetails(id, out bExists, out relationshipRecord);
                    }
                    

                    if (bExists)
                    {
                        //GetRelationship caches the element into the change cache.

                        ((aqdjtn)GetRelTypeById(relationshipRecord.RelTypeId)).ywyqgy(relationshipRecord);
                        // Read back under the requested id, which relies on ywyqgy having cached
                        // the instance under that same id.
                        pRelationship = m_buffRelationship[id];
                    }
                }

                pResult = pRelationship;
                return (pResult != null);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exception)
            {
                CCheckImpl.LogAndThrow(exception);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Removes the relationship from the change cache by Id; an id that is not cached is
        /// ignored.
        /// </summary>
        public void NotifyDeleteRelationship(aqdjtq pRelationship)
        {
            m_buffRelationship.Remove(pRelationship.Id);
        }

        #endregion

        #region folders

        public IFolder RootFolder
        {
            get { return GetRootFolder(); }
        }

        /// <summary>
        /// Goes through the normal folder lookup with id "0", so the root folder is loaded and
        /// cached on first use.
        /// </summary>
        public IFolder GetRootFolder()
        {
            return GetFolder("0");
        }

        public IFolder GetFolder(string id)
        {
            IFolder pFolder = null;
            if (!TryGetFolder(id, out pFolder))
            {
                ExceptionHelper.ThrowModelError2700(null, id);
            }
            return pFolder;
        }

        /// <summary>
        /// Folder lookup. Apart from the "a.0" case, it uses the change cache and then
        /// FolderGetDetails, building new instances through NotifyLoadFolder. There is no bridge or
        /// Xpm path for folders.
        /// </summary>
        public bool TryGetFolder(string id, out IFolder pResult)
        {
            CCheckImpl.CheckParamNotNull("id", id, true);

            // This comparison runs before the try block and is ordinal, so only the exact string
            // "a.0" takes this path.
            if (id == "a.0")
            {
                //Meta data folder "a.0"

                pResult = m_pFolder0;
                return true;
            }

            try
            {
                // Change cache (return cached element if existing):

                aqdjtr pFolder = null;
                if (!m_buffFolder.TryGetValue(id, out pFolder))
                {
                    // Change cache miss --> Database query (and cache update):

                    bool bExists;
                    FolderRecord folderRecord;
                    Database.FolderGetDetails(id, out bExists, out folderRecord);

                    if (bExists)
                    {
                        //GetFolder caches the element into the change cache.

                        pFolder = NotifyLoadFolder(folderRecord);
                    }
                }

                pResult = pFolder;
                return (pResult != null);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exception)
            {
                CCheckImpl.LogAndThrow(exception);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Throws model error 2701 when no folder has this key.
        /// </summary>
        public IFolder GetFolderByKey(string key)
        {
            IFolder pFolder = null;
            if (!TryGetFolderByKey(key, out pFolder))
            {
                ExceptionHelper.ThrowModelError2701(null, key);
            }
            return pFolder;
        }

        /// <summary>
        /// Looks the key up in the folder alias table, then loads the folder by id through the
        /// normal path.
        /// </summary>
        public bool TryGetFolderByKey(string key, out IFolder pResult)
        {
            CCheckImpl.CheckParamNotNull("key", key, true);

            try
            {
                pResult = null;

                bool bExists;
                string folderId;
                Database.FolderAliasFind(key, out bExists, out folderId);

                if (bExists)
                {
                    // GetFolder throws if the folder does not exist,
                    // but in this context here we know that it exists.

                    pResult = GetFolder(folderId);
                }

                return (pResult != null);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Builds an aqdjsf for an id not yet cached and returns the cached entry. A known id keeps
        /// its existing instance, and the record's name, description and change data are ignored.
        /// </summary>
        public aqdjtr NotifyLoadFolder(FolderRecord sRecord)
        {
            if (!m_buffFolder.ContainsKey(sRecord.Id))
            {
                aqdjsf pFolder = new aqdjsf(
                    this, sRecord.Id, sRecord.Name, sRecord.Description,
                    sRecord.CreatedBy, sRecord.CreatedOn,
                    sRecord.ChangedBy, sRecord.ChangedOn);
                m_buffFolder[sRecord.Id] = pFolder;
            }

            return m_buffFolder[sRecord.Id];
        }

        /// <summary>
        /// Creates a folder under pParentFolder, or under the root folder when that is null, and
        /// returns the new folder loaded from the database. Reading RootFolder.Id loads and caches
        /// the root folder if needed. Exceptions from FolderCreate are not translated here.
        /// </summary>
        public aqdjtr NotifyCreateFolder(aqdjtr pParentFolder, string name, string descr)
        {
            string pFolderParentId = (pParentFolder == null ? RootFolder.Id : pParentFolder.Id);
            string newFolderId;

            Database.FolderCreate(pFolderParentId, name, descr, out newFolderId);

            return (aqdjtr)GetFolder(newFolderId);
        }

        public void NotifyDeleteFolder(aqdjtr pFolder)
        {
            m_buffFolder.Remove(pFolder.Id);
        }

        #endregion

        #region profiles

        /// <summary>
        /// Creates a profile through SysAuthCreate and returns it through a lookup by name. Names
        /// beginning "System." are refused with error 4203, and duplicates become error 4202. The
        /// warning log is written before the database call.
        /// </summary>
        public IProfile CreateProfile(string name, string description)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("name", name, true);
            CCheckImpl.CheckParamNotNull("description", description, false);
            CCheckImpl.CheckParamNotTooLong("name", name, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("description", description, ModelUtils.MaxDescriptionLength);
            CCheckImpl.CheckParamHasValidChars("name", name);
            CCheckImpl.CheckParamHasValidChars("description", description);
            CCheckImpl.CheckParamHasValidChars("name", name);

            if (name.StartsWith("System."))
            {
                ExceptionHelper.ThrowDatabaseError4203(null, name);
            }

            #endregion

            #region verify and log calling user

            SecurityUtils.LogWarnFormat(
                    "SEC-1200: User [Name={0}] is creating profile [Name={1}].",
                    UpdateContext.UserName, name);

            #region Verified, returning IProfile

            try
            {
                string sProfileId;
                Database.SysAuthCreate(name, description, out sProfileId);
                return GetProfileByName(name);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                DatabaseImplException sDatabaseImplException = e;
                CCheckImpl.CheckException(sDatabaseImplException,
                                                      DatabaseImplErrorCode.ProfileAlreadyExists,
                                                      () => { ExceptionHelper.ThrowDatabaseError4202(sDatabaseImplException, name); });
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// Returns every profile, reusing cached instances for known ids.
        /// </summary>
        public IProfile[] GetProfiles()
        {
            try
            {
                SysAuthItemRecord[] records;
                Database.SysAuthGetList(out records);

                var result = new List<IProfile>(records.Length);

                foreach (SysAuthItemRecord sSysAuthItemRecord in records)
                {
                    IProfile pProfile = NotifyLoadProfile(sSysAuthItemRecord);
                    result.Add(pProfile);
                }

                return result.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Throws error 4200 for an unknown id.
        /// </summary>
        public IProfile GetProfileById(string id)
        {
            IProfile pResult;
            if (!TryGetProfileById(id, out pResult))
            {
                ExceptionHelper.ThrowDatabaseError4200(null, id);
            }
            return pResult;
        }

        /// <summary>
        /// Cache-first profile lookup by id over m_buffProfile, with SysAuthGetDetails as the
        /// fallback.
        /// </summary>
        public bool TryGetProfileById(string id, out IProfile pResult)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("id", id, true);

            #endregion

            try
            {
                #region search in cache

                pResult = m_buffProfile.Find(profile => profile.Id == id);

                #endregion

                if (pResult == null)
                    #region not cached --> get from database

                {
                    bool bExists;
                    SysAuthItemRecord sRecord;

                    Database.SysAuthGetDetails(id, out bExists, out sRecord);

                    if (bExists)
                    {
                        pResult = NotifyLoadProfile(sRecord);
                    }
                }

                #endregion

                return (pResult != null);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exception)
            {
                CCheckImpl.LogAndThrow(exception);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Throws error 4201 for an unknown name. The authorization methods that take a profile
        /// name, including the System.All checks, depend on this lookup.
        /// </summary>
        public IProfile GetProfileByName(string name)
        {
            IProfile pResult;
            if (!TryGetProfileByName(name, out pResult))
            {
                ExceptionHelper.ThrowDatabaseError4201(null, name);
            }
            return pResult;
        }

        public bool TryGetProfileByName(string name, out IProfile pResult)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("name", name, true);

            #endregion

            try
            {
                #region search in cache

                pResult = m_buffProfile.Find(profile => profile.Name == name);

                #endregion

                if (pResult == null)
                    #region not cached --> get from database

                {
                    bool bExists;
                    SysAuthItemRecord sRecord;

                    Database.SysAuthGetDetailsByName(name, out bExists, out sRecord);

                    if (bExists)
                    {
                        pResult = NotifyLoadProfile(sRecord);
                    }
                }

                #endregion

                return (pResult != null);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exception)
            {
                CCheckImpl.LogAndThrow(exception);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Builds a ProfileImpl for a new id and caches it; a known id returns the cached instance
        /// unchanged.
        /// </summary>
        private IProfile NotifyLoadProfile(SysAuthItemRecord sSysAuthItemRecord)
        {
            IProfile pResult = m_buffProfile.Find(profile => profile.Id == sSysAuthItemRecord.Id);
            if (pResult == null)
            {
                pResult = new ProfileImpl(this, sSysAuthItemRecord.Id, sSysAuthItemRecord.Name, sSysAuthItemRecord.Description);

                #region cache new element

                m_buffProfile.Add(pResult);

                #endregion
            }
            return pResult;
        }

        /// <summary>
        /// List.Remove uses Equals, so unless ProfileImpl overrides it, only the cached instance
        /// itself is removed.
        /// </summary>
        public void NotifyDeleteProfile(IProfile pProfile)
        {
            m_buffProfile.Remove(pProfile);
        }

        #endregion

        #region vaults

        /// <summary>
        /// Asks the factory delegate from the constructor for a protocol; a null answer raises
        /// database error 4506 naming the vault.
        /// </summary>
        public IVaultProtocol GetVaultProtocol(string vaultName)
        {
            IVaultProtocol result = m_dRequestVaultProtocol(this, vaultName);

            if (result == null)
            {
                ExceptionHelper.ThrowDatabaseError4506(null, vaultName);
            }

            return result;
        }

        /// <summary>
        /// Creates a vault. A crypto vault first needs the licensed feature "IceNet.CryptoVault".
        /// The info log is written only after VaultCreate succeeds, and the new vault is then
        /// loaded by name; a duplicate name becomes error 4502.
        /// </summary>
        public IVault CreateVault(string name, string displayName, string description, VaultType vaultType)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("name", name, true);
            CCheckImpl.CheckParamNotNull("displayName", displayName, true);
            CCheckImpl.CheckParamNotNull("description", description, false);
            CCheckImpl.CheckParamNotTooLong("name", name, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("displayName", displayName, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("description", description, ModelUtils.MaxDescriptionLength);
            CCheckImpl.CheckParamHasValidChars("name", name);
            CCheckImpl.CheckParamHasValidChars("displayName", displayName);
            CCheckImpl.CheckParamHasValidChars("description", description);
            CCheckImpl.CheckParamHasValidChars("name", name);

            if (vaultType == VaultType.CryptoVault)
            {
                ExceptionHelper.CheckFeatureLicensed(this, "IceNet.CryptoVault");
            }

            #endregion

            try
            {
                string id;
                Database.VaultCreate(name, displayName, description, vaultType, out id);

                SecurityUtils.LogInfoFormat("DCL-1000: Vault [ID={0}, Name={1}]: created by user [Name={2}].", id, name, UpdateContext.UserName);

                return GetVaultByName(name);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                DatabaseImplException sDatabaseImplException = e;
                CCheckImpl.CheckException(sDatabaseImplException,
                                                      DatabaseImplErrorCode.VaultAlreadyExists,
                                                      () => { ExceptionHelper.ThrowDatabaseError4502(sDatabaseImplException, name); });
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Throws error 4500 for an unknown id.
        /// </summary>
        public IVault GetVaultById(string id)
        {
            IVault pResult;
            if (!TryGetVaultById(id, out pResult))
            {
                ExceptionHelper.ThrowDatabaseError4500(null, id);
            }
            return pResult;
        }

        /// <summary>
        /// Cache-first vault lookup by id, falling back to VaultGetDetailsById.
        /// </summary>
        public bool TryGetVaultById(string id, out IVault pResult)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("id", id, true);

            #endregion

            try
            {
                #region search in cache

                pResult = m_buffVault.Find(vault => vault.Id == id);

                #endregion

                if (pResult == null)
                    #region not cached --> get from database

                {
                    bool bExists;
                    VaultRecord sRecord;

                    Database.VaultGetDetailsById(id, out bExists, out sRecord);

                    if (bExists)
                    {
                        pResult = NotifyLoadVault(sRecord);
                    }
                }

                #endregion

                return (pResult != null);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exception)
            {
                CCheckImpl.LogAndThrow(exception);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        public IVault GetVaultByName(string name)
        {
            IVault pResult;
            if (!TryGetVaultByName(name, out pResult))
            {
                ExceptionHelper.ThrowDatabaseError4501(null, name);
            }
            return pResult;
        }

        public bool TryGetVaultByName(string name, out IVault pResult)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("name", name, true);

            #endregion

            try
            {
                #region search in cache

                pResult = m_buffVault.Find(vault => vault.Name == name);

                #endregion

                if (pResult == null)
                    #region not cached --> get from database

                {
                    bool bExists;
                    VaultRecord sRecord;

                    Database.VaultGetDetailsByName(name, out bExists, out sRecord);

                    if (bExists)
                    {
                        pResult = NotifyLoadVault(sRecord);
                    }
                }

                #endregion

                return (pResult != null);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exception)
            {
                CCheckImpl.LogAndThrow(exception);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Lists all vaults, passing each record through NotifyLoadVault so that known ids keep
        /// their cached instances.
        /// </summary>
        public IVault[] GetVaults()
        {
            try
            {
                VaultRecord[] records;
                Database.VaultGetList(out records);

                var result = new List<IVault>(records.Length);

                foreach (VaultRecord sVaultRecord in records)
                {
                    IVault pVault = NotifyLoadVault(sVaultRecord);
                    result.Add(pVault);
                }

                return result.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// The cache holds IDatabaseVault values. A new id gets a CVaultImpl built from the record,
        /// including its VaultType.
        /// </summary>
        private IVault NotifyLoadVault(VaultRecord sVault)
        {
            IDatabaseVault result = m_buffVault.Find(vault => vault.Id == sVault.Id);

            if (result == null)
            {
                result = new CVaultImpl(this, sVault.Id, sVault.Name, sVault.DisplayName, sVault.Description, sVault.VaultType);

                #region cache new element

                m_buffVault.Add(result);

                #endregion
            }
            return result;
        }

        public void NotifyDeleteVault(IDatabaseVault pVault)
        {
            m_buffVault.Remove(pVault);
        }

        #endregion

        #region number ranges

        /// <summary>
        /// Creates a number range with the bounds as given and loads it back by name. A duplicate
        /// becomes model error 3202, and an info log follows a successful create.
        /// </summary>
        public INumberRange CreateNumberRange(string name, string displayName, string description, long minValue, long maxValue)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("name", name, true);
            CCheckImpl.CheckParamNotNull("displayName", displayName, true);
            CCheckImpl.CheckParamNotNull("description", description, false);
            CCheckImpl.CheckParamNotTooLong("name", name, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("displayName", displayName, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("description", description, ModelUtils.MaxDescriptionLength);
            CCheckImpl.CheckParamHasValidChars("name", name);
            CCheckImpl.CheckParamHasValidChars("displayName", displayName);
            CCheckImpl.CheckParamHasValidChars("description", description);
            CCheckImpl.CheckParamHasValidChars("name", name);

            #endregion

            try
            {
                #region execution/verification/return value

                string id;
                Database.NumberRangeCreate(name, displayName, description, minValue, maxValue, out id);

                SecurityUtils.LogInfoFormat("DCL-1000: NumberRange [ID={0}, Name={1}]: created by user [Name={2}].", id, name, UpdateContext.UserName);

                return GetNumberRangeByName(name);

                #endregion
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                DatabaseImplException sDatabaseImplException = e;
                CCheckImpl.CheckException(sDatabaseImplException,
                                                      DatabaseImplErrorCode.NumberRangeAlreadyExists,
                                                      () => { ExceptionHelper.ThrowModelError3202(sDatabaseImplException, name); });
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Throws model error 3200 for an unknown id; the by-name form throws 3201.
        /// </summary>
        public INumberRange GetNumberRangeById(string id)
        {
            INumberRange pResult;
            if (!TryGetNumberRangeById(id, out pResult))
            {
                ExceptionHelper.ThrowModelError3200(null, id);
            }
            return pResult;
        }

        public bool TryGetNumberRangeById(string id, out INumberRange pResult)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("id", id, true);

            #endregion

            try
            {
                #region search in cache

                pResult = m_buffNumberRange.Find(numberRange => numberRange.Id == id);

                #endregion

                if (pResult == null)
                    #region not cached --> get from database

                {
                    bool bExists;
                    NumberRangeRecord sRecord;

                    Database.NumberRangeGetDetailsById(id, out bExists, out sRecord);

                    if (bExists)
                    {
                        pResult = NotifyLoadNumberRange(sRecord);
                    }
                }

                #endregion

                return (pResult != null);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        public INumberRange GetNumberRangeByName(string name)
        {
            INumberRange pResult;
            if (!TryGetNumberRangeByName(name, out pResult))
            {
                ExceptionHelper.ThrowModelError3201(null, name);
            }
            return pResult;
        }

        public bool TryGetNumberRangeByName(string name, out INumberRange pResult)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("name", name, true);

            #endregion

            try
            {
                #region search in cache

                pResult = m_buffNumberRange.Find(numberRange => numberRange.Name == name);

                #endregion

                if (pResult == null)
                    #region not cached --> get from database

                {
                    bool bExists;
                    NumberRangeRecord sRecord;

                    Database.NumberRangeGetDetailsByName(name, out bExists, out sRecord);

                    if (bExists)
                    {
                        pResult = NotifyLoadNumberRange(sRecord);
                    }
                }

                #endregion

                return (pResult != null);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        public INumberRange[] GetNumberRanges()
        {
            try
            {
                NumberRangeRecord[] records;
                Database.NumberRangeGetList(out records);

                var result = new List<INumberRange>(records.Length);

                foreach (NumberRangeRecord sNumberRangeRecord in records)
                {
                    INumberRange pNumberRange = NotifyLoadNumberRange(sNumberRangeRecord);
                    result.Add(pNumberRange);
                }

                return result.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Builds a DbNumberRange for a new id, copying MinValue and MaxValue from the record; a
        /// known id keeps its cached instance and values.
        /// </summary>
        private INumberRange NotifyLoadNumberRange(NumberRangeRecord sNumberRange)
        {
            IDatabaseNumberRange result = m_buffNumberRange.Find(numberRange => numberRange.Id == sNumberRange.Id);

            if (result == null)
            {
                result = new DbNumberRange(this, sNumberRange.Id, sNumberRange.Name, sNumberRange.DisplayName, sNumberRange.Description, sNumberRange.MinValue, sNumberRange.MaxValue);

                #region cache new element

                m_buffNumberRange.Add(result);

                #endregion
            }
            return result;
        }

        public void NotifyDeleteNumberRange(IDatabaseNumberRange pNumberRange)
        {
            m_buffNumberRange.Remove(pNumberRange);
        }

        #endregion

        #region parties, users, groups and roles

        /// <summary>
        /// Creates an active user from a plain password.
        /// </summary>
        public IUser CreateUser(string name, string description, string externalId, string password)
        {
            return CreateUser(name, description, externalId, password, false);
        }

        /// <summary>
        /// Hashes the password and passes on the hash and the salt. A null password leaves both as
        /// empty strings, and those empty values are what the user is created with.
        /// </summary>
        public IUser CreateUser(string name, string description, string externalId, string password, bool isInactive)
        {
            string sPasswordHash1 = "";
            string sPasswordSalt1 = "";

            if (password != null)
            {
                SecurityUtils.SetPasswordHash(password, out sPasswordHash1, out sPasswordSalt1);
            }

            return CreateUser(name, description, externalId, sPasswordHash1, sPasswordSalt1, isInactive);
        }

        public IUser CreateUser(string name, string description, string externalId, string passwordHash, string passwordSalt)
        {
            return CreateUser(name, description, externalId, passwordHash, passwordSalt, false);
        }

        /// <summary>
        /// Creates a user from a precomputed hash and salt. After the argument checks it enforces
        /// the licensed user count for Standard and Evaluation licenses, logs a warning, creates
        /// the party and loads it by id. Duplicate names become error 4302, and an unknown party id
        /// reported by the database becomes error 4300.
        /// </summary>
        public IUser CreateUser(string name, string description, string externalId, string passwordHash, string passwordSalt, bool isInactive)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("name", name, true);
            CCheckImpl.CheckParamNotNull("description", description, false);
            CCheckImpl.CheckParamNotNull("externalId", externalId, false);
            CCheckImpl.CheckParamNotNull("passwordHash", passwordHash, false);
            CCheckImpl.CheckParamNotNull("passwordSalt", passwordSalt, false);
            CCheckImpl.CheckParamNotTooLong("name", name, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("description", description, ModelUtils.MaxDescriptionLength);
            // externalId is limited to 256 characters rather than to a ModelUtils constant.
            CCheckImpl.CheckParamNotTooLong("externalId", externalId, 256);
            CCheckImpl.CheckParamHasValidChars("name", name);
            CCheckImpl.CheckParamHasValidChars("description", description);
            CCheckImpl.CheckParamHasValidChars("externalId", externalId);
            CCheckImpl.CheckParamHasValidChars("name", name);

            #endregion

            IUser pResult = null;

            try
            {
                #region check: no more users than license count

                // Other license types skip the count check entirely.
                if (LicenseInfo.LicenseType == LicenseType.Standard ||
                    LicenseInfo.LicenseType == LicenseType.Evaluation)
                {
                    //*database gets new current time to compare with the user's last active time, and count concurrent session correctly
                    PartyRecord[] partyRecords;
                    // All users are listed with an empty filter string; the count below is derived
                    // from these records.
                    Database.PartyGetList(PartyRole.User, "", out partyRecords);


                    DateTime databaseTime = DateTime.MinValue;

                    int activeUsers = 0;

                    // Under a Standard license, a user counts unless it is both flagged inactive
                    // and last active at least one day before the database's current time. The
                    // database clock is used for this, not the local one.
                    if (LicenseInfo.LicenseType == LicenseType.Standard)
                    {
                        // Standard users can get inactive after one day
                        Database.GetCurrentTimestamp(out databaseTime);
                        Array.ForEach(partyRecords, record =>
                        {
                            if (record.IsInactive &&
                                record.LastActiveOn + TimeSpan.FromDays(1) <=
                                databaseTime)
                            {
                                //inactive user
                            }
                            else
                            {
                                activeUsers++;
                            }
                        });
                    }
                    else
                    {
                        // Evaluation users can never get inactive
                        activeUsers = partyRecords.Length;
                    }

                    // One is subtracted from the count before the comparison. Example: Standard
                    // license, 6 user records, 2 of them inactive and idle for over a day. That
                    // gives 4 counted, and 3 after this step. Creating an active user adds 1,
                    // giving 4, so a license for 3 users throws error 1120 with 3 and 4.
                    activeUsers--;

                    //after this user creation, do we exceed license count ?
                    //never count an inactive user
                    int addInactiveUser = (LicenseInfo.LicenseType != LicenseType.Evaluation && isInactive) ? 0 : 1;
                    // The new user adds 0 only under a non-Evaluation license with isInactive set.
                    // Under Evaluation every new user adds 1, and every existing record counts,
                    // inactive or not.
                    if (LicenseInfo.LicensedUsersCount < activeUsers + addInactiveUser)
                    {
                        ExceptionHelper.ThrowLicenseError1120(null, LicenseInfo.LicensedUsersCount, activeUsers + addInactiveUser);
                    }
                }

                #endregion

                SecurityUtils.LogWarnFormat(
                    "SEC-1100: User [Name={0}] is creating user [Name={1}] [IsInactive={2}].",
                    UpdateContext.UserName, name, isInactive);

                #region create PartyImpl

                string sPartyId;
                // In this file, only users are created with a password hash and salt; groups and
                // roles below pass empty strings.
                Database.PartyCreate(name, PartyType.User,
                                             description, externalId, passwordHash, passwordSalt, isInactive,
                                             out sPartyId);

                // The cast assumes the new party is a user; NotifyLoadParty builds User
                // for PartyType.User.
                pResult = (IUser)GetPartyById(sPartyId);

                #endregion
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                #region handle exception

                DatabaseImplException sDatabaseImplException = e;
                CCheckImpl.CheckException(sDatabaseImplException,
                                                      DatabaseImplErrorCode.PartyIdNotFound,
                                                      () => { ExceptionHelper.ThrowDatabaseError4300(sDatabaseImplException, sDatabaseImplException.InternalErrorValues[0]); });
                CCheckImpl.CheckException(sDatabaseImplException,
                                                      DatabaseImplErrorCode.PartyAlreadyExists,
                                                      () => { ExceptionHelper.ThrowDatabaseError4302(sDatabaseImplException, name); });

                CCheckImpl.LogAndThrow(sDatabaseImplException);

                #endregion
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }

            #region Verified, returning IUser

            return pResult;

            #endregion
        }

        public IGroup CreateGroup(string name, string description, string externalId)
        {
            return CreateGroup(name, description, externalId, false);
        }

        /// <summary>
        /// Creates a group. No license check applies, and the warning log precedes the database
        /// call; errors are translated as in CreateUser.
        /// </summary>
        public IGroup CreateGroup(string name, string description, string externalId, bool isInactive)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("name", name, true);
            CCheckImpl.CheckParamNotNull("description", description, false);
            CCheckImpl.CheckParamNotNull("externalId", externalId, false);
            CCheckImpl.CheckParamNotTooLong("name", name, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("description", description, ModelUtils.MaxDescriptionLength);
            CCheckImpl.CheckParamNotTooLong("externalId", externalId, 256);
            CCheckImpl.CheckParamHasValidChars("name", name);
            CCheckImpl.CheckParamHasValidChars("description", description);
            CCheckImpl.CheckParamHasValidChars("externalId", externalId);
            CCheckImpl.CheckParamHasValidChars("name", name);

            #endregion

            IGroup pResult = null;

            SecurityUtils.LogWarnFormat(
              "SEC-1101: User [Name={0}] is creating group [Name={1}].",
              UpdateContext.UserName, name);

            try
            {
                #region create PartyImpl

                string sPartyId;
                Database.PartyCreate(name, PartyType.Group,
                                      description, externalId, "", "", isInactive,
                                      out sPartyId);

                pResult = (IGroup)GetPartyById(sPartyId);

                #endregion
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                #region handle exception

                DatabaseImplException sDatabaseImplException = e;
                CCheckImpl.CheckException(sDatabaseImplException,
                                                      DatabaseImplErrorCode.PartyIdNotFound,
                                                      () => { ExceptionHelper.ThrowDatabaseError4300(sDatabaseImplException, sDatabaseImplException.InternalErrorValues[0]); });
                CCheckImpl.CheckException(sDatabaseImplException,
                                                      DatabaseImplErrorCode.PartyAlreadyExists,
                                                      () => { ExceptionHelper.ThrowDatabaseError4302(sDatabaseImplException, name); });

                CCheckImpl.LogAndThrow(sDatabaseImplException);

                #endregion
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }

            #region Verified, returning IGroup

            return pResult;

            #endregion
        }

        public IRole CreateRole(string name, string description, string externalId)
        {
            return CreateRole(name, description, externalId, false);
        }

        /// <summary>
        /// Creates a role the same way, with PartyType.Role.
        /// </summary>
        public IRole CreateRole(string name, string description, string externalId, bool isInactive)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("name", name, true);
            CCheckImpl.CheckParamNotNull("description", description, false);
            CCheckImpl.CheckParamNotNull("externalId", externalId, false);
            CCheckImpl.CheckParamNotTooLong("name", name, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("description", description, ModelUtils.MaxDescriptionLength);
            CCheckImpl.CheckParamNotTooLong("externalId", externalId, 256);
            CCheckImpl.CheckParamHasValidChars("name", name);
            CCheckImpl.CheckParamHasValidChars("description", description);
            CCheckImpl.CheckParamHasValidChars("externalId", externalId);
            CCheckImpl.CheckParamHasValidChars("name", name);

            #endregion

            IRole pResult = null;

            SecurityUtils.LogWarnFormat(
                "SEC-1102: User [Name={0}] is creating role [Name={1}].",
              UpdateContext.UserName, name);

            try
            {
                #region create PartyImpl

                string sPartyId;
                Database.PartyCreate(name, PartyType.Role,
                                      description, externalId, "", "", isInactive,
                                      out sPartyId);
                pResult = (IRole)GetPartyById(sPartyId);

                #endregion
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                #region handle exception

                DatabaseImplException sDatabaseImplException = e;
                CCheckImpl.CheckException(sDatabaseImplException,
                                                      DatabaseImplErrorCode.PartyIdNotFound,
                                                      () => { ExceptionHelper.ThrowDatabaseError4300(sDatabaseImplException, sDatabaseImplException.InternalErrorValues[0]); });
                CCheckImpl.CheckException(sDatabaseImplException,
                                                      DatabaseImplErrorCode.PartyAlreadyExists,
                                                      () => { ExceptionHelper.ThrowDatabaseError4302(sDatabaseImplException, name); });

                CCheckImpl.LogAndThrow(sDatabaseImplException);

                #endregion
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }

            #region Verified, returning IRole

            return pResult;

            #endregion
        }

        #region party

        /// <summary>
        /// Throws error 4300 for an unknown id.
        /// </summary>
        public IParty GetPartyById(string id)
        {
            IParty pResult;
            if (!TryGetPartyById(id, out pResult))
            {
                ExceptionHelper.ThrowDatabaseError4300(null, id);
            }
            return pResult;
        }

        /// <summary>
        /// Cache-first party lookup by id over m_buffParty. A miss reads PartyGetDetails and builds
        /// the instance through NotifyLoadParty.
        /// </summary>
        public bool TryGetPartyById(string id, out IParty pResult)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("id", id, true);

            #endregion

            try
            {
                #region search in cache

                pResult = m_buffParty.Find(party => party.Id == id);

                #endregion

                if (pResult == null)
                    #region not cached --> get from database

                {
                    bool bExists;
                    PartyRecord sPartyRecord;

                    Database.PartyGetDetails(id, out bExists, out sPartyRecord);

                    if (bExists)
                    {
                        pResult = NotifyLoadParty(sPartyRecord);
                    }
                }

                #endregion

                return (pResult != null);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exception)
            {
                CCheckImpl.LogAndThrow(exception);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Throws error 4301 for an unknown name; the authorization and qualification methods
        /// resolve user names through this.
        /// </summary>
        public IParty GetPartyByName(string name)
        {
            IParty pResult;
            if (!TryGetPartyByName(name, out pResult))
            {
                ExceptionHelper.ThrowDatabaseError4301(null, name);
            }
            return pResult;
        }

        public bool TryGetPartyByName(string name, out IParty pResult)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("name", name, true);

            #endregion

            try
            {
                #region search in cache

                pResult = m_buffParty.Find(party => party.Name == name);

                #endregion

                if (pResult == null)
                    #region not cached --> get from database

                {
                    bool bExists;
                    PartyRecord sPartyRecord;

                    Database.PartyGetDetailsByName(name, out bExists, out sPartyRecord);

                    if (bExists)
                    {
                        pResult = NotifyLoadParty(sPartyRecord);
                    }
                }

                #endregion

                return (pResult != null);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exception)
            {
                CCheckImpl.LogAndThrow(exception);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Lists parties of every role (PartyRole.All) through NotifyLoadParty.
        /// </summary>
        public IParty[] GetParties()
        {
            try
            {
                PartyRecord[] records;
                Database.PartyGetList(PartyRole.All, "", out records);

                var result = new List<IParty>(records.Length);

                foreach (PartyRecord sPartyRecord in records)
                {
                    IParty pParty = NotifyLoadParty(sPartyRecord);
                    result.Add(pParty);
                }

                return result.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        #endregion
        #region user

        public IUser GetUserById(string id)
        {
            IUser pResult;
            if (!TryGetUserById(id, out pResult))
            {
                ExceptionHelper.ThrowDatabaseError4320(null, id);
            }
            return pResult;
        }

        /// <summary>
        /// Returns false when the id is unknown, and also when the party exists but is not an
        /// IUser. For example, a group's id yields false, and GetUserById then throws error 4320.
        /// </summary>
        public bool TryGetUserById(string id, out IUser pResult)
        {
            pResult = null;
            IParty pParty;
            if (TryGetPartyById(id, out pParty))
            {
                pResult = pParty as IUser;
            }
            return (pResult != null);
        }

        public IUser GetUserByName(string name)
        {
            IUser pResult;
            if (!TryGetUserByName(name, out pResult))
            {
                ExceptionHelper.ThrowDatabaseError4321(null, name);
            }
            return pResult;
        }

        public bool TryGetUserByName(string name, out IUser pResult)
        {
            pResult = null;
            IParty pParty;
            if (TryGetPartyByName(name, out pParty))
            {
                pResult = pParty as IUser;
            }
            return (pResult != null);
        }

        /// <summary>
        /// Each loaded party is cast to IUser. A record that does not build an IUser raises
        /// InvalidCastException, which the last catch wraps as error 1000.
        /// </summary>
        public IUser[] GetUsers()
        {
            try
            {
                PartyRecord[] records;
                Database.PartyGetList(PartyRole.User, "", out records);

                var result = new List<IUser>(records.Length);

                foreach (PartyRecord sPartyRecord in records)
                {
                    IUser pUser = (IUser)NotifyLoadParty(sPartyRecord);
                    result.Add(pUser);
                }

                return result.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        #endregion
        #region team

        public ITeam GetTeamById(string id)
        {
            ITeam pResult;
            if (!TryGetTeamById(id, out pResult))
            {
                ExceptionHelper.ThrowDatabaseError4322(null, id);
            }
            return pResult;
        }

        /// <summary>
        /// Same pattern for ITeam; the throwing forms use errors 4322 and 4323.
        /// </summary>
        public bool TryGetTeamById(string id, out ITeam pResult)
        {
            pResult = null;
            IParty pParty;
            if (TryGetPartyById(id, out pParty))
            {
                pResult = pParty as ITeam;
            }
            return (pResult != null);
        }

        public ITeam GetTeamByName(string name)
        {
            ITeam pResult;
            if (!TryGetTeamByName(name, out pResult))
            {
                ExceptionHelper.ThrowDatabaseError4323(null, name);
            }
            return pResult;
        }

        public bool TryGetTeamByName(string name, out ITeam pResult)
        {
            pResult = null;
            IParty pParty;
            if (TryGetPartyByName(name, out pParty))
            {
                pResult = pParty as ITeam;
            }
            return (pResult != null);
        }

        /// <summary>
        /// Teams are listed with PartyRole.Team and cast to ITeam, as users are in GetUsers.
        /// </summary>
        public ITeam[] GetTeams()
        {
            try
            {
                PartyRecord[] records;
                Database.PartyGetList(PartyRole.Team, "", out records);

                var result = new List<ITeam>(records.Length);

                foreach (PartyRecord sPartyRecord in records)
                {
                    ITeam pTeam = (ITeam)NotifyLoadParty(sPartyRecord);
                    result.Add(pTeam);
                }

                return result.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        #endregion
        #region role

        public IRole GetRoleById(string id)
        {
            IRole result;
            if (!TryGetRoleById(id, out result))
            {
                ExceptionHelper.ThrowDatabaseError4326(null, id);
            }
            return result;
        }

        /// <summary>
        /// Role lookups follow the same pattern; the throwing forms use errors 4326 and 4327.
        /// </summary>
        public bool TryGetRoleById(string id, out IRole pResult)
        {
            pResult = null;
            IParty pParty;
            if (TryGetPartyById(id, out pParty))
            {
                pResult = pParty as IRole;
            }
            return (pResult != null);
        }

        public IRole GetRoleByName(string name)
        {
            IRole result;
            if (!TryGetRoleByName(name, out result))
            {
                ExceptionHelper.ThrowDatabaseError4327(null, name);
            }
            return result;
        }

        public bool TryGetRoleByName(string name, out IRole pResult)
        {
            pResult = null;
            IParty pParty;
            if (TryGetPartyByName(name, out pParty))
            {
                pResult = pParty as IRole;
            }
            return (pResult != null);
        }

        public IRole[] GetRoles()
        {
            try
            {
                PartyRecord[] records;
                Database.PartyGetList(PartyRole.Role, "", out records);

                var result = new List<IRole>(records.Length);

                foreach (PartyRecord sPartyRecord in records)
                {
                    IRole pRole = (IRole)NotifyLoadParty(sPartyRecord);
                    result.Add(pRole);
                }

                return result.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        #endregion
        #region group

        public IGroup GetGroupById(string id)
        {
            IGroup pResult;
            if (!TryGetGroupById(id, out pResult))
            {
                ExceptionHelper.ThrowDatabaseError4324(null, id);
            }
            return pResult;
        }

        /// <summary>
        /// Group lookups follow the same pattern; the throwing forms use errors 4324 and 4325.
        /// </summary>
        public bool TryGetGroupById(string id, out IGroup pResult)
        {
            pResult = null;
            IParty pParty;
            if (TryGetPartyById(id, out pParty))
            {
                pResult = pParty as IGroup;
            }
            return (pResult != null);
        }

        public IGroup GetGroupByName(string name)
        {
            IGroup pResult;
            if (!TryGetGroupByName(name, out pResult))
            {
                ExceptionHelper.ThrowDatabaseError4325(null, name);
            }
            return pResult;
        }

        public bool TryGetGroupByName(string name, out IGroup pResult)
        {
            pResult = null;
            IParty pParty;
            if (TryGetPartyByName(name, out pParty))
            {
                pResult = pParty as IGroup;
            }
            return (pResult != null);
        }

        public IGroup[] GetGroups()
        {
            try
            {
                PartyRecord[] records;
                Database.PartyGetList(PartyRole.Group, "", out records);

                var result = new List<IGroup>(records.Length);

                foreach (PartyRecord sPartyRecord in records)
                {
                    IGroup pGroup = (IGroup)NotifyLoadParty(sPartyRecord);
                    result.Add(pGroup);
                }

                return result.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        #endregion
        #region notification

        /// <summary>
        /// Builds the party class that matches the record's PartyType: User, DatabaseRole or
        /// DatabaseGroup. Any other type raises runtime error 1001. A known id returns the cached
        /// instance and ignores the record, so fields such as IsInactive and LastActiveOn keep the
        /// values the instance was built with.
        /// </summary>
        public IParty NotifyLoadParty(PartyRecord sParty)
        {
            IParty result = m_buffParty.Find(party => party.Id == sParty.Id);

            if (result == null)
            {
                if (sParty.PartyType == PartyType.User)
                {
                    result = new User(this, sParty.Id, sParty.Name, sParty.Description, sParty.ExternalId, sParty.PasswordHash, sParty.PasswordSalt, sParty.IsInactive, sParty.LastActiveOn, sParty.CreatedBy, sParty.CreatedOn, sParty.ChangedBy, sParty.ChangedOn);
                }
                else if (sParty.PartyType == PartyType.Role)
                {
                    result = new DatabaseRole(this, sParty.Id, sParty.Name, sParty.Description, sParty.ExternalId, sParty.IsInactive, sParty.LastActiveOn, sParty.CreatedBy, sParty.CreatedOn, sParty.ChangedBy, sParty.ChangedOn);
                }
                else if (sParty.PartyType == PartyType.Group)
                {
                    result = new DatabaseGroup(this, sParty.Id, sParty.Name, sParty.Description, sParty.ExternalId, sParty.IsInactive, sParty.LastActiveOn, sParty.CreatedBy, sParty.CreatedOn, sParty.ChangedBy, sParty.ChangedOn);
                }
                else
                {
                    ExceptionHelper.ThrowRuntimeError1001(null, "Wrong PartyRecord.PartyType value.");
                }
                
                #region cache new element

                m_buffParty.Add(result);
                #endregion
            }
            return result;
        }

        /// <summary>
        /// List.Remove uses Equals, so unless the party classes override it, only the cached
        /// instance itself is removed.
        /// </summary>
        public void NotifyDeleteParty(IParty pParty)
        {
            m_buffParty.Remove(pParty);
        }

        #endregion


        /// <summary>
        /// Returns historic party entries as the database produces them; nothing is cached.
        /// </summary>
        public HistoricPartyEntry[] GetHistoricParties()
        {
            try
            {
                HistoricPartyEntry[] result;
                Database.PartyGetListHistoric(out result);

                return result;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }


        #endregion

        #region favorites mechanism

        /// <summary>
        /// The favorite methods refuse "a." objects and the "a.0" folder with the not-supported
        /// error. Otherwise they pass straight to the database, without the exception translation
        /// used elsewhere.
        /// </summary>
        public void AddFavorite(string userName, IObject pObject)
        {
            AddFavorite(userName, pObject, "");
        }

        public void AddFavorite(string userName, IObject pObject, string description)
        {
            if (pObject.Id.StartsWith("a.")) { IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod()); }
            Database.FavoriteAdd(userName, pObject.Id, description);
        }

        public void AddFavorite(string userName, IFolder pFolder)
        {
            AddFavorite(userName, pFolder, "");
        }

        public void AddFavorite(string userName, IFolder pFolder, string description)
        {
            if (pFolder.Id == "a.0") { IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod()); }
            Database.FavoriteFolderAdd(userName, pFolder.Id, description);
        }

        public void SetFavoriteDescription(string userName, IObject pObject, string description)
        {
            if (pObject.Id.StartsWith("a.")) { IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod()); }
            Database.FavoriteSetDescription(userName, pObject.Id, description);
        }

        public void SetFavoriteDescription(string userName, IFolder pFolder, string description)
        {
            if (pFolder.Id == "a.0") { IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod()); }
            Database.FavoriteFolderSetDescription(userName, pFolder.Id, description);
        }

        public void DeleteFavorite(string userName, IObject pObject)
        {
            if (pObject.Id.StartsWith("a.")) { IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod()); }
            Database.FavoriteDelete(userName, pObject.Id);
        }

        public void DeleteFavorite(string userName, IFolder pFolder)
        {
            if (pFolder.Id == "a.0") { IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod()); }
            Database.FavoriteFolderDelete(userName, pFolder.Id);
        }

        public FavoriteObjectEntry[] GetFavoriteObjects(string userName)
        {
            FavoriteObjectEntry[] result;
            Database.FavoriteGetList(userName, out result);
            return result;
        }

        /// <summary>
        /// Resolves the type name first, so an unknown name fails in GetObjTypeByName before the
        /// favorites query.
        /// </summary>
        public FavoriteObjectEntry[] GetFavoriteObjects(string userName, string objTypeName)
        {
            FavoriteObjectEntry[] result;
            Database.FavoriteGetList(userName, GetObjTypeByName(objTypeName).Id, out result);
            return result;
        }

        public FavoriteObjectEntry[] GetFavoriteObjects(string userName, IObjType pObjType)
        {
            FavoriteObjectEntry[] result;
            Database.FavoriteGetList(userName, pObjType.Id, out result);
            return result;
        }

        public FavoriteFolderEntry[] GetFavoriteFolders(string userName)
        {
            FavoriteFolderEntry[] result;
            Database.FavoriteFolderGetList(userName, out result);
            return result;
        }

        #endregion

        #region system level (trans-language) services

        /// <summary>
        /// Pass-through to ObjectGetLockedByUser; the entries come back as the database produces
        /// them.
        /// </summary>
        public LockEntry[] GetLockEntriesByUser(string userName)
        {
            LockEntry[] result;
            Database.ObjectGetLockedByUser(userName, out result);
            return result;
        }

        #endregion

        #region contents

        /// <summary>
        /// Throws model error 3101 for an unknown uuid.
        /// </summary>
        public FileContent GetFileContentByUuid(string uuid)
        {
            FileContent result;
            if (!TryGetFileContentByUuid(uuid, out result))
            {
                ExceptionHelper.ThrowModelError3101(null, uuid);
            }
            return result;
        }

        /// <summary>
        /// Reads content metadata by uuid. sResult gets an empty FileContent before the query, so
        /// the out parameter holds a value even when the uuid is unknown. On success a second
        /// instance is filled from the record, with Uuid taken from the argument.
        /// </summary>
        public bool TryGetFileContentByUuid(string uuid, out FileContent sResult)
        {
            #region check arguments
            CCheckImpl.CheckParamNotNull("uuid", uuid, true);
            #endregion

            try
            {
                #region search in database

                sResult = new FileContent();

                bool bExists;
                ContentRecord contentRecord;
                Database.FileContentGetDetailsByUuid(uuid, out bExists, out contentRecord);

                if (bExists)
                {
                    sResult = new FileContent();
                    sResult.Uuid = uuid;
                    sResult.Size = contentRecord.Size;
                    sResult.Hash = contentRecord.Hash;
                    sResult.CryptoKey = contentRecord.CryptoKey;
                    sResult.VaultName = contentRecord.VaultName;
                    sResult.CreatedBy = contentRecord.CreatedBy;
                    sResult.CreatedOn = contentRecord.CreatedOn;
                    sResult.ChangedBy = contentRecord.ChangedBy;
                    sResult.ChangedOn = contentRecord.ChangedOn;
                }

                #endregion

                return bExists;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exception)
            {
                CCheckImpl.LogAndThrow(exception);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Obsolete form that passes changedOnDate as both the before bound and the after bound.
        /// </summary>
        [Obsolete]
        public FileContent[] GetFileContentList(
            FileContentFilter filter, string vaultName, DateTime changedOnDate, string uuidParameter, string hashParameter, int maxResults)
        {
            return GetFileContentList(filter, vaultName, changedOnDate, changedOnDate, uuidParameter, hashParameter, maxResults);
        }

        /// <summary>
        /// Lists content records that match the filter flags. Each flag requires its parameter
        /// before any query: Vault needs vaultName, the uuid flags need uuidParameter, and the hash
        /// flags need hashParameter. With Vault set, the name is turned into an id through
        /// GetVaultByName (error 4501 if unknown); otherwise an empty vault id is sent. maxResults
        /// goes to the database unchanged.
        /// </summary>
        public FileContent[] GetFileContentList(
            FileContentFilter filter, string vaultName, DateTime changedBefore, DateTime changedAfter, string uuidParameter, string hashParameter, int maxResults)
        {
            if (filter.HasFlag(FileContentFilter.Vault))
            {
                CCheckImpl.CheckParamNotNull("vaultName", vaultName, true);
            }

            if (filter.HasFlag(FileContentFilter.UuidStartsWith))
            {
                CCheckImpl.CheckParamNotNull("uuidParameter", uuidParameter, true);
            }

            // UuidGreaterThan checks uuidParameter with false where UuidStartsWith uses true.
            if (filter.HasFlag(FileContentFilter.UuidGreaterThan))
            {
                CCheckImpl.CheckParamNotNull("uuidParameter", uuidParameter, false);
            }

            if (filter.HasFlag(FileContentFilter.HashStartsWith))
            {
                CCheckImpl.CheckParamNotNull("hashParameter", hashParameter, true);
            }

            if (filter.HasFlag(FileContentFilter.HashEquals))
            {
                CCheckImpl.CheckParamNotNull("hashParameter", hashParameter, true);
            }

            try
            {
                string vaultId = "";

                if (filter.HasFlag(FileContentFilter.Vault))
                {
                    vaultId = GetVaultByName(vaultName).Id;
                }

                ContentRecord[] records;
                Database.FileContentGetList(
                    filter, vaultId, changedBefore, changedAfter, uuidParameter, hashParameter, maxResults,
                    out records);

                // Records are copied field by field into new FileContent values, in the order
                // returned.
                var result = new FileContent[records.Length];

                for (int index = 0; index < records.Length; index++)
                {
                    result[index] = new FileContent();
                    result[index].Uuid = records[index].Uuid;
                    result[index].VaultName = records[index].VaultName;
                    result[index].Size = records[index].Size;
                    result[index].Hash = records[index].Hash;
                    result[index].CryptoKey = records[index].CryptoKey;
                    result[index].CreatedBy = records[index].CreatedBy;
                    result[index].CreatedOn = records[index].CreatedOn;
                    result[index].ChangedBy = records[index].ChangedBy;
                    result[index].ChangedOn = records[index].ChangedOn;
                }

                return result;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exception)
            {
                CCheckImpl.LogAndThrow(exception);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Finds every file version that uses the content with this uuid. The content record is
        /// resolved through CVaultImpl.GetContentRecordFromUuidHelper, and its versions are read by
        /// record id. Each version becomes a FileContentUsage holding the loaded IFile and a
        /// ContentVersion copy of the version data.
        /// </summary>
        public FileContentUsage[] GetFileContentUsageByUuid(string uuid)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("uuid", uuid, true);

            #endregion

            try
            {
                var originalRecord = CVaultImpl.GetContentRecordFromUuidHelper(Database, uuid);

                #region search in database

                ContentVersionRecord[] records;
                Database.FileContentGetVersions(originalRecord.Id, out records);

                var result = new List<FileContentUsage>();

                foreach (ContentVersionRecord version in records)
                {
                    // Each version's object is loaded with Get<IFile>, which throws error 2800
                    // when no object has that id; one such version ends the whole call.
                    var fileContentUsage = new FileContentUsage();

                    //get IFile
                    fileContentUsage.File = Get<IFile>(version.ObjectId);
                    fileContentUsage.Version = new ContentVersion();
                    fileContentUsage.Version.ChangedBy = version.ChangedBy;
                    fileContentUsage.Version.ChangedOn = version.ChangedOn;
                    fileContentUsage.Version.CreatedBy = version.CreatedBy;
                    fileContentUsage.Version.CreatedOn = version.CreatedOn;
                    fileContentUsage.Version.ContentUuid = version.ContentUuid;
                    fileContentUsage.Version.ContentSize = version.ContentSize;
                    fileContentUsage.Version.ContentHash = version.ContentHash;
                    fileContentUsage.Version.Description = version.Description;
                    fileContentUsage.Version.FileName = version.FileName;
                    fileContentUsage.Version.VaultDisplayName = version.VaultDisplayName;
                    fileContentUsage.Version.VaultId = version.VaultId;
                    fileContentUsage.Version.VaultName = version.VaultName;
                    fileContentUsage.Version.Version = version.Version;

                    result.Add(fileContentUsage);
                }

                #endregion

                return result.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exception)
            {
                CCheckImpl.LogAndThrow(exception);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Stores a tracked vault path for a content uuid; all three arguments must be present.
        /// </summary>
        public void SetFileContentTrackedPath(string uuid, string vaultName, string path)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("uuid", uuid, true);
            CCheckImpl.CheckParamNotNull("vaultName", vaultName, true);
            CCheckImpl.CheckParamNotNull("path", path, true);

            #endregion

            try
            {
                Database.FileContentSetTrackedPath(uuid, vaultName, path);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Deletes the tracked path for a uuid, with the usual exception translation.
        /// </summary>
        public void DeleteFileContentTrackedPath(string uuid)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("uuid", uuid, true);

            #endregion

            try
            {
                Database.FileContentDeleteTrackedPath(uuid);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Returns the tracked vault name and path for a uuid, raising model error 3103 when none
        /// is stored. Both out parameters are set to empty strings before the query.
        /// </summary>
        public void GetFileContentTrackedPath(string uuid, out string vaultName, out string path)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("uuid", uuid, true);

            #endregion

            try
            {
                path = "";
                vaultName = "";
                bool exists;
                Database.FileContentGetTrackedPath(uuid, out exists, out vaultName, out path);
                if (!exists)
                {
                    ExceptionHelper.ThrowModelError3103(null, uuid);
                }
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        #endregion

        #endregion

        #region pre-commit timestamp verification

        /// <summary>
        /// Pre-commit action registered by BeginTransaction. It reads the timestamp stored under
        /// "RUNTIME" and compares it with the value captured when the repository was constructed.
        /// Any difference, earlier or later, raises database error 4120 during the pre-commit step.
        /// </summary>
        internal class VerifyTimestampObserver : IPreCommitAction
        {
            private IDatabase m_database;
            private DateTime m_timestamp;

            public VerifyTimestampObserver(IDatabase pDatabase, DateTime timestamp)
            {
                m_database = pDatabase;
                m_timestamp = timestamp;
            }

            public void Execute()
            {
                bool bExists;
                DateTime timestamp;
                m_database.TimestampGet("RUNTIME", out bExists, out timestamp);
                if (!bExists)
                {
                    // A missing timestamp counts as DateTimeExtensions.MIN_UTC_VALUE, so a repository
                    // built with that value still passes.
                    timestamp = DateTimeExtensions.MIN_UTC_VALUE;
                }
                // DateTime equality compares ticks only, so any difference at all fails, and the
                // Kind of the two values plays no part.
                if (timestamp != m_timestamp)
                {
                    ExceptionHelper.ThrowDatabaseError4120(null);
                }
            }
        }

        #endregion
    }
}
