using System.Collections.Generic;
using System.Reflection;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.CoreImpl.Model.InProc;

namespace InProc.Tests
{
    // The repository is built as 070's in-process factory builds it: dependencies enforced,
    // the implementation assemblies and factories, and the caller's licence info (none here).
    public class InProcRepositoryTests
    {
        private CInProcRepository repo;
        private IPackage pkg;

        [SetUp]
        public void Create()
        {
            // Dependencies enforced, this assembly as the only implementation assembly, no extra
            // factories, no licence info.
            repo = new CInProcRepository(true, new List<Assembly> { typeof(CInProcRepository).Assembly }, new List<IObjectImplFactory>(), null);
            // Every type and attribute below belongs to this package.
            pkg = repo.CreatePackage("Test", "Test", "", "1.0");
        }

        private IObjType CreateDocType(out IAttrDef title, out IAttrDef pages)
        {
            IObjType doc = repo.CreateObjType("Test.Doc", "Document", "", false, pkg);
            title = doc.CreateAttrDef("Title", "Title", "", repo.CreateAttrType("Test.Title", "Title", "", AttrValueType.String, "", "", pkg));
            pages = doc.CreateAttrDef("Pages", "Pages", "", repo.CreateAttrType("Test.Pages", "Pages", "", AttrValueType.Integer, "", "", pkg));
            return doc;
        }

        [Test]
        public void ObjectsInFolderKeepTheirAttributeValues()
        {
            IObjType doc = CreateDocType(out IAttrDef title, out IAttrDef pages);
            IFolder folder = repo.RootFolder.CreateChild("Docs", "");
            IObject obj = doc.CreateObject(folder, "Manual", "");
            obj.SetAttrValue(title, "User manual");
            // The integer attribute is given a long, and it is read back as 42L.
            obj.SetAttrValue(pages, 42L);

            IObject read = repo.GetObject(obj.Id);
            Assert.AreEqual("User manual", read.GetAttrValue(title));
            // Reading by type name and attribute name must give the same value as reading by
            // definition.
            Assert.AreEqual(42L, read.GetAttrValue("Test.Doc", "Pages"));
            Assert.AreEqual(new[] { obj }, repo.GetFolder(folder.Id).GetObjects());
        }

        [Test]
        public void RelationshipIsReadBackFromBothEnds()
        {
            IObjType doc = CreateDocType(out _, out _);
            // The same type sits at both ends, with 0..n on each side.
            IRelType contains = repo.CreateRelType("Test.Contains", "Contains", "", "", "", Cardinality.C0_n, Cardinality.C0_n, false, false, pkg);
            contains.AddObjType(doc, Direction.From);
            contains.AddObjType(doc, Direction.To);
            IObject book = doc.CreateObject(repo.RootFolder, "Book", "");
            IObject chapter = doc.CreateObject(repo.RootFolder, "Chapter", "");

            IRelationship rel = contains.CreateRelationship(book, chapter, "");

            Assert.AreEqual(new[] { rel }, book.GetRelationships(contains, RelDirection.Forward));
            // AreSame: reading the relationship back yields the very same object instances.
            Assert.AreSame(chapter, repo.GetRelationship(rel.Id).ObjectTo);
            Assert.AreSame(book, chapter.GetSingleRelationship(contains, RelDirection.Reverse).ObjectFrom);
        }

        [Test]
        public void DuplicateObjTypeNameIsRefused()
        {
            repo.CreateObjType("Test.Doc", "Document", "", false, pkg);
            // Only the name repeats; a different display name does not make it acceptable.
            ModelException e = Assert.Throws<ModelException>(() => repo.CreateObjType("Test.Doc", "Other", "", false, pkg));
            Assert.AreEqual(2402, e.ErrorCode);
        }

        [Test]
        public void AttributeOfAnotherTypeIsRefused()
        {
            CreateDocType(out IAttrDef title, out _);
            IObject note = repo.CreateObjType("Test.Note", "Note", "", false, pkg).CreateObject(repo.RootFolder, "n", "");
            // title belongs to Test.Doc, so setting it on a Test.Note object is refused.
            Assert.Throws<RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException>(() => note.SetAttrValues(new[] { new AttrValue(title, "x", true) }));
        }

        [Test]
        public void AttrDefOrderWithRepeatedDefinitionIsRefused()
        {
            IObjType doc = CreateDocType(out IAttrDef title, out IAttrDef pages);
            Assert.Throws<ModelException>(() => doc.SetAttrDefIndices(new[] { title, title }));
            // After the refusal the order is still the creation order.
            CollectionAssert.AreEqual(new[] { title, pages }, doc.GetAttrDefs(false));
        }

        [Test]
        public void RelTypeMovedToAnotherPackageIsListedThere()
        {
            IPackage other = repo.CreatePackage("Other", "Other", "", "1.0");
            IRelType refs = repo.CreateRelType("Test.Refs", "Refs", "", "", "", Cardinality.C0_n, Cardinality.C0_n, false, false, pkg);

            refs.MoveToPackage(other);

            CollectionAssert.DoesNotContain(pkg.GetRelTypes(), refs);
            CollectionAssert.Contains(other.GetRelTypes(), refs);
        }

        [Test]
        public void RegistryFindsObjectImplFactoriesInGivenAssemblies()
        {
            repo.GetImplementationReport(out IDictionary<string, IDictionary<string, string>> methods, out _);
            string annotationTypeId = repo.GetObjTypeByName("Core.Annotation").Id;
            // The factory list passed in is empty, so this implementation was found by scanning
            // the given assembly.
            Assert.AreEqual(typeof(AnnotationImplFactory).FullName, methods[annotationTypeId][typeof(IAnnotation).FullName]);
        }

        [Test]
        public void ImportedPackageMayDependOnAPackageListedAfterIt()
        {
            var model = new System.Xml.XmlDocument();
            // Test.A names Test.B before B is defined, so the import must resolve the dependency
            // after reading all packages.
            model.LoadXml("<Model><Package Name='Test.A' DisplayName='A' Version='1.0'><Dependencies><Dependency PackageRef='Test.B'/></Dependencies></Package>"
                + "<Package Name='Test.B' DisplayName='B' Version='1.0'/></Model>");
            new RaltaDor.IceNet.CoreImpl.Base.XmlModelImporter(repo).ImportModel(model.DocumentElement);
            Assert.AreEqual(new[] { repo.GetPackageByName("Test.B") }, repo.GetPackageByName("Test.A").GetDependencies());
        }
    }
}
