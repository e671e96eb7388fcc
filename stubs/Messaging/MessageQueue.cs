// Stand-in for System.Messaging (MSMQ client of the .NET Framework, not in .NET), written from iceinstcmd's (028)
// queue subject. This machine has no Message Queuing service: every queue operation throws
// MessageQueueException with MessageQueueErrorCode.ServiceNotAvailable, as the real client does where MSMQ is
// not installed.
using System.Collections.Generic;

namespace System.Messaging
{
    public enum MessageQueueErrorCode
    {
        ServiceNotAvailable = -1072824309,
        QueueNotFound = -1072824317,
    }

    public class MessageQueueException : Exception
    {
        /// <summary>
        /// The message is the same for every code, QueueNotFound included, while the real
        /// exception's message follows its error code.
        /// </summary>
        public MessageQueueException(MessageQueueErrorCode code)
            : base("Message Queuing has not been installed on this computer.")
        {
            MessageQueueErrorCode = code;
        }

        public MessageQueueErrorCode MessageQueueErrorCode { get; }
    }

    public class MessageQueue : IDisposable
    {
        private static Exception NotAvailable() { return new MessageQueueException(MessageQueueErrorCode.ServiceNotAvailable); }

        public string Path { get; set; }
        public string Label { get; set; }

        public static MessageQueue[] GetPrivateQueuesByMachine(string machineName) { throw NotAvailable(); }
        public static bool Exists(string path) { throw NotAvailable(); }
        public static MessageQueue Create(string path) { throw NotAvailable(); }
        public static void Delete(string path) { throw NotAvailable(); }
        public void SetPermissions(AccessControlList dacl) { throw NotAvailable(); }
        public void Dispose() { }
    }

    [Flags]
    public enum MessageQueueAccessRights { FullControl = 983103 }

    public enum AccessControlEntryType { Allow = 1, Set = 2, Deny = 3, Revoke = 4 }

    public class Trustee
    {
        public Trustee(string name) { Name = name; }
        public string Name { get; set; }
    }

    public class AccessControlEntry
    {
        public Trustee Trustee { get; set; }
        public AccessControlEntryType EntryType { get; set; }
    }

    public class MessageQueueAccessControlEntry : AccessControlEntry
    {
        public MessageQueueAccessControlEntry(Trustee trustee, MessageQueueAccessRights rights, AccessControlEntryType entryType)
        {
            Trustee = trustee;
            MessageQueueAccessRights = rights;
            EntryType = entryType;
        }

        public MessageQueueAccessRights MessageQueueAccessRights { get; set; }
    }

    public class AccessControlList : List<AccessControlEntry>
    {
    }
}
