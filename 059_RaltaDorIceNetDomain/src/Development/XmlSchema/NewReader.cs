/*
 * Parses import XML into a lazy sequence of ObjectInfo and then RelationshipInfo items, turning
 * each element name into a repository object or relationship type. GetEnumerator is an iterator
 * that moves the shared XmlReader forward only as items are requested, so the caller handles one
 * item before the next is read. The document must start at a Data element holding an Objects
 * element. A Relationships element may follow later. Attribute values are kept as raw strings for
 * the importer to convert.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;
using System.Collections;

namespace RaltaDor.IceNet.Domain.Development.XmlSchema
{
    public class NewReader : IXmlDataReader
    {
        internal IRepository iRepository;
        internal XmlReader iXml;

        public NewReader(IRepository pRepository, XmlReader pXml)
        {
            iRepository = pRepository;
            iXml = pXml;
        }

        /// <summary>
        /// Line and position of the reader in the document, for error messages.
        /// </summary>
        public int LineNumber
        {
            // Returns 0 when the reader carries no line information.
            get { return (iXml as IXmlLineInfo)?.LineNumber ?? 0; }
        }

        public int LinePosition
        {
            get { return (iXml as IXmlLineInfo)?.LinePosition ?? 0; }
        }

        internal void AssertElement(string pName)
        {
            // IsStartElement first skips whitespace and similar nodes, so this check also moves
            // the reader to the next content node.
            if (!iXml.IsStartElement(pName))
                throw new ApplicationException(string.Format("Element [{0}] expected.", pName));
        }

        ////// IDataEnumerator<DataItemInfo> //////////////////////////////////
        public IEnumerator<DataItemInfo> GetEnumerator()
        {
            // Objects
            AssertElement("Data");
            iXml.ReadToDescendant("Objects");
            AssertElement("Objects");
            // The depth of Objects bounds the loop: direct children at depth + 1 are objects, and
            // their children at depth + 2 are Description and attribute elements.
            int depth_Objects = iXml.Depth;
            while (iXml.Read() && iXml.Depth > depth_Objects)
            {
                if (iXml.Depth != depth_Objects + 1 || !iXml.IsStartElement())
                    continue;

                // The element's local name is taken as the object type name.
                IObjType objType = iRepository.GetObjTypeByName(iXml.LocalName);
                IAttrDef[] attrDefs = objType.GetAttrDefs(true);

                ObjectInfo info = new ObjectInfo();

                info.Id = iXml["Id"];
                info.Name = iXml["Name"];
                info.TypeName = objType.Name;

                // Description must come before any attribute element, because ReadToDescendant
                // stops at the first one and elements passed on the way are not seen as
                // attributes.
                iXml.ReadToDescendant("Description");
                AssertElement("Description");
                info.Description = iXml.ReadString();

                // Runs until the object's own end tag back at depth_Objects + 1; Keys and Content
                // children and anything nested deeper are skipped.
                while (iXml.Read() && iXml.Depth > depth_Objects + 1)
                {
                    if (iXml.Depth == depth_Objects + 2 && iXml.IsStartElement() &&
                        iXml.LocalName != "Keys" && iXml.LocalName != "Content")
                    {
                        string propName = iXml.LocalName;
                        var attrDef = Array.Find<IAttrDef>(attrDefs,
                            delegate (IAttrDef def)
                            {
                                // Matches names of the form Type.Attribute. For example, type
                                // Document (8 characters) and attribute Title (5) give
                                // Document.Title, with length 8 + 1 + 5 = 14 and '.' at index 8.
                                return propName.Length == def.ObjType.Name.Length + 1 + def.Name.Length &&
                                    propName.StartsWith(def.ObjType.Name) &&
                                    propName.EndsWith(def.Name) &&
                                    propName[def.ObjType.Name.Length] == '.';
                            }
                        );

                        if (attrDef == null)
                            throw new ApplicationException(string.Format("Attribute [{0}] not found", propName));

                        // Attributes stays null for an object with no attribute elements.
                        info.Attributes = info.Attributes ?? new List<AttributeInfo>();

                        AttributeInfo attr = new AttributeInfo();

                        attr.DeclaringTypeName = attrDef.ObjType.Name;
                        attr.AttrDefName = attrDef.Name;
                        attr.Value = iXml.ReadString();

                        info.Attributes.Add(attr);
                    }
                }

                yield return info;
            }

            // Relationships
            iXml.ReadToFollowing("Relationships");
            // If no Relationships element follows, the reader ends at end of file, Read returns
            // false and the loop below yields nothing.
            int depth_Rels = iXml.Depth;
            while (iXml.Read() && iXml.Depth > depth_Rels)
            {
                if (iXml.Depth != depth_Rels + 1 || !iXml.IsStartElement())
                    continue;

                // The element name is the relationship type; From and To hold the XML ids of
                // objects read above.
                IRelType relType = iRepository.GetRelTypeByName(iXml.LocalName);
                IRelAttrDef[] attrDefs = relType.GetAttrDefs();

                RelationshipInfo info = new RelationshipInfo();

                info.Id = iXml["Id"];
                info.TypeName = relType.Name;
                info.ObjectFromId = iXml["From"];
                info.ObjectToId = iXml["To"];

                iXml.ReadToDescendant("Description");
                AssertElement("Description");
                info.Description = iXml.ReadString();

                while (iXml.Read() && iXml.Depth > depth_Rels + 1)
                {
                    // Every child element after Description is taken as an attribute here; unlike
                    // objects, no names are excluded.
                    if (iXml.Depth == depth_Rels + 2 && iXml.IsStartElement())
                    {
                        string propName = iXml.LocalName;
                        var attrDef = Array.Find<IRelAttrDef>(attrDefs,
                            delegate (IRelAttrDef def)
                            {
                                return propName.Length == def.RelType.Name.Length + 1 + def.Name.Length &&
                                    propName.StartsWith(def.RelType.Name) &&
                                    propName.EndsWith(def.Name) &&
                                    propName[def.RelType.Name.Length] == '.';
                            }
                        );

                        if (attrDef == null)
                            throw new ApplicationException(string.Format("Attribute [{0}] not found", propName));

                        info.Attributes = info.Attributes ?? new List<AttributeInfo>();
                        info.Attributes.Add(new AttributeInfo()
                        {
                            DeclaringTypeName = attrDef.RelType.Name,
                            AttrDefName = attrDef.Name
                        });
                        info.Attributes[info.Attributes.Count - 1].Value = iXml.ReadString();
                    }
                }

                yield return info;
            }
        }
    }
}
