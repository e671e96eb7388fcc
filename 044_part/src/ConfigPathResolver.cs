/*
 * Finds the configuration file path and the application base directory. A path given after
 * `--iceconfigpath` on the command line takes precedence. Without one, the AppDomain's configured
 * file is used. Every failure surfaces as an IceNetRuntimeException with code 1001, built by
 * ThrowInternalError, so callers only need to catch that one type.
 */
using System;
using System.IO;

using RaltaDor.IceNet.Core.Runtime;

#pragma warning disable

public static class ConfigPathUtils
{
    static string GetConfigurationFileFromAppDomain()
    {
        string configPath = null;
        try
        {
            // Reading SetupInformation can throw, so the read is guarded and any exception is
            // rewrapped with its message.
            configPath = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
        }
        catch (Exception x)
        {
            ThrowInternalError(x, "Error detecting configuration file path (NetFX): " + x.Message);
        }
        if (configPath == null)
        {
            ThrowInternalError(null, "Error detecting configuration file path (NetFX): Result is (null).");
        }
        // ThrowInternalError always throws, so this length check is only reached with a non-null
        // path.
        if (configPath.Length == 0)
        {
            ThrowInternalError(null, "Error detecting configuration file path (NetFX): Result is empty.");
        }
        return configPath;
    }

    static string GetConfigurationPathFromCommandLine()
    {
        string[] args;
        try
        {
            args = Environment.GetCommandLineArgs();
        }
        catch (NotSupportedException)
        {
            return null;
        }

        if (args == null)
        {
            return null;
        }

        // The match is exact and case-sensitive. For example, with args {"app.exe",
        // "--iceconfigpath", "c.config"} the index is 1, the length 3 is greater than 2, and
        // "c.config" is returned. If the flag is the last argument, null is returned and the
        // caller falls back.
        var index = Array.IndexOf(args, "--iceconfigpath");
        if (index >= 0 && args.Length > index + 1)
        {
            return args[index + 1];
        }

        return null;
    }

    public static string GetConfigFilePath()
    {
        string configPath = null;
        try
        {
            configPath = GetConfigurationPathFromCommandLine();

            // An empty value after the flag counts as absent, so the AppDomain file is used
            // instead.
            if (string.IsNullOrEmpty(configPath))
            {
                configPath = GetConfigurationFileFromAppDomain();
            }
        }
        catch (IceNetRuntimeException)
        {
            // Errors already wrapped by ThrowInternalError pass through unchanged instead of being
            // wrapped a second time.
            throw;
        }
        catch (Exception x)
        {
            ThrowInternalError(x, "Error detecting configuration file path (NetFX): " + x.Message);
        }

        return configPath;
    }

    public static string GetApplicationBasePath()
    {
        string applicationBasePath = null;
        try
        {
            // The base path is the directory holding the AppDomain configuration file. An
            // IceNetRuntimeException from that lookup is caught below and wrapped again.
            applicationBasePath = Path.GetDirectoryName(GetConfigurationFileFromAppDomain());
            return applicationBasePath;

        }
        catch (Exception x)
        {
            ThrowInternalError(x, "Error detecting application base path (NetFX): " + x.Message);
        }
        if (applicationBasePath == null)
        {
            ThrowInternalError(null, "Error detecting application base path (NetFX): Result is (null).");
        }
        if (applicationBasePath.Length == 0)
        {
            ThrowInternalError(null, "Error detecting application base path (NetFX): Result is empty.");
        }
        return applicationBasePath;
    }

    static void ThrowInternalError(Exception ex, string msg)
    {
        // The message goes both into the exception text and into the argument array passed with
        // code 1001.
        throw new IceNetRuntimeException("Internal error: " + msg, ex, 1001, new string[] { msg });
    }
}

#pragma warning restore
