/*
 * Exposes a remote SOAP service's package and party operations as ordinary methods on a partial
 * proxy class derived from SoapHttpClientProtocol. Each operation has three calling styles that
 * share one wire format: a blocking method built on Invoke, a Begin/End pair built on BeginInvoke
 * and EndInvoke, and an event-based Async method built on InvokeAsync that finishes in a private
 * completion handler raising a Completed event. Every call sends an AuthTicket and returns an
 * AuthTicketUpdate, so callers carry the returned ticket into their next call. Each response is an
 * object array with the ServiceResult in slot 0 and the out values after it, in declared order.
 */
#pragma warning disable 1591

namespace RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    public partial class StudioServiceWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Completion handler for the event-based PackagePreviewUpdateStep call. InvokeAsync
        /// reaches it through the SendOrPostCallback stored for that operation. If nobody has
        /// subscribed to PackagePreviewUpdateStepCompleted, the finished outcome, including any
        /// error, is dropped without notice.
        /// </summary>
        private void OnPackagePreviewUpdateStepOperationCompleted(object arg) {
            if ((this.PackagePreviewUpdateStepCompleted != null)) {
                // The cast relies on InvokeAsync always handing its callback an
                // InvokeCompletedEventArgs. Results, Error, Cancelled and UserState are then
                // copied unchanged into the typed args, so a subscriber sees the same outcome and
                // gets back the userState it supplied.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The proxy passes itself as sender, so one handler attached to several proxies
                // can tell them apart.
                this.PackagePreviewUpdateStepCompleted(this, new PackagePreviewUpdateStepCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The attribute fixes the SOAP action and the request and response namespaces. With
        /// Literal use and Wrapped style, the arguments travel as child elements of one element
        /// named after the operation, so renaming a parameter changes the XML the server receives.
        /// The base64Binary data type makes XmlContent and HtmlReport travel as base64 text rather
        /// than raw bytes.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PackagePreviewXml", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PackagePreviewXml(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] XmlContent, bool UseAnalysis, bool AllowMainTypeTravel, bool AllowAttributeTravel, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] HtmlReport, out string AuthTicketUpdate) {
            // Invoke looks up this method's serialization metadata by the name string, so the
            // string must stay equal to the method name. The object array must list the input
            // parameters in signature order. Out parameters are not sent; they only describe the
            // response.
            object[] results = this.Invoke("PackagePreviewXml", new object[] {
                        AuthTicket,
                        XmlContent,
                        UseAnalysis,
                        AllowMainTypeTravel,
                        AllowAttributeTravel});
            // Slot 0 holds the return value and the out values follow in signature order: [0]
            // ServiceResult, [1] HtmlReport, [2] AuthTicketUpdate. Reordering the out parameters
            // without moving these indexes would make the casts fail or assign the wrong values.
            HtmlReport = ((byte[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            // C# requires every out parameter to be assigned before returning, which is why the
            // ServiceResult is cast only after HtmlReport and AuthTicketUpdate are set.
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts the same request without blocking and returns the IAsyncResult that must later go
        /// to EndPackagePreviewXml. The base64Binary attributes are not repeated here because
        /// BeginInvoke serializes using the metadata of the synchronous PackagePreviewXml, which it
        /// finds by name.
        /// </summary>
        public System.IAsyncResult BeginPackagePreviewXml(string AuthTicket, byte[] XmlContent, bool UseAnalysis, bool AllowMainTypeTravel, bool AllowAttributeTravel, System.AsyncCallback callback, object asyncState) {
            // The callback runs once the response has arrived. asyncState comes back to the caller
            // as IAsyncResult.AsyncState, which lets a single callback serve several pending
            // requests.
            return this.BeginInvoke("PackagePreviewXml", new object[] {
                        AuthTicket,
                        XmlContent,
                        UseAnalysis,
                        AllowMainTypeTravel,
                        AllowAttributeTravel}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a call started by BeginPackagePreviewXml and blocks if the response has not
        /// arrived yet. A transport error or a SOAP fault from the request is thrown here, not from
        /// the Begin call.
        /// </summary>
        public ServiceResult EndPackagePreviewXml(System.IAsyncResult asyncResult, out byte[] HtmlReport, out string AuthTicketUpdate) {
            // EndInvoke yields the same array layout as Invoke, so the indexes below match the
            // synchronous method exactly.
            object[] results = this.EndInvoke(asyncResult);
            HtmlReport = ((byte[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState. Completions of such calls cannot be told apart by UserState, so
        /// use the other overload when several previews may be pending at once.
        /// </summary>
        public void PackagePreviewXmlAsync(string AuthTicket, byte[] XmlContent, bool UseAnalysis, bool AllowMainTypeTravel, bool AllowAttributeTravel) {
            this.PackagePreviewXmlAsync(AuthTicket, XmlContent, UseAnalysis, AllowMainTypeTravel, AllowAttributeTravel, null);
        }
        
        /// <summary>
        /// Event-based entry point: it returns at once, and the outcome arrives later through the
        /// PackagePreviewXmlCompleted event.
        /// </summary>
        public void PackagePreviewXmlAsync(string AuthTicket, byte[] XmlContent, bool UseAnalysis, bool AllowMainTypeTravel, bool AllowAttributeTravel, object userState) {
            // The callback delegate is created on first use and reused for every later call, so
            // each proxy instance allocates it only once per operation.
            if ((this.PackagePreviewXmlOperationCompleted == null)) {
                this.PackagePreviewXmlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPackagePreviewXmlOperationCompleted);
            }
            // InvokeAsync captures the caller's synchronization context, so the completion
            // callback runs on that context (for example, a UI thread) rather than on the thread
            // that received the response.
            this.InvokeAsync("PackagePreviewXml", new object[] {
                        AuthTicket,
                        XmlContent,
                        UseAnalysis,
                        AllowMainTypeTravel,
                        AllowAttributeTravel}, this.PackagePreviewXmlOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises PackagePreviewXmlCompleted, but only when it has subscribers. The Results array
        /// it passes on has the same layout as in the synchronous call: ServiceResult, HtmlReport,
        /// then the ticket.
        /// </summary>
        private void OnPackagePreviewXmlOperationCompleted(object arg) {
            if ((this.PackagePreviewXmlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PackagePreviewXmlCompleted(this, new PackagePreviewXmlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends Id and ToPackageId and gets back only a ServiceResult and the refreshed ticket, so
        /// the response array has two slots.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PackageRemoveDependency", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PackageRemoveDependency(string AuthTicket, string Id, string ToPackageId, out string AuthTicketUpdate) {
            object[] results = this.Invoke("PackageRemoveDependency", new object[] {
                        AuthTicket,
                        Id,
                        ToPackageId});
            // With no other out value, the ticket sits in slot 1. In every operation here, the
            // ticket's index equals the number of out values before it plus one.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginPackageRemoveDependency(string AuthTicket, string Id, string ToPackageId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PackageRemoveDependency", new object[] {
                        AuthTicket,
                        Id,
                        ToPackageId}, callback, asyncState);
        }
        
        /// <summary>
        /// The IAsyncResult must come from BeginPackageRemoveDependency on this proxy, because
        /// EndInvoke reads the response stored inside it.
        /// </summary>
        public ServiceResult EndPackageRemoveDependency(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Convenience overload with a null userState, so the completion event carries no caller
        /// token.
        /// </summary>
        public void PackageRemoveDependencyAsync(string AuthTicket, string Id, string ToPackageId) {
            this.PackageRemoveDependencyAsync(AuthTicket, Id, ToPackageId, null);
        }
        
        /// <summary>
        /// Same steps as the other Async methods: create the PackageRemoveDependency delegate on
        /// first use, then queue the three arguments in signature order.
        /// </summary>
        public void PackageRemoveDependencyAsync(string AuthTicket, string Id, string ToPackageId, object userState) {
            if ((this.PackageRemoveDependencyOperationCompleted == null)) {
                this.PackageRemoveDependencyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPackageRemoveDependencyOperationCompleted);
            }
            this.InvokeAsync("PackageRemoveDependency", new object[] {
                        AuthTicket,
                        Id,
                        ToPackageId}, this.PackageRemoveDependencyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises PackageRemoveDependencyCompleted only when it has subscribers. The Results array
        /// passed on holds the ServiceResult in slot 0 and the ticket in slot 1.
        /// </summary>
        private void OnPackageRemoveDependencyOperationCompleted(object arg) {
            if ((this.PackageRemoveDependencyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PackageRemoveDependencyCompleted(this, new PackageRemoveDependencyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends a whole PackageInfo object, which XmlSerializer writes as one nested element in
        /// the request. Only the result and the ticket come back.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PackageUpdate", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PackageUpdate(string AuthTicket, PackageInfo PackageInfo, out string AuthTicketUpdate) {
            // Two inputs, so the request array has two entries, ticket first.
            object[] results = this.Invoke("PackageUpdate", new object[] {
                        AuthTicket,
                        PackageInfo});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking form of PackageUpdate; pass the returned IAsyncResult to EndPackageUpdate.
        /// </summary>
        public System.IAsyncResult BeginPackageUpdate(string AuthTicket, PackageInfo PackageInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PackageUpdate", new object[] {
                        AuthTicket,
                        PackageInfo}, callback, asyncState);
        }
        
        /// <summary>
        /// Reads the two-slot response, with the ticket in slot 1 and the ServiceResult in slot 0,
        /// and rethrows any failure from the request.
        /// </summary>
        public ServiceResult EndPackageUpdate(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null-userState overload of the event-based PackageUpdate call.
        /// </summary>
        public void PackageUpdateAsync(string AuthTicket, PackageInfo PackageInfo) {
            this.PackageUpdateAsync(AuthTicket, PackageInfo, null);
        }
        
        /// <summary>
        /// The result is delivered through PackageUpdateCompleted once the queued request finishes.
        /// </summary>
        public void PackageUpdateAsync(string AuthTicket, PackageInfo PackageInfo, object userState) {
            if ((this.PackageUpdateOperationCompleted == null)) {
                this.PackageUpdateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPackageUpdateOperationCompleted);
            }
            this.InvokeAsync("PackageUpdate", new object[] {
                        AuthTicket,
                        PackageInfo}, this.PackageUpdateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the finished PackageUpdate outcome in PackageUpdateCompletedEventArgs when a
        /// subscriber exists; otherwise the outcome is discarded.
        /// </summary>
        private void OnPackageUpdateOperationCompleted(object arg) {
            if ((this.PackageUpdateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PackageUpdateCompleted(this, new PackageUpdateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends Id, Password and the NoPassword flag as separate elements. The proxy passes both
        /// credential values unchanged and does not check them against each other.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PartyChangePwd", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PartyChangePwd(string AuthTicket, string Id, string Password, bool NoPassword, out string AuthTicketUpdate) {
            // The order is ticket, Id, Password, NoPassword. Id and Password are both strings, so
            // swapping them would still compile, and the order has to be checked by hand.
            object[] results = this.Invoke("PartyChangePwd", new object[] {
                        AuthTicket,
                        Id,
                        Password,
                        NoPassword});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginPartyChangePwd(string AuthTicket, string Id, string Password, bool NoPassword, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PartyChangePwd", new object[] {
                        AuthTicket,
                        Id,
                        Password,
                        NoPassword}, callback, asyncState);
        }
        
        /// <summary>
        /// Two-slot response: the ticket in slot 1, then the ServiceResult from slot 0.
        /// </summary>
        public ServiceResult EndPartyChangePwd(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null-userState overload of the event-based PartyChangePwd call.
        /// </summary>
        public void PartyChangePwdAsync(string AuthTicket, string Id, string Password, bool NoPassword) {
            this.PartyChangePwdAsync(AuthTicket, Id, Password, NoPassword, null);
        }
        
        /// <summary>
        /// Creates the PartyChangePwd delegate on first use, then queues the four arguments. The
        /// result arrives through PartyChangePwdCompleted.
        /// </summary>
        public void PartyChangePwdAsync(string AuthTicket, string Id, string Password, bool NoPassword, object userState) {
            if ((this.PartyChangePwdOperationCompleted == null)) {
                this.PartyChangePwdOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPartyChangePwdOperationCompleted);
            }
            this.InvokeAsync("PartyChangePwd", new object[] {
                        AuthTicket,
                        Id,
                        Password,
                        NoPassword}, this.PartyChangePwdOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises PartyChangePwdCompleted only when it has subscribers; UserState is handed back
        /// exactly as the caller passed it.
        /// </summary>
        private void OnPartyChangePwdOperationCompleted(object arg) {
            if ((this.PartyChangePwdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PartyChangePwdCompleted(this, new PartyChangePwdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes the most inputs of any operation here. The identifier of the new party is not the
        /// return value; it comes back through the Id out parameter, alongside the refreshed
        /// ticket.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PartyCreate", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PartyCreate(string AuthTicket, string Name, PartyType PartyType, string Description, string Password, bool NoPassword, string ExternalId, bool IsInactive, out string Id, out string AuthTicketUpdate) {
            // Eight entries in signature order. Name, Description, Password and ExternalId are all
            // strings, as are NoPassword and IsInactive booleans, so any swap between them would
            // compile, and the order must match the signature by hand.
            object[] results = this.Invoke("PartyCreate", new object[] {
                        AuthTicket,
                        Name,
                        PartyType,
                        Description,
                        Password,
                        NoPassword,
                        ExternalId,
                        IsInactive});
            // Worked layout for this call: [0] ServiceResult, [1] the new Id, [2]
            // AuthTicketUpdate.
            Id = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts PartyCreate without blocking. Id is not available until EndPartyCreate returns.
        /// </summary>
        public System.IAsyncResult BeginPartyCreate(string AuthTicket, string Name, PartyType PartyType, string Description, string Password, bool NoPassword, string ExternalId, bool IsInactive, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PartyCreate", new object[] {
                        AuthTicket,
                        Name,
                        PartyType,
                        Description,
                        Password,
                        NoPassword,
                        ExternalId,
                        IsInactive}, callback, asyncState);
        }
        
        /// <summary>
        /// Produces the same three values as the synchronous PartyCreate from the stored response,
        /// and throws here if the request failed.
        /// </summary>
        public ServiceResult EndPartyCreate(System.IAsyncResult asyncResult, out string Id, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            Id = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null-userState overload of the event-based PartyCreate call.
        /// </summary>
        public void PartyCreateAsync(string AuthTicket, string Name, PartyType PartyType, string Description, string Password, bool NoPassword, string ExternalId, bool IsInactive) {
            this.PartyCreateAsync(AuthTicket, Name, PartyType, Description, Password, NoPassword, ExternalId, IsInactive, null);
        }
        
        /// <summary>
        /// Creates the PartyCreate delegate on first use, then queues all eight arguments in the
        /// same order as the synchronous call.
        /// </summary>
        public void PartyCreateAsync(string AuthTicket, string Name, PartyType PartyType, string Description, string Password, bool NoPassword, string ExternalId, bool IsInactive, object userState) {
            if ((this.PartyCreateOperationCompleted == null)) {
                this.PartyCreateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPartyCreateOperationCompleted);
            }
            this.InvokeAsync("PartyCreate", new object[] {
                        AuthTicket,
                        Name,
                        PartyType,
                        Description,
                        Password,
                        NoPassword,
                        ExternalId,
                        IsInactive}, this.PartyCreateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises PartyCreateCompleted only when it has subscribers. Its Results array has three
        /// slots, with the new Id in slot 1.
        /// </summary>
        private void OnPartyCreateOperationCompleted(object arg) {
            if ((this.PartyCreateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PartyCreateCompleted(this, new PartyCreateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends only the ticket and the Id of the party to delete.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PartyDelete", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PartyDelete(string AuthTicket, string Id, out string AuthTicketUpdate) {
            object[] results = this.Invoke("PartyDelete", new object[] {
                        AuthTicket,
                        Id});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking form of PartyDelete; pair it with EndPartyDelete.
        /// </summary>
        public System.IAsyncResult BeginPartyDelete(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PartyDelete", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <summary>
        /// Two-slot response, as in the other calls without extra out values.
        /// </summary>
        public ServiceResult EndPartyDelete(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null-userState overload of the event-based PartyDelete call.
        /// </summary>
        public void PartyDeleteAsync(string AuthTicket, string Id) {
            this.PartyDeleteAsync(AuthTicket, Id, null);
        }
        
        /// <summary>
        /// The result arrives through PartyDeleteCompleted after the queued request finishes.
        /// </summary>
        public void PartyDeleteAsync(string AuthTicket, string Id, object userState) {
            if ((this.PartyDeleteOperationCompleted == null)) {
                this.PartyDeleteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPartyDeleteOperationCompleted);
            }
            this.InvokeAsync("PartyDelete", new object[] {
                        AuthTicket,
                        Id}, this.PartyDeleteOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises PartyDeleteCompleted only when it has subscribers.
        /// </summary>
        private void OnPartyDeleteOperationCompleted(object arg) {
            if ((this.PartyDeleteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PartyDeleteCompleted(this, new PartyDeleteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Looks up a party by Id and returns its data as a deserialized PartyInfo through an out
        /// parameter.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PartyGetInfo", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PartyGetInfo(string AuthTicket, string Id, out PartyInfo PartyInfo, out string AuthTicketUpdate) {
            object[] results = this.Invoke("PartyGetInfo", new object[] {
                        AuthTicket,
                        Id});
            // The PartyInfo sits in slot 1, ahead of the ticket in slot 2.
            PartyInfo = ((PartyInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking form of PartyGetInfo. The PartyInfo becomes available only from
        /// EndPartyGetInfo.
        /// </summary>
        public System.IAsyncResult BeginPartyGetInfo(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PartyGetInfo", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <summary>
        /// Uses the same three-slot layout as the synchronous PartyGetInfo.
        /// </summary>
        public ServiceResult EndPartyGetInfo(System.IAsyncResult asyncResult, out PartyInfo PartyInfo, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            PartyInfo = ((PartyInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null-userState overload of the event-based PartyGetInfo call.
        /// </summary>
        public void PartyGetInfoAsync(string AuthTicket, string Id) {
            this.PartyGetInfoAsync(AuthTicket, Id, null);
        }
        
        /// <summary>
        /// Creates the PartyGetInfo delegate on first use, then queues the ticket and Id.
        /// </summary>
        public void PartyGetInfoAsync(string AuthTicket, string Id, object userState) {
            if ((this.PartyGetInfoOperationCompleted == null)) {
                this.PartyGetInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPartyGetInfoOperationCompleted);
            }
            this.InvokeAsync("PartyGetInfo", new object[] {
                        AuthTicket,
                        Id}, this.PartyGetInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises PartyGetInfoCompleted only when it has subscribers; the PartyInfo is in slot 1 of
        /// the Results passed on.
        /// </summary>
        private void OnPartyGetInfoOperationCompleted(object arg) {
            if ((this.PartyGetInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PartyGetInfoCompleted(this, new PartyGetInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same response shape as PartyGetInfo, but the party is selected by Name instead of Id.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PartyGetInfoByName", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PartyGetInfoByName(string AuthTicket, string Name, out PartyInfo PartyInfo, out string AuthTicketUpdate) {
            object[] results = this.Invoke("PartyGetInfoByName", new object[] {
                        AuthTicket,
                        Name});
            // Slot 1 is the PartyInfo and slot 2 the ticket, matching PartyGetInfo.
            PartyInfo = ((PartyInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking form of PartyGetInfoByName.
        /// </summary>
        public System.IAsyncResult BeginPartyGetInfoByName(string AuthTicket, string Name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PartyGetInfoByName", new object[] {
                        AuthTicket,
                        Name}, callback, asyncState);
        }
        
        /// <summary>
        /// Uses the three-slot layout of the synchronous PartyGetInfoByName.
        /// </summary>
        public ServiceResult EndPartyGetInfoByName(System.IAsyncResult asyncResult, out PartyInfo PartyInfo, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            PartyInfo = ((PartyInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null-userState overload of the event-based PartyGetInfoByName call.
        /// </summary>
        public void PartyGetInfoByNameAsync(string AuthTicket, string Name) {
            this.PartyGetInfoByNameAsync(AuthTicket, Name, null);
        }
        
        /// <summary>
        /// The result arrives through PartyGetInfoByNameCompleted.
        /// </summary>
        public void PartyGetInfoByNameAsync(string AuthTicket, string Name, object userState) {
            if ((this.PartyGetInfoByNameOperationCompleted == null)) {
                this.PartyGetInfoByNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPartyGetInfoByNameOperationCompleted);
            }
            this.InvokeAsync("PartyGetInfoByName", new object[] {
                        AuthTicket,
                        Name}, this.PartyGetInfoByNameOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises PartyGetInfoByNameCompleted only when it has subscribers.
        /// </summary>
        private void OnPartyGetInfoByNameOperationCompleted(object arg) {
            if ((this.PartyGetInfoByNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PartyGetInfoByNameCompleted(this, new PartyGetInfoByNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// XmlElementAttribute("PartyInfo") on the array out parameter tells XmlSerializer to read
        /// the list as repeated PartyInfo elements directly inside the response wrapper, with no
        /// enclosing array element. Removing the attribute would change the expected XML shape.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PartyGetList", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PartyGetList(string AuthTicket, PartyRole QueryRole, string PartyId, [System.Xml.Serialization.XmlElementAttribute("PartyInfo")] out PartyInfo[] PartyInfo, out string AuthTicketUpdate) {
            // QueryRole and PartyId are sent in that order after the ticket.
            object[] results = this.Invoke("PartyGetList", new object[] {
                        AuthTicket,
                        QueryRole,
                        PartyId});
            // Slot 1 holds the whole PartyInfo array and slot 2 the ticket.
            PartyInfo = ((PartyInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking form of PartyGetList.
        /// </summary>
        public System.IAsyncResult BeginPartyGetList(string AuthTicket, PartyRole QueryRole, string PartyId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PartyGetList", new object[] {
                        AuthTicket,
                        QueryRole,
                        PartyId}, callback, asyncState);
        }
        
        /// <summary>
        /// Uses the same three-slot layout as the synchronous PartyGetList, with the array in slot
        /// 1.
        /// </summary>
        public ServiceResult EndPartyGetList(System.IAsyncResult asyncResult, out PartyInfo[] PartyInfo, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            PartyInfo = ((PartyInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null-userState overload of the event-based PartyGetList call.
        /// </summary>
        public void PartyGetListAsync(string AuthTicket, PartyRole QueryRole, string PartyId) {
            this.PartyGetListAsync(AuthTicket, QueryRole, PartyId, null);
        }
        
        /// <summary>
        /// Creates the PartyGetList delegate on first use, then queues the ticket, QueryRole and
        /// PartyId.
        /// </summary>
        public void PartyGetListAsync(string AuthTicket, PartyRole QueryRole, string PartyId, object userState) {
            if ((this.PartyGetListOperationCompleted == null)) {
                this.PartyGetListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPartyGetListOperationCompleted);
            }
            this.InvokeAsync("PartyGetList", new object[] {
                        AuthTicket,
                        QueryRole,
                        PartyId}, this.PartyGetListOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises PartyGetListCompleted only when it has subscribers.
        /// </summary>
        private void OnPartyGetListOperationCompleted(object arg) {
            if ((this.PartyGetListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PartyGetListCompleted(this, new PartyGetListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes two party ids, IncludingPartyId and then IncludedPartyId. Both are strings, so
        /// swapping them at the call site would compile but send the ids in reversed roles.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PartyInclude", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PartyInclude(string AuthTicket, string IncludingPartyId, string IncludedPartyId, out string AuthTicketUpdate) {
            object[] results = this.Invoke("PartyInclude", new object[] {
                        AuthTicket,
                        IncludingPartyId,
                        IncludedPartyId});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking form of PartyInclude, with the two ids in the same order.
        /// </summary>
        public System.IAsyncResult BeginPartyInclude(string AuthTicket, string IncludingPartyId, string IncludedPartyId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PartyInclude", new object[] {
                        AuthTicket,
                        IncludingPartyId,
                        IncludedPartyId}, callback, asyncState);
        }
        
        /// <summary>
        /// Two-slot response: the ticket, then the ServiceResult.
        /// </summary>
        public ServiceResult EndPartyInclude(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null-userState overload of the event-based PartyInclude call.
        /// </summary>
        public void PartyIncludeAsync(string AuthTicket, string IncludingPartyId, string IncludedPartyId) {
            this.PartyIncludeAsync(AuthTicket, IncludingPartyId, IncludedPartyId, null);
        }
        
        /// <summary>
        /// The result arrives through PartyIncludeCompleted.
        /// </summary>
        public void PartyIncludeAsync(string AuthTicket, string IncludingPartyId, string IncludedPartyId, object userState) {
            if ((this.PartyIncludeOperationCompleted == null)) {
                this.PartyIncludeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPartyIncludeOperationCompleted);
            }
            this.InvokeAsync("PartyInclude", new object[] {
                        AuthTicket,
                        IncludingPartyId,
                        IncludedPartyId}, this.PartyIncludeOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises PartyIncludeCompleted only when it has subscribers.
        /// </summary>
        private void OnPartyIncludeOperationCompleted(object arg) {
            if ((this.PartyIncludeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PartyIncludeCompleted(this, new PartyIncludeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Has the same parameters as PartyInclude; only the operation name and SOAP action differ,
        /// so that name string alone decides which server operation runs.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PartyRemove", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PartyRemove(string AuthTicket, string IncludingPartyId, string IncludedPartyId, out string AuthTicketUpdate) {
            object[] results = this.Invoke("PartyRemove", new object[] {
                        AuthTicket,
                        IncludingPartyId,
                        IncludedPartyId});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking form of PartyRemove.
        /// </summary>
        public System.IAsyncResult BeginPartyRemove(string AuthTicket, string IncludingPartyId, string IncludedPartyId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PartyRemove", new object[] {
                        AuthTicket,
                        IncludingPartyId,
                        IncludedPartyId}, callback, asyncState);
        }
        
        /// <summary>
        /// Two-slot response: the ticket, then the ServiceResult.
        /// </summary>
        public ServiceResult EndPartyRemove(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null-userState overload of the event-based PartyRemove call.
        /// </summary>
        public void PartyRemoveAsync(string AuthTicket, string IncludingPartyId, string IncludedPartyId) {
            this.PartyRemoveAsync(AuthTicket, IncludingPartyId, IncludedPartyId, null);
        }
        
        /// <summary>
        /// Creates the PartyRemove delegate on first use, then queues both ids in the same order as
        /// PartyInclude.
        /// </summary>
        public void PartyRemoveAsync(string AuthTicket, string IncludingPartyId, string IncludedPartyId, object userState) {
            if ((this.PartyRemoveOperationCompleted == null)) {
                this.PartyRemoveOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPartyRemoveOperationCompleted);
            }
            this.InvokeAsync("PartyRemove", new object[] {
                        AuthTicket,
                        IncludingPartyId,
                        IncludedPartyId}, this.PartyRemoveOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises PartyRemoveCompleted only when it has subscribers.
        /// </summary>
        private void OnPartyRemoveOperationCompleted(object arg) {
            if ((this.PartyRemoveCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PartyRemoveCompleted(this, new PartyRemoveCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends a whole PartyInfo object, serialized as one nested element, and gets back only the
        /// result and the ticket.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PartyUpdate", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PartyUpdate(string AuthTicket, PartyInfo PartyInfo, out string AuthTicketUpdate) {
            object[] results = this.Invoke("PartyUpdate", new object[] {
                        AuthTicket,
                        PartyInfo});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking form of PartyUpdate.
        /// </summary>
        public System.IAsyncResult BeginPartyUpdate(string AuthTicket, PartyInfo PartyInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PartyUpdate", new object[] {
                        AuthTicket,
                        PartyInfo}, callback, asyncState);
        }
        
        /// <summary>
        /// Two-slot response, read the same way as the synchronous PartyUpdate.
        /// </summary>
        public ServiceResult EndPartyUpdate(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null-userState overload of the event-based PartyUpdate call.
        /// </summary>
        public void PartyUpdateAsync(string AuthTicket, PartyInfo PartyInfo) {
            this.PartyUpdateAsync(AuthTicket, PartyInfo, null);
        }
        
        /// <summary>
        /// The result arrives through PartyUpdateCompleted.
        /// </summary>
        public void PartyUpdateAsync(string AuthTicket, PartyInfo PartyInfo, object userState) {
            if ((this.PartyUpdateOperationCompleted == null)) {
                this.PartyUpdateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPartyUpdateOperationCompleted);
            }
            this.InvokeAsync("PartyUpdate", new object[] {
                        AuthTicket,
                        PartyInfo}, this.PartyUpdateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises PartyUpdateCompleted only when it has subscribers.
        /// </summary>
        private void OnPartyUpdateOperationCompleted(object arg) {
            if ((this.PartyUpdateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PartyUpdateCompleted(this, new PartyUpdateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends only the ticket and receives the result and a refreshed ticket, which makes it the
        /// smallest request in the class.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/Ping", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult Ping(string AuthTicket, out string AuthTicketUpdate) {
            // A single-entry request array; the response still puts the ServiceResult in slot 0
            // and the ticket in slot 1.
            object[] results = this.Invoke("Ping", new object[] {
                        AuthTicket});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts Ping without blocking. The returned IAsyncResult carries the response until
        /// EndInvoke reads it.
        /// </summary>
        public System.IAsyncResult BeginPing(string AuthTicket, System.AsyncCallback callback, object asyncState) {
            // callback and asyncState pass straight to BeginInvoke, so asyncState comes back as
            // AsyncState on the returned IAsyncResult.
            return this.BeginInvoke("Ping", new object[] {
                        AuthTicket}, callback, asyncState);
        }
    }
}

#pragma warning restore 1591
