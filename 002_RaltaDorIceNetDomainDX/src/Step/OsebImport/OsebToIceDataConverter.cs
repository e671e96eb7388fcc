/*
 * Turns an OSEB XML document into repository objects and relationships in a target folder. The
 * document has an iso_10303_28 root with its data under express_data/osb:uos. SetModelInfo must be
 * called before ImportData, since it supplies the expected schema, the target package and the two
 * attribute names that mark an element as a relationship. ImportData first checks
 * schema_identifier against the expected schema. It then makes two passes: the first creates an
 * object per typed child element, remembering it by x-id and setting relationship elements aside;
 * the second links the remembered objects through those set-aside elements. Attribute values are
 * read directly or followed through "-r" references by RetrieveValue. Every message goes to a
 * shared logger, the ImportLog list and the logGenerated event.
 */
using System.Xml;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using System;

namespace RaltaDor.IceNet.Domain.DX.Step.OsebImport
{
	public class OsebToIceDataConverter
	{
		#region fields
		private IRepository m_pRepository = null;
		/// <summary>
		/// Relationship elements set aside during the object pass; rebuilt on each ImportData call.
		/// </summary>
		private List<XmlElement> m_lstRelationships = null;
		/// <summary>
		/// Objects created in this import, keyed by their element's x-id; relationship ends are
		/// looked up here.
		/// </summary>
		private Dictionary<string, IObject> m_dctObjects = null;

		string m_IcePackageName = null;
		string m_AssumedSchemaName = null;

		/// <summary>
		/// Names of the XML attributes that hold a relationship's from and to x-ids; an element
		/// carrying either one is treated as a relationship.
		/// </summary>
		string m_RelFromName = null;
		string m_RelToName = null;

		string m_FileVaultName = null;

		List<string> m_lstImportLog;

		private static readonly ILogger log = Sdk.Utils.LoggingUtils.GetLogger("main");

		public event EventHandler<LogArgs> logGenerated;
		#endregion
		#region properties
		public string IcePackageName
		{
			get
			{
				return m_IcePackageName;
			}
			set
			{
				m_IcePackageName = value;
			}
		}

		public string AssumedSchemaName
		{
			get
			{
				return m_AssumedSchemaName;
			}
			set
			{
				m_AssumedSchemaName = value;
			}
		}

		public string FromRelName
		{
			get
			{
				return m_RelFromName;
			}
			set
			{
				m_RelFromName = value;
			}
		}

		public string ToRelName
		{
			get
			{
				return m_RelToName;
			}
			set
			{
				m_RelToName = value;
			}
		}

		public string FileVaultName
		{
			get
			{
				return m_FileVaultName;
			}
			set
			{
				m_FileVaultName = value;
			}
		}

		/// <summary>
		/// Created on first access, cleared at the start of each import and appended to by Log.
		/// </summary>
		public List<string> ImportLog
		{
			get
			{
				if (m_lstImportLog == null)
					m_lstImportLog = new List<string>();
				return m_lstImportLog;
			}
		}
		#endregion

		public OsebToIceDataConverter(IRepository pRepository)
		{
			m_pRepository = pRepository;
		}

		/// <summary>
		/// Same normalization as the exporter: first character upper, rest lower, e.g.
		/// "PART_VERSION" becomes "Part_version".
		/// </summary>
		string AdjustTagName(string s)
		{
			string res = s;
			if (!string.IsNullOrEmpty(s))
				res = char.ToUpper(s[0]) + s.Substring(1).ToLower();
			return res;
		}

		public void SetModelInfo(string pAssumedSchemaName, string pIcePackageName, string pRelFromName, string pRelToName)
		{
			this.AssumedSchemaName = pAssumedSchemaName;
			this.IcePackageName = pIcePackageName;

			this.FromRelName = pRelFromName;
			this.ToRelName = pRelToName;
		}

