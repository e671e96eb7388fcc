#pragma warning disable 1591

namespace RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    public partial class StudioServiceWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Starts the call without blocking and returns at once; the three values are packed in the
        /// order the service operation declares them, and userState is handed back untouched in the
        /// completion event so a caller can tell several outstanding calls apart.
        /// </summary>
        public void RelTypeSetExtendedAsync(string AuthTicket, string Id, bool Extended, object userState) {
            // The delegate is built only on the first async call through this proxy instance and
            // then reused, so repeated calls do not allocate a new callback each time.
            if ((this.RelTypeSetExtendedOperationCompleted == null)) {
                this.RelTypeSetExtendedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelTypeSetExtendedOperationCompleted);
            }
            // InvokeAsync serializes and sends the request in the background and later posts the
            // completion delegate through the synchronization context that was current when the
            // call started, so in a UI application the handler runs on the UI thread.
            this.InvokeAsync("RelTypeSetExtended", new object[] {
                        AuthTicket,
                        Id,
                        Extended}, this.RelTypeSetExtendedOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when the call has finished, whether it succeeded, failed or was cancelled; the base
        /// class builds the argument it receives.
        /// </summary>
        private void OnRelTypeSetExtendedOperationCompleted(object arg) {
            // With no subscriber the outcome, including any error, is dropped silently; nothing is
            // thrown back to the code that started the call.
            if ((this.RelTypeSetExtendedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Error and Cancelled are passed through alongside the raw results array, so a
                // subscriber has to check them before reading the typed results.
                this.RelTypeSetExtendedCompleted(this, new RelTypeSetExtendedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The attribute fixes the SOAPAction header and the request and response namespaces;
        /// Wrapped means the parameters are enclosed in an element named after the operation, and
        /// Literal means the body follows the schema as is. Changing any of these strings breaks
        /// compatibility with the server contract.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelTypeUpdate", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelTypeUpdate(string AuthTicket, RelTypeInfo RelTypeInfo, out string AuthTicketUpdate) {
            // Invoke blocks until the response arrives; the operation name string must match this
            // method's own name, because the base class looks up the SOAP metadata of the calling
            // method by that name. A SOAP fault from the server surfaces as a SoapException here.
            object[] results = this.Invoke("RelTypeUpdate", new object[] {
                        AuthTicket,
                        RelTypeInfo});
            // The results array holds the return value at index 0 followed by the out values in
            // declaration order, so the single out parameter sits at index 1.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin sends the request and returns immediately; the callback, if given, may run on a
        /// worker thread rather than the caller's thread.
        /// </summary>
        public System.IAsyncResult BeginRelTypeUpdate(string AuthTicket, RelTypeInfo RelTypeInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelTypeUpdate", new object[] {
                        AuthTicket,
                        RelTypeInfo}, callback, asyncState);
        }
        
        /// <summary>
        /// Must be passed the IAsyncResult returned by BeginRelTypeUpdate; EndInvoke waits if the
        /// call has not finished yet and rethrows any failure from the call.
        /// </summary>
        public ServiceResult EndRelTypeUpdate(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            // Same positional layout as the blocking call: index 0 is the ServiceResult, index 1
            // the refreshed ticket.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Convenience overload that forwards a null userState, so the completion event will report
        /// a null UserState.
        /// </summary>
        public void RelTypeUpdateAsync(string AuthTicket, RelTypeInfo RelTypeInfo) {
            this.RelTypeUpdateAsync(AuthTicket, RelTypeInfo, null);
        }
        
        /// <summary>
        /// Event-based variant; the outcome arrives through RelTypeUpdateCompleted rather than a
        /// return value.
        /// </summary>
        public void RelTypeUpdateAsync(string AuthTicket, RelTypeInfo RelTypeInfo, object userState) {
            // Creates the shared callback once per proxy instance on first use.
            if ((this.RelTypeUpdateOperationCompleted == null)) {
                this.RelTypeUpdateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelTypeUpdateOperationCompleted);
            }
            // Only the two input values go on the wire; the out ticket is not part of the request.
            this.InvokeAsync("RelTypeUpdate", new object[] {
                        AuthTicket,
                        RelTypeInfo}, this.RelTypeUpdateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts the base class's generic completion data into the operation-specific event
        /// arguments.
        /// </summary>
        private void OnRelTypeUpdateOperationCompleted(object arg) {
            // Skips all work when nobody listens, so results and errors of unobserved calls are
            // lost.
            if ((this.RelTypeUpdateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelTypeUpdateCompleted(this, new RelTypeUpdateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends seven input values including an attribute storage type enum, which the XML
        /// serializer writes as its enum member name rather than a number.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelTypeUpdateAttrDef", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelTypeUpdateAttrDef(string AuthTicket, string Id, string AttrDefId, string AttrDefName, string AttrDefDisplayName, string AttrDefDescription, AttrStorageType AttrDefStorageType, out string AuthTicketUpdate) {
            // The object array is positional: its order must match the parameter order of this
            // method, or values are serialized under the wrong element names.
            object[] results = this.Invoke("RelTypeUpdateAttrDef", new object[] {
                        AuthTicket,
                        Id,
                        AttrDefId,
                        AttrDefName,
                        AttrDefDisplayName,
                        AttrDefDescription,
                        AttrDefStorageType});
            // One out parameter, so the ticket is at index 1 behind the ServiceResult at index 0.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Same seven inputs as the blocking call, in the same order, followed by the callback and
        /// caller state that the base class keeps in the returned IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginRelTypeUpdateAttrDef(string AuthTicket, string Id, string AttrDefId, string AttrDefName, string AttrDefDisplayName, string AttrDefDescription, AttrStorageType AttrDefStorageType, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelTypeUpdateAttrDef", new object[] {
                        AuthTicket,
                        Id,
                        AttrDefId,
                        AttrDefName,
                        AttrDefDisplayName,
                        AttrDefDescription,
                        AttrDefStorageType}, callback, asyncState);
        }
        
        /// <summary>
        /// Reads the same layout as the blocking call; any failure from the call is rethrown here
        /// rather than in Begin.
        /// </summary>
        public ServiceResult EndRelTypeUpdateAttrDef(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards to the full overload with a null userState.
        /// </summary>
        public void RelTypeUpdateAttrDefAsync(string AuthTicket, string Id, string AttrDefId, string AttrDefName, string AttrDefDisplayName, string AttrDefDescription, AttrStorageType AttrDefStorageType) {
            this.RelTypeUpdateAttrDefAsync(AuthTicket, Id, AttrDefId, AttrDefName, AttrDefDisplayName, AttrDefDescription, AttrDefStorageType, null);
        }
        
        /// <summary>
        /// Queues the call and returns; the completion callback field is shared by every call of
        /// this operation on this instance.
        /// </summary>
        public void RelTypeUpdateAttrDefAsync(string AuthTicket, string Id, string AttrDefId, string AttrDefName, string AttrDefDisplayName, string AttrDefDescription, AttrStorageType AttrDefStorageType, object userState) {
            // Lazy creation keeps one delegate per operation for the life of the proxy.
            if ((this.RelTypeUpdateAttrDefOperationCompleted == null)) {
                this.RelTypeUpdateAttrDefOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelTypeUpdateAttrDefOperationCompleted);
            }
            // Argument order here has to match the blocking method as well, because both are
            // serialized against the same method metadata.
            this.InvokeAsync("RelTypeUpdateAttrDef", new object[] {
                        AuthTicket,
                        Id,
                        AttrDefId,
                        AttrDefName,
                        AttrDefDisplayName,
                        AttrDefDescription,
                        AttrDefStorageType}, this.RelTypeUpdateAttrDefOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the results for RelTypeUpdateAttrDefCompleted subscribers, passing through error,
        /// cancellation flag and the caller's state.
        /// </summary>
        private void OnRelTypeUpdateAttrDefOperationCompleted(object arg) {
            if ((this.RelTypeUpdateAttrDefCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelTypeUpdateAttrDefCompleted(this, new RelTypeUpdateAttrDefCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The XmlElement attribute on the array serializes each ReportParam as a repeated sibling
        /// element named Parameters with no enclosing array element, so a null array and an empty
        /// array both send nothing; XmlContent is declared base64Binary, so the bytes travel as
        /// base64 text and come back decoded as a byte array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ReportCreate", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ReportCreate(string AuthTicket, string Name, [System.Xml.Serialization.XmlElementAttribute("Parameters")] ReportParam[] Parameters, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] XmlContent, out string AuthTicketUpdate) {
            // Only the name and the parameter list are sent with the ticket; the report content
            // comes back in the response.
            object[] results = this.Invoke("ReportCreate", new object[] {
                        AuthTicket,
                        Name,
                        Parameters});
            // Two out values follow the return value: for a response laid out as [ServiceResult,
            // byte[], string], XmlContent takes index 1 and the ticket index 2.
            XmlContent = ((byte[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts the report request without blocking; the content is only available after
        /// EndReportCreate.
        /// </summary>
        public System.IAsyncResult BeginReportCreate(string AuthTicket, string Name, ReportParam[] Parameters, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReportCreate", new object[] {
                        AuthTicket,
                        Name,
                        Parameters}, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult from BeginReportCreate; it unpacks the same three-slot
        /// layout as the blocking call.
        /// </summary>
        public ServiceResult EndReportCreate(System.IAsyncResult asyncResult, out byte[] XmlContent, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            XmlContent = ((byte[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void ReportCreateAsync(string AuthTicket, string Name, ReportParam[] Parameters) {
            this.ReportCreateAsync(AuthTicket, Name, Parameters, null);
        }
        
        /// <summary>
        /// Results arrive through ReportCreateCompleted; the byte content is reachable only from
        /// there.
        /// </summary>
        public void ReportCreateAsync(string AuthTicket, string Name, ReportParam[] Parameters, object userState) {
            // The delegate is created once per instance and reused for every later report request.
            if ((this.ReportCreateOperationCompleted == null)) {
                this.ReportCreateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReportCreateOperationCompleted);
            }
            this.InvokeAsync("ReportCreate", new object[] {
                        AuthTicket,
                        Name,
                        Parameters}, this.ReportCreateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Hands the raw three-element results array to the event arguments, which expose the
        /// report content and ticket.
        /// </summary>
        private void OnReportCreateOperationCompleted(object arg) {
            if ((this.ReportCreateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReportCreateCompleted(this, new ReportCreateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends only the ticket and receives six out values: the repository mode, four timestamps
        /// and the refreshed ticket.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RepositoryGetStatus", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RepositoryGetStatus(string AuthTicket, out RepositoryMode RepositoryMode, out System.DateTime DatabaseTimestamp, out System.DateTime RuntimeTimestamp, out System.DateTime ModelTimestamp, out System.DateTime ConfigTimestamp, out string AuthTicketUpdate) {
            // A single-element argument array, since the ticket is the only input.
            object[] results = this.Invoke("RepositoryGetStatus", new object[] {
                        AuthTicket});
            // Layout for this operation: index 0 ServiceResult, 1 the mode, 2 to 5 the database,
            // runtime, model and config timestamps in that order, 6 the ticket; the DateTime casts
            // unbox value types, so each of those slots has to hold a DateTime.
            RepositoryMode = ((RepositoryMode)(results[1]));
            DatabaseTimestamp = ((System.DateTime)(results[2]));
            RuntimeTimestamp = ((System.DateTime)(results[3]));
            ModelTimestamp = ((System.DateTime)(results[4]));
            ConfigTimestamp = ((System.DateTime)(results[5]));
            AuthTicketUpdate = ((string)(results[6]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin variant; the status values are only available through EndRepositoryGetStatus.
        /// </summary>
        public System.IAsyncResult BeginRepositoryGetStatus(string AuthTicket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RepositoryGetStatus", new object[] {
                        AuthTicket}, callback, asyncState);
        }
        
        /// <summary>
        /// Unpacks exactly the same seven-slot layout as the blocking call, so the index mapping
        /// must be changed in both places together.
        /// </summary>
        public ServiceResult EndRepositoryGetStatus(System.IAsyncResult asyncResult, out RepositoryMode RepositoryMode, out System.DateTime DatabaseTimestamp, out System.DateTime RuntimeTimestamp, out System.DateTime ModelTimestamp, out System.DateTime ConfigTimestamp, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            // Mode first, then the four timestamps, matching the order of the out parameters.
            RepositoryMode = ((RepositoryMode)(results[1]));
            DatabaseTimestamp = ((System.DateTime)(results[2]));
            RuntimeTimestamp = ((System.DateTime)(results[3]));
            ModelTimestamp = ((System.DateTime)(results[4]));
            ConfigTimestamp = ((System.DateTime)(results[5]));
            AuthTicketUpdate = ((string)(results[6]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void RepositoryGetStatusAsync(string AuthTicket) {
            this.RepositoryGetStatusAsync(AuthTicket, null);
        }
        
        /// <summary>
        /// Queues the status query; the outcome is raised through RepositoryGetStatusCompleted.
        /// </summary>
        public void RepositoryGetStatusAsync(string AuthTicket, object userState) {
            // One callback per operation per instance, created on first use.
            if ((this.RepositoryGetStatusOperationCompleted == null)) {
                this.RepositoryGetStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRepositoryGetStatusOperationCompleted);
            }
            this.InvokeAsync("RepositoryGetStatus", new object[] {
                        AuthTicket}, this.RepositoryGetStatusOperationCompleted, userState);
        }
        
        /// <summary>
        /// Packages the seven result values for subscribers, together with error, cancellation and
        /// caller state.
        /// </summary>
        private void OnRepositoryGetStatusOperationCompleted(object arg) {
            if ((this.RepositoryGetStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RepositoryGetStatusCompleted(this, new RepositoryGetStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends the ticket and the requested repository mode; the response carries nothing but the
        /// ServiceResult and the refreshed ticket.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RepositorySetMode", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RepositorySetMode(string AuthTicket, RepositoryMode RepositoryMode, out string AuthTicketUpdate) {
            // The mode enum is serialized by name in the second position of the request.
            object[] results = this.Invoke("RepositorySetMode", new object[] {
                        AuthTicket,
                        RepositoryMode});
            // Index 1 holds the ticket, since there is no other out value.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin variant of setting the mode.
        /// </summary>
        public System.IAsyncResult BeginRepositorySetMode(string AuthTicket, RepositoryMode RepositoryMode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RepositorySetMode", new object[] {
                        AuthTicket,
                        RepositoryMode}, callback, asyncState);
        }
        
        /// <summary>
        /// Pairs with BeginRepositorySetMode and rethrows any failure from the call.
        /// </summary>
        public ServiceResult EndRepositorySetMode(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void RepositorySetModeAsync(string AuthTicket, RepositoryMode RepositoryMode) {
            this.RepositorySetModeAsync(AuthTicket, RepositoryMode, null);
        }
        
        /// <summary>
        /// Event-based variant; the outcome arrives through RepositorySetModeCompleted.
        /// </summary>
        public void RepositorySetModeAsync(string AuthTicket, RepositoryMode RepositoryMode, object userState) {
            // Creates the shared completion delegate once.
            if ((this.RepositorySetModeOperationCompleted == null)) {
                this.RepositorySetModeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRepositorySetModeOperationCompleted);
            }
            this.InvokeAsync("RepositorySetMode", new object[] {
                        AuthTicket,
                        RepositoryMode}, this.RepositorySetModeOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises the completion event only when a handler is attached.
        /// </summary>
        private void OnRepositorySetModeOperationCompleted(object arg) {
            if ((this.RepositorySetModeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RepositorySetModeCompleted(this, new RepositorySetModeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends a folder id, a query description and an integer limit; the matches come back as
        /// repeated SearchResult elements deserialized into an ObjectInfoEx array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/SearchObjects", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult SearchObjects(string AuthTicket, string FolderId, QueryInfo QueryInfo, int MaxResults, [System.Xml.Serialization.XmlElementAttribute("SearchResult")] out ObjectInfoEx[] SearchResult, out string AuthTicketUpdate) {
            // The four inputs are packed in declaration order, with the integer limit boxed in
            // last position.
            object[] results = this.Invoke("SearchObjects", new object[] {
                        AuthTicket,
                        FolderId,
                        QueryInfo,
                        MaxResults});
            // The match list sits at index 1 and the ticket at index 2, behind the ServiceResult.
            SearchResult = ((ObjectInfoEx[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin variant; the matches are read in EndSearchObjects.
        /// </summary>
        public System.IAsyncResult BeginSearchObjects(string AuthTicket, string FolderId, QueryInfo QueryInfo, int MaxResults, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SearchObjects", new object[] {
                        AuthTicket,
                        FolderId,
                        QueryInfo,
                        MaxResults}, callback, asyncState);
        }
        
        /// <summary>
        /// Must be given the IAsyncResult from BeginSearchObjects; it uses the same three-slot
        /// layout as the blocking search.
        /// </summary>
        public ServiceResult EndSearchObjects(System.IAsyncResult asyncResult, out ObjectInfoEx[] SearchResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            SearchResult = ((ObjectInfoEx[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void SearchObjectsAsync(string AuthTicket, string FolderId, QueryInfo QueryInfo, int MaxResults) {
            this.SearchObjectsAsync(AuthTicket, FolderId, QueryInfo, MaxResults, null);
        }
        
        /// <summary>
        /// Queues the search; the matches are delivered through SearchObjectsCompleted.
        /// </summary>
        public void SearchObjectsAsync(string AuthTicket, string FolderId, QueryInfo QueryInfo, int MaxResults, object userState) {
            // The completion delegate is created on the first async search and reused afterwards.
            if ((this.SearchObjectsOperationCompleted == null)) {
                this.SearchObjectsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSearchObjectsOperationCompleted);
            }
            this.InvokeAsync("SearchObjects", new object[] {
                        AuthTicket,
                        FolderId,
                        QueryInfo,
                        MaxResults}, this.SearchObjectsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the raw results array, including the match list, for SearchObjectsCompleted
        /// subscribers.
        /// </summary>
        private void OnSearchObjectsOperationCompleted(object arg) {
            if ((this.SearchObjectsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SearchObjectsCompleted(this, new SearchObjectsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Both id lists are serialized as repeated elements named FolderIdList and ObjectIdList
        /// with no enclosing element, so a null list and an empty list look the same on the wire;
        /// the target folder goes last.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ServiceCopy", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ServiceCopy(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute("FolderIdList")] string[] FolderIdList, [System.Xml.Serialization.XmlElementAttribute("ObjectIdList")] string[] ObjectIdList, string TargetFolderId, out string AuthTicketUpdate) {
            // The argument order, ticket, folder list, object list, target, must match the method
            // signature for correct element mapping.
            object[] results = this.Invoke("ServiceCopy", new object[] {
                        AuthTicket,
                        FolderIdList,
                        ObjectIdList,
                        TargetFolderId});
            // Only the ticket comes back besides the ServiceResult.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin variant of the copy; the same four inputs in the same order.
        /// </summary>
        public System.IAsyncResult BeginServiceCopy(string AuthTicket, string[] FolderIdList, string[] ObjectIdList, string TargetFolderId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ServiceCopy", new object[] {
                        AuthTicket,
                        FolderIdList,
                        ObjectIdList,
                        TargetFolderId}, callback, asyncState);
        }
        
        /// <summary>
        /// Pairs with BeginServiceCopy; a failure from the call surfaces here.
        /// </summary>
        public ServiceResult EndServiceCopy(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void ServiceCopyAsync(string AuthTicket, string[] FolderIdList, string[] ObjectIdList, string TargetFolderId) {
            this.ServiceCopyAsync(AuthTicket, FolderIdList, ObjectIdList, TargetFolderId, null);
        }
        
        /// <summary>
        /// Queues the copy; the outcome is reported through ServiceCopyCompleted.
        /// </summary>
        public void ServiceCopyAsync(string AuthTicket, string[] FolderIdList, string[] ObjectIdList, string TargetFolderId, object userState) {
            // Lazy, once-per-instance creation of the shared callback.
            if ((this.ServiceCopyOperationCompleted == null)) {
                this.ServiceCopyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnServiceCopyOperationCompleted);
            }
            this.InvokeAsync("ServiceCopy", new object[] {
                        AuthTicket,
                        FolderIdList,
                        ObjectIdList,
                        TargetFolderId}, this.ServiceCopyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts the generic completion data into ServiceCopyCompletedEventArgs.
        /// </summary>
        private void OnServiceCopyOperationCompleted(object arg) {
            if ((this.ServiceCopyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ServiceCopyCompleted(this, new ServiceCopyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes only the ticket as input and returns only the ServiceResult and a refreshed
        /// ticket.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ServiceImportDevelopmentModel", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ServiceImportDevelopmentModel(string AuthTicket, out string AuthTicketUpdate) {
            // A one-element argument array, since the ticket is the only input value.
            object[] results = this.Invoke("ServiceImportDevelopmentModel", new object[] {
                        AuthTicket});
            // Index 1 holds the ticket.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin variant; the call carries no input besides the ticket.
        /// </summary>
        public System.IAsyncResult BeginServiceImportDevelopmentModel(string AuthTicket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ServiceImportDevelopmentModel", new object[] {
                        AuthTicket}, callback, asyncState);
        }
        
        /// <summary>
        /// Pairs with BeginServiceImportDevelopmentModel and rethrows any failure.
        /// </summary>
        public ServiceResult EndServiceImportDevelopmentModel(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void ServiceImportDevelopmentModelAsync(string AuthTicket) {
            this.ServiceImportDevelopmentModelAsync(AuthTicket, null);
        }
        
        /// <summary>
        /// Queues the import; the outcome arrives through ServiceImportDevelopmentModelCompleted.
        /// </summary>
        public void ServiceImportDevelopmentModelAsync(string AuthTicket, object userState) {
            // Creates the completion delegate on first use only.
            if ((this.ServiceImportDevelopmentModelOperationCompleted == null)) {
                this.ServiceImportDevelopmentModelOperationCompleted = new System.Threading.SendOrPostCallback(this.OnServiceImportDevelopmentModelOperationCompleted);
            }
            this.InvokeAsync("ServiceImportDevelopmentModel", new object[] {
                        AuthTicket}, this.ServiceImportDevelopmentModelOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises the completion event only if a handler is attached.
        /// </summary>
        private void OnServiceImportDevelopmentModelOperationCompleted(object arg) {
            if ((this.ServiceImportDevelopmentModelCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ServiceImportDevelopmentModelCompleted(this, new ServiceImportDevelopmentModelCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The smallest round trip in this set: the ticket goes out and a ServiceResult plus a
        /// refreshed ticket come back, with no other data.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ServiceKeepAlive", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ServiceKeepAlive(string AuthTicket, out string AuthTicketUpdate) {
            // Blocks for a full round trip even though no payload is exchanged.
            object[] results = this.Invoke("ServiceKeepAlive", new object[] {
                        AuthTicket});
            // Index 1 holds the refreshed ticket.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin variant of the keep-alive.
        /// </summary>
        public System.IAsyncResult BeginServiceKeepAlive(string AuthTicket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ServiceKeepAlive", new object[] {
                        AuthTicket}, callback, asyncState);
        }
        
        /// <summary>
        /// Pairs with BeginServiceKeepAlive; failures surface here rather than in Begin.
        /// </summary>
        public ServiceResult EndServiceKeepAlive(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void ServiceKeepAliveAsync(string AuthTicket) {
            this.ServiceKeepAliveAsync(AuthTicket, null);
        }
        
        /// <summary>
        /// Non-blocking keep-alive; the result arrives through ServiceKeepAliveCompleted.
        /// </summary>
        public void ServiceKeepAliveAsync(string AuthTicket, object userState) {
            // The delegate is created once and shared by all later keep-alive calls on this
            // instance.
            if ((this.ServiceKeepAliveOperationCompleted == null)) {
                this.ServiceKeepAliveOperationCompleted = new System.Threading.SendOrPostCallback(this.OnServiceKeepAliveOperationCompleted);
            }
            this.InvokeAsync("ServiceKeepAlive", new object[] {
                        AuthTicket}, this.ServiceKeepAliveOperationCompleted, userState);
        }
        
        /// <summary>
        /// Passes the results, error, cancellation flag and caller state on to subscribers.
        /// </summary>
        private void OnServiceKeepAliveOperationCompleted(object arg) {
            if ((this.ServiceKeepAliveCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ServiceKeepAliveCompleted(this, new ServiceKeepAliveCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same request shape as the copy operation: two id lists serialized as repeated elements
        /// without an enclosing element, then the target folder id.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ServiceMove", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ServiceMove(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute("FolderIdList")] string[] FolderIdList, [System.Xml.Serialization.XmlElementAttribute("ObjectIdList")] string[] ObjectIdList, string TargetFolderId, out string AuthTicketUpdate) {
            // Positional packing must keep the order ticket, folder list, object list, target.
            object[] results = this.Invoke("ServiceMove", new object[] {
                        AuthTicket,
                        FolderIdList,
                        ObjectIdList,
                        TargetFolderId});
            // Index 1 holds the ticket.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin variant of the move.
        /// </summary>
        public System.IAsyncResult BeginServiceMove(string AuthTicket, string[] FolderIdList, string[] ObjectIdList, string TargetFolderId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ServiceMove", new object[] {
                        AuthTicket,
                        FolderIdList,
                        ObjectIdList,
                        TargetFolderId}, callback, asyncState);
        }
        
        /// <summary>
        /// Pairs with BeginServiceMove and rethrows any failure from the call.
        /// </summary>
        public ServiceResult EndServiceMove(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void ServiceMoveAsync(string AuthTicket, string[] FolderIdList, string[] ObjectIdList, string TargetFolderId) {
            this.ServiceMoveAsync(AuthTicket, FolderIdList, ObjectIdList, TargetFolderId, null);
        }
        
        /// <summary>
        /// Queues the move; the outcome is reported through ServiceMoveCompleted.
        /// </summary>
        public void ServiceMoveAsync(string AuthTicket, string[] FolderIdList, string[] ObjectIdList, string TargetFolderId, object userState) {
            // One completion delegate per instance, created lazily.
            if ((this.ServiceMoveOperationCompleted == null)) {
                this.ServiceMoveOperationCompleted = new System.Threading.SendOrPostCallback(this.OnServiceMoveOperationCompleted);
            }
            this.InvokeAsync("ServiceMove", new object[] {
                        AuthTicket,
                        FolderIdList,
                        ObjectIdList,
                        TargetFolderId}, this.ServiceMoveOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the generic completion data for ServiceMoveCompleted subscribers.
        /// </summary>
        private void OnServiceMoveOperationCompleted(object arg) {
            if ((this.ServiceMoveCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ServiceMoveCompleted(this, new ServiceMoveCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends a list of package names as repeated PackageNames elements plus four prefix and
        /// server strings and a boolean, serialized as an XML boolean; the generated text comes
        /// back as one string in SqlBridgeViews.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/SqlBridgeGenerateViews", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult SqlBridgeGenerateViews(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute("PackageNames")] string[] PackageNames, string ObjTypePrefix, string RelTypePrefix, bool PackagePrefix, string TablePrefix, string DatabaseServer, out string SqlBridgeViews, out string AuthTicketUpdate) {
            // Seven inputs packed in declaration order; moving the boolean or any prefix would map
            // values to the wrong elements.
            object[] results = this.Invoke("SqlBridgeGenerateViews", new object[] {
                        AuthTicket,
                        PackageNames,
                        ObjTypePrefix,
                        RelTypePrefix,
                        PackagePrefix,
                        TablePrefix,
                        DatabaseServer});
            // The generated view text sits at index 1 and the ticket at index 2.
            SqlBridgeViews = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin variant with the same seven inputs in the same order.
        /// </summary>
        public System.IAsyncResult BeginSqlBridgeGenerateViews(string AuthTicket, string[] PackageNames, string ObjTypePrefix, string RelTypePrefix, bool PackagePrefix, string TablePrefix, string DatabaseServer, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SqlBridgeGenerateViews", new object[] {
                        AuthTicket,
                        PackageNames,
                        ObjTypePrefix,
                        RelTypePrefix,
                        PackagePrefix,
                        TablePrefix,
                        DatabaseServer}, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult from BeginSqlBridgeGenerateViews; it unpacks the same
        /// three-slot layout as the blocking call.
        /// </summary>
        public ServiceResult EndSqlBridgeGenerateViews(System.IAsyncResult asyncResult, out string SqlBridgeViews, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            SqlBridgeViews = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void SqlBridgeGenerateViewsAsync(string AuthTicket, string[] PackageNames, string ObjTypePrefix, string RelTypePrefix, bool PackagePrefix, string TablePrefix, string DatabaseServer) {
            this.SqlBridgeGenerateViewsAsync(AuthTicket, PackageNames, ObjTypePrefix, RelTypePrefix, PackagePrefix, TablePrefix, DatabaseServer, null);
        }
        
        /// <summary>
        /// Queues the generation; the view text arrives through SqlBridgeGenerateViewsCompleted.
        /// </summary>
        public void SqlBridgeGenerateViewsAsync(string AuthTicket, string[] PackageNames, string ObjTypePrefix, string RelTypePrefix, bool PackagePrefix, string TablePrefix, string DatabaseServer, object userState) {
            // The shared completion delegate is created on first use and reused afterwards.
            if ((this.SqlBridgeGenerateViewsOperationCompleted == null)) {
                this.SqlBridgeGenerateViewsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSqlBridgeGenerateViewsOperationCompleted);
            }
            this.InvokeAsync("SqlBridgeGenerateViews", new object[] {
                        AuthTicket,
                        PackageNames,
                        ObjTypePrefix,
                        RelTypePrefix,
                        PackagePrefix,
                        TablePrefix,
                        DatabaseServer}, this.SqlBridgeGenerateViewsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises SqlBridgeGenerateViewsCompleted with the raw results only when a handler is
        /// attached; otherwise the generated text and any error are dropped.
        /// </summary>
        private void OnSqlBridgeGenerateViewsOperationCompleted(object arg) {
            if ((this.SqlBridgeGenerateViewsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SqlBridgeGenerateViewsCompleted(this, new SqlBridgeGenerateViewsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}

#pragma warning restore 1591
