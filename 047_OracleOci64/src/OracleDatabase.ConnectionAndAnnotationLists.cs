/* CDatabase.cs */

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

using RaltaDor.IceNet.CoreImpl.Base;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;

using Oracle.ManagedDataAccess.Client;
using OracleConnection = Oracle.ManagedDataAccess.Client.OracleConnection;
using OracleParameter = Oracle.ManagedDataAccess.Client.OracleParameter;
using OracleCommand = Oracle.ManagedDataAccess.Client.OracleCommand;
using OracleDbType = Oracle.ManagedDataAccess.Client.OracleDbType;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;




public partial class OracleDatabase : IDatabase, ICommandFactory
{
    /// <summary>
    /// Constructor on connection string.
    /// </summary>
    public OracleDatabase(string connectionString)
    {
        // Id is derived from the connection string by the validator, while connectionString keeps
        // the raw string that is actually used to open connections.
        this.databaseId = ArgumentValidator.CreateDatabaseId(connectionString);
        this.connectionString = connectionString;
    }


    /// <summary>
    /// Unique ID of this layer, so that unnecessary calls to the same DB can be avoided
    /// </summary>
    public string Id
    {
        get
        {
            // Returns the identifier that the constructor derived from the connection string
            // through ArgumentValidator.CreateDatabaseId. It is not the raw connection string.
            return (this.databaseId);
        }
    }


    /// <summary>
    /// Unique service name which identifies this access.
    /// </summary>
    public string Service
    {
        get
        {
            // Returns the class-level ProviderName value, so every instance reports the same
            // service name whatever its connection string.
            return (ProviderName);
        }
    }


    /// <summary>
    /// Returns the connection string.
    /// </summary>
    public string ConnectionString
    {
        get
        {
            return (this.connectionString);
        }
    }


    /// <summary>
    /// Returns the database family.
    /// </summary>
	public DatabaseFamily DatabaseFamily
    {
        get
        {
			// This layer always reports the Oracle family, whatever the connection string points
			// to.
			return (DatabaseFamily.Oracle);
        }
    }


    /// <summary>
    /// Gets/sets the general command timeout for the database access layer.
    /// </summary>
    public int CommandTimeout
    {
        get
        {
            // The timeout is kept in SessionId, which is the field the command factories below
            // read when they set OracleCommand.CommandTimeout.
            return (this.SessionId);
        }
        set
        {
            // Negative values are rejected. Zero is accepted, and because the factories apply the
            // value only when it is greater than zero, a zero leaves the provider's default
            // timeout in place.
            if (value < 0)
                throw new ArgumentException("IDatabase.CommandTimeout cannot be negative.", "CommandTimeout");

            this.SessionId = value;
        }
    }

    /// <summary>
    /// Sets the command timeout property of the specified command and fixes
    /// the value, if necessary.
    /// </summary> 
    private void EnsureMinimumCommandTimeout(OracleCommand  pOracleCommand)
    {
        // Raises the timeout to at least 3600 seconds and keeps any larger value. For example, 30
        // becomes 3600, while 7200 stays 7200.
        pOracleCommand.CommandTimeout = Math.Max(pOracleCommand.CommandTimeout, 60*60);
    }




    /// <summary>
    /// Returns the update context.
    /// </summary>
    public IUpdateContext UpdateContext
    {
        get
        {
            // Exposes the lazily created concrete context through the interface, so reading
            // UpdateContext also creates it on first access.
            return (this.Session);
        }
    }

    /// <summary>
    /// Returns the concrete update context.
    /// </summary>
    internal UpdateContext Session
    {
        get
        {
            // The context is created on first use and then reused by every later caller of this
            // instance.
            if (this.Context == null)
                this.Context = new UpdateContext(this);

            return this.Context;
        }
    }



    internal void ResetUpdateContext()
    {
        // Only resets the timestamp of a context that already exists. When none has been created
        // yet, nothing is forced into existence.
        if (this.Context != null)
            this.Context.ResetTimestamp();
    }




    /// <summary>
    /// Begins a transaction and returns a transaction context upon successful completion.
    /// </summary>
    public ITransactionContext BeginTransaction()
    {
        // Unspecified lets the transaction context choose its own default isolation level.
        return (BeginTransaction(IsolationLevel.Unspecified));
    }


