/*
 * Administers the parties (users, groups and roles) of an ice.NET repository from the command line
 * through five nested commands. Each command is a ServiceCommandBase whose parsed
 * CommandLineArguments class drives its DoExecute override. The transfer command copies ACL
 * entries between two parties, the expire command inactivates users whose linked object carries a
 * past Expiration date, and the usage command appends concurrent-session counts to a semicolon
 * CSV. Export writes every party, sorted by name, to CSV or XML, and import reads party records
 * from XML and reconciles the repository with them. Export, import and expire share one
 * convention: a party's linked object is found under the key formed by the key prefix followed by
 * the party name.
 */
using System;
using System.IO;
using System.Net;
using System.Linq;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.UserManagement;
using System.Xml;
using RaltaDor.IceNet.Domain.DX.Excel.Csv;

namespace RaltaDor.IceNet.Tools.AdminCmd
{
	//#############################################################################################

	/// <summary>
	/// User management commands
	/// </summary>
	[Subject("party", Description = "Operations on ice.NET parties (user/group/role).")]
	public class PartySubject
	{
		//------------------------------------------------------------------------------------------

		/// <summary>
		/// Command for transferring ACL entries from one party to another
		/// </summary>
		[Command("transferacl", Description = "Transfers all ACL entries from a party to another party.")]
		public class TransferAclCommand : ServiceCommandBase<TransferAclCommand.CommandLineArguments>
		{
			//..........................................................................................

			public TransferAclCommand(string[] args) : base(args) { }

		    //..........................................................................................

			/// <summary>
			/// Command execution.
			/// </summary>
			protected override int DoExecute()
			{
                // Both names are resolved before the transaction opens. Only the source party is
                // kept, because its Id is needed to read its authorizations, while the target is
                // later addressed by name; the second lookup's return value is not used.
                IParty pFromParty = this.Repository.GetPartyByName(Arguments.FromPartyName);
                this.Repository.GetPartyByName(Arguments.ToPartyName);

                // All adds and removals for all five item kinds run in one repository transaction,
                // so the copy and the optional deletion are committed together.
                this.Repository.ExecuteTransaction(() =>
                {
                    AuthRecord[] records;

                    // Authorizations are read separately for each item kind; only these five kinds
                    // are transferred, in this order.
                    foreach (AuthorizedItemType enType in new AuthorizedItemType[]
                        {
                            AuthorizedItemType.Object, AuthorizedItemType.Package, AuthorizedItemType.Folder,
                            AuthorizedItemType.Profile, AuthorizedItemType.Policy
                        })
                    {
                        // The out array holds the source party's records of the current kind and
                        // is filled before any record of that kind is copied or removed.
                        this.Repository.Database.PartyGetAuths(pFromParty.Id, enType, out records);
                        foreach (AuthRecord pAuthRecord in records)
                        {
                            // Each record keeps its item id and authorization value and is granted
                            // to the target party by name.
                            this.Repository.AddAuthorization(enType,
                                pAuthRecord.ItemId, Arguments.ToPartyName, pAuthRecord.Authorization);

                            // With --delete each entry is removed from the source right after
                            // being copied. Without the flag both parties end up holding the same
                            // entries.
                            if (Arguments.DeleteExisting)
                            {
                                this.Repository.RemoveAuthorization(enType,
                                    pAuthRecord.ItemId, Arguments.FromPartyName);
                            }
                        }
                    }
                });

                Console.WriteLine("Done.");

                return 0;
            }


			//..........................................................................................

			/// <summary>
			/// Command line argument class.
			/// </summary>
			public class CommandLineArguments : CommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, LongName = "fromparty", ShortName = "f", HelpText = "Transfers ACL from party (name).")]
				public string FromPartyName;

				[Argument(ArgumentType.Required, LongName = "toparty", ShortName = "t", HelpText = "Transfers ACL to party (name).")]
				public string ToPartyName;

