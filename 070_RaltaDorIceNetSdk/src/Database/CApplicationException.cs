using System;

namespace RaltaDor.IceNet.Sdk.Database
{
    /// <summary>
    /// Errors of the SDK's compiled queries.
    /// </summary>
    internal static class CApplicationException
    {
        public static Exception GenerateWithDetailText(Exception innerException, string message)
        {
            return new ApplicationException(message, innerException);
        }

        /// <summary>
        /// Throws the error, its detail text prefixed with the source.
        /// </summary>
        public static void GenerateWithDetailText(Exception innerException, string source, string message)
        {
            throw new ApplicationException("[" + source + "] " + message, innerException);
        }
    }

    /// <summary>
    /// Timestamps read from the repository database are UTC.
    /// </summary>
    internal static class SystemTimeConverter
    {
        public static DateTime ConvertToSystemTime(DateTime dbTime) { return DateTime.SpecifyKind(dbTime, DateTimeKind.Utc); }

        public static DateTime ConvertFromDatabaseTime(DateTime dbTime) { return DateTime.SpecifyKind(dbTime, DateTimeKind.Utc); }
    }
}
