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
        
        private Dictionary<string, string> mDebugSettings = new Dictionary<string, string>();
    }
}
