/*
 * Before each test, sets up a database with group G1 containing user U1, an imported model, a
 * folder tree under the root and seventeen objects of randomly chosen model types. Write access
 * goes to G1 on F0 and the F1 branch and to U1 directly on the F2 branch; the F3 branch gets none.
 * The single test parses an XML find query limited to the folder tree under F0, with an
 * authorization check for U1. It runs the query and writes each row's folder name and object name.
 */
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using NUnit.Framework;
using System.Linq;


namespace RaltaDor.IceNet.Test.Base.Database.Query
{
    /// <summary>
    /// The Database category lets test runs include or exclude these tests as a group.
    /// </summary>
    [TestFixture]
    [Category("Database")]
    public class FindRangeQueryTest : DatabaseTestBase
    {
        public FindRangeQueryTest() : base(new string[] { "RaltaDor.IceNet.Domain" })
        {
        }


        /// <summary>
        /// NUnit runs this before each test, so every test sees the same folders, keys and
        /// authorizations, but a fresh random choice of object types.
        /// </summary>
        [SetUp]
        protected void SetUp()
        {
            // Unseeded, so the type given to each object can differ between runs, while names and
            // folders stay fixed.
            Random pRandom = new Random();

            // The group and user are created in their own transaction, before the later
            // transaction whose authorizations name them.
            Repository.ExecuteTransaction(delegate ()
            {
                IGroup pGroup = Repository.CreateGroup("G1", "", "");
                IUser pUser = Repository.CreateUser("U1", "", "", "");
                // Making U1 a member of G1 links the two principals that receive authorizations
                // below.
                pGroup.AddMember(pUser);
            });

            Repository.ExecuteTransaction(delegate () {
                // The model must be imported before the type lookup below, because
                // "RaltaDor.ICR.Model" only exists after the import.
                ImportModel(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.RaltaDor.ICR.icemodel");
                // The list starts from the RaltaDor.ICR.Model type and must not be empty. If it
                // were, every Random.Next(pObjTypes.Length) below would return 0, and indexing the
                // empty array would throw.
                IObjType[] pObjTypes = ModelUtils.GetAllObjTypesOf(Repository.GetObjTypeByName("RaltaDor.ICR.Model"), false).ToArray();
               
                IFolder pRootFolder = Repository.RootFolder;
                // F0 sits under the root with children F1, F2 and F3, and each of these has two
                // children, for example F11 and F12 under F1.
                IFolder pF0 = pRootFolder.CreateChild("F0", "");
                IFolder pF1 = pF0.CreateChild("F1", "");
                IFolder pF11 = pF1.CreateChild("F11", "");
                IFolder pF12 = pF1.CreateChild("F12", "");
                IFolder pF2 = pF0.CreateChild("F2", "");
                IFolder pF21 = pF2.CreateChild("F21", "");
                IFolder pF22 = pF2.CreateChild("F22", "");
                IFolder pF3 = pF0.CreateChild("F3", "");
                IFolder pF31 = pF3.CreateChild("F31", "");
                IFolder pF32 = pF3.CreateChild("F32", "");

                // Only F0 and its three children get keys; the test finds F0 through key F, and
                // the second-level folders have no key.
                pF0.AddKey("F");
                pF1.AddKey("F1");
                pF2.AddKey("F2");
                pF3.AddKey("F3");

                // G1 gets write access on F0 and the F1 branch, U1 gets it directly on the F2
                // branch, and the F3 branch gets no authorization, so the three branches differ
                // for a check as U1.
                Repository.AddAuthorization(pF0, "G1", AuthorizationLevel.Write);
                Repository.AddAuthorization(pF1, "G1", AuthorizationLevel.Write);
                Repository.AddAuthorization(pF11, "G1", AuthorizationLevel.Write);
                Repository.AddAuthorization(pF12, "G1", AuthorizationLevel.Write);
                Repository.AddAuthorization(pF2, "U1", AuthorizationLevel.Write);
                Repository.AddAuthorization(pF21, "U1", AuthorizationLevel.Write);
                Repository.AddAuthorization(pF22, "U1", AuthorizationLevel.Write);

                // Each folder holds two objects except F1, F2 and F3, which hold one each, giving
                // 17. The names encode the folder, for example O2.1-2 is the second object in F21.
                pObjTypes[pRandom.Next(pObjTypes.Length)].CreateObject(pF0, "O-1", "");
                pObjTypes[pRandom.Next(pObjTypes.Length)].CreateObject(pF0, "O-2", "");
                pObjTypes[pRandom.Next(pObjTypes.Length)].CreateObject(pF1, "O1-1", "");
                pObjTypes[pRandom.Next(pObjTypes.Length)].CreateObject(pF11, "O1.1-1", "");
                pObjTypes[pRandom.Next(pObjTypes.Length)].CreateObject(pF11, "O1.1-2", "");
                pObjTypes[pRandom.Next(pObjTypes.Length)].CreateObject(pF12, "O1.2-1", "");
                pObjTypes[pRandom.Next(pObjTypes.Length)].CreateObject(pF12, "O1.2-2", "");
                pObjTypes[pRandom.Next(pObjTypes.Length)].CreateObject(pF2, "O2-1", "");
                pObjTypes[pRandom.Next(pObjTypes.Length)].CreateObject(pF21, "O2.1-1", "");
                pObjTypes[pRandom.Next(pObjTypes.Length)].CreateObject(pF21, "O2.1-2", "");
                pObjTypes[pRandom.Next(pObjTypes.Length)].CreateObject(pF22, "O2.2-1", "");
                pObjTypes[pRandom.Next(pObjTypes.Length)].CreateObject(pF22, "O2.2-2", "");
                pObjTypes[pRandom.Next(pObjTypes.Length)].CreateObject(pF3, "O3-1", "");
                pObjTypes[pRandom.Next(pObjTypes.Length)].CreateObject(pF31, "O3.1-1", "");
                pObjTypes[pRandom.Next(pObjTypes.Length)].CreateObject(pF31, "O3.1-2", "");
                pObjTypes[pRandom.Next(pObjTypes.Length)].CreateObject(pF32, "O3.2-1", "");
                pObjTypes[pRandom.Next(pObjTypes.Length)].CreateObject(pF32, "O3.2-2", "");
            });
        }


        /// <summary>
        /// No assertion is made: the test passes when parsing and executing the query do not throw,
        /// and the rows are only written out.
        /// </summary>
        [Test]
        public void FindObjectFolderTreeAuthorizedTest()
        {
            // Range FolderTree together with FolderId limits the search to a folder subtree.
            // IsExactType false also admits types derived from RaltaDor.ICR.Model, which matters
            // because SetUp creates objects of several types drawn from that type.
            string      sXmlSpec = "<FindQuery Name='TreeAuthorized' ObjTypeName='RaltaDor.ICR.Model' IsExactType='false' Range='FolderTree' CheckAuthorization='true'>" +
			        "  <Field Name='FolderName' ItemType='Object' FieldType='FolderName' />" +
			        "  <Field Name='Name'       ItemType='Object' FieldType='Name' />" +
		        "</FindQuery>";
            FindQuerySpecification pSpec = DatabaseUtils.GetFindQuerySpecification(sXmlSpec);

            // Parameters come from the specification, and only FolderId and UserName are changed;
            // every other value keeps what GetParameters returned.
            FindQueryParameters pParams = (FindQueryParameters)pSpec.GetParameters();
            // Key F resolves to F0, so the range starts at the top of the created tree.
            pParams.FolderId = Repository.GetFolderByKey("F").Id;
            // U1 is the user for the authorization check requested by CheckAuthorization='true' in
            // the XML.
            pParams.UserName = "U1";
            DbTable pTable = (DbTable)Repository.ExecuteQuery(pSpec, pParams);
            foreach (DbTableRow pRow in pTable.Rows)
            {
                // Column 0 is FolderName and column 1 is Name, in the order of the Field elements
                // in the XML.
                OutputText.WriteLine(pRow[0] + " | " + pRow[1]);
            }
        }
    }
}
