/*
 * Exercises the notification service against a real database: dispatching messages to parties,
 * listing them with paging, marking them as read, deleting them, attaching files, building
 * download URLs, maintaining system messages and reading the status. SetUp runs before each test
 * and, in one transaction, builds the base platform, imports the user management and notification
 * models, and creates the user party U1. Tests dispatch as the fixture's current user, then switch
 * to U1 through ExecuteInUserContext to read what arrived. Each context switch is followed by
 * DiscardCurrentRepository so that later service calls use a connection for the new user.
 */
using System;
using System.Linq;
using System.Text;

using NUnit.Framework;

using NLog;

using RaltaDor.IceNet.Test.Base.Database;
using RaltaDor.IceNet.Sdk.Test;

using DatabaseTestBase = RaltaDor.IceNet.Test.Base.Database.DatabaseTestBase;

using RaltaDor.IceNet.Sdk.Utils;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;


using RaltaDor.IceNet.Domain.Notification.Service;
using RaltaDor.IceNet.Domain.Notification.BusinessObjects;

namespace RaltaDor.IceNet.Test.Domain.Notification
{
    /// <summary>
    /// Database-backed fixture; the Category attribute lets runs include or exclude these tests as
    /// a group.
    /// </summary>
    [TestFixture]
    [Category("Database")]
    public class NotificationServiceTest : DatabaseTestBase
    {
        /// <summary>
        /// Created fresh in every SetUp, so no service state carries over between tests.
        /// </summary>
        private NotificationService _service;
        
        public NotificationServiceTest()
        {
            // Added in the constructor, so the base class has this assembly name in
            // BOAssemblyNames before any SetUp or test runs.
            BOAssemblyNames.Add("RaltaDor.IceNet.Domain");            
        }
        
        [SetUp]
        protected void SetUp()
        {
            // TestServiceAdapter binds the service to this fixture, so its calls go through this
            // fixture's repository and current user name.
            _service = TestServiceAdapter<NotificationService>.Instance(this);

            // ------

            Repository.ExecuteTransaction(() => {
                // We need to have some basic setup of domain objects available, right?
                new RaltaDor.IceNet.Domain.Platform.Setup.PlatformSetup(Repository, new StringBuilder())
                {
                    // Domain setups are skipped here; the two models the tests need are imported
                    // explicitly below.
                    SkipDomainSetups = true,
                }.Setup();

                // Both model resources are read from the assembly that defines ITraceable; the
                // user management model is imported before the notification model, matching the
                // order parties and then messages are used.
                ImportModel(typeof(RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects.ITraceable).Assembly, "RaltaDor.IceNet.Domain.UserManagement.ModelXml.IceNet.UserManagement.icemodel");
                ImportModel(typeof(RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects.ITraceable).Assembly, "RaltaDor.IceNet.Domain.Notification.ModelXml.IceNet.Notification.icemodel");

                // A second service, used only to create the party that the tests address by name.
                var userManagementService = TestServiceAdapter<RaltaDor.IceNet.Domain.UserManagement.Service.UserManagementService>.Instance(this);
                // Empty description and external id, and a Reset password type, so no password
                // value has to be supplied for the test user.
                var partyCreateInfo = new RaltaDor.IceNet.Domain.UserManagement.Service.UserManagementPartyCreateInfo
                {
                    PartyType = RaltaDor.IceNet.Domain.UserManagement.Service.UserManagementPartyType.User,
                    Name = "U1",
                    Description = "",
                    ExternalId = "",
                    PasswordInfo = new RaltaDor.IceNet.Domain.UserManagement.Service.UserManagementPasswordUpdateInfo
                    {
                        PasswordType = RaltaDor.IceNet.Domain.UserManagement.Service.UserManagementPasswordUpdateType.Reset,
                    },
                    UserData = new RaltaDor.IceNet.Domain.UserManagement.Service.UserManagementUserDataInfo
                    {
                        FirstName = "Hugo",
                        LastName = "Habicht",
                        Timezone = TimeZoneInfo.Local.Id,
                        Language = "de",
                    },
                };

                // Runs inside the same transaction as the platform setup and model imports, so U1
                // exists before any test method starts.
                userManagementService.UserManagementPartyCreate(partyCreateInfo);
            });
        }

