/*
 * Turns an attribute into a value for SQL by letting each loaded value plugin, in order, replace
 * the attribute's own value. Initialize hands every plugin the repository first.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain.Analytics.DataWarehouse.ExtensionMethods;
using RaltaDor.IceNet.Domain.Analytics.DataWarehouse.Plugins;
using RaltaDor.IceNet.Domain.Analytics.DataWarehouse.Schema;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse
{
    public class AttributesEvaluator
    {
        public void Initialize(IDatabaseRepository repository)
        {
            foreach (var valuePlugin in PluginLoader.ValuePlugins)
            {
                valuePlugin.Initialize(repository);
            }
        }

        public object GetValue(Attribute attribute, AttrColumn attrColumn)
        {
            object value = attribute.Value;

            object newValue = null;
            // The first plugin that returns true wins and later plugins are not asked. If none
            // does, attribute.Value is kept. Either result passes through ToSqlValue.
            foreach (var valuePlugin in PluginLoader.ValuePlugins)
            {
                if (valuePlugin.TryGetValue(attribute, attrColumn, out newValue))
                {
                    value = newValue;
                    break;
                }
            }

            return value.ToSqlValue();
        }
    }
}