    /// <summary>
    /// Begins a transaction and returns a transaction context upon successful completion.
    /// IsolationLevel.Snapshot applies only to SQL Server and Oracle 10g+.
    /// </summary>
    public ITransactionContext BeginTransaction(IsolationLevel isolationLevel)
    {
        logger.Debug("Create transaction context...");

        // Only one transaction context may exist at a time. A second BeginTransaction while
        // Options is still set is logged as fatal and reported through ErrorLogger before a new
        // context would replace the pending one.
        if (this.Options != null)
        {
            logger.Fatal("Call to CDatabaseImpl.BeginTransaction() while transaction is still pending.");
            ErrorLogger.ThrowTransactionPending(null);
        }

        // The new context is stored in Options. From then on GetConnection, OpenConnection,
        // ReleaseConnection and both command factories use its connection and transaction instead
        // of creating their own.
        this.Options = OracleTransactionContext.BeginTransaction(this, isolationLevel);

        // The update context timestamp is reset after the transaction starts, so it is not carried
        // over from earlier work.
        this.ResetUpdateContext();


        return (this.Options);
    }



    public ITransactionContext TransactionContext
    {
        get
        {
            return (this.Options);
        }
    }




    /// <summary>
    /// Creates and returns an Oracle connection object or it gets retrieves it from the current
    /// transaction context.
    /// </summary>
    public OracleConnection GetConnection()
    {
        logger.Debug("Request DB connection (internally)...");

        // Inside a transaction every caller gets the same connection owned by the context. Outside
        // one, each call returns a fresh, unopened connection that the caller must pass to
        // OpenConnection and later to ReleaseConnection.
        if (this.Options != null)
        {
            logger.Debug("...retrieve from transaction context...");
	
	        // A context without a connection is treated as a fatal inconsistency and reported
	        // through ErrorLogger instead of silently falling back to a new connection.
	        if (this.Options.Connection == null)
	        {
		        logger.Fatal("CreateConnectionInternally(): m_pContext.m_pOracleConnection == (null)");
		        ErrorLogger.ThrowException(null, "CreateConnectionInternally(): m_pContext.m_pOracleConnection == (null)");
	        }

            return (this.Options.Connection);
        }
        else
        {
            logger.Debug("...create without transaction context...");

            // The new connection is not opened here. Opening is left to OpenConnection, so the
            // caller can build commands first.
            return (new OracleConnection(this.connectionString));
        }
    }
	
	
	/// <summary>
	/// Opens an Oracle connection. If the connection is part of a transaction context this 
	/// function checks for consistency.
	/// </summary>
	public void OpenConnection(OracleConnection pConnection)
	{
        // In transaction mode the connection is not opened here; the method only checks that it is
        // the context's own connection. Outside a transaction the connection is opened directly.
        if (this.Options != null)
        {
		    if (this.Options.Connection != pConnection)
            {
                logger.Fatal("OpenConnectionInternally: Oracle connection does not match current context.");
	            ErrorLogger.ThrowException(null, "OpenConnectionInternally: Oracle connection does not match current context.");
            }
        }
        else
            pConnection.Open();
	}


	/// <summary>
	/// Releases an Oracle connection. If the connection is part of a transaction context, this 
	/// function checks for consistency.
	/// </summary>
	public void ReleaseConnection(OracleConnection pConnection)
	{
        logger.Debug("...release DB connection (internally)...");

        // Mirrors OpenConnection. The shared transaction connection must stay alive for later
        // calls, so it is only checked for identity, while a private connection is disposed here.
        if (this.Options != null)
        {
		    if (this.Options.Connection != pConnection)
            {
                logger.Fatal("ReleaseConnectionInternally: Oracle connection does not match current context.");
		        ErrorLogger.ThrowException(null, "ReleaseConnectionInternally: Oracle connection does not match current context.");
            }
        }
        else
            pConnection.Dispose();
	}



    /// <summary>
    /// Creates and returns an Oracle command object from the given connection.
    /// </summary>
    protected OracleCommand CreateProcedureCommand(OracleConnection pConnection, String procedureName)
    {
        // Builds a stored-procedure call. Callers add parameters by name and then open the
        // connection before executing.
        var  pOracleCommand = new OracleCommand(procedureName, pConnection);


        pOracleCommand.CommandType = CommandType.StoredProcedure;

        // When a transaction is active, the command is attached to that transaction so the
        // procedure runs inside it.
        if ((this.Options != null) && (this.Options.Transaction != null))
            pOracleCommand.Transaction = this.Options.Transaction;

        // Applies the configured CommandTimeout only when it is positive. At zero the provider
        // default stays in effect.
        if (this.SessionId > 0)
            pOracleCommand.CommandTimeout = this.SessionId;

        // Binding by name lets parameters be added in any order. AnnotationGetList relies on this,
        // because it adds p_objtypeid before p_targetid even though its SQL uses them in the other
        // order.
        pOracleCommand.BindByName = true;

        return (pOracleCommand);
    }


