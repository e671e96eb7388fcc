/*
 * Reads the LDAP authentication settings from the "authentication.ldap" section of the loaded
 * component configuration XML into three string properties. It also defines the exception raised
 * when that configuration is missing or cannot be used.
 */
using System;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Ldap
{
  [ConfigComponent(Section = "authentication.ldap", IsValidWithDefault = false)]
  public class LdapAuthenticationConfig : XmlConfigBase<LdapAuthenticationConfig>
  {
    public string DomainPrefix { get; set; }
    public string ConnectionString { get; set; }
    public string SecondaryConnectionString { get; set; }

    protected override void Load()
    {
      // A missing section throws instead of leaving the properties at their defaults.
      if (!IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out IceNetConfig.ComponentConfigXml componentConfigXml))
      {
        throw new LdapAuthenticationConfigException($"Config section {SectionName} cannot be found");
      }

      var configXml = componentConfigXml.ConfigXml;

      XmlUtils.ProcessOptionalElement(configXml, "domainPrefix", e => DomainPrefix = e.InnerText);
      // Only the connection string goes through the required-element helper. The domain prefix and
      // secondary connection string are optional, and the validator checks both for null or empty.
      XmlUtils.ProcessRequiredElement(configXml, "connectionString", e => ConnectionString = e.InnerText);
      XmlUtils.ProcessOptionalElement(configXml, "secondaryConnectionString", e => SecondaryConnectionString = e.InnerText);
    }
  }

  public class LdapAuthenticationConfigException : Exception
  {
    public LdapAuthenticationConfigException() { }

    public LdapAuthenticationConfigException(
        string message)
        : base(message) { }

    public LdapAuthenticationConfigException(
        string message,
        Exception innerException)
      : base(message, innerException) { }
  }
}
