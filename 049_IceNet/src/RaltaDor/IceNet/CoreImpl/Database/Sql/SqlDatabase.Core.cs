using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using Microsoft.Data.SqlClient;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql;

// The core of the SQL Server driver class that none of its fragments holds: connection string,
// transaction and update context, connection and command helpers. Written after the PostgreSQL
// driver (048 CDatabase, CDatabase.ConnectionsAndPackages.cs) over Microsoft.Data.SqlClient. The fragments call these
// helpers under their own names; SqlDatabase.Vocabulary.cs points those names here.

/// <summary>Base of the driver objects handed out by reference (the transaction context knobesavewan).</summary>
public abstract class fddllecnpdlb : MarshalByRefObject
{
}

// Types of the driver's settings, session and shared-parameter fields (CDatabaseImpl.cs); nothing uses their members.
public sealed class CDatabaseSettings { }
public sealed class CDatabaseSession { }
public sealed class CCommandParm { }

/// <summary>
/// The pre-commit actions a command registers and the transaction runs before it commits
/// (048 ktayop): the object type cache and the user cache are rebuilt once per transaction.
/// </summary>
internal enum knobesavewap { fbggowrivtjf, fbggowrivtjg }

public partial class SqlDatabase
{
	// Connection string, transaction context, update context of this database object.
	internal string heapConnectionString;
	private string heapUniqueId;
	internal knobesavewan mDatabaseContext;
	internal knobesavewao mUpdateContext;
	private List<knobesavewap> mPreCommitActions;

	/// <summary>Service name: the name DbHelper.CreateDatabaseFactory maps to this driver's facade.</summary>
	private static string heapServiceName => DATABASE_TYPE;

	// The fragments' names of the fields above (knobesavewan, knobesavewao and CDatabaseImpl.cs).
	internal string xsbynebqtoqc => heapConnectionString;
	internal string wqydlx => heapConnectionString;
	internal knobesavewan xsbynebqtoqd { get => mDatabaseContext; set => mDatabaseContext = value; }
	internal knobesavewao xsbynebqtoqg { get => mUpdateContext; set => mUpdateContext = value; }
	internal int wqydma => m_CommandTimeout;
	internal static ILogger xsbynebqtoqh => logger;
	internal static ILogger wqydmc => logger;
	internal static ILogger wqydnr => xpLogger;
	internal static ILogger heapLogger => logger;

	/// <summary>
	/// Update context of this database, created on first use and kept until the transaction ends
	/// (048 updateContext).
	/// </summary>
	internal knobesavewao waskdqranyqi
	{
		[DebuggerStepThrough]
		get
		{
			if (mUpdateContext == null)
			{
				mUpdateContext = new knobesavewao(this);
			}
			return mUpdateContext;
		}
	}

	/// <summary>Update context of database implementation.</summary>
	public IUpdateContext UpdateContext
	{
		[DebuggerStepThrough]
		get { return waskdqranyqi; }
	}

	/// <summary>Transaction context of database implementation, null outside a transaction.</summary>
	public ITransactionContext TransactionContext
	{
		[DebuggerStepThrough]
		get { return mDatabaseContext; }
	}

	/// <summary>
	/// Command timeout in seconds; zero keeps the provider's default.
	/// </summary>
	public int CommandTimeout
	{
		get { return m_CommandTimeout; }
		set
		{
			// Zero is accepted; only negative values are rejected.
			if (value < 0)
			{
				throw new ArgumentException("IDatabase.CommandTimeout cannot be negative.", "CommandTimeout");
			}
			m_CommandTimeout = value;
		}
	}

	/// <summary>Database schema version this driver works with.</summary>
	public string CompatibleSchemaVersion
	{
		get { return DATABASE_VERSION; }
	}

	/// <summary>Create a transaction context.</summary>
	public ITransactionContext BeginTransaction()
	{
		return BeginTransaction(IsolationLevel.Unspecified);
	}

	/// <summary>Create a transaction context with the given isolation level.</summary>
	public ITransactionContext BeginTransaction(IsolationLevel isolationLevel)
	{
		logger.Debug("Create transaction context...");

		// check for pending transaction
		if (mDatabaseContext != null)
		{
			logger.Error("Call to SqlDatabase.BeginTransaction() while transaction is still pending.");
			ExceptionHelper.ThrowDatabaseError4100(null);
		}

		// The new transaction is stored before the pending update context is reset, so the next
		// timestamp is read inside the new transaction.
		mDatabaseContext = knobesavewan.Begin(this, isolationLevel);
		if (mUpdateContext != null)
		{
			mUpdateContext.ResetTimestamp();
		}
		return mDatabaseContext;
	}

