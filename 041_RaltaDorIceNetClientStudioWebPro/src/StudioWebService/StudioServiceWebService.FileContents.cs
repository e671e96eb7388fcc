/*
 * Wraps one set of remote operations of a SOAP service as typed client methods on
 * SoapHttpClientProtocol, covering markup text, package charts, documentation lists, file contents
 * and file content versions. Each operation can be sent in up to three ways, all naming it by the
 * same string: a blocking call through Invoke, a Begin/End pair through BeginInvoke and EndInvoke,
 * or an event-based call through InvokeAsync. For the event-based calls, a lazily created
 * SendOrPostCallback field routes completion to a private handler, which raises the matching
 * Completed event. Every request here sends AuthTicket first. Every reply unpacked here is an
 * object array with the ServiceResult in slot 0, then the out values in declaration order, with
 * AuthTicketUpdate last. Apart from those callback delegates, the code here keeps no state between
 * calls.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    public partial class StudioServiceWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Delegate that InvokeAsync calls when a DevelopmentMarkupTextGet request ends. It stays
        /// null until the first event-based call on this instance and is then reused, so each
        /// operation allocates one delegate per client object rather than one per call. The fields
        /// below follow the same rule for their own operations.
        /// </summary>
        private System.Threading.SendOrPostCallback DevelopmentMarkupTextGetOperationCompleted;
        
        private System.Threading.SendOrPostCallback DevelopmentMarkupTextSaveOperationCompleted;
        
        private System.Threading.SendOrPostCallback DevelopmentPackageGetChartsOperationCompleted;
        
        private System.Threading.SendOrPostCallback DocumentationGetListOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileContentDestroyOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileContentGetInfoByUuidOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileContentGetListByHashOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileContentGetUsagesByUuidOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileContentReadContentByUuidOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileContentUpdateByUuidOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileDestroyContentVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileGetContentVersionsOperationCompleted;
        
        /// <remarks/>
        public void DevelopmentMarkupTextGetAsync(string AuthTicket, string DocumentationId, DocumentableItemType ItemType, string ItemId, object userState) {
            // Creates the completion delegate on first use only; later calls find it set and hand
            // the same instance to InvokeAsync.
            if ((this.DevelopmentMarkupTextGetOperationCompleted == null)) {
                this.DevelopmentMarkupTextGetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDevelopmentMarkupTextGetOperationCompleted);
            }
            // The name string must match a method on this class that carries the SOAP attribute,
            // because the base class finds the wire format by that name. The array must list
            // values in that method's parameter order. InvokeAsync returns at once. The reply
            // later reaches the handler below through the SynchronizationContext captured at this
            // call, so a call started on a UI thread completes on that thread. userState travels
            // unchanged to the event args and is the key CancelAsync takes.
            this.InvokeAsync("DevelopmentMarkupTextGet", new object[] {
                        AuthTicket,
                        DocumentationId,
                        ItemType,
                        ItemId}, this.DevelopmentMarkupTextGetOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs once the asynchronous call has ended, whether it succeeded, failed or was
        /// cancelled. arg is the InvokeCompletedEventArgs built by the base class.
        /// </summary>
        private void OnDevelopmentMarkupTextGetOperationCompleted(object arg) {
            // If nobody has subscribed to the Completed event, the reply, including any error, is
            // dropped without notice.
            if ((this.DevelopmentMarkupTextGetCompleted != null)) {
                // The cast holds because InvokeAsync always posts an InvokeCompletedEventArgs to
                // this delegate.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results is passed on as the raw reply array, laid out as in the blocking call.
                // Error, Cancelled and UserState go to the typed args unchanged, so subscribers
                // must check Error and Cancelled before reading the results.
                this.DevelopmentMarkupTextGetCompleted(this, new DevelopmentMarkupTextGetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/DevelopmentMarkupTextSave", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult DevelopmentMarkupTextSave(string AuthTicket, string DocumentationId, DocumentableItemType ItemType, string ItemId, string MarkupText, out string AuthTicketUpdate) {
            // Blocks the calling thread until the reply arrives. A SOAP fault or transport failure
            // surfaces as an exception from Invoke, which leaves AuthTicketUpdate unassigned for
            // the caller. The five values become child elements of one wrapped request element, in
            // this order.
            object[] results = this.Invoke("DevelopmentMarkupTextSave", new object[] {
                        AuthTicket,
                        DocumentationId,
                        ItemType,
                        ItemId,
                        MarkupText});
            // The reply array holds the return value first and the out parameters after it. With a
            // single out parameter, AuthTicketUpdate sits in slot 1; a mismatch between this order
            // and the signature would show up as an InvalidCastException.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDevelopmentMarkupTextSave(string AuthTicket, string DocumentationId, DocumentableItemType ItemType, string ItemId, string MarkupText, System.AsyncCallback callback, object asyncState) {
            // Starts the same request without blocking and returns the IAsyncResult that
            // EndDevelopmentMarkupTextSave needs later. callback runs when the reply is in, and
            // asyncState can be read back from the IAsyncResult.
            return this.BeginInvoke("DevelopmentMarkupTextSave", new object[] {
                        AuthTicket,
                        DocumentationId,
                        ItemType,
                        ItemId,
                        MarkupText}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndDevelopmentMarkupTextSave(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            // EndInvoke waits if the request is still running. It rethrows any failure of the
            // request here, so errors from a Begin call appear only when End is called.
            object[] results = this.EndInvoke(asyncResult);
            // Same slot layout as the blocking call: ServiceResult in slot 0, AuthTicketUpdate in
            // slot 1.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void DevelopmentMarkupTextSaveAsync(string AuthTicket, string DocumentationId, DocumentableItemType ItemType, string ItemId, string MarkupText) {
            // Forwards with a null userState, so the Completed event args carry no caller state.
            this.DevelopmentMarkupTextSaveAsync(AuthTicket, DocumentationId, ItemType, ItemId, MarkupText, null);
        }
        
        /// <remarks/>
        public void DevelopmentMarkupTextSaveAsync(string AuthTicket, string DocumentationId, DocumentableItemType ItemType, string ItemId, string MarkupText, object userState) {
            // Same lazy creation as for the markup text get delegate; the first event-based save
            // builds it and later saves reuse it.
            if ((this.DevelopmentMarkupTextSaveOperationCompleted == null)) {
                this.DevelopmentMarkupTextSaveOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDevelopmentMarkupTextSaveOperationCompleted);
            }
            // The reply is routed through the cached delegate to
            // OnDevelopmentMarkupTextSaveOperationCompleted. userState is returned in the event
            // args.
            this.InvokeAsync("DevelopmentMarkupTextSave", new object[] {
                        AuthTicket,
                        DocumentationId,
                        ItemType,
                        ItemId,
                        MarkupText}, this.DevelopmentMarkupTextSaveOperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts the base class's generic completion into the typed
        /// DevelopmentMarkupTextSaveCompleted event.
        /// </summary>
        private void OnDevelopmentMarkupTextSaveOperationCompleted(object arg) {
            // Without a subscriber the save outcome is discarded, and a failed save goes
            // unnoticed.
            if ((this.DevelopmentMarkupTextSaveCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The raw Results array, with ServiceResult first and AuthTicketUpdate second, is
                // passed to the typed args together with Error, Cancelled and UserState.
                this.DevelopmentMarkupTextSaveCompleted(this, new DevelopmentMarkupTextSaveCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/DevelopmentPackageGetCharts", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult DevelopmentPackageGetCharts(string AuthTicket, string PackageName, [System.Xml.Serialization.XmlElementAttribute("ChartList")] out ObjectInfoEx[] ChartList, out string AuthTicketUpdate) {
            // Only AuthTicket and PackageName are sent; ChartList and AuthTicketUpdate come back
            // in the reply. The XmlElement attribute on ChartList makes the charts appear as
            // repeated ChartList elements in the response, with no wrapping array element around
            // them.
            object[] results = this.Invoke("DevelopmentPackageGetCharts", new object[] {
                        AuthTicket,
                        PackageName});
            // With two out parameters the slots are: 0 for ServiceResult, 1 for ChartList, 2 for
            // AuthTicketUpdate. Changing the out parameter order without matching these indexes
            // would mix them up.
            ChartList = ((ObjectInfoEx[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDevelopmentPackageGetCharts(string AuthTicket, string PackageName, System.AsyncCallback callback, object asyncState) {
            // Sends the two request values without blocking. The chart array is only available
            // from EndDevelopmentPackageGetCharts.
            return this.BeginInvoke("DevelopmentPackageGetCharts", new object[] {
                        AuthTicket,
                        PackageName}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndDevelopmentPackageGetCharts(System.IAsyncResult asyncResult, out ObjectInfoEx[] ChartList, out string AuthTicketUpdate) {
            // Rethrows any failure from the request at this point, so ChartList and
            // AuthTicketUpdate are set only on success.
            object[] results = this.EndInvoke(asyncResult);
            // Same three-slot layout as the blocking call, so both paths give the caller identical
            // values.
            ChartList = ((ObjectInfoEx[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void DevelopmentPackageGetChartsAsync(string AuthTicket, string PackageName) {
            // Convenience overload that forwards a null userState.
            this.DevelopmentPackageGetChartsAsync(AuthTicket, PackageName, null);
        }
        
        /// <remarks/>
        public void DevelopmentPackageGetChartsAsync(string AuthTicket, string PackageName, object userState) {
            // Builds the chart completion delegate on first use and keeps it for later chart
            // requests on this instance.
            if ((this.DevelopmentPackageGetChartsOperationCompleted == null)) {
                this.DevelopmentPackageGetChartsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDevelopmentPackageGetChartsOperationCompleted);
            }
            // Returns immediately. The chart list arrives later through
            // OnDevelopmentPackageGetChartsOperationCompleted in slot 1 of the reply array.
            this.InvokeAsync("DevelopmentPackageGetCharts", new object[] {
                        AuthTicket,
                        PackageName}, this.DevelopmentPackageGetChartsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Dispatches the finished chart request to DevelopmentPackageGetChartsCompleted
        /// subscribers.
        /// </summary>
        private void OnDevelopmentPackageGetChartsOperationCompleted(object arg) {
            // A missing subscriber means the fetched chart list is thrown away.
            if ((this.DevelopmentPackageGetChartsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes the whole reply array along, so the typed args read ChartList from slot 1
                // and AuthTicketUpdate from slot 2.
                this.DevelopmentPackageGetChartsCompleted(this, new DevelopmentPackageGetChartsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/DocumentationGetList", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult DocumentationGetList(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute("Documentations")] out DocumentationInfo[] Documentations, out string AuthTicketUpdate) {
            // The request carries nothing but AuthTicket; the reply holds the documentation array
            // and AuthTicketUpdate.
            object[] results = this.Invoke("DocumentationGetList", new object[] {
                        AuthTicket});
            // Slot 1 holds the Documentations array, serialized as repeated Documentations
            // elements because of the XmlElement attribute on the out parameter. Slot 2 holds
            // AuthTicketUpdate.
            Documentations = ((DocumentationInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDocumentationGetList(string AuthTicket, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of the one-argument request. Pair it with EndDocumentationGetList
            // to read the list.
            return this.BeginInvoke("DocumentationGetList", new object[] {
                        AuthTicket}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndDocumentationGetList(System.IAsyncResult asyncResult, out DocumentationInfo[] Documentations, out string AuthTicketUpdate) {
            // Rethrows request failures here and otherwise unpacks the same three slots as the
            // blocking call.
            object[] results = this.EndInvoke(asyncResult);
            Documentations = ((DocumentationInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void DocumentationGetListAsync(string AuthTicket) {
            // Forwards with a null userState.
            this.DocumentationGetListAsync(AuthTicket, null);
        }
        
        /// <remarks/>
        public void DocumentationGetListAsync(string AuthTicket, object userState) {
            // Lazily creates the delegate shared by all later DocumentationGetListAsync calls on
            // this instance.
            if ((this.DocumentationGetListOperationCompleted == null)) {
                this.DocumentationGetListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDocumentationGetListOperationCompleted);
            }
            // Hands the request to InvokeAsync and returns. The list is delivered by
            // OnDocumentationGetListOperationCompleted.
            this.InvokeAsync("DocumentationGetList", new object[] {
                        AuthTicket}, this.DocumentationGetListOperationCompleted, userState);
        }
        
        /// <summary>
        /// Turns the generic completion into the typed DocumentationGetListCompleted event.
        /// </summary>
        private void OnDocumentationGetListOperationCompleted(object arg) {
            // Skips all work when no handler is attached, so the fetched list is lost.
            if ((this.DocumentationGetListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args receive the reply array with Documentations in slot 1 and
                // AuthTicketUpdate in slot 2.
                this.DocumentationGetListCompleted(this, new DocumentationGetListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FileContentDestroy", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FileContentDestroy(string AuthTicket, string Uuid, out string AuthTicketUpdate) {
            // Sends the ticket and the Uuid of the file content to destroy. The reply carries only
            // the ServiceResult and AuthTicketUpdate, so whether the destroy succeeded has to be
            // read from the ServiceResult.
            object[] results = this.Invoke("FileContentDestroy", new object[] {
                        AuthTicket,
                        Uuid});
            // One out parameter, so AuthTicketUpdate is in slot 1.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginFileContentDestroy(string AuthTicket, string Uuid, System.AsyncCallback callback, object asyncState) {
            // Starts the destroy request without blocking. Its outcome is only known after
            // EndFileContentDestroy.
            return this.BeginInvoke("FileContentDestroy", new object[] {
                        AuthTicket,
                        Uuid}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndFileContentDestroy(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            // Any fault of the destroy request is thrown here rather than at Begin.
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void FileContentDestroyAsync(string AuthTicket, string Uuid) {
            // Forwards with a null userState.
            this.FileContentDestroyAsync(AuthTicket, Uuid, null);
        }
        
        /// <remarks/>
        public void FileContentDestroyAsync(string AuthTicket, string Uuid, object userState) {
            // Creates the destroy completion delegate once per client instance.
            if ((this.FileContentDestroyOperationCompleted == null)) {
                this.FileContentDestroyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFileContentDestroyOperationCompleted);
            }
            // The destroy result comes back later through OnFileContentDestroyOperationCompleted
            // on the captured context.
            this.InvokeAsync("FileContentDestroy", new object[] {
                        AuthTicket,
                        Uuid}, this.FileContentDestroyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises FileContentDestroyCompleted for the finished destroy request.
        /// </summary>
        private void OnFileContentDestroyOperationCompleted(object arg) {
            // With no subscriber the destroy result and any error are ignored.
            if ((this.FileContentDestroyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The reply array, with ServiceResult then AuthTicketUpdate, is passed unchanged
                // to the typed args.
                this.FileContentDestroyCompleted(this, new FileContentDestroyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FileContentGetInfoByUuid", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FileContentGetInfoByUuid(string AuthTicket, string Uuid, out FileContentInfo FileContent, out string AuthTicketUpdate) {
            // Requests the description of one file content by Uuid. The reply carries a single
            // FileContentInfo object rather than an array.
            object[] results = this.Invoke("FileContentGetInfoByUuid", new object[] {
                        AuthTicket,
                        Uuid});
            // Slot 1 holds the FileContentInfo and slot 2 holds AuthTicketUpdate.
            FileContent = ((FileContentInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginFileContentGetInfoByUuid(string AuthTicket, string Uuid, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form. The FileContentInfo is read through EndFileContentGetInfoByUuid.
            return this.BeginInvoke("FileContentGetInfoByUuid", new object[] {
                        AuthTicket,
                        Uuid}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndFileContentGetInfoByUuid(System.IAsyncResult asyncResult, out FileContentInfo FileContent, out string AuthTicketUpdate) {
            // Rethrows request failures, then unpacks the same three slots as the blocking call.
            object[] results = this.EndInvoke(asyncResult);
            FileContent = ((FileContentInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void FileContentGetInfoByUuidAsync(string AuthTicket, string Uuid) {
            // Forwards with a null userState.
            this.FileContentGetInfoByUuidAsync(AuthTicket, Uuid, null);
        }
        
        /// <remarks/>
        public void FileContentGetInfoByUuidAsync(string AuthTicket, string Uuid, object userState) {
            // Lazily creates and caches the completion delegate for info lookups.
            if ((this.FileContentGetInfoByUuidOperationCompleted == null)) {
                this.FileContentGetInfoByUuidOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFileContentGetInfoByUuidOperationCompleted);
            }
            // Returns immediately; OnFileContentGetInfoByUuidOperationCompleted delivers the
            // result.
            this.InvokeAsync("FileContentGetInfoByUuid", new object[] {
                        AuthTicket,
                        Uuid}, this.FileContentGetInfoByUuidOperationCompleted, userState);
        }
        
        /// <summary>
        /// Routes the finished info lookup to FileContentGetInfoByUuidCompleted.
        /// </summary>
        private void OnFileContentGetInfoByUuidOperationCompleted(object arg) {
            // No subscriber means the lookup result is discarded.
            if ((this.FileContentGetInfoByUuidCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes the raw reply with FileContentInfo in slot 1 and AuthTicketUpdate in slot
                // 2.
                this.FileContentGetInfoByUuidCompleted(this, new FileContentGetInfoByUuidCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FileContentGetListByHash", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FileContentGetListByHash(string AuthTicket, string Hash, int MaxResults, [System.Xml.Serialization.XmlElementAttribute("FileContents")] out FileContentInfo[] FileContents, out string AuthTicketUpdate) {
            // Sends the ticket, a hash string and the MaxResults int as three child elements in
            // this order. The matching entries return as repeated FileContents elements.
            object[] results = this.Invoke("FileContentGetListByHash", new object[] {
                        AuthTicket,
                        Hash,
                        MaxResults});
            // Slot 1 holds the FileContentInfo array and slot 2 holds AuthTicketUpdate.
            FileContents = ((FileContentInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginFileContentGetListByHash(string AuthTicket, string Hash, int MaxResults, System.AsyncCallback callback, object asyncState) {
            // Starts the hash lookup without blocking, with the same three request values as the
            // blocking call.
            return this.BeginInvoke("FileContentGetListByHash", new object[] {
                        AuthTicket,
                        Hash,
                        MaxResults}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndFileContentGetListByHash(System.IAsyncResult asyncResult, out FileContentInfo[] FileContents, out string AuthTicketUpdate) {
            // Throws any request fault here; otherwise FileContents and AuthTicketUpdate come from
            // slots 1 and 2.
            object[] results = this.EndInvoke(asyncResult);
            FileContents = ((FileContentInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void FileContentGetListByHashAsync(string AuthTicket, string Hash, int MaxResults) {
            // Forwards with a null userState.
            this.FileContentGetListByHashAsync(AuthTicket, Hash, MaxResults, null);
        }
        
        /// <remarks/>
        public void FileContentGetListByHashAsync(string AuthTicket, string Hash, int MaxResults, object userState) {
            // Creates the hash lookup completion delegate on first use only.
            if ((this.FileContentGetListByHashOperationCompleted == null)) {
                this.FileContentGetListByHashOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFileContentGetListByHashOperationCompleted);
            }
            // The three values go to InvokeAsync in the same order as the blocking call. The
            // result arrives in OnFileContentGetListByHashOperationCompleted.
            this.InvokeAsync("FileContentGetListByHash", new object[] {
                        AuthTicket,
                        Hash,
                        MaxResults}, this.FileContentGetListByHashOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises FileContentGetListByHashCompleted once the lookup ends.
        /// </summary>
        private void OnFileContentGetListByHashOperationCompleted(object arg) {
            // Without a handler the matching list is dropped.
            if ((this.FileContentGetListByHashCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args get the reply array, with the FileContentInfo array in slot 1.
                this.FileContentGetListByHashCompleted(this, new FileContentGetListByHashCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FileContentGetUsagesByUuid", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FileContentGetUsagesByUuid(string AuthTicket, string Uuid, [System.Xml.Serialization.XmlElementAttribute("Usages")] out FileContentUsageInfo[] Usages, out string AuthTicketUpdate) {
            // Asks for the usages of one file content by Uuid. The XmlElement attribute makes each
            // usage a repeated Usages element in the reply.
            object[] results = this.Invoke("FileContentGetUsagesByUuid", new object[] {
                        AuthTicket,
                        Uuid});
            // Slot 1 holds the FileContentUsageInfo array and slot 2 holds AuthTicketUpdate.
            Usages = ((FileContentUsageInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginFileContentGetUsagesByUuid(string AuthTicket, string Uuid, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form. The usages are available only from EndFileContentGetUsagesByUuid.
            return this.BeginInvoke("FileContentGetUsagesByUuid", new object[] {
                        AuthTicket,
                        Uuid}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndFileContentGetUsagesByUuid(System.IAsyncResult asyncResult, out FileContentUsageInfo[] Usages, out string AuthTicketUpdate) {
            // Rethrows failures from the request, then unpacks the usages and the ticket from
            // slots 1 and 2.
            object[] results = this.EndInvoke(asyncResult);
            Usages = ((FileContentUsageInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void FileContentGetUsagesByUuidAsync(string AuthTicket, string Uuid) {
            // Forwards with a null userState.
            this.FileContentGetUsagesByUuidAsync(AuthTicket, Uuid, null);
        }
        
        /// <remarks/>
        public void FileContentGetUsagesByUuidAsync(string AuthTicket, string Uuid, object userState) {
            // Lazily creates the usage lookup delegate and keeps it for later calls.
            if ((this.FileContentGetUsagesByUuidOperationCompleted == null)) {
                this.FileContentGetUsagesByUuidOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFileContentGetUsagesByUuidOperationCompleted);
            }
            // Returns at once; OnFileContentGetUsagesByUuidOperationCompleted receives the reply.
            this.InvokeAsync("FileContentGetUsagesByUuid", new object[] {
                        AuthTicket,
                        Uuid}, this.FileContentGetUsagesByUuidOperationCompleted, userState);
        }
        
        /// <summary>
        /// Translates the finished usage lookup into the typed FileContentGetUsagesByUuidCompleted
        /// event.
        /// </summary>
        private void OnFileContentGetUsagesByUuidOperationCompleted(object arg) {
            // The usages are discarded when no handler is attached.
            if ((this.FileContentGetUsagesByUuidCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The raw reply array, with usages in slot 1 and the ticket in slot 2, goes to the
                // typed args.
                this.FileContentGetUsagesByUuidCompleted(this, new FileContentGetUsagesByUuidCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FileContentReadContentByUuid", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FileContentReadContentByUuid(string AuthTicket, string Uuid, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] Content, out string AuthTicketUpdate) {
            // Reads the bytes of one file content. The base64Binary data type means the bytes
            // travel as base64 text inside the XML reply and are decoded into one byte array held
            // fully in memory. Large contents therefore cost roughly their size plus the larger
            // text form during the call.
            object[] results = this.Invoke("FileContentReadContentByUuid", new object[] {
                        AuthTicket,
                        Uuid});
            // Slot 1 holds the decoded byte array and slot 2 holds AuthTicketUpdate.
            Content = ((byte[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginFileContentReadContentByUuid(string AuthTicket, string Uuid, System.AsyncCallback callback, object asyncState) {
            // Starts the content read without blocking. The bytes come from
            // EndFileContentReadContentByUuid.
            return this.BeginInvoke("FileContentReadContentByUuid", new object[] {
                        AuthTicket,
                        Uuid}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndFileContentReadContentByUuid(System.IAsyncResult asyncResult, out byte[] Content, out string AuthTicketUpdate) {
            // Throws any failure of the read here; on success Content is the decoded byte array
            // from slot 1.
            object[] results = this.EndInvoke(asyncResult);
            Content = ((byte[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void FileContentReadContentByUuidAsync(string AuthTicket, string Uuid) {
            // Forwards with a null userState.
            this.FileContentReadContentByUuidAsync(AuthTicket, Uuid, null);
        }
        
        /// <remarks/>
        public void FileContentReadContentByUuidAsync(string AuthTicket, string Uuid, object userState) {
            // Creates the content read completion delegate once per instance.
            if ((this.FileContentReadContentByUuidOperationCompleted == null)) {
                this.FileContentReadContentByUuidOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFileContentReadContentByUuidOperationCompleted);
            }
            // Returns immediately; the decoded bytes reach
            // OnFileContentReadContentByUuidOperationCompleted in slot 1 of the reply.
            this.InvokeAsync("FileContentReadContentByUuid", new object[] {
                        AuthTicket,
                        Uuid}, this.FileContentReadContentByUuidOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises FileContentReadContentByUuidCompleted for the finished read.
        /// </summary>
        private void OnFileContentReadContentByUuidOperationCompleted(object arg) {
            // With no subscriber the downloaded bytes are dropped.
            if ((this.FileContentReadContentByUuidCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args receive the reply array holding the byte array and
                // AuthTicketUpdate.
                this.FileContentReadContentByUuidCompleted(this, new FileContentReadContentByUuidCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FileContentUpdateByUuid", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FileContentUpdateByUuid(string AuthTicket, string Uuid, long Size, string Hash, out string AuthTicketUpdate) {
            // Sends a Uuid together with a long Size and a Hash string. No content bytes are part
            // of this request, only these values.
            object[] results = this.Invoke("FileContentUpdateByUuid", new object[] {
                        AuthTicket,
                        Uuid,
                        Size,
                        Hash});
            // The reply has one out parameter, so AuthTicketUpdate is in slot 1.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginFileContentUpdateByUuid(string AuthTicket, string Uuid, long Size, string Hash, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form with the same four request values. Call EndFileContentUpdateByUuid
            // for the outcome.
            return this.BeginInvoke("FileContentUpdateByUuid", new object[] {
                        AuthTicket,
                        Uuid,
                        Size,
                        Hash}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndFileContentUpdateByUuid(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            // Rethrows any failure of the update request at this point.
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void FileContentUpdateByUuidAsync(string AuthTicket, string Uuid, long Size, string Hash) {
            // Forwards with a null userState.
            this.FileContentUpdateByUuidAsync(AuthTicket, Uuid, Size, Hash, null);
        }
        
        /// <remarks/>
        public void FileContentUpdateByUuidAsync(string AuthTicket, string Uuid, long Size, string Hash, object userState) {
            // Lazily creates the update completion delegate and reuses it afterwards.
            if ((this.FileContentUpdateByUuidOperationCompleted == null)) {
                this.FileContentUpdateByUuidOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFileContentUpdateByUuidOperationCompleted);
            }
            // Hands the four values to InvokeAsync. The outcome arrives in
            // OnFileContentUpdateByUuidOperationCompleted.
            this.InvokeAsync("FileContentUpdateByUuid", new object[] {
                        AuthTicket,
                        Uuid,
                        Size,
                        Hash}, this.FileContentUpdateByUuidOperationCompleted, userState);
        }
        
        /// <summary>
        /// Routes the finished update to FileContentUpdateByUuidCompleted.
        /// </summary>
        private void OnFileContentUpdateByUuidOperationCompleted(object arg) {
            // An update whose outcome has no subscriber completes silently.
            if ((this.FileContentUpdateByUuidCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes the reply array, with ServiceResult then AuthTicketUpdate, to the typed
                // args.
                this.FileContentUpdateByUuidCompleted(this, new FileContentUpdateByUuidCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FileDestroyContentVersion", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FileDestroyContentVersion(string AuthTicket, string Id, long Version, out string AuthTicketUpdate) {
            // Identifies the target by an Id string and a long Version, sent in that order after
            // the ticket.
            object[] results = this.Invoke("FileDestroyContentVersion", new object[] {
                        AuthTicket,
                        Id,
                        Version});
            // AuthTicketUpdate is the only out value, in slot 1.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginFileDestroyContentVersion(string AuthTicket, string Id, long Version, System.AsyncCallback callback, object asyncState) {
            // Starts the version destroy request without blocking.
            return this.BeginInvoke("FileDestroyContentVersion", new object[] {
                        AuthTicket,
                        Id,
                        Version}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndFileDestroyContentVersion(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            // Failures of the version destroy surface here, not at Begin.
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void FileDestroyContentVersionAsync(string AuthTicket, string Id, long Version) {
            // Forwards with a null userState.
            this.FileDestroyContentVersionAsync(AuthTicket, Id, Version, null);
        }
        
        /// <remarks/>
        public void FileDestroyContentVersionAsync(string AuthTicket, string Id, long Version, object userState) {
            // Creates the version destroy completion delegate on first use.
            if ((this.FileDestroyContentVersionOperationCompleted == null)) {
                this.FileDestroyContentVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFileDestroyContentVersionOperationCompleted);
            }
            // Returns immediately; OnFileDestroyContentVersionOperationCompleted delivers the
            // outcome.
            this.InvokeAsync("FileDestroyContentVersion", new object[] {
                        AuthTicket,
                        Id,
                        Version}, this.FileDestroyContentVersionOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises FileDestroyContentVersionCompleted once the request ends.
        /// </summary>
        private void OnFileDestroyContentVersionOperationCompleted(object arg) {
            // With no handler attached, the outcome and any error are not reported.
            if ((this.FileDestroyContentVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The reply array goes to the typed args unchanged.
                this.FileDestroyContentVersionCompleted(this, new FileDestroyContentVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FileGetContentVersions", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FileGetContentVersions(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute("ContentVersionList")] out ContentVersionInfo[] ContentVersionList, out string AuthTicketUpdate) {
            // Lists the content versions of the file with the given Id. The versions arrive as
            // repeated ContentVersionList elements.
            object[] results = this.Invoke("FileGetContentVersions", new object[] {
                        AuthTicket,
                        Id});
            // Slot 1 holds the ContentVersionInfo array and slot 2 holds AuthTicketUpdate.
            ContentVersionList = ((ContentVersionInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginFileGetContentVersions(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form. The version list is read through EndFileGetContentVersions.
            return this.BeginInvoke("FileGetContentVersions", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndFileGetContentVersions(System.IAsyncResult asyncResult, out ContentVersionInfo[] ContentVersionList, out string AuthTicketUpdate) {
            // Rethrows request failures, then unpacks the version list and the ticket.
            object[] results = this.EndInvoke(asyncResult);
            ContentVersionList = ((ContentVersionInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void FileGetContentVersionsAsync(string AuthTicket, string Id) {
            // Forwards with a null userState.
            this.FileGetContentVersionsAsync(AuthTicket, Id, null);
        }
        
        /// <remarks/>
        public void FileGetContentVersionsAsync(string AuthTicket, string Id, object userState) {
            // Lazily creates the version list completion delegate for this instance.
            if ((this.FileGetContentVersionsOperationCompleted == null)) {
                this.FileGetContentVersionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFileGetContentVersionsOperationCompleted);
            }
            // Returns at once; OnFileGetContentVersionsOperationCompleted receives the version
            // list.
            this.InvokeAsync("FileGetContentVersions", new object[] {
                        AuthTicket,
                        Id}, this.FileGetContentVersionsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Turns the finished version list request into FileGetContentVersionsCompleted.
        /// </summary>
        private void OnFileGetContentVersionsOperationCompleted(object arg) {
            // No subscriber means the version list is discarded.
            if ((this.FileGetContentVersionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args receive the reply with the versions in slot 1 and the ticket in
                // slot 2.
                this.FileGetContentVersionsCompleted(this, new FileGetContentVersionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FileGetIceVaultUrlRead", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FileGetIceVaultUrlRead(string AuthTicket, string Id, long Version, bool ClientUrl, out string Url, out string AuthTicketUpdate) {
            // Sends the Id, a long Version and the ClientUrl flag in that order. The reply returns
            // a Url string, so this call yields an address for reading content, not the content
            // itself.
            object[] results = this.Invoke("FileGetIceVaultUrlRead", new object[] {
                        AuthTicket,
                        Id,
                        Version,
                        ClientUrl});
            // Slot 1 holds Url and slot 2 holds AuthTicketUpdate, following the out parameter
            // order.
            Url = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginFileGetIceVaultUrlRead(string AuthTicket, string Id, long Version, bool ClientUrl, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form with the same four request values. EndFileGetIceVaultUrlRead
            // returns the Url.
            return this.BeginInvoke("FileGetIceVaultUrlRead", new object[] {
                        AuthTicket,
                        Id,
                        Version,
                        ClientUrl}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndFileGetIceVaultUrlRead(System.IAsyncResult asyncResult, out string Url, out string AuthTicketUpdate) {
            // Any request failure is thrown here; on success Url and AuthTicketUpdate come from
            // slots 1 and 2.
            object[] results = this.EndInvoke(asyncResult);
            Url = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void FileGetIceVaultUrlReadAsync(string AuthTicket, string Id, long Version, bool ClientUrl) {
            // Forwards to the overload that takes a userState, passing null, so the completion
            // args carry no caller state.
            this.FileGetIceVaultUrlReadAsync(AuthTicket, Id, Version, ClientUrl, null);
        }
    }
}
