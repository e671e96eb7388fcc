using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Xml;
using System;
using System.Collections.Generic;
using System.Xml;

namespace RaltaDor.IceNet.CoreImpl.Base.Xml
{
	/// <summary>
	/// Provides methods for exporting data as XML data.
	/// </summary>
	public class DataExporter : IXmlDataExporter
	{
		private static readonly ILogger s_Logger = qwqhmi.semqkr("ic.xm");
		internal IRepository m_Repository;
		internal IDatabaseRepository m_DatabaseRepository;
		internal bool m_Recursive;
		internal bool m_IncludeAccessControlLists;
		internal bool m_IncludeFiles;
		internal bool m_IncludeFolders = true;
		internal bool m_IncludeSystemObjects;
		internal bool m_IncludeAuditInfo = false;
		internal bool m_ExportEmbeddedObjects = true;
		internal List<IFolder> m_Folders = new List<IFolder>();
		internal List<IObject> m_Objects = new List<IObject>();
		internal Dictionary<string, string> m_ObjectsToWrite = new Dictionary<string, string>();
		internal Dictionary<string, string> m_FoldersToWrite = new Dictionary<string, string>();
		internal List<string> m_FilesWithContentVersions = new List<string>();
		internal bool m_IncludeAllFileVersions = false;
		internal XmlWriter m_XmlWriter;
		internal DataExporterWriter m_ExportWriter;

		/// <summary>
		/// Event that occurs when the content of a file version is to be written.
		/// </summary>
		public event EventHandler<WriteFileContentEventArgs> WriteFileContent;

		/// <summary>
		/// Event that occurs before the start of writing an Object.
		/// </summary>
		public event EventHandler<WriteObjectEventArgs> WritingObject;

		/// <summary>
		/// Initializes a new instance of the <see cref="RaltaDor.IceNet.CoreImpl.Base.Xml.DataExporter">DataExporter</see> class.
		/// </summary>
		/// <param name="pRepository"></param>
		public DataExporter(IRepository pRepository)
		{
			this.m_Repository = pRepository;
			// This is null when the repository is not a database repository, and in that case
			// access control lists are skipped.
			this.m_DatabaseRepository = pRepository as IDatabaseRepository;
		}

		/// <summary>
		/// Boolean value that indicates if child folders are included in export.
		/// </summary>
		public bool Recursive
		{
			get { return this.m_Recursive; }
			set { this.m_Recursive = value; }
		}

		/// <summary>
		/// Boolean value that indicates if access control lists are included in export if the repository supports authorization.
		/// </summary>
		public bool IncludeAccessControlLists
		{
			get { return this.m_IncludeAccessControlLists; }
			set { this.m_IncludeAccessControlLists = value; }
		}

		/// <summary>
		/// Boolean value that indicates if file subtypes are exported with their contents in export.
		/// </summary>
		public bool IncludeFiles
		{
			get { return this.m_IncludeFiles; }
			set { this.m_IncludeFiles = value; }
		}

		/// <summary>
		/// Boolean value that indicates if folders are included in the exported document.
		/// </summary>
		public bool IncludeFolders
		{
			get { return this.m_IncludeFolders; }
			set { this.m_IncludeFolders = value; }
		}

		/// <summary>
		/// Boolean value that indicates if the SystemObject of objects is to be written with the object or not.
		/// </summary>
		public bool IncludeSystemObjects
		{
			get { return this.m_IncludeSystemObjects; }
			set { this.m_IncludeSystemObjects = value; }
		}

		/// <summary>
		/// Boolean value that indicates if the audit information of objects need to be written or not.
		/// </summary>
		public bool IncludeAuditInfo
		{
			get { return this.m_IncludeAuditInfo; }
			set { this.m_IncludeAuditInfo = value; }
		}

		/// <summary>
		/// Boolean value that indicates if embedded objects are exported with their objects.
		/// </summary>
		public bool ExportEmbeddedObjects
		{
			get { return this.m_ExportEmbeddedObjects; }
			set { this.m_ExportEmbeddedObjects = value; }
		}

		/// <summary>
		/// Gets a collection of the Folders that will be exported.
		/// </summary>
		public ICollection<IFolder> Folders
		{
			get { return this.m_Folders; }
		}

		/// <summary>
		/// Gets a collection of the Objects that will be exported.
		/// </summary>
		public ICollection<IObject> Objects
		{
			get { return this.m_Objects; }
		}

