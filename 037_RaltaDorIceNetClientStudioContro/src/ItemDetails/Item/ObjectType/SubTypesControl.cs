/*
 * Shows the sub-types of an object type as a tree inside a panel. The constructor places a
 * TreeControl in the panel at the panel's size. UpdateContent fetches the object type's details
 * from the data service and refills the tree with the sub-type list. It then derives from the
 * tree's resulting height how tall this control needs to be, which HeightRequired returns.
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
    /// SubTypesControl
    /// </summary>
    [ItemDetailsContent(ItemType = ItemType.OBJECT_TYPE, Collapsed = true, Caching = true, MaximumHeight = 200, Priority = 2)]
    public partial class SubTypesControl : ContentBase, IContent
    {

        #region Members

        private TreeControl m_pTreeSubTypes;
        /// <summary>
        /// Stays -1 until UpdateContent succeeds once; a failed update keeps the last value.
        /// </summary>
        private int m_heightRequired = -1;

        #endregion

        #region Initialization

        /// <summary>
        /// SubTypesControl
        /// </summary>
        /// <param name="pService"></param>
        /// <param name="objectTypeId"></param>
        /// <param name="itemType"></param>
        public SubTypesControl(IDataService pService, string objectTypeId, ItemType itemType)
            : base(pService, objectTypeId, itemType)
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
            // The tree gets the maximum height from the item type's attributes and starts at the
            // panel's size.
            m_pTreeSubTypes = new TreeControl(pService, GetAttributes(itemType).MaximumHeight)
            {
                Size = m_pPanelSubTypes.Size,
            };
            m_pPanelSubTypes.Controls.Add(m_pTreeSubTypes);
        }

        /// <summary>
        /// SubTypesControl
        /// </summary>
        public SubTypesControl()
        {
            InitializeComponent();
        }

        #endregion

        #region IContent

        /// <summary>
        /// UpdateContent
        /// </summary>
        /// <returns></returns>
        public bool UpdateContent()
        {
            try
            {
                SuspendLayout();
                // Only the second out value, the sub-type list, is used; on failure the tree keeps
                // its earlier nodes because clearing comes after this check.
                if (!Service.ObjTypeGetDetails(ItemId, false, out var _, out var subTypeInfos, out _))
                {
                    return false;
                }
                m_pTreeSubTypes.ClearNodes();
                if (!m_pTreeSubTypes.DisplayObjectTypes(subTypeInfos))
                {
                    return false;
                }
                UpdateBounds();
                // Control height plus the tree's growth beyond the panel, which keeps the panel's
                // margins: with the designer sizes of 30 and 24 and a tree of 124, the result is
                // 30 + 124 - 24 = 130.
                m_heightRequired = Height + m_pTreeSubTypes.Height - m_pPanelSubTypes.Height;
                return true;
            }
            catch
            {
            }
            finally
            {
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
        public string Title => CL10nHelper.L10n("ItemDetails.SubTypes");

        #endregion
    }
}
