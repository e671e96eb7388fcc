/*
 * Wraps an existing database repository for use when licensing has failed. Identity, license,
 * schema-version, session, transaction and user/party lookup calls still reach the real
 * repository, while every other repository operation throws a license exception. The three fields
 * are set only by the internal constructor: the owner to forward to, a Reason value and a user
 * limit. Every blocked member throws the result of CreateLicenseException, which chooses one of
 * three ExceptionHelper factories from the Reason; for two of them it also reads the owner's
 * licensed-user count at that moment. Nothing changes after construction, so whether a member
 * forwards or throws is fixed per member, not per call.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using System;
using System.Collections.Generic;
using System.Data;

namespace RaltaDor.IceNet.CoreImpl
{
    /// <summary>
    /// This class is supposed to be used as a public API wrapper for unlicensed database repositories.
    /// It passes all calls to initialization level functions through to the underlying repository. 
    /// All normal operations simply throw license exceptions.
    /// </summary>
    public class CUnlicensedDatabaseRepositoryImpl : IDatabaseRepository, IRepository
    {
        /// <summary>
        /// The repository that every forwarded member delegates to. It is typed as
        /// IDatabaseRepository but is also cast to IRepository for Id, LicenseInfo and two of the
        /// error paths. The object passed in must therefore implement both interfaces, or those
        /// members fail with InvalidCastException.
        /// </summary>
        private IDatabaseRepository mpOwner;
        /// <summary>
        /// Selects which license error CreateLicenseException builds. It is assigned once, so every
        /// blocked call on one instance reports the same kind of failure.
        /// </summary>
        private Reason mReason;
        /// <summary>
        /// The user limit reported next to the owner's licensed-user count in the NoLicense and
        /// LicensesExceeded errors. It is not compared with anything here; it is only handed to the
        /// exception factory.
        /// </summary>
        private int mMaxUsers;
        
        /// <summary>
        /// Internal, so only code in this assembly can create the wrapper. The arguments are stored
        /// without checks: a null owner is not rejected here and first shows up as a
        /// NullReferenceException when a forwarded member or a count-reading error path touches it.
        /// </summary>
        internal CUnlicensedDatabaseRepositoryImpl(
            IDatabaseRepository pOwner,
            Reason              reason,
            int                 maxUsers)
        {
            mpOwner = pOwner;
            mReason = reason;
            mMaxUsers = maxUsers;
        }
        
        /// <summary>
        /// Builds the exception for the stored reason but does not throw it; each blocked member
        /// throws it, so the stack trace starts at that member. A new instance is made on every
        /// call. Example: a wrapper built with LicensesExceeded and maxUsers 5, over an owner whose
        /// LicenseInfo.LicensedUsersCount is 3, passes (null, 3, 5) to CreateLicenseError1120.
        /// </summary>
        private LicenseException CreateLicenseException()
        {
            LicenseException pException = null;
            
            // ServerFailure needs no counts, so this path never consults the owner. It is the only
            // reason whose error is built without reading LicenseInfo.
            if (mReason == Reason.ServerFailure)
            {
                pException = ExceptionHelper.CreateLicenseError1111(null);
            }
            else if (mReason == Reason.NoLicense)
            {
                // The licensed-user count is read from the owner each time, not cached. It
                // reflects whatever the owner's LicenseInfo reports when the blocked member runs,
                // while mMaxUsers is the value captured at construction.
                pException = ExceptionHelper.CreateLicenseError1121(null,
                    ((IRepository) mpOwner).LicenseInfo.LicensedUsersCount, mMaxUsers);
            }
            else if (mReason == Reason.LicensesExceeded)
            {
                pException = ExceptionHelper.CreateLicenseError1120(null,
                    ((IRepository) mpOwner).LicenseInfo.LicensedUsersCount, mMaxUsers);
            }
            else
            {
                // Reached only for a Reason outside the three named values, which can happen only
                // through an explicit cast from an int. Here ExceptionHelper.ThrowRuntimeError1001
                // receives a message naming this method instead of a license exception being
                // built, and pException is still null at that point.
                ExceptionHelper.ThrowRuntimeError1001(null, "CUnlicensedDatabaseRepositoryImpl.CreateLicenseException() error: " +
                    "invalid reason.");
            }
            
            return pException;
        }
        
        /// <summary>
        /// Forwarded, so the underlying database handle stays reachable through the wrapper even
        /// though data access through the wrapper itself is blocked.
        /// </summary>
        public IDatabase Database
        {
            get { return mpOwner.Database; }
        }
        
        /// <summary>
        /// Reached through an explicit cast, because mpOwner is typed as IDatabaseRepository and Id
        /// lives on IRepository.
        /// </summary>
        public string Id
        {
            get { return ((IRepository) mpOwner).Id; }
        }
        
        /// <summary>
        /// Forwarded rather than blocked, so license data can be read through the wrapper. This is
        /// the same LicenseInfo from which the NoLicense and LicensesExceeded errors take their
        /// licensed-user count.
        /// </summary>
        public ILicenseInfo LicenseInfo
        {
            get { return ((IRepository) mpOwner).LicenseInfo; }
        }
        
        /// <summary>
        /// Both schema version strings come from the owner, so code that compares the compatible
        /// and current versions works the same whether or not the repository is licensed.
        /// </summary>
        public string CompatibleDatabaseSchemaVersion
        {
            get { return mpOwner.CompatibleDatabaseSchemaVersion; }
        }
        
        public string CurrentDatabaseSchemaVersion
        {
            get { return mpOwner.CurrentDatabaseSchemaVersion; }
        }
        
        /// <summary>
        /// The timestamp is passed straight through; the owner alone decides which sessions count
        /// as concurrent at that time.
        /// </summary>
        public SessionEntry[] GetConcurrentSessions(DateTime timestamp)
        {
            return mpOwner.GetConcurrentSessions(timestamp);
        }

        /// <summary>
        /// Only four CheckAuthorization overloads forward to the owner: folder, object, profile
        /// name, and item type with id. The IParty, IPackage and IPolicy overloads further down
        /// throw instead, and every HasAuthorization and GetAuthorizationLevel overload throws. A
        /// caller can therefore check a folder's permission here but cannot query its level or
        /// change it.
        /// </summary>
        public void CheckAuthorization(
            IFolder             pFolder, 
            string              userName, 
            int                 authLevelRequired)
        {
            mpOwner.CheckAuthorization(pFolder, userName, authLevelRequired);
        }

        public void CheckAuthorization(
            IObject             pObject, 
            string              userName, 
            int                 authLevelRequired)
        {
            mpOwner.CheckAuthorization(pObject, userName, authLevelRequired);
        }

        public void CheckAuthorization(
            string              profileName, 
            string              userName, 
            int                 authLevelRequired)
        {
            mpOwner.CheckAuthorization(profileName, userName, authLevelRequired);
        }

        /// <summary>
        /// Takes a user id, unlike the three overloads above, which take a user name; the value is
        /// handed on exactly as given.
        /// </summary>
        public void CheckAuthorization(
            AuthorizedItemType  itemType, 
            string              itemId, 
            string              userId, 
            int                 authLevelRequired)
        {
            mpOwner.CheckAuthorization(itemType, itemId, userId, authLevelRequired);
        }

        /// <summary>
        /// Read from the owner on every access; no license check sits in front of it.
        /// </summary>
        public DateTime DatabaseTime
        {
            get { return mpOwner.DatabaseTime; }
        }

        /// <summary>
        /// Transactions can still be started through the owner, but this wrapper's
        /// TransactionContext property throws. Code that begins a transaction here and later reads
        /// the current context through the wrapper gets the license exception at that read, not at
        /// the begin.
        /// </summary>
        public ITransactionContext BeginTransaction()
        {
            return mpOwner.BeginTransaction();
        }

        /// <summary>
        /// Passes the System.Data isolation level through unchanged; the parameterless overload
        /// above leaves the choice to the owner.
        /// </summary>
        public ITransactionContext BeginTransaction(IsolationLevel isolationLevel)
        {
            return mpOwner.BeginTransaction(isolationLevel);
        }

        /// <summary>
        /// The delegate is run by the owner. If its body calls a blocked member of this wrapper,
        /// the license exception is raised inside the transaction; calls it makes on other objects
        /// are not affected by the wrapper.
        /// </summary>
        public void ExecuteTransaction(
            Transactional       dTransactional)
        {
            mpOwner.ExecuteTransaction(dTransactional);
        }

        public void ExecuteTransaction(
            IsolationLevel       isolationLevel, 
            Transactional        dTransactional)
        {
            // Same as the overload above, with the isolation level passed on unchanged.
            mpOwner.ExecuteTransaction(isolationLevel, dTransactional);
        }

        /// <summary>
        /// The user-management lookups from here through TryGetUserByName all forward, so parties,
        /// users, teams, groups and roles stay readable. Creating users, groups or roles further
        /// down throws.
        /// </summary>
        public IParty GetPartyByName(
            string               name)
        {
            return mpOwner.GetPartyByName(name);
        }
        
        /// <summary>
        /// Try variants forward too, so the owner alone decides when to return false and what ends
        /// up in the out parameter.
        /// </summary>
        public bool TryGetPartyByName(string name, out IParty pParty)
        {
            return mpOwner.TryGetPartyByName(name, out pParty);
        }

        public bool TryGetUserById(
            string            id, 
            out IUser         pUser)
        {
            return mpOwner.TryGetUserById(id, out pUser);
        }
        
        public IUser GetUserById(
            string              id)
        {
            return mpOwner.GetUserById(id);
        }

        /// <summary>
        /// The array reference returned by the owner is returned as is, with no filtering or
        /// wrapping of its elements.
        /// </summary>
        public IUser[] GetUsers()
        {
            return mpOwner.GetUsers();
        }

        public IParty GetPartyById(
            string              id)
        {
            return mpOwner.GetPartyById(id);
        }
        
        public bool TryGetPartyById(
            string               id, 
            out IParty           pParty)
        {
            return mpOwner.TryGetPartyById(id, out pParty);
        }

        public IParty[] GetParties()
        {
            return mpOwner.GetParties();
        }

        public ITeam[] GetTeams()
        {
            return mpOwner.GetTeams();
        }

        public IGroup[] GetGroups()
        {
            return mpOwner.GetGroups();
        }

        public IRole[] GetRoles()
        {
            return mpOwner.GetRoles();
        }

        /// <summary>
        /// Id lookups for teams, groups and roles each forward to the matching owner method; what
        /// happens for an unknown id is decided entirely by the owner.
        /// </summary>
        public ITeam GetTeamById(
            string id)
        {
            return mpOwner.GetTeamById(id);
        }

        public IGroup GetGroupById(
            string id)
        {
            return mpOwner.GetGroupById(id);
        }

        public IRole GetRoleById(
            string id)
        {
            return mpOwner.GetRoleById(id);
        }

        public bool TryGetTeamById(
            string               id, 
            out ITeam            pTeam)
        {
            return mpOwner.TryGetTeamById(id, out pTeam);
        }

        public bool TryGetGroupById(
            string               id, 
            out IGroup           pGroup)
        {
            return mpOwner.TryGetGroupById(id, out pGroup);
        }

        public bool TryGetRoleById(
            string               id, 
            out IRole            pRole)
        {
            return mpOwner.TryGetRoleById(id, out pRole);
        }

        /// <summary>
        /// Name lookups exist for teams, groups, roles and users, each with a throwing and a Try
        /// form, and every one of them is delegated unchanged.
        /// </summary>
        public ITeam GetTeamByName(
            string name)
        {
            return mpOwner.GetTeamByName(name);
        }

        public IGroup GetGroupByName(
            string name)
        {
            return mpOwner.GetGroupByName(name);
        }

        public IRole GetRoleByName(
            string name)
        {
            return mpOwner.GetRoleByName(name);
        }

        public IUser GetUserByName(
            string name)
        {
            return mpOwner.GetUserByName(name);
        }

        public bool TryGetTeamByName(
            string               name, 
            out ITeam            pTeam)
        {
            return mpOwner.TryGetTeamByName(name, out pTeam);
        }

        public bool TryGetGroupByName(
            string               name, 
            out IGroup           pGroup)
        {
            return mpOwner.TryGetGroupByName(name, out pGroup);
        }

        public bool TryGetRoleByName(
            string               name, 
            out IRole            pRole)
        {
            return mpOwner.TryGetRoleByName(name, out pRole);
        }
        
        public bool TryGetUserByName(
            string               name, 
            out IUser            pUser)
        {
            return mpOwner.TryGetUserByName(name, out pUser);
        }

        /// <summary>
        /// Every member from here to the end of the class throws the result of
        /// CreateLicenseException, except SchemaInfo. No argument is read, so a null or invalid
        /// argument produces the license error, not an argument error.
        /// </summary>
        public void ResetBuffer()
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Property getters throw as well, so even reading the current transaction context counts
        /// as a blocked operation.
        /// </summary>
        public ITransactionContext TransactionContext
        {
            get { throw CreateLicenseException(); }
        }

        /// <summary>
        /// Reading the update context is blocked just like the transaction context above.
        /// </summary>
        public IUpdateContext UpdateContext
        {
            get { throw CreateLicenseException(); }
        }
        
        /// <summary>
        /// Both accessors throw, so the timeout can be neither read nor changed through the
        /// wrapper.
        /// </summary>
        public int CommandTimeout
        {
            get
            {
                throw CreateLicenseException();
            }
            set
            {
                throw CreateLicenseException();
            }
        }
        
        /// <summary>
        /// Every GetAuthorizationLevel overload throws, even for the folders, objects, profiles and
        /// item types whose CheckAuthorization overloads forward to the owner.
        /// </summary>
        public int GetAuthorizationLevel(
            IFolder             pFolder, 
            string              userId)
        {
            throw CreateLicenseException();
        }

        public int GetAuthorizationLevel(
            IObject             pObject, 
            string              userId)
        {
            throw CreateLicenseException();
        }

        public int GetAuthorizationLevel(
            AuthorizedItemType  itemType, 
            string              itemId, 
            string              userId)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Both GetStorageType overloads throw, whichever kind of type is passed.
        /// </summary>
        public ObjectStorageType GetStorageType(IObjType pObjType)
        {
            throw CreateLicenseException();
        }
        
        public RelationshipStorageType GetStorageType(IRelType pRelType)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Compiling a query throws, so the wrapper cannot produce an ICompiledQuery for the
        /// ExecuteQuery overload below; both ExecuteQuery forms throw as well.
        /// </summary>
        public ICompiledQuery CompileQuery(IQuerySpecification pQuerySpec)
        {
            throw CreateLicenseException();
        }

        public IQueryResult ExecuteQuery(ICompiledQuery pQuery, IQueryParameters pParameters)
        {
            throw CreateLicenseException();
        }

        public IQueryResult ExecuteQuery(IQuerySpecification pQuerySpec, IQueryParameters pParameters)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Forwarded even though it sits among blocked members. The type lookups below, such as
        /// GetObjTypes and GetRelTypes, still throw.
        /// </summary>
        public SchemaInfo SchemaInfo
        {
            get { return mpOwner.SchemaInfo; }
        }

        /// <summary>
        /// CreateFolderQuery throws, so no folder query for CreateFileQuery can be obtained through
        /// this wrapper, and CreateFileQuery itself throws too.
        /// </summary>
        public IFolderQuery CreateFolderQuery()
        {
            throw CreateLicenseException();
        }

        public IFileQuery CreateFileQuery(IFolderQuery pFolderQuery)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Package creation throws before any argument is looked at, so no name or version rule is
        /// applied here.
        /// </summary>
        public IPackage CreatePackage(
            string              name,
            string              displayName,
            string              description,
            string              version)
        {
            throw CreateLicenseException();
        }
        
        public IPackage GetPackageById(string id)
        {
            throw CreateLicenseException();
        }
        
        /// <summary>
        /// Try methods in this class that do not forward never return false and never assign their
        /// out parameter. They throw before returning, which C# allows for out parameters. A caller
        /// that expects false for a missing item gets the license exception instead.
        /// </summary>
        public bool TryGetPackageById(string id, out IPackage pPackage)
        {
            throw CreateLicenseException();
        }
        
        public IPackage GetPackageByName(string name)
        {
            throw CreateLicenseException();
        }
        
        public bool TryGetPackageByName(string name, out IPackage pPackage)
        {
            throw CreateLicenseException();
        }

        public IPackage[] GetPackages()
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Attribute type creation ignores every argument, including the unit, range string and
        /// package, and throws.
        /// </summary>
        public IAttrType CreateAttrType(string name, string displayName, string description, AttrValueType valueType, string unitOfMeasurement, string rangeSpec, IPackage pPackage)
        {
            throw CreateLicenseException();
        }

        public IAttrType GetAttrTypeById(string id)
        {
            throw CreateLicenseException();
        }

        public bool TryGetAttrTypeById(string id, out IAttrType pAttrType)
        {
            throw CreateLicenseException();
        }

        public IAttrType GetAttrTypeByName(string name)
        {
            throw CreateLicenseException();
        }

        public bool TryGetAttrTypeByName(string name, out IAttrType pAttrType)
        {
            throw CreateLicenseException();
        }

        public IAttrType[] GetAttrTypes()
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Object type creation and all object type lookups throw.
        /// </summary>
        public IObjType CreateObjType(string name, string displayName, string description, bool isAbstract, IPackage pPackage)
        {
            throw CreateLicenseException();
        }
        
        /// <summary>
        /// The property form and GetRootObjType below both throw, so neither gives access to the
        /// root type.
        /// </summary>
        public IObjType RootObjType
        {
            get { throw CreateLicenseException(); }
        }
        
        public IObjType GetRootObjType()
        {
            throw CreateLicenseException();
        }
        
        public IObjType[] GetObjTypes()
        {
            throw CreateLicenseException();
        }
        
        public IObjType GetObjTypeById(string id)
        {
            throw CreateLicenseException();
        }
        
        public bool TryGetObjTypeById(string id, out IObjType pObjType)
        {
            throw CreateLicenseException();
        }
        
        public IObjType GetObjTypeByName(string name)
        {
            throw CreateLicenseException();
        }
        
        public bool TryGetObjTypeByName(string name, out IObjType pObjType)
        {
            throw CreateLicenseException();
        }
        
        /// <summary>
        /// Relationship type creation ignores the cardinalities, ordering flags and both direction
        /// descriptions and throws, as do all the relationship type lookups after it.
        /// </summary>
        public IRelType CreateRelType(string name, string displayName, string description, 
            string descriptionFrom, string descriptionTo, Cardinality cardinalityFrom, 
            Cardinality cardinalityTo, bool isOrderedFrom, bool isOrderedTo, IPackage pPackage)
        {
            throw CreateLicenseException();
        }
        
        public IRelType GetRelTypeById(string id)
        {
            throw CreateLicenseException();
        }
        
        public bool TryGetRelTypeById(string id, out IRelType pRelType)
        {
            throw CreateLicenseException();
        }
        
        public IRelType GetRelTypeByName(string name)
        {
            throw CreateLicenseException();
        }
        
        public bool TryGetRelTypeByName(string name, out IRelType pRelType)
        {
            throw CreateLicenseException();
        }
        
        public IRelType[] GetRelTypes()
        {
            throw CreateLicenseException();
        }
        
        /// <summary>
        /// Attribute definitions of object types and of relationship types are blocked alike, in
        /// both the throwing and Try forms.
        /// </summary>
        public IAttrDef GetObjAttrDefById(string id)
        {
            throw CreateLicenseException();
        }
        
        public bool TryGetObjAttrDefById(string id, out IAttrDef pAttrDef)
        {
            throw CreateLicenseException();
        }
        
        public IRelAttrDef GetRelAttrDefById(string id)
        {
            throw CreateLicenseException();
        }
        
        public bool TryGetRelAttrDefById(string id, out IRelAttrDef pAttrDef)
        {
            throw CreateLicenseException();
        }
        
        /// <summary>
        /// Folder access throws from the root downward, both by id and by key, so no IFolder can be
        /// obtained here to pass to the forwarded CheckAuthorization overload.
        /// </summary>
        public IFolder RootFolder
        {
            get { throw CreateLicenseException(); }
        }
        
        public IFolder GetRootFolder()
        {
            throw CreateLicenseException();
        }
        
        public IFolder GetFolder(string id)
        {
            throw CreateLicenseException();
        }
        
        public bool TryGetFolder(string id, out IFolder pFolder)
        {
            throw CreateLicenseException();
        }
        
        public IFolder GetFolderByKey(string key)
        {
            throw CreateLicenseException();
        }
        
        public bool TryGetFolderByKey(string key, out IFolder pFolder)
        {
            throw CreateLicenseException();
        }
        
        /// <summary>
        /// Object lookups by id and by key throw in the plain, Try and generic forms.
        /// </summary>
        public IObject GetObject(string id)
        {
            throw CreateLicenseException();
        }
        
        public bool TryGetObject(string id, out IObject pObject)
        {
            throw CreateLicenseException();
        }
        
        /// <summary>
        /// The class, IObject constraint limits T at compile time only; at run time every T gets
        /// the license exception.
        /// </summary>
        public T Get<T>(string id) where T : class, IObject
        {
            throw CreateLicenseException();
        }
        
        public bool TryGet<T>(string id, out T pObject) where T : class, IObject
        {
            throw CreateLicenseException();
        }
        
        public IObject GetObjectByKey(string key)
        {
            throw CreateLicenseException();
        }
        
        public bool TryGetObjectByKey(string key, out IObject pObject)
        {
            throw CreateLicenseException();
        }
        
        public T GetByKey<T>(string key) where T : class, IObject
        {
            throw CreateLicenseException();
        }
        
        public bool TryGetByKey<T>(string key, out T pBusinessObject) where T : class, IObject
        {
            throw CreateLicenseException();
        }
        
        /// <summary>
        /// Relationship lookups by id throw in both forms.
        /// </summary>
        public IRelationship GetRelationship(string id)
        {
            throw CreateLicenseException();
        }
        
        public bool TryGetRelationship(string id, out IRelationship pRelationship)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Both out dictionaries are left unassigned because the body throws, so the caller never
        /// receives a report.
        /// </summary>
        public void GetImplementationReport(
            out IDictionary<string, IDictionary<string, string>> dcBOMethods, 
            out IDictionary<string, IDictionary<string, IList<string>>> dcBOEvents)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Vault location, protocol, creation and lookup all throw, whether the vault is named or
        /// given by id.
        /// </summary>
        public string GetVaultLocation(string vaultName)
        {
            throw CreateLicenseException();
        }
        
        public IVaultProtocol GetVaultProtocol(string vaultName)
        {
            throw CreateLicenseException();
        }

        public IVault CreateVault(string name, string displayName, string description, VaultType vaultType)
        {
            throw CreateLicenseException();
        }
        
        public IVault GetVaultById(string id)
        {
            throw CreateLicenseException();
        }
        
        public IVault GetVaultByName(string name)
        {
            throw CreateLicenseException();
        }
        
        public IVault[] GetVaults()
        {
            throw CreateLicenseException();
        }
        
        /// <summary>
        /// File content lookups by uuid throw, whatever the uuid string holds.
        /// </summary>
        public FileContent GetFileContentByUuid(string uuid)
        {
            throw CreateLicenseException();
        }
        
        public bool TryGetFileContentByUuid(string uuid, out FileContent sResult)
        {
            throw CreateLicenseException();
        }
        
        public FileContentUsage[] GetFileContentUsageByUuid(string uuid)
        {
            throw CreateLicenseException();
        }
        
        public bool TryGetVaultById(string id, out IVault pResult)
        {
            throw CreateLicenseException();
        }
        
        public bool TryGetVaultByName(string name, out IVault pResult)
        {
            throw CreateLicenseException();
        }
        
        /// <summary>
        /// The authorization changes (Add, Set and Remove) throw for every item kind. Permissions
        /// can still be checked through the forwarded overloads but cannot be changed.
        /// </summary>
        public void AddAuthorization(
            IFolder              pFolder, 
            string               userName, 
            int                  authLevel)
        {
            throw CreateLicenseException();
        }

        public void AddAuthorization(
            IObject              pFolder, 
            string               userName, 
            int                  authLevel)
        {
            throw CreateLicenseException();
        }

        public void AddAuthorization(
            AuthorizedItemType   itemType, 
            string               itemId, 
            string               userName, 
            int                  authLevel)
        {
            throw CreateLicenseException();
        }

        public void SetAuthorization(
            IFolder              pFolder, 
            string               userName, 
            int                  authLevel)
        {
            throw CreateLicenseException();
        }

        public void SetAuthorization(
            IObject              pFolder, 
            string               userName, 
            int                  authLevel)
        {
            throw CreateLicenseException();
        }

        public void SetAuthorization(
            AuthorizedItemType   itemType, 
            string               itemId, 
            string               userName, 
            int                  authLevel)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Listing the authorization entries of a folder, object or item throws, so the entries
        /// behind a forwarded check cannot be read here.
        /// </summary>
        public AuthorizationEntry[] GetAuthorizations(
            IFolder pFolder)
        {
            throw CreateLicenseException();
        }

        public AuthorizationEntry[] GetAuthorizations(
            IObject              pObject)
        {
            throw CreateLicenseException();
        }

        public AuthorizationEntry[] GetAuthorizations(
            AuthorizedItemType   itemType, 
            string               itemId)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Throws, while CheckAuthorization with the same profile name and user name forwards to
        /// the owner.
        /// </summary>
        public int GetAuthorizationLevel(
            string profileName, 
            string userName)

        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// All four CreateUser overloads throw, whether given a plain password or a hash and salt,
        /// with or without the inactive flag. None of the password arguments is stored or passed
        /// on.
        /// </summary>
        public IUser CreateUser(
            string               name, 
            string               description,
            string               externalId, 
            string               password, 
            bool                 isInactive)
        {
            throw CreateLicenseException();
        }

        public IUser CreateUser(
            string               name, 
            string               description,
            string               externalId, 
            string               passwordHash,
            string               passwordSalt, 
            bool                 isInactive)
        {
            throw CreateLicenseException();
        }

        public IUser CreateUser(
            string               name, 
            string               description,
            string               externalId, 
            string               password)
        {
            throw CreateLicenseException();
        }

        public IUser CreateUser(
            string               name, 
            string               description,
            string               externalId, 
            string               passwordHash,
            string               passwordSalt)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Group and role creation throw in both the two- and three-argument forms, although
        /// existing groups and roles stay readable through the forwarded lookups.
        /// </summary>
        public IGroup CreateGroup(
            string               name, 
            string               description,
            string               externalId)
        {
            throw CreateLicenseException();
        }

        public IGroup CreateGroup(
            string               name, 
            string               description,
            string               externalId, 
            bool                 isInactive)
        {
            throw CreateLicenseException();
        }
        
        public IRole CreateRole(
            string               name, 
            string               description,
            string               externalId)
        {
            throw CreateLicenseException();
        }

        public IRole CreateRole(
            string               name, 
            string               description,
            string               externalId, 
            bool                 isInactive)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Party and profile authorizations cannot be added, set or listed through the wrapper.
        /// </summary>
        public void AddAuthorization(
            IParty               pParty, 
            string               userName, 
            int                  authLevel)
        {
            throw CreateLicenseException();
        }

        public void AddAuthorization(
            string               profileName, 
            string               userName, 
            int                  authLevel)
        {
            throw CreateLicenseException();
        }

        public void SetAuthorization(
            IParty               pParty, 
            string               userName, 
            int                  authLevel)
        {
            throw CreateLicenseException();
        }

        public void SetAuthorization(
            string               profileName, 
            string               userName, 
            int                  authLevel)
        {
            throw CreateLicenseException();
        }

        public AuthorizationEntry[] GetAuthorizations(
            IParty               pParty)
        {
            throw CreateLicenseException();
        }

        public AuthorizationEntry[] GetAuthorizations(
            string               profileName)
        {
            throw CreateLicenseException();
        }

        public int GetAuthorizationLevel(
            IParty               pParty, 
            string               userName)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Unlike the folder, object, profile and item-type overloads near the top, this party
        /// check throws instead of forwarding.
        /// </summary>
        public void CheckAuthorization(
            IParty               pParty, 
            string               userName, 
            int                  authLevelRequired)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// The package check also throws; packages cannot be fetched here anyway, since every
        /// package lookup throws.
        /// </summary>
        public void CheckAuthorization(
            IPackage             pPackage, 
            string               userName, 
            int                  authLevelRequired)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Favorites cannot be added, described, deleted or listed for any user, whether for
        /// objects or folders and with or without a description.
        /// </summary>
        public void AddFavorite(
            string               userName, 
            IObject              pObject)
        {
            throw CreateLicenseException();
        }

        public void AddFavorite(
            string               userName, 
            IFolder              pFolder)
        {
            throw CreateLicenseException();
        }

        public void AddFavorite(
            string               userName, 
            IObject              pObject,
            string description)
        {
            throw CreateLicenseException();
        }

        public void AddFavorite(
            string               userName, 
            IFolder              pFolder,
            string description)
        {
            throw CreateLicenseException();
        }

        public void SetFavoriteDescription(
            string               userName, 
            IObject              pObject,
            string               description)
        {
            throw CreateLicenseException();
        }

        public void SetFavoriteDescription(
            string               userName, 
            IFolder              pFolder,
            string               description)
        {
            throw CreateLicenseException();
        }

        public void DeleteFavorite(
            string               userName, 
            IObject              pObject)
        {
            throw CreateLicenseException();
        }

        public void DeleteFavorite(
            string               userName, 
            IFolder              pFolder)
        {
            throw CreateLicenseException();
        }
        
        public FavoriteObjectEntry[] GetFavoriteObjects(
            string               userName)
        {
            throw CreateLicenseException();
        }

        public FavoriteObjectEntry[] GetFavoriteObjects(
            string               userName,
            string objTypeName)
        {
            throw CreateLicenseException();
        }

        public FavoriteObjectEntry[] GetFavoriteObjects(
            string               userName,
            IObjType pObjType)
        {
            throw CreateLicenseException();
        }

        public FavoriteFolderEntry[] GetFavoriteFolders(
            string               userName)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Profiles cannot be created or looked up here, even though CheckAuthorization by profile
        /// name still forwards to the owner.
        /// </summary>
        public IProfile CreateProfile(
            string name, 
            string description)
        {
            throw CreateLicenseException();
        }

        public IProfile[] GetProfiles()
        {
            throw CreateLicenseException();
        }

        public IProfile GetProfileById(
            string id)
        {
            throw CreateLicenseException();
        }

        public bool TryGetProfileById(
            string               id, 
            out IProfile         pProfile)
        {
            throw CreateLicenseException();
        }
        
        public IProfile GetProfileByName(
            string name)
        {
            throw CreateLicenseException();
        }

        public bool TryGetProfileByName(
            string               name, 
            out IProfile         pProfile)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Removing authorizations throws for every item kind, in step with Add and Set above.
        /// </summary>
        public void RemoveAuthorization(
            IFolder              pFolder, 
            string               userName)
        {
            throw CreateLicenseException();
        }
        
        public void RemoveAuthorization(
            IObject              pObject, 
            string               userName)
        {
            throw CreateLicenseException();
        }

        public void RemoveAuthorization(
            IParty               pParty, 
            string               userName)
        {
            throw CreateLicenseException();
        }

        public void RemoveAuthorization(
            string               profileName, 
            string               userName)
        {
            throw CreateLicenseException();
        }

        public void RemoveAuthorization(
            AuthorizedItemType   itemType, 
            string               itemId, 
            string               userName)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Package authorizations are blocked for every operation, from Add through
        /// GetAuthorizationLevel.
        /// </summary>
        public void AddAuthorization(
            IPackage             pPackage, 
            string               userName, 
            int                  authLevel)
        {
            throw CreateLicenseException();
        }

        public void SetAuthorization(
            IPackage             pPackage, 
            string               userName, 
            int                  authLevel)
        {
            throw CreateLicenseException();
        }

        public void RemoveAuthorization(
            IPackage             pPackage, 
            string               userName)
        {
            throw CreateLicenseException();
        }

        public AuthorizationEntry[] GetAuthorizations(
            IPackage             pPackage)
        {
            throw CreateLicenseException();
        }

        public int GetAuthorizationLevel(
            IPackage             pPackage, 
            string               userName)
        {
            throw CreateLicenseException();
        }
                
        /// <summary>
        /// Every HasAuthorization overload throws rather than returning false, so a caller cannot
        /// mistake the license failure for a missing permission.
        /// </summary>
        public bool HasAuthorization(
            IFolder             pFolder, 
            string              userName, 
            int                 authLevelRequired)
        {
            throw CreateLicenseException();
        }

        public bool HasAuthorization(
            IObject             pObject, 
            string              userName, 
            int                 authLevelRequired)
        {
            throw CreateLicenseException();
        }

        public bool HasAuthorization(
            IPackage             pPackage, 
            string               userName, 
            int                  authLevelRequired)
        {
            throw CreateLicenseException();
        }

        public bool HasAuthorization(
            IParty               pParty, 
            string               userName, 
            int                  authLevelRequired)
        {
            throw CreateLicenseException();
        }

        public bool HasAuthorization(
            string               profileName, 
            string               userName, 
            int                  authLevelRequired)
        {
            throw CreateLicenseException();
        }

        public bool HasAuthorization(
            AuthorizedItemType  itemType, 
            string              itemId, 
            string              userName, 
            int                 authLevelRequired)
        {
            throw CreateLicenseException(); 
        }

        /// <summary>
        /// Marked Obsolete, so callers get a compiler warning. It takes a single changedOnDate
        /// where the next overload takes a changedBefore and changedAfter pair; both throw.
        /// </summary>
        [Obsolete]
        public FileContent[] GetFileContentList(
                FileContentFilter   filter, 
                string              vaultName, 
                DateTime            changedOnDate, 
                string              uuidParameter,
                string              hashParameter, 
                int                 maxResults)       
        {
            throw CreateLicenseException();
        }
        
        public FileContent[] GetFileContentList(
            FileContentFilter filter, 
            string vaultName,
            DateTime changedBefore, 
            DateTime changedAfter, 
            string uuidParameter,
            string hashParameter, 
            int maxResults)
        {
            throw CreateLicenseException(); 
        }
        
        /// <summary>
        /// Statistics, database parameters, historic parties and per-user lock entries are all
        /// blocked, so none of this administrative data comes through the wrapper.
        /// </summary>
        public DatabaseStatistics GetDatabaseStatistics()
        {
            throw CreateLicenseException(); 
        }
        
        public IDictionary<string, string> GetDatabaseParameters()
        {
            throw CreateLicenseException(); 
        }
        
        public HistoricPartyEntry[] GetHistoricParties()
        {
            throw CreateLicenseException(); 
        }

        public LockEntry[] GetLockEntriesByUser(
            string               userName)
        {
            throw CreateLicenseException(); 
        }
        
        /// <summary>
        /// Qualification creation and all qualification lookups throw.
        /// </summary>
        public IQualification CreateQualification(string name, string displayName, string description)
        {
            throw CreateLicenseException(); 
        }
        
        public IQualification[] GetQualifications()
        {
            throw CreateLicenseException(); 
        }
        
        public IQualification GetQualificationById(string id)
        {
            throw CreateLicenseException(); 
        }
        
        public bool TryGetQualificationById(string id, out IQualification pQualification)
        {
            throw CreateLicenseException(); 
        }
        
        public IQualification GetQualificationByName(string name)
        {
            throw CreateLicenseException(); 
        }
        
        public bool TryGetQualificationByName(string name, out IQualification pQualification)
        {
            throw CreateLicenseException(); 
        }

        /// <summary>
        /// Assigning and removing qualifications throws for folders and objects alike.
        /// </summary>
        public void AssignQualification(IFolder pFolder, string userName, string qualificationName)
        {
            throw CreateLicenseException(); 
        }
        
        public void AssignQualification(IObject pObject, string userName, string qualificationName)
        {
            throw CreateLicenseException(); 
        }
        
        public void RemoveQualification(IFolder pFolder, string userName, string qualificationName)
        {
            throw CreateLicenseException(); 
        }
        
        public void RemoveQualification(IObject pObject, string userName, string qualificationName)
        {
            throw CreateLicenseException(); 
        }
        
        public QualificationEntry[] GetQualifications(IFolder pFolder)
        {
            throw CreateLicenseException(); 
        }
        
        public QualificationEntry[] GetQualifications(IObject pObject)
        {
            throw CreateLicenseException(); 
        }
        
        /// <summary>
        /// HasQualification throws instead of returning false, like HasAuthorization; the overloads
        /// that take AuthorizationQueryOptions below behave the same.
        /// </summary>
        public bool HasQualification(IFolder pFolder, string userName, string qualificationName)
        {
            throw CreateLicenseException(); 
        }
        
        public bool HasQualification(IObject pObject, string userName, string qualificationName)
        {
            throw CreateLicenseException(); 
        }
        
        /// <summary>
        /// CheckQualification throws the license exception, not whatever error a failed
        /// qualification check would raise.
        /// </summary>
        public void CheckQualification(IFolder pFolder, string userName, string qualificationName)
        {
            throw CreateLicenseException(); 
        }
        
        public void CheckQualification(IObject pObject, string userName, string qualificationName)
        {
            throw CreateLicenseException(); 
        }

        public bool HasQualification(IFolder pFolder, string userName, string qualificationName, AuthorizationQueryOptions options)
        {
            throw CreateLicenseException();
        }

        public bool HasQualification(IObject pObject, string userName, string qualificationName, AuthorizationQueryOptions options)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// The query and the setter for each flag both throw, so the extended and indexed settings
        /// of types and attribute definitions can be neither read nor changed.
        /// </summary>
        public bool IsExtended(IRelType pRelType)
        {
            throw CreateLicenseException(); 
        }
        
        public void SetExtended(IRelType pRelType, bool isExtended)
        {
            throw CreateLicenseException(); 
        }
        
        public bool IsIndexed(IRelAttrDef pAttrDef)
        {
            throw CreateLicenseException(); 
        }
        
        public void SetIndexed(IRelAttrDef pAttrDef, bool isIndexed)
        {
            throw CreateLicenseException(); 
        }
        
        public bool IsExtended(IObjType pObjType)
        {
            throw CreateLicenseException(); 
        }
        
        public void SetExtended(IObjType pObjType, bool isExtended)
        {
            throw CreateLicenseException(); 
        }
        
        public bool IsIndexed(IAttrDef pAttrDef)
        {
            throw CreateLicenseException(); 
        }
        
        public void SetIndexed(IAttrDef pAttrDef, bool isIndexed)
        {
            throw CreateLicenseException(); 
        }
        
        /// <summary>
        /// The bounds are neither compared nor stored; creation throws for any pair, including
        /// minValue greater than maxValue.
        /// </summary>
        public INumberRange CreateNumberRange(string name, string displayName, string description, long minValue, long maxValue)
        {
            throw CreateLicenseException();
        }
        
        /// <summary>
        /// Number range lookups throw in the id, name, Try and list forms.
        /// </summary>
        public INumberRange GetNumberRangeById(string id)
        {
            throw CreateLicenseException();
        }
        
        public bool TryGetNumberRangeById(string id, out INumberRange pResult)
        {
            throw CreateLicenseException();
        }
        
        public INumberRange GetNumberRangeByName(string name)
        {
            throw CreateLicenseException();
        }
        
        public bool TryGetNumberRangeByName(string name, out INumberRange pResult)
        {
            throw CreateLicenseException();
        }
        
        public INumberRange[] GetNumberRanges()
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Setting, deleting and reading tracked paths all throw, whatever uuid is given.
        /// </summary>
        public void SetFileContentTrackedPath(
            string               uuid, 
            string               vaultName, 
            string               path)
        {
            throw CreateLicenseException();
        }

        public void DeleteFileContentTrackedPath(
            string               uuid)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Both out strings stay unassigned because the body throws before returning.
        /// </summary>
        public void GetFileContentTrackedPath(
            string               uuid, 
            out string           vaultName, 
            out string           path)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// All four GetAnnotated forms throw, whether the annotation type is given as an IObjType
        /// or by name.
        /// </summary>
        public IAnnotationTarget[] GetAnnotated(IObjType annotationType)
        {
            throw CreateLicenseException();
        }

        public IAnnotationTarget[] GetAnnotated(string annotationTypeName)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// The IAnnotationTarget constraint matters only at compile time; every T gets the license
        /// exception.
        /// </summary>
        public T[] GetAnnotated<T>(IObjType annotationType) where T : IAnnotationTarget
        {
            throw CreateLicenseException();
        }

        public T[] GetAnnotated<T>(string annotationTypeName) where T : IAnnotationTarget
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Policy class creation and every policy class lookup throw.
        /// </summary>
        public IPolicyClass CreatePolicyClass(string name, string displayName, string description)
        {
            throw CreateLicenseException();
        }

        public IPolicyClass[] GetPolicyClasses()
        {
            throw CreateLicenseException();
        }

        public IPolicyClass GetPolicyClassById(string id)
        {
            throw CreateLicenseException();
        }

        public bool TryGetPolicyClassById(string id, out IPolicyClass pPolicyClass)
        {
            throw CreateLicenseException();
        }

        public IPolicyClass GetPolicyClassByName(string name)
        {
            throw CreateLicenseException();
        }

        public bool TryGetPolicyClassByName(string name, out IPolicyClass pPolicyClass)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Policies cannot be created with or without a policy class, nor listed or looked up,
        /// including the list for a single object.
        /// </summary>
        public IPolicy CreatePolicy(string name, string description, IPolicyClass pPolicyClass)
        {
            throw CreateLicenseException();
        }

        public IPolicy CreatePolicy(string name, string description)
        {
            throw CreateLicenseException();
        }

        public IPolicy[] GetPolicies()
        {
            throw CreateLicenseException();
        }

        public IPolicy[] GetPolicies(IObject pObject)
        {
            throw CreateLicenseException();
        }

        public IPolicy GetPolicyById(string id)
        {
            throw CreateLicenseException();
        }

        public bool TryGetPolicyById(string id, out IPolicy pPolicy)
        {
            throw CreateLicenseException();
        }

        public IPolicy GetPolicyByName(string name)
        {
            throw CreateLicenseException();
        }

        public bool TryGetPolicyByName(string name, out IPolicy pPolicy)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// The policy overloads take a party name where the other overloads take a user name; it
        /// makes no difference here, because every policy authorization call throws.
        /// </summary>
        public void AddAuthorization(IPolicy pPolicy, string partyName, int authLevel)
        {
            throw CreateLicenseException();
        }

        public void SetAuthorization(IPolicy pPolicy, string partyName, int authLevel)
        {
            throw CreateLicenseException();
        }

        public void RemoveAuthorization(IPolicy pPolicy, string partyName)
        {
            throw CreateLicenseException();
        }

        public AuthorizationEntry[] GetAuthorizations(IPolicy pPolicy)
        {
            throw CreateLicenseException();
        }

        public int GetAuthorizationLevel(IPolicy pPolicy, string userName)
        {
            throw CreateLicenseException();
        }

        public bool HasAuthorization(IPolicy pPolicy, string userName, int authLevelRequired)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Unlike the forwarded folder and object checks, the policy check throws.
        /// </summary>
        public void CheckAuthorization(IPolicy pPolicy, string userName, int authLevelRequired)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Object-level policy checks are blocked in all three forms: level, Has and Check.
        /// </summary>
        public int GetPolicyAuthorizationLevel(IObject pObject, string userName)
        {
            throw CreateLicenseException();
        }

        public bool HasPolicyAuthorization(IObject pObject, string userName, int authLevelRequired)
        {
            throw CreateLicenseException();
        }

        public void CheckPolicyAuthorization(IObject pObject, string userName, int authLevelRequired)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Policy qualifications are blocked the same way as folder and object qualifications,
        /// including the overload that takes AuthorizationQueryOptions.
        /// </summary>
        public void AssignQualification(IPolicy pPolicy, string partyName, string qualificationName)
        {
            throw CreateLicenseException();
        }

        public void RemoveQualification(IPolicy pPolicy, string partyName, string qualificationName)
        {
            throw CreateLicenseException();
        }

        public QualificationEntry[] GetQualifications(IPolicy pPolicy)
        {
            throw CreateLicenseException();
        }

        public bool HasQualification(IPolicy pPolicy, string userName, string qualificationName)
        {
            throw CreateLicenseException();
        }

        public bool HasQualification(IPolicy pPolicy, string userName, string qualificationName, AuthorizationQueryOptions options)
        {
            throw CreateLicenseException();
        }

        public void CheckQualification(IPolicy pPolicy, string userName, string qualificationName)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// With params, callers can list qualification names as separate arguments. An empty list
        /// or a null array still reaches the throw, because the names are never read.
        /// </summary>
        public bool HasPolicyQualification(IObject pObject, string userName, params string[] aQualificationNames)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// The array here is not params, because the options argument follows it; it also throws
        /// without reading either argument.
        /// </summary>
        public bool HasPolicyQualification(IObject pObject, string userName, string[] aQualificationNames, AuthorizationQueryOptions options)
        {
            throw CreateLicenseException();
        }

        public void CheckPolicyQualification(IObject pObject, string userName, params string[] aQualificationNames)
        {
            throw CreateLicenseException();
        }

        /// <summary>
        /// Backed by int, with NoLicense as 0, so a default Reason is NoLicense. Only these three
        /// values lead to a license error in CreateLicenseException; any other value cast from an
        /// int takes its else branch.
        /// </summary>
        internal enum Reason : int
        {
            NoLicense = 0,
            LicensesExceeded = 1,
            /// <summary>
            /// The only value whose error carries no user counts, so it is also the only one that
            /// never reads the owner's LicenseInfo.
            /// </summary>
            ServerFailure = 2,
        }
    }
}
