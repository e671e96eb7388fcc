/*
 * Builds item-detail sections on a desktop-project service inside a shown form and checks them
 * against what the service stores. The cases are the keys list after a key is deleted, a key
 * renamed in its cell editor, a number range saved with no maximum, and an attribute-type save
 * that the service refuses. Each test resets the shared controls configuration, sets a new service
 * into it and creates its items through the service. It then calls the section's UpdateContent to
 * load them. Private controls are reached by reflection through LoginConfigDialogTests.Field, and
 * message boxes are captured where an error may be reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using NUnit.Framework;
using RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace Desktop.Tests
{
    /// <summary>
    /// Sections of the item details (037's ItemDetails) over a desktop project, on the display (Xvfb in CI).
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA), NonParallelizable]
    public class ItemDetailsTests
    {
        /// <summary>
        /// Clears the static controls configuration, so each test starts from an empty one and sets
        /// its own service.
        /// </summary>
        [SetUp]
        public void SetUp() => SmartClientTests.ResetControlsConfig();

        [Test]
        public void KeysSectionShowsNoKeyAfterTheLastKeyWasDeleted()
        {
            var service = new CDesktopServiceImpl(false, null);
            ControlsConfig.InitSettings(null).DataService = service;
            // The folder and its one key are created through the service before the section loads
            // them.
            Assert.IsTrue(service.FolderCreate(service.RootFolderId, "Plant", "", out string folderId));
            Assert.IsTrue(service.FolderCreateKey(folderId, "K-1"));

            using (var form = new Form())
            {
                var keys = new KeysControl(service, folderId, ItemType.Folder);
                form.Controls.Add(keys);
                form.Show();
                // UpdateContent loads the keys from the service. It is called again after the
                // delete so that the list is rebuilt.
                Assert.IsTrue(keys.UpdateContent());
                CollectionAssert.AreEqual(new[] { "K-1" }, KeysShown(keys));

                Assert.IsTrue(service.FolderDeleteKey(folderId, "K-1"));
                Assert.IsTrue(keys.UpdateContent());
                // The list must now be empty rather than still showing the deleted key.
                CollectionAssert.IsEmpty(KeysShown(keys));
            }
        }

        [Test]
        public void ARenamedKeyOfAFileIsStored()
        {
            var service = new CDesktopServiceImpl(false, null);
            ControlsConfig.InitSettings(null).DataService = service;
            Assert.IsTrue(service.PackageCreate("Test.Docs", "Docs", "", "1.0", out string packageId));
            // An object needs an object type, and the object type needs a package, so both are
            // created first.
            Assert.IsTrue(service.ObjTypeCreate("Test.Drawing", "Drawing", "", false, false, packageId, out ObjectTypeInfo drawing));
            Assert.IsTrue(service.ObjectCreate(service.RootFolderId, "D-1", drawing.Id, "", out ObjectInfo d1));
            Assert.IsTrue(service.ObjectCreateKey(d1.Id, "K-1"));

            using (var form = new Form())
            {
                var keys = new KeysControl(service, d1.Id, ItemType.File);
                form.Controls.Add(keys);
                form.Show();
                Assert.IsTrue(keys.UpdateContent());
                TreeList tree = LoginConfigDialogTests.Field<TreeList>(keys, "m_pTreeKeys");
                // Single also fails if the tree shows K-1 more than once or not at all.
                TreeListNode node = tree.Nodes.Cast<TreeListNode>().Single(n => (string)n.Tag == "K-1");

                // The user clicks the key, opens the cell's editor, types the new key and leaves it with Enter.
                tree.FocusedNode = node;
                // The tree's private ShowEditor opens the editor on the first column, as a click
                // on the key cell would. m_pEditor then holds that editor.
                typeof(TreeList).GetMethod("ShowEditor", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { node, tree.Columns[0] });
                var editor = (Control)typeof(TreeList).GetField("m_pEditor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tree);
                Assert.IsNotNull(editor, "the key cell did not open an editor");
                editor.Text = "K-2";
                // EndEdit commits the typed text, as leaving the cell with Enter does. DoEvents
                // lets queued messages run.
                typeof(TreeList).GetMethod("EndEdit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, null);
                Application.DoEvents();

                Assert.AreEqual("K-2", node.GetValue(tree.Columns[0]));
            }
            // Read back after the form is gone. The stored list must hold only K-2, so the rename
            // replaced K-1 rather than adding a second key.
            Assert.IsTrue(service.ObjectGetKeyList(d1.Id, out string[] stored));
            CollectionAssert.AreEqual(new[] { "K-2" }, stored);
        }

        [Test]
        public void ANumberRangeWithoutMaximumIsSaved()
        {
            var service = new CDesktopServiceImpl(false, null);
            ControlsConfig.InitSettings(null).DataService = service;
            // The test expects MaxValue to read -1 after the save, with the max box left empty.
            Assert.IsTrue(service.NumberRangeCreate("Test.Orders", "Orders", "", 0, -1, out string rangeId));

            var shown = new List<string>();
            using (var form = new Form())
            using (ShowDetailsTests.WatchMessageBoxes(shown))
            {
                var properties = new RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.NumberRange.PropertiesControl(service, rangeId, ItemType.NumberRange);
                form.Controls.Add(properties);
                form.Show();
                Assert.IsTrue(properties.UpdateContent());

                // The user changes the display name and presses Save; the max box stays empty.
                LoginConfigDialogTests.Field<TextBox>(properties, "m_pTextBoxDisplayName").Text = "Sales orders";
                LoginConfigDialogTests.Field<Button>(properties, "m_pButtonSubmit").PerformClick();
                Application.DoEvents();
            }
            // No message box may appear during the save.
            CollectionAssert.IsEmpty(shown, "the code reported an error");
            Assert.IsTrue(service.NumberRangeGetInfo(rangeId, out NumberRangeInfo stored));
            Assert.AreEqual("Sales orders", stored.DisplayName);
            Assert.AreEqual(-1, stored.MaxValue);
        }

        [Test]
        public void AFailedSaveOfAnAttributeTypeIsReported()
        {
            var service = new CDesktopServiceImpl(false, null);
            ControlsConfig.InitSettings(null).DataService = service;
            // The attribute types of the development package cannot be changed.
            Assert.IsTrue(service.PackageGetInfoByName("IceNet.Development", out PackageInfo package));
            // attrTypes[0] requires that the package has at least one attribute type. The index
            // throws otherwise.
            Assert.IsTrue(service.PackageGetAttrTypes(package.Id, out AttrTypeInfo[] attrTypes));

            var shown = new List<string>();
            using (var form = new Form())
            using (ShowDetailsTests.WatchMessageBoxes(shown))
            {
                var properties = new RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.AttributeType.PropertiesControl(service, attrTypes[0].Id, ItemType.AttributeType);
                form.Controls.Add(properties);
                form.Show();
                Assert.IsTrue(properties.UpdateContent());

                LoginConfigDialogTests.Field<TextBox>(properties, "m_pTextBoxDisplayName").Text = "Changed";
                LoginConfigDialogTests.Field<Button>(properties, "m_pButtonSubmit").PerformClick();
                Application.DoEvents();
            }
            // The refusal must reach the user as exactly this one message box, with the service's
            // reason after the prefix.
            CollectionAssert.AreEqual(new[] { "Can't update attribute type: Package IceNet.Development is not editable." }, shown);
        }

        /// <summary>
        /// Collects the keys from the rows' Tags. Rows with a null Tag are left out, so an empty
        /// result means that no key rows remain.
        /// </summary>
        static string[] KeysShown(KeysControl keys) =>
            LoginConfigDialogTests.Field<TreeList>(keys, "m_pTreeKeys").Nodes.Cast<TreeListNode>()
                .Where(n => n.Tag != null).Select(n => (string)n.Tag).ToArray();
    }
}
