/*
 * Declares every call an admin client can make against the vault server. The calls cover model
 * definition (packages, attribute types, object and relationship types, annotations,
 * documentation), repository content (folders, objects, relationships, files, file contents,
 * vaults, number ranges) and access control (parties, authorizations, qualifications, policies,
 * profiles). Each method returns a ServiceResult, and data comes back through out parameters, so
 * one call yields both a status and its payload. Some work is split into chained calls, where an
 * id returned by one call is passed into the next: the part-wise file upload, the part-wise folder
 * XML import and the documentation job. Items are addressed by string ids, and some can also be
 * found by name or key.
 */
using System;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface
{
    /// <summary>
    /// IStudioServiceImpl extends this interface with BeginAccess.
    /// </summary>
    public interface IStudioService
    {
        /// <summary>
        /// Credentials go in as plain strings, and nothing comes back but the ServiceResult,
        /// because no token or session value is returned through an out parameter.
        /// </summary>
        ServiceResult Login(String user, String password);
        /// <summary>
        /// AnnotationSearch filters by an options object. The two AnnotationTarget calls below
        /// pivot on AnnotationTargetType: one lists the targets of that kind that carry a given
        /// annotation type, the other lists the annotations on a single target.
        /// </summary>
        ServiceResult AnnotationSearch(AnnotationSearchOptions searchOptions, out AnnotationInfo[] searchResult);
        ServiceResult AnnotationTargetFindAnnotated(AnnotationTargetType targetType, String annotationTypeId, out AnnotationTargetInfo[] annotatedTargets);
        ServiceResult AnnotationTargetGetAnnotations(String targetId, AnnotationTargetType targetType, out AnnotationInfo[] annotations);
        /// <summary>
        /// Points an attribute definition at another attribute type by id. AttrTypeGetWhereUsedList
        /// shows which object and relationship attribute definitions reference a given type.
        /// </summary>
        ServiceResult AttrDefChangeAttrType(String attrDefId, String attrTypeId);
        ServiceResult AttrDefGetInfo(String attrDefId, out AttrDefInfo attrDefInfo);
        /// <summary>
        /// Enum values are addressed by their string value, not by position.
        /// AttrTypeSetEnumValueIndices takes the value list as an array, so its order is what the
        /// call receives.
        /// </summary>
        ServiceResult AttrTypeAddEnumValue(String id, String enumValue);
        /// <summary>
        /// This is the only create call that takes a unit and a rangeSpec. valueType is an
        /// AttrValueType, and the new id comes back as an out string.
        /// </summary>
        ServiceResult AttrTypeCreate(String name, String displayName, String description, AttrValueType valueType, String unit, String rangeSpec, String packageId, out String id);
        ServiceResult AttrTypeDestroy(String id);
        ServiceResult AttrTypeGetEnumValues(String id, out String[] enumValueList);
        ServiceResult AttrTypeGetInfo(String id, out AttrTypeInfo attrTypeInfo);
        /// <summary>
        /// Name lookups exist beside id lookups for attribute types, object types, relationship
        /// types, packages and parties, and vault protocols are looked up only by name.
        /// </summary>
        ServiceResult AttrTypeGetInfoByName(String name, out AttrTypeInfo attrTypeInfo);
        ServiceResult AttrTypeGetList(out AttrTypeInfo[] attrTypeList);
        /// <summary>
        /// Splits usages into two out arrays, one of object attribute definitions and one of
        /// relationship attribute definitions.
        /// </summary>
        ServiceResult AttrTypeGetWhereUsedList(String id, out AttrDefInfo[] objAttrDefs, out RelAttrDefInfo[] relAttrDefs);
        ServiceResult AttrTypeMoveTo(String id, String packageId);
        ServiceResult AttrTypeRemoveEnumValue(String id, String enumValue);
        ServiceResult AttrTypeSetEnumValueIndices(String id, String[] enumValueList);
        /// <summary>
        /// Update calls of this kind take the whole info object and not single fields.
        /// </summary>
        ServiceResult AttrTypeUpdate(AttrTypeInfo attrTypeInfo);
        /// <summary>
        /// authItemType and id together name the secured item, and partyId names who gets access.
        /// authLevel is a bare int and not an enum. propagateToSubItems appears on both AuthAdd and
        /// AuthRemove.
        /// </summary>
        ServiceResult AuthAdd(AuthorizedItemType authItemType, String id, String partyId, int authLevel, bool propagateToSubItems);
        ServiceResult AuthApplyToSubstructure(AuthorizedItemType authItemType, String id);
        /// <summary>
        /// Returns AuthLevelInfo entries, the only typed description of the levels in this
        /// interface.
        /// </summary>
        ServiceResult AuthGetLevels(out AuthLevelInfo[] authLevelList);
        ServiceResult AuthGetList(AuthorizedItemType authItemType, String id, out AuthAssignmentInfo[] authList);
        ServiceResult AuthRemove(AuthorizedItemType authItemType, String id, String partyId, bool propagateToSubItems);
        /// <summary>
        /// DevelopmentDocumentationGenerate returns the zipped HTML in one call.
        /// DevelopmentDocumentationGenerateStart instead returns a jobId. That jobId is passed to
        /// DevelopmentDocumentationGenerateGetResult, whose finished flag tells whether success,
        /// errorMessage and zipContent are ready to read.
        /// </summary>
        ServiceResult DevelopmentDocumentationGenerate(String documentationId, out Byte[] htmlZipContent);
        ServiceResult DevelopmentDocumentationGenerateGetResult(String jobId, out bool finished, out bool success, out String errorMessage, out Byte[] zipContent);
        ServiceResult DevelopmentDocumentationGenerateStart(String documentationId, DocumentionFormat documentationFormat, out String jobId);
        ServiceResult DevelopmentDocumentationGenerateXml(String documentationId, out Byte[] xmlZipContent);
        /// <summary>
        /// Markup is keyed by three values: documentationId, a DocumentableItemType and itemId. A
        /// Save call with the same three values writes to the text that Get reads.
        /// </summary>
        ServiceResult DevelopmentMarkupTextGet(String documentationId, DocumentableItemType itemType, String itemId, out String markupText);
        ServiceResult DevelopmentMarkupTextSave(String documentationId, DocumentableItemType itemType, String itemId, String markupText);
        ServiceResult DevelopmentPackageGetCharts(String packageName, out ObjectInfoEx[] chartList);
        ServiceResult DocumentationGetList(out DocumentationInfo[] documentations);
        /// <summary>
        /// File contents are addressed by uuid, while the File calls further down use a file id
        /// plus an Int64 version.
        /// </summary>
        ServiceResult FileContentDestroy(String uuid);
        ServiceResult FileContentGetInfoByUuid(String uuid, out FileContentInfo fileContent);
        /// <summary>
        /// Several contents can share one hash, so the result is an array capped by maxResults.
        /// </summary>
        ServiceResult FileContentGetListByHash(String hash, int maxResults, out FileContentInfo[] fileContents);
        ServiceResult FileContentGetUsagesByUuid(String uuid, out FileContentUsageInfo[] usages);
        ServiceResult FileContentReadContentByUuid(String uuid, out Byte[] content);
        /// <summary>
        /// Size and hash are inputs here, so the caller supplies the values stored for the content.
        /// </summary>
        ServiceResult FileContentUpdateByUuid(String uuid, Int64 size, String hash);
        ServiceResult FileDestroyContentVersion(String id, Int64 version);
        ServiceResult FileGetContentVersions(String id, out ContentVersionInfo[] contentVersionList);
        /// <summary>
        /// clientUrl is a flag passed through to the server, and the URL comes back as a string.
        /// </summary>
        ServiceResult FileGetIceVaultUrlRead(String id, Int64 version, bool clientUrl, out String url);
        ServiceResult FileReadContent(String id, out Byte[] content);
        /// <summary>
        /// Reads one slice of a version: partOffset is an Int64 position and partSize an Int32
        /// length. A caller reading 65536 bytes at a time passes offsets 0, 65536, 131072 and so
        /// on, until it reaches totalContentSize.
        /// </summary>
        ServiceResult FileReadContentPart(String id, Int64 version, Int64 partOffset, Int32 partSize, out Int32 totalContentSize, out Byte[] partContent);
        /// <summary>
        /// The part-wise upload runs FileWriteContentPartStart, then one
        /// FileWriteContentPartContinue per part, then this call. Start takes folderId, vaultName,
        /// the total fileSize and fileHash, and returns uploadId and correlationId. The two later
        /// calls repeat folderId, uploadId and correlationId. Each Continue gives a partNumber, its
        /// byte offset and the bytes; Complete gives partCount. For example, 10,000,000 bytes sent
        /// in 4,194,304-byte parts go at offsets 0, 4194304 and 8388608, with partCount 3.
        /// </summary>
        ServiceResult FileWriteContentPartComplete(String folderId, String uploadId, String correlationId, Int32 partCount);
        ServiceResult FileWriteContentPartContinue(String folderId, String uploadId, String correlationId, Int32 partNumber, Int64 offset, Byte[] content);
        ServiceResult FileWriteContentPartStart(String folderId, String vaultName, Int64 fileSize, String fileHash, out String uploadId, out String correlationId);
        /// <summary>
        /// Takes the uploadId from the part-wise upload and writes it to file id. newFileVersion is
        /// passed on to the server, and the resulting ContentVersionInfo comes back.
        /// </summary>
        ServiceResult FileWriteVersion(String id, String uploadId, String description, String fileName, Boolean newFileVersion, out ContentVersionInfo contentVersionInfo);
        ServiceResult FolderCreate(String parentId, String name, String description, out String id);
        /// <summary>
        /// Keys are extra string handles on a folder. FolderGetInfoByKey and
        /// FolderGetListByKeyPattern find folders by them, and objects have the same three key
        /// calls.
        /// </summary>
        ServiceResult FolderCreateKey(String id, String key);
        ServiceResult FolderDeleteKey(String id, String key);
        ServiceResult FolderDestroy(String id);
        /// <summary>
        /// The three flags are passed on to the server as zipped, folderStructure and fileContent.
        /// The XML comes back as bytes together with the exportUuids2Ids dictionary.
        /// </summary>
        ServiceResult FolderExportDataXml(String id, Boolean zipped, Boolean folderStructure, Boolean fileContent, out Byte[] xmlContent, out System.Collections.Generic.Dictionary<String, String> exportUuids2Ids);
        ServiceResult FolderGetDetails(String id, out FolderInfoEx folderInfo, out FolderInfoEx parentFolderInfo, out FolderInfoEx[] childFolderList);
        ServiceResult FolderGetInfo(String id, out FolderInfoEx folderInfo);
        ServiceResult FolderGetInfoByKey(String key, out FolderInfoEx folderInfo);
        ServiceResult FolderGetKeyList(String id, out String[] keyList);
        ServiceResult FolderGetListByKeyPattern(String keyPattern, out FolderInfoEx[] folderInfoList);
        ServiceResult FolderGetObjects(String id, out ObjectInfoEx[] objectList);
        /// <summary>
        /// Same as FolderGetObjects, but maxCount caps the number of objects returned.
        /// </summary>
        ServiceResult FolderGetSomeObjects(String id, Int32 maxCount, out ObjectInfoEx[] objectList);
        /// <summary>
        /// One-call import that sends the whole XML at once. The part-wise route below takes the
        /// same vaultName, keysIncluded and mapping dictionary in its final call.
        /// </summary>
        ServiceResult FolderImportDataXml(String id, String vaultName, Boolean keysIncluded, Byte[] xmlContent, System.Collections.Generic.Dictionary<String, String> importUuids2Uuids);
        /// <summary>
        /// Part-wise import: FolderImportDataXmlContentPartStart returns uploadId, this call sends
        /// each chunk with a sequenceNumber, and FolderImportDataXmlContentPartFinish passes
        /// numberOfParts.
        /// </summary>
        ServiceResult FolderImportDataXmlContentPartContinue(String id, String uploadId, Int32 sequenceNumber, Byte[] content);
        ServiceResult FolderImportDataXmlContentPartFinish(String id, String vaultName, Boolean keysIncluded, String uploadId, Int32 numberOfParts, System.Collections.Generic.Dictionary<String, String> importUuids2Uuids);
        ServiceResult FolderImportDataXmlContentPartStart(String id, out String uploadId);
        ServiceResult FolderMoveTo(String id, String parentFolderId);
        ServiceResult FolderUpdate(FolderInfoEx folderInfo);
        /// <summary>
        /// The GuiService calls take the id or name lists a client already holds. Apart from
        /// GetRelationships, they return deleted lists, and the data calls also return current
        /// objects and relationships.
        /// </summary>
        ServiceResult GuiServiceGetRelationships(String[] objectIdList, String[] relationshipIdList, out RelationshipInfo[] relationshipList);
        ServiceResult GuiServiceSyncData(String[] guiObjectList, String[] guiRelationshipList, out String[] deletedObjectList, out String[] deletedRelationshipList, out ObjectInfoEx[] objectList, out RelationshipInfo[] relationshipList);
        /// <summary>
        /// Model sync takes type and package name lists plus a SyncMode. It returns three
        /// deleted-name lists and the object and relationship type details.
        /// </summary>
        ServiceResult GuiServiceSyncModel(String[] guiObjectTypeNameList, String[] guiRelationshipTypeNameList, String[] guiPackageNameList, SyncMode syncMode, out String[] deletedObjectTypeNameList, out String[] deletedRelationshipTypeNameList, out String[] deletedPackageNameList, out ObjTypeDetails[] objectTypeList, out RelTypeDetails[] relationshipTypeList);
        ServiceResult GuiServiceSyncObjectsAndRelationships(String[] objectIdList, String[] relationshipIdList, out String[] deletedObjectIdList, out String[] deletedRelationshipIdList);
        /// <summary>
        /// Bounds are Int64. The next two calls hand out values from the range.
        /// </summary>
        ServiceResult NumberRangeCreate(String name, String displayName, String description, Int64 minValue, Int64 maxValue, out String id);
        ServiceResult NumberRangeDelete(String id);
        ServiceResult NumberRangeGetInfo(String id, out NumberRangeInfo numberRangeInfo);
        ServiceResult NumberRangeGetList(out NumberRangeInfo[] numberRangeList);
        /// <summary>
        /// A whole block comes back as one Int64. With blockSize 10, the caller receives a single
        /// value, not ten.
        /// </summary>
        ServiceResult NumberRangeGetNextValueBlock(String id, Int32 blockSize, out Int64 value);
        /// <summary>
        /// Takes an array of range ids and returns an array of preview values.
        /// </summary>
        ServiceResult NumberRangeGetNextValuePreviews(String[] ids, out Int64[] previewValues);
        ServiceResult NumberRangeReset(String id);
        ServiceResult NumberRangeUpdate(NumberRangeInfo numberRangeInfo);
        /// <summary>
        /// The indexed flag has a matching get and set pair for object attribute definitions, and
        /// RelAttrDefGetIndexed and RelAttrDefSetIndexed do the same for relationship ones.
        /// </summary>
        ServiceResult ObjAttrDefGetIndexed(String id, out Boolean indexed);
        ServiceResult ObjAttrDefSetIndexed(String id, Boolean indexed);
        ServiceResult ObjectChangeObjType(String id, String objTypeId);
        /// <summary>
        /// Returns the full ObjectInfoEx, where most other create calls return only an id.
        /// </summary>
        ServiceResult ObjectCreate(String folderId, String name, String description, String objTypeId, out ObjectInfoEx objectInfo);
        ServiceResult ObjectCreateKey(String id, String key);
        ServiceResult ObjectDeleteKey(String id, String key);
        ServiceResult ObjectDestroy(String id);
        ServiceResult ObjectExportDataXml(String id, out Byte[] xmlContent);
        ServiceResult ObjectGetDetails(String id, out ObjectDetail objectDetail);
        ServiceResult ObjectGetInfo(String id, out ObjectInfoEx objectInfo);
        ServiceResult ObjectGetInfoByKey(String key, out ObjectInfoEx objectInfo);
        ServiceResult ObjectGetKeyList(String id, out String[] keyList);
        /// <summary>
        /// lockedBy and lockedOn come back as strings, lockedOn included, not as a DateTime.
        /// ObjectLock and ObjectUnLock change the state this call reads.
        /// </summary>
        ServiceResult ObjectGetLock(String id, out Boolean isLocked, out String lockedBy, out String lockedOn);
        ServiceResult ObjectGetPolicies(String id, out PolicyInfo[] policies);
        /// <summary>
        /// relTypeId and a RelDirection together pick which relationships of the object are listed.
        /// </summary>
        ServiceResult ObjectGetRelationships(String id, String relTypeId, RelDirection relDirection, out RelationshipInfo[] relationshipInfoList);
        ServiceResult ObjectGetTableAttrValues(String id, out TableAttrValueRowInfo[] tableAttrValues);
        ServiceResult ObjectLock(String id);
        ServiceResult ObjectMoveTo(String id, String folderId);
        /// <summary>
        /// Takes the relationship ids selected by relTypeId and relDirection, in the order the
        /// caller wants them.
        /// </summary>
        ServiceResult ObjectOrderRelationships(String id, String relTypeId, RelDirection relDirection, String[] orderesRelationshipIds);
        ServiceResult ObjectSetAttrValues(String id, AttrValueInfo[] attrValueList);
        /// <summary>
        /// Table values go through their own get and set calls as arrays of TableAttrValueRowInfo
        /// rows, apart from the flat AttrValueInfo list.
        /// </summary>
        ServiceResult ObjectSetTableAttrValues(String id, TableAttrValueRowInfo[] tableAttrValues);
        ServiceResult ObjectUnLock(String id);
        ServiceResult ObjectUpdate(ObjectInfoEx objectInfo);
        ServiceResult ObjTypeAddSupertype(String id, String supertypeId);
        /// <summary>
        /// The leading underscore is needed because abstract is a C# keyword. The new type comes
        /// back as ObjTypeInfo, not as a bare id.
        /// </summary>
        ServiceResult ObjTypeCreate(String name, String displayName, String description, Boolean _abstract, Boolean bulk, String packageId, out ObjTypeInfo objTypeInfo);

        /// <summary>
        /// The target is set by targetType and targetId, not by the ObjType prefix of the method
        /// name.
        /// </summary>
        ServiceResult ObjTypeCreateAnnotation(String annotationTypeId, AnnotationTargetType targetType, String targetId, String name, String description, String packageId, out AnnotationInfo createdAnnotation);
        /// <summary>
        /// Attribute definitions are created on a type together with their AttrStorageType and the
        /// attribute type they use. The new definition's id comes back.
        /// </summary>
        ServiceResult ObjTypeCreateAttrDef(String id, String attrDefName, String attrDefDisplayName, String attrDefDescription, AttrStorageType attrDefStorageType, String attrTypeId, out String attrDefId);
        ServiceResult ObjTypeDestroy(String id);
        ServiceResult ObjTypeGetConnectableObjTypes(String id, RelDirection relDirection, out RelTypeInfo[] relTypeList);
        /// <summary>
        /// inherited is passed through to the server. The call returns the type itself, its
        /// supertypes, its subtypes and its attribute definitions in one round trip.
        /// </summary>
        ServiceResult ObjTypeGetDetails(String id, Boolean inherited, out ObjTypeInfo objTypeInfo, out ObjTypeInfo[] supertypesList, out ObjTypeInfo[] subtypesList, out AttrDefInfo[] attrDefList);
        ServiceResult ObjTypeGetExtended(String id, out Boolean extended);
        ServiceResult ObjTypeGetInfo(String id, out ObjTypeInfo objTypeInfo);
        ServiceResult ObjTypeGetInfoByName(String name, out ObjTypeInfo objTypeInfo);
        ServiceResult ObjTypeGetRoles(String id, RelDirection relDirection, Boolean inherited, out RelTypeInfo[] relTypeList);
        ServiceResult ObjTypeMoveAttrDef(String attrDefId, String targetObjTypeId);
        ServiceResult ObjTypeMoveTo(String id, String packageId);
        ServiceResult ObjTypeRemoveAttrDef(String id, String attrDefId);
        ServiceResult ObjTypeRemoveSupertype(String id, String supertypeId);
        /// <summary>
        /// Takes the full list of attribute definition ids, in the order the caller wants them.
        /// </summary>
        ServiceResult ObjTypeSetAttrDefIndices(String id, String[] attrDefIds);
        ServiceResult ObjTypeSetExtended(String id, Boolean extended);
        ServiceResult ObjTypeUpdate(ObjTypeInfo objTypeInfo);
        ServiceResult ObjTypeUpdateAttrDef(String id, String attrDefId, String attrDefName, String attrDefDisplayName, String attrDefDescription, AttrStorageType attrDefStorageType);
        /// <summary>
        /// Dependencies are directed from id to toPackageId. The dependency queries below can read
        /// them in either direction.
        /// </summary>
        ServiceResult PackageAddDependency(String id, String toPackageId);
        ServiceResult PackageCreate(String name, String displayName, String description, String version, out String id);
        ServiceResult PackageDestroy(String id);
        ServiceResult PackageExportXml(String id, out Byte[] xmlContent);
        ServiceResult PackageGetAnnotationObjects(String packageId, out AnnotationInfo[] annotations);
        ServiceResult PackageGetAttrTypes(String id, out AttrTypeInfo[] attrTypeList);
        ServiceResult PackageGetDependencies(String id, out PackageInfo[] dependencies);
        ServiceResult PackageGetDependentPackages(String id, out PackageInfo[] dependentPackages);
        ServiceResult PackageGetInfo(String id, out PackageInfo packageInfo);
        ServiceResult PackageGetInfoByName(String name, out PackageInfo packageInfo);
        ServiceResult PackageGetList(out PackageInfo[] packageList);
        ServiceResult PackageGetObjTypes(String id, out ObjTypeInfo[] objTypeList);
        ServiceResult PackageGetRelTypes(String id, out RelTypeInfo[] relTypeList);
        /// <summary>
        /// Imports a package from XML. updatePackage and three behaviour flags are passed to the
        /// server.
        /// </summary>
        ServiceResult PackageImportXml(Byte[] xmlContent, bool updatePackage, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel);
        ServiceResult PackageIsDependentOnPackage(String id, String dependency, out bool isDependent);
        /// <summary>
        /// Both preview calls take the same XML and the same three flags as the import, leave out
        /// updatePackage, and return an HTML report as bytes.
        /// </summary>
        ServiceResult PackagePreviewUpdateStep(Byte[] xmlContent, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel, out Byte[] htmlReport);
        ServiceResult PackagePreviewXml(Byte[] xmlContent, bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel, out Byte[] htmlReport);
        ServiceResult PackageRemoveDependency(String id, String toPackageId);
        ServiceResult PackageUpdate(PackageInfo packageInfo);
        /// <summary>
        /// Passes a new password string together with a noPassword flag, the same pair PartyCreate
        /// takes.
        /// </summary>
        ServiceResult PartyChangePwd(String id, String password, bool noPassword);
        /// <summary>
        /// partyType picks User, Group or Role. The new id comes back as an out string.
        /// </summary>
        ServiceResult PartyCreate(String name, PartyType partyType, String description, String password, bool noPassword, String externalId, bool isInactive, out String id);
        ServiceResult PartyDelete(String id);
        ServiceResult PartyGetInfo(String id, out PartyInfo partyInfo);
        ServiceResult PartyGetInfoByName(String name, out PartyInfo partyInfo);
        /// <summary>
        /// queryRole selects which parties are listed, and partyId names the party the query is
        /// relative to.
        /// </summary>
        ServiceResult PartyGetList(PartyRole queryRole, String partyId, out PartyInfo[] partyInfo);
        /// <summary>
        /// Links one party into another by id. PartyRemove takes the same two ids and undoes the
        /// link.
        /// </summary>
        ServiceResult PartyInclude(String includingPartyId, String includedPartyId);
        ServiceResult PartyRemove(String includingPartyId, String includedPartyId);
        ServiceResult PartyUpdate(PartyInfo partyInfo);
        /// <summary>
        /// Ping carries no data either way. Pong returns a message string, and ServiceKeepAlive
        /// likewise takes nothing and returns only the status.
        /// </summary>
        ServiceResult Ping();
        ServiceResult PolicyAddObject(String policyId, String objectId);
        ServiceResult PolicyClassCreate(String name, String displayName, String description, out String id);
        ServiceResult PolicyClassDestroy(String id);
        ServiceResult PolicyClassGetById(String id, out PolicyClassInfo policyClass);
        ServiceResult PolicyClassGetList(out PolicyClassInfo[] policyClassList);
        ServiceResult PolicyClassGetPolicies(String id, out PolicyInfo[] policyList);
        /// <summary>
        /// Takes the id and the info object separately, unlike most update calls, which read the id
        /// from the info object.
        /// </summary>
        ServiceResult PolicyClassUpdate(String id, PolicyClassInfo policyClassUpdate);
        ServiceResult PolicyCreate(String name, String description, String policyClassId, out String id);
        ServiceResult PolicyDestroy(String id);
        ServiceResult PolicyGetById(String id, out PolicyInfo policy);
        ServiceResult PolicyGetList(out PolicyInfo[] policyList);
        /// <summary>
        /// Returns at most maxCount objects, along with a separate totalCount out value.
        /// </summary>
        ServiceResult PolicyGetObjects(String id, Int32 maxCount, out ObjectInfoEx[] objectList, out Int32 totalCount);
        ServiceResult PolicyRemoveObject(String policyId, String objectId);
        ServiceResult PolicyUpdate(String id, PolicyInfo policyUpdate);

        ServiceResult Pong(out String message);
        ServiceResult ProfileCreate(String name, String description, out String id);
        ServiceResult ProfileDestroy(String id);
        ServiceResult ProfileGetList(out ProfileInfo[] profileList);
        ServiceResult ProfileUpdate(ProfileInfo profileInfo);
        ServiceResult QualificationCreate(String name, String displayName, String description, out String id);
        ServiceResult QualificationDestroy(String id);
        /// <summary>
        /// Qualification calls name the qualification and the party by name, while the Auth calls
        /// use partyId.
        /// </summary>
        ServiceResult QualificationGetAssignments(AuthorizedItemType authItemType, String id, out QualificationAssignmentInfo[] qualificationEntryList);
        ServiceResult QualificationGetList(out QualificationInfo[] qualificationList);
        ServiceResult QualificationRemoveAssignment(String qualificationName, AuthorizedItemType authItemType, String id, String partyName, bool propagateToSubItems);
        ServiceResult QualificationSetAssignment(String qualificationName, AuthorizedItemType authItemType, String id, String partyName, bool propagateToSubItems);
        ServiceResult QualificationUpdate(QualificationInfo qualificationInfo);
        /// <summary>
        /// Creates a directed link of relTypeId from objectFromId to objectToId and returns the new
        /// RelationshipInfo.
        /// </summary>
        ServiceResult RelationshipCreate(String relTypeId, String objectFromId, String objectToId, out RelationshipInfo relationshipInfo);
        ServiceResult RelationshipDestroy(String id);
        /// <summary>
        /// string and String are the same type in C#, so the lowercase parameter types here change
        /// nothing.
        /// </summary>
        ServiceResult RelationshipGetAttrValues(string id, out AttrValueInfo[] attrValueList);
        ServiceResult RelationshipGetInfo(String id, out RelationshipInfo relationshipInfo);
        ServiceResult RelationshipSetAttrValues(string id, AttrValueInfo[] attrValueList);
        ServiceResult RelationshipUpdate(RelationshipInfo relationshipInfo);
        ServiceResult RelAttrDefChangeAttrType(String relAttrDefId, String attrTypeId);
        ServiceResult RelAttrDefGetIndexed(String id, out Boolean indexed);
        ServiceResult RelAttrDefGetInfo(String relAttrDefId, out RelAttrDefInfo relAttrDefInfo);
        ServiceResult RelAttrDefSetIndexed(String id, Boolean indexed);
        /// <summary>
        /// Direction says at which end of the relationship type the object type is added.
        /// RelTypeRemoveObjType takes the same three arguments.
        /// </summary>
        ServiceResult RelTypeAddObjType(String id, String objTypeId, Direction direction);
        /// <summary>
        /// Each end gets its own description, its own Cardinality and its own ordered flag. The
        /// owning package is given by packageName, whereas ObjTypeCreate and AttrTypeCreate take a
        /// packageId.
        /// </summary>
        ServiceResult RelTypeCreate(String name, String displayName, String description, String descriptionFrom, String descriptionTo, Cardinality cardinalityFrom, Cardinality cardinalityTo, Boolean orderedFrom, Boolean orderedTo, String packageName, out String id);
        ServiceResult RelTypeCreateAttrDef(String id, String attrDefName, String attrDefDisplayName, String attrDefDescription, AttrStorageType attrDefStorageType, String attrTypeId, out String attrDefId);
        ServiceResult RelTypeDestroy(String id);
        ServiceResult RelTypeGetAttrDefs(String id, out RelAttrDefInfo[] attrDefList);
        /// <summary>
        /// Lists the relationship types that fit a given pair of from and to object types.
        /// </summary>
        ServiceResult RelTypeGetCompatibleList(String objTypeFromId, String objTypeToId, out RelTypeInfo[] relTypeList);
        ServiceResult RelTypeGetExtended(String id, out Boolean extended);
        ServiceResult RelTypeGetInfo(String id, out RelTypeInfo relTypeInfo);
        ServiceResult RelTypeGetInfoByName(String name, out RelTypeInfo relTypeInfo);
        ServiceResult RelTypeGetList(out RelTypeInfo[] relTypeList);
        ServiceResult RelTypeMoveTo(String id, String packageId);
        ServiceResult RelTypeRemoveAttrDef(String id, String attrDefId);
        ServiceResult RelTypeRemoveObjType(String id, String objTypeId, Direction direction);
        ServiceResult RelTypeSetAttrDefIndices(String id, String[] attrDefIds);
        ServiceResult RelTypeSetExtended(String id, Boolean extended);
        ServiceResult RelTypeUpdate(RelTypeInfo relTypeInfo);
        ServiceResult RelTypeUpdateAttrDef(String id, String attrDefId, String attrDefName, String attrDefDisplayName, String attrDefDescription, AttrStorageType attrDefStorageType);
        ServiceResult ReportCreate(String name, ReportParam[] parameters, out Byte[] xmlContent);
        /// <summary>
        /// Returns the current RepositoryMode together with four separate timestamps.
        /// </summary>
        ServiceResult RepositoryGetStatus(out RepositoryMode repositoryMode, out DateTime databaseTimestamp, out DateTime runtimeTimestamp, out DateTime modelTimestamp, out DateTime configTimestamp);
        ServiceResult RepositorySetMode(RepositoryMode repositoryMode);
        ServiceResult ResetCommonCache();
        ServiceResult ResetConfigTimestamp();
        /// <summary>
        /// Searches below folderId with a QueryInfo and caps the hits at maxResults.
        /// </summary>
        ServiceResult SearchObjects(String folderId, QueryInfo queryInfo, Int32 maxResults, out ObjectInfoEx[] searchResult);
        /// <summary>
        /// ServiceCopy and ServiceMove each take folder ids and object ids in one call and act on
        /// one target folder.
        /// </summary>
        ServiceResult ServiceCopy(String[] folderIdList, String[] objectIdList, String targetFolderId);
        ServiceResult ServiceImportDevelopmentModel();
        ServiceResult ServiceKeepAlive();
        ServiceResult ServiceMove(String[] folderIdList, String[] objectIdList, String targetFolderId);
        /// <summary>
        /// The generated SQL comes back as a single string. The prefix arguments and packagePrefix
        /// are passed through to the server.
        /// </summary>
        ServiceResult SqlBridgeGenerateViews(String[] packageNames, String objTypePrefix, String relTypePrefix, bool packagePrefix, String tablePrefix, String databaseServer, out String sqlBridgeViews);
        ServiceResult VaultCreate(String name, String displayName, String description, VaultType vaultType, out String id);
        ServiceResult VaultDelete(String id);
        /// <summary>
        /// The three inventory calls return a List, where the rest of the interface returns arrays.
        /// This one filters by a uuid prefix.
        /// </summary>
        ServiceResult VaultGetFileContentInventory(String vaultName, String fileContentUuidPrefix, out System.Collections.Generic.List<FileContentInfo> fileContentInventory);
        /// <summary>
        /// Takes fileContentUuidGreaterThan as a lower bound and maxResults as a cap. Passing the
        /// highest uuid of one batch as the bound for the next lets a caller step through a vault.
        /// </summary>
        ServiceResult VaultGetFileContentInventory2(String vaultName, String fileContentUuidGreaterThan, Boolean unreferencedOnly, Int32 maxResults, out System.Collections.Generic.List<FileContentInfo> fileContentInventory);
        ServiceResult VaultGetFileContents(String vaultName, FileContentFilterInfo fileContentFilter, Int32 maxResults, out System.Collections.Generic.List<FileContentInfo> fileContentInventory);
        ServiceResult VaultGetInfo(String id, out VaultInfo vaultInfo);
        ServiceResult VaultGetList(out VaultInfo[] vaultList);
        /// <summary>
        /// Vault parameters are read and written as whole arrays of VaultParameter.
        /// </summary>
        ServiceResult VaultGetParameters(String id, out VaultParameter[] vaultParameters);
        ServiceResult VaultGetProtocolInfoByName(String name, out VaultProtocolInfo vaultProtocolInfo);
        ServiceResult VaultSetParameters(String id, VaultParameter[] vaultParameters);
        ServiceResult VaultUpdate(VaultInfo vaultInfo);
    }
}
