/*
 * Adds debug logging helpers and the Studio and API service methods to StudioService. The logging
 * helpers use a stack trace and reflection to name the calling method and, optionally, its
 * parameter values. The service methods cover ping, repository mode and status, copying and moving
 * folders and objects, cache resets, and creating, querying and changing packages, their
 * dependencies and attribute types. Most mutating methods resolve their targets from Repository
 * first, call CheckAuthorization for the level they need, and then make the change inside
 * Repository.ExecuteTransaction. Results go back through out parameters as PackageInfo,
 * AttrTypeInfo or ObjTypeInfo copies, not as the repository objects themselves.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Collections.Generic;
using System.ComponentModel;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model; 
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Development.Service
{

    public partial class StudioService : IceNetService
    {
        /// <summary>
        /// Logs the declaring type and name of whichever method called this one, with no parameter
        /// values. All work, including building the stack trace, is skipped unless debug logging is
        /// enabled, so calls are cheap when debug is off.
        /// </summary>
        public void LogMethodCall()
        {
            if (StudioService.s_pLog.IsDebugEnabled)
            {
                StackTrace trace;
                MethodBase aMethodBase;

                trace = new StackTrace();
                // Frame 0 is LogMethodCall itself, so frame 1 is its direct caller.
                aMethodBase = trace.GetFrame(1).GetMethod();

                StudioService.s_pLog.Debug("Calling " + aMethodBase.DeclaringType + "." + aMethodBase.Name);
            }
        }

        /// <summary>
        /// Describes the method found stackLevels frames up the stack, then writes one debug line
        /// per declared parameter. Values are matched to parameters by position over the full
        /// parameter list, including out parameters. For example, a method (string a, out int b,
        /// bool c) expects c's value at aParamValues[2], so a placeholder must occupy index 1 even
        /// though it is never read.
        /// </summary>
        protected void LogMethodCall(int stackLevels, params object[] aParamValues)
        {
            if (StudioService.s_pLog.IsDebugEnabled)
            {
                StackTrace aStackTrace;
                MethodBase aMethodBase;
                string aParamStr;

                aStackTrace = new StackTrace();
                // With stackLevels = 1 this is the direct caller of this overload; the params-only
                // overload passes 2 to step over itself.
                aMethodBase = aStackTrace.GetFrame(stackLevels).GetMethod();

                StudioService.s_pLog.Debug("Calling " + aMethodBase.DeclaringType + "." + aMethodBase.Name);

                // Each parameter gets exactly one line, whether or not a matching value was
                // supplied.
                ParameterInfo[] aParameterInfos = aMethodBase.GetParameters();
                for (int i = 0; i < aParameterInfos.Length; i++)
                {
                    ParameterInfo aParam = aParameterInfos[i];
                    // Out parameters have no meaningful input value, so only the marker is printed
                    // and aParamValues[i] is not read.
                    if (aParam.IsOut)
                    {
                        StudioService.s_pLog.Debug("    " + String.Format("{0,-20} = <out>", aParam.Name));
                    }
                    else
                    {
                        // When fewer values than parameters are supplied, the missing ones print a
                        // marker instead of throwing IndexOutOfRangeException; any extra values
                        // past the parameter count are ignored.
                        if (aParamValues.Length <= i)
                        {
                            aParamStr = "<parameter array length mismatch>";
                        }
                        else if (aParamValues[i] == null)
                        {
                            aParamStr = "<null>";
                        }
                        else if (!aParam.ParameterType.IsInstanceOfType(aParamValues[i]))
                        {
                            aParamStr = "<parameter type mismatch>";
                        }
                        else
                        {
                            aParamStr = aParamValues[i].ToString();
                        }

                        // The {0,-20} format left-aligns the parameter name in a 20-character
                        // column, so the values line up, e.g. "mode                 = [Read]".
                        StudioService.s_pLog.Debug("    " + String.Format("{0,-20} = [{1}]", aParam.Name, aParamStr));
                    }
                }
            }
        }

        /// <summary>
        /// Passes 2 because frame 0 is the two-argument overload, frame 1 is this overload, and
        /// frame 2 is the service method that wants to be logged.
        /// </summary>
        protected void LogMethodCall(params object[] aParamValues)
        {
            LogMethodCall(2, aParamValues);
        }

        #region Public interface

        // ------------------------------------------------
        // Server interface
        // ------------------------------------------------

        [ServiceMethod(AllowAnonymous = true)]
        [ServiceCategory("IceNet.Studio")]
        public void Ping()
        {
            // Ping is marked AllowAnonymous, so it can be called without credentials; its only
            // effect is the debug log line.
            LogMethodCall();
        }

        /// <summary>
        /// Unlike Ping this method does not set AllowAnonymous. Its return value is declared
        /// required, with empty strings allowed, and it is always the constant "Pong".
        /// </summary>
        [ServiceMethod()]
        [ServiceCategory("IceNet.Studio")]
        [return: ServiceParameter("Message")]
        [return: ServiceRequired(AllowEmptyStrings = true)]
        public String Pong()
        {
            LogMethodCall();

            return "Pong";
        }

        /// <summary>
        /// The body is empty; the call's only effect is whatever the service infrastructure does
        /// for any incoming call.
        /// </summary>
        [ServiceMethod()]
        [ServiceCategory("IceNet.Studio")]
        public void ServiceKeepAlive()
        {
        }
        #endregion

        #region Studio interface

        // ------------------------------------------------
        // User interface
        // ------------------------------------------------

        [ServiceMethod()]
        [ServiceCategory("IceNet.Studio")]
        public void RepositorySetMode([ServiceParameter("RepositoryMode")] RepositoryMode mode)
        {
            // Changing the repository mode needs write access on "System.All"; the check throws
            // before RepositoryModeUtils is reached if the caller lacks it.
            CheckAuthorization("System.All", AuthorizationLevel.Write);

            RepositoryModeUtils.SetRepositoryMode(Repository, mode);
        }

        [ServiceMethod()]
        [ServiceCategory("IceNet.Studio")]
        public void RepositoryGetStatus(
            [ServiceParameter("RepositoryMode")] out RepositoryMode mode,
            [ServiceParameter("DatabaseTimestamp")] out DateTime databaseTimestamp,
            [ServiceParameter("RuntimeTimestamp")] out DateTime runtimeTimestamp,
            [ServiceParameter("ModelTimestamp")] out DateTime modelTimestamp,
            [ServiceParameter("ConfigTimestamp")] out DateTime configTimestamp)
        {
            // Reading status needs only read access on "System.All", one level lower than
            // RepositorySetMode.
            CheckAuthorization("System.All", AuthorizationLevel.Read);

            // All five out values are filled by RepositoryModeUtils; this method adds nothing
            // beyond the authorization check.
            RepositoryModeUtils.GetRepositoryStatus(
                Repository,
                out mode,
                out databaseTimestamp,
                out runtimeTimestamp,
                out modelTimestamp,
                out configTimestamp);
        }

        // ------------------------------------------------
        // Studio interface
        // ------------------------------------------------

        [ServiceMethod()]
        [ServiceCategory("IceNet.API")]
        [ServiceCategory("IceNet.Studio")]
        [Description("Copies folders and objects to a specific target folder.")]
        public void ServiceCopy(
            [ServiceParameter("FolderIdList")] String[] aFolderIds,
            [ServiceParameter("ObjectIdList")] String[] aObjectIds,
            [ServiceParameter("TargetFolderId")] String targetFolderId)
        {
            // Get the target folder first
            IFolder aTargetFolder = Repository.GetFolder(targetFolderId);

            // Obtain the current user for authorization
            CheckAuthorization(aTargetFolder, AuthorizationLevel.Write);

            // Source folders need only read access because copying leaves them unchanged, whereas
            // ServiceMove requires write. All checks run before the lists are built or the
            // transaction starts, so one failing id stops the whole request before anything is
            // copied.
            foreach (String aId in aFolderIds)
                CheckAuthorization(Repository.GetFolder(aId), AuthorizationLevel.Read);

            // Objects are authorized through their containing folder, not individually.
            foreach (String aId in aObjectIds)
                CheckAuthorization(Repository.GetObject(aId).Folder, AuthorizationLevel.Read);

            // Turns the id arrays into lists of repository items in the same order; the lists are
            // sized to the array lengths up front.
            List<IObject> aObjectList = CollectionUtils.Convert<String, IObject, List<IObject>>(
                aObjectIds,
                new List<IObject>(aObjectIds.Length),
                delegate(string aId)
                {
                    return Repository.GetObject(aId);
                });

            List<IFolder> aFolderList = CollectionUtils.Convert<String, IFolder, List<IFolder>>(
                aFolderIds,
                new List<IFolder>(aFolderIds.Length),
                delegate(string aId)
                {
                    return Repository.GetFolder(aId);
                });

            // Save the current list of permissions manually, because the Copy method may not set the
            // relevant permission depending on IceNetSingleOwner having been set or not.

            List<AuthorizationEntry> permissionList = new List<AuthorizationEntry>(Repository.GetAuthorizations(aTargetFolder));

            // The snapshot of the target's current permissions gets one more entry for the
            // IceNetUserName user at level 50. That way this user is granted on the target even if
            // the copy does not set it.
            permissionList.Add(
                new AuthorizationEntry
                {
                    PartyId = Repository.GetUserByName(IceNetUserName).Id,
                    PartyName = IceNetUserName,
                    PartyType = RaltaDor.IceNet.Core.Database.PartyType.User,
                    Authorization = 50
                }
            );
            
            // The copies and the permission restore run in one transaction, so they are committed
            // together.
            Repository.ExecuteTransaction(
                delegate
                {
                    // Each source folder is copied with ModelUtils.Copy, including outbound
                    // relationships, with IceNetUserName passed as the acting user.
                    foreach (IFolder aCopySourceFolder in aFolderList)

                        // Setting the parameter preserveDeveloper = false is important, because
                        // of the check related to objects' package state and copying.

                        ModelUtils.Copy(Repository, aCopySourceFolder, aTargetFolder, ModelUtils.CopyOptions.CopyOutboundRelationships, IceNetUserName);

                    // Loose objects are copied one by one with CopyTo after all folders have been
                    // copied.
                    foreach (IObject aCopySourceObject in aObjectList)
                        aCopySourceObject.CopyTo(aTargetFolder);

                    // Compares the permissions on the target after copying with the snapshot. A
                    // saved entry is dropped when the target already grants that party the same or
                    // a higher level. For example, saved 50 against a current 50 is dropped, while
                    // saved 50 against a current 30 is kept and reapplied.
                    foreach (AuthorizationEntry aPermission in Repository.GetAuthorizations(aTargetFolder))
                    {
                        // For whatever reason, the authorization list contains entries like { null, <folder id> , null, null}.
                        // The root cause is not found, but we have to ignore said entries to avoid throwing exceptions here.

                        if (aPermission.PartyId == null) continue;

                        for (int i = 0; i < permissionList.Count; i++)
                        {
                            AuthorizationEntry entry = permissionList[i];

                            // Snapshot entries without a party id cannot be matched, so they are
                            // left in the list.
                            if (entry.PartyId == null) continue;

                            if (entry.PartyId.Equals(aPermission.PartyId))
                            {
                                if (entry.Authorization <= aPermission.Authorization)
                                  permissionList.RemoveAt(i);
                            }
                        }
                    }

                    // Whatever remains in the snapshot is written back by party name with its
                    // saved level.
                    permissionList.ForEach(e => Repository.SetAuthorization(aTargetFolder, e.PartyName, e.Authorization));
                }
            );
        }

        [ServiceMethod()]
        [ServiceCategory("IceNet.API")]
        [ServiceCategory("IceNet.Studio")]
        [Description("Moves folders and objects to a new target folder.")]
        public void ServiceMove(
            [ServiceParameter("FolderIdList")] String[] aFolderIds,
            [ServiceParameter("ObjectIdList")] String[] aObjectIds,
            [ServiceParameter("TargetFolderId")] String targetFolderId)
        {
            // Get the target folder first
            IFolder aTargetFolder = Repository.GetFolder(targetFolderId);

            // Obtain the current user for authorization
            CheckAuthorization(aTargetFolder, AuthorizationLevel.Write);

            // Unlike ServiceCopy, source folders need write access, because moving changes where
            // their contents live.
            foreach (String aId in aFolderIds)
                CheckAuthorization(Repository.GetFolder(aId), AuthorizationLevel.Write);

            // Objects are checked through their current containing folder, which loses the object
            // on a move.
            foreach (String aId in aObjectIds)
                CheckAuthorization(Repository.GetObject(aId).Folder, AuthorizationLevel.Write);

            // Items are looked up again by id inside the transaction, and folders are moved before
            // objects.
            Repository.ExecuteTransaction(
                delegate
                {
                    foreach (String aId in aFolderIds)
                        Repository.GetFolder(aId).MoveTo(aTargetFolder);

                    foreach (String aId in aObjectIds)
                        Repository.GetObject(aId).MoveTo(aTargetFolder);
                }
            );
        }

        [ServiceMethod()]
        [ServiceCategory("IceNet.API")]
        [ServiceCategory("IceNet.Studio")]
        [Description("Resets the config timestamp of the caches.")]
        public void ResetConfigTimestamp()
        {
            // UpdatedConfig runs inside a transaction, so its changes are committed as a unit.
            Repository.ExecuteTransaction(
                delegate
                {
                    UpdatedConfig();
                }
            );
        }

        [ServiceMethod()]
        [ServiceCategory("IceNet.API")]
        [ServiceCategory("IceNet.Studio")]
        [Description("Resets the common cache database table.")]
        public void ResetCommonCache()
        {
            // CommonCacheDataClean runs inside a transaction, so the table reset is committed as a
            // unit.
            Repository.ExecuteTransaction(
                delegate
                {
                    CommonCacheDataClean();
                }
            );
        }

        // ------------------------------------------------
        // Packages
        // ------------------------------------------------

        [ServiceMethod()]
        [ServiceCategory("IceNet.API")]
        [ServiceCategory("IceNet.Studio")]
        [Description("Creates a package.")]
        public void PackageCreate(
            [ServiceParameter("Name")][ServiceRequired] string packageName,
            [ServiceParameter("DisplayName")][ServiceRequired] string packageDisplayName,
            [ServiceParameter("Description")][ServiceRequired(AllowEmptyStrings = true)] string packageDescr,
            [ServiceParameter("Version")][ServiceRequired] string packageVersion,
            [ServiceParameter("Id")][ServiceRequired] out string packageId)
        {
            // Out parameters must be definitely assigned, and an anonymous method cannot write to
            // an out parameter. So the new id is captured in i_packageId inside the delegate and
            // copied out after the transaction returns.
            packageId = "";

            // Creating a package needs write access on "System.Development"; there is no existing
            // package to check.
            CheckAuthorization("System.Development", AuthorizationLevel.Write);

            string i_packageId = "";

            Repository.ExecuteTransaction(
                delegate
                {
                    // The same values passed to CreatePackage are set again as properties on the
                    // next lines, after the package is created.
                    IPackage aNewPackage = Repository.CreatePackage(packageName, packageDisplayName, packageDescr, packageVersion);

                    aNewPackage.DisplayName = packageDisplayName;
                    aNewPackage.Description = packageDescr;
                    aNewPackage.Version = packageVersion;

                    i_packageId = aNewPackage.Id;
                }
            );

            // The id is only copied out once ExecuteTransaction has returned; if it throws, the
            // exception propagates instead.
            packageId = i_packageId;
        }

        [ServiceMethod()]
        [ServiceCategory("IceNet.API")]
        [ServiceCategory("IceNet.Studio")]
        [Description("Deletes a package. It is required that other packages do not depend on this package.")]
        public void PackageDestroy(
            [ServiceParameter("Id")] string packageId)
        {
            // The package is resolved before the authorization checks because CheckAuthorization
            // needs the package itself. The system-level check runs first, then the package-level
            // check.
            IPackage aPackage = Repository.GetPackageById(packageId);

            CheckAuthorization("System.Development", AuthorizationLevel.Write);
            CheckAuthorization(aPackage, AuthorizationLevel.Write);

            Repository.ExecuteTransaction(
                delegate
                {
                    // Perform actual operation
                    aPackage.Destroy();
                }
            );
        }

        [ServiceMethod()]
        [ServiceCategory("IceNet.API")]
        [ServiceCategory("IceNet.Studio")]
        [Description("Updates properties of a package.")]
        public void PackageUpdate(
            [ServiceParameter("PackageInfo")][ServiceRequired] PackageInfo sPackageInfo)
        {
            // Id is used only to find the package; the other four fields are then all overwritten
            // with whatever sPackageInfo holds, including null or empty values.
            IPackage aPackage = Repository.GetPackageById(sPackageInfo.Id);

            CheckAuthorization("System.Development", AuthorizationLevel.Write);
            CheckAuthorization(aPackage, AuthorizationLevel.Write);

            Repository.ExecuteTransaction(
                delegate
                {
                    aPackage.Name = sPackageInfo.Name;
                    aPackage.DisplayName = sPackageInfo.DisplayName;
                    aPackage.Description = sPackageInfo.Description;
                    aPackage.Version = sPackageInfo.Version;

                }
            );
        }

        [ServiceMethod()]
        [ServiceCategory("IceNet.API")]
        [ServiceCategory("IceNet.Studio")]
        [Description("Retrieves the list of all packages.")]
        public void PackageGetList(
            [ServiceParameter("PackageList")] out PackageInfo[] aPackages)
        {
            // The initial null is replaced below; an empty repository yields a zero-length array,
            // not null.
            aPackages = null;

            // No authorization check is made before listing; each package is copied field by field
            // into a new PackageInfo.
            var i_aPackges = Repository.GetPackages();
            aPackages = new PackageInfo[i_aPackges.Length];

            for (int i = 0; i < i_aPackges.Length; i++)
            {
                PackageInfo iPackageInfo = new PackageInfo();

                iPackageInfo.Id = i_aPackges[i].Id;
                iPackageInfo.Name = i_aPackges[i].Name;
                iPackageInfo.DisplayName = i_aPackges[i].DisplayName;
                iPackageInfo.Description = i_aPackges[i].Description;
                iPackageInfo.Version = i_aPackges[i].Version;

                aPackages[i] = iPackageInfo;
            }
        }

        [ServiceMethod()]
        [ServiceCategory("IceNet.API")]
        [ServiceCategory("IceNet.Studio")]
        [Description("Retrieves information about a package.")]
        public void PackageGetInfo(
            [ServiceParameter("Id")] string packageId,
            [ServiceParameter("PackageInfo")] out PackageInfo sPackage)
        {
            // The out value is created first and filled from the looked-up package; the same five
            // fields as in PackageGetList are copied.
            sPackage = new PackageInfo();

            var aPackage = Repository.GetPackageById(packageId);

            sPackage.Id = aPackage.Id;
            sPackage.Name = aPackage.Name;
            sPackage.DisplayName = aPackage.DisplayName;
            sPackage.Description = aPackage.Description;
            sPackage.Version = aPackage.Version;
        }

        [ServiceMethod()]
        [ServiceCategory("IceNet.API")]
        [ServiceCategory("IceNet.Studio")]
        [Description("Retrieves information about a package identified by name.")]
        public void PackageGetInfoByName(
            [ServiceParameter("Name")] string packageName,
            [ServiceParameter("PackageInfo")] out PackageInfo sPackage)
        {
            sPackage = new PackageInfo();

            // Same as PackageGetInfo, except that the lookup is by name instead of by id.
            var aPackage = Repository.GetPackageByName(packageName);

            sPackage.Id = aPackage.Id;
            sPackage.Name = aPackage.Name;
            sPackage.DisplayName = aPackage.DisplayName;
            sPackage.Description = aPackage.Description;
            sPackage.Version = aPackage.Version;
        }

        [ServiceMethod()]
        [ServiceCategory("IceNet.API")]
        [ServiceCategory("IceNet.Studio")]
        [Description("Adds a package dependency.")]
        public void PackageAddDependency(
            [ServiceParameter("Id")] string packageId,
            [ServiceParameter("ToPackageId")] string toPackageId)
        {
            // Both packages are resolved first, but only the depending package needs write access;
            // the package depended on is only read.
            IPackage aPackage = Repository.GetPackageById(packageId);
            IPackage aToPackage = Repository.GetPackageById(toPackageId);

            CheckAuthorization("System.Development", AuthorizationLevel.Write);
            CheckAuthorization(aPackage, AuthorizationLevel.Write);

            Repository.ExecuteTransaction(
                delegate
                {
                    aPackage.AddDependency(aToPackage);
                }
            );
        }

        [ServiceMethod()]
        [ServiceCategory("IceNet.API")]
        [ServiceCategory("IceNet.Studio")]
        [Description("Removes a package dependency.")]
        public void PackageRemoveDependency(
            [ServiceParameter("Id")] string packageId,
            [ServiceParameter("ToPackageId")] string toPackageId)
        {
            // Same checks as PackageAddDependency: only the package whose dependency list changes
            // needs write access.
            IPackage aPackage = Repository.GetPackageById(packageId);
            IPackage aToPackage = Repository.GetPackageById(toPackageId);

            CheckAuthorization("System.Development", AuthorizationLevel.Write);
            CheckAuthorization(aPackage, AuthorizationLevel.Write);

            Repository.ExecuteTransaction(
                delegate
                {
                    aPackage.RemoveDependency(aToPackage);
                }
            );
        }

        [ServiceMethod()]
        [ServiceCategory("IceNet.API")]
        [ServiceCategory("IceNet.Studio")]
        [Description("Retrieves all dependencies of a specific package.")]
        public void PackageGetDependencies(
            [ServiceParameter("Id")] string packageId,
            [ServiceParameter("Dependencies")] out PackageInfo[] aDependencies)
        {
            aDependencies = null;

            // Returns the packages this package depends on, converted to PackageInfo in the order
            // GetDependencies yields them.
            IPackage[] aPackages = Repository.GetPackageById(packageId).GetDependencies();

            aDependencies = new PackageInfo[aPackages.Length];

            for (int i = 0; i < aPackages.Length; i++)
            {
                PackageInfo aPackageInfo = new PackageInfo();

                aPackageInfo.Id = aPackages[i].Id;
                aPackageInfo.Name = aPackages[i].Name;
                aPackageInfo.DisplayName = aPackages[i].DisplayName;
                aPackageInfo.Description = aPackages[i].Description;
                aPackageInfo.Version = aPackages[i].Version;

                aDependencies[i] = aPackageInfo;
            }
        }

        [ServiceMethod()]
        [ServiceCategory("IceNet.API")]
        [ServiceCategory("IceNet.Studio")]
        [Description("Retrieves all packages that depend on a specific package.")]
        public void PackageGetDependentPackages(
            [ServiceParameter("Id")] string packageId,
            [ServiceParameter("DependentPackages")] out PackageInfo[] aDependentPackages)
        {
            aDependentPackages = null;

            // The reverse direction of PackageGetDependencies: packages that depend on this one,
            // converted the same way.
            IPackage[] aPackages = Repository.GetPackageById(packageId).GetDependentPackages();

            aDependentPackages = new PackageInfo[aPackages.Length];

            for (int i = 0; i < aPackages.Length; i++)
            {
                PackageInfo aPackageInfo = new PackageInfo();

                aPackageInfo.Id = aPackages[i].Id;
                aPackageInfo.Name = aPackages[i].Name;
                aPackageInfo.DisplayName = aPackages[i].DisplayName;
                aPackageInfo.Description = aPackages[i].Description;
                aPackageInfo.Version = aPackages[i].Version;

                aDependentPackages[i] = aPackageInfo;
            }
        }

        [ServiceMethod()]
        [ServiceCategory("IceNet.API")]
        [ServiceCategory("IceNet.Studio")]
        [Description("Retrieves if a specific package recursively depends on another specific package.")]
        public void PackageIsDependentOnPackage(
            [ServiceParameter("Id")] string packageId,
            [ServiceParameter("Dependency")] string dependingPackageId,
            [ServiceParameter("IsDependent")] out bool isDependent)
        {
            IPackage aPackage = Repository.GetPackageById(packageId);
            IPackage aDependentPackage = Repository.GetPackageById(dependingPackageId);

            // Passing true makes the check recursive, so indirect dependencies count. With A
            // depending on B and B on C, asking whether A depends on C gives true.
            isDependent = aPackage.IsDependentOn(aDependentPackage, true);
        }

        [ServiceMethod()]
        [ServiceCategory("IceNet.API")]
        [ServiceCategory("IceNet.Studio")]
        [Description("Retrieves all attribute types of a specific package.")]
        public void PackageGetAttrTypes(
            [ServiceParameter("Id")] string packageId,
            [ServiceParameter("AttrTypeList")] out AttrTypeInfo[] aAttrTypes)
        {
            aAttrTypes = null;

            // Each attribute type's PackageId is read from its own Package, not taken from the
            // packageId argument.
            IAttrType[] aTypes = Repository.GetPackageById(packageId).GetAttrTypes();

            aAttrTypes = new AttrTypeInfo[aTypes.Length];

            for (int i = 0; i < aTypes.Length; i++)
            {
                AttrTypeInfo aAttrTypeInfo = new AttrTypeInfo();

                aAttrTypeInfo.Id = aTypes[i].Id;
                aAttrTypeInfo.Name = aTypes[i].Name;
                aAttrTypeInfo.DisplayName = aTypes[i].DisplayName;
                aAttrTypeInfo.Description = aTypes[i].Description;
                aAttrTypeInfo.PackageId = aTypes[i].Package.Id;
                aAttrTypeInfo.ValueType = aTypes[i].ValueType;
                aAttrTypeInfo.Uom = aTypes[i].Uom;
                aAttrTypeInfo.RangeSpec = aTypes[i].RangeSpec;

                aAttrTypes[i] = aAttrTypeInfo;
            }
        }

        [ServiceMethod()]
        [ServiceCategory("IceNet.API")]
        [ServiceCategory("IceNet.Studio")]
        [Description("Retrieves all object types of a specific package.")]
        public void PackageGetObjTypes(
            [ServiceParameter("Id")] string packageId,
            [ServiceParameter("ObjTypeList")] out ObjTypeInfo[] aObjTypes)
        {
            aObjTypes = null;

            // Object types are converted field by field into ObjTypeInfo, including the IsAbstract
            // and IsBulk flags.
            IObjType[] aTypes = Repository.GetPackageById(packageId).GetObjTypes();

            aObjTypes = new ObjTypeInfo[aTypes.Length];

            for (int i = 0; i < aTypes.Length; i++)
            {
                ObjTypeInfo aObjTypeInfo = new ObjTypeInfo();

                aObjTypeInfo.Id = aTypes[i].Id;
                aObjTypeInfo.Name = aTypes[i].Name;
                aObjTypeInfo.DisplayName = aTypes[i].DisplayName;
                aObjTypeInfo.Description = aTypes[i].Description;
                aObjTypeInfo.IsAbstract = aTypes[i].IsAbstract;
                aObjTypeInfo.IsBulk = aTypes[i].IsBulk;
                aObjTypeInfo.PackageId = aTypes[i].Package.Id;

                aObjTypes[i] = aObjTypeInfo;
            }
        }

        [ServiceMethod()]
        [ServiceCategory("IceNet.API")]
        [ServiceCategory("IceNet.Studio")]
        [Description("Retrieves all relationship types of a specific package.")]
        public void PackageGetRelTypes(
            [ServiceParameter("Id")] string packageId,
            [ServiceParameter("RelTypeList")] out RelTypeInfo[] aRelTypeInfo)
        {
            aRelTypeInfo = null;

            IRelType[] aTypes = Repository.GetPackageById(packageId).GetRelTypes();

            // The conversion into RelTypeInfo is delegated to CreateRelTypeArray, which assigns
            // the out array.
            CreateRelTypeArray(aTypes, out aRelTypeInfo);
        }

        // ------------------------------------------------
        // Attribute types
        // ------------------------------------------------

        [ServiceMethod()]
        [ServiceCategory("IceNet.API")]
        [ServiceCategory("IceNet.Studio")]
        [Description("Creates an attribute type and returns the ID.")]
        public void AttrTypeCreate(
            [ServiceParameter("Name")] string attrTypeName,
            [ServiceParameter("DisplayName")] string attrTypeDisplayName,
            [ServiceParameter("Description")] string attrTypeDescr,
            [ServiceParameter("ValueType")] AttrValueType attrValueType,
            [ServiceParameter("Unit")] string attrTypeUom,
            [ServiceParameter("RangeSpec")] string attrTypeRangeSpec,
            [ServiceParameter("PackageId")] string packageId,
            [ServiceParameter("Id")] out string attrTypeId)
        {
            // Same pattern as PackageCreate: the new id is captured in a local inside the delegate
            // and copied to the out parameter afterwards.
            attrTypeId = "";
            IPackage aPackage = Repository.GetPackageById(packageId);

            CheckAuthorization("System.Development", AuthorizationLevel.Write);
            // The caller needs write access both system-wide and on the package that will own the
            // new type.
            CheckAuthorization(aPackage, AuthorizationLevel.Write);

            string i_attrTypeId = "";

            Repository.ExecuteTransaction(
                delegate
                {
                    // All values go to CreateAttrType and are then set again as properties on the
                    // new type.
                    IAttrType aNewType = Repository.CreateAttrType(attrTypeName, attrTypeDisplayName, attrTypeDescr, attrValueType, attrTypeUom, attrTypeRangeSpec, aPackage);

                    aNewType.DisplayName = attrTypeDisplayName;
                    aNewType.Description = attrTypeDescr;
                    aNewType.ValueType = attrValueType;
                    aNewType.Uom = attrTypeUom;
                    aNewType.RangeSpec = attrTypeRangeSpec;

                    i_attrTypeId = aNewType.Id;
                }
            );

            attrTypeId = i_attrTypeId;
        }

        [ServiceMethod()]
        [ServiceCategory("IceNet.API")]
        [ServiceCategory("IceNet.Studio")]
        [Description("Deletes a specific attribute type.")]
        public void AttrTypeDestroy(
            [ServiceParameter("Id")] string attrTypeId)
        {
            // Authorization is checked against the package that owns the attribute type, which is
            // why the type is resolved first.
            IAttrType aType = Repository.GetAttrTypeById(attrTypeId);

            CheckAuthorization("System.Development", AuthorizationLevel.Write);
            CheckAuthorization(aType.Package, AuthorizationLevel.Write);

            Repository.ExecuteTransaction(
                delegate
                {
                    // Perform actual operation
                    aType.Destroy();
                }
            );
        }

        [ServiceMethod()]
        [ServiceCategory("IceNet.API")]
        [ServiceCategory("IceNet.Studio")]
        [Description("Moves an attribute type to another package.")]
        public void AttrTypeMoveTo(
            [ServiceParameter("Id")] string attrTypeId,
            [ServiceParameter("PackageId")] string packageId)
        {
            // Both the type and the target package are resolved before any check, so an unknown id
            // fails before the transaction starts.
            IAttrType aType = Repository.GetAttrTypeById(attrTypeId);
            IPackage aTargetPackage = Repository.GetPackageById(packageId);

            CheckAuthorization("System.Development", AuthorizationLevel.Write);
            CheckAuthorization(aTargetPackage, AuthorizationLevel.Write);
            // Write access is required on both the target package and the current owning package,
            // since both change.
            CheckAuthorization(aType.Package, AuthorizationLevel.Write);

            Repository.ExecuteTransaction(
                delegate
                {
                    // Perform actual operation
                    aType.MoveToPackage(aTargetPackage);
                }
            );
        }
        #endregion
    }
}
