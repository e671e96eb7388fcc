/*
 * Adds CheckResult to ServiceResult so a service call can be chained as call(...).CheckResult(). A
 * failed result is logged with its developer details and raised as an ApplicationException, which
 * the command's Execute then reports and maps to exit value -1.
 */
using System;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.BatchHub.Service.Interface;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
    /// <summary>
    /// Defines conveniennce extension operations
    /// </summary>
    public static class ServiceExtensions
    {
        internal static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bt.cm");

        /// <summary>
        /// Checks a service result.
        /// </summary>
        /// <param name="sr">Originating service result</param>
        public static void CheckResult(this ServiceResult sr)
        {
            if (!sr.Success)
            {
                // Platform errors get an "ICE-<code>: " prefix, so code 42 gives "ICE-42: "; other
                // failures get no prefix.
                var errorPrefix = sr.IsPlatformException ? "ICE-"+sr.PlatformErrorCode+": " : "";
                s_pLog.ErrorFormat("Service call failed: {0}{1}", errorPrefix, sr.ErrorMessage);
                s_pLog.Error(sr.DeveloperDetails);
                throw new ApplicationException("Service call failed: "+errorPrefix+sr.ErrorMessage);
            }
        }
    }
}
