/*
 * Builds an e-mail composition form with sender, recipients, an option to include the folder's
 * owners, subject and body, and turns the chosen recipients into mail addresses. The constructor
 * loads the folder and schedules Page_Load, which forces child control creation and then wires the
 * recipient picker link. CreateChildControls first builds the subject, body and button rows, then
 * inserts the sender and recipient rows above them. On postback, the validators and callers read
 * MailsToParties. It resolves the checkbox and the comma-separated names through GetParties and
 * UserParties into addresses, and caches the result for the rest of the request.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Resources;
using RaltaDor.IceNet.Domain.UserManagement;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Ajax.UI;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using WebControls = System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.Subscription.Web.UI.Controls
{
    /// <summary>
    /// INamingContainer gives child controls IDs prefixed with this control's ID, so several
    /// instances on one page do not clash.
    /// </summary>
    public class MailControl : IceNetWebControl, INamingContainer
    {
        WebControls.CheckBox m_pCbxMailToOwners;
        WebControls.TextBox m_pTextBoxMailToParties;
        WebControls.TextBox m_pTextBoxMailFrom;
        WebControls.HyperLink m_pHyperLink;
        WebControls.CustomValidator m_pEmailFromValidator;
        WebControls.CustomValidator m_pEmailToValidator;

        /// <summary>
        /// Resolved once in the constructor; both the owner list in the header and the owner
        /// recipients in GetParties are computed against this folder.
        /// </summary>
        IFolder m_pFolder;
        private string m_emailFrom;
        /// <summary>
        /// Authorization level passed to GetAuthorizedParties, both for the owner names shown in
        /// the checkbox label and for the owners added as recipients.
        /// </summary>
        private int m_authLevel;
        ITextControl m_tbxTitle;
        ITextControl m_tbxContent;
        /// <summary>
        /// Holds a Title assigned before the subject control exists; InitNoteEntry copies it into
        /// the control when it is created.
        /// </summary>
        private string m_title;
        WebControls.Table m_tblObject;
        /// <summary>
        /// Holds a Content value assigned before the body control exists, applied the same way as
        /// m_title.
        /// </summary>
        private string m_content;

        /// <summary>
        /// These public fields are read only while child controls are built, so they must be set
        /// before CreateChildControls runs; later changes do not alter the form.
        /// </summary>
        public bool ReadOnly = false;
        public bool AllowToSendInternalMail = false;
        public string ButtonCaption = null;
        public string BackUrl = null;

        public int ContentTextBoxRows = 10;

        /// <summary>
        /// Only stores state and hooks Load; no child controls exist until CreateChildControls.
        /// </summary>
        public MailControl(string folderId, string emailFrom, int ownersAuthLevel)
        {
            m_authLevel = ownersAuthLevel;
            m_pFolder = Repository.GetFolder(folderId);
            m_emailFrom = emailFrom;
            m_tblObject = new WebControls.Table();
            this.Load += new EventHandler(Page_Load);
        }

        /// <summary>
        /// Raised by the Save button with no validity check, so a subscriber sees the click whether
        /// or not the validators passed.
        /// </summary>
        public event ButtonClickedEventHandler SubmitButtonClicked;
        /// <summary>
        /// Also decides whether a Cancel button is built, so a handler has to be attached before
        /// child controls are created.
        /// </summary>
        public event ButtonClickedEventHandler CancelButtonClicked;

        public WebControls.Table Table { get { return m_tblObject; } }


        /// <summary>
        /// Read when the sender row is built: it makes the sender box read-only and suppresses the
        /// sender validator.
        /// </summary>
        public bool EmailFromReadOnly { get; set; }

        public string Title
        {
            // Reads straight from the control, so it needs child controls to exist; until then
            // m_tbxTitle is null.
            get
            {
                return m_tbxTitle.Text;
            }
            
            // Before child controls exist the value is buffered in m_title, afterwards it goes
            // directly to the control.
            set
            {
                if (m_tbxTitle != null)
                {
                    m_tbxTitle.Text = value;
                }
                else
                {
                    m_title = value;
                }
            }
        }
        /// <summary>
        /// Same buffering scheme as Title, using m_content and the body control.
        /// </summary>
        public string Content
        {
            get
            {
                return m_tbxContent.Text;
            }
            set
            {
                if (m_tbxContent != null)
                {
                    m_tbxContent.Text = value;
                }
                else
                {
                    m_content = value;
                }
            }
        }
        /// <summary>
        /// Needs child controls; returns the posted sender text, or the constructor value on first
        /// render.
        /// </summary>
        public string EmailFrom { get { return m_pTextBoxMailFrom.Text; } }

        /// <summary>
        /// Runs on every request. It creates children first because the picker URL needs the
        /// recipient box's ClientID and its current text.
        /// </summary>
        void Page_Load(object sender, EventArgs e)
        {
            EnsureChildControls();

            RefreshOpenerHelper helper = new RefreshOpenerHelper();
            helper.ControlId = m_pTextBoxMailToParties.ClientID;
            // The target control id is passed as "ids" and the names already typed as "ps", both
            // URL-encoded, so the chooser page knows which box to fill and what is preselected.
            string subUrl = "sptl_mail_choose.aspx" + "?ids="+HttpUtility.UrlEncode(helper.ToString())
                    +"&ps="+HttpUtility.UrlEncode(m_pTextBoxMailToParties.Text);
            m_pHyperLink.NavigateUrl = subUrl;
            // The script opens the chooser in a 700x700 popup and returns false, so the link's own
            // navigation only happens when script is not running.
            m_pHyperLink.Attributes["onclick"] =
                    "window.open('" + HttpUtility.JavaScriptStringEncode(subUrl) + "','_blank','left=200,top=100,scrollbars=yes,resizable=yes,width=700,height=700'); return false;";
        }

        /// <summary>
        /// InitNoteEntry must run first, because BuidHeader inserts its rows at index 0 of the
        /// table that InitNoteEntry filled.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            InitNoteEntry();
            BuidHeader(Table);
        }
        /// <summary>
        /// Each of the three blocks inserts its row at index 0, so they end up in reverse order:
        /// sender, recipients, owners checkbox, then the subject, body and button rows already in
        /// the table.
        /// </summary>
        public void BuidHeader(WebControls.Table pTable)
        {
            {
                WebControls.TableRow pRow = new WebControls.TableRow();
                pTable.Rows.AddAt(0, pRow);
                WebControls.TableCell pCell = new WebControls.TableCell();
                pCell.CssClass = "ice_details";
                pRow.Controls.Add(pCell);
                pCell = new WebControls.TableCell();
                pCell.CssClass = "ice_details";
                pRow.Controls.Add(pCell);
                {
                    m_pCbxMailToOwners = new WebControls.CheckBox();
                    m_pCbxMailToOwners.CssClass = "ice_input";
                    // Only used for the label text; GetParties fetches the owner list again when
                    // the box is checked.
                    IList<IParty> parties = UserManagementUtils.GetAuthorizedParties(Repository, m_pFolder, m_authLevel);
                    System.Text.StringBuilder sb = new System.Text.StringBuilder("No Owners");
                    // With owners A and B the loop builds "A, B, " and removal of the last two
                    // characters leaves "A, B"; with no owners the label shows "No Owners".
                    if (parties.Count > 0)
                    {
                        sb = new System.Text.StringBuilder();
                        foreach (IParty pParty in parties)
                        {
                            // CheckBox.Text is written out as HTML, which is why the label can
                            // hold a span, so party names are HTML-encoded before they are added.
                            sb.Append(HttpUtility.HtmlEncode(pParty.Name)); sb.Append(", ");
                        }
                        sb.Remove(sb.Length - 2, 2);
                    }
                    m_pCbxMailToOwners.Text =
                        "<span class=\"ice_text_error\">*</span>" + SR.Subscription_SendEmailToOwners + " (" + sb + ") ";
                    pCell.Controls.Add(m_pCbxMailToOwners);
                    // The recipient validator is created only when AllowToSendInternalMail is
                    // false, so that field must be set before child controls are created.
                    if (!AllowToSendInternalMail)
                    {
                        m_pEmailToValidator = new WebControls.CustomValidator();
                        m_pEmailToValidator.CssClass = "ice_error";
                        m_pEmailToValidator.Display = ValidatorDisplay.Dynamic;
                        m_pEmailToValidator.ErrorMessage = "<br/>" + SR.Subscription_EmailToMissing;
                        m_pEmailToValidator.ServerValidate += new ServerValidateEventHandler(m_pEmailToValidator_ServerValidate);
                        pCell.Controls.Add(m_pEmailToValidator);
                    }
                }
                pCell = new WebControls.TableCell();
                pCell.CssClass = "ice_details_lastcolumn";
                pRow.Controls.Add(pCell);
            }
            {
                WebControls.TableRow pRow = new WebControls.TableRow();
                pTable.Rows.AddAt(0, pRow);
                WebControls.TableCell pCell = new WebControls.TableCell();
                pCell.CssClass = "ice_details";
                pRow.Controls.Add(pCell);
                pCell.Text = SR.Subscription_EmailTo;
                pCell = new WebControls.TableCell();
                pCell.CssClass = "ice_details";
                pRow.Controls.Add(pCell);
                m_pTextBoxMailToParties = new WebControls.TextBox();
                m_pTextBoxMailToParties.CssClass = "ice_input";
                m_pTextBoxMailToParties.Style["width"] = "40em";
                m_pTextBoxMailToParties.TextMode = TextBoxMode.MultiLine;
                m_pTextBoxMailToParties.Rows = 2;
                pCell.Controls.Add(m_pTextBoxMailToParties);
                pCell = new WebControls.TableCell();
                pCell.CssClass = "ice_details_lastcolumn";
                pRow.Controls.Add(pCell);
                m_pHyperLink = new WebControls.HyperLink();
                m_pHyperLink.ImageUrl = "~/images/users.png";
                pCell.Controls.Add(m_pHyperLink);
            }
            {
                WebControls.TableRow pRow = new WebControls.TableRow();
                pTable.Rows.AddAt(0, pRow);
                WebControls.TableCell pCell = new WebControls.TableCell();
                pCell.CssClass = "ice_details";
                pRow.Controls.Add(pCell);
                pCell.Text = SR.Subscription_EmailFrom + "<span class=\"ice_text_error\">*</span>";
                pCell = new WebControls.TableCell();
                pCell.CssClass = "ice_details";
                pRow.Controls.Add(pCell);
                m_pTextBoxMailFrom = new WebControls.TextBox();
                m_pTextBoxMailFrom.CssClass = "ice_input";
                m_pTextBoxMailFrom.Style["width"] = "40em";
                // With EmailFromReadOnly set, the box is not editable and no sender validator is
                // created below.
                m_pTextBoxMailFrom.ReadOnly = EmailFromReadOnly;
                // A null constructor argument leaves the box empty.
                if (m_emailFrom != null)
                {
                    m_pTextBoxMailFrom.Text = m_emailFrom;
                }
                pCell.Controls.Add(m_pTextBoxMailFrom);
                if (!EmailFromReadOnly)
                {
                    m_pEmailFromValidator = new WebControls.CustomValidator();
                    m_pEmailFromValidator.CssClass = "ice_error";
                    m_pEmailFromValidator.Display = ValidatorDisplay.Dynamic;
                    m_pEmailFromValidator.ErrorMessage = "<br/>" + SR.Subscription_InvalidEmailAddress;
                    m_pEmailFromValidator.ServerValidate += new ServerValidateEventHandler(m_pEmailFromValidator_ServerValidate);
                    pCell.Controls.Add(m_pEmailFromValidator);
                }
                pCell = new WebControls.TableCell();
                pCell.CssClass = "ice_details_lastcolumn";
                pRow.Controls.Add(pCell);
            }
        }
        /// <summary>
        /// Builds the subject row, the body row and, when editable, the button row, then adds the
        /// table to this control.
        /// </summary>
        void InitNoteEntry()
        {
            // Copies the control's Width to the table at build time; a later Width change does not
            // reach the table.
            m_tblObject.Width = this.Width;
            m_tblObject.CssClass = "ice_details";

            {
                WebControls.TableRow pRow = new WebControls.TableRow();
                WebControls.TableCell pCell = new WebControls.TableCell();
                pCell.CssClass = "ice_details";
                pCell.Controls.Add(new IceNetLabel(SR.Subscription_EmailSubject));
                pRow.Controls.Add(pCell);
                pCell = new WebControls.TableCell();
                pCell.CssClass = "ice_details";
                // Read-only mode shows the subject as a Literal in Encode mode, so the stored text
                // is HTML-encoded instead of being rendered as markup.
                if (!ReadOnly)
                {
                    m_tbxTitle = new WebControls.TextBox();
                    ((WebControls.TextBox)m_tbxTitle).CssClass = "ice_input";
                    ((WebControls.TextBox)m_tbxTitle).Style["width"] = "40em";
                    pCell.Controls.Add((WebControls.TextBox)m_tbxTitle);
                }
                else
                {
                    m_tbxTitle = new WebControls.Literal();
                    ((WebControls.Literal)m_tbxTitle).Mode = LiteralMode.Encode;
                    pCell.Controls.Add((WebControls.Literal)m_tbxTitle);
                }
                // Applies a Title assigned before the control existed.
                if (m_title != null)
                {
                    m_tbxTitle.Text = m_title;
                }
                pRow.Controls.Add(pCell);
                pCell = new WebControls.TableCell();
                pCell.CssClass = "ice_details_lastcolumn";
                pRow.Controls.Add(pCell);
                m_tblObject.Controls.Add(pRow);
            }
            {
                WebControls.TableRow pRow = new WebControls.TableRow();
                WebControls.TableCell pCell = new WebControls.TableCell();
                pCell.CssClass = "ice_details";
                pCell.Controls.Add(new IceNetLabel(SR.Subscription_EmailContent));
                pRow.Controls.Add(pCell);
                pCell = new WebControls.TableCell();
                pCell.CssClass = "ice_details";
                if (!ReadOnly)
                {
                    m_tbxContent = new WebControls.TextBox();
                    ((WebControls.TextBox)m_tbxContent).Rows = ContentTextBoxRows;
                    ((WebControls.TextBox)m_tbxContent).TextMode = TextBoxMode.MultiLine;
                    ((WebControls.TextBox)m_tbxContent).Style["width"] = "40em";
                    ((WebControls.TextBox)m_tbxContent).CssClass = "ice_input";
                    pCell.Controls.Add((WebControls.TextBox)m_tbxContent);
                }
                else
                {
                    m_tbxContent = new WebControls.Literal();
                    ((WebControls.Literal)m_tbxContent).Mode = LiteralMode.Encode;
                    pCell.Controls.Add((WebControls.Literal)m_tbxContent);
                }
                if (m_content != null)
                {
                    m_tbxContent.Text = m_content;
                }
                pRow.Controls.Add(pCell);
                pCell = new WebControls.TableCell();
                pCell.CssClass = "ice_details_lastcolumn";
                pRow.Controls.Add(pCell);
                m_tblObject.Controls.Add(pRow);
            }
            // In read-only mode there is no button row, so neither event can be raised.
            if (!ReadOnly)
            {
                WebControls.TableRow pRow = new WebControls.TableRow();
                WebControls.TableCell pCell = new WebControls.TableCell();
                pCell.CssClass = "ice_details_lastcolumn";
                pCell.ColumnSpan = 3;
                WebControls.Button pButton = new WebControls.Button();
                if (ButtonCaption == null)
                {
                    pButton.Text = WebTexts.Save;
                }
                else
                {
                    pButton.Text = ButtonCaption;
                }
                pButton.CssClass = "ice_input";
                pButton.Click += new EventHandler(Submit_Click);
                pCell.Controls.Add(pButton);
                // Cancel is offered only if it can do something: raise CancelButtonClicked or
                // redirect to a non-empty BackUrl.
                if (!String.IsNullOrEmpty(BackUrl) || CancelButtonClicked != null)
                {
                    pButton = new WebControls.Button();
                    pButton.Text = WebTexts.Cancel;
                    pButton.CssClass = "ice_input";
                    pButton.Click += new EventHandler(btnCancel_Click);
                    pCell.Controls.Add(pButton);
                }
                pRow.Controls.Add(pCell);

                m_tblObject.Controls.Add(pRow);
            }
            Controls.Add(m_tblObject);
            return;
        }
        /// <summary>
        /// The event takes precedence; BackUrl is used only when no handler is attached.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (CancelButtonClicked != null)
            {
                CancelButtonClicked(this, new ItemEventArgs());
            }
            else
            {
                Page.Response.Redirect(BackUrl);
            }
        }
        void Submit_Click(object sender, EventArgs e)
        {
            if (SubmitButtonClicked != null)
            {
                SubmitButtonClicked(this, new ItemEventArgs());
            }
        }
        /// <summary>
        /// The form is valid only if at least one address results from the owners checkbox plus the
        /// typed names. Any exception while resolving them also marks it invalid.
        /// </summary>
        void m_pEmailToValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            try
            {
                if (MailsToParties.Count > 0)
                {
                    args.IsValid = true;
                }
                else
                {
                    args.IsValid = false;
                }
            }
            catch
            {
                args.IsValid = false;
            }
        }

        /// <summary>
        /// Accepts the sender text only when UserManagementUtils.IsEmail approves it; an exception
        /// counts as invalid.
        /// </summary>
        void m_pEmailFromValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            try
            {
                if (UserManagementUtils.IsEmail(m_pTextBoxMailFrom.Text))
                {
                    args.IsValid = true;
                }
                else
                {
                    args.IsValid = false;
                }
            }
            catch
            {
                args.IsValid = false;
            }
        }

        /// <summary>
        /// Computed on first access and cached for the request, so it must first be read after
        /// posted checkbox and text values are loaded; later edits in the same request are ignored.
        /// </summary>
        List<MailAddress> m_aMails;
        public List<MailAddress> MailsToParties
        {
            get
            {
                if (m_aMails == null)
                {
                    m_aMails = GetMailsToParties(m_authLevel);
                }
                return m_aMails;
            }
        }

        /// <summary>
        /// Cached like m_aMails; both MailsToParties and UserParties build on it.
        /// </summary>
        Dictionary<string, IParty> m_pPartiesToDict;
        public Dictionary<String, IParty> PartiesToDict
        {
            get
            {
                if (m_pPartiesToDict == null)
                {
                    m_pPartiesToDict = GetParties(m_authLevel);
                }
                return m_pPartiesToDict;
            }
        }

        /// <summary>
        /// Rebuilt on every access from the cached PartiesToDict. Teams are expanded to their
        /// users, and every user appears once, keyed by Id, even when reached through several teams
        /// or named directly.
        /// </summary>
        public IUser[] UserParties
        {
            get
            {
                Dictionary<String, IUser> users = new Dictionary<string, IUser>();
                foreach (IParty pParty in PartiesToDict.Values)
                {
                    if (pParty is ITeam)
                    {
                        foreach (IUser pUser in DatabaseUtils.GetAllUsers((ITeam)pParty))
                        {
                            if (!users.ContainsKey(pUser.Id))
                            {
                                users.Add(pUser.Id, pUser);
                            }
                        }
                    }
                    else
                    {
                        if (!users.ContainsKey(pParty.Id))
                        {
                            // Any party that is not an ITeam is cast to IUser.
                            users.Add(pParty.Id, (IUser)pParty);
                        }
                    }
                }

                // Copies the deduplicated users into an array in the dictionary's enumeration
                // order.
                IUser[] ret = new IUser[users.Values.Count]; users.Values.CopyTo(ret, 0);

                return ret;
            }
        }
        /// <summary>
        /// Addresses come from UserParties, so team members are mailed individually. The
        /// authLevelRead argument is not used here.
        /// </summary>
        List<MailAddress> GetMailsToParties(int authLevelRead)
        {
            List<MailAddress> mails = UserManagementUtils.GetEmailAddresses(Repository, UserParties);

            return mails;
        }
        /// <summary>
        /// Collects recipients keyed by party name: the folder's authorized parties when the
        /// checkbox is ticked, then each name typed into the recipient box.
        /// </summary>
        Dictionary<String, IParty> GetParties(int authLevelRead)
        {
            Dictionary<String, IParty> parties = new Dictionary<string, IParty>();

            if (m_pCbxMailToOwners.Checked)
            {
                List<IParty> authorized = UserManagementUtils.GetAuthorizedParties(Repository, m_pFolder, authLevelRead);
                foreach (IParty party in authorized)
                {
                    parties.Add(party.Name, party);
                }
            }

            if (!string.IsNullOrEmpty(m_pTextBoxMailToParties.Text))
            {
                // "alice, bob,alice" splits into "alice", " bob" and "alice". Trimming gives
                // "alice", "bob", "alice", and the repeated "alice" is skipped by the key check
                // below.
                string[] aParties = m_pTextBoxMailToParties.Text.Split(",".ToCharArray());
                foreach (string sPartyName in aParties)
                {
                    string sCleanedPartyName = sPartyName.Trim();
                    // Names already present, whether owners or earlier entries, are not looked up
                    // again.
                    if (!parties.ContainsKey(sCleanedPartyName))
                    {
                        // A name that GetPartyByName cannot resolve, or that throws for any other
                        // reason, is skipped; it does not fail the whole list.
                        try
                        {
                            IParty pParty = Repository.GetPartyByName(sCleanedPartyName);
                            parties.Add(sCleanedPartyName, pParty);
                        }
                        catch (Exception err)
                        {
                            err.Touch();
                            continue;
                        }
                    }
                }
            }

            return parties;
        }
    }
}
