/*
 * Reads an XML data stream through XmlDataReader and recreates its folders, objects and
 * relationships under a target folder of a repository. Import walks the reader's items in a fixed
 * order: folders, then objects, then relationships. Each created item's XML id is mapped to its
 * repository id, so later items can point at earlier ones by XML id. Relationship positions are
 * collected while relationships are created and applied only after all of them exist. Permissions,
 * qualifications and file content are not applied here; they are kept in dictionaries keyed by the
 * new repository ids for the caller to read. An instance serves a single import.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;


namespace RaltaDor.IceNet.CoreImpl.Base {
	
	/// <summary>
	/// Imports from XML files into a repository.
	/// </summary>
	/// <remarks>
	/// To import an xml file into a certain repository folder, create an xml reader, a
	/// <see cref="DataImporter"/> instance and then call the import function.
	/// </remarks>
	public class DataImporter : IXmlDataImporter
	{
		
		/// <summary>
		/// Instantiates a data importer object.
		/// </summary>
		/// <param name="pRepository">The target repository.</param>
		public DataImporter(IRepository pRepository)
		{
			// Only the repository is stored here; every other field is filled in by Import.
			this.mRepository = pRepository;
		}


        /// <inheritdoc />
        /// <exception cref="ModelException">An object with the same id already exists in the repository.</exception>
        /// <exception cref="ModelException">An folder with the same id already exists in the repository.</exception>
        /// <exception cref="ModelException">An relationship with the same id already exists in the repository.</exception>
        /// <exception cref="ModelException">The folder id is invalid.</exception>
        /// <exception cref="ModelException">The object type is invalid.</exception>
        /// <exception cref="ModelException">The relationship type is invalid.</exception>
        /// <exception cref="ModelException">An object reference id is invalid.</exception>
        /// <exception cref="Exception">An I/O error occured while reading the input file.</exception>
        public void Import(XmlReader pXmlReader, IFolder pTargetFolder)
		{
			// The id maps and relationship position lists only ever grow, so a second import would
			// mix with the first; reuse is rejected instead.
			if (this.mIsImportUsed) {
				ExceptionHelper.ThrowXmlError1400(null, "A Data Importer instance can only be used for a single import.");
			}
			// Set before any work starts, so even an import that fails partway blocks reuse of the
			// instance.
			this.mIsImportUsed = true;

			this.mXmlReader = pXmlReader;
			this.mXmlDataReader = new XmlDataReader(pXmlReader);
			// GetFolderFromRef falls back to this id for items whose parent reference is empty.
			this.mTargetFolderId = pTargetFolder.Id;

            // Each loop consumes items of one kind and stops at the first item of another kind.
            // For example, the sequence folder, folder, object, relationship creates all four
            // items. The sequence folder, object, folder stops the object loop at the second
            // folder. The folder loop has already ended by then, so that folder and everything
            // after it is not processed.
            IEnumerator<DataItemInfo> lEnumerator = this.mXmlDataReader.GetEnumerator();
            bool lHasItem = lEnumerator.MoveNext();
            while (lHasItem && lEnumerator.Current is FolderInfo lFolderInfo) {
                this.CreateFolder(lFolderInfo);
                lHasItem = lEnumerator.MoveNext();
            }
            while (lHasItem && lEnumerator.Current is ObjectInfo lObjectInfo) {
                this.CreateObject(lObjectInfo);
                lHasItem = lEnumerator.MoveNext();
            }
            while (lHasItem && lEnumerator.Current is RelationshipInfo lRelationshipInfo) {
                this.CreateRelationship(lRelationshipInfo);
                lHasItem = lEnumerator.MoveNext();
            }
            
            // For each (source object, relationship type) pair, the relationships are sorted by
            // their requested position and handed over as one array. For example, r1 at 2, r2 at 0
            // and r3 at 1 become [r2, r3, r1]. Relationships given a negative position were never
            // collected, so they are absent from the array.
            foreach (var lEntry in this.mRelationshipIndexToDict) {
            	lEntry.Value.Sort((pX, pY) => pX.Item2.CompareTo(pY.Item2));
            	lEntry.Key.Item1.SetRelationshipIndices(RelDirection.Forward,
            		lEntry.Value.Select(pX => pX.Item1).ToArray());
            }
            // Same as above for the reverse direction, grouped by the target object and using the
            // source-side positions.
            foreach (var lEntry in this.mRelationshipIndexFromDict) {
            	lEntry.Value.Sort((pX, pY) => pX.Item2.CompareTo(pY.Item2));
            	lEntry.Key.Item1.SetRelationshipIndices(RelDirection.Reverse,
            		lEntry.Value.Select(pX => pX.Item1).ToArray());
            }
		}


		/// <inheritdoc />
		public Dictionary<string, string> FolderKeys => this.mFolderKeyToIdDict;
		
		
		/// <inheritdoc />
		public Dictionary<string, string> ObjectKeys => this.mObjectKeyToIdDict;


		/// <inheritdoc />
		public ICollection<string> FolderIds => this.mFolderIdMap.Values;


		/// <inheritdoc />
		public ICollection<string> ObjectIds => this.mObjectIdMap.Values;


		/// <inheritdoc />
		public IDictionary<string, string> FolderIdMap => this.mFolderIdMap;


		/// <inheritdoc />
		public IDictionary<string, string> ObjectIdMap => this.mObjectIdMap;


		/// <inheritdoc />
		public Dictionary<string, ObjectInfo> Files => this.mXmlFiles;


		/// <inheritdoc />
		public Dictionary<string, PermissionInfo[]> FolderPermissions => this.mXmlFolderPermissions;


		/// <inheritdoc />
		public Dictionary<string, QualificationInfo[]> FolderQualifications => this.mXmlFolderQualifications;


		/// <inheritdoc />
		public Dictionary<string, PermissionInfo[]> ObjectPermissions => this.mXmlObjectPermissions;


		/// <inheritdoc />
		public Dictionary<string, QualificationInfo[]> ObjectQualifications => this.mXmlObjectQualifications;


		/// <inheritdoc />
		public bool PreserveIds {
			// CreateFolder, CreateObject and CreateRelationship read this field, so it must be set
			// before Import to have any effect.
			get => this.mIsPreserveIds;
			set => this.mIsPreserveIds = value;
		}


		/// <inheritdoc />
		public bool DisableTruncateWarnings {
			get => this.mIsDisableTruncatingWarnings;
			set => this.mIsDisableTruncatingWarnings = value;
		}

		/// <inheritdoc />
		public IFolder Folder { get; set; }

		/// <inheritdoc />
		public void Import(System.IO.Stream pStream)
		{
			ExceptionHelper.CheckParameterNotNull("pStream", pStream);
			ExceptionHelper.CheckParameterNotNull("Folder", this.Folder);
			// Folder has to be assigned before calling this overload. It delegates to the
			// reader-based Import, so the single-use rule covers both overloads together.
			this.Import(XmlReader.Create(pStream), this.Folder);
		}

		/// <inheritdoc />
		public bool KeepKey { get; set; } = true;

		/// <inheritdoc />
		public bool IncludeFiles { get; set; } = true;

		/// <inheritdoc />
		public string VaultName { get; set; }

		/// <inheritdoc />
		public bool UpdateExisting {
			get => false;
			set => CheckUnsupportedOption(nameof(UpdateExisting), value);
		}

		/// <inheritdoc />
		public bool Trigger {
			get => false;
			set => CheckUnsupportedOption(nameof(Trigger), value);
		}

		/// <inheritdoc />
		public bool TypeCheck {
			get => false;
			set => CheckUnsupportedOption(nameof(TypeCheck), value);
		}

		/// <inheritdoc />
		public bool CheckIn {
			get => false;
			set => CheckUnsupportedOption(nameof(CheckIn), value);
		}

		/// <summary>
		/// Backs the fixed options above. They always read false; assigning false is accepted and
		/// assigning true throws.
		/// </summary>
		private static void CheckUnsupportedOption(string optionName, bool value)
		{
			if (value) {
				throw new NotSupportedException($"XML Import: option [{optionName}] is not supported by this importer.");
			}
		}


		private IFolder GetFolderFromRef(string pFolderRef)
		{
			IFolder lFolder = null;
			// A null or empty parent reference places the item directly in the import's target
			// folder.
			if (String.IsNullOrEmpty(pFolderRef)) {
				lFolder = this.mRepository.GetFolder(this.mTargetFolderId);
			}
			else {
				// The map holds only folders created earlier in this import. A parent folder must
				// therefore appear in the XML before its children.
				if(!this.mFolderIdMap.TryGetValue(pFolderRef, out var lFolderId)) {
					ExceptionHelper.ThrowXmlError1400(null, 
						$"XML Import: Invalid Folder ID reference [{pFolderRef}], Position: [{this.mXmlDataReader.LineNumber},{this.mXmlDataReader.LinePosition}]");
				}
				lFolder = this.mRepository.GetFolder(lFolderId);
			}

			return lFolder;
		}


		private IObject GetObjectFromRef(string pObjectRef)
		{
			IObject lObject = null;
			// A relationship needs both ends, so an empty object reference is rejected rather than
			// defaulted.
			if (String.IsNullOrEmpty(pObjectRef)) {
				ExceptionHelper.ThrowXmlError1400(null, 
					$"XML Import: Invalid empty Object ID reference, Position: [{this.mXmlDataReader.LineNumber},{this.mXmlDataReader.LinePosition}]");
			}
			else {
				// Only objects created earlier in this import can be referenced. Relationships to
				// objects that already existed in the repository cannot be expressed.
				if(!this.mObjectIdMap.TryGetValue(pObjectRef, out var lObjectId)) {
					ExceptionHelper.ThrowXmlError1400(null, 
					$"XML Import: Invalid Object ID reference [{pObjectRef}], Position: [{this.mXmlDataReader.LineNumber},{this.mXmlDataReader.LinePosition}]");
				}
				lObject = this.mRepository.GetObject(lObjectId);
			}

			return lObject;
		}

		private void CreateFolder(FolderInfo pFolderInfo)
		{
			IFolder lParent = this.GetFolderFromRef(pFolderInfo.ParentId);
			IFolder lFolder;
			// The XML id is kept only when the parent implements IXmlFolderCreator. Otherwise the
			// repository assigns a new id even if PreserveIds is set.
			if (this.mIsPreserveIds && lParent is IXmlFolderCreator lFolderCreator) {
				lFolder = lFolderCreator.CreateChild(pFolderInfo.Id, pFolderInfo.Name, this.GetLimitedDescription(pFolderInfo.Description));
			}
			else {
				lFolder = lParent.CreateChild(pFolderInfo.Name, this.GetLimitedDescription(pFolderInfo.Description));
			}
			// If the same XML id occurs twice, the later folder replaces the earlier entry, and
			// references from then on resolve to it.
			this.mFolderIdMap[pFolderInfo.Id] = lFolder.Id;
			
			// When KeepKey is false, keys are dropped. If a key is repeated, it ends up mapped to
			// the last folder that carried it.
			if (pFolderInfo.Keys != null && this.KeepKey) {
				foreach (string lKey in pFolderInfo.Keys) {
					this.mFolderKeyToIdDict[lKey] = lFolder.Id;
				}
			}

			if (pFolderInfo.Permissions != null) {
				// Stored for the caller rather than applied, keyed by the repository id of the new
				// folder.
				this.mXmlFolderPermissions.Add(lFolder.Id, pFolderInfo.Permissions.ToArray());
			}
			if (pFolderInfo.Qualifications != null) {
				this.mXmlFolderQualifications.Add(lFolder.Id, pFolderInfo.Qualifications.ToArray());
			}
		}


		private void CreateObject(ObjectInfo pObjectInfo)
		{
			IFolder lParent = this.GetFolderFromRef(pObjectInfo.FolderId);
			// The object type is looked up by name from the XML.
			IObjType lObjType = this.mRepository.GetObjTypeByName(pObjectInfo.TypeName);
			IObject lObject;
			// Same fallback as for folders: the XML id is used only if the type implements
			// IXmlObjectCreator.
			if (this.mIsPreserveIds && lObjType is IXmlObjectCreator lObjectCreator) {
				lObject = lObjectCreator.CreateObject(lParent, pObjectInfo.Id, pObjectInfo.Name,
					this.GetLimitedDescription(pObjectInfo.Description));
			} 
			else {
				lObject = lObjType.CreateObject(lParent, pObjectInfo.Name, this.GetLimitedDescription(pObjectInfo.Description));
			}
			this.mObjectIdMap[pObjectInfo.Id] = lObject.Id;

			if (pObjectInfo.Keys != null && this.KeepKey) {
				foreach (string lKey in pObjectInfo.Keys) {
					this.mObjectKeyToIdDict[lKey] = lObject.Id;
				}
			}
			
			if (pObjectInfo.Attributes != null) {
				var lAttributeValues = lObject.GetAttrValues();
				bool lIsAttributesChanged = false;
				
				foreach (var lValueInfo in pObjectInfo.Attributes) {
					// An XML value is matched on both the declaring type name and the attribute
					// name. A value that matches no attribute is ignored without any error.
					for (int i = 0; i < lAttributeValues.Length; i++) {
						if (lAttributeValues[i].AttrDef.ObjType.Name == lValueInfo.DeclaringTypeName 
							&& lAttributeValues[i].AttrDef.Name == lValueInfo.AttrDefName) {

							object lValue = XmlConvert.AttrValueXm2Md(lAttributeValues[i].AttrDef.AttrType.ValueType, lValueInfo.Value);
							// A null result from the conversion is treated as a value that could
							// not be parsed for the attribute's type.
							if (lValue == null) {
								ExceptionHelper.ThrowXmlError1400(null, 
									$"XML Import: Invalid attribute value. Object attribute: [{lValueInfo.DeclaringTypeName},{lValueInfo.AttrDefName}], "
									+ $"Value: [{lValueInfo.Value}], Position: [{this.mXmlDataReader.LineNumber},{this.mXmlDataReader.LinePosition}]");
							}

							lAttributeValues[i].Value = lValue;
							lAttributeValues[i].IsValueAssigned = true;
							lIsAttributesChanged = true;
						}
					}
				}
				
				// The attribute values are written back only when at least one of them was set.
				if (lIsAttributesChanged) {
					lObject.SetAttrValues(lAttributeValues);
				}
			}
			
			// Assign table values
			if (pObjectInfo.TableAttributes != null && pObjectInfo.TableAttributes.Count > 0) {
				AttrValue[] lTemplateRow = lObject.GetTableAttrTemplateRow();
				// The column mapping comes only from the first XML row, so every row is read with
				// that row's column order. Columns not found in the template get -1 and are
				// skipped. For example, a first row (T.a, T.b) against a template [T.b, T.x, T.a]
				// gives the map [2, 0].
				var lAttrIndexMap = new List<int>(pObjectInfo.TableAttributes[0].Length);
				foreach (var lValueInfo in pObjectInfo.TableAttributes[0]) {
					lAttrIndexMap.Add(Array.FindIndex(lTemplateRow, 
						pX => pX.AttrDef.ObjType.Name == lValueInfo.DeclaringTypeName && pX.AttrDef.Name == lValueInfo.AttrDefName));
				}
				
				var lAttributeValues = new List<AttrValue[]>(pObjectInfo.TableAttributes.Count);
				foreach (var lValuesInfo in pObjectInfo.TableAttributes) {
					var lRow = new AttrValue[lTemplateRow.Length];
					// Each row gets its own array of template length, so columns missing from the
					// XML still hold their template entries.
					Array.Copy(lTemplateRow, lRow, lTemplateRow.Length);
					for (int i = 0; i < lValuesInfo.Length; i++) {
						if (lAttrIndexMap[i] >= 0) {
							// The assigned flag is copied even when it is false. Conversion runs
							// only for assigned cells.
							lRow[lAttrIndexMap[i]].IsValueAssigned = lValuesInfo[i].IsValueAssigned;
							if (lValuesInfo[i].IsValueAssigned) {
								var lAttrDef = lTemplateRow[lAttrIndexMap[i]].AttrDef;
								object lValue = XmlConvert.AttrValueXm2Md(lAttrDef.AttrType.ValueType, lValuesInfo[i].Value);
								if (lValue == null) {
									ExceptionHelper.ThrowXmlError1400(null, 
										$"XML Import: Invalid table attribute value. Object attribute: [{lAttrDef.ObjType.Name},{lAttrDef.Name}], "
										+ $"Value: [{lValuesInfo[i].Value}], Position: [{this.mXmlDataReader.LineNumber},{this.mXmlDataReader.LinePosition}]");
								}
								lRow[lAttrIndexMap[i]].Value = lValue;
							}
						}
					}
					lAttributeValues.Add(lRow);
				}
				
				lObject.SetTableAttrValues(lAttributeValues);
			}

			// Register file content
			if (pObjectInfo.FileContent != null && pObjectInfo.FileContent.Count > 0 && this.IncludeFiles) {
				// When IncludeFiles is false, file content is skipped entirely. When it is true,
				// the whole ObjectInfo is stored so the caller can load the content later.
				this.mXmlFiles[lObject.Id] = pObjectInfo;
			}
			
			if (pObjectInfo.Permissions != null) {
				this.mXmlObjectPermissions.Add(lObject.Id, pObjectInfo.Permissions.ToArray());
			}
			if (pObjectInfo.Qualifications != null) {
				this.mXmlObjectQualifications.Add(lObject.Id, pObjectInfo.Qualifications.ToArray());
			}
			
			// Audit events are appended to the base object's trail (IBaseObject), which requires the cast
			// object to be of that type.
			if (pObjectInfo.AuditTrailContent != null && pObjectInfo.AuditTrailContent.Length > 0) {
				((IBaseObject)lObject.Cast<IObject>()).RetraceUpdateAuditTrailContent(pObjectInfo.AuditTrailContent);
			}
		}


		private void CreateRelationship(RelationshipInfo pRelationshipInfo)
		{
			// Both ends are resolved before the type lookup. An unknown reference therefore fails
			// before any relationship is created.
			IObject lFromObject = this.GetObjectFromRef(pRelationshipInfo.ObjectFromId);
			IObject lToObject = this.GetObjectFromRef(pRelationshipInfo.ObjectToId);
			IRelType lRelType = this.mRepository.GetRelTypeByName(pRelationshipInfo.TypeName);
			IRelationship lRelationship;
			if (this.mIsPreserveIds && lRelType is IXmlRelationshipCreator lRelationshipCreator) {
				lRelationship = lRelationshipCreator.CreateRelationship(lFromObject, lToObject, pRelationshipInfo.Id, 
					this.GetLimitedDescription(pRelationshipInfo.Description));
			}
			else {
				lRelationship = lRelType.CreateRelationship(lFromObject, lToObject, 
					this.GetLimitedDescription(pRelationshipInfo.Description));
			}
			
			// A negative position means no ordering was requested. Forward lists are grouped by
			// source object and type and hold the position among that source's outgoing
			// relationships.
			if (pRelationshipInfo.ObjectToPosition >= 0) {
				if(!this.mRelationshipIndexToDict.TryGetValue((lFromObject, lRelType), out var lList)) {
					lList = new List<(IRelationship, int)>();
					this.mRelationshipIndexToDict[(lFromObject, lRelType)] = lList;
				}
				lList.Add((lRelationship, pRelationshipInfo.ObjectToPosition));
			}

			// Reverse lists are grouped by target object and type and hold the position on the
			// target side.
			if (pRelationshipInfo.ObjectFromPosition >= 0) {
				if(!this.mRelationshipIndexFromDict.TryGetValue((lToObject, lRelType), out var lList)) {
					lList = new List<(IRelationship, int)>();
					this.mRelationshipIndexFromDict[(lToObject, lRelType)] = lList;
				}
				lList.Add((lRelationship, pRelationshipInfo.ObjectFromPosition));
			}
			
			var lAttributeValues = lRelationship.GetAttrValues();
			bool lIsAttributesChanged = false;
			
			if (pRelationshipInfo.Attributes != null) {
				foreach (var lValueInfo in pRelationshipInfo.Attributes) {
					for (int i = 0; i < lAttributeValues.Length; i++) {
						// Relationship attributes are matched by attribute name only, unlike
						// object attributes, which also compare the declaring type name.
						if (lAttributeValues[i].AttrDef.Name == lValueInfo.AttrDefName) {

							object lValue = XmlConvert.AttrValueXm2Md(lAttributeValues[i].AttrDef.AttrType.ValueType, lValueInfo.Value);
							if (lValue == null) {
								ExceptionHelper.ThrowXmlError1400(null, 
									$"XML Import: Invalid attribute value. Relationship attribute: [{lValueInfo.AttrDefName}], "
									+ $"Value: [{lValueInfo.Value}], Position: [{this.mXmlDataReader.LineNumber},{this.mXmlDataReader.LinePosition}]");
							}

							lAttributeValues[i].Value = lValue;
							lAttributeValues[i].IsValueAssigned = true;
							lIsAttributesChanged = true;
						}
					}
				}
				
				if (lIsAttributesChanged) {
					lRelationship.SetAttrValues(lAttributeValues);
				}
			}
		}
		
		
		private string GetLimitedDescription(string pDescription)
		{
			// Longer descriptions are cut to the first MaxDescriptionLength characters. For
			// example, with a limit of N, a text of N + 5 characters loses its last 5 characters.
			// The warning logs the full original text.
			if (pDescription.Length > Utils.ModelUtils.MaxDescriptionLength) {
				if (!this.mIsDisableTruncatingWarnings) {
					sLog.WarnFormat("XML Import: Description length limit of {0} characters "
						+ "exceeded in [{1}], text truncated.", Utils.ModelUtils.MaxDescriptionLength, pDescription);
				}
				return pDescription.Substring(0, Utils.ModelUtils.MaxDescriptionLength);
			}
			else {
				return pDescription;
			}
		}
		
		
		internal IRepository mRepository;
		internal XmlReader mXmlReader;
		internal XmlDataReader mXmlDataReader;
		internal string mTargetFolderId;
		internal bool mIsPreserveIds;
		internal bool mIsDisableTruncatingWarnings;
		internal bool mIsImportUsed;
		
		/// <summary>
		/// Maps XML ids to repository ids and serves as the lookup for every later parent
		/// reference.
		/// </summary>
		internal Dictionary<string, string> mFolderIdMap = new Dictionary<string, string>();
		/// <summary>
		/// Maps XML object ids to repository ids and is filled in CreateObject before relationships
		/// are read.
		/// </summary>
		internal Dictionary<string, string> mObjectIdMap = new Dictionary<string, string>();
		internal Dictionary<string, string> mUnusedIdMap = new Dictionary<string, string>();
		/// <summary>
		/// Maps keys to the repository ids of imported folders; filled only when KeepKey is true.
		/// </summary>
		internal Dictionary<string, string> mFolderKeyToIdDict = new Dictionary<string, string>();
		internal Dictionary<string, string> mObjectKeyToIdDict = new Dictionary<string, string>();
		/// <summary>
		/// Keyed by the repository id of the new object; filled only when IncludeFiles is true.
		/// </summary>
		internal Dictionary<string, ObjectInfo> mXmlFiles = new Dictionary<string, ObjectInfo>();
		internal Dictionary<string, PermissionInfo[]> mXmlFolderPermissions = new Dictionary<string, PermissionInfo[]>();
		internal Dictionary<string, QualificationInfo[]> mXmlFolderQualifications = new Dictionary<string, QualificationInfo[]>();
		internal Dictionary<string, PermissionInfo[]> mXmlObjectPermissions = new Dictionary<string, PermissionInfo[]>();
		internal Dictionary<string, QualificationInfo[]> mXmlObjectQualifications = new Dictionary<string, QualificationInfo[]>();
		/// <summary>
		/// Keyed by (source object, relationship type). Each entry pairs a relationship with its
		/// requested position, and Import sorts and applies the list at the end.
		/// </summary>
		internal Dictionary<(IObject, IRelType), List<(IRelationship, int)>> mRelationshipIndexToDict
			= new Dictionary<(IObject, IRelType), List<(IRelationship, int)>>();
		internal Dictionary<(IObject, IRelType), List<(IRelationship, int)>> mRelationshipIndexFromDict
			= new Dictionary<(IObject, IRelType), List<(IRelationship, int)>>();
		
		/// <summary>
		/// Used only for description truncation warnings.
		/// </summary>
		private readonly static ILogger sLog = qwqhmi.semqkr("ic.xm");
	}
}
