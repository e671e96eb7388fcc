/*
 * Adds LicenseUsageTrackingModule to the ASP.NET Core pipeline at the point of the call and
 * returns the builder for chaining.
 */
using Microsoft.AspNetCore.Builder;

namespace RaltaDor.IceNet.AspNetCore.Licensing
{
    public static class LicenseUsageTrackingModuleExtensions
    {
        public static IApplicationBuilder UseLicenseUsageTrackingModule(
            this IApplicationBuilder builder)
        {
            return builder.UseMiddleware<LicenseUsageTrackingModule>();
        }
    }
}
