/*
 * Runs Studio panels on a desktop-project service inside shown forms. The cases are the object
 * attributes grid showing and storing a value and reporting a refused one, the folder browser
 * listing folders and their objects, and every chart kind not saving over stored content it failed
 * to load. Each test first creates its items through the service. It then drives the panel as a
 * user would, by editing grid cells, expanding tree nodes or pressing Save, and checks the outcome
 * against the service. Message boxes are collected through ShowDetailsTests.WatchMessageBoxes, and
 * modal dialogs are cancelled by a timer on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using NUnit.Framework;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
using RaltaDor.IceNet.Client.Studio.Controls.FolderBrowser;
using RaltaDor.IceNet.Client.Studio.Controls.ObjectAttributes;
using RaltaDor.IceNet.Client.Studio.Controls.OrganizationChart;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace Desktop.Tests
{
    /// <summary>
    /// Panels of the Studio (037) over a desktop project, on the display (Xvfb in CI).
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA), NonParallelizable]
    public class PanelsTests
    {
        /// <summary>
        /// Clears the static controls configuration before each test.
        /// </summary>
        [SetUp]
        public void SetUp() => SmartClientTests.ResetControlsConfig();

        [Test]
        public void ObjectAttributesShowTheValuesOfAnObjectAndStoreAnEditedValue()
        {
            // The attributes panel takes this service in its constructor. This test does not put
            // the service into the controls configuration.
            var service = new CDesktopServiceImpl(false, null);
            Assert.IsTrue(service.PackageCreate("Test.Attrs", "Attributes", "", "1.0", out string packageId));
            Assert.IsTrue(service.AttrTypeCreate("Test.Rating", "Rating", "", "", "", packageId, AttrValueType.String, out string attrTypeId));
            Assert.IsTrue(service.ObjTypeCreate("Test.Valve", "Valve", "", false, false, packageId, out ObjectTypeInfo valve));
            // Creates one attribute definition on the type, so the panel has exactly one row to
            // show for V-1.
            Assert.IsTrue(service.ObjTypeCreateAttrDef(valve.Id, "Test.Rating", "Pressure rating", "", AttrStorageType.Standard, attrTypeId, out string attrDefId));
            Assert.IsTrue(service.ObjectCreate(service.RootFolderId, "V-1", valve.Id, "", out ObjectInfo v1));

            using (var form = new Form())
            {
                var panel = new ObjectAttributesControl(service, null, typeof(ObjectAttributesControl).Name, "Attributes") { Dock = DockStyle.Fill };
                form.Controls.Add(panel);
                form.Show();
                // DisplayAttributes fills the grid for V-1. DoEvents lets it finish before the
                // rows are read.
                panel.DisplayAttributes(v1.Id);
                Application.DoEvents();

                // Single fails if the panel holds more than one grid, or none.
                var grid = panel.Controls.OfType<DataGridView>().Single();
                Assert.AreEqual(1, grid.Rows.Count);
                Assert.AreEqual("Pressure rating", grid.Rows[0].Cells[0].Value);
                // A value that was never assigned shows as an empty string.
                Assert.AreEqual("", grid.Rows[0].Cells[1].Value);

                // The user types a value into the value cell and leaves it.
                grid.CurrentCell = grid.Rows[0].Cells[1];
                // BeginEdit(true) opens the cell editor with its text selected, so setting Text
                // replaces that text.
                Assert.IsTrue(grid.BeginEdit(true));
                grid.EditingControl.Text = "PN16";
                Assert.IsTrue(grid.EndEdit());
                Application.DoEvents();
            }
            // Read from the service after the form is gone. The value must be marked as assigned
            // as well as match the typed text.
            Assert.IsTrue(service.ObjectGetDetails(v1.Id, out ObjectDetail detail));
            var value = detail.AttrValues.Single(a => a.AttrDefId == attrDefId);
            Assert.IsTrue(value.IsValueAssigned);
            Assert.AreEqual("PN16", value.Value);
        }

        [Test]
        public void ARefusedValueIsReportedAndTheGridShowsTheStoredValue()
        {
            var service = new CDesktopServiceImpl(false, null);
            Assert.IsTrue(service.PackageCreate("Test.Attrs", "Attributes", "", "1.0", out string packageId));
            // A Real attribute type, so text that is not a number cannot be stored.
            Assert.IsTrue(service.AttrTypeCreate("Test.Weight", "Weight", "", "kg", "", packageId, AttrValueType.Real, out string attrTypeId));
            Assert.IsTrue(service.ObjTypeCreate("Test.Valve", "Valve", "", false, false, packageId, out ObjectTypeInfo valve));
            // Two definitions give the grid two rows, so Down has a row below the first one to
            // move to.
            foreach (string name in new[] { "Test.Weight", "Test.Weight2" })
                Assert.IsTrue(service.ObjTypeCreateAttrDef(valve.Id, name, name, "", AttrStorageType.Standard, attrTypeId, out string _));
            Assert.IsTrue(service.ObjectCreate(service.RootFolderId, "V-1", valve.Id, "", out ObjectInfo v1));

            var shown = new System.Collections.Generic.List<string>();
            using (var form = new Form())
            using (ShowDetailsTests.WatchMessageBoxes(shown))
            {
                var panel = new ObjectAttributesControl(service, null, typeof(ObjectAttributesControl).Name, "Attributes") { Dock = DockStyle.Fill };
                form.Controls.Add(panel);
                form.Show();
                panel.DisplayAttributes(v1.Id);
                var grid = panel.Controls.OfType<DataGridView>().Single();
                // The user types "abc" for the Real value and leaves the cell with the Down key (its key message to
                // the editing box); the code's message box is closed.
                grid.CurrentCell = grid.Rows[0].Cells[1];
                Assert.IsTrue(grid.BeginEdit(true));
                grid.EditingControl.Text = "abc";
                // The key message goes straight into the editing control's WndProc by reflection,
                // as a key press would arrive there, without waiting for the message queue.
                var down = Message.Create(grid.EditingControl.Handle, 0x100 /* WM_KEYDOWN */, (System.IntPtr)Keys.Down, System.IntPtr.Zero);
                typeof(Control).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(grid.EditingControl, new object[] { down });
                Application.DoEvents();
                // The parse failure must be reported in exactly one message box.
                CollectionAssert.AreEqual(new[] { "Can't set attribute value: Input string was not in a correct format." }, shown);
                // The cell goes back to the stored value, which is still empty.
                Assert.AreEqual("", grid.Rows[0].Cells[1].Value);
            }
        }

        [Test]
        public void FolderBrowserShowsTheFoldersOfTheProject()
        {
            var service = new CDesktopServiceImpl(false, null);
            // The folder is created before the browser is built, so expanding the root folder
            // finds it.
            Assert.IsTrue(service.FolderCreate(service.RootFolderId, "Plant", "", out string _));
            // The browser constructor takes no service. The service is set into the controls
            // configuration instead, before the browser is built.
            ControlsConfig.InitSettings(null).DataService = service;

            using (var form = new Form())
            {
                var browser = new FolderBrowserControl(true, true, typeof(FolderBrowserControl).Name, "Folders") { Dock = DockStyle.Fill };
                form.Controls.Add(browser);
                form.Show();
                Application.DoEvents();
                // Single: the tree starts with only the root node.
                var root = browser.FolderTree.Tree.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().Single();
                // Loads the children of the root folder into the root node.
                browser.FolderTree.ExpandFolder(service.RootFolderId, root, false);
                // Column 0 holds the name shown for each child.
                var children = root.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().Select(n => (string)n.GetValue(0)).ToArray();
                CollectionAssert.Contains(children, "Plant");
            }
        }

        [Test, Timeout(60000)]
        public void FolderBrowserOpensTwoFoldersWithTwoObjectsEach()
        {
            var service = new CDesktopServiceImpl(false, null);
            Assert.IsTrue(service.PackageCreate("Test.Plant", "Plant", "", "1.0", out string packageId));
            Assert.IsTrue(service.ObjTypeCreate("Test.Pump", "Pump", "", false, false, packageId, out ObjectTypeInfo pump));
            // Each area gets a folder with two pumps. Every name carries its area prefix, so the
            // rows of the two folders can be told apart.
            foreach (string area in new[] { "Area 1", "Area 2" })
            {
                Assert.IsTrue(service.FolderCreate(service.RootFolderId, area, "", out string folderId));
                Assert.IsTrue(service.ObjectCreate(folderId, area + " P-1", pump.Id, "", out ObjectInfo _));
                Assert.IsTrue(service.ObjectCreate(folderId, area + " P-2", pump.Id, "", out ObjectInfo _));
            }
            ControlsConfig.InitSettings(null).DataService = service;

            using (var form = new Form())
            {
                var browser = new FolderBrowserControl(true, true, typeof(FolderBrowserControl).Name, "Folders") { Dock = DockStyle.Fill };
                form.Controls.Add(browser);
                form.Show();
                Application.DoEvents();
                // The user opens the root and both folders with their expanders; the tree is painted again. (A failed
                // expand shows its message box and waits: the timeout ends the test.)
                var root = browser.FolderTree.Tree.Nodes.Single();
                // Setting Expanded stands in for the expander click. The folders are expanded only
                // after the root has been, so their nodes exist by then.
                root.Expanded = true;
                foreach (var folder in root.Nodes) folder.Expanded = true;
                form.Refresh();
                Application.DoEvents();
                // AreEqual checks the order of the names as well as the names themselves.
                CollectionAssert.AreEqual(new[] { "Area 1", "Area 2" }, root.Nodes.Select(n => n.GetValue(0)).ToArray());
                CollectionAssert.AreEqual(new[] { "Area 1 P-1", "Area 1 P-2" }, root.Nodes[0].Nodes.Select(n => n.GetValue(0)).ToArray());
                CollectionAssert.AreEqual(new[] { "Area 2 P-1", "Area 2 P-2" }, root.Nodes[1].Nodes.Select(n => n.GetValue(0)).ToArray());
            }
        }

        /// <summary>
        /// One case per chart kind. The kind names a property of the service that gives the chart's
        /// object type name, and the kind plus "Control" names the chart control type.
        /// </summary>
        [TestCase("OrganizationChart"), TestCase("PackageChart"), TestCase("DataChart"), TestCase("ModelChart"), Timeout(60000)]
        public void AChartThatFailedToLoadIsNotSavedOverTheStoredChart(string kind)
        {
            var service = new CDesktopServiceImpl(false, null);
            ControlsConfig.InitSettings(null).DataService = service;
            // Reads the property by reflection. For example, kind "PackageChart" reads
            // service.PackageChart and looks that name up as an object type.
            Assert.IsTrue(service.ObjTypeGetInfoByName((string)typeof(CDesktopServiceImpl).GetProperty(kind).GetValue(service), out ObjectTypeInfo chartType));
            Assert.IsTrue(service.ObjectCreate(service.RootFolderId, "Org", chartType.Id, "", out ObjectInfo chart));
            // Content that the chart reader cannot read.
            Assert.IsTrue(service.FileWrite(chart.Id, "", "StandardVault", "org.xml", Encoding.UTF8.GetBytes("not a chart"), true, null, out ContentVersionInfo _));

            var shown = new List<string>();
            // The chart shows its wait cursor through the Studio's main window.
            using (var form = new RaltaDor.IceNet.Client.Studio.UI.MainForm { DataService = service })
            using (ShowDetailsTests.WatchMessageBoxes(shown))
            using (var cancel = new Timer { Interval = 100 })
            {
                // The shell gets a menu, a tool bar container and a status bar before it is shown.
                var shell = (RaltaDor.IceNet.Client.Studio.UI.IMainForm)form;
                shell.SetMenuStrip(new MenuStrip());
                shell.SetToolBar(new ToolStripContainer());
                shell.SetStatusBar(new StatusStrip());
                // A save that asks for a folder or for the name of a new chart: the user cancels.
                cancel.Tick += (s, e) =>
                {
                    // Cancels the first modal form that is not a message box. Message boxes are
                    // left to WatchMessageBoxes.
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.GetType().Name != "MessageBoxForm");
                    if (dialog != null) dialog.DialogResult = DialogResult.Cancel;
                };
                // The timer is started before the form is shown, so it is already ticking when
                // Save opens a dialog.
                cancel.Start();
                form.Show();
                // Finds the control type by name in the chart assembly, for example
                // OrganizationChartControl. Single fails if no type has that name or if several
                // do.
                var controlType = typeof(OrganizationChartControl).Assembly.GetTypes().Single(t => t.Name == kind + "Control");
                // Each control type is built with the service, the shell, its type name and the
                // caption "Org".
                var chartControl = (IChartControl)Activator.CreateInstance(controlType, service, shell, controlType.Name, "Org");
                shell.DisplayControl(chartControl, RaltaDor.IceNet.Client.Studio.UI.DisplayStyle.Document);
                // LoadChart must report failure for the unreadable content.
                Assert.IsFalse(chartControl.LoadChart(chart.Id));
                // The user presses Save in the chart window that stays open.
                chartControl.Save();
            }
            // Read back after the form is disposed. The stored content must still be the original
            // bytes, so the Save did not write over it.
            var content = new MemoryStream();
            Assert.IsTrue(service.FileRead(chart.Id, true, 0, content, null));
            Assert.AreEqual("not a chart", Encoding.UTF8.GetString(content.ToArray()));
        }
    }
}
