/*
 * Assembles an upload sent in numbered parts, using files in the system temp directory.
 * StartUpload hands out a GUID id, and ContinueUpload writes each part to a file named from the id
 * and sequence number. FinishUpload concatenates parts 0 to numberOfParts - 1 in order and deletes
 * them. No state is held in memory between calls, so parts may arrive in any order.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Development.Service
{
    public static class FileTransfer
    {
        private static String mTransferFilePrefix = "icetransfer_";
        private static readonly ILogger logger = LoggingUtils.GetLogger("ic.dm.dv");

        public static void StartUpload(out String uploadId)
        {
            uploadId = Guid.NewGuid().ToString();
        }

        public static void ContinueUpload(String uploadId, int sequenceNumber, byte[] aContentPart)
        {
            validateUploadId(uploadId);

            // A part sent again with the same number overwrites the earlier file.
            String fileName = mTransferFilePrefix + uploadId + "_" + sequenceNumber;
            String filePath = Path.Combine(getUploadDirectoryPath(), fileName);
            logger.Debug("Write " + aContentPart.Length + " bytes to " + fileName + "...");

            File.WriteAllBytes(filePath, aContentPart);

            logger.Debug("...done (" + fileName + ", " + aContentPart.Length + " bytes).");
        }

        public static void FinishUpload(String uploadId, int numberOfParts, out String filePath)
        {
            validateUploadId(uploadId);

            String tempDir = getUploadDirectoryPath();

            // Every part is checked before writing, so a missing part throws without creating or
            // truncating the combined file.
            for (int i = 0; i < numberOfParts; i++)
            {
                if (!File.Exists(Path.Combine(tempDir, mTransferFilePrefix + uploadId + "_" + i)))
                {
                    throw new ApplicationException(
                        "FileTransfer.FinishUpload(): sequence of part files is not complete");
                }
            }

            // FileMode.Create replaces an earlier combined file for the same id; the file is not
            // deleted here.
            filePath = getTempFileName(uploadId);
            using (FileStream stream = new FileStream(filePath, FileMode.Create))
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    for (int i = 0; i < numberOfParts; i++)
                    {
                        byte[] content = File.ReadAllBytes(Path.Combine(tempDir, mTransferFilePrefix + uploadId + "_" + i));
                        writer.Write(content);
                    }
                }
            }

            // Delete part files.
            for (int i = 0; i < numberOfParts; i++)
            {
                // Only parts 0 to numberOfParts - 1 are removed; part files with higher numbers
                // stay.
                File.Delete(Path.Combine(tempDir, mTransferFilePrefix + uploadId + "_" + i));
            }
        }

        private static String getTempFileName(String uploadId)
        {
            return Path.Combine(getUploadDirectoryPath(), mTransferFilePrefix  + uploadId + "_complete");
        }

        private static void validateUploadId(String uploadId)
        {
            // The id must be 1 to 50 letters, digits, hyphens or underscores, so it carries no
            // path separator into the file name; a GUID from StartUpload fits at 36 characters.
            if (uploadId == null || uploadId == "" || uploadId.Length > 50 || !Regex.IsMatch(uploadId, "^[0-9a-zA-Z\\-_]*$" ))
            {
                throw new ApplicationException("Invalid upload id.");
            }
        }

        private static String getUploadDirectoryPath()
        {
            return Path.GetTempPath();
        }
    }
}
