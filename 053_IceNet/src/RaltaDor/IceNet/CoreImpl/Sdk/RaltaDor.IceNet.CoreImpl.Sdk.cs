/*
 * Builds a database repository from provider, connection, license and user settings, then checks
 * that the license allows this user. RepositoryConnector creates the IDatabase, checks its schema
 * version once per database Id, and picks a Design or Runtime repository from the database's
 * runtime timestamp. Where the license limits users, it wraps that repository in
 * CUnlicensedDatabaseRepositoryImpl. ObjectImplContext builds the object implementation registry
 * lazily from the connector's assembly and factory callbacks. It shares that registry across
 * instances through a static per-database cache that is rebuilt when the model timestamp moves
 * past it. Process-wide state lives in static ConcurrentDictionary caches, which
 * RepositoryConnector.ClearCaches empties together.
 */
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using System.Reflection;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.CoreImpl.Model.Database;
using RaltaDor.IceNet.CoreImpl.Model.Base;

namespace RaltaDor.IceNet.CoreImpl.Sdk
{
    /// <summary>
    /// Holds connection settings set through its properties; each CreateRepository,
    /// SetRepositoryMode or GetRepositoryState call creates a fresh IDatabase from the current
    /// values, while license, schema and user checks are cached statically across all instances.
    /// </summary>
    public class RepositoryConnector
    {
        public string ProviderName
        {
            get
            {
                return mProviderName;
            }
            set
            {
                mProviderName = value;
            }
        }

        public string ConnectionString
        {
            get
            {
                return mConnectionString;
            }
            set
            {
                mConnectionString = value;
            }
        }

        /// <summary>
        /// Passed only to the Design-mode repository constructor; Runtime-mode repositories ignore
        /// it.
        /// </summary>
        public bool DatabaseOnlyOptionA
        {
            get
            {
                return mDatabaseOnlyOptionA;
            }
            set
            {
                mDatabaseOnlyOptionA = value;
            }
        }

        /// <summary>
        /// Defaults to true (see the field initializer) and, like option A, reaches only the
        /// Design-mode repository.
        /// </summary>
        public bool DatabaseOnlyOptionB
        {
            get
            {
                return mDatabaseOnlyOptionB;
            }
            set
            {
                mDatabaseOnlyOptionB = value;
            }
        }

        public string LicenseKey
        {
            get
            {
                return mLicenseKey;
            }
            set
            {
                mLicenseKey = value;
            }
        }

        /// <summary>
        /// May stay null: CreateRepository then uses a new default SqlBridgeConfiguration.
        /// </summary>
        public SqlBridgeConfiguration BridgeConfiguration
        {
            get
            {
                return mBridgeConfiguration;
            }
            set
            {
                mBridgeConfiguration = value;
            }
        }

        /// <summary>
        /// Must be non-empty before CreateRepository; it becomes the repository's UpdateContext
        /// user and the key for multi-user license tracking.
        /// </summary>
        public string UserName
        {
            get
            {
                return mUserName;
            }
            set
            {
                mUserName = value;
            }
        }

        public RepositoryConnector()
        {
        }

        private string mProviderName = "";
        private string mConnectionString = "";
        private bool mDatabaseOnlyOptionB = true;
        private string mLicenseKey = "";
        private string mUserName = "";
        private bool mSkipSchemaVersionCheck = false;
        private bool mDatabaseOnlyOptionA = false;
        private SqlBridgeConfiguration mBridgeConfiguration;
        /// <summary>
        /// Parsed license info keyed by the hash code of the license key string, so each distinct
        /// key is read once per process until ClearCaches.
        /// </summary>
        private static ConcurrentDictionary<int, ILicenseInfo> mLicenseInfoCache = new ConcurrentDictionary<int, ILicenseInfo>();
        /// <summary>
        /// Database Ids whose schema version already matched; only successful checks are added.
        /// </summary>
        private static ConcurrentDictionary<string, bool> mCheckedDatabases = new ConcurrentDictionary<string, bool>();
        /// <summary>
        /// Repository Ids that passed the single-user count check; failures are not stored, so they
        /// are recounted next time.
        /// </summary>
        private static ConcurrentDictionary<string, bool> mCheckedUserCounts = new ConcurrentDictionary<string, bool>();
        /// <summary>
        /// Last UTC time each user name passed the multi-user check; entries younger than two
        /// minutes skip the database query.
        /// </summary>
        private static ConcurrentDictionary<string, DateTime> mActiveUserTimestamps = new ConcurrentDictionary<string, DateTime>();
        private EventHandler<RequestImplAssembliesEventArgs> mImplAssembliesRequested = null;
        /// <summary>
        /// Explicit add and remove over a private delegate field, so GetImplAssemblies can test the
        /// field for null and invoke it directly.
        /// </summary>
        public event EventHandler<RequestImplAssembliesEventArgs> ImplAssembliesRequested
        {
            add
            {
                mImplAssembliesRequested += value;
            }
            remove
            {
                mImplAssembliesRequested -= value;
            }
        }

