using System;
using System.Threading;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;

namespace RaltaDor.IceNet.Web.Utils {
    /// <summary>
    /// Some utility methods regarding Web security features.
    /// </summary>
    public static class WebSecurityUtils {

        private static int s_formsAuthTimeout = 0;
        private static readonly object s_formsAuthTimeoutLock = new object();

        /// <summary>
        /// Returns how much idle time the user is allowed before the auth ticket becomes invalid.
        /// The value is read from the configuration once and then cached.
        /// </summary>
        /// <returns>Time in minutes after which an authenticated user must login again.</returns>
        public static int GetFormsAuthTimeout() {
            // Zero means not yet read; double-checked locking lets later calls skip the lock.
            if (s_formsAuthTimeout == 0) {
                lock (s_formsAuthTimeoutLock) {
                    if (s_formsAuthTimeout == 0) {
                        int timeout = ReadFormsAuthTimeout();
                        // The barrier keeps the cached value from becoming visible before the read
                        // has completed.
                        Thread.MemoryBarrier();
                        s_formsAuthTimeout = timeout;
                    }
                }
            }

            return s_formsAuthTimeout;
        }

        private static int ReadFormsAuthTimeout() {
            // 30 minutes applies when the section or its forms element cannot be found.
            int timeoutMin = 30;   // assume default
            AuthenticationSection authenticationSection = (AuthenticationSection)WebConfigurationManager.GetSection(
                "system.web/authentication"
            );

            if (authenticationSection != null && authenticationSection.Forms != null) {
                // Rounding to whole minutes, e.g. 90 seconds gives 2; a timeout under 30 seconds
                // gives 0, which is re-read on every call.
                timeoutMin = (int)Math.Round(authenticationSection.Forms.Timeout.TotalMinutes);
            }

            return timeoutMin;
        }
    }
}
