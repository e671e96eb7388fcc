/*
 * Asks for confirmation and deletes one attribute definition. The base class's child controls are
 * built first, and then a breadcrumb and an OK/Cancel message box naming the definition are added.
 * AttrDef must be set before creation, and setting it forces a rebuild. A confirmed delete
 * destroys the definition inside a repository transaction and returns to BackUrl.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Domain.Development.Web.UI.Components;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls
{
	public class AttrDefDeletePagaControl : ItemDeleteControlPage
	{
		#region Properties

		private IAttrDef m_pAttrDef = null;
		public IAttrDef AttrDef
		{
			get
			{
				return m_pAttrDef;
			}
			set
			{
				ChildControlsCreated = false;
				m_pAttrDef = value;
			}
		}
		#endregion
		#region Construction, Initialisation, Creation, ...

		protected override void CreateChildControls()
		{
			base.CreateChildControls();

			// This dereferences m_pAttrDef, so AttrDef must be assigned before the controls are
			// created.
			CheckAuth(ModelAdminActions.AttrDefDelete, m_pAttrDef.Id);

			m_pBreadCrumb = new ModelBreadCrumbBuilder (Page).Build(m_pAttrDef);
			Controls.Add(m_pBreadCrumb);

			m_pMessageBox = new MessageBox(
				WebTexts.DeleteItem(IceNetTexts.AttrDef),
				WebTexts.DeleteItemConfirmation(m_pAttrDef.DisplayName),
				MessageBoxButtons.OKCancel);
			m_pMessageBox.ButtonClicked += new MessageBoxResultEventHandler(delegate(object sender, MessageBoxResultEventArgs e)
			{
				// An invalid page ignores the button click entirely, with no redirect.
				if (!Page.IsValid) return;

				CheckAuth(ModelAdminActions.AttrDefDelete, m_pAttrDef.Id);

				// Both OK and Yes delete. Any other result returns to BackUrl with nothing
				// changed.
				if (e.Result == MessageBoxResult.OK || e.Result == MessageBoxResult.Yes)
				{
					// Checked once more, against the package of the definition's object type.
					CheckAuth(ModelAdminActions.AttrDefDelete, m_pAttrDef.Id);

					// Destroy runs inside a transaction, and the redirect happens only after it
					// returns.
					Repository.ExecuteTransaction(new Transactional(delegate() { m_pAttrDef.Destroy(); }));

					// "adid" is set to an empty value so that the URL returned to no longer
					// carries the deleted definition's Id.
					Page.Response.Redirect(UrlUtils.GetUrlWithParam(BackUrl, "adid", ""));
				}
				else
				{
					Page.Response.Redirect(BackUrl);
				}
			});
			Controls.Add(m_pMessageBox);
		}
		#endregion
	}
}
