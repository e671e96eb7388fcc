/*
 * Declares the contract for a repository over one database: command timeout and buffer reset,
 * schema versions and database time, transactions, and management of profiles, policies, parties,
 * authorizations, qualifications, favorites, type capabilities, queries, sessions, vaults and file
 * content. Most lookups come in pairs: a Get form returns the item, and a Try form returns a bool
 * with the item in an out parameter. Authorization and qualification operations are overloaded per
 * kind of item, such as folder, object, package, party, profile name or policy. Transactions are
 * either opened with BeginTransaction and driven through the returned ITransactionContext, or run
 * as a Transactional delegate through ExecuteTransaction.
 */
using System.Data;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.Query;
using Parameters = System.Collections.Generic.IDictionary<string, string>;

namespace RaltaDor.IceNet.Core.Database;

public interface IDatabaseRepository : IRepository
{
    // general functionality

    IDatabase Database { get; }
    int CommandTimeout { get; set; }
    void ResetBuffer();

    // database functionality

    string CompatibleDatabaseSchemaVersion { get; }
    /// <summary>
    /// Both schema versions are plain strings, so comparing the compatible and current versions is
    /// a string-level decision left to whoever reads them.
    /// </summary>
    string CurrentDatabaseSchemaVersion { get; }
    DateTime DatabaseTime { get; }

    /// <summary>
    /// The returned ITransactionContext is IDisposable, so open it in a using block so that Dispose
    /// runs on every path, and call Commit or Rollback inside it; the next overload lets the caller
    /// choose a System.Data IsolationLevel.
    /// </summary>
    ITransactionContext BeginTransaction();
    ITransactionContext BeginTransaction(IsolationLevel isolationLevel);
    /// <summary>
    /// Both contexts are read-only properties here; IUpdateContext itself exposes a settable
    /// UserName and Timestamp.
    /// </summary>
    ITransactionContext TransactionContext { get; }
    IUpdateContext UpdateContext { get; }

    /// <summary>
    /// ExecuteTransaction takes the body as a parameterless void Transactional delegate, so unlike
    /// BeginTransaction no context object is handed to the caller; the second overload adds an
    /// isolation level.
    /// </summary>
    void ExecuteTransaction(Transactional dTransactional);
    void ExecuteTransaction(IsolationLevel isolationLevel, Transactional dTransactional);

    // profile management

    IProfile CreateProfile(string name, string description);

    /// <summary>
    /// The same lookup pattern repeats through this interface: GetX returns the item directly,
    /// while TryGetX returns whether one was found and hands it back through the out parameter, so
    /// callers that expect misses can test the bool.
    /// </summary>
    IProfile[] GetProfiles();
    IProfile GetProfileById(string id);
    bool TryGetProfileById(string id, out IProfile pProfile);
    IProfile GetProfileByName(string name);
    bool TryGetProfileByName(string name, out IProfile pProfile);

    // policy management

    IPolicyClass CreatePolicyClass(string name, string displayName, string description = "");

    IPolicyClass[] GetPolicyClasses();
    IPolicyClass GetPolicyClassById(string id);
    bool TryGetPolicyClassById(string id, out IPolicyClass pPolicyClass);
    IPolicyClass GetPolicyClassByName(string name);
    bool TryGetPolicyClassByName(string name, out IPolicyClass pPolicyClass);

    /// <summary>
    /// CreatePolicy takes the IPolicyClass object rather than its name, so the class has to be
    /// created or looked up first, for example with GetPolicyClassByName.
    /// </summary>
    IPolicy CreatePolicy(string name, string description, IPolicyClass pPolicyClass);

    IPolicy[] GetPolicies();
    /// <summary>
    /// This overload narrows the policies to those related to one IObject; IPolicy.ContainsObject
    /// gives the same check from the side of a single policy.
    /// </summary>
    IPolicy[] GetPolicies(IObject obj);
    IPolicy GetPolicyById(string id);
    bool TryGetPolicyById(string id, out IPolicy pPolicy);
    IPolicy GetPolicyByName(string name);
    bool TryGetPolicyByName(string name, out IPolicy pPolicy);

    // user management

