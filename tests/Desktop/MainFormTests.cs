using System.Windows.Forms;
using NUnit.Framework;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace Desktop.Tests
{
    /// <summary>
    /// The Studio shell (040) on the display (Xvfb in CI): docking manager and document tabs.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA), NonParallelizable]
    public class MainFormTests
    {
        [Test]
        public void MainFormOpensAndCloses()
        {
            // The shell needs its data service before it loads: here the desktop project.
            var form = new MainForm { DataService = new CDesktopServiceImpl(false, null) };
            IMainForm shell = form;
            // Menu, tool bar (which holds the docking area) and status bar, as the smart client sets them.
            shell.SetMenuStrip(new MenuStrip());
            shell.SetToolBar(new ToolStripContainer());
            shell.SetStatusBar(new StatusStrip());
            form.Show();
            Application.DoEvents();
            Assert.IsTrue(form.Visible);
            Assert.IsEmpty(shell.AllControls);
            shell.Close();
            Application.DoEvents();
            Assert.IsTrue(form.IsDisposed);
        }
    }
}
