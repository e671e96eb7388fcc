using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;

namespace App.Data
{
    public class UpdateContext : IUpdateContext
    {
        #region Private Members



        private OracleDatabase _mDatabase;
        /// <summary>
        /// Starts unset so that the first read of Timestamp fetches the database time.
        /// </summary>
        private DateTime _mTimeStamp = DateConverter.NullDate;

        #endregion

        #region Construction

        public UpdateContext(OracleDatabase pDatabase)
        {
            _mDatabase = pDatabase;
        }

        #endregion

        #region IUpdateContext Members

        /// <summary>
        /// Name of the party whose ID is used to record updates with token (e.g. in LastUpdatedBy)
        /// </summary>
        private string _userName = "";

        /// <summary>
        /// Stores the text that identifies user making database updates.
        /// </summary>
        public string UserName
        {
            get { return _userName; }
            // Changing the name discards the cached id, so the next read of UserId looks the party
            // up again.
            set { _userName = value;  _userIdInteger = -1;  }
        }

        /// <summary>
        /// Return Id of token identifying user making database updates.
        /// </summary>
        private string UserIdText
        {
            get
            {
                // An empty or null name is reported as an invalid value before any database
                // lookup.
                if (string.IsNullOrEmpty(_userName))
                {
                    DatabaseErrors.InvalidValue(null); 
                }
                bool userIdIsFound;
                PartyRecord partyRecord;
                // Each read of this property queries the database; UserId caches the result.
                _mDatabase.PartyGetDetailsByName(_userName, out userIdIsFound, out partyRecord);
                if (!userIdIsFound)
                {
                    DatabaseErrors.ObjectWithIdUnknown(null, _userName);
                }
                string userId = partyRecord.Id;
                return userId;
            }
        }

        /// <summary>
        /// Holds the userid as Integer after parsing with UserIdText
        /// - UserId is Delayed, set after first try to load
        /// </summary>
        private int _userIdInteger = -1;
        /// <summary>
        /// Is the user id as integer, if not yet parsed the UserIdText is parsed now
        /// - Speed: Is delayed, loaded at first try after "Set UserName..."
        /// </summary>
        internal int UserId
        {
            get
            {
                // -1 marks an id not yet loaded, so a negative parsed id would be looked up again
                // on every read.
                if (_userIdInteger < 0)
                {
                    string userId = UserIdText;
                    int res;
                    if (!ArgumentChecker.TryToIntNull(userId, out res))
                    {
                        DatabaseErrors.Report(null, $"UpdateContext.UserIdInteger internal error: UserId [{userId}] is not a valid integer.");
                    }
                    // If the report above does not throw, res is stored as it came from the failed
                    // parse.
                    _userIdInteger = res;
                }
                return _userIdInteger;
            }
        }

        /// <summary>
        /// Set time for any updates under this context. If it is not set, it is read from the database on first access
        /// </summary>
        public DateTime Timestamp
        {
            set { _mTimeStamp = value; }
            get
            {
                // Delayed gathering of the timestamp (from the database)
                if (_mTimeStamp == DateConverter.NullDate)
                {
                    _mDatabase.GetCurrentTimestamp(out _mTimeStamp);
                }
                return _mTimeStamp;
            }
        }

        /// <summary>
        /// Invalidate the time stamp so that next time it is read from the database
        /// </summary>
        public void ResetTimestamp()
        {
            _mTimeStamp = DateConverter.NullDate;
        }

        #endregion
    }

    public sealed class OracleTransactionContext : TransactionBase, ITransactionContext, System.IDisposable, IDivisibleTransactionContext
    {
        #region Private Members

        /// <summary>
        /// Logger
        /// </summary>
        private static readonly ILogger _logger = LoggerFactory.GetLogger("ic.db.or");

