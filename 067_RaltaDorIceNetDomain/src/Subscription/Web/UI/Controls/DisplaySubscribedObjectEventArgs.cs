using System.Web.UI.WebControls;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.Domain.Base.Subscription.UI;

namespace RaltaDor.IceNet.Domain.Subscription.Web.UI.Controls
{
    /// <summary>
    /// Signature for handlers of events that carry DisplaySubscribedObjectEventArgs.
    /// </summary>
    public delegate void DisplaySubscribedObjectEventHandler(object sender, DisplaySubscribedObjectEventArgs e);
}
