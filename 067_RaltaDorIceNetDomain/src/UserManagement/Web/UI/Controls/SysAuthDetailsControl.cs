/*
 * Shows one profile as a three-column form table, either editable with name and description boxes,
 * a button and two server-side validators, or read-only with plain text. The host sets Profile,
 * ButtonCaption and ReadOnly before child controls are built, because CreateChildControls reads
 * them once to fill the cells and decide which rows exist. In editable mode a button click is
 * passed on as ButtonClick, and the host then reads ProfileName and ProfileDescription. The
 * validators reject names starting with "System." and, for a profile without an id, names the
 * repository already knows.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain.Resources;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI.Controls
{
    /// <summary>
    /// A control that shows the contents of an IceNet systemauthorization in input form.
    /// </summary>
    public class SysAuthDetailsControl : IceNetCompositeControl, INamingContainer
    {
        /// <summary>
        /// Created only when ReadOnly is false; ProfileName and both validators read it.
        /// </summary>
        private TextBox m_profileNameBox;
        private TextBox m_profileDescrBox;
        private Button m_button;
        /// <summary>
        /// Null stands for a new profile: cells and boxes show empty text, and the exists validator
        /// runs its repository lookup.
        /// </summary>
        private IProfile m_profile;
        private string m_buttonCaption;
        private bool m_readonly = false;

        /// <summary>
        /// Shared width of both text boxes, 20 em.
        /// </summary>
        private Unit m_inputWidth = new Unit(20, UnitType.Em);

        /// <summary>
        /// Gets the profile name.
        /// </summary>
        /// <value>The profile name.</value>
        public string ProfileName
        {
            // Usable only after child controls were built with ReadOnly false, because only then
            // does the name box exist.
            get { return m_profileNameBox.Text; }
        }

        /// <summary>
        /// Gets the profile description.
        /// </summary>
        /// <value>The profile description.</value>
        public string ProfileDescription
        {
            get { return m_profileDescrBox.Text; }
        }

        /// <summary>
        /// Sets the profile. 
        /// </summary>
        /// <value>The profile.</value>
        public IProfile Profile
        {
            // The value is copied into the controls only inside CreateChildControls, so it must be
            // set before they are built.
            set { m_profile = value; }
        }

        /// <summary>
        /// Gets or sets the button caption.
        /// </summary>
        /// <value>The button caption.</value>
        public string ButtonCaption
        {
            get { return m_buttonCaption; }
            set { m_buttonCaption = value; }
        }

        /// <summary>
        /// Gets or sets whether this control is shows readonly data only. 
        /// </summary>
        /// <value><c>true</c> if represents read-only data; otherwise, <c>false</c>.</value>
        public bool ReadOnly
        {
            get { return m_readonly; }
            set { m_readonly = value; }
        }


        /// <summary>
        /// Occurs when the user has clicked on the button.
        /// </summary>
        public event EventHandler ButtonClick;

        /// <summary>
        /// Called by the ASP.NET page when the child controls have to be created.
        /// </summary>
        protected override void CreateChildControls()
        {
            Table table = new Table();
            table.Width = Width;
            TableBuilder.CssStyles styles = new TableBuilder.CssStyles();
            styles.RowCssClass = "ice_details";
            styles.TableCssClass = "ice_details";
            styles.CellCssClass = "ice_details";
            TableBuilder tableBuilder = new TableBuilder(table, Page.Request.RawUrl, styles);
            tableBuilder.NewRow();
            tableBuilder.NewCell();
            tableBuilder.CurrentCell.Controls.Add(new IceNetSpan(IceNetTexts.Profile, IceNetStyleClass.Bold));
            tableBuilder.NewCell();
            // The header row shows the current name in bold, or empty text when there is no
            // profile.
            tableBuilder.CurrentCell.Controls.Add(new IceNetSpan(m_profile == null ? "" : m_profile.Name, IceNetStyleClass.Bold));
            // Each row ends with an empty last-column cell, so every row keeps three columns.
            tableBuilder.NewCell().CssClass = ("ice_details_lastcolumn");
            // The editable name row exists only in edit mode; read-only mode shows the name in the
            // header alone.
            if (!m_readonly)
            {
                tableBuilder.NewRow();
                tableBuilder.NewCell(IceNetTexts.Name);
                m_profileNameBox = new TextBox();
                m_profileNameBox.CssClass = ("ice_input");
                m_profileNameBox.Width = m_inputWidth;
                if (m_profile != null)
                {
                    m_profileNameBox.Text = m_profile.Name;
                }
                tableBuilder.NewCell().Controls.Add(m_profileNameBox);
                tableBuilder.NewCell().CssClass = ("ice_details_lastcolumn");
            }

            tableBuilder.NewRow();
            tableBuilder.NewCell(IceNetTexts.Description);
            if (!m_readonly)
            {
                m_profileDescrBox = new TextBox();
                m_profileDescrBox.CssClass = ("ice_input");
                m_profileDescrBox.Width = m_inputWidth;
                m_profileDescrBox.Text = m_profile == null ? "" : m_profile.Description;
                tableBuilder.NewCell().Controls.Add(m_profileDescrBox);
            }
            else
            {
                // Read-only mode puts the description in as plain cell text instead of a box.
                tableBuilder.NewCell(m_profile == null ? "" : m_profile.Description);
            }
            tableBuilder.NewCell().CssClass = ("ice_details_lastcolumn");
            if (!m_readonly)
            {
                tableBuilder.NewRow();
                tableBuilder.NewCell();
                // The button row has one cell spanning all three columns.
                tableBuilder.CurrentCell.ColumnSpan = 3;
                m_button = new Button();
                m_button.CssClass = ("ice_input");
                m_button.Text = m_buttonCaption;
                m_button.Click += new EventHandler(m_button_Click);
                // A profile whose name starts with "System." can be shown, but the button is
                // disabled, so it cannot be submitted from here.
                if (m_profile != null && m_profile.Name.StartsWith("System."))
                {
                    m_button.Enabled = false;
                }
                tableBuilder.CurrentCell.Controls.Add(m_button);
            }
            Controls.Add(table);

            if (!m_readonly)
            {
                // Validators are added only in edit mode, since both read the name box.
                CustomValidator startsSValidator = new CustomValidator();
                startsSValidator.ID = ("aspSysAuthStartsSValidator");
                startsSValidator.ErrorMessage = ("<br/>" + SR.UserManagement_ProfileStartsWithSystem);
                // With client script off, both checks run only during server-side validation on
                // postback, and their result shows through Page.IsValid.
                startsSValidator.EnableClientScript = false;
                startsSValidator.Display = ValidatorDisplay.Dynamic;
                startsSValidator.CssClass = ("ice_text_error");
                // StartsWith here is case-sensitive: "System.Admin" fails, while "system.Admin"
                // passes.
                startsSValidator.ServerValidate += delegate(object source, ServerValidateEventArgs args)
                {
                    try
                    {
                        args.IsValid = (!m_profileNameBox.Text.StartsWith("System."));
                    }
                    catch (Exception ex)
                    {
                        // Any exception marks the input invalid instead of letting it propagate.
                        ExceptionUtils.Touch(ex);
                        args.IsValid = false;
                    }
                };
                Controls.Add(startsSValidator);

                CustomValidator existsValidator = new CustomValidator();
                existsValidator.ID = ("aspSysAuthExistsValidator");
                existsValidator.ErrorMessage = ("<br/>" + SR.UserManagement_ProfileAlreadyExists);
                existsValidator.EnableClientScript = false;
                existsValidator.Display = ValidatorDisplay.Dynamic;
                existsValidator.CssClass = ("ice_text_error");
                existsValidator.ServerValidate += delegate(object source, ServerValidateEventArgs args)
                {
                    try
                    {
                        args.IsValid = true;
                        // The duplicate check runs only for a new profile (null or empty Id), so
                        // saving an existing profile under its own name is not flagged.
                        if (m_profile == null || string.IsNullOrEmpty(m_profile.Id))
                        {
                            IProfile profile;
                            // Any profile already found under the typed name makes the input
                            // invalid.
                            if (Repository.TryGetProfileByName(m_profileNameBox.Text, out profile))
                            {
                                args.IsValid = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionUtils.Touch(ex);
                        args.IsValid = false;
                    }
                };
                Controls.Add(existsValidator);
            }
        }

        /// <summary>
        /// Relays the inner button click to ButtonClick, with this control as sender.
        /// </summary>
        private void m_button_Click(object sender, EventArgs e)
        {
            if (ButtonClick != null)
            {
                ButtonClick(this, e);
            }
        }
    }
}
