/*
 * Holds the "web" configuration section: runtime error detail, the service authentication mode
 * with its key, DN list and timeouts, and authorization caching. The constructor and field
 * initializers set defaults, and Load overwrites them from the section's XML when IceNetConfig has
 * that section. While reading the authentication element, Load can hand off to LoadEnvironment,
 * which reads prefixed environment variables and overrides the values taken from XML. Timeouts are
 * stored as whole minutes, except the cache timeout, which is in seconds. Dump prints the mode and
 * the key length for diagnostics.
 */
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.AspNetCore;

[ConfigComponent(Section = "web", IsValidWithDefault = true)]
public class WebConfig : XmlConfigBase<WebConfig>
{
    public RuntimeConfig Runtime;
    public ServiceConfig Service;
    public CacheConfig Cache;

    /// <summary>
    /// None is an alias of Forms, so both have the value 0. A new ServiceConfig therefore reports
    /// Forms, and any mode string Load does not recognise leaves it that way.
    /// </summary>
    public enum ServiceAuthenticationMode { Forms, None = Forms, Aes, Hmac, X509, Integrated }

    public class RuntimeConfig
    {
        public bool ErrorDetails = true;
    }

    public class ServiceConfig
    {
        public ServiceAuthenticationMode AuthenticationMode;
        /// <summary>
        /// Set only by the Aes and Hmac branches. It stays null for every other mode.
        /// </summary>
        public byte[] AuthenticationKey;
        /// <summary>
        /// Pairs each distinguished name with a user name. XML entries and environment entries are
        /// both appended to this one list.
        /// </summary>
        public List<Pair<DistinguishedName, string>> AuthenticationDNs = [];
        /// <summary>
        /// Whole minutes. The default of 30 is kept when no timeout is given.
        /// </summary>
        public int        AuthenticationTimeout = 30;
        public bool       AuthenticationCustomTimeoutEnabled;
        /// <summary>
        /// Whole minutes. It stays 0 unless an XML attribute or an environment variable sets it.
        /// </summary>
        public int        AuthenticationCustomTimeoutMax;
        public string     AuthenticationCustomTimeoutProfile;
    }

    public class CacheAuthorizationConfig
    {
        public bool IsCached;
        public bool IsRequestOnly;
        /// <summary>
        /// Seconds, unlike the service timeouts, which are in minutes.
        /// </summary>
        public int Timeout = 60;
    }

    public class CacheConfig
    {
        public CacheAuthorizationConfig Authorization = new CacheAuthorizationConfig();
    }

    public WebConfig()
    {
        Runtime = new RuntimeConfig();
        Service = new ServiceConfig();
        Cache = new CacheConfig();
    }

