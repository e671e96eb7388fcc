/*
 * Defines the internal contract of a database-backed repository on top of IDatabaseRepository and
 * IRepository. Callers register model elements through the Add methods and report renames through
 * the Rename methods, which receive both the old and the new name. Records such as ObjectRecord or
 * FolderRecord become model instances through the Get overloads, and instances go back through the
 * Release overloads. The interface also exposes the object implementation registry, a
 * SqlBridgeManager store, a PackageDependencyValidator and flags that say whether policies and
 * profiles were disposed.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.UserManagement;
using System.Transactions;
using RaltaDor.IceNet.CoreImpl.Model.Base;
using RaltaDor.IceNet.Database.SqlBridge;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    public interface IDatabaseRepositoryImpl : IDatabaseRepository, IRepository
    {
        /// <summary>
        /// Objects, relationships and folders are added in their database-specific forms; folders
        /// and relationships expose a DatabaseRepository property typed as this interface.
        /// </summary>
        void AddObject(IDatabaseObject pObject);

        void AddRelationship(IDatabaseRelationship pRelationship);

        void AddFolder(IDatabaseFolder pFolder);

        void AddPackage(aqdjti pPackage);

        void AddAttrType(aqdjtj pAttrType);

        void AddObjType(aqdjtm pObjType);

        void AddRelType(aqdjtn pRelType);

        void RenamePackage(IPackage pPackage, string oldName, string newName);

        void RenameAttrType(IAttrType pAttrType, string oldName, string newName);

        void RenameObjType(IObjType pObjType, string oldName, string newName);

        void RenameRelType(IRelType pRelType, string oldName, string newName);

        void AddTypedObject(ITypedObjectImpl pObject);

        void AddProfile(IProfile pProfile);

        void AddQualification(IQualification pQualification);

        void AddPolicyClass(IPolicyClass pPolicyClass);

        void AddPolicy(IPolicy pPolicy);

        /// <summary>
        /// Vaults and number ranges are also added in database-specific forms, and each of those
        /// forms links back to a repository.
        /// </summary>
        void AddVault(IDatabaseVault pVault);

        void AddNumberRange(IDatabaseNumberRange pNumberRange);

        /// <summary>
        /// Unlike vaults, parties are added as the plain IParty rather than as IDatabaseParty.
        /// </summary>
        void AddParty(IParty pParty);

        void RenamePolicy(IPolicy pPolicy, string oldName, string newName);

        /// <summary>
        /// Two overloads map either an object record or an annotation record to an IObject.
        /// </summary>
        IObject GetObject(ObjectRecord sObjectRecord);

        IObject GetObject(AnnotationRecord sAnnotationRecord);

        IDatabaseFolder CreateFolder(IDatabaseFolder pParent, string name, string descr);

        IDatabaseFolder GetFolder(FolderRecord sRecord);

        aqdjtj GetAttrType(AttrTypeRecord sRecord);

        aqdjtm GetObjType(ObjTypeRecord sRecord);

        aqdjtn GetRelType(RelTypeRecord sRecord);

        IPolicy GetPolicy(PolicyRecord sRecord);

        void Reset();

        IPackage[] GetBasePackages(string packageId);

        IPackage[] GetDerivedPackages(string packageId);

        IObjType[] GetBaseObjTypes(string objTypeId);

        IObjType[] GetDerivedObjTypes(string objTypeId);

        aqdjtn[] GetRelTypes(IObjType pObjType, RelDirection direction);

        IAnnotationTarget CreateAnnotationTarget(AnnotationTargetType type, string id);

        /// <summary>
        /// Typed as IObjectImplRegistry, the same base that IDatabaseRepositoryOptions extends with
        /// Initialize.
        /// </summary>
        IObjectImplRegistry Options { get; }

        SqlBridgeManager DirectoryStore { get; }

        bool PoliciesDisposed { get; }

        bool ProfilesDisposed { get; }

        PackageDependencyValidator Cache { get; }

        /// <summary>
        /// Looks up a protocol by vault name; VaultProtocolFactory in this namespace takes a
        /// repository and a vault name.
        /// </summary>
        IVaultProtocol GetVaultProtocol(string vaultName);

        IParty GetParty(PartyRecord sParty);

        /// <summary>
        /// Eleven Release overloads follow, one per element kind, from packages down to parties.
        /// </summary>
        void Release(IPackage pPackage);

        void Release(IAttrType pAttrType);

        void Release(IObjType pObjType);

        void Release(IRelType pRelType);

        void Release(IAttrDef pAttrDef);

        void Release(IRelAttrDef pRelAttrDef);

        void Release(IAnnotationTarget pTarget);

        void Release(IFolder pFolder);

        void Release(IObject pObject);

        void Release(IRelationship pRelationship);

        void Release(IParty pParty);
    }
}
