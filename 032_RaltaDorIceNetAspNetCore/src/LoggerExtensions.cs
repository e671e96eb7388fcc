/*
 * Keeps one process-wide ILoggerFactory in a static field. ConfigureIceNetLogger fills it from the
 * service collection, and the getter throws until it has been filled.
 */
namespace RaltaDor.IceNet.AspNetCore;

using System.Configuration;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

static class LoggerExtensions
{
    private static ILoggerFactory? _iceNetCoreLoggerFactory;

    public static ILoggerFactory? IceNetCoreLoggerFactory
    {
        get
        {
            if (_iceNetCoreLoggerFactory == null)
            {
                // The getter throws rather than returning null, including when
                // ConfigureIceNetLogger ran but no ILoggerFactory was registered.
                throw new ConfigurationErrorsException("IceNetCoreLoggerFactory is not properly initialized. Make sure to call ConfigureIceNetLogger() on IHostApplicationBuilder");
            }
            return _iceNetCoreLoggerFactory;
        }
        set
        {
            _iceNetCoreLoggerFactory = value;
        }
    }

    /// <summary>
    /// Provides a dependency injection accessible <see cref="ILoggerFactory"/> instance.
    /// </summary>
    /// <param name="services">Service Collection</param>
    /// <returns></returns>
    public static IServiceCollection ConfigureIceNetLogger(this IServiceCollection services)
    {
        // This builds a separate provider from the registrations present at this moment. Logging
        // must already be registered, or GetService returns null.
        IceNetCoreLoggerFactory = services.BuildServiceProvider().GetService<ILoggerFactory>();

        return services;
    }
}
