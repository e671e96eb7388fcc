/*
 * An indexable description of a repository object, optionally tied to one version of a file's
 * content, together with its authorization data and additional fields. The constructors fill it
 * from an object or a file version. WriteToXml and ReadFromXml convert it to and from a
 * "FulltextItem" XML document, directly or through a file path. The file-path overloads wrap the
 * reader/writer overloads and dispose the underlying stream.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes
{
  public class FulltextIndexItem
  {
    public string ObjectId { get; set; }
    public string ObjectName { get; set; }
    public string ObjectDescription { get; set; }
    public string ObjectType { get; set; }
    public string ObjectTypeDisplayName { get; set; }
    public DateTime ObjectChangedOn { get; set; }
    public long FileVersion { get; set; }
    public string FileName { get; set; }
    public long FileContentSize { get; set; }
    public string FileContentUuid { get; set; }
    public FulltextAuthorizationTarget AuthorizationTarget { get; set; }
    public List<FulltextAuthorizationStep> AuthorizationPath { get; set; }
    public List<string> AuthorizationProfiles { get; set; }
    public List<FulltextIndexField> AdditionalFields { get; set; }

    /// <summary>
    /// FileVersion -1 marks "no file version": GetDataFileName then adds no version suffix. The
    /// lists start empty so that the Count checks in WriteToXml and the Add calls in ReadFromXml
    /// never see null.
    /// </summary>
    public FulltextIndexItem()
    {
      FileVersion = -1;
      FileContentSize = 0;
      AdditionalFields = new List<FulltextIndexField>();
      AuthorizationProfiles = new List<string>();
      AuthorizationProfiles = new List<string>();
      AuthorizationPath = new List<FulltextAuthorizationStep>();
    }

    /// <summary>
    /// Copies only object metadata. The file fields keep their defaults, so without a FileName
    /// WriteToXml emits no File element.
    /// </summary>
    public FulltextIndexItem(IObject pObject)
      : this()
    {
      ObjectId = pObject.Id;
      ObjectName = pObject.Name;
      ObjectType = pObject.ObjType.Name;
      ObjectTypeDisplayName = pObject.ObjType.DisplayName;
      ObjectDescription = pObject.Description;
      ObjectChangedOn = pObject.ChangedOn;
      AdditionalFields = new List<FulltextIndexField>();
      AuthorizationPath = new List<FulltextAuthorizationStep>();
      AuthorizationProfiles = new List<string>();
    }

    /// <summary>
    /// Runs the object constructor first, then takes the file fields from the requested content
    /// version. FileVersion comes from the returned version record rather than the argument.
    /// </summary>
    public FulltextIndexItem(IFile pFile, long version)
      : this(pFile)
    {
      ContentVersion pContentVersion = pFile.GetContentVersion(version);
      this.FileVersion = pContentVersion.Version;
      this.FileName = pContentVersion.FileName;
      this.FileContentSize = pContentVersion.ContentSize;
      this.FileContentUuid = pContentVersion.ContentUuid;
    }

    /// <summary>
    /// Writes Object, the optional File, Authorization and the optional AdditionalFields, in that
    /// order, inside FulltextItem. ReadFromXml matches them by element name.
    /// </summary>
    public static void WriteToXml(XmlWriter xwDocument, FulltextIndexItem pItem)
    {
      xwDocument.WriteStartElement("FulltextItem");
      xwDocument.WriteAttributeString("Version", "5");
      xwDocument.WriteStartElement("Object");
      xwDocument.WriteAttributeString("ID", pItem.ObjectId);
      xwDocument.WriteAttributeString("Name", pItem.ObjectName);
      xwDocument.WriteAttributeString("Type", pItem.ObjectType);
      xwDocument.WriteAttributeString("TypeDisplayName", pItem.ObjectTypeDisplayName);
      xwDocument.WriteAttributeString("ChangedOn", DateTimeUtils.SerializeUtc(pItem.ObjectChangedOn));
      xwDocument.WriteElementString("Description", pItem.ObjectDescription);
      xwDocument.WriteEndElement();

      // The File element exists only for items with a file name; items read back without it keep
      // FileVersion -1 and size 0.
      if (!String.IsNullOrEmpty(pItem.FileName))
      {
        xwDocument.WriteStartElement("File");
        // Invariant-culture formatting matches the invariant-culture Int64.Parse in ReadFromXml,
        // so numbers round-trip regardless of thread culture.
        xwDocument.WriteAttributeString("Version", pItem.FileVersion.ToString(System.Globalization.CultureInfo.InvariantCulture));
        xwDocument.WriteAttributeString("FileName", pItem.FileName);
        xwDocument.WriteAttributeString("Size", pItem.FileContentSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
        xwDocument.WriteAttributeString("ContentUuid", pItem.FileContentUuid);
        xwDocument.WriteEndElement();
      }

      xwDocument.WriteStartElement("Authorization");
      // Authorization is always written with its target. The path and profile groups appear only
      // when their lists are non-empty.
      xwDocument.WriteAttributeString("AuthorizationTarget", pItem.AuthorizationTarget.ToString());

      if (pItem.AuthorizationPath.Count > 0)
      {
        xwDocument.WriteStartElement("AuthorizationPath");

        foreach (FulltextAuthorizationStep pStep in pItem.AuthorizationPath)
        {
          xwDocument.WriteStartElement("AuthorizationStep");
          xwDocument.WriteAttributeString("RelTypeName", pStep.RelTypeName);
          xwDocument.WriteAttributeString("RelDirection", pStep.Direction.ToString());
          xwDocument.WriteEndElement();
        }

        xwDocument.WriteEndElement();
      }

      if (pItem.AuthorizationProfiles.Count > 0)
      {
        xwDocument.WriteStartElement("AuthorizationProfiles");

        foreach (string strProfileName in pItem.AuthorizationProfiles)
        {
          xwDocument.WriteStartElement("AuthorizationProfile");
          xwDocument.WriteAttributeString("Name", strProfileName);
          xwDocument.WriteEndElement();
        }

        xwDocument.WriteEndElement();
      }

      // Closes Authorization, so AdditionalFields is written as its sibling directly under
      // FulltextItem.
      xwDocument.WriteEndElement();

      if (pItem.AdditionalFields.Count > 0)
      {
        xwDocument.WriteStartElement("AdditionalFields");

        foreach (FulltextIndexField pAdditionalField in pItem.AdditionalFields)
        {
          xwDocument.WriteStartElement("Field");
          xwDocument.WriteAttributeString("Type", pAdditionalField.FieldType.ToString());

          // Only Attribute fields carry the identifying attributes; ReadFromXml uses the Type
          // value to choose the matching constructor.
          if (pAdditionalField.FieldType == FulltextIndexFieldType.Attribute)
          {
            xwDocument.WriteAttributeString("AttrDefDeclTypeName", pAdditionalField.AttrDefDeclTypeName);
            xwDocument.WriteAttributeString("AttrDefName", pAdditionalField.AttrDefName);
          }

          // A null or empty value writes no text, so the field element is empty.
          if (! string.IsNullOrEmpty(pAdditionalField.Value))
          {
            xwDocument.WriteString(pAdditionalField.Value);
          }
          
          xwDocument.WriteEndElement();
        }

        xwDocument.WriteEndElement();
      }

      xwDocument.WriteEndElement();
    }

    /// <summary>
    /// Scans the whole reader and builds a new item for every FulltextItem start element, so the
    /// last one found is returned, or null if there is none. Each section is read through
    /// ReadSubtree so its inner loop stops at that section's end tag.
    /// </summary>
    public static FulltextIndexItem ReadFromXml(XmlReader xrDocument)
    {
      FulltextIndexItem pItem = null;

      while (xrDocument.Read())
      {
        if (xrDocument.IsStartElement("FulltextItem"))
        {
          string strVersion = xrDocument["Version"];

          pItem = new FulltextIndexItem();

          using (XmlReader xrSub = xrDocument.ReadSubtree())
          {
            while (xrSub.Read())
            {
              if (xrSub.IsStartElement("Object"))
              {
                using (XmlReader xrObj = xrSub.ReadSubtree())
                {
                  // The first Read positions the subtree reader on the Object element itself,
                  // which makes its attributes available through the indexer.
                  xrObj.Read();

                  pItem.ObjectId = xrObj["ID"];
                  pItem.ObjectName = xrObj["Name"];
                  pItem.ObjectType = xrObj["Type"];
                  pItem.ObjectTypeDisplayName = xrObj["TypeDisplayName"];
                  // Parsed with ParseUtc to mirror SerializeUtc on the writing side.
                  pItem.ObjectChangedOn = DateTimeUtils.ParseUtc(xrObj["ChangedOn"]);

                  while (xrObj.Read())
                  {
                    if (xrObj.IsStartElement("Description"))
                    {
                      pItem.ObjectDescription = xrObj.ReadElementString();
                    }
                  }
                }
              }
              else if (xrSub.IsStartElement("File"))
              {
                using (XmlReader xrFile = xrSub.ReadSubtree())
                {
                  xrFile.Read();

                  // Int64.Parse fails when Version or Size is missing or non-numeric, so a File
                  // element must carry both.
                  pItem.FileVersion = Int64.Parse(xrFile["Version"], System.Globalization.CultureInfo.InvariantCulture);
                  pItem.FileName = xrFile["FileName"];
                  pItem.FileContentSize = Int64.Parse(xrFile["Size"], System.Globalization.CultureInfo.InvariantCulture);
                  pItem.FileContentUuid = xrFile["ContentUuid"];
                }
              }
              else if (xrSub.IsStartElement("Authorization"))
              {
                using (XmlReader xrSec = xrSub.ReadSubtree())
                {
                  xrSec.Read();

                  // Without the attribute, AuthorizationTarget keeps its default enum value.
                  if (xrSec["AuthorizationTarget"] != null)
                  {
                    pItem.AuthorizationTarget = CollectionUtils.ParseEnum<FulltextAuthorizationTarget>(xrSec["AuthorizationTarget"], false);
                  }

                  // The do-while tests the current node before reading further, so the first check
                  // runs on the Authorization element and later checks run on each following node.
                  do
                  {
                    if (xrSec.IsStartElement("AuthorizationPath"))
                    {
                      using (XmlReader xrSecGroup = xrSec.ReadSubtree())
                      {
                        while (xrSecGroup.Read())
                        {
                          if (xrSecGroup.IsStartElement("AuthorizationStep"))
                          {
                            // Enum.Parse is case-sensitive here, which matches the ToString names
                            // WriteToXml emits for RelDirection.
                            pItem.AuthorizationPath.Add(new FulltextAuthorizationStep(xrSecGroup.GetAttribute("RelTypeName"), (RelDirection)Enum.Parse(typeof(RelDirection), xrSecGroup.GetAttribute("RelDirection"))));
                          }
                        }
                      }
                    }
                    else if (xrSec.IsStartElement("AuthorizationProfiles"))
                    {
                      using (XmlReader xrSecGroup = xrSec.ReadSubtree())
                      {
                        while (xrSecGroup.Read())
                        {
                          if (xrSecGroup.IsStartElement("AuthorizationProfile"))
                          {
                            pItem.AuthorizationProfiles.Add(xrSecGroup.GetAttribute("Name"));
                          }
                        }
                      }
                    }
                  } while (xrSec.Read());
                }
              }
              else if (xrSub.IsStartElement("AdditionalFields"))
              {
                using (XmlReader xrAdditional = xrSub.ReadSubtree())
                {
                  while (xrAdditional.Read())
                  {
                    // The inner while is needed because ReadElementString moves past the element
                    // onto the next node. Consecutive Field elements are therefore consumed here,
                    // and the outer Read does not skip one.
                    while (xrAdditional.IsStartElement("Field"))
                    {
                      FulltextIndexFieldType pFieldType = CollectionUtils.ParseEnum<FulltextIndexFieldType>(xrAdditional["Type"], false);
                      
                      FulltextIndexField pField;

                      if (pFieldType == FulltextIndexFieldType.Attribute)
                      {
                        pField = new FulltextIndexField(xrAdditional["AttrDefDeclTypeName"], xrAdditional["AttrDefName"]);
                      }
                      else
                      {
                        pField = new FulltextIndexField(pFieldType);
                      }

                      // An empty Field element reads back as an empty string, not null.
                      pField.Value = xrAdditional.ReadElementString();

                      pItem.AdditionalFields.Add(pField);
                    }
                  }
                }
              }
            }
          }
        }
      }

      return pItem;
    }
    
    /// <summary>
    /// Indented output to the given path; XmlWriter.Create creates the file or overwrites an
    /// existing one.
    /// </summary>
    public static void WriteToXml(string filePath, FulltextIndexItem pItem)
    {
      XmlWriterSettings pSettings = new XmlWriterSettings();
      pSettings.Indent = true;

      using (XmlWriter xwDocument = XmlWriter.Create(filePath, pSettings))
      {
        WriteToXml(xwDocument, pItem);
      }
    }

    /// <summary>
    /// The reader is disposed before returning. The result is null if the file holds no
    /// FulltextItem element.
    /// </summary>
    public static FulltextIndexItem ReadFromXml(string filePath)
    {
      FulltextIndexItem pItem;
      using (XmlReader xrDocument = XmlReader.Create(filePath))
      {
        pItem = ReadFromXml(xrDocument);
      }
      return pItem;
    }
  }
}
