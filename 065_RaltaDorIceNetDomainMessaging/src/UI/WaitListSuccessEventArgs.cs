/*
 * Carries the successful result to the ResultAction handlers of MessageQueueWaitList.
 */
namespace RaltaDor.IceNet.Domain.Messaging.UI
{
    public class WaitListSuccessEventArgs<ResultData> 
        where ResultData : JobResult
    {
        public ResultData Result
        {
            get { return m_pResult; }
            set { m_pResult = value;}
        }

        private ResultData m_pResult;
    }
}
