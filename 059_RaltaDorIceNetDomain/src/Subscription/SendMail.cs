using System;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.Subscription;
using RaltaDor.IceNet.Domain.Subscription.BusinessObjects;
using RaltaDor.IceNet.Domain.Subscription.BusinessObjects.Queries;
using RaltaDor.IceNet.Domain.UserManagement;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.Subscription
{
    public class EMail
    {
        public string To;
        public string From;
        public string Subject;
        public string Body;
    }

	/// <summary>
	/// Класс отвечает за отправку почты из системы по расписанию
	/// </summary>
    public class SendMail
    {
    	private IDatabaseRepository	m_pRepository;
        private EventLog m_pEventLog; 
        
		//Пользователь для которого необходимо отправить почтовое сообщение
        private ISubscriber m_pUserObject;
        //Почтовое сообщение, которое будет отправлено
        private IMessages m_pMessages;
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.sn.sm");

		public SendMail(IDatabaseRepository pRepository, EventLog pEventLog)
        {
        	m_pRepository = pRepository;
            m_pEventLog = pEventLog;
        }

		#region Mail
        /// <summary>
        /// Dates all due checks and send stamps with one UTC time taken before the loop, so every
        /// user in a run is measured against the same moment.
        /// </summary>
        public void SendMailForAllUsers()
        {
            s_pLog.Info("Sending mail for all users...");

            var q = new FindUsersQuery(m_pRepository);


            var userManagementFolder = UserManagementUtils.GetUserManagementFolder(m_pRepository);
            var users = q.Execute(userManagementFolder.Id, 0);

            var datetimenow = DateTime.UtcNow;

            foreach (var user in users)
			{
				s_pLog.DebugFormat("Checking due mail for user [Name={0}]...", user.Name);
                if (IsMailDueForUser(user, datetimenow))
				{
					s_pLog.DebugFormat("--> we have due mail for user [Name={0}].", user.Name);
					SendMailForUser(user, datetimenow);				
				}
			}
        }
        
        /// <summary>
        /// Удаляет из объекта ICMessages сообщения с датой локального содержимого более ранней чем lastSendDate, затем формирует строку для отправки на почту, по шаблону notify-changes.xsl
        /// Также возвращает количество сообщений в документе
        /// </summary>
        /// <param name="lastSendDate"> </param>
        /// <param name="messageCount">Выходной параметр - количество сообщений. Требуется для формирования темы письма</param>
        /// <returns>Строка, содержащая документ HTML для отправки по почте</returns>
        private string GetEmailBody(DateTime lastSendDate, out int messageCount)
        {
            XmlReader m_reader = m_pMessages.GetXmlReader();
            return GetEmailBody(m_reader, lastSendDate, out messageCount);
        }

        /// <summary>
        /// Messages dated before lastSendDate are dropped; a message with no "on" attribute counts
        /// as current and is kept.
        /// </summary>
        internal string GetEmailBody(XmlReader reader, DateTime lastSendDate, out int messageCount)
        {
            XmlDocument tempDoc = new XmlDocument();

            tempDoc.Load(reader);

            DateTime now = DateTime.UtcNow;
            
            foreach (XmlElement element in tempDoc.SelectNodes("messages/message").Cast<XmlElement>().ToList())
            {
                DateTime time = XmlUtils.GetOptionalAttribute(element, "on", s=>DateTimeUtils.ParseUtc(s), now);
                if (time < lastSendDate) element.ParentNode.RemoveChild(element);
            }

            messageCount = tempDoc.SelectNodes("messages/message").Count;
            // Null means there is nothing new to send, and SendMailForUser then skips the user.
            if (messageCount == 0) return null;

            XslCompiledTransform xslTransform = new XslCompiledTransform();
            // A configured stylesheet path takes precedence; otherwise the stylesheet embedded in
            // the assembly is used.
            if (!string.IsNullOrEmpty(RepositoryConfigBase<SubscriptionConfig>.Settings[m_pRepository].Mail.StyleXsl))
            {
                xslTransform.Load(RepositoryConfigBase<SubscriptionConfig>.Settings[m_pRepository].Mail.StyleXsl);
            }
            else
            {
                var assembly = GetType().Assembly;
                using (var stream = assembly.GetManifestResourceStream("RaltaDor.IceNet.Domain.Subscription.Data.notify-changes.xsl"))
                {
                    using (var xmlReader = XmlReader.Create(stream)) xslTransform.Load(xmlReader);
                }
            }

            string result;
            using (var rdr = new StringWriter())
            {
                // The redirect page is passed to the stylesheet only when configured; a null
                // argument list is passed otherwise.
                var param = 
                    (string.IsNullOrEmpty(RepositoryConfigBase<SubscriptionConfig>.Settings[m_pRepository].Mail.RedirectPage)) ? null 
                    : new XsltArgumentList(); //если настроена страница переадресации, то делаем параметр
                if (param != null)
                {
                    param.AddParam(
                        "v_redirect_page","",RepositoryConfigBase<SubscriptionConfig>.Settings[m_pRepository].Mail.RedirectPage); //добавляем параметр для xslt-шаблоны
                }
                xslTransform.Transform(tempDoc, param, rdr);
                result = rdr.ToString();
            }

            return result;
        }

		/// <summary>
		/// Marks the messages as sent up to the run's start time and clears the send-immediately
		/// flag, so the next run only picks up later content.
		/// </summary>
		private void ClearContent(DateTime sSendStartData)
		{
			m_pMessages.LastSendDate = sSendStartData;
			m_pMessages.SendImmediately = false;
        }
        
		/// <summary>
		/// An empty frequency means daily; an unknown name makes Enum.Parse throw.
		/// </summary>
		private static MailProfile GetMailProfile(string strEmailProfile)
        {
            //с настройками по умолчанию письмо будет отправляться раз в день, но только, если на него подписаны пользователи.
            
            MailProfile emailProfile = MailProfile.Day;
            if (!string.IsNullOrEmpty(strEmailProfile))
            {
                emailProfile = (MailProfile) Enum.Parse(typeof (MailProfile), strEmailProfile);
            }

            return emailProfile;
        }

        /// <summary>
        /// Mail is due only when content changed after the last send; dates left at MinValueUtc
        /// fall back to the creation date.
        /// </summary>
        public static bool IsMailDueForUser(FindUsersQueryResult res, DateTime dtNow)
        {
            bool bNeedSend = false;

            var emailProfile = GetMailProfile(res.SendEmailFrequency);
            DateTime dtLastSend = (res.LastSendDate != DateTimeUtils.MinValueUtc) ? res.LastSendDate : res.CreatedOn;
            DateTime dtContentLastWrite = (res.LastWriteDate != DateTimeUtils.MinValueUtc) ? res.LastWriteDate : res.CreatedOn;
            if (dtContentLastWrite > dtLastSend)
            {
                if (emailProfile==MailProfile.Immediately || res.SendImmediately)
                    bNeedSend = true;
                else if (emailProfile != MailProfile.Never)
                {
                    // Example: with TwiceDay and the last send 13 hours ago, 13 >= 12, so mail is
                    // due; 11 hours would not be.
                    TimeSpan tkDiff = dtNow.Subtract(dtLastSend);
                    double fTimeOffset = 0;
                    switch (emailProfile)
                    {
                        case MailProfile.Day:
                            fTimeOffset = 24;    // 24 hrs
                            break;
                        case MailProfile.TwiceDay:
                            fTimeOffset = 12;    // 24/2 hrs
                            break;
                        case MailProfile.ThreeDay:
                            fTimeOffset = 8;    // 24/3 hrs
                            break;
                        case MailProfile.Week:
                            fTimeOffset = 24 * 7;    // 24 hrs * 7 (Week)
                            break;
                    }
                    bNeedSend = (tkDiff.TotalHours >= fTimeOffset);
                }
            }

            return bNeedSend;
        }

        /// <summary>
        /// Loads the full subscriber only here, per user, after the light user list query; returns
        /// null and logs on failure.
        /// </summary>
        public EMail CreateEMail(FindUsersQueryResult user)
        {
            EMail eMail = new EMail();
            string userId = user.Id;

            try
            {
                //Поиск должен разбиваться на 2 шага: 1. поиск данных которые нужно вывести в почтовое сообщения, и 2. поиск полных данных (включая объекты) пользователя, для которого мы собираемся отправлять сообщения
                //На первом шаге осуществляется поиск всех пользователей (бывает до 100 тыс. пользователей), и в некоторых случаях объекты времени выполнения могут занимать до 60МБ
                m_pUserObject = m_pRepository.Get<ISubscriber>(userId);
                m_pMessages = m_pUserObject.AllMessages;

                
                int messageCount;
                eMail.Body = GetEmailBody(user.LastSendDate, out messageCount);

                // The subject uses the server's local date and the number of messages kept after
                // the date filter, e.g. "Title 01.02.2020 [3]".
                eMail.Subject = RepositoryConfigBase<SubscriptionConfig>.Settings[m_pRepository].Mail.EmailTitle
                                + " " + DateTime.Now.ToShortDateString()
                                + " [" + messageCount + "]";

                eMail.To = m_pUserObject.EmailAddress;

                return eMail;
            }
			catch (Exception e)
            {
                LogError("Cannot create mail for User " + userId, e);
            }
			return null;
        }

        public void ClearEMail(FindUsersQueryResult findUsersQueryResult, DateTime sSendStartDate )
        {
            string userId = findUsersQueryResult.Id;

            //Поиск должен разбиваться на 2 шага: 1. поиск данных которые нужно вывести в почтовое сообщения, и 2. поиск полных данных (включая объекты) пользователя, для которого мы собираемся отправлять сообщения
            //На первом шаге осуществляется поиск всех пользователей (бывает до 100 тыс. пользователей), и в некоторых случаях объекты времени выполнения могут занимать до 60МБ
            m_pUserObject = m_pRepository.Get<ISubscriber>(userId);
            m_pMessages = m_pUserObject.AllMessages;

            ClearContent(sSendStartDate);
        }

        /// <summary>
        /// Отправка почты пользователю
        /// </summary>
        /// <param name="user"> </param>
        /// <param name="sSendStartData"> </param>
        private void SendMailForUser(FindUsersQueryResult user, DateTime sSendStartData)
        {
            try
            {
                EMail eMail = CreateEMail(user);
                // A null body means no messages survived the date filter, so nothing is sent and
                // the sent mark is not advanced.
                if (eMail != null && !string.IsNullOrEmpty(eMail.Body))
                {
                    LogInfo("Send " + eMail.To);
                    // Messages are marked sent only after a successful send, so a failed delivery
                    // is retried on a later run.
                    if (MailUtils.Send(m_pRepository, eMail.To, null, eMail.Subject, eMail.Body))
                        m_pRepository.ExecuteTransaction(delegate
                                                             {
                                                                 ClearContent(sSendStartData);
                                                             });
                }
            }
            catch (Exception ex)
            {
                LogError("Send mail for User " + user.Id, ex);
            }
        }

		/// <summary>
		/// Функция обработки ошибок на сервере
		/// </summary>
		/// <param name="info">Имя функции где возникла ошибка</param>
		/// <param name="e">Ошибка</param>
		private void LogError(string info, Exception e)
		{
            s_pLog.Error(info, e);
		}
        
		/// <summary>
		/// Writes to the event log when one was given; otherwise to the class logger.
		/// </summary>
		private void LogInfo(string info)
		{
			if (m_pEventLog != null)
            {
                m_pEventLog.WriteEntry(info, EventLogEntryType.Information);
            }
            else
			{
			    s_pLog.Info(info);
			}
		}
        #endregion
    }

    public class ConfigMail
    {
        public string EmailTitle;
        public string ServerName;
        public int ServerPort;
        public string ServerUser;
        public string ServerPassword;
        public bool ServerEnableSSL;
        public bool SendMailAllowed = true;
        public int MailInterval = 30000;
        public string DefaultFrom;
        public bool OverwriteUserAddress;
        public string RedirectPage;
        public string StyleXsl;
    }

}
