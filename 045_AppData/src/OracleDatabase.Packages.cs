/*
 * Stores and reads package records and the links between them in an Oracle database, and also
 * reads the stored schema version and manages some transaction flags. Each package method traces
 * the caller and checks its arguments. The write methods also require an active transaction and
 * turn the text ids into integers. Every method then opens its own connection, runs one stored
 * procedure of spdm_procs (the schema version uses a plain SELECT), maps output parameters or
 * cursor rows into PackageRecord values, and releases the connection in finally.
 * IceNetRuntimeException and DatabaseImplException are rethrown unchanged. Any other exception
 * goes to ModelDbMappings, first against specific Oracle error codes and then to the general
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Globalization;
using RaltaDor.IceNet.Core.Configuration;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Logging;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Query.Expression;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base.Database;
using System.Data.OracleClient;

namespace App.Data
{
	public partial class OracleDatabase : IDatabase, ICommandFactory
	{ 
		#region Common methods

		/// <summary>
		/// Turns a user wildcard string into an escaped LIKE pattern that uses '|' as the escape
		/// character. The order of the Replace calls matters. The escape character is doubled first
		/// so that escapes added later are not escaped again. The characters %, _, [, ], ^ are
		/// escaped next, and only then are * and ? mapped to % and _, so those new wildcards stay
		/// unescaped. Example: "a_b*" becomes "a|_b*" after the underscore step and "a|_b%" at the
		/// end.
		/// </summary>
		protected static string EscapeLikePattern(string dataString)
		{
			const string esc = @"|";
			return dataString.Replace(esc, esc + esc).Replace("%", esc + "%").Replace("_", esc + "_").
				Replace("[", esc + "[").Replace("]", esc + "]").Replace("^", esc + "^").Replace("*", "%").Replace("?",
					"_");
		}
        #endregion


        #region Transaction controlling

        /// <summary>
        /// Works through the pending Items from last to first, running each one's pre-commit
        /// action. The loop ends only when Items.Count reaches zero, so it depends on
        /// ExecutePreCommitAction removing the item it was given from Items.
        /// </summary>
        internal void ClearPendingItems()
        {

            if(Items != null)
            {
                while (Items.Count > 0)
                {
                    ExecutePreCommitAction(Items[Items.Count - 1]);
                }

            }
        }


        /// <summary>
        /// Sets the committing flag on the transaction Options, which CommitRangeUpdates later
        /// checks.
        /// </summary>
        internal void MarkRangeUpdated()
        {
            // With no Options there is no transaction context, and this is reported through
            // ErrorLogger.
            if (Options == null)
            {
                ErrorLogger.Report((Exception)null, "SetTransactionNumberRangeUpdated: no transaction context present.");
            }
            Options.committing = true;
        }
#pragma warning disable 612
		/// <summary>
		/// When a transaction context exists and MarkRangeUpdated has set its committing flag, this
		/// reports a failure with no exception attached. Without Options it does nothing.
		/// </summary>
		internal void CommitRangeUpdates()
        {
            if (Options != null)
            {
                if (Options.committing)
                {
                    ErrorLogger.ReportFailure((Exception)null);
                }
            }
        }

#pragma warning restore 612
        #endregion

		/// <summary>
		/// Public instance view of the same SchemaVersionText that the static SchemaVersion
		/// returns.
		/// </summary>
		public string CompatibleSchemaVersion
        {
            get
            {
                return SchemaVersionText;
            }
        }

        /// <summary>
        /// Static, assembly-internal access to the schema version, usable without an OracleDatabase
        /// instance.
        /// </summary>
        internal static string SchemaVersion
        {
            get
            {
                return SchemaVersionText;
            }
        }

		/// <summary>
		/// Reads the version text from the t_version row whose c_item is 'DBSCHEMA'. This is a
		/// plain SQL text command, not a stored procedure.
		/// </summary>
		public void GetDatabaseSchemaVersion(out string schemaVersion)
		{
			TraceCaller();

			// Assigned before the try so that the out parameter holds "" if the general exception
			// handler returns without throwing.
			schemaVersion = "";

			OracleConnection oOraConn = CreateConnection();
			try
			{
				OracleCommand oOraCmd = CreateCommand(oOraConn);

				oOraCmd.CommandText = "SELECT c_version FROM t_version WHERE c_item = 'DBSCHEMA'";
				// The connection is opened only after the command is built and just before it
				// runs.
				OpenConnectionInternal(oOraConn);
				// ExecuteScalar returns null when no row matches, and the cast passes that null
				// through. A DBNull value fails the cast and ends up in the general catch.
				schemaVersion = (string)oOraCmd.ExecuteScalar();

			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException)
			{
				throw;
			}
			catch (Exception e3)
			{
				ModelDbMappings.HandleDatabaseException(e3);
			}
			finally
			{
				ReleaseConnectionInternal(oOraConn);
			}
		}



        /// <summary>
        /// Creates a package through up_spdm_package_create and returns the new numeric id as text.
        /// The name is kept in a CreateContext so that the error callback can see which request
        /// failed.
        /// </summary>
        public void PackageCreate(string name, string displayName, string description, string version, out string id)
        {
            CreateContext context = new CreateContext();
            context.Name = name;
            TraceCaller();

            ArgumentChecker.RequireArgument("name", context.Name, true);
            ArgumentChecker.RequireArgument("displayName", displayName, true);
            // Unlike the other arguments, description goes through the object overload without the
            // extra true flag.
            ArgumentChecker.RequireArgument("description", (object)description);
            ArgumentChecker.RequireArgument("version", version, true);
            RequireActiveTransaction();

            // Preset so the out parameter is assigned on every path, including a failure that the
            // handlers absorb.
            id = "";

            OracleConnection oOraConn = CreateConnection();
            try
            {
                OracleCommand oOraCmd = CreateStoredProcedureCommand(oOraConn, "spdm_procs.up_spdm_package_create");
                AddInputParameter(oOraCmd, "p_name", NameParam, context.Name);
                AddInputParameter(oOraCmd, "p_dispname", DisplayNameParam, displayName);
                AddInputParameter(oOraCmd, "p_descr", DescriptionParam, description);
                AddInputParameter(oOraCmd, "p_version", ColumnDefinition07, version);
                // p_id is bound as output only, and the procedure fills it with the id it
                // assigned.
                OracleParameter oIdParam = AddOutputParameter(oOraCmd, "p_id", IdParam);
                OpenConnectionInternal(oOraConn);
                oOraCmd.ExecuteNonQuery();
                // The returned integer is formatted with the invariant culture, so 42 always
                // becomes "42" whatever the thread culture is.
                id = ((int)oIdParam.Value).ToString(CultureInfo.InvariantCulture);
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
                // Bundles the request context and the exception so that OnCreateError can act on
                // them. The failure is matched against CreateErrorCode first, and only then does
                // the general database handler run.
                CreateFailure3 failure = new CreateFailure3();
                failure.Request = context;
                failure.Exception2 = ex;
                ModelDbMappings.HandleOracleError(failure.Exception2, CreateErrorCode, failure.OnCreateError);
                ModelDbMappings.HandleDatabaseException(failure.Exception2);
            }
            finally
            {
                ReleaseConnectionInternal(oOraConn);
            }
        }

        /// <summary>
        /// Deletes a package by id. Unlike update, it registers a Delete pre-commit action before
        /// the id is parsed or the procedure runs.
        /// </summary>
        public void PackageDelete(string id)
        {
            DeleteContext context = new DeleteContext();
            context.Id2 = id;
            TraceCaller();

            ArgumentChecker.RequireArgument("id", context.Id2, true);
            RequireActiveTransaction();
            RegisterPreCommitAction(AccessMode.Delete);

            // A non-numeric id is passed to ParseIntOrNotify with ArgumentChecker.ResolveRoleKey
            // rather than silently skipped, in contrast to the read methods.
            int packageId = ModelDbMappings.ParseIntOrNotify(context.Id2, ArgumentChecker.ResolveRoleKey);

            OracleConnection oOraConn = CreateConnection();
            try
            {
                OracleCommand oOraCmd = CreateStoredProcedureCommand(oOraConn, "spdm_procs.up_spdm_package_delete");
                AddInputParameter(oOraCmd, "p_id", IdParam, packageId);
                OpenConnectionInternal(oOraConn);
                oOraCmd.ExecuteNonQuery();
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
                DeleteFailure failure = new DeleteFailure();
                failure.Request = context;
                failure.Exception2 = ex;
                ModelDbMappings.HandleOracleError(failure.Exception2, DeleteErrorCode, failure.OnDeleteError);
                ModelDbMappings.HandleDatabaseException(failure.Exception2);
            }
            finally
            {
                ReleaseConnectionInternal(oOraConn);
            }
        }

        /// <summary>
        /// Overwrites all editable fields of an existing package. Arguments are checked the same
        /// way as in PackageCreate, plus the id.
        /// </summary>
        public void PackageUpdate(string id, string name, string displayName, string description, string version)
        {
            UpdateContext3 context = new UpdateContext3();
            context.Id2 = id;
            context.Name = name;
            TraceCaller();

            ArgumentChecker.RequireArgument("id", context.Id2, true);
            ArgumentChecker.RequireArgument("name", context.Name, true);
            ArgumentChecker.RequireArgument("displayName", displayName, true);
            ArgumentChecker.RequireArgument("description", (object)description);
            ArgumentChecker.RequireArgument("version", version, true);
            RequireActiveTransaction();

            int packageId = ModelDbMappings.ParseIntOrNotify(context.Id2, ArgumentChecker.ResolveRoleKey);

            OracleConnection oOraConn = CreateConnection();
            try
            {
                OracleCommand oOraCmd = CreateStoredProcedureCommand(oOraConn, "spdm_procs.up_spdm_package_update");
                AddInputParameter(oOraCmd, "p_id", IdParam, packageId);
                AddInputParameter(oOraCmd, "p_name", NameParam, context.Name);
                AddInputParameter(oOraCmd, "p_dispname", DisplayNameParam, displayName);
                AddInputParameter(oOraCmd, "p_descr", DescriptionParam, description);
                AddInputParameter(oOraCmd, "p_version", ColumnDefinition07, version);
                OpenConnectionInternal(oOraConn);
                oOraCmd.ExecuteNonQuery();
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
                UpdateFailure3 failure = new UpdateFailure3();
                failure.Request = context;
                failure.Exception2 = ex;
                // The failure is checked against DeleteErrorCode first and then CreateErrorCode,
                // so a delete-code match reaches OnDeleteError before the create callback gets a
                // chance.
                ModelDbMappings.HandleOracleError(failure.Exception2, DeleteErrorCode, failure.OnDeleteError);
                ModelDbMappings.HandleOracleError(failure.Exception2, CreateErrorCode, failure.OnCreateError);
                ModelDbMappings.HandleDatabaseException(failure.Exception2);
            }
            finally
            {
                ReleaseConnectionInternal(oOraConn);
            }
        }

        /// <summary>
        /// Looks a package up by id without needing a transaction. sRecord starts as an empty
        /// record, so callers receive a non-null value even when nothing is found.
        /// </summary>
        public void PackageGetDetails(string id, out bool isFound, out PackageRecord sRecord)
        {
            TraceCaller();

            ArgumentChecker.RequireArgument("id", id, true);

            isFound = false;
            sRecord = new PackageRecord();

            int packageId;
            // An id that does not parse as an integer counts as not found, and no database call is
            // made.
            if (!ModelDbMappings.TryParseInt(id, out packageId))
            {
                return;
            }

            OracleConnection oOraConn = CreateConnection();
            try
            {
                OracleCommand oOraCmd = CreateStoredProcedureCommand(oOraConn, "spdm_procs.up_spdm_package_getdetail");
                AddInputParameter(oOraCmd, "p_id", IdParam, packageId);
                OracleParameter oNameParam = AddOutputParameter(oOraCmd, "p_name", NameParam);
                OracleParameter oDispNameParam = AddOutputParameter(oOraCmd, "p_dispname", DisplayNameParam);
                OracleParameter oDescrParam = AddOutputParameter(oOraCmd, "p_descr", DescriptionParam);
                OracleParameter oVersionParam = AddOutputParameter(oOraCmd, "p_version", ColumnDefinition07);
                OpenConnectionInternal(oOraConn);
                oOraCmd.ExecuteNonQuery();

                // A DBNull p_name is taken to mean that no package has this id. All other fields
                // are read only when it is present.
                isFound = !Convert.IsDBNull(oNameParam.Value);
                if (isFound)
                {
                    // Id is copied from the caller's string as given, not rebuilt from packageId.
                    sRecord.Id = id;
                    sRecord.Name = (string)oNameParam.Value;
                    sRecord.DisplayName = (string)oDispNameParam.Value;
                    // Description is the only nullable column here, and DBNull becomes "".
                    sRecord.Description = Convert.IsDBNull(oDescrParam.Value) ? "" : (string)oDescrParam.Value;
                    sRecord.Version = (string)oVersionParam.Value;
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
                ReleaseConnectionInternal(oOraConn);
            }
        }



        /// <summary>
        /// Same as PackageGetDetails but keyed by name. The roles are swapped: p_id is the output
        /// and p_name is the input.
        /// </summary>
        public void PackageGetDetailsByName(string name, out bool isFound, out PackageRecord sRecord)
        {
            TraceCaller();

            ArgumentChecker.RequireArgument("name", name, true);

            isFound = false;
            sRecord = new PackageRecord();

            OracleConnection oOraConn = CreateConnection();
            try
            {
                OracleCommand oOraCmd = CreateStoredProcedureCommand(oOraConn, "spdm_procs.up_spdm_package_getdetail_bn");
                OracleParameter oIdParam = AddOutputParameter(oOraCmd, "p_id", IdParam);
                // p_name is an input parameter, so its Value read back later is the name passed
                // in.
                OracleParameter oNameParam = AddInputParameter(oOraCmd, "p_name", NameParam, name);
                OracleParameter oDispNameParam = AddOutputParameter(oOraCmd, "p_dispname", DisplayNameParam);
                OracleParameter oDescrParam = AddOutputParameter(oOraCmd, "p_descr", DescriptionParam);
                OracleParameter oVersionParam = AddOutputParameter(oOraCmd, "p_version", ColumnDefinition07);
                OpenConnectionInternal(oOraConn);
                oOraCmd.ExecuteNonQuery();

                // Found or not is decided by whether the procedure returned an id.
                isFound = !Convert.IsDBNull(oIdParam.Value);
                if (isFound)
                {
                    sRecord.Id = ((int)oIdParam.Value).ToString(CultureInfo.InvariantCulture);
                    sRecord.Name = (string)oNameParam.Value;
                    sRecord.DisplayName = (string)oDispNameParam.Value;
                    sRecord.Description = Convert.IsDBNull(oDescrParam.Value) ? "" : (string)oDescrParam.Value;
                    sRecord.Version = (string)oVersionParam.Value;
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
                ReleaseConnectionInternal(oOraConn);
            }
        }


        /// <summary>
        /// Reads all packages from the ref cursor that up_spdm_package_getlist returns in
        /// io_cursor.
        /// </summary>
        public void PackageGetList(out PackageRecord[] aPackages)
        {
            TraceCaller();


            // Created outside the try so that the array assigned after finally exists even when
            // the general handler absorbs an error. In that case it holds only the rows read
            // before the failure.
            List<PackageRecord>	aList = new List<PackageRecord>();

            OracleConnection oOraConn = CreateConnection();
            try
            {
                OracleCommand oOraCmd = CreateStoredProcedureCommand(oOraConn, "spdm_procs.up_spdm_package_getlist");
                AddOutputParameter(oOraCmd, "io_cursor", CursorParam);
                OpenConnectionInternal(oOraConn);
                using (OracleDataReader oReader = oOraCmd.ExecuteReader())
                {
                    while (oReader.Read())
                    {
                        PackageRecord sRecord = new PackageRecord();
                        // Columns are read by position: 0 is the integer id, 1 the name, 2 the
                        // display name, 3 the nullable description and 4 the version. The
                        // procedure's select order must match this.
                        sRecord.Id = oReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        sRecord.Name = oReader.GetString(1);
                        sRecord.DisplayName = oReader.GetString(2);
                        sRecord.Description = oReader.IsDBNull(3) ? "" : oReader.GetString(3);
                        sRecord.Version = oReader.GetString(4);
                        aList.Add(sRecord);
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
                ReleaseConnectionInternal(oOraConn);
            }

            aPackages = aList.ToArray();
        }

        /// <summary>
        /// Records that package id depends on targetId. Both ids must be numeric, and both use the
        /// IdParam definition.
        /// </summary>
        public void PackageAddDependency(string id, string targetId)
        {
            AddDependencyContext context = new AddDependencyContext();
            context.Id2 = id;
            context.TargetId = targetId;
            TraceCaller();

            ArgumentChecker.RequireArgument("id", context.Id2, true);
            ArgumentChecker.RequireArgument("targetId", context.TargetId, true);
            RequireActiveTransaction();

            int packageId = ModelDbMappings.ParseIntOrNotify(context.Id2, ArgumentChecker.ResolveRoleKey);
            int targetPackageId = ModelDbMappings.ParseIntOrNotify(context.TargetId, ArgumentChecker.ResolveRoleKey);

            OracleConnection oOraConn = CreateConnection();
            try
            {
                OracleCommand oOraCmd = CreateStoredProcedureCommand(oOraConn, "spdm_procs.up_spdm_package_dpcy_add");
                AddInputParameter(oOraCmd, "p_id", IdParam, packageId);
                AddInputParameter(oOraCmd, "p_tgtid", IdParam, targetPackageId);
                OpenConnectionInternal(oOraConn);
                oOraCmd.ExecuteNonQuery();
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
                AddDependencyFailure failure = new AddDependencyFailure();
                failure.Request = context;
                failure.Exception2 = ex;
                // Error codes are tried in order: DeleteErrorCode, then DependencyErrorCode, then
                // DependencyDuplicateCode, and the general handler runs last.
                ModelDbMappings.HandleOracleError(failure.Exception2, DeleteErrorCode, failure.OnDeleteError);
                ModelDbMappings.HandleOracleError(failure.Exception2, DependencyErrorCode, failure.OnDependencyError);
                ModelDbMappings.HandleOracleError(failure.Exception2, DependencyDuplicateCode, failure.OnDependencyDuplicate);
                ModelDbMappings.HandleDatabaseException(failure.Exception2);
            }
            finally
            {
                ReleaseConnectionInternal(oOraConn);
            }
        }


        /// <summary>
        /// Removes the dependency link from id to targetId, with the same validation and parsing as
        /// PackageAddDependency.
        /// </summary>
        public void PackageRemoveDependency(string id, string targetId)
        {
            RemoveDependencyContext context = new RemoveDependencyContext();
            context.Id2 = id;
            context.TargetId = targetId;
            TraceCaller();

            ArgumentChecker.RequireArgument("id", context.Id2, true);
            ArgumentChecker.RequireArgument("targetId", context.TargetId, true);
            RequireActiveTransaction();

            int packageId = ModelDbMappings.ParseIntOrNotify(context.Id2, ArgumentChecker.ResolveRoleKey);
            int targetPackageId = ModelDbMappings.ParseIntOrNotify(context.TargetId, ArgumentChecker.ResolveRoleKey);

            OracleConnection oOraConn = CreateConnection();
            try
            {
                OracleCommand oOraCmd = CreateStoredProcedureCommand(oOraConn, "spdm_procs.up_spdm_package_dpcy_remove");
                AddInputParameter(oOraCmd, "p_id", IdParam, packageId);
                AddInputParameter(oOraCmd, "p_tgtid", IdParam, targetPackageId);
                OpenConnectionInternal(oOraConn);
                oOraCmd.ExecuteNonQuery();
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
                RemoveDependencyFailure failure = new RemoveDependencyFailure();
                failure.Request = context;
                failure.Exception2 = ex;
                ModelDbMappings.HandleOracleError(failure.Exception2, DeleteErrorCode, failure.OnDeleteError);
                ModelDbMappings.HandleOracleError(failure.Exception2, DependencyErrorCode, failure.OnDependencyError);
                // Mirrors the add case, except that the last specific code is
                // DependencyMissingCode, routed to OnDependencyMissing.
                ModelDbMappings.HandleOracleError(failure.Exception2, DependencyMissingCode, failure.OnDependencyMissing);
                ModelDbMappings.HandleDatabaseException(failure.Exception2);
            }
            finally
            {
                ReleaseConnectionInternal(oOraConn);
            }
        }
	}
}
