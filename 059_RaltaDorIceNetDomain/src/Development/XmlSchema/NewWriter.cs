/*
 * Writes repository objects and relationships in the element layout that NewReader parses. Each
 * object becomes an element named after its type, with Id and Name attributes, a Description
 * child, and one child per attribute value named Type.Attribute. Relationships take the same
 * shape, adding From and To attributes. Ids are written with an O_ or R_ prefix, and relationship
 * ends use the same O_ form as object ids, so the importer's id maps can resolve them. Folder, key
 * and file content calls write nothing, and no enclosing Data, Objects or Relationships element is
 * written here.
 */
using System;
using System.Xml;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Sdk.Utils;


namespace RaltaDor.IceNet.Domain.Development.XmlSchema
{
    public class NewWriter : IXmlDataWriter
    {
        /// <summary>
        /// Caller-owned writer; every method writes at its current position.
        /// </summary>
        private XmlWriter iWriter;
        private static readonly RaltaDor.IceNet.Core.Runtime.ILogger ilogger = LoggingUtils.GetLogger("ic.xm");

        public NewWriter(XmlWriter pWriter)
        {
            iWriter = pWriter;
        }


        ////// IXmlDataWriter /////////////////////////////////////////////////

        #region Folders ...

        public void WriteStartFolder(IFolder pFolder, WriteFolderOptions flags)
        {
        }

        public void WriteEndFolder()
        {
        }

        public void WriteFolder(IFolder pFolder, WriteFolderOptions flags)
        {
        }

        public void WriteStartFolderKeys(IFolder pFolder)
        {
        }

        public void WriteEndFolderKeys()
        {
        }

        public void WriteFolderKeys(IFolder pFolder)
        {
        }

        #endregion


        #region Objects ...

        public void WriteStartObject(IObject pObject, WriteObjectOptions flags)
        {
            // The element stays open until WriteEndObject, so every WriteStartObject needs one
            // matching WriteEndObject.
            iWriter.WriteStartElement(pObject.ObjType.Name); // ObjectType
            // Relationship From and To attributes carry the same O_ prefix, so the XML ids match
            // across the document.
            iWriter.WriteAttributeString("Id", "O_" + pObject.Id);
            iWriter.WriteAttributeString("Name", pObject.Name);

            // Description is written before the attributes because the reader looks for it first
            // and does not treat earlier siblings as attributes.
            iWriter.WriteElementString("Description", pObject.Description);

            // Attributes go inside the still-open object element; without the flag, only
            // Description is written.
            if ((flags & WriteObjectOptions.WriteAttributes) != 0)
                WriteObjectAttributes(pObject, flags);
        }

        public void WriteEndObject()
        {
            //` ObjectType
            iWriter.WriteEndElement();
        }

        public void WriteObject(IObject pObject, WriteObjectOptions flags)
        {
            // The element is closed at once, so the object cannot receive further children.
            WriteStartObject(pObject, flags);
            WriteEndObject();
        }

        public void WriteStartObjectKeys(IObject pObject)
        {
        }

        public void WriteEndObjectKeys()
        {
        }

        public void WriteObjectKeys(IObject pObject)
        {
        }

        public void WriteStartObjectAttributes(IObject pObject, WriteObjectOptions flags)
        {
            foreach (AttrValue valo in pObject.GetAttrValues())
            {
                // Every value returned by GetAttrValues is written under its declaring type, in
                // the Type.Attribute form that the reader splits at the dot.
                iWriter.WriteStartElement(valo.AttrDef.ObjType.Name + "." + valo.AttrDef.Name);
                // Converted to a string according to the attribute's value type; the importer
                // turns it back with ToModelAttrValue.
                iWriter.WriteString(XmlAttrValueConvert.ToXmlAttrValue(valo.AttrDef.AttrType.ValueType, valo.Value));
                iWriter.WriteEndElement();
            }
        }

        public void WriteEndObjectAttributes()
        {
        }