    /// <summary>
    /// Creates and returns an Oracle command object from the given connection.
    /// </summary>
    protected OracleCommand CreateCommand2(OracleConnection pConnection)
    {
        // Same setup as CreateProcedureCommand, but with no command text or type. Callers assign
        // CommandText themselves for plain SQL.
        var  pOracleCommand = new OracleCommand();


        pOracleCommand.Connection = pConnection;

        if ((this.Options != null) && (this.Options.Transaction != null))
            pOracleCommand.Transaction = this.Options.Transaction;

        if (this.SessionId > 0)
            pOracleCommand.CommandTimeout = this.SessionId;

        pOracleCommand.BindByName = true;

        return (pOracleCommand);
    }



    /// <summary>
    /// Adds an input parameter to the command object.
    /// </summary>
    internal OracleParameter AddInputParameter2(
        OracleCommand command, string name, ParamDescriptor typeDef, object value)
    {
        // Type and size come from the ParamDescriptor, so callers choose a shared descriptor such
        // as IdParam or NameParam rather than spelling out provider types.
        var param = command.Parameters.Add(new OracleParameter(name, typeDef.DbType, typeDef.Size));
        param.Direction = ParameterDirection.Input;
        param.Value = value;

        return param;
    }


    /// <summary>
    ///  Adds an output parameter to the command object.
    /// </summary> 
    internal OracleParameter AddOutputParameter2(
        OracleCommand command, string name, ParamDescriptor typeDef)
    {
        var param = command.Parameters.Add(new OracleParameter(name, typeDef.DbType, typeDef.Size));
        param.Direction = ParameterDirection.Output;

        // Setting OracleDbTypeEx makes the provider return the output value as a plain .NET type,
        // which is what lets PackageCreate cast idParam.Value to int. Blob outputs are left
        // without it.
        if (typeDef.DbType != OracleDbType.Blob)
            param.OracleDbTypeEx = typeDef.DbType;

        return param;
    }




    /// <summary>
    /// Debug trace of the current operation.
    /// </summary>
    protected void LogCallerIfDebugEnabled()
    {
        // The stack walk and DatabaseTracer dump only happen when debug logging is on, so normal
        // calls do not pay for them.
        if (logger.IsDebugEnabled)
        {
            // Frame 1 is the method that called this helper, so the log line names the public
            // operation (for example GetDatabaseSchemaVersion), not this method.
            StackFrame sf = new System.Diagnostics.StackTrace().GetFrame(1);
            MethodBase mb = sf.GetMethod();

            logger.Debug("Calling " + mb.DeclaringType + "." + mb.Name);

            DatabaseTracer.DebugDump(this);
        }
    }



    private void EnsureTransactionActive()
    {
        // An active transaction means Options is set and IsRolledBack is false. A context that has
        // been rolled back counts as no transaction and is reported through
        // ErrorLogger.ThrowNoTransaction.
        bool bEnforceContextPresent = false;

        if ((this.Options != null) && 
            (this.Options.IsRolledBack == false))
        {
            bEnforceContextPresent = true;
        }

        if (bEnforceContextPresent == false)
        {
            ErrorLogger.ThrowNoTransaction(null);
        }
    }



    private void RegisterPreCommitAction(ToggleState action)
    {
        // The list is created on the first registration, and a null list means nothing is pending.
        if (this.PendingCommands == null)
            this.PendingCommands = new List<ToggleState>();

        // Registering the same action twice leaves one entry, so each action runs at most once
        // when the pending list is drained.
        if (this.PendingCommands.Contains(action) == false)
            this.PendingCommands.Add(action);
    }


    internal void ExecutePreCommitAction(ToggleState action)
    {
        // Does nothing unless the action was registered. This lets callers such as
        // AnnotationGetList request a pending action without checking for it first.
        if ((this.PendingCommands != null) &&
            (this.PendingCommands.Contains(action) == true))
        {
            // ToggleState.On runs PartyInitializeUserCache and ToggleState.Off runs
            // RebuildObjTypeCache. Any other value is reported as an unknown action.
            switch (action)
            {
            case (ToggleState.On):
                this.PartyInitializeUserCache();
                break;

            case (ToggleState.Off):
                this.RebuildObjTypeCache();
                break;

            default:
                ErrorLogger.ThrowException(null, "ExecuteRegisteredPreCommitAction: Unknown PreCommitAction.");
                break;
            }

            // The entry is removed only after its action has completed. If the action throws, the
            // entry stays registered.
            this.PendingCommands.Remove(action);
        }
    }


