/*
 * A queued indexing task and its XML form in a queue file. A task names a task type, an item type,
 * an object ID and a file version (-1 by default), plus authorization settings, extra text and
 * extra fields. The path-based WriteToXml writes every task under a <FulltextTasks Version="5">
 * root through the per-task writer. The path-based ReadFromXml checks that root and version, then
 * passes each <FulltextTask> subtree to the XmlReader overload. Writer and reader must use the
 * same element and attribute names, enum spellings and number formats, or tasks will not survive a
 * round trip.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes
{
    public class FulltextIndexTask
    {
        /// <summary>
        /// Defaults to an Update task for an Object with an empty ID and version -1. The lists
        /// start empty rather than null, so WriteToXml can read their Count directly.
        /// AuthorizationTarget keeps its enum default and AdditionalText stays null.
        /// </summary>
        public FulltextIndexTask()
        {
            TaskType = FulltextIndexTaskType.Update;
            ItemType = FulltextIndexItemType.Object;
            ObjectId = "";
            FileVersion = -1;
            AdditionalFields = new List<FulltextIndexField>();
            AuthorizationPath = new List<FulltextAuthorizationStep>();
            AuthorizationProfiles = new List<string>();
        }

        /// <summary>
        /// The lists are initialised here as well, since ReadFromXml adds to them straight after
        /// calling this constructor.
        /// </summary>
        public FulltextIndexTask(FulltextIndexTaskType taskType, FulltextIndexItemType itemType, string objectId, long fileVersion = -1)
        {
            TaskType = taskType;
            ItemType = itemType;
            ObjectId = objectId;
            FileVersion = fileVersion;

            AdditionalFields = new List<FulltextIndexField>();
            AuthorizationPath = new List<FulltextAuthorizationStep>();
            AuthorizationProfiles = new List<string>();
        }

        public FulltextIndexTaskType TaskType { get; set; }
        public FulltextIndexItemType ItemType { get; set; }
        public string ObjectId { get; set; }
        public long FileVersion { get; set; }

        public FulltextAuthorizationTarget AuthorizationTarget { get; set; }
        public List<FulltextAuthorizationStep> AuthorizationPath { get; set; }
        public List<string> AuthorizationProfiles { get; set; }

        public string AdditionalText { get; set; }
        public List<FulltextIndexField> AdditionalFields { get; set; }

        /// <summary>
        /// Enum values are written with ToString and numbers with the invariant culture, which is
        /// the form ReadFromXml parses back. The Authorization element is always written, even when
        /// both of its lists are empty.
        /// </summary>
        public static void WriteToXml(XmlWriter xwDocument, FulltextIndexTask task)
        {
            xwDocument.WriteStartElement("FulltextTask");
                xwDocument.WriteAttributeString("Version", "5");
                xwDocument.WriteAttributeString("TaskType", task.TaskType.ToString());
                xwDocument.WriteAttributeString("ItemType", task.ItemType.ToString());
                xwDocument.WriteAttributeString("ObjectId", task.ObjectId);
                // Invariant culture keeps the version as plain digits whatever the current
                // culture, which matches Int64.Parse in the reader.
                xwDocument.WriteAttributeString("FileVersion", task.FileVersion.ToString(System.Globalization.CultureInfo.InvariantCulture));

                xwDocument.WriteStartElement("Authorization");
                    xwDocument.WriteAttributeString("AuthorizationTarget", task.AuthorizationTarget.ToString());
                    
                    // An empty list writes no element, and the reader then leaves the list empty.
                    if (task.AuthorizationPath.Count > 0)
                    {
                        xwDocument.WriteStartElement("AuthorizationPath");
                        foreach (FulltextAuthorizationStep step in task.AuthorizationPath)
                        {
                            xwDocument.WriteStartElement("AuthorizationStep");
                            xwDocument.WriteAttributeString("RelTypeName", step.RelTypeName);
                            xwDocument.WriteAttributeString("RelDirection", step.Direction.ToString());
                            xwDocument.WriteEndElement();
                        }
                        xwDocument.WriteEndElement();
                    }

                    if (task.AuthorizationProfiles.Count > 0)
                    {
                        xwDocument.WriteStartElement("AuthorizationProfiles");
                        foreach (var profile in task.AuthorizationProfiles)
                        {
                            xwDocument.WriteStartElement("AuthorizationProfile");
                            xwDocument.WriteAttributeString("Name", profile);
                            xwDocument.WriteEndElement();
                        }
                        xwDocument.WriteEndElement();
                    }
                xwDocument.WriteEndElement();

                // A null or empty AdditionalText is omitted, so an empty string comes back as null
                // after a round trip.
                if (!string.IsNullOrEmpty(task.AdditionalText))
                {
                    xwDocument.WriteElementString("AdditionalText", task.AdditionalText);
                }

                if (task.AdditionalFields.Count > 0)
                {
                    xwDocument.WriteStartElement("AdditionalFields");
                    foreach (var field in task.AdditionalFields)
                    {
                        xwDocument.WriteStartElement("Field");
                        xwDocument.WriteAttributeString("Type", field.FieldType.ToString());
                        // Only attribute-type fields carry the attribute definition names. The
                        // reader rebuilds other fields from their type alone.
                        if (field.FieldType == FulltextIndexFieldType.Attribute)
                        {
                            xwDocument.WriteAttributeString("AttrDefDeclTypeName", field.AttrDefDeclTypeName);
                            xwDocument.WriteAttributeString("AttrDefName", field.AttrDefName);
                        }
                        xwDocument.WriteEndElement();
                    }
                    xwDocument.WriteEndElement();
                }
            xwDocument.WriteEndElement();
        }

        /// <summary>
        /// Reads forward to the first FulltextTask start element, builds the task from its
        /// attributes, then walks its children. Throws ApplicationException if no FulltextTask
        /// element is found.
        /// </summary>
        public static FulltextIndexTask ReadFromXml(XmlReader xrDocument)
        {
            while (xrDocument.Read())
            {
                if (xrDocument.IsStartElement("FulltextTask"))
                {
                    var strVersion = xrDocument["Version"];
                    var taskType = xrDocument["TaskType"].ParseEnum<FulltextIndexTaskType>();
                    var itemType = xrDocument["ItemType"].ParseEnum<FulltextIndexItemType>();
                    var objectId = xrDocument["ObjectId"];
                    // Int64.Parse throws if FileVersion is missing or not an integer.
                    var fileVersion = Int64.Parse(xrDocument["FileVersion"], System.Globalization.CultureInfo.InvariantCulture);

                    var pTask = new FulltextIndexTask(taskType, itemType, objectId, fileVersion);

                    // ReadSubtree keeps the child loop inside this element, so it cannot run on
                    // into a following task.
                    using (var subreader = xrDocument.ReadSubtree())
                    {
                        while (subreader.Read())
                        {
                            if (subreader.IsStartElement("Authorization"))
                            { 
                                // When the attribute is missing, AuthorizationTarget keeps its
                                // enum default.
                                if (subreader["AuthorizationTarget"] != null)
                                {
                                    pTask.AuthorizationTarget = xrDocument["AuthorizationTarget"].ParseEnum<FulltextAuthorizationTarget>();
                                }

                                using (var advSubreader = subreader.ReadSubtree())
                                {
                                    while (advSubreader.Read())
                                    {
                                        // AuthorizationStep elements are read in document order,
                                        // so the path keeps the order it was written in.
                                        if (advSubreader.IsStartElement("AuthorizationPath"))
                                        {
                                            using (var pathReader = advSubreader.ReadSubtree())
                                            {
                                                while (pathReader.Read())
                                                {
                                                    if (pathReader.IsStartElement("AuthorizationStep"))
                                                    {
                                                        // Enum.Parse is case-sensitive here and throws on an
                                                        // unknown direction name.
                                                        pTask.AuthorizationPath.Add( new FulltextAuthorizationStep( pathReader.GetAttribute("RelTypeName"), (RelDirection)Enum.Parse(typeof(RelDirection), pathReader.GetAttribute("RelDirection"))));
                                                    }
                                                }
                                            }
                                        }

                                        if (advSubreader.IsStartElement("AuthorizationProfiles"))
                                        {
                                            using (var pathReader = advSubreader.ReadSubtree())
                                            {
                                                while (pathReader.Read())
                                                {
                                                    if (pathReader.IsStartElement("AuthorizationProfile"))
                                                    {
                                                        pTask.AuthorizationProfiles.Add(pathReader.GetAttribute("Name"));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                continue;
                            }
                            else if (subreader.IsStartElement("AdditionalText"))
                            {
                                // ReadString returns the element's text content.
                                pTask.AdditionalText = subreader.ReadString();
                            }
                            else if (subreader.IsStartElement("AdditionalFields"))
                            {
                                using (var advSubreader = subreader.ReadSubtree())
                                {
                                    while (advSubreader.Read())
                                    {
                                        // An Attribute field is rebuilt from its two definition
                                        // names, and any other type from the type alone.
                                        if (advSubreader.IsStartElement("Field"))
                                        {
                                            var fieldType = advSubreader["Type"].ParseEnum<FulltextIndexFieldType>();
                                            pTask.AdditionalFields.Add(fieldType == FulltextIndexFieldType.Attribute ?
                                                                       new FulltextIndexField(advSubreader["AttrDefDeclTypeName"], advSubreader["AttrDefName"]) :
                                                                       new FulltextIndexField(fieldType));
                                        }
                                    }
                                }
                            }
                        }
                    }

                    return pTask;
                }
            }

            throw new ApplicationException("Invalid queue task file.");
        }

        /// <summary>
        /// XmlWriter.Create with a path overwrites any existing file. An empty task list writes
        /// only the root element.
        /// </summary>
        public static void WriteToXml(string queueFilePath, List<FulltextIndexTask> ltTasks)
        {
            var xwSettings = new XmlWriterSettings();
            xwSettings.Indent = true;
            using (var xwDocument = XmlWriter.Create(queueFilePath, xwSettings))
            {
                xwDocument.WriteStartElement("FulltextTasks");
                xwDocument.WriteAttributeString("Version", "5");

                foreach (var pTask in ltTasks)
                {
                    WriteToXml(xwDocument, pTask);
                }

                xwDocument.WriteEndElement();
            }
        }

        /// <summary>
        /// MoveToContent skips the XML declaration to reach the root element. The loop then moves
        /// forward with Read, and each FulltextTask is consumed through its own subtree reader;
        /// disposing that reader leaves the parent on the task's end tag, so the next Read moves on
        /// to the following node.
        /// </summary>
        public static List<FulltextIndexTask> ReadFromXml(string queueFilePath)
        {
            var ltTasks = new List<FulltextIndexTask>();

            using (var xrDocument = XmlReader.Create(queueFilePath))
            {
                xrDocument.MoveToContent();

                if (!xrDocument.IsStartElement("FulltextTasks"))
                    throw new ApplicationException("Wrong document element. Expected: <FulltextTasks>.");

                var strVersion = xrDocument["Version"];
                // Only queue files with version "5" are accepted; a missing or different version
                // throws.
                if (strVersion==null || strVersion!="5")
                    throw new ApplicationException("Wrong <FulltextTasks> version. Expected: [5].");

                do
                {
                    if (xrDocument.IsStartElement("FulltextTask"))
                    {
                        using (var subreader = xrDocument.ReadSubtree())
                        {
                            ltTasks.Add(ReadFromXml(subreader));
                        }
                    }
                } while (xrDocument.Read());
            }

            return ltTasks;
        }
    }
}
