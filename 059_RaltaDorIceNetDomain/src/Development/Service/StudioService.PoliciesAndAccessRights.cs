/*
 * Provides the Studio service operations for policy classes, policies, access rights and
 * annotations. Most operations follow the same path: check the caller's authorization level,
 * validate the ids, resolve entities through Repository, make any writes inside
 * Repository.ExecuteTransaction, and map the results into Info types. Policy and policy-class
 * operations check against System.All, access-right operations check against the targeted item,
 * and annotation operations check against System.Development. Access-right operations choose the
 * repository overload from AuthorizedItemType and record entries by party name.
 * AuthApplyToSubstructure walks a folder tree through SynchroniseAuthorizationsRecursive, which
 * uses FindAuthorization and FindQualification to work out the changes for each folder.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.ComponentModel;
using System.Linq;
using RaltaDor.IceNet.Core;

namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// Service to manage policies as well as authorization.
    /// </summary>
    /// <remarks>
    /// The methods in this service are marked as public but should never been invoked from a public service.
    /// Their sole purpose is to be used by Studio through the client methods for private services.
    /// </remarks>
    public partial class StudioService
        : IceNetService
    {
        #region Private services

        #region Policy class service methods

        #region Get
        /// <summary>
        /// Retrieves a policy class by ID
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Retrieves a policy class by ID.")]
        public void PolicyClassGetById([ServiceParameter("Id")] string policyClassId, [ServiceParameter("PolicyClass")] out PolicyClassInfo policyClassInfo)
        {
            // Unlike most methods here, the id is validated before the authorization check, so a
            // missing id is reported ahead of an access failure.
            ExceptionUtils.CheckParamNotNull("Id", policyClassId, true);
            CheckAuthorization("System.All", AuthorizationLevel.Read);

            // The lookup runs outside any transaction because nothing is written. Only the four
            // descriptive fields are copied into the returned info.
            IPolicyClass polclass = Repository.GetPolicyClassById(policyClassId);
            policyClassInfo = new PolicyClassInfo()
            {
                Id = polclass.Id,
                Name = polclass.Name,
                DisplayName = polclass.DisplayName,
                Description = polclass.Description,
            };
        }
        #endregion

        #region Create
        /// <summary>
        /// Creates a policy class.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Creates a policy class.")]
        public void PolicyClassCreate([ServiceParameter("Name")] string name, [ServiceParameter("DisplayName")] string displayName, [ServiceParameter("Description")] string description, [ServiceParameter("Id")] out string id)
        {
            // Name, display name and description are not validated here; they go to the repository
            // as given.
            CheckAuthorization("System.All", AuthorizationLevel.Write);
            // createdPolicyClass is assigned inside the delegate and read only after
            // ExecuteTransaction returns, so the id is taken once the transaction call has
            // completed.
            IPolicyClass createdPolicyClass = null;
            Repository.ExecuteTransaction(delegate
            {
                createdPolicyClass = Repository.CreatePolicyClass(name, displayName, description);
            });
            id = createdPolicyClass.Id;
        }
        #endregion

        #region Update
        /// <summary>
        /// Updates a policy class.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Updates a policy class.")]
        public void PolicyClassUpdate([ServiceParameter("Id")] string policyClassId, [ServiceParameter("PolicyClassUpdate")] PolicyClassInfo policyClassUpdateInfo)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Write);
            ExceptionUtils.CheckParamNotNull("Id", policyClassId, true);
            // The class is resolved before the transaction opens. Only DisplayName and Description
            // are applied, so any Name or Id in policyClassUpdateInfo is ignored.
            IPolicyClass policyClass = Repository.GetPolicyClassById(policyClassId);

            Repository.ExecuteTransaction(delegate
            {
                policyClass.DisplayName = policyClassUpdateInfo.DisplayName;
                policyClass.Description = policyClassUpdateInfo.Description;
            });
        }
        #endregion

        #region Destroy
        /// <summary>
        /// Destroys a policy class
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Destroys a policy class.")]
        public void PolicyClassDestroy([ServiceParameter("Id")] string policyClassId)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Write);
            ExceptionUtils.CheckParamNotNull("Id", policyClassId, true);
            // The lookup happens outside the transaction, and only the Destroy call runs inside
            // it.
            IPolicyClass policyClass = Repository.GetPolicyClassById(policyClassId);

            Repository.ExecuteTransaction(delegate
            {
                policyClass.Destroy();
            });
        }
        #endregion

        #region Get Policies
        /// <summary>
        /// Retrieves policies of a policy class.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Retrieves policies of a policy class.")]
        public void PolicyClassGetPolicies([ServiceParameter("Id")] string policyClassId, [ServiceParameter("PolicyList")] out PolicyInfo[] aItems)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Read);
            ExceptionUtils.CheckParamNotNull("Id", policyClassId, true);
            // Lookup and listing are chained. The conversion into PolicyInfo items is shared with
            // PolicyGetList through StudioServiceConvert.PoliciesDb2WsInfo.
            IPolicy[] itemList = Repository.GetPolicyClassById(policyClassId).GetPolicies();
            aItems = StudioServiceConvert.PoliciesDb2WsInfo(itemList);
        }
        #endregion

        #endregion

        #region Policy service methods

        #region Get
        /// <summary>
        /// Retrieves a list of all policies.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Retrieves a list of all policies.")]
        public void PolicyGetList([ServiceParameter("PolicyList")] out PolicyInfo[] aItems)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Read);
            IPolicy[] itemList = Repository.GetPolicies();
            aItems = StudioServiceConvert.PoliciesDb2WsInfo(itemList);
        }
        #endregion

        #region Get By Id
        /// <summary>
        /// Retrieves a policy by ID.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Retrieves a policy by ID.")]
        public void PolicyGetById([ServiceParameter("Id")] string policyId, [ServiceParameter("Policy")] out PolicyInfo policyInfo)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Read);
            ExceptionUtils.CheckParamNotNull("Id", policyId, true);
            IPolicy policy = Repository.GetPolicyById(policyId);
            // The owning class is expanded into a nested PolicyClassInfo, so one call returns the
            // policy together with its class details.
            IPolicyClass policyClass = policy.PolicyClass;
            PolicyClassInfo policyClassInfo = new PolicyClassInfo()
            {
                Id = policyClass.Id,
                Name = policyClass.Name,
                Description = policyClass.Description,
                DisplayName = policyClass.DisplayName,
            };

            policyInfo = new PolicyInfo()
            {
                Id = policy.Id,
                Name = policy.Name,
                Description = policy.Description,
                PolicyClass = policyClassInfo
            };
        }
        #endregion

        #region Create
        /// <summary>
        /// Creates a policy.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Creates a policy.")]
        public void PolicyCreate([ServiceParameter("Name")] string name, [ServiceParameter("Description")] string description, [ServiceParameter("PolicyClassId")] string policyClassId, [ServiceParameter("Id")] out string id)
        {
            // All three arguments are validated before the authorization check. Description passes
            // false as the last flag, while Name and PolicyClassId pass true.
            ExceptionUtils.CheckParamNotNull("Name", name, true);
            ExceptionUtils.CheckParamNotNull("Description", description, false);
            ExceptionUtils.CheckParamNotNull("PolicyClassId", policyClassId, true);
            CheckAuthorization("System.All", AuthorizationLevel.Write);
            IPolicy createdPolicy = null;
            // The policy class is resolved before the transaction begins and handed to
            // CreatePolicy inside it. createdPolicy is read after the transaction call returns.
            IPolicyClass policyClass = Repository.GetPolicyClassById(policyClassId);
            Repository.ExecuteTransaction(delegate
            {
                createdPolicy = Repository.CreatePolicy(name, description, policyClass);
            });
            id = createdPolicy.Id;
        }
        #endregion

        #region Update
        /// <summary>
        /// Updates a policy.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Updates a policy.")]
        public void PolicyUpdate([ServiceParameter("Id")] string policyId, [ServiceParameter("PolicyUpdate")] PolicyInfo policyUpdateInfo)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Write);
            ExceptionUtils.CheckParamNotNull("Id", policyId, true);
            IPolicy policy = Repository.GetPolicyById(policyId);

            // A policy keeps its class: a non-empty class id that differs from the current one is
            // rejected before any write. A null or empty id skips this check. The update info must
            // carry a PolicyClass object, because its Id is read here.
            if (!string.IsNullOrEmpty(policyUpdateInfo.PolicyClass.Id) && policyUpdateInfo.PolicyClass.Id != policy.PolicyClass.Id)
            {
                throw new InvalidOperationException("Policy class cannot be reassigned");
            }

            // Only Description is written; the Name in the update info is not applied.
            Repository.ExecuteTransaction(delegate
            {
                policy.Description = policyUpdateInfo.Description;
            });
        }
        #endregion

        #region Destroy
        /// <summary>
        /// Destroys a policy
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Destroys a policy.")]
        public void PolicyDestroy([ServiceParameter("Id")] string policyId)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Write);
            ExceptionUtils.CheckParamNotNull("Id", policyId, true);
            // The policy is resolved outside the transaction, and only Destroy runs inside it.
            IPolicy policy = Repository.GetPolicyById(policyId);

            Repository.ExecuteTransaction(delegate
            {
                policy.Destroy();
            });
        }
        #endregion

        #region Get Objects
        /// <summary>
        /// Retrieves objects in a policy.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Retrieves objects in a policy.")]
        public void PolicyGetObjects([ServiceParameter("Id")] string policyId, [ServiceParameter("MaxCount")] int maxCount, [ServiceParameter("ObjectList")] out ObjectInfoEx[] aItems, [ServiceParameter("TotalCount")] out int totalCount)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Read);
            ExceptionUtils.CheckParamNotNull("Id", policyId, true);
            IPolicy policy = Repository.GetPolicyById(policyId);
            IObject[] itemList;

            // A maxCount of 0 means no limit: every object is fetched and totalCount is the array
            // length. Any other value fetches through GetObjects(maxCount) and asks
            // GetObjectsCount for the total separately, so totalCount comes from a different call
            // than the list and the two can differ.
            if (maxCount == 0)
            {
                itemList = policy.GetObjects();
                totalCount = itemList.Length;
            }
            else
            {
                itemList = policy.GetObjects(maxCount);
                totalCount = policy.GetObjectsCount();
            }

            // Each object is flattened to its id, its name and the name of its object type.
            aItems = itemList.Select(o => new ObjectInfoEx()
            {
                Id = o.Id,
                Name = o.Name,
                ObjTypeName = o.ObjType.Name
            }).ToArray();
        }
        #endregion

        #region AddObject
        /// <summary>
        /// Adds an object to a policy if it is not assigned to the policy.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Adds an object to a policy if it is not assigned to the policy.")]
        public void PolicyAddObject([ServiceParameter("PolicyId")] string policyId, [ServiceParameter("ObjectId")] string objectId)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Write);
            ExceptionUtils.CheckParamNotNull("PolicyId", policyId, true);
            ExceptionUtils.CheckParamNotNull("ObjectId", objectId, true);
            // The policy is resolved before the transaction. The object lookup and the
            // TryAddObject call both run inside the transaction.
            IPolicy policy = Repository.GetPolicyById(policyId);

            Repository.ExecuteTransaction(delegate
            {
                policy.TryAddObject(Repository.GetObject(objectId));
            });
        }
        #endregion

        #region RemoveObject
        /// <summary>
        /// Removes an object from a policy if it is assigned to the policy.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Removes an object from a policy if it is assigned to the policy.")]
        public void PolicyRemoveObject([ServiceParameter("PolicyId")] string policyId, [ServiceParameter("ObjectId")] string objectId)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Write);
            ExceptionUtils.CheckParamNotNull("PolicyId", policyId, true);
            ExceptionUtils.CheckParamNotNull("ObjectId", objectId, true);
            // Same shape as PolicyAddObject: the policy is resolved first, and the object lookup
            // and TryRemoveObject run inside the transaction.
            IPolicy policy = Repository.GetPolicyById(policyId);

            Repository.ExecuteTransaction(delegate
            {
                policy.TryRemoveObject(Repository.GetObject(objectId));
            });
        }
        #endregion

        #endregion

        #region Access Rights

        /// <summary>
        /// No authorization check is made here, unlike the other operations. Each pair from
        /// DatabaseUtils.GetAuthorizationLevels becomes an AuthLevelInfo, with First as the numeric
        /// level and Second as its display name, in the list's order.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Gets the authorization levels with their display name.")]
        public void AuthGetLevels([ServiceParameter("AuthLevelList")] out AuthLevelInfo[] aLevels)
        {
            List<Pair<int, string>> authorizationLevels = DatabaseUtils.GetAuthorizationLevels(false);
            aLevels = new AuthLevelInfo[authorizationLevels.Count];

            for (int i = 0; i < authorizationLevels.Count; i++)
            {
                aLevels[i] = new AuthLevelInfo()
                {
                    Authorization = authorizationLevels[i].First,
                    Name = authorizationLevels[i].Second
                };
            }
        }

        /// <summary>
        /// Grants a party a level on one item. The caller needs Administration on that same item,
        /// checked with the item type converted to its database form. The party is resolved once by
        /// id, but the authorization records are written by its Name.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Adds a permission.")]
        public void AuthAdd([ServiceParameter("AuthItemType")] AuthorizedItemType itemType, [ServiceParameter("Id")] string itemId, [ServiceParameter("PartyId")] string partyId, [ServiceParameter("AuthLevel")] int authLevel, [ServiceParameter("PropagateToSubItems")] bool propagate)
        {
            CheckAuthorization(StudioServiceConvert.AuthItemTypeWs2Db(itemType), itemId, AuthorizationLevel.Administration);
            IParty party = Repository.GetPartyById(partyId);
            Repository.ExecuteTransaction(delegate
            {
                switch ( itemType )
                {
                    case AuthorizedItemType.Folder:
                        IFolder folder = Repository.GetFolder(itemId);
                        Repository.AddAuthorization(folder, party.Name, authLevel);
                        // With propagate set, DatabaseUtils.PropagateFolderAuthorization runs
                        // after the add, inside the same transaction, for that party's name.
                        if (propagate)
                        {
                           DatabaseUtils.PropagateFolderAuthorization(Repository, folder, party.Name);
                        }
                        break;
                    // System items have no entity to load, so they are identified by the converted
                    // item type and the raw itemId.
                    case AuthorizedItemType.System:
                        Repository.AddAuthorization(StudioServiceConvert.AuthItemTypeWs2Db(itemType), itemId, party.Name, authLevel);
                        break;
                    case AuthorizedItemType.Object:
                        IObject obj = Repository.GetObject(itemId); 
                        Repository.AddAuthorization(obj, party.Name, authLevel);
                        break;
                    case AuthorizedItemType.Package:
                        IPackage pack = Repository.GetPackageById(itemId); 
                        Repository.AddAuthorization(pack, party.Name, authLevel);
                        break;
                    case AuthorizedItemType.Party:
                        IParty iparty = Repository.GetPartyById(itemId);
                        Repository.AddAuthorization(iparty, party.Name, authLevel);
                        break;
                    case AuthorizedItemType.Policy:
                        IPolicy policy = Repository.GetPolicyById(itemId);
                        Repository.AddAuthorization(policy, party.Name, authLevel);
                        break;
                    // Profiles are addressed by name, so the profile is loaded only to read its
                    // Name.
                    case AuthorizedItemType.Profile:
                        IProfile profile = Repository.GetProfileById(itemId);
                        Repository.AddAuthorization(profile.Name, party.Name, authLevel);
                        break;
                    // An unknown type throws inside the transaction delegate, after the
                    // authorization check and the party lookup have already run.
                    default:
                        throw new ArgumentException(String.Format("Invalid item type {0}", itemType));
                }
            });
        }

        /// <summary>
        /// Mirrors AuthAdd case by case but removes the party's entry, so no level is passed. The
        /// caller still needs Administration on the item.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Removes a permission.")]
        public void AuthRemove([ServiceParameter("AuthItemType")] AuthorizedItemType itemType, [ServiceParameter("Id")] string itemId, [ServiceParameter("PartyId")] string partyId, [ServiceParameter("PropagateToSubItems")] bool propagate)
        {
            CheckAuthorization(StudioServiceConvert.AuthItemTypeWs2Db(itemType), itemId, AuthorizationLevel.Administration);
            IParty party = Repository.GetPartyById(partyId);
            Repository.ExecuteTransaction(delegate
            {
                switch (itemType)
                {
                    case AuthorizedItemType.Folder:
                        IFolder folder = Repository.GetFolder(itemId);
                        Repository.RemoveAuthorization(folder, party.Name);
                        // Propagation runs after the removal, using the same helper as AuthAdd, so
                        // it works from the folder's state once the entry is gone.
                        if (propagate)
                        {
                           DatabaseUtils.PropagateFolderAuthorization(Repository, folder, party.Name);
                        }
                        break;
                    case AuthorizedItemType.System:
                        Repository.RemoveAuthorization(StudioServiceConvert.AuthItemTypeWs2Db(itemType), itemId, party.Name);
                        break;
                    case AuthorizedItemType.Object:
                        IObject obj = Repository.GetObject(itemId);
                        Repository.RemoveAuthorization(obj, party.Name);
                        break;
                    case AuthorizedItemType.Package:
                        IPackage pack = Repository.GetPackageById(itemId);
                        Repository.RemoveAuthorization(pack, party.Name);
                        break;
                    case AuthorizedItemType.Party:
                        IParty iparty = Repository.GetPartyById(itemId);
                        Repository.RemoveAuthorization(iparty, party.Name);
                        break;
                    case AuthorizedItemType.Policy:
                        IPolicy policy = Repository.GetPolicyById(itemId);
                        Repository.RemoveAuthorization(policy, party.Name);
                        break;
                    case AuthorizedItemType.Profile:
                        IProfile profile = Repository.GetProfileById(itemId);
                        Repository.RemoveAuthorization(profile.Name, party.Name);
                        break;
                    default:
                        throw new ArgumentException(String.Format("Invalid item type {0}", itemType));
                }
            });
        }

        /// <summary>
        /// Read-only: needs only Read on the item and runs without a transaction. There is no
        /// System case, so System items fall to the default and throw with the parameter name
        /// AuthItemType.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Retrieves the permissions for an item (profile, folder, object, party or package).")]
        public void AuthGetList([ServiceParameter("AuthItemType")] AuthorizedItemType itemType, [ServiceParameter("Id")] string itemId, [ServiceParameter("AuthList")] out AuthAssignmentInfo[] aAuthorizations)
        {
            CheckAuthorization(StudioServiceConvert.AuthItemTypeWs2Db(itemType), itemId, AuthorizationLevel.Read);
            aAuthorizations = null;
            AuthorizationEntry[] authArray = null;

            switch ( itemType )
            {
                case AuthorizedItemType.Folder:
                    IFolder folder = Repository.GetFolder(itemId);
                    authArray = Repository.GetAuthorizations(folder);
                    break;
                case AuthorizedItemType.Object:
                    IObject obj = Repository.GetObject(itemId);
                    authArray = Repository.GetAuthorizations(obj);
                    break;
                case AuthorizedItemType.Package:
                    IPackage pack = Repository.GetPackageById(itemId);
                    authArray = Repository.GetAuthorizations(pack);
                    break;
                case AuthorizedItemType.Party:
                    IParty party = Repository.GetPartyById(itemId);
                    authArray = Repository.GetAuthorizations(party);
                    break;
                case AuthorizedItemType.Policy:
                    IPolicy policy = Repository.GetPolicyById(itemId);
                    authArray = Repository.GetAuthorizations(policy);
                    break;
                case AuthorizedItemType.Profile:
                    IProfile profile = Repository.GetProfileById(itemId);
                    authArray = Repository.GetAuthorizations(profile.Name);
                    break;
                default:
                    throw new ArgumentException(String.Format("Unsupported item type {0}", itemType), "AuthItemType");
            }

            // When the item has no entries, aAuthorizations stays null, so callers receive null
            // rather than an empty array.
            if ( authArray.Length > 0 )
            {
                aAuthorizations = new AuthAssignmentInfo[authArray.Length];

                for (int i = 0; i < authArray.Length; i++)
                {
                    aAuthorizations[i].PartyId = authArray[i].PartyId;
                    // Party type is converted from its database form; the id, the name and the
                    // level are copied unchanged.
                    aAuthorizations[i].PartyType = StudioServiceConvert.PartyTypeDb2Ws(authArray[i].PartyType);
                    aAuthorizations[i].PartyName = authArray[i].PartyName;
                    aAuthorizations[i].Authorization = authArray[i].Authorization;
                }
            }
        }

        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Applies the permissions and qualifications of a folder recursively to its subfolders.")]
        public void AuthApplyToSubstructure([ServiceParameter("AuthItemType")] AuthorizedItemType itemType, [ServiceParameter("Id")] string itemId)
        {
            // The authorization check runs before the folder-type check, so it applies even to
            // requests that are then rejected as non-folders.
            CheckAuthorization(StudioServiceConvert.AuthItemTypeWs2Db(itemType), itemId, AuthorizationLevel.Administration);
            if (itemType != AuthorizedItemType.Folder)
            {
                throw new ArgumentException("Item ["+itemId+"] is not a folder and thus has no substructure to apply authorization", "AuthItemType");
            }
            Repository.ExecuteTransaction(delegate
            {
                // The source folder's authorizations and qualifications are read once and reused
                // at every level below. The source folder itself is not changed, only its
                // descendants, and all of it happens in one transaction.
                IFolder folder = Repository.GetFolder(itemId);
                AuthorizationEntry[] authList = Repository.GetAuthorizations(folder);
                QualificationEntry[] qualList = Repository.GetQualifications(folder);
                foreach (IFolder folderChild in folder.GetChildFolders())
                {
                    SynchroniseAuthorizationsRecursive(folderChild, authList, qualList);
                }
            });
        }

        /// <summary>
        /// Linear search on PartyId only, returning the first matching index or -1. The
        /// authorization level plays no part in the match.
        /// </summary>
        int FindAuthorization(AuthorizationEntry[] authList, AuthorizationEntry authEntry)
        {
            for (int i = 0; i < authList.Length; i++)
            {
                if (authList[i].PartyId.Equals(authEntry.PartyId)) return i;
            }
            return -1;
        }

        /// <summary>
        /// A match needs both PartyId and QualificationName to be equal, so each of a party's
        /// qualifications is compared on its own.
        /// </summary>
        int FindQualification(QualificationEntry[] qualList, QualificationEntry qualEntry)
        {
            for (int i = 0; i < qualList.Length; i++)
            {
                if (qualList[i].PartyId.Equals(qualEntry.PartyId) && qualList[i].QualificationName.Equals(qualEntry.QualificationName)) return i;
            }
            return -1;
        }

        /// <summary>
        /// Makes one folder's authorizations and qualifications equal to the source lists, then
        /// repeats for each child, so the whole subtree ends up the same. Changes are first
        /// collected into add and remove lists and then applied, removals first.
        /// </summary>
        void SynchroniseAuthorizationsRecursive(IFolder folder, AuthorizationEntry[] authList, QualificationEntry[] qualList)
        {
            List<AuthorizationEntry> authAdds = new List<AuthorizationEntry>();
            List<AuthorizationEntry> authRemoves = new List<AuthorizationEntry>();
            AuthorizationEntry[] authsExisting = Repository.GetAuthorizations(folder);
            foreach (AuthorizationEntry auth in authsExisting)
            {
                int iAuth = FindAuthorization(authList, auth);
                // A party with an entry on this folder but none in the source list loses that
                // entry.
                if (iAuth < 0)
                {
                    authRemoves.Add(auth);
                    continue;
                }
                int authLevelNew = authList[iAuth].Authorization;
                int authLevelOld = auth.Authorization;
                // When the level must go down, the entry is removed and re-added at the source
                // level; because removals run before additions, the party ends at the lower level.
                // A higher source level is only added, with no removal, and an equal level needs
                // no change.
                if (authLevelOld > authLevelNew)
                {
                    authRemoves.Add(auth);
                    authAdds.Add(authList[iAuth]);
                    continue;
                }
                if (authLevelOld < authLevelNew)
                {
                    authAdds.Add(authList[iAuth]);
                    continue;
                }
            }
            // Source parties that are missing on this folder are added. Example: the folder has A
            // at 3, B at 1 and C at 2, and the source has A at 1, B at 2 and D at 4. The removals
            // are A and C, and the additions are A at 1, B at 2 and D at 4.
            foreach (AuthorizationEntry auth in authList)
            {
                if (FindAuthorization(authsExisting,auth) < 0)
                {
                    authAdds.Add(auth);
                }
            }
            foreach (AuthorizationEntry auth in authRemoves)
            {
                // Matching above uses PartyId, but the repository calls take PartyName.
                Repository.RemoveAuthorization(folder, auth.PartyName);
            }
            foreach (AuthorizationEntry authAdd in authAdds)
            {
                Repository.AddAuthorization(folder, authAdd.PartyName, authAdd.Authorization);
            }

            // Qualifications carry no level, so they are a plain set difference on party and
            // qualification name: extra ones are removed and missing ones assigned, again removals
            // first.
            QualificationEntry[] quals2Check = Repository.GetQualifications(folder);
            List<QualificationEntry> qualsAdd = new List<QualificationEntry>();
            List<QualificationEntry> qualsRemove = new List<QualificationEntry>();

            foreach( QualificationEntry qual in quals2Check)
            {
                int iQual = FindQualification(qualList, qual);
                if (iQual < 0) qualsRemove.Add(qual);
            }
            foreach( QualificationEntry qual in qualList)
            {
                if (FindQualification(quals2Check, qual) < 0) qualsAdd.Add(qual);
            }
            foreach( QualificationEntry qual in qualsRemove )
            {
                Repository.RemoveQualification(folder, qual.PartyName, qual.QualificationName);
            }
            foreach (QualificationEntry qual in qualsAdd)
            {
                Repository.AssignQualification(folder, qual.PartyName, qual.QualificationName);
            }

            // Recursion depth follows the depth of the folder tree. Each child is compared against
            // the same source lists that were read once at the start.
            IFolder[] folderChilds = folder.GetChildFolders();
            foreach (IFolder FolderChild in folderChilds)
            {
                SynchroniseAuthorizationsRecursive(FolderChild, authList, qualList);
            }
        }
        #endregion

        #region Annotation

        /// <summary>
        /// Creates an annotation of the given type on a target and places it in a package. The
        /// target and package are resolved before the checks, and the caller needs Write on
        /// System.Development and Write on that package.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.Studio")]
        public void ObjTypeCreateAnnotation([ServiceParameter("AnnotationTypeId")] string annotationTypeId, [ServiceParameter("TargetType")] AnnotationTargetType targetType, [ServiceParameter("TargetId")] string targetId, [ServiceParameter("Name")] string name, [ServiceParameter("Description")] string description, [ServiceParameter("PackageId")] string packageId, [ServiceParameter("CreatedAnnotation")] out AnnotationInfo createdAnnotation)
        {
            IAnnotationTarget target = GetAnnotationTargetById(targetType, targetId);
            IPackage package = Repository.GetPackageById(packageId);

            CheckAuthorization("System.Development", AuthorizationLevel.Write);
            CheckAuthorization(package, AuthorizationLevel.Write);

            IObject annotation = null;

            Repository.ExecuteTransaction(delegate
            {
                // The annotation type is loaded by id and creates the annotation. The result is
                // captured so it can be used after the transaction call returns.
                annotation = Repository.GetObjTypeById(annotationTypeId).CreateAnnotation(target, name, description, package);
            });

            // The target info uses the id as passed in and a name from GetNameForAnnotationTarget.
            // The created object is converted with Cast<IAnnotation>() before it is mapped.
            AnnotationTargetInfo targetInfo = new AnnotationTargetInfo()
            {
                Id = targetId,
                Name = GetNameForAnnotationTarget(target),
                TargetType = targetType
            };

            createdAnnotation = GetAnnotationInfo(annotation.Cast<IAnnotation>(), targetInfo);
        }

        /// <summary>
        /// Lists a target's annotations. Although it only reads, it requires Write on
        /// System.Development, the same check as creation. One target info is built and shared by
        /// every returned annotation.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.Studio")]
        public void AnnotationTargetGetAnnotations([ServiceParameter("TargetId")] string targetId, [ServiceParameter("TargetType")] AnnotationTargetType targetType, [ServiceParameter("Annotations")] out AnnotationInfo[] annotations)
        {
            IAnnotationTarget target = GetAnnotationTargetById(targetType, targetId);
            CheckAuthorization("System.Development", AuthorizationLevel.Write);

            AnnotationTargetInfo targetInfo = new AnnotationTargetInfo()
            {
                Id = targetId,
                Name = GetNameForAnnotationTarget(target),
                TargetType = targetType
            };

            annotations = target.GetAnnotations().Select(a =>
                GetAnnotationInfo(a.Cast<IAnnotation>(), targetInfo)
            ).ToArray();
        }

        #endregion

        #endregion
    }
}
