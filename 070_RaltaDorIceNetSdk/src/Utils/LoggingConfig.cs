using System.Collections.Generic;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// The logging component: &lt;appender name file/&gt; entries override the file of the log4net
    /// FileAppender of that name.
    /// </summary>
    [ConfigComponent(Section = "logging", IsValidWithDefault = true)]
    public class LoggingConfig : XmlConfigBase<LoggingConfig>
    {
        public readonly Dictionary<string, string> AppenderFiles = new Dictionary<string, string>();

        protected override void Load()
        {
            IceNetConfig.ComponentConfigXml configXml;
            if (IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out configXml))
            {
                foreach (System.Xml.XmlElement xe in configXml.ConfigXml.SelectNodes("appender"))
                {
                    AppenderFiles[XmlUtils.GetRequiredAttribute(xe, "name")] = XmlUtils.GetRequiredAttribute(xe, "file");
                }
            }
        }
    }
}
