/*
 * Entry point: prints a banner, then opens the repository as the Administrator user only to check
 * that the IceNet.DataWarehouse feature is licensed. If it is, the arguments go to a command
 * registry built from this assembly, and the command's result becomes the exit code. An unlicensed
 * feature exits with -1 before any command runs.
 */
using System;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse
{
    class Program
    {
        static int Main(string[] args)
        {
            Logger.Info("ice.NET Data Warehouse version " + ReflectionUtils.AssemblyFileVersion<Program>.Version);
            Logger.Info("Copyright (c) Example Corp. All rights reserved.");
            Logger.Info("");

            IceNetApplication.IceNetUserName = "Administrator";
            // The repository scope closes right after the license check, before the command
            // executes.
            using (IceNetApplication.AccessRepository())
            {
                if (!LicensingUtils.IsFeatureLicensedForUser(
                    IceNetApplication.Repository, 
                    "IceNet.DataWarehouse", 
                    "Administrator"))
                {
                    Logger.Error("Licensing error: Feature [IceNet.DataWarehouse] is not licensed.");
                    return -1;
                }
            }

            var commandRegistry = new CommandRegistryEx(
                "icedw.exe",
                new System.Reflection.Assembly[]
                {
                    System.Reflection.Assembly.GetExecutingAssembly()
                });

            var iReturnCode = commandRegistry.ExecuteCommand(args);

            return iReturnCode;
        }
    }
}
