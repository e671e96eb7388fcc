/*
 * Carries to event handlers the id of the item an event concerns.
 */
using System;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.UI
{
    public class ItemEventArgs : EventArgs
    {
        #region member variables

        private string itemId;

        #endregion

        #region construction

        /// <summary>
        /// Leaves ItemId null; the property has no setter, so only the other constructor can supply
        /// an id.
        /// </summary>
        public ItemEventArgs()
        {
        }

        public ItemEventArgs(string itemId)
        {
            this.itemId = itemId;
        }

        #endregion

        #region properties

        public string ItemId
        {
            get
            {
                return itemId;
            }
        }

        #endregion
    }
}