        private EventHandler<RequestImplFactoriesEventArgs> mImplFactoriesRequested = null;
        public event EventHandler<RequestImplFactoriesEventArgs> ImplFactoriesRequested
        {
            add
            {
                mImplFactoriesRequested += value;
            }
            remove
            {
                mImplFactoriesRequested -= value;
            }
        }

        private EventHandler<RequestVaultProtocolEventArgs> mVaultProtocolRequested = null;
        public event EventHandler<RequestVaultProtocolEventArgs> VaultProtocolRequested
        {
            add
            {
                mVaultProtocolRequested += value;
            }
            remove
            {
                mVaultProtocolRequested -= value;
            }
        }

        /// <summary>
        /// Builds the provider's factory from ProviderName, hands it the connection string and
        /// license, and creates the database; any failure is passed to ThrowDatabaseError4002 with
        /// the provider name and message.
        /// </summary>
        public IDatabase CreateDatabase(ILicenseInfo pLicenseInfo)
        {
            string providerName = this.mProviderName.ToString();
            IDatabase db = null;

            try
            {
                var factory = DbHelper.CreateDatabaseFactory(providerName);
                factory.ConnectionString = this.mConnectionString;
                factory.LicenseInfo = pLicenseInfo;
                db = factory.CreateDatabase();
            }
            catch (Exception ex)
            {
                ExceptionHelper.ThrowDatabaseError4002(ex, providerName, ex.Message);
            }
            return db;
        }

        /// <summary>
        /// Steps run in a fixed order: user check, license, database, schema check, mode choice,
        /// repository construction, then license enforcement, which needs the built repository to
        /// query users.
        /// </summary>
        public IDatabaseRepository CreateRepository()
        {
            if (string.IsNullOrEmpty(mUserName))
            {
                ExceptionHelper.ThrowDatabaseError4040((Exception)null);
            }
            ILicenseInfo sLicenseInfo = GetLicenseInfo();
            IDatabase db = CreateDatabase(sLicenseInfo);
            // mSkipSchemaVersionCheck is only initialized to false in the code shown, so the check
            // runs unless that field is changed.
            if (this.mSkipSchemaVersionCheck == false)
            {
                CheckSchemaVersion(db);
            }

            DateTime dbtime = RuntimeTimestamp.GetTimestampRuntimeLocalCache(db);
            // The mode follows the database's cached runtime timestamp: it is Design when the
            // timestamp equals qwqhkk.sjfjjl and Runtime for any other value.
            RepositoryMode mode = dbtime == qwqhkk.sjfjjl ? RepositoryMode.Design : RepositoryMode.Runtime;
            mLog.DebugFormat("Creating repository [Mode={0}]", new object[] { mode });
            // Passes the method groups rather than their results, so assemblies and factories are
            // gathered only when ObjectImplContext first needs its registry.
            var implContext = new ObjectImplContext(GetImplAssemblies, GetImplFactories, db);
            var bridgeCfg = this.mBridgeConfiguration ?? new SqlBridgeConfiguration();
            var sqlBridge = new RaltaDor.IceNet.Database.SqlBridge.SqlBridgeManager(bridgeCfg);

            IDatabaseRepository repository = null;
            if (mode == RepositoryMode.Design)
            {
                repository = new aqdjrx(db, dbtime, implContext,
                    this.DatabaseOnlyOptionA,
                    this.DatabaseOnlyOptionB,
                    sqlBridge,
                    GetVaultProtocol,
                    sLicenseInfo);
            }
            else if (mode == RepositoryMode.Runtime)
            {
                // Runtime repositories also take the model from ModelCache for this database;
                // Design ones do not.
                var rtv = ModelCache.Get(db);
                repository = new aqdjre(db, dbtime, implContext, rtv,
                    sqlBridge,
                    GetVaultProtocol,
                    sLicenseInfo);
            }
            else
            {
                ExceptionHelper.ThrowRuntimeError1001((Exception)null, "Invalid RepositoryMode value.");
            }

            repository.UpdateContext.UserName = this.mUserName;
            // A null license applies no user check and returns the unwrapped repository.
            if (sLicenseInfo != null)
            {
                if (sLicenseInfo.LicenseType == LicenseType.MultiUser)
                {
                    if (string.IsNullOrEmpty(this.mUserName))
                    {
                        // With an empty user name a multi-user license cannot be tracked, so the
                        // repository is wrapped with ServerFailure and a user count of -1.
                        repository = new CUnlicensedDatabaseRepositoryImpl(repository, CUnlicensedDatabaseRepositoryImpl.Reason.ServerFailure, -1);
                    }
                    else if (!CheckMultiUserLicense(repository))
                    {
                        // Reports one more than the licensed count; for example, with 10 licensed
                        // users the wrapper receives 11.
                        repository = new CUnlicensedDatabaseRepositoryImpl(repository, CUnlicensedDatabaseRepositoryImpl.Reason.NoLicense, sLicenseInfo.LicensedUsersCount + 1);
                    }
                }
                else if (sLicenseInfo.LicenseType == LicenseType.SingleUser || sLicenseInfo.LicenseType == LicenseType.SingleUserWithTimeSpreadUsersCount)
                {
                    int count;
                    if (CheckSingleUserLicense(repository, out count) == false)
                    {
                        // count is the figure computed by CheckSingleUserLicense (users minus
                        // one), which exceeded the licensed count.
                        repository = new CUnlicensedDatabaseRepositoryImpl(repository, CUnlicensedDatabaseRepositoryImpl.Reason.LicensesExceeded, count);
                    }
                }
            }

            return repository;
        }