    protected override void Load()
    {
        // If the section is absent, every field keeps its constructor or initializer default.
        if (IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out var config))
        {
            var configXml = config.ConfigXml;

            // Load runtime configuration...
            var runtimeElement = (System.Xml.XmlElement)configXml.SelectSingleNode("runtime");
            if (runtimeElement != null)
            {
                // Only "true", in any letter case, gives true. Any other value that is present,
                // such as "yes", gives false, and a missing attribute gives true.
                Runtime.ErrorDetails = XmlUtils.GetOptionalAttribute<bool>(runtimeElement, "errorDetails", s => string.Equals(s, "true", StringComparison.OrdinalIgnoreCase), true);
            }

            var authenticationElement = (System.Xml.XmlElement)configXml.SelectSingleNode("service/authentication");
            if (authenticationElement != null)
            {
                // A mode of "Forms", "None" or anything unrecognised falls through every branch
                // and leaves AuthenticationMode at Forms.
                var mode = XmlUtils.GetOptionalAttribute(authenticationElement, "mode", "Forms");
                if (string.Equals(mode, "AES", StringComparison.OrdinalIgnoreCase))
                {
                    Service.AuthenticationMode = ServiceAuthenticationMode.Aes;
                    Service.AuthenticationKey = CollectionUtils.ConvertFromHexString(XmlUtils.GetRequiredAttribute(authenticationElement, "key"));
                    // The decoded key must be exactly 32 bytes (256 bits). The HMAC branch applies
                    // the same rule.
                    if (Service.AuthenticationKey.Length != 32)
                    {
                        throw new ApplicationException("Invalid AES service authentication key length: 256 bit expected.");
                    }
                }
                else if (string.Equals(mode, "HMAC", StringComparison.OrdinalIgnoreCase))
                {
                    Service.AuthenticationMode = ServiceAuthenticationMode.Hmac;
                    Service.AuthenticationKey = CollectionUtils.ConvertFromHexString(XmlUtils.GetRequiredAttribute(authenticationElement, "key"));
                    if (Service.AuthenticationKey.Length != 32)
                    {
                        throw new ApplicationException("Invalid HMAC service authentication key length: 256 bit expected.");
                    }
                }
                else if (string.Equals(mode, "X509", StringComparison.OrdinalIgnoreCase))
                {
                    Service.AuthenticationMode = ServiceAuthenticationMode.X509;
                    // Each <dn> element needs both value and userName. An empty attribute throws
                    // instead of adding a half-filled pair.
                    foreach (System.Xml.XmlElement dnElement in authenticationElement.SelectNodes("dn"))
                    {
                        string dn = XmlUtils.GetRequiredAttribute(dnElement, "value");
                        string userName = XmlUtils.GetRequiredAttribute(dnElement, "userName");
                        if (string.IsNullOrEmpty(dn))
                        {
                            throw new ApplicationException("Attribute @value of configuration entry <dn> must not be empty.");
                        }
                        if (string.IsNullOrEmpty(userName))
                        {
                            throw new ApplicationException("Attribute @userName of configuration entry <dn> must not be empty.");
                        }
                        Service.AuthenticationDNs.Add(Pair.Make(new DistinguishedName(dn), userName));
                    }
                    // This check runs after the loop, so an X509 element with no <dn> children
                    // fails Load.
                    if (Service.AuthenticationDNs.Count == 0)
                    {
                        throw new ApplicationException("At least one configuration entry <dn> must be specified in <authentication>.");
                    }
                }
                else if (string.Equals(mode, "Integrated", StringComparison.OrdinalIgnoreCase))
                {
                    Service.AuthenticationMode = ServiceAuthenticationMode.Integrated;
                }

                var attrTimeout = authenticationElement.GetAttribute("timeout");
                if (!string.IsNullOrEmpty(attrTimeout))
                {
                    // An integer is tried first because TimeSpan.TryParse reads a bare "30" as 30
                    // days. For example, "30" gives 30 minutes and "01:30:00" gives 90. "00:00:30"
                    // gives 0.5, which Math.Round rounds to even, giving 0.
                    if (!int.TryParse(attrTimeout, out int minutes))
                    {
                        if (!TimeSpan.TryParse(attrTimeout, out var timeSpan))
                        {
                            throw new ApplicationException("Invalid format for service/authentication/@timeout.");
                        }
                        minutes = (int)Math.Round(timeSpan.TotalMinutes);
                    }
                    Service.AuthenticationTimeout = minutes;
                }

                var attrCustomTimeout = authenticationElement.GetAttribute("customTimeout");
                // This can only switch the flag on. An absent attribute or any other value leaves
                // it false.
                if (string.Equals(attrCustomTimeout, "enabled", StringComparison.OrdinalIgnoreCase) || 
                    string.Equals(attrCustomTimeout, "true", StringComparison.OrdinalIgnoreCase))
                {
                    Service.AuthenticationCustomTimeoutEnabled = true;
                }

                var attrCustomTimeoutMax = authenticationElement.GetAttribute("customTimeoutMax");
                if (!string.IsNullOrEmpty(attrCustomTimeoutMax))
                {
                    // Same integer-then-TimeSpan parsing as the timeout above, giving minutes.
                    if (!int.TryParse(attrCustomTimeoutMax, out int minutes))
                    {
                        if (!TimeSpan.TryParse(attrCustomTimeoutMax, out var timeSpan))
                        {
                            throw new ApplicationException("Invalid format for service/authentication/@customTimeoutMax.");
                        }
                        minutes = (int)Math.Round(timeSpan.TotalMinutes);
                    }
                    Service.AuthenticationCustomTimeoutMax = minutes;
                }

                var attrCustomTimeoutProfile = authenticationElement.GetAttribute("customTimeoutProfile");
                if (!string.IsNullOrEmpty(attrCustomTimeoutProfile))
                {
                    Service.AuthenticationCustomTimeoutProfile = attrCustomTimeoutProfile;
                }

                // This runs after every XML authentication attribute has been read, so values
                // found in the environment override them.
                var attrEnvironmentPrefix = authenticationElement.GetAttribute("environmentPrefix");
                if (!string.IsNullOrEmpty(attrEnvironmentPrefix))
                {
                    LoadEnvironment(attrEnvironmentPrefix);
                }
            }

            // Load caching configuration...
            var cacheElement = (System.Xml.XmlElement)configXml.SelectSingleNode("cache");
            if (cacheElement != null)
            {
                var authorizationElement = (System.Xml.XmlElement)cacheElement.SelectSingleNode("authorization");
                if (authorizationElement != null)
                {
                    // The presence of the element alone turns caching on. requestOnly must be
                    // "true", in any letter case, to set IsRequestOnly.
                    Cache.Authorization.IsCached = true;
                    Cache.Authorization.IsRequestOnly = string.Equals(authorizationElement.GetAttribute("requestOnly"), "true", StringComparison.OrdinalIgnoreCase);
                    var attrTimeout = authorizationElement.GetAttribute("timeout");
                    if (!string.IsNullOrEmpty(attrTimeout))
                    {
                        // Same integer-then-TimeSpan parsing, but in seconds. "90" and "00:01:30"
                        // both give 90.
                        if (!int.TryParse(attrTimeout, out int seconds))
                        {
                            if (!TimeSpan.TryParse(attrTimeout, out var timeSpan))
                            {
                                throw new ApplicationException("Invalid format for cache/authorization/@timeout.");
                            }
                            seconds = (int)Math.Round(timeSpan.TotalSeconds);
                        }
                        Cache.Authorization.Timeout = seconds;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads settings from variables named with the prefix plus a suffix. For prefix WEB these are
    /// WEB__MODE, WEB__KEY, WEB__DN__0__VALUE, WEB__TIMEOUT and so on. The mode goes through the
    /// checking helper, so an unset mode variable is a configuration error. The other optional
    /// variables are read directly, and an unset one (null) is skipped.
    /// </summary>
    private void LoadEnvironment(string prefix)
    {
        string mode = GetEnvironmentVariable(prefix + "__MODE");
        // Only HMAC, X509 and Integrated are recognised here. Any other value keeps the mode and
        // key loaded from XML.
        if (string.Equals(mode, "HMAC", StringComparison.OrdinalIgnoreCase))
        {
            Service.AuthenticationMode = ServiceAuthenticationMode.Hmac;
            Service.AuthenticationKey = CollectionUtils.ConvertFromHexString(GetEnvironmentVariable(prefix + "__KEY"));
            if (Service.AuthenticationKey.Length != 32)
            {
                throw new ApplicationException("Invalid HMAC service authentication key length: 256 bit expected.");
            }
        }
        else if (string.Equals(mode, "X509", StringComparison.OrdinalIgnoreCase))
        {
            Service.AuthenticationMode = ServiceAuthenticationMode.X509;
            // Indices are read upward from 0, and reading stops at the first index whose VALUE
            // variable is unset, so a gap ends the list. Entries are appended after any from XML,
            // and no minimum count is checked here.
            for (int i = 0; true; i++)
            {
                string dn = Environment.GetEnvironmentVariable(prefix + "__DN__" + i + "__VALUE");
                if (dn == null)
                {
                    break;
                }
                // USER goes through the checking helper, so a VALUE without a matching USER is a
                // configuration error.
                string userName = GetEnvironmentVariable(prefix + "__DN__" + i + "__USER");
                if (string.IsNullOrEmpty(dn))
                {
                    throw new ApplicationException("Environment variable <prefix>__DN__<i>__VALUE must not be empty.");
                }
                if (string.IsNullOrEmpty(userName))
                {
                    throw new ApplicationException("Environment variable <prefix>__DN__<i>__USER must not be empty.");
                }
                Service.AuthenticationDNs.Add(Pair.Make(new DistinguishedName(dn), userName));
            }
        }
        else if (string.Equals(mode, "Integrated", StringComparison.OrdinalIgnoreCase))
        {
            Service.AuthenticationMode = ServiceAuthenticationMode.Integrated;
        }

        var attrTimeout = Environment.GetEnvironmentVariable(prefix + "__TIMEOUT");
        if (attrTimeout != null)
        {
            // Only TimeSpan format is accepted here. "00:45:00" gives 45 minutes, and a bare "30"
            // is read as 30 days, giving 43200.
            if (!TimeSpan.TryParse(attrTimeout, out var timeSpan))
            {
                throw new ApplicationException("Invalid format for environment variable <prefix>__TIMEOUT.");
            }
            Service.AuthenticationTimeout = (int)Math.Round(timeSpan.TotalMinutes);
        }

        var attrCustomTimeout = Environment.GetEnvironmentVariable(prefix + "__CUSTOMTIMEOUT");
        if (attrCustomTimeout != null)
        {
            // A variable that is present sets the flag either way: any value other than ENABLED or
            // TRUE, in any letter case, turns it off.
            Service.AuthenticationCustomTimeoutEnabled = string.Equals(attrCustomTimeout, "ENABLED", StringComparison.OrdinalIgnoreCase) || string.Equals(attrCustomTimeout, "TRUE", StringComparison.OrdinalIgnoreCase);
        }

        var attrCustomTimeoutMax = Environment.GetEnvironmentVariable(prefix + "__CUSTOMTIMEOUTMAX");
        if (attrCustomTimeoutMax != null)
        {
            // Same TimeSpan-only parsing as the timeout above, rounded to whole minutes.
            if (!TimeSpan.TryParse(attrCustomTimeoutMax, out var timeSpan))
            {
                throw new ApplicationException("Invalid format for environment variable <prefix>__CUSTOMTIMEOUTMAX.");
            }
            Service.AuthenticationCustomTimeoutMax = (int)Math.Round(timeSpan.TotalMinutes);
        }

        var attrCustomTimeoutProfile = Environment.GetEnvironmentVariable(prefix + "__CUSTOMTIMEOUTPROFILE");
        if (attrCustomTimeoutProfile != null)
        {
            Service.AuthenticationCustomTimeoutProfile = attrCustomTimeoutProfile;
        }
    }

    /// <summary>
    /// Passes an unset variable to ExceptionUtils.ThrowConfigurationError and otherwise returns the
    /// value as read.
    /// </summary>
    private string GetEnvironmentVariable(string name)
    {
        string value = Environment.GetEnvironmentVariable(name);
        if (value == null)
        {
            ExceptionUtils.ThrowConfigurationError(null, $"Missing environment variable {name}.");
        }
        return value;
    }

    /// <summary>
    /// Writes only the key's length, never its bytes. A null key prints as "[] bytes".
    /// </summary>
    public void Dump(TextWriter writer)
    {
        writer.WriteLine("[WebConfig]");
        writer.WriteLine($"Authentication mode: [{Service.AuthenticationMode}]");
        writer.WriteLine($"Authentication key: [{Service.AuthenticationKey?.Length}] bytes");
    }
}
