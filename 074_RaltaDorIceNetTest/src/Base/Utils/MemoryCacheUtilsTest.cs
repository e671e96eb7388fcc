using System;
using NUnit.Framework;


namespace RaltaDor.IceNet.Test.Base.Utils
{
  // Inside the namespace, so MemoryCacheUtils is the SDK's and not the core's global one.
  using RaltaDor.IceNet.Sdk.Utils;


    /// <summary>
    /// Testfälle für die Klasse <see cref='MemoryCacheUtilsTest'/>.<br/>
    /// Stellt Testfälle für <see cref='MemoryCacheUtils'/> zur Verfügung. 
    /// </summary>
    [TestFixture]
    public class MemoryCacheUtilsTest
    {
        /// <summary>
        /// Testet den Memory-Cache
        /// </summary>
        [Test]
        public void SimpleTest()
        {
            // The entry expires one minute ahead in UTC, long enough for the reads that follow.
            MemoryCacheUtils.SetValue("bla", "blubb", DateTime.UtcNow.AddMinutes(1));

            object o;

            Assert.IsTrue(MemoryCacheUtils.TryGetValue("bla", out o));
            Assert.AreEqual("blubb", o);

            // An unknown key returns false rather than throwing.
            Assert.IsFalse(MemoryCacheUtils.TryGetValue("bla123", out o));
        }
    }
}
