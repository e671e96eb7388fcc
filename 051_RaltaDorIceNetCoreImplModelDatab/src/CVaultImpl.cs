using RaltaDor.IceNet.CoreImpl.Utils;
using System;
using System.Diagnostics;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Model.Base;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
	/// <summary>
	/// Implementation class, represents DB vault.
	/// </summary>
	[DebuggerDisplay("Name:[{Name}], Id:[{Id}]")]
	public class CVaultImpl : IDatabaseVault
	{
		IDatabaseRepositoryImpl IDatabaseVault.DatabaseRepository => (IDatabaseRepositoryImpl)Repository;
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="pRepository">
		/// Database repository instance.
		/// </param>
		/// <param name="id">
		/// Vault ID.
		/// </param>
		/// <param name="name">
		/// Name.
		/// </param>
		/// <param name="displayName">
		/// Display name.
		/// </param>
		/// <param name="description">
		/// Description.
		/// </param>
		/// <param name="vaultType">
		/// Vault type.
		/// </param>
		public CVaultImpl(aqdjtv pRepository,
				string id, string name, string displayName, string description, VaultType vaultType)
		{
			this.id = id;
			this.name = name;
			this.displayName = displayName;
			this.description = description;
			this.vaultType = vaultType;
			this.repository = pRepository;
		}

		/* IVault
		***********/

		public string Id { get { return this.id; } }
		public string Name
		{
			get { return this.name; }
			set
			{
				// Sends the other two properties unchanged, because the database update always
				// writes all three together.
				this.SetProperties(value, this.displayName, this.description);
				qwqhkg.jmevbd("DCL-1000: Vault [ID={0}]: name set to [{1}] by user [Name={2}].",
					this.id, value, this.repository.UpdateContext.UserName);
			}
		}
		public string DisplayName
		{
			get { return this.displayName; }
			set
			{
				this.SetProperties(this.name, value, this.description);
				qwqhkg.jmevbd("DCL-1000: Vault [ID={0}, Name={1}]: display name set to [{2}] by user [Name={3}].",
					this.id, this.name, value, this.repository.UpdateContext.UserName);
			}
		}
		public string Description
		{
			get { return this.description; }
			set
			{
				this.SetProperties(this.name, this.displayName, value);
				qwqhkg.jmevbd("DCL-1000: Vault [ID={0}, Name={1}]: description set to [{2}] by user [Name={3}].",
					this.id, this.name, value, this.repository.UpdateContext.UserName);
			}
		}
		public VaultType VaultType { get { return this.vaultType; } }

		/// <summary>
		/// Checks all three values before touching the database. Name and display name must be
		/// non-empty, while description may be empty but not null.
		/// </summary>
		public void SetProperties(string name, string displayName, string description)
		{
			// Parameter check

			CCheckImpl.CheckParamNotNull("name", name, checkNotEmpty: true);
			CCheckImpl.CheckParamNotNull("displayName", displayName, checkNotEmpty: true);
			CCheckImpl.CheckParamNotNull("description", description);
			CCheckImpl.CheckParamNotTooLong("name", name, ModelUtils.MaxNameLength);
			CCheckImpl.CheckParamNotTooLong("displayName", displayName, ModelUtils.MaxNameLength);
			CCheckImpl.CheckParamNotTooLong("description", description, ModelUtils.MaxDescriptionLength);
			CCheckImpl.CheckParamHasValidChars("name", name);
			CCheckImpl.CheckParamHasValidChars("displayName", displayName);
			CCheckImpl.CheckParamHasValidChars("description", description);
			// The name must also pass the file-name check, unlike the display name and
			// description.
			CCheckImpl.CheckParamHasValidFileName("name", name);

			// Special checks

			if (Name == "System.Database")
			{
				RRuntimeAssist.ThrowSystemVaultNotModifiable(null, Name);
			}

			// call Diadata to set DB name and description and record result

			try
			{
				repository.Database.VaultUpdate(
					this.id, name, displayName, description);
				// The fields change only after the database update returns, so a failed update
				// leaves this object matching the stored vault.
				this.name = name;
				this.displayName = displayName;
				this.description = description;
			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException ex)
			{
				// Each CheckException throws only when its code matches, so control reaches
				// LogAndThrow only for codes not mapped here.
				CCheckImpl.CheckException(ex, DatabaseImplErrorCode.VaultIdNotFound,
						delegate() { RRuntimeAssist.ThrowVaultNotFound(ex, this.id); });

				CCheckImpl.CheckException(ex, DatabaseImplErrorCode.VaultAlreadyExists,
						delegate() { RRuntimeAssist.ThrowVaultExistsAlready(ex, name); });

				CCheckImpl.LogAndThrow(ex);
			}
			catch (Exception ex)
			{
				throw RRuntimeAssist.Wrap(ex);
			}
		}

		public void Destroy()
		{
			// Special checks

			if (Name == "System.Database")
			{
				RRuntimeAssist.ThrowSystemVaultNotModifiable(null, Name);
			}

			// Destroy file contents of vault and the vault itself

			try
			{
				// Removes the vault from the repository before the database delete. If the delete
				// then fails, the vault stays unregistered.
				this.Repository.NotifyDeleteVault(this);

				this.Database.VaultDelete(this.id);
				qwqhkg.jmevbd("DCL-1000: Vault [ID={0}, Name={1}]: deleted by user [Name={2}].",
					this.id, this.name, this.Repository.UpdateContext.UserName);
			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException ex)
			{
				CCheckImpl.CheckException(ex, DatabaseImplErrorCode.VaultIdNotFound,
						delegate() { RRuntimeAssist.ThrowVaultNotFound(ex, this.id); });

				// A vault that still holds file contents is reported as not empty rather than as a
				// generic database error.
				CCheckImpl.CheckException(ex, DatabaseImplErrorCode.VaultReferenced,
						delegate() { RRuntimeAssist.ThrowVaultNotEmpty(ex, this.name); });

				CCheckImpl.LogAndThrow(ex);
			}
			catch (Exception ex)
			{
				throw RRuntimeAssist.Wrap(ex);
			}
		}

		public void SetParameter(string name, string value)
		{
			// Parameter check

			CCheckImpl.CheckParamNotNull("name", name, true);
			CCheckImpl.CheckParamHasValidChars("name", name);
			// A null value is allowed and means the parameter is removed, so only a non-null value
			// is checked for valid characters.
			CCheckImpl.CheckParamHasValidChars("value", value ?? ""); // 'null' value means: remove parameter

			// Special checks

			if (Name == "System.Database")
			{
				RRuntimeAssist.ThrowSystemVaultNotModifiable(null, Name);
			}

			// Call DIADATA

			try
			{
				// Set parameter

				if (value != null)
				{
					repository.Database.VaultSetParameter(this.id, name, value);
				}
				else
				{
					repository.Database.VaultRemoveParameter(this.id, name);
				}

				// Set checksum to notify other servers

				DateTime lCurrentTime;
				// Writes the database's current time under "CONFIG" after every parameter change
				// or removal, so other servers can see that the configuration changed.
				repository.Database.GetCurrentTimestamp(out lCurrentTime);
				repository.Database.TimestampSet("CONFIG", lCurrentTime);

				// State log

				qwqhkg.jmevbd("DCL-1000: Vault [ID={0}, Name={1}]: parameter [Name={2}] set to [{3}] by user [Name={4}].",
					this.id, this.name, name, value, this.Repository.UpdateContext.UserName);
			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException ex)
			{
				CCheckImpl.CheckException(ex, DatabaseImplErrorCode.VaultIdNotFound,
						delegate() { RRuntimeAssist.ThrowVaultNotFound(ex, this.id); });

				CCheckImpl.LogAndThrow(ex);
			}
			catch (Exception ex)
			{
				throw RRuntimeAssist.Wrap(ex);
			}
		}

		/// <summary>
		/// Sets the given vault parameters; parameters that are not in the list are removed.
		/// </summary>
		public void SetParameters(VaultParameter[] aParameters)
		{
			CCheckImpl.CheckParamNotNull("aParameters", aParameters);

			foreach (VaultParameter sParameter in GetParameters() ?? new VaultParameter[0])
			{
				if (!Array.Exists(aParameters, p => p.Name == sParameter.Name))
				{
					SetParameter(sParameter.Name, null);
				}
			}

			foreach (VaultParameter sParameter in aParameters)
			{
				SetParameter(sParameter.Name, sParameter.Value);
			}
		}

		/// <summary>
		/// Gets vault parameters.
		/// </summary>
		/// <returns>
		/// Vault parameters
		/// </returns>
		public VaultParameter[] GetParameters()
		{
			// Call DIADATA

			VaultParameter[] lvaVaultParameters = null;

			try
			{
				// A vault with no parameters yields whatever the database call leaves in the out
				// array. The method does not replace null with an empty array.
				repository.Database.VaultGetParameters(
					this.id, out lvaVaultParameters);
			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException ex)
			{
				CCheckImpl.CheckException(ex, DatabaseImplErrorCode.VaultIdNotFound,
						delegate() { RRuntimeAssist.ThrowVaultNotFound(ex, this.id); });

				CCheckImpl.LogAndThrow(ex);
			}
			catch (Exception ex)
			{
				throw RRuntimeAssist.Wrap(ex);
			}

			return lvaVaultParameters;
		}

		/// <summary>
		/// Creates a file content record in vault.
		/// </summary>
		/// <param name="size">
		/// Size of file content.
		/// </param>
		/// <returns>
		/// The new file content record's data.
		/// </returns>
		public FileContent CreateFileContent(long size)
		{
			// An empty hash is passed so the hash parameter is never null.
			return CreateFileContent(size, "");
		}

		/// <summary>
		/// Creates a file content record in vault.
		/// </summary>
		/// <param name="size">
		/// Size of file content.
		/// </param>
		/// <param name="hash">
		/// Hash of file content.
		/// </param>
		/// <returns>
		/// The new file content record's data.
		/// </returns>
		public FileContent CreateFileContent(long size, string hash)
		{
			// State logging

			logger.DebugFormat("CVaultImpl.CreateFileContent in vault [Name={0}]...", this.Name);

			// Parameter check

			CCheckImpl.CheckParamNotNull("hash", hash);

			// Create file content

			try
			{
				// Create new content UUID (unique in DB)

				string lNewContentUuid = Guid.NewGuid().ToString();

				// Unencrypted vaults store an empty key string. Only encrypted vaults get a
				// freshly generated AES key, which is stored in encrypted form.
				string lEncryptedKey = "";
				if (VaultType == VaultType.CryptoVault)
				{
					// Prepare encrypted content key

					RRuntimeAssist.UseCryptoInterfaceDefault(Repository, "IceNet.CryptoVault");

					lEncryptedKey = RaltaDor.IceNet.Base.Basics.SecurityUtils.EncryptText(
						RaltaDor.IceNet.Base.Basics.SecurityUtils.GenerateAesKey256Hex());
				}

				// Store file content record

				Database.FileContentCreate(this.Id, lNewContentUuid, size, hash, lEncryptedKey, out string lContentRecordId);

				// Get record into schema records

				ContentRecord lContentRecord = GetContentRecordFromUuidHelper(Database, lNewContentUuid);

				// Return blank file content

				FileContent lFileContent = default(FileContent);
				lFileContent.VaultName = this.Name;
				lFileContent.Uuid = lNewContentUuid;
				lFileContent.Size = lContentRecord.Size;
				lFileContent.Hash = lContentRecord.Hash;
				lFileContent.CryptoKey = lContentRecord.CryptoKey;
				lFileContent.CreatedBy = lContentRecord.CreatedBy;
				lFileContent.CreatedOn = lContentRecord.CreatedOn;
				lFileContent.ChangedBy = lContentRecord.ChangedBy;
				lFileContent.ChangedOn = lContentRecord.ChangedOn;

				logger.DebugFormat("...created file content [UUID={0}].",lFileContent.Uuid);

				qwqhkg.jmevbd("DCL-1000: Vault [ID={0}, Name={1}]: created file content [UUID={2}] by user [Name={3}].",
					this.id, this.name, lNewContentUuid, this.Repository.UpdateContext.UserName);

				return lFileContent;
			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException ex)
			{
				CCheckImpl.CheckException(ex, DatabaseImplErrorCode.VaultIdNotFound,
						delegate() { RRuntimeAssist.ThrowVaultNotFound(ex, this.id); });

				CCheckImpl.LogAndThrow(ex);

				// Not reached if LogAndThrow always throws. It lets the compiler see that every
				// path of this block ends.
				throw;
			}
			catch (Exception ex)
			{
				throw RRuntimeAssist.Wrap(ex);
			}
		}

		/// <summary>
		/// Destroys a file content record in vault.
		/// </summary>
		/// <param name="uuid">
		/// UUID of file content.
		/// </param>
		public void DestroyFileContent(string uuid)
		{
			// State logging

			logger.DebugFormat("CVaultImpl.DestroyFileContent [UUID={0}] in vault [Name={1}]...",
				uuid, this.Name);

			// Parameter check

			CCheckImpl.CheckParamNotNull("uuid", uuid, true);

			// Destroy file content

			var lContentRecord = new ContentRecord();

			try
			{
				// Get schema record

				lContentRecord = GetContentRecordFromUuidHelper(Database, uuid);

				// Delete

				Database.FileContentDelete(
					lContentRecord.Id);

				// register post commit action for vaults other than the database vault

				if (lContentRecord.VaultType != VaultType.DatabaseVault)
				{
					// Their contents get a cleanup action that runs only after the
					// transaction commits, so nothing is removed if the transaction rolls back.
					Database.TransactionContext.RegisterPostCommitAction(
							new CDeleteFileContentPostCommitAction(this.Repository, this.Name, lContentRecord.Uuid));
				}

				logger.DebugFormat("...destroyed file content [UUID={0}].",uuid);

				qwqhkg.jmevbd("DCL-1000: Vault [ID={0}, Name={1}]: deleted file content [UUID={2}] by user [Name={3}].",
					this.id, this.name, uuid, this.Repository.UpdateContext.UserName);
			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException ex)
			{
				// The lookup helper raises its own not-found error for an unknown UUID. This
				// mapping covers a record that disappears before the delete, and it reports the
				// record Id.
				CCheckImpl.CheckException(ex, DatabaseImplErrorCode.FileContentIdNotFound,
						delegate() { RRuntimeAssist.ThrowFileContentNotFound(ex, lContentRecord.Id); });

				CCheckImpl.CheckException(ex, DatabaseImplErrorCode.FileContentReferenced,
						delegate() { RRuntimeAssist.ThrowFileContentInUse(ex, lContentRecord.Uuid); });

				CCheckImpl.LogAndThrow(ex);
			}
			catch (Exception ex)
			{
				throw RRuntimeAssist.Wrap(ex);
			}
		}

		/// <summary>
		/// Updates a file content record in vault.
		/// </summary>
		/// <param name="uuid">
		/// UUID of file content.
		/// </param>
		/// <param name="size">
		/// Size of file content.
		/// </param>
		/// <param name="hash">
		/// Hash of file content.
		/// </param>
		public void UpdateFileContent(string uuid, long size, string hash)
		{
			// State logging

			logger.DebugFormat("CVaultImpl.UpdateFileContent [UUID={0}] in vault [Name={1}]...",
				uuid, this.Name);

			// Parameter check

			CCheckImpl.CheckParamNotNull("uuid", uuid, checkNotEmpty: true);
			CCheckImpl.CheckParamNotNull("hash", hash);

			// Replace file content

			var lContentRecord = new ContentRecord();

			try
			{
				// Get record id

				lContentRecord = GetContentRecordFromUuidHelper(Database, uuid);

				// Update

				Database.FileContentUpdate(
					lContentRecord.Id, size, hash, lContentRecord.CryptoKey);

				logger.DebugFormat("...updated file content [UUID={0}].",uuid);

				qwqhkg.jmevbd("DCL-1000: Vault [ID={0}, Name={1}]: updated file content [UUID={2}] by user [Name={3}].",
					this.id, this.name, uuid, this.Repository.UpdateContext.UserName);
			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException ex)
			{
				CCheckImpl.CheckException(ex, DatabaseImplErrorCode.FileContentIdNotFound,
						delegate() { RRuntimeAssist.ThrowFileContentNotFound(ex, lContentRecord.Id); });

				CCheckImpl.LogAndThrow(ex);
			}
			catch (Exception ex)
			{
				throw RRuntimeAssist.Wrap(ex);
			}
		}

		/// <summary>
		/// Gets the protocol associated with this vault.
		/// </summary>
		/// <returns>
		/// The vault's protocol.
		/// </returns>
		public IVaultProtocol GetProtocol()
		{
			// Volatile vaults get a new protocol object on each call. All other vaults use the
			// repository's protocol, looked up by vault name.
			if (this.VaultType == VaultType.DatabaseVault)
			{
				return new DatabaseVaultProtocol(this.Repository, this);
			}
			return this.Repository.GetVaultProtocol(this.Name);
		}

		public IDatabase Database { get { return this.repository.Database; } }
		public aqdjtv Repository { get { return this.repository; } }

		// **** AUXILIARIES ****

		internal static ContentRecord GetContentRecordFromUuidHelper(IDatabase pDatabase, string uuid)
		{
			// An unknown UUID throws instead of returning an empty record. Callers can rely on the
			// result being a found record.
			pDatabase.FileContentGetDetailsByUuid(uuid,
				out bool lContentRecordFound, out ContentRecord lContentRecord);

			if (!lContentRecordFound)
			{
				// file content not found
				RRuntimeAssist.ThrowFileContentUuidNotFound(null, uuid);
			}

			return lContentRecord;
		}

		// **** CLASS ****

		private static readonly ILogger logger = qwqhmi.semqkr("ic.md.fi");

		// **** FIELDS ****

		/// <summary>
		/// Vault ID.
		/// </summary>
		private string id;

		/// <summary>
		/// Vault name.
		/// </summary>
		private string name;

		/// <summary>
		/// Vault display name.
		/// </summary>
		private string displayName;

		/// <summary>
		/// Vault description.
		/// </summary>
		private string description;

		/// <summary>
		/// Vault type.
		/// </summary>
		private VaultType vaultType;

		/// <summary>
		/// Model database repository instance.
		/// </summary>
		public aqdjtv repository;
	}
	/* class */
}
/* namespace */
