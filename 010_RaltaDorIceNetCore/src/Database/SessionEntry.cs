/*
 * Pairs a user name and session id with a timestamp, as GetConcurrentSessions returns.
 */
namespace RaltaDor.IceNet.Core.Database;

public struct SessionEntry
{
    public string UserName;
    public string SessionId;
    public DateTime Timestamp;
}
