/*
 * Reads the fulltext section of the component settings into one shared settings object. It records
 * whether indexing is enabled, whether the service runs locally or as a web service, and, for the
 * web service, its URL and an optional AES key. Load reads the mode and the web service parts only
 * when indexing is enabled, so those fields stay unset otherwise.
 */
using System;
using System.Xml;

using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;

namespace RaltaDor.IceNet.Domain.Fulltext
{
    [ConfigComponent(Section = "fulltext", IsValidWithDefault = true)]
    public class FulltextConfig : XmlConfigBase<FulltextConfig>
    {
        public enum ServiceMode
        {
            Local, WebService
        }

        public class WebServiceConfig
        {
            public string Url = "";
            public WebConfig.ServiceAuthenticationMode AuthMode;
            public byte[] AuthenticationKey;
        }

        public bool IsEnabled;
        public ServiceMode Mode;
        public WebServiceConfig WebService;

        protected override void Load()
        {
            // With no fulltext section every field keeps its default, so IsEnabled stays false and
            // FulltextIndex rejects all calls.
            if (!IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out IceNetConfig.ComponentConfigXml pSection))
                return;

            XmlElement pConfigXml = pSection.ConfigXml;
            // Only "true", in any letter case, enables the feature; any other value, such as
            // "yes", disables it.
            IsEnabled = string.Equals(XmlUtils.GetRequiredAttribute(pConfigXml, "enabled"), "true", StringComparison.OrdinalIgnoreCase);
            if (IsEnabled)
            {
                Mode = XmlUtils.GetOptionalAttribute(pConfigXml, "mode", s => CollectionUtils.ParseEnum<ServiceMode>(s, false), ServiceMode.Local);
                if (Mode == ServiceMode.WebService)
                {
                    XmlElement pWsConfigXml = XmlUtils.GetRequiredElement(pConfigXml, "webService");
                    WebService = new WebServiceConfig() { Url = XmlUtils.GetRequiredAttribute(pWsConfigXml, "url") };

                    XmlElement pAuthenticationXml = (XmlElement)pWsConfigXml.SelectSingleNode("authentication");
                    // AES is used only when an authentication element exists and its mode says
                    // AES; otherwise AuthMode keeps its field default.
                    if ((pAuthenticationXml != null) && string.Equals(XmlUtils.GetOptionalAttribute(pAuthenticationXml, "mode", "Forms"), "AES", StringComparison.OrdinalIgnoreCase))
                    {
                        WebService.AuthMode = WebConfig.ServiceAuthenticationMode.Aes;
                        WebService.AuthenticationKey = CollectionUtils.ConvertFromHexString(XmlUtils.GetRequiredAttribute(pAuthenticationXml, "key"));
                        // The key is written in hex, so 64 hex digits give the 32 bytes of a
                        // 256-bit AES key.
                        if (WebService.AuthenticationKey.Length != 32)
                        {
                            throw new ApplicationException("Wrong AES service authentication key length: 256 bit expected.");
                        }
                    }
                }
            }
        }
    }
}
