using System;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.Controls.Dialogs;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Party
{
    /// <summary>
    /// Represents the members control of a party displayed
    /// inside the details panel of the studio ui.
    ///
    /// The control implements the ContentBase and IContent interface.
    /// It is possible to attach the control to the string and the control
    /// will automatically retrieve the party information.
    /// </summary>
    [ItemDetailsContent(ItemType = ItemType.PARTY, Caching = true, MaximumHeight = 300, Priority = 1)]
    public partial class MembersControl : ContentBase, IContent
    {
        #region Private Member Variables

        /// <summary>
        /// Tree display for the members of the party.
        /// </summary>
        private TreeControl m_pTreeMembers;

        /// <summary>
        /// Holds the height value.
        /// </summary>
        private int m_heightRequired = -1;

        #endregion Private Member Variables

        #region Constructor

        /// <summary>
        /// Represents the members control of a party.
        /// </summary>
        public MembersControl(
            IDataService pService,
            string partyId,
            ItemType itemType) :
            base(
                pService,
                partyId,
                itemType)
        {
            // Initialize the member controls
            this.InitializeComponent();

            // Assign the l10n texts with the appropriate controls
            this.m_pLinkLabelAddMember.Text = CL10nHelper.L10n("ContextMenu.AddMember");
            this.m_pLinkLabelRemoveMember.Text = CL10nHelper.L10n("ContextMenu.RemoveMember");

            // Docking style
            this.Dock = DockStyle.Fill;

            // Create the member tree control
            this.m_pTreeMembers = new TreeControl(
                ItemId, 
                false, 
                this.GetAttributes(itemType).MaximumHeight);
            // The tree starts at the panel's designer size of 274 by 18. The panel is anchored on
            // all four sides.
            this.m_pTreeMembers.Size = this.m_pPanelMembers.Size;
            // The tree is hosted inside the panel, so its height can grow past the panel's.
            // UpdateContent measures that difference.
            this.m_pPanelMembers.Controls.Add(
                this.m_pTreeMembers);
        }

        /// <summary>
        /// Represents the members control of a party
        /// used by the designer.
        /// </summary>
        public MembersControl()
        {
            // Initialize the member controls
            this.InitializeComponent();

            // Assign the l10n texts with the appropriate controls
            this.m_pLinkLabelAddMember.Text = CL10nHelper.L10n("ContextMenu.AddMember");
            this.m_pLinkLabelRemoveMember.Text = CL10nHelper.L10n("ContextMenu.RemoveMember");
        }

        #endregion Constructor

        #region Implementation of IContentControl

        /// <summary>
        /// Redraws the contents of the control with updated values.
        /// </summary>
        public bool UpdateContent()
        {
            // SuspendLayout runs inside the try, so the finally resumes layout on every path,
            // including each early false return.
            try
            {
                // Stop layouting the form
                this.SuspendLayout();

                // Get the area's parties owned by the party
                PartyInfo[] parties;

                // Get the party info
                PartyInfo info;

                // Get the party info from the service. 
                // Return false if the method cannot 
                // find the party.
                if (Service.PartyGetInfo(
                    ItemId,
                    out info) == false)
                {
                    // When the party is not found, the tree and HeightRequired keep their previous
                    // state.
                    return false;
                }

                // Are we an area or a group?
                if (info.PartyType == PartyType.GROUP || info.PartyType == PartyType.AREA)
                {
                    // Get the parties from the service. 
                    // Return false if the method cannot find the parties.
                    if (Service.PartyGetList(
                        PartyRole.SPECIALIZATION,
                        ItemId,
                        out parties) == false)
                    {
                        // Only GROUP and AREA parties reach this point. Any other type falls
                        // through to return false and leaves HeightRequired unchanged.
                        return false;
                    }

                    // Clear the tree nodes
                    this.m_pTreeMembers.ClearNodes();

                    // Attempt to display the parties
                    if (this.m_pTreeMembers.DisplayParties(
                        parties) == false)
                    {
                        // When the tree cannot show the list, HeightRequired keeps its previous
                        // value.
                        return false;
                    }

                    // Register the changed height
                    this.m_heightRequired = this.Height +
                        this.m_pTreeMembers.Height -
                        this.m_pPanelMembers.Height;

                    // Break
                    return true;
                }

                // Return failure
                return false;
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
                // For example, a control of height 56 with a panel of 18 and a tree grown to 150
                // gives 56 + 150 - 18 = 188. The value stays -1 until the first successful load.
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
                // The expander title comes from the localized texts.
                return CL10nHelper.L10n("ItemDetails.Members");
            }
        }

        #endregion Implementation of IContentControl

        #region Events

        /// <summary>
        /// Removal is handled entirely by the tree. This control makes no service call and does not
        /// recompute HeightRequired.
        /// </summary>
        private void m_pLinkLabelRemoveMember_LinkClicked(
            object sender,
            LinkLabelLinkClickedEventArgs e)
        {
            // Exclude the user
            this.m_pTreeMembers.ExcludeUser();
        }

        /// <summary>
        /// Adding members goes through the include dialog rather than the tree.
        /// </summary>
        private void m_pLinkLabelAddMember_LinkClicked(
            object sender,
            LinkLabelLinkClickedEventArgs e)
        {
            // Include the user
            this.IncludeUsers();
        }

        #endregion Events

        #region Private Implementation

        /// <summary>
        /// Includes the selected user card in the
        /// selected group paty.
        /// </summary>
        private void IncludeUsers()
        {
            // Errors from the dialog or the tree are shown in a message box instead of being
            // thrown. Cancelling the dialog leaves the tree as it is. ClearNodes is not called
            // here.
            try
            {
                // Create the include dialog
                UsersIncludeDialog dlg = new UsersIncludeDialog(
                    ItemId);

                // Display the dialog
                if (dlg.ShowDialog() ==
                    DialogResult.OK)
                {
                    // Attempt to display the parties
                    m_pTreeMembers.DisplayParties(
                        dlg.SelectedParties.ToArray());
                }
            }
            catch (ServiceErrorException ex)
            {
                // Show the message box
                MessageBox.Show(
                    "Can't include user: " +
                    ex.ServiceResult["ErrorMessage"].ToString(),
                    "Server error:");
            }
            catch (Exception ex)
            {
                // Show the message box
                MessageBox.Show(
                    "Can't include user: " +
                    ex.Message,
                    "Unexpected error:");
            }
        }

        #endregion Private Implementation

    }
}
