using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.Cryptography;

using ICSharpCode.SharpZipLib.Zip;

using RestSharp;


namespace RaltaDor.IceNet.Client.Studio.WebProxy.RestServiceClient
{
	public partial class StudioServiceRestServiceClient : IStudioServiceImpl, IStudioService
	{

        /// <summary>
        /// Create a documentation build.
        /// </summary>
        public class DevelopmentDocumentationGenerateRequest
        {
            public string documentationId { get; set; } // Documentation id.

            /// <summary>
            /// The empty public constructor lets a serializer create the object before filling its
            /// properties. Property names are the field names of the message, so renaming one
            /// changes what is sent or read.
            /// </summary>
            public DevelopmentDocumentationGenerateRequest()
            {
            }
        }

        /// <summary>
        /// Create a documentation build.
        /// </summary>
        public class DevelopmentDocumentationGenerateResponse
        {
            public string htmlZipContent { get; set; } // Result HTML document zip content.
            public ServiceResult serviceResult { get; set; } // The result information.

            public DevelopmentDocumentationGenerateResponse()
            {
            }
        }

        /// <summary>
        /// Create a documentation build.
        /// </summary>
        public class DevelopmentDocumentationGenerateGetResultRequest
        {
            /// <summary>
            /// Send the jobId from DevelopmentDocumentationGenerateStartResponse, and send it again
            /// on each poll until finished is true.
            /// </summary>
            public string jobId { get; set; } // Job id.

            public DevelopmentDocumentationGenerateGetResultRequest()
            {
            }
        }

        /// <summary>
        /// Create a documentation build.
        /// </summary>
        public class DevelopmentDocumentationGenerateGetResultResponse
        {
            /// <summary>
            /// A bool defaults to false, so a reply without this field reads as not finished.
            /// </summary>
            public bool finished { get; set; } // Indicator if the job has finished.
            /// <summary>
            /// Read this only together with finished. A false value while finished is false does
            /// not mean the job failed.
            /// </summary>
            public bool success { get; set; } // Indicator if the job has finished successfully.
            public string errorMessage { get; set; } // Error message if the job finished with errors.
            public string zipContent { get; set; } // Result HTML document zip content if the job was finished successfully.
            public ServiceResult serviceResult { get; set; } // The result information.

            public DevelopmentDocumentationGenerateGetResultResponse()
            {
            }
        }

        /// <summary>
        /// Create a documentation build.
        /// </summary>
        public class DevelopmentDocumentationGenerateStartRequest
        {
            public string documentationId { get; set; } // Documentation id.
            /// <summary>
            /// If left unset, this holds the enum value 0.
            /// </summary>
            public DocumentionFormat documentationFormat { get; set; } // Documentation result format (HTML or PDF).

            public DevelopmentDocumentationGenerateStartRequest()
            {
            }
        }

        /// <summary>
        /// Create a documentation build.
        /// </summary>
        public class DevelopmentDocumentationGenerateStartResponse
        {
            /// <summary>
            /// Poll for the outcome with DevelopmentDocumentationGenerateGetResultRequest using
            /// this id.
            /// </summary>
            public string jobId { get; set; } // Id of the job created to process the documentation build.
            public ServiceResult serviceResult { get; set; } // The result information.

            public DevelopmentDocumentationGenerateStartResponse()
            {
            }
        }

        /// <summary>
        /// Create a documentation build.
        /// </summary>
        public class DevelopmentDocumentationGenerateXmlRequest
        {
            public string documentationId { get; set; } // Documentation id.

            public DevelopmentDocumentationGenerateXmlRequest()
            {
            }
        }

        /// <summary>
        /// Create a documentation build.
        /// </summary>
        public class DevelopmentDocumentationGenerateXmlResponse
        {
            public string xmlZipContent { get; set; } // Result XML document zip content.
            public ServiceResult serviceResult { get; set; } // The result information.

            public DevelopmentDocumentationGenerateXmlResponse()
            {
            }
        }

        /// <summary>
        /// Read markup text of a specific documented item.
        /// </summary>
        public class DevelopmentMarkupTextGetRequest
        {
            public string documentationId { get; set; } // Documentation id.
            /// <summary>
            /// If left unset, this holds the enum value 0. Together with itemId it names one
            /// documented item.
            /// </summary>
            public DocumentableItemType itemType { get; set; } // The type of the documentable item.
            public string itemId { get; set; } // The item id depending on item type (id of object, package, etc.).

            public DevelopmentMarkupTextGetRequest()
            {
            }
        }

        /// <summary>
        /// Read markup text of a specific documented item.
        /// </summary>
        public class DevelopmentMarkupTextGetResponse
        {
            public string markupText { get; set; } // The markup text of the item stored in the documentation.
            public ServiceResult serviceResult { get; set; } // The result information.

            public DevelopmentMarkupTextGetResponse()
            {
            }
        }

        /// <summary>
        /// Save markup text of a specific documented item.
        /// </summary>
        public class DevelopmentMarkupTextSaveRequest
        {
            public string documentationId { get; set; } // Documentation id.
            /// <summary>
            /// Must name the same item as a DevelopmentMarkupTextGetRequest would, with the same
            /// documentationId, itemType and itemId.
            /// </summary>
            public DocumentableItemType itemType { get; set; } // The type of the documentable item.
            public string itemId { get; set; } // The item id depending on item type (id of object, package, etc.).
            public string markupText { get; set; } // New markup text of the item to save in the documentation.

            public DevelopmentMarkupTextSaveRequest()
            {
            }
        }

        /// <summary>
        /// Save markup text of a specific documented item.
        /// </summary>
        public class DevelopmentMarkupTextSaveResponse
        {
            public ServiceResult serviceResult { get; set; } // The result information.

            public DevelopmentMarkupTextSaveResponse()
            {
            }
        }

        /// <summary>
        /// Read a list of all charts of a package.
        /// </summary>
        public class DevelopmentPackageGetChartsRequest
        {
            public string packageName { get; set; } // Name of package the charts are read of.

            public DevelopmentPackageGetChartsRequest()
            {
            }
        }

        /// <summary>
        /// Read a list of all charts of a package.
        /// </summary>
        public class DevelopmentPackageGetChartsResponse
        {
            public List<ObjectInfoEx> chartList { get; set; } // A list with all chart in the specified package.
            public ServiceResult serviceResult { get; set; } // The result information.

            /// <summary>
            /// No constructor here creates a list, so a list the reply leaves out stays null rather
            /// than empty.
            /// </summary>
            public DevelopmentPackageGetChartsResponse()
            {
            }
        }

        /// <summary>
        /// Read a list of available documentations in the system.
        /// </summary>
        public class DocumentationGetListRequest
        {
            public DocumentationGetListRequest()
            {
            }
        }

        /// <summary>
        /// Read a list of available documentations in the system.
        /// </summary>
        public class DocumentationGetListResponse
        {
            public List<DocumentationInfo> documentations { get; set; } // The list of documentations.
            public ServiceResult serviceResult { get; set; } // The result information.

            public DocumentationGetListResponse()
            {
            }
        }

        /// <summary>
        /// Destroy a file content including all file versions (only works if the file content is not used anymore anywhere in the system).
        /// </summary>
        public class FileContentDestroyRequest
        {
            /// <summary>
            /// Destruction needs the content to be unused. FileContentGetUsagesByUuidRequest lists
            /// the objects and folders that still reference it.
            /// </summary>
            public string uuid { get; set; } // The uuid of the file content to destroy.

            public FileContentDestroyRequest()
            {
            }
        }

