/*
 * Prints a version banner, then passes the command-line arguments and this assembly to a command
 * registry; the registry's result becomes the process exit code.
 */
using System;
using System.Reflection;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Sdk.Utils;
using Microsoft.Win32;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using System.IO;
using System.Xml.Xsl;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Studio.BoBuilder
{
  class BoBuilderProgram
  {
    [STAThread]
    static int Main(string[] args)
    {
      Console.WriteLine("ice.NET Business Objects Builder version " + ReflectionUtils.AssemblyFileVersion<BoBuilderProgram>.Version);
      Console.WriteLine("Copyright (c) ZALBEMEX GmbH. All rights reserved.");
      Console.WriteLine();

      // A single argument that names an existing file is treated as a config file dropped on the
      // executable. It is rewritten to "build /f:<path>" and run through Main again, so the banner
      // prints twice.
      if (args.Length == 1 && File.Exists(args[0]))
      {
        // Drag&Drop config file => build
        return Main(new string[] { "build", "/f:" + args[0] });
      }

      // Execute standard command given on command line
      return (new CommandRegistry("icebob.exe", Assembly.GetExecutingAssembly())).ExecuteCommand(args);
    }
  }
}