	/// <summary>
	/// Reads the schema version row of t_version. With no matching row schemaVersion is null.
	/// </summary>
	public void GetDatabaseSchemaVersion(out string schemaVersion)
	{
		TraceFncApi();
		schemaVersion = "";
		SqlConnection connection = CreateConnectionInternally();
		try
		{
			SqlCommand command = CreateBlankSqlCommand(connection);
			command.CommandText = "SELECT c_version FROM t_version WHERE c_item = 'DBSCHEMA'";
			OpenConnectionInternally(connection);
			schemaVersion = (string)command.ExecuteScalar();
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception e)
		{
			knobesavewak.rwhovstgbsnh(e);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	/// <summary>
	/// Turns a pattern with the wildcards '*' and '?' into a LIKE value with '|' as escape
	/// character: '|' is doubled first, then literal '%', '_' and '[' are escaped, then '*' and '?'
	/// become '%' and '_'. The query using the value must declare ESCAPE '|'.
	/// </summary>
	public string BuildLikeParameterValue(string pattern)
	{
		string escape = "|";
		return pattern.Replace(escape, escape + escape).Replace("%", escape + "%").Replace("_", escape + "_").Replace("[", escape + "[").Replace("*", "%").Replace("?", "_");
	}

	#region connection and command helpers (048 CDatabase.ConnectionsAndPackages.cs)

	/// <summary>
	/// Inside a transaction context every call returns the context's shared connection, otherwise
	/// a new connection that the caller must hand to ReleaseConnectionInternally.
	/// </summary>
	internal SqlConnection CreateConnectionInternally()
	{
		logger.Debug("Request DB connection (internally)...");
		if (mDatabaseContext != null)
		{
			logger.Debug("...retrieve from transaction context...");
			if (mDatabaseContext.Connection == null)
			{
				logger.Fatal("CreateConnectionInternally(): m_pContext.m_pSqlConnection == (null)");
				ExceptionHelper.ThrowRuntimeError1001(null, "CreateConnectionInternally(): m_pContext.m_pSqlConnection == (null)");
			}
			return mDatabaseContext.Connection;
		}
		logger.Debug("...create without transaction context...");
		return new SqlConnection(heapConnectionString);
	}

	/// <summary>
	/// A transaction connection is open already and is only checked against the context; a
	/// connection created outside a context is opened here.
	/// </summary>
	internal void OpenConnectionInternally(SqlConnection pConnection)
	{
		if (mDatabaseContext != null)
		{
			// a transaction connection must already be open, assert...
			if (mDatabaseContext.Connection != pConnection)
			{
				logger.Fatal("OpenConnectionInternally: Sql connection does not match current context.");
				ExceptionHelper.ThrowRuntimeError1001(null, "OpenConnectionInternally: Sql connection does not match current context.");
			}
		}
		else
		{
			pConnection.Open();
		}
	}

	/// <summary>
	/// A transaction connection stays open for the following commands of the transaction; any
	/// other connection is closed.
	/// </summary>
	internal void ReleaseConnectionInternally(SqlConnection pConnection)
	{
		logger.Debug("...release DB connection (internally)...");
		if (mDatabaseContext != null)
		{
			// leave (transaction) connection open, assert it...
			if (mDatabaseContext.Connection != pConnection)
			{
				logger.Fatal("ReleaseConnectionInternally: Sql connection does not match current context.");
				ExceptionHelper.ThrowRuntimeError1001(null, "ReleaseConnectionInternally: Sql connection does not match current context.");
			}
		}
		else if (pConnection != null)
		{
			pConnection.Close();
		}
	}

	/// <summary>Command that calls a stored procedure, in the current transaction.</summary>
	internal SqlCommand CreateSqlCommand(SqlConnection pConnection, string procedureName)
	{
		SqlCommand pDbCommand = new SqlCommand(procedureName, pConnection);
		pDbCommand.CommandType = CommandType.StoredProcedure;
		PrepareCommand(pDbCommand);
		return pDbCommand;
	}

	/// <summary>Text command without text, in the current transaction.</summary>
	internal SqlCommand CreateBlankSqlCommand(SqlConnection pConnection)
	{
		SqlCommand pDbCommand = new SqlCommand();
		pDbCommand.Connection = pConnection;
		PrepareCommand(pDbCommand);
		return pDbCommand;
	}

	/// <summary>Joins a command to the current transaction and sets the command timeout.</summary>
	internal void PrepareCommand(SqlCommand pDbCommand)
	{
		if (mDatabaseContext != null && mDatabaseContext.Transaction != null)
		{
			pDbCommand.Transaction = mDatabaseContext.Transaction;
		}
		if (m_CommandTimeout > 0)
		{
			pDbCommand.CommandTimeout = m_CommandTimeout;
		}
	}

	/// <summary>
	/// Raises the timeout of a long-running command (cache rebuilds, table changes) to at least
	/// one hour; a larger value already on the command is kept.
	/// </summary>
	internal void PrepareLongCommand(SqlCommand pDbCommand)
	{
		pDbCommand.CommandTimeout = Math.Max(pDbCommand.CommandTimeout, 3600);
	}

	internal SqlParameter AddInputParam(SqlCommand pDbCommand, string name, ParamType p, object value)
	{
		return AddInputParam(pDbCommand, name, p.type, p.size, value);
	}

	/// <summary>Input parameter; a null value is sent as NULL.</summary>
	internal SqlParameter AddInputParam(SqlCommand pDbCommand, string name, SqlDbType type, int size, object value)
	{
		SqlParameter pDbParameter = pDbCommand.Parameters.Add(name, type, size);
		pDbParameter.Direction = ParameterDirection.Input;
		pDbParameter.Value = value ?? DBNull.Value;
		return pDbParameter;
	}

	internal SqlParameter AddOutputParam(SqlCommand pDbCommand, string name, ParamType p)
	{
		return AddOutputParam(pDbCommand, name, p.type, p.size);
	}

	internal SqlParameter AddOutputParam(SqlCommand pDbCommand, string name, SqlDbType type, int size)
	{
		SqlParameter pDbParameter = pDbCommand.Parameters.Add(name, type, size);
		pDbParameter.Direction = ParameterDirection.Output;
		return pDbParameter;
	}

	/// <summary>Parameter that receives the return value of a stored procedure.</summary>
	internal SqlParameter AddReturnParam(SqlCommand pDbCommand, string name)
	{
		SqlParameter pDbParameter = pDbCommand.Parameters.Add(name, SqlDbType.Int);
		pDbParameter.Direction = ParameterDirection.ReturnValue;
		return pDbParameter;
	}

	/// <summary>Logs the statement text of a command built in code.</summary>
	internal void TraceSql(string sql)
	{
		if (logger.IsDebugEnabled)
		{
			logger.Debug("SQL:" + Environment.NewLine + sql);
		}
	}

	/// <summary>
	/// Logs the public method that called it (frame 1); the stack trace is built only when debug
	/// logging is on.
	/// </summary>
	internal void TraceFncApi()
	{
		if (logger.IsDebugEnabled)
		{
			System.Reflection.MethodBase tracingFnc = (new StackTrace()).GetFrame(1).GetMethod();
			logger.Debug("Calling " + tracingFnc.DeclaringType + "." + tracingFnc.Name);
			logger.DebugFormat("Database [{0}]: transaction {1}", Id, mDatabaseContext != null ? "open" : "none");
		}
	}

	/// <summary>
	/// A writing call needs an open transaction context; without one it fails with error 4105.
	/// </summary>
	internal void NotifyDbModification()
	{
		if (mDatabaseContext == null || mDatabaseContext.Disposed)
		{
			ExceptionHelper.ThrowDatabaseError4105(null);
		}
	}

	/// <summary>
	/// The list is created on first use; a duplicate registration is ignored, so each action runs
	/// at most once per transaction.
	/// </summary>
	internal void RegisterPreCommitAction(knobesavewap action)
	{
		if (mPreCommitActions == null)
		{
			mPreCommitActions = new List<knobesavewap>();
		}
		if (!mPreCommitActions.Contains(action))
		{
			mPreCommitActions.Add(action);
		}
	}

	/// <summary>
	/// Runs a registered action (the object type or user cache rebuild) and removes it; an action
	/// that was not registered is not run.
	/// </summary>
	internal void ExecuteRegisteredPreCommitAction(knobesavewap action)
	{
		if (mPreCommitActions != null && mPreCommitActions.Contains(action))
		{
			if (action == knobesavewap.fbggowrivtjg)
			{
				PartyInitializeUserCache();
			}
			else
			{
				__UnitTestCreateObjTypeCache();
			}
			mPreCommitActions.Remove(action);
		}
	}

	/// <summary>Runs all registered actions, the last registered first (at commit).</summary>
	internal void ExecuteAllRegisteredPreCommitActions()
	{
		if (mPreCommitActions != null)
		{
			while (mPreCommitActions.Count > 0)
			{
				ExecuteRegisteredPreCommitAction(mPreCommitActions[mPreCommitActions.Count - 1]);
			}
		}
	}

	/// <summary>
	/// Marks the current transaction as having changed a number range; a transaction context must
	/// exist.
	/// </summary>
	internal void SetTransactionNumberRangeUpdated()
	{
		if (mDatabaseContext == null)
		{
			// error: no transaction context
			ExceptionHelper.ThrowRuntimeError1001(null, "SetTransactionNumberRangeUpdated: no transaction context present.");
		}
		mDatabaseContext.Marked = true;
	}

	/// <summary>
	/// Drawing number range values needs a transaction that changed no number range (the values
	/// are drawn on a connection of their own); otherwise error 3210.
	/// </summary>
	internal void AssertNumberRangeUpdateOnTransactionAbort()
	{
		if (mDatabaseContext != null && mDatabaseContext.Marked)
		{
			ExceptionHelper.ThrowModelError3210(null);
		}
	}

	#endregion
}