    internal void ExecutePendingPreCommitActions()
    {
        if (this.PendingCommands != null)
        {
            // Repeatedly runs the last entry, and each successful run removes it. For example,
            // with [On, Off] pending, Off runs first, then On, and the list ends up empty.
            while (this.PendingCommands.Count > 0)
                this.ExecutePreCommitAction(this.PendingCommands[this.PendingCommands.Count - 1]);
        }
    }


    internal void MarkTransactionNumberRangeUpdated()
    {
        // A number-range update may only be marked while a transaction context exists.
        if (this.Options == null)
            ErrorLogger.ThrowException(null, "SetTransactionNumberRangeUpdated: no transaction context present.");

        // The flag lives on the transaction context, so it applies only until that context is
        // replaced by the next BeginTransaction.
        this.Options.IsFinalized = true;
    }


    internal void VerifyTransactionNumberRangeNotUpdated()
    {
        // Raises an error only when a transaction is active and its number range has already been
        // marked as updated. Without a context the check passes.
        if ((this.Options != null) && (this.Options.IsFinalized == true))
            ErrorLogger.ThrowNumberRangeUpdated(null);
    }





    /// <summary>
    /// Helper function that builds aa LIKE parameter with proper escapes.
    /// </summary>
    public string BuildLikeParameterValue(string pattern)
    {
        // The pipe character is the escape character, so any SQL LIKE clause that uses this value
        // must declare '|' as its ESCAPE character for these escapes to work.
        string escape = "|";

        // Existing pipes are doubled first, so the pipes added later for % and _ are not doubled
        // again. Then literal % and _ are escaped, and the user wildcards * and ? become the SQL
        // wildcards % and _. For example, "a_b*" becomes "a|_b%", and "50%?" becomes "50|%_".
        string dborValue = 
            pattern.Replace(escape, String.Concat(escape, escape)).    // Note: this must be the first translation!!
                    Replace("%", String.Concat(escape, "%")).
                    Replace("_", String.Concat(escape, "_")).
                    Replace("*", "%").
                    Replace("?", "_");

        return dborValue;
    }




    /// <summary>
    /// Returns the database schema version that the IceNet CoreImpl is compatible with.
    /// </summary>
    public string CompatibleSchemaVersion
    {
        get
        {
            return (SchemaVersion);
        }
    }


    /// <summary>
    /// Returns the database schema version that the IceNet CoreImpl is compatible with.
    /// </summary>
    internal static string SchemaVersion
    {
        get
        {
            // The static value is the one the instance property CompatibleSchemaVersion reports,
            // so code inside the assembly can read it without an instance.
            return (CompatibleSchemaVersionValue);
        }
    }



    /// <summary>
    /// Returns the schema version that the database has.
    /// </summary>
    public void GetDatabaseSchemaVersion(out string schemaVersion)
    {
        this.LogCallerIfDebugEnabled();

        // Starts out empty. If the query returns no row, ExecuteScalar returns null and the cast
        // leaves schemaVersion null.
        schemaVersion = "";

        OracleConnection pOracleConnection = this.GetConnection();

        try 
        {
            OracleCommand cmd = this.CreateCommand2(pOracleConnection);
            // Reads the single version row whose item key is DBSCHEMA.
            cmd.CommandText = "SELECT c_version FROM t_version WHERE c_item = 'DBSCHEMA'";

            this.OpenConnection(pOracleConnection);
            // The connection is opened after the command is built. In transaction mode
            // OpenConnection only verifies the shared connection.
            schemaVersion = (string) cmd.ExecuteScalar();
        }
        catch (IceNetRuntimeException)
        {
            // The project's own exceptions are rethrown unchanged so they do not pass through the
            // generic database conversion below.
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception exc)
        {
            // All other exceptions go to DbConversions.HandleDatabaseException, which maps
            // provider errors for the caller.
            DbConversions.HandleDatabaseException(exc);
        }
        finally 
        {
            // Runs on success and on failure. A private connection is disposed here, while a
            // transaction connection is only checked and stays open.
            this.ReleaseConnection(pOracleConnection);
        }
    }



