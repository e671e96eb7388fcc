/*
 * Shows one attribute definition, lets the user switch it between view and edit mode, and offers
 * back, edit and delete actions. Below the details, a tab strip shows either the definition's
 * object type or its attribute type, read-only, with links to that item. Query parameters drive
 * the state. "edit=1" turns on editing, and "tab" chooses the tab, with "otype" as the fallback.
 * AttrDef must be set before the child controls are built. The submit handler saves the definition
 * inside a transaction and then redirects to BackUrl.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Domain.Development.Web.UI.Components;
using System.IO;
using System.Resources;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls
{
	public class AttrDefPageControl : ModelManagmentControl
	{
		#region Child controls

		private AttrDefControl m_pAttrDefDetails;
		private ActionBox m_pActionBox;
		private ActionBoxItem m_pBackActionBoxItem;
		private ActionBoxItem m_pEditActionBoxItem;
		private Label m_pTitle;
		private TabControl m_pTabControl;
		private BreadCrumb m_pBreadCrumb;
		private ObjTypeControl m_pObjTypeControl;
		private AttrTypeControl m_pAttrTypeControl;

		#endregion

		#region Properties

		/// <summary>
		/// Holds the selected tab key, always "otype" or "atype" once CreateTab has run.
		/// </summary>
		private string m_strTab;
		/// <summary>
		/// Holds the current page address without its query, used as the base for links to the
		/// object type or attribute type.
		/// </summary>
		private string m_strRefUrl;
		private string m_strBackUrl;
		public string BackUrl
		{
			get
			{
				return m_strBackUrl;
			}
			set
			{
				if (Nvl (m_strBackUrl, "").CompareTo (Nvl (value, "")) != 0)
					ChildControlsCreated = false;
				m_strBackUrl = value;
			}
		}

		public string Title
		{
			get
			{
				this.EnsureChildControls();

				// The title is built only when AttrDef is set: the AttrDef text followed by the
				// display name in brackets, passed through Html.
				if (String.IsNullOrEmpty(m_pTitle.Text) && AttrDef != null)
					m_pTitle.Text = Html(IceNetTexts.AttrDef + "[" + AttrDef.DisplayName + "]");

				return m_pTitle.Text;
			}
		}

		public bool ReadOnly
		{
			get
			{
				// An absent parameter or any number other than 1 means read-only; for example
				// "edit=0" gives true and "edit=1" gives false. A non-numeric value makes
				// int.Parse throw a FormatException.
				return (String.IsNullOrEmpty(Page.Request["edit"]) || (int.Parse(Page.Request["edit"]) != 1));
			}
		}

		IAttrDef m_pAttrDef;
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

		protected override void CreateChildControls()
		{
			// Viewing needs only the show-details permission; saving checks the edit permission
			// separately in the submit handler.
			CheckAuth(ModelAdminActions.AttrDefShowDetails, m_pAttrDef.Id);

			m_pBreadCrumb = new ModelBreadCrumbBuilder (Page).Build(m_pAttrDef);
			Controls.Add(m_pBreadCrumb);

			m_pTitle = new Label();
			m_pTitle.CssClass = "ice_text_title";
			Controls.Add(m_pTitle);

			m_pActionBox = new ActionBox();
			m_pActionBox.Title = WebTexts.Actions;

			// Without a back URL, "~" resolves to the application root.
			m_pBackActionBoxItem = new ActionBoxItem(WebTexts.Back, Nvl(m_strBackUrl, "~"));
			m_pActionBox.Items.Add(m_pBackActionBoxItem);

			// Left empty here; EnableCommandBtn sets its text and URL once the mode is known.
			m_pEditActionBoxItem = new ActionBoxItem();
			m_pActionBox.Items.Add(m_pEditActionBoxItem);

			// Links to the current request with "mode" set to "deletead", keeping the other query
			// parameters.
			m_pActionBox.Items.Add(
					WebTexts.Delete + "...",
					UrlUtils.GetUrlWithParam(Page.Request, "mode", "deletead")
				);

			Controls.Add(m_pActionBox);

			m_pAttrDefDetails = new AttrDefControl();
			m_pAttrDefDetails.AttrDef = this.m_pAttrDef;
			m_pAttrDefDetails.SubmitButtonClicked += new EventHandler(delegate(object sender, EventArgs e)
				{
					// Editing needs its own permission, checked on the postback before anything is
					// saved.
					CheckAuth(ModelAdminActions.AttrDefEdit, m_pAttrDef.Id);

					Repository.ExecuteTransaction(new Transactional (delegate() { m_pAttrDefDetails.Save(); }));

					// Uses m_strBackUrl as given, without the "~" fallback that the back action
					// item uses.
					Page.Response.Redirect(m_strBackUrl);
				});
			// Read from the request on every build, so the mode follows the "edit" parameter of
			// the current URL.
			m_pAttrDefDetails.ReadOnly = ReadOnly;
			EnableCommandBtn();
			Controls.Add(m_pAttrDefDetails);

			m_pTabControl = new TabControl();
			Controls.Add(m_pTabControl);

			CreateTab();
		}
		private void CreateTab() 
		{
			// GetLeftPart(UriPartial.Path) keeps the scheme, host and path but drops the query
			// string, so the item links below carry only "otid" or "atid".
			m_strRefUrl = Page.Request.Url.GetLeftPart(UriPartial.Path);
			string lstrTab = Page.Request["tab"];
			// Any other value, including none, falls back to the object type tab.
			if (lstrTab == "otype" || lstrTab == "atype")
			{
				m_strTab = Page.Request["tab"];
			}
			else 
			{
				m_strTab = "otype";
			}
			// Each tab link is the current request with "tab" replaced, and the boolean marks the
			// selected tab.
			m_pTabControl.TabItems.Add(IceNetTexts.ObjType, UrlUtils.GetUrlWithParam(Page.Request, "tab", "otype"),
				(m_strTab == "otype"));
			m_pTabControl.TabItems.Add(IceNetTexts.AttrType, UrlUtils.GetUrlWithParam(Page.Request, "tab", "atype"),
				(m_strTab == "atype"));

			switch (m_strTab)
			{
				// Builds one table row with two cells, an icon link and a text link to the same
				// object type, followed by a read-only ObjTypeControl.
				case "otype":
					IObjType objType = this.AttrDef.ObjType;
					Table eTable0 = new Table();
					m_pTabControl.ContentControls.Add(eTable0);
					TableRow eTableRow = new TableRow();
					eTable0.Controls.Add(eTableRow);
					TableCell eTableCell = new TableCell();
					eTableRow.Controls.Add(eTableCell);
					// Link with icon to the ObjType
					HyperLink eHyper = new HyperLink();
					eHyper.CssClass = "ice_link";
					eHyper.Text = Html(WebTexts.GotoItem(objType.DisplayName));
					// GetWebResourceUrl finds the embedded image in the assembly of the type it is
					// given, here ObjTypesControl.
					eHyper.ImageUrl = Page.ClientScript.GetWebResourceUrl(typeof(ObjTypesControl), "RaltaDor.IceNet.Domain.Development.Web.UI.Images.objecttype.png");
					eHyper.NavigateUrl = UrlUtils.GetUrlWithParam(m_strRefUrl, "otid", objType.Id);
					eTableCell.Controls.Add(eHyper);
					// Text link to the ObjType
					eTableCell = new TableCell();
					eTableRow.Controls.Add(eTableCell);
					eHyper = new HyperLink();
					eHyper.CssClass = "ice_link";
					eHyper.Text = Html(WebTexts.GotoItem(objType.DisplayName));				
					eHyper.NavigateUrl = UrlUtils.GetUrlWithParam(m_strRefUrl, "otid", objType.Id);
					eTableCell.Controls.Add(eHyper);
					// ObjType put to the tab page
					m_pObjTypeControl = new ObjTypeControl();
					m_pObjTypeControl.ObjType = objType;
					m_pObjTypeControl.ReadOnly = true;
					m_pTabControl.ContentControls.Add(m_pObjTypeControl);
					break;
				// Builds the same layout as the object type tab, but points the links at the
				// attribute type through "atid".
				case "atype":
					IAttrType attrType = this.AttrDef.AttrType;
					Table eTable1 = new Table();
					m_pTabControl.ContentControls.Add(eTable1);
					TableRow eTableRow1 = new TableRow();
					eTable1.Controls.Add(eTableRow1);
					TableCell eTableCell1 = new TableCell();
					eTableRow1.Controls.Add(eTableCell1);
					// Link with icon to the AttrType
					HyperLink eHyper1 = new HyperLink();
					eHyper1.CssClass = "ice_link";
					eHyper1.Text = Html(WebTexts.GotoItem(attrType.DisplayName));
					eHyper1.ImageUrl = Page.ClientScript.GetWebResourceUrl(typeof(ObjTypesControl), "RaltaDor.IceNet.Domain.Development.Web.UI.Images.attributetype.png");
					eHyper1.NavigateUrl = UrlUtils.GetUrlWithParam(m_strRefUrl, "atid", attrType.Id);
					eTableCell1.Controls.Add(eHyper1);
					// Text link to the AttrType
					eTableCell1 = new TableCell();
					eTableRow1.Controls.Add(eTableCell1);
					eHyper1 = new HyperLink();
					eHyper1.CssClass = "ice_link";
					eHyper1.Text = Html(WebTexts.GotoItem(attrType.DisplayName));
					eHyper1.NavigateUrl = UrlUtils.GetUrlWithParam(m_strRefUrl, "atid", attrType.Id);
					eTableCell1.Controls.Add(eHyper1);
					// AttrType put to the tab page
					m_pAttrTypeControl = new AttrTypeControl();
					m_pAttrTypeControl.AttrType = attrType;
					m_pAttrTypeControl.ReadOnly = true;
					m_pTabControl.ContentControls.Add(m_pAttrTypeControl);
					break;
			}
		}
		/// <summary>
		/// Makes the edit item a toggle: in edit mode it links to "edit=0" to leave editing,
		/// otherwise to "edit=1" to start. It must run after m_pEditActionBoxItem has been created.
		/// </summary>
		private void EnableCommandBtn()
		{
			if (!ReadOnly)
			{
				m_pEditActionBoxItem.Text = WebTexts.EditExit + "...";
				m_pEditActionBoxItem.NavigateUrl = UrlUtils.GetUrlWithParam(Page.Request, "edit", "0");
			}
			else
			{
				m_pEditActionBoxItem.Text = WebTexts.Edit + "...";
				m_pEditActionBoxItem.NavigateUrl = UrlUtils.GetUrlWithParam(Page.Request, "edit", "1");
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			m_pBreadCrumb.RenderControl(writer);

			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);

			//-------------------------------

			writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails");
			writer.RenderBeginTag(HtmlTextWriterTag.Td);

			// Reading Title ensures the child controls exist and fills in the title before the
			// label is rendered.
			String strTitle = Title;

			m_pTitle.RenderControl(writer);
			m_pAttrDefDetails.RenderControl(writer);
			writer.RenderEndTag();

			//-------------------------------

			writer.AddAttribute (HtmlTextWriterAttribute.Class, "ice_objectdetails_lastcolumn");
			writer.AddAttribute(HtmlTextWriterAttribute.Align, "right");
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			m_pActionBox.RenderControl(writer);
			writer.RenderEndTag();

			//-------------------------------

			writer.RenderEndTag();
			writer.RenderEndTag();

			// The tab control is rendered after the details table is closed, so it spans the full
			// width below both columns.
			m_pTabControl.RenderControl(writer);
		}
	}
}
