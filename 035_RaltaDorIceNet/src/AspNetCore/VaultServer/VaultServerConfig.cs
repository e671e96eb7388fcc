/*
 * Reads the component section looked up by SectionName from IceNetConfig.Settings into public
 * fields: buffer and flush sizes, flags for async reads, error details and HTTP logging, and one
 * VaultConfig per vaults/vault element. Load takes the section XML and its context directory,
 * resolves each vault's base path and public-key file against that directory, and reads the key
 * file's text at once. It also collects any replicationSource children under an optional
 * distribution element. GetAuthorizationMethod turns the authorizationMethod text into the enum. A
 * missing section leads to ThrowXmlSectionNotFound instead of any parsing.
 */
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace RaltaDor.IceNet.AspNetCore.VaultServer
{
  [ConfigComponent(Section = "vault.server")]
  public class VaultServerConfig : XmlConfigBase<VaultServerConfig>
  {
    /// <summary>
    /// One replication endpoint taken from a replicationSource element; ProxyUrl is given null as
    /// its fallback value.
    /// </summary>
    public class ReplicationSource
    {
      public string BaseUrl;
      public string? ProxyUrl;
      public bool IsCompressed;
      public bool DisableKeepAlive;
    }

    /// <summary>
    /// RsaPkcs1 and RsaPkcsV15 share Rsa's underlying value, so comparisons cannot tell them apart;
    /// GetAuthorizationMethod only returns Rsa or RsaPss.
    /// </summary>
    public enum AuthorizationMethod
    {
      Rsa,
      RsaPkcs1 = Rsa,
      RsaPkcsV15 = Rsa,
      RsaPss
    }

    /// <summary>
    /// Location, HasReplicationSources and ReplicationSources are set only when a distribution
    /// element exists; otherwise they keep null, false and null.
    /// </summary>
    public class VaultConfig
    {
      public string Name;
      public string BasePath;
      public AuthorizationMethod AuthorizationMethod;
      public string PublicKeyFile;
      public string PublicKeyXml;
      public bool SkipDelete;

      public string Location;
      public bool HasReplicationSources;
      public ReplicationSource[] ReplicationSources;
    }

    /// <summary>
    /// Keyed by the vault's name attribute with the default ordinal, case-sensitive string
    /// comparison; a repeated name overwrites the earlier entry.
    /// </summary>
    public IDictionary<string, VaultConfig> Vaults = new Dictionary<string, VaultConfig>();

    #region Constants

    /// <summary>
    /// 65,536 and 1,048,576 respectively, passed as the fallbacks for bufferSize and flushSize.
    /// </summary>
    private const int c_bufferSizeDefault = 0x1_0000;
    private const int c_flushSizeDefault = 0x10_0000;

    #endregion

    public int BufferSize;
    public int FlushSize;

    public bool AsyncRead;
    public bool ErrorDetails;
    public bool LogHttp;

    protected override void Load()
    {
      if (IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out IceNetConfig.ComponentConfigXml? componentConfig))
      {
        XmlElement configXml = componentConfig.ConfigXml;

        // Parsed with the invariant culture; a non-integer value makes int.Parse throw a
        // FormatException.
        BufferSize = XmlUtils.GetOptionalAttribute(configXml, "bufferSize", s => int.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture), c_bufferSizeDefault);
        FlushSize = XmlUtils.GetOptionalAttribute(configXml, "flushSize", s => int.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture), c_flushSizeDefault);

        // These flags are true only for the text "true" in any letter case, and any other value
        // reads as false; ErrorDetails is the only one whose fallback is true.
        AsyncRead = XmlUtils.GetOptionalAttribute(configXml, "asyncRead", s => string.Equals(s, "true", StringComparison.OrdinalIgnoreCase), false);
        ErrorDetails = XmlUtils.GetOptionalAttribute(configXml, "errorDetails", s => string.Equals(s, "true", StringComparison.OrdinalIgnoreCase), true);
        LogHttp = XmlUtils.GetOptionalAttribute(configXml, "logHttp", s => string.Equals(s, "true", StringComparison.OrdinalIgnoreCase), false);

        // Vaults

        foreach (XmlElement vaultXml in configXml.SelectNodes("vaults/vault")!)
        {
          string name = XmlUtils.GetRequiredAttribute(vaultXml, "name");

          VaultConfig vaultConfig = new();

          // Path.Combine resolves a relative basePath against the section's context directory, but
          // an absolute basePath is used as given.
          vaultConfig.BasePath = Path.Combine(componentConfig.ContextDirectory, XmlUtils.GetRequiredAttribute(vaultXml, "basePath"));

          vaultConfig.AuthorizationMethod = XmlUtils.GetOptionalAttribute(
            vaultXml,
            "authorizationMethod",
            GetAuthorizationMethod,
            AuthorizationMethod.Rsa);

          vaultConfig.PublicKeyFile = Path.Combine(componentConfig.ContextDirectory, XmlUtils.GetRequiredAttribute(vaultXml, "publicKeyFile"));
          // The key is read while loading, so a missing or unreadable key file makes the whole
          // load fail.
          vaultConfig.PublicKeyXml = File.ReadAllText(vaultConfig.PublicKeyFile);

          vaultConfig.SkipDelete = XmlUtils.GetOptionalAttribute(vaultXml, "skipDelete", s => string.Equals(s, "true", StringComparison.OrdinalIgnoreCase), false);

          // Distribution (replication)

          XmlElement distributionXml = (XmlElement)vaultXml.SelectSingleNode("distribution")!;
          // The distribution element is optional, and SelectSingleNode returns null when it is
          // absent.
          if (distributionXml != null)
          {
            vaultConfig.Location = XmlUtils.GetRequiredAttribute(distributionXml, "location");

            List<ReplicationSource> replicationSourcesBuilder = new();

            foreach (var replSourceXml in distributionXml.SelectNodes("replicationSource")!)
            {
              ReplicationSource replicationSource = new();
              replicationSource.BaseUrl = XmlUtils.GetRequiredAttribute((XmlElement)replSourceXml, "baseUrl");
              replicationSource.ProxyUrl = XmlUtils.GetOptionalAttribute((XmlElement)replSourceXml, "proxyUrl", null);
              // Unlike the top-level flags, these use bool.Parse, so any value other than true or
              // false (in any case) throws.
              replicationSource.IsCompressed = XmlUtils.GetOptionalAttribute((XmlElement)replSourceXml, "compressed", s => bool.Parse(s!), false);
              replicationSource.DisableKeepAlive = XmlUtils.GetOptionalAttribute((XmlElement)replSourceXml, "disableHttpKeepAlive", s => bool.Parse(s!), false);

              replicationSourcesBuilder.Add(replicationSource);
            }

            vaultConfig.HasReplicationSources = replicationSourcesBuilder.Count > 0;
            vaultConfig.ReplicationSources = replicationSourcesBuilder.ToArray();
          }

          // Set

          Vaults[name] = vaultConfig;
        }
      }
      else
      {
        ThrowXmlSectionNotFound();
      }
    }

    /// <summary>
    /// Matching is exact and case-sensitive: "RSA" gives Rsa, "RSA/PSS" gives RsaPss, and anything
    /// else, including "rsa", goes to ThrowConfigurationError.
    /// </summary>
    internal AuthorizationMethod GetAuthorizationMethod(string? method)
    {
      AuthorizationMethod value = AuthorizationMethod.Rsa;

      switch (method)
      {
        case "RSA": value = AuthorizationMethod.Rsa; break;
        case "RSA/PSS": value = AuthorizationMethod.RsaPss; break;
        default: ExceptionUtils.ThrowConfigurationError(null!, $"Invalid value for parameter [AuthorizationMethod]."); break;
      }

      return value;
    }
  }
}
