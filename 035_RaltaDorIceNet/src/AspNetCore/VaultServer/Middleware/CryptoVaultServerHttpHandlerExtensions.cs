/*
 * Registers CryptoVaultServerHttpHandler as middleware in an ASP.NET Core pipeline through one
 * IApplicationBuilder extension method.
 */
using Microsoft.AspNetCore.Builder;

namespace RaltaDor.IceNet.AspNetCore.VaultServer.Middleware;

public static class CryptoVaultServerHttpHandlerExtensions
{
    public static IApplicationBuilder UseCryptoVaultServerHttpHandler(this IApplicationBuilder builder)
        => builder.UseMiddleware<CryptoVaultServerHttpHandler>();
}