		/// <summary>
		/// Resolves a referenced value. It finds the first osb-prefixed element whose x-id equals
		/// key and returns its val attribute, else its c attribute. For a ctype element it instead
		/// resolves each c child recursively and wraps each result in parentheses. Example: c
		/// children holding ID5 and ID6 that resolve to "a" and "b" give "(a)(b)"; a child reading
		/// idnull, or one that resolves to nothing, adds nothing. Returns null when no element
		/// matches.
		/// </summary>
		private string RetrieveValue(XmlNamespaceManager pNm, XmlElement xeDataRoot, string key)
		{
			string val = null;
			XmlNodeList attrValues = xeDataRoot.SelectNodes("osb:*[@x-id = '" + key + "']", pNm);
			if (attrValues.Count > 0)
			{
				XmlElement xe = (XmlElement)attrValues[0];
				if (xe.HasAttribute("val"))
				{
					val = xe.GetAttribute("val");
				}
				else if (xe.HasAttribute("c"))
				{
					val = xe.GetAttribute("c");
				}
				else if (xe.HasAttribute("ctype"))
				{
					foreach (XmlElement xeSubVal in xe.SelectNodes("*", pNm))
					{
						if (xeSubVal.LocalName == "c")
						{
							string subVal = null;
							string elen = xeSubVal.InnerText;
							if (!string.IsNullOrEmpty(elen) && elen != "idnull")
								subVal = RetrieveValue(pNm, xeDataRoot, elen);
							if (!string.IsNullOrEmpty(subVal))
								val += "(" + subVal + ")";
						}
					}
				}
			}
			return val;
		}

		/// <summary>
		/// Returns the data section's schema_identifier as written. It returns an empty string when
		/// the root is not iso_10303_28 (compared ignoring case) or the attribute is absent.
		/// </summary>
		public string GetSchemaNameFromOseb(XmlDocument  xdOsebData)
		{
			string res = "";
			// Zahldatenkopf
			if (xdOsebData.DocumentElement != null && string.Equals(xdOsebData.DocumentElement.LocalName, "iso_10303_28", StringComparison.OrdinalIgnoreCase))
			{
				XmlNamespaceManager nm = new XmlNamespaceManager(new NameTable());
				nm.AddNamespace("osb", "urn:iso10303-28:oseb");

				XmlElement xeDataRoot = (XmlElement)xdOsebData.DocumentElement.SelectSingleNode("express_data/osb:uos", nm);


				// Zalddatensatz (Rumpf der STEP-Datei, eigentlicher Inhalt)
					if (xeDataRoot.HasAttribute("schema_identifier"))
				{
					res = xeDataRoot.Attributes["schema_identifier"].InnerText;
				}
			}

			return res;
		}

