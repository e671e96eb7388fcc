using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using NUnit.Framework;
using Oracle.ManagedDataAccess.Client;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.CoreImpl.Sdk;
using RaltaDor.IceNet.Database.OracleMD.Setup;
using RaltaDor.IceNet.Database.OracleOci64.Setup;
using RaltaDor.IceNet.Sdk;

namespace Drivers.Tests
{
    /// <summary>
    /// The Oracle drivers (047 behind the facades 055 and 056) without a server: loading by service
    /// name, the licence check, the connection attempt, and the installers' connection strings.
    /// </summary>
    [TestFixture, NonParallelizable]
    public class OracleDriverTests
    {
        // The test's own licence, handed in process.
        class TestLicense : ILicenseInfo
        {
            public LicenseType LicenseType => LicenseType.Test;
            public int LicensedUsersCount => 1;
            public string LicenseText => "";
            public string LicenseNumber => "";
            public DateTime LicenseExpiryDate => DateTime.MaxValue;
            public bool IsFeatureLicensed(string featureName) => true;
        }

        // An address where no server listens: a port the system just gave out and took back.
        static int ClosedPort()
        {
            // Port 0 makes the system pick a free port. Stopping the listener frees it again, so a
            // connection there is refused on loopback, unless another process takes the port in
            // between.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static string ConnectionStringTo(int port)
        {
            return OracleMDDatabaseSetup.GetConnectionString("127.0.0.1:" + port + "/ICENET", "icenet", "icenet");
        }

        [TestCase("Oracle", "RaltaDor.IceNet.Database.OracleMD.OracleMDDatabaseFactory")]
        [TestCase("OracleMD", "RaltaDor.IceNet.Database.OracleMD.OracleMDDatabaseFactory")]
        [TestCase("OracleOci64", "RaltaDor.IceNet.Database.OracleOci64.OracleOci64DatabaseFactory")]
        public void ServiceNameLoadsItsFacade(string service, string factoryClass)
        {
            // "Oracle" and "OracleMD" must both resolve to the OracleMD factory, so the plain name
            // stays an alias of the managed driver.
            Assert.AreEqual(factoryClass, DbHelper.CreateDatabaseFactory(service).GetType().FullName);
        }

        [TestCase("Oracle")]
        [TestCase("OracleMD")]
        [TestCase("OracleOci64")]
        public void FactoryWithoutLicenceRefuses(string service)
        {
            IDatabaseFactory factory = DbHelper.CreateDatabaseFactory(service);
            factory.ConnectionString = ConnectionStringTo(ClosedPort());
            // No licence is placed in the connector's cache for this factory, so CreateDatabase
            // must refuse with LicenseException. The closed port keeps any real server out of the
            // picture.
            Assert.Throws<LicenseException>(() => factory.CreateDatabase());
        }

        [TestCase("Oracle")]
        [TestCase("OracleMD")]
        [TestCase("OracleOci64")]
        public void OpeningARepositoryWithoutServerFailsWithTheDriversConnectionError(string service)
        {
            int port = ClosedPort();
            // The repository factory reads these process-wide statics when it is created, so they
            // are set first. They stay set afterwards, which is why the fixture is
            // NonParallelizable.
            IceNetApplication.DatabaseService = service;
            IceNetApplication.DatabaseConnectionString = ConnectionStringTo(port);
            IceNetApplication.LicenseFilePath = "oracle-driver-tests";
            IceNetApplication.IceNetUserName = "Administrator";
            try
            {
                IDatabaseRepositoryFactory factory = IceNetApplication.CreateRepositoryFactory();
                // The licence cache is a private static field, keyed by the hash code of the
                // licence file path. Seeding that key with the test licence lets the licence check
                // pass without a licence file. The key must come from the same process, as string
                // hash codes may differ between runs.
                var cache = (ConcurrentDictionary<int, ILicenseInfo>)typeof(RepositoryConnector)
                    .GetField("mLicenseInfoCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                cache[factory.LicenseFilePath.GetHashCode()] = new TestLicense();

                // The driver turns ODP.NET's error into its DatabaseImplException; at the bottom
                // lies the managed client's failure to reach the address.
                Exception e = Assert.Catch(() => factory.CreateRepository());
                // Walks down to the first DatabaseImplException. If there is none, e ends up null
                // and the next assertion fails on the null inner exception.
                while (e != null && !(e is DatabaseImplException))
                    e = e.InnerException;
                Assert.IsInstanceOf<OracleException>(e?.InnerException);
                // e is not null here, because the assertion above has passed.
                while (e.InnerException != null)
                    e = e.InnerException;
                // The trailing period anchors the port: for port 1521 it keeps a message naming
                // 15210 from matching.
                StringAssert.Contains("127.0.0.1 port " + port + ".", e.Message);
            }
            finally
            {
                // Runs even when an assertion fails, so later tests do not find this test's seeded
                // licence.
                RepositoryConnector.ClearCaches();
            }
        }

        [Test]
        public void OracleMDSetupBuildsAndSplitsTheInstallersConnectionString()
        {
            string cs = OracleMDDatabaseSetup.GetConnectionString("dbhost:1521/ICENET", "icenet", "secret");

            // The installer's string must split back into exactly the three parts it was built
            // from, and the runtime parser must read the same parts.
            OracleMDDatabaseSetup.SplitConnectionString(cs, out string tns, out string user, out string password);
            Assert.AreEqual(new[] { "dbhost:1521/ICENET", "icenet", "secret" }, new[] { tns, user, password });
            var parsed = OracleMDConnectionStringParser.Parse(cs);
            Assert.AreEqual(new[] { "dbhost:1521/ICENET", "icenet", "secret" }, new[] { parsed.TnsName, parsed.UserName, parsed.Password });
        }

        [Test]
        public void OracleOci64SetupBuildsAndSplitsTheInstallersConnectionString()
        {
            // Here the data source is a TNS alias rather than host:port/service, and only the
            // installer's split is checked.
            string cs = OracleOci64DatabaseSetup.GetConnectionString("ICENET_TNS", "icenet", "secret");

            OracleOci64DatabaseSetup.SplitConnectionString(cs, out string tns, out string user, out string password);
            Assert.AreEqual(new[] { "ICENET_TNS", "icenet", "secret" }, new[] { tns, user, password });
        }
    }
}
