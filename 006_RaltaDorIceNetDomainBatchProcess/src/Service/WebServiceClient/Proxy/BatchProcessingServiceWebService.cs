namespace RaltaDor.IceNet.Domain.BatchProcessing.Service.WebServiceClient.Proxy {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="BatchProcessingServiceWebServiceSoap", Namespace="http://services.example/batch/5.0")]
    public class BatchProcessingServiceWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback LoginOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchProcessingAppendJobLogOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchProcessingDeleteJobOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchProcessingGetJobPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchProcessingGetJobQueueOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchProcessingGetResultQueueOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchProcessingReadJobLogOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchProcessingReceiveJobOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchProcessingReceiveResultOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchProcessingSetJobPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchProcessingSubmitJobOperationCompleted;
        
        private System.Threading.SendOrPostCallback BatchProcessingSubmitResultOperationCompleted;
        
        /// <remarks/>
        public BatchProcessingServiceWebService() {
            this.Url = "http://nowhere.org/dummy.asmx";
        }
        
        /// <remarks/>
        public event LoginCompletedEventHandler LoginCompleted;
        
        /// <remarks/>
        public event BatchProcessingAppendJobLogCompletedEventHandler BatchProcessingAppendJobLogCompleted;
        
        /// <remarks/>
        public event BatchProcessingDeleteJobCompletedEventHandler BatchProcessingDeleteJobCompleted;
        
        /// <remarks/>
        public event BatchProcessingGetJobPropertiesCompletedEventHandler BatchProcessingGetJobPropertiesCompleted;
        
        /// <remarks/>
        public event BatchProcessingGetJobQueueCompletedEventHandler BatchProcessingGetJobQueueCompleted;
        
        /// <remarks/>
        public event BatchProcessingGetResultQueueCompletedEventHandler BatchProcessingGetResultQueueCompleted;
        
        /// <remarks/>
        public event BatchProcessingReadJobLogCompletedEventHandler BatchProcessingReadJobLogCompleted;
        
        /// <remarks/>
        public event BatchProcessingReceiveJobCompletedEventHandler BatchProcessingReceiveJobCompleted;
        
        /// <remarks/>
        public event BatchProcessingReceiveResultCompletedEventHandler BatchProcessingReceiveResultCompleted;
        
        /// <remarks/>
        public event BatchProcessingSetJobPropertiesCompletedEventHandler BatchProcessingSetJobPropertiesCompleted;

        /// <remarks/>
        public event BatchProcessingSubmitJobCompletedEventHandler BatchProcessingSubmitJobCompleted;
        
        /// <remarks/>
        public event BatchProcessingSubmitResultCompletedEventHandler BatchProcessingSubmitResultCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/batch/5.0/Login", RequestNamespace="http://services.example/batch/5.0", ResponseNamespace="http://services.example/batch/5.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/batch/5.0/BatchProcessingAppendJobLog", RequestNamespace="http://services.example/batch/5.0", ResponseNamespace="http://services.example/batch/5.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchProcessingAppendJobLog(string AuthTicket, string QueueName, string JobID, string LogMessage, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchProcessingAppendJobLog", new object[] {
                        AuthTicket,
                        QueueName,
                        JobID,
                        LogMessage});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchProcessingAppendJobLog(string AuthTicket, string QueueName, string JobID, string LogMessage, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchProcessingAppendJobLog", new object[] {
                        AuthTicket,
                        QueueName,
                        JobID,
                        LogMessage}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchProcessingAppendJobLog(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchProcessingAppendJobLogAsync(string AuthTicket, string QueueName, string JobID, string LogMessage) {
            this.BatchProcessingAppendJobLogAsync(AuthTicket, QueueName, JobID, LogMessage, null);
        }
        
        /// <remarks/>
        public void BatchProcessingAppendJobLogAsync(string AuthTicket, string QueueName, string JobID, string LogMessage, object userState) {
            if ((this.BatchProcessingAppendJobLogOperationCompleted == null)) {
                this.BatchProcessingAppendJobLogOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchProcessingAppendJobLogOperationCompleted);
            }
            this.InvokeAsync("BatchProcessingAppendJobLog", new object[] {
                        AuthTicket,
                        QueueName,
                        JobID,
                        LogMessage}, this.BatchProcessingAppendJobLogOperationCompleted, userState);
        }
        
        private void OnBatchProcessingAppendJobLogOperationCompleted(object arg) {
            if ((this.BatchProcessingAppendJobLogCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchProcessingAppendJobLogCompleted(this, new BatchProcessingAppendJobLogCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/batch/5.0/BatchProcessingDeleteJob", RequestNamespace="http://services.example/batch/5.0", ResponseNamespace="http://services.example/batch/5.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchProcessingDeleteJob(string AuthTicket, string QueueName, string JobID, JobStatus JobStatus, out bool DeleteSuccess, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchProcessingDeleteJob", new object[] {
                        AuthTicket,
                        QueueName,
                        JobID,
                        JobStatus});
            DeleteSuccess = ((bool)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchProcessingDeleteJob(string AuthTicket, string QueueName, string JobID, JobStatus JobStatus, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchProcessingDeleteJob", new object[] {
                        AuthTicket,
                        QueueName,
                        JobID,
                        JobStatus}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchProcessingDeleteJob(System.IAsyncResult asyncResult, out bool DeleteSuccess, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            DeleteSuccess = ((bool)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchProcessingDeleteJobAsync(string AuthTicket, string QueueName, string JobID, JobStatus JobStatus) {
            this.BatchProcessingDeleteJobAsync(AuthTicket, QueueName, JobID, JobStatus, null);
        }
        
        /// <remarks/>
        public void BatchProcessingDeleteJobAsync(string AuthTicket, string QueueName, string JobID, JobStatus JobStatus, object userState) {
            if ((this.BatchProcessingDeleteJobOperationCompleted == null)) {
                this.BatchProcessingDeleteJobOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchProcessingDeleteJobOperationCompleted);
            }
            this.InvokeAsync("BatchProcessingDeleteJob", new object[] {
                        AuthTicket,
                        QueueName,
                        JobID,
                        JobStatus}, this.BatchProcessingDeleteJobOperationCompleted, userState);
        }
        
        private void OnBatchProcessingDeleteJobOperationCompleted(object arg) {
            if ((this.BatchProcessingDeleteJobCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchProcessingDeleteJobCompleted(this, new BatchProcessingDeleteJobCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/batch/5.0/BatchProcessingGetJobProperties", RequestNamespace="http://services.example/batch/5.0", ResponseNamespace="http://services.example/batch/5.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchProcessingGetJobProperties(string AuthTicket, string QueueName, [System.Xml.Serialization.XmlElementAttribute("JobIDs")] string[] JobIDs, [System.Xml.Serialization.XmlElementAttribute("JobProperties")] out JobProperties[] JobProperties, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchProcessingGetJobProperties", new object[] {
                        AuthTicket,
                        QueueName,
                        JobIDs});
            JobProperties = ((JobProperties[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchProcessingGetJobProperties(string AuthTicket, string QueueName, string[] JobIDs, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchProcessingGetJobProperties", new object[] {
                        AuthTicket,
                        QueueName,
                        JobIDs}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchProcessingGetJobProperties(System.IAsyncResult asyncResult, out JobProperties[] JobProperties, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            JobProperties = ((JobProperties[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchProcessingGetJobPropertiesAsync(string AuthTicket, string QueueName, string[] JobIDs) {
            this.BatchProcessingGetJobPropertiesAsync(AuthTicket, QueueName, JobIDs, null);
        }
        
        /// <remarks/>
        public void BatchProcessingGetJobPropertiesAsync(string AuthTicket, string QueueName, string[] JobIDs, object userState) {
            if ((this.BatchProcessingGetJobPropertiesOperationCompleted == null)) {
                this.BatchProcessingGetJobPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchProcessingGetJobPropertiesOperationCompleted);
            }
            this.InvokeAsync("BatchProcessingGetJobProperties", new object[] {
                        AuthTicket,
                        QueueName,
                        JobIDs}, this.BatchProcessingGetJobPropertiesOperationCompleted, userState);
        }
        
        private void OnBatchProcessingGetJobPropertiesOperationCompleted(object arg) {
            if ((this.BatchProcessingGetJobPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchProcessingGetJobPropertiesCompleted(this, new BatchProcessingGetJobPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/batch/5.0/BatchProcessingGetJobQueue", RequestNamespace="http://services.example/batch/5.0", ResponseNamespace="http://services.example/batch/5.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchProcessingGetJobQueue(string AuthTicket, string QueueName, int MaxResults, [System.Xml.Serialization.XmlElementAttribute("JobDefinitions")] out JobDefinition[] JobDefinitions, out int JobCount, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchProcessingGetJobQueue", new object[] {
                        AuthTicket,
                        QueueName,
                        MaxResults});
            JobDefinitions = ((JobDefinition[])(results[1]));
            JobCount = ((int)(results[2]));
            AuthTicketUpdate = ((string)(results[3]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchProcessingGetJobQueue(string AuthTicket, string QueueName, int MaxResults, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchProcessingGetJobQueue", new object[] {
                        AuthTicket,
                        QueueName,
                        MaxResults}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchProcessingGetJobQueue(System.IAsyncResult asyncResult, out JobDefinition[] JobDefinitions, out int JobCount, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            JobDefinitions = ((JobDefinition[])(results[1]));
            JobCount = ((int)(results[2]));
            AuthTicketUpdate = ((string)(results[3]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchProcessingGetJobQueueAsync(string AuthTicket, string QueueName, int MaxResults) {
            this.BatchProcessingGetJobQueueAsync(AuthTicket, QueueName, MaxResults, null);
        }
        
        /// <remarks/>
        public void BatchProcessingGetJobQueueAsync(string AuthTicket, string QueueName, int MaxResults, object userState) {
            if ((this.BatchProcessingGetJobQueueOperationCompleted == null)) {
                this.BatchProcessingGetJobQueueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchProcessingGetJobQueueOperationCompleted);
            }
            this.InvokeAsync("BatchProcessingGetJobQueue", new object[] {
                        AuthTicket,
                        QueueName,
                        MaxResults}, this.BatchProcessingGetJobQueueOperationCompleted, userState);
        }
        
        private void OnBatchProcessingGetJobQueueOperationCompleted(object arg) {
            if ((this.BatchProcessingGetJobQueueCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchProcessingGetJobQueueCompleted(this, new BatchProcessingGetJobQueueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/batch/5.0/BatchProcessingGetResultQueue", RequestNamespace="http://services.example/batch/5.0", ResponseNamespace="http://services.example/batch/5.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchProcessingGetResultQueue(string AuthTicket, string QueueName, int MaxResults, [System.Xml.Serialization.XmlElementAttribute("JobDefinitions")] out JobStatusInfo[] JobDefinitions, out int ResultCount, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchProcessingGetResultQueue", new object[] {
                        AuthTicket,
                        QueueName,
                        MaxResults});
            JobDefinitions = ((JobStatusInfo[])(results[1]));
            ResultCount = ((int)(results[2]));
            AuthTicketUpdate = ((string)(results[3]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchProcessingGetResultQueue(string AuthTicket, string QueueName, int MaxResults, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchProcessingGetResultQueue", new object[] {
                        AuthTicket,
                        QueueName,
                        MaxResults}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchProcessingGetResultQueue(System.IAsyncResult asyncResult, out JobStatusInfo[] JobDefinitions, out int ResultCount, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            JobDefinitions = ((JobStatusInfo[])(results[1]));
            ResultCount = ((int)(results[2]));
            AuthTicketUpdate = ((string)(results[3]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchProcessingGetResultQueueAsync(string AuthTicket, string QueueName, int MaxResults) {
            this.BatchProcessingGetResultQueueAsync(AuthTicket, QueueName, MaxResults, null);
        }
        
        /// <remarks/>
        public void BatchProcessingGetResultQueueAsync(string AuthTicket, string QueueName, int MaxResults, object userState) {
            if ((this.BatchProcessingGetResultQueueOperationCompleted == null)) {
                this.BatchProcessingGetResultQueueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchProcessingGetResultQueueOperationCompleted);
            }
            this.InvokeAsync("BatchProcessingGetResultQueue", new object[] {
                        AuthTicket,
                        QueueName,
                        MaxResults}, this.BatchProcessingGetResultQueueOperationCompleted, userState);
        }
        
        private void OnBatchProcessingGetResultQueueOperationCompleted(object arg) {
            if ((this.BatchProcessingGetResultQueueCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchProcessingGetResultQueueCompleted(this, new BatchProcessingGetResultQueueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/batch/5.0/BatchProcessingReadJobLog", RequestNamespace="http://services.example/batch/5.0", ResponseNamespace="http://services.example/batch/5.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchProcessingReadJobLog(string AuthTicket, string QueueName, string JobID, out string JobProperties, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchProcessingReadJobLog", new object[] {
                        AuthTicket,
                        QueueName,
                        JobID});
            JobProperties = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchProcessingReadJobLog(string AuthTicket, string QueueName, string JobID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchProcessingReadJobLog", new object[] {
                        AuthTicket,
                        QueueName,
                        JobID}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchProcessingReadJobLog(System.IAsyncResult asyncResult, out string JobProperties, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            JobProperties = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchProcessingReadJobLogAsync(string AuthTicket, string QueueName, string JobID) {
            this.BatchProcessingReadJobLogAsync(AuthTicket, QueueName, JobID, null);
        }
        
        /// <remarks/>
        public void BatchProcessingReadJobLogAsync(string AuthTicket, string QueueName, string JobID, object userState) {
            if ((this.BatchProcessingReadJobLogOperationCompleted == null)) {
                this.BatchProcessingReadJobLogOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchProcessingReadJobLogOperationCompleted);
            }
            this.InvokeAsync("BatchProcessingReadJobLog", new object[] {
                        AuthTicket,
                        QueueName,
                        JobID}, this.BatchProcessingReadJobLogOperationCompleted, userState);
        }
        
        private void OnBatchProcessingReadJobLogOperationCompleted(object arg) {
            if ((this.BatchProcessingReadJobLogCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchProcessingReadJobLogCompleted(this, new BatchProcessingReadJobLogCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/batch/5.0/BatchProcessingReceiveJob", RequestNamespace="http://services.example/batch/5.0", ResponseNamespace="http://services.example/batch/5.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchProcessingReceiveJob(string AuthTicket, string QueueName, int Timeout, out JobDefinition JobDefinition, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchProcessingReceiveJob", new object[] {
                        AuthTicket,
                        QueueName,
                        Timeout});
            JobDefinition = ((JobDefinition)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchProcessingReceiveJob(string AuthTicket, string QueueName, int Timeout, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchProcessingReceiveJob", new object[] {
                        AuthTicket,
                        QueueName,
                        Timeout}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchProcessingReceiveJob(System.IAsyncResult asyncResult, out JobDefinition JobDefinition, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            JobDefinition = ((JobDefinition)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchProcessingReceiveJobAsync(string AuthTicket, string QueueName, int Timeout) {
            this.BatchProcessingReceiveJobAsync(AuthTicket, QueueName, Timeout, null);
        }
        
        /// <remarks/>
        public void BatchProcessingReceiveJobAsync(string AuthTicket, string QueueName, int Timeout, object userState) {
            if ((this.BatchProcessingReceiveJobOperationCompleted == null)) {
                this.BatchProcessingReceiveJobOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchProcessingReceiveJobOperationCompleted);
            }
            this.InvokeAsync("BatchProcessingReceiveJob", new object[] {
                        AuthTicket,
                        QueueName,
                        Timeout}, this.BatchProcessingReceiveJobOperationCompleted, userState);
        }
        
        private void OnBatchProcessingReceiveJobOperationCompleted(object arg) {
            if ((this.BatchProcessingReceiveJobCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchProcessingReceiveJobCompleted(this, new BatchProcessingReceiveJobCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/batch/5.0/BatchProcessingReceiveResult", RequestNamespace="http://services.example/batch/5.0", ResponseNamespace="http://services.example/batch/5.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchProcessingReceiveResult(string AuthTicket, string QueueName, string JobID, bool CheckWaiting, out JobResult JobResult, out JobResultStatus ResultStatus, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchProcessingReceiveResult", new object[] {
                        AuthTicket,
                        QueueName,
                        JobID,
                        CheckWaiting});
            JobResult = ((JobResult)(results[1]));
            ResultStatus = ((JobResultStatus)(results[2]));
            AuthTicketUpdate = ((string)(results[3]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchProcessingReceiveResult(string AuthTicket, string QueueName, string JobID, bool CheckWaiting, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchProcessingReceiveResult", new object[] {
                        AuthTicket,
                        QueueName,
                        JobID,
                        CheckWaiting}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchProcessingReceiveResult(System.IAsyncResult asyncResult, out JobResult JobResult, out JobResultStatus ResultStatus, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            JobResult = ((JobResult)(results[1]));
            ResultStatus = ((JobResultStatus)(results[2]));
            AuthTicketUpdate = ((string)(results[3]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchProcessingReceiveResultAsync(string AuthTicket, string QueueName, string JobID, bool CheckWaiting) {
            this.BatchProcessingReceiveResultAsync(AuthTicket, QueueName, JobID, CheckWaiting, null);
        }
        
        /// <remarks/>
        public void BatchProcessingReceiveResultAsync(string AuthTicket, string QueueName, string JobID, bool CheckWaiting, object userState) {
            if ((this.BatchProcessingReceiveResultOperationCompleted == null)) {
                this.BatchProcessingReceiveResultOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchProcessingReceiveResultOperationCompleted);
            }
            this.InvokeAsync("BatchProcessingReceiveResult", new object[] {
                        AuthTicket,
                        QueueName,
                        JobID,
                        CheckWaiting}, this.BatchProcessingReceiveResultOperationCompleted, userState);
        }
        
        private void OnBatchProcessingReceiveResultOperationCompleted(object arg) {
            if ((this.BatchProcessingReceiveResultCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchProcessingReceiveResultCompleted(this, new BatchProcessingReceiveResultCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/batch/5.0/BatchProcessingSetJobProperties", RequestNamespace="http://services.example/batch/5.0", ResponseNamespace="http://services.example/batch/5.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchProcessingSetJobProperties(string AuthTicket, string QueueName, string JobID, [System.Xml.Serialization.XmlElementAttribute("JobProperties")] KeyValuePair_String_String[] JobProperties, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchProcessingSetJobProperties", new object[] {
                        AuthTicket,
                        QueueName,
                        JobID,
                        JobProperties});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchProcessingSetJobProperties(string AuthTicket, string QueueName, string JobID, KeyValuePair_String_String[] JobProperties, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchProcessingSetJobProperties", new object[] {
                        AuthTicket,
                        QueueName,
                        JobID,
                        JobProperties}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchProcessingSetJobProperties(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchProcessingSetJobPropertiesAsync(string AuthTicket, string QueueName, string JobID, KeyValuePair_String_String[] JobProperties) {
            this.BatchProcessingSetJobPropertiesAsync(AuthTicket, QueueName, JobID, JobProperties, null);
        }
        
        /// <remarks/>
        public void BatchProcessingSetJobPropertiesAsync(string AuthTicket, string QueueName, string JobID, KeyValuePair_String_String[] JobProperties, object userState) {
            if ((this.BatchProcessingSetJobPropertiesOperationCompleted == null)) {
                this.BatchProcessingSetJobPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchProcessingSetJobPropertiesOperationCompleted);
            }
            this.InvokeAsync("BatchProcessingSetJobProperties", new object[] {
                        AuthTicket,
                        QueueName,
                        JobID,
                        JobProperties}, this.BatchProcessingSetJobPropertiesOperationCompleted, userState);
        }
        
        private void OnBatchProcessingSetJobPropertiesOperationCompleted(object arg) {
            if ((this.BatchProcessingSetJobPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchProcessingSetJobPropertiesCompleted(this, new BatchProcessingSetJobPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/batch/5.0/BatchProcessingSubmitJob", RequestNamespace="http://services.example/batch/5.0", ResponseNamespace="http://services.example/batch/5.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchProcessingSubmitJob(string AuthTicket, string QueueName, JobPriority Priority, string ApplicationReference, string CreatedBy, System.DateTime CreatedOn, string Description, string SerializedData, out string JobID, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchProcessingSubmitJob", new object[] {
                        AuthTicket,
                        QueueName,
                        Priority,
                        ApplicationReference,
                        CreatedBy,
                        CreatedOn,
                        Description,
                        SerializedData});
            JobID = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchProcessingSubmitJob(string AuthTicket, string QueueName, JobPriority Priority, string ApplicationReference, string CreatedBy, System.DateTime CreatedOn, string Description, string SerializedData, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchProcessingSubmitJob", new object[] {
                        AuthTicket,
                        QueueName,
                        Priority,
                        ApplicationReference,
                        CreatedBy,
                        CreatedOn,
                        Description,
                        SerializedData}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchProcessingSubmitJob(System.IAsyncResult asyncResult, out string JobID, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            JobID = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchProcessingSubmitJobAsync(string AuthTicket, string QueueName, JobPriority Priority, string ApplicationReference, string CreatedBy, System.DateTime CreatedOn, string Description, string SerializedData) {
            this.BatchProcessingSubmitJobAsync(AuthTicket, QueueName, Priority, ApplicationReference, CreatedBy, CreatedOn, Description, SerializedData, null);
        }
        
        /// <remarks/>
        public void BatchProcessingSubmitJobAsync(string AuthTicket, string QueueName, JobPriority Priority, string ApplicationReference, string CreatedBy, System.DateTime CreatedOn, string Description, string SerializedData, object userState) {
            if ((this.BatchProcessingSubmitJobOperationCompleted == null)) {
                this.BatchProcessingSubmitJobOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchProcessingSubmitJobOperationCompleted);
            }
            this.InvokeAsync("BatchProcessingSubmitJob", new object[] {
                        AuthTicket,
                        QueueName,
                        Priority,
                        ApplicationReference,
                        CreatedBy,
                        CreatedOn,
                        Description,
                        SerializedData}, this.BatchProcessingSubmitJobOperationCompleted, userState);
        }
        
        private void OnBatchProcessingSubmitJobOperationCompleted(object arg) {
            if ((this.BatchProcessingSubmitJobCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchProcessingSubmitJobCompleted(this, new BatchProcessingSubmitJobCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/batch/5.0/BatchProcessingSubmitResult", RequestNamespace="http://services.example/batch/5.0", ResponseNamespace="http://services.example/batch/5.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult BatchProcessingSubmitResult(string AuthTicket, string QueueName, string JobID, JobCompletionStatus CompletionStatus, string Description, string SerializedData, out string AuthTicketUpdate) {
            object[] results = this.Invoke("BatchProcessingSubmitResult", new object[] {
                        AuthTicket,
                        QueueName,
                        JobID,
                        CompletionStatus,
                        Description,
                        SerializedData});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBatchProcessingSubmitResult(string AuthTicket, string QueueName, string JobID, JobCompletionStatus CompletionStatus, string Description, string SerializedData, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BatchProcessingSubmitResult", new object[] {
                        AuthTicket,
                        QueueName,
                        JobID,
                        CompletionStatus,
                        Description,
                        SerializedData}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndBatchProcessingSubmitResult(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void BatchProcessingSubmitResultAsync(string AuthTicket, string QueueName, string JobID, JobCompletionStatus CompletionStatus, string Description, string SerializedData) {
            this.BatchProcessingSubmitResultAsync(AuthTicket, QueueName, JobID, CompletionStatus, Description, SerializedData, null);
        }
        
        /// <remarks/>
        public void BatchProcessingSubmitResultAsync(string AuthTicket, string QueueName, string JobID, JobCompletionStatus CompletionStatus, string Description, string SerializedData, object userState) {
            if ((this.BatchProcessingSubmitResultOperationCompleted == null)) {
                this.BatchProcessingSubmitResultOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBatchProcessingSubmitResultOperationCompleted);
            }
            this.InvokeAsync("BatchProcessingSubmitResult", new object[] {
                        AuthTicket,
                        QueueName,
                        JobID,
                        CompletionStatus,
                        Description,
                        SerializedData}, this.BatchProcessingSubmitResultOperationCompleted, userState);
        }
        
        private void OnBatchProcessingSubmitResultOperationCompleted(object arg) {
            if ((this.BatchProcessingSubmitResultCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BatchProcessingSubmitResultCompleted(this, new BatchProcessingSubmitResultCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
