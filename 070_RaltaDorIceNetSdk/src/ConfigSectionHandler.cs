/*
 * Lets a configuration section be read without parsing it: the handler gives callers the section's
 * raw XML node.
 */
using System.Xml;
using System.Configuration;

namespace RaltaDor.IceNet.Sdk
{
    public class ConfigSectionHandler : IConfigurationSectionHandler
    {
		public ConfigSectionHandler()
		{}
		
		public object Create(object parent, object configContext, XmlNode section)
		{
		    // The node is returned as is, so each caller reading this section does its own
		    // parsing.
		    return section;
		}
    }
}
