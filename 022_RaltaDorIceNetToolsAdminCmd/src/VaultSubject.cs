using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Database;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Tools.AdminCmd.Vault;

using RaltaDor.IceNet.Domain.DX.Excel.Csv;

namespace RaltaDor.IceNet.Tools.AdminCmd
{
	[Subject("vault", Description = "Operations on ice.NET vaults.")]
	public class VaultSubject
	{
		[Command("list", Description = "Prints the list of vaults.")]
		public class ListCommand : ServiceCommandBase<ListCommand.CommandLineArguments>
		{
			public class CommandLineArguments : CommandLineArgumentsBase
			{
				public CommandLineArguments()
				{
				}
			}

			/// <summary>
			///  creates an instance of this class type. the constructor is only called internally to prepare for executing.
			///  </summary>
			public ListCommand(String[] args) : base(args)	{}

			/// <summary>
			/// implementation of command execution. always calls the base implementation before the command is executed. always
			/// calls the base implementation after command execution has been finished.
			/// </summary>
			protected override int DoExecute()
			{
				// iterate vaults
				foreach (IVault vault in Repository.GetVaults())
				{
					// print the vault name
					Console.Write(string.Format("{0,-30}", vault.Name) + " ");
					Console.Write(string.Format("{0,-20}", vault.VaultType) + " ");
					Console.Write(string.Format("{0,-40}", vault.Description) + " ");
					// Each vault is printed as one line of fixed-width columns: name in 30
					// characters, type in 20 and description in 40.
					Console.WriteLine();
				}

				// return
				return 0;
			}
		}

		[Command("encrypt", Description = "Switches an IceVault to a CryptoVault and prepares they keys for the file encryption.")]
		public class EncryptCommand : ServiceCommandBase<EncryptCommand.CommandLineArguments>
		{
			public class CommandLineArguments : CommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, LongName = "vaultname", ShortName = "v", HelpText = "The vault name.")]
				public string VaultName;

