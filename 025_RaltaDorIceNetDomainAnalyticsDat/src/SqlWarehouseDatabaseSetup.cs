/*
 * Creates and fills the SQL Server database that holds the warehouse. CreateDatabase works in two
 * passes. On a server-level connection it creates any missing logins and then the database with
 * its data and log files. On a connection to the new database it creates the users and grants them
 * read and write roles. CreateSchema runs a schema script, and WriteToDatabase bulk-copies a
 * DataTable into the table of the same name. The existence checks and the drop go through a
 * SqlDatabaseSetup built from the constructor's server and credentials. Names and strings placed
 * into SQL text pass through QuoteName and QuoteString.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.IO;
using RaltaDor.IceNet.Database.Sql.Setup;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse
{
    public class SqlWarehouseDatabaseSetup
    {
        SqlDatabaseSetup m_sqlSetup;
        public SqlWarehouseDatabaseSetup(
            string databaseServer, string databaseName, string userName, string password)
        {
            // A null or empty user name selects Windows integrated authentication; otherwise the
            // given SQL credentials are used. Encryption stays on, and the server certificate is
            // accepted without validation.
            var setupOptions = new SqlDatabaseSetupOptions
            {
                // Source database
                DatabaseServer = databaseServer,
                DatabaseName = databaseName,
                UseTrustedConnection = string.IsNullOrEmpty(userName),
                UserName = userName,
                Password = password,
                DisableEncryption = false,
                TrustServerCertificate = true,
            };

            m_sqlSetup = new SqlDatabaseSetup(SqlDatabaseSetupMode.NoSource, setupOptions);
        }

        /// <summary>
        /// Creates database logins, the database and its users.
        /// </summary>
        /// <param name="databaseName"></param>
        /// <param name="databaseUsers"></param>
        public void CreateDatabase(string databaseName, List<SqlDatabaseLogin> databaseUsers)
        {
            using (SqlConnection sqlConnection = new SqlConnection(Config.GetServerConnectionString()))
            {
                sqlConnection.Open();

                Logger.Info(1, "Create database logins");
                foreach (SqlDatabaseLogin databaseUser in databaseUsers)
                {
                    Logger.Info("Creating database login [{0}] of type [{1}]...", databaseUser.Name, databaseUser.LoginKind);

                    if (databaseUser.LoginKind == SqlDatabaseLoginKind.Windows)
                    { // windows authentication
                        // The SUSER_ID check makes this step repeatable: a login that already
                        // exists on the server is left alone, so a rerun does not fail.
                        Execute(sqlConnection, "IF SUSER_ID(" + QuoteString(databaseUser.Name) + ") IS NULL CREATE LOGIN " + QuoteName(databaseUser.Name) + " FROM WINDOWS");
                    }
                    else
                    { // sql authentication
                        // CHECK_POLICY = OFF skips the server's password policy for the new SQL
                        // login.
                        Execute(sqlConnection, "IF SUSER_ID(" + QuoteString(databaseUser.Name) + ") IS NULL CREATE LOGIN " + QuoteName(databaseUser.Name) + " WITH PASSWORD = " + QuoteString(databaseUser.Password) + ", CHECK_POLICY = OFF");
                    }
                }

                Logger.Info(1, "Create database");
                var sql = "CREATE DATABASE " + QuoteName(databaseName);
                // Both files go under Config.DatabaseDirectory unless Config.LogFileDirectory is
                // set, in which case the log file goes there; a database named Dw gets Dw.mdf and
                // Dw.ldf.
                var databaseFile = Path.Combine(Config.DatabaseDirectory, databaseName + ".mdf");
                var logFile = Path.Combine(
                    !string.IsNullOrEmpty(Config.LogFileDirectory) ?
                    Config.LogFileDirectory : Config.DatabaseDirectory, databaseName + ".ldf");
                // SIZE and FILEGROWTH clauses appear only for positive settings. For example, with
                // InitialDatabaseSize 500 and DatabaseGrowthSize 0 the data file gets SIZE = 500MB
                // and the server's default growth.
                sql += " ON     ( NAME = " + QuoteString(databaseName) + ",     FILENAME = " + QuoteString(databaseFile) +
                    (Config.InitialDatabaseSize > 0 ? $", SIZE = {Config.InitialDatabaseSize}MB" : "") +
                    (Config.DatabaseGrowthSize > 0 ? $", FILEGROWTH = {Config.DatabaseGrowthSize}MB" : "") + ")" +
                    " LOG ON " +
                    "( NAME = " + QuoteString(databaseName + "_log") + ", FILENAME = " + QuoteString(logFile) +
                    (Config.InitialLogSize > 0 ? $", SIZE = {Config.InitialLogSize}MB" : "") +
                    (Config.LogGrowthSize > 0 ? $", FILEGROWTH = {Config.LogGrowthSize}MB" : "") + ")";
                Execute(sqlConnection, sql);
            }

            // Users must be created inside the new database, so this second connection targets the
            // database by name rather than the server.
            using (SqlConnection sqlConnection = new SqlConnection(Config.GetConnectionString(databaseName)))
            {
                sqlConnection.Open();
                Logger.Info(1, "Create database users");
                foreach (SqlDatabaseLogin databaseUser in databaseUsers)
                {
                    // determine database user name
                    string databaseUserName;
                    if (databaseUser.LoginKind == SqlDatabaseLoginKind.Windows)
                    { // windows authentication
                        // A Windows login DOMAIN\USER yields the database user USER. Anything that
                        // does not split into exactly two non-empty parts, such as a bare USER,
                        // throws ArgumentException.
                        var windowsUserName = databaseUser.Name.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                        if (windowsUserName.Length != 2)
                        {
                            throw new ArgumentException("Windows login must be in the format DOMAIN\\USER.");
                        }
                        databaseUserName = windowsUserName[1];
                    }
                    else
                    {
                        databaseUserName = databaseUser.Name;
                    }

                    // An explicit DatabaseUserName overrides the derived name for both kinds of
                    // login.
                    if (!string.IsNullOrEmpty(databaseUser.DatabaseUserName))
                    {
                        databaseUserName = databaseUser.DatabaseUserName;
                    }

                    if (ExistsDatabaseUser(databaseName, databaseUserName))
                    {
                        Logger.Info("Database user [{0}] already exists.", databaseUserName);
                    }
                    else
                    {
                        // create database user
                        Execute(sqlConnection, "CREATE USER " + QuoteName(databaseUserName) + " FOR LOGIN " + QuoteName(databaseUser.Name));
                    }

                    // Role membership is granted on every run, for new and existing users alike.
                    Execute(sqlConnection, "EXEC sp_addrolemember 'db_datareader', " + QuoteString(databaseUserName));
                    Execute(sqlConnection, "EXEC sp_addrolemember 'db_datawriter', " + QuoteString(databaseUserName));
                }
            }
        }

        private bool ExistsDatabaseUser(string databaseName, string databaseUser)
        {
            return m_sqlSetup.ExistsDatabaseUser(databaseUser);
        }

        static string QuoteName(string name)
        {
            // Bracket-quotes an identifier and doubles any closing bracket, so a]b becomes [a]]b];
            // null becomes the empty identifier [].
            return "[" + (name ?? "").Replace("]", "]]") + "]";
        }

        static string QuoteString(string value)
        {
            // Wraps a string literal in single quotes and doubles any embedded ones, so it's
            // becomes 'it''s'; null becomes ''.
            return "'" + (value ?? "").Replace("'", "''") + "'";
        }

        public void CreateSchema(string databaseName, string schema)
        {
            using (SqlConnection sqlConnection = new SqlConnection(Config.GetConnectionString(databaseName)))
            {
                sqlConnection.Open();

                Logger.Info(1, "Create database schema");
                
                // The whole script is sent as one batch through Execute.
                Execute(sqlConnection, schema);
            }
        }

        public void Execute(SqlConnection sqlConnection, string command)
        {
            try
            {
                // The 3600-second timeout lets a single statement, such as CREATE DATABASE or a
                // large schema script, run for up to an hour.
                SqlCommand sqlCommand = new SqlCommand(command, sqlConnection) { CommandTimeout = 3600 };
                sqlCommand.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                // A SQL error is printed to the console and rethrown unchanged; other exception
                // types pass through without this output.
                Console.WriteLine("*** SQL Error ***");
                Console.WriteLine(ex.ToString());
                Console.WriteLine("");
                throw;
            }
        }

        public void WriteToDatabase(string databaseName, DataTable table)
        {
            using (SqlBulkCopy bulkCopy = new SqlBulkCopy(Config.GetConnectionString(databaseName)))
            {
                // The destination is the DataTable's TableName in brackets, so the DataTable must
                // carry the target table's name. With no column mappings set, columns are matched
                // by position.
                bulkCopy.DestinationTableName = '[' + table.TableName + ']';
                bulkCopy.WriteToServer(table);
            }
        }

        public bool ExistsDatabase(string databaseName)
        {
            return m_sqlSetup.ExistsDatabase(databaseName);
        }

        public void DropDatabase()
        {
            m_sqlSetup.DropDatabase();
        }
    }
}
