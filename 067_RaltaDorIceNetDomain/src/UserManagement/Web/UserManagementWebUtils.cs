using System.Web;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Domain.UserManagement.Web
{
    /// <summary>
    /// Contains helper methods to support user management tasks in web applications.
    /// </summary>
    public static class UserManagementWebUtils
    {
        /// <summary>
        /// Tries to set the culture of the current thread to the culture defined in the users
        /// settings (for which a user is logged on). 
        /// If the configuration file defines the browser settings as priority, this method may 
        /// return false.
        /// </summary>
        /// <returns>True if the users settings defined a culture that could be applied, otherwise false</returns>
        public static bool TrySetThreadCultureByUserSettingsAndBrowserInfo()
        {
            var app = IceNetHttpApplication.Current;
            var userName = app.IceNetUserName;
            // user logged on and successfully set user language
            if (!string.IsNullOrEmpty(userName) &&
                UserManagementUtils.TrySetThreadCultureByUserSettings(app.Repository, userName, false, false))
                return true;
            // The browser's requested language is the fallback both for anonymous requests and
            // when the user's settings could not be applied.
            return WebUtils.TrySetThreadCultureByRequestedUserLanguage(HttpContext.Current.Request);
        }
    }
}
