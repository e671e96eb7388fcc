namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.BusinessObjects
{
    /// <summary>
    /// Provides constant definitions for BatchProcessing.
    /// </summary>
    public static class BatchProcessingConstants
    {
        /// <summary>
        /// Package definitions.
        /// </summary>
        public static class Package
        {
            /// <summary>
            /// The name of the core Package: <value>Core</value>
            /// </summary>
            public const string Core = "Core";
            /// <summary>
            /// The name of the batch processing package: <value>IceNet.BatchProcessing</value>
            /// </summary>
            public const string BatchProcessing = "IceNet.BatchProcessing";
        }
        /// <summary>
        /// Object type definitions.
        /// </summary>
        public static class ObjType
        {
            /// <summary>
            /// The name of the JobDefinition Object Type: <value>IceNet.BatchProcessing.JobDefinition</value>
            /// </summary>
            public const string JobDefinition = "IceNet.BatchProcessing.JobDefinition";
            /// <summary>
            /// The name of the JobResult Object Type: <value>IceNet.BatchProcessing.JobResult</value>
            /// </summary>
            public const string JobResult = "IceNet.BatchProcessing.JobResult";
        }
        /// <summary>
        /// Attribute Type definitions.
        /// </summary>
        public static class AttrType
        {
            /// <summary>
            /// The name of the ApplicationData Attribute Type: <value>IceNet.BatchProcessing.ApplicationData</value>
            /// </summary>
            public const string ApplicationData = "IceNet.BatchProcessing.ApplicationData";
            /// <summary>
            /// The name of the CorrelationId Attribute Type: <value>IceNet.BatchProcessing.CorrelationId</value>
            /// </summary>
            public const string CorrelationId = "IceNet.BatchProcessing.CorrelationId";
            /// <summary>
            /// The name of the JobCompletionStatus Attribute Type: <value>IceNet.BatchProcessing.JobCompletionStatus</value>
            /// </summary>
            public const string JobCompletionStatus = "IceNet.BatchProcessing.JobCompletionStatus";
            /// <summary>
            /// The name of the JobPriority Attribute Type: <value>IceNet.BatchProcessing.JobPriority</value>
            /// </summary>
            public const string JobPriority = "IceNet.BatchProcessing.JobPriority";
            /// <summary>
            /// The name of the JobStatus Attribute Type: <value>IceNet.BatchProcessing.JobStatus</value>
            /// </summary>
            public const string JobStatus = "IceNet.BatchProcessing.JobStatus";
            /// <summary>
            /// The name of the SerializedData Attribute Type: <value>IceNet.BatchProcessing.SerializedData</value>
            /// </summary>
            public const string SerializedData = "IceNet.BatchProcessing.SerializedData";
        }
        /// <summary>
        /// Object Attribute definitions.
        /// </summary>
        public static class ObjAttrDef
        {
            /// <summary>
            /// JobDefinition Object Attribute definitions.
            /// </summary>
            public static class JobDefinition
            {
                /// <summary>
                /// The JobPriority Object Attribute of the JobDefinition.
                /// </summary>
                public const string JobPriority = "JobPriority";
                /// <summary>
                /// The ApplicationData Object Attribute of the JobDefinition.
                /// </summary>
                public const string ApplicationData = "ApplicationData";
                /// <summary>
                /// The SerializedData Object Attribute of the JobDefinition.
                /// </summary>
                public const string SerializedData = "SerializedData";
            }
            /// <summary>
            /// JobResult Object Attribute definitions.
            /// </summary>
            public static class JobResult
            {
                /// <summary>
                /// The CorrelationId Object Attribute of the JobResult.
                /// </summary>
                public const string CorrelationId = "CorrelationId";
                /// <summary>
                /// The JobStatus Object Attribute of the JobResult.
                /// </summary>
                public const string JobStatus = "JobStatus";
                /// <summary>
                /// The CompletionStatus Object Attribute of the JobResult.
                /// </summary>
                public const string CompletionStatus = "CompletionStatus";
                /// <summary>
                /// The ApplicationData Object Attribute of the JobResult.
                /// </summary>
                public const string ApplicationData = "ApplicationData";
                /// <summary>
                /// The SerializedData Object Attribute of the JobResult.
                /// </summary>
                public const string SerializedData = "SerializedData";
            }
        }
        /// <summary>
        /// Attribute Value definitions.
        /// </summary>
        public static class EnumValue
        {
            /// <summary>
            /// JobCompletionStatus enum value definitions.
            /// </summary>
            public static class JobCompletionStatus
            {
                /// <summary>
                /// The enum value for the JobCompletionStatus.Success enum in queries and for converting enums to string: <value>Success</value>
                /// </summary>
                public const string Success = "Success";
                /// <summary>
                /// The enum value for the JobCompletionStatus.Warning enum in queries and for converting enums to string: <value>Warning</value>
                /// </summary>
                public const string Warning = "Warning";
                /// <summary>
                /// The enum value for the JobCompletionStatus.Error enum in queries and for converting enums to string: <value>Error</value>
                /// </summary>
                public const string Error = "Error";
            }
            /// <summary>
            /// JobStatus enum value definitions.
            /// </summary>
            public static class JobStatus
            {
                /// <summary>
                /// The enum value for the JobStatus.Waiting enum in queries and for converting enums to string: <value>Waiting</value>
                /// </summary>
                public const string Waiting = "Waiting";
                /// <summary>
                /// The enum value for the JobStatus.Processing enum in queries and for converting enums to string: <value>Processing</value>
                /// </summary>
                public const string Processing = "Processing";
                /// <summary>
                /// The enum value for the JobStatus.Completed enum in queries and for converting enums to string: <value>Completed</value>
                /// </summary>
                public const string Completed = "Completed";
            }
        }
    }
}
