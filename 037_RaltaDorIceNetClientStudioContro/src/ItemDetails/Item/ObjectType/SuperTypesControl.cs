/*
 * Shows the super-types of an object type as a tree in a panel, in the same way as the sub-types
 * view but reading the first list returned by the object-type details call. The constructor sizes
 * a TreeControl to the panel. UpdateContent clears and refills the tree and stores the height the
 * control needs, which HeightRequired returns.
 */
#region Using directives

using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;

#endregion

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.ObjectType
{
    /// <summary>
    /// SuperTypesControl
    /// </summary>
    [ItemDetailsContent(ItemType = ItemType.OBJECT_TYPE, Caching = true, MaximumHeight = 200, Priority = 1)]
    public partial class SuperTypesControl : ContentBase, IContent
    {
        #region Members

        private TreeControl m_pTreeSuperTypes;
        private int m_heightRequired = -1;

        #endregion

        #region Initialization

        /// <summary>
        /// SuperTypesControl
        /// </summary>
        public SuperTypesControl(IDataService pService, string objectTypeId, ItemType itemType)
            : base(pService, objectTypeId, itemType)
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
            m_pTreeSuperTypes = new TreeControl(pService, GetAttributes(itemType).MaximumHeight)
            {
                Size = m_pPanelSuperTypes.Size,
            };
            m_pPanelSuperTypes.Controls.Add(m_pTreeSuperTypes);
        }

        /// <summary>
        /// SuperTypesControl
        /// </summary>
        public SuperTypesControl()
        {
            InitializeComponent();
        }

        #endregion

        #region IContent

        /// <summary>
        /// UpdateContent
        /// </summary>
        public bool UpdateContent()
        {
            try
            {
                SuspendLayout();
                // Uses only the first out value, the super-type list; a false result returns
                // before the tree is cleared, so the old nodes stay.
                if (!Service.ObjTypeGetDetails(ItemId, false, out var superTypeInfos, out var _, out _))
                {
                    return false;
                }
                m_pTreeSuperTypes.ClearNodes();
                if (!m_pTreeSuperTypes.DisplayObjectTypes(superTypeInfos))
                {
                    return false;
                }
                // Refreshes the bounds so that Height reflects the current size before it is used
                // below.
                UpdateBounds();
                // With the designer sizes of 30 for the control and 23 for the panel, a tree of
                // 123 gives 30 + 123 - 23 = 130.
                m_heightRequired = Height + m_pTreeSuperTypes.Height - m_pPanelSuperTypes.Height;
                return true;
            }
            catch
            {
            }
            finally
            {
                // Pairs with SuspendLayout on every path, including the early returns and a
                // swallowed exception.
                ResumeLayout();
            }
            return false;
        }

        /// <summary>
        /// HeightRequired
        /// </summary>
        public int HeightRequired => m_heightRequired;

        /// <summary>
        /// Title
        /// </summary>
        public string Title => CL10nHelper.L10n("ItemDetails.SuperTypes");

        #endregion
    }
}
