using ICSharpCode.SharpZipLib.Zip;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using static RaltaDor.IceNet.Client.Studio.WebProxy.DatabaseClient.StudioServiceDatabaseClient;
using RaltaDor.IceNet.Client.Studio.WebProxy.Utils;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Domain;
using RaltaDor.IceNet.Domain.Development.BusinessObjects;
using RaltaDor.IceNet.Domain.Development.Reporting;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
  public partial class CDesktopServiceImpl : FileBasedServiceImplBase, IDataService
  {
    #region service members

    /// <summary>
    /// Determines the available authorization levels of the current party.
    /// </summary>
    public bool AuthGetLevels(out AuthLevelInfo[] aLevels)
    {
      // A single "None" level with authorization 0 is returned, so callers always get a non-empty
      // array even though levels are not serviced here.
      aLevels = new AuthLevelInfo[]
        {
                    new AuthLevelInfo() {Authorization = 0, Name = "None"}
        };
      // The first flag is false, so this call is logged as not serviced rather than as a result;
      // the method still reports success.
      LogWebServiceResult(false, false, "AuthGetLevels - The method is not serviced. Returned dummy level");

      return true;
    }

    /// <summary>
    /// Reads the list of the authorization records for the party.
    /// </summary>
    public bool AuthGetList(AuthItemType itemType, string folderId, out AuthRecord[] pAuthRecord)
    {
      // An empty array rather than null lets callers iterate without a null check.
      pAuthRecord = new AuthRecord[] { };
      LogWebServiceResult(false, false, "AuthGetList - The method is not serviced. Returned no authorizations");

      return true;
    }

    /// <summary>
    /// Adds an authorization entry for specified party. 
    /// </summary>
    public bool AuthAdd(AuthItemType itemType, string itemId, string partyId, int authorization, bool inherit)
    {
      // Returns false so the caller can see that no authorization entry was stored.
      LogWebServiceResult(false, true, "AuthAdd - The method is not serviced.");
      return false;
    }

    /// <summary>
    /// Adds an authorization entry for specified party. 
    /// </summary>
    public bool AuthAdd(AuthItemType itemType, string itemId, string partyId, int authorization)
    {
      LogWebServiceResult(false, true, "AuthAdd - The method is not serviced.");

      return false;
    }

    /// <summary>
    /// Removes the specified authorization entry.
    /// </summary>
    public bool AuthRemove(AuthItemType itemType, string itemId, string partyId, bool inherit)
    {
      LogWebServiceResult(false, true, "AuthRemove - The method is not serviced.");

      return false;
    }

    /// <summary>
    /// Generates a Html documentation as a Zip file.
    /// </summary>
    public bool DocumentationSave(string documentationId, out byte[] aHtmlZipContent)
    {
      // Stays null if the documentation cannot be loaded or built.
      aHtmlZipContent = null;

      // --- invoke the service ---

      try
      {
        // Get throws or yields nothing usable for an unknown id; both paths end in the catch below
        // and leave the output null.
        IDocumentation theDocumentation = Repository.Get<IDocumentation>(documentationId);
        aHtmlZipContent = theDocumentation.BuildHtmlZip();

        // delegate event
        if (this.m_Touched != null) m_Touched(this);
      }
      catch (Exception ex)
      {
        LogWebServiceResult(false, true, ex.Message);
      }

      LogWebServiceResult(true, false, "Documentation " + documentationId + " received.");
      return true;
    }

    /// <summary>
    /// Generates a Xml documentation as Xml Files in a Zip.
    /// </summary>
    public bool DocumentationSaveXml(string documentationId, out byte[] aXmlZipContent)
    {
      // Stays null if the documentation cannot be loaded or built.
      aXmlZipContent = null;

      // --- invoke the service ---
      try
      {
        IDocumentation theDocumentation = Repository.Get<IDocumentation>(documentationId);
        aXmlZipContent = theDocumentation.BuildXmlZip();

        // delegate event
        if (this.m_Touched != null) m_Touched(this);
      }
      catch (Exception ex)
      {
        LogWebServiceResult(false, true, ex.Message);
      }

      LogWebServiceResult(true, false, "Documentation " + documentationId + " received.");
      return true;
    }

    /// <summary>
    /// Gets a list of the development charts associated with the given package name.
    /// </summary>
    public bool DevelopmentPackageGetCharts(string packageName, out ObjectInfo[] aCharts)
    {
      // A zero-length array is returned instead of null, so callers can iterate it directly.
      aCharts = new ObjectInfo[0];
      LogWebServiceResult(false, false, "DevelopmentPackageGetCharts - The method is not serviced. Charts for Package " + packageName + " returned as null.");

      return true;
    }

    /// <summary>
    /// Gets a list of the Documentation objects
    /// </summary>
    /// <param name="aDocumentations">Returns the list of DocumentationInfo</param>
    /// <returns>True if successful, otherwise false</returns>
    public bool DocumentationGetList(out DocumentationInfo[] aDocumentations)
    {
      // Stays null if the documentation type or its objects cannot be read.
      aDocumentations = null;
      try
      {
        IObjType documentationType = Repository.GetObjTypeByName(documentationConstant);
        IObject[] allDocs = ModelUtils.GetObjectsOfType(Repository, documentationType, false, FindRange.Global, null, -1);

        // The array is sized from the query result, and idx fills it in the same order, so every
        // slot is set exactly once.
        aDocumentations = new DocumentationInfo[allDocs.Length];
        int idx = 0;
        foreach (IObject document in allDocs)
        {
          aDocumentations[idx] = new DocumentationInfo();
          aDocumentations[idx].Id = document.Id;
          aDocumentations[idx].Name = document.Name;
          aDocumentations[idx].Description = document.Description;
          // Every documentation object is expected to have a folder; a missing folder ends the
          // loop in the catch and leaves the remaining slots null.
          aDocumentations[idx].FolderId = document.Folder.Id;
          aDocumentations[idx].FolderName = document.Folder.Name;
          idx++;
        }

      }
      catch (Exception ex)
      {
        LogWebServiceResult(false, true, ex.Message);
      }

      LogWebServiceResult(false, false, "List of documentations retrieved.");
      return true;
    }

    /// <summary>
    /// Creates a report from the report name and specifed parameters.
    /// Reports are always created as html formats.
    /// Available Reports:
    /// 'PackageDependencies' - A report that displays the dependencies amongst packages.
    /// </summary>
    public bool ReportCreate(string reportName, ReportParam[] aReportParams, out byte[] aBinaryReport)
    {
      aBinaryReport = null;
      string htmlReport;

      // Report names are compared case-sensitively, so "packagedependencies" falls through to the
      // default branch.
      switch (reportName)
      {
        case "PackageDependencies":
          PackageDependencyReport dependencyReportBuilder = new PackageDependencyReport(Repository);
          htmlReport = dependencyReportBuilder.ExecuteHtml();
          break;
        case "ModelHappiness":
          ModelHappinessReport modelHappinessReportBuilder = new ModelHappinessReport(Repository);
          htmlReport = modelHappinessReportBuilder.ExecuteHtml();
          break;
        default:
          // Unlike the other members, an unknown report name is not logged here; the exception
          // goes to the caller.
          throw new ApplicationException(string.Format("Report [Name={0}] is not available.", reportName));
      }

      // The report body is first wrapped into a full HTML page, and that page is then zipped, so
      // the caller always receives a zip.
      byte[] binaryAsPage = ReportWrapper.CreateHtmlPage(htmlReport);
      aBinaryReport = ReportWrapper.CreateZipFile(binaryAsPage);

      return true;
    }

    /// <summary>
    /// Reads the markup text from the markup records
    /// </summary>
    /// <param name="documentationId">Id of the documentation object.</param>
    /// <param name="itemType">Item type of documented item.</param>
    /// <param name="itemId">Id of documented item</param>
    /// <param name="markupText">Markup text</param>
    /// <returns>Returns true if the operation was successful, else false.</returns>
    public bool DocumentationMarkupTextGet(string documentationId, DocumentableItemType itemType, string itemId, out string markupText)
    {
      // An empty string, not null, is returned when the text cannot be read.
      markupText = string.Empty;
      try
      {
        IDocumentation theDocumentation = Repository.Get<IDocumentation>(documentationId);
        // The web service item type is converted to the development type once for the lookup and
        // once for the item name; both must use the same converted value so the markup record
        // matches.
        markupText = theDocumentation.GetMarkupText(Cvt.DocumentableItemTypeWs2Dev(itemType), DocumentableItemUtils.GetItemName(Repository, Cvt.DocumentableItemTypeWs2Dev(itemType), itemId));
      }
      catch (Exception ex)
      {
        LogWebServiceResult(false, true, ex.Message);
        // Unlike most members here, a failed read returns false.
        return false;
      }

      LogWebServiceResult(false, false, "Markup text read.");
      return true;
    }

    /// <summary>
    /// Saves the markup text to the markup record
    /// </summary>
    /// <param name="documentationId">Id of the documentation object.</param>
    /// <param name="itemType">Item type of documented item.</param>
    /// <param name="itemId">id of documented item</param>
    /// <param name="markupText">Markup text</param>
    /// <returns>Returns true if the operation was successful, else false.</returns>
    public bool DocumentationMarkupTextSave(string documentationId, DocumentableItemType itemType, string itemId, string markupText)
    {
      try
      {
        IDocumentation theDocumentation = Repository.Get<IDocumentation>(documentationId);
        // The item id is resolved to an item name, because markup records are stored under the
        // name rather than the id.
        theDocumentation.SaveMarkupText(Cvt.DocumentableItemTypeWs2Dev(itemType), DocumentableItemUtils.GetItemName(Repository, Cvt.DocumentableItemTypeWs2Dev(itemType), itemId), markupText);
      }
      catch (Exception ex)
      {
        LogWebServiceResult(false, true, ex.Message);
      }

      LogWebServiceResult(false, false, "Markup text saved.");
      return true;
    }

    /// <summary>
    /// Gets a list of all reltypes which are compatible with objects of the given types.
    /// Compatibility means, that there are objects of the given types which could be 
    /// related directly. A relationship between two objects indirectly is not considered.
    /// </summary>
    /// <param name="objTypeFromId">Id of the object type (or of a super type) in the role of the source</param>
    /// <param name="objTypeToId">Id of the object type (or of a super type) in the role of the destination</param>
    /// <param name="aRelTypeInfo">List of RelType IDs, which are compatible with objects of the given types.</param>
    /// <returns>True if the operation was successful, else false.</returns>
    public bool RelTypeGetCompatibleList(string objTypeFromId, string objTypeToId, out RelTypeInfo[] aRelTypeInfo)
    {
      // Stays null if either type id cannot be resolved.
      aRelTypeInfo = null;
      try
      {
        IObjType objectTypeFrom = Repository.GetObjTypeById(objTypeFromId);
        IObjType objectTypeTo = Repository.GetObjTypeById(objTypeToId);

        // Outgoing relationship types of the source type and incoming ones of the destination
        // type; a type qualifies only if it is in both lists.
        IRelType[] droRelsOfTypeFrom = objectTypeFrom.GetRelTypes(Core.Model.RelDirection.Forward, true);
        IRelType[] droRelsOfTypeTo = objectTypeTo.GetRelTypes(Core.Model.RelDirection.Reverse, true);

        ArrayList aListOfRelsFound = new ArrayList();

        foreach (IRelType relType in droRelsOfTypeFrom)
        {
          // The result keeps the order of the source type's outgoing list, and each relationship
          // type is added at most once because it is taken from that list.
          if (droRelsOfTypeTo.Contains(relType))
            aListOfRelsFound.Add(relType);
        }

        IRelType[] aFoundRelTypes = new IRelType[aListOfRelsFound.Count];
        aListOfRelsFound.CopyTo(aFoundRelTypes);

        // An empty intersection still yields an array, with zero entries.
        CreateRelTypeArray(aFoundRelTypes, out aRelTypeInfo);
      }
      catch (Exception ex)
      {
        LogWebServiceResult(false, true, ex.Message);
      }

      LogWebServiceResult(true, false, "Relation type received compatible object types list.");
      return true;
    }

    /// <summary>
    /// The Folder Export enables the exporting of an entire folder. 
    /// It has two additional parameters, zipped and includeFolderStructure.
    /// When zipped is true the xml folder document associated with the specified folder will be zipped. 
    /// When includeFolderStructure is true, the entire folder structure will be exported.
    /// </summary>
    public bool FolderExport(string folderId, bool isZipped, bool includeFolderStructure, bool isFileContent, out byte[] aBinaryXmlDocument, out Dictionary<string, string> dcExportUuid2Id)
    {
      // --- Initialize ---
      aBinaryXmlDocument = null;
      // Filled only when isZipped is true; for plain XML it stays empty.
      dcExportUuid2Id = new Dictionary<string, string>();
      try
      {
        IFolder folder = Repository.GetFolder(folderId);

        Stream outputStream = null;
        ZipEntry entry = null;
        MemoryStream memoryStream = new MemoryStream();

        if (isZipped)
        {
          // The file list is reset before each zipped export, so file entries from an earlier
          // export never leak into this uuid map.
          m_ltFiles = new List<Pair<IFile, ContentVersion>>();
          // The XML is written as the first zip entry, "folder.xml"; the zip stream wraps the
          // memory stream that later supplies the bytes.
          ZipOutputStream streamZipper = Utils.ZipUtils.CreateCompatibleZipOutputStream(memoryStream);
          entry = new ZipEntry("folder.xml");
          entry.DateTime = System.DateTime.Now;
          streamZipper.PutNextEntry(entry);
          outputStream = streamZipper;
        }
        else
        {
          outputStream = memoryStream;
        }

        // --- Setup XmlWriter ---
        XmlWriterSettings settings = new XmlWriterSettings();
        // CloseOutput is false, so closing the XmlWriter below leaves the zip stream open for
        // CloseEntry, Finish and Close.
        settings.CloseOutput = false;
        settings.OmitXmlDeclaration = false;
        settings.Indent = true;
        XmlWriter xmlWriter = XmlWriter.Create(outputStream, settings);

        // --- create and write folder node ---
        xmlWriter.WriteStartElement("D5");

        // --- create exporter object --- 
        IXmlDataExporter exporter = XmlFactory.CreateDataExporter(Repository);

        // Without the folder structure only the objects directly in the folder are added; with it
        // the folder itself is added and Recursive also covers its subfolders.
        if (!includeFolderStructure)
        {
          foreach (IObject obj in folder.GetObjects())
          {
            exporter.Objects.Add(obj);
          }
        }
        else
          exporter.Folders.Add(folder);

        exporter.Recursive = true;
        exporter.IncludeFiles = true;
        // The handler is attached only when file content was requested; otherwise files are
        // exported without their content.
        if (isFileContent)
          exporter.WriteFileContent += new EventHandler<WriteFileContentEventArgs>(Exporter_WriteFileContent);

        exporter.Export(xmlWriter);

        // --- close folder node ---
        xmlWriter.WriteEndElement();
        // The writer must be flushed and closed before the zip entry is closed, or the last XML
        // bytes would be missing from "folder.xml".
        xmlWriter.Flush();
        xmlWriter.Close();

        if (isZipped)
        {
          ZipOutputStream outStream = (ZipOutputStream)outputStream;
          // The entry is closed before Finish so the archive's central directory lists it with its
          // final size.
          outStream.CloseEntry();
          foreach (Pair<IFile, ContentVersion> pair in m_ltFiles)
          {
            // When two files share a content uuid, the first file's object id is kept and later
            // ones are ignored.
            if (!dcExportUuid2Id.ContainsKey(pair.Second.ContentUuid))
              dcExportUuid2Id.Add(pair.Second.ContentUuid, pair.First.Id);
          }
          // Finish writes the zip trailer; without it the archive in the memory stream cannot be
          // read.
          outStream.Finish();
          outStream.Close();
        }

        memoryStream.Flush();
        memoryStream.Close();
        // ToArray still works after the memory stream has been closed, so the bytes are taken
        // last.
        aBinaryXmlDocument = memoryStream.ToArray();
      }
      catch (Exception ex)
      {
        LogWebServiceResult(false, true, ex.Message);
      }

      LogWebServiceResult(true, false, "Folder " + folderId + " exported.");
      return true;
    }

    /// <summary>
    /// Exports a Package Xml
    /// </summary>
    public bool PackageExportXml(string packageId, out byte[] aBinaryXmlDocument)
    {
      // Stays null if the package id cannot be resolved or the export fails.
      aBinaryXmlDocument = null;
      try
      {
        IPackage packageOfInterest = Repository.GetPackageById(packageId);

        XmlDocument doc = new XmlDocument();
        // The declaration is appended before the root, because an XML declaration must be the
        // first node of the document.
        doc.AppendChild(doc.CreateXmlDeclaration("1.0", null, null));

        // The root element "D5" is the same one FolderExport writes, so both exports share one
        // envelope.
        XmlElement root = doc.CreateElement("D5");
        doc.AppendChild(root);

        IXmlModelExporter modelExporter = XmlFactory.CreateModelExporter(this.Repository);
        modelExporter.ExportModel(new IPackage[] { packageOfInterest }, root);

        MemoryStream ms = new MemoryStream();
        // The document is saved into a fresh memory stream, and its whole buffer becomes the
        // result.
        XmlUtils.SaveFormatted(ms, doc);

        aBinaryXmlDocument = ms.ToArray();
      }
      catch (Exception ex)
      {
        LogWebServiceResult(false, true, ex.Message);
      }

      LogWebServiceResult(true, false, "Package " + packageId + " exported.");
      return true;
    }

    /// <summary>
    /// Generates a report that shows the changes which will be applied by the PackageImportXml method with "Update" set to true.
    /// </summary>
    /// <param name="aBinary">The Xml document as binary data (a zip-compressed data).</param>
    /// <param name="useAnalysis">If set to true the changes in the Xml-data will be analysed instead of blindly applied to the model.</param>
    /// <param name="allowMainTypeTravel">If set to true moving objects to package with differnet main type will be allowed.</param>
    /// <param name="allowAttributeTravel">If set to true moving attributes to different packages will be allowed.</param>
    /// <param name="aBinaryXmlDocument">The report as zip-compressed html page.</param>
    public bool PackagePreviewXml(byte[] aBinary, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel, out byte[] aBinaryXmlDocument)
    {
      // Stays null if the input cannot be parsed or the preview fails.
      aBinaryXmlDocument = null;
      try
      {
        MemoryStream ms = new MemoryStream(aBinary);
        ICollection<XmlElement> models = new List<XmlElement>();
        // Data starting with the bytes "PK", which begin a zip local file header, is read as a zip
        // archive; anything else is parsed as a single XML document. Input shorter than two bytes
        // always takes the plain XML path.
        if (aBinary.Length >= 2 && aBinary[0] == 0x50 && aBinary[1] == 0x4B)
        {
          // --- Read model nodes from zip package ---
          ZipInputStream inStream = new ZipInputStream(ms);

          // first entry is the catalogue.xml entry
          inStream.GetNextEntry();

          while (inStream.GetNextEntry() != null)
          {
            XmlDocument result = new XmlDocument();
            result.Load(inStream);
            // Only the "Model" child of each document's root is taken; if there is none, a null
            // element is added to the list.
            models.Add(result.DocumentElement["Model"]);
          }
          inStream.Close();
        }
        else
        {
          // --- Read model node from plain xml file ---
          Stream inStream = ms;
          XmlDocument result = new XmlDocument();
          result.Load(inStream);
          models.Add(result.DocumentElement["Model"]);
          inStream.Close();
        }

        // --- Create stream to write and compress results ---
        IXmlModelUpdatePreview updatePreview = XmlFactory.CreateModelUpdatePreview(Repository);
        updatePreview.UseAdvancedAnalysis = useAnalysis;
        updatePreview.AllowMainTypeTravel= allowMainTypeTravel;
        updatePreview.AllowAttributeTravel= allowAttributeTravel;
        // Package sorting is always on, matching the importer below, so the preview shows the same
        // order the import would apply.
        updatePreview.AllowPackageSorting = true;
        updatePreview.UpdateModel(models);

        // --- Update model definitions with Xml descriptions ---

        StringBuilder htmlContent = new StringBuilder();
        foreach (ModelUpdatePreviewResultItem resultItem in updatePreview.Result)
        {
          // Each level indents by 4em, so a level 2 item starts at 8em and a level 0 item has no
          // indent.
          htmlContent.Append("<p style='margin-left:" + (resultItem.Level * 4).ToString() + "em;'>\n");
          // Changes are shown in red and all other lines in blue.
          htmlContent.Append("    <span style='color:" + (resultItem.IsChange ? "Red" : "Blue") + ";'>\n");
          htmlContent.Append(resultItem.Text);
          htmlContent.Append("    </span>\n");
          htmlContent.Append("</p>\n");
        }
        aBinaryXmlDocument = null;
        // As in ReportCreate, the page is wrapped and then zipped, so the caller always receives a
        // zip.
        byte[] binaryAsPage = ReportWrapper.CreateHtmlPage(htmlContent.ToString());
        aBinaryXmlDocument = ReportWrapper.CreateZipFile(binaryAsPage);
      }
      catch (Exception ex)
      {
        LogWebServiceResult(false, true, "Failed preview of xml: " + ex.Message);
        // A failed preview returns false, so the caller can tell it from an empty report.
        return false;
      }

      LogWebServiceResult(true, false, "XML data previewed.");
      return true;
    }

    /// <summary>
    /// Generates a report that shows the next update step of an iterative XML update
    /// </summary>
    /// <param name="aBinary">The Xml document as binary data (a zip-compressed data).</param>
    /// <param name="useAnalysis">If set to true the changes in the Xml-data will be analysed instead of blindly applied to the model.</param>
    /// <param name="allowMainTypeTravel">If set to true moving objects to package with differnet main type will be allowed.</param>
    /// <param name="allowAttributeTravel">If set to true moving attributes to different packages will be allowed.</param>
    /// <param name="aBinaryHtmlReport">The report as binary stream.</param>
    public bool PackagePreviewUpdateStep(byte[] aBinary, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel, out byte[] aBinaryHtmlReport)
    {
      aBinaryHtmlReport = null;
      // Returns false so callers do not treat the null report as a valid update step.
      LogWebServiceResult(false, true, "PackagePackagePreviewUpdateStep - method not serviced");
      return false;

    }

    /// <summary>
    /// Imports an Xml encoded document into the current repository. This method can be used for importing packages of schema elements, design elements or a combination of both.
    /// </summary>
    /// <param name="aBinaryXmlDocument">The Xml document as binary data (a zip-compressed data).</param>
    /// <param name="update">If set to true the imported items will be compared with the items in the model catalogue. Packages with '-' (minus) in the xml tag will remove the corresponding item from the model catalogue. Set to false for normal creation during import.</param>
    /// <param name="useAnalysis">If set to true the changes in the Xml-data will be analysed instead of blindly applied to the model.</param>
    /// <param name="allowMainTypeTravel">If set to true moving objects to package with differnet main type will be allowed.</param>
    /// <param name="allowAttributeTravel">If set to true moving attributes to different packages will be allowed.</param>
    public bool PackageImportXml(byte[] aBinaryXmlDocument, bool update, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel)
    {
      try
      {
        MemoryStream ms = new MemoryStream(aBinaryXmlDocument);
        ICollection<XmlElement> models = new List<XmlElement>();
        // The same "PK" zip test as in PackagePreviewXml; here, however, the first entry is parsed
        // as a model as well.
        if (aBinaryXmlDocument.Length >= 2 && aBinaryXmlDocument[0] == 0x50 && aBinaryXmlDocument[1] == 0x4B)
        {
          // Read packages as zip package
          ZipInputStream inStream = new ZipInputStream(ms);

          // Read each model entry as xml document
          inStream.GetNextEntry();
          XmlDocument result = new XmlDocument();
          result.Load(inStream);
          models.Add(result.DocumentElement["Model"]);

          // Read remaining models
          while (inStream.GetNextEntry() != null)
          {
            result = new XmlDocument();
            result.Load(inStream);
            models.Add(result.DocumentElement["Model"]);
          }
          inStream.Close();
        }
        else
        {
          // Read models as plain xml document
          Stream inStream = ms;
          XmlDocument result = new XmlDocument();
          result.Load(inStream);
          models.Add(result.DocumentElement["Model"]);
          inStream.Close();
        }

        // useAnalysis alone is enough to choose the updater, even when update is false, because
        // only the updater supports the advanced analysis.
        if (update || useAnalysis)
        {
          IXmlModelUpdater updater = XmlFactory.CreateModelUpdater(this.Repository);
          updater.AllowPackageSorting = true;
          updater.UseAdvancedAnalysis = useAnalysis;
          updater.AllowMainTypeTravel = allowMainTypeTravel;
          updater.AllowAttributeTravel = allowAttributeTravel;
          // Nothing is written to the repository before every input document has been parsed, so a
          // parse error leaves the model untouched.
          updater.UpdateModel(models);  // this the merge/update (existing elements are kept, new elements are added)
        }
        else 
        {
          IXmlModelImporter importer = XmlFactory.CreateModelImporter((this.Repository));
          importer.ImportModel(models);  // this is add (existing elements are cleared)
        }

        // delegate event
        if (this.m_Touched != null) m_Touched(this);
      }
      catch (Exception ex)
      {
        LogWebServiceResult(false, true, "Import of xml failed: " + ex.Message);
        // A failed import returns false, so the caller can see that the model may not have
        // changed.
        return false;
      }

      LogWebServiceResult(true, false, "XML data imported.");
      return true;
    }

    public void ServiceGetImage(string imageId, out Image pImage)
    {
      // The image is taken directly from the image reader, without logging and without a success
      // flag.
      ImageReader.GetObjectImage(imageId, out pImage);
    }

    /// <summary>
    /// The keep alive call does not perform any operation. It is merely to assure the client that
    /// the server is still running.
    /// </summary>
    public bool ServiceKeepAlive()
    {
      LogWebServiceResult(true, false, "ServiceKeepAlive not available - ... done.");
      return true;
    }

    /// <summary>
    /// The current status of the repository, given by its synchronization timestamps. 
    /// </summary>
    /// <param name="repositoryMode">Returns the current operation mode of the Repository. Modes are "Runtime" and "Design"</param>
    /// <param name="databaseTimestamp">Returns the last update time of all database objects (excluding the timestamps of type RuntimeTimestamp, ModelTimestamp and ConfigTimestamp).</param>
    /// <param name="runtimeTimestamp">Returns the last update time of all runtime objects.</param>
    /// <param name="modelTimestamp">Returns the last update time of all model definition objects.</param>
    /// <param name="configTimestamp">Returns the last update time of all config definition objects.</param>
    /// <returns>True if the operation was successfull, else false.</returns>
    public bool RepositoryGetStatus(out RepositoryMode repositoryMode, out DateTime databaseTimestamp, out DateTime runtimeTimestamp, out DateTime modelTimestamp, out DateTime configTimestamp)
    {
      // Always Design mode with minimum timestamps, so a caller comparing timestamps never finds a
      // newer state here.
      repositoryMode = RepositoryMode.Design;
      databaseTimestamp = DateTime.MinValue;
      runtimeTimestamp = DateTime.MinValue;
      modelTimestamp = DateTime.MinValue;
      configTimestamp = DateTime.MinValue;

      return true;
    }

    /// <summary>
    /// A desktop project has no runtime mode: it stays in Design mode, so only Design is accepted.
    /// </summary>
    public bool RepositorySetMode(RepositoryMode repositoryMode)
    {
      bool ok = repositoryMode == RepositoryMode.Design;
      LogWebServiceResult(ok, false, ok ? "Repository mode set." : "A desktop project stays in Design mode.");
      return ok;
    }

    /// <summary>
    /// The desktop project keeps no configuration timestamp (RepositoryGetStatus reports the minimum).
    /// </summary>
    public void ResetConfigTimestamp()
    {
      LogWebServiceResult(true, false, "Config timestamp reset.");
    }

    /// <summary>
    /// The in-process repository has no common cache shared with other clients.
    /// </summary>
    public void ResetCommonCache()
    {
      LogWebServiceResult(true, false, "Common cache reset.");
    }

    public bool GuiServiceSyncModel(string[] aGuiObjectTypeName, string[] aGuiRelationshipTypeName, string[] aGuiPackageName, SyncMode syncMode,
      out string[] aDeletedObjectTypeName, out string[] aDeletedRelationshipTypeName, out string[] aDeletedPackageName, out ObjectTypeDetails[] aObjectType, out RelTypeDetails[] aRelationshipType)
    {
      aDeletedObjectTypeName = null;
      aDeletedRelationshipTypeName = null;
      aDeletedPackageName = null;
      aObjectType = null;
      aRelationshipType = null;
      RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails[] aObjTypeDetails;
      RaltaDor.IceNet.Domain.Development.Service.RelTypeDetails[] aRelTypeDetails;
      // The sync mode is converted before the try block, so a conversion failure reaches the
      // caller instead of being logged.
      RaltaDor.IceNet.Domain.Development.Service.SyncMode syncMode2 = Cvt.ConvertSyncMode(syncMode);

      try
      {
        // Results come back as development service types and are converted twice: first to the
        // interface types, then to the client types.
        ChartSynchronization.GuiServiceSyncModel(Repository, aGuiObjectTypeName, aGuiRelationshipTypeName, aGuiPackageName, syncMode2,
          out aDeletedObjectTypeName, out aDeletedRelationshipTypeName, out aDeletedPackageName, out aObjTypeDetails, out aRelTypeDetails);

        RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeDetails[] aObjTypeDetails2 = DatabaseClient.StudioServiceDatabaseClient.Convert.ToInterface_Array_ObjTypeDetails(aObjTypeDetails);
        RaltaDor.IceNet.Client.Studio.WebProxy.Interface.RelTypeDetails[] aRelTypeDetails2 = DatabaseClient.StudioServiceDatabaseClient.Convert.ToInterface_Array_RelTypeDetails(aRelTypeDetails);

        CDataServiceConvert.ObjTypeArrayWs2Cs(aObjTypeDetails2, ref aObjectType);
        // Unlike the object types, the relationship array is passed by ref as well.
        CDataServiceConvert.RelTypeArrayWs2Cs(ref aRelTypeDetails2, ref aRelationshipType);
      }
      catch (Exception e)
      {
        LogWebServiceResult(false, true, e.Message);
      }

      LogWebServiceResult(true, false, "Model synchronized.");

      return true;
    }

    public bool GuiServiceSyncData(string[] aGuiObject, string[] aGuiRelationship, out string[] aDeletedObject, out string[] aDeletedRelationship, out ObjectInfo[] aObject, out RelationshipInfo[] aRelationship)
    {
      aDeletedObject = null;
      aDeletedRelationship = null;
      aObject = null;
      aRelationship = null;

      try
      {
        RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] aObject2;

        RaltaDor.IceNet.Domain.Development.Service.RelationshipInfo[] aRelationship2;

        // The deleted id arrays are written directly into the out parameters; only the object and
        // relationship details need conversion.
        ChartSynchronization.GuiServiceSyncData(Repository, aGuiObject, aGuiRelationship, out aDeletedObject, out aDeletedRelationship, out aObject2, out aRelationship2);

        RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjectInfoEx[] aObject3 = DatabaseClient.StudioServiceDatabaseClient.Convert.ToInterface_Array_ObjectInfoEx(aObject2);
        RaltaDor.IceNet.Client.Studio.WebProxy.Interface.RelationshipInfo[] aRelationship3 = DatabaseClient.StudioServiceDatabaseClient.Convert.ToInterface_Array_RelationshipInfo(aRelationship2);

        aObject = CDataServiceConvert.ObjectInfoArrayWs2Cs(aObject3);
        aRelationship = CDataServiceConvert.RelationshipInfoArrayWs2Cs(aRelationship3);

      }
      catch (Exception e)
      {
        LogWebServiceResult(false, true, e.Message);
      }

      LogWebServiceResult(true, false, "Data synchronized.");

      return true;
    }

    public bool GuiServiceSyncObjectsAndRelationships(string[] aObjectIds, string[] aRelationshipIds, out string[] aDeletedObjects, out string[] aDeletedRelationships)
    {
      aDeletedObjects = null;
      aDeletedRelationships = null;

      LogWebServiceResult(false, true, "GuiServiceSyncObjectsAndRelationships - The method is not serviced.");

      // Returns false with null outputs, so callers must not rely on the deleted lists.
      return false;
    }

    /// <summary>
    /// Returns all relationships, for which the object or relationship has been queried using the GuiServiceSyncData and GuiServiceSyncObjectsAndRelationships method.
    /// </summary>
    public bool GuiServiceGetRelationships(string[] aObjectIds, string[] aRelationshipIds, out RelationshipInfo[] aRelInfo)
    {
      // Stays null if any given id cannot be resolved.
      aRelInfo = null;

      try
      {
        ArrayList aList = new ArrayList();

        // Used as a set: only the keys matter, which is why null is stored as the value.
        IDictionary returnedIds = new Hashtable();

        foreach (string objid in aObjectIds)
        {
          IObject objOfInterest = Repository.GetObject(objid);
          // Outgoing and incoming relationships are joined, so an object's relationships in both
          // directions are returned.
          IRelationship[] aRels1 = objOfInterest.GetRelationships(Core.Model.RelDirection.Forward); // relationships going out
          IRelationship[] aRels2 = objOfInterest.GetRelationships(Core.Model.RelDirection.Reverse); // relationships coming in
          IRelationship[] aRels = new IRelationship[aRels1.Length + aRels2.Length];
          Array.Copy(aRels1, 0, aRels, 0, aRels1.Length);
          Array.Copy(aRels2, 0, aRels, aRels1.Length, aRels2.Length);

          foreach (IRelationship relship in aRels)
          {
            // The id check keeps a relationship that is reached twice, such as one between two
            // requested objects, or a self-relationship that is both outgoing and incoming, to a
            // single entry.
            if (!returnedIds.Contains(relship.Id))
            {
              returnedIds[relship.Id] = null;
              RelationshipInfo relInfo = new RelationshipInfo();
              // ObjectFrom and ObjectTo are created before conversion because they are filled by
              // ref.
              relInfo.ObjectFrom = new ObjectInfo();
              relInfo.ObjectTo = new ObjectInfo();
              Cvt.RelationshipMd2Ws(ref relInfo, relship);
              Cvt.ObjectMd2Ws(ref relInfo.ObjectFrom, relship.GetObject(Core.Model.Direction.From));
              Cvt.ObjectMd2Ws(ref relInfo.ObjectTo, relship.GetObject(Core.Model.Direction.To));
              aList.Add(relInfo);
            }
          }
        }
        // Explicit relationship ids are handled after the objects, so one already returned through
        // an object is not added again.
        foreach (string relid in aRelationshipIds)
        {
          IRelationship relationship = Repository.GetRelationship(relid);
          if (!returnedIds.Contains(relationship.Id))
          {
            returnedIds[relationship.Id] = null;
            RelationshipInfo relInfo = new RelationshipInfo();
            relInfo.ObjectFrom = new ObjectInfo();
            relInfo.ObjectTo = new ObjectInfo();
            Cvt.RelationshipMd2Ws(ref relInfo, relationship);
            Cvt.ObjectMd2Ws(ref relInfo.ObjectFrom, relationship.GetObject(Core.Model.Direction.From));
            Cvt.ObjectMd2Ws(ref relInfo.ObjectTo, relationship.GetObject(Core.Model.Direction.To));
            aList.Add(relInfo);
          }
        }

        // The result keeps discovery order: object relationships first, then the explicitly
        // requested ones.
        aRelInfo = new RelationshipInfo[aList.Count];
        aList.CopyTo(aRelInfo);

      }
      catch (Exception ex)
      {
        LogWebServiceResult(false, true, ex.Message);
      }

      LogWebServiceResult(true, false, "...relationships received.");

      return true;
    }

    #endregion

    #region project specific methods and properties

    /// <summary>
    /// Looks up the type ids by exact, case-sensitive name; a name that is not found leaves its id
    /// field unchanged, and a later match for the same name overwrites an earlier one.
    /// </summary>
    void SetTypeIdVariables()
    {
      // Get The Package information
      PackageInfo[] aPackage;
      // The package list is read through the service's own member, so the same lookup path as for
      // external callers is used.
      PackageGetList(out aPackage);

      // Get the ObjectTypes information
      foreach (PackageInfo packageInfo in aPackage)
      {
        // Object and File type ids are only taken from the core package, so same-named types in
        // other packages are ignored.
        if (packageInfo.Name.Equals(CorePackage))
        {
          ObjectTypeInfo[] aObjectTypeInfo;
          PackageGetObjTypes(packageInfo.Id, out aObjectTypeInfo);

          foreach (ObjectTypeInfo objectTypeInfo in aObjectTypeInfo)
          {
            if (objectTypeInfo.Name.Equals(Object))
              objectTypeId = objectTypeInfo.Id;
            if (objectTypeInfo.Name.Equals(File))
              fileTypeId = objectTypeInfo.Id;
          }
        }

        // Chart, package and organization chart types and the three relationship types are only
        // taken from the development package.
        if (packageInfo.Name.Equals(IceNetDevelopmentPackage))
        {
          ObjectTypeInfo[] aObjectTypeInfo;
          PackageGetObjTypes(packageInfo.Id, out aObjectTypeInfo);

          foreach (ObjectTypeInfo objectTypeInfo in aObjectTypeInfo)
          {
            if (objectTypeInfo.Name.Equals(ModelChart))
              modelChartTypeId = objectTypeInfo.Id;
            if (objectTypeInfo.Name.Equals(DataChart))
              dataChartTypeId = objectTypeInfo.Id;
            if (objectTypeInfo.Name.Equals(Package))
              packageTypeId = objectTypeInfo.Id;
            if (objectTypeInfo.Name.Equals(PackageChart))
              packageChartTypeId = objectTypeInfo.Id;
            if (objectTypeInfo.Name.Equals(OrganizationChart))
              organizationChartTypeId = objectTypeInfo.Id;
          }


          // Get the RelTypes information
          {
            RelTypeInfo[] aRelTypeInfo;
            PackageGetRelTypes(packageInfo.Id, out aRelTypeInfo);

            foreach (RelTypeInfo relationshipTypeInfo in aRelTypeInfo)
            {
              // The relationship type names are matched as full qualified names, not through the
              // name properties used for the object types.
              if (relationshipTypeInfo.Name.Equals("IceNet.Development.DocumentedPackages"))
                documentedPackagesRelationshipTypeId = relationshipTypeInfo.Id;
              if (relationshipTypeInfo.Name.Equals("IceNet.Development.OverviewCharts"))
                overviewChartsRelationshipTypeId = relationshipTypeInfo.Id;
              if (relationshipTypeInfo.Name.Equals("IceNet.Development.PackageCharts"))
                packageChartsRelationshipTypeId = relationshipTypeInfo.Id;
            }
          }
        }
      }
    }

    public string CorePackage
    {
      get { return corePackageConstant; }
    }

    public string IceNetDevelopmentPackage
    {
      get { return iceNetDevelpomentPackageConstant; }
    }


    public string Object
    {
      get { return objectConstant; }
    }

    public string ObjectTypeId
    {
      get { return objectTypeId; }
    }

    public string File
    {
      get { return fileConstant; }
    }

    public string FileTypeId
    {
      get { return fileTypeId; }
    }

    public string Chart
    {
      get { return chartConstant; }
    }

    public string ModelChart
    {
      get { return modelChartConstant; }
    }

    public string ModelChartTypeId
    {
      get { return modelChartTypeId; }
    }

    public string DataChart
    {
      get { return dataChartConstant; }
    }

    public string DataChartTypeId
    {
      get { return dataChartTypeId; }
    }

    public string Package
    {
      get { return packageConstant; }
    }

    public string PackageTypeId
    {
      get { return packageTypeId; }
    }

    public string PackageChart
    {
      get { return packageChartConstant; }
    }

    public string PackageChartTypeId
    {
      get { return packageChartTypeId; }
    }

    public string OrganizationChart
    {
      get { return organizationChartConstant; }
    }

    public string OrganizationChartTypeId
    {
      get { return organizationChartTypeId; }
    }

    public string Documentation
    {
      get { return documentationConstant; }
    }

    public string OverviewChartsRelationshipId
    {
      get { return overviewChartsRelationshipTypeId; }
    }

    public string DocumentedPackagesRelationshipId
    {
      get { return documentedPackagesRelationshipTypeId; }
    }

    public string PackageChartsRelationshipId
    {
      get { return packageChartsRelationshipTypeId; }
    }

    public void KeepAlive()
    {
    }

    public event CreateEventHandler Create;

    public event CurrentFolderChangedEventHandler CurrentFolderChanged;

    /// <summary>
    /// The value is stored as given, without checking that the folder exists and without raising
    /// CurrentFolderChanged.
    /// </summary>
    public string CurrentFolder
    {
      get
      {
        return this.m_currentFolderId;
      }
      set
      {
        this.m_currentFolderId = value;
      }
    }

    #endregion

    #region to be removed...

    public void SetDisableHttpKeepAlive(bool disableHttpKeepAlive)
    {
      return;
    }

    public void SetDisableExpect100Continue(bool disableExpect100Continue)
    {
      return;
    }

    public string GetWebServiceNamespace()
    {
      // An empty namespace is returned because no web service is called.
      return ("");
    }

    public string PartyCreate(String partyName, PartyType partyType, string description, string password, bool noPassword, string externalId, bool isInactive)
    {
      LogWebServiceResult(false, true, "PartyCreate - The method is not serviced.");
      // Returns null as the party id, so callers must not use the result as an id.
      return null;
    }

    string IDataService.SysAuthCreate(string id, string description)
    {
      LogWebServiceResult(false, true, "SysAuthCreate - The method is not serviced.");

      return null;
    }

    public bool AuthApplyToSubstructure(AuthItemType itemType, string folderId)
    {
      LogWebServiceResult(false, true, "AuthApplyToSubstructure - The method is not serviced.");

      return false;
    }

    #endregion to be removed...

    #region Unused Service Implementations

    public bool ObjTypeGetExtended(String objTypeId, out Boolean isExtended)
    {
      // Reports every object type as not extended, and the call succeeds.
      isExtended = false;
      return true;
    }
    public bool ObjTypeSetExtended(String objTypeId, Boolean isExtended)
    {
      LogWebServiceResult(false, false, "ObjTypeSetExtended - The method is not serviced.");
      // Returns false so callers can see that the flag was not changed.
      return false;
    }

    public bool RelTypeGetExtended(String relTypeId, out Boolean isExtended)
    {
      isExtended = false;
      return true;
    }

    #endregion
  }
}
