using System;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using RaltaDor.IceNet.Client.Studio.SmartClient;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.UI.Configuration.Settings;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace Desktop.Tests
{
    /// <summary>
    /// The login screen's connection dialog (039) as a user fills it in; the saved connection (040's
    /// ServiceSettings in settings.xml) is read back as the next start of the client reads it.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA), NonParallelizable]
    public class LoginConfigDialogTests
    {
        /// <summary>
        /// Reads a private instance field by name. If the field is renamed, GetField returns null
        /// and the call fails with a NullReferenceException rather than an assertion.
        /// </summary>
        internal static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        [Test]
        public void ANewDatabaseConnectionIsSavedAndReadBack()
        {
            // A unique name keeps this connection apart from any already in settings.xml or left
            // by an earlier run.
            string name = "Desktop test " + Guid.NewGuid().ToString("N");
            // The dialog is found by its full type name and built through a non-public constructor
            // that takes one argument, passed as null.
            var type = typeof(SmartClientSplashScreen).Assembly.GetType("RaltaDor.IceNet.Client.Studio.SmartClient.LoginConfig.LoginConfigDialog");
            var dialog = (Form)Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { null }, null);
            try
            {
                dialog.Show();
                Field<TextBox>(dialog, "m_pName").Text = name;
                Field<ComboBox>(dialog, "m_pType").SelectedItem = ServiceConnectionSettings.ConnectionType_Database;
                Field<TextBox>(dialog, "m_pConnectionString").Text = "Host=127.0.0.1;Database=icenet_desktoptest";
                Field<TextBox>(dialog, "m_pUser").Text = "Administrator";
                Field<TextBox>(Field<Control>(dialog, "m_pVaults"), "m_pTextBoxVaults").Text = "<vaults/>";
                ((Button)dialog.AcceptButton).PerformClick();
                Assert.AreEqual(DialogResult.OK, dialog.DialogResult);
                dialog.Close();

                // The next start reads settings.xml afresh.
                foreach (var field in new[] { "s_pXmlSettingsDocument", "s_pXmlSettings", "s_pServiceSettings" })
                    typeof(ConfigurationHelper).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                // The three static caches were cleared first, so this lookup parses settings.xml
                // again and checks what was written, not what the dialog left in memory.
                ServiceConnectionSettings saved = ConfigurationHelper.Service.Connection(name);
                Assert.IsNotNull(saved, "the connection was not saved");
                Assert.AreEqual(ServiceConnectionSettings.ConnectionType_Database, saved.ConnectionType);
                // The test never chooses a server, so this is the value the dialog saves by
                // default.
                Assert.AreEqual(CDataServiceImpl.DatabaseService.PostgreSQL, saved.DatabaseServer);
                Assert.AreEqual("Host=127.0.0.1;Database=icenet_desktoptest", saved.DatabaseConnectionString);
                Assert.AreEqual("Administrator", saved.User);
                Assert.AreEqual("<vaults/>", saved.Vaults);
            }
            finally
            {
                // Runs even when an assertion fails, so the test connection is removed from
                // settings.xml.
                ConfigurationHelper.Service.RemoveConnection(name);
                ConfigurationHelper.SaveSettings();
            }
        }
    }
}
