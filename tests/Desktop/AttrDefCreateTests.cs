using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using NUnit.Framework;
using RaltaDor.IceNet.Client.Studio.Controls.AttrTypeSelect;
using RaltaDor.IceNet.Client.Studio.Controls.Dialogs;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace Desktop.Tests
{
    /// <summary>
    /// The attribute definition dialog (037) with its attribute type picker, on the display (Xvfb in CI).
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA), NonParallelizable]
    public class AttrDefCreateTests
    {
        [SetUp]
        public void SetUp() => SmartClientTests.ResetControlsConfig();

        [Test]
        public void AnAttributeDefinitionIsMadeWithTheTypeChosenInThePicker()
        {
            var service = new CDesktopServiceImpl(false, null);
            Assert.IsTrue(service.PackageCreate("Test.Parts", "Parts", "", "1.0", out string packageId));
            Assert.IsTrue(service.AttrTypeCreate("Test.Weight", "Weight", "Mass of a part", "kg", "", packageId, AttrValueType.Real, out string attrTypeId));
            Assert.IsTrue(service.ObjTypeCreate("Test.Part", "Part", "", false, false, packageId, out ObjectTypeInfo part));

            using (var dialog = new AttrDefCreate(service, ItemType.ObjType, part.Id))
            using (var timer = new Timer { Interval = 100 })
            {
                // The picker is modal: the user opens the package, clicks the attribute type and OK.
                timer.Tick += (s, e) =>
                {
                    var picker = Application.OpenForms.OfType<AttrTypeSelectControl>().FirstOrDefault(f => f.Visible);
                    if (picker == null) return;
                    // Stopped first so a later tick cannot act on the picker a second time.
                    timer.Stop();
                    var tree = LoginConfigDialogTests.Field<TreeList>(picker, "m_pTree");
                    // Package nodes are the top level. Single also checks that the package holds
                    // exactly one attribute type.
                    var package = tree.Nodes.Single(n => (string)n.GetValue(0) == "Test.Parts");
                    package.Expanded = true;
                    tree.FocusedNode = package.Nodes.Single();
                    LoginConfigDialogTests.Field<Button>(picker, "buttonOK").PerformClick();
                };
                dialog.Show();
                timer.Start();
                LoginConfigDialogTests.Field<Button>(dialog, "btnSelectAttrType").PerformClick();
                Assert.AreEqual("Test.Weight", LoginConfigDialogTests.Field<TextBox>(dialog, "m_pTextBoxAttributeType").Text);
                LoginConfigDialogTests.Field<Button>(dialog, "m_pButtonCreate").PerformClick();
                Assert.AreEqual(DialogResult.OK, dialog.DialogResult);
            }
            Assert.IsTrue(service.ObjTypeGetDetails(part.Id, false, out _, out _, out AttrDefInfo[] attrDefs));
            AttrDefInfo attrDef = attrDefs.Single();
            // Name, display name and description were never typed in. They come from the type
            // chosen in the picker.
            Assert.AreEqual(("Weight", "Weight", "Mass of a part", attrTypeId), (attrDef.Name, attrDef.DisplayName, attrDef.Description, attrDef.AttrTypeId));
        }
    }
}
