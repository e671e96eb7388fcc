/*
 * Tests resource-text lookup under a forced German culture, and the Levenshtein distance helpers
 * against a table of string pairs. SetUp saves the thread's culture and UI culture and TearDown
 * restores both, so the de-DE setting made in each test does not leak into later tests on the same
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Utils
{
	[TestFixture]
	public class TextUtilsTest
	{
		#region Test fixture setup and teardown
		private CultureInfo m_dOriginalCulture;
		private CultureInfo m_dOriginalUICulture;

		[SetUp]
		protected void SetUp()
		{
			// Both cultures are captured because the tests overwrite both.
			m_dOriginalCulture = Thread.CurrentThread.CurrentCulture;
			m_dOriginalUICulture = Thread.CurrentThread.CurrentUICulture;
		}

		[TearDown]
		protected void TearDown()
		{
			Thread.CurrentThread.CurrentCulture = m_dOriginalCulture;
			Thread.CurrentThread.CurrentUICulture = m_dOriginalUICulture;
		}
		#endregion

		[Test]
		public void SimpleTest()
		{
			// Setting both cultures to de-DE makes the lookups resolve to German texts such as
			// "Paket".
			Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");

			var txt = TextUtils.GetResourceText("Test", "T_Package");
			OutputText.WriteLine(txt);
			Assert.AreEqual("Paket", txt);

			txt = TextUtils.GetResourceText("Test", "TEST_ObjType");
			OutputText.WriteLine(txt);
			Assert.AreEqual("Objekttyp", txt);

			// The third argument is the fallback, returned here because the key does not exist in
			// the component.
			txt = TextUtils.GetResourceText("Test", "Not_Available", "N/A");
			OutputText.WriteLine(txt);
			Assert.AreEqual("N/A", txt);

			// An unknown component also yields the fallback rather than an exception.
			txt = TextUtils.GetResourceText("Toast", "Component_Not_Available", "N/A");
			OutputText.WriteLine(txt);
			Assert.AreEqual("N/A", txt);
		}

		[Test]
		public void BulkTest()
		{
			Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");

			// GetAllResourceTexts returns a dictionary, so the checks look at Keys and Values
			// separately and cannot tell which value belongs to which key.
			var texts = TextUtils.GetAllResourceTexts("Test");
			foreach (var kvp in texts)
			{
				OutputText.WriteLine("{0}={1}", kvp.Key, kvp.Value);
			}

			Assert.Contains("TEST_ObjType", texts.Keys);
			Assert.Contains("Objekttyp", texts.Values);

			Assert.Contains("T_Package", texts.Keys);
			Assert.Contains("Paket", texts.Values);

			// These two keys must be listed even under de-DE, whichever cultures they have entries
			// for.
			Assert.Contains("TestTextInvariantOnly", texts.Keys);
			Assert.Contains("TestTextAllCultures", texts.Keys);
		}

		// Test class
		public class TextProvider : ITextProvider
		{
			/// <summary>
			/// Knows a single key and returns null for every other key, whatever component or
			/// culture is given.
			/// </summary>
			public string GetText(string component, string key, CultureInfo culture)
			{
				if (key == "TEST_ObjType")
				{
					return "Objekttyp";
				}

				return null;
			}

			/// <summary>
			/// Returns the same fixed two entries whatever component or culture is passed.
			/// </summary>
			public IDictionary<string, string> GetAllTexts(string component, CultureInfo culture)
			{
				return new Dictionary<string, string>
				{{"TEST_ObjType", "Objekttyp"}, {"TEST_RelType", "Relationstyp"}};
			}
		}

		/// <summary>
		/// Each case gives the expected edit count: "He1lo Wor1d" against "Hello World" needs 2
		/// substitutions, and "Hello World, this is a string." against "Hello World." needs 18
		/// deletions, because the final '.' matches. Most pairs also appear in reverse order, so
		/// the distance must be symmetric.
		/// </summary>
		[Test]
		/* test cases from Wikipedia: https://en.wikipedia.org/wiki/Levenshtein_distance */
		[TestCase("", "", 0)]
		[TestCase("test", "test", 0)]
		[TestCase("abcdefghijklmnopqrstuvwxyz", "abcdefghijklmnopqrstuvwxyz", 0)]
		[TestCase("He1lo Wor1d", "Hello World", 2)]
		[TestCase("Hello World", "He1lo Wor1d", 2)]
		[TestCase("He1lo Wor1d", "Hell0 World", 3)]
		[TestCase("Hell0 World", "He1lo Wor1d", 3)]
		[TestCase("Hello World", "Hello World!", 1)]
		[TestCase("Hello World, this is a string.", "Hello World.", 18)]
		[TestCase("Hello World!", "Hello World", 1)]
		[TestCase("Hello World.", "Hello World, this is a string.", 18)]
        [TestCase("ello World", "Hello World", 1)]
        [TestCase("Hello Worl", "Hello World", 1)]
        [TestCase("Hello World", "ello World", 1)]
        [TestCase("Hello World", "Hello Worl", 1)]
        [TestCase("Hell World", "Hello World", 1)]
        [TestCase("Hello World", "Hell World", 1)]
		[TestCase("bbbbbbbbbbbbbbbbbbbbbbbba", "bbbbbbbbbbbbbbbbbbbbbbbbz", 1)]
		[TestCase("abbbbbbbbbbbbbbbbbbbbbbbb", "zbbbbbbbbbbbbbbbbbbbbbbbb", 1)]
		[TestCase("yorwyeawgn", "xcodeuwtnx", 8)]
		[TestCase("yorwyeagwn", "xcodeuwtnx", 9)]
		[TestCase("yorwyeagnw", "xcodeuwtnx", 9)]
		[TestCase("yorwyaegnw", "xcodeuwtnx", 9)]
		[TestCase("yorwyeawgnb", "xcodeuwtnx", 8)]
		[TestCase("byorwyeawgn", "xcodeuwtnx", 8)]
		[TestCase("yorwyeawgn", "xcodeuwtnxb", 9)]
		[TestCase("yorwyeawgn", "bxcodeuwtnx", 8)]
		[TestCase("yorwyeagwnb", "xcodeuwtnx", 9)]
		[TestCase("yorwyeagnwb", "xcodeuwtnx", 10)]
		[TestCase("yorwyaegnwb", "xcodeuwtnx", 10)]
        /* Special cases */
        [TestCase("abdegjklsjgofmdlacmpdv", "adbegjlkjsogmdaalcmpvd", 10)]
        [TestCase("aaaabbbbccccddddeeee", "aaababbcbccdcddedeee", 5)]
        [TestCase("xkzQJEnvucuhXyKYGqtY", "YTZkcmyTyrvuhDLmswfM", 19)]
        [TestCase("BDLZfcIOFxTwWBdGzZxp", "kDiHMMYqOMHkMTByTuGu", 18)]
        [TestCase("cBFZNfiKhzCtgbyoxqMP", "wwyUZFQsRbyUcozbPrtR", 20)]
        [TestCase("aaaabbbbccffccddddeeee", "aaababbcbcfcdcddedeee", 7)]
        [TestCase("aaaabbbbccfccddddeeee", "aaababbcbcffcdcddedeee", 6)]
		/* Test short cases */
		[TestCase("bla", "", 3)]
		[TestCase("", "blubb", 5)]
		public void LevenshteinDistanceTest(string value1, string value2, int expectedDistance)
		{
            // Both the direct call and the function bound to value1 by
            // GetLevenshteinDistanceFunction must give the same expected distance.
            int distance = TextUtils.GetLevenshteinDistance(value1, value2);
            Assert.AreEqual(expectedDistance, distance, "Invalid Levenshtein distance of [{0}] and [{1}].", value1, value2);

            int distance2 = TextUtils.GetLevenshteinDistanceFunction(value1).Invoke(value2);
            Assert.AreEqual(expectedDistance, distance2, "Invalid Levenshtein distance of [{0}] and [{1}].", value1, value2);
		}
	}
}
