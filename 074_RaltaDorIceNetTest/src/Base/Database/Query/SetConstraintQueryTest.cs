/*
 * Tests find queries whose constraints compare a field against a set of values, using the same CAD
 * model and data import as the symbol tests, redone before every test. Constraints name a
 * parameter through Parameter0Name, and the matching FindConstraintValue added to the query
 * parameters must carry that same name. Queries come from three sources: a specification built in
 * code, generated query classes whose precompiled SQL is dropped first, and specifications parsed
 * from XML strings. Most tests only print rows and pass when nothing throws;
 * GeneratedTypeNameSetTest asserts a count. The XML tests cover nested subqueries, empty sets and
 * a set of ten thousand ids.
 */
using NUnit.Framework;
using System;
using System.Globalization;
using System.Linq;
using RaltaDor.IceNet.Test.Base.Database;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
    /// <summary>
    /// Test the execution and compilation of queries that contain symbols.
    /// </summary>
    [TestFixture]
	[Category("Database")]
    public class SetConstraintQueryTest : DatabaseTestBase
    {
        public SetConstraintQueryTest() : base(new string[] {"RaltaDor.IceNet.Domain"}) { }

        #region Init Test Database
		[SetUp]
		protected void SetUp()
		{
            Repository.ExecuteTransaction(InitIceNet);
		}

        private void InitIceNet()
        {
            ImportModel(GetType().Assembly, typeof(SetConstraintQueryTest).Namespace + ".Test.CAD.icemodel");
            // The imported object is not kept; tests find objects by name or by query instead.
            ImportData(GetType().Assembly, typeof(SetConstraintQueryTest).Namespace + ".Test.CAD.icedata");
        }
        #endregion

        [Test]
        public void NameSetTest()
        {
            FindQuerySpecification query = IceNetSdk.CreateFindQuerySpecification();
            query.IsPaged = false;
            query.IsCount = false;
            // Global range does not depend on a start folder, although FolderId is still set on
            // the parameters below.
            query.Range = FindRange.Global;      //All folders
            query.ObjTypeName = "Test.CAD.CADMaster";
            query.IsExactType = false;
            // Fields are added empty and then filled through the list index, so each index must
            // match the order of the Add calls; the two fields give the id and name columns.
            query.Fields.Add(new FindField());            //Return masters
            query.Fields[0].Name = "RecordId";
            query.Fields[0].ItemType = FindItemType.Object;
            query.Fields[0].FieldType = FindFieldType.Id;
            query.Fields.Add(new FindField());            //Return masters
            query.Fields[1].Name = "RecordName";
            query.Fields[1].ItemType = FindItemType.Object;
            query.Fields[1].FieldType = FindFieldType.Name;
            // Four InSet constraints follow, on name, type name, creator and folder id, each bound
            // by Parameter0Name to a set value supplied after compilation.
            query.Constraints.Add(new FindConstraint());
            query.Constraints[0].ConstraintType = FindConstraintType.InSet;
            query.Constraints[0].ItemType = FindItemType.Object;
            query.Constraints[0].FieldType = FindFieldType.Name;
            query.Constraints[0].Parameter0Name = "NameSet";
            query.Constraints.Add(new FindConstraint());
            query.Constraints[1].ConstraintType = FindConstraintType.InSet;
            query.Constraints[1].ItemType = FindItemType.Object;
            query.Constraints[1].FieldType = FindFieldType.TypeName;
            query.Constraints[1].Parameter0Name = "TypeNameSet";
            query.Constraints.Add(new FindConstraint());
            query.Constraints[2].ConstraintType = FindConstraintType.InSet;
            query.Constraints[2].ItemType = FindItemType.Object;
            query.Constraints[2].FieldType = FindFieldType.CreatedBy;
            query.Constraints[2].Parameter0Name = "CreatedBySet";
            query.Constraints.Add(new FindConstraint());
            query.Constraints[3].ConstraintType = FindConstraintType.InSet;
            query.Constraints[3].ItemType = FindItemType.Object;
            query.Constraints[3].FieldType = FindFieldType.FolderId;
            query.Constraints[3].Parameter0Name = "FolderIdSet";

            // The specification is compiled once here, and the compiled form rather than the
            // specification is what gets executed below.
            ICompiledQuery queryComp = Repository.CompileQuery(query);
            FindQueryParameters parameters = (FindQueryParameters)query.GetParameters();
            // MaxResults and PagingOffset are set even though IsPaged and IsCount are false above.
            parameters.MaxResults = 0;
            parameters.PagingOffset = 1;
            parameters.FolderId = Repository.RootFolder.Id;
            // Each constraint value's name repeats a Parameter0Name from the constraints above,
            // for example "NameSet" carries the two names "M1" and "M3".
            parameters.ConstraintValues.Add(new FindConstraintValue("NameSet", new[] { "M1", "M3" }));
            parameters.ConstraintValues.Add(new FindConstraintValue("TypeNameSet", new[] { "Test.CAD.AssemblyMaster", "Test.CAD.ComponentMaster" }));
            parameters.ConstraintValues.Add(new FindConstraintValue("CreatedBySet", new[] { "Administrator", "Some other user" }));
            parameters.ConstraintValues.Add(new FindConstraintValue("FolderIdSet", new[] { "0", "1", "2", "3", "4", "5" }));
            DbTable resultTable = (DbTable)Repository.ExecuteQuery(queryComp, parameters);
            DatabaseUtils.PrintResultSet(Console.Out, resultTable);
        }

        [Test]
        public void GeneratedNameSetTest()
        {
            //Force recompile
            DropPrecompiledSql<AllMastersWithNameSetQuery>();

            AllMastersWithNameSetQuery query = new AllMastersWithNameSetQuery(Repository);
            // Arguments are a name set, a type-name set, a folder-id set and -1; no assertion
            // follows, so only exceptions fail this test.
            AllMastersWithNameSetQueryResult[] result = query.Execute(new[] { "M1", "M3" }, new[] {"Test.CAD.AssemblyMaster", "Test.CAD.ComponentMaster"},
                                                                      new[] { "0", "1", "2", "3", "4", "5", "6", "7" }, -1);
            foreach (AllMastersWithNameSetQueryResult item in result)
            {
                OutputText.WriteLine(item.MasterId + "|" + item.MasterName + "|" + item.MasterType);
            }
        }

        [Test]
        public void GeneratedTypeNameSetTest()
        {
            //Force recompile
            DropPrecompiledSql<ComponentsOfTypeSetQuery>();

            // Searches every object of the root type, subtypes included, across all folders and
            // takes the one named "A1"; if none exists, Array.Find returns null and reading Id
            // throws.
            string f1Id = Array.Find(ModelUtils.GetObjectsOfType(Repository, Repository.RootObjType, true, FindRange.Global, null),
                                   obj => obj.Name == "A1").Id;

            //Beginstuecke generischer Fuegebaugruppenmaster.
            ComponentsOfTypeSetQuery query = new ComponentsOfTypeSetQuery(Repository);
            // Passes two type names as one set, instead of the single type id that
            // ComponentsOfTypeQuery takes.
            ComponentsOfTypeSetQueryResult[] result1 = query.Execute(f1Id, new[] { "Test.CAD.AssemblyMaster", "Test.CAD.ComponentMaster" }, -1);
            foreach (ComponentsOfTypeSetQueryResult item in result1)
            {
                OutputText.WriteLine(item.ComponentId + "|" + item.ComponentName + "|" + item.ComponentType);
            }
            // A1's structure holds the assembly master M2 and the component master M3.
            Assert.AreEqual(2, result1.Length, "Two result records.");
        }

        [Test]
        public void SubqueryTest()
        {
            //Revisions of masters in folder
            FindQuerySpecification findRevisionsOfMasters = DatabaseUtils.GetFindQuerySpecification(
                @"<FindQuery Name='AllRevisions' ObjTypeName='Test.CAD.AssemblyRevision' IsExactType='false' Range='FolderTree'>
			        <Constraint ItemType='Object' FieldType='Id' ConstraintType='In' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Reverse'>
                        <FindQuery Name='AllMasters' ObjTypeName='Test.CAD.AssemblyMaster' IsExactType='false' Range='Global'>
                            <Constraint Parameter0Name='FolderIds' ItemType='Object' FieldType='FolderId' ConstraintType='InSet' />
        			        <Field Name='MasterId'  ItemType='Object' FieldType='Id' />
                        </FindQuery>
                    </Constraint>
			        <Field Name='RevisionId' ItemType='Object' FieldType='Id' />
			        <Field Name='Revision'   ItemType='Object' FieldType='Name' />
			        <Field Name='Master'	 ItemType='Object' FieldType='Name' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Reverse' />
		        </FindQuery>");

            FindQueryParameters findRevisionsOfMastersParameters = (FindQueryParameters)findRevisionsOfMasters.GetParameters();
            // The outer query uses FolderTree range, so it needs a start folder; the root folder
            // is given.
            findRevisionsOfMastersParameters.FolderId = Repository.RootFolder.Id;
            // Subquery parameters are looked up by the inner FindQuery's Name attribute, so
            // "AllMasters" here must equal that attribute.
            FindQueryParameters findMastersParameters = (FindQueryParameters)findRevisionsOfMastersParameters.SubqueryParameters["AllMasters"];
            // The folder-id set belongs to the subquery's own parameters, because its FolderIds
            // constraint is declared inside the inner query.
            findMastersParameters.ConstraintValues.Add(new FindConstraintValue("FolderIds", new[] { "0", "1", "2", "3", "4", "5", "6", "7" }));

            //Explicit find query
            DbTable resultTable = (DbTable)Repository.ExecuteQuery(findRevisionsOfMasters, findRevisionsOfMastersParameters);
            // Column order follows the Field elements: row[0] is RevisionId, row[1] is Revision
            // and row[2] is the master name reached by the reverse step.
            foreach (DbTableRow row in resultTable.Rows)
            { OutputText.WriteLine(row[0] + " | " + row[1] + " | " + row[2]); }
        }

        [Test]
        public void EmptyInSetParamTest()
        {
            FindQuerySpecification findRevisionsOfMasters = DatabaseUtils.GetFindQuerySpecification(
                @"<FindQuery Name='AllMasters' ObjTypeName='Test.CAD.AssemblyMaster' IsExactType='false' Range='Global'>
                    <Constraint Parameter0Name='FolderIds' ItemType='Object' FieldType='FolderId' ConstraintType='InSet' />
        			<Field Name='MasterId'  ItemType='Object' FieldType='Id' />
                </FindQuery>");
            FindQueryParameters parameters = (FindQueryParameters)findRevisionsOfMasters.GetParameters();
            // An empty array is bound to an InSet constraint on FolderId; nothing is asserted, so
            // the test checks only that the query runs without throwing.
            parameters.ConstraintValues.Add(new FindConstraintValue("FolderIds", new string[0]));
            DbTable resultTable = (DbTable)Repository.ExecuteQuery(findRevisionsOfMasters, parameters);
            foreach (DbTableRow row in resultTable.Rows)
            { OutputText.WriteLine(row[0]); }
        }

        [Test]
        public void EmptyInSetStringParamTest()
        {
            FindQuerySpecification findRevisionsOfMasters = DatabaseUtils.GetFindQuerySpecification(
                @"<FindQuery Name='AllMasters' ObjTypeName='Test.CAD.AssemblyMaster' IsExactType='false' Range='Global'>
                    <Constraint Parameter0Name='Names' ItemType='Object' FieldType='Name' ConstraintType='InSet' />
        			<Field Name='MasterId'  ItemType='Object' FieldType='Id' />
                </FindQuery>");
            FindQueryParameters parameters = (FindQueryParameters)findRevisionsOfMasters.GetParameters();
            // Same empty-set case, but on the Name field, so the set holds string values rather
            // than folder ids.
            parameters.ConstraintValues.Add(new FindConstraintValue("Names", new string[0]));
            DbTable resultTable = (DbTable)Repository.ExecuteQuery(findRevisionsOfMasters, parameters);
            foreach (DbTableRow row in resultTable.Rows)
            { OutputText.WriteLine(row[0]); }
        }

        [Test]
        public void MassiveIdSetTest()
        {
            FindQuerySpecification findRevisions = DatabaseUtils.GetFindQuerySpecification(
                @"<FindQuery Name='AllRevisions' ObjTypeName='Test.CAD.AssemblyRevision' IsExactType='false' Range='Global'>
			        <Constraint Parameter0Name='ObjectIds' ItemType='Object' FieldType='Id' ConstraintType='InSet' />
			        <Field Name='RevisionId' ItemType='Object' FieldType='Id' />
			        <Field Name='Revision'   ItemType='Object' FieldType='Name' />
			        <Field Name='Master'	 ItemType='Object' FieldType='Name' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Reverse' />
		        </FindQuery>");
            FindQueryParameters parameters = (FindQueryParameters)findRevisions.GetParameters();
            // Builds ten thousand ids as strings "0" through "9999", formatted with the invariant
            // culture so they have no culture-dependent formatting.
            parameters.ConstraintValues.Add(new FindConstraintValue("ObjectIds", Enumerable.Range(0, 10000).Select(id => id.ToString(CultureInfo.InvariantCulture)).ToArray()));
            
            //Explicit find query
            DbTable resultTable = (DbTable)Repository.ExecuteQuery(findRevisions, parameters);
            // The same specification and parameters are executed three times in a row, and only
            // the last result table is kept and printed.
            resultTable = (DbTable)Repository.ExecuteQuery(findRevisions, parameters);
            resultTable = (DbTable)Repository.ExecuteQuery(findRevisions, parameters);
            foreach (DbTableRow row in resultTable.Rows)
            { OutputText.WriteLine(row[0] + " | " + row[1] + " | " + row[2]); }
        }
	}
}
