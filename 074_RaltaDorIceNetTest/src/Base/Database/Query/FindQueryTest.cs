/*
 * Tests the repository's find queries against a small booking fixture. Each test builds a
 * FindQuerySpecification, either property by property or from an XML string. It then compiles it
 * with Repository.CompileQuery, fills the FindQueryParameters taken from the compiled query,
 * executes it, prints the resulting DbTable and checks its row count. Before every test, SetUp
 * imports the model and data in one transaction and keeps the imported root folder in
 * m_MainFolder. It also grants the user name Administrator read authorization and the 'Owner'
 * qualification on every folder and object reachable from that root. The expected counts assume 8
 * bookings in all, 3 of them found below folder F1.2 and lying deeper than four levels under the
 * root.
 */
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using NUnit.Framework;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
    /// <summary>
    /// Database test fixture whose tests all share the state imported by RepoSetUp; every test
    /// reads m_MainFolder or the folders looked up by key, so SetUp must have run first.
    /// </summary>
    [TestFixture]
    [Category("Database")]
    public class FindQueryTest : DatabaseTestBase
    {
        /// <summary>
        /// Root folder returned by ImportData in RepoSetUp; it is replaced before each test and
        /// serves as the start of the qualification traversal and as the FolderId for the
        /// whole-tree queries.
        /// </summary>
        IFolder m_MainFolder;
		
		
		/// <summary>
		/// Passes the domain assembly name to DatabaseTestBase at construction, before any SetUp
		/// runs.
		/// </summary>
		public FindQueryTest() : base( new string[] { "RaltaDor.IceNet.Domain" })
		{
		}

        /// <summary>
        /// NUnit calls this before every test, so each test starts from freshly imported data with
        /// full Read grants and 'Owner' qualifications, whatever earlier tests removed.
        /// </summary>
        [SetUp]
        protected void SetUp() {
            // Import model and data, create qualification 'Owner' and assign it to all folders and objects
            Repository.ExecuteTransaction( RepoSetUp);
        }
        
        /// <summary>
        /// Global search with only a qualification check on folders: after the qualification is
        /// taken off Bob's folder, only Alice's 3 bookings should remain.
        /// </summary>
        [Test]
        public void FindGlobalQualifiedTest() {
            //--------------------------------------------------------------------
            // No authorization check, qualification 'Owner' on folder
			FindQuerySpecification spec = IceNetSdk.CreateFindQuerySpecification();
            spec.Name = "AlicesBookingsInTree";
			spec.ObjTypeName = "RaltaDor.ICR.Booking";
            spec.Range = FindRange.Global;
            spec.CheckQualifications.Add( "Owner");
            spec.QualificationTarget = AuthorizedItemType.Folder;
            // Each field is appended empty and then configured through index Count - 1, which is
            // the element just added; the three fields become the result columns Id, Name and
            // Type.
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "Id";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Object;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.Id;
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "Name";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Object;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.Name;
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "Type";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Object;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.TypeName;
            
			// Parameters come from the compiled query rather than being built by hand; the cast to
			// FindQueryParameters holds because a find specification was compiled.
			ICompiledQuery query = Repository.CompileQuery( spec);
			FindQueryParameters param = (FindQueryParameters)query.GetParameters();

			System.Console.WriteLine( "========== Alice's Bookings ('Owner' qualification, removed from Bob's folder)... ==============");
            // Runs in its own transaction after compiling but before executing; it strips 'Owner'
            // from Bob's folder only, so with QualificationTarget Folder his bookings fail the
            // check while Alice's keep passing.
            Repository.ExecuteTransaction( ClearBobsFolderQualificationSetUp);
			// Folder with Bob's bookings (without qualification) do not matter
            param.UserName = "Administrator";
			// ExecuteQuery returns a general result that is cast to DbTable so its Rows can be
			// counted.
			DbTable resultSet = (DbTable)Repository.ExecuteQuery( query, param);
			DatabaseUtils.PrintResultSet( Console.Out, resultSet);
            // Expecting: restricted to 'qualified' objects in 'qualified' folders
            Assert.AreEqual( 3, resultSet.Rows.Count, "3 Bookings from Alice expected.");
        }
        
        /// <summary>
        /// Same global query as the qualified test, with a folder authorization check added;
        /// Administrator holds Read on every folder, so authorization removes nothing and the count
        /// stays at 3.
        /// </summary>
        [Test]
        public void FindGlobalAuthorizedAndQualifiedTest() {
            //--------------------------------------------------------------------
            // With authorization check, qualification 'Owner' on folder
			FindQuerySpecification spec = IceNetSdk.CreateFindQuerySpecification();
            spec.Name = "AlicesBookingsInTree";
			spec.ObjTypeName = "RaltaDor.ICR.Booking";
            spec.Range = FindRange.Global;
            // With CheckAuthorization on, the parameters need both a UserName and a MinAuthLevel.
            spec.CheckAuthorization = true;
            spec.AuthorizationTarget = AuthorizedItemType.Folder;
            spec.CheckQualifications.Add( "Owner");
            spec.QualificationTarget = AuthorizedItemType.Folder;
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "Id";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Object;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.Id;
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "Name";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Object;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.Name;
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "Type";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Object;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.TypeName;
            
			ICompiledQuery query = Repository.CompileQuery( spec);
			FindQueryParameters param = (FindQueryParameters)query.GetParameters();
			
			
			System.Console.WriteLine( "========== Alice's Bookings ('Owner' qualification, removed from Bob's folder)... ==============");
            Repository.ExecuteTransaction( ClearBobsFolderQualificationSetUp);
            // Folder with Bob's bookings (without qualification) do not matter
            param.UserName = "Administrator";
            // Read matches the only level RepoSetUp grants, so every folder passes this check.
            param.MinAuthLevel = AuthorizationLevel.Read;
			DbTable resultSet = (DbTable)Repository.ExecuteQuery( query, param);
			DatabaseUtils.PrintResultSet( Console.Out, resultSet);
            // Expecting: restricted to 'qualified' objects in 'qualified' folders
            Assert.AreEqual( 3, resultSet.Rows.Count, "3 Bookings from Alice expected.");
        }
        
        /// <summary>
        /// Specification read from XML via DatabaseUtils.GetFindQuerySpecification; here
        /// QualificationTarget is Object, so the qualification is tested on each booking rather
        /// than on its folder.
        /// </summary>
        [Test]
        public void FindGlobalAuthorizedAndObjectQualifiedTest() {
            //--------------------------------------------------------------------
            // With authorization check, qualification 'Owner' on object

            FindQuerySpecification spec = DatabaseUtils.GetFindQuerySpecification(
                @"<FindQuery Name='AlicesBookingsInTree' ObjTypeName='RaltaDor.ICR.Booking' IsExactType='false' Range='Global'
                             CheckAuthorization='true' AuthorizationTarget='Folder' CheckQualifications='Owner' QualificationTarget='Object'>
			        <Field Name='Id'    ItemType='Object' FieldType='Id' />
			        <Field Name='Name'  ItemType='Object' FieldType='Name' />
			        <Field Name='Type'  ItemType='Object' FieldType='TypeName' />
		        </FindQuery>" );
            
			ICompiledQuery query = Repository.CompileQuery( spec);
			FindQueryParameters param = (FindQueryParameters)query.GetParameters();
			
			
			System.Console.WriteLine( "========== Alice's Bookings ('Owner' qualification, removed from Bob's bookings)... ==============");
            // Takes 'Owner' off each booking in Bob's folder while the folder itself keeps it;
            // this only changes the result because the target is Object, leaving Alice's 3
            // bookings.
            Repository.ExecuteTransaction( ClearBobsBookingsQualificationSetUp);
            // Bob's bookings (without qualification) do not matter
            param.UserName = "Administrator";
            param.MinAuthLevel = AuthorizationLevel.Read;
			DbTable resultSet = (DbTable)Repository.ExecuteQuery( query, param);
			DatabaseUtils.PrintResultSet( Console.Out, resultSet);
            // Expecting: restricted to 'qualified' objects
            Assert.AreEqual( 3, resultSet.Rows.Count, "3 Bookings from Alice expected.");
        }
        
        /// <summary>
        /// Global query over all bookings without authorization or qualification checks; only
        /// MaxResults limits the rows.
        /// </summary>
        [Test]
        public void FindMaxResultsTest() {
            //--------------------------------------------------------------------
            // Maximum number of results = 2
			FindQuerySpecification spec = DatabaseUtils.GetFindQuerySpecification(
                @"<FindQuery Name='AllBookings' ObjTypeName='RaltaDor.ICR.Booking' IsDistinct='true' IsExactType='false' Range='Global' CheckAuthorization='false'>
			        <Field Name='Id'    ItemType='Object' FieldType='Id' />
			        <Field Name='Name'  ItemType='Object' FieldType='Name' />
			        <Field Name='Type'  ItemType='Object' FieldType='TypeName' />
		        </FindQuery>" );
            // CheckAuthorization is false, so no UserName or MinAuthLevel is set on the
            // parameters.
            ICompiledQuery query = Repository.CompileQuery( spec);
			FindQueryParameters param = (FindQueryParameters)query.GetParameters();


			System.Console.WriteLine( "========== All Bookings (restricted to 2 result records)... ==============");

            // Explicit
            param.MaxResults = 2;
            
			// With MaxResults = 2 the result holds 2 rows even though the fixture contains more
			// bookings.
			DbTable resultSet = (DbTable)Repository.ExecuteQuery( query, param);
			
			DatabaseUtils.PrintResultSet( Console.Out, resultSet);

            // Expecting: 2 rows restricted by maximum number of results
			Assert.AreEqual( 2, resultSet.Rows.Count, "2 Bookings expected.");
        }
        
        /// <summary>
        /// Folder-tree searches without checks: the start folder is given by FolderId, and
        /// MaxFolderLevel limits how deep below it bookings are collected.
        /// </summary>
        [Test]
        public void FindTreeTest() {
            //--------------------------------------------------------------------
            // No authorization check, no qualification
			FindQuerySpecification spec = IceNetSdk.CreateFindQuerySpecification();
            spec.Name = "AlicesBookingsInTree";
			spec.ObjTypeName = "RaltaDor.ICR.Booking";
            spec.Range = FindRange.FolderTree;
            // Same field pattern as the global tests, with an extra FolderName column showing
            // which folder each booking was found in.
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "Id";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Object;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.Id;
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "FolderName";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Object;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.FolderName;
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "Name";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Object;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.Name;
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "Type";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Object;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.TypeName;
            
			ICompiledQuery query = Repository.CompileQuery( spec);
			FindQueryParameters param = (FindQueryParameters)query.GetParameters();


			System.Console.WriteLine( "========== Alice's bookings... ==============");

            // Explicit
			param.FolderId = Repository.GetFolderByKey( "F1.2").Id;
            
			// Starting at F1.2 finds only the 3 bookings below that folder.
			DbTable resultSet = (DbTable)Repository.ExecuteQuery( query, param);
			DatabaseUtils.PrintResultSet( Console.Out, resultSet);

            // Expecting: 3 rows of Alices bookings
			Assert.AreEqual( 3, resultSet.Rows.Count, "3 Bookings from Alice expected.");

			System.Console.WriteLine( "========== All bookings... ==============");

            // Implicit
			param.FolderId = m_MainFolder.Id;
            
			// Same parameter object, now rooted at the main folder with no MaxFolderLevel set yet,
			// so all 8 bookings are found.
			resultSet = (DbTable)Repository.ExecuteQuery( query, param);
			DatabaseUtils.PrintResultSet( Console.Out, resultSet);

            // Expecting: 8 rows of all Bookings
			Assert.AreEqual( 8, resultSet.Rows.Count, "8 Bookings in total expected.");

			System.Console.WriteLine( "========== All bookings 5 levels (Alice's bookings included)... ==============");

            // Implicit + MaxFolderLevel
			param.FolderId = m_MainFolder.Id;
			// Five levels below the root still reaches Alice's bookings, so the total stays 8.
			param.MaxFolderLevel = 5;
            
			resultSet = (DbTable)Repository.ExecuteQuery( query, param);
			DatabaseUtils.PrintResultSet( Console.Out, resultSet);

            // Expecting: 8 rows of all Bookings
			Assert.AreEqual( 8, resultSet.Rows.Count, "8 Bookings in total expected.");

			System.Console.WriteLine( "========== All bookings 4 levels (Alice's bookings NOT included)... ==============");

            // Implicit + MaxFolderLevel
			param.FolderId = m_MainFolder.Id;
			// Four levels stops short of Alice's bookings: 8 - 3 = 5 rows remain; FolderId is
			// assigned again even though the reused parameter object already holds it.
			param.MaxFolderLevel = 4;
            
			resultSet = (DbTable)Repository.ExecuteQuery( query, param);
			DatabaseUtils.PrintResultSet( Console.Out, resultSet);
            // Expecting: 5 rows of Bob's Bookings
			Assert.AreEqual( 5, resultSet.Rows.Count, "5 Bookings from Bob expected.");
        }
        
        /// <summary>
        /// Folder-tree search with a folder authorization check only; counts follow the Read-only
        /// grants from RepoSetUp.
        /// </summary>
        [Test]
        public void FindTreeAuthorizedTest() {
            //--------------------------------------------------------------------
            // With authorization check, no qualification
			FindQuerySpecification spec = IceNetSdk.CreateFindQuerySpecification();
            spec.Name = "AlicesBookingsInTree";
			spec.ObjTypeName = "RaltaDor.ICR.Booking";
            spec.Range = FindRange.FolderTree;
            spec.CheckAuthorization = true;
            spec.AuthorizationTarget = AuthorizedItemType.Folder;
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "Id";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Object;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.Id;
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "FolderName";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Object;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.FolderName;
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "Name";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Object;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.Name;
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "Type";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Object;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.TypeName;
            
			ICompiledQuery query = Repository.CompileQuery( spec);
			FindQueryParameters param = (FindQueryParameters)query.GetParameters();

			System.Console.WriteLine( "========== Alice's bookings (read permission)... ==============");

            // With auth. check
			param.FolderId = Repository.GetFolderByKey( "F1.2").Id;
			// UserName and MinAuthLevel are required once CheckAuthorization is set; Administrator
			// holds Read on F1.2.
			param.UserName = "Administrator";
			param.MinAuthLevel = AuthorizationLevel.Read;
            
			DbTable resultSet = (DbTable)Repository.ExecuteQuery( query, param);
			DatabaseUtils.PrintResultSet( Console.Out, resultSet);

            // Expecting: 3 rows, Alice's bookings
			Assert.AreEqual( 3, resultSet.Rows.Count, "3 Bookings from Alice expected.");

			System.Console.WriteLine( "========== Alice's bookings (write permission)... ==============");

            // With auth. check
			param.MinAuthLevel = AuthorizationLevel.Write;

			// RepoSetUp grants only Read, so requiring Write rejects F1.2 and yields 0 rows.
			resultSet = (DbTable)Repository.ExecuteQuery( query, param);
			DatabaseUtils.PrintResultSet( Console.Out, resultSet);

            // Expecting: 0 rows, no permission for folder
			Assert.AreEqual( 0, resultSet.Rows.Count, "0 Bookings expected (missing permission).");

			System.Console.WriteLine( "========== All bookings 5 levels (read permission) (Alice's bookings included)... ==============");

            // Implicit + MaxFolderLevel
			param.FolderId = m_MainFolder.Id;
			param.MaxFolderLevel = 5;
            // MinAuthLevel must be put back to Read because the reused parameter object still
            // carries Write from the previous step.
            param.MinAuthLevel = AuthorizationLevel.Read;
            
			resultSet = (DbTable)Repository.ExecuteQuery( query, param);
			DatabaseUtils.PrintResultSet( Console.Out, resultSet);

            // Expecting: 8 rows of all Bookings
			Assert.AreEqual( 8, resultSet.Rows.Count, "8 Bookings in total expected.");

			System.Console.WriteLine( "========== All bookings 4 levels (read permission) (Alice's bookings NOT included)... ==============");

            // Implicit + MaxFolderLevel
			param.FolderId = m_MainFolder.Id;
			param.MaxFolderLevel = 4;
            param.MinAuthLevel = AuthorizationLevel.Read;
            
			resultSet = (DbTable)Repository.ExecuteQuery( query, param);
			DatabaseUtils.PrintResultSet( Console.Out, resultSet);
            // Expecting: 5 rows of Bob's Bookings
			Assert.AreEqual( 5, resultSet.Rows.Count, "5 Bookings from Bob expected.");
        }
        
        /// <summary>
        /// Folder-tree search with only the folder qualification check; since RepoSetUp qualified
        /// every folder, nothing is filtered beyond the F1.2 subtree.
        /// </summary>
        [Test]
        public void FindTreeQualifiedTest() {
            //--------------------------------------------------------------------
            // Qualification check only
			FindQuerySpecification spec = IceNetSdk.CreateFindQuerySpecification();
            spec.Name = "AlicesBookingsInTree";
			spec.ObjTypeName = "RaltaDor.ICR.Booking";
            spec.Range = FindRange.FolderTree;
            spec.CheckQualifications.Add( "Owner");
            spec.QualificationTarget = AuthorizedItemType.Folder;
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "Id";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Object;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.Id;
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "FolderName";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Object;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.FolderName;
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "Name";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Object;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.Name;
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "Type";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Object;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.TypeName;
            
			ICompiledQuery query = Repository.CompileQuery( spec);
			FindQueryParameters param = (FindQueryParameters)query.GetParameters();

			System.Console.WriteLine( "========== Alice's bookings ('Owner' qualification)... ==============");

			param.FolderId = Repository.GetFolderByKey( "F1.2").Id;
			// The user name ties the check to the qualification assigned in RepoSetUp; no
			// MinAuthLevel is set because authorization is not checked.
			param.UserName = "Administrator";
            
			DbTable resultSet = (DbTable)Repository.ExecuteQuery( query, param);
			DatabaseUtils.PrintResultSet( Console.Out, resultSet);

            // Expecting: 3 rows, Alice's bookings
			Assert.AreEqual( 3, resultSet.Rows.Count, "3 Bookings from Alice expected.");
        }
        
        /// <summary>
        /// Authorization and qualification both checked on each booking object.
        /// </summary>
        [Test]
        public void FindTreeAuthorizedObjectAndQualifiedObjectTest() {
  			QueryWithAuthorizationAndQualification( AuthorizedItemType.Object, AuthorizedItemType.Object);
        }

        /// <summary>
        /// Authorization checked on each booking object, qualification on its folder.
        /// </summary>
        [Test]
        public void FindTreeAuthorizedObjectAndQualifiedFolderTest() {
  			QueryWithAuthorizationAndQualification( AuthorizedItemType.Object, AuthorizedItemType.Folder);
        }

        /// <summary>
        /// Authorization checked on the folder, qualification on each booking object.
        /// </summary>
        [Test]
        public void FindTreeAuthorizedFolderAndQualifiedObjectTest() {
  			QueryWithAuthorizationAndQualification( AuthorizedItemType.Folder, AuthorizedItemType.Object);
        }

        /// <summary>
        /// Authorization and qualification both checked on the folder.
        /// </summary>
        [Test]
        public void FindTreeAuthorizedFolderAndQualifiedFolderTest() {
  			QueryWithAuthorizationAndQualification( AuthorizedItemType.Folder, AuthorizedItemType.Folder);
        }

        /// <summary>
        /// Shared body of the four combination tests; because RepoSetUp grants Read and 'Owner' on
        /// every folder and object alike, each target combination must produce the same counts: 3,
        /// 0, 8 and 5.
        /// </summary>
        void QueryWithAuthorizationAndQualification( AuthorizedItemType authItemType, AuthorizedItemType qualifItemType) {
            //--------------------------------------------------------------------
            // With authorization check on object or folder
            // AND qualification 'Owner' on object or folder
			FindQuerySpecification spec = IceNetSdk.CreateFindQuerySpecification();
            spec.Name = "AlicesBookingsInTree";
			spec.ObjTypeName = "RaltaDor.ICR.Booking";
            spec.Range = FindRange.FolderTree;
            spec.CheckAuthorization = true;
            // The authorization and qualification targets are the only parts of the specification
            // that vary between callers.
            spec.AuthorizationTarget = authItemType;
            spec.CheckQualifications.Add( "Owner");
            spec.QualificationTarget = qualifItemType;
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "Id";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Object;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.Id;
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "FolderName";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Object;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.FolderName;
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "Name";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Object;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.Name;
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "Type";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Object;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.TypeName;
            
			ICompiledQuery query = Repository.CompileQuery( spec);
			FindQueryParameters param = (FindQueryParameters)query.GetParameters();

			System.Console.WriteLine( "========== Alice's bookings (read permission + 'Owner' qualification)... ==============");

			param.FolderId = Repository.GetFolderByKey( "F1.2").Id;
			param.UserName = "Administrator";
			// Both checks are active, so UserName serves the qualification and MinAuthLevel serves
			// the authorization.
			param.MinAuthLevel = AuthorizationLevel.Read;
            
			DbTable resultSet = (DbTable)Repository.ExecuteQuery( query, param);
			DatabaseUtils.PrintResultSet( Console.Out, resultSet);

            // Expecting: 3 rows, Alice's bookings
			Assert.AreEqual( 3, resultSet.Rows.Count, "3 Bookings from Alice expected.");

			System.Console.WriteLine( "========== Alice's bookings (write permission + 'Owner' qualification)... ==============");

			// Only the required level changes; Write is never granted, so the authorization check
			// removes every row whatever the qualification says.
			param.MinAuthLevel = AuthorizationLevel.Write;

			resultSet = (DbTable)Repository.ExecuteQuery( query, param);
			DatabaseUtils.PrintResultSet( Console.Out, resultSet);

            // Expecting: 0 rows, no write permission
			Assert.AreEqual( 0, resultSet.Rows.Count, "0 Bookings expected (missing permission).");

			System.Console.WriteLine( "========== All bookings 5 levels (read permission + 'Owner' qualification) (Alice's bookings included)... ==============");

            // Implicit + MaxFolderLevel
			param.FolderId = m_MainFolder.Id;
			param.MaxFolderLevel = 5;
            // Reset from Write, which the reused parameter object would otherwise still hold.
            param.MinAuthLevel = AuthorizationLevel.Read;
            
			resultSet = (DbTable)Repository.ExecuteQuery( query, param);
			DatabaseUtils.PrintResultSet( Console.Out, resultSet);

            // Expecting: 8 rows of all Bookings
			Assert.AreEqual( 8, resultSet.Rows.Count, "8 Bookings in total expected.");

			System.Console.WriteLine( "========== All bookings 4 levels (read permission + 'Owner' qualification) (Alice's bookings NOT included)... ==============");

            // Implicit + MaxFolderLevel
			param.FolderId = m_MainFolder.Id;
			// Four levels excludes Alice's 3 bookings, leaving 5 of the 8.
			param.MaxFolderLevel = 4;
            param.MinAuthLevel = AuthorizationLevel.Read;
            
			resultSet = (DbTable)Repository.ExecuteQuery( query, param);
			DatabaseUtils.PrintResultSet( Console.Out, resultSet);
            // Expecting: 5 rows of Bob's Bookings
			Assert.AreEqual( 5, resultSet.Rows.Count, "5 Bookings from Bob expected.");
        }
		
        /// <summary>
        /// Same tree queries run through the typed AllBookingsInTreeQuery wrapper, which returns
        /// result objects instead of a DbTable; the expected counts match FindTreeTest.
        /// </summary>
        [Test]
        public void FindTreeBOTest() {
			System.Console.WriteLine( "========== All bookings 5 levels (Alice's bookings included)... ==============");

            // The arguments are the start folder Id, the MaxFolderLevel of 5 and a third value of
            // 0.
            AllBookingsInTreeQueryResult[] resSet = new AllBookingsInTreeQuery( Repository).Execute(
                m_MainFolder.Id, // Implicit
                5, // MaxFolderLevel
                0);
            
            // Each result exposes the same four columns as the hand-built tree query, printed
            // pipe-separated.
            foreach( AllBookingsInTreeQueryResult result in resSet) {
                Console.WriteLine( (result.Id + "|" + result.FolderName + "|" + result.Name + "|" + result.Type));
            }

            // Expecting: 8 rows of all Bookings
			Assert.AreEqual( 8, resSet.Length, "8 Bookings in total expected.");

			System.Console.WriteLine( "========== All bookings 4 levels (Alice's bookings NOT included)... ==============");

            // Implicit + MaxFolderLevel
            resSet = new AllBookingsInTreeQuery( Repository).Execute(
                m_MainFolder.Id, // Implicit
                4, // MaxFolderLevel
                0);
            
            foreach( AllBookingsInTreeQueryResult result in resSet) {
                Console.WriteLine( (result.Id + "|" + result.FolderName + "|" + result.Name + "|" + result.Type));
            }

            // Expecting: 5 rows of Bob's Bookings
			Assert.AreEqual( 5, resSet.Length, "5 Bookings from Bob expected.");
        }
        
        /// <summary>
        /// Reads Ids of relationships reached from each booking by one step each; it only prints
        /// and asserts nothing, so it fails only if an exception is thrown.
        /// </summary>
        [Test]
        public void FindRelationshipIdsTest() {
            //--------------------------------------------------------------------
            // Find Ids from related objects of related objects
            FindQuerySpecification spec = IceNetSdk.CreateFindQuerySpecification();
            spec.Name = "RelationshipIds";
            spec.ObjTypeName = "RaltaDor.ICR.Booking";
            spec.Range = FindRange.Global;
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "Id";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Object;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.Id;
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "BookedVehicleRelId";
            // ItemType Relationship with an AddStep makes this Id column come from the
            // BookedVehicle relationship followed forward from the booking.
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Relationship;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.Id;
            spec.Fields[spec.Fields.Count - 1].AddSteps = new List<FindAddStep>();
            spec.Fields[spec.Fields.Count - 1].AddSteps.Add( new FindAddStep());
            spec.Fields[spec.Fields.Count - 1].AddSteps[0].RelTypeName = "RaltaDor.ICR.BookedVehicle";
            spec.Fields[spec.Fields.Count - 1].AddSteps[0].RelDirection = RelDirection.Forward;
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "CustomerBookingsRelId";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Relationship;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.Id;
            spec.Fields[spec.Fields.Count - 1].AddSteps = new List<FindAddStep>();
            spec.Fields[spec.Fields.Count - 1].AddSteps.Add( new FindAddStep());
            spec.Fields[spec.Fields.Count - 1].AddSteps[0].RelTypeName = "RaltaDor.ICR.CustomerBookings";
            // CustomerBookings is followed in the Reverse direction from the booking, the opposite
            // direction to the BookedVehicle step.
            spec.Fields[spec.Fields.Count - 1].AddSteps[0].RelDirection = RelDirection.Reverse;
            
            // Compiled against the current repository before it is discarded.
            ICompiledQuery query = Repository.CompileQuery( spec);

            // After DiscardCurrentRepository, the Repository property is used again to run the
            // query compiled earlier; parameters are fetched inside the transaction.
            DiscardCurrentRepository();
            Repository.ExecuteTransaction( () => {
                FindQueryParameters param = (FindQueryParameters)query.GetParameters();

                DbTable resultSet = (DbTable)Repository.ExecuteQuery( query, param);
                DatabaseUtils.PrintResultSet( Console.Out, resultSet);
            });
        }
        
        /// <summary>
        /// Filters and sorts on the position stored on the BookedVehicle relationship; like the Ids
        /// test it only prints and has no assertion.
        /// </summary>
        [Test]
        public void FindRelationshipPositionsTest() {
            //--------------------------------------------------------------------
            // Find Ids and positions from related objects of related objects
            FindQuerySpecification spec = IceNetSdk.CreateFindQuerySpecification();
            spec.Name = "RelationshipPositions";
            spec.ObjTypeName = "RaltaDor.ICR.Booking";
            spec.Range = FindRange.Global;
            // Constraint on the PositionFrom value of the forward BookedVehicle relationship,
            // compared with Greater against a named parameter.
            spec.Constraints.Add( new FindConstraint());
            spec.Constraints[spec.Constraints.Count - 1].ItemType = FindItemType.Relationship;
            spec.Constraints[spec.Constraints.Count - 1].FieldType = FindFieldType.PositionFrom;
            spec.Constraints[spec.Constraints.Count - 1].ConstraintType = FindConstraintType.Greater;
            spec.Constraints[spec.Constraints.Count - 1].AddSteps = new List<FindAddStep>();
            spec.Constraints[spec.Constraints.Count - 1].AddSteps.Add( new FindAddStep());
            spec.Constraints[spec.Constraints.Count - 1].AddSteps[0].RelTypeName = "RaltaDor.ICR.BookedVehicle";
            spec.Constraints[spec.Constraints.Count - 1].AddSteps[0].RelDirection = RelDirection.Forward;
            // The constraint's value is not fixed here; it is supplied at execution time by this
            // name through ConstraintValues.
            spec.Constraints[spec.Constraints.Count - 1].Parameter0Name = "RelPosTo";
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "Id";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Object;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.Id;
            // Rows are ordered by booking Id first and, within the same Id, by the relationship
            // position.
            spec.Fields[spec.Fields.Count - 1].SortPriority = 1; // 1st priority
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "BookedVehicleRelPos";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Relationship;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.PositionFrom;
            spec.Fields[spec.Fields.Count - 1].AddSteps = new List<FindAddStep>();
            spec.Fields[spec.Fields.Count - 1].AddSteps.Add( new FindAddStep());
            spec.Fields[spec.Fields.Count - 1].AddSteps[0].RelTypeName = "RaltaDor.ICR.BookedVehicle";
            spec.Fields[spec.Fields.Count - 1].AddSteps[0].RelDirection = RelDirection.Forward;
            spec.Fields[spec.Fields.Count - 1].SortPriority = 2; // 2nd priority
            spec.Fields.Add( new FindField());
            spec.Fields[spec.Fields.Count - 1].Name = "BookedVehicleRelId";
            spec.Fields[spec.Fields.Count - 1].ItemType = FindItemType.Relationship;
            spec.Fields[spec.Fields.Count - 1].FieldType = FindFieldType.Id;
            spec.Fields[spec.Fields.Count - 1].AddSteps = new List<FindAddStep>();
            spec.Fields[spec.Fields.Count - 1].AddSteps.Add( new FindAddStep());
            spec.Fields[spec.Fields.Count - 1].AddSteps[0].RelTypeName = "RaltaDor.ICR.BookedVehicle";
            spec.Fields[spec.Fields.Count - 1].AddSteps[0].RelDirection = RelDirection.Forward;
            
            ICompiledQuery query = Repository.CompileQuery( spec);

            DiscardCurrentRepository();
            Repository.ExecuteTransaction( () => {
                FindQueryParameters param = (FindQueryParameters)query.GetParameters();
                // The name must match Parameter0Name; with 0L only relationships whose
                // PositionFrom is greater than 0 are kept.
                param.ConstraintValues.Add( new FindConstraintValue( "RelPosTo", 0L));

                DbTable resultSet = (DbTable)Repository.ExecuteQuery( query, param);
                DatabaseUtils.PrintResultSet( Console.Out, resultSet);
            });
        }
        
        //------------------------------------------------------------
        
        void RepoSetUp() {
            // Loads the model from the test assembly under the given name; the data import that
            // follows depends on its types.
            ImportModel( GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.RaltaDor.ICR.icemodel");
            // ImportData returns the root folder, kept for the traversal below and for the
            // whole-tree queries.
            m_MainFolder = ImportData( GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.FindQueryTest.icedata");

            // Create qualification 'Owner' and assign it to all folders and objects
            Repository.CreateQualification( "Owner", "Owner", "");
            // Breadth-first walk of the folder tree starting at the imported root.
            Queue<IFolder> queue = new Queue<IFolder>( new IFolder[] { m_MainFolder});
            IFolder folder;
            // The loop stops once the queue is empty; a null dequeued folder also ends it.
            while( queue.Count > 0 && (folder = queue.Dequeue()) != null) {
                // Only Read is granted, which is why every query asking for Write returns 0 rows.
                Repository.AddAuthorization( folder, "Administrator", AuthorizationLevel.Read);
                Array.ForEach( folder.GetObjects(), delegate( IObject obj) { Repository.AddAuthorization( obj, "Administrator", AuthorizationLevel.Read);});
                // The qualification is assigned to the folder and to each object directly inside
                // it, so both Folder and Object targets pass everywhere.
                Repository.AssignQualification( folder, "Administrator", "Owner");
                Array.ForEach( folder.GetObjects(), delegate( IObject obj) { Repository.AssignQualification( obj, "Administrator", "Owner");});
                // Child folders are enqueued so every level below the root is reached.
                Array.ForEach( folder.GetChildFolders(), delegate( IFolder childFolder) { queue.Enqueue( childFolder);});
            }
        }
        
        /// <summary>
        /// Removes 'Owner' from Bob's folder only; the bookings inside keep theirs, so only queries
        /// with QualificationTarget Folder lose Bob's bookings.
        /// </summary>
        void ClearBobsFolderQualificationSetUp() {
            // Clear qualification 'Owner' from Bob's folders
            IFolder bobsBookingsFolder = Repository.GetFolderByKey( "ICR.Data.Bookings.Bob");
            // RemoveQualification takes the same user name and qualification name as
            // AssignQualification in RepoSetUp.
            Repository.RemoveQualification( bobsBookingsFolder, "Administrator", "Owner");
        }
        
        /// <summary>
        /// Removes 'Owner' from the bookings while Bob's folder keeps it; only queries with
        /// QualificationTarget Object are affected.
        /// </summary>
        void ClearBobsBookingsQualificationSetUp() {
            // Clear qualification 'Owner' from Bob's bookings
            IFolder bobsBookingsFolder = Repository.GetFolderByKey( "ICR.Data.Bookings.Bob");
            // GetObjects covers only objects directly in this folder, not those in its subfolders.
            Array.ForEach( bobsBookingsFolder.GetObjects(), delegate( IObject obj) { Repository.RemoveQualification( obj, "Administrator", "Owner");});
        }
	}
}
