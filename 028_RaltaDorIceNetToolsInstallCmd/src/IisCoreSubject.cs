using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Tools.Installation;
using System;
using System.IO;
using System.Reflection;

namespace RaltaDor.IceNet.Tools.InstallCmd
{
    /// <summary>
    /// The subject of IIS installation commands.
    /// </summary>
    [Subject("iiscore", Description = "ice.NET IIS installation.")]
    public class IisCoreSubject
    {
        /// <summary>
        /// Defines a command for checking if IIS and ASP.NET Core hosting bundle are installed.
        /// </summary>
        [Command("checkinstallation", Description = "Checks installation of IIS and ASP.NET Core.")]
        public class CheckInstallationCommand : InstallCommandBase<CheckInstallationCommand.CommandLineArguments>
        {
            /// <summary>
            /// Initializes a new instance of the CheckInstallationCommand's class.
            /// </summary>
            public CheckInstallationCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <returns>Zero if the command was executed without errors, otherwise a non-zero value.</returns>
            protected override int DoExecute()
            {
                // IIS is checked first, because the hosting bundle check has no use without IIS;
                // the command stops at the first missing part.
                if (!IisAspNetCoreUtils.IsLocalIisAvailable())
                {
                    Console.WriteLine("IIS is not available on local machine. Virtual directories cannot be installed.");
                    return -1;
                }

                Console.WriteLine("IIS is available on local machine.");

                if (!IisAspNetCoreUtils.IsAspNetCoreAvailable())
                {
                    Console.WriteLine("ASP.NET Core hosing bundle is not available on local machine.");
                    return -1;
                }

                Console.WriteLine("ASP.NET Core Hosting Bundle is available on local machine.");

                return 0;
            }

            /// <summary>
            /// Defines the command line arguments.
            /// </summary>
            public class CommandLineArguments : CommandLineArgumentsBase
            {
            }
        }

        /// <summary>
        /// Defines a command that installs a web application.
        /// </summary>
        [Command("installapp", Description = "Installs a web application.")]
        public class InstallWebAppCommand : InstallCommandBase<InstallWebAppCommand.CommandLineArguments>
        {
            /// <summary>
            /// Initializes a new instance of the InstallWebAppCommand's class.
            /// </summary>
            public InstallWebAppCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <returns>Zero if the command was executed without errors, otherwise a non-zero value.</returns>
            protected override int DoExecute()
            {
                // The directory must already exist; this command does not create it.
                if (!Directory.Exists(Arguments.PhysicalPath))
                {
                    Console.WriteLine("Directory [" + Arguments.PhysicalPath + "] not found.");
                    return -1;
                }

                // IIS is given an absolute path, because a relative one would depend on the
                // directory the installer was started from.
                string sAbsolutePath = Path.GetFullPath(Arguments.PhysicalPath);
                Console.WriteLine("Installing IIS application [" + Arguments.Name + "] on [" + sAbsolutePath + "] for web site [" + Arguments.WebSite + "]...");
                IisAspNetCoreUtils.InstallApplication(Arguments.WebSite, Arguments.Name, sAbsolutePath);

                return 0;
            }

            /// <summary>
            /// Defines the command line arguments.
            /// </summary>
            public class CommandLineArguments : CommandLineArgumentsBase
            {
                // Defines the argument setting the Name property
                [Argument(ArgumentType.Required, LongName = "name", ShortName = "n",
                    HelpText = "Application name.")]
                public string Name;

                // Defines the argument setting the PhysicalPath property
                [Argument(ArgumentType.Required, LongName = "physicalpath", ShortName = "p",
                    HelpText = "Physical directory path.")]
                public string PhysicalPath;

                // Defines the argument setting the WebSite property
                [Argument(ArgumentType.Required, LongName = "website", ShortName = "w",
                    HelpText = "Web site name.")]
                public string WebSite;
            }
        }

        /// <summary>
        /// Defines a command printing the websites on the local IIS.
        /// </summary>
        [Command("websites", Description = "Prints the websites on the local IIS.")]
        public class PrintWebSitesCommand : InstallCommandBase<PrintWebSitesCommand.CommandLineArguments>
        {
            /// <summary>
            /// Initializes a new instance of the PrintWebSitesCommand's class.
            /// </summary>
            public PrintWebSitesCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <returns>Zero if the command was executed without errors, otherwise a non-zero value.</returns>
            protected override int DoExecute()
            {
                Console.WriteLine("Local IIS Websites:");
                // Both the site name and its server comment are printed, because the site name is
                // what installapp and removeapp expect.
                foreach (IisAspNetCoreUtils.WebSiteEntry pWebSite in IisAspNetCoreUtils.GetLocalWebSites())
                {
                    Console.WriteLine("Website Name: [" + pWebSite.Name + "], Description: [" + pWebSite.ServerComment + "]");
                }
                return 0;
            }

            /// <summary>
            /// Defines the command line arguments.
            /// </summary>
            public class CommandLineArguments : CommandLineArgumentsBase
            {
            }
        }

        /// <summary>
        /// Defines a command printing the application pools on the local IIS.
        /// </summary>
        [Command("apppools", Description = "Prints the application pools on the local IIS.")]
        public class PrintAppPoolsCommand : InstallCommandBase<PrintAppPoolsCommand.CommandLineArguments>
        {
            /// <summary>
            /// Initializes a new instance of the PrintAppPoolsCommand's class.
            /// </summary>
            public PrintAppPoolsCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <returns>Zero if the command was executed without errors, otherwise a non-zero value.</returns>
            protected override int DoExecute()
            {
                Console.WriteLine("Local IIS Application Pools:");
                foreach (string sAppPool in IisAspNetCoreUtils.GetLocalApplicationPools())
                {
                    Console.WriteLine("Application Pool Name: [" + sAppPool + "]");
                }
                return 0;
            }