        /// <summary>
        /// Raises ImplAssembliesRequested once, with every subscriber writing into the same event
        /// args, and drops repeated assemblies while keeping first-seen order; with no subscriber
        /// the array is empty.
        /// </summary>
        private Assembly[] GetImplAssemblies()
        {
            List<Assembly> implAssemblies = new List<Assembly>();
            if (this.mImplAssembliesRequested != null)
            {
                RequestImplAssembliesEventArgs eventArgs = new RequestImplAssembliesEventArgs();
                this.mImplAssembliesRequested(this, eventArgs);
                if (eventArgs.Assemblies != null)
                {
                    foreach (Assembly impl in eventArgs.Assemblies)
                    {
                        if (!implAssemblies.Contains(impl))
                        {
                            implAssemblies.Add(impl);
                        }
                    }
                }
            }
            return implAssemblies.ToArray();
        }

        /// <summary>
        /// CAnnotationImplFactory is always first; factories from ImplFactoriesRequested follow in
        /// order, without duplicates.
        /// </summary>
        private IObjectImplFactory[] GetImplFactories()
        {
            List<IObjectImplFactory> implFactories = new List<IObjectImplFactory>();
            implFactories.Add(new CAnnotationImplFactory());
            if (this.mImplFactoriesRequested != null)
            {
                RequestImplFactoriesEventArgs eventArgs = new RequestImplFactoriesEventArgs();
                this.mImplFactoriesRequested(this, eventArgs);

                if (eventArgs.Factories != null)
                {
                    foreach (IObjectImplFactory factory in eventArgs.Factories)
                    {
                        if (!implFactories.Contains(factory))
                        {
                            implFactories.Add(factory);
                        }
                    }
                }
            }
            return implFactories.ToArray();
        }

        /// <summary>
        /// Called by the repository with itself and a key phrase category; a missing subscriber
        /// goes to ThrowDatabaseError4505.
        /// </summary>
        private IVaultProtocol GetVaultProtocol(IDatabaseRepository dRepository, string sKeyPhraseCategory)
        {
            if (this.mVaultProtocolRequested == null)
            {
                ExceptionHelper.ThrowDatabaseError4505((Exception)null);
            }
            RequestVaultProtocolEventArgs eventArgs = new RequestVaultProtocolEventArgs(dRepository, sKeyPhraseCategory);
            this.mVaultProtocolRequested(this, eventArgs);
            // Returns whatever the handlers left in VaultProtocol, which is null if none of them
            // set it.
            return eventArgs.VaultProtocol;
        }

