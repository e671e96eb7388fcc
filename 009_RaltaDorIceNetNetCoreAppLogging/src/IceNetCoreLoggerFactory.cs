using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.NetCoreApp.Logging;

/// <summary>
/// Logger factory for IceNet.
/// </summary>
public class IceNetCoreLoggerFactory : ILoggerFactory
{
    /// <summary>
    /// Create a new logger object with the specified name. 
    /// </summary>
    /// <param name="name">The name of the logger.</param>
    /// <returns>Logger object.</returns>
    public ILogger CreateLogger(string name)
    {
        // Resolves the host factory on every call, so the configuration step must run before the
        // first logger is created, or this throws InvalidOperationException.
        return new IceNetCoreLogger(ApplicationLogger.LoggerFactory.CreateLogger(name));
    }
}
