// The data types and the asynchronous-call event types of the SOAP client proxy (BatchProcessingServiceWebService.cs),
// in the form wsdl.exe writes them for the batch processing web service (namespace http://services.example/batch/5.0).
namespace RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy {
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <remarks/>
    [XmlType(Namespace="http://services.example/batch/5.0")]
    public class ServiceResult {
        /// <summary>
        /// XmlSerializer writes each public field as an element of the same name in the service
        /// namespace, so renaming a field changes the message and it no longer matches the service.
        /// </summary>
        public bool Success;
        /// <summary>
        /// ErrorCategory defaults to None, its first member, in a ServiceResult whose category was
        /// never set.
        /// </summary>
        public ServiceErrorCategory ErrorCategory;
        public string ErrorMessage;
        public string DeveloperDetails;
        public int PlatformErrorCode;
        public string[] PlatformErrorValues;
    }

    /// <remarks/>
    [XmlType(Namespace="http://services.example/batch/5.0")]
    public enum ServiceErrorCategory { None, NotAuthenticated, NotAuthorized, Other }

    /// <remarks/>
    [XmlType(Namespace="http://services.example/batch/5.0")]
    public enum JobPriority { VeryLow, Low, Normal, High, VeryHigh }

    /// <remarks/>
    [XmlType(Namespace="http://services.example/batch/5.0")]
    public enum JobStatus { Waiting, Processing, Completed }

    /// <remarks/>
    [XmlType(Namespace="http://services.example/batch/5.0")]
    public enum JobResultStatus { NotAvailable, Waiting, Processing, Completed }

    /// <remarks/>
    [XmlType(Namespace="http://services.example/batch/5.0")]
    public enum JobCompletionStatus { Success, Warning, Error }

    /// <remarks/>
    [XmlType(Namespace="http://services.example/batch/5.0")]
    public class JobDefinition {
        public string Id;
        /// <summary>
        /// Enums travel by member name in the XML, but the interface-side JobPriority is cast to
        /// this one by number, so both names and order have to stay as they are.
        /// </summary>
        public JobPriority Priority;
        public string ApplicationReference;
        public string CreatedBy;
        /// <summary>
        /// A CreatedOn that is never set keeps DateTime.MinValue, the field default.
        /// </summary>
        public DateTime CreatedOn;
        public string Description;
        public string SerializedData;
    }

    /// <remarks/>
    [XmlType(Namespace="http://services.example/batch/5.0")]
    public class JobResult {
        public string Id;
        public JobCompletionStatus CompletionStatus;
        public string ApplicationReference;
        public string CreatedBy;
        public DateTime CreatedOn;
        public string Description;
        public string SerializedData;
    }

    /// <remarks/>
    [XmlType(Namespace="http://services.example/batch/5.0")]
    public class JobStatusInfo {
        public string Id;
        /// <summary>
        /// Status and CompletionStatus are separate fields; an unset CompletionStatus reads as
        /// Success, the 0 member, whatever Status says.
        /// </summary>
        public JobStatus Status;
        public JobCompletionStatus CompletionStatus;
        public JobPriority Priority;
        public string ApplicationReference;
        public string CreatedBy;
        public DateTime CreatedOn;
        public string Description;
    }

    /// <remarks/>
    [XmlType(Namespace="http://services.example/batch/5.0")]
    public class KeyValuePair_String_String {
        /// <summary>
        /// Stands in for a dictionary entry, since XmlSerializer cannot serialize types that
        /// implement IDictionary.
        /// </summary>
        public string Key;
        public string Value;
    }

    /// <remarks/>
    [XmlType(Namespace="http://services.example/batch/5.0")]
    public class JobProperties {
        public string Id;
        /// <summary>
        /// An array can carry the same Key twice, which the Dictionary on the interface side cannot
        /// hold.
        /// </summary>
        public KeyValuePair_String_String[] Properties;
    }

    /// <remarks/>
    public delegate void LoginCompletedEventHandler(object sender, LoginCompletedEventArgs e);

    /// <remarks/>
    public partial class LoginCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Slot 0 is the web method's return value; the following slots are its out values in
        /// declaration order, and the getters below rely on that order.
        /// </summary>
        private object[] results;

        /// <summary>
        /// Internal, so only code in this assembly can create these arguments.
        /// </summary>
        internal LoginCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public ServiceResult Result {
            get {
                // Throws InvalidOperationException if the call was cancelled and
                // TargetInvocationException wrapping Error if it failed, so results is only read
                // after a successful call.
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }

        /// <remarks/>
        public string AuthTicket {
            get {
                this.RaiseExceptionIfNecessary();
                // Login hands back its ticket here; the other calls return theirs as
                // AuthTicketUpdate.
                return ((string)(this.results[1]));
            }
        }
    }

    /// <remarks/>
    public delegate void BatchProcessingAppendJobLogCompletedEventHandler(object sender, BatchProcessingAppendJobLogCompletedEventArgs e);

