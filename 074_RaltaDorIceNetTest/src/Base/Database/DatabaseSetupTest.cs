/*
 * Exercises SqlDatabaseSetup against a local SQL Server Express instance over a trusted
 * connection. Each test builds its own options and setup object in DatabaseElseObjects mode, so
 * tests share no state in memory. The read-only tests query status, logins and database users in
 * databases they do not create. The other tests call CreateDatabase with an empty login list,
 * sometimes after adjusting InitialSettings, and then call DropDatabase followed by
 * SqlConnection.ClearAllPools. The database name test_s1 is reused by three of these tests, so
 * that drop-then-clear order has to stay at the end of each one.
 */
#region Using directives

using System;
using System.IO;
using System.Data.Common;
using System.Reflection;
using System.Collections.Generic;
using NUnit.Framework;
using Microsoft.Data.SqlClient;
using RaltaDor.IceNet.Database.Sql.Setup;

#endregion

namespace RaltaDor.IceNet.Test.Base.Database {

	[TestFixture]
    [CategoryAttribute(@"Database")]
    public class DatabaseSetupTest {

        [SetUp]
        protected void SetUp() {
        }
        
        [TearDown]
        protected void TearDown() {
        }

        [Test]
        public void AppDomainDirectoryTest() {
            // GetEntryAssembly can return null depending on how the test host starts, hence the
            // guard; this test asserts nothing and only prints where the runner resolves
            // assemblies and its base directory.
            Assembly pEntryAssembly = Assembly.GetEntryAssembly();
            OutputText.WriteLine(@"Assembly.GetEntryAssembly() = " + pEntryAssembly);
            if (pEntryAssembly != null) {
                OutputText.WriteLine(@"Assembly.GetEntryAssembly().Location = " + pEntryAssembly.Location);
            }
            Assembly pAssembly = Assembly.GetExecutingAssembly();
            OutputText.WriteLine(@"Assembly.GetExecutingAssembly() = " + pAssembly);
            if (pAssembly != null) {
                OutputText.WriteLine(@"Assembly.GetExecutingAssembly().Location = " + pAssembly.Location);
            }
            OutputText.WriteLine(@"AppDomain.CurrentDomain.BaseDirectory = " + AppDomain.CurrentDomain.BaseDirectory);
        }

        [Test]
        public void TempdbStatusTest() {
            // tempdb is a system database present on every SQL Server instance, yet the assertion
            // below expects bCreated to be false for it.
            SqlDatabaseSetupOptions pOptions = new SqlDatabaseSetupOptions() {
                DatabaseServer = @"(local)\SQLEXPRESS",
                DatabaseName = @"tempdb", UseTrustedConnection = true, TrustServerCertificate = true
            };
            SqlDatabaseSetup pSetup = new SqlDatabaseSetup(
                SqlDatabaseSetupMode.DatabaseElseObjects, pOptions
            );
            bool bCreated; string sSchemaVersion; bool bObjectsPresent; bool bNetSchemaIgnore;
            // Only bCreated is checked; the schema version, objects flag and last flag are read
            // and ignored.
            pSetup.GetDatabaseStatus(out bCreated, out sSchemaVersion, out bObjectsPresent, out bNetSchemaIgnore);
            Assert.IsFalse(bCreated);
        }
        
        [Test]
        public void LoginTest() {
            // Logins are server-wide in SQL Server, and this test never creates the database named
            // here.
            SqlDatabaseSetupOptions pOptions = new SqlDatabaseSetupOptions() {
                DatabaseServer = @"(local)\SQLEXPRESS",
                DatabaseName = @"__dummy", UseTrustedConnection = true, TrustServerCertificate = true
            };
            SqlDatabaseSetup pSetup = new SqlDatabaseSetup(
                SqlDatabaseSetupMode.DatabaseElseObjects, pOptions
            );
            Assert.IsFalse(pSetup.ExistsLogin("blarb"));
            // sa is the built-in SQL Server login and exists on every instance, even when
            // disabled.
            Assert.IsTrue(pSetup.ExistsLogin("sa"));
        }
        
        [Test]
        public void UserTest() {
            // Database users belong to a single database, so an existing one (tempdb) is used;
            // every database contains the dbo user.
            SqlDatabaseSetupOptions pOptions = new SqlDatabaseSetupOptions() {
                DatabaseServer = @"(local)\SQLEXPRESS", UseTrustedConnection = true, TrustServerCertificate = true,
                DatabaseName = @"tempdb"
            };
            SqlDatabaseSetup pSetup = new SqlDatabaseSetup(
                SqlDatabaseSetupMode.DatabaseElseObjects, pOptions
            );
            Assert.IsFalse(pSetup.ExistsDatabaseUser("blarb"));
            Assert.IsTrue(pSetup.ExistsDatabaseUser("dbo"));
        }
        