        /// <summary>
        /// Destroy a file content including all file versions (only works if the file content is not used anymore anywhere in the system).
        /// </summary>
        public class FileContentDestroyResponse
        {
            public ServiceResult serviceResult { get; set; } // The result information.

            public FileContentDestroyResponse()
            {
            }
        }

        /// <summary>
        /// Read the file content basic information of a specific file content.
        /// </summary>
        public class FileContentGetInfoByUuidRequest
        {
            public string uuid { get; set; } // The uuid of the requested file content.

            public FileContentGetInfoByUuidRequest()
            {
            }
        }

        /// <summary>
        /// Read the file content basic information of a specific file content.
        /// </summary>
        public class FileContentGetInfoByUuidResponse
        {
            public FileContentInfo fileContent { get; set; } // The file content information.
            public ServiceResult serviceResult { get; set; } // The result information.

            public FileContentGetInfoByUuidResponse()
            {
            }
        }

        /// <summary>
        /// Search for file contents by it's hash.
        /// </summary>
        public class FileContentGetListByHashRequest
        {
            public string hash { get; set; } // The hash to search for.
            /// <summary>
            /// If left unset, this is 0.
            /// </summary>
            public int maxResults { get; set; } // The maximum number of result to return.

            public FileContentGetListByHashRequest()
            {
            }
        }

        /// <summary>
        /// Search for file contents by it's hash.
        /// </summary>
        public class FileContentGetListByHashResponse
        {
            public List<FileContentInfo> fileContents { get; set; } // The list of file content matching the specified hash.
            public ServiceResult serviceResult { get; set; } // The result information.

            public FileContentGetListByHashResponse()
            {
            }
        }

        /// <summary>
        /// Read detail information of all usages of a specific file content.
        /// </summary>
        public class FileContentGetUsagesByUuidRequest
        {
            public string uuid { get; set; } // The uuid of the file content whose usages shall be read.

            public FileContentGetUsagesByUuidRequest()
            {
            }
        }

        /// <summary>
        /// Read detail information of all usages of a specific file content.
        /// </summary>
        public class FileContentGetUsagesByUuidResponse
        {
            public List<FileContentUsageInfo> usages { get; set; } // The file content usage information objects, each of which contains an object or folder referencing the file content by a file attribute or a file version.
            public ServiceResult serviceResult { get; set; } // The result information.

            public FileContentGetUsagesByUuidResponse()
            {
            }
        }

        /// <summary>
        /// Read the complete file content.
        /// </summary>
        public class FileContentReadContentByUuidRequest
        {
            public string uuid { get; set; } // The uuid of the file content to read.

            public FileContentReadContentByUuidRequest()
            {
            }
        }

        /// <summary>
        /// Read the complete file content.
        /// </summary>
        public class FileContentReadContentByUuidResponse
        {
            /// <summary>
            /// A content of 3,000 bytes comes back as 4,000 Base64 characters, and all of it
            /// arrives in this one string.
            /// </summary>
            public string content { get; set; } // The file content encoded in Base64.
            public ServiceResult serviceResult { get; set; } // The result information.

            public FileContentReadContentByUuidResponse()
            {
            }
        }

        /// <summary>
        /// Update size and hash of a new file content.
        /// </summary>
        public class FileContentUpdateByUuidRequest
        {
            public string uuid { get; set; } // The uuid of the file content.
            public long size { get; set; } // The size of the file content in bytes.
            /// <summary>
            /// Size and hash are given together for a new content. The hash is the value
            /// FileContentGetListByHashRequest searches for.
            /// </summary>
            public string hash { get; set; } // The hash value of the file content.

            public FileContentUpdateByUuidRequest()
            {
            }
        }

        /// <summary>
        /// Update size and hash of a new file content.
        /// </summary>
        public class FileContentUpdateByUuidResponse
        {
            public ServiceResult serviceResult { get; set; } // The result information.

            public FileContentUpdateByUuidResponse()
            {
            }
        }

        /// <summary>
        /// Destroy a version including file content (only works if the file content is not used anymore anywhere else in the system).
        /// </summary>
        public class FileDestroyContentVersionRequest
        {
            /// <summary>
            /// Together with version this names a single stored version of the object.
            /// </summary>
            public string id { get; set; } // The id of the object containing the file content version to destroy.
            public long version { get; set; } // The version number of the file content.

            public FileDestroyContentVersionRequest()
            {
            }
        }

        /// <summary>
        /// Destroy a version including file content (only works if the file content is not used anymore anywhere else in the system).
        /// </summary>
        public class FileDestroyContentVersionResponse
        {
            public ServiceResult serviceResult { get; set; } // The result information.

            public FileDestroyContentVersionResponse()
            {
            }
        }

        /// <summary>
        /// Read the list of file content versions available for an object.
        /// </summary>
        public class FileGetContentVersionsRequest
        {
            public string id { get; set; } // The id of the object the requested file content belongs to.

            public FileGetContentVersionsRequest()
            {
            }
        }

        /// <summary>
        /// Read the list of file content versions available for an object.
        /// </summary>
        public class FileGetContentVersionsResponse
        {
            public List<ContentVersionInfo> contentVersionList { get; set; } // A list with all file content versions of an object.
            public ServiceResult serviceResult { get; set; } // The result information.

            public FileGetContentVersionsResponse()
            {
            }
        }

        /// <summary>
        /// Request the IceVault URL for reading a specific file version ina single step.
        /// </summary>
        public class FileGetIceVaultUrlReadRequest
        {
            public string id { get; set; } // The id of the object containing the file content version.
            public long version { get; set; } // The version number of the file content.
            /// <summary>
            /// Defaults to false, which selects the server-mode URL.
            /// </summary>
            public bool clientUrl { get; set; } // Wether to return the URL for access from clients (client mode) or not (server mode, standard behaviour).

            public FileGetIceVaultUrlReadRequest()
            {
            }
        }

        /// <summary>
        /// Request the IceVault URL for reading a specific file version ina single step.
        /// </summary>
        public class FileGetIceVaultUrlReadResponse
        {
            public string url { get; set; } // The URL for reading the specified file content.
            public ServiceResult serviceResult { get; set; } // The result information.

            public FileGetIceVaultUrlReadResponse()
            {
            }
        }

        /// <summary>
        /// Read complete file content of the given object.
        /// </summary>
        public class FileReadContentRequest
        {
            public string id { get; set; } // The id of the object from which the file content shall be read.

            public FileReadContentRequest()
            {
            }
        }

        /// <summary>
        /// Read complete file content of the given object.
        /// </summary>
        public class FileReadContentResponse
        {
            /// <summary>
            /// The whole content arrives as one Base64 string, so a 30,000,000-byte file becomes
            /// 40,000,000 characters held at once. FileReadContentPartRequest reads it in pieces
            /// instead.
            /// </summary>
            public string content { get; set; } // The complete file content encoded in Base64.
            public ServiceResult serviceResult { get; set; } // The result information.

            public FileReadContentResponse()
            {
            }
        }

        /// <summary>
        /// Read specific file content part of the given object.
        /// </summary>
        public class FileReadContentPartRequest
        {
            public string id { get; set; } // The id of the object from which the file content shall be read.
            /// <summary>
            /// Chooses which stored version the part is taken from. FileReadContentRequest has no
            /// version field.
            /// </summary>
            public long version { get; set; } // The version number of the file content.
            /// <summary>
            /// With 65,536-byte parts, the third part is read with partOffset 131,072 and partSize
            /// 65,536.
            /// </summary>
            public long partOffset { get; set; } // The start offset in bytes of the content part to read.
            /// <summary>
            /// As an int, one part is capped at 2,147,483,647 bytes, while partOffset is a long and
            /// can start beyond that.
            /// </summary>
            public int partSize { get; set; } // The size of the content part to read.

