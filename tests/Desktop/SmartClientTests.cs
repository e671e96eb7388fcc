using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using RaltaDor.IceNet.Client.Studio.Controls.ModelNavigator;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace Desktop.Tests
{
    /// <summary>
    /// The SmartClient (039/079) in desktop mode, as `mono …SmartClient.exe project` starts it: the login form
    /// signs in to the injected desktop project by itself and shows the main window with its panels.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA), NonParallelizable]
    public class SmartClientTests
    {
        /// <summary>
        /// The panels' settings are made once per process (the first main form wins); each test starts afresh.
        /// </summary>
        internal static void ResetControlsConfig()
        {
            typeof(ControlsConfig).GetField("m_pSettings", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        [SetUp]
        public void SetUp() => ResetControlsConfig();

        [Test]
        public void DesktopModeShowsTheMainWindowWithTheModelNavigatorAndCloses()
        {
            var client = new RaltaDor.IceNet.Client.Studio.SmartClient.SmartClient(new CDesktopServiceImpl(false, null), (string)null);
            Assert.IsTrue(client.IsInited());
            Form login = client.StartForm;
            login.Show();

            MainForm main = null;
            var clock = Stopwatch.StartNew();
            while (main == null && clock.Elapsed < TimeSpan.FromSeconds(60))
            {
                Application.DoEvents();
                main = Application.OpenForms.OfType<MainForm>().FirstOrDefault(f => f.Visible);
            }
            Assert.IsNotNull(main, "the main window did not open");
            for (int i = 0; i < 20; i++) Application.DoEvents();
            Assert.IsFalse(login.Visible);
            var navigator = ((IMainForm)main).AllControls.OfType<ModelNavigatorControl>().SingleOrDefault();
            Assert.IsNotNull(navigator, "no model navigator panel");
            CollectionAssert.IsSupersetOf(((IMainForm)main).AllControls.Select(c => c.Id).ToArray(),
                new[] { "ModelNavigatorControl", "FolderBrowserControl", "ObjectAttributesControl", "LogPanelControl" });

            main.Close();
            Application.DoEvents();
            Assert.IsTrue(main.IsDisposed);
            login.Close();
            Application.DoEvents();
        }
    }
}
