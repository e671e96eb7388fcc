using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using NUnit.Framework;
using Engine = RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes;

namespace Fulltext.Tests
{
    /// <summary>Index items written by a non-indented XmlWriter (elements follow each other directly) and read back.</summary>
    public class FulltextIndexItemXmlTests
    {
        static string Write(System.Action<XmlWriter> write)
        {
            var sb = new StringBuilder();
            // The writer must be disposed, which flushes it, before the text is read.
            using (XmlWriter xw = XmlWriter.Create(sb)) write(xw);
            return sb.ToString();
        }

        [Test]
        public void EngineItemKeepsEveryAdditionalField()
        {
            var item = new Engine.FulltextIndexItem { ObjectId = "1", ObjectName = "pump", AuthorizationPath = new List<Engine.FulltextAuthorizationStep>() };
            // Three fields, not one: the read-back must keep every sibling and its order, although
            // the elements follow each other directly.
            item.AdditionalFields.Add(new Engine.FulltextIndexField("Core.Part", "Material") { Value = "steel" });
            item.AdditionalFields.Add(new Engine.FulltextIndexField("Core.Part", "Maker") { Value = "acme" });
            item.AdditionalFields.Add(new Engine.FulltextIndexField("Core.Part", "Colour") { Value = "red" });

            string xml = Write(xw => Engine.FulltextIndexItem.WriteToXml(xw, item));
            var read = Engine.FulltextIndexItem.ReadFromXml(XmlReader.Create(new StringReader(xml)));

            CollectionAssert.AreEqual(new[] { "steel", "acme", "red" }, read.AdditionalFields.ConvertAll(f => f.Value));
        }
    }
}