            public FileReadContentPartRequest()
            {
            }
        }

        /// <summary>
        /// Read specific file content part of the given object.
        /// </summary>
        public class FileReadContentPartResponse
        {
            /// <summary>
            /// A reader uses this to know when to stop. For example, 200,000 bytes in 65,536-byte
            /// parts takes 4 requests, and the last one returns 3,392 bytes.
            /// </summary>
            public int totalContentSize { get; set; } // The total file content size.
            public string partContent { get; set; } // The actual file content part ending at the specified end offset encoded in Base64.
            public ServiceResult serviceResult { get; set; } // The result information.

            public FileReadContentPartResponse()
            {
            }
        }

        /// <summary>
        /// Complete writing a new content version by parts.
        /// </summary>
        public class FileWriteContentPartCompleteRequest
        {
            public string folderId { get; set; } // Id of folder where the file stream shall be stored.
            public string uploadId { get; set; } // Unique id of the upload operation.
            /// <summary>
            /// Sent with uploadId on every continue and complete call of the same upload, so both
            /// values from the start response have to be kept.
            /// </summary>
            public string correlationId { get; set; } // Correlation id got in the part start response.
            /// <summary>
            /// Counts the continue calls of this upload. For example, 10,485,760 bytes sent in
            /// 4,194,304-byte parts gives 3 parts: two full ones and a last one of 2,097,152 bytes.
            /// </summary>
            public int partCount { get; set; } // The number of parts uploaded within this upload operation.

            public FileWriteContentPartCompleteRequest()
            {
            }
        }

        /// <summary>
        /// Complete writing a new content version by parts.
        /// </summary>
        public class FileWriteContentPartCompleteResponse
        {
            public ServiceResult serviceResult { get; set; } // The result information.

            public FileWriteContentPartCompleteResponse()
            {
            }
        }

        /// <summary>
        /// Continue writing a new content version by parts.
        /// </summary>
        public class FileWriteContentPartContinueRequest
        {
            public string folderId { get; set; } // Id of folder where the file stream shall be stored.
            public string uploadId { get; set; } // Unique id of the upload operation.
            public string correlationId { get; set; } // Correlation id got in the part start response.
            /// <summary>
            /// Each continue call gets its own number, and partCount in the complete request gives
            /// how many parts were sent.
            /// </summary>
            public int partNumber { get; set; } // The number of the next upload part.
            /// <summary>
            /// For parts sent back to back, this is the sum of the sizes of all earlier parts. With
            /// parts of 1,048,576 bytes, the part after two earlier ones starts at 2,097,152.
            /// </summary>
            public long offset { get; set; } // The start position of the upload part in bytes.
            /// <summary>
            /// Base64 adds a third, rounded up to whole 4-character groups, so a 1,048,576-byte
            /// part is sent as 1,398,104 characters.
            /// </summary>
            public string content { get; set; } // Content of the upload part encoded in Base64.

            public FileWriteContentPartContinueRequest()
            {
            }
        }

        /// <summary>
        /// Continue writing a new content version by parts.
        /// </summary>
        public class FileWriteContentPartContinueResponse
        {
            public ServiceResult serviceResult { get; set; } // The result information.

            public FileWriteContentPartContinueResponse()
            {
            }
        }

        /// <summary>
        /// Start writing a new content version by parts.
        /// </summary>
        public class FileWriteContentPartStartRequest
        {
            public string folderId { get; set; } // Id of folder where the file stream shall be stored.
            public string vaultName { get; set; } // File stream name in the folder (can be an empty string if unnamed).
            /// <summary>
            /// This is the total of all parts. As a long it can hold sizes past the int limit of
            /// 2,147,483,647 bytes.
            /// </summary>
            public long fileSize { get; set; } // The total file size.
            /// <summary>
            /// This is the value FileContentGetListByHashRequest can later match against.
            /// </summary>
            public string fileHash { get; set; } // A file hash to identify identical file content versions.

            public FileWriteContentPartStartRequest()
            {
            }
        }

        /// <summary>
        /// Start writing a new content version by parts.
        /// </summary>
        public class FileWriteContentPartStartResponse
        {
            /// <summary>
            /// Keep this and correlationId from the same start response for every continue and
            /// complete request of this upload.
            /// </summary>
            public string uploadId { get; set; } // Unique id of the upload operation.
            public string correlationId { get; set; } // Correlation to identify the upload operation (avoiding ID guessing).
            public ServiceResult serviceResult { get; set; } // The result information.

            public FileWriteContentPartStartResponse()
            {
            }
        }

        /// <summary>
        /// Write a new version for an object containing a file content.
        /// </summary>
        public class FileWriteVersionRequest
        {
            public string id { get; set; } // The id of the object to which the new content version shall be appended.
            /// <summary>
            /// Names an upload operation, the same kind of id FileWriteContentPartStartResponse
            /// returns.
            /// </summary>
            public string uploadId { get; set; } // Unique id of the upload operation.
            public string description { get; set; } // The description of the new content version.
            public string fileName { get; set; } // Filename (necessary only for new folder content).
            /// <summary>
            /// Defaults to false, so unless it is set the write replaces the current version
            /// instead of adding one.
            /// </summary>
            public bool newFileVersion { get; set; } // Wether to create a new content version or to overwrite the actual one.

            public FileWriteVersionRequest()
            {
            }
        }

        /// <summary>
        /// Write a new version for an object containing a file content.
        /// </summary>
        public class FileWriteVersionResponse
        {
            public ContentVersionInfo contentVersionInfo { get; set; } // A file content version information object containing the newly created version's information.
            public ServiceResult serviceResult { get; set; } // The result information.

            public FileWriteVersionResponse()
            {
            }
        }

        /// <summary>
        /// Create a new folder.
        /// </summary>
        public class FolderCreateRequest
        {
            public string parentId { get; set; } // The id of the parent folder.
            public string name { get; set; } // The name of the new folder to create.
            public string description { get; set; } // The (optional) description of the new folder to create.

            public FolderCreateRequest()
            {
            }
        }

        /// <summary>
        /// Create a new folder.
        /// </summary>
        public class FolderCreateResponse
        {
            public string id { get; set; } // The id of the newly created folder.
            public ServiceResult serviceResult { get; set; } // The result information.

            public FolderCreateResponse()
            {
            }
        }

        /// <summary>
        /// Create a folder key.
        /// </summary>
        public class FolderCreateKeyRequest
        {
            /// <summary>
            /// A folder can hold several keys, and FolderGetKeyListRequest lists all of them.
            /// </summary>
            public string id { get; set; } // The id of the folder which shall receive the key.
            public string key { get; set; } // The new key to add to the folder.

            public FolderCreateKeyRequest()
            {
            }
        }

        /// <summary>
        /// Create a folder key.
        /// </summary>
        public class FolderCreateKeyResponse
        {
            public ServiceResult serviceResult { get; set; } // The result information.

            public FolderCreateKeyResponse()
            {
            }
        }

        /// <summary>
        /// Delete a key from a specific folder.
        /// </summary>
        public class FolderDeleteKeyRequest
        {
            public string id { get; set; } // The id of the folder to remove the key from.
            public string key { get; set; } // The key to remove.

            public FolderDeleteKeyRequest()
            {
            }
        }

