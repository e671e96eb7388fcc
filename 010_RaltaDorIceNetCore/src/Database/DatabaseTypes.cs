using System;

namespace RaltaDor.IceNet.Core.Database {

    /// <summary>
    /// Structure for an entry in a potential authorization collection.
    /// </summary>
    public struct AuthorizationEntry {
        /// <summary>
        /// Struct: a default entry has null id and name, and Authorization 0, which equals
        /// AuthorizationLevel.None.
        /// </summary>
        public PartyType PartyType;
        public string PartyId;
        public string PartyName;
        /// <summary>
        /// Compared against the AuthorizationLevel constants, which rise with privilege: 0 &lt; 10
        /// &lt; 30 &lt; 50.
        /// </summary>
        public int Authorization;
    }

    /// <summary>
    /// Constants for authorization levels.
    /// </summary>
    public static class AuthorizationLevel {

        /// <summary>
        /// The party is allowed to neither read nor write objects.
        /// </summary>
        public const int None = 0;

        /// <summary>
        /// The party is allowed to read objects, but not to write them.
        /// This includes read locks on objects, folder scanning and so on.
        /// </summary>
        public const int Read = 10;

        /// <summary>
        /// The party is allowed to read and write objects.
        /// This includes exclusive locks and checkins of objects, the creation
        /// of objects, changes to properties, locked versions of objects, and so on.
        /// </summary>
        public const int Write = 30;

        /// <summary>
        /// The party is allowed to manage the repository.
        /// This includes abilities to write objects (almost always), perform deletions,
        /// manage access rules, qualifications and policies and so on.
        /// </summary>
        public const int Administration = 50;
    }

    /// <summary>
    /// Options relevant when querying authorization profiles of folders, objects and packages
    /// in a repository and related methods.
    /// </summary>
    [Flags]
    public enum AuthorizationQueryOptions {

        /// <summary>
        /// Regular call for retrieving authorization profiles, raw information
        /// or optimized steered by a setting in the repository implementation.
        /// </summary>
        None = 0,
        
        /// <summary>
        /// Authorization profiles are to be returned unchanged - i.e. don't
        /// include the impact of the alias system party, which if set, could give
        /// all permissions to all users of the repository and override other settings.
        /// </summary>
        IgnoreSystemAll = 1,

        /// <summary>
        /// The returned profile should not include the impact of memberships in other parties.
        /// </summary>
        IgnoreMemberships = 2,

        /// <summary>
        /// Authorization profiles are to be returned unchanged, including
        /// raw authorization levels, memberships and system alias rules.
        /// Intentionally, this option does not consider the effect of
        /// permissions inherited from parent folders.
        /// </summary>
        Raw = 3,

        /// <summary>
        /// Only an explicit assignment counts; a level on the alias system party does not grant.
        /// </summary>
        MatchOnlyAssignment = 4,
    }

    /// <summary>
    /// Type of authorization (permission or, if available, qualification).
    /// </summary>
    public enum AuthorizationType {

        /// <summary>
        /// A permission (read and write, folder and object permissions).
        /// </summary>
        Permission = 0,
        
        /// <summary>
        /// A qualification (object qualifications).
        /// </summary>
        Qualification = 1
    }

    /// <summary>
    /// For authorization checking: Context for storing authorizations, i.e. the type of object which provides the authorization profile.
    /// </summary>
    public enum AuthorizedItemType {

        /// <summary>
        /// Authorization information is to be specified and retrieved for instances of Core.Objectsphere.IObject.
        /// </summary>
        Object = 0,

        /// <summary>
        /// Authorization information is to be specified and retrieved for instances of Core.Objectsphere.IFolder.
        /// </summary>
        Folder = 1,

        /// <summary>
        /// Authorization information is to be specified and retrieved for packages.
        /// Note: Obsolete, as package authorization is no longer supported.
        /// </summary>
        Package = 2,

        /// <summary>
        /// Authorization information is to be specified and retrieved for instances of Core.Security.Accessabilities.IParty.
        /// </summary>
        Party = 3,

