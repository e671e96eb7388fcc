/*
 * Hosts the portlet import screen for administrators: a heading row with a title on the left and
 * an action box on the right, followed by a placeholder holding a PortalAdminConfigImportControl.
 * Building the children runs InitializeContent to create the empty layout, then sets the title and
 * adds the import control, then FinalizeContent fills the action box. That order matters because
 * the later steps use fields the first step creates. In design mode nothing is built or rendered.
 */
using System;
using System.Web.UI;
using System.ComponentModel;
using System.Drawing.Design;

using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.Resources;
using RaltaDor.IceNet.Web.UI.Controls;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.Portal.UI.Controls
{
    public class PortalAdminPageControl : IceNetWebControl, INamingContainer
    {
        private string _backUrl;
               
        private ActionBox _navigationBox;
        private PlaceHolder _placeHolder;
        private Label MovesubheadingLabel;
  
               
        [Category("Navigation"),
        Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(UITypeEditor))]
        public string BackUrl
        {
            get { return _backUrl; }
            set
            {
                // A changed URL marks the child controls as not created, so they are rebuilt and
                // the Back link uses the new value; setting the same value keeps them.
                if (!Nvl(_backUrl, "").Equals(Nvl(value, "")))
                {
                    ChildControlsCreated = false;
                }
                _backUrl = value;
            }
        }

        public PortalAdminPageControl() : base() { }

        protected override void Render(HtmlTextWriter writer)
        {
            // Skipping rendering in design mode matches CreateChildControls, which builds nothing
            // there.
            if (this.DesignMode)
            {
                return;
            }

            base.Render(writer);
        }

        protected override void CreateChildControls()
        {
            if (this.DesignMode)
            {
                return;
            }

            InitializeContent();

            //Sub-heading
            MovesubheadingLabel.Text = SR.Portlet_PortletsImport;
            // A new import control is created on each build and placed in the placeholder below
            // the heading table.
            PortalAdminConfigImportControl importcontrol = new PortalAdminConfigImportControl();
            _placeHolder.Controls.Add(importcontrol);
            FinalizeContent();
        }
      

        private void InitializeContent()
        {
            //Sub-heading
            _placeHolder = new PlaceHolder();
            _navigationBox = new ActionBox();
            Table table1 = new Table();
            this.Controls.Add(table1);
            table1.Width = Unit.Percentage(100.0);
            table1.CellPadding = 0;
            table1.CellSpacing = 0;

            //
            //Sub-Heading
            //
            TableRow headingItemRow = new TableRow();
            table1.Controls.Add(headingItemRow);
            TableCell headingItemCell = new TableCell();
            // The heading cell takes 70 percent of the width, and the right-aligned action box
            // cell gets the rest.
            headingItemCell.Width = Unit.Percentage(70.0);
            headingItemCell.Style.Add("padding", "0px");
            headingItemCell.Style.Add("padding-top", "8px");
            headingItemCell.Style.Add("padding-bottom", "12px");
            headingItemCell.Style.Add("vertical-align", "top");
            headingItemRow.Controls.Add(headingItemCell);
            MovesubheadingLabel = new Label();
            headingItemCell.Controls.Add(new LiteralControl("<p style=\"margin-top:3px;margin-bottom:2px;\">"));
            MovesubheadingLabel.CssClass = "ice_text_title";
            headingItemCell.Controls.Add(MovesubheadingLabel);
            headingItemCell.Controls.Add(new LiteralControl("</p>"));

            //
            // Navigation Box
            //                       
            headingItemCell = new TableCell();
            headingItemCell.Style.Add("padding", "0px");
            headingItemCell.Style.Add("padding-top", "8px");
            headingItemCell.Style.Add("padding-bottom", "12px");
            headingItemCell.Style.Add("vertical-align", "top");
            headingItemCell.Attributes["align"] = "right";
            headingItemRow.Controls.Add(headingItemCell);
            headingItemCell.Controls.Add(_navigationBox);           

            // The placeholder is added after the table, so its content renders below the heading
            // row.
            this.Controls.Add(_placeHolder);
        }

        private void FinalizeContent()
        {
            // With a null BackUrl the action box is left without a title or any items.
            if (BackUrl != null)
            {
                _navigationBox.Title = WebTexts.Actions;
                _navigationBox.ItemsPerColumn = 5;
                _navigationBox.Items.Add(WebTexts.Back + "...", BackUrl);
            }
            
        }
    }
}
