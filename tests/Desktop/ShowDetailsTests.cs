using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using NUnit.Framework;
using RaltaDor.IceNet.Client.Studio.Controls.FolderBrowser;
using RaltaDor.IceNet.Client.Studio.Controls.ItemDetails;
using RaltaDor.IceNet.Client.Studio.Controls.ModelNavigator;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace Desktop.Tests
{
    /// <summary>
    /// "Show details" of the context menus of the SmartClient's main window (039) in desktop mode, on a project the
    /// user made (package Plant with object type Valve, object V-1), opened as `mono …SmartClient.exe project` opens it.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA), NonParallelizable]
    public class ShowDetailsTests
    {
        /// <summary>
        /// Stays null if the main window never opened; TearDown allows for that.
        /// </summary>
        MainForm main;
        Form login;

        [SetUp]
        public void OpenTheUsersProject()
        {
            SmartClientTests.ResetControlsConfig();
            // The project is built in a separate service and saved to a file, so the client opens
            // it as it opens a user's file.
            var made = new CDesktopServiceImpl(false, null);
            Assert.IsTrue(made.PackageCreate("Test.Plant", "Plant", "", "1.0", out string packageId));
            Assert.IsTrue(made.ObjTypeCreate("Test.Valve", "Valve", "", false, false, packageId, out ObjectTypeInfo valve));
            Assert.IsTrue(made.ObjectCreate(made.RootFolderId, "V-1", valve.Id, "", out ObjectInfo _));
            // A unique temp file name keeps each test's project apart.
            string project = Path.Combine(Path.GetTempPath(), "desktop-test-" + Guid.NewGuid().ToString("N") + ".icestudioprj");
            made.FileSaveAs(project);
            // The start form is shown first; the main window opens later from it and is found by
            // polling below.
            login = new RaltaDor.IceNet.Client.Studio.SmartClient.SmartClient(new CDesktopServiceImpl(false, null), project).StartForm;
            login.Show();
            main = null;
            var clock = Stopwatch.StartNew();
            // Pumps messages for up to 60 seconds until a visible MainForm exists.
            while (main == null && clock.Elapsed < TimeSpan.FromSeconds(60))
            {
                Application.DoEvents();
                main = Application.OpenForms.OfType<MainForm>().FirstOrDefault(f => f.Visible);
            }
            Assert.IsNotNull(main, "the main window did not open");
        }

        [TearDown]
        public void CloseTheClient()
        {
            main?.Close();
            login.Close();
            Application.DoEvents();
        }

        [Test]
        public void ShowDetailsOfAnObjectTypeOpensItsDetails()
        {
            // The model navigator's tree is a private field, read by name.
            var tree = LoginConfigDialogTests.Field<TreeList>(((IMainForm)main).AllControls.OfType<ModelNavigatorControl>().Single(), "m_pTree");
            var package = tree.Nodes.Single(n => (string)n.GetValue(0) == "Plant");
            package.Expanded = true;
            // Object types sit under a group node named General.ObjectTypes inside the package
            // node.
            var types = package.Nodes.Single(n => (string)n.GetValue(0) == "General.ObjectTypes");
            types.Expanded = true;
            AssertShowDetailsOpens(tree, types.Nodes.Single(n => (string)n.GetValue(0) == "Valve"), "Valve");
        }

        [Test]
        public void ShowDetailsOfAnObjectOpensItsDetails()
        {
            var tree = ((IMainForm)main).AllControls.OfType<FolderBrowserControl>().Single().FolderTree.Tree;
            var root = tree.Nodes.Single();
            // V-1 was created in the root folder, so it is among the root's children once
            // expanded.
            root.Expanded = true;
            AssertShowDetailsOpens(tree, root.Nodes.Single(n => (string)n.GetValue(0) == "V-1"), "V-1");
        }

        void AssertShowDetailsOpens(TreeList tree, TreeListNode node, string title)
        {
            var shown = new List<string>();
            using (WatchMessageBoxes(shown))
                ClickInContextMenu(tree, node, "ContextMenu.ShowDetails");
            // Checked before the title, so an error the code reported is named in the failure.
            CollectionAssert.IsEmpty(shown, "the code reported an error");
            Assert.AreEqual(title, ((IMainForm)main).AllControls.OfType<ItemDetailsControl>().Single().Title);
        }

        /// <summary>
        /// The user's right click on a node (the mouse events of the stand-in's tree view) and a click on an item of the
        /// context menu it opens, found by the messages of its window.
        /// </summary>
        static void ClickInContextMenu(TreeList tree, TreeListNode node, string item)
        {
            var view = tree.Controls.OfType<TreeView>().Single();
            // Walk searches nested nodes too; the click lands 5 pixels inside the node's top-left
            // corner.
            var at = Walk(view.Nodes).Single(n => n.Tag == node).Bounds;
            var click = new MouseEventArgs(MouseButtons.Right, 1, at.X + 5, at.Y + 5, 0);
            // The filter keeps the first window that turns out to be a ToolStripDropDown, which is
            // the menu the click opens.
            var menus = new MenuWatch();
            Application.AddMessageFilter(menus);
            try
            {
                // Mouse down, then mouse up, raised directly on the view as a right click raises
                // them.
                foreach (string raise in new[] { "OnMouseDown", "OnMouseUp" })
                    typeof(Control).GetMethod(raise, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { click });
                // At most ten rounds of DoEvents for the menu's window to receive a message.
                for (int i = 0; i < 10 && menus.Menu == null; i++) Application.DoEvents();
            }
            finally { Application.RemoveMessageFilter(menus); }
            Assert.IsNotNull(menus.Menu, "no context menu");
            menus.Menu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == item).PerformClick();
            // Closed after the click so no menu stays open into the next test.
            menus.Menu.Close();
            Application.DoEvents();
        }

        class MenuWatch : IMessageFilter
        {
            public ToolStripDropDown Menu;
            public bool PreFilterMessage(ref Message m)
            {
                // Keeps the first match, so later messages to other windows don't replace it.
                // Returning false lets every message through.
                Menu = Menu ?? Control.FromHandle(m.HWnd) as ToolStripDropDown;
                return false;
            }
        }

        /// <summary>
        /// Depth-first, each node before its children.
        /// </summary>
        static IEnumerable<TreeNode> Walk(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Walk(n.Nodes)));

        /// <summary>Reads and closes the message boxes the code shows (a modal box would wait for a user).</summary>
        internal static Timer WatchMessageBoxes(List<string> shown)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Found by its type name, with its text read from a private field, so both break
                // if those names change.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box == null) return;
                shown.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                box.Close();
            };
            timer.Start();
            // The caller disposes the timer, and that ends the watch.
            return timer;
        }
    }
}
