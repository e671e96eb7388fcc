/*
 * Holds one process-wide Microsoft logger factory in a static field, and reads throw until the
 * setter has stored a non-null factory.
 */
using Microsoft.Extensions.Logging;

namespace RaltaDor.IceNet.NetCoreApp.Logging;

internal static class ApplicationLogger
{
    private static Microsoft.Extensions.Logging.ILoggerFactory? _factory;

    public static Microsoft.Extensions.Logging.ILoggerFactory LoggerFactory
    {
        get
        {
            // Failing here gives a clear setup message instead of a null reference error later.
            if(_factory == null)
            {
                throw new System.InvalidOperationException("IceNetCoreLoggerFactory is not properly initialized. Make sure to call ConfigureIceNetLogger() on IHostApplicationBuilder.");
            }

            return _factory;
        }

        set
        {
            _factory = value;
        }
    }
}
