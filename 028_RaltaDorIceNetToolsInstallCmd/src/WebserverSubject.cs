/*
 * Groups the command-line commands of the "webserver" subject. Each command is a nested class that
 * derives from InstallCommandBase, is typed by an argument class and does its work in DoExecute.
 * The commands check for a local IIS, list its web sites and application pools, and create or look
 * up an application pool. Others register a web application and grant the web application account
 * read and execute rights on its folder, place or remove the app_offline.htm marker, or write a
 * machineKey XML file filled with random hex keys. Each DoExecute returns 0 on success and -1 when
 * a checked precondition fails; exceptions are not caught in this file.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Text;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Tools.Installation;

namespace RaltaDor.IceNet.Tools.InstallCmd
{
    [Subject("webserver", Description = "ice.NET IIS installation.")]
    public class WebserverSubject
    {
        [Command("checkinstallation", Description = "Checks IIS installation.")]
        public class CheckInstallationCommand : InstallCommandBase<CheckInstallationCommand.CommandLineArguments>
        {
            public CheckInstallationCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Returns -1 when IisUtils reports no local IIS, so a calling script can stop before
            /// attempting installvirtdir; otherwise it prints a confirmation and returns 0.
            /// </summary>
            protected override int DoExecute()
            {
                if (!IisUtils.IsLocalIisAvailable)
                {
                    Console.WriteLine("IIS is not available on local machine. Virtual directories cannot be installed.");
                    return -1;
                }

                Console.WriteLine("IIS is available on local machine.");

                return 0;
            }

            public class CommandLineArguments : CommandLineArgumentsBase
            {
            }
        }


        [Command("installvirtdir", Description = "Installs a virtual directory.")]
        public class InstallVirtDirCommand : InstallCommandBase<InstallVirtDirCommand.CommandLineArguments>
        {
            public InstallVirtDirCommand(string[] args)
                : base(args)
            {

            }

            protected override int DoExecute()
            {
                // The physical folder must already exist; a missing folder ends the command with
                // -1 before anything is registered in IIS or any right is granted.
                if (!Directory.Exists(Arguments.PhysicalPath))
                {
                    Console.WriteLine("Directory [" + Arguments.PhysicalPath + "] not found.");
                    return -1;
                }

                // Resolved against the current directory, so IIS and the access rule both get an
                // absolute path; for example, a relative "site" given while running in C:\inst
                // becomes C:\inst\site.
                var absPhysPath = Path.GetFullPath(Arguments.PhysicalPath);

                Console.WriteLine("Installing IIS application [" + Arguments.Name + "] on [" + absPhysPath + "] for web site [" + Arguments.WebSite + "]...");
                // The application is registered under the given web site and pool before any
                // rights are granted, so if this call throws, the folder permissions stay as they
                // were.
                IisUtils.SetWebApplication(Arguments.WebSite, Arguments.Name, absPhysPath, Arguments.AppPool);

                // This is the account the web application runs under, and it is the principal that
                // needs to read the files served from absPhysPath.
                var waAccount = WebServerUtils.GetWebApplicationAccount();

                Console.WriteLine("Grant read/exec access rights for [" + waAccount + "] on [" + absPhysPath + "]...");
                // Adds an Allow rule for ReadAndExecute only, so this command gives the account no
                // write right on the folder.
                WindowsUtils.AddDirectorySecurity(absPhysPath, waAccount,
                                FileSystemRights.ReadAndExecute, AccessControlType.Allow);

                return 0;
            }

            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required, LongName = "name", ShortName = "n", HelpText = "Virtual directory name.")]
                public string Name;

                [Argument(ArgumentType.Required, LongName = "physicalpath", ShortName = "p", HelpText = "Physical directory path.")]
                public string PhysicalPath;

                [Argument(ArgumentType.Required, LongName = "website", ShortName = "w", HelpText = "Web site name.")]
                public string WebSite;

                [Argument(ArgumentType.Required, LongName = "apppool", ShortName = "a", HelpText = "Application pool name.")]
                public string AppPool;
            }
        }


        [Command("websites", Description = "Prints the websites on the local IIS.")]
        public class PrintWebSitesCommand : InstallCommandBase<PrintWebSitesCommand.CommandLineArguments>
        {
            public PrintWebSitesCommand(string[] args)
                : base(args)
            {

            }

            protected override int DoExecute()
            {
                Console.WriteLine("Local IIS Websites:");

                // Prints one line per site, with ServerComment shown as the description; when
                // there are no sites only the heading is printed, and the command still returns 0.
                foreach (var webSite in IisUtils.GetLocalWebSites())
                {
                    Console.WriteLine("Website Name: [" + webSite.Name + "], Description: [" + webSite.ServerComment + "]");
                }

                return 0;
            }

            public class CommandLineArguments : CommandLineArgumentsBase
            {
            }
        }

        
        [Command("apppools", Description = "Prints the application pools on the local IIS.")]
        public class PrintAppPoolsCommand : InstallCommandBase<PrintAppPoolsCommand.CommandLineArguments>
        {
            public PrintAppPoolsCommand(string[] args)
                : base(args)
            {

            }

            protected override int DoExecute()
            {
                Console.WriteLine("Local IIS Application Pools:");

                // Each pool name is printed on its own line; when there are no pools only the
                // heading appears, and the result is still 0.
                foreach (var appPool in IisUtils.GetLocalApplicationPools())
                {
                    Console.WriteLine("Application Pool Name: [" + appPool + "]");
                }

                return 0;
            }

            public class CommandLineArguments : CommandLineArgumentsBase
            {
            }
        }


        [Command("createapppool", Description = "Creates an application pool on the local IIS. If application pool exists, settings wil be overwritten. ")]
        public class CreateAppPoolCommand : InstallCommandBase<CreateAppPoolCommand.CommandLineArguments>
        {
            public CreateAppPoolCommand(string[] args)
                : base(args)
            {

            }

            /// <summary>
            /// CreateOrUpdateApplicationPool is called whether or not the pool exists, so running
            /// the command twice is not an error; it returns 0 unless that call throws.
            /// </summary>
            protected override int DoExecute()
            {
                Console.WriteLine("Creating IIS application pool [" + Arguments.Name + "]...");

                IisUtils.CreateOrUpdateApplicationPool(Arguments.Name);

                return 0;
            }

            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument( ArgumentType.Required, LongName = "name", ShortName = "n", HelpText = "Application pool name.")]
                public string Name;
            }
        }

        [Command("checkapppool",
            Description = "Checks if an application pool exists on the local IIS and if it references the correct MS.NET Framework version.")]
        public class CheckAppPoolCommand : InstallCommandBase<CreateAppPoolCommand.CommandLineArguments>
        {
            public CheckAppPoolCommand(string[] args)
                : base(args)
            {

            }

            /// <summary>
            /// Reads Name through CreateAppPoolCommand's argument class, which declares the same
            /// --name/-n argument. The result depends only on whether that name appears in the list
            /// returned by GetLocalApplicationPools: 0 if it does, -1 if not.
            /// </summary>
            protected override int DoExecute()
            {
                Console.WriteLine("Checks IIS application pool [" + Arguments.Name + "]...");

                if (!IisUtils.GetLocalApplicationPools().Contains(Arguments.Name))
                {
                    Console.WriteLine("Application pool [" + Arguments.Name +
                                      "] not found or references wrong MS.NET Framework version.");
                    return -1;
                }


                Console.WriteLine("Application pool [" + Arguments.Name + "] found.");

                return 0;
            }

            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required, LongName = "name", ShortName = "n", HelpText = "Application pool name.")]
                public string Name;
            }
        }

        [Command("setoffline", Description = "Sets the offline marker page (app_offline.htm) in the web application directory.")]
        public class SetOfflineCommand : InstallCommandBase<SetOfflineCommand.CommandLineArguments>
        {
            public SetOfflineCommand(string[] args)
                : base(args)
            {

            }

            /// <summary>
            /// Places the marker page in the web application's root; ASP.NET stops serving an
            /// application while a file named app_offline.htm sits there.
            /// </summary>
            protected override int DoExecute()
            {
                if (!Directory.Exists(Arguments.PhysicalPath))
                {
                    Console.WriteLine("Directory [" + Arguments.PhysicalPath + "] not found.");
                    return -1;
                }

                // A copy of app_offline.htm at the path PathUtils resolves relative to the
                // application takes precedence over the built-in page, so the page shown can be
                // changed by placing a file there.
                var relHtmPath = PathUtils.GetAbsolutePathRelativeToApplication("app_offline.htm");
                var dstHtmPath = Path.Combine(Arguments.PhysicalPath, "app_offline.htm");
                
                if (File.Exists(relHtmPath))
                {
                    // Overwrite is true, so running setoffline again replaces an existing marker
                    // instead of throwing.
                    File.Copy(relHtmPath, dstHtmPath, true);
                }
                else
                {
                    // Fallback: writes the page embedded in this assembly under that resource name
                    // to the destination path.
                    ReflectionUtils.WriteResourceToFile(Assembly.GetExecutingAssembly(), "RaltaDor.IceNet.Tools.InstallCmd.app_offline.htm", dstHtmPath);
                }

                return 0;
            }

            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required, LongName = "physicalpath", ShortName = "p", HelpText = "Physical directory path.")]
                public string PhysicalPath;
            }
        }

        [Command("removeoffline", Description = "Removes the offline marker page (app_offline.htm) from the web application directory.")]
        public class RemoveOfflineCommand : InstallCommandBase<RemoveOfflineCommand.CommandLineArguments>
        {
            public RemoveOfflineCommand(string[] args)
                : base(args)
            {

            }

            /// <summary>
            /// A missing marker only prints a note and still returns 0, so the command can run
            /// unconditionally at the end of an install; only a missing directory yields -1.
            /// </summary>
            protected override int DoExecute()
            {
                if (!Directory.Exists(Arguments.PhysicalPath))
                {
                    Console.WriteLine("Directory [" + Arguments.PhysicalPath + "] not found.");
                    return -1;
                }

                var appOfflineHtm = Path.Combine(Arguments.PhysicalPath, "app_offline.htm");

                if (File.Exists(appOfflineHtm))
                {
                    File.Delete(appOfflineHtm);
                }
                else
                {
                    Console.WriteLine("Offline marker file  [" + appOfflineHtm + "] not found.");
                }

                return 0;
            }

            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required, LongName = "physicalpath", ShortName = "p", HelpText = "Physical directory path.")]
                public string PhysicalPath;
            }
        }

        [Command("machineconfig", Description = "Creates a new machine.config file with random keys.")]
        public class MachineConfigCommand : InstallCommandBase<MachineConfigCommand.CommandLineArguments>
        {
            public MachineConfigCommand(string[] args)
                : base(args)
            {
            }

            /// <summary>
            /// Writes a single machineKey element with HMACSHA256 validation and AES decryption
            /// settings to the --filename path, replacing any existing content of that file.
            /// </summary>
            protected override int DoExecute()
            {
                // Uses 32 random bytes for the AES decryption key and 64 for the HMACSHA256
                // validation key; fresh bytes are drawn on each call, so every run produces
                // different keys.
                string decryptionKey = CreateKey(32);
                string validationKey = CreateKey(64);

                // {0} takes the validation key and {1} the decryption key, matching the order of
                // the arguments after the format string.
                string xmlContent = string.Format(
                    "<?xml version=\"1.0\"?>\r\n<machineKey " +
                    "validationKey=\"{0}\" decryptionKey=\"{1}\" " +
                    "validation=\"HMACSHA256\" decryption=\"AES\" />",
                    validationKey,
                    decryptionKey);

                // Encoding.UTF8 writes a byte order mark before the XML declaration.
                File.WriteAllText(Arguments.FileName, xmlContent, Encoding.UTF8);

                return 0;
            }

            /// <summary>
            /// Fills numBytes bytes from the cryptographic random number generator, disposes the
            /// generator through the using block, and returns those bytes as converted by
            /// CollectionUtils.ConvertToHexString.
            /// </summary>
            private string CreateKey(int numBytes)
            {
                byte[] buff = new byte[numBytes];
                using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
                {
                    rng.GetBytes(buff);
                }

                return CollectionUtils.ConvertToHexString(buff);
            }

            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required, LongName = "filename", ShortName = "f", HelpText = "The output file name.")]
                public string FileName;
            }
        }
    }
}
