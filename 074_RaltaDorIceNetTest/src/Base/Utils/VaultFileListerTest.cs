/*
 * Fills a temporary folder with 1001 files in two levels of prefix subfolders named from each
 * file's GUID, then pages through them with VaultFileLister.ListFiles, 50 at a time, passing the
 * last returned uuid as the cursor. The total count listed must equal the number of files written.
 */
using System;
using System.IO;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Utils
{
	[TestFixture]
	public class VaultFileListerTest
	{
		
		[Test]
		public void SimpleTest()
		{
			var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(dir);

			var baseFileCount = 1001;

			for (int i = 0; i < baseFileCount; i++)
			{
				var uuid = Guid.NewGuid().ToString();

				// A file named "abcd1234-..." lands in "ab/abcd/", so several files may share the
				// same folders, hence the existence checks.
				if (!Directory.Exists(System.IO.Path.Combine(dir, uuid.Substring(0,2))))
				{
					Directory.CreateDirectory(System.IO.Path.Combine(dir, uuid.Substring(0,2)));
				}

				if (!Directory.Exists(System.IO.Path.Combine(dir, uuid.Substring(0, 2), uuid.Substring(0, 4))))
				{
					Directory.CreateDirectory(System.IO.Path.Combine(dir, uuid.Substring(0, 2), uuid.Substring(0, 4)));
				}

				File.WriteAllText(System.IO.Path.Combine(dir, uuid.Substring(0, 2), uuid.Substring(0, 4), uuid), "test");
			}

			var count = 0;
			var finished = false;
			string lastUuid = null;

			while(!finished)
			{
				var result = VaultFileLister.ListFiles(dir, 0, 50, true, lastUuid);
				foreach (var item in result)
				{
					OutputText.WriteLine(item.ContentUuid + " - " + item.ContentSize);
					count++;
					lastUuid = item.ContentUuid;
				}
				OutputText.WriteLine("----");

				// Paging ends only on an empty page: with 1001 files the last full page is
				// followed by one with a single item, then an empty one.
				finished = result.Count == 0;
			}

			// Clean up
			Directory.Delete(dir, true);

			Assert.AreEqual(baseFileCount, count);
		}
	}
}