		/// <summary>
		/// Boolean value that indicates if all content versions of files are exported instead of only the latest one.
		/// </summary>
		public bool IncludeAllFileVersions
		{
			get { return this.m_IncludeAllFileVersions; }
			set { this.m_IncludeAllFileVersions = value; }
		}

		/// <summary>
		/// Exports data as XML to the XmlWriter.
		/// </summary>
		/// <param name="pXml"></param>
		public void Export(XmlWriter pXml)
		{
			m_XmlWriter = pXml;
			m_ExportWriter = new DataExporterWriter(pXml);
			DoExport();
		}

		private void DoExport()
		{
			try
			{
				WriteContent();
			}
			catch (IceNetXmlException ex)
			{
				s_Logger.Error(ExceptionHelper.GetFullDescription(ex));
				throw;
			}
			catch (Exception ex)
			{
				// Errors other than IceNetXmlException are reported and rethrown, so the caller
				// does not take the unfinished XML for a complete export.
				ReportException("Export", ex.Message, ex);
				throw;
			}
		}

		private void WriteContent()
		{
			m_XmlWriter.WriteStartElement("Data");

			var additionalObjects = new List<string>();

			// The Folders element is always written, even when IncludeFolders is false, because
			// folder traversal is also how folder objects are collected.
			m_XmlWriter.WriteStartElement("Folders");
			foreach (IFolder folder in Folders)
				additionalObjects.AddRange(WriteFolder(folder));
			m_XmlWriter.WriteEndElement();

			m_XmlWriter.WriteStartElement("Objects");

			foreach (IObject obj in Objects)
			{
				// Each object is marked before it is written, so the relationship pass sees the
				// full export set, and an object also found in a folder is not written again.
				m_ObjectsToWrite[obj.Id] = null;
				WriteObject(obj, false);
			}

			foreach (string id in additionalObjects)
			{
				if (m_ObjectsToWrite.ContainsKey(id))
					continue;
				IObject obj = m_Repository.GetObject(id);
				m_ObjectsToWrite[obj.Id] = null;
				// Objects found through folders carry file contents only when folders are written.
				// Explicitly listed objects never do.
				WriteObject(obj, m_IncludeFolders);
			}
			m_XmlWriter.WriteEndElement();

			m_XmlWriter.WriteStartElement("Relationships");

			var processed = new List<KeyValuePair<IObject, IRelType>>();
			var relIndex = new Dictionary<IRelationship, int>();
			// Every object in m_ObjectsToWrite is visited once, so only outgoing relationships are
			// read here; a relationship is written only when both ends are in the export set.
			foreach (var obj in m_ObjectsToWrite)
			{
				IObject acti = m_Repository.GetObject(obj.Key);
				IRelationship[] relCollection = acti.GetRelationships(RelDirection.Forward);

				List<IRelType> processedRelTypes = new List<IRelType>();
				foreach (IRelationship rel in relCollection)
				{
					{
						// For a type ordered on the To side, all relationships of that type from
						// this object are handled together on the first occurrence, so the running
						// relOrder counts only targets that are in the export set. With targets A
						// (exported), B (not exported) and C (exported), A gets 0 and C gets 1.
						if (rel.RelType.IsOrderedTo)
						{
							if (!processedRelTypes.Contains(rel.RelType))
							{
								int relOrder = 0;
								foreach (IRelationship rel2 in acti.GetRelationships(rel.RelType, RelDirection.Forward))
								{
									if (m_ObjectsToWrite.ContainsKey(rel2.ObjectTo.Id))
									{
										// When the type is also ordered on the From side, writing
										// waits for the second pass, which knows the position
										// among incoming relationships. The To-side position is
										// stored in relIndex so that pass can write both numbers.
										if (rel2.RelType.IsOrderedFrom)
										{
											var target = new KeyValuePair<IObject, IRelType>(rel2.ObjectTo, rel2.RelType);
											// The pair (target, type) is added once, however many
											// sources point at it, so the second pass writes each
											// incoming relationship only once.
											if (!processed.Contains(target))
												processed.Add(target);
											relIndex[rel2] = relOrder;
										}
										else
										{
											WriteRelationship(rel2, -1, relOrder);
										}
										relOrder++;
									}
								}
								processedRelTypes.Add(rel.RelType);
							}
						}
						else if (m_ObjectsToWrite.ContainsKey(rel.ObjectTo.Id))
						{
							// If the type is ordered only on the From side, the position is known
							// only from the target, so the relationship is left for the second
							// pass.
							if (rel.RelType.IsOrderedFrom)
							{
								var target = new KeyValuePair<IObject, IRelType>(rel.ObjectTo, rel.RelType);
								if (!processed.Contains(target))
									processed.Add(target);
							}
							else
							{
								WriteRelationship(rel);
							}
						}
					}
				}
			}

			// The second pass walks incoming relationships of each deferred (target, type) pair. i
			// counts only sources in the export set, giving the From-side position, and relOrder
			// stays -1 unless the first pass recorded a To-side position.
			foreach (KeyValuePair<IObject, IRelType> target in processed)
			{
				int i = 0;
				foreach (IRelationship rel2 in target.Key.GetRelationships(target.Value, RelDirection.Reverse))
				{
					if (m_ObjectsToWrite.ContainsKey(rel2.ObjectFrom.Id))
					{
						int relOrder = -1;
						if (!relIndex.TryGetValue(rel2, out relOrder))
							relOrder = -1;
						WriteRelationship(rel2, i, relOrder);
						i++;
					}
				}
			}
			m_XmlWriter.WriteEndElement();

			m_XmlWriter.WriteEndElement();
		}

