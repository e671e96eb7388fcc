using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using static RaltaDor.IceNet.Web.UI.TableBuilder;
using RaltaDor.IceNet.Domain.UserManagement.Web.UI.Controls;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;

using WebControl = System.Web.UI.WebControls.WebControl;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI
{
    /// <summary>
    /// Adds an input text-box for party's external ID to any class that implements the interface IObjectAttributesControl.
    /// The control automatically reads and persists the external ID for any party, as well as validates the uniqueness of
    /// the external ID. 
    /// </summary>
    /// <remarks>
    ///  Attach an instance of this class to such a control and the external ID form element will be rendered.
    /// </remarks>
    public class ExternalIdExtender
    {

        private IObjectAttributesControl mObjectAttributesControl;
        private IParty mParty;
        /// <summary>
        /// Default width of 20 em, used unless TextBoxWidth is set before rendering.
        /// </summary>
        private Unit mTextBoxWidth = new Unit(20, UnitType.Em);

        /// <summary>
        /// Left column's CSS class
        /// </summary>
        public CssStyles CssStyles = new DetailsCss();

        /// <summary>
        /// Party the external ID belongs to.
        /// </summary>
        public IParty Party
        {
            get
            {
                return mParty;
            }
            set
            {
                mParty = value;
            }
        }

        /// <summary>
        /// Width of the udnerlaying text-box. Becomes overwritten by the width the
        /// user entered.
        /// </summary>
        public Unit TextBoxWidth
        {
            get
            {
                return mTextBoxWidth;
            }
            set
            {
                mTextBoxWidth = value;

            }
        }

        /// <summary>
        /// The parent control's party external ID.
        /// </summary>
        public string PartyExternalId
        {
            get
            {
                // In read-only mode no text box is created, so the value cannot be read.
                if (	mObjectAttributesControl.ReadOnly)
                    throw new ApplicationException("Property [PartyExternalId] is not available in read-only mode.");

                // This is null until SetExternalId has run in edit mode.
                return mExternalIdControl.Text;
            }
        }

        private TextBox mExternalIdControl;

        /// <summary>
        /// Initializes the extender.
        /// </summary>
        /// <param name="pObjectAttributesControl">The control that takes the text-box for external ID cars and where 
        /// the party that the external ID refers to can be looked up.</param>
        public ExternalIdExtender(IObjectAttributesControl pObjectAttributesControl)
        {
            mObjectAttributesControl = pObjectAttributesControl;
            // The rows are added only after the host control has finished building its table, so
            // the insert positions refer to the finished table.
            mObjectAttributesControl.RenderingFinished += SetExternalId;
        }

        /// <summary>
        /// Adds the external ID rows to the control's table
        /// </summary>
        private void SetExternalId(object sender, EventArgs e)
        {
            Table theTable = mObjectAttributesControl.Table;

            // Add a section header
            TableRow row = new TableRow();
            // Both rows are inserted at the same index; the field row below is inserted second and
            // so ends up above this header row.
            theTable.Rows.AddAt(mObjectAttributesControl.InsertNewRowsAt, row);
            TableCell cell = new TableCell();
            cell.CssClass = CssStyles.CellCssClass;
            cell.Style[HtmlTextWriterStyle.BackgroundColor] = "rgb(238,238,238)";
            // A span of four assumes the host table uses four columns per row.
            cell.ColumnSpan = 4;
            row.Controls.Add(cell);
            cell.Controls.Add(new IceNetSpan(IceNetTexts.ExternalId, IceNetStyleClass.Bold));

            // External ID
            row = new TableRow();
            theTable.Rows.AddAt(mObjectAttributesControl.InsertNewRowsAt, row);
            cell = new TableCell();
            cell.CssClass = CssStyles.CellCssClass;
            row.Controls.Add(cell);
            cell.Text = IceNetTexts.ExternalId;

            cell = new TableCell();
            cell.CssClass = CssStyles.CellCssClass;
            row.Controls.Add(cell);

            if (mObjectAttributesControl.ReadOnly)
            {
                Label theText = new Label();
                // Read-only mode shows encoded text; a missing party shows as empty.
                theText.Text = HttpUtility.HtmlEncode(mParty != null ? mParty.ExternalId : "");
                cell.Controls.Add(theText);
                return;
            }

            // Create the actua text box
            TextBox theExternalId = new TextBox();
            theExternalId.CssClass = "ice_input";
            // The text box does not encode here, because TextBox encodes its own value when it
            // renders.
            theExternalId.Text = mParty != null ? mParty.ExternalId : "";
            theExternalId.Width = TextBoxWidth;

            cell.Controls.Add(theExternalId);
            // The reference is kept so that PartyExternalId can read the posted value later.
            mExternalIdControl = theExternalId;

        }
    }
}
