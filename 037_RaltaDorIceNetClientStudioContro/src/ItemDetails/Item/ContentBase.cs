using System;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item
{
    /// <summary>
    /// Base of the item detail panels ([ItemDetailsContent] classes): the service, the item shown and
    /// its kind, and the panel's attributes for that kind. The panels give their own title, height
    /// and content update (IContent).
    /// </summary>
    public class ContentBase : UserControl
    {
        public ContentBase()
        {
        }

        public ContentBase(IDataService pService, string itemId, ItemType itemType)
        {
            Service = pService;
            ItemId = itemId;
            ItemType = itemType;
        }

        public IDataService Service { get; private set; }
        public string ItemId { get; private set; }
        public ItemType ItemType { get; private set; }

        /// <summary>
        /// Raised when the panel wants the details control to update its content (and height).
        /// </summary>
        public event EventHandler ForceUpdateContent;

        protected void OnForceUpdateContent()
        {
            ForceUpdateContent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The [ItemDetailsContent] attribute of this panel class for the item kind, or null.
        /// </summary>
        public ItemDetailsContentAttribute GetAttributes(ItemType itemType)
        {
            foreach (ItemDetailsContentAttribute attribute in GetType().GetCustomAttributes(typeof(ItemDetailsContentAttribute), true))
                if (attribute.ItemType == itemType)
                    return attribute;
            return null;
        }

        public bool DefinesAttributesFor(ItemType itemType)
        {
            return GetAttributes(itemType) != null;
        }
    }

    /// <summary>
    /// Base of the tree lists inside the item detail panels: a tree list no higher than its panel
    /// allows (MaximumHeight), whose wanted height follows its nodes.
    /// </summary>
    public class ContentTreeListBase : DevExpress.XtraTreeList.TreeList
    {
        public int MaximumHeight { get; set; } = 200;

        /// <summary>The rows the list is at least high enough for, even with fewer nodes.</summary>
        public int MinRowsCount { get; set; }

        /// <summary>
        /// The height that shows all visible nodes, at most MaximumHeight.
        /// </summary>
        public int HeightRequired
        {
            get
            {
                int height = ViewInfo.ColumnPanelHeight + 2 * ViewInfo.BorderSize.Height;
                int rows = 0;
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in Nodes)
                {
                    height += ViewInfo.GetTotalNodeHeight(node);
                    rows++;
                }
                // An empty list keeps its rows too (a tree view's row: font height + 3), or nodes
                // added later find no room.
                if (rows < MinRowsCount)
                    height += (MinRowsCount - rows) * (rows > 0 ? ViewInfo.GetTotalNodeHeight(Nodes[0]) : Font.Height + 3);
                return Math.Min(height, MaximumHeight);
            }
        }

        /// <summary>
        /// Sets the height to HeightRequired.
        /// </summary>
        public void FitHeightToContent()
        {
            Height = HeightRequired;
        }
    }
}
