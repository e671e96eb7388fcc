/*
 * Implements the PostgreSQL side of the database interface through Npgsql: the instance keeps the
 * connection string, an Id computed once from it, a command timeout, a lazily created update
 * context and at most one pending transaction context. Each annotation method validates its
 * arguments and converts the string ids to database integers first. It then creates a connection,
 * opens it inside try, runs a parameterized statement or stored procedure, and releases the
 * connection in finally. IceNetRuntimeException and DatabaseImplException pass through unchanged,
 * and every other exception goes to ktayok.fubqib. Methods that write call NotifyDbModification
 * before any connection is created.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

using Npgsql;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.CoreImpl.Database;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL
{
	/// <summary>
	/// Base class for database impl interface.
	/// </summary>
    public partial class CDatabase : IDatabase, ICommandFactory
    {
        /// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="connectionString"></param>
		public CDatabase(string connectionString)
		{
            // Computed once here from the connection string, and the Id property returns it
            // unchanged afterwards.
            jqpvwd             = DatabaseImplUtil.ComputeLocalRepositoryId(connectionString);
            mConnectionString             = connectionString;
		}

		#region IDatabase Members

		/// <summary>
		/// Id of database implementation.
		/// This id is used to allocate the right package to load.
		/// </summary>
		public string Id
		{
			[DebuggerStepThrough]
			get
			{
				return this.jqpvwd;
			}
		}


		/// <summary>
		/// Service name of database implementation.
		/// This service is used to identify the database type.
		/// </summary>
		public string Service
		{
			[DebuggerStepThrough]
			get
			{
				// Read from a static field, so every instance reports the same service name.
				return CDatabase.jqpvwb;
			}
		}


		/// <summary>
		/// Connection string to use with this database.
		/// </summary>
		public string ConnectionString
		{
			[DebuggerStepThrough]
			get
			{
				return this.mConnectionString;
			}
		}

		/// <summary>
		/// Get the type of underlying database.
		/// </summary>
		public DatabaseFamily DatabaseFamily
		{
			get {return DatabaseFamily.Postgres;}
		}


		/// <summary>
		/// Database version.
		/// </summary>
		internal static string DatabaseVersion
		{
			get {return jqpvwc;}
		}


		/// <summary>
		/// Command timeout in seconds.
		/// </summary>
		public int CommandTimeout
		{
			get { return jqpvwh; }
			set 
			{ 
				// Zero is accepted. A negative value throws before assignment, so the previous
				// timeout stays in effect.
				if (value < 0)
				{
					throw new System.ArgumentException("IDatabase.CommandTimeout cannot be negative.", "CommandTimeout");
				}
				jqpvwh = value; 
			}
		}


		/// <summary>
		/// Prepare a command by setting the command timeout.
		/// 
		/// @param sqlCommand Command to prepare.
		/// </summary>
		private void prepareCommand(NpgsqlCommand sqlCommand)
		{
			// Raises the command's own timeout to at least 3600 seconds and keeps a larger one: 30
			// becomes 3600, while 7200 stays 7200.
			sqlCommand.CommandTimeout = Math.Max( sqlCommand.CommandTimeout, 3600);
		}


		/// <summary>
		/// Update context of database implementation [CDatabaseImpl].
		/// </summary>
		public IUpdateContext UpdateContext
		{
			[DebuggerStepThrough]
			get
			{
				// Goes through the internal getter, so reading the public property creates the
				// context on first access.
				return this.updateContext;
			}
		}	

		internal CUpdateContext updateContext
		{
			[DebuggerStepThrough]
			get
			{
				// Created lazily on first access and kept; deleteUpdateContext only clears its timestamp.
				if (this.mUpdateContext == null)
				{
					this.mUpdateContext = new CUpdateContext(this);
				}

				return this.mUpdateContext;
			}
		}	

		
		/// <summary>
		/// Finish a pending database update context.
		/// </summary>
		internal void deleteUpdateContext()
		{
			if (mUpdateContext != null)
			{
				// Only the timestamp is cleared and the object stays cached; when no context was
				// ever created, nothing is created here.
				mUpdateContext.ClearTimestamp();
			}
		}



		/// <summary>
		/// Create a transaction context.
		/// </summary>
		/// <returns></returns>
		public ITransactionContext BeginTransaction()
		{
			// Delegates with IsolationLevel.Unspecified, so the same pending-transaction check
			// applies.
			return BeginTransaction (IsolationLevel.Unspecified);
		}


		/// <summary>
		/// Create a transaction context.
		/// </summary>
		/// <returns></returns>
		public ITransactionContext BeginTransaction(IsolationLevel isolationLevel)
		{
			logger.Debug("Create transaction context...");

			// check for pending transaction
			if (this.mDatabaseContext != null)
			{
				// Only one transaction context may be open per instance at a time, and
				// mDatabaseContext must be null on entry.
				logger.Error("Call to CDatabaseImpl.BeginTransaction() while transaction is still pending.");
				ExceptionHelper.ThrowDatabaseError4100(null);
			}

			// The new context receives this instance and is stored before the update context is
			// touched. If Begin throws, the field stays null and the timestamp is not cleared.
			this.mDatabaseContext = CTransactionContext.Begin(this, isolationLevel);
			// Starting a transaction resets the update context timestamp, so later update context
			// use starts from a cleared state.
			deleteUpdateContext();

			// Returns the same object that TransactionContext exposes from now on.
			return this.mDatabaseContext;
		}


		/// <summary>
		/// Transaction context of database implementation [CDatabaseImpl].
		/// </summary>
		public ITransactionContext TransactionContext
		{
			[DebuggerStepThrough]
			get {return mDatabaseContext;}
		}
		#endregion

		#region Annotations

		/// <summary>
		/// Remove attribute values of an annotation object.
		/// </summary>
		/// <param name="id">Id of the annotation object.</param>
		/// <param name="aAttrValues">Attribute values to remove.</param>
		public void AnnotationRemoveAttrValues(string id, AttrValueRecord[] aAttrValues)
		{
			TraceFncApi();
			// The id is checked with cwiber and the flag true, and the array is checked with
			// cwibeq, before anything else happens.
			qwqhki.cwiber("id", id, true);
			qwqhki.cwibeq("aAttrValues", aAttrValues);
			// The notification and the id conversion below run before the empty-array check. An
			// empty array therefore still notifies and still needs a convertible id, but opens no
			// connection.
			NotifyDbModification();

			int objId = ktayok.fubqht(id, qwqhki.cwibgb);
			if (aAttrValues.Length == 0)
			{
				return;
			}

			// Created outside try, so if creation itself throws, the finally block does not
			// attempt a release.
			NpgsqlConnection connection = CreateConnectionInternally();
			// Holds the attribute definition id of the record being processed, so the catch block
			// can report it. If the failure happens before any record, for example while opening,
			// the handler gets the empty string.
			string attrDefId = "";

			// removes all values matching a value type with one stored procedure
			void removeValues(string procedure, Func<AttrValueType, bool> matches)
			{
				// One command with two parameters, both initialised to -1, serves every matching
				// record of this pass; only the parameter values change per execution.
				NpgsqlCommand command = CreateSqlCommand(connection, procedure);
				NpgsqlParameter idParam = AddInputParam(command, "p_id", IntegerParam1, -1);
				NpgsqlParameter attrDefIdParam = AddInputParam(command, "p_attrdefid", IntegerParam1, -1);

				foreach (AttrValueRecord attrValue in aAttrValues)
				{
					if (matches(attrValue.ValueType))
					{
						// The conversion runs per record inside the loop, so an unconvertible
						// attribute definition id stops the pass partway through.
						int dbAttrDefId = ktayok.fubqht(attrValue.AttrDefId, qwqhki.cwibfp);
						idParam.Value = objId;
						attrDefIdParam.Value = dbAttrDefId;
						// Recorded before execution, so a failing call is reported with the record
						// that caused it.
						attrDefId = attrValue.AttrDefId;
						// One database round trip per matching record.
						command.ExecuteNonQuery();
					}
				}
			}

			try
			{
				// Opened inside try, so open failures go through the same exception handling as
				// the commands.
				OpenConnectionInternally(connection);

				// Four passes run over the whole array, and each pass creates its command even
				// when nothing matches. For one Real and two Integer records, pass two executes
				// twice, pass three once, and the others not at all.
				removeValues("up_spdm_ann_obj_removeattrval", valueType => valueType == AttrValueType.String || valueType == AttrValueType.String);
				// Bool and Integer values share the integer procedure.
				removeValues("up_spdm_ann_obj_removeattrval_int", valueType => valueType == AttrValueType.Bool || valueType == AttrValueType.Integer);
				removeValues("up_spdm_ann_obj_removeattrval_real", valueType => valueType == AttrValueType.Real);
				removeValues("up_spdm_ann_obj_removeattrval_date", valueType => valueType == AttrValueType.DateTime);
			}
			catch (IceNetRuntimeException)
			{
				// Already translated exceptions are rethrown as they are, instead of being handled
				// again by ktayok.fubqib.
				throw;
			}
			catch (DatabaseImplException)
			{
				throw;
			}
			catch (Exception exception)
			{
				// Other exceptions go to ktayok.fubqia twice, once with each error code and a
				// callback: one calls qwqhki.cwibgb with the object id, the other calls
				// qwqhki.cwibfp with the last attrDefId. Only then does ktayok.fubqib handle the
				// exception.
				ktayok.fubqia(exception, "PDTX_SCM_ANOBJ_NEX", () => qwqhki.cwibgb(id, exception));
				ktayok.fubqia(exception, "PDTX_SCM_ATRDF_NEX", () => qwqhki.cwibfp(attrDefId, exception));
				ktayok.fubqib(exception);
			}
			finally
			{
				// Runs on success and on failure, so the connection created above is always handed
				// back.
				ReleaseConnectionInternally(connection);
			}
		}


		/// <summary>
		/// Get the bulk attribute content of an annotation object.
		/// </summary>
		/// <param name="id">Id of the annotation object.</param>
		/// <param name="aDbAttrBulk">Bulk content or null if none is stored.</param>
		public void AnnotationGetAttrBulk(string id, out byte[] aDbAttrBulk)
		{
			TraceFncApi();
			qwqhki.cwiber("id", id, true);

			// Converted before any connection exists, so a bad id fails without opening one.
			int objId = ktayok.fubqht(id, qwqhki.cwibgb);
			// Stays null when no row exists for the object.
			aDbAttrBulk = null;

			NpgsqlConnection connection = CreateConnectionInternally();
			try
			{
				NpgsqlCommand command = CreateBlankSqlCommand(connection);
				command.CommandText = "SELECT c_content FROM t_ann_attrinst_bulk WHERE c_objid = @id";
				AddInputParam(command, "@id", IntegerParam1, objId);

				OpenConnectionInternally(connection);
				// SequentialAccess requires the columns to be read in order; only column 0 is read
				// here.
				using (NpgsqlDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess))
				{
					// Only the first row is used; any further rows for the same object are not
					// read.
					if (reader.Read())
					{
						// GetBytes with a null buffer returns the total length. For 1000 stored
						// bytes, a 1000-byte array is allocated and the second call fills it
						// starting at offset 0.
						long length = reader.GetBytes(0, 0, null, 0, 0);
						aDbAttrBulk = new byte[length];
						reader.GetBytes(0, 0, aDbAttrBulk, 0, (int)length);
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
			catch (Exception exception)
			{
				ktayok.fubqib(exception);
			}
			finally
			{
				ReleaseConnectionInternally(connection);
			}
		}


		/// <summary>
		/// Set the bulk attribute content of an annotation object.
		/// </summary>
		/// <param name="id">Id of the annotation object.</param>
		/// <param name="aDbAttrBulk">Bulk content.</param>
		public void AnnotationSetAttrBulk(string id, byte[] aDbAttrBulk)
		{
			TraceFncApi();
			qwqhki.cwiber("id", id, true);
			// The content array is validated before the modification notice and the id conversion.
			qwqhki.cwibeq("aDbAttrBulk", aDbAttrBulk);
			NotifyDbModification();

			int objId = ktayok.fubqht(id, qwqhki.cwibgb);

			NpgsqlConnection connection = CreateConnectionInternally();
			try
			{
				// The stored procedure receives the object id and the bytes; it alone decides
				// whether a row is inserted or replaced.
				NpgsqlCommand command = CreateSqlCommand(connection, "up_spdm_annotation_set_attrvalue_bulk");
				AddInputParam(command, "p_id", IntegerParam1, objId);
				// Sent as a bytea parameter, matching the procedure's p_bulk argument.
				AddInputParam(command, "p_bulk", ByteaParam, aDbAttrBulk);

				OpenConnectionInternally(connection);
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
			catch (Exception exception)
			{
				ktayok.fubqib(exception);
			}
			finally
			{
				ReleaseConnectionInternally(connection);
			}
		}


		/// <summary>
		/// Remove the bulk attribute content of an annotation object.
		/// </summary>
		/// <param name="id">Id of the annotation object.</param>
		public void AnnotationRemoveAttrBulk(string id)
		{
			TraceFncApi();
			qwqhki.cwiber("id", id, true);
			NotifyDbModification();

			int objId = ktayok.fubqht(id, qwqhki.cwibgb);

			NpgsqlConnection connection = CreateConnectionInternally();
			try
			{
				NpgsqlCommand command = CreateBlankSqlCommand(connection);
				// A plain DELETE. When no row matches, it succeeds silently, because the affected
				// row count is not checked.
				command.CommandText = "DELETE FROM t_ann_attrinst_bulk WHERE c_objid = @p_id";
				AddInputParam(command, "p_id", IntegerParam1, objId);

				OpenConnectionInternally(connection);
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
			catch (Exception exception)
			{
				ktayok.fubqib(exception);
			}
			finally
			{
				ReleaseConnectionInternally(connection);
			}
		}


		/// <summary>
		/// Get the table attribute content of an annotation object.
		/// </summary>
		/// <param name="id">Id of the annotation object.</param>
		/// <param name="aDbAttrTable">Table content or null if none is stored.</param>
		public void AnnotationGetAttrTable(string id, out byte[] aDbAttrTable)
		{
			TraceFncApi();
			qwqhki.cwiber("id", id, true);

			int objId = ktayok.fubqht(id, qwqhki.cwibgb);
			// Stays null when no table content row exists.
			aDbAttrTable = null;

			NpgsqlConnection connection = CreateConnectionInternally();
			try
			{
				NpgsqlCommand command = CreateBlankSqlCommand(connection);
				command.CommandText = "SELECT c_content FROM t_ann_attrinst_table WHERE c_objid = @p_id";
				AddInputParam(command, "p_id", IntegerParam1, objId);

				OpenConnectionInternally(connection);
				using (NpgsqlDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess))
				{
					if (reader.Read())
					{
						// Same two-step read as for bulk content: first the length, then a copy of
						// the full length into the new array.
						long length = reader.GetBytes(0, 0, null, 0, 0);
						aDbAttrTable = new byte[length];
						reader.GetBytes(0, 0, aDbAttrTable, 0, (int)length);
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
			catch (Exception exception)
			{
				ktayok.fubqib(exception);
			}
			finally
			{
				ReleaseConnectionInternally(connection);
			}
		}


		/// <summary>
		/// Set the table attribute content of an annotation object.
		/// </summary>
		/// <param name="id">Id of the annotation object.</param>
		/// <param name="aDbAttrTable">Table content.</param>
		public void AnnotationSetAttrTable(string id, byte[] aDbAttrTable)
		{
			TraceFncApi();
			qwqhki.cwiber("id", id, true);
			qwqhki.cwibeq("aDbAttrTable", aDbAttrTable);
			NotifyDbModification();

			int objId = ktayok.fubqht(id, qwqhki.cwibgb);

			NpgsqlConnection connection = CreateConnectionInternally();
			try
			{
				// This procedure uses the parameter names p_objid and p_blob, which differ from
				// the bulk procedure's; they must match the procedure's signature.
				NpgsqlCommand command = CreateSqlCommand(connection, "up_spdm_annotation_set_attr_table");
				AddInputParam(command, "p_objid", IntegerParam1, objId);
				AddInputParam(command, "p_blob", ByteaParam, aDbAttrTable);

				OpenConnectionInternally(connection);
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
			catch (Exception exception)
			{
				ktayok.fubqib(exception);
			}
			finally
			{
				ReleaseConnectionInternally(connection);
			}
		}


		/// <summary>
		/// Get a list of annotations, optionally filtered by object type, target and package.
		/// </summary>
		/// <param name="objTypeId">Object type filter or null.</param>
		/// <param name="inclSubtypes">Include subtypes of the object type.</param>
		/// <param name="targetType">Type of the target.</param>
		/// <param name="targetId">Target filter or null.</param>
		/// <param name="packageId">Package filter or null.</param>
		/// <param name="aAnnotations">Found annotations.</param>
		public void AnnotationGetList(string objTypeId, bool inclSubtypes, AnnotationTargetType targetType, string targetId, string packageId, out AnnotationRecord[] aAnnotations)
		{
			TraceFncApi();

			bool filterObjType = !string.IsNullOrEmpty(objTypeId);
			// A target id without a target type (None) filters nothing, as there is no table to look it up in.
			bool filterTarget  = !string.IsNullOrEmpty(targetId) && targetType != AnnotationTargetType.None;
			bool filterPackage = !string.IsNullOrEmpty(packageId);
			// The type cache is joined only when both an object type filter and subtypes are
			// requested. With inclSubtypes true but no objTypeId, no join and no type filter are
			// added.
			bool useTypeCache  = filterObjType && inclSubtypes;

			if (useTypeCache)
			{
				// Runs the pre-commit action registered under ktayop.eoxhrn before the query reads
				// t_objtype_cache.
				ExecuteRegisteredPreCommitAction(ktayop.eoxhrn);
			}

			aAnnotations = null;

			// Only active filters are converted; the others stay at -1 and are never bound as
			// parameters.
			int dbObjTypeId = filterObjType ? ktayok.fubqht(objTypeId, qwqhki.cwibfl) : -1;
			// The handler used for a failed conversion is chosen per target type through
			// ktayok.InvalidIdHandler.
			int dbTargetId  = filterTarget ? ktayok.fubqht(targetId, ktayok.InvalidIdHandler(targetType)) : -1;
			int dbPackageId = filterPackage ? ktayok.fubqht(packageId, qwqhki.cwibfc) : -1;

			NpgsqlConnection connection = CreateConnectionInternally();
			try
			{
				StringBuilder sqlBuilder = new StringBuilder();

				// With a target filter, an inner join keeps only annotations associated with that
				// one target, and only the five base columns are selected.
				if (filterTarget)
				{
					string assTable;
					string assColumn;
					switch (targetType)
					{
						case AnnotationTargetType.Package:
							assTable  = "t_ann_package_ass";
							assColumn = "c_packid";
							break;
						case AnnotationTargetType.AttrType:
							assTable  = "t_ann_attrtype_ass";
							assColumn = "c_attrtypeid";
							break;
						case AnnotationTargetType.ObjType:
							assTable  = "t_ann_objtype_ass";
							assColumn = "c_objtypeid";
							break;
						case AnnotationTargetType.RelType:
							assTable  = "t_ann_reltype_ass";
							assColumn = "c_reltypeid";
							break;
						case AnnotationTargetType.ObjAttrDef:
							assTable  = "t_ann_attrdef_ass";
							assColumn = "c_attrdefid";
							break;
						case AnnotationTargetType.RelAttrDef:
							assTable  = "t_ann_attrdef_r_ass";
							assColumn = "c_attrdefid";
							break;
						default:
							// Reached for any target type the switch does not list; None cannot
							// arrive here because filterTarget excludes it.
							throw qwqhkm.gpnvze(null, "CDatabaseImpl.AnnotationGetList: AnnotationTargetType mismatch.");
					}

					sqlBuilder.Append(
						"SELECT \t\toi.c_id,\n" +
						"\t\t\t\toi.c_objtypeid,\n" +
						"\t\t\t\toi.c_packid,\n" +
						"\t\t\t\toi.c_name,\n" +
						"\t\t\t\toi.c_descr\n" +
						"FROM \t\t\tt_ann_objinst oi\n");

					if (useTypeCache)
					{
						sqlBuilder.Append("INNER JOIN\t\tt_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n");
					}

					// The table and column names come from the fixed literals in the switch above;
					// all filter values are bound as parameters.
					sqlBuilder.Append(
						"INNER JOIN\t\t" + assTable + " ass ON oi.c_id  = ass.c_objid\n" +
						"WHERE\t\t\tass." + assColumn + "\t= @targetid\n");

					if (filterObjType)
					{
						if (inclSubtypes)
						{
							// Matches through the cache: a cache row with c_objtypeid 7 and
							// c_subtypeid 9 lets an annotation of type 9 pass the filter 7.
							sqlBuilder.Append("AND\t\t\totc.c_objtypeid\t= @objtypeid\n");
						}
						else
						{
							sqlBuilder.Append("AND\t\t\toi.c_objtypeid\t= @objtypeid\n");
						}
					}

					if (filterPackage)
					{
						sqlBuilder.Append("AND\t\t\toi.c_packid\t= @packid\n");
					}
				}
				else
				{
					// Without a target filter, the six association columns come from left joins,
					// so annotations without associations still appear with nulls. An annotation
					// with several association rows yields one row per combination, and each
					// becomes a separate record.
					sqlBuilder.Append(
						"SELECT \t\toi.c_id,\n" +
						"\t\t\t\toi.c_objtypeid,\n" +
						"\t\t\t\toi.c_packid,\n" +
						"\t\t\t\toi.c_name,\n" +
						"\t\t\t\toi.c_descr,\n" +
						"\t\t\t\tpck.c_packid,\n" +
						"\t\t\t\tatp.c_attrtypeid,\n" +
						"\t\t\t\totp.c_objtypeid,\n" +
						"\t\t\t\trtp.c_reltypeid,\n" +
						"\t\t\t\toad.c_attrdefid,\n" +
						"\t\t\t\trad.c_attrdefid\n" +
						"FROM \t\t\tt_ann_objinst oi\n");

					if (useTypeCache)
					{
						sqlBuilder.Append("INNER JOIN\t\tt_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n");
					}

					sqlBuilder.Append(
						"LEFT OUTER JOIN t_ann_package_ass   pck ON oi.c_id = pck.c_objid\n" +
						"LEFT OUTER JOIN t_ann_attrtype_ass  atp ON oi.c_id = atp.c_objid\n" +
						"LEFT OUTER JOIN t_ann_objtype_ass   otp ON oi.c_id = otp.c_objid\n" +
						"LEFT OUTER JOIN t_ann_reltype_ass   rtp ON oi.c_id = rtp.c_objid\n" +
						"LEFT OUTER JOIN t_ann_attrdef_ass   oad ON oi.c_id = oad.c_objid\n" +
						"LEFT OUTER JOIN t_ann_attrdef_r_ass rad ON oi.c_id = rad.c_objid\n");

					if (filterObjType)
					{
						string typeAlias = inclSubtypes ? "otc" : "oi";
						// The first active filter opens the WHERE clause.
						sqlBuilder.Append("WHERE\t\t\t" + typeAlias + ".c_objtypeid\t= @objtypeid\n");
					}

					if (filterPackage)
					{
						// With only a package filter this writes "WHERE oi.c_packid = @packid";
						// with both filters it appends AND.
						string keyword = filterObjType ? "AND" : "WHERE";
						sqlBuilder.Append(keyword + "\toi.c_packid\t= @packid\n");
					}
				}

				string sql = sqlBuilder.ToString();
				// Logs the SQL text only; the parameter values are not included.
				logger.DebugFormat("SQL: \n{0}", new object[] { sql });

				NpgsqlCommand command = CreateBlankSqlCommand(connection);
				command.CommandText = sql;

				// Parameters are added only for the placeholders that were written into the SQL.
				if (filterObjType)
				{
					AddInputParam(command, "@objtypeid", IntegerParam1, dbObjTypeId);
				}
				if (filterTarget)
				{
					AddInputParam(command, "@targetid", IntegerParam1, dbTargetId);
				}
				if (filterPackage)
				{
					AddInputParam(command, "@packid", IntegerParam1, dbPackageId);
				}

				// target types in the order of the joined association columns
				AnnotationTargetType[] columnTargetTypes =
				{
					AnnotationTargetType.Package,
					AnnotationTargetType.AttrType,
					AnnotationTargetType.ObjType,
					AnnotationTargetType.RelType,
					AnnotationTargetType.ObjAttrDef,
					AnnotationTargetType.RelAttrDef
				};
				// Columns 0 to 4 are the base columns. Index 0 maps to column 5 (pck.c_packid) and
				// index 5 to column 10 (rad.c_attrdefid); these columns exist only in the
				// unfiltered query.
				const int firstTargetColumn = 5;

				List<AnnotationRecord> records = new List<AnnotationRecord>();

				OpenConnectionInternally(connection);
				using (NpgsqlDataReader reader = command.ExecuteReader(CommandBehavior.Default))
				{
					while (reader.Read())
					{
						AnnotationRecord record = new AnnotationRecord();
						// The object id gets the "a." prefix, so 42 becomes "a.42". The type and
						// package ids are plain invariant-culture numbers.
						record.ObjId       = "a." + reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
						record.TypeId      = reader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
						record.PackageId   = reader.GetInt32(2).ToString(CultureInfo.InvariantCulture);
						record.Name        = reader.GetString(3);
						record.Description = reader.GetString(4);

						if (filterTarget)
						{
							// The caller's target type and target id string are copied unchanged,
							// not the converted database integer.
							record.TargetType = targetType;
							record.TargetId   = targetId;
						}
						else
						{
							for (int index = 0; index < columnTargetTypes.Length; index++)
							{
								int column = firstTargetColumn + index;
								// The first non-null association column in the order above wins.
								// With pck null and atp 15, the record gets AttrType and "15". If
								// every column is null, both fields keep their defaults.
								if (!reader.IsDBNull(column))
								{
									record.TargetType = columnTargetTypes[index];
									record.TargetId   = reader.GetInt32(column).ToString(CultureInfo.InvariantCulture);
									break;
								}
							}
						}

						records.Add(record);
					}
				}

				// Assigned only after the reader has finished, so on failure the out parameter
				// stays null.
				aAnnotations = records.ToArray();
			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException)
			{
				throw;
			}
			catch (Exception exception)
			{
				ktayok.fubqib(exception);
			}
			finally
			{
				ReleaseConnectionInternally(connection);
			}
		}


		/// <summary>
		/// Get all attribute values of all annotation objects.
		/// </summary>
		/// <param name="aAttrValues">Plain attribute values.</param>
		/// <param name="aTableAttrValues">Table attribute values.</param>
		/// <param name="aBulkAttrValues">Bulk attribute values.</param>
		public void AnnotationsGetAllAttrValues(out AnnotationAttrValueRecord[] aAttrValues, out AnnotationTableAttrValueRecord[] aTableAttrValues, out AnnotationBulkAttrValueRecord[] aBulkAttrValues)
		{
			TraceFncApi();

			aAttrValues      = null;
			aTableAttrValues = null;
			aBulkAttrValues  = null;

			// Six statements run in one command. The reader below consumes the results in exactly
			// this order with NextResult, so reordering the statements requires reordering the
			// loops.
			string sql =
				"SELECT c_attrdefid, c_objid, c_value AS v_string FROM t_ann_attrinst     ;" +
				"SELECT c_attrdefid, c_objid, c_value AS v_date   FROM t_ann_attrinst_date;" +
				"SELECT c_attrdefid, c_objid, c_value AS v_real   FROM t_ann_attrinst_real;" +
				"SELECT c_attrdefid, c_objid, c_value AS v_int    FROM t_ann_attrinst_int ;" +
				"SELECT c_objid, c_content AS v_table FROM t_ann_attrinst_table;" +
				"SELECT c_objid, c_content AS v_bulk  FROM t_ann_attrinst_bulk ;";

			NpgsqlConnection connection = CreateConnectionInternally();
			logger.DebugFormat("SQL: \n{0}", new object[] { sql });

			string toAnnotationId(int value)
			{
				return "a." + value.ToString(CultureInfo.InvariantCulture);
			}

			// Columns 0 and 1 are read before readValue reads column 2, matching the column order
			// of the first four statements.
			AnnotationAttrValueRecord readAttrValue(NpgsqlDataReader reader, Func<object> readValue)
			{
				return new AnnotationAttrValueRecord()
				{
					AttrDefId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture),
					ObjId     = toAnnotationId(reader.GetInt32(1)),
					AttrValue = readValue()
				};
			}

			try
			{
				List<AnnotationAttrValueRecord> attrValues = new List<AnnotationAttrValueRecord>();
				List<AnnotationTableAttrValueRecord> tableAttrValues = new List<AnnotationTableAttrValueRecord>();
				List<AnnotationBulkAttrValueRecord> bulkAttrValues = new List<AnnotationBulkAttrValueRecord>();

				NpgsqlCommand command = CreateBlankSqlCommand(connection);
				command.CommandText = sql;

				OpenConnectionInternally(connection);
				using (NpgsqlDataReader reader = command.ExecuteReader(CommandBehavior.Default))
				{
					// string values
					while (reader.Read())
					{
						// The string, date, real and integer values all go into one list, grouped
						// in that order, and within each group in the order the database returns
						// them.
						attrValues.Add(readAttrValue(reader, () => reader.GetString(2)));
					}

					// date values
					reader.NextResult();
					while (reader.Read())
					{
						// Each date is passed through qwqhkk.pypmtc before it is stored.
						attrValues.Add(readAttrValue(reader, () => qwqhkk.pypmtc(reader.GetDateTime(2))));
					}

					// real values
					reader.NextResult();
					while (reader.Read())
					{
						attrValues.Add(readAttrValue(reader, () => reader.GetDouble(2)));
					}

					// integer values
					reader.NextResult();
					while (reader.Read())
					{
						// Read as Int64, so integer and bool values arrive boxed as long.
						attrValues.Add(readAttrValue(reader, () => reader.GetInt64(2)));
					}

					// table values
					reader.NextResult();
					while (reader.Read())
					{
						tableAttrValues.Add(new AnnotationTableAttrValueRecord()
						{
							ObjId       = toAnnotationId(reader.GetInt32(0)),
							ByteContent = (byte[])reader.GetValue(1)
						});
					}

					// bulk values
					reader.NextResult();
					while (reader.Read())
					{
						bulkAttrValues.Add(new AnnotationBulkAttrValueRecord()
						{
							ObjId       = toAnnotationId(reader.GetInt32(0)),
							ByteContent = (byte[])reader.GetValue(1)
						});
					}

					// Assigned only after all six results have been read; if anything throws, the
					// outputs keep the null values set at the start.
					aAttrValues      = attrValues.ToArray();
					aTableAttrValues = tableAttrValues.ToArray();
					aBulkAttrValues  = bulkAttrValues.ToArray();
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
			catch (Exception exception)
			{
				ktayok.fubqib(exception);
			}
			finally
			{
				ReleaseConnectionInternally(connection);
			}
		}
		#endregion
    }
}
