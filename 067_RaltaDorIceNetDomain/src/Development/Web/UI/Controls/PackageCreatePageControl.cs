/*
 * Hosts a page for creating a new package. It combines a breadcrumb, a title, an editable
 * PackageControl, an action box with a back link, and a server validator that rejects names
 * already in use. When the inner submit button is clicked and validation passes, the package is
 * created inside a repository transaction. The current user is granted administration rights on
 * it, and the browser is redirected to BackUrl with the new package id. Render lays the parts out
 * in a two-column table itself instead of rendering the child collection.
 */
using System;

using System.Web.UI;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Domain.Development.Web.UI.Components;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Domain.Resources;

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls
{
	public class PackageCreatePageControl : ModelManagmentControl
	{
		#region FieldDeclarations
		ActionBox m_pActionBox;
		ActionBoxItem m_pAbibBack;
		Label m_lbTitle;
		PackageControl m_pPackageControl;
		RaltaDor.IceNet.Web.UI.Controls.BreadCrumb m_pBreadCrumb;
		CustomValidator m_cvEmpty;

		string m_sBackUrl;
		#endregion

		#region PropertyImplementations

		/// <summary>
		/// Target of the back link and base of the redirect after creation; changing it rebuilds
		/// the child controls.
		/// </summary>
		public string BackUrl
		{
			get { return m_sBackUrl; }
			set
			{
				if (Nvl(m_sBackUrl, "").CompareTo(Nvl(value, "")) != 0)
					ChildControlsCreated = false;

				m_sBackUrl = value;
			}
		}
		#endregion

		#region MethodDeclarations
		public PackageCreatePageControl()
		{

		}
		#endregion

		#region MethodImplementations
		protected override void CreateChildControls()
		{
			// Authorization is checked when the page is built and again before the package is
			// created on submit.
			CheckAuth(ModelAdminActions.PackageCreate);

			this.m_pBreadCrumb = new ModelBreadCrumbBuilder(this.Page).Build();

			Controls.Add(m_pBreadCrumb);

			m_lbTitle = new Label();
			m_lbTitle.Text = WebTexts.CreateItem(IceNetTexts.Package);
			m_lbTitle.CssClass = "ice_text_title";
			Controls.Add(m_lbTitle);

			m_pActionBox = new ActionBox();
			m_pActionBox.Title = WebTexts.Actions;

			m_pAbibBack = new ActionBoxItem(WebTexts.Back, m_sBackUrl);
			m_pActionBox.Items.Add(m_pAbibBack);

			Controls.Add(m_pActionBox);

			m_pPackageControl = new PackageControl();
			m_pPackageControl.ReadOnly = false;
			m_pPackageControl.SubmitButtonClicked += new EventHandler(OnSubmitButtonClicked);
			Controls.Add(m_pPackageControl);

			//Validator
			m_cvEmpty = new CustomValidator();
			m_cvEmpty.ID = "cvExists";
			m_cvEmpty.ErrorMessage = SR.Development_PackageWithTheSameNameAlreadyExists;
			// The validator shows nothing inline. Its message appears in the ValidationSummary
			// inside PackageControl, which lists the page's validators of the same, default,
			// group.
			m_cvEmpty.Display = ValidatorDisplay.None;
			m_cvEmpty.ServerValidate += new ServerValidateEventHandler(OnServerValidate);
			Controls.Add(m_cvEmpty);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			// Only the breadcrumb, title, package control and action box are written here; the
			// validator would render nothing anyway, since its Display is None.
			m_pBreadCrumb.RenderControl(writer);
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");

			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails");
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			m_lbTitle.RenderControl(writer);
			m_pPackageControl.RenderControl(writer);
			writer.RenderEndTag();

			writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails_lastcolumn");
			writer.AddAttribute(HtmlTextWriterAttribute.Align, "right");
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			m_pActionBox.RenderControl(writer);
			writer.RenderEndTag();

			writer.RenderEndTag();
			writer.RenderEndTag();
		}

		private void OnSubmitButtonClicked(object pSender, EventArgs e)
		{
			// Page.IsValid already includes OnServerValidate, because a button click validates the
			// page before this handler runs. On failure the form is shown again with its messages.
			if (!Page.IsValid)
				return;

			CheckAuth(ModelAdminActions.PackageCreate);

			// BackUrl is copied to a local, so the delegate can add a pid parameter with the new
			// package's id without changing BackUrl itself.
			string sBackUrl = m_sBackUrl;

			this.Repository.ExecuteTransaction(delegate
			{
				IPackage pPackage = m_pPackageControl.CreatePackage();
				// The creator's administration rights are granted inside the same
				// ExecuteTransaction call as the creation.
				Repository.AddAuthorization(pPackage, IceNetUserName, AuthorizationLevel.Administration);

				sBackUrl = UrlUtils.GetUrlWithParam(sBackUrl, "pid", pPackage.Id);
			}
			);

			// The redirect is reached only after ExecuteTransaction has returned.
			Page.Response.Redirect(sBackUrl);
		}

		private void OnServerValidate(object sender, ServerValidateEventArgs args)
		{
			IPackage pPackage = null;
			// An existing package with the entered name makes the page invalid. The name is read
			// from the text box, which exists because ReadOnly was set to false.
			if (Repository.TryGetPackageByName(m_pPackageControl.Name, out pPackage))
			{
				args.IsValid = false;
			}
			else
			{
				args.IsValid = true;
			}
		}
		#endregion
	}
}