        /// <summary>
        /// Authorization information is to be specified and retrieved for instances of Core.Security.Accessabilities.IProfile.
        /// </summary>
        Profile = 4,

        /// <summary>
        /// Authorization information is to be specified and retrieved for instances of Core.Security.Accessabilities.IPolicy.
        /// </summary>
        Policy = 5
    }

    /// <summary>
    /// Enumeration of the repository error codes relating to the database implementation.
    /// </summary>
    public enum DatabaseErrorCode {
        /// <summary>
        /// Values are explicit and grouped by area in blocks of hundreds: connection 40xx,
        /// transactions 41xx, profiles 42xx, parties 43xx, authentication and authorization 44xx,
        /// vaults 45xx, SQL bridge 46xx, queries 47xx, qualifications 48xx. Changing a number
        /// changes the code seen by anything that compares or stores it.
        /// </summary>
        DatabaseConnectionFailure = 4000,
        DatabaseTimeout = 4001,
        DatabaseImplementationNotLoadable = 4002,
        DatabaseDeadlock = 4003,
        DatabaseNoAuthorization = 4004,
        DatabaseNoReturnValue = 4005,
        DatabaseConflict = 4006,
        DatabaseUniqueViolation = 4007,
        DatabaseReferentialIntegrity = 4008,
        DatabaseDuplicateObject = 4009,
        DatabaseCardinalityViolation = 4010,
        DatabaseSchemaVersionMismatch = 4020,
        DatabaseAccessUserNameEmpty = 4040,

        /// <summary>
        /// Transaction state errors. The gap up to 4120 leaves room in this block.
        /// </summary>
        TransactionBeginWhilePending = 4100,
        TransactionDisposeWhilePending = 4101,
        TransactionDisposeWhileOutOfSync = 4102,
        TransactionCommitWithoutActiveTransaction = 4103,
        TransactionRollbackWithoutActiveTransaction = 4104,
        TransactionOperationOutsideTransactionScope = 4105,
        TransactionRollbackFailed = 4106,
        TransactionPostCommitActionFailed = 4107,
        TransactionRepositoryModeChanged = 4120,

        UpdateContextUserNameEmpty = 4140,

        ProfileIdNotFound = 4200,
        ProfileNameNotFound = 4201,
        ProfileNameAlreadyExists = 4202,
        ProfileNameBuiltIn = 4203,

        PartyIdNotFound = 4300,
        PartyNameNotFound = 4301,
        PartyNameAlreadyExists = 4302,
        PartyNameBuiltIn = 4303,
        PartyMembershipNameNotFound = 4304,
        PartyMembershipNameAlreadyExists = 4305,
        PartyMembershipNameCycle = 4306,
        PartyMembershipNameBuiltIn = 4307,

        UserIdNotFound = 4320,
        UserNameNotFound = 4321,
        TeamIdNotFound = 4322,
        TeamNameNotFound = 4323,
        GroupIdNotFound = 4324,
        GroupNameNotFound = 4325,
        RoleIdNotFound = 4326,
        RoleNameNotFound = 4327,

        PartyInvalidName = 4340,

        /// <summary>
        /// 4400 and 4401 cover missing or expired authentication; 4410 deliberately merges an
        /// unknown user name and a wrong password into one code.
        /// </summary>
        AuthenticationUserNotAuthenticated = 4400,
        AuthenticationUserAuthenticationExpired = 4401,
        AuthenticationUserNameNotFoundOrWrongPassword = 4410,
        AuthenticationUserIsInactive = 4411,

        /// <summary>
        /// The numbering starts at 4421; there is no 4420 in this enum.
        /// </summary>
        AuthorizationMissingFolderId = 4421,
        AuthorizationMissingObjectId = 4422,
        AuthorizationMissingPackageName = 4423,
        AuthorizationMissingProfileName = 4424,
        AuthorizationMissingPartyName = 4425,
        AuthorizationMissingPolicyName = 4426,
        AuthorizationBuiltInProfileName = 4440,

