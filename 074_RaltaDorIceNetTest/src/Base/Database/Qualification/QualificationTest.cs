/*
 * Covers creating qualifications, assigning them to a group at a folder or object, and querying
 * who holds them and where they are used. Before every test, SetUp creates group G1 and user U1
 * and makes U1 a member. Tests then create Q1 and assign it to G1. They either check which users
 * hold it or count where-used entries through DatabaseUtils.
 */
using System;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Qualification
{
    [TestFixture]
    [Category("Database")]
    public class QualificationTest : DatabaseTestBase
    {
        public QualificationTest()
            : base("RaltaDor.IceNet.Domain")
        {
        }

        [SetUp]
        protected void SetUp()
        {
            // Runs before each test in one transaction, so every test starts with G1 containing
            // U1.
            Repository.ExecuteTransaction(() => {
                var group = Repository.CreateGroup("G1", "", "");
                var user = Repository.CreateUser("U1", "", "", "");
                group.AddMember(user);
            });
        }

        [Test]
        public void CreateQualificationTest()
        {
            Repository.ExecuteTransaction(() => {
                var qualification = Repository.CreateQualification("Q1", "Q1", "Qualification 1");
                // Only logs the new ID; the test passes as long as nothing in the transaction
                // throws.
                OutputText.WriteLine("Created qualifcation [ID={0}].", qualification.Id);
            });
        }

        [Test]
        public void QualificationAssignmentTest()
        {
            Repository.ExecuteTransaction(() => {
                var qualification = Repository.CreateQualification("Q1", "Q1", "Qualification 1");
                OutputText.WriteLine("Created qualifcation [ID={0}].", qualification.Id);
                // Q1 is assigned to G1 only, so the check for U1 goes through the G1 membership
                // made in SetUp.
                Repository.AssignQualification(Repository.RootFolder, "G1", "Q1");
                Repository.CheckQualification(Repository.RootFolder, "U1", "Q1");
                // Administrator is not added to G1 in this file, yet it is checked here and again
                // after the removal.
                Repository.CheckQualification(Repository.RootFolder, "Administrator", "Q1");
                Repository.RemoveQualification(Repository.RootFolder, "G1", "Q1");
                // Once G1 loses Q1 at the root folder, U1 must no longer hold it.
                Assert.AreEqual(false, Repository.HasQualification(Repository.RootFolder, "U1", "Q1"));
                Repository.CheckQualification(Repository.RootFolder, "Administrator", "Q1");
            });
        }

        [Test]
        public void QualificationWhereUsedListTest()
        {
            Repository.ExecuteTransaction(() => {
                Repository.CreateQualification("Q1", "Q1", "Qualification 1");
                // Creates a Core.File object F1 in the root folder and assigns Q1 to G1 on that
                // object instead of on a folder.
                var mainFile = Repository.GetObjTypeByName("Core.File").CreateObject(Repository.RootFolder, "F1");
                Repository.AssignQualification(mainFile, "G1", "Q1");
            });

            // Queried after the transaction finishes: first with no type filter, then filtered by
            // Core.File and by Core.Object.
            var whereUsedList = DatabaseUtils.GetQualificationWhereUsedList(Repository, "G1", "Q1");
            var whereUsedList1 = DatabaseUtils.GetQualificationWhereUsedList(Repository, "G1", "Q1", "Core.File");
            var whereUsedList2 = DatabaseUtils.GetQualificationWhereUsedList(Repository, "G1", "Q1", "Core.Object");

            Assert.AreEqual(1, whereUsedList.Length);

            Assert.AreEqual(1, whereUsedList1.Length);

            // Even the Core.Object filter must find the single entry made on the Core.File object
            // F1.
            Assert.AreEqual(1, whereUsedList2.Length);
        }
    }
}
