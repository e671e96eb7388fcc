/*
 * Builds and runs the studio's main window around a data service. The constructors create a
 * MainForm, subscribe to its events, and create a splash screen by reflection from the given type.
 * They then record whether the splash screen was cancelled. DisplayControls runs after that: it
 * builds the tool bar, menu and status bar, then the docked panels, reporting progress to the
 * splash screen. It lays the panels out into left, bottom and right windows and starts a periodic
 * ping timer. Window geometry and open panel ids are kept in the "WindowState" configuration
 * section, and the docking layout in docking.xml; both are saved and restored here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Resources;
using System.Drawing;

using System.Windows.Forms;

using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;

using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;

using RaltaDor.IceNet.Client.Studio.WebProxy;

using RaltaDor.IceNet.Client.Studio.Controls.DataChart;
using RaltaDor.IceNet.Client.Studio.Controls.ModelChart;
using RaltaDor.IceNet.Client.Studio.Controls.OrganizationChart;
using RaltaDor.IceNet.Client.Studio.Controls.PackageChart;
using RaltaDor.IceNet.Client.Studio.Controls.Search;
using RaltaDor.IceNet.Client.Studio.Controls.ModelNavigator;
using RaltaDor.IceNet.Client.Studio.Controls.FileRepository;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.Controls.RelationshipAttributes;
using RaltaDor.IceNet.Client.Studio.Controls.ObjectAttributes;
using RaltaDor.IceNet.Client.Studio.Controls.FolderBrowser;
using RaltaDor.IceNet.Client.Studio.Controls.FolderExplorer;
using RaltaDor.IceNet.Client.Studio.Controls.Annotations;
using RaltaDor.IceNet.Client.Studio.Controls.LogPanel;
using RaltaDor.IceNet.Client.Studio.Controls.UserAdministrationBrowser;

using RaltaDor.IceNet.Client.Studio.Controls.NumberRangeNavigator;
using RaltaDor.IceNet.Client.Studio.Controls.VaultsNavigator;

using RaltaDor.IceNet.Client.Studio.UI.Menus;

using RaltaDor.IceNet.Client.Studio.Controls.ImageViewer;
using RaltaDor.IceNet.Client.Studio.Controls.MarkupPreview;

using RaltaDor.IceNet.Client.Studio.Resources.Texts;

using RaltaDor.IceNet.Client.Studio.Controls.WebBrowser;
using RaltaDor.IceNet.Client.Studio.Controls.DatabaseStatus;
using RaltaDor.IceNet.Client.Studio.Controls.SystemAuthorizationNavigator;
using RaltaDor.IceNet.Client.Studio.Controls.QualificationNavigator;
using RaltaDor.IceNet.Client.Studio.Controls.PolicyClassNavigator;
using RaltaDor.IceNet.Client.Studio.Controls.PolicyNavigator;

namespace RaltaDor.IceNet.Client.Studio.SmartClient
{
    public partial class SmartClient : IProject
    {
        #region Private Fields
        /// <summary>
        /// Windows Forms timer, so its Tick handler runs on the UI thread. PingTimerInitialize sets
        /// its interval and starts it only after DisplayControls has created every panel.
        /// </summary>
        System.Windows.Forms.Timer m_pPingTimer = new System.Windows.Forms.Timer();

        private ISplashScreen m_pSplashScreen = null;

        private IMainForm m_pMainForm = null;
        /// <summary>
        /// When false, SaveWindowState writes nothing at all while the form is minimized, so the
        /// last normal geometry and state stay in the configuration.
        /// </summary>
        private bool c_mainFormAllowSaveMinimized = false;
        private IDataService m_pService = null;
        private const int c_connectionTimeOut = 1200000;

        private string m_tmpItemId = null;
        private ItemType m_tmpItemType;

        private IDataChartControl m_pDataChartCurrent = null;
        private IModelChartControl m_pModelChartCurrent = null;
        private IPackageChartControl m_pPackageChartCurrent = null;
        private IOrganizationChartControl m_pOrganizationChartCurrent = null;

        private bool m_toolBarUpdatingChartShowGrid = false;
        private bool m_toolBarUpdatingChartShowImages = false;

        private IImageViewerControl m_pImageViewer = null;

        private IControl m_pChartCurrent = null;

        private IModelNavigatorControl m_pModelNavigator = null;
        private IUserAdminBrowserControl m_pUserAdminBrowser = null;

        private ILogPanelControl m_pLogPanel = null;

        private IObjectAttributesControl m_pObjectAttributes = null;
        private IFolderBrowserControl m_pFolderBrowser = null;
        private IRelationshipAttributesControl m_pRelAttributes = null;
        private IFolderExploreControl m_pFolderDetails = null;
        private IFileRepositoryControl m_pFileRepository = null;
        private ISysAuthNavigator m_pSysAuthNavigator = null;
        private IQualificationNavigator m_pQualificationNavigator = null;
        private IPolicyClassNavigator m_pPolicyClassNavigator = null;
        private IPolicyNavigator m_pPolicyNavigator = null;
        private IVaultsNavigatorControl m_pVaultsNavigatorControl = null;
        private INumberRangeNavigator m_pNumberRangeNavigator = null;
        private IMarkupPreviewControl m_pMarkupPreviewControl = null;
        private IDatabaseStatus m_pDatabaseStatusControl = null;

        private ISearchResultControl m_pSearchResultControl = null;
        private IAnnotationTargetsSearchResultControl m_pAnnotatedItemsSearchResultControl = null;
        private IAnnotationsSearchResultControl m_pAnnotationsSearchResultControl = null;

        private StatusStrip m_pStatusBar = null;
        private Image m_pInfoBitmap = null;
        private Image m_pWarningBitmap = null;
        private Image m_pErrorBitmap = null;
        #endregion

        # region Main ICE Studio Menu Strip Items
        /// <summary>
        /// The menu items are filled by CreateMenuStrip. m_pMcViewPanels must already exist when
        /// panels are created, because CreateFolderBrowser passes it to
        /// ControlGetAssociatedMenuItem.
        /// </summary>
        private MenuStrip m_pMenu = null;
        private ToolStripMenuItem m_pMcFile = null;
        private ToolStripMenuItem m_pMcServer = null;
        private ToolStripMenuItem m_pMcChartNew = null;
        private ToolStripMenuItem m_pMcChartNewDataChart;
        private ToolStripMenuItem m_pMcChartNewModelChart;
        private ToolStripMenuItem m_pMcChartNewPackageChart;
        private ToolStripMenuItem m_pMcChartNewOrganizationChart;
        private ToolStripMenuItem m_pMcFileNew = null;
        private ToolStripMenuItem m_pMcFileOpen = null;
        private ToolStripMenuItem m_pMcFileSave = null;
        private ToolStripMenuItem m_pMcFileSaveAs = null;
        private ToolStripMenuItem m_pMcFileExit = null;
        private ToolStripMenuItem m_pMcServerExit = null;
        private ToolStripMenuItem m_pMcSearch = null;
        private ToolStripMenuItem m_pMcSearchAnnotationTarget = null;
        private ToolStripMenuItem m_pMcSearchAnnotations = null;
        private ToolStripMenuItem m_pMcSearchById;
        private ToolStripMenuItem m_pMcSearchByKey = null;
        private ToolStripMenuItem m_pMcSearchFileContents = null;
        private ToolStripMenuItem m_pMcSearchByType = null;
        private ToolStripMenuItem m_pMcView = null;
        private ToolStripMenuItem m_pMcViewPanels;
        private ToolStripMenuItem m_pMcViewHideAll = null;
        private ToolStripMenuItem m_pMcViewShowAll = null;
        private ToolStripMenuItem m_pMcViewLoadDefault = null;
        private ToolStripMenuItem m_pMcViewMode;
        private ToolStripMenuItem m_pMcViewModeDefault;
        private ToolStripMenuItem m_pMcViewModeFileEditor;
        private ToolStripMenuItem m_pMcChart = null;

        private ToolStripMenuItem m_pMcChartCopyPicture = null;
        private ToolStripMenuItem m_pMcChartPrint = null;
        private ToolStripMenuItem m_pMcChartPrintPreview = null;
        private ToolStripMenuItem m_pMcChartPrintOptions = null;

        private ToolStripMenuItem m_pMcChartSave = null;
        private ToolStripMenuItem m_pMcChartSaveAs = null;
        private ToolStripMenuItem m_pMcChartExport;
        private ToolStripMenuItem m_pMcTools;
        private ToolStripMenuItem m_pMcImportDevelopment;
        private ToolStripMenuItem m_pMcHelp = null;
        private ToolStripMenuItem m_pMcHelpAbout = null;
        private ToolStripMenuItem m_pMcReports;
        private ToolStripMenuItem m_pMcReportsPackageDependencies;
        private ToolStripMenuItem m_pMcReportsModelHappiness;
        private ToolStripMenuItem m_pGenerateSqlBridgeViews;

        #endregion

        #region Main ICE Studio ToolBar Items
        /// <summary>
        /// Tool bar container, strips and buttons, created through CreateToolStrip when
        /// DisplayControls starts.
        /// </summary>
        private ToolStripContainer m_pToolBar;
        private ToolStrip m_pToolBarGeneral = null;
        private ToolStrip m_pToolBarChart = null;

        private ToolStripButton m_pBcLogin = null;
        private ToolStripButton m_pBcFileNew = null;
        private ToolStripButton m_pBcFileOpen = null;
        private ToolStripButton m_pBcFileSave = null;
        private ToolStripButton m_pBcFileSaveAs = null;
        private ToolStripButton m_pBcMaxTabControl = null;
        private ToolStripButton m_pBcChartSave = null;
        private ToolStripButton m_pBcChartSaveAs = null;

        private ToolStripButton m_pBcChartCopyToClipboard = null;

        private ToolStripButton m_pBcChartPrintPreview = null;
        private ToolStripButton m_pBcChartPrint = null;
        private ToolStripButton m_pBcChartZoomIn;
        private ToolStripButton m_pBcChartZoomOut;

        private ToolStripButton m_pBcChartShowGrid;
        private ToolStripButton m_pBcChartShowImages;
        private ToolStripSplitButton m_pBcChartLayout;
        private ToolStripMenuItem m_pBcChartLayoutHierarchic;
        private ToolStripMenuItem m_pBcChartLayoutOrthogonal;
        private ToolStripMenuItem m_pBcChartLayoutSymmetric;
        private ToolStripMenuItem m_pBcChartLayoutTree;
        private ToolStripButton m_pBcChartSynchronize;
        #endregion

        /// <summary>
        /// Uses SmartClientSplashScreen as the splash type and keeps the given project file name on
        /// the project object.
        /// </summary>
        public SmartClient(
            IDataService pDataService,
            string projectFileName
        )
        {
            inited = InitSmartClient(pDataService, projectFileName, typeof(SmartClientSplashScreen));
        }

        /// <summary>
        /// Lets the caller choose the splash screen type; no project file name is given, so
        /// zipFile.FileName stays null.
        /// </summary>
        public SmartClient(
            IDataService pDataService,
            Type pSplashScreenType
        )
        {
            inited = InitSmartClient(pDataService, null, pSplashScreenType);
        }

        /// <summary>
        /// Result of InitSmartClient: false when the splash screen reported that it was cancelled,
        /// true otherwise.
        /// </summary>
        private bool inited;

        public bool IsInited()
        {
            return inited;
        }


        /// <summary>
        /// Project object whose FileName comes from the constructor; it may be null.
        /// </summary>
        IceStudioProject zipFile;
        /// <summary>
        /// Delegate bound to Service_Log, created once and handed to the splash screen constructor.
        /// </summary>
        LogEventHandler logHandler;

        private bool InitSmartClient(
            IDataService pDataService,
            string projectFileName,
            Type pSplashScreenType
                              
        )
        {
            // Created first because the splash screen constructor below takes it as an argument.
            logHandler = new LogEventHandler(Service_Log);

            // The main form's event handlers are attached before the form is passed to the splash
            // screen. This way Load, Closing and the tab and control events are handled whenever
            // the form is first shown.
            MainForm pMainForm = new MainForm();
            pMainForm.Text = L10n(Texts.General_IceDotNetStudio);
            pMainForm.Closing += MainForm_Closing;
            pMainForm.Load += MainForm_Load;
            pMainForm.SelectedTabChanged += MainForm_SelectedTabChanged;
            pMainForm.BeforeControlRemove += MainForm_BeforeControlRemove;
            pMainForm.AfterControlAdded += MainForm_AfterControlAdded;
            m_pMainForm = pMainForm;
            zipFile = new IceStudioProject();
            zipFile.FileName = projectFileName;            
            // Subscribes to a static event, so image requests from anywhere that uses CImageHelper
            // reach this instance's data service.
            CImageHelper.AddAdditionalImage += new CImageHelper.AddImageHandler(CImageHelper_AddAdditionalImage);
            // Activator.CreateInstance needs the splash type to have a public constructor
            // accepting the data service, the main form and the log handler in that order.
            // Otherwise it throws MissingMethodException. The cast throws if the type does not
            // implement ISplashScreen.
            m_pSplashScreen = (ISplashScreen)Activator.CreateInstance(pSplashScreenType, pDataService, m_pMainForm, logHandler);
            // Returns false when the user cancelled the splash screen, which leaves IsInited
            // false.
            return !m_pSplashScreen.IsCancelled();            
        }

        /// <summary>
        /// Fetches the named image from the data service through its out parameter. Whatever comes
        /// back is registered in CImageHelper under the same name, so later lookups of that name
        /// find it there.
        /// </summary>
        private void CImageHelper_AddAdditionalImage(string name)
        {
            Image i;
            m_pService.ServiceGetImage(name, out i);
            CImageHelper.AddImage(name, i);
        }


        /// <summary>
        /// Attaches the tick handler and starts the timer; 600000 ms is ten minutes between ticks.
        /// </summary>
        private void PingTimerInitialize()
        {
            m_pPingTimer.Tick += new EventHandler(m_pPingTimer_Tick);
            m_pPingTimer.Interval = 600000;
            m_pPingTimer.Start();
        }

        /// <summary>
        /// The splash screen is the form shown first. The `as` cast gives null if the splash type
        /// is not a Form.
        /// </summary>
        public System.Windows.Forms.Form StartForm
        {
            get { return m_pSplashScreen as System.Windows.Forms.Form; }
        }

        

        /// <summary>
        /// Writes the docking layout to docking.xml in the configuration folder; LoadDockState
        /// reads back the same file.
        /// </summary>
        private void SaveDockState()
        {
            string strFileName = Path.Combine(ConfigurationHelper.ConfigurationPath, "docking.xml");
            m_pMainForm.SaveConfig(strFileName);
        }

        
        /// <summary>
        /// Stores position, size, state and open panels under the "WindowState" section. The panel
        /// ids are joined with commas: for example, dock controls with Ids "PolicyNavigator" and
        /// "DatabaseStatus" give "PolicyNavigator,DatabaseStatus".
        /// </summary>
        private void SaveWindowState(MainForm pMainForm)
        {
            if (pMainForm == null) return;

            // Geometry is never saved while minimized, so the last normal bounds are not
            // overwritten. State is written only when c_mainFormAllowSaveMinimized allows it.
            if (pMainForm.WindowState == FormWindowState.Minimized)
            {
                if (c_mainFormAllowSaveMinimized)
                    ConfigurationHelper.Set("WindowState", "State", ((int)FormWindowState.Minimized));

                return;
            }

            ConfigurationHelper.Set("WindowState", "Left", pMainForm.Left);
            ConfigurationHelper.Set("WindowState", "Top", pMainForm.Top);
            ConfigurationHelper.Set("WindowState", "Width", pMainForm.Width);
            ConfigurationHelper.Set("WindowState", "Height", pMainForm.Height);
            ConfigurationHelper.Set("WindowState", "State", ((int)pMainForm.WindowState));

            // OfType skips dock controls that do not implement IControl, so only controls with an
            // Id appear in the list.
            ConfigurationHelper.Set("WindowState", "Panels", String.Join(",", pMainForm.DockControls.OfType<IControl>().Select(c => c.Id)));
        }

        /// <summary>
        /// Restores the values written by SaveWindowState. int.Parse throws FormatException if a
        /// stored value is not a whole number.
        /// </summary>
        private void LoadWindowState(MainForm pMainForm)
        {
            if (pMainForm == null) return;

            string pLeft = ConfigurationHelper.Get("WindowState", "Left");
            string pTop = ConfigurationHelper.Get("WindowState", "Top");
            string pWidth = ConfigurationHelper.Get("WindowState", "Width");
            string pHeight = ConfigurationHelper.Get("WindowState", "Height");
            string pState = ConfigurationHelper.Get("WindowState", "State");

            // Left serves as the marker that a window state was ever saved; without it nothing is
            // restored, even if the other keys exist.
            if (pLeft == null) return;

            pMainForm.Left = int.Parse(pLeft);
            if (pTop != null) pMainForm.Top = int.Parse(pTop);
            if (pWidth != null) pMainForm.Width = int.Parse(pWidth);
            if (pHeight != null) pMainForm.Height = int.Parse(pHeight);
            // The stored integer is cast back to FormWindowState, the reverse of the cast in
            // SaveWindowState.
            if (pState != null) pMainForm.WindowState = (FormWindowState)(int.Parse(pState));
        }

        /// <summary>
        /// Recreates the optional panels named in the saved "Panels" list, then applies the docking
        /// layout. Only the eight ids in the switch are recognized. Any other id is silently
        /// skipped, including ids of panels that DisplayControls always creates. An existing
        /// control is reused rather than recreated, so a duplicate id adds the same instance twice.
        /// </summary>
        private void LoadDockState()
        {
            string pPanelsStr = ConfigurationHelper.Get("WindowState", "Panels");

            if (!string.IsNullOrEmpty(pPanelsStr))
            {
                string[] viewIds = pPanelsStr.Split(',');
                List<IControl> viewsToRestore = new List<IControl>();

                foreach (string viewId in viewIds)
                {
                    switch (viewId)
                    {
                        case "SysAuthNavigator":
                            if (m_pSysAuthNavigator == null) m_pSysAuthNavigator = CreateSysAuthNavigator();
                            viewsToRestore.Add(m_pSysAuthNavigator);
                            break;
                        case "QualificationNavigator":
                            if (m_pQualificationNavigator == null) m_pQualificationNavigator = CreateQualificationNavigator();
                            viewsToRestore.Add(m_pQualificationNavigator);
                            break;
                        case "PolicyClassNavigator":
                            if (m_pPolicyClassNavigator == null) m_pPolicyClassNavigator = CreatePolicyClassNavigator();
                            viewsToRestore.Add(m_pPolicyClassNavigator);
                            break;
                        case "PolicyNavigator":
                            if (m_pPolicyNavigator == null) m_pPolicyNavigator = CreatePolicyNavigator();
                            viewsToRestore.Add(m_pPolicyNavigator);
                            break;
                        case "VaultsNavigatorControl":
                            if (m_pVaultsNavigatorControl == null) m_pVaultsNavigatorControl = CreateVaultsNavigator();
                            viewsToRestore.Add(m_pVaultsNavigatorControl);
                            break;
                        case "NumberRangeNavigator":
                            if (m_pNumberRangeNavigator == null) m_pNumberRangeNavigator = CreateNumberRangeNavigator();
                            viewsToRestore.Add(m_pNumberRangeNavigator);
                            break;
                        case "MarkupPreviewControl":
                            if (m_pMarkupPreviewControl == null) m_pMarkupPreviewControl = CreateMarkupPreviewControl();
                            viewsToRestore.Add(m_pMarkupPreviewControl);
                            break;
                        case "DatabaseStatus":
                            if (m_pDatabaseStatusControl == null) m_pDatabaseStatusControl = CreateDatabaseStatusControl();
                            viewsToRestore.Add(m_pDatabaseStatusControl);
                            break;
                    }
                }

                // RestorePanels is called before LoadConfig reads docking.xml, so the recreated
                // panels exist when the layout file is applied.
                m_pMainForm.RestorePanels(viewsToRestore);
            }

            // The layout file is loaded even when no panel list is stored.
            string strFileName = Path.Combine(ConfigurationHelper.ConfigurationPath, "docking.xml");
            m_pMainForm.LoadConfig(strFileName);
        }
        #region Display Controls

        /// <summary>
        /// Looks up localized text for a Texts id through CL10nHelper; used for titles and progress
        /// messages.
        /// </summary>
        protected static string L10n(string textId)
        {
            return CL10nHelper.L10n(textId);
        }

        /// <summary>
        /// Creates the main GUI in a fixed order while the splash screen shows progress from 5 to
        /// 100 percent. The menu strip is built before the panels because CreateFolderBrowser reads
        /// m_pMcViewPanels.
        /// </summary>
        private void DisplayControls()
        {
            m_pSplashScreen.ReportProgress(5, L10n(Texts.General_Init) + " " + L10n(Texts.Control_GuiComponents) + "...");
            m_pMainForm.SetToolBar(CreateToolStrip());
            m_pMenu = CreateMenuStrip();
            m_pMainForm.SetMenuStrip(m_pMenu);
            m_pStatusBar = CreateStatusStrip();
            m_pMainForm.SetStatusBar(m_pStatusBar);

            m_pSplashScreen.ReportProgress(10, L10n(Texts.General_Init) + " " + L10n(Texts.Control_FolderBrowser) + "...");
            m_pFolderBrowser = CreateFolderBrowser();

            m_pSplashScreen.ReportProgress(20, L10n(Texts.General_Init) + " " + L10n(Texts.Control_ModelNavigator) + "...");
            m_pModelNavigator = CreateModelNavigator();

            m_pSplashScreen.ReportProgress(30, L10n(Texts.General_Init) + " " + L10n(Texts.Control_ObjectAttributes) + "...");
            m_pObjectAttributes = CreateObjectAttributes();

            m_pSplashScreen.ReportProgress(40, L10n(Texts.General_Init) + " " + L10n(Texts.Control_RelationshipAttributes) + "...");
            m_pRelAttributes = CreateRelationshipAttributes();

            // Prepare Startpage control:

            IWebBrowserControl pStartbrowserControl = null;

            string startPage = "";

            if (!string.IsNullOrEmpty(startPage))
            {
                pStartbrowserControl = CreateWebBrowser();
                m_pSplashScreen.ReportProgress(50, L10n(Texts.General_Load) + " " + L10n(Texts.Control_StartPage) + "...");
                // relative path ?
                if (!(startPage.StartsWith("http://") || startPage.StartsWith("https://")))
                    startPage = Path.Combine(Application.StartupPath, startPage);

                pStartbrowserControl.NavigateTo(startPage);
                m_pSplashScreen.ReportProgress(60, L10n(Texts.General_Init) + " " + L10n(Texts.Control_LogPanel) + "...");
            }
            // The log panel is created before StartLog so that the debug banner logged by StartLog
            // can appear in it.
            m_pLogPanel = CreateLogPanel();
            StartLog();

            m_pSplashScreen.ReportProgress(90, L10n(Texts.General_Init) + " " + L10n(Texts.Control_UserAdminBrowser) + "...");
            m_pUserAdminBrowser = CreateUserAdminBrowser();

            m_pSplashScreen.ReportProgress(95, L10n(Texts.Control_FileRepository) + "...");
            m_pFileRepository = CreateFileRepository();



            // The left side has two windows: the first groups the model navigator with the user
            // admin browser, the second holds the folder browser. The right side gives the object
            // and relationship attribute panels one window each.
            CWindow[] LeftWindow = new CWindow[] { 
                new CWindow(new IControl[] {m_pModelNavigator, m_pUserAdminBrowser}),
                new CWindow(new IControl[] { m_pFolderBrowser })              
            };

            CWindow[] RightWindow = new CWindow[] { 
                new CWindow(new IControl[] {m_pObjectAttributes}),
                new CWindow(new IControl[] {m_pRelAttributes})
            };

            // The log panel and file repository share a single bottom window.
            CWindow[] BottomWindow = new CWindow[] { 
                new CWindow(new IControl[] {m_pLogPanel, m_pFileRepository })			
            };

            // Arguments are passed as left, bottom, right, not left, right, bottom.
            CWindowOrder windowOrder = new CWindowOrder(LeftWindow, BottomWindow, RightWindow);

            m_pMainForm.DisplayControls(windowOrder);

            if (pStartbrowserControl != null)
            {   //Show Startpage
                m_pMainForm.DisplayControl(pStartbrowserControl, DisplayStyle.Document);
            }

            // Progress reaches 100 only after every panel is displayed; the ping timer starts
            // right after.
            m_pSplashScreen.ReportProgress(100, L10n(Texts.General_Init) + " " + L10n(Texts.General_Ready) + "...");
            PingTimerInitialize();
        }

        /// <summary>
        /// Writes a three-line banner naming the server URL through the data service, and only when
        /// debug mode is enabled in configuration.
        /// </summary>
        private void StartLog()
        {
            if (ConfigurationHelper.EnableDebugMode)
            {
                m_pService.LogMessage(LogMsgType.Information, "------------------------------------------------------------------------------------");
                m_pService.LogMessage(LogMsgType.Information, " Logged to server: " + m_pService.Url);
                m_pService.LogMessage(LogMsgType.Information, "------------------------------------------------------------------------------------");
            }
        }

        /// <summary>
        /// Return the extended Folder-Browser-Control implementation
        /// </summary>
        /// <returns></returns>
        private IFolderBrowserControl CreateFolderBrowser()
        {
            // The control is given the FolderBrowserControl type name and a localized title
            // alongside the two boolean options.
            IFolderBrowserControl pFolderBrowser = new FolderBrowserControl(
                    true,
                    true,
                    typeof(FolderBrowserControl).Name,
                    L10n(Texts.Control_FolderBrowser)
        );

            pFolderBrowser.FolderDoubleClick += new FolderEventHandler(FolderBrowser_FolderDoubleClick);
            pFolderBrowser.ObjectSelected += new ObjectEventHandler(FolderBrowser_ObjectSelected);
            pFolderBrowser.RelationshipSelected += new RelationshipEventHandler(FolderBrowser_RelationshipSelected);
            pFolderBrowser.MenuRequested += new MenuRequestEventHandler(FolderBrowser_MenuRequested);
            pFolderBrowser.FileViewRequested += new FileViewEventHandler(FolderBrowser_FileViewRequested);
            pFolderBrowser.FileEditRequested += new FileEventHandler(FolderBrowser_FileEditRequested);
            pFolderBrowser.ToolBarRequested += new MenuRequestEventHandler(FolderBrowser_ToolBarRequested);
            // Adds the menu items that ControlGetAssociatedMenuItem builds for this panel under
            // the View Panels menu. m_pMcViewPanels must already exist at this point.
            pFolderBrowser.GuiAccess.SingleItems.AddRange(ControlGetAssociatedMenuItem(
                pFolderBrowser,
                m_pMcViewPanels
            ));
            pFolderBrowser.ShowDetails += new EventHandler(FolderBrowser_ShowDetails);
            pFolderBrowser.ShowFolderContentInChart += new EventHandler(FolderBrowser_ShowFolderContentInChart);
            pFolderBrowser.FindObjectInFolder += new EventHandler(FolderBrowser_FindObjectInFolder);
            pFolderBrowser.NewBrowser += new EventHandler(FolderBrowser_NewBrowser);
            pFolderBrowser.ShowObjectInChart += new EventHandler(FolderBrowser_ShowObjectInChart);
            pFolderBrowser.ViewImage += new EventHandler(FolderBrowser_ViewImage);
            pFolderBrowser.LoadChart += new EventHandler(FolderBrowser_LoadChart);

            //Double click
            pFolderBrowser.ObjectDoubleClick += new ObjectEventHandler(FolderBrowser_ObjectDoubleClick);
            // Relationship double-clicks use the same handler as object double-clicks.
            pFolderBrowser.RelationshipDoubleClick += new ObjectEventHandler(FolderBrowser_ObjectDoubleClick);

            return pFolderBrowser;
        }

        /// <summary>
        /// Fills the requesting control's tool bar with search buttons. Folders get two (key search
        /// and search by id); every other item type gets those two plus a find-in-folder button
        /// that runs search by type. New buttons are built on each request, and each array is sized
        /// to exactly the buttons it receives. Empty Text leaves only the icon, with the tooltip
        /// giving the meaning.
        /// </summary>
        private void FolderBrowser_ToolBarRequested(object sender, MenuRequestEventArgs e)
        {
            if (e.ItemType == ItemType.Folder)
            {
                e.ToolStripMenuItems = new ToolStripItem[2];

                ToolStripButton pKeyButton = new ToolStripButton();
                pKeyButton.Text = "";
                pKeyButton.ToolTipText = CL10nHelper.L10n(Texts.Control_KeysSearch);
                pKeyButton.Image = CImageHelper.GetImage("System-Key");
                pKeyButton.Click += new EventHandler(MenuStrip_SearchByKey);

                e.ToolStripMenuItems[0] = pKeyButton;

                ToolStripButton pIdButton = new ToolStripButton();
                pIdButton.Text = "";
                pIdButton.ToolTipText = CL10nHelper.L10n(Texts.Control_SearchById);
                pIdButton.Image = CImageHelper.GetImage("System-BrowserSearch");
                pIdButton.Click += new EventHandler(MenuStrip_SearchById);

                e.ToolStripMenuItems[1] = pIdButton;
            }
            else
            {
                e.ToolStripMenuItems = new ToolStripItem[3];

                ToolStripButton pKeyButton = new ToolStripButton();
                pKeyButton.Text = "";
                pKeyButton.ToolTipText = CL10nHelper.L10n(Texts.Control_KeysSearch);
                pKeyButton.Image = CImageHelper.GetImage("System-Key");
                pKeyButton.Click += new EventHandler(MenuStrip_SearchByKey);

                e.ToolStripMenuItems[0] = pKeyButton;

                ToolStripButton pIdButton = new ToolStripButton();
                pIdButton.Text = "";
                pIdButton.ToolTipText = CL10nHelper.L10n(Texts.Control_SearchById);
                pIdButton.Image = CImageHelper.GetImage("System-BrowserSearch");
                pIdButton.Click += new EventHandler(MenuStrip_SearchById);

                e.ToolStripMenuItems[1] = pIdButton;

                ToolStripButton pTypeButton = new ToolStripButton();
                pTypeButton.Text = "";
                pTypeButton.ToolTipText = CL10nHelper.L10n(Texts.ContextMenu_FindInFolder);
                pTypeButton.Image = CImageHelper.GetImage("System-ModelBrowser");
                pTypeButton.Click += new EventHandler(MenuStrip_SearchByType);

                e.ToolStripMenuItems[2] = pTypeButton;
            }
        }
        #endregion
    }
}
