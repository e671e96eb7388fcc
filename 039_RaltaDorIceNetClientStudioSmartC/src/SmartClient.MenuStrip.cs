/*
 * Builds the application's main menu strip for the partial SmartClient class and returns it
 * without attaching it to a form. The first menu depends on the service mode: a desktop service
 * gets a File menu and has its touch callback hooked up, while a client/server service gets a
 * Server menu with Login and Exit. Find, View, Chart, Reports and Help are added in both modes,
 * with Tools added only in client/server mode. Most items are kept in m_pMc fields, so they stay
 * reachable after this method returns. The chart items are then set through EnableMenuChart(false)
 * before the strip is returned.
 */
using System;
using System.IO;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Controls.ObjectAttributes;
using RaltaDor.IceNet.Client.Studio.Controls.FolderBrowser;
using RaltaDor.IceNet.Client.Studio.Controls.ModelNavigator;
using RaltaDor.IceNet.Client.Studio.Controls.RelationshipAttributes;
using RaltaDor.IceNet.Client.Studio.Controls.UserAdministrationBrowser;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Controls;
using RaltaDor.IceNet.Client.Studio.Controls.SystemAuthorizationNavigator;

namespace RaltaDor.IceNet.Client.Studio.SmartClient
{
    public partial class SmartClient : IProject
    {
        /// <summary>
        /// The order of the pMenuStrip.Items.Add calls sets the left-to-right order of the
        /// top-level menus: File or Server, Find, View, Chart, Reports, then Tools when present,
        /// then Help. Every call replaces the m_pMc fields with new items, so any items held from
        /// an earlier call are no longer reachable through those fields.
        /// </summary>
        private System.Windows.Forms.MenuStrip CreateMenuStrip()
        {
            System.Windows.Forms.MenuStrip pMenuStrip = new System.Windows.Forms.MenuStrip();
            // The strip's ImageList only covers top-level items. A WinForms item resolves its
            // ImageIndex against the list of the strip or drop-down that owns it, so each
            // drop-down whose items use ImageIndex gets its own ImageList below.
            pMenuStrip.ImageList = CImageHelper.ImageList;

            //
            // Desktop
            //
            if (m_pService.IsDesktop())
            {
                // Desktop mode passes the current zipFile name, with false, before any File menu
                // item exists. This runs before the TouchedEvent hookup on the next line.
                ChangeDesktopFileName(zipFile.FileName, false);
                ((CDesktopServiceImpl)m_pService).TouchedEvent = TouchedEvent;
                // The File menu and its New, Open, Save, Save As and Exit fields are set only on
                // this branch. In client/server mode this method leaves them untouched, so they
                // hold null unless other code has set them.
                m_pMcFile = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.File"));
                m_pMcFile.DropDown.ImageList = CImageHelper.ImageList;
                pMenuStrip.Items.Add(m_pMcFile);

                // Neu
                m_pMcFileNew = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.New"));
                m_pMcFileNew.ImageIndex = CImageHelper.GetIndex("New");
                m_pMcFileNew.Click += new System.EventHandler(MenuStrip_New);
                m_pMcFile.DropDownItems.Add(m_pMcFileNew);

                // Oeffnen
                m_pMcFileOpen = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.Open"));
                m_pMcFileOpen.ImageIndex = CImageHelper.GetIndex("FolderBrowser-LoadChart");
                m_pMcFileOpen.Click += new System.EventHandler(MenuStrip_Open);
                m_pMcFile.DropDownItems.Add(m_pMcFileOpen);

                // Speichern
                m_pMcFileSave = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.Save"));
                m_pMcFileSave.ImageIndex = CImageHelper.GetIndex("MainMenu-Save");
                m_pMcFileSave.Click += new System.EventHandler(MenuStrip_Save);
                // This desktop-level Save has no shortcut key. Ctrl+S is bound to the chart Save
                // item further down.
                m_pMcFile.DropDownItems.Add(m_pMcFileSave);

                // Speichern unter
                m_pMcFileSaveAs = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.SaveAs"));
                m_pMcFileSaveAs.ImageIndex = CImageHelper.GetIndex("MainMenu-SaveAs");
                m_pMcFileSaveAs.Click += new System.EventHandler(MenuStrip_SaveAs);
                m_pMcFile.DropDownItems.Add(m_pMcFileSaveAs);

                // Beenden
                m_pMcFileExit = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.Exit"));
                m_pMcFileExit.ImageIndex = CImageHelper.GetIndex("MainMenu-Exit");
                // Exit in desktop mode uses the same MenuStrip_ServerExit handler as the Server
                // menu's Exit, so both modes end through one code path.
                m_pMcFileExit.Click += new System.EventHandler(MenuStrip_ServerExit);
                m_pMcFile.DropDownItems.Add(m_pMcFileExit);
            }
            //
            // Client/Server
            //
            else
            {
                // Server
                m_pMcServer = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.Server"));
                // In client/server mode only m_pMcServer and m_pMcServerExit are stored in fields.
                // The desktop File fields are not assigned on this branch.
                m_pMcServer.DropDown.ImageList = CImageHelper.ImageList;
                pMenuStrip.Items.Add(m_pMcServer);

                // Login
                System.Windows.Forms.ToolStripMenuItem pLogin = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.Login"));
                pLogin.ImageIndex = CImageHelper.GetIndex("Login");
                // Login is held only in a local, so after this method returns it can be reached
                // only through the Server drop-down's items. Its Click uses the
                // ToolBar_Login_Click handler rather than a MenuStrip_ handler.
                pLogin.Click += new System.EventHandler(ToolBar_Login_Click);
                m_pMcServer.DropDownItems.Add(pLogin);

                // Beenden
                m_pMcServerExit = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.Exit"));
                m_pMcServerExit.ImageIndex = CImageHelper.GetIndex("MainMenu-Exit");
                m_pMcServerExit.Click += new System.EventHandler(MenuStrip_ServerExit);
                m_pMcServer.DropDownItems.Add(m_pMcServerExit);
            }

            //
            // Search
            //
            m_pMcSearch = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.Find"));
            // The Find menu is built in both modes. Every search item below sets an ImageIndex,
            // which is why this drop-down needs the shared ImageList.
            m_pMcSearch.DropDown.ImageList = CImageHelper.ImageList;
            pMenuStrip.Items.Add(m_pMcSearch);

            // Suche nach Typ
            m_pMcSearchByType = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.FindInFolder"));
            // This item's text comes from the ContextMenu.FindInFolder key, while its field and
            // handler use the SearchByType names.
            m_pMcSearchByType.ImageIndex = CImageHelper.GetIndex("System-ModelBrowser");
            m_pMcSearchByType.Click += new System.EventHandler(MenuStrip_SearchByType);
            m_pMcSearch.DropDownItems.Add(m_pMcSearchByType);

            // Schnellsuche
            m_pMcSearchById = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("Control.SearchById"));
            m_pMcSearchById.ImageIndex = CImageHelper.GetIndex("System-BrowserSearch");
            m_pMcSearchById.Click += new System.EventHandler(MenuStrip_SearchById);
            m_pMcSearch.DropDownItems.Add(m_pMcSearchById);

