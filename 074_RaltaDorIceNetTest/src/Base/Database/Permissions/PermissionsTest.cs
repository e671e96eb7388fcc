/*
 * Checks that authorizations granted to a group or role reach users through nested membership.
 * SetUp builds chains G0 to G9 and R0 to R9, where each new group or role becomes a member of the
 * one before, then adds users U0 to U9 to G9 and R9. The test grants Write to the chain heads G0
 * and R0 and asserts that users nine levels down hold effective Write.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using NUnit.Framework;

namespace RaltaDor.IceNet.Test.Base.Database.Permissions
{
	/// <summary>
	/// Test class to test permissions.
	/// </summary>
	[TestFixture, Category("Database")]
	public class PermissionsTest : DatabaseTestBase
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="PermissionsTest"/> class.
		/// </summary>
		public PermissionsTest() 
            : base(new[] { "RaltaDor.IceNet.Domain" } )
		{}
		#endregion

		#region Test Methods
		[SetUp]
		protected void SetUp()
		{
            Repository.ExecuteTransaction(delegate()
			{
				// Holds the group created in the previous iteration so that G0 contains G1, G1
				// contains G2, and so on; after the loop it refers to G9.
				IGroup previousGroup = null;
				// Create a bunch of groups with teams
				for (int n = 0; n < 10; n++)
				{
					IGroup g = Repository.CreateGroup("G" + n, "", "");
					if (previousGroup != null)
						previousGroup.AddMember(g);
					previousGroup = g;
				}

				// Create a bunch of roles with teams
                IRole previousRole = null;
				for (int n = 0; n < 10; n++)
				{
                    IRole r = Repository.CreateRole("R" + n, "", "");
					if (previousRole != null)
						previousRole.AddMember(r);
					previousRole = r;
				}

                // Create a bunch of users...
                for (int n = 0; n < 10; n++)
                {
                    // Each user joins only the deepest group and role, so any permission they gain
                    // from G0 or R0 must pass through every intermediate level.
                    IUser u = Repository.CreateUser("U" + n, "", "", "", "");
                    // ... as members of the deepest group...
                    if (previousRole != null)
                        previousGroup.AddMember(u);
                    // ... and of the deepest role
                    if (previousRole != null)
                    {
                        previousRole.AddMember(u);
                    }
                } 
            });
        }

        [Test]
        public void EffectivePermissionsTest()
        {
            Repository.ExecuteTransaction(delegate()
            {
                Repository.AddAuthorization(Repository.RootFolder, "G0", AuthorizationLevel.Write);
            });
            // Checked after the granting transaction has finished; U1 reaches G0 only through G9
            // up to G1.
            Assert.IsTrue(Repository.HasAuthorization(Repository.RootFolder, "U1", AuthorizationLevel.Write),
                "U1 should have effective write permission due to recursive membership in G0.");
            
            Repository.ExecuteTransaction(delegate()
                                              {
                    // The target is given by the name System.Development rather than by an object,
                    // and the grant goes to role R0 instead of a group.
                    Repository.AddAuthorization("System.Development", "R0", AuthorizationLevel.Write);
            });
            Assert.IsTrue(Repository.HasAuthorization("System.Development", "U4", AuthorizationLevel.Write),
                "U4 should have effective write permission due to recursive membership in R0.");
		}
        #endregion
    }
}
