#region Using Directives

using RaltaDor.IceNet.Web.Resources;
using System.Collections.Generic;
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
    /// Base for code-built portlets. Page, portlet and data are loaded lazily from the Ids when
    /// they are not assigned directly.
    /// </summary>
    public class PortletControl : IceNetWebControl, IPortletControl
    {
        #region Private Fields
        /// <summary>
        /// The PortalPage Id.
        /// </summary>
        private string portletsPageId;

        /// <summary>
        /// The PortletId for the requested portlet.
        /// </summary>
        private string portletId;
        
        /// <summary>
        /// The PortalPageInfo for our current portletspage.
        /// </summary>
        private PageInfo portletsPageInfo;
        
        /// <summary>
        /// The requested portlets PortletInfo.
        /// </summary>
        private PortletInfo portlet;
        
        /// <summary>
        /// The Portlet data.
        /// </summary>
        private List<PortletDataInfo> portletData;

        /// <summary>
        /// DatabaseProvider used to load and save portal related stuff.
        /// </summary>
        private readonly PortalDatabase portalDatabase;
        #endregion

        #region Public Properties

        /// <summary>
        /// Current PortalPage Id.
        /// </summary>
        public string PortletsPageId
        {
            get { return portletsPageId; }
            set { portletsPageId = value; }
        }

        /// <summary>
        /// Id of the portlet to handle.
        /// </summary>
        public string PortletId
        {
            get { return portletId; }
            set { portletId = value; }
        }

        /// <summary>
        /// The PortalPageInfo object which portlets are rendered.
        /// </summary>
        public PageInfo PortletsPageInfo
        {
            get 
            {
				// An assigned PageInfo with a non-null Id is used as is; otherwise the page is
				// fetched by PortletsPageId on every read until a fetch returns a non-null Id.
				if (this.portletsPageInfo.Id == null)
				{
					// set page info by control property value
					this.portletsPageInfo = this.PortalDatabase.GetPage(this.portletsPageId);
				}
				return this.portletsPageInfo; 
			}
            set { this.portletsPageInfo = value; }
        }
        
        /// <summary>
        /// The PortletInfo object which content is used.
        /// </summary>
        public PortletInfo Portlet
        {
            get 
            {
				// Same rule as the page: the portlet is fetched by PortletId only while the held
				// value has a null Id.
				if (this.portlet.Id == null)
				{
					// set portlet info by control property value
					this.portlet = this.PortalDatabase.GetPortlet(this.portletId);
				}
				return portlet; 
			}
            set { portlet = value; }
        }
        
        /// <summary>
        /// The list of available Portletdata objects for the user selected in IceNetWebControl property.
        /// </summary>
        public List<PortletDataInfo> PortletData
        {
            get 
            {
				// Data is loaded for the current IceNet user and cached after the first read;
				// assigning null forces a reload on the next read.
				if (this.portletData == null)
				{
					this.portletData = this.PortalDatabase.GetPortletDataByUser(IceNetUserName, this.portletId);
				}
				return this.portletData; 
			}
            set { this.portletData = value; }
        }

        /// <summary>
        /// The portalDatabase instance used to load/save portlet data
        /// </summary>
        public PortalDatabase PortalDatabase
        {
            get { return portalDatabase; }
        }
        #endregion

        #region PortletControl Construction
        /// <summary>
        /// Constructor
        /// </summary>
        public PortletControl()
            : base()
        {
            // The provider is created once per instance from Repository, which must be usable at
            // construction time.
            portalDatabase = new PortalDatabase(Repository);
        }
        #endregion
    }
}
