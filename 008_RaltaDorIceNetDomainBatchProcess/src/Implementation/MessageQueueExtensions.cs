using System.Messaging;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.Implementation
{
    /// <summary>
    /// Helpers on System.Messaging queues.
    /// </summary>
    internal static class MessageQueueExtensions
    {
        /// <summary>
        /// The number of messages in the queue, counted with a peeking enumerator (nothing is received).
        /// </summary>
        public static long GetCount(this MessageQueue pQueue)
        {
            long count = 0;
            using (MessageEnumerator pEnumerator = pQueue.GetMessageEnumerator2())
            {
                while (pEnumerator.MoveNext())
                {
                    count++;
                }
            }
            return count;
        }
    }
}
