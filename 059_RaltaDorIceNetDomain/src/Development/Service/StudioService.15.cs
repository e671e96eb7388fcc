/*
 * Exposes studio operations that create, change and remove policies, parties, authorizations,
 * annotations, packages, attribute types and profiles by delegating to Repository and to the model
 * objects it returns. Most changes run inside Execute, and values produced inside that delegate
 * are captured in locals and returned after it finishes. Id-based methods look items up in
 * Repository first, either before Execute or inside it. Some methods call
 * CheckBeginTransaction(false) before that work and others do not. The last region offers
 * string-id overloads that resolve packages and then call the object-based package methods.
 */
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Development;
using RaltaDor.IceNet.Domain.UserManagement;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Xml.XPath;

namespace RaltaDor.IceNet.Domain.Development.Service
{
   public partial class StudioService : IceNetService
   {
      /// <summary>
      /// Adds no setup of its own; all state, such as Repository and IceNetUserName, comes from the
      /// IceNetService base.
      /// </summary>
      public StudioService()
         : base()
      {
      }

      #region Service operations


      #region PolicyServiceOperations
      public IPolicy CreatePolicy(string name, string description, IPolicyClass policyClass)
      {
         // Runs before Execute so the repository call below follows the same transaction check as
         // the other policy and authorization entry points.
         CheckBeginTransaction(false);

         // The anonymous delegate cannot return a value, so the created policy is captured in this
         // local and stays null until the delegate runs.
         IPolicy retValue = null;
         Execute(delegate
         {
            retValue = Repository.CreatePolicy(name, description, policyClass);
         });

         return retValue;
      }

      public void UpdatePolicy(PolicyInfo policy)
      {
         CheckBeginTransaction(false);

         // When the info is marked Deleted, null is passed instead of the info, so the repository
         // gets no field data for that policy; any other state passes the info object itself.
         Repository.ModifyPolicy(policy.Id,
            policy.EntityState == EntityState.Deleted ? null : policy);
      }

      public void UpdatePolicy(IPolicy policy, PolicyInfo policyInfo)
      {
         // Copies only Name and Description onto the live policy; other PolicyInfo fields are
         // ignored by this overload.
         Execute(delegate
         {
            policy.Name = policyInfo.Name;
            policy.Description = policyInfo.Description;
         });
      }

      public void UpdateParty(PartyInfo party)
      {
         CheckBeginTransaction(false);

         // Same rule as UpdatePolicy: a Deleted PartyInfo is passed as null, and any other state
         // passes the info unchanged.
         Repository.ModifyParty(party.Id,
            party.EntityState == EntityState.Deleted ? null : party);
      }

      public void UpdateParty(IParty party, PartyInfo partyInfo)
      {
         // Copies four fields, Name, Description, ExternalId and IsInactive, from the info onto
         // the existing party object.
         Execute(delegate
         {
            party.Name = partyInfo.Name;
            party.Description = partyInfo.Description;
            party.ExternalId = partyInfo.ExternalId;
            party.IsInactive = partyInfo.IsInactive;
         });
      }

      public void DestroyPolicy(IPolicy policy)
      {
         Execute(delegate
         {
            policy.Destroy();
         });
      }

      public void ObjectTypeAddPolicy(IPolicy policy, string objectTypeId)
      {
         Execute(delegate
         {
            // The object is resolved by id inside the delegate and handed to TryAddObject, so the
            // lookup and the add share one Execute call.
            policy.TryAddObject(Repository.GetObject(objectTypeId));
         });
      }

      public void ObjectTypeRemovePolicy(IPolicy policy, string objectTypeId)
      {
         Execute(delegate
         {
            policy.TryRemoveObject(Repository.GetObject(objectTypeId));
         });
      }

