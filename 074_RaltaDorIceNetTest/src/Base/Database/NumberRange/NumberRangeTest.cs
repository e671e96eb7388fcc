using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using NUnit.Framework;

namespace RaltaDor.IceNet.Test.Base.Database.NumberRange
{
	/// <summary>
	/// Test class to run a walkthrough test of IceNet number ranges.
	/// </summary>
	[TestFixture, Category("Database")] 
	public class NumberRangeTest : DatabaseTestBase
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="NumberRangeTest"/> class.
		/// </summary>
		public NumberRangeTest() {}
		#endregion
		
		#region Test Methods
		[SetUp]
		protected void SetUp()
		{
		}

		/// <summary>
		/// Basic interface methods test for number ranges.
		/// </summary>
		[Test] 
		public void WalkThroughTest()
		{
			// Create a number range
			Repository.ExecuteTransaction(delegate() 
			{
				// The range is created with bounds 0 and 100, then MinValue is raised to 1; Reset
				// comes after that so that counting starts at 1, which the next transaction
				// asserts.
				INumberRange nr = Repository.CreateNumberRange("NR.1", "NR.1", "", 0, 100);
				nr.DisplayName = "NR #1";
				nr.MinValue = 1;
				nr.Reset();
			});
			// Values are drawn in a new transaction because using a range in the transaction that
			// created or changed it raises a ModelException (see the deadlock tests).
			Repository.ExecuteTransaction(delegate() 
			{
				INumberRange nr = Repository.GetNumberRangeByName("NR.1");
				// GetNextValue consumes a value, while NextValuePreview only reads the next one: 1
				// is taken, so the preview shows 2.
				long first = nr.GetNextValue();
				long next = nr.NextValuePreview;
				Assert.AreEqual(1, first, "First number retrieves must be 1.");
				Assert.AreEqual(2, next, "Next number must be 2.");
				// A block of 10 starting at 2 takes the values 2 to 11, so the preview then shows
				// 2 + 10 = 12.
				long firstInBlock = nr.GetNextValueBlock(10);
				long nextAfterBlock = nr.NextValuePreview;
				Assert.AreEqual(2, firstInBlock, "Subsequently number number block must start with 2.");
				Assert.AreEqual(12, nextAfterBlock, "Next number after block retrieval must be 12.");
			});
			// Destroy number range
			Repository.ExecuteTransaction(delegate() 
			{
				// The range is destroyed so that "NR.1" can be created again by other tests.
				Repository.GetNumberRangeByName("NR.1").Destroy();
			});		
		}
		
		/// <summary>
		/// Tests for deadlock at usage of number ranges inside transactions where they are also updated
		/// (The expected result is really ensured only for MS SQL ).
		/// </summary>
		[Test]
		public void DeadlockTest1() 
		{
			// Creating, modifying and consuming a number in a single transaction will lead to a deadlock if the number range 
			// is also updated in the transaction
			TestDelegate td = delegate()
			{
				// Create, change and consume all happen in one transaction; the repository must
				// refuse this with a ModelException instead of blocking.
				Repository.ExecuteTransaction(delegate() 
				{
					INumberRange nr1 = Repository.CreateNumberRange("NR.1", "NR.1", "", 0, 100);
					nr1.DisplayName = "NR #1";
					nr1.MinValue = 1;
					nr1.Reset();
		
					// Consume number in the same transaction
					nr1.GetNextValue();
				});			
			};
			
			// The second argument is only the message shown on failure.
			Assert.Throws<ModelException>(td, "ExpectNumberRangeUpdateAndUsageInSameTransaction");
		}

		/// <summary>
		/// Tests for deadlock at usage of number ranges inside transactions where they are also updated
		/// (The expected result is really ensured only for MS SQL ).
		/// </summary>
		[Test]
		public void DeadlockTest2() 
		{
			// Creating, modifying and consuming a number in a single transaction will lead to a deadlock if the number range 
			// is also updated in the transaction
			TestDelegate td = delegate()
			{
				Repository.ExecuteTransaction(delegate() 
				{
					INumberRange nr1 = Repository.CreateNumberRange("NR.1", "NR.1", "", 0, 100);
					nr1.DisplayName = "NR #1";
					nr1.MinValue = 1;
					nr1.Reset();

					// Reading only the preview, without consuming a value, is refused in the same
					// way as GetNextValue.
					long test = nr1.NextValuePreview;
				});	
			};
			
			Assert.Throws<ModelException>(td, "ExpectNumberRangeUpdateAndUsageInSameTransaction");
		}

		/// <summary>
		/// Checks that an exception is a ModelException with error code 3210.
		/// </summary>
		public void ExpectNumberRangeUpdateAndUsageInSameTransaction(Exception ex)
		{
			ExpectIceNetExceptionErrorCode<ModelException>(ex, 3210);
		}
		#endregion
	}
}
