/*
 * Tests XML export of an in-process repository. SetUp builds a small model in which OT3 has OT1
 * and OT2 as supertypes and OT2 has OT1, with A1 declared on OT1 and A2 on OT2. Each test creates
 * objects and folders, passes them to an exporter from XmlFactory, and checks either the exception
 * raised or the XML written.
 */
using System;
using System.IO;

using NUnit.Framework;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Xml;

namespace RaltaDor.IceNet.Test.Base.Xml
{
    [TestFixture]
    public class DataExporterTest
    {
        /// <summary>
        /// Rebuilt by SetUp from a newly created repository before each test and cleared by
        /// TearDown, so objects and folders do not carry over between tests.
        /// </summary>
        private IRepository m_pRepository;

        [SetUp]
        protected void SetUp()
        {
            IceNetSdk.GetInProcRepositoryFactory();
            m_pRepository = IceNetSdk.GetInProcRepositoryFactory().CreateRepository();

            IPackage p = m_pRepository.CreatePackage("P", "P", "", "1.0.0.0");

            IAttrType at1 = m_pRepository.CreateAttrType("P.AT1", "AT1", "", AttrValueType.String, "", "", p);
            IAttrType at2 = m_pRepository.CreateAttrType("P.AT2", "AT2", "", AttrValueType.DateTime, "", "", p);

            IObjType ot1 = m_pRepository.CreateObjType("P.OT1", "OT1", "", false, p);
            IObjType ot2 = m_pRepository.CreateObjType("P.OT2", "OT2", "", false, p);
            IObjType ot3 = m_pRepository.CreateObjType("P.OT3", "OT3", "", false, p);

            ot2.AddSupertype(ot1);
            ot3.AddSupertype(ot1);
            ot3.AddSupertype(ot2);

            // A1 and A2 are declared on different types, so an OT3 object inherits both through
            // its supertypes.
            ot1.CreateAttrDef("A1", "A1", "", at1);
            ot2.CreateAttrDef("A2", "A2", "", at2);
        }

        [TearDown]
        protected void TearDown()
        {
            m_pRepository = null;
        }

        [Test]
        [Description("XML export fails because of an exception thrown in the WritingObject event. The exception should identify the corrupt object.")]
        public void ExportWithFailureTest()
        {
            IObject pObject = m_pRepository.GetObjTypeByName("P.OT3").CreateObject(
                m_pRepository.RootFolder, "O1", "");

            // The first argument names the type that declares the attribute: OT3 gets A1 from OT1
            // and A2 from OT2.
            pObject.SetAttrValue("P.OT1", "A1", "Some value");
            pObject.SetAttrValue("P.OT2", "A2", DateTime.UtcNow);

            var pXmlExporter = XmlFactory.CreateDataExporter(m_pRepository);
            pXmlExporter.Objects.Add(pObject);
            // The handler throws for every object written. Assert.Throws below passes only if
            // Export raises an IceNetXmlException of exactly that type instead of letting the
            // ApplicationException escape.
            pXmlExporter.WritingObject += delegate(object sender, WriteObjectEventArgs e)
                {
                    throw new ApplicationException("Wacky object " + e.Object.Name + ".");
                };

            IceNetXmlException pException = Assert.Throws<IceNetXmlException>(delegate
                {
                    using (var pWriter = System.Xml.XmlWriter.Create(Console.Out, new System.Xml.XmlWriterSettings()
                            { Indent = true, NewLineChars = "\n" }))
                    {
                        pXmlExporter.Export(pWriter);
                    }
                });
        }

        [Test]
        [Description("An object both listed and in an exported folder, or a folder exported itself and through its parent with its objects, is written once.")]
        public void ObjectInListAndFoldersWrittenOnceTest()
        {
            IObjType ot1 = m_pRepository.GetObjTypeByName("P.OT1");
            IFolder pFolder = m_pRepository.RootFolder.CreateChild("F", "");
            IFolder pChild = pFolder.CreateChild("C", "");
            IObject pListed = ot1.CreateObject(pFolder, "O1", "");
            IObject pNested = ot1.CreateObject(pChild, "O2", "");

            var pXmlExporter = XmlFactory.CreateDataExporter(m_pRepository);
            // O1 is listed and also sits in F. O2 is reached only through C, which is listed
            // itself and also reached from F because Recursive is set. So each of them has two
            // routes into the output.
            pXmlExporter.Objects.Add(pListed);
            pXmlExporter.Folders.Add(pFolder);
            pXmlExporter.Folders.Add(pChild);
            pXmlExporter.Recursive = true;
            var pText = new StringWriter();
            using (var pWriter = System.Xml.XmlWriter.Create(pText))
                pXmlExporter.Export(pWriter);

            var pXml = new System.Xml.XmlDocument();
            pXml.LoadXml(pText.ToString());
            // The XPath selects elements by Id, so a count of 1 shows that each object, and folder
            // C, was written exactly once.
            Assert.AreEqual(1, pXml.SelectNodes("/Data/Objects/Object[@Id='" + pListed.Id + "']").Count);
            Assert.AreEqual(1, pXml.SelectNodes("/Data/Objects/Object[@Id='" + pNested.Id + "']").Count);
            Assert.AreEqual(1, pXml.SelectNodes("/Data/Folders/Folder[@Id='" + pChild.Id + "']").Count);
        }
    }
}
