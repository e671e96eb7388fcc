/*
 * Holds one process-wide ILoggerFactory for code that cannot get it through dependency injection.
 * ConfigureIceNetLogger must run first: until it does, reading LoggerFactory throws a
 * configuration error.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Configuration;

internal static class IceNetCoreLoggerFactory
{
    private static ILoggerFactory loggerFactory;
    public static ILoggerFactory LoggerFactory
    {
        get
        {
            if(loggerFactory == null) 
            {
                throw new ConfigurationErrorsException("IceNetCoreLoggerFactory is not properly initialized. Make sure to call ConfigureIceNetLogger() on IHostApplicationBuilder");
            }
            return loggerFactory;
        }
        set
        {
            loggerFactory = value;
        }
    }


    public static IServiceCollection ConfigureIceNetLogger(this IServiceCollection services)
    {

        // Builds a provider from the services registered up to this call and takes the logger
        // factory from it. If no factory is registered, GetService returns null, so later reads
        // still throw.
        LoggerFactory = services.BuildServiceProvider().GetService<ILoggerFactory>();

        return services;
    }
}
