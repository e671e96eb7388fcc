/*
 * Loads the vault list from media.config in the application directory. Each vaults/vault element
 * under the <media> root gives a name, a base path and a public key file, with paths resolved
 * relative to the application. The key file's text is read into PublicKeyXml for the signature
 * checks in MediaAuthorizationModule.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Xml;

using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.MediaVault
{
    public class MediaConfig : XmlConfigBase<MediaConfig>
    {
        public List<VaultConfig> Vaults = new List<VaultConfig>();

        protected override void Load()
        {
            String aConfigFileName = PathUtils.GetAbsolutePathRelativeToApplication("media.config");

            if (!File.Exists(aConfigFileName))
            {
                ExceptionUtils.ThrowConfigurationError(null, "Configuration file [media.config] not found.");
            }

            XmlDocument aConfigXml = new XmlDocument();
            aConfigXml.Load(aConfigFileName);

            // The XPath "media" matches only a document element named media.
            XmlElement aMedia = (XmlElement)aConfigXml.SelectSingleNode("media");
            if (aMedia == null)
            {
                throw new ApplicationException("<media> element not found.");
            }

            foreach (XmlElement aVaultXml in aMedia.SelectNodes("vaults/vault"))
            {
                VaultConfig aVaultConfig = new VaultConfig();

                aVaultConfig.Name = XmlUtils.GetRequiredAttribute(aVaultXml, "name");
                aVaultConfig.BasePath = PathUtils.GetAbsolutePathRelativeToApplication(XmlUtils.GetRequiredAttribute(aVaultXml, "basePath"));
                aVaultConfig.PublicKeyFile = PathUtils.GetAbsolutePathRelativeToApplication(XmlUtils.GetRequiredAttribute(aVaultXml, "publicKeyFile"));

                // The key text is read once at load time, so an edited key file takes effect only
                // when this configuration is loaded again.
                aVaultConfig.PublicKeyXml = File.ReadAllText(aVaultConfig.PublicKeyFile);

                // Duplicate names are kept in file order; name lookups with List.Find take the
                // first.
                Vaults.Add(aVaultConfig);
            }
        }

        public class VaultConfig
        {
            public String Name;
            public String BasePath;
            public String PublicKeyFile;
            public String PublicKeyXml;
        }
    }
}