		private string[] WriteFolder(IFolder pFolder)
		{
			try
			{
				List<string> additionalObjects = new List<string>();
				// A folder listed and also reached through its listed parent is written once.
				if (m_FoldersToWrite.ContainsKey(pFolder.Id))
					return additionalObjects.ToArray();
				// The folder is registered even when folders are not written, so that child
				// folders can still check for their parent.
				m_FoldersToWrite[pFolder.Id] = null;

				if (m_IncludeFolders)
				{
					WriteFolderOptions writeOptions = WriteFolderOptions.WriteKeys | WriteFolderOptions.WriteParent;

					// A parent reference is written only if the parent was already written in this
					// export. Folders are registered before their children, so a recursive walk
					// keeps the parent links.
					if (pFolder.ParentFolder != null && !m_FoldersToWrite.ContainsKey(pFolder.ParentFolder.Id))
						writeOptions &= ~WriteFolderOptions.WriteParent;
					if (m_IncludeAccessControlLists)
						writeOptions |= WriteFolderOptions.WriteSecurity;
					if (m_IncludeAuditInfo)
						writeOptions |= WriteFolderOptions.WriteMetaData;
					m_ExportWriter.WriteFolder(m_DatabaseRepository, pFolder, writeOptions);
				}

				foreach (IObject o in pFolder.GetObjects())
					additionalObjects.Add(o.Id);

				if (Recursive)
				{
					foreach (IFolder folder in pFolder.GetChildFolders())
					{
						string[] arr = WriteFolder(folder);
						additionalObjects.AddRange(arr);
					}
				}
				// The returned ids follow depth-first order, with the folder's own objects first
				// and then those of each child folder. An object in several folders appears more
				// than once; the objects pass writes it only once.
				return additionalObjects.ToArray();
			}
			catch (Exception ex)
			{
				ReportException("WriteFolder", String.Format("Error writing folder [ID={0}]: {1}", pFolder.Id, ex.Message), ex);
				throw;
			}
		}

