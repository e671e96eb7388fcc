/*
 * Walks a number range through an in-process repository: it is created with bounds 0 and 100, its
 * minimum is raised to 1 and it is reset, then it is fetched again by name to draw one value and a
 * block of values.
 */
#region Using directives

using NUnit.Framework;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;

#endregion

namespace RaltaDor.IceNet.Test.Base.InProc {
    [TestFixture]
    public class InProcNumberRangeTest {

        IRepository m_pRepository;

        [SetUp]
        protected void SetUp() {
            IInProcRepositoryFactory pFactory =
                IceNetSdk.GetInProcRepositoryFactory();
            m_pRepository = pFactory.CreateRepository();           
        }
        
        [TearDown]
        protected void TearDown() {
        }

        [Test]
        public void WalkThroughTest()  {
            INumberRange pNumberRange1;
            pNumberRange1 = m_pRepository.CreateNumberRange("NR.1", "NR.1", "", 0, 100);
            pNumberRange1.DisplayName = "NR #1";
            pNumberRange1.MinValue = 1;
            // Reset after raising MinValue makes the next value start at 1, as the first assertion
            // expects.
            pNumberRange1.Reset();
            INumberRange pNumberRange2 = m_pRepository.GetNumberRangeByName("NR.1");
            long lNumber1 = pNumberRange2.GetNextValue();
            // NextValuePreview reports the next value without consuming it.
            long lNumber2 = pNumberRange2.NextValuePreview;
            Assert.AreEqual(1, lNumber1, @"First number retrieves must be 1.");
            Assert.AreEqual(2, lNumber2, @"Next number must be 2.");

            // A block of 10 starting at 2 consumes 2 through 11, so the preview afterwards is 12.
            long lBlockStart = pNumberRange2.GetNextValueBlock(10);
            long lBlockNumber = pNumberRange2.NextValuePreview;
            
            Assert.AreEqual(2, lBlockStart, @"Subsequently number number block must start with 2.");
            Assert.AreEqual(12, lBlockNumber, @"Next number after block retrieval must be 12.");
            // The range is destroyed at the end, so nothing created by the test stays in the
            // repository.
            m_pRepository.GetNumberRangeByName("NR.1").Destroy();
        }
    }
}
