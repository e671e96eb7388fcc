using System.Collections.Generic;
using System.Xml;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Domain.Analytics.DataWarehouse.Schema;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse
{
    /// <summary>
    /// A warehouse table: its name, its kind as the schema script names it ("Object", "Relationship",
    /// a plug-in's own) and its columns in order. The schema tables of icedw and the tables of the table
    /// plug-ins derive from it.
    /// </summary>
    public class BaseTable
    {
        public string Name;
        public string Type;
        public List<BaseColumn> Columns = new List<BaseColumn>();
    }

    /// <summary>
    /// Kind of a log message: Info, Warn and Error go to the console and the log, ConsoleOnly only to
    /// the console (progress text, without a line break).
    /// </summary>
    public enum LogType
    {
        Info,
        Warn,
        Error,
        ConsoleOnly
    }
}

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.Plugins
{
    /// <summary>
    /// A plug-in that adds tables to the warehouse (config.icedw: &lt;Plugin Class="type, assembly"&gt;):
    /// it claims object types in TryGetTable and fills its table from each chunk of objects read.
    /// </summary>
    public interface ITablePlugin
    {
        /// <summary>Reads the plug-in's own settings from its Plugin element.</summary>
        void LoadConfig(XmlElement xePlugin);

        /// <summary>Called once before the schema is built, with the ids of the object and relationship types in the warehouse.</summary>
        void Initialize(IDatabaseRepository repository, List<string> objTypeIds, List<string> relTypeIds);

        /// <summary>The plug-in's table for an object type; false when it adds none for that type.</summary>
        bool TryGetTable(string objTypeId, out BaseTable table);

        /// <summary>The rows of the plug-in's table for a chunk of objects as the repository returned them (the object id first).</summary>
        DbTable AppendAttributes(DbTable objects, BaseTable table);
    }

    /// <summary>
    /// A plug-in that replaces attribute values before they are written to the warehouse; the first
    /// plug-in that returns true decides the value.
    /// </summary>
    public interface IValuePlugin
    {
        /// <summary>Reads the plug-in's own settings from its Plugin element.</summary>
        void LoadConfig(XmlElement xePlugin);

        /// <summary>Called once before the values are read.</summary>
        void Initialize(IDatabaseRepository repository);

        /// <summary>The value to write for the attribute in that column; false leaves the attribute's own value.</summary>
        bool TryGetValue(Attribute attribute, AttrColumn attrColumn, out object value);
    }
}