      /// <summary>
      /// Grants the assignee, identified by its Name, the given privilege bits on one item, with
      /// the item looked up by id according to itemType.
      /// </summary>
      public void AddAuthorization(AuthorizedItemType itemType, string itemId, IParty assignee, int privileges, bool isRecursive)
      {
         CheckBeginTransaction(false);

         Execute(delegate
         {
            // Each case resolves the item through its own lookup method, so itemId must be an id
            // of that kind.
            switch (itemType)
            {
               case AuthorizedItemType.Folder:
                  IFolder folder = Repository.GetFolder(itemId);
                  Repository.AddAuthorization(folder, assignee.Name, privileges);
                  break;
               case AuthorizedItemType.Object:
                  IObject obj = Repository.GetObject(itemId);
                  Repository.AddAuthorization(obj, assignee.Name, privileges);
                  break;
               case AuthorizedItemType.Package:
                  IPackage package = Repository.GetPackageById(itemId);
                  Repository.AddAuthorization(package, assignee.Name, privileges);
                  break;
               case AuthorizedItemType.Party:
                  IParty party = Repository.GetPartyById(itemId);
                  Repository.AddAuthorization(party, assignee.Name, privileges);
                  break;
               case AuthorizedItemType.Policy:
                  IPolicy policy = Repository.GetPolicyById(itemId);
                  Repository.AddAuthorization(policy, assignee.Name, privileges);
                  break;
               case AuthorizedItemType.Profile:
                  IProfile profile = Repository.GetProfileById(itemId);
                  // Profiles are the one case where the item's Name, not the object, is passed to
                  // AddAuthorization.
                  Repository.AddAuthorization(profile.Name, assignee.Name, privileges);
                  break;
               default:
                  // Any item type outside the six handled cases throws before any recursive step
                  // runs.
                  throw new ArgumentException($"Unsupported item type {itemType}", "AuthItemType");
            }

            // Recursion applies only to folders; isRecursive is ignored for every other item type.
            // The folder is fetched again here because the one from the switch case is not reused.
            if (itemType == AuthorizedItemType.Folder && isRecursive)
            {
               IFolder folder = Repository.GetFolder(itemId);
               AddAuthToFolderRec(folder, assignee.Name, privileges, true);
            }
         });
      }

      /// <summary>
      /// Mirrors AddAuthorization: the same per-type lookups, with the assignee's entry removed by
      /// name instead of granted.
      /// </summary>
      public void RemoveAuthorization(AuthorizedItemType itemType, string itemId, IParty assignee, bool isRecursive)
      {
         CheckBeginTransaction(false);

         Execute(delegate
         {
            switch (itemType)
            {
               case AuthorizedItemType.Folder:
                  IFolder folder = Repository.GetFolder(itemId);
                  Repository.RemoveAuthorization(folder, assignee.Name);
                  break;
               case AuthorizedItemType.Object:
                  IObject obj = Repository.GetObject(itemId);
                  Repository.RemoveAuthorization(obj, assignee.Name);
                  break;
               case AuthorizedItemType.Package:
                  IPackage package = Repository.GetPackageById(itemId);
                  Repository.RemoveAuthorization(package, assignee.Name);
                  break;
               case AuthorizedItemType.Party:
                  IParty party = Repository.GetPartyById(itemId);
                  Repository.RemoveAuthorization(party, assignee.Name);
                  break;
               case AuthorizedItemType.Policy:
                  IPolicy policy = Repository.GetPolicyById(itemId);
                  Repository.RemoveAuthorization(policy, assignee.Name);
                  break;
               case AuthorizedItemType.Profile:
                  IProfile profile = Repository.GetProfileById(itemId);
                  // As in AddAuthorization, the profile is addressed by its Name rather than as an
                  // object.
                  Repository.RemoveAuthorization(profile.Name, assignee.Name);
                  break;
               default:
                  throw new ArgumentException($"Unsupported item type {itemType}", "AuthItemType");
            }

            // For folders with isRecursive set, RemoveAuthFolderRec is also called with the
            // assignee's name; other types skip this step.
            if (itemType == AuthorizedItemType.Folder && isRecursive)
            {
               IFolder folder = Repository.GetFolder(itemId);
               RemoveAuthFolderRec(folder, assignee.Name, true);
            }
         });
      }

      /// <summary>
      /// Reads the folder's authorization and qualification entries once and passes both lists to
      /// AddAuthToFolderRec for each direct child folder.
      /// </summary>
      public string GetAuthorizinedUsers(string folderId)
      {
         Execute(delegate
         {
            IFolder folder = Repository.GetFolder(folderId);
            var authEntries = Repository.GetAuthorizations(folder);
            var qualEntries = Repository.GetQualifications(folder);

            foreach (IFolder childFolder in folder.GetChildFolders())
            {
               AddAuthToFolderRec(childFolder, authEntries, qualEntries);
            }
         });

         // The returned value is the fixed string "true"; it carries nothing from the work done
         // inside Execute.
         return "true";
      }

