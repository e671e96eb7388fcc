using System;
using System.IO;
using System.Reflection;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Studio.ServiceBuilder
{
    class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            Console.WriteLine("ice.NET Service Builder version " + ReflectionUtils.AssemblyFileVersion<Program>.Version);
            Console.WriteLine("Copyright (c) ZALBEMEX GmbH. All rights reserved.");
            Console.WriteLine();

            // A config file dropped onto the executable is built, as with the BO builder.
            if (args.Length == 1 && File.Exists(args[0]))
            {
                // Rewritten as the build command, using its short argument name "f".
                return Main(new string[] { "build", "/f:" + args[0] });
            }

            // Commands are found in this assembly, and the command's result becomes the process
            // exit code.
            return (new CommandRegistry("RaltaDor.IceNet.Studio.ServiceBuilder.exe", Assembly.GetExecutingAssembly())).ExecuteCommand(args);
        }
    }
}
