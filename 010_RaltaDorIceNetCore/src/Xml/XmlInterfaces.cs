using System.Xml;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;

namespace RaltaDor.IceNet.Core.Xml;

// Contracts of the XML import/export classes (042) that the SDK's XmlFactory hands out.

public interface IXmlModelImporter
{
  void ImportModel(XmlElement xeModelRoot);
  void ImportModel(ICollection<XmlElement> cnModelRootElements);
}

public interface IXmlModelExporter
{
  void ExportModel(IPackage[] aPackages, XmlElement xeRoot);
}

public interface IXmlModelUpdater
{
  bool AllowAttributeTravel { get; set; }
  bool AllowMainTypeTravel { get; set; }
  bool AllowPackageSorting { get; set; }
  bool UseAdvancedAnalysis { get; set; }
  void UpdateModel(XmlElement xeModelRoot);
  void UpdateModel(ICollection<XmlElement> cnModelRootElements);
}

public interface IXmlModelUpdatePreview : IXmlModelUpdater
{
  ICollection<ModelUpdatePreviewResultItem> Result { get; }
}

/// <summary>One line of a model update preview.</summary>
public struct ModelUpdatePreviewResultItem
{
  public int Level;
  public bool IsChange;
  public string Text;
}

public interface IXmlDataExporter
{
  event EventHandler<WriteFileContentEventArgs> WriteFileContent;
  event EventHandler<WriteObjectEventArgs> WritingObject;
  bool Recursive { get; set; }
  bool IncludeAccessControlLists { get; set; }
  bool IncludeFiles { get; set; }
  bool IncludeFolders { get; set; }
  bool IncludeSystemObjects { get; set; }
  bool IncludeAuditInfo { get; set; }
  bool ExportEmbeddedObjects { get; set; }
  bool IncludeAllFileVersions { get; set; }
  ICollection<IFolder> Folders { get; }
  ICollection<IObject> Objects { get; }
  void Export(XmlWriter pXml);
}

public interface IXmlAdminExporter
{
  bool IncludeAccessControlLists { get; set; }
  bool IncludePasswords { get; set; }
  string ObjectKeyPrefix { get; set; }
  ICollection<IParty> Parties { get; }
  ICollection<string> Profiles { get; }
  void Export(XmlWriter pXml);
}

public interface IXmlDataImporter
{
  void Import(XmlReader pXmlReader, IFolder pTargetFolder);
  Dictionary<string, string> FolderKeys { get; }
  Dictionary<string, string> ObjectKeys { get; }
  ICollection<string> FolderIds { get; }
  ICollection<string> ObjectIds { get; }
  IDictionary<string, string> FolderIdMap { get; }
  IDictionary<string, string> ObjectIdMap { get; }
  Dictionary<string, ObjectInfo> Files { get; }
  Dictionary<string, PermissionInfo[]> FolderPermissions { get; }
  Dictionary<string, QualificationInfo[]> FolderQualifications { get; }
  Dictionary<string, PermissionInfo[]> ObjectPermissions { get; }
  Dictionary<string, QualificationInfo[]> ObjectQualifications { get; }
  bool PreserveIds { get; set; }
  bool DisableTruncateWarnings { get; set; }
  /// <summary>Target folder of <see cref="Import(System.IO.Stream)"/>.</summary>
  IFolder Folder { get; set; }
  /// <summary>Imports the XML data read from the stream into <see cref="Folder"/>.</summary>
  void Import(System.IO.Stream pStream);
  /// <summary>Whether the keys given in the XML are collected (FolderKeys, ObjectKeys); true by default.</summary>
  bool KeepKey { get; set; }
  /// <summary>Whether the file contents given in the XML are collected (Files); true by default.</summary>
  bool IncludeFiles { get; set; }
  /// <summary>Vault meant for the collected file contents; the importer itself stores no content.</summary>
  string VaultName { get; set; }
  /// <summary>Update items that already exist instead of creating new ones; only false (the importer creates new items) is supported.</summary>
  bool UpdateExisting { get; set; }
  /// <summary>Raise import triggers for the created items; only false (the importer has none) is supported.</summary>
  bool Trigger { get; set; }
  /// <summary>Check the object types of the XML against the target beyond the repository's own checks; only false is supported.</summary>
  bool TypeCheck { get; set; }
  /// <summary>Check in the file contents during the import; only false (contents are collected in Files) is supported.</summary>
  bool CheckIn { get; set; }
}

/// <summary>Reads the items of a data XML file one by one (foreach).</summary>
public interface IXmlDataReader
{
  IEnumerator<DataItemInfo> GetEnumerator();
  int LineNumber { get; }
  int LinePosition { get; }
}

