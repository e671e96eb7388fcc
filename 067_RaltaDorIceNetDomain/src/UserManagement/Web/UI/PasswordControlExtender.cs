/*
 * Adds password-editing rows to an existing attributes table once that control raises
 * RenderingFinished. The handler takes the control's Table and its page, then builds the rows with
 * a TableBuilder: a title, an external-authentication row, an optional current-password row, the
 * new and repeat password rows, and optionally a submit row. Without a submit button, the rows
 * from InsertNewRowsAt onward are lifted out first and added back afterwards, so the password
 * block lands at the insertion point. The boxes, checkbox and validators are kept in fields so the
 * validators and the submit handler can read them on postback. PartyId, the flags and TableStyle
 * must be set before the control renders, because rendering reads them.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Web.UI;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Core.Database.UserManagement;
using System.Web;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Domain.Resources;
using RaltaDor.IceNet.Domain.UserManagement.Web.UI.Controls;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI
{
    /// <summary>
    /// This class provides a method to simply add password functionality on an existing detailed view.
    /// </summary>
    public class PasswordControlExtender
    {
        /// <summary>
        /// With Details, DetailsCss is used, the title is always a plain cell, and each input row
        /// gets an extra trailing cell instead of a span of two.
        /// </summary>
        public PasswordControlStyle TableStyle;

        /// <summary>
        /// Number of columns that the title cell and the submit cell span.
        /// </summary>
        private int columnSpan = 4;

        /// <summary>
        /// The title that shall be put in front of the password group
        /// </summary>
        private string newPwdTitle;

        /// <summary>
        /// Set from attributesControl.Table in the rendering handler; the TableBuilder appends its
        /// rows here.
        /// </summary>
        private Table workingTable;

        /// <summary>
        /// When true, the external-authentication checkbox is forced on, which disables both
        /// new-password boxes. It has an effect only where the checkbox row is rendered.
        /// </summary>
        private bool forceSetExternalAuth;

        /// <summary>
        /// Exposed as GiveCurrentPassword; when true, a current-password row with a server
        /// validator is added.
        /// </summary>
        private bool supportCurrentPassword = false;

        /// <summary>
        /// Lets an existing user (PartyId set) get the checkbox row. Without it, an existing user
        /// with an empty PasswordHash only gets a notice row, and the inputs are disabled.
        /// </summary>
        private bool allowToggleExistingUserExternalAuthentication = false;

        private TextBox currentPwdTextBox;

        private TextBox newPwdTextBox;

        private TextBox newPwdRepeatTextBox;

        /// <summary>
        /// Stays null when the checkbox row is not rendered; NoPassword then falls back to the
        /// stored PasswordHash.
        /// </summary>
        private CheckBox cbNoPassword;

        /// <summary>
        /// Resolved from PartyId during rendering, then used by the submit handler and by the
        /// SetPassword and DeletePassword transactions.
        /// </summary>
        private IUser partyToSetPasswordFor;

        private Button submitButton;

        private CustomValidator currentPwdTextBoxValidator;

        private CustomValidator newPwdTextBoxValidationValidator;

        /// <summary>
        /// Null means no existing party: the title uses the generic password text and the checkbox
        /// starts unchecked unless forced.
        /// </summary>
        private string partyId;

        /// <summary>
        /// Shared by every box, validator and the submit button, so the button fires only these
        /// validators.
        /// </summary>
        private string validationGroup = "PassSubmit";

        /// <summary>
        /// Replaced with "ice_details" for the Details style; used on title cells and on the
        /// padding cells that SetColumnSpan adds.
        /// </summary>
        private string CellCssClass = TableBuilder.CssStyles.DataTable.CellCssClass;

        /// <summary>
        /// Width of the three password boxes; standard is set to 20em.
        /// </summary>
        private Unit textBoxWidth = new Unit(20, UnitType.Em);

        /// <summary>
        /// Supplies the Table, the Page, InsertNewRowsAt, ReadOnly and the RenderingFinished event.
        /// </summary>
        private IObjectAttributesControl attributesControl;

        private IceNetWebPage currentPage;

        /// <summary>
        /// Raised at the end of a valid submit, after any save transaction has run.
        /// </summary>
        public event EventHandler<EventArgs> PasswordChangeSuccess;
        /// <summary>
        /// Raised only when page validation fails on submit; a password-policy failure throws
        /// instead.
        /// </summary>
        public event EventHandler<EventArgs> PasswordChangeFailed;

        /// <summary>
        /// Subscribes immediately, so the extender must be constructed before the host control
        /// renders.
        /// </summary>
        public PasswordControlExtender(IObjectAttributesControl pObjectAttributesControl)
        {
            attributesControl = pObjectAttributesControl;
            attributesControl.RenderingFinished += new EventHandler(AttributesControl_RenderingFinished);
        }

        void AttributesControl_RenderingFinished(object sender, EventArgs e)
        {
            this.workingTable = attributesControl.Table;

            // Assumes the control is a Control placed on an IceNetWebPage; any other page type
            // fails the cast.
            this.currentPage = (IceNetWebPage)((Control)attributesControl).Page;

            // With a submit button, the password rows are simply appended after the existing rows.
            if (ShowSubmitButton)
            {
                RenderPasswordEditorContent();
                return;
            }

            List<TableRow> movedRows = new List<TableRow>();
            // cnt is never incremented, because RemoveAt shifts the next row into index cnt; the
            // loop ends when Count drops to InsertNewRowsAt. Example: InsertNewRowsAt 2 with 5
            // rows lifts rows 2, 3 and 4 in that order.
            for (int cnt = attributesControl.InsertNewRowsAt; cnt < attributesControl.Table.Rows.Count;)
            {
                movedRows.Add(attributesControl.Table.Rows[cnt]);
                attributesControl.Table.Rows.RemoveAt(cnt);
            }

            RenderPasswordEditorContent();

            // Adds the lifted rows back in their original order, below the password rows.
            attributesControl.Table.Rows.AddRange(movedRows.ToArray());
        }

        private void RenderTitle(TableBuilder builder, TableBuilder.CssStyles cssStyles)
        {
            if (partyId != null) newPwdTitle = SR.UserManagement_ChangePassword;
            else newPwdTitle = IceNetTexts.Password;
            

            builder.NewRow(TableBuilder.RowStyle.Standard).CssClass += " passwordControlExtenderRow";
            // A title at the top of the table, or any Details title, is a plain cell spanning
            // columnSpan; otherwise it becomes a header cell. The plain cell gets row styling when
            // inserted mid-table or in Details style, and a title class on its label otherwise.
            if (attributesControl.InsertNewRowsAt == 0 || TableStyle == PasswordControlStyle.Details)
            {
                TableCell titleCell = builder.NewCell();
                Label lblTitle = new Label();
                lblTitle.Text = newPwdTitle;
                titleCell.Controls.Add(lblTitle);
                titleCell.ColumnSpan = columnSpan;
                if (attributesControl.InsertNewRowsAt > 0 || TableStyle == PasswordControlStyle.Details)
                {
                    titleCell.CssClass = "ice_details";
                    titleCell.Font.Italic = true;
                    titleCell.Style[HtmlTextWriterStyle.BackgroundColor] = "rgb(238,238,238)";
                    titleCell.CssClass = CellCssClass;

                }
                else
                {
                    lblTitle.CssClass = "ice_text_title";
                }
            }
            else
            {
                builder.NewHeaderCell(newPwdTitle).ColumnSpan = columnSpan;
            }
        }

        void RenderPasswordEditorContent()
        {
            // With a PartyId, the party must resolve to an IUser; a missing party or a non-user
            // throws before any row is built.
            if (partyId != null)
            {
                partyToSetPasswordFor = currentPage.Repository.GetPartyById(partyId) as IUser;
                if (partyToSetPasswordFor == null) throw new ApplicationException("Changing passwords only allowed for users.");
            }

            TableBuilder.CssStyles style = TableBuilder.CssStyles.DataTable;

            if (TableStyle == PasswordControlStyle.Details)
            {
                style = new DetailsCss();
                CellCssClass = "ice_details";
            }

            // The builder writes into workingTable with the chosen CSS style set.
            TableBuilder builder = new TableBuilder(workingTable, currentPage.Request.RawUrl, style);

            RenderTitle(builder, style);

            newPwdTextBox = new TextBox();
            newPwdTextBox.CssClass = "ice_input";
            newPwdTextBox.ID = "NewPwdTexBox";
            newPwdTextBox.TextMode = TextBoxMode.Password;
            newPwdTextBox.ValidationGroup = validationGroup;
            newPwdTextBox.Style["width"] = TextBoxWidth.ToString();

            newPwdRepeatTextBox = new TextBox();
            newPwdRepeatTextBox.ID = "NewPwdRepeatTextBox";
            newPwdRepeatTextBox.CssClass = "ice_input";
            newPwdRepeatTextBox.TextMode = TextBoxMode.Password;
            newPwdRepeatTextBox.ValidationGroup = validationGroup;
            newPwdRepeatTextBox.Style["width"] = TextBoxWidth.ToString();

            bool passwordControlsDisabled = false;
            // There are three cases. An existing user with an empty PasswordHash and no toggle
            // permission gets a notice row and disabled inputs. An existing user with a hash and
            // no toggle permission gets no row, so cbNoPassword stays null. Every other case gets
            // the checkbox row.
            if (partyId != null && allowToggleExistingUserExternalAuthentication == false)
            {
                if (String.IsNullOrEmpty(partyToSetPasswordFor.PasswordHash))
                {
                    // User has external authentication 
                    passwordControlsDisabled = true;

                    TableRow newUserAuthRow = builder.NewRow();
                    newUserAuthRow.CssClass += " passwordControlExtenderRow";
                    builder.NewCell(IceNetTexts.ExternalAuthentication);
                    builder.NewCell(SR.UserManagement_ExternalAuthenticationSelectedForYourUserAccount);
                    builder.CurrentCell.ColumnSpan = 3;
                    builder.CurrentCell.Style[HtmlTextWriterStyle.FontStyle] = "italic";
                }
            }
            else
            {
                TableRow newUserAuthRow = builder.NewRow();
                newUserAuthRow.CssClass += " passwordControlExtenderRow";
                builder.NewCell(IceNetTexts.ExternalAuthentication);
                builder.NewCell();
                cbNoPassword = new CheckBox();
                cbNoPassword.ID = "cbn";
                cbNoPassword.CssClass = "ice_input";
                // Starts checked only for an existing user whose PasswordHash is empty; unchecked
                // when no party is loaded.
                cbNoPassword.Checked = partyToSetPasswordFor != null && String.IsNullOrEmpty(partyToSetPasswordFor.PasswordHash);
                // The click script needs ClientIDs, so it is attached in the checkbox's Load event
                // rather than here.
                cbNoPassword.Load += CbNoPassword_Load;
                newPwdRepeatTextBox.Enabled = cbNoPassword.Checked;
                newPwdTextBox.Enabled = cbNoPassword.Checked;
                // ForceSetExternalAuth can only add a check. Both boxes end up enabled exactly
                // when the final state is unchecked.
                cbNoPassword.Checked = forceSetExternalAuth || cbNoPassword.Checked;
                newPwdTextBox.Enabled = !cbNoPassword.Checked;
                newPwdRepeatTextBox.Enabled = !cbNoPassword.Checked;
                builder.CurrentCell.Controls.Add(cbNoPassword);
                // The checkbox cell and an empty cell with the borders between them removed, plus
                // the italic explanation cell, fill the row.
                builder.CurrentCell.Style["border-right-width"] = "0";
                builder.NewCell();
                builder.CurrentCell.Style["border-left-width"] = "0";
                builder.NewCell(SR.UserManagement_ExternalAuthenticationSelected);
                builder.CurrentCell.Style[HtmlTextWriterStyle.FontStyle] = "italic";
            }

            if (supportCurrentPassword)
            {
                TableRow currentPwdRow = builder.NewRow();
                currentPwdRow.CssClass += " passwordControlExtenderRow";
                builder.NewCell(SR.UserManagement_CurrentPassword);
                var currentPwdCell = builder.NewCell();
                currentPwdTextBox = new TextBox();
                currentPwdTextBox.CssClass = "ice_input";
                currentPwdTextBox.TextMode = TextBoxMode.Password;
                currentPwdTextBox.ValidationGroup = validationGroup;
                currentPwdTextBox.Style["width"] = TextBoxWidth.ToString();
                currentPwdCell.Controls.Add(currentPwdTextBox);
                currentPwdTextBoxValidator = new CustomValidator();
                // Server-side only: CurrentPwdTextBoxValidator_ServerValidate checks the typed
                // text against the stored password of PartyId.
                currentPwdTextBoxValidator.EnableClientScript = false;
                currentPwdTextBoxValidator.Display = ValidatorDisplay.Dynamic;
                currentPwdTextBoxValidator.CssClass = "ice_error";
                // The leading line break puts the dynamic error message below the box.
                currentPwdTextBoxValidator.ErrorMessage = "<br/>" + WebTexts.WrongPassword;
                currentPwdTextBoxValidator.ServerValidate += new ServerValidateEventHandler(CurrentPwdTextBoxValidator_ServerValidate);
                currentPwdTextBoxValidator.ValidationGroup = validationGroup;
                currentPwdCell.Controls.Add(currentPwdTextBoxValidator);
                SetColumnSpan(builder, currentPwdCell);
            }

            TableRow newPwdRow = builder.NewRow();
            newPwdRow.CssClass += " passwordControlExtenderRow";
            builder.NewCell(SR.UserManagement_NewPassword);
            TableCell newPwdCell = builder.NewCell();
            newPwdCell.Controls.Add(newPwdTextBox);
            // SetColumnSpan either pads with a trailing cell (Details) or widens this cell to two
            // columns.
            SetColumnSpan(builder, newPwdCell);

            TableRow newPwdRepeatRow = builder.NewRow();
            newPwdRepeatRow.CssClass += " passwordControlExtenderRow";
            builder.NewCell(SR.UserManagement_RepeatPassword);
            TableCell repeatPwdCell = builder.NewCell();
            repeatPwdCell.Controls.Add(newPwdRepeatTextBox);
            // Server-side check that the new and repeat boxes match; it shares the validation
            // group, so the submit click runs it.
            newPwdTextBoxValidationValidator = new CustomValidator();
            newPwdTextBoxValidationValidator.Display = ValidatorDisplay.Dynamic;
            newPwdTextBoxValidationValidator.EnableClientScript = false;
            newPwdTextBoxValidationValidator.CssClass = "ice_error";
            newPwdTextBoxValidationValidator.ErrorMessage = "<br/>" + SR.UserManagement_PasswordsDifferent;
            newPwdTextBoxValidationValidator.ServerValidate += new ServerValidateEventHandler(NewPwdTextBoxValidationValidator_ServerValidate);
            newPwdTextBoxValidationValidator.ValidationGroup = validationGroup;
            repeatPwdCell.Controls.Add(newPwdTextBoxValidationValidator);
            SetColumnSpan(builder, repeatPwdCell);

            if (ShowSubmitButton)
            {
                TableRow submitButtonRow = builder.NewRow();
                submitButtonRow.CssClass += " passwordControlExtenderRow";
                TableCell submitCell = builder.NewCell();
                submitCell.CssClass = style.ButtonCellCssClass;
                submitCell.ColumnSpan = columnSpan;
                submitButton = new Button();
                submitButton.CssClass = "ice_input";

                // Only this handler saves. Without the button, the host reads Password and
                // NoPassword itself.
                submitButton.Click += new EventHandler(SubmitButton_Click);
                submitButton.Text = WebTexts.Save;
                submitButton.ValidationGroup = validationGroup;
                submitCell.Controls.Add(submitButton);
            }

            // Runs last so that it also covers the current-password box and the submit button
            // created above.
            if (passwordControlsDisabled)
            {
                if (currentPwdTextBox != null) currentPwdTextBox.Enabled = false;
                newPwdTextBox.Enabled = false;
                newPwdRepeatTextBox.Enabled = false;
                if (submitButton != null) submitButton.Enabled = false;
            }
        }

        void CbNoPassword_Load(object sender, EventArgs e)
        {
            cbNoPassword.Attributes.Add("language", "javascript");

            // Client-side, a click disables both new-password inputs when the checkbox is checked
            // and enables them again when it is cleared.
            cbNoPassword.Attributes["onclick"] = "jQuery('#" + newPwdTextBox.ClientID + ", #" + newPwdRepeatTextBox.ClientID + "').prop('disabled', jQuery('#" + cbNoPassword.ClientID + "').prop('checked'));";
        }

        /// <summary>
        /// In Details style, adds a padding cell with CellCssClass after the input cell; otherwise
        /// the input cell spans two columns.
        /// </summary>
        private void SetColumnSpan(TableBuilder builder, TableCell lastCell)
        {
            if (TableStyle == PasswordControlStyle.Details)
            {
                lastCell = builder.NewCell();
                lastCell.CssClass = CellCssClass;
            }
            else { lastCell.ColumnSpan = 2; }
        }

        /// <summary>
        ///  gets CurrentHttpApplication; can be accessed in Page.Request handling, the context is undefined 
        ///  on PreRequest and PostRequest
        /// </summary>
        private IceNetHttpApplication CurrentHttpApplication
        {
            get
            {
                // Resolves the application from HttpContext.Current on each access and throws if
                // it is not an IceNetHttpApplication.
                IceNetHttpApplication iceNetHttpApplication = HttpContext.Current.ApplicationInstance as IceNetHttpApplication;
                if (iceNetHttpApplication == null) throw new ApplicationException("PasswordControlExtender cannot be used outside an IceNetHttpApplication");
                return iceNetHttpApplication;
            }
        }

        #region Events

        /// <summary>
        /// On an invalid page, raises PasswordChangeFailed and stops. Otherwise it saves the new
        /// password after the policy check, or clears it when NoPassword is set and toggling is
        /// allowed. NoPassword without toggling saves nothing but still raises
        /// PasswordChangeSuccess.
        /// </summary>
        void SubmitButton_Click(object sender, EventArgs e)
        {
            if (!currentPage.IsValid)
            {
                if (PasswordChangeFailed != null) PasswordChangeFailed(this, new EventArgs());
                return;
            }

            // Changing one's own password skips the check; any other party goes through
            // CheckAuthorization at Write level.
            if (!partyToSetPasswordFor.Name.Equals(IceNetUserName))
                currentPage.CheckAuthorization(partyToSetPasswordFor, AuthorizationLevel.Write);

            if (!NoPassword)
            {
                // check password policy
                string sMessage;
                // A policy violation throws an ApplicationException carrying the policy message;
                // no failure event is raised.
                if (!UserManagementUtils.ValidatePasswordPolicy(CurrentHttpApplication.Repository, newPwdTextBox.Text, out sMessage))
                {
                    throw new ApplicationException(sMessage);
                }

                // set user password
                currentPage.Repository.ExecuteTransaction(SetPassword);
            }
            else if (allowToggleExistingUserExternalAuthentication)
            {
                // set user password to null
                currentPage.Repository.ExecuteTransaction(DeletePassword);
            }

            // Syncs the server-side Enabled state to the posted checkbox, which the client script
            // may have changed.
            if (allowToggleExistingUserExternalAuthentication)
            {
                newPwdRepeatTextBox.Enabled = !cbNoPassword.Checked;
                newPwdTextBox.Enabled = !cbNoPassword.Checked;
            }

            if (PasswordChangeSuccess != null) PasswordChangeSuccess(this, new EventArgs());
        }

        void NewPwdTextBoxValidationValidator_ServerValidate(object sender, ServerValidateEventArgs e)
        {
            // Only a mismatch fails: "abc" against "abd" is invalid, while two empty boxes pass.
            if (newPwdTextBox.Text != newPwdRepeatTextBox.Text)
            {
                e.IsValid = false;
            }
        }

        void CurrentPwdTextBoxValidator_ServerValidate(object sender, ServerValidateEventArgs e)
        {
            // Looks the party up again by partyId and hides the field of the same name.
            IUser partyToSetPasswordFor = currentPage.Repository.GetPartyById(partyId) as IUser;
            if (partyToSetPasswordFor == null) throw new ApplicationException("Changing passwords only allowed for users.");

            if (!partyToSetPasswordFor.ValidatePassword(currentPwdTextBox.Text))
            {
                e.IsValid = false;
            }
        }

        #endregion

        #region Properties

        public bool ForceSetExternalAuth
        {
            get { return forceSetExternalAuth; }
            set { forceSetExternalAuth = value; }
        }

        /// <summary>
        /// Adds the current-password row; only read during rendering.
        /// </summary>
        public bool GiveCurrentPassword
        {
            get { return supportCurrentPassword; }
            set { supportCurrentPassword = value; }
        }

        /// <summary>
        /// Lets existing users switch between a local password and external authentication.
        /// </summary>
        public bool AllowToggleExistingUserExternalAuthentication
        {
            get { return allowToggleExistingUserExternalAuthentication; }
            set { allowToggleExistingUserExternalAuthentication = value; }
        }

        /// <summary>
        /// Selects the existing party whose password is edited; read during rendering and
        /// validation.
        /// </summary>
        public string PartyId
        {
            get { return partyId; }
            set { partyId = value; }
        }

        /// <summary>
        /// Compared with the party's Name in the submit handler to skip the authorization check for
        /// one's own account.
        /// </summary>
        public string IceNetUserName
        {
            get { return CurrentHttpApplication.IceNetUserName; }
        }

        /// <summary>
        /// Validation group for the password submission fields
        /// </summary>
        public string ValidationGroup
        {
            get { return validationGroup; }
            set { validationGroup = value; }
        }

        /// <summary>
        /// Width of the three password boxes; standard is set to 20em.
        /// </summary>
        public Unit TextBoxWidth
        {
            get { return textBoxWidth; }
            set { textBoxWidth = value; }
        }

        /// <summary>
        /// Raw text of the new-password box, which exists only after rendering.
        /// </summary>
        public string Password
        {
            get { return newPwdTextBox.Text; }
        }

        /// <summary>
        /// Returns the posted checkbox state, or for a party without the checkbox row, whether its
        /// stored hash is empty.
        /// </summary>
        public bool NoPassword
        {
            get
            {
                // Return NoPassword if CheckBox is not rendered
                if (cbNoPassword == null) return string.IsNullOrEmpty(partyToSetPasswordFor.PasswordHash);

                return cbNoPassword.Checked;
            }
        }

        /// <summary>
        /// False moves the rows to InsertNewRowsAt and leaves saving to the host.
        /// </summary>
        public bool ShowSubmitButton = true;

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs inside ExecuteTransaction; sets the password, then passes the same text to
        /// TryTrackPasswordUpdate.
        /// </summary>
        private void SetPassword()
        {
            partyToSetPasswordFor.SetPassword(newPwdTextBox.Text);
            UserManagementUtils.TryTrackPasswordUpdate(currentPage.Repository, partyToSetPasswordFor.Name, newPwdTextBox.Text);
        }

        /// <summary>
        /// Runs inside ExecuteTransaction; passes null both to SetPassword and to the tracker.
        /// </summary>
        private void DeletePassword()
        {
            partyToSetPasswordFor.SetPassword(null);
            UserManagementUtils.TryTrackPasswordUpdate(currentPage.Repository, partyToSetPasswordFor.Name, null);
        }

        #endregion
    }
}
