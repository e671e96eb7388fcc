/*
 * Validates queue configuration after attribute updates: each assigned new value for the polling
 * interval or one of the three retention periods is parsed as a timespan and checked against fixed
 * bounds.
 */
using System;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Implementation
{
    using System;

    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Core.Model.Implementation;
    using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;

    /// <summary>
    ///Static configuration for Job's queue.
    ///</summary>
    public class CQueueConfigImpl : CQueueConfigImplBase, IQueueConfig
    {
        public CQueueConfigImpl(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject)
        {
        }
	public override void BeforeUpdate(string name, string description) {
	}
	/// <summary>
	/// Parse results are discarded, because only the checks inside the parse matter here.
	/// </summary>
	public override void AfterAttrValueUpdate(AttrValueUpdate[] aUpdates) {
            foreach (var update in aUpdates)
            {
                // Updates that clear a value are skipped, since only assigned new values are
                // checked.
                if (update.AttrDef.Name == "PollingInterval" && update.IsNewValueAssinged)
                {
                    // The polling interval must lie between 0.1 and 30 seconds.
                    BatchHubUtils.ParseConfigTimespanChecked("QueueConfig.PollingInterval", (string)update.NewValue, TimeSpan.FromSeconds(0.1), TimeSpan.FromSeconds(30));
                }
                else if (update.AttrDef.Name == "RetentionPeriod" && update.IsNewValueAssinged)
                {
                    // Retention periods only need to be zero or more, since MaxValue leaves the
                    // upper bound effectively open.
                    BatchHubUtils.ParseConfigTimespanChecked("QueueConfig.RetentionPeriod", (string)update.NewValue, TimeSpan.FromSeconds(0), TimeSpan.MaxValue);
                }
                else if (update.AttrDef.Name == "RetentionPeriodWarning" && update.IsNewValueAssinged)
                {
                    BatchHubUtils.ParseConfigTimespanChecked("QueueConfig.RetentionPeriodWarning", (string)update.NewValue, TimeSpan.FromSeconds(0), TimeSpan.MaxValue);
                }
                else if (update.AttrDef.Name == "RetentionPeriodError" && update.IsNewValueAssinged)
                {
                    BatchHubUtils.ParseConfigTimespanChecked("QueueConfig.RetentionPeriodError", (string)update.NewValue, TimeSpan.FromSeconds(0), TimeSpan.MaxValue);
                }
            }
        }
    }
}