        /// <summary/>
        [Test]
        public void MessageTest()
        {
            // Reused unchanged for the single dispatch and for the 50 dispatches below.
            var dispatchInfo = new NotificationMessageCreateInfo()
                {
                    ContextName = "Bla",
                    ContextDisplayName = "Bla Context Display",
                    
                    Title = "Bla Message",
                    Text = "This is some text for the bla message.",
                };
            // Addressed to both "Everyone" and "U1"; the test then expects exactly one message for
            // U1, not one per recipient name.
            _service.NotificationMessageDispatch(new[] { "Everyone", "U1" }, dispatchInfo);
            
            // Message should be available for U1, but not for U2 ...
            ExecuteInUserContext("U1", () => {
                // Must be re-connected after the context switch
                DiscardCurrentRepository();
                
                // MaxResults of 1000 is far above the 50 messages created here, so it never
                // truncates a result in this test.
                var messageFilterInfo = new NotificationMessageFilterInfo()
                {
                    MaxResults = 1000,
                };
                var messageInfos = _service.NotificationMessageGetList(messageFilterInfo);
                Assert.AreEqual(1, messageInfos.Length);
                // A newly dispatched message starts unread.
                Assert.IsFalse(messageInfos[0].IsRead);
                
                // One real id plus an id that matches no message; the mark and delete calls are
                // expected to succeed and act on the real one only.
                var updateFilterInfo = new NotificationMessageUpdateFilterInfo()
                {
                    FilterMessageIds = new [] { messageInfos[0].Id, "fantasy-id" },
                };
                _service.NotificationMessageMarkAsRead(updateFilterInfo);
                
                messageInfos = _service.NotificationMessageGetList(messageFilterInfo);
                Assert.AreEqual(1, messageInfos.Length);
                // Same query as before; only the read flag of the one message has changed.
                Assert.IsTrue(messageInfos[0].IsRead);
                
                // Reuses the same filter, so the unknown id is passed to delete as well.
                _service.NotificationMessageDelete(updateFilterInfo);
                messageInfos = _service.NotificationMessageGetList(messageFilterInfo);
                Assert.AreEqual(0, messageInfos.Length);
                
                // Dispatch 50 messages to the U1 party ...
                for (var i = 0; i < 50; i++)
                {
                    // Each call adds a separate message, giving 50 for U1 from an empty list.
                    _service.NotificationMessageDispatch(new[] { "U1" }, dispatchInfo);
                }
                
                messageInfos = _service.NotificationMessageGetList(messageFilterInfo);
                Assert.AreEqual(50, messageInfos.Length);
                
                // Test skipping ...
                messageFilterInfo.Offset = 20;
                // Offset skips the first 20 of the 50 messages, leaving 50 − 20 = 30.
                var messageInfos2 = _service.NotificationMessageGetList(messageFilterInfo);
                Assert.AreEqual(30, messageInfos2.Length);

                // Lets delete the 50 messages again ...
                updateFilterInfo = new NotificationMessageUpdateFilterInfo()
                {
                    FilterMessageIds = messageInfos.Select(messageInfo => messageInfo.Id).ToArray(),
                };
                // The ids come from the unpaged list read before Offset was set, so all 50
                // messages are deleted, not just the 30 skipped ones.
                _service.NotificationMessageDelete(updateFilterInfo);
                
                messageInfos = _service.NotificationMessageGetList(messageFilterInfo);
                // The filter still has Offset 20; with nothing left, the result is empty either
                // way.
                Assert.AreEqual(0, messageInfos.Length);
            });
        }
        