    IUser CreateUser(string name, string description, string externalId, string password);
    IUser CreateUser(string name, string description, string externalId, string password, bool isInactive);
    /// <summary>
    /// With five arguments, the fifth argument's type decides between the plaintext and the
    /// hash-and-salt forms. For example, CreateUser("u", "d", "x", "p", true) binds to the password
    /// overload with isInactive, while five strings bind here as passwordHash and passwordSalt.
    /// </summary>
    IUser CreateUser(string name, string description, string externalId, string passwordHash, string passwordSalt);
    IUser CreateUser(string name, string description, string externalId, string passwordHash, string passwordSalt, bool isInactive);
    /// <summary>
    /// Groups and roles take no password and have a matching overload with isInactive.
    /// </summary>
    IGroup CreateGroup(string name, string description, string externalId);
    IGroup CreateGroup(string name, string description, string externalId, bool isInactive);
    IRole CreateRole(string name, string description, string externalId);
    IRole CreateRole(string name, string description, string externalId, bool isInactive);

    /// <summary>
    /// Parties come in five interface kinds: IParty, ITeam, IGroup, IRole and IUser. Each kind has
    /// Get and TryGet lookups by id and by name, and a bulk Get that returns an array.
    /// </summary>
    IParty GetPartyById(string id);
    ITeam GetTeamById(string id);
    IGroup GetGroupById(string id);
    IRole GetRoleById(string id);
    IUser GetUserById(string id);
    bool TryGetPartyById(string id, out IParty pParty);
    bool TryGetTeamById(string id, out ITeam pTeam);
    bool TryGetGroupById(string id, out IGroup pGroup);
    bool TryGetRoleById(string id, out IRole pRole);
    bool TryGetUserById(string id, out IUser pUser);
    
    IParty GetPartyByName(string name);
    ITeam GetTeamByName(string name);
    IGroup GetGroupByName(string name);
    IRole GetRoleByName(string name);
    IUser GetUserByName(string name);
    bool TryGetPartyByName(string name, out IParty pParty);
    bool TryGetTeamByName(string name, out ITeam pTeam);
    bool TryGetGroupByName(string name, out IGroup pGroup);
    bool TryGetRoleByName(string name, out IRole pRole);
    bool TryGetUserByName(string name, out IUser pUser);
        
    IParty[] GetParties();
    IUser[] GetUsers();
    ITeam[] GetTeams();
    IGroup[] GetGroups();
    IRole[] GetRoles();
    /// <summary>
    /// Historic parties come back as HistoricPartyEntry values rather than live IParty objects.
    /// </summary>
    HistoricPartyEntry[] GetHistoricParties();

    // folder authorization

    void AddAuthorization(IFolder pFolder, string partyName, int authLevel);
    void AddAuthorization(IObject pObject, string partyName, int authLevel);
    void AddAuthorization(IPackage pPackage, string partyName, int authLevel);
    void AddAuthorization(IParty pParty, string partyName, int authLevel);
    void AddAuthorization(string profileName, string partyName, int authLevel);
    void AddAuthorization(IPolicy pPolicy, string partyName, int authLevel);
    /// <summary>
    /// This generic overload addresses any item by AuthorizedItemType and an id string. The other
    /// overloads take the item object itself, except profiles, which are named by string.
    /// </summary>
    void AddAuthorization(AuthorizedItemType itemType, string itemId, string partyName, int authLevel);

    /// <summary>
    /// SetAuthorization has the same seven overloads and parameters as AddAuthorization, so only
    /// the method name decides which operation runs.
    /// </summary>
    void SetAuthorization(IFolder pFolder, string partyName, int authLevel);
    void SetAuthorization(IObject pObject, string partyName, int authLevel);
    void SetAuthorization(IPackage pPackage, string partyName, int authLevel);
    void SetAuthorization(IParty pParty, string partyName, int authLevel);
    void SetAuthorization(string profileName, string partyName, int authLevel);
    void SetAuthorization(IPolicy pPolicy, string partyName, int authLevel);
    void SetAuthorization(AuthorizedItemType itemType, string itemId, string partyName, int authLevel);