        /// <summary>
        /// On a cache miss, qwqhmn reads the key and its result, null included, is stored under the
        /// key's hash code.
        /// </summary>
        private ILicenseInfo GetLicenseInfo()
        {
            ILicenseInfo licenseInfo = null;
            int hashCode = this.mLicenseKey.GetHashCode();
            if (!mLicenseInfoCache.TryGetValue(hashCode, out licenseInfo))
            {
                var reader = new qwqhmn();
                licenseInfo = reader.rdhldg(this.mLicenseKey);
                mLicenseInfoCache[hashCode] = licenseInfo;
            }
            return licenseInfo;
        }

        /// <summary>
        /// GetOrAdd runs the check only for an unseen database Id; an exception leaves nothing
        /// stored, so the next call checks again, and as with any GetOrAdd the lambda may run more
        /// than once under concurrency.
        /// </summary>
        private void CheckSchemaVersion(IDatabase dRepository)
        {
            mCheckedDatabases.GetOrAdd(dRepository.Id, (_) =>
            {
                var sFoundDatabaseSchemaVersion = "";
                try
                {
                    dRepository.GetDatabaseSchemaVersion(out sFoundDatabaseSchemaVersion);
                }
                catch (DatabaseImplException exception)
                {
                    CCheckImpl.LogAndThrow(exception);
                }
                catch (Exception ex)
                {
                    throw ExceptionHelper.CreateRuntimeError1000(ex);
                }
                // The version must match exactly as a string; any difference goes to
                // ThrowDatabaseError4020 with the found and expected versions.
                if (dRepository.CompatibleSchemaVersion != sFoundDatabaseSchemaVersion)
                {
                    ExceptionHelper.ThrowDatabaseError4020((Exception)null, sFoundDatabaseSchemaVersion, dRepository.CompatibleSchemaVersion);
                }
                return true;
            });
        }

        /// <summary>
        /// Counts user parties against LicensedUsersCount and reports the count through
        /// iNumSimultaneousUsers; the out value stays 0 on a cache hit.
        /// </summary>
        private bool CheckSingleUserLicense(IDatabaseRepository dRepository, out int iNumSimultaneousUsers)
        {
            iNumSimultaneousUsers = 0;
            if (mCheckedUserCounts.ContainsKey(dRepository.Id))
            {
                return true;
            }
            PartyRecord[] parties;
            dRepository.Database.PartyGetList(PartyRole.User, "", out parties);
            // Time-spread licenses count only users that are active or were last active less than
            // one day before database time; other license types count every user party.
            if (dRepository.LicenseInfo.LicenseType == LicenseType.SingleUserWithTimeSpreadUsersCount)
            {
                DateTime dbTime = dRepository.DatabaseTime;
                foreach (PartyRecord iterParty in parties)
                {
                    if (!iterParty.IsInactive || ((iterParty.LastActiveOn + TimeSpan.FromDays(1.0)) > dbTime))
                    {
                        iNumSimultaneousUsers++;
                    }
                }
            }
            else
            {
                iNumSimultaneousUsers = parties.Length;
            }
            // One is taken off the count before comparing: 6 user parties give 5, which passes a
            // licence for 5 users, while 7 give 6 and fail.
            iNumSimultaneousUsers--;

            bool success = iNumSimultaneousUsers <= dRepository.LicenseInfo.LicensedUsersCount;
            if (success)
            {
                mCheckedUserCounts[dRepository.Id] = true;
            }
            return success;

        }

