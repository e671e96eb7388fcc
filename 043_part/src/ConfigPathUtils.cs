/*
 * Resolves the path of the IceNet configuration file. It checks three sources in order: the value
 * after "--iceconfigpath" on the command line, then the ICE_CONFIG_PATH environment variable, then
 * the application's own configuration file as reported by ConfigurationManager. The first
 * non-empty result wins. GetApplicationBasePath reuses the configuration-file lookup and returns
 * its directory. Every failure goes through ThrowInternalError, which always throws an
 * IceNetRuntimeException with code 1001.
 */
using RaltaDor.IceNet.Core.Runtime;
using System;
using System.Configuration;
using System.IO;

/// <summary>
/// The ConfigPathUtils class.
/// </summary>
public static class ConfigPathUtils
{
    /// <summary>
    /// Uses the application-level (not per-user) configuration and turns an exception, a null
    /// result or an empty result into an IceNetRuntimeException, so any returned path is non-empty.
    /// </summary>
    private static string GetExeConfigurationFilePath()
    {
        string configPath = null;
        try
        {
            configPath = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath;
        }
        catch (Exception e)
        {
            ConfigPathUtils.ThrowInternalError(e, "Error detecting configuration file path (CoreFX): " + e.Message);
        }

        // ThrowInternalError always throws, so these checks only run after OpenExeConfiguration
        // succeeded.
        if (configPath == null)
        {
            ConfigPathUtils.ThrowInternalError(null, "Error detecting configuration file path (CoreFX): Result is (null).");
        }

        if (configPath.Length == 0)
        {
            ConfigPathUtils.ThrowInternalError(null, "Error detecting configuration file path (CoreFX): Result is empty.");
        }

        return configPath;
    }

    /// <summary>
    /// Array.IndexOf takes only the first exact, case-sensitive match. For {"app.exe",
    /// "--iceconfigpath", "/etc/ice.config"} the index is 1, and since 3 &gt; 2 it returns
    /// "/etc/ice.config". If the option is the last argument, nothing follows it and null is
    /// returned.
    /// </summary>
    private static string GetConfigPathFromCommandLine()
    {
        string[] args;
        try
        {
            args = Environment.GetCommandLineArgs();
        }
        catch (NotSupportedException)
        {
            // A platform without command-line arguments is treated as if the option were absent,
            // so the next source is tried.
            return null;
        }

        if (args == null)
        {
            return null;
        }
        int index = Array.IndexOf(args, "--iceconfigpath");
        if (index >= 0 && args.Length > index + 1)
        {
            return args[index + 1];
        }

        return null;
    }

    private static string GetConfigPathFromEnvironment()
    {
        // Returns null when the variable is unset, which GetConfigFilePath treats like an empty
        // value.
        return Environment.GetEnvironmentVariable("ICE_CONFIG_PATH");
    }

    /// <summary>
    /// Gets IceNet config file path.
    /// </summary>
    /// <returns>Config file path.</returns>
    public static string GetConfigFilePath()
    {
        string path = null;

        try
        {
            path = ConfigPathUtils.GetConfigPathFromCommandLine();
            // An empty string counts as "not given", so the lookup falls through to the next
            // source.
            if (string.IsNullOrEmpty(path))
            {
                path = ConfigPathUtils.GetConfigPathFromEnvironment();
            }
            if (string.IsNullOrEmpty(path))
            {
                path = ConfigPathUtils.GetExeConfigurationFilePath();
            }
        }
        catch (IceNetRuntimeException)
        {
            // Rethrows the exception that GetExeConfigurationFilePath already built, so it is not
            // wrapped a second time.
            throw;
        }
        catch (Exception e)
        {
            ConfigPathUtils.ThrowInternalError(e, "Error detecting configuration file path (CoreFX): " + e.Message);
        }

        return path;
    }

    /// <summary>
    /// Gets Application base path.
    /// </summary>
    /// <returns>Config directory path.</returns>
    public static string GetApplicationBasePath()
    {
        string path = null;

        try
        {
            // For a configuration path such as "C:\app\app.dll.config" this yields "C:\app".
            path = Path.GetDirectoryName(ConfigPathUtils.GetExeConfigurationFilePath());
            return path;
        }
        catch (Exception e)
        {
            ConfigPathUtils.ThrowInternalError(e, "Error detecting application base path (CoreFX): " + e.Message);
        }

        if (path == null)
        {
            ConfigPathUtils.ThrowInternalError(null, "Error detecting application base path (CoreFX): Result is (null).");
        }

        if (path.Length == 0)
        {
            ConfigPathUtils.ThrowInternalError(null, "Error detecting application base path (CoreFX): Result is empty.");
        }

        return path;
    }

    private static void ThrowInternalError(Exception innerException, string message)
    {
        // The message is stored twice, once with the "Internal error: " prefix and once without
        // it.
        throw new IceNetRuntimeException("Internal error: " + message, innerException, 1001, message);
    }
}