    /// <summary>
    /// Removal takes no level: a grant is addressed by the item and the party name alone.
    /// </summary>
    void RemoveAuthorization(IFolder pFolder, string partyName);
    void RemoveAuthorization(IObject pObject, string partyName);
    void RemoveAuthorization(IPackage pPackage, string partyName);
    void RemoveAuthorization(IParty pParty, string partyName);
    void RemoveAuthorization(string profileName, string partyName);
    void RemoveAuthorization(IPolicy pPolicy, string partyName);
    void RemoveAuthorization(AuthorizedItemType itemType, string itemId, string partyName);

    /// <summary>
    /// Entries are returned per item; each overload matches one item kind used by the Add, Set and
    /// Remove calls above.
    /// </summary>
    AuthorizationEntry[] GetAuthorizations(IFolder pFolder);
    AuthorizationEntry[] GetAuthorizations(IObject pObject);
    AuthorizationEntry[] GetAuthorizations(IPackage pPackage);
    AuthorizationEntry[] GetAuthorizations(IParty pParty);
    AuthorizationEntry[] GetAuthorizations(string profileName);
    AuthorizationEntry[] GetAuthorizations(IPolicy pPolicy);
    AuthorizationEntry[] GetAuthorizations(AuthorizedItemType itemType, string itemId);

    /// <summary>
    /// Level queries take a userName, while Add, Set and Remove take a partyName; the level comes
    /// back as the same int scale passed in as authLevel.
    /// </summary>
    int GetAuthorizationLevel(IFolder pFolder, string userName);
    int GetAuthorizationLevel(IObject pObject, string userName);
    int GetAuthorizationLevel(IPackage pPackage, string userName);
    int GetAuthorizationLevel(IParty pParty, string userName);
    int GetAuthorizationLevel(string profileName, string userName);
    int GetAuthorizationLevel(IPolicy pPolicy, string userName);
    int GetAuthorizationLevel(AuthorizedItemType itemType, string itemId, string userName);

    /// <summary>
    /// HasAuthorization reports, as a bool, the result of testing the user against
    /// authLevelRequired.
    /// </summary>
    bool HasAuthorization(IFolder pFolder, string userName, int authLevelRequired);
    bool HasAuthorization(IObject pObject, string userName, int authLevelRequired);
    bool HasAuthorization(IPackage pPackage, string userName, int authLevelRequired);
    bool HasAuthorization(IParty pParty, string userName, int authLevelRequired);
    bool HasAuthorization(string profileName, string userName, int authLevelRequired);
    bool HasAuthorization(IPolicy pPolicy, string userName, int authLevelRequired);
    bool HasAuthorization(AuthorizedItemType itemType, string itemId, string userName, int authLevelRequired);

    /// <summary>
    /// CheckAuthorization takes the same arguments as HasAuthorization but returns nothing, so
    /// callers get no value to branch on.
    /// </summary>
    void CheckAuthorization(IFolder pFolder, string userName, int authLevelRequired);
    void CheckAuthorization(IObject pObject, string userName, int authLevelRequired);
    void CheckAuthorization(IPackage pPackage, string userName, int authLevelRequired);
    void CheckAuthorization(IParty pParty, string userName, int authLevelRequired);
    void CheckAuthorization(string profileName, string userName, int authLevelRequired);
    void CheckAuthorization(IPolicy pPolicy, string userName, int authLevelRequired);
    void CheckAuthorization(AuthorizedItemType itemType, string itemId, string userName, int authLevelRequired);

    // policy authorization

    int GetPolicyAuthorizationLevel(IObject pObject, string userName);
    /// <summary>
    /// Policy-based authorization exists only for IObject and follows the same Get, Has and Check
    /// triple as the folder authorization above.
    /// </summary>
    bool HasPolicyAuthorization(IObject pObject, string userName, int authLevelRequired);
    void CheckPolicyAuthorization(IObject pObject, string userName, int authLevelRequired);

    #region qualification management

    /// <summary>
    /// A qualification is created once here and later referred to by name in the Assign, Remove,
    /// Has and Check calls below.
    /// </summary>
    IQualification CreateQualification(string name, string displayName, string description = "");

