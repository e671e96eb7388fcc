using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Party
{
    /// <summary>
    /// Represents the memberships control of a party displayed
    /// inside the details panel of the studio ui.
    ///
    /// The control implements the ContentBase and IContent interface.
    /// It is possible to attach the control to the string and the control
    /// will automatically retrieve the party information.
    /// </summary>
    [ItemDetailsContent(ItemType = ItemType.PARTY, Collapsed = false, Caching = true, MaximumHeight = 200, Priority = 2)]
    public partial class MembershipsControl : ContentBase, IContent
    {
        #region Private Member Variables

        /// <summary>
        /// Tree display for the members of the party.
        /// </summary>
        private TreeControl m_pTreeMemberships;

        /// <summary>
        /// Holds the height value.
        /// </summary>
        private int m_heightRequired = -1;

        #endregion Private Member Variables

        #region Constructor

        /// <summary>
        /// Represents the memberships control of a party.
        /// </summary>
        public MembershipsControl(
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

            // Docking style
            this.Dock = DockStyle.Fill;

            // Create the member tree control
            this.m_pTreeMemberships = new TreeControl(
                ItemId, 
                true, 
                this.GetAttributes(itemType).MaximumHeight);
            // The tree starts at the panel's designer size of 274 by 24.
            this.m_pTreeMemberships.Size = this.m_pPanelMemberships.Size;
            // The tree is hosted inside the panel, so its height can grow past the panel's.
            // UpdateContent measures that difference.
            this.m_pPanelMemberships.Controls.Add(
                this.m_pTreeMemberships);
        }

        /// <summary>
        /// Represents the memberships control of a party
        /// used by the designer.
        /// </summary>
        public MembershipsControl()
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
            // SuspendLayout runs inside the try, so the finally resumes layout on every path.
            // Unlike the members panel, there is no check on the party type here.
            try
            {
                // Stop layouting the form
                this.SuspendLayout();

                // Get the areas owned by the party
                PartyInfo[] parties;

                // Get the parties from the service. 
                // Return false if the method cannot find the party.
                if (Service.PartyGetList(
                    PartyRole.GENERALIZATION,
                    ItemId,
                    out parties) == false)
                {
                    // Memberships are listed with the GENERALIZATION role, while the members panel
                    // uses SPECIALIZATION.
                    return false;
                }

                // Clear the tree nodes
                this.m_pTreeMemberships.ClearNodes();

                // Attempt to display the parties
                if (this.m_pTreeMemberships.DisplayParties(
                    parties) == false)
                {
                    // When the tree cannot show the list, HeightRequired keeps its previous value.
                    return false;
                }

                // Register the chanted height
                this.m_heightRequired = this.Height +
                    this.m_pTreeMemberships.Height -
                    this.m_pPanelMemberships.Height;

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
                // For example, a control of height 30 with a panel of 24 and a tree grown to 120
                // gives 30 + 120 - 24 = 126. The value stays -1 until the first successful load.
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
                return CL10nHelper.L10n("ItemDetails.Memberships");
            }
        }

        #endregion Implementation of IContentControl
    }
}
