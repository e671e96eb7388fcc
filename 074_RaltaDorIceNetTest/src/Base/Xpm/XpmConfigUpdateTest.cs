using NUnit.Framework;

using RaltaDor.IceNet.Test.Base.Database.Config;


namespace RaltaDor.IceNet.Test.Base.Xpm
{
	/// <summary>
	/// Test case for data model design/meta-model configuration update.
	/// </summary>
	/// <remarks>
	/// This test base implementation extends the test execution with XPM'S environment.
	/// </remarks>
	[TestFixture]
	[Category("Database")]
	public class XpmConfigUpdateTest : ConfigUpdateTest
	{
		#region Set-up / tear-down
		/// <summary>
		/// Runs after the base fixture's set-up, so the configured types are switched to extended
		/// mode.
		/// </summary>
		[SetUp]
		protected void XpmSetUp()
		{
			XpmTestUtils.SetUp_SwitchModelToXpm(Repository);
		}

		/// <summary>
		/// Removes every non-Core type after each test so the next configuration test starts from
		/// the base model.
		/// </summary>
		[TearDown]
		protected void XpmTearDown()
		{
			XpmTestUtils.TearDown_RemoveAllXpmRelatedModelItems(Repository);
		}
		#endregion
	}
}
