/*
 * Exercises UserManagementService against a test database. Before each test, SetUp fetches the
 * service through TestServiceAdapter and, in one repository transaction, imports the core and the
 * test user-management models and creates the IceNet.UserManagement folder. Tests create users and
 * groups either through the service or directly on the repository with CreateUser and CreateGroup,
 * and they call those helpers only inside Repository.ExecuteTransaction. Many tests call
 * CreateUserTest first so that a party named U1 exists before they read, update or delete it.
 * Results are checked with NUnit asserts or only written to OutputText for inspection.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using NUnit.Framework;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Domain.UserManagement.Service;
using RaltaDor.IceNet.Domain.UserManagement;
using RaltaDor.IceNet.Domain.UserManagement.CommonCache;
using RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.CommonCache;
using RaltaDor.IceNet.Test.Base.Database;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Sdk.Test;

namespace RaltaDor.IceNet.Test.Domain.UserManagement
{
    /// <summary>
    /// The Database category marks tests that need the repository supplied by DatabaseTestBase.
    /// Each test gets a fresh service instance, assigned in SetUp.
    /// </summary>
    [TestFixture]
    [Category("Database")]
    public class UserManagementServiceTest : RaltaDor.IceNet.Test.Base.Database.DatabaseTestBase
    {
        #region Constructors
        /// <summary>
        /// Registration happens in the constructor, so the assembly is already in BOAssemblyNames
        /// when SetUp runs and imports the models.
        /// </summary>
        public UserManagementServiceTest()
            : base()
        {
            // Register main module containing all object types and procedures
            this.BOAssemblyNames.Add("RaltaDor.IceNet.Domain");
        }
        #endregion
        #region Attributes
        /// <summary>
        /// Service under test. SetUp reassigns it before every test, so no test reuses an instance
        /// obtained for an earlier test.
        /// </summary>
        private UserManagementService mUserManagementService;
        #endregion


        /// <summary>
        /// Runs before each test. The service is obtained first. Then both model imports and the
        /// folder creation are grouped in a single ExecuteTransaction call, so the repository holds
        /// the models and the folder before any test body starts.
        /// </summary>
        [SetUp]
        protected void SetUp()
        {
            // The fixture passes itself to the adapter, and the adapter returns the service
            // instance that every test in this class calls.
            mUserManagementService = TestServiceAdapter<UserManagementService>.Instance(this);

            // Begin transaction...
            Repository.ExecuteTransaction(new Transactional(
                delegate
                {
                    // Import the user management models
                    ImportModel(typeof(ITraceable).Assembly, "RaltaDor.IceNet.Domain.UserManagement.ModelXml.IceNet.UserManagement.icemodel");
                    // The test assembly's model is imported after the core model from the assembly
                    // that contains ITraceable. Later tests look up attributes and settings under
                    // the subjects Test and Toast by name, so those entries must be defined by the
                    // models imported here.
                    ImportModel(typeof(UserManagementServiceTest).Assembly, "RaltaDor.IceNet.Test.Domain.UserManagement.Test.UserManagement.icemodel");

                    // Create the user management folder
                    IFolder folder = Repository.RootFolder.CreateChild("IceNet.UserManagement", "");
                    // The key is added to the folder object that CreateChild returned, and it uses
                    // the same string as the folder name.
                    folder.AddKey("IceNet.UserManagement");
                }));
        }

        /// <summary>
        /// Creates a repository user named U plus the index, with empty description and external
        /// id, and fills in a matching user business object. It opens no transaction of its own,
        /// and every caller in this class wraps it in Repository.ExecuteTransaction. It returns the
        /// repository user rather than the business object, so callers can still set repository
        /// flags such as IsInactive on it.
        /// </summary>
        public IUser CreateUser(int index)
        {
            IUser user = Repository.CreateUser("U" + index,
                        "", "", null);

            // UserManagementUtils builds the business object for the repository user just created.
            // The fields below are set on this object, not on the repository user.
            RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.IUser userTr = UserManagementUtils.CreateUserObject(Repository, user);
            // The index is appended to the user name and to both personal names. For index 7 the
            // party is U7, and its first and last names both end in 7. Text filters in later tests
            // rely on this pattern.
            userTr.FirstName = "Hugo" + index;
            userTr.LastName = "Habicht" + index;
            // The local machine's timezone id is stored, so the value depends on the machine
            // running the tests.
            userTr.Timezone = TimeZoneInfo.Local.Id;
            userTr.Language = "de";
            // ActiveUntil lies 100 days after creation in UTC, so it is in the future for the
            // duration of a test run.
            userTr.ActiveUntil = DateTime.UtcNow.AddDays(100);
            // The last logon attempt is stamped with the current UTC time at creation.
            userTr.LastLogonAttempt = DateTime.UtcNow;

            return user;
        }

        /// <summary>
        /// Creates a repository group named G plus the index, with empty description and external
        /// id and no business object. Like CreateUser, it is called only inside a transaction
        /// opened by the caller.
        /// </summary>
        public IGroup CreateGroup(int index)
        {
            IGroup group = Repository.CreateGroup("G" + index,
                   "", "");

            return group;
        }


        /// <summary>
        /// Creates U1 through the service instead of the repository. Besides being a test, it
        /// serves as the setup step for every test that calls it first. The party info returned by
        /// the create call supplies the Id that is then used to read the user back.
        /// </summary>
        [Test]
        public void CreateUserTest()
        {
            // Create new user
            UserManagementPartyCreateInfo info = new UserManagementPartyCreateInfo()
            {
                PartyType = UserManagementPartyType.User,
                Name = "U1",
                Description = "",
                ExternalId = "",
                PasswordInfo = new UserManagementPasswordUpdateInfo()
                {
                    PasswordType = UserManagementPasswordUpdateType.SetPassword,
                    Password = "secret"
                },
                UserData = new UserManagementUserDataInfo()
                {
                    FirstName = "Hugo",
                    LastName = "Habicht",
                    Timezone = TimeZoneInfo.Local.Id,
                    Language = "de"
                },
            };
            // The service call is not wrapped in ExecuteTransaction here, unlike the direct
            // repository calls in other tests.
            UserManagementPartyInfo outputUser = mUserManagementService.UserManagementPartyCreate(info);

            // Reading back by the returned Id, and not by name, confirms that this Id points to
            // the stored party with its user data.
            UserManagementPartyInfo info2 = mUserManagementService.UserManagementPartyGetInfo(outputUser.Id);
            Assert.AreEqual("Hugo", info2.UserData.FirstName);
        }


        /// <summary>
        /// Gets U1 from CreateUserTest, creates G1 through the service, and deletes both by Id.
        /// Nothing is asserted, so the test passes whenever no call throws.
        /// </summary>
        [Test]
        public void DeletePartyTest()
        {
            // Create new user
            CreateUserTest();

            // Create new group
            UserManagementPartyCreateInfo info = new UserManagementPartyCreateInfo()
            {
                PartyType = UserManagementPartyType.Group,
                Name = "G1",
                Description = "",
                ExternalId = "",
            };
            // The group info carries no PasswordInfo or UserData, both of which the user creation
            // filled in.
            UserManagementPartyInfo output = mUserManagementService.UserManagementPartyCreate(info);
            // CreateUserTest returns nothing, so the Id of U1 has to be looked up by name.
            UserManagementPartyInfo output2 = mUserManagementService.UserManagementPartyGetInfoByName("U1");
            // The group is deleted first and the user second.
            mUserManagementService.UserManagementPartyDelete(output.Id);
            mUserManagementService.UserManagementPartyDelete(output2.Id);
        }


        /// <summary>
        /// Sends the info object read by name back to UserManagementPartyUpdate with only LastName
        /// changed. Every other field goes back exactly as it was read.
        /// </summary>
        [Test]
        public void UpdateUserTest()
        {
            // Create new user
            CreateUserTest();

            // Update user
            UserManagementPartyInfo getUserInfo = mUserManagementService.UserManagementPartyGetInfoByName("U1");
            getUserInfo.UserData.LastName = "Hirsch";
            // The Id for the verifying read comes from the info returned by the update, not from
            // the object read before it.
            UserManagementPartyInfo updatedUser = mUserManagementService.UserManagementPartyUpdate(getUserInfo);
            UserManagementPartyInfo info = mUserManagementService.UserManagementPartyGetInfo(updatedUser.Id);
            Assert.AreEqual("Hirsch", info.UserData.LastName);
        }


        /// <summary>
        /// Creates ten users and ten groups in one transaction, adds U3 to G1, G2 and G3, and
        /// checks how many memberships U3 ends up with.
        /// </summary>
        [Test]
        public void AddMembershipsTest()
        {
            // Setup 
            Repository.ExecuteTransaction(new Transactional(
                delegate
                {
                    // Indexes 0 to 9 give U0 to U9 and G0 to G9, so U3 and G1 to G3 used below all
                    // exist.
                    for (int i = 0; i < 10; ++i)
                    {
                        CreateUser(i);
                        CreateGroup(i);
                    }
                }));

            UserManagementPartyInfo getUserInfo = mUserManagementService.UserManagementPartyGetInfoByName("U3");
            // Each group Id is resolved through the service by name. The list holds three Ids.
            List<string> groups = new[]
                {
                    mUserManagementService.UserManagementPartyGetInfoByName("G1").Id,
                    mUserManagementService.UserManagementPartyGetInfoByName("G2").Id,
                    mUserManagementService.UserManagementPartyGetInfoByName("G3").Id,
                }.ToList();


            string name1 = mUserManagementService.UserManagementPartyGetInfoByName("G1").Id;
            string name2 = mUserManagementService.UserManagementPartyGetInfoByName("G2").Id;
            // The three group Ids go in one call, with the boolean argument set to true.
            mUserManagementService.UserManagementPartyAddMemberships(getUserInfo.Id, groups, true);
            UserManagementPartyInfo[] membership = mUserManagementService.UserManagementPartyGetMemberships(getUserInfo.Id);
            // Four memberships are expected although only three groups were added, so U3 already
            // belongs to one party before this call. Changes to the imported models or to user
            // creation can shift this count.
            Assert.AreEqual(4, membership.Length);
        }


        /// <summary>
        /// Looks up three parties that this fixture never creates and checks their types.
        /// Administrator is expected as a user, Administrators as a folder and Everyone as a group.
        /// U1 is created first but is not used in the checks.
        /// </summary>
        [Test]
        public void ReadPartiesWithoutObjectTest()
        {
            // Create new user
            CreateUserTest();

            UserManagementPartyInfo admin = mUserManagementService.UserManagementPartyGetInfoByName("Administrator");
            UserManagementPartyInfo admins = mUserManagementService.UserManagementPartyGetInfoByName("Administrators");
            UserManagementPartyInfo everyone = mUserManagementService.UserManagementPartyGetInfoByName("Everyone");

            Assert.AreEqual(UserManagementPartyType.User, admin.PartyType);
            Assert.AreEqual(UserManagementPartyType.Folder, admins.PartyType);
            Assert.AreEqual(UserManagementPartyType.Group, everyone.PartyType);
        }


        /// <summary>
        /// Runs UserManagementPartyGetList and UserManagementPartyGetCount with a sequence of
        /// filters and writes each result as XML. Nothing is asserted. One filter object is reused
        /// from the empty filter through the display-text step, so each setting stays in effect for
        /// the later calls until a new filter is created.
        /// </summary>
        [Test]
        public void GetListTest()
        {
            // Setup
            Repository.ExecuteTransaction(new Transactional(
                delegate
                {
                    for (int i = 0; i < 10; ++i)
                    {
                        CreateUser(i);
                        CreateGroup(i);
                    }
                }));

            UserManagementPartyInfo[] infoArr;
            int count;

            // A null filter and an empty filter object are both tried. These are the two ways this
            // test asks for parties without any criteria.
            infoArr = mUserManagementService.UserManagementPartyGetList(null);
            count = mUserManagementService.UserManagementPartyGetCount(null);
            // Printing the array length next to the count shows any difference between the
            // returned list and the count for the same filter.
            OutputText.WriteLine("*** Retrieved {0} of {1} parties.", infoArr.Length, count);
            OutputText.WriteLine(XmlUtils.SerializeToXmlString(infoArr));

            UserManagementPartyQueryFilterInfo info = new UserManagementPartyQueryFilterInfo();
            infoArr = mUserManagementService.UserManagementPartyGetList(info);
            count = mUserManagementService.UserManagementPartyGetCount(info);
            OutputText.WriteLine("*** Retrieved {0} of {1} parties.", infoArr.Length, count);
            OutputText.WriteLine(XmlUtils.SerializeToXmlString(infoArr));

            // Switches to the members of Everyone. BasePartyId comes from the repository directly,
            // not from the service.
            info.QueryKind = UserManagementPartyQueryKind.Members;
            info.BasePartyId = Repository.GetPartyByName("Everyone").Id;
            infoArr = mUserManagementService.UserManagementPartyGetList(info);
            count = mUserManagementService.UserManagementPartyGetCount(info);
            OutputText.WriteLine("*** Retrieved {0} of {1} parties.", infoArr.Length, count);
            OutputText.WriteLine(XmlUtils.SerializeToXmlString(infoArr));

            // FilterActive is combined first with InactivityFlag true and then with false. Both
            // calls still carry the Members query on Everyone.
            info.FilterActive = true;
            info.InactivityFlag = true;
            infoArr = mUserManagementService.UserManagementPartyGetList(info);
            count = mUserManagementService.UserManagementPartyGetCount(info);
            OutputText.WriteLine("*** Retrieved {0} of {1} parties.", infoArr.Length, count);
            OutputText.WriteLine(XmlUtils.SerializeToXmlString(infoArr));

            info.FilterActive = true;
            info.InactivityFlag = false;
            infoArr = mUserManagementService.UserManagementPartyGetList(info);
            count = mUserManagementService.UserManagementPartyGetCount(info);
            OutputText.WriteLine("*** Retrieved {0} of {1} parties.", infoArr.Length, count);
            OutputText.WriteLine(XmlUtils.SerializeToXmlString(infoArr));

            // The display text fragment U3 is added on top of the Members query, FilterActive and
            // InactivityFlag false, which are still set on info.
            info.FilterDisplayText = true;
            info.DisplayTextFragment = "U3";
            infoArr = mUserManagementService.UserManagementPartyGetList(info);
            count = mUserManagementService.UserManagementPartyGetCount(info);
            OutputText.WriteLine("*** Retrieved {0} of {1} parties.", infoArr.Length, count);
            OutputText.WriteLine(XmlUtils.SerializeToXmlString(infoArr));

            // A fresh filter drops all earlier settings. It asks for a page of at most three
            // parties at offset 5 among those whose display text contains the first-name fragment.
            info = new UserManagementPartyQueryFilterInfo();
            info.FilterDisplayText = true;
            info.DisplayTextFragment = "Hugo";
            info.Offset = 5;
            info.MaxResults = 3;
            infoArr = mUserManagementService.UserManagementPartyGetList(info);
            count = mUserManagementService.UserManagementPartyGetCount(info);
            OutputText.WriteLine("*** Retrieved {0} of {1} parties.", infoArr.Length, count);
            OutputText.WriteLine(XmlUtils.SerializeToXmlString(infoArr));

            // An offset of 100000 lies far past the ten users created, so this call exercises
            // paging beyond the end of the results.
            info.Offset = 100000;
            info.MaxResults = 5;
            infoArr = mUserManagementService.UserManagementPartyGetList(info);
            count = mUserManagementService.UserManagementPartyGetCount(info);
            OutputText.WriteLine("*** Retrieved {0} of {1} parties.", infoArr.Length, count);
            OutputText.WriteLine(XmlUtils.SerializeToXmlString(infoArr));

            // A MaxResults of 100000 far exceeds the number of parties, so this call exercises a
            // page larger than the result.
            info.Offset = 5;
            info.MaxResults = 100000;
            infoArr = mUserManagementService.UserManagementPartyGetList(info);
            count = mUserManagementService.UserManagementPartyGetCount(info);
            OutputText.WriteLine("*** Retrieved {0} of {1} parties.", infoArr.Length, count);
            OutputText.WriteLine(XmlUtils.SerializeToXmlString(infoArr));

        }


        /// <summary>
        /// Only prints how many attributes U1 has. The test fails only if a lookup or call throws.
        /// </summary>
        [Test]
        public void UserAttributesReadTest()
        {
            // Create new user
            CreateUserTest();

            UserManagementPartyInfo user = mUserManagementService.UserManagementPartyGetInfoByName("U1");
            UserManagementUserAttributeValueInfo[] userAttributes = mUserManagementService.UserManagementUserGetUserAttributes(user.Id);
            OutputText.WriteLine("Found {0} attributes.", userAttributes.Length);
        }


        /// <summary>
        /// Reads U1's attributes and assigns three of them in place in the returned array. It
        /// writes the whole array back, then checks two of the values through the cached user info.
        /// </summary>
        [Test]
        public void UserAttributesUpdateTest()
        {
            // Create new user
            CreateUserTest();

            // Get attributes
            UserManagementPartyInfo user = mUserManagementService.UserManagementPartyGetInfoByName("U1");
            UserManagementUserAttributeValueInfo[] userAttributes = mUserManagementService.UserManagementUserGetUserAttributes(user.Id);
            OutputText.WriteLine("Found {0} attributes.", userAttributes.Length);

            // Update attributes
            UserManagementUserAttributeValueInfo attributeValue = userAttributes.First(x => x.Subject == "Test" && x.Name == "Nickname");
            // Each changed entry gets IsValueAssigned = true along with its value.
            attributeValue.IsValueAssigned = true;
            attributeValue.StringValue = "Gummiadler";
            UserManagementUserAttributeValueInfo attributeValue2 = userAttributes.First(x => x.Subject == "Test" && x.Name == "Weight");
            attributeValue2.IsValueAssigned = true;
            attributeValue2.RealValue = 12.5;
            UserManagementUserAttributeValueInfo attributeValue3 = userAttributes.First(x => x.Subject == "Toast" && x.Name == "ToastBurnGrade");
            attributeValue3.IsValueAssigned = true;
            attributeValue3.StringValue = "Burned5";
            // The full array is sent back, including the entries left unchanged.
            mUserManagementService.UserManagementUserSetUserAttributes(user.Id, userAttributes);
            OutputText.WriteLine("Found {0} updated attributes.", userAttributes.Length);

            // Verify update
            UserManagementUserCachedInfo info = mUserManagementService.UserManagementUserGetInfoCached("U1");
            // The cached info keys attributes by Subject and Name joined with a dot, as in
            // Test.Nickname. The Weight value is set but not asserted here.
            Assert.AreEqual("Gummiadler", info.UserAttributes["Test.Nickname"].Value);
            Assert.AreEqual("Burned5", info.UserAttributes["Toast.ToastBurnGrade"].Value);
        }


        /// <summary>
        /// Performs the same update as UserAttributesUpdateTest without going through the service.
        /// It uses AdditionalRelAttributes on the UserAttributes relation of U1's business object,
        /// where every value is handled as text. It then checks the stored values, the template
        /// defaults and the declared value types.
        /// </summary>
        [Test]
        public void UserAttributesUpdateTest2()
        {
            // Use additional attributes annotation class - needed if business database connection used
            // (e.g. if user tracing is active)

            
            CreateUserTest();

            RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.IUser userObject;
            // userObject receives U1's business object. Its ObjType picks the relation whose
            // attributes are read and written below.
            UserManagementUtils.TryGetUserObject(Repository, Repository.GetUserByName("U1"), out userObject);
            // Get attributes...
            RaltaDor.IceNet.Sdk.Utils.AdditionalRelAttributes additionalAttr = new RaltaDor.IceNet.Sdk.Utils.AdditionalRelAttributes(userObject.ObjType, "UserAttributes");
            // Attribute entries are read from the business object itself. Each entry carries
            // Subject, Name, Value and IsValueAssigned.
            RaltaDor.IceNet.Sdk.Utils.AdditionalRelAttributes.AdditionalAttributeValueInfo[] attributes =
                    additionalAttr.GetAttributes(userObject);

            OutputText.WriteLine("Found {0} attributes.", attributes.Length);

            // Update attributes...
            RaltaDor.IceNet.Sdk.Utils.AdditionalRelAttributes.AdditionalAttributeValueInfo attributeValue
                = attributes.First(x => x.Subject == "Test" && x.Name == "Nickname");
            // Changes are made in place on the entries returned by GetAttributes, then sent back
            // as a whole array.
            attributeValue.IsValueAssigned = true;
            attributeValue.Value = "Gummiadler";
            RaltaDor.IceNet.Sdk.Utils.AdditionalRelAttributes.AdditionalAttributeValueInfo attributeValue2
                = attributes.First(x => x.Subject == "Test" && x.Name == "Weight");
            attributeValue2.IsValueAssigned = true;
            // Weight is declared Real, as asserted further down, yet its value is set as the
            // string 12.5 because Value holds text in this API.
            attributeValue2.Value = "12.5";
            RaltaDor.IceNet.Sdk.Utils.AdditionalRelAttributes.AdditionalAttributeValueInfo attributeValue3
                = attributes.First(x => x.Subject == "Toast" && x.Name == "ToastBurnGrade");
            attributeValue3.IsValueAssigned = true;
            attributeValue3.Value = "Burned5";

            // SetAttributes runs inside ExecuteTransaction, unlike the service-based update in
            // UserAttributesUpdateTest.
            Repository.ExecuteTransaction(new Transactional(delegate
            {
                additionalAttr.SetAttributes(userObject, attributes);
            }));

            // Verify update...
            attributes = additionalAttr.GetAttributes(userObject);
            OutputText.WriteLine("Found {0} updated attributes.", attributes.Length);
            // Values come back as strings, so Weight is compared with the text 12.5.
            Assert.AreEqual("Gummiadler", attributes.First(x => x.Subject == "Test" && x.Name == "Nickname").Value);
            Assert.AreEqual("12.5", attributes.First(x => x.Subject == "Test" && x.Name == "Weight").Value);
            Assert.AreEqual("Burned5", attributes.First(x => x.Subject == "Toast" && x.Name == "ToastBurnGrade").Value);

            // Get attribute template and check attribute values
            RaltaDor.IceNet.Sdk.Utils.AdditionalRelAttributes.AdditionalAttributeValueInfo[] attributeTemplate =
                additionalAttr.GetAttributesTemplate();
            // Template values for unset attributes are empty strings for the string entries.
            // Weight's template text is converted with XmlAttrValueConvert.ToModelAttrValue as
            // Real and must equal 0.
            Assert.AreEqual("", attributeTemplate.First(x => x.Subject == "Test" && x.Name == "Nickname").Value);
            Assert.AreEqual(0d, XmlAttrValueConvert.ToModelAttrValue(AttrValueType.Real, attributeTemplate.First(x => x.Subject == "Test" && x.Name == "Weight").Value));
            Assert.AreEqual("", attributeTemplate.First(x => x.Subject == "Toast" && x.Name == "ToastBurnGrade").Value);

            // Get attribute definitions and check attribute types
            RaltaDor.IceNet.Sdk.Utils.AdditionalRelAttributes.AdditionalAttributeDefinitionInfo[] attributeDefinitions = 
                additionalAttr.GetAttributeDefinitions();
            // The definitions report each attribute's model value type independently of the values
            // stored for this user.
            Assert.AreEqual(AttrValueType.String, attributeDefinitions.First(x => x.Subject == "Test" && x.Name == "Nickname").ValueType);
            Assert.AreEqual(AttrValueType.Real, attributeDefinitions.First(x => x.Subject == "Test" && x.Name == "Weight").ValueType);
            Assert.AreEqual(AttrValueType.Integer, attributeDefinitions.First(x => x.Subject == "Toast" && x.Name == "ToastBurnGrade").ValueType);
        }


        /// <summary>
        /// Only prints how many settings U1 has. The test fails only if a lookup or call throws.
        /// </summary>
        [Test]
        public void UserSettingsReadTest()
        {
            // Create new user
            CreateUserTest();

            UserManagementPartyInfo user = mUserManagementService.UserManagementPartyGetInfoByName("U1");
            UserManagementUserAttributeValueInfo[] userSettings = mUserManagementService.UserManagementUserGetUserSettings(user.Id);
            OutputText.WriteLine("Found {0} settings.", userSettings.Length);
        }


        /// <summary>
        /// Follows the same pattern as UserAttributesUpdateTest but for settings, using
        /// AnotherNickname and MaxWeight. Before verifying, it removes U1 from the memory cache.
        /// </summary>
        [Test]
        public void UserSettingsUpdateTest()
        {
            // Create new user
            CreateUserTest();

            // Get settings
            UserManagementPartyInfo user = mUserManagementService.UserManagementPartyGetInfoByName("U1");
            UserManagementUserAttributeValueInfo[] userSettings = mUserManagementService.UserManagementUserGetUserSettings(user.Id);
            OutputText.WriteLine("Found {0} settings.", userSettings.Length);

            // Update settings
            UserManagementUserAttributeValueInfo attributeValue = userSettings.First(x => x.Subject == "Test" && x.Name == "AnotherNickname");
            attributeValue.IsValueAssigned = true;
            attributeValue.StringValue = "Gummiadler";
            UserManagementUserAttributeValueInfo attributeValue2 = userSettings.First(x => x.Subject == "Test" && x.Name == "MaxWeight");
            attributeValue2.IsValueAssigned = true;
            attributeValue2.RealValue = 12.5;
            mUserManagementService.UserManagementUserSetUserSettings(user.Id, userSettings);
            OutputText.WriteLine("Found {0} updated settings.", userSettings.Length);

            // Verify update
            UserManagementUserCachedInfo info = mUserManagementService.UserManagementUserGetInfoCached("U1");
            // The first cached read is discarded and U1's memory cache entry is removed. The next
            // call therefore cannot return the entry built by the previous call.
            UserDataCache.DiscardMemoryCache(Repository, "U1");
            info = mUserManagementService.UserManagementUserGetInfoCached("U1");
            Assert.AreEqual("Gummiadler", info.UserSettings["Test.AnotherNickname"].Value);
            // MaxWeight was set through RealValue as 12.5, and the cache returns it as the string
            // 12.5.
            Assert.AreEqual("12.5", info.UserSettings["Test.MaxWeight"].Value);
        }


        /// <summary>
        /// Takes the first attribute table and reads its columns and rows for U1. It writes two new
        /// rows, then reads the table again. Only counts are printed.
        /// </summary>
        [Test]
        public void UserAttributesTableUpdateTest()
        {
            // Create new user
            CreateUserTest();

            // Get attribute tables
            UserManagementPartyInfo user = mUserManagementService.UserManagementPartyGetInfoByName("U1");
            UserManagementUserAttributeTableInfo[] tableInfos = mUserManagementService.UserManagementGetUserAttributesTables();
            OutputText.WriteLine("Found {0} tables.", tableInfos.Length);
            // Indexing [0] throws when no attribute table is defined, so the imported models must
            // define at least one.
            string subject = tableInfos[0].Subject;
            OutputText.WriteLine("Table [{0}]...", subject);

            // Get attribute table
            UserManagementUserAttributeTableColumnInfo[] tableColumns;
            UserManagementUserAttributeTableRowInfo[] tableRows;
            // Columns and rows arrive through out parameters. The second read below overwrites
            // both.
            mUserManagementService.UserManagementUserGetUserAttributesTable(user.Id, subject, out tableColumns, out tableRows);
            OutputText.WriteLine("Found {0} columns.", tableColumns.Length);
            OutputText.WriteLine("Found {0} rows.", tableRows.Length);

            // Add rows
            UserManagementUserAttributeTableRowInfo[] tableRowsNew = new[]
            {
                new UserManagementUserAttributeTableRowInfo()
                {
                    // Each row holds four values, two real and then two string. No column is named
                    // on a value, so only its position in the array ties it to a table column.
                    Values = new[]
                    {
                        new UserManagementUserAttributeTableValueInfo()
                        {
                            IsValueAssigned = true,
                            RealValue = 12.5,
                        },
                        new UserManagementUserAttributeTableValueInfo()
                        {
                            IsValueAssigned = true,
                            RealValue = 92.5,
                        },
                        new UserManagementUserAttributeTableValueInfo()
                        {
                            IsValueAssigned = true,
                            StringValue = "Burned4",
                        },
                        new UserManagementUserAttributeTableValueInfo()
                        {
                            IsValueAssigned = true,
                            StringValue = "Nick",
                        },
                    }
                },
                new UserManagementUserAttributeTableRowInfo()
                {
                    Values = new[]
                    {
                        new UserManagementUserAttributeTableValueInfo()
                        {
                            IsValueAssigned = true,
                            RealValue = 112.5,
                        },
                        new UserManagementUserAttributeTableValueInfo()
                        {
                            IsValueAssigned = true,
                            RealValue = 192.5,
                        },
                        new UserManagementUserAttributeTableValueInfo()
                        {
                            IsValueAssigned = true,
                            StringValue = "Burned5",
                        },
                        new UserManagementUserAttributeTableValueInfo()
                        {
                            IsValueAssigned = true,
                            StringValue = "Nick2",
                        },
                    }
                }
            };
            // The rows are written under the subject taken from the first table.
            mUserManagementService.UserManagementUserSetUserAttributesTable(user.Id, subject, tableRowsNew);
            OutputText.WriteLine("Table [{0}] updated...", subject);

            // Verify update
            mUserManagementService.UserManagementUserGetUserAttributesTable(user.Id, subject, out tableColumns, out tableRows);
            // Comparing these counts with the ones printed before the update shows its effect.
            // Nothing is asserted.
            OutputText.WriteLine("Found {0} columns.", tableColumns.Length);
            OutputText.WriteLine("Found {0} rows.", tableRows.Length);
        }


        /// <summary>
        /// Mirrors UserAttributesTableUpdateTest for settings tables. It uses the same four-value
        /// rows and the same read, write and reread order.
        /// </summary>
        [Test]
        public void UserSettingsTableUpdateTest()
        {
            // Create new user
            CreateUserTest();

            // Get setting tables
            UserManagementPartyInfo user = mUserManagementService.UserManagementPartyGetInfoByName("U1");
            UserManagementUserAttributeTableInfo[] tableInfos = mUserManagementService.UserManagementGetUserSettingsTables();
            OutputText.WriteLine("Found {0} tables.", tableInfos.Length);
            // Indexing [0] throws when no settings table is defined.
            string subject = tableInfos[0].Subject;
            OutputText.WriteLine("Table [{0}]...", subject);

            // Get settings table
            UserManagementUserAttributeTableColumnInfo[] tableColumns;
            UserManagementUserAttributeTableRowInfo[] tableRows;
            mUserManagementService.UserManagementUserGetUserSettingsTable(user.Id, subject, out tableColumns, out tableRows);
            OutputText.WriteLine("Found {0} columns.", tableColumns.Length);
            OutputText.WriteLine("Found {0} rows.", tableRows.Length);

            // Add rows
            UserManagementUserAttributeTableRowInfo[] tableRowsNew = new[]
            {
                new UserManagementUserAttributeTableRowInfo()
                {
                    // The values follow the same positional layout as in the attribute table test:
                    // two real values, then two string values.
                    Values = new[]
                    {
                        new UserManagementUserAttributeTableValueInfo()
                        {
                            IsValueAssigned = true,
                            RealValue = 12.5,
                        },
                        new UserManagementUserAttributeTableValueInfo()
                        {
                            IsValueAssigned = true,
                            RealValue = 92.5,
                        },
                        new UserManagementUserAttributeTableValueInfo()
                        {
                            IsValueAssigned = true,
                            StringValue = "Burned4",
                        },
                        new UserManagementUserAttributeTableValueInfo()
                        {
                            IsValueAssigned = true,
                            StringValue = "Nick",
                        },
                    }
                },
                new UserManagementUserAttributeTableRowInfo()
                {
                    Values = new[]
                    {
                        new UserManagementUserAttributeTableValueInfo()
                        {
                            IsValueAssigned = true,
                            RealValue = 112.5,
                        },
                        new UserManagementUserAttributeTableValueInfo()
                        {
                            IsValueAssigned = true,
                            RealValue = 192.5,
                        },
                        new UserManagementUserAttributeTableValueInfo()
                        {
                            IsValueAssigned = true,
                            StringValue = "Burned5",
                        },
                        new UserManagementUserAttributeTableValueInfo()
                        {
                            IsValueAssigned = true,
                            StringValue = "Nick2",
                        },
                    }
                }
            };
            // Writes both rows under the first settings table's subject for U1.
            mUserManagementService.UserManagementUserSetUserSettingsTable(user.Id, subject, tableRowsNew);
            OutputText.WriteLine("Table [{0}] updated...", subject);

            // Verify update
            mUserManagementService.UserManagementUserGetUserSettingsTable(user.Id, subject, out tableColumns, out tableRows);
            // Counts from the reread are only printed for comparison with the earlier ones.
            OutputText.WriteLine("Found {0} columns.", tableColumns.Length);
            OutputText.WriteLine("Found {0} rows.", tableRows.Length);
        }


        /// <summary>
        /// Reads U1 twice through the cached call and checks the first name both times. It also
        /// reads the Administrator party by name, which this fixture never creates.
        /// </summary>
        [Test]
        public void CacheTest()
        {
            // Create new user
            CreateUserTest();

            // Get user
            UserManagementUserCachedInfo info = mUserManagementService.UserManagementUserGetInfoCached("U1");
            Assert.AreEqual("Hugo", info.FirstName);

            // Get user from cache
            info = mUserManagementService.UserManagementUserGetInfoCached("U1");
            // This second identical call is the one the comments call "from cache". The test only
            // checks that it returns the same data.
            Assert.AreEqual("Hugo", info.FirstName);

            // Get user from cache
            UserManagementUserCachedInfo info2 = mUserManagementService.UserManagementUserGetInfoCached("Administrator");
            Assert.AreEqual("Administrator", info2.Name);
        }

        /// <summary>
        /// Creates 100 users and 100 groups, half of them inactive. It then runs the cached
        /// selection call with a series of filter changes on one reused filter object and prints
        /// each result. Nothing is asserted.
        /// </summary>
        [Test]
        public void CacheSelectionTest()
        {
            // Setup
            Repository.ExecuteTransaction(new Transactional(
                delegate
                {
                    // Indexes 0 to 99 give U0 to U99 and G0 to G99.
                    for (int i = 0; i < 100; ++i)
                    {
                        IUser user = CreateUser(i);
                        IGroup group = CreateGroup(i);
                        // Even indexes are marked inactive. For i = 4, 4 % 2 == 0, so U4 and G4
                        // are inactive. For i = 95 the remainder is 1, so U95 and G95 stay active.
                        // That gives 50 inactive and 50 active parties of each kind.
                        user.IsInactive = i % 2 == 0;
                        group.IsInactive = i % 2 == 0;
                    }
                }));

            // Get selection from database
            UserManagementPartySelectionFilterInfo info = new UserManagementPartySelectionFilterInfo() 
            { 
                QueryKind = UserManagementPartyQueryKind.Parties,
                FilterText = true, 
                Text = "icht1",
                Offset = 3,
                MaxResults = 0
            };
            // The text fragment ends in 1, and the last-name base in CreateUser ends with the
            // fragment's other letters. So only last names for indexes 1 and 10 to 19 contain it,
            // which is 11 of the 100 users. Offset is 3 and MaxResults is 0.
            OutputText.WriteLine("*** Select...");
            UserManagementPartySelectionInfo[] selectionList = mUserManagementService.UserManagementPartyGetSelectionListCached(info);
            OutputText.WriteLine("*** Found {0} parties.", selectionList.Length);
            foreach (UserManagementPartySelectionInfo x in selectionList)
            {
                OutputText.WriteLine("    " + x.DisplayText);
            }

            // default(UserManagementPartyQueryKind) is the enum's zero value. It replaces Parties
            // for this call, and all other settings stay.
            info.QueryKind = default(UserManagementPartyQueryKind);
            selectionList = mUserManagementService.UserManagementPartyGetSelectionListCached(info);
            OutputText.WriteLine("*** Found {0} parties.", selectionList.Length);
            foreach (UserManagementPartySelectionInfo x in selectionList)
            {
                OutputText.WriteLine("    " + x.DisplayText);
            }

            // Adds a descending sort on DisplayText. The sort stays on info for every remaining
            // call.
            info.Sorting = new[] { new UserManagementPartySelectionSortInfo() 
                { 
                    FieldType = UserManagementPartySelectionFieldType.DisplayText, 
                    Order = SortOrder.Descending
                }
            };
            selectionList = mUserManagementService.UserManagementPartyGetSelectionListCached(info);
            OutputText.WriteLine("*** Found {0} parties.", selectionList.Length);
            foreach (UserManagementPartySelectionInfo x in selectionList)
            {
                OutputText.WriteLine("    " + x.DisplayText);
            }

            // Get selection from cache
            info.Offset = 0; // Disable offset - only one cached result
            // The text filter is switched off and FilterActive on. This is where the inactive
            // flags set during setup affect the selection.
            info.FilterActive = true;
            info.FilterText = false;
            selectionList = mUserManagementService.UserManagementPartyGetSelectionListCached(info);
            OutputText.WriteLine("*** Found {0} parties.", selectionList.Length);
            foreach (UserManagementPartySelectionInfo x in selectionList)
            {
                OutputText.WriteLine("    " + x.DisplayText);
            }

            // Both excluded names have index 95, which is odd, so neither party was marked
            // inactive during setup.
            info.ExcludeNames = new[] { "U95", "G95" };
            selectionList = mUserManagementService.UserManagementPartyGetSelectionListCached(info);
            OutputText.WriteLine("*** Found {0} parties.", selectionList.Length);
            foreach (UserManagementPartySelectionInfo x in selectionList)
            {
                OutputText.WriteLine("    " + x.DisplayText);
            }
            
            // ExcludeNames is cleared before IncludeNames is set, so this call applies inclusion
            // alone.
            info.ExcludeNames = null;
            info.IncludeNames = new[] { "U95", "G95" };
            selectionList = mUserManagementService.UserManagementPartyGetSelectionListCached(info);
            OutputText.WriteLine("*** Found {0} parties.", selectionList.Length);
            foreach (UserManagementPartySelectionInfo x in selectionList)
            {
                OutputText.WriteLine("    " + x.DisplayText);
            }
        }

        /// <summary>
        /// Reads the configuration, changes the default language and timezone and both display text
        /// formats, and writes it back. It prints the configuration before and after the update.
        /// Nothing is asserted.
        /// </summary>
        [Test]
        public void ConfigUpdateTest()
        {
            // Get config
            UserManagementConfigInfo configInfo = mUserManagementService.UserManagementConfigGetInfo();
            OutputText.WriteLine("*** Before update: {0}", XmlUtils.SerializeToXmlString(configInfo));

            // Update config
            configInfo.DefaultLanguage = "de";
            // Takes the first entry of the timezone list, which throws if the list is empty.
            configInfo.DefaultTimezone = mUserManagementService.UserManagementTimezoneGetList()[0].Id;
            // Party field names go inside braces, such as {Name}, {FirstName}, {LastName} and
            // {Description}. The user format and the team format are set separately.
            configInfo.UserDisplayTextFormat = "{Name} ({FirstName} {LastName}), {Description} USER";
            configInfo.TeamDisplayTextFormat = "{Name}, {Description} TEAM";
            mUserManagementService.UserManagementConfigUpdate(configInfo);

            // Verify config
            configInfo = mUserManagementService.UserManagementConfigGetInfo();
            OutputText.WriteLine("*** After update: {0}", XmlUtils.SerializeToXmlString(configInfo));
        }
    }
}
