using Microsoft.Extensions.DependencyInjection;
using RaltaDor.IceNet.NetCoreApp.Logging;

namespace RaltaDor.IceNet.NetCoreApp;

/// <summary>
/// Sets up what the IceNet platform needs in an ASP.NET Core host: its logging bridge.
/// </summary>
public static class IceNetCore
{
    public static IServiceCollection EnsureIceNet(IServiceCollection services)
    {
        return services.ConfigureIceNetLogger();
    }
}
