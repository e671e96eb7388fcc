/*
 * Client-side SOAP calls for folder updates, GUI synchronisation of objects, relationships and
 * model types, and number-range management, each offered in three call styles on top of the base
 * SoapHttpClientProtocol class. A synchronous method packs its inputs into an object array in the
 * service's parameter order and passes it to Invoke. Invoke returns an array whose slot 0 holds
 * the ServiceResult and whose later slots fill the out parameters in declaration order. The
 * Begin/End pair splits the same exchange around an IAsyncResult. The Async overloads use
 * InvokeAsync with a per-operation callback field that is created on first use and then reused,
 * and the On...Completed handlers turn the base class's generic completion data into typed event
 * arguments for the matching event. Every operation sends an AuthTicket string first and receives
 * the AuthTicketUpdate string as its last out value.
 */
using System.Xml.Serialization;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService {

    public partial class StudioServiceWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Callback that InvokeAsync runs when a folder move finishes; the cast below assumes arg
        /// is the InvokeCompletedEventArgs the base class hands to completion callbacks.
        /// </summary>
        private void OnFolderMoveToOperationCompleted(object arg) {
            // With no subscriber the outcome is dropped, including any Error, since nothing else
            // in this class looks at it.
            if ((this.FolderMoveToCompleted != null)) {
                // The cast exposes Results, Error, Cancelled and UserState, all four of which are
                // forwarded unchanged to the typed event arguments.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results is passed on as the raw array, in the same slot order the synchronous
                // methods read: status first, then the out values.
                this.FolderMoveToCompleted(this, new FolderMoveToCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FolderUpdate", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FolderUpdate(string AuthTicket, FolderInfoEx FolderInfo, out string AuthTicketUpdate) {
            // Invoke serialises AuthTicket and FolderInfo as the wrapped FolderUpdate request and
            // blocks until the response is parsed; a SOAP fault or transport failure surfaces as
            // an exception here, not as a ServiceResult.
            object[] results = this.Invoke("FolderUpdate", new object[] {
                        AuthTicket,
                        FolderInfo});
            // FolderUpdate returns no data besides the status, so slot 1 is the refreshed ticket;
            // with one data output added before it, the ticket would move to slot 2, as in the
            // operations below.
            AuthTicketUpdate = ((string)(results[1]));
            // Slot 0 is always the method's return value in this layout; a response of another
            // type would fail at this cast with InvalidCastException.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginFolderUpdate(string AuthTicket, FolderInfoEx FolderInfo, System.AsyncCallback callback, object asyncState) {
            // Starts the same request without blocking; the returned IAsyncResult must be handed
            // to EndFolderUpdate to collect the status and ticket, and callback runs once the
            // response is available.
            return this.BeginInvoke("FolderUpdate", new object[] {
                        AuthTicket,
                        FolderInfo}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndFolderUpdate(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            // EndInvoke waits if the call is still running and rethrows any failure of the
            // exchange, so errors of BeginFolderUpdate appear at this point.
            object[] results = this.EndInvoke(asyncResult);
            // Same two-slot layout as the synchronous FolderUpdate: 0 is the status, 1 the ticket.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void FolderUpdateAsync(string AuthTicket, FolderInfoEx FolderInfo) {
            // Forwards with a null userState, so completion events from overlapping FolderUpdate
            // calls started through this overload cannot be told apart by their state.
            this.FolderUpdateAsync(AuthTicket, FolderInfo, null);
        }
        
        /// <remarks/>
        public void FolderUpdateAsync(string AuthTicket, FolderInfoEx FolderInfo, object userState) {
            // The completion delegate is built once per proxy instance and cached in the field; if
            // two threads race here, both delegates point at the same handler, so either one
            // works.
            if ((this.FolderUpdateOperationCompleted == null)) {
                // The delegate targets this instance's handler, which is how the completion gets
                // routed back to FolderUpdateCompleted.
                this.FolderUpdateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFolderUpdateOperationCompleted);
            }
            // InvokeAsync returns at once; the outcome arrives later through the cached callback,
            // with userState carried through to the event arguments untouched.
            this.InvokeAsync("FolderUpdate", new object[] {
                        AuthTicket,
                        FolderInfo}, this.FolderUpdateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for FolderUpdateAsync; Error and Cancelled are forwarded so
        /// subscribers can tell a failed or cancelled call from one whose Results can be read.
        /// </summary>
        private void OnFolderUpdateOperationCompleted(object arg) {
            if ((this.FolderUpdateCompleted != null)) {
                // Same cast as in every completion handler here; arg is only ever the completion
                // object passed by InvokeAsync for this operation's callback field.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises the event with this proxy as sender, so one handler can serve several
                // proxy instances.
                this.FolderUpdateCompleted(this, new FolderUpdateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/GuiServiceGetRelationships", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult GuiServiceGetRelationships(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute("ObjectIdList")] string[] ObjectIdList, [System.Xml.Serialization.XmlElementAttribute("RelationshipIdList")] string[] RelationshipIdList, [System.Xml.Serialization.XmlElementAttribute("RelationshipList")] out RelationshipInfo[] RelationshipList, out string AuthTicketUpdate) {
            // The three inputs must stay in the service's parameter order; the XmlElement
            // attributes on the array parameters make each entry a repeated sibling element with
            // that name instead of a nested array wrapper.
            object[] results = this.Invoke("GuiServiceGetRelationships", new object[] {
                        AuthTicket,
                        ObjectIdList,
                        RelationshipIdList});
            // Slot 1 is RelationshipList, the first out parameter; because one data output comes
            // first, the ticket sits in slot 2 here.
            RelationshipList = ((RelationshipInfo[])(results[1]));
            // The ticket is read from the last slot, index 2 of a three-slot array.
            AuthTicketUpdate = ((string)(results[2]));
            // The status is read last so both out values are assigned before the method returns.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGuiServiceGetRelationships(string AuthTicket, string[] ObjectIdList, string[] RelationshipIdList, System.AsyncCallback callback, object asyncState) {
            // Begin variant sends the same three inputs; the relationship list is only obtainable
            // through EndGuiServiceGetRelationships with the returned IAsyncResult.
            return this.BeginInvoke("GuiServiceGetRelationships", new object[] {
                        AuthTicket,
                        ObjectIdList,
                        RelationshipIdList}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndGuiServiceGetRelationships(System.IAsyncResult asyncResult, out RelationshipInfo[] RelationshipList, out string AuthTicketUpdate) {
            // Any fault from BeginGuiServiceGetRelationships is rethrown here rather than in the
            // Begin call.
            object[] results = this.EndInvoke(asyncResult);
            // Slot order mirrors the synchronous method: 0 status, 1 relationships, 2 ticket.
            RelationshipList = ((RelationshipInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void GuiServiceGetRelationshipsAsync(string AuthTicket, string[] ObjectIdList, string[] RelationshipIdList) {
            // Convenience overload that forwards with a null userState.
            this.GuiServiceGetRelationshipsAsync(AuthTicket, ObjectIdList, RelationshipIdList, null);
        }
        
        /// <remarks/>
        public void GuiServiceGetRelationshipsAsync(string AuthTicket, string[] ObjectIdList, string[] RelationshipIdList, object userState) {
            // Lazily creates and caches the completion delegate for this operation, as for every
            // Async method in this class.
            if ((this.GuiServiceGetRelationshipsOperationCompleted == null)) {
                this.GuiServiceGetRelationshipsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGuiServiceGetRelationshipsOperationCompleted);
            }
            // The arrays are placed in the request as given; nothing here copies them, so changes
            // made by the caller before serialisation runs could reach the request.
            this.InvokeAsync("GuiServiceGetRelationships", new object[] {
                        AuthTicket,
                        ObjectIdList,
                        RelationshipIdList}, this.GuiServiceGetRelationshipsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the generic completion for GuiServiceGetRelationships in its typed event
        /// arguments.
        /// </summary>
        private void OnGuiServiceGetRelationshipsOperationCompleted(object arg) {
            if ((this.GuiServiceGetRelationshipsCompleted != null)) {
                // arg carries the raw three-slot Results array on success, or Error on failure.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Only raised when GuiServiceGetRelationshipsCompleted has subscribers.
                this.GuiServiceGetRelationshipsCompleted(this, new GuiServiceGetRelationshipsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/GuiServiceSyncData", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult GuiServiceSyncData(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute("GUIObjectList")] string[] GUIObjectList, [System.Xml.Serialization.XmlElementAttribute("GUIRelationshipList")] string[] GUIRelationshipList, [System.Xml.Serialization.XmlElementAttribute("DeletedObjectList")] out string[] DeletedObjectList, [System.Xml.Serialization.XmlElementAttribute("DeletedRelationshipList")] out string[] DeletedRelationshipList, [System.Xml.Serialization.XmlElementAttribute("ObjectList")] out ObjectInfoEx[] ObjectList, [System.Xml.Serialization.XmlElementAttribute("RelationshipList")] out RelationshipInfo[] RelationshipList, out string AuthTicketUpdate) {
            // Two string lists go out, and four lists plus a ticket come back; this is one of the
            // two widest responses unpacked by index in this class.
            object[] results = this.Invoke("GuiServiceSyncData", new object[] {
                        AuthTicket,
                        GUIObjectList,
                        GUIRelationshipList});
            // Slot layout: 1 DeletedObjectList, 2 DeletedRelationshipList, 3 ObjectList, 4
            // RelationshipList, 5 ticket, matching the order of the out parameters in the
            // signature.
            DeletedObjectList = ((string[])(results[1]));
            // Both deleted lists come back as plain strings, while the changed lists are typed
            // ObjectInfoEx and RelationshipInfo arrays.
            DeletedRelationshipList = ((string[])(results[2]));
            // ObjectList uses ObjectInfoEx, unlike the string inputs sent in GUIObjectList.
            ObjectList = ((ObjectInfoEx[])(results[3]));
            // RelationshipList shares its element type with GuiServiceGetRelationships.
            RelationshipList = ((RelationshipInfo[])(results[4]));
            // With four data outputs before it, the ticket is at index 5 of a six-slot array;
            // adding an out parameter in the middle of the signature would shift this index.
            AuthTicketUpdate = ((string)(results[5]));
            // As in every operation here, the status is taken from slot 0.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGuiServiceSyncData(string AuthTicket, string[] GUIObjectList, string[] GUIRelationshipList, System.AsyncCallback callback, object asyncState) {
            // Begin variant with the same two input lists; all five outputs are collected by
            // EndGuiServiceSyncData.
            return this.BeginInvoke("GuiServiceSyncData", new object[] {
                        AuthTicket,
                        GUIObjectList,
                        GUIRelationshipList}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndGuiServiceSyncData(System.IAsyncResult asyncResult, out string[] DeletedObjectList, out string[] DeletedRelationshipList, out ObjectInfoEx[] ObjectList, out RelationshipInfo[] RelationshipList, out string AuthTicketUpdate) {
            // Blocks until the sync call completes if it has not yet, and rethrows its failure.
            object[] results = this.EndInvoke(asyncResult);
            // Indexes 1 to 5 must match the synchronous GuiServiceSyncData exactly, since both
            // read the same response layout.
            DeletedObjectList = ((string[])(results[1]));
            DeletedRelationshipList = ((string[])(results[2]));
            ObjectList = ((ObjectInfoEx[])(results[3]));
            RelationshipList = ((RelationshipInfo[])(results[4]));
            // The ticket is again at index 5.
            AuthTicketUpdate = ((string)(results[5]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void GuiServiceSyncDataAsync(string AuthTicket, string[] GUIObjectList, string[] GUIRelationshipList) {
            // Forwards with a null userState.
            this.GuiServiceSyncDataAsync(AuthTicket, GUIObjectList, GUIRelationshipList, null);
        }
        
        /// <remarks/>
        public void GuiServiceSyncDataAsync(string AuthTicket, string[] GUIObjectList, string[] GUIRelationshipList, object userState) {
            // Creates the cached completion delegate for GuiServiceSyncData on first use.
            if ((this.GuiServiceSyncDataOperationCompleted == null)) {
                this.GuiServiceSyncDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGuiServiceSyncDataOperationCompleted);
            }
            // Starts the sync request; results reach subscribers of GuiServiceSyncDataCompleted
            // through the handler below.
            this.InvokeAsync("GuiServiceSyncData", new object[] {
                        AuthTicket,
                        GUIObjectList,
                        GUIRelationshipList}, this.GuiServiceSyncDataOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GuiServiceSyncDataAsync, converting the generic result into its
        /// typed event arguments.
        /// </summary>
        private void OnGuiServiceSyncDataOperationCompleted(object arg) {
            if ((this.GuiServiceSyncDataCompleted != null)) {
                // The six-slot Results array travels inside invokeArgs when the call succeeded.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Error, Cancelled and UserState are forwarded alongside the raw results.
                this.GuiServiceSyncDataCompleted(this, new GuiServiceSyncDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/GuiServiceSyncModel", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult GuiServiceSyncModel(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute("GUIObjectTypeNameList")] string[] GUIObjectTypeNameList, [System.Xml.Serialization.XmlElementAttribute("GUIRelationshipTypeNameList")] string[] GUIRelationshipTypeNameList, [System.Xml.Serialization.XmlElementAttribute("GUIPackageNameList")] string[] GUIPackageNameList, SyncMode SyncMode, [System.Xml.Serialization.XmlElementAttribute("DeletedObjectTypeNameList")] out string[] DeletedObjectTypeNameList, [System.Xml.Serialization.XmlElementAttribute("DeletedRelationshipTypeNameList")] out string[] DeletedRelationshipTypeNameList, [System.Xml.Serialization.XmlElementAttribute("DeletedPackageNameList")] out string[] DeletedPackageNameList, [System.Xml.Serialization.XmlElementAttribute("ObjectTypeList")] out ObjTypeDetails[] ObjectTypeList, [System.Xml.Serialization.XmlElementAttribute("RelationshipTypeList")] out RelTypeDetails[] RelationshipTypeList, out string AuthTicketUpdate) {
            // Five inputs, the last being the SyncMode enum, which the XML serializer writes by
            // its enum member name; three name lists precede it in the fixed order the service
            // expects.
            object[] results = this.Invoke("GuiServiceSyncModel", new object[] {
                        AuthTicket,
                        GUIObjectTypeNameList,
                        GUIRelationshipTypeNameList,
                        GUIPackageNameList,
                        SyncMode});
            // Slot layout: 1 to 3 are the deleted object type, relationship type and package name
            // lists, 4 the object type details, 5 the relationship type details, 6 the ticket.
            DeletedObjectTypeNameList = ((string[])(results[1]));
            // The deleted lists are names only, while the surviving types come back with full
            // details in slots 4 and 5.
            DeletedRelationshipTypeNameList = ((string[])(results[2]));
            // Deleted package names occupy slot 3, directly after the two deleted type name lists.
            DeletedPackageNameList = ((string[])(results[3]));
            // ObjTypeDetails and RelTypeDetails are distinct types, so swapping slots 4 and 5
            // would fail at these casts.
            ObjectTypeList = ((ObjTypeDetails[])(results[4]));
            RelationshipTypeList = ((RelTypeDetails[])(results[5]));
            // With five data outputs ahead of it, the ticket is at index 6 of a seven-slot array,
            // the highest index read in this class.
            AuthTicketUpdate = ((string)(results[6]));
            // The status is read from slot 0.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGuiServiceSyncModel(string AuthTicket, string[] GUIObjectTypeNameList, string[] GUIRelationshipTypeNameList, string[] GUIPackageNameList, SyncMode SyncMode, System.AsyncCallback callback, object asyncState) {
            // Begin variant sends the same five inputs, SyncMode included, in the same order.
            return this.BeginInvoke("GuiServiceSyncModel", new object[] {
                        AuthTicket,
                        GUIObjectTypeNameList,
                        GUIRelationshipTypeNameList,
                        GUIPackageNameList,
                        SyncMode}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndGuiServiceSyncModel(System.IAsyncResult asyncResult, out string[] DeletedObjectTypeNameList, out string[] DeletedRelationshipTypeNameList, out string[] DeletedPackageNameList, out ObjTypeDetails[] ObjectTypeList, out RelTypeDetails[] RelationshipTypeList, out string AuthTicketUpdate) {
            // Rethrows any failure of the model sync started by BeginGuiServiceSyncModel.
            object[] results = this.EndInvoke(asyncResult);
            // The End method reads indexes 1 to 6 in the same order as the synchronous
            // GuiServiceSyncModel.
            DeletedObjectTypeNameList = ((string[])(results[1]));
            DeletedRelationshipTypeNameList = ((string[])(results[2]));
            DeletedPackageNameList = ((string[])(results[3]));
            ObjectTypeList = ((ObjTypeDetails[])(results[4]));
            RelationshipTypeList = ((RelTypeDetails[])(results[5]));
            // The ticket is again at index 6.
            AuthTicketUpdate = ((string)(results[6]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void GuiServiceSyncModelAsync(string AuthTicket, string[] GUIObjectTypeNameList, string[] GUIRelationshipTypeNameList, string[] GUIPackageNameList, SyncMode SyncMode) {
            // Forwards with a null userState.
            this.GuiServiceSyncModelAsync(AuthTicket, GUIObjectTypeNameList, GUIRelationshipTypeNameList, GUIPackageNameList, SyncMode, null);
        }
        
        /// <remarks/>
        public void GuiServiceSyncModelAsync(string AuthTicket, string[] GUIObjectTypeNameList, string[] GUIRelationshipTypeNameList, string[] GUIPackageNameList, SyncMode SyncMode, object userState) {
            // Caches the completion delegate for GuiServiceSyncModel on first use.
            if ((this.GuiServiceSyncModelOperationCompleted == null)) {
                this.GuiServiceSyncModelOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGuiServiceSyncModelOperationCompleted);
            }
            // The request array here must match the order used in the synchronous and Begin
            // variants, or the server would read the lists under the wrong names.
            this.InvokeAsync("GuiServiceSyncModel", new object[] {
                        AuthTicket,
                        GUIObjectTypeNameList,
                        GUIRelationshipTypeNameList,
                        GUIPackageNameList,
                        SyncMode}, this.GuiServiceSyncModelOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GuiServiceSyncModelAsync.
        /// </summary>
        private void OnGuiServiceSyncModelOperationCompleted(object arg) {
            if ((this.GuiServiceSyncModelCompleted != null)) {
                // The seven-slot Results array is forwarded unparsed inside the typed event
                // arguments.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raised with this proxy as sender.
                this.GuiServiceSyncModelCompleted(this, new GuiServiceSyncModelCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/GuiServiceSyncObjectsAndRelationships", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult GuiServiceSyncObjectsAndRelationships(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute("ObjectIdList")] string[] ObjectIdList, [System.Xml.Serialization.XmlElementAttribute("RelationshipIdList")] string[] RelationshipIdList, [System.Xml.Serialization.XmlElementAttribute("DeletedObjectIdList")] out string[] DeletedObjectIdList, [System.Xml.Serialization.XmlElementAttribute("DeletedRelationshipIdList")] out string[] DeletedRelationshipIdList, out string AuthTicketUpdate) {
            // Sends an object id list and a relationship id list; unlike
            // GuiServiceGetRelationships, the response carries only the deleted id lists, not the
            // items themselves.
            object[] results = this.Invoke("GuiServiceSyncObjectsAndRelationships", new object[] {
                        AuthTicket,
                        ObjectIdList,
                        RelationshipIdList});
            // Slot layout: 1 DeletedObjectIdList, 2 DeletedRelationshipIdList, 3 ticket.
            DeletedObjectIdList = ((string[])(results[1]));
            DeletedRelationshipIdList = ((string[])(results[2]));
            // Two data outputs come first, so the ticket is at index 3.
            AuthTicketUpdate = ((string)(results[3]));
            // The status is read from slot 0.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGuiServiceSyncObjectsAndRelationships(string AuthTicket, string[] ObjectIdList, string[] RelationshipIdList, System.AsyncCallback callback, object asyncState) {
            // Begin variant sending both id lists.
            return this.BeginInvoke("GuiServiceSyncObjectsAndRelationships", new object[] {
                        AuthTicket,
                        ObjectIdList,
                        RelationshipIdList}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndGuiServiceSyncObjectsAndRelationships(System.IAsyncResult asyncResult, out string[] DeletedObjectIdList, out string[] DeletedRelationshipIdList, out string AuthTicketUpdate) {
            // Waits for and rethrows the outcome of BeginGuiServiceSyncObjectsAndRelationships.
            object[] results = this.EndInvoke(asyncResult);
            // The same four-slot layout as the synchronous method.
            DeletedObjectIdList = ((string[])(results[1]));
            DeletedRelationshipIdList = ((string[])(results[2]));
            AuthTicketUpdate = ((string)(results[3]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void GuiServiceSyncObjectsAndRelationshipsAsync(string AuthTicket, string[] ObjectIdList, string[] RelationshipIdList) {
            // Forwards with a null userState.
            this.GuiServiceSyncObjectsAndRelationshipsAsync(AuthTicket, ObjectIdList, RelationshipIdList, null);
        }
        
        /// <remarks/>
        public void GuiServiceSyncObjectsAndRelationshipsAsync(string AuthTicket, string[] ObjectIdList, string[] RelationshipIdList, object userState) {
            // Caches the completion delegate for this operation on first use.
            if ((this.GuiServiceSyncObjectsAndRelationshipsOperationCompleted == null)) {
                this.GuiServiceSyncObjectsAndRelationshipsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGuiServiceSyncObjectsAndRelationshipsOperationCompleted);
            }
            // Starts the request without blocking; the handler below raises the typed event.
            this.InvokeAsync("GuiServiceSyncObjectsAndRelationships", new object[] {
                        AuthTicket,
                        ObjectIdList,
                        RelationshipIdList}, this.GuiServiceSyncObjectsAndRelationshipsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GuiServiceSyncObjectsAndRelationshipsAsync.
        /// </summary>
        private void OnGuiServiceSyncObjectsAndRelationshipsOperationCompleted(object arg) {
            if ((this.GuiServiceSyncObjectsAndRelationshipsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards Results, Error, Cancelled and UserState unchanged.
                this.GuiServiceSyncObjectsAndRelationshipsCompleted(this, new GuiServiceSyncObjectsAndRelationshipsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/NumberRangeCreate", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult NumberRangeCreate(string AuthTicket, string Name, string DisplayName, string Description, long MinValue, long MaxValue, out string Id, out string AuthTicketUpdate) {
            // Six inputs, with MinValue and MaxValue boxed as long; no range check is made here,
            // so a pair such as MinValue 100 and MaxValue 10 reaches the service unchanged and any
            // rejection comes back from it.
            object[] results = this.Invoke("NumberRangeCreate", new object[] {
                        AuthTicket,
                        Name,
                        DisplayName,
                        Description,
                        MinValue,
                        MaxValue});
            // Slot 1 holds the Id string of the new number range; the ticket follows in slot 2.
            Id = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            // The status is read from slot 0.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginNumberRangeCreate(string AuthTicket, string Name, string DisplayName, string Description, long MinValue, long MaxValue, System.AsyncCallback callback, object asyncState) {
            // Begin variant carrying the same six inputs in the same order; the Id comes back only
            // through EndNumberRangeCreate.
            return this.BeginInvoke("NumberRangeCreate", new object[] {
                        AuthTicket,
                        Name,
                        DisplayName,
                        Description,
                        MinValue,
                        MaxValue}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndNumberRangeCreate(System.IAsyncResult asyncResult, out string Id, out string AuthTicketUpdate) {
            // Any fault from BeginNumberRangeCreate is rethrown here.
            object[] results = this.EndInvoke(asyncResult);
            // Same slot layout as the synchronous create: 1 Id, 2 ticket.
            Id = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void NumberRangeCreateAsync(string AuthTicket, string Name, string DisplayName, string Description, long MinValue, long MaxValue) {
            // Forwards with a null userState.
            this.NumberRangeCreateAsync(AuthTicket, Name, DisplayName, Description, MinValue, MaxValue, null);
        }
        
        /// <remarks/>
        public void NumberRangeCreateAsync(string AuthTicket, string Name, string DisplayName, string Description, long MinValue, long MaxValue, object userState) {
            // Caches the completion delegate for NumberRangeCreate on first use.
            if ((this.NumberRangeCreateOperationCompleted == null)) {
                this.NumberRangeCreateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnNumberRangeCreateOperationCompleted);
            }
            // The long bounds are boxed into the request array just as in the synchronous call.
            this.InvokeAsync("NumberRangeCreate", new object[] {
                        AuthTicket,
                        Name,
                        DisplayName,
                        Description,
                        MinValue,
                        MaxValue}, this.NumberRangeCreateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for NumberRangeCreateAsync, turning the generic result into
        /// NumberRangeCreateCompletedEventArgs.
        /// </summary>
        private void OnNumberRangeCreateOperationCompleted(object arg) {
            if ((this.NumberRangeCreateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raised only when subscribers exist; otherwise the created Id is not seen by
                // anyone.
                this.NumberRangeCreateCompleted(this, new NumberRangeCreateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/NumberRangeDelete", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult NumberRangeDelete(string AuthTicket, string Id, out string AuthTicketUpdate) {
            // Deletes by Id alone; the response holds just the status and the ticket.
            object[] results = this.Invoke("NumberRangeDelete", new object[] {
                        AuthTicket,
                        Id});
            // No data output comes first, so the ticket is in slot 1, as with FolderUpdate.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginNumberRangeDelete(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            // Begin variant sending AuthTicket and Id.
            return this.BeginInvoke("NumberRangeDelete", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndNumberRangeDelete(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            // Rethrows any failure of the delete started by BeginNumberRangeDelete.
            object[] results = this.EndInvoke(asyncResult);
            // Two-slot layout: 0 status, 1 ticket.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void NumberRangeDeleteAsync(string AuthTicket, string Id) {
            // Forwards with a null userState.
            this.NumberRangeDeleteAsync(AuthTicket, Id, null);
        }
        
        /// <remarks/>
        public void NumberRangeDeleteAsync(string AuthTicket, string Id, object userState) {
            // Caches the completion delegate for NumberRangeDelete on first use.
            if ((this.NumberRangeDeleteOperationCompleted == null)) {
                this.NumberRangeDeleteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnNumberRangeDeleteOperationCompleted);
            }
            // Starts the delete without blocking.
            this.InvokeAsync("NumberRangeDelete", new object[] {
                        AuthTicket,
                        Id}, this.NumberRangeDeleteOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for NumberRangeDeleteAsync.
        /// </summary>
        private void OnNumberRangeDeleteOperationCompleted(object arg) {
            if ((this.NumberRangeDeleteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the two-slot Results array with Error, Cancelled and UserState.
                this.NumberRangeDeleteCompleted(this, new NumberRangeDeleteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/NumberRangeGetInfo", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult NumberRangeGetInfo(string AuthTicket, string Id, out NumberRangeInfo NumberRangeInfo, out string AuthTicketUpdate) {
            // Reads a single range by Id; the out value is one NumberRangeInfo object rather than
            // a list.
            object[] results = this.Invoke("NumberRangeGetInfo", new object[] {
                        AuthTicket,
                        Id});
            // Slot 1 is cast to NumberRangeInfo; the ticket follows in slot 2.
            NumberRangeInfo = ((NumberRangeInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            // The status is read from slot 0.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginNumberRangeGetInfo(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            // Begin variant sending AuthTicket and Id.
            return this.BeginInvoke("NumberRangeGetInfo", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndNumberRangeGetInfo(System.IAsyncResult asyncResult, out NumberRangeInfo NumberRangeInfo, out string AuthTicketUpdate) {
            // Rethrows any failure of BeginNumberRangeGetInfo.
            object[] results = this.EndInvoke(asyncResult);
            // Same layout as the synchronous call: 1 info, 2 ticket.
            NumberRangeInfo = ((NumberRangeInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void NumberRangeGetInfoAsync(string AuthTicket, string Id) {
            // Forwards with a null userState.
            this.NumberRangeGetInfoAsync(AuthTicket, Id, null);
        }
        
        /// <remarks/>
        public void NumberRangeGetInfoAsync(string AuthTicket, string Id, object userState) {
            // Caches the completion delegate for NumberRangeGetInfo on first use.
            if ((this.NumberRangeGetInfoOperationCompleted == null)) {
                this.NumberRangeGetInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnNumberRangeGetInfoOperationCompleted);
            }
            // Starts the lookup without blocking.
            this.InvokeAsync("NumberRangeGetInfo", new object[] {
                        AuthTicket,
                        Id}, this.NumberRangeGetInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for NumberRangeGetInfoAsync.
        /// </summary>
        private void OnNumberRangeGetInfoOperationCompleted(object arg) {
            if ((this.NumberRangeGetInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises NumberRangeGetInfoCompleted with the raw results and state.
                this.NumberRangeGetInfoCompleted(this, new NumberRangeGetInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/NumberRangeGetList", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult NumberRangeGetList(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute("NumberRangeList")] out NumberRangeInfo[] NumberRangeList, out string AuthTicketUpdate) {
            // Only the ticket is sent, so the request array has a single element.
            object[] results = this.Invoke("NumberRangeGetList", new object[] {
                        AuthTicket});
            // The XmlElement attribute on NumberRangeList makes the ranges arrive as repeated
            // sibling elements, collected into this array from slot 1.
            NumberRangeList = ((NumberRangeInfo[])(results[1]));
            // The ticket follows the list in slot 2.
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginNumberRangeGetList(string AuthTicket, System.AsyncCallback callback, object asyncState) {
            // Begin variant with the ticket as its only input.
            return this.BeginInvoke("NumberRangeGetList", new object[] {
                        AuthTicket}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndNumberRangeGetList(System.IAsyncResult asyncResult, out NumberRangeInfo[] NumberRangeList, out string AuthTicketUpdate) {
            // Rethrows any failure of BeginNumberRangeGetList.
            object[] results = this.EndInvoke(asyncResult);
            // Same layout as the synchronous call: 1 list, 2 ticket.
            NumberRangeList = ((NumberRangeInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void NumberRangeGetListAsync(string AuthTicket) {
            // Forwards with a null userState.
            this.NumberRangeGetListAsync(AuthTicket, null);
        }
        
        /// <remarks/>
        public void NumberRangeGetListAsync(string AuthTicket, object userState) {
            // Caches the completion delegate for NumberRangeGetList on first use.
            if ((this.NumberRangeGetListOperationCompleted == null)) {
                this.NumberRangeGetListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnNumberRangeGetListOperationCompleted);
            }
            // One-element request array, as in the synchronous call.
            this.InvokeAsync("NumberRangeGetList", new object[] {
                        AuthTicket}, this.NumberRangeGetListOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for NumberRangeGetListAsync.
        /// </summary>
        private void OnNumberRangeGetListOperationCompleted(object arg) {
            if ((this.NumberRangeGetListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the three-slot Results array to subscribers.
                this.NumberRangeGetListCompleted(this, new NumberRangeGetListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/NumberRangeGetNextValueBlock", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult NumberRangeGetNextValueBlock(string AuthTicket, string Id, int BlockSize, out long Value, out string AuthTicketUpdate) {
            // Sends the range Id and an int BlockSize; the single long Value returned is the only
            // data output.
            object[] results = this.Invoke("NumberRangeGetNextValueBlock", new object[] {
                        AuthTicket,
                        Id,
                        BlockSize});
            // Value is unboxed from object, which in C# only succeeds when the boxed value is
            // exactly a long.
            Value = ((long)(results[1]));
            // The ticket sits in slot 2, after Value.
            AuthTicketUpdate = ((string)(results[2]));
            // The status is read from slot 0.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginNumberRangeGetNextValueBlock(string AuthTicket, string Id, int BlockSize, System.AsyncCallback callback, object asyncState) {
            // Begin variant sending AuthTicket, Id and BlockSize.
            return this.BeginInvoke("NumberRangeGetNextValueBlock", new object[] {
                        AuthTicket,
                        Id,
                        BlockSize}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndNumberRangeGetNextValueBlock(System.IAsyncResult asyncResult, out long Value, out string AuthTicketUpdate) {
            // Rethrows any failure of BeginNumberRangeGetNextValueBlock.
            object[] results = this.EndInvoke(asyncResult);
            // The same unboxing to long as in the synchronous call.
            Value = ((long)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void NumberRangeGetNextValueBlockAsync(string AuthTicket, string Id, int BlockSize) {
            // Forwards with a null userState.
            this.NumberRangeGetNextValueBlockAsync(AuthTicket, Id, BlockSize, null);
        }
        
        /// <remarks/>
        public void NumberRangeGetNextValueBlockAsync(string AuthTicket, string Id, int BlockSize, object userState) {
            // Caches the completion delegate for NumberRangeGetNextValueBlock on first use.
            if ((this.NumberRangeGetNextValueBlockOperationCompleted == null)) {
                this.NumberRangeGetNextValueBlockOperationCompleted = new System.Threading.SendOrPostCallback(this.OnNumberRangeGetNextValueBlockOperationCompleted);
            }
            // Starts the block request; the Value reaches subscribers only through the Results
            // array in the event arguments.
            this.InvokeAsync("NumberRangeGetNextValueBlock", new object[] {
                        AuthTicket,
                        Id,
                        BlockSize}, this.NumberRangeGetNextValueBlockOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for NumberRangeGetNextValueBlockAsync.
        /// </summary>
        private void OnNumberRangeGetNextValueBlockOperationCompleted(object arg) {
            if ((this.NumberRangeGetNextValueBlockCompleted != null)) {
                // arg carries the three-slot Results array with the boxed long in slot 1.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises NumberRangeGetNextValueBlockCompleted with this proxy as sender.
                this.NumberRangeGetNextValueBlockCompleted(this, new NumberRangeGetNextValueBlockCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