        /// <summary/>
        [Test]
        public void MessageAttachmentTest()
        {
            // Same message as in MessageTest, plus one attachment whose ContentUuid is a fresh
            // random GUID.
            var dispatchInfo = new NotificationMessageCreateInfo()
                {
                    ContextName = "Bla",
                    ContextDisplayName = "Bla Context Display",
                    
                    Title = "Bla Message",
                    Text = "This is some text for the bla message.",
                    
                    Attachments = new [] {
                        new NotificationMessageAttachmentInfo
                        {
                            VaultName = "DummyVaultName",
                            FileName = "dummy.txt",
                            
                            ContentUuid = Guid.NewGuid().ToString(),
                        }
                    }
                };
            // The message is stored with the attachment's metadata only, since no content exists
            // under that uuid.
            _service.NotificationMessageDispatch(new[] { "Everyone", "U1" }, dispatchInfo);
            
            //
            // As Uuid is meaningless, there's no need to store the file content ...
            //
                                    
            // Message should be available for U1, but not for U2 ...
            ExecuteInUserContext("U1", () => {
                // Must be re-connected after the context switch
                DiscardCurrentRepository();
                
                var messageFilterInfo = new NotificationMessageFilterInfo()
                {
                    MaxResults = 1000,
                };
                var messageInfos = _service.NotificationMessageGetList(messageFilterInfo);
                
                Assert.AreEqual(1, messageInfos.Length);
                // The attachment's file name survives dispatch and is returned with the message in
                // U1's list.
                Assert.AreEqual("dummy.txt", messageInfos[0].Attachments[0].FileName);
            });
        }
        
        /// <summary/>
        [Test]
        public void MessageAttachmentDownloadUrlTest()
        {
            var dispatchInfo = new NotificationMessageCreateInfo()
                {
                    ContextName = "Bla",
                    ContextDisplayName = "Bla Context Display",
                    
                    Title = "Bla Message",
                    Text = "This is some text for the bla message.",
                };
            
            // Stores 1000 bytes in the "System.Database" vault before the dispatch and returns the
            // uuid used to reference them below.
            var uuid = DatabaseUtils.CreateFileContentBeforeConnectTransaction(
                Repository,
                "System.Database",
                new byte[1000]);

            dispatchInfo.Attachments = new [] {
                new NotificationMessageAttachmentInfo
                    {
                        // Must be the same vault name the content was stored under above, so the
                        // uuid resolves to the stored bytes.
                        VaultName = "System.Database",
                        FileName = "dummy.txt",
                
                        // IMPORTANT: The reference to the file content from DB.
                        ContentUuid = uuid,
                    }
                };
            // Dispatched as the fixture's current user; U1 reads the message afterwards.
            _service.NotificationMessageDispatch(new[] { "Everyone", "U1" }, dispatchInfo);
            
                                    
            // Message should be available for U1, but not for U2 ...
            ExecuteInUserContext("U1", () => {
                // Must be re-connected after the context switch
                DiscardCurrentRepository();
                
                var messageFilterInfo = new NotificationMessageFilterInfo()
                {
                    MaxResults = 1000,
                };
                var messageInfos = _service.NotificationMessageGetList(messageFilterInfo);
                Assert.AreEqual(1, messageInfos.Length);
                Assert.AreEqual("dummy.txt", messageInfos[0].Attachments[0].FileName);
                
                // Passes the message id, the stored content uuid, an empty string and a base URL;
                // the result is only written to the output, not asserted.
                var url = _service.NotificationMessageGetDownloadUrl(
                    messageInfos[0].Id,
                    messageInfos[0].Attachments[0].ContentUuid,
                    "",
                    "https://test/appsvault");
                OutputText.WriteLine("URL: [{0}]", url);
            });
        }

        /// <summary>
        /// Sets the base class's UserName for the duration of the action; the finally block
        /// restores the previous name even when an assertion inside the action throws.
        /// </summary>
        protected void ExecuteInUserContext(string userName, Action dAction)
        {
            var previousUserName = UserName;
            try
            {
                UserName = userName;
                dAction();
            }
            finally
            {
                UserName = previousUserName;
            }
        }
        
