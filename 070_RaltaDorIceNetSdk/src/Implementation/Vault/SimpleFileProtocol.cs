using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace RaltaDor.IceNet.Sdk.Implementation.Vault
{
    /// <summary>
    ///  A simple vault protocol saving file contents directly into the local operating system file systems.
    /// </summary>
    public class SimpleFileProtocol : IVaultProtocol
    {
        #region Public types

        /// <summary>
        ///  Delegate to be called with a stream of file contents.
        /// </summary>
        /// <param name="pStream">Open stream on file contents.</param>
        public delegate void AccessStreamFunction(Stream pStream);

        #endregion

        #region Members

        private string _VaultName;
        private string _VaultBasePath;
        private bool _UseFlatStructure;

        /// <summary>
        /// Accepts 32 to 36 characters of hex digits and hyphens, so both "N" and hyphenated "D"
        /// forms pass. Only the character set and length are checked, not hyphen positions, but the
        /// pattern also keeps path separators and ".." out of the file path.
        /// </summary>
        private static readonly Regex _UuidPattern = new Regex(@"^[0-9a-fA-F\-]{32,36}$");

        private static readonly ILogger cCoreLog = LoggingUtils.GetLogger("ic.sk.vp");

        #endregion

        #region Constructors

        /// <summary>
        ///  Constructor.
        /// </summary>
        /// <param name="vaultName"></param>
        /// <param name="vaultBasePath"></param>
        /// <param name="useFlatStructure"></param>
        public SimpleFileProtocol(string vaultName, string vaultBasePath, bool useFlatStructure)
        {
            _VaultName = vaultName;
            _VaultBasePath = vaultBasePath;
            _UseFlatStructure = useFlatStructure;
        }

        #endregion

        #region IVaultProtocol

        /// <summary>
        ///  Tests the connection to the vault implementation. If it cannot connect the message returns the error message.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <returns>Connection state.</returns>
        public bool TestConnection(out string message)
        {
            message = string.Empty;

            try
            {
                if (!Directory.Exists(_VaultBasePath))
                {
                    message = "Vault connection failed: BasePath directory not found.";
                    return false;
                }
            }
            catch (Exception exc)
            {
                message = "Vault connection failed: " + exc.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        ///  Create a new content from binary data.
        /// </summary>
        /// <param name="contentUuid">UUID of the file content to be created.</param>
        /// <param name="aContent">Content data.</param>
        /// <exception cref="VaultProtocolException"></exception>
        public void CreateFileContent(string contentUuid, byte[] aContent)
        {
            ExceptionUtils.CheckParamNotNull(nameof(contentUuid), contentUuid, true);
            ExceptionUtils.CheckParamNotNull(nameof(aContent), aContent);

            cCoreLog.DebugFormat("SimpleFileProtocol.CreateFileContent: [Vault={0}] [UUID={1}] Size=[{2}]", _VaultName, contentUuid, aContent.Length);

            ValidateContentUUID(contentUuid);

            try
            {
                // WriteAllBytes overwrites an existing content with the same UUID instead of
                // failing.
                File.WriteAllBytes(GetFilePath(contentUuid), aContent);
            }
            catch (VaultProtocolException)
            {
                throw;
            }
            catch (Exception exc)
            {
                RaiseVaultProtocolException(
                    VaultProtocolErrorCode.VaultProtocolOthers,
                    string.Format("Error creating file content [UUID={0}]: {1}", contentUuid, exc.Message), 
                    "", exc);
            }
        }

        /// <summary>
        ///  Minimal size of a part in bytes
        /// </summary>
        public long PartSizeMin
        {
            get { return 0; }
        }
    
        /// <summary>
        ///  Maximal size of a part in bytes
        /// </summary>
        public long PartSizeMax
        {
            get { return long.MaxValue; }
        }

        /// <summary>
        ///  Creates the start of a multipart content creation. Lock the resources and reserve the minimum needed size.
        /// </summary>
        /// <param name="contentUuid">UUID of the file content to be created.</param>
        /// <returns>Correlation ID of this multipart creation.</returns>
        /// <exception cref="VaultProtocolException"></exception>
        public string CreateFileContentPartStart(string contentUuid)
        {
            ExceptionUtils.CheckParamNotNull(nameof(contentUuid), contentUuid, true);
            
            cCoreLog.DebugFormat("SimpleFileProtocol.CreateFileContentPartStart: [Vault={0}] [UUID={1}]", _VaultName, contentUuid);

            ValidateContentUUID(contentUuid);

            try
            {
                // Parts are collected in a ".crt" sibling of the final file. This keeps readers
                // from seeing a half-written content until Complete renames it. Calling Start
                // again truncates any earlier partial file.
                File.WriteAllBytes(GetFilePath(contentUuid) + ".crt", new byte[0]);
            }
            catch (VaultProtocolException)
            {
                throw;
            }
            catch (Exception exc)
            {
                RaiseVaultProtocolException(
                    VaultProtocolErrorCode.VaultProtocolOthers,
                    string.Format("Error starting file content [UUID={0}] creation: {1}", contentUuid, exc.Message),
                    "", exc);
            }

            // Every upload of a content shares the same ".crt" file, keyed only by UUID. Two
            // concurrent uploads of the same UUID would therefore write into one file.
            return "#"; // no actual correlation needed, doesn't matter
        }

        /// <summary>
        ///  Continues the multipart creation of a content. Fill in data and reserve for more if needed.
        /// </summary>
        /// <param name="contentUuid">UUID of the file content to be created.</param>
        /// <param name="correlationId">Correlation ID of this multipart creation.</param>
        /// <param name="sequenceNumber">Sequence number of this part.</param>
        /// <param name="offset">Start offset of this part. -1 if not given</param>
        /// <param name="aContentPart">Chunk of the content to fill in this part.</param>
        /// <exception cref="VaultProtocolException"></exception>
        public void CreateFileContentPartContinue(string contentUuid, string correlationId, int sequenceNumber, long offset, byte[] aContentPart)
        {
            ExceptionUtils.CheckParamNotNull(nameof(contentUuid), contentUuid, true);
            ExceptionUtils.CheckParamNotNull(nameof(correlationId), correlationId, true);
            ExceptionUtils.CheckParamNotNull("aContent", aContentPart);

            cCoreLog.DebugFormat("SimpleFileProtocol.CreateFileContentPartContinue: [Vault={0}] [UUID={1}] [CID={2}] [SNR={3}] Size=[{4}]", _VaultName, contentUuid, correlationId, sequenceNumber, aContentPart.Length);

            ValidateContentUUID(contentUuid);

            try
            {
                string filePath = GetFilePath(contentUuid) + ".crt";
                if (!File.Exists(filePath))
                {
                    RaiseVaultProtocolException(
                    VaultProtocolErrorCode.VaultProtocolUuidNotFound,
                    string.Format("CreateFileContentPartContinue failed: partial file content [UUID={0}] [CID={1}] not found.", contentUuid, correlationId),
                    "");
                }

                // Parts are appended in the order the calls arrive. sequenceNumber and offset are
                // only logged, so callers must send parts in order and without gaps.
                using (FileStream fs = File.Open(filePath, FileMode.Append))
                {
                    using (BinaryWriter writer = new BinaryWriter(fs))
                    {
                        writer.Write(aContentPart);
                    }
                }
            }
            catch (VaultProtocolException)
            {
                throw;
            }
            catch (Exception exc)
            {
                RaiseVaultProtocolException(
                    VaultProtocolErrorCode.VaultProtocolOthers,
                    string.Format("Error continuing file content [UUID={0}] creation: {1}", contentUuid, exc.Message),
                    "", exc);
            }
        }
    
        /// <summary>
        ///  Completes the multipart creation of a content. Truncate file of the content if needed.
        /// </summary>
        /// <param name="contentUuid">UUID of the file content to be created.</param>
        /// <param name="correlationId">Correlation ID of this multipart creation.</param>
        /// <param name="sequenceCount">The number of parts in the sequence.</param>
        /// <param name="offset">End offset of the last part, total content size. -1 if not given.</param>
        /// <exception cref="VaultProtocolException"></exception>
        public void CreateFileContentPartComplete(string contentUuid, string correlationId, int sequenceCount, long offset = -1)
        {
            ExceptionUtils.CheckParamNotNull(nameof(contentUuid), contentUuid, true);
            ExceptionUtils.CheckParamNotNull(nameof(correlationId), correlationId, true);

            cCoreLog.DebugFormat("SimpleFileProtocol.CreateFileContentPartComplete: [Vault={0}] [UUID={1}] [CID={2}] [SCNT={3}]", _VaultName, contentUuid, correlationId, sequenceCount);

            ValidateContentUUID(contentUuid);

            try
            {
                string filePath = GetFilePath(contentUuid);
                string filePathTmp = filePath + ".crt";
                if (!File.Exists(filePathTmp))
                {
                    RaiseVaultProtocolException(
                    VaultProtocolErrorCode.VaultProtocolUuidNotFound,
                    string.Format("CreateFileContentPartComplete failed: partial file content [UUID={0}] [CID={1}] not found.", contentUuid, correlationId),
                    "");
                }

                // File.Move throws if the final file already exists. That case is reported as
                // ErrProtocol, and the ".crt" file is kept. sequenceCount and offset are not used
                // to check the size.
                File.Move(filePathTmp, filePath);
            }
            catch (VaultProtocolException)
            {
                throw;
            }
            catch (Exception exc)
            {
                RaiseVaultProtocolException(
                    VaultProtocolErrorCode.VaultProtocolOthers,
                    string.Format("Error completing file content [UUID={0}] creation: {1}", contentUuid, exc.Message),
                    "", exc);
            }
        }

        /// <summary>
        ///  Cancels and deletes the partial creation of a content.
        /// </summary>
        /// <param name="contentUuid">UUID of the file content to be created.</param>
        /// <param name="correlationId">Correlation ID of this multipart creation.</param>
        /// <param name="sequenceCount">Expected count of parts received. Needed if any part is skipped for some reason, otherwise pass -1.</param>
        /// <exception cref="VaultProtocolException"></exception>
        public void CreateFileContentPartCancel(string contentUuid, string correlationId, int sequenceCount)
        {
            ExceptionUtils.CheckParamNotNull(nameof(contentUuid), contentUuid, true);
            ExceptionUtils.CheckParamNotNull(nameof(correlationId), correlationId, true);

            cCoreLog.DebugFormat("SimpleFileProtocol.CreateFileContentPartCancel: [Vault={0}] [UUID={1}] [CID={2}] [SCNT={3}]", _VaultName, contentUuid, correlationId, sequenceCount);

            ValidateContentUUID(contentUuid);

            try
            {
                string filePathTmp = GetFilePath(contentUuid) + ".crt";
                // Cancel succeeds even when nothing was started, so calling it twice is harmless.
                if (File.Exists(filePathTmp))
                {
                    File.Delete(filePathTmp);
                }
            }
            catch (VaultProtocolException)
            {
                throw;
            }
            catch (Exception exc)
            {
                RaiseVaultProtocolException(
                    VaultProtocolErrorCode.VaultProtocolOthers,
                    string.Format("Error cancelling file content [UUID={0}] creation: {1}", contentUuid, exc.Message),
                    "", exc);
            }
        }

        /// <summary>
        ///  Property indicating if this vault protocol supports adding of new content data at the end of existing one.
        /// </summary>
        public bool IsAppendSupported
        {
            get { return true; }
        }

        /// <summary>
        ///  Appending new content to existing file content data.
        /// </summary>
        /// <param name="contentUuid">UUID of the file content to be created.</param>
        /// <param name="aContent">Content data to be appended.</param>
        /// <exception cref="VaultProtocolException"></exception>
        public void AppendFileContent(string contentUuid, byte[] aContent)
        {
            ExceptionUtils.CheckParamNotNull(nameof(contentUuid), contentUuid, true);
            ExceptionUtils.CheckParamNotNull(nameof(aContent), aContent);

            cCoreLog.DebugFormat("SimpleFileProtocol.AppendFileContent: [Vault={0}] [UUID={1}] Size=[{2}]", _VaultName, contentUuid, aContent.Length);

            ValidateContentUUID(contentUuid);

            try
            {
                string filePath = GetExistingFilePath(contentUuid);
                if (!File.Exists(filePath))
                {
                    RaiseVaultProtocolException(
                    VaultProtocolErrorCode.VaultProtocolUuidNotFound,
                    string.Format("AppendFileContent failed: file content [UUID={0}] not found.", contentUuid),
                    "");
                }

                using (FileStream fs = File.Open(filePath, FileMode.Append))
                {
                    using (BinaryWriter writer = new BinaryWriter(fs))
                    {
                        writer.Write(aContent);
                    }
                }
            }
            catch (VaultProtocolException)
            {
                throw;
            }
            catch (Exception exc)
            {
                RaiseVaultProtocolException(
                    VaultProtocolErrorCode.VaultProtocolOthers,
                    string.Format("Error appending to file content [UUID={0}]: {1}", contentUuid, exc.Message),
                    "", exc);
            }
        }

        /// <summary>
        ///  Deletes the file content of a content item.
        /// </summary>
        /// <param name="contentUuid">UUID of the file content to be deleted.</param>
        public void DeleteFileContent(string contentUuid)
        {
            ExceptionUtils.CheckParamNotNull(nameof(contentUuid), contentUuid, true);

            cCoreLog.DebugFormat("SimpleFileProtocol.DeleteFileContent: [Vault={0}] [UUID={1}]", _VaultName, contentUuid);

            ValidateContentUUID(contentUuid);

            try
            {
                string filePath = GetExistingFilePath(contentUuid);
                if (!File.Exists(filePath))
                {
                    RaiseVaultProtocolException(
                    VaultProtocolErrorCode.VaultProtocolUuidNotFound,
                    string.Format("DeleteFileContent failed: file content [UUID={0}] not found.", contentUuid),
                    "");
                }

                File.Delete(filePath);
            }
            catch (VaultProtocolException)
            {
                throw;
            }
            catch (Exception exc)
            {
                RaiseVaultProtocolException(
                    VaultProtocolErrorCode.VaultProtocolOthers,
                    string.Format("Error deleting file content [UUID={0}]: {1}", contentUuid, exc.Message),
                    "", exc);
            }
        }
    
        /// <summary>
        ///  Retrieves a file content as a whole.
        /// </summary>
        /// <param name="contentUuid">UUID of the file content to be retrieved.</param>
        /// <param name="aContent">Content data.</param>
        /// <returns>Size of the retrieved data in bytes.</returns>
        /// <exception cref="VaultProtocolException"></exception>
        public long RetrieveFileContent(string contentUuid, out byte[] aContent)
        {
            ExceptionUtils.CheckParamNotNull(nameof(contentUuid), contentUuid, true);

            cCoreLog.DebugFormat("SimpleFileProtocol.RetrieveFileContent: [Vault={0}] [UUID={1}]", _VaultName, contentUuid);

            ValidateContentUUID(contentUuid);
            
            // RaiseVaultProtocolException always throws, so when the return line is reached,
            // aContent has been set by ReadAllBytes.
            aContent = null;
            try
            {
                string filePath = GetExistingFilePath(contentUuid);
                if (!File.Exists(filePath))
                {
                    RaiseVaultProtocolException(
                    VaultProtocolErrorCode.VaultProtocolUuidNotFound,
                    string.Format("RetrieveFileContent failed: file content [UUID={0}] not found.", contentUuid),
                    "");
                }

                aContent = File.ReadAllBytes(filePath);
            }
            catch (VaultProtocolException)
            {
                throw;
            }
            catch (Exception exc)
            {
                RaiseVaultProtocolException(
                    VaultProtocolErrorCode.VaultProtocolOthers,
                    string.Format("Error retrieving file content [UUID={0}]: {1}", contentUuid, exc.Message),
                    "", exc);
            }

            return aContent.Length;
        }

        /// <summary>
        ///  Retrieves a part of file content.
        /// </summary>
        /// <param name="contentUuid">UUID of the file content to be retrieved.</param>
        /// <param name="offset">Source offset to start with.</param>
        /// <param name="size">Requested part size.</param>
        /// <param name="aContent">Content data.</param>
        /// <returns>Actual size of the retrieved data in bytes.</returns>
        public long RetrieveFileContentPart(string contentUuid, long offset, int size, out byte[] aContent)
        {
            ExceptionUtils.CheckParamNotNull(nameof(contentUuid), contentUuid, true);

            cCoreLog.DebugFormat("SimpleFileProtocol.RetrieveFileContentPart: [Vault={0}] [UUID={1}] Offset=[{2}] Size=[{3}]", _VaultName, contentUuid, offset, size);

            ValidateContentUUID(contentUuid);

            long fileLength = -1;
            aContent = null;
            try
            {
                string filePath = GetExistingFilePath(contentUuid);
                if (!File.Exists(filePath))
                {
                    RaiseVaultProtocolException(
                    VaultProtocolErrorCode.VaultProtocolUuidNotFound,
                    string.Format("RetrieveFileContentPart failed: file content [UUID={0}] not found.", contentUuid),
                    "");
                }

                aContent = null;

                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    fileLength = fs.Length;

                    // Seeking past the end is allowed, and ReadBytes then returns an empty array.
                    // ReadBytes may return fewer than size bytes near the end of the file.
                    fs.Seek(offset, SeekOrigin.Begin);

                    using (BinaryReader reader = new BinaryReader(fs))
                    {
                        aContent = reader.ReadBytes(size);
                    }
                }
            }
            catch (VaultProtocolException)
            {
                throw;
            }
            catch (Exception exc)
            {
                RaiseVaultProtocolException(
                    VaultProtocolErrorCode.VaultProtocolOthers,
                    string.Format("Error retrieving part of file content [UUID={0}]: {1}", contentUuid, exc.Message),
                    "", exc);
            }

            // Returns the total file length, not the number of bytes read. Use aContent.Length to
            // get the size of the part.
            return fileLength;
        }

        /// <summary>
        ///  Size of the file content in bytes.
        /// </summary>
        /// <param name="contentUuid">UUID of the file content.</param>
        /// <returns>Size of the content data or -1 if the content UUID is unknown.</returns>
        public long GetFileContentSize(string contentUuid)
        {
            ExceptionUtils.CheckParamNotNull(nameof(contentUuid), contentUuid, true);

            cCoreLog.DebugFormat("SimpleFileProtocol.GetFileContentSize: [Vault={0}] [UUID={1}]", _VaultName, contentUuid);

            ValidateContentUUID(contentUuid);

            // Unknown UUIDs raise ErrProtocol_ContentNotFound here, so -1 is not returned for
            // them.
            long size = -1;
            try
            {
                string filePath = GetExistingFilePath(contentUuid);
                if (!File.Exists(filePath))
                {
                    RaiseVaultProtocolException(
                    VaultProtocolErrorCode.VaultProtocolUuidNotFound,
                    string.Format("GetFileContentSize failed: file content [UUID={0}] not found.", contentUuid),
                    "");
                }

                FileInfo fileInfo = new FileInfo(filePath);
                size = fileInfo.Length;
            }
            catch (VaultProtocolException)
            {
                throw;
            }
            catch (Exception exc)
            {
                RaiseVaultProtocolException(
                    VaultProtocolErrorCode.VaultProtocolOthers,
                    string.Format("Error retrieving file content [UUID={0}] size: {1}", contentUuid, exc.Message),
                    "", exc);
            }

            return size;
        }

        /// <summary>
        ///  Lists file contents.
        /// </summary>
        /// <param name="continuationToken">A pagination token to be used.</param>
        /// <param name="maxResults">Max number of results to be returned.</param>
        /// <param name="isContinued">Indicates if the continuationToken exhausted and there are more results.</param>
        /// <param name="nextContinuationToken">Token to be used for next batch.</param>
        /// <returns></returns>
        public List<FileContentListItem> ListFileContents(string continuationToken, int maxResults, out bool isContinued, out string nextContinuationToken)
        {
            throw new NotImplementedException(@"SimpleFileProtocol.ListFileContents is not implemented.");
        }
            
        #endregion

        #region Implementation

        internal string GetFilePath(string contentUuid)
        {
            if (_UseFlatStructure)
            {
                return Path.Combine(_VaultBasePath, contentUuid);
            }

            // Nested layout: base/ab/abcd/uuid, built from the first 2 and first 4 characters. For
            // example "3f2a9c..." is stored under base\3f\3f2a\3f2a9c.... Changing this split
            // makes existing nested files unreachable.
            string firstLevelDir = Path.Combine(_VaultBasePath, contentUuid.Substring(0, 2));
            string secondLevelDir = Path.Combine(firstLevelDir, contentUuid.Substring(0, 4));

            // Has the side effect of creating both directory levels. Callers that only want to
            // write rely on this, so the file write cannot fail on a missing folder.
            if (!Directory.Exists(firstLevelDir))
            {
                Directory.CreateDirectory(firstLevelDir);
            }
            if (!Directory.Exists(secondLevelDir))
            {
                Directory.CreateDirectory(secondLevelDir);
            }

            return Path.Combine(secondLevelDir, contentUuid);
        }

        internal string GetExistingFilePath(string contentUuid)
        {
            if (_UseFlatStructure)
            {
                return Path.Combine(_VaultBasePath, contentUuid);
            }

            // Looks only and never creates directories, so a read or delete of an unknown
            // identifier leaves no empty folders behind.
            string firstLevelFile = Path.Combine(
                _VaultBasePath, contentUuid.Substring(0, 2),
                contentUuid.Substring(0, 4),
                contentUuid);

            if (File.Exists(firstLevelFile))
            {
                return firstLevelFile;
            }

            // if not found, fall back to search in old flat structure
            string oldFile = Path.Combine(_VaultBasePath, contentUuid);

            return oldFile;
        }

        internal void ValidateContentUUID(string uuid)
        {
            if (!_UuidPattern.IsMatch(uuid))
            {
                throw new VaultProtocolException(_VaultName, @"Invalid Content UUID or Correlation ID.");
            }
        }

        internal void RaiseVaultProtocolException(VaultProtocolErrorCode errorCode, string message, string details,
            Exception innerException = null)
        {
            // The log entry carries the vault name, while the exception message below does not
            // include this prefix.
            string sError = string.Format(@"SimpleFileProtocol [Vault={0}] error: {1}", _VaultName, message);

            cCoreLog.ErrorFormat(sError);

            if (!string.IsNullOrEmpty(details)) cCoreLog.DebugFormat(@"--- Error details: {0}", details);

            if (innerException != null) 
                cCoreLog.DebugFormat(innerException, "--- Inner exception [Type={0}]: {1}", innerException.GetType().Name, innerException.Message);

            // Always throws. Callers use it as a throw statement, and code after the call only
            // runs when it was not invoked.
            throw new VaultProtocolException(_VaultName, (int)errorCode, message, details, innerException);
        }

        #region Stream implementation (not required but welcome)

        /// <summary>
        /// These stream helpers skip the null check the interface methods apply, but validate the
        /// identifier before it is used as a path.
        /// </summary>
        public void AccessStreamRetrieve(string contentUuid, AccessStreamFunction dStreamFunction)
        {
            ValidateContentUUID(contentUuid);

            using (FileStream fileStream = new FileStream(
                GetExistingFilePath(contentUuid), FileMode.Open, FileAccess.Read))
            {
                dStreamFunction(fileStream);
            }
        }

        public void AccessStreamCreate(string contentUuid, AccessStreamFunction dStreamFunction)
        {
            ValidateContentUUID(contentUuid);

            // Called only for its side effect of creating the nested directories, so the CreateNew
            // below can open its file.
            GetFilePath(contentUuid);

            // The path returned here is the nested path only when that file already exists, in
            // which case CreateNew fails. Otherwise it is the flat path.
            using (FileStream fileStream = File.Open(GetExistingFilePath(contentUuid), FileMode.CreateNew))
            {
                dStreamFunction(fileStream);
            }
        }

        #endregion

        #endregion
    }
}