        [Test]
        public void SimpleSetupTest() {
            SqlDatabaseSetupOptions pOptions = new SqlDatabaseSetupOptions() {
                DatabaseServer = @"(local)\SQLEXPRESS",
                DatabaseName = @"test_s1", UseTrustedConnection = true, TrustServerCertificate = true
            };
            SqlDatabaseSetup pSetup = new SqlDatabaseSetup(
                SqlDatabaseSetupMode.DatabaseElseObjects, pOptions
            );
            // An empty list is passed, so CreateDatabase receives no logins.
            List<SqlDatabaseLogin> rLogins = new List<SqlDatabaseLogin>();
            pSetup.CreateDatabase(rLogins); // create the database.

            bool bCreated; string sSchemaVersion; bool bObjectsPresent; bool bNetSchemaIgnore;
            pSetup.GetDatabaseStatus(out bCreated, out sSchemaVersion, out bObjectsPresent, out bNetSchemaIgnore);
            // After CreateDatabase in DatabaseElseObjects mode, the status must report the
            // database as created, its objects as present, and the schema version equal to the
            // class constant.
            Assert.That(bCreated);
            Assert.That(bObjectsPresent);
            Assert.AreEqual(SqlDatabaseSetup.DatabaseSchemaVersion, sSchemaVersion);

            pSetup.DropDatabase(); // delete the database.
            SqlConnection.ClearAllPools(); // get rid of idle connections that block MDF file access.
        }

        [Test]
        [Ignore(@"File System Permissions Issues")]
        public void LocalAppDirSetupTest() {
            string sDbDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "test_db");
            Directory.CreateDirectory(sDbDir); // pre-create on DB-dir here; otherwise server might create it with wrong user rights.
            SqlDatabaseSetupOptions pOptions = new SqlDatabaseSetupOptions() {
                DatabaseServer = @"(local)\SQLEXPRESS",
                DatabaseName = @"test_s1",
                UseTrustedConnection = true, TrustServerCertificate = true
            };
            SqlDatabaseSetup pSetup = new SqlDatabaseSetup(
                SqlDatabaseSetupMode.DatabaseElseObjects, pOptions
            );
            // These settings are changed on the setup object before CreateDatabase, so the
            // creation runs with them.
            pSetup.InitialSettings.DatabaseDirectory = sDbDir;
            pSetup.InitialSettings.InitialDatabaseSize = 10;
            pSetup.InitialSettings.InitialLogSize = 10;
            List<SqlDatabaseLogin> rLogins = new List<SqlDatabaseLogin>();
            pSetup.CreateDatabase(rLogins); // create the database.
            pSetup.DropDatabase(); // destroy the database.
            SqlConnection.ClearAllPools();
            // Directory.Delete without the recursive flag throws if the directory is not empty, so
            // this also fails when files are left behind after the drop.
            Directory.Delete(sDbDir);
        }
        
        [Test]
        public void SetupParametersTest() {
            SqlDatabaseSetupOptions pOptions = new SqlDatabaseSetupOptions() {
                    DatabaseServer = @"(local)\SQLEXPRESS",
                    DatabaseName = @"test_s1", UseTrustedConnection = true, TrustServerCertificate = true
            };
            SqlDatabaseSetup pSetup = new SqlDatabaseSetup(
                SqlDatabaseSetupMode.DatabaseElseObjects, pOptions
            );
            // Same create-and-drop cycle as SimpleSetupTest, here with larger initial sizes and no
            // status check.
            pSetup.InitialSettings.InitialDatabaseSize = 100;
            pSetup.InitialSettings.InitialLogSize = 100;
            pSetup.CreateDatabase(new List<SqlDatabaseLogin>()); // create the database.
            pSetup.DropDatabase(); // destroy the database.
            SqlConnection.ClearAllPools();
        }
        
        [Test]
        public void SetupParameters2Test() {
            // Uses its own database name test_c1 and also sets both growth sizes before creation.
            SqlDatabaseSetupOptions pOptions = new SqlDatabaseSetupOptions() {
                    DatabaseServer = @"(local)\SQLEXPRESS",
                    DatabaseName = @"test_c1", UseTrustedConnection = true, TrustServerCertificate = true
            };
            SqlDatabaseSetup pSetup = new SqlDatabaseSetup(
                SqlDatabaseSetupMode.DatabaseElseObjects, pOptions
            );
            pSetup.InitialSettings.InitialDatabaseSize = 100;
            pSetup.InitialSettings.InitialLogSize = 100;
            pSetup.InitialSettings.DatabaseGrowthSize = 100;
            pSetup.InitialSettings.LogGrowthSize = 100;
            pSetup.CreateDatabase(new List<SqlDatabaseLogin>()); // create the database.
            pSetup.DropDatabase(); // destroy the database.
            SqlConnection.ClearAllPools();
        }
    }
}
