using System;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Domain.Development.Service
{
	/// <summary>
	/// Exposes methods for up and download files.
	/// </summary>
	public class FileTransfer2
	{
		// initialize the logging object
		private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.dv");


		#region Declarations


		/// <summary>
		/// The repository is looked up again for the vault on every call, so each upload step sees
		/// the vault as the repository currently returns it rather than a cached copy.
		/// </summary>
		private IDatabaseRepository m_pRepository;
		/// <summary>
		/// Only the vault name is kept; StartUpload and ContinueUpload both resolve it through
		/// GetVaultByName each time.
		/// </summary>
		private string m_vaultName;


		#endregion	


		#region C'tor


		/// <summary>
		/// Creates a new instance of the <see cref="FileTransfer2">FileTransfer2</see> class.
		/// </summary>
		/// <param name="pRepository">Used database repository.</param>
		/// <param name="vaultName">Name of the vault to operate with.</param>
		public FileTransfer2(IDatabaseRepository pRepository, string vaultName)
		{
			// No null check here, so a null repository only fails on the first upload call with a
			// null reference.
			m_pRepository = pRepository;
			// The name is stored as given; an unknown or null name is not detected until
			// GetVaultByName is called during an upload.
			m_vaultName = vaultName;
		}


		#endregion


		#region Up / download methods


		/// <summary>
		/// Starts the upload of new content with the first part of the content.
		/// </summary>
		/// <param name="fileSize">Size of the file.</param>
		/// <param name="fileHash">File hash.</param>
		/// <param name="aContentPart">Beginning part of the content.</param>
		/// <returns>UUID of the content that can be used to upload the remaining parts using 
		/// ContinueUpload().</returns>
		public string StartUpload(long fileSize, string fileHash,
			byte[] aContentPart)
		{
			// Content data to be determined.
			string contentUuid = null;

			// Get the relevant vault.
			IVault pVault = m_pRepository.GetVaultByName(m_vaultName);

			// Get the vault's file protocol.
			IVaultProtocol pProtocol = pVault.GetProtocol();

			// Start a database transaction.
			if (pVault.VaultType == Core.Database.VaultType.DatabaseVault) {

				// Set up the transaction.
				Transactional trans = delegate {

					// Create the file content (no actual content can be created in a tableless
					// vault)
					contentUuid = pVault.CreateFileContent(fileSize, fileHash).Uuid;

					// Write the first part of the content to the new content object.
					pProtocol.CreateFileContent(contentUuid, aContentPart);

				};

				// Start database transaction.
				m_pRepository.ExecuteTransaction(trans);

			} else {

				// Set up the transaction.
				Transactional trans = delegate {
					// Create the file content (no actual content can be created in a tableless
					// vault)
					contentUuid = pVault.CreateFileContent(fileSize, fileHash).Uuid;
				};

				// Start database transaction.
				m_pRepository.ExecuteTransaction(trans);

				// Write the first content part to the vault.
				pProtocol.CreateFileContent(contentUuid, aContentPart);

			}

			// return the content's UUID.
			return contentUuid;

		}

		/// <summary>
		/// Continues the upload at the end of the current content.
		/// </summary>
		/// <param name="contentUuid">UUID of the content to which the content part is to be written.</param>
		/// <param name="aContentPart">Content part to be written to the content.</param>
		public void ContinueUpload(string contentUuid, byte[] aContentPart)
		{
			// Check whether the upload id is valid.
			CheckUploadId(contentUuid);

			// status
			s_pLog.Debug("Write " + aContentPart.Length + " bytes to " + contentUuid + "...");

			// get vault
			IVault pVault = m_pRepository.GetVaultByName(m_vaultName);

			// Get the vault's file protocol.
			IVaultProtocol pProtocol = pVault.GetProtocol();

			// Start a database transaction.
			if (pVault.VaultType == Core.Database.VaultType.DatabaseVault) {

				// Set up the transaction.
				Transactional trans = delegate {

					// Write the remaining content to the content.
					pProtocol.AppendFileContent(contentUuid, aContentPart);

				};

				// Start database transaction.
				m_pRepository.ExecuteTransaction(trans);

			} else {

				// Write the remaining content to the content.
				pProtocol.AppendFileContent(contentUuid, aContentPart);

			}

			// status
			s_pLog.Debug("...done (" + contentUuid + ", " + aContentPart.Length + 
				" bytes).");

		}


		/// <summary>
		/// Checks for an invalid upload ID and raises an exception in such a case.
		/// </summary>
		/// <param name="uploadId">Upload ID to be checked</param>
		private static void CheckUploadId(string uploadId)
		{
			// if an upload ID is given that isn't a Guid
			if (uploadId == null || uploadId == "" || uploadId.Length > 50 || 
				!System.Text.RegularExpressions.Regex.IsMatch(uploadId,"^[0-9a-zA-Z\\-_]*$")) {

				// Throw an exception.
				throw new ApplicationException("Invalid upload ID.");

			}
		}


		#endregion

	}
}
