/*
 * Client-side operations that send attribute-definition and attribute-type requests to a remote
 * SOAP service and unpack the replies into typed out parameters. Each operation comes in up to
 * three forms: a blocking call through Invoke, a Begin/End pair over an IAsyncResult, and an
 * event-based Async call. The Async call routes completion through a SendOrPostCallback field,
 * created once per instance, into a private handler that raises the matching Completed event. All
 * forms of one operation pass the same operation-name string, so the base class serializes each of
 * them using the SOAP attributes on the blocking method of that name. Every reply arrives as an
 * object array whose slot 0 is the ServiceResult, followed by any data outputs, with the ticket
 * update string always in the last slot.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using RaltaDor.IceNet.Sdk;
    using RaltaDor.IceNet.Core;
    using RaltaDor.IceNet.Domain;
    using RaltaDor.IceNet.Client.Studio.WebProxy;
    
    
    public partial class StudioServiceWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public ServiceResult EndAttrDefChangeAttrType(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            // EndInvoke waits until the call started by the matching Begin method has finished,
            // and rethrows any fault or transport error, so the unpacking below only runs on a
            // completed reply. The IAsyncResult passed in must be the one that Begin call
            // returned.
            object[] results = this.EndInvoke(asyncResult);
            // This operation has no data output, so the ticket update sits in slot 1, directly
            // after the ServiceResult in slot 0.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void AttrDefChangeAttrTypeAsync(string AuthTicket, string AttrDefId, string AttrTypeId) {
            // Convenience overload that passes a null user state, so a Completed handler cannot
            // use the state to tell overlapping calls of this operation apart.
            this.AttrDefChangeAttrTypeAsync(AuthTicket, AttrDefId, AttrTypeId, null);
        }
        
        /// <remarks/>
        public void AttrDefChangeAttrTypeAsync(string AuthTicket, string AttrDefId, string AttrTypeId, object userState) {
            // The callback delegate is created on first use and kept in the field, so later calls
            // of this operation on the same instance reuse that one delegate instead of allocating
            // a new one.
            if ((this.AttrDefChangeAttrTypeOperationCompleted == null)) {
                this.AttrDefChangeAttrTypeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAttrDefChangeAttrTypeOperationCompleted);
            }
            // The argument array must list values in the same order as the parameters of the
            // blocking method registered under this operation name, because the base class matches
            // them by position. The call returns at once and completion arrives later through the
            // stored callback.
            this.InvokeAsync("AttrDefChangeAttrType", new object[] {
                        AuthTicket,
                        AttrDefId,
                        AttrTypeId}, this.AttrDefChangeAttrTypeOperationCompleted, userState);
        }
        
        /// <summary>
        /// Target of the stored SendOrPostCallback, invoked when the base class reports that the
        /// event-based call has finished, whether it succeeded, failed or was cancelled.
        /// </summary>
        private void OnAttrDefChangeAttrTypeOperationCompleted(object arg) {
            // With no subscriber on the Completed event, the reply is dropped here, including any
            // error it carries, and nothing else reports it.
            if ((this.AttrDefChangeAttrTypeCompleted != null)) {
                // The base class hands over its completion data as a plain object; the cast
                // recovers the raw results array, the error, the cancel flag and the caller's user
                // state.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The raw results array is passed on unparsed; the event-args type is what reads
                // the ServiceResult and ticket out of its slots.
                this.AttrDefChangeAttrTypeCompleted(this, new AttrDefChangeAttrTypeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/AttrDefGetInfo", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult AttrDefGetInfo(string AuthTicket, string AttrDefId, out AttrDefInfo AttrDefInfo, out string AuthTicketUpdate) {
            // Blocking call: the ticket and definition id are sent literal-encoded inside a
            // wrapper element named after the operation, and the thread waits for the reply. A
            // SOAP fault surfaces as an exception from this line, before any out value is
            // assigned.
            object[] results = this.Invoke("AttrDefGetInfo", new object[] {
                        AuthTicket,
                        AttrDefId});
            // Slot layout for this operation: [0] ServiceResult, [1] AttrDefInfo, [2] ticket
            // update. Reading the slots in a different order would cast the wrong object and fail.
            AttrDefInfo = ((AttrDefInfo)(results[1]));
            // The ticket is the last entry because it is the final out parameter of the method;
            // every operation in this class keeps that rule.
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAttrDefGetInfo(string AuthTicket, string AttrDefId, System.AsyncCallback callback, object asyncState) {
            // Starts the same operation without blocking. The returned IAsyncResult, or the one
            // handed to the callback, must later go to EndAttrDefGetInfo to collect the outputs;
            // asyncState is carried through untouched.
            return this.BeginInvoke("AttrDefGetInfo", new object[] {
                        AuthTicket,
                        AttrDefId}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndAttrDefGetInfo(System.IAsyncResult asyncResult, out AttrDefInfo AttrDefInfo, out string AuthTicketUpdate) {
            // EndInvoke yields the same array that Invoke would have returned, so the slot layout
            // matches the blocking AttrDefGetInfo exactly.
            object[] results = this.EndInvoke(asyncResult);
            AttrDefInfo = ((AttrDefInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void AttrDefGetInfoAsync(string AuthTicket, string AttrDefId) {
            // Forwards with a null user state; completion is still reported through
            // AttrDefGetInfoCompleted.
            this.AttrDefGetInfoAsync(AuthTicket, AttrDefId, null);
        }
        
        /// <remarks/>
        public void AttrDefGetInfoAsync(string AuthTicket, string AttrDefId, object userState) {
            // Lazily creates the completion delegate once; each later call of this operation on
            // the instance shares it.
            if ((this.AttrDefGetInfoOperationCompleted == null)) {
                this.AttrDefGetInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAttrDefGetInfoOperationCompleted);
            }
            // Only two values are sent, in the order ticket then id, matching the blocking
            // method's input parameters.
            this.InvokeAsync("AttrDefGetInfo", new object[] {
                        AuthTicket,
                        AttrDefId}, this.AttrDefGetInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on completion of AttrDefGetInfoAsync and wraps the raw outcome into
        /// AttrDefGetInfoCompletedEventArgs for subscribers.
        /// </summary>
        private void OnAttrDefGetInfoOperationCompleted(object arg) {
            // Without a subscriber the outcome of the call, including any error, is silently
            // discarded.
            if ((this.AttrDefGetInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AttrDefGetInfoCompleted(this, new AttrDefGetInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/AttrTypeAddEnumValue", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult AttrTypeAddEnumValue(string AuthTicket, string Id, string EnumValue, out string AuthTicketUpdate) {
            // Sends three values in order: ticket, attribute-type id and the enum value string.
            // Swapping Id and EnumValue in this array would send each in the other's element
            // without any compile-time error, since both are strings.
            object[] results = this.Invoke("AttrTypeAddEnumValue", new object[] {
                        AuthTicket,
                        Id,
                        EnumValue});
            // Besides the result only the ticket comes back, so whether the value was added is
            // reported solely through the ServiceResult in slot 0.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAttrTypeAddEnumValue(string AuthTicket, string Id, string EnumValue, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start of the enum-value add; pair it with EndAttrTypeAddEnumValue using
            // the returned IAsyncResult.
            return this.BeginInvoke("AttrTypeAddEnumValue", new object[] {
                        AuthTicket,
                        Id,
                        EnumValue}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndAttrTypeAddEnumValue(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            // EndInvoke throws here if the remote call failed, so AuthTicketUpdate is only
            // assigned on a completed reply.
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void AttrTypeAddEnumValueAsync(string AuthTicket, string Id, string EnumValue) {
            // Forwards with a null user state to the full overload.
            this.AttrTypeAddEnumValueAsync(AuthTicket, Id, EnumValue, null);
        }
        
        /// <remarks/>
        public void AttrTypeAddEnumValueAsync(string AuthTicket, string Id, string EnumValue, object userState) {
            // The delegate field is checked and set without locking, so two threads starting this
            // operation at once may each create a delegate; either one routes to the same handler.
            if ((this.AttrTypeAddEnumValueOperationCompleted == null)) {
                this.AttrTypeAddEnumValueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAttrTypeAddEnumValueOperationCompleted);
            }
            // Fires the request and returns immediately; the outcome reaches
            // OnAttrTypeAddEnumValueOperationCompleted through the stored callback.
            this.InvokeAsync("AttrTypeAddEnumValue", new object[] {
                        AuthTicket,
                        Id,
                        EnumValue}, this.AttrTypeAddEnumValueOperationCompleted, userState);
        }
        
        /// <summary>
        /// Translates the base-class completion into the AttrTypeAddEnumValueCompleted event.
        /// </summary>
        private void OnAttrTypeAddEnumValueOperationCompleted(object arg) {
            if ((this.AttrTypeAddEnumValueCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The event-args object receives the unparsed results array together with the
                // error, cancel flag and user state.
                this.AttrTypeAddEnumValueCompleted(this, new AttrTypeAddEnumValueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/AttrTypeCreate", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult AttrTypeCreate(string AuthTicket, string Name, string DisplayName, string Description, AttrValueType ValueType, string Unit, string RangeSpec, string PackageId, out string Id, out string AuthTicketUpdate) {
            // Eight inputs are sent positionally: ticket, name, display name, description, value
            // type, unit, range spec and package id. ValueType travels as an AttrValueType value
            // and is serialized by the XML serializer, not turned into a string here.
            object[] results = this.Invoke("AttrTypeCreate", new object[] {
                        AuthTicket,
                        Name,
                        DisplayName,
                        Description,
                        ValueType,
                        Unit,
                        RangeSpec,
                        PackageId});
            // Worked layout: a three-entry reply gives the new type's Id from slot 1 and the
            // ticket from slot 2, with the ServiceResult in slot 0. The Id out value is the only
            // place this method exposes the identifier of the created type.
            Id = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            // Casting happens after the out values are set, so a successful reply always fills
            // both out parameters before the result is returned.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAttrTypeCreate(string AuthTicket, string Name, string DisplayName, string Description, AttrValueType ValueType, string Unit, string RangeSpec, string PackageId, System.AsyncCallback callback, object asyncState) {
            // Same eight inputs in the same order as the blocking AttrTypeCreate; a change to one
            // argument list must be mirrored in both this and the Async overload.
            return this.BeginInvoke("AttrTypeCreate", new object[] {
                        AuthTicket,
                        Name,
                        DisplayName,
                        Description,
                        ValueType,
                        Unit,
                        RangeSpec,
                        PackageId}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndAttrTypeCreate(System.IAsyncResult asyncResult, out string Id, out string AuthTicketUpdate) {
            // Unpacks exactly as the blocking call does: slot 1 is the new Id, slot 2 the ticket.
            object[] results = this.EndInvoke(asyncResult);
            Id = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void AttrTypeCreateAsync(string AuthTicket, string Name, string DisplayName, string Description, AttrValueType ValueType, string Unit, string RangeSpec, string PackageId) {
            // Forwards all eight inputs with a null user state.
            this.AttrTypeCreateAsync(AuthTicket, Name, DisplayName, Description, ValueType, Unit, RangeSpec, PackageId, null);
        }
        
        /// <remarks/>
        public void AttrTypeCreateAsync(string AuthTicket, string Name, string DisplayName, string Description, AttrValueType ValueType, string Unit, string RangeSpec, string PackageId, object userState) {
            // The completion delegate is built once per instance and then reused for every
            // AttrTypeCreate call made through this overload.
            if ((this.AttrTypeCreateOperationCompleted == null)) {
                this.AttrTypeCreateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAttrTypeCreateOperationCompleted);
            }
            // The array order here must again match the blocking method's parameters; a mismatch
            // would serialize values into the wrong request elements.
            this.InvokeAsync("AttrTypeCreate", new object[] {
                        AuthTicket,
                        Name,
                        DisplayName,
                        Description,
                        ValueType,
                        Unit,
                        RangeSpec,
                        PackageId}, this.AttrTypeCreateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises AttrTypeCreateCompleted so subscribers can read the new Id from the event args
        /// once the call ends.
        /// </summary>
        private void OnAttrTypeCreateOperationCompleted(object arg) {
            if ((this.AttrTypeCreateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The created type's id is not parsed here; the event-args type reads it from the
                // raw results.
                this.AttrTypeCreateCompleted(this, new AttrTypeCreateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/AttrTypeDestroy", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult AttrTypeDestroy(string AuthTicket, string Id, out string AuthTicketUpdate) {
            // Sends only the ticket and the id of the type to remove.
            object[] results = this.Invoke("AttrTypeDestroy", new object[] {
                        AuthTicket,
                        Id});
            // No data comes back; slot 1 holds the ticket and slot 0 the ServiceResult that tells
            // whether the removal succeeded.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAttrTypeDestroy(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of AttrTypeDestroy; the caller must call EndAttrTypeDestroy with
            // this IAsyncResult to see errors and the result.
            return this.BeginInvoke("AttrTypeDestroy", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndAttrTypeDestroy(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            // A failure of the remote call is rethrown by EndInvoke at this point rather than at
            // Begin time.
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void AttrTypeDestroyAsync(string AuthTicket, string Id) {
            // Null user state overload of AttrTypeDestroyAsync.
            this.AttrTypeDestroyAsync(AuthTicket, Id, null);
        }
        
        /// <remarks/>
        public void AttrTypeDestroyAsync(string AuthTicket, string Id, object userState) {
            // Created once and cached, as with the other operations in this class.
            if ((this.AttrTypeDestroyOperationCompleted == null)) {
                this.AttrTypeDestroyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAttrTypeDestroyOperationCompleted);
            }
            // Starts the removal request; outcome arrives through
            // OnAttrTypeDestroyOperationCompleted.
            this.InvokeAsync("AttrTypeDestroy", new object[] {
                        AuthTicket,
                        Id}, this.AttrTypeDestroyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts the base-class completion into the AttrTypeDestroyCompleted event when someone
        /// is listening.
        /// </summary>
        private void OnAttrTypeDestroyOperationCompleted(object arg) {
            if ((this.AttrTypeDestroyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AttrTypeDestroyCompleted(this, new AttrTypeDestroyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/AttrTypeGetEnumValues", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult AttrTypeGetEnumValues(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute("EnumValueList")] out string[] EnumValueList, out string AuthTicketUpdate) {
            // The EnumValueList output carries XmlElement, so the reply holds each value as its
            // own repeated EnumValueList element with no wrapping array element, and the
            // serializer gathers them into the string array placed in slot 1.
            object[] results = this.Invoke("AttrTypeGetEnumValues", new object[] {
                        AuthTicket,
                        Id});
            // The cast only changes the static type; the array is the one the serializer built
            // from the repeated elements.
            EnumValueList = ((string[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAttrTypeGetEnumValues(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            // Starts the enum-value read without blocking; EndAttrTypeGetEnumValues later yields
            // the same array and ticket.
            return this.BeginInvoke("AttrTypeGetEnumValues", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndAttrTypeGetEnumValues(System.IAsyncResult asyncResult, out string[] EnumValueList, out string AuthTicketUpdate) {
            // Same layout as the blocking form: [0] ServiceResult, [1] enum values, [2] ticket.
            object[] results = this.EndInvoke(asyncResult);
            EnumValueList = ((string[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void AttrTypeGetEnumValuesAsync(string AuthTicket, string Id) {
            // Null user state overload of AttrTypeGetEnumValuesAsync.
            this.AttrTypeGetEnumValuesAsync(AuthTicket, Id, null);
        }
        
        /// <remarks/>
        public void AttrTypeGetEnumValuesAsync(string AuthTicket, string Id, object userState) {
            // Delegate is created on first use and then shared by every later
            // AttrTypeGetEnumValuesAsync call on this instance.
            if ((this.AttrTypeGetEnumValuesOperationCompleted == null)) {
                this.AttrTypeGetEnumValuesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAttrTypeGetEnumValuesOperationCompleted);
            }
            // Sends ticket and id; the values themselves are read from the results by the
            // event-args type on completion.
            this.InvokeAsync("AttrTypeGetEnumValues", new object[] {
                        AuthTicket,
                        Id}, this.AttrTypeGetEnumValuesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises AttrTypeGetEnumValuesCompleted with the raw outcome; no subscriber means the
        /// values are discarded.
        /// </summary>
        private void OnAttrTypeGetEnumValuesOperationCompleted(object arg) {
            if ((this.AttrTypeGetEnumValuesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AttrTypeGetEnumValuesCompleted(this, new AttrTypeGetEnumValuesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/AttrTypeGetInfo", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult AttrTypeGetInfo(string AuthTicket, string Id, out AttrTypeInfo AttrTypeInfo, out string AuthTicketUpdate) {
            // Fetches a type by id; the request carries two values, ticket then id.
            object[] results = this.Invoke("AttrTypeGetInfo", new object[] {
                        AuthTicket,
                        Id});
            // Slot 1 holds the AttrTypeInfo for the requested id, slot 2 the ticket.
            AttrTypeInfo = ((AttrTypeInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAttrTypeGetInfo(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form; finish with EndAttrTypeGetInfo to obtain the AttrTypeInfo.
            return this.BeginInvoke("AttrTypeGetInfo", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndAttrTypeGetInfo(System.IAsyncResult asyncResult, out AttrTypeInfo AttrTypeInfo, out string AuthTicketUpdate) {
            // EndInvoke returns the full results array, so the same slot indices as the blocking
            // call apply.
            object[] results = this.EndInvoke(asyncResult);
            AttrTypeInfo = ((AttrTypeInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void AttrTypeGetInfoAsync(string AuthTicket, string Id) {
            // Forwards with a null user state.
            this.AttrTypeGetInfoAsync(AuthTicket, Id, null);
        }
        
        /// <remarks/>
        public void AttrTypeGetInfoAsync(string AuthTicket, string Id, object userState) {
            // Cached completion delegate for AttrTypeGetInfo, created on first use.
            if ((this.AttrTypeGetInfoOperationCompleted == null)) {
                this.AttrTypeGetInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAttrTypeGetInfoOperationCompleted);
            }
            // Starts the lookup; the result reaches subscribers of AttrTypeGetInfoCompleted.
            this.InvokeAsync("AttrTypeGetInfo", new object[] {
                        AuthTicket,
                        Id}, this.AttrTypeGetInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the base-class completion for AttrTypeGetInfoCompleted subscribers.
        /// </summary>
        private void OnAttrTypeGetInfoOperationCompleted(object arg) {
            if ((this.AttrTypeGetInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AttrTypeGetInfoCompleted(this, new AttrTypeGetInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/AttrTypeGetInfoByName", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult AttrTypeGetInfoByName(string AuthTicket, string Name, out AttrTypeInfo AttrTypeInfo, out string AuthTicketUpdate) {
            // Looks a type up by name instead of id. The reply layout is identical to
            // AttrTypeGetInfo, so both yield an AttrTypeInfo in slot 1 and the ticket in slot 2.
            object[] results = this.Invoke("AttrTypeGetInfoByName", new object[] {
                        AuthTicket,
                        Name});
            // The cast targets AttrTypeInfo, the same type the id-based lookup returns.
            AttrTypeInfo = ((AttrTypeInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAttrTypeGetInfoByName(string AuthTicket, string Name, System.AsyncCallback callback, object asyncState) {
            // Non-blocking name lookup; complete it with EndAttrTypeGetInfoByName.
            return this.BeginInvoke("AttrTypeGetInfoByName", new object[] {
                        AuthTicket,
                        Name}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndAttrTypeGetInfoByName(System.IAsyncResult asyncResult, out AttrTypeInfo AttrTypeInfo, out string AuthTicketUpdate) {
            // Same unpacking as the blocking name lookup.
            object[] results = this.EndInvoke(asyncResult);
            AttrTypeInfo = ((AttrTypeInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void AttrTypeGetInfoByNameAsync(string AuthTicket, string Name) {
            // Null user state overload of AttrTypeGetInfoByNameAsync.
            this.AttrTypeGetInfoByNameAsync(AuthTicket, Name, null);
        }
        
        /// <remarks/>
        public void AttrTypeGetInfoByNameAsync(string AuthTicket, string Name, object userState) {
            // The completion delegate for this operation is kept separate from the id-based lookup
            // so each raises its own Completed event.
            if ((this.AttrTypeGetInfoByNameOperationCompleted == null)) {
                this.AttrTypeGetInfoByNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAttrTypeGetInfoByNameOperationCompleted);
            }
            // Sends the ticket and the name string, in that order.
            this.InvokeAsync("AttrTypeGetInfoByName", new object[] {
                        AuthTicket,
                        Name}, this.AttrTypeGetInfoByNameOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises AttrTypeGetInfoByNameCompleted when a handler is attached.
        /// </summary>
        private void OnAttrTypeGetInfoByNameOperationCompleted(object arg) {
            if ((this.AttrTypeGetInfoByNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AttrTypeGetInfoByNameCompleted(this, new AttrTypeGetInfoByNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/AttrTypeGetList", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult AttrTypeGetList(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute("AttrTypeList")] out AttrTypeInfo[] AttrTypeList, out string AuthTicketUpdate) {
            // The only operation here whose request carries just the ticket: the argument array
            // holds a single element.
            object[] results = this.Invoke("AttrTypeGetList", new object[] {
                        AuthTicket});
            // AttrTypeList uses the same unwrapped repeated-element form as EnumValueList, so each
            // type description arrives as its own AttrTypeList element.
            AttrTypeList = ((AttrTypeInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAttrTypeGetList(string AuthTicket, System.AsyncCallback callback, object asyncState) {
            // Non-blocking listing; pass the IAsyncResult to EndAttrTypeGetList to read the array.
            return this.BeginInvoke("AttrTypeGetList", new object[] {
                        AuthTicket}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndAttrTypeGetList(System.IAsyncResult asyncResult, out AttrTypeInfo[] AttrTypeList, out string AuthTicketUpdate) {
            // Slot 1 is the AttrTypeInfo array and slot 2 the ticket, exactly as in the blocking
            // form.
            object[] results = this.EndInvoke(asyncResult);
            AttrTypeList = ((AttrTypeInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void AttrTypeGetListAsync(string AuthTicket) {
            // Forwards with a null user state.
            this.AttrTypeGetListAsync(AuthTicket, null);
        }
        
        /// <remarks/>
        public void AttrTypeGetListAsync(string AuthTicket, object userState) {
            // Delegate created once per instance for the listing operation.
            if ((this.AttrTypeGetListOperationCompleted == null)) {
                this.AttrTypeGetListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAttrTypeGetListOperationCompleted);
            }
            // Sends only the ticket; the list arrives through OnAttrTypeGetListOperationCompleted.
            this.InvokeAsync("AttrTypeGetList", new object[] {
                        AuthTicket}, this.AttrTypeGetListOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises AttrTypeGetListCompleted with the unparsed results.
        /// </summary>
        private void OnAttrTypeGetListOperationCompleted(object arg) {
            if ((this.AttrTypeGetListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AttrTypeGetListCompleted(this, new AttrTypeGetListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/AttrTypeGetWhereUsedList", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult AttrTypeGetWhereUsedList(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute("ObjAttrDefs")] out AttrDefInfo[] ObjAttrDefs, [System.Xml.Serialization.XmlElementAttribute("RelAttrDefs")] out RelAttrDefInfo[] RelAttrDefs, out string AuthTicketUpdate) {
            // Asks where one attribute type is used. The reply carries two independent
            // repeated-element arrays, ObjAttrDefs and RelAttrDefs, each unwrapped as marked by
            // its XmlElement attribute.
            object[] results = this.Invoke("AttrTypeGetWhereUsedList", new object[] {
                        AuthTicket,
                        Id});
            // Worked layout: [0] ServiceResult, [1] AttrDefInfo array, [2] RelAttrDefInfo array,
            // [3] ticket. This is the only operation here whose ticket sits in slot 3, because it
            // has two data outputs.
            ObjAttrDefs = ((AttrDefInfo[])(results[1]));
            RelAttrDefs = ((RelAttrDefInfo[])(results[2]));
            // Reading slot 2 as the ticket here would fail the cast, since that slot holds the
            // relation definitions.
            AuthTicketUpdate = ((string)(results[3]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAttrTypeGetWhereUsedList(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            // Non-blocking where-used query; EndAttrTypeGetWhereUsedList returns both arrays.
            return this.BeginInvoke("AttrTypeGetWhereUsedList", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndAttrTypeGetWhereUsedList(System.IAsyncResult asyncResult, out AttrDefInfo[] ObjAttrDefs, out RelAttrDefInfo[] RelAttrDefs, out string AuthTicketUpdate) {
            // Same four-slot layout as the blocking form.
            object[] results = this.EndInvoke(asyncResult);
            ObjAttrDefs = ((AttrDefInfo[])(results[1]));
            RelAttrDefs = ((RelAttrDefInfo[])(results[2]));
            AuthTicketUpdate = ((string)(results[3]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void AttrTypeGetWhereUsedListAsync(string AuthTicket, string Id) {
            // Null user state overload.
            this.AttrTypeGetWhereUsedListAsync(AuthTicket, Id, null);
        }
        
        /// <remarks/>
        public void AttrTypeGetWhereUsedListAsync(string AuthTicket, string Id, object userState) {
            // Cached completion delegate, created on first use.
            if ((this.AttrTypeGetWhereUsedListOperationCompleted == null)) {
                this.AttrTypeGetWhereUsedListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAttrTypeGetWhereUsedListOperationCompleted);
            }
            // Sends ticket and id; both result arrays reach subscribers through the Completed
            // event args.
            this.InvokeAsync("AttrTypeGetWhereUsedList", new object[] {
                        AuthTicket,
                        Id}, this.AttrTypeGetWhereUsedListOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises AttrTypeGetWhereUsedListCompleted only when a handler is attached.
        /// </summary>
        private void OnAttrTypeGetWhereUsedListOperationCompleted(object arg) {
            if ((this.AttrTypeGetWhereUsedListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AttrTypeGetWhereUsedListCompleted(this, new AttrTypeGetWhereUsedListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/AttrTypeMoveTo", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult AttrTypeMoveTo(string AuthTicket, string Id, string PackageId, out string AuthTicketUpdate) {
            // Sends three values in order: ticket, the type id and the target package id. Both ids
            // are strings, so swapping them in this array would compile but send each into the
            // other's element.
            object[] results = this.Invoke("AttrTypeMoveTo", new object[] {
                        AuthTicket,
                        Id,
                        PackageId});
            // No data output; slot 1 is the ticket.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAttrTypeMoveTo(string AuthTicket, string Id, string PackageId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking move; finish with EndAttrTypeMoveTo.
            return this.BeginInvoke("AttrTypeMoveTo", new object[] {
                        AuthTicket,
                        Id,
                        PackageId}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndAttrTypeMoveTo(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            // A failed move surfaces as an exception from EndInvoke here.
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void AttrTypeMoveToAsync(string AuthTicket, string Id, string PackageId) {
            // Forwards with a null user state.
            this.AttrTypeMoveToAsync(AuthTicket, Id, PackageId, null);
        }
        
        /// <remarks/>
        public void AttrTypeMoveToAsync(string AuthTicket, string Id, string PackageId, object userState) {
            // Delegate for the move operation, created once and reused.
            if ((this.AttrTypeMoveToOperationCompleted == null)) {
                this.AttrTypeMoveToOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAttrTypeMoveToOperationCompleted);
            }
            // Same three-value order as the blocking AttrTypeMoveTo.
            this.InvokeAsync("AttrTypeMoveTo", new object[] {
                        AuthTicket,
                        Id,
                        PackageId}, this.AttrTypeMoveToOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises AttrTypeMoveToCompleted with the raw outcome.
        /// </summary>
        private void OnAttrTypeMoveToOperationCompleted(object arg) {
            if ((this.AttrTypeMoveToCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AttrTypeMoveToCompleted(this, new AttrTypeMoveToCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/AttrTypeRemoveEnumValue", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult AttrTypeRemoveEnumValue(string AuthTicket, string Id, string EnumValue, out string AuthTicketUpdate) {
            // Sends ticket, type id and the enum value to remove, in that order.
            object[] results = this.Invoke("AttrTypeRemoveEnumValue", new object[] {
                        AuthTicket,
                        Id,
                        EnumValue});
            // Only the ticket comes back; success is reported through the ServiceResult alone.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAttrTypeRemoveEnumValue(string AuthTicket, string Id, string EnumValue, System.AsyncCallback callback, object asyncState) {
            // Non-blocking removal; complete with EndAttrTypeRemoveEnumValue.
            return this.BeginInvoke("AttrTypeRemoveEnumValue", new object[] {
                        AuthTicket,
                        Id,
                        EnumValue}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndAttrTypeRemoveEnumValue(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            // Same two-slot layout as the blocking removal.
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void AttrTypeRemoveEnumValueAsync(string AuthTicket, string Id, string EnumValue) {
            // Null user state overload.
            this.AttrTypeRemoveEnumValueAsync(AuthTicket, Id, EnumValue, null);
        }
        
        /// <remarks/>
        public void AttrTypeRemoveEnumValueAsync(string AuthTicket, string Id, string EnumValue, object userState) {
            // Created once per instance and shared by later calls.
            if ((this.AttrTypeRemoveEnumValueOperationCompleted == null)) {
                this.AttrTypeRemoveEnumValueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAttrTypeRemoveEnumValueOperationCompleted);
            }
            // Starts the removal; the outcome reaches OnAttrTypeRemoveEnumValueOperationCompleted.
            this.InvokeAsync("AttrTypeRemoveEnumValue", new object[] {
                        AuthTicket,
                        Id,
                        EnumValue}, this.AttrTypeRemoveEnumValueOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises AttrTypeRemoveEnumValueCompleted when a handler is attached.
        /// </summary>
        private void OnAttrTypeRemoveEnumValueOperationCompleted(object arg) {
            if ((this.AttrTypeRemoveEnumValueCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AttrTypeRemoveEnumValueCompleted(this, new AttrTypeRemoveEnumValueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/AttrTypeSetEnumValueIndices", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult AttrTypeSetEnumValueIndices(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute("EnumValueList")] string[] EnumValueList, out string AuthTicketUpdate) {
            // Here EnumValueList is an input: each string is written as its own EnumValueList
            // element in array order, so the request carries the values in exactly the order the
            // array holds them.
            object[] results = this.Invoke("AttrTypeSetEnumValueIndices", new object[] {
                        AuthTicket,
                        Id,
                        EnumValueList});
            // No data output comes back, so slot 1 is the ticket and slot 0 the ServiceResult.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
    }
}
