using Microsoft.AspNetCore.Builder;

namespace RaltaDor.IceNet.AspNetCore.VaultServer.Middleware
{
    /// <summary>
    /// Defines an extension for the ICE Vault service .NET Core HTTP handler.
    /// </summary>
    public static class IceVaultServerHttpHandlerExtensions
    {
        /// <summary>
        /// Defines an extension for the Vault server .NET Core HTTP handler.
        /// </summary>
        /// <param name="builder">
        /// Application builder
        /// </param>
        /// <returns>
        /// Application builder
        /// </returns>
        public static IApplicationBuilder UseIceVaultServerHttpHandler(this IApplicationBuilder builder)
        {
            // UseMiddleware creates the handler through the application's service provider, so its
            // constructor dependencies must be registered. Its position in the pipeline follows
            // the call order in startup.
            return builder.UseMiddleware<IceVaultServerHttpHandler>();
        }

    }
}
