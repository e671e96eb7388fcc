/*
 * Entry point that logs a start message and writes runtime, architecture and OS details to the
 * console. It then builds and runs a generic host whose web host takes its services and pipeline
 * from Startup, with Run blocking until shutdown.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Server.IIS;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using RaltaDor.IceNet.AspNetCore;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Runtime.InteropServices;

namespace RaltaDor.IceNet.VaultServer.AspNetCore
{
  public class Program
  {
    public static void Main(string[] args)
    {
      LoggingUtils.GetLogger("main").Info("Starting ice.NET Vault Server (AspNetCore)...");

      Console.WriteLine($"Runtime: {RuntimeInformation.FrameworkDescription}|{RuntimeInformation.ProcessArchitecture}|{RuntimeInformation.OSDescription}|{RuntimeInformation.OSArchitecture}");

      CreateHostBuilder(args)
        .Build()
        .Run();
    }

    /// <summary>
    /// Host.CreateDefaultBuilder sets up the standard configuration sources, including the
    /// command-line args, before the web defaults and Startup apply.
    /// </summary>
    public static IHostBuilder CreateHostBuilder(string[] args) =>
        Host.CreateDefaultBuilder(args)
            .ConfigureWebHostDefaults(webBuilder =>
            {
              webBuilder.UseStartup<Startup>();
            });
  }
}
