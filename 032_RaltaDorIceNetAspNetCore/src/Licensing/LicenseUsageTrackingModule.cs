/*
 * Middleware that records concurrent-user licence activity for the signed-in user after the rest
 * of the pipeline has handled the request. A per-user memory-cache entry throttles this to at most
 * one update per two-minute window. Failures are logged and then rethrown.
 */
using Microsoft.AspNetCore.Http;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.AspNetCore.Licensing
{
    public class LicenseUsageTrackingModule
    {
        private static readonly ILogger LOGGER = LoggingUtils.GetLogger("ic.lc.ut");

        internal static readonly TimeSpan metTrackingInterval = TimeSpan.FromMinutes(2);

        private RequestDelegate _next;

        public LicenseUsageTrackingModule(RequestDelegate next)
        {
            _next = next;
        }

        public async Task Invoke(HttpContext pContext, IceNetApplicationContext pIceNetContext)
        {
            // Downstream runs first, so tracking happens after the response is produced; an
            // exception from downstream skips tracking entirely.
            await _next(pContext);

            try {
                string vUserName = pIceNetContext.IceNetUserName;
                // Anonymous requests are never tracked.
                if (string.IsNullOrEmpty(vUserName)) {
                    return;
                }
                string vCacheKey = "ice_user_activity#" + vUserName;
                object vCacheEntry;
                if (!RaltaDor.IceNet.Sdk.Utils.MemoryCacheUtils.TryGetValue(vCacheKey, out vCacheEntry)) {
                    var vRepository = pIceNetContext.Repository;
                    string vPartyId = vRepository.GetPartyByName(vUserName).Id;
                    LicensingUtils.UpdateConcurrentUserStatus(vRepository, vPartyId);
                    // Only the key's presence matters, so the value is empty. An update at time t
                    // suppresses further updates for that user until t plus two minutes.
                    RaltaDor.IceNet.Sdk.Utils.MemoryCacheUtils.SetValue(vCacheKey, string.Empty, DateTime.UtcNow + metTrackingInterval);
                }
            }
            catch (Exception vEx) {
                LOGGER.ErrorFormat(vEx, "License Usage Tracking failed: {0}", vEx.Message);
                throw;
            }
        }
    }
}
