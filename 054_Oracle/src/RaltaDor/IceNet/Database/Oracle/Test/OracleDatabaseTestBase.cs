/*
 * Prepares and removes an Oracle test database. SetUpDatabase and TearDownDatabase each build a
 * new OracleDatabaseSetup from the stored connection string and call create or drop on it. Both
 * log the connection string with any password value masked. Teardown also clears all OracleClient
 * connection pools after the drop.
 */
using System;
using System.Text.RegularExpressions;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.Database.Oracle.Test
{
	///-------------------------------------------------------------------------------
	///
	/// <summary>
	/// Base class for testing Oracle database.
	/// </summary>
	///
	///-------------------------------------------------------------------------------

	public class OracleDatabaseTestBase : IDatabaseTestBase
	{

		private string m_connectionString;


		//============================================================
		// <T>Constructor.</T>
		//
		// <P>connectionString - database connection string</P>
		//============================================================

		public OracleDatabaseTestBase(string connectionString)
		{
			m_connectionString = connectionString;
		}


		protected static readonly ILogger s_pLog =
			LogManager.CreateInstance("ic.db.or.ts");

		//===========================================================
		// <T>Set up test database.</T>
		//
		//===========================================================

		public void SetUpDatabase ()
		{
			s_pLog.Info ("OracleDatabaseTestBase.SetUpDatabase: [" + HidePassword (m_connectionString) + "]...");

			Setup.OracleDatabaseSetup pDbSetup;
			
			// A separate setup object is made for each call; set-up and tear-down share nothing
			// but the connection string.
			pDbSetup = new Setup.OracleDatabaseSetup(m_connectionString);

			pDbSetup.CreateDatabase();
		}

		//===========================================================
		// <T>Tear down test database.</T>
		//
		//===========================================================

		public void TearDownDatabase ()
		{
			s_pLog.Info ("OracleDatabaseTestBase.TearDownDatabase: [" + HidePassword (m_connectionString) + "]...");

			Setup.OracleDatabaseSetup pDbSetup;
			
			pDbSetup = new Setup.OracleDatabaseSetup(m_connectionString);

			// If DropDatabase throws, the exception leaves this method and the pool clearing below
			// is not reached.
			pDbSetup.DropDatabase();

			// Prevent "recovery of MSDTC" errors, see
			// http://stackoverflow.com/questions/26643914/errors-recovering-msdtc-logs-after-unit-testing-code-with-asp-net-mvc-identity

            System.Data.OracleClient.OracleConnection.ClearAllPools();
		}

		//===========================================================
		// <T>Connection string with the password hidden, for logging.</T>
		//
		//===========================================================

		private static string HidePassword (string connectionString)
		{
			// Null or empty input is returned unchanged, since Regex.Replace throws on a null
			// input.
			if (string.IsNullOrEmpty (connectionString))
			{
				return connectionString;
			}

			// Replaces the value after every password or pwd key, up to the next semicolon,
			// ignoring case; the captured key keeps its own casing and any spaces around the
			// equals sign are dropped, so "User Id=u; Pwd = s3;" becomes "User Id=u; Pwd=***;".
			return Regex.Replace (connectionString, @"(password|pwd)\s*=\s*[^;]*", "$1=***", RegexOptions.IgnoreCase);
		}
	}

}
