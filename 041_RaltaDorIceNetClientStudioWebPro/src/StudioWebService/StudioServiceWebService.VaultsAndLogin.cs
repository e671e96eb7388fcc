/*
 * Wraps remote SOAP operations for vaults, login and attribute definitions in a client proxy
 * derived from SoapHttpClientProtocol, so each remote call reads like a local method. An operation
 * comes in up to four forms: a blocking call through Invoke, a Begin/End pair on the IAsyncResult
 * pattern, and an event-based Async method whose private handler raises a Completed event. All
 * forms of one operation send the same positional argument array and get back an object array
 * whose slot 0 is the ServiceResult and whose later slots fill the out parameters in signature
 * order. Each form names the synchronous method as a string, because the protocol base class reads
 * the SOAP action, namespaces and literal wrapped binding from that method's attribute.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    public partial class StudioServiceWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/VaultCreate", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult VaultCreate(string AuthTicket, string Name, string DisplayName, string Description, VaultType VaultType, out string Id, out string AuthTicketUpdate) {
            // Invoke looks up the attributed method by this name, serializes the array into the
            // wrapped request elements in order, sends it and blocks until the response is parsed;
            // a SOAP fault surfaces as an exception, so the casts below never run.
            object[] results = this.Invoke("VaultCreate", new object[] {
                        AuthTicket,
                        Name,
                        DisplayName,
                        Description,
                        VaultType});
            // Slot 0 is the return value, so out values start at slot 1: Id comes from slot 1 and
            // AuthTicketUpdate from slot 2, the same order as the out parameters in the signature.
            Id = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            // Both out parameters are assigned before this return, as C# requires of every out
            // parameter on a normal exit.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginVaultCreate(string AuthTicket, string Name, string DisplayName, string Description, VaultType VaultType, System.AsyncCallback callback, object asyncState) {
            // Returns at once without waiting; the IAsyncResult must later go to EndVaultCreate,
            // and callback and asyncState are passed to the base class unchanged.
            return this.BeginInvoke("VaultCreate", new object[] {
                        AuthTicket,
                        Name,
                        DisplayName,
                        Description,
                        VaultType}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndVaultCreate(System.IAsyncResult asyncResult, out string Id, out string AuthTicketUpdate) {
            // EndInvoke waits if the call started by BeginVaultCreate has not finished and
            // rethrows any fault it raised; the array has the same layout as the blocking form.
            object[] results = this.EndInvoke(asyncResult);
            Id = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void VaultCreateAsync(string AuthTicket, string Name, string DisplayName, string Description, VaultType VaultType) {
            // Passes null as userState, so a VaultCreateCompleted handler gets no token to tell
            // this call apart from others.
            this.VaultCreateAsync(AuthTicket, Name, DisplayName, Description, VaultType, null);
        }
        
        /// <remarks/>
        public void VaultCreateAsync(string AuthTicket, string Name, string DisplayName, string Description, VaultType VaultType, object userState) {
            // The SendOrPostCallback is built on first use and kept in the field, so later calls
            // reuse one delegate instead of allocating a new one each time.
            if ((this.VaultCreateOperationCompleted == null)) {
                this.VaultCreateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVaultCreateOperationCompleted);
            }
            // InvokeAsync returns right away; when the response or an error arrives, the base
            // class hands an InvokeCompletedEventArgs to the cached callback, which leads to
            // OnVaultCreateOperationCompleted.
            this.InvokeAsync("VaultCreate", new object[] {
                        AuthTicket,
                        Name,
                        DisplayName,
                        Description,
                        VaultType}, this.VaultCreateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Bridges the generic completion data from InvokeAsync to the operation's own event args
        /// type for VaultCreateCompleted subscribers.
        /// </summary>
        private void OnVaultCreateOperationCompleted(object arg) {
            // With no subscriber the outcome, including any error, is dropped here, since nothing
            // else reads it.
            if ((this.VaultCreateCompleted != null)) {
                // The cast holds because InvokeAsync passes an InvokeCompletedEventArgs to the
                // callback it was given.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are forwarded as received, so handlers
                // see the same error and cancel flags the base class reported.
                this.VaultCreateCompleted(this, new VaultCreateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/VaultDelete", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult VaultDelete(string AuthTicket, string Id, out string AuthTicketUpdate) {
            // VaultDelete sends only the ticket and the Id, in that order.
            object[] results = this.Invoke("VaultDelete", new object[] {
                        AuthTicket,
                        Id});
            // With no data out parameter, AuthTicketUpdate sits in slot 1 rather than slot 2 as in
            // VaultCreate.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginVaultDelete(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            // Starts the delete without blocking; pair it with EndVaultDelete on the returned
            // IAsyncResult.
            return this.BeginInvoke("VaultDelete", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndVaultDelete(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            // Same layout as the blocking form: status in slot 0, AuthTicketUpdate in slot 1.
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void VaultDeleteAsync(string AuthTicket, string Id) {
            // Forwards with a null userState to the overload that does the work.
            this.VaultDeleteAsync(AuthTicket, Id, null);
        }
        
        /// <remarks/>
        public void VaultDeleteAsync(string AuthTicket, string Id, object userState) {
            // Lazily creates and caches the delegate for this operation, the same way as for every
            // Async method here.
            if ((this.VaultDeleteOperationCompleted == null)) {
                this.VaultDeleteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVaultDeleteOperationCompleted);
            }
            // The completion is routed to OnVaultDeleteOperationCompleted through the cached
            // delegate.
            this.InvokeAsync("VaultDelete", new object[] {
                        AuthTicket,
                        Id}, this.VaultDeleteOperationCompleted, userState);
        }
        
        /// <summary>
        /// Turns the base class completion data into VaultDeleteCompletedEventArgs for subscribers.
        /// </summary>
        private void OnVaultDeleteOperationCompleted(object arg) {
            // Skips the work when nobody listens to VaultDeleteCompleted.
            if ((this.VaultDeleteCompleted != null)) {
                // Cast needed because SendOrPostCallback hands over a plain object.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises the event with this proxy as sender and the four values forwarded
                // unchanged.
                this.VaultDeleteCompleted(this, new VaultDeleteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/VaultGetFileContentInventory", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult VaultGetFileContentInventory(string AuthTicket, string VaultName, string FileContentUuidPrefix, [System.Xml.Serialization.XmlElementAttribute("FileContentInventory")] out FileContentInfo[] FileContentInventory, out string AuthTicketUpdate) {
            // Three request elements go out in this order: ticket, vault name and the prefix
            // string, each sent as given.
            object[] results = this.Invoke("VaultGetFileContentInventory", new object[] {
                        AuthTicket,
                        VaultName,
                        FileContentUuidPrefix});
            // The XmlElement attribute named FileContentInventory on the out parameter makes the
            // serializer read the array as repeated elements of that name with no wrapping
            // element; the result lands in slot 1.
            FileContentInventory = ((FileContentInfo[])(results[1]));
            // AuthTicketUpdate follows the array, in slot 2.
            AuthTicketUpdate = ((string)(results[2]));
            // The status comes from slot 0 as in every operation here.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginVaultGetFileContentInventory(string AuthTicket, string VaultName, string FileContentUuidPrefix, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start of the inventory call; EndVaultGetFileContentInventory finishes
            // it.
            return this.BeginInvoke("VaultGetFileContentInventory", new object[] {
                        AuthTicket,
                        VaultName,
                        FileContentUuidPrefix}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndVaultGetFileContentInventory(System.IAsyncResult asyncResult, out FileContentInfo[] FileContentInventory, out string AuthTicketUpdate) {
            // Waits for and unpacks the call begun above; a fault from the service is rethrown
            // here.
            object[] results = this.EndInvoke(asyncResult);
            // Same slot order as the blocking form: the FileContentInfo array in slot 1, the
            // ticket update in slot 2.
            FileContentInventory = ((FileContentInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void VaultGetFileContentInventoryAsync(string AuthTicket, string VaultName, string FileContentUuidPrefix) {
            // Delegates to the overload below with no userState.
            this.VaultGetFileContentInventoryAsync(AuthTicket, VaultName, FileContentUuidPrefix, null);
        }
        
        /// <remarks/>
        public void VaultGetFileContentInventoryAsync(string AuthTicket, string VaultName, string FileContentUuidPrefix, object userState) {
            // One delegate per operation, created once and kept in its field.
            if ((this.VaultGetFileContentInventoryOperationCompleted == null)) {
                this.VaultGetFileContentInventoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVaultGetFileContentInventoryOperationCompleted);
            }
            // Arguments keep the order of the blocking form, since the base class maps them by
            // position to the parameters of the named method.
            this.InvokeAsync("VaultGetFileContentInventory", new object[] {
                        AuthTicket,
                        VaultName,
                        FileContentUuidPrefix}, this.VaultGetFileContentInventoryOperationCompleted, userState);
        }
        
        /// <summary>
        /// Called once the asynchronous inventory request completes, successfully or not.
        /// </summary>
        private void OnVaultGetFileContentInventoryOperationCompleted(object arg) {
            // Without a handler on VaultGetFileContentInventoryCompleted the result is not kept.
            if ((this.VaultGetFileContentInventoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The operation-specific args type receives the raw Results array along with
                // Error, Cancelled and UserState.
                this.VaultGetFileContentInventoryCompleted(this, new VaultGetFileContentInventoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/VaultGetFileContentInventory2", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult VaultGetFileContentInventory2(string AuthTicket, string VaultName, string FileContentUuidGreaterThan, bool UnreferencedOnly, int MaxResults, [System.Xml.Serialization.XmlElementAttribute("FileContentInventory")] out FileContentInfo[] FileContentInventory, out string AuthTicketUpdate) {
            // The bool UnreferencedOnly and int MaxResults are boxed into the object array and
            // written as elements in this position, after the vault name and the UUID string.
            object[] results = this.Invoke("VaultGetFileContentInventory2", new object[] {
                        AuthTicket,
                        VaultName,
                        FileContentUuidGreaterThan,
                        UnreferencedOnly,
                        MaxResults});
            // Reads back the same flat FileContentInventory element list as the first inventory
            // call, now in slot 1.
            FileContentInventory = ((FileContentInfo[])(results[1]));
            // AuthTicketUpdate again in slot 2.
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginVaultGetFileContentInventory2(string AuthTicket, string VaultName, string FileContentUuidGreaterThan, bool UnreferencedOnly, int MaxResults, System.AsyncCallback callback, object asyncState) {
            // The five arguments must match the blocking method in count and order, or the base
            // class pairs them with the wrong parameters.
            return this.BeginInvoke("VaultGetFileContentInventory2", new object[] {
                        AuthTicket,
                        VaultName,
                        FileContentUuidGreaterThan,
                        UnreferencedOnly,
                        MaxResults}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndVaultGetFileContentInventory2(System.IAsyncResult asyncResult, out FileContentInfo[] FileContentInventory, out string AuthTicketUpdate) {
            // EndInvoke returns the array laid out as in VaultGetFileContentInventory2.
            object[] results = this.EndInvoke(asyncResult);
            // Slot 1 cast to FileContentInfo[], as in the blocking form.
            FileContentInventory = ((FileContentInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void VaultGetFileContentInventory2Async(string AuthTicket, string VaultName, string FileContentUuidGreaterThan, bool UnreferencedOnly, int MaxResults) {
            // No userState; completions from overlapping calls cannot be told apart by token.
            this.VaultGetFileContentInventory2Async(AuthTicket, VaultName, FileContentUuidGreaterThan, UnreferencedOnly, MaxResults, null);
        }
        
        /// <remarks/>
        public void VaultGetFileContentInventory2Async(string AuthTicket, string VaultName, string FileContentUuidGreaterThan, bool UnreferencedOnly, int MaxResults, object userState) {
            // Caches the callback for this operation on first use.
            if ((this.VaultGetFileContentInventory2OperationCompleted == null)) {
                this.VaultGetFileContentInventory2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnVaultGetFileContentInventory2OperationCompleted);
            }
            // Starts the request and returns; OnVaultGetFileContentInventory2OperationCompleted
            // handles the outcome.
            this.InvokeAsync("VaultGetFileContentInventory2", new object[] {
                        AuthTicket,
                        VaultName,
                        FileContentUuidGreaterThan,
                        UnreferencedOnly,
                        MaxResults}, this.VaultGetFileContentInventory2OperationCompleted, userState);
        }
        
        /// <summary>
        /// Maps the completion data of the second inventory variant to its own args type.
        /// </summary>
        private void OnVaultGetFileContentInventory2OperationCompleted(object arg) {
            // Nothing is raised if no handler is attached.
            if ((this.VaultGetFileContentInventory2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the four completion values unchanged, with this proxy as sender.
                this.VaultGetFileContentInventory2Completed(this, new VaultGetFileContentInventory2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/VaultGetFileContents", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult VaultGetFileContents(string AuthTicket, string VaultName, FileContentFilterInfo FileContentFilter, int MaxResults, [System.Xml.Serialization.XmlElementAttribute("FileContentInventory")] out FileContentInfo[] FileContentInventory, out string AuthTicketUpdate) {
            // FileContentFilter is an object the serializer writes as a nested element; MaxResults
            // follows it as the last request element.
            object[] results = this.Invoke("VaultGetFileContents", new object[] {
                        AuthTicket,
                        VaultName,
                        FileContentFilter,
                        MaxResults});
            // The response reuses the FileContentInventory element name of the inventory calls,
            // collected into slot 1.
            FileContentInventory = ((FileContentInfo[])(results[1]));
            // Ticket update in slot 2.
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginVaultGetFileContents(string AuthTicket, string VaultName, FileContentFilterInfo FileContentFilter, int MaxResults, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of VaultGetFileContents; finish it with EndVaultGetFileContents.
            return this.BeginInvoke("VaultGetFileContents", new object[] {
                        AuthTicket,
                        VaultName,
                        FileContentFilter,
                        MaxResults}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndVaultGetFileContents(System.IAsyncResult asyncResult, out FileContentInfo[] FileContentInventory, out string AuthTicketUpdate) {
            // Blocks if needed until the call begun above completes, then returns the unpacked
            // array.
            object[] results = this.EndInvoke(asyncResult);
            // Slot 1 holds the FileContentInfo array, as in the blocking form.
            FileContentInventory = ((FileContentInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void VaultGetFileContentsAsync(string AuthTicket, string VaultName, FileContentFilterInfo FileContentFilter, int MaxResults) {
            // Hands off to the overload with a null userState.
            this.VaultGetFileContentsAsync(AuthTicket, VaultName, FileContentFilter, MaxResults, null);
        }
        
        /// <remarks/>
        public void VaultGetFileContentsAsync(string AuthTicket, string VaultName, FileContentFilterInfo FileContentFilter, int MaxResults, object userState) {
            // Reuses the cached delegate after the first call.
            if ((this.VaultGetFileContentsOperationCompleted == null)) {
                this.VaultGetFileContentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVaultGetFileContentsOperationCompleted);
            }
            // Sends the filter and limit in the same order as the blocking form.
            this.InvokeAsync("VaultGetFileContents", new object[] {
                        AuthTicket,
                        VaultName,
                        FileContentFilter,
                        MaxResults}, this.VaultGetFileContentsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for VaultGetFileContentsAsync.
        /// </summary>
        private void OnVaultGetFileContentsOperationCompleted(object arg) {
            // Exits quietly when no subscriber is attached.
            if ((this.VaultGetFileContentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the raw results in VaultGetFileContentsCompletedEventArgs and raises the
                // event.
                this.VaultGetFileContentsCompleted(this, new VaultGetFileContentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/VaultGetInfo", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult VaultGetInfo(string AuthTicket, string Id, out VaultInfo VaultInfo, out string AuthTicketUpdate) {
            // Sends the ticket and the vault Id.
            object[] results = this.Invoke("VaultGetInfo", new object[] {
                        AuthTicket,
                        Id});
            // A single VaultInfo, not an array, comes back in slot 1.
            VaultInfo = ((VaultInfo)(results[1]));
            // AuthTicketUpdate comes after the VaultInfo, in slot 2.
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginVaultGetInfo(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            // Begins VaultGetInfo; EndVaultGetInfo collects the result.
            return this.BeginInvoke("VaultGetInfo", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndVaultGetInfo(System.IAsyncResult asyncResult, out VaultInfo VaultInfo, out string AuthTicketUpdate) {
            // Same waiting and rethrow behaviour as every End method here.
            object[] results = this.EndInvoke(asyncResult);
            // Unpacks slot 1 into the VaultInfo out parameter.
            VaultInfo = ((VaultInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void VaultGetInfoAsync(string AuthTicket, string Id) {
            // Forwards with no userState.
            this.VaultGetInfoAsync(AuthTicket, Id, null);
        }
        
        /// <remarks/>
        public void VaultGetInfoAsync(string AuthTicket, string Id, object userState) {
            // Creates the completion delegate once and keeps it.
            if ((this.VaultGetInfoOperationCompleted == null)) {
                this.VaultGetInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVaultGetInfoOperationCompleted);
            }
            // Fires the request; the outcome reaches OnVaultGetInfoOperationCompleted.
            this.InvokeAsync("VaultGetInfo", new object[] {
                        AuthTicket,
                        Id}, this.VaultGetInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts completion data for VaultGetInfoCompleted subscribers.
        /// </summary>
        private void OnVaultGetInfoOperationCompleted(object arg) {
            // No subscriber means the result is discarded.
            if ((this.VaultGetInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises the event with the forwarded values.
                this.VaultGetInfoCompleted(this, new VaultGetInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/VaultGetList", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult VaultGetList(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute("VaultList")] out VaultInfo[] VaultList, out string AuthTicketUpdate) {
            // VaultGetList is the only vault call here whose request carries just the ticket.
            object[] results = this.Invoke("VaultGetList", new object[] {
                        AuthTicket});
            // Repeated VaultList elements, unwrapped because of the XmlElement attribute, become
            // the VaultInfo array in slot 1.
            VaultList = ((VaultInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginVaultGetList(string AuthTicket, System.AsyncCallback callback, object asyncState) {
            // The one-element argument array still has to match the blocking form.
            return this.BeginInvoke("VaultGetList", new object[] {
                        AuthTicket}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndVaultGetList(System.IAsyncResult asyncResult, out VaultInfo[] VaultList, out string AuthTicketUpdate) {
            // Returns the array with the same slot layout as VaultGetList.
            object[] results = this.EndInvoke(asyncResult);
            // Slot 1 is cast back to VaultInfo[].
            VaultList = ((VaultInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void VaultGetListAsync(string AuthTicket) {
            // Calls the main overload with a null userState.
            this.VaultGetListAsync(AuthTicket, null);
        }
        
        /// <remarks/>
        public void VaultGetListAsync(string AuthTicket, object userState) {
            // Lazy, one-time creation of the delegate for this operation.
            if ((this.VaultGetListOperationCompleted == null)) {
                this.VaultGetListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVaultGetListOperationCompleted);
            }
            // Starts the list request and returns immediately.
            this.InvokeAsync("VaultGetList", new object[] {
                        AuthTicket}, this.VaultGetListOperationCompleted, userState);
        }
        
        /// <summary>
        /// Routes the finished list call to VaultGetListCompleted.
        /// </summary>
        private void OnVaultGetListOperationCompleted(object arg) {
            // Nothing happens without a handler.
            if ((this.VaultGetListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes the raw completion values into VaultGetListCompletedEventArgs.
                this.VaultGetListCompleted(this, new VaultGetListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/VaultGetParameters", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult VaultGetParameters(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute("VaultParameters")] out VaultParameter[] VaultParameters, out string AuthTicketUpdate) {
            // Requests the parameters of the vault identified by Id.
            object[] results = this.Invoke("VaultGetParameters", new object[] {
                        AuthTicket,
                        Id});
            // Repeated VaultParameters elements become the VaultParameter array in slot 1.
            VaultParameters = ((VaultParameter[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginVaultGetParameters(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start; EndVaultGetParameters finishes it.
            return this.BeginInvoke("VaultGetParameters", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndVaultGetParameters(System.IAsyncResult asyncResult, out VaultParameter[] VaultParameters, out string AuthTicketUpdate) {
            // Waits for the call and returns its result array.
            object[] results = this.EndInvoke(asyncResult);
            // Same cast of slot 1 as in the blocking form.
            VaultParameters = ((VaultParameter[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void VaultGetParametersAsync(string AuthTicket, string Id) {
            // Null userState overload.
            this.VaultGetParametersAsync(AuthTicket, Id, null);
        }
        
        /// <remarks/>
        public void VaultGetParametersAsync(string AuthTicket, string Id, object userState) {
            // Caches the delegate for VaultGetParametersAsync.
            if ((this.VaultGetParametersOperationCompleted == null)) {
                this.VaultGetParametersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVaultGetParametersOperationCompleted);
            }
            // Request goes out; OnVaultGetParametersOperationCompleted receives the outcome.
            this.InvokeAsync("VaultGetParameters", new object[] {
                        AuthTicket,
                        Id}, this.VaultGetParametersOperationCompleted, userState);
        }
        
        /// <summary>
        /// Maps completion data to VaultGetParametersCompletedEventArgs.
        /// </summary>
        private void OnVaultGetParametersOperationCompleted(object arg) {
            // Skipped when no handler is attached.
            if ((this.VaultGetParametersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Event raised with this proxy as sender.
                this.VaultGetParametersCompleted(this, new VaultGetParametersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/VaultGetProtocolInfoByName", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult VaultGetProtocolInfoByName(string AuthTicket, string Name, out VaultProtocolInfo VaultProtocolInfo, out string AuthTicketUpdate) {
            // Looks up by Name rather than by Id, unlike VaultGetInfo.
            object[] results = this.Invoke("VaultGetProtocolInfoByName", new object[] {
                        AuthTicket,
                        Name});
            // A single VaultProtocolInfo object comes back in slot 1.
            VaultProtocolInfo = ((VaultProtocolInfo)(results[1]));
            // AuthTicketUpdate in slot 2.
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginVaultGetProtocolInfoByName(string AuthTicket, string Name, System.AsyncCallback callback, object asyncState) {
            // Begins the lookup without blocking.
            return this.BeginInvoke("VaultGetProtocolInfoByName", new object[] {
                        AuthTicket,
                        Name}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndVaultGetProtocolInfoByName(System.IAsyncResult asyncResult, out VaultProtocolInfo VaultProtocolInfo, out string AuthTicketUpdate) {
            // Collects the lookup result; faults are rethrown here.
            object[] results = this.EndInvoke(asyncResult);
            // Slot 1 is cast to VaultProtocolInfo as in the blocking form.
            VaultProtocolInfo = ((VaultProtocolInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void VaultGetProtocolInfoByNameAsync(string AuthTicket, string Name) {
            // Forwards with no userState.
            this.VaultGetProtocolInfoByNameAsync(AuthTicket, Name, null);
        }
        
        /// <remarks/>
        public void VaultGetProtocolInfoByNameAsync(string AuthTicket, string Name, object userState) {
            // One delegate per operation, created on first use.
            if ((this.VaultGetProtocolInfoByNameOperationCompleted == null)) {
                this.VaultGetProtocolInfoByNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVaultGetProtocolInfoByNameOperationCompleted);
            }
            // Starts the request and returns at once.
            this.InvokeAsync("VaultGetProtocolInfoByName", new object[] {
                        AuthTicket,
                        Name}, this.VaultGetProtocolInfoByNameOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the protocol info lookup.
        /// </summary>
        private void OnVaultGetProtocolInfoByNameOperationCompleted(object arg) {
            // No subscriber, no event.
            if ((this.VaultGetProtocolInfoByNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises VaultGetProtocolInfoByNameCompleted with the forwarded values.
                this.VaultGetProtocolInfoByNameCompleted(this, new VaultGetProtocolInfoByNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/VaultSetParameters", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult VaultSetParameters(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute("VaultParameters")] VaultParameter[] VaultParameters, out string AuthTicketUpdate) {
            // The VaultParameters array goes out as repeated VaultParameters elements, because of
            // the XmlElement attribute on this input parameter, the same shape VaultGetParameters
            // reads back.
            object[] results = this.Invoke("VaultSetParameters", new object[] {
                        AuthTicket,
                        Id,
                        VaultParameters});
            // Only the ticket update comes back, in slot 1.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginVaultSetParameters(string AuthTicket, string Id, VaultParameter[] VaultParameters, System.AsyncCallback callback, object asyncState) {
            // The array is passed by reference into the argument array and serialized when the
            // request is built.
            return this.BeginInvoke("VaultSetParameters", new object[] {
                        AuthTicket,
                        Id,
                        VaultParameters}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndVaultSetParameters(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            // Same two-slot layout as the blocking form.
            object[] results = this.EndInvoke(asyncResult);
            // AuthTicketUpdate from slot 1.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void VaultSetParametersAsync(string AuthTicket, string Id, VaultParameter[] VaultParameters) {
            // Calls the main overload with a null userState.
            this.VaultSetParametersAsync(AuthTicket, Id, VaultParameters, null);
        }
        
        /// <remarks/>
        public void VaultSetParametersAsync(string AuthTicket, string Id, VaultParameter[] VaultParameters, object userState) {
            // Creates and caches the delegate once.
            if ((this.VaultSetParametersOperationCompleted == null)) {
                this.VaultSetParametersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVaultSetParametersOperationCompleted);
            }
            // Sends ticket, Id and array in the blocking form's order.
            this.InvokeAsync("VaultSetParameters", new object[] {
                        AuthTicket,
                        Id,
                        VaultParameters}, this.VaultSetParametersOperationCompleted, userState);
        }
        
        /// <summary>
        /// Turns the completion data into VaultSetParametersCompletedEventArgs.
        /// </summary>
        private void OnVaultSetParametersOperationCompleted(object arg) {
            // Returns without effect if no one listens.
            if ((this.VaultSetParametersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards Results, Error, Cancelled and UserState unchanged.
                this.VaultSetParametersCompleted(this, new VaultSetParametersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/VaultUpdate", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult VaultUpdate(string AuthTicket, VaultInfo VaultInfo, out string AuthTicketUpdate) {
            // Sends a whole VaultInfo object, the same type VaultGetInfo returns, serialized as a
            // nested element.
            object[] results = this.Invoke("VaultUpdate", new object[] {
                        AuthTicket,
                        VaultInfo});
            // Only status and AuthTicketUpdate come back.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginVaultUpdate(string AuthTicket, VaultInfo VaultInfo, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start of the update.
            return this.BeginInvoke("VaultUpdate", new object[] {
                        AuthTicket,
                        VaultInfo}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndVaultUpdate(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            // Waits for the update and rethrows any fault.
            object[] results = this.EndInvoke(asyncResult);
            // Slot 1 holds AuthTicketUpdate.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void VaultUpdateAsync(string AuthTicket, VaultInfo VaultInfo) {
            // No userState given.
            this.VaultUpdateAsync(AuthTicket, VaultInfo, null);
        }
        
        /// <remarks/>
        public void VaultUpdateAsync(string AuthTicket, VaultInfo VaultInfo, object userState) {
            // Caches the update delegate on first use.
            if ((this.VaultUpdateOperationCompleted == null)) {
                this.VaultUpdateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVaultUpdateOperationCompleted);
            }
            // Starts the update request; the result goes to OnVaultUpdateOperationCompleted.
            this.InvokeAsync("VaultUpdate", new object[] {
                        AuthTicket,
                        VaultInfo}, this.VaultUpdateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for VaultUpdateAsync.
        /// </summary>
        private void OnVaultUpdateOperationCompleted(object arg) {
            // Nothing is raised without a handler.
            if ((this.VaultUpdateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises VaultUpdateCompleted with the forwarded values.
                this.VaultUpdateCompleted(this, new VaultUpdateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/Login", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult Login(string User, string Password, out string AuthTicket) {
            // Login is the only operation here that takes no AuthTicket; it sends User and
            // Password as the two request elements.
            object[] results = this.Invoke("Login", new object[] {
                        User,
                        Password});
            // Slot 1 fills the AuthTicket out parameter; Login has no AuthTicketUpdate slot.
            AuthTicket = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginLogin(string User, string Password, System.AsyncCallback callback, object asyncState) {
            // Same two arguments in the same order as the blocking Login.
            return this.BeginInvoke("Login", new object[] {
                        User,
                        Password}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndLogin(System.IAsyncResult asyncResult, out string AuthTicket) {
            // EndInvoke returns the two-slot array for the call begun by BeginLogin.
            object[] results = this.EndInvoke(asyncResult);
            // AuthTicket from slot 1, as in the blocking form.
            AuthTicket = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void LoginAsync(string User, string Password) {
            // Forwards with a null userState.
            this.LoginAsync(User, Password, null);
        }
        
        /// <remarks/>
        public void LoginAsync(string User, string Password, object userState) {
            // Creates the login delegate once and reuses it afterwards.
            if ((this.LoginOperationCompleted == null)) {
                this.LoginOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLoginOperationCompleted);
            }
            // Starts the login without waiting; OnLoginOperationCompleted receives the outcome.
            this.InvokeAsync("Login", new object[] {
                        User,
                        Password}, this.LoginOperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts completion data for LoginCompleted subscribers.
        /// </summary>
        private void OnLoginOperationCompleted(object arg) {
            // Skipped when no handler is attached.
            if ((this.LoginCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises LoginCompleted with this proxy as sender and the forwarded values.
                this.LoginCompleted(this, new LoginCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/AttrDefChangeAttrType", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult AttrDefChangeAttrType(string AuthTicket, string AttrDefId, string AttrTypeId, out string AuthTicketUpdate) {
            // AttrTypeId follows AttrDefId; the order must match the signature because Invoke maps
            // array positions to the parameters of the named method.
            object[] results = this.Invoke("AttrDefChangeAttrType", new object[] {
                        AuthTicket,
                        AttrDefId,
                        AttrTypeId});
            // Only AuthTicketUpdate comes back, in slot 1.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAttrDefChangeAttrType(string AuthTicket, string AttrDefId, string AttrTypeId, System.AsyncCallback callback, object asyncState) {
            // Starts the same call without blocking; EndInvoke on the returned IAsyncResult yields
            // the status in slot 0 and AuthTicketUpdate in slot 1.
            return this.BeginInvoke("AttrDefChangeAttrType", new object[] {
                        AuthTicket,
                        AttrDefId,
                        AttrTypeId}, callback, asyncState);
        }
    }
}
