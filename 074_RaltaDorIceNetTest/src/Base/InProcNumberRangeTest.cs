using System;

using NUnit.Framework;

// RaltaDor
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects;

namespace RaltaDor.IceNet.Test.Base
{
	[TestFixture]
	public class InProcNumberRangeTest
	{
		private IRepository m_pRepository;

		#region Set up, tear down

		[SetUp]
		protected void SetUp()
		{
			// For this simple test, the repository is completely in memory (no database)

			IInProcRepositoryFactory pRepositoryFactory =
				IceNetSdk.GetInProcRepositoryFactory();

			// No file factory is registered because number ranges need no content storage.
			m_pRepository = pRepositoryFactory.CreateRepository();
		}

		[TearDown]
		protected void TearDown()
		{
		}

		#endregion

		#region Tests

		[Test]
		public void WalkThroughTest()
		{
			// Create a simple range

			INumberRange pNRToBeCreated = m_pRepository.CreateNumberRange(
				"NR.1", "NR.1", "",
				0L, 100L);

			pNRToBeCreated.DisplayName = "NR #1";
			// MinValue is set after creation, and Reset then moves the counter to it, so the first
			// value handed out is 1 and not the 0 passed when the range was made.
			pNRToBeCreated.MinValue = 1L;

			// Reset the range

			pNRToBeCreated.Reset();

			// Get range again

			INumberRange pRange = m_pRepository.GetNumberRangeByName("NR.1");

			// Get next number

			Int64 value = pRange.GetNextValue();
			Int64 preview = pRange.NextValuePreview;

			Assert.AreEqual(1L, value, "First number retrieves must be 1.");
			Assert.AreEqual(2L, preview, "Next number must be 2.");

			// Get next number with block

			Int64 value2 = pRange.GetNextValueBlock(10);
			// A block of 10 starting at 2 uses 2 through 11, so the next value is 2 + 10 = 12.
			Int64 preview2 = pRange.NextValuePreview;

			Assert.AreEqual(2L, value2, "Subsequently number number block must start with 2.");
			Assert.AreEqual(12L, preview2, "Next number after block retrieval must be 12.");

			// Destroy range

			m_pRepository.GetNumberRangeByName("NR.1").Destroy();
		}

		#endregion
	}
}
