using System;
using System.Security.Cryptography;
using NUnit.Framework;

using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Utils
{
    /// <summary>
    /// Testfälle für die Klasse <see cref='ReflectionUtilsTest'/>.<br/>
    /// Stellt Testfälle für <see cref='ReflectionUtils'/> zur Verfügung. 
    /// </summary>
    [TestFixture]
    public class ReflectionUtilsTest
    {
        /// <summary>
        /// Testet die Auflösung von Typen.
        /// </summary>
        [Test]
        public void GetTypeTest()
        {
            // The name is assembly-qualified, so the type is found in the given test assembly by
            // its simple name.
            Type t = ReflectionUtils.GetType("RaltaDor.IceNet.Test.Base.Utils.ReflectionUtilsTest,RaltaDor.IceNet.Test");

            Console.WriteLine(t.FullName);
            Assert.AreEqual("RaltaDor.IceNet.Test.Base.Utils.ReflectionUtilsTest", t.FullName);
        }

    }
}