    /// <summary>
    /// Creates a new package.
    /// </summary>
    public void PackageCreate(string name, string displayName, string description, string version, out string id)
    {
        // The name is carried in the error context so that, if the procedure fails, the error
        // handling can refer to it through context.LogMessage.
        var context = new ErrorMessageContext();

        context.Message = name;

        this.LogCallerIfDebugEnabled();

        // The name, display name and version go through CheckValue, while the description goes
        // through CheckNotNull. All checks run before any database work.
        ArgumentValidator.CheckValue("name",        context.Message, true);
        ArgumentValidator.CheckValue("displayName", displayName,     true);
        ArgumentValidator.CheckNotNull("description", description);
        ArgumentValidator.CheckValue("version",     version,         true);

        // Package creation requires an active, not rolled-back transaction context.
        this.EnsureTransactionActive();

        id = "";

        OracleConnection pOracleConnection = this.GetConnection();

        try
        {
            OracleCommand cmd = this.CreateProcedureCommand(pOracleConnection, "spdm_procs.up_spdm_package_create");

            // Parameters are added in the procedure's signature order for readability, but they
            // are bound by name, so the order is not required.
            this.AddInputParameter2( cmd, "p_name",     NameParam,        context.Message);
            this.AddInputParameter2( cmd, "p_dispname", DisplayNameParam, displayName);
            this.AddInputParameter2( cmd, "p_descr",    DescriptionParam, description);
            this.AddInputParameter2( cmd, "p_version",  TextSpec64,       version);
            // The procedure writes the new package key into p_id, which is read back after
            // execution.
            var idParam = AddOutputParameter2(cmd, "p_id", IdParam);

            this.OpenConnection(pOracleConnection);
            cmd.ExecuteNonQuery();

            // The integer key is returned as an invariant-culture string. For example, 42 becomes
            // "42".
            id = ((int) idParam.Value).ToString(CultureInfo.InvariantCulture);
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception exc) 
        {
            context.Error = exc;
            // The specific Oracle error ErrorCode20042 is checked first, with the package name in
            // the message. Any error it does not handle then falls through to the generic
            // conversion on the next line.
            DbConversions.HandleOracleError(context.Error, ErrorCode20042, context.LogMessage);
            DbConversions.HandleDatabaseException(context.Error);
        }
        finally
        {
            this.ReleaseConnection(pOracleConnection);
        }
    }



