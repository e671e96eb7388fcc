namespace RaltaDor.IceNet.Domain.BatchHub.Service.WebServiceClient.Proxy {
    using System;

    // The types of the SOAP contract (namespace http://ice.example/batchhub/8.4) as wsdl.exe writes them
    // for the proxy: the same members as the service's data types.

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.example/batchhub/8.4")]
    public enum BatchJobPriority
    {
        /// <summary>
        /// XmlSerializer writes enum members by name, so the member names are the values on the
        /// wire and the numbers never leave the process.
        /// </summary>
        VeryLow = 0,
        Low = 1,
        Normal = 2,
        High = 3,
        VeryHigh = 4
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.example/batchhub/8.4")]
    public enum BatchJobStatus
    {
        Inactive = 0,
        Waiting = 1,
        Processing = 2,
        Completed = 3
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.example/batchhub/8.4")]
    public enum BatchJobCompletionStatus
    {
        NotCompleted = 0,
        Success = 1,
        Warning = 2,
        Error = 3
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.example/batchhub/8.4")]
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

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.example/batchhub/8.4")]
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

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.example/batchhub/8.4")]
    public enum SortOrder
    {
        Ascending = 0,
        Descending = 1
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.example/batchhub/8.4")]
    public enum VaultType
    {
        DatabaseVault = 0,
        FileVault = 1,
        CryptoVault = 2
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.example/batchhub/8.4")]
    public enum AttrValueType
    {
        String = 0,
        Enum = 1,
        Bool = 2,
        Integer = 3,
        Real = 4,
        DateTime = 5
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.example/batchhub/8.4")]
    public enum ServiceErrorCategory
    {
        /// <summary>
        /// Implicit numbers, None = 0. An unset ErrorCategory therefore serializes as None.
        /// </summary>
        None,
        ConnectionError,
        NotAuthenticated,
        NotAuthorized,
        Other
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.example/batchhub/8.4")]
    public partial class BatchHubVaultInfo {
        /// <summary>
        /// Every member is a public get/set property, because XmlSerializer only reads and writes
        /// public read/write members. The type's namespace must match the contract's for a type to
        /// bind.
        /// </summary>
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public VaultType VaultType { get; set; }
        public bool IsAvailable { get; set; }
        public bool IsHttpSupported { get; set; }
        /// <summary>
        /// Stored as a long, so it can hold sizes above int's limit of 2,147,483,647.
        /// </summary>
        public long MaxRequestSize { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.example/batchhub/8.4")]
    public partial class BatchJobAttachmentCreateInfo {
        public string Name { get; set; }
        public string FileName { get; set; }
        public string ContentUuid { get; set; }
        /// <summary>
        /// XmlSerializer carries byte[] as base64 text, so every 3 bytes travel as 4 characters; a
        /// 3 MB body becomes about 4 MB of XML.
        /// </summary>
        public byte[] Content { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.example/batchhub/8.4")]
    public partial class BatchJobAttachmentInfo {
        public string Name { get; set; }
        public string FileName { get; set; }
        public long ContentSize { get; set; }
        public string VaultName { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.example/batchhub/8.4")]
    public partial class BatchJobFilterInfo {
        /// <summary>
        /// DateTime and enum members cannot be null, so each Filter* flag carries the on/off state.
        /// An unused date stays DateTime.MinValue and an unused constraint type stays at its 0
        /// member, Equal.
        /// </summary>
        public bool FilterQueue { get; set; }
        public string QueueName { get; set; }
        public bool FilterLane { get; set; }
        public long Lane { get; set; }
        public bool FilterSubmittedBy { get; set; }
        public string SubmittedBy { get; set; }
        public bool FilterSubmittedOn { get; set; }
        public BatchJobFilterConstraintType SubmittedOnFilterType { get; set; }
        public DateTime SubmittedOn { get; set; }
        /// <summary>
        /// The *Upper members hold a second bound, and Between is the only constraint type that
        /// names a range.
        /// </summary>
        public DateTime SubmittedOnUpper { get; set; }
        public bool FilterProcessedBy { get; set; }
        public string ProcessedBy { get; set; }
        public bool FilterScheduledOn { get; set; }
        public BatchJobFilterConstraintType ScheduledOnFilterType { get; set; }
        public DateTime ScheduledOn { get; set; }
        public DateTime ScheduledOnUpper { get; set; }
        public bool FilterCompletedOn { get; set; }
        public BatchJobFilterConstraintType CompletedOnFilterType { get; set; }
        public DateTime CompletedOn { get; set; }
        public DateTime CompletedOnUpper { get; set; }
        public bool FilterStatus { get; set; }
        public BatchJobStatus Status { get; set; }
        public bool FilterCompletionStatus { get; set; }
        public BatchJobCompletionStatus CompletionStatus { get; set; }
        /// <summary>
        /// This flag has no value member beside it; the flag alone forms the criterion.
        /// </summary>
        public bool FilterProcessingExpired { get; set; }
        public bool FilterPriority { get; set; }
        public BatchJobFilterConstraintType PriorityFilterType { get; set; }
        public BatchJobPriority Priority { get; set; }
        public BatchJobPriority PriorityUpper { get; set; }
        public bool FilterDependenciesOf { get; set; }
        public string DependenciesOf { get; set; }
        public bool FilterDependingOn { get; set; }
        public string DependingOn { get; set; }
        public BatchJobFilterPropertyInfo[] Properties { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.example/batchhub/8.4")]
    public partial class BatchJobFilterPropertyInfo {
        public string PropertyName { get; set; }
        public BatchJobFilterConstraintType ConstraintType { get; set; }
        public string PropertyValue { get; set; }
        public string PropertyValueUpper { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.example/batchhub/8.4")]
    public partial class BatchJobInfo {
        public string Id { get; set; }
        public string Description { get; set; }
        public string QueueName { get; set; }
        public long Lane { get; set; }
        public BatchJobPriority Priority { get; set; }
        public BatchJobStatus Status { get; set; }
        public BatchJobCompletionStatus CompletionStatus { get; set; }
        public string SubmittedBy { get; set; }
        public DateTime SubmittedOn { get; set; }
        public DateTime ScheduledOn { get; set; }
        public string ProcessedBy { get; set; }
        public DateTime CompletedOn { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.example/batchhub/8.4")]
    public partial class BatchJobPropertyInfo {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public AttrValueType ValueType { get; set; }
        /// <summary>
        /// Value is a string whatever ValueType says, so integers, flags and dates arrive as text
        /// and must be parsed according to ValueType.
        /// </summary>
        public string Value { get; set; }
        public bool IsValueAssigned { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.example/batchhub/8.4")]
    public partial class BatchJobQueryFieldInfo {
        public BatchJobQueryFieldType FieldType { get; set; }
        public string PropertyName { get; set; }
        public int SortPriority { get; set; }
        public SortOrder SortOrder { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.example/batchhub/8.4")]
    public partial class BatchJobQueryResultRowInfo {
        /// <summary>
        /// Each cell is a string regardless of the field type that was queried.
        /// </summary>
        public string[] Values { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.example/batchhub/8.4")]
    public partial class BatchJobTablePropertyRowInfo {
        public BatchJobPropertyInfo[] Values { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.example/batchhub/8.4")]
    public partial class BatchQueueInfo {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.example/batchhub/8.4")]
    public partial class BatchScheduleTimeZoneInfo {
        public string TimeZoneId { get; set; }
        public string DisplayName { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.example/batchhub/8.4")]
    public partial class BatchWorkerInfo {
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Carried as a string, not as a TimeSpan.
        /// </summary>
        public string NotificationInterval { get; set; }
        public DateTime LastActive { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.example/batchhub/8.4")]
    public partial class FileContentUploadUrlInfo {
        public string VaultName { get; set; }
        public string VaultInterfaceType { get; set; }
        public string ContentUuid { get; set; }
        public string[] UploadUrls { get; set; }
        public long PartSizeMin { get; set; }
        public long PartSizeMax { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.example/batchhub/8.4")]
    public partial class ServiceResult {
        /// <summary>
        /// A freshly built ServiceResult has Success false, ErrorCategory None and
        /// PlatformErrorCode 0. Read Success; a failure does not necessarily set a category.
        /// </summary>
        public bool Success { get; set; }
        public ServiceErrorCategory ErrorCategory { get; set; }
        public string ErrorMessage { get; set; }
        public string DeveloperDetails { get; set; }
        public bool IsPlatformException { get; set; }
        public int PlatformErrorCode { get; set; }
        public string[] PlatformErrorValues { get; set; }
    }

    public delegate void LoginCompletedEventHandler(object sender, LoginCompletedEventArgs e);

    public partial class LoginCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// results holds the response values in the order the operation returns them. Here index 0
        /// is the ServiceResult and index 1 the auth ticket.
        /// </summary>
        private object[] results;
        /// <summary>
        /// The constructor is internal, so only code in this assembly builds these args. exception
        /// and cancelled are passed on to AsyncCompletedEventArgs.
        /// </summary>
        internal LoginCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                // If the call failed, RaiseExceptionIfNecessary throws a TargetInvocationException
                // wrapping Error; if it was cancelled, it throws InvalidOperationException. No
                // value is read from a failed or cancelled call.
                this.RaiseExceptionIfNecessary();
                // The cast throws InvalidCastException if the element has another type, and
                // returns null for a null element.
                return ((ServiceResult)(this.results[0]));
            }
        }
        public string AuthTicket {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }

    public delegate void BatchHubCreateFileContentCompletedEventHandler(object sender, BatchHubCreateFileContentCompletedEventArgs e);

    public partial class BatchHubCreateFileContentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchHubCreateFileContentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
        /// <summary>
        /// UploadInfo sits at index 1 and AuthTicketUpdate at index 2. A change in response order
        /// means moving both indices.
        /// </summary>
        public FileContentUploadUrlInfo UploadInfo {
            get {
                this.RaiseExceptionIfNecessary();
                return ((FileContentUploadUrlInfo)(this.results[1]));
            }
        }
        /// <summary>
        /// Every getter calls RaiseExceptionIfNecessary first, so this one throws on failure just
        /// as Result does.
        /// </summary>
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[2]));
            }
        }
    }

    public delegate void BatchHubGetVaultsCompletedEventHandler(object sender, BatchHubGetVaultsCompletedEventArgs e);

    public partial class BatchHubGetVaultsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchHubGetVaultsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Only index 0 is read. Any further elements in results have no getter here.
        /// </summary>
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void BatchJobAddAttachmentCompletedEventHandler(object sender, BatchJobAddAttachmentCompletedEventArgs e);

    public partial class BatchJobAddAttachmentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobAddAttachmentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
        /// <summary>
        /// AuthTicketUpdate is the element after the ServiceResult, here at index 1.
        /// </summary>
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }

    public delegate void BatchJobAddDependenciesCompletedEventHandler(object sender, BatchJobAddDependenciesCompletedEventArgs e);

    public partial class BatchJobAddDependenciesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobAddDependenciesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void BatchJobAppendLogCompletedEventHandler(object sender, BatchJobAppendLogCompletedEventArgs e);

    public partial class BatchJobAppendLogCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobAppendLogCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }

    public delegate void BatchJobCompleteCompletedEventHandler(object sender, BatchJobCompleteCompletedEventArgs e);

    public partial class BatchJobCompleteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobCompleteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }

    public delegate void BatchJobCreateCompletedEventHandler(object sender, BatchJobCreateCompletedEventArgs e);

    public partial class BatchJobCreateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobCreateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void BatchJobDeactivateCompletedEventHandler(object sender, BatchJobDeactivateCompletedEventArgs e);

    public partial class BatchJobDeactivateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobDeactivateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }

    public delegate void BatchJobDeleteCompletedEventHandler(object sender, BatchJobDeleteCompletedEventArgs e);

    public partial class BatchJobDeleteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobDeleteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }

    public delegate void BatchJobDeleteAttachmentCompletedEventHandler(object sender, BatchJobDeleteAttachmentCompletedEventArgs e);

    public partial class BatchJobDeleteAttachmentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobDeleteAttachmentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }

    public delegate void BatchJobGetAttachmentsCompletedEventHandler(object sender, BatchJobGetAttachmentsCompletedEventArgs e);

    public partial class BatchJobGetAttachmentsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobGetAttachmentsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void BatchJobGetAttachmentUrlCompletedEventHandler(object sender, BatchJobGetAttachmentUrlCompletedEventArgs e);

    public partial class BatchJobGetAttachmentUrlCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobGetAttachmentUrlCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
        /// <summary>
        /// AttachmentUrl is at index 1, so AuthTicketUpdate moves to index 2.
        /// </summary>
        public string AttachmentUrl {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[2]));
            }
        }
    }

    public delegate void BatchJobGetDetailsCompletedEventHandler(object sender, BatchJobGetDetailsCompletedEventArgs e);

    public partial class BatchJobGetDetailsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobGetDetailsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
        /// <summary>
        /// Job sits at index 1, and this response has no AuthTicketUpdate getter.
        /// </summary>
        public BatchJobInfo Job {
            get {
                this.RaiseExceptionIfNecessary();
                return ((BatchJobInfo)(this.results[1]));
            }
        }
    }

    public delegate void BatchJobGetListCompletedEventHandler(object sender, BatchJobGetListCompletedEventArgs e);

    public partial class BatchJobGetListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobGetListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void BatchJobGetPropertiesCompletedEventHandler(object sender, BatchJobGetPropertiesCompletedEventArgs e);

    public partial class BatchJobGetPropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobGetPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void BatchJobGetTablePropertiesCompletedEventHandler(object sender, BatchJobGetTablePropertiesCompletedEventArgs e);

    public partial class BatchJobGetTablePropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobGetTablePropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void BatchJobQueryCompletedEventHandler(object sender, BatchJobQueryCompletedEventArgs e);

    public partial class BatchJobQueryCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobQueryCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void BatchJobReadAttachmentCompletedEventHandler(object sender, BatchJobReadAttachmentCompletedEventArgs e);

    public partial class BatchJobReadAttachmentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobReadAttachmentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void BatchJobReadLogCompletedEventHandler(object sender, BatchJobReadLogCompletedEventArgs e);

    public partial class BatchJobReadLogCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobReadLogCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
        /// <summary>
        /// LogText is at index 1, so AuthTicketUpdate moves to index 2.
        /// </summary>
        public string LogText {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[2]));
            }
        }
    }

    public delegate void BatchJobReceiveCompletedEventHandler(object sender, BatchJobReceiveCompletedEventArgs e);

    public partial class BatchJobReceiveCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobReceiveCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
        public bool JobReceived {
            get {
                this.RaiseExceptionIfNecessary();
                // This unboxes a bool. A null at results[1] throws NullReferenceException rather
                // than yielding false.
                return ((bool)(this.results[1]));
            }
        }
        public BatchJobInfo Job {
            get {
                this.RaiseExceptionIfNecessary();
                // Job is at index 2 and AuthTicketUpdate at index 3, both after JobReceived. Job
                // is read on its own, whatever JobReceived holds.
                return ((BatchJobInfo)(this.results[2]));
            }
        }
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[3]));
            }
        }
    }

    public delegate void BatchJobReprioritizeCompletedEventHandler(object sender, BatchJobReprioritizeCompletedEventArgs e);

    public partial class BatchJobReprioritizeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobReprioritizeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }

    public delegate void BatchJobResubmitCompletedEventHandler(object sender, BatchJobResubmitCompletedEventArgs e);

    public partial class BatchJobResubmitCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobResubmitCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }

    public delegate void BatchJobSetDescriptionCompletedEventHandler(object sender, BatchJobSetDescriptionCompletedEventArgs e);

    public partial class BatchJobSetDescriptionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobSetDescriptionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }

    public delegate void BatchJobSetPropertiesCompletedEventHandler(object sender, BatchJobSetPropertiesCompletedEventArgs e);

    public partial class BatchJobSetPropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobSetPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void BatchJobSetTablePropertiesCompletedEventHandler(object sender, BatchJobSetTablePropertiesCompletedEventArgs e);

    public partial class BatchJobSetTablePropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobSetTablePropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void BatchJobSubmitCompletedEventHandler(object sender, BatchJobSubmitCompletedEventArgs e);

    public partial class BatchJobSubmitCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobSubmitCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }

    public delegate void BatchJobSwitchLaneCompletedEventHandler(object sender, BatchJobSwitchLaneCompletedEventArgs e);

    public partial class BatchJobSwitchLaneCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchJobSwitchLaneCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }

    public delegate void BatchQueueGetListCompletedEventHandler(object sender, BatchQueueGetListCompletedEventArgs e);

    public partial class BatchQueueGetListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchQueueGetListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void BatchQueueGetPropertyTemplateCompletedEventHandler(object sender, BatchQueueGetPropertyTemplateCompletedEventArgs e);

    public partial class BatchQueueGetPropertyTemplateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchQueueGetPropertyTemplateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void BatchQueueGetTablePropertyTemplateRowCompletedEventHandler(object sender, BatchQueueGetTablePropertyTemplateRowCompletedEventArgs e);

    public partial class BatchQueueGetTablePropertyTemplateRowCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchQueueGetTablePropertyTemplateRowCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void BatchQueueListAvailableTimeZonesCompletedEventHandler(object sender, BatchQueueListAvailableTimeZonesCompletedEventArgs e);

    public partial class BatchQueueListAvailableTimeZonesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchQueueListAvailableTimeZonesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void BatchQueueLockSchedulingCompletedEventHandler(object sender, BatchQueueLockSchedulingCompletedEventArgs e);

    public partial class BatchQueueLockSchedulingCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchQueueLockSchedulingCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }

    public delegate void BatchQueueUnlockSchedulingCompletedEventHandler(object sender, BatchQueueUnlockSchedulingCompletedEventArgs e);

    public partial class BatchQueueUnlockSchedulingCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchQueueUnlockSchedulingCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }

    public delegate void BatchWorkerGetListCompletedEventHandler(object sender, BatchWorkerGetListCompletedEventArgs e);

    public partial class BatchWorkerGetListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchWorkerGetListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void BatchWorkerNotifyCompletedEventHandler(object sender, BatchWorkerNotifyCompletedEventArgs e);

    public partial class BatchWorkerNotifyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BatchWorkerNotifyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }

}
