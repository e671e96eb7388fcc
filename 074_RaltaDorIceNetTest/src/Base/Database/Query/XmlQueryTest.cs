using System;
using NUnit.Framework;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
    /// <summary>This testcase runs find queries specified in XML on the CAD test model. </summary>
    [TestFixture]
    [Category( "Database" )]
    public class XmlQueryTest
        : DatabaseTestBase
    {
        public XmlQueryTest()
            : base( new string[] { "RaltaDor.IceNet.Domain" } )
        {
        }

        [SetUp]
        protected void SetUp()
        {
            Repository.ExecuteTransaction( () =>
                {
                    // The CAD model and data are imported inside one transaction before every
                    // test.
                    ImportModel( GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.Test.CAD.icemodel" );
                    ImportData( GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.Test.CAD.icedata" );
                } );
        }

        /// <summary>
        /// Find AssemblyRevisions globally, step back through the AssemblyRevisions relationship from revisions to master
        /// and filter for relationships created by the 'Administrator' user.
        /// </summary>
        [Test]
        public void FindObjectByCreatorOfMasterReferenceTest()
        {
            // The relationship step goes in reverse, from a revision back to its master, and the
            // constraint filters on who created the relationship rather than who created the
            // object.
            const string queryXml = @"<FindQuery Name='AllRevisions' ObjTypeName='Test.CAD.AssemblyRevision' IsExactType='false' Range='Global'>
			        <Field Name='Revision' ItemType='Object' FieldType='Name' />
			        <Constraint Parameter0Name='RelCreator' ConstraintType='Equal' ItemType='Relationship' FieldType='CreatedBy' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Reverse' />
		        </FindQuery>";

            var querySpec = DatabaseUtils.GetFindQuerySpecification( queryXml );

            var queryParams = (FindQueryParameters)querySpec.GetParameters();
            queryParams.ConstraintValues.Add( new FindConstraintValue( "RelCreator", "Administrator" ) );

            var dbTable = (DbTable)Repository.ExecuteQuery( querySpec, queryParams );

            foreach( DbTableRow row in dbTable.Rows )
            {
                System.Console.WriteLine( row[0] );
            }
        }

        /// <summary>
        ///    Shows how to generate a query specification and parameters for complex query
        ///    which has no parameter values in the query text.
        /// </summary>
        [Test]
        public void FindObjectGeneratedTest()
        {
            // The Master column is fetched through a reverse relationship step, so each row pairs
            // a revision with its master's name.
            const string queryXml = @"<FindQuery Name='AllRevisions' ObjTypeName='Test.CAD.AssemblyRevision' IsExactType='false' Range='Global'>
			        <Field Name='Revision'  ItemType='Object' FieldType='Name' />
			        <Field Name='Master'	ItemType='Object' FieldType='Name' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Reverse' />
		        </FindQuery>";

            var findQuery = DatabaseUtils.GetFindQuerySpecification( queryXml );
            var queryParams = findQuery.GetParameters();

            var dbTable = (DbTable)Repository.ExecuteQuery( findQuery, queryParams );

            foreach( DbTableRow row in dbTable.Rows )
            {
                // Column 1 is Master and column 0 is Revision, following the order of the Field
                // elements.
                OutputText.WriteLine( row[1] + " | " + row[0] );
            }
        }

        /// <summary>
        ///    Shows how to generate a query specification and parameters for complex query
        ///    which has no parameter values in the query text.
        /// </summary>
        [Test]
        public void FindObjectFolderTreeGeneratedTest()
        {
            // With Range set to FolderTree, a folder has to be supplied in the parameters; the
            // search then covers that folder and its subtree.
            const string queryXml = @"<FindQuery Name='AllRevisions' ObjTypeName='Test.CAD.AssemblyRevision' IsExactType='false' Range='FolderTree'>
			        <Field Name='Revision'  ItemType='Object' FieldType='Name' />
			        <Field Name='Master'	ItemType='Object' FieldType='Name' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Reverse' />
		        </FindQuery>";

            var findQuery = DatabaseUtils.GetFindQuerySpecification( queryXml );
            var queryParams = (FindQueryParameters)findQuery.GetParameters();

            // Search from root folder
            queryParams.FolderId = Repository.RootFolder.Id;

            var dbTable = (DbTable)Repository.ExecuteQuery( findQuery, queryParams );

            foreach( DbTableRow row in dbTable.Rows )
            {
                OutputText.WriteLine( row[1] + " | " + row[0] );
            }
        }
    }
}
