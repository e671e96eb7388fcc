using System;
using System.Security.Cryptography;
using System.IO;

using NUnit.Framework;

using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Utils
{
    /// <summary>
    /// Testfälle für die Klasse <see cref='PathUtilsTest'/>.<br/>
    /// Stellt Testfälle für <see cref='PathUtils'/> zur Verfügung. 
    /// </summary>
    [TestFixture]
    public class PathUtilsTest
    {
        /// <summary>
        /// Tests the overwrite-file-resolution.
        /// </summary>
        [Test]
        public void ConfigOverwriteFileTest()
        {
            // A fresh GUID folder keeps each run apart from earlier runs and from other files in
            // the temp directory.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            
            Directory.CreateDirectory(path);
            Directory.CreateDirectory(Path.Combine(path, "app"));
            Directory.CreateDirectory(Path.Combine(path, "app", "bin"));
            Directory.CreateDirectory(Path.Combine(path, "app", "bin", "Debug"));
            Directory.CreateDirectory(Path.Combine(path, "app", "bin", "Release"));
            Directory.CreateDirectory(Path.Combine(path, "app", "configuration"));

            // The files are empty because only their existence matters for resolution.
            File.WriteAllText(Path.Combine(path, "app", "bin", "Debug",     "app.dll.config"), "");
            File.WriteAllText(Path.Combine(path, "app", "bin", "Release",   "app.dll.config"), "");
            File.WriteAllText(Path.Combine(path, "app", "app.config"), "");
            File.WriteAllText(Path.Combine(path, "app", "configuration", "connection.config"), "");

            string resolvedOverwriteFile = null;

            // Resolving ".." from Release reaches bin, which holds no app.config. This shows that
            // relative paths start from the config file's directory, not from the file itself.
            Assert.IsFalse(RaltaDor.IceNet.CoreImpl.Internal.FileUtils.
                ResolveFilePath(Path.Combine(path, "app", "bin", "Release", "app.dll.config"), "../app.config", out resolvedOverwriteFile));

            Assert.IsTrue(RaltaDor.IceNet.CoreImpl.Internal.FileUtils.
                ResolveFilePath(Path.Combine(path, "app", "bin", "Release", "app.dll.config"), "../../app.config", out resolvedOverwriteFile));
            FileAssert.AreEqual(Path.Combine(path, "app", "app.config"), resolvedOverwriteFile);

            // One level up and then down into a sibling directory reaches the Debug copy.
            Assert.IsTrue(RaltaDor.IceNet.CoreImpl.Internal.FileUtils.
                ResolveFilePath(Path.Combine(path, "app", "bin", "Release", "app.dll.config"), "../Debug/app.dll.config", out resolvedOverwriteFile));
            FileAssert.AreEqual(Path.Combine(path, "app", "bin", "Debug", "app.dll.config"), resolvedOverwriteFile);

            // An absolute path that exists is accepted as given.
            Assert.IsTrue(RaltaDor.IceNet.CoreImpl.Internal.FileUtils.
                ResolveFilePath(Path.Combine(path, "app", "bin", "Release", "app.dll.config"), Path.Combine(path, "app", "app.config"), out resolvedOverwriteFile));
            FileAssert.AreEqual(Path.Combine(path, "app", "app.config"), resolvedOverwriteFile);

            // Neither Release nor bin holds app.config, so the pattern is first satisfied at the
            // app directory.
            Assert.IsTrue(RaltaDor.IceNet.CoreImpl.Internal.FileUtils.
                ResolveFilePath(Path.Combine(path, "app", "bin", "Release", "app.dll.config"), "**/app.config", out resolvedOverwriteFile));
            FileAssert.AreEqual(Path.Combine(path, "app", "app.config"), resolvedOverwriteFile);

            // The config file's own directory already holds a file with this name, so the Release
            // file is expected rather than the Debug copy.
            Assert.IsTrue(RaltaDor.IceNet.CoreImpl.Internal.FileUtils.
                ResolveFilePath(Path.Combine(path, "app", "bin", "Release", "app.dll.config"), "**/app.dll.config", out resolvedOverwriteFile));
            FileAssert.AreEqual(Path.Combine(path, "app", "bin", "Release", "app.dll.config"), resolvedOverwriteFile);

            // Release/.., bin/.. and app/.. hold no app.dll.config, so resolution fails.
            Assert.IsFalse(RaltaDor.IceNet.CoreImpl.Internal.FileUtils.
                ResolveFilePath(Path.Combine(path, "app", "bin", "Release", "app.dll.config"), "**/../app.dll.config", out resolvedOverwriteFile));

            // Release has no Debug subfolder, but bin does, so the pattern resolves to the Debug
            // copy.
            Assert.IsTrue(RaltaDor.IceNet.CoreImpl.Internal.FileUtils.
                ResolveFilePath(Path.Combine(path, "app", "bin", "Release", "app.dll.config"), "**/Debug/app.dll.config", out resolvedOverwriteFile));
            FileAssert.AreEqual(Path.Combine(path, "app", "bin", "Debug", "app.dll.config"), resolvedOverwriteFile);

            Assert.IsFalse(RaltaDor.IceNet.CoreImpl.Internal.FileUtils.
                ResolveFilePath(Path.Combine(path, "app", "bin", "Release", "app.dll.config"), "**/appXY.config", out resolvedOverwriteFile));

            // No file named appXY.config exists anywhere in the tree, so even the climbing pattern
            // fails.
            Assert.IsFalse(RaltaDor.IceNet.CoreImpl.Internal.FileUtils.
                ResolveFilePath(Path.Combine(path, "app", "bin", "Release", "app.dll.config"), "**/../../appXY.config", out resolvedOverwriteFile));
            
            // A subfolder component in the pattern is matched below the app directory.
            Assert.IsTrue(RaltaDor.IceNet.CoreImpl.Internal.FileUtils.
                ResolveFilePath(Path.Combine(path, "app", "bin", "Release", "app.dll.config"), "**/configuration/connection.config", out resolvedOverwriteFile));
            FileAssert.AreEqual(Path.Combine(path, "app", "configuration", "connection.config"), resolvedOverwriteFile);

            // The recursive flag is needed because the tree still contains directories and files.
            Directory.Delete(path, true);
        }
    }
}
