using NUnit.Framework;

using RaltaDor.IceNet.Test.Base.Database.Query;


namespace RaltaDor.IceNet.Test.Base.Xpm
{
	/// <summary>
	/// Test case for anchor object set queries
	/// </summary>
	/// <remarks>
	/// This test base implementation extends the test execution with XPM'S environment.
	/// </remarks>
	[TestFixture]
	[Category("Database")]
	public class XpmAnchorObjectSetQueryTest : AnchorObjectSetQueryTest
	{
		#region Set-up / tear-down
		/// <summary>
		/// Runs after the base fixture's set-up, so the types it creates are the ones switched to
		/// extended mode.
		/// </summary>
		[SetUp]
		protected void XpmSetUp()
		{
			XpmTestUtils.SetUp_SwitchModelToXpm(Repository);
		}

		/// <summary>
		/// Removes every non-Core type after each test so the next test starts from the base model.
		/// </summary>
		[TearDown]
		protected void XpmTearDown()
		{
			XpmTestUtils.TearDown_RemoveAllXpmRelatedModelItems(Repository);
		}
		#endregion
	}
}
