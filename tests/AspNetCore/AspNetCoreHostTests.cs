using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using NUnit.Framework;
using RaltaDor.IceNet.AspNetCore;
using RaltaDor.IceNet.AspNetCore.Middleware;
using RaltaDor.IceNet.AspNetCore.Rest;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Sdk;
using RaltaDor.IceNet.Database.PostgreSQL.Setup;
using RaltaDor.IceNet.Domain.UserManagement.Service;
using RaltaDor.IceNet.Domain.VaultServer;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Service;

namespace AspNetCore.Tests
{
    /// <summary>A service endpoint of the test host: the caller's ticket names the user of the request's repository.</summary>
    [Route("api/test")]
    public class TestApiController : IceNetApiController
    {
        public TestApiController(IServiceProvider services) : base(services) { }

        [HttpGet("me")]
        public string Me()
        {
            // Authentication comes first because the next line looks the user up by
            // IceNetUserName, which must name the caller of this request.
            AuthenticateUserAndUpdateTicket();
            return Repository.GetUserByName(IceNetUserName).Name;
        }
    }

    /// <summary>
    /// A small host (WebApplication on 127.0.0.1) with AddIceNet(), the app server vault handler and a controller on
    /// IceNetApiController, over a PostgreSQL repository (icenet_aspnettest, made by .ci/run) with the platform installed
    /// and the test's own licence in process.
    /// </summary>
    [TestFixture, NonParallelizable]
    public class AspNetCoreHostTests
    {
        /// <summary>
        /// The environment variable, when set, replaces the local default. The database it names is
        /// created here and dropped in StopHost.
        /// </summary>
        static readonly string Cs = Environment.GetEnvironmentVariable("ICENET_PG_ASPNET_CONNECTION")
            ?? "Host=127.0.0.1;Port=5432;Database=icenet_aspnettest;Username=icenet;Password=icenet";

        class TestLicense : ILicenseInfo
        {
            public LicenseType LicenseType => LicenseType.Test;
            public int LicensedUsersCount => 5;
            public string LicenseText => "";
            public string LicenseNumber => "";
            public DateTime LicenseExpiryDate => DateTime.MaxValue;
            public bool IsFeatureLicensed(string featureName) => true;
        }

        PostgreSQLDatabaseSetup setup;
        IDatabaseRepository repo;
        WebApplication app;
        string baseUrl;
        readonly HttpClient http = new HttpClient();

