/*
 * Runs a precompiled find query and turns the reader rows into a DbTable whose columns follow
 * query.Fields, with one typed value per field. Execute picks the SQL text by the SkipAuthCheck
 * flag, binds parameters through the parameters object, then reads rows in one of three
 * near-identical branches chosen by the database family. Within a row, a reader cursor walks the
 * result columns while fieldIndex walks the fields, because an Object field spans eleven columns
 * and every other field spans one. After reading, ApplyExtendedRelTypePrefix rewrites relationship
 * ids of extended rel types, and object records are resolved only when some row held one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Data;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Sdk;
using RaltaDor.IceNet.CoreImpl.Sdk.Database.Query;
using System.Text;
namespace RaltaDor.IceNet.CoreImpl.Base.Database.Query.Sql;

/// <summary>
/// Execute and ApplyExtendedRelTypePrefix never assign these fields, so one instance can be
/// executed repeatedly with different parameter sets.
/// </summary>
internal class FindCompiledQuery : ICompiledQueryImpl {
    /// <summary>
    /// The same logger channel name is used by FindCountCompiledQuery.
    /// </summary>
    internal static readonly ILogger log = qwqhmi.semqkr ("ic.db.qy");
    /// <summary>
    /// Its Fields define the result columns, their order and how each reader column is decoded; it
    /// also supplies the name used in log messages and the parameter set.
    /// </summary>
    internal FindQuerySpecification query;
    internal FindQuerySpecification originalQuery;
    /// <summary>
    /// The normal SQL text; sqlSkipAuthCheck replaces it when the parameters set SkipAuthCheck.
    /// </summary>
    internal string sql;
    internal string sqlSkipAuthCheck;
    /// <summary>
    /// Passed unchanged to SetParameterValues on every execution.
    /// </summary>
    internal QueryParameterMap sqlContext;
    /// <summary>
    /// Indexed in step with query.Fields, so it must hold at least Fields.Count entries; for
    /// Attribute fields the entry picks the reader getter.
    /// </summary>
    internal List<AttrValueType> valueTypes;
    internal FindCompiledQuery (FindQuerySpecification query, FindQuerySpecification originalQuery, string sql, string sqlSkipAuthCheck, QueryParameterMap sqlContext, List<AttrValueType> valueTypes) {
        this.query = query;
        this.originalQuery = originalQuery;
        this.sql = sql;
        this.sqlSkipAuthCheck = sqlSkipAuthCheck;
        this.sqlContext = sqlContext;
        this.valueTypes = valueTypes;
    }

    /// <summary>
    /// Returns the filled DbTable, or null when the database family is none of SQL Server, Oracle
    /// or Postgres, in which case only an error is logged. The parameters must be a
    /// FindQueryParameters, and are also cast to IQueryParametersImpl for dumping and binding; a
    /// wrong type throws InvalidCastException.
    /// </summary>
    public IQueryResult Execute (IDatabaseRepository repository, IDbConnection connection, ICommandFactory commandFactory, IQueryParameters parameters) {
        FindQueryParameters findParameters = (FindQueryParameters)parameters;
        // Choosing the text once means the debug dump and the executed command show the same SQL.
        string commandText = findParameters.SkipAuthCheck ? sqlSkipAuthCheck : sql;
        // Literal prefix handed to SetParameterValues; FindCountCompiledQuery passes the same
        // value.
        string prefix = "q_0_";
        // The parameter dump is built only at debug level, so normal runs skip the StringBuilder
        // work.
        if (log.IsDebugEnabled) {
            StringBuilder sb = new StringBuilder();
            ((IQueryParametersImpl)parameters).Dump(sb, query, 0);
            log.Debug("FindCompiledQuery.Execute(...); Query: [" + query.Name + "]; SQL:\n\n" + commandText + "\nParameters:\n\n" + sb.ToString());
        }
        // Stays null if none of the family branches below matches.
        DbTable table = null;
        // The SQL Server, Oracle and Postgres branches share the same steps: build and bind the
        // command, define columns, read rows, then prefix relationship ids and resolve object
        // records.
        if (repository.Database.DatabaseFamily == DatabaseFamily.SqlServer) {
            IDbCommand command = commandFactory.CreateCommand(connection);
            command.CommandType = CommandType.Text;
            command.CommandText = commandText;
            ((IQueryParametersImpl)parameters).SetParameterValues(repository, command, commandFactory, query, prefix, sqlContext);
            // Columns mirror query.Fields one to one, pairing each field name with its valueTypes
            // entry; this array is read again below to choose the getter for Attribute fields.
            DbTableColumn[] columns = new DbTableColumn[query.Fields.Count];
            for (int i = 0; i < query.Fields.Count; i ++) {
                string name = query.Fields[i].Name;
                AttrValueType valueType = valueTypes[i];
                columns[i] = new DbTableColumn(name, valueType);
            }
            table = new DbTable(columns);
            // Becomes true once any row holds a non-null Object field, so ResolveObjectRecords is
            // skipped for tables without object records.
            bool boolFlagObjIdVersion = false;
            log.DebugFormat("...executing SQL:\n\n{0}", command.CommandText);
            // The using block disposes the reader before the post-processing steps run.
            using (IDataReader dataReader = command.ExecuteReader()) {
                while (dataReader.Read()) {
                    // One slot per field rather than per reader column; a slot that no branch
                    // assigns stays null.
                    object[] values = new object[query.Fields.Count];
                    // column is the reader index and advances apart from fieldIndex: by 11 for
                    // Object fields and by 1 otherwise. With fields [Id, Object, Name], the reader
                    // columns are 0, then 1 to 11, then 12.
                    int column = 0;
                    for (int fieldIndex = 0; fieldIndex < query.Fields.Count; fieldIndex ++) {
                        // Only the field's first reader column is null-checked; for an Object
                        // field that is the id column, and a null there skips all eleven columns.
                        if (!dataReader.IsDBNull(column)) {
                            // Count aggregates are checked before the field type, so they come
                            // back as int whatever the field type is.
                            if (query.Fields[fieldIndex].Aggregation == Aggregation.Count) {
                                values[fieldIndex] = dataReader.GetInt32(column);
                            } else {
                                FindFieldType fieldType = query.Fields[fieldIndex].FieldType;
                                if (fieldType == FindFieldType.Id
                                || fieldType == FindFieldType.FolderId
                                || fieldType == FindFieldType.FolderParentId
                                || fieldType == FindFieldType.FileContentId
                                || fieldType == FindFieldType.FileContentVaultId
                                || fieldType == FindFieldType.TypeId
                                || fieldType == FindFieldType.ObjectQualifiedPartyId
                                || fieldType == FindFieldType.EffectiveObjectQualifiedPartyId) {
                                    // Id-like values are read as int and stored as strings in the
                                    // invariant culture, so 1234 becomes "1234" with no group
                                    // separator.
                                    values[fieldIndex] = dataReader.GetInt32(column).ToString(CultureInfo.InvariantCulture);
                                } else if (fieldType == FindFieldType.Key
                                || fieldType == FindFieldType.Name
                                || fieldType == FindFieldType.Description
                                || fieldType == FindFieldType.TypeName
                                || fieldType == FindFieldType.TypeDisplayName
                                || fieldType == FindFieldType.FolderName
                                || fieldType == FindFieldType.FileName
                                || fieldType == FindFieldType.FileUuid
                                || fieldType == FindFieldType.FileContentHash
                                || fieldType == FindFieldType.ChangedBy
                                || fieldType == FindFieldType.CreatedBy
                                || fieldType == FindFieldType.LockedBy) {
                                    // Text fields are stored exactly as read.
                                    values[fieldIndex] = dataReader.GetString(column);
                                } else if (fieldType == FindFieldType.PositionFrom
                                || fieldType == FindFieldType.PositionTo) {
                                    // Positions arrive as 32-bit ints and are widened to long, the
                                    // same type stored for FileVersion and FileContentSize.
                                    values[fieldIndex] = (long)dataReader.GetInt32(column);
                                } else if (fieldType == FindFieldType.FileVersion
                                || fieldType == FindFieldType.FileContentSize) {
                                    values[fieldIndex] = dataReader.GetInt64(column);
                                } else if (fieldType == FindFieldType.CreatedOn
                                || fieldType == FindFieldType.ChangedOn
                                || fieldType == FindFieldType.LockedOn) {
                                    // Timestamps pass through qwqhkk.pypmtc before they are
                                    // stored.
                                    values[fieldIndex] = qwqhkk.pypmtc(dataReader.GetDateTime(column));
                                } else if (fieldType == FindFieldType.Attribute) {
                                    // Attribute fields are decoded by the column's value type from
                                    // valueTypes; a value type not matched below leaves the slot
                                    // null.
                                    if (columns[fieldIndex].ValueType == AttrValueType.String || columns[fieldIndex].ValueType == AttrValueType.Enum) {
                                        values[fieldIndex] = dataReader.GetString(column);
                                    } else if (columns[fieldIndex].ValueType == AttrValueType.Bool) {
                                        // Booleans are stored as numbers: any nonzero value is
                                        // true, so 0 gives false and 1 or -1 gives true.
                                        values[fieldIndex] = dataReader.GetInt64(column) != 0L;
                                    } else if (columns[fieldIndex].ValueType == AttrValueType.Integer) {
                                        values[fieldIndex] = dataReader.GetInt64(column);
                                    } else if (columns[fieldIndex].ValueType == AttrValueType.Real) {
                                        // Real values are read through the command factory here
                                        // and in the Oracle branch.
                                        values[fieldIndex] = commandFactory.ReadDouble(dataReader, column);
                                    } else if (columns[fieldIndex].ValueType == AttrValueType.DateTime) {
                                        values[fieldIndex] = qwqhkk.pypmtc(dataReader.GetDateTime(column));
                                    }
                                } else if (fieldType == FindFieldType.Object) {
                                    // Object fields read eleven consecutive columns starting at
                                    // column: id, name, description, folder id, type id, creator,
                                    // creation time, changer, change time, locker and lock time.
                                    ObjectRecord objectRecord = default(ObjectRecord);
                                    objectRecord.ObjId = dataReader.GetInt32(column).ToString(CultureInfo.InvariantCulture);
                                    objectRecord.Name = dataReader.GetString(column + 1);
                                    // Description, locker and lock time are the only sub-columns
                                    // that are null-checked; a null description or locker becomes
                                    // an empty string.
                                    objectRecord.Description = (dataReader.IsDBNull(column + 2) ? "" : dataReader.GetString(column + 2));
                                    objectRecord.FolderId = dataReader.GetInt32(column + 3).ToString(CultureInfo.InvariantCulture);
                                    objectRecord.TypeId = dataReader.GetInt32(column + 4).ToString(CultureInfo.InvariantCulture);
                                    objectRecord.CreatedBy = dataReader.GetString(column + 5);
                                    objectRecord.CreatedOn = qwqhkk.pypmtc(dataReader.GetDateTime(column + 6));
                                    objectRecord.ChangedBy = dataReader.GetString(column + 7);
                                    objectRecord.ChangedOn = qwqhkk.pypmtc(dataReader.GetDateTime(column + 8));
                                    objectRecord.LockedBy = (dataReader.IsDBNull(column + 9) ? "" : dataReader.GetString(column + 9));
                                    // A null lock time is stored as qwqhkk.sjfjjl.
                                    objectRecord.LockedOn = (dataReader.IsDBNull(column + 10) ? qwqhkk.sjfjjl : qwqhkk.pypmtc(dataReader.GetDateTime(column + 10)));
                                    values[fieldIndex] = objectRecord;
                                    boolFlagObjIdVersion = true;
                                } else {
                                    // A field type outside the handled set is logged and its slot
                                    // stays null; the row is still added.
                                    log.ErrorFormat("[{0}] {1}", query.Name, "FindCompiledQuery.Execute: result field [Name=" + query.Fields[fieldIndex].Name + "] type mismatch.");
                                }
                            }
                        } else if (query.Fields[fieldIndex].FieldType == FindFieldType.Name) {
                            // A null Name becomes an empty string in the SQL Server and Oracle
                            // branches; other null fields stay null.
                            values[fieldIndex] = "";
                        }
                        // This step runs for null and non-null values alike, which keeps column in
                        // step with the SELECT list.
                        column += ((query.Fields[fieldIndex].FieldType == FindFieldType.Object) ? 11 : 1);
                    }
                    table.Rows.Add(new DbTableRow(values));
                }
            }
            // Runs after every row has been read, because it rewrites values in place across the
            // whole table.
            ApplyExtendedRelTypePrefix(repository, table);
            if (boolFlagObjIdVersion) {
                // Runs only when some row produced an ObjectRecord, and after the relationship ids
                // have been prefixed.
                QueryImplUtils.ResolveObjectRecords(repository, table);
            }
        } else if (repository.Database.DatabaseFamily == DatabaseFamily.Oracle) {
            // Same steps and column layout as the SQL Server branch, with the field-type checks
            // written inline.
            IDbCommand command = commandFactory.CreateCommand(connection);
            command.CommandType = CommandType.Text;
            command.CommandText = commandText;
            ((IQueryParametersImpl)parameters).SetParameterValues(repository, command, commandFactory, query, prefix, sqlContext);
            DbTableColumn[] columns = new DbTableColumn[query.Fields.Count];
            for (int i = 0; i < query.Fields.Count; i ++) {
                string name = query.Fields[i].Name;
                AttrValueType valueType = valueTypes[i];
                columns[i] = new DbTableColumn(name, valueType);
            }
            table = new DbTable(columns);
            bool boolFlagObjIdVersion = false;
            log.DebugFormat("...executing SQL:\n\n{0}", command.CommandText);
            using (IDataReader dataReader = command.ExecuteReader()) {
                while (dataReader.Read()) {
                    // itemArray plays the role that values plays in the other two branches.
                    object[] itemArray = new object[query.Fields.Count];
                    int column = 0;
                    for (int fieldIndex = 0; fieldIndex < query.Fields.Count; fieldIndex ++) {
                        if (!dataReader.IsDBNull(column)) {
                            if (query.Fields[fieldIndex].Aggregation == Aggregation.Count) {
                                itemArray[fieldIndex] = dataReader.GetInt32(column);
                            } else if (query.Fields[fieldIndex].FieldType == FindFieldType.Id
                            || query.Fields[fieldIndex].FieldType == FindFieldType.FolderId
                            || query.Fields[fieldIndex].FieldType == FindFieldType.FolderParentId
                            || query.Fields[fieldIndex].FieldType == FindFieldType.FileContentId
                            || query.Fields[fieldIndex].FieldType == FindFieldType.FileContentVaultId
                            || query.Fields[fieldIndex].FieldType == FindFieldType.TypeId
                            || query.Fields[fieldIndex].FieldType == FindFieldType.ObjectQualifiedPartyId
                            || query.Fields[fieldIndex].FieldType == FindFieldType.EffectiveObjectQualifiedPartyId) {
                                itemArray[fieldIndex] = dataReader.GetInt32(column).ToString(CultureInfo.InvariantCulture);
                            } else if (query.Fields[fieldIndex].FieldType == FindFieldType.Key
                            || query.Fields[fieldIndex].FieldType == FindFieldType.Name
                            || query.Fields[fieldIndex].FieldType == FindFieldType.Description
                            || query.Fields[fieldIndex].FieldType == FindFieldType.TypeName
                            || query.Fields[fieldIndex].FieldType == FindFieldType.TypeDisplayName
                            || query.Fields[fieldIndex].FieldType == FindFieldType.FolderName
                            || query.Fields[fieldIndex].FieldType == FindFieldType.FileName
                            || query.Fields[fieldIndex].FieldType == FindFieldType.FileUuid
                            || query.Fields[fieldIndex].FieldType == FindFieldType.FileContentHash
                            || query.Fields[fieldIndex].FieldType == FindFieldType.ChangedBy
                            || query.Fields[fieldIndex].FieldType == FindFieldType.CreatedBy
                            || query.Fields[fieldIndex].FieldType == FindFieldType.LockedBy) {
                                itemArray[fieldIndex] = dataReader.GetString(column);
                            } else if (query.Fields[fieldIndex].FieldType == FindFieldType.PositionFrom
                            || query.Fields[fieldIndex].FieldType == FindFieldType.PositionTo) {
                                itemArray[fieldIndex] = (long)dataReader.GetInt32(column);
                            } else if (query.Fields[fieldIndex].FieldType == FindFieldType.FileVersion
                            || query.Fields[fieldIndex].FieldType == FindFieldType.FileContentSize) {
                                itemArray[fieldIndex] = dataReader.GetInt64(column);
                            } else if (query.Fields[fieldIndex].FieldType == FindFieldType.CreatedOn
                            || query.Fields[fieldIndex].FieldType == FindFieldType.ChangedOn
                            || query.Fields[fieldIndex].FieldType == FindFieldType.LockedOn) {
                                itemArray[fieldIndex] = qwqhkk.pypmtc(dataReader.GetDateTime(column));
                            } else if (query.Fields[fieldIndex].FieldType == FindFieldType.Attribute) {
                                if (columns[fieldIndex].ValueType == AttrValueType.String || columns[fieldIndex].ValueType == AttrValueType.Enum) {
                                    itemArray[fieldIndex] = dataReader.GetString(column);
                                } else if (columns[fieldIndex].ValueType == AttrValueType.Bool) {
                                    itemArray[fieldIndex] = (dataReader.GetInt64(column) != 0L);
                                } else if (columns[fieldIndex].ValueType == AttrValueType.Integer) {
                                    itemArray[fieldIndex] = dataReader.GetInt64(column);
                                } else if (columns[fieldIndex].ValueType == AttrValueType.Real) {
                                    itemArray[fieldIndex] = commandFactory.ReadDouble(dataReader, column);
                                } else if (columns[fieldIndex].ValueType == AttrValueType.DateTime) {
                                    itemArray[fieldIndex] = qwqhkk.pypmtc(dataReader.GetDateTime(column));
                                }
                            } else if (query.Fields[fieldIndex].FieldType == FindFieldType.Object) {
                                ObjectRecord objectRecord = default(ObjectRecord);
                                objectRecord.ObjId = dataReader.GetInt32(column).ToString(CultureInfo.InvariantCulture);
                                objectRecord.Name = dataReader.GetString(column + 1);
                                objectRecord.Description = (dataReader.IsDBNull(column + 2) ? "" : dataReader.GetString(column + 2));
                                objectRecord.FolderId = dataReader.GetInt32(column + 3).ToString(CultureInfo.InvariantCulture);
                                objectRecord.TypeId = dataReader.GetInt32(column + 4).ToString(CultureInfo.InvariantCulture);
                                objectRecord.CreatedBy = dataReader.GetString(column + 5);
                                objectRecord.CreatedOn = qwqhkk.pypmtc(dataReader.GetDateTime(column + 6));
                                objectRecord.ChangedBy = dataReader.GetString(column + 7);
                                objectRecord.ChangedOn = qwqhkk.pypmtc(dataReader.GetDateTime(column + 8));
                                objectRecord.LockedBy = (dataReader.IsDBNull(column + 9) ? "" : dataReader.GetString(column + 9));
                                objectRecord.LockedOn = (dataReader.IsDBNull(column + 10) ? qwqhkk.sjfjjl : qwqhkk.pypmtc(dataReader.GetDateTime(column + 10)));
                                itemArray[fieldIndex] = objectRecord;
                                boolFlagObjIdVersion = true;
                            } else {
                                log.ErrorFormat("[{0}] {1}", query.Name, "FindCompiledQuery.Execute: result field [Name=" + query.Fields[fieldIndex].Name + "] type mismatch.");
                            }
                        } else if (query.Fields[fieldIndex].FieldType == FindFieldType.Name) {
                            itemArray[fieldIndex] = "";
                        }
                        column += ((query.Fields[fieldIndex].FieldType == FindFieldType.Object) ? 11 : 1);
                    }
                    table.Rows.Add(new DbTableRow(itemArray));
                }
            }
            ApplyExtendedRelTypePrefix(repository, table);
            if (boolFlagObjIdVersion) {
                QueryImplUtils.ResolveObjectRecords(repository, table);
            }
        } else if (repository.Database.DatabaseFamily == DatabaseFamily.Postgres) {
            // Differs from the other two branches in two places: Real attributes use
            // dataReader.GetDouble instead of commandFactory.ReadDouble, and a null Name stays
            // null instead of becoming an empty string.
            IDbCommand command = commandFactory.CreateCommand(connection);
            command.CommandType = CommandType.Text;
            command.CommandText = commandText;
            ((IQueryParametersImpl)parameters).SetParameterValues(repository, command, commandFactory, query, prefix, sqlContext);
            DbTableColumn[] columns = new DbTableColumn[query.Fields.Count];
            for (int i = 0; i < query.Fields.Count; i ++) {
                string name = query.Fields[i].Name;
                AttrValueType valueType = valueTypes[i];
                columns[i] = new DbTableColumn(name, valueType);
            }
            table = new DbTable(columns);
            bool boolFlagObjIdVersion = false;
            log.DebugFormat("...executing SQL:\n\n{0}", command.CommandText);
            using (IDataReader dataReader = command.ExecuteReader()) {
                while (dataReader.Read()) {
                    object[] values = new object[query.Fields.Count];
                    int column = 0;
                    for (int fieldIndex = 0; fieldIndex < query.Fields.Count; fieldIndex ++) {
                        if (!dataReader.IsDBNull(column)) {
                            if (query.Fields[fieldIndex].Aggregation == Aggregation.Count) {
                                values[fieldIndex] = dataReader.GetInt32(column);
                            } else if (query.Fields[fieldIndex].FieldType == FindFieldType.Id
                            || query.Fields[fieldIndex].FieldType == FindFieldType.FolderId
                            || query.Fields[fieldIndex].FieldType == FindFieldType.FolderParentId
                            || query.Fields[fieldIndex].FieldType == FindFieldType.FileContentId
                            || query.Fields[fieldIndex].FieldType == FindFieldType.FileContentVaultId
                            || query.Fields[fieldIndex].FieldType == FindFieldType.TypeId
                            || query.Fields[fieldIndex].FieldType == FindFieldType.ObjectQualifiedPartyId
                            || query.Fields[fieldIndex].FieldType == FindFieldType.EffectiveObjectQualifiedPartyId) {
                                values[fieldIndex] = dataReader.GetInt32(column).ToString(CultureInfo.InvariantCulture);
                            } else if (query.Fields[fieldIndex].FieldType == FindFieldType.Key
                            || query.Fields[fieldIndex].FieldType == FindFieldType.Name
                            || query.Fields[fieldIndex].FieldType == FindFieldType.Description
                            || query.Fields[fieldIndex].FieldType == FindFieldType.TypeName
                            || query.Fields[fieldIndex].FieldType == FindFieldType.TypeDisplayName
                            || query.Fields[fieldIndex].FieldType == FindFieldType.FolderName
                            || query.Fields[fieldIndex].FieldType == FindFieldType.FileName
                            || query.Fields[fieldIndex].FieldType == FindFieldType.FileUuid
                            || query.Fields[fieldIndex].FieldType == FindFieldType.FileContentHash
                            || query.Fields[fieldIndex].FieldType == FindFieldType.ChangedBy
                            || query.Fields[fieldIndex].FieldType == FindFieldType.CreatedBy
                            || query.Fields[fieldIndex].FieldType == FindFieldType.LockedBy) {
                                values[fieldIndex] = dataReader.GetString(column);
                            } else if (query.Fields[fieldIndex].FieldType == FindFieldType.PositionFrom
                            || query.Fields[fieldIndex].FieldType == FindFieldType.PositionTo) {
                                values[fieldIndex] = (long)dataReader.GetInt32(column);
                            } else if (query.Fields[fieldIndex].FieldType == FindFieldType.FileVersion
                            || query.Fields[fieldIndex].FieldType == FindFieldType.FileContentSize) {
                                values[fieldIndex] = dataReader.GetInt64(column);
                            } else if (query.Fields[fieldIndex].FieldType == FindFieldType.CreatedOn
                            || query.Fields[fieldIndex].FieldType == FindFieldType.ChangedOn
                            || query.Fields[fieldIndex].FieldType == FindFieldType.LockedOn) {
                                values[fieldIndex] = qwqhkk.pypmtc(dataReader.GetDateTime(column));
                            } else if (query.Fields[fieldIndex].FieldType == FindFieldType.Attribute) {
                                if (columns[fieldIndex].ValueType == AttrValueType.String || columns[fieldIndex].ValueType == AttrValueType.Enum) {
                                    values[fieldIndex] = dataReader.GetString(column);
                                } else if (columns[fieldIndex].ValueType == AttrValueType.Bool) {
                                    values[fieldIndex] = (dataReader.GetInt64(column) != 0L);
                                } else if (columns[fieldIndex].ValueType == AttrValueType.Integer) {
                                    values[fieldIndex] = dataReader.GetInt64(column);
                                } else if (columns[fieldIndex].ValueType == AttrValueType.Real) {
                                    // Read with the reader's own GetDouble, not through the
                                    // command factory.
                                    values[fieldIndex] = dataReader.GetDouble(column);
                                } else if (columns[fieldIndex].ValueType == AttrValueType.DateTime) {
                                    values[fieldIndex] = qwqhkk.pypmtc(dataReader.GetDateTime(column));
                                }
                            } else if (query.Fields[fieldIndex].FieldType == FindFieldType.Object) {
                                ObjectRecord objectRecord = default(ObjectRecord);
                                objectRecord.ObjId = dataReader.GetInt32(column).ToString(CultureInfo.InvariantCulture);
                                objectRecord.Name = dataReader.GetString(column + 1);
                                objectRecord.Description = (dataReader.IsDBNull(column + 2) ? "" : dataReader.GetString(column + 2));
                                objectRecord.FolderId = dataReader.GetInt32(column + 3).ToString(CultureInfo.InvariantCulture);
                                objectRecord.TypeId = dataReader.GetInt32(column + 4).ToString(CultureInfo.InvariantCulture);
                                objectRecord.CreatedBy = dataReader.GetString(column + 5);
                                objectRecord.CreatedOn = qwqhkk.pypmtc(dataReader.GetDateTime(column + 6));
                                objectRecord.ChangedBy = dataReader.GetString(column + 7);
                                objectRecord.ChangedOn = qwqhkk.pypmtc(dataReader.GetDateTime(column + 8));
                                objectRecord.LockedBy = (dataReader.IsDBNull(column + 9) ? "" : dataReader.GetString(column + 9));
                                objectRecord.LockedOn = (dataReader.IsDBNull(column + 10) ? qwqhkk.sjfjjl : qwqhkk.pypmtc(dataReader.GetDateTime(column + 10)));
                                values[fieldIndex] = objectRecord;
                                boolFlagObjIdVersion = true;
                            } else {
                                log.ErrorFormat("[{0}] {1}", query.Name, "FindCompiledQuery.Execute: result field [Name=" + query.Fields[fieldIndex].Name + "] type mismatch.");
                            }
                        }
                        // With no Name fallback in this branch, every null field keeps a null
                        // slot.
                        column += ((query.Fields[fieldIndex].FieldType == FindFieldType.Object) ? 11 : 1);
                    }
                    table.Rows.Add(new DbTableRow(values));
                }
            }
            ApplyExtendedRelTypePrefix(repository, table);
            if (boolFlagObjIdVersion) {
                QueryImplUtils.ResolveObjectRecords(repository, table);
            }
        } else {
            // Only logged; Execute then returns null.
            log.ErrorFormat("[{0}] {1}", query.Name, "Database implementation not supported by FindQuery.");
        }
        // table is null here only on the unsupported-family path.
        return table;
    }

    /// <summary>
    /// For each Relationship field of type Id, looks up the rel type named in the field's last
    /// AddSteps entry. If the repository reports that rel type as extended, every non-null value in
    /// that column gets the rel type's Id and a dot as a prefix, so rel type Id 7 and value "42"
    /// give "7.42".
    /// </summary>
    private void ApplyExtendedRelTypePrefix (IDatabaseRepository repository, DbTable table) {
        for (int i = 0; i < query.Fields.Count; i ++) {
            if (query.Fields[i].ItemType == FindItemType.Relationship
            && query.Fields[i].FieldType == FindFieldType.Id) {
                // Requires AddSteps to have at least one entry, since its last entry is indexed.
                IRelType reltypeByName = repository.GetRelTypeByName(query.Fields[i].AddSteps[(query.Fields[i].AddSteps.Count - 1)].RelTypeName);
                if (repository.IsExtended(reltypeByName)) {
                    foreach (DbTableRow row in table.Rows) {
                        // Null slots are left alone; the cast expects a string, which is what Id
                        // fields store.
                        if (row.Items[i] != null) {
                            row.Items[i] = reltypeByName.Id + "." + (string)row.Items[i];
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Delegates to query, the same specification Execute uses for columns and binding.
    /// </summary>
    public IQueryParameters GetParameters () {
        return query.GetParameters();
    }
}
