/*
 * Sends a stored file's content to the browser as a download. Page_PreInit loads the file by the
 * id query value before Page_Init runs, and Page_Init acts only when the action is download. If
 * the vault's protocol can build URLs, the browser is redirected to a link that expires an hour
 * later. Otherwise the bytes are read into memory and written straight into the response.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Domain.BatchHub.Web.UI.Components;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI
{
    /// <summary>
    /// Delivers an attachment for download.
    /// </summary>
    public class Attachment : BasePage
    {
        private IFile m_pAttachment;
        protected PlaceHolder phControl;
        protected void Page_PreInit(object sender, EventArgs e)
        {
            var strId = Request["id"];
            // Loaded in PreInit so that m_pAttachment is already set when Page_Init uses it.
            m_pAttachment = ((IRepository)Repository).Get<IFile>(strId);
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            if (Action == "download")
            {
                var pVersion = m_pAttachment.GetContentVersion(-1);
                // The version records which vault holds the content, so the vault is looked up by
                // that name.
                var pVault = Repository.GetVaultByName(pVersion.VaultName);
                var pProtocol = pVault.GetProtocol();

                if (pProtocol is IVaultUrlBuilder)
                {
                    // Stream via Redirect
                    var pVaultUrlBuilder = (IVaultUrlBuilder)pProtocol;
                    // The link carries the content UUID, an expiry one hour from now in UTC, the
                    // version's file name and a MIME type derived from the file extension.
                    var strUrl = pVaultUrlBuilder.BuildDownloadUrl(true, pVersion.ContentUuid,
                              DateTime.UtcNow.AddHours(1), pVersion.FileName,
                              PageUtils.GetMimeType(m_pAttachment.Extension),
                              null);

                    Response.Redirect(strUrl);
                }
                else
                {
                    // Bridged stream
                    byte[] abContent;
                    m_pAttachment.ReadContent(out abContent);
                    // Clears anything already buffered so only the file bytes reach the client;
                    // the attachment disposition makes the browser save them under the version's
                    // file name.
                    Response.Clear();
                    Response.AddHeader("Content-Disposition", HttpUtils.GetContentDispositionHeaderValue("attachment", pVersion.FileName));
                    Response.ContentType = PageUtils.GetMimeType(m_pAttachment.Extension);
                    Response.OutputStream.Write(abContent, 0, abContent.Length);
                    Response.Flush();
                    // Response.End stops the rest of the page lifecycle, so no page markup is
                    // added after the file.
                    Response.End();
                }
            }
        }
    }
}
