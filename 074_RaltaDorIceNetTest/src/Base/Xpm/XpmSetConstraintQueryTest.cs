using NUnit.Framework;

using RaltaDor.IceNet.Test.Base.Database.Query;


namespace RaltaDor.IceNet.Test.Base.Xpm
{
	/// <remarks>
	/// This test base implementation extends the test execution with XPM'S environment.
	/// </remarks>
	[TestFixture]
	[Category("Database")]
	public class XpmSetConstraintQueryTest : SetConstraintQueryTest
	{
		#region Set-up / tear-down
		/// <summary>
		/// Runs after the base fixture's set-up, so its types are switched to extended mode.
		/// </summary>
		[SetUp]
		protected void XpmSetUp()
		{
			XpmTestUtils.SetUp_SwitchModelToXpm(Repository);
		}

		/// <summary>
		/// Removes every non-Core type after each test so the next test starts clean.
		/// </summary>
		[TearDown]
		protected void XpmTearDown()
		{
			XpmTestUtils.TearDown_RemoveAllXpmRelatedModelItems(Repository);
		}
		#endregion
	}
}
