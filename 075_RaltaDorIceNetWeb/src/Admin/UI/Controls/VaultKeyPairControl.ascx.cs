/*
 * Offers a button that generates a new 2048-bit RSA key pair and sends both keys to the browser as
 * one zip download. The click handler checks authorization, creates the private key and derives
 * the public key from it. It then writes both keys as ASCII text into zip entries named from
 * FileNamePrefix and replaces the page response with the zip bytes.
 */
using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using RaltaDor.IceNet.Sdk.Internal;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Core.Database;


namespace RaltaDor.IceNet.Web.Admin.UI.Controls
{
    public class VaultKeyPairControl : IceNetWebControl, System.Web.UI.INamingContainer
    {
        /// <summary>
        /// The default prefix is Vault, so a download yields Vault_RsaKeys.zip containing
        /// Vault_AppServer.rsa and Vault_VaultServer.rsapub.
        /// </summary>
        public string FileNamePrefix;
        public VaultKeyPairControl(){
            FileNamePrefix = "Vault";
        }
        public VaultKeyPairControl(string fileNamePrefix){
            FileNamePrefix = fileNamePrefix;
        }
        
        protected override void CreateChildControls()
        {
            var container = new System.Web.UI.WebControls.WebControl(System.Web.UI.HtmlTextWriterTag.Div);
            var headerLabel = new IceNetLabel("RSA Key File Generator (to manage IceVault parameters within .config XML files)", "ice_text_smalltitle");
            var textExplanation = new IceNetLabel(
                "Create a new set of matching private/public RSA keys for the ice.NET IceVault protocol. The private RSA key (*.rsa file) is for the ice.NET application server. This key is used to sign authorization tickets for accessing the ice.NET vault service. The private key must be kept secret. The public key is for the ice.NET vault service. This key is used to verify authorization tickets. ",
                "ice_text_std");
            var btnDownload = new IceNetButton(WebTexts.Download, OnBtnDownloadClicked);

            container.Controls.Add(headerLabel);
            container.Controls.Add(new System.Web.UI.LiteralControl("<br />"));
            container.Controls.Add(textExplanation);
            container.Controls.Add(new System.Web.UI.LiteralControl("<br />"));
            container.Controls.Add(btnDownload);

            this.Controls.Add(container);
        }

        private void OnBtnDownloadClicked(object sender, EventArgs eventArgs)
        {
            // The authorization check runs before any key is created.
            this.CheckAuthorization("System.All", AuthorizationLevel.Read);
            byte[] rsaPrivateKeyData = Encoding.ASCII.GetBytes(SecurityUtils.RsaCreatePrivateKey(2048));
            // The public key is derived from the private key text just generated, so the two files
            // belong together.
            byte[] rsaPublicKeyData = Encoding.ASCII.GetBytes(SecurityUtils.RsaGetPublicKey(Encoding.ASCII.GetString(rsaPrivateKeyData)));
            byte[] zipData;
            using (var ms = new MemoryStream())
            {
                using (var zipStream = ZipUtils.CreateCompatibleZipOutputStream(ms))
                {
                    ZipEntry entry = new ZipEntry(this.FileNamePrefix + "_AppServer.rsa");
                    entry.DateTime = DateTime.UtcNow;
                    // The entry size is set to the exact byte count before the data is written.
                    entry.Size = rsaPrivateKeyData.Length;
                    zipStream.PutNextEntry(entry);
                    zipStream.Write(rsaPrivateKeyData, 0, rsaPrivateKeyData.Length);
                    zipStream.CloseEntry();

                    entry = new ZipEntry(this.FileNamePrefix + "_VaultServer.rsapub");
                    entry.DateTime = DateTime.UtcNow;
                    entry.Size = rsaPublicKeyData.Length;
                    zipStream.PutNextEntry(entry);
                    zipStream.Write(rsaPublicKeyData, 0, rsaPublicKeyData.Length);
                    zipStream.CloseEntry();

                    // Finish completes the archive before the zip stream is disposed and the
                    // buffer is copied.
                    zipStream.Finish();
                }
                // MemoryStream.ToArray still returns the data even if disposing the zip stream
                // closed ms.
                zipData = ms.ToArray();
            }

            // Clears any buffered page output so only the zip bytes are sent.
            this.Page.Response.Clear();
            this.Page.Response.AddHeader("Content-Disposition",HttpUtils.GetContentDispositionHeaderValue("attachment", this.FileNamePrefix + "_RsaKeys.zip"));
            // The length is formatted with the invariant culture so the header is a plain digit
            // string.
            this.Page.Response.AddHeader("Content-Length", zipData.Length.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.Page.Response.ContentType = "application/octet-stream";
            this.Page.Response.OutputStream.Write(zipData, 0, zipData.Length);
            // Ending the response stops normal page processing, so the page is not rendered after
            // the file.
            this.Page.Response.End();
        }

    }
}