				[Argument(ArgumentType.Required, LongName = "keylistfile", ShortName = "klf", HelpText = "The key list file to be produced.")]
				public string KeyListFile;
			}



			public class SwitchToCryptoVaultQuerySpecification : IQuerySpecificationImpl
			{
				/// <summary>
				/// determine the query parameters required for the query
				/// </summary>
				public IQueryParameters GetParameters()
				{
					// construct query parameter
					return new Parameters();
				}

				/// <summary>
				/// compile the query for the specified database service
				/// </summary>
				public ICompiledQuery Compile(IDatabaseRepository pRepository)
				{
					// return
					return new CompiledQuery(pRepository.Database.DatabaseFamily);
				}


				public class Parameters : IQueryParameters
				{
					public string VaultId = null;
				}

				public class CompiledQuery : CCompiledQueryImplBase
				{
					internal DatabaseFamily m_databaseService;


					public CompiledQuery(DatabaseFamily databaseService)
					{
						m_databaseService = databaseService;
					}

					public override IQueryParameters GetParameters()
					{
						return new Parameters();
					}


					protected override string Sql
					{
						get
						{
							// This sets the vault type code to 2 for the vault whose id is bound
							// to the parameter. Oracle uses ":" as the parameter prefix and the
							// other databases use "@".
							return "UPDATE t_vault\n" +
								   "SET c_vaulttype = 2\n" +
								   "WHERE c_id = " + (m_databaseService == DatabaseFamily.Oracle ? ":" : "@") + "name\n";
						}
					}

					protected override ICollection<Parameter> GetDatabaseParameters(IQueryParameters pParameters)
					{
						// cast to specific parameter type
						Parameters sParameter = (Parameters)pParameters;

						// set up parameters
						return new Parameter[] {
							new Parameter("name", AttrValueType.String, true, sParameter.VaultId)
						};
					}

					/// <summary>
					/// This is an update statement, so it returns no result columns.
					/// </summary>
					protected override DbTableColumn[] GetDbTableSchema()
					{
						// create schema
						return new DbTableColumn[] {
						};
					}
				}
			}



			/// <summary>
			///  creates an instance of this class type. the constructor is only called internally to prepare for executing.
			///  </summary>
			public EncryptCommand(String[] args) : base(args)	{}

			/// <summary>
			/// implementation of command execution. always calls the base implementation before the command is executed. always
			/// calls the base implementation after command execution has been finished.
			/// </summary>
			protected override int DoExecute()
			{
				// Only a plain vault can be switched. This check runs before the key file is
				// created.
				IVault vault = Repository.GetVaultByName(Arguments.VaultName);
				if (vault.VaultType != VaultType.FileVault)
					throw new ApplicationException("The [encrypt] command is available for type FileVault only.");

				using (TextWriter tw = File.CreateText(Arguments.KeyListFile))
				{
					long count = 0;

					// Paging starts with an empty UUID and then continues after the last UUID of
					// each chunk.
					string currentUuid = "";
					bool isDone = false;
					while (!isDone)
					{
						// Each chunk of up to 1000 records is processed in its own transaction.
						// The vault type is switched only in the transaction that finds no records
						// left, so the switch happens only after every record has a key.
						Repository.ExecuteTransaction(() =>
						{
							// load next chunk
							var cl = Repository.GetFileContentList(
								 FileContentFilter.UuidGreaterThan |
								 FileContentFilter.Vault,
								 Arguments.VaultName,
								 DateTime.MinValue, DateTime.MinValue,
								 currentUuid,
								 "",
								 1000
							);

							// any records left?
							if (cl.Length > 0)
							{
								// save next chunk into key list file
								foreach (FileContent c in cl)
								{
									// remember last uuid
									currentUuid = c.Uuid;

									// generate encryption key for this file content record
									string keyHex = RaltaDor.IceNet.Sdk.Utils.CollectionUtils.ConvertToHexString(RaltaDor.IceNet.Sdk.Utils.SecurityUtils.AesCreateKey());

									// store crypto key to database
									bool b;
									RaltaDor.IceNet.Core.Database.Implementation.ContentRecord ret;
									// The full record is loaded so that size and hash can be
									// written back unchanged along with the new key.
									Repository.Database.FileContentGetDetailsByUuid(currentUuid, out b, out ret);
									if (!b)
										throw new ApplicationException("File content [UUID=" + currentUuid + "] not found.");
									Repository.Database.FileContentUpdate(ret.Id, ret.Size, ret.Hash, keyHex);

									// add to key list file
									tw.WriteLine(currentUuid + ":" + keyHex);
								}

								// count these content records
								count += cl.Length;

								// print counter
								Console.WriteLine(count);
							}
							else
							{
								// finish
								isDone = true;

								// create query specification
								SwitchToCryptoVaultQuerySpecification qs = new SwitchToCryptoVaultQuerySpecification();

								// create query parameters
								SwitchToCryptoVaultQuerySpecification.Parameters qp = (SwitchToCryptoVaultQuerySpecification.Parameters)qs.GetParameters();

								// map input parameters
								qp.VaultId = vault.Id;

								// execute query
								Repository.ExecuteQuery(qs, qp);

								// print notification
								Console.WriteLine("The database information of the vault has been converted to CryptoVault.");
								Console.WriteLine("The vault files must be encrypted using the key list file and the icevaultadm.exe tool.");
								Console.WriteLine("The vault configuration must be adapted accordingly.");
							}
						});
					}
				}

				// return
				return 0;
			}
		}

		[Command("dummies", Description = "Creates file content records and dummy files for test purpose.")]
		public class DummiesCommand : ServiceCommandBase<DummiesCommand.CommandLineArguments>
		{
			public enum Mode
			{
				Both,
				FileOnly,
				DatabaseOnly
			}

			public class CommandLineArguments : CommandLineArgumentsBase
			{
				[Argument(ArgumentType.Optional, LongName = "mode", ShortName = "m", HelpText = "Operation mode.")]
				public Mode Mode = Mode.Both;

				[Argument(ArgumentType.Required, LongName = "vaultname", ShortName = "v")]
				public string VaultName = "";

				[Argument(ArgumentType.Required, LongName = "vaultroot", ShortName = "r")]
				public string VaultRootPath = "";

				[Argument(ArgumentType.Optional, LongName = "numberoffiles", ShortName = "n", HelpText = "Number of files to create. Default is 1.")]
				public int NumberOfFiles = 1;
			}



			/// <summary>
			///  creates an instance of this class type. the constructor is only called internally to prepare for executing.
			///  </summary>
			public DummiesCommand(String[] args) : base(args) {}

			/// <summary>
			/// implementation of command execution. always calls the base implementation before the command is executed. always
			/// calls the base implementation after command execution has been finished.
			/// </summary>
			protected override int DoExecute()
			{
				// empty content
				byte[] aNullBytes = new byte[0];
				// Every dummy has empty content, so every record gets the hash and size of zero
				// bytes.
				string nullHash = FileUtils.CalculateHash(aNullBytes);

				// In FileOnly mode, vault is null and never used. The files get random UUIDs with
				// no database record.
				Action<IVault> loop = (IVault vault) =>
				{
					// content
					for (int i = 0; i < Arguments.NumberOfFiles; i++)
					{
						// show
						if (i % 1000 == 0)
							Console.Write(".");

						// prepare uuid
						string uuid = Guid.NewGuid().ToString();

						// create file content record in database
						if (Arguments.Mode == Mode.DatabaseOnly || Arguments.Mode == Mode.Both)
							uuid = vault.CreateFileContent(0, nullHash).Uuid;

						// create file
						if (Arguments.Mode == Mode.FileOnly || Arguments.Mode == Mode.Both)
							File.WriteAllBytes(EnsureDirectory(Arguments.VaultRootPath, uuid), aNullBytes);
					}
				};

				// All dummy records are created in a single transaction, so a failure rolls back
				// every record. Files already written stay on disk.
				if (Arguments.Mode == Mode.DatabaseOnly || Arguments.Mode == Mode.Both)
				{
					// load vault from database
					IVault vault = Repository.GetVaultByName(Arguments.VaultName);
					// operation mode: database and files
					Repository.ExecuteTransaction(() =>
					{
						loop(vault);
					});
				}
				else
				{
					// operation mode: files only
					loop(null);
				}

				// return
				return 0;
			}

			/// <summary>
			/// The storage path uses two levels taken from the UUID prefix. For example,
			/// "abcd1234-..." goes to root/ab/abcd/abcd1234-.... The id must be at least 4
			/// characters long.
			/// </summary>
			internal string EnsureDirectory(string vaultRootPath, string storageId)
			{
				// determine target storage folder
				string xDir1 = Path.Combine(vaultRootPath, storageId.Substring(0, 2));
				string xDir2 = Path.Combine(xDir1, storageId.Substring(0, 4));

				// create if required
				if (!Directory.Exists(xDir1))
					Directory.CreateDirectory(xDir1);
				if (!Directory.Exists(xDir2))
					Directory.CreateDirectory(xDir2);

				// determine full file path
				string dstFilePath = Path.Combine(xDir2, storageId);

				// result
				return dstFilePath;
			}
		}


		[Command("upload", Description = "Upload file content to a vault.")]
		public class UploadCommand : ServiceCommandBase<UploadCommand.CommandLineArguments>
		{
			public class CommandLineArguments : CommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, LongName = "vaultname", ShortName = "v")]
				public string VaultName = "";

				[Argument(ArgumentType.Required, LongName = "file", ShortName = "f")]
				public string FilePath = "";

				[Argument(ArgumentType.Optional, LongName = "chunksize", ShortName = "cs", HelpText = "The upload chunk size.")]
				public int ChunkSize = 5242880;
			}



			/// <summary>
			///  creates an instance of this class type. the constructor is only called internally to prepare for executing.
			///  </summary>
			public UploadCommand(String[] args) : base(args) {}

			/// <summary>
			/// implementation of command execution. always calls the base implementation before the command is executed. always
			/// calls the base implementation after command execution has been finished.
			/// </summary>
			protected override int DoExecute()
			{
				// read source file size and hash
				long size;
				string hash;
				using (FileStream fs = File.OpenRead(Arguments.FilePath))
				{
					size = fs.Length;
					hash = RaltaDor.IceNet.Sdk.Utils.FileUtils.CalculateHash(fs);
				}

				// open vault
				IVault vault = Repository.GetVaultByName(Arguments.VaultName);

				// get protocol
				IVaultProtocol protocol = vault.GetProtocol();

				// create content record
				string uuid = null;
				// The record is committed before any data is uploaded. If the upload fails, the
				// record is left without content.
				Repository.ExecuteTransaction(() =>
				{
					// create
					uuid = vault.CreateFileContent(size, hash).Uuid;
				});

				// upload
				if (size <= Arguments.ChunkSize)
				{
					// all at once
					byte[] data = File.ReadAllBytes(Arguments.FilePath);
					protocol.CreateFileContent(uuid, data);
				}
				else
				{
					// upload start
					string storageId = protocol.CreateFileContentPartStart(uuid);

					// part upload
					int index = 0;
					long offset = 0;
					using (BinaryReader br = new BinaryReader(File.OpenRead(Arguments.FilePath)))
					{
						byte[] data;
						// ReadBytes returns fewer bytes for the last part and an empty array at
						// the end of the file. Example: a 12 MB file with the default 5 MB chunk
						// is sent as parts 0, 1 and 2, with offsets 0, 5242880 and 10485760.
						while ((data = br.ReadBytes(Arguments.ChunkSize)).Length > 0)
						{
							Console.WriteLine("Part {0}: {1} bytes...", index, data.Length);
							protocol.CreateFileContentPartContinue(uuid, storageId, index++, offset, data);
							offset += data.Length;
						}
					}

					// upload complete
					protocol.CreateFileContentPartComplete(uuid, storageId, index, -1);
				}

				// result
				Console.WriteLine("File content created: {0}", uuid);

				// return
				return 0;
			}
		}


		[Command("builduploadurl", Description = "Build a URL to upload file content to a vault.")]
		public class BuildUploadUrlCommand : ServiceCommandBase<BuildUploadUrlCommand.CommandLineArguments>
		{
			public class CommandLineArguments : CommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, LongName = "vaultname", ShortName = "v")]
				public string VaultName = "";

				[Argument(ArgumentType.Required, LongName = "uuid")]
				public string Uuid = "";
			}



			/// <summary>
			///  creates an instance of this class type. the constructor is only called internally to prepare for executing.
			///  </summary>
			public BuildUploadUrlCommand(String[] args) : base(args)
			{
			}

			/// <summary>
			/// implementation of command execution. always calls the base implementation before the command is executed. always
			/// calls the base implementation after command execution has been finished.
			/// </summary>
			protected override int DoExecute()
			{
				// open vault
				IVault vault = Repository.GetVaultByName(Arguments.VaultName);

				// get protocol
				IVaultProtocol protocol = vault.GetProtocol();

				// build upload URL
				string uploadUrl = ((IVaultUrlBuilder)protocol).BuildUploadUrl(false, Arguments.Uuid, DateTime.UtcNow.AddDays(1));

				// result
				Console.WriteLine(uploadUrl);

				// return
				return 0;
			}
		}


		[Command("inventory", Description = "Detects and reports missing file content in the vault storage and inconsistencies of stored files.")]
		public class InventoryCommand : ServiceCommandBase<InventoryCommand.CommandLineArguments>
		{
			private enum Status
			{
				None,
				Found,
				Corrupt
			}

			/// <summary>
			/// This queue pages through the storage listing using a continuation token. Current may
			/// only be read while HasData is true, because Peek throws on an empty queue.
			/// </summary>
			internal class FileContentQueue
			{
				private IVaultProtocol m_pVaultProtocol;
				private Queue<FileContentListItem> m_quContent = new Queue<FileContentListItem>();
				private int m_chunkSize;

				private String m_continuationToken;
				private bool m_finished = false;

				internal FileContentQueue(IVaultProtocol pVaultProtocol, int chunkSize)
				{
					m_pVaultProtocol = pVaultProtocol;
					m_chunkSize = chunkSize;

					// The first chunk is loaded at construction, so HasData is valid immediately.
					Next();
				}

				internal bool HasData
				{
					get { return m_quContent.Count > 0; }
				}

				internal FileContentListItem Current
				{
					get { return m_quContent.Peek(); }
				}

				/// <summary>
				/// Next drops the current entry and fetches another chunk only when the queue runs
				/// dry. Once the protocol reports that no more data is available, no further fetch
				/// is made.
				/// </summary>
				internal void Next()
				{
					// previous record
					if (m_quContent.Count > 0)
						m_quContent.Dequeue();

					// more content?
					if (m_quContent.Count == 0 && !m_finished)
					{
						// load next chunk of entries
						bool hasMoreData;
						foreach (var entry in m_pVaultProtocol.ListFileContents(m_continuationToken, m_chunkSize, out hasMoreData, out m_continuationToken))
							m_quContent.Enqueue(entry);

						// all read?
						if (!hasMoreData)
							m_finished = true;
					}
				}
			}



			public class CommandLineArguments : CommandLineArgumentsBase
			{
				[Argument(ArgumentType.Optional, LongName = "filelist", ShortName = "fl", HelpText = "Verify only files with UUID and optional hash included in this list. Overwrites all other filters.")]
				public string FileListPath;
				[Argument(ArgumentType.Optional, LongName = "orphans", ShortName = "or", HelpText = "Report and count missing and corrupt files for orphans, too.")]
				public bool ShowOrphans = false;
				[Argument(ArgumentType.Optional, LongName = "all", ShortName = "a", HelpText = "Report files that are ok, too.")]
				public bool ShowAll = false;

				[Argument(ArgumentType.Optional, LongName = "progressindicator", ShortName = "pi", HelpText = "Show a progress indicator.")]
				public bool ProgressIndicator = false;

				[Argument(ArgumentType.Optional, LongName = "verifysize", ShortName = "vs", HelpText = "Compare size of referenced files, mark files as corrupt if sizes do not match.")]
				public bool VerifySize = false;

				[Argument(ArgumentType.Optional, LongName = "verifyhash", ShortName = "vh", HelpText = "Verifies hash value of referenced files, mark files as corrupt if hash values do not match. This option causes file content to be transferred. This can increase transfer costs and completion time.")]
				public bool VerifyHash = false;

				[Argument(ArgumentType.Required, LongName = "vaultname", ShortName = "v", HelpText = "The vault name.")]
				public string VaultName = "";

				[Argument(ArgumentType.Optional, LongName = "minage", ShortName = "", HelpText = "Verify only files with a minimum age in hours (h).")]
				public double MinAge = -1.0;
				[Argument(ArgumentType.Optional, LongName = "maxage", ShortName = "", HelpText = "Verify only files with a maximum age in hours (h).")]
				public double MaxAge = -1.0;

				[Argument(ArgumentType.Optional, LongName = "chunksize", ShortName = "cs", HelpText = "Processing chunk size, defaults to 1000.")]
				public int ChunkSize = 1000;

				[Argument(ArgumentType.Optional, LongName = "verifyhashsizelimit", ShortName = "vhsl", HelpText = "Maximum file content size [MB] to verify hash values. Files larger than this value are not transferred and verified. Defaults to 10 MB.")]
				public double VerifyHashSizeLimit = 10.0;
			}



			/// <summary>
			///  creates an instance of this class type. the constructor is only called internally to prepare for executing.
			///  </summary>
			public InventoryCommand(String[] args) : base(args) {}

			/// <summary>
			/// implementation of command execution. always calls the base implementation before the command is executed. always
			/// calls the base implementation after command execution has been finished.
			/// </summary>
			protected override int DoExecute()
			{
				try
				{
					// database base time
					DateTime dbTime = DateTimeUtils.MinValueUtc;
					// The database clock is read only when an age filter is used. The age bounds
					// are measured from the database clock rather than the local clock.
					if (Arguments.MinAge > 0 || Arguments.MaxAge > 0)
						dbTime = this.Repository.DatabaseTime;

					// timer
					DateTime dt = DateTime.UtcNow;

					// init statistics
					int found = 0;
					int missing = 0;
					int corrupt = 0;

					// load vault from database
					IVault vault = this.Repository.GetVaultByName(Arguments.VaultName);

					// load vault protocol
					IVaultProtocol protocol = vault.GetProtocol();

					// load storage paths from vault
					FileContentQueue cq = new FileContentQueue(protocol, Arguments.ChunkSize);

					// start
					string lastUuid = "";
					bool isDone = false;
					while (!isDone)
					{
						List<FileContent> fcl;

						// shall we filter a file list?
						if (!String.IsNullOrEmpty(Arguments.FileListPath))
						{
							fcl = new List<FileContent>();

							// read CSV file
							using (CsvReader reader = new CsvReader(File.OpenText(Arguments.FileListPath)))
							{
								reader.TrimCells = true;

								// process rows
								foreach (List<string> row in reader)
								{
									// check for empty lines
									if (row.Count > 0 && !String.IsNullOrEmpty(row[0]))
									{
										// The file list is not checked against the database. A
										// size of -1 marks the size as unknown for the checks
										// below.
										FileContent fc = new FileContent();
										fc.Uuid = row[0];
										fc.Size = -1;
										if (row.Count > 1 && !String.IsNullOrEmpty(row[1]))
											fc.Hash = row[1];

										// remember
										fcl.Add(fc);
									}
								}
							}

							// finish
							isDone = true;
						}
						else
						{
							// load next chunk
							FileContentFilter filter =
								FileContentFilter.UuidGreaterThan |
								FileContentFilter.Vault;

							// DateTime.MinValue together with the flag left unset means there is
							// no lower age bound. Example: with minage 48, the bound is dbTime
							// minus 48 hours.
							DateTime minTs = DateTime.MinValue;
							if (Arguments.MinAge > 0.0)
							{
								// set filter flag
								filter |= FileContentFilter.ChangedBefore;

								// set parameter values
								minTs = dbTime.AddHours(-1.0 * Arguments.MinAge);
							}

							DateTime maxTs = DateTime.MinValue;
							if (Arguments.MaxAge > 0.0)
							{
								// set filter flag
								filter |= FileContentFilter.ChangedAfter;

								// set parameter values
								maxTs = dbTime.AddHours(-1.0 * Arguments.MaxAge);
							}

							fcl = this.Repository.GetFileContentList(
								 filter,
								 Arguments.VaultName,
								 minTs, maxTs,
								 lastUuid,
								 null,
								 Arguments.ChunkSize
							).ToList();

							// finish?
							if (fcl.Count == 0)
								isDone = true;
						}

						// process entries
						foreach (var entry in fcl)
						{
							// memorize last read uuid
							lastUuid = entry.Uuid;

							// presume we don't know the storage status
							Status status = Status.None;

							// advance in streamed list while behind database position
							while (cq.HasData && String.Compare(cq.Current.ContentUuid, entry.Uuid, StringComparison.OrdinalIgnoreCase) < 0)
								cq.Next();

							// check for missing file
							long streamedContentSize = -1L;
							// A match consumes the storage entry, so each stored file can satisfy
							// at most one database record. If there are duplicate UUIDs in the
							// database, every one after the first is reported as missing.
							if (cq.HasData && String.Compare(cq.Current.ContentUuid, entry.Uuid, StringComparison.OrdinalIgnoreCase) == 0)
							{
								status = Status.Found;
								streamedContentSize = cq.Current.ContentSize;
								cq.Next();
							}

							// check for file corruption
							if (Arguments.VerifySize && status == Status.Found && entry.Size >= 0 && entry.Size != streamedContentSize)
							{
								// size discrepancy
								status = Status.Corrupt;
							}

							// verify hash
							long hashCheckSize = entry.Size >= 0 ? entry.Size : (entry.Hash != null ? streamedContentSize : -1L);
							if (Arguments.VerifyHash && status == Status.Found && hashCheckSize >= 0 && hashCheckSize <= (1024 * 1024 * Arguments.VerifyHashSizeLimit))
							{
								// convert to URL builder interface
								if (protocol is IVaultUrlBuilder urlBuilder)
								{
									try
									{
										// build download URL
										string url = urlBuilder.BuildDownloadUrl(false, entry.Uuid, DateTime.UtcNow.AddDays(1), null, null, null);

										// hash hex
										string sha1Hex = VaultSha1Generator.GetSha1Hash(url);

										// compare to expected hash in database
										if (!String.Equals(entry.Hash, sha1Hex, StringComparison.OrdinalIgnoreCase))
											status = Status.Corrupt;
									}
									catch (Exception ex)
									{
										// If the hash check fails with an exception, the file
										// keeps its Found status, so it is counted as ok and not
										// as corrupt.
										WriteLine("***** Cannot verify hash of file content [UUID={0}]: {1}", entry.Uuid, ex.Message);
									}
								}
							}



							// analyze result
							if (status == Status.Found)
							{
								if (Arguments.ShowAll)
									WriteLine(lastUuid + " -- Ok.");

								// count ok
								++found;
							}
							else
							{
								// check for orphans
								bool b;
								RaltaDor.IceNet.Core.Database.Implementation.ContentRecord cr;
								this.Repository.Database.FileContentGetDetailsByUuid(entry.Uuid, out b, out cr);
								RaltaDor.IceNet.Core.Database.Implementation.ContentVersionRecord[] uses;
								if (b)
									this.Repository.Database.FileContentGetVersions(cr.Id, out uses);
								else
									uses = new RaltaDor.IceNet.Core.Database.Implementation.ContentVersionRecord[0];

								// is linked
								if (uses.Any() || Arguments.ShowOrphans)
								{
									switch (status)
									{
										case Status.None:
											WriteLine(lastUuid + " -- File missing.");

											// count missing
											++missing;
											break;

										case Status.Corrupt:
											WriteLine(lastUuid + " -- Different file size or hash value. File content possibly corrupt.");

											// count corrupt
											++corrupt;
											break;
									}

									foreach (var use in uses)
									{
										WriteLine("    Usage: Object [ID={0}], File [Version={1}] [FileName={2}]", use.ObjectId, use.Version, use.FileName);
									}

									if (!uses.Any())
										WriteLine("    <Unreferenced>");
								}
							}
						}

						// indicate progress?
						if (Arguments.ProgressIndicator)
							Console.Write(Dot);
					}

					// empty line
					WriteLine();

					// print statistics
					WriteLine("Ok:      {0,8}", found);
					WriteLine("Missing: {0,8}", missing);
					// Corrupt files are always included in the total, even when the corrupt line
					// is hidden because size verification is off.
					if (Arguments.VerifySize)
						WriteLine("Corrupt: {0,8}", corrupt);
					WriteLine("Total:   {0,8}", missing + found + corrupt);

					// print duration
					WriteLine();
					WriteLine("Elapsed time: {0:0.###} s", (DateTime.UtcNow - dt).TotalSeconds);
				}
				catch (Exception ex)
				{
					WriteLine(ex.ToString());
					return -1;
				}

				// done
				return 0;
			}
		}




		[Command("orphans", Description = "Detects and optionally deletes unreferenced file content records in the database. This is not an inconsistency but might unneccessarily use up storage space.")]
		public class OrphansCommand : ServiceCommandBase<OrphansCommand.CommandLineArguments>
		{
			public class CommandLineArguments : CommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, LongName = "vaultname", ShortName = "v", HelpText = "The vault name.")]
				public string VaultName;

				[Argument(ArgumentType.Optional, LongName = "analyzesize", ShortName = "as", HelpText = "Analyze size of unreferenced files.")]
				public bool AnalyzeSize = false;
				[Argument(ArgumentType.Optional, LongName = "delete", ShortName = "d", HelpText = "Deletes the found unreferenced FileContent records if they are older than the specified threshold.")]
				public bool Delete = false;

				[Argument(ArgumentType.Optional, LongName = "threshold", ShortName = "t", HelpText = "Time threshold in hours (h). Orphans should not be deleted below a defined age to avoid accidential deletion of data. Default is 24 h.")]
				public double Threshold = 24;

				[Argument(ArgumentType.Optional, LongName = "chunksize", ShortName = "cs", HelpText = "Processing chunk size, defaults to 1000.")]
				public int ChunkSize = 1000;
			}



			/// <summary>
			///  creates an instance of this class type. the constructor is only called internally to prepare for executing.
			///  </summary>
			public OrphansCommand(String[] args) : base(args) {}

			/// <summary>
			/// implementation of command execution. always calls the base implementation before the command is executed. always
			/// calls the base implementation after command execution has been finished.
			/// </summary>
			protected override int DoExecute()
			{
				try
				{
					// time measurement
					DateTime dt = DateTime.UtcNow;

					// load vault from database
					IVault vault = Repository.GetVaultByName(Arguments.VaultName);

					// counters
					int count = 0;
					long size = 0;

					// run chunks
					String lastUuid = "";
					bool isDone = false;
					while (!isDone)
					{
						// get time at server (Oracle does not like current date in WHERE condition)
						DateTime maxTs = this.Repository.DatabaseTime;

						// build filter flags
						FileContentFilter filter =
							FileContentFilter.UuidGreaterThan |
							FileContentFilter.Vault |
							FileContentFilter.ChangedBefore |
							FileContentFilter.NotReferenced;

						// get chunk of content records without vault versions linked
						FileContent[] cl = Repository.GetFileContentList(
							filter,
							Arguments.VaultName,
							maxTs.AddHours(-1.0 * Arguments.Threshold), DateTime.MinValue,
							lastUuid,
							null,
							Arguments.ChunkSize
						);

						// any more pending?
						if (cl.Length != 0)
						{
							// process chunk
							foreach (FileContent item in cl)
							{
								// save last items uuid
								lastUuid = item.Uuid;

								// size analysis?
								string sizeStr = "";
								if (Arguments.AnalyzeSize)
								{
									// add content size
									long contentSize = Math.Max(0, item.Size);
									size += contentSize;

									// console output
									sizeStr = String.Format(" {0,15:#,0} bytes", contentSize);
								}

								// show details
								WriteLine(item.Uuid + " -- " + item.ChangedOn + sizeStr);

								// shall we delete the unused file content record in the database?
								if (Arguments.Delete)
								{
									WriteLine(item.Uuid + " -- Deleting...");

									// Each deletion runs in its own transaction. A failure stops
									// the command but leaves the earlier deletions committed.
									Repository.ExecuteTransaction(() =>
									{
										// delete unused content
										vault.DestroyFileContent(item.Uuid);
									});

									// done
									WriteLine(item.Uuid + " -- Deleted.");
								}

								// count
								++count;
							}
						}
						else
						{
							// no more content records without vault linkage found
							isDone = true;
						}
					}

					// empty line
					WriteLine();

					// print statistics
					WriteLine("Unreferenced: {0,8}", count);
					if (Arguments.AnalyzeSize)
					{
						// empty line
						WriteLine();

						// print statistics
						WriteLine("Unreferenced size: {0:#,0} bytes", size);
					}

					// print duration
					WriteLine();
					WriteLine("Elapsed time: {0:0.###} s", (DateTime.UtcNow - dt).TotalSeconds);
				}
				catch (Exception ex)
				{
					WriteLine(ex.ToString());
					return -1;
				}

				// done
				return 0;
			}
		}


		[Command("tidy", Description = "Detects and optionally deletes unreferenced file content in the vault storage.")]
		public class TidyCommand : ServiceCommandBase<TidyCommand.CommandLineArguments>
		{
			public class CommandLineArguments : CommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, LongName = "vaultname", ShortName = "v", HelpText = "The vault name.")]
				public string VaultName;

				[Argument(ArgumentType.Optional, LongName = "force", ShortName = "f", HelpText = "Actually delete unreferenced binary content.")]
				public bool Force = false;

				[Argument(ArgumentType.Optional, LongName = "analyzesize", ShortName = "as", HelpText = "Analyze size of unreferenced files.")]
				public bool AnalyzeSize = false;
				[Argument(ArgumentType.Optional, LongName = "all", ShortName = "a", HelpText = "Report referenced (ok) vault files, too.")]
				public bool ShowAll = false;

				[Argument(ArgumentType.Optional, LongName = "progressindicator", ShortName = "pi", HelpText = "Show a progress indicator.")]
				public bool ProgressIndicator = false;

				[Argument(ArgumentType.Optional, LongName = "chunksize", ShortName = "cs", HelpText = "Processing chunk size, defaults to 1000.")]
				public int ChunkSize = 1000;
			}

			/// <summary>
			/// This queue pages through the database records in UUID order. Each chunk starts after
			/// the last UUID loaded.
			/// </summary>
			internal class FileContentQueue
			{
				private IDatabaseRepository m_pRepository;
				private IVault m_pVault;
				private Queue<FileContent> m_quContent;
				private String m_lastUuid;
				private int m_chunkSize;

				private bool m_finished = false;

				internal FileContentQueue(IDatabaseRepository pRepository, IVault pVault, int chunkSize)
				{
					m_quContent = new Queue<FileContent>();
					// The paging starts after the all-zero GUID text instead of an empty string.
					m_lastUuid = Guid.Empty.ToString();
					m_pRepository = pRepository;
					m_pVault = pVault;
					m_chunkSize = chunkSize;

					Next();
				}

				internal bool HasData
				{
					get { return m_quContent.Count > 0; }
				}

				internal FileContent Current
				{
					get { return m_quContent.Peek(); }
				}

				internal void Next()
				{
					// previous record
					if (m_quContent.Count > 0)
						m_quContent.Dequeue();

					// more content?
					if (m_quContent.Count == 0 && !m_finished)
					{
						// load chunk
						FileContent[] cl = m_pRepository.GetFileContentList(
							 FileContentFilter.UuidGreaterThan
							 | FileContentFilter.Vault,
							 m_pVault.Name,
							 DateTime.MinValue, DateTime.MinValue,
							 m_lastUuid,
							 null,
							 m_chunkSize
							);

						// An empty chunk ends the paging for good. Next then returns with the
						// queue empty.
						if (cl.Length == 0)
						{
							m_finished = true;
							return;
						}

						// add to queue
						foreach (FileContent fc in cl)
						{
							m_quContent.Enqueue(fc);
							m_lastUuid = fc.Uuid;
						}
					}
				}
			}



			/// <summary>
			///  creates an instance of this class type. the constructor is only called internally to prepare for executing.
			///  </summary>
			public TidyCommand(String[] args) : base(args) {}

			/// <summary>
			/// implementation of command execution. always calls the base implementation before the command is executed. always
			/// calls the base implementation after command execution has been finished.
			/// </summary>
			protected override int DoExecute()
			{
				try
				{
					// timer
					DateTime dt = DateTime.UtcNow;

					// init statistics
					int okCount = 0;
					int mismatchCount = 0;

					// sums
					long size = 0;

					// load vault from database
					IVault vault = Repository.GetVaultByName(Arguments.VaultName);

					// load vault protocol
					IVaultProtocol protocol = vault.GetProtocol();

					// load file content records from database
					FileContentQueue cq = new FileContentQueue(Repository, vault, Arguments.ChunkSize);

					// start
					bool hasMoreData = true;
					string continueToken = null;
					while (hasMoreData)
					{
						// get next portion
						foreach (var entry in protocol.ListFileContents(continueToken, Arguments.ChunkSize, out hasMoreData, out continueToken))
						{
							// advance in database list while behind streamed position
							while (cq.HasData && String.Compare(cq.Current.Uuid, entry.ContentUuid, StringComparison.OrdinalIgnoreCase) < 0)
								cq.Next();

							// check for missing file
							if (cq.HasData && String.Compare(cq.Current.Uuid, entry.ContentUuid, StringComparison.OrdinalIgnoreCase) == 0)
							{
								// count
								++okCount;

								if (Arguments.ShowAll)
									WriteLine(entry.ContentUuid + " -- Ok.");

								// check other content records
								cq.Next();
							}
							else
							{
								// count
								++mismatchCount;

								// analyze size?
								string sizeStr = "";
								if (Arguments.AnalyzeSize)
								{
									// add content size
									long contentSize = entry.ContentSize;
									size += contentSize;

									// console output
									sizeStr = String.Format(" {0,15:#,0} bytes", contentSize);
								}

								WriteLine(entry.ContentUuid + " -- Unreferenced file" + sizeStr + ".");

								// Only storage entries with no matching database record reach this
								// point. With force set, they are deleted immediately and one at a
								// time.
								if (Arguments.Force)
								{
									// delete item
									protocol.DeleteFileContent(entry.ContentUuid);

									WriteLine(entry.ContentUuid + " -- Deleted.");
								}
							}
						}

						// indicate progress?
						if (Arguments.ProgressIndicator)
							Console.Write(Dot);
					}

					// empty line
					WriteLine();

					// print statistics
					WriteLine("Unreferenced:   {0,8}", mismatchCount);
					WriteLine("Ok:             {0,8}", okCount);
					WriteLine("Total:          {0,8}", mismatchCount + okCount);

					if (Arguments.AnalyzeSize)
					{
						// empty line
						WriteLine();

						// print statistics
						WriteLine("Unreferenced size: {0:#,0} bytes", size);
					}

					// print duration
					WriteLine();
					WriteLine("Elapsed time: {0:0.###} s", (DateTime.UtcNow - dt).TotalSeconds);
				}
				catch (Exception ex)
				{
					WriteLine(ex.ToString());
					return -1;
				}

				// done
				return 0;
			}
		}
	}
}
