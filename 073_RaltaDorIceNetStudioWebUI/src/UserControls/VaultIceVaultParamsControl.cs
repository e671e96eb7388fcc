/*
 * Edits and saves the parameters of an IceNet file vault or crypto vault, and hands out its RSA
 * keys as downloads. The Vault property must be set before Init, because Page_Init reads its type
 * to pick the protocol factory name. Page_Load and SaveButton_Click then use that name. Page_Load
 * fills the form on the first request. Save rewrites the known parameters in one repository
 * transaction, then redirects so the page reloads as a fresh request. The three download handlers
 * write a file straight to the response and end it.
 */
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain.VaultServer;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI;
using ICSharpCode.SharpZipLib.Zip;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
	public class VaultIceVaultParamsControl : IceNetWebUserControl
	{
	    private IVault m_pVault;
	    private string m_protocolFactoryName;
        /// <summary>
        /// Parameters that Save keeps. Any other name on the vault is cleared. PrivateKey is in
        /// this list, so an existing key survives a save that supplies no new key.
        /// </summary>
        private static readonly string[] s_aAllParams = {"ProtocolFactory", "BaseUrl", "BaseClientUrl", "AuthorizationMethod", "PrivateKey", "MaxRequestSize"};

		protected Label aspLabelProtocol;
		protected TextBox aspTextBoxBaseUrl;
		protected TextBox aspTextBoxBaseClientUrl;
		protected Label aspLabelKey;
		protected LinkButton aspButtonDownloadPrivateKey;
		protected RadioButton aspRadioButtonLeaveKey;
		protected RadioButton aspRadioButtonGenerateNewKey;
		protected RadioButton aspRadioButtonUploadKey;
		protected FileUpload aspFileUploadKey;
		protected TextBox aspTextBoxMaxRequestSize;
		protected Button aspButtonSave;
		protected Label aspLabelPublicKey;
		protected Button aspButtonDownloadPublicKey;
		protected HtmlInputSubmit htmlBtnCreatePrivateKeyPackage;

	    public IVault Vault { get { return m_pVault; } set { m_pVault = value; } }

		#region Web Form Designer generated code
        protected override void OnInit(System.EventArgs e)
        {
            Init += Page_Init;
            Load += Page_Load;
            base.OnInit(e);
        }
		#endregion

        /// <summary>
        /// Only FileVault and CryptoVault are accepted. Any other type throws, so the control can't
        /// be used for other vaults.
        /// </summary>
        protected void Page_Init(object sender, System.EventArgs e)
        {
            switch (m_pVault.VaultType)
            {
                case VaultType.FileVault:
                    m_protocolFactoryName = "RaltaDor.IceNet.Domain.VaultServer.IceNetVaultProtocolFactory,RaltaDor.IceNet.Domain";
                    break;
                case VaultType.CryptoVault:
                    m_protocolFactoryName = "RaltaDor.IceNet.Domain.VaultServer.CryptoVaultProtocolFactory,RaltaDor.IceNet.Domain";
                    break;
                default:
                    throw new System.ApplicationException("Invalid vault type.");
            }
        }

        /// <summary>
        /// On postback the fields keep their posted values instead of being reloaded. Save's
        /// redirect produces a non-postback request, so the stored values are shown again
        /// afterwards.
        /// </summary>
        protected void Page_Load(System.Object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {
                aspLabelProtocol.Text = m_protocolFactoryName;
                var parameters = m_pVault.GetParameters();
				aspTextBoxBaseUrl.Text = parameters.FirstOrDefault(p => p.Name == "BaseUrl").Value;
				aspTextBoxBaseClientUrl.Text = parameters.FirstOrDefault(p => p.Name == "BaseClientUrl").Value;
				aspTextBoxMaxRequestSize.Text = parameters.FirstOrDefault(p => p.Name == "MaxRequestSize").Value;
                // The stored key itself is never put into the page, only a placeholder text.
                if (parameters.Any(p => p.Name == "PrivateKey"))
                {
                    aspLabelKey.Text = Html("<assigned>");
                }
				else
				{
					// With no stored key there is nothing to download, so all three key controls
					// are taken out of the control tree.
					aspButtonDownloadPrivateKey.Parent.Controls.Remove(aspButtonDownloadPrivateKey);
					aspLabelPublicKey.Parent.Controls.Remove(aspLabelPublicKey);
					aspButtonDownloadPublicKey.Parent.Controls.Remove(aspButtonDownloadPublicKey);
				}
            }
        }

		/// <summary>
		/// Needs write rights. The radio buttons decide where the key comes from: a new 2048-bit
		/// key, an uploaded file, or nothing. With "leave key", or an upload with no file or an
		/// empty file, rsaKey stays null and the stored PrivateKey is not touched.
		/// </summary>
		protected void SaveButton_Click(object sender, System.EventArgs e)
		{
            CheckAuthorization("System.All", AuthorizationLevel.Write);

		    string rsaKey = null;
            if (aspRadioButtonGenerateNewKey.Checked)
            {
                rsaKey = SecurityUtils.RsaCreatePrivateKey(2048);
            }
		    else if (aspRadioButtonUploadKey.Checked && aspFileUploadKey.PostedFile != null && aspFileUploadKey.PostedFile.ContentLength > 0)
            {
                var fileBytes = aspFileUploadKey.FileBytes;
                System.IO.MemoryStream memStream = new System.IO.MemoryStream(fileBytes);
                // Passing true lets the reader detect the encoding from a byte order mark; without
                // one, it reads the file as UTF-8.
                using(System.IO.StreamReader reader = new System.IO.StreamReader(memStream, true))
                {
                    rsaKey = reader.ReadToEnd();
                }

				// Check key
				SecurityUtils.RsaGetPublicKey(rsaKey);
            }

			Repository.ExecuteTransaction(() => {
				var oldParameters = m_pVault.GetParameters();
				// This loop clears only the parameters that are not in s_aAllParams. The known
				// ones are overwritten below.
				for (int i = 0; i < oldParameters.Length; i++)
				{
					if (!s_aAllParams.Contains(oldParameters[i].Name))
						m_pVault.SetParameter(oldParameters[i].Name, null);
				}

				m_pVault.SetParameter("ProtocolFactory", m_protocolFactoryName);
				m_pVault.SetParameter("BaseUrl", string.IsNullOrEmpty(aspTextBoxBaseUrl.Text.Trim()) ? null : aspTextBoxBaseUrl.Text.Trim());
				m_pVault.SetParameter("BaseClientUrl", string.IsNullOrEmpty(aspTextBoxBaseClientUrl.Text.Trim()) ? null : aspTextBoxBaseClientUrl.Text.Trim());
				m_pVault.SetParameter("AuthorizationMethod", "RSA");
				m_pVault.SetParameter("MaxRequestSize", string.IsNullOrEmpty(aspTextBoxMaxRequestSize.Text.Trim()) ? null : aspTextBoxMaxRequestSize.Text.Trim());
				if (!string.IsNullOrEmpty(rsaKey))
				    m_pVault.SetParameter("PrivateKey", rsaKey);
				// This runs inside the transaction, so it sees the parameters just written.
				ConfigUtils.UpdatedConfig(Repository);
			});

			// Redirecting to the same URL turns the POST into a GET, so refreshing the page
			// doesn't repost the form.
			Page.Response.Redirect(Page.Request.RawUrl);
        }

		/// <summary>
		/// Needs read rights. First() throws if the vault has no PrivateKey parameter. Page_Load
		/// hides this button in that case.
		/// </summary>
		protected void ButtonDownloadPrivateKey_Click(object sender, System.EventArgs e)
		{
			CheckAuthorization("System.All", AuthorizationLevel.Read);
			var pParams = m_pVault.GetParameters();
			var privateKey = pParams.First(p => p.Name == "PrivateKey").Value;
            var binPrivateKey = System.Text.Encoding.UTF8.GetBytes(privateKey);
			Response.Clear();
			Response.AddHeader("Content-Disposition", HttpUtils.GetContentDispositionHeaderValue("attachment", m_pVault.Name + "_AppServer.rsa"));
			// The length is the UTF-8 byte count, not the character count. The invariant culture
			// keeps the number in plain digits.
			Response.AddHeader("Content-Length", binPrivateKey.Length.ToString(System.Globalization.CultureInfo.InvariantCulture));
			Response.ContentType = "application/octet-stream";
			Response.OutputStream.Write(binPrivateKey, 0, binPrivateKey.Length);
			Response.End();
		}

        /// <summary>
        /// Works out the public key from the stored private key. The download contains only that
        /// public key.
        /// </summary>
        protected void ButtonDownloadPublicKey_Click(object sender, System.EventArgs e)
        {
			var pParams = m_pVault.GetParameters();
			var privateKey = pParams.First(p => p.Name == "PrivateKey").Value;
			privateKey = SecurityUtils.RsaGetPublicKey(privateKey);
			var binPrivateKey = System.Text.Encoding.UTF8.GetBytes(privateKey);
            Response.Clear();
            Response.AddHeader("Content-Disposition", HttpUtils.GetContentDispositionHeaderValue("attachment", m_pVault.Name + "_VaultServer.rsapub"));
            Response.AddHeader("Content-Length", binPrivateKey.Length.ToString(System.Globalization.CultureInfo.InvariantCulture));
            Response.ContentType = "application/octet-stream";
            Response.OutputStream.Write(binPrivateKey, 0, binPrivateKey.Length);
            Response.End();
        }

        /// <summary>
        /// Makes a new key pair and returns it as a zip. The pair is not stored on the vault; to
        /// use it, the private key file has to be uploaded through Save. The first entry holds the
        /// private key. The second holds the public key derived from it.
        /// </summary>
        protected void CreateVaultPrivateKeyPackageBtn_Click(object sender, System.EventArgs e)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Read);

            byte[] binPrivateKeyAppServer = System.Text.Encoding.ASCII.GetBytes(IceNetVaultProtocol.CreatePrivateKey());
            byte[] binPrivateKeyVaultServer = System.Text.Encoding.ASCII.GetBytes(IceNetVaultProtocol.GetPublicKey(System.Text.Encoding.ASCII.GetString(binPrivateKeyAppServer)));

			byte[] binPackage;
			using (System.IO.MemoryStream packStream = new System.IO.MemoryStream())
			{
				using (var zipOutputStream = ZipUtils.CreateCompatibleZipOutputStream(packStream))
				{
					ZipEntry newEntry = new ZipEntry(m_pVault.Name + "_AppServer.rsa");
					newEntry.DateTime = System.DateTime.UtcNow; // Note that the zip format stores 2 second granularity
					// The size of each entry is set before PutNextEntry, so the header already
					// holds the length of the data written next.
					newEntry.Size = binPrivateKeyAppServer.Length;
					zipOutputStream.PutNextEntry(newEntry);
					zipOutputStream.Write(binPrivateKeyAppServer, 0, binPrivateKeyAppServer.Length);
					zipOutputStream.CloseEntry();

					newEntry = new ZipEntry(m_pVault.Name + "_VaultServer.rsapub");
					newEntry.DateTime = System.DateTime.UtcNow; // Note that the zip format stores 2 second granularity
					newEntry.Size = binPrivateKeyVaultServer.Length;
					zipOutputStream.PutNextEntry(newEntry);
					zipOutputStream.Write(binPrivateKeyVaultServer, 0, binPrivateKeyVaultServer.Length);
					zipOutputStream.CloseEntry();

					// Finish writes the zip's central directory. Without it the archive would be
					// incomplete.
					zipOutputStream.Finish();
				}

				// The bytes are read after the zip stream is disposed, so every byte has been
				// flushed. MemoryStream.ToArray still works after the stream is closed.
				binPackage = packStream.ToArray();
			}

            Response.Clear();
            Response.AddHeader("Content-Disposition", HttpUtils.GetContentDispositionHeaderValue("attachment", m_pVault.Name + "_RsaKeys.zip"));
			Response.AddHeader("Content-Length", binPackage.Length.ToString(System.Globalization.CultureInfo.InvariantCulture));
			Response.ContentType = "application/octet-stream";
			Response.OutputStream.Write(binPackage, 0, binPackage.Length);
			Response.End();
		}
	}
}
