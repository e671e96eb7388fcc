/*
 * Declares the signature subscribers use for the Log event.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
    public delegate void LogEventHandler(object sender, LogEventArgs e);
}
