/*
 * Writes folders, objects, relationships, file content versions, audit trails and security entries
 * as XML elements onto one caller-supplied XmlWriter. Each section has a Start method that opens
 * its element and leaves it open, an End method that closes the innermost open element, and a
 * combined method that calls Start and then End. Option flags decide which attributes and child
 * sections go inside an element, and permission and qualification sections are written only when a
 * repository is also passed. Callers must keep Start and End calls balanced and in document order,
 * because all of them share the same writer.
 */
namespace RaltaDor.IceNet.CoreImpl.Base;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Xml;

/// <summary>
/// The class holds no state besides the writer, and it never starts or ends the document, flushes
/// or disposes the writer, so the caller owns the writer's whole lifetime.
/// </summary>
public class XmlDataWriter : IXmlDataWriter
{

    private static readonly ILogger Logger = qwqhmi.semqkr("ic.xm");

    /// <summary>
    /// Every method writes through this one writer, so each End method closes whichever element is
    /// innermost at that moment, not one tied to a particular section.
    /// </summary>
    private XmlWriter writer;

    public XmlDataWriter(XmlWriter pWriter)
    {
        // The writer is stored without a check, so a null writer only fails, with a
        // NullReferenceException, on the first write call.
        this.writer = pWriter;
    }

    public void WriteStartFolder(IFolder pFolder, WriteFolderOptions flags)
    {
        // Passing a null repository means permissions and qualifications are skipped even when
        // WriteSecurity is set.
        this.WriteStartFolder(null, pFolder, flags);
    }

    public void WriteStartFolder(IDatabaseRepository pRepository, IFolder pFolder, WriteFolderOptions flags)
    {
        // XmlWriter accepts attributes only before an element's first child, which is why Id,
        // Name, ParentId and the metadata are all written before the Description element.
        this.writer.WriteStartElement("Folder");
        this.writer.WriteAttributeString("Id", pFolder.Id);
        this.writer.WriteAttributeString("Name", pFolder.Name);
        // The flags are tested bit by bit, so they combine freely: for example, WriteParent
        // together with WriteKeys gives a ParentId attribute and a Keys section but no CreatedBy
        // or ChangedBy metadata.
        if ((flags & WriteFolderOptions.WriteParent) != 0)
        {
            IFolder parentFolder = pFolder.ParentFolder;
            // A folder with no parent gets no ParentId attribute at all, rather than an empty one.
            if (parentFolder != null)
                this.writer.WriteAttributeString("ParentId", parentFolder.Id);
        }
        if ((flags & WriteFolderOptions.WriteMetaData) != 0)
        {
            this.writer.WriteAttributeString("CreatedBy", pFolder.CreatedBy);
            this.writer.WriteAttributeString("CreatedOn", DateTimeExtensions.ToUtcString(pFolder.CreatedOn));
            this.writer.WriteAttributeString("ChangedBy", pFolder.ChangedBy);
            this.writer.WriteAttributeString("ChangedOn", DateTimeExtensions.ToUtcString(pFolder.ChangedOn));
        }
        // Description is written for every folder whatever the flags, and it is always the first
        // child element.
        this.writer.WriteElementString("Description", pFolder.Description);
        if ((flags & WriteFolderOptions.WriteKeys) != 0)
            this.WriteFolderKeys(pFolder);
        // Both conditions must hold; Permissions is then written before Qualifications.
        if (pRepository != null && (flags & WriteFolderOptions.WriteSecurity) != 0)
        {
            // The Folder element is still open when this method returns, so the caller can nest
            // further elements before calling WriteEndFolder.
            this.WriteFolderPermissions(pRepository, pFolder);
            this.WriteFolderQualifications(pRepository, pFolder);
        }
    }

    public void WriteEndFolder()
    {
        this.writer.WriteEndElement();
    }

    public void WriteFolder(IFolder pFolder, WriteFolderOptions flags)
    {
        this.WriteFolder(null, pFolder, flags);
    }

