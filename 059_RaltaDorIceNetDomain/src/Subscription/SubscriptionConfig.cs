/*
 * Loads the subscription settings, the messages vault name and the mail settings, in two stages:
 * first from the "subscription" XML section, then from a repository config object found by key.
 * When the repository object exists, it replaces MessagesVault and the whole Mail object, so
 * values read from XML do not survive.
 */
using System;
using System.IO;
using System.Xml;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Subscription.BusinessObjects;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Subscription
{
	[ConfigComponent(Section = "subscription", Key = "Config.IceNet.Subscription")]
	public class SubscriptionConfig : RepositoryConfigBase<SubscriptionConfig>
	{
		public ConfigMail Mail;
		public string MessagesVault;

		/// <summary>
		/// If neither the XML section nor the stored object exists, Mail and MessagesVault are left
		/// unassigned.
		/// </summary>
		protected override void Load(IRepository pRepository)
		{
			IceNetConfig.ComponentConfigXml pComponentConfig;
			if (IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out pComponentConfig))
			{
				XmlElement pElem = pComponentConfig.ConfigXml;
				// messagesVault, mailServer, mailFrom and emailTitle are read as required elements
				// with required attributes, while redirectPage, mailInterval, mailStyleXsl and
				// sendMail may be left out.
				XmlElement pMessagesVaultElem = pElem.GetRequiredElement("messagesVault");
				MessagesVault = pMessagesVaultElem.GetRequiredAttribute("name");

				Mail = new ConfigMail();

				XmlElement pMailServerElem = pElem.GetRequiredElement("mailServer");
				Mail.ServerName = pMailServerElem.GetRequiredAttribute("value");
				// The port defaults to "25" and is parsed with int.Parse, which throws
				// FormatException on non-numeric text.
				Mail.ServerPort = int.Parse(pMailServerElem.GetOptionalAttribute("port", "25"));
				Mail.ServerUser = pMailServerElem.GetAttribute("user");
				Mail.ServerPassword = pMailServerElem.GetAttribute("password");
				// Only "true", in any letter case, turns SSL on; a missing attribute or any other
				// text gives false.
				Mail.ServerEnableSSL = string.Equals(pMailServerElem.GetAttribute("enableSSL"), "true", StringComparison.OrdinalIgnoreCase);

				XmlElement pMailFromElem = pElem.GetRequiredElement("mailFrom");
				Mail.DefaultFrom = pMailFromElem.GetRequiredAttribute("value");
				Mail.OverwriteUserAddress = string.Equals(pMailFromElem.GetAttribute("overwriteUserAddress"), "true", StringComparison.OrdinalIgnoreCase);

				XmlElement pEmailTitleElem = pElem.GetRequiredElement("emailTitle");
				Mail.EmailTitle = pEmailTitleElem.GetRequiredAttribute("value");

				XmlElement pRedirectPageElem = (XmlElement) pElem.SelectSingleNode("redirectPage");
				if (pRedirectPageElem != null)
				{
					Mail.RedirectPage = pRedirectPageElem.GetRequiredAttribute("value");
				}

				XmlElement pMailInterval = (XmlElement) pElem.SelectSingleNode("mailInterval");
				if (pMailInterval != null)
				{
					Mail.MailInterval = System.Convert.ToInt32(pMailInterval.GetRequiredAttribute("value"));
				}

				XmlElement pMailStyleXsl = (XmlElement) pElem.SelectSingleNode("mailStyleXsl");
				if (pMailStyleXsl != null)
				{
					Mail.StyleXsl = pMailStyleXsl.GetRequiredAttribute("path");

					// A relative path such as "mail.xsl" is joined to the application base
					// directory.
					if (!Path.IsPathRooted(Mail.StyleXsl))
						Mail.StyleXsl = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, Mail.StyleXsl);
				}

				XmlElement pXmlMode = (XmlElement) pElem.SelectSingleNode("sendMail");
				if (pXmlMode != null)
				{
                    // bool.Parse accepts only "true" or "false", ignoring letter case and
                    // surrounding spaces, and throws FormatException on anything else.
                    Mail.SendMailAllowed = bool.Parse(pXmlMode.GetRequiredAttribute("allowed"));				
				}
			}

			ISubscriptionConfig pConfig;
			if (pRepository.TryGetByKey(ConfigKey, out pConfig))
			{
				MessagesVault      = pConfig.MessagesVault;

				Mail = new ConfigMail();
				Mail.DefaultFrom   = pConfig.DefaultFrom;

				// When the stored value is unassigned, OverwriteUserAddress keeps the ConfigMail
				// default rather than the XML value, because Mail was just recreated.
				if (pConfig.IsOverwriteUserAddressAssigned)
					Mail.OverwriteUserAddress = pConfig.OverwriteUserAddress;

				Mail.EmailTitle    = pConfig.EmailTitle;

				if (pConfig.IsMailIntervalAssigned)
					Mail.MailInterval = (int) pConfig.MailInterval;
				
				Mail.RedirectPage  = pConfig.RedirectPage;
				Mail.SendMailAllowed    = pConfig.SendMailAllowed;

				Mail.ServerEnableSSL  = pConfig.ServerEnableSsl;
				Mail.ServerName       = pConfig.ServerName;
				Mail.ServerPassword   = pConfig.ServerPassword;
				// PortNumber is a long, narrowed to int here.
				Mail.ServerPort       = (int) pConfig.PortNumber;
				Mail.ServerUser       = pConfig.ServerUser;
				Mail.StyleXsl         = pConfig.StyleXsl;
			}
		}
	}
}
