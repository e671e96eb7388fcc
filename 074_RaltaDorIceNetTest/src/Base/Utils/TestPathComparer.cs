/*
 * NUnit tests for PathComparer: each test builds two path strings and checks that Equals and
 * Compare agree, expecting true and 0 for paths naming the same location and false with a signed
 * order otherwise. The cases cover nulls, empty or invalid input that must throw
 * ArgumentException, letter case, mixed, repeated and trailing separators, dot segments, UNC
 * names, relative paths and 8.3 short names from the Win32 API. Tests that change process state
 * undo it in finally blocks.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using NUnit.Framework;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Utils
{
    [TestFixture]
    public class TestPathComparer
    {
        /// <summary>
        /// Win32 call that writes the short (8.3) form of an existing path into the buffer and
        /// returns its length, or 0 on failure; SetLastError lets Marshal.GetLastWin32Error read
        /// the error code afterwards.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern uint GetShortPathName([MarshalAs(UnmanagedType.LPTStr)]string lpszLongPath,
                                                    [MarshalAs(UnmanagedType.LPTStr)]StringBuilder lpszShortPath,
                                                    uint cchBuffer);
        /// <summary>
        /// A single comparer instance, held in a field, is used by every test.
        /// </summary>
        PathComparer comparer = new PathComparer();

        [Test]
        public void TestNullParams()
        {
            String path1 = null;
            String path2 = null;
            // Two nulls count as equal and compare as 0.
            Assert.IsTrue(comparer.Equals(path1, path2));
            Assert.AreEqual(comparer.Compare(path1, path2), 0);
        }

        [Test]
        public void TestEmptyParam()
        {
            // The test passes only if a call inside throws ArgumentException, so the empty path
            // must be rejected rather than compared.
            Assert.Throws<ArgumentException>(() =>
            {
                String path1 = "";
                String path2 = @"c:\\";
                Assert.IsTrue(comparer.Equals(path1, path2));
                Assert.AreEqual(comparer.Compare(path1, path2), 0);
            });
        }

        [Test]
        public void TestNullParam()
        {
            String path1 = null;
            String path2 = @"c:\";
            Assert.IsFalse(comparer.Equals(path1, path2));
            // A null path sorts before any non-null path, and the reversed call below must give
            // the opposite sign.
            Assert.Less(comparer.Compare(path1, path2), 0); //should never normally check for much else than 0
            Assert.IsFalse(comparer.Equals(path2, path1));
            Assert.Greater(comparer.Compare(path2, path1), 0); //should never normally check for much else than 0
        }

        [Test]
        public void TestNotEqual()
        {
            String path1 = @"c:\";
            String path2 = @"d:\";
            Assert.IsFalse(comparer.Equals(path1, path2));
            // Different drives are unequal, with c: ordered before d:.
            Assert.Less(comparer.Compare(path1, path2), 0); //should never normally check for much else than 0
        }

        [Test]
        public void TestIdenticalEqual()
        {
            String path1 = @"c:\";
            String path2 = @"c:\";
            Assert.IsTrue(comparer.Equals(path1, path2));
            Assert.AreEqual(comparer.Compare(path1, path2), 0);
        }

        [Test]
        public void TestDifferentCaseEqual()
        {
            String path1 = @"C:\TEMP";
            String path2 = @"c:\temp";
            // Letter case is ignored.
            Assert.IsTrue(comparer.Equals(path1, path2));
            Assert.AreEqual(comparer.Compare(path2, path1), 0);
        }

        [Test]
        public void TestDifferentPathSeparatorEqual()
        {
            String path1 = @"C:/TEMP/file1";
            String path2 = @"c:\temp\file1";
            // Forward slashes and backslashes are treated as the same separator.
            Assert.IsTrue(comparer.Equals(path2, path1));
            Assert.AreEqual(comparer.Compare(path1, path2), 0);
        }

        [Test]
        public void TestTrailingSlashEqual()
        {
            String path1 = @"C:/TEMP/dir1/";
            String path2 = @"c:\temp\dir1";
            // A trailing separator does not change the result, in either argument order.
            Assert.IsTrue(comparer.Equals(path1, path2));
            Assert.IsTrue(comparer.Equals(path2, path1));
            Assert.AreEqual(comparer.Compare(path2, path1), 0);
        }

        [Test]
        public void TestMultipleTrailingSlashesEqual()
        {
            String path1 = @"C:/TEMP/dir1///";
            String path2 = @"c:\temp\dir1\";
            Assert.IsTrue(comparer.Equals(path1, path2));
            Assert.AreEqual(comparer.Compare(path1, path2), 0);
        }

        [Test]
        public void TestMultipleSeparatorsEqual()
        {
            // Runs of mixed separators must collapse to one.
            String path1 = @"C:/TEMP/\/dir1///";
            String path2 = @"c:\\temp\dir1\\\";
            Assert.IsTrue(comparer.Equals(path1, path2));
            Assert.AreEqual(comparer.Compare(path1, path2), 0);
        }

        [Test]
        public void TestDotsEqual()
        {
            String path1 = @"C:/TEMP/./dir1///dir2";
            // Dot segments are resolved: temp\dir2\..\dir1\.\dir2 becomes temp\dir1\dir2, which
            // matches path1.
            String path2 = @"c:\\temp\\dir2\..\dir1\.\\dir2\";
            Assert.IsTrue(comparer.Equals(path1, path2));
            Assert.AreEqual(comparer.Compare(path1, path2), 0);
        }

        [Test]
        public void TestUncPathsEqual()
        {
            // For UNC paths, the server name and the rest of the path are also compared without
            // regard to case or separator style.
            String path1 = @"\\localhost/TEMP/dir1/dir2";
            String path2 = @"\\LOCALHOST\temp\dir1\dir2\";
            Assert.IsTrue(comparer.Equals(path1, path2));
            Assert.AreEqual(comparer.Compare(path1, path2), 0);
        }

        [Test]
        public void TestInvalidPathCharacters()
        {
            Assert.Throws<ArgumentException>(() =>
            {
                // The '<' character is invalid in a path, so an ArgumentException is expected.
                String path1 = @"c:/TEMP/<dir1>/dir2";
                String path2 = @"c:\temp\<dir1>\dir2\";
                Assert.IsTrue(comparer.Equals(path1, path2));
                Assert.AreEqual(comparer.Compare(path1, path2), 0);
            });
        }

        [Test]
        public void TestRelative()
        {
            // The current directory is process-wide, so it is saved here and restored in finally
            // to keep other tests unaffected.
            String oldCurrentDirectory = Directory.GetCurrentDirectory();
            try
            {
                String tempPath = Path.GetTempPath();
                Directory.SetCurrentDirectory(tempPath);
                String path1 = @"dir1\dir2";
                // The relative path1 must resolve against the current directory to the same
                // absolute path as this combined one.
                String path2 = Path.Combine(tempPath, path1);
                Assert.IsTrue(comparer.Equals(path1, path2));
                Assert.AreEqual(comparer.Compare(path1, path2), 0);
            }
            finally
            {
                Directory.SetCurrentDirectory(oldCurrentDirectory);
            }
        }

        [Test]
        public void TestNoVolumeEquals()
        {
            // Rooted paths with no drive letter are also covered.
            String path1 = @"/usr/bin";
            String path2 = @"/usr/bin/";
            Assert.IsTrue(comparer.Equals(path1, path2));
            Assert.AreEqual(comparer.Compare(path1, path2), 0);
        }

        [Test]
        public void Test8dot3Name()
        {
            const uint BUFFER_SIZE = 256;
            // GetTempFileName creates a file and returns its name; the suffix forms a longer name,
            // and the file is created because GetShortPathName works only on existing paths.
            String path1 = Path.GetTempFileName() + "_LongFileName";
            File.Create(path1).Close();
            try
            {
                StringBuilder shortPath = new StringBuilder((int)BUFFER_SIZE);
                // A return of 0 means the call failed, and the Win32 error code is turned into an
                // exception.
                if (GetShortPathName(path1, shortPath, BUFFER_SIZE) == 0)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                String path2 = shortPath.ToString();
                // The long and short names refer to the same file, so they must compare equal.
                Assert.IsTrue(comparer.Equals(path1, path2));
                Assert.AreEqual(comparer.Compare(path1, path2), 0);
            }
            finally
            {
                File.Delete(path1);
            }
        }
    }
}
