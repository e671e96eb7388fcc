using System;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI
{
    /// <summary>
    /// Represents the event data instance for event CheckAuth
    /// </summary>
    public class CheckAuthEventEventArgs: EventArgs
    {
        /// <summary>
        /// Identifies the administration action to check
        /// </summary>
        public AdminActions AdminAction;

        /// <summary>
        /// Identifies the related object to check (the meaning depends on parameter AdminAction)
        /// </summary>
        public string RelatedId;

        /// <summary>
        /// The default check by AdminAction is not performed if set to false
        /// </summary>
        public bool CheckDefaultAuth = true;

        /// <summary>
        /// Initializes a new instance of the CheckAuth event
        /// </summary>
        /// <param name="adminAction">Identifies the administration action to check</param>
        /// <param name="relatedId">Identifies the related object to check (the meaning depends on parameter adminAction)</param>
        public CheckAuthEventEventArgs(AdminActions adminAction, string relatedId)
        {
            // CheckDefaultAuth starts as true, so the default check by action runs unless a
            // handler turns it off.
            AdminAction = adminAction;
            RelatedId = relatedId;
        }
    }
}
