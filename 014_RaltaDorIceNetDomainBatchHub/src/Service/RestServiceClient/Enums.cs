namespace RaltaDor.IceNet.Domain.BatchHub.Service.RestServiceClient
{
    // The value types of the BatchHub REST contract (061), sent and read by name.

    public enum BatchJobPriority
    {
        /// <summary>
        /// These are sent by name, so renaming a member breaks the match with the contract. The
        /// numbers mirror the Interface copy.
        /// </summary>
        VeryLow = 0,
        Low = 1,
        Normal = 2,
        High = 3,
        VeryHigh = 4
    }

    public enum BatchJobStatus
    {
        Inactive = 0,
        Waiting = 1,
        Processing = 2,
        Completed = 3
    }

    public enum BatchJobCompletionStatus
    {
        NotCompleted = 0,
        Success = 1,
        Warning = 2,
        Error = 3
    }

    public enum BatchJobFilterConstraintType
    {
        Equal = 0,
        NotEqual = 1,
        Like = 2,
        Between = 3,
        Less = 4,
        LessEqual = 5,
        Greater = 6,
        GreaterEqual = 7
    }

    public enum BatchJobQueryFieldType
    {
        Id = 0,
        Description = 1,
        QueueName = 2,
        Lane = 3,
        Priority = 4,
        Status = 5,
        CompletionStatus = 6,
        ProcessingExpired = 7,
        SubmittedBy = 8,
        SubmittedOn = 9,
        ScheduledOn = 10,
        ProcessedBy = 11,
        CompletedOn = 12,
        Property = 13
    }

    public enum SortOrder
    {
        Ascending = 0,
        Descending = 1
    }

    public enum VaultType
    {
        DatabaseVault = 0,
        FileVault = 1,
        CryptoVault = 2
    }

    public enum AttrValueType
    {
        /// <summary>
        /// Stops at DateTime = 5, with no Binary member.
        /// </summary>
        String = 0,
        Enum = 1,
        Bool = 2,
        Integer = 3,
        Real = 4,
        DateTime = 5
    }

    public enum ServiceErrorCategory
    {
        /// <summary>
        /// Implicit numbers run from None = 0 to Other = 4, the same as the other two copies.
        /// </summary>
        None,
        ConnectionError,
        NotAuthenticated,
        NotAuthorized,
        Other
    }
}
