/*
 * Gives database test fixtures a teardown that, after each test, destroys relationship types and
 * non-Core object types.
 */
using NUnit.Framework;

using RaltaDor.IceNet.Test.Base.Database;


namespace RaltaDor.IceNet.Test.Base.Xpm
{
	/// <summary>
	/// Base implementation for test cases.
	/// </summary>
	public abstract class XpmTestBase : DatabaseTestBase
	{
		#region Set-up / tear-down
		[TearDown]
		protected void XpmTearDown()
		{
			XpmTestUtils.TearDown_RemoveAllXpmRelatedModelItems(Repository);
		}
		#endregion
	}
}
