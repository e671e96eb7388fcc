/*
 * Adds a last-active row and an inactive checkbox row to an attributes table once it raises
 * RenderingFinished. Both rows are inserted at InsertNewRowsAt, so the inactive row, inserted
 * second, ends up above the last-active row. The checkbox is kept so that PartyIsInactive can read
 * its posted state. Party must be set before rendering for either row to reflect it.
 */
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Domain.UserManagement.Web.UI.Controls;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI;
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI
{
    public class UserInactiveExtender
    {
        /// <summary>
        /// Provides the Table, InsertNewRowsAt, ReadOnly and the rendering event.
        /// </summary>
        private IObjectAttributesControl attributesControl;

        private IParty party;

        private CheckBox inactiveCheckBox;

        /// <summary>
        /// This property needs to be filled.
        /// </summary>
        public IParty Party
        {
            get { return party; }
            set { party = value; }
        }

        /// <summary>
        /// Provides the current party inactive state
        /// </summary>
        public bool PartyIsInactive
        {
            // Reads the checkbox created during rendering, so it is usable only after
            // RenderingFinished.
            get { return inactiveCheckBox.Checked; }
        }

        /// <summary>
        /// Cascading Style sheet options for the user details view
        /// </summary>
        public TableBuilder.CssStyles CssStyles = new DetailsCss();

        /// <summary>
        /// Subscribes immediately, so the extender must exist before the host control renders.
        /// </summary>
        public UserInactiveExtender(IObjectAttributesControl pObjectAttributesControl)
        {
            attributesControl = pObjectAttributesControl;
            attributesControl.RenderingFinished += new EventHandler(AttributesControl_RenderingFinished);
        }

        private void AttributesControl_RenderingFinished(object sender, EventArgs e)
        {
            Table table = attributesControl.Table;

            // Order matters: each insert at the same index pushes the earlier row down.
            RenderLastActive(table);
            RenderInactiveCheckBox(table);
        }

        /// <summary>
        /// Renders last active controls.
        /// </summary>
        private void RenderLastActive(Table table)
        {
            // Without a Party, no last-active row is added.
            if (Party != null)
            {

                TableRow lastActiveRow = new TableRow();
                table.Rows.AddAt(attributesControl.InsertNewRowsAt, lastActiveRow);

                TableCell tc = new TableCell();
                tc.CssClass = CssStyles.CellCssClass;
                lastActiveRow.Controls.Add(tc);
                tc.Text = IceNetTexts.LastActive;

                tc = new TableCell();
                // Dates not after MinValueUtc count as never active and leave the cell empty.
                if (party.LastActiveOn > DateTimeUtils.MinValueUtc)
                {
                    tc.Text = DateTimeUtils.RenderLocal(party.LastActiveOn);
                }

                tc.CssClass = CssStyles.CellCssClass;
                lastActiveRow.Controls.Add(tc);
            }
        }

        /// <summary>
        /// Renders the inactive cb.
        /// </summary>
        private void RenderInactiveCheckBox(Table table)
        {
            TableRow enableRow = new TableRow();
            table.Rows.AddAt(attributesControl.InsertNewRowsAt, enableRow);

            TableCell tc = new TableCell();
            tc.CssClass = CssStyles.CellCssClass;
            enableRow.Controls.Add(tc);

            tc.Text = IceNetTexts.Inactive;

            tc = new TableCell();
            tc.CssClass = CssStyles.CellCssClass;
            enableRow.Controls.Add(tc);
            inactiveCheckBox = new CheckBox();
            inactiveCheckBox.ID = "inactivecb";
            inactiveCheckBox.CssClass = "ice_input";
            // A read-only host shows the checkbox disabled.
            inactiveCheckBox.Enabled = !attributesControl.ReadOnly;
            // Without a Party, the checkbox renders unchecked.
            if (party != null)
            {
                inactiveCheckBox.Checked = party.IsInactive;
            }

            tc.Controls.Add(inactiveCheckBox);
        }
    }
}
