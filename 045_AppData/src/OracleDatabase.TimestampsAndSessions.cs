/*
 * Reads and writes supporting data for the Oracle-backed `OracleDatabase`. It covers qualification
 * assignments, package and class dependency lists, enumeration values, named timestamps, admin
 * diagnostics and per-user session ids. Every method follows the same sequence: trace the caller,
 * check arguments, call `RequireActiveTransaction` before any write, create a connection, build a
 * text or stored-procedure command, open the connection, execute it, then map results into records
 * or out parameters. List readers gather rows in a `List` and copy it to the out array only after
 * the connection is released, so a query with no rows yields an empty array rather than null.
 * Library exceptions pass through unchanged, any other exception goes to
 * `ModelDbMappings.HandleDatabaseException`, and the connection is released in `finally` on every
 * path.
 */
using System;
using System.IO;
using System.Data;
using System.Data.OracleClient;
using System.Text;
using System.Globalization;
using System.Collections.Generic;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;

namespace App.Data
{
    /// <summary>
    /// Primary operations with the database
    /// </summary>
    public partial class OracleDatabase : IDatabase, ICommandFactory
    {
        #region Access

        /// <summary>
        /// Gets a list of authorization records for an Item (file/folder)
        /// </summary>
        /// <param name="itemType">Type: file/folder</param>
        /// <param name="itemId">Unique ID of the item</param>
        /// <param name="aQualifications">A list of authorization records for the file or folder</param>
        public void QualificationAssignmentGetList(AuthorizedItemType itemType, string itemId, out QualificationAssignmentRecord[] aQualifications)
        {
            // Turns the item id into an integer according to the item type, calls a stored
            // procedure that returns a cursor of assignments, and builds one
            // `QualificationAssignmentRecord` per cursor row.
            TraceCaller();

            ArgumentChecker.Require("itemId", itemId, true);

            //Necessary, because not every method takes a raw id as parameter, but
            //we always need the comparable integer.
            int intId = -1;

            // Only `File` and `Folder` set `intId`; any other `itemType` leaves it at -1, and -1
            // is what gets sent as `p_itemid2`.
            if (itemType == AuthorizedItemType.File)
            {
                // Each item type gives `ParseIntOrNotify` its own `NotFoundHandler`,
                // `ResolveGroupKey` here and `IdPattern` for folders, so the handler that reports
                // a non-numeric id depends on the type.
                intId = ModelDbMappings.ParseIntOrNotify(itemId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.ResolveGroupKey));
            }
            else if (itemType == AuthorizedItemType.Folder)
            {
                intId = ModelDbMappings.ParseIntOrNotify(itemId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));
            }

            // The row count is unknown until the cursor is exhausted, so rows go into a list that
            // is turned into the out array at the end.
            List<QualificationAssignmentRecord> qualifications = new List<QualificationAssignmentRecord>();

