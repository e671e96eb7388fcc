using System.Collections.Generic;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Development
{
    /// <summary>
    /// IsValidWithDefault lets the component be used with an empty settings table when the section
    /// is absent.
    /// </summary>
    [ConfigComponentAttribute( Section = "development", IsValidWithDefault = true )]
    public class DevelopmentConfig: XmlConfigBase<DevelopmentConfig>
    {
        protected override void Load()
        {
            if ( IceNetConfig.Settings.ComponentConfigsXml.TryGetValue( SectionName, out var lXmlConfig ))
            {
                foreach ( System.Xml.XmlElement lDebugSetting in lXmlConfig.ConfigXml.SelectNodes( "debugSettings/debugSetting" ))
                {
                    // Both attributes are required; a repeated key keeps the last value.
                    mDebugSettings[ XmlUtils.GetRequiredAttribute( lDebugSetting, "key" )] = XmlUtils.GetRequiredAttribute( lDebugSetting, "value" );
                }

                // <xmlModel schema="..." basePackageManifest="..." basePackageContent="..."/>: files of the
                // development base package; a relative path resolves against the directory of the
                // configuration file.
                if ( lXmlConfig.ConfigXml.SelectSingleNode( "xmlModel" ) is System.Xml.XmlElement lXmlModel )
                {
                    mXmlModelSchemaFileName = GetFileName( lXmlModel, "schema", lXmlConfig.ContextDirectory );
                    mBasePackageManifestFileName = GetFileName( lXmlModel, "basePackageManifest", lXmlConfig.ContextDirectory );
                    mBasePackageContentFileName = GetFileName( lXmlModel, "basePackageContent", lXmlConfig.ContextDirectory );
                }
            }
        }
        
        public bool TryGetDebugSetting( string key, out string value )
        {
            return mDebugSettings.TryGetValue( key, out value );
        }
        
        public bool DebugSettingEquals( string key, string value )
        {
            // Comparison is ordinal and case-sensitive; an absent key never equals anything, not
            // even null.
            return mDebugSettings.TryGetValue( key, out var lValue ) && value == lValue;
        }
        
        /// <summary>
        /// XML schema (XSD) the model XML of the base package is validated against, or null if none is configured.
        /// </summary>
        public string GetXmlModelSchemaFileName()
        {
            return mXmlModelSchemaFileName;
        }

        /// <summary>
        /// Model XML (.icemodel) of the development base package, or null if none is configured.
        /// </summary>
        public string GetBasePackageManifestFileName()
        {
            return mBasePackageManifestFileName;
        }

        /// <summary>
        /// Data XML (.icedata) with the objects of the development base package, or null if none is configured.
        /// </summary>
        public string GetBasePackageContentFileName()
        {
            return mBasePackageContentFileName;
        }

        private static string GetFileName( System.Xml.XmlElement xeXmlModel, string attributeName, string contextDirectory )
        {
            string lFileName = xeXmlModel.GetAttribute( attributeName );
            return string.IsNullOrEmpty( lFileName ) ? null : System.IO.Path.Combine( contextDirectory ?? "", lFileName );
        }

        private Dictionary<string, string> mDebugSettings = new Dictionary<string, string>();
        private string mXmlModelSchemaFileName;
        private string mBasePackageManifestFileName;
        private string mBasePackageContentFileName;
    }
}
