/*
 * Declares the handler delegate for events that carry ResolvePartyObjectEventArgs; handlers take
 * the sender and those arguments and return nothing.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Core;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI
{
    public delegate void ResolvePartyObjectEventHandler(object sender, ResolvePartyObjectEventArgs e);
}
