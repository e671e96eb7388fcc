using NUnit.Framework;
using RaltaDor.IceNet.Client.Studio.Controls.Dialogs;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using System.Windows.Forms;

namespace Desktop.Tests
{
    /// <summary>
    /// The dialog (037) that moves a model type into another package, on the display (Xvfb in CI).
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA), NonParallelizable]
    public class ItemMoveSupportDialogTests
    {
        /// <summary>
        /// Runs before each test; the fixture is NonParallelizable, so no other test changes the
        /// shared controls configuration while this one runs.
        /// </summary>
        [SetUp]
        public void SetUp() => SmartClientTests.ResetControlsConfig();

        [Test]
        public void AnObjectTypeMovedWithANewNameKeepsTheName()
        {
            var service = new CDesktopServiceImpl(false, null);
            Assert.IsTrue(service.PackageCreate("Test.Parts", "Parts", "", "1.0", out string fromId));
            Assert.IsTrue(service.PackageCreate("Test.Plant", "Plant", "", "1.0", out string toId));
            Assert.IsTrue(service.ObjTypeCreate("Test.Part", "Part", "", false, false, fromId, out ObjectTypeInfo part));

            using (var dialog = new ItemMoveSupportDialog(service, ItemType.OBJECTTYPE, part.Id, toId))
            {
                // Shown modelessly so the test can set the field and click OK on the same thread;
                // ShowDialog would block here.
                dialog.Show();
                LoginConfigDialogTests.Field<TextBox>(dialog, "m_pTextBoxNameSuggestion").Text = "Test.Valve";
                LoginConfigDialogTests.Field<Button>(dialog, "m_pButtonOk").PerformClick();
                Assert.AreEqual(DialogResult.OK, dialog.DialogResult);
            }
            // Read back through the service after the dialog is disposed, so the new name and the
            // new package are what was stored.
            Assert.IsTrue(service.ObjTypeGetInfo(part.Id, out ObjectTypeInfo moved));
            Assert.AreEqual(("Test.Valve", toId), (moved.Name, moved.PackageId));
        }
    }
}
