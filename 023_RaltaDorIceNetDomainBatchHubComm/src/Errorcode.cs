namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
    /// <summary>
    /// Exit codes of the commands: 0 for success, as the other commands return it.
    /// </summary>
    internal enum Errorcode
    {
        Success = 0,
    }
}
