using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Authorization;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Core.Authentication;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Utils;
using RaltaDor.IceNet.Web.Security;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI
{
    /// <summary>
    /// Handler that resolves the repository object for a party, raised as a
    /// ResolvePartyObjectEventArgs event.
    /// </summary>
    public delegate void ResolvePartyObjectEventHandler(object sender, ResolvePartyObjectEventArgs e);
}