        /// <summary>
        /// Delete a key from a specific folder.
        /// </summary>
        public class FolderDeleteKeyResponse
        {
            public ServiceResult serviceResult { get; set; } // The result information.

            public FolderDeleteKeyResponse()
            {
            }
        }

        /// <summary>
        /// Destroy an existing empty folder.
        /// </summary>
        public class FolderDestroyRequest
        {
            /// <summary>
            /// Only an empty folder can be destroyed, so its objects and subfolders have to be
            /// removed first.
            /// </summary>
            public string id { get; set; } // The id of the folder to be destroyed.

            public FolderDestroyRequest()
            {
            }
        }

        /// <summary>
        /// Destroy an existing empty folder.
        /// </summary>
        public class FolderDestroyResponse
        {
            public ServiceResult serviceResult { get; set; } // The result information.

            public FolderDestroyResponse()
            {
            }
        }

        /// <summary>
        /// Export a folder with all nested objects in XML format.
        /// </summary>
        public class FolderExportDataXmlRequest
        {
            public string id { get; set; } // The id of the folder which shall be exported.
            /// <summary>
            /// All three flags default to false. A request that sets none of them asks for unzipped
            /// XML with no folder tree and no file contents.
            /// </summary>
            public bool zipped { get; set; } // Wether XML contents shall be zipped or not.
            public bool folderStructure { get; set; } // Wether to export the folder tree structure or just the objects there.
            public bool fileContent { get; set; } // Wether to also export file contents of all objects nested within the specified folder.

            public FolderExportDataXmlRequest()
            {
            }
        }

        /// <summary>
        /// Export a folder with all nested objects in XML format.
        /// </summary>
        public class FolderExportDataXmlResponse
        {
            public string xmlContent { get; set; } // The exported folder's XML data.
            /// <summary>
            /// This is a list of pairs, not a dictionary, so order and duplicates come through as
            /// the reply holds them.
            /// </summary>
            public List<KeyValuePair_String_String> exportUuids2Ids { get; set; } // The uuids to ids contained within the XML.
            public ServiceResult serviceResult { get; set; } // The result information.

            public FolderExportDataXmlResponse()
            {
            }
        }

        /// <summary>
        /// Read extended detail information about subfolders and containing objects of a specific folder.
        /// </summary>
        public class FolderGetDetailsRequest
        {
            public string id { get; set; } // The id of the requested folder.

            public FolderGetDetailsRequest()
            {
            }
        }

        /// <summary>
        /// Read extended detail information about subfolders and containing objects of a specific folder.
        /// </summary>
        public class FolderGetDetailsResponse
        {
            /// <summary>
            /// Each of these three may be null when the caller's access right is below READ.
            /// </summary>
            public FolderInfoEx folderInfo { get; set; } // Additional folder information (only if accessRight >= READ).
            public FolderInfoEx parentFolderInfo { get; set; } // Additional parent folder information (only if accessRight >= READ).
            public List<FolderInfoEx> childFolderList { get; set; } // Additional child folder information list (only if accessRight >= READ).
            public ServiceResult serviceResult { get; set; } // The result information.

            public FolderGetDetailsResponse()
            {
            }
        }

        /// <summary>
        /// Read extended information of a specific folder.
        /// </summary>
        public class FolderGetInfoRequest
        {
            public string id { get; set; } // The id of the requested folder.

            public FolderGetInfoRequest()
            {
            }
        }

        /// <summary>
        /// Read extended information of a specific folder.
        /// </summary>
        public class FolderGetInfoResponse
        {
            /// <summary>
            /// May be null when the caller's access right is below READ.
            /// </summary>
            public FolderInfoEx folderInfo { get; set; } // Additional folder information (only if accessRight >= READ).
            public ServiceResult serviceResult { get; set; } // The result information.

            public FolderGetInfoResponse()
            {
            }
        }

        /// <summary>
        /// Read extended information of a specific folder uniquely identified by a key.
        /// </summary>
        public class FolderGetInfoByKeyRequest
        {
            /// <summary>
            /// FolderGetListByKeyPatternRequest is the form that can return more than one folder.
            /// </summary>
            public string key { get; set; } // The (unique) key of the requested folder.

            public FolderGetInfoByKeyRequest()
            {
            }
        }

        /// <summary>
        /// Read extended information of a specific folder uniquely identified by a key.
        /// </summary>
        public class FolderGetInfoByKeyResponse
        {
            /// <summary>
            /// May be null when the caller's access right is below READ.
            /// </summary>
            public FolderInfoEx folderInfo { get; set; } // Additional folder information (only if accessRight >= READ).
            public ServiceResult serviceResult { get; set; } // The result information.

            public FolderGetInfoByKeyResponse()
            {
            }
        }

        /// <summary>
        /// Read the list of keys assigned to a specific folder.
        /// </summary>
        public class FolderGetKeyListRequest
        {
            public string id { get; set; } // The id of the folder whose keys shall be read.

            public FolderGetKeyListRequest()
            {
            }
        }

        /// <summary>
        /// Read the list of keys assigned to a specific folder.
        /// </summary>
        public class FolderGetKeyListResponse
        {
            public List<string> keyList { get; set; } // The list of all keys of the requested folder.
            public ServiceResult serviceResult { get; set; } // The result information.

            public FolderGetKeyListResponse()
            {
            }
        }

        /// <summary>
        /// Read the list of folder whose keys match a specified pattern.
        /// </summary>
        public class FolderGetListByKeyPatternRequest
        {
            public string keyPattern { get; set; } // The key pattern to search for.

            public FolderGetListByKeyPatternRequest()
            {
            }
        }

        /// <summary>
        /// Read the list of folder whose keys match a specified pattern.
        /// </summary>
        public class FolderGetListByKeyPatternResponse
        {
            public List<FolderInfoEx> folderInfoList { get; set; } // The list of folders matching the specified key pattern.
            public ServiceResult serviceResult { get; set; } // The result information.

            public FolderGetListByKeyPatternResponse()
            {
            }
        }

        /// <summary>
        /// Read the list of objects nested in a specific folder.
        /// </summary>
        public class FolderGetObjectsRequest
        {
            public string id { get; set; } // The id of the requested folder.

            public FolderGetObjectsRequest()
            {
            }
        }

        /// <summary>
        /// Read the list of objects nested in a specific folder.
        /// </summary>
        public class FolderGetObjectsResponse
        {
            public List<ObjectInfoEx> objectList { get; set; } // The list of object information for all objects nested in the folder directly.
            public ServiceResult serviceResult { get; set; } // The result information.

            public FolderGetObjectsResponse()
            {
            }
        }

        /// <summary>
        /// Read some of the objects nested in a specific folder.
        /// </summary>
        public class FolderGetSomeObjectsRequest
        {
            public string id { get; set; } // The id of the requested folder.
            /// <summary>
            /// If left unset, this is 0. The reply's objectList holds at most this many objects.
            /// </summary>
            public int maxCount { get; set; } // The maximum number of objects to return.

            public FolderGetSomeObjectsRequest()
            {
            }
        }

        /// <summary>
        /// Read some of the objects nested in a specific folder.
        /// </summary>
        public class FolderGetSomeObjectsResponse
        {
            public List<ObjectInfoEx> objectList { get; set; } // The list of object information for (up to maxCount) objects nested in the folder directly.
            public ServiceResult serviceResult { get; set; } // The result information.

            public FolderGetSomeObjectsResponse()
            {
            }
        }

