using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.UserManagement;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    /// <summary>
    /// Vault protocol that keeps file content as a blob on content records already stored in the
    /// database. Every operation first resolves the UUID to its record, so an unknown UUID fails
    /// with VaultProtocolException code 6001 before anything is written.
    /// </summary>
    public class DatabaseVaultProtocol : IVaultProtocol
    {
        /// <summary>
        /// Returned by every chunked-upload start. The part methods never read it, because appends
        /// are ordered only by the sequence of calls.
        /// </summary>
        private const string CorrelationIdDummy = "#";

        private IDatabaseRepository _repository;
        private IVault _vault;

        /// <summary>
        /// Create a new instance of vault protocol manager for accessing content
        /// information in database.
        /// </summary>
        /// <param name="pRepository">Repository object for database access</param>
        /// <param name="pVault">Vault that should be using for content import or export</param>
        public DatabaseVaultProtocol(IDatabaseRepository pRepository, IVault pVault)
        {
            _repository = pRepository;
            _vault = pVault;
        }

        #region Vault protocol
        /// <summary>
        /// Test connection to storage service for Vault. 
        /// The database storage is always reported as reachable.
        /// </summary>
        /// <param name="message">If connection failed, outputs error message. Otherwise outputs empty string.</param>
        /// <returns>True if connection successful</returns>
        public bool TestConnection(out string message)
        {
            message = string.Empty;
            return true;
        }

        /// <summary>
        /// Creates new content on the storage service.
        /// </summary>
        /// <param name="uuid">Universal unique identifier of the content.</param>
        /// <param name="aContent">Content as array of byte.</param>
        public void CreateFileContent(string uuid, byte[] aContent)
        {
            try
            {
                ContentRecord contentRecord = GetContentByUuid(uuid);

                // The delegate captures the record, and DeferrTransaction decides which
                // transaction runs it.
                Transactional transaction = delegate
                {
                    _repository.Database.FileContentWriteBlob(contentRecord.Id,
                        aContent);
                };
                DeferrTransaction(transaction);
            }
            catch (VaultProtocolException)
            {
                // VaultProtocolException is rethrown as is, so the not-found error keeps its code
                // instead of being wrapped again.
                throw;
            }
            catch (Exception e)
            {
                throw new VaultProtocolException(_vault.Name,
                    String.Format("Error creating file content [UUID={0}]: {1}",
                        uuid, e.Message), e);
            }
        }

        /// <summary>
        /// Gets minimum content part size.
        /// </summary>
        /// <returns>Minimum content part size (on bytes).</returns>
        public long PartSizeMin
        {
            // No lower limit, so a part may be empty.
            get { return 0; }
        }

        /// <summary>
        /// Gets maximum content part size.
        /// </summary>
        /// <returns>Maximum content part size (on bytes).</returns>
        public long PartSizeMax
        {
            // No upper limit; a single part may carry the whole content.
            get { return Int64.MaxValue; }
        }

        /// <summary>
        /// Creates new content on the storage service.
        /// </summary>
        /// <param name="uuid">Universal unique identifier of the content.</param>
        /// <returns>Correlation identifier which must be used with consequently transfer parts.</returns>
        public string CreateFileContentPartStart(string uuid)
        {
            try
            {
                ContentRecord contentRecord = GetContentByUuid(uuid);

                Transactional transaction = delegate
                {
                    // Writing an empty blob replaces any earlier content, so the appends that
                    // follow build the content from zero bytes.
                    _repository.Database.FileContentWriteBlob(contentRecord.Id, new byte[0]);
                };
                DeferrTransaction(transaction);
                return CorrelationIdDummy;
            }
            catch (VaultProtocolException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new VaultProtocolException(_vault.Name,
                    String.Format("Error starting file content [UUID={0}] creation: {1}",
                        uuid, e.Message), e);
            }
        }

        /// <summary>
        /// Creates new content part on the storage service.
        /// </summary>
        /// <param name="uuid">Universal unique identifier of the content.</param>
        /// <param name="correlationId">Correlation identifier for content transfer, which was received from <see cref="IVaultProtocol.CreateFileContentPartStart"/></param>
        /// <param name="sequenceNumber">Sequential number for each part starting from zero. Since append block operation is consequently dependent in terms of adding content, sequential series should begin from zero in terms of sequence number of a content part. Each consequently part must be sent in the order of sequence no matter how many requests with insufficient sequence were sent.</param>
        /// <param name="offset">Content offset by this part in bytes. In context of continual dependency of block append operations the value is ignored.</param>
        /// <param name="aContentPart">Content part as array of byte.</param>
        public void CreateFileContentPartContinue(string uuid, string correlationId, int sequenceNumber, long offset, byte[] aContentPart)
        {
            try
            {
                ContentRecord contentRecord = GetContentByUuid(uuid);

                Transactional transaction = delegate
                {
                    // Bytes go to the end of the current blob; offset and sequence number play no
                    // part. Parts must therefore arrive in order, and a part sent twice is stored
                    // twice.
                    _repository.Database.FileContentWriteBlobAppend(contentRecord.Id,
                        aContentPart);
                };
                DeferrTransaction(transaction);
            }
            catch (VaultProtocolException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new VaultProtocolException(_vault.Name,
                    String.Format("Error continuing file content [UUID={0}] creation: {1}",
                        uuid, e.Message), e);
            }
        }

        /// <summary>
        /// Marks created content part as complete.
        /// </summary>
        /// <param name="uuid">Universal unique identifier of the content.</param>
        /// <param name="correlationId">Correlation identifier for content transfer, which was received from <see cref="IVaultProtocol.CreateFileContentPartStart"/></param>
        /// <param name="count">Count of parts for which an object should be completed.</param>
        /// <param name="offset">Content offset by this part in bytes.</param>
        public void CreateFileContentPartComplete(string uuid, string correlationId, int count, long offset = -1)
        {
            try
            {
                // Only checks that the content exists. The parts were already appended as they
                // arrived, so nothing is written here.
                ContentRecord contentRecord = GetContentByUuid(uuid);
            }
            catch (VaultProtocolException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new VaultProtocolException(_vault.Name,
                    String.Format("Error completing file content [UUID={0}] creation: {1}",
                        uuid, e.Message), e);
            }
        }

        /// <summary>
        /// Marks created content part as rejected.
        /// </summary>
        /// <param name="uuid">Universal unique identifier of the content.</param>
        /// <param name="correlationId">Correlation identifier for content transfer, which was received from <see cref="IVaultProtocol.CreateFileContentPartStart"/></param>
        /// <param name="count">Count of parts for which an object should be cancelled (canceling one part means that all details will be cleaned up in the storage).</param>
        public void CreateFileContentPartCancel(string uuid, string correlationId, int count)
        {
            try
            {
                ContentRecord contentRecord = GetContentByUuid(uuid);

                Transactional transaction = delegate
                {
                    // Cancelling removes the whole blob, including every part appended so far, not
                    // just one part.
                    _repository.Database.FileContentDeleteBlob(contentRecord.Id);
                };
                DeferrTransaction(transaction);
            }
            catch (VaultProtocolException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new VaultProtocolException(_vault.Name,
                    String.Format("Error canceling file content [UUID={0}] creation: {1}",
                        uuid, e.Message), e);
            }
        }

        /// <summary>
        /// Checks if appending is supported.
        /// </summary>
        public bool IsAppendSupported
        {
            get { return true; }
        }

        /// <summary>
        /// Appends data to exsisting content on the storage service.
        /// </summary>
        /// <param name="uuid">Universal unique identifier of the content that must be modified.</param>
        /// <param name="aContent">New data, that most be appended to exsisting content, given as array of byte.</param>
        public void AppendFileContent(string uuid, byte[] aContent)
        {
            try
            {
                ContentRecord contentRecord = GetContentByUuid(uuid);

                Transactional transaction = delegate
                {
                    _repository.Database.FileContentWriteBlobAppend(contentRecord.Id,
                        aContent);
                };
                DeferrTransaction(transaction);
            }
            catch (VaultProtocolException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new VaultProtocolException(_vault.Name,
                    String.Format("Error appending to file content [UUID={0}]: {1}",
                        uuid, e.Message), e);
            }
        }

        /// <summary>
        /// Deletes content on the storage service. Delete operation cannot be reverted.
        /// </summary>
        /// <param name="uuid">Universal unique identifier of the content that must be deleted.</param>
        public void DeleteFileContent(string uuid)
        {
            try
            {
                ContentRecord contentRecord = GetContentByUuid(uuid);

                Transactional transaction = delegate
                {
                    _repository.Database.FileContentDeleteBlob(contentRecord.Id);
                };
                DeferrTransaction(transaction);
            }
            catch (VaultProtocolException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new VaultProtocolException(_vault.Name,
                    String.Format("Error deleting file content [UUID={0}]: {1}",
                        uuid, e.Message), e);
            }
        }

        /// <summary>
        /// Retrieves content part and it's size.
        /// </summary>
        /// <param name="uuid">Universal unique identifier of the content.</param>
        /// <param name="aContent">Retrieved content as array of byte.</param>
        /// <returns>Content size in bytes.</returns>
        public long RetrieveFileContent(string uuid, out byte[] aContent)
        {
            try
            {
                ContentRecord contentRecord = GetContentByUuid(uuid);
                _repository.Database.FileContentReadBlob(contentRecord.Id, out aContent);
                // The size reported is simply the length of the array read.
                return aContent.Length;
            }
            catch (VaultProtocolException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new VaultProtocolException(_vault.Name,
                    String.Format("Error retrieving file content [UUID={0}]: {1}",
                        uuid, e.Message), e);
            }
        }

        /// <summary>
        /// Retrieves content part and it's size.
        /// </summary>
        /// <param name="uuid">Universal unique identifier of the content.</param>
        /// <param name="offset">Content offset by this part in bytes.</param>
        /// <param name="size">Expected content part size.</param>
        /// <param name="aContent">Retrieved content as array of byte.</param>
        /// <returns>Actual content size in bytes.</returns>
        public long RetrieveFileContentPart(string uuid, long offset, int size, out byte[] aContent)
        {
            try
            {
                ContentRecord contentRecord = GetContentByUuid(uuid);
                _repository.Database.FileContentReadBlobPart(contentRecord.Id, offset, size, out aContent);
                // Returns the total content size, not the part length. For example, reading 100
                // bytes at offset 0 of a 1000-byte content returns 1000, while aContent holds 100
                // bytes. The size comes from a second lookup by UUID.
                return GetFileContentSize(uuid);
            }
            catch (VaultProtocolException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new VaultProtocolException(_vault.Name,
                    String.Format("Error retrieving part of file content [UUID={0}]: {1}",
                        uuid, e.Message), e);
            }
        }

        /// <summary>
        /// Retrieves size of content stream.
        /// </summary>
        /// <param name="uuid">Universal unique identifier of the content.</param>
        /// <returns>Actual content size in bytes or -1 if content size is unknown.</returns>
        public long GetFileContentSize(string uuid)
        {
            try
            {
                ContentRecord contentRecord = GetContentByUuid(uuid);
                long contentSize = -1;
                _repository.Database.FileContentGetBlobSize(contentRecord.Id, out contentSize);
                return contentSize;
            }
            catch (VaultProtocolException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new VaultProtocolException(_vault.Name,
                    String.Format("Error retrieving file content [UUID={0}] size: {1}",
                        uuid, e.Message), e);
            }
        }

        /// <summary>
        /// Gets archive storage content list from database.
        /// </summary>
        /// <param name="continuationToken">Token which was returned in the previous call result as <paramref name="nextContinuationToken"/>. Use null or empty value for first invocation.</param>
        /// <param name="maxResults">Maximum count of results on one request. Use 0 if no limit needed.</param>
        /// <param name="isContinued">True if received partial results set and continuation token is used to receive next set.</param>
        /// <param name="nextContinuationToken">Token to use for receiveing next set in next request. If isContinued is True this parameter cannot be null or empty.</param>
        /// <returns>List of items that store information about content UUID and size.</returns>
        public List<FileContentListItem> ListFileContents(string continuationToken, int maxResults,
            out bool isContinued, out string nextContinuationToken)
        {
            // These defaults mean "no further page" unless a full page is read below.
            isContinued = false;
            nextContinuationToken = null;
            List<FileContentListItem> result = new List<FileContentListItem>();
            try
            {
                ContentRecord[] contentRecords;
                // Results are always limited to this vault. The continuation-token filter is added
                // only when a token was given, so null and empty both start from the first page.
                _repository.Database.FileContentGetList(FileContentFilter.Vault
                    | (!String.IsNullOrEmpty(continuationToken) ? FileContentFilter.UuidGreaterThan : FileContentFilter.None),
                    _vault.Id, DateTime.MinValue, DateTime.MinValue,
                    continuationToken, null, maxResults, out contentRecords);

                // A page counts as continued only when it came back full. With maxResults 50, 50
                // rows means continued and 49 rows means last page. With maxResults 0 a non-empty
                // result never equals 0, so no continuation is reported.
                isContinued = contentRecords.Length > 0 && contentRecords.Length == maxResults;
                // The UUID of the last record on this page becomes the token. The next call passes
                // it back with the continuation-token filter.
                nextContinuationToken = (isContinued ? contentRecords.Last().Uuid : null);

                result.AddRange(contentRecords.Select(contentRecord => new FileContentListItem
                {
                    ContentUuid = contentRecord.Uuid,
                    ContentSize = contentRecord.Size
                }));
            }
            catch (VaultProtocolException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new VaultProtocolException(_vault.Name,
                    String.Format("Error listing content info: {0}",
                        e.Message), e);
            }
            return result;
        }
        #endregion

        #region Implementation
        /// <summary>
        /// Lookup shared by all protocol operations. It throws VaultProtocolException 6001 when no
        /// record matches, which the callers rethrow unwrapped.
        /// </summary>
        private ContentRecord GetContentByUuid(string uuid)
        {
            bool found;
            ContentRecord contentRecord;
            _repository.Database.FileContentGetDetailsByUuid(uuid, out found, out contentRecord);
            if (!found)
                throw new VaultProtocolException(_vault.Name,
                    6001,
                    String.Format("File content [UUID={0}] not found.", uuid), "", null);

            return contentRecord;
        }

        /// <summary>
        /// When the repository already has an active transaction context, the write runs inside it
        /// so it commits or rolls back with the caller's work. Otherwise it runs in its own
        /// transaction through ExecuteTransaction.
        /// </summary>
        private void DeferrTransaction(Transactional transaction)
        {
            if (_repository.TransactionContext != null)
                transaction();
            else
                _repository.ExecuteTransaction(transaction);
        }
        #endregion
    }
}
