using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using NUnit.Framework;
using RaltaDor.IceNet.Client.Studio.Controls.Dialogs;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace Desktop.Tests
{
    /// <summary>
    /// The folder import dialog (037) over a desktop project, on the display (Xvfb in CI).
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA), NonParallelizable]
    public class FolderUploadDialogTests
    {
        [SetUp]
        public void SetUp() => SmartClientTests.ResetControlsConfig();

        [Test]
        public void AZipWithFolderEntriesIsImported()
        {
            var service = new CDesktopServiceImpl(false, null);
            // The dialog takes its service from ControlsConfig, not from a constructor argument.
            ControlsConfig.InitSettings(null).DataService = service;
            Assert.IsTrue(service.PackageCreate("Test.Plant", "Plant", "", "1.0", out string packageId));
            Assert.IsTrue(service.ObjTypeCreate("Test.Valve", "Valve", "", false, false, packageId, out ObjectTypeInfo valve));
            Assert.IsTrue(service.FolderCreate(service.RootFolderId, "Source", "", out string sourceId));
            Assert.IsTrue(service.ObjectCreate(sourceId, "V-1", valve.Id, "", out ObjectInfo _));
            Assert.IsTrue(service.FolderExport(sourceId, false, false, false, out byte[] xml, out _));
            Assert.IsTrue(service.FolderCreate(service.RootFolderId, "Target", "", out string targetId));

            // An archive as archive tools write it: folder entries beside the folder data.
            string zip = Path.Combine(Path.GetTempPath(), "folder-import-" + System.Guid.NewGuid().ToString("N") + ".zip");
            using (var zipStream = new ZipOutputStream(File.Create(zip)))
            {
                // Directory entries carry no data. The import has to skip them and still find the
                // folder data.
                zipStream.PutNextEntry(new ZipEntry("docs/"));
                zipStream.PutNextEntry(new ZipEntry("more/"));
                zipStream.PutNextEntry(new ZipEntry("folder.icedata"));
                zipStream.Write(xml, 0, xml.Length);
            }

            var shown = new List<string>();
            try
            {
                using (var dialog = new FolderUploadDialog { FolderId = targetId })
                using (ShowDetailsTests.WatchMessageBoxes(shown))
                {
                    dialog.Show();
                    LoginConfigDialogTests.Field<ComboBox>(dialog, "m_ComboBoxFileName").Text = zip;
                    LoginConfigDialogTests.Field<Button>(dialog, "m_pButtonImport").PerformClick();
                    // No message box was shown, meaning no error was reported during the import.
                    CollectionAssert.IsEmpty(shown);
                    Assert.AreEqual(DialogResult.OK, dialog.DialogResult);
                }
            }
            finally
            {
                // In finally, so the temp archive is removed even when an assertion fails.
                File.Delete(zip);
            }
            Assert.IsTrue(service.FolderGetObjects(targetId, out ObjectInfo[] imported));
            // Single also checks that exactly one object was imported.
            Assert.AreEqual("V-1", imported.Single().Name);
        }
    }
}
