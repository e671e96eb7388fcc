/*
 * Event data naming the TabStripItem an action happened on; the item is set once in the
 * constructor and is read-only afterwards. It does not derive from EventArgs.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    /// <summary>
    /// TabStrip項目動作事件引數的類別
    /// </summary>
	public class TabStripItemEventArgs
	{
        private TabStripItem _pItem;

        /// <summary>
        /// TabStrip項目動作事件引數的初始化類別
        /// </summary>
        /// <param name="pItem">發生動作的TabStrip項目</param>
        public TabStripItemEventArgs(TabStripItem pItem)
		{
			_pItem = pItem;
		}

        /// <summary>
        /// 發生動作的TabStrip項目
        /// </summary>
        public TabStripItem Item
		{
			get
			{
				return _pItem;
			}
		}
	}
}
