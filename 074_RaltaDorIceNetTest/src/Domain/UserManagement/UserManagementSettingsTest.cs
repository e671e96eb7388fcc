/*
 * Tests that a user's settings can be read from the user-management service, changed and written
 * back, against a database set up by the base fixture. Before each test, SetUp gets a service
 * adapter for this fixture and runs SetupIceNetModel in a transaction. That method imports the
 * user-management and notification models and creates the root folder entry. The test then creates
 * user U1 through the service and reads it back. It changes one setting in the settings array,
 * saves the whole array, and logs the settings as XML before and after the write.
 */
using System;
using System.Linq;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects;
using RaltaDor.IceNet.Domain.UserManagement.Service;
using RaltaDor.IceNet.Sdk.Test;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Test.Base.Database;

namespace RaltaDor.IceNet.Test.Domain.UserManagement
{
    [TestFixture]
    [Category("Database")]
    public class UserManagementSettingsTest : RaltaDor.IceNet.Test.Base.Database.DatabaseTestBase
    {
        UserManagementService fUserManagementService;

        public UserManagementSettingsTest()
        {
            // Runs in the constructor, so the domain assembly is listed before NUnit calls SetUp.
            this.BOAssemblyNames.Add("RaltaDor.IceNet.Domain");
        }

        [SetUp]
        protected void SetUp()
        {
            // SetUp runs before every test, so each test gets a fresh adapter bound to this
            // fixture.
            this.fUserManagementService = TestServiceAdapter<UserManagementService>.Instance(this);
            this.Repository.ExecuteTransaction(SetupIceNetModel);
        }

        [Test]
        public void IntegerEnumSettingsTest()
        {
            UserManagementPartyCreateInfo lPartyCreateInfo = new UserManagementPartyCreateInfo();
            lPartyCreateInfo.PartyType = UserManagementPartyType.User;
            lPartyCreateInfo.Name = "U1";
            lPartyCreateInfo.Description = "";
            lPartyCreateInfo.ExternalId = "";
            lPartyCreateInfo.PasswordInfo = new UserManagementPasswordUpdateInfo() { PasswordType = UserManagementPasswordUpdateType.Password, Password = "secret" };
            lPartyCreateInfo.UserData = new UserManagementUserDataInfo() { FirstName = "Hugo", LastName = "Habicht", Timezone = TimeZoneInfo.Local.Id, Language = "de" };
            UserManagementPartyInfo lPartyInfo = this.fUserManagementService.UserManagementPartyCreate(lPartyCreateInfo);

            UserManagementPartyInfo lUser = this.fUserManagementService.UserManagementPartyGetInfo(lPartyInfo.Id);
            Assert.AreEqual("Hugo", lUser.UserData.FirstName);

            UserManagementUserAttributeValueInfo[] settings = this.fUserManagementService.UserManagementUserGetUserSettings(lPartyInfo.Id);
            OutputText.WriteLine("*** Settings (before): {0}", XmlUtils.SerializeToXmlString(settings));

            // First throws InvalidOperationException when no entry has this name, so the imported
            // models must supply a MinimumSeverityLevel setting.
            var minSeveritySetting = settings.First(s => s.Name == "MinimumSeverityLevel");
            // Both the assigned flag and the string value are set on the object inside the array,
            // so the change travels with the array passed below.
            minSeveritySetting.IsValueAssigned = true;
            minSeveritySetting.StringValue = "Important";
            // The entire array goes back, including every entry left untouched.
            this.fUserManagementService.UserManagementUserSetUserSettings(lPartyInfo.Id, settings);

            settings = this.fUserManagementService.UserManagementUserGetUserSettings(lPartyInfo.Id);
            OutputText.WriteLine("*** Settings (after): {0}", XmlUtils.SerializeToXmlString(settings));
        }

        private void SetupIceNetModel()
        {
            // Both models are loaded from the assembly that contains ITraceable, by resource name.
            base.ImportModel(typeof(ITraceable).Assembly, "RaltaDor.IceNet.Domain.UserManagement.ModelXml.IceNet.UserManagement.icemodel");
            base.ImportModel(typeof(ITraceable).Assembly, "RaltaDor.IceNet.Domain.Notification.ModelXml.IceNet.Notification.icemodel");
            ((IRepository)this.Repository).RootFolder.CreateChild("IceNet.UserManagement", "").AddKey("IceNet.UserManagement");
        }
    }
}
