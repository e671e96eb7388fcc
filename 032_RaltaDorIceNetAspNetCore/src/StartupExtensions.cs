/*
 * Registers IceNet services with ASP.NET Core dependency injection and runs a startup pass over
 * business object implementations. AddIceNet() sets up a per-scope IceNetApplicationContext built
 * from the HTTP context accessor, exposes that context's Repository as IDatabaseRepository, and
 * adds a repository provider fed by a lazily created context. LoadBusinessObjectImplementations
 * needs the built service provider, because it resolves the context from a short-lived scope of
 * its own.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.NetCoreApp;
using RaltaDor.IceNet.NetCoreApp.DependencyInjection;

namespace RaltaDor.IceNet.AspNetCore;

public static class StartupExtensions
{
    public static void AddIceNet(this IServiceCollection services)
    {
        services.AddIceNet<IceNetApplicationContext>(static sp => new IceNetApplicationContext(sp.GetService<IHttpContextAccessor>()));
        services.AddIceNetRepositoryProvider();
    }
  
    public static void AddIceNet<TApplicationContext>(this IServiceCollection services, Func<IServiceProvider, IceNetApplicationContext> pFactory) where TApplicationContext : IceNetApplicationContext
    {
        IceNetCore.EnsureIceNet(services);
        services.AddHttpContextAccessor();
        // Scoped, so each request scope gets one context from pFactory; the IDatabaseRepository
        // registration below resolves through it, so both share that one context per scope.
        services.AddScoped<IceNetApplicationContext>(pFactory);
        services.AddScoped<IDatabaseRepository>(static sp => sp.GetService<IceNetApplicationContext>().Repository);
    }

    public static IServiceCollection AddIceNetRepositoryProvider(this IServiceCollection services)
    {
        // The Lazy builds its own context straight from the accessor, not through the scoped
        // IceNetApplicationContext registration, and only when Value is first read.
        services.AddScoped<Lazy<IceNetApplicationContext>>(delegate(IServiceProvider sp)
        {
            return new Lazy<IceNetApplicationContext>(() => new IceNetApplicationContext(sp.GetService<IHttpContextAccessor>()));
        });
        services.AddScoped<IRepositoryProvider, DependencyInjection.IceNetApplicationContextRepositoryProvider>();
        
        return services;
    }

    public static IApplicationBuilder LoadBusinessObjectImplementations(this IApplicationBuilder app)
    {
        // The scope and every scoped service resolved from it are disposed when the method
        // returns.
        using var scope = app.ApplicationServices.CreateScope();

        var logger = scope.ServiceProvider.GetRequiredService<ILoggerFactory>().CreateLogger("ic.md.ir");
        var context = scope.ServiceProvider.GetService<IceNetApplicationContext>();
        
        logger.LogInformation("Loading business objects implementations...");

        context.IceNetUserName = "foobar";
        
        context.Repository.GetImplementationReport(out var controllerOverrides, out var  replacedOverrides);
        
        logger.LogInformation("Finished loading business objects implementations.");
        
        return app;
    }
}
