using System.Diagnostics;
using System.IO;
using NUnit.Framework;

namespace Installer.Tests
{
    /// <summary>The .NET Framework programs started as processes from their own build folders, as the README starts them:
    /// each reads its own config (the app config the build makes of it), so they reach the licence check or their first page.</summary>
    [TestFixture]
    public class ProgramStartTests
    {
        private static Process Start(string part, string exe, string arguments)
        {
            string root = TestContext.CurrentContext.TestDirectory;
            while (!File.Exists(Path.Combine(root, "IceNet.sln"))) root = Path.GetDirectoryName(root);
            string folder = Path.Combine(root, part, "bin", "Debug", "net48");
            return Process.Start(new ProcessStartInfo("mono", exe + " " + arguments)
                { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
        }

        [Test]
        public void IcebatchAndTheInstallerReadTheirOwnConfig()
        {
            using (Process icebatch = Start("023_RaltaDorIceNetDomainBatchHubComm", "icebatch.exe", "queue list"))
            {
                string output = icebatch.StandardOutput.ReadToEnd() + icebatch.StandardError.ReadToEnd();
                icebatch.WaitForExit();
                StringAssert.Contains("ICE-1101", output);
                StringAssert.Contains("license.xml", output);
                StringAssert.DoesNotContain("E_ConfigurationError", output);
            }
            // Without its ice.net section the wizard ends at once (exit -1); with it, it shows its Welcome page until closed.
            using (Process installer = Start("027_RaltaDorIceNetToolsInstaller", "iceinstall.exe", ""))
            {
                bool ended = installer.WaitForExit(10000);
                if (!ended) installer.Kill();
                Assert.IsFalse(ended, installer.HasExited ? installer.StandardError.ReadToEnd() : "");
            }
        }
    }
}
