/*
 * Saves a vault type that takes no settings. Clearing all its parameters in a transaction,
 * updating the config, then reloading the page.
 */
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
	public class VaultWithoutParamsControl : IceNetWebUserControl
	{
        private IVault m_pVault;

		protected Button aspButtonSave;

	    public IVault Vault { get { return m_pVault; } set { m_pVault = value; } }

		protected void SaveButton_Click(object sender, System.EventArgs e)
		{
			Repository.ExecuteTransaction(() =>
			{
				var oldParameters = m_pVault.GetParameters();
				// Each parameter is set to null, so no stale settings from an earlier vault type
				// are left.
				for (int i = 0; i < oldParameters.Length; i ++)
				    m_pVault.SetParameter(oldParameters[i].Name, null);

				ConfigUtils.UpdatedConfig(Repository);
			});

			Page.Response.Redirect(Page.Request.RawUrl);
		}
    }
}