        /// <summary>
        /// Import of XML data into a specific folder.
        /// </summary>
        public class FolderImportDataXmlRequest
        {
            public string id { get; set; } // The folder to which the XML data shall be imported.
            public string vaultName { get; set; } // Filestream name of folder where the file shall be stored.
            /// <summary>
            /// Defaults to false, so keys are left out of the import unless this is set.
            /// </summary>
            public bool keysIncluded { get; set; } // Specify wether to import keys of imported folders and objects or not.
            public string xmlContent { get; set; } // The XML data to import into the IceNet system.
            /// <summary>
            /// This is a list of pairs, not a dictionary, so nothing on the client side rejects an
            /// old UUID listed twice.
            /// </summary>
            public List<KeyValuePair_String_String> importUuids2Uuids { get; set; } // Mapping from old UUIDs used inside the XML data to the new UUIDs to be used.

            public FolderImportDataXmlRequest()
            {
            }
        }

        /// <summary>
        /// Import of XML data into a specific folder.
        /// </summary>
        public class FolderImportDataXmlResponse
        {
            public ServiceResult serviceResult { get; set; } // The result information.

            public FolderImportDataXmlResponse()
            {
            }
        }

        /// <summary>
        /// Continue uploading part of a XML data entirely for importing it into the system within a specific folder.
        /// </summary>
        public class FolderImportDataXmlContentPartContinueRequest
        {
            public string id { get; set; } // The id of the folder to which the XML data shall be imported.
            public string uploadId { get; set; } // The unique id of the upload identifying the file to which the content part belongs (got in the import start call).
            /// <summary>
            /// Gives each XML part its place in the sequence, because parts are sent one request at
            /// a time.
            /// </summary>
            public int sequenceNumber { get; set; } // The part number of the XML data part to upload.
            public string content { get; set; } // The XML data part to import into the IceNet system.

            public FolderImportDataXmlContentPartContinueRequest()
            {
            }
        }

        /// <summary>
        /// Continue uploading part of a XML data entirely for importing it into the system within a specific folder.
        /// </summary>
        public class FolderImportDataXmlContentPartContinueResponse
        {
            public ServiceResult serviceResult { get; set; } // The result information.

            public FolderImportDataXmlContentPartContinueResponse()
            {
            }
        }

        /// <summary>
        /// Complete uploading part of a XML data entirely and start much more performant XML data import in the system afterwards.
        /// </summary>
        public class FolderImportDataXmlContentPartFinishRequest
        {
            /// <summary>
            /// Only the finish call carries vaultName, keysIncluded and the UUID mapping. The start
            /// and continue calls carry just the folder id, the uploadId and the content.
            /// </summary>
            public string id { get; set; } // The folder to which the XML data shall be imported.
            public string vaultName { get; set; } // Filestream name of folder where the file shall be stored.
            public bool keysIncluded { get; set; } // Specify wether to import keys of imported folders and objects or not.
            public string uploadId { get; set; } // The unique id of the upload identifying the file to which the content part belongs (got in the import start call).
            /// <summary>
            /// Tells how many parts sent with the continue request belong to this upload. Three
            /// continue calls mean 3 here.
            /// </summary>
            public int numberOfParts { get; set; } // The number of upload parts to complete.
            public List<KeyValuePair_String_String> importUuids2Uuids { get; set; } // Mapping from old UUIDs used inside the XML data to the new UUIDs to be used.

            public FolderImportDataXmlContentPartFinishRequest()
            {
            }
        }

        /// <summary>
        /// Complete uploading part of a XML data entirely and start much more performant XML data import in the system afterwards.
        /// </summary>
        public class FolderImportDataXmlContentPartFinishResponse
        {
            public ServiceResult serviceResult { get; set; } // The result information.

            public FolderImportDataXmlContentPartFinishResponse()
            {
            }
        }

        /// <summary>
        /// Start uploading part of a XML data entirely for importing it into the system within a specific folder.
        /// </summary>
        public class FolderImportDataXmlContentPartStartRequest
        {
            public string id { get; set; } // The folder to which the XML data shall be imported.

            public FolderImportDataXmlContentPartStartRequest()
            {
            }
        }

        /// <summary>
        /// Start uploading part of a XML data entirely for importing it into the system within a specific folder.
        /// </summary>
        public class FolderImportDataXmlContentPartStartResponse
        {
            /// <summary>
            /// Keep this for every continue call and for the finish call of the same import.
            /// </summary>
            public string uploadId { get; set; } // The unique id of the upload identifying the file to which the content part belongs.
            public ServiceResult serviceResult { get; set; } // The result information.

            public FolderImportDataXmlContentPartStartResponse()
            {
            }
        }

        /// <summary>
        /// Move a specific folder to another parent folder.
        /// </summary>
        public class FolderMoveToRequest
        {
            public string id { get; set; } // The id of the folder to move.
            public string parentFolderId { get; set; } // The id of the new parent folder.

            public FolderMoveToRequest()
            {
            }
        }

        /// <summary>
        /// Move a specific folder to another parent folder.
        /// </summary>
        public class FolderMoveToResponse
        {
            public ServiceResult serviceResult { get; set; } // The result information.

            public FolderMoveToResponse()
            {
            }
        }

        /// <summary>
        /// Update folder attributes.
        /// </summary>
        public class FolderUpdateRequest
        {
            /// <summary>
            /// Takes a full FolderInfoEx, the same type that the folder info requests return.
            /// </summary>
            public FolderInfoEx folderInfo { get; set; } // The updated folder information.

            public FolderUpdateRequest()
            {
            }
        }

        /// <summary>
        /// Update folder attributes.
        /// </summary>
        public class FolderUpdateResponse
        {
            public ServiceResult serviceResult { get; set; } // The result information.

            public FolderUpdateResponse()
            {
            }
        }

        /// <summary>
        /// Sync the relationships of a given list of objects with IceNet. Deleted relationships are determined and returned as well.
        /// </summary>
        public class GuiServiceGetRelationshipsRequest
        {
            public List<string> objectIdList { get; set; } // Object ids of all objects considered to be the identical basis of relationships.
            public List<string> relationshipIdList { get; set; } // List of relationship ids of all existing relationships.

            public GuiServiceGetRelationshipsRequest()
            {
            }
        }

        /// <summary>
        /// Sync the relationships of a given list of objects with IceNet. Deleted relationships are determined and returned as well.
        /// </summary>
        public class GuiServiceGetRelationshipsResponse
        {
            /// <summary>
            /// Holds only relationships to update or create. This reply has no list of deleted ids.
            /// </summary>
            public List<RelationshipInfo> relationshipList { get; set; } // A list with the relationship information to be updated or created.
            public ServiceResult serviceResult { get; set; } // The result information.

            public GuiServiceGetRelationshipsResponse()
            {
            }
        }

        /// <summary>
        /// Sync the given list of objects with IceNet. Deleted objects are determined and returned as well.
        /// </summary>
        public class GuiServiceSyncDataRequest
        {
            public List<string> guiObjectList { get; set; } // List of object infos of all existing objects in a GUI (may be object id, name only or more details).
            public List<string> guiRelationshipList { get; set; } // List of relationship infos of all existing relationships in a GUI (may be relationship id only or more details).

            public GuiServiceSyncDataRequest()
            {
            }
        }