        public void WriteObjectAttributes(IObject pObject, WriteObjectOptions flags)
        {
            WriteStartObjectAttributes(pObject, flags);
            WriteEndObjectAttributes();
        }

        public void WriteStartFileContentVersions()
        {
        }

        public void WriteEndFileContentVersions()
        {
        }

        public void WriteFileContentVersions(IFile pFile, WriteObjectOptions flags)
        {
        }

        public void WriteStartFileContentVersion(ContentVersion sContent)
        {
        }

        public void WriteEndFileContentVersion()
        {
        }

        public void WriteFileContentVersion(ContentVersion sContent)
        {
        }

        public void WriteFileContent(byte[] aContent)
        {
        }
        #endregion


        #region Relationships ...

        public void WriteStartRelationship(IRelationship pRelationship, WriteRelationshipOptions flags)
        {
            WriteStartRelationship(pRelationship, -1, -1, flags);
        }

        public void WriteStartRelationship(IRelationship pRelationship, int positionFrom, int positionTo, WriteRelationshipOptions flags)
        {
            // The element stays open until WriteEndRelationship, in the same way as objects.
            iWriter.WriteStartElement(pRelationship.RelType.Name); // RelType
            iWriter.WriteAttributeString("Id", "R_" + pRelationship.Id);
            // The two ends come from GetObject with Direction.From and Direction.To; their ids get
            // the O_ prefix to match the object elements.
            iWriter.WriteAttributeString("From", "O_" + pRelationship.GetObject(Direction.From).Id);
            iWriter.WriteAttributeString("To", "O_" + pRelationship.GetObject(Direction.To).Id);

            // As with objects, Description precedes attributes so the reader finds it first.
            iWriter.WriteElementString("Description", pRelationship.Description);

            if ((flags & WriteRelationshipOptions.WriteAttributes) != 0)
                WriteRelationshipAttributes(pRelationship, flags);
        }

        public void WriteEndRelationship()
        {
            //` RelType
            iWriter.WriteEndElement();
        }

        public void WriteRelationship(IRelationship pRelationship, WriteRelationshipOptions flags)
        {
            WriteRelationship(pRelationship, -1, -1, flags);
        }

        public void WriteRelationship(IRelationship pRelationship, int positionFrom, int positionTo, WriteRelationshipOptions flags)
        {
            WriteStartRelationship(pRelationship, flags);
            WriteEndRelationship();
        }

        public void WriteStartRelationshipAttributes(IRelationship pRelationship, WriteRelationshipOptions flags)
        {
            foreach (RelAttrValue valo in pRelationship.GetAttrValues())
            {
                // Named RelType.Attribute; the reader matches it with the same length, prefix, dot
                // and suffix test it uses for objects.
                iWriter.WriteStartElement(valo.AttrDef.RelType.Name + "." + valo.AttrDef.Name);
                // Converted with the same value-type conversion as object attributes.
                iWriter.WriteString(XmlAttrValueConvert.ToXmlAttrValue(valo.AttrDef.AttrType.ValueType, valo.Value));
                iWriter.WriteEndElement();
            }
        }

        public void WriteEndRelationshipAttributes()
        {
        }

        public void WriteRelationshipAttributes(IRelationship pRelationship, WriteRelationshipOptions flags)
        {
            WriteStartRelationshipAttributes(pRelationship, flags);
            WriteEndRelationshipAttributes();
        }
        #endregion


        #region Obsolete members...

        public void WriteStartObject(IObject pObject, WriteObjectOptions flags, KeyInfo[] additionalKeys)
        {
        }

        public void WriteObject(IObject pObject, WriteObjectOptions flags, KeyInfo[] additionalKeys)
        {
        }

        public void WriteStartObjectKeys(IObject pObject, KeyInfo[] additionalKeys)
        {
        }

        public void WriteObjectKeys(IObject pObject, KeyInfo[] additionalKeys)
        {
        }
        #endregion

    }
}
