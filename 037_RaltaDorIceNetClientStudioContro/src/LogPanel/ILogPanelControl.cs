/*
 * Contract for a log panel; both methods have the sender-and-args shape, so they fit event
 * handlers of that shape.
 */
#region Usings

using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;

#endregion Usings

namespace RaltaDor.IceNet.Client.Studio.Controls.LogPanel
{
    public interface ILogPanelControl : IControl
    {
        void Log(object sender, LogEventArgs e);
        void ShowServiceError(object sender, ServiceErrorEventArgs e);
    }
}
