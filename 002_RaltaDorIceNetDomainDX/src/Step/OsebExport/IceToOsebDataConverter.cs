/*
 * Writes the objects of a folder as an OSEB XML document to a stream the caller supplies. The
 * document has an iso_10303_28 root that holds a header and an osb:uos data section.
 * ExportDataSmaragd filters the folder's objects through FilterNotAllowedObjects and writes one
 * element per object whose type is in the SMARAGD_PDM_SCHEMA package. While doing so it collects
 * those objects' forward relationships, then writes one element per relationship that names both
 * ends by x-id. With CreateNewIds set, ids come from a counter and two maps that live as long as
 * the converter, so repeated exports by one instance reuse the same ids. Progress is reported
 * through the logGenerated event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Linq;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.DX.Step.OsebImport;

namespace RaltaDor.IceNet.Domain.DX.Step.OsebExport
{
	public class IceToOsebDataConverter
	{

		#region fields

		private IRepository m_pRepository = null;

		/// <summary>
		/// When true, exported x-ids are numbered from the counter instead of being built from the
		/// model ids; false by default.
		/// </summary>
		private bool m_createNewIds = false;
		private int m_objIDStartIndex = 10000000;
		private int m_relIDStartIndex = 20000000;

		/// <summary>
		/// Model id to generated x-id, filled on first sight and never cleared, so an object keeps
		/// its generated id across exports by the same instance.
		/// </summary>
		private Dictionary<string, string> m_dctObjIdMap;
		private Dictionary<string, string> m_dctRelIdMap;

		#endregion

		#region properties

		public bool CreateNewIds
		{
			get
			{
				return this.m_createNewIds;
			}
			set
			{
				this.m_createNewIds = value;
			}
		}

		public int ObjIdStartIndex
		{
			get
			{
				return this.m_objIDStartIndex;
			}
			set
			{
				this.m_objIDStartIndex = value;
			}
		}

		public int RelIdStartIndex
		{
			get
			{
				return this.m_relIDStartIndex;
			}
			set
			{
				this.m_relIDStartIndex = value;
			}
		}

		public event EventHandler<LogArgs> logGenerated;

		#endregion

		public IceToOsebDataConverter(IRepository pRepository)
		{

			this.m_pRepository = pRepository;
			this.m_dctObjIdMap = new Dictionary<string, string>();
			this.m_dctRelIdMap = new Dictionary<string, string>();
		}

		[Obsolete()]
		public void ExportDataSmaragd(IFolder pSourceFolder, string documentName, Stream pStream)
		{
			// Fills the header with fixed author, system, organization and documentation strings
			// and leaves authorization and preprocessor version empty.
			this.ExportDataSmaragd(pSourceFolder, documentName, "Evlelix AG", "ice.NET", "IXMEFEN", "", "", "File written by ice.NET IceToOsebDataConverter for SMARAGD PDM SCHEMA", pStream);
		}

		public void ExportDataSmaragd(IFolder pSourceFolder, string documentName, string author, string originatingSystem, string originatingOrganization, string authorization, string preprocessorVersion, string documentation, Stream pStream)
		{
			Log(LogLevel.Debug, "Starting Ice to Oseb Export");

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = false;
			settings.Indent = true;
			settings.NewLineOnAttributes = true;
			settings.Encoding = System.Text.Encoding.UTF8;

			// The writer is only flushed at the end and never closed, so the stream stays open and
			// remains with the caller.
			XmlWriter writer = XmlWriter.Create(pStream, settings);



			writer.WriteStartElement("iso_10303_28");
			writer.WriteAttributeString("representation_category", "OSEB");
			writer.WriteAttributeString("version", "TS-1");

			// Kopfsektion
			writer.WriteStartElement("iso_10303_28_header");

			writer.WriteElementString("document_name", documentName);


			// Current UTC time, formatted with the current culture.
			writer.WriteElementString("time_stamp", DateTime.UtcNow.ToString());
			writer.WriteElementString("author", author);
			writer.WriteElementString("originating_organization", originatingOrganization);
			writer.WriteElementString("authorization", authorization);
			writer.WriteElementString("originating_system", originatingSystem);
			writer.WriteElementString("preprocessor_version", preprocessorVersion);
			writer.WriteElementString("documentation", documentation);
			writer.WriteEndElement(); // iso_10303_28_header

			writer.WriteStartElement("express_data");
			writer.WriteAttributeString("id", "DS1");

			// Element uos in the oseb namespace with prefix osb; the import side looks for this
			// node as express_data/osb:uos.
			writer.WriteStartElement("osb", "uos", "urn:iso10303-28:oseb");
			writer.WriteAttributeString("xmlns", "urn:iso10303-28:oseb/Smaragd_pdm_schema");
			writer.WriteAttributeString("schema_name",  "Smaragd_pdm_schema");
			writer.WriteAttributeString("schema_identifier", "smaragd_pdm_schema");
			writer.WriteAttributeString("c", "");

			IObject[] oa = pSourceFolder.GetObjects();

			// If the DataItem type or the j2Attach relation type is missing from the repository,
			// this list is empty and only the header and empty sections are written.
			List<IObject> allowedObjects = FilterNotAllowedObjects(oa);
				
			List<IRelationship> rels = new List<IRelationship>();

			Log(LogLevel.Debug, "Exporting " + allowedObjects.Count + " Objects...");

			foreach (IObject o in allowedObjects)
			{
				// Each new object takes the next counter value, e.g. with the default start the
				// first object becomes ID10000000 and the counter moves to 10000001.
				if (this.CreateNewIds && !this.m_dctObjIdMap.ContainsKey(o.Id))
					this.m_dctObjIdMap.Add(o.Id, "ID" + this.m_objIDStartIndex++);

				IObjType ot = o.ObjType;

				if (ot.Package.Name == "SMARAGD_PDM_SCHEMA")
				{
					// The element name is the type name without a fixed 19-character prefix,
					// normalized by AdjustTagName.
					string tag = AdjustTagName(ot.Name.Substring(19));
					writer.WriteStartElement(tag);

					string oid = this.CreateNewIds ? this.m_dctObjIdMap[o.Id] : "ID" + o.Id;
					// The Obid value is the x-id with its first two characters replaced by '#',
					// e.g. ID10000000 gives #10000000.
					string oidr = "#" + oid.Substring(2);

					writer.WriteAttributeString("x-id", oid);



					List<string> lstAttributes = new List<string>();

					AttrValue[] atts = o.GetAttrValues();
					List<AttrTagPair> pairList = new List<AttrTagPair>();
					bool hasObId = false;
					foreach (AttrValue av in atts)
					{
						// Only the first assigned value per attribute name is written; later
						// values under the same definition name are skipped.
						if (av.IsValueAssigned && !lstAttributes.Contains(av.AttrDef.Name))
						{
							string attName = AdjustTagName(av.AttrDef.Name);
							string aValue = av.Value.ToString();

							// An existing Obid attribute is overwritten with the reference form of
							// the x-id, and one is added below when the object has none, so each
							// element carries exactly one Obid.
							if (attName.Equals("Obid", StringComparison.InvariantCultureIgnoreCase))
							{
								aValue = oidr;
								hasObId = true;
							}

							// Empty values are dropped, but the name is still recorded, so a later
							// duplicate cannot fill it.
							if (!string.IsNullOrEmpty(aValue))
								pairList.Add(new AttrTagPair(attName, aValue));

							lstAttributes.Add(av.AttrDef.Name);
						}
					}
					if(!hasObId)
						pairList.Add(new AttrTagPair("Obid", oidr));


					// Attributes are written in case-insensitive ordinal order of their names.
					pairList.Sort(new AttrTagPairComparer());
					foreach (AttrTagPair atp in pairList)
					{
						writer.WriteAttributeString(atp.TagName, atp.Value);
					}


					writer.WriteEndElement(); // tag

					// Relationships are gathered only from objects written above, and only from
					// their forward side.
					IRelationship[] rs = o.GetRelationships(RelDirection.Forward);
					foreach (IRelationship rel in rs)
					{
							// Only relations whose right-hand object is in the Smaragd package and
							// among the exported objects are kept, so each reference names an element
							// of this document; the left object is the exported one.
							if (rel.GetObject(Direction.To).ObjType.Package.Name == "SMARAGD_PDM_SCHEMA" && allowedObjects.Exists(a => a.Id == rel.GetObject(Direction.To).Id))
								rels.Add(rel);
						
					}
				}
			}

			Log(LogLevel.Debug, "Exporting " + rels.Count + " Relationships...");

			foreach (IRelationship rel in rels)
			{
				// Relationship ids are drawn from the same counter as objects, so with new ids
				// they continue after the last object number.
				if (this.CreateNewIds && !this.m_dctRelIdMap.ContainsKey(rel.Id))
					this.m_dctRelIdMap.Add(rel.Id, "ID" + this.m_objIDStartIndex++);

				IRelType rt = rel.RelType;
				string tag = AdjustTagName(rt.Name.Substring(19));
				writer.WriteStartElement(tag);

				string id = this.CreateNewIds ? this.m_dctRelIdMap[rel.Id] : "ID" + rel.Id;

				writer.WriteAttributeString("x-id", id);

				IObject o1 = rel.GetObject(Direction.From);
				IObject o2 = rel.GetObject(Direction.To);

				// Both end objects were exported above, so with new ids both have a map entry.
				writer.WriteAttributeString("Left-r", this.CreateNewIds ? this.m_dctObjIdMap[o1.Id] : "ID" + o1.Id);
				writer.WriteAttributeString("Right-r", this.CreateNewIds ? this.m_dctObjIdMap[o2.Id] : "ID" + o2.Id);

				RelAttrValue[] atts = rel.GetAttrValues();

				for (int i = 0; i < atts.Length; i++)
				{
					RelAttrValue av = atts[i];

					// Relationship attributes are written in repository order with no duplicate or
					// Obid handling; empty values are skipped.
					string aValue = av.Value.ToString();

					if (!string.IsNullOrEmpty(aValue))
						writer.WriteAttributeString(AdjustTagName(av.AttrDef.Name), aValue);
				}
				writer.WriteEndElement(); // tag
			}

			writer.WriteEndElement(); // osb:uos
			writer.WriteEndElement(); // express_data

			writer.WriteEndElement(); // iso_10303_28

			// Pushes the buffered XML into the stream; every element opened above has been closed
			// by this point.
			writer.Flush();
			Log(LogLevel.Debug, "Ice to Oseb Export sucessfuly finished!");
		}

		/// <summary>
		/// Keeps every object that is not a DataItem subtype. A DataItem is kept only when it is
		/// the target of at least one j2Attach relation, seen in reverse direction; the others are
		/// logged and dropped. Example: a DataItem with no incoming j2Attach is omitted, so it also
		/// never appears as a relationship end.
		/// </summary>
		private List<IObject> FilterNotAllowedObjects(IObject[] objectsToFilter)
		{
			List<IObject> filteredResult = new List<IObject>();

			IObjType dataItemObjType = null;
			IRelType j2AttachRelType = null;  

			if (m_pRepository.TryGetObjTypeByName("SMARAGD_PDM_SCHEMA.DataItem", out dataItemObjType)
				&& m_pRepository.TryGetRelTypeByName("SMARAGD_PDM_SCHEMA.j2Attach", out j2AttachRelType))
			{
				foreach (IObject o in objectsToFilter)
				{
					if (o.GetObjType().IsSubtypeOf(dataItemObjType))
					{                        
						if (o.GetRelationships(j2AttachRelType, RelDirection.Reverse).Length == 0)
						{
							string objDescription = o.Id + " " + o.Name + " " + o.Description;
							Log(LogLevel.Debug, "Object: " + objDescription + " skipped because of missing parent structure");
						}
						else
							filteredResult.Add(o);
					}
					else
						filteredResult.Add(o);
				}
			}


			return filteredResult;
		}

		/// <summary>
		/// Uppercases the first character and lowercases the rest, e.g. "partNumber" becomes
		/// "Partnumber"; null and empty strings come back unchanged.
		/// </summary>
		private string AdjustTagName(string s)
		{
			string res = s;
			if (!string.IsNullOrEmpty(s))
				res = char.ToUpper(s[0]) + s.Substring(1).ToLower();
			return res;
		}

		private void Log(LogLevel level, object message)
		{
			Log(level, message, null);
		}

		/// <summary>
		/// Raises logGenerated only when there is a subscriber; the message is passed on as text.
		/// </summary>
		private void Log(LogLevel level, object message, Exception exception)
		{
			if (this.logGenerated != null)
				this.logGenerated(this, new LogArgs(level, (string)message, exception));
		}		

		/// <summary>
		/// Orders attribute pairs by tag name, ordinal and ignoring case.
		/// </summary>
		internal class AttrTagPairComparer : IComparer<AttrTagPair>
		{
			public int Compare(AttrTagPair x, AttrTagPair y)
			{
				return string.Compare(x.TagName, y.TagName, StringComparison.OrdinalIgnoreCase);
			}
		}

		/// <summary>
		/// One attribute name and its text value, waiting to be sorted and written.
		/// </summary>
		internal class AttrTagPair
		{
			public string TagName;
			public string Value;

			public AttrTagPair()
			{
			}

			public AttrTagPair(string tagname, string value)
			{
				this.TagName = tagname;
				this.Value = value;
			}
		}

	}
}
