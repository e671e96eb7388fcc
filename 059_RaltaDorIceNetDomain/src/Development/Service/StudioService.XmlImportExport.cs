/*
 * Provides Studio service calls that move repository content to and from XML byte arrays, both
 * package models and folder or object data. Package calls parse each incoming document, or each
 * entry of a zipped one, through XmlBytesToModels and then preview, update or import the models.
 * Folder export writes a D5 XML document, optionally as a single zip entry, and returns a map from
 * content UUIDs to file ids. Clients then upload the document, in parts through FileTransfer or
 * whole, and pass a UUID map back to FolderImportDataXml, which records content info, imports the
 * XML and relinks file content in one transaction. The remaining calls read or set the extended
 * and indexed flags.
 */
namespace RaltaDor.IceNet.Domain.Development.Service;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;

using ICSharpCode.SharpZipLib.Zip;
using RaltaDor.IceNet.Domain.Development.Reporting;

public partial class StudioService
   : IceNetService
{

   #region IN Package

   /// <summary>
   /// Exports one package model as a formatted XML document under a D5 root element and returns it
   /// as bytes.
   /// </summary>
   [ServiceMethod]
   [ServiceCategory("IceNet.Studio")]
   public void PackageExportXml(
      [ServiceParameter("Id")] string packageId,
      [ServiceParameter("XmlContent")] out byte[] aBinaryXmlDocument)
   {
      aBinaryXmlDocument = null;

      IPackage ePackage = Repository.GetPackageById(packageId);

      XmlDocument eDocument = new XmlDocument();
      eDocument.AppendChild(eDocument.CreateXmlDeclaration("1.0", null, null));
      XmlElement eRoot = eDocument.CreateElement("D5");
      eDocument.AppendChild(eRoot);
      // The exporter takes a collection, so the single package is wrapped in a one-element array
      // and written beneath the root.
      XmlFactory.CreateModelExporter(Repository).ExportModel(new IPackage[] { ePackage }, eRoot);

      using (MemoryStream eMemoryStream = new MemoryStream())
      {
         XmlUtils.SaveFormatted(eMemoryStream, eDocument);
         // ToArray runs inside the using block, after SaveFormatted has written the whole document
         // to the memory stream.
         aBinaryXmlDocument = eMemoryStream.ToArray();
      }
   }

   /// <summary>
   /// Runs the step preview through PackagePreviewUpdateStepEx and returns its report lines as an
   /// HTML page packed into a zip.
   /// </summary>
   [ServiceMethod]
   [ServiceCategory("IceNet.Studio")]
   public void PackagePreviewUpdateStep(
      [ServiceParameter("XmlContent")] byte[] aBinaryXmlDocument,
      [ServiceParameter("UseAnalysis")] bool useAnalysis,
      [ServiceParameter("AllowMainTypeTravel")] bool allowMainTypeTravel,
      [ServiceParameter("AllowAttributeTravel")] bool allowAttributeTravel,
      [ServiceParameter("HtmlReport")] out byte[] aBinaryHtmlReport)
   {
      // Process XML data:
      ModelUpdateReportLineInfo[] aReportLines;
      PackagePreviewUpdateStepEx(aBinaryXmlDocument, useAnalysis, allowMainTypeTravel, allowAttributeTravel, out aReportLines);

      // Create report as HTML:
      StringBuilder _report = new StringBuilder();
      _report.AppendLine("<pre>");

      foreach (var reportItem in aReportLines)
      {
         // Each report level adds four spaces inside the pre block, so a line at Level 2 starts
         // with 8 spaces.
         _report.Append(String.Concat(Enumerable.Repeat(" ", (4 * reportItem.Level))));
         // Report text is HTML-encoded so characters such as angle brackets in model names do not
         // break the page markup.
         _report.Append(WebUtility.HtmlEncode(reportItem.Text));
         _report.AppendLine();
      }

      _report.AppendLine("</pre>");

      byte[] aBinaryHtmlPage = ReportWrapper.CreateHtmlPage(_report.ToString());
      aBinaryHtmlReport = ReportWrapper.CreateZipFile(aBinaryHtmlPage);
   }

   /// <summary>
   /// Parses the XML bytes into models and runs them through the step preview with the caller's
   /// flags, returning the raw report lines.
   /// </summary>
   [ServiceMethod]
   [ServiceCategoryAttribute("IceNet.Studio")]
   public void PackagePreviewUpdateStepEx(
      [ServiceParameter("XmlContent")] byte[] aBinaryXmlDocument,
      [ServiceParameter("UseAnalysis")] bool useAnalysis,
      [ServiceParameter("AllowMainTypeTravel")] bool allowMainTypeTravel,
      [ServiceParameter("AllowAttributeTravel")] bool allowAttributeTravel,
      [ServiceParameter("Report")] out ModelUpdateReportLineInfo[] aReportLines)
   {
      ICollection<XmlElement> models;
      this.XmlBytesToModels(aBinaryXmlDocument, useAnalysis, allowMainTypeTravel, allowAttributeTravel, true, out models);
      // This preview comes from CreateModelUpdateStepPreview, whereas PackagePreviewXmlEx uses
      // CreateModelUpdatePreview; otherwise the two methods configure it the same way.
      IXmlModelUpdatePreview preview = XmlFactory.CreateModelUpdateStepPreview(Repository);
      preview.UseAdvancedAnalysis = useAnalysis;
      preview.AllowMainTypeTravel = allowMainTypeTravel;
      preview.AllowAttributeTravel = allowAttributeTravel;
      // Package sorting is always enabled here, whatever the caller passes.
      preview.AllowPackageSorting = true;
      preview.UpdateModel(models);

      // Converts each preview result item into the service-level report line type.
      aReportLines = preview.Result.Select(item => StudioServiceConvert.ModelUpdateReportLineDb2Ws(item)).ToArray();
   }

   /// <summary>
   /// Runs the normal preview through PackagePreviewXmlEx and renders each report line as an
   /// indented paragraph in a zipped HTML page.
   /// </summary>
   [ServiceMethod]
   [ServiceCategory("IceNet.Studio")]
   public void PackagePreviewXml(
      [ServiceParameter("XmlContent")] byte[] aBinaryXmlDocument,
      [ServiceParameter("UseAnalysis")] bool useAnalysis,
      [ServiceParameter("AllowMainTypeTravel")] bool allowMainTypeTravel,
      [ServiceParameter("AllowAttributeTravel")] bool allowAttributeTravel,
      [ServiceParameter("HtmlReport")] out byte[] aBinaryHtmlReport)
   {
      // Process XML data:
      ModelUpdateReportLineInfo[] aReportLines;
      PackagePreviewXmlEx(aBinaryXmlDocument, useAnalysis, allowMainTypeTravel, allowAttributeTravel, out aReportLines);

      // Create report as HTML:
      StringBuilder report = new StringBuilder();

      foreach (var reportItem in aReportLines)
      {
         // The left margin is Level times 4 em, so a line at Level 3 is indented by 12em.
         report.Append("<p style='margin-left:" + (reportItem.Level * 4) + "em;'>" + "\n");
         // Highlighted lines are coloured red and all other lines blue.
         report.Append("    <span style='color:" + (reportItem.IsHighlighted ? "Red" : "Blue") + ";'>" + "\n");
         report.Append(WebUtility.HtmlEncode(reportItem.Text));
         report.Append("    </span>" + "\n");
         report.Append("</p>" + "\n");
         report.Append("<br>");
      }

      byte[] aBinaryHtmlPage = ReportWrapper.CreateHtmlPage(report.ToString());
      aBinaryHtmlReport = ReportWrapper.CreateZipFile(aBinaryHtmlPage);
   }

   /// <summary>
   /// Same flow as PackagePreviewUpdateStepEx, except that it uses the full model update preview
   /// instead of the step preview.
   /// </summary>
   [ServiceMethod]
   [ServiceCategory("IceNet.Studio")]
   public void PackagePreviewXmlEx(
      [ServiceParameter("XmlContent")] byte[] aBinaryXmlDocument,
      [ServiceParameter("UseAnalysis")] bool useAnalysis,
      [ServiceParameter("AllowMainTypeTravel")] bool allowMainTypeTravel,
      [ServiceParameter("AllowAttributeTravel")] bool allowAttributeTravel,
      [ServiceParameter("Report")] out ModelUpdateReportLineInfo[] aReportLines)
   {
      ICollection<XmlElement> models;
      this.XmlBytesToModels(aBinaryXmlDocument, useAnalysis, allowMainTypeTravel, allowAttributeTravel, false, out models);
      IXmlModelUpdatePreview preview = XmlFactory.CreateModelUpdatePreview(Repository);
      preview.UseAdvancedAnalysis = useAnalysis;
      preview.AllowMainTypeTravel = allowMainTypeTravel;
      preview.AllowAttributeTravel = allowAttributeTravel;
      preview.AllowPackageSorting = true;
      preview.UpdateModel(models);

      aReportLines = preview.Result.Select(item => StudioServiceConvert.ModelUpdateReportLineDb2Ws(item)).ToArray();
   }

   /// <summary>
   /// Shared parser for package XML. It first checks write authorization on System.Development,
   /// then returns the Model child element of each document. A zipped payload gives one element per
   /// zip entry, and plain XML gives exactly one. A document without a Model child adds a null
   /// element.
   /// </summary>
   private void XmlBytesToModels(byte[] aBinaryXmlDocument, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel, bool isStep, out System.Collections.Generic.ICollection<System.Xml.XmlElement> models)
   {
      // The authorization check runs before any bytes are parsed, so every package preview and
      // import call goes through it.
      CheckAuthorization("System.Development", AuthorizationLevel.Write);

      models = new System.Collections.Generic.List<XmlElement>();

      // Is request in zip format?
      if (aBinaryXmlDocument.Length >= 2 && aBinaryXmlDocument[0] == 80 && aBinaryXmlDocument[1] == 75)
      { // Ist die Xml-Datei komprimiert, muss sie sich mit der Zip-Bibliothek dekomprimieren lassen
         // Each entry of the archive must itself be a complete XML document, because it is loaded
         // directly from the zip stream.
         using (ZipInputStream zipInputStream = new ZipInputStream(new System.IO.MemoryStream(aBinaryXmlDocument)))
         {
            // GetNextEntry positions the stream at the next entry's data, so document.Load reads
            // only that entry.
            while (zipInputStream.GetNextEntry() != null)
            {
               XmlDocument document = new XmlDocument();
               document.Load(zipInputStream);
               models.Add(document.DocumentElement["Model"]);
            }
         }
      }
      else
      {
         using (System.IO.Stream stream = new System.IO.MemoryStream(aBinaryXmlDocument))
         {
            XmlDocument document = new XmlDocument();
            document.Load(stream);
            // The plain-XML path always yields a single model, which sends PackageImportXml down
            // its single-model branch unless update or analysis is set.
            models.Add(document.DocumentElement["Model"]);
         }
      }
   }

   /// <summary>
   /// Imports package XML. With update or analysis set, an updater merges the models into existing
   /// packages. Otherwise several models are imported together, or a single one on its own. Each
   /// branch runs inside its own repository transaction.
   /// </summary>
   [ServiceMethod]
   [ServiceCategory("IceNet.Studio")]
   public void PackageImportXml(
      [ServiceParameter("XmlContent")] byte[] aBinaryXmlDocument,
      [ServiceParameter("UpdatePackage")] bool update,
      [ServiceParameter("UseAnalysis")] bool useAnalysis,
      [ServiceParameter("AllowMainTypeTravel")] bool allowMainTypeTravel,
      [ServiceParameter("AllowAttributeTravel")] bool allowAttributeTravel)
   {
      this.XmlBytesToModels(aBinaryXmlDocument, useAnalysis, allowMainTypeTravel, allowAttributeTravel, false, out var models);
      // Either flag selects the updater; the analysis and travel flags only take effect on this
      // branch.
      if (update || useAnalysis)
      {
         Repository.ExecuteTransaction(() =>
         {
            IXmlModelUpdater xmlModelUpdate = XmlFactory.CreateModelUpdater(Repository);
            xmlModelUpdate.UseAdvancedAnalysis = useAnalysis;
            xmlModelUpdate.AllowAttributeTravel = allowAttributeTravel;
            xmlModelUpdate.AllowMainTypeTravel = allowMainTypeTravel;
            xmlModelUpdate.AllowPackageSorting = true;
            xmlModelUpdate.UpdateModel(models);
         });
      }
      else if (models.Count > 1)
      {
         // Several models, as produced by a multi-entry zip, are passed to the importer in one
         // call.
         Repository.ExecuteTransaction(() =>
         {
            XmlFactory.CreateModelImporter(Repository).ImportModel(models);
         });
      }
      else
      {
         Repository.ExecuteTransaction(() =>
         {
            // A zip with no entries leaves the list empty, and First then throws
            // InvalidOperationException before any import starts.
            XmlFactory.CreateModelImporter(Repository).ImportModel(models.First());
         });
      }
   }

   #endregion

   #region IN Folder

   /// <summary>
   /// Exports a folder's objects, and optionally its folder structure, as a D5 XML document,
   /// optionally zipped. When file content is requested, a FileVersion element is written for each
   /// file, and each distinct content UUID is mapped to a file id in dcExportUuid2Id.
   /// </summary>
   [ServiceMethod]
   [ServiceCategory("IceNet.Studio")]
   public void FolderExportDataXml(
      [ServiceParameter("Id")] string folderId,
      [ServiceParameter("Zipped")] bool isZipped,
      [ServiceParameter("FolderStructure")] bool includeFolderStructure,
      [ServiceParameter("FileContent")] bool isFileContent,
      [ServiceParameter("XmlContent")] out byte[] aBinaryXmlDocument,
      [ServiceParameter("ExportUuids2Ids")] out Dictionary<string, string> dcExportUuid2Id)
   {
      aBinaryXmlDocument = null;
      dcExportUuid2Id = null;

      IFolder eFolder = Repository.GetFolder(folderId);
      // Export needs only read rights on the folder.
      CheckAuthorization(eFolder, AuthorizationLevel.Read);

      Stream eStream = null;
      ZipEntry zipEntry = null;

      dcExportUuid2Id = new Dictionary<string, string>();
      // Collects one file and content version pair per content UUID while the export runs. The
      // list is filled only by the file-content handler, so without isFileContent the UUID map
      // stays empty.
      List<Pair<IFile, ContentVersion>> files = new List<Pair<IFile, ContentVersion>>();

      MemoryStream eMemoryStream = new MemoryStream();

      if (isZipped)
      {
         files = new List<Pair<IFile, ContentVersion>>();
         ZipOutputStream zipOutputStream = ZipUtils.CreateCompatibleZipOutputStream(eMemoryStream);

         // The single entry is named folder.icedata, which is the name FolderImportDataXml looks
         // for when an archive has several entries.
         zipEntry = new ICSharpCode.SharpZipLib.Zip.ZipEntry("folder.icedata");
         zipEntry.DateTime = DateTime.UtcNow;
         zipOutputStream.PutNextEntry(zipEntry);

         eStream = zipOutputStream;
      }
      else
      {
         eStream = eMemoryStream;
      }

      XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
      // CloseOutput is false so that closing the XML writer leaves the zip or memory stream open
      // for CloseEntry, Finish and ToArray afterwards.
      xmlWriterSettings.CloseOutput = false;
      xmlWriterSettings.OmitXmlDeclaration = false;
      xmlWriterSettings.Indent = true;
      xmlWriterSettings.IndentChars = "    ";
      xmlWriterSettings.NewLineChars = Environment.NewLine;
      xmlWriterSettings.NewLineHandling = NewLineHandling.Replace;

      XmlWriter eXmlWriter = XmlWriter.Create(eStream, xmlWriterSettings);
      eXmlWriter.WriteStartElement("D5");

      IXmlDataExporter eXmlDataExporter = XmlFactory.CreateDataExporter(Repository);

      if (!includeFolderStructure)
      { // Export only single folder content
         // Without folder structure, only the folder's direct objects are queued, but Recursive is
         // still set below.
         foreach (IObject eObject in eFolder.GetObjects())
         {
            eXmlDataExporter.Objects.Add(eObject);
         }
      }
      else
      { // Export with folder structure
         eXmlDataExporter.Folders.Add(eFolder);
      }

      eXmlDataExporter.Recursive = true;
      eXmlDataExporter.IncludeFiles = true;

      if (isFileContent)
      { // Export content of files
         // The handler writes the FileVersion element into the same XML writer, at the point where
         // the exporter asks for file content. Setting WriteStream to false stops the exporter
         // from writing the content stream itself.
         eXmlDataExporter.WriteFileContent += delegate (object sender, WriteFileContentEventArgs e)
         {
            IFile eFile = e.File;
            IContentStorage eContentStorage = (IContentStorage)eFile;
            var eContent = eContentStorage.Content;

            e.WriteStream = false;

            // Write file version to document
            eXmlWriter.WriteStartElement("FileVersion");

            eXmlWriter.WriteElementString("Id", eFile.Id);
            eXmlWriter.WriteElementString("FileName", eFile.FileName);
            eXmlWriter.WriteElementString("FileSize", eFile.GetContentSize().ToString());
            eXmlWriter.WriteElementString("ContentType", eFile.Extension);
            eXmlWriter.WriteElementString("Locked", eFile.IsLocked ? "True" : "False");
            // For a locked file, the lock holder's name is resolved to a user id; unlocked files
            // get an empty string.
            eXmlWriter.WriteElementString("CheckedOutPerson", eFile.IsLocked ? Repository.GetUserByName(eFile.LockedBy).Id : "");
            eXmlWriter.WriteElementString("ContentUuid", eFile.ContentUuid);
            if (eContent != null)
            {
               eXmlWriter.WriteElementString("Length", eContent.Length.ToString());
            }

            // Add uuids for update after import
            bool exists = false;
            // Compares the content UUID of each stored content version with this file's UUID, so a
            // file whose content is already listed is not added a second time.
            foreach (Pair<IFile, ContentVersion> pair in files)
            {
               if (pair.Second.ContentUuid == eFile.ContentUuid)
               {
                  exists = true;
                  break;
               }
            }

            if (!exists)
            {
               files.Add(new Pair<IFile, ContentVersion>(eFile, e.ContentVersion));
            }

            eXmlWriter.WriteEndElement();
         };
      }

      // Runs the export, which calls the handler above for each file while it writes the document.
      eXmlDataExporter.Export(eXmlWriter);

      eXmlWriter.WriteEndElement();
      eXmlWriter.Flush();
      // The writer must be closed before CloseEntry, so that all buffered XML reaches the zip
      // entry.
      eXmlWriter.Close();

      if (isZipped)
      {
         ((ZipOutputStream)eStream).CloseEntry();
      }

      // Export uuids
      Dictionary<string, object> dcObjectsDeleteDuplicated = new Dictionary<string, object>();

      // A dictionary deduplicates the pairs again by content version UUID, and the first file id
      // seen for each UUID goes into the returned map.
      foreach (Pair<IFile, ContentVersion> pair in files)
      {
         IFile eObject = pair.First;
         ContentVersion cVersion = pair.Second;

         if (!dcObjectsDeleteDuplicated.ContainsKey(cVersion.ContentUuid))
         {
            dcObjectsDeleteDuplicated.Add(cVersion.ContentUuid, null);

            if (!dcExportUuid2Id.ContainsKey(cVersion.ContentUuid))
            {
               dcExportUuid2Id.Add(cVersion.ContentUuid, eObject.Id);
            }
         }
      }

      // Finish writes the zip's closing directory; without it the archive bytes would be
      // incomplete.
      if (isZipped)
      {
         ZipOutputStream os = (ZipOutputStream)eStream;
         os.Finish();
         os.Close();
      }

      eMemoryStream.Flush();
      eMemoryStream.Close();

      // MemoryStream.ToArray still returns the buffer contents after the stream has been closed.
      aBinaryXmlDocument = eMemoryStream.ToArray();
   }

   /// <summary>Starts the Import of files in a folder using parts.</summary>
   [ServiceMethod]
   [ServiceCategory("IceNet.Studio")]
   public void FolderImportDataXmlContentPartStart(
      [ServiceParameter("Id")] string folderId,
      [ServiceParameter("UploadId")] out string uploadId)
   {
      // The upload id is set to empty first so that it has a value even if the folder lookup or
      // the authorization check fails.
      uploadId = "";

      IFolder folder = Repository.GetFolder(folderId);
      CheckAuthorization(folder, AuthorizationLevel.Write);

      // Opens a part upload in FileTransfer. The returned id ties together the later Continue and
      // Finish calls.
      FileTransfer.StartUpload(out uploadId);
   }

   /// <summary>Continues the Import of files in a folder using parts.</summary>
   [ServiceMethod]
   [ServiceCategory("IceNet.Studio")]
   public void FolderImportDataXmlContentPartContinue(
      [ServiceParameter("Id")] string folderId,
      [ServiceParameter("UploadId")] string uploadId,
      [ServiceParameter("SequenceNumber")] int sequenceNumber,
      [ServiceParameter("Content")] byte[] aContent)
   {
      IFolder folder = Repository.GetFolder(folderId);
      CheckAuthorization(folder, AuthorizationLevel.Write);

      // Each part is handed on with its sequence number, and FileTransfer puts the parts in order.
      FileTransfer.ContinueUpload(uploadId, sequenceNumber, aContent);
   }

   /// <summary>Finishes the Import of files in a folder using parts.</summary>
   [ServiceMethod]
   [ServiceCategory("IceNet.Studio")]
   public void FolderImportDataXmlContentPartFinish(
      [ServiceParameter("Id")] string folderId,
      [ServiceParameter("VaultName")] string vaultName,
      [ServiceParameter("KeysIncluded")] bool isKeysIncluded,
      [ServiceParameter("UploadId")] string uploadId,
      [ServiceParameter("NumberOfParts")] int numberOfParts,
      [ServiceParameter("ImportUuids2Uuids")] Dictionary<string, string> dcImportUuid2Uuid)
   {
      string tempFileName;
      // FinishUpload assembles the given number of parts into a temporary file and returns its
      // path.
      FileTransfer.FinishUpload(uploadId, numberOfParts, out tempFileName);

      // Load from temp file
      byte[] aBinaryXmlDocument = System.IO.File.ReadAllBytes(tempFileName);

      // Import from extended folder structure
      FolderImportDataXml(folderId, vaultName, isKeysIncluded, aBinaryXmlDocument, dcImportUuid2Uuid);

      // The temporary file is deleted unless the KeepTempFiles debug setting is "true". It is also
      // kept when the import throws, because the delete is not reached.
      if (!DevelopmentConfig.Settings.DebugSettingEquals("KeepTempFiles", "true"))
      {
         File.Delete(tempFileName);
      }
   }

   /// <summary>
   /// Imports folder data from XML, or from a zip that contains it, inside one transaction. Files
   /// already in the folder whose content UUIDs appear in dcImportUuid2Uuid get UUID and MD5 info
   /// recorded in DataFolder, the XML is imported, and those files then get their content set to
   /// the mapped UUID.
   /// </summary>
   [ServiceMethod]
   [ServiceCategory("IceNet.Studio")]
   public void FolderImportDataXml(
      [ServiceParameter("Id")] string folderId,
      [ServiceParameter("VaultName")] string vaultName,
      [ServiceParameter("KeysIncluded")] bool isKeysIncluded,
      [ServiceParameter("XmlContent")] byte[] aBinaryXmlDocument,
      [ServiceParameter("ImportUuids2Uuids")] Dictionary<string, string> dcImportUuid2Uuid)
   {
      var folder = Repository.GetFolder(folderId);
      CheckAuthorization(folder, AuthorizationLevel.Write);

      Stream importStream = null;

      try
      {
         // aBinaryXmlDocument can contain:
         // xml content
         // xml content in a zip archive
         // in case of several files, folder.icedata has to be file name in zip archive, if there is no zip file then xml content will accepted 


         if (aBinaryXmlDocument.Length >= 2 && aBinaryXmlDocument[0] == 0x50 && aBinaryXmlDocument[1] == 0x4b) // zip archive
         {
            // Entries are keyed by file name without their directory, so two entries with the same
            // name in different folders make Add throw ArgumentException.
            var entries = new Dictionary<string, byte[]>();
            string entryName = null;

            using (MemoryStream ms = new MemoryStream(aBinaryXmlDocument))
            using (ZipInputStream zipInputStream = new ZipInputStream(ms))
            {
               ZipEntry theEntry = zipInputStream.GetNextEntry();

               while (theEntry != null)
               {
                  if (theEntry.IsFile)
                  {
                     entryName = Path.GetFileName(theEntry.Name);

                     long size = theEntry.Size;
                     using (MemoryStream outputMemStream = new MemoryStream())
                     {
                        // Copies the current entry in 4096-byte chunks; Read returns 0 at the end
                        // of the entry, not at the end of the archive.
                        int size2; byte[] data = new byte[4096];
                        while ((size2 = zipInputStream.Read(data, 0, data.Length)) > 0)
                        {
                           outputMemStream.Write(data, 0, size2);
                        }

                        byte[] byteArrayOut = outputMemStream.ToArray();
                        entries.Add(entryName, byteArrayOut);
                     }
                  }

                  theEntry = zipInputStream.GetNextEntry();
               }

               zipInputStream.Close();
            }

            byte[] buffer = null;

            // folder.icedata - see FolderExportDataXml
            if (entries.Keys.Count == 1)
            {
               // With exactly one entry, its name does not matter. With zero entries, buffer stays
               // null and the MemoryStream constructor below throws ArgumentNullException.
               buffer = entries[entryName];
            }
            else if (entries.Keys.Count > 1)
            {
               // With several entries, folder.icedata is preferred and folder.xml is accepted as a
               // fallback.
               if (!entries.TryGetValue("folder.icedata", out buffer) && !entries.TryGetValue("folder.xml", out buffer))
               {
                  throw (new ApplicationException("File folder.icedata not found in ZIP archive!"));
               }
            }


            importStream = new MemoryStream(buffer);
         }
         else
         {
            importStream = new MemoryStream(aBinaryXmlDocument);
         }

         Repository.ExecuteTransaction(() =>
         {
            IXmlDataImporter importer = XmlFactory.CreateDataImporter(Repository);
            importer.VaultName = vaultName;
            importer.KeepKey = isKeysIncluded;
            // The importer creates new objects only, and trigger, type and check-in handling are
            // turned off.
            importer.UpdateExisting = false;
            importer.Trigger = false;
            importer.TypeCheck = false;
            importer.CheckIn = false;
            importer.IncludeFiles = true;
            importer.Folder = folder;

            // Try to find data of file content

            // get all file objects
            List<IFile> eFiles = new List<IFile>();
            // Selects the files whose file version belongs to the target folder, with their
            // check-out links and length attribute. This query runs before the XML import.
            IFolderQuery eFolderQuery = Repository.CreateFolderQuery();
            eFolderQuery.FilterLinks.AddItem(Repository.SchemaInfo.ClassRelTypeIdFileVersionOfFolder, LogicalOperator.Default, QueryOperator.Default, folder.Id);
            eFolderQuery.DataLinks.AddItem(Repository.SchemaInfo.ClassRelTypeIdFileVersionOfFolder);
            eFolderQuery.DataLinks.AddItem(Repository.SchemaInfo.ClassRelTypeIdFileIsCheckedOutBy);
            IFileQuery eFileQuery = Repository.CreateFileQuery(eFolderQuery);
            eFileQuery.ResultAttrDefIds.AddItem(Repository.SchemaInfo.ClassAttrDefIdFileLength);
            foreach (IFile eFile in eFileQuery.Execute())
            {
               eFiles.Add(eFile);
            }

            // Write parts to local file system, if given.
            if (importStream != null)
            {
               foreach (IFile eFile in eFiles)
               {
                  string sContentUuidExport = eFile.ContentUuid;
                  // Only files whose content UUID is a key in the map are processed; a null value
                  // in the map means the file was cancelled and is skipped.
                  if (dcImportUuid2Uuid.ContainsKey(sContentUuidExport))
                  {
                     // replace export uuid
                     string sContentUuidImport = dcImportUuid2Uuid[sContentUuidExport];
                     if (sContentUuidImport == null) // this file was cancelled, please do not import it!
                     {
                        continue;
                     }

                     byte[] aContent = new byte[eFile.GetContentSize()];
                     long loadingPos = 0;
                     // Every file rescans the import stream from the start.
                     importStream.Position = loadingPos;
                     int binSize = 0;

                     while (loadingPos < importStream.Length)
                     {
                        // get hole size of binary part in buffer array
                        binSize = Int32.Parse(EncodingUtils.BytesToString(XmlUtils.HandleFromMem(importStream, -1, 8)));
                        if (binSize < 0 || binSize > importStream.Length - importStream.Position)
                        {
                           throw new InvalidDataException("Invalid size of binary part in import data.");
                        }
                        if (binSize > 0)
                        {
                           // get binary part of buffer array
                           byte[] BinPart = XmlUtils.HandleFromMem(importStream, -1, binSize);
                           // write binary part into object content

                           // calc MD5 code of content part
                           MD5 md5 = CryptoConfig.CreateFromName("MD5") as MD5;
                           // MD5 gives 16 bytes, and the loop writes each as two lowercase hex
                           // digits, giving a 32-character string.
                           byte[] hash = md5.ComputeHash(BinPart);
                           // convert md5 code to hex string
                           StringBuilder sb = new StringBuilder(32);
                           for (int i = 0; i < 16; i++)
                           {
                              sb.Append(((int)hash[i]).ToString("x2"));
                           }
                           md5.Clear();

                           // save uuids and md5 codes in folder .ICEDATA_INFO
                           DataFolder.SetUuidInfo(eFile.ContentUuid, sContentUuidImport, BinPart.Length);
                           DataFolder.SetMD5(sContentUuidImport, sb.ToString());
                        }
                        // The next prefix is looked for binSize bytes past the position the stream
                        // reached after reading the part.
                        loadingPos = importStream.Position;
                        loadingPos += binSize;
                        importStream.Position = loadingPos;
                     }
                  }
               }
            }

            // update content uuids of extended data with existing files in .ICEDATA_CONTENT
            initUuidsOfExtendedXml(isKeysIncluded);

            // Import XML-Document
            if (importStream != null)
            {
               // Rewinds the stream, because the part scan above moved its position.
               importStream.Position = 0;
            }
            importer.Import(importStream);

            // Update content of files
            foreach (IFile eFile in eFiles)
            {
               // Each mapped file is pointed at its imported content UUID after the XML import,
               // still inside the same transaction.
               string sContentUuidExport = eFile.ContentUuid;
               if (dcImportUuid2Uuid.ContainsKey(sContentUuidExport))
               {
                  ((IFileAdmin)eFile).SetContent(dcImportUuid2Uuid[sContentUuidExport]);
               }
            }
         });
      }
      finally
      { // Clean up
         // Errors from closing the stream are passed to ExceptionUtils.Touch and not rethrown, so
         // an exception from the import itself still propagates.
         try
         {
            if (importStream != null)
            {
               importStream.Close();
               importStream = null;
            }
         }
         catch (Exception exception)
         {
            ExceptionUtils.Touch(exception);
         }
      }
   }

   #endregion

   #region IN Object

   /// <summary>
   /// Exports a single object, with FileVersion elements for its files, as an unzipped D5 XML
   /// document. Read rights are checked on the object's folder.
   /// </summary>
   [ServiceMethod]
   [ServiceCategory("IceNet.Studio")]
   public void ObjectExportDataXml(
      [ServiceParameter("Id")] string objectId,
      [ServiceParameter("XmlContent")] out byte[] aBinaryXmlDocument)
   {
      aBinaryXmlDocument = null;

      // objects in repository
      var eObject = Repository.GetObject(objectId);
      CheckAuthorization(eObject.Folder, AuthorizationLevel.Read);

      using (MemoryStream eMemoryStream = new MemoryStream())
      using (XmlWriter eXmlWriter = XmlWriter.Create(eMemoryStream))
      {
         eXmlWriter.WriteStartElement("D5");

         IXmlDataExporter exporter = XmlFactory.CreateDataExporter(Repository);

         exporter.Objects.Add(eObject);

         exporter.IncludeFiles = true;

         // Write all selected or all files tö XML document
         exporter.WriteFileContent += delegate (object sender, WriteFileContentEventArgs e)
         {
            IFile eFile = e.File;

            // As in the folder export, the exporter does not write the content stream; only the
            // file metadata is written.
            e.WriteStream = false;

            eXmlWriter.WriteStartElement("FileVersion");

            eXmlWriter.WriteElementString("Id", eFile.Id);
            eXmlWriter.WriteElementString("FileName", eFile.FileName);
            eXmlWriter.WriteElementString("FileSize", eFile.GetContentSize().ToString());
            eXmlWriter.WriteElementString("ContentType", eFile.Extension);
            if (((IContentStorage)eFile).Content != null)
            {
               eXmlWriter.WriteElementString("Length", ((IContentStorage)eFile).Content.Length.ToString());
            }
            eXmlWriter.WriteElementString("Locked", eFile.IsLocked ? "True" : "False");
            eXmlWriter.WriteElementString("CheckedOutPerson", eFile.IsLocked ? Repository.GetUserByName(eFile.LockedBy).Id : "");
            eXmlWriter.WriteElementString("ContentUuid", eFile.ContentUuid);

            eXmlWriter.WriteEndElement();
         };

         // Write objects to extended XML document
         exporter.Export(eXmlWriter);

         eXmlWriter.WriteEndElement();
         eXmlWriter.Flush();

         // The writer was flushed just above, so the array holds the complete document even though
         // the writer is disposed only afterwards.
         aBinaryXmlDocument = eMemoryStream.ToArray();
      }
   }

   #endregion

   #region IN ObjectType

   /// <summary>
   /// Reports whether the repository marks the object type as extended.
   /// </summary>
   [ServiceMethod]
   [ServiceCategory("IceNet.Studio")]
   public void ObjTypeGetExtended(
      [ServiceParameter("Id")] string objTypeId,
      [ServiceParameter("Extended")] out bool isExtended)
   {
      IObjType eObjectType = Repository.GetObjTypeById(objTypeId);
      isExtended = Repository.IsExtended(eObjectType);
   }

   [ServiceMethod]
   [ServiceCategory("IceNet.Studio")]
   public void ObjTypeSetExtended(
      [ServiceParameter("Id")] string objTypeId,
      [ServiceParameter("Extended")] bool isExtended)
   {
      IObjType eObjectType = Repository.GetObjTypeById(objTypeId);
      // Changing the extended flag needs write rights on the type's package and runs in a
      // transaction.
      CheckAuthorization(eObjectType.Package, AuthorizationLevel.Write);

      Repository.ExecuteTransaction(() =>
      {
         Repository.SetExtended(eObjectType, isExtended);
      });
   }

   #endregion

   #region IN RelationType

   /// <summary>
   /// Reports whether the repository marks the relation type as extended.
   /// </summary>
   [ServiceMethod]
   [ServiceCategory("IceNet.Studio")]
   public void RelTypeGetExtended(
      [ServiceParameter("Id")] string relTypeId,
      [ServiceParameter("Extended")] out bool isExtended)
   {
      IRelType eRelationType = Repository.GetRelTypeById(relTypeId);
      isExtended = Repository.IsExtended(eRelationType);
   }

   [ServiceMethod]
   [ServiceCategory("IceNet.Studio")]
   public void RelTypeSetExtended(
      [ServiceParameter("Id")] string relTypeId,
      [ServiceParameter("Extended")] bool isExtended)
   {
      IRelType eRelationType = Repository.GetRelTypeById(relTypeId);
      // Like ObjTypeSetExtended, this needs write rights on the relation type's package.
      CheckAuthorization(eRelationType.Package, AuthorizationLevel.Write);

      Repository.ExecuteTransaction(() =>
      {
         Repository.SetExtended(eRelationType, isExtended);
      });
   }

   #endregion

   #region IN AttributeDefinition

   /// <summary>
   /// Reports whether the repository marks the object attribute definition as indexed.
   /// </summary>
   [ServiceMethod]
   [ServiceCategory("IceNet.Studio")]
   public void ObjAttrDefGetIndexed(
      [ServiceParameter("Id")] string attrDefId,
      [ServiceParameter("Indexed")] out bool isIndexed)
   {
      IAttrDef eAttributeDefinition = Repository.GetObjAttrDefById(attrDefId);
      isIndexed = Repository.IsIndexed(eAttributeDefinition);
   }

   #endregion

}
