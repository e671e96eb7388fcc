/*
 * Prints a banner, sets up network security and the user name, then runs the command named in the
 * arguments, searching only this assembly.
 */
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using System;
using System.Reflection;

namespace RaltaDor.IceNet.Domain.Fulltext.QueueIndexer
{
    public class Program : IceNetApplication
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("ice.NET Fulltext Index Builder version " + ReflectionUtils.AssemblyFileVersion<Program>.Version);
            Console.WriteLine("Copyright (c) Example Software GmbH. All rights reserved.");
            Console.WriteLine();

            SecurityUtils.ConfigureNetSecurity();

            // Set before the command executes, so any command run below already sees this value.
            IceNetUserName = "Administrator";

            CommandRegistryEx executor = new CommandRegistryEx("icefix.exe", new Assembly[] { Assembly.GetExecutingAssembly() });
            // The registry's integer result becomes the process exit code.
            return executor.ExecuteCommand(args);
        }
    }
}