      #endregion PolicyServiceOperations

      #region UserManagementServiceOperations

      public void UpdateUserPassword(IUser user, string newPassword)
      {
         // Computed once outside the delegate, so null and "" are treated the same. For example,
         // "" becomes null both for SetPassword and for the tracking call.
         bool isEmptyPassword = string.IsNullOrEmpty(newPassword);
         Execute(delegate
         {
            user.SetPassword(isEmptyPassword ? null : newPassword);
            // Tracking uses the same normalized value as SetPassword, so the two calls never
            // disagree on whether a password was set.
            UserManagementUtils.TryTrackPasswordUpdate(Repository, user.Name,
               isEmptyPassword ? null : newPassword);
         });
      }

      #endregion UserManagementServiceOperations

      #region AnnotationServiceOperations

      public AnnotationInfo CreateAnnotation(string objectTypeId, AnnotationTargetInfo annotationTargetInfo,
         string jsonData, string description, string packageId)
      {
         // Builds the annotation target from the info before Execute. Interval cases use
         // Interval1Date1 and Interval1Date2. Pair cases add Interval2Date1 and Interval2Date2,
         // four dates in all. Object cases cast the looked-up object to the temporal or related
         // interface they need. Timestamp uses Interval1Date1 alone. An unknown target type throws
         // before the package is resolved or anything is created.
         IAnnotationTarget annotationTarget = annotationTargetInfo.TargetTypeEnum switch
         {
            AnnotationTargetEnum.Interval =>
               Repository.GetDate(annotationTargetInfo.Interval1Date1).CreateDateInterval(
                  Repository.GetDate(annotationTargetInfo.Interval1Date2)),
            AnnotationTargetEnum.IntervalPair => (IAnnotationTarget)Repository.GetDate(
               annotationTargetInfo.Interval1Date1).CreateDateIntervalPair(
               Repository.GetDate(annotationTargetInfo.Interval1Date2),
               Repository.GetDate(annotationTargetInfo.Interval2Date1),
               Repository.GetDate(annotationTargetInfo.Interval2Date2)),
            AnnotationTargetEnum.Object => Repository.GetObject(annotationTargetInfo.ObjectId),
            AnnotationTargetEnum.ObjectInterval => Repository.GetObject(annotationTargetInfo.ObjectId).Cast<ITemporalObject>()
                  .CreateDateInterval(
                     Repository.GetDate(annotationTargetInfo.Interval1Date1),
                     Repository.GetDate(annotationTargetInfo.Interval1Date2)),
            AnnotationTargetEnum.ObjectIntervalPair => Repository.GetObject(annotationTargetInfo.ObjectId).Cast<ITemporalObject>()
                     .CreateDateIntervalPair(
                        Repository.GetDate(annotationTargetInfo.Interval1Date1),
                        Repository.GetDate(annotationTargetInfo.Interval1Date2),
                        Repository.GetDate(annotationTargetInfo.Interval2Date1),
                        Repository.GetDate(annotationTargetInfo.Interval2Date2)),
            AnnotationTargetEnum.ObjectObject => Repository.GetObject(annotationTargetInfo.ObjectId).Cast<IRelatedObject>()
                     .CreateRelatedObject(Repository.GetObject(annotationTargetInfo.RelatedObjectId)),
            AnnotationTargetEnum.ObjectObjectInterval => Repository.GetObject(annotationTargetInfo.ObjectId).Cast<IRelatedTemporalObject>()
                     .CreateDateInterval(
                        Repository.GetObject(annotationTargetInfo.RelatedObjectId),
                        Repository.GetDate(annotationTargetInfo.Interval1Date1),
                        Repository.GetDate(annotationTargetInfo.Interval1Date2)),
            AnnotationTargetEnum.ObjectObjectIntervalPair => Repository.GetObject(annotationTargetInfo.ObjectId).Cast<IRelatedTemporalObject>()
                     .CreateDateIntervalPair(
                        Repository.GetObject(annotationTargetInfo.RelatedObjectId),
                        Repository.GetDate(annotationTargetInfo.Interval1Date1),
                        Repository.GetDate(annotationTargetInfo.Interval1Date2),
                        Repository.GetDate(annotationTargetInfo.Interval2Date1),
                        Repository.GetDate(annotationTargetInfo.Interval2Date2)),
            AnnotationTargetEnum.Timestamp => Repository.GetDate(annotationTargetInfo.Interval1Date1),
            _ => throw new Exception("Unsupported annotation target type.")
         };

         // The package is resolved outside Execute, so a bad packageId is hit before the
         // annotation is created.
         IPackage package = Repository.GetPackageById(packageId);

         IObject annotation = null;
         Execute(delegate
         {
            // The annotation is created through its object type, found by objectTypeId, using the
            // target built above.
            annotation = Repository.GetObjTypeById(objectTypeId).CreateAnnotation(annotationTarget,
               jsonData, description, package);
         });

         // The returned info is built from the target read back from the created annotation, not
         // from the input annotationTargetInfo.
         return GetAnnotationInfo(annotation.Cast<IAnnotation>(),
            GetAnnotationTargetInfo(annotation.Cast<IAnnotation>().AnnotationTarget));
      }

