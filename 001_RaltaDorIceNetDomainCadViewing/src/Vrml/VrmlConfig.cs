using System;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Domain.Cad.Viewing.Vrml
{
    /// <summary>
    /// Configuration class for VRML.
    /// </summary>
    [ConfigComponent(Section = "cad.viewing.Vrml", IsValidWithDefault = true)]
    public class VrmlConfig : RepositoryConfigBase<VrmlConfig>
    {
        /// <summary>
        /// Strategy used to check reading access to the VRML file
        /// </summary>
        public AuthorizationStrategy Authorization;
        /// <summary>
        /// Address the player control links to for downloading the VRML viewer; a configured value
        /// replaces the default.
        /// </summary>
        public string VrmlPlayerDownloadUrl;

        /// <summary>
        /// Specific constructor.
        /// </summary>
        public VrmlConfig()
        {
            /// just some default settings
            Authorization = AuthorizationStrategy.Folder;
            VrmlPlayerDownloadUrl = "http://www.parallelgraphics.com/products/cortona/";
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
                // The node is cast straight to XmlElement; GetAttribute returns an empty string
                // when downloadUrl is missing, so a bare VrmlPlayer node clears the link.
                System.Xml.XmlElement menu = (System.Xml.XmlElement) configValue.ConfigXml.SelectSingleNode("VrmlPlayer");
                if (menu != null)
                    VrmlPlayerDownloadUrl = menu.GetAttribute("downloadUrl");

                System.Xml.XmlElement auth = (System.Xml.XmlElement) configValue.ConfigXml.SelectSingleNode("authorization");
                // Enum.Parse is case-sensitive here and throws on a strategy value outside None,
                // Object or Folder.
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
