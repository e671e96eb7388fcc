/*
 * Builds documentation for one object, as a set of HTML pages packed into a ZIP or as a PDF, and
 * then either opens it or saves it to a file the user picks. The OK handler picks the route from
 * the two radio buttons and the open-with-reader check box. Both formats start from a ZIP that the
 * data service returns, unpacked into a fresh temp folder. When the chart box is ticked, a package
 * chart exporter runs for each documented package, and each chart it reports is spliced into the
 * unpacked HTML or FO markup. The chart steps report progress through the shared m_progress,
 * m_transferred and m_step fields rather than through the handler passed in, so those fields must
 * be set before any export runs.
 */
#region Using Directives

using RaltaDor.IceNet.Client.Studio.Controls.Documentation;
using RaltaDor.IceNet.Client.Studio.Controls.Properties;
using RaltaDor.IceNet.Client.Studio.Controls.WebBrowser;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.WebProxy;

using ICSharpCode.SharpZipLib.Zip;

using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Diagnostics;

#endregion

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    /// <summary>
    /// A modal form: OK sets DialogResult to OK after doing the work, and Cancel closes it through
    /// the designer-assigned CancelButton.
    /// </summary>
    public class DocumentationCreateDialog : Form
    {
        #region Construction

        /// <summary>
        /// Text file with one target path per line, newest first and at most ten entries. The
        /// constructor reads it to fill the combo box, and a successful pass through the save
        /// branch of the OK handler rewrites it.
        /// </summary>
        internal readonly string recentFile = Path.Combine(ConfigurationHelper.ConfigurationPath, "DocumentationCreateFiles.txt");

        /// <summary>
        /// objectId is what the service calls use; objectName is used for progress titles, the
        /// proposed save file name and the browser tab.
        /// </summary>
        public DocumentationCreateDialog(string objectName, string objectId)
        {
            m_objectName = objectName;
            m_objectId = objectId;

            InitializeComponent();
            Text = CL10nHelper.L10n("General.Documentation");
            m_pButtonCancel.Text = CL10nHelper.L10n("Button.Cancel");

            // Add string in textbox:
            if (File.Exists(recentFile))
            {
                // Items are added in file order, so the most recently used path appears first in
                // the drop-down.
                foreach (var file in File.ReadAllLines(recentFile))
                {
                    m_ComboBoxFileName.Items.Add(file);
                }
            }
            // This overrides the designer default (Checked = true), so charts are only generated
            // when the user ticks the box.
            m_pCheckBoxGeneratModelChart.Checked = false;
            m_pCheckBoxGeneratModelChart.Visible = true;

            // The property is read and its value discarded; any effect comes from its getter
            // alone.
            _ = ConfigurationHelper.EnableExperimentalFeatures;
        }

        #endregion

        private void DocumentationCreateDialog_Load(object sender, EventArgs e)
        {
            this.ApplyStyle();
            Icon = Properties.Resources.App;
        }

        /// <summary>
        /// Opens a save dialog whose filter follows the selected format. Once the user confirms,
        /// the extension of the chosen file decides which radio button ends up checked.
        /// </summary>
        private void m_pButtonSelect_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "Generate documentation";
            saveFileDialog.Filter = "ZIP files (*.zip)|*.zip|PDF files (*.pdf)|*.pdf";
            saveFileDialog.FileName = m_ComboBoxFileName.Text;

            if (!string.IsNullOrEmpty(m_ComboBoxFileName.Text))
            {
                saveFileDialog.InitialDirectory = Path.GetDirectoryName(m_ComboBoxFileName.Text);
            }

            if (m_pRadioButtonHTML.Checked)
            {
                saveFileDialog.DefaultExt = "*.zip";
                saveFileDialog.FilterIndex = 1;
            }
            else if (m_pRadioButtonPDF.Checked)
            {
                saveFileDialog.DefaultExt = "*.pdf";
                saveFileDialog.FilterIndex = 2;
            }
            // This replaces the combo text assigned a few lines above. The dialog therefore
            // proposes the object name, while the starting folder still comes from the path
            // already in the combo box.
            saveFileDialog.FileName = m_objectName;
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                m_ComboBoxFileName.Text = saveFileDialog.FileName;
                // The comparison is case-sensitive, so "report.zip" selects HTML but "REPORT.ZIP"
                // falls to the else branch and selects PDF.
                if (Path.GetExtension(m_ComboBoxFileName.Text).Equals(".zip"))
                {
                    m_pRadioButtonHTML.Checked = true;
                    m_pRadioButtonPDF.Checked = false;
                }
                else
                {
                    m_pRadioButtonHTML.Checked = false;
                    m_pRadioButtonPDF.Checked = true;
                }
            }
        }

        #region user actions

        /// <summary>
        /// Creates a temp folder to hold the final PDF, named after the object, and delegates
        /// download, rendering and opening to UserActionSavePdfDocumentation. Errors escaping that
        /// call are shown in a message box. The method returns false on every path.
        /// </summary>
        bool UserActionShowPdfDocumentation(ContentTransferEventHandler pProgress)
        {
            if (ControlsConfig.Settings.MainFrame == null)
            {
                MessageBox.Show("Need Main Form to show Browser");
            }
            string fileName = m_objectName + ".pdf";

            try
            {
                // Create temp dir:
                string baseDir = Path.Combine(System.IO.Path.GetTempPath(), "icedoc_pdf_" + Guid.NewGuid().ToString());
                // The GUID suffix gives each run its own folder, which is handed to
                // FoldersCleaner.RegisterDir as soon as it exists.
                RaltaDor.IceNet.Client.Studio.WebProxy.Utils.FoldersCleaner.RegisterDir(Directory.CreateDirectory(baseDir));

                // Save PDF file:
                string zipfileName = Path.Combine(baseDir, fileName);
                // UserActionSavePdfDocumentation extracts its sources into a second temp folder of
                // its own; this folder receives only the finished PDF.
                UserActionSavePdfDocumentation(m_objectId, zipfileName, pProgress);
            }
            catch (ServiceErrorException ex)
            {
                MessageBox.Show("Can't save and show documentation: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Can't save and show documentation: " + ex.Message, "Unexpected error:");
            }

            return false;
        }

        /// <summary>
        /// Fetches the documentation ZIP through DocumentationSave and unpacks it flat into
        /// baseDir. It returns false only when the service call reports failure. Each entry is
        /// buffered fully in memory and then written to the path that GetExtractionPath approves.
        /// </summary>
        bool DownloadHtmlDataFromServer(string baseDir)
        {
            // Get value:
            byte[] byteContent;
            if (!ControlsConfig.Settings.DataService.DocumentationSave(m_objectId, out byteContent))
            {
                return false;
            }

            ZipInputStream s = new ZipInputStream(new MemoryStream(byteContent));
            ZipEntry theEntry;
            while ((theEntry = s.GetNextEntry()) != null)
            {
                string fileName = theEntry.Name;
                // Size is the entry's declared uncompressed length as a long, narrowed to int
                // here. It is used later as the number of buffered bytes to write.
                int size = (int)theEntry.Size;

                MemoryStream st = new MemoryStream();
                int len = 0;
                byte[] data = new byte[4096];
                // Read returns 0 at the end of the current entry rather than the end of the
                // archive, so this loop copies exactly one entry's decompressed bytes.
                while ((len = s.Read(data, 0, data.Length)) > 0)
                {
                    st.Write(data, 0, len);
                }
                var byteContent2 = st.ToArray();

                // Write file:
                string targetFileName = GetExtractionPath(baseDir, fileName);
                using (FileStream streamWriter = File.Create(targetFileName))
                {
                    streamWriter.Write(byteContent2, 0, size);
                }
            }
            return true;
        }

        /// <summary>
        /// Resolves an entry name against baseDir and throws IOException unless the result stays
        /// inside it. Example: with baseDir C:\T\d, the entry "..\x.txt" resolves to C:\T\x.txt,
        /// which does not start with "C:\T\d\", so it is rejected. The trailing separator added to
        /// the prefix stops a sibling such as C:\T\d2\a from passing as if it lay under C:\T\d. The
        /// comparison ignores case.
        /// </summary>
        private static string GetExtractionPath(string baseDir, string entryName)
        {
            string basePath = Path.GetFullPath(baseDir);
            string targetPath = Path.GetFullPath(Path.Combine(basePath, entryName));
            string prefix = basePath.EndsWith(Path.DirectorySeparatorChar.ToString())
                ? basePath
                : basePath + Path.DirectorySeparatorChar;
            if (!targetPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException("Archive entry is outside the target directory: " + entryName);
            }
            return targetPath;
        }

        /// <summary>
        /// Reports 5%, unpacks the server ZIP into baseDir, and, when the chart box is ticked, adds
        /// charts while progress runs from 10 to 100. Errors are shown in message boxes and not
        /// rethrown. The method returns false only when the download call reports failure and true
        /// otherwise, including after a caught error. A cancel from the progress dialog arrives
        /// here as ProgressException and is shown under the unexpected-error title.
        /// </summary>
        bool GenerateHtmlDocumentation(ContentTransferEventHandler pProgress, string baseDir)
        {
            
            try
            {
                HandleProgress(pProgress, 5, 100, "Download data from server...");

                bool result = DownloadHtmlDataFromServer(baseDir);
                if (result == false)
                {
                    return false;
                }
                if (m_pCheckBoxGeneratModelChart.Checked)
                {
                    HandleProgress(pProgress, 10, 100, "Generating charts...");
                    // Position 10 plus a span of 90 means the last chart tick lands at 100.
                    AddChartsToHtml(baseDir, pProgress, 10, 90);
                }
            }
            catch (ServiceErrorException ex)
            {
                MessageBox.Show("Can't save and show documentation: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Can't save and show documentation: " + ex.Message, "Unexpected error:");
            }

            return true;
        }

        /// <summary>
        /// Generates the HTML pages into a new temp folder, then opens the folder's index.html in a
        /// new WebBrowserControl shown in the main frame as content. The result of
        /// GenerateHtmlDocumentation is not checked before navigating. The method returns false on
        /// every path.
        /// </summary>
        bool UserActionShowHtmlDocumentation(ContentTransferEventHandler pProgress)
        {
            if (ControlsConfig.Settings.MainFrame == null)
            {
                MessageBox.Show("Need Main Form to show Browser");
            }
            // Create temp dir:
            string baseDir = Path.Combine(System.IO.Path.GetTempPath(), "icedoc_html_" + Guid.NewGuid().ToString());
            RaltaDor.IceNet.Client.Studio.WebProxy.Utils.FoldersCleaner.RegisterDir(Directory.CreateDirectory(baseDir));

            GenerateHtmlDocumentation(pProgress, baseDir);
            IWebBrowserControl webBrowser = new WebBrowserControl(ControlsConfig.Settings.DataService,
                ControlsConfig.Settings.MainFrame, typeof(WebBrowserControl).Name, m_objectName);
            webBrowser.NavigateTo(Path.Combine(baseDir, "index.html"));
            ControlsConfig.Settings.MainFrame.DisplayControl(webBrowser, DisplayStyle.Content);

            
            return false;
        }

        /// <summary>
        /// Finds the first package whose name matches exactly and sets count to its number of
        /// object types plus relationship types. Example: 4 object types and 3 relationship types
        /// give 7. It returns false only when a service call fails. An unknown name leaves count at
        /// 0 and returns true.
        /// </summary>
        bool CountOfPackageRelationshipsAndTypes(PackageInfo[] pInfos, string packageName, out int count)
        {
            count = 0;
            for (int i = 0; i < pInfos.Length; i++)
            {
                if (pInfos[i].Name == packageName)
                {
                    ObjectTypeInfo[] objTypes = null;
                    if (ControlsConfig.Settings.DataService.PackageGetObjTypes(pInfos[i].Id, out objTypes) == false)
                    {
                        return false;
                    }

                    RelTypeInfo[] relTypes = null;
                    if (ControlsConfig.Settings.DataService.PackageGetRelTypes(pInfos[i].Id, out relTypes) == false)
                    {
                        return false;
                    }

                    count = objTypes.Length + relTypes.Length;
                    return true;
                }
            }

            return true;
        }

        /// <summary>
        /// Totals the progress ticks needed for chart generation. Each relationship from the object
        /// of the documented-packages type adds that package's type count plus one for its model
        /// chart. Example: two packages with 7 and 2 types give 8 + 3 = 11. The relationships are
        /// also passed out so the callers can loop over the same list.
        /// </summary>
        bool CountStepInGeneratingCharts(out int count, out RelationshipInfo[] aRelsFrom)
        {
            count = 0;
            aRelsFrom = null;
            ObjectDetail detail;
            if (ControlsConfig.Settings.DataService.ObjectGetDetails(m_objectId, out detail) == false)
            {
                return false;
            }

            if (ControlsConfig.Settings.DataService.ObjectGetRelationships(m_objectId, "", RelDirection.From, out aRelsFrom) == false)
            {
                return false;
            }

            PackageInfo[] infos = null;
            if (ControlsConfig.Settings.DataService.PackageGetList(out infos) == false)
            {
                return false;
            }

            foreach (RelationshipInfo info in aRelsFrom)
            {
                RelationshipInfo info1 = info;
                // The same literal, compared case-sensitively, is used in AddChartsToHtml and
                // AddChartsToPdf, so the counted steps match the packages actually exported.
                if (info1.RelTypeName.Equals("IceNet.Development.DocumentedPackages"))
                {
                    string packageName = info1.ObjectTo.Name;

                    int countRelsAndTypes;
                    if (CountOfPackageRelationshipsAndTypes(infos, packageName, out countRelsAndTypes) == false)
                    {
                        return false;
                    }
                    count += countRelsAndTypes;

                    count++; // model chart
                }
            }
            return false;
        }

        /// <summary>
        /// For each documented package: one tick for the model chart, a lookup of the package id, a
        /// copy of the package page without its first line, a chart export whose ChartCreated
        /// events insert images into that copy, and finally a rebuild of the page from the copy.
        /// The order matters: AddChartToHtml edits the .xml copy, so htmlToXml must run before
        /// ExportPackage and xmlToHtml after it.
        /// </summary>
        bool AddChartsToHtml(string baseDir, ContentTransferEventHandler pProgress, int positionInProgressBar, int stepInProgressBar)
        {
            // Count the number of packages:
            int count;
            RelationshipInfo[] aRelsFrom;

            CountStepInGeneratingCharts(out count, out aRelsFrom);

            // Example: position 10, span 90 and 11 counted steps give m_step of about 8.18. After
            // all 11 ticks, m_transferred reaches 100.
            m_transferred = positionInProgressBar;
            m_step = stepInProgressBar / (double)count;

            foreach (RelationshipInfo info in aRelsFrom)
            {
                RelationshipInfo info1 = info;
                if (info1.RelTypeName.Equals("IceNet.Development.DocumentedPackages"))
                {
                    // Each package has its own page at the root of baseDir, named after the
                    // package. The ChartCreated handler reads this field and m_packageName because
                    // the event carries only the type name and the chart file name.
                    m_packageHtmlFileName = baseDir + "/" + info1.ObjectTo.Name + ".html";
                    m_packageName = info1.ObjectTo.Name;

                    // Generating model chart;
                    HandleProgressSmallStep();
                    string packageId = GetPackageIdByName(m_packageName, out m_packageInfo);

                    htmlToXml();

                    PackageChartExporter packageChartExporterHtml = new PackageChartExporter(
                        ControlsConfig.Settings.DataService, 
                        ControlsConfig.Settings.MainFrame,
                        packageId, baseDir, false);
                    // A new exporter is subscribed on every pass, so each ChartCreated event
                    // belongs to the package whose fields were just set.
                    packageChartExporterHtml.ChartCreated += this.packageChartExporterHtml_ChartCreated;
                    packageChartExporterHtml.ExportPackage();

                    xmlToHtml();
                }
            }

            return true;
        }

        /// <summary>
        /// Called once per chart the exporter reports: the image is inserted into the current
        /// package page, then progress advances one step.
        /// </summary>
        void packageChartExporterHtml_ChartCreated(int count, int step, string typeName, string fileName)
        {
            AddChartToHtml(typeName, fileName);
            HandleProgressSmallStep();
        }

        /// <summary>
        /// remove "<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.01 Transitional//EN">"
        /// </summary>
        void htmlToXml()
        {
            // Whatever the first line holds is dropped, and the remaining lines go to "<page>.xml"
            // beside the page. AddChartToHtml loads that copy with XmlDocument, so the rest must
            // be well-formed XML; otherwise each insertion fails and is only written to the
            // console.
            StreamReader sr;
            StreamWriter sw = File.CreateText(m_packageHtmlFileName + ".xml");            
            sr = File.OpenText(m_packageHtmlFileName);
            String input = sr.ReadLine();                    // no DocType
            input = sr.ReadLine();
            while (input != null)
            {
                sw.WriteLine(input);
                input = sr.ReadLine();
            }
            sr.Close();
            sw.Close();
        }

        /// <summary>
        /// add "<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.01 Transitional//EN">"
        /// </summary>
        void xmlToHtml()
        {
            // Overwrites the original page with a doctype line followed by every line of the
            // edited .xml copy. The .xml copy stays in the folder. The doctype written here quotes
            // its public identifier with single quotes.
            using (StreamWriter sw = File.CreateText(m_packageHtmlFileName))
            using (StreamReader sr = File.OpenText(m_packageHtmlFileName + ".xml"))
            {
                // add DocType
                sw.WriteLine("<!DOCTYPE HTML PUBLIC " + "\'" + "-//W3C//DTD HTML 4.01 Transitional//EN" + "\'" + ">");
                String input = sr.ReadLine();
                while (input != null)
                {
                    sw.WriteLine(input);
                    input = sr.ReadLine();
                }
            }
        }

        void AddChartToHtml(string typeName, string chartFileName)
        {
            string fileName = m_packageHtmlFileName + ".xml";
            try
            {
                XmlDocument doc = new XmlDocument();

                doc.Load(fileName);


                string typeNamePrefix = "objtype_";
                if (chartFileName[0] == 'r')
                {
                    typeNamePrefix = "reltype_";
                }
                // The image is appended inside the fourth sibling after the anchor, so this
                // depends on the exact node order that follows each anchor in the server's HTML.
                XmlNode nodeList = doc.SelectSingleNode("/html/body/a[@name='"+typeNamePrefix+typeName+"']").NextSibling.NextSibling.NextSibling.NextSibling;

                XmlDocumentFragment fragment = doc.CreateDocumentFragment();
                // The src is relative to the page at the root of baseDir and expects the chart in
                // a folder named after the package.
                fragment.InnerXml = "<img src='" + m_packageName + "/" + chartFileName + "' />";

                nodeList.AppendChild(fragment);

                doc.Save(fileName); // saves data to file
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: {0}", e.ToString());
            }

            return;
        }

        /// <summary>
        /// Linear search of the package list; the first exact name match wins. When no name
        /// matches, the result is "-1" and packageInfo is a new, empty PackageInfo.
        /// </summary>
        string GetPackageIdByName(string name, out PackageInfo packageInfo)
        {
            PackageInfo[] packageInfos = null;
            ControlsConfig.Settings.DataService.PackageGetList(out packageInfos);
            foreach (PackageInfo pi in packageInfos)
            {
                if (pi.Name == name)
                {
                    packageInfo = pi;
                    return pi.Id;
                }
            }

            packageInfo = new PackageInfo();
            return "-1";
        }

        /// <summary>
        /// Does nothing when no handler is given. Otherwise it raises the progress event
        /// synchronously. If the handler set Cancel, it throws ProgressException carrying the
        /// message plus "- aborted by" and the user name. The exception unwinds to the nearest
        /// catch in the user-action methods.
        /// </summary>
        void HandleProgress(ContentTransferEventHandler pProgress, int transferredSize, int totalSize, string message)
        {
            if (pProgress != null)
            {
                ContentTransferEventArgs args = new ContentTransferEventArgs(transferredSize, totalSize, message);
                pProgress(this, args);

                if (args.Cancel)
                {
                    throw new ProgressException(message + "- aborted by " + ControlsConfig.Settings.UserName);
                }
            }
        }

        /// <summary>
        /// A fractional accumulator, so fractional steps do not drift. Rounding happens only when
        /// reporting: 18.18 is reported as 18.
        /// </summary>
        double m_transferred;
        double m_step;
        /// <summary>
        /// Progress handler used by HandleProgressSmallStep; the OK handler assigns it in the
        /// open-with-reader branch.
        /// </summary>
        ContentTransferEventHandler m_progress;

        /// <summary>
        /// Advances by m_step and reports the truncated total out of 100 through m_progress.
        /// </summary>
        void HandleProgressSmallStep()
        {
            m_transferred += m_step;

            HandleProgress(m_progress, (int)m_transferred, 100, "Generating charts...");
        }

        /// <summary>
        /// Works like AddChartsToHtml, but every package's charts go into one shared modeldoc.fo in
        /// baseDir. Because that file is already XML, no doctype stripping or rebuilding is needed.
        /// Charts are exported as PNG, and each is inserted after its placeholder block by
        /// AddChartToPdf.
        /// </summary>
        bool AddChartsToPdf(string baseDir, ContentTransferEventHandler pProgress, int positionInProgressBar, int stepInProgressBar)
        {
            // Count the number of packages:
            int count;
            RelationshipInfo[] aRelsFrom;

            CountStepInGeneratingCharts(out count, out aRelsFrom);

            m_transferred = positionInProgressBar;
            m_step = stepInProgressBar / (double)count;

            foreach (RelationshipInfo info in aRelsFrom)
            {
                RelationshipInfo info1 = info;
                if (info1.RelTypeName.Equals("IceNet.Development.DocumentedPackages"))
                {
                    // m_packageName is read by AddChartToPdf to build each image path, so it must
                    // be set before ExportPackage raises events.
                    m_packageName = info1.ObjectTo.Name;
                    m_packagePdfFileName = baseDir + "/modeldoc.fo";

                    // Generating model chart;
                    HandleProgressSmallStep();
                    string packageId = GetPackageIdByName(m_packageName, out m_packageInfo);
                    PackageChartExporter packageChartExporterPdf = new PackageChartExporter(
                           ControlsConfig.Settings.DataService,
                           ControlsConfig.Settings.MainFrame,
                           packageId, baseDir, false)
                           { ImageFormat = System.Drawing.Imaging.ImageFormat.Png };
                    packageChartExporterPdf.ChartCreated += this.packageChartExporterPdf_ChartCreated;
                    packageChartExporterPdf.ExportPackage();
                }
            }
            return true;
        }

        void packageChartExporterPdf_ChartCreated(int count, int step, string typeName, string fileName)
        {
            AddChartToPdf(typeName, fileName);
            HandleProgressSmallStep();
        }

        /// <summary>
        /// Loads modeldoc.fo, builds an fo:block holding an 18 cm wide external-graphic scaled down
        /// uniformly to fit, and inserts it directly after a placeholder block. A chart file name
        /// starting with 'o' targets id "ObjTypeChart_&lt;type&gt;", and anything else targets
        /// "RelTypeChart_&lt;type&gt;". Dots in the type name become underscores: "Core.Item" gives
        /// ObjTypeChart_Core_Item. The file is saved after every chart, and failures are only
        /// printed to the console.
        /// </summary>
        void AddChartToPdf(string typeName, string chartFileName)
        {
            string fileName = this.m_packagePdfFileName;
            try
            {

                XmlDocument doc = new XmlDocument();

                doc.Load(fileName);

                XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
                // XPath prefixes are resolved only through this manager, not through the
                // document's own declarations, so "fo" must be registered for the queries below.
                ns.AddNamespace("fo", "http://www.w3.org/1999/XSL/Format");

                XmlDocumentFragment fragment = doc.CreateDocumentFragment();

                // package name + "/" + chart file name
                string path = m_packageName + "/" + chartFileName;
                // The fragment declares xmlns:fo itself because fragment markup is parsed on its
                // own and needs the prefix bound.
                fragment.InnerXml = 
                    "<fo:block xmlns:fo=\"http://www.w3.org/1999/XSL/Format\" text-align=\"left\" padding=\"0pt\" font-size=\"0pt\">" +
                    "<fo:external-graphic src=\"" + path + "\" width=\"18cm\"" +
                    "                     content-width=\"scale-down-to-fit\" content-height=\"scale-down-to-fit\" scaling=\"uniform\" />" +
                    "</fo:block>";
                if (chartFileName[0] == 'o')
                {
                    XmlNode objNode = doc.SelectSingleNode("//fo:block[@id='ObjTypeChart_" + typeName.Replace('.','_') + "']", ns);
                    objNode.ParentNode.InsertAfter(fragment, objNode);
                }
                else
                {
                    XmlNode objNode = doc.SelectSingleNode("//fo:block[@id='RelTypeChart_" + typeName.Replace('.', '_') + "']", ns);
                    objNode.ParentNode.InsertAfter(fragment, objNode);
                }
                doc.Save(fileName); // saves data to file
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: {0}", e.ToString());
            }

            return;
        }

        /// <summary>
        /// Progress runs 5 (download), 6 (folder), 8 (extract), 9 to 79 (optional charts), then 79,
        /// 80, 85, 90 and 100. Downloads the ZIP from DocumentationSaveXml, extracts it into a new
        /// temp folder, optionally adds charts to modeldoc.fo, renders that file to zipfileName as
        /// PDF with PDFGenerator, and opens the result. Errors are logged through the data service
        /// and shown in a message box. The method returns true only when every step, including the
        /// viewer launch, succeeds.
        /// </summary>
        bool UserActionSavePdfDocumentation(string objectId, string zipfileName, ContentTransferEventHandler pProgress)
        {
            try
            {
                HandleProgress(pProgress, 5, 100, "Download data from server...");

                // Get value:
                byte[] byteContent;
                if (ControlsConfig.Settings.DataService.DocumentationSaveXml(objectId, out byteContent) == false)
                {
                    return false;
                }

                HandleProgress(pProgress, 6, 100, "Create working directory...");

                // Create temp dir:
                string baseDir = Path.Combine(Path.GetTempPath(), "icedoc_pdf_" + Guid.NewGuid().ToString());
                RaltaDor.IceNet.Client.Studio.WebProxy.Utils.FoldersCleaner.RegisterDir(Directory.CreateDirectory(baseDir));

                HandleProgress(pProgress, 8, 100, "Extract ZIP from server...");

                // Extract files:
                using (MemoryStream ms = new MemoryStream(byteContent))
                using (var s = new ZipInputStream(ms))
                {
                    ZipEntry theEntry;
                    while ((theEntry = s.GetNextEntry()) != null)
                    {
                        string fileName = theEntry.Name;
                        int size = (int)theEntry.Size;

                        MemoryStream st = new MemoryStream();
                        int len = 0;
                        byte[] data = new byte[4096];
                        while ((len = s.Read(data, 0, data.Length)) > 0)
                        {
                            st.Write(data, 0, len);
                        }

                        byte[] byteContent2 = st.ToArray();

                        // Write file:
                        string targetFileName = GetExtractionPath(baseDir, fileName);
                        using (FileStream streamWriter = File.Create(targetFileName))
                        {
                            streamWriter.Write(byteContent2, 0, size);
                        }
                    }
                }
                if (m_pCheckBoxGeneratModelChart.Checked)
                {
                    HandleProgress(pProgress, 9, 100, "Generating charts...");
                    // Chart ticks go through m_progress, spread over 70 points. Example: 14
                    // counted steps give 5 points per tick.
                    AddChartsToPdf(baseDir, m_progress, 9, (79 - 9));
                }

                HandleProgress(pProgress, 79, 100, "Performing FOP transformation...");

                HandleProgress(pProgress, 80, 100, "Performing PDF transformation...");

                HandleProgress(pProgress, 85, 100, "Performing PDF transformation...");

                // The FO source is the file charts were inserted into; despite its name,
                // zipfileName receives the PDF.
                PDFGenerator.Generate(
                    Path.Combine(baseDir, "modeldoc.fo"),
                    zipfileName);

                HandleProgress(pProgress, 90, 100, "Start PDF viewer...");

                // Open with reader:

                Process process = new Process();
                // With UseShellExecute, the operating system opens the PDF with whatever
                // application is associated with the extension.
                process.StartInfo.FileName = zipfileName;
                process.StartInfo.UseShellExecute = true;
                process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                process.Start();

                HandleProgress(pProgress, 100, 100, "");

                return true;
            }
            catch (ServiceErrorException ex)
            {
                ControlsConfig.Settings.DataService.LogMessage(LogMsgType.Error, ex.ToString());
                MessageBox.Show("Can't save PDF documentation: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
            }
            catch (Exception ex)
            {
                ControlsConfig.Settings.DataService.LogMessage(LogMsgType.Error, ex.ToString());
                MessageBox.Show("Can't save PDF documentation: " + ex.Message, "Unexpected error:");
            }

            return false;
        }

        /// <summary>
        /// Generates the HTML pages in a temp folder and packs the whole folder, recursively and
        /// with an empty filter, into fileName with FastZip. The package .xml copies left by chart
        /// generation go into the ZIP as well. It returns true once the ZIP is written; errors are
        /// shown and yield false.
        /// </summary>
        bool UserActionSaveDocumentation(ContentTransferEventHandler pProgress, string fileName)
        {
            // 1. Create temp dir
            try
            {
                string baseDir = Path.Combine(System.IO.Path.GetTempPath(), "icedoc_html_" + Guid.NewGuid().ToString());
                RaltaDor.IceNet.Client.Studio.WebProxy.Utils.FoldersCleaner.RegisterDir(Directory.CreateDirectory(baseDir));

                GenerateHtmlDocumentation(pProgress, baseDir);

                FastZip zip = new FastZip();
                zip.CreateZip(fileName, baseDir, true, "");
                return true;
            }
            catch (ServiceErrorException ex)
            {
                MessageBox.Show("Can't save documentation: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Can't save documentation: " + ex.Message, "Unexpected error:");
            }

            return false;
        }
        #endregion

        /// <summary>
        /// With open-with-reader ticked, the output is built in temp folders and displayed.
        /// Otherwise it is saved to the combo box path after validating the folder and extension,
        /// and the path is recorded as recent. Each format block shows a modeless progress dialog
        /// owned by this form and closes it in finally. The radio buttons are exclusive, so only
        /// one block runs. The early returns leave this dialog open; other paths set DialogResult
        /// to OK, which closes it.
        /// </summary>
        private void m_pButtonOk_Click(object sender, EventArgs e)
        {
            
            try
            {
                if (m_pCheckBoxOpenWithReader.Checked)
                {
                    if (m_pRadioButtonHTML.Checked)
                    {
                        ProgressDialog m_pDlgProgress = new ProgressDialog(m_objectName);
                        try
                        {
                            m_pDlgProgress.IsTransfer = false;
                            m_pDlgProgress.Activity = CL10nHelper.L10n("Title.GeneratingHtmlDocumentation");
                            m_pDlgProgress.ProgressText = CL10nHelper.L10n("Label.PercentOfTaskComplete");
                            m_pDlgProgress.Show(this);    
                            
                            m_pDlgProgress.TopLevel = true;

                            // Stored in the field so the chart steps, which report through
                            // m_progress, reach this progress dialog.
                            m_progress = new ContentTransferEventHandler(m_pDlgProgress.UpdateProgress);
                            UserActionShowHtmlDocumentation(m_progress);
                        }
                        catch (ServiceErrorException ex)
                        {
                            this.DialogResult = DialogResult.OK;
                            MessageBox.Show("Can't export folder: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
                        }
                        catch (Exception ex)
                        {
                            this.DialogResult = DialogResult.OK;
                            MessageBox.Show("Can't export folder: " + ex.Message, "Unexpected error:");
                        }
                        finally
                        {
                            m_pDlgProgress.Close();
                        }



                    }

                    if (m_pRadioButtonPDF.Checked)
                    {
                        ProgressDialog m_pDlgProgress = new ProgressDialog(m_objectName);
                        try
                        {
                            m_pDlgProgress.IsTransfer = false;
                            m_pDlgProgress.Activity = CL10nHelper.L10n("Title.GeneratingPdfDocumentation");
                            m_pDlgProgress.ProgressText = CL10nHelper.L10n("Label.PercentOfTaskComplete");
                            m_pDlgProgress.Show(this); 
                            m_pDlgProgress.TopLevel = true;
                            m_progress = new ContentTransferEventHandler(m_pDlgProgress.UpdateProgress);
                            UserActionShowPdfDocumentation(m_progress);
                        }
                        catch (ServiceErrorException ex)
                        {
                            this.DialogResult = DialogResult.OK;
                            MessageBox.Show("Can't export folder: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
                        }
                        catch (Exception ex)
                        {
                            this.DialogResult = DialogResult.OK;
                            MessageBox.Show("Can't export folder: " + ex.Message, "Unexpected error:");
                        }
                        finally
                        {
                            m_pDlgProgress.Close();
                        }
                    }
                }
                else
                {
                    string fileName = m_ComboBoxFileName.Text;

                    string baseDir = null;
                    try
                    {
                        // The catch covers Path.GetDirectoryName rejecting a malformed path: a
                        // localized message is shown and the dialog stays open for correction.
                        baseDir = Path.GetDirectoryName(fileName);
                    }
                    catch (ArgumentException ex)
                    {
                        MessageBox.Show(this, string.Format(CL10nHelper.L10n("InfoPopup.InvalidPath"), fileName) + "\n" + ex.Message, "Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // A missing folder is created only after the user confirms; choosing Cancel
                    // leaves the dialog open.
                    if (!Directory.Exists(baseDir))
                    {
                        if (MessageBox.Show(this, string.Format(CL10nHelper.L10n("InfoPopup.CreateNotExistedDirectory"), baseDir), CL10nHelper.L10n("Title.CreateDirectory"),
                            MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                        {
                            Directory.CreateDirectory(baseDir);
                        }
                        else
                        {
                            return;
                        }
                    }

                    string fileType = ".zip";
                    if (m_pRadioButtonPDF.Checked)
                    {
                        fileType = ".pdf";
                    }

                    // The comparison is case-sensitive. Example: with PDF selected,
                    // "C:\docs\model.txt" leads to the proposal "C:\docs\model.pdf". Yes adopts it
                    // and also updates the combo box, No keeps the typed name, and Cancel aborts.
                    if (!Path.GetExtension(fileName).Equals(fileType))
                    {
                        string fileNameWithExtension = Path.GetDirectoryName(fileName) + @"\" + Path.GetFileNameWithoutExtension(fileName) + fileType;
                        DialogResult result = MessageBox.Show(this, string.Format(CL10nHelper.L10n("InfoPopup.ChangeFilePathFromTo"), fileName, fileNameWithExtension),
                            CL10nHelper.L10n("General.File"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        if (result == DialogResult.Yes)
                        {
                            fileName = fileNameWithExtension;
                            m_ComboBoxFileName.Text = fileNameWithExtension;
                        }
                        else
                        {
                            if (result == DialogResult.Cancel)
                            {
                                return;
                            }
                        }
                    }

                    if (m_pRadioButtonHTML.Checked)
                    {
                        ProgressDialog m_pDlgProgress = new ProgressDialog(m_objectName);
                        try
                        {
                            m_pDlgProgress.IsTransfer = false;
                            m_pDlgProgress.Activity = CL10nHelper.L10n("Title.GeneratingHtmlDocumentation");
                            m_pDlgProgress.ProgressText = CL10nHelper.L10n("Label.PercentOfTaskComplete");
                            m_pDlgProgress.Show(this);
                            m_pDlgProgress.TopLevel = true;

                            // The combo text is passed, which equals fileName once a proposed
                            // extension change has been accepted.
                            UserActionSaveDocumentation(new ContentTransferEventHandler(m_pDlgProgress.UpdateProgress), m_ComboBoxFileName.Text);
                        }
                        catch (ServiceErrorException ex)
                        {
                            this.DialogResult = DialogResult.OK;
                            MessageBox.Show("Can't export folder: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
                        }
                        catch (Exception ex)
                        {
                            this.DialogResult = DialogResult.OK;
                            MessageBox.Show("Can't export folder: " + ex.Message, "Unexpected error:");
                        }
                        finally
                        {
                            m_pDlgProgress.Close();
                        }
                    }

                    if (m_pRadioButtonPDF.Checked)
                    {
                        ProgressDialog m_pDlgProgress = new ProgressDialog(m_objectName);
                        try
                        {
                            m_pDlgProgress.IsTransfer = false;
                            m_pDlgProgress.Activity = CL10nHelper.L10n("Title.GeneratingPdfDocumentation");
                            m_pDlgProgress.ProgressText = CL10nHelper.L10n("Label.PercentOfTaskComplete");
                            m_pDlgProgress.Show(this);
                            m_pDlgProgress.TopLevel = true;
                            UserActionSavePdfDocumentation(m_objectId, m_ComboBoxFileName.Text,
                                new ContentTransferEventHandler(m_pDlgProgress.UpdateProgress));

                        }
                        catch (ServiceErrorException ex)
                        {
                            this.DialogResult = DialogResult.OK;
                            MessageBox.Show("Can't export folder: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
                        }
                        catch (Exception ex)
                        {
                            this.DialogResult = DialogResult.OK;
                            MessageBox.Show("Can't export folder: " + ex.Message, "Unexpected error:");
                        }
                        finally
                        {
                            m_pDlgProgress.Close();
                        }
                    }

                    // Add file name to recent files list:
                    List<string> files = new List<string>(
                        File.Exists(recentFile) ? File.ReadAllLines(recentFile) : new string[0]);

                    // Removing before inserting keeps entries unique (by exact, case-sensitive
                    // match) and moves a reused path to the top. Example: A, B, C, then saving B
                    // gives B, A, C. An eleventh entry is cut off.
                    files.Remove(fileName);
                    files.Insert(0, fileName);

                    if (files.Count > 10)
                    {
                        files.RemoveRange(10, files.Count - 10);
                    }

                    File.WriteAllLines(recentFile, files.ToArray());
                }

                this.DialogResult = DialogResult.OK;
            }
            catch (ServiceErrorException ex)
            {
                this.DialogResult = DialogResult.OK;
                MessageBox.Show("Can't export folder: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
            }
            catch (Exception ex)
            {
                this.DialogResult = DialogResult.OK;
                MessageBox.Show("Can't export folder: " + ex.Message, "Unexpected error:");
            }
        }

        /// <summary>
        /// The download group is enabled only when the user will save rather than open. This
        /// matches the designer start state: the box is ticked and the group disabled.
        /// </summary>
        private void m_pCheckBoxOpenWithReader_Click(object sender, EventArgs e)
        {
            
            if (m_pCheckBoxOpenWithReader.Checked)
            {
                m_pGroupBoxDownload.Enabled = false;
            }
            else
            {
                m_pGroupBoxDownload.Enabled = true;
            }
        }

        private void m_pCheckBoxOpenWithReader_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns the first installed image encoder whose MIME type matches exactly, or null if
        /// none does.
        /// </summary>
        private System.Drawing.Imaging.ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            System.Drawing.Imaging.ImageCodecInfo[] encoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
            for (int i = 0; i < encoders.Length; i++)
                if (encoders[i].MimeType == mimeType)
                    return encoders[i];
            return null;
        }

        #region Fields

        /// <summary>
        /// The object's id as sent to every data service call.
        /// </summary>
        private string m_objectId;
        /// <summary>
        /// Display name, used for progress titles, the proposed save name, the temp PDF name and
        /// the browser tab.
        /// </summary>
        private string m_objectName;

        //модель
        private string m_packageHtmlFileName;
        /// <summary>
        /// Path of modeldoc.fo in the current extraction folder. It is read by AddChartToPdf
        /// because the ChartCreated event does not carry it.
        /// </summary>
        private string m_packagePdfFileName;
        /// <summary>
        /// Name of the package being exported; it forms the folder part of each inserted image
        /// path.
        /// </summary>
        private string m_packageName;
        private PackageInfo m_packageInfo;
        #endregion

        /// <summary>
        /// Thrown by HandleProgress when the user cancels. Callers catch it through their general
        /// Exception handlers.
        /// </summary>
        private class ProgressException : Exception
        {
            public ProgressException(string message)
                : base(message)
            {
            }
        }

        /// <summary>
        /// Releases designer components when disposing, then defers to Form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Designer layout. It starts with HTML selected, both check boxes ticked and the download
        /// group disabled; the constructor then unticks the chart box.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pLabelFile = new System.Windows.Forms.Label();
            this.m_pButtonSelect = new System.Windows.Forms.Button();
            this.m_pButtonOk = new System.Windows.Forms.Button();
            this.m_pButtonCancel = new System.Windows.Forms.Button();
            this.m_pGroupBoxOptions = new System.Windows.Forms.GroupBox();
            this.m_pCheckBoxGeneratModelChart = new System.Windows.Forms.CheckBox();
            this.m_pCheckBoxOpenWithReader = new System.Windows.Forms.CheckBox();
            this.m_pRadioButtonPDF = new System.Windows.Forms.RadioButton();
            this.m_pRadioButtonHTML = new System.Windows.Forms.RadioButton();
            this.m_pGroupBoxDownload = new System.Windows.Forms.GroupBox();
            this.m_ComboBoxFileName = new System.Windows.Forms.ComboBox();
            this.m_pGroupBoxOptions.SuspendLayout();
            this.m_pGroupBoxDownload.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pLabelFile
            // 
            this.m_pLabelFile.AutoSize = true;
            this.m_pLabelFile.Location = new System.Drawing.Point(16, 22);
            this.m_pLabelFile.Name = "m_pLabelFile";
            this.m_pLabelFile.Size = new System.Drawing.Size(55, 13);
            this.m_pLabelFile.TabIndex = 7;
            this.m_pLabelFile.Text = "File name:";
            // 
            // m_pButtonSelect
            // 
            this.m_pButtonSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pButtonSelect.Location = new System.Drawing.Point(329, 41);
            this.m_pButtonSelect.Name = "m_pButtonSelect";
            this.m_pButtonSelect.Size = new System.Drawing.Size(26, 22);
            this.m_pButtonSelect.TabIndex = 9;
            this.m_pButtonSelect.Text = "...";
            this.m_pButtonSelect.UseVisualStyleBackColor = true;
            this.m_pButtonSelect.Click += new System.EventHandler(this.m_pButtonSelect_Click);
            // 
            // m_pButtonOk
            // 
            this.m_pButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pButtonOk.Location = new System.Drawing.Point(226, 220);
            this.m_pButtonOk.Name = "m_pButtonOk";
            this.m_pButtonOk.Size = new System.Drawing.Size(75, 23);
            this.m_pButtonOk.TabIndex = 10;
            this.m_pButtonOk.Text = "OK";
            this.m_pButtonOk.UseVisualStyleBackColor = true;
            this.m_pButtonOk.Click += new System.EventHandler(this.m_pButtonOk_Click);
            // 
            // m_pButtonCancel
            // 
            this.m_pButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_pButtonCancel.Location = new System.Drawing.Point(307, 220);
            this.m_pButtonCancel.Name = "m_pButtonCancel";
            this.m_pButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.m_pButtonCancel.TabIndex = 11;
            this.m_pButtonCancel.Text = "Cancel";
            this.m_pButtonCancel.UseVisualStyleBackColor = true;
            // 
            // m_pGroupBoxOptions
            // 
            this.m_pGroupBoxOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pGroupBoxOptions.Controls.Add(this.m_pCheckBoxGeneratModelChart);
            this.m_pGroupBoxOptions.Controls.Add(this.m_pCheckBoxOpenWithReader);
            this.m_pGroupBoxOptions.Controls.Add(this.m_pRadioButtonPDF);
            this.m_pGroupBoxOptions.Controls.Add(this.m_pRadioButtonHTML);
            this.m_pGroupBoxOptions.Location = new System.Drawing.Point(12, 7);
            this.m_pGroupBoxOptions.Name = "m_pGroupBoxOptions";
            this.m_pGroupBoxOptions.Size = new System.Drawing.Size(370, 117);
            this.m_pGroupBoxOptions.TabIndex = 1;
            this.m_pGroupBoxOptions.TabStop = false;
            this.m_pGroupBoxOptions.Text = "Documentation";
            // 
            // m_pCheckBoxGeneratModelChart
            // 
            this.m_pCheckBoxGeneratModelChart.AutoSize = true;
            this.m_pCheckBoxGeneratModelChart.Checked = true;
            this.m_pCheckBoxGeneratModelChart.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_pCheckBoxGeneratModelChart.Location = new System.Drawing.Point(19, 72);
            this.m_pCheckBoxGeneratModelChart.Name = "m_pCheckBoxGeneratModelChart";
            this.m_pCheckBoxGeneratModelChart.Size = new System.Drawing.Size(196, 17);
            this.m_pCheckBoxGeneratModelChart.TabIndex = 4;
            this.m_pCheckBoxGeneratModelChart.Text = "Automatically generate model charts";
            this.m_pCheckBoxGeneratModelChart.UseVisualStyleBackColor = true;
            // 
            // m_pCheckBoxOpenWithReader
            // 
            this.m_pCheckBoxOpenWithReader.AutoSize = true;
            this.m_pCheckBoxOpenWithReader.Checked = true;
            this.m_pCheckBoxOpenWithReader.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_pCheckBoxOpenWithReader.Location = new System.Drawing.Point(19, 95);
            this.m_pCheckBoxOpenWithReader.Name = "m_pCheckBoxOpenWithReader";
            this.m_pCheckBoxOpenWithReader.Size = new System.Drawing.Size(161, 17);
            this.m_pCheckBoxOpenWithReader.TabIndex = 5;
            this.m_pCheckBoxOpenWithReader.Text = "Open with associated reader";
            this.m_pCheckBoxOpenWithReader.UseVisualStyleBackColor = true;
            this.m_pCheckBoxOpenWithReader.CheckedChanged += new System.EventHandler(this.m_pCheckBoxOpenWithReader_CheckedChanged);
            this.m_pCheckBoxOpenWithReader.Click += new System.EventHandler(this.m_pCheckBoxOpenWithReader_Click);
            // 
            // m_pRadioButtonPDF
            // 
            this.m_pRadioButtonPDF.AutoSize = true;
            this.m_pRadioButtonPDF.Location = new System.Drawing.Point(19, 42);
            this.m_pRadioButtonPDF.Name = "m_pRadioButtonPDF";
            this.m_pRadioButtonPDF.Size = new System.Drawing.Size(46, 17);
            this.m_pRadioButtonPDF.TabIndex = 3;
            this.m_pRadioButtonPDF.Text = "PDF";
            this.m_pRadioButtonPDF.UseVisualStyleBackColor = true;
            // 
            // m_pRadioButtonHTML
            // 
            this.m_pRadioButtonHTML.AutoSize = true;
            this.m_pRadioButtonHTML.Checked = true;
            this.m_pRadioButtonHTML.Location = new System.Drawing.Point(19, 19);
            this.m_pRadioButtonHTML.Name = "m_pRadioButtonHTML";
            this.m_pRadioButtonHTML.Size = new System.Drawing.Size(55, 17);
            this.m_pRadioButtonHTML.TabIndex = 2;
            this.m_pRadioButtonHTML.TabStop = true;
            this.m_pRadioButtonHTML.Text = "HTML";
            this.m_pRadioButtonHTML.UseVisualStyleBackColor = true;
            // 
            // m_pGroupBoxDownload
            // 
            this.m_pGroupBoxDownload.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pGroupBoxDownload.Controls.Add(this.m_ComboBoxFileName);
            this.m_pGroupBoxDownload.Controls.Add(this.m_pLabelFile);
            this.m_pGroupBoxDownload.Controls.Add(this.m_pButtonSelect);
            this.m_pGroupBoxDownload.Enabled = false;
            this.m_pGroupBoxDownload.Location = new System.Drawing.Point(12, 130);
            this.m_pGroupBoxDownload.Name = "m_pGroupBoxDownload";
            this.m_pGroupBoxDownload.Size = new System.Drawing.Size(370, 84);
            this.m_pGroupBoxDownload.TabIndex = 6;
            this.m_pGroupBoxDownload.TabStop = false;
            this.m_pGroupBoxDownload.Text = "Download to file";
            // 
            // m_ComboBoxFileName
            // 
            this.m_ComboBoxFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ComboBoxFileName.FormattingEnabled = true;
            this.m_ComboBoxFileName.Location = new System.Drawing.Point(19, 41);
            this.m_ComboBoxFileName.Name = "m_ComboBoxFileName";
            this.m_ComboBoxFileName.Size = new System.Drawing.Size(304, 21);
            this.m_ComboBoxFileName.TabIndex = 8;
            // 
            // DocumentationCreateDialog
            // 
            this.AcceptButton = this.m_pButtonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_pButtonCancel;
            this.ClientSize = new System.Drawing.Size(394, 250);
            this.Controls.Add(this.m_pGroupBoxDownload);
            this.Controls.Add(this.m_pGroupBoxOptions);
            this.Controls.Add(this.m_pButtonCancel);
            this.Controls.Add(this.m_pButtonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DocumentationCreateDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DocumentationCreateDialog";
            this.Load += new System.EventHandler(this.DocumentationCreateDialog_Load);
            this.m_pGroupBoxOptions.ResumeLayout(false);
            this.m_pGroupBoxOptions.PerformLayout();
            this.m_pGroupBoxDownload.ResumeLayout(false);
            this.m_pGroupBoxDownload.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label m_pLabelFile;
        private System.Windows.Forms.Button m_pButtonSelect;
        private System.Windows.Forms.Button m_pButtonOk;
        private System.Windows.Forms.Button m_pButtonCancel;
        private System.Windows.Forms.GroupBox m_pGroupBoxOptions;
        private System.Windows.Forms.GroupBox m_pGroupBoxDownload;
        private System.Windows.Forms.CheckBox m_pCheckBoxOpenWithReader;
        private System.Windows.Forms.RadioButton m_pRadioButtonPDF;
        private System.Windows.Forms.RadioButton m_pRadioButtonHTML;
        /// <summary>
        /// Editable combo box: the typed or chosen target path, with the recent paths as its
        /// drop-down items.
        /// </summary>
        private System.Windows.Forms.ComboBox m_ComboBoxFileName;
        private System.Windows.Forms.CheckBox m_pCheckBoxGeneratModelChart;

        #endregion
    }
}