				/// <summary>
				/// Optional flag that stays false unless given on the command line.
				/// </summary>
				[Argument(ArgumentType.Optional, LongName = "delete", ShortName = "d", HelpText = "Delete the ACL entries from party.")]
				public bool DeleteExisting;
			}
		}


		//------------------------------------------------------------------------------------------

		/// <summary>
		/// Command for exporting user management data
		/// </summary>
		[Command("export", Description = "Export the user management data.")]
		public class ExportCommand : ServiceCommandBase<ExportCommand.CommandLineArguments>
		{
			//..........................................................................................

			public ExportCommand(string[] args) : base(args) { }

		    //..........................................................................................

			/// <summary>
			/// Command execution.
			/// </summary>
			protected override int DoExecute()
			{
				// When --format is omitted the field keeps its default, the first enum member Csv,
				// so plain CSV is the default. CsvDE differs from it only in separator and
				// delimiter.
				if (Arguments.Format == Format.Csv || Arguments.Format == Format.CsvDE)
				{
                    return this.DoExecute_Csv();
				}
				else if (Arguments.Format == Format.Xml)
				{
                    return this.DoExecute_Xml();
				}
				else
				{
					throw new ApplicationException("Wrong export format: " + this.Arguments.Format);
				}
			}

			//..........................................................................................

			protected int DoExecute_Csv()
			{
                // Parties are sorted with string.CompareTo, a culture-sensitive comparison, so
                // rows follow the current culture's alphabetical order.
                IParty[] parties = this.Repository.GetParties();
                Array.Sort(parties, delegate (IParty x, IParty y) { return x.Name.CompareTo(y.Name); });

                var columns = new System.Collections.Generic.List<string>();

                // The seven fixed columns occupy indexes 0 to 6, and the cell assignments in the
                // row loop rely on exactly this order.
                columns.Add("Type");
                columns.Add("Name");
                columns.Add("Description");
                columns.Add("ExternalID");
                columns.Add("Status");
                columns.Add("PasswordHash");
                columns.Add("PasswordSalt");

				// Attributes

                var attrCols = new System.Collections.Generic.Dictionary<IAttrDef, int>();

                // A first pass over all parties collects the union of the attribute definitions on
                // their linked objects, so every attribute has a column before any row is written.
                // Each new definition takes the next free index: with two definitions found, they
                // become columns 7 and 8, each headed "TypeName,AttrName".
                if (!string.IsNullOrEmpty(Arguments.KeyPrefix))
                {
                    foreach (var party in parties)
                    {
                        IObject pObject;

                        // The key is the prefix followed by the party name, e.g. prefix "usr_" and
                        // party "jdoe" give "usr_jdoe". A party without such an object adds no
                        // columns.
                        if (this.Repository.TryGetByKey(Arguments.KeyPrefix + party.Name, out pObject))
                        {
                            foreach (var attrValue in pObject.GetAttrValues())
                            {
                                if (!attrCols.ContainsKey(attrValue.AttrDef))
                                {
                                    attrCols.Add(attrValue.AttrDef, columns.Count);
                                    columns.Add(attrValue.AttrDef.ObjType.Name + "," + attrValue.AttrDef.Name);
                                }
                            }
                        }
                    }
                }

				// CsvDE writes ';' separators and '"' delimiters; plain Csv uses the CsvWriter
				// defaults.
				char separator = this.Arguments.Format == Format.CsvDE ? ';' : CsvWriter.DefaultSeparator;
				char delimiter = this.Arguments.Format == Format.CsvDE ? '\"' : CsvWriter.DefaultDelimiter;

				// File.CreateText overwrites any existing file at the given path.
				using (StreamWriter pOutput = File.CreateText(Arguments.FilePath))
				using (CsvWriter pWriter = new CsvWriter(pOutput, separator, delimiter))
				{
                    pWriter.WriteLine(columns.ToArray());

					foreach (var party in parties)
                    {
                        // Each row has one cell per header column; cells that receive no value
                        // stay null until the conversion below.
                        string[] cols = new string[columns.Count];

                        // IRole is tested before IGroup, and any remaining party is labelled
                        // "User".
                        cols[0] = party is IRole ? "Role" : party is IGroup ? "Group" : "User";
                        cols[1] = party.Name;
                        cols[2] = party.Description;
                        cols[3] = party.ExternalId;
                        cols[4] = party.IsInactive ? "Inactive" : "Active";
                        // Only users carry a password hash and salt; all other parties get the
                        // "-/-" placeholder in both columns.
                        cols[5] = party is IUser ? ((IUser)party).PasswordHash : "-/-";
                        cols[6] = party is IUser ? ((IUser)party).PasswordSalt : "-/-";


                        IObject pObject;

                        // This repeats the first pass's key lookup, so each attribute definition
                        // found here was registered there and attrCols yields its column index.
                        // Assigned values are converted to their XML text form, unassigned ones
                        // become an empty cell, and columns belonging to other objects' attributes
                        // stay null.
                        if (!string.IsNullOrEmpty(Arguments.KeyPrefix) &&
                            this.Repository.TryGetByKey(Arguments.KeyPrefix + party.Name, out pObject))
                        {
                            foreach (var attrValue in pObject.GetAttrValues())
                            {
                                cols[attrCols[attrValue.AttrDef]] = attrValue.IsValueAssigned ?
                                    XmlAttrValueConvert.ToXmlAttrValue(attrValue.AttrDef.AttrType.ValueType, attrValue.Value) : "";
                            }
                        }

                        // Replace null cells by empty strings for the CsvWriter.

                        cols = Array.ConvertAll(cols, cell => cell ?? "");

                        // Every row has the same width as the header row.
                        pWriter.WriteLine(cols);
                    }

				} // using (StreamWriter...

				Console.WriteLine("Done.");

				return 0;
			}

            //..........................................................................................

            /// <summary>
            /// Command execution.
            /// </summary>
            protected int DoExecute_Xml()
			{
				string filePath = this.Arguments.FilePath;

				IParty[] parties = this.Repository.GetParties();
				Array.Sort(parties, delegate(IParty x, IParty y) { return x.Name.CompareTo(y.Name); });

				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Indent = true;

				// XmlWriter.Create overwrites the target file; the Indent setting affects layout
				// only.
				using (XmlWriter pWriter = XmlWriter.Create(filePath, settings))
				{
					pWriter.WriteStartDocument();
					// The exporter writes inside a "D5" root element, which is closed after Export
					// returns.
					pWriter.WriteStartElement("D5");

					IXmlAdminExporter pExporter = XmlFactory.CreateAdminExporter(this.Repository);

					// Password data is always included in XML exports. When a key prefix is given,
					// the exporter also receives the prefix used to find party objects.
					pExporter.IncludePasswords = true;

					if (!string.IsNullOrEmpty(Arguments.KeyPrefix))
						pExporter.ObjectKeyPrefix = Arguments.KeyPrefix;

					// Parties are handed over in sorted order and are written only when Export is
					// called.
					foreach (IParty party in parties)
					{
						pExporter.Parties.Add(party);
					}

					pExporter.Export(pWriter);

					pWriter.WriteEndElement();
					pWriter.WriteEndDocument();
				} // using (XmlWriter ...

				Console.WriteLine("Done.");

				return 0;
			}


			//..........................................................................................

			/// <summary>
			/// Command line argument class.
			/// </summary>
			public class CommandLineArguments : CommandLineArgumentsBase
			{
				[Argument(ArgumentType.Optional, LongName = "format", ShortName = "fmt", HelpText = "Export format. CsvDE is the Middle-European CSV variant with ';' as separator.")]
				public Format Format;


				[Argument(ArgumentType.Required, LongName = "file", ShortName = "f", HelpText = "Export file.")]
				public string FilePath;

				[Argument(ArgumentType.Optional, LongName = "keyprefix", ShortName = "kp", HelpText = "Party object key prefix.")]
                public string KeyPrefix;
            }

			public enum Format
			{
				Csv, CsvDE, Xml
			}
		}

		//------------------------------------------------------------------------------------------

		/// <summary>
		/// Command for importing user management data
		/// </summary>
		[Command("import", Description = "Import the user management data from XML file.")]
		public class ImportCommand : ServiceCommandBase<ImportCommand.CommandLineArguments>
		{
			//..........................................................................................

			public ImportCommand(string[] args) : base(args) { }

			//..........................................................................................

			/// <summary>
			/// Command execution.
			/// </summary>
			protected override int DoExecute()
			{
				// Get all party info items

				var ltPartyItems = new System.Collections.Generic.List<AdminItemInfo>();

				// The whole file is read and closed before the transaction starts. Only party
				// records are kept; all other admin items are dropped.
				using (XmlReader xr = XmlReader.Create(Arguments.FilePath))
				{
					// IsStartElement moves past the declaration and whitespace to the first
					// element, whose name is not checked. The Administration element must appear
					// somewhere below it.
					if (!xr.IsStartElement())
						throw new ApplicationException("XML error: no start tag found");

					if (!xr.ReadToDescendant("Administration"))
						throw new ApplicationException("XML error: Administration tag missing");

					foreach (AdminItemInfo pItemInfo in XmlFactory.CreateAdminReader(xr))
					{
						if (pItemInfo is PartyInfo)
							ltPartyItems.Add(pItemInfo);
					}
				}

				// Create missing parties or update the existing ones

				this.Repository.ExecuteTransaction(delegate()
				{
					// This is the first of three phases, all running in one transaction: each
					// party record is created or updated, in file order.
					WriteLine("Processing party records...", true);
					foreach (PartyInfo pPartyInfo in ltPartyItems)
					{
						WriteLine("-- " + this.PartType(pPartyInfo) + " [" + pPartyInfo.Name + "]...", true);

						IParty pParty = null;

						// An existing party is matched by name only.
						bool bExists = this.Repository.TryGetPartyByName(pPartyInfo.Name, out pParty);

						if (bExists)
						{
							// A user record meeting an existing team, or a team record meeting an
							// existing user, destroys the existing party. It then clears bExists
							// so the creation step below rebuilds the party with the type from the
							// file.
							if (pPartyInfo is UserInfo)
							{
								UserInfo pUserInfo = (UserInfo)pPartyInfo;

								if (pParty is ITeam)
								{
									// Party type differs - delete the existing party so that it is created again

									WriteLine("   -- Deleting " + this.PartType(pParty) + " [" + pParty.Name + "]...", true);

									pParty.Destroy();

									bExists = false;
								}
								else
								{
									// Parties named Administrator, Administrators or Everyone keep
									// their current data. Any other existing user takes its
									// description, external id, status and password hash and salt
									// from the file.
									if (!this.IsBuiltIn(pPartyInfo.Name))
									{
										// Update existing user

										IUser pUser = (IUser)pParty;

										pUser.Name = pUserInfo.Name;
										pUser.Description = pUserInfo.Description;
										pUser.ExternalId = pUserInfo.ExternalId;
										pUser.IsInactive = pUserInfo.IsInactive;
										pUser.SetPassword(pUserInfo.PasswordHash, pUserInfo.PasswordSalt);
									}
								}
							}
							else if (pPartyInfo is TeamInfo)
							{
								if (pParty is IUser)
								{
									// Party type differs - delete the existing party so that it is created again

									WriteLine("   -- Deleting " + this.PartType(pParty) + " [" + pParty.Name + "]...", true);

									pParty.Destroy();

									bExists = false;
								}
								else
								{
									if (!this.IsBuiltIn(pPartyInfo.Name))
									{
										// Existing teams take the same fields as users, except the
										// password.
										pParty.Name = pPartyInfo.Name;
										pParty.Description = pPartyInfo.Description;
										pParty.ExternalId = pPartyInfo.ExternalId;
										pParty.IsInactive = pPartyInfo.IsInactive;
									}
								}
							}
						}

						// This step runs for new names and for parties just destroyed because of a
						// type change. Built-in names are never created here.
						if (!bExists && !this.IsBuiltIn(pPartyInfo.Name)) // (!) Skip built-in parties to avoid conflicts...
						{
							// Create new party

							WriteLine("   -- Creating " + this.PartType(pPartyInfo) + " [" + pPartyInfo.Name + "]...", true);

							if (pPartyInfo is UserInfo)
							{
								UserInfo pUserInfo = (UserInfo)pPartyInfo;

								// Users receive their inactive flag at creation, while groups and
								// roles are created first and flagged afterwards.
								this.Repository.CreateUser(pUserInfo.Name, pUserInfo.Description,
									pUserInfo.ExternalId, pUserInfo.PasswordHash, pUserInfo.PasswordSalt, pPartyInfo.IsInactive);
							}
							else if (pPartyInfo is GroupInfo)
							{
								IGroup pGroup = this.Repository.CreateGroup(pPartyInfo.Name,
												pPartyInfo.Description, pPartyInfo.ExternalId);

                                pGroup.IsInactive = pPartyInfo.IsInactive;
                            }
                            else if (pPartyInfo is RoleInfo)
                            {
                                IRole pRole = this.Repository.CreateRole(pPartyInfo.Name, 
                                                pPartyInfo.Description, pPartyInfo.ExternalId);

                                pRole.IsInactive = pPartyInfo.IsInactive;
                            }
						}
					}

					// Process party memberships

					WriteLine("Processing party memberships...", true);

					// Phase two starts here. The name set is built after phase one, so parties
					// created above count as known, and a member name with no party in the
					// repository is skipped.
					IParty[] allParties = Repository.GetParties();
					var dcAllPartyNames = new System.Collections.Generic.Dictionary<string, object>();

					// The dictionary serves only as a set of names; its values are always null.
					Array.ForEach(allParties, r => dcAllPartyNames[r.Name] = null);

					foreach (PartyInfo pPartyInfo in ltPartyItems)
					{
						WriteLine("-- " + this.PartType(pPartyInfo) + " [" + pPartyInfo.Name + "]...", true);

						// Only team records are processed, and the membership of Everyone is left
						// as it is.
						if (pPartyInfo is TeamInfo && pPartyInfo.Name != "Everyone")
						{
							TeamInfo pTeamInfo = (TeamInfo)pPartyInfo;

							ITeam pTeam = (ITeam)this.Repository.GetPartyByName(pTeamInfo.Name);

							// This member array is a snapshot taken before any additions, so the
							// removal loop below considers only members that existed beforehand.
							var pMembers = pTeam.GetMembers();

							// Add new members

							foreach (string memberName in pTeamInfo.MemberNames)
							{
								// A name is added when it is not yet a member and names an
								// existing party. For example, file members {A, B} against current
								// members {B, C} add A.
								if (!Array.Exists(pMembers, r => r.Name == memberName) && dcAllPartyNames.ContainsKey(memberName))
								{
									WriteLine("   -- Adding member [" + memberName + "].", true);
									pTeam.AddMember(this.Repository.GetPartyByName(memberName));
								}
							}

							// Remove obsolete memberships

							foreach (IParty pMember in pMembers)
							{
								// Any current member not listed in the file is removed. In the
								// example above C is removed and B stays, leaving {A, B}.
								if (!pTeamInfo.MemberNames.Contains(pMember.Name))
								{
									WriteLine("   -- Removing member [" + pMember.Name + "].", true);
									pTeam.RemoveMember(pMember);
								}
							}
						}
					}

					
					// If an object key prefix is given, create or update the attribute values for party objects

					if (!string.IsNullOrEmpty(Arguments.KeyPrefix))
					{
						// Phase three runs only with a key prefix: each party's object under
						// prefix plus name receives the attribute values from the file.
						WriteLine("Processing party objects...", true);

						foreach (PartyInfo pPartyInfo in ltPartyItems)
						{
							WriteLine("-- " + this.PartType(pPartyInfo) + " [" + pPartyInfo.Name + "]...", true);

							IObject pPartyObject;

							if (!this.Repository.TryGetByKey(Arguments.KeyPrefix + pPartyInfo.Name, out pPartyObject))
							{
								WriteLine("   -- Party object with key [" + Arguments.KeyPrefix + pPartyInfo.Name + "] not found.", true);

								// When no object exists, user records use --usertype and team
								// records use --teamtype to create one. Without the matching
								// argument no object is created and the attribute steps are
								// skipped.
								IObjType pUserType = null;

								if (pPartyInfo is UserInfo && !string.IsNullOrEmpty(Arguments.UserType))
								{
									pUserType = this.Repository.GetObjTypeByName(Arguments.UserType);
								}
								else if (pPartyInfo is TeamInfo && !string.IsNullOrEmpty(Arguments.TeamType))
								{
									pUserType = this.Repository.GetObjTypeByName(Arguments.TeamType);
								}

								if (pUserType != null)
								{
									// Not found - create a new party object

									WriteLine("   -- Creating object with key [" + Arguments.KeyPrefix + pPartyInfo.Name + "].", true);

									// The new object is placed in the folder given by --folderkey
									// and named after the party. It then gets the prefixed key, so
									// the lookups above and in export find it on later runs.
									pPartyObject = pUserType.CreateObject(Repository.GetFolderByKey(Arguments.FolderKey), pPartyInfo.Name, "");
									pPartyObject.AddKey(Arguments.KeyPrefix + pPartyInfo.Name);
								}
							}
							else
							{
								WriteLine("   -- Object with key [" + Arguments.KeyPrefix + pPartyInfo.Name + "] found.", true);
							}

							if (pPartyObject != null)
							{
								if (pPartyInfo.Attributes != null)
								{
									// Attribute values are read once, changed in the array, and
									// written back with a single SetAttrValues call.
									AttrValue[] avs = pPartyObject.GetAttrValues();

									foreach (AttributeInfo pAttrInfo in pPartyInfo.Attributes)
									{
										// A file attribute matches by declaring type name and
										// attribute name. File attributes without a match are
										// ignored, and object attributes absent from the file keep
										// their values.
										var nAttrValueIndex = Array.FindIndex(avs, av =>
											av.AttrDef.ObjType.Name == pAttrInfo.DeclaringTypeName && av.AttrDef.Name == pAttrInfo.AttrDefName);
										if (nAttrValueIndex >= 0)
										{
											// The assigned flag is always copied, but the value is
											// converted from XML text only when assigned. An
											// unassigned entry therefore keeps its old Value with
											// the flag cleared.
											avs[nAttrValueIndex].IsValueAssigned = pAttrInfo.IsValueAssigned;

											if (pAttrInfo.IsValueAssigned)
											{
												avs[nAttrValueIndex].Value = XmlAttrValueConvert.ToModelAttrValue(avs[nAttrValueIndex].AttrDef.AttrType.ValueType, pAttrInfo.Value);
											}
										}
									}

									pPartyObject.SetAttrValues(avs);
								}


								if (pPartyInfo.TableAttributes != null && pPartyInfo.TableAttributes.Count > 0)
								{
									// For table attributes, every row starts as a copy of the
									// object's template row.
									AttrValue[] avTemplRow = pPartyObject.GetTableAttrTemplateRow();

									// Build index reference map for column order -> attribute template column order

									var nColumnAttrMap = new System.Collections.Generic.List<int>(pPartyInfo.TableAttributes[0].Length);

									// The column map is built from the first row only, so every
									// row must list its cells in the same order and have no more
									// cells than the first row. Each entry holds the template
									// index of that column, or -1 if none matches; e.g. file
									// columns (T.B, T.X) against template (T.A, T.B) give the map
									// [1, -1].
									foreach (AttributeInfo pSampleAttrInfo in pPartyInfo.TableAttributes[0])
									{
										var nAttrValueIndex = Array.FindIndex(avTemplRow, x =>
											x.AttrDef.ObjType.Name == pSampleAttrInfo.DeclaringTypeName && x.AttrDef.Name == pSampleAttrInfo.AttrDefName);

										nColumnAttrMap.Add(nAttrValueIndex);
									}

									var avRows = new System.Collections.Generic.List<AttrValue[]>(pPartyInfo.TableAttributes.Count);

									foreach (AttributeInfo[] pTableAttrRow in pPartyInfo.TableAttributes)
									{
										var avRow = new AttrValue[avTemplRow.Length];
										// Template values fill every cell the file does not set.
										Array.Copy(avTemplRow, avRow, avTemplRow.Length);

										for (var i = 0; i < pTableAttrRow.Length; ++i)
										{
											// Columns whose file attribute matched no template
											// attribute are skipped.
											if (nColumnAttrMap[i] >= 0)
											{
												avRow[nColumnAttrMap[i]].IsValueAssigned = pTableAttrRow[i].IsValueAssigned;

												// Unassigned cells get null, and assigned ones are
												// converted using the template column's value type.
												avRow[nColumnAttrMap[i]].Value = pTableAttrRow[i].IsValueAssigned ?
													XmlAttrValueConvert.ToModelAttrValue(avTemplRow[nColumnAttrMap[i]].AttrDef.AttrType.ValueType, pTableAttrRow[i].Value) : null;
											}
										}

										avRows.Add(avRow);
									}

									// The object's table receives exactly the rows read from the
									// file, in file order.
									pPartyObject.SetTableAttrValues(avRows);
								}
							}
						}
					}
				}); // Transaction end

				Console.WriteLine("Done.");

				return 0;
			}

			//..........................................................................................

			private bool IsBuiltIn(string partyName)
			{
				// This is an exact, case-sensitive comparison against the three built-in names.
				return partyName == "Administrator" || partyName == "Administrators" || partyName == "Everyone";
			}

			//..........................................................................................

			private void WriteLine(string line, bool verbose)
			{
				// Verbose messages reach the console only with --verbose and are logged at Debug
				// level. Non-verbose messages are always printed and logged at Info. Every call in
				// this command passes true.
				if (this.Arguments.Verbose || !verbose)
					Console.WriteLine(line);

				if (verbose)
					s_pLog.Debug(line);
				else
					s_pLog.Info(line);
			}

			//..........................................................................................

			private string PartType(PartyInfo pPartyInfo)
			{
				// Any record that is neither a user record nor a group record is labelled "Role".
				return pPartyInfo is UserInfo ? "User" : pPartyInfo is GroupInfo ? "Group" : "Role";
			}

			private string PartType(IParty pParty)
			{
				return pParty is IUser ? "User" : pParty is IGroup ? "Group" : "Role";
			}

			//..........................................................................................

			/// <summary>
			/// Command line argument class.
			/// </summary>
			public class CommandLineArguments : CommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, LongName = "file", ShortName = "f", HelpText = "Import file.")]
				public string FilePath;

				[Argument(ArgumentType.Optional, LongName = "keyprefix", ShortName = "kp", HelpText = "Party object key prefix.")]
				public string KeyPrefix;

				[Argument(ArgumentType.Optional, LongName = "usertype", ShortName = "ut", HelpText = "Object type for new user objects.")]
				public string UserType;

				[Argument(ArgumentType.Optional, LongName = "teamtype", ShortName = "tt", HelpText = "Object type for new team objects.")]
				public string TeamType;

				[Argument(ArgumentType.Optional, LongName = "folderkey", ShortName = "fk", HelpText = "Folder key for new party objects.")]
				public string FolderKey;

				[Argument(ArgumentType.Optional, LongName = "verbose", ShortName = "v", HelpText = "Display detailed messages.")]
				public bool Verbose;
			}
		}

		//------------------------------------------------------------------------------------------

		/// <summary>
		/// Command for inactivating active users that are expired meanwhile.
		/// </summary>
		[Command("expire", Description = "Inactivates users with an expired [Expiration] attribute.")]
		public class ExpireCommand : ServiceCommandBase<ExpireCommand.CommandLineArguments>
		{
			//..........................................................................................

			public ExpireCommand(string[] args) : base(args) { }

		    //..........................................................................................

			/// <summary>
			/// Command execution.
			/// </summary>
			protected override int DoExecute()
			{
				// Users are fetched before the transaction, and only those not already inactive
				// are checked.
				IUser[] aUsers = Repository.GetUsers();					

				Repository.ExecuteTransaction(() =>
				{
					// For all active users...

					foreach (IUser user in aUsers.Where(u => !u.IsInactive)) 
					{
						IObject pUserObj;
						// Users without an object under prefix plus name are left unchanged.
						if (this.Repository.TryGetByKey(this.Arguments.KeyPrefix + user.Name, out pUserObj))
						{
							AttrValue[] avs = pUserObj.GetAttrValues();
							// The first attribute named Expiration is used, whichever object type
							// declares it.
							var index = Array.FindIndex(avs,  v => v.AttrDef.Name == "Expiration");
							// Inactivation requires a DateTime attribute whose assigned value is
							// earlier than the current UTC time. For example, a value one day in
							// the past sets the user inactive, while an unassigned or future value
							// leaves the user active; users are never reactivated here.
							if(index >= 0 &&
								avs[index].AttrDef.AttrType.ValueType == AttrValueType.DateTime &&
								avs[index].IsValueAssigned &&
								(DateTime)avs[index].Value < DateTime.UtcNow)
							{
								Console.WriteLine("User [Name={0}] is expired. Setting inactive...", user.Name);
								user.IsInactive = true;
							}
						}
					}
				});

				return 0;
			}

			//..........................................................................................

			/// <summary>
			/// Command line argument class.
			/// </summary>
			public class CommandLineArguments : CommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, LongName = "file", ShortName = "f", HelpText = "Export file.")]
				public string FilePath;

				[Argument(ArgumentType.Required, LongName = "keyprefix", ShortName = "kp", HelpText = "Party object key prefix.")]
				public string KeyPrefix;
			}
		}
		//------------------------------------------------------------------------------------------

		/// <summary>
		/// Command for exporting the system usage report
		/// </summary>
		[Command("usage", Description = "Exports system usage report.")]
        public class UsageCommand : ServiceCommandBase<UsageCommand.CommandLineArguments>
        {

			private readonly string currentMonth = String.Format("{0:yyyy}-{0:MM}", DateTime.Today);
			/// <summary>
			/// This is the start of the default reporting period: 00:00:01 on the first day of the
			/// current month, taken from the local date when the command object is created.
			/// </summary>
			private readonly DateTime firstSecondOfMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1, 0, 0, 1);
			
			//..........................................................................................

			public UsageCommand(string[] rawArgs)
				: base(rawArgs)
			{

			}

			//..........................................................................................

			/// <summary>
			/// Command execution.
			/// </summary>
			protected override int DoExecute()
			{
				{
					// A positive --period counts back that many days from now in UTC, e.g. 7 gives
					// the moment one week ago. The default of -1, or 0, selects the start of the
					// month.
					var start = Arguments.PeriodInDays > 0 ? DateTime.UtcNow.Subtract(TimeSpan.FromDays(Arguments.PeriodInDays)) : firstSecondOfMonth;
					var usage = this.Repository.GetConcurrentSessions(start);

					// Existence is checked before opening, because opening in append mode creates
					// a missing file. The header row is written only into a new file.
					bool exists = File.Exists(Arguments.Path);
					using (var writer = new StreamWriter(Arguments.Path, append: true))
					{
						// The writer uses a semicolon separator and a double-quote delimiter, the
						// same as the CsvDE export.
						var csv = new CsvWriter(writer, ';', '"');
						if (!exists)
						{
							csv.WriteLine(new string[] { "Timestamp [UTC]", "Reporting Period Start [UTC]", "Host Name",
								"Users", "Individual User Timestamp [UTC]" });
						}

						var now = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
						var from = start.ToString("yyyy-MM-dd HH:mm:ss");
						// The host name comes from a DNS lookup of the machine name.
						var host = Dns.GetHostEntry(Environment.MachineName).HostName;

						// The summary row has four cells. The fifth column is used only by
						// per-user rows, which leave their first three cells empty.
						csv.WriteLine(new string[] { now, from, host, usage.Length.ToString() });
						// With --individual, each session returned by the query follows on its own
						// row.
						if (Arguments.IndividualUsers)
						{
							foreach (var user in usage)
							{
								csv.WriteLine(new string[] { "", "", "", user.UserName, user.Timestamp.ToString("yyyy-MM-dd HH:mm:ss") });
							}
						}
					}
				}
				
				return 0;
			}
		

			//..........................................................................................

			/// <summary>
			/// Command line argument class.
			/// </summary>
			public class CommandLineArguments : CommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, LongName = "output", ShortName = "o", HelpText = "Output path to CSV file.")]
				public string Path;

				[Argument(ArgumentType.Optional, LongName = "individual", ShortName = "i", HelpText = "List individual users.")]
				public bool IndividualUsers;

				/// <summary>
				/// The value -1 marks that no period was given.
				/// </summary>
				[Argument(ArgumentType.Optional, LongName = "period", ShortName = "p",
					HelpText = "The reporting period in days. Default is since start of this month.")]
				public int PeriodInDays = -1;
			}
        }
    }

	//#############################################################################################
}