		/// <summary>
		/// Returns true on every path that completes; skipped elements are reported only through
		/// the log.
		/// </summary>
		public bool ImportData(IFolder pTargetFolder, XmlDocument xdOsebData)
		{
			bool bRes = true;

			bool bIsJStyle = false;

			m_lstRelationships = new List<XmlElement>();
			m_dctObjects = new Dictionary<string, IObject>();

			ImportLog.Clear();

			// Zahldatenkopf
			if (xdOsebData.DocumentElement != null && xdOsebData.DocumentElement.LocalName.ToLower() == "iso_10303_28")
			{

				XmlNamespaceManager nm = new XmlNamespaceManager(new NameTable());
				nm.AddNamespace("osb", "urn:iso10303-28:oseb");

				XmlElement xeDataRoot = (XmlElement)xdOsebData.DocumentElement.SelectSingleNode("express_data/osb:uos", nm);

				// Zalddatensatz (Rumpf der STEP-Datei, eigentlicher Inhalt)

				if (xeDataRoot.HasAttribute("schema_identifier"))
				{
					string schema = xeDataRoot.Attributes["schema_identifier"].InnerText.ToLower();

					// A document for any other schema imports nothing.
					if (string.Equals(schema, AssumedSchemaName, StringComparison.OrdinalIgnoreCase))
					{
						// The matrix schema uses element and attribute names exactly as written;
						// other schemas are matched through the capitalized form made by
						// AdjustTagName.
						bIsJStyle = schema == "matrix_schema";


						IPackage pack2 = m_pRepository.GetPackageByName(IcePackageName);
						IObjType[] objTypes = pack2.GetObjTypes();
						// Case-insensitive fallback lookup keyed by lowercased type name; the
						// first type with a given key wins.
						Dictionary<string, IObjType> objTypeMap = new Dictionary<string, IObjType>();
						foreach (IObjType objT in objTypes)
						{
							string key = objT.Name.ToLower();
							if (!objTypeMap.ContainsKey(key))
								objTypeMap.Add(key, objT);
						}

						Log(LogLevel.Debug, "XML Document successfully readed. Start of importing Objects...");
						for (int i = 0; i < xeDataRoot.ChildNodes.Count; i++)
						{
							XmlElement xe = (XmlElement)xeDataRoot.ChildNodes[i];

							// Prefixed elements are skipped here; RetrieveValue reads the
							// osb-prefixed ones by x-id.
							if (xe.Prefix == "" && xe.HasAttribute("x-id"))
							{
								string strId = xe.Attributes["x-id"].InnerText;

								// The type name is the Class attribute if present, else the
								// element name, e.g. element PART in a non-matrix document gives
								// "Part".
								string className = xe.HasAttribute("Class") ? xe.Attributes["Class"].InnerText : bIsJStyle ? xe.LocalName : AdjustTagName(xe.LocalName);
								// The name falls back from Name to name to type name plus x-id,
								// e.g. "Part_ID12"; the same fallback applies when the attribute
								// is empty.
								string strName = xe.HasAttribute("Name") ? xe.Attributes["Name"].InnerText : xe.HasAttribute("name") ? xe.Attributes["name"].InnerText : className + "_" + strId;
								if (string.IsNullOrEmpty(strName))
									strName = className + "_" + strId;

								string strDescr = xe.HasAttribute("Description") ? xe.Attributes["Description"].InnerText : xe.HasAttribute("description") ? xe.Attributes["description"].InnerText : "";

								// Relationships are deferred to the second pass so that both ends
								// exist, whatever their order in the document.
								if (xe.HasAttribute(FromRelName) || xe.HasAttribute(ToRelName))
								{
									m_lstRelationships.Add(xe);
									continue;
								}

								string objType = IcePackageName + "." + className;

								IObjType objT;
								if (m_pRepository.TryGetObjTypeByName(objType, out objT) || objTypeMap.TryGetValue(objType.ToLower(), out objT))
								{
									if (objT.IsAbstract)
									{
										Log(LogLevel.Warning, "ObjType \"" + objType + "\" for \"" + strName + "\" is abstract and cannot be instantiated.");
										continue;
									}

									IObject pObj = objT.CreateObject(pTargetFolder, strName, strDescr);
									// A second element with the same x-id makes Add throw, which
									// ends the import.
									m_dctObjects.Add(strId, pObj);

									Log(LogLevel.Debug, "Create Object [" + pObj.Name + "] of Type [" + objT.Name + "].");

									AttrValue[] attrValues = pObj.GetAttrValues();

									// Maps each lowercased attribute name and its "-r" form to the
									// attribute value; a later definition with the same name
									// replaces the earlier one.
									Dictionary<string, AttrValue> dctAttrValues = new Dictionary<string, AttrValue>();

									foreach (AttrValue av in attrValues)
									{
										string key = av.AttrDef.Name.ToLower();
										if (!dctAttrValues.ContainsKey(key))
											dctAttrValues.Add(key, av);
										else
											dctAttrValues[key] = av;

										key = av.AttrDef.Name.ToLower() + "-r";
										if (!dctAttrValues.ContainsKey(key))
											dctAttrValues.Add(key, av);
										else
											dctAttrValues[key] = av;
									}

									if (attrValues.Length > 0)
									{
										for (int i2 = 0; i2 < attrValues.Length; i2++)
										{

											// Every value starts unassigned, so attributes that
											// are missing from the element or hold empty text stay
											// unassigned.
											attrValues[i2].IsValueAssigned = false;
											string attrName;
											if (!bIsJStyle)
											{
												attrName = attrValues[i2].AttrDef.Name.ToLower();
												// Builds the capitalized form the exporter writes,
												// e.g. "PartNumber" becomes "Partnumber".
												attrName = char.ToUpper(attrName[0]) + attrName.Substring(1);
											}
											else
												attrName = attrValues[i2].AttrDef.Name;

											// A direct attribute wins over the "-r" reference form
											// when both are present.
											if (xe.HasAttribute(attrName))
											{
												string val = xe.Attributes[attrName].Value;
												if (!string.IsNullOrEmpty(val))
												{
													// The text is converted to the attribute's value
													// type before it is stored.
													attrValues[i2].Value = Sdk.Xml.XmlAttrValueConvert.ToModelAttrValue(attrValues[i2].AttrDef.AttrType.ValueType, val);
													attrValues[i2].IsValueAssigned = true;
												}
											}
											else if (xe.HasAttribute(attrName + "-r"))
											{
												string val = "";
												string attRefId = xe.Attributes[attrName + "-r"].InnerText;

												// The reference is resolved against the data
												// section, which may build a parenthesized list for
												// an aggregate value.
												val = RetrieveValue(nm, xeDataRoot, attRefId);
												if (!string.IsNullOrEmpty(val))
												{
													attrValues[i2].Value = Sdk.Xml.XmlAttrValueConvert.ToModelAttrValue(attrValues[i2].AttrDef.AttrType.ValueType, val);
													attrValues[i2].IsValueAssigned = true;
												}
											}

										}

										pObj.SetAttrValues(attrValues);
									}

									// Hack for spezial XMLary -> Copy Partnumber to ObjName for Ice .NET 8 Version
									// (AttrValue is a struct: the map holds copies from before the assignment, so the value is read from the object)
									if (dctAttrValues.ContainsKey("partnumber") && !string.IsNullOrEmpty((string)pObj.GetAttrValue(dctAttrValues["partnumber"].AttrDef)))
									{
										pObj.Name = (string)pObj.GetAttrValue(dctAttrValues["partnumber"].AttrDef);
									}
									
								}
								else
								{
									Log(LogLevel.Warning, "ObjType \"" + objType + "\" for \"" + strName + "\" was not found in Package \"" + IcePackageName + "\".");
								}
							}
						}

						if (m_lstRelationships.Count == 0)
						{
							Log(LogLevel.Debug, "No Relations found.");
						}
						else
						{
							Log(LogLevel.Debug, "Creating Relations...");
							Log(LogLevel.Debug, m_lstRelationships.Count + " Relations found");

							IRelType[] relTypes = pack2.GetRelTypes();
							// Same case-insensitive fallback as for object types.
							Dictionary<string, IRelType> relTypeMap = new Dictionary<string, IRelType>();
							foreach (IRelType objT in relTypes)
							{
								string key = objT.Name.ToLower();
								if (!relTypeMap.ContainsKey(key))
									relTypeMap.Add(key, objT);
							}

							for (int i = 0; i < m_lstRelationships.Count; i++)
							{
								XmlElement xe = m_lstRelationships[i];
								if (xe.Prefix == "")
								{
									string className = xe.HasAttribute("Class") ? xe.Attributes["Class"].InnerText : bIsJStyle ? xe.LocalName : AdjustTagName(xe.LocalName);
									// "?" is used only in the warnings below.
									string strId = xe.HasAttribute("x-id") ? xe.GetAttribute("x-id") : "?";

									string objType = IcePackageName + "." + className;

									IRelType relT;
									if (m_pRepository.TryGetRelTypeByName(objType, out relT) || relTypeMap.TryGetValue(objType.ToLower(), out relT))
									{
										string id1 = null;
										string id2 = null;

										if (xe.HasAttribute(FromRelName))
											id1 = xe.GetAttribute(FromRelName);
										if (xe.HasAttribute(ToRelName))
											id2 = xe.GetAttribute(ToRelName);

										IObject pObj1 = null;
										IObject pObj2 = null;

										// Ends whose x-id produced no object in the first pass,
										// for example because the type was unknown or abstract,
										// stay null, and the relationship is skipped with a
										// warning.
										if (!string.IsNullOrEmpty(id1))
											m_dctObjects.TryGetValue(id1, out pObj1);
										if (!string.IsNullOrEmpty(id2))
											m_dctObjects.TryGetValue(id2, out pObj2);

										if (pObj1 != null && pObj2 != null)
										{

											IRelationship pRel = relT.CreateRelationship(pObj1, pObj2, "");

											Log(LogLevel.Debug, "Create Relation of Type [" + relT.Name + "] between [" + pObj1.Name + "] and [" + pObj2.Name + "].");

											RelAttrValue[] attrValues = pRel.GetAttrValues();

											if (attrValues.Length > 0)
											{
												for (int i2 = 0; i2 < attrValues.Length; i2++)
												{

													attrValues[i2].IsValueAssigned = false;
													string attrName;
													if (!bIsJStyle)
													{
														attrName = attrValues[i2].AttrDef.Name.ToLower();
														attrName = char.ToUpper(attrName[0]) + attrName.Substring(1);
													}
													else
														attrName = attrValues[i2].AttrDef.Name;

													if (xe.HasAttribute(attrName))
													{
														string val = xe.Attributes[attrName].Value;
														if (!string.IsNullOrEmpty(val))
														{

															AttrValueType type = attrValues[i2].AttrDef.AttrType.ValueType;
															// For real-valued relation attributes a decimal
															// comma becomes a point before conversion, e.g.
															// "1,5" becomes "1.5"; object attributes in the
															// first pass get no such replacement.
															if (type == AttrValueType.Real)
																val = val.Replace(',', '.');

															attrValues[i2].Value = Sdk.Xml.XmlAttrValueConvert.ToModelAttrValue(type, val);
															attrValues[i2].IsValueAssigned = true;
														}
													}
													else if (xe.HasAttribute(attrName + "-r"))
													{
														string val = "";
														string attRefId = xe.Attributes[attrName + "-r"].InnerText;

														val = RetrieveValue(nm, xeDataRoot, attRefId);

														if (!string.IsNullOrEmpty(val))
														{
															AttrValueType type = attrValues[i2].AttrDef.AttrType.ValueType;
															if (type == AttrValueType.Real)
																val = val.Replace(',', '.');

															attrValues[i2].Value = Sdk.Xml.XmlAttrValueConvert.ToModelAttrValue(type, val);
															attrValues[i2].IsValueAssigned = true;
														}
													}
												}

												pRel.SetAttrValues(attrValues);
											}
										}
										else
										{
											if (pObj1 == null)
												Log(LogLevel.Warning, "Relation \"" + strId + "\" (" + objType + ") has no referring Object.");
											if (pObj2 == null)
												Log(LogLevel.Warning, "Relation \"" + strId + "\" (" + objType + ") has no referred Object.");

										}

									}
									else
									{
										Log(LogLevel.Warning, "RelType \"" + objType + "\" was not found in Package \"" + IcePackageName + "\".");

									}
								}
							}
						}
					}
				}
			}

			return bRes;
		}

		private void Log(LogLevel level, string message)
		{
			Log(level, message, null);
		}

		/// <summary>
		/// Sends every message to the shared "main" logger and copies Debug, Info and Warning
		/// messages into ImportLog. It also raises logGenerated when there is a subscriber.
		/// </summary>
		private void Log(LogLevel level, string message, Exception exception)
		{
			log.Log(level, message, exception);
				
			if (level == LogLevel.Debug || level == LogLevel.Info || level == LogLevel.Warning)
				ImportLog.Add(message);

			if (this.logGenerated != null)
				logGenerated(this, new LogArgs(level, message, exception));
		}
	}

	/// <summary>
	/// Carries a log message, its level and an optional exception to logGenerated subscribers.
	/// </summary>
	public class LogArgs : EventArgs
	{
		public string Text;
		public LogLevel Level;
		public Exception Exception;

		public LogArgs(LogLevel level, string message, Exception exception)
		{
			Level = level;
			Text = message;
			Exception = exception;
		}
	}
}