            // Suche nach Schluesseln
            m_pMcSearchByKey = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("Control.KeysSearch"));
            m_pMcSearchByKey.ImageIndex = CImageHelper.GetIndex("System-Key");
            m_pMcSearchByKey.Click += new System.EventHandler(MenuStrip_SearchByKey);
            m_pMcSearch.DropDownItems.Add(m_pMcSearchByKey);

            // Suche in Dateiinhalten
            m_pMcSearchFileContents = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("Control.ContentsSearch"));
            m_pMcSearchFileContents.ImageIndex = CImageHelper.GetIndex("System-File");
            m_pMcSearchFileContents.Click += new System.EventHandler(MenuStrip_SearchFileContents);
            m_pMcSearch.DropDownItems.Add(m_pMcSearchFileContents);

            // The separator splits the id, key and file-content searches above from the two
            // annotation searches below.
            m_pMcSearch.DropDownItems.Add(new System.Windows.Forms.ToolStripSeparator());

            // Suche nach Annotationsziel
            m_pMcSearchAnnotationTarget = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("Control.AnnotationTargetSearch"));
            m_pMcSearchAnnotationTarget.ImageIndex = CImageHelper.GetIndex("System-Annotation");
            // The annotation-target item calls MenuStrip_SearchAnnotatedItems. The next item, for
            // annotation strings, calls MenuStrip_SearchAnnotations; both show the same
            // System-Annotation image.
            m_pMcSearchAnnotationTarget.Click += new System.EventHandler(MenuStrip_SearchAnnotatedItems);
            m_pMcSearch.DropDownItems.Add(m_pMcSearchAnnotationTarget);

            // Suche nach Annotationssträngen
            m_pMcSearchAnnotations = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("Control.AnnotationsSearch"));
            m_pMcSearchAnnotations.ImageIndex = CImageHelper.GetIndex("System-Annotation");
            m_pMcSearchAnnotations.Click += new System.EventHandler(MenuStrip_SearchAnnotations);
            m_pMcSearch.DropDownItems.Add(m_pMcSearchAnnotations);

            // This item is added only when ConfigurationHelper.EnableExperimentalFeatures is true,
            // and its label is fixed English text rather than a localized key. It lands at the end
            // of the Find drop-down, after the annotation searches.
            if (ConfigurationHelper.EnableExperimentalFeatures)
            {
                // Where used
                m_pMcSearchById = new System.Windows.Forms.ToolStripMenuItem("Where used [Experimental]");
                m_pMcSearchById.ImageIndex = CImageHelper.GetIndex("System-BrowserSearch");
                m_pMcSearchById.Click += new System.EventHandler(MenuStrip_WhereUsed);
                m_pMcSearch.DropDownItems.Add(m_pMcSearchById);
            }

            //
            // View
            //
            m_pMcView = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.View"));
            // View holds the Panels submenu, a separator, and then Hide All, Show All and Load
            // Default Configuration.
            m_pMcView.DropDown.ImageList = CImageHelper.ImageList;
            pMenuStrip.Items.Add(m_pMcView);

            // Panels
            m_pMcViewPanels = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.Panels"));
            m_pMcViewPanels.ImageIndex = CImageHelper.GetIndex("MainMenu-Panels");
            // Panels needs its own ImageList because each of its panel items sets an ImageIndex.
            // Without it those indices would resolve against nothing and no icons would show.
            m_pMcViewPanels.DropDown.ImageList = CImageHelper.ImageList;
            m_pMcView.DropDownItems.Add(m_pMcViewPanels);

            m_pMcView.DropDownItems.Add(new System.Windows.Forms.ToolStripSeparator());

            // Alle ausblenden
            m_pMcViewHideAll = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.HideAll"));
            m_pMcViewHideAll.ImageIndex = CImageHelper.GetIndex("MainMenu-HideAll");
            m_pMcViewHideAll.Click += new System.EventHandler(MenuStrip_ViewHideAll);
            m_pMcView.DropDownItems.Add(m_pMcViewHideAll);

            // Alle einblenden
            m_pMcViewShowAll = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.ShowAll"));
            m_pMcViewShowAll.ImageIndex = CImageHelper.GetIndex("MainMenu-ShowAll");
            m_pMcViewShowAll.Click += new System.EventHandler(MenuStrip_ViewShowAll);
            m_pMcView.DropDownItems.Add(m_pMcViewShowAll);

            // Default Konfiguration laden
            m_pMcViewLoadDefault = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.LoadDefaultConfig"));
            m_pMcViewLoadDefault.ImageIndex = CImageHelper.GetIndex("MainMenu-ShowAll");
            m_pMcViewLoadDefault.Click += new System.EventHandler(MenuStrip_LoadDefault);
            m_pMcView.DropDownItems.Add(m_pMcViewLoadDefault);

            // ModelNavigator
            System.EventHandler pClickHandler = new System.EventHandler(MenuStrip_ViewPanel);
            // Panel labels go through the unqualified L10n member here, while the other menus call
            // CL10nHelper.L10n directly.
            System.Windows.Forms.ToolStripMenuItem pModelNavigator = new System.Windows.Forms.ToolStripMenuItem(L10n("Control.ModelNavigator"));
            pModelNavigator.Click += pClickHandler;
            // typeof(...).Name gives the type name without its namespace. Two panel types with the
            // same simple name in different namespaces would therefore produce identical Tags.
            pModelNavigator.Tag = typeof(ModelNavigatorControl).Name;
            pModelNavigator.ImageIndex = CImageHelper.GetIndex("System-ModelNavigator");
            m_pMcViewPanels.DropDownItems.Add(pModelNavigator);

            // FolderBrowser
            System.Windows.Forms.ToolStripMenuItem pFolderBrowser = new System.Windows.Forms.ToolStripMenuItem(L10n("Control.FolderBrowser"));
            pFolderBrowser.Click += pClickHandler;
            pFolderBrowser.Tag = typeof(FolderBrowserControl).Name;
            pFolderBrowser.ImageIndex = CImageHelper.GetIndex("System-FolderBrowser");
            m_pMcViewPanels.DropDownItems.Add(pFolderBrowser);

            // Attributes
            System.Windows.Forms.ToolStripMenuItem pAttributes = new System.Windows.Forms.ToolStripMenuItem(L10n("Control.ObjectAttributes"));
            pAttributes.Click += pClickHandler;
            pAttributes.Tag = typeof(ObjectAttributesControl).Name;
            pAttributes.ImageIndex = CImageHelper.GetIndex("System-Object");
            m_pMcViewPanels.DropDownItems.Add(pAttributes);

            // RelationshipAttributes
            System.Windows.Forms.ToolStripMenuItem pRelationshipAttr = new System.Windows.Forms.ToolStripMenuItem(L10n("Control.RelationshipAttributes"));
            pRelationshipAttr.Click += pClickHandler;
            pRelationshipAttr.Tag = typeof(RelationshipAttributesControl).Name;
            pRelationshipAttr.ImageIndex = CImageHelper.GetIndex("System-RelationshipAttributes");
            m_pMcViewPanels.DropDownItems.Add(pRelationshipAttr);

            // UserAdminBrowser
            System.Windows.Forms.ToolStripMenuItem pUserAdmin = new System.Windows.Forms.ToolStripMenuItem(L10n("Control.UserAdminBrowser"));
            pUserAdmin.Click += pClickHandler;
            pUserAdmin.Tag = typeof(UserAdminBrowserControl).Name;
            pUserAdmin.ImageIndex = CImageHelper.GetIndex("System-UserAdministrationBrowser");
            m_pMcViewPanels.DropDownItems.Add(pUserAdmin);

            // LogPanel
            System.Windows.Forms.ToolStripMenuItem pLogPanel = new System.Windows.Forms.ToolStripMenuItem(L10n("Control.LogPanel"));
            pLogPanel.Click += pClickHandler;
            // Controls.LogPanel is resolved relative to the enclosing
            // RaltaDor.IceNet.Client.Studio namespace, because no using directive imports that
            // sub-namespace. The same applies to the other Controls.* references below.
            pLogPanel.Tag = typeof(Controls.LogPanel.LogPanelControl).Name;
            pLogPanel.ImageIndex = CImageHelper.GetIndex("System-LogPanel");
            m_pMcViewPanels.DropDownItems.Add(pLogPanel);

            // FileRepository
            System.Windows.Forms.ToolStripMenuItem pFileRepository = new System.Windows.Forms.ToolStripMenuItem(L10n("Control.FileRepository"));
            pFileRepository.Click += pClickHandler;
            pFileRepository.Tag = typeof(Controls.FileRepository.FileRepositoryControl).Name;
            pFileRepository.ImageIndex = CImageHelper.GetIndex("System-FileRepository");
            m_pMcViewPanels.DropDownItems.Add(pFileRepository);

            // Profiles
            System.Windows.Forms.ToolStripMenuItem pProfiles = new System.Windows.Forms.ToolStripMenuItem(L10n("Control.Profiles"));
            pProfiles.Click += pClickHandler;
            // The label says Profiles but the Tag is the name of SysAuthNavigator. The Tag, not
            // the label text, is what identifies the panel to the shared handler.
            pProfiles.Tag = typeof(SysAuthNavigator).Name;
            pProfiles.ImageIndex = CImageHelper.GetIndex("System-ProfileDetails");
            m_pMcViewPanels.DropDownItems.Add(pProfiles);

            // Qualifications
            System.Windows.Forms.ToolStripMenuItem pQualifications = new System.Windows.Forms.ToolStripMenuItem(L10n("Control.Qualifications"));
            pQualifications.Click += pClickHandler;
            // Qualifications, Policy Classes, Policies, Vaults and Number Ranges all follow the
            // same pattern: a localized label, the shared handler, and the navigator type's simple
            // name as the Tag.
            pQualifications.Tag = typeof(Controls.QualificationNavigator.QualificationNavigator).Name;
            pQualifications.ImageIndex = CImageHelper.GetIndex("System-Qualification");
            m_pMcViewPanels.DropDownItems.Add(pQualifications);

            // Policy Classes
            System.Windows.Forms.ToolStripMenuItem pPolClasses = new System.Windows.Forms.ToolStripMenuItem(L10n("Control.PolicyClasses"));
            pPolClasses.Click += pClickHandler;
            pPolClasses.Tag = typeof(Controls.PolicyClassNavigator.PolicyClassNavigator).Name;
            pPolClasses.ImageIndex = CImageHelper.GetIndex("System-PolicyClass");
            m_pMcViewPanels.DropDownItems.Add(pPolClasses);

            // Policies
            System.Windows.Forms.ToolStripMenuItem pPolicies = new System.Windows.Forms.ToolStripMenuItem(L10n("Control.Policies"));
            pPolicies.Click += pClickHandler;
            pPolicies.Tag = typeof(Controls.PolicyNavigator.PolicyNavigator).Name;
            pPolicies.ImageIndex = CImageHelper.GetIndex("System-Policy");
            m_pMcViewPanels.DropDownItems.Add(pPolicies);

            // Vaults
            System.Windows.Forms.ToolStripMenuItem pVaults = new System.Windows.Forms.ToolStripMenuItem(L10n("Control.Vaults"));
            pVaults.Click += pClickHandler;
            pVaults.Tag = typeof(Controls.VaultsNavigator.VaultsNavigatorControl).Name;
            pVaults.ImageIndex = CImageHelper.GetIndex("System-Vault");
            m_pMcViewPanels.DropDownItems.Add(pVaults);

            // Number Ranges
            System.Windows.Forms.ToolStripMenuItem pNumberRanges = new System.Windows.Forms.ToolStripMenuItem(L10n("Control.NumberRanges"));
            pNumberRanges.Click += pClickHandler;
            pNumberRanges.Tag = typeof(Controls.NumberRangeNavigator.NumberRangeNavigator).Name;
            pNumberRanges.ImageIndex = CImageHelper.GetIndex("System-FileVersions");
            m_pMcViewPanels.DropDownItems.Add(pNumberRanges);

            // Markup Preview
            System.Windows.Forms.ToolStripMenuItem pMarkupPreview = new System.Windows.Forms.ToolStripMenuItem("Markup preview");
            pMarkupPreview.Click += pClickHandler;
            pMarkupPreview.Tag = typeof(Controls.MarkupPreview.MarkupPreviewControl).Name;
            pMarkupPreview.ImageIndex = CImageHelper.GetIndex("System-ImageViewer");
            m_pMcViewPanels.DropDownItems.Add(pMarkupPreview);

            // DatabaseStatus
            System.Windows.Forms.ToolStripMenuItem pDatabaseStatus = new System.Windows.Forms.ToolStripMenuItem("Database Status");
            pDatabaseStatus.Click += pClickHandler;
            pDatabaseStatus.Tag = typeof(Controls.DatabaseStatus.DatabaseStatus).Name;
            pDatabaseStatus.ImageIndex = CImageHelper.GetIndex("System-DatabaseStatus");
            m_pMcViewPanels.DropDownItems.Add(pDatabaseStatus);

            //
            // Chart
            //
            m_pMcChart = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.Chart"));
            // The Chart menu groups chart creation, copy as picture, printing, saving and export,
            // with separators between the groups. Its items are the ones passed through
            // EnableMenuChart(false) at the end of this method.
            m_pMcChart.DropDown.ImageList = CImageHelper.ImageList;
            pMenuStrip.Items.Add(m_pMcChart);

            // New
            m_pMcChartNew = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.New"));
            m_pMcChartNew.ImageIndex = CImageHelper.GetIndex("System-ObjectTypeNew");
            // The New submenu's own ImageList lets its four chart-type items show their icons. The
            // New item itself has no Click handler and only opens the submenu.
            m_pMcChartNew.DropDown.ImageList = CImageHelper.ImageList;
            m_pMcChart.DropDownItems.Add(m_pMcChartNew);

            // New
            m_pMcChartNewDataChart = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("Control.DataChart"));
            m_pMcChartNewDataChart.ImageIndex = CImageHelper.GetIndex("System-DataChart");
            // Each chart type gets its own handler (data, model, package and organization chart)
            // rather than a shared handler with a Tag, unlike the panel items.
            m_pMcChartNewDataChart.Click += new System.EventHandler(MenuStrip_ChartNewDataChart);
            m_pMcChartNew.DropDownItems.Add(m_pMcChartNewDataChart);

            // New
            m_pMcChartNewModelChart = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("Control.ModelChart"));
            m_pMcChartNewModelChart.ImageIndex = CImageHelper.GetIndex("System-ModelChart");
            m_pMcChartNewModelChart.Click += new System.EventHandler(MenuStrip_ChartNewModelChart);
            m_pMcChartNew.DropDownItems.Add(m_pMcChartNewModelChart);

            // New
            m_pMcChartNewPackageChart = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("Control.PackageChart"));
            m_pMcChartNewPackageChart.ImageIndex = CImageHelper.GetIndex("System-PackageChart");
            m_pMcChartNewPackageChart.Click += new System.EventHandler(MenuStrip_ChartNewPackageChart);
            m_pMcChartNew.DropDownItems.Add(m_pMcChartNewPackageChart);

            // New
            m_pMcChartNewOrganizationChart = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("Control.OrganizationChart"));
            m_pMcChartNewOrganizationChart.ImageIndex = CImageHelper.GetIndex("System-OrganizationChart");
            m_pMcChartNewOrganizationChart.Click += new System.EventHandler(MenuStrip_ChartNewOrganizationChart);
            m_pMcChartNew.DropDownItems.Add(m_pMcChartNewOrganizationChart);

            // Copy To Clipboard
            m_pMcChartCopyPicture = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.CopyAsPicture"));
            m_pMcChartCopyPicture.ImageIndex = CImageHelper.GetIndex("MainMenu-CopyPicture");
            m_pMcChartCopyPicture.Click += new System.EventHandler(MenuStrip_ChartCopyToClipboard);
            m_pMcChart.DropDownItems.Add(m_pMcChartCopyPicture);

            m_pMcChart.DropDownItems.Add(new System.Windows.Forms.ToolStripSeparator());

            // Print
            m_pMcChartPrint = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.Print"));
            m_pMcChartPrint.ImageIndex = CImageHelper.GetIndex("System-Print");
            m_pMcChartPrint.Click += new System.EventHandler(MenuStrip_ChartPrint);
            // Ctrl+P is processed through the form that hosts the strip, and WinForms does not
            // fire a shortcut for a disabled item. While the chart items are disabled, the key
            // does nothing here.
            m_pMcChartPrint.ShortcutKeys = Keys.Control | Keys.P;
            m_pMcChart.DropDownItems.Add(m_pMcChartPrint);

            // Print Preview
            m_pMcChartPrintPreview = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.PrintPreview"));
            m_pMcChartPrintPreview.ImageIndex = CImageHelper.GetIndex("System-PrintPreview");
            m_pMcChartPrintPreview.Click += new System.EventHandler(MenuStrip_ChartPrintPreview);
            m_pMcChart.DropDownItems.Add(m_pMcChartPrintPreview);

            // Print Options
            m_pMcChartPrintOptions = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.PrintOptions"));
            m_pMcChartPrintOptions.ImageIndex = CImageHelper.GetIndex("System-PageSetup");
            m_pMcChartPrintOptions.Click += new System.EventHandler(MenuStrip_PrintOptions);
            m_pMcChart.DropDownItems.Add(m_pMcChartPrintOptions);

            m_pMcChart.DropDownItems.Add(new System.Windows.Forms.ToolStripSeparator());

            // Save
            m_pMcChartSave = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.Save"));
            m_pMcChartSave.ImageIndex = CImageHelper.GetIndex("ChartSave");
            m_pMcChartSave.Click += new System.EventHandler(MenuStrip_ChartSave);
            // Ctrl+S triggers the chart save, not the desktop File Save, which has no shortcut.
            // Reassigning Ctrl+S elsewhere would conflict with this binding.
            m_pMcChartSave.ShortcutKeys = Keys.Control | Keys.S;
            m_pMcChart.DropDownItems.Add(m_pMcChartSave);

            // SaveAs
            m_pMcChartSaveAs = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.SaveAs"));
            m_pMcChartSaveAs.ImageIndex = CImageHelper.GetIndex("ChartSaveAs");
            m_pMcChartSaveAs.Click += new System.EventHandler(MenuStrip_ChartSaveAs);
            m_pMcChart.DropDownItems.Add(m_pMcChartSaveAs);

            // Export
            m_pMcChart.DropDownItems.Add(new System.Windows.Forms.ToolStripSeparator());
            // Export sits after its own separator at the bottom of the Chart drop-down and calls
            // MenuStrip_ChartExport.
            m_pMcChartExport = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.Export"));
            m_pMcChartExport.ImageIndex = CImageHelper.GetIndex("MainMenu-Export");
            m_pMcChartExport.Click += new System.EventHandler(MenuStrip_ChartExport);
            m_pMcChart.DropDownItems.Add(m_pMcChartExport);

            //
            // Reports
            //
            m_pMcReports = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.Reports"));
            // The Reports drop-down gets no ImageList, which matches its two items setting no
            // ImageIndex. Adding an icon to a report item would also need an ImageList on this
            // drop-down.
            pMenuStrip.Items.Add(m_pMcReports);

            // Report der Abhängigkeiten je Package
            m_pMcReportsPackageDependencies = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.ReportOfPackageDependencies"));
            // The report handlers are attached by method-group conversion, which produces the same
            // EventHandler as the explicit new System.EventHandler(...) form used elsewhere.
            m_pMcReportsPackageDependencies.Click += MenuStrip_ReportsPackageDependenciesClick;
            m_pMcReports.DropDownItems.Add(m_pMcReportsPackageDependencies);

            // Model Happiness Report
            m_pMcReportsModelHappiness = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.ReportOfModelHappiness"));
            m_pMcReportsModelHappiness.Click += MenuStrip_ReportsModelHappinessClick;
            m_pMcReports.DropDownItems.Add(m_pMcReportsModelHappiness);

            //
            // Tools
            //
            if (!m_pService.IsDesktop())
            {
                // Tools is built only when the service is not a desktop service, the reverse of
                // the File/Server choice above. In desktop mode this method does not assign
                // m_pMcTools, m_pMcImportDevelopment or m_pGenerateSqlBridgeViews.
                m_pMcTools = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.Tools"));
                m_pMcTools.DropDown.ImageList = CImageHelper.ImageList;
                pMenuStrip.Items.Add(m_pMcTools);

                // Import Development
                m_pMcImportDevelopment = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.ImportDevelopment"));
                // Import Development sets no ImageIndex, so it shows no icon even though the Tools
                // drop-down has an ImageList.
                m_pMcImportDevelopment.Click += new System.EventHandler(MenuStrip_ImportDevelopment);
                m_pMcTools.DropDownItems.Add(m_pMcImportDevelopment);

                // Generate SQL Bridge Views
                m_pGenerateSqlBridgeViews = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.GenerateSqlBridgeViews"));
                // This field is named m_pGenerateSqlBridgeViews, without the Mc part, unlike the
                // other menu item fields.
                m_pGenerateSqlBridgeViews.ImageIndex = CImageHelper.GetIndex("MainMenu-GenerateSqlBridgeViews");
                m_pGenerateSqlBridgeViews.Click += new System.EventHandler(MenuStrip_GenerateSqlBridgeViews);
                m_pMcTools.DropDownItems.Add(m_pGenerateSqlBridgeViews);
            }

            // Help
            m_pMcHelp = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.Help"));
            // Help, like Reports, has no drop-down ImageList, and its About item sets no
            // ImageIndex.
            pMenuStrip.Items.Add(m_pMcHelp);

            // About
            m_pMcHelpAbout = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("General.About"));
            m_pMcHelpAbout.Click += new System.EventHandler(MenuStrip_AboutClick);
            m_pMcHelp.DropDownItems.Add(m_pMcHelpAbout);

            // Disable Items
            EnableMenuChart(false);

            // EnableMenuChart(false) runs only after every chart field has been assigned in this
            // call; moved earlier, it would act on chart fields that do not yet hold this strip's
            // items. The returned strip is unattached, and its shortcut keys take effect only once
            // the caller places it on a form.
            return pMenuStrip;
        }
    }
}