        PolicyClassIdNotFound = 4460,
        PolicyClassNameNotFound = 4461,
        PolicyClassNameAlreadyExists = 4462,
        PolicyClassNameBuiltIn = 4463,
        PolicyClassIdReferenced = 4464,
        PolicyIdNotFound = 4465,
        PolicyNameNotFound = 4466,
        PolicyNameAlreadyExists = 4467,
        PolicyNameBuiltIn = 4468,

        PolicyObjectAssignmentNotFound = 4470,
        PolicyObjectAssignmentAlreadyExists = 4471,

        VaultIdNotFound = 4500,
        VaultNameNotFound = 4501,
        VaultNameAlreadyExists = 4502,
        VaultNameBuiltIn = 4503,
        VaultNameReferenced = 4504,
        VaultRequestProtocolEventNotRegistered = 4505,
        VaultNameProtocolNotAvailable = 4506,

        /// <summary>
        /// Error codes reported for the SQL bridge data store, with 4604 as its general error.
        /// </summary>
        SqlBridgeConfigurationError = 4600,
        SqlBridgeOperationNotSupported = 4601,
        SqlBridgeInvalidObjectId = 4602,
        SqlBridgeInvalidRelationshipId = 4603,
        SqlBridgeError = 4604,

        QueryNameSpecificationError = 4700,
        QueryNameRuntimeError = 4701,

        QualificationIdNotFound = 4800,
        QualificationNameNotFound = 4801,
        QualificationNameAlreadyExists = 4802,
        QualificationNameBuiltIn = 4803,

        QualificationObjectAssignmentNotFound = 4820,
        QualificationObjectAssignmentAlreadyExists = 4821,
        QualificationFolderAssignmentNotFound = 4822,
        QualificationFolderAssignmentAlreadyExists = 4823,
        QualificationPolicyAssignmentNotFound = 4824,
        QualificationPolicyAssignmentAlreadyExists = 4825,

        /// <summary>
        /// A trailing comma is allowed after the last member in C#.
        /// </summary>
        QualificationMissingFolderId = 4840,
        QualificationMissingObjectId = 4841,
        QualificationMissingPolicyId = 4842,
    }

    /// <summary>
    /// Statistical information on the size of a repository.
    /// </summary>
    public struct DatabaseStatistics {

        /// <summary>
        /// Count of reachable and visible folders
        /// </summary>
        public int FolderCount;

        /// <summary>
        /// Count of reachable and visible objects
        /// </summary>
        public int ObjectCount;   

        /// <summary>
        /// Count of reachable and visible relationships
        /// </summary>
        public int RelationshipCount;

        /// <summary>
        /// Count of reachable and visible attribute values.
        /// With user repository:
        /// 'visibility' is related to qualification if and only if the consumer of this method has administrative rights.
        /// Otherwise, qualification filter is ignored.
        /// </summary>
        public int AttrValueCount;
    }

    /// <summary>
    /// Information on a folder as stored in the favorites collection of a user account.
    /// </summary>
    public struct FavoriteFolderEntry {

        /// <summary>
        /// Id of the entry's object
        /// </summary>
        public string FolderId;

        /// <summary>
        /// The object's name
        /// </summary>
        public string FolderName;

        /// <summary>
        /// The folder's description
        /// </summary>
        public string FolderDescription;

        /// <summary>
        /// Description or alias of the folder (depending on the consumer's choice)
        /// </summary>
        public string FavoriteDescription;
    }

    /// <summary>
    /// Information on an object as stored in the favorites collection of a user account.
    /// </summary>
    public struct FavoriteObjectEntry {

        /// <summary>
        /// Id of the entry's object
        /// </summary>
        public string ObjectId;

        /// <summary>
        /// The object's object name
        /// </summary>
        public string ObjectName;

        /// <summary>
        /// The object's description
        /// </summary>
        public string ObjectDescription;

