#region Using Directives

using RaltaDor.IceNet.Web.Resources;
using System.Data.Common;
using System.Drawing.Design;
using RaltaDor.IceNet.Web.UI;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Sdk.Database;
using RaltaDor.IceNet.Sdk.Utils;

#endregion

namespace RaltaDor.IceNet.Web.Portal.UI.Controls
{
    /// <summary>
    /// User-control counterpart of PortletEditControl, which the edit frame can load from
    /// ControlSource.
    /// </summary>
    public class PortletEditUserControl : PortletUserControl, IPortletEditControl
    {
        #region Private Fields
        /// <summary>
        /// Edit mode flag.
        /// </summary>
        private bool editMode;

        /// <summary>
        /// Back button url.
        /// </summary>
        private string backUrl;

        /// <summary>
        /// Disables header link creation
        /// </summary>
        private bool? forceDisableHeaderEditLink;
        #endregion

        #region Public Properties
        /// <summary>
        /// Flag indicating that this control is running in edit mode. In edit mode, the writers have
        /// to manipulate the current value of the portlet.
        /// </summary>
        public bool EditMode
        {
            get { return editMode; }
            set { editMode = value; }
        }

        /// <summary>
        /// URL to navigate for returning to the previous page.
        /// </summary>
        public string BackUrl
        {
            get { return backUrl; }
            set { backUrl = value; }
        }

        /// <summary>
        /// Indicates if the header link creation should be disabled.
        /// </summary>
        public virtual bool ForceDisableHeaderEditLink
        {
            // When the value has never been set, the header edit link is left enabled.
            get { return forceDisableHeaderEditLink.HasValue ? forceDisableHeaderEditLink.Value : false; }
            set { forceDisableHeaderEditLink = value; }
        }
        #endregion
    }
}
