using System;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Domain.Cad.Viewing.Catia3DXml
{
    /// <summary>
    /// Configuration class for Catia 3DXml.
    /// </summary>
    [ConfigComponent(Section = "cad.viewing.catia3DXml", IsValidWithDefault = true)]
    public class Catia3DXmlConfig : RepositoryConfigBase<Catia3DXmlConfig>
    {

        /// <summary>
        /// Strategy used to check reading access to the 3DXml file
        /// </summary>
        public AuthorizationStrategy Authorization;
        /// <summary>
        /// Address the 3D XML player control links to for downloading the viewer; a configured
        /// value replaces the default.
        /// </summary>
        public string Catia3DXmlPlayerDownloadUrl;

        /// <summary>
        /// Specific constructor.
        /// </summary>
        public Catia3DXmlConfig()
        {
            /// just some default settings
            Authorization = AuthorizationStrategy.Folder;
            Catia3DXmlPlayerDownloadUrl = "http://www.3ds.com/products/3dvia/3d-xml/1/";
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
                // The node name is case-sensitive; GetAttribute returns an empty string when
                // downloadUrl is missing, which clears the link.
                System.Xml.XmlElement menu = (System.Xml.XmlElement)configValue.ConfigXml.SelectSingleNode("catia3DXmlPlayer");
                if (menu != null)
                    Catia3DXmlPlayerDownloadUrl = menu.GetAttribute("downloadUrl");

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
