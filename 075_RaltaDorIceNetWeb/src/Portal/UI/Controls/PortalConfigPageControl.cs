/*
 * Shows the configuration view for one portal page owned by the current user: an info panel, an
 * action box and three tabs, of which only the selected one is built. CreateChildControls checks
 * ownership, loads the page and reads the edit state from the request. It then builds controls in
 * a fixed order, because the tabs take the info panel's SubmitBtnAdd. Submit events from the panel
 * and the tab controls come back to two handlers that save content and, when editing, the name and
 * description, then redirect.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Web.Resources;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.Portal.UI.Controls
{
    public class PortalConfigPageControl : IceNetWebControl, INamingContainer
	{
		/// <summary>
		/// Created in CreateChildControls, so actionDelete_Click and EditNameDescr rely on child
		/// controls having been built.
		/// </summary>
		private PortalDatabase data;

		private PageInfo page;
		private string BackUrl;
		private string TabAction;
		private string rawUrl;
		private string _PageId;
		/// <summary>
		/// Changing the id clears ChildControlsCreated, so the next EnsureChildControls rebuilds
		/// everything for the new page. Setting an equal value, after Nvl is applied to both sides,
		/// keeps the current controls.
		/// </summary>
		public string PageId
		{
			get { return _PageId; }
			set
			{
				if (!Nvl(_PageId, "").Equals(Nvl(value, "")))
					ChildControlsCreated = false;

				_PageId = value;
			}
		}

		private string _PortalPageUrl;
		/// <summary>
		/// Base address of the portal page: BackUrl adds pg to it, and deleting a page redirects to
		/// it.
		/// </summary>
		[
		 Category("Navigation"),
		 Editor("System.Web.UI.Design.UrlEditor", "System.Drawing.Design.UITypeEditor")
		]
		public string PortalPageUrl
		{
			get { return _PortalPageUrl; }
			set
			{
				if (!Nvl(_PortalPageUrl, "").Equals(Nvl(value, "")))
					ChildControlsCreated = false;

				_PortalPageUrl = value;
			}
		}

        /// <summary>
        /// Passed as ControlPageInfo.ReadOnly, so true means read-only; a request with edit=1 sets
        /// it to false.
        /// </summary>
        private bool editmode = true;

		private PageInfoControl ControlPageInfo;
		private ActionBox ActionBoxDetailView;

		private PlaceHolder ContainerPageInfo;
		private TabControl Tabs;

		private PortalConfigContentControl ConfigPageContent;
		private PortalConfigLayoutControl ConfigPageLayout;
		private PortalConfigPagesOrder ConfigOtherPages;

		public PortalConfigPageControl()
		{
			Load += new EventHandler(PortalPageDetails_Load);
		}

		private void PortalPageDetails_Load(object sender, EventArgs e)
		{
			// Builds children by Load at the latest, so postback events from the tab controls find
			// their handlers attached.
			EnsureChildControls();
		}

		/// <summary>
		/// Nothing is rendered in design mode, which matches CreateChildControls building no
		/// children there.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			// Preventing render execution in design mode
			if (DesignMode)
				return;

			base.Render(writer);
		}

		protected override void CreateChildControls()
		{
			// Preventing child controls creation in design mode
			if (DesignMode)
				return;

			data = new PortalDatabase(this.Repository);

			// Check if the selected page belong to the user.
			List<PageInfo> pageList = data.GetPagesByUser(this.IceNetUserName);
			// A page id that is not among the user's pages ends the request with an
			// ApplicationException; without a PageId the check is skipped.
			if (this.PageId != null)
			{
				if (!(pageList.Exists(p => p.Id == this.PageId)) == true)
					throw new ApplicationException("Invalid Page ID. Page does not belong to User.");
			}

			// Must run first, because it creates ContainerPageInfo, ActionBoxDetailView and Tabs,
			// which later steps fill.
			CreateGenericControls();
			BackUrl = UrlUtils.GetUrlWithParam(this.PortalPageUrl, "pg", this.PageId);
			page = data.GetPage(this.PageId);
			rawUrl = this.Page.Request.RawUrl;

            // set edit mode
            if (this.Page.Request["edit"] != null && this.Page.Request["edit"].CompareTo("1") == 0)
            {
                // Only the exact value 1 enables editing; edit=0 or any other value keeps the
                // panel read-only.
                editmode = false;
            }

			ControlPageInfo = new PageInfoControl();
			ControlPageInfo.ReadOnly = editmode;
			ControlPageInfo.PortletsPageInfo = this.page;
			ControlPageInfo.SubmitButtonClicked += new ButtonClickedEventHandler(Page_Details_SubmitButtonClicked);
			ContainerPageInfo.Controls.Add(ControlPageInfo);

			// CreateTabs reads ControlPageInfo.SubmitBtnAdd, so the info panel must already exist.
			CreateSpecificControls();
			CreateTabs();
		}

		private void CreateGenericControls()
		{
			ActionBoxDetailView = new ActionBox();
			ContainerPageInfo = new PlaceHolder();

			// Create TABLE Control
			Table tbl = new Table();
			this.Controls.Add(tbl);

			TableBuilder tblB = new TableBuilder(tbl, "", null);
			tbl.CssClass = "ice_objectdetails";
			tbl.CellSpacing = 0;
			tbl.Width = Unit.Percentage(100);

			tblB.NewRow();
			tblB.CurrentRow.VerticalAlign = VerticalAlign.Top;

			TableCell cellLeft = tblB.NewCell();
			TableCell cellRight = tblB.NewCell();
			cellLeft.CssClass = "ice_objectdetails";
			cellRight.CssClass = "ice_objectdetails_lastcolumn";
			cellRight.Attributes["align"] = "right";
			cellLeft.Controls.Add(ContainerPageInfo);
			cellRight.Controls.Add(ActionBoxDetailView);

			Tabs = new TabControl();
			this.Controls.Add(Tabs);
		}

		private void CreateSpecificControls()
		{
			ActionBoxDetailView.Title = WebTexts.Actions;
			ActionBoxDetailView.ItemsPerColumn = 5;

			ActionBoxItem action1 = null;
			if (editmode == false)
			{
				// The action flips the edit value of the current URL: while editing it links to
				// edit=0, otherwise to edit=1.
				action1 = new ActionBoxItem(WebTexts.EditExit + "...", UrlUtils.GetUrlWithParam(this.rawUrl, "edit", "0"));
			}
			else
			{
				action1 = new ActionBoxItem(WebTexts.Edit + "...", UrlUtils.GetUrlWithParam(this.rawUrl, "edit", "1"));
			}
			ActionBoxDetailView.Items.Add(action1);
			ActionBoxDetailView.Items.Add(WebTexts.Back + "...", BackUrl);
			ActionBoxDetailView.Items.Add(WebTexts.Delete + "...", new EventHandler(actionDelete_Click));
		}

		private void CreateTabs()
		{
			string defaulttab = "layout";
			// Without a tab parameter the layout tab is shown; an unknown value marks no tab and
			// adds no content control.
			TabAction = this.Page.Request.Params["tab"] == null ? defaulttab : TabAction = this.Page.Request.Params["tab"];
			Tabs.TabItems.Add(SR.Portlet_Content, UrlUtils.GetUrlWithParam(this.rawUrl, "tab", "content"), TabAction == "content");
			Tabs.TabItems.Add(SR.Portlet_Layout, UrlUtils.GetUrlWithParam(this.rawUrl, "tab", "layout"), TabAction == "layout");
			Tabs.TabItems.Add(SR.Portlet_Order, UrlUtils.GetUrlWithParam(this.rawUrl, "tab", "order"), TabAction == "order");

			// Only the selected tab's control is created, so ConfigPageContent stays null unless
			// the content tab is active.
			switch (TabAction)
			{
				case "content":
					ConfigPageContent = new PortalConfigContentControl();
					ConfigPageContent.PortletsPageInfo = page;
					ConfigPageContent.SubmitButtonClicked += new ButtonClickedEventHandler(Page_Details_SubmitButtonClicked);
					Tabs.ContentControls.Add(ConfigPageContent);
					break;
				case "layout":
					ConfigPageLayout = new PortalConfigLayoutControl();
					ConfigPageLayout.PortletsPageInfo = page;
					ConfigPageLayout.SubmitButtonClicked += new ButtonClickedEventHandler(Page_Layout_SubmitButtonClicked);
					// The info panel's SubmitBtnAdd receives the same doSubmit onclick as the
					// layout control's own save button.
					ConfigPageLayout.ExtraSubmitLayoutButton = ControlPageInfo.SubmitBtnAdd;
					Tabs.ContentControls.Add(ConfigPageLayout);
					break;
				case "order":
					ConfigOtherPages = new PortalConfigPagesOrder();
					ConfigOtherPages.SelectedPageId = page.Id;
					ConfigOtherPages.SubmitButtonClicked += new ButtonClickedEventHandler(Page_Layout_SubmitButtonClicked);
					ConfigOtherPages.ExtraSubmitPagesOrderButton = ControlPageInfo.SubmitBtnAdd;
					Tabs.ContentControls.Add(ConfigOtherPages);
					break;
			}
			return;
		}

		/// <summary>
		/// Deletes the page and returns to PortalPageUrl, which carries no pg parameter.
		/// </summary>
		private void actionDelete_Click(object source, EventArgs e)
		{
			data.DeletePage(page.Id);
			this.Page.Response.Redirect(this.PortalPageUrl);
		}

		/// <summary>
		/// Copies the name and description entered in the info panel onto the loaded page, saves it
		/// and reloads the current URL.
		/// </summary>
		public void EditNameDescr()
		{
			page.Name = ControlPageInfo.Name;
			page.Description = ControlPageInfo.Description;
			data.UpdatePage(page);
            this.Page.Response.Redirect(this.Page.Request.RawUrl);
		}

		/// <summary>
		/// Content is saved first because EditNameDescr ends with a redirect; name and description
		/// are written only when the panel is editable.
		/// </summary>
		private void Page_Details_SubmitButtonClicked(object sender, ItemEventArgs e)
		{
			if (ConfigPageContent != null)
				ConfigPageContent.SaveContent();

			if (ControlPageInfo.ReadOnly == false)
				EditNameDescr();
		}

		/// <summary>
		/// The layout control stores the portlet order itself during Load, so this handler only
		/// saves name and description when editing.
		/// </summary>
		private void Page_Layout_SubmitButtonClicked(object sender, ItemEventArgs e)
		{
			if (ControlPageInfo.ReadOnly == false)
				EditNameDescr();
		}
	}
}
