using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.Interface
{
    /// <summary>
    /// Studio service contract. Every call returns a ServiceResult, and out values are only
    /// meaningful when that result reports success.
    /// </summary>
    public interface IStudioService
    {
        /// <summary>
        /// Opens the session that all later calls rely on.
        /// </summary>
        ServiceResult Login(string user, string password);


        // annotation


        /// <summary>
        /// search for annotations
        /// </summary>
        /// <param name="searchOptions">the search criteria</param>
        /// <param name="searchResult">the search result</param>
        ServiceResult AnnotationSearch(AnnotationSearchOptions searchOptions,
            out AnnotationInfo[] searchResult);

        /// <summary>
        /// find all annotated targets
        /// </summary>
        /// <param name="targetType">the target type</param>
        /// <param name="annotationTypeId">the annotation object type id (null for any type)</param>
        /// <param name="annotatedTargets">the list of annotated targets</param>
        ServiceResult AnnotationTargetFindAnnotated(AnnotationTargetType targetType,
            string annotationTypeId, out AnnotationTargetInfo[] annotatedTargets);

        /// <summary>
        /// returns a list of annotations for a certain item
        /// </summary>
        /// <param name="targetId">the annotaed item id</param>
        /// <param name="targetType">the annotated item type</param>
        /// <param name="annotations">the list of annotations</param>
        ServiceResult AnnotationTargetGetAnnotations(string targetId,
            AnnotationTargetType targetType, out AnnotationInfo[] annotations);


        // attribute definition

       
        /// <summary>
        /// change the type of an attribute definition
        /// </summary>
        /// <param name="attrDefId">the attribute definition id</param>
        /// <param name="attrTypeId">the new attribute type id</param>
        ServiceResult AttrDefChangeAttrType(string attrDefId, string attrTypeId);

        /// <summary>
        /// Reads one object attribute definition by id.
        /// </summary>
        ServiceResult AttrDefGetInfo(string attrDefId,
            out AttrDefInfo attrDefInfo);

        
        // attribute type


        /// <summary>
        /// add one enumeration value
        /// </summary>
        /// <param name="id">the attribute type id</param>
        /// <param name="enumValue">the new enumertion value</param>
        ServiceResult AttrTypeAddEnumValue(string id, string enumValue);

        /// <summary>
        /// create new attribute type
        /// </summary>
        /// <param name="name">the name</param>
        /// <param name="displayName">the display name</param>
        /// <param name="description">the description</param>
        /// <param name="valueType">the value data type</param>
        /// <param name="unit">unit of measurement (applies to R values only)</param>
        /// <param name="rangeSpec">the restriction (enumeration values i.e A|E|O|R).
        /// Applies to enum values only. </param>
        /// <param name="packageId">the package id</param>
        /// <param name="id">the attribute type id</param>
        ServiceResult AttrTypeCreate(string name, string displayName,
            string description, AttrValueType valueType, string unit,
            string rangeSpec, string packageId, out string id);

        /// <summary>
        /// destroy an attribute type
        /// </summary>
        /// <param name="id">the attribute type id</param>
        ServiceResult AttrTypeDestroy(string id);   

        /// <summary>
        /// get all enumeration values
        /// </summary>
        /// <param name="id">the attribute type id</param>
        /// <param name="enumValueList">the list of all enumeration values</param>  
        ServiceResult AttrTypeGetEnumValues(string id, out string[] enumValueList);

        /// <summary>
        /// gets information about the attribute type
        /// </summary>
        /// <param name="id">the attribute type id</param>
        /// <param name="attrTypeInfo">the attribute type information</param>
        ServiceResult AttrTypeGetInfo(string id, out AttrTypeInfo attrTypeInfo);
        
        /// <summary>
        /// gets information about an attribute type
        /// </summary>
        /// <param name="name">the attribute type name</param>
        /// <param name="attrTypeInfo">the attribute type information</param>
        ServiceResult AttrTypeGetInfoByName(string name, out AttrTypeInfo attrTypeInfo);

        /// <summary>
        /// gets a list of all attribute types
        /// </summary>
        /// <param name="attrTypeList">the list of all attribute types</param>
        ServiceResult AttrTypeGetList(out AttrTypeInfo[] attrTypeList);

        /// <summary>
        /// gets a list of all object attribute definitions where the 
        /// attribute type is used
        /// </summary>
        /// <param name="id">the attribute type id</param>
        /// <param name="objAttrDefs">the list of all 
        /// object attribute definitions</param>
        /// <param name="relAttrDefs">the list of all
        /// relationship attribute definitions</param>
        ServiceResult AttrTypeGetWhereUsedList(string id,
            out AttrDefInfo[] objAttrDefs, out RelAttrDefInfo[] relAttrDefs);

        /// <summary>
        /// Moves an attribute type into another package.
        /// </summary>
        ServiceResult AttrTypeMoveTo(string id, string packageId);

        /// <summary>
        /// remove one enumeration value
        /// </summary>
        /// <param name="id">the attribute type id</param>
        /// <param name="enumValue">the enumertion value</param>
        ServiceResult AttrTypeRemoveEnumValue(string id, string enumValue);


        /// <summary>
        /// set the order of enumeration values
        /// </summary>
        /// <param name="id">the attribute type id</param>
        /// <param name="enumValueList">the list of all enumeration 
        /// values in the desired value</param>
        ServiceResult AttrTypeSetEnumValueIndices(string id,
            string[] enumValueList); 


        /// <summary>
        /// update attribute type properties
        /// </summary>
        /// <param name="attrTypeInfo">the new attribute type information</param>
        ServiceResult AttrTypeUpdate(AttrTypeInfo attrTypeInfo);


        // authorization


        /// <summary>
        /// adds a core party authorization assignment
        /// </summary>
        /// <param name="authItemType">the type of the item to authorize</param>
        /// <param name="id">the id of the item to authorize</param>
        /// <param name="partyId">the party to add authorization to</param>
        /// <param name="authLevel">the autorization level flags</param>
        /// <param name="propagateToSubItems">whether to propagate authorization
        /// to all item's container contents</param>
        ServiceResult AuthAdd(AuthorizedItemType authItemType,
            string id, string partyId, int authLevel, bool propagateToSubItems);


        /// <summary>
        /// apply folder authorization to sub items recursively
        /// </summary>
        /// <param name="authItemType">the type of the item from
        /// which to take the authorization</param>
        /// <param name="id">the id of the item from which
        /// to take the authorization</param>
        ServiceResult AuthApplyToSubstructure(AuthorizedItemType authItemType,
            string id);


        /// <summary>
        /// gets an authorization level list
        /// </summary>
        /// <param name="authLevelList">the list of all authorization levels</param>
        ServiceResult AuthGetLevels(out AuthLevelInfo[] authLevelList);


        /// <summary>
        /// gets a core party authorization assignment list
        /// </summary>
        /// <param name="authItemType">the type of the item of which
        /// to return information</param>
        /// <param name="id">the id of the item of which to return information</param>
        /// <param name="authList">the list of all authorization assignments</param>
        ServiceResult AuthGetList(AuthorizedItemType authItemType,
            string id, out AuthAssignmentInfo[] authList);


        /// <summary>
        /// removes a core party authorization assignment
        /// </summary>
        /// <param name="authItemType">the type of the item to unauthorize</param>        
        /// <param name="id">the id of the item to unauthorize</param>        
        /// <param name="partyId">the party to remove authorization from</param>
        /// <param name="propagateToSubItems">whether to propagate unauthorization
        /// to all item's container contents</param>
        ServiceResult AuthRemove(AuthorizedItemType authItemType, string id,
            string partyId, bool propagateToSubItems);

        // development

        /// <summary>
        /// starts an asynchronous documentation generation background process
        /// </summary>
        /// <param name="documentationId">the documentation id (null for the current development state)</param>
        /// <param name="documentationFormat">the documentation format</param>
        /// <param name="jobId">the async job id</param>
        ServiceResult DevelopmentDocumentationGenerateStart(string? documentationId, DocumentionFormat documentationFormat,
            out string? jobId);

        /// <summary>
        /// gets information whether a documentation generation job is finished
        /// </summary>
        /// <param name="jobId">the async job id</param>
        /// <param name="finished">whether the job has finished</param>
        /// <param name="success">if the job has finished:
        /// whether the job has finished successfully</param>
        /// <param name="errorMessage">if the job has finished with error:
        /// error message. otherwise it is null</param>
        /// <param name="zipContent">if the job has finished successfully: 
        /// the documentation content. otherwise it is null</param>
        ServiceResult DevelopmentDocumentationGenerateGetResult(string jobId,
            out bool finished, out bool success, out string? errorMessage,
            out byte[]? zipContent);

        /// <summary>
        /// generate a documentation in HTML format
        /// </summary>
        /// <param name="documentationId">the documentation id
        /// (null for the current development state)</param>
        /// <param name="htmlZipContent">ZIP file containing the generated documentation</param>
        ServiceResult DevelopmentDocumentationGenerate(string? documentationId, out byte[] htmlZipContent);

        /// <summary>
        /// generate a documentation with XML documentation content files
        /// </summary>
        /// <param name="documentationId">the documentation id
        /// (null for the current development state)</param>
        /// <param name="xmlZipContent">ZIP file containing the generated documentation</param>
        ServiceResult DevelopmentDocumentationGenerateXml(string? documentationId, out byte[] xmlZipContent);

        /// <summary>
        /// get the markup text of documentation comments
        /// </summary>
        /// <param name="documentationId">the documentation id
        /// (null for the current development state)</param>
        /// <param name="itemType">the item type</param>
        /// <param name="itemId">the item id</param>
        /// <param name="markupText">the markup text</param>
        ServiceResult DevelopmentMarkupTextGet(string? documentationId,
            DocumentableItemType itemType, string? itemId, out string markupText);

        /// <summary>
        /// save the markup text of documentation comments
        /// </summary>
        /// <param name="documentationId">the documentation id
        /// (null for the current development state)</param>
        /// <param name="itemType">the item type</param>
        /// <param name="itemId">the item id</param>
        /// <param name="markupText">the markup text</param>
        ServiceResult DevelopmentMarkupTextSave(string? documentationId,
            DocumentableItemType itemType, string? itemId, string markupText);

        /// <summary>
        /// get all known charts of a specific package
        /// </summary>
        /// <param name="packageName">the package name</param>
        /// <param name="chartList">the list of all chart objects</param>
        ServiceResult DevelopmentPackageGetCharts(string packageName, out ObjectInfoEx[] chartList);

        /// <summary>
        /// returns a list of all documentations
        /// </summary>
        /// <param name="documentations">the documentations</param>
        ServiceResult DocumentationGetList(out DocumentationInfo[] documentations);

        // file content

        /// <summary>
        /// destroys a file content inventory (i.e. database record) and
        /// the associated file content (if it is stored in a filesystem vault),
        /// whether or not any references to it exist
        /// </summary>
        /// <param name="uuid">the file content uuid</param>
        ServiceResult FileContentDestroy(string uuid);

        /// <summary>
        /// gets file content information by the uuid
        /// </summary>
        /// <param name="uuid">the file content uuid</param>
        /// <param name="fileContent">the file content information</param>
        ServiceResult FileContentGetInfoByUuid(string uuid,
            out FileContentInfo fileContent);

        /// <summary>
        /// gets a list of file content inventory information by its content hash
        /// </summary>
        /// <param name="hash">the hash value</param>
        /// <param name="maxResults">the maximum number of results</param>
        /// <param name="fileContents">the list of file content information</param>
        ServiceResult FileContentGetListByHash(string hash,
            int maxResults, out FileContentInfo[] fileContents);

        /// <summary>
        /// gets the objects that refer a specific file content
        /// </summary>
        /// <param name="uuid">the file content uuid</param>
        /// <param name="usages">the list of file content usage information</param>
        ServiceResult FileContentGetUsagesByUuid(string uuid,
            out FileContentUsageInfo[] usages);

        /// <summary>
        /// reads the file contents of a specific file by the uuid
        /// </summary>
        /// <param name="uuid">the file content uuid</param>
        /// <param name="content">the file content</param>
        ServiceResult FileContentReadContentByUuid(string uuid,
            out byte[] content);

        /// <summary>
        /// updates weak file properties size and hash, i.e. no verification is done before
        /// note that there is no system connection for the corresponding attribute names
        /// 'CV_Size' and 'CV_Hash' once a file content inventory is created.
        /// The same applies for file name content type ('CV_FileName' / 'Content.FileName')
        /// and file size ('CV_Size' / 'Content.Size');
        /// </summary>
        /// <param name="uuid">the file content uuid</param>
        /// <param name="size">the content size in bytes</param>
        /// <param name="hash">the content hash</param>
        ServiceResult FileContentUpdateByUuid(string uuid, long size, string hash);

        /// <summary>
        /// destroys a file content version (note that the current version may not be deleted using this call)
        /// </summary>
        /// <param name="id">the file object id</param>
        /// <param name="version">the file content version</param>
        ServiceResult FileDestroyContentVersion(string id, long version);


        /// <summary>
        /// gets the file content version list
        /// </summary>
        /// <param name="id">the file object id</param>
        /// <param name="contentVersionList">the list of all content versions and their properties</param>
        ServiceResult FileGetContentVersions(string id, out ContentVersionInfo[] contentVersionList);


        /// <summary>
        /// gets an URL to read the file content
        /// </summary>
        /// <param name="id">the file object id</param>
        /// <param name="version">the file content version (-1 for the most current version)</param>
        /// <param name="clientUrl">whether to generate a client URL (instead of an internal URL)</param>
        /// <param name="url">the URL</param>
        ServiceResult FileGetIceVaultUrlRead(string id, long version, bool clientUrl, out string url);

        /// <summary>
        /// Reads the full content of the current version of a file object in one call; for large
        /// files use FileReadContentPart.
        /// </summary>
        ServiceResult FileReadContent(string id, out byte[] content);

        /// <summary>
        /// reads a content version partially
        /// </summary>
        /// <param name="id">the file object id</param>
        /// <param name="version">the file content version (or -1 for the most current)</param>
        /// <param name="partOffset">the offset in bytes</param>
        /// <param name="partSize">the number of bytes</param>
        /// <param name="totalContentSize">the total content size in bytes</param>
        /// <param name="partContent">the content bytes</param>
        ServiceResult FileReadContentPart(string id, long version,
            long partOffset, int partSize, out int totalContentSize, out byte[] partContent);

        /// <summary>
        /// forces a filesystem based version file to be created for a remote file (test)
        /// </summary>
        /// <param name="folderId">the folder id</param>
        /// <param name="uploadId">the upload id</param>
        /// <param name="correlationId">the correlation id of this file content</param>
        /// <param name="partCount">the total number of parts</param>
        ServiceResult FileWriteContentPartComplete(string folderId, string uploadId, string correlationId, int partCount);

        /// <summary>
        /// writes a content version partially
        /// </summary>
        /// <param name="folderId">the folder id</param>
        /// <param name="uploadId">the upload id</param>
        /// <param name="correlationId">the correlation id of this file content</param>
        /// <param name="partNumber">the content part number</param>
        /// <param name="offset">the offset in bytes</param>
        /// <param name="content">the content bytes</param>
        ServiceResult FileWriteContentPartContinue(string folderId, string uploadId, string correlationId,
            int partNumber, long offset, byte[] content);

        /// <summary>
        /// begins writing the file content in multiple parts
        /// </summary>
        /// <param name="folderId">the folder id</param>
        /// <param name="vaultName">the vault name</param>
        /// <param name="fileSize">the total number of bytes to transfer (-1 if unknown)</param>
        /// <param name="fileHash">the 8-char hash code of the file (empty string if unknown)</param>
        /// <param name="uploadId">the upload id (only for client activity that corresponds to the upload)</param>
        /// <param name="correlationId">the correlation id of this file content</param>
        ServiceResult FileWriteContentPartStart(string folderId, string vaultName,
            long fileSize, string fileHash, out string uploadId, out string correlationId);

        /// <summary>
        /// creates a new file version or sets the content of the current version
        /// </summary>
        /// <param name="id">the file object id</param>
        /// <param name="uploadId">the upload id</param>
        /// <param name="description">the content version description</param>
        /// <param name="fileName">the file name</param>
        /// <param name="newFileVersion">whether to create a new content version</param>
        /// <param name="contentVersionInfo">the content version properties</param>
        ServiceResult FileWriteVersion(string id, string uploadId, string description,
            string fileName, bool newFileVersion, out ContentVersionInfo contentVersionInfo);


        // folder


        /// <summary>
        /// creates a new folder
        /// </summary>
        /// <param name="parentId">the parent folder id</param>
        /// <param name="name">the folder name</param>
        /// <param name="description">the description</param>
        /// <param name="id">the folder id</param>
        ServiceResult FolderCreate(string parentId, string name, string description, out string id);

        /// <summary>
        /// adds a folder key
        /// </summary>
        /// <param name="id">the folder id</param>
        /// <param name="key">the key</param>
        ServiceResult FolderCreateKey(string id, string key);

        /// <summary>
        /// removes a folder key
        /// </summary>
        /// <param name="id">the folder id</param>
        /// <param name="key">the key</param>
        ServiceResult FolderDeleteKey(string id, string key);

        /// <summary>
        /// destroys a folder and all its contents
        /// </summary>
        /// <param name="id">the folder id</param>
        ServiceResult FolderDestroy(string id);

        /// <summary>
        /// exports the folder information and a selection of folders,
        /// objects and file content in XML or zipped XML format
        /// </summary>
        /// <param name="id">the folder id</param>
        /// <param name="zipped">whether to return zipped content</param>
        /// <param name="folderStructure">whether to include the folder structure</param>        
        /// <param name="fileContent">whether to include the file content</param>        
        /// <param name="xmlContent">the xml data</param>
        /// <param name="exportUuids2Ids">a dictionary containing for each 'export-uuid' corresponding 'export-id'</param>
        ServiceResult FolderExportDataXml(string id, bool zipped, bool folderStructure,
            bool fileContent, out byte[] xmlContent, out Dictionary<string, string> exportUuids2Ids);

        /// <summary>
        /// gets folder information and all child folders information
        /// </summary>
        /// <param name="id">the folder id</param>
        /// <param name="folderInfo">the folder information</param>
        /// <param name="parentFolderInfo">the parent folder information</param>
        /// <param name="childFolderList">the list of all child folder information</param>
        ServiceResult FolderGetDetails(string id,
            out FolderInfoEx folderInfo, out FolderInfoEx parentFolderInfo,
            out FolderInfoEx[] childFolderList);

        /// <summary>
        /// gets folder information
        /// </summary>
        /// <param name="id">the folder id</param>
        /// <param name="folderInfo">the folder information</param>
        ServiceResult FolderGetInfo(string id, out FolderInfoEx folderInfo);

        /// <summary>
        /// gets folder information by one of the keys
        /// </summary>
        /// <param name="key">the key</param>
        /// <param name="folderInfo">the folder information</param>
        ServiceResult FolderGetInfoByKey(string key, out FolderInfoEx folderInfo);

        /// <summary>
        /// gets the folder key list
        /// </summary>
        /// <param name="id">the folder id</param>
        /// <param name="keyList">the key list</param>
        ServiceResult FolderGetKeyList(string id, out string[] keyList);

        /// <summary>
        /// gets the list of folders by key pattern
        /// </summary>
        /// <param name="keyPattern">the key pattern (wild cards '%'/'_')</param>
        /// <param name="folderInfoList">the list of all folder information</param>
        ServiceResult FolderGetListByKeyPattern(string keyPattern,
            out FolderInfoEx[] folderInfoList);

        /// <summary>
        /// gets all objects of a folder
        /// </summary>
        /// <param name="id">the folder id</param>
        /// <param name="objectList">the list of all object information</param>
        ServiceResult FolderGetObjects(string id, out ObjectInfoEx[] objectList);

        /// <summary>
        /// gets objects from a folder (unordered)
        /// </summary>
        /// <param name="id">the folder id</param>
        /// <param name="maxCount">the maximum number of returned objects</param>
        /// <param name="objectList">the objects (may be less than maxCount)</param>
        ServiceResult FolderGetSomeObjects(string id, int maxCount,
            out ObjectInfoEx[] objectList);

        /// <summary>
        /// imports the folder information and a selection of folders, objects
        /// and file content from XML format into an existing folder
        /// </summary>
        /// <param name="id">the folder id</param>
        /// <param name="vaultName">the file content vault</param>
        /// <param name="keysIncluded">whether folder and object keys
        /// will be imported or not (if selected)</param>
        /// <param name="xmlContent">the xml data</param>
        /// <param name="importUuids2Uuids">a dictionary containing for each 'import-uuid' corresponding 'repository-uuid'</param>
        ServiceResult FolderImportDataXml(string id, string vaultName, bool keysIncluded,
            byte[] xmlContent, Dictionary<string, string> importUuids2Uuids);

        /// <summary>
        /// continue a partial xml content transmission
        /// </summary>
        /// <param name="id">the folder id</param>
        /// <param name="uploadId">the upload id</param>
        /// <param name="sequenceNumber">the sequence number of the partial xml content, starting at 1</param>
        /// <param name="content">the xml content part</param>
        ServiceResult FolderImportDataXmlContentPartContinue(string id, string uploadId, int sequenceNumber,
            byte[] content);

        /// <summary>
        /// finish a partial xml content transmission and start importing the data
        /// </summary>
        /// <param name="id">the folder id</param>
        /// <param name="vaultName">the file content vault</param>
        /// <param name="keysIncluded">whether folder and object keys
        /// will be imported or not (if selected)</param>
        /// <param name="uploadId">the upload id</param>
        /// <param name="numberOfParts">the total number of parts that were transfered</param>
        /// <param name="importUuids2Uuids">a dictionary containing for each 'import-uuid' corresponding 'repository-uuid'</param>
        ServiceResult FolderImportDataXmlContentPartFinish(string id, string vaultName, bool keysIncluded,
            string uploadId, int numberOfParts, Dictionary<string, string> importUuids2Uuids);

        /// <summary>
        /// start a partial xml content transmission
        /// </summary>
        /// <param name="id">the folder id</param>
        /// <param name="uploadId">the upload id</param>
        ServiceResult FolderImportDataXmlContentPartStart(string id, out string uploadId);

        /// <summary>
        /// moves a folder to an other destination
        /// </summary>
        /// <param name="id">the folder id</param>
        /// <param name="parentFolderId">the new parent folder id</param>
        ServiceResult FolderMoveTo(string id, string parentFolderId);

        /// <summary>
        /// updates the folder information
        /// </summary>
        /// <param name="folderInfo">the new folder information</param>
        ServiceResult FolderUpdate(FolderInfoEx folderInfo);

        // GUI service (service SyncProject on Home ICs)

        /// <summary>
        /// gets a list of relationships by their id
        /// </summary>
        /// <param name="objectIdList">the object id list</param>
        /// <param name="relationshipIdList">the relationship id list</param>
        /// <param name="relationshipList">the list of all relationships</param>
        ServiceResult GuiServiceGetRelationships(string[] objectIdList,
            string[] relationshipIdList, out RelationshipInfo[] relationshipList);

        /// <summary>
        /// gets a list of data from a specific point of time, including objects, relationships,
        /// and names of deleted objects and relationships
        /// </summary>
        /// <param name="guiObjectList">the list of gui objects</param>
        /// <param name="guiRelationshipList">the list of gui relationships</param>        
        /// <param name="deletedObjectList">the list of names of deleted objects</param>
        /// <param name="deletedRelationshipList">the list of names of deleted relationships</param>
        /// <param name="objectList">the list of all objects</param>
        /// <param name="relationshipList">the list of all relationships</param>
        ServiceResult GuiServiceSyncData(string[] guiObjectList, string[] guiRelationshipList,
            out string[] deletedObjectList, out string[] deletedRelationshipList,
            out ObjectInfoEx[] objectList, out RelationshipInfo[] relationshipList);

        /// <summary>
        /// gets a list of model information from a specific point of time, including 
        /// object types, relationship types, packages, and names of deleted object types, 
        /// relationship types, and packages
        /// </summary>
        /// <param name="guiObjectTypeNameList">the list of gui object type names</param>
        /// <param name="guiRelationshipTypeNameList">the list of gui relationship type names</param>
        /// <param name="guiPackageNameList">the list of gui package names</param>    
        /// <param name="syncMode">the sync mode</param>
        /// <param name="deletedObjectTypeNameList">the list of object type names that are gui
        /// but no longer exist</param>
        /// <param name="deletedRelationshipTypeNameList">the list of relationship type names that are gui
        /// but no longer exist</param>
        /// <param name="deletedPackageNameList">the list of package names that are gui
        /// but no longer exist</param>
        /// <param name="objectTypeList">the list of object types</param>
        /// <param name="relationshipTypeList">the list of relationship types</param>
        ServiceResult GuiServiceSyncModel(string[] guiObjectTypeNameList,
            string[] guiRelationshipTypeNameList, string[] guiPackageNameList, SyncMode syncMode,
            out string[] deletedObjectTypeNameList, out string[] deletedRelationshipTypeNameList,
            out string[] deletedPackageNameList,
            out ObjTypeDetails[] objectTypeList, out RelTypeDetails[] relationshipTypeList);

        /// <summary>
        /// gets a list of data from a specific point of time, including objects, relationships,
        /// and names of deleted objects and relationships
        /// </summary>
        /// <param name="objectIdList">the list of gui object ids (null = don't check for deleted objects / do not provide a list of all objects)</param>
        /// <param name="relationshipIdList">the list of gui relationship ids (null = don't check for 
        /// deleted relationships / provide only objects and no relationships)</param>
        /// <param name="deletedObjectIdList">the list of ids of deleted objects</param>
        /// <param name="deletedRelationshipIdList">the list of ids of deleted relationships</param>
        ServiceResult GuiServiceSyncObjectsAndRelationships(string[] objectIdList,
            string[] relationshipIdList, out string[] deletedObjectIdList,
            out string[] deletedRelationshipIdList);

        // number range

        /// <summary>
        /// creates a new number range
        /// </summary>
        /// <param name="name">the number range name</param>
        /// <param name="displayName">the display name</param>
        /// <param name="description">the description</param>
        /// <param name="minValue">the minimum value</param>
        /// <param name="maxValue">the maximum value</param>
        /// <param name="id">the id of the number range</param>
        ServiceResult NumberRangeCreate(string name, string displayName,
            string description, long minValue, long maxValue, out string id);

        /// <summary>
        /// destroys a number range
        /// </summary>
        /// <param name="id">the id of the number range</param>
        ServiceResult NumberRangeDelete(string id); 

        /// <summary>
        /// retreives the number range information
        /// </summary>
        /// <param name="id">the id of the number range</param>
        /// <param name="numberRangeInfo">the number range information</param>
        ServiceResult NumberRangeGetInfo(string id,
            out NumberRangeInfo numberRangeInfo);

        /// <summary>
        /// retreives the number range list
        /// </summary>
        /// <param name="numberRangeList">the number range list</param>
        ServiceResult NumberRangeGetList(out NumberRangeInfo[] numberRangeList);

        /// <summary>
        /// retreives the next number range value block
        /// </summary>
        /// <param name="id">the id of the number range</param>
        /// <param name="blockSize">the requested number of values
        /// to be reserved</param>
        /// <param name="value">the new number range value</param>
        ServiceResult NumberRangeGetNextValueBlock(string id,
            int blockSize, out long value);

        /// <summary>
        /// retreives a preview of the next value(s)
        /// </summary>
        /// <param name="ids">the number range ids</param>
        /// <param name="previewValues">the preview values</param>
        ServiceResult NumberRangeGetNextValuePreviews(string[] ids,
            out long[] previewValues);

        /// <summary>
        /// resets the number range value
        /// </summary>
        /// <param name="id">the id of the number range</param>
        ServiceResult NumberRangeReset(string id);

        /// <summary>
        /// updates number range properties
        /// </summary>
        /// <param name="numberRangeInfo">the new number range information</param>
        ServiceResult NumberRangeUpdate(NumberRangeInfo numberRangeInfo);


        // object attrb def



        /// <summary>
        /// check if attribute is indexed
        /// </summary>
        /// <param name="id">the id of the attribute definition</param>
        /// <param name="indexed">whether the attribute is indexed</param>
        ServiceResult ObjAttrDefGetIndexed(string id, out bool indexed);


        /// <summary>
        /// set indexed flag of object attribute used by full
        /// text query
        /// </summary>
        /// <param name="id">the id of the attribue definition</param>
        /// <param name="indexed">the attibute indexed flag</param>
        ServiceResult ObjAttrDefSetIndexed(string id, bool indexed);


        // object



        /// <summary>
        /// changes the type of an existing object
        /// </summary>
        /// <param name="id">the object id</param>
        /// <param name="objTypeId">the new object type id</param>
        ServiceResult ObjectChangeObjType(string id, string objTypeId);

        /// <summary>
        /// creates a new object
        /// </summary>
        /// <param name="folderId">the parent folder id</param>
        /// <param name="name">the object name</param>
        /// <param name="description">the description</param>
        /// <param name="objTypeId">the object type id</param>
        /// <param name="objectInfo">the object information</param>
        ServiceResult ObjectCreate(string folderId, string name,
            string description, string objTypeId, out ObjectInfoEx objectInfo);

        /// <summary>
        /// adds an object key
        /// </summary>
        /// <param name="id">the object id</param>
        /// <param name="key">the key</param>
        ServiceResult ObjectCreateKey(string id, string key);

        /// <summary>
        /// removes an object key
        /// </summary>
        /// <param name="id">the object id</param>
        /// <param name="key">the key</param>
        ServiceResult ObjectDeleteKey(string id, string key);

        /// <summary>
        /// destroys an object and all its relationships
        /// </summary>
        /// <param name="id">the object id</param>
        ServiceResult ObjectDestroy(string id);

        /// <summary>
        /// exports the object information and in XML format
        /// </summary>
        /// <param name="id">the object id</param>
        /// <param name="xmlContent">the xml data</param>
        ServiceResult ObjectExportDataXml(string id, out byte[] xmlContent);

        /// <summary>
        /// gets objectt information and its attribute and 
        /// relationship attribute values and relationships
        /// </summary>
        /// <param name="id">the object id</param>
        /// <param name="objectDetail">the object information and 
        ///attribute value and relationship information</param>
        ServiceResult ObjectGetDetails(string id, out ObjectDetail objectDetail);

        /// <summary>
        /// gets information about an object
        /// </summary>
        /// <param name="id">the object id</param>
        /// <param name="objectInfo">the object information</param>
        ServiceResult ObjectGetInfo(string id, out ObjectInfoEx objectInfo);

        /// <summary>
        /// gets information about an object by one of its keys
        /// </summary>
        /// <param name="key">the key</param>
        /// <param name="objectInfo">the object information</param>
        ServiceResult ObjectGetInfoByKey(string key, out ObjectInfoEx objectInfo);

        /// <summary>
        /// gets the object key list
        /// </summary>
        /// <param name="id">the object id</param>
        /// <param name="keyList">the key list</param>
        ServiceResult ObjectGetKeyList(string id, out string[] keyList);

        /// <summary>
        /// gets lock flag by object id
        /// </summary>
        /// <param name="id">the object id</param>
        /// <param name="isLocked">the read lock flag</param>
        /// <param name="lockedBy">the locking user</param>
        /// <param name="lockedOn">the date/time of locking</param>
        ServiceResult ObjectGetLock(string id, out bool isLocked,
            out string lockedBy, out string lockedOn);

        /// <summary>
        /// gets all policies, this object is analysed with
        /// </summary>
        /// <param name="id">the object id</param>
        /// <param name="policies">the list of policies</param>
        ServiceResult ObjectGetPolicies(string id, out PolicyInfo[] policies);

        /// <summary>
        /// gets the object relationship list
        /// </summary>
        /// <param name="id">the object id</param>
        /// <param name="relTypeId">the id of the filter relationship type
        /// (null for no filter)</param>
        /// <param name="relDirection">the search direction</param>
        /// <param name="relationshipInfoList">the list of relationship
        /// information</param>
        ServiceResult ObjectGetRelationships(string id, string relTypeId, RelDirection
            relDirection, out RelationshipInfo[] relationshipInfoList);     


        /// <summary>
        /// gets the object table attribute values
        /// </summary>
        /// <param name="id">the object id</param>
        /// <param name="tableAttrValues">the attribute values</param>
        ServiceResult ObjectGetTableAttrValues(string id,
            out TableAttrValueRowInfo[] tableAttrValues);


        /// <summary>
        /// lock the object for writing
        /// </summary>
        /// <param name="id">the object id</param>
        ServiceResult ObjectLock(string id);


        /// <summary>
        /// moves an object to an other destination
        /// </summary>
        /// <param name="id">the object id</param>
        /// <param name="folderId">the new folder id</param>
        ServiceResult ObjectMoveTo(string id, string folderId);


        /// <summary>
        /// sets  the order of a set of relationships
        /// </summary>
        /// <param name="id">the object id</param>
        /// <param name="relTypeId">the relationship type id</param>
        /// <param name="relDirection">the relationship direction</param>
        /// <param name="orderesRelationshipIds">the relationship ids
        /// in the desired order</param>
        ServiceResult ObjectOrderRelationships(string id, string relTypeId,
            RelDirection relDirection, string[] orderesRelationshipIds);


        /// <summary>
        /// sets attribute values
        /// </summary>
        /// <param name="id">the object id</param>
        /// <param name="attrValueList">the new attribute values</param>
        ServiceResult ObjectSetAttrValues(string id,
            AttrValueInfo[] attrValueList);

        /// <summary>
        /// sets the object table attribute values
        /// </summary>
        /// <param name="id">the object id</param>
        /// <param name="tableAttrValues">the attribute values</param>
        ServiceResult ObjectSetTableAttrValues(string id,
            TableAttrValueRowInfo[] tableAttrValues);

        /// <summary>
        /// unlock the object for writing
        /// </summary>
        /// <param name="id">the object id</param>
        ServiceResult ObjectUnLock(string id);

        /// <summary>
        /// updates object properties
        /// </summary>
        /// <param name="objectInfo">the new object information</param>
        ServiceResult ObjectUpdate(ObjectInfoEx objectInfo);


        // object type


        /// <summary>
        /// adds a object type supertype
        /// </summary>
        /// <param name="id">the object type id</param>
        /// <param name="supertypeId">the new supertype id</param>
        ServiceResult ObjTypeAddSupertype(string id, string supertypeId);

        /// <summary>
        /// creates a new object type
        /// </summary>
        /// <param name="name">the object type name</param>
        /// <param name="displayName">the display name</param>
        /// <param name="description">the description</param>
        /// <param name="_abstract">whether this object type is abstract</param>
        /// <param name="bulk">whether this object type has bulk storage</param>
        /// <param name="packageId">the package id</param>
        /// <param name="objTypeInfo">the id of the object type</param>
        ServiceResult ObjTypeCreate(string name, string displayName,
            string description, bool _abstract, bool bulk,
            string packageId, out ObjTypeInfo objTypeInfo);


        /// <summary>
        /// creates a new annotation
        /// </summary>
        /// <param name="annotationTypeId">the annotation type id</param>
        /// <param name="targetType">the type of the annotated item</param>
        /// <param name="targetId">the item id</param>
        /// <param name="name">the annotation name</param>
        /// <param name="description">the annotation description</param>
        /// <param name="packageId">the package id</param>
        /// <param name="createdAnnotation">the created annotation</param>
        ServiceResult ObjTypeCreateAnnotation(string annotationTypeId,
            AnnotationTargetType targetType, string targetId, string name,
            string description, string packageId, out AnnotationInfo createdAnnotation);

        /// <summary>
        /// adds an object type attribute definition
        /// </summary>
        /// <param name="id">the object type id</param>
        /// <param name="attrDefName">the attribute name</param>
        /// <param name="attrDefDisplayName">the display name</param>
        /// <param name="attrDefDescription">the description</param>
        /// <param name="attrDefStorageType">the attribute storage type</param>
        /// <param name="attrTypeId">the type of the attribute</param>
        /// <param name="attrDefId">the attribute definition id</param>
        ServiceResult ObjTypeCreateAttrDef(string id, string attrDefName,
            string attrDefDisplayName, string attrDefDescription,
            AttrStorageType attrDefStorageType, string attrTypeId, out string attrDefId);

        /// <summary>
        /// destroys an object type
        /// </summary>
        /// <param name="id">the object type id</param>
        ServiceResult ObjTypeDestroy(string id);

        /// <summary>
        /// gets a list of all compatible relationship types between this
        /// object type and other object types
        /// </summary>
        /// <param name="id">the object type id</param>
        /// <param name="relDirection">the search direction</param>
        /// <param name="relTypeList">the list of all compatible relationship types</param>
        ServiceResult ObjTypeGetConnectableObjTypes(string id,
            RelDirection relDirection, out RelTypeInfo[] relTypeList);

        /// <summary>
        /// gets the object type information, the information about
        /// all supertypes, all subtypes and all attribute definitions
        /// </summary>
        /// <param name="id">the object type id</param>
        /// <param name="inherited">whether to include inherited attribute definitions</param>
        /// <param name="objTypeInfo">the object type information</param>
        /// <param name="supertypesList">the list of all supertype information</param>
        /// <param name="subtypesList">the list of all subtype information</param>
        /// <param name="attrDefList">the list of attribute definition information</param>
        ServiceResult ObjTypeGetDetails(string id, bool inherited,
            out ObjTypeInfo objTypeInfo, out ObjTypeInfo[] supertypesList,
            out ObjTypeInfo[] subtypesList, out AttrDefInfo[] attrDefList);

        /// <summary>
        /// returns whether an object type is extended
        /// </summary>
        /// <param name="id">the id</param>
        /// <param name="extended">is the object type extended</param>
        ServiceResult ObjTypeGetExtended(string id, out bool extended);

        /// <summary>
        /// gets information about an object type
        /// </summary>
        /// <param name="id">the object type id</param>
        /// <param name="objTypeInfo">the object type information</param>
        ServiceResult ObjTypeGetInfo(string id, out ObjTypeInfo objTypeInfo);

        /// <summary>
        /// gets information about an object type
        /// </summary>
        /// <param name="name">the object type name</param>
        /// <param name="objTypeInfo">the object type information</param>
        ServiceResult ObjTypeGetInfoByName(string name, out ObjTypeInfo objTypeInfo);

        /// <summary>
        /// gets a list of all compatible relationship types for an
        /// object type
        /// </summary>
        /// <param name="id">the object type id</param>
        /// <param name="relDirection">the search direction</param>
        /// <param name="inherited">whether to include inherited relationship types</param>
        /// <param name="relTypeList">the list of all compatible relationship types</param>
        ServiceResult ObjTypeGetRoles(string id, RelDirection relDirection, bool inherited,
            out RelTypeInfo[] relTypeList);

        /// <summary>
        /// moves an attribute definition to an other object type
        /// </summary>
        /// <param name="attrDefId">the attribute definition id</param>
        /// <param name="targetObjTypeId">the target object type id</param>
        ServiceResult ObjTypeMoveAttrDef(string attrDefId, string targetObjTypeId);

        /// <summary>
        /// moves an object type to an other package
        /// </summary>
        /// <param name="id">the object type id</param>
        /// <param name="packageId">the package id</param>
        ServiceResult ObjTypeMoveTo(string id, string packageId);

        /// <summary>
        /// removes an attribute definition
        /// </summary>
        /// <param name="id">the object type id</param>
        /// <param name="attrDefId">the attribute definition id</param>
        ServiceResult ObjTypeRemoveAttrDef(string id, string attrDefId);

        /// <summary>
        /// removes an object type supertype
        /// </summary>
        /// <param name="id">the object type id</param>
        /// <param name="supertypeId">the supertype id</param>
        ServiceResult ObjTypeRemoveSupertype(string id, string supertypeId);


        /// <summary>
        /// sets the order of a set of attribute definitions
        /// </summary>
        /// <param name="id">the object type id</param>
        /// <param name="attrDefIds">the attribute definition ids
        /// in the desired order</param>
        ServiceResult ObjTypeSetAttrDefIndices(string id, string[] attrDefIds);

        /// <summary>
        /// sets whether the object type is extended by other object types
        /// </summary>
        /// <param name="id">the id of the object type</param>
        /// <param name="extended">whether the object type is extended</param>
        ServiceResult ObjTypeSetExtended(string id, bool extended);


        /// <summary>
        /// updates object type properties
        /// </summary>
        /// <param name="objTypeInfo">the new object type information</param>
        ServiceResult ObjTypeUpdate(ObjTypeInfo objTypeInfo);

        /// <summary>
        /// updates an object type attribute definition
        /// </summary>
        /// <param name="id">the object type id</param>
        /// <param name="attrDefId">the attribute definition id</param>
        /// <param name="attrDefName">the attribute name</param>
        /// <param name="attrDefDisplayName">the attribute display name</param>
        /// <param name="attrDefDescription">the attribute description</param>
        /// <param name="attrDefStorageType">the attribute storage type</param>
        ServiceResult ObjTypeUpdateAttrDef(string id, string attrDefId,
            string attrDefName, string attrDefDisplayName,
            string attrDefDescription, AttrStorageType attrDefStorageType);


        // package


        /// <summary>
        /// adds a package dependency
        /// </summary>
        /// <param name="id">the package id</param>
        /// <param name="toPackageId">the package id to depend on</param>
        ServiceResult PackageAddDependency(string id, string toPackageId);

        /// <summary>
        /// creates a new package
        /// </summary>
        /// <param name="name">the name of the package</param>
        /// <param name="displayName">the displayed name of the package</param>
        /// <param name="description">the description</param>
        /// <param name="version">the package version number</param>
        /// <param name="id">the id of the created package</param>
        ServiceResult PackageCreate(string name, string displayName,
            string description, string version, out string id);

        /// <summary>
        /// deletes a package
        /// </summary>
        /// <param name="id">the package id</param>
        ServiceResult PackageDestroy(string id);


        /// <summary>
        /// exports the package information in Xml format
        /// </summary>
        /// <param name="id">the package id</param>
        /// <param name="xmlContent">the xml data</param>
        ServiceResult PackageExportXml(string id, out byte[] xmlContent);

        /// <summary>
        /// gets all annotations belonging to the package
        /// </summary>
        /// <param name="packageId">the package id</param>
        /// <param name="annotations">the list of all annotation objects</param>
        ServiceResult PackageGetAnnotationObjects(string packageId,
                out AnnotationInfo[] annotations);

        /// <summary>
        /// gets all attribute types of the package
        /// </summary>
        /// <param name="id">the package id</param>
        /// <param name="attrTypeList">the attribute type list</param>
        ServiceResult PackageGetAttrTypes(string id,
            out AttrTypeInfo[] attrTypeList);

        /// <summary>
        /// gets the list of all used packages of a package
        /// </summary>
        /// <param name="id">the package id</param>
        /// <param name="dependencies">the list of all dependent packages</param>
        ServiceResult PackageGetDependencies(string id, out PackageInfo[] dependencies);


        /// <summary>
        /// gets the list of all packages using this package
        /// </summary>
        /// <param name="id">the package id</param>
        /// <param name="dependentPackages">the list of all dependent packages</param>
        ServiceResult PackageGetDependentPackages(string id, out PackageInfo[] dependentPackages);


        /// <summary>
        /// gets information about a package
        /// </summary>
        /// <param name="id">the package id</param>
        /// <param name="packageInfo">the package information</param>
        ServiceResult PackageGetInfo(string id, out PackageInfo packageInfo);


        /// <summary>
        /// gets information about a package
        /// </summary>
        /// <param name="name">the package name</param>
        /// <param name="packageInfo">the package information</param>
        ServiceResult PackageGetInfoByName(string name, out PackageInfo packageInfo);


        /// <summary>
        /// gets a list of all packages
        /// </summary>
        /// <param name="packageList">the package list</param>
        ServiceResult PackageGetList(out PackageInfo[] packageList);


        /// <summary>
        /// gets all object types of the package
        /// </summary>
        /// <param name="id">the package id</param>
        /// <param name="objTypeList">the object type list</param>
        ServiceResult PackageGetObjTypes(string id,
            out ObjTypeInfo[] objTypeList);

        /// <summary>
        /// gets all relationship types of the package
        /// </summary>
        /// <param name="id">the package id</param>
        /// <param name="relTypeList">the relationship type list</param>
        ServiceResult PackageGetRelTypes(string id, out RelTypeInfo[] relTypeList);


        /// <summary>
        /// imports a package from xml
        /// </summary>
        /// <param name="xmlContent">the xml description
        /// of the package</param>
        /// <param name="updatePackage">if false, nothing will be changed, if true
        /// the model will be imported.</param>
        /// <param name="useAnalysis">true indicates, that the xmlContent is
        /// analysed before importing, false means directly importing</param>
        /// <param name="allowMainTypeTravel">true: it is allowed to move attributes
        /// around, false: changes of attribute location results in an error</param>
        /// <param name="allowAttributeTravel">true: it is allowed that
        /// main junction types are revealed during the import process</param>
        ServiceResult PackageImportXml(byte[] xmlContent,
            bool updatePackage, bool useAnalysis, bool allowMainTypeTravel,
            bool allowAttributeTravel);


        /// <summary>
        /// checks whether a package is dependent from an other package
        /// 
        /// deprecated: will be removed in next version
        /// </summary>
        /// <param name="id">the package od</param>
        /// <param name="dependency">the package id to depend on</param>
        /// <param name="isDependent">whether the package is dependent from the package</param>
        ServiceResult PackageIsDependentOnPackage(string id, string dependency, out bool isDependent);


        /// <summary>
        /// test for the next update step. Every change in the project definition
        /// will be revealed
        /// </summary>
        /// <param name="xmlContent">the project definition</param>
        /// <param name="useAnalysis">use analysis of old states</param>
        /// <param name="allowMainTypeTravel">allow main junction types to be revealed</param>
        /// <param name="allowAttributeTravel">allow attributes to be moved around</param>
        /// <param name="htmlReport">the result of the test</param>
        ServiceResult PackagePreviewUpdateStep(byte[] xmlContent,
            bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel,
            out byte[] htmlReport);

        /// <summary>
        /// test for the next update step. Every change in the project definition
        /// will be revealed
        /// </summary>
        /// <param name="xmlContent">the project definition</param>
        /// <param name="useAnalysis">use analysis of old states</param>
        /// <param name="allowMainTypeTravel">allow main junction types to be revealed</param>
        /// <param name="allowAttributeTravel">allow attributes to be moved around</param>
        /// <param name="report">the result of the test (list of HTML strings)</param>
        ServiceResult PackagePreviewUpdateStepEx(byte[] xmlContent,
            bool useAnalysis, bool allowMainTypeTravel, bool allowAttributeTravel,
            out ModelUpdateReportLineInfo[] report);

        /// <summary>
        /// starts preview functionality
        /// if successfull is studio enters the read-lock state
        /// during preview all requests from other users will result
        /// in an error. Packages cannot be changed.
        /// </summary>
        /// <param name="xmlContent">the xml description
        /// of the package</param>
        /// <param name="useAnalysis">true indicates, that the xmlContent is
        /// analysed before importing, false means directly importing</param>
        /// <param name="allowMainTypeTravel">true: it is allowed to move attributes
        /// around, false: changes of attribute location results in an error</param>
        /// <param name="allowAttributeTravel">true: it is allowed that
        /// main junction types are revealed during the import process</param>
        /// <param name="htmlReport">the html preview report</param>
        ServiceResult PackagePreviewXml(byte[] xmlContent, bool useAnalysis, bool allowMainTypeTravel,
            bool allowAttributeTravel, out byte[] htmlReport);

        /// <summary>
        /// starts preview functionality
        /// if successfull is studio enters the read-lock state
        /// during preview all requests from other users will result
        /// in an error. Packages cannot be changed.
        /// </summary>
        /// <param name="xmlContent">the xml description
        /// of the package</param>
        /// <param name="useAnalysis">true indicates, that the xmlContent is
        /// analysed before importing, false means directly importing</param>
        /// <param name="allowMainTypeTravel">true: it is allowed to move attributes
        /// around, false: changes of attribute location results in an error</param>
        /// <param name="allowAttributeTravel">true: it is allowed that
        /// main junction types are revealed during the import process</param>
        /// <param name="report">the preview report (a list of HTML strings)</param>
        ServiceResult PackagePreviewXmlEx(byte[] xmlContent, bool useAnalysis, bool allowMainTypeTravel,
            bool allowAttributeTravel, out ModelUpdateReportLineInfo[] report);


        /// <summary>
        /// removes a package dependency
        /// </summary>
        /// <param name="id">the package id</param>
        /// <param name="toPackageId">the package to not to depend on</param>
        ServiceResult PackageRemoveDependency(string id, string toPackageId);


        /// <summary>
        /// updates package properties
        /// </summary>
        /// <param name="packageInfo">the new package information</param>
        ServiceResult PackageUpdate(PackageInfo packageInfo);


        // party


        /// <summary>
        /// changes username password
        /// </summary>
        /// <param name="id">the party id</param>
        /// <param name="password">the new password</param>
        /// <param name="noPassword">if true password will be deleted</param>
        ServiceResult PartyChangePwd(string id, string password, bool noPassword);

        /// <summary>
        /// creates a new party (user or group)
        /// </summary>
        /// <param name="name">the name</param>
        /// <param name="partyType">the party type (user/group)</param>
        /// <param name="description">the description</param>
        /// <param name="password">the password (users only)</param>
        /// <param name="isInactive">if true this party is
        ///  deactivated </param>
        /// <param name="noPassword">if true password will be
        /// checked at login, only users</param>
        /// <param name="externalId">a unique string for
        /// external login</param>
        /// <param name="id">the created party id</param>
        ServiceResult PartyCreate(string name, PartyType partyType,
            string description, string password, bool noPassword,
            string externalId, bool isInactive, out string id);

        /// <summary>
        /// deletes a party
        /// </summary>
        /// <param name="id">the party id</param>
        ServiceResult PartyDelete(string id);


        /// <summary>
        /// gets information about a party
        /// </summary>
        /// <param name="id">the party id</param>
        /// <param name="partyInfo">the party information</param>
        ServiceResult PartyGetInfo(string id, out PartyInfo partyInfo);

        /// <summary>
        /// gets information about a party
        /// </summary>
        /// <param name="name">the party name</param>
        /// <param name="partyInfo">the party information</param>
        ServiceResult PartyGetInfoByName(string name, out PartyInfo partyInfo);


        /// <summary>
        /// gets a list of all parties
        /// </summary>
        /// <param name="queryRole">the filter</param>
        /// <param name="partyId">filter result by involving another party</param>
        /// <param name="partyInfo">the list of all parties</param>
        ServiceResult PartyGetList(PartyRole queryRole, string partyId,
            out PartyInfo[] partyInfo);


        /// <summary>
        /// includes other parties to a group
        /// </summary>
        /// <param name="includingPartyId">the including party id</param>
        /// <param name="includedPartyId">the included party id</param>
        ServiceResult PartyInclude(string includingPartyId,
            string includedPartyId);


        /// <summary>
        /// removes the include relationship between group and user
        /// </summary>
        /// <param name="includingPartyId">the including party id</param>
        /// <param name="includedPartyId">the included party id</param>
        ServiceResult PartyRemove(string includingPartyId,
            string includedPartyId);


        /// <summary>
        /// updates party properties
        /// </summary>
        /// <param name="partyInfo">the new party information</param>
        ServiceResult PartyUpdate(PartyInfo partyInfo);


        /// <summary>
        /// answers a simple ping
        /// </summary>
        ServiceResult Ping();


        /// <summary>
        /// assigns an object to a policy
        /// </summary>
        /// <param name="policyId">the policy id</param>
        /// <param name="objectId">the object id</param>
        ServiceResult PolicyAddObject(string policyId, string objectId);


        /// <summary>
        /// creates a new policy class
        /// </summary>
        /// <param name="name">the policy class name</param>
        /// <param name="displayName">the display name</param>
        /// <param name="description">the description</param>
        /// <param name="id">the policy class id</param>
        ServiceResult PolicyClassCreate(string name, string displayName,
                    string description, out string id);


        /// <summary>
        /// deletes a policy class
        /// </summary>
        /// <param name="id">the policy class id</param>
        ServiceResult PolicyClassDestroy(string id);


        /// <summary>
        /// gets information about a policy class
        /// </summary>
        /// <param name="id">the policy class id</param>
        /// <param name="policyClass">the policy class information</param>
        ServiceResult PolicyClassGetById(string id, out PolicyClassInfo policyClass);


        /// <summary>
        /// gets all policy classes
        /// </summary>
        /// <param name="policyClassList">the list of policy classes</param>
        ServiceResult PolicyClassGetList(out PolicyClassInfo[] policyClassList);


        /// <summary>
        /// gets all policies of a policy class
        /// </summary>
        /// <param name="id">the policy class id</param>
        /// <param name="policyList">the list of policies
        /// of this policy class</param>
        ServiceResult PolicyClassGetPolicies(string id,
            out PolicyInfo[] policyList);


        /// <summary>
        /// updates policy class properties
        /// </summary>
        /// <param name="id">the policy class id</param>
        /// <param name="policyClassUpdate">the new properties</param>
        ServiceResult PolicyClassUpdate(string id, PolicyClassInfo policyClassUpdate);


        /// <summary>
        /// creates a new policy
        /// </summary>
        /// <param name="name">the policy name</param>
        /// <param name="description">the description</param>
        /// <param name="policyClassId">the policy class id</param>
        /// <param name="id">the policy id</param>
        ServiceResult PolicyCreate(string name, string description,
            string policyClassId, out string id);


        /// <summary>
        /// deletes a policy
        /// </summary>
        /// <param name="id">the policy id</param>
        ServiceResult PolicyDestroy(string id);


        /// <summary>
        /// gets information about a policy
        /// </summary>
        /// <param name="id">the policy id</param>
        /// <param name="policy">the policy information</param>
        ServiceResult PolicyGetById(string id, out PolicyInfo policy);


        /// <summary>
        /// gets information of all policies
        /// </summary>
        /// <param name="policyList">the list of all policies</param>
        ServiceResult PolicyGetList(out PolicyInfo[] policyList);


        /// <summary>
        /// gets assigned objects
        /// </summary>
        /// <param name="id">the policy id</param>
        /// <param name="maxCount">maximum number of returned objects</param>
        /// <param name="objectList">the object information</param>
        /// <param name="totalCount">total number of objects (-1 if unknown)</param>
        ServiceResult PolicyGetObjects(string id, int maxCount,
            out ObjectInfoEx[] objectList, out int totalCount);


        /// <summary>
        /// resets a policy assignment
        /// </summary>
        /// <param name="policyId">the policy id</param>
        /// <param name="objectId">the object id</param>
        ServiceResult PolicyRemoveObject(string policyId, string objectId);

        /// <summary>
        /// updates policy properties
        /// </summary>
        /// <param name="id">the policy id</param>
        /// <param name="policyUpdate">the new properties</param>
        ServiceResult PolicyUpdate(string id, PolicyInfo policyUpdate);


        /// <summary>
        /// answers a simple ping, returns "Pong"
        /// </summary>
        /// <param name="message">the returned message</param>
        ServiceResult Pong(out string message);


        /// <summary>
        /// creates a new profile
        /// </summary>
        /// <param name="name">the name of the profile</param>
        /// <param name="description">the description</param>
        /// <param name="id">the id of the created profile</param>
        ServiceResult ProfileCreate(string name, string description,
            out string id);


        /// <summary>
        /// deletes a profile
        /// </summary>
        /// <param name="id">the profile id</param>
        ServiceResult ProfileDestroy(string id);


        /// <summary>
        /// gets all profiles
        /// </summary>
        /// <param name="profileList">the profile list</param>
        ServiceResult ProfileGetList(out ProfileInfo[] profileList);


        /// <summary>
        /// updates profile properties
        /// </summary>
        /// <param name="profileInfo">the new profile information</param>
        ServiceResult ProfileUpdate(ProfileInfo profileInfo);


        // qualification


        /// <summary>
        /// creates a new qualification
        /// </summary>
        /// <param name="name">the qualification name</param>
        /// <param name="displayName">the display name</param>
        /// <param name="description">the description</param>
        /// <param name="id">the id of the created qualification</param>
        ServiceResult QualificationCreate(string name, string displayName,
            string description, out string id);


        /// <summary>
        /// destroys a qualification
        /// </summary>
        /// <param name="id">the qualification id</param>
        ServiceResult QualificationDestroy(string id);


        /// <summary>
        /// gets a list of all qualification assignments
        /// </summary>
        /// <param name="authItemType">the type of the item
        /// for which to read all qualification assignments</param>
        /// <param name="id">the id of the item for which to read all
        /// qalification assignments</param>
        /// <param name="qualificationEntryList">the list of all
        /// qualification assignments</param>
        ServiceResult QualificationGetAssignments(AuthorizedItemType authItemType, string id,
            out QualificationAssignmentInfo[] qualificationEntryList);


        /// <summary>
        /// gets all available qualifications
        /// </summary>
            /// <param name="qualificationList">the list of qualifications</param>
        ServiceResult QualificationGetList(out QualificationInfo[] qualificationList);


        /// <summary>
        /// removes a qualification assignment
        /// </summary>
        /// <param name="qualificationName">the qualification name</param>   
        /// <param name="authItemType">the type of the item for
        /// which to remove a qualification assignment</param>  
        /// <param name="id">the id of the item for which to
        /// remove a qualification assignment</param>
        /// <param name="partyName">the party name to remove
        /// the qualification assignment from</param>
        /// <param name="propagateToSubItems">whether to propagate the remove
        /// operation to all contained structures</param>
        ServiceResult QualificationRemoveAssignment(string qualificationName, AuthorizedItemType authItemType,
            string id, string partyName, bool propagateToSubItems);


        /// <summary>
        /// adds a qualification assignment
        /// </summary>
        /// <param name="qualificationName">the qualification name</param>        
        /// <param name="authItemType">the type of the item for
        /// which to add a qualification assignment</param>   
        /// <param name="id">the id of the item for which to
        /// add a qualification assignment</param>
        /// <param name="partyName">the party name to add
        /// the qualification assignment to</param>
        /// <param name="propagateToSubItems">whether to propagate the add
        /// operation to all contained structures</param>
        ServiceResult QualificationSetAssignment(string qualificationName, AuthorizedItemType authItemType,
            string id, string partyName, bool propagateToSubItems);


        /// <summary>
        /// sets qualification properties
        /// </summary>
        /// <param name="qualificationInfo">the qualification information</param>
        ServiceResult QualificationUpdate(QualificationInfo qualificationInfo);


        // relationship


        /// <summary>
        /// creates a new relationship between two objects
        /// </summary>
        /// <param name="relTypeId">the relationship type id</param>
        /// <param name="objectFromId">the object id for this end of the relationship</param>
        /// <param name="objectToId">the object id for the other end of the relationship</param>
        /// <param name="relationshipInfo">the newly created relationship</param>
        ServiceResult RelationshipCreate(string relTypeId, string objectFromId,
            string objectToId, out RelationshipInfo relationshipInfo);


        /// <summary>
        /// destroys a relationship between two objects
        /// </summary>
        /// <param name="id">the relationship id</param>
        ServiceResult RelationshipDestroy(string id);


        /// <summary>
        /// gets attribute values
        /// </summary>
        /// <param name="id">the id of the relationship</param>
        /// <param name="attrValueList">the list of attribute values</param>
        ServiceResult RelationshipGetAttrValues(string id,
            out AttrValueInfo[] attrValueList);


        /// <summary>
        /// gets information about a relationship
        /// </summary>
        /// <param name="id">the id of the relationship</param>
        /// <param name="relationshipInfo">the relatiobship information</param>
        ServiceResult RelationshipGetInfo(string id,
            out RelationshipInfo relationshipInfo);


        /// <summary>
        /// sets attribute values
        /// </summary>
        /// <param name="id">the id of the relationship</param>
        /// <param name="attrValueList">the new attribute values</param>
        ServiceResult RelationshipSetAttrValues(string id,
            AttrValueInfo[] attrValueList);


        /// <summary>
        /// updates relationship properties
        /// </summary>
        /// <param name="relationshipInfo">the new relationship information</param>
        ServiceResult RelationshipUpdate(RelationshipInfo relationshipInfo);


        // relationship attribute def


        /// <summary>
        /// change the type of a relationship attribute definition
        /// </summary>
        /// <param name="relAttrDefId">the attribute definition id</param>
        /// <param name="attrTypeId">the new attribute type id</param>
        ServiceResult RelAttrDefChangeAttrType(string relAttrDefId,
            string attrTypeId);

        /// <summary>
        /// gets information about an attribute definition of a relationship
        /// </summary>
        /// <param name="relAttrDefId">the attribute definition id</param>
        /// <param name="relAttrDefInfo">the attribute definition information</param>
        ServiceResult RelAttrDefGetInfo(string relAttrDefId,
            out RelAttrDefInfo relAttrDefInfo);

        /// <summary>
        /// check if relationship attribute is indexed
        /// </summary>
        /// <param name="id">the id of the relationship attribute definition</param>
        /// <param name="indexed">whether the relationship attribute is indexed</param>
        ServiceResult RelAttrDefGetIndexed(string id, out bool indexed);


        /// <summary>
        /// set indexed flag of relationship attribute used by full
        /// text query
        /// </summary>
        /// <param name="id">the id of the relationship attribue definition</param>
        /// <param name="indexed">the relationship attibute indexed flag</param>
        ServiceResult RelAttrDefSetIndexed(string id, bool indexed);


        // relationship type


        /// <summary>
        /// Adds an additional object to this role of the relationship.
        /// </summary>
        /// <param name="id">the relationship type id</param>
        /// <param name="objTypeId">the additional type</param>
        /// <param name="direction">the direction of the relationship</param>
        ServiceResult RelTypeAddObjType(string id, string objTypeId,
            Direction direction);       

        /// <summary>
        /// creates a new relationship type 
        /// </summary>
        /// <param name="name">the relationship type name</param>
        /// <param name="displayName">the display name</param>
        /// <param name="description">the description</param>
        /// <param name="descriptionFrom">the label on the from-direction</param>
        /// <param name="descriptionTo">the label on the to-direction</param>
        /// <param name="cardinalityFrom">the cardinality on the from-direction</param>
        /// <param name="cardinalityTo">the cardinality on the to-direction</param>
        /// <param name="orderedFrom">whether the relationship is ordered on the
        /// from-direction</param>
        /// <param name="orderedTo">whether the relationship is ordered on the
        /// to-direction</param>
        /// <param name="packageName">the package name</param>
        /// <param name="id">the relationship type id</param>
        ServiceResult RelTypeCreate(string name, string displayName, string description,
            string descriptionFrom, string descriptionTo,
            Cardinality cardinalityFrom, Cardinality cardinalityTo,
            bool orderedFrom, bool orderedTo,
            string packageName, out string id);


        /// <summary>
        /// adds a relationship type attribute definition
        /// </summary>
        /// <param name="id">the relationship type id</param>
        /// <param name="attrDefName">the attribute name</param>
        /// <param name="attrDefDisplayName">the display name</param>
        /// <param name="attrDefDescription">the description</param>
        /// <param name="attrDefStorageType">the attribute storage type</param>
        /// <param name="attrTypeId">the type of the attribute</param>
        /// <param name="attrDefId">the attribute definition id</param>
        ServiceResult RelTypeCreateAttrDef(string id, string attrDefName,
            string attrDefDisplayName, string attrDefDescription,
            AttrStorageType attrDefStorageType, string attrTypeId, out string attrDefId);


        /// <summary>
        /// destroys a relationship type
        /// </summary>
        /// <param name="id">the relationship type id</param>
        ServiceResult RelTypeDestroy(string id);

        /// <summary>
        /// gets the list of all attribute definitions of a
        /// relationship type
        /// </summary>
        /// <param name="id">the relationship type id</param>
        /// <param name="attrDefList">the attribute definition list</param>
        ServiceResult RelTypeGetAttrDefs(string id,
            out RelAttrDefInfo[] attrDefList);

        /// <summary>
        /// gets a list of all compatible relationship types between these 2
        /// object types 
        /// </summary>
        /// <param name="objTypeFromId">the from object type id</param>
        /// <param name="objTypeToId">the to object type id</param>
        /// <param name="relTypeList">the list of all compatible relationship types</param>
        ServiceResult RelTypeGetCompatibleList(string objTypeFromId,
            string objTypeToId, out RelTypeInfo[] relTypeList);

        /// <summary>
        /// returns whether a relationship type is extended
        /// </summary>
        /// <param name="id">the id</param>
        /// <param name="extended">is the relationship type extended</param>
        ServiceResult RelTypeGetExtended(string id, out bool extended);

        /// <summary>
        /// gets information about a relationship type
        /// </summary>
        /// <param name="id">the relationship type id</param>
        /// <param name="relTypeInfo">the relationship type information</param>
        ServiceResult RelTypeGetInfo(string id, out RelTypeInfo relTypeInfo);

        /// <summary>
        /// gets information about a relationship type
        /// </summary>
        /// <param name="name">the relationship type name</param>
        /// <param name="relTypeInfo">the relationship type information</param>
        ServiceResult RelTypeGetInfoByName(string name, out RelTypeInfo relTypeInfo);

        /// <summary>
        /// gets a list of all relationship types
        /// </summary>
        /// <param name="relTypeList">the list of all relationship types</param>
        ServiceResult RelTypeGetList(out RelTypeInfo[] relTypeList);

        /// <summary>
        /// moves a relationship type to an other package
        /// </summary>
        /// <param name="id">the relationship type id</param>
        /// <param name="packageId">the package id</param>
        ServiceResult RelTypeMoveTo(string id, string packageId);

        /// <summary>
        /// removes an attribute definition
        /// </summary>
        /// <param name="id">the relationship type id</param>
        /// <param name="attrDefId">the attribute definition id</param>
        ServiceResult RelTypeRemoveAttrDef(string id, string attrDefId);

        /// <summary>
        /// removes an object type from this role of the relationship
        /// </summary>
        /// <param name="id">the relationship type id</param>
        /// <param name="objTypeId">the removed type</param>
        /// <param name="direction">the direction of the relationship</param>
        ServiceResult RelTypeRemoveObjType(string id, string objTypeId,
            Direction direction);


        /// <summary>
        /// sets the order of a set of attribute definitions
        /// </summary>
        /// <param name="id">the relationship type id</param>
        /// <param name="attrDefIds">the attribute definition ids
        /// in the desired order</param>
        ServiceResult RelTypeSetAttrDefIndices(string id, string[] attrDefIds);


        /// <summary>
        /// sets whether a relationship type is extended by other relationship types
        /// </summary>
        /// <param name="id">the id of the relationship type</param>
        /// <param name="extended">whether the relationship type is extended</param>
        ServiceResult RelTypeSetExtended(string id, bool extended);


        /// <summary>
        /// updates relationship type properties
        /// </summary>
        /// <param name="relTypeInfo">the new relationship type information</param>
        ServiceResult RelTypeUpdate(RelTypeInfo relTypeInfo);


        /// <summary>
        /// updates a relationship type attribute definition
        /// </summary>
        /// <param name="id">the relationship type id</param>
        /// <param name="attrDefId">the attribute definition id</param>
        /// <param name="attrDefName">the attribute name</param>
        /// <param name="attrDefDisplayName">the attribute display name</param>
        /// <param name="attrDefDescription">the attribute description</param>
        /// <param name="attrDefStorageType">the attribute storage type</param>
        ServiceResult RelTypeUpdateAttrDef(string id, string attrDefId,
            string attrDefName, string attrDefDisplayName, string attrDefDescription,
            AttrStorageType attrDefStorageType);


        // report builder

        /// <summary>
        /// creates the report content
        /// </summary>
        /// <param name="name">the name of the report definition</param>
        /// <param name="parameters">the parameters</param>
        /// <param name="xmlContent">the created report content
        /// in ice2fo xml format</param>
        ServiceResult ReportCreate(string name, ReportParam[] parameters,
            out byte[] xmlContent);


        // repository


        /// <summary>
        /// gets the time stamps of design, model and commit values
        /// </summary>
        /// <param name="repositoryMode">the current repository mode</param>
        /// <param name="databaseTimestamp">the db time stamp</param>
        /// <param name="runtimeTimestamp">the runtime time stamp</param>
        /// <param name="modelTimestamp">the model time stamp</param>
        /// <param name="configTimestamp">the config time stamp</param>
        ServiceResult RepositoryGetStatus(out RepositoryMode repositoryMode,
            out DateTime databaseTimestamp, out DateTime runtimeTimestamp,
            out DateTime modelTimestamp, out DateTime configTimestamp);

        /// <summary>
        /// sets the current repository mode
        /// </summary>
        /// <param name="repositoryMode">the repository mode</param>
        ServiceResult RepositorySetMode(RepositoryMode repositoryMode);

        
        /// <summary>
        /// clears the common cache 
        /// (including resetting the config timestamp)
        /// </summary>
        ServiceResult ResetCommonCache();


        /// <summary>
        /// set config timestamp to current time stamp
        /// </summary>
        ServiceResult ResetConfigTimestamp();


        /// <summary>
        /// searches objects
        /// </summary>
        /// <param name="folderId">the folder</param>
        /// <param name="queryInfo">the query</param>
        /// <param name="maxResults">the maximum number of objects to return</param>
        /// <param name="searchResult">the list of all object information</param>
        ServiceResult SearchObjects(string folderId, 
            QueryInfo queryInfo, int maxResults, out ObjectInfoEx[] searchResult);


        /// <summary>
        /// searches objects
        /// </summary>
        /// <param name="folderId">the folder</param>
        /// <param name="queryInfo">the query</param>
        /// <param name="offset">the offset for hit results</param>
        /// <param name="maxResults">the maximum number of objects to return</param>
        /// <param name="searchResult">the list of all object information</param>
        /// <param name="totalCount">the total number of search hits</param>
        ServiceResult SearchObjectsEx(string folderId, 
            QueryInfo queryInfo, int offset, int maxResults, out ObjectInfoEx[] searchResult, out int totalCount);


        // service


        /// <summary>
        /// copies folders and object to an other target folder
        /// </summary>
        /// <param name="folderIdList">the folder id list</param>
        /// <param name="objectIdList">the object id list</param>
        /// <param name="targetFolderId">the target folder</param>
        ServiceResult ServiceCopy(string[] folderIdList,
           string[] objectIdList, string targetFolderId);

        
        /// <summary>
        /// imports the type model from the development repository to the runtime environment
        /// </summary>
        ServiceResult ServiceImportDevelopmentModel();


        /// <summary>
        /// keeps the session alive to avoid automatic session timeouts.
        /// </summary>
        ServiceResult ServiceKeepAlive();


        /// <summary>
        /// moves folders and objects to an other target folder
        /// </summary>
        /// <param name="folderIdList">the folder id list</param>
        /// <param name="objectIdList">the object id list</param>
        /// <param name="targetFolderId">the target folder</param>
        ServiceResult ServiceMove(string[] folderIdList,
            string[] objectIdList, string targetFolderId);

        /// <summary>
        /// Generates SQL view definitions for the named packages; the prefixes and server name may
        /// be null to leave them out.
        /// </summary>
        ServiceResult SqlBridgeGenerateViews(string[] packageNames, string? objTypePrefix, string? relTypePrefix, bool packagePrefix, string? tablePrefix, string? databaseServer, out string sqlBridgeViews);


        // vault

        /// <summary>
        /// creates a new file vault
        /// </summary>
        /// <param name="name">the file vault name</param>
        /// <param name="displayName">the display name</param>
        /// <param name="description">the description</param>
        /// <param name="vaultType">the vault type</param>
        /// <param name="id">the vault id</param>
        ServiceResult VaultCreate(string name, string displayName,
            string description, VaultType vaultType, out string id);

        /// <summary>
        /// deletes a file vault
        /// </summary>
        /// <param name="id">the file vault id</param>
        ServiceResult VaultDelete(string id);

        /// <summary>
        /// get the file content uuids from inventory mapped to a specific vault
        /// <see cref="VaultGetFileContentInventory2"/>
        /// </summary>
        /// <param name="vaultName">the vault name</param>
        /// <param name="fileContentUuidPrefix">the file content uuid prefix</param>
        /// <param name="fileContentInventory">the list of all file contents information</param>
        ServiceResult VaultGetFileContentInventory(string vaultName,
            string? fileContentUuidPrefix, out List<FileContentInfo> fileContentInventory);

        /// <summary>
        /// get the file content uuids from inventory mapped to a specific vault
        /// </summary>
        /// <param name="vaultName">the vault name</param>
        /// <param name="fileContentUuidGreaterThan">the lower bound (exclusive) of the file content uuids</param>
        /// <param name="unreferencedOnly">whether to return unreferenced file contents only</param>
        /// <param name="maxResults">the maximum number of results</param>
        /// <param name="fileContentInventory">the list of all file contents information</param>
        ServiceResult VaultGetFileContentInventory2(string vaultName,
            string? fileContentUuidGreaterThan, bool unreferencedOnly, int maxResults,
            out List<FileContentInfo> fileContentInventory);

        /// <summary>
        /// get the file content uuids from inventory mapped to a specific vault
        /// </summary>
        /// <param name="vaultName">the vault name</param>
        /// <param name="fileContentFilter">the file content filter information</param>
        /// <param name="maxResults">the maximum number of results</param>
        /// <param name="fileContentInventory">the list of all file contents information</param>
        ServiceResult VaultGetFileContents(string vaultName,
            FileContentFilterInfo fileContentFilter, int maxResults, out List<FileContentInfo> fileContentInventory);

        /// <summary>
        /// get file vault information
        /// </summary>
        /// <param name="id">the vault id</param>
        /// <param name="vaultInfo">the vault information</param>
        ServiceResult VaultGetInfo(string id, out VaultInfo vaultInfo);

        /// <summary>
        /// get file vault list
        /// </summary>
        /// <param name="vaultList">the list of all file vault informations</param>
        ServiceResult VaultGetList(out VaultInfo[] vaultList);

        /// <summary>
        /// gets file vault configuration parameters
        /// </summary>
        /// <param name="id">the vault id</param>
        /// <param name="vaultParameters">the file vault configuration parameters</param>
        ServiceResult VaultGetParameters(string id,
            out VaultParameter[] vaultParameters);

        /// <summary>
        /// gets the file vault protocol information by the file vault name
        /// </summary>
        /// <param name="name">the vault name</param>
        /// <param name="vaultProtocolInfo">the file vault protocol information</param>
        ServiceResult VaultGetProtocolInfoByName(string name,
            out VaultProtocolInfo vaultProtocolInfo);

        /// <summary>
        /// sets file vault configuration parameters
        /// </summary>
        /// <param name="id">the vault id</param>
        /// <param name="vaultParameters">the file vault configuration parameters</param>
        ServiceResult VaultSetParameters(string id,
            VaultParameter[] vaultParameters);

        /// <summary>
        /// updates file vault properties
        /// </summary>
        /// <param name="vaultInfo">the new file vault information</param>
        ServiceResult VaultUpdate(VaultInfo vaultInfo);


    }
}
