/*
 * Adds three commands under the "dev" subject: a SQL Server database backup, the matching restore,
 * and a license-file check. Each command declares its options as attributed fields of a nested
 * CommandLineArguments class. The raw args go to the base constructor, and Execute reads the
 * parsed values through Arguments. Backup and restore both connect to master on the chosen server
 * with integrated security. Each sends one T-SQL batch built from the database name and an
 * absolute .bak path, and both use the same default file name, so a restore finds what a backup
 * wrote. Every Execute prints failures to the console and returns -1, and returns 0 on success.
 */
using System;
using System.IO;
using Microsoft.Data.SqlClient;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Database.Sql.Setup;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Tools.AdminCmd
{
    #region Subjects

    /// <summary>
    /// The class has no members of its own. It only groups the nested commands "dbback", "dbrest"
    /// and "checklic" under this subject.
    /// </summary>
    [SubjectAttribute("dev", Description="Operations supporting development and test. Do not use in production.")]
    public class DevelopmentSubject
    {
        #region DB Backup

        [CommandAttribute("dbback", Description="Creates a simple backup of a SQL Server database.")]
        public class DbBackupCommand : CommandBase<DbBackupCommand.CommandLineArguments>
        {
            #region Types

            public class CommandLineArguments
            {
                /// <summary>
                /// Used twice: as the database identifier in the T-SQL, and as the stem of the
                /// default file name, so "-d Sales" gives Sales.bak.
                /// </summary>
                [Argument(ArgumentType.Required, ShortName = "d", LongName = "database",
                    HelpText = "Database Name.")]
                public string DatabaseName;

                /// <summary>
                /// The verbatim string keeps the single backslash, so the server name passed on is
                /// (local)\SQLEXPRESS.
                /// </summary>
                [Argument(ArgumentType.AtMostOnce, ShortName = "s", LongName = "server",
                    HelpText = "Database Server. Default is \"(local)\\SQLEXPRESS\".")]
                public string DatabaseServer = @"(local)\SQLEXPRESS";

                /// <summary>
                /// Stays null when the option is absent, and Execute then falls back to the
                /// name-based default through the ?? operator.
                /// </summary>
                [Argument(ArgumentType.AtMostOnce, ShortName = "f", LongName = "file",
                    HelpText = "Backup File Path. Default is <Database Name>.bak in the current directory.")]
                public string BackupFile;
            }

            #endregion

            #region Constructors

            public DbBackupCommand(string[] args)
                : base(args)
            { }

            #endregion

            #region CommandBase<CommandLineArguments> Members

            public override int Execute()
            {
                try
                {
                    // The batch names its database explicitly, so the session connects to master
                    // with Windows authentication and does not validate the server certificate.
                    string strMasterConnectionString =
                        SqlDatabaseSetup.GetConnectionString(new SqlDatabaseSetupOptions()
                                                                 {
                                                                     DatabaseServer = Arguments.DatabaseServer,
                                                                     DatabaseName = "master",
                                                                     UseTrustedConnection = true,
                                                                     TrustServerCertificate = true
                                                                 }, true);

                    // GetFullPath resolves a relative name against the tool's current directory,
                    // so "-d Sales" run from C:\work gives C:\work\Sales.bak. SQL Server opens
                    // this path itself, so the server process must be able to reach it.
                    var strBakFilePath = Path.GetFullPath(Arguments.BackupFile ?? (Arguments.DatabaseName + ".bak"));
                    // Doubling ] and ' escapes the name inside [...] and the path inside N'...',
                    // so a name A]B becomes [A]]B]. COPY_ONLY keeps this backup out of the
                    // server's regular backup sequence, INIT overwrites any backup sets already in
                    // the file, and SKIP bypasses expiration and name checks, so a rerun leaves
                    // the file holding only the newest backup.
                    var strBackupCommand = string.Format(
                        "BACKUP DATABASE [{0}] TO DISK = N'{1}' WITH COPY_ONLY, INIT, SKIP",
                        Arguments.DatabaseName.Replace("]", "]]"), strBakFilePath.Replace("'", "''"));

                    using (var conn = new SqlConnection(strMasterConnectionString))
                    {
                        // Server informational messages, such as percent-done and completion
                        // lines, are printed as they arrive, so the user sees progress while the
                        // statement runs.
                        conn.InfoMessage += (sender, e) => Console.WriteLine(e.Message);
                        conn.Open();

                        using (var cmd = new SqlCommand(strBackupCommand, conn))
                        {
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, from building the connection string through executing the
                    // batch, ends here with exit code -1 and only the exception message printed.
                    Console.WriteLine("Error: {0}", ex.Message);
                    return -1;
                }

                return 0;
            }

            #endregion
        }

        #endregion

        #region DB Restore

        [CommandAttribute("dbrest", Description="Restores from a simple backup of a SQL Server database.")]
        public class DbRestoreCommand : CommandBase<DbRestoreCommand.CommandLineArguments>
        {
            #region Types

            public class CommandLineArguments
            {
                [Argument(ArgumentType.Required, ShortName = "d", LongName = "database",
                    HelpText = "Database Name.")]
                public string DatabaseName;

                [Argument(ArgumentType.AtMostOnce, ShortName = "s", LongName = "server",
                    HelpText = "Database Server. Default is \"(local)\\SQLEXPRESS\".")]
                public string DatabaseServer = @"(local)\SQLEXPRESS";

                [Argument(ArgumentType.AtMostOnce, ShortName = "f", LongName = "file",
                    HelpText = "Backup File Path. Default is <Database Name>.bak in the current directory.")]
                public string BackupFile;
            }

            #endregion

            #region Constructors

            public DbRestoreCommand(string[] args)
                : base(args)
            { }

            #endregion

            #region CommandBase<CommandLineArguments> Members

            public override int Execute()
            {
                try
                {
                    // The connection goes to master because the batch takes the target database
                    // itself offline.
                    string strMasterConnectionString =
                        SqlDatabaseSetup.GetConnectionString(new SqlDatabaseSetupOptions()
                                                                 {
                                                                     DatabaseServer = Arguments.DatabaseServer,
                                                                     DatabaseName = "master",
                                                                     UseTrustedConnection = true,
                                                                     TrustServerCertificate = true
                                                                 }, true);

                    // Same default as dbback, so a backup and a restore given only -d use the same
                    // file.
                    var strBakFilePath = Path.GetFullPath(Arguments.BackupFile ?? (Arguments.DatabaseName + ".bak"));
                    // The three statements run in order as one batch. SET OFFLINE WITH ROLLBACK
                    // IMMEDIATE rolls back open transactions and drops other sessions so RESTORE
                    // can replace the database from the file. SET ONLINE then makes the database
                    // usable again. Names and path are escaped as in dbback.
                    var strRestoreCommand =
                        string.Format("ALTER DATABASE [{0}] SET OFFLINE WITH ROLLBACK IMMEDIATE\n" +
                                      "RESTORE DATABASE [{0}] FROM DISK = N'{1}'\n" +
                                      "ALTER DATABASE [{0}] SET ONLINE\n",
                            Arguments.DatabaseName.Replace("]", "]]"), strBakFilePath.Replace("'", "''"));

                    using (var conn = new SqlConnection(strMasterConnectionString))
                    {
                        conn.InfoMessage += (sender, e) => Console.WriteLine(e.Message);
                        conn.Open();

                        using (var cmd = new SqlCommand(strRestoreCommand, conn))
                        {
                            // Zero removes the command timeout, so a long restore is not cut off
                            // by the default limit.
                            cmd.CommandTimeout = 0;
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error: {0}", ex.Message);
                    return -1;
                }

                return 0;
            }

            #endregion
        }

        #endregion

        #region License Check

        [CommandAttribute("checklic", Description="Checks validity of a license file and prints the license details.")]
        public class CheckLicenseCommand : CommandBase<CheckLicenseCommand.CommandLineArguments>
        {
            #region Types

            public class CommandLineArguments
            {
                [Argument(ArgumentType.Required, ShortName = "l", LongName = "licensepath",
                    HelpText = "The License Path.")]
                public string LicensePath;
            }

            #endregion

            #region Constructors

            public CheckLicenseCommand(string[] args)
                : base(args)
            { }

            #endregion

            #region CommandBase<CommandLineArguments> Members

            public override int Execute()
            {
                try
                {
                    // A missing or invalid license surfaces as an exception from CheckLicense. On
                    // success, the five license fields are printed in aligned columns.
                    ILicenseInfo licInfo = LicensingUtils.CheckLicense(Arguments.LicensePath);
                    Console.WriteLine("LicenseNumber:      {0}", licInfo.LicenseNumber);
                    Console.WriteLine("LicenseType:        {0}", licInfo.LicenseType);
                    Console.WriteLine("LicensedUsersCount: {0}", licInfo.LicensedUsersCount);
                    Console.WriteLine("LicenseExpiryDate:  {0}", licInfo.LicenseExpiryDate);
                    Console.WriteLine("LicenseText:        {0}", licInfo.LicenseText);
                }
                catch (Exception ex)
                {
                    // Unlike the database commands, the full exception, including its stack trace,
                    // is printed after the short message.
                    Console.WriteLine("Error: {0}", ex.Message);
                    Console.WriteLine();
                    Console.WriteLine(ex);
                    return -1;
                }

                return 0;
            }

            #endregion


        }

        #endregion
    }

    #endregion
}
