using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

public partial class OracleDatabase : IDatabase, ICommandFactory
{
}

/// <summary>
/// Database transaction class.
/// Regular transactions:
/// <code>
/// using(ITransactionContext tc = pDatabase.BeginTransaction())
/// {
///     // execute queries
///     // execute nonqueries
/// 
///     tc.Commit();
/// }
/// </code>
/// 
/// Transactions with precommit and postcommit actions:
/// <code>
/// using(ITransactionContext tc = pDatabase.BeginTransaction())
/// {
///     // execute queries
///     // execute nonqueries
/// 
///     tc.RegisterPreCommitAction(new App_PreCommitAction());
///     tc.RegisterPostCommitAction(new App_PostCommitAction());
/// 
///     tc.Commit();
/// }
/// </code>
/// </summary>
public sealed class OracleTransactionContext : CDatabaseContext, ITransactionContext, IDisposable, IDivisibleTransactionContext
{
	// ----
	// Members.
	public bool IsDisposed = false;
	/// <summary>
	/// Database.Options serves as the marker of an active transaction. BeginTransaction refuses to
	/// start while it is set, and Commit, Rollback and Dispose reset it to null.
	/// </summary>
	public OracleDatabase Database;
	public OracleConnection Connection;
	public OracleTransaction Transaction;
	internal bool IsRolledBack = false;
	private Queue<IPreCommitAction> preCommitActionQueue;
	private IPreCommitAction divisibleTransactionPreCommitAction;
	private List<IPostCommitAction> postCommitActionList;
	internal bool IsFinalized;
    private static readonly ILogger logger = LoggerFactory.GetLogger("ic.db.or");

    // ----
    // Constructor
    // ----

    internal OracleTransactionContext(OracleDatabase pDatabase, OracleConnection pConnection, OracleTransaction pTransaction)
	{
		// The context owns the connection and transaction from here on. Commit, Rollback or
		// Dispose closes the connection and clears the reference.
		this.Database = pDatabase;
		this.Connection = pConnection;
		this.Transaction = pTransaction;
	}

    // ----
    // Functions.
    // ----

    public void Dispose()
    {
        this.Dispose(true);
    }

    /// <summary>
    /// Disposing without a Commit or Rollback raises a not-completed error. Commit nulls
    /// Transaction and Rollback sets IsRolledBack, so neither of those paths raises here.
    /// </summary>
    public void Dispose(bool disposing)
	{
		if (!this.IsDisposed)
		{
			try
			{
				if (this.Transaction != null && !this.IsRolledBack){
					ErrorLogger.RaiseTransactionNotCompleted(null);
				}
			}
			finally
			{
				// Commit and Rollback already null Connection, so this close only runs when the
				// context is abandoned mid-transaction.
				if (this.Connection != null){
					this.Connection.Close();
                }
                this.Connection = null;
				// Cleared even when the raise above throws, so the next BeginTransaction on this
				// database is not blocked.
				this.Database.Options = null;
			}
		}

		this.IsDisposed = true;
	}

	/// <summary>
	/// Unspecified leaves the isolation level to the driver's BeginTransaction overload without an
	/// argument. Any other value is passed through unchanged.
	/// </summary>
	public static OracleTransactionContext BeginTransaction(OracleDatabase pDatabase, IsolationLevel isolationLevel = System.Data.IsolationLevel.Unspecified)
    {
        if (pDatabase.Options != null){
            ErrorLogger.RaiseTransactionAlreadyActive(null);
        }

        OracleConnection lConnection = new OracleConnection(pDatabase.connectionString);

		try {
			lConnection.Open();
		}
		catch(Exception ex) {
			// Driver failures are wrapped so callers see a single exception type, with the
			// original kept as the inner exception.
			throw new DatabaseImplException("Cannot open database connection: " + ex.Message, DatabaseImplErrorCode.Unexpected, new string[0], "", ex);
		}

		OracleTransaction lTransaction;

		try
		{
			if (isolationLevel == System.Data.IsolationLevel.Unspecified){
				lTransaction = lConnection.BeginTransaction();
			}
			else{
				lTransaction = lConnection.BeginTransaction(isolationLevel);
			}
		}
		catch(Exception ex) {
			throw new DatabaseImplException("Cannot begin transaction: " + ex.Message, DatabaseImplErrorCode.Unexpected, new string[0], "", ex);
		}

		return new OracleTransactionContext(pDatabase, lConnection, lTransaction);
	}