    /// <summary>
    /// Returns the annotations, optionally filtered by object type, target and package.
    /// </summary>
    public void AnnotationGetList(string objTypeId, bool inclSubtypes, AnnotationTargetType targetType, string targetId, string packageId, out AnnotationRecord[] aAnnotations)
    {
        this.LogCallerIfDebugEnabled();

        // Empty and null strings are both treated as "no filter" for each of the three criteria.
        bool hasObjType = !String.IsNullOrEmpty(objTypeId);
        bool hasTarget  = !String.IsNullOrEmpty(targetId);
        bool hasPackage = !String.IsNullOrEmpty(packageId);

        // When subtypes are included, the query joins t_objtype_cache. A registered Off action
        // (the object type cache rebuild) is therefore run first, so the join sees an up-to-date
        // cache.
        if (hasObjType & inclSubtypes)
            this.ExecutePreCommitAction(ToggleState.Off);

        aAnnotations = null;

        // Each given ID is parsed to an integer key, with a not-found handler chosen per kind. For
        // the target, the handler depends on targetType. A missing filter gets -1, which is never
        // bound because its parameter is not added.
        int objTypeKey = hasObjType ? DbConversions.ParseIdOrThrow(objTypeId, ArgumentValidator.OnObjTypeIdNotFound) : -1;
        int targetKey  = hasTarget  ? DbConversions.ParseIdOrThrow(targetId, DbConversions.GetIdNotFoundHandler(targetType)) : -1;
        int packageKey = hasPackage ? DbConversions.ParseIdOrThrow(packageId, ArgumentValidator.OnPackageIdNotFound) : -1;

        OracleConnection pOracleConnection = this.GetConnection();

        try
        {
            StringBuilder sb = new StringBuilder();

            // There are two query shapes. With a target, an inner join to exactly one association
            // table limits the rows to that target. Without one, outer joins to all six
            // association tables report where each annotation is attached.
            if (hasTarget)
            {
                string assTable;
                string assColumn;

                // Maps the target type to its association table and key column. The two
                // attribute-definition kinds share the column name c_attrdefid but use different
                // tables.
                switch (targetType)
                {
                case (AnnotationTargetType.Package):
                    assTable  = "t_ann_package_ass";
                    assColumn = "c_packid";
                    break;

                case (AnnotationTargetType.AttrType):
                    assTable  = "t_ann_attrtype_ass";
                    assColumn = "c_attrtypeid";
                    break;

                case (AnnotationTargetType.ObjType):
                    assTable  = "t_ann_objtype_ass";
                    assColumn = "c_objtypeid";
                    break;

                case (AnnotationTargetType.RelType):
                    assTable  = "t_ann_reltype_ass";
                    assColumn = "c_reltypeid";
                    break;

                case (AnnotationTargetType.ObjAttrDef):
                    assTable  = "t_ann_attrdef_ass";
                    assColumn = "c_attrdefid";
                    break;

                case (AnnotationTargetType.RelAttrDef):
                    assTable  = "t_ann_attrdef_r_ass";
                    assColumn = "c_attrdefid";
                    break;

                default:
                    throw ErrorLogger.CreateException(null, "CDatabaseImpl.AnnotationGetList: AnnotationTargetType mismatch.");
                }

                // Only the five annotation columns are selected here, because the target type and
                // ID are already known from the arguments.
                sb.Append("SELECT \t\toi.c_id,\n" +
                          "\t\t\t\toi.c_objtypeid,\n" +
                          "\t\t\t\toi.c_packid,\n" +
                          "\t\t\t\toi.c_name,\n" +
                          "\t\t\t\toi.c_descr\n" +
                          "FROM \t\t\tt_ann_objinst oi\n");

                // The cache join maps each annotation's type to the ancestor types listed for it,
                // so filtering on otc.c_objtypeid matches the given type and its subtypes.
                if (hasObjType & inclSubtypes)
                    sb.Append("INNER JOIN\t\tt_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n");

                sb.Append("INNER JOIN\t\t" + assTable + " ass ON oi.c_id  = ass.c_objid\n" +
                          "WHERE\t\t\tass." + assColumn + "\t= :p_targetid\n");

                // With subtypes, the type filter is applied to the cache's c_objtypeid. Otherwise
                // it is applied directly to the annotation's own type.
                if (hasObjType)
                {
                    if (inclSubtypes)
                        sb.Append("AND\t\t\totc.c_objtypeid\t= :p_objtypeid\n");
                    else
                        sb.Append("AND\t\t\toi.c_objtypeid\t= :p_objtypeid\n");
                }

                if (hasPackage)
                    sb.Append("AND\t\t\toi.c_packid\t= :p_packid\n");
            }
            else
            {
                // Columns 5 to 10 come from the six outer-joined association tables. For each row,
                // at most the joined ones are non-null, and the reader uses them to work out the
                // target.
                sb.Append("SELECT \t\toi.c_id,\n" +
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

                // Same subtype join as in the target branch, placed before the outer joins.
                if (hasObjType & inclSubtypes)
                    sb.Append("INNER JOIN\t\tt_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid\n");

                // Outer joins keep annotations that have no association. An annotation with
                // several association rows produces one result row per combination.
                sb.Append("LEFT OUTER JOIN t_ann_package_ass   pck ON oi.c_id = pck.c_objid\n" +
                          "LEFT OUTER JOIN t_ann_attrtype_ass  atp ON oi.c_id = atp.c_objid\n" +
                          "LEFT OUTER JOIN t_ann_objtype_ass   otp ON oi.c_id = otp.c_objid\n" +
                          "LEFT OUTER JOIN t_ann_reltype_ass   rtp ON oi.c_id = rtp.c_objid\n" +
                          "LEFT OUTER JOIN t_ann_attrdef_ass   oad ON oi.c_id = oad.c_objid\n" +
                          "LEFT OUTER JOIN t_ann_attrdef_r_ass rad ON oi.c_id = rad.c_objid\n");

                // This branch has no WHERE clause yet, so the type filter opens it.
                if (hasObjType)
                {
                    string typeAlias = inclSubtypes ? "otc" : "oi";
                    sb.Append("WHERE\t\t\t" + typeAlias + ".c_objtypeid\t= :p_objtypeid\n");
                }

                if (hasPackage)
                {
                    // The package filter opens the WHERE clause when there is no type filter. For
                    // example, with only packageId set, the SQL ends with "WHERE oi.c_packid =
                    // :p_packid".
                    string keyword = hasObjType ? "AND" : "WHERE";
                    sb.Append(keyword + "\toi.c_packid\t= :p_packid\n");
                }
            }

            string sql = sb.ToString();

            logger.DebugFormat("SQL: \n{0}", sql);

            OracleCommand cmd = this.CreateCommand2(pOracleConnection);
            cmd.CommandText = sql;

            // Only the parameters that appear in the generated SQL are added, so the -1
            // placeholders never reach the database.
            if (hasObjType)
                this.AddInputParameter2(cmd, "p_objtypeid", IdParam, objTypeKey);

            if (hasTarget)
                this.AddInputParameter2(cmd, "p_targetid", IdParam, targetKey);

            if (hasPackage)
                this.AddInputParameter2(cmd, "p_packid", IdParam, packageKey);

            var lstAnnotations = new List<AnnotationRecord>();

            // In transaction mode the shared connection is already open and is only verified here.
            this.OpenConnection(pOracleConnection);

            using (OracleDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    var record = new AnnotationRecord();

                    // Annotation object IDs carry the "a." prefix, so key 17 becomes "a.17". The
                    // same prefix is used in AnnotationsGetAllAttrValues, so their ObjId values
                    // match.
                    record.ObjId       = "a." + reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    record.TypeId      = reader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                    record.PackageId   = reader.GetInt32(2).ToString(CultureInfo.InvariantCulture);
                    record.Name        = reader.GetString(3);
                    // A null description is returned as an empty string. The name is read
                    // directly, with no null check.
                    record.Description = reader.IsDBNull(4) ? "" : reader.GetString(4);

                    // With a target filter, every row has that target, so the argument values are
                    // copied. Otherwise the first non-null association column wins, checked in the
                    // order Package, AttrType, ObjType, RelType, ObjAttrDef, RelAttrDef. A row
                    // with none leaves TargetType and TargetId at the record's defaults.
                    if (hasTarget)
                    {
                        record.TargetType = targetType;
                        record.TargetId   = targetId;
                    }
                    else if (!reader.IsDBNull(5))
                    {
                        record.TargetType = AnnotationTargetType.Package;
                        record.TargetId   = reader.GetInt32(5).ToString(CultureInfo.InvariantCulture);
                    }
                    else if (!reader.IsDBNull(6))
                    {
                        record.TargetType = AnnotationTargetType.AttrType;
                        record.TargetId   = reader.GetInt32(6).ToString(CultureInfo.InvariantCulture);
                    }
                    else if (!reader.IsDBNull(7))
                    {
                        record.TargetType = AnnotationTargetType.ObjType;
                        record.TargetId   = reader.GetInt32(7).ToString(CultureInfo.InvariantCulture);
                    }
                    else if (!reader.IsDBNull(8))
                    {
                        record.TargetType = AnnotationTargetType.RelType;
                        record.TargetId   = reader.GetInt32(8).ToString(CultureInfo.InvariantCulture);
                    }
                    else if (!reader.IsDBNull(9))
                    {
                        record.TargetType = AnnotationTargetType.ObjAttrDef;
                        record.TargetId   = reader.GetInt32(9).ToString(CultureInfo.InvariantCulture);
                    }
                    else if (!reader.IsDBNull(10))
                    {
                        record.TargetType = AnnotationTargetType.RelAttrDef;
                        record.TargetId   = reader.GetInt32(10).ToString(CultureInfo.InvariantCulture);
                    }

                    // Each row becomes one record. With outer joins, the same annotation can
                    // therefore appear more than once.
                    lstAnnotations.Add(record);
                }
            }

            // The output is assigned only after all rows have been read. If an error occurs, it
            // keeps the null set before the query.
            aAnnotations = lstAnnotations.ToArray();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception exc)
        {
            // Errors other than the project's own exception types are converted through
            // DbConversions before reaching the caller.
            DbConversions.HandleDatabaseException(exc);
        }
        finally
        {
            this.ReleaseConnection(pOracleConnection);
        }
    }



