/*
 * Runs the Studio's data service in Database mode against a real PostgreSQL repository. A one-time
 * setup creates the database from the connection string, builds one CDataServiceImpl on it and
 * plants a test licence in the connector's private licence cache. The one-time teardown clears the
 * connector's caches and then drops the database. All tests share that service and repository, so
 * items one test creates remain for the later ones. The UI tests drive a real dialog and the login
 * form, reaching their private controls by reflection and capturing the message boxes they raise.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.UI.Configuration.Settings;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Sdk;
using RaltaDor.IceNet.Database.PostgreSQL.Setup;
using RaltaDor.IceNet.Sdk;

namespace Desktop.Tests
{
    /// <summary>
    /// Database mode: a saved Database connection as the client makes it, CDataServiceImpl over the
    /// StudioServiceDatabaseClient calling the domain's StudioService in process, on the local PostgreSQL
    /// (ICENET_PG_DESKTOP_CONNECTION, made by .ci/run), with the test's own licence handed in process.
    /// </summary>
    [NonParallelizable]
    public class DatabaseModeTests
    {
        /// <summary>
        /// Falls back to a fixed local connection string when the environment variable is not set.
        /// Because it is internal and static, other classes in the test assembly can read the same
        /// value.
        /// </summary>
        internal static readonly string Cs = Environment.GetEnvironmentVariable("ICENET_PG_DESKTOP_CONNECTION")
            ?? "Host=127.0.0.1;Port=5432;Database=icenet_desktoptest;Username=icenet;Password=icenet";

        /// <summary>
        /// Reports the Test licence type, five users, an expiry of DateTime.MaxValue and every
        /// feature as licensed, whatever feature name is asked for.
        /// </summary>
        class TestLicense : ILicenseInfo
        {
            public LicenseType LicenseType => LicenseType.Test;
            public int LicensedUsersCount => 5;
            public string LicenseText => "";
            public string LicenseNumber => "";
            public DateTime LicenseExpiryDate => DateTime.MaxValue;
            public bool IsFeatureLicensed(string featureName) => true;
        }

        /// <summary>
        /// Both fields are set once in the one-time setup and shared by every test. The teardown
        /// uses setup to drop the database it created.
        /// </summary>
        PostgreSQLDatabaseSetup setup;
        CDataServiceImpl service;

        [OneTimeSetUp]
        public void ConnectToAFreshRepository()
        {
            // A fresh repository database as the driver's setup creates it.
            setup = new PostgreSQLDatabaseSetup(Cs);
            // Creates the repository database. DropRepository removes it again after the last
            // test.
            setup.CreateDatabase();
            // The client's saved Database connection.
            service = new CDataServiceImpl("local", "Administrator", CDataServiceImpl.DatabaseService.PostgreSQL, Cs, "<vaults/>", false, null);
            // Planted after the service is built and before any test runs.
            HandTestLicence();
        }

        internal static void HandTestLicence()
        {
            // Reads the connector's private static licence cache by reflection. The cast fails if
            // the field is missing or has another type.
            var cache = (ConcurrentDictionary<int, ILicenseInfo>)typeof(RepositoryConnector)
                .GetField("mLicenseInfoCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // The key is the hash code of the licence file path that the repository factory
            // reports. A lookup by that path's hash therefore finds the TestLicense.
            cache[IceNetApplication.CreateRepositoryFactory().LicenseFilePath.GetHashCode()] = new TestLicense();
        }

        [OneTimeTearDown]
        public void DropRepository()
        {
            // Runs before DropDatabase, so the connector's caches are emptied before the database
            // they served is removed.
            RepositoryConnector.ClearCaches();
            setup.DropDatabase();
        }

        [Test]
        public void CreatesAPackageAndListsThePackages()
        {
            // PackageCreate hands back the new package's id. The listing must then return that
            // same id under the name.
            Assert.IsTrue(service.PackageCreate("Plant", "Plant", "", "1.0", out string id));
            Assert.IsTrue(service.PackageGetList(out PackageInfo[] packages));
            CollectionAssert.Contains(packages.Select(p => p.Name).ToArray(), "Plant");
            // Single also fails the test if the shared repository holds more than one package
            // named Plant.
            Assert.AreEqual(id, packages.Single(p => p.Name == "Plant").Id);
        }

        [Test]
        public void ImportDevelopmentImportsTheDevelopmentModel()
        {
            // Tools > ImportDevelopment of the client.
            service.ServiceImportDevelopmentModel();
            // The import is judged only by the package it leaves behind, found by name and checked
            // by display name.
            Assert.IsTrue(service.PackageGetInfoByName("IceNet.Development", out PackageInfo package));
            Assert.AreEqual("Development", package.DisplayName);
        }

        [Test, Apartment(System.Threading.ApartmentState.STA)]
        public void TheSqlBridgeViewsScriptKeepsTheNamesOfThePackages()
        {
            // The package name holds a non-ASCII letter (ß). The check below then shows whether
            // the script keeps it when the file is read back as UTF-8.
            Assert.IsTrue(service.PackageCreate("Test.Maße", "Maße", "", "1.0", out string packageId));
            // A GUID in the temp file name keeps runs apart. The finally block deletes the file.
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sqlbridge-" + Guid.NewGuid().ToString("N") + ".sql");
            var shown = new System.Collections.Generic.List<string>();
            try
            {
                // The dialog is shown modeless, so the test can fill its private controls and
                // press OK on the same thread. Any message boxes raised meanwhile are collected in
                // shown.
                using (var dialog = new RaltaDor.IceNet.Client.Studio.Controls.Dialogs.SqlBridgeViewsGenerateDialog(service, packageId))
                using (ShowDetailsTests.WatchMessageBoxes(shown))
                {
                    dialog.Show();
                    // The folder box takes the full path of the file to write.
                    LoginConfigDialogTests.Field<ComboBox>(dialog, "m_ComboBoxFolderName").Text = file;
                    LoginConfigDialogTests.Field<Button>(dialog, "btnOk").PerformClick();
                }
                // Exactly one message box, the success message, must have appeared.
                CollectionAssert.AreEqual(new[] { "Successfuly generated sql bridge views." }, shown);
                StringAssert.Contains("-- Package [Test.Maße]", System.IO.File.ReadAllText(file, System.Text.Encoding.UTF8));
            }
            finally
            {
                // File.Delete does not throw when the file was never written, so this cleanup also
                // works after an early failure.
                System.IO.File.Delete(file);
            }
        }

        [Test, Apartment(System.Threading.ApartmentState.STA)]
        public void AWrongPasswordAtTheLoginShowsTheCodesMessage()
        {
            // A saved Database connection chosen on the login screen, a wrong password typed in.
            ConfigurationHelper.Service.AddConnection(new ServiceConnectionSettings { Name = "Desktop test database",
                ConnectionType = ServiceConnectionSettings.ConnectionType_Database, DatabaseServer = CDataServiceImpl.DatabaseService.PostgreSQL,
                DatabaseConnectionString = Cs, Vaults = "<vaults/>", User = "Administrator" });
            // The previous default connection is kept so the finally block can restore it before
            // the settings are saved.
            string defaultConnection = ConfigurationHelper.Service.General.DefaultConnection;
            ConfigurationHelper.Service.General.DefaultConnection = "Desktop test database";
            // Clears the static controls configuration that earlier tests may have filled.
            SmartClientTests.ResetControlsConfig();
            // The smart client's start form is the login screen, which uses the default connection
            // set above.
            Form login = new RaltaDor.IceNet.Client.Studio.SmartClient.SmartClient(null, (string)null).StartForm;
            string shown = null;
            // The code reports the refusal in a message box; the test reads and closes it.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Finds the message box among the open forms by its type name. Until one is open,
                // each tick returns at once.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box == null) return;
                // The shown string is the box's caption, a space, then its text, which is read
                // from a private field.
                shown = box.Text + " " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                box.Close();
            };
            try
            {
                login.Show();
                LoginConfigDialogTests.Field<TextBox>(login, "m_tbxPwd").Text = "not the password";
                // The timer runs only from just before the click to just after it, so only a box
                // raised by the login is read.
                timer.Start();
                LoginConfigDialogTests.Field<Button>(login, "m_btnLogin").PerformClick();
                timer.Stop();
                // The core's texts are their keys (010's restext), followed by the user name.
                Assert.AreEqual("Server error: Can't initialize services: E_AuthenticationUserNameNotFoundOrWrongPassword_1 Administrator", shown);
                Assert.IsTrue(login.Visible, "the login screen stays");
            }
            finally
            {
                timer.Dispose();
                login.Close();
                // Removes the added connection and restores the default connection. Saving
                // afterwards leaves the stored settings as they were before the test.
                ConfigurationHelper.Service.RemoveConnection("Desktop test database");
                ConfigurationHelper.Service.General.DefaultConnection = defaultConnection;
                ConfigurationHelper.SaveSettings();
            }
        }
    }
}
