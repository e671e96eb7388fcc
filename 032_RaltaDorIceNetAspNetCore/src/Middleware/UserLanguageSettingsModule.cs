/*
 * Middleware that sets the current culture and UI culture before passing the request on, so
 * downstream handlers format and localize with it. For a signed-in user, the stored user settings
 * are tried first through UserManagementUtils. If those are not applied and the options allow it,
 * the first entry of the Accept-Language header is used instead. Otherwise the culture is left as
 * it was.
 */
using System.Globalization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Options;
using RaltaDor.IceNet.Domain.UserManagement;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.AspNetCore.Middleware
{
    public class UserLanguageSettingsModule
    {
        private readonly RequestDelegate _next;
        private readonly UserLanguageSettingsModuleOptions _options;

        public UserLanguageSettingsModule(RequestDelegate next, IOptions<UserLanguageSettingsModuleOptions> options)
        {
            _next = next;
            _options = options.Value;
        }

        public async Task Invoke(HttpContext pContext, IceNetApplicationContext pIceNetContext)
        {
            bool vSet = false;
            string vUserName = pIceNetContext.IceNetUserName;

            if (!string.IsNullOrEmpty(vUserName)) {
                vSet = UserManagementUtils.TrySetThreadCultureByUserSettings(pIceNetContext.Repository, vUserName, true, false);
            }
            // The browser fallback runs only when no user setting was applied, which includes
            // every anonymous request.
            if (!vSet) {
                if (_options.UseBrowserLanguageAsDefault) {
                    vSet = SetThreadCultureByBrowserSettings(pContext.Request);
                }
            }
            await _next(pContext);
        }

        private bool SetThreadCultureByBrowserSettings(HttpRequest request)
        {
            string languageHeader = request.Headers["Accept-Language"].ToString();

            if (string.IsNullOrWhiteSpace(languageHeader)) {
                return false;
            }

            string cultureName = GetFirstValidAcceptLanguageCultureName(languageHeader);
            if (string.IsNullOrWhiteSpace(cultureName)) {
                return false;
            }

            try {
                var culture = new CultureInfo(cultureName, useUserOverride: true);
                CultureInfo.CurrentCulture = culture;
                CultureInfo.CurrentUICulture = culture;
            } 
            catch (Exception vEx) {
                ExceptionUtils.Touch(vEx);
            }

            return true;
        }

        /// <summary>
        /// Takes only the first comma-separated entry and ignores q weights. For "fr-CH, fr;q=0.9,
        /// en;q=0.8" it returns "fr-CH", and for " de;q=0.5,en" it returns "de". A trimmed name
        /// shorter than 2 or longer than 10 characters gives null, so a first entry of "*" yields
        /// null.
        /// </summary>
        private string GetFirstValidAcceptLanguageCultureName(string acceptLanguageHeader)
        {
            if (string.IsNullOrWhiteSpace(acceptLanguageHeader)) {
                return null;
            }

            string[] languages = acceptLanguageHeader.Split(',', StringSplitOptions.RemoveEmptyEntries);
            if (languages.Length < 1) {
                return null;
            }

            string[] parts = languages[0].Split(';', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 1) {
                return null;
            }
            string culture = parts[0].Trim();

            if (string.IsNullOrWhiteSpace(culture)) {
                return null;
            }

            if (culture.Length < 2 || culture.Length > 10) {
                return null;
            }

            return culture;
        }
    }
}
