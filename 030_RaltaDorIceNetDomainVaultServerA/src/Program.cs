/*
 * Starts the admin tool: it fixes the thread culture, prints a banner, starts logging and network
 * security setup, and passes the arguments to a CommandRegistry built over this assembly, whose
 * result becomes the exit code. LogTransferPerformance is shared by the transfer commands to print
 * bytes, seconds and MB/s.
 */
#region Namespaces

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using System;
using System.Globalization;
using System.Reflection;

#endregion

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool
{
  public partial class Program
  {
    public static int Main(string[] args)
    {
      // Runs first, so number and date formatting in every later command follows invariant rules.
      SetInvariantCulture();

      Console.WriteLine("ice.NET Vault Administration Tool version " + Sdk.Utils.ReflectionUtils.AssemblyFileVersion<Program>.Version);
      Console.WriteLine("Copyright (c) ZALBEMEX GmbH. All rights reserved.");
      Console.WriteLine();

      LoggingUtils.GetLogger("main").Info("Start log...");

      SecurityUtils.ConfigureNetSecurity();

      CommandRegistry commandRegistry = new CommandRegistry(
        "icevaultadm.exe",
        Assembly.GetExecutingAssembly());

      return commandRegistry.ExecuteCommand(args);
    }

    private static void SetInvariantCulture()
    {
      System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
      System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
    }

    static void LogTransferPerformance(DateTime transferStart, long transferSize)
    {
      double timeUsed = (DateTime.UtcNow - transferStart).TotalSeconds;
      // Zero elapsed time would make the rate infinite, so that case prints only the byte count.
      if (timeUsed > 0)
      {
        // MB here means 1,048,576 bytes; for example, 10,485,760 bytes in 2 s gives 5 MB/s.
        double transferRate = transferSize / timeUsed / (1024.0 * 1024.0);
        Console.WriteLine("--> transferred {0:#,0} bytes in {1:0.###} s: {2:0.###} MB/s.", transferSize, timeUsed, transferRate);
      }
      else
      {
        Console.WriteLine("--> transferred {0:#,0} bytes in not measurable time.", transferSize);
      }
    }
  }
}
