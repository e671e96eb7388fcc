/*
 * Shows the details page of one attribute type, switchable between read-only and edit mode through
 * the edit query parameter. CreateChildControls builds the breadcrumb, an action box, the
 * AttrTypeControl form and a tab control. CreateActions and CreateTabItems then fill the action
 * box and the tabs. The tabs list where the type is used, either as attribute definitions or as
 * relation attribute definitions, chosen by the tab parameter. Saving happens in the submit
 * handler inside a repository transaction, followed by a redirect to the same URL.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Domain.Development.Web.UI.Components;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls {
    public class AttrTypePageControl : ModelManagmentControl {

        #region Fields

        /// <summary>
        /// True unless the request carries edit=1. It decides both the form's mode and which toggle
        /// action is offered.
        /// </summary>
        private bool m_bReadOnly;
        private string m_tabName;
        private ActionBox m_pActionBox;
        private AttrTypeControl m_pAttrTypeControl;
        private TabControl m_pTabControl;
        private AttrDefsControl m_pAttrDefsControl;
        private BreadCrumb m_pBreadCrumb;
        private string m_backUrl;
        private IAttrType m_attrType;

        #endregion
        #region Properties

        public string BackUrl {
            get { return m_backUrl; }
            set {
                if (Nvl(m_backUrl, "").CompareTo(Nvl(value, "")) != 0) {
                    ChildControlsCreated = false;
                }
                m_backUrl = value;
            }
        }

        public IAttrType AttrType {
            get { return m_attrType; }
            set {
                ChildControlsCreated = false;
                m_attrType = value;
            }
        }

        #endregion

        #region ctor

        public AttrTypePageControl() {
        }

        #endregion

        protected override void CreateChildControls() {

			CheckAuth(ModelAdminActions.AttrTypeShowDetails, m_attrType.Id);

            // A missing or empty edit parameter gives read-only, edit=1 gives edit mode, and
            // edit=0 gives read-only. A non-numeric value makes int.Parse throw a FormatException.
            m_bReadOnly = string.IsNullOrEmpty(Page.Request["edit"]) || !(int.Parse(Page.Request["edit"]) == 1);

            m_pBreadCrumb = new ModelBreadCrumbBuilder(Page).Build(m_attrType);
			Controls.Add(m_pBreadCrumb);
 
            #region Actions

            m_pActionBox = new ActionBox();
            // Without a BackUrl, the back action points at the current raw URL.
            m_pActionBox.Items.Add(WebTexts.Back + "...", m_backUrl ?? Page.Request.RawUrl);
            Controls.Add(m_pActionBox);

            #endregion

            m_pAttrTypeControl = new AttrTypeControl();
            m_pAttrTypeControl.AttrType = m_attrType;
            m_pAttrTypeControl.ReadOnly = m_bReadOnly;
            m_pAttrTypeControl.SubmitButtonClicked += this.AttrTypeControlSubmitButtonClicked;
            Controls.Add(m_pAttrTypeControl);

            m_pTabControl = new TabControl();
            Controls.Add(m_pTabControl);

            // This call must follow the creation of m_pActionBox and m_pTabControl, since the two
            // helpers fill those controls.
            CreateActions();

            CreateTabItems();
        }

        private void AttrTypeControlSubmitButtonClicked(object sender, EventArgs e) {

            // A form that fails validation is left for redisplay.
            if (!Page.IsValid) {
                return;
            }
            // Edit permission is checked at save time, separately from the show-details check made
            // while building.
            CheckAuth(ModelAdminActions.AttrTypeEdit, m_attrType.Id);

            Repository.ExecuteTransaction(delegate {
                this.m_pAttrTypeControl.Save();
            });

            // Redirecting to the raw URL reloads the page with its full query, including edit, so
            // the saved values are read again.
            Page.Response.Redirect(Page.Request.RawUrl);

        }

        private void CreateTabItems() {

            IAttrDef[] attrDefs;
            IRelAttrDef[] relAttrDefs;

            // Only ad and rad are accepted. Anything else, including a missing parameter, selects
            // ad.
            string tabStr = Page.Request["tab"];
            if (tabStr == "rad" || tabStr == "ad") {
                m_tabName = Page.Request["tab"];
            }
            else {
                m_tabName = "ad";
            }

            // Both tab headers are always added. Each links to the current request with tab
            // replaced, and each is flagged as selected when it matches m_tabName.
            m_pTabControl.TabItems.Add(IceNetTexts.AttrDefs, UrlUtils.GetUrlWithParam(Page.Request, "tab", "ad"), m_tabName == "ad");

            m_pTabControl.TabItems.Add(IceNetTexts.RelAttrDefs, UrlUtils.GetUrlWithParam(Page.Request, "tab", "rad"), m_tabName == "rad");


            // Both where-used lists are fetched, but only the list for the selected tab is shown.
            // The other tab's content control is not created.
            m_attrType.GetWhereUsedList(out attrDefs, out relAttrDefs);
            switch (m_tabName) {
                case "ad":
                    m_pAttrDefsControl = new AttrDefsControl();
                    // Links in the definitions list are based on the current URL with atid set to
                    // an empty value.
                    m_pAttrDefsControl.BaseUrl = UrlUtils.GetUrlWithParam(Page.Request.RawUrl, "atid", "");
                    m_pAttrDefsControl.Width = Unit.Percentage(100);
                    m_pAttrDefsControl.AttrDefs = attrDefs;
                    m_pTabControl.ContentControls.Add(m_pAttrDefsControl);
                    break;
                case "rad":
                    var relAttrDefsControl = new RelAttrDefsControl();
                    relAttrDefsControl.Width = Unit.Percentage(100);
                    relAttrDefsControl.RelAttrDefs = relAttrDefs;
                    m_pTabControl.ContentControls.Add(relAttrDefsControl);
                    break;
            }
        }


        private void CreateActions() {

            m_pActionBox.Title = WebTexts.Actions;

            ActionBoxItem box = CreateEditAction();
            m_pActionBox.Items.Add(box);
            // The delete action links to the current request with mode=deleteat.
            m_pActionBox.Items.Add(WebTexts.Delete + "...",
                UrlUtils.GetUrlWithParam(Page.Request, "mode", "deleteat"));
        }

        /// <summary>
        /// Offers the opposite of the current mode: in edit mode, a link with edit=0 to leave
        /// editing; in read-only mode, a link with edit=1.
        /// </summary>
        private ActionBoxItem CreateEditAction() {

            ActionBoxItem box = null;

            if (!m_bReadOnly) {

                box = new ActionBoxItem(WebTexts.EditExit + "...",
                    UrlUtils.GetUrlWithParam(Page.Request.RawUrl, "edit", "0"));

            }
            else {
                box = new ActionBoxItem(WebTexts.Edit + "...",
                    UrlUtils.GetUrlWithParam(Page.Request.RawUrl, "edit", "1"));
            }
            return box;
        }

        /// <summary>
        /// Uses the same two-column table as the create page, without a title, and draws the tab
        /// control below the table.
        /// </summary>
        protected override void Render(HtmlTextWriter writer) {

            m_pBreadCrumb.RenderControl(writer);

            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            m_pAttrTypeControl.RenderControl(writer);
            writer.RenderEndTag();//td

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails_lastcolumn");
            writer.AddAttribute(HtmlTextWriterAttribute.Align, "right");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
			m_pActionBox.RenderControl(writer);
            writer.RenderEndTag();//td

            writer.RenderEndTag();//tr	
            writer.RenderEndTag();//table

            m_pTabControl.RenderControl(writer);
        }

    }

}
