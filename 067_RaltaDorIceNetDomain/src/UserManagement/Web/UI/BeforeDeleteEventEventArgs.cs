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
    /// Represents the event data instance for event BeforeDelete
    /// </summary>
    public class BeforeDeleteEventEventArgs: EventArgs
    {
        /// <summary>
        /// Transfers the id of the related object that has been deleted
        /// </summary>
        public string RelatedId;

        /// <summary>
        /// Initializes a new instance of the BeforeDelete event
        /// </summary>
        /// <param name="relatedId">The id of the related object that has been deleted</param>
        public BeforeDeleteEventEventArgs(string relatedId)
        {
            // The id is passed as given; a null or empty value is not rejected.
            RelatedId = relatedId;
        }
    }
}