        [OneTimeSetUp]
        public async Task StartHost()
        {
            // Each run gets its own config file. It points the platform at Cs and sets the HMAC
            // key for service authentication.
            string config = Path.Combine(Path.GetTempPath(), "aspnet-tests-" + Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(config, "<configuration><ice.net>"
                + "<database service='PostgreSQL' connectionString='" + Cs + "' encrypted='false'/>"
                + "<license path='aspnet-tests'/>"
                + "<businessObjects><implementationAssembly assemblyName='RaltaDor.IceNet.Domain'/></businessObjects>"
                + "<components><web><service><authentication mode='HMAC' key='" + new string('7', 64) + "'/></service></web></components>"
                + "</ice.net></configuration>");
            // This is set before CreateRepositoryFactory, so the factory is built from this config
            // file.
            Environment.SetEnvironmentVariable("ICE_CONFIG_PATH", config);
            setup = new PostgreSQLDatabaseSetup(Cs);
            setup.CreateDatabase();
            IceNetApplication.IceNetUserName = "Administrator";
            IDatabaseRepositoryFactory factory = IceNetApplication.CreateRepositoryFactory();
            // The cache is filled before CreateRepository, under the key this code uses: the hash
            // of the factory's licence file path.
            var cache = (ConcurrentDictionary<int, ILicenseInfo>)typeof(RepositoryConnector)
                .GetField("mLicenseInfoCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            cache[factory.LicenseFilePath.GetHashCode()] = new TestLicense();
            repo = factory.CreateRepository();
            var log = new StringBuilder();
            // The install log is the failure message, so a failed install shows its cause.
            Assert.IsTrue(new RaltaDor.IceNet.Domain.Platform.Setup.InstallAction().Install(repo, log), log.ToString());
            // NewContentUuid writes into the vault "Files", and the vault URLs name it, so the
            // vault must exist first.
            repo.ExecuteTransaction(delegate { repo.CreateVault("Files", "Files", "", VaultType.DatabaseVault); });
            // This is the user and password that LoginTicketAuthenticatesAServiceRequest logs in
            // with and expects back from /api/test/me.
            RepositoryServiceAdapter<UserManagementService>.Instance(repo, "Administrator").UserManagementPartyCreate(new UserManagementPartyCreateInfo
            {
                Name = "jdoe", Description = "Jane Doe", ExternalId = "", PartyType = UserManagementPartyType.User,
                PasswordInfo = new UserManagementPasswordUpdateInfo { PasswordType = UserManagementPasswordUpdateType.Password, Password = "Secret-123" },
                UserData = new UserManagementUserDataInfo()
            });

            var builder = WebApplication.CreateBuilder();
            // Port 0 lets the system pick a free port. The bound address is known only after
            // StartAsync, so baseUrl is read from app.Urls then.
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            builder.Services.AddIceNet();
            builder.Services.AddControllers().AddApplicationPart(typeof(TestApiController).Assembly);
            app = builder.Build();
            // Tests reach this handler at baseUrl + "/platform/appsvault".
            app.UseUAppServerVaultHttpHandler();
            app.MapControllers();
            await app.StartAsync();
            baseUrl = app.Urls.First();
        }

        [OneTimeTearDown]
        public async Task StopHost()
        {
            await app.StopAsync();
            // This also drops the test licence put into the connector's cache, so the next fixture
            // starts without it.
            RepositoryConnector.ClearCaches();
            setup.DropDatabase();
        }

        /// <summary>The content of a new file version in the vault "Files": the record whose bytes the handler stores.</summary>
        string NewContentUuid()
        {
            string uuid = null;
            repo.ExecuteTransaction(delegate
            {
                // A fresh name on every call keeps the objects of different tests apart.
                IObject obj = repo.GetObjTypeByName("Core.File").CreateObject(repo.RootFolder, "drawing-" + Guid.NewGuid().ToString("N"), "");
                // Writing empty content gives the record its ContentUuid. The test then sends the
                // real bytes through the vault handler.
                uuid = ((IFile)obj.QueryInterface(typeof(IFile))).WriteContent(false, "", "Files", "drawing.txt", new byte[0]).ContentUuid;
            });
            return uuid;
        }

        [Test]
        public async Task ContentCreatedThroughTheVaultHandlerIsReadBack()
        {
            string id = NewContentUuid();
            byte[] content = Encoding.UTF8.GetBytes("drawing v1 " + id);
            string vaultUrl = baseUrl + "/platform/appsvault";

            // The upload URL carries a ticket for creating this content, and a successful upload
            // answers 201 Created.
            var created = await http.PostAsync(AppServerVaultUrlBuilder.CreateUploadUrl(repo, vaultUrl, "Files", id), new ByteArrayContent(content));
            Assert.AreEqual(HttpStatusCode.Created, created.StatusCode, await created.Content.ReadAsStringAsync());

            var read = await http.GetAsync(AppServerVaultUrlBuilder.CreateDownloadUrl(repo, vaultUrl, "Files", id));
            Assert.AreEqual(HttpStatusCode.OK, read.StatusCode, await read.Content.ReadAsStringAsync());
            // The bytes read back must equal the uploaded bytes exactly.
            Assert.AreEqual(content, await read.Content.ReadAsByteArrayAsync());
        }

        [Test]
        public async Task TicketOfAnotherCommandIsRefused()
        {
            string id = NewContentUuid();
            string vaultUrl = baseUrl + "/platform/appsvault";
            // The content is stored first, so the 400 below comes from the ticket and not from a
            // missing record.
            await http.PostAsync(AppServerVaultUrlBuilder.CreateUploadUrl(repo, vaultUrl, "Files", id), new ByteArrayContent(new byte[] { 1, 2, 3 }));

            // The create URL's ticket covers "create-<id>" only: the same ticket does not read.
            string createUrl = AppServerVaultUrlBuilder.CreateUploadUrl(repo, vaultUrl, "Files", id);
            // Only the command changes. The ticket is still the one issued for "create".
            var read = await http.GetAsync(createUrl.Replace("command=create", "command=read"));
            Assert.AreEqual(HttpStatusCode.BadRequest, read.StatusCode);
        }

        [Test]
        public async Task LoginTicketAuthenticatesAServiceRequest()
        {
            // The login is made in process from WebConfig.Settings, the same settings the host
            // checks the ticket against.
            ServiceResult login = new TicketBasedWebService(null, WebConfig.Settings, null).Login("jdoe", "Secret-123", out string ticket);
            Assert.IsTrue(login.Success, login.ErrorMessage);

            var request = new HttpRequestMessage(HttpMethod.Get, baseUrl + "/api/test/me");
            // The header value is the scheme "ice" followed by the ticket.
            request.Headers.TryAddWithoutValidation("Authorization", "ice " + ticket);
            var response = await http.SendAsync(request);
            Assert.AreEqual(HttpStatusCode.OK, response.StatusCode, await response.Content.ReadAsStringAsync());
            Assert.AreEqual("jdoe", await response.Content.ReadAsStringAsync());
        }
    }
}
