/*
 * Exposes a SOAP service's relation-type operations as client calls on a SoapHttpClientProtocol
 * base. Most operations come in three forms: a blocking call, a Begin/End pair and an event-based
 * Async call. Each form sends the operation name plus an object array of arguments, and the base
 * class uses that name to find the attributed synchronous method whose signature defines the
 * message. So the Begin, End and Async members all depend on that method keeping its name and
 * parameter order. Replies arrive as an object array with ServiceResult at index 0 and the out
 * values after it in declaration order, always ending with AuthTicketUpdate. Async calls share
 * per-operation callback fields, created on first use, and the shown completion handlers raise the
 * typed Completed event only when it has a subscriber.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService
{
    using System;
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    public partial class StudioServiceWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// This overload passes a null userState, so the completion carries no caller token that
        /// could tell overlapping RelTypeCreateAttrDef calls apart.
        /// </summary>
        public void RelTypeCreateAttrDefAsync(string AuthTicket, string Id, string AttrDefName, string AttrDefDisplayName, string AttrDefDescription, AttrStorageType AttrDefStorageType, string AttrTypeId) {
            this.RelTypeCreateAttrDefAsync(AuthTicket, Id, AttrDefName, AttrDefDisplayName, AttrDefDescription, AttrDefStorageType, AttrTypeId, null);
        }

        /// <summary>
        /// Starts RelTypeCreateAttrDef without blocking. The outcome, including any error, arrives
        /// only through RelTypeCreateAttrDefCompleted, so a handler must be attached before the
        /// call completes.
        /// </summary>
        public void RelTypeCreateAttrDefAsync(string AuthTicket, string Id, string AttrDefName, string AttrDefDisplayName, string AttrDefDescription, AttrStorageType AttrDefStorageType, string AttrTypeId, object userState) {
            // The callback delegate is built once and cached in this field. Later calls on the
            // same instance reuse it instead of allocating a new delegate each time.
            if ((this.RelTypeCreateAttrDefOperationCompleted == null)) {
                this.RelTypeCreateAttrDefOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelTypeCreateAttrDefOperationCompleted);
            }
            // The base class maps array elements to message parts by position. This order must
            // therefore match the parameter order of the attributed RelTypeCreateAttrDef method.
            this.InvokeAsync("RelTypeCreateAttrDef", new object[] {
                        AuthTicket,
                        Id,
                        AttrDefName,
                        AttrDefDisplayName,
                        AttrDefDescription,
                        AttrDefStorageType,
                        AttrTypeId}, this.RelTypeCreateAttrDefOperationCompleted, userState);
        }
        
        /// <summary>
        /// The base class calls this when an Async call finishes. It passes the
        /// InvokeCompletedEventArgs it built, which is why the cast below is unchecked.
        /// </summary>
        private void OnRelTypeCreateAttrDefOperationCompleted(object arg) {
            // With no subscriber, the result is discarded silently, including any server or
            // transport error.
            if ((this.RelTypeCreateAttrDefCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed event args wrap the raw reply array together with Error, Cancelled and
                // the userState that was given to the Async call.
                this.RelTypeCreateAttrDefCompleted(this, new RelTypeCreateAttrDefCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Wrapped literal style puts the arguments inside one element named after the operation,
        /// with each parameter name used as a child element name. Renaming a parameter therefore
        /// changes the message the server receives.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelTypeDestroy", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelTypeDestroy(string AuthTicket, string Id, out string AuthTicketUpdate) {
            // This blocks the calling thread until the reply arrives. Faults and transport
            // failures are thrown from Invoke, so the casts below run only when a reply has been
            // read.
            object[] results = this.Invoke("RelTypeDestroy", new object[] {
                        AuthTicket,
                        Id});
            // The reply array holds the return value first, then the out parameters in order. With
            // no other out values, AuthTicketUpdate sits at index 1.
            AuthTicketUpdate = ((string)(results[1]));
            // Neither the ServiceResult nor the updated ticket is checked here; the caller
            // receives both as they came.
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts the same exchange as RelTypeDestroy and returns at once. The returned
        /// IAsyncResult must later be passed to EndRelTypeDestroy to get the outcome.
        /// </summary>
        public System.IAsyncResult BeginRelTypeDestroy(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            // This name must stay equal to the synchronous method's name, because the base class
            // reads the message layout from that attributed method.
            return this.BeginInvoke("RelTypeDestroy", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <summary>
        /// Call this only with the IAsyncResult from BeginRelTypeDestroy. EndInvoke waits for
        /// completion and rethrows any failure from the call.
        /// </summary>
        public ServiceResult EndRelTypeDestroy(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            // This uses the same index layout as the blocking form: the result at 0 and the
            // updated ticket at 1.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// With a null userState, the results of concurrent RelTypeDestroyAsync calls cannot be
        /// matched to their requests by token.
        /// </summary>
        public void RelTypeDestroyAsync(string AuthTicket, string Id) {
            this.RelTypeDestroyAsync(AuthTicket, Id, null);
        }
        
        /// <summary>
        /// This event-based form returns immediately and reports through RelTypeDestroyCompleted.
        /// That event is raised through the synchronization context that was current when the call
        /// was made.
        /// </summary>
        public void RelTypeDestroyAsync(string AuthTicket, string Id, object userState) {
            // The callback is created lazily and then shared by all RelTypeDestroyAsync calls on
            // this instance.
            if ((this.RelTypeDestroyOperationCompleted == null)) {
                this.RelTypeDestroyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelTypeDestroyOperationCompleted);
            }
            this.InvokeAsync("RelTypeDestroy", new object[] {
                        AuthTicket,
                        Id}, this.RelTypeDestroyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Bridges the untyped base-class callback to the typed RelTypeDestroyCompleted event.
        /// </summary>
        private void OnRelTypeDestroyOperationCompleted(object arg) {
            // When nothing is subscribed, the outcome is dropped, errors included.
            if ((this.RelTypeDestroyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelTypeDestroyCompleted(this, new RelTypeDestroyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// XmlElement on an array out parameter makes the reply list each definition as a repeated
        /// sibling element, with no wrapping list element around them.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelTypeGetAttrDefs", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelTypeGetAttrDefs(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute("AttrDefList")] out RelAttrDefInfo[] AttrDefList, out string AuthTicketUpdate) {
            // The reply layout for this call is: index 0 ServiceResult, index 1 the definitions
            // array, index 2 the updated ticket.
            object[] results = this.Invoke("RelTypeGetAttrDefs", new object[] {
                        AuthTicket,
                        Id});
            // Reading index 1 before index 2 mirrors the out parameter order. Adding or reordering
            // out parameters means changing these indexes too.
            AttrDefList = ((RelAttrDefInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin form of the call. Pair it with EndRelTypeGetAttrDefs, which reads the same
        /// three-slot reply.
        /// </summary>
        public System.IAsyncResult BeginRelTypeGetAttrDefs(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelTypeGetAttrDefs", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for completion and rethrows any failure. The out values come from the same indexes
        /// as in the blocking call.
        /// </summary>
        public ServiceResult EndRelTypeGetAttrDefs(System.IAsyncResult asyncResult, out RelAttrDefInfo[] AttrDefList, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AttrDefList = ((RelAttrDefInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Overload that passes a null userState.
        /// </summary>
        public void RelTypeGetAttrDefsAsync(string AuthTicket, string Id) {
            this.RelTypeGetAttrDefsAsync(AuthTicket, Id, null);
        }
        
        /// <summary>
        /// The definitions array reaches the caller through RelTypeGetAttrDefsCompleted; nothing is
        /// returned from this method.
        /// </summary>
        public void RelTypeGetAttrDefsAsync(string AuthTicket, string Id, object userState) {
            if ((this.RelTypeGetAttrDefsOperationCompleted == null)) {
                this.RelTypeGetAttrDefsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelTypeGetAttrDefsOperationCompleted);
            }
            this.InvokeAsync("RelTypeGetAttrDefs", new object[] {
                        AuthTicket,
                        Id}, this.RelTypeGetAttrDefsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards completion to RelTypeGetAttrDefsCompleted only when a handler is attached.
        /// </summary>
        private void OnRelTypeGetAttrDefsOperationCompleted(object arg) {
            if ((this.RelTypeGetAttrDefsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelTypeGetAttrDefsCompleted(this, new RelTypeGetAttrDefsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The two object type ids go out in from, to order. Both are strings, so a swapped pair
        /// still compiles but sends a different request. Matches come back as repeated RelTypeList
        /// elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelTypeGetCompatibleList", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelTypeGetCompatibleList(string AuthTicket, string ObjTypeFromId, string ObjTypeToId, [System.Xml.Serialization.XmlElementAttribute("RelTypeList")] out RelTypeInfo[] RelTypeList, out string AuthTicketUpdate) {
            // Three arguments are sent in declaration order. The reply again holds ServiceResult,
            // then the list, then the ticket.
            object[] results = this.Invoke("RelTypeGetCompatibleList", new object[] {
                        AuthTicket,
                        ObjTypeFromId,
                        ObjTypeToId});
            // The list is at index 1. The ticket moves to index 2 whenever an extra out parameter
            // comes before it.
            RelTypeList = ((RelTypeInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin form with the same three arguments. The from/to order must match the synchronous
        /// signature.
        /// </summary>
        public System.IAsyncResult BeginRelTypeGetCompatibleList(string AuthTicket, string ObjTypeFromId, string ObjTypeToId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelTypeGetCompatibleList", new object[] {
                        AuthTicket,
                        ObjTypeFromId,
                        ObjTypeToId}, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult returned by BeginRelTypeGetCompatibleList. It reads the
        /// same reply slots as the blocking call.
        /// </summary>
        public ServiceResult EndRelTypeGetCompatibleList(System.IAsyncResult asyncResult, out RelTypeInfo[] RelTypeList, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            RelTypeList = ((RelTypeInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Overload that passes a null userState to the event-based call.
        /// </summary>
        public void RelTypeGetCompatibleListAsync(string AuthTicket, string ObjTypeFromId, string ObjTypeToId) {
            this.RelTypeGetCompatibleListAsync(AuthTicket, ObjTypeFromId, ObjTypeToId, null);
        }
        
        /// <summary>
        /// Event-based form. The list arrives through RelTypeGetCompatibleListCompleted on the
        /// captured synchronization context.
        /// </summary>
        public void RelTypeGetCompatibleListAsync(string AuthTicket, string ObjTypeFromId, string ObjTypeToId, object userState) {
            if ((this.RelTypeGetCompatibleListOperationCompleted == null)) {
                this.RelTypeGetCompatibleListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelTypeGetCompatibleListOperationCompleted);
            }
            this.InvokeAsync("RelTypeGetCompatibleList", new object[] {
                        AuthTicket,
                        ObjTypeFromId,
                        ObjTypeToId}, this.RelTypeGetCompatibleListOperationCompleted, userState);
        }
        
        /// <summary>
        /// Turns the base callback into the typed event, or drops the outcome when nothing is
        /// subscribed.
        /// </summary>
        private void OnRelTypeGetCompatibleListOperationCompleted(object arg) {
            if ((this.RelTypeGetCompatibleListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelTypeGetCompatibleListCompleted(this, new RelTypeGetCompatibleListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Reads one boolean flag for a relation type, alongside the usual result and ticket.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelTypeGetExtended", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelTypeGetExtended(string AuthTicket, string Id, out bool Extended, out string AuthTicketUpdate) {
            // The reply holds ServiceResult at index 0, the flag at 1 and the updated ticket at 2.
            object[] results = this.Invoke("RelTypeGetExtended", new object[] {
                        AuthTicket,
                        Id});
            // This is an unboxing cast, so index 1 must hold a boxed bool. Null or any other
            // content throws instead of converting.
            Extended = ((bool)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin form of the call; EndRelTypeGetExtended extracts the flag.
        /// </summary>
        public System.IAsyncResult BeginRelTypeGetExtended(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelTypeGetExtended", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for completion, then unboxes the flag and reads the ticket from the same slots as
        /// the blocking call.
        /// </summary>
        public ServiceResult EndRelTypeGetExtended(System.IAsyncResult asyncResult, out bool Extended, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            Extended = ((bool)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        public void RelTypeGetExtendedAsync(string AuthTicket, string Id) {
            this.RelTypeGetExtendedAsync(AuthTicket, Id, null);
        }
        
        /// <summary>
        /// Event-based form. The flag reaches the caller inside
        /// RelTypeGetExtendedCompletedEventArgs.
        /// </summary>
        public void RelTypeGetExtendedAsync(string AuthTicket, string Id, object userState) {
            if ((this.RelTypeGetExtendedOperationCompleted == null)) {
                this.RelTypeGetExtendedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelTypeGetExtendedOperationCompleted);
            }
            this.InvokeAsync("RelTypeGetExtended", new object[] {
                        AuthTicket,
                        Id}, this.RelTypeGetExtendedOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises RelTypeGetExtendedCompleted when there is a listener; otherwise the result is
        /// lost.
        /// </summary>
        private void OnRelTypeGetExtendedOperationCompleted(object arg) {
            if ((this.RelTypeGetExtendedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelTypeGetExtendedCompleted(this, new RelTypeGetExtendedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The out parameter has the same name as its type. Inside this method, C# resolves the
        /// assignment target to the parameter and the cast target to the type.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelTypeGetInfo", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelTypeGetInfo(string AuthTicket, string Id, out RelTypeInfo RelTypeInfo, out string AuthTicketUpdate) {
            // The reply holds ServiceResult, then the info object, then the updated ticket.
            object[] results = this.Invoke("RelTypeGetInfo", new object[] {
                        AuthTicket,
                        Id});
            // The left side here is the out parameter, and the cast names the type with the same
            // name.
            RelTypeInfo = ((RelTypeInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginRelTypeGetInfo(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelTypeGetInfo", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <summary>
        /// Pairs with BeginRelTypeGetInfo and uses the same slot layout as the blocking call.
        /// </summary>
        public ServiceResult EndRelTypeGetInfo(System.IAsyncResult asyncResult, out RelTypeInfo RelTypeInfo, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            RelTypeInfo = ((RelTypeInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        public void RelTypeGetInfoAsync(string AuthTicket, string Id) {
            this.RelTypeGetInfoAsync(AuthTicket, Id, null);
        }
        
        /// <summary>
        /// Event-based form that reports through RelTypeGetInfoCompleted.
        /// </summary>
        public void RelTypeGetInfoAsync(string AuthTicket, string Id, object userState) {
            if ((this.RelTypeGetInfoOperationCompleted == null)) {
                this.RelTypeGetInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelTypeGetInfoOperationCompleted);
            }
            this.InvokeAsync("RelTypeGetInfo", new object[] {
                        AuthTicket,
                        Id}, this.RelTypeGetInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards completion to the typed event only if something is listening.
        /// </summary>
        private void OnRelTypeGetInfoOperationCompleted(object arg) {
            if ((this.RelTypeGetInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelTypeGetInfoCompleted(this, new RelTypeGetInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same reply shape as RelTypeGetInfo, but the request sends a name string instead of an
        /// id. Both calls return a RelTypeInfo in slot 1.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelTypeGetInfoByName", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelTypeGetInfoByName(string AuthTicket, string Name, out RelTypeInfo RelTypeInfo, out string AuthTicketUpdate) {
            // The name is sent as the second argument, after the ticket.
            object[] results = this.Invoke("RelTypeGetInfoByName", new object[] {
                        AuthTicket,
                        Name});
            RelTypeInfo = ((RelTypeInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin form of the by-name lookup; finish it with EndRelTypeGetInfoByName.
        /// </summary>
        public System.IAsyncResult BeginRelTypeGetInfoByName(string AuthTicket, string Name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelTypeGetInfoByName", new object[] {
                        AuthTicket,
                        Name}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for completion, then reads the info from slot 1 and the updated ticket from slot
        /// 2.
        /// </summary>
        public ServiceResult EndRelTypeGetInfoByName(System.IAsyncResult asyncResult, out RelTypeInfo RelTypeInfo, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            RelTypeInfo = ((RelTypeInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        public void RelTypeGetInfoByNameAsync(string AuthTicket, string Name) {
            this.RelTypeGetInfoByNameAsync(AuthTicket, Name, null);
        }
        
        /// <summary>
        /// Event-based form. The result arrives through RelTypeGetInfoByNameCompleted.
        /// </summary>
        public void RelTypeGetInfoByNameAsync(string AuthTicket, string Name, object userState) {
            if ((this.RelTypeGetInfoByNameOperationCompleted == null)) {
                this.RelTypeGetInfoByNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelTypeGetInfoByNameOperationCompleted);
            }
            this.InvokeAsync("RelTypeGetInfoByName", new object[] {
                        AuthTicket,
                        Name}, this.RelTypeGetInfoByNameOperationCompleted, userState);
        }
        
        /// <summary>
        /// Typed event bridge. With no listener, the result is ignored.
        /// </summary>
        private void OnRelTypeGetInfoByNameOperationCompleted(object arg) {
            if ((this.RelTypeGetInfoByNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelTypeGetInfoByNameCompleted(this, new RelTypeGetInfoByNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes only the ticket as input. The list comes back as repeated RelTypeList elements
        /// with no wrapping element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelTypeGetList", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelTypeGetList(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute("RelTypeList")] out RelTypeInfo[] RelTypeList, out string AuthTicketUpdate) {
            // A single-argument request: only the ticket is sent.
            object[] results = this.Invoke("RelTypeGetList", new object[] {
                        AuthTicket});
            // The list is in slot 1 and the ticket in slot 2, with the result in slot 0 as in the
            // other list calls.
            RelTypeList = ((RelTypeInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin form carrying only the ticket, followed by the callback and state.
        /// </summary>
        public System.IAsyncResult BeginRelTypeGetList(string AuthTicket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelTypeGetList", new object[] {
                        AuthTicket}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the Begin call and unpacks the list and the ticket from the reply.
        /// </summary>
        public ServiceResult EndRelTypeGetList(System.IAsyncResult asyncResult, out RelTypeInfo[] RelTypeList, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            RelTypeList = ((RelTypeInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        public void RelTypeGetListAsync(string AuthTicket) {
            this.RelTypeGetListAsync(AuthTicket, null);
        }
        
        /// <summary>
        /// Event-based list call. The array is delivered through RelTypeGetListCompleted.
        /// </summary>
        public void RelTypeGetListAsync(string AuthTicket, object userState) {
            if ((this.RelTypeGetListOperationCompleted == null)) {
                this.RelTypeGetListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelTypeGetListOperationCompleted);
            }
            this.InvokeAsync("RelTypeGetList", new object[] {
                        AuthTicket}, this.RelTypeGetListOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises RelTypeGetListCompleted only when it has a subscriber.
        /// </summary>
        private void OnRelTypeGetListOperationCompleted(object arg) {
            if ((this.RelTypeGetListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelTypeGetListCompleted(this, new RelTypeGetListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends the relation type id and a package id. The reply holds only the result and the
        /// updated ticket.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelTypeMoveTo", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelTypeMoveTo(string AuthTicket, string Id, string PackageId, out string AuthTicketUpdate) {
            // The argument order is ticket, relation type id, package id. Swapping the two ids
            // causes no compile error because both are strings.
            object[] results = this.Invoke("RelTypeMoveTo", new object[] {
                        AuthTicket,
                        Id,
                        PackageId});
            // With no other out value, the ticket is at index 1 rather than 2.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginRelTypeMoveTo(string AuthTicket, string Id, string PackageId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelTypeMoveTo", new object[] {
                        AuthTicket,
                        Id,
                        PackageId}, callback, asyncState);
        }
        
        /// <summary>
        /// Pairs with BeginRelTypeMoveTo and reads the result and ticket from the same two slots.
        /// </summary>
        public ServiceResult EndRelTypeMoveTo(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        public void RelTypeMoveToAsync(string AuthTicket, string Id, string PackageId) {
            this.RelTypeMoveToAsync(AuthTicket, Id, PackageId, null);
        }

        /// <summary>
        /// Event-based form; completion comes through RelTypeMoveToCompleted.
        /// </summary>
        public void RelTypeMoveToAsync(string AuthTicket, string Id, string PackageId, object userState) {
            if ((this.RelTypeMoveToOperationCompleted == null)) {
                this.RelTypeMoveToOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelTypeMoveToOperationCompleted);
            }
            this.InvokeAsync("RelTypeMoveTo", new object[] {
                        AuthTicket,
                        Id,
                        PackageId}, this.RelTypeMoveToOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards completion to RelTypeMoveToCompleted when a handler is attached.
        /// </summary>
        private void OnRelTypeMoveToOperationCompleted(object arg) {
            if ((this.RelTypeMoveToCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelTypeMoveToCompleted(this, new RelTypeMoveToCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends the relation type id and an attribute definition id. The reply carries only the
        /// result and the updated ticket.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelTypeRemoveAttrDef", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelTypeRemoveAttrDef(string AuthTicket, string Id, string AttrDefId, out string AuthTicketUpdate) {
            // Both ids are strings, so nothing on the client side checks their order.
            object[] results = this.Invoke("RelTypeRemoveAttrDef", new object[] {
                        AuthTicket,
                        Id,
                        AttrDefId});
            // The ticket is at index 1, as in every call in this class that has no other out
            // value.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginRelTypeRemoveAttrDef(string AuthTicket, string Id, string AttrDefId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelTypeRemoveAttrDef", new object[] {
                        AuthTicket,
                        Id,
                        AttrDefId}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the Begin call and reads the same two slots.
        /// </summary>
        public ServiceResult EndRelTypeRemoveAttrDef(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        public void RelTypeRemoveAttrDefAsync(string AuthTicket, string Id, string AttrDefId) {
            this.RelTypeRemoveAttrDefAsync(AuthTicket, Id, AttrDefId, null);
        }
        
        /// <summary>
        /// Event-based form that reports through RelTypeRemoveAttrDefCompleted.
        /// </summary>
        public void RelTypeRemoveAttrDefAsync(string AuthTicket, string Id, string AttrDefId, object userState) {
            if ((this.RelTypeRemoveAttrDefOperationCompleted == null)) {
                this.RelTypeRemoveAttrDefOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelTypeRemoveAttrDefOperationCompleted);
            }
            this.InvokeAsync("RelTypeRemoveAttrDef", new object[] {
                        AuthTicket,
                        Id,
                        AttrDefId}, this.RelTypeRemoveAttrDefOperationCompleted, userState);
        }
        
        /// <summary>
        /// Typed event bridge; it drops the outcome when nothing is subscribed.
        /// </summary>
        private void OnRelTypeRemoveAttrDefOperationCompleted(object arg) {
            if ((this.RelTypeRemoveAttrDefCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelTypeRemoveAttrDefCompleted(this, new RelTypeRemoveAttrDefCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Besides the ticket and two ids, this call sends a Direction value as the fourth
        /// argument.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelTypeRemoveObjType", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelTypeRemoveObjType(string AuthTicket, string Id, string ObjTypeId, Direction Direction, out string AuthTicketUpdate) {
            // Four arguments go out in declaration order: ticket, relation type id, object type
            // id, direction.
            object[] results = this.Invoke("RelTypeRemoveObjType", new object[] {
                        AuthTicket,
                        Id,
                        ObjTypeId,
                        Direction});
            // The ticket is at index 1 because this call has no other out values.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin form with the same four arguments, placed before the callback and state.
        /// </summary>
        public System.IAsyncResult BeginRelTypeRemoveObjType(string AuthTicket, string Id, string ObjTypeId, Direction Direction, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelTypeRemoveObjType", new object[] {
                        AuthTicket,
                        Id,
                        ObjTypeId,
                        Direction}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the Begin call and reads the result and the ticket.
        /// </summary>
        public ServiceResult EndRelTypeRemoveObjType(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        public void RelTypeRemoveObjTypeAsync(string AuthTicket, string Id, string ObjTypeId, Direction Direction) {
            this.RelTypeRemoveObjTypeAsync(AuthTicket, Id, ObjTypeId, Direction, null);
        }
        
        /// <summary>
        /// Event-based form. The enum value travels in the argument array alongside the strings.
        /// </summary>
        public void RelTypeRemoveObjTypeAsync(string AuthTicket, string Id, string ObjTypeId, Direction Direction, object userState) {
            if ((this.RelTypeRemoveObjTypeOperationCompleted == null)) {
                this.RelTypeRemoveObjTypeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelTypeRemoveObjTypeOperationCompleted);
            }
            this.InvokeAsync("RelTypeRemoveObjType", new object[] {
                        AuthTicket,
                        Id,
                        ObjTypeId,
                        Direction}, this.RelTypeRemoveObjTypeOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards completion to RelTypeRemoveObjTypeCompleted if it has a subscriber.
        /// </summary>
        private void OnRelTypeRemoveObjTypeOperationCompleted(object arg) {
            if ((this.RelTypeRemoveObjTypeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelTypeRemoveObjTypeCompleted(this, new RelTypeRemoveObjTypeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends an array of attribute definition ids. XmlElement turns each id into a repeated
        /// sibling element, so the array order is the order the server receives.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelTypeSetAttrDefIndices", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelTypeSetAttrDefIndices(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute("AttrDefIds")] string[] AttrDefIds, out string AuthTicketUpdate) {
            // The whole array is passed as one argument, and the base class serializes its
            // contents.
            object[] results = this.Invoke("RelTypeSetAttrDefIndices", new object[] {
                        AuthTicket,
                        Id,
                        AttrDefIds});
            // The ticket is at index 1.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin form sending the same array.
        /// </summary>
        public System.IAsyncResult BeginRelTypeSetAttrDefIndices(string AuthTicket, string Id, string[] AttrDefIds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelTypeSetAttrDefIndices", new object[] {
                        AuthTicket,
                        Id,
                        AttrDefIds}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the Begin call and reads the result and the ticket.
        /// </summary>
        public ServiceResult EndRelTypeSetAttrDefIndices(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        public void RelTypeSetAttrDefIndicesAsync(string AuthTicket, string Id, string[] AttrDefIds) {
            this.RelTypeSetAttrDefIndicesAsync(AuthTicket, Id, AttrDefIds, null);
        }
        
        /// <summary>
        /// Event-based form that reports through RelTypeSetAttrDefIndicesCompleted.
        /// </summary>
        public void RelTypeSetAttrDefIndicesAsync(string AuthTicket, string Id, string[] AttrDefIds, object userState) {
            if ((this.RelTypeSetAttrDefIndicesOperationCompleted == null)) {
                this.RelTypeSetAttrDefIndicesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelTypeSetAttrDefIndicesOperationCompleted);
            }
            this.InvokeAsync("RelTypeSetAttrDefIndices", new object[] {
                        AuthTicket,
                        Id,
                        AttrDefIds}, this.RelTypeSetAttrDefIndicesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Typed event bridge; the outcome is dropped when there is no subscriber.
        /// </summary>
        private void OnRelTypeSetAttrDefIndicesOperationCompleted(object arg) {
            if ((this.RelTypeSetAttrDefIndicesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelTypeSetAttrDefIndicesCompleted(this, new RelTypeSetAttrDefIndicesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Writes the boolean flag that RelTypeGetExtended reads. The reply carries only the result
        /// and the updated ticket.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelTypeSetExtended", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelTypeSetExtended(string AuthTicket, string Id, bool Extended, out string AuthTicketUpdate) {
            // The bool is boxed into the argument array and serialized as an XML boolean.
            object[] results = this.Invoke("RelTypeSetExtended", new object[] {
                        AuthTicket,
                        Id,
                        Extended});
            // The ticket is at index 1.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin form of the setter; finish it with EndRelTypeSetExtended.
        /// </summary>
        public System.IAsyncResult BeginRelTypeSetExtended(string AuthTicket, string Id, bool Extended, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelTypeSetExtended", new object[] {
                        AuthTicket,
                        Id,
                        Extended}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the Begin call, then unpacks the result and the ticket.
        /// </summary>
        public ServiceResult EndRelTypeSetExtended(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Overload that passes a null userState to the event-based setter.
        /// </summary>
        public void RelTypeSetExtendedAsync(string AuthTicket, string Id, bool Extended) {
            this.RelTypeSetExtendedAsync(AuthTicket, Id, Extended, null);
        }
    }
}
