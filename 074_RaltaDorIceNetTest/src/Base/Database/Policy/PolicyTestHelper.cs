/*
 * Creates test data in the repository: policies, users and one object, each batch inside its own
 * ExecuteTransaction call. Every policy is attached to a policy class named "T", which is looked
 * up first and created only when missing, so repeated calls against one database share it. The
 * test object likewise reuses or creates its package and object type. Each result is assigned from
 * inside the transaction lambda to a local and returned once ExecuteTransaction has finished.
 */
using System.Linq;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Test.Base.Database.Policy
{
  class PolicyTestHelper
  {
    private readonly IDatabaseRepository Repository;

    internal PolicyTestHelper(IDatabaseRepository repository)
    {
      Repository = repository;
    }

    internal IPolicy CreatePolicy(string name, string description = "")
    {
      // Wraps the single pair in a one-element array and returns its only policy.
      return CreatePolicies((name, description))[0];
    }

    internal IPolicy[] CreatePolicies(params (string name, string description)[] nameDescriptionPairs)
    {
      IPolicy[] policies = null;
      Repository.ExecuteTransaction(() =>
      {
        if (!Repository.TryGetPolicyClassByName("T", out var pc))
        {
          pc = Repository.CreatePolicyClass("T", "T");
        }

        // ToArray runs every CreatePolicy call now, inside the transaction; a lazy Select alone
        // would defer the creation until after it.
        policies = nameDescriptionPairs.Select(l => Repository.CreatePolicy(l.name, l.description, pc)).ToArray();
      });
      return policies;
    }

    internal IUser CreateTestUser()
    {
      return CreateUser("TestUser");
    }

    internal IUser CreateUser(string name)
    {
      IUser user = null;
      // Only the name is given; the other three fields are passed as empty strings.
      Repository.ExecuteTransaction(() => user = Repository.CreateUser(name, "", "", ""));
      return user;
    }

    internal IObject CreateTestObject()
    {
      IObject obj = null;
      Repository.ExecuteTransaction(() =>
      {
        if (!Repository.TryGetPackageByName("TestPackage", out var package))
        {
          package = Repository.CreatePackage("TestPackage", "Test Package", "", "1.0.0.0");
        }

        if (!Repository.TryGetObjTypeByName("TestPackage.TestObjType", out var objType))
        {
          objType = Repository.CreateObjType("TestPackage.TestObjType", "Test Package", "", false, package);
        }

        // The object is created directly in the repository's RootFolder under the fixed name
        // "TestObject".
        obj = objType.CreateObject(Repository.RootFolder, "TestObject");
      });
      return obj;
    }
  }
}
