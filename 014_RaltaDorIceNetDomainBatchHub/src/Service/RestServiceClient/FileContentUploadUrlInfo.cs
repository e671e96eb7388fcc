using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.BatchHub.Service.RestServiceClient
{
    /// <summary>
    /// Upload target for file content. With one URL the whole file goes up in a single request and
    /// no close call is needed. With several URLs, each part must be uploaded to its own URL and
    /// then CloseFileContentUpload must be called, or the upload is not finished. Every part except
    /// the last must be at least PartSizeMin and at most PartSizeMax bytes, and a value of 0 means
    /// no limit is defined for that bound. For example, a 25 MB file with a 10 MB part size takes
    /// parts of 10, 10 and 5 MB. The number of parts is limited by the store, for example to 10000
    /// on AWS S3.
    /// </summary>
    public class FileContentUploadUrlInfo
    {
        /// <summary>
        /// The name of the vault where the file content is stored.
        /// </summary>
        public string VaultName { get; set; }

        /// <summary>
        /// The VaultInterface type that provides the methods for accessing get the content.
        /// This is encoded as string representation of the VaultInterfaceType enum.
        /// </summary>
        public string VaultInterfaceType { get; set; }

        /// <summary>
        /// The uuid of the content. This is a generated unique id. Sometimes it is also
        /// shown internally in error messages and logs.
        /// </summary>
        public string ContentUuid { get; set; }

        /// <summary>
        /// A number of pre-signed URLs that can be used to upload parts of the file content to the Vault
        /// Service interface of the BatchHub Store. If parts are used then the URLs are chunks
        /// of the content (file) where the part size is dependent on the BatchHub Store type.
        /// 
        /// Parts are used if the IsMultiPartRequired return value is true.
        /// The number of parts is limited by the BatchHub store type, for instance to 10,000 in the case of AWS S3.
        /// The complete file upload is finished with the call of the CloseFileContentUpload method after all parts have been uploaded.
        /// 
        /// If the content (file) only consists of a single part (IsMultiPartRequired is false) then there is only
        /// one URL which can be used for the complete upload of the content and the call of the CloseFileContentUpload
        /// method is not needed.
        /// </summary>
        public List<string> UploadUrls { get; set; }

        /// <summary>
        /// The minimum size of a file part that must be used when using multipart uploads (all parts, except the final one). 
        /// If no part size is specified then a value of zero is returned indicating that no part size is defined.
        /// </summary>
        public long PartSizeMin { get; set; }

        /// <summary>
        /// The maximum size of a file part that can be used when using multipart uploads. 
        /// If no part size is specified then a value of zero is returned indicating that no part size is defined.
        /// </summary>
        public long PartSizeMax { get; set; }
    }
}
