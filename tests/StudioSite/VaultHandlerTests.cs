using System;
using System.Net;
using System.Text;
using NUnit.Framework;
using RaltaDor.IceNet.Domain.VaultServer;

namespace StudioSite.Tests
{
    /// <summary>icevault.ashx (067's AppServerVaultHttpHandler) with the tickets that 059's AppServerVaultUrlBuilder
    /// issues for the repository's vaults.</summary>
    [TestFixture]
    public class VaultHandlerTests
    {
        private static string Handler => StudioSite.BaseUrl + "icevault.ashx";

        [Test]
        public void CreatedContentIsReadBack()
        {
            // The repository's record of the content that a client is to upload (as the services make it before they
            // hand out an upload URL).
            string uuid = Guid.NewGuid().ToString();
            var repository = StudioSite.Repository;
            repository.ExecuteTransaction(() => repository.Database.FileContentCreate(repository.GetVaultByName(StudioSite.VaultName).Id, uuid, 0, "", "", out string _));
            byte[] content = Encoding.UTF8.GetBytes("chair drawing");

            var created = Send("POST", AppServerVaultUrlBuilder.CreateUploadUrl(StudioSite.Repository, Handler, StudioSite.VaultName, uuid), content);
            Assert.AreEqual(HttpStatusCode.Created, created.Status, created.Body);

            var read = Send("GET", AppServerVaultUrlBuilder.CreateDownloadUrl(StudioSite.Repository, Handler, StudioSite.VaultName, uuid), null);
            Assert.AreEqual(HttpStatusCode.OK, read.Status, read.Body);
            Assert.AreEqual("chair drawing", read.Body);
        }

        [Test]
        public void TicketOfAnotherCommandIsRefused()
        {
            string uuid = Guid.NewGuid().ToString();
            // A read ticket does not cover a create of the same content.
            string readUrl = AppServerVaultUrlBuilder.CreateDownloadUrl(StudioSite.Repository, Handler, StudioSite.VaultName, uuid);
            var response = Send("POST", readUrl.Replace("command=read", "command=create"), Encoding.UTF8.GetBytes("x"));
            Assert.AreEqual(HttpStatusCode.BadRequest, response.Status, response.Body);
            StringAssert.Contains("authorization error", response.Body);
        }

        private static Http.Response Send(string method, string url, byte[] body)
        {
            return Http.Send(method, url.Substring(StudioSite.BaseUrl.Length), "application/octet-stream", body, null, null);
        }
    }
}
