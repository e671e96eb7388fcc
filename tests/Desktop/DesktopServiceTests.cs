using System;
using System.IO;
using System.Linq;
using NUnit.Framework;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace Desktop.Tests
{
    /// <summary>
    /// Desktop mode: the in-process project of CDesktopServiceImpl (the "Desktop..." entry of the client).
    /// </summary>
    public class DesktopServiceTests
    {
        [Test]
        public void ProjectWithPackageTypeFolderAndObjectsIsSavedAndOpenedAgain()
        {
            string project = Path.Combine(Path.GetTempPath(), "desktop-test-" + Guid.NewGuid().ToString("N") + ".iceproj");
            IDataService service = new CDesktopServiceImpl(false, null);
            Assert.IsTrue(service.IsDesktop());
            Assert.IsTrue(service.PackageCreate("Test.Pkg", "Test package", "", "1.0", out string packageId));
            Assert.IsTrue(service.ObjTypeCreate("Test.Pump", "Pump", "", false, false, packageId, out ObjectTypeInfo pump));
            Assert.IsTrue(service.FolderCreate(service.RootFolderId, "Plant", "", out string folderId));
            Assert.IsTrue(service.ObjectCreate(folderId, "P-101", pump.Id, "", out ObjectInfo p101));
            Assert.IsTrue(service.ObjectCreate(folderId, "P-102", pump.Id, "", out ObjectInfo p102));
            ((CDesktopServiceImpl)service).FileSaveAs(project);

            // A fresh instance, so everything checked below has to come from the saved file.
            var reopened = new CDesktopServiceImpl(false, null);
            reopened.FileOpen(project);
            Assert.IsTrue(reopened.PackageGetInfoByName("Test.Pkg", out PackageInfo package));
            Assert.AreEqual("Test package", package.DisplayName);
            // The folder id from before the save still finds the folder, so ids survive saving and
            // opening.
            Assert.IsTrue(reopened.FolderGetObjects(folderId, out ObjectInfo[] objects));
            CollectionAssert.AreEquivalent(new[] { "P-101", "P-102" }, objects.Select(o => o.Name).ToArray());
            // Indexing is safe here because both objects have the same type.
            Assert.AreEqual("Test.Pump", objects[0].ObjTypeName);
        }

        [Test]
        public void ASecondPackageOfTheSameNameIsRefusedWithTheServiceMessage()
        {
            var errors = new System.Collections.Generic.List<string>();
            // Collects only Error messages from the service log.
            var service = new CDesktopServiceImpl(false, (s, e) => { if (e.MessageType == LogMsgType.Error) errors.Add(e.Message); });
            Assert.IsTrue(service.PackageCreate("Test.Twice", "Twice", "", "1.0", out string _));
            // A duplicate name throws ServiceErrorException instead of returning false. The same
            // message also goes to the log.
            var refusal = Assert.Throws<ServiceErrorException>(() => service.PackageCreate("Test.Twice", "Twice", "", "1.0", out string _));
            StringAssert.Contains("Test.Twice", (string)refusal.ServiceResult["ErrorMessage"]);
            CollectionAssert.Contains(errors, refusal.ServiceResult["ErrorMessage"]);
        }

        [Test]
        public void FindInFolderListsTheFoldersObjects()
        {
            IDataService service = new CDesktopServiceImpl(false, null);
            Assert.IsTrue(service.PackageCreate("Test.Find", "Find", "", "1.0", out string packageId));
            Assert.IsTrue(service.ObjTypeCreate("Test.Valve", "Valve", "", false, false, packageId, out ObjectTypeInfo valve));
            Assert.IsTrue(service.FolderCreate(service.RootFolderId, "Plant", "", out string folderId));
            Assert.IsTrue(service.ObjectCreate(folderId, "V-1", valve.Id, "", out ObjectInfo _));
            Assert.IsTrue(service.ObjectCreate(folderId, "V-2", valve.Id, "", out ObjectInfo _));
            var query = new QueryInfo { ObjTypeName = "Test.Valve", AttrQueries = new QueryAttrValueInfo[0] };
            Assert.IsTrue(service.SearchObjects(folderId, query, 100, out ObjectInfo[] found));
            CollectionAssert.AreEquivalent(new[] { "V-1", "V-2" }, found.Select(o => o.Name).ToArray());
        }

        [Test]
        public void ANumberRangeUpdateReportsSuccess()
        {
            IDataService service = new CDesktopServiceImpl(false, null);
            Assert.IsTrue(service.NumberRangeCreate("Test.Orders", "Orders", "", 1, 1000, out string id));
            Assert.IsTrue(service.NumberRangeGetInfo(id, out NumberRangeInfo range));
            range.MaxValue = 5000;
            // The return value itself has to be true, not only the stored change.
            Assert.IsTrue(service.NumberRangeUpdate(range), "a successful update was reported as failed");
            Assert.IsTrue(service.NumberRangeGetInfo(id, out NumberRangeInfo stored));
            Assert.AreEqual(5000, stored.MaxValue);
        }

        [Test]
        public void AnEditedSessionFileOfTheSameSizeIsSavedInTheProject()
        {
            string project = Path.Combine(Path.GetTempPath(), "desktop-test-" + Guid.NewGuid().ToString("N") + ".iceproj");
            IDataService service = new CDesktopServiceImpl(false, null);
            // Core.File exists in a new project without any setup.
            Assert.IsTrue(service.ObjTypeGetInfoByName("Core.File", out ObjectTypeInfo fileType));
            Assert.IsTrue(service.FolderCreate(service.RootFolderId, "Docs", "", out string folderId));
            Assert.IsTrue(service.ObjectCreate(folderId, "D-1", fileType.Id, "", out ObjectInfo doc));
            // version.Uuid names the extracted copy in the session vault later on.
            Assert.IsTrue(service.FileWrite(doc.Id, "", "StandardVault", "note.txt", System.Text.Encoding.ASCII.GetBytes("first"), true, null, out ContentVersionInfo version));
            ((CDesktopServiceImpl)service).FileSaveAs(project);

            var reopened = new CDesktopServiceImpl(false, null);
            reopened.FileOpen(project);
            // Reading extracts the content into the session vault. The stream is thrown away; only
            // the extracted copy matters.
            Assert.IsTrue(reopened.FileRead(doc.Id, true, 0, new MemoryStream(), null));
            // The user edits the extracted copy in the session vault; the size stays the same.
            File.WriteAllBytes(Path.Combine(reopened.SessionVaultDirectory, version.Uuid + ".txt"), System.Text.Encoding.ASCII.GetBytes("third"));
            reopened.FileSave();

            // A third instance reads the project as it was saved after the edit.
            var again = new CDesktopServiceImpl(false, null);
            again.FileOpen(project);
            var content = new MemoryStream();
            Assert.IsTrue(again.FileRead(doc.Id, true, 0, content, null));
            Assert.AreEqual("third", System.Text.Encoding.ASCII.GetString(content.ToArray()));
        }
    }
}
