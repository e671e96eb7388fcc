/*
 * Tests symbol-bearing queries against a database seeded before every test. SetUp runs InitIceNet
 * inside one repository transaction. InitIceNet imports a model and then data from resources
 * embedded in the test assembly, and keeps the imported data object's id in m_TopAssembly.
 * SymbolTest and ExpandWithTypeOfConstraintTest drop precompiled SQL first, so their generated
 * queries compile again before they execute. FolderTreeTest runs a query specification directly
 * and only prints the result.
 */
using NUnit.Framework;
using System;
using RaltaDor.IceNet.Test.Base.Database;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Domain.Folders.Query;

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
    /// <summary>
    /// Test the execution and compilation of queries that contain symbols.
    /// </summary>
    [TestFixture]
	[Category("Database")]
    public class QuerySymbolsTest : DatabaseTestBase
    {
        public QuerySymbolsTest() : base(new string[] {"RaltaDor.IceNet.Domain"}) { }

        #region Init Test Database
        /// <summary>
        /// Id of the object returned by the data import; it is overwritten on every SetUp, so
        /// SymbolTest always queries the current import.
        /// </summary>
        private string m_TopAssembly;

		[SetUp]
		protected void SetUp()
		{
            // Both imports run through the single delegate passed to ExecuteTransaction, so they
            // happen inside one transaction call.
            Repository.ExecuteTransaction(InitIceNet);
		}

        private void InitIceNet()
        {
            // Resource names are this class's namespace plus a suffix, so the embedded resources
            // must live under that namespace path; the model is imported before the data.
            ImportModel(GetType().Assembly, typeof(QuerySymbolsTest).Namespace + ".Test.CAD.icemodel");
            m_TopAssembly = ImportData(GetType().Assembly, typeof(QuerySymbolsTest).Namespace + ".Test.CAD.icedata").Id;
        }
        #endregion

	    [Test]
        public void SymbolTest()
        {
            //Force recompiled template
            DropPrecompiledSql<TopLevelAssembliesOfFolderQuery>();
            // Runs against the imported top object's id, with 0 as the second argument.
            TopLevelAssembliesOfFolderQueryResult[] result = new TopLevelAssembliesOfFolderQuery(Repository).Execute(m_TopAssembly, 0);
            foreach (TopLevelAssembliesOfFolderQueryResult item in result)
            {
                OutputText.WriteLine(item.RevisionName);
            }
            // Exactly one record is expected, and its revision name must be "A1".
            Assert.AreEqual(1, result.Length, "One result record.");
            Assert.AreEqual("A1", result[0].RevisionName, "Assembly A1 is the result.");
        }

        [Test]
        public void FolderTreeTest()
        {
            //Physically compiled template
            FolderTreeCompleteQuerySpecification query = new FolderTreeCompleteQuerySpecification();
            // GetParameters returns a general parameters object, which is cast to the
            // specification's nested Parameters type before FolderId can be set.
            FolderTreeCompleteQuerySpecification.Parameters parameters = (FolderTreeCompleteQuerySpecification.Parameters)query.GetParameters();
            parameters.FolderId = "0";
            DbTable resultTable = (DbTable)Repository.ExecuteQuery(query, parameters);
            // Nothing is asserted; the test fails only if compiling or executing the query throws.
            DatabaseUtils.PrintResultSet(Console.Out, resultTable);
        }

        [Test]
        public void ExpandWithTypeOfConstraintTest()
	    {
            //Force recompiled template
            DropPrecompiledSql<ComponentsOfTypeQuery>();

            //Alleine BeginstÃ¼ck 7410().CAD.Master.StÃ¼ckliste()
            string f1Id = Array.Find(ModelUtils.GetObjectsOfType(Repository, Repository.RootObjType, true, FindRange.Global, null),
                                    obj => obj.Name == "A1").Id;

            //BeginstÃ¼cke generischer FÃ¼gebaugruppenmaster.
            ComponentsOfTypeQueryResult[] result1 = new ComponentsOfTypeQuery(Repository).Execute(f1Id, Repository.RootObjType.Id, -1);
            // With the root object type as the type argument, two records are expected.
            Assert.AreEqual(2, result1.Length, "Two result records.");

            //Enthaltene FÃ¼gebaugruppenmaster.
            ComponentsOfTypeQueryResult[] result2 = new ComponentsOfTypeQuery(Repository).Execute(f1Id, Repository.GetObjTypeByName("Test.CAD.AssemblyMaster").Id, -1);
            // Narrowing the type to Test.CAD.AssemblyMaster yields one record, while
            // Test.CAD.CADMaster on the next call yields two.
            Assert.AreEqual(1, result2.Length, "One result record.");

            //Enthaltene Mastersatz
            ComponentsOfTypeQueryResult[] result3 = new ComponentsOfTypeQuery(Repository).Execute(f1Id, Repository.GetObjTypeByName("Test.CAD.CADMaster").Id, -1);
            Assert.AreEqual(2, result3.Length, "Two result records.");
	    }
	}
}