        /// <summary>
        /// Returns false only when a user not yet active would push the active count over the
        /// licensed count; in every other case it records the user as active and returns true.
        /// </summary>
        private bool CheckMultiUserLicense(IDatabaseRepository dRepository)
        {
            if (string.IsNullOrEmpty(this.mUserName))
            {
                ExceptionHelper.ThrowLicenseError1111((Exception)null);
            }

            DateTime timestampCache;
            // A success for this user name in the last two minutes returns true without touching
            // the database.
            if (mActiveUserTimestamps.TryGetValue(this.mUserName, out timestampCache))
            {
                TimeSpan validforSpan = DateTime.UtcNow - timestampCache;
                if (validforSpan.TotalMinutes < 2.0)
                {
                    return true;
                }
            }

            var query = new ConcurrentUsersStatusQuerySpecification();
            var queryParams = new ConcurrentUsersStatusQuerySpecification.ConcurrentUsersStatusParameters();
            queryParams.UserName = this.mUserName;
            // The query looks back one hour to decide whether this user is active and how many
            // others are.
            queryParams.Lookback = TimeSpan.FromHours(1);
            ConcurrentUsersStatusQuerySpecification.ConcurrentUsersStatusResult queryResult =
                (ConcurrentUsersStatusQuerySpecification.ConcurrentUsersStatusResult)dRepository.ExecuteQuery(query, queryParams);
            int licenseUserCount = dRepository.LicenseInfo.LicensedUsersCount;
            if (!queryResult.IsUserActive)
            {
                // For example, with 5 licensed users and 5 already active, a new user gives 6 > 5
                // and is refused; a user who is already active is never refused.
                if ((queryResult.ActiveUserCount + 1) > licenseUserCount)
                {
                    return false;
                }
            }

            // The status row is written for newly active users, or when the user was last seen
            // more than five minutes ago, which limits writes for frequent connects.
            if (!queryResult.IsUserActive || ((queryResult.UserLastSeen + TimeSpan.FromMinutes(5)) < DateTime.UtcNow))
            {
                var sQuerySpec = new UpdateConcurrentUserStatusQuerySpecification();
                var sQueryParams = new UpdateConcurrentUserStatusQuerySpecification.Parameters();
                // The name must resolve to an IUser; any other party goes to
                // ThrowLicenseError1112.
                IParty party = dRepository.GetPartyByName(this.mUserName);
                if (!(party is IUser))
                {
                    ExceptionHelper.ThrowLicenseError1112((Exception)null, this.mUserName);
                }
                sQueryParams.UserId = party.Id;
                // The status update runs in its own transaction: it commits on success, or rolls
                // back and rethrows the original exception.
                using (dRepository.BeginTransaction())
                {
                    try
                    {
                        dRepository.ExecuteQuery(sQuerySpec, sQueryParams);
                        dRepository.TransactionContext.Commit();
                    }
                    catch (Exception ex)
                    {
                        ExceptionHelper.IgnoreException(ex);
                        dRepository.TransactionContext.Rollback();
                        throw;
                    }
                }
            }
            // Set only after the query and any update succeed, opening the two-minute shortcut
            // above.
            mActiveUserTimestamps[this.mUserName] = DateTime.UtcNow;
            return true;
        }

        /// <summary>
        /// Empties every static cache used here and in ObjectImplContext, ModelCache and
        /// RuntimeTimestamp, so the next repository rereads licenses, rechecks schemas and users,
        /// and rebuilds registries.
        /// </summary>
        public static void ClearCaches()
        {
            mLicenseInfoCache.Clear();
            mCheckedDatabases.Clear();
            mCheckedUserCounts.Clear();
            mActiveUserTimestamps.Clear();
            ObjectImplContext.ClearCache();
            ModelCache.Clear();
            RuntimeTimestamp.ResetTimestampRuntimeCache();
        }

        /// <summary>
        /// Writes the mode through MetaDb inside a transaction on a newly created database.
        /// </summary>
        public void SetRepositoryMode(RepositoryMode mode)
        {
            ILicenseInfo linfo = GetLicenseInfo();
            var db = CreateDatabase(linfo);
            DbHelper.RunAsTransaction(db, new Transactional(() =>
            {
                MetaDb.SetRuntimeMode(db, mode);
            }));
        }

        /// <summary>
        /// Reads the mode and the four timestamps from MetaDb on a newly created database.
        /// </summary>
        public void GetRepositoryState(out RepositoryMode mode, out DateTime databaseTimestamp, out DateTime runtimeTimestamp, out DateTime modelTimestamp, out DateTime configTimestamp)
        {
            ILicenseInfo licenseInfo = GetLicenseInfo();
            MetaDb.GetTimestamps(CreateDatabase(licenseInfo), out mode, out databaseTimestamp, out runtimeTimestamp, out modelTimestamp, out configTimestamp);
        }

        /// <summary>
        /// Static logger, used by CreateRepository to report the chosen mode.
        /// </summary>
        private static readonly RaltaDor.IceNet.Core.Runtime.ILogger mLog = qwqhmi.semqkr("ic.sk");
    }

    /// <summary>
    /// Defers building the implementation registry until a lookup needs it, then forwards every
    /// IObjectImplRegistry call to that registry.
    /// </summary>
    public class ObjectImplContext : aqdjtw, IObjectImplRegistry
    {
        /// <summary>
        /// Pairs a registry with the model timestamp it was built for, so staleness can be judged
        /// later.
        /// </summary>
        internal class CachedAssembler
        {
            internal DateTime CreationTimestamp { get; private set; }

