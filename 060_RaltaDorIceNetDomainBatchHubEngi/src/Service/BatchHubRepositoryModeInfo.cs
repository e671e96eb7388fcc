/*
 * Reports the repository mode together with four timestamps: the current database time, the
 * runtime time, the data-model update time and the configuration update time. Every field is
 * marked ServiceRequired, including RuntimeTimestamp, which by its own description matters only
 * when the mode is Runtime.
 */
using System;
using System.ComponentModel;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
    public class BatchHubRepositoryModeInfo
    {
        [ServiceRequired]
        [Description("The database repository mode.")]
        public RepositoryMode RepositoryMode;

        [ServiceRequired]
        [Description("The current database time.")]
        public DateTime DatabaseTimestamp;

        [ServiceRequired]
        [Description("The runtime timestamp (only relevant if mode is Runtime).")]
        public DateTime RuntimeTimestamp;

        [ServiceRequired]
        [Description("The point of time the data model has been updated.")]
        public DateTime ModelTimestamp;

        [ServiceRequired]
        [Description("The point of time the configuration settings have been updated.")]
        public DateTime ConfigTimestamp;
    }
}
