#region Using Directives

using RaltaDor.IceNet.Web.Resources;
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Sdk.Database;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.Portal.Query;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;

#endregion

namespace RaltaDor.IceNet.Web.Portal.UI.Controls
{
    /// <summary>
    /// Page-level edit view that places the portlet's edit frame next to an action box with a Back
    /// link.
    /// </summary>
    public class PortletEditPageControl : IceNetWebControl, INamingContainer
    {
        #region Private Fields

        /// <summary>
        /// The resolved name of the portlet.
        /// </summary>
        private string portletName;
        
        /// <summary>
        /// DatabaseProvider used to load and save portal related data.
        /// </summary>
        private PortalDatabase portalDatabase;

        /// <summary>
        /// The Id of the Portlet.
        /// </summary>
        private string portletId;

        /// <summary>
        /// Back button url.
        /// </summary>
        private string backUrl;

        /// <summary>
        /// The Id of the Page the Portlet was initially loaded from.
        /// </summary>
        private string parentPageId;

        private ActionBox actions;
        #endregion

        #region Child Controls
        /// <summary>
        /// The resolved name of the portlet.
        /// </summary>
        public string PortletName
        {
            get { return portletName; }
            set 
            {
                // Null and an empty string count as equal. Only a real change resets
                // ChildControlsCreated, so the frame is rebuilt with the new value on the next
                // EnsureChildControls.
                if (!Nvl(portletName, "").Equals(Nvl(value, "")))
                {
                    this.ChildControlsCreated = false;
                }
                portletName = value; 
            }
        }

        /// <summary>
        /// Id of the portlet.
        /// </summary>
        public string PortletId
        {
            get { return portletId; }
            set
            {
                if (!Nvl(portletId, "").Equals(Nvl(value, "")))
                {
                    this.ChildControlsCreated = false;
                }
                portletId = value; 
            }
        }

        /// <summary>
        /// URL to navigate for returning to the previous page.
        /// </summary>
        [Category("Navigation")]
        [Editor("System.Web.UI.Design.UrlEditor", "System.Drawing.Design.UITypeEditor")]
        public string BackUrl
        {
            get { return backUrl; }
            set 
            {
                if (!Nvl(backUrl, "").Equals(Nvl(value, "")))
                {
                    this.ChildControlsCreated = false;
                }
                backUrl = value; 
            }
        }

        /// <summary>
        /// The Id of the Page the Portlet was initially loaded from.
        /// </summary>
        public string ParentPageId
        {
            get { return parentPageId; }
            set
            {
                if (!Nvl(parentPageId, "").Equals(Nvl(value, "")))
                {
                    this.ChildControlsCreated = false;
                }
                parentPageId = value; 
            }
        }
        #endregion

        #region PortletEditControl Construction
        /// <summary>
        /// Constructor
        /// </summary>
        public PortletEditPageControl()
            : base()
        {
        }
        
        /// <summary>
        /// Renders nothing in design mode.
        /// </summary>
        /// <param name="writer"></param>
        protected override void Render(HtmlTextWriter writer)
        {
            if (this.DesignMode)
            {
                return;
            }
            
            base.Render(writer);
        }

        /// <summary>
        /// In design mode no database access and no children are created, which matches Render
        /// drawing nothing.
        /// </summary>
        protected override void CreateChildControls()
        {
            if (this.DesignMode)
            {
                return;
            }

            
            this.portalDatabase = new PortalDatabase(Repository);


            // The layout must exist first, because the frame goes into its placeholder and the
            // captions fill its action box.
            this.CreateViewElements();

            // ------------ create the portlet edit control ----------
            PortletEditFrameControl lFrame = new PortletEditFrameControl();

            lFrame.PortletName = this.portletName;
            lFrame.PortletId = this.portletId;
            lFrame.BackUrl = this.BackUrl;
            lFrame.ParentPageId = this.ParentPageId;
            
            this.viewElementsPlaceholder.Controls.Add(lFrame);


            // Actions are filled after the layout so that BackUrl is read from its current value.
            this.SetViewElementsCaptions();
        }

        private PlaceHolder viewElementsPlaceholder;
        private void CreateViewElements()
        {
            this.viewElementsPlaceholder = new PlaceHolder();
            this.actions = new ActionBox();
            // ----------- create the table that contains the contents of the complete edit control
            Table lLayoutTable = new Table();
            lLayoutTable.CssClass = "ice_objectdetails";
            lLayoutTable.CellSpacing = 0;
            lLayoutTable.Width = Unit.Percentage(100);
            this.Controls.Add(lLayoutTable);

            TableBuilder tableBuilder = new TableBuilder(lLayoutTable, "", null);
            tableBuilder.NewRow();
            tableBuilder.CurrentRow.VerticalAlign = VerticalAlign.Top;

            TableCell viewElementsCell = tableBuilder.NewCell();

            TableCell actionsCell = tableBuilder.NewCell();

            viewElementsCell.CssClass = "ice_objectdetails";
            
            actionsCell.CssClass = "ice_objectdetails_lastcolumn";

            actionsCell.Attributes["align"] = "right";

            actionsCell.Controls.Add(this.actions);
            viewElementsCell.Controls.Add(viewElementsPlaceholder);
            
        }

        private void SetViewElementsCaptions()
        {
            this.actions.Title = WebTexts.Actions;
            // With one Back item, the limit of five per column keeps the action box in one column.
            this.actions.ItemsPerColumn = 5;
            this.actions.Items.Add(WebTexts.Back + "...", this.BackUrl);

        }


        #endregion
    }
}
