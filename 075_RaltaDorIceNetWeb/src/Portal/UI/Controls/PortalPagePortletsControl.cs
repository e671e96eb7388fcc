#region Using Directives

using RaltaDor.IceNet.Web.Resources;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing.Design;  
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Sdk.Database;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;

#endregion

namespace RaltaDor.IceNet.Web.Portal.UI.Controls
{
    /// <summary>
    /// Delegate object wich handles the Portlets of a Portal-Page. It takes care of layouting the portlets,
    /// loading the portlet controls from the database etc....
    /// </summary>
    public class PortalPagePortletsControl : IceNetWebControl, INamingContainer
    {
        #region Private Fields

        /// <summary>
        /// DatabaseProvider used to load and save portal related stuff.
        /// </summary>
        private readonly PortalDatabase portalDatabase;

        /// <summary>
        /// Since we don't know when the PortletsPageInfo property will be initialized, a child controls may exists (which use it) and
        /// may not get the intialized property. So we have to manage this ourself.
        /// </summary>
        private PageInfo portletsPageInfo;

        /// <summary>
        /// Width of left column in percentage.
        /// </summary>
        private readonly static int COL_WIDTH = 30;
		
		/// <summary>Absolute URL to page to edit portlets.</summary>
        public string EditPortletUrl;

        /// <summary>
        /// LeftColumn for smaller portlets.
        /// </summary>
        private TableCell leftColumn;

        /// <summary>
        /// RightColumn for large portlets.
        /// </summary>
        private TableCell rightColumn;
        #endregion

        #region Public Properties

        /// <summary>
        /// The PortalPageInfo object which portlets are rendered.
        /// </summary>
        public PageInfo PortletsPageInfo
        {
            get { return portletsPageInfo; }
            set { portletsPageInfo = value; }
        }
        #endregion

        #region PortalPagePortletsControl Construction

        /// <summary>
        /// The database provider is built here from Repository, so Repository must already be
        /// usable when the control is constructed, before any property is set.
        /// </summary>
        public PortalPagePortletsControl()
            : base()
        {
            portalDatabase = new PortalDatabase(Repository);

            // Register event handler
            this.Load += new EventHandler(PortalPagePortletsControl_Load);
        }
        #endregion

        /// <summary>
        /// Create all child controls that represent the portlets.
        /// </summary>
        protected override void CreateChildControls()
        {
            // PageInfo is a value type here, so a page that was never assigned is detected by its
            // null Id rather than by a null reference.
            if (portletsPageInfo.Id == null)
            {
                // When no page is set, this message is the only child control and both columns
                // stay null, so nothing else may touch leftColumn or rightColumn on this path.
                this.Controls.Add(new LiteralControl("PortletsPageInfo property not set"));
                return;
            }

            Table portletTable = new Table();
            portletTable.CellPadding = 0;
            portletTable.CellSpacing = 0;
            portletTable.CssClass = "ice_portlet_wrapper";

            TableRow tableRow = new TableRow();

            this.leftColumn = new TableCell();
            this.leftColumn.CssClass = "ice_portlet_wrapper";
            // The left column gets COL_WIDTH percent and the right column the rest; with 30 the
            // split is 30% and 70%.
            this.leftColumn.Width = Unit.Percentage(COL_WIDTH);
            tableRow.Controls.Add(this.leftColumn);
            
            this.rightColumn = new TableCell();
            this.rightColumn.CssClass = "ice_portlet_wrapperlastcolumn";
            tableRow.Controls.Add(this.rightColumn);
            this.rightColumn.Width = Unit.Percentage(100 - COL_WIDTH);

            portletTable.Controls.Add(tableRow);

            // The table must be in the Controls collection and both cells must exist before the
            // portlets are placed, because the frames are added straight into those cells.
            Controls.Add(portletTable);


            CreateChildControls(portletsPageInfo);
        }

        /// <summary>
        /// Creating the children during Load builds the frames before the later page events run.
        /// </summary>
        private void PortalPagePortletsControl_Load(object sender, EventArgs e)
        {
            // Force a proper instantiation of our child controls.
            EnsureChildControls();
        }
        
        /// <summary>
        /// Creates a frame for each portlet of the page and adds it to the column matching its portlet type.
        /// </summary>
        private void CreateChildControls(PageInfo pPageInfo)
        {
            // Portlet data is loaded once for the whole page and keyed by portlet Id, so every
            // frame draws from the same query result.
            Dictionary<string, List<PortletDataInfo>> portletDataDictinary = portalDatabase.GetPortletDataDictionary(pPageInfo.Id);


            foreach (PortletInfo lPortletInfo in portalDatabase.GetPortletsByPage(pPageInfo.Id))
            {
                // A portlet whose name is not in the configured dictionary is skipped and not
                // rendered.
                if (RepositoryConfigBase<PortalConfig>.Settings[Repository].UserInterface.PortletsDictionary.ContainsKey(lPortletInfo.Name))
                {
                    ConfigUiPortletType PortletType = RepositoryConfigBase<PortalConfig>.Settings[Repository].UserInterface.PortletsDictionary[lPortletInfo.Name].PortletType;

                    // Only Normal and Small have a column; any other portlet type is silently left
                    // out.
                    switch (PortletType)
                    {
                        case ConfigUiPortletType.Big:

                            // Normal portlets go to the wide right column and Small portlets go to
                            // the narrow left column.
                            CreatePortletFrame(portletDataDictinary, lPortletInfo, this.rightColumn);
                            break;

                        case ConfigUiPortletType.Small:
                            CreatePortletFrame(portletDataDictinary, lPortletInfo, this.leftColumn);      
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one frame per portlet and passes it the page, the edit URL, and that portlet's
        /// data if any.
        /// </summary>
        private void CreatePortletFrame(Dictionary<string, List<PortletDataInfo>> portletDataDictinary, PortletInfo pPortletInfo, TableCell pParent)
        {
            PortalPageFrameControl lFrame = new PortalPageFrameControl();

            lFrame.PortletInfo = pPortletInfo;
			lFrame.EditPortletUrl = EditPortletUrl;
            lFrame.PortletsPageInfo = portletsPageInfo;


            // A portlet with no data entry leaves PortletData unset on the frame rather than
            // getting an empty list.
            if (portletDataDictinary.ContainsKey(pPortletInfo.Id))
            {
                lFrame.PortletData = portletDataDictinary[pPortletInfo.Id];
            }
            
            pParent.Controls.Add(lFrame);
        }
    }
}