      /// <summary>
      /// Runs no Execute call. It starts from the annotations Repository returns for
      /// options.AnnotationId and keeps only those that pass all three filters in turn.
      /// </summary>
      public AnnotationInfo[] SearchAnnotations(AnnotationSearchOptions options, OrderList order)
      {
         IDictionary<string, IAnnotation> annotations = Repository.GetAnnotations(options.AnnotationId);

         // First filter: the annotation's object type id must equal options.AnnotationTypeId
         // exactly.
         return annotations.Values.Where<IObject>(delegate(IObject annotation)
               {
                  return annotation.ObjType.Id == options.AnnotationTypeId;
               }).Cast<IAnnotation>().Where(delegate(IAnnotation annotation)
               {
                  // Second filter: the annotation's target must match one of options.TargetTypes,
                  // as decided by MatchesTargetTypes.
                  return StudioService.MatchesTargetTypes(annotation.AnnotationTarget, options.TargetTypes);
               }).Where(delegate(IAnnotation annotation)
               {
                  // Third filter: the package of the annotation's target must have an Id equal to
                  // options.TargetItemPackage.
                  return StudioService.GetTargetPackage(annotation.AnnotationTarget).Id == options.TargetItemPackage;
               })
            .Select(delegate(IAnnotation annotation)
                  {
                     // Each survivor is converted the same way CreateAnnotation builds its result,
                     // and results follow the enumeration order of the dictionary's values.
                     return GetAnnotationInfo(annotation, GetAnnotationTargetInfo(annotation.AnnotationTarget));
                  }).ToArray();
      }

      #endregion AnnotationServiceOperations

      #region OrganizationServices
      public void TeamAddParty(ITeam team, IParty party)
      {
         Execute(delegate
         {
            // Membership changes go through the team object inside Execute; this service adds no
            // checks of its own.
            team.AddMember(party);
         });
      }

      public void TeamRemoveParty(ITeam team, IParty party)
      {
         Execute(delegate
         {
            team.RemoveMember(party);
         });
      }
      #endregion OrganizationServices

      #region PackageServiceOperations

      public void Copy(string[] folderIds, string[] objectIds, string targetFolderId)
      {
         // All objects, folders, the target folder and the assigned authorizations are resolved
         // before Execute, keeping the order of the input arrays.
         List<IObject> objects = objectIds.Select(objectId => Repository.GetObject(objectId)).ToList();
         List<IFolder> folders = folderIds.Select(folderId => Repository.GetFolder(folderId)).ToList();

         IFolder targetFolder = Repository.GetFolder(targetFolderId);

         List<AuthorizationEntry> assignedAuthorizations = Repository.GetAssignedAuthorizations().ToList();

         Execute(delegate
         {
            // Copies with the CopyAuthorizations option, passing the current IceNetUserName and
            // the authorization list gathered above.
            ModelUtils.Copy(Repository, folders, objects, targetFolder, ModelUtils.CopyOptions.CopyAuthorizations, IceNetUserName, assignedAuthorizations, null);
         });
      }

