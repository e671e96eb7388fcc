using System.Web.UI.WebControls;

using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Subscription.Web.UI.Controls
{
    /// <summary>
    /// Signature for handlers of events that carry DisplaySubscribedObjectEventArgs.
    /// </summary>
    public delegate void DisplaySubscribedObjectEventHandler(object sender, DisplaySubscribedObjectEventArgs e);

    /// <summary>
    /// The notification a row of the NotificationList shows, and the text, image and link of its related item, which a
    /// Display handler may replace.
    /// </summary>
    public class DisplaySubscribedObjectEventArgs : System.EventArgs
    {
        public DisplaySubscribedObjectEventArgs(RaltaDor.IceNet.Domain.Subscription.Notification notification, string text, string imageUrl, string navigateUrl)
        {
            Notification = notification;
            Text = text;
            ImageUrl = imageUrl;
            NavigateUrl = navigateUrl;
        }

        public RaltaDor.IceNet.Domain.Subscription.Notification Notification { get; private set; }

        public string Text { get; set; }

        public string ImageUrl { get; set; }

        public string NavigateUrl { get; set; }
    }
}
