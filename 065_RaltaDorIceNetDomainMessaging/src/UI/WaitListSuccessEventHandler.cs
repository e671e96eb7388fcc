/*
 * Signature of MessageQueueWaitList.ResultAction handlers, typed by the result class.
 */
namespace RaltaDor.IceNet.Domain.Messaging.UI
{
    public delegate void WaitListSuccessEventHandler<T>(object sender, WaitListSuccessEventArgs<T> e) 
        where T : JobResult;
}
