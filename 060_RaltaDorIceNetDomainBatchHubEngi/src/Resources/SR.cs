/*
 * Serves localized engine text from one embedded resource set through a single shared
 * ResourceManager. Each T_ property calls GetString with its own name as the key. The one member
 * that takes arguments goes through the formatting overload, which shortens over-long string
 * arguments before string.Format fills the placeholders. Lookups run on every access, so results
 * follow whatever culture is current at that moment.
 */
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Security;
using System.Reflection;
using System.Globalization;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Resources
{
    public static class SR
    {
        #region Class Implementation

        /// <summary>
        /// Base name of the resource set, searched in the assembly that contains SR; it is created
        /// once when the type initializes and is shared by every accessor.
        /// </summary>
        private static readonly ResourceManager s_resmgr = new ResourceManager("RaltaDor.IceNet.Domain.BatchHub.Engine", typeof(SR).Assembly);
        
        /// <summary>
        /// Looks up the name for the current UI culture and falls back through parent cultures; a
        /// name absent from every set yields null.
        /// </summary>
        [return: NotNullIfNotNull(nameof(name))]
        public static string? GetString(string name)
        {
            return s_resmgr.GetString(name);
        }

        /// <summary>
        /// Fetches the resource by name and, when arguments are given, substitutes them using the
        /// current culture's formatting rules.
        /// </summary>
        [return: NotNullIfNotNull(nameof(name))]
        public static string? GetString(string name, params object[] args)
        {
            string result = s_resmgr.GetString(name);

            // A null or empty args array skips formatting, so the raw resource text is returned
            // and placeholders such as {0} stay literal.
            if (args != null && args.Length > 0)
            {
                for (int i = 0; i < args.Length; i++)
                {
                    // Each string argument longer than 1024 characters is replaced in the args
                    // array itself by its first 1021 characters plus "...", exactly 1024 in all: a
                    // 2000-character argument shrinks to 1024, while one of exactly 1024 and any
                    // non-string argument are left alone.
                    if(args[i] is string argStr && argStr.Length > 1024) // Arbitrary limit of 1024 for an individual argument (to avoid generating very large exception messages)
                    {
                        args[i] = argStr.Substring(0, 1021) + "...";
                    }
                }

                // The ! operators only suppress nullability warnings; if the resource is missing,
                // string.Format receives a null format and throws ArgumentNullException.
                return string.Format(CultureInfo.CurrentCulture, result!, args)!;
            }

            return result!;
        }
        #endregion
        #region Resources

        /// <summary>
        /// Each property below does a fresh lookup whose key equals the property name, so renaming
        /// a property without renaming its resource entry makes it return null.
        /// </summary>
        public static string T_Activity
        {
            get { return GetString("T_Activity"); }
        }

        public static string T_CompletedOn
        {
            get { return GetString("T_CompletedOn"); }
        }

        public static string T_CompletionStatus
        {
            get { return GetString("T_CompletionStatus"); }
        }

        public static string T_CompletionStatusError
        {
            get { return GetString("T_CompletionStatusError"); }
        }

        public static string T_CompletionStatusSuccess
        {
            get { return GetString("T_CompletionStatusSuccess"); }
        }

        public static string T_CompletionStatusWarning
        {
            get { return GetString("T_CompletionStatusWarning"); }
        }

        public static string T_Error
        {
            get { return GetString("T_Error"); }
        }

        public static string T_Lane
        {
            get { return GetString("T_Lane"); }
        }

        public static string T_Lanes
        {
            get { return GetString("T_Lanes"); }
        }

        public static string T_PollingInterval
        {
            get { return GetString("T_PollingInterval"); }
        }

        public static string T_Priority
        {
            get { return GetString("T_Priority"); }
        }

        public static string T_PriorityHigh
        {
            get { return GetString("T_PriorityHigh"); }
        }

        public static string T_PriorityLow
        {
            get { return GetString("T_PriorityLow"); }
        }

        public static string T_PriorityNormal
        {
            get { return GetString("T_PriorityNormal"); }
        }

        public static string T_PriorityVeryHigh
        {
            get { return GetString("T_PriorityVeryHigh"); }
        }

        public static string T_PriorityVeryLow
        {
            get { return GetString("T_PriorityVeryLow"); }
        }

        public static string T_ProcessedBy
        {
            get { return GetString("T_ProcessedBy"); }
        }

        public static string T_Queue
        {
            get { return GetString("T_Queue"); }
        }

        public static string T_Queues
        {
            get { return GetString("T_Queues"); }
        }

        public static string T_RetentionPeriod
        {
            get { return GetString("T_RetentionPeriod"); }
        }

        public static string T_ScheduledOn
        {
            get { return GetString("T_ScheduledOn"); }
        }

        public static string T_Status
        {
            get { return GetString("T_Status"); }
        }

        public static string T_StatusCompleted
        {
            get { return GetString("T_StatusCompleted"); }
        }

        public static string T_StatusInactive
        {
            get { return GetString("T_StatusInactive"); }
        }

        public static string T_StatusProcessing
        {
            get { return GetString("T_StatusProcessing"); }
        }

        public static string T_StatusWaiting
        {
            get { return GetString("T_StatusWaiting"); }
        }

        public static string T_Submitted
        {
            get { return GetString("T_Submitted"); }
        }

        public static string T_SubmittedBy
        {
            get { return GetString("T_SubmittedBy"); }
        }

        public static string T_SubmittedOn
        {
            get { return GetString("T_SubmittedOn"); }
        }

        /// <summary>
        /// Reads the key T_SubmittedOnBy_2 rather than the method name, with param1 filling
        /// placeholder {0} and param2 filling {1}; a null argument is rendered by string.Format as
        /// empty text.
        /// </summary>
        public static string T_SubmittedOnBy(object? param1, object? param2)
        {
            return GetString("T_SubmittedOnBy_2", param1, param2);
        }

        public static string T_Success
        {
            get { return GetString("T_Success"); }
        }

        public static string T_Warning
        {
            get { return GetString("T_Warning"); }
        }

        public static string T_Worker
        {
            get { return GetString("T_Worker"); }
        }

        public static string T_Workers
        {
            get { return GetString("T_Workers"); }
        }
        #endregion
    }
}
