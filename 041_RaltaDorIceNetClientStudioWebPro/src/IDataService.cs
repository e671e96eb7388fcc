/*
 * Declares every call a client makes against a data service reached at Url. The calls cover
 * connection and proxy setup, login, repository status and mode, and editing of packages,
 * attribute, object and relationship types and their attribute definitions. They also cover
 * folders, objects, file content, relationships, vaults, number ranges, search, parties,
 * authorization, policies, documentation, package XML import and export, GUI synchronization and
 * annotations. Most operations return a bool and hand their results back through out parameters,
 * some creators return an id string, and a few return nothing. Events deliver log messages,
 * service errors, package dependency requests, creation notices and current-folder changes to
 * subscribers.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;

    /// <summary>
    /// Members are grouped by prefixes such as Package, AttrType, ObjType, RelType, Folder, Object,
    /// File, Vault, Party, Policy and Annotation, and each group passes the info structs of its own
    /// area in and out.
    /// </summary>
    public interface IDataService
    {
        /// <summary>
        /// LogMessage accepts messages of the same kind from callers, as a LogMsgType plus text.
        /// </summary>
        event LogEventHandler Log;

        event ServiceErrorEventHandler ServiceError;

        /// <summary>
        /// It returns nothing, so its outcome reaches the caller only through an exception or the
        /// events, never through a result.
        /// </summary>
        void CheckServiceInterfaceVersion();
        void LogMessage(LogMsgType msgType, string msg);
        string GetWebServiceNamespace();
        /// <summary>
        /// Neither switch returns a result, so the caller gets no confirmation that the setting
        /// took hold.
        /// </summary>
        void SetDisableHttpKeepAlive(bool disableHttpKeepAlive);
        void SetDisableExpect100Continue(bool disableExpect100Continue);
        /// <summary>
        /// It takes explicit url, user and password, while SetIEProxy below is the argument-free
        /// alternative.
        /// </summary>
        void SetProxy(string url, string user, string password);
        void SetIEProxy();

        string Url { get; }

        /// <summary>
        /// This is read-write, unlike Url and ConnectionName. The declaration sets no range, so the
        /// handling of zero or negative sizes is up to the implementation.
        /// </summary>
        int FileTransferChunkSize { get; set; }

        string ConnectionName { get; }

        bool IsDesktop();
        /// <summary>
        /// This is the only method here that returns message text, through errMessage, alongside
        /// its bool result.
        /// </summary>
        bool Login(string username, string password, out string errMessage);
        /// <summary>
        /// It returns the mode plus four separate timestamps as DateTime values. Structs such as
        /// ObjectInfo and LocalObjectInfo hold their dates as strings instead.
        /// </summary>
        bool RepositoryGetStatus(out RepositoryMode repositoryMode, out DateTime databaseTimestamp, out DateTime runtimeTimestamp, out DateTime modelTimestamp, out DateTime configTimestamp);
        bool RepositorySetMode(RepositoryMode repositoryMode);
        bool PackageGetDependencies(string packageId, out PackageInfo[] aDependency);
        bool PackageGetDependendPackages(string packageId, out PackageInfo[] aDependendPackage);
        /// <summary>
        /// Add and remove take the pair as from and to ids, so swapping the arguments addresses a
        /// different dependency.
        /// </summary>
        bool PackageAddDependency(string packageFromId, string packageToId);
        bool PackageRemoveDependency(string packageFromId, string packageToId);
        bool PackageCreate(string name, string displayName, string description, string version, out string id);
        /// <summary>
        /// It uses the generic EventHandler form, so each subscriber receives a
        /// RequestPackageDependencyEventArgs.
        /// </summary>
        event EventHandler<RequestPackageDependencyEventArgs> RequestPackageDependency;
        bool PackageDestroy(string packageId);
        /// <summary>
        /// Like the other Update calls, it takes the whole info struct by value, so the call cannot
        /// change the caller's copy.
        /// </summary>
        bool PackageUpdate(PackageInfo sPackageInfo);
        bool PackageGetList(out PackageInfo[] pInfo);
        bool PackageGetAttrTypes(string packageId, out AttrTypeInfo[] aAttrTypes);
        bool PackageGetRelTypes(string packageId, out RelTypeInfo[] aRelTypes);
        bool PackageGetObjTypes(string packageId, out ObjectTypeInfo[] aObjTypes);
        /// <summary>
        /// Most areas offer lookup both by id and by name, as with PackageGetInfo and
        /// PackageGetInfoByName.
        /// </summary>
        bool PackageGetInfo(string packageId, out PackageInfo sPackageInfo);
        bool PackageGetInfoByName(string packageName, out PackageInfo sPackageInfo);
        /// <summary>
        /// It takes several package names, prefixes, a table prefix and a database server, and
        /// returns the generated views as one string.
        /// </summary>
        bool SqlBridgeGenerateViews(string[] packageNames, string objTypePrefix, string relTypePrefix, bool usePackagePrefix, string tablePrefix, string databaseServer, out string sqlBridgeViews);
        /// <summary>
        /// It returns only the new id, whereas ObjTypeCreate returns a full ObjectTypeInfo.
        /// </summary>
        bool AttrTypeCreate(string name, string displayName, string description, string unit, string rangeSpec, string packageId, AttrValueType sValueType, out string attrTypeId);
        bool AttrTypeDelete(string itemId);
        bool AttrTypeUpdate(AttrTypeInfo sInfo);
        /// <summary>
        /// Unlike AttrTypeUpdate, this combined update-and-move returns void, so it cannot signal a
        /// problem as false. ObjTypeUpdateAndMoveTo and RelTypeUpdateAndMoveTo have the same shape.
        /// </summary>
        void AttrTypeUpdateAndMoveTo(AttrTypeInfo sInfo, string packageId);
        bool AttrTypeGetList(out AttrTypeInfo[] aAttrTypes);
        bool AttrTypeGetInfo(string attrTypeId, out AttrTypeInfo sAttrType);
        bool AttrTypeGetInfoByName(string name, out AttrTypeInfo sAttributeType);
        /// <summary>
        /// Enum values are handled as plain strings. The set-indices call takes only a string array
        /// and no index numbers, so the order is carried by the array itself.
        /// </summary>
        bool AttrTypeRemoveEnumValue(string attrTypeId, string enumValue);
        bool AttrTypeAddEnumValue(string attrTypeId, string enumValue);
        bool AttrTypeGetEnumValues(string attrTypeId, out string[] enumValues);
        bool AttrTypeSetEnumValueIndices(string attrTypeId, string[] enumValues);
        /// <summary>
        /// Usage comes back split into two arrays, one for object attribute definitions and one for
        /// relationship attribute definitions.
        /// </summary>
        bool AttrTypeGetWhereUsedList(string id, out AttrDefInfo[] aAttributeDefinition, out RelAttrDefInfo[] aRelationshipAttributeDefinition);
        bool ObjTypeCreate(string name, string displayName, string description, bool isAbstract, bool isBulk, string packageId, out ObjectTypeInfo sObjTypeInfo);
        bool ObjTypeDestroy(string objTypeId);
        bool ObjTypeUpdate(ObjectTypeInfo sInfo);
        /// <summary>
        /// The subtype comes first and the supertype second, so swapping them links the types the
        /// other way round.
        /// </summary>
        bool ObjTypeAddSupertype(string subTypeId, string superTypeId);
        bool ObjTypeRemoveSupertype(string subTypeId, string superTypeId);
        bool ObjTypeGetInfo(string objTypeId, out ObjectTypeInfo sInfo);
        bool ObjTypeGetInfoByName(string objTypeName, out ObjectTypeInfo sObjTypeInfo);
        /// <summary>
        /// The inherited flag affects the query, and the call fills three arrays at once:
        /// supertypes, subtypes and attribute definitions.
        /// </summary>
        bool ObjTypeGetDetails(string objTypeId, bool inherited, out ObjectTypeInfo[] aSuperTypes, out ObjectTypeInfo[] aSubTypes, out AttrDefInfo[] aAttrDefs);
        bool ObjTypeCreateAttrDef(string objTypeId, string attrDefName, string attrDefDisplayName, string attrDefDescr, AttrStorageType attrDefStorageType, string attrTypeId, out string attrDefId);
        bool ObjTypeRemoveAttrDef(string objTypeId, string attrDefId);
        bool ObjTypeUpdateAttrDef(string objTypeId, string attrDefId, string name, string displayName, string description, AttrStorageType storageType);
        /// <summary>
        /// It takes only the definition id and the target type; no source object type is passed.
        /// </summary>
        bool ObjTypeMoveAttrDef(string attrDefId, string tgtObjTypeId);
        bool ObjTypeSetAttrDefIndices(string objTypeId, string[] aAttrDefIds);
        void ObjTypeUpdateAndMoveTo(ObjectTypeInfo sInfo, string packageId);
        /// <summary>
        /// Object-type queries use RelDirection, while RelTypeAddObjType and RelTypeRemoveObjType
        /// use Direction. They are two separate enum types and cannot be swapped without
        /// conversion.
        /// </summary>
        bool ObjectTypeGetConnectableObjectTypes(string objTypeId, RelDirection relDirection, out RelTypeInfo[] aRelTypeInfo);
        bool ObjTypeGetRoles(string objTypeId, RelDirection relDirection, bool inherited, out RelTypeInfo[] aRelTypeInfo);
        bool AttrDefGetInfo(string attrDefId, out AttrDefInfo sAttrDefInfo);
        bool AttrDefChangeAttrType(string attrDefId, string attrTypeId);
        /// <summary>
        /// This creator takes a packageName, whereas AttrTypeCreate and ObjTypeCreate take a
        /// packageId.
        /// </summary>
        bool RelTypeCreate(string name, string displayName, string description, string descriptionFrom, string descriptionTo, Cardinality cardinalityFrom, Cardinality cardinalityTo, string packageName, out string relTypeId);
        bool RelTypeDestroy(string relTypeId);
        bool RelTypeUpdate(RelTypeInfo sInfo);
        void RelTypeUpdateAndMoveTo(RelTypeInfo sInfo, string packageId);
        bool RelTypeAddObjType(string relTypeId, string objTypeId, Direction direction);
        bool RelTypeRemoveObjType(string relTypeId, string objTypeId, Direction direction);
        bool RelTypeGetList(out RelTypeInfo[] aRelTypeInfo);
        bool RelTypeGetInfo(string relTypeId, out RelTypeInfo aRelTypeInfo);
        bool RelTypeGetInfoByName(string relTypeName, out RelTypeInfo sRelTypeInfo);
        bool RelTypeGetAttrDefs(string relTypeId, out RelAttrDefInfo[] aAttrDefs);
        bool RelTypeCreateAttrDef(string relTypeId, string attrDefName, string attrDefDisplayName, string attrDefDescr, AttrStorageType attrDefStorageType, string attrTypeId, out string attrDefId);
        bool RelTypeRemoveAttrDef(string relTypeId, string attrDefId);
        bool RelTypeUpdateAttrDef(string relTypeId, string attrDefId, string name, string displayName, string description, AttrStorageType attrDefStorageType);
        bool RelTypeSetAttrDefIndices(string relTypeId, string[] aAttrDefIds);
        bool RelAttrDefGetInfo(string relAttrDefId, out RelAttrDefInfo sRelAttrDefInfo);
        bool RelAttrDefChangeAttrType(string relAttrDefId, string attrTypeId);
        /// <summary>
        /// Each flag has a get and set pair, and the getter returns its value through an out bool
        /// next to the bool result.
        /// </summary>
        bool ObjTypeGetExtended(string objTypeId, out bool isExtended);
        bool ObjTypeSetExtended(string objTypeId, bool isExtended);
        bool RelTypeGetExtended(string relTypeId, out bool isExtended);
        bool RelTypeSetExtended(string relTypeId, bool isExtended);
        bool ObjAttrDefGetIndexed(string objAttrDefId, out bool isIndexed);
        bool ObjAttrDefSetIndexed(string objAttrDefId, bool isIndexed);
        bool RelAttrDefGetIndexed(string relAttrDefId, out bool isIndexed);
        bool RelAttrDefSetIndexed(string relAttrDefId, bool isIndexed);
        /// <summary>
        /// The root folder id is exposed as a property, not through a Folder call.
        /// </summary>
        string RootFolderId { get; }
        bool FolderCreate(string parentId, string name, string description, out string folderId);
        bool FolderDestroy(string folderId);
        bool FolderUpdate(FolderInfo sFolderInfo);
        bool FolderMoveTo(string folderId, string newParentFolderId);
        bool FolderGetObjects(string folderId, out ObjectInfo[] aObjInfo);
        /// <summary>
        /// It differs from FolderGetObjects only by maxCount, which caps the number of returned
        /// objects.
        /// </summary>
        bool FolderGetSomeObjects(string folderId, int maxCount, out ObjectInfo[] aObjInfo);
        bool FolderGetInfo(string folderId, out FolderInfo sFolderInfo);
        /// <summary>
        /// One call returns the folder, its parent folder and its child folders together.
        /// </summary>
        bool FolderGetDetails(string folderId, out FolderInfo sFolderInfo, out FolderInfo sParentFolder, out FolderInfo[] aChildFolders);
        /// <summary>
        /// Keys are managed per folder by create and delete. FolderGetInfoByKey finds a single
        /// folder, while the pattern call returns a list. Objects have the same key calls further
        /// down.
        /// </summary>
        bool FolderCreateKey(string folId, string key);
        bool FolderDeleteKey(string folId, string key);
        bool FolderGetInfoByKey(string key, out FolderInfo sFolder);
        bool FolderGetKeyList(string folId, out string[] aKeyList);
        bool FolderGetListByKeyPattern(string keyPattern, out FolderInfo[] aFolders);
        /// <summary>
        /// The dictionary is a plain parameter, not an out one, so the caller supplies the instance
        /// and the method can add entries to it.
        /// </summary>
        bool FolderImportXMLData(string folderId, string vaultId, bool isKeysIncluded, byte[] aBinaryXml, Dictionary<string, string> dcImportUuid2Uuid, ContentTransferEventHandler pProgress);
        /// <summary>
        /// Here the dictionary is an out parameter, created by the implementation and returned
        /// along with the exported bytes.
        /// </summary>
        bool FolderExport(string folderId, bool isZipped, bool includeFolderStructure, bool isFileContent, out byte[] pBinary, out Dictionary<string, string> dcExportUuid2Id);
        bool ObjectCreate(string folderId, string name, string objTypeId, string description, out ObjectInfo sObjInfo);
        bool ObjectDestroy(string objId);
        /// <summary>
        /// It changes the object type of an existing object in place, keeping its id.
        /// </summary>
        bool ObjectChangeType(string objId, string objTypeId);
        bool ObjectUpdate(ObjectInfo sInfo);
        bool ObjectMoveTo(string objId, string folderId);
        bool ObjectGetRelationships(string objectId, string relTypeId, RelDirection relDirection, out RelationshipInfo[] aRelInfo);
        /// <summary>
        /// It receives the relationship ids as an ordered string array for one object, relationship
        /// type and direction.
        /// </summary>
        bool ObjectOrderRelationships(string objectId, string relTypeId, RelDirection relDirection, string[] aOrderedRelationshipIds);
        bool ObjectGetDetails(string objId, out ObjectDetail sObjDetail);
        bool ObjectGetInfo(string objId, out ObjectInfo sObjectInfo);
        bool ObjectSetAttrValues(string objId, AttrValueInfo[] aAttrValues);
        /// <summary>
        /// Table attribute values have their own get and set pair, separate from
        /// ObjectSetAttrValues.
        /// </summary>
        bool ObjectGetTableAttrValues(string objId, out TableAttrValueRowInfo[] aTableRows);
        bool ObjectSetTableAttrValues(string objId, TableAttrValueRowInfo[] aTableRows);
        bool ObjectGetPolicies(string objId, out PolicyInfo[] aPolicies);
        /// <summary>
        /// Lock and unlock return only a bool. ObjectGetLock reports the lock holder and time as
        /// strings.
        /// </summary>
        bool ObjectLock(string objId);
        bool ObjectUnLock(string objId);
        bool ObjectCreateKey(string objId, string key);
        bool ObjectDeleteKey(string objId, string key);
        bool ObjectGetInfoByKey(string key, out ObjectInfo sObject);
        bool ObjectGetKeyList(string objId, out string[] aKeyList);
        bool ObjectExportDataXml(string objId, out byte[] aContent);
        /// <summary>
        /// Content is written into pOutputStream, which the caller provides, rather than returned
        /// as a buffer.
        /// </summary>
        bool FileRead(string objId, bool latestVersion, long version, Stream pOutputStream, ContentTransferEventHandler pProgress);
        /// <summary>
        /// FileWrite has two overloads. The first sends an in-memory byte array; the second streams
        /// from pInputStream and needs the size and content hash up front. Both return a
        /// ContentVersionInfo.
        /// </summary>
        bool FileWrite(string fileObjId, string description, string vaultName, string fileName, byte[] aFileContent, bool newFileVersion, ContentTransferEventHandler pProgress, out ContentVersionInfo sVersionInfo);
        bool FileWrite(string fileObjId, string description, string vaultName, string fileName, long fileContentSize, string fileContentHash, Stream pInputStream, bool newFileVersion, ContentTransferEventHandler pProgress, out ContentVersionInfo sVersionInfo);
        /// <summary>
        /// These overloads return a string instead of a bool and follow the same array or stream
        /// split as FileWrite.
        /// </summary>
        string FileContentUpload(string folderId, string vaultName, byte[] fileContent, ContentTransferEventHandler pProgress);
        string FileContentUpload(string folderId, string vaultName, long fileSize, string fileContentHash, Stream pInputStream, ContentTransferEventHandler pProgress);
        /// <summary>
        /// It returns void, so a missing version cannot be reported as false.
        /// </summary>
        void FileDestroyContentVersion(string fileId, long version);
        bool ObjectGetLock(string objId, out bool isLocked, out string lockUserId, out string lockTimeStamp);
        bool FileGetContentVersions(string fileObjId, out ContentVersionInfo[] aVersions);
        bool FileContentGetInfoByUuid(string uuid, out FileContentInfo pContent);
        bool FileContentGetUsagesByUuid(string uuid, out FileContentUsage[] aFilesContentUsage);
        /// <summary>
        /// maxResults caps how many contents matching the hash are returned.
        /// </summary>
        bool FileContentGetListByHash(string hash, int maxResults, out FileContentInfo[] aFileContents);
        /// <summary>
        /// The relationship runs from objFromId to objToId, and the order of those two arguments
        /// sets its direction.
        /// </summary>
        bool RelationshipCreate(string relTypeId, string objFromId, string objToId, out RelationshipInfo sRelInfo);
        bool RelationshipDestroy(string relId);
        bool RelationshipUpdate(RelationshipInfo sInfo);
        bool RelationshipGetAttrValues(string relId, out AttrValueInfo[] aAttrValues);
        bool RelationshipSetAttrValues(string relId, AttrValueInfo[] aAttrValues);
        bool RelationshipGetInfo(string relId, out RelationshipInfo sRelInfo);
        /// <summary>
        /// Copy and move take folder ids and object ids in separate arrays and apply both to one
        /// target folder.
        /// </summary>
        bool ServiceCopy(string[] aFolderIds, string[] aObjectIds, string targetFolderId);
        bool ServiceMove(string[] aFolderIds, string[] aObjectIds, string targetFolderId);
        bool VaultUpdate(VaultInfo sVaultInfo);
        bool VaultDelete(string vaultId);
        bool VaultGetList(out VaultInfo[] aVaults);
        bool VaultCreate(string name, string displayName, string description, VaultType vaultType, out string vaultId);
        bool VaultGetInfo(string vaultId, out VaultInfo sVaultInfo);
        /// <summary>
        /// Vault parameters are read and written as whole arrays.
        /// </summary>
        bool VaultSetParameters(string vaultId, VaultParameter[] sVaultParams);
        bool VaultGetParameters(string vaultId, out VaultParameter[] sVaultParams);
        /// <summary>
        /// A range is bounded by long minValue and maxValue.
        /// </summary>
        bool NumberRangeCreate(string name, string displayName, string description, long minValue, long maxValue, out string id);
        bool NumberRangeUpdate(NumberRangeInfo sNumberRangeInfo);
        bool NumberRangeDelete(string id);
        bool NumberRangeReset(string id);
        bool NumberRangeGetList(out NumberRangeInfo[] aNumberRanges);
        bool NumberRangeGetInfo(string id, out NumberRangeInfo sNumberRangeInfo);
        /// <summary>
        /// It takes an array of range ids and returns an array of long previews.
        /// </summary>
        bool NumberRangeGetNextValuePreviews(string[] aIds, out long[] aPreviewValues);
        /// <summary>
        /// It returns a single long through value for a request of blockSize values.
        /// </summary>
        bool NumberRangeGetNextValueBlock(string id, int blockSize, out long value);
        /// <summary>
        /// The search is scoped by folderId and capped by maxResults.
        /// </summary>
        bool SearchObjects(string folderId, QueryInfo sQueryInfo, int maxResults, out ObjectInfo[] aSearchResult);
        /// <summary>
        /// It returns the new party as a string. Both a password and a noPassword flag are passed,
        /// as they are to PartyChangePwd.
        /// </summary>
        string PartyCreate(string partyName, PartyType partyType, string description, string password, bool noPassword, string externalId, bool isInactive);
        bool PartyDelete(string partyId);
        /// <summary>
        /// Membership is directional: the superId party includes the subId party.
        /// </summary>
        bool PartyInclude(string superId, string subId);
        bool PartyRemove(string superId, string subId);
        bool PartyChangePwd(string partyId, string password, bool noPassword);
        bool PartyGetInfo(string partyId, out PartyInfo sParty);
        bool PartyGetInfoByName(string partyName, out PartyInfo sParty);
        /// <summary>
        /// Listing is driven by a PartyRole and a base party id.
        /// </summary>
        bool PartyGetList(PartyRole partyRole, string basePartyId, out PartyInfo[] aParty);
        bool PartyUpdate(PartyInfo sParty);
        bool SysAuthItemGetList(out SysAuthItemInfo[] authInfo);
        /// <summary>
        /// It returns a string and, unlike the other creators, takes the id as input.
        /// </summary>
        string SysAuthCreate(string id, string description);
        bool SysAuthDestroy(string id);
        bool SysAuthUpdate(SysAuthItemInfo sSysAuthItemInfo);
        string QualificationCreate(string name, string displayName, string description);
        bool QualificationDestroy(string id);
        bool QualificationUpdate(QualificationInfo sQualificationInfo);
        bool QualificationGetList(out QualificationInfo[] authInfo);
        bool AuthGetLevels(out AuthLevelInfo[] aLevels);
        bool AuthGetList(AuthItemType itemType, string folderId, out AuthRecord[] pAuthRecord);
        /// <summary>
        /// This overload narrows the qualification query to an item type and folder and returns
        /// QualificationRecord entries.
        /// </summary>
        bool QualificationGetList(AuthItemType itemType, string folderId, out QualificationRecord[] pQualificationRecord);
        /// <summary>
        /// Assignments name the qualification and the party by name, not by id, and carry a
        /// propagation flag.
        /// </summary>
        bool QualificationSetAssignment(string qualificationName, AuthItemType itemType, string id, string partyName, bool propagation);
        bool QualificationRemoveAssignment(string qualificationName, AuthItemType itemType, string id, string partyName, bool propagation);
        bool PolicyClassGetList(out PolicyClassInfo[] policyClasses);
        string PolicyClassCreate(string name, string displayName, string description);
        bool PolicyClassDestroy(string id);
        bool PolicyClassGetById(string id, out PolicyClassInfo policyClassInfo);
        bool PolicyClassUpdate(PolicyClassInfo policyClassUpdateInfo);
        bool PolicyClassGetPolicies(string policyClassId, out PolicyInfo[] policies);
        bool PolicyGetList(out PolicyInfo[] policies);
        bool PolicyGetById(string id, out PolicyInfo policyInfo);
        bool PolicyUpdate(PolicyInfo policyUpdateInfo);
        /// <summary>
        /// It returns a string and ties the policy to a policy class by id.
        /// </summary>
        string PolicyCreate(string name, string description, string policyClassId);
        bool PolicyDestroy(string policyId);
        /// <summary>
        /// maxCount caps the returned objects, while totalCount reports the full number.
        /// </summary>
        bool PolicyGetObjects(string policyId, int maxCount, out ObjectInfo[] policyObjects, out int totalCount);
        bool PolicyAddObject(string policyId, string objectId);
        bool PolicyRemoveObject(string policyId, string objectId);
        /// <summary>
        /// AuthAdd has two overloads, with and without the inherit flag. The authorization is a
        /// plain int, and AuthGetLevels lists the available AuthLevelInfo entries.
        /// </summary>
        bool AuthAdd(AuthItemType itemType, string itemId, string partyId, int authorization, bool inherit);
        bool AuthAdd(AuthItemType itemType, string itemId, string partyId, int authorization);
        bool AuthRemove(AuthItemType itemType, string itemId, string partyId, bool inherit);
        bool AuthApplyToSubstructure(AuthItemType itemType, string folderId);
        /// <summary>
        /// Documentation comes out as zipped bytes, either in HTML or in XML form.
        /// </summary>
        bool DocumentationSave(string documentationId, out byte[] aHtmlZipContent);
        bool DocumentationSaveXml(string documentationId, out byte[] aXmlZipContent);
        bool DevelopmentPackageGetCharts(string packageName, out ObjectInfo[] aCharts);
        bool DocumentationGetList(out DocumentationInfo[] aDocumentations);
        /// <summary>
        /// Markup text is stored per documentation, item type and item id.
        /// </summary>
        bool DocumentationMarkupTextGet(string documentationId, DocumentableItemType itemType, string itemId, out string markupText);
        bool DocumentationMarkupTextSave(string documentationId, DocumentableItemType itemType, string itemId, string markupText);
        bool RelTypeGetCompatibleList(string objTypeFromId, string objTypeToId, out RelTypeInfo[] aRelTypeInfo);
        bool PackageExportXml(string packageId, out byte[] aBinary);
        /// <summary>
        /// Import, update preview and plain preview share three flags: useAnalysis,
        /// allowMainTypeTravel and allowAttributeTravel. The previews return an HTML report as
        /// bytes.
        /// </summary>
        bool PackageImportXml(byte[] aBinary, bool update, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel);
        bool PackagePreviewUpdateStep(byte[] aBinary, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel, out byte[] aBinaryHtmlReport);
        bool PackagePreviewXml(byte[] aBinary, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel, out byte[] aBinaryHtmlReport);
        bool ReportCreate(string ReportName, ReportParam[] ReportParams, out byte[] aBinaryReport);
        /// <summary>
        /// It returns void with the image as an out parameter, and System.Drawing.Image is
        /// IDisposable.
        /// </summary>
        void ServiceGetImage(string imageId, out Image pImage);
        /// <summary>
        /// The caller sends name arrays for object types, relationship types and packages. The call
        /// returns the names that are gone plus the details for the rest.
        /// </summary>
        bool GuiServiceSyncModel(string[] aGuiObjectTypeName, string[] aGuiRelationshipTypeName, string[] aGuiPackageName, SyncMode syncMode, out string[] aDeletedObjectTypeName, out string[] aDeletedRelationshipTypeName, out string[] aDeletedPackageName, out ObjectTypeDetails[] aObjectType, out RelTypeDetails[] aRelationshipType);
        bool ServiceKeepAlive();
        void ServiceImportDevelopmentModel();
        /// <summary>
        /// This is the data counterpart of model sync and works on object and relationship id
        /// arrays.
        /// </summary>
        bool GuiServiceSyncData(string[] aGuiObject, string[] aGuiRelationship, out string[] aDeletedObject, out string[] aDeletedRelationship, out ObjectInfo[] aObject, out RelationshipInfo[] aRelationship);
        bool GuiServiceSyncObjectsAndRelationships(string[] aObjectIds, string[] aRelationshipIds, out string[] aDeletedObjects, out string[] aDeletedRelationships);
        bool GuiServiceGetRelationships(string[] aObjectIds, string[] aRelationshipIds, out RelationshipInfo[] aRelationships);
        /// <summary>
        /// Both resets return void.
        /// </summary>
        void ResetConfigTimestamp();
        void ResetCommonCache();
        bool PackageGetAnnotationObjects(string itemId, out AnnotationInfo[] annotations);
        /// <summary>
        /// It takes the target kind as an AnnotationTargetType together with the item id.
        /// </summary>
        bool AnnotationTargetGetAnnotations(string itemId, AnnotationTargetType targetTpe, out AnnotationInfo[] annotations);
        bool AnnotationTargetCreateAnnotation(AnnotationTargetType targetType, string targetId, string objTypeId, string name, string description, string packageId, out AnnotationInfo createdAnnotationInfo);
        bool AnnotationTargetFindAnnotated(AnnotationTargetType targetType, string annotationTypeId, out AnnotationTargetInfo[] annotatedTargets);
        /// <summary>
        /// All filtering comes through the AnnotationSearchOptions struct, where each flag turns on
        /// the value beside it.
        /// </summary>
        bool AnnotationSearch(AnnotationSearchOptions options, out AnnotationInfo[] annotations);

        /// <summary>
        /// Of the string properties from here on, nine are read-only and CurrentFolder alone has a
        /// setter.
        /// </summary>
        string Object { get; }

        string File { get; }

        string Chart { get; }

        string Package { get; }

        string OrganizationChart { get; }

        string PackageChart { get; }

        string ModelChart { get; }

        string DataChart { get; }

        string Documentation { get; }

        string CurrentFolder { get; set; }

        /// <summary>
        /// Subscribers attach through CreateEventHandler.
        /// </summary>
        event CreateEventHandler Create;

        event CurrentFolderChangedEventHandler CurrentFolderChanged;
    }
}