    /// <remarks/>
    public partial class BatchProcessingAppendJobLogCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal BatchProcessingAppendJobLogCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }

        /// <remarks/>
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                // AuthTicketUpdate is always the last slot, so its index moves with the number of
                // out values: 1 here, 2 or 3 in the other calls.
                return ((string)(this.results[1]));
            }
        }
    }

    /// <remarks/>
    public delegate void BatchProcessingDeleteJobCompletedEventHandler(object sender, BatchProcessingDeleteJobCompletedEventArgs e);

    /// <remarks/>
    public partial class BatchProcessingDeleteJobCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal BatchProcessingDeleteJobCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }

        /// <remarks/>
        public bool DeleteSuccess {
            get {
                this.RaiseExceptionIfNecessary();
                // Unboxing a null slot to bool throws NullReferenceException, unlike the string
                // and array slots, which simply read as null.
                return ((bool)(this.results[1]));
            }
        }

        /// <remarks/>
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[2]));
            }
        }
    }

    /// <remarks/>
    public delegate void BatchProcessingGetJobPropertiesCompletedEventHandler(object sender, BatchProcessingGetJobPropertiesCompletedEventArgs e);

    /// <remarks/>
    public partial class BatchProcessingGetJobPropertiesCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal BatchProcessingGetJobPropertiesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }

        /// <remarks/>
        public JobProperties[] JobProperties {
            get {
                this.RaiseExceptionIfNecessary();
                // Typed as the proxy's JobProperties[], whose entries hold a key/value array, not
                // the interface type with its Dictionary.
                return ((JobProperties[])(this.results[1]));
            }
        }

        /// <remarks/>
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[2]));
            }
        }
    }

    /// <remarks/>
    public delegate void BatchProcessingGetJobQueueCompletedEventHandler(object sender, BatchProcessingGetJobQueueCompletedEventArgs e);

    /// <remarks/>
    public partial class BatchProcessingGetJobQueueCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal BatchProcessingGetJobQueueCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }

        /// <remarks/>
        public JobDefinition[] JobDefinitions {
            get {
                this.RaiseExceptionIfNecessary();
                return ((JobDefinition[])(this.results[1]));
            }
        }

        /// <remarks/>
        public int JobCount {
            get {
                this.RaiseExceptionIfNecessary();
                // JobCount arrives as its own value; nothing here ties it to
                // JobDefinitions.Length. Like the bool slot, a null here throws on unboxing.
                return ((int)(this.results[2]));
            }
        }

        /// <remarks/>
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[3]));
            }
        }
    }

    /// <remarks/>
    public delegate void BatchProcessingGetResultQueueCompletedEventHandler(object sender, BatchProcessingGetResultQueueCompletedEventArgs e);

    /// <remarks/>
    public partial class BatchProcessingGetResultQueueCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal BatchProcessingGetResultQueueCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }

        /// <remarks/>
        public JobStatusInfo[] JobDefinitions {
            // Despite the name, this holds JobStatusInfo entries, not JobDefinition.
            get {
                this.RaiseExceptionIfNecessary();
                return ((JobStatusInfo[])(this.results[1]));
            }
        }

        /// <remarks/>
        public int ResultCount {
            get {
                this.RaiseExceptionIfNecessary();
                // Arrives separately from the array, just as JobCount does on the job queue.
                return ((int)(this.results[2]));
            }
        }

        /// <remarks/>
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[3]));
            }
        }
    }

    /// <remarks/>
    public delegate void BatchProcessingReadJobLogCompletedEventHandler(object sender, BatchProcessingReadJobLogCompletedEventArgs e);

    /// <remarks/>
    public partial class BatchProcessingReadJobLogCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal BatchProcessingReadJobLogCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }

        /// <remarks/>
        public string JobProperties {
            get {
                this.RaiseExceptionIfNecessary();
                // A single string here, unlike the JobProperties[] of GetJobProperties.
                return ((string)(this.results[1]));
            }
        }

        /// <remarks/>
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[2]));
            }
        }
    }

    /// <remarks/>
    public delegate void BatchProcessingReceiveJobCompletedEventHandler(object sender, BatchProcessingReceiveJobCompletedEventArgs e);

    /// <remarks/>
    public partial class BatchProcessingReceiveJobCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal BatchProcessingReceiveJobCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }

        /// <remarks/>
        public JobDefinition JobDefinition {
            get {
                this.RaiseExceptionIfNecessary();
                return ((JobDefinition)(this.results[1]));
            }
        }

        /// <remarks/>
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[2]));
            }
        }
    }

    /// <remarks/>
    public delegate void BatchProcessingReceiveResultCompletedEventHandler(object sender, BatchProcessingReceiveResultCompletedEventArgs e);

    /// <remarks/>
    public partial class BatchProcessingReceiveResultCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal BatchProcessingReceiveResultCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }

        /// <remarks/>
        public JobResult JobResult {
            get {
                this.RaiseExceptionIfNecessary();
                return ((JobResult)(this.results[1]));
            }
        }

        /// <remarks/>
        public JobResultStatus ResultStatus {
            get {
                this.RaiseExceptionIfNecessary();
                // Slot 2, after JobResult; read by unboxing, so a null slot throws as it does for
                // the int and bool slots.
                return ((JobResultStatus)(this.results[2]));
            }
        }

        /// <remarks/>
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[3]));
            }
        }
    }

    /// <remarks/>
    public delegate void BatchProcessingSetJobPropertiesCompletedEventHandler(object sender, BatchProcessingSetJobPropertiesCompletedEventArgs e);

    /// <remarks/>
    public partial class BatchProcessingSetJobPropertiesCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal BatchProcessingSetJobPropertiesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }

        /// <remarks/>
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }

    /// <remarks/>
    public delegate void BatchProcessingSubmitJobCompletedEventHandler(object sender, BatchProcessingSubmitJobCompletedEventArgs e);

    /// <remarks/>
    public partial class BatchProcessingSubmitJobCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal BatchProcessingSubmitJobCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }

        /// <remarks/>
        public string JobID {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }

        /// <remarks/>
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[2]));
            }
        }
    }

    /// <remarks/>
    public delegate void BatchProcessingSubmitResultCompletedEventHandler(object sender, BatchProcessingSubmitResultCompletedEventArgs e);

    /// <remarks/>
    public partial class BatchProcessingSubmitResultCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal BatchProcessingSubmitResultCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }

        /// <remarks/>
        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }
}
