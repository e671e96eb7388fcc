/*
 * Drives InstallerMainForm through its own buttons and checks the result by reading the form's
 * private fields through reflection. Each test shows the form first and then clicks Next or
 * Install in order, so every step depends on the page that the click before it opened. A message
 * box blocks PerformClick in its own modal loop, so ClickAndCloseMessage starts a Windows Forms
 * timer before the click. That timer ticks inside the modal loop and closes the box. The last test
 * runs the assembly's entry point instead and cancels the wizard from a timer in the same way.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using RaltaDor.IceNet.Tools.Installer;

namespace Installer.Tests
{
    /// <summary>Drives the installer wizard through its own buttons, with the pages of the test config (App.config).</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class InstallerMainFormTests
    {
        /// <summary>
        /// Finds a private instance field by exact name and casts its value to T. An unknown name
        /// makes GetField return null, and the call then throws NullReferenceException. A field of
        /// another type throws InvalidCastException.
        /// </summary>
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        /// <summary>Clicks the button and closes the first other window that opens meanwhile (a message box); returns its caption.</summary>
        private static string ClickAndCloseMessage(Form form, Button button)
        {
            // Stays null if no other form opens while the click runs, so a caller that expects a
            // message gets null and its assertion fails.
            string caption = null;
            // A Windows Forms timer ticks on the UI thread's message loop, so it still fires while
            // PerformClick is blocked inside a modal window's own loop. The interval is 200 ms.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // The first open form that is not the wizard is taken as the message. Stopping the
                // timer before Close keeps a later tick from closing anything else.
                foreach (Form open in Application.OpenForms)
                    if (open != form) { caption = open.Text; timer.Stop(); open.Close(); return; }
            };
            timer.Start();
            button.PerformClick();
            // Stops the timer when the click returns without any message, so it cannot close a
            // window that a later step opens.
            timer.Stop();
            return caption;
        }

        /// <summary>
        /// The title label tells which wizard page is showing, because the test cannot see the page
        /// controls.
        /// </summary>
        private static string VisiblePage(Form form) => Field<Label>(form, "labelPageTitle").Text;

        [Test]
        public void WizardWalksTheConfiguredPagesAndTheDatabaseStepEndsInTheConnectionError()
        {
            using (var form = new InstallerMainForm())
            {
                // Button.PerformClick only raises Click when the button can be selected, and that
                // needs a visible form, so the form is shown before any click.
                form.Show();
                var next = Field<Button>(form, "buttonNext");
                Assert.That(form.Text, Is.EqualTo("ice.NET Test Installer"));
                Assert.That(VisiblePage(form), Is.EqualTo("Welcome"));

                next.PerformClick();
                Assert.That(VisiblePage(form), Is.EqualTo("Database"));
                next.PerformClick();
                Assert.That(VisiblePage(form), Is.EqualTo("Web Server"));
                // The Web Server page lists the configured virtual directories, and the first one
                // is expected to be "icenet".
                Assert.That(Field<ListView>(form, "listViewVirtualDirectories").Items[0].Text, Is.EqualTo("icenet"));
                next.PerformClick();
                Assert.That(VisiblePage(form), Is.EqualTo("Installation"));
                Assert.That(next.Text, Is.EqualTo("Install"));

                // Install runs against a database server on port 1, where nothing answers. The
                // failure comes back as a message box with this caption, the error text goes to
                // the output box, and the status field turns to Failed.
                Assert.That(ClickAndCloseMessage(form, next), Is.EqualTo("Installation failed"));
                Assert.That(Field<TextBox>(form, "textBoxOutput").Text, Does.Contain("Database Server [127.0.0.1,1] cannot be connected."));
                Assert.That(Field<InstallerMainForm.InstallStatus>(form, "m_installStatus"), Is.EqualTo(InstallerMainForm.InstallStatus.Failed));
            }
        }

        [Test]
        public void DatabasePageRefusesAnEmptyServerName()
        {
            using (var form = new InstallerMainForm())
            {
                form.Show();
                var next = Field<Button>(form, "buttonNext");
                next.PerformClick();
                // The database page is the first child of its panel. Its server combo box is
                // itself a private field of that page, so Field is called on the page and not on
                // the form.
                var page = Field<Panel>(form, "panelDatabaseControl").Controls[0];
                // A single blank is expected to be refused like an empty name. The message box has
                // the caption "Database", and the wizard stays on the same page.
                Field<ComboBox>(page, "comboBoxDatabaseServer").Text = " ";

                Assert.That(ClickAndCloseMessage(form, next), Is.EqualTo("Database"));
                Assert.That(VisiblePage(form), Is.EqualTo("Database"));
            }
        }

        [Test]
        public void UsersAccessGetsTheUsersGroupLogin()
        {
            Assert.That(Config.Settings.SqlDatabaseLogins[0].DatabaseUserName, Is.EqualTo("ICERCUSER"));
        }

        [Test]
        public void MainReturnsMinusOneWhenTheWizardIsCancelled()
        {
            // Main blocks while the wizard runs its message loop. This timer fires inside that
            // loop, finds the wizard after about 500 ms and clicks its Cancel button.
            var timer = new Timer { Interval = 500 };
            timer.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms)
                    if (open is InstallerMainForm) { timer.Stop(); Field<Button>(open, "buttonCancel").PerformClick(); return; }
            };
            timer.Start();
            // Invoke returns Main's int return value boxed, so it is compared with -1 as an
            // object.
            object exitCode = typeof(InstallerMainForm).Assembly.EntryPoint.Invoke(null, null);
            Assert.That(exitCode, Is.EqualTo(-1));
        }
    }
}