    public void WriteFolder(IDatabaseRepository pRepository, IFolder pFolder, WriteFolderOptions flags)
    {
        // Use this form when the folder needs no nested children, since it closes the element at
        // once.
        this.WriteStartFolder(pRepository, pFolder, flags);
        this.WriteEndFolder();
    }

    public void WriteStartFolderKeys(IFolder pFolder)
    {
        // One Key child is written for each string from GetKeys, and a folder with no keys still
        // gets an empty Keys element.
        this.writer.WriteStartElement("Keys");
        foreach (string str in pFolder.GetKeys())
            this.writer.WriteElementString("Key", str);
    }

    public void WriteEndFolderKeys()
    {
        this.writer.WriteEndElement();
    }

    public void WriteFolderKeys(IFolder pFolder)
    {
        this.WriteStartFolderKeys(pFolder);
        this.WriteEndFolderKeys();
    }

    public void WriteStartFolderPermissions(IDatabaseRepository pRepository, IFolder pFolder)
    {
        this.writer.WriteStartElement("Permissions");
        // One Permission element is written per authorization entry from the repository, in the
        // order the repository returns them.
        foreach (AuthorizationEntry authorizationEntry in pRepository.GetAuthorizations(pFolder))
        {
            AuthorizationEntry ae = authorizationEntry;
            this.writer.WriteStartElement("Permission");
            this.writer.WriteAttributeString("Party", ae.PartyName);
            // The score is formatted with the invariant culture so the text does not depend on the
            // machine's locale.
            this.writer.WriteAttributeString("Score", ae.Authorization.ToString(CultureInfo.InvariantCulture));
            this.writer.WriteEndElement();
        }
    }

    public void WriteEndFolderPermissions()
    {
        this.writer.WriteEndElement();
    }

    public void WriteFolderPermissions(IDatabaseRepository pRepository, IFolder pFolder)
    {
        this.WriteStartFolderPermissions(pRepository, pFolder);
        this.WriteEndFolderPermissions();
    }

    public void WriteStartFolderQualifications(IDatabaseRepository pRepository, IFolder pFolder)
    {
        this.writer.WriteStartElement("Qualifications");
        // Each qualification entry becomes one Qualification element holding the party name and
        // the qualification name as attributes.
        foreach (QualificationEntry qualificationEntry in pRepository.GetQualifications(pFolder))
        {
            this.writer.WriteStartElement("Qualification");
            this.writer.WriteAttributeString("Party", qualificationEntry.PartyName);
            this.writer.WriteAttributeString("Qualification", qualificationEntry.QualificationName);
            this.writer.WriteEndElement();
        }
    }

    public void WriteEndFolderQualifications()
    {
        this.writer.WriteEndElement();
    }

    public void WriteFolderQualifications(IDatabaseRepository pRepository, IFolder pFolder)
    {
        this.WriteStartFolderQualifications(pRepository, pFolder);
        this.WriteEndFolderQualifications();
    }

    public void WriteStartObject(IObject pObject, WriteObjectOptions flags)
    {
        // The short overloads all feed into the four-argument form, passing null for the
        // repository or the extra keys they do not take.
        this.WriteStartObject(pObject, flags, null);
    }

    public void WriteStartObject(IObject pObject, WriteObjectOptions flags, KeyInfo[] additionalKeys)
    {
        this.WriteStartObject(null, pObject, flags, additionalKeys);
    }

    public void WriteStartObject(IDatabaseRepository pRepository, IObject pObject, WriteObjectOptions flags)
    {
        this.WriteStartObject(pRepository, pObject, flags, null);
    }

