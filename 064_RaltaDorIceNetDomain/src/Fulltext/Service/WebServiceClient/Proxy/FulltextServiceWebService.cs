namespace RaltaDor.IceNet.Domain.Fulltext.Service.WebServiceClient.Proxy {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="FulltextServiceWebServiceSoap", Namespace="http://ice.raltador.de/fulltext/5.2")]
    public class FulltextServiceWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback LoginOperationCompleted;
        
        private System.Threading.SendOrPostCallback FulltextSearchOperationCompleted;
        
        private System.Threading.SendOrPostCallback FulltextSubmitIndexTasksOperationCompleted;
        
        public FulltextServiceWebService() {
            this.Url = "http://nowhere.org/dummy.asmx";
        }
        
        public event LoginCompletedEventHandler LoginCompleted;
        
        public event FulltextSearchCompletedEventHandler FulltextSearchCompleted;
        
        public event FulltextSubmitIndexTasksCompletedEventHandler FulltextSubmitIndexTasksCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/fulltext/5.2/Login", RequestNamespace="http://ice.raltador.de/fulltext/5.2", ResponseNamespace="http://ice.raltador.de/fulltext/5.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult Login(string User, string Password, out string AuthTicket) {
            object[] results = this.Invoke("Login", new object[] {
                        User,
                        Password});
            AuthTicket = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginLogin(string User, string Password, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Login", new object[] {
                        User,
                        Password}, callback, asyncState);
        }
        
        public ServiceResult EndLogin(System.IAsyncResult asyncResult, out string AuthTicket) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicket = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        public void LoginAsync(string User, string Password) {
            this.LoginAsync(User, Password, null);
        }
        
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
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/fulltext/5.2/FulltextSearch", RequestNamespace="http://ice.raltador.de/fulltext/5.2", ResponseNamespace="http://ice.raltador.de/fulltext/5.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FulltextSearch(string AuthTicket, FulltextSearchParameters Parameters, [System.Xml.Serialization.XmlElementAttribute("SearchResults")] out FulltextSearchResult[] SearchResults, out string AuthTicketUpdate) {
            object[] results = this.Invoke("FulltextSearch", new object[] {
                        AuthTicket,
                        Parameters});
            SearchResults = ((FulltextSearchResult[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginFulltextSearch(string AuthTicket, FulltextSearchParameters Parameters, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FulltextSearch", new object[] {
                        AuthTicket,
                        Parameters}, callback, asyncState);
        }
        
        public ServiceResult EndFulltextSearch(System.IAsyncResult asyncResult, out FulltextSearchResult[] SearchResults, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            SearchResults = ((FulltextSearchResult[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        public void FulltextSearchAsync(string AuthTicket, FulltextSearchParameters Parameters) {
            this.FulltextSearchAsync(AuthTicket, Parameters, null);
        }
        
        public void FulltextSearchAsync(string AuthTicket, FulltextSearchParameters Parameters, object userState) {
            if ((this.FulltextSearchOperationCompleted == null)) {
                this.FulltextSearchOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFulltextSearchOperationCompleted);
            }
            this.InvokeAsync("FulltextSearch", new object[] {
                        AuthTicket,
                        Parameters}, this.FulltextSearchOperationCompleted, userState);
        }
        
        private void OnFulltextSearchOperationCompleted(object arg) {
            if ((this.FulltextSearchCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FulltextSearchCompleted(this, new FulltextSearchCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/fulltext/5.2/FulltextSubmitIndexTasks", RequestNamespace="http://ice.raltador.de/fulltext/5.2", ResponseNamespace="http://ice.raltador.de/fulltext/5.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FulltextSubmitIndexTasks(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute("Tasks")] FulltextIndexTask[] Tasks, out string AuthTicketUpdate) {
            object[] results = this.Invoke("FulltextSubmitIndexTasks", new object[] {
                        AuthTicket,
                        Tasks});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginFulltextSubmitIndexTasks(string AuthTicket, FulltextIndexTask[] Tasks, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FulltextSubmitIndexTasks", new object[] {
                        AuthTicket,
                        Tasks}, callback, asyncState);
        }
        
        public ServiceResult EndFulltextSubmitIndexTasks(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        public void FulltextSubmitIndexTasksAsync(string AuthTicket, FulltextIndexTask[] Tasks) {
            this.FulltextSubmitIndexTasksAsync(AuthTicket, Tasks, null);
        }
        
        public void FulltextSubmitIndexTasksAsync(string AuthTicket, FulltextIndexTask[] Tasks, object userState) {
            if ((this.FulltextSubmitIndexTasksOperationCompleted == null)) {
                this.FulltextSubmitIndexTasksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFulltextSubmitIndexTasksOperationCompleted);
            }
            this.InvokeAsync("FulltextSubmitIndexTasks", new object[] {
                        AuthTicket,
                        Tasks}, this.FulltextSubmitIndexTasksOperationCompleted, userState);
        }
        
        private void OnFulltextSubmitIndexTasksOperationCompleted(object arg) {
            if ((this.FulltextSubmitIndexTasksCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FulltextSubmitIndexTasksCompleted(this, new FulltextSubmitIndexTasksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.raltador.de/fulltext/5.2")]
    public class ServiceResult {
        
        private bool successField;
        
        private ServiceErrorCategory errorCategoryField;
        
        private string errorMessageField;
        
        private string developerDetailsField;
        
        private int platformErrorCodeField;
        
        private string[] platformErrorValuesField;
        
        public bool Success {
            get {
                return this.successField;
            }
            set {
                this.successField = value;
            }
        }
        
        public ServiceErrorCategory ErrorCategory {
            get {
                return this.errorCategoryField;
            }
            set {
                this.errorCategoryField = value;
            }
        }
        
        public string ErrorMessage {
            get {
                return this.errorMessageField;
            }
            set {
                this.errorMessageField = value;
            }
        }
        
        public string DeveloperDetails {
            get {
                return this.developerDetailsField;
            }
            set {
                this.developerDetailsField = value;
            }
        }
        
        public int PlatformErrorCode {
            get {
                return this.platformErrorCodeField;
            }
            set {
                this.platformErrorCodeField = value;
            }
        }
        
        public string[] PlatformErrorValues {
            get {
                return this.platformErrorValuesField;
            }
            set {
                this.platformErrorValuesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.raltador.de/fulltext/5.2")]
    public class FulltextIndexTask {
        
        private FulltextIndexTaskType taskTypeField;
        
        private FulltextIndexItemType itemTypeField;
        
        private string objectIdField;
        
        private long fileVersionField;
        
        private FulltextAuthorizationTarget authorizationTargetField;
        
        private FulltextAuthorizationStep[] authorizationPathField;
        
        private string[] authorizationProfilesField;
        
        private string additionalTextField;
        
        private FulltextIndexField[] additionalFieldsField;
        
        public FulltextIndexTaskType TaskType {
            get {
                return this.taskTypeField;
            }
            set {
                this.taskTypeField = value;
            }
        }
        
        public FulltextIndexItemType ItemType {
            get {
                return this.itemTypeField;
            }
            set {
                this.itemTypeField = value;
            }
        }
        
        public string ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        public long FileVersion {
            get {
                return this.fileVersionField;
            }
            set {
                this.fileVersionField = value;
            }
        }
        
        public FulltextAuthorizationTarget AuthorizationTarget {
            get {
                return this.authorizationTargetField;
            }
            set {
                this.authorizationTargetField = value;
            }
        }
        
        public FulltextAuthorizationStep[] AuthorizationPath {
            get {
                return this.authorizationPathField;
            }
            set {
                this.authorizationPathField = value;
            }
        }
        
        public string[] AuthorizationProfiles {
            get {
                return this.authorizationProfilesField;
            }
            set {
                this.authorizationProfilesField = value;
            }
        }
        
        public string AdditionalText {
            get {
                return this.additionalTextField;
            }
            set {
                this.additionalTextField = value;
            }
        }
        
        public FulltextIndexField[] AdditionalFields {
            get {
                return this.additionalFieldsField;
            }
            set {
                this.additionalFieldsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.raltador.de/fulltext/5.2")]
    public class FulltextAuthorizationStep {
        
        private string relTypeNameField;
        
        private RelDirection directionField;
        
        public string RelTypeName {
            get {
                return this.relTypeNameField;
            }
            set {
                this.relTypeNameField = value;
            }
        }
        
        public RelDirection Direction {
            get {
                return this.directionField;
            }
            set {
                this.directionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.raltador.de/fulltext/5.2")]
    public class FulltextIndexField {
        
        private FulltextIndexFieldType fieldTypeField;
        
        private string attrDefDeclTypeNameField;
        
        private string attrDefNameField;
        
        private string valueField;
        
        public FulltextIndexFieldType FieldType {
            get {
                return this.fieldTypeField;
            }
            set {
                this.fieldTypeField = value;
            }
        }
        
        public string AttrDefDeclTypeName {
            get {
                return this.attrDefDeclTypeNameField;
            }
            set {
                this.attrDefDeclTypeNameField = value;
            }
        }
        
        public string AttrDefName {
            get {
                return this.attrDefNameField;
            }
            set {
                this.attrDefNameField = value;
            }
        }
        
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.raltador.de/fulltext/5.2")]
    public class FulltextIndexItem {
        
        private string objectIdField;
        
        private string objectNameField;
        
        private string objectDescriptionField;
        
        private string objectTypeField;
        
        private string objectTypeDisplayNameField;
        
        private System.DateTime objectChangedOnField;
        
        private long fileVersionField;
        
        private string fileNameField;
        
        private long fileContentSizeField;
        
        private string fileContentUuidField;
        
        private FulltextAuthorizationTarget authorizationTargetField;
        
        private FulltextAuthorizationStep[] authorizationPathField;
        
        private string[] authorizationProfilesField;
        
        private FulltextIndexField[] additionalFieldsField;
        
        public string ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        public string ObjectName {
            get {
                return this.objectNameField;
            }
            set {
                this.objectNameField = value;
            }
        }
        
        public string ObjectDescription {
            get {
                return this.objectDescriptionField;
            }
            set {
                this.objectDescriptionField = value;
            }
        }
        
        public string ObjectType {
            get {
                return this.objectTypeField;
            }
            set {
                this.objectTypeField = value;
            }
        }
        
        public string ObjectTypeDisplayName {
            get {
                return this.objectTypeDisplayNameField;
            }
            set {
                this.objectTypeDisplayNameField = value;
            }
        }
        
        public System.DateTime ObjectChangedOn {
            get {
                return this.objectChangedOnField;
            }
            set {
                this.objectChangedOnField = value;
            }
        }
        
        public long FileVersion {
            get {
                return this.fileVersionField;
            }
            set {
                this.fileVersionField = value;
            }
        }
        
        public string FileName {
            get {
                return this.fileNameField;
            }
            set {
                this.fileNameField = value;
            }
        }
        
        public long FileContentSize {
            get {
                return this.fileContentSizeField;
            }
            set {
                this.fileContentSizeField = value;
            }
        }
        
        public string FileContentUuid {
            get {
                return this.fileContentUuidField;
            }
            set {
                this.fileContentUuidField = value;
            }
        }
        
        public FulltextAuthorizationTarget AuthorizationTarget {
            get {
                return this.authorizationTargetField;
            }
            set {
                this.authorizationTargetField = value;
            }
        }
        
        public FulltextAuthorizationStep[] AuthorizationPath {
            get {
                return this.authorizationPathField;
            }
            set {
                this.authorizationPathField = value;
            }
        }
        
        public string[] AuthorizationProfiles {
            get {
                return this.authorizationProfilesField;
            }
            set {
                this.authorizationProfilesField = value;
            }
        }
        
        public FulltextIndexField[] AdditionalFields {
            get {
                return this.additionalFieldsField;
            }
            set {
                this.additionalFieldsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.raltador.de/fulltext/5.2")]
    public class FulltextSearchResult {
        
        private FulltextIndexItem itemField;
        
        private string previewXmlField;
        
        public FulltextIndexItem Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        public string PreviewXml {
            get {
                return this.previewXmlField;
            }
            set {
                this.previewXmlField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ice.raltador.de/fulltext/5.2")]
    public class FulltextSearchParameters {
        
        private string queryStringField;
        
        private bool escapeQueryStringField;
        
        private int offsetField;
        
        private int maxResultsField;
        
        private bool requestPreviewField;
        
        private int fragmentLengthField;
        
        private int fragmentsCountField;
        
        private string[] objTypesField;
        
        private string[] membershipsField;
        
        public string QueryString {
            get {
                return this.queryStringField;
            }
            set {
                this.queryStringField = value;
            }
        }
        
        public bool EscapeQueryString {
            get {
                return this.escapeQueryStringField;
            }
            set {
                this.escapeQueryStringField = value;
            }
        }
        
        public int Offset {
            get {
                return this.offsetField;
            }
            set {
                this.offsetField = value;
            }
        }
        
        public int MaxResults {
            get {
                return this.maxResultsField;
            }
            set {
                this.maxResultsField = value;
            }
        }
        
        public bool RequestPreview {
            get {
                return this.requestPreviewField;
            }
            set {
                this.requestPreviewField = value;
            }
        }
        
        public int FragmentLength {
            get {
                return this.fragmentLengthField;
            }
            set {
                this.fragmentLengthField = value;
            }
        }
        
        public int FragmentsCount {
            get {
                return this.fragmentsCountField;
            }
            set {
                this.fragmentsCountField = value;
            }
        }
        
        public string[] ObjTypes {
            get {
                return this.objTypesField;
            }
            set {
                this.objTypesField = value;
            }
        }
        
        public string[] Memberships {
            get {
                return this.membershipsField;
            }
            set {
                this.membershipsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LoginCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal LoginCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FulltextSearchCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal FulltextSearchCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceResult)(this.results[0]));
            }
        }
        
        public FulltextSearchResult[] SearchResults {
            get {
                this.RaiseExceptionIfNecessary();
                return ((FulltextSearchResult[])(this.results[1]));
            }
        }

        public string AuthTicketUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[2]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FulltextSubmitIndexTasksCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal FulltextSubmitIndexTasksCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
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