    /// <summary>
    /// Returns all annotation attribute values, table values and bulk values.
    /// </summary>
    public void AnnotationsGetAllAttrValues(out AnnotationAttrValueRecord[] aAttrValues, out AnnotationTableAttrValueRecord[] aTableAttrValues, out AnnotationBulkAttrValueRecord[] aBulkAttrValues)
    {
        this.LogCallerIfDebugEnabled();

        aAttrValues      = null;
        aTableAttrValues = null;
        aBulkAttrValues  = null;

        // Loads every annotation attribute value in one pass over six tables, using a single
        // connection opened once.
        OracleConnection pOracleConnection = this.GetConnection();

        try
        {
            var lstAttrValues      = new List<AnnotationAttrValueRecord>();
            var lstTableAttrValues = new List<AnnotationTableAttrValueRecord>();
            var lstBulkAttrValues  = new List<AnnotationBulkAttrValueRecord>();

            // The connection is opened once before the six queries. Each command and reader is
            // disposed before the next query starts, so only one reader is open on the connection
            // at a time.
            this.OpenConnection(pOracleConnection);

            // String values
            using (OracleCommand cmd = this.CreateCommand2(pOracleConnection))
            {
                // Values from the string, date, real and integer tables all go into lstAttrValues.
                // Only the .NET type of AttrValue shows which table a value came from.
                cmd.CommandText = "SELECT c_attrdefid, c_objid, c_value FROM t_ann_attrinst";

                using (OracleDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        lstAttrValues.Add(new AnnotationAttrValueRecord()
                        {
                            AttrDefId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                            ObjId     = "a." + reader.GetInt32(1).ToString(CultureInfo.InvariantCulture),
                            AttrValue = reader.GetString(2)
                        });
                    }
                }
            }

            // Date values
            using (OracleCommand cmd = this.CreateCommand2(pOracleConnection))
            {
                // Dates are not stored as DateTime. They are converted through
                // DateConverter.FromDbDate into the value form this layer hands out.
                cmd.CommandText = "SELECT c_attrdefid, c_objid, c_value FROM t_ann_attrinst_date";

                using (OracleDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        lstAttrValues.Add(new AnnotationAttrValueRecord()
                        {
                            AttrDefId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                            ObjId     = "a." + reader.GetInt32(1).ToString(CultureInfo.InvariantCulture),
                            AttrValue = DateConverter.FromDbDate(reader.GetDateTime(2))
                        });
                    }
                }
            }

