/*
 * Tests the Studio service's modelling calls and its authorization rules over the base class's
 * repository. Each call is made through the SDK adapter for a named user. Administrator builds the
 * packages, types, folders and objects, and the ids it gets back come out through out parameters
 * to feed the next call. Other users are made through the user-management service and given rights
 * directly on the repository inside a transaction. Their calls must then throw the matching
 * authorization exception and leave the data as it was.
 */
using System.Linq;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Domain.UserManagement.Service;
using RaltaDor.IceNet.Sdk.Service;

namespace Domain.Tests
{
    /// <summary>The Studio service as the web service and the desktop client reach it: built by the SDK's service factory over a repository.</summary>
    [TestFixture, NonParallelizable]
    public class StudioServiceTests : DomainTestBase
    {
        /// <summary>
        /// Fetched on every use, so each test asks the adapter for the Administrator's instance.
        /// </summary>
        StudioService Service => RepositoryServiceAdapter<StudioService>.Instance(Repository, "Administrator");

        [Test]
        public void ModelsAFolderOfObjectsAndReadsThemBack()
        {
            StudioService service = Service;
            service.PackageCreate("Shop", "Shop", "", "1.0", out string packageId);
            // The attribute type's id is later needed twice: by the attribute definition on Chair
            // and by the value set on the red chair.
            service.AttrTypeCreate("Shop.Colour", "Colour", "", AttrValueType.String, "", "", packageId, out string colourTypeId);
            service.ObjTypeCreate("Shop.Chair", "Chair", "", false, false, packageId, out ObjTypeInfo chair);
            // The definition's id is the key used further down to pick the colour out of the
            // object's attribute values.
            service.ObjTypeCreateAttrDef(chair.Id, "Colour", "Colour", "", RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Standard, colourTypeId, out string colourDefId);
            service.FolderCreate(Repository.RootFolder.Id, "Chairs", "", out string folderId);
            service.ObjectCreate(folderId, "Red chair", "", chair.Id, out ObjectInfoEx red);
            service.ObjectCreate(folderId, "Blue chair", "", chair.Id, out ObjectInfoEx _);
            // Only the red chair gets a value; the blue chair is left without one.
            service.ObjectSetAttrValues(red.Id, new[] { new AttrValueInfo { AttrDefId = colourDefId, AttrTypeId = colourTypeId, AttrValueType = AttrValueType.String, IsValueAssigned = true, Value = "red" } });

            service.FolderGetObjects(folderId, out ObjectInfoEx[] objects);
            // AreEquivalent ignores order, since the order of the folder listing is not part of
            // what is checked.
            CollectionAssert.AreEquivalent(new[] { "Red chair", "Blue chair" }, objects.Select(o => o.Name));
            service.ObjectGetDetails(red.Id, out ObjectDetail detail);
            // Single also fails if the definition's value appears twice or not at all.
            Assert.AreEqual("red", detail.AttrValues.Single(v => v.AttrDefId == colourDefId).Value);
        }

        [Test]
        public void RefusesAnObjectTypeNameThatExists()
        {
            StudioService service = Service;
            service.PackageCreate("Garden", "Garden", "", "1.0", out string packageId);
            service.ObjTypeCreate("Garden.Bench", "Bench", "", false, false, packageId, out ObjTypeInfo _);
            // The second create with the same name must throw, and its message must name the
            // existing type.
            var error = Assert.Catch(() => service.ObjTypeCreate("Garden.Bench", "Bench", "", false, false, packageId, out ObjTypeInfo _));
            StringAssert.Contains("Garden.Bench", error.Message);
        }

        [Test]
        public void AUserWithRightsOnlyOnTheTargetCannotMoveOrCopyAnotherFolder()
        {
            StudioService service = Service;
            service.FolderCreate(Repository.RootFolder.Id, "Locked", "", out string lockedId);
            service.FolderCreate(Repository.RootFolder.Id, "Open", "", out string openId);
            CreateUser("mover");
            // mover gets Write only on the target folder; this test grants it nothing on Locked.
            Repository.ExecuteTransaction(() => Repository.SetAuthorization(Repository.GetFolder(openId), "mover", AuthorizationLevel.Write));

            // Moving Locked into Open is refused even though the target is writable, because mover
            // has no rights on the folder being moved.
            Assert.Catch<FolderAuthorizationException>(() => RepositoryServiceAdapter<StudioService>.Instance(Repository, "mover").ServiceMove(new[] { lockedId }, new string[0], openId));
            // Locked is still under the root, so the refused move left the tree unchanged.
            Assert.AreEqual(Repository.RootFolder.Id, Repository.GetFolder(lockedId).ParentFolder.Id);
            // Copy is tried only after the move was both refused and proven to have had no effect.
            Assert.Catch<FolderAuthorizationException>(() => RepositoryServiceAdapter<StudioService>.Instance(Repository, "mover").ServiceCopy(new[] { lockedId }, new string[0], openId));
        }

        [Test]
        public void AUserWithRightsOnOnePackageCannotRemoveOrChangeAnAttributeOfAnother()
        {
            StudioService service = Service;
            service.PackageCreate("Mine", "Mine", "", "1.0", out string mineId);
            service.PackageCreate("Theirs", "Theirs", "", "1.0", out string theirsId);
            service.AttrTypeCreate("Theirs.Size", "Size", "", AttrValueType.String, "", "", theirsId, out string sizeTypeId);
            service.ObjTypeCreate("Theirs.Box", "Box", "", false, false, theirsId, out ObjTypeInfo box);
            service.ObjTypeCreateAttrDef(box.Id, "Size", "Size", "", RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Standard, sizeTypeId, out string sizeDefId);
            service.ObjTypeCreate("Mine.Cup", "Cup", "", false, false, mineId, out ObjTypeInfo cup);
            CreateUser("developer");
            Repository.ExecuteTransaction(() =>
            {
                // Write on System.Development and on Mine is granted, so a refusal can only come
                // from the Theirs package that owns the definition.
                Repository.SetAuthorization("System.Development", "developer", AuthorizationLevel.Write);
                Repository.SetAuthorization(Repository.GetPackageById(mineId), "developer", AuthorizationLevel.Write);
            });

            // The calls pair Mine's Cup with Theirs' definition, so the check must follow the
            // package of the definition and not only that of the type passed in.
            Assert.Catch<PackageAuthorizationException>(() => RepositoryServiceAdapter<StudioService>.Instance(Repository, "developer").ObjTypeRemoveAttrDef(cup.Id, sizeDefId));
            Assert.Catch<PackageAuthorizationException>(() => RepositoryServiceAdapter<StudioService>.Instance(Repository, "developer").ObjTypeUpdateAttrDef(cup.Id, sizeDefId, "Gone", "Gone", "", RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Standard));
            // The definition still has its old name after both refused calls, so the update
            // changed nothing.
            Assert.AreEqual("Size", Repository.GetObjAttrDefById(sizeDefId).Name);
        }

        /// <summary>
        /// Each user gets a password and empty user data; each test then grants any rights
        /// separately.
        /// </summary>
        void CreateUser(string name) => RepositoryServiceAdapter<UserManagementService>.Instance(Repository, "Administrator").UserManagementPartyCreate(new UserManagementPartyCreateInfo
        {
            Name = name, Description = "", ExternalId = "", PartyType = UserManagementPartyType.User,
            PasswordInfo = new UserManagementPasswordUpdateInfo { PasswordType = UserManagementPasswordUpdateType.Password, Password = "Secret-123" },
            UserData = new UserManagementUserDataInfo()
        });
    }
}
