/*
 * Web control that shows the state of one job on each render. It polls the client queue for the
 * job's result; if one is there, it disables the timer passed in and either raises ResultAction on
 * success or shows a JobFailureControl on failure. With no result yet, it lists the jobs still
 * queued up to this job, or shows a localized processing message when that list is empty. JobId
 * must be set before child controls are created.
 */
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Domain.Messaging.UI.Controls
{
    /// <summary>
    /// INamingContainer gives child controls IDs that are unique within this instance.
    /// </summary>
    public class MessageQueueWaitList<JobData, ResultData> : IceNetWebControl, INamingContainer
        where ResultData : JobResult
    {
        public string JobId
        {
            set { m_jobId = value; }
        }

        private List<Job<JobData>> Jobs
        {
            set { m_jobsList = value; }
        }

        public MessageQueueWaitList(ILocalizationProvider pLocalizationProvider, Timer pTimerControl, ClientQueue<JobData, ResultData> pClientQueue)
        {
            m_pTimerControl = pTimerControl;
            m_pLocalizationProvider = pLocalizationProvider;
            m_pClientQueue = pClientQueue;
        }

        /// <summary>
        /// PollResult removes the result from the queue, so this render is the only one that
        /// receives it and must show or hand it on.
        /// </summary>
        protected override void CreateChildControls()
        {
            ResultData pResult = m_pClientQueue.PollResult(m_jobId);
            if (pResult != null)
            {
                // Disabling the timer stops further timed refreshes once the outcome is known.
                m_pTimerControl.Enabled = false;

                if (pResult.State)
                {
                    OnSuccessfullResultAction(pResult);
                }
                else
                {
                    var pFailureControl = new JobFailureControl();
                    pFailureControl.Result = pResult;
                    this.Controls.Add(pFailureControl);
                }
            }
            else
            {
                List<Job<JobData>> arJobs = m_pClientQueue.GetPreviousJobs(m_jobId);
                // An empty list means the job queue holds no messages at all, for example after a
                // worker has received this job and no others are waiting.
                if (arJobs != null && arJobs.Count > 0)
                {
                    Jobs = arJobs;
                    CreateWaitTable();
                }
                else
                {
                    var pLabel = new Label();
                    pLabel.Text = L10n("Message.YourJobIsBeingProcessed", true) + "...";
                    this.Controls.Add(pLabel);
                }
            }
        }

        /// <summary>
        /// Raises ResultAction only if a handler is attached; without one, a successful result is
        /// consumed and nothing is rendered for it.
        /// </summary>
        private void OnSuccessfullResultAction(ResultData pResult)
        {
            if (ResultAction != null)
            {
                var e = new WaitListSuccessEventArgs<ResultData>();
                e.Result = pResult;
                ResultAction(this, e);
            }
        }

        public event WaitListSuccessEventHandler<ResultData> ResultAction;

        /// <summary>
        /// Builds a full-width table with one row per job, showing job ID and description. It reads
        /// Page.Request.RawUrl, so the control must sit on a page.
        /// </summary>
        private void CreateWaitTable()
        {
            var pTable = new Table();
            pTable.Width = Unit.Percentage(100);

            var pTableBuilder = new TableBuilder(pTable, this.Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);

            AddHeader(pTableBuilder);
            if (m_jobsList != null)
            {
                foreach (Job<JobData> pJob in m_jobsList)
                {
                    pTableBuilder.NewRow();
                    pTableBuilder.NewCell(pJob.JobId);
                    pTableBuilder.NewCell(pJob.Description);
                }
            }

            this.Controls.Add(pTable);
        }

        private void AddHeader(TableBuilder pBuilder)
        {
            pBuilder.NewHeaderCell(L10n("Label.JobId", true));
            pBuilder.NewHeaderCell(L10n("Label.Description", true));
        }

        /// <summary>
        /// Returns the provider's text for textId. When forceString is true, a missing provider or
        /// missing text yields the ID in brackets, so "Label.JobId" becomes "[Label.JobId]"; when
        /// it is false, they yield null.
        /// </summary>
        private string L10n(string textId, bool forceString)
        {
            if (m_pLocalizationProvider != null)
            {
                string sValue = m_pLocalizationProvider.L10n(textId);
                if (sValue == null && forceString)
                {
                    return ("[" + textId + "]");
                }
                return sValue;
            }
            if (forceString)
            {
                return ("[" + textId + "]");
            }
            return null;
        }


        protected ILocalizationProvider m_pLocalizationProvider;

        private Timer m_pTimerControl;
        private ClientQueue<JobData, ResultData> m_pClientQueue;
        private string m_jobId;
        private List<Job<JobData>> m_jobsList;

    }
}