		private void WriteObject(IObject pObject, bool pFiles)
		{
			try
			{
				WriteObjectOptions writeOptions = WriteObjectOptions.IncludeFileContents | WriteObjectOptions.IncludeSystemObjects | WriteObjectOptions.WriteFolder | WriteObjectOptions.WriteAttributes |
						WriteObjectOptions.WriteKeys | WriteObjectOptions.WriteSecurity;
				// The access control list is written by this class after the object body, and only
				// for a database repository, so it is removed from the writer's options here.
				writeOptions &= ~WriteObjectOptions.WriteSecurity;
				// Relationships are written in their own section once all objects are known, so
				// they are never embedded in an object.
				writeOptions &= ~WriteObjectOptions.IncludeRelationships;
				// Like a parent folder, the object's folder is named only when it is in the export;
				// otherwise the importer could not resolve the reference and places the object in its
				// target folder.
				if (pObject.Folder == null || !m_FoldersToWrite.ContainsKey(pObject.Folder.Id))
					writeOptions &= ~WriteObjectOptions.WriteFolder;
				if (!pFiles)
					writeOptions &= ~WriteObjectOptions.IncludeFileContents;
				if (!this.IncludeSystemObjects)
					writeOptions &= ~WriteObjectOptions.IncludeSystemObjects;
				if (IncludeAuditInfo)
					writeOptions |= WriteObjectOptions.WriteMetaData;
				if (this.ExportEmbeddedObjects)
					writeOptions |= WriteObjectOptions.ExportEmbeddedObjects;
				KeyInfo[] keys = new KeyInfo[0];

				if (WritingObject != null)
				{
					var args = new WriteObjectEventArgs(pObject);
					WritingObject.Invoke(this, args);
					// Keys are copied after the handlers run, so any handler can add keys. With no
					// handlers, or no keys, the overload without keys is used.
					keys = new KeyInfo[args.AdditionalKeys.Count];
					args.AdditionalKeys.CopyTo(keys, 0);
				}

				if (keys.Length > 0)
					m_ExportWriter.WriteObject(m_DatabaseRepository, pObject, writeOptions, keys);
				else
					m_ExportWriter.WriteObject(m_DatabaseRepository, pObject, writeOptions);


				IFile file;
				// The file content section is written only for objects that cast to IFile, and it
				// is written even if there are no versions. Only files that have at least one
				// version are recorded in m_FilesWithContentVersions.
				if (m_IncludeFiles && pObject.TryCast(out file))
				{
					m_ExportWriter.WriteStartFileContentVersions();
					ContentVersion[] versions = file.GetContentVersions();
					if (versions.Length > 0)
					{
						if (IncludeAllFileVersions)
						{
							foreach (ContentVersion v in versions)
								WriteFileVersion(v, file);
						}
						else
						{
							// The last element of the version array is taken as the current
							// version.
							ContentVersion version = versions[versions.Length - 1];
							WriteFileVersion(version, file);
						}

						m_FilesWithContentVersions.Add(file.Id);
					}
					m_ExportWriter.WriteEndFileContentVersions();
				}
				if (m_DatabaseRepository != null)
				{
					if (IncludeAccessControlLists)
					{
						m_ExportWriter.WriteAccessControlList(m_DatabaseRepository, pObject);
						m_ExportWriter.WriteRootAcl(m_DatabaseRepository, pObject);
					}
				}

				// The object element is closed only after file versions and ACLs are written, so
				// those sit inside it.
				m_ExportWriter.WriteEndObject();
			}
			catch (Exception ex)
			{
				// A failed object is logged and ends the export with an XML error that names the
				// object. Output for that object may already be partly written.
				string message = String.Format("Error writing object [ID={0}]: {1}", pObject.Id, ex.Message);
				ReportException("WriteObject", message, ex);
				throw ExceptionHelper.CreateXmlError1400(ex, message);
			}
		}

		private void WriteRelationship(IRelationship pRelationship)
		{
			WriteRelationship(pRelationship, -1, -1);
		}

		private void WriteRelationship(IRelationship pRelationship, int pWriteIndex, int pReadIndex)
		{
			try
			{
				// Relationship attributes are exported like object attributes, so an import restores them.
				WriteRelationshipOptions writeOptions = WriteRelationshipOptions.WriteSource | WriteRelationshipOptions.WriteTarget | WriteRelationshipOptions.IncludeSystemObjects | WriteRelationshipOptions.WriteAttributes;
				if (!this.IncludeSystemObjects)
					writeOptions &= ~WriteRelationshipOptions.IncludeSystemObjects;
				if (IncludeAuditInfo)
					writeOptions |= WriteRelationshipOptions.WriteMetaData;

				m_ExportWriter.WriteRelationship(pRelationship, pWriteIndex, pReadIndex, writeOptions);
			}
			catch (Exception ex)
			{
				ReportException("WriteRelationship", String.Format("Error writing relationship [ID={0}]: {1}", pRelationship.Id, ex.Message), ex);
				throw;
			}
		}

		private void WriteFileVersion(ContentVersion pVersion, IFile pFile)
		{
			m_ExportWriter.WriteStartFileContentVersion(pVersion);
			// Content is written only by event handlers, straight to the shared XmlWriter between
			// the start and end version elements. With no handler, the version element is left
			// empty.
			if (WriteFileContent != null)
			{
				var fileEventArgs = new WriteFileContentEventArgs(m_XmlWriter, pFile, pVersion);
				WriteFileContent.Invoke(this, fileEventArgs);
			}
			m_ExportWriter.WriteEndFileContentVersion();
		}

		private void ReportException(string pMethod, string pMesage, Exception pInnerEx)
		{
			s_Logger.Error("DataExporter." +  pMethod + " failed: " + pMesage);
			s_Logger.Debug(ExceptionHelper.GetFullDescription(pInnerEx));
		}
	}
}
