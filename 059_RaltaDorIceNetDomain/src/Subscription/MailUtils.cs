/*
 * Sends plain or HTML mail over SMTP using the mail settings stored for a repository, and turns a
 * Notification into a mail body. The string-address Send builds MailAddress values and passes them
 * to a private single-recipient Send. The list-based overloads each fill in one default (plain
 * text, no reply-to, no attachments) and end in the overload with attachments. The two methods
 * that talk to SMTP read server, port, SSL and credential settings on every call, catch any
 * exception, log it and report success as a bool. Mail collects subscriber addresses, renders the
 * notification through ToEmailContent and SendMail, and sends only when the repository settings
 * allow mail.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Net;
using System.Net.Mail;

using System.Text;
using System.Xml;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.AuditTrail.Xml;
using RaltaDor.IceNet.Domain.Subscription.BusinessObjects;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Domain.AuditTrail.Xml;

namespace RaltaDor.IceNet.Domain.Subscription
{
    public class MailUtils
    {
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.sn.ml");

        /// <summary>
        /// Returns false without sending when to is null or empty. An unparsable to or from address
        /// throws from the MailAddress constructor before the private overload's try block, so that
        /// error reaches the caller instead of becoming false.
        /// </summary>
        public static bool Send(IRepository pRepository, string to, string from, string subject, string body)
        {
            bool bRes = false;
            if (!string.IsNullOrEmpty(to))
            {
                MailAddress m_address_to = new MailAddress(to);
                // Only a null from falls back to the repository's DefaultFrom; an empty but
                // non-null from is kept and makes the MailAddress constructor throw.
                string strFrom = from ?? RepositoryConfigBase<SubscriptionConfig>.Settings[pRepository].Mail.DefaultFrom;
                var m_address_from = new MailAddress(strFrom);
                bRes = Send(pRepository, m_address_to, m_address_from, subject, body);
            }
            return bRes;
        }

        /// <summary>
        /// Sends to exactly one recipient and returns true only when SmtpClient.Send completes
        /// without throwing. The settings lookup is inside the try, so a missing repository
        /// configuration is also logged and gives false.
        /// </summary>
        private static bool Send(IRepository pRepository, MailAddress to, MailAddress from, string subject,
                                           string body)
        {
            bool bRes = false;
            try
            {
                MailMessage m_msg = new MailMessage(from, to)
                                        {
                                            Subject = subject,
                                            Body = body,
                                            BodyEncoding = Encoding.Default
                                        };
                var mailSettings = RepositoryConfigBase<SubscriptionConfig>.Settings[pRepository].Mail;
                using (SmtpClient sc = new SmtpClient(mailSettings.ServerName, mailSettings.ServerPort))
                {
                    sc.EnableSsl = mailSettings.ServerEnableSSL;
                    sc.DeliveryMethod = SmtpDeliveryMethod.Network;
                    // Explicit credentials are used only when both user and password are
                    // non-empty; if either is empty the client uses the default credentials
                    // instead.
                    if (!string.IsNullOrEmpty(mailSettings.ServerUser) && !string.IsNullOrEmpty(mailSettings.ServerPassword))
                    {
                        sc.Credentials = new NetworkCredential(mailSettings.ServerUser, mailSettings.ServerPassword);
                    }
                    else
                    {
                        sc.UseDefaultCredentials = true;
                    }
                    sc.Send(m_msg);
                }
                bRes = true;
            }
            catch (Exception ex)
            {
                LogError(string.Format("Mail Send problem from {0} to {1}", from, to), ex);
            }
            return bRes;
        }

        /// <summary>
        /// Отправка e-mail
        /// </summary>
        /// <param name="pRepository"></param>
        /// <param name="arTo">Список адресов</param>
        /// <param name="from">Адрес отправителя</param>
        /// <param name="cc">Адрес для копии</param>
        /// <param name="subject">Заголовок</param>
        /// <param name="body">Сообщение</param>
        /// <returns></returns>
        public static bool Send(IRepository pRepository, List<MailAddress> arTo, MailAddress from,
                                           MailAddress cc, string subject, string body)

        {
            // Goes through the overload taking isBodyHtml, which adds a null reply-to and then
            // reaches the attachment overload, so this path always sends plain text.
            return Send(pRepository, arTo, from, cc, subject, body, false);
        }


        public static bool Send(IRepository pRepository, List<MailAddress> arTo, MailAddress from,
                                          MailAddress cc, MailAddress replyTo, string subject, string body, bool isBodyHtml)
        {
            return Send(pRepository, arTo, from, cc, replyTo, subject, body, isBodyHtml, null);
        }

        /// <summary>
        /// Every list-based overload ends here. cc, replyTo and ltAttachments may be null, and from
        /// falls back to DefaultFrom. arTo is enumerated inside the try, so a null list becomes a
        /// logged failure and a false result.
        /// </summary>
        public static bool Send(IRepository pRepository, List<MailAddress> arTo, MailAddress from,
                                           MailAddress cc, MailAddress replyTo, string subject, string body, bool isBodyHtml, List<Attachment> ltAttachments)
        {
            bool bRes = false;
            try
            {
                var settings = RepositoryConfigBase<SubscriptionConfig>.Settings[pRepository];

                MailMessage m_msg = new MailMessage();

                if (cc != null)
                {
                    m_msg.CC.Add(cc);
                }

                // The configured DefaultFrom is parsed only when from is null.
                m_msg.From = from ?? new MailAddress(settings.Mail.DefaultFrom);

                if (replyTo != null)
                {
                    m_msg.ReplyToList.Add(replyTo);
                }

                m_msg.Subject = subject;
                m_msg.Body = body;
                m_msg.BodyEncoding = Encoding.Default;
                m_msg.IsBodyHtml = isBodyHtml;
                foreach (var mailAddress in arTo)
                {
                    m_msg.To.Add(mailAddress);
                }

                if (ltAttachments != null)
                {
                    foreach (Attachment attachment in ltAttachments)
                    {
                        m_msg.Attachments.Add(attachment);
                    }
                }

                // Same credential rule as the single-recipient path: both user and password must
                // be set for them to be used.
                using (SmtpClient sc = new SmtpClient(settings.Mail.ServerName, settings.Mail.ServerPort))
                {
                    sc.EnableSsl = settings.Mail.ServerEnableSSL;
                    sc.DeliveryMethod = SmtpDeliveryMethod.Network;
                    if (!string.IsNullOrEmpty(settings.Mail.ServerUser) && !string.IsNullOrEmpty(settings.Mail.ServerPassword))
                    {
                        sc.Credentials = new System.Net.NetworkCredential(settings.Mail.ServerUser, settings.Mail.ServerPassword);
                    }
                    else
                    {
                        sc.UseDefaultCredentials = true;
                    }
                    sc.Send(m_msg);
                }

                bRes = true;
            }
            catch (Exception e)
            {
                // This first entry is written before anything else that could throw, so the
                // original exception is always recorded.
                LogError("Mail Send problem", e);
                // Building the detailed line dereferences from and enumerates arTo; if that throws
                // (for example when from is null), the inner catch logs the new exception and the
                // method still returns false.
                try
                {
                    StringBuilder sbMail = new StringBuilder();
                    foreach (var mailAddress in arTo)
                    {
                        sbMail.Append(mailAddress.Address);
                        sbMail.Append(" ");
                    }
                    LogError(String.Format("Mail Send problem from [{0}] to [{1}] subject [{2}]", from.Address, sbMail, subject), e);
                }
                catch (Exception ex)
                {
                    LogError("Mail Send Problem", ex);
                }
            }
            return bRes;
        }



        /// <summary>
        /// Отправка e-mail
        /// </summary>
        /// <param name="pRepository"></param>
        /// <param name="arTo">Список адресов</param>
        /// <param name="from">Адрес отправителя</param>
        /// <param name="cc">Адрес для копии</param>
        /// <param name="subject">Заголовок</param>
        /// <param name="body">Сообщение</param>
        /// <returns></returns>
        public static bool Send(IRepository pRepository, List<MailAddress> arTo, MailAddress from,
                                           MailAddress cc, string subject, string body, bool isBodyHtml)
        {
            return Send(pRepository, arTo, from, cc, null, subject, body, isBodyHtml);
        }

        /// <summary>
        /// Serializes the notification without an XML declaration so the bytes can be read as a
        /// fragment. GetEmailBody selects messages/message, so the single message element is read
        /// beneath a messages wrapper. It is then rendered through the same XSLT path used for
        /// scheduled digests.
        /// </summary>
        public static String ToEmailContent(IDatabaseRepository pRepository, Notification pNotification)
        {
            byte [] arNotify = pNotification.ToXmlAsByteArray();
            XmlReaderSettings oSettings = new XmlReaderSettings();
            oSettings.ConformanceLevel = ConformanceLevel.Fragment;

            XmlReader messages = new XmlFragmentReader("messages", XmlReader.Create(new MemoryStream(arNotify), oSettings));
            //для получения текста письма пока что фиксируем дату отправки писма от самого старого уведомления
            int messageCount;
            SendMail pSendMail = new SendMail(pRepository, null);
            // With DateTimeUtils.MinValueUtc as the last send date, no message is dropped for its
            // date; the resulting count of 1 is discarded.
            return pSendMail.GetEmailBody(messages, DateTimeUtils.MinValueUtc, out messageCount);
        }

        /// <summary>
        /// Does nothing while SendMailAllowed is off. Subscribers with an empty address are
        /// skipped, the notification Title becomes the subject and the body is sent as plain text
        /// with no cc. pRepository must also be an IDatabaseRepository, because ToEmailContent is
        /// reached through a cast.
        /// </summary>
        public static void Mail(IRepository pRepository, ISubscriber[] aUsers, Notification pNewChange, MailAddress from, MailAddress replyTo)
        {
            if (RepositoryConfigBase<SubscriptionConfig>.Settings[pRepository].Mail.SendMailAllowed)
            {
                List<MailAddress> arTo = new List<MailAddress>();
                foreach (var  pUser in aUsers)
                {
                    string sAddress = pUser.EmailAddress;
                    if (!string.IsNullOrEmpty(sAddress))
                    {
                        arTo.Add(new MailAddress(sAddress));
                    }
                }

                var cc = (MailAddress) null;

                string strMessage = ToEmailContent((IDatabaseRepository)pRepository, pNewChange);

                Send(pRepository, arTo, from, cc, replyTo, pNewChange.Title, strMessage, false);
            }
        }

        private static void LogError(string info, Exception e)
        {
            s_pLog.Error(info, e);
        }
    }
}
