/*
 * Drives the file repository panel on a desktop-project service. One test checks that the panel's
 * Lock and Unlock handlers change the locally recorded lock, the permissions and the read-only
 * attribute of a work-folder file. The other checks that tool bar buttons do nothing when no row
 * is focused. Each test resets the shared controls configuration, puts its service into it, then
 * builds the panel inside a shown form. The handlers are private, so Click finds the row with the
 * panel's FindItem and calls the handler by reflection.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using RaltaDor.IceNet.Client.Studio.Controls.FileRepository;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace Desktop.Tests
{
    /// <summary>
    /// The file repository panel (037) over a desktop project, on the display (Xvfb in CI).
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA), NonParallelizable]
    public class FileRepositoryTests
    {
        /// <summary>
        /// Resets the static controls configuration before each test. The tests then set their own
        /// data service into it.
        /// </summary>
        [SetUp]
        public void SetUp() => SmartClientTests.ResetControlsConfig();

        [Test]
        public void LockAndUnlockFromTheContextMenuAreRecordedLocally()
        {
            var service = new CDesktopServiceImpl(false, null);
            ControlsConfig.InitSettings(null).DataService = service;
            ControlsConfig.Settings.UserName = "Tester";
            // A GUID in the id keeps this run's record and file apart from those of other runs.
            string id = "file-repository-test-" + System.Guid.NewGuid().ToString("N");
            var helper = new CLocalFileHelper(service);
            // The panel writes its work folder's files under the name it builds from the folder, "\" and the file name.
            string file = helper.WorkfolderPath + "\\" + id + ".txt";
            File.WriteAllText(file, "x");
            // The record starts unlocked, with View permission and an empty LockedBy. The
            // assertions below compare against these starting values.
            helper.AppendLocalObjectInfo(new LocalObjectInfo { Id = id, ObjectName = "D-1", FileName = id + ".txt", Version = 1, TimeStamp = "", Permissions = LocalObjectInfoPermissions.View, LockedBy = "" });

            var shown = new List<string>();
            try
            {
                using (var form = new Form())
                using (ShowDetailsTests.WatchMessageBoxes(shown))
                {
                    var repository = new FileRepositoryControl(service, null, typeof(FileRepositoryControl).Name, "Files") { Dock = DockStyle.Fill };
                    form.Controls.Add(repository);
                    form.Show();
                    // Pumps pending messages so the shown panel finishes its start-up before the
                    // handlers are called.
                    Application.DoEvents();

                    // The user chooses Lock, then Unlock, in the row's context menu.
                    Click(repository, "Lock_Click", id);
                    // A new helper reads the stored record back after the handler has run.
                    LocalObjectInfo locked = new CLocalFileHelper(service).GetLocalObjectInfo(id);
                    Assert.IsTrue(locked.Locked, "after Lock");
                    Assert.AreEqual("Tester", locked.LockedBy);
                    // The lock makes the local copy one to edit: writable and submitted as an edit.
                    Assert.AreEqual(LocalObjectInfoPermissions.Edit, locked.Permissions);
                    Assert.IsFalse(File.GetAttributes(file).HasFlag(FileAttributes.ReadOnly), "the locked copy is read-only");

                    // Unlock is expected to return the record and the file attribute to their
                    // starting state.
                    Click(repository, "CtxUnlock_Click", id);
                    LocalObjectInfo unlocked = new CLocalFileHelper(service).GetLocalObjectInfo(id);
                    Assert.IsFalse(unlocked.Locked, "after Unlock");
                    Assert.AreEqual("", unlocked.LockedBy);
                    Assert.AreEqual(LocalObjectInfoPermissions.View, unlocked.Permissions);
                    Assert.IsTrue(File.GetAttributes(file).HasFlag(FileAttributes.ReadOnly), "the unlocked copy is writable");
                }
                // Checked after the using blocks have ended, so boxes raised while the form closed
                // count too.
                CollectionAssert.IsEmpty(shown, "the code reported an error");
            }
            finally
            {
                // Cleanup removes the record, then clears the read-only attribute, because
                // File.Delete throws on a read-only file.
                new CLocalFileHelper(service).RemoveLocalObjectInfo(id);
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }
        }

        [TestCase("m_tbbtnSubmit")]
        [TestCase("m_tbbtnEdit")]
        [TestCase("m_tbbtnEditWith")]
        public void AToolBarButtonWithNoFocusedRowDoesNothing(string button)
        {
            var service = new CDesktopServiceImpl(false, null);
            ControlsConfig.InitSettings(null).DataService = service;
            using (var form = new Form())
            {
                var repository = new FileRepositoryControl(service, null, typeof(FileRepositoryControl).Name, "Files") { Dock = DockStyle.Fill };
                form.Controls.Add(repository);
                form.Show();
                Application.DoEvents();
                // Clears the focused row so that each button runs with none.
                LoginConfigDialogTests.Field<DevExpress.XtraTreeList.TreeList>(repository, "m_pTree").FocusedNode = null;
                Assert.DoesNotThrow(() => LoginConfigDialogTests.Field<ToolStripButton>(repository, button).PerformClick());
            }
        }

        /// <summary>
        /// Calls a private context-menu handler with a ToolStripMenuItem as the sender. The menu
        /// item's Tag holds the row that FindItem returned for the id.
        /// </summary>
        static void Click(FileRepositoryControl repository, string handler, string id)
        {
            object node = typeof(FileRepositoryControl).GetMethod("FindItem", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(repository, new object[] { id });
            // Fails here when FindItem finds no row for the id.
            Assert.IsNotNull(node, "the row of the local file");
            typeof(FileRepositoryControl).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(repository, new object[] { new ToolStripMenuItem { Tag = node }, System.EventArgs.Empty });
            // Lets messages queued by the handler run before the caller checks the record.
            Application.DoEvents();
        }
    }
}