      public void Move(ISessionUser user, string[] folderIds, string[] objectIds, string targetFolderIds)
      {
         Execute(delegate
         {
            // Hands the id arrays and target id to MoveRecursive inside a single Execute call.
            MoveRecursive(folderIds, objectIds, targetFolderIds);
         });
      }

      #region PackageOperations

      public string CreatePackage(string packageName, string displayName, string description, string version)
      {
         string retVal = null;
         Execute(delegate
         {
            // The new package's id is captured in retVal because the delegate cannot return it.
            IPackage package = Repository.CreatePackage(packageName, displayName, description, version);
            // Right after creation, the current user is granted Administration on the package in
            // the same Execute call.
            Repository.AddAuthorization(package, IceNetUserName, AuthorizationLevel.Administration);
            retVal = package.Id;
         });

         return retVal;
      }

      public void DestroyPackage(IPackage package)
      {
         Execute(delegate
         {
            package.Destroy();
         });
      }

      public void UpdatePackage(IPackage package, PackageInfo packageInfo)
      {
         Execute(delegate
         {
            package.Update(packageInfo.Name, packageInfo.DisplayName, packageInfo.Description, packageInfo.Version);
         });
      }

      public void AddDependency(IPackage package, IPackage dependentPackage)
      {
         Execute(delegate
         {
            package.AddDependency(dependentPackage);
         });
      }

      public void RemoveDependency(IPackage package, IPackage dependentPackage)
      {
         Execute(delegate
         {
            package.RemoveDependency(dependentPackage);
         });
      }

      #endregion PackageOperations

      #region AttrTypeOperations

      public string CreateAttrType(string packageId, string name, string displayName, string description,
         AttrValueType valueType, string uom, string rangeSpec)
      {
         string attrTypeId = null;

         Execute(delegate
         {
            // The package is resolved by id inside the delegate, as the last argument to
            // CreateAttrType.
            IAttrType attrType = Repository.CreateAttrType(name, displayName, description, valueType,
               uom, rangeSpec, Repository.GetPackageById(packageId));

            attrTypeId = attrType.Id;
         });

         return attrTypeId;
      }

      public void DestroyAttrType(IAttrType attrType)
      {
         Execute(delegate
         {
            attrType.Destroy();
         });
      }

      public void MoveAttrTypeToPackage(IAttrType attrType, IPackage targetPackage)
      {
         Execute(delegate
         {
            attrType.MoveToPackage(targetPackage);
         });
      }

      public void UpdateAttrType(IAttrType attrType, AttrTypeInfo attrTypeInfo)
      {
         // Copies five fields from the info; the value type given at creation is not among them,
         // so it stays unchanged.
         Execute(delegate
         {
            attrType.Name = attrTypeInfo.Name;
            attrType.DisplayName = attrTypeInfo.DisplayName;
            attrType.Description = attrTypeInfo.Description;
            attrType.Uom = attrTypeInfo.Uom;
            attrType.RangeSpec = attrTypeInfo.RangeSpec;
         });
      }

      #endregion AttrTypeOperations

      #region ProfileOperations

      public string CreateProfile(string name, string description)
      {
         string retVal = null;

         Execute(delegate
         {
            // The new profile's id is captured in retVal because the delegate cannot return it.
            IProfile profile = Repository.CreateProfile(name, description);

            retVal = profile.Id;
         });

         return retVal;
      }

      #endregion ProfileOperations

      #endregion PackageServiceOperations

      #endregion Service operations

      #region indirect package methods

      public void AddDependency(string packageId, string packageIdToDepend)
      {
         // Resolves both package ids and calls the object overload, so the dependency change still
         // runs inside that overload's Execute.
         AddDependency(Repository.GetPackageById(packageId), Repository.GetPackageById(packageIdToDepend));
      }

      public void RemoveDependency(string packageId, string packageIdToDepend)
      {
         // Same pattern for removal: both ids are looked up, then the object-based
         // RemoveDependency is called.
         RemoveDependency(Repository.GetPackageById(packageId), Repository.GetPackageById(packageIdToDepend));
      }

      #endregion indirect package methods
   }
}
