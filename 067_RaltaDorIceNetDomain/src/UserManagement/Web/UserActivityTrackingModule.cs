using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Security.Principal;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.Domain.UserManagement.Web
{
    /// <summary>
    /// Implements ASP.NET module for tracking user activity. A user action is, for example, if an authenticated user visits a
    /// web page. If an authenticated user makes a request, ICENET checks if there is a cached value for this user. In case of no 
    /// cached value exists, the user's last activity timestamp is updated and the new timestamp is added to cache. 
    /// </summary>
    public class UserActivityTrackingModule: IHttpModule
    {
        /// <summary>
        /// The two-minute window caps database writes to one per user per window; a shorter value
        /// raises write load, a longer one makes the stored last-activity time coarser.
        /// </summary>
        internal static readonly TimeSpan CACHE_TIMEOUT = TimeSpan.FromMinutes(2);
    	/// <summary>
        /// Initializes the module and registers for the PostAuthenticateRequest and PostRequestHandlerExecute events.
        /// </summary>
        /// <param name="pApplication">A reference to the application of the Http module</param>
        /// <remarks>Required by IHttpModule</remarks>
        public void Init(HttpApplication pApplication)
        {
            // Both events call the same handler, but the cache entry set by the first call makes
            // the second one in the same request return early.
            pApplication.PostAuthenticateRequest += TrackUserActivity;
            pApplication.PostRequestHandlerExecute += TrackUserActivity;
        }

        /// <summary>
        /// Releases all ressources
        /// </summary>
        /// <remarks>Required by IHttpModule</remarks>
        public void Dispose()
        {
        }

        /// <summary>
        /// Called on PostAuthenticateRequest and PostRequestHandlerExecute. If an authenticated user has no cached value, ICENET
        /// will update the users last activity timestamp and adds the new timestamp to cache.
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">Any additional arguments th pass</param>
        private void TrackUserActivity(object sender, EventArgs e)
        {
            var App = IceNetHttpApplication.Current;
            var userName = App.IceNetUserName;
            
            // no tracking if user is not logged on
            if (String.IsNullOrEmpty(userName))
                return;
            // The key is built from the user name alone, so a user's sessions and browsers all
            // share one entry and one write per window.
            var cacheKey = "ice_user_activity#" + userName;
            // check for cached value
            if (HttpContext.Current.Cache[cacheKey] != null)
                return;
            // user seems to be logged on, but has no cached value
            // --> log activity and insert new cache value
            var repository = App.CreateRepository("Administrator");
            IUser user;
            // An unknown user name gets no database write, but the cache entry below is still
            // inserted, so the lookup is not retried for two minutes.
            if (repository.TryGetUserByName(userName, out user)) {
                var q = new UpdateUserActivitySpoc();
                var p = new UpdateUserActivitySpoc.Parameter {
                    UserId = ((IParty)user).Id
                };
                // The update runs inside a repository transaction so the stored procedure call
                // commits as a unit.
                repository.ExecuteTransaction(delegate {
                   repository.ExecuteQuery(q, p);                    
                });
            }
            // Absolute expiration with no sliding is deliberate; a sliding window would stay alive
            // while the user keeps clicking and would stop recording activity.
            HttpContext.Current.Cache.Insert(cacheKey, DateTime.UtcNow, null, DateTime.UtcNow + CACHE_TIMEOUT, System.Web.Caching.Cache.NoSlidingExpiration);
        }

    }

}
