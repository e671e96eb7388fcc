using System;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.PolicyClass
{
    /// <summary>
    /// Represents the properties control of a policy class displayed
    /// inside the details panel of the studio ui.
    ///
    /// The control implements the ContentBase and IContent interface.
    /// It is possible to attach the control to the string and the control
    /// will automatically retrieve the service information.
    /// </summary>
    [ItemDetailsContent(ItemType = ItemType.POLICYCLASS, Priority = 0)]
    public partial class PropertiesControl : ContentBase, IContent
    {
        #region Private Member Variables

        /// <summary>
        /// Holds the height value.
        /// </summary>
        private int m_heightRequired = -1;

        /// <summary>
        /// Holds a backup of policy class string
        /// attached to the control.
        /// </summary>
        private PolicyClassInfo m_sBackup;

        #endregion Private Member Variables

        #region Constructor

        /// <summary>
        /// Represents the properties control of a policy class.
        /// </summary>
        public PropertiesControl(
            IDataService pService,
            string policyClassId, 
            ItemType itemType) :
            base(
                pService,
                policyClassId, 
                itemType)
        {
            // Initialize the member controls
            this.InitializeComponent();

            // Docking style
            this.Dock = DockStyle.Fill;

            // Assign the l10n texts with the appropriate controls
            this.m_pLabelID.Text = CL10nHelper.L10n("General.Id") + ":";
            // The localized texts replace the designer's default label texts, and each gets a
            // trailing colon. Only this constructor sets them, so the designer constructor keeps
            // the designer texts.
            this.m_pLabelName.Text = CL10nHelper.L10n("General.Name") + ":";
            this.m_pLabelDisplayName.Text = CL10nHelper.L10n("General.DisplayName") + ":";
            this.m_pLabelDescription.Text = CL10nHelper.L10n("General.Description") + ":";
        }

        /// <summary>
        /// Intercept some keyboard presses.
        /// </summary>
        protected override bool ProcessCmdKey(
            ref Message msg, 
            Keys keyData)
        {
            // Ctrl + S - save the description
            if (keyData == ((Keys)(Keys.Control | Keys.S)))
            {
                // Ctrl+S saves all three fields, not only the description. The handler never reads
                // its sender, so passing null is fine.
                this.ButtonSubmit_Click(
                    null, 
                    EventArgs.Empty);

                // Returning true marks the key as handled, so the focused text box, including the
                // multiline description, never receives it.
                return true;
            }

            // Every other key goes through the normal command key processing.
            return base.ProcessCmdKey(
                ref msg, 
                keyData);
        }

        /// <summary>
        /// Represents the properties control of a policy class
        /// used by the designer.
        /// </summary>
        public PropertiesControl()
        {
            // Initialize the member controls
            this.InitializeComponent();
        }

        #endregion Constructor

        #region Implementation of IContentControl

        /// <summary>
        /// Redraws the contents of the control with updated values.
        /// </summary>
        public bool UpdateContent()
        {
            // SuspendLayout runs inside the try, so the finally resumes layout on every path,
            // including the early false return. Any exception while loading is reported as false
            // instead of being thrown.
            try
            {
                // Stop layouting the form
                this.SuspendLayout();

                // Declare a new policy class info object
                PolicyClassInfo sInfo;

                // Get the policy class info from the service. 
                // Return false if the method cannot 
                // find the policy class.
                if (Service.PolicyClassGetById(
                    ItemId,
                    out sInfo) == false)
                {
                    // When the service cannot find the policy class, the text boxes and the backup
                    // keep their previous values.
                    return false;
                }

                // Assign the properties to the appropriate member controls
                this.m_pTextBoxID.Text = ItemId;
                // These text boxes, together with m_sBackup set below, make up the saved state
                // that the Leave handlers compare against. Setting Text here does not raise Leave,
                // so loading never triggers a save.
                this.m_pTextBoxName.Text = sInfo.Name;
                this.m_pTextBoxDisplayName.Text = sInfo.DisplayName;
                this.m_pTextBoxDescription.Text = sInfo.Description;

                // Back up the policy class info object
                this.m_sBackup = sInfo;

                // Cache the ideal height of the control
                this.m_heightRequired = this.Height;

                // Return sucess
                return true;
            }
            catch
            {
                // Return failure
                return false;
            }
            finally
            {
                // Continue layouting the form
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Property of the required height for this control.
        /// </summary>
        public int HeightRequired
        {
            get
            {
                // This stays -1 until UpdateContent succeeds. After that it holds the control's
                // height at load time, because this layout does not grow with its data.
                return m_heightRequired;
            }
        }

        /// <summary>
        /// Title of the content expander.
        /// </summary>
        public string Title
        {
            get
            {
                // The expander title comes from the localized texts, not from the policy class.
                return CL10nHelper.L10n("ItemDetails.Properties");
            }
        }

        #endregion Implementation of IContentControl

        #region Private Implementation

        /// <summary>
        /// Change the description of the policy class.
        /// </summary>
        private void TextBoxDescription_Leave(
            object sender,
            EventArgs e)
        {
            // Get the textbox control
            TextBox pTextBox = (TextBox)sender;

            // Any exception restores only the description box to the last saved value. The name
            // and display name boxes keep whatever text they have.
            try
            {
                // Has the description been edited?
                if (pTextBox.Text != m_sBackup.Description)
                {
                    // Copy the object
                    PolicyClassInfo update = m_sBackup;

                    // Edit the string
                    update.Description = pTextBox.Text;
                    // The other two boxes' current text is sent too, so their unsaved edits are
                    // saved along with the description. When the update returns false, the backup
                    // stays unchanged, so the next Leave tries again.
                    update.Name = m_pTextBoxName.Text;
                    update.DisplayName = m_pTextBoxDisplayName.Text;

                    // Update the policy class
                    if (Service.PolicyClassUpdate(
                        update) == false)
                    {
                        // Break
                        return;
                    }

                    // Backup the change
                    m_sBackup = update;
                }
            }
            catch
            {
                // Recover the previous description
                pTextBox.Text = m_sBackup.Description;
            }
        }

        /// <summary>
        /// Saves the properties to the policy class string.
        /// </summary>
        private void ButtonSubmit_Click(
            object sender,
            EventArgs e)
        {
            // The button stays disabled while the update runs. The finally re-enables it on every
            // path, including the early return when the update fails.
            try
            {
                // Disable the button to avoid spamming
                m_pButtonSubmit.Enabled = false;

                // Copy the backup object
                PolicyClassInfo update = m_sBackup;

                // Edit the appropriate fields
                update.Name = m_pTextBoxName.Text;
                update.DisplayName = m_pTextBoxDisplayName.Text;
                // Unlike the Leave handlers, this sends all three fields without comparing them to
                // the backup first.
                update.Description = m_pTextBoxDescription.Text;

                // Update the policy class string
                if (Service.PolicyClassUpdate(
                    update) == false)
                {
                    // Break
                    return;
                }

                // Backup the changes
                m_sBackup = update;
            }
            catch (ServiceErrorException ex)
            {
                // Recover the other state
                m_pTextBoxDescription.Text = m_sBackup.Description;
                // On a service error, all three boxes revert to the last saved values, so any
                // unsaved edits are lost. The message text comes from the ErrorMessage entry of
                // the service result.
                m_pTextBoxDisplayName.Text = m_sBackup.DisplayName;
                m_pTextBoxName.Text = m_sBackup.Name;

                // Show the message box 
                MessageBox.Show(
                    "Can't delete the qualification: " +
                    ex.ServiceResult["ErrorMessage"].ToString(),
                    "Server error:");
            }
            catch (Exception ex)
            {
                // Recover the other state
                m_pTextBoxDescription.Text = m_sBackup.Description;
                // Any other exception reverts the boxes the same way and shows the exception's own
                // message.
                m_pTextBoxDisplayName.Text = m_sBackup.DisplayName;
                m_pTextBoxName.Text = m_sBackup.Name;

                // Show the message box
                MessageBox.Show(
                    "Can't delete the qualification: " +
                    ex.Message,
                    "Unexpected error:");
            }
            finally
            {
                // Enable the button
                m_pButtonSubmit.Enabled = true;
            }
        }

        #endregion Private Implementation

        #region Events

        /// <summary>
        /// The service is called only when the name differs from the last saved name. Moving focus
        /// without editing sends nothing.
        /// </summary>
        private void m_pTextBoxName_Leave(
            object sender,
            EventArgs e)
        {
            // Get the textbox control
            TextBox pTextBox = (TextBox)sender;

            // Any exception restores only the name box. The other boxes keep their current text.
            try
            {
                // Has the name been edited?
                if (pTextBox.Text != m_sBackup.Name)
                {
                    // Copy the object
                    PolicyClassInfo update = m_sBackup;

                    // Edit the string
                    update.Name = pTextBox.Text;
                    // The current display name and description text is sent as well, so unsaved
                    // edits in those boxes are saved together with the name.
                    update.DisplayName = m_pTextBoxDisplayName.Text;
                    update.Description = m_pTextBoxDescription.Text;

                    // Update the policy class
                    if (Service.PolicyClassUpdate(
                        update) == false)
                    {
                        // Break
                        return;
                    }

                    // Backup the change
                    m_sBackup = update;
                }
            }
            catch
            {
                // Recover the previous name
                pTextBox.Text = m_sBackup.Name;
            }
        }

        /// <summary>
        /// The service is called only when the display name differs from the last saved display
        /// name.
        /// </summary>
        private void m_pTextBoxDisplayName_Leave(
            object sender,
            EventArgs e)
        {
            // Get the textbox control
            TextBox pTextBox = (TextBox)sender;

            // Any exception restores only the display name box to the last saved value.
            try
            {
                // Has the display name been edited?
                if (pTextBox.Text != m_sBackup.DisplayName)
                {
                    // Copy the object
                    PolicyClassInfo update = m_sBackup;

                    // Edit the string
                    update.DisplayName = pTextBox.Text;
                    // The current name and description text is sent as well, so unsaved edits
                    // there are saved together with the display name.
                    update.Name = m_pTextBoxName.Text;
                    update.Description = m_pTextBoxDescription.Text;

                    // Update the policy class
                    if (Service.PolicyClassUpdate(
                        update) == false)
                    {
                        // Break
                        return;
                    }

                    // Backup the change
                    m_sBackup = update;
                }
            }
            catch
            {
                // Recover the previous display name
                pTextBox.Text = m_sBackup.DisplayName;
            }
        }

        #endregion Events

    }
}
