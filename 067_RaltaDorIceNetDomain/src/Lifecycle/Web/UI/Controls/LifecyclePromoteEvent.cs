/*
 * Declares the handler delegate for events that carry LifecyclePromoteEventArgs.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.Lifecycle.Web.UI.Controls
{
    public delegate void LifecyclePromoteEventHandler(object sender, LifecyclePromoteEventArgs e);
}