            // Real values
            using (OracleCommand cmd = this.CreateCommand2(pOracleConnection))
            {
                cmd.CommandText = "SELECT c_attrdefid, c_objid, c_value FROM t_ann_attrinst_real";

                using (OracleDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Real values are returned as double, and integer values in the next query
                        // as long (Int64), so wide integer columns are not truncated.
                        lstAttrValues.Add(new AnnotationAttrValueRecord()
                        {
                            AttrDefId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                            ObjId     = "a." + reader.GetInt32(1).ToString(CultureInfo.InvariantCulture),
                            AttrValue = reader.GetDouble(2)
                        });
                    }
                }
            }

            // Integer values
            using (OracleCommand cmd = this.CreateCommand2(pOracleConnection))
            {
                cmd.CommandText = "SELECT c_attrdefid, c_objid, c_value FROM t_ann_attrinst_int";

                using (OracleDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Same attribute definition ID and prefixed object ID layout as the other
                        // scalar queries, with the integer value taken as Int64.
                        lstAttrValues.Add(new AnnotationAttrValueRecord()
                        {
                            AttrDefId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                            ObjId     = "a." + reader.GetInt32(1).ToString(CultureInfo.InvariantCulture),
                            AttrValue = reader.GetInt64(2)
                        });
                    }
                }
            }

            // Table values
            using (OracleCommand cmd = this.CreateCommand2(pOracleConnection))
            {
                // Table and bulk contents are returned as raw byte arrays, keyed only by object ID
                // with no attribute definition ID.
                cmd.CommandText = "SELECT c_objid, c_content FROM t_ann_attrinst_table";

                using (OracleDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        lstTableAttrValues.Add(new AnnotationTableAttrValueRecord()
                        {
                            ObjId       = "a." + reader.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                            ByteContent = (byte[]) reader.GetValue(1)
                        });
                    }
                }
            }

            // Bulk values
            using (OracleCommand cmd = this.CreateCommand2(pOracleConnection))
            {
                cmd.CommandText = "SELECT c_objid, c_content FROM t_ann_attrinst_bulk";

                using (OracleDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        lstBulkAttrValues.Add(new AnnotationBulkAttrValueRecord()
                        {
                            ObjId       = "a." + reader.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                            ByteContent = (byte[]) reader.GetValue(1)
                        });
                    }
                }
            }

            // All three outputs are assigned together after every query has succeeded. If any
            // query fails, all three keep the null set at the start.
            aAttrValues      = lstAttrValues.ToArray();
            aTableAttrValues = lstTableAttrValues.ToArray();
            aBulkAttrValues  = lstBulkAttrValues.ToArray();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception exc)
        {
            // Other errors are converted by DbConversions, and the finally block still releases or
            // checks the connection.
            DbConversions.HandleDatabaseException(exc);
        }
        finally
        {
            this.ReleaseConnection(pOracleConnection);
        }
    }


}   // class OracleDatabase