        /// <summary>
        /// Sync the given list of objects with IceNet. Deleted objects are determined and returned as well.
        /// </summary>
        public class GuiServiceSyncDataResponse
        {
            /// <summary>
            /// Ids listed here are to be removed on the client side, while objectList holds the
            /// objects to add or update.
            /// </summary>
            public List<string> deletedObjectList { get; set; } // List of object ids to be deleted.
            public List<string> deletedRelationshipList { get; set; } // List of relationship ids to be deleted.
            public List<ObjectInfoEx> objectList { get; set; } // The objects to be updated or created.
            public List<RelationshipInfo> relationshipList { get; set; } // A list with the relationship information to be updated or created.
            public ServiceResult serviceResult { get; set; } // The result information.

            public GuiServiceSyncDataResponse()
            {
            }
        }

        /// <summary>
        /// Sync the available objects and relationships with the IceNet repository.
        /// </summary>
        public class GuiServiceSyncModelRequest
        {
            public List<string> guiObjectTypeNameList { get; set; } // The names of all object types in the GUI list.
            public List<string> guiRelationshipTypeNameList { get; set; } // A list with the names of all relationship types in the GUI.
            public List<string> guiPackageNameList { get; set; } // A list with the names of all packages in the GUI.
            /// <summary>
            /// If left unset, this holds the enum value 0.
            /// </summary>
            public SyncMode syncMode { get; set; } // The sync mode to process.

            public GuiServiceSyncModelRequest()
            {
            }
        }

        /// <summary>
        /// Sync the available objects and relationships with the IceNet repository.
        /// </summary>
        public class GuiServiceSyncModelResponse
        {
            public List<string> deletedObjectTypeNameList { get; set; } // A list with the names of all object types that have been removed from the model.
            public List<string> deletedRelationshipTypeNameList { get; set; } // A list with the names of all relationship types that have been removed from the model.
            public List<string> deletedPackageNameList { get; set; } // A list with the names of all packages to be removed from the client model or NULL.
            public List<ObjTypeDetails> objectTypeList { get; set; } // A list with all object types.
            public List<RelTypeDetails> relationshipTypeList { get; set; } // A list with all relationship types.
            public ServiceResult serviceResult { get; set; } // The result information.

            public GuiServiceSyncModelResponse()
            {
            }
        }

        /// <summary>
        /// Sync the objects, number ranges and relationships of a given list of objects with IceNet. Deleted objects and relationships are determined and returned as well.
        /// </summary>
        public class GuiServiceSyncObjectsAndRelationshipsRequest
        {
            public List<string> objectIdList { get; set; } // Object ids of all objects considered to be the identical basis of relationships.
            public List<string> relationshipIdList { get; set; } // List of relationship ids of all existing relationships.

            public GuiServiceSyncObjectsAndRelationshipsRequest()
            {
            }
        }

        /// <summary>
        /// Sync the objects, number ranges and relationships of a given list of objects with IceNet. Deleted objects and relationships are determined and returned as well.
        /// </summary>
        public class GuiServiceSyncObjectsAndRelationshipsResponse
        {
            /// <summary>
            /// These lists carry only ids to remove. Unlike GuiServiceSyncDataResponse, this reply
            /// has no objects or relationships to add.
            /// </summary>
            public List<string> deletedObjectIdList { get; set; } // A list with the object ids to be removed in the GUI Explorer.
            public List<string> deletedRelationshipIdList { get; set; } // A list with the relationship ids to be removed in the GUI Explorer.
            public ServiceResult serviceResult { get; set; } // The result information.

            public GuiServiceSyncObjectsAndRelationshipsResponse()
            {
            }
        }

        /// <summary>
        /// Create a new number range information object and add it to the IceNet system.
        /// </summary>
        public class NumberRangeCreateRequest
        {
            public string name { get; set; } // The unique name of the new number range information object.
            public string displayName { get; set; } // An optional display name for user interfaces.
            public string description { get; set; } // The detailed description of the new number range information object.
            /// <summary>
            /// NumberRangeResetRequest moves the range back to this minimum.
            /// </summary>
            public long minValue { get; set; } // Minimum value of the number range.
            public long maxValue { get; set; } // Maximum value of the number range.

            public NumberRangeCreateRequest()
            {
            }
        }

        /// <summary>
        /// Create a new number range information object and add it to the IceNet system.
        /// </summary>
        public class NumberRangeCreateResponse
        {
            public string id { get; set; } // The id of the newly created number range information object.
            public ServiceResult serviceResult { get; set; } // The result information.

            public NumberRangeCreateResponse()
            {
            }
        }

        /// <summary>
        /// Remove an existing number range information object from the IceNet system.
        /// </summary>
        public class NumberRangeDeleteRequest
        {
            public string id { get; set; } // The object id of the number range information object to be removed from the IceNet system.

            public NumberRangeDeleteRequest()
            {
            }
        }

        /// <summary>
        /// Remove an existing number range information object from the IceNet system.
        /// </summary>
        public class NumberRangeDeleteResponse
        {
            public ServiceResult serviceResult { get; set; } // The result information.

            public NumberRangeDeleteResponse()
            {
            }
        }

        /// <summary>
        /// Read extended information of a specific number range information object.
        /// </summary>
        public class NumberRangeGetInfoRequest
        {
            public string id { get; set; } // The id of the requested number range information object.

            public NumberRangeGetInfoRequest()
            {
            }
        }

        /// <summary>
        /// Read extended information of a specific number range information object.
        /// </summary>
        public class NumberRangeGetInfoResponse
        {
            /// <summary>
            /// May be null when the caller's access right is below READ.
            /// </summary>
            public NumberRangeInfo numberRangeInfo { get; set; } // Additional information of a number range information object (only if accessRight >= READ).
            public ServiceResult serviceResult { get; set; } // The result information.

            public NumberRangeGetInfoResponse()
            {
            }
        }

        /// <summary>
        /// Read the list of existing number range information objects in the system.
        /// </summary>
        public class NumberRangeGetListRequest
        {
            public NumberRangeGetListRequest()
            {
            }
        }

        /// <summary>
        /// Read the list of existing number range information objects in the system.
        /// </summary>
        public class NumberRangeGetListResponse
        {
            public List<NumberRangeInfo> numberRangeList { get; set; } // The list of all available number range information objects.
            public ServiceResult serviceResult { get; set; } // The result information.

            public NumberRangeGetListResponse()
            {
            }
        }

        /// <summary>
        /// Get next number out of a specific number range information object and thus update it's next value.
        /// </summary>
        public class NumberRangeGetNextValueBlockRequest
        {
            public string id { get; set; } // The id of the requested number range information object.
            /// <summary>
            /// The number of values reserved in one call. The reply still holds a single long, not
            /// a list of the reserved values.
            /// </summary>
            public int blockSize { get; set; } // The size of the value block to be reserved

            public NumberRangeGetNextValueBlockRequest()
            {
            }
        }

        /// <summary>
        /// Get next number out of a specific number range information object and thus update it's next value.
        /// </summary>
        public class NumberRangeGetNextValueBlockResponse
        {
            public long value { get; set; } // The next number within of the specified number range.
            public ServiceResult serviceResult { get; set; } // The result information.

            public NumberRangeGetNextValueBlockResponse()
            {
            }
        }

        /// <summary>
        /// Preview a list of next numbers out of a given number range information object without changing the number range's next value.
        /// </summary>
        public class NumberRangeGetNextValuePreviewsRequest
        {
            /// <summary>
            /// The reply's previewValues carries no ids, so each value is matched to an id only by
            /// its position in this list.
            /// </summary>
            public List<string> ids { get; set; } // The ids of the requested number range information objects.

            public NumberRangeGetNextValuePreviewsRequest()
            {
            }
        }

