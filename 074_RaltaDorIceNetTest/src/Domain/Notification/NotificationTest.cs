/*
 * Runs notification tests against a database through the shared database test base. SetUp runs one
 * transaction that imports the user-management and notification models, creates user U1 and sets
 * U1's notification email settings. The tests then create message containers, send localizable
 * messages to U1, delete messages in batches, query due mails and load the user status cache. They
 * rely on U1 and the models from SetUp. Only DeleteMessagesTest asserts anything; the other tests
 * print their results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects;
using RaltaDor.IceNet.Domain.Notification;
using RaltaDor.IceNet.Domain.Notification.BusinessObjects;
using RaltaDor.IceNet.Domain.Notification.CommonCache;
using RaltaDor.IceNet.Domain.UserManagement.Service;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.CommonCache;
using RaltaDor.IceNet.Sdk.Test;

namespace RaltaDor.IceNet.Test.Domain.Notification
{
  // Inside the namespace, so MemoryCacheUtils is the SDK's and not the core's global one.
  using RaltaDor.IceNet.Sdk.Utils;

  [TestFixture]
  [Category("Database")]
  public class NotificationTest : RaltaDor.IceNet.Test.Base.Database.DatabaseTestBase
  {
    public NotificationTest()
    {
      // The domain assembly is added in the constructor, which runs before any SetUp, so it is
      // already in the base class's list when the repository work below starts.
      BOAssemblyNames.Add("RaltaDor.IceNet.Domain");
    }

    [SetUp]
    protected void SetUp()
    {
      Repository.ExecuteTransaction(() =>
      {
        // Both models come from embedded resources in the assembly that defines ITraceable. The
        // Notification model is imported in the same transaction as the settings lookups below.
        ImportModel(typeof (ITraceable).Assembly, "RaltaDor.IceNet.Domain.UserManagement.ModelXml.IceNet.UserManagement.icemodel");
        ImportModel(typeof (ITraceable).Assembly, "RaltaDor.IceNet.Domain.Notification.ModelXml.IceNet.Notification.icemodel");
 
        UserManagementService userManagementService = TestServiceAdapter<UserManagementService>.Instance(this);
 
        UserManagementPartyCreateInfo userManagementPartyCreateInfo = new UserManagementPartyCreateInfo()
        {
          PartyType = UserManagementPartyType.User,
          Name = "U1",
          Description = "",
          ExternalId = "",
          PasswordInfo = new UserManagementPasswordUpdateInfo()
          {
            PasswordType = UserManagementPasswordUpdateType.NoChange
          },
          UserData = new UserManagementUserDataInfo()
          {
            FirstName = "Hugo",
            LastName = "Habicht",
            EmailAddress = "hugo@nospam.example",
            Timezone = TimeZoneInfo.Local.Id,
            Language = "de",
          }
        };
        userManagementService.UserManagementPartyCreate(userManagementPartyCreateInfo);

        // The user is fetched again by name because the create call's result is not used, and the
        // settings calls need U1's Id.
        UserManagementPartyInfo userManagementPartyInfo = userManagementService.UserManagementPartyGetInfoByName("U1");

        UserManagementUserAttributeValueInfo[] userManagementUserAttributeValueInfos = userManagementService.UserManagementUserGetUserSettings(userManagementPartyInfo.Id);
        // First throws if no Notification/EmailFrequency setting exists for the user, so SetUp
        // fails rather than running with defaults.
        UserManagementUserAttributeValueInfo xxx1 = userManagementUserAttributeValueInfos.First(info => info.Subject == "Notification" && info.Name == "EmailFrequency");
        xxx1.IsValueAssigned = true;
        xxx1.StringValue = "Immediately";
        UserManagementUserAttributeValueInfo xxx2 = userManagementUserAttributeValueInfos.First(info => info.Subject == "Notification" && info.Name == "CustomEmailFrequency");
        xxx2.IsValueAssigned = true;
        xxx2.IntegerValue = 60;
        userManagementService.UserManagementUserSetUserSettings(userManagementPartyInfo.Id, userManagementUserAttributeValueInfos);
      });
    }

    [Test]
    public void MessageTest()
    {
      // The variable is declared outside the lambda so the transaction can assign it and the
      // message read after the transaction can use it. The null start value satisfies definite
      // assignment for the captured variable.
      INotificationMessages notificationMessages = null;
      Repository.ExecuteTransaction(() =>
      {
        // Creates a NotificationMessages object named M1 under the root folder by looking up its
        // object type by name.
        notificationMessages = Repository.GetObjTypeByName("IceNet.Notification.NotificationMessages").Create<INotificationMessages>(Repository.RootFolder, "M1", "");

        Message message = new Message()
        {
          CreatedOn = DateTime.UtcNow,
          CreatedBy = "U1",
          ContextName = "General",
          ContextDisplayName = "General Messages",
          ReferenceItemType = ReferenceItemType.RepositoryObject,
          ReferenceItemId = Repository.RootFolder.Id,
          ReferenceText = "Root Folder",
          Title = "About the root folder",
          Text = "It's a folder like any other.",
        };

        // The same Message instance is added three times, so the printed list shows how repeated
        // adds of one object are stored.
        notificationMessages.AddMessage(message);
        notificationMessages.AddMessage(message);
        notificationMessages.AddMessage(message);
      });

      // Messages are read after ExecuteTransaction returns, outside the block that added them.
      foreach (Message message in notificationMessages.GetMessages())
      {
        OutputText.WriteLine(message.Title + " " + message.CreatedOn.ToString());
      }
    }

    [Test]
    public void LocalizableMessageTest()
    {
      Repository.ExecuteTransaction(() =>
      {
        // The boolean on each LocalizableText or LocalizableParameter separates a resource key
        // such as M_Msg_Title (true) from literal text (false). The message text mixes a literal
        // "123" with a keyed parameter.
        LocalizableMessage localizableMessage = new LocalizableMessage(
          "C99",
          new LocalizableText("Context 99", false),
          new LocalizableText("M_Msg_Title", true),
          new LocalizableText("M_MyMsg_2", new LocalizableParameter("123", false), new LocalizableParameter("M_Parameter", true)),
          "Administrator",
          DateTime.UtcNow,
          20,
          ReferenceItemType.RepositoryObject,
          "0",
          new LocalizableText(Repository.RootFolder.Name, false)
        );

        NotificationUtils.SendMessage(Repository, localizableMessage, "U1", false);
      });

      Repository.ExecuteTransaction(() =>
      {
        // Unlike the first message, this one leaves out the reference item type, id and text, so
        // U1 ends up with one message that has a reference and one that does not.
        LocalizableMessage localizableMessage = new LocalizableMessage(
          "C99",
          new LocalizableText("Context 99", false),
          new LocalizableText("M_Msg_Title", true),
          new LocalizableText("M_MyMsg_2", new LocalizableParameter("456", false), new LocalizableParameter("M_Parameter", true)),
          "Administrator",
          DateTime.UtcNow,
          20
        );

        NotificationUtils.SendMessage(Repository, localizableMessage, "U1", false);
      });

      INotifiableUser notifiableUser;
      // U1 exists from SetUp, so the lookup is expected to find it. The bool result is not read
      // before notifiableUser is used.
      NotificationUtils.TryGetNotifiableUser(Repository, "U1", out notifiableUser);

      foreach (Message message in notifiableUser.GetMessages())
      {
        OutputText.WriteLine(message.ContextName + "\n");
        OutputText.WriteLine(message.ContextDisplayName + "\n");
        OutputText.WriteLine(message.Title + "\n");
        OutputText.WriteLine(message.Text + "\n");
      }
    }

    [Test]
    public void DeleteMessagesTest()
    {
      INotificationMessages notificationMessages = null;
      Repository.ExecuteTransaction(() =>
      {
        notificationMessages = Repository.GetObjTypeByName("IceNet.Notification.NotificationMessages").Create<INotificationMessages>(Repository.RootFolder, "M1", "");

        // Titles carry the loop index so the 100 messages are distinct.
        for (int i = 0; i < 100; i++)
        {
          Message message = new Message()
          {
            CreatedOn = DateTime.UtcNow,
            CreatedBy = "U1",
            ContextName = "General",
            ContextDisplayName = "General Messages",
            ReferenceItemType = ReferenceItemType.RepositoryObject,
            ReferenceItemId = Repository.RootFolder.Id,
            ReferenceText = "Root Folder",
            Title = "About the root folder " + i.ToString(),
            Text = "It's a folder like any other.",
          };

          notificationMessages.AddMessage(message);
        }
      });

      List<Message> messages1 = notificationMessages.GetMessages();
      Assert.AreEqual(100, messages1.Count);

      Repository.ExecuteTransaction(() =>
      {
        // Ids are taken from the list fetched just before, so each id exists: Skip(5).Take(10)
        // removes indexes 5 to 14, leaving 100 - 10 = 90.
        notificationMessages.DeleteMessages(messages1.Skip(5).Take(10).Select(message => message.Id).ToList());
      });

      List<Message> messages2 = notificationMessages.GetMessages();
      Assert.AreEqual(90, messages2.Count);

      Repository.ExecuteTransaction(() =>
      {
        notificationMessages.DeleteMessages(messages2.Skip(25).Take(15).Select(message => message.Id).ToList());
      });

      List<Message> messages3 = notificationMessages.GetMessages();
      Assert.AreEqual(75, messages3.Count);

      Repository.ExecuteTransaction(() =>
      {
        notificationMessages.DeleteMessages(messages3.Skip(5).Take(50).Select(message => message.Id).ToList());
      });

      List<Message> messages4 = notificationMessages.GetMessages();
      Assert.AreEqual(25, messages4.Count);

      Repository.ExecuteTransaction(() =>
      {
        // DeleteAllMessages clears whatever is left without needing ids, so the count drops from
        // 25 to 0.
        notificationMessages.DeleteAllMessages();
      });

      List<Message> messages5 = notificationMessages.GetMessages();
      Assert.AreEqual(0, messages5.Count);
    }

    [Test]
    public void DueMailTest()
    {
      Thread.Sleep(TimeSpan.FromSeconds(1));

      Repository.ExecuteTransaction(() =>
      {
        LocalizableMessage localizableMessage = new LocalizableMessage(
          "C99",
          new LocalizableText("Context 99", false),
          new LocalizableText("M_Msg_Title", true),
          new LocalizableText("M_MyMsg_2", new LocalizableParameter("456", false), new LocalizableParameter("M_Parameter", true)),
          "Administrator",
          DateTime.UtcNow,
          20
        );

        NotificationUtils.SendMessage(Repository, localizableMessage, "U1", false);
      });

      // Due mails are read after the send transaction returns. The records are only serialized to
      // XML and printed, not checked.
      List<MailUtils.NotificationMailRecord> notificationMailRecords = MailUtils.GetDueMails(Repository);
      OutputText.WriteLine("*** Due mails: {0}", XmlUtils.SerializeToXmlString(notificationMailRecords));
    }

    [Test]
    public void UserStatusCacheTest()
    {
      NotificationUserStatusCache notificationUserStatusCache = CommonCacheBase<NotificationUserStatusCache>.Load(Repository, "Administrator");

      OutputText.WriteLine("First: {0}", TextUtils.SerializeToJsonString(notificationUserStatusCache));

      // Clearing the SDK memory cache between the two loads of the Administrator cache prints one
      // result from before the clear and one from after it.
      MemoryCacheUtils.Clear();

      notificationUserStatusCache = CommonCacheBase<NotificationUserStatusCache>.Load(Repository, "Administrator");

      OutputText.WriteLine("Second: {0}", TextUtils.SerializeToJsonString(notificationUserStatusCache));
    }
  }
}
