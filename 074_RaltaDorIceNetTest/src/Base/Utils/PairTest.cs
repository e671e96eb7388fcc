using System.Collections.Generic;
using NUnit.Framework;

using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Utils
{
    /// <summary>
    /// Testfälle für die Klasse <see cref='PairTest'/>.<br/>
    /// Stellt Testfälle für <see cref='Pair'/> zur Verfügung. 
    /// </summary>
    [TestFixture]
    public class PairTest
    {
        /// <summary>
        /// Testet die Verwendung von <c>Pair</c> als Schlüssel in einem Dictionary.
        /// </summary>
        [Test]
        public void DictionaryTest()
        {
            // Pair keys must supply value equality and a matching hash code, or lookups with new
            // instances would miss.
            Dictionary<Pair<int, string>, string> dic = new
              Dictionary<Pair<int, string>, string>();

            dic[new Pair<int, string> (23, "test")] = "blarb";
            dic[Pair.Make(24, "test")]              = "blubb";
            // Same number, different string: both parts take part in equality.
            dic[Pair.Make(24, "tast")]              = "bonk";

            // A freshly made pair with equal parts finds the entry stored by constructor.
            Assert.AreEqual(true,   dic.ContainsKey(Pair.Make(23, "test")), "FindExisting");
            Assert.AreEqual(false,  dic.ContainsKey(Pair.Make(23, "tast")), "MissNotExisting");
        }
    }
}