    IQualification[] GetQualifications();
    IQualification GetQualificationById(string id);
    bool TryGetQualificationById(string id, out IQualification pQualification);
    IQualification GetQualificationByName(string name);
    bool TryGetQualificationByName(string name, out IQualification pQualification);

    /// <summary>
    /// Assignment takes both the party and the qualification as name strings, for policies, folders
    /// and objects alike.
    /// </summary>
    void AssignQualification(IPolicy pPolicy, string partyName, string qualificationName);
    void AssignQualification(IFolder pFolder, string partyName, string qualificationName);
    void AssignQualification(IObject pObject, string partyName, string qualificationName);

    void RemoveQualification(IPolicy pPolicy, string partyName, string qualificationName);
    void RemoveQualification(IFolder pFolder, string partyName, string qualificationName);
    void RemoveQualification(IObject pObject, string partyName, string qualificationName);

    QualificationEntry[] GetQualifications(IPolicy pPolicy);
    QualificationEntry[] GetQualifications(IFolder pFolder);
    QualificationEntry[] GetQualifications(IObject pObject);

    bool HasQualification(IPolicy pPolicy, string userName, string qualificationName);
    /// <summary>
    /// Each Has overload has a twin that takes AuthorizationQueryOptions, and the shorter form
    /// omits them.
    /// </summary>
    bool HasQualification(IPolicy pPolicy, string userName, string qualificationName, AuthorizationQueryOptions options);
    bool HasQualification(IFolder pFolder, string userName, string qualificationName);
    bool HasQualification(IFolder pFolder, string userName, string qualificationName, AuthorizationQueryOptions options);
    bool HasQualification(IObject pObject, string userName, string qualificationName);
    bool HasQualification(IObject pObject, string userName, string qualificationName, AuthorizationQueryOptions options);

    void CheckQualification(IPolicy pPolicy, string userName, string qualificationName);
    void CheckQualification(IFolder pFolder, string userName, string qualificationName);
    void CheckQualification(IObject pObject, string userName, string qualificationName);

    #endregion qualification management

    #region policy qualification management

    /// <summary>
    /// The params array lets callers list qualification names inline. The overload that takes
    /// options needs an explicit array, because a params parameter must come last.
    /// </summary>
    bool HasPolicyQualification(IObject pObject, string userName, params string[] aQualificationNames);
    bool HasPolicyQualification(IObject pObject, string userName, string[] aQualificationNames, AuthorizationQueryOptions options);
    void CheckPolicyQualification(IObject pObject, string userName, params string[] aQualificationNames);

    #endregion policy qualification management

    #region favorite management

    /// <summary>
    /// Favorites are keyed by user name and are kept for objects and folders; each Add has an
    /// overload with a description, which SetFavoriteDescription can change later.
    /// </summary>
    void AddFavorite(string userName, IObject pObject);
    void AddFavorite(string userName, IObject pObject, string description);
    void AddFavorite(string userName, IFolder pFolder);
    void AddFavorite(string userName, IFolder pFolder, string description);

    void SetFavoriteDescription(string userName, IObject pObject, string description);
    void SetFavoriteDescription(string userName, IFolder pFolder, string description);

    void DeleteFavorite(string userName, IObject pObject);
    void DeleteFavorite(string userName, IFolder pFolder);

    /// <summary>
    /// Favorite objects can be filtered by object type, given either by name or as an IObjType.
    /// </summary>
    FavoriteObjectEntry[] GetFavoriteObjects(string userName);
    FavoriteObjectEntry[] GetFavoriteObjects(string userName, string objTypeName);
    FavoriteObjectEntry[] GetFavoriteObjects(string userName, IObjType pObjType);

    FavoriteFolderEntry[] GetFavoriteFolders(string userName);

    /// <summary>
    /// Returns LockEntry values describing the objects locked by the named user.
    /// </summary>
    LockEntry[] GetLockEntriesByUser(string userName);

    #endregion favorite management

    #region capabilities

    /// Object type capabilities

    bool IsExtended(IObjType pObjType);
    /// <summary>
    /// Capabilities are read and written in Is and Set pairs: extended for object and relationship
    /// types, indexed for attribute definitions of each.
    /// </summary>
    void SetExtended(IObjType pObjType, bool isExtended);