        /// <summary/>
        [Test]
        public void SystemMessagesTest()
        {
            // No messages at start ...
            var systemMessageConfigInfos = _service.NotificationConfigSystemMessageGetList();
            // Logs the list as XML before each count check, so a failing run shows what was
            // actually stored.
            OutputText.WriteLine("0 Messages: {0}", XmlUtils.SerializeToXmlString(systemMessageConfigInfos));
            Assert.AreEqual(0, systemMessageConfigInfos.Length);
            
            // Just assert that 'empty list update' works ...
            _service.NotificationConfigSystemMessageUpdateAll(new NotificationSystemMessageConfigInfo[] { });
            systemMessageConfigInfos = _service.NotificationConfigSystemMessageGetList();
            OutputText.WriteLine("0 Messages: {0}", XmlUtils.SerializeToXmlString(systemMessageConfigInfos));
            Assert.AreEqual(0, systemMessageConfigInfos.Length);
            
            // Five configs with severities 1 to 5; EffectiveFrom and EffectiveTo span the full
            // DateTime range, so none depends on the current time.
            var messageInfos = new []
                {
                    new NotificationSystemMessageConfigInfo
                    {
                        SeverityLevel = 1,
                        
                        Text = "Bla",
                        
                        EffectiveFrom = DateTime.MinValue,
                        EffectiveTo = DateTime.MaxValue,
                    },
                    new NotificationSystemMessageConfigInfo
                    {
                        SeverityLevel = 2,
                        
                        Text = "Blubb",
                        
                        EffectiveFrom = DateTime.MinValue,
                        EffectiveTo = DateTime.MaxValue,
                    },
                    new NotificationSystemMessageConfigInfo
                    {
                        SeverityLevel = 3,
                        
                        Text = "Blabb",
                        
                        EffectiveFrom = DateTime.MinValue,
                        EffectiveTo = DateTime.MaxValue,
                    },
                    new NotificationSystemMessageConfigInfo
                    {
                        SeverityLevel = 4,
                        
                        Text = "Blibb",
                        
                        EffectiveFrom = DateTime.MinValue,
                        EffectiveTo = DateTime.MaxValue,
                    },
                    new NotificationSystemMessageConfigInfo
                    {
                        SeverityLevel = 5,
                        
                        Text = "Blobb",
                        
                        EffectiveFrom = DateTime.MinValue,
                        EffectiveTo = DateTime.MaxValue,
                    },
                };
            
            // UpdateAll replaces the whole set: after 3 comes 2 and then 4, and each time the
            // stored count equals the latest array length, so it both removes and adds entries.
            _service.NotificationConfigSystemMessageUpdateAll(messageInfos.Take(3).ToArray());
            systemMessageConfigInfos = _service.NotificationConfigSystemMessageGetList();
            OutputText.WriteLine("3 Messages: {0}", XmlUtils.SerializeToXmlString(systemMessageConfigInfos));
            Assert.AreEqual(3, systemMessageConfigInfos.Length);

            _service.NotificationConfigSystemMessageUpdateAll(messageInfos.Take(2).ToArray());
            systemMessageConfigInfos = _service.NotificationConfigSystemMessageGetList();
            OutputText.WriteLine("2 Messages: {0}", XmlUtils.SerializeToXmlString(systemMessageConfigInfos));
            Assert.AreEqual(2, systemMessageConfigInfos.Length);
            
            _service.NotificationConfigSystemMessageUpdateAll(messageInfos.Take(4).ToArray());
            systemMessageConfigInfos = _service.NotificationConfigSystemMessageGetList();
            OutputText.WriteLine("4 Messages: {0}", XmlUtils.SerializeToXmlString(systemMessageConfigInfos));
            Assert.AreEqual(4, systemMessageConfigInfos.Length);
            
            // Clears cached configuration so the status call below is built after the system
            // message updates; its result is only logged.
            ConfigUtils.DiscardConfigCache();
            
            var notificationUserStatusInfo = _service.NotificationStatusGet();
            OutputText.WriteLine("Status: {0}", XmlUtils.SerializeToXmlString(notificationUserStatusInfo));
        }
        
        /// <summary/>
        [Test]
        public void StatusTest()
        {
            // Cached and uncached status are both read and logged; the test asserts nothing about
            // their contents and only fails if a call throws.
            var notificationUserStatusInfo = _service.NotificationStatusGet();
            OutputText.WriteLine("Status: {0}", XmlUtils.SerializeToXmlString(notificationUserStatusInfo));

            var notificationUserStatusInfo2 = _service.NotificationStatusGetUncached();
            OutputText.WriteLine("Status 2: {0}", XmlUtils.SerializeToXmlString(notificationUserStatusInfo2));
        }
    }
}
