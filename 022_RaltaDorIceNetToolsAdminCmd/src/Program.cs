/*
 * Prints a version banner unless a nologo switch is present, configures network security and sets
 * the default user name. It then passes the arguments to a command registry that searches this
 * assembly by reflection, and returns that registry's exit code.
 */
using System;
using System.Linq;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using System.Reflection;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Tools.AdminCmd
{
	internal class Program : IceNetApplication
	{
		static int Main(string[] args)
		{
			// Detect whether to suppress the version banner
			// ---------------------------------------------
			bool suppressBanner = args.Any(s => s.Equals("/nologo") || s.Equals("-nologo") || s.Equals("/nologo+") || s.Equals("-nologo+"));

			if (!suppressBanner)
			{
				Console.WriteLine("ice.NET Administration Command version " + ReflectionUtils.AssemblyFileVersion<Program>.Version);
				Console.WriteLine("Copyright (c) ZALBEMEX GmbH. All rights reserved.");
				Console.WriteLine();
			}
			SecurityUtils.ConfigureNetSecurity();

			// Default user name for Administration Command
			// ---------------------------------------------
			IceNetUserName = "Administrator";
			// The chosen command's return value becomes the process exit code.
			return new CommandRegistryEx("iceadm.exe", new Assembly[1]
			{
				Assembly.GetExecutingAssembly()
			}).ExecuteCommand(args);
		}
	}
}
