/*
 * Exercises the repository and database layers against one shared fixture. SetUp runs
 * InitializeRepository inside a transaction to create packages, folders, object, relation and
 * attribute types, and then the single test calls twelve sub-tests in a fixed order. Each sub-test
 * makes its changes inside Repository.ExecuteTransaction, copying results into captured locals,
 * and asserts on them after the transaction returns. The sub-tests share the fields and the stored
 * data, so later ones depend on earlier ones: RelationshipTests relies on the object types that
 * ObjectTests adds to relType3 and xpmRelType3, and FolderTests clears the objects that
 * FavoriteTests put in folder1.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

using NUnit.Framework;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Database.UserManagement;


using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.Test.Base.Database.Implementation
{
    /// <summary>
    /// NUnit fixture. Repository and OutputText are used without qualification throughout and are
    /// not declared in this class, so they come from DatabaseTestBase.
    /// </summary>
    [TestFixture]
    [Category("Database")]
    public class DatabaseImplTest : DatabaseTestBase
    {
        /// <summary>
        /// Handles created by InitializeRepository, kept so that every sub-test can reach them.
        /// They are not reset between sub-tests, so a change made by one sub-test is seen by the
        /// next.
        /// </summary>
        IPackage package;
        IPackage package2;
        IObjType objType0;
        IObjType objType1;
        IObjType objType2;
        /// <summary>
        /// The xpm-prefixed object types are the ones passed to Repository.SetExtended with true
        /// during initialization. The other object types are left as created.
        /// </summary>
        IObjType xpmObjType0;
        IObjType xpmObjType1;
        IObjType xpmObjType2;
        IObjType xpmObjType3;
        IRelType relType0;
        IRelType relType1;
        IRelType relType2;
        IRelType relType3;
        /// <summary>
        /// As with the object types, only the xpm-prefixed relation types are passed to SetExtended
        /// with true.
        /// </summary>
        IRelType xpmRelType0;
        IRelType xpmRelType1;
        IRelType xpmRelType2;
        IRelType xpmRelType3;
        /// <summary>
        /// AT0 to AT6 belong to package and AT7 to AT12 to package2. AttrTypeTests reloads four of
        /// them by name and destroys attrType0.
        /// </summary>
        IAttrType attrType0;
        IAttrType attrType1;
        IAttrType attrType2;
        IAttrType attrType3;
        IAttrType attrType4;
        IAttrType attrType5;
        IAttrType attrType6;
        IAttrType attrType7;
        IAttrType attrType8;
        IAttrType attrType9;
        IAttrType attrType10;
        IAttrType attrType11;
        IAttrType attrType12;
        /// <summary>
        /// folder0 and folder1 sit directly under the root folder, and folder2 to folder4 sit under
        /// folder1. FolderTests destroys folder0 and later overwrites folder0 and folder1 through
        /// the out parameters of its lookup calls.
        /// </summary>
        IFolder folder0;
        IFolder folder1;
        IFolder folder2;
        IFolder folder3;
        IFolder folder4;

        public DatabaseImplTest()
        {
        }

        /// <summary>
        /// NUnit calls this before each test. The fixture has only one [Test], so the schema is
        /// built once and the whole chain of sub-tests runs against that single state.
        /// </summary>
        [SetUp]
        protected void SetUp()
        {
            // The whole schema build happens in one ExecuteTransaction call, so each sub-test
            // starts from handles that are already assigned.
            Repository.ExecuteTransaction(InitializeRepository);
        }

        [Test]
        public void DatabaseImplementationTest()
        {
            // The order is significant. FolderTests empties folder1 after FavoriteTests fills it.
            // ObjectTests grants object types to relType3 and xpmRelType3, which RelTypeTests and
            // RelationshipTests then use. Several sub-tests also move types that earlier ones
            // already moved.
            PackageTests();
            AttrTypeTests();
            AuthTests();
            FavoriteTests();
            FolderTests();
            ObjTypeTests();
            ObjectTests();
            RelTypeTests();
            RelationshipTests();
            SessionTests();
            PartyAndAuthTests();
            VaultTests();
        }

        public void PackageTests()
        {
            // A local captured and assigned by a lambda must be definitely assigned before the
            // lambda, because the compiler cannot tell that the lambda ran; default satisfies that
            // rule. The same reason explains the null and empty initializers in the later
            // sub-tests.
            DatabaseStatistics statistics = default(DatabaseStatistics);

            // Check Repository faster mode is stored as time
            RepositoryModeUtils.SetRepositoryMode(Repository, RepositoryMode.Runtime);
            // The mode is switched to Runtime and then back to Design. The assertion afterward
            // expects the stored mode to read Design, so the second call must overwrite what the
            // first one stored.
            RepositoryModeUtils.SetRepositoryMode(Repository, RepositoryMode.Design);

            // InitializeRepository made package depend on package2. Removing that edge first and
            // then adding the reverse edge leaves package2 with one dependency, which the count of
            // 1 below checks.
            Repository.ExecuteTransaction(() =>
            {
                package.RemoveDependency(package2);
                package2.AddDependency(package);
                // Statistics are read inside the same transaction, after the dependency change. No
                // IObject has been created yet at this point in the sequence, so ObjectCount is
                // expected to be 0.
                statistics = Repository.GetDatabaseStatistics();
            });

            // Only the mode is checked; the other four out values are discarded.
            RepositoryModeUtils.GetRepositoryStatus(Repository, out var mode, out _, out _, out _, out _);
            Assert.AreEqual(RepositoryMode.Design, mode, "Repository timestamp not deleted.");
            
            Assert.AreEqual(1, package2.GetDependencies().Count(), "Error in package dependencies.");
            Assert.AreEqual(0, statistics.ObjectCount, "Error in db statistics.");
        }

        public void AttrTypeTests()
        {
            // The handles are reloaded by name from the types created during initialization.
            // attrType0 must be fetched before the transaction, because the transaction destroys
            // it.
            attrType0 = Repository.GetAttrTypeByName("AT0");
            attrType1 = Repository.GetAttrTypeByName("AT1");
            attrType3 = Repository.GetAttrTypeByName("AT3");
            attrType6 = Repository.GetAttrTypeByName("AT6");

            Repository.ExecuteTransaction(() =>
            {
                attrType1.MoveToPackage(package2);
                // EnumTest1 and EnumTest2 are added, EnumTest2 is removed and EnumTest3 is added,
                // leaving EnumTest1 and EnumTest3. SetEnumValueIndices then reorders them to
                // EnumTest3, EnumTest1, which is the exact sequence asserted below.
                attrType3.AddEnumValue("EnumTest1");
                attrType3.AddEnumValue("EnumTest2");
                attrType3.RemoveEnumValue("EnumTest2");
                attrType3.AddEnumValue("EnumTest3");
                attrType3.SetEnumValueIndices(new string[] { "EnumTest3", "EnumTest1" });
                attrType3.Description = "Ordered enum type.";
                // AT0 has no attribute definitions created on it during initialization. Its
                // destruction is checked by TryGetAttrTypeByName failing.
                attrType0.Destroy();
            });
            // AT6 is used by AD0 on objType0 and AD1 on objType1, and by RAD2 on relType1 and RAD3
            // on relType2. That gives the expected two object usages and two relation usages.
            attrType6.GetWhereUsedList(out var attrDefs, out var relAttrDefs);
            Assert.AreEqual(2, attrDefs.Count(), "AttrType usages count is wrong.");
            Assert.AreEqual(2, relAttrDefs.Count(), "AttrType usages count is wrong.");

            Assert.IsFalse(attrType3.GetEnumValues().Contains("EnumTest2"), "AttrType enum value was not removed.");
            Assert.IsTrue(attrType3.GetEnumValues().SequenceEqual(new string[] { "EnumTest3", "EnumTest1" }), "AttrType has incorrect order of enum values.");
            Assert.IsTrue(attrType3.Description == "Ordered enum type.", "AttrType was not updated.");
            Assert.IsTrue(attrType1.GetPackage().Id == package2.Id, "AttrType was not moved to Package.");
            // The out argument writes into the attrType0 field, so after this assertion the field
            // holds whatever the failed lookup returned.
            Assert.IsFalse(Repository.TryGetAttrTypeByName("AT0", out attrType0), "AttrType was not destroyed.");
        }

        public void AuthTests()
        {
            IObject object0 = null;
            IObject object1 = null;
            // The user is looked up by name outside the transaction. The assertion on user.Name
            // below holds only if an Administrator user already exists in the repository.
            IUser user = Repository.GetUserByName("Administrator");

            Repository.ExecuteTransaction(() =>
            {
                // These objects go into the root folder, so the clearing loop in FolderTests,
                // which walks only folder1, does not touch them.
                object0 = objType1.Create<IObject>(Repository.RootFolder, "Test1", "");
                object1 = objType1.Create<IObject>(Repository.RootFolder, "Test2", "Test2");

                // object0 keeps one Write entry. object1 gets Read and then loses it, so the
                // expected counts are 1 and 0.
                Repository.AddAuthorization(object0, user.Name, AuthorizationLevel.Write);
                Repository.AddAuthorization(object1, user.Name, AuthorizationLevel.Read);
                Repository.RemoveAuthorization(object1, user.Name);
            });

            var authEntries0 = Repository.GetAuthorizations(object0);
            var authEntries1 = Repository.GetAuthorizations(object1);

            Assert.IsTrue(user.Name == "Administrator", "User does not exist.");
            Assert.IsTrue(authEntries0.Count() == 1, "Get authorization enties error.");
            Assert.IsTrue(authEntries1.Count() == 0, "Remove authorization error.");
        }

        public void FavoriteTests()
        {
            IObject object0 = null;
            IObject object1 = null;
            // Favorites are keyed by the user name string rather than by an IUser handle.
            string userName = "Administrator";

            Repository.ExecuteTransaction(() =>
            {
                object0 = objType1.Create<IObject>(folder1, "Test1", "");
                object1 = objType1.Create<IObject>(folder1, "Test2", "Test2");

                // Two objects are added and one deleted, leaving one object favorite. Three
                // folders are added and one deleted, leaving two folder favorites. These are the
                // counts asserted below.
                Repository.AddFavorite(userName, object0);
                Repository.AddFavorite(userName, object1);
                Repository.DeleteFavorite(userName, object1);

                // This read happens inside the transaction and its result is discarded. The
                // asserted values come from the reads after the transaction returns.
                Repository.GetFavoriteObjects(userName);
                Repository.SetFavoriteDescription(userName, object0, "My favorite object");

                Repository.AddFavorite(userName, folder1);
                Repository.AddFavorite(userName, folder2);
                Repository.AddFavorite(userName, folder3);
                Repository.DeleteFavorite(userName, folder3);

                Repository.GetFavoriteFolders(userName);
                Repository.SetFavoriteDescription(userName, folder1, "My favorite folder");
            });

            var objectsEntries = Repository.GetFavoriteObjects(userName);
            var foldersEntries = Repository.GetFavoriteFolders(userName);

            Assert.AreEqual(1, objectsEntries.Count(), "Error in add Object to favorites.");
            Assert.AreEqual(2, foldersEntries.Count(), "Error in add Folder to favorites.");
            Assert.AreEqual("My favorite object", objectsEntries[0].FavoriteDescription, "Error in description of favorite Object entry.");
            // Only folder1 got a description, so index 0 is expected to be folder1, the first
            // folder added.
            Assert.AreEqual("My favorite folder", foldersEntries[0].FavoriteDescription, "Error in description of favorite Folder entry.");
        }

        public void FolderTests()
        {
            IObject object0 = null;
            IObject object1 = null;
            FolderRecord[] foldersRoots = null;
            // The Id is copied before the transaction destroys folder0, so the lookup after the
            // transaction has a value to search for.
            string folder0Id = folder0.Id;

            Repository.ExecuteTransaction(() =>
            {
                // folder1 keeps the key Folder1. folder2 gets a key that is then deleted; only the
                // first key is asserted.
                folder1.AddKey("Folder1");
                folder2.AddKey("Folder2");
                folder2.DeleteKey("Folder2");
                folder0.Destroy();

                // This loop destroys the two objects that FavoriteTests created in folder1. After
                // the two creations below, GetObjectsCount then returns exactly 2.
                foreach (IObject item in folder1.GetObjects())
                {
                    item.Destroy();
                }

                object0 = objType1.Create<IObject>(folder1, "Test1", "");
                object1 = objType1.Create<IObject>(folder1, "Test2", "Test2");
                // folder4 moves under folder3 before the reorder. That leaves folder1 with exactly
                // folder2 and folder3 as children, which is the set named in
                // SetChildFolderIndices.
                folder4.MoveTo(folder3);
                folder4.Name = "New F4";

                folder1.SetChildFolderIndices(new IFolder[] { folder3, folder2 });
                folder3.Touch();

                // FolderGetRoots goes to the database layer directly and returns records, not
                // IFolder handles. Only non-emptiness is checked.
                Repository.Database.FolderGetRoots(out foldersRoots);
            });
            // This call runs after the transaction. folder is expected to be folder1's record,
            // compared by Id at the end.
            Repository.Database.FolderGetParent(folder2.Id, out bool found, out FolderRecord folder);

            Assert.AreEqual(2, folder1.GetObjectsCount(), "Error in get Objects count in Folder.");
            // These lookups overwrite the folder1 and folder0 fields through their out parameters.
            // folder1 is used again right after, so the key lookup must succeed for the following
            // assertions to refer to the same folder.
            Assert.IsTrue(Repository.TryGetFolderByKey("Folder1", out folder1), "Error in add Folder key.");
            Assert.IsFalse(Repository.TryGetFolder(folder0Id, out folder0), "Error in destroy Folder.");

            Assert.AreEqual(folder1, folder2.GetParentFolder(), "Error in get parent Folder.");
            // folder1 was created on the root folder, so its ParentFolder should equal
            // GetRootFolder.
            Assert.AreEqual(folder1.ParentFolder, Repository.GetRootFolder(), "Error in get root Folder.");
            Assert.AreEqual(folder3, folder4.GetParentFolder(), "Error in move Folder.");
            Assert.IsTrue(folder1.GetChildFolders().SequenceEqual(new IFolder[] { folder3, folder2 }), "Error in set Folder indicies.");
            Assert.AreEqual("New F4", folder4.Name, "Error in Folder update.");
            Assert.IsTrue(foldersRoots.Any(), "Folder get roots is empty.");
            Assert.AreEqual(folder1.Id, folder.Id, "Parent folder not found.");
        }

        public void ObjTypeTests()
        {
            IAttrDef attrDef;
            // These start as empty arrays because the lambda assigns them and they are read after
            // the lambda, which requires definite assignment.
            IAttrDef[] attrDefs = new IAttrDef[] { };
            IAttrDef[] xpmAttrDefs = new IAttrDef[] { };

            Repository.ExecuteTransaction(() =>
            {
                // objType2 starts with AD2 to AD6 and TAD1 from initialization. AD3 is destroyed
                // and AD6 is moved to objType0 before the list is read, so neither of them is part
                // of the reversed order written back below.
                attrDef = objType2.GetAttrDefByName("AD3");
                attrDef.Destroy();

                attrDef = objType2.GetAttrDefByName("AD6");
                attrDef.MoveToObjType(objType0);

                // After objType0 is removed, objType1 remains as objType2's supertype.
                objType2.RemoveSupertype(objType0);
                objType2.MoveToPackage(package2);

                attrDefs = objType2.GetAttrDefs(false);
                // The current order is reversed and written back. For two or more distinct
                // definitions this always differs from the stored order. The assertion after the
                // transaction compares the stored order with this array.
                attrDefs = attrDefs.Reverse().ToArray();
                objType2.SetAttrDefIndices(attrDefs);

                attrDef = objType2.GetAttrDefByName("AD2");
                // The type change runs after the reorder. It switches AD2 from AT5, a Real type,
                // to AT11, also a Real type.
                attrDef.ChangeAttrType(attrType11);

                //XPM
                attrDef = xpmObjType3.GetAttrDefByName("XAD1");
                // The same steps run on the extended type xpmObjType3, with indexing added. XAD2
                // is indexed, and XAD3 is indexed and then unindexed. The later IsIndexed checks
                // expect true and false.
                attrDef.Destroy();

                attrDef = xpmObjType3.GetAttrDefByName("XAD2");
                Repository.SetIndexed(attrDef, true);

                attrDef = xpmObjType3.GetAttrDefByName("XAD3");
                Repository.SetIndexed(attrDef, true);
                Repository.SetIndexed(attrDef, false);

                attrDef = xpmObjType3.GetAttrDefByName("XAD4");
                // XAD4 moves to xpmObjType1, which is then removed as xpmObjType3's supertype.
                // xpmObjType2 stays as a supertype.
                attrDef.MoveToObjType(xpmObjType1);

                xpmObjType3.RemoveSupertype(xpmObjType1);
                xpmObjType3.MoveToPackage(package2);

                xpmAttrDefs = xpmObjType3.GetAttrDefs(false);
                xpmAttrDefs = xpmAttrDefs.Reverse().ToArray();
                xpmObjType3.SetAttrDefIndices(xpmAttrDefs);

                attrDef = xpmObjType3.GetAttrDefByName("XAD0");
                attrDef.ChangeAttrType(attrType11);
            });

            // These compare the stored order with the arrays captured inside the transaction,
            // which hold the handles in reversed order.
            Assert.IsTrue(attrDefs.SequenceEqual(objType2.GetAttrDefs(false)), "Incorrect order of AttrDefs.");
            Assert.IsTrue(xpmAttrDefs.SequenceEqual(xpmObjType3.GetAttrDefs(false)), "Incorrect order of XPM AttrDefs.");

            Assert.IsFalse(objType2.TryGetAttrDefByName("AD3", out attrDef), "AttrDef was not destroyed.");
            Assert.IsFalse(xpmObjType3.TryGetAttrDefByName("XAD1", out attrDef), "XPM AttrDef was not destroyed.");
            Assert.IsTrue(objType0.TryGetAttrDefByName("AD6", out attrDef), "AttrDef not moved to given ObjType.");
            Assert.IsTrue(xpmObjType1.TryGetAttrDefByName("XAD4", out attrDef), "XPM AttrDef not moved to given ObjType.");

            attrDef = xpmObjType3.GetAttrDefByName("XAD2");
            Assert.IsTrue(Repository.IsIndexed(attrDef), "Error in set XPM AttrDef index.");
            attrDef = xpmObjType3.GetAttrDefByName("XAD3");
            Assert.IsFalse(Repository.IsIndexed(attrDef), "Error in remove XPM AttrDef index.");

            Assert.IsTrue(objType2.Package == package2, "ObjType was not moved to Package.");
            Assert.IsTrue(xpmObjType3.Package == package2, "XPM ObjType was not moved to Package.");

            attrDef = objType2.GetAttrDefByName("AD2");
            Assert.IsTrue(attrDef.AttrType == attrType11, "AttrDef type was not changed.");
            attrDef = xpmObjType3.GetAttrDefByName("XAD0");
            Assert.IsTrue(attrDef.AttrType == attrType11, "XPM AttrDef type was not changed.");
        }

        public void ObjectTests()
        {
            IObject object0 = null;
            IObject object1 = null;
            IObject object2 = null;
            IObject xpmObject0 = null;
            string userName = ("Administrator");
            bool isLocked0 = false;
            bool isLocked1 = false;
            string lockUserName = null;
            // No initializer is needed, because the variable is only passed as an out argument,
            // which assigns it.
            DateTime lockDateTime;
            LockEntry[] userLockEntries = null;
            byte[] trail = null;

            Repository.ExecuteTransaction(() =>
            {
                // This sets the allowed object types. relType3 accepts objType2 at both ends and
                // xpmObjType2 as a target. xpmRelType3 accepts xpmObjType2 and xpmObjType3 as
                // sources and objType2 as a target. RelationshipTests and RelTypeTests rely on
                // these grants later.
                relType3.MoveToPackage(package2);
                xpmRelType3.MoveToPackage(package2);
                relType3.AddObjType(objType2, Direction.From);
                relType3.AddObjType(objType2, Direction.To);
                relType3.AddObjType(xpmObjType2, Direction.To);
                xpmRelType3.AddObjType(objType2, Direction.To);
                xpmRelType3.AddObjType(xpmObjType2, Direction.From);
                xpmRelType3.AddObjType(xpmObjType3, Direction.From);

                // These are new objects, separate from the ones FolderTests made in folder1,
                // although they have the same names.
                object0 = objType2.Create<IObject>(folder1, "Test1", "");
                object1 = objType2.Create<IObject>(folder1, "Test2", "Test2");
                object2 = objType2.Create<IObject>(folder1, "Test3", "Test3");
                xpmObject0 = xpmObjType2.Create<IObject>(folder1, "XpmTest2", "XpmTest2");


                object0.AddKey("Object1");
                object1.AddKey("Object2");
                object1.DeleteKey("Object2");

                // object0 is already of objType2, so the call sets the type it already has. The
                // later assertion checks that the type is still objType2.
                object0.ChangeObjType(objType2);

                object0.MoveTo(folder2);
                // object0 stays locked by Administrator for the rest of the sequence. object1 is
                // locked and then unlocked, so GetLockEntriesByUser is expected to return one
                // entry, object0's.
                object0.Lock(userName);
                isLocked0 = object0.IsLocked;
                object0.GetLockInfo(out isLocked1, out lockUserName, out lockDateTime);
                object0.Name = "New Test1";

                object1.Lock(userName);
                object1.UnLock();

                userLockEntries = Repository.GetLockEntriesByUser(userName);

                // TAD1 uses Table storage. One row holding the single value 5.5 is appended to
                // object1's current rows and written back. object1 is new, so one row is expected
                // afterward.
                var tableAttrValues = object1.GetTableAttrValues();
                tableAttrValues.Add(new AttrValue[]
                {
                new AttrValue(objType2.GetAttrDefByName("TAD1"), 5.5, true)
                });
                object1.SetTableAttrValues(tableAttrValues);

                // These two relationships run in opposite directions between object0 and object1.
                // Both are allowed because relType3 accepts objType2 at From and at To.
                relType3.CreateRelationship(object0, object1, "");
                relType3.CreateRelationship(object1, object0, "Reverse");
                // xpmObject0 is of xpmObjType2, which xpmRelType3 accepts at From, and object2 is
                // of objType2, which it accepts at To. object2 is destroyed right after, while
                // this relationship still points at it.
                xpmRelType3.CreateRelationship(xpmObject0, object2, "");

                object2.Destroy();
            });

            // The trail appends run in a second transaction, after the objects exist. Three ASCII
            // lines are appended to object0 only.
            Repository.ExecuteTransaction(() =>
            {
                Repository.Database.ObjectAppendTrail(object0.Id, Encoding.ASCII.GetBytes("First Message\n"));
                Repository.Database.ObjectAppendTrail(object0.Id, Encoding.ASCII.GetBytes("Second Message\n"));
                Repository.Database.ObjectAppendTrail(object0.Id, Encoding.ASCII.GetBytes("Third Message\n"));
            });

            // The trails are read back and printed. object1 got no appends, and neither output is
            // asserted.
            Repository.Database.ObjectReadTrail(object0.Id, out trail);
            OutputText.WriteLine("Trail 1: [" + Encoding.ASCII.GetString(trail) + "]");
            Repository.Database.ObjectReadTrail(object1.Id, out trail);
            OutputText.WriteLine("Trail 2: [" + Encoding.ASCII.GetString(trail) + "]");

            Assert.IsTrue(object0.ObjType == objType2, "Object's type was not changed.");
            Assert.IsTrue(object0.Folder == folder2, "Object was not moved to Folder.");
            Assert.AreEqual("New Test1", object0.Name, "Object name was not updated.");
            Assert.IsTrue(object0.IsLocked, "Object was not locked.");
            Assert.AreEqual(userName, lockUserName, "Object was not locked by user.");
            Assert.IsFalse(object1.IsLocked, "Object was not unlocked.");
            Assert.AreEqual(1, userLockEntries.Count(), "Wrong amount of user locks.");
            Assert.AreEqual(1, object1.GetTableAttrValues().Count(), "Object tableattribute was not set.");
            // The key lookup overwrites object0 with the object found under Object1, which is the
            // key given to the original object0, so the list query below uses the same object. The
            // second lookup overwrites object1.
            Assert.IsTrue(Repository.TryGetObjectByKey("Object1", out object0), "Object key was not added.");
            Assert.IsFalse(Repository.TryGetObjectByKey("Object2", out object1), "Object key was not deleted.");

            // This lists objType2 objects in object0's folder, folder2, with a limit argument of
            // 99. object0 is the only object moved there, so one result is expected.
            Repository.Database.ObjectGetList(object0.ObjType.Id, true, object0.Folder.Id, 99, out var objectList);
            Assert.AreEqual(1, objectList.Length);
        }

        public void RelTypeTests()
        {
            IRelAttrDef relAttrDef;
            IRelAttrDef[] relAttrDefs = new IRelAttrDef[] { };
            IRelAttrDef[] xpmRelAttrDefs = new IRelAttrDef[] { };

            Repository.ExecuteTransaction(() =>
            {
                // relType3 holds RAD2 to RAD6 from initialization. RAD3 is destroyed before the
                // list is read, so the reversed order covers only the definitions that remain.
                // relType2's own RAD3 is a separate definition and is not touched.
                relAttrDef = relType3.GetAttrDefByName("RAD3");
                relAttrDef.Destroy();
                // ObjectTests already moved relType3 to package2; moving it again keeps the
                // Package assertion below true.
                relType3.MoveToPackage(package2);

                relAttrDefs = relType3.GetAttrDefs();
                relAttrDefs = relAttrDefs.Reverse().ToArray();
                relType3.SetAttrDefIndices(relAttrDefs);

                relAttrDef = relType3.GetAttrDefByName("RAD2");
                relAttrDef.ChangeAttrType(attrType11);

                //XPM
                relAttrDef = xpmRelType3.GetAttrDefByName("XRAD1");
                relAttrDef.Destroy();

                relAttrDef = xpmRelType3.GetAttrDefByName("XRAD2");
                Repository.SetIndexed(relAttrDef, true);

                relAttrDef = xpmRelType3.GetAttrDefByName("XRAD3");
                Repository.SetIndexed(relAttrDef, true);
                Repository.SetIndexed(relAttrDef, false);


                // XRADB1 is created with Bulk storage and kept, so it is part of the list reversed
                // below. XRADB2 gets Bulk storage and is destroyed within the same transaction.
                relAttrDef = xpmRelType3.CreateAttrDef("XRADB1", "XRADB1", "", attrType12);
                relAttrDef.StorageType = AttrStorageType.Bulk;

                relAttrDef = xpmRelType3.CreateAttrDef("XRADB2", "XRADB2", "XRADB2", attrType12);
                relAttrDef.StorageType = AttrStorageType.Bulk;
                relAttrDef.Destroy();

                relAttrDef = xpmRelType3.GetAttrDefByName("XRAD4");

                xpmRelType3.MoveToPackage(package2);

                xpmRelAttrDefs = xpmRelType3.GetAttrDefs();
                xpmRelAttrDefs = xpmRelAttrDefs.Reverse().ToArray();
                xpmRelType3.SetAttrDefIndices(xpmRelAttrDefs);

                relAttrDef = xpmRelType3.GetAttrDefByName("XRAD0");
                relAttrDef.ChangeAttrType(attrType11);

                // This drops xpmObjType3, one of the two source types that ObjectTests granted.
                // xpmObjType2 remains a source, which RelationshipTests still needs for
                // xpmObject0.
                xpmRelType3.RemoveObjType(xpmObjType3, Direction.From);
            });

            Assert.IsTrue(relAttrDefs.SequenceEqual(relType3.GetAttrDefs()), "Incorrect order of RelAttrDefs.");
            Assert.IsTrue(xpmRelAttrDefs.SequenceEqual(xpmRelType3.GetAttrDefs()), "Incorrect order of XPM AttrDefs.");

            Assert.IsFalse(relType3.TryGetAttrDefByName("RAD3", out relAttrDef), "RelAttrDef was not destroyed.");
            Assert.IsFalse(xpmRelType3.TryGetAttrDefByName("XRAD1", out relAttrDef), "XPM RelAttrDef was not destroyed.");

            relAttrDef = xpmRelType3.GetAttrDefByName("XRAD2");
            Assert.IsTrue(Repository.IsIndexed(relAttrDef), "Error in set XPM RelAttrDef index.");
            relAttrDef = xpmRelType3.GetAttrDefByName("XRAD3");
            Assert.IsFalse(Repository.IsIndexed(relAttrDef), "Error in remove XPM RelAttrDef index.");

            Assert.IsTrue(relType3.Package == package2, "RelType was not moved to Package.");
            Assert.IsTrue(xpmRelType3.Package == package2, "XPM RelType was not moved to Package.");

            relAttrDef = relType3.GetAttrDefByName("RAD2");
            Assert.IsTrue(relAttrDef.AttrType == attrType11, "RelAttrDef type was not changed.");
            relAttrDef = xpmRelType3.GetAttrDefByName("XRAD0");
            Assert.IsTrue(relAttrDef.AttrType == attrType11, "XPM RelAttrDef type was not changed.");
        }

        public void RelationshipTests()
        {
            IObject object0 = null;
            IObject object1 = null;
            IObject object2 = null;
            IObject xpmObject0 = null;
            IRelationship relationship0 = null;
            IRelationship relationship1 = null;
            IRelationship relationship2 = null;
            IRelationship relationship3 = null;
            IRelationship relationship4 = null;
            IRelationship relationship5 = null;
            string nonXpm0Id = null;
            string nonXpm1Id = null;

            Repository.ExecuteTransaction(() =>
            {
                // These are fresh objects again. The ones ObjectTests made still exist, apart from
                // its object2.
                object0 = objType2.Create<IObject>(folder1, "Test1", "");
                object1 = objType2.Create<IObject>(folder1, "Test2", "Test2");
                object2 = objType2.Create<IObject>(folder1, "Test3", "Test3");
                xpmObject0 = xpmObjType2.Create<IObject>(folder1, "XpmTest2", "XpmTest2");
                // relationship0 runs from object1 into object0 and is destroyed. relationship1 and
                // relationship2 leave object0. relationship3 to relationship5 all leave
                // xpmObject0, and relationship3 is destroyed. So object0 ends with forward
                // relationships 1 and 2, and xpmObject0 ends with 4 and 5.
                relationship0 = relType3.CreateRelationship(object1, object0, "Reverse");
                relationship1 = relType3.CreateRelationship(object0, object1, "");
                relationship2 = relType3.CreateRelationship(object0, object2, "");
                relationship3 = xpmRelType3.CreateRelationship(xpmObject0, object0, "");
                relationship4 = xpmRelType3.CreateRelationship(xpmObject0, object1, "Xpm");
                relationship5 = xpmRelType3.CreateRelationship(xpmObject0, object2, "Xpm");

                // The Ids are copied before Destroy, so the lookups after the transaction have
                // something to search for.
                nonXpm0Id = relationship0.Id;
                relationship0.Destroy();

                nonXpm1Id = relationship3.Id;
                relationship3.Destroy();
                relationship1.Description = "Rel 2";
                relationship4.Description = "RelXpm 2";

                // Each index list names exactly the remaining forward relationships of its object,
                // in the reverse of their creation order. That lets the ordering assertion tell an
                // applied order apart from the creation order.
                object0.SetRelationshipIndices(RelDirection.Forward, new IRelationship[] { relationship2, relationship1 });
                xpmObject0.SetRelationshipIndices(RelDirection.Forward, new IRelationship[] { relationship5, relationship4 });
            });

            Assert.IsFalse(Repository.TryGetRelationship(nonXpm0Id, out relationship0), "Relationship was not deleted.");
            Assert.IsFalse(Repository.TryGetRelationship(nonXpm1Id, out relationship3), "XPM Relationship was not deleted.");
            Assert.AreEqual("Rel 2", relationship1.Description, "Relationship was not updated.");
            Assert.AreEqual("RelXpm 2", relationship4.Description, "XPM Relationship was not updated.");
            Assert.IsTrue(object0.GetRelationships(RelDirection.Forward).SequenceEqual(new IRelationship[] { relationship2, relationship1 }), "Relationships are in wrong order.");
            Assert.IsTrue(xpmObject0.GetRelationships(RelDirection.Forward).SequenceEqual(new IRelationship[] { relationship5, relationship4 }), "Relationships are in wrong order.");
        }

        public void SessionTests()
        {
            string sessionId = null;
            string userId = Repository.GetUserByName("Administrator").Id;
            DateTime sessionCreation;
            SessionEntry[] sessionEntries = new SessionEntry[] { };

            Repository.ExecuteTransaction(() =>
            {
                // This stores the session id "0" for the Administrator user, with the current
                // time.
                Repository.Database.SessionSetSid(userId, "0", DateTime.Now);
            });

            // The query runs after the insert, with a time one minute before now. Exactly one
            // entry is expected, so no other session may exist in the fixture.
            Repository.Database.SessionGetList(DateTime.Now.AddMinutes(-1), out sessionEntries);

            Assert.AreEqual(1, sessionEntries.Count(), "Session was not set.");

            Repository.Database.SessionGetSid(userId, out sessionId, out sessionCreation);
            Assert.AreEqual("0", sessionId, "Session id is wrong.");

            Repository.ExecuteTransaction(() =>
            {
                Repository.Database.SessionDelSid(userId);
            });

            // After SessionDelSid, the list for the current time is expected to be empty.
            Repository.Database.SessionGetList(DateTime.Now, out sessionEntries);
            Assert.AreEqual(0, sessionEntries.Count(), "Session was not deleted.");
        }

        public void PartyAndAuthTests()
        {
            // Every handle and result is copied out of the single transaction into these locals.
            // Each bool starts at the opposite of the value its assertion expects, so an
            // assignment that never happens fails the test.
            IUser user0 = null;
            IUser user1 = null;
            IUser user2 = null;
            IGroup group0 = null;
            IGroup group1 = null;
            IQualification qualification0 = null;
            IQualification qualification1 = null;
            bool inGroup = false;
            bool afterRemInGroup = true;
            IParty[] members = null;
            IQualification[] qualifications = null;
            QualificationEntry[] folderQualifications = null;
            AuthorizationEntry[] folderAuthorizations = null;
            AuthorizationEntry[] user2Authorizations = null;
            int memberAuth = 0;
            bool memberHasAuth = false;
            bool memberNotHasAuth = true;
            bool memberHasQuali = false;
            bool memberNotHasQuali = true;
            HistoricPartyEntry[] historicParties = null;
            UserCacheRecord[] userCacheRecords = null;
            AuthRecord[] authRecords = null;
            IProfile profile0 = null;
            IProfile profile1 = null;
            IProfile[] profiles = null;
            string profile2Id = null;

            Repository.ExecuteTransaction(() =>
            {
                // User1 is renamed to NewUser1 and User2 is destroyed. User3 stays and becomes the
                // party that loses its folder rights.
                user0 = Repository.CreateUser("User1", "", "", "Test");
                user1 = Repository.CreateUser("User2", "User2", "User2", "Test");
                user2 = Repository.CreateUser("User3", "User3", "User3", "Test");

                user0.Name = ("NewUser1");

                group0 = Repository.CreateGroup("Group1", "", "");
                group1 = Repository.CreateGroup("Group2", "Group2", "Group2");

                group0.Name = ("NewGroup1");

                qualification0 = Repository.CreateQualification("Quali1", "Quali 1", "");
                qualification1 = Repository.CreateQualification("Quali2", "Quali 2", "Quali2");

                qualification0.Name = ("NewQuali1");

                // Each of these is destroyed right after creation. The lookups by the old names
                // after the transaction are expected to fail.
                user1.Destroy();
                group1.Destroy();
                qualification1.Destroy();

                // This sets a password on user0; nothing in this test reads it back.
                user0.SetPassword("SuperPasword@!#8698:)");

                // user0 stays in group0, while user2 is added and then removed, so GetMembers is
                // expected to return one member.
                group0.AddMember(user0);
                inGroup = user0.IsMemberOf(group0, true);

                group0.AddMember(user2);
                group0.RemoveMember(user2);
                afterRemInGroup = user2.IsMemberOf(group0, true);

                members = group0.GetMembers();
                // This reloads the qualification by its new name, which shows the rename is
                // visible to a name lookup inside the transaction.
                qualification0 = Repository.GetQualificationByName("NewQuali1");

                // On folder3, user0 gets Write, which SetAuthorization then raises to
                // Administration, plus one qualification. user2 gets Read and loses it. That
                // leaves one authorization entry and one qualification entry on folder3, the
                // counts asserted below.
                Repository.AddAuthorization(folder3, user0.Name, AuthorizationLevel.Write);
                Repository.SetAuthorization(folder3, user0.Name, AuthorizationLevel.Administration);
                Repository.AssignQualification(folder3, user0.Name, qualification0.Name);

                Repository.AddAuthorization(folder3, user2.Name, AuthorizationLevel.Read);
                Repository.RemoveAuthorization(folder3, user2.Name);

                qualifications = Repository.GetQualifications();
                folderQualifications = Repository.GetQualifications(folder3);
                folderAuthorizations = Repository.GetAuthorizations(folder3);

                // A party can itself be the item being authorized on. Here user0 gets
                // Administration on user2, which gives user2 one entry.
                Repository.AddAuthorization(user2, user0.Name, AuthorizationLevel.Administration);
                user2Authorizations = Repository.GetAuthorizations(user2);

                // This reads the same grant through the database layer as a raw integer, which the
                // assertion compares with a fixed value.
                Repository.Database.AuthGetByName(AuthorizedItemType.Party, user2.Name, user0.Name, out memberAuth);

                //memberHasAuth etc is for member HasAuth / HasQualification tests further down.
                memberHasAuth = Repository.HasAuthorization(folder3, user0.Name, AuthorizationLevel.Administration);
                // user2's Read on folder3 was removed, and user2 never had Administration or the
                // qualification, so both negative checks expect false.
                memberNotHasAuth = Repository.HasAuthorization(folder3, user2.Name, AuthorizationLevel.Administration);
                memberHasQuali = Repository.HasQualification(folder3, user0.Name, qualification0.Name);
                memberNotHasQuali = Repository.HasQualification(folder3, user2.Name, qualification0.Name);

                historicParties = Repository.GetHistoricParties();

                // These are database-level reads, and only non-emptiness is asserted.
                // PartyGetAuths asks for user0's folder authorizations, which include the grant on
                // folder3.
                Repository.Database.PartyGetUserCache(out userCacheRecords);
                Repository.Database.PartyGetAuths(user0.Id, AuthorizedItemType.Folder, out authRecords);

                //Profile
                profile0 = Repository.CreateProfile("Profile1", "");
                // Profile2 is renamed and then reloaded into profile1 by its new name. Profile1 is
                // destroyed after its Id is saved in profile2Id for the lookup after the
                // transaction.
                profile1 = Repository.CreateProfile("Profile2", "Profile 2");

                profile1.Name = ("NewProfile2");
                profile1 = Repository.GetProfileByName("NewProfile2");

                profiles = Repository.GetProfiles();

                profile2Id = profile0.Id;
                profile0.Destroy();
            });

            Assert.IsFalse(Repository.TryGetUserByName("User2", out user1), "User was not destroyed.");
            Assert.IsFalse(Repository.TryGetGroupByName("Group2", out group1), "Group was not destroyed.");
            Assert.IsFalse(Repository.TryGetQualificationByName("Quali2", out qualification1), "Qualification was not destroyed.");

            Assert.AreEqual("NewUser1", user0.Name, "User name was not updated.");
            Assert.AreEqual("NewGroup1", group0.Name, "Group name was not updated.");
            Assert.AreEqual("NewQuali1", qualification0.Name, "Qualification name was not updated.");

            Assert.IsTrue(inGroup, "User was not added to Group.");
            Assert.IsFalse(afterRemInGroup, "User was not removed from Group.");
            Assert.AreEqual(1, members.Count(), "Group has wrong amount of members.");
            Assert.AreEqual(50, memberAuth, "User was not Authorized.");
            Assert.IsTrue(memberHasAuth, "User was not Authorized.");
            Assert.IsFalse(memberNotHasAuth, "User was should not be Authorized.");
            Assert.IsTrue(memberHasQuali, "User was not Qualified.");
            Assert.IsFalse(memberNotHasQuali, "User should not be Qualified.");
            Assert.AreEqual(1, user2Authorizations.Count(), "User has wrong amount of auth entries.");
            Assert.AreEqual(1, folderAuthorizations.Count(), "Folder has wrong amount of auth entries.");
            Assert.AreEqual(1, folderQualifications.Count(), "Folder has wrong amount of qualification entries.");
            Assert.AreEqual(2, historicParties.Count(), "Wrong amount of historic Parties.");
            Assert.IsTrue(userCacheRecords.Any(), "Empty user cache records.");
            Assert.IsTrue(authRecords.Any(), "Empty user auth records.");
            // These lookups overwrite profile1 and profile0 through out. profile1's Name is read
            // afterward, so the first lookup must succeed.
            Assert.IsTrue(Repository.TryGetProfileById(profile1.Id, out profile1), "Profile was not created.");
            Assert.IsFalse(Repository.TryGetProfileById(profile2Id, out profile0), "Profile was not deleted.");
            Assert.IsTrue(profiles.Any(), "Profile get list is empty.");
            Assert.AreEqual("NewProfile2", profile1.Name, "Profile was not updated.");
        }

        public void VaultTests()
        {
            IVault vault0 = null;
            IVault vault1 = null;
            IVault vault2 = null;
            string vault0Id = null;
            IFile fc0 = null;
            IFile fc1 = null;
            bool foundReserved = false;

            Repository.ExecuteTransaction(() =>
            {
                // vault0 is created with an explicit VaultType and destroyed at once. vault1 and
                // vault2 use the overload without a VaultType.
                vault0 = Repository.CreateVault("VaultTest1", "Vault Test 1", "", VaultType.FileVault);
                vault1 = Repository.CreateVault("VaultTest2", "Vault Test 2", "DBVault2");
                vault2 = Repository.CreateVault("VaultTest3", "Vault Test 3", "DBVault3");

                vault0Id = vault0.Id;
                vault0.Destroy();

                // vault1 is reloaded by Id before it is edited.
                vault1 = Repository.GetVaultById(vault1.Id);

                //Parameter
                vault1.SetParameter("Param1", "Value1");
                // Param1 and Param2 are set, and then Param2 is set to null. The assertion expects
                // one parameter, so a null value is expected to remove the entry.
                vault1.SetParameter("Param2", "Value2");
                vault1.SetParameter("Param2", null);

                vault1.Name = ("NewVaultTest2");

                // Core.File is looked up by name rather than created in this fixture, and the
                // objects created from it are taken as IFile.
                IObjType objType = Repository.GetObjTypeByName("Core.File");
                fc0 = objType.Create<IFile>(folder1, "File1", "");
                fc1 = objType.Create<IFile>(folder1, "File2", "File2");

                // Content of size 3 is reserved on vault2 and its Uuid kept. The protocol then
                // writes three bytes under that Uuid, and both files connect to the same Uuid.
                var protocol = vault2.GetProtocol();
                var uuid = vault2.CreateFileContent(3, "").Uuid;
                protocol.CreateFileContent(uuid, new byte[] { 30, 31, 33 });

                fc0.ConnectContent(true, "", "file1", uuid);
                fc1.ConnectContent(true, "", "file2", uuid);

                // Three more bytes on fc0 give it 3 + 3 = 6. fc1 is only touched, and the test
                // expects it still to report 3, so appending to fc0 must not change the size fc1
                // reports.
                fc0.AppendContent(new byte[] { 40, 41, 42 });
                fc1.Touch();

                // The content is looked up by Uuid. foundReserved is asserted true after the
                // transaction, and the record is touched by its Id only when it is found.
                Repository.Database.FileContentGetDetailsByUuid(uuid, out foundReserved, out var foundByUuid);

                if (foundReserved)
                {
                    Repository.Database.FileContentTouch(foundByUuid.Id);
                }

                // This lists vault2 content with ChangedBefore, DateTime.MinValue for both times
                // and a limit argument of 999. The result is not asserted.
                Repository.Database.FileContentGetList(FileContentFilter.ChangedBefore, vault2.Id, DateTime.MinValue, DateTime.MinValue, "", "", 999, out var std);
            });

            Assert.IsFalse(Repository.TryGetVaultById(vault0Id, out vault0), "Vault was not deleted.");
            Assert.AreEqual(1, vault1.GetParameters().Count(), "Vault parameters were not set/removed.");
            Assert.AreEqual("NewVaultTest2", vault1.Name, "Vault name was not updated.");

            Assert.AreEqual(6, fc0.GetContentSize(), "Wrong file content size.");
            Assert.AreEqual(3, fc1.GetContentSize(), "Wrong file content size.");
            Assert.IsTrue(foundReserved, "File content record was not found.");
        }

        /// <summary>
        /// This runs inside the transaction started by SetUp and fills every schema field. Each
        /// step comes after the ones whose results it uses: packages come before types, and types
        /// come before their supertypes and attribute definitions.
        /// </summary>
        private void InitializeRepository()
        {
            //Packages
            package = Repository.CreatePackage("Package1", "Package 1", "Package 1", "1.0.0.0");
            // After this, package depends on package2; PackageTests reverses that edge.
            package2 = Repository.CreatePackage("Package2", "Package 2", "", "1.0.0.0");
            package.AddDependency(package2);

            //Folders
            folder0 = Repository.RootFolder.CreateChild("F0", "");
            // folder1 is the parent of folder2, folder3 and folder4, created in that order.
            folder1 = Repository.RootFolder.CreateChild("F1", "");
            folder2 = folder1.CreateChild("F2", "F2");
            folder3 = folder1.CreateChild("F3", "F3");
            folder4 = folder1.CreateChild("F4", "F4");

            //ObjTypes 
            objType0 = Repository.CreateObjType("P1.OT1", "OT1", "OT1", true, package);
            objType1 = Repository.CreateObjType("P1.OT2", "OT2", "OT2", false, package);
            objType2 = Repository.CreateObjType("P1.OT3", "OT3", "", false, package);
            xpmObjType0 = Repository.CreateObjType("P1.OTX0", "OTX0", "", false, package);
            xpmObjType1 = Repository.CreateObjType("P1.OTX1", "OTX1", "OTX1", false, package);
            xpmObjType2 = Repository.CreateObjType("P1.OTX2", "OTX2", "OTX2", false, package);
            xpmObjType3 = Repository.CreateObjType("P1.OTX3", "OTX3", "OTX3", false, package);

            // Only the four xpm-prefixed object types are passed to SetExtended with true.
            Repository.SetExtended(xpmObjType0, true);
            Repository.SetExtended(xpmObjType1, true);
            Repository.SetExtended(xpmObjType2, true);
            Repository.SetExtended(xpmObjType3, true);

            // In the supertype graph, objType1 sits under objType0, and objType2 under both
            // objType0 and objType1. xpmObjType2 sits under xpmObjType1, and xpmObjType3 under
            // both xpmObjType1 and xpmObjType2. ObjTypeTests later removes objType0 and
            // xpmObjType1 from the third type in each chain.
            objType1.AddSupertype(objType0);
            objType2.AddSupertype(objType0);
            objType2.AddSupertype(objType1);
            xpmObjType2.AddSupertype(xpmObjType1);
            xpmObjType3.AddSupertype(xpmObjType1);
            xpmObjType3.AddSupertype(xpmObjType2);

            //RelTypes
            relType0 = Repository.CreateRelType("RT0", "RT0", "RT0", "RT0 From", "RT0 To", Cardinality.C0_n, Cardinality.C0_n, false, false, package);
            relType1 = Repository.CreateRelType("RT1", "RT1", "RT1", "RT1 From", "RT1 To", Cardinality.C0_n, Cardinality.C0_n, false, false, package);
            relType2 = Repository.CreateRelType("RT2", "RT2", "", "", "", Cardinality.C0_n, Cardinality.C0_n, false, false, package);
            // relType3 and xpmRelType3 differ from the others by passing true as the second
            // boolean argument. They are the two relation types the later sub-tests use for
            // relationships.
            relType3 = Repository.CreateRelType("RT3", "RT3", "RT3", "RT3 From", "RT3 To", Cardinality.C0_n, Cardinality.C0_n, false, true, package);
            xpmRelType0 = Repository.CreateRelType("XRT0", "XRT0", "", "", "", Cardinality.C0_n, Cardinality.C0_n, false, false, package);
            Repository.SetExtended(xpmRelType0, true);
            xpmRelType1 = Repository.CreateRelType("XRT1", "XRT1", "XRT1", "XRT1 From", "XRT1 To", Cardinality.C0_n, Cardinality.C0_n, false, false, package);
            Repository.SetExtended(xpmRelType1, true);
            xpmRelType2 = Repository.CreateRelType("XRT2", "XRT2", "XRT2", "XRT2 From", "XRT2 To", Cardinality.C0_n, Cardinality.C0_n, false, false, package);
            Repository.SetExtended(xpmRelType2, true);
            xpmRelType3 = Repository.CreateRelType("XRT3", "XRT3", "XRT3", "XRT3 From", "XRT3 To", Cardinality.C0_n, Cardinality.C0_n, false, true, package);
            Repository.SetExtended(xpmRelType3, true);


            //AttrTypes
            attrType0 = Repository.CreateAttrType("AT0", "AT0", "AT0", AttrValueType.Bool, "", "", package);
            attrType1 = Repository.CreateAttrType("AT1", "AT1", "AT1", AttrValueType.Real, "", "", package);
            attrType2 = Repository.CreateAttrType("AT2", "AT2", "AT2", AttrValueType.DateTime, "", "", package);
            // AT3 is the only Enum type; AttrTypeTests edits its values.
            attrType3 = Repository.CreateAttrType("AT3", "AT3", "AT3", AttrValueType.Enum, "", "", package);
            attrType4 = Repository.CreateAttrType("AT4", "AT4", "AT4", AttrValueType.DateTime, "", "", package);
            attrType5 = Repository.CreateAttrType("AT5", "AT5", "AT5", AttrValueType.Real, "", "", package);
            attrType6 = Repository.CreateAttrType("AT6", "AT6", "", AttrValueType.Bool, "", "", package);
            attrType7 = Repository.CreateAttrType("AT7", "AT7", "AT7", AttrValueType.Real, "", "", package2);
            attrType8 = Repository.CreateAttrType("AT8", "AT8", "AT8", AttrValueType.DateTime, "", "", package2);
            attrType9 = Repository.CreateAttrType("AT9", "AT9", "AT9", AttrValueType.Integer, "", "", package2);
            attrType10 = Repository.CreateAttrType("AT10", "AT10", "AT10", AttrValueType.DateTime, "", "", package2);
            attrType11 = Repository.CreateAttrType("AT11", "AT11", "AT11", AttrValueType.Real, "", "", package2);
            attrType12 = Repository.CreateAttrType("AT12", "AT12", "", AttrValueType.Bool, "", "", package2);

            // ObjTypes attributeDefs
            objType0.CreateAttrDef("AD0", "AD0", "AD0", attrType6);
            objType1.CreateAttrDef("AD1", "AD1", "", attrType6);
            objType2.CreateAttrDef("AD2", "AD2", "", attrType5);
            objType2.CreateAttrDef("AD3", "AD3", "", attrType5);
            objType2.CreateAttrDef("AD4", "AD4", "", attrType5);
            objType2.CreateAttrDef("AD5", "AD5", "", attrType5);
            objType2.CreateAttrDef("AD6", "AD6", "", attrType5);
            // TAD1 is switched to Table storage, which ObjectTests relies on when it writes a row
            // of table values for object1.
            var TableAD1ad = objType2.CreateAttrDef("TAD1", "TAD1", "", attrType5);
            TableAD1ad.StorageType = AttrStorageType.Table;


            // XAD0 to XAD4 feed the XPM half of ObjTypeTests: XAD0 changes type, XAD1 is
            // destroyed, XAD2 and XAD3 are indexed, and XAD4 moves.
            xpmObjType3.CreateAttrDef("XAD0", "XAD0", "", attrType5);
            xpmObjType3.CreateAttrDef("XAD1", "XAD1", "XAD1", attrType5);
            xpmObjType3.CreateAttrDef("XAD2", "XAD2", "XAD2", attrType5);
            xpmObjType3.CreateAttrDef("XAD3", "XAD3", "XAD3", attrType5);
            xpmObjType3.CreateAttrDef("XAD4", "XAD4", "XAD4", attrType5);

            //relTypes attributeDefs
            relType1.CreateAttrDef("RAD2", "RAD2", "RAD2", attrType6);
            relType2.CreateAttrDef("RAD3", "RAD3", "", attrType6);
            // relType3 gets RAD2 to RAD6 on AT5. relType1's RAD2 and relType2's RAD3 use AT6 and
            // make up AT6's two relation usages.
            relType3.CreateAttrDef("RAD2", "RAD2", "RAD2", attrType5);
            relType3.CreateAttrDef("RAD3", "RAD3", "RAD3", attrType5);
            relType3.CreateAttrDef("RAD4", "RAD4", "RAD4", attrType5);
            relType3.CreateAttrDef("RAD5", "RAD5", "RAD5", attrType5);
            relType3.CreateAttrDef("RAD6", "RAD6", "RAD6", attrType5);

            // XRAD0 to XRAD4 mirror the object side for xpmRelType3. RelTypeTests changes XRAD0's
            // type, destroys XRAD1, and indexes XRAD2 and XRAD3.
            xpmRelType3.CreateAttrDef("XRAD0", "XRAD0", "", attrType5);
            xpmRelType3.CreateAttrDef("XRAD1", "XRAD1", "XRAD1", attrType5);
            xpmRelType3.CreateAttrDef("XRAD2", "XRAD2", "XRAD2", attrType5);
            xpmRelType3.CreateAttrDef("XRAD3", "XRAD3", "XRAD3", attrType5);
            xpmRelType3.CreateAttrDef("XRAD4", "XRAD4", "XRAD4", attrType5);
        }

    }
}