    public void WriteStartObject(
        IDatabaseRepository pRepository,
        IObject pObject,
        WriteObjectOptions flags,
        KeyInfo[] additionalKeys)
    {
        this.writer.WriteStartElement("Object");
        this.writer.WriteAttributeString("Id", pObject.Id);
        this.writer.WriteAttributeString("Name", pObject.Name);
        this.writer.WriteAttributeString("Type", pObject.ObjType.Name);
        // FolderId is written only when WriteFolder is set, so objects written inside an open
        // Folder element can leave it out.
        if ((flags & WriteObjectOptions.WriteFolder) != 0)
            this.writer.WriteAttributeString("FolderId", pObject.Folder.Id);
        if ((flags & WriteObjectOptions.WriteMetaData) != 0)
        {
            this.writer.WriteAttributeString("CreatedBy", pObject.CreatedBy);
            this.writer.WriteAttributeString("CreatedOn", DateTimeExtensions.ToUtcString(pObject.CreatedOn));
            this.writer.WriteAttributeString("ChangedBy", pObject.ChangedBy);
            this.writer.WriteAttributeString("ChangedOn", DateTimeExtensions.ToUtcString(pObject.ChangedOn));
        }
        this.writer.WriteElementString("Description", pObject.Description);
        // Child sections follow a fixed order: Description, Keys, Attributes, AuditTrail,
        // ContentVersions, Permissions, Qualifications.
        if ((flags & WriteObjectOptions.WriteKeys) != 0)
            this.WriteObjectKeys(pObject, additionalKeys);
        if ((flags & WriteObjectOptions.WriteAttributes) != 0)
            this.WriteObjectAttributes(pObject, flags);
        if ((flags & WriteObjectOptions.WriteAuditTrail) != 0)
            this.WriteAuditTrail(pObject);
        IFile pContainer;
        // Content versions need both the flag and a successful cast to IFile; objects that are not
        // files skip this section silently even when the flag is set.
        if ((flags & WriteObjectOptions.WriteContentVersions) != 0 && pObject.TryCast<IFile>(out pContainer))
            this.WriteFileContentVersions(pContainer, flags);
        // Without a repository, or without WriteSecurity, the method returns here and leaves the
        // Object element open for the caller.
        if (pRepository == null || (flags & WriteObjectOptions.WriteSecurity) == 0)
            return;
        this.WriteObjectPermissions(pRepository, pObject);
        this.WriteObjectQualifications(pRepository, pObject);
    }

    public void WriteEndObject()
    {
        this.writer.WriteEndElement();
    }

    public void WriteObject(IObject pObject, WriteObjectOptions flags)
    {
        this.WriteObject(pObject, flags, null);
    }

    public void WriteObject(
        IObject pObject,
        WriteObjectOptions flags,
        KeyInfo[] additionalKeys)
    {
        this.WriteObject(null, pObject, flags, additionalKeys);
    }

    public void WriteObject(
        IDatabaseRepository pRepository,
        IObject pObject,
        WriteObjectOptions flags,
        KeyInfo[] additionalKeys)
    {
        this.WriteStartObject(pRepository, pObject, flags, additionalKeys);
        this.WriteEndObject();
    }

    public void WriteStartObjectKeys(IObject pObject)
    {
        this.WriteStartObjectKeys(pObject, null);
    }

    public void WriteStartObjectKeys(IObject pObject, KeyInfo[] additionalKeys)
    {
        this.writer.WriteStartElement("Keys");
        // The object's own keys come first and any additional keys are appended after them;
        // nothing filters out duplicates between the two lists.
        foreach (string str in pObject.GetKeys())
            this.writer.WriteElementString("Key", str);
        if (additionalKeys == null)
            return;
        foreach (KeyInfo additionalKey in additionalKeys)
            this.writer.WriteElementString("Key", additionalKey.Value);
    }

    public void WriteEndObjectKeys()
    {
        this.writer.WriteEndElement();
    }

    public void WriteObjectKeys(IObject pObject)
    {
        this.WriteObjectKeys(pObject, null);
    }

    public void WriteObjectKeys(IObject pObject, KeyInfo[] additionalKeys)
    {
        this.WriteStartObjectKeys(pObject, additionalKeys);
        this.WriteEndObjectKeys();
    }