        /// <summary>
        /// Preview a list of next numbers out of a given number range information object without changing the number range's next value.
        /// </summary>
        public class NumberRangeGetNextValuePreviewsResponse
        {
            /// <summary>
            /// Previews reserve nothing. A NumberRangeGetNextValueBlockRequest from any caller can
            /// take a previewed number before it is used.
            /// </summary>
            public List<long> previewValues { get; set; } // The next numbers within of the specified number ranges.
            public ServiceResult serviceResult { get; set; } // The result information.

            public NumberRangeGetNextValuePreviewsResponse()
            {
            }
        }

        /// <summary>
        /// Reset number range to its minimum value.
        /// </summary>
        public class NumberRangeResetRequest
        {
            public string id { get; set; } // The id of the requested number range information object.

            public NumberRangeResetRequest()
            {
            }
        }

        /// <summary>
        /// Reset number range to its minimum value.
        /// </summary>
        public class NumberRangeResetResponse
        {
            public ServiceResult serviceResult { get; set; } // The result information.

            public NumberRangeResetResponse()
            {
            }
        }

        /// <summary>
        /// Update number range range limits.
        /// </summary>
        public class NumberRangeUpdateRequest
        {
            /// <summary>
            /// Takes a full NumberRangeInfo, the same type that NumberRangeGetInfoResponse and
            /// NumberRangeGetListResponse return.
            /// </summary>
            public NumberRangeInfo numberRangeInfo { get; set; } // The updated number range information object.

            public NumberRangeUpdateRequest()
            {
            }
        }

        /// <summary>
        /// Update number range range limits.
        /// </summary>
        public class NumberRangeUpdateResponse
        {
            public ServiceResult serviceResult { get; set; } // The result information.

            public NumberRangeUpdateResponse()
            {
            }
        }

        /// <summary>
        /// Read value of indexed attribute definition flag.
        /// </summary>
        public class ObjAttrDefGetIndexedRequest
        {
            public string id { get; set; } // The ID of the attribute definition to read.

            public ObjAttrDefGetIndexedRequest()
            {
            }
        }

        /// <summary>
        /// Read value of indexed attribute definition flag.
        /// </summary>
        public class ObjAttrDefGetIndexedResponse
        {
            public bool indexed { get; set; } // The current value of indexed flag.
            public ServiceResult serviceResult { get; set; } // The result information.

            public ObjAttrDefGetIndexedResponse()
            {
            }
        }

        /// <summary>
        /// Modify value of indexed flags on attribute definition.
        /// </summary>
        public class ObjAttrDefSetIndexedRequest
        {
            public string id { get; set; } // The ID of the attribute definition to modify.
            public bool indexed { get; set; } // The new value of indexed flag.

            public ObjAttrDefSetIndexedRequest()
            {
            }
        }

        /// <summary>
        /// Modify value of indexed flags on attribute definition.
        /// </summary>
        public class ObjAttrDefSetIndexedResponse
        {
            public ServiceResult serviceResult { get; set; } // The result information.

            public ObjAttrDefSetIndexedResponse()
            {
            }
        }

        /// <summary>
        /// Change object type of a specific object.
        /// </summary>
        public class ObjectChangeObjTypeRequest
        {
            public string id { get; set; } // The id of the object whose object type shall be changed.
            public string objTypeId { get; set; } // The id of the new object type.

            public ObjectChangeObjTypeRequest()
            {
            }
        }

        /// <summary>
        /// Change object type of a specific object.
        /// </summary>
        public class ObjectChangeObjTypeResponse
        {
            public ServiceResult serviceResult { get; set; } // The result information.

            public ObjectChangeObjTypeResponse()
            {
            }
        }

        /// <summary>
        /// Create a new object in a folder.
        /// </summary>
        public class ObjectCreateRequest
        {
            public string folderId { get; set; } // The id of the folder to contain the newly created object.
            public string name { get; set; } // The name of the new object to create.
            public string description { get; set; } // The (optional) description of the new object to create.
            public string objTypeId { get; set; } // The object type of the new object.

            public ObjectCreateRequest()
            {
            }
        }

        /// <summary>
        /// Create a new object in a folder.
        /// </summary>
        public class ObjectCreateResponse
        {
            public ObjectInfoEx objectInfo { get; set; } // Additional object information of the new object.
            public ServiceResult serviceResult { get; set; } // The result information.

            public ObjectCreateResponse()
            {
            }
        }

        /// <summary>
        /// Create an object key.
        /// </summary>
        public class ObjectCreateKeyRequest
        {
            /// <summary>
            /// An object can hold several keys, and ObjectGetKeyListRequest lists all of them.
            /// </summary>
            public string id { get; set; } // The id of the object which shall receive the key.
            public string key { get; set; } // The new key to add to the object.

            public ObjectCreateKeyRequest()
            {
            }
        }

        /// <summary>
        /// Create an object key.
        /// </summary>
        public class ObjectCreateKeyResponse
        {
            public ServiceResult serviceResult { get; set; } // The result information.

            public ObjectCreateKeyResponse()
            {
            }
        }

        /// <summary>
        /// Delete an key from a specific object.
        /// </summary>
        public class ObjectDeleteKeyRequest
        {
            public string id { get; set; } // The id of the object to remove the key from.
            public string key { get; set; } // The key to remove.

            public ObjectDeleteKeyRequest()
            {
            }
        }

        /// <summary>
        /// Delete an key from a specific object.
        /// </summary>
        public class ObjectDeleteKeyResponse
        {
            public ServiceResult serviceResult { get; set; } // The result information.

            public ObjectDeleteKeyResponse()
            {
            }
        }

        /// <summary>
        /// Destroy an existing object.
        /// </summary>
        public class ObjectDestroyRequest
        {
            public string id { get; set; } // The id of the object to be destroyed.

            public ObjectDestroyRequest()
            {
            }
        }

        /// <summary>
        /// Destroy an existing object.
        /// </summary>
        public class ObjectDestroyResponse
        {
            public ServiceResult serviceResult { get; set; } // The result information.

            public ObjectDestroyResponse()
            {
            }
        }

        /// <summary>
        /// Export an object with meta-data and relationship information in XML format.
        /// </summary>
        public class ObjectExportDataXmlRequest
        {
            public string id { get; set; } // The id of the object which shall be exported.

            public ObjectExportDataXmlRequest()
            {
            }
        }

        /// <summary>
        /// Export an object with meta-data and relationship information in XML format.
        /// </summary>
        public class ObjectExportDataXmlResponse
        {
            public string xmlContent { get; set; } // The exported object's XML data.
            public ServiceResult serviceResult { get; set; } // The result information.

            public ObjectExportDataXmlResponse()
            {
            }
        }

        /// <summary>
        /// Read extended detail information about file contents, relationships and folders of a specific object.
        /// </summary>
        public class ObjectGetDetailsRequest
        {
            public string id { get; set; } // The id of the requested object.

            public ObjectGetDetailsRequest()
            {
            }
        }

        /// <summary>
        /// Read extended detail information about file contents, relationships and folders of a specific object.
        /// </summary>
        public class ObjectGetDetailsResponse
        {
            /// <summary>
            /// May be null when the caller's access right is below READ.
            /// </summary>
            public ObjectDetail objectDetail { get; set; } // Additional information of an object (only if accessRight >= READ).
            public ServiceResult serviceResult { get; set; } // The result information.

            public ObjectGetDetailsResponse()
            {
            }
        }

        /// <summary>
        /// Read extended information of a specific object.
        /// </summary>
        public class ObjectGetInfoRequest
        {
            public string id { get; set; } // The id of the requested object.

