/*
 * Edits the one BasePath parameter of a simple file vault. Page_Load shows the stored value on the
 * first request. Save clears every parameter, writes BasePath in one repository transaction, then
 * reloads the page. The Vault property must be set before Load.
 */
using System.Linq;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
	public class VaultSimpleFileVaultParamsControl : IceNetWebUserControl
	{
        private IVault m_pVault;

		protected TextBox aspTextBoxBasePath;
		protected Button aspButtonSave;

	    public IVault Vault { get { return m_pVault; } set { m_pVault = value; } }

		#region Web Form Designer generated code
        protected override void OnInit(System.EventArgs e)
        {
            Init += new System.EventHandler(Page_Init);
            Load += new System.EventHandler(Page_Load);
            base.OnInit(e);
        }
		#endregion

		protected void Page_Init(object sender, System.EventArgs e)
		{
		}

		protected void Page_Load(System.Object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				var parameters = m_pVault.GetParameters();
                aspTextBoxBasePath.Text = parameters.FirstOrDefault(p => p.Name == "BasePath").Value;
			}
		}

		protected void SaveButton_Click(object sender, System.EventArgs e)
		{
			Repository.ExecuteTransaction(() =>
			{
				var oldParameters = m_pVault.GetParameters();
				// Every existing parameter is cleared, so BasePath ends up the only one left.
				for (int i = 0; i < oldParameters.Length; i ++)
				    m_pVault.SetParameter(oldParameters[i].Name, null);

				// The text is stored as typed, untrimmed, and an empty box stores an empty string.
				m_pVault.SetParameter("BasePath", aspTextBoxBasePath.Text);
				ConfigUtils.UpdatedConfig(Repository);
			});

			Page.Response.Redirect(Page.Request.RawUrl);
		}
	}
}
