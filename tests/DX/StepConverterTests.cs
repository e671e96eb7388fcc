/*
 * Imports a small OSEB XML document into a folder of an in-process repository and exports folders
 * back, checking objects, attributes and relationships in both directions. SetUp builds a fresh
 * repository for each test: one package, a part type with Partnumber and Material attributes, a
 * data item type, and an attach relation from part to data item, named to match the document's
 * schema and elements. The importer is told that Left-r and Right-r hold a relation's two ends.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.CoreImpl.Model.InProc;
using RaltaDor.IceNet.Domain.DX.Step.OsebExport;
using RaltaDor.IceNet.Domain.DX.Step.OsebImport;

namespace DX.Tests
{
    /// <summary>The STEP (ISO 10303-28, OSEB) converters on an in-process repository with a small Smaragd PDM model.</summary>
    public class StepConverterTests
    {
        /// <summary>
        /// Material-r points at the string value ID9, and J2attach links the part ID1 to the data
        /// item ID2. Data item ID3 is attached to nothing.
        /// </summary>
        const string Step = @"<?xml version='1.0' encoding='utf-8'?>
<iso_10303_28 representation_category='OSEB' version='TS-1'>
  <iso_10303_28_header><document_name>parts</document_name></iso_10303_28_header>
  <express_data id='DS1'>
    <osb:uos xmlns:osb='urn:iso10303-28:oseb' xmlns='urn:iso10303-28:oseb/Smaragd_pdm_schema' schema_identifier='smaragd_pdm_schema'>
      <Part x-id='ID1' Name='Bracket' Partnumber='P-100' Material-r='ID9'/>
      <Dataitem x-id='ID2' Name='Drawing'/>
      <Dataitem x-id='ID3' Name='Loose'/>
      <J2attach x-id='ID4' Left-r='ID1' Right-r='ID2'/>
      <osb:s x-id='ID9' val='Steel'/>
    </osb:uos>
  </express_data>
</iso_10303_28>";

        CInProcRepository repo;

        [SetUp]
        public void CreateModel()
        {
            repo = new CInProcRepository(true, new List<Assembly> { typeof(CInProcRepository).Assembly }, new List<IObjectImplFactory>(), null);
            IPackage pkg = repo.CreatePackage("SMARAGD_PDM_SCHEMA", "Smaragd PDM", "", "1.0");
            IObjType part = repo.CreateObjType("SMARAGD_PDM_SCHEMA.Part", "Part", "", false, pkg);
            IAttrType text = repo.CreateAttrType("SMARAGD_PDM_SCHEMA.Text", "Text", "", AttrValueType.String, "", "", pkg);
            part.CreateAttrDef("Partnumber", "Part number", "", text);
            part.CreateAttrDef("Material", "Material", "", text);
            IObjType item = repo.CreateObjType("SMARAGD_PDM_SCHEMA.DataItem", "Data item", "", false, pkg);
            // The relation allows zero to many on both ends. The part type may only be its From
            // end and the data item type only its To end.
            IRelType attach = repo.CreateRelType("SMARAGD_PDM_SCHEMA.j2Attach", "Attach", "", "", "", Cardinality.C0_n, Cardinality.C0_n, false, false, pkg);
            attach.AddObjType(part, Direction.From);
            attach.AddObjType(item, Direction.To);
        }

        [Test]
        public void StepFileIsImportedIntoFolderAndExportedAgain()
        {
            // The document is written to a temporary file and loaded back from it, and the file is
            // deleted before the import.
            string file = Path.Combine(Path.GetTempPath(), "dx-" + System.Guid.NewGuid().ToString("N") + ".stp.xml");
            File.WriteAllText(file, Step);
            var source = new XmlDocument();
            source.Load(file);
            File.Delete(file);

            var importer = new OsebToIceDataConverter(repo);
            // The schema name is read from the source and mapped to the repository package. Left-r
            // and Right-r are named as the relation's left and right references.
            importer.SetModelInfo(importer.GetSchemaNameFromOseb(source), "SMARAGD_PDM_SCHEMA", "Left-r", "Right-r");
            IFolder folder = repo.RootFolder.CreateChild("Import", "");
            Assert.IsTrue(importer.ImportData(folder, source));

            // The part takes its object name from Partnumber, P-100, not from its Name attribute.
            // Material is filled from the referenced value Steel.
            IObject bracket = folder.GetObjects().Single(o => o.ObjType.Name == "SMARAGD_PDM_SCHEMA.Part");
            Assert.AreEqual("P-100", bracket.Name);
            Assert.AreEqual("Steel", bracket.GetAttrValue("SMARAGD_PDM_SCHEMA.Part", "Material"));
            Assert.AreEqual("Drawing", bracket.GetRelationships(RelDirection.Forward).Single().GetObject(Direction.To).Name);

            var stream = new MemoryStream();
            new IceToOsebDataConverter(repo).ExportDataSmaragd(folder, "parts", "test", "ice.NET", "test", "", "", "", stream);
            var exported = new XmlDocument();
            // A leading byte order mark is trimmed after decoding so that it does not come before
            // the XML declaration when the text is parsed.
            exported.LoadXml(System.Text.Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF'));
            var ns = new XmlNamespaceManager(exported.NameTable);
            ns.AddNamespace("s", "urn:iso10303-28:oseb/Smaragd_pdm_schema");
            XmlElement exPart = (XmlElement)exported.SelectSingleNode("//s:Part", ns);
            Assert.AreEqual("Steel", exPart.GetAttribute("Material"));
            // The exported Obid is a hash sign followed by the repository id of the imported part.
            Assert.AreEqual("#" + bracket.Id, exPart.GetAttribute("Obid"));
            // The data item without a j2Attach parent is left out; the attached one and the relation are written.
            XmlElement exItem = (XmlElement)exported.SelectSingleNode("//s:Dataitem", ns);
            // Only the attached data item is written, so the document holds one Dataitem even
            // though the folder holds both.
            Assert.AreEqual(1, exported.SelectNodes("//s:Dataitem", ns).Count);
            XmlElement exRel = (XmlElement)exported.SelectSingleNode("//s:J2attach", ns);
            // The relation's ends refer to the x-ids the export gave to the part and the data
            // item.
            Assert.AreEqual(exPart.GetAttribute("x-id"), exRel.GetAttribute("Left-r"));
            Assert.AreEqual(exItem.GetAttribute("x-id"), exRel.GetAttribute("Right-r"));

            // The exported document imports again, relation included.
            IFolder again = repo.RootFolder.CreateChild("Again", "");
            importer.ImportData(again, exported);
            // Two objects come back, the part and the attached data item, because the loose data
            // item was not exported.
            Assert.AreEqual(2, again.GetObjects().Length);
            Assert.AreEqual(1, again.GetObjects().Single(o => o.Name == "P-100").GetRelationships(RelDirection.Forward).Length);
        }

        [Test]
        public void RelationToObjectOutsideTheFolderIsLeftOutOfTheExport()
        {
            IFolder folder = repo.RootFolder.CreateChild("Export", "");
            IObject bracket = repo.GetObjTypeByName("SMARAGD_PDM_SCHEMA.Part").CreateObject(folder, "Bracket", "");
            // The drawing is created in a different folder, so the relationship crosses the
            // boundary of the exported folder.
            IObject drawing = repo.GetObjTypeByName("SMARAGD_PDM_SCHEMA.DataItem").CreateObject(repo.RootFolder.CreateChild("Other", ""), "Drawing", "");
            repo.GetRelTypeByName("SMARAGD_PDM_SCHEMA.j2Attach").CreateRelationship(bracket, drawing, "");

            var stream = new MemoryStream();
            // With CreateNewIds set, the export is asked to assign new identifiers instead of
            // writing the repository ids.
            new IceToOsebDataConverter(repo) { CreateNewIds = true }.ExportDataSmaragd(folder, "parts", "test", "ice.NET", "test", "", "", "", stream);
            var exported = new XmlDocument();
            exported.LoadXml(System.Text.Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF'));
            var ns = new XmlNamespaceManager(exported.NameTable);
            ns.AddNamespace("s", "urn:iso10303-28:oseb/Smaragd_pdm_schema");
            // The part is still written, but its relation to the object outside the folder is not.
            Assert.AreEqual(1, exported.SelectNodes("//s:Part", ns).Count);
            Assert.AreEqual(0, exported.SelectNodes("//s:J2attach", ns).Count, "the relation refers to an object the document does not hold");
        }
    }
}
