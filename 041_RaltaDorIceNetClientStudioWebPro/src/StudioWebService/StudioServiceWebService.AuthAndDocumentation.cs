/*
 * Client-side SOAP proxy calls for attribute-type updates, authorization assignments and
 * development documentation, each offered in three calling styles on top of
 * SoapHttpClientProtocol. A synchronous method calls Invoke and unpacks the returned object array:
 * index 0 is the ServiceResult in every operation here, the other out values follow in declaration
 * order, and AuthTicketUpdate is always last. Begin/End pairs split the same request into two
 * IAsyncResult halves, and each End method unpacks the array with the same layout. The ...Async
 * overloads go through InvokeAsync with a SendOrPostCallback field per operation, created on first
 * use, whose handler raises a typed Completed event only when someone has subscribed.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    public partial class StudioServiceWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// Sends the ticket, Id and EnumValueList without blocking. The array order must match the
        /// order the operation's request expects, because the proxy maps these values by position,
        /// not by name. Keep the returned IAsyncResult and pass it to
        /// EndAttrTypeSetEnumValueIndices to get the outcome.
        /// </summary>
        public System.IAsyncResult BeginAttrTypeSetEnumValueIndices(string AuthTicket, string Id, string[] EnumValueList, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AttrTypeSetEnumValueIndices", new object[] {
                        AuthTicket,
                        Id,
                        EnumValueList}, callback, asyncState);
        }
        
        public ServiceResult EndAttrTypeSetEnumValueIndices(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            // If the reply has not arrived yet, EndInvoke waits for it. Any failure of the call,
            // such as a SOAP fault or a transport error, is thrown here instead of being returned.
            object[] results = this.EndInvoke(asyncResult);
            // This operation has only one out value, so the reply array has two slots:
            // [ServiceResult, AuthTicketUpdate].
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState, so the completion event's UserState is null and this call
        /// cannot be told apart from other pending calls of the same operation.
        /// </summary>
        public void AttrTypeSetEnumValueIndicesAsync(string AuthTicket, string Id, string[] EnumValueList) {
            this.AttrTypeSetEnumValueIndicesAsync(AuthTicket, Id, EnumValueList, null);
        }
        
        public void AttrTypeSetEnumValueIndicesAsync(string AuthTicket, string Id, string[] EnumValueList, object userState) {
            // The delegate is created once and kept in its field, so later calls reuse the same
            // instance. It always wraps OnAttrTypeSetEnumValueIndicesOperationCompleted.
            if ((this.AttrTypeSetEnumValueIndicesOperationCompleted == null)) {
                this.AttrTypeSetEnumValueIndicesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAttrTypeSetEnumValueIndicesOperationCompleted);
            }
            // Returns at once. InvokeAsync posts the completion delegate through the
            // synchronization context that was current when this method ran, so a caller on a UI
            // thread gets the event back on that thread.
            this.InvokeAsync("AttrTypeSetEnumValueIndices", new object[] {
                        AuthTicket,
                        Id,
                        EnumValueList}, this.AttrTypeSetEnumValueIndicesOperationCompleted, userState);
        }
        
        /// <summary>
        /// arg is the InvokeCompletedEventArgs that InvokeAsync produced. It carries the raw result
        /// array, any error, the cancelled flag and the caller's userState.
        /// </summary>
        private void OnAttrTypeSetEnumValueIndicesOperationCompleted(object arg) {
            // With no subscriber the completion is dropped, error included. A caller of the Async
            // overloads must therefore attach to AttrTypeSetEnumValueIndicesCompleted to learn the
            // outcome.
            if ((this.AttrTypeSetEnumValueIndicesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results is passed on unopened, in the same two-slot layout that
                // EndAttrTypeSetEnumValueIndices reads.
                this.AttrTypeSetEnumValueIndicesCompleted(this, new AttrTypeSetEnumValueIndicesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Sends one AttrTypeInfo object and blocks until the reply comes. The attribute sets the
        /// SOAPAction header and the request and response namespaces. With Wrapped, literal style,
        /// the parameters travel as child elements of one element named after the method, and each
        /// child is named after its parameter.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/AttrTypeUpdate", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult AttrTypeUpdate(string AuthTicket, AttrTypeInfo AttrTypeInfo, out string AuthTicketUpdate) {
            // XmlSerializer writes AttrTypeInfo as a nested element, so its public members decide
            // what is sent. A SOAP fault comes back as an exception thrown from Invoke, which
            // means results is only read after a normal reply.
            object[] results = this.Invoke("AttrTypeUpdate", new object[] {
                        AuthTicket,
                        AttrTypeInfo});
            // Reply layout is [ServiceResult, AuthTicketUpdate]. The out value is set before the
            // return because C# requires every out parameter to be assigned on each path that
            // returns.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Same two-value request as AttrTypeUpdate. The callback, when not null, runs when the
        /// call completes, possibly on a thread other than the caller's. asyncState comes back as
        /// IAsyncResult.AsyncState.
        /// </summary>
        public System.IAsyncResult BeginAttrTypeUpdate(string AuthTicket, AttrTypeInfo AttrTypeInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AttrTypeUpdate", new object[] {
                        AuthTicket,
                        AttrTypeInfo}, callback, asyncState);
        }
        
        /// <summary>
        /// Takes the IAsyncResult returned by BeginAttrTypeUpdate and unpacks the same two-slot
        /// array as the synchronous call.
        /// </summary>
        public ServiceResult EndAttrTypeUpdate(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Same as the overload below with a null userState.
        /// </summary>
        public void AttrTypeUpdateAsync(string AuthTicket, AttrTypeInfo AttrTypeInfo) {
            this.AttrTypeUpdateAsync(AuthTicket, AttrTypeInfo, null);
        }
        
        /// <summary>
        /// Event-based variant. It returns immediately and reports through AttrTypeUpdateCompleted.
        /// userState comes back in the event args, and CancelAsync uses it as the key to find this
        /// call.
        /// </summary>
        public void AttrTypeUpdateAsync(string AuthTicket, AttrTypeInfo AttrTypeInfo, object userState) {
            if ((this.AttrTypeUpdateOperationCompleted == null)) {
                this.AttrTypeUpdateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAttrTypeUpdateOperationCompleted);
            }
            this.InvokeAsync("AttrTypeUpdate", new object[] {
                        AuthTicket,
                        AttrTypeInfo}, this.AttrTypeUpdateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs once for each AttrTypeUpdateAsync call that finishes, whether it succeeded, failed
        /// or was cancelled. Only Error and Cancelled in the event args tell these cases apart.
        /// </summary>
        private void OnAttrTypeUpdateOperationCompleted(object arg) {
            if ((this.AttrTypeUpdateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args receive the same array that EndAttrTypeUpdate would unpack,
                // [ServiceResult, AuthTicketUpdate].
                this.AttrTypeUpdateCompleted(this, new AttrTypeUpdateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Grants PartyId access to the item that AuthItemType and Id identify. The enum is written
        /// as its member name, and the int and bool are written as plain XML values, so AuthLevel 3
        /// goes out as an AuthLevel element containing 3.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/AuthAdd", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult AuthAdd(string AuthTicket, AuthorizedItemType AuthItemType, string Id, string PartyId, int AuthLevel, bool PropagateToSubItems, out string AuthTicketUpdate) {
            // The six values are boxed into the array in signature order. Swapping Id and PartyId
            // here would send each under the other's element and still compile, since both are
            // strings.
            object[] results = this.Invoke("AuthAdd", new object[] {
                        AuthTicket,
                        AuthItemType,
                        Id,
                        PartyId,
                        AuthLevel,
                        PropagateToSubItems});
            // Even with six inputs the reply has only two slots, [ServiceResult,
            // AuthTicketUpdate]. No input comes back.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Takes the same six request values as AuthAdd, followed by callback and asyncState. Those
        /// last two stay on the client and are never sent.
        /// </summary>
        public System.IAsyncResult BeginAuthAdd(string AuthTicket, AuthorizedItemType AuthItemType, string Id, string PartyId, int AuthLevel, bool PropagateToSubItems, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AuthAdd", new object[] {
                        AuthTicket,
                        AuthItemType,
                        Id,
                        PartyId,
                        AuthLevel,
                        PropagateToSubItems}, callback, asyncState);
        }
        
        /// <summary>
        /// Unpacks the reply of a BeginAuthAdd call. The layout is [ServiceResult,
        /// AuthTicketUpdate], just as in AuthAdd.
        /// </summary>
        public ServiceResult EndAuthAdd(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards all six values with a null userState.
        /// </summary>
        public void AuthAddAsync(string AuthTicket, AuthorizedItemType AuthItemType, string Id, string PartyId, int AuthLevel, bool PropagateToSubItems) {
            this.AuthAddAsync(AuthTicket, AuthItemType, Id, PartyId, AuthLevel, PropagateToSubItems, null);
        }
        
        public void AuthAddAsync(string AuthTicket, AuthorizedItemType AuthItemType, string Id, string PartyId, int AuthLevel, bool PropagateToSubItems, object userState) {
            // Created on the first AuthAddAsync call only. Every later call reuses this delegate.
            if ((this.AuthAddOperationCompleted == null)) {
                this.AuthAddOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAuthAddOperationCompleted);
            }
            // The argument array must repeat the exact order used by AuthAdd and BeginAuthAdd,
            // since all three describe the same wire request.
            this.InvokeAsync("AuthAdd", new object[] {
                        AuthTicket,
                        AuthItemType,
                        Id,
                        PartyId,
                        AuthLevel,
                        PropagateToSubItems}, this.AuthAddOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises AuthAddCompleted only when it has subscribers. Otherwise the outcome of the
        /// asynchronous AuthAdd is not reported anywhere.
        /// </summary>
        private void OnAuthAddOperationCompleted(object arg) {
            if ((this.AuthAddCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AuthAddCompleted(this, new AuthAddCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// The request carries only the ticket and the item identity (AuthItemType, Id), with no
        /// party or level. The reply is [ServiceResult, AuthTicketUpdate].
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/AuthApplyToSubstructure", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult AuthApplyToSubstructure(string AuthTicket, AuthorizedItemType AuthItemType, string Id, out string AuthTicketUpdate) {
            object[] results = this.Invoke("AuthApplyToSubstructure", new object[] {
                        AuthTicket,
                        AuthItemType,
                        Id});
            // Slot 1 is the ticket because this operation declares no other out value.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The three request values go first and callback and asyncState last. Only the first three
        /// are serialized.
        /// </summary>
        public System.IAsyncResult BeginAuthApplyToSubstructure(string AuthTicket, AuthorizedItemType AuthItemType, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AuthApplyToSubstructure", new object[] {
                        AuthTicket,
                        AuthItemType,
                        Id}, callback, asyncState);
        }
        
        /// <summary>
        /// Same two-slot unpacking as AuthApplyToSubstructure.
        /// </summary>
        public ServiceResult EndAuthApplyToSubstructure(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState.
        /// </summary>
        public void AuthApplyToSubstructureAsync(string AuthTicket, AuthorizedItemType AuthItemType, string Id) {
            this.AuthApplyToSubstructureAsync(AuthTicket, AuthItemType, Id, null);
        }
        
        /// <summary>
        /// Starts the three-value request in the background. The outcome arrives only through
        /// AuthApplyToSubstructureCompleted.
        /// </summary>
        public void AuthApplyToSubstructureAsync(string AuthTicket, AuthorizedItemType AuthItemType, string Id, object userState) {
            if ((this.AuthApplyToSubstructureOperationCompleted == null)) {
                this.AuthApplyToSubstructureOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAuthApplyToSubstructureOperationCompleted);
            }
            this.InvokeAsync("AuthApplyToSubstructure", new object[] {
                        AuthTicket,
                        AuthItemType,
                        Id}, this.AuthApplyToSubstructureOperationCompleted, userState);
        }
        
        /// <summary>
        /// Called with the InvokeCompletedEventArgs of a finished AuthApplyToSubstructureAsync
        /// call.
        /// </summary>
        private void OnAuthApplyToSubstructureOperationCompleted(object arg) {
            if ((this.AuthApplyToSubstructureCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AuthApplyToSubstructureCompleted(this, new AuthApplyToSubstructureCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// The only input is the ticket. The reply has three slots: [ServiceResult, AuthLevelList,
        /// AuthTicketUpdate]. Because XmlElement is applied to an array, the entries come as
        /// repeated sibling elements named AuthLevelList with no wrapper element, and each one
        /// becomes an AuthLevelInfo.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/AuthGetLevels", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult AuthGetLevels(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute("AuthLevelList")] out AuthLevelInfo[] AuthLevelList, out string AuthTicketUpdate) {
            object[] results = this.Invoke("AuthGetLevels", new object[] {
                        AuthTicket});
            // The level array takes slot 1, which pushes the ticket to slot 2. The ticket's index
            // always equals the number of out values before it plus one.
            AuthLevelList = ((AuthLevelInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The request holds just the ticket, so the array has a single element.
        /// </summary>
        public System.IAsyncResult BeginAuthGetLevels(string AuthTicket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AuthGetLevels", new object[] {
                        AuthTicket}, callback, asyncState);
        }
        
        /// <summary>
        /// Unpacks the same three slots as AuthGetLevels.
        /// </summary>
        public ServiceResult EndAuthGetLevels(System.IAsyncResult asyncResult, out AuthLevelInfo[] AuthLevelList, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthLevelList = ((AuthLevelInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState.
        /// </summary>
        public void AuthGetLevelsAsync(string AuthTicket) {
            this.AuthGetLevelsAsync(AuthTicket, null);
        }
        
        /// <summary>
        /// Background version of AuthGetLevels. The level array reaches the caller only through the
        /// AuthGetLevelsCompleted event args.
        /// </summary>
        public void AuthGetLevelsAsync(string AuthTicket, object userState) {
            if ((this.AuthGetLevelsOperationCompleted == null)) {
                this.AuthGetLevelsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAuthGetLevelsOperationCompleted);
            }
            this.InvokeAsync("AuthGetLevels", new object[] {
                        AuthTicket}, this.AuthGetLevelsOperationCompleted, userState);
        }
        
        /// <summary>
        /// The Results array handed on here holds three slots, the level array included.
        /// </summary>
        private void OnAuthGetLevelsOperationCompleted(object arg) {
            if ((this.AuthGetLevelsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AuthGetLevelsCompleted(this, new AuthGetLevelsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Lists the assignments of the item that AuthItemType and Id identify. AuthList is
        /// flattened in the same way as AuthLevelList, so each AuthAssignmentInfo arrives as its
        /// own AuthList element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/AuthGetList", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult AuthGetList(string AuthTicket, AuthorizedItemType AuthItemType, string Id, [System.Xml.Serialization.XmlElementAttribute("AuthList")] out AuthAssignmentInfo[] AuthList, out string AuthTicketUpdate) {
            object[] results = this.Invoke("AuthGetList", new object[] {
                        AuthTicket,
                        AuthItemType,
                        Id});
            // Reply layout is [ServiceResult, AuthList, AuthTicketUpdate]. The cast turns slot 1
            // into the typed assignment array.
            AuthList = ((AuthAssignmentInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Same three request values as AuthGetList, with the same order rule.
        /// </summary>
        public System.IAsyncResult BeginAuthGetList(string AuthTicket, AuthorizedItemType AuthItemType, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AuthGetList", new object[] {
                        AuthTicket,
                        AuthItemType,
                        Id}, callback, asyncState);
        }
        
        /// <summary>
        /// Must read the same indices as AuthGetList. Changing one method's slots without the other
        /// would make the two calling styles disagree.
        /// </summary>
        public ServiceResult EndAuthGetList(System.IAsyncResult asyncResult, out AuthAssignmentInfo[] AuthList, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthList = ((AuthAssignmentInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState.
        /// </summary>
        public void AuthGetListAsync(string AuthTicket, AuthorizedItemType AuthItemType, string Id) {
            this.AuthGetListAsync(AuthTicket, AuthItemType, Id, null);
        }
        
        /// <summary>
        /// Starts AuthGetList in the background, creating the completion delegate the first time.
        /// </summary>
        public void AuthGetListAsync(string AuthTicket, AuthorizedItemType AuthItemType, string Id, object userState) {
            if ((this.AuthGetListOperationCompleted == null)) {
                this.AuthGetListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAuthGetListOperationCompleted);
            }
            this.InvokeAsync("AuthGetList", new object[] {
                        AuthTicket,
                        AuthItemType,
                        Id}, this.AuthGetListOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the three-slot result array to AuthGetListCompleted subscribers, if there are
        /// any.
        /// </summary>
        private void OnAuthGetListOperationCompleted(object arg) {
            if ((this.AuthGetListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AuthGetListCompleted(this, new AuthGetListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Counterpart of AuthAdd without AuthLevel. It sends five request values and gets back a
        /// two-slot reply, [ServiceResult, AuthTicketUpdate].
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/AuthRemove", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult AuthRemove(string AuthTicket, AuthorizedItemType AuthItemType, string Id, string PartyId, bool PropagateToSubItems, out string AuthTicketUpdate) {
            // PropagateToSubItems is the last request value, just as in AuthAdd.
            object[] results = this.Invoke("AuthRemove", new object[] {
                        AuthTicket,
                        AuthItemType,
                        Id,
                        PartyId,
                        PropagateToSubItems});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Same five request values as AuthRemove, followed by the client-only callback and
        /// asyncState.
        /// </summary>
        public System.IAsyncResult BeginAuthRemove(string AuthTicket, AuthorizedItemType AuthItemType, string Id, string PartyId, bool PropagateToSubItems, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AuthRemove", new object[] {
                        AuthTicket,
                        AuthItemType,
                        Id,
                        PartyId,
                        PropagateToSubItems}, callback, asyncState);
        }
        
        /// <summary>
        /// Unpacks the two-slot reply of a BeginAuthRemove call.
        /// </summary>
        public ServiceResult EndAuthRemove(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards all five values with a null userState.
        /// </summary>
        public void AuthRemoveAsync(string AuthTicket, AuthorizedItemType AuthItemType, string Id, string PartyId, bool PropagateToSubItems) {
            this.AuthRemoveAsync(AuthTicket, AuthItemType, Id, PartyId, PropagateToSubItems, null);
        }
        
        /// <summary>
        /// Event-based AuthRemove. The outcome arrives through AuthRemoveCompleted.
        /// </summary>
        public void AuthRemoveAsync(string AuthTicket, AuthorizedItemType AuthItemType, string Id, string PartyId, bool PropagateToSubItems, object userState) {
            if ((this.AuthRemoveOperationCompleted == null)) {
                this.AuthRemoveOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAuthRemoveOperationCompleted);
            }
            this.InvokeAsync("AuthRemove", new object[] {
                        AuthTicket,
                        AuthItemType,
                        Id,
                        PartyId,
                        PropagateToSubItems}, this.AuthRemoveOperationCompleted, userState);
        }
        
        /// <summary>
        /// Skips building event args entirely when AuthRemoveCompleted has no subscribers.
        /// </summary>
        private void OnAuthRemoveOperationCompleted(object arg) {
            if ((this.AuthRemoveCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AuthRemoveCompleted(this, new AuthRemoveCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Blocks for the whole generation and returns the archive in a single reply. With DataType
        /// base64Binary the bytes travel as base64 text, which takes 4 characters for every 3
        /// bytes, so a 300,000-byte archive is 400,000 characters on the wire.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/DevelopmentDocumentationGenerate", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult DevelopmentDocumentationGenerate(string AuthTicket, string DocumentationId, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] HtmlZipContent, out string AuthTicketUpdate) {
            object[] results = this.Invoke("DevelopmentDocumentationGenerate", new object[] {
                        AuthTicket,
                        DocumentationId});
            // Reply layout is [ServiceResult, HtmlZipContent, AuthTicketUpdate]. The serializer
            // has already decoded the base64 text back into bytes.
            HtmlZipContent = ((byte[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Same two request values as DevelopmentDocumentationGenerate, without blocking the caller
        /// while the archive is produced.
        /// </summary>
        public System.IAsyncResult BeginDevelopmentDocumentationGenerate(string AuthTicket, string DocumentationId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DevelopmentDocumentationGenerate", new object[] {
                        AuthTicket,
                        DocumentationId}, callback, asyncState);
        }
        
        /// <summary>
        /// Unpacks the archive and the ticket from slots 1 and 2 of the finished call.
        /// </summary>
        public ServiceResult EndDevelopmentDocumentationGenerate(System.IAsyncResult asyncResult, out byte[] HtmlZipContent, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            HtmlZipContent = ((byte[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState.
        /// </summary>
        public void DevelopmentDocumentationGenerateAsync(string AuthTicket, string DocumentationId) {
            this.DevelopmentDocumentationGenerateAsync(AuthTicket, DocumentationId, null);
        }
        
        /// <summary>
        /// Background version of DevelopmentDocumentationGenerate. The archive reaches the caller
        /// in the completion event args.
        /// </summary>
        public void DevelopmentDocumentationGenerateAsync(string AuthTicket, string DocumentationId, object userState) {
            if ((this.DevelopmentDocumentationGenerateOperationCompleted == null)) {
                this.DevelopmentDocumentationGenerateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDevelopmentDocumentationGenerateOperationCompleted);
            }
            this.InvokeAsync("DevelopmentDocumentationGenerate", new object[] {
                        AuthTicket,
                        DocumentationId}, this.DevelopmentDocumentationGenerateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises DevelopmentDocumentationGenerateCompleted with the three-slot result array when
        /// it has subscribers.
        /// </summary>
        private void OnDevelopmentDocumentationGenerateOperationCompleted(object arg) {
            if ((this.DevelopmentDocumentationGenerateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DevelopmentDocumentationGenerateCompleted(this, new DevelopmentDocumentationGenerateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes the JobId that DevelopmentDocumentationGenerateStart returns. The reply has six
        /// slots: [ServiceResult, Finished, Success, ErrorMessage, ZipContent, AuthTicketUpdate].
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/DevelopmentDocumentationGenerateGetResult", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult DevelopmentDocumentationGenerateGetResult(string AuthTicket, string JobId, out bool Finished, out bool Success, out string ErrorMessage, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] ZipContent, out string AuthTicketUpdate) {
            object[] results = this.Invoke("DevelopmentDocumentationGenerateGetResult", new object[] {
                        AuthTicket,
                        JobId});
            // Slots 1 and 2 are unboxed with direct casts, so each must hold a boxed bool.
            Finished = ((bool)(results[1]));
            Success = ((bool)(results[2]));
            // ErrorMessage has its own slot apart from the ServiceResult in slot 0, so the outcome
            // of this request and the values about the job come back side by side.
            ErrorMessage = ((string)(results[3]));
            ZipContent = ((byte[])(results[4]));
            // The ticket is in slot 5 because four out values come before it.
            AuthTicketUpdate = ((string)(results[5]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Only the ticket and JobId are sent. The six-slot reply is unpacked later by the End
        /// method.
        /// </summary>
        public System.IAsyncResult BeginDevelopmentDocumentationGenerateGetResult(string AuthTicket, string JobId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DevelopmentDocumentationGenerateGetResult", new object[] {
                        AuthTicket,
                        JobId}, callback, asyncState);
        }
        
        /// <summary>
        /// Must read the same six indices as the synchronous GetResult method.
        /// </summary>
        public ServiceResult EndDevelopmentDocumentationGenerateGetResult(System.IAsyncResult asyncResult, out bool Finished, out bool Success, out string ErrorMessage, out byte[] ZipContent, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            Finished = ((bool)(results[1]));
            Success = ((bool)(results[2]));
            ErrorMessage = ((string)(results[3]));
            ZipContent = ((byte[])(results[4]));
            AuthTicketUpdate = ((string)(results[5]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState.
        /// </summary>
        public void DevelopmentDocumentationGenerateGetResultAsync(string AuthTicket, string JobId) {
            this.DevelopmentDocumentationGenerateGetResultAsync(AuthTicket, JobId, null);
        }
        
        /// <summary>
        /// Background version of GetResult. All five out values arrive in the completion event
        /// args.
        /// </summary>
        public void DevelopmentDocumentationGenerateGetResultAsync(string AuthTicket, string JobId, object userState) {
            if ((this.DevelopmentDocumentationGenerateGetResultOperationCompleted == null)) {
                this.DevelopmentDocumentationGenerateGetResultOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDevelopmentDocumentationGenerateGetResultOperationCompleted);
            }
            this.InvokeAsync("DevelopmentDocumentationGenerateGetResult", new object[] {
                        AuthTicket,
                        JobId}, this.DevelopmentDocumentationGenerateGetResultOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the six-slot result array to DevelopmentDocumentationGenerateGetResultCompleted
        /// subscribers.
        /// </summary>
        private void OnDevelopmentDocumentationGenerateGetResultOperationCompleted(object arg) {
            if ((this.DevelopmentDocumentationGenerateGetResultCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DevelopmentDocumentationGenerateGetResultCompleted(this, new DevelopmentDocumentationGenerateGetResultCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Starts generation for one DocumentationId in the given DocumentionFormat and returns
        /// only a JobId, which is the value DevelopmentDocumentationGenerateGetResult takes. The
        /// enum is sent by member name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/DevelopmentDocumentationGenerateStart", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult DevelopmentDocumentationGenerateStart(string AuthTicket, string DocumentationId, DocumentionFormat DocumentationFormat, out string JobId, out string AuthTicketUpdate) {
            object[] results = this.Invoke("DevelopmentDocumentationGenerateStart", new object[] {
                        AuthTicket,
                        DocumentationId,
                        DocumentationFormat});
            // Reply layout is [ServiceResult, JobId, AuthTicketUpdate].
            JobId = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Same three request values as DevelopmentDocumentationGenerateStart. The JobId comes back
        /// only through the matching End call.
        /// </summary>
        public System.IAsyncResult BeginDevelopmentDocumentationGenerateStart(string AuthTicket, string DocumentationId, DocumentionFormat DocumentationFormat, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DevelopmentDocumentationGenerateStart", new object[] {
                        AuthTicket,
                        DocumentationId,
                        DocumentationFormat}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the JobId from slot 1 for the caller to pass to GetResult.
        /// </summary>
        public ServiceResult EndDevelopmentDocumentationGenerateStart(System.IAsyncResult asyncResult, out string JobId, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            JobId = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState.
        /// </summary>
        public void DevelopmentDocumentationGenerateStartAsync(string AuthTicket, string DocumentationId, DocumentionFormat DocumentationFormat) {
            this.DevelopmentDocumentationGenerateStartAsync(AuthTicket, DocumentationId, DocumentationFormat, null);
        }
        
        /// <summary>
        /// Background version of Start. The JobId is delivered in
        /// DevelopmentDocumentationGenerateStartCompleted.
        /// </summary>
        public void DevelopmentDocumentationGenerateStartAsync(string AuthTicket, string DocumentationId, DocumentionFormat DocumentationFormat, object userState) {
            if ((this.DevelopmentDocumentationGenerateStartOperationCompleted == null)) {
                this.DevelopmentDocumentationGenerateStartOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDevelopmentDocumentationGenerateStartOperationCompleted);
            }
            this.InvokeAsync("DevelopmentDocumentationGenerateStart", new object[] {
                        AuthTicket,
                        DocumentationId,
                        DocumentationFormat}, this.DevelopmentDocumentationGenerateStartOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises DevelopmentDocumentationGenerateStartCompleted only when it has subscribers.
        /// </summary>
        private void OnDevelopmentDocumentationGenerateStartOperationCompleted(object arg) {
            if ((this.DevelopmentDocumentationGenerateStartCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DevelopmentDocumentationGenerateStartCompleted(this, new DevelopmentDocumentationGenerateStartCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Same shape as DevelopmentDocumentationGenerate, with two inputs and a [ServiceResult,
        /// XmlZipContent, AuthTicketUpdate] reply. Only the operation name and the name of the byte
        /// element differ.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/DevelopmentDocumentationGenerateXml", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult DevelopmentDocumentationGenerateXml(string AuthTicket, string DocumentationId, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] XmlZipContent, out string AuthTicketUpdate) {
            object[] results = this.Invoke("DevelopmentDocumentationGenerateXml", new object[] {
                        AuthTicket,
                        DocumentationId});
            // XmlZipContent holds the decoded bytes of the base64 element.
            XmlZipContent = ((byte[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Same two request values as the synchronous XML variant.
        /// </summary>
        public System.IAsyncResult BeginDevelopmentDocumentationGenerateXml(string AuthTicket, string DocumentationId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DevelopmentDocumentationGenerateXml", new object[] {
                        AuthTicket,
                        DocumentationId}, callback, asyncState);
        }
        
        /// <summary>
        /// Reads slots 1 and 2 exactly as DevelopmentDocumentationGenerateXml does.
        /// </summary>
        public ServiceResult EndDevelopmentDocumentationGenerateXml(System.IAsyncResult asyncResult, out byte[] XmlZipContent, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            XmlZipContent = ((byte[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState.
        /// </summary>
        public void DevelopmentDocumentationGenerateXmlAsync(string AuthTicket, string DocumentationId) {
            this.DevelopmentDocumentationGenerateXmlAsync(AuthTicket, DocumentationId, null);
        }
        
        /// <summary>
        /// Background version of the XML variant. The archive arrives in the completion event args.
        /// </summary>
        public void DevelopmentDocumentationGenerateXmlAsync(string AuthTicket, string DocumentationId, object userState) {
            if ((this.DevelopmentDocumentationGenerateXmlOperationCompleted == null)) {
                this.DevelopmentDocumentationGenerateXmlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDevelopmentDocumentationGenerateXmlOperationCompleted);
            }
            this.InvokeAsync("DevelopmentDocumentationGenerateXml", new object[] {
                        AuthTicket,
                        DocumentationId}, this.DevelopmentDocumentationGenerateXmlOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the three-slot array to DevelopmentDocumentationGenerateXmlCompleted
        /// subscribers.
        /// </summary>
        private void OnDevelopmentDocumentationGenerateXmlOperationCompleted(object arg) {
            if ((this.DevelopmentDocumentationGenerateXmlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DevelopmentDocumentationGenerateXmlCompleted(this, new DevelopmentDocumentationGenerateXmlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Fetches the markup text of one item within a documentation set. DocumentationId,
        /// ItemType and ItemId follow the ticket to make a four-value request, and the reply is
        /// [ServiceResult, MarkupText, AuthTicketUpdate].
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/DevelopmentMarkupTextGet", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult DevelopmentMarkupTextGet(string AuthTicket, string DocumentationId, DocumentableItemType ItemType, string ItemId, out string MarkupText, out string AuthTicketUpdate) {
            object[] results = this.Invoke("DevelopmentMarkupTextGet", new object[] {
                        AuthTicket,
                        DocumentationId,
                        ItemType,
                        ItemId});
            // MarkupText is read from slot 1, which pushes the ticket to slot 2.
            MarkupText = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Same four request values as DevelopmentMarkupTextGet, followed by the client-only
        /// callback and asyncState.
        /// </summary>
        public System.IAsyncResult BeginDevelopmentMarkupTextGet(string AuthTicket, string DocumentationId, DocumentableItemType ItemType, string ItemId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DevelopmentMarkupTextGet", new object[] {
                        AuthTicket,
                        DocumentationId,
                        ItemType,
                        ItemId}, callback, asyncState);
        }
        
        /// <summary>
        /// Unpacks the markup text and ticket from the finished BeginDevelopmentMarkupTextGet call.
        /// </summary>
        public ServiceResult EndDevelopmentMarkupTextGet(System.IAsyncResult asyncResult, out string MarkupText, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            MarkupText = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards the four request values with a null userState.
        /// </summary>
        public void DevelopmentMarkupTextGetAsync(string AuthTicket, string DocumentationId, DocumentableItemType ItemType, string ItemId) {
            this.DevelopmentMarkupTextGetAsync(AuthTicket, DocumentationId, ItemType, ItemId, null);
        }
    }
}
