/*
 * Client-side SOAP calls for working with remote objects: looking them up by key, listing keys,
 * reading and setting attribute and table values, reading and changing locks and relationships,
 * moving and updating. Operations are offered as a blocking method, a Begin/End pair and
 * event-based Async overloads, and all of them pass the operation name and an ordered argument
 * array to the base class's Invoke, BeginInvoke/EndInvoke or InvokeAsync. Replies come back as an
 * object array: slot 0 is the ServiceResult, and the later slots are the out values in declaration
 * order, ending with AuthTicketUpdate. The event-based path relies on per-operation
 * SendOrPostCallback fields that are created on first use and shared by all later calls. Those
 * callbacks route each completion through a private handler that raises the matching Completed
 * event with typed event args.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Xml.Serialization;

    public partial class StudioServiceWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Starts ObjectGetInfo without blocking the caller. The reply is not returned here; it
        /// arrives later through the ObjectGetInfoCompleted event. The userState object is handed
        /// back unchanged in the event args, so a caller with several requests in flight can match
        /// each completion to its request. It is also the token that the base class's CancelAsync
        /// uses to identify the call.
        /// </summary>
        public void ObjectGetInfoAsync(string AuthTicket, string Id, object userState) {
            // The delegate is built only on the first call and is stored in the field, so every
            // later call reuses the same callback instance instead of allocating a new one.
            if ((this.ObjectGetInfoOperationCompleted == null)) {
                this.ObjectGetInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjectGetInfoOperationCompleted);
            }
            // The string must equal the name of the attributed proxy method for this operation,
            // because the base class finds the SOAP action and parameter metadata by that name.
            // The array must list the request values in that method's parameter order, here
            // AuthTicket then Id.
            this.InvokeAsync("ObjectGetInfo", new object[] {
                        AuthTicket,
                        Id}, this.ObjectGetInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// InvokeAsync calls this after the reply has been parsed or the call has failed. It runs
        /// on the synchronization context that was current when the call was started, so when the
        /// call began on a UI thread, handlers can touch UI state directly.
        /// </summary>
        private void OnObjectGetInfoOperationCompleted(object arg) {
            // If nobody has subscribed, the completion is dropped, and any error it carries is not
            // reported anywhere else.
            if ((this.ObjectGetInfoCompleted != null)) {
                // The base class passes an InvokeCompletedEventArgs to this callback, which is why
                // the plain object argument can be cast without a type check.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The raw Results array, the Error, the Cancelled flag and the caller's UserState
                // are passed into the typed args. When Error is set or Cancelled is true, the
                // Results array does not hold a usable reply.
                this.ObjectGetInfoCompleted(this, new ObjectGetInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Blocking lookup of one object by a key string instead of an Id. The attribute fixes the
        /// SOAPAction and the request and response namespaces, and it chooses literal, wrapped
        /// style: each parameter becomes a child element of a single ObjectGetInfoByKey element. If
        /// this action or these namespaces stop matching the server's contract, requests no longer
        /// reach the right operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjectGetInfoByKey", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjectGetInfoByKey(string AuthTicket, string Key, out ObjectInfoEx ObjectInfo, out string AuthTicketUpdate) {
            // Invoke serializes AuthTicket and Key, sends the request and waits for the parsed
            // reply. A SOAP fault or transport error is thrown from here, so in that case the out
            // parameters below are never assigned.
            object[] results = this.Invoke("ObjectGetInfoByKey", new object[] {
                        AuthTicket,
                        Key});
            // Reply layout is [ServiceResult, ObjectInfo, AuthTicketUpdate]. If the out parameters
            // in the signature are reordered without changing these indexes, each cast reads the
            // wrong slot and fails with an invalid cast.
            ObjectInfo = ((ObjectInfoEx)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts the same operation in the IAsyncResult pattern. The callback fires once the reply
        /// is in, and asyncState can be read back through IAsyncResult.AsyncState.
        /// </summary>
        public System.IAsyncResult BeginObjectGetInfoByKey(string AuthTicket, string Key, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjectGetInfoByKey", new object[] {
                        AuthTicket,
                        Key}, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult returned by BeginObjectGetInfoByKey. It waits for that
        /// call to finish and rethrows any failure, then unpacks the same three-slot layout as the
        /// blocking method.
        /// </summary>
        public ServiceResult EndObjectGetInfoByKey(System.IAsyncResult asyncResult, out ObjectInfoEx ObjectInfo, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            ObjectInfo = ((ObjectInfoEx)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Convenience overload that passes a null userState, so completions carry no caller token
        /// to tell concurrent calls apart.
        /// </summary>
        public void ObjectGetInfoByKeyAsync(string AuthTicket, string Key) {
            this.ObjectGetInfoByKeyAsync(AuthTicket, Key, null);
        }
        
        public void ObjectGetInfoByKeyAsync(string AuthTicket, string Key, object userState) {
            // The lazy creation is the same as in the other Async methods. Each operation has its
            // own field, so one callback is never shared across operations.
            if ((this.ObjectGetInfoByKeyOperationCompleted == null)) {
                this.ObjectGetInfoByKeyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjectGetInfoByKeyOperationCompleted);
            }
            // The name and argument order match those of the blocking ObjectGetInfoByKey, so all
            // three calling styles produce the same request on the wire.
            this.InvokeAsync("ObjectGetInfoByKey", new object[] {
                        AuthTicket,
                        Key}, this.ObjectGetInfoByKeyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ObjectGetInfoByKeyCompleted only when a handler is attached. Handlers read the
        /// object info from the typed args instead of from out parameters.
        /// </summary>
        private void OnObjectGetInfoByKeyOperationCompleted(object arg) {
            if ((this.ObjectGetInfoByKeyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjectGetInfoByKeyCompleted(this, new ObjectGetInfoByKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Fetches the list of keys for the object with the given Id. The XmlElement attribute on
        /// KeyList makes the array travel as repeated KeyList elements directly inside the response
        /// wrapper, with no enclosing array element. A reply with no keys therefore has no KeyList
        /// elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjectGetKeyList", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjectGetKeyList(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute("KeyList")] out string[] KeyList, out string AuthTicketUpdate) {
            // Unlike ObjectGetInfoByKey, this operation takes an Id. The two operations link Ids
            // to keys through separate round trips.
            object[] results = this.Invoke("ObjectGetKeyList", new object[] {
                        AuthTicket,
                        Id});
            // Reply layout is [ServiceResult, KeyList, AuthTicketUpdate]. Slot 1 is cast straight
            // to string[], with no copying or filtering.
            KeyList = ((string[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The Begin form sends the same two request values. The callback and asyncState are used
        /// only on the client side and are never serialized.
        /// </summary>
        public System.IAsyncResult BeginObjectGetKeyList(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjectGetKeyList", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <summary>
        /// Use only with the IAsyncResult from BeginObjectGetKeyList. Passing a result from a
        /// different Begin call would unpack a reply with a different layout.
        /// </summary>
        public ServiceResult EndObjectGetKeyList(System.IAsyncResult asyncResult, out string[] KeyList, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            KeyList = ((string[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Passes null as userState, so the completion event args carry no caller token.
        /// </summary>
        public void ObjectGetKeyListAsync(string AuthTicket, string Id) {
            this.ObjectGetKeyListAsync(AuthTicket, Id, null);
        }
        
        /// <summary>
        /// The event-based variant. KeyList reaches the caller through ObjectGetKeyListCompleted
        /// instead of an out parameter.
        /// </summary>
        public void ObjectGetKeyListAsync(string AuthTicket, string Id, object userState) {
            if ((this.ObjectGetKeyListOperationCompleted == null)) {
                this.ObjectGetKeyListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjectGetKeyListOperationCompleted);
            }
            this.InvokeAsync("ObjectGetKeyList", new object[] {
                        AuthTicket,
                        Id}, this.ObjectGetKeyListOperationCompleted, userState);
        }
        
        /// <summary>
        /// When no handler is attached, the key list that was fetched is discarded.
        /// </summary>
        private void OnObjectGetKeyListOperationCompleted(object arg) {
            if ((this.ObjectGetKeyListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjectGetKeyListCompleted(this, new ObjectGetKeyListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Reads the lock state of one object. It is the only operation here with four out values,
        /// so its reply array has five slots and AuthTicketUpdate sits at index 4 instead of 2 or
        /// 1.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjectGetLock", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjectGetLock(string AuthTicket, string Id, out bool IsLocked, out string LockedBy, out string LockedOn, out string AuthTicketUpdate) {
            // Only AuthTicket and Id are sent. The proxy keeps no lock state of its own, so every
            // check is a round trip to the server.
            object[] results = this.Invoke("ObjectGetLock", new object[] {
                        AuthTicket,
                        Id});
            // Layout is [ServiceResult, IsLocked, LockedBy, LockedOn, AuthTicketUpdate]. The
            // string casts below accept null, but this unboxing cast to bool does not: a null in
            // slot 1 would throw.
            IsLocked = ((bool)(results[1]));
            LockedBy = ((string)(results[2]));
            // LockedOn arrives as a plain string and is not parsed here. Any conversion to a date,
            // and knowing its format, is the caller's job.
            LockedOn = ((string)(results[3]));
            AuthTicketUpdate = ((string)(results[4]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The Begin form of the lock query. Its request body is the same as for the blocking
        /// ObjectGetLock.
        /// </summary>
        public System.IAsyncResult BeginObjectGetLock(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjectGetLock", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for and unpacks the five-slot reply in the same order as the blocking method. A
        /// server failure is rethrown here rather than in the callback.
        /// </summary>
        public ServiceResult EndObjectGetLock(System.IAsyncResult asyncResult, out bool IsLocked, out string LockedBy, out string LockedOn, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            IsLocked = ((bool)(results[1]));
            LockedBy = ((string)(results[2]));
            LockedOn = ((string)(results[3]));
            AuthTicketUpdate = ((string)(results[4]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload of the event-based lock query.
        /// </summary>
        public void ObjectGetLockAsync(string AuthTicket, string Id) {
            this.ObjectGetLockAsync(AuthTicket, Id, null);
        }
        
        /// <summary>
        /// The lock state reaches subscribers of ObjectGetLockCompleted. As with the other Async
        /// methods, the handler runs on the context that was current at the time of this call.
        /// </summary>
        public void ObjectGetLockAsync(string AuthTicket, string Id, object userState) {
            if ((this.ObjectGetLockOperationCompleted == null)) {
                this.ObjectGetLockOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjectGetLockOperationCompleted);
            }
            this.InvokeAsync("ObjectGetLock", new object[] {
                        AuthTicket,
                        Id}, this.ObjectGetLockOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the five-slot Results array in ObjectGetLockCompletedEventArgs, which unpacks the
        /// lock fields.
        /// </summary>
        private void OnObjectGetLockOperationCompleted(object arg) {
            if ((this.ObjectGetLockCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjectGetLockCompleted(this, new ObjectGetLockCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Lists the relationships of an object, filtered by a relationship type Id and a
        /// RelDirection value. XmlSerializer writes the enum as text, not as a number. The reply
        /// array travels as repeated RelationshipInfoList elements directly under the response
        /// wrapper.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjectGetRelationships", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjectGetRelationships(string AuthTicket, string Id, string RelTypeId, RelDirection RelDirection, [System.Xml.Serialization.XmlElementAttribute("RelationshipInfoList")] out RelationshipInfo[] RelationshipInfoList, out string AuthTicketUpdate) {
            // The array must follow the signature order AuthTicket, Id, RelTypeId, RelDirection.
            // Swapping the two string values would still compile and send, but each value would
            // land in the wrong element.
            object[] results = this.Invoke("ObjectGetRelationships", new object[] {
                        AuthTicket,
                        Id,
                        RelTypeId,
                        RelDirection});
            // Reply layout is [ServiceResult, RelationshipInfoList, AuthTicketUpdate].
            RelationshipInfoList = ((RelationshipInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The Begin form takes the same four request values, followed by the callback and
        /// asyncState.
        /// </summary>
        public System.IAsyncResult BeginObjectGetRelationships(string AuthTicket, string Id, string RelTypeId, RelDirection RelDirection, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjectGetRelationships", new object[] {
                        AuthTicket,
                        Id,
                        RelTypeId,
                        RelDirection}, callback, asyncState);
        }
        
        /// <summary>
        /// Unpacks the same three-slot layout as the blocking ObjectGetRelationships, after waiting
        /// for the call to end.
        /// </summary>
        public ServiceResult EndObjectGetRelationships(System.IAsyncResult asyncResult, out RelationshipInfo[] RelationshipInfoList, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            RelationshipInfoList = ((RelationshipInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Passes all four request values through, with a null userState.
        /// </summary>
        public void ObjectGetRelationshipsAsync(string AuthTicket, string Id, string RelTypeId, RelDirection RelDirection) {
            this.ObjectGetRelationshipsAsync(AuthTicket, Id, RelTypeId, RelDirection, null);
        }
        
        /// <summary>
        /// Event-based variant. The relationship list is delivered through
        /// ObjectGetRelationshipsCompleted.
        /// </summary>
        public void ObjectGetRelationshipsAsync(string AuthTicket, string Id, string RelTypeId, RelDirection RelDirection, object userState) {
            if ((this.ObjectGetRelationshipsOperationCompleted == null)) {
                this.ObjectGetRelationshipsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjectGetRelationshipsOperationCompleted);
            }
            this.InvokeAsync("ObjectGetRelationships", new object[] {
                        AuthTicket,
                        Id,
                        RelTypeId,
                        RelDirection}, this.ObjectGetRelationshipsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ObjectGetRelationshipsCompleted only when there are subscribers.
        /// </summary>
        private void OnObjectGetRelationshipsOperationCompleted(object arg) {
            if ((this.ObjectGetRelationshipsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjectGetRelationshipsCompleted(this, new ObjectGetRelationshipsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Reads the table-shaped attribute values of an object as an array of
        /// TableAttrValueRowInfo rows, each sent as a TableAttrValues element.
        /// ObjectSetTableAttrValues takes the same row type under the same element name, so a row
        /// array read here has the shape that the set operation sends.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjectGetTableAttrValues", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjectGetTableAttrValues(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute("TableAttrValues")] out TableAttrValueRowInfo[] TableAttrValues, out string AuthTicketUpdate) {
            object[] results = this.Invoke("ObjectGetTableAttrValues", new object[] {
                        AuthTicket,
                        Id});
            // Reply layout is [ServiceResult, TableAttrValues, AuthTicketUpdate].
            TableAttrValues = ((TableAttrValueRowInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The Begin form of the table read. Nothing is sent until this is called, and the request
        /// is then identical to the blocking one.
        /// </summary>
        public System.IAsyncResult BeginObjectGetTableAttrValues(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjectGetTableAttrValues", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <summary>
        /// Pair only with BeginObjectGetTableAttrValues. It unpacks the rows from slot 1 and
        /// AuthTicketUpdate from slot 2.
        /// </summary>
        public ServiceResult EndObjectGetTableAttrValues(System.IAsyncResult asyncResult, out TableAttrValueRowInfo[] TableAttrValues, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            TableAttrValues = ((TableAttrValueRowInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload of the table read.
        /// </summary>
        public void ObjectGetTableAttrValuesAsync(string AuthTicket, string Id) {
            this.ObjectGetTableAttrValuesAsync(AuthTicket, Id, null);
        }
        
        /// <summary>
        /// The rows reach the caller through ObjectGetTableAttrValuesCompleted, not through a
        /// return value.
        /// </summary>
        public void ObjectGetTableAttrValuesAsync(string AuthTicket, string Id, object userState) {
            if ((this.ObjectGetTableAttrValuesOperationCompleted == null)) {
                this.ObjectGetTableAttrValuesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjectGetTableAttrValuesOperationCompleted);
            }
            this.InvokeAsync("ObjectGetTableAttrValues", new object[] {
                        AuthTicket,
                        Id}, this.ObjectGetTableAttrValuesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds the typed args from the Results array, which keeps the three-slot layout.
        /// </summary>
        private void OnObjectGetTableAttrValuesOperationCompleted(object arg) {
            if ((this.ObjectGetTableAttrValuesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjectGetTableAttrValuesCompleted(this, new ObjectGetTableAttrValuesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends a lock request for one Id. The reply has only two slots, [ServiceResult,
        /// AuthTicketUpdate], so the ServiceResult is the only place where the outcome of the
        /// operation, beyond the transport succeeding, can be read.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjectLock", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjectLock(string AuthTicket, string Id, out string AuthTicketUpdate) {
            // Same request shape as ObjectUnLock: the ticket and the Id, with no lock owner or
            // time. Those appear only in the reply of ObjectGetLock.
            object[] results = this.Invoke("ObjectLock", new object[] {
                        AuthTicket,
                        Id});
            // With no other out values, AuthTicketUpdate moves up to index 1.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The Begin form of the lock request.
        /// </summary>
        public System.IAsyncResult BeginObjectLock(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjectLock", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the lock request to end and unpacks the two-slot reply.
        /// </summary>
        public ServiceResult EndObjectLock(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload of the lock request.
        /// </summary>
        public void ObjectLockAsync(string AuthTicket, string Id) {
            this.ObjectLockAsync(AuthTicket, Id, null);
        }
        
        /// <summary>
        /// Event-based lock request. Its completion is raised as ObjectLockCompleted.
        /// </summary>
        public void ObjectLockAsync(string AuthTicket, string Id, object userState) {
            if ((this.ObjectLockOperationCompleted == null)) {
                this.ObjectLockOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjectLockOperationCompleted);
            }
            this.InvokeAsync("ObjectLock", new object[] {
                        AuthTicket,
                        Id}, this.ObjectLockOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ObjectLockCompleted only when a handler is attached. If the lock call fails, the
        /// failure reaches the caller only through that event's Error.
        /// </summary>
        private void OnObjectLockOperationCompleted(object arg) {
            if ((this.ObjectLockCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjectLockCompleted(this, new ObjectLockCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Moves the object with the given Id into the folder named by FolderId. Three request
        /// values go out and the reply has two slots.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjectMoveTo", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjectMoveTo(string AuthTicket, string Id, string FolderId, out string AuthTicketUpdate) {
            // The order AuthTicket, Id, FolderId must match the signature. Both Ids are strings,
            // so a swap would not be caught at compile time.
            object[] results = this.Invoke("ObjectMoveTo", new object[] {
                        AuthTicket,
                        Id,
                        FolderId});
            // Reply layout is [ServiceResult, AuthTicketUpdate]. The outcome of the move is
            // reported only in the ServiceResult.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The Begin form takes the object Id and the target FolderId in the same order as the
        /// blocking call.
        /// </summary>
        public System.IAsyncResult BeginObjectMoveTo(string AuthTicket, string Id, string FolderId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjectMoveTo", new object[] {
                        AuthTicket,
                        Id,
                        FolderId}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the move to finish and unpacks the two-slot reply.
        /// </summary>
        public ServiceResult EndObjectMoveTo(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload of the event-based move.
        /// </summary>
        public void ObjectMoveToAsync(string AuthTicket, string Id, string FolderId) {
            this.ObjectMoveToAsync(AuthTicket, Id, FolderId, null);
        }
        
        /// <summary>
        /// Event-based move. Its completion is raised as ObjectMoveToCompleted.
        /// </summary>
        public void ObjectMoveToAsync(string AuthTicket, string Id, string FolderId, object userState) {
            if ((this.ObjectMoveToOperationCompleted == null)) {
                this.ObjectMoveToOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjectMoveToOperationCompleted);
            }
            this.InvokeAsync("ObjectMoveTo", new object[] {
                        AuthTicket,
                        Id,
                        FolderId}, this.ObjectMoveToOperationCompleted, userState);
        }
        
        /// <summary>
        /// Passes the move's Results, Error, Cancelled flag and UserState to ObjectMoveToCompleted
        /// subscribers.
        /// </summary>
        private void OnObjectMoveToOperationCompleted(object arg) {
            if ((this.ObjectMoveToCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjectMoveToCompleted(this, new ObjectMoveToCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends a list of relationship Ids for one object, selected by RelTypeId and RelDirection.
        /// The XmlElement attribute writes each Id as a repeated OrderesRelationshipIds element, in
        /// array index order. The element name is spelled exactly as the service expects, so it
        /// must not be corrected here alone.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjectOrderRelationships", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjectOrderRelationships(string AuthTicket, string Id, string RelTypeId, RelDirection RelDirection, [System.Xml.Serialization.XmlElementAttribute("OrderesRelationshipIds")] string[] OrderesRelationshipIds, out string AuthTicketUpdate) {
            // Five request values, in signature order. An empty Id array sends no
            // OrderesRelationshipIds elements at all.
            object[] results = this.Invoke("ObjectOrderRelationships", new object[] {
                        AuthTicket,
                        Id,
                        RelTypeId,
                        RelDirection,
                        OrderesRelationshipIds});
            // Only the two-slot reply [ServiceResult, AuthTicketUpdate] comes back. The resulting
            // order is not echoed, so reading it requires ObjectGetRelationships.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The Begin form takes the same five request values before the callback and state.
        /// </summary>
        public System.IAsyncResult BeginObjectOrderRelationships(string AuthTicket, string Id, string RelTypeId, RelDirection RelDirection, string[] OrderesRelationshipIds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjectOrderRelationships", new object[] {
                        AuthTicket,
                        Id,
                        RelTypeId,
                        RelDirection,
                        OrderesRelationshipIds}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the ordering request to end and unpacks the two-slot reply.
        /// </summary>
        public ServiceResult EndObjectOrderRelationships(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload. It forwards all five request values unchanged.
        /// </summary>
        public void ObjectOrderRelationshipsAsync(string AuthTicket, string Id, string RelTypeId, RelDirection RelDirection, string[] OrderesRelationshipIds) {
            this.ObjectOrderRelationshipsAsync(AuthTicket, Id, RelTypeId, RelDirection, OrderesRelationshipIds, null);
        }
        
        /// <summary>
        /// Event-based ordering request. Its completion is raised as
        /// ObjectOrderRelationshipsCompleted.
        /// </summary>
        public void ObjectOrderRelationshipsAsync(string AuthTicket, string Id, string RelTypeId, RelDirection RelDirection, string[] OrderesRelationshipIds, object userState) {
            if ((this.ObjectOrderRelationshipsOperationCompleted == null)) {
                this.ObjectOrderRelationshipsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjectOrderRelationshipsOperationCompleted);
            }
            this.InvokeAsync("ObjectOrderRelationships", new object[] {
                        AuthTicket,
                        Id,
                        RelTypeId,
                        RelDirection,
                        OrderesRelationshipIds}, this.ObjectOrderRelationshipsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ObjectOrderRelationshipsCompleted only when there are subscribers.
        /// </summary>
        private void OnObjectOrderRelationshipsOperationCompleted(object arg) {
            if ((this.ObjectOrderRelationshipsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjectOrderRelationshipsCompleted(this, new ObjectOrderRelationshipsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Writes attribute values for the object with the given Id. The XmlElement attribute sends
        /// each AttrValueInfo as a repeated AttrValueList element directly in the request wrapper.
        /// An empty array sends no such elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjectSetAttrValues", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjectSetAttrValues(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute("AttrValueList")] AttrValueInfo[] AttrValueList, out string AuthTicketUpdate) {
            // The array is serialized as it is at the time of this call. The reply is two slots,
            // with no per-attribute status, so a failure can only be seen in the ServiceResult.
            object[] results = this.Invoke("ObjectSetAttrValues", new object[] {
                        AuthTicket,
                        Id,
                        AttrValueList});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The Begin form of the attribute write. The array is read when the request is serialized.
        /// </summary>
        public System.IAsyncResult BeginObjectSetAttrValues(string AuthTicket, string Id, AttrValueInfo[] AttrValueList, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjectSetAttrValues", new object[] {
                        AuthTicket,
                        Id,
                        AttrValueList}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the attribute write to end and unpacks the two-slot reply.
        /// </summary>
        public ServiceResult EndObjectSetAttrValues(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload of the event-based attribute write.
        /// </summary>
        public void ObjectSetAttrValuesAsync(string AuthTicket, string Id, AttrValueInfo[] AttrValueList) {
            this.ObjectSetAttrValuesAsync(AuthTicket, Id, AttrValueList, null);
        }
        
        /// <summary>
        /// Event-based attribute write. Its completion is raised as ObjectSetAttrValuesCompleted.
        /// </summary>
        public void ObjectSetAttrValuesAsync(string AuthTicket, string Id, AttrValueInfo[] AttrValueList, object userState) {
            if ((this.ObjectSetAttrValuesOperationCompleted == null)) {
                this.ObjectSetAttrValuesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjectSetAttrValuesOperationCompleted);
            }
            this.InvokeAsync("ObjectSetAttrValues", new object[] {
                        AuthTicket,
                        Id,
                        AttrValueList}, this.ObjectSetAttrValuesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Passes the write's outcome to ObjectSetAttrValuesCompleted subscribers. When no handler
        /// is attached, it is discarded.
        /// </summary>
        private void OnObjectSetAttrValuesOperationCompleted(object arg) {
            if ((this.ObjectSetAttrValuesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjectSetAttrValuesCompleted(this, new ObjectSetAttrValuesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Writes table attribute rows for one object under the TableAttrValues element name, which
        /// is the same name and row type that ObjectGetTableAttrValues returns.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjectSetTableAttrValues", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjectSetTableAttrValues(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute("TableAttrValues")] TableAttrValueRowInfo[] TableAttrValues, out string AuthTicketUpdate) {
            // Sends the ticket, the Id and the row array in that order. Only a two-slot reply
            // comes back.
            object[] results = this.Invoke("ObjectSetTableAttrValues", new object[] {
                        AuthTicket,
                        Id,
                        TableAttrValues});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The Begin form of the table write, with the rows passed before the callback and state.
        /// </summary>
        public System.IAsyncResult BeginObjectSetTableAttrValues(string AuthTicket, string Id, TableAttrValueRowInfo[] TableAttrValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjectSetTableAttrValues", new object[] {
                        AuthTicket,
                        Id,
                        TableAttrValues}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the table write to end and unpacks the two-slot reply.
        /// </summary>
        public ServiceResult EndObjectSetTableAttrValues(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload of the event-based table write.
        /// </summary>
        public void ObjectSetTableAttrValuesAsync(string AuthTicket, string Id, TableAttrValueRowInfo[] TableAttrValues) {
            this.ObjectSetTableAttrValuesAsync(AuthTicket, Id, TableAttrValues, null);
        }
        
        /// <summary>
        /// Event-based table write. Its completion is raised as ObjectSetTableAttrValuesCompleted.
        /// </summary>
        public void ObjectSetTableAttrValuesAsync(string AuthTicket, string Id, TableAttrValueRowInfo[] TableAttrValues, object userState) {
            if ((this.ObjectSetTableAttrValuesOperationCompleted == null)) {
                this.ObjectSetTableAttrValuesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjectSetTableAttrValuesOperationCompleted);
            }
            this.InvokeAsync("ObjectSetTableAttrValues", new object[] {
                        AuthTicket,
                        Id,
                        TableAttrValues}, this.ObjectSetTableAttrValuesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ObjectSetTableAttrValuesCompleted only when a handler is attached.
        /// </summary>
        private void OnObjectSetTableAttrValuesOperationCompleted(object arg) {
            if ((this.ObjectSetTableAttrValuesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjectSetTableAttrValuesCompleted(this, new ObjectSetTableAttrValuesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends an unlock request for one Id, with the same request and reply shape as ObjectLock.
        /// The proxy does not check locally whether this client holds the lock; that check is left
        /// to the server.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjectUnLock", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjectUnLock(string AuthTicket, string Id, out string AuthTicketUpdate) {
            // The operation name is spelled with a capital L in UnLock, and it must match the
            // attributed method's name for the base class lookup to succeed.
            object[] results = this.Invoke("ObjectUnLock", new object[] {
                        AuthTicket,
                        Id});
            // Reply layout is [ServiceResult, AuthTicketUpdate].
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The Begin form of the unlock request.
        /// </summary>
        public System.IAsyncResult BeginObjectUnLock(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjectUnLock", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the unlock to end and unpacks the two-slot reply.
        /// </summary>
        public ServiceResult EndObjectUnLock(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload of the event-based unlock.
        /// </summary>
        public void ObjectUnLockAsync(string AuthTicket, string Id) {
            this.ObjectUnLockAsync(AuthTicket, Id, null);
        }
        
        /// <summary>
        /// Event-based unlock. Its completion is raised as ObjectUnLockCompleted.
        /// </summary>
        public void ObjectUnLockAsync(string AuthTicket, string Id, object userState) {
            if ((this.ObjectUnLockOperationCompleted == null)) {
                this.ObjectUnLockOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjectUnLockOperationCompleted);
            }
            this.InvokeAsync("ObjectUnLock", new object[] {
                        AuthTicket,
                        Id}, this.ObjectUnLockOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ObjectUnLockCompleted only when there are subscribers.
        /// </summary>
        private void OnObjectUnLockOperationCompleted(object arg) {
            if ((this.ObjectUnLockCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjectUnLockCompleted(this, new ObjectUnLockCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends a whole ObjectInfoEx, the same type that ObjectGetInfoByKey returns, serialized in
        /// full as the ObjectInfo element. No separate Id argument is sent; the request carries
        /// only the ticket and that element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjectUpdate", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjectUpdate(string AuthTicket, ObjectInfoEx ObjectInfo, out string AuthTicketUpdate) {
            // Only two request values go out. Every field of the passed ObjectInfoEx is
            // serialized, so the object should be filled as the caller intends it to be stored.
            object[] results = this.Invoke("ObjectUpdate", new object[] {
                        AuthTicket,
                        ObjectInfo});
            // Reply layout is [ServiceResult, AuthTicketUpdate]. The updated object is not
            // returned, so getting its new state requires another read.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The Begin form of the update. The ObjectInfoEx is serialized when the request is built.
        /// </summary>
        public System.IAsyncResult BeginObjectUpdate(string AuthTicket, ObjectInfoEx ObjectInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjectUpdate", new object[] {
                        AuthTicket,
                        ObjectInfo}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the update to end and unpacks the two-slot reply.
        /// </summary>
        public ServiceResult EndObjectUpdate(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload of the event-based update.
        /// </summary>
        public void ObjectUpdateAsync(string AuthTicket, ObjectInfoEx ObjectInfo) {
            this.ObjectUpdateAsync(AuthTicket, ObjectInfo, null);
        }
        
        /// <summary>
        /// Event-based update. The completion is routed through OnObjectUpdateOperationCompleted.
        /// </summary>
        public void ObjectUpdateAsync(string AuthTicket, ObjectInfoEx ObjectInfo, object userState) {
            // Creates the shared callback field for this operation on the first call only, as the
            // other Async methods do.
            if ((this.ObjectUpdateOperationCompleted == null)) {
                this.ObjectUpdateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjectUpdateOperationCompleted);
            }
            // Same operation name and argument order as the blocking ObjectUpdate. The stored
            // callback receives the completion on the captured context.
            this.InvokeAsync("ObjectUpdate", new object[] {
                        AuthTicket,
                        ObjectInfo}, this.ObjectUpdateOperationCompleted, userState);
        }
    }
}
