/*
 * Client-side SOAP proxy calls for folder operations: reading a folder and its relatives, listing
 * keys and objects, importing XML data, and moving folders. Each remote operation appears in up to
 * three forms: a blocking call, a Begin/End pair and an event-based Async call. All of them feed
 * the base SoapHttpClientProtocol with the operation name and an object[] of arguments in
 * signature order. Replies come back as an object[] with the ServiceResult in slot 0, then the out
 * values in declared order, with AuthTicketUpdate last. Large imports go either in one request or
 * as Start, Continue and Finish calls that share an UploadId.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService {
    public partial class StudioServiceWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// EndInvoke blocks until the reply for this IAsyncResult arrives and rethrows any
        /// transport error or SOAP fault, so the out parameters are set only when the call
        /// succeeded. The reply is read by position: 0 is the ServiceResult, 1 the folder, 2 the
        /// parent folder, 3 the child list and 4 the updated ticket, following the out-parameter
        /// order of the operation's declared signature.
        /// </summary>
        public ServiceResult EndFolderGetDetails(System.IAsyncResult asyncResult, out FolderInfoEx FolderInfo, out FolderInfoEx ParentFolderInfo, out FolderInfoEx[] ChildFolderList, out string AuthTicketUpdate) {
            // The asyncResult must come from the Begin call of this same operation, because the
            // five-slot layout unpacked below belongs to FolderGetDetails.
            object[] results = this.EndInvoke(asyncResult);
            FolderInfo = ((FolderInfoEx)(results[1]));
            ParentFolderInfo = ((FolderInfoEx)(results[2]));
            // The child array reaches the caller exactly as deserialized, with no count check or
            // filtering.
            ChildFolderList = ((FolderInfoEx[])(results[3]));
            // The refreshed ticket is only returned to the caller and nothing in this class stores
            // it, so the caller must keep it and choose what to send as AuthTicket next time.
            AuthTicketUpdate = ((string)(results[4]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Passes null as userState, so a FolderGetDetailsCompleted handler sees null in UserState
        /// and cannot tell apart several calls started through this overload.
        /// </summary>
        public void FolderGetDetailsAsync(string AuthTicket, string Id) {
            this.FolderGetDetailsAsync(AuthTicket, Id, null);
        }
        
        /// <summary>
        /// Returns at once and reports through the FolderGetDetailsCompleted event instead of a
        /// return value. userState is carried unchanged into the event args so a handler can match
        /// replies to requests.
        /// </summary>
        public void FolderGetDetailsAsync(string AuthTicket, string Id, object userState) {
            // The completion delegate is built on first use and stored in the field, so every
            // later Async call for this operation reuses one SendOrPostCallback instead of
            // allocating a new one.
            if ((this.FolderGetDetailsOperationCompleted == null)) {
                this.FolderGetDetailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFolderGetDetailsOperationCompleted);
            }
            // InvokeAsync captures the caller's synchronization context and later posts the
            // completion through the cached delegate, so a caller on a UI thread gets the event
            // back on that thread.
            this.InvokeAsync("FolderGetDetails", new object[] {
                        AuthTicket,
                        Id}, this.FolderGetDetailsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs through the captured context once the async call ends, whether it succeeded, failed
        /// or was cancelled. arg carries the base class's InvokeCompletedEventArgs, which is why it
        /// is cast without a check.
        /// </summary>
        private void OnFolderGetDetailsOperationCompleted(object arg) {
            // With no subscriber the outcome is dropped, including any Error, so a failed async
            // call with no handler leaves no trace.
            if ((this.FolderGetDetailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results is the raw object[] in the same layout EndFolderGetDetails reads. It is
                // passed on with Error, Cancelled and UserState without being inspected, and the
                // typed args class exposes the slots.
                this.FolderGetDetailsCompleted(this, new FolderGetDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Document/literal wrapped binding: the request body is one element named after the
        /// operation, with a child element for each argument in signature order, and the first
        /// string is sent as the SOAPAction header. Editing any of these strings changes what the
        /// service receives.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FolderGetInfo", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FolderGetInfo(string AuthTicket, string Id, out FolderInfoEx FolderInfo, out string AuthTicketUpdate) {
            // The operation name must equal this method's .NET name, because the base class finds
            // the serialization metadata (this attribute, parameter names and types) by that name.
            // The argument array must list values in that signature's parameter order.
            object[] results = this.Invoke("FolderGetInfo", new object[] {
                        AuthTicket,
                        Id});
            // Slot 1 is the folder record and slot 2 the updated ticket. Invoke throws on a SOAP
            // fault, so these lines run only after a reply has been deserialized.
            FolderInfo = ((FolderInfoEx)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Reuses the metadata of the synchronous FolderGetInfo, found by the same name string, so
        /// the Begin/End pair needs no attribute of its own. The callback, if given, runs on a pool
        /// thread rather than the caller's context.
        /// </summary>
        public System.IAsyncResult BeginFolderGetInfo(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FolderGetInfo", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <summary>
        /// Pair this only with the IAsyncResult from BeginFolderGetInfo, since the three-slot
        /// layout read below is that operation's. EndInvoke blocks if the reply has not arrived
        /// yet.
        /// </summary>
        public ServiceResult EndFolderGetInfo(System.IAsyncResult asyncResult, out FolderInfoEx FolderInfo, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            FolderInfo = ((FolderInfoEx)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts the event-based call with a null userState.
        /// </summary>
        public void FolderGetInfoAsync(string AuthTicket, string Id) {
            this.FolderGetInfoAsync(AuthTicket, Id, null);
        }
        
        /// <summary>
        /// Caches the completion delegate on first use, then hands the two arguments to InvokeAsync
        /// under the FolderGetInfo name.
        /// </summary>
        public void FolderGetInfoAsync(string AuthTicket, string Id, object userState) {
            if ((this.FolderGetInfoOperationCompleted == null)) {
                this.FolderGetInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFolderGetInfoOperationCompleted);
            }
            // The argument order AuthTicket, Id must stay aligned with the synchronous
            // FolderGetInfo signature, because the serializer maps values by position.
            this.InvokeAsync("FolderGetInfo", new object[] {
                        AuthTicket,
                        Id}, this.FolderGetInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the base args into FolderGetInfoCompletedEventArgs, and does nothing when no
        /// handler is subscribed.
        /// </summary>
        private void OnFolderGetInfoOperationCompleted(object arg) {
            if ((this.FolderGetInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FolderGetInfoCompleted(this, new FolderGetInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same reply shape as FolderGetInfo (ServiceResult, FolderInfo, ticket), but the folder is
        /// chosen by Key rather than Id. Key is sent as the second child element of the wrapper.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FolderGetInfoByKey", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FolderGetInfoByKey(string AuthTicket, string Key, out FolderInfoEx FolderInfo, out string AuthTicketUpdate) {
            // Key is not checked here; whatever value is passed, including null or empty, goes to
            // the serializer unchanged, and any rejection comes from the service.
            object[] results = this.Invoke("FolderGetInfoByKey", new object[] {
                        AuthTicket,
                        Key});
            // Slot 1 holds the folder found by key, and slot 2 the updated ticket.
            FolderInfo = ((FolderInfoEx)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts FolderGetInfoByKey asynchronously and returns the IAsyncResult that
        /// EndFolderGetInfoByKey needs.
        /// </summary>
        public System.IAsyncResult BeginFolderGetInfoByKey(string AuthTicket, string Key, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FolderGetInfoByKey", new object[] {
                        AuthTicket,
                        Key}, callback, asyncState);
        }
        
        /// <summary>
        /// Unpacks the same three-slot reply as the synchronous method; calling it before the
        /// operation ends blocks the current thread.
        /// </summary>
        public ServiceResult EndFolderGetInfoByKey(System.IAsyncResult asyncResult, out FolderInfoEx FolderInfo, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            FolderInfo = ((FolderInfoEx)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts FolderGetInfoByKey with no userState, so the event args report null as UserState.
        /// </summary>
        public void FolderGetInfoByKeyAsync(string AuthTicket, string Key) {
            this.FolderGetInfoByKeyAsync(AuthTicket, Key, null);
        }
        
        /// <summary>
        /// Builds and caches FolderGetInfoByKeyOperationCompleted once, then queues the request
        /// under the FolderGetInfoByKey name.
        /// </summary>
        public void FolderGetInfoByKeyAsync(string AuthTicket, string Key, object userState) {
            if ((this.FolderGetInfoByKeyOperationCompleted == null)) {
                this.FolderGetInfoByKeyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFolderGetInfoByKeyOperationCompleted);
            }
            this.InvokeAsync("FolderGetInfoByKey", new object[] {
                        AuthTicket,
                        Key}, this.FolderGetInfoByKeyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises FolderGetInfoByKeyCompleted only when someone listens; otherwise the result and
        /// any error are discarded.
        /// </summary>
        private void OnFolderGetInfoByKeyOperationCompleted(object arg) {
            if ((this.FolderGetInfoByKeyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FolderGetInfoByKeyCompleted(this, new FolderGetInfoByKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// XmlElementAttribute("KeyList") on the out array turns each KeyList element in the
        /// response into one array item, with no container element around the list.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FolderGetKeyList", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FolderGetKeyList(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute("KeyList")] out string[] KeyList, out string AuthTicketUpdate) {
            // Sends a folder Id and asks for its key strings; only these two inputs go out.
            object[] results = this.Invoke("FolderGetKeyList", new object[] {
                        AuthTicket,
                        Id});
            // The string array comes back exactly as the serializer built it, and this method
            // checks neither its length nor its contents.
            KeyList = ((string[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Hand the returned IAsyncResult to EndFolderGetKeyList.
        /// </summary>
        public System.IAsyncResult BeginFolderGetKeyList(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FolderGetKeyList", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <summary>
        /// Reads the KeyList array from slot 1 and the ticket from slot 2, the same positions the
        /// synchronous method uses.
        /// </summary>
        public ServiceResult EndFolderGetKeyList(System.IAsyncResult asyncResult, out string[] KeyList, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            KeyList = ((string[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Overload of the event-based FolderGetKeyList call that passes no userState.
        /// </summary>
        public void FolderGetKeyListAsync(string AuthTicket, string Id) {
            this.FolderGetKeyListAsync(AuthTicket, Id, null);
        }
        
        /// <summary>
        /// Creates the FolderGetKeyList completion delegate on first use, then starts the call; the
        /// result arrives through FolderGetKeyListCompleted.
        /// </summary>
        public void FolderGetKeyListAsync(string AuthTicket, string Id, object userState) {
            if ((this.FolderGetKeyListOperationCompleted == null)) {
                this.FolderGetKeyListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFolderGetKeyListOperationCompleted);
            }
            this.InvokeAsync("FolderGetKeyList", new object[] {
                        AuthTicket,
                        Id}, this.FolderGetKeyListOperationCompleted, userState);
        }
        
        /// <summary>
        /// Turns the base completion args into FolderGetKeyListCompletedEventArgs and raises the
        /// event when a handler exists.
        /// </summary>
        private void OnFolderGetKeyListOperationCompleted(object arg) {
            if ((this.FolderGetKeyListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FolderGetKeyListCompleted(this, new FolderGetKeyListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// KeyPattern is forwarded as an opaque string with no pattern syntax, escaping or
        /// validation applied here, so the matching rules belong to the service. Each
        /// FolderInfoList element in the reply becomes one array entry.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FolderGetListByKeyPattern", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FolderGetListByKeyPattern(string AuthTicket, string KeyPattern, [System.Xml.Serialization.XmlElementAttribute("FolderInfoList")] out FolderInfoEx[] FolderInfoList, out string AuthTicketUpdate) {
            // Two inputs, the ticket and the pattern, in signature order.
            object[] results = this.Invoke("FolderGetListByKeyPattern", new object[] {
                        AuthTicket,
                        KeyPattern});
            // Slot 1 is the list of matching folders; its size is whatever the service sent, and
            // the proxy sets no limit.
            FolderInfoList = ((FolderInfoEx[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts the pattern lookup asynchronously; pass the result to
        /// EndFolderGetListByKeyPattern.
        /// </summary>
        public System.IAsyncResult BeginFolderGetListByKeyPattern(string AuthTicket, string KeyPattern, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FolderGetListByKeyPattern", new object[] {
                        AuthTicket,
                        KeyPattern}, callback, asyncState);
        }
        
        /// <summary>
        /// Reads the same slots as the synchronous FolderGetListByKeyPattern: the list in 1 and the
        /// ticket in 2.
        /// </summary>
        public ServiceResult EndFolderGetListByKeyPattern(System.IAsyncResult asyncResult, out FolderInfoEx[] FolderInfoList, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            FolderInfoList = ((FolderInfoEx[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts the pattern lookup with a null userState.
        /// </summary>
        public void FolderGetListByKeyPatternAsync(string AuthTicket, string KeyPattern) {
            this.FolderGetListByKeyPatternAsync(AuthTicket, KeyPattern, null);
        }
        
        /// <summary>
        /// Caches the completion callback for this operation on first use and sends KeyPattern
        /// through InvokeAsync.
        /// </summary>
        public void FolderGetListByKeyPatternAsync(string AuthTicket, string KeyPattern, object userState) {
            if ((this.FolderGetListByKeyPatternOperationCompleted == null)) {
                this.FolderGetListByKeyPatternOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFolderGetListByKeyPatternOperationCompleted);
            }
            this.InvokeAsync("FolderGetListByKeyPattern", new object[] {
                        AuthTicket,
                        KeyPattern}, this.FolderGetListByKeyPatternOperationCompleted, userState);
        }
        
        /// <summary>
        /// Relays completion to FolderGetListByKeyPatternCompleted if it has a subscriber.
        /// </summary>
        private void OnFolderGetListByKeyPatternOperationCompleted(object arg) {
            if ((this.FolderGetListByKeyPatternCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FolderGetListByKeyPatternCompleted(this, new FolderGetListByKeyPatternCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns the objects of folder Id as ObjectInfoEx entries, one for each ObjectList
        /// element in the reply. FolderGetSomeObjects below is the same call with a MaxCount
        /// argument added.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FolderGetObjects", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FolderGetObjects(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute("ObjectList")] out ObjectInfoEx[] ObjectList, out string AuthTicketUpdate) {
            object[] results = this.Invoke("FolderGetObjects", new object[] {
                        AuthTicket,
                        Id});
            // Slot 1 carries the object array and slot 2 the ticket.
            ObjectList = ((ObjectInfoEx[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts FolderGetObjects asynchronously; pass the result to EndFolderGetObjects.
        /// </summary>
        public System.IAsyncResult BeginFolderGetObjects(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FolderGetObjects", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes FolderGetObjects; it blocks until the reply is in and rethrows any fault.
        /// </summary>
        public ServiceResult EndFolderGetObjects(System.IAsyncResult asyncResult, out ObjectInfoEx[] ObjectList, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            ObjectList = ((ObjectInfoEx[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts the event-based FolderGetObjects call without a userState.
        /// </summary>
        public void FolderGetObjectsAsync(string AuthTicket, string Id) {
            this.FolderGetObjectsAsync(AuthTicket, Id, null);
        }
        
        /// <summary>
        /// Creates the FolderGetObjects completion delegate once and reuses it for every later call
        /// on this instance.
        /// </summary>
        public void FolderGetObjectsAsync(string AuthTicket, string Id, object userState) {
            if ((this.FolderGetObjectsOperationCompleted == null)) {
                this.FolderGetObjectsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFolderGetObjectsOperationCompleted);
            }
            this.InvokeAsync("FolderGetObjects", new object[] {
                        AuthTicket,
                        Id}, this.FolderGetObjectsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises FolderGetObjectsCompleted with the raw results when a handler is attached.
        /// </summary>
        private void OnFolderGetObjectsOperationCompleted(object arg) {
            if ((this.FolderGetObjectsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FolderGetObjectsCompleted(this, new FolderGetObjectsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// MaxCount is serialized as an int element, the third child after AuthTicket and Id, and
        /// is not checked here. Zero, negative or very large values reach the service as given, and
        /// the service decides how it limits the list.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FolderGetSomeObjects", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FolderGetSomeObjects(string AuthTicket, string Id, int MaxCount, [System.Xml.Serialization.XmlElementAttribute("ObjectList")] out ObjectInfoEx[] ObjectList, out string AuthTicketUpdate) {
            // Three arguments go out, and the order AuthTicket, Id, MaxCount must match this
            // method's parameter order.
            object[] results = this.Invoke("FolderGetSomeObjects", new object[] {
                        AuthTicket,
                        Id,
                        MaxCount});
            // The proxy does not compare the returned array's length with MaxCount.
            ObjectList = ((ObjectInfoEx[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts FolderGetSomeObjects asynchronously; MaxCount travels in the same third slot as
        /// in the synchronous call.
        /// </summary>
        public System.IAsyncResult BeginFolderGetSomeObjects(string AuthTicket, string Id, int MaxCount, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FolderGetSomeObjects", new object[] {
                        AuthTicket,
                        Id,
                        MaxCount}, callback, asyncState);
        }
        
        /// <summary>
        /// The reply layout is the same as FolderGetObjects: objects in slot 1 and the ticket in
        /// slot 2.
        /// </summary>
        public ServiceResult EndFolderGetSomeObjects(System.IAsyncResult asyncResult, out ObjectInfoEx[] ObjectList, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            ObjectList = ((ObjectInfoEx[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts FolderGetSomeObjects with a null userState.
        /// </summary>
        public void FolderGetSomeObjectsAsync(string AuthTicket, string Id, int MaxCount) {
            this.FolderGetSomeObjectsAsync(AuthTicket, Id, MaxCount, null);
        }
        
        /// <summary>
        /// Caches the completion delegate, then queues the three-argument request.
        /// </summary>
        public void FolderGetSomeObjectsAsync(string AuthTicket, string Id, int MaxCount, object userState) {
            if ((this.FolderGetSomeObjectsOperationCompleted == null)) {
                this.FolderGetSomeObjectsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFolderGetSomeObjectsOperationCompleted);
            }
            this.InvokeAsync("FolderGetSomeObjects", new object[] {
                        AuthTicket,
                        Id,
                        MaxCount}, this.FolderGetSomeObjectsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Relays completion to FolderGetSomeObjectsCompleted if anyone is listening.
        /// </summary>
        private void OnFolderGetSomeObjectsOperationCompleted(object arg) {
            if ((this.FolderGetSomeObjectsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FolderGetSomeObjectsCompleted(this, new FolderGetSomeObjectsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends the whole import in a single request. DataType base64Binary encodes XmlContent as
        /// base64, which grows it by a third: 3 bytes become 4 characters, so 30,000,000 bytes go
        /// over the wire as 40,000,000 characters. ImportUuids2Uuids is an unwrapped element list,
        /// so a null array and an empty one produce the same message.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FolderImportDataXml", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FolderImportDataXml(string AuthTicket, string Id, string VaultName, bool KeysIncluded, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] XmlContent, [System.Xml.Serialization.XmlElementAttribute("ImportUuids2Uuids")] KeyValuePair_String_String[] ImportUuids2Uuids, out string AuthTicketUpdate) {
            // Six arguments in signature order; KeysIncluded is sent as an XML boolean.
            object[] results = this.Invoke("FolderImportDataXml", new object[] {
                        AuthTicket,
                        Id,
                        VaultName,
                        KeysIncluded,
                        XmlContent,
                        ImportUuids2Uuids});
            // This reply has only two slots: 0 is the ServiceResult and 1 the updated ticket, so
            // the import returns no data of its own.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts the single-request import asynchronously, taking the same six values in the same
        /// order.
        /// </summary>
        public System.IAsyncResult BeginFolderImportDataXml(string AuthTicket, string Id, string VaultName, bool KeysIncluded, byte[] XmlContent, KeyValuePair_String_String[] ImportUuids2Uuids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FolderImportDataXml", new object[] {
                        AuthTicket,
                        Id,
                        VaultName,
                        KeysIncluded,
                        XmlContent,
                        ImportUuids2Uuids}, callback, asyncState);
        }
        
        /// <summary>
        /// Reads the same two-slot reply as FolderImportDataXml.
        /// </summary>
        public ServiceResult EndFolderImportDataXml(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts the single-request import with a null userState.
        /// </summary>
        public void FolderImportDataXmlAsync(string AuthTicket, string Id, string VaultName, bool KeysIncluded, byte[] XmlContent, KeyValuePair_String_String[] ImportUuids2Uuids) {
            this.FolderImportDataXmlAsync(AuthTicket, Id, VaultName, KeysIncluded, XmlContent, ImportUuids2Uuids, null);
        }
        
        /// <summary>
        /// Caches the import completion delegate and queues the six-argument request; the outcome
        /// arrives through FolderImportDataXmlCompleted.
        /// </summary>
        public void FolderImportDataXmlAsync(string AuthTicket, string Id, string VaultName, bool KeysIncluded, byte[] XmlContent, KeyValuePair_String_String[] ImportUuids2Uuids, object userState) {
            if ((this.FolderImportDataXmlOperationCompleted == null)) {
                this.FolderImportDataXmlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFolderImportDataXmlOperationCompleted);
            }
            this.InvokeAsync("FolderImportDataXml", new object[] {
                        AuthTicket,
                        Id,
                        VaultName,
                        KeysIncluded,
                        XmlContent,
                        ImportUuids2Uuids}, this.FolderImportDataXmlOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the import outcome to FolderImportDataXmlCompleted when it has a subscriber;
        /// with no handler a failed import is reported nowhere.
        /// </summary>
        private void OnFolderImportDataXmlOperationCompleted(object arg) {
            if ((this.FolderImportDataXmlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FolderImportDataXmlCompleted(this, new FolderImportDataXmlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends one part of a chunked import under the UploadId returned by
        /// FolderImportDataXmlContentPartStart. SequenceNumber and Content go out unchecked, so
        /// numbering, gaps and repeats are left to the service. Content is base64-encoded like
        /// XmlContent: a 1,048,576-byte part becomes 1,398,104 characters (349,526 groups of 4).
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FolderImportDataXmlContentPartContinue", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FolderImportDataXmlContentPartContinue(string AuthTicket, string Id, string UploadId, int SequenceNumber, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] Content, out string AuthTicketUpdate) {
            // Five arguments: ticket, folder Id, UploadId, SequenceNumber and Content, in that
            // order.
            object[] results = this.Invoke("FolderImportDataXmlContentPartContinue", new object[] {
                        AuthTicket,
                        Id,
                        UploadId,
                        SequenceNumber,
                        Content});
            // The reply holds only the ServiceResult and the ticket; no per-part acknowledgement
            // value comes back.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts sending one part asynchronously. This class does not order concurrent part
        /// uploads, so SequenceNumber is the only ordering information sent.
        /// </summary>
        public System.IAsyncResult BeginFolderImportDataXmlContentPartContinue(string AuthTicket, string Id, string UploadId, int SequenceNumber, byte[] Content, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FolderImportDataXmlContentPartContinue", new object[] {
                        AuthTicket,
                        Id,
                        UploadId,
                        SequenceNumber,
                        Content}, callback, asyncState);
        }
        
        /// <summary>
        /// Reads the same two-slot reply as the synchronous part call.
        /// </summary>
        public ServiceResult EndFolderImportDataXmlContentPartContinue(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Sends one part through the event-based pattern with a null userState, so a handler
        /// cannot tell from UserState which part finished.
        /// </summary>
        public void FolderImportDataXmlContentPartContinueAsync(string AuthTicket, string Id, string UploadId, int SequenceNumber, byte[] Content) {
            this.FolderImportDataXmlContentPartContinueAsync(AuthTicket, Id, UploadId, SequenceNumber, Content, null);
        }
        
        /// <summary>
        /// Caches the part-continue completion delegate and queues the five-argument request.
        /// </summary>
        public void FolderImportDataXmlContentPartContinueAsync(string AuthTicket, string Id, string UploadId, int SequenceNumber, byte[] Content, object userState) {
            if ((this.FolderImportDataXmlContentPartContinueOperationCompleted == null)) {
                this.FolderImportDataXmlContentPartContinueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFolderImportDataXmlContentPartContinueOperationCompleted);
            }
            this.InvokeAsync("FolderImportDataXmlContentPartContinue", new object[] {
                        AuthTicket,
                        Id,
                        UploadId,
                        SequenceNumber,
                        Content}, this.FolderImportDataXmlContentPartContinueOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises FolderImportDataXmlContentPartContinueCompleted when it has a subscriber;
        /// otherwise a failed part goes unnoticed.
        /// </summary>
        private void OnFolderImportDataXmlContentPartContinueOperationCompleted(object arg) {
            if ((this.FolderImportDataXmlContentPartContinueCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FolderImportDataXmlContentPartContinueCompleted(this, new FolderImportDataXmlContentPartContinueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Closes a chunked import. It names the UploadId and NumberOfParts and carries the
        /// VaultName, KeysIncluded and ImportUuids2Uuids settings that the single-request
        /// FolderImportDataXml sends with its content, while the content itself went through the
        /// Continue calls.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FolderImportDataXmlContentPartFinish", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FolderImportDataXmlContentPartFinish(string AuthTicket, string Id, string VaultName, bool KeysIncluded, string UploadId, int NumberOfParts, [System.Xml.Serialization.XmlElementAttribute("ImportUuids2Uuids")] KeyValuePair_String_String[] ImportUuids2Uuids, out string AuthTicketUpdate) {
            // Seven arguments in signature order; NumberOfParts is not compared here with the
            // number of parts actually sent.
            object[] results = this.Invoke("FolderImportDataXmlContentPartFinish", new object[] {
                        AuthTicket,
                        Id,
                        VaultName,
                        KeysIncluded,
                        UploadId,
                        NumberOfParts,
                        ImportUuids2Uuids});
            // The reply has the ServiceResult in slot 0 and the updated ticket in slot 1.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts the finishing call asynchronously, taking the same seven values.
        /// </summary>
        public System.IAsyncResult BeginFolderImportDataXmlContentPartFinish(string AuthTicket, string Id, string VaultName, bool KeysIncluded, string UploadId, int NumberOfParts, KeyValuePair_String_String[] ImportUuids2Uuids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FolderImportDataXmlContentPartFinish", new object[] {
                        AuthTicket,
                        Id,
                        VaultName,
                        KeysIncluded,
                        UploadId,
                        NumberOfParts,
                        ImportUuids2Uuids}, callback, asyncState);
        }
        
        /// <summary>
        /// Reads the same two-slot reply as the synchronous finish.
        /// </summary>
        public ServiceResult EndFolderImportDataXmlContentPartFinish(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Finishes the chunked import with a null userState.
        /// </summary>
        public void FolderImportDataXmlContentPartFinishAsync(string AuthTicket, string Id, string VaultName, bool KeysIncluded, string UploadId, int NumberOfParts, KeyValuePair_String_String[] ImportUuids2Uuids) {
            this.FolderImportDataXmlContentPartFinishAsync(AuthTicket, Id, VaultName, KeysIncluded, UploadId, NumberOfParts, ImportUuids2Uuids, null);
        }
        
        /// <summary>
        /// Caches the finish completion delegate and queues the seven-argument request.
        /// </summary>
        public void FolderImportDataXmlContentPartFinishAsync(string AuthTicket, string Id, string VaultName, bool KeysIncluded, string UploadId, int NumberOfParts, KeyValuePair_String_String[] ImportUuids2Uuids, object userState) {
            if ((this.FolderImportDataXmlContentPartFinishOperationCompleted == null)) {
                this.FolderImportDataXmlContentPartFinishOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFolderImportDataXmlContentPartFinishOperationCompleted);
            }
            this.InvokeAsync("FolderImportDataXmlContentPartFinish", new object[] {
                        AuthTicket,
                        Id,
                        VaultName,
                        KeysIncluded,
                        UploadId,
                        NumberOfParts,
                        ImportUuids2Uuids}, this.FolderImportDataXmlContentPartFinishOperationCompleted, userState);
        }
        
        /// <summary>
        /// Relays the finish outcome to FolderImportDataXmlContentPartFinishCompleted if a handler
        /// exists.
        /// </summary>
        private void OnFolderImportDataXmlContentPartFinishOperationCompleted(object arg) {
            if ((this.FolderImportDataXmlContentPartFinishCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FolderImportDataXmlContentPartFinishCompleted(this, new FolderImportDataXmlContentPartFinishCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Opens a chunked import for folder Id and returns UploadId in reply slot 1. The Continue
        /// and Finish calls take that value, so Start must complete before they have an id to use.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FolderImportDataXmlContentPartStart", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FolderImportDataXmlContentPartStart(string AuthTicket, string Id, out string UploadId, out string AuthTicketUpdate) {
            // Only the ticket and folder Id are sent; the vault and key settings come later with
            // the finishing call.
            object[] results = this.Invoke("FolderImportDataXmlContentPartStart", new object[] {
                        AuthTicket,
                        Id});
            // The UploadId is the handle for every later part of this import, and the proxy does
            // not keep it, so the caller must hold it.
            UploadId = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts the Start call asynchronously; EndFolderImportDataXmlContentPartStart reads the
        /// UploadId later.
        /// </summary>
        public System.IAsyncResult BeginFolderImportDataXmlContentPartStart(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FolderImportDataXmlContentPartStart", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <summary>
        /// Slot 1 is the UploadId and slot 2 the updated ticket, the same as in the synchronous
        /// Start.
        /// </summary>
        public ServiceResult EndFolderImportDataXmlContentPartStart(System.IAsyncResult asyncResult, out string UploadId, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            UploadId = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts a chunked import with a null userState.
        /// </summary>
        public void FolderImportDataXmlContentPartStartAsync(string AuthTicket, string Id) {
            this.FolderImportDataXmlContentPartStartAsync(AuthTicket, Id, null);
        }
        
        /// <summary>
        /// Caches the start completion delegate, then queues the two-argument request; the UploadId
        /// arrives in FolderImportDataXmlContentPartStartCompleted.
        /// </summary>
        public void FolderImportDataXmlContentPartStartAsync(string AuthTicket, string Id, object userState) {
            if ((this.FolderImportDataXmlContentPartStartOperationCompleted == null)) {
                this.FolderImportDataXmlContentPartStartOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFolderImportDataXmlContentPartStartOperationCompleted);
            }
            this.InvokeAsync("FolderImportDataXmlContentPartStart", new object[] {
                        AuthTicket,
                        Id}, this.FolderImportDataXmlContentPartStartOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises FolderImportDataXmlContentPartStartCompleted if it has a subscriber; without a
        /// handler the new UploadId is lost.
        /// </summary>
        private void OnFolderImportDataXmlContentPartStartOperationCompleted(object arg) {
            if ((this.FolderImportDataXmlContentPartStartCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FolderImportDataXmlContentPartStartCompleted(this, new FolderImportDataXmlContentPartStartCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Moves folder Id under ParentFolderId. Both ids travel as plain strings, and the reply
        /// carries only the ServiceResult and the updated ticket.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FolderMoveTo", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FolderMoveTo(string AuthTicket, string Id, string ParentFolderId, out string AuthTicketUpdate) {
            // Three arguments in order: the ticket, the folder to move and its new parent.
            object[] results = this.Invoke("FolderMoveTo", new object[] {
                        AuthTicket,
                        Id,
                        ParentFolderId});
            // No data about the moved folder comes back; slot 1 is just the ticket.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts FolderMoveTo asynchronously with the same three values.
        /// </summary>
        public System.IAsyncResult BeginFolderMoveTo(string AuthTicket, string Id, string ParentFolderId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FolderMoveTo", new object[] {
                        AuthTicket,
                        Id,
                        ParentFolderId}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes FolderMoveTo; the two-slot layout matches the synchronous call.
        /// </summary>
        public ServiceResult EndFolderMoveTo(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts FolderMoveTo with a null userState.
        /// </summary>
        public void FolderMoveToAsync(string AuthTicket, string Id, string ParentFolderId) {
            this.FolderMoveToAsync(AuthTicket, Id, ParentFolderId, null);
        }
        
        /// <summary>
        /// Creates the FolderMoveTo completion delegate on first use and reuses it afterwards.
        /// </summary>
        public void FolderMoveToAsync(string AuthTicket, string Id, string ParentFolderId, object userState) {
            if ((this.FolderMoveToOperationCompleted == null)) {
                this.FolderMoveToOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFolderMoveToOperationCompleted);
            }
            // Queues the move through InvokeAsync; its completion is posted to the captured
            // context through FolderMoveToOperationCompleted.
            this.InvokeAsync("FolderMoveTo", new object[] {
                        AuthTicket,
                        Id,
                        ParentFolderId}, this.FolderMoveToOperationCompleted, userState);
        }
    }
}
