using System;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Names the SDK helpers use for the core's coded errors and logging.
    /// </summary>
    internal static class FileSystemUtils
    {
        private static readonly ILogger Log = LoggingUtils.GetLogger("ic.sk.ut");

        public static void LogError(Exception ex, string message) { Log.Error(message, ex); }

        /// <summary>
        /// Code 4411: the user is inactive.
        /// </summary>
        public static void HandleUserInactiveException(Exception ex, string userName) { ExceptionHelper.ThrowAuthenticationError4411(ex, userName); }

        /// <summary>
        /// Code 4410: unknown user name or wrong password.
        /// </summary>
        public static void HandleAuthorizationException(Exception ex, string userName) { ExceptionHelper.ThrowAuthenticationError4410(ex, userName); }

        public static void HandleError(Exception ex, string id, string message) { ExceptionHelper.ThrowRuntimeError1001(ex, message); }

        public static Exception CreateDatabaseException(Exception ex, string message) { return ExceptionHelper.CreateRuntimeError1001(ex, message); }
    }

    internal static class ConvertUtils
    {
        public static bool TryParseInt32(string text, out int value)
        {
            return int.TryParse(text, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out value);
        }
    }

    internal static class IceNetConstants
    {
        // The built-in parties, the names the core reserves (DbHelper.IsReservedName).
        public const string partyUser = "Administrator";
        public const string partyAdmins = "Administrators";
        public const string partyServices = "Everyone";
        // Letters, digits and . _ - @ and blanks inside, not at either end.
        public const string partyNamePattern = @"^[\w.@-]([\w .@-]*[\w.@-])?$";
    }
}
