/*
 * Event data naming an item by type and id, which stay read-only after construction, plus a
 * settable array of menu items.
 */
using System;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.UI.Menus
{
    public class MenuRequestEventArgs : EventArgs
    {
        private ItemType m_itemType;
        private ToolStripItem[] m_aItem;
        private string m_itemId;

        public MenuRequestEventArgs(ItemType itemType, string itemId)
        {
            m_itemType = itemType;
            m_itemId = itemId;
        }

        public ItemType ItemType
        {
            get { return m_itemType; }
        }

        public string ItemId
        {
            get { return m_itemId; }
        }
        
        /// <summary>
        /// Null until assigned, since the constructor never sets it; the only writable member.
        /// </summary>
        public ToolStripItem[] ToolStripMenuItems
        {
            get { return m_aItem; }
            set { m_aItem = value; }
        }
    }
}
