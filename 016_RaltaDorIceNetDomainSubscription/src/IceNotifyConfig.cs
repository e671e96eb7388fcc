/*
 * Loads the "icenotify" configuration section into typed settings for the notification mailer.
 * These are a required default mail subject, a required landing-page URL template, an optional
 * polling interval, and optional SMTP settings nested as mailSettings/smtp/network/advanced. Load
 * reads the section's XML from the shared component config table, fills the properties in document
 * order, and throws if the section is absent.
 */
using System;
using System.Xml;

using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Subscription.Notify
{
    [ConfigComponent(Section = "icenotify", IsValidWithDefault = false)]
    public class IceNotifyConfig : XmlConfigBase<IceNotifyConfig>
    {
        public string DefaultMailSubject { get; set; }
        /// <summary>
        /// Keeps its five-minute default when the service element or its interval attribute is
        /// missing.
        /// </summary>
        public TimeSpan ServiceInterval { get; set; } = TimeSpan.FromMinutes(5);
        public string LandingPageUrlTemplate { get; set; }

        /// <summary>
        /// Get-only and created eagerly, so it is never null. Without a mailSettings element its
        /// strings stay null, Port stays 0 and EnableSsl stays false.
        /// </summary>
        public MailSettingsConfig MailSettings { get; } = new MailSettingsConfig();

        public class MailSettingsConfig
        {
            public string AddressFrom { get; set; }
            public string AddressReplyTo { get; set; }
            public string Host{get;set;}
            public int Port{get;set;}
            public bool EnableSsl { get; set; }
            public string UserName { get; set; }
            public string Password { get; set; }
            public string SecureSocketOptions { get; set; }
            /// <summary>
            /// Stays true only while no advanced element exists. Once advanced is present, a
            /// missing disableCertificateRevocationCheck attribute sets it to false.
            /// </summary>
            public bool DisableCertificateRevocationCheck { get; set; } = true;
            public bool SkipServerCertificateValidation { get; set; }
        }

        protected override void Load()
        {
            // The section's raw XML is looked up by name; a miss falls through to
            // ThrowXmlSectionNotFound.
            if (IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out IceNetConfig.ComponentConfigXml configRecord))
            {
                XmlElement xConfigXml = configRecord.ConfigXml;

                DefaultMailSubject = xConfigXml.GetRequiredElement("defaultMailSubject").InnerText;
                LandingPageUrlTemplate = xConfigXml.GetRequiredElement("landingPageUrlTemplate").InnerText;

                xConfigXml.ProcessOptionalElement("service", xe =>
                {
                    // The current value is the fallback, so a missing attribute keeps five
                    // minutes. A value such as "00:10:00" parses to ten minutes, and malformed
                    // text makes TimeSpan.Parse throw.
                    ServiceInterval = xe.GetOptionalAttribute("interval", s => TimeSpan.Parse(s), ServiceInterval);
                });

                xConfigXml.ProcessOptionalElement("mailSettings", xeMailSettings =>
                {
                    // mailSettings itself is optional, but once it is present the smtp element and
                    // its network child are both mandatory.
                    xeMailSettings.ProcessRequiredElement("smtp", xeSmtp =>
                    {
                        MailSettings.AddressFrom = xeSmtp.GetRequiredAttribute("from");
                        MailSettings.AddressReplyTo = xeSmtp.GetOptionalAttribute("replyTo", "");

                        xeSmtp.ProcessRequiredElement("network",  xeNetwork =>
                        {
                            MailSettings.Host = xeNetwork.GetRequiredAttribute("host");
                            // Port falls back to 25; non-numeric text makes int.Parse throw.
                            MailSettings.Port = xeNetwork.GetOptionalAttribute("port", s => int.Parse(s), 25);
                            MailSettings.EnableSsl = xeNetwork.GetOptionalAttribute("enableSsl", s => bool.Parse(s), false);

                            MailSettings.UserName = xeNetwork.GetOptionalAttribute("userName", "");
                            MailSettings.Password = xeNetwork.GetOptionalAttribute("password", "");

                            xeNetwork.ProcessOptionalElement("advanced",  xeAdvanced =>
                            {
                                MailSettings.SecureSocketOptions = xeAdvanced.GetOptionalAttribute("secureSocketOptions", "");
                                MailSettings.DisableCertificateRevocationCheck = xeAdvanced.GetOptionalAttribute("disableCertificateRevocationCheck", s => bool.Parse(s), false);
                                MailSettings.SkipServerCertificateValidation = xeAdvanced.GetOptionalAttribute("skipServerCertificateValidation", s => bool.Parse(s), false);
                            });
                        });
                    });
                });
                // Returning here skips the not-found exception below.
                return;
            }

            ThrowXmlSectionNotFound();
        }
    }
}
