using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using System;
using System.Reflection;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{

    public class Program
    {
        public static int Main(string[] args)
        {
            // Array.Find yields null when no argument matches, so the banner is printed unless
            // "/nologo" or "-nologo" appears, with exact, case-sensitive matching.
            if (Array.Find(args, x => x == "/nologo" || x == "-nologo") == null)
            {
                Console.WriteLine("ice.NET BatchHub Command (icebatch.exe) version " + ReflectionUtils.AssemblyFileVersion<Program>.Version);
                Console.WriteLine("Copyright (c) Northwind Example Ltd. All rights reserved.");
                Console.WriteLine();
            }

            // Runs before the registry is built, so every command executes under this
            // configuration.
            SecurityUtils.ConfigureNetSecurity();

            // Passes only the running assembly, so commands are looked up there alone.
            var cmdRegistry = new CommandRegistryEx("icebatch.exe", new[] { Assembly.GetExecutingAssembly() });

            // The command's result becomes the process exit code.
            return cmdRegistry.ExecuteCommand(args);
        }
    }
}