        /// <summary>
        /// Private Constructor to allow members to be readonly
        /// </summary>
        /// <param name="pDatabase">The database impl that owns this context</param>
        /// <param name="pConnection">The org conn</param>
        /// <param name="pTransaction">The org trans.</param>
        internal OracleTransactionContext(
                OracleDatabase pDatabase, 
                OracleConnection pConnection, 
                OracleTransaction pTransaction)
        {
            database = pDatabase;
            connection = pConnection;
            transaction = pTransaction;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose the object.
        /// </summary>
        public void Dispose()
        {
            DisposeResources(true);
        }

        /// <summary>
        /// Actual worker to dispose of resources.
        /// </summary>
        /// <param name="pDispose">True if called from the dispose method</param>
        public void DisposeResources(bool pDispose)
        {
            if (!disposed)
            {
                try
                {
                    // Did we do something, but forgot to finish?
                    if (transaction != null && !rolledBack)
                    {
                        DatabaseErrors.TransactionNotFinished(null);
                    }
                }
                finally
                {
                    if (connection != null)
                    {
                        connection.Close();
                    }
                    connection = null;
                    // Clearing Options marks the database as free again; Begin refuses to start
                    // while Options is not null.
                    database.Options = null;
                }
            }
            // Set even when the report above throws, so a second Dispose call does nothing.
            disposed = true;
        }

        /// <summary>
        /// Create a transaction context
        /// Do
        /// - Opening the connection to the database
        /// - Beginning the transaction
        /// If success the constructor of OracleTransactionContext will initialise
        /// the necessary members.
        /// </summary>
        /// <returns>Returns the created transaction context or
        /// throws an exception if failed to be created</returns>
        public static OracleTransactionContext Begin(
            OracleDatabase pDatabase,
            IsolationLevel pIsolationLevel = IsolationLevel.Unspecified)
        {
            // A non-null Options means another context on this database is still open; only one
            // may be open at a time.
            if (pDatabase.Options != null)
            {
                DatabaseErrors.InternalError(null);
            }
            var lConnection = new OracleConnection(pDatabase.ConnectionString); 
            try
            {
                lConnection.Open();
            }
            catch (Exception ex)
            {
                throw new DatabaseImplException("Cannot open database connection: " + ex.Message, default(DatabaseImplErrorCode), new string[0], "", ex);
            }
            OracleTransaction lTransaction;
            try
            {
                // Unspecified uses the provider's default isolation level rather than passing it
                // on explicitly.
                if (pIsolationLevel == IsolationLevel.Unspecified)
                {
                    lTransaction = lConnection.BeginTransaction();
                }
                else
                {
                    lTransaction = lConnection.BeginTransaction(pIsolationLevel);
                }
            }
            catch (Exception ex)
            {
                lConnection.Dispose();
                throw new DatabaseImplException("Cannot begin transaction: " + ex.Message, default(DatabaseImplErrorCode), new string[0], "", ex);
            }

            return new OracleTransactionContext(pDatabase, lConnection, lTransaction);
        }

        #endregion // IDispose members


        #region ITransactionContext Members
        /// <summary>
        /// Commits changes done under the transaction context.
        /// Throws an exception if transaction not ongoing.
        /// </summary>
        public void Commit()
        {
            if (transaction == null)
            {
                DatabaseErrors.DatabaseNotOpen(null);
            }
            // Queued pre-commit actions run first, then pending items are cleared, then the single
            // pre-commit action runs, and only then the commit; the queue is emptied as it runs,
            // so each queued action runs once.
            DoPreCommitActions();
            database.ClearPendingItems();

            ExecutePreCommitAction();
            // Post-commit actions run only after this commit returns; if the commit throws, the
            // transaction and connection stay set and no post-commit action runs.
            transaction.Commit();
            transaction = null;
            connection.Close();
            connection = null;
            database.Options = null;
            DoPostCommitActions();
        }

        /// <summary>
        /// Commits changes done under the transaction context, and opens a new transaction so that further work can continue.
        /// Used for long-running transactions like loading data.
        /// Throws an exception if transaction not ongoing.
        /// </summary>
        public void CommitAndContinue()
        {
            _logger.Warn("*** Transaction: Commit and Continue...");
            if (transaction == null)
            {
                DatabaseErrors.DatabaseNotOpen(null);
            }
            
            // The connection stays open and a new transaction is begun on it, so this context
            // remains usable. Pre- and post-commit actions are not run and pending items are not
            // cleared here; they wait for the final Commit.
            IsolationLevel isolationLevel = transaction.IsolationLevel;
            transaction.Commit();
            transaction = connection.BeginTransaction(isolationLevel);
        }

        /// <summary>
        /// Rollback changes done under the transaction context.
        /// </summary>
        public void Rollback()
        {
            if (transaction == null)
            {
                DatabaseErrors.TransactionNotOpen(null);
            }
            // Set before the rollback so that Dispose does not report an unfinished transaction,
            // even when the rollback itself throws.
            rolledBack = true;
            try
            {
                transaction.Rollback();
            }
            catch(Exception ex)
            { 
                _logger.ErrorFormat(ex, "Rollback failed: {0}", ex.Message);
                throw;
            }
            finally
            {
                // Cleared in finally so a failed rollback still releases the transaction, closes
                // the connection and frees the database for the next Begin; the first exception is
                // rethrown after logging.
                transaction = null;
                try
                {
                    connection.Close();
                }
                catch (Exception ex)
                {
                    _logger.ErrorFormat(ex, "Closing database connection failed: {0}", ex.Message);
                    throw;
                }
                finally
                {
                    connection = null;
                    database.Options = null;
                }
            }
        }

        /// <summary>
        /// Register an "Pre commit action" for a new operation. 
        /// It will be executed once at commit, before the pending items
        /// are cleared and the single pre-commit action is executed
        /// </summary>
        /// <param name="pAction">The precommit command that should be executed</param>
        public void RegisterPreCommitAction(IPreCommitAction pAction)
        {
            if (mPreCommitActionQueue == null)
            {
                mPreCommitActionQueue = new Queue<IPreCommitAction>();
            }
            mPreCommitActionQueue.Enqueue(pAction);
        }
        private void DoPreCommitActions()
        {
            if (mPreCommitActionQueue != null)
            {
                while (mPreCommitActionQueue.Count > 0)
                {
                    mPreCommitActionQueue.Dequeue().Execute();
                }
            }

        }

        /// <summary>
        /// Sets the single pre-commit action that is executed right before the commit.
        /// </summary>
        /// <param name="pAction">The action to execute</param>
        public void SetPreCommitAction(IPreCommitAction pAction)
        {
            mExecutionCommitAction = pAction;
        }

        /// <summary>
        /// Executes the single pre-commit action, if one is set.
        /// </summary>
        public void ExecutePreCommitAction()
        {
            // Unlike the queued actions, this action is kept after it runs and executes on every
            // Commit until it is replaced.
            if (mExecutionCommitAction != null)
            {
                mExecutionCommitAction.Execute();
            }
        }


        /// <summary>
        /// Register a "Post-commit action" for a new operation. 
        /// It will be executed once after commit succeeds
        /// </summary>
        /// <param name="pAction">The post-commit command that should be executed</param>
        public void RegisterPostCommitAction(IPostCommitAction pAction)
        {
            if (mPostCommitActions == null)
            {
                mPostCommitActions = new List<IPostCommitAction>();
            }
            mPostCommitActions.Add(pAction);
        }
        private void DoPostCommitActions()
        {
            if (mPostCommitActions != null)
            {
                // Actions run in registration order; the first one that throws stops the rest and
                // fails the call, although the commit has already happened. The list is not
                // cleared, so a later Commit would run the same actions again.
                foreach (var action in mPostCommitActions)
                {
                    try
                    {
                        action.Execute();
                    }
                    catch (Exception ex)
                    {
                        _logger.Fatal("Transaction failure: A PostCommitAction has thrown an exception:" + ex.Message, ex);
                        throw new DatabaseImplException("Transaction failure: A PostCommitAction has thrown an exception:" + ex.Message, default(DatabaseImplErrorCode), new string[0], "", ex);
                    }
                }
            }
        }
        #endregion


        #region Extra members 
        public bool disposed = false;
        public OracleDatabase database = null;
        public OracleConnection connection;
        public OracleTransaction transaction;
        internal bool rolledBack;
        //Queue with Pre-commit actions to execute method
        private Queue<IPreCommitAction> mPreCommitActionQueue = null;
        private IPreCommitAction mExecutionCommitAction = null;
        //List with Post-commit action to execute method
        private List<IPostCommitAction> mPostCommitActions = null;
        internal bool committing;

        #endregion
    }
}