        /// <summary>
        /// Id of the object's type
        /// </summary>
        public string ObjTypeId;

        /// <summary>
        /// The object type's internal name
        /// </summary>
        public string ObjTypeName;

        /// <summary>
        /// The object type's display name as the user sees it in the application
        /// </summary>
        public string ObjTypeDispName;

        /// <summary>
        /// Description or alias of the object (depending on the consumer's choice)
        /// </summary>
        public string FavoriteDescription;
    }

    /// <summary>
    /// Information on the content of a file in the repository.
    /// </summary>
    public struct FileContent {

        /// <summary>
        /// The unique id of the file content in this repository
        /// </summary>
        public string Uuid;

        /// <summary>
        /// Content size in bytes
        /// </summary>
        public long Size;

        /// <summary>
        /// SHA-1 hash of file content (20 bytes, or 40 bytes in hexadecimal representation)
        /// </summary>
        public string Hash;

        /// <summary>
        /// Vault in which the content is stored
        /// </summary>
        public string VaultName;

        /// <summary>
        /// Name of the cryptographic key used to encrypt the content, or null if unencrypted, leave out for undefined
        /// </summary>
        public string CryptoKey;

        /// <summary>
        /// User who created the content
        /// </summary>
        public string CreatedBy;

        /// <summary>
        /// DateTime the content was created
        /// </summary>
        public DateTime CreatedOn;

        /// <summary>
        /// User who last changed the content
        /// </summary>
        public string ChangedBy;

        /// <summary>
        /// DateTime the content was last changed
        /// </summary>
        public DateTime ChangedOn;
    }

    /// <summary>
    /// Filter for file contents to be applied when querying the content within a transaction scope or beyond.
    /// </summary>
    [Flags]
    public enum FileContentFilter {

        /// <summary>
        /// Filter for none (unspecified file content arguments are ignored automatically)
        /// </summary>
        None = 0, //Flag value corresponding to null

        /// <summary>
        /// Filter for vault name
        /// </summary>
        Vault = 1,

        /// <summary>
        /// Filter for contents last changed before a specific date time
        /// </summary>
        ChangedBefore = 2,

        /// <summary>
        /// Filter for contents last changed after a specific date time
        /// </summary>
        ChangedAfter = 4,

        /// <summary>
        /// Filter for contents that are not referenced by a version at all.
        /// If using this filter, the return value will not contain information
        /// on who of the is referenced by any version.
        /// </summary>
        NotReferenced = 8,

        /// <summary>
        /// Filter for contents that are referenced by a version.
        /// If using this filter, the return value will
        /// contain information on who of the is referenced by the version.
        /// </summary>
        Referenced = 16,

        /// <summary>
        /// Filter for unique ids of content that start a specified string
        /// </summary>
        UuidStartsWith = 32,

        /// <summary>
        /// Filter for unique ids of content that are alphabetically greater that a specified string
        /// </summary>
        UuidGreaterThan = 64,

        /// <summary>
        /// Filter for hashes of content that are equal to a specified string
        /// </summary>
        HashEquals = 128,

        /// <summary>
        /// Filter for hashes of content that start a specified string
        /// </summary>
        HashStartsWith = 256
    }

    /// <summary>
    /// Report of a file content usage (returned aggregated by the file and version repository methods
    /// of the same name).
    /// </summary>
    public struct FileContentUsage {

        /// <summary>
        /// The file referencing the content
        /// </summary>
        public Model.File.IFile File;

        /// <summary>
        /// The version from the aforementioned file referencing the content
        /// </summary>
        public Model.File.ContentVersion Version;
    }

    /// <summary>
    /// Information on a party as the party is stored in the repository.
    /// </summary>
    public struct HistoricPartyEntry {

        /// <summary>
        /// Id of the party.
        /// </summary>
        public string Id;

        /// <summary>
        /// Name of the party.
        /// </summary>
        public string Name;

        /// <summary>
        /// Description of the party.
        /// </summary>
        public string Description;
    }
}
