/*
 * Builds the studio's tool panels, document windows and status strip for the SmartClient. Most
 * factories follow one pattern: construct the control with the shared service and main form, use
 * the control's type name as its key, give it a caption through L10n, attach SmartClient handlers
 * to its events, and add the menu items returned by ControlGetAssociatedMenuItem for
 * m_pMcViewPanels to its GuiAccess. The chart and image viewer factories also show the control as
 * a document and store it in a field that holds the current instance of that kind. The search
 * result windows are shown at a fixed size, and the locate handlers forward requests to
 * m_pFolderBrowser when it exists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Menus;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Controls.WebBrowser;
using RaltaDor.IceNet.Client.Studio.Controls.Search;
using RaltaDor.IceNet.Client.Studio.Controls.Annotations;
using RaltaDor.IceNet.Client.Studio.Controls.ModelNavigator;
using RaltaDor.IceNet.Client.Studio.Controls.UserAdministrationBrowser;
using RaltaDor.IceNet.Client.Studio.Controls.ObjectAttributes;
using RaltaDor.IceNet.Client.Studio.Controls.DatabaseStatus;
using RaltaDor.IceNet.Client.Studio.Controls.RelationshipAttributes;
using RaltaDor.IceNet.Client.Studio.Controls.DataChart;
using RaltaDor.IceNet.Client.Studio.Controls.ModelChart;
using RaltaDor.IceNet.Client.Studio.Controls.PackageChart;
using RaltaDor.IceNet.Client.Studio.Controls.OrganizationChart;
using RaltaDor.IceNet.Client.Studio.Controls.ImageViewer;
using RaltaDor.IceNet.Client.Studio.Controls.FileRepository;
using RaltaDor.IceNet.Client.Studio.Controls.FolderExplorer;
using RaltaDor.IceNet.Client.Studio.Controls.FolderBrowser;
using RaltaDor.IceNet.Client.Studio.Controls.LogPanel;
using RaltaDor.IceNet.Client.Studio.Controls.MarkupPreview;
using RaltaDor.IceNet.Client.Studio.Controls.PolicyClassNavigator;
using RaltaDor.IceNet.Client.Studio.Controls.PolicyNavigator;
using RaltaDor.IceNet.Client.Studio.Controls.NumberRangeNavigator;
using RaltaDor.IceNet.Client.Studio.Controls.VaultsNavigator;
using RaltaDor.IceNet.Client.Studio.Controls.SystemAuthorizationNavigator;
using RaltaDor.IceNet.Client.Studio.Controls.QualificationNavigator;

namespace RaltaDor.IceNet.Client.Studio.SmartClient
{
    public partial class SmartClient : IProject
    {
        /// <summary>
        /// Creates the model navigator and subscribes nine handlers, so that chart, sort and
        /// folder-chart requests raised inside the navigator reach this class. It does not display
        /// itself, so the caller must place the returned control in the main form.
        /// </summary>
        private IModelNavigatorControl CreateModelNavigator()
        {
            // The key passed to the control is the type name, here "ModelNavigatorControl", and
            // the caption is the localized text for "Control.ModelNavigator". The meaning of the
            // three trailing flags is defined by ModelNavigatorControl.
            IModelNavigatorControl pControl = new ModelNavigatorControl(m_pService, m_pMainForm, typeof(ModelNavigatorControl).Name,
                    L10n("Control.ModelNavigator"),
                    true,
                    true,
                    false);
            pControl.MenuRequested += new MenuRequestEventHandler(ModelNavigator_MenuRequested);
            pControl.OnPackageShowInModelChart += OnPackageShowInModelChart;
            pControl.OnPackageShowInPackageChart += OnPackageShowInPackageChart;
            pControl.ModelNavigator_ShowObjectTypeInChart += ModelNavigator_ShowObjectTypeInChart;
            pControl.ModelNavigator_SortObjTypeAttrDefs += ModelNavigator_SortObjTypeAttrDefs;
            pControl.ModelNavigator_ShowRelTypeInChart += ModelNavigator_ShowRelTypeInChart;
            pControl.ModelNavigator_SortRelTypeAttrDefs += ModelNavigator_SortRelTypeAttrDefs;
            pControl.OnPackagesShowAllInPackageChart += OnPackagesShowAllInPackageChart;
            pControl.FolderBrowser_LoadChart += FolderBrowser_LoadChart;

            // Links the control to its entries under the view panels menu, so those entries can be
            // managed through the control's GuiAccess.
            pControl.GuiAccess.SingleItems.AddRange(ControlGetAssociatedMenuItem(pControl, m_pMcViewPanels));

            return pControl;
        }

        /// <summary>
        /// Only the context menu request is wired, so any other events from this browser have no
        /// handler here.
        /// </summary>
        private IUserAdminBrowserControl CreateUserAdminBrowser()
        {
            IUserAdminBrowserControl pControl = new UserAdminBrowserControl(m_pService, m_pMainForm, typeof(UserAdminBrowserControl).Name,
                    L10n("Control.UserAdminBrowser"));
            pControl.MenuRequested += new MenuRequestEventHandler(UserAdminBrowser_MenuRequested);
            pControl.GuiAccess.SingleItems.AddRange(ControlGetAssociatedMenuItem(pControl, m_pMcViewPanels));

            return pControl;
        }

        private IObjectAttributesControl CreateObjectAttributes()
        {
            IObjectAttributesControl pControl = new ObjectAttributesControl(m_pService, m_pMainForm, typeof(ObjectAttributesControl).Name,
                    L10n("Control.ObjectAttributes"));
            // Forwards edits to object details to ObjectAttributes_ItemDetailsChanged, so other
            // views can react to the change.
            pControl.ItemDetailsChanged += new ItemDetailsChangedHandler(ObjectAttributes_ItemDetailsChanged);

            pControl.GuiAccess.SingleItems.AddRange(ControlGetAssociatedMenuItem(pControl, m_pMcViewPanels));

            return pControl;
        }

        /// <summary>
        /// No events are wired, so this control only contributes its menu items and its displayed
        /// content.
        /// </summary>
        private IRelationshipAttributesControl CreateRelationshipAttributes()
        {
            IRelationshipAttributesControl pControl = new RelationshipAttributesControl(m_pService, m_pMainForm, typeof(RelationshipAttributesControl).Name,
                    L10n("Control.RelationshipAttributes"));

            pControl.GuiAccess.SingleItems.AddRange(ControlGetAssociatedMenuItem(pControl, m_pMcViewPanels));

            return pControl;
        }

        private IWebBrowserControl CreateWebBrowser()
        {
            // The key comes from the WebBrowser type rather than WebBrowserControl, so it reads
            // "WebBrowser". This factory adds no menu items and does not display the control,
            // which leaves both to the caller.
            IWebBrowserControl pControl = new WebBrowserControl(m_pService, m_pMainForm, typeof(WebBrowser).Name, L10n("Control.StartPage"));

            return pControl;
        }

        private ILogPanelControl CreateLogPanel()
        {
            ILogPanelControl pControl = new LogPanelControl(m_pService, m_pMainForm, typeof(LogPanelControl).Name, L10n("Control.LogPanel"));

            pControl.GuiAccess.SingleItems.AddRange(ControlGetAssociatedMenuItem(pControl, m_pMcViewPanels));

            return pControl;
        }

        /// <summary>
        /// Request from a folder explore window to select an object in the folder tree. If no
        /// folder browser exists, the request is silently dropped.
        /// </summary>
        private void FolderBrowser_LocateObject(object sender, ObjectEventArgs e)
        {
            if (m_pFolderBrowser != null)
                m_pFolderBrowser.LocateObjectNode(e.ObjectId);
        }

        /// <summary>
        /// Same as the object case, but selects a folder node by e.FolderId.
        /// </summary>
        private void FolderBrowser_LocateFolder(object sender, FolderEventArgs e)
        {
            if (m_pFolderBrowser != null)
                m_pFolderBrowser.LocateFolderNode(e.FolderId);
        }

        /// <summary>
        /// This handler reads no event data and uses m_tmpItemType and m_tmpItemId, so those fields
        /// must be set before the event is raised. Item types other than Object and Folder do
        /// nothing, and so does a missing folder browser.
        /// </summary>
        private void FolderBrowser_LocateNode(object sender, EventArgs e)
        {
            if (m_pFolderBrowser != null)
            {
                if (m_tmpItemType == ItemType.Object)
                    m_pFolderBrowser.LocateObjectNode(m_tmpItemId);
                else if (m_tmpItemType == ItemType.Folder)
                    m_pFolderBrowser.LocateFolderNode(m_tmpItemId);
            }
        }

        /// <summary>
        /// Shows a search hit by selecting the object with id objId in the folder tree, if the
        /// folder browser exists.
        /// </summary>
        private void DisplayObjectSearchResult(String objId)
        {
            if (m_pFolderBrowser != null)
                m_pFolderBrowser.LocateObjectNode(objId);
        }

        /// <summary>
        /// Creates a data chart document. Handlers are attached before the control is displayed, so
        /// content and selection events raised while it opens are already handled.
        /// </summary>
        private IDataChartControl CreateDataChart()
        {
            IDataChartControl pControl = new DataChartControl(m_pService, m_pMainForm, typeof(DataChartControl).Name, L10n("Control.DataChart"));
            // ContentChanged is shared with the model, package and organization charts through
            // Control_ContentChanged.
            pControl.ContentChanged += new EventHandler(Control_ContentChanged);
            pControl.MenuRequested += new MenuRequestEventHandler(DataChart_MenuRequested);
            pControl.ObjectSelected += new ObjectEventHandler(DataChart_ObjectSelected);
            pControl.RelationshipSelected += new RelationshipEventHandler(DataChart_RelationshipSelected);
            pControl.PreviewModeEnabled += new EventHandler(DataChart_PreviewModeEnabled);

            pControl.GuiAccess.SingleItems.AddRange(ControlGetAssociatedMenuItem(pControl, m_pMcViewPanels));

            // Shows the chart as a document tab and not as a docked panel.
            m_pMainForm.DisplayControl(pControl, DisplayStyle.Document);

            // Replaces any earlier value, so m_pDataChartCurrent always refers to the most
            // recently created data chart, not to the one that has focus.
            m_pDataChartCurrent = pControl;

            return pControl;
        }

        /// <summary>
        /// The image viewer has no event handlers and no menu items. m_pImageViewer is overwritten
        /// on each call, so only the latest viewer stays referenced from here.
        /// </summary>
        private IImageViewerControl CreateImageViewer()
        {
            IImageViewerControl pControl = new ImageViewerControl(m_pService, m_pMainForm, typeof(ImageViewerControl).Name, L10n("Control.ImageViewer"));

            m_pMainForm.DisplayControl(pControl, DisplayStyle.Document);

            m_pImageViewer = pControl;

            return pControl;
        }

        /// <summary>
        /// Details requests for object types and relationship types go to the ModelChart handlers,
        /// which fetch and show the type's details.
        /// </summary>
        private IModelChartControl CreateModelChart()
        {
            IModelChartControl pControl = new ModelChartControl(m_pService, m_pMainForm, typeof(ModelChartControl).Name,
                    L10n("Control.ModelChart"));
            pControl.ContentChanged += new EventHandler(Control_ContentChanged);
            pControl.ObjectTypeDetailsRequested += new ObjectTypeEventHandler(ModelChart_ObjectTypeDetailsRequested);
            pControl.RelationshipTypeDetailsRequested += new RelationshipTypeEventHandler(ModelChart_RelationshipTypeDetailsRequested);
            pControl.MenuRequested += new MenuRequestEventHandler(ModelChart_MenuRequested);

            pControl.GuiAccess.SingleItems.AddRange(ControlGetAssociatedMenuItem(pControl, m_pMcViewPanels));

            m_pMainForm.DisplayControl(pControl, DisplayStyle.Document);

            // m_pModelChartCurrent follows the same latest-created rule as the data chart field.
            m_pModelChartCurrent = pControl;

            return pControl;
        }

        /// <summary>
        /// Package charts wire only content changes and context menu requests, and
        /// m_pPackageChartCurrent is set after the chart is displayed.
        /// </summary>
        private IPackageChartControl CreatePackageChart()
        {
            IPackageChartControl pControl = new PackageChartControl(m_pService, m_pMainForm, typeof(PackageChartControl).Name,
                    L10n("Control.PackageChart"));
            pControl.ContentChanged += new EventHandler(Control_ContentChanged);
            pControl.MenuRequested += new MenuRequestEventHandler(PackageChart_MenuRequested);

            pControl.GuiAccess.SingleItems.AddRange(ControlGetAssociatedMenuItem(pControl, m_pMcViewPanels));

            m_pMainForm.DisplayControl(pControl, DisplayStyle.Document);

            m_pPackageChartCurrent = pControl;

            return pControl;
        }

        /// <summary>
        /// Built in the same way as the package chart, and m_pOrganizationChartCurrent ends up
        /// pointing to the newest organization chart.
        /// </summary>
        private IOrganizationChartControl CreateOrganizationChart()
        {
            IOrganizationChartControl pControl = new OrganizationChartControl(m_pService, m_pMainForm, typeof(OrganizationChartControl).Name,
                    L10n("Control.OrganizationChart"));
            pControl.ContentChanged += new EventHandler(Control_ContentChanged);
            pControl.MenuRequested += new MenuRequestEventHandler(OrganizationChart_MenuRequested);

            pControl.GuiAccess.SingleItems.AddRange(ControlGetAssociatedMenuItem(pControl, m_pMcViewPanels));

            m_pMainForm.DisplayControl(pControl, DisplayStyle.Document);

            m_pOrganizationChartCurrent = pControl;

            return pControl;
        }

        #region Window Creation

        /// <summary>
        /// Search results reuse FolderExploreControl with a null folder id, so the control starts
        /// without a folder and is filled by the search code. It is built without the service or
        /// main form and wires the same fifteen handlers as the folder details window, plus
        /// FolderDoubleClick.
        /// </summary>
        private ISearchResultControl CreateSearchResultControl()
        {
            // The two true flags and the type-name key match CreateFolderDetailsControl, so both
            // windows share the FolderExploreControl key and differ only in caption and folder id.
            FolderExploreControl pControl = new FolderExploreControl(true, true, null, typeof(FolderExploreControl).Name, L10n("Control.SearchResults"));
            pControl.ObjectSelected += new ObjectEventHandler(FolderDetails_ObjectSelected);
            pControl.FolderDoubleClick += new FolderEventHandler(FolderBrowser_FolderDoubleClick);
            pControl.FileViewRequested += new FileViewEventHandler(FolderBrowser_FileViewRequested);
            pControl.FileEditRequested += new FileEventHandler(FolderBrowser_FileEditRequested);
            pControl.MenuRequested += new MenuRequestEventHandler(FolderBrowser_MenuRequested);
            pControl.ToolBarRequested += new MenuRequestEventHandler(FolderBrowser_ToolBarRequested);
            pControl.LocateFolder += new FolderEventHandler(FolderBrowser_LocateFolder);
            pControl.LocateObject += new ObjectEventHandler(FolderBrowser_LocateObject);
            pControl.ShowDetails += new EventHandler(FolderBrowser_ShowDetails);
            pControl.ShowFolderContentInChart += new EventHandler(FolderBrowser_ShowFolderContentInChart);
            pControl.FindObjectInFolder += new EventHandler(FolderBrowser_FindObjectInFolder);
            pControl.NewBrowser += new EventHandler(FolderBrowser_NewBrowser);
            pControl.ShowObjectInChart += new EventHandler(FolderBrowser_ShowObjectInChart);
            pControl.ViewImage += FolderBrowser_ViewImage;
            pControl.LoadChart += FolderBrowser_LoadChart;

            // The Size overload opens the window at 350 by 350 instead of docking it as a
            // document.
            m_pMainForm.DisplayControl(pControl, new Size(350, 350));

            return pControl;
        }

        /// <summary>
        /// The annotation target search window has no handlers wired here and is shown at 350 by
        /// 350.
        /// </summary>
        private IAnnotationTargetsSearchResultControl CreateAnnotationTargetSearchResultControl()
        {
            AnnotationTargetsSearchResultControl pControl = new AnnotationTargetsSearchResultControl(m_pService, m_pMainForm,
                    typeof(AnnotationTargetsSearchResultControl).Name, L10n("Control.AnnotationTargetSearch"));

            m_pMainForm.DisplayControl(pControl, new Size(350, 350));

            return pControl;
        }

        private IAnnotationsSearchResultControl CreateAnnotationsSearchResultControl()
        {
            AnnotationsSearchResultControl pControl = new AnnotationsSearchResultControl(m_pService, m_pMainForm,
                    typeof(AnnotationsSearchResultControl).Name, L10n("Control.AnnotationsSearch"));

            // The annotations result is wider, 500 by 350, than the other search windows.
            m_pMainForm.DisplayControl(pControl, new Size(500, 350));

            return pControl;
        }

        /// <summary>
        /// Explores the folder with id folderId, using the same handlers as the search result
        /// window except FolderDoubleClick. The control is neither displayed nor stored here, so
        /// the caller decides where it appears.
        /// </summary>
        private IFolderExploreControl CreateFolderDetailsControl(String folderId)
        {
            FolderExploreControl pControl = new FolderExploreControl(true, true, folderId, typeof(FolderExploreControl).Name, L10n("Control.FolderDetails"));
            pControl.ObjectSelected += new ObjectEventHandler(FolderDetails_ObjectSelected);
            pControl.FileViewRequested += new FileViewEventHandler(FolderBrowser_FileViewRequested);
            pControl.FileEditRequested += new FileEventHandler(FolderBrowser_FileEditRequested);
            pControl.MenuRequested += new MenuRequestEventHandler(FolderBrowser_MenuRequested);
            pControl.ToolBarRequested += new MenuRequestEventHandler(FolderBrowser_ToolBarRequested);
            pControl.LocateFolder += new FolderEventHandler(FolderBrowser_LocateFolder);
            pControl.LocateObject += new ObjectEventHandler(FolderBrowser_LocateObject);
            pControl.ShowDetails += new EventHandler(FolderBrowser_ShowDetails);
            pControl.ShowFolderContentInChart += new EventHandler(FolderBrowser_ShowFolderContentInChart);
            pControl.FindObjectInFolder += new EventHandler(FolderBrowser_FindObjectInFolder);
            pControl.NewBrowser += new EventHandler(FolderBrowser_NewBrowser);
            pControl.ShowObjectInChart += new EventHandler(FolderBrowser_ShowObjectInChart);
            pControl.ViewImage += FolderBrowser_ViewImage;
            pControl.LoadChart += FolderBrowser_LoadChart;

            return pControl;
        }

        /// <summary>
        /// Lock and unlock events from the repository go to the FileRepository handlers, so the
        /// rest of the client can follow the object's lock state.
        /// </summary>
        private IFileRepositoryControl CreateFileRepository()
        {
            IFileRepositoryControl pControl = new FileRepositoryControl(m_pService, m_pMainForm, typeof(FileRepositoryControl).Name,
                    L10n("Control.FileRepository"));
            pControl.ObjectLocked += new ObjectEventHandler(FileRepository_ObjectLocked);
            pControl.ObjectUnlocked += new ObjectEventHandler(FileRepository_ObjectUnlocked);

            pControl.GuiAccess.SingleItems.AddRange(ControlGetAssociatedMenuItem(pControl, m_pMcViewPanels));

            return pControl;
        }

        /// <summary>
        /// This and the navigators below take only a localized caption, with no service, main form
        /// or key, and have no handlers wired. They only register their view panel menu items.
        /// </summary>
        private ISysAuthNavigator CreateSysAuthNavigator()
        {
            ISysAuthNavigator pControl = new SysAuthNavigator(L10n("Control.Profiles"));

            pControl.GuiAccess.SingleItems.AddRange(ControlGetAssociatedMenuItem(pControl, m_pMcViewPanels));

            return pControl;
        }

        private IQualificationNavigator CreateQualificationNavigator()
        {
            // The fully qualified name avoids a clash between the QualificationNavigator class and
            // its namespace of the same name.
            IQualificationNavigator pControl = new RaltaDor.IceNet.Client.Studio.Controls.QualificationNavigator.QualificationNavigator(L10n("Control.Qualifications"));

            pControl.GuiAccess.SingleItems.AddRange(ControlGetAssociatedMenuItem(pControl, m_pMcViewPanels));

            return pControl;
        }

        private IPolicyClassNavigator CreatePolicyClassNavigator()
        {
            PolicyClassNavigator pControl = new PolicyClassNavigator(L10n("Control.PolicyClasses"));

            pControl.GuiAccess.SingleItems.AddRange(ControlGetAssociatedMenuItem(pControl, m_pMcViewPanels));

            return pControl;
        }

        private IPolicyNavigator CreatePolicyNavigator()
        {
            PolicyNavigator pControl = new PolicyNavigator(L10n("Control.Policies"));

            pControl.GuiAccess.SingleItems.AddRange(ControlGetAssociatedMenuItem(pControl, m_pMcViewPanels));

            return pControl;
        }

        private IVaultsNavigatorControl CreateVaultsNavigator()
        {
            IVaultsNavigatorControl pControl = new VaultsNavigatorControl(L10n("Control.Vaults"));

            pControl.GuiAccess.SingleItems.AddRange(ControlGetAssociatedMenuItem(pControl, m_pMcViewPanels));

            return pControl;
        }

        private INumberRangeNavigator CreateNumberRangeNavigator()
        {
            INumberRangeNavigator pControl = new NumberRangeNavigator(L10n("Control.NumberRanges"));
            pControl.GuiAccess.SingleItems.AddRange(ControlGetAssociatedMenuItem(pControl, m_pMcViewPanels));

            return pControl;
        }

        private IMarkupPreviewControl CreateMarkupPreviewControl()
        {
            // Created with no caption or key, so the control's own defaults apply.
            IMarkupPreviewControl pControl = new MarkupPreviewControl();
            pControl.GuiAccess.SingleItems.AddRange(ControlGetAssociatedMenuItem(pControl, m_pMcViewPanels));
            return pControl;
        }

        private IDatabaseStatus CreateDatabaseStatusControl()
        {
            // Also built with the parameterless constructor, and only its menu items are attached.
            IDatabaseStatus pControl = new DatabaseStatus();
            pControl.GuiAccess.SingleItems.AddRange(ControlGetAssociatedMenuItem(pControl, m_pMcViewPanels));
            return pControl;
        }

        /// <summary>
        /// Builds a status strip with a single label. Spring set to true makes the label take all
        /// free width in the strip, and left alignment keeps text and image at its start with a
        /// sunken border on all sides.
        /// </summary>
        private StatusStrip CreateStatusStrip()
        {
            StatusStrip pStatusStrip = new StatusStrip();
            ToolStripStatusLabel pStatusLabel = new ToolStripStatusLabel
            {
                BorderSides = ToolStripStatusLabelBorderSides.All,
                BorderStyle = Border3DStyle.Sunken,
                Spring = true,
                TextAlign = ContentAlignment.MiddleLeft,
                ImageAlign = ContentAlignment.MiddleLeft
            };
            // The strip holds no other items, so this label is its first and only item.
            pStatusStrip.Items.Add(pStatusLabel);
            return pStatusStrip;
        }

        #endregion
    }
}
