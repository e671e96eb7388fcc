using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Microsoft.Data.SqlClient;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.CoreImpl.Sdk;
using RaltaDor.IceNet.Database.Sql.Setup;
using RaltaDor.IceNet.Sdk;

namespace Drivers.Tests
{
    /// <summary>The SQL Server driver (049 with its facade 058); no server is needed.</summary>
    [TestFixture, NonParallelizable]
    public class SqlServerDriverTests
    {
        // The test's own licence, handed in process to the connector's per-key licence cache.
        class TestLicense : ILicenseInfo
        {
            public LicenseType LicenseType => LicenseType.Test;
            public int LicensedUsersCount => 1;
            public string LicenseText => "";
            public string LicenseNumber => "";
            public DateTime LicenseExpiryDate => DateTime.MaxValue;
            public bool IsFeatureLicensed(string featureName) => true;
        }

        /// <summary>A connection string to 127.0.0.1 on a port where nothing listens.</summary>
        static string ClosedPortConnectionString()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // Connect Timeout caps the attempt at 5 seconds.
            return $"Data Source=tcp:127.0.0.1,{port};Initial Catalog=icenet;User ID=icenet;Password=icenet;Connect Timeout=5;Encrypt=false";
        }

        [Test]
        public void ServiceNameLoadsTheFacade()
        {
            Assert.IsInstanceOf<RaltaDor.IceNet.Database.Sql.SqlDatabaseFactory>(DbHelper.CreateDatabaseFactory("SQLServer"));
        }

        [Test]
        public void FactoryRefusesWithoutLicence()
        {
            IDatabaseFactory factory = DbHelper.CreateDatabaseFactory("SQLServer");
            factory.ConnectionString = ClosedPortConnectionString();
            Assert.Throws<LicenseException>(() => factory.CreateDatabase());
        }

        [Test]
        public void OpeningARepositoryWhereNoServerListensFailsWithTheDriversConnectionError()
        {
            // Unlike the Oracle tests, the settings go on the factory itself rather than on the
            // IceNetApplication statics.
            IDatabaseRepositoryFactory factory = IceNetSdk.GetRepositoryFactory();
            factory.DatabaseService = "SQLServer";
            factory.DatabaseConnectionString = ClosedPortConnectionString();
            factory.LicenseFilePath = "sqlserver-driver-tests";
            factory.UserName = "Administrator";
            var cache = (ConcurrentDictionary<int, ILicenseInfo>)typeof(RepositoryConnector)
                .GetField("mLicenseInfoCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // The seeded licence lets the attempt get past the licence check to the connection.
            cache[factory.LicenseFilePath.GetHashCode()] = new TestLicense();
            try
            {
                Exception e = Assert.Catch(() => factory.CreateRepository());
                while (e != null && !(e is DatabaseImplException))
                {
                    e = e.InnerException;
                }
                // Fails if the chain held no DatabaseImplException, since e is then null.
                Assert.IsInstanceOf<DatabaseImplException>(e);
                Assert.IsInstanceOf<SqlException>(e.InnerException);
            }
            finally
            {
                RepositoryConnector.ClearCaches();
            }
        }

        [Test]
        public void SetupBuildsTheInstallersConnectionStringsAndTheySplitBack()
        {
            var options = new SqlDatabaseSetupOptions
            {
                DatabaseServer = @"db01\ICENET", DatabaseName = "icenet", UseTrustedConnection = false,
                UserName = "icenet", Password = "se;cret", TrustServerCertificate = true
            };
            // The password contains ';', so the round trip shows the value is quoted and does not
            // split the string.
            var split = new SqlConnectionStringBuilder(SqlDatabaseSetup.GetConnectionString(options));
            Assert.AreEqual(@"db01\ICENET", split.DataSource);
            Assert.AreEqual("icenet", split.InitialCatalog);
            Assert.AreEqual("icenet", split.UserID);
            Assert.AreEqual("se;cret", split.Password);
            Assert.IsFalse(split.IntegratedSecurity);
            Assert.IsTrue(split.TrustServerCertificate);

            options.UseTrustedConnection = true;
            // serverOnly leaves out the catalog and, with a trusted connection, the user name.
            var server = new SqlConnectionStringBuilder(SqlDatabaseSetup.GetConnectionString(options, serverOnly: true));
            Assert.AreEqual(@"db01\ICENET", server.DataSource);
            Assert.AreEqual("", server.InitialCatalog);
            Assert.AreEqual("", server.UserID);
            Assert.IsTrue(server.IntegratedSecurity);
        }
    }
}
