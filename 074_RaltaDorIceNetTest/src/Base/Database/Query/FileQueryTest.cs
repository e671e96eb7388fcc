/*
 * Exercises file-content queries against a repository that is seeded before each test with a CAD
 * model, its data and six content writes to the file objects keyed A1, A2 and A3. Each test builds
 * a find or expand query from inline XML through DatabaseUtils, fills in the parameter object
 * returned by the specification, runs it through Repository.ExecuteQuery and prints the result
 * table. One test runs the same expansion through a ComponentFilesQuery builder instead. The tests
 * assert nothing, so each passes as long as parsing and execution do not throw. Constraint
 * parameter names in the XML must match the names of the constraint values added in code.
 */
using System;
using System.Collections.Generic;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
    /// <summary>
    /// Belongs to the Database category; Repository, ImportModel, ImportData, DropPrecompiledSql
    /// and OutputText all come from DatabaseTestBase.
    /// </summary>
    [TestFixture]
    [Category("Database")]
    public class FileQueryTest : DatabaseTestBase
    {
        public FileQueryTest() 
            : base(new[] { "RaltaDor.IceNet.Domain" })
        {

        }

        /// <summary>
        /// NUnit runs this before every test, so each query sees the imported model, the imported
        /// data and the content written below.
        /// </summary>
        [SetUp]
        protected void SetUp()
        {
            // ASCII gives one byte per character, so this content is 9 bytes long.
            byte[] storageData1 = System.Text.Encoding.ASCII.GetBytes("some data");
            // This one is 19 bytes long. The 9 versus 19 split is what the SmallerThan constraint
            // of 10 in the constraint tests separates: 9 < 10 passes and 19 does not.
            byte[] storageData2 = System.Text.Encoding.ASCII.GetBytes("some very long data");

            // All imports and writes share one transaction. The order matters: the keyed lookups
            // below need the imported data, and the result of GetByKey is used without a null
            // check, so a missing key throws here.
            this.Repository.ExecuteTransaction(delegate
            {
                // The model is imported before the data that uses its types.
                this.ImportModel(this.GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.Test.CAD.icemodel");
                this.ImportData(this.GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.Test.CAD.icedata");

                // Writes three contents to A1 (9, 9 and 19 bytes), two to A2 (9 bytes each) and
                // one to A3 (19 bytes), all into the vault named System.Database. The
                // vault-constraint tests look up that same name, so changing it here means
                // changing it there too.
                Repository.GetByKey<RaltaDor.IceNet.Core.Model.File.IFile>("A1").WriteContent(true, "", "System.Database", "a1-1.CATProduct", storageData1);
                Repository.GetByKey<RaltaDor.IceNet.Core.Model.File.IFile>("A1").WriteContent(true, "", "System.Database", "a1-2.CATProduct", storageData1);
                Repository.GetByKey<RaltaDor.IceNet.Core.Model.File.IFile>("A1").WriteContent(true, "", "System.Database", "a1-3.CATProduct", storageData2);
                Repository.GetByKey<RaltaDor.IceNet.Core.Model.File.IFile>("A2").WriteContent(true, "", "System.Database", "a2-1.CATProduct", storageData1);
                Repository.GetByKey<RaltaDor.IceNet.Core.Model.File.IFile>("A2").WriteContent(true, "", "System.Database", "a2-2.CATProduct", storageData1);
                Repository.GetByKey<RaltaDor.IceNet.Core.Model.File.IFile>("A3").WriteContent(true, "", "System.Database", "a3-1.CATProduct", storageData2);
            });
         }

        [Test]
        public void FindAllFilesTest()
        {
            // Searches every Core.File object across the global range and returns id, name, file
            // version and content id, size and hash. SortPriority='1' orders the rows by content
            // size.
            var findQuerySpec = DatabaseUtils.GetFindQuerySpecification(@"<FindQuery Name='AllRevisions' ObjTypeName='Core.File' IsExactType='false' Range='Global'>
			        <Field Name='Id'        ItemType='Object' FieldType='Id' />
			        <Field Name='Name'      ItemType='Object' FieldType='Name' />
			        <Field Name='Version'	ItemType='Object' FieldType='FileVersion' />
			        <Field Name='FileName'  ItemType='Object' FieldType='FileName' />
			        <Field Name='ContentId' ItemType='Object' FieldType='FileContentId' />
			        <Field Name='FileSize'  ItemType='Object' FieldType='FileContentSize' SortPriority='1' />
			        <Field Name='FileHash'  ItemType='Object' FieldType='FileContentHash' />
		        </FindQuery>");
            // The parameters come straight from the specification with nothing added, because this
            // query declares no constraints.
            var resultSet = (DbTable)Repository.ExecuteQuery(findQuerySpec, findQuerySpec.GetParameters());

            DatabaseUtils.PrintResultSet(Console.Out, resultSet);
         }

        [Test]
        public void FindFileDataTest()
        {
            // Starts from AssemblyRevision objects. The Master field follows
            // Test.CAD.AssemblyRevisions in Reverse to read the name of the object on the other
            // end, the same relation that the AssemblyMaster queries below follow Forward to reach
            // revisions.
            var findQuerySpec = DatabaseUtils.GetFindQuerySpecification(@"<FindQuery Name='AllRevisions' ObjTypeName='Test.CAD.AssemblyRevision' IsExactType='false' Range='Global'>
			        <Field Name='Revision'  ItemType='Object' FieldType='Name' />
			        <Field Name='Master'	ItemType='Object' FieldType='Name' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Reverse' />
			        <Field Name='FileName'  ItemType='Object' FieldType='FileName' />
			        <Field Name='FileId'    ItemType='Object' FieldType='FileContentId' />
			        <Field Name='FileSize'  ItemType='Object' FieldType='FileContentSize' />
			        <Field Name='FileHash'  ItemType='Object' FieldType='FileContentHash' />
		        </FindQuery>");
            var resultSet = (DbTable)Repository.ExecuteQuery(findQuerySpec, findQuerySpec.GetParameters());

            DatabaseUtils.PrintResultSet(Console.Out, resultSet);
        }

        [Test]
        public void FindFileConstraintTest()
        {
            // Adds a Less constraint on content size whose value is supplied through the parameter
            // named SmallerThan rather than written into the XML.
            var findQuerySpec = DatabaseUtils.GetFindQuerySpecification(@"<FindQuery Name='AllRevisions' ObjTypeName='Test.CAD.AssemblyRevision' IsExactType='false' Range='Global'>
                    <Constraint Parameter0Name='SmallerThan' ItemType='Object' FieldType='FileContentSize' ConstraintType='Less' />
			        <Field Name='Revision'  ItemType='Object' FieldType='Name' />
			        <Field Name='Master'	ItemType='Object' FieldType='Name' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Reverse' />
			        <Field Name='FileName'  ItemType='Object' FieldType='FileName' />
			        <Field Name='FileId'    ItemType='Object' FieldType='FileContentId' />
                    <Field Name='FileSize'  ItemType='Object' FieldType='FileContentSize' />
			        <Field Name='FileHash'  ItemType='Object' FieldType='FileContentHash' />
		        </FindQuery>");
            // The cast exposes ConstraintValues, which the base parameter type returned by
            // GetParameters does not offer here.
            var parameters = ((FindQueryParameters)findQuerySpec.GetParameters());
            // The name must equal Parameter0Name in the Constraint element. With 10 as the bound,
            // 9-byte contents satisfy Less and 19-byte contents do not.
            parameters.ConstraintValues.Add(new FindConstraintValue("SmallerThan", 10));
            var resultSet = (DbTable)Repository.ExecuteQuery(findQuerySpec, parameters);

            DatabaseUtils.PrintResultSet(Console.Out, resultSet);
        }

        [Test]
        public void FindFileVaultConstraintTest()
        {
            // Filters revisions by an Equal match on the content's vault id and also returns that
            // vault id as a column, so each printed row shows the value it was filtered on.
            var findQuerySpec = DatabaseUtils.GetFindQuerySpecification(@"<FindQuery Name='AllRevisions' ObjTypeName='Test.CAD.AssemblyRevision' IsExactType='false' Range='Global'>
                    <Constraint Parameter0Name='VaultId' ItemType='Object' FieldType='FileContentVaultId' ConstraintType='Equal' />
			        <Field Name='Revision'  ItemType='Object' FieldType='Name' />
			        <Field Name='Master'	ItemType='Object' FieldType='Name' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Reverse' />
			        <Field Name='FileName'  ItemType='Object' FieldType='FileName' />
			        <Field Name='FileId'    ItemType='Object' FieldType='FileContentId' />
                    <Field Name='FileSize'  ItemType='Object' FieldType='FileContentSize' />
			        <Field Name='FileHash'  ItemType='Object' FieldType='FileContentHash' />
			        <Field Name='VaultId'   ItemType='Object' FieldType='FileContentVaultId' />
		        </FindQuery>");
            var parameters = ((FindQueryParameters)findQuerySpec.GetParameters());
            // The id is resolved at run time from the vault name used by the SetUp writes, so the
            // query never depends on a stored id value.
            parameters.ConstraintValues.Add(new FindConstraintValue("VaultId",  Repository.GetVaultByName("System.Database").Id));
            var resultSet = (DbTable)Repository.ExecuteQuery(findQuerySpec, parameters);

            DatabaseUtils.PrintResultSet(Console.Out, resultSet);
        }

        [Test]
        public void FindFileVaultAddStepConstraintTest()
        {
            // Rows are AssemblyMaster objects, but the constraint carries the same Forward
            // AssemblyRevisions step as the fields. The vault filter is therefore applied to the
            // revision's content while Master is read from the row object itself.
            var findQuerySpec = DatabaseUtils.GetFindQuerySpecification(@"<FindQuery Name='AllRevisions' ObjTypeName='Test.CAD.AssemblyMaster' IsExactType='false' Range='Global'>
                    <Constraint Parameter0Name='VaultId' ItemType='Object' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' FieldType='FileContentVaultId' ConstraintType='Equal' />
			        <Field Name='Revision'  ItemType='Object' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' FieldType='Name' />
			        <Field Name='Master'	ItemType='Object' FieldType='Name'  />
			        <Field Name='FileName'  ItemType='Object' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' FieldType='FileName' />
			        <Field Name='FileId'    ItemType='Object' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' FieldType='FileContentId' />
                    <Field Name='FileSize'  ItemType='Object' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' FieldType='FileContentSize' />
			        <Field Name='FileHash'  ItemType='Object' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' FieldType='FileContentHash' />
			        <Field Name='VaultId'   ItemType='Object' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' FieldType='FileContentVaultId' />
		        </FindQuery>");
            var parameters = ((FindQueryParameters)findQuerySpec.GetParameters());
            parameters.ConstraintValues.Add(new FindConstraintValue("VaultId", Repository.GetVaultByName("System.Database").Id));
            var resultSet = (DbTable)Repository.ExecuteQuery(findQuerySpec, parameters);

            DatabaseUtils.PrintResultSet(Console.Out, resultSet);
        }
 
        [Test]
        public void FindFileAddStepConstraintTest()
        {
            // Same shape as the previous query but without the vault constraint. The parameters
            // are passed unchanged, so its output shows every master and revision pair that the
            // filtered version narrows down.
            var findQuerySpec = DatabaseUtils.GetFindQuerySpecification(@"<FindQuery Name='AllRevisions' ObjTypeName='Test.CAD.AssemblyMaster' IsExactType='false' Range='Global'>
			        <Field Name='Revision'  ItemType='Object' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' FieldType='Name' />
			        <Field Name='Master'	ItemType='Object' FieldType='Name'  />
			        <Field Name='FileName'  ItemType='Object' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' FieldType='FileName' />
			        <Field Name='FileId'    ItemType='Object' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' FieldType='FileContentId' />
                    <Field Name='FileSize'  ItemType='Object' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' FieldType='FileContentSize' />
			        <Field Name='FileHash'  ItemType='Object' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' FieldType='FileContentHash' />
			        <Field Name='VaultId'   ItemType='Object' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' FieldType='FileContentVaultId' />
		        </FindQuery>");
            var parameters = ((FindQueryParameters)findQuerySpec.GetParameters());
            var resultSet = (DbTable)Repository.ExecuteQuery(findQuerySpec, parameters);

            DatabaseUtils.PrintResultSet(Console.Out, resultSet);
        }

        [Test]
        public void ExpandFileDataTest()
        {
            // Expands one step Forward along Test.CAD.AssemblyStructure from an anchor object.
            // Fields without AddStep read the object reached by that step, and the Revision fields
            // go one hop further along AssemblyRevisions to read its file data.
            var expandQuerySpec = DatabaseUtils.GetExpandQuerySpecification(@"<ExpandQuery Name='Components'>
                    <Step RelDirection='Forward' RelTypeName='Test.CAD.AssemblyStructure'>
                        <Field Name='MasterId'            ItemType='Object' FieldType='Id' />
                        <Field Name='MasterName'          ItemType='Object' FieldType='Name' />
                        <Field Name='MasterType'          ItemType='Object' FieldType='TypeName' />
                        <Field Name='RevisionName'        ItemType='Object' FieldType='Name'               AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' />
                        <Field Name='RevisionFileVersion' ItemType='Object' FieldType='FileVersion'        AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' />
                        <Field Name='RevisionFileName'    ItemType='Object' FieldType='FileName'           AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' />
                        <Field Name='RevisionFileSize'    ItemType='Object' FieldType='FileContentSize'    AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' />
                        <Field Name='RevisionFileHash'    ItemType='Object' FieldType='FileContentHash'    AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' />
    			        <Field Name='RevisionFileVaultId' ItemType='Object' FieldType='FileContentVaultId' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' />
                    </Step>
                </ExpandQuery>");
            var parameters = ((ExpandQueryParameters)expandQuerySpec.GetParameters());
            // An expand query has no range of its own; the anchor id sets where the step starts,
            // here the object keyed A1.
            parameters.AnchorObjectId = Repository.GetObjectByKey("A1").Id;

            // The generic overload returns the table already typed, in place of the DbTable cast
            // used by the find tests.
            var resultSet = Repository.ExecuteQuery<RaltaDor.IceNet.Core.Database.Query.DbTable>(expandQuerySpec, parameters);

            DatabaseUtils.PrintResultSet(Console.Out, resultSet);
        }

        [Test]
        public void ExpandFileConstraintTest()
        {
            var expandQuerySpec = DatabaseUtils.GetExpandQuerySpecification(@"<ExpandQuery Name='ComponentFiles'>
                    <Step RelDirection='Forward' RelTypeName='Test.CAD.AssemblyStructure'>
                        <Constraint Parameter0Name='SmallerThan' ItemType='Object' FieldType='FileContentSize' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' ConstraintType='Less' />
                        <Field Name='MasterId'            ItemType='Object' FieldType='Id' />
                        <Field Name='MasterName'          ItemType='Object' FieldType='Name' />
                        <Field Name='MasterType'          ItemType='Object' FieldType='TypeName' />
                        <Field Name='RevisionName'        ItemType='Object' FieldType='Name'            AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' />
                        <Field Name='RevisionFileVersion' ItemType='Object' FieldType='FileVersion'     AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' />
                        <Field Name='RevisionFileName'    ItemType='Object' FieldType='FileName'        AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' />
                        <Field Name='RevisionFileSize'    ItemType='Object' FieldType='FileContentSize' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' />
                        <Field Name='RevisionFileHash'    ItemType='Object' FieldType='FileContentHash' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Forward' />
                    </Step>
                </ExpandQuery>");
            var parameters = ((ExpandQueryParameters)expandQuerySpec.GetParameters());
            parameters.AnchorObjectId = Repository.GetObjectByKey("A1").Id;
            // Unlike the find constraint, which receives a plain 10, this value is passed as a
            // nullable long.
            parameters.ConstraintValues.Add(new ExpandConstraintValue("SmallerThan", (long?)10));

            var resultSet = Repository.ExecuteQuery<RaltaDor.IceNet.Core.Database.Query.DbTable>(expandQuerySpec, parameters);

            DatabaseUtils.PrintResultSet(Console.Out, resultSet);
        }

        [Test]
        public void ExpandFileConstraintBOBuilderTest()
        {
            DropPrecompiledSql<ComponentFilesQuery>();

            // The builder's result properties carry the same names as the fields of the
            // ComponentFiles expand query above.
            ComponentFilesQuery boBuilder = new ComponentFilesQuery(Repository);
            // Receives the A1 anchor id and the size bound 10 as a long, matching the SmallerThan
            // value in ExpandFileConstraintTest.
            IEnumerable<ComponentFilesQueryResult> resultSet = boBuilder.Execute(Repository.GetObjectByKey("A1").Id, 10L, 0);

            foreach (ComponentFilesQueryResult result in resultSet)
            {
                // Writes through OutputText rather than Console.Out, one pipe-separated line per
                // result, with the file name placed last instead of in query field order.
                OutputText.WriteLine(result.MasterId + " | " + result.MasterName + " | " + result.RevisionName + " | " + result.RevisionFileVersion + " | " +
                                     result.RevisionFileSize + " | " + result.RevisionFileHash + " | " + result.RevisionFileName);
            }
        }


        [Test]
        public void TreeFileSizeTest()
        {
            // Range='FolderTree' limits the search to the folder tree given by FolderId in the
            // parameters, in place of the global search used above.
            var findQuerySpec = DatabaseUtils.GetFindQuerySpecification(@"<FindQuery Name='TreeFileSize' ObjTypeName='Core.File' IsExactType='false' Range='FolderTree'>
			        <Field Name='ObjectId'      ItemType='Object' FieldType='Id' />
			        <Field Name='ObjectName'    ItemType='Object' FieldType='Name' />
			        <Field Name='ObjectType'	ItemType='Object' FieldType='TypeName' />
			        <Field Name='FileName'      ItemType='Object' FieldType='FileName' />
                    <Field Name='FileSize'      ItemType='Object' FieldType='FileContentSize' />
		        </FindQuery>");
            var parameters = ((FindQueryParameters)findQuerySpec.GetParameters());
            // Starting at the root folder covers the whole folder hierarchy.
            parameters.FolderId = Repository.RootFolder.Id;

            var resultSet = Repository.ExecuteQuery<RaltaDor.IceNet.Core.Database.Query.DbTable>(findQuerySpec, parameters);

            DatabaseUtils.PrintResultSet(Console.Out, resultSet);
        }

        [Test]
        public void TreeFileSizeAggregatedTest()
        {
            // The three GroupPriority fields form the grouping key, and FileSize is summed within
            // each group, giving one row per object, name and vault. For example, contents of 9, 9
            // and 19 bytes falling into one group print a single row of 37.
            var findQuerySpec = DatabaseUtils.GetFindQuerySpecification(@"<FindQuery Name='TreeFileSize' ObjTypeName='Core.File' IsExactType='false' Range='FolderTree'>
			        <Field Name='ObjectId'      ItemType='Object' FieldType='Id'                 GroupPriority='1' />
			        <Field Name='ObjectName'    ItemType='Object' FieldType='Name'               GroupPriority='2' />
			        <Field Name='VaultId'       ItemType='Object' FieldType='FileContentVaultId' GroupPriority='3' />
                    <Field Name='FileSize'      ItemType='Object' FieldType='FileContentSize'    Aggregation='Sum' />
		        </FindQuery>");
            var parameters = ((FindQueryParameters)findQuerySpec.GetParameters());
            parameters.FolderId = Repository.RootFolder.Id;

            var resultSet = Repository.ExecuteQuery<RaltaDor.IceNet.Core.Database.Query.DbTable>(findQuerySpec, parameters);

            DatabaseUtils.PrintResultSet(Console.Out, resultSet);
        }
   }
}
