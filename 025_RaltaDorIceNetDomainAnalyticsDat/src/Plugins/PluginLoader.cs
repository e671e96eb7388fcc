/*
 * Creates the plugins named by XML elements and sorts them into two static lists shared by the
 * whole process, one for table plugins and one for value plugins. Each plugin gets its own element
 * to configure itself before it is added. Constructing a PluginLoader replaces both lists with
 * empty ones, so plugins loaded by an earlier loader are dropped.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.Plugins
{
    public class PluginLoader
    {
        Dictionary<string, XmlElement> PluginConfigs = new Dictionary<string, XmlElement>();
        List<Type> m_tablePluginTypes;
        List<Type> m_valuePluginTypes;

        static public List<ITablePlugin> TablePlugins { get; private set; }
        static public List<IValuePlugin> ValuePlugins { get; private set; }

        public PluginLoader()
        {
            m_tablePluginTypes = new List<Type>();
            m_valuePluginTypes = new List<Type>();
            TablePlugins = new List<ITablePlugin>();
            ValuePlugins = new List<IValuePlugin>();
        }

        public void Load(List<XmlElement> xePlugins)
        {
            foreach (XmlElement xePlugin in xePlugins)
            {
                var obj = ReflectionUtils.CreateInstance<object>(xePlugin.GetAttribute("Class"));
                // The table check runs first, so a class that implements both interfaces is
                // registered only as a table plugin.
                if (obj is ITablePlugin)
                {
                    ITablePlugin plugin = (ITablePlugin)obj;
                    plugin.LoadConfig(xePlugin);
                    TablePlugins.Add(plugin);
                }
                else if (obj is IValuePlugin)
                {
                    IValuePlugin plugin = (IValuePlugin)obj;
                    plugin.LoadConfig(xePlugin);
                    ValuePlugins.Add(plugin);
                }
                else
                {
                    // Plugins created before the failing element stay in the lists; the elements
                    // after it are not loaded.
                    throw new Exception("Error. Unrecognized plugin type.");
                }
            }
        }
    }
}
