/*
 * Wraps SOAP operations on files and folders as client calls, each offered in up to four forms: a
 * blocking method, a Begin/End pair, and an Async method that reports through a Completed event.
 * Every form passes the operation name string to the base SoapHttpClientProtocol (Invoke,
 * BeginInvoke/EndInvoke or InvokeAsync), and the wire format comes from the SoapDocumentMethod and
 * XmlElement attributes on the blocking method of that name. Responses come back as an object
 * array: slot 0 holds the ServiceResult and the later slots hold the out values in declared order.
 * In the chunked upload, the UploadId and CorrelationId produced by FileWriteContentPartStart are
 * the inputs that FileWriteContentPartContinue and FileWriteContentPartComplete take, and
 * FileWriteVersion also takes an UploadId. The only instance state these methods touch is one
 * lazily created SendOrPostCallback per operation.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    public partial class StudioServiceWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Starts the FileGetIceVaultUrlRead operation without blocking and returns at once. The
        /// outcome reaches callers only through the FileGetIceVaultUrlReadCompleted event, raised
        /// from OnFileGetIceVaultUrlReadOperationCompleted. The four arguments go into the request
        /// array in the exact order the operation declares them, because the base class matches
        /// them by position, not by name.
        /// </summary>
        public void FileGetIceVaultUrlReadAsync(string AuthTicket, string Id, long Version, bool ClientUrl, object userState) {
            // The delegate is built on the first asynchronous call and kept in a field, so later
            // calls reuse the same SendOrPostCallback instead of allocating a new one each time.
            if ((this.FileGetIceVaultUrlReadOperationCompleted == null)) {
                this.FileGetIceVaultUrlReadOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFileGetIceVaultUrlReadOperationCompleted);
            }
            // InvokeAsync serializes the call, sends it and, when the response or an error
            // arrives, posts the completion delegate through the synchronization context captured
            // for this operation. userState travels with the call and comes back unchanged in the
            // event arguments.
            this.InvokeAsync("FileGetIceVaultUrlRead", new object[] {
                        AuthTicket,
                        Id,
                        Version,
                        ClientUrl}, this.FileGetIceVaultUrlReadOperationCompleted, userState);
        }
        
        /// <summary>
        /// Called by the base class once the asynchronous FileGetIceVaultUrlRead call has finished,
        /// whether it succeeded, failed or was cancelled. Its only job is to turn the untyped
        /// completion argument into the typed event arguments for this operation.
        /// </summary>
        private void OnFileGetIceVaultUrlReadOperationCompleted(object arg) {
            // With no handler attached to FileGetIceVaultUrlReadCompleted, the response, including
            // any error, is dropped with no trace.
            if ((this.FileGetIceVaultUrlReadCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are copied from the base class arguments
                // into the typed event arguments. On a failed call, Error carries the exception,
                // since no exception reaches the code that started the call.
                this.FileGetIceVaultUrlReadCompleted(this, new FileGetIceVaultUrlReadCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Document/literal wrapped binding: the request body is one element named after the
        /// operation in the given namespace, with one child element per parameter, and the action
        /// string is sent as the SOAP action of the request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FileReadContent", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FileReadContent(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] Content, out string AuthTicketUpdate) {
            // Invoke blocks until the response is read. A SOAP fault or a transport failure
            // surfaces as an exception here, so none of the out values below get assigned.
            object[] results = this.Invoke("FileReadContent", new object[] {
                        AuthTicket,
                        Id});
            // Slot layout for FileReadContent is [ServiceResult, Content, AuthTicketUpdate], so
            // Content sits at index 1 and the ticket at index 2. The indices must follow the order
            // of the out parameters in the signature.
            Content = ((byte[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            // AuthTicketUpdate is handed back to the caller and never stored by this proxy, so it
            // is up to the caller whether later calls use it.
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous-programming-model form of FileReadContent. It sends only AuthTicket and Id.
        /// The returned IAsyncResult must later be passed to EndFileReadContent, and callback, if
        /// given, runs when the response is ready.
        /// </summary>
        public System.IAsyncResult BeginFileReadContent(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FileReadContent", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a BeginFileReadContent call and unpacks the same slot layout as the blocking
        /// method. Errors from the remote call are raised here rather than in the Begin method.
        /// </summary>
        public ServiceResult EndFileReadContent(System.IAsyncResult asyncResult, out byte[] Content, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            Content = ((byte[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Shorthand that starts the call with a null userState, for callers that do not need to
        /// tell concurrent completions apart.
        /// </summary>
        public void FileReadContentAsync(string AuthTicket, string Id) {
            this.FileReadContentAsync(AuthTicket, Id, null);
        }
        
        /// <summary>
        /// Event-based form of FileReadContent. Content and AuthTicketUpdate are not returned here
        /// but read from FileReadContentCompletedEventArgs when FileReadContentCompleted fires.
        /// </summary>
        public void FileReadContentAsync(string AuthTicket, string Id, object userState) {
            if ((this.FileReadContentOperationCompleted == null)) {
                this.FileReadContentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFileReadContentOperationCompleted);
            }
            this.InvokeAsync("FileReadContent", new object[] {
                        AuthTicket,
                        Id}, this.FileReadContentOperationCompleted, userState);
        }
        
        /// <summary>
        /// Bridges the base class completion to the FileReadContentCompleted event, wrapping the
        /// raw result array so handlers get typed access to it.
        /// </summary>
        private void OnFileReadContentOperationCompleted(object arg) {
            if ((this.FileReadContentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FileReadContentCompleted(this, new FileReadContentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The binding attributes here also govern BeginFileReadContentPart and
        /// FileReadContentPartAsync, because the base class looks up the serialization rules by the
        /// operation name string, not by the calling method.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FileReadContentPart", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FileReadContentPart(string AuthTicket, string Id, long Version, long PartOffset, int PartSize, out int TotalContentSize, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] PartContent, out string AuthTicketUpdate) {
            // Reads one slice of a stored version. For example, with PartSize 400 a caller would
            // ask for PartOffset 0, 400 and 800 to cover 1,000 bytes and use TotalContentSize to
            // know when to stop. The proxy itself does no looping or bounds checking; it sends
            // whatever values it is given.
            object[] results = this.Invoke("FileReadContentPart", new object[] {
                        AuthTicket,
                        Id,
                        Version,
                        PartOffset,
                        PartSize});
            // Slot layout is [ServiceResult, TotalContentSize, PartContent, AuthTicketUpdate].
            // TotalContentSize is unboxed straight to int, while PartOffset is a long, so the
            // reported total is limited to int's range even though offsets are not.
            TotalContentSize = ((int)(results[1]));
            // PartContent arrives as base64 text in the response and is decoded back to raw bytes
            // by the serializer before it lands in this slot.
            PartContent = ((byte[])(results[2]));
            AuthTicketUpdate = ((string)(results[3]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin form of FileReadContentPart. The five request values must stay in the same order
        /// as in the blocking method, since they are matched by position.
        /// </summary>
        public System.IAsyncResult BeginFileReadContentPart(string AuthTicket, string Id, long Version, long PartOffset, int PartSize, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FileReadContentPart", new object[] {
                        AuthTicket,
                        Id,
                        Version,
                        PartOffset,
                        PartSize}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends a BeginFileReadContentPart call. It reads index 1 as TotalContentSize, index 2 as
        /// PartContent and index 3 as AuthTicketUpdate, mirroring the blocking method exactly.
        /// </summary>
        public ServiceResult EndFileReadContentPart(System.IAsyncResult asyncResult, out int TotalContentSize, out byte[] PartContent, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            TotalContentSize = ((int)(results[1]));
            PartContent = ((byte[])(results[2]));
            AuthTicketUpdate = ((string)(results[3]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null-userState shorthand for FileReadContentPartAsync.
        /// </summary>
        public void FileReadContentPartAsync(string AuthTicket, string Id, long Version, long PartOffset, int PartSize) {
            this.FileReadContentPartAsync(AuthTicket, Id, Version, PartOffset, PartSize, null);
        }
        
        /// <summary>
        /// Event-based part read. When several parts are requested at once, a distinct userState
        /// per call is what lets a FileReadContentPartCompleted handler tell which part a
        /// completion belongs to.
        /// </summary>
        public void FileReadContentPartAsync(string AuthTicket, string Id, long Version, long PartOffset, int PartSize, object userState) {
            if ((this.FileReadContentPartOperationCompleted == null)) {
                this.FileReadContentPartOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFileReadContentPartOperationCompleted);
            }
            this.InvokeAsync("FileReadContentPart", new object[] {
                        AuthTicket,
                        Id,
                        Version,
                        PartOffset,
                        PartSize}, this.FileReadContentPartOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises FileReadContentPartCompleted with typed arguments built from the base class's
        /// result array, error and cancellation flag.
        /// </summary>
        private void OnFileReadContentPartOperationCompleted(object arg) {
            if ((this.FileReadContentPartCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FileReadContentPartCompleted(this, new FileReadContentPartCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Wire binding for the final step of a chunked upload. Its signature takes the UploadId
        /// and CorrelationId pair produced by FileWriteContentPartStart.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FileWriteContentPartComplete", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FileWriteContentPartComplete(string AuthTicket, string FolderId, string UploadId, string CorrelationId, int PartCount, out string AuthTicketUpdate) {
            // Sends PartCount together with the upload identifiers. This proxy does not count the
            // parts it has sent, so the value is whatever the caller passes in.
            object[] results = this.Invoke("FileWriteContentPartComplete", new object[] {
                        AuthTicket,
                        FolderId,
                        UploadId,
                        CorrelationId,
                        PartCount});
            // Only two slots come back: [ServiceResult, AuthTicketUpdate]. Success or failure of
            // the completion step has to be read from the returned ServiceResult.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin form of the upload-completion call, taking the same five request values in the
        /// same order.
        /// </summary>
        public System.IAsyncResult BeginFileWriteContentPartComplete(string AuthTicket, string FolderId, string UploadId, string CorrelationId, int PartCount, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FileWriteContentPartComplete", new object[] {
                        AuthTicket,
                        FolderId,
                        UploadId,
                        CorrelationId,
                        PartCount}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends BeginFileWriteContentPartComplete. Apart from the ServiceResult, the only output is
        /// the updated ticket at index 1.
        /// </summary>
        public ServiceResult EndFileWriteContentPartComplete(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts the completion call with a null userState.
        /// </summary>
        public void FileWriteContentPartCompleteAsync(string AuthTicket, string FolderId, string UploadId, string CorrelationId, int PartCount) {
            this.FileWriteContentPartCompleteAsync(AuthTicket, FolderId, UploadId, CorrelationId, PartCount, null);
        }
        
        /// <summary>
        /// Event-based upload completion. The ServiceResult and ticket are delivered through
        /// FileWriteContentPartCompleteCompleted.
        /// </summary>
        public void FileWriteContentPartCompleteAsync(string AuthTicket, string FolderId, string UploadId, string CorrelationId, int PartCount, object userState) {
            if ((this.FileWriteContentPartCompleteOperationCompleted == null)) {
                this.FileWriteContentPartCompleteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFileWriteContentPartCompleteOperationCompleted);
            }
            this.InvokeAsync("FileWriteContentPartComplete", new object[] {
                        AuthTicket,
                        FolderId,
                        UploadId,
                        CorrelationId,
                        PartCount}, this.FileWriteContentPartCompleteOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the finished completion call to FileWriteContentPartCompleteCompleted when a
        /// handler is attached, and otherwise drops it.
        /// </summary>
        private void OnFileWriteContentPartCompleteOperationCompleted(object arg) {
            if ((this.FileWriteContentPartCompleteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FileWriteContentPartCompleteCompleted(this, new FileWriteContentPartCompleteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Content is marked base64Binary, so each byte array is sent as base64 text. Every 3 bytes
        /// become 4 characters, so a 300,000-byte part goes out as 400,000 characters of body text.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FileWriteContentPartContinue", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FileWriteContentPartContinue(string AuthTicket, string FolderId, string UploadId, string CorrelationId, int PartNumber, long Offset, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] Content, out string AuthTicketUpdate) {
            // Sends one part of an upload. PartNumber and Offset are passed through untouched, so
            // the caller decides how the file is split. The request array keeps the declared
            // parameter order, with Content last.
            object[] results = this.Invoke("FileWriteContentPartContinue", new object[] {
                        AuthTicket,
                        FolderId,
                        UploadId,
                        CorrelationId,
                        PartNumber,
                        Offset,
                        Content});
            // As with the completion step, the response holds only the ServiceResult and the
            // ticket update.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }

        /// <summary>
        /// This overload carries no XmlElement attribute on Content, yet it still goes out as
        /// base64, because BeginInvoke serializes with the rules of the blocking
        /// FileWriteContentPartContinue method of the same name.
        /// </summary>
        public System.IAsyncResult BeginFileWriteContentPartContinue(string AuthTicket, string FolderId, string UploadId, string CorrelationId, int PartNumber, long Offset, byte[] Content, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FileWriteContentPartContinue", new object[] {
                        AuthTicket,
                        FolderId,
                        UploadId,
                        CorrelationId,
                        PartNumber,
                        Offset,
                        Content}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends a BeginFileWriteContentPartContinue call. Any error from sending that part is
        /// raised here.
        /// </summary>
        public ServiceResult EndFileWriteContentPartContinue(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null-userState shorthand for the asynchronous part upload.
        /// </summary>
        public void FileWriteContentPartContinueAsync(string AuthTicket, string FolderId, string UploadId, string CorrelationId, int PartNumber, long Offset, byte[] Content) {
            this.FileWriteContentPartContinueAsync(AuthTicket, FolderId, UploadId, CorrelationId, PartNumber, Offset, Content, null);
        }
        
        /// <summary>
        /// Event-based part upload. When parts are sent concurrently, a userState that identifies
        /// the part (for example its PartNumber) is what a FileWriteContentPartContinueCompleted
        /// handler can use to match each completion.
        /// </summary>
        public void FileWriteContentPartContinueAsync(string AuthTicket, string FolderId, string UploadId, string CorrelationId, int PartNumber, long Offset, byte[] Content, object userState) {
            if ((this.FileWriteContentPartContinueOperationCompleted == null)) {
                this.FileWriteContentPartContinueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFileWriteContentPartContinueOperationCompleted);
            }
            this.InvokeAsync("FileWriteContentPartContinue", new object[] {
                        AuthTicket,
                        FolderId,
                        UploadId,
                        CorrelationId,
                        PartNumber,
                        Offset,
                        Content}, this.FileWriteContentPartContinueOperationCompleted, userState);
        }
        
        /// <summary>
        /// Hands the finished part upload to FileWriteContentPartContinueCompleted, including its
        /// Error and Cancelled state.
        /// </summary>
        private void OnFileWriteContentPartContinueOperationCompleted(object arg) {
            if ((this.FileWriteContentPartContinueCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FileWriteContentPartContinueCompleted(this, new FileWriteContentPartContinueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Binding for the first step of a chunked upload, which produces the identifiers the later
        /// part and completion calls need.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FileWriteContentPartStart", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FileWriteContentPartStart(string AuthTicket, string FolderId, string VaultName, long FileSize, string FileHash, out string UploadId, out string CorrelationId, out string AuthTicketUpdate) {
            // Sends the target folder, vault name, total FileSize and FileHash. The proxy passes
            // FileHash through as a plain string and does not compute or check it.
            object[] results = this.Invoke("FileWriteContentPartStart", new object[] {
                        AuthTicket,
                        FolderId,
                        VaultName,
                        FileSize,
                        FileHash});
            // Slot layout is [ServiceResult, UploadId, CorrelationId, AuthTicketUpdate]. These two
            // identifiers are the values FileWriteContentPartContinue and
            // FileWriteContentPartComplete take as inputs.
            UploadId = ((string)(results[1]));
            CorrelationId = ((string)(results[2]));
            AuthTicketUpdate = ((string)(results[3]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin form of the upload start. Its request values match the blocking method in count
        /// and order.
        /// </summary>
        public System.IAsyncResult BeginFileWriteContentPartStart(string AuthTicket, string FolderId, string VaultName, long FileSize, string FileHash, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FileWriteContentPartStart", new object[] {
                        AuthTicket,
                        FolderId,
                        VaultName,
                        FileSize,
                        FileHash}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends BeginFileWriteContentPartStart and unpacks UploadId, CorrelationId and the ticket
        /// from indices 1 to 3.
        /// </summary>
        public ServiceResult EndFileWriteContentPartStart(System.IAsyncResult asyncResult, out string UploadId, out string CorrelationId, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            UploadId = ((string)(results[1]));
            CorrelationId = ((string)(results[2]));
            AuthTicketUpdate = ((string)(results[3]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts the upload start call with a null userState.
        /// </summary>
        public void FileWriteContentPartStartAsync(string AuthTicket, string FolderId, string VaultName, long FileSize, string FileHash) {
            this.FileWriteContentPartStartAsync(AuthTicket, FolderId, VaultName, FileSize, FileHash, null);
        }
        
        /// <summary>
        /// Event-based upload start. The UploadId and CorrelationId become available only inside
        /// the FileWriteContentPartStartCompleted handler, so any part uploads that depend on them
        /// have to begin from there.
        /// </summary>
        public void FileWriteContentPartStartAsync(string AuthTicket, string FolderId, string VaultName, long FileSize, string FileHash, object userState) {
            if ((this.FileWriteContentPartStartOperationCompleted == null)) {
                this.FileWriteContentPartStartOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFileWriteContentPartStartOperationCompleted);
            }
            this.InvokeAsync("FileWriteContentPartStart", new object[] {
                        AuthTicket,
                        FolderId,
                        VaultName,
                        FileSize,
                        FileHash}, this.FileWriteContentPartStartOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises FileWriteContentPartStartCompleted with the result array, error, cancellation
        /// flag and userState of the finished start call.
        /// </summary>
        private void OnFileWriteContentPartStartOperationCompleted(object arg) {
            if ((this.FileWriteContentPartStartCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FileWriteContentPartStartCompleted(this, new FileWriteContentPartStartCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Binding for the operation that records uploaded content as a version of an existing
        /// item.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FileWriteVersion", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FileWriteVersion(string AuthTicket, string Id, string UploadId, string Description, string FileName, bool NewFileVersion, out ContentVersionInfo ContentVersionInfo, out string AuthTicketUpdate) {
            // Sends the item Id together with an UploadId, a description, a file name and the
            // NewFileVersion flag. The proxy does not interpret any of them; they go out in this
            // exact order.
            object[] results = this.Invoke("FileWriteVersion", new object[] {
                        AuthTicket,
                        Id,
                        UploadId,
                        Description,
                        FileName,
                        NewFileVersion});
            // Slot layout is [ServiceResult, ContentVersionInfo, AuthTicketUpdate].
            // ContentVersionInfo is deserialized as a complex type, and the cast here assumes that
            // type at index 1.
            ContentVersionInfo = ((ContentVersionInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin form of FileWriteVersion with the same six request values.
        /// </summary>
        public System.IAsyncResult BeginFileWriteVersion(string AuthTicket, string Id, string UploadId, string Description, string FileName, bool NewFileVersion, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FileWriteVersion", new object[] {
                        AuthTicket,
                        Id,
                        UploadId,
                        Description,
                        FileName,
                        NewFileVersion}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends a BeginFileWriteVersion call and returns the version details and ticket exactly as
        /// the blocking form does.
        /// </summary>
        public ServiceResult EndFileWriteVersion(System.IAsyncResult asyncResult, out ContentVersionInfo ContentVersionInfo, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            ContentVersionInfo = ((ContentVersionInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Null-userState shorthand for FileWriteVersionAsync.
        /// </summary>
        public void FileWriteVersionAsync(string AuthTicket, string Id, string UploadId, string Description, string FileName, bool NewFileVersion) {
            this.FileWriteVersionAsync(AuthTicket, Id, UploadId, Description, FileName, NewFileVersion, null);
        }
        
        /// <summary>
        /// Event-based FileWriteVersion. The resulting ContentVersionInfo is read from the
        /// arguments of FileWriteVersionCompleted.
        /// </summary>
        public void FileWriteVersionAsync(string AuthTicket, string Id, string UploadId, string Description, string FileName, bool NewFileVersion, object userState) {
            if ((this.FileWriteVersionOperationCompleted == null)) {
                this.FileWriteVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFileWriteVersionOperationCompleted);
            }
            this.InvokeAsync("FileWriteVersion", new object[] {
                        AuthTicket,
                        Id,
                        UploadId,
                        Description,
                        FileName,
                        NewFileVersion}, this.FileWriteVersionOperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts the base class completion into FileWriteVersionCompletedEventArgs and raises
        /// FileWriteVersionCompleted.
        /// </summary>
        private void OnFileWriteVersionOperationCompleted(object arg) {
            if ((this.FileWriteVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FileWriteVersionCompleted(this, new FileWriteVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Binding for creating a folder under a parent.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FolderCreate", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FolderCreate(string AuthTicket, string ParentId, string Name, string Description, out string Id, out string AuthTicketUpdate) {
            // Sends the parent Id, name and description. The new folder's Id is not chosen by the
            // caller but returned by the service.
            object[] results = this.Invoke("FolderCreate", new object[] {
                        AuthTicket,
                        ParentId,
                        Name,
                        Description});
            // Slot layout is [ServiceResult, Id, AuthTicketUpdate], so the created folder's Id
            // comes from index 1.
            Id = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin form of FolderCreate.
        /// </summary>
        public System.IAsyncResult BeginFolderCreate(string AuthTicket, string ParentId, string Name, string Description, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FolderCreate", new object[] {
                        AuthTicket,
                        ParentId,
                        Name,
                        Description}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends BeginFolderCreate and yields the new folder Id and ticket update.
        /// </summary>
        public ServiceResult EndFolderCreate(System.IAsyncResult asyncResult, out string Id, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            Id = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts FolderCreate with a null userState.
        /// </summary>
        public void FolderCreateAsync(string AuthTicket, string ParentId, string Name, string Description) {
            this.FolderCreateAsync(AuthTicket, ParentId, Name, Description, null);
        }
        
        /// <summary>
        /// Event-based FolderCreate. The new Id reaches the caller only through
        /// FolderCreateCompleted.
        /// </summary>
        public void FolderCreateAsync(string AuthTicket, string ParentId, string Name, string Description, object userState) {
            if ((this.FolderCreateOperationCompleted == null)) {
                this.FolderCreateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFolderCreateOperationCompleted);
            }
            this.InvokeAsync("FolderCreate", new object[] {
                        AuthTicket,
                        ParentId,
                        Name,
                        Description}, this.FolderCreateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises FolderCreateCompleted if anyone has subscribed; otherwise the created Id is lost
        /// to the caller.
        /// </summary>
        private void OnFolderCreateOperationCompleted(object arg) {
            if ((this.FolderCreateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FolderCreateCompleted(this, new FolderCreateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Binding for the operation that takes a folder Id and a Key string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FolderCreateKey", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FolderCreateKey(string AuthTicket, string Id, string Key, out string AuthTicketUpdate) {
            // Sends the folder Id and Key as plain strings, in declared order after the ticket.
            object[] results = this.Invoke("FolderCreateKey", new object[] {
                        AuthTicket,
                        Id,
                        Key});
            // The only payload besides the ServiceResult is the ticket update at index 1.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin form of FolderCreateKey.
        /// </summary>
        public System.IAsyncResult BeginFolderCreateKey(string AuthTicket, string Id, string Key, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FolderCreateKey", new object[] {
                        AuthTicket,
                        Id,
                        Key}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends BeginFolderCreateKey and unpacks its two-slot response.
        /// </summary>
        public ServiceResult EndFolderCreateKey(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts FolderCreateKey with a null userState.
        /// </summary>
        public void FolderCreateKeyAsync(string AuthTicket, string Id, string Key) {
            this.FolderCreateKeyAsync(AuthTicket, Id, Key, null);
        }
        
        /// <summary>
        /// Event-based FolderCreateKey, reporting through FolderCreateKeyCompleted.
        /// </summary>
        public void FolderCreateKeyAsync(string AuthTicket, string Id, string Key, object userState) {
            if ((this.FolderCreateKeyOperationCompleted == null)) {
                this.FolderCreateKeyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFolderCreateKeyOperationCompleted);
            }
            this.InvokeAsync("FolderCreateKey", new object[] {
                        AuthTicket,
                        Id,
                        Key}, this.FolderCreateKeyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the completion of FolderCreateKey in typed arguments and raises
        /// FolderCreateKeyCompleted.
        /// </summary>
        private void OnFolderCreateKeyOperationCompleted(object arg) {
            if ((this.FolderCreateKeyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FolderCreateKeyCompleted(this, new FolderCreateKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Binding for FolderDeleteKey. Its request shape, Id and Key after the ticket, matches
        /// FolderCreateKey.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FolderDeleteKey", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FolderDeleteKey(string AuthTicket, string Id, string Key, out string AuthTicketUpdate) {
            // Sends the same three values as FolderCreateKey; only the operation name differs.
            object[] results = this.Invoke("FolderDeleteKey", new object[] {
                        AuthTicket,
                        Id,
                        Key});
            // Two-slot response: ServiceResult at 0 and ticket update at 1.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin form of FolderDeleteKey.
        /// </summary>
        public System.IAsyncResult BeginFolderDeleteKey(string AuthTicket, string Id, string Key, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FolderDeleteKey", new object[] {
                        AuthTicket,
                        Id,
                        Key}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends BeginFolderDeleteKey and raises any error from the remote call.
        /// </summary>
        public ServiceResult EndFolderDeleteKey(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts FolderDeleteKey with a null userState.
        /// </summary>
        public void FolderDeleteKeyAsync(string AuthTicket, string Id, string Key) {
            this.FolderDeleteKeyAsync(AuthTicket, Id, Key, null);
        }
        
        /// <summary>
        /// Event-based FolderDeleteKey, reporting through FolderDeleteKeyCompleted.
        /// </summary>
        public void FolderDeleteKeyAsync(string AuthTicket, string Id, string Key, object userState) {
            if ((this.FolderDeleteKeyOperationCompleted == null)) {
                this.FolderDeleteKeyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFolderDeleteKeyOperationCompleted);
            }
            this.InvokeAsync("FolderDeleteKey", new object[] {
                        AuthTicket,
                        Id,
                        Key}, this.FolderDeleteKeyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises FolderDeleteKeyCompleted with the result, error and cancellation state of the
        /// finished call.
        /// </summary>
        private void OnFolderDeleteKeyOperationCompleted(object arg) {
            if ((this.FolderDeleteKeyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FolderDeleteKeyCompleted(this, new FolderDeleteKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Binding for FolderDestroy, which takes only the ticket and a folder Id.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FolderDestroy", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FolderDestroy(string AuthTicket, string Id, out string AuthTicketUpdate) {
            // The request carries just AuthTicket and Id, so the call has no options beyond which
            // folder to target.
            object[] results = this.Invoke("FolderDestroy", new object[] {
                        AuthTicket,
                        Id});
            // The response holds only the ServiceResult and the ticket update.
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin form of FolderDestroy.
        /// </summary>
        public System.IAsyncResult BeginFolderDestroy(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FolderDestroy", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends BeginFolderDestroy and returns its ServiceResult.
        /// </summary>
        public ServiceResult EndFolderDestroy(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts FolderDestroy with a null userState.
        /// </summary>
        public void FolderDestroyAsync(string AuthTicket, string Id) {
            this.FolderDestroyAsync(AuthTicket, Id, null);
        }
        
        /// <summary>
        /// Event-based FolderDestroy, reporting through FolderDestroyCompleted.
        /// </summary>
        public void FolderDestroyAsync(string AuthTicket, string Id, object userState) {
            if ((this.FolderDestroyOperationCompleted == null)) {
                this.FolderDestroyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFolderDestroyOperationCompleted);
            }
            this.InvokeAsync("FolderDestroy", new object[] {
                        AuthTicket,
                        Id}, this.FolderDestroyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises FolderDestroyCompleted when a handler is attached.
        /// </summary>
        private void OnFolderDestroyOperationCompleted(object arg) {
            if ((this.FolderDestroyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FolderDestroyCompleted(this, new FolderDestroyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// XmlContent is base64 on the wire. Because of XmlElementAttribute("ExportUuids2Ids"), the
        /// pairs are serialized as repeated ExportUuids2Ids elements directly in the response
        /// rather than inside a wrapper element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FolderExportDataXml", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FolderExportDataXml(string AuthTicket, string Id, bool Zipped, bool FolderStructure, bool FileContent, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] XmlContent, [System.Xml.Serialization.XmlElementAttribute("ExportUuids2Ids")] out KeyValuePair_String_String[] ExportUuids2Ids, out string AuthTicketUpdate) {
            // Sends three flags (Zipped, FolderStructure, FileContent) after the folder Id. The
            // proxy does not combine or check them; each goes out as its own boolean element.
            object[] results = this.Invoke("FolderExportDataXml", new object[] {
                        AuthTicket,
                        Id,
                        Zipped,
                        FolderStructure,
                        FileContent});
            // Slot layout is [ServiceResult, XmlContent, ExportUuids2Ids, AuthTicketUpdate].
            // XmlContent is returned as raw bytes, and this proxy does not unzip or parse it even
            // when Zipped was set.
            XmlContent = ((byte[])(results[1]));
            // Each repeated element in the response becomes one KeyValuePair_String_String entry,
            // so three such elements give an array of length 3.
            ExportUuids2Ids = ((KeyValuePair_String_String[])(results[2]));
            AuthTicketUpdate = ((string)(results[3]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin form of FolderExportDataXml with the folder Id and three flags.
        /// </summary>
        public System.IAsyncResult BeginFolderExportDataXml(string AuthTicket, string Id, bool Zipped, bool FolderStructure, bool FileContent, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FolderExportDataXml", new object[] {
                        AuthTicket,
                        Id,
                        Zipped,
                        FolderStructure,
                        FileContent}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends BeginFolderExportDataXml and unpacks the export bytes, the pair array and the
        /// ticket, with the same indices as the blocking form.
        /// </summary>
        public ServiceResult EndFolderExportDataXml(System.IAsyncResult asyncResult, out byte[] XmlContent, out KeyValuePair_String_String[] ExportUuids2Ids, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            XmlContent = ((byte[])(results[1]));
            ExportUuids2Ids = ((KeyValuePair_String_String[])(results[2]));
            AuthTicketUpdate = ((string)(results[3]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts FolderExportDataXml with a null userState.
        /// </summary>
        public void FolderExportDataXmlAsync(string AuthTicket, string Id, bool Zipped, bool FolderStructure, bool FileContent) {
            this.FolderExportDataXmlAsync(AuthTicket, Id, Zipped, FolderStructure, FileContent, null);
        }
        
        /// <summary>
        /// Event-based FolderExportDataXml. The export bytes and pairs reach the caller through
        /// FolderExportDataXmlCompleted.
        /// </summary>
        public void FolderExportDataXmlAsync(string AuthTicket, string Id, bool Zipped, bool FolderStructure, bool FileContent, object userState) {
            if ((this.FolderExportDataXmlOperationCompleted == null)) {
                this.FolderExportDataXmlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFolderExportDataXmlOperationCompleted);
            }
            this.InvokeAsync("FolderExportDataXml", new object[] {
                        AuthTicket,
                        Id,
                        Zipped,
                        FolderStructure,
                        FileContent}, this.FolderExportDataXmlOperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts the finished export call into FolderExportDataXmlCompletedEventArgs and raises
        /// FolderExportDataXmlCompleted.
        /// </summary>
        private void OnFolderExportDataXmlOperationCompleted(object arg) {
            if ((this.FolderExportDataXmlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FolderExportDataXmlCompleted(this, new FolderExportDataXmlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// ChildFolderList uses XmlElementAttribute("ChildFolderList"), so each child arrives as a
        /// repeated ChildFolderList element, and all of them are collected into one FolderInfoEx
        /// array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/FolderGetDetails", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult FolderGetDetails(string AuthTicket, string Id, out FolderInfoEx FolderInfo, out FolderInfoEx ParentFolderInfo, [System.Xml.Serialization.XmlElementAttribute("ChildFolderList")] out FolderInfoEx[] ChildFolderList, out string AuthTicketUpdate) {
            // Only the ticket and folder Id are sent; everything else comes back in the response.
            object[] results = this.Invoke("FolderGetDetails", new object[] {
                        AuthTicket,
                        Id});
            // Slot layout is [ServiceResult, FolderInfo, ParentFolderInfo, ChildFolderList,
            // AuthTicketUpdate]. FolderInfo and ParentFolderInfo share the FolderInfoEx type, so
            // swapping indices 1 and 2 would still compile but hand back the wrong folder.
            FolderInfo = ((FolderInfoEx)(results[1]));
            ParentFolderInfo = ((FolderInfoEx)(results[2]));
            // The repeated child elements come back as a single FolderInfoEx array in slot 3.
            ChildFolderList = ((FolderInfoEx[])(results[3]));
            AuthTicketUpdate = ((string)(results[4]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Begin form of FolderGetDetails. It sends the same two request values, and the response
        /// is read back with EndInvoke.
        /// </summary>
        public System.IAsyncResult BeginFolderGetDetails(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FolderGetDetails", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
    }
}
