/*
 * Builds a SQL Server data warehouse from the repository's object and relationship types and
 * copies their data into it. The constructor reads the configured packages once and derives table
 * schemas: one table per object type, one extra table for its TBL attributes, one per relationship
 * type, plus any tables that plugins supply for object types. The public methods are then run as
 * steps: drop and create the database, emit and run the CREATE TABLE script, fill the tables chunk
 * by chunk, add the indexes, and finally rename the database. Every step reads the schema
 * dictionaries built at construction; FillDatabase writes into tables that CreateSchema must
 * already have created.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Database.Sql;
using RaltaDor.IceNet.Domain.Analytics.DataWarehouse.ExtensionMethods;
using RaltaDor.IceNet.Domain.Analytics.DataWarehouse.Plugins;
using RaltaDor.IceNet.Domain.Analytics.DataWarehouse.Schema;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using static RaltaDor.IceNet.Domain.Analytics.DataWarehouse.ExtensionMethods.IObjTypeExtension;
using static RaltaDor.IceNet.Domain.Analytics.DataWarehouse.ExtensionMethods.IRelTypeExtension;


namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse
{
    /// <summary>
    /// Holds the table schemas derived at construction and runs each warehouse build step against
    /// the configured SQL Server database.
    /// </summary>
    public class DataWarehouseSetup : IceNetApplication
    {
        /// <summary>
        /// Rows handled by the attribute appender for the table being filled; FillDatabase resets
        /// it to zero at the start of each table, and the appender event increments it to drive
        /// progress output.
        /// </summary>
        private int m_totalRows;
        /// <summary>
        /// Runs the SQL Server side of every step: existence check, drop, create, schema script,
        /// bulk writes and single commands.
        /// </summary>
        private readonly SqlWarehouseDatabaseSetup m_sqlSetup;
        /// <summary>
        /// Adds attribute values to each chunk of raw rows before it is written, and raises an
        /// event for each processed item.
        /// </summary>
        private readonly AttributesAppender m_attrAppender;

        /// <summary>
        /// Every table that goes into the CREATE TABLE script, in creation order: for each package
        /// its object tables (each followed by its TBL table), then its relationship tables, and
        /// plugin tables last.
        /// </summary>
        private List<BaseTable> m_tables;
        private Dictionary<string, ObjTypeTableSchema> m_objTables;       // ObjTypes by Id
        private Dictionary<string, ObjTypeAttrsTableSchema> m_tblTables;  // TBL ObjTypes by Id
        private Dictionary<string, RelTypeTableSchema> m_relTables;       // RelTypes by Id

        /// <summary>
        /// For each plugin, the tables it supplied keyed by ObjType Id; FillDatabase looks chunks
        /// up here to write plugin data alongside the object table.
        /// </summary>
        private Dictionary<ITablePlugin, Dictionary<string, BaseTable>> m_pluginTables; // plugin -> tables[TypeId]


        /// <summary>
        /// Builds the SQL helper from the Config connection values, subscribes to the appender's
        /// progress event, then reads the repository once to build all schemas. The appender and
        /// Initialize both run inside one AccessRepository scope, because both read
        /// IceNetApplication.Repository, which is only open within that scope.
        /// </summary>
        public DataWarehouseSetup()
        {
            m_sqlSetup = new SqlWarehouseDatabaseSetup(Config.DatabaseServer, Config.DatabaseName, Config.User, Config.Password);
            IceNetApplication.IceNetUserName = "Administrator";  // NOTE: the forklifted schema needs to be consist allways

            m_attrAppender = new AttributesAppender();
            // Subscribed before any rows are read, so the progress counter sees every processed
            // item.
            m_attrAppender.OnProcessedItemAttrs += AttrAppender_OnProcessedItemAttrs;

            using (AccessRepository())
            {
                m_attrAppender.Initialize(IceNetApplication.Repository);
                Initialize();
            }
        }

        /// <summary>
        /// Rebuilds all schema collections from scratch and fills them from Config.Packages, then
        /// asks each plugin for extra tables. A table or column whose name matches an existing one,
        /// ignoring case, is skipped with a warning, so the first type to claim a name keeps it. An
        /// ObjType Id or RelType Id can only be added once to its dictionary; a second add of the
        /// same Id would throw.
        /// </summary>
        private void Initialize()
        {
            m_tables = new List<BaseTable>();
            m_objTables = new Dictionary<string, ObjTypeTableSchema>();
            m_tblTables = new Dictionary<string, ObjTypeAttrsTableSchema>();
            m_relTables = new Dictionary<string, RelTypeTableSchema>();
            m_pluginTables = new Dictionary<ITablePlugin, Dictionary<string, BaseTable>>();

            // Packages are read in Config order, and that order also decides which type wins when
            // two table names collide.
            foreach (var packageName in Config.Packages)
            {
                // A package name the repository does not know is logged and skipped; the rest of
                // the packages still get processed.
                if (IceNetApplication.Repository.TryGetPackageByName(packageName, out var package) == false)
                {
                    Logger.Warn(@"*** Package [" + packageName + "] not found.");
                    continue;
                }

                var objTypes = new List<IObjType>();
                var relTypes = new List<IRelType>();
                // With no include list of either kind for a package, everything in it is taken.
                // With either list present, only the named types are taken; for example, a package
                // that lists only ObjTypes contributes no RelTypes at all.
                if (!Config.PackageIncludeObjTypes.ContainsKey(packageName) && !Config.PackageIncludeRelTypes.ContainsKey(packageName))
                {
                    Logger.Info("Included all from Package {0}", packageName);
                    relTypes.AddRange(package.GetRelTypes());
                    // IsAbstractExcluded filters abstract ObjTypes only in the take-all case;
                    // named includes are added even when abstract.
                    if (Config.IsAbstractExcluded)
                    {
                        objTypes.AddRange(package.GetObjTypes().Where(o => o.IsAbstract == false));
                    }
                    else
                    {
                        objTypes.AddRange(package.GetObjTypes());
                    }
                }
                else
                {
                    // Included names are looked up across the whole repository, not inside the
                    // package, and a name that is not found is dropped without a log line.
                    if (Config.PackageIncludeObjTypes.ContainsKey(packageName))
                    {
                        foreach (var otName in Config.PackageIncludeObjTypes[packageName])
                        {
                            if (IceNetApplication.Repository.TryGetObjTypeByName(otName, out var objType))
                            {
                                Logger.Info("Included ObjType {0}", objType.Name);
                                objTypes.Add(objType);
                            }
                        }
                    }
                    if (Config.PackageIncludeRelTypes.ContainsKey(packageName))
                    {
                        foreach (var rtName in Config.PackageIncludeRelTypes[packageName])
                        {
                            if (IceNetApplication.Repository.TryGetRelTypeByName(rtName, out var relType))
                            {
                                Logger.Info("Included RelType {0}", relType.Name);
                                relTypes.Add(relType);
                            }
                        }
                    }
                }

                // Exclusions apply after inclusion, so a type that is both included and excluded
                // is left out.
                foreach (var objType in objTypes)
                {
                    if (Config.ExcludeObjTypes.Contains(objType.Name))
                    {
                        Logger.Info("Excluded ObjType {0}", objType.Name);
                        continue;
                    }
                    // The table schema records whether the repository reports the type as
                    // extended; later that flag decides whether columns can be marked as indexed.
                    var tableSchema = new ObjTypeTableSchema(objType, IceNetApplication.Repository.IsExtended(objType));
                    // The name check runs over m_tables, which spans all packages handled so far,
                    // so a collision with a type from an earlier package also causes a skip.
                    if (m_tables.Any(table => table.Name.Equals(tableSchema.Name, StringComparison.OrdinalIgnoreCase)))
                    {
                        Logger.Warn("*** Warning: skipping duplicated name [{0}] in package [{1}]. Add naming resolution or exclude object type.", objType.GetTableName(), package.Name);
                        continue;
                    }

                    // The table is registered in both the ordered list (for the script) and the Id
                    // dictionary (for keys, indexes and filling).
                    m_tables.Add(tableSchema);
                    m_objTables.Add(objType.Id, tableSchema);

                    // Add attributes
                    var attrDefs = objType.GetAttrDefs(true);
                    // Passing true to GetAttrDefs lets this loop and the TBL loop below both work
                    // from one set. Attributes stored as tables go to the separate TBL table, not
                    // to columns here.
                    foreach (var attrDef in attrDefs.Where(attrDef => attrDef.StorageType != AttrStorageType.Table))  // skip TBL attribute
                    {
                        // The exclude key is the type name joined to the attribute name with no
                        // separator, e.g. type "Part" and attribute "Weight" are matched as
                        // "PartWeight".
                        if (Config.ExcludeObjAttrDefs.Contains(objType.Name + attrDef.Name))
                        {
                            Logger.Info("Excluded AttrDef {0}", attrDef.Name);
                            continue;
                        }
                        var attrColumn = new AttrColumn(objType, attrDef);

                        // Column names are compared ignoring case against columns already on this
                        // table, including any the schema adds on its own, so an attribute that
                        // matches one of those is skipped.
                        if (tableSchema.Columns.Any(c => c.Name.Equals(attrColumn.Name, StringComparison.OrdinalIgnoreCase)))
                        {
                            Logger.Warn("*** Warning: skipping duplicated attribute name [{0}] in object type [{1}]. Add naming resolution or exclude attribute type. Remeber that some attribute names are reserved.", attrDef.Name, objType.Name);
                            continue;
                        }

                        // A column is only flagged as indexed when the table is extended and the
                        // repository also reports the attribute as indexed.
                        attrColumn.IsIndexed = tableSchema.IsExtended && IceNetApplication.Repository.IsIndexed(attrDef);
                        tableSchema.Columns.Add(attrColumn);
                    }

                    // Add TBL attribute tables
                    if (attrDefs.Any(attrDef => attrDef.StorageType == AttrStorageType.Table))
                    {
                        // One TBL table per object type holds all of its table-stored attributes;
                        // it is created as soon as any such attribute exists, before the exclude
                        // checks below.
                        var tblTableSchema = new ObjTypeAttrsTableSchema(objType, IceNetApplication.Repository.IsExtended(objType));
                        m_tables.Add(tblTableSchema);
                        m_tblTables.Add(objType.Id, tblTableSchema);

                        // Add table attribute columns
                        foreach (var attrDef in attrDefs.Where(attrDef => attrDef.StorageType == AttrStorageType.Table))  // TBL attribute
                        {
                            // Uses the same type-name-plus-attribute-name exclude key as the plain
                            // attributes.
                            if (Config.ExcludeObjAttrDefs.Contains(objType.Name + attrDef.Name))
                            {
                                Logger.Info("Excluded AttrDef {0}", attrDef.Name);
                                continue;
                            }
                            var attrColumn = new AttrColumn(objType, attrDef);

                            // Duplicate checks here only compare against columns of this TBL
                            // table.
                            if (tblTableSchema.Columns.Any(c => c.Name.Equals(attrColumn.Name, StringComparison.OrdinalIgnoreCase)))
                            {
                                Logger.Warn("*** Warning: skipping duplicated table attribute name [{0}] in object type [{1}]. Add naming resolution or exclude attribute type. Remeber that some attribute names are reserved.", attrDef.Name, objType.Name);
                                continue;
                            }

                            attrColumn.IsIndexed = tblTableSchema.IsExtended && IceNetApplication.Repository.IsIndexed(attrDef);
                            tblTableSchema.Columns.Add(attrColumn);
                        }
                    }

                }

                // Relationship types go through the same exclude, name-collision and column steps
                // as object types, but all their attributes become plain columns.
                foreach (var relType in relTypes)
                {
                    if (Config.ExcludeRelTypes.Contains(relType.Name))
                    {
                        Logger.Info("Excluded RelType {0}", relType.Name);
                        continue;
                    }
                    // As with object tables, the extended flag later decides whether columns can
                    // be marked as indexed.
                    var tableSchema = new RelTypeTableSchema(relType, IceNetApplication.Repository.IsExtended(relType));
                    // Relationship tables are checked against every table collected so far,
                    // including the object tables of this package.
                    if (m_tables.Any(table => table.Name.Equals(tableSchema.Name, StringComparison.OrdinalIgnoreCase)))
                    {
                        Logger.Warn("*** Warning: skipping duplicated name [{0}] in package [{1}]. Add naming resolution or exclude relationship type.", relType.GetTableName(), package.Name);
                        continue;
                    }

                    m_tables.Add(tableSchema);
                    m_relTables.Add(relType.Id, tableSchema);

                    // Add attributes
                    foreach (var attrDef in relType.GetAttrDefs())
                    {
                        // RelType attribute excludes use their own Config list, keyed by RelType
                        // name joined to attribute name.
                        if (Config.ExcludeRelAttrDefs.Contains(relType.Name + attrDef.Name))
                        {
                            Logger.Info("Excluded RelAttrDef {0}", attrDef.Name);
                            continue;
                        }
                        var attrColumn = new AttrColumn(relType, attrDef);

                        // Compared ignoring case against columns already on this relationship
                        // table.
                        if (tableSchema.Columns.Any(c => c.Name.Equals(attrColumn.Name, StringComparison.OrdinalIgnoreCase)))
                        {
                            Logger.Warn("*** Warning: skipping duplicated attribute name [{0}] in relationship [{1}]. Add naming resolution or exclude attribute type. Remeber that some attribute names are reserved.", attrDef.Name, relType.Name);
                            continue;
                        }

                        // Same rule as object attributes: indexed only on extended tables whose
                        // attribute the repository reports as indexed.
                        attrColumn.IsIndexed = tableSchema.IsExtended && IceNetApplication.Repository.IsIndexed(attrDef);
                        tableSchema.Columns.Add(attrColumn);
                    }
                }
            }

            // Add plugin tables
            foreach (var tablePlugin in PluginLoader.TablePlugins)
            {
                // Plugins run after every package, so they receive the complete lists of included
                // ObjType and RelType Ids.
                tablePlugin.Initialize(IceNetApplication.Repository, m_objTables.Keys.ToList(), m_relTables.Keys.ToList());
                m_pluginTables.Add(tablePlugin, new Dictionary<string, BaseTable>());

                // check objects
                foreach (var objTypeId in m_objTables.Keys)
                {
                    // Only ObjType Ids are offered to the plugin; a plugin table goes into
                    // m_tables so it is created, and into m_pluginTables so FillDatabase writes it
                    // alongside its object type.
                    if (tablePlugin.TryGetTable(objTypeId, out var table))
                    {
                        m_pluginTables[tablePlugin].Add(objTypeId, table);
                        m_tables.Add(table);
                    }
                }
            }
        }

        /// <summary>
        /// Counts each processed item for the current table and rewrites the console progress line
        /// every 1000 rows, e.g. at 1000, 2000, 3000.
        /// </summary>
        private void AttrAppender_OnProcessedItemAttrs(object sender, EventArgs e)
        {
            m_totalRows++;
            if (m_totalRows % 1000 == 0)
            {
                Logger.ConsoleClearLine();
                Logger.Console("...processing row {0}", m_totalRows);
            }
        }

        /// <summary>
        /// Returns the full CREATE script: all tables in m_tables, then primary keys added by ALTER
        /// TABLE for object, TBL and relationship tables, then the fixed FileVersion and Folder
        /// tables when enabled. Plugin tables and the two special tables get no key here; the
        /// special tables get theirs in FillDatabase after loading.
        /// </summary>
        public string GetSqlSchema()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("-- -----------------------------------------------");
            foreach (var table in m_tables)
            {
                var tableName = table.Name;
                sb.AppendLine("-- " + table.Type + " Table [" + tableName + "]");
                sb.AppendLine("CREATE TABLE [" + tableName + "] (");
                foreach (var column in table.Columns)
                {
                    // Base columns the schema adds are NOT NULL; attribute and relationship
                    // columns carry no constraint, so they accept NULL.
                    var columnConstraint = "NOT NULL";
                    if (column is AttrColumn || column is RelColumn)
                    {
                        columnConstraint = "";
                    }
                    sb.AppendLine("   [" + column.Name + "] " + column.SqlType + " " + columnConstraint + ",");
                }
                sb.AppendLine(")");
                sb.AppendLine();
            }

            // ObjType, TBL and RelType tables have different Id(s)
            foreach (var tableShema in m_objTables.Values)
            {
                // With field prefixes on, key columns carry the type's short name, e.g. a short
                // name "Doc" gives "DocId".
                var id = "Id";
                if (Config.IsFieldPrefixEnabled)
                {
                    id = $"{tableShema.ObjTypeShortName}Id";
                }
                var tableName = tableShema.Name;
                sb.AppendLine("-- Object Table [" + tableName + "]");
                sb.AppendLine("ALTER TABLE [" + tableName + "]");
                sb.AppendLine("   ADD CONSTRAINT PK_" + tableName);
                sb.AppendLine("   PRIMARY KEY CLUSTERED (" + id + ");");
                sb.AppendLine();
            }
            foreach (var tableShema in m_tblTables.Values)
            {
                // TBL tables hold one row per attribute row of an item, so their key is the pair
                // of item Id and row, e.g. "DocId,DocRow" with prefixes on.
                var id = "Id,Row";
                if (Config.IsFieldPrefixEnabled)
                {
                    id = $"{tableShema.ObjTypeShortName}Id,{tableShema.ObjTypeShortName}Row";
                }
                var tableName = tableShema.Name;
                sb.AppendLine("-- TableAttrs Table [" + tableName + "]");
                sb.AppendLine("ALTER TABLE [" + tableName + "]");
                sb.AppendLine("   ADD CONSTRAINT PK_" + tableName);
                sb.AppendLine("   PRIMARY KEY CLUSTERED (" + id + ");");
                sb.AppendLine();
            }
            foreach (var tableShema in m_relTables.Values)
            {
                var id = "Id";
                if (Config.IsFieldPrefixEnabled)
                {
                    id = $"{tableShema.RelTypeShortName}Id";    // avoid conflicts like Object "CategoryId" and RelType "CategoryId"
                }
                var tableName = tableShema.Name;
                sb.AppendLine("-- Relationship Table [" + tableName + "]");
                sb.AppendLine("ALTER TABLE [" + tableName + "]");
                sb.AppendLine("   ADD CONSTRAINT PK_" + tableName);
                sb.AppendLine("   PRIMARY KEY CLUSTERED (" + id + ");");
                sb.AppendLine();
            }

            // These two tables have fixed layouts; FillDatabase redefines the loaded columns in
            // exactly this order before writing.
            if (Config.SpecialTableFile)
            {
                sb.AppendLine("-- Files Table [FileVersion]");
                sb.AppendLine("CREATE TABLE [FileVersion] (");
                sb.AppendLine("   [ObjectId] BIGINT NOT NULL,");
                sb.AppendLine("   [Version] BIGINT NOT NULL,");
                sb.AppendLine("   [Description] NVARCHAR(256) NOT NULL,");
                sb.AppendLine("   [FileName] NVARCHAR(256) NOT NULL,");
                sb.AppendLine("   [CreatedBy] NVARCHAR(256) NOT NULL,");
                sb.AppendLine("   [CreatedOn] DATETIME NOT NULL,");
                sb.AppendLine("   [ChangedBy] NVARCHAR(256) NOT NULL,");
                sb.AppendLine("   [ChangedOn] DATETIME NOT NULL,");
                sb.AppendLine("   [ContentId] BIGINT NOT NULL,");
                sb.AppendLine("   [ContentUuid] VARCHAR(64) NOT NULL,");
                sb.AppendLine("   [VaultId] BIGINT NOT NULL,");
                sb.AppendLine("   [VaultName] VARCHAR(128) NOT NULL,");
                sb.AppendLine("   [ContentSize] BIGINT NOT NULL,");
                sb.AppendLine("   [ContentHash] VARCHAR(40) NOT NULL,");
                sb.AppendLine("   [ContentCreatedBy] NVARCHAR(256) NOT NULL,");
                sb.AppendLine("   [ContentCreatedOn] DATETIME NOT NULL,");
                sb.AppendLine("   [ContentChangedBy] NVARCHAR(256) NOT NULL,");
                sb.AppendLine("   [ContentChangedOn] DATETIME NOT NULL");
                sb.AppendLine(")");
                sb.AppendLine();
            }
            if (Config.SpecialTableFolder)
            {
                sb.AppendLine("-- Folder Table [Folder]");
                sb.AppendLine("CREATE TABLE [Folder] (");
                sb.AppendLine("   [Id] BIGINT NOT NULL,");
                sb.AppendLine("   [Name] NVARCHAR(256) NOT NULL,");
                sb.AppendLine("   [Description] NVARCHAR(256) NOT NULL,");
                sb.AppendLine("   [ParentId] BIGINT,");
                sb.AppendLine("   [CreatedBy] NVARCHAR(256) NOT NULL,");
                sb.AppendLine("   [CreatedOn] DATETIME NOT NULL,");
                sb.AppendLine("   [ChangedBy] NVARCHAR(256) NOT NULL,");
                sb.AppendLine("   [ChangedOn] DATETIME NOT NULL");
                sb.AppendLine(")");
                sb.AppendLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns, as one script, the same index commands that CreateIndexes runs table by table.
        /// </summary>
        public string GetSqlIndexes()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("-- -----------------------------------------------");
            foreach (var tableSchema in m_objTables.Values)
            {
                sb.Append(GetObjTypeTableIndexCmd(tableSchema));
            }

            foreach (var tableSchema in m_tblTables.Values)
            {
                sb.Append(GetObjTypeAttrsTableIndexCmd(tableSchema));
            }

            foreach (var tableSchema in m_relTables.Values)
            {
                sb.Append(GetRelTypeTableIndexCmd(tableSchema));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Emits an index for each attribute column whose full attribute name is listed in
        /// Config.IndexObjAttrDefs; when no column matches, only two blank lines come back.
        /// </summary>
        private string GetObjTypeTableIndexCmd(ObjTypeTableSchema tableSchema)
        {
            StringBuilder sb = new StringBuilder();
            var tableName = tableSchema.Name;

            // create indexes defined in config
            foreach (var column in tableSchema.Columns.Where(c => c is AttrColumn))
            {
                // The Where filter above guarantees this cast succeeds.
                var attrColumn = (AttrColumn)column;
                if (Config.IndexObjAttrDefs.Contains(attrColumn.AttrDefFullName))
                {
                    var indexCmd = "CREATE INDEX IX_" + attrColumn.Name + " ON " + tableName + " (" + attrColumn.Name + ");";
                    sb.AppendLine(indexCmd);
                }
            }
            sb.AppendLine();
            sb.AppendLine();
            return sb.ToString();
        }

        /// <summary>
        /// Same as the object table version, applied to a TBL table's attribute columns and the
        /// same IndexObjAttrDefs list.
        /// </summary>
        private string GetObjTypeAttrsTableIndexCmd(ObjTypeAttrsTableSchema tableSchema)
        {
            StringBuilder sb = new StringBuilder();
            var tableName = tableSchema.Name;

            // create indexes defined in config
            foreach (AttrColumn column in tableSchema.Columns.Where(c => c is AttrColumn))
            {
                // The typed foreach casts each filtered column to AttrColumn, so no further cast
                // is needed.
                var attrColumn = column;
                if (Config.IndexObjAttrDefs.Contains(attrColumn.AttrDefFullName))
                {
                    var indexCmd = "CREATE INDEX IX_" + attrColumn.Name + " ON " + tableName + " (" + attrColumn.Name + ");";
                    sb.AppendLine(indexCmd);
                }
            }
            sb.AppendLine();
            sb.AppendLine();
            return sb.ToString();
        }

        /// <summary>
        /// Always indexes both ends of the relationship, then adds indexes for attribute columns
        /// listed in Config.IndexRelAttrDefs.
        /// </summary>
        private string GetRelTypeTableIndexCmd(RelTypeTableSchema tableSchema)
        {
            StringBuilder sb = new StringBuilder();
            var tableName = tableSchema.Name;
            var fromId = "FromId";
            var toId = "ToId";
            // Column names follow the same prefix rule as GetSqlSchema, e.g. short name "Uses"
            // gives "UsesFromId" and "UsesToId"; index names use the short name either way.
            if (Config.IsFieldPrefixEnabled)
            {
                fromId = $"{tableSchema.RelTypeShortName}FromId";
                toId = $"{tableSchema.RelTypeShortName}ToId";
            }

            sb.AppendLine("CREATE INDEX IX_" + tableSchema.RelTypeShortName + "_FromId ON " + tableName + " (" + fromId + ");");
            sb.AppendLine("CREATE INDEX IX_" + tableSchema.RelTypeShortName + "_ToId ON " + tableName + " (" + toId + ");");

            // create attr indexes defined in config
            foreach (var column in tableSchema.Columns.Where(c => c is AttrColumn))
            {
                var attrColumn = (AttrColumn)column;
                // Matches against the RelType list, not the one used for object attributes.
                if (Config.IndexRelAttrDefs.Contains(attrColumn.AttrDefFullName))
                    {
                    var indexCmd = "CREATE INDEX IX_" + attrColumn.Name + " ON " + tableName + " (" + attrColumn.Name + ");";
                    sb.AppendLine(indexCmd);
                }
            }

            sb.AppendLine();
            sb.AppendLine();
            return sb.ToString();
        }

        /// <summary>
        /// Only drops when the named database exists, so running against a fresh server does not
        /// fail.
        /// </summary>
        public void DropDatabase(string databaseName)
        {
            if (m_sqlSetup.ExistsDatabase(databaseName))
            {
                Logger.Info("Drop existing database {0}", databaseName);
                m_sqlSetup.DropDatabase();
            }
        }

        /// <summary>
        /// Passes Config.DatabaseLogins so the new database is created with those logins.
        /// </summary>
        public void CreateDatabase(string databaseName)
        {
            Logger.Info("Create database {0}", databaseName);
            m_sqlSetup.CreateDatabase(databaseName, Config.DatabaseLogins);
        }

        /// <summary>
        /// Generates the script from the schemas built at construction and runs it in the named
        /// database.
        /// </summary>
        public void CreateSchema(string databaseName)
        {
            Logger.Info("Create database {0}", databaseName);
            m_sqlSetup.CreateSchema(databaseName, GetSqlSchema());
        }

        /// <summary>
        /// Copies data table by table: object types with their TBL and plugin tables, then
        /// relationship types, then the optional FileVersion and Folder tables. Each type is read
        /// in chunks; the last row's first column becomes minId for the next request, and the loop
        /// repeats while a full chunk came back. For example, with a chunk size of 1000 and 2500
        /// rows, reads return 1000, 1000 and 500 rows; with exactly 2000 rows a third read returns
        /// 0 rows and nothing more is written.
        /// </summary>
        public void FillDatabase(string databaseName)
        {
            // One chunk size drives every table; a read shorter than it ends that table.
            var chunkRadius = Config.ChunkSizeAttributes;
            int nRead;
            long minId;
            DbTable table;

            // ObjType tables
            foreach (var tableSchema in m_objTables.Values)
            {
                // Each table starts from minId -1 and a zeroed progress counter.
                minId = -1;
                var tableName = tableSchema.Name;
                m_totalRows = 0;

                Logger.Info("Insert into table {0}", tableName);

                // Fill object table with one type
                do
                {
                    // Each chunk opens its own repository scope, and the repository is discarded
                    // after every chunk that was written.
                    using (AccessRepository())
                    {
                        // Set inside every scope, before the read, on the repository instance that
                        // scope provides.
                        IceNetApplication.Repository.CommandTimeout = 3600;
                        // Returns raw object rows for one type starting after minId; attribute
                        // values are added by the appender below.
                        table = IceNetApplication.Repository.GetObjects(tableSchema.ObjTypeId, minId, chunkRadius);
                        nRead = table.Rows.Count;
                        if (nRead > 0)
                        {
                            // Object Ids come back as text in the first column and are parsed;
                            // relationship, file and folder Ids below are read as longs directly.
                            minId = long.Parse((string)table.Rows[nRead - 1].Items[0]);
                            var tempDataTable = m_attrAppender.AppendObjAttrs(IceNetApplication.Repository, table, tableSchema);
                            m_sqlSetup.WriteToDatabase(databaseName, tempDataTable.ToDataTable(tableName));
                            
                            // The TBL and plugin writes reuse the same chunk of raw object rows,
                            // so their data stays aligned with the object table chunk by chunk.
                            if (m_tblTables.ContainsKey(tableSchema.ObjTypeId))  // write TBL attributes
                            {
                                var tempDataTableTbl = m_attrAppender.AppendTblAttrs(IceNetApplication.Repository, table, m_tblTables[tableSchema.ObjTypeId]);
                                m_sqlSetup.WriteToDatabase(databaseName, tempDataTableTbl.ToDataTable(m_tblTables[tableSchema.ObjTypeId].Name));
                            }
                            // Only plugins that supplied a table for this ObjType Id write
                            // anything.
                            foreach (var tablePlugin in m_pluginTables.Keys)    // write plugin attributes
                            {
                                if (m_pluginTables[tablePlugin].ContainsKey(tableSchema.ObjTypeId))
                                {
                                    var tempDataTablePlugin = tablePlugin.AppendAttributes(table, m_pluginTables[tablePlugin][tableSchema.ObjTypeId]);
                                    m_sqlSetup.WriteToDatabase(databaseName, tempDataTablePlugin.ToDataTable(m_pluginTables[tablePlugin][tableSchema.ObjTypeId].Name));
                                }
                            }
                            // Runs only when rows were read; an empty final chunk leaves the scope
                            // without discarding.
                            IceNetApplication.DiscardCurrentRepository();
                        }
                    }
                } while (nRead == chunkRadius);
                
                Logger.ConsoleClearLine();
            }

            // RelType tables
            foreach (var tableSchema in m_relTables.Values)
            {
                // Relationship tables follow the same chunk loop, with no TBL or plugin tables.
                minId = -1;
                var tableName = tableSchema.Name;
                m_totalRows = 0;

                Logger.Info("Insert into table {0}", tableName);

                // Fill rel table with one type
                do
                {
                    using (AccessRepository())
                    {
                        IceNetApplication.Repository.CommandTimeout = 3600;
                        // The extended flag is passed so the repository reads the relationship
                        // rows that match that form.
                        table = IceNetApplication.Repository.GetRelationships(tableSchema.RelTypeId, tableSchema.IsExtended, minId, chunkRadius);
                        nRead = table.Rows.Count;
                        if (nRead > 0)
                        {
                            // Assumes the first column holds the relationship Id as a long.
                            minId = (long)table.Rows[nRead - 1].Items[0];  // id is always 1st
                            var tempDataTable = m_attrAppender.AppendRelAttrs(IceNetApplication.Repository, table, tableSchema);
                            m_sqlSetup.WriteToDatabase(databaseName, tempDataTable.ToDataTable(tableName));
                            
                            IceNetApplication.DiscardCurrentRepository();
                        }
                    }
                } while (nRead == chunkRadius);

                Logger.ConsoleClearLine();
            }

            // write other tables, only if they exist
            if (Config.SpecialTableFile)
            {
                // File versions are paged on the pair (ObjectId, Version), so a single object with
                // many versions can span chunk boundaries without losing rows.
                minId = -1;
                // Starts at -1 together with minId; both are taken from the last row of each
                // chunk.
                var minVersion = -1L;
                var tableName = "FileVersion";
                m_totalRows = 0;

                Logger.Info("Insert into table {0}", tableName);

                do
                {
                    using (AccessRepository())
                    {
                        IceNetApplication.Repository.CommandTimeout = 3600;
                        // Both cursor values are passed so the next chunk resumes after the last
                        // (ObjectId, Version) read.
                        table = IceNetApplication.Repository.GetFiles(minId, minVersion, chunkRadius);
                        nRead = table.Rows.Count;
                        if (nRead > 0)
                        {
                            // The cursor is read before the columns are replaced, using positions
                            // 0 and 1 of the last row.
                            minId = (long)table.Rows[nRead - 1].Items[0];  // ObjectId always 1st
                            minVersion = (long)table.Rows[nRead - 1].Items[1];  // Version always 2nd
                            // Columns are replaced with fixed names and types matching the
                            // FileVersion CREATE TABLE in GetSqlSchema, so the write maps by that
                            // layout.
                            table.Columns.Clear();
                            table.Columns.AddRange(new List<DbTableColumn> {
                                new DbTableColumn("ObjectId", AttrValueType.Integer),
                                new DbTableColumn("Version", AttrValueType.Integer),
                                new DbTableColumn("Description", AttrValueType.String),
                                new DbTableColumn("FileName", AttrValueType.String),
                                new DbTableColumn("CreatedBy", AttrValueType.String),
                                new DbTableColumn("CreatedOn", AttrValueType.DateTime),
                                new DbTableColumn("ChangedBy", AttrValueType.String),
                                new DbTableColumn("ChangedOn", AttrValueType.DateTime),
                                new DbTableColumn("ContentId", AttrValueType.Integer),
                                new DbTableColumn("ContentUuid", AttrValueType.String),
                                new DbTableColumn("VaultId", AttrValueType.Integer),
                                new DbTableColumn("VaultName", AttrValueType.String),
                                new DbTableColumn("ContentSize", AttrValueType.Integer),
                                new DbTableColumn("ContentHash", AttrValueType.String),
                                new DbTableColumn("ContentCreatedBy", AttrValueType.String),
                                new DbTableColumn("ContentCreatedOn", AttrValueType.DateTime),
                                new DbTableColumn("ContentChangedBy", AttrValueType.String),
                                new DbTableColumn("ContentChangedOn", AttrValueType.DateTime),
                            });

                            // Written directly, since this table has no attributes to append.
                            m_sqlSetup.WriteToDatabase(databaseName, table.ToDataTable(tableName));

                            IceNetApplication.DiscardCurrentRepository();
                        }
                    }
                } while (nRead == chunkRadius);

                Logger.ConsoleClearLine();               
                
                // Keys and indexes are added after all rows are loaded, never before.
                Logger.Info("Create indexes/keys in table {0}", "FileVersion");
                using (SqlConnection connection = new SqlConnection(Config.GetConnectionString(databaseName)))
                {
                    connection.Open();
                    // The primary key is the pair (ObjectId, Version), the same pair that drives
                    // the chunking above.
                    m_sqlSetup.Execute(connection, "ALTER TABLE [FileVersion] ADD CONSTRAINT PK_File PRIMARY KEY CLUSTERED (ObjectId, Version) WITH FILLFACTOR = 100");
                    m_sqlSetup.Execute(connection, "CREATE INDEX IX_FileVersion_VaultId     ON [FileVersion] (VaultId) WITH FILLFACTOR = 100");
                    m_sqlSetup.Execute(connection, "CREATE INDEX IX_FileVersion_VaultName   ON [FileVersion] (VaultName) WITH FILLFACTOR = 100");
                    m_sqlSetup.Execute(connection, "CREATE INDEX IX_FileVersion_ContentId   ON [FileVersion] (ContentId) WITH FILLFACTOR = 100");
                    m_sqlSetup.Execute(connection, "CREATE INDEX IX_FileVersion_ContentUuid ON [FileVersion] (ContentUuid) WITH FILLFACTOR = 100");
                    m_sqlSetup.Execute(connection, "CREATE INDEX IX_FileVersion_ContentHash ON [FileVersion] (ContentHash) WITH FILLFACTOR = 100");
                }
            }
            // Folders are loaded in Id chunks, then fixed up, keyed and optionally expanded into a
            // hierarchy table.
            if (Config.SpecialTableFolder)
            {
                minId = -1;
                var tableName = "Folder";
                m_totalRows = 0;

                Logger.Info("Insert into table {0}", tableName);

                do
                {
                    using (AccessRepository())
                    {
                        IceNetApplication.Repository.CommandTimeout = 3600;
                        // Only minId is tracked, since folders are keyed by Id alone.
                        table = IceNetApplication.Repository.GetFolders(minId, chunkRadius);
                        nRead = table.Rows.Count;
                        if (nRead > 0)
                        {
                            minId = (long)table.Rows[nRead - 1].Items[0];  // Id always 1st
                            // Replaced to match the Folder CREATE TABLE order in GetSqlSchema.
                            table.Columns.Clear();
                            table.Columns.AddRange(new List<DbTableColumn> {
                                new DbTableColumn("Id", AttrValueType.Integer),
                                new DbTableColumn("Name", AttrValueType.String),
                                new DbTableColumn("Description", AttrValueType.String),
                                new DbTableColumn("ParentId", AttrValueType.Integer),
                                new DbTableColumn("CreatedBy", AttrValueType.String),
                                new DbTableColumn("CreatedOn", AttrValueType.DateTime),
                                new DbTableColumn("ChangedBy", AttrValueType.String),
                                new DbTableColumn("ChangedOn", AttrValueType.DateTime),
                            });

                            m_sqlSetup.WriteToDatabase(databaseName, table.ToDataTable(tableName));

                            IceNetApplication.DiscardCurrentRepository();
                        }
                    }
                } while (nRead == chunkRadius);

                // Runs after every folder chunk is written and before the key is added.
                using (SqlConnection connection = new SqlConnection(Config.GetConnectionString(databaseName)))
                {
                    connection.Open();
                    // The folder with Id 0 gets a NULL ParentId, leaving it with no parent in the
                    // table.
                    m_sqlSetup.Execute(connection, "UPDATE Folder SET ParentId = NULL WHERE Id = 0");
                }

                // Key and index go on after the data and the ParentId update.
                Logger.Info("Create indexes/keys in table {0}", "Folder");
                using (SqlConnection connection = new SqlConnection(Config.GetConnectionString(databaseName)))
                {
                    connection.Open();
                    m_sqlSetup.Execute(connection, "ALTER TABLE Folder ADD CONSTRAINT PK_Folder PRIMARY KEY CLUSTERED (Id) WITH FILLFACTOR = 100");
                    m_sqlSetup.Execute(connection, "CREATE INDEX IX_Folder_ParentId ON Folder (ParentId) WITH FILLFACTOR = 100");
                }

                Logger.ConsoleClearLine();


                // Needs the Folder table already loaded and keyed, since it runs after those
                // steps.
                if (Config.SpecialTableFolderNestedSet)
                {
                    Logger.Info("Insert into table FolderHierarchy, this can take a while...");
                    using (SqlConnection connection = new SqlConnection(Config.GetConnectionString(databaseName)))
                    {
                        connection.Open();
                        // The SQL text is read from a resource embedded in the assembly that holds
                        // Config, and run as one command.
                        var cmd = ReflectionUtils.GetTextResource(System.Reflection.Assembly.GetAssembly(typeof(Config)), "RaltaDor.IceNet.Domain.Analytics.DataWarehouse.FolderHierarchy.sql");
                        m_sqlSetup.Execute(connection, cmd);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same commands as GetSqlIndexes, opening a new connection for each table so each
        /// table's indexes are sent in a separate batch.
        /// </summary>
        public void CreateIndexes(string databaseName)
        {
            Logger.Info("Create indexes/keys in database {0}", databaseName);
            foreach (var tableSchema in m_objTables.Values)
            {
                var tableName = tableSchema.Name;
                Logger.Info("Create indexes/keys in table {0}", tableName);
                // A table with no configured attribute indexes still gets a connection, and
                // receives only blank lines.
                using (SqlConnection connection = new SqlConnection(Config.GetConnectionString(databaseName)))
                {
                    connection.Open();
                    m_sqlSetup.Execute(connection, GetObjTypeTableIndexCmd(tableSchema));
                }
            }
            foreach (var tableSchema in m_tblTables.Values)
            {
                var tableName = tableSchema.Name;
                Logger.Info("Create indexes/keys in table {0}", tableName);
                using (SqlConnection connection = new SqlConnection(Config.GetConnectionString(databaseName)))
                {
                    connection.Open();
                    m_sqlSetup.Execute(connection, GetObjTypeAttrsTableIndexCmd(tableSchema));
                }
            }
            foreach (var tableSchema in m_relTables.Values)
            {
                var tableName = tableSchema.Name;
                Logger.Info("Create indexes/keys in table {0}", tableName);
                using (SqlConnection connection = new SqlConnection(Config.GetConnectionString(databaseName)))
                {
                    connection.Open();
                    m_sqlSetup.Execute(connection, GetRelTypeTableIndexCmd(tableSchema));
                }
            }
        }

        /// <summary>
        /// Renames a database and its logical data and log files in place: single-user mode first,
        /// then the renames, then multi-user mode on the new name.
        /// </summary>
        public void MoveDatabase(string databaseName, string newDatabaseName)
        {
            // These paths are built from Config.DatabaseDirectory and the two names.
            var dbFilePath = System.IO.Path.Combine(Config.DatabaseDirectory, databaseName + ".mdf");
            var dbLogPath = System.IO.Path.Combine(Config.DatabaseDirectory, databaseName + ".ldf");
            var newDbFilePath = System.IO.Path.Combine(Config.DatabaseDirectory, newDatabaseName + ".mdf");
            var newDbLogPath = System.IO.Path.Combine(Config.DatabaseDirectory, newDatabaseName + ".ldf");

            // set single user mode
            var cmd1 = $"ALTER DATABASE [{databaseName}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE;";
            // Addressed to the new name because it runs after the rename.
            var cmd2 = $"ALTER DATABASE [{newDatabaseName}] SET MULTI_USER WITH ROLLBACK IMMEDIATE;";
            // Expects the logical files to be named after the database, with "_log" added for the
            // log file, e.g. "Wh" and "Wh_log" become "WhNew" and "WhNew_log".
            var cmd3 = $@"ALTER DATABASE [{databaseName}] MODIFY NAME = [{newDatabaseName}];
                                                  ALTER DATABASE [{newDatabaseName}] MODIFY FILE ( NAME = {databaseName}, NEWNAME = {newDatabaseName} );
                            					  ALTER DATABASE [{newDatabaseName}] MODIFY FILE ( NAME = {databaseName+"_log"}, NEWNAME = {newDatabaseName+"_log"} );";
            // The connection string is built for the old database name, and one connection carries
            // all three commands.
            using (SqlConnection connection = new SqlConnection(Config.GetConnectionString(databaseName)))
            {
                connection.Open();
                Logger.Info("Move database {0} to {1}", databaseName, newDatabaseName);
                Logger.Info(1, "Set single mode");
                // ROLLBACK IMMEDIATE ends other sessions so the rename is not blocked by them.
                m_sqlSetup.Execute(connection, cmd1);
                Logger.Info(1, "Rename database and logical files");
                // Must run while in single-user mode, after cmd1.
                m_sqlSetup.Execute(connection, cmd3);
                Logger.Info(1, "Set multi mode");
                // Restores multi-user access once the rename is done.
                m_sqlSetup.Execute(connection, cmd2);
            }
        }

    }
}
