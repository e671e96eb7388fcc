/*
 * Holds the metadata of one object, and optionally of one file content version, that is fed to the
 * fulltext index, and converts it to and from a "FulltextItem" XML element. Constructors copy
 * values from an IObject and, for files, from the content version chosen by number, with
 * FileVersion -1 marking an item that has no file. GenerateFilename derives a ".icetfitem" name
 * from the id, version and content uuid. WriteToXml emits an Object child and, only when a file
 * name is set, a File child. ReadFromXml walks the same layout back through nested subtree
 * readers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Sdk.Exceptions;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.FullText.Interface
{
    public class FulltextIndexItem
    {
        #region properties

        public string ObjectId { get; set; }
        public string ObjectName { get; set; }
        public string ObjectDescription { get; set; }
        public string ObjectType { get; set; }
        public string ObjectTypeDisplayName { get; set; }
        public DateTime ObjectChangedOn { get; set; }

        public int FileVersion { get; set; }
        public string FileName { get; set; }
        public string FileDescription { get; set; }
        public long FileContentSize { get; set; }
        public string FileContentUuid { get; set; }
        public List<string> AuthorizedUsers { get; set; }

        /// <summary>
        /// Set only by the constructors that take extra text or by ReadFromXml, and stored in the
        /// XML as a CDATA section inside the Object element.
        /// </summary>
        internal String AdditionalText { get; private set; }
        public string StorageId { get; set; }

        #endregion

        /// <summary>
        /// FileVersion -1 is the marker GenerateFilename checks for an item without a file.
        /// AuthorizedUsers starts as an empty list so WriteToXml can enumerate it and ReadFromXml
        /// can add to it without null checks.
        /// </summary>
        public FulltextIndexItem()
        {
            FileVersion = -1;
            FileContentSize = 0;
            AuthorizedUsers = new List<string>();
        }

        /// <summary>
        /// Reads pObject.ObjType.Name and DisplayName, so both the object and its type must be
        /// non-null.
        /// </summary>
        private FulltextIndexItem(IObject pObject) : this()
        {
            ObjectId = pObject.Id;
            ObjectName = pObject.Name;
            ObjectType = pObject.ObjType.Name;
            ObjectTypeDisplayName = pObject.ObjType.DisplayName;
            ObjectDescription = pObject.Description;
            ObjectChangedOn = pObject.ChangedOn;
            AuthorizedUsers = new List<string>();
        }

        public FulltextIndexItem(IObject pObject, String pAdditionalText)
            : this(pObject)
        {
            AdditionalText = pAdditionalText;
        }

        /// <summary>
        /// Reuses the object constructor through the IObject cast, then fills the file fields from
        /// the content version returned for the given number; FileVersion takes cv.Version from
        /// that content version.
        /// </summary>
        public FulltextIndexItem(IFile pFile, int version)
            : this((IObject)pFile)
        {
            var cv = pFile.GetContentVersion(version);

            FileVersion = cv.Version;
            FileName = cv.FileName;
            FileDescription = cv.Description;
            FileContentSize = cv.ContentSize;
            FileContentUuid = cv.ContentUuid;
        }

        public FulltextIndexItem(IFile pFile, int version, String pAdditionalText)
            : this(pFile, version)
        {
            AdditionalText = pAdditionalText;
        }

        /// <summary>
        /// With ObjectId "A1": FileVersion -1 gives "A1.icetfitem"; version 2 with an empty uuid
        /// gives "A1_2.icetfitem"; version 2 with uuid "u" gives "A1_2_u.icetfitem".
        /// </summary>
        internal static string GenerateFilename(FulltextIndexItem pItem)
        {
            if (pItem.FileVersion < 0)
                return pItem.ObjectId + ".icetfitem";

            if (String.IsNullOrEmpty(pItem.FileContentUuid))
                return pItem.ObjectId + "_" + pItem.FileVersion + ".icetfitem";

            return pItem.ObjectId + "_" + pItem.FileVersion + "_" + pItem.FileContentUuid + ".icetfitem";
        }

        /// <summary>
        /// Writes one FulltextItem element with a Version attribute of "4", an Object child holding
        /// the object fields, users and extra text, and an optional File child. The caller owns the
        /// writer and the surrounding document.
        /// </summary>
        public static void WriteToXml(XmlWriter xwDocument, FulltextIndexItem pItem)
        {
            xwDocument.WriteStartElement("FulltextItem");
            xwDocument.WriteAttributeString("Version", "4");
            xwDocument.WriteAttributeString("StorageId", pItem.StorageId);

            xwDocument.WriteStartElement("Object");
            xwDocument.WriteAttributeString("ID", pItem.ObjectId);
            xwDocument.WriteAttributeString("Name", pItem.ObjectName);
            xwDocument.WriteAttributeString("Type", pItem.ObjectType);
            xwDocument.WriteAttributeString("TypeDisplayName", pItem.ObjectTypeDisplayName);
            // Written with DateTimeUtils.SerializeUtc so ReadFromXml can restore it with the
            // matching ParseUtc.
            xwDocument.WriteAttributeString("ChangedOn", DateTimeUtils.SerializeUtc(pItem.ObjectChangedOn));

            xwDocument.WriteElementString("Description", pItem.ObjectDescription);

            foreach (var userName in pItem.AuthorizedUsers)
                xwDocument.WriteElementString("AuthorizedUser", userName);

            // write additional text
            xwDocument.WriteStartElement("AdditionalText");
            xwDocument.WriteCData(pItem.AdditionalText);
            xwDocument.WriteEndElement();

            xwDocument.WriteEndElement();

            // The File element depends only on FileName, so a file item with an empty file name
            // loses its version, size and uuid when written and read back.
            if (!String.IsNullOrEmpty(pItem.FileName))
            {
                xwDocument.WriteStartElement("File");
                // Invariant culture keeps the numbers in the format that the invariant-culture
                // int.Parse and long.Parse in ReadFromXml expect.
                xwDocument.WriteAttributeString("Version", pItem.FileVersion.ToString(CultureInfo.InvariantCulture));
                xwDocument.WriteAttributeString("FileName", pItem.FileName);
                xwDocument.WriteAttributeString("Size", pItem.FileContentSize.ToString(CultureInfo.InvariantCulture));
                xwDocument.WriteAttributeString("ContentUuid", pItem.FileContentUuid);
                xwDocument.WriteElementString("Description", pItem.FileDescription);
                xwDocument.WriteEndElement();
            }

            xwDocument.WriteEndElement();
        }

        /// <summary>
        /// Creates or overwrites the file at filePath with indented XML, and disposes the writer
        /// once the item has been written.
        /// </summary>
        public static void WriteToXml(String filePath, FulltextIndexItem pItem)
        {
            var xwSettings = new XmlWriterSettings { Indent = true };
            using (var xwDocument = XmlWriter.Create(filePath, xwSettings))
            {
                WriteToXml(xwDocument, pItem);
            }
        }

        /// <summary>
        /// Scans forward for FulltextItem elements and rebuilds the item from their Object and File
        /// children. Returns null when the reader holds no such element. The Version attribute is
        /// read but never checked.
        /// </summary>
        public static FulltextIndexItem ReadFromXml(XmlReader xrDocument)
        {
            FulltextIndexItem retval = null;

            while (xrDocument.Read())
            {
                if (xrDocument.IsStartElement("FulltextItem"))
                {
                    var ftVersion = xrDocument["Version"];

                    // Built with the default constructor, so FileVersion stays -1 and
                    // AuthorizedUsers is empty unless a File element or AuthorizedUser elements
                    // are found.
                    retval = new FulltextIndexItem { StorageId = xrDocument["StorageId"] };

                    // The subtree reader stops at the end of this FulltextItem, so the Object and
                    // File searches cannot run into following content.
                    using (var xrItemSubtree = xrDocument.ReadSubtree())
                    {
                        while (xrItemSubtree.Read())
                        {
                            if (xrItemSubtree.IsStartElement("Object"))
                            {
                                using (var xrObjectSubtree = xrItemSubtree.ReadSubtree())
                                {
                                    // This first Read positions the subtree reader on the Object
                                    // element itself, which the attribute lookups below need.
                                    xrObjectSubtree.Read();

                                    retval.ObjectId = xrObjectSubtree["ID"];
                                    retval.ObjectName = xrObjectSubtree["Name"];
                                    retval.ObjectType = xrObjectSubtree["Type"];
                                    retval.ObjectTypeDisplayName = xrObjectSubtree["TypeDisplayName"];
                                    retval.ObjectChangedOn = DateTimeUtils.ParseUtc(xrObjectSubtree["ChangedOn"]);

                                    while (xrObjectSubtree.Read())
                                    {
                                        if (xrObjectSubtree.IsStartElement("Description"))
                                            retval.ObjectDescription = xrObjectSubtree.ReadElementString();
                                        // ReadElementString moves past each element it reads, so
                                        // this loop collects consecutive AuthorizedUser elements
                                        // in document order.
                                        while (xrObjectSubtree.IsStartElement("AuthorizedUser"))
                                            retval.AuthorizedUsers.Add(xrObjectSubtree.ReadElementString());
                                        if (xrObjectSubtree.IsStartElement("AdditionalText"))
                                            retval.AdditionalText = xrObjectSubtree.ReadElementString();
                                    }
                                }
                            }
                            else if (xrItemSubtree.IsStartElement("File"))
                            {
                                using (var xrFileSubtree = xrItemSubtree.ReadSubtree())
                                {
                                    // As with Object, this Read lands on the File element so its
                                    // attributes can be read.
                                    xrFileSubtree.Read();
                                    // int.Parse and long.Parse throw if the Version or Size
                                    // attribute is missing or not a number.
                                    retval.FileVersion = int.Parse(xrFileSubtree["Version"], CultureInfo.InvariantCulture);
                                    retval.FileName = xrFileSubtree["FileName"];
                                    retval.FileContentSize = long.Parse(xrFileSubtree["Size"], CultureInfo.InvariantCulture);
                                    retval.FileContentUuid = xrFileSubtree["ContentUuid"];

                                    while (xrFileSubtree.Read())
                                    {
                                        if (xrFileSubtree.IsStartElement("Description"))
                                            retval.FileDescription = xrFileSubtree.ReadElementString();
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Opens the file at filePath and disposes the reader after the item has been parsed.
        /// </summary>
        public static FulltextIndexItem ReadFromXml(String filePath)
        {
            using (var xrDocument = XmlReader.Create(filePath))
            {
                return ReadFromXml(xrDocument);
            }
        }
    }
}