            public ObjectGetInfoRequest()
            {
            }
        }

        /// <summary>
        /// Read extended information of a specific object.
        /// </summary>
        public class ObjectGetInfoResponse
        {
            /// <summary>
            /// May be null when the caller's access right is below READ.
            /// </summary>
            public ObjectInfoEx objectInfo { get; set; } // Additional object information (only if accessRight >= READ).
            public ServiceResult serviceResult { get; set; } // The result information.

            public ObjectGetInfoResponse()
            {
            }
        }

        /// <summary>
        /// Read extended information of a specific object uniquely identified by a key.
        /// </summary>
        public class ObjectGetInfoByKeyRequest
        {
            public string key { get; set; } // The (unique) key of the requested object.

            public ObjectGetInfoByKeyRequest()
            {
            }
        }

        /// <summary>
        /// Read extended information of a specific object uniquely identified by a key.
        /// </summary>
        public class ObjectGetInfoByKeyResponse
        {
            /// <summary>
            /// May be null when the caller's access right is below READ.
            /// </summary>
            public ObjectInfoEx objectInfo { get; set; } // Additional object information (only if accessRight >= READ).
            public ServiceResult serviceResult { get; set; } // The result information.

            public ObjectGetInfoByKeyResponse()
            {
            }
        }

        /// <summary>
        /// Read the list of keys assigned to a specific object.
        /// </summary>
        public class ObjectGetKeyListRequest
        {
            public string id { get; set; } // The id of the object whose keys shall be read.

            public ObjectGetKeyListRequest()
            {
            }
        }

        /// <summary>
        /// Read the list of keys assigned to a specific object.
        /// </summary>
        public class ObjectGetKeyListResponse
        {
            public List<string> keyList { get; set; } // The list of all keys of the requested object.
            public ServiceResult serviceResult { get; set; } // The result information.

            public ObjectGetKeyListResponse()
            {
            }
        }

        /// <summary>
        /// Read the lock status of a specific object.
        /// </summary>
        public class ObjectGetLockRequest
        {
            public string id { get; set; } // The id of the requested object.

            public ObjectGetLockRequest()
            {
            }
        }

        /// <summary>
        /// Read the lock status of a specific object.
        /// </summary>
        public class ObjectGetLockResponse
        {
            /// <summary>
            /// A bool defaults to false, so a reply without this field reads as not locked.
            /// </summary>
            public bool isLocked { get; set; } // Flag indicating if the object is locked or not.
            /// <summary>
            /// Both lockedBy and lockedOn are null when isLocked is false, so check isLocked before
            /// reading them.
            /// </summary>
            public string lockedBy { get; set; } // When the object is locked, this attribute contains the user who has locked it (null otherwise).
            /// <summary>
            /// Kept as text, not as a DateTime, so it has to be parsed before use.
            /// DateTimeOffset.Parse reads ISO 8601.
            /// </summary>
            public string lockedOn { get; set; } // When the object is locked, this attribute contains the ISO 8601 timestamp of the lock action (null otherwise).
            public ServiceResult serviceResult { get; set; } // The result information.

            public ObjectGetLockResponse()
            {
            }
        }

        /// <summary>
        /// Read the list of policies active for a specific object.
        /// </summary>
        public class ObjectGetPoliciesRequest
        {
            public string id { get; set; } // The id of the requested object.

            public ObjectGetPoliciesRequest()
            {
            }
        }

        /// <summary>
        /// Read the list of policies active for a specific object.
        /// </summary>
        public class ObjectGetPoliciesResponse
        {
            /// <summary>
            /// May be null when the caller's access right is below READ.
            /// </summary>
            public List<PolicyInfo> policies { get; set; } // A list with the individual object policies (only if accessRight >= READ).
            public ServiceResult serviceResult { get; set; } // The result information.

            public ObjectGetPoliciesResponse()
            {
            }
        }

        /// <summary>
        /// Read the list of objects related to a specific object.
        /// </summary>
        public class ObjectGetRelationshipsRequest
        {
            public string id { get; set; } // The id of the requested object.
            public string relTypeId { get; set; } // An optional (empty if no filtering) id of a specific relation type to additionally constrain the returned relations.
            /// <summary>
            /// If left unset, this holds the enum value 0.
            /// </summary>
            public RelDirection relDirection { get; set; } // The relation direction to constrain the resulting list: LEFT (relation leading away from this object), RIGHT (relation directed to this object) or BOTH (relation in either direction).

            public ObjectGetRelationshipsRequest()
            {
            }
        }

        /// <summary>
        /// Read the list of objects related to a specific object.
        /// </summary>
        public class ObjectGetRelationshipsResponse
        {
            public List<RelationshipInfo> relationshipInfoList { get; set; } // The list of relationship information with related object details.
            public ServiceResult serviceResult { get; set; } // The result information.

            public ObjectGetRelationshipsResponse()
            {
            }
        }

        /// <summary>
        /// Read all table attribute values of a specific object.
        /// </summary>
        public class ObjectGetTableAttrValuesRequest
        {
            public string id { get; set; } // The id of the object which attribute table values shall be read.

            public ObjectGetTableAttrValuesRequest()
            {
            }
        }

        /// <summary>
        /// Read all table attribute values of a specific object.
        /// </summary>
        public class ObjectGetTableAttrValuesResponse
        {
            public List<TableAttrValueRowInfo> tableAttrValues { get; set; } // A collection of table attribute value row information objects ordered by attribute id and row index.
            public ServiceResult serviceResult { get; set; } // The result information.

            public ObjectGetTableAttrValuesResponse()
            {
            }
        }

        /// <summary>
        /// Lock a specific object to prevent other users from accessing it.
        /// </summary>
        public class ObjectLockRequest
        {
            /// <summary>
            /// The lock stays on the object. ObjectGetLockRequest shows who holds it and since
            /// when.
            /// </summary>
            public string id { get; set; } // The id of the object to lock.

            public ObjectLockRequest()
            {
            }
        }

        /// <summary>
        /// Lock a specific object to prevent other users from accessing it.
        /// </summary>
        public class ObjectLockResponse
        {
            public ServiceResult serviceResult { get; set; } // The result information.

            public ObjectLockResponse()
            {
            }
        }

        /// <summary>
        /// Move a specific object to another folder.
        /// </summary>
        public class ObjectMoveToRequest
        {
            public string id { get; set; } // The id of the object to move.
            public string folderId { get; set; } // The id of the new folder.

            public ObjectMoveToRequest()
            {
            }
        }

        /// <summary>
        /// Move a specific object to another folder.
        /// </summary>
        public class ObjectMoveToResponse
        {
            public ServiceResult serviceResult { get; set; } // The result information.

            public ObjectMoveToResponse()
            {
            }
        }

        /// <summary>
        /// Change the (zero-based) position of a specific relationship within a sequence of relationships of one relationship type related to a specific object.
        /// </summary>
        public partial class ObjectOrderRelationshipsRequest
        {
            public string id { get; set; } // The id of the object (left) whose relationships position shall be changed.
            public string relTypeId { get; set; } // An optional id of a specific relation type with more than two relationship attributes allowed to sequence relationships of specific relationship type only.
            /// <summary>
            /// Unlike in ObjectGetRelationshipsRequest, BOTH is not one of the directions listed
            /// for ordering.
            /// </summary>
            public RelDirection relDirection { get; set; } // The relation direction LEFT (relation leading away from the object addressed) or RIGHT (relation directed to this object) to constrain the resulting list.
        }
    }
}
