/*
 * Wraps one SqlConnection and SqlTransaction that Begin opens from the SqlDatabase's xsbynebqtoqc,
 * and then ends them by committing, rolling back or disposing. Commit runs in order: the queued
 * pre-commit actions, Database.nepjchjwapus and the final pre-commit action, all while the
 * transaction is still open. It then commits, closes the connection and clears
 * Database.xsbynebqtoqd, and only after that runs the post-commit actions. Rollback and Dispose
 * also close the connection and clear that field.
 */
using System;
using System.Data;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl;
using System.Collections.Generic;

using Microsoft.Data.SqlClient;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql;

public sealed class knobesavewan: fddllecnpdlb, ITransactionContext, IDisposable,
										IDivisibleTransactionContext
{
#region *** Implementation: 

	public bool Disposed;
	public SqlDatabase Database;
	public SqlConnection Connection;
	public SqlTransaction Transaction;
	/// <summary>
	/// Set before the rollback is attempted, so Dispose skips fddllecnpdio.ovdrvuahggol even when
	/// Transaction.Rollback threw.
	/// </summary>
	internal bool rolledBack;
	/// <summary>
	/// Created on first registration and drained first in, first out by ExecutePreCommitActions.
	/// </summary>
	private Queue<IPreCommitAction> preCommitActions;
	private IPreCommitAction finalPreCommitAction;
	private List<IPostCommitAction> postCommitActions;
	internal bool Marked;

	internal knobesavewan(SqlDatabase database, SqlConnection connection, SqlTransaction transaction)
	{
		Database = database;
		Connection = connection;
		Transaction = transaction;
	}

	public void Dispose()
	{
		Dispose(true);
	}

	/// <summary>
	/// The finally block closes the connection even if fddllecnpdio.ovdrvuahggol throws. After
	/// Commit or Rollback, Transaction is already null, so only the cleanup runs.
	/// </summary>
	private void Dispose(bool disposing)
	{
		if (!Disposed)
		{
			try
			{
				if (Transaction != null && !rolledBack)
				{
					fddllecnpdio.ovdrvuahggol(null);
				}
			}
			finally
			{
				if (Connection != null)
				{
					Connection.Close();
				}
				Connection = null;
				Database.xsbynebqtoqd = null;
			}
		}
		Disposed = true;
	}

	public static knobesavewan Begin(SqlDatabase pDatabase, IsolationLevel isolationLevel = IsolationLevel.Unspecified)
	{
		// Begin never sets xsbynebqtoqd itself. It only checks the field here, and Commit,
		// Rollback and Dispose reset it to null.
		if (pDatabase.xsbynebqtoqd != null)
		{
			fddllecnpdio.ovdrvuahggok(null);
		}
		SqlConnection connection = new SqlConnection(pDatabase.xsbynebqtoqc);
		SqlTransaction transaction;
		try
		{
			connection.Open();
		}
		catch (Exception ex)
		{
			// Open failures are rewrapped with the default error code and an empty argument array,
			// keeping the provider exception as the inner exception.
			throw new DatabaseImplException("Cannot open database connection: " + ex.Message, default(DatabaseImplErrorCode), new string[0], "", ex);
		}
		try
		{
			// Unspecified selects the provider's parameterless overload rather than passing the
			// value through.
			if (isolationLevel == IsolationLevel.Unspecified)
			{
				transaction = connection.BeginTransaction();
			}
			else
			{
				transaction = connection.BeginTransaction(isolationLevel);
			}
		}
		catch (Exception ex)
		{
			throw new DatabaseImplException("Cannot begin transaction: " + ex.Message, default(DatabaseImplErrorCode), new string[0], "", ex);
		}
		return new knobesavewan(pDatabase, connection, transaction);
	}

	public void Commit()
	{
		if (Transaction == null)
		{
			fddllecnpdio.ovdrvuahggon(null);
		}
		// If a pre-commit action throws, nothing is committed and Transaction stays set, so a
		// later Dispose still reaches fddllecnpdio.ovdrvuahggol.
		ExecutePreCommitActions();
		Database.nepjchjwapus();
		ExecuteFinalPreCommitAction();
		Transaction.Commit();
		Transaction = null;
		Connection.Close();
		Connection = null;
		Database.xsbynebqtoqd = null;
		ExecutePostCommitActions();
	}

	public void CommitAndContinue()
	{
		log.Warn("*** Transaction: Commit and Continue...");
		if (Transaction == null)
		{
			fddllecnpdio.ovdrvuahggon(null);
		}
		// No pre- or post-commit actions run here, and the new transaction takes the isolation
		// level given to Begin.
		IsolationLevel isolationLevel = Transaction.IsolationLevel;
		Transaction.Commit();
		// The connection stays open and Database.xsbynebqtoqd is untouched, so this object keeps
		// being the active context.
		Transaction = Connection.BeginTransaction(isolationLevel);
	}

	public void Rollback()
	{
		if (Transaction == null)
		{
			fddllecnpdio.ovdrvuahggoo(null);
		}
		rolledBack = true;
		try
		{
			Transaction.Rollback();
		}
		catch (Exception ex)
		{
			log.ErrorFormat(ex, "Rollback failed: {0}", new object[] { ex.Message });
			// The finally block below still clears Transaction, the connection and both database
			// fields after this rethrow.
			throw;
		}
		finally
		{
			Transaction = null;
			try
			{
				Connection.Close();
			}
			catch (Exception ex)
			{
				log.ErrorFormat(ex, "Closing database connection failed: {0}", new object[] { ex.Message });
				throw;
			}
			finally
			{
				Connection = null;
				// Only rollback also clears xsbynebqtoqg. Commit and Dispose leave it as it is.
				Database.xsbynebqtoqg = null;
				Database.xsbynebqtoqd = null;
			}
		}
	}

	public void RegisterPreCommitAction(IPreCommitAction pAction)
	{
		if (preCommitActions == null)
		{
			preCommitActions = new Queue<IPreCommitAction>();
		}
		preCommitActions.Enqueue(pAction);
	}

	private void ExecutePreCommitActions()
	{
		if (preCommitActions != null)
		{
			// The loop tests Count on each pass, so an action that registers another pre-commit
			// action while executing gets that action run as well.
			while (preCommitActions.Count > 0)
			{
				preCommitActions.Dequeue().Execute();
			}
		}
	}

	public void SetFinalPreCommitAction(IPreCommitAction pAction)
	{
		// Only one final action is kept. A second call replaces the first.
		finalPreCommitAction = pAction;
	}

	public void ExecuteFinalPreCommitAction()
	{
		if (finalPreCommitAction != null)
		{
			finalPreCommitAction.Execute();
		}
	}

	public void RegisterPostCommitAction(IPostCommitAction pAction)
	{
		if (postCommitActions == null)
		{
			postCommitActions = new List<IPostCommitAction>();
		}
		postCommitActions.Add(pAction);
	}

	private void ExecutePostCommitActions()
	{
		if (postCommitActions != null)
		{
			// The list is not cleared afterwards. A failing action is logged and passed to
			// fddllecnpdio.ovdrvuahggor with its message.
			foreach (IPostCommitAction action in postCommitActions)
			{
				try
				{
					action.Execute();
				}
				catch (Exception ex)
				{
					log.ErrorFormat(ex, "Transaction failure: A PostCommitAction has thrown an exception: {0}", new object[] { ex.Message });
					fddllecnpdio.ovdrvuahggor(ex, ex.Message);
				}
			}
		}
	}

	private static readonly ILogger log = fddllecnpdkk.whmrfdqbiuao("ic.db.sq");

#endregion
}
