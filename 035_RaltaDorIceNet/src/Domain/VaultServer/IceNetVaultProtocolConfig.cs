using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.VaultServer
{
  /// <summary>
  /// Settings of the IceVault HTTP protocol when calling other vault servers: the SSL client
  /// certificates (PKCS#12 files) given as &lt;sslClientCertificate file password/&gt;.
  /// </summary>
  [ConfigComponent(Section = "iceVaultProtocol", IsValidWithDefault = true)]
  public class IceNetVaultProtocolConfig : XmlConfigBase<IceNetVaultProtocolConfig>
  {
    public List<X509Certificate2> SslClientCertificates = new List<X509Certificate2>();

    public bool UseSslClientCertificate => SslClientCertificates.Count > 0;

    protected override void Load()
    {
      // Without the section the list stays empty, so UseSslClientCertificate is false and the
      // defaults hold.
      if (IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out IceNetConfig.ComponentConfigXml componentConfig))
      {
        foreach (XmlElement certXml in componentConfig.ConfigXml.SelectNodes("sslClientCertificate"))
        {
          // The file is resolved against the directory of the section's config; an absolute path
          // is kept as given.
          string path = Path.Combine(componentConfig.ContextDirectory, XmlUtils.GetRequiredAttribute(certXml, "file"));
          // A wrong password or unreadable file throws from here, leaving the certificates loaded
          // before it in the list.
          SslClientCertificates.Add(X509CertificateLoader.LoadPkcs12FromFile(path, XmlUtils.GetRequiredAttribute(certXml, "password")));
        }
      }
    }
  }
}
