using System;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Domain.Cad.Viewing.JT
{
    /// <summary>
    /// Configuration class for JT.
    /// </summary>
    [ConfigComponent(Section = "cad.viewing.JT", IsValidWithDefault = true)]
    public class JTConfig : RepositoryConfigBase<JTConfig>
    {
        /// <summary>
        /// Strategy used to check reading access to the JT file
        /// </summary>
        public AuthorizationStrategy Authorization;
        /// <summary>
        /// Address the JT player control links to for downloading the viewer; a configured value
        /// replaces the default.
        /// </summary>
        public string JTPlayerDownloadUrl;

        /// <summary>
        /// Specific constructor.
        /// </summary>
        public JTConfig()
        {
            /// just some default settings
            Authorization = AuthorizationStrategy.Folder;
            JTPlayerDownloadUrl = "http://www.jt2go.com/download/JT2GoSetup.exe";
        }

        /// <summary>
        /// <see cref="RepositoryConfigBase.Load(IRepository)"/>
        /// </summary>
        /// <param name="pRepository">Repository to load config for.</param>
        protected override void Load(IRepository pRepository)
        {
            // Without a section for this component the constructor defaults stay in place.
            if (IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out var configValue))
            {
                // GetAttribute returns an empty string when downloadUrl is missing, so a bare
                // JTPlayer node clears the link.
                System.Xml.XmlElement menu = (System.Xml.XmlElement)configValue.ConfigXml.SelectSingleNode("JTPlayer");
                if (menu != null)
                    JTPlayerDownloadUrl = menu.GetAttribute("downloadUrl");

                System.Xml.XmlElement auth = (System.Xml.XmlElement)configValue.ConfigXml.SelectSingleNode("authorization");
                // Enum.Parse is case-sensitive here and throws on a strategy outside None, Object
                // or Folder.
                if (auth != null)
                    Authorization = (AuthorizationStrategy)Enum.Parse(typeof(AuthorizationStrategy), auth.GetAttribute("strategy"));
            }
        }

        #region Enums
        /// <summary>
        /// Strategy to use on centralized authorization.
        /// </summary>
        public enum AuthorizationStrategy
        {
            /// <summary>
            /// No authorization will be done.
            /// </summary>
            None,
            /// <summary>
            /// Authorization will be done based on the file itself.
            /// </summary>
            Object,
            /// <summary>
            /// Authorization will be done based on the parent folder of the file itself.
            /// </summary>
            Folder,
        }
        #endregion

    }
}