    public void WriteStartObjectAttributes(IObject pObject, WriteObjectOptions flags)
    {
        this.writer.WriteStartElement("Attributes");
        foreach (AttrValue attrValue in pObject.GetAttrValues())
        {
            // Assigned values are always written, while unassigned ones appear only when
            // WriteUnassignedAttributes is set.
            if (attrValue.IsValueAssigned || (flags & WriteObjectOptions.WriteUnassignedAttributes) != 0)
            {
                this.writer.WriteStartElement("Attribute");
                this.writer.WriteAttributeString("DeclaringType", attrValue.AttrDef.ObjType.Name);
                this.writer.WriteAttributeString("AttrDefName", attrValue.AttrDef.Name);
                // The value is written as the element's text after being converted according to
                // the value type of the attribute's definition.
                this.writer.WriteString(XmlConvert.AttrValueMd2Xm(attrValue.AttrDef.AttrType.ValueType, attrValue.Value));
                this.writer.WriteEndElement();
            }
        }
    }

    public void WriteEndObjectAttributes()
    {
        this.writer.WriteEndElement();
    }

    /// <summary>
    /// The header columns are taken from the first row only, so every row is expected to have the
    /// same attributes in the same order; for example, 2 rows of 3 values give 3 Column elements
    /// followed by 2 Row elements of 3 Attribute elements each, and an empty list gives an empty
    /// TableAttributes element.
    /// </summary>
    public void WriteStartTableAttributes(List<AttrValue[]> ltValues)
    {
        this.writer.WriteStartElement("TableAttributes");
        if (ltValues.Count > 0)
        {
            foreach (AttrValue attrValue in ltValues[0])
            {
                this.writer.WriteStartElement("Column");
                this.writer.WriteAttributeString("DeclaringType", attrValue.AttrDef.ObjType.Name);
                this.writer.WriteAttributeString("AttrDefName", attrValue.AttrDef.Name);
                this.writer.WriteEndElement();
            }
            foreach (AttrValue[] ltValue in ltValues)
            {
                this.writer.WriteStartElement("Row");
                foreach (AttrValue attrValue in ltValue)
                {
                    this.writer.WriteStartElement("Attribute");
                    // Unlike plain attributes, unassigned table cells are always written, marked
                    // IsAssigned="false" and carrying the default value of their type, so each row
                    // keeps the same cell count as the header.
                    if (!attrValue.IsValueAssigned)
                    {
                        this.writer.WriteAttributeString("IsAssigned", "false");
                        this.writer.WriteString(XmlConvert.AttrValueMd2Xm(attrValue.AttrDef.AttrType.ValueType, Utils.ModelUtils.GetDefaultValue(attrValue.AttrDef.AttrType.ValueType)));
                    }
                    else
                        this.writer.WriteString(XmlConvert.AttrValueMd2Xm(attrValue.AttrDef.AttrType.ValueType, attrValue.Value));
                    this.writer.WriteEndElement();
                }
                this.writer.WriteEndElement();
            }
        }
    }

    public void WriteStartObjectTableAttributes(IObject pObject)
    {
        this.WriteStartTableAttributes(pObject.GetTableAttrValues());
    }

    public void WriteEndObjectTableAttributes()
    {
        this.writer.WriteEndElement();
    }

    public void WriteObjectAttributes(IObject pObject, WriteObjectOptions flags)
    {
        this.WriteStartObjectAttributes(pObject, flags);
        this.WriteEndObjectAttributes();
        // The TableAttributes section is written only when the object has at least one row, so
        // objects without table values get no empty section.
        if (pObject.GetTableAttrValues().Count <= 0)
            return;
        this.WriteStartObjectTableAttributes(pObject);
        this.WriteEndObjectTableAttributes();
    }

    public void WriteStartFileContentVersions()
    {
        this.writer.WriteStartElement("ContentVersions");
    }

    public void WriteEndFileContentVersions()
    {
        this.writer.WriteEndElement();
    }

    public void WriteFileContentVersions(IFile pFile, WriteObjectOptions flags)
    {
        this.WriteStartFileContentVersions();
        ContentVersion[] contentVersions = pFile.GetContentVersions();
        // With WriteAllContentVersions every entry is written in array order; otherwise only the
        // last array entry is written, and an empty array leaves an empty ContentVersions element.
        if ((flags & WriteObjectOptions.WriteAllContentVersions) != 0)
        {
            foreach (ContentVersion sContent in contentVersions)
                this.WriteFileContentVersion(sContent);
        }
        else if (contentVersions.Length != 0)
            this.WriteFileContentVersion(contentVersions[contentVersions.Length - 1]);
        this.WriteEndFileContentVersions();
    }

