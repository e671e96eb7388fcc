/*
 * Edit page for one worker configuration, chosen by the "name" request value. PreInit loads the
 * worker; Init builds a delete button and an editable details form around it. Both saving and
 * deleting run inside a repository transaction that also calls ConfigUtils.UpdatedConfig, and then
 * redirect.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;
using RaltaDor.IceNet.Domain.BatchHub.Web.UI.Components;
using RaltaDor.IceNet.Domain.BatchHub.Web.UI.Controls;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI
{

	public class ConfigWorker : BasePage
	{
		IWorkerConfig m_pWorker;

		protected PlaceHolder phControl;


		protected void Page_PreInit(object sender, EventArgs e)
		{
			string name = Request["name"];

			// The worker is loaded in PreInit so m_pWorker is already set when Page_Init builds
			// the controls that read it.
			m_pWorker = BatchHubUtils.GetWorkerConfig(Repository, name);
		}


		protected void Page_Init(object sender, EventArgs e)
		{
			ImageLinkButtonBar pToolBar = new ImageLinkButtonBar();
			phControl.Controls.Add(pToolBar);
			ImageLinkButton pButtonDelete = pToolBar.Add(WebTexts.Delete, "~/images/delete.png", OnDeleteClick);
			// The name is JavaScript-string-encoded before it goes inside the quoted confirm()
			// text. When confirm returns false, the delete postback is cancelled.
			pButtonDelete.SetOnClientClickScript("return confirm('" + System.Web.HttpUtility.JavaScriptStringEncode(WebTexts.DeleteItemConfirmation(m_pWorker.Name)) + "');");

			ObjectDetailsControl pWorkerDetails = new ObjectDetailsControl(m_pWorker);
			pWorkerDetails.ReadOnly = false;
			pWorkerDetails.ShowAttributes = true;
			pWorkerDetails.SubmitButtonClicked += (sender2, e2) =>
			{
				Repository.ExecuteTransaction(delegate()
				{
					pWorkerDetails.Save(m_pWorker);

					ConfigUtils.UpdatedConfig(Repository);
				});
				// Reloads this page under the worker's name as it stands after the save.
				Response.Redirect("~/config_worker.aspx?name=" + IceNetWebPage.Url(m_pWorker.Name));
			};
			phControl.Controls.Add(pWorkerDetails);
		}


		private void OnDeleteClick(object sender, EventArgs e)
		{
			Repository.ExecuteTransaction(delegate()
			{
				m_pWorker.Destroy();
				ConfigUtils.UpdatedConfig(Repository);
			});

			// After deletion the worker no longer exists, so the user is sent to the configuration
			// overview instead of back to this page.
			Response.Redirect("~/config.aspx");
		}
	}
}