	public void Commit()
	{
		if (this.Transaction == null){
            ErrorLogger.RaiseNoTransactionToCommit(null);
        }

        // This order matters. The context's own queued actions run first, then the database's
        // pending ones, then the divisible-transaction action. Any of them throwing stops the
        // commit before anything is written.
        InvokePreCommitActions();
        this.Database.ExecutePendingPreCommitActions();
        InvokeDivisibleTransactionPreCommitAction();

        // Clearing Transaction after the commit is what lets Dispose pass without raising a
        // not-completed error.
        this.Transaction.Commit();
		this.Transaction = null;

		this.Connection.Close();
		this.Connection = null;

        this.Database.Options = null;

		// Post-commit actions run only after the commit succeeded and the connection is closed, so
		// rolled-back work never triggers them.
		InvokePostCommitAction();
	}

	/// <summary>
	/// Commits the work so far and starts a new transaction on the same connection. Pre-commit and
	/// post-commit actions are neither run nor cleared here; they stay registered for the final
	/// Commit.
	/// </summary>
	public void CommitAndContinue()
	{
        logger.Warn("*** Transaction: Commit and Continue...");

        // Check if transaction is active.
        if (this.Transaction == null)
            ErrorLogger.RaiseNoTransactionToCommit(null);

        IsolationLevel isolationLevel = this.Transaction.IsolationLevel;
        this.Transaction.Commit();
		// The new transaction uses the isolation level passed to BeginTransaction.
		this.Transaction = this.Connection.BeginTransaction(isolationLevel);
	}

	public void Rollback()
	{
		if (this.Transaction == null){
            ErrorLogger.RaiseNoTransactionToRollback(null);
        }

        // Set before the rollback attempt, so Dispose does not raise a not-completed error even if
        // the rollback itself throws.
        this.IsRolledBack = true;

		try
		{
			this.Transaction.Rollback();
		}
		catch(Exception ex)
		{
			// Log error but throw anyway.
			logger.ErrorFormat(ex, "Rollback failed: {0}", ex.Message);
			throw;
		}
		finally
		{
            // Set some states to null now to make sure the next attempt to close statements works.
            this.Transaction = null;

            try
            {
                this.Connection.Close();
            }
            catch (Exception ex)
            {
                // Log error but throw anyway.
                logger.ErrorFormat(ex, "Closing database connection failed: {0}", ex.Message);
                throw;
            }
            finally
            {
                this.Connection = null;
                // Commands queued for the pre-commit phase are discarded together with the
                // rolled-back work.
                this.Database.PendingCommands = null;
                this.Database.Options = null;
            }
		}
	}

    public void RegisterPreCommitAction(IPreCommitAction pAction)
	{
		if (this.preCommitActionQueue == null){
            this.preCommitActionQueue = new Queue<IPreCommitAction>();
        }

        this.preCommitActionQueue.Enqueue(pAction);
	}

	private void InvokePreCommitActions()
	{
		if (this.preCommitActionQueue != null){
            // Items are dequeued rather than enumerated, so each action runs once. Actions
            // enqueued by a running action are also executed in the same loop.
            while (this.preCommitActionQueue.Count > 0){
                this.preCommitActionQueue.Dequeue().Execute();
            }
        }
	}

	/// <summary>
	/// Only one divisible-transaction action is kept. A second call replaces the first.
	/// </summary>
	public void SetCommitAction(IPreCommitAction pAction)
	{
		this.divisibleTransactionPreCommitAction = pAction;
	}