    public void WriteStartFileContentVersion(ContentVersion sContent)
    {
        this.writer.WriteStartElement("ContentVersion");
        // The version number is formatted with the invariant culture, matching how the other
        // numeric attributes are written.
        this.writer.WriteAttributeString("Version", sContent.Version.ToString(CultureInfo.InvariantCulture));
        this.writer.WriteAttributeString("FileName", sContent.FileName);
        this.writer.WriteAttributeString("FileUuid", sContent.ContentUuid);
        this.writer.WriteAttributeString("VaultName", sContent.VaultName);
        this.writer.WriteElementString("Description", sContent.Description);
    }

    public void WriteEndFileContentVersion()
    {
        this.writer.WriteEndElement();
    }

    public void WriteFileContentVersion(ContentVersion sContent)
    {
        this.WriteStartFileContentVersion(sContent);
        this.WriteEndFileContentVersion();
    }

    /// <summary>
    /// The bytes are Base64-encoded into a Content element inside whatever element is currently
    /// open; for example, bytes 1, 2, 3 become "AQID".
    /// </summary>
    public void WriteContent(byte[] aContent)
    {
        string base64 = Convert.ToBase64String(aContent);
        this.writer.WriteElementString("Content", base64);
    }

    public void WriteStartObjectPermissions(IDatabaseRepository pRepository, IObject pObject)
    {
        this.writer.WriteStartElement("Permissions");
        foreach (AuthorizationEntry authorizationEntry in pRepository.GetAuthorizations(pObject))
        {
            AuthorizationEntry ae = authorizationEntry;
            this.writer.WriteStartElement("Permission");
            this.writer.WriteAttributeString("Party", ae.PartyName);
            this.writer.WriteAttributeString("Score", ae.Authorization.ToString(CultureInfo.InvariantCulture));
            this.writer.WriteEndElement();
        }
    }

    public void WriteEndObjectPermissions()
    {
        this.writer.WriteEndElement();
    }

    public void WriteObjectPermissions(IDatabaseRepository pRepository, IObject pObject)
    {
        this.WriteStartObjectPermissions(pRepository, pObject);
        this.WriteEndObjectPermissions();
    }

    public void WriteStartObjectQualifications(IDatabaseRepository pRepository, IObject pObject)
    {
        this.writer.WriteStartElement("Qualifications");
        foreach (QualificationEntry qualificationEntry in pRepository.GetQualifications(pObject))
        {
            this.writer.WriteStartElement("Qualification");
            this.writer.WriteAttributeString("Party", qualificationEntry.PartyName);
            this.writer.WriteAttributeString("Qualification", qualificationEntry.QualificationName);
            this.writer.WriteEndElement();
        }
    }

    public void WriteEndObjectQualifications()
    {
        this.writer.WriteEndElement();
    }

    public void WriteObjectQualifications(IDatabaseRepository pRepository, IObject pObject)
    {
        this.WriteStartObjectQualifications(pRepository, pObject);
        this.WriteEndObjectQualifications();
    }

    public void WriteAuditTrail(IObject pObject)
    {
        // The audit trail is read through the base object's trail (IBaseObject), so this cast throws
        // for any IObject implementation that has no trail.
        byte[] auditTrail = ((IBaseObject)pObject.Cast<IObject>()).RetraceReadAuditTrailContent();
        // An empty trail writes no AuditTrail element at all, unlike the Keys or Permissions
        // sections, which always write their wrapper element.
        if (auditTrail.Length == 0)
            return;
        this.writer.WriteElementString("AuditTrail", Convert.ToBase64String(auditTrail));
    }

    public void WriteStartRelationship(
        IRelationship pRelationship,
        WriteRelationshipOptions flags)
    {
        // A value of -1 for both positions means neither endpoint gets a Position attribute.
        this.WriteStartRelationship(pRelationship, -1, -1, flags);
    }

