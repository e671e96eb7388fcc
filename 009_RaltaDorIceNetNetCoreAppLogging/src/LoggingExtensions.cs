using RaltaDor.IceNet.NetCoreApp.Logging;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;

namespace RaltaDor.IceNet.NetCoreApp.Logging;

/// <summary>
/// Extension methods for logging.
/// </summary>
public static class LoggingExtensions
{
    /// <summary>
    /// Configures the IceNet logger from the service collection.
    /// </summary>
    /// <param name="services">Service collection.</param>
    /// <returns>Service collection with IceNet logger configured.</returns>
    public static IServiceCollection ConfigureIceNetLogger(this IServiceCollection services)
    {
        // This builds a separate service provider just to capture the logger factory, so the
        // factory comes from registrations made up to this point. Logging has to be set up before
        // this call, and the factory is null if none is registered.
        ApplicationLogger.LoggerFactory = services.BuildServiceProvider().GetService<ILoggerFactory>()!;

        return services;
    }
}
