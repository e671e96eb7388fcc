/*
 * Compresses a short ASCII text with ZipUtils, decompresses it again and requires the exact
 * original string, including the trailing newline.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Text;

namespace RaltaDor.IceNet.Test.Base.Utils
{
	[TestFixture]
	public class ZipUtilsTest
	{
		[Test]
		public void RoundtripTest()
		{
			var origUncompressed = $"Some weird text.{Environment.NewLine}";

			var compressed = ZipUtils.ZipBytes(Encoding.ASCII.GetBytes(origUncompressed));

			OutputText.WriteLine("=== Zipped content: ===" + Environment.NewLine + Convert.ToBase64String(compressed));

			var uncompressed = ZipUtils.UnzipBytes(compressed);
			var str = Encoding.ASCII.GetString(uncompressed);

			OutputText.WriteLine("=== Unzipped content: ===" + Environment.NewLine + str);

			Assert.AreEqual(origUncompressed, str);
		}
	}
}
