namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
    /// <summary>
    /// Name/value pair with string key and value, used as an element type in job property arrays.
    /// </summary>
    public class KeyValuePair_String_String
    {
        public string Key;
        public string Value;
    }

    /// <summary>
    /// Holds description of a job.
    /// </summary>
    public class JobDefinition
    {
        public string Id;
        /// <summary>
        /// Gets or sets the priority of job execution.
        /// </summary>
        /// <value>The priority.</value>
        public JobPriority Priority;       
        /// <summary>
        /// Gets or sets the reference of the application where this job was created. The value is the result of "assemblyinfo.GetClientApplicationReference()".
        /// </summary>
        /// <value>The application reference.</value>
        public string ApplicationReference;
        /// <summary>
        /// Gets or sets the "assemblyInfo.GetUserName()" of application user who created this job.
        /// </summary>
        /// <value>The created by.</value>
        public string CreatedBy;
        /// <summary>
        /// Gets or sets the created on.
        /// </summary>
        /// <value>The created on.</value>
        public System.DateTime CreatedOn;
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description;
        /// <summary>
        /// Opaque job payload carried as a string; its format is decided by the code that creates
        /// and runs the job.
        /// </summary>
        public string SerializedData;
    }

    /// <summary>
    /// Extra properties of a job, matched to the job through Id.
    /// </summary>
    public class JobProperties
    {
        public string Id;
        /// <summary>
        /// May hold several entries; nothing in this class forbids an empty array, null, or
        /// repeated keys.
        /// </summary>
        public KeyValuePair_String_String[] Properties;
    }

    /// <summary>
    /// Outcome of a finished job together with the description fields of the job that produced it.
    /// </summary>
    public class JobResult
    {
        public string Id;
        public JobCompletionStatus CompletionStatus;
        /// <summary>
        /// Gets or sets the reference of the application where this job was created. The value is the result of "assemblyinfo.GetClientApplicationReference()".
        /// </summary>
        /// <value>The application reference.</value>
        public string ApplicationReference;
        /// <summary>
        /// Gets or sets the "assemblyInfo.GetUserName()" of application user who created this job.
        /// </summary>
        /// <value>The created by.</value>
        public string CreatedBy;
        /// <summary>
        /// Gets or sets the created on.
        /// </summary>
        /// <value>The created on.</value>
        public System.DateTime CreatedOn;
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description;
        /// <summary>
        /// Opaque result payload carried as a string.
        /// </summary>
        public string SerializedData;

    }
    /// <summary>
    /// Contains information about the status of job
    /// </summary>
    public class JobStatusInfo
    {
        /// <summary>
        /// Identifier of the job whose status is described.
        /// </summary>
        public string Id;
        public JobStatus Status;
        /// <summary>
        /// Filled in for every job, although it only describes an outcome once Status is Completed.
        /// </summary>
        public JobCompletionStatus CompletionStatus;

        #region job description        

        /// <summary>
        /// Gets or sets the priority of job execution.
        /// </summary>
        /// <value>The priority.</value>
        public JobPriority Priority;
        /// <summary>
        /// Gets or sets the reference of the application where this job was created. The value is the result of "assemblyinfo.GetClientApplicationReference()".
        /// </summary>
        /// <value>The application reference.</value>
        public string ApplicationReference;
        /// <summary>
        /// Gets or sets the "assemblyInfo.GetUserName()" of application user who created this job.
        /// </summary>
        /// <value>The created by.</value>
        public string CreatedBy;
        /// <summary>
        /// Gets or sets the created on.
        /// </summary>
        /// <value>The created on.</value>
        public System.DateTime CreatedOn;
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description;
        #endregion
    }
}