    bool IsIndexed(IAttrDef pAttrDef);
    void SetIndexed(IAttrDef pAttrDef, bool isIndexed);

    /// Relationship type capabilities

    bool IsExtended(IRelType pRelType);
    void SetExtended(IRelType pRelType, bool isExtended);

    bool IsIndexed(IRelAttrDef pAttrDef);
    void SetIndexed(IRelAttrDef pAttrDef, bool isIndexed);

    /// Storage capabilities

    SqlBridge.ObjectStorageType GetStorageType(IObjType pObjType);
    /// <summary>
    /// Storage types are enums nested in SqlBridge, with one for object types and one for
    /// relationship types.
    /// </summary>
    SqlBridge.RelationshipStorageType GetStorageType(IRelType pRelType);

    #endregion capabilities

    #region query & safequery exection

    /// <summary>
    /// A query specification can be compiled once into an ICompiledQuery and then executed many
    /// times with different IQueryParameters, or it can be passed straight to ExecuteQuery.
    /// </summary>
    ICompiledQuery CompileQuery(IQuerySpecification pQuerySpec);
    IQueryResult ExecuteQuery(ICompiledQuery pQuery, IQueryParameters pParameters);
    IQueryResult ExecuteQuery(IQuerySpecification pQuerySpec, IQueryParameters pParameters);

    /// <summary>
    /// Ids of the schema items that folder and file queries know.
    /// </summary>
    SchemaInfo SchemaInfo { get; }
    /// <summary>
    /// The returned folder query is the input that CreateFileQuery takes.
    /// </summary>
    IFolderQuery CreateFolderQuery();
    /// <summary>
    /// Query for the files in the folders that the folder query selects.
    /// </summary>
    IFileQuery CreateFileQuery(IFolderQuery pFolderQuery);

    #endregion query & safequery exection

    #region session management

    /// <summary>
    /// Returns SessionEntry values, each holding a user name, a session id and a timestamp, for the
    /// given moment.
    /// </summary>
    SessionEntry[] GetConcurrentSessions(DateTime timestamp);

    #endregion session management

    #region file content management

    /// <summary>
    /// If vaultType is omitted, the vault is created as VaultType.DatabaseVault.
    /// </summary>
    IVault CreateVault(string name, string displayName, string description, VaultType vaultType = VaultType.DatabaseVault);

    IVault GetVaultById(string id);
    bool TryGetVaultById(string id, out IVault pResult);
    IVault GetVaultByName(string name);
    bool TryGetVaultByName(string name, out IVault pResult);
    IVault[] GetVaults();

    FileContent GetFileContentByUuid(string uuid);
    bool TryGetFileContentByUuid(string uuid, out FileContent sResult);
    /// <summary>
    /// The obsolete overload takes a single changedOnDate; the current one bounds the change time
    /// with both changedBefore and changedAfter.
    /// </summary>
    [Obsolete] FileContent[] GetFileContentList(FileContentFilter filter, string vaultName, DateTime changedOnDate, string uuidParameter, string hashParameter, int maxResults);
    FileContent[] GetFileContentList(FileContentFilter filter, string vaultName, DateTime changedBefore, DateTime changedAfter, string uuidParameter, string hashParameter, int maxResults);
    FileContentUsage[] GetFileContentUsageByUuid(string uuid);
    void SetFileContentTrackedPath(string uuid, string vaultName, string path);
    void DeleteFileContentTrackedPath(string uuid);
    /// <summary>
    /// Returns nothing directly; the vault name and path come back through the two out parameters.
    /// </summary>
    void GetFileContentTrackedPath(string uuid, out string vaultName, out string path);

    #endregion file content management

    #region host management

    /// <summary>
    /// Parameters is the file's alias for IDictionary&lt;string, string&gt;, so the result is a
    /// plain string-to-string map.
    /// </summary>
    Parameters GetDatabaseParameters();

    #endregion host management

    #region meta management

    DatabaseStatistics GetDatabaseStatistics();

    #endregion meta management
}
