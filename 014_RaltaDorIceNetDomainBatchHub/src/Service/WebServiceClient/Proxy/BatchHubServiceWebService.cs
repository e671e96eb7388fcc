namespace RaltaDor.IceNet.Domain.BatchHub.Service.WebServiceClient.Proxy {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="BatchHubServiceWebServiceSoap", Namespace="http://ice.example/batchhub/8.4")]
    public class BatchHubServiceWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback LoginOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchHubCreateFileContentOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchHubGetVaultsOperationCompleted;

        private System.Threading.SendOrPostCallback BatchJobAddAttachmentOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchJobAddDependenciesOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchJobAppendLogOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchJobCompleteOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchJobCreateOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchJobDeactivateOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchJobDeleteOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchJobDeleteAttachmentOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchJobGetAttachmentsOperationCompleted;

        private System.Threading.SendOrPostCallback BatchJobGetAttachmentUrlOperationCompleted;

        private System.Threading.SendOrPostCallback BatchJobGetDetailsOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchJobGetListOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchJobGetPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchJobGetTablePropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchJobQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchJobReadAttachmentOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchJobReadLogOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchJobReceiveOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchJobReprioritizeOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchJobResubmitOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchJobSetDescriptionOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchJobSetPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchJobSetTablePropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchJobSubmitOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchJobSwitchLaneOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchQueueGetListOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchQueueGetPropertyTemplateOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchQueueGetTablePropertyTemplateRowOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchQueueListAvailableTimeZonesOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchQueueLockSchedulingOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchQueueUnlockSchedulingOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchWorkerGetListOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchWorkerNotifyOperationCompleted;
        
        /// <remarks/>
        public BatchHubServiceWebService() {
            this.Url = "http://nowhere.org/dummy.asmx";
        }
        
        /// <remarks/>
        public event LoginCompletedEventHandler LoginCompleted;
        
        /// <remarks/>
        public event BatchHubCreateFileContentCompletedEventHandler BatchHubCreateFileContentCompleted;
        
        /// <remarks/>
        public event BatchHubGetVaultsCompletedEventHandler BatchHubGetVaultsCompleted;

        /// <remarks/>
        public event BatchJobAddAttachmentCompletedEventHandler BatchJobAddAttachmentCompleted;
        
        /// <remarks/>
        public event BatchJobAddDependenciesCompletedEventHandler BatchJobAddDependenciesCompleted;
        
        /// <remarks/>
        public event BatchJobAppendLogCompletedEventHandler BatchJobAppendLogCompleted;
        
        /// <remarks/>
        public event BatchJobCompleteCompletedEventHandler BatchJobCompleteCompleted;
        
        /// <remarks/>
        public event BatchJobCreateCompletedEventHandler BatchJobCreateCompleted;
        
        /// <remarks/>
        public event BatchJobDeactivateCompletedEventHandler BatchJobDeactivateCompleted;
        
        /// <remarks/>
        public event BatchJobDeleteCompletedEventHandler BatchJobDeleteCompleted;
        
        /// <remarks/>
        public event BatchJobDeleteAttachmentCompletedEventHandler BatchJobDeleteAttachmentCompleted;
        
        /// <remarks/>
        public event BatchJobGetAttachmentsCompletedEventHandler BatchJobGetAttachmentsCompleted;

        /// <remarks/>
        public event BatchJobGetAttachmentUrlCompletedEventHandler BatchJobGetAttachmentUrlCompleted;

        /// <remarks/>
        public event BatchJobGetDetailsCompletedEventHandler BatchJobGetDetailsCompleted;
        
        /// <remarks/>
        public event BatchJobGetListCompletedEventHandler BatchJobGetListCompleted;
        
        /// <remarks/>
        public event BatchJobGetPropertiesCompletedEventHandler BatchJobGetPropertiesCompleted;
        
        /// <remarks/>
        public event BatchJobGetTablePropertiesCompletedEventHandler BatchJobGetTablePropertiesCompleted;
        
        /// <remarks/>
        public event BatchJobQueryCompletedEventHandler BatchJobQueryCompleted;
        
        /// <remarks/>
        public event BatchJobReadAttachmentCompletedEventHandler BatchJobReadAttachmentCompleted;
        
        /// <remarks/>
        public event BatchJobReadLogCompletedEventHandler BatchJobReadLogCompleted;
        
        /// <remarks/>
        public event BatchJobReceiveCompletedEventHandler BatchJobReceiveCompleted;
        
        /// <remarks/>
        public event BatchJobReprioritizeCompletedEventHandler BatchJobReprioritizeCompleted;
        
        /// <remarks/>
        public event BatchJobResubmitCompletedEventHandler BatchJobResubmitCompleted;
        
        /// <remarks/>
        public event BatchJobSetDescriptionCompletedEventHandler BatchJobSetDescriptionCompleted;
        
        /// <remarks/>
        public event BatchJobSetPropertiesCompletedEventHandler BatchJobSetPropertiesCompleted;
        
        /// <remarks/>
        public event BatchJobSetTablePropertiesCompletedEventHandler BatchJobSetTablePropertiesCompleted;
        
        /// <remarks/>
        public event BatchJobSubmitCompletedEventHandler BatchJobSubmitCompleted;
        
        /// <remarks/>
        public event BatchJobSwitchLaneCompletedEventHandler BatchJobSwitchLaneCompleted;
        
        /// <remarks/>
        public event BatchQueueGetListCompletedEventHandler BatchQueueGetListCompleted;
        
        /// <remarks/>
        public event BatchQueueGetPropertyTemplateCompletedEventHandler BatchQueueGetPropertyTemplateCompleted;
        
        /// <remarks/>
        public event BatchQueueGetTablePropertyTemplateRowCompletedEventHandler BatchQueueGetTablePropertyTemplateRowCompleted;
        
        /// <remarks/>
        public event BatchQueueListAvailableTimeZonesCompletedEventHandler BatchQueueListAvailableTimeZonesCompleted;
        
        /// <remarks/>
        public event BatchQueueLockSchedulingCompletedEventHandler BatchQueueLockSchedulingCompleted;
        
        /// <remarks/>
        public event BatchQueueUnlockSchedulingCompletedEventHandler BatchQueueUnlockSchedulingCompleted;
        
        /// <remarks/>
        public event BatchWorkerGetListCompletedEventHandler BatchWorkerGetListCompleted;
        
        /// <remarks/>
        public event BatchWorkerNotifyCompletedEventHandler BatchWorkerNotifyCompleted;

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/Login", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult Login(string User, string Password, out string AuthTicket) {
            object[] results = this.Invoke("Login", new object[] {
                        User,
                        Password});
            AuthTicket = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginLogin(string User, string Password, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Login", new object[] {
                        User,
                        Password}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndLogin(System.IAsyncResult asyncResult, out string AuthTicket) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicket = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void LoginAsync(string User, string Password) {
            this.LoginAsync(User, Password, null);
        }
        
        /// <remarks/>
        public void LoginAsync(string User, string Password, object userState) {
            if ((this.LoginOperationCompleted == null)) {
                this.LoginOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLoginOperationCompleted);
            }
            this.InvokeAsync("Login", new object[] {
                        User,
                        Password}, this.LoginOperationCompleted, userState);
        }
        
        private void OnLoginOperationCompleted(object arg) {
            if ((this.LoginCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LoginCompleted(this, new LoginCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchHubCreateFileContent", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchHubCreateFileContent(string AuthTicket, string VaultName, long ContentSize, string ContentHash, out FileContentUploadUrlInfo UploadInfo, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchHubCreateFileContent", new object[] {
                        AuthTicket,
                        VaultName,
                        ContentSize,
                        ContentHash});
            UploadInfo = ((FileContentUploadUrlInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchHubCreateFileContent(string AuthTicket, string VaultName, long ContentSize, string ContentHash, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchHubCreateFileContent", new object[] {
                        AuthTicket,
                        VaultName,
                        ContentSize,
                        ContentHash}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchHubCreateFileContent(System.IAsyncResult asyncResult, out FileContentUploadUrlInfo UploadInfo, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            UploadInfo = ((FileContentUploadUrlInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchHubCreateFileContentAsync(string AuthTicket, string VaultName, long ContentSize, string ContentHash) {
            this.BatchHubCreateFileContentAsync(AuthTicket, VaultName, ContentSize, ContentHash, null);
        }
        
        /// <remarks/>
        public void BatchHubCreateFileContentAsync(string AuthTicket, string VaultName, long ContentSize, string ContentHash, object userState) {
            if ((this.BatchHubCreateFileContentOperationCompleted == null)) {
                this.BatchHubCreateFileContentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchHubCreateFileContentOperationCompleted);
            }
            this.InvokeAsync("BatchHubCreateFileContent", new object[] {
                        AuthTicket,
                        VaultName,
                        ContentSize,
                        ContentHash}, this.BatchHubCreateFileContentOperationCompleted, userState);
        }
        
        private void OnBatchHubCreateFileContentOperationCompleted(object arg) {
            if ((this.BatchHubCreateFileContentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchHubCreateFileContentCompleted(this, new BatchHubCreateFileContentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchHubGetVaults", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchHubGetVaults(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute("Vaults")] out BatchHubVaultInfo[] Vaults, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchHubGetVaults", new object[] {
                        AuthTicket});
            Vaults = ((BatchHubVaultInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchHubGetVaults(string AuthTicket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchHubGetVaults", new object[] {
                        AuthTicket}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchHubGetVaults(System.IAsyncResult asyncResult, out BatchHubVaultInfo[] Vaults, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            Vaults = ((BatchHubVaultInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchHubGetVaultsAsync(string AuthTicket) {
            this.BatchHubGetVaultsAsync(AuthTicket, null);
        }
        
        /// <remarks/>
        public void BatchHubGetVaultsAsync(string AuthTicket, object userState) {
            if ((this.BatchHubGetVaultsOperationCompleted == null)) {
                this.BatchHubGetVaultsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchHubGetVaultsOperationCompleted);
            }
            this.InvokeAsync("BatchHubGetVaults", new object[] {
                        AuthTicket}, this.BatchHubGetVaultsOperationCompleted, userState);
        }
        
        private void OnBatchHubGetVaultsOperationCompleted(object arg) {
            if ((this.BatchHubGetVaultsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchHubGetVaultsCompleted(this, new BatchHubGetVaultsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobAddAttachment", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobAddAttachment(string AuthTicket, string JobId, BatchJobAttachmentCreateInfo Attachment, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobAddAttachment", new object[] {
                        AuthTicket,
                        JobId,
                        Attachment});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobAddAttachment(string AuthTicket, string JobId, BatchJobAttachmentCreateInfo Attachment, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobAddAttachment", new object[] {
                        AuthTicket,
                        JobId,
                        Attachment}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobAddAttachment(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobAddAttachmentAsync(string AuthTicket, string JobId, BatchJobAttachmentCreateInfo Attachment) {
            this.BatchJobAddAttachmentAsync(AuthTicket, JobId, Attachment, null);
        }
        
        /// <remarks/>
        public void BatchJobAddAttachmentAsync(string AuthTicket, string JobId, BatchJobAttachmentCreateInfo Attachment, object userState) {
            if ((this.BatchJobAddAttachmentOperationCompleted == null)) {
                this.BatchJobAddAttachmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobAddAttachmentOperationCompleted);
            }
            this.InvokeAsync("BatchJobAddAttachment", new object[] {
                        AuthTicket,
                        JobId,
                        Attachment}, this.BatchJobAddAttachmentOperationCompleted, userState);
        }
        
        private void OnBatchJobAddAttachmentOperationCompleted(object arg) {
            if ((this.BatchJobAddAttachmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobAddAttachmentCompleted(this, new BatchJobAddAttachmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobAddDependencies", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobAddDependencies(string AuthTicket, string JobId, [System.Xml.Serialization.XmlElementAttribute("Dependencies")] string[] Dependencies, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobAddDependencies", new object[] {
                        AuthTicket,
                        JobId,
                        Dependencies});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobAddDependencies(string AuthTicket, string JobId, string[] Dependencies, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobAddDependencies", new object[] {
                        AuthTicket,
                        JobId,
                        Dependencies}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobAddDependencies(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobAddDependenciesAsync(string AuthTicket, string JobId, string[] Dependencies) {
            this.BatchJobAddDependenciesAsync(AuthTicket, JobId, Dependencies, null);
        }
        
        /// <remarks/>
        public void BatchJobAddDependenciesAsync(string AuthTicket, string JobId, string[] Dependencies, object userState) {
            if ((this.BatchJobAddDependenciesOperationCompleted == null)) {
                this.BatchJobAddDependenciesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobAddDependenciesOperationCompleted);
            }
            this.InvokeAsync("BatchJobAddDependencies", new object[] {
                        AuthTicket,
                        JobId,
                        Dependencies}, this.BatchJobAddDependenciesOperationCompleted, userState);
        }
        
        private void OnBatchJobAddDependenciesOperationCompleted(object arg) {
            if ((this.BatchJobAddDependenciesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobAddDependenciesCompleted(this, new BatchJobAddDependenciesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobAppendLog", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobAppendLog(string AuthTicket, string JobId, string LogText, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobAppendLog", new object[] {
                        AuthTicket,
                        JobId,
                        LogText});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobAppendLog(string AuthTicket, string JobId, string LogText, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobAppendLog", new object[] {
                        AuthTicket,
                        JobId,
                        LogText}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobAppendLog(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobAppendLogAsync(string AuthTicket, string JobId, string LogText) {
            this.BatchJobAppendLogAsync(AuthTicket, JobId, LogText, null);
        }
        
        /// <remarks/>
        public void BatchJobAppendLogAsync(string AuthTicket, string JobId, string LogText, object userState) {
            if ((this.BatchJobAppendLogOperationCompleted == null)) {
                this.BatchJobAppendLogOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobAppendLogOperationCompleted);
            }
            this.InvokeAsync("BatchJobAppendLog", new object[] {
                        AuthTicket,
                        JobId,
                        LogText}, this.BatchJobAppendLogOperationCompleted, userState);
        }
        
        private void OnBatchJobAppendLogOperationCompleted(object arg) {
            if ((this.BatchJobAppendLogCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobAppendLogCompleted(this, new BatchJobAppendLogCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobComplete", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobComplete(string AuthTicket, string JobId, BatchJobCompletionStatus CompletionStatus, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobComplete", new object[] {
                        AuthTicket,
                        JobId,
                        CompletionStatus});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobComplete(string AuthTicket, string JobId, BatchJobCompletionStatus CompletionStatus, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobComplete", new object[] {
                        AuthTicket,
                        JobId,
                        CompletionStatus}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobComplete(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobCompleteAsync(string AuthTicket, string JobId, BatchJobCompletionStatus CompletionStatus) {
            this.BatchJobCompleteAsync(AuthTicket, JobId, CompletionStatus, null);
        }
        
        /// <remarks/>
        public void BatchJobCompleteAsync(string AuthTicket, string JobId, BatchJobCompletionStatus CompletionStatus, object userState) {
            if ((this.BatchJobCompleteOperationCompleted == null)) {
                this.BatchJobCompleteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobCompleteOperationCompleted);
            }
            this.InvokeAsync("BatchJobComplete", new object[] {
                        AuthTicket,
                        JobId,
                        CompletionStatus}, this.BatchJobCompleteOperationCompleted, userState);
        }
        
        private void OnBatchJobCompleteOperationCompleted(object arg) {
            if ((this.BatchJobCompleteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobCompleteCompleted(this, new BatchJobCompleteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobCreate", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobCreate(string AuthTicket, string QueueName, long Lane, string Description, BatchJobPriority Priority, string SubmittedBy, [System.Xml.Serialization.XmlElementAttribute("Properties")] BatchJobPropertyInfo[] Properties, [System.Xml.Serialization.XmlElementAttribute("TablePropertyRows")] BatchJobTablePropertyRowInfo[] TablePropertyRows, [System.Xml.Serialization.XmlElementAttribute("Dependencies")] string[] Dependencies, [System.Xml.Serialization.XmlElementAttribute("Attachments")] BatchJobAttachmentCreateInfo[] Attachments, bool DeferSubmit, out BatchJobInfo Job, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobCreate", new object[] {
                        AuthTicket,
                        QueueName,
                        Lane,
                        Description,
                        Priority,
                        SubmittedBy,
                        Properties,
                        TablePropertyRows,
                        Dependencies,
                        Attachments,
                        DeferSubmit});
            Job = ((BatchJobInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobCreate(string AuthTicket, string QueueName, long Lane, string Description, BatchJobPriority Priority, string SubmittedBy, BatchJobPropertyInfo[] Properties, BatchJobTablePropertyRowInfo[] TablePropertyRows, string[] Dependencies, BatchJobAttachmentCreateInfo[] Attachments, bool DeferSubmit, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobCreate", new object[] {
                        AuthTicket,
                        QueueName,
                        Lane,
                        Description,
                        Priority,
                        SubmittedBy,
                        Properties,
                        TablePropertyRows,
                        Dependencies,
                        Attachments,
                        DeferSubmit}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobCreate(System.IAsyncResult asyncResult, out BatchJobInfo Job, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            Job = ((BatchJobInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobCreateAsync(string AuthTicket, string QueueName, long Lane, string Description, BatchJobPriority Priority, string SubmittedBy, BatchJobPropertyInfo[] Properties, BatchJobTablePropertyRowInfo[] TablePropertyRows, string[] Dependencies, BatchJobAttachmentCreateInfo[] Attachments, bool DeferSubmit) {
            this.BatchJobCreateAsync(AuthTicket, QueueName, Lane, Description, Priority, SubmittedBy, Properties, TablePropertyRows, Dependencies, Attachments, DeferSubmit, null);
        }
        
        /// <remarks/>
        public void BatchJobCreateAsync(string AuthTicket, string QueueName, long Lane, string Description, BatchJobPriority Priority, string SubmittedBy, BatchJobPropertyInfo[] Properties, BatchJobTablePropertyRowInfo[] TablePropertyRows, string[] Dependencies, BatchJobAttachmentCreateInfo[] Attachments, bool DeferSubmit, object userState) {
            if ((this.BatchJobCreateOperationCompleted == null)) {
                this.BatchJobCreateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobCreateOperationCompleted);
            }
            this.InvokeAsync("BatchJobCreate", new object[] {
                        AuthTicket,
                        QueueName,
                        Lane,
                        Description,
                        Priority,
                        SubmittedBy,
                        Properties,
                        TablePropertyRows,
                        Dependencies,
                        Attachments,
                        DeferSubmit}, this.BatchJobCreateOperationCompleted, userState);
        }
        
        private void OnBatchJobCreateOperationCompleted(object arg) {
            if ((this.BatchJobCreateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobCreateCompleted(this, new BatchJobCreateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobDeactivate", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobDeactivate(string AuthTicket, string JobId, string DeactivatedBy, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobDeactivate", new object[] {
                        AuthTicket,
                        JobId,
                        DeactivatedBy});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobDeactivate(string AuthTicket, string JobId, string DeactivatedBy, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobDeactivate", new object[] {
                        AuthTicket,
                        JobId,
                        DeactivatedBy}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobDeactivate(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobDeactivateAsync(string AuthTicket, string JobId, string DeactivatedBy) {
            this.BatchJobDeactivateAsync(AuthTicket, JobId, DeactivatedBy, null);
        }
        
        /// <remarks/>
        public void BatchJobDeactivateAsync(string AuthTicket, string JobId, string DeactivatedBy, object userState) {
            if ((this.BatchJobDeactivateOperationCompleted == null)) {
                this.BatchJobDeactivateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobDeactivateOperationCompleted);
            }
            this.InvokeAsync("BatchJobDeactivate", new object[] {
                        AuthTicket,
                        JobId,
                        DeactivatedBy}, this.BatchJobDeactivateOperationCompleted, userState);
        }
        
        private void OnBatchJobDeactivateOperationCompleted(object arg) {
            if ((this.BatchJobDeactivateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobDeactivateCompleted(this, new BatchJobDeactivateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobDelete", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobDelete(string AuthTicket, string JobId, BatchJobStatus Status, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobDelete", new object[] {
                        AuthTicket,
                        JobId,
                        Status});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobDelete(string AuthTicket, string JobId, BatchJobStatus Status, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobDelete", new object[] {
                        AuthTicket,
                        JobId,
                        Status}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobDelete(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobDeleteAsync(string AuthTicket, string JobId, BatchJobStatus Status) {
            this.BatchJobDeleteAsync(AuthTicket, JobId, Status, null);
        }
        
        /// <remarks/>
        public void BatchJobDeleteAsync(string AuthTicket, string JobId, BatchJobStatus Status, object userState) {
            if ((this.BatchJobDeleteOperationCompleted == null)) {
                this.BatchJobDeleteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobDeleteOperationCompleted);
            }
            this.InvokeAsync("BatchJobDelete", new object[] {
                        AuthTicket,
                        JobId,
                        Status}, this.BatchJobDeleteOperationCompleted, userState);
        }
        
        private void OnBatchJobDeleteOperationCompleted(object arg) {
            if ((this.BatchJobDeleteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobDeleteCompleted(this, new BatchJobDeleteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobDeleteAttachment", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobDeleteAttachment(string AuthTicket, string JobId, string AttachmentName, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobDeleteAttachment", new object[] {
                        AuthTicket,
                        JobId,
                        AttachmentName});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobDeleteAttachment(string AuthTicket, string JobId, string AttachmentName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobDeleteAttachment", new object[] {
                        AuthTicket,
                        JobId,
                        AttachmentName}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobDeleteAttachment(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobDeleteAttachmentAsync(string AuthTicket, string JobId, string AttachmentName) {
            this.BatchJobDeleteAttachmentAsync(AuthTicket, JobId, AttachmentName, null);
        }
        
        /// <remarks/>
        public void BatchJobDeleteAttachmentAsync(string AuthTicket, string JobId, string AttachmentName, object userState) {
            if ((this.BatchJobDeleteAttachmentOperationCompleted == null)) {
                this.BatchJobDeleteAttachmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobDeleteAttachmentOperationCompleted);
            }
            this.InvokeAsync("BatchJobDeleteAttachment", new object[] {
                        AuthTicket,
                        JobId,
                        AttachmentName}, this.BatchJobDeleteAttachmentOperationCompleted, userState);
        }
        
        private void OnBatchJobDeleteAttachmentOperationCompleted(object arg) {
            if ((this.BatchJobDeleteAttachmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobDeleteAttachmentCompleted(this, new BatchJobDeleteAttachmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobGetAttachments", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobGetAttachments(string AuthTicket, string JobId, [System.Xml.Serialization.XmlElementAttribute("Attachments")] out BatchJobAttachmentInfo[] Attachments, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobGetAttachments", new object[] {
                        AuthTicket,
                        JobId});
            Attachments = ((BatchJobAttachmentInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobGetAttachments(string AuthTicket, string JobId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobGetAttachments", new object[] {
                        AuthTicket,
                        JobId}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobGetAttachments(System.IAsyncResult asyncResult, out BatchJobAttachmentInfo[] Attachments, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            Attachments = ((BatchJobAttachmentInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobGetAttachmentsAsync(string AuthTicket, string JobId) {
            this.BatchJobGetAttachmentsAsync(AuthTicket, JobId, null);
        }
        
        /// <remarks/>
        public void BatchJobGetAttachmentsAsync(string AuthTicket, string JobId, object userState) {
            if ((this.BatchJobGetAttachmentsOperationCompleted == null)) {
                this.BatchJobGetAttachmentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobGetAttachmentsOperationCompleted);
            }
            this.InvokeAsync("BatchJobGetAttachments", new object[] {
                        AuthTicket,
                        JobId}, this.BatchJobGetAttachmentsOperationCompleted, userState);
        }
        
        private void OnBatchJobGetAttachmentsOperationCompleted(object arg) {
            if ((this.BatchJobGetAttachmentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobGetAttachmentsCompleted(this, new BatchJobGetAttachmentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobGetAttachmentUrl", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobGetAttachmentUrl(string AuthTicket, string JobId, string AttachmentName, out string AttachmentUrl, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobGetAttachmentUrl", new object[] {
                        AuthTicket,
                        JobId,
                        AttachmentName});
            AttachmentUrl = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobGetAttachmentUrl(string AuthTicket, string JobId, string AttachmentName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobGetAttachmentUrl", new object[] {
                        AuthTicket,
                        JobId,
                        AttachmentName}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobGetAttachmentUrl(System.IAsyncResult asyncResult, out string AttachmentUrl, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AttachmentUrl = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobGetAttachmentUrlAsync(string AuthTicket, string JobId, string AttachmentName) {
            this.BatchJobGetAttachmentUrlAsync(AuthTicket, JobId, AttachmentName, null);
        }
        
        /// <remarks/>
        public void BatchJobGetAttachmentUrlAsync(string AuthTicket, string JobId, string AttachmentName, object userState) {
            if ((this.BatchJobGetAttachmentUrlOperationCompleted == null)) {
                this.BatchJobGetAttachmentUrlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobGetAttachmentUrlOperationCompleted);
            }
            this.InvokeAsync("BatchJobGetAttachmentUrl", new object[] {
                        AuthTicket,
                        JobId,
                        AttachmentName}, this.BatchJobGetAttachmentUrlOperationCompleted, userState);
        }
        
        private void OnBatchJobGetAttachmentUrlOperationCompleted(object arg) {
            if ((this.BatchJobGetAttachmentUrlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobGetAttachmentUrlCompleted(this, new BatchJobGetAttachmentUrlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobGetDetails", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobGetDetails(string AuthTicket, string JobId, out BatchJobInfo Job, [System.Xml.Serialization.XmlElementAttribute("Properties")] out BatchJobPropertyInfo[] Properties, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobGetDetails", new object[] {
                        AuthTicket,
                        JobId});
            Job = ((BatchJobInfo)(results[1]));
            Properties = ((BatchJobPropertyInfo[])(results[2]));
            AuthTicketUpdate = ((string)(results[3]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobGetDetails(string AuthTicket, string JobId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobGetDetails", new object[] {
                        AuthTicket,
                        JobId}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobGetDetails(System.IAsyncResult asyncResult, out BatchJobInfo Job, out BatchJobPropertyInfo[] Properties, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            Job = ((BatchJobInfo)(results[1]));
            Properties = ((BatchJobPropertyInfo[])(results[2]));
            AuthTicketUpdate = ((string)(results[3]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobGetDetailsAsync(string AuthTicket, string JobId) {
            this.BatchJobGetDetailsAsync(AuthTicket, JobId, null);
        }
        
        /// <remarks/>
        public void BatchJobGetDetailsAsync(string AuthTicket, string JobId, object userState) {
            if ((this.BatchJobGetDetailsOperationCompleted == null)) {
                this.BatchJobGetDetailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobGetDetailsOperationCompleted);
            }
            this.InvokeAsync("BatchJobGetDetails", new object[] {
                        AuthTicket,
                        JobId}, this.BatchJobGetDetailsOperationCompleted, userState);
        }
        
        private void OnBatchJobGetDetailsOperationCompleted(object arg) {
            if ((this.BatchJobGetDetailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobGetDetailsCompleted(this, new BatchJobGetDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobGetList", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobGetList(string AuthTicket, BatchJobFilterInfo Filter, int MaxResults, [System.Xml.Serialization.XmlElementAttribute("Jobs")] out BatchJobInfo[] Jobs, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobGetList", new object[] {
                        AuthTicket,
                        Filter,
                        MaxResults});
            Jobs = ((BatchJobInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobGetList(string AuthTicket, BatchJobFilterInfo Filter, int MaxResults, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobGetList", new object[] {
                        AuthTicket,
                        Filter,
                        MaxResults}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobGetList(System.IAsyncResult asyncResult, out BatchJobInfo[] Jobs, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            Jobs = ((BatchJobInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobGetListAsync(string AuthTicket, BatchJobFilterInfo Filter, int MaxResults) {
            this.BatchJobGetListAsync(AuthTicket, Filter, MaxResults, null);
        }
        
        /// <remarks/>
        public void BatchJobGetListAsync(string AuthTicket, BatchJobFilterInfo Filter, int MaxResults, object userState) {
            if ((this.BatchJobGetListOperationCompleted == null)) {
                this.BatchJobGetListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobGetListOperationCompleted);
            }
            this.InvokeAsync("BatchJobGetList", new object[] {
                        AuthTicket,
                        Filter,
                        MaxResults}, this.BatchJobGetListOperationCompleted, userState);
        }
        
        private void OnBatchJobGetListOperationCompleted(object arg) {
            if ((this.BatchJobGetListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobGetListCompleted(this, new BatchJobGetListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobGetProperties", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobGetProperties(string AuthTicket, string JobId, [System.Xml.Serialization.XmlElementAttribute("Properties")] out BatchJobPropertyInfo[] Properties, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobGetProperties", new object[] {
                        AuthTicket,
                        JobId});
            Properties = ((BatchJobPropertyInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobGetProperties(string AuthTicket, string JobId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobGetProperties", new object[] {
                        AuthTicket,
                        JobId}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobGetProperties(System.IAsyncResult asyncResult, out BatchJobPropertyInfo[] Properties, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            Properties = ((BatchJobPropertyInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobGetPropertiesAsync(string AuthTicket, string JobId) {
            this.BatchJobGetPropertiesAsync(AuthTicket, JobId, null);
        }
        
        /// <remarks/>
        public void BatchJobGetPropertiesAsync(string AuthTicket, string JobId, object userState) {
            if ((this.BatchJobGetPropertiesOperationCompleted == null)) {
                this.BatchJobGetPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobGetPropertiesOperationCompleted);
            }
            this.InvokeAsync("BatchJobGetProperties", new object[] {
                        AuthTicket,
                        JobId}, this.BatchJobGetPropertiesOperationCompleted, userState);
        }
        
        private void OnBatchJobGetPropertiesOperationCompleted(object arg) {
            if ((this.BatchJobGetPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobGetPropertiesCompleted(this, new BatchJobGetPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobGetTableProperties", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobGetTableProperties(string AuthTicket, string JobId, [System.Xml.Serialization.XmlElementAttribute("TablePropertyRows")] out BatchJobTablePropertyRowInfo[] TablePropertyRows, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobGetTableProperties", new object[] {
                        AuthTicket,
                        JobId});
            TablePropertyRows = ((BatchJobTablePropertyRowInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobGetTableProperties(string AuthTicket, string JobId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobGetTableProperties", new object[] {
                        AuthTicket,
                        JobId}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobGetTableProperties(System.IAsyncResult asyncResult, out BatchJobTablePropertyRowInfo[] TablePropertyRows, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            TablePropertyRows = ((BatchJobTablePropertyRowInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobGetTablePropertiesAsync(string AuthTicket, string JobId) {
            this.BatchJobGetTablePropertiesAsync(AuthTicket, JobId, null);
        }
        
        /// <remarks/>
        public void BatchJobGetTablePropertiesAsync(string AuthTicket, string JobId, object userState) {
            if ((this.BatchJobGetTablePropertiesOperationCompleted == null)) {
                this.BatchJobGetTablePropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobGetTablePropertiesOperationCompleted);
            }
            this.InvokeAsync("BatchJobGetTableProperties", new object[] {
                        AuthTicket,
                        JobId}, this.BatchJobGetTablePropertiesOperationCompleted, userState);
        }
        
        private void OnBatchJobGetTablePropertiesOperationCompleted(object arg) {
            if ((this.BatchJobGetTablePropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobGetTablePropertiesCompleted(this, new BatchJobGetTablePropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobQuery", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobQuery(string AuthTicket, BatchJobFilterInfo Filter, [System.Xml.Serialization.XmlElementAttribute("Fields")] BatchJobQueryFieldInfo[] Fields, int Offset, int MaxResults, [System.Xml.Serialization.XmlElementAttribute("Rows")] out BatchJobQueryResultRowInfo[] Rows, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobQuery", new object[] {
                        AuthTicket,
                        Filter,
                        Fields,
                        Offset,
                        MaxResults});
            Rows = ((BatchJobQueryResultRowInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobQuery(string AuthTicket, BatchJobFilterInfo Filter, BatchJobQueryFieldInfo[] Fields, int Offset, int MaxResults, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobQuery", new object[] {
                        AuthTicket,
                        Filter,
                        Fields,
                        Offset,
                        MaxResults}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobQuery(System.IAsyncResult asyncResult, out BatchJobQueryResultRowInfo[] Rows, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            Rows = ((BatchJobQueryResultRowInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobQueryAsync(string AuthTicket, BatchJobFilterInfo Filter, BatchJobQueryFieldInfo[] Fields, int Offset, int MaxResults) {
            this.BatchJobQueryAsync(AuthTicket, Filter, Fields, Offset, MaxResults, null);
        }
        
        /// <remarks/>
        public void BatchJobQueryAsync(string AuthTicket, BatchJobFilterInfo Filter, BatchJobQueryFieldInfo[] Fields, int Offset, int MaxResults, object userState) {
            if ((this.BatchJobQueryOperationCompleted == null)) {
                this.BatchJobQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobQueryOperationCompleted);
            }
            this.InvokeAsync("BatchJobQuery", new object[] {
                        AuthTicket,
                        Filter,
                        Fields,
                        Offset,
                        MaxResults}, this.BatchJobQueryOperationCompleted, userState);
        }
        
        private void OnBatchJobQueryOperationCompleted(object arg) {
            if ((this.BatchJobQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobQueryCompleted(this, new BatchJobQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobReadAttachment", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobReadAttachment(string AuthTicket, string JobId, string AttachmentName, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] AttachmentContent, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobReadAttachment", new object[] {
                        AuthTicket,
                        JobId,
                        AttachmentName});
            AttachmentContent = ((byte[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobReadAttachment(string AuthTicket, string JobId, string AttachmentName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobReadAttachment", new object[] {
                        AuthTicket,
                        JobId,
                        AttachmentName}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobReadAttachment(System.IAsyncResult asyncResult, out byte[] AttachmentContent, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AttachmentContent = ((byte[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobReadAttachmentAsync(string AuthTicket, string JobId, string AttachmentName) {
            this.BatchJobReadAttachmentAsync(AuthTicket, JobId, AttachmentName, null);
        }
        
        /// <remarks/>
        public void BatchJobReadAttachmentAsync(string AuthTicket, string JobId, string AttachmentName, object userState) {
            if ((this.BatchJobReadAttachmentOperationCompleted == null)) {
                this.BatchJobReadAttachmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobReadAttachmentOperationCompleted);
            }
            this.InvokeAsync("BatchJobReadAttachment", new object[] {
                        AuthTicket,
                        JobId,
                        AttachmentName}, this.BatchJobReadAttachmentOperationCompleted, userState);
        }
        
        private void OnBatchJobReadAttachmentOperationCompleted(object arg) {
            if ((this.BatchJobReadAttachmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobReadAttachmentCompleted(this, new BatchJobReadAttachmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobReadLog", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobReadLog(string AuthTicket, string JobId, out string LogText, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobReadLog", new object[] {
                        AuthTicket,
                        JobId});
            LogText = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobReadLog(string AuthTicket, string JobId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobReadLog", new object[] {
                        AuthTicket,
                        JobId}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobReadLog(System.IAsyncResult asyncResult, out string LogText, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            LogText = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobReadLogAsync(string AuthTicket, string JobId) {
            this.BatchJobReadLogAsync(AuthTicket, JobId, null);
        }
        
        /// <remarks/>
        public void BatchJobReadLogAsync(string AuthTicket, string JobId, object userState) {
            if ((this.BatchJobReadLogOperationCompleted == null)) {
                this.BatchJobReadLogOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobReadLogOperationCompleted);
            }
            this.InvokeAsync("BatchJobReadLog", new object[] {
                        AuthTicket,
                        JobId}, this.BatchJobReadLogOperationCompleted, userState);
        }
        
        private void OnBatchJobReadLogOperationCompleted(object arg) {
            if ((this.BatchJobReadLogCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobReadLogCompleted(this, new BatchJobReadLogCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobReceive", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobReceive(string AuthTicket, string QueueName, bool FilterLane, long Lane, string WorkerName, int Timeout, out bool JobReceived, out BatchJobInfo Job, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobReceive", new object[] {
                        AuthTicket,
                        QueueName,
                        FilterLane,
                        Lane,
                        WorkerName,
                        Timeout});
            JobReceived = ((bool)(results[1]));
            Job = ((BatchJobInfo)(results[2]));
            AuthTicketUpdate = ((string)(results[3]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobReceive(string AuthTicket, string QueueName, bool FilterLane, long Lane, string WorkerName, int Timeout, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobReceive", new object[] {
                        AuthTicket,
                        QueueName,
                        FilterLane,
                        Lane,
                        WorkerName,
                        Timeout}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobReceive(System.IAsyncResult asyncResult, out bool JobReceived, out BatchJobInfo Job, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            JobReceived = ((bool)(results[1]));
            Job = ((BatchJobInfo)(results[2]));
            AuthTicketUpdate = ((string)(results[3]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobReceiveAsync(string AuthTicket, string QueueName, bool FilterLane, long Lane, string WorkerName, int Timeout) {
            this.BatchJobReceiveAsync(AuthTicket, QueueName, FilterLane, Lane, WorkerName, Timeout, null);
        }

        /// <remarks/>
        public void BatchJobReceiveAsync(string AuthTicket, string QueueName, bool FilterLane, long Lane, string WorkerName, int Timeout, object userState)
        {
            if ((this.BatchJobReceiveOperationCompleted == null))
            {
                this.BatchJobReceiveOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobReceiveOperationCompleted);
            }
            this.InvokeAsync("BatchJobReceive", new object[] {
                        AuthTicket,
                        QueueName,
                        FilterLane,
                        Lane,
                        WorkerName,
                        Timeout}, this.BatchJobReceiveOperationCompleted, userState);
        }

        private void OnBatchJobReceiveOperationCompleted(object arg)
        {
            if ((this.BatchJobReceiveCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobReceiveCompleted(this, new BatchJobReceiveCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobReprioritize", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobReprioritize(string AuthTicket, string JobId, BatchJobPriority Priority, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobReprioritize", new object[] {
                        AuthTicket,
                        JobId,
                        Priority});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobReprioritize(string AuthTicket, string JobId, BatchJobPriority Priority, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobReprioritize", new object[] {
                        AuthTicket,
                        JobId,
                        Priority}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobReprioritize(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobReprioritizeAsync(string AuthTicket, string JobId, BatchJobPriority Priority) {
            this.BatchJobReprioritizeAsync(AuthTicket, JobId, Priority, null);
        }
        
        /// <remarks/>
        public void BatchJobReprioritizeAsync(string AuthTicket, string JobId, BatchJobPriority Priority, object userState) {
            if ((this.BatchJobReprioritizeOperationCompleted == null)) {
                this.BatchJobReprioritizeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobReprioritizeOperationCompleted);
            }
            this.InvokeAsync("BatchJobReprioritize", new object[] {
                        AuthTicket,
                        JobId,
                        Priority}, this.BatchJobReprioritizeOperationCompleted, userState);
        }
        
        private void OnBatchJobReprioritizeOperationCompleted(object arg) {
            if ((this.BatchJobReprioritizeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobReprioritizeCompleted(this, new BatchJobReprioritizeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobResubmit", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobResubmit(string AuthTicket, string JobId, string SubmittedBy, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobResubmit", new object[] {
                        AuthTicket,
                        JobId,
                        SubmittedBy});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobResubmit(string AuthTicket, string JobId, string SubmittedBy, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobResubmit", new object[] {
                        AuthTicket,
                        JobId,
                        SubmittedBy}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobResubmit(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobResubmitAsync(string AuthTicket, string JobId, string SubmittedBy) {
            this.BatchJobResubmitAsync(AuthTicket, JobId, SubmittedBy, null);
        }
        
        /// <remarks/>
        public void BatchJobResubmitAsync(string AuthTicket, string JobId, string SubmittedBy, object userState) {
            if ((this.BatchJobResubmitOperationCompleted == null)) {
                this.BatchJobResubmitOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobResubmitOperationCompleted);
            }
            this.InvokeAsync("BatchJobResubmit", new object[] {
                        AuthTicket,
                        JobId,
                        SubmittedBy}, this.BatchJobResubmitOperationCompleted, userState);
        }
        
        private void OnBatchJobResubmitOperationCompleted(object arg) {
            if ((this.BatchJobResubmitCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobResubmitCompleted(this, new BatchJobResubmitCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobSetDescription", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobSetDescription(string AuthTicket, string JobId, string Description, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobSetDescription", new object[] {
                        AuthTicket,
                        JobId,
                        Description});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobSetDescription(string AuthTicket, string JobId, string Description, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobSetDescription", new object[] {
                        AuthTicket,
                        JobId,
                        Description}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobSetDescription(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobSetDescriptionAsync(string AuthTicket, string JobId, string Description) {
            this.BatchJobSetDescriptionAsync(AuthTicket, JobId, Description, null);
        }
        
        /// <remarks/>
        public void BatchJobSetDescriptionAsync(string AuthTicket, string JobId, string Description, object userState) {
            if ((this.BatchJobSetDescriptionOperationCompleted == null)) {
                this.BatchJobSetDescriptionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobSetDescriptionOperationCompleted);
            }
            this.InvokeAsync("BatchJobSetDescription", new object[] {
                        AuthTicket,
                        JobId,
                        Description}, this.BatchJobSetDescriptionOperationCompleted, userState);
        }
        
        private void OnBatchJobSetDescriptionOperationCompleted(object arg) {
            if ((this.BatchJobSetDescriptionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobSetDescriptionCompleted(this, new BatchJobSetDescriptionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobSetProperties", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobSetProperties(string AuthTicket, string JobId, [System.Xml.Serialization.XmlElementAttribute("Properties")] BatchJobPropertyInfo[] Properties, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobSetProperties", new object[] {
                        AuthTicket,
                        JobId,
                        Properties});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobSetProperties(string AuthTicket, string JobId, BatchJobPropertyInfo[] Properties, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobSetProperties", new object[] {
                        AuthTicket,
                        JobId,
                        Properties}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobSetProperties(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobSetPropertiesAsync(string AuthTicket, string JobId, BatchJobPropertyInfo[] Properties) {
            this.BatchJobSetPropertiesAsync(AuthTicket, JobId, Properties, null);
        }
        
        /// <remarks/>
        public void BatchJobSetPropertiesAsync(string AuthTicket, string JobId, BatchJobPropertyInfo[] Properties, object userState) {
            if ((this.BatchJobSetPropertiesOperationCompleted == null)) {
                this.BatchJobSetPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobSetPropertiesOperationCompleted);
            }
            this.InvokeAsync("BatchJobSetProperties", new object[] {
                        AuthTicket,
                        JobId,
                        Properties}, this.BatchJobSetPropertiesOperationCompleted, userState);
        }
        
        private void OnBatchJobSetPropertiesOperationCompleted(object arg) {
            if ((this.BatchJobSetPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobSetPropertiesCompleted(this, new BatchJobSetPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobSetTableProperties", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobSetTableProperties(string AuthTicket, string JobId, [System.Xml.Serialization.XmlElementAttribute("TablePropertyRows")] BatchJobTablePropertyRowInfo[] TablePropertyRows, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobSetTableProperties", new object[] {
                        AuthTicket,
                        JobId,
                        TablePropertyRows});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobSetTableProperties(string AuthTicket, string JobId, BatchJobTablePropertyRowInfo[] TablePropertyRows, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobSetTableProperties", new object[] {
                        AuthTicket,
                        JobId,
                        TablePropertyRows}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobSetTableProperties(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobSetTablePropertiesAsync(string AuthTicket, string JobId, BatchJobTablePropertyRowInfo[] TablePropertyRows) {
            this.BatchJobSetTablePropertiesAsync(AuthTicket, JobId, TablePropertyRows, null);
        }
        
        /// <remarks/>
        public void BatchJobSetTablePropertiesAsync(string AuthTicket, string JobId, BatchJobTablePropertyRowInfo[] TablePropertyRows, object userState) {
            if ((this.BatchJobSetTablePropertiesOperationCompleted == null)) {
                this.BatchJobSetTablePropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobSetTablePropertiesOperationCompleted);
            }
            this.InvokeAsync("BatchJobSetTableProperties", new object[] {
                        AuthTicket,
                        JobId,
                        TablePropertyRows}, this.BatchJobSetTablePropertiesOperationCompleted, userState);
        }
        
        private void OnBatchJobSetTablePropertiesOperationCompleted(object arg) {
            if ((this.BatchJobSetTablePropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobSetTablePropertiesCompleted(this, new BatchJobSetTablePropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobSubmit", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobSubmit(string AuthTicket, string JobId, string SubmittedBy, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobSubmit", new object[] {
                        AuthTicket,
                        JobId,
                        SubmittedBy});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobSubmit(string AuthTicket, string JobId, string SubmittedBy, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobSubmit", new object[] {
                        AuthTicket,
                        JobId,
                        SubmittedBy}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobSubmit(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobSubmitAsync(string AuthTicket, string JobId, string SubmittedBy) {
            this.BatchJobSubmitAsync(AuthTicket, JobId, SubmittedBy, null);
        }
        
        /// <remarks/>
        public void BatchJobSubmitAsync(string AuthTicket, string JobId, string SubmittedBy, object userState) {
            if ((this.BatchJobSubmitOperationCompleted == null)) {
                this.BatchJobSubmitOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobSubmitOperationCompleted);
            }
            this.InvokeAsync("BatchJobSubmit", new object[] {
                        AuthTicket,
                        JobId,
                        SubmittedBy}, this.BatchJobSubmitOperationCompleted, userState);
        }
        
        private void OnBatchJobSubmitOperationCompleted(object arg) {
            if ((this.BatchJobSubmitCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobSubmitCompleted(this, new BatchJobSubmitCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchJobSwitchLane", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchJobSwitchLane(string AuthTicket, string JobId, long Lane, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchJobSwitchLane", new object[] {
                        AuthTicket,
                        JobId,
                        Lane});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchJobSwitchLane(string AuthTicket, string JobId, long Lane, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchJobSwitchLane", new object[] {
                        AuthTicket,
                        JobId,
                        Lane}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchJobSwitchLane(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchJobSwitchLaneAsync(string AuthTicket, string JobId, long Lane) {
            this.BatchJobSwitchLaneAsync(AuthTicket, JobId, Lane, null);
        }
        
        /// <remarks/>
        public void BatchJobSwitchLaneAsync(string AuthTicket, string JobId, long Lane, object userState) {
            if ((this.BatchJobSwitchLaneOperationCompleted == null)) {
                this.BatchJobSwitchLaneOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchJobSwitchLaneOperationCompleted);
            }
            this.InvokeAsync("BatchJobSwitchLane", new object[] {
                        AuthTicket,
                        JobId,
                        Lane}, this.BatchJobSwitchLaneOperationCompleted, userState);
        }
        
        private void OnBatchJobSwitchLaneOperationCompleted(object arg) {
            if ((this.BatchJobSwitchLaneCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchJobSwitchLaneCompleted(this, new BatchJobSwitchLaneCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchQueueGetList", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchQueueGetList(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute("Queues")] out BatchQueueInfo[] Queues, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchQueueGetList", new object[] {
                        AuthTicket});
            Queues = ((BatchQueueInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchQueueGetList(string AuthTicket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchQueueGetList", new object[] {
                        AuthTicket}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchQueueGetList(System.IAsyncResult asyncResult, out BatchQueueInfo[] Queues, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            Queues = ((BatchQueueInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchQueueGetListAsync(string AuthTicket) {
            this.BatchQueueGetListAsync(AuthTicket, null);
        }
        
        /// <remarks/>
        public void BatchQueueGetListAsync(string AuthTicket, object userState) {
            if ((this.BatchQueueGetListOperationCompleted == null)) {
                this.BatchQueueGetListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchQueueGetListOperationCompleted);
            }
            this.InvokeAsync("BatchQueueGetList", new object[] {
                        AuthTicket}, this.BatchQueueGetListOperationCompleted, userState);
        }
        
        private void OnBatchQueueGetListOperationCompleted(object arg) {
            if ((this.BatchQueueGetListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchQueueGetListCompleted(this, new BatchQueueGetListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchQueueGetPropertyTemplate", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchQueueGetPropertyTemplate(string AuthTicket, string QueueName, [System.Xml.Serialization.XmlElementAttribute("PropertyTemplate")] out BatchJobPropertyInfo[] PropertyTemplate, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchQueueGetPropertyTemplate", new object[] {
                        AuthTicket,
                        QueueName});
            PropertyTemplate = ((BatchJobPropertyInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchQueueGetPropertyTemplate(string AuthTicket, string QueueName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchQueueGetPropertyTemplate", new object[] {
                        AuthTicket,
                        QueueName}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchQueueGetPropertyTemplate(System.IAsyncResult asyncResult, out BatchJobPropertyInfo[] PropertyTemplate, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            PropertyTemplate = ((BatchJobPropertyInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchQueueGetPropertyTemplateAsync(string AuthTicket, string QueueName) {
            this.BatchQueueGetPropertyTemplateAsync(AuthTicket, QueueName, null);
        }
        
        /// <remarks/>
        public void BatchQueueGetPropertyTemplateAsync(string AuthTicket, string QueueName, object userState) {
            if ((this.BatchQueueGetPropertyTemplateOperationCompleted == null)) {
                this.BatchQueueGetPropertyTemplateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchQueueGetPropertyTemplateOperationCompleted);
            }
            this.InvokeAsync("BatchQueueGetPropertyTemplate", new object[] {
                        AuthTicket,
                        QueueName}, this.BatchQueueGetPropertyTemplateOperationCompleted, userState);
        }
        
        private void OnBatchQueueGetPropertyTemplateOperationCompleted(object arg) {
            if ((this.BatchQueueGetPropertyTemplateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchQueueGetPropertyTemplateCompleted(this, new BatchQueueGetPropertyTemplateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchQueueGetTablePropertyTemplateRow", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchQueueGetTablePropertyTemplateRow(string AuthTicket, string QueueName, [System.Xml.Serialization.XmlElementAttribute("TablePropertyTemplate")] out BatchJobPropertyInfo[] TablePropertyTemplate, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchQueueGetTablePropertyTemplateRow", new object[] {
                        AuthTicket,
                        QueueName});
            TablePropertyTemplate = ((BatchJobPropertyInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchQueueGetTablePropertyTemplateRow(string AuthTicket, string QueueName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchQueueGetTablePropertyTemplateRow", new object[] {
                        AuthTicket,
                        QueueName}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchQueueGetTablePropertyTemplateRow(System.IAsyncResult asyncResult, out BatchJobPropertyInfo[] TablePropertyTemplate, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            TablePropertyTemplate = ((BatchJobPropertyInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchQueueGetTablePropertyTemplateRowAsync(string AuthTicket, string QueueName) {
            this.BatchQueueGetTablePropertyTemplateRowAsync(AuthTicket, QueueName, null);
        }
        
        /// <remarks/>
        public void BatchQueueGetTablePropertyTemplateRowAsync(string AuthTicket, string QueueName, object userState) {
            if ((this.BatchQueueGetTablePropertyTemplateRowOperationCompleted == null)) {
                this.BatchQueueGetTablePropertyTemplateRowOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchQueueGetTablePropertyTemplateRowOperationCompleted);
            }
            this.InvokeAsync("BatchQueueGetTablePropertyTemplateRow", new object[] {
                        AuthTicket,
                        QueueName}, this.BatchQueueGetTablePropertyTemplateRowOperationCompleted, userState);
        }
        
        private void OnBatchQueueGetTablePropertyTemplateRowOperationCompleted(object arg) {
            if ((this.BatchQueueGetTablePropertyTemplateRowCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchQueueGetTablePropertyTemplateRowCompleted(this, new BatchQueueGetTablePropertyTemplateRowCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchQueueListAvailableTimeZones", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchQueueListAvailableTimeZones(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute("AvailableTimeZones")] out BatchScheduleTimeZoneInfo[] AvailableTimeZones, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchQueueListAvailableTimeZones", new object[] {
                        AuthTicket});
            AvailableTimeZones = ((BatchScheduleTimeZoneInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchQueueListAvailableTimeZones(string AuthTicket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchQueueListAvailableTimeZones", new object[] {
                        AuthTicket}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchQueueListAvailableTimeZones(System.IAsyncResult asyncResult, out BatchScheduleTimeZoneInfo[] AvailableTimeZones, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AvailableTimeZones = ((BatchScheduleTimeZoneInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchQueueListAvailableTimeZonesAsync(string AuthTicket) {
            this.BatchQueueListAvailableTimeZonesAsync(AuthTicket, null);
        }
        
        /// <remarks/>
        public void BatchQueueListAvailableTimeZonesAsync(string AuthTicket, object userState) {
            if ((this.BatchQueueListAvailableTimeZonesOperationCompleted == null)) {
                this.BatchQueueListAvailableTimeZonesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchQueueListAvailableTimeZonesOperationCompleted);
            }
            this.InvokeAsync("BatchQueueListAvailableTimeZones", new object[] {
                        AuthTicket}, this.BatchQueueListAvailableTimeZonesOperationCompleted, userState);
        }
        
        private void OnBatchQueueListAvailableTimeZonesOperationCompleted(object arg) {
            if ((this.BatchQueueListAvailableTimeZonesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchQueueListAvailableTimeZonesCompleted(this, new BatchQueueListAvailableTimeZonesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchQueueLockScheduling", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchQueueLockScheduling(string AuthTicket, string QueueName, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchQueueLockScheduling", new object[] {
                        AuthTicket,
                        QueueName});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchQueueLockScheduling(string AuthTicket, string QueueName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchQueueLockScheduling", new object[] {
                        AuthTicket,
                        QueueName}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchQueueLockScheduling(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchQueueLockSchedulingAsync(string AuthTicket, string QueueName) {
            this.BatchQueueLockSchedulingAsync(AuthTicket, QueueName, null);
        }
        
        /// <remarks/>
        public void BatchQueueLockSchedulingAsync(string AuthTicket, string QueueName, object userState) {
            if ((this.BatchQueueLockSchedulingOperationCompleted == null)) {
                this.BatchQueueLockSchedulingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchQueueLockSchedulingOperationCompleted);
            }
            this.InvokeAsync("BatchQueueLockScheduling", new object[] {
                        AuthTicket,
                        QueueName}, this.BatchQueueLockSchedulingOperationCompleted, userState);
        }
        
        private void OnBatchQueueLockSchedulingOperationCompleted(object arg) {
            if ((this.BatchQueueLockSchedulingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchQueueLockSchedulingCompleted(this, new BatchQueueLockSchedulingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchQueueUnlockScheduling", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchQueueUnlockScheduling(string AuthTicket, string QueueName, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchQueueUnlockScheduling", new object[] {
                        AuthTicket,
                        QueueName});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchQueueUnlockScheduling(string AuthTicket, string QueueName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchQueueUnlockScheduling", new object[] {
                        AuthTicket,
                        QueueName}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchQueueUnlockScheduling(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchQueueUnlockSchedulingAsync(string AuthTicket, string QueueName) {
            this.BatchQueueUnlockSchedulingAsync(AuthTicket, QueueName, null);
        }
        
        /// <remarks/>
        public void BatchQueueUnlockSchedulingAsync(string AuthTicket, string QueueName, object userState) {
            if ((this.BatchQueueUnlockSchedulingOperationCompleted == null)) {
                this.BatchQueueUnlockSchedulingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchQueueUnlockSchedulingOperationCompleted);
            }
            this.InvokeAsync("BatchQueueUnlockScheduling", new object[] {
                        AuthTicket,
                        QueueName}, this.BatchQueueUnlockSchedulingOperationCompleted, userState);
        }
        
        private void OnBatchQueueUnlockSchedulingOperationCompleted(object arg) {
            if ((this.BatchQueueUnlockSchedulingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchQueueUnlockSchedulingCompleted(this, new BatchQueueUnlockSchedulingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchWorkerGetList", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchWorkerGetList(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute("Workers")] out BatchWorkerInfo[] Workers, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchWorkerGetList", new object[] {
                        AuthTicket});
            Workers = ((BatchWorkerInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchWorkerGetList(string AuthTicket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchWorkerGetList", new object[] {
                        AuthTicket}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchWorkerGetList(System.IAsyncResult asyncResult, out BatchWorkerInfo[] Workers, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            Workers = ((BatchWorkerInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchWorkerGetListAsync(string AuthTicket) {
            this.BatchWorkerGetListAsync(AuthTicket, null);
        }
        
        /// <remarks/>
        public void BatchWorkerGetListAsync(string AuthTicket, object userState) {
            if ((this.BatchWorkerGetListOperationCompleted == null)) {
                this.BatchWorkerGetListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchWorkerGetListOperationCompleted);
            }
            this.InvokeAsync("BatchWorkerGetList", new object[] {
                        AuthTicket}, this.BatchWorkerGetListOperationCompleted, userState);
        }
        
        private void OnBatchWorkerGetListOperationCompleted(object arg) {
            if ((this.BatchWorkerGetListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchWorkerGetListCompleted(this, new BatchWorkerGetListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.example/batchhub/8.4/BatchWorkerNotify", RequestNamespace="http://ice.example/batchhub/8.4", ResponseNamespace="http://ice.example/batchhub/8.4", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchWorkerNotify(string AuthTicket, string WorkerName, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchWorkerNotify", new object[] {
                        AuthTicket,
                        WorkerName});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchWorkerNotify(string AuthTicket, string WorkerName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchWorkerNotify", new object[] {
                        AuthTicket,
                        WorkerName}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchWorkerNotify(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchWorkerNotifyAsync(string AuthTicket, string WorkerName) {
            this.BatchWorkerNotifyAsync(AuthTicket, WorkerName, null);
        }
        
        /// <remarks/>
        public void BatchWorkerNotifyAsync(string AuthTicket, string WorkerName, object userState) {
            if ((this.BatchWorkerNotifyOperationCompleted == null)) {
                this.BatchWorkerNotifyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchWorkerNotifyOperationCompleted);
            }
            this.InvokeAsync("BatchWorkerNotify", new object[] {
                        AuthTicket,
                        WorkerName}, this.BatchWorkerNotifyOperationCompleted, userState);
        }
        
        private void OnBatchWorkerNotifyOperationCompleted(object arg) {
            if ((this.BatchWorkerNotifyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchWorkerNotifyCompleted(this, new BatchWorkerNotifyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