	public void InvokeDivisibleTransactionPreCommitAction()
	{
		if (this.divisibleTransactionPreCommitAction != null){
            this.divisibleTransactionPreCommitAction.Execute();
        }
    }

	/// <summary>
	/// Post commit behaviour:
    ///  Provides the ability to queue up the invocation of post commit delegates until after a database connection has been committed.
    ///  Delegates are added to a list and when the database is committed they are invoked in order.
    ///  Using post commit events will ensure that no events are fired for transactions that are rolled back.
    /// </summary>
    /// <param name="pAction"></param>
    public void RegisterPostCommitAction(IPostCommitAction pAction)
    {
        if (this.postCommitActionList == null){
            this.postCommitActionList = new List<IPostCommitAction>();
        }

        this.postCommitActionList.Add(pAction);
    }

    private void InvokePostCommitAction()
	{
		if(this.postCommitActionList != null)
		{
			// Each failure is logged and handed to RaisePostCommitActionFailed. The database
			// commit has already happened by this point and is not undone.
			foreach(IPostCommitAction postCommitAction in this.postCommitActionList) {
				try {
					postCommitAction.Execute();
				} catch(Exception ex) {
					logger.ErrorFormat(ex, "Transaction failure: A PostCommitAction has thrown an exception: {0}", ex.Message);
					ErrorLogger.RaisePostCommitActionFailed(ex, ex.Message);
				}
			}
		}
    }
}

/// <summary>
/// This class wraps call info together with authentication, such that this can be persisted for later use.
/// </summary>
public class UpdateContext : IUpdateContext
{
    private OracleDatabase mDatabase;
    /// <summary>
    /// -1 means the integer id has not been resolved yet. Setting UserName resets it so the next
    /// read looks the id up again.
    /// </summary>
    private int mUserIdInteger = -1;
    private DateTime mTimestamp = DateConverter.EmptyDate;
    private string mUserName = "";

    public UpdateContext(OracleDatabase pDatabase)
    {
        mDatabase = pDatabase;
    }

    public string UserName
    {
        get
        {
            return mUserName;
        }
        set
        {
            mUserName = value;
            mUserIdInteger = -1;
        }
    }

    private string UserId
    {
        get
        {
            if (string.IsNullOrEmpty(mUserName)){
                ErrorLogger.RaiseUserNameNotSet(null);
            }

            // Execute the actual query.
            bool isFound;
            PartyRecord partyRecord;
            // A database lookup is made on every read of UserId. Only UserIdInteger caches the
            // result.
            mDatabase.PartyGetDetailsByName(mUserName, out isFound, out partyRecord);

            if (!isFound){
                ErrorLogger.RaiseInvalidUserName(null, mUserName);
            }

            return partyRecord.Id;
        }
    }

    internal int UserIdInteger
    {
        get
        {
            if (mUserIdInteger < 0)
            {
                string lUserIdString = UserId;
                int lNewId;

                // The party id is stored as a string and must parse as an integer; otherwise an
                // internal error is raised.
                if (!ArgumentValidator.TryParseInt(lUserIdString, out lNewId))
                    ErrorLogger.RaiseInternalError(null, "UpdateContext.UserIdInteger internal error: UserId [" + lUserIdString + "] is not a valid integer.");

                mUserIdInteger = lNewId;
            }

            return mUserIdInteger;
        }
    }

    public DateTime Timestamp
    {
        get
        {
            // EmptyDate is the "not fetched" sentinel. The database time is fetched once and then
            // reused until ResetTimestamp is called or the property is set. Assigning EmptyDate
            // forces a new fetch on the next read.
            if (mTimestamp == DateConverter.EmptyDate){
                this.mDatabase.GetCurrentTimestamp(out this.mTimestamp);
            }

            return mTimestamp;
        }
        set
        {
            mTimestamp = value;
        }
    }

    public void ResetTimestamp()
    {
        this.mTimestamp = DateConverter.EmptyDate;
    }
}

/// <summary>Base of the driver objects handed out by reference (the transaction context).</summary>
public abstract class CDatabaseContext : MarshalByRefObject
{
}
