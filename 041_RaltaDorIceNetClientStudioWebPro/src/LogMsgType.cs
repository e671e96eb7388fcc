namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
    /// <summary>
    /// Severity of a message sent through LogMessage.
    /// </summary>
    public enum LogMsgType
    {
        Info,
        Warning,
        Error,
        // spellings of the Studio controls (037)
        Information = Info,
        error = Error
    }
}
