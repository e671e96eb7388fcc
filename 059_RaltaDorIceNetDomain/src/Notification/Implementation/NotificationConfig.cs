/*
 * Holds the notification configuration section: a landing page URL template and a list of system
 * messages, each valid for a time range. When the configuration is loaded from a database
 * repository, Load runs a system-message query and appends one SystemMessage per result row. Any
 * other repository type adds nothing to the list. Callers then ask GetEffectiveSystemMessages for
 * the messages whose time range contains a given instant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.Notification.BusinessObjects.Queries;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Domain.Notification.Implementation
{
    [ConfigComponent(Section = "notification", IsValidWithDefault = true)]
    public class NotificationConfig: RepositoryConfigBase<NotificationConfig>
    {
        /// <summary>
        /// Field initializer default. It holds a {0} composite-format placeholder.
        /// </summary>
        public string LandingPageUrlTemplate = "https://landing/{0}";

        public class SystemMessage
        {
            private int _ownSeverityLevel;
            private string _ownText;
            private DateTime _ownEffectiveFrom;
            private DateTime _ownEffectiveTo;

            public int SeverityLevel
            {
                get { return _ownSeverityLevel; }
                set { _ownSeverityLevel = value; }
            }

            public string Text
            {
                get { return _ownText; }
                set { _ownText = value; }
            }

            public DateTime EffectiveFrom
            {
                get { return _ownEffectiveFrom; }
                set { _ownEffectiveFrom = value; }
            }

            public DateTime EffectiveTo
            {
                get { return _ownEffectiveTo; }
                set { _ownEffectiveTo = value; }
            }
        }

        public List<SystemMessage> SystemMessages = new List<SystemMessage>();

        /// <summary>
        /// Both bounds are inclusive: a message running from 08:00 to 12:00 is returned for 08:00
        /// and for 12:00, but not for 12:01. The result is a deferred LINQ query, so it reflects
        /// the list as it is when enumerated.
        /// </summary>
        public IEnumerable<SystemMessage> GetEffectiveSystemMessages(DateTime timestamp)
        {
            return SystemMessages.Where(message => message.EffectiveFrom <= timestamp && timestamp <= message.EffectiveTo);
        }

        protected override void Load(IRepository pRepository)
        {
            // FindSystemMessagesQuery takes an IDatabaseRepository, so only that kind of
            // repository loads messages here.
            if (pRepository is IDatabaseRepository)
            {
                IObject impersonateTime;
                pRepository.TryGetByKey<IObject>("Config.IceNet.Notification", out impersonateTime);

                foreach (var queryResult in new FindSystemMessagesQuery((IDatabaseRepository)pRepository).Execute(0)) 
                {
                    // Copies each row into a new SystemMessage, casting the row's severity to int.
                    // Rows are appended to whatever the list already holds, not merged with it.
                    SystemMessages.Add(new SystemMessage { Text = queryResult.MessageText, SeverityLevel = (int)queryResult.SeverityLevel, EffectiveFrom = queryResult.EffectiveFrom, EffectiveTo = queryResult.EffectiveTo });
                }
            }
        }
    }
}
