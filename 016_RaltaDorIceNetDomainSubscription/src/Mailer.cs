/*
 * Renders due notification mails through XSLT stylesheets and sends them with MailKit over SMTP.
 * The constructor compiles each template-*.xsl in the application's MailTemplates folder into a
 * dictionary keyed by file name. SendMail fetches due mail records and builds mail XML for each
 * record. It then picks the stylesheet that best matches the record's language, transforms the XML
 * to HTML, takes the subject from the first title element and delivers the result. The public
 * SendSingleMail builds the MIME message, attaches vault files and connects with IceNotifyConfig
 * settings, or prints to the console when SkipSendSmtp is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;
using System.Xml.XPath;

using MimeKit;
using MailKit.Net.Smtp;
using MailKit.Security;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain.Notification;
using RaltaDor.IceNet.Domain.Notification.BusinessObjects;
using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects;
using RaltaDor.IceNet.Sdk.Utils;

using static RaltaDor.IceNet.Domain.Notification.MailUtils;

namespace RaltaDor.IceNet.Domain.Subscription.Notify
{
    public class Mailer
    {
        protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.nf.ml");

        private IDatabaseRepository m_pRepository;
        /// <summary>
        /// Filled only by the constructor and read afterwards. Keys are bare file names such as
        /// "template-standard.xsl", matched case-sensitively by GetBestMatchingStylesheet.
        /// </summary>
        private Dictionary<string, XslCompiledTransform> dcAllStylesheetTransforms = new Dictionary<string, XslCompiledTransform>();

        /// <summary>
        /// When true, mails are still sent but SetSentDate is never called for the record.
        /// </summary>
        public bool SkipUpdateSentDate { get; set; }
        /// <summary>
        /// When true, SendSingleMail prints address, subject and body to the console instead;
        /// attachments are not fetched in that mode.
        /// </summary>
        public bool SkipSendSmtp { get; set; }

        //---------------------------------------------------------------------------------

        public Mailer(IDatabaseRepository pRepository)
        {
            m_pRepository = pRepository;

            // Compiling up front makes a broken template fail construction rather than a later
            // send.
            CollectAllTemplatesAndStoreThemInDictionary();
        }

        //---------------------------------------------------------------------------------

        private void CollectAllTemplatesAndStoreThemInDictionary()
        {
            s_pLog.Debug("*** Collecting stylesheets...");

            DirectoryInfo dirInfo = new DirectoryInfo(PathUtils.GetAbsolutePathRelativeToApplication("MailTemplates"));

            // Only the folder's top level is scanned. A missing MailTemplates folder makes
            // GetFiles throw.
            foreach (FileInfo fileInfo in dirInfo.GetFiles("template-*.xsl"))
            {
                s_pLog.DebugFormat("Processing stylesheet [Name={0}].", fileInfo.Name);

                try
                {
                    XmlTextReader xReader = new XmlTextReader(fileInfo.FullName);
                    // The constructor argument true compiles the transform with debug information
                    // enabled.
                    XslCompiledTransform xTransform = new XslCompiledTransform(true);

                    // EnableScript allows script blocks inside stylesheets. The null resolver
                    // means the stylesheet cannot pull in external resources.
                    xTransform.Load(xReader, // Use 'settings' to provide custom functions.
                        new XsltSettings
                        {
                            EnableScript = true
                        }, null);

                    // Store the stylesheet as transform.
                    dcAllStylesheetTransforms.Add(fileInfo.Name, xTransform);
                }
                catch (Exception ex)
                {
                    // Any load failure is rethrown with the file name, so one bad template stops
                    // the whole Mailer from being built.
                    throw new ApplicationException("The provided stylesheet [" + fileInfo.Name + "] could not be used as a stylesheet.", ex);
                }
            }
        }

        //---------------------------------------------------------------------------------

        public void SendMail()
        {
            s_pLog.Info("*** Retrieving due mail...");

            // Retrieve all due mails.
            List<NotificationMailRecord> ltDueMails = Domain.Notification.MailUtils.GetDueMails(m_pRepository);
            s_pLog.InfoFormat("--> Retrieved {0} due mail records.", ltDueMails.Count);

            // Each record has its own try block, so a failure is logged and the loop continues
            // with the next record.
            foreach (NotificationMailRecord dueMail in ltDueMails)
            {
                try
                {
                    s_pLog.DebugFormat("Processing mail record for user [Name={0}], [Email={1}].", dueMail.UserName, dueMail.EmailAddress);

                    // One timestamp per record is passed both to the XML builder and to
                    // SetSentDate, so both see the same value.
                    DateTime dtSentDate = DateTime.UtcNow;

                    // Generate the mails as XML per email and language.
                    List<MailXmlWithAttachments> ltLocalMailDataWithAttachments = new List<MailXmlWithAttachments>();
                    // Returns the local mail XML, or null if there is none. It also fills the list
                    // with further mails that carry attachments. Each of these is sent as a
                    // separate message to the same address.
                    byte[] localMailXmlData = Domain.Notification.MailUtils.GetMailXmlData(m_pRepository, dueMail, dtSentDate, ltLocalMailDataWithAttachments);

                    // Process the local delivery.
                    if (localMailXmlData != null)
                        SendSingleMail(dueMail, localMailXmlData);

                    // Process the global delivery.
                    foreach (MailXmlWithAttachments mailXmlWithAttachments in ltLocalMailDataWithAttachments)
                        SendSingleMail(dueMail, mailXmlWithAttachments.MailXml, mailXmlWithAttachments.Attachments);

                    // Sending happens first. If any send throws, the catch below skips this step
                    // and the record's sent date is left unchanged.
                    if (SkipUpdateSentDate == false)
                    {
                        // Update the sent date only after all was sent.
                        m_pRepository.ExecuteTransaction(() => Domain.Notification.MailUtils.SetSentDate(m_pRepository, dueMail, dtSentDate));
                    }

                    s_pLog.DebugFormat("Processing mail completed for user [Name={0}].", dueMail.UserName);
                }
                catch (Exception ex)
                {
                    s_pLog.ErrorFormat(ex, "Error processing mail record for user [Name={0}]: {1}", dueMail.UserName, ex.Message);
                }
            }
        }

        /// <summary>
        /// Turns one mail XML into HTML via the matching stylesheet and sends it to the record's
        /// email address.
        /// </summary>
        private void SendSingleMail(NotificationMailRecord dueMail, byte[] mailXmlData,  List<MessageAttachment> ltAttachments = null)
        {
            // Apply the XML content with XSL transform (use the best matching one).
            XslCompiledTransform xTransform = GetBestMatchingStylesheet(dueMail);

            // Create mail content.
            string mailContent = "";

            using (MemoryStream ms = new MemoryStream(mailXmlData))
            {
                XPathDocument xpDoc = new XPathDocument(ms);
                XsltArgumentList argList = new XsltArgumentList();
                // The landing-page URL template reaches the stylesheet as parameter
                // p_landing_page_url in the empty namespace.
                argList.AddParam("p_landing_page_url", "", IceNotifyConfig.Settings.LandingPageUrlTemplate);

                using (StringWriter sw = new StringWriter())
                {
                    xTransform.Transform(xpDoc, argList, sw);
                    mailContent = sw.ToString();
                }
            }

            // Get the title of the mail.
            string stringSubject = GetTitle(XElement.Parse(mailContent));

            SendSingleMail(dueMail.EmailAddress, stringSubject, true, mailContent, ltAttachments);
        }

        public void SendSingleMail(string addressTo, string subject, bool isBodyHtml, string body, List<MessageAttachment> ltAttachments = null)
        {
            if (SkipSendSmtp == false)
            {
                IceNotifyConfig notifyConfig = IceNotifyConfig.Settings;
                MimeMessage message = new MimeMessage();
                // Sender and recipient carry no display name, only the address.
                message.From.Add(new MailboxAddress("", notifyConfig.MailSettings.AddressFrom));
                message.To.Add(new MailboxAddress("", addressTo));

                message.Subject = subject;

                // Set optional reply-to address.
                if (!string.IsNullOrEmpty(notifyConfig.MailSettings.AddressReplyTo))
                    message.ReplyTo.Add(new MailboxAddress("", notifyConfig.MailSettings.AddressReplyTo));

                BodyBuilder builder = new BodyBuilder();

                // Choose the correct format.
                if (isBodyHtml)
                    builder.HtmlBody = body;
                else
                    builder.TextBody = body;

                // Attach files, if any.
                if (ltAttachments != null)
                {
                    foreach (MessageAttachment messageAttachment in ltAttachments)
                    {
                        // Each attachment is fetched from its vault separately. A failed fetch is
                        // logged and skipped, and the mail still goes out without that file.
                        try
                        {
                            var vaultProtocol = m_pRepository.GetVaultByName(messageAttachment.VaultName).GetProtocol();

                            vaultProtocol.RetrieveFileContent(messageAttachment.ContentUuid, out byte[] data);

                            builder.Attachments.Add(messageAttachment.FileName, data);
                        }
                        catch (Exception ex)
                        {
                            s_pLog.ErrorFormat(ex, "Error retrieving attachment: {0}", ex.Message);
                        }
                    }
                }

                message.Body = builder.ToMessageBody();

                // Send (and disconnect).
                using (SmtpClient client = new SmtpClient())
                {
                    // EnableSsl selects StartTls, otherwise Auto. A non-empty secureSocketOptions
                    // setting overrides both, for example "SslOnConnect".
                    SecureSocketOptions secureSocketOptions = (notifyConfig.MailSettings.EnableSsl) ? SecureSocketOptions.StartTls : SecureSocketOptions.Auto;

                    if (!string.IsNullOrEmpty(notifyConfig.MailSettings.SecureSocketOptions))
                        secureSocketOptions = CollectionUtils.ParseEnum<SecureSocketOptions>(notifyConfig.MailSettings.SecureSocketOptions);

                    // The flag comes from the config: true by default, false if an advanced
                    // element omits or clears it.
                    if (notifyConfig.MailSettings.DisableCertificateRevocationCheck)
                        client.CheckCertificateRevocation = false;

                    if (notifyConfig.MailSettings.SkipServerCertificateValidation)
                        client.ServerCertificateValidationCallback = (object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) => true;

                    // A fresh connection is opened for every single mail.
                    client.Connect(notifyConfig.MailSettings.Host, notifyConfig.MailSettings.Port, secureSocketOptions);

                    // Authentication happens only when a user name is configured; the password may
                    // be empty.
                    if (!string.IsNullOrEmpty(notifyConfig.MailSettings.UserName))
                        client.Authenticate(notifyConfig.MailSettings.UserName, notifyConfig.MailSettings.Password);

                    client.Send(message);
                    // Disconnect(true) sends QUIT to the server before the using block disposes
                    // the client.
                    client.Disconnect(true);
                }
            }
            else
            {
                Console.WriteLine("*** SEND MAIL [Address={0}] [Subject={1}]:", addressTo, subject);
                Console.WriteLine("----------------------------------------------------------------------------");
                Console.WriteLine(body);
                Console.WriteLine("----------------------------------------------------------------------------");
            }
        }

        //---------------------------------------------------------------------

        private static string GetTitle(XElement xElement)
        {
            // XName.Get("title") has no namespace, so a title element inside a namespace, such as
            // XHTML, is not matched.
            XElement xTitle = xElement.Descendants(XName.Get("title")).FirstOrDefault();

            if (xTitle != null)
                return xTitle.Value;

            // The configured default subject is used when the rendered mail has no title.
            return IceNotifyConfig.Settings.DefaultMailSubject;
        }

		/// <summary>
		/// Tries four names in order: language custom, custom, language standard, standard. For
		/// Language "de" these are template-custom.de.xsl, template-custom.xsl,
		/// template-standard.de.xsl and template-standard.xsl. An empty language skips both
		/// language-specific steps.
		/// </summary>
		private XslCompiledTransform GetBestMatchingStylesheet(NotificationMailRecord dueMail)
		{
            if (!string.IsNullOrEmpty(dueMail.Language))
            {
                // Try language-specific custom template first.
                if (dcAllStylesheetTransforms.TryGetValue(string.Format("template-custom.{0}.xsl", dueMail.Language),out XslCompiledTransform xTransform))
                    return xTransform;
            }

            // Try generic custom template next.
            if (dcAllStylesheetTransforms.TryGetValue("template-custom.xsl", out XslCompiledTransform xTransformCustom))
                return xTransformCustom;

            if (!string.IsNullOrEmpty(dueMail.Language))
            {
                // Try language-specific standard template next.
                if (dcAllStylesheetTransforms.TryGetValue(string.Format("template-standard.{0}.xsl", dueMail.Language), out XslCompiledTransform xTransform))
                    return xTransform;
            }

            // Try generic standard template last.
            if (dcAllStylesheetTransforms.TryGetValue("template-standard.xsl", out XslCompiledTransform xTransformStandard))
                return xTransformStandard;

            // Reached only when none of the candidate names was loaded.
            throw new ApplicationException("No matching stylesheet available.");
		}
    }
}
