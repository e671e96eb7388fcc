/*
 * Branches the pipeline so that requests whose path begins with the /platform/appsvault segment,
 * in any letter case, go to AppServerVaultHttpHandler. All other requests stay on the main
 * pipeline.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace RaltaDor.IceNet.AspNetCore.Middleware
{
    public static class AppServerVaultHttpHandlerExtensions
    {
        public static IApplicationBuilder UseUAppServerVaultHttpHandler(
            this IApplicationBuilder builder)
        {
            return builder.MapWhen(
                context => context.Request.Path.StartsWithSegments("/platform/appsvault", StringComparison.OrdinalIgnoreCase),
                app => app.UseMiddleware<AppServerVaultHttpHandler>());
        }
    }
}
