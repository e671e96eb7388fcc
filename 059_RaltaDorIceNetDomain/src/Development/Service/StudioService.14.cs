/*
 * Exposes repository edits to a client: nearly every method resolves an entity (object,
 * relationship, folder, vault, qualification, number range, policy class, party or type
 * definition) from the inherited Repository by the id or name it is given, then changes it,
 * destroys it or forwards the call to it. Attribute updates merge the supplied values into the
 * entity's current value array by attribute definition id and write the whole array back. File
 * contents are created in a vault and identified by a uuid, which later calls use to update,
 * destroy or connect the content to a file. Imports run model XML through an updater or importer,
 * or import data XML and then connect file contents and copy authorizations. Lock checks and new
 * authorizations use the inherited IceNetUserName as the current user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Domain.Development.BusinessObjects;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;

namespace RaltaDor.IceNet.Domain.Development.Service;

public partial class StudioService : IceNetService
{
  #region Attributes (SetAttributes only changed value and value ...IsSet)

  /// <summary>
  /// Reads every current value of the object and replaces only those whose definition id matches an
  /// entry in valueInfos, so values not mentioned keep both their value and their assigned flag. If
  /// valueInfos holds two entries for one definition, only the first is used, because found stops
  /// the inner loop. Example: values for A, B and C with infos only for B write A and C back
  /// unchanged and B converted from the input.
  /// </summary>
  public void SetAttributes(ObjectId objectId, AttrValueInfo[] valueInfos)
  {
    var iceNetObj = Repository.GetObject(objectId.Oid);
    var valuesAr = iceNetObj.GetAttrValues();
    for (var i = 0; i < valuesAr.Length; i++)
    {
      // File-storage attributes are flagged so both converters handle them as file values.
      var isFile = valuesAr[i].AttrDef.StorageType == AttrStorageType.File;
      var found = false;
      for (var j = 0; j < valueInfos.Length && !found; j++)
      {
        if (valueInfos[j].AttrDefId != valuesAr[i].AttrDef.Id)
          continue;
        StudioServiceConvert.AttrValueMd2Ws(valuesAr[i].AttrDef.AttrType.ValueType, valuesAr[i].Value, isFile);
        // found, convert to our datatype
        valuesAr[i].Value =
          StudioServiceConvert.AttrValueWs2Md(valuesAr[i].AttrDef.AttrType.ValueType, valueInfos[j].Value, isFile);
        // The assigned flag comes from the input rather than from the value, so a client can send
        // a value and mark it unassigned.
        valuesAr[i].IsValueAssigned = valueInfos[j].IsValueAssigned;
        found = true;
      }
    }
    // The whole array is written back, including untouched entries, in the order GetAttrValues
    // returned.
    iceNetObj.SetAttrValues(valuesAr);
  }

  #endregion

  #region Qualifications

  public void DestroyQualification(QualId qualId)
  {
    var qualification = Repository.GetQualification(qualId.Name);
    qualification.Destroy();
  }

  /// <summary>
  /// The qualification is found by its current name in Id.Name, and Name then sets the new name, so
  /// this call can rename it.
  /// </summary>
  public void SetQualification(QualificationInfo qualificationInfo)
  {
    var qualification = Repository.GetQualification(qualificationInfo.Id.Name);
    qualification.Name = qualificationInfo.Name;
    qualification.DisplayName = qualificationInfo.DisplayName;
    qualification.Description = qualificationInfo.Description;
  }

  public void SetTableAttributes(ObjectId objectId, List<AttrValue[]> valuesAr)
  {
    var obj = Repository.GetObject(objectId.Oid);
    obj.SetTableAttrValues(valuesAr);
  }

  #endregion

  #region File contents

  public void DestroyContentVersion(ObjectId fileId, long version)
  {
    var file = Repository.Get<IFile>(fileId.Oid);
    file.DestroyContentVersion(version);
  }

  /// <summary>
  /// The vault is not passed in; it is found from the VaultName recorded on the content with this
  /// uuid.
  /// </summary>
  public void UpdateFileContent(string uuid, long size, string md5Hash)
  {
    var fileContent = Repository.GetFileContentByUuid(uuid);
    Repository.GetVaultByName(fileContent.VaultName).UpdateFileContent(uuid, size, md5Hash);
  }

  public void DestroyFileContent(string uuid)
  {
    var fileContent = Repository.GetFileContentByUuid(uuid);
    Repository.GetVaultByName(fileContent.VaultName).DestroyFileContent(fileContent.Uuid);
  }

  /// <summary>
  /// Returns the uuid of the new content record; that uuid is what UpdateFileContent,
  /// DestroyFileContent and ConnectFileContent take to refer to it afterwards.
  /// </summary>
  public string CreateFileContent(VaultId vaultId, long size, string md5Hash)
  {
    var vault = Repository.GetVaultByName(vaultId.Name);
    return vault.CreateFileContent(size, md5Hash).Uuid;
  }

  public ContentVersion ConnectFileContent(ObjectId fileId, bool asNewVersion, string description,
    string fileName, string uuid)
  {
    var file = Repository.Get<IFile>(fileId.Oid);
    Repository.GetFileContentByUuid(uuid);
    return file.ConnectContent(asNewVersion, description, fileName, uuid);
  }

  #endregion

  #region RelAttributes (SetAttributes only changed value and value ...IsSet)

  /// <summary>
  /// Same merge as SetAttributes but on a relationship, and without the file-storage flag being
  /// passed to the converters.
  /// </summary>
  public void SetRelAttributes(string relId, AttrValueInfo[] valueInfos)
  {
    var relationship = Repository.GetRelationship(relId);
    var valuesAr = relationship.GetAttrValues();
    for (var i = 0; i < valuesAr.Length; i++)
    {
      var found = false;
      for (var j = 0; j < valueInfos.Length && !found; j++)
      {
        if (valueInfos[j].AttrDefId != valuesAr[i].AttrDef.Id)
          continue;
        StudioServiceConvert.AttrValueMd2Ws(valuesAr[i].AttrDef.AttrType.ValueType, valuesAr[i].Value);
        // found, convert to our datatype
        valuesAr[i].Value =
          StudioServiceConvert.AttrValueWs2Md(valuesAr[i].AttrDef.AttrType.ValueType, valueInfos[j].Value);
        valuesAr[i].IsValueAssigned = valueInfos[j].IsValueAssigned;
        found = true;
      }
    }
    relationship.SetAttrValues(valuesAr);
  }

  #endregion

  #region Relationships

  /// <summary>
  /// Builds the array to pass on in the order of relIds: slot i gets the relationship whose Id
  /// equals relIds[i]. Example: existing r1, r2, r3 with relIds [r3, r1, r2] gives [r3, r1, r2]. An
  /// id with no match leaves its slot null, and slots past relIds.Length also stay null. The int
  /// direction is cast to RelDirection both for the lookup and for the final call.
  /// </summary>
  public void SetRelIndices(string[] relIds, ObjectId objectId, string relTypeName, int direction)
  {
    var iceNetObj = Repository.GetObject(objectId.Oid);
    var iceNetRelType = Repository.GetRelType(relTypeName);
    var relationshipsAfter = iceNetObj.GetRelationships(iceNetRelType, (RelDirection)direction);
    var relationshipsAfterSorted = new IRelationship[relationshipsAfter.Length];

    for (var i = 0; i < relIds.Length; i++)
    {
      foreach (var relationship in relationshipsAfter)
      {
        if (relationship.Id == relIds[i]) relationshipsAfterSorted[i] = relationship;
      }
    }

    iceNetObj.SetRelationshipIndices((RelDirection)direction, relationshipsAfterSorted);
  }

  /// <summary>
  /// Creates the relationship with an empty description and returns it converted, with both end
  /// objects converted into ObjFrom and ObjTo.
  /// </summary>
  public RelationshipInfo CreateRelationship(string relTypeName, ObjectId fromId, ObjectId toId)
  {
    var relType = Repository.GetRelType(relTypeName);
    var objFrom = Repository.GetObject(fromId.Oid);
    var objTo = Repository.GetObject(toId.Oid);
    var relationship = relType.CreateRelationship(objFrom, objTo, "");

    var relationshipInfo = new RelationshipInfo();
    StudioServiceConvert.RelationshipMd2Ws(ref relationshipInfo, relationship);
    // The end object fields are reset to default before each conversion, so ObjectMd2Ws fills a
    // fresh value and not whatever RelationshipMd2Ws may have written there.
    relationshipInfo.ObjFrom = default;
    StudioServiceConvert.ObjectMd2Ws(ref relationshipInfo.ObjFrom, objFrom);
    relationshipInfo.ObjTo = default;
    StudioServiceConvert.ObjectMd2Ws(ref relationshipInfo.ObjTo, objTo);
    return relationshipInfo;
  }

  public void DestroyRelationship(string relId)
  {
    var relationship = Repository.GetRelationship(relId);
    relationship.Destroy();
  }

  /// <summary>
  /// Only Description is copied; every other field of relationshipInfo is ignored.
  /// </summary>
  public void SetRelationship(string relId, RelationshipInfo relationshipInfo)
  {
    var relationship = Repository.GetRelationship(relId);
    relationship.Description = relationshipInfo.Description;
  }

  #endregion

  #region Locking

  /// <summary>
  /// Locking is idempotent for the current user: an object already locked by IceNetUserName is left
  /// as it is, one locked by someone else throws, and only an unlocked object gets locked.
  /// </summary>
  public void Lock(ObjectId targetId)
  {
    var iceNetObj = Repository.GetObject(targetId.Oid);
    iceNetObj.GetLockInfo(out var isLocked, out var lockOwner, out _);
    if (isLocked && lockOwner != IceNetUserName)
      throw new ApplicationException("Cannot lock object: object already locked by " + lockOwner);
    if (!isLocked)
      iceNetObj.Lock(IceNetUserName);
  }

  /// <summary>
  /// Throws if the object is not locked. A lock held by another user can still be released when the
  /// current user has Write authorization on "System.All".
  /// </summary>
  public void Unlock(ObjectId targetId)
  {
    var iceNetObj = Repository.GetObject(targetId.Oid);
    iceNetObj.GetLockInfo(out var isLocked, out var lockOwner, out _);
    if (!isLocked)
      throw new ApplicationException("Cannot release lock: object not locked.");
    if (lockOwner != IceNetUserName && !HasAuthorization("System.All", AuthorizationLevel.Write))
      throw new ApplicationException("Cannot release lock: user " + lockOwner + " owns the lock.");
    iceNetObj.UnLock();
  }

  #endregion

  #region Keys

  public void ObjectAddKey(ObjectId objectId, string key)
  {
    var iceNetObj = Repository.GetObject(objectId.Oid);
    iceNetObj.AddKey(key);
  }

  public void ObjectDeleteKey(ObjectId objectId, string key)
  {
    var iceNetObj = Repository.GetObject(objectId.Oid);
    iceNetObj.DeleteKey(key);
  }

  #endregion

  #region Qualifications

  /// <summary>
  /// itemId.Id is read as a folder, object or policy id depending on itemType; any other type
  /// throws before anything is assigned.
  /// </summary>
  public void AssignQualification(QualId qualId, string partyName, AuthorizedItemId itemId,
    AuthorizedItemType itemType, bool withSubFolders)
  {
    switch (itemType)
    {
      case AuthorizedItemType.Folder:
        var iceNetFolder = Repository.GetFolder(itemId.Id);
        Repository.AssignQualification(iceNetFolder, qualId.Name, partyName);
        break;
      case AuthorizedItemType.Object:
        var iceNetObj = Repository.GetObject(itemId.Id);
        Repository.AssignQualification(iceNetObj, qualId.Name, partyName);
        break;
      case AuthorizedItemType.Policy:
        var iceNetPolicy = Repository.GetPolicyById(itemId.Id);
        Repository.AssignQualification(iceNetPolicy, qualId.Name, partyName);
        break;
      default:
        throw new ApplicationException(
          $"Qualifications cannot be assigned to items of type ${itemType}.");
    }

    // Recursive for subfolders if checkbox is set.
    if ((AuthorizedItemType.Folder == itemType) & withSubFolders)
    {
      // The folder is fetched again and handed to the recursive helper only for folders with
      // withSubFolders set; objects and policies never recurse.
      var iceNetFolder = Repository.GetFolder(itemId.Id);
      AddQualificationToFolderRec(partyName, iceNetFolder, qualId.Name);
    }
  }

  /// <summary>
  /// Mirror of AssignQualification: the same type dispatch and the same recursion rule, removing
  /// instead of assigning.
  /// </summary>
  public void RemoveQualification(QualId qualId, string partyName, AuthorizedItemId itemId,
    AuthorizedItemType itemType, bool withSubFolders)
  {
    switch (itemType)
    {
      case AuthorizedItemType.Folder:
        var iceNetFolder = Repository.GetFolder(itemId.Id);
        Repository.RemoveQualification(iceNetFolder, qualId.Name, partyName);
        break;
      case AuthorizedItemType.Object:
        var iceNetObj = Repository.GetObject(itemId.Id);
        Repository.RemoveQualification(iceNetObj, qualId.Name, partyName);
        break;
      case AuthorizedItemType.Policy:
        var iceNetPolicy = Repository.GetPolicyById(itemId.Id);
        Repository.RemoveQualification(iceNetPolicy, qualId.Name, partyName);
        break;
      default:
        throw new ApplicationException(
          $"Qualifications cannot be assigned to or removed from items of type ${itemType}.");
    }

    // Recursive for subfolders if checkbox is set.
    if ((AuthorizedItemType.Folder == itemType) & withSubFolders)
    {
      var iceNetFolder = Repository.GetFolder(itemId.Id);
      RemoveQualificationFolderRec(partyName, iceNetFolder, qualId.Name);
    }
  }

  #endregion

  #region Folder Keys

  public void FolderAddKey(FolderId folderId, string key)
  {
    var iceNetFolder = Repository.GetFolder(folderId.Oid);
    iceNetFolder.AddKey(key);
  }

  public void FolderDeleteKey(FolderId folderId, string key)
  {
    var iceNetFolder = Repository.GetFolder(folderId.Oid);
    iceNetFolder.DeleteKey(key);
  }

  #endregion

  #region Folders

  /// <summary>
  /// The new folder receives every authorization entry of its parent, then an Administration entry
  /// for the current user, added last.
  /// </summary>
  public FolderId CreateFolder(FolderId parentFolderId, string name,
    string description)
  {
    var iceNetParentFolder = Repository.GetFolder(parentFolderId.Oid);
    var iceNetNewFolder = iceNetParentFolder.CreateChild(name, description);

    var authEntries = Repository.GetAuthorizations(iceNetParentFolder);
    foreach (var authEntry in authEntries)
    {
      Repository.AddAuthorization(iceNetNewFolder, authEntry.PartyName,
        authEntry.Authorization);
    }

    Repository.AddAuthorization(iceNetNewFolder, IceNetUserName, AuthorizationLevel.Administration);

    var folderId = new FolderId();
    folderId.Oid = iceNetNewFolder.Id;

    return folderId;
  }

  /// <summary>
  /// Removal goes through FolderDestroyRec with the top folder, which handles the folder's subtree.
  /// </summary>
  public void DestroyFolder(FolderId folderId)
  {
    var iceNetFolder = Repository.GetFolder(folderId.Oid);
    FolderDestroyRec(iceNetFolder);
  }

  public void SetFolder(FolderInfoEx folderInfo)
  {
    var iceNetFolder = Repository.GetFolder(folderInfo.Id.Oid);
    iceNetFolder.Name = folderInfo.Name;
    iceNetFolder.Description = folderInfo.Description;
  }

  public void MoveFolder(FolderId srcFolderId, FolderId destFolderId)
  {
    var srcFolder = Repository.GetFolder(srcFolderId.Oid);
    var destFolder = Repository.GetFolder(destFolderId.Oid);
    srcFolder.MoveTo(destFolder);
  }

  #endregion

  #region Vaults

  /// <summary>
  /// The returned id carries only the Name, which is the key the other vault methods look vaults up
  /// by.
  /// </summary>
  public VaultId CreateVault(string name, string displayName, string description, VaultType vaultType)
  {
    var vault = Repository.CreateVault(name, displayName, description, StudioServiceConvert.VaultTypeWs2Db(vaultType));
    return new VaultId()
    {
      Name = vault.Name
    };
  }

  public void DestroyVault(VaultId vaultId)
  {
    var vault = Repository.GetVaultByName(vaultId.Name);
    vault.Destroy();
  }

  /// <summary>
  /// As with qualifications, Id.Name finds the vault and Name may rename it.
  /// </summary>
  public void SetVault(VaultInfo vaultInfo)
  {
    var vault = Repository.GetVaultByName(vaultInfo.Id.Name);
    vault.Name = vaultInfo.Name;
    vault.DisplayName = vaultInfo.DisplayName;
    vault.Description = vaultInfo.Description;
  }

  /// <summary>
  /// Replaces the vault's parameter set: existing parameters missing from the new list are set to
  /// null, then every given parameter is written. Example: existing {a, b} with new {b, c} sets a
  /// to null and writes b and c. A name repeated in parameters ends with its last value.
  /// </summary>
  public void SetVaultParameter(VaultId vaultId, VaultParameter[] parameters)
  {
    var vault = Repository.GetVaultByName(vaultId.Name);

    var existingParameters = vault.GetParameters();
    foreach (var existingParameter in existingParameters)
    {
      if (!Array.Exists(parameters, parameter => parameter.Name == existingParameter.Name))
        vault.SetParameter(existingParameter.Name, null);
    }

    foreach (var parameter in parameters)
    {
      vault.SetParameter(parameter.Name, parameter.Value);
    }

    // Called once after every parameter change has been made.
    ConfigUtils.UpdatedConfig(Repository);
  }

  #endregion

  #region Parties

  public void Destroy(PartyId partyId)
  {
    var party = Repository.GetParty(partyId.Name);
    party.Destroy();
  }

  #endregion

  #region NumberRanges

  /// <summary>
  /// Returns the same numberRangeId with its Oid set to the new range's id.
  /// </summary>
  public NumberRangeId CreateNumberRange(NumberRangeId numberRangeId,
    string displayName, string description, long minValue, long maxValue)
  {
    var numberRange = Repository.CreateNumberRange(numberRangeId.Name, displayName,
      description, minValue, maxValue);
    numberRangeId.Oid = numberRange.Id;
    return numberRangeId;
  }

  public void DestroyNumberRange(NumberRangeId numberRangeId)
  {
    var numberRange = Repository.GetNumberRange(numberRangeId.Name);
    numberRange.Destroy();
  }

  public void ResetNumberRange(NumberRangeId numberRangeId)
  {
    var numberRange = Repository.GetNumberRange(numberRangeId.Name);
    numberRange.Reset();
  }

  /// <summary>
  /// Id.Name finds the range; MinValue and MaxValue are assigned one after the other with no check
  /// between them here.
  /// </summary>
  public void SetNumberRange(NumberRangeInfo numberRangeInfo)
  {
    var numberRange = Repository.GetNumberRange(numberRangeInfo.Id.Name);
    numberRange.Name = numberRangeInfo.Name;
    numberRange.DisplayName = numberRangeInfo.DisplayName;
    numberRange.Description = numberRangeInfo.Description;
    numberRange.MinValue = numberRangeInfo.MinValue;
    numberRange.MaxValue = numberRangeInfo.MaxValue;
  }

  #endregion

  #region Markup text

  /// <summary>
  /// The item type is converted twice: once as the key SaveMarkupText stores under and once to
  /// resolve the item name from nameVersion.
  /// </summary>
  public void SetMarkupText(DocumentableItemType itemType, string nameVersion,
    string txt)
  {
    var doc = Repository.GetService<IDocumentation>();
    doc.SaveMarkupText(StudioServiceConvert.DocumentableItemTypeWs2Dev(itemType),
      DocumentableItemUtils.GetItemName(Repository,
        StudioServiceConvert.DocumentableItemTypeWs2Dev(itemType), nameVersion),
      txt);
  }

  #endregion

  #region Policy Classes

  /// <summary>
  /// Same pattern as CreateNumberRange: the passed id is returned with Oid filled in.
  /// </summary>
  public PolicyClassId CreatePolicyClass(PolicyClassId policyClassId,
    string displayName, string description)
  {
    var policyClass = Repository.CreatePolicyClass(policyClassId.Name, displayName,
      description);
    policyClassId.Oid = policyClass.Id;
    return policyClassId;
  }

  #endregion

  #region IMPORT & EXPORT

  /// <summary>
  /// Package sorting is always switched on; the other three updater options come from the caller,
  /// and the whole collection is handed over in one call.
  /// </summary>
  public void ImportModels(ICollection<XmlElement> xmlModelCollection, bool useAdvancedAnalysis,
    bool allowMainTypeTravel, bool allowAttributeTravel)
  {
    // We need an XmlModelUpdater instance here:
    var xmlModelUpdater = XmlFactory.CreateModelUpdater(Repository);
    xmlModelUpdater.AllowPackageSorting = true;
    xmlModelUpdater.UseAdvancedAnalysis = useAdvancedAnalysis;
    xmlModelUpdater.AllowMainTypeTravel = allowMainTypeTravel;
    xmlModelUpdater.AllowAttributeTravel = allowAttributeTravel;

    xmlModelUpdater.UpdateModel(xmlModelCollection);
  }

  public void ImportModelsWithoutAnalysis(ICollection<XmlElement> xmlModelCollection)
  {
    // Each pass imports only the models whose dependency packages already exist. A model is
    // removed from the collection once imported, and the passes repeat until the collection is
    // empty or a pass imports nothing. A model imported in one pass can therefore satisfy the dependencies of a model in a
    // later pass.
    do
    {
      // Imported elements are gathered and removed after the foreach, because changing a List or
      // similar collection while enumerating it invalidates the enumerator.
      var doRemove = new List<XmlNode>();
      foreach (var xmlElement in xmlModelCollection)
      {
        // Models with dependencies get imported after the package was installed or updated.
        // The implementation checks if a package for it's dependencies exist.
        var foundPackageNames = new List<string>();
        // The package list is read again for every element, so packages present after an earlier
        // import in the same pass are counted.
        var mdPackages = Repository.GetPackages();
        for (var mdIndex = 0; mdIndex < mdPackages.Length; mdIndex++) foundPackageNames.Add(mdPackages[mdIndex].Name);

        // Becomes true only when a Dependencies node is found and every PackageRef in it names an
        // existing package. A model with no Dependencies node stays false and is never imported by
        // this method.
        var containsNoDependencyPackages = false;

        // Searches for Dependencies among the children of the first child of the first child of
        // the element's parent. Each Dependencies node found resets the flag to true, so with two
        // such nodes only the last one's check decides.
        var dependenciesNode = xmlElement.ParentNode.FirstChild.FirstChild.ChildNodes;
        for (var dependenciesIndex = 0; dependenciesIndex < dependenciesNode.Count; dependenciesIndex++)
          if (dependenciesNode.Item(dependenciesIndex).Name == "Dependencies")
          {
            containsNoDependencyPackages = true;
            var dependencies = dependenciesNode.Item(dependenciesIndex);
            if (dependenciesNode.Item(dependenciesIndex).HasChildNodes)
              // returns Dependency entries inside dependency
              for (var dependencyIndex = 0;
                   dependencyIndex < dependenciesNode.Item(dependenciesIndex).ChildNodes.Count;
                   dependencyIndex++)
              {
                var dependency = dependencies.ChildNodes.Item(dependencyIndex);
                // Only attributes named PackageRef are checked; a single missing package sets the
                // flag false, and nothing later in the same node sets it back.
                for (var attributesIndex = 0; attributesIndex < dependency.Attributes.Count; attributesIndex++)
                {
                  var attributeName =
                    ((XmlAttribute)dependency.Attributes.Item(attributesIndex)).Name;
                  var attributeValue =
                    ((XmlAttribute)dependency.Attributes.Item(attributesIndex)).Value;

                  if (attributeName == "PackageRef" && !foundPackageNames.Contains(attributeValue))
                    // dependency PackageRef does not exist in package list of Repository, so package
                    // will not be imported
                    containsNoDependencyPackages = false;
                }
              }
          }

        if (containsNoDependencyPackages)
        {
          // A new importer is created for each model imported.
          var xmlModelImporter = XmlFactory.CreateModelImporter(Repository);
          xmlModelImporter.ImportModel(xmlElement);
          doRemove.Add(xmlElement);
        }
      }

      foreach (var node in doRemove) xmlModelCollection.Remove((XmlElement)node);
      // A pass that imports nothing ends the loop, and the models it could not import stay in the
      // caller's collection. Example: three models, two imported in the first pass and none in the
      // second, leave one element behind.
      if (doRemove.Count == 0)
        break;
    } while (xmlModelCollection.Count != 0);
  }

  /// <summary>
  /// The analysis variant hands the whole collection to a single importer call instead of running
  /// passes.
  /// </summary>
  public void ImportModelsWithAnalysis(ICollection<XmlElement> xmlModelCollection) => XmlFactory
    .CreateModelImporter(Repository).ImportModel(xmlModelCollection);

  /// <summary>
  /// Steps: collect the uuid-to-hash map of supplied contents, import the data below parentFolder,
  /// optionally import keys, attach file contents to the imported files, then grant authorizations
  /// on the imported folders.
  /// </summary>
  public void ImportValuesAndAuth(Stream xmlValuesStream, FolderId parentFolderId, FileContentInfo[] fileContents, bool importKeys)
  {
    var md5Hashes = new Dictionary<string, string>();
    if (fileContents != null && fileContents.Length > 0)
    {
      md5Hashes.Clear();
      foreach (var wsFileContent in fileContents)
      {
        // Dictionary.Add throws on a repeated ContentUuid, so each supplied content must have a
        // distinct uuid.
        md5Hashes.Add(wsFileContent.ContentUuid, wsFileContent.Md5Hash);
      }
    }

    var parentFolder = Repository.GetFolder(parentFolderId.Oid);

    var x = XmlReader.Create(xmlValuesStream);
    // IsStartElement moves past leading non-content nodes; input whose first content is not an
    // element fails here.
    if (!x.IsStartElement())
      throw new ApplicationException("XML error: no start tag found");

    // ReadToDescendant leaves the reader on the Data element, which is the position Import
    // receives.
    if (!x.ReadToDescendant("Data"))
      throw new ApplicationException("XML error: Data tag missing");

    var dataImporter = XmlFactory.CreateDataImporter(Repository);
    dataImporter.Import(x, parentFolder);

    if (importKeys)
      XmlUtils.ImportKeys(Repository, dataImporter);

    // Import file contents
    foreach (var objectId in dataImporter.Files.Keys)
    {
      var objectInfo = dataImporter.Files[objectId];
      var file = Repository.Get<IFile>(objectId);

      // Files reported by the importer that cannot be loaded as IFile are skipped.
      if (file == null)
        continue;
      foreach (var fileContentInfo in objectInfo.FileContent)
      {
        if (fileContentInfo.Content != null)
        {
          // Inline bytes are stored with the type "Text", passing true where ConnectFileContent
          // passes asNewVersion.
          file.WriteContent(true, fileContentInfo.Description, "Text",
            fileContentInfo.FileName, fileContentInfo.Content);
        }
        else if (md5Hashes != null)
        {
          // A content without inline bytes is connected by its uuid only when that uuid is among
          // the supplied fileContents; any other such content is skipped.
          var uuId = fileContentInfo.ContentUuid;
          string md5Hash = null;
          if (md5Hashes.TryGetValue(uuId, out md5Hash))
          {
            file.ConnectContent(true, fileContentInfo.Description, fileContentInfo.FileName, uuId);
          }
        }
      }
    }


    // Import auth as new parent folder auth.
    var authEntries = Repository.GetAuthorizations(parentFolder);
    // The parent folder's entries are read once, before the loop. Each folder the import created
    // gets level 50 for the current user, then every parent entry, through the recursive helper.
    foreach (var authString in dataImporter.FolderIds)
    {
      var folder = Repository.GetFolder(authString);
      AddAuthToFolderRec(folder, IceNetUserName, 50, false);
      foreach (var authEntry in authEntries)
      {
        AddAuthToFolderRec(folder, authEntry.PartyName, authEntry.Authorization, false);
      }
    }
  }

  #endregion

  #region Export

  /// <summary>
  /// Attaches a handler and writes nothing itself; the work happens when the exporter raises
  /// WriteFileContent, so this must be called before exporting. Each call adds one more handler, so
  /// calling it twice on one exporter handles each file twice.
  /// </summary>
  public void WriteFileContent(IXmlModelExporter xmlModelExporter, List<Pair<IFile, ContentVersion>> fileContents)
  {
    // Chart content is written inline, all other file contents are collected
    xmlModelExporter.WriteFileContent += delegate (object _, WriteFileContentEventArgs e)
    {
      // The type name is checked first so GetObjTypeByName runs only when that type exists. Chart
      // files are read at the event's version and written inline as a base64 Content element, and
      // are not added to fileContents.
      if (ModelUtils.ExistsObjTypeName(Repository, "IceNet.Development.Chart") &&
          ((IObject)e.File).IsOf(Repository.GetObjTypeByName("IceNet.Development.Chart")))
      {
        byte[] content;
        e.File.ReadContent(e.ContentVersion.Version, out content);
        e.XmlWriter.WriteElementString("Content", System.Convert.ToBase64String(content));
        return;
      }

      // Every other file and version is collected for the caller to write separately.
      fileContents.Add(Pair.Make(e.File, e.ContentVersion));
    };
  }

  #endregion

  #region PolicyClasses

  public void DestroyPolicyClass(PolicyClassId policyClassId)
  {
    var policyClass = Repository.GetPolicyClass(policyClassId.Name);
    policyClass.Destroy();
  }

  /// <summary>
  /// Id.Name finds the policy class; Name may rename it.
  /// </summary>
  public void SetPolicyClass(PolicyClassInfo policyClassInfo)
  {
    var policyClass = Repository.GetPolicyClass(policyClassInfo.Id.Name);
    policyClass.Name = policyClassInfo.Name;
    policyClass.Description = policyClassInfo.Description;
    policyClass.DisplayName = policyClassInfo.DisplayName;
  }

  #endregion

  /// <summary>
  /// These four setters each load one type or attribute definition by Oid and set a single
  /// repository flag on it to flagVal.
  /// </summary>
  public void ActivateExtended(ObjTypeId objTypeId, bool flagVal)
  {
    var objType = Repository.GetObjType(objTypeId.Oid);
    Repository.SetExtended(objType, flagVal);
  }

  public void ActivateRelExtended(RelTypeId relTypeId, bool flagVal)
  {
    var relType = Repository.GetRelType(relTypeId.Oid);
    Repository.SetExtended(relType, flagVal);
  }

  public void SetAttrIndexed(AttrDefId attrDefId, bool flagVal)
  {
    var attrDef = Repository.GetAttrDef(attrDefId.Oid);
    Repository.SetIndexed(attrDef, flagVal);
  }

  public void SetRelAttrIndexed(RelAttrDefId relAttrDefId, bool flagVal)
  {
    var relAttrDef = Repository.GetRelAttrDef(relAttrDefId.Oid);
    Repository.SetIndexed(relAttrDef, flagVal);
  }
}
