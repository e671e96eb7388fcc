using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Npgsql;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

/// <summary>
/// Database transaction context.
/// </summary>
public sealed class CTransactionContext: CRemotableObject, ITransactionContext, IDivisibleTransactionContext
{
    // ****************************************************************************************
    // General
    // ****************************************************************************************

    #region Construction and Destruction

    private static readonly ILogger sLogger = qwqhmi.semqkr( "ic.db.pg" );

    /// <summary>
    /// Constructor for class CTransactionContext.
    /// </summary>
    /// <param name="pDatabase">Database instance</param>
    /// <param name="pDbConnection">database connection</param>
    /// <param name="pDbTransaction">database transaction</param>
    internal CTransactionContext(CDatabase pDatabase, NpgsqlConnection pDbConnection, NpgsqlTransaction pDbTransaction)
    {
        // The context takes over the open connection and transaction; Dispose, Commit and Rollback
        // close the connection and clear the database's current context.
        mDatabase = pDatabase;
        mNpgsqlConnection = pDbConnection;
        mNpgsqlTransaction = pDbTransaction;
    }

    /// <summary>
    /// Destructor for class Database.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
    }

    /// <summary>
    /// Destructor for class CTransactionContext.
    /// </summary>
    /// <param name="pDispose">true, when explicit destruction is requested</param>
    void Dispose(bool pDispose)
    {
        // Repeated calls do nothing after the first, but the connection is closed and the database
        // context cleared even when the incomplete-transaction error is raised.
        if (!mDisposed)
        {
            try
            {
            //  If mNpgsqlTransaction is non zero, the transaction is still neither committed nor rolled back

                if (mNpgsqlTransaction != null && !mRolledBack)
                {
                    // A transaction still set here was neither committed nor rolled back, so
                    // disposing without finishing it is reported as an error.
                    ExceptionHelper.ThrowDatabaseError4101(null);
                }
            }
            finally
            {
            //  Close the database connection

                if (mNpgsqlConnection != null)
                {
                    mNpgsqlConnection.Close();
                }

                mNpgsqlConnection = null;
                // Clearing the database's context is what lets the next Begin start a new
                // transaction.
                mDatabase.mDatabaseContext = null;
            }
        }

        mDisposed = true;
    }

    #endregion

    // ****************************************************************************************
    // Transaction
    // ****************************************************************************************

    #region Transaction Handling
    
    /// <summary>
    /// Start new transaction.
    /// </summary>
    /// <param name="pDatabase">database instance to create a transaction for</param>
    /// <param name="isolationLevel">assigns a transaction isolation level to the database transaction.</param>
    public static CTransactionContext Begin(CDatabase pDatabase, IsolationLevel isolationLevel = IsolationLevel.Unspecified)
    {
        // Check if there already is an existing transaction. If there is, raise an exception

        if (pDatabase.mDatabaseContext != null)
        {
            ExceptionHelper.ThrowDatabaseError4100(null);
        }

    //  Open a new database connection

        NpgsqlConnection lNpgsqlConnection = new NpgsqlConnection( pDatabase.mConnectionString );

        try 
        {
            // The connection is opened before the transaction can begin, and an open failure is
            // wrapped so callers see a single exception type.
            lNpgsqlConnection.Open();
        }
        catch (Exception e) 
        {
            throw new DatabaseImplException( "Cannot open database connection: " + e.Message, DatabaseImplErrorCode.Unexpected, new string[0], "", e );
        }

        NpgsqlTransaction lNpgsqlTransaction;

        try
        {
            if (isolationLevel == IsolationLevel.Unspecified)
            {
                // Without an explicit level the connection's default isolation level applies.
                lNpgsqlTransaction = lNpgsqlConnection.BeginTransaction();
            }
            else
            {
                lNpgsqlTransaction = lNpgsqlConnection.BeginTransaction(isolationLevel);
            }
        }
        catch (Exception e)
        {
            throw new DatabaseImplException( "Cannot begin transaction: " + e.Message, DatabaseImplErrorCode.Unexpected, new string[0], "", e );
        }

    //  Create new transaction

        return new CTransactionContext( pDatabase, lNpgsqlConnection, lNpgsqlTransaction );
    }

    /// <summary>
    /// Commit active transaction.
    /// </summary>
    public void Commit()
    {
        // Check if there really is an active transaction. 
        
        if (mNpgsqlTransaction == null)
        {
            ExceptionHelper.ThrowDatabaseError4103(null);
        }

    //  Process pre commit actions

        OnPreCommit();

    //  Let the database finish its own work before the commit

        mDatabase.ExecuteAllRegisteredPreCommitActions();
        
    //  Process pre commit action

        ProcessPreCommitAction();
        
    //  Commit database transaction

        mNpgsqlTransaction.Commit();
        // Clearing the transaction right after commit keeps a later Commit or Rollback from
        // running on a finished transaction.
        mNpgsqlTransaction = null;

    //  Close database connection

        mNpgsqlConnection.Close();
        mNpgsqlConnection = null;

    //  Unassign transaction

        mDatabase.mDatabaseContext = null;

    //  Process post commit actions

        OnPostCommit();
    }

    /// <summary>
    /// Commit active transaction and start a new one based on the configured IsolationLevel.
    /// </summary>
    public void CommitAndContinue()
    {
        // Only the database transaction is renewed here; pre and post commit actions do not run,
        // and the connection and context stay in place.
        sLogger.Warn( "*** Transaction: Commit and Continue..." );
        
        // Check if there really is an active transaction. 
        
        if (mNpgsqlTransaction == null)
        {
            ExceptionHelper.ThrowDatabaseError4103(null);
        }

    //  Commit database transaction

        IsolationLevel lIsolationLevel = mNpgsqlTransaction.IsolationLevel;
        mNpgsqlTransaction.Commit();

    //  Start a new transaction (re-use existing IsolationLevel)

        mNpgsqlTransaction = mNpgsqlConnection.BeginTransaction(lIsolationLevel);
    }

    /// <summary>
    /// Rollback active transaction.
    /// </summary>
    public void Rollback()
    {
        // Check if there really is an active transaction. 

        if (mNpgsqlTransaction == null)
        {
            ExceptionHelper.ThrowDatabaseError4104(null);
        }

        // The flag is set before the rollback so that Dispose does not raise the
        // incomplete-transaction error even when the rollback throws.
        mRolledBack = true;
        
        try
        {
            mNpgsqlTransaction.Rollback();
        }
        catch (Exception e)
        {
            sLogger.ErrorFormat( e, "Rollback failed: {0}", e.Message );
            throw;
        }
        finally
        {
            // The nested finally blocks clear the transaction, close the connection, finish the
            // update context and unassign the database context even when the rollback or close
            // fails, and the exception is still rethrown.
            mNpgsqlTransaction = null;

            try
            {
            //  Close database connection

                mNpgsqlConnection.Close();
            }
            catch (Exception e)
            {
                sLogger.ErrorFormat( e, "Closing database connection failed: {0}", e.Message );
                throw;
            }
            finally
            {
                mNpgsqlConnection = null;

            //  Unassign transaction; the update context (the repository's user) stays, only its
            //  pending timestamp is finished, as after a commit

                mDatabase.deleteUpdateContext();
                mDatabase.mDatabaseContext = null;
            }
        }
    }
    #endregion

    // ****************************************************************************************
    // PreCommitAction
    // ****************************************************************************************

    #region PreCommitAction
    /// <summary>
    /// Registriert einen Befehl für den Start unmittelbar vor dem Transaktionsabschluss.
    /// </summary>
    /// <param name="pAction">Referenz auf den zu registrierenden Action / Event</param>
    public void RegisterPreCommitAction(IPreCommitAction pAction)
    {
        if (mPreCommitActions == null)
        {
            // The queue is created on the first registration only, so a transaction without
            // actions allocates nothing.
            mPreCommitActions = new Queue<IPreCommitAction>();
        }

        mPreCommitActions.Enqueue(pAction);
    }

    /// <summary>
    /// Startet die Pre Commit Methoden
    /// </summary>
    private void OnPreCommit()
    {
        if (mPreCommitActions != null)
        {
            while (mPreCommitActions.Count > 0)
            {
                // Each action is dequeued before it runs, so actions enqueued while running are
                // also executed in this pass, and nothing runs twice if Commit is retried.
                IPreCommitAction lPreCommitAction = mPreCommitActions.Dequeue();
                // An exception here stops the commit before the database work is committed.
                lPreCommitAction.Execute();
            }
        }
    }

    #region Last Pre Commit Action

    /// <summary>
    /// Register a command to be executed immediately before committing the database work, after
    /// executing pre commit actions.
    /// </summary>
    /// <param name="pAction">reference to the action</param>
    public void RegisterLastPreCommitAction(IPreCommitAction pAction)
    {
        // Only one last action is kept; registering again replaces the earlier one.
        mLastPreCommitAction = pAction;
    }

    /// <summary>
    /// Startet die Last Pre Commit Aktion.
    /// </summary>
    public void ProcessPreCommitAction()
    {
        if (mLastPreCommitAction != null)
        {
            mLastPreCommitAction.Execute();
        }
    }

    #endregion
    #endregion
    
    // ****************************************************************************************
    // PostCommitAction
    // ****************************************************************************************

    #region PostCommitAction
    /// <summary>
    /// Registriert einen Action / Event für den Start unmittelbar nach dem Transaktionsabschluss.
    /// </summary>
    /// <param name="pAction">Referenz auf den zu registrierenden Action / Event</param>
    public void RegisterPostCommitAction(IPostCommitAction pAction)
    {
        if( mPostCommitActions == null )
        {
            mPostCommitActions = new List<IPostCommitAction>();
        }

        mPostCommitActions.Add(pAction);
    }

    /// <summary>
    /// Führt alle intern gemerkten PostCommitAktionen aus.
    /// </summary>
    void OnPostCommit()
    {
        if (mPostCommitActions != null)
        {
            foreach (IPostCommitAction listAction in mPostCommitActions)
            {
                try
                {
                    // Post commit actions run after the connection is closed, so they cannot use
                    // this transaction.
                    listAction.Execute();
                }
                catch (Exception e)
                {
                    sLogger.ErrorFormat(e, "Transaction failure: A PostCommitAction has thrown an exception: {0}", e.Message);
                    // A failure is logged and reported after the commit, which stays in effect.
                    ExceptionHelper.ThrowDatabaseError4107(e, e.Message);
                }
            }
        }
    }

    #endregion

    // ****************************************************************************************
    // Instance variables
    // ****************************************************************************************

    #region Instance Variables

    public bool mDisposed;
    public CDatabase mDatabase;
    public NpgsqlConnection mNpgsqlConnection;
    public NpgsqlTransaction mNpgsqlTransaction;
    /// <summary>
    /// Set by Rollback and checked by Dispose.
    /// </summary>
    internal bool mRolledBack;
    private Queue<IPreCommitAction> mPreCommitActions;
    private IPreCommitAction mLastPreCommitAction;
    private List<IPostCommitAction> mPostCommitActions;

    /// <summary>
    /// Flag, dass die Transaktion abgebrochen werden soll.
    /// </summary>
    internal bool mAborted;

    /// <summary>
    /// Set when the transaction changed a number range.
    /// </summary>
    internal bool mNumberRangeUpdated;

    #endregion
}
