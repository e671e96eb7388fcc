/*
 * Entry point: prints a version banner unless an exact nologo switch is present, then configures
 * network security. It then dispatches the arguments to the matching command among this assembly's
 * Subject and Command classes and returns that command's result as the exit code.
 */
using System;
using System.Linq;
using System.Reflection;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Tools.InstallCmd
{
    class Program
    {
        static int Main(string[] args)
        {
            if (!args.Any(s => s.Equals("/nologo") || s.Equals("-nologo") || s.Equals("/nologo+") || s.Equals("-nologo+")))
            {
                Console.WriteLine("ice.NET Installation Command version " + ReflectionUtils.AssemblyFileVersion<Program>.Version);
                Console.WriteLine("Copyright (c) ZALBEMEX GmbH. All rights reserved.");
                Console.WriteLine();
            }

            SecurityUtils.ConfigureNetSecurity();

            var registry = new CommandRegistryEx("iceinstcmd.exe", new[] { Assembly.GetExecutingAssembly() });
            return registry.ExecuteCommand(args);
        }
    }
}
