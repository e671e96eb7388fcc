/*
 * Pairs a fulltext item with the kind of index operation to perform on it, and stores the pair as
 * a "FulltextTask" XML element that wraps the item's own FulltextItem element. Task file names
 * come from the item's file name with the extension swapped. Reading finds the task element,
 * parses its type, and hands the same reader to FulltextIndexItem.ReadFromXml.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Sdk.Exceptions;

namespace RaltaDor.IceNet.Domain.FullText.Interface
{
    public class FulltextIndexTask
    {
        #region properties

        public TaskType Type { get; set; }
        public FulltextIndexItem Item { get; set; }

        #endregion

        public FulltextIndexTask(TaskType type, FulltextIndexItem item)
        {
            Type = type;
            Item = item;
        }

        public static String GenerateFilename(FulltextIndexTask pItem)
        {
            // Every ".icetfitem" in the item's name is replaced; for example "A1_2.icetfitem"
            // becomes "A1_2.icefttask".
            return FulltextIndexItem.GenerateFilename(pItem.Item).Replace(".icetfitem", ".icefttask");
        }

        public static void WriteToXml(XmlWriter xwDocument, FulltextIndexTask task)
        {
            xwDocument.WriteStartElement("FulltextTask");
            xwDocument.WriteAttributeString("Version", "4");
            xwDocument.WriteAttributeString("TaskType", task.Type.ToString());
            // A null item writes no FulltextItem child, and reading such a task yields a null
            // Item.
            if (task.Item != null)
            {
                FulltextIndexItem.WriteToXml(xwDocument, task.Item);
            }

            xwDocument.WriteEndElement();
        }

        public static FulltextIndexTask ReadFromXml(XmlReader xrDocument)
        {
            while (xrDocument.Read())
            {
                if (xrDocument.IsStartElement("FulltextTask"))
                {
                    var version = xrDocument["Version"];
                    // The type is parsed from the name that ToString wrote, and Enum.Parse throws
                    // on a missing or unknown name.
                    var type = (TaskType)Enum.Parse(typeof(TaskType), xrDocument["TaskType"]);
                    // Continues on the same reader from the task element, so the item reader finds
                    // the nested FulltextItem.
                    FulltextIndexItem item = FulltextIndexItem.ReadFromXml(xrDocument);
                    return new FulltextIndexTask(type, item);
                }
            }
            // Thrown when the reader contains no FulltextTask element.
            throw new Exception("Wrong Queue Task file!");
        }

        public static void WriteToXml(String queueFilePath, FulltextIndexTask task)
        {
            var xwSettings = new XmlWriterSettings { Indent = true };
            using (var xwDocument = XmlWriter.Create(queueFilePath, xwSettings))
            {
                WriteToXml(xwDocument, task);
            }
        }

        public static FulltextIndexTask ReadFromXml(String queueFilePath)
        {
            using (var xrDocument = XmlReader.Create(queueFilePath))
            {
                return ReadFromXml(xrDocument);
            }
        }
        public enum TaskType
        {
            Add,
            Update,
            Delete,
            DeleteVersion
        }
    }
}
