#pragma warning disable 1591

namespace RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    public partial class StudioServiceWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// Finishes an asynchronous ping; asyncResult must be the one returned when the call began.
        /// EndInvoke waits for the response if it has not arrived yet and rethrows here any failure
        /// of the call, so the outputs below are only read after a completed exchange.
        /// </summary>
        public ServiceResult EndPing(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            // The ping sends only the ticket and has no out value but the ticket, so the ticket
            // sits at slot 1 and the ServiceResult at slot 0.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }

        /// <summary>
        /// Overload that passes a null userState; calls started this way cannot be singled out
        /// later through CancelAsync, but any number of them may be pending at once.
        /// </summary>
        public void PingAsync(string AuthTicket) {
            this.PingAsync(AuthTicket, null);
        }

        public void PingAsync(string AuthTicket, object userState) {
            // The completion delegate is built on the first event-style ping and kept in the
            // field, so every later call reuses the same instance instead of allocating a new one.
            if ((this.PingOperationCompleted == null)) {
                this.PingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPingOperationCompleted);
            }
            // Returns at once; the base class sends the request in the background and, when it
            // ends, posts PingOperationCompleted with an InvokeCompletedEventArgs to the
            // synchronization context captured now, such as a UI thread. A non-null userState also
            // serves as the CancelAsync token and must not equal the state of a call still
            // pending, or the base class throws an ArgumentException.
            this.InvokeAsync("Ping", new object[] {
                        AuthTicket}, this.PingOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured context after the ping ends. When nobody has subscribed to
        /// PingCompleted, the outcome, including any error, is dropped without any notice to the
        /// caller.
        /// </summary>
        private void OnPingOperationCompleted(object arg) {
            if ((this.PingCompleted != null)) {
                // The posted state is always the base class's InvokeCompletedEventArgs, so this
                // cast holds; failures arrive through Error and Cancelled rather than as a thrown
                // exception.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PingCompleted(this, new PingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Document/literal wrapped: the request is one element named after the operation in the
        /// request namespace, holding the parameters as child elements in the order listed, and the
        /// response is read back the same way. BeginProfileCreate and ProfileCreateAsync use this
        /// attribute too, because they pass the same name string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ProfileCreate", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ProfileCreate(string AuthTicket, string Name, string Description, out string Id, out string AuthTicketUpdate) {
            // Blocks until the response returns. The array order AuthTicket, Name, Description
            // must match the signature, because the base class maps values to message parts by
            // position; a SOAP fault from the service surfaces as an exception rather than as a
            // ServiceResult.
            object[] results = this.Invoke("ProfileCreate", new object[] {
                        AuthTicket,
                        Name,
                        Description});
            // Id lands in slot 1 and the ticket in slot 2, following the two out parameters in
            // declaration order; reordering those out parameters would require swapping these
            // indexes too.
            Id = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts the same request without blocking; the returned IAsyncResult must later be handed
        /// to EndProfileCreate, which is where the outputs and any failure surface. A non-null
        /// callback runs once the response is ready.
        /// </summary>
        public System.IAsyncResult BeginProfileCreate(string AuthTicket, string Name, string Description, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ProfileCreate", new object[] {
                        AuthTicket,
                        Name,
                        Description}, callback, asyncState);
        }
        
        /// <summary>
        /// Uses the same slot layout as the blocking ProfileCreate, so both must change together
        /// whenever the operation's outputs change.
        /// </summary>
        public ServiceResult EndProfileCreate(System.IAsyncResult asyncResult, out string Id, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            Id = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload; the outcome is reported only through ProfileCreateCompleted.
        /// </summary>
        public void ProfileCreateAsync(string AuthTicket, string Name, string Description) {
            this.ProfileCreateAsync(AuthTicket, Name, Description, null);
        }
        
        public void ProfileCreateAsync(string AuthTicket, string Name, string Description, object userState) {
            // Lazy, one-time creation of the completion delegate, as for every event-style
            // operation here.
            if ((this.ProfileCreateOperationCompleted == null)) {
                this.ProfileCreateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnProfileCreateOperationCompleted);
            }
            // The input array repeats the order of the blocking call; the Id and ticket reach
            // subscribers later through the Results of the posted event args, in the same slots.
            this.InvokeAsync("ProfileCreate", new object[] {
                        AuthTicket,
                        Name,
                        Description}, this.ProfileCreateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the raw outcome in ProfileCreateCompletedEventArgs for subscribers; with no
        /// subscriber, the created Id and the new ticket are lost.
        /// </summary>
        private void OnProfileCreateOperationCompleted(object arg) {
            if ((this.ProfileCreateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ProfileCreateCompleted(this, new ProfileCreateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Only one out parameter follows the result here, so the ticket sits at slot 1, not at
        /// slot 2 as in ProfileCreate; in every operation the ticket index equals the number of out
        /// values before it plus one.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ProfileDestroy", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ProfileDestroy(string AuthTicket, string Id, out string AuthTicketUpdate) {
            // Sends the ticket and the Id of the profile to remove, in that order.
            object[] results = this.Invoke("ProfileDestroy", new object[] {
                        AuthTicket,
                        Id});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous start of the delete; the outputs are read through EndProfileDestroy with
        /// the matching IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginProfileDestroy(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ProfileDestroy", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <summary>
        /// Same two-slot layout as the blocking ProfileDestroy: result at 0, ticket at 1.
        /// </summary>
        public ServiceResult EndProfileDestroy(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload, so this delete cannot be cancelled individually.
        /// </summary>
        public void ProfileDestroyAsync(string AuthTicket, string Id) {
            this.ProfileDestroyAsync(AuthTicket, Id, null);
        }
        
        public void ProfileDestroyAsync(string AuthTicket, string Id, object userState) {
            // Creates the delete's completion delegate only on first use.
            if ((this.ProfileDestroyOperationCompleted == null)) {
                this.ProfileDestroyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnProfileDestroyOperationCompleted);
            }
            // Delete in the background; the result reaches ProfileDestroyCompleted on the captured
            // context.
            this.InvokeAsync("ProfileDestroy", new object[] {
                        AuthTicket,
                        Id}, this.ProfileDestroyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the delete's outcome to ProfileDestroyCompleted subscribers, if there are any;
        /// otherwise it is dropped.
        /// </summary>
        private void OnProfileDestroyOperationCompleted(object arg) {
            if ((this.ProfileDestroyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ProfileDestroyCompleted(this, new ProfileDestroyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The XmlElement attribute on ProfileList makes each ProfileInfo appear as its own
        /// repeated ProfileList element directly in the response, with no enclosing array element;
        /// the Begin/End and Async forms get the same mapping through the shared operation name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ProfileGetList", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ProfileGetList(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute("ProfileList")] out ProfileInfo[] ProfileList, out string AuthTicketUpdate) {
            // Only the ticket is sent; the list comes back in slot 1 and the refreshed ticket in
            // slot 2.
            object[] results = this.Invoke("ProfileGetList", new object[] {
                        AuthTicket});
            ProfileList = ((ProfileInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts the list request without blocking; pass the returned IAsyncResult to
        /// EndProfileGetList.
        /// </summary>
        public System.IAsyncResult BeginProfileGetList(string AuthTicket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ProfileGetList", new object[] {
                        AuthTicket}, callback, asyncState);
        }
        
        /// <summary>
        /// Reads the list and ticket from the same slots as the blocking ProfileGetList.
        /// </summary>
        public ServiceResult EndProfileGetList(System.IAsyncResult asyncResult, out ProfileInfo[] ProfileList, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            ProfileList = ((ProfileInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload of the event-style list request.
        /// </summary>
        public void ProfileGetListAsync(string AuthTicket) {
            this.ProfileGetListAsync(AuthTicket, null);
        }
        
        public void ProfileGetListAsync(string AuthTicket, object userState) {
            // One completion delegate for all list requests, made on the first call.
            if ((this.ProfileGetListOperationCompleted == null)) {
                this.ProfileGetListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnProfileGetListOperationCompleted);
            }
            // The list reaches subscribers in slot 1 of the results carried by the completion
            // event.
            this.InvokeAsync("ProfileGetList", new object[] {
                        AuthTicket}, this.ProfileGetListOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds ProfileGetListCompletedEventArgs from the raw outcome; no subscriber means the
        /// list is discarded.
        /// </summary>
        private void OnProfileGetListOperationCompleted(object arg) {
            if ((this.ProfileGetListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ProfileGetListCompleted(this, new ProfileGetListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// A whole ProfileInfo is sent as a single child element named ProfileInfo; the response
        /// carries no object back, only the result and the ticket.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ProfileUpdate", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ProfileUpdate(string AuthTicket, ProfileInfo ProfileInfo, out string AuthTicketUpdate) {
            // The ProfileInfo object follows the ticket in the array, matching the parameter order
            // of the signature.
            object[] results = this.Invoke("ProfileUpdate", new object[] {
                        AuthTicket,
                        ProfileInfo});
            // No data comes back beyond the ticket, so it sits at slot 1.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form of the profile update; finish it with EndProfileUpdate.
        /// </summary>
        public System.IAsyncResult BeginProfileUpdate(string AuthTicket, ProfileInfo ProfileInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ProfileUpdate", new object[] {
                        AuthTicket,
                        ProfileInfo}, callback, asyncState);
        }
        
        /// <summary>
        /// Same result and ticket slots as the blocking ProfileUpdate.
        /// </summary>
        public ServiceResult EndProfileUpdate(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload of the event-style update.
        /// </summary>
        public void ProfileUpdateAsync(string AuthTicket, ProfileInfo ProfileInfo) {
            this.ProfileUpdateAsync(AuthTicket, ProfileInfo, null);
        }
        
        public void ProfileUpdateAsync(string AuthTicket, ProfileInfo ProfileInfo, object userState) {
            // Delegate for update completions, created once on first use.
            if ((this.ProfileUpdateOperationCompleted == null)) {
                this.ProfileUpdateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnProfileUpdateOperationCompleted);
            }
            // The ProfileInfo reference goes into the request array; it is serialized when the
            // background call sends the request.
            this.InvokeAsync("ProfileUpdate", new object[] {
                        AuthTicket,
                        ProfileInfo}, this.ProfileUpdateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ProfileUpdateCompleted with the outcome, only when a handler is attached.
        /// </summary>
        private void OnProfileUpdateOperationCompleted(object arg) {
            if ((this.ProfileUpdateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ProfileUpdateCompleted(this, new ProfileUpdateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// The same wrapped document/literal shape applies, here with four inputs and two outputs.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/QualificationCreate", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult QualificationCreate(string AuthTicket, string Name, string DisplayName, string Description, out string Id, out string AuthTicketUpdate) {
            // Name, DisplayName and Description are all strings, so swapping two of them in this
            // array would still compile while sending, for example, the display name as the Name
            // element; the order must follow the signature.
            object[] results = this.Invoke("QualificationCreate", new object[] {
                        AuthTicket,
                        Name,
                        DisplayName,
                        Description});
            // As in ProfileCreate, the new Id comes back in slot 1 and the ticket in slot 2.
            Id = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start with the same four inputs in the same order; finish with
        /// EndQualificationCreate.
        /// </summary>
        public System.IAsyncResult BeginQualificationCreate(string AuthTicket, string Name, string DisplayName, string Description, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("QualificationCreate", new object[] {
                        AuthTicket,
                        Name,
                        DisplayName,
                        Description}, callback, asyncState);
        }
        
        /// <summary>
        /// Slot layout matches the blocking QualificationCreate: result, Id, ticket.
        /// </summary>
        public ServiceResult EndQualificationCreate(System.IAsyncResult asyncResult, out string Id, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            Id = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload of the event-style create.
        /// </summary>
        public void QualificationCreateAsync(string AuthTicket, string Name, string DisplayName, string Description) {
            this.QualificationCreateAsync(AuthTicket, Name, DisplayName, Description, null);
        }
        
        public void QualificationCreateAsync(string AuthTicket, string Name, string DisplayName, string Description, object userState) {
            // Created on the first event-style create and reused afterwards.
            if ((this.QualificationCreateOperationCompleted == null)) {
                this.QualificationCreateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQualificationCreateOperationCompleted);
            }
            // Input order is the same as in the blocking call; the Id reaches subscribers in slot
            // 1 of the event's results.
            this.InvokeAsync("QualificationCreate", new object[] {
                        AuthTicket,
                        Name,
                        DisplayName,
                        Description}, this.QualificationCreateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the creation outcome to QualificationCreateCompleted subscribers; without one
        /// the new Id is never seen.
        /// </summary>
        private void OnQualificationCreateOperationCompleted(object arg) {
            if ((this.QualificationCreateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.QualificationCreateCompleted(this, new QualificationCreateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Removes a qualification by Id; the message holds only the ticket and the Id.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/QualificationDestroy", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult QualificationDestroy(string AuthTicket, string Id, out string AuthTicketUpdate) {
            // Ticket first, then Id, matching the declared parameters.
            object[] results = this.Invoke("QualificationDestroy", new object[] {
                        AuthTicket,
                        Id});
            // One out value only, so the ticket sits at slot 1.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous delete of a qualification; finish it with EndQualificationDestroy.
        /// </summary>
        public System.IAsyncResult BeginQualificationDestroy(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("QualificationDestroy", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <summary>
        /// Same two slots as the blocking QualificationDestroy.
        /// </summary>
        public ServiceResult EndQualificationDestroy(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload of the event-style delete.
        /// </summary>
        public void QualificationDestroyAsync(string AuthTicket, string Id) {
            this.QualificationDestroyAsync(AuthTicket, Id, null);
        }
        
        public void QualificationDestroyAsync(string AuthTicket, string Id, object userState) {
            // Completion delegate for qualification deletes, made once.
            if ((this.QualificationDestroyOperationCompleted == null)) {
                this.QualificationDestroyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQualificationDestroyOperationCompleted);
            }
            // Delete runs in the background and reports through QualificationDestroyCompleted.
            this.InvokeAsync("QualificationDestroy", new object[] {
                        AuthTicket,
                        Id}, this.QualificationDestroyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises QualificationDestroyCompleted with the outcome when a handler exists.
        /// </summary>
        private void OnQualificationDestroyOperationCompleted(object arg) {
            if ((this.QualificationDestroyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.QualificationDestroyCompleted(this, new QualificationDestroyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The XmlElement attribute on QualificationEntryList puts each QualificationAssignmentInfo
        /// in its own repeated element with no wrapper; AuthItemType, an enum, is written by the
        /// XML serializer as the text of its member name by default.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/QualificationGetAssignments", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult QualificationGetAssignments(string AuthTicket, AuthorizedItemType AuthItemType, string Id, [System.Xml.Serialization.XmlElementAttribute("QualificationEntryList")] out QualificationAssignmentInfo[] QualificationEntryList, out string AuthTicketUpdate) {
            // The ticket, the kind of item and its Id together select the item whose assignments
            // are requested; all three go in signature order.
            object[] results = this.Invoke("QualificationGetAssignments", new object[] {
                        AuthTicket,
                        AuthItemType,
                        Id});
            // The assignment array comes back in slot 1 and the ticket in slot 2.
            QualificationEntryList = ((QualificationAssignmentInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking form of the assignment lookup; finish it with
        /// EndQualificationGetAssignments.
        /// </summary>
        public System.IAsyncResult BeginQualificationGetAssignments(string AuthTicket, AuthorizedItemType AuthItemType, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("QualificationGetAssignments", new object[] {
                        AuthTicket,
                        AuthItemType,
                        Id}, callback, asyncState);
        }
        
        /// <summary>
        /// Reads the assignments and ticket from the same slots as the blocking call.
        /// </summary>
        public ServiceResult EndQualificationGetAssignments(System.IAsyncResult asyncResult, out QualificationAssignmentInfo[] QualificationEntryList, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            QualificationEntryList = ((QualificationAssignmentInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload of the event-style lookup.
        /// </summary>
        public void QualificationGetAssignmentsAsync(string AuthTicket, AuthorizedItemType AuthItemType, string Id) {
            this.QualificationGetAssignmentsAsync(AuthTicket, AuthItemType, Id, null);
        }
        
        public void QualificationGetAssignmentsAsync(string AuthTicket, AuthorizedItemType AuthItemType, string Id, object userState) {
            // Delegate for assignment lookups, created on first use.
            if ((this.QualificationGetAssignmentsOperationCompleted == null)) {
                this.QualificationGetAssignmentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQualificationGetAssignmentsOperationCompleted);
            }
            // Input order matches the blocking call; the array reaches subscribers in slot 1 of
            // the event's results.
            this.InvokeAsync("QualificationGetAssignments", new object[] {
                        AuthTicket,
                        AuthItemType,
                        Id}, this.QualificationGetAssignmentsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds QualificationGetAssignmentsCompletedEventArgs for subscribers; no subscriber
        /// means the result is dropped.
        /// </summary>
        private void OnQualificationGetAssignmentsOperationCompleted(object arg) {
            if ((this.QualificationGetAssignmentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.QualificationGetAssignmentsCompleted(this, new QualificationGetAssignmentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Each QualificationInfo is serialized as its own repeated QualificationList element, with
        /// no enclosing element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/QualificationGetList", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult QualificationGetList(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute("QualificationList")] out QualificationInfo[] QualificationList, out string AuthTicketUpdate) {
            // Only the ticket is sent; the list returns in slot 1 and the ticket in slot 2.
            object[] results = this.Invoke("QualificationGetList", new object[] {
                        AuthTicket});
            QualificationList = ((QualificationInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous list request; hand the IAsyncResult to EndQualificationGetList.
        /// </summary>
        public System.IAsyncResult BeginQualificationGetList(string AuthTicket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("QualificationGetList", new object[] {
                        AuthTicket}, callback, asyncState);
        }
        
        /// <summary>
        /// Same slot layout as the blocking QualificationGetList.
        /// </summary>
        public ServiceResult EndQualificationGetList(System.IAsyncResult asyncResult, out QualificationInfo[] QualificationList, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            QualificationList = ((QualificationInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload of the event-style list request.
        /// </summary>
        public void QualificationGetListAsync(string AuthTicket) {
            this.QualificationGetListAsync(AuthTicket, null);
        }
        
        public void QualificationGetListAsync(string AuthTicket, object userState) {
            // One delegate for all qualification list completions.
            if ((this.QualificationGetListOperationCompleted == null)) {
                this.QualificationGetListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQualificationGetListOperationCompleted);
            }
            // Sends only the ticket; the list reaches QualificationGetListCompleted subscribers.
            this.InvokeAsync("QualificationGetList", new object[] {
                        AuthTicket}, this.QualificationGetListOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises QualificationGetListCompleted when someone listens, otherwise the list is
        /// discarded.
        /// </summary>
        private void OnQualificationGetListOperationCompleted(object arg) {
            if ((this.QualificationGetListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.QualificationGetListCompleted(this, new QualificationGetListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Six inputs, with PropagateToSubItems written as an XML boolean; the response carries
        /// only the result and ticket.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/QualificationRemoveAssignment", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult QualificationRemoveAssignment(string AuthTicket, string QualificationName, AuthorizedItemType AuthItemType, string Id, string PartyName, bool PropagateToSubItems, out string AuthTicketUpdate) {
            // Four of the six values are strings, so their positions in this array, not their
            // names, decide which message element each fills; keep it in step with the signature.
            object[] results = this.Invoke("QualificationRemoveAssignment", new object[] {
                        AuthTicket,
                        QualificationName,
                        AuthItemType,
                        Id,
                        PartyName,
                        PropagateToSubItems});
            // No data comes back, so the ticket is at slot 1.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking removal with the same six inputs; finish it with
        /// EndQualificationRemoveAssignment.
        /// </summary>
        public System.IAsyncResult BeginQualificationRemoveAssignment(string AuthTicket, string QualificationName, AuthorizedItemType AuthItemType, string Id, string PartyName, bool PropagateToSubItems, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("QualificationRemoveAssignment", new object[] {
                        AuthTicket,
                        QualificationName,
                        AuthItemType,
                        Id,
                        PartyName,
                        PropagateToSubItems}, callback, asyncState);
        }
        
        /// <summary>
        /// Same two-slot layout as the blocking removal.
        /// </summary>
        public ServiceResult EndQualificationRemoveAssignment(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload of the event-style removal.
        /// </summary>
        public void QualificationRemoveAssignmentAsync(string AuthTicket, string QualificationName, AuthorizedItemType AuthItemType, string Id, string PartyName, bool PropagateToSubItems) {
            this.QualificationRemoveAssignmentAsync(AuthTicket, QualificationName, AuthItemType, Id, PartyName, PropagateToSubItems, null);
        }
        
        public void QualificationRemoveAssignmentAsync(string AuthTicket, string QualificationName, AuthorizedItemType AuthItemType, string Id, string PartyName, bool PropagateToSubItems, object userState) {
            // Completion delegate for removals, created once.
            if ((this.QualificationRemoveAssignmentOperationCompleted == null)) {
                this.QualificationRemoveAssignmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQualificationRemoveAssignmentOperationCompleted);
            }
            // Same six values in the same order as the blocking call; the outcome goes to
            // QualificationRemoveAssignmentCompleted.
            this.InvokeAsync("QualificationRemoveAssignment", new object[] {
                        AuthTicket,
                        QualificationName,
                        AuthItemType,
                        Id,
                        PartyName,
                        PropagateToSubItems}, this.QualificationRemoveAssignmentOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the removal outcome to subscribers, if any are attached.
        /// </summary>
        private void OnQualificationRemoveAssignmentOperationCompleted(object arg) {
            if ((this.QualificationRemoveAssignmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.QualificationRemoveAssignmentCompleted(this, new QualificationRemoveAssignmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes exactly the same parameters as QualificationRemoveAssignment; only the operation
        /// name and SOAP action differ, so the name string alone decides whether an assignment is
        /// set or removed on the service.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/QualificationSetAssignment", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult QualificationSetAssignment(string AuthTicket, string QualificationName, AuthorizedItemType AuthItemType, string Id, string PartyName, bool PropagateToSubItems, out string AuthTicketUpdate) {
            // "QualificationSetAssignment" here must not be confused with the removal's name,
            // since an identical argument list would be accepted either way.
            object[] results = this.Invoke("QualificationSetAssignment", new object[] {
                        AuthTicket,
                        QualificationName,
                        AuthItemType,
                        Id,
                        PartyName,
                        PropagateToSubItems});
            // Ticket at slot 1, since no other out value precedes it.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking set; finish it with EndQualificationSetAssignment.
        /// </summary>
        public System.IAsyncResult BeginQualificationSetAssignment(string AuthTicket, string QualificationName, AuthorizedItemType AuthItemType, string Id, string PartyName, bool PropagateToSubItems, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("QualificationSetAssignment", new object[] {
                        AuthTicket,
                        QualificationName,
                        AuthItemType,
                        Id,
                        PartyName,
                        PropagateToSubItems}, callback, asyncState);
        }
        
        /// <summary>
        /// Same two-slot layout as the blocking QualificationSetAssignment.
        /// </summary>
        public ServiceResult EndQualificationSetAssignment(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload of the event-style set.
        /// </summary>
        public void QualificationSetAssignmentAsync(string AuthTicket, string QualificationName, AuthorizedItemType AuthItemType, string Id, string PartyName, bool PropagateToSubItems) {
            this.QualificationSetAssignmentAsync(AuthTicket, QualificationName, AuthItemType, Id, PartyName, PropagateToSubItems, null);
        }
        
        public void QualificationSetAssignmentAsync(string AuthTicket, string QualificationName, AuthorizedItemType AuthItemType, string Id, string PartyName, bool PropagateToSubItems, object userState) {
            // Delegate for set completions, created on the first call.
            if ((this.QualificationSetAssignmentOperationCompleted == null)) {
                this.QualificationSetAssignmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQualificationSetAssignmentOperationCompleted);
            }
            // Background set with the same six inputs in signature order.
            this.InvokeAsync("QualificationSetAssignment", new object[] {
                        AuthTicket,
                        QualificationName,
                        AuthItemType,
                        Id,
                        PartyName,
                        PropagateToSubItems}, this.QualificationSetAssignmentOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises QualificationSetAssignmentCompleted with the outcome when a handler is attached.
        /// </summary>
        private void OnQualificationSetAssignmentOperationCompleted(object arg) {
            if ((this.QualificationSetAssignmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.QualificationSetAssignmentCompleted(this, new QualificationSetAssignmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends a full QualificationInfo as one child element; only the result and ticket come
        /// back.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/QualificationUpdate", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult QualificationUpdate(string AuthTicket, QualificationInfo QualificationInfo, out string AuthTicketUpdate) {
            // The QualificationInfo object follows the ticket, matching the signature.
            object[] results = this.Invoke("QualificationUpdate", new object[] {
                        AuthTicket,
                        QualificationInfo});
            // Ticket in slot 1.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous qualification update; finish with EndQualificationUpdate.
        /// </summary>
        public System.IAsyncResult BeginQualificationUpdate(string AuthTicket, QualificationInfo QualificationInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("QualificationUpdate", new object[] {
                        AuthTicket,
                        QualificationInfo}, callback, asyncState);
        }
        
        /// <summary>
        /// Same slots as the blocking QualificationUpdate.
        /// </summary>
        public ServiceResult EndQualificationUpdate(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload of the event-style update.
        /// </summary>
        public void QualificationUpdateAsync(string AuthTicket, QualificationInfo QualificationInfo) {
            this.QualificationUpdateAsync(AuthTicket, QualificationInfo, null);
        }
        
        public void QualificationUpdateAsync(string AuthTicket, QualificationInfo QualificationInfo, object userState) {
            // Delegate for qualification update completions, created once.
            if ((this.QualificationUpdateOperationCompleted == null)) {
                this.QualificationUpdateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQualificationUpdateOperationCompleted);
            }
            // The object is serialized when the background request is sent.
            this.InvokeAsync("QualificationUpdate", new object[] {
                        AuthTicket,
                        QualificationInfo}, this.QualificationUpdateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the update outcome to QualificationUpdateCompleted subscribers, if any.
        /// </summary>
        private void OnQualificationUpdateOperationCompleted(object arg) {
            if ((this.QualificationUpdateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.QualificationUpdateCompleted(this, new QualificationUpdateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Links two objects through a relationship type; unlike the create calls above, the
        /// response returns a whole RelationshipInfo object rather than an Id string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelationshipCreate", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelationshipCreate(string AuthTicket, string RelTypeId, string ObjectFromId, string ObjectToId, out RelationshipInfo RelationshipInfo, out string AuthTicketUpdate) {
            // RelTypeId, ObjectFromId and ObjectToId are all strings, so swapping the from and to
            // Ids in this array would compile and send the link in the opposite direction; order
            // follows the signature.
            object[] results = this.Invoke("RelationshipCreate", new object[] {
                        AuthTicket,
                        RelTypeId,
                        ObjectFromId,
                        ObjectToId});
            // The RelationshipInfo comes back in slot 1 and the ticket in slot 2.
            RelationshipInfo = ((RelationshipInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking form; finish it with EndRelationshipCreate using the returned IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginRelationshipCreate(string AuthTicket, string RelTypeId, string ObjectFromId, string ObjectToId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelationshipCreate", new object[] {
                        AuthTicket,
                        RelTypeId,
                        ObjectFromId,
                        ObjectToId}, callback, asyncState);
        }
        
        /// <summary>
        /// Reads the RelationshipInfo and ticket from the same slots as the blocking
        /// RelationshipCreate.
        /// </summary>
        public ServiceResult EndRelationshipCreate(System.IAsyncResult asyncResult, out RelationshipInfo RelationshipInfo, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            RelationshipInfo = ((RelationshipInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload of the event-style relationship create.
        /// </summary>
        public void RelationshipCreateAsync(string AuthTicket, string RelTypeId, string ObjectFromId, string ObjectToId) {
            this.RelationshipCreateAsync(AuthTicket, RelTypeId, ObjectFromId, ObjectToId, null);
        }
        
        public void RelationshipCreateAsync(string AuthTicket, string RelTypeId, string ObjectFromId, string ObjectToId, object userState) {
            // Delegate for relationship create completions, made on first use.
            if ((this.RelationshipCreateOperationCompleted == null)) {
                this.RelationshipCreateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelationshipCreateOperationCompleted);
            }
            // Same four inputs in the same order; the RelationshipInfo reaches subscribers in slot
            // 1 of the event's results.
            this.InvokeAsync("RelationshipCreate", new object[] {
                        AuthTicket,
                        RelTypeId,
                        ObjectFromId,
                        ObjectToId}, this.RelationshipCreateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds RelationshipCreateCompletedEventArgs for subscribers; with none attached, the new
        /// relationship's data and ticket are dropped.
        /// </summary>
        private void OnRelationshipCreateOperationCompleted(object arg) {
            if ((this.RelationshipCreateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelationshipCreateCompleted(this, new RelationshipCreateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}

#pragma warning restore 1591
