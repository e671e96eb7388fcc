/*
 * Exports a folder's contents as XML, optionally wrapped in a ZIP archive, and imports such XML or
 * ZIP uploads back into the folder. Export writes a D5 root element and lets one of two exporters
 * fill it. During export, the file-content callback either inlines chart content as Base64 or
 * queues file versions in m_ltFiles; in ZIP mode the queued contents follow the XML as separate
 * entries named by content UUID. Import reverses that layout: it collects ZIP entries by file name
 * and picks the XML entry. Inside one repository transaction it runs an importer, then writes file
 * contents from inline data or from the matching ZIP entries. Both button handlers dereference
 * m_pFolder, so Folder has to be set before they run.
 */
using ICSharpCode.SharpZipLib.Zip;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Domain.Development.XmlSchema;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Web.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
        public class FolderDetailsXmlControl : BaseUserControl
        {
            /// <summary>
            /// Target folder for both export and import, assigned through the Folder property.
            /// </summary>
            protected IFolder m_pFolder = null;

            protected CheckBox aspCheckBoxFolders = null;
            protected DropDownList aspDropDownListXmlType = null;
            protected CheckBox aspCheckBoxZip = null;
            protected CheckBox aspCheckBoxFileContent = null;
            protected CheckBox aspCheckBoxExportAuthorization = null;

            protected DropDownList aspDropDownListImportSchema = null;
            protected HtmlInputFile htmlInputFile = null;
            protected CheckBox aspCheckBoxImportKeys = null;
            protected CheckBox aspCheckBoxImportAuthorization = null;

            private readonly static ILogger s_pLog = LoggingUtils.GetLogger("ic.wb.ui");

            #region Web Form Designer generated code
            override protected void OnInit(EventArgs e)
            {
                Init += new System.EventHandler(this.Page_Init);
                this.Load += new System.EventHandler(this.Page_Load);

                base.OnInit(e);
            }
            #endregion

            public IFolder Folder
            {
                get { return m_pFolder; }
                set { m_pFolder = value; }
            }

            protected void Page_Init(object sender, System.EventArgs e)
            {

            } //Page_Init

            protected void Page_Load(object sender, System.EventArgs e)
            {
                if (IsPostBack)
                {
                }
            } //Page_Load

            /// <summary>
            /// Queue of file versions whose content is stored in the ZIP after the XML. It is
            /// filled only by Exporter_WriteFileContent during an export and read only in ZIP mode,
            /// so in plain XML mode the queued entries are not written anywhere.
            /// </summary>
            protected List<Pair<IFile, ContentVersion>> m_ltFiles = new List<Pair<IFile, ContentVersion>>();

            protected void ExportButton_Click(object sender, System.EventArgs e)
            {
                // ModelSchema selects the model-specific NewExporter; any other value uses the
                // generic exporter from XmlFactory. Unchecking the folders box exports only the
                // folder's objects instead of the folder itself.
                bool isSpecificSchema = (aspDropDownListXmlType.SelectedValue == "ModelSchema");
                bool isCompressed = aspCheckBoxZip.Checked;
                bool isJustDataIncluded = !aspCheckBoxFolders.Checked;
                bool isAuthorizationIncluded = aspCheckBoxExportAuthorization.Checked;

                // Read rights on the folder are checked before the response is cleared and
                // written.
                CheckAuthorization(m_pFolder, AuthorizationLevel.Read);

                Response.Clear();

                Stream pTargetStream = null;
                ZipEntry pZipEntry = null;

                if (isCompressed)
                {
                    Response.AddHeader("Content-Disposition", HttpUtils.GetContentDispositionHeaderValue("attachment", m_pFolder.Name + ".zip"));
                    Response.ContentType = "application/zip";

                    // In ZIP mode the XML goes into a first entry named folder.icedata, which is
                    // the name the import side looks for when an archive holds more than one
                    // entry.
                    ZipOutputStream pZipOut = ZipUtils.CreateCompatibleZipOutputStream(Response.OutputStream);
                    pZipEntry = new ZipEntry("folder.icedata");
                    pZipEntry.DateTime = DateTime.UtcNow;
                    pZipOut.PutNextEntry(pZipEntry);
                    pTargetStream = pZipOut;
                }
                else
                {
                    Response.AddHeader("Content-Disposition", HttpUtils.GetContentDispositionHeaderValue("attachment", m_pFolder.Name + ".icedata"));
                    Response.ContentType = "text/xml";

                    pTargetStream = Response.OutputStream;
                }

                XmlWriterSettings pSettings = new XmlWriterSettings();
                // CloseOutput false keeps the target stream open after the writer is done, because
                // in ZIP mode further entries are added to that same stream after the XML.
                pSettings.CloseOutput = false;
                pSettings.OmitXmlDeclaration = false;
                pSettings.Indent = true;
                pSettings.IndentChars = "    ";
                pSettings.NewLineChars = Environment.NewLine;
                pSettings.NewLineHandling = NewLineHandling.Replace;

                XmlWriter pXmlWriter = XmlWriter.Create(pTargetStream, pSettings);
                // The D5 root wraps whatever the exporter writes; the import side only requires
                // some start element with a Data descendant.
                pXmlWriter.WriteStartElement("D5");

                if (isSpecificSchema)
                {
                    NewExporter pExporter = new NewExporter(Repository);
                    if (isJustDataIncluded)
                    {
                        foreach (IObject pObject in m_pFolder.GetObjects())
                        {
                            pExporter.Objects.Add(pObject);
                        }
                    }
                    else
                    {
                        pExporter.Folders.Add(m_pFolder);
                    }
                    // Both exporters walk recursively and include files, so every exported file
                    // version reaches Exporter_WriteFileContent through the handler subscribed
                    // next.
                    pExporter.Recursive = true;
                    pExporter.IncludeFiles = true;
                    pExporter.WriteFileContent += new System.EventHandler<WriteFileContentEventArgs>(Exporter_WriteFileContent);
                    pExporter.Export(pXmlWriter);
                }
                else
                {
                    IXmlDataExporter pExporter = XmlFactory.CreateDataExporter(Repository);
                    if (isJustDataIncluded)
                    {
                        foreach (IObject pObject in m_pFolder.GetObjects())
                        {
                            pExporter.Objects.Add(pObject);
                        }
                    }
                    else
                    {
                        pExporter.Folders.Add(m_pFolder);
                    }
                    pExporter.Recursive = true;
                    pExporter.IncludeFiles = true;
                    // Access control lists are requested only on this generic path, and only when
                    // the authorization box is checked.
                    pExporter.IncludeAccessControlLists = isAuthorizationIncluded;
                    pExporter.WriteFileContent += new System.EventHandler<WriteFileContentEventArgs>(Exporter_WriteFileContent);
                    pExporter.Export(pXmlWriter);
                }

                pXmlWriter.WriteEndElement();
                // Flush pushes the buffered XML into the current ZIP entry before that entry is
                // closed below; the writer itself is never closed.
                pXmlWriter.Flush();

                if (isCompressed)
                {
                    ZipOutputStream pZipOut = (ZipOutputStream)pTargetStream;
                    pZipOut.CloseEntry();

                    // Used as a set of content UUIDs so each content is stored once. If two queued
                    // versions share UUID u1, only the first one's bytes become entry u1.
                    Dictionary<string, object> dictContentUuids = new Dictionary<string, object>();
                    foreach (Pair<IFile, ContentVersion> pair in m_ltFiles)
                    {
                        if (!dictContentUuids.ContainsKey(pair.Second.ContentUuid))
                        {
                            byte[] btContent = null;
                            pair.First.ReadContent(pair.Second.Version, out btContent);

                            // Entries are named by ContentUuid, the key the import side uses to
                            // match file content to ZIP entries.
                            ZipEntry pZipEntrySub = new ZipEntry(pair.Second.ContentUuid);
                            pZipEntrySub.DateTime = DateTime.UtcNow;
                            pZipOut.PutNextEntry(pZipEntrySub);
                            pZipOut.Write(btContent, 0, btContent.Length);
                            pZipOut.CloseEntry();

                            dictContentUuids.Add(pair.Second.ContentUuid, null);
                        }
                    }

                    // Finish writes the ZIP central directory after the last entry, which is what
                    // makes the archive readable.
                    pZipOut.Finish();
                    pZipOut.Close();
                }

                // Ends the response so no page markup is appended to the downloaded data.
                Response.End();
            }

            /// <summary>
            /// Called by the exporter for each file version it writes. Chart files get their
            /// content inlined as a Base64 Content element. Other files are queued for the ZIP only
            /// when the file content box is checked; otherwise their bytes are left out of the
            /// export.
            /// </summary>
            private void Exporter_WriteFileContent(object sender, WriteFileContentEventArgs e)
            {
                // The existence check runs first, so GetObjTypeByName is only asked for the chart
                // type when the repository defines it.
                if ((ModelUtils.ExistsObjTypeName(Repository, "IceNet.Development.Chart"))
                    && ((e.File).IsOf(Repository.GetObjTypeByName("IceNet.Development.Chart"))))
                {
                    byte[] btChartContent = null;
                    e.File.ReadContent(e.ContentVersion.Version, out btChartContent);
                    e.XmlWriter.WriteElementString("Content", Convert.ToBase64String(btChartContent));
                }
                else
                {
                    if (aspCheckBoxFileContent.Checked)
                    {
                        m_ltFiles.Add(Pair.Make(e.File, e.ContentVersion));
                    }
                }
            } //Exporter_WriteFileContent

            /// <summary>
            /// Imports an uploaded XML or ZIP file into the folder with write rights checked first,
            /// then redirects to the folder's details page. A missing or empty upload does nothing
            /// after the rights check.
            /// </summary>
            protected void ImportButton_Click(object Source, System.EventArgs e)
            {
                bool isSpecificSchema = (aspDropDownListImportSchema.SelectedValue == "ModelSchema");
                bool isKeysIncluded = aspCheckBoxImportKeys.Checked;
                bool isAuthorizationIncluded = aspCheckBoxImportAuthorization.Checked;

                CheckAuthorization(m_pFolder, AuthorizationLevel.Write);

                if ((htmlInputFile.PostedFile != null) && (htmlInputFile.PostedFile.ContentLength > 0))
                {
                    Stream pXmlStream = null;

                    // Maps ZIP entry file names, stripped of their paths, to their bytes. It stays
                    // empty for a plain XML upload, so file content can then only come inline.
                    Dictionary<string, byte[]> dictFiles = new Dictionary<string, byte[]>();

                    // A case-insensitive extension check chooses between ZIP and raw XML handling.
                    if (htmlInputFile.PostedFile.FileName.ToLower().EndsWith(".zip"))
                    {
                        string sFile = null;
                        using (ZipInputStream pZipStream = new ZipInputStream(htmlInputFile.PostedFile.InputStream))
                        {
                            ZipEntry pZipEntry;
                            while ((pZipEntry = pZipStream.GetNextEntry()) != null)
                            {
                                if (pZipEntry.IsFile)
                                {
                                    sFile = Path.GetFileName(pZipEntry.Name);

                                    int iSize = (int)pZipEntry.Size;

                                    using (MemoryStream pMemory = new MemoryStream())
                                    {
                                        int iCount = 0;
                                        byte[] btBuffer = new byte[4096];
                                        // ZipInputStream.Read returns 0 at the end of the current
                                        // entry, so this loop copies exactly one entry in 4 KB
                                        // chunks.
                                        while ((iCount = pZipStream.Read(btBuffer, 0, btBuffer.Length)) > 0)
                                        {
                                            pMemory.Write(btBuffer, 0, iCount);
                                        }
                                        byte[] btFile = pMemory.ToArray();

                                        dictFiles.Add(sFile, btFile);
                                    }
                                }
                            }

                            pZipStream.Close();
                        }

                        byte[] btXml = null;

                        // With one entry, that entry is taken as the XML whatever its name, since
                        // sFile still holds the last name read. With more entries, folder.icedata
                        // is preferred and folder.xml accepted.
                        if (dictFiles.Keys.Count == 1)
                        {
                            btXml = dictFiles[sFile];
                        }
                        else if (dictFiles.Keys.Count > 1)
                        {
                            if (!dictFiles.TryGetValue("folder.icedata", out btXml) &&
                                !dictFiles.TryGetValue("folder.xml", out btXml))
                            {
                                throw new System.Exception("File folder.icedata not found in ZIP archive!");
                            }
                        }

                        pXmlStream = new MemoryStream(btXml);
                    }
                    else
                    {
                        pXmlStream = htmlInputFile.PostedFile.InputStream;
                    }

                    // The XML checks and every repository write below run inside a single
                    // ExecuteTransaction call.
                    Repository.ExecuteTransaction(delegate()
                    {
                        XmlReader pReader = XmlReader.Create(pXmlStream);
                        // The reader must be on a root element and must find a Data descendant;
                        // both importers then start reading at that Data element.
                        if (!pReader.IsStartElement())
                        {
                            throw new ApplicationException("XML error: no start tag found");
                        }
                        if (!pReader.ReadToDescendant("Data"))
                        {
                            throw new ApplicationException("XML error: Data tag missing");
                        }

                        if (isSpecificSchema)
                        {
                            NewImporter pImporter = new NewImporter(Repository);
                            pImporter.Import(pReader, m_pFolder);
                        }
                        else
                        {
                            IXmlDataImporter pImporter = XmlFactory.CreateDataImporter(Repository);
                            pImporter.Import(pReader, m_pFolder);

                            if (isKeysIncluded)
                            {
                                XmlUtils.ImportKeys(Repository, pImporter);
                            }

                            // Files maps imported file ids to their object info. Each content
                            // version is written from its inline bytes if present, else from the
                            // ZIP entry named by its ContentUuid; it is skipped when neither
                            // exists.
                            foreach (string sFileId in pImporter.Files.Keys)
                            {
                                ObjectInfo pObjectInfo = pImporter.Files[sFileId];
                                IFile pFile = Repository.Get<IFile>(sFileId);
                                if (pFile != null)
                                {
                                    foreach (FileContentInfo pFileContentInfo in pObjectInfo.FileContent)
                                    {
                                        byte[] btFile = pFileContentInfo.Content;
                                        if ((btFile != null) ||
                                            dictFiles.TryGetValue(pFileContentInfo.ContentUuid, out btFile))
                                        {
                                            pFile.WriteContent(true,
                                                pFileContentInfo.Description, "System.Database",
                                                pFileContentInfo.FileName, btFile);
                                        }
                                    }
                                }
                            }

                            if (isAuthorizationIncluded)
                            {
                                XmlUtils.ImportAuthorization(Repository, pImporter);
                            }

                            // Read existing folder rights
                            AuthorizationEntry[] pAuthorizationEntries = Repository.GetAuthorizations(m_pFolder);

                            // Each imported folder grants the importing user Administration and
                            // then receives every authorization entry of the target folder.
                            // Example: a target with one entry gives each new folder two entries.
                            foreach (string sFolderId in pImporter.FolderIds)
                            {
                                Repository.AddAuthorization(AuthorizedItemType.Folder, sFolderId, IceNetUserName,
                                    AuthorizationLevel.Administration);
                                foreach (AuthorizationEntry pAuthorizationEntry in pAuthorizationEntries)
                                {
                                    Repository.AddAuthorization(AuthorizedItemType.Folder, sFolderId,
                                        pAuthorizationEntry.PartyName, pAuthorizationEntry.Authorization);
                                }
                            }
                        }

                    }
                    );

                    // Returns to the target folder's details page, with the folder id passed
                    // through Url.
                    Response.Redirect("folder_details.aspx?fid=" + Url(m_pFolder.Id));
                }
            } //ImportButton_Click

            private string QPEncode(string chars)
            {
                StringBuilder pQPChars = new StringBuilder();

                for (int i = 0; i < chars.Length; i++)
                {
                    int iChar = chars[i];

                    if (((65 <= iChar) && (iChar <= 90)) ||
                        ((97 <= iChar) && (iChar <= 122)) ||
                        ((48 <= iChar) && (iChar <= 57)))
                    {
                        pQPChars.Append(chars[i]);
                    }
                    else
                    {
                        pQPChars.Append($"={iChar:X2}");
                    }
                }

                s_pLog.Error(pQPChars.ToString());

                return "=?ISO-8859-1?Q?" + pQPChars.ToString() + "?=";
            }
        }
}