            // The connection is created before the `try` so that `finally` can release it even
            // when opening, executing or reading fails.
            OracleConnection connection = CreateConnection();
            try
            {
                OracleCommand command = CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_qlass_getlist");
                AddInputParameter(command, "p_itemtype", ItemTypeParam, ModelDbMappings.FormatAuthorizedItemType(itemType));
                AddInputParameter(command, "p_itemid2", IdParam, intId);
                // The `io_cursor` output parameter carries the result set that `ExecuteReader`
                // then reads row by row.
                AddOutputParameter(command, "io_cursor", CursorParam);
                OpenConnectionInternal(connection);

                // The `using` closes the reader before `finally` releases the connection.
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        QualificationAssignmentRecord qualification =
                            new QualificationAssignmentRecord();

                        // Item type and id are copied from the arguments, not read from the
                        // cursor, so every record keeps the caller's original id string rather
                        // than `intId`.
                        qualification.ItemType = itemType;
                        qualification.ItemId = itemId;
                        // Columns are read by position 0 to 5, so the procedure's cursor must keep
                        // this column order. Integers are formatted with the invariant culture so
                        // the string form does not vary with the thread's culture.
                        qualification.PartyId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        qualification.PartyName = reader.GetString(1);
                        // `TrimEnd` strips trailing blanks, so a blank-padded value from the
                        // cursor reaches `ParsePartyType` without its padding.
                        qualification.PartyType = ModelDbMappings.ParsePartyType(reader.GetString(2).TrimEnd());
                        qualification.QualificationId = reader.GetInt32(3).ToString(CultureInfo.InvariantCulture);
                        qualification.QualificationName = reader.GetString(4);
                        qualification.QualificationDisplayName = reader.GetString(5);

                        qualifications.Add(qualification);
                    }
                }
            }
            catch (IceNetRuntimeException)
            {
                // The two library exception types are rethrown unchanged so they are not passed to
                // the generic handler. They must come before `catch (Exception)`, because C#
                // rejects a general clause placed ahead of a more specific one.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // If `HandleDatabaseException` returns instead of throwing, control continues to
                // `ToArray` with whatever rows were read before the failure.
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }

            // The out array is assigned only after `finally`, so it always holds a copy of the
            // list, not the list itself.
            aQualifications = qualifications.ToArray();

            return;
        }

        #endregion

        #region Dependency

        #region Package Dependency

        /// <summary>
        /// Gets a list of package depenencies
        /// </summary>
        /// <param name="aDependencies">All current known dependencies between packages</param>
        public void PackageDependenciesGetlist(out PackageDependencyRecord[] aDependencies)
        {
            // Reads every package dependency pair with plain SQL text rather than a stored
            // procedure and returns the pairs as records holding string ids.
            TraceCaller();

            List<PackageDependencyRecord> dependencies = new List<PackageDependencyRecord>();

            OracleConnection connection = CreateConnection();
            try
            {
                OracleCommand command = CreateCommand(connection);
                // Sorting happens in the database on the numeric column, so source 2 comes before
                // source 10 even though "10" would sort before "2" as strings. Rows sharing a
                // source id come back in no fixed order.
                command.CommandText = "SELECT c_depsrcid, c_deptgtid FROM t_packdepend ORDER by c_depsrcid";

                OpenConnectionInternal(connection);

                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        PackageDependencyRecord packageDep = new PackageDependencyRecord();

                        packageDep.DependencySourceId =
                            reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        packageDep.DependencyTargetId =
                            reader.GetInt32(1).ToString(CultureInfo.InvariantCulture);

                        // Every row becomes a record; the query does not filter out duplicate
                        // pairs.
                        dependencies.Add(packageDep);
                    }
                }
            }
            catch (IceNetRuntimeException)
            {
                // Same pass-through of library exceptions as in the other methods of this class.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }

            aDependencies = dependencies.ToArray();

            return;
        }

        #endregion

        #region Class Dependency

        /// <summary>
        /// Get a list of all current inheritance links in one atxml package
        /// </summary>
        /// <param name="orderBy">Sorting the packages according to this property
        /// (using the DB function "order by")</param>
        /// <param name="aInherits">Returns a list of inheritance links
        /// (and it's sorted by orderBy, year)</param>
        public void InheritGetlist(ObjTypeRole orderBy, out InheritRecord[] aInherits)
        {
            // Reads all supertype/subtype links, and `orderBy` only selects which column the
            // database sorts on.
            TraceCaller();

            List<InheritRecord> inherits = new List<InheritRecord>();

            // db connection
            OracleConnection connection = CreateConnection();
            try
            {
                // create the sql command and set the command & parameters for the used procedure
                OracleCommand command = CreateCommand(connection);

                // set the commandString to the appropriate string.
                if (orderBy == ObjTypeRole.Super)
                {
                    // Ordering by `c_super` groups all subtypes of one supertype together.
                    command.CommandText =
                        "SELECT c_super, c_sub FROM t_inherit ORDER by c_super";
                }
                else if (orderBy == ObjTypeRole.Sub)
                {
                    // Ordering by `c_sub` groups all supertypes of one subtype together.
                    command.CommandText =
                        "SELECT c_super, c_sub FROM t_inherit ORDER by c_sub";
                }
                else
                {
                    // Any other role value is reported through `DatabaseErrors.Report` with a null
                    // first argument, and no query text is set on the command.
                    DatabaseErrors.Report(null, "InheritGetlist - Wrong parameter: orderBy");
                }


                OpenConnectionInternal(connection);


                // read each row of the database into a inheritence reference
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // `InheritRecord` is declared without `new`, so it is a struct, and C#
                        // requires each of its fields to be assigned before it is passed to `Add`.
                        // A field added to the struct would have to be set here as well.
                        InheritRecord inherit;
                        inherit.SupertypeId =
                            reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        inherit.SubtypeId =
                            reader.GetInt32(1).ToString(CultureInfo.InvariantCulture);

                        inherits.Add(inherit);
                    }
                }
            }
            catch (IceNetRuntimeException)
            {
                // Library exceptions pass through untouched; only other exception types reach the
                // handler below.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }

            aInherits = inherits.ToArray();

            return;
        }

        /// <summary>
        /// Get a list of all registered ObjectType/Enums-RelationshipType pairs
        /// </summary>
        /// <param name="aRoles">Returns the list</param>
        public void RolesGetlist(out ArcTypeRecord[] aRoles)
        {
            // Reads every object type, relationship type and direction triple from `t_roletype`
            // and returns them as `ArcTypeRecord` entries.
            TraceCaller();

            List<ArcTypeRecord> roles = new List<ArcTypeRecord>();

            // db connection
            OracleConnection connection = CreateConnection();
            try
            {
                // create the sql command and set the command & parameters for the used procedure
                OracleCommand command = CreateCommand(connection);

                // set the commandString to the appropriate string.
                command.CommandText =
                    "SELECT c_objtypeid, c_reltypeid, c_direction FROM t_roletype";


                OpenConnectionInternal(connection);


                // read each row of the database into a arcType reference
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ArcTypeRecord role = new ArcTypeRecord();
                        role.ObjTypeId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        role.RelTypeId = reader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                        // Direction is trimmed of trailing blanks before `ParseDirection` sees it,
                        // just as the party type is trimmed in the qualification list.
                        role.Direction = ModelDbMappings.ParseDirection(reader.GetString(2).TrimEnd());

                        roles.Add(role);
                    }
                }
            }
            catch (IceNetRuntimeException)
            {
                // The same exception policy applies: library exceptions are rethrown as they are.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }

            aRoles = roles.ToArray();

            return;
        }

        /// <summary>
        /// Get a list of all enumeration list attribute values
        /// </summary>
        /// <param name="aEnumValues">Returns the list</param>
        public void EnumValueGetlistOrdered(out EnumValueRecord[] aEnumValues)
        {
            // Returns every enumeration value of every attribute type as one flat list, in
            // database order.
            TraceCaller();

            List<EnumValueRecord> enumValues = new List<EnumValueRecord>();

            // db connection
            OracleConnection connection = CreateConnection();
            try
            {
                // create the sql command and set the command & parameters for the used procedure
                OracleCommand command = CreateCommand(connection);

                // set the commandString to the appropriate string.
                command.CommandText =
                    "SELECT c_atid, c_value FROM t_attrtype_enum ORDER by c_atid, c_pos";


                OpenConnectionInternal(connection);


                // read each row of the database into a enumValue reference
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // `EnumValueRecord` is also a struct used without `new`, so both of its
                        // fields must be assigned here before `Add` compiles.
                        EnumValueRecord enumValue;
                        enumValue.AttrTypeId =
                            reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        // The value is read as a string; only the attribute type id is converted
                        // from an integer.
                        enumValue.EnumValue = reader.GetString(1);

                        enumValues.Add(enumValue);
                    }
                }
            }
            catch (IceNetRuntimeException)
            {
                // Library exceptions pass through unchanged here as well.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }

            aEnumValues = enumValues.ToArray();

            return;
        }
        #endregion

        #endregion // Dependency

        #region Misc

        /// <summary>
        /// Returns the current timestamp of the database
        /// </summary>
        /// <param name="timeStamp">Returns the timestamp</param>
        public void GetCurrentTimestamp(out DateTime timeStamp)
        {
            // Asks the database for its current time through a stored procedure with a single date
            // output, rather than using the local clock.
            TraceCaller();

            // The out parameter is preset to `NullDate` so it is assigned even if the handler
            // below returns without throwing.
            timeStamp = DateConverter.NullDate;

            OracleConnection connection = CreateConnection();
            try
            {
                OracleCommand command =
                    CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_spdm_utcdatetime");

                OracleParameter p_timestamp =
                    AddOutputParameter(command, "p_timestamp", DateParam);

                OpenConnectionInternal(connection);

                // `ExecuteNonQuery` is enough because the result comes back only through the
                // output parameter, not as rows.
                command.ExecuteNonQuery();

                // If the procedure leaves the output null, the value is `DBNull`, the cast throws
                // `InvalidCastException`, and that exception goes to the general catch.
                timeStamp = DateConverter.NormalizeDate((DateTime)p_timestamp.Value);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }

            return;
        }

        #region Timestamps (saved in database)

        /// <summary>
        /// Gets the timestamp corresponding to the name.
        /// If the name is unknown, nothing is returned.
        /// </summary>
        /// <param name="name">A unique identifier name (no spaces, no umlauts)</param>
        /// <param name="isFound">Returns whether the timestamp has been found</param>
        /// <param name="timeStamp">Returns the timestamp</param>
        public void TimestampGet(string name, out bool isFound, out DateTime timeStamp)
        {
            // Looks up a named timestamp in `t_scmts` by its id and reports through `isFound`
            // whether a row exists.
            TraceCaller();

            ArgumentChecker.Require("name", name, true);

            // Both outputs start at their "not found" values, so a missing name or a handled error
            // leaves `isFound` false and `timeStamp` at `NullDate`.
            isFound = false;

            timeStamp = DateConverter.NullDate;

            OracleConnection connection = CreateConnection();
            try
            {
                // The anonymous PL/SQL block turns `no_data_found` into a null output, so an
                // unknown name comes back as `DBNull` instead of an error. Any other error, such
                // as more than one matching row, is raised again and reaches the catches below.
                string commandstring =
            @"DECLARE
  l_timestamp DATE;
BEGIN
  SELECT c_timestamp INTO l_timestamp FROM t_scmts WHERE c_id = :p_id;
  :p_timestamp := l_timestamp;
EXCEPTION
  WHEN no_data_found THEN
    :p_timestamp := NULL;
  WHEN OTHERS THEN
    RAISE;
END;";

                OracleCommand command = CreateCommand(connection);
                command.CommandText = commandstring;

                // The name is bound as `p_id`, which matches the `:p_id` placeholder in the block.
                AddInputParameter(command, "p_id", ColumnDefinition33, name);

                OracleParameter p_timestamp =
                    AddOutputParameter(command, "p_timestamp", DateParam);

                OpenConnectionInternal(connection);

                command.ExecuteNonQuery();

                // A null output means no row matched, so a `DBNull` value maps directly to
                // `isFound = false` and the date is left untouched.
                isFound = !Convert.IsDBNull(p_timestamp.Value);

                if (isFound)
                {
                    timeStamp = DateConverter.NormalizeDate((DateTime)p_timestamp.Value);
                }
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }

            return;
        }

        /// <summary>
        /// Sets the timestamp corresponding to the name.
        /// If the name is unknown, a new entry is created.
        /// </summary>
        /// <param name="name">The identifier name for which a timestamp has been saved</param>
        /// <param name="timeStamp">The timestamp</param>
        public void TimestampSet(string name, DateTime timeStamp)
        {
            // Stores a named timestamp as an update-or-insert, and requires a transaction because
            // it writes.
            TraceCaller();

            ArgumentChecker.Require("name", name, true);

            // Every writing method in this file calls `RequireActiveTransaction` before touching
            // the database; the readers do not.
            RequireActiveTransaction();

            OracleConnection connection = CreateConnection();
            try
            {
                // The `UPDATE` runs first, and `SQL%ROWCOUNT = 0` means the name had no row, so
                // the block inserts one. For example, the first call for a new name inserts a row
                // and a second call with the same name updates that row.
                string commandstring =
@"BEGIN
    UPDATE t_scmts SET c_timestamp = :p_timestamp WHERE c_id = :p_id;
    IF SQL%ROWCOUNT = 0 THEN
        INSERT INTO t_scmts (c_id, c_timestamp) VALUES (:p_id, :p_timestamp);
    END IF;
END;";

                OracleCommand command = CreateCommand(connection);
                command.CommandText = commandstring;

                AddInputParameter(command, "p_id", ColumnDefinition33, name);
                // Each named parameter is bound once, even though `:p_id` and `:p_timestamp` each
                // appear in both the `UPDATE` and the `INSERT` statement.
                AddInputParameter(command, "p_timestamp", DateParam, timeStamp);

                OpenConnectionInternal(connection);

                command.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }

            return;
        }

        /// <summary>
        /// Deletes the timestamp corresponding to the name.
        /// </summary>
        /// <param name="name">The identifier name for which a timestamp has been saved</param>
        public void TimestampDelete(string name)
        {
            // Removes the named timestamp row inside the active transaction.
            TraceCaller();

            ArgumentChecker.Require("name", name, true);

            RequireActiveTransaction();

            OracleConnection connection = CreateConnection();
            try
            {
                string commandstring =
                    @"DELETE FROM t_scmts WHERE c_id = :p_id";

                OracleCommand command = CreateCommand(connection);
                command.CommandText = commandstring;

                AddInputParameter(command, "p_id", ColumnDefinition33, name);

                OpenConnectionInternal(connection);

                // Deleting a name that has no row affects zero rows and raises no error, so
                // callers get no signal that the name was unknown.
                command.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }

            return;
        }

        #endregion

        #region Database info

        /// <summary>
        /// Returns a dictionary containing parameters that are to be shown on admin pages.
        /// </summary>
        /// <returns>Parameter dictionary</returns>
        public IDictionary<string, string> GetDbParameters()
        {
            // Collects descriptive key/value pairs for admin pages: the implementing class name,
            // version rows, installed components and the NLS session and database settings.
            TraceCaller();

            IDictionary<string, string> parameters = new System.Collections.Generic.Dictionary<string, string>();
            // This entry is added before any database work, so it is present even if the queries
            // fail and the handler returns.
            parameters["IceNet.DatabaseImplementationClass"] = GetType().AssemblyQualifiedName;

            OracleConnection connection = CreateConnection();
            try
            {
                // The connection is opened once and used for all four commands, and each command
                // is disposed when its block ends.
                OpenConnectionInternal(connection);

                using (OracleCommand command = CreateCommand(connection))
                {
                    command.CommandText = "SELECT * FROM v$version";

                    using (OracleDataReader reader = command.ExecuteReader() as OracleDataReader)
                    {
                        int i = 0;
                        while (reader.Read())
                        {
                            // `v$version` rows have no natural key, so each is stored under its
                            // row index, giving keys such as "v$version.0" and "v$version.1".
                            parameters["v$version." + i] = reader.GetString(0);
                            i++;
                        }
                    }
                }

                using (OracleCommand command = CreateCommand(connection))
                {
                    command.CommandText = "SELECT product, version, status FROM product_component_version";

                    using (OracleDataReader reader = command.ExecuteReader() as OracleDataReader)
                    {
                        int i = 0;
                        while (reader.Read())
                        {
                            // Each component row is stored as one string in the form "product:
                            // version (status)", keyed by its row index.
                            parameters["product_component_version." + i] = reader.GetString(0) + ": " + reader.GetString(1) + " (" + reader.GetString(2) + ")";
                            i++;
                        }
                    }
                }

                using (OracleCommand command = CreateCommand(connection))
                {
                    command.CommandText = "SELECT parameter, value FROM nls_session_parameters ORDER BY parameter";

                    using (OracleDataReader reader = command.ExecuteReader() as OracleDataReader)
                    {
                        while (reader.Read())
                        {
                            // The "Session." and "Database." prefixes keep the two NLS views
                            // apart, since both views use the same parameter names. The indexer
                            // overwrites any duplicate key instead of throwing.
                            parameters["Session." + reader.GetString(0)] = reader.GetString(1);
                        }
                    }
                }

                using (OracleCommand command = CreateCommand(connection))
                {
                    command.CommandText = "SELECT parameter, value FROM nls_database_parameters ORDER BY parameter";

                    using (OracleDataReader reader = command.ExecuteReader() as OracleDataReader)
                    {
                        while (reader.Read())
                        {
                            // Database-level NLS values sit beside the session values under the
                            // same parameter names, so the two can be compared side by side.
                            parameters["Database." + reader.GetString(0)] = reader.GetString(1);
                        }
                    }
                }
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }

            // If the handler returns after a failure, the dictionary is returned holding whatever
            // entries were added before that failure.
            return parameters;
        }

        /// <summary>
        /// Returns global database record counts.
        /// </summary>
        /// <param name="sDbStats">Returns the statistics</param>
        public void GetDbStats(out DatabaseStatistics sDbStats)
        {
            // Fills a `DatabaseStatistics` object with four record counts returned by a single
            // stored procedure call.
            TraceCaller();

            // A new statistics object is created before the `try`, so the out parameter is
            // assigned even when the call fails and the handler returns.
            sDbStats = new DatabaseStatistics();

            OracleConnection connection = CreateConnection();
            try
            {
                OracleCommand command =
                    CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_get_db_stats");

                OracleParameter p_folder_count =
                    AddOutputParameter(command, "p_folder_count", CountParam);
                OracleParameter p_object_count =
                    AddOutputParameter(command, "p_object_count", CountParam);
                OracleParameter p_rel_count =
                    AddOutputParameter(command, "p_rel_count", CountParam);
                OracleParameter p_attrvalue_count =
                    AddOutputParameter(command, "p_attrvalue_count", CountParam);

                // The connection is opened only after all four output parameters are bound.
                OpenConnectionInternal(connection);
                command.ExecuteNonQuery();

                // These are unboxing casts, so each succeeds only when the provider returns a
                // boxed `Int32`, which depends on how `CountParam` is declared. Any other type, or
                // `DBNull`, throws `InvalidCastException` into the general catch.
                sDbStats.FolderCount = (int)p_folder_count.Value;
                sDbStats.ObjectCount = (int)p_object_count.Value;
                sDbStats.RelationshipCount = (int)p_rel_count.Value;
                sDbStats.AttrValueCount = (int)p_attrvalue_count.Value;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }

            return;
        }


        #endregion

        #region Session

        /// <summary>
        /// Get the sessionId to a userId
        /// </summary>
        /// <param name="userId">The unique ID of the user</param>
        /// <param name="sessionId">The returned sessionId of the user</param>
        /// <param name="timestamp">The return timestamp (for the last login (sessionId set))</param>
        public void SessionGetSid(string userId, out string sessionId, out DateTime timestamp)
        {
            // Reads the stored session id and its timestamp for a numeric user id through a stored
            // procedure.
            TraceCaller();

            ArgumentChecker.Require("userId", userId, true);

            // A user with no stored session gets an empty string and `NullDate`, because both
            // values are preset here and null outputs map back to them below.
            sessionId = String.Empty;
            timestamp = DateConverter.NullDate;

            // The user id is parsed before any connection is created, so a non-numeric id is
            // reported through the `ErrorPolicy` handler without touching the database.
            int uid = (ModelDbMappings.ParseIntOrNotify(userId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.ErrorPolicy)));

            OracleConnection connection = CreateConnection();
            try
            {
                OracleCommand command =
                    CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_session_get_sid");

                AddInputParameter(command, "p_uid", IdParam, uid);

                OracleParameter p_sid =
                    AddOutputParameter(command, "p_sid", ColumnDefinition34);
                OracleParameter p_timestamp =
                    AddOutputParameter(command, "p_timestamp", DateParam);

                OpenConnectionInternal(connection);
                command.ExecuteNonQuery();

                // A null `p_sid` becomes `String.Empty`; otherwise the value is cast to `String`.
                sessionId = Convert.IsDBNull(p_sid.Value) ? String.Empty : (String)p_sid.Value;

                // A null timestamp stays `NullDate`; only a non-null value goes through
                // `NormalizeDate`.
                timestamp = Convert.IsDBNull(p_timestamp.Value) ? DateConverter.NullDate : DateConverter.NormalizeDate((DateTime)p_timestamp.Value);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }

            return;
        }

        /// <summary>
        /// Set the sessionId to a userId
        /// </summary>
        /// <param name="userId">The unique ID of the user</param>
        /// <param name="sessionId">The sessionId for the user</param>
        /// <param name="timestamp">The timestamp</param>
        public void SessionSetSid(string userId, string sessionId, DateTime timestamp)
        {
            // Stores a session id and timestamp for a user through a stored procedure, inside the
            // active transaction.
            TraceCaller();

            ArgumentChecker.Require("userId", userId, true);
            // Unlike the timestamp name and user id checks elsewhere, the session id itself is
            // also required here.
            ArgumentChecker.Require("sessionId", sessionId, true);

            // The transaction check runs after argument validation and before the user id is
            // parsed.
            RequireActiveTransaction();

            int uid = (ModelDbMappings.ParseIntOrNotify(userId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.ErrorPolicy)));

            OracleConnection connection = CreateConnection();
            try
            {
                OracleCommand command =
                    CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_session_set_sid");

                AddInputParameter(command, "p_uid", IdParam, uid);
                // The session id is bound with the `ColumnDefinition34` type, the same type
                // `SessionGetSid` uses for its output.
                AddInputParameter(command, "p_sid", ColumnDefinition34, sessionId);
                AddInputParameter(command, "p_timestamp", DateParam, timestamp);

                OpenConnectionInternal(connection);
                command.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }

            return;
        }

        /// <summary>
        /// Delete the sessionId for the user (user is then effectively logged off)
        /// </summary>
        /// <param name="userId">The unique ID of the user</param>
        public void SessionDelSid(string userId)
        {
            // Clears a user's stored session id through a stored procedure, which needs only the
            // numeric user id.
            TraceCaller();

            ArgumentChecker.Require("userId", userId, true);

            // Deleting counts as a write, so it also requires an active transaction.
            RequireActiveTransaction();

            int uid = (ModelDbMappings.ParseIntOrNotify(userId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.ErrorPolicy)));

            OracleConnection connection = CreateConnection();
            try
            {
                OracleCommand command =
                    CreateStoredProcedureCommand(connection, "spdm_procs.up_spdm_session_del_sid");

                AddInputParameter(command, "p_uid", IdParam, uid);

                OpenConnectionInternal(connection);
                // No output parameter is read, so the caller is not told whether the user had a
                // session to delete.
                command.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }

            return;
        }

        #endregion

        #endregion
    }
}