            /// <summary>
            /// Defines the command line arguments.
            /// </summary>
            public class CommandLineArguments : CommandLineArgumentsBase
            {
            }
        }

        /// <summary>
        /// Defines a command that removes a web application.
        /// </summary>
        [Command("removeapp", Description = "Removes a web application.")]
        public class RemoveWebAppCommand : InstallCommandBase<RemoveWebAppCommand.CommandLineArguments>
        {
            /// <summary>
            /// Initializes a new instance of the RemoveWebAppCommand's class.
            /// </summary>
            public RemoveWebAppCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <returns>Zero if the command was executed without errors, otherwise a non-zero value.</returns>
            protected override int DoExecute()
            {
                // No check is made here that the application exists; any failure from the removal
                // is reported by Execute in the base class.
                Console.WriteLine("Removing IIS application [" + Arguments.Name + "] in web site [" + Arguments.WebSite + "]...");
                IisAspNetCoreUtils.RemoveWebApplication(Arguments.WebSite, Arguments.Name);

                return 0;
            }

            /// <summary>
            /// Defines the command line arguments.
            /// </summary>
            public class CommandLineArguments : CommandLineArgumentsBase
            {
                // Defines the argument setting the Name property
                [Argument(ArgumentType.Required, LongName = "name", ShortName = "n",
                    HelpText = "Application name.")]
                public string Name;

                // Defines the argument setting the WebSite property
                [Argument(ArgumentType.Required, LongName = "website", ShortName = "w",
                    HelpText = "Web site name.")]
                public string WebSite;
            }
        }

        /// <summary>
        /// Defines a command that sets the offline marker page in the web application directory.
        /// </summary>
        [Command("setoffline", Description = "Sets the offline marker page (app_offline.htm) in the web application directory.")]
        public class SetOfflineCommand : InstallCommandBase<SetOfflineCommand.CommandLineArguments>
        {
            /// <summary>
            /// Initializes a new instance of the SetOfflineCommand's class.
            /// </summary>
            public SetOfflineCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <returns>Zero if the command was executed without errors, otherwise a non-zero value.</returns>
            protected override int DoExecute()
            {
                if (!Directory.Exists(Arguments.PhysicalPath))
                {
                    Console.WriteLine("Directory [" + Arguments.PhysicalPath + "] not found.");
                    return -1;
                }

                // The file must be named app_offline.htm in the application root; the marker is
                // looked for by that exact name.
                string sMarkerFile = Path.Combine(Arguments.PhysicalPath, "app_offline.htm");
                // An existing marker is only reported and then overwritten below, so running the
                // command twice is harmless.
                if (File.Exists(sMarkerFile))
                {
                    Console.WriteLine("Offline marker file  [" + sMarkerFile + "] already exists.");
                }

                // A copy next to the executable takes precedence, so the offline page can be
                // customised without rebuilding; otherwise the embedded resource is written.
                string sSourceFile = PathUtils.GetAbsolutePathRelativeToApplication("app_offline.htm");
                if (File.Exists(sSourceFile))
                    File.Copy(sSourceFile, sMarkerFile, true);
                else
                    ReflectionUtils.WriteResourceToFile(Assembly.GetExecutingAssembly(),
                        "RaltaDor.IceNet.Tools.InstallCmd.app_offline.htm", sMarkerFile);
                                
                return 0;
            }

            /// <summary>
            /// Defines the command line arguments.
            /// </summary>
            public class CommandLineArguments : CommandLineArgumentsBase
            {
                // Defines the argument setting the PhysicalPath property
                [Argument(ArgumentType.Required, LongName = "physicalpath", ShortName = "p",
                    HelpText = "Physical directory path.")]
                public string PhysicalPath;
            }
        }

        /// <summary>
        /// Defines a command that removes the offline marker page from the web application directory.
        /// </summary>
        [Command("removeoffline", Description = "Removes the offline marker page (app_offline.htm) from the web application directory.")]
        public class RemoveOfflineCommand : InstallCommandBase<RemoveOfflineCommand.CommandLineArguments>
        {
            /// <summary>
            /// Initializes a new instance of the RemoveOfflineCommand's class.
            /// </summary>
            public RemoveOfflineCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <returns>Zero if the command was executed without errors, otherwise a non-zero value.</returns>
            protected override int DoExecute()
            {
                if (!Directory.Exists(Arguments.PhysicalPath))
                {
                    Console.WriteLine("Directory [" + Arguments.PhysicalPath + "] not found.");
                    return -1;
                }

                string sMarkerFile = Path.Combine(Arguments.PhysicalPath, "app_offline.htm");
                // A missing marker is reported but still returns 0, so removing it twice does not
                // fail a script.
                if (File.Exists(sMarkerFile))
                {
                    File.Delete(sMarkerFile);
                }
                else
                {
                    Console.WriteLine("Offline marker file  [" + sMarkerFile + "] not found.");
                }
                return 0;
            }

            /// <summary>
            /// Defines the command line arguments.
            /// </summary>
            public class CommandLineArguments : CommandLineArgumentsBase
            {
                // Defines the argument setting the PhysicalPath property
                [Argument(ArgumentType.Required, LongName = "physicalpath", ShortName = "p",
                    HelpText = "Physical directory path.")]
                public string PhysicalPath;
            }
        }
    }
}