    public void WriteStartRelationship(
        IRelationship pRelationship,
        int positionFrom,
        int positionTo,
        WriteRelationshipOptions flags)
    {
        this.writer.WriteStartElement("Relationship");
        this.writer.WriteAttributeString("Id", pRelationship.Id);
        this.writer.WriteAttributeString("Type", pRelationship.RelType.Name);
        if ((flags & WriteRelationshipOptions.WriteMetaData) != 0)
        {
            this.writer.WriteAttributeString("CreatedBy", pRelationship.CreatedBy);
            this.writer.WriteAttributeString("CreatedOn", DateTimeExtensions.ToUtcString(pRelationship.CreatedOn));
            this.writer.WriteAttributeString("ChangedBy", pRelationship.ChangedBy);
            this.writer.WriteAttributeString("ChangedOn", DateTimeExtensions.ToUtcString(pRelationship.ChangedOn));
        }
        this.writer.WriteElementString("Description", pRelationship.Description);
        this.writer.WriteStartElement("ObjectFrom");
        // ObjRef holds only the Id of the object at each end, not the object itself.
        this.writer.WriteAttributeString("ObjRef", pRelationship.GetObject(Direction.From).Id);
        // Any value of zero or more is written, so 0 is a valid position; for example,
        // positionFrom 0 with positionTo -1 gives Position="0" on ObjectFrom and none on ObjectTo.
        if (positionFrom >= 0)
            this.writer.WriteAttributeString("Position", positionFrom.ToString(CultureInfo.InvariantCulture));
        this.writer.WriteEndElement();
        this.writer.WriteStartElement("ObjectTo");
        this.writer.WriteAttributeString("ObjRef", pRelationship.GetObject(Direction.To).Id);
        if (positionTo >= 0)
            this.writer.WriteAttributeString("Position", positionTo.ToString(CultureInfo.InvariantCulture));
        this.writer.WriteEndElement();
        // Relationships have no keys or security sections, so Attributes, when requested, is the
        // last child written before the caller closes the element.
        if ((flags & WriteRelationshipOptions.WriteAttributes) == 0)
            return;
        this.WriteRelationshipAttributes(pRelationship, flags);
    }

    public void WriteEndRelationship()
    {
        this.writer.WriteEndElement();
    }

    public void WriteRelationship(
        IRelationship pRelationship,
        WriteRelationshipOptions flags)
    {
        this.WriteStartRelationship(pRelationship, flags);
        this.WriteEndRelationship();
    }

    public void WriteRelationship(
        IRelationship pRelationship,
        int positionFrom,
        int positionTo,
        WriteRelationshipOptions flags)
    {
        this.WriteStartRelationship(pRelationship, positionFrom, positionTo, flags);
        this.WriteEndRelationship();
    }

    public void WriteStartRelationshipAttributes(
        IRelationship pRelationship,
        WriteRelationshipOptions flags)
    {
        this.writer.WriteStartElement("Attributes");
        foreach (RelAttrValue relAttrValue in pRelationship.GetAttrValues())
        {
            // Relationship attributes carry only AttrDefName and, unlike object attributes, no
            // DeclaringType.
            if (relAttrValue.IsValueAssigned || (flags & WriteRelationshipOptions.WriteUnassignedAttributes) != 0)
            {
                this.writer.WriteStartElement("Attribute");
                this.writer.WriteAttributeString("AttrDefName", relAttrValue.AttrDef.Name);
                this.writer.WriteString(XmlConvert.AttrValueMd2Xm(relAttrValue.AttrDef.AttrType.ValueType, relAttrValue.Value));
                this.writer.WriteEndElement();
            }
        }
    }

    public void WriteEndRelationshipAttributes()
    {
        this.writer.WriteEndElement();
    }

    public void WriteRelationshipAttributes(
        IRelationship pRelationship,
        WriteRelationshipOptions flags)
    {
        // The Attributes element is closed here, but the enclosing Relationship element stays open
        // until WriteEndRelationship is called.
        this.WriteStartRelationshipAttributes(pRelationship, flags);
        this.WriteEndRelationshipAttributes();
    }
}