            internal IObjectImplRegistry Assembler { get; private set; }

            internal CachedAssembler(DateTime pCreationTimestamp, IObjectImplRegistry pAssembler)
            {
                CreationTimestamp = pCreationTimestamp;
                Assembler = pAssembler;
            }
        }

        /// <summary>
        /// Registries shared across all contexts, keyed by database Id.
        /// </summary>
        private static ConcurrentDictionary<string, CachedAssembler> mAssemblerCache = new ConcurrentDictionary<string, CachedAssembler>();

        private RequestImplAssemblies mRequestAssemblies;
        private RequestImplFactories mRequestFactories;
        private IDatabase mDatabase;
        /// <summary>
        /// This instance's registry, filled by EnsureAssembler and cleared by cettgm.
        /// </summary>
        private IObjectImplRegistry mAssembler;

        public ObjectImplContext(RequestImplAssemblies dRequestAssemblies, RequestImplFactories dRequestFactories, IDatabase pDatabase) : base()
        {
            mRequestAssemblies = dRequestAssemblies;
            mRequestFactories = dRequestFactories;
            mDatabase = pDatabase;
        }

        /// <summary>
        /// Resets the model timestamp cache, drops the shared registry for this database and this
        /// instance's reference, so the next lookup rebuilds it against a fresh timestamp.
        /// </summary>
        public void cettgm(IDatabase pDatabase)
        {
            ModelTimestamp.ResetModelTimestampCache(pDatabase);

            CachedAssembler trash;
            mAssemblerCache.TryRemove(pDatabase.Id, out trash);

            mAssembler = null;
        }

        public IObjectImplFactory GetObjectImplFactory(IObject pObject, Type pRequestedInterface)
        {
            return GetObjectImplFactory(pObject.ObjType, pRequestedInterface);
        }

        public IObjectImplFactory GetObjectImplFactory(IObjType pObjType, Type pRequestedInterface)
        {
            EnsureAssembler();
            return mAssembler.GetObjectImplFactory(pObjType, pRequestedInterface);
        }

        public List<qwqhkr<IObjectImplFactory, string>> GetObjectImplFactories(IObjType pObjType, Type pRequestedInterface)
        {
            EnsureAssembler();
            return mAssembler.GetObjectImplFactories(pObjType, pRequestedInterface);
        }

        public IDictionary<string, IDictionary<string, string>> GetImplTypeMappings()
        {
            EnsureAssembler();
            return mAssembler.GetImplTypeMappings();
        }

        public IDictionary<string, IDictionary<string, IList<string>>> GetImplTypeListMappings()
        {
            EnsureAssembler();
            return mAssembler.GetImplTypeListMappings();
        }

        /// <summary>
        /// Runs once per instance until cettgm clears mAssembler; it reuses the shared registry
        /// unless that was built before the current model timestamp.
        /// </summary>
        private void EnsureAssembler()
        {
            if (mAssembler == null)
            {
                DateTime modelTimestamp = ModelTimestamp.GetTimestampModelLocalCache(mDatabase);
                CachedAssembler cachedAssembler;

                // A cached registry stamped earlier than the model timestamp is stale and is
                // discarded; an equal or later stamp is kept.
                if (mAssemblerCache.TryGetValue(mDatabase.Id, out cachedAssembler) && (cachedAssembler.CreationTimestamp < modelTimestamp))
                {
                    cachedAssembler = null;
                }

                if (cachedAssembler == null)
                {
                    // Only here are the connector's callbacks invoked, so the assembly and factory
                    // events fire only when a registry is actually built.
                    var assembler = new CModelStructureImpl(mRequestAssemblies.Invoke(), mRequestFactories.Invoke(), this.mDatabase, modelTimestamp);
                    cachedAssembler = new CachedAssembler(modelTimestamp, assembler);
                    mAssemblerCache[mDatabase.Id] = cachedAssembler;
                }
                mAssembler = cachedAssembler.Assembler;
            }
        }

        /// <summary>
        /// Called by RepositoryConnector.ClearCaches; instances that already hold a registry keep
        /// using it.
        /// </summary>
        internal static void ClearCache()
        {
            ModelTimestamp.ModelTimestampCacheClear();
            mAssemblerCache.Clear();
        }
    }
}
