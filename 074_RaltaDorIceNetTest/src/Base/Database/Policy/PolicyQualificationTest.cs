/*
 * Builds a data set in SetUp, then checks Repository.HasPolicyQualification per object. Setup
 * imports a model and data from embedded resources and creates two qualifications and two policies
 * of one class. It walks the folder tree so that every Booking joins P1 and every Car joins P2,
 * then assigns Q1 to P1 and PEP.Owner to P2 for "Everyone". The test expects a request to pass
 * when any listed qualification is the one on the object's policy.
 */
using System;
using System.Collections.Generic;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Policy
{
  [TestFixture, Category("Database")]
  public class PolicyQualificationTest : DatabaseTestBase
  {
    /// <summary>
    /// Reassigned by SetUp before each test from the imported data's root folder.
    /// </summary>
    private IFolder rootFolder;
    private IPolicyClass policyClass;

    public PolicyQualificationTest()
        : base("RaltaDor.IceNet.Domain")
    {
    }

    [SetUp]
    protected void SetUp()
    {
      // All setup runs in one transaction, so the model, data, policies and assignments are
      // written together.
      Repository.ExecuteTransaction(() => 
      {

        ImportModel(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.RaltaDor.ICR.icemodel");

        rootFolder = ImportData(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.FindQueryTest.icedata");

        Repository.CreateQualification("PEP.Owner", "PEP Owner", "");
        Repository.CreateQualification("Q1", "Q1", "");

        policyClass = Repository.CreatePolicyClass("T", "T", "");

        IPolicy noot = Repository.CreatePolicy("P1", "", policyClass);
        IPolicy mies = Repository.CreatePolicy("P2", "", policyClass);

        Queue<IFolder> queue = new Queue<IFolder>(new IFolder[] { rootFolder });

        // This is a breadth-first walk; the type pattern also ends the loop if a null folder is
        // dequeued.
        while (queue.Count > 0 && queue.Dequeue() is IFolder folder)
        {
          Array.ForEach(folder.GetObjects("RaltaDor.ICR.Booking", true), obj => noot.AddObject(obj));
          Array.ForEach(folder.GetObjects("RaltaDor.ICR.Car", true), obj => mies.AddObject(obj));

          Array.ForEach(folder.GetChildFolders(), child => queue.Enqueue(child));
        }

        Repository.AssignQualification(noot, "Everyone", "Q1");
        Repository.AssignQualification(mies, "Everyone", "PEP.Owner");

        // U1 gets nothing directly, so its qualifications come only through the "Everyone"
        // assignments.
        Repository.CreateUser("U1", "", "", "");
      });
    }

    [Test]
    public void HasQualificationTest()
    {
      IObject[] bookings = ModelUtils.GetObjectsOfType(Repository,
                                                       Repository.GetObjTypeByName("RaltaDor.ICR.Booking"), true);
      IObject[] cars = ModelUtils.GetObjectsOfType(Repository, Repository.GetObjTypeByName("RaltaDor.ICR.Car"), true);

      foreach (IObject item in bookings)
      {
        Assert.IsTrue(Repository.HasPolicyQualification(item, "U1", new[] { "Q1" }));
        Assert.IsFalse(Repository.HasPolicyQualification(item, "U1", new[] { "PEP.Owner" }));
      }
      
      foreach (IObject item in cars)
      {
        Assert.IsTrue(Repository.HasPolicyQualification(item, "U1", new[] { "Q1", "PEP.Owner" }));
        // Cars sit in P2, which has only PEP.Owner, so Q1 alone fails while the pair passes
        // through its one match.
        Assert.IsFalse(Repository.HasPolicyQualification(item, "U1", new[] { "Q1" }));
      }
    }
  }
}