public interface IXmlAdminReader
{
  IEnumerator<AdminItemInfo> GetEnumerator();
  int LineNumber { get; }
  int LinePosition { get; }
}

public interface IXmlDataWriter
{
  void WriteStartFolder(IFolder pFolder, WriteFolderOptions flags);
  void WriteEndFolder();
  void WriteFolder(IFolder pFolder, WriteFolderOptions flags);
  void WriteStartFolderKeys(IFolder pFolder);
  void WriteEndFolderKeys();
  void WriteFolderKeys(IFolder pFolder);
  void WriteStartObject(IObject pObject, WriteObjectOptions flags);
  void WriteStartObject(IObject pObject, WriteObjectOptions flags, KeyInfo[] additionalKeys);
  void WriteEndObject();
  void WriteObject(IObject pObject, WriteObjectOptions flags);
  void WriteObject(IObject pObject, WriteObjectOptions flags, KeyInfo[] additionalKeys);
  void WriteStartObjectKeys(IObject pObject);
  void WriteEndObjectKeys();
  void WriteObjectKeys(IObject pObject);
  void WriteStartObjectAttributes(IObject pObject, WriteObjectOptions flags);
  void WriteEndObjectAttributes();
  void WriteObjectAttributes(IObject pObject, WriteObjectOptions flags);
  void WriteStartFileContentVersions();
  void WriteEndFileContentVersions();
  void WriteFileContentVersions(IFile pFile, WriteObjectOptions flags);
  void WriteStartFileContentVersion(ContentVersion sContent);
  void WriteEndFileContentVersion();
  void WriteFileContentVersion(ContentVersion sContent);
  void WriteStartRelationship(IRelationship pRelationship, WriteRelationshipOptions flags);
  void WriteStartRelationship(IRelationship pRelationship, int positionFrom, int positionTo, WriteRelationshipOptions flags);
  void WriteEndRelationship();
  void WriteRelationship(IRelationship pRelationship, WriteRelationshipOptions flags);
  void WriteRelationship(IRelationship pRelationship, int positionFrom, int positionTo, WriteRelationshipOptions flags);
  void WriteStartRelationshipAttributes(IRelationship pRelationship, WriteRelationshipOptions flags);
  void WriteEndRelationshipAttributes();
  void WriteRelationshipAttributes(IRelationship pRelationship, WriteRelationshipOptions flags);
}

/// <summary>A folder that can create a child with a given id (import with PreserveIds).</summary>
public interface IXmlFolderCreator
{
  IFolder CreateChild(string id, string name, string description);
}

/// <summary>An object type that can create an object with a given id.</summary>
public interface IXmlObjectCreator
{
  IObject CreateObject(IFolder pFolder, string id, string name, string description);
}

/// <summary>A relationship type that can create a relationship with a given id.</summary>
public interface IXmlRelationshipCreator
{
  IRelationship CreateRelationship(IObject pObjFrom, IObject pObjTo, string id, string description);
}

/// <summary>Sets the audit data read from XML on an imported item.</summary>
public interface IXmlAuditPropertyUpdater
{
  void UpdateCreated(string createdBy, DateTime createdOn);
  void UpdateChanged(string changedBy, DateTime changedOn);
  void UpdateLocked(string lockedBy, DateTime lockedOn);
}

// The writer (042 XmlDataWriter, 059 NewWriter) tests the Write* flags; the exporter (042
// DataExporter) builds its options from the older Include* names, which point at them.
[Flags]
public enum WriteFolderOptions
{
  None = 0,
  WriteParent = 1,
  WriteMetaData = 2,
  WriteKeys = 4,
  WriteSecurity = 8,
  WriteName = 16,
  WriteModTimestamp = 32,
  WriteObjRefs = 64,
}

[Flags]
public enum WriteObjectOptions
{
  None = 0,
  WriteFolder = 1,
  WriteMetaData = 2,
  WriteKeys = 4,
  WriteAttributes = 8,
  WriteAuditTrail = 16,
  WriteContentVersions = 32,
  WriteAllContentVersions = 64,
  WriteSecurity = 128,
  WriteUnassignedAttributes = 256,
  IncludeFileContents = 512,
  IncludeSystemObjects = 1024,
  IncludeRelationships = 2048,
  ExportEmbeddedObjects = 4096,
  WriteId = 8192,
  WriteName = 16384,
  WriteModTimestamp = 32768,
  WriteObjTypeId = 65536,
  WriteRelationshipsHashcode = 131072,
}

[Flags]
public enum WriteRelationshipOptions
{
  None = 0,
  WriteMetaData = 1,
  WriteAttributes = 2,
  WriteUnassignedAttributes = 4,
  WriteSource = 8,
  WriteTarget = 16,
  IncludeSystemObjects = 32,
}
