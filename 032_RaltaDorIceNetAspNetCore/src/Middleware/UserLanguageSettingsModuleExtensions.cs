/*
 * Three overloads add UserLanguageSettingsModule to the pipeline. The first takes options from
 * dependency injection, the second takes a given options object, and the third builds a new object
 * filled by a callback. Each one rejects null arguments before registering.
 */
using System;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Options;

namespace RaltaDor.IceNet.AspNetCore.Middleware
{
    public static class UserLanguageSettingsModuleExtensions
    {
        public static IApplicationBuilder UseUserLanguageSettingsModule(this IApplicationBuilder app)
        {
            ArgumentNullException.ThrowIfNull(app);

            return app.UseMiddleware<UserLanguageSettingsModule>();
        }

        public static IApplicationBuilder UseUserLanguageSettingsModule(this IApplicationBuilder app,
                                                                        UserLanguageSettingsModuleOptions options)
        {
            ArgumentNullException.ThrowIfNull(app);
            ArgumentNullException.ThrowIfNull(options);

            // Options.Create wraps the instance as IOptions and passes it as an explicit
            // middleware constructor argument, so these options are used in place of any injected
            // ones.
            return app.UseMiddleware<UserLanguageSettingsModule>(Options.Create(options));
        }

        public static IApplicationBuilder UseUserLanguageSettingsModule(this IApplicationBuilder app,
                                                                        Action<UserLanguageSettingsModuleOptions> optionsAction)
        {
            ArgumentNullException.ThrowIfNull(app);
            ArgumentNullException.ThrowIfNull(optionsAction);

            // The callback runs once, here at pipeline setup, on a fresh object whose
            // UseBrowserLanguageAsDefault starts as false.
            var options = new UserLanguageSettingsModuleOptions();
            optionsAction(options);
            return app.UseMiddleware<UserLanguageSettingsModule>(Options.Create(options));
        }
    }
}
