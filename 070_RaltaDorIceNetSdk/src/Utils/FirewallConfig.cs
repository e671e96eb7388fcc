using System.Linq;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// This class represents the "firewall" component configuration section.
    /// </summary>
    [ConfigComponent(Section="firewall", IsValidWithDefault=true)]
    public class FirewallConfig : XmlConfigBase<FirewallConfig>
    {
        /// <summary>
        /// Gets the name of the authorization cookie.
        /// </summary>
        public string AuthCookieName;

        /// <summary>
        /// Loads the component configuration section from the component configuration.
        /// </summary>
        protected override void Load()
        {
            IceNetConfig.ComponentConfigXml configXml;
            // Without a matching section AuthCookieName stays null, while a section without the
            // attribute sets it to an empty string; callers can tell the two cases apart.
            if (IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out configXml))
            {
                System.Xml.XmlElement configSection = configXml.ConfigXml;

                // The attribute name is case-sensitive, as for all XML attributes.
                AuthCookieName = XmlUtils.GetOptionalAttribute(configSection, "authCookieName", "");
            }
        }
    }
}
