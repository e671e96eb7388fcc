/*
 * Manages one SqlConnection and its SqlTransaction for a SqlDatabase. begin opens the connection
 * and starts the transaction. Commit, CommitAndContinue or Rollback then end or renew the
 * transaction, and Dispose closes the connection. Commit runs queued pre-commit actions, the
 * database's association update and one final pre-commit action before the database commit.
 * Registered post-commit actions run only after the connection is closed. Commit, Rollback and
 * Dispose each clear pDatabase.transactionContext, the slot that begin checks so it can refuse a
 * second active transaction.
 */
using Microsoft.Data.SqlClient;

using RaltaDor.IceNet.CoreImpl.Database.Sql;
using RaltaDor.IceNet.Core.Runtime;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
	public sealed class SqlTransactionContext : TransactionContextBase, ITransactionContext, IDisposable, IDivisibleTransactionContext
	{
		#region Fields 

		public Boolean disposed = false;

		public SqlDatabase pDatabase = default!;

		public SqlConnection? connection = null; 
    
		public SqlTransaction? transaction = null;
		
		/// <summary>
		/// Set by Rollback so Dispose does not report an uncompleted transaction after a rollback,
		/// even one that failed.
		/// </summary>
		internal Boolean rollBackDone = false;

		/// <summary>
		/// Created on the first registration and drained in FIFO order by Commit; actions may
		/// enqueue more while it drains, because the loop rechecks Count.
		/// </summary>
		private Queue<RaltaDor.IceNet.Core.Database.IPreCommitAction>? preCommitActionQueue = null;

		/// <summary>
		/// A single slot: a later _assignPreCommitAction replaces an earlier one, and it runs after
		/// the queue and the association update.
		/// </summary>
		private RaltaDor.IceNet.Core.Database.IPreCommitAction? finalPreCommitAction = null;

		private List<RaltaDor.IceNet.Core.Database.IPostCommitAction>? _postCommitActionQueue = null;

		internal Boolean divided = false;

		private static readonly ILogger log = LogFactory.GetLogger("ic.db.sq");

		#endregion //Fields


		#region Constructors

		internal SqlTransactionContext(SqlDatabase pDatabase, SqlConnection pConnection, SqlTransaction pTransaction)
		{
			this.pDatabase = pDatabase;
			this.connection = pConnection;
			this.transaction = pTransaction;
		}

		#endregion //Constructors

		
		#region ITransactionContext

		#region IDisposable.Dispose

		public void Dispose()
		{
			Dispose(true);
		}

		private void Dispose(bool disposing)
		{
            // After Commit, transaction is null, and after Rollback, rollBackDone is set, so only
            // a context left open reaches the TransactionNotCompleted report.
            if (!disposed)
            {
                try
                {
                    if (transaction != null && !rollBackDone)
                    { 
                        ImplErrors.TransactionNotCompleted(null);
                    }
                }
                finally
                {
                    // Runs even if the report above throws, so the connection is closed and the
                    // database slot is freed either way.
                    if (connection != null)
                    {
                        connection.Close();
                    }
                    connection = null;
                    this.pDatabase.transactionContext = null;
                }
            }
			disposed = true;	
		}

		#endregion

		#region begin

		public static SqlTransactionContext begin(SqlDatabase pDatabase, System.Data.IsolationLevel isolationLevel = System.Data.IsolationLevel.Unspecified)
		{
			// begin does not itself store the new context in pDatabase.transactionContext.
			if (pDatabase.transactionContext != null)
			{
				ImplErrors.TransactionAlreadyActive(null);
			}

			SqlConnection connection = new SqlConnection(pDatabase._ConnectionString);

			try	
			{
				connection.Open();
			}
			catch (Exception e)
			{
				// Failures are wrapped in DatabaseImplException with the driver message appended
				// and the original exception kept as the inner exception.
				throw new DatabaseImplException(
					"Cannot open database connection: " + e.Message, 
					DatabaseImplErrorCode.UNKNOWNERROR, 
					new string[0], "", e);
			}

			SqlTransaction transaction;

			try	
			{
				// Unspecified uses the connection's default level instead of passing one
				// explicitly.
				if (isolationLevel == System.Data.IsolationLevel.Unspecified)
				{
					transaction = connection.BeginTransaction();
				}
				else
				{
					transaction = connection.BeginTransaction(isolationLevel);
				}
			}
			catch (Exception e)
			{
				throw new DatabaseImplException(
					"Cannot begin transaction: " + e.Message, 
					DatabaseImplErrorCode.UNKNOWNERROR, 
					new string[0], "", e);
			}
			return new SqlTransactionContext(pDatabase, connection, transaction);
		}

		#endregion //begin

		#region Commit

		public void Commit()
		{
			if (transaction == null)
			{
				ImplErrors.NoTransactionForCommit(null);
			}

            // Queued actions, the association update and the final action all run inside the open
            // transaction, so their writes are committed together with it.
            _commitCheckForPreCommitActions();

            pDatabase.updateAssocsAterDelete();

			// hint: no PreCommitAction possible after this point:
			_commitCheckForPostCommitActions();

			// State is cleared only after a successful commit; if Commit throws, transaction stays
			// set and Dispose reports it as not completed.
			transaction!.Commit();
			transaction = null;
			connection!.Close();
			connection = null; 
			pDatabase.transactionContext = null;

            // Post-commit actions run after the connection is closed and the slot is cleared, so
            // they cannot undo the commit; each failure is logged and passed to ImplErrors.
            _deferredPostCommitActionExecution();
		}

		#endregion Commit

		#region CommitAndContinue

		public void CommitAndContinue()
		{ 
            log.Warn("*** Transaction: Commit and Continue...");
			if (transaction == null)
			{
				ImplErrors.NoTransactionForCommit(null);
			}
             
			// Reuses the same connection at the previous isolation level; the pre- and post-commit
			// queues are left untouched for the final Commit.
			System.Data.IsolationLevel isolationLevel = transaction!.IsolationLevel;
			transaction!.Commit();
			transaction = connection!.BeginTransaction(isolationLevel);
		}

		#endregion CommitAndContinue

		#region Rollback

		public void Rollback()
		{
			if (transaction == null)
			{
				ImplErrors.NoTransactionForRollback(null);
			}

            // Set before the driver call so that Dispose stays quiet even if the rollback itself
            // throws.
            rollBackDone = true;

			try	
			{	
				transaction!.Rollback();	
			}
			catch (Exception e)
			{
				log.ErrorFormat(e, "Rollback failed: {0}", e.Message);
				throw;
			}
			finally
			{
				// The nested finally blocks clear the transaction, the connection,
				// updateOrInsertResultState and the database slot even when the rollback or the
				// close throws.
				transaction = null;
				
				try	
				{	
					connection!.Close();	
				}
				catch (Exception e)
				{
					log.ErrorFormat(e, "Closing database connection failed: {0}", e.Message);
					throw;
				}
				finally
				{
					connection = null;
					pDatabase.updateOrInsertResultState = null;
                    pDatabase.transactionContext = null;
				}
			}
		}
		#endregion Rollback

		#region RegisterPreCommitAction

		public void RegisterPreCommitAction(RaltaDor.IceNet.Core.Database.IPreCommitAction pAction)
		{
			if (preCommitActionQueue == null)
			{
				preCommitActionQueue = new Queue<RaltaDor.IceNet.Core.Database.IPreCommitAction>();
			}

			preCommitActionQueue.Enqueue(pAction);
        }

        /// <summary>
        /// pre-commit action queue: 
        /// may register more pre-commit actions during its runs. 
        /// </summary>
        void _commitCheckForPreCommitActions()
        {
            if (preCommitActionQueue != null)
            {
                while (preCommitActionQueue.Count > 0)
                {
                    preCommitActionQueue.Dequeue().Execute();
                }
            }
        }

        public void _assignPreCommitAction(RaltaDor.IceNet.Core.Database.IPreCommitAction pAction)
        {
            this.finalPreCommitAction = pAction;
        }

        public void _commitCheckForPostCommitActions()
        {
            if (finalPreCommitAction != null)
            {
                finalPreCommitAction.Execute();
            }
        }

        #endregion //RegisterPreCommitAction

        #region RegisterPostCommitAction

        public void RegisterPostCommitAction(IPostCommitAction pAction)
        {
            if (_postCommitActionQueue == null)
            {
                _postCommitActionQueue = new List<RaltaDor.IceNet.Core.Database.IPostCommitAction>();
            }
            _postCommitActionQueue.Add(pAction);
        }

        private void _deferredPostCommitActionExecution()
        {
            if (_postCommitActionQueue != null)
            {
                foreach (IPostCommitAction p in _postCommitActionQueue)
                {
                    try
                    {
                        p.Execute();
                    }
                    catch (Exception e)
                    {
                        log.ErrorFormat(e, "Transaction failure: A PostCommitAction has thrown an exception: {0}", e.Message);
                        ImplErrors.PostCommitActionFailed(e, e.Message);
                    }
                }
            }
        }
        #endregion

        #endregion //ITransactionContext

    }
}
