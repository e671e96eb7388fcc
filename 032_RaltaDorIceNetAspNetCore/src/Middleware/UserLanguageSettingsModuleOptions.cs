/*
 * Settings for UserLanguageSettingsModule. UseBrowserLanguageAsDefault is false unless set and
 * enables the Accept-Language fallback when no user culture was applied.
 */
namespace RaltaDor.IceNet.AspNetCore.Middleware
{
    public class UserLanguageSettingsModuleOptions
    {
        private bool _UseBrowserLanguageAsDefault;
        public bool UseBrowserLanguageAsDefault
        {
            get { return _UseBrowserLanguageAsDefault; }
            set { _UseBrowserLanguageAsDefault = value; }
        }
    }
}
