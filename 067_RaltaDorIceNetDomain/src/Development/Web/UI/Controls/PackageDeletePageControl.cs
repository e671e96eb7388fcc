/*
 * Asks for confirmation before deleting a package. On OK or Yes, it destroys the package inside a
 * repository transaction and redirects to BackUrl with an empty pid parameter; any other answer
 * returns to BackUrl unchanged. The breadcrumb and message box fields come from the base class,
 * and Package must be set before child controls are built.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Development.Web.UI.Components;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Utils;



namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls
{
	public class PackageDeletePageControl : ItemDeleteControlPage
	{
		#region FieldDeclarations
		IPackage m_pPackage;
		#endregion

		#region PropertyImplementations

		public IPackage Package
		{ 
			get { return m_pPackage; } 
			set { ChildControlsCreated = false; m_pPackage = value; }
			
		}
		#endregion

		#region MethodDeclarations
		public PackageDeletePageControl()
		{
		}
		#endregion

		#region MethodImplementations
		protected override void CreateChildControls()
		{
			base.CreateChildControls();
			// Package must be non-null here, since its Id and DisplayName are read. The permission
			// check is repeated in OnButtonClicked just before the delete.
			CheckAuth(ModelAdminActions.PackageDelete, m_pPackage.Id);
			
			this.m_pBreadCrumb = new ModelBreadCrumbBuilder(this.Page).Build(m_pPackage);
			Controls.Add(m_pBreadCrumb);

			m_pMessageBox = new MessageBox(
				WebTexts.DeleteItem(IceNetTexts.Package),
				WebTexts.DeleteItemConfirmation(m_pPackage.DisplayName),
				MessageBoxButtons.OKCancel);

			m_pMessageBox.ButtonClicked += new MessageBoxResultEventHandler(OnButtonClicked);
			Controls.Add(m_pMessageBox);
		}

		private void OnButtonClicked(object sender, MessageBoxResultEventArgs e)
		{
			if (!Page.IsValid)
				return;

			if (e.Result == MessageBoxResult.OK || e.Result == MessageBoxResult.Yes)
			{
				CheckAuth(ModelAdminActions.PackageDelete, m_pPackage.Id);

				Repository.ExecuteTransaction(delegate
				{
					m_pPackage.Destroy();
				}
				);

				// The pid parameter is emptied because the package it pointed to no longer exists.
				Page.Response.Redirect(UrlUtils.GetUrlWithParam(BackUrl, 
					"pid", ""));
			}
			else
			{
				Page.Response.Redirect(BackUrl);
			}
		}
		#endregion
	}
}
