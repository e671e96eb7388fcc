/*
 * Query table control for job lists that greys out finished jobs whose retention period has
 * passed, shows priorities as localized text, and colours running jobs red when they have overrun.
 * The constructor loads the BatchHub engine configuration for the control's repository. It also
 * records where the queue, priority, status, completion and timing fields sit in the query's field
 * list. The dynamic-cell handler registered there uses those indexes to read each row's raw values
 * when a cell is added.
 */
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Domain.BatchHub.Engine;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Service;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI.Controls;
using System;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI.Controls
{
    public class JobListQueryTableControl : QueryTableControl
    {
        private BatchHubEngineConfig m_pConfig;

        /// <summary>
        /// Column positions in each result row. They stay -1 when a field is not in the query
        /// specification, because `FindIndex` returns -1 on no match.
        /// </summary>
        private int
            m_ixQueueName = -1,
            m_ixPriority = -1,
            m_ixStatus = -1,
            m_ixCompletionStatus = -1,
            m_ixCompletedOn = -1,
            m_ixScheduledOn = -1;

        public JobListQueryTableControl(string xmlFilePath)
            : base(xmlFilePath)
        {
            m_pConfig = RepositoryConfigBase<BatchHubEngineConfig>.Settings[Repository];

            // Only find and expand specifications expose the field list used to locate the
            // columns, so any other kind fails at construction.
            if (Specification.QuerySpec is FindQuerySpecification)
            {
                m_ixQueueName = ((FindQuerySpecification)Specification.QuerySpec).Fields.FindIndex(f => f.Name == "QueueName");
                m_ixPriority = ((FindQuerySpecification)Specification.QuerySpec).Fields.FindIndex(f => f.Name == "Priority");
                m_ixStatus = ((FindQuerySpecification)Specification.QuerySpec).Fields.FindIndex(f => f.Name == "Status");
                m_ixCompletionStatus = ((FindQuerySpecification)Specification.QuerySpec).Fields.FindIndex(f => f.Name == "CompletionStatus");
                m_ixCompletedOn = ((FindQuerySpecification)Specification.QuerySpec).Fields.FindIndex(f => f.Name == "CompletedOn");
                m_ixScheduledOn = ((FindQuerySpecification)Specification.QuerySpec).Fields.FindIndex(f => f.Name == "ScheduledOn");
            }
            else if (Specification.QuerySpec is ExpandQuerySpecification)
            {
                m_ixQueueName = ((ExpandQuerySpecification)Specification.QuerySpec).Fields.FindIndex(f => f.Name == "QueueName");
                m_ixPriority = ((ExpandQuerySpecification)Specification.QuerySpec).Fields.FindIndex(f => f.Name == "Priority");
                m_ixStatus = ((ExpandQuerySpecification)Specification.QuerySpec).Fields.FindIndex(f => f.Name == "Status");
                m_ixCompletionStatus = ((ExpandQuerySpecification)Specification.QuerySpec).Fields.FindIndex(f => f.Name == "CompletionStatus");
                m_ixCompletedOn = ((ExpandQuerySpecification)Specification.QuerySpec).Fields.FindIndex(f => f.Name == "CompletedOn");
                m_ixScheduledOn = ((ExpandQuerySpecification)Specification.QuerySpec).Fields.FindIndex(f => f.Name == "ScheduledOn");
            }
            else
            {
                throw new ApplicationException("JobListQueryTableControl supports only FindQuery and ExpandQuery specifications.");
            }

            DynamicCellAfterAdd += new QueryTableDynamicCellRebuildEventHandler(QueryTableControl_DynamicCellAfterAdd);
        }

        /// <summary>
        /// Called once per dynamic cell. Only the `JobId` branch checks that its index was found;
        /// the `Priority` and `ScheduledOn` branches assume their columns are present in the query.
        /// </summary>
        private void QueryTableControl_DynamicCellAfterAdd(object sender, QueryTableDynamicCellRebuildEventArgs e)
        {
            // Completed - Expired

            if (e.Name == "JobId" && m_ixStatus >= 0)
            {
                String status = (String)e.DbRow[m_ixStatus];

                // A completed job's retention limit depends on how it finished. For example, a
                // `Success` job completed at 10:00 UTC in a queue with a one-day `RetentionPeriod`
                // is struck through from 10:00 UTC the next day. Completion statuses other than
                // the three listed are never struck through.
                if (status == "Completed")
                {
                    String queueName = (String)e.DbRow[m_ixQueueName];
                    String completionStatus = (String)e.DbRow[m_ixCompletionStatus];
                    DateTime completedOn = (DateTime)e.DbRow[m_ixCompletedOn];

                    DateTime dtNow = DateTime.UtcNow;
                    // Jobs whose queue name has no settings of its own take their periods from
                    // whatever `GetQueueOrDefault` returns.
                    BatchHubEngineConfig.QueueConfig queue = m_pConfig.GetQueueOrDefault(queueName);
                    if ((completionStatus == "Success" && completedOn + queue.RetentionPeriod < dtNow) || (completionStatus == "Warning" && completedOn + queue.RetentionPeriodWarning < dtNow) || (completionStatus == "Error" && completedOn + queue.RetentionPeriodError < dtNow))
                    {
                        e.Cell.Style.Add("color:gray;text-decoration", "line-through");
                    }
                }
            }
            else if (e.Name == "Priority")
            {
                if (e.DbRow[m_ixPriority] != null)
                {
                    // The stored value is cast to `long` first, because unboxing straight to the
                    // enum type would fail. The enum member's name then forms a resource key such
                    // as `T_Priority` followed by that name, with the current cell text passed
                    // alongside it.
                    e.Cell.Text = TextUtils.GetResourceText("Web", "T_Priority" + ((BatchJobPriority)(long)e.DbRow[m_ixPriority]), e.Cell.Text);
                }
            }
            else if (e.Name == "ScheduledOn")
            {
                // Only jobs still marked `Processing` are checked, so a job that finishes stops
                // being highlighted.
                if (e.DbRow[m_ixScheduledOn] != null && ((String)e.DbRow[m_ixStatus]) == "Processing")
                {
                    String queueName = (String)e.DbRow[m_ixQueueName];
                    DateTime scheduledOn = (DateTime)e.DbRow[m_ixScheduledOn];
                    BatchHubEngineConfig.QueueConfig queue = m_pConfig.GetQueueOrDefault(queueName);
                    TimeSpan processingDuration = queue.ProcessingDuration;

                    // The job counts as overrunning once its scheduled time plus the queue's
                    // `ProcessingDuration` lies before the current UTC time. For example, a job
                    // scheduled at 09:00 with a 30-minute duration turns red after 09:30 UTC.
                    if (scheduledOn + processingDuration < DateTime.UtcNow)
                    {
                        e.Cell.Style.Add("color", "rgb(177,12,27)");
                    }
                }
            }
        }
    }
}
