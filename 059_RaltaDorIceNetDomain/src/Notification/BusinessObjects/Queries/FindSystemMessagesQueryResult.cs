/*
 * Holds one row of a system message query: its severity, its text and its effective start and end
 * times.
 */
using System;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Domain.Notification.BusinessObjects.Queries
{
    #region Using Directives

    using RaltaDor.IceNet.Core;

    #endregion

    #region class FindSystemMessagesQueryResult

    public class FindSystemMessagesQueryResult
    {
        public long SeverityLevel;
        public string MessageText;
        public DateTime EffectiveFrom;
        public DateTime EffectiveTo;
    }

    #endregion
}
