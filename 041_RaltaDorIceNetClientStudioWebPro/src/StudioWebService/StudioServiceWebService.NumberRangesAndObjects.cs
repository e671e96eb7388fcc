namespace RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService {

    public partial class StudioServiceWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        private System.Threading.SendOrPostCallback NumberRangeGetNextValuePreviewsOperationCompleted;

        private System.Threading.SendOrPostCallback NumberRangeResetOperationCompleted;

        private System.Threading.SendOrPostCallback NumberRangeUpdateOperationCompleted;

        private System.Threading.SendOrPostCallback ObjAttrDefGetIndexedOperationCompleted;

        private System.Threading.SendOrPostCallback ObjAttrDefSetIndexedOperationCompleted;

        private System.Threading.SendOrPostCallback ObjectChangeObjTypeOperationCompleted;

        private System.Threading.SendOrPostCallback ObjectCreateOperationCompleted;

        private System.Threading.SendOrPostCallback ObjectCreateKeyOperationCompleted;

        private System.Threading.SendOrPostCallback ObjectDeleteKeyOperationCompleted;

        private System.Threading.SendOrPostCallback ObjectDestroyOperationCompleted;

        private System.Threading.SendOrPostCallback ObjectExportDataXmlOperationCompleted;

        private System.Threading.SendOrPostCallback ObjectGetDetailsOperationCompleted;

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/NumberRangeGetNextValuePreviews", RequestNamespace = "http://ice.raltador.de/studio/7.2", ResponseNamespace = "http://ice.raltador.de/studio/7.2", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult NumberRangeGetNextValuePreviews(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute("Ids")] string[] Ids, [System.Xml.Serialization.XmlElementAttribute("PreviewValues")] out long[] PreviewValues, out string AuthTicketUpdate) {
            object[] results = Invoke("NumberRangeGetNextValuePreviews", new object[] {
                        AuthTicket,
                        Ids});
            PreviewValues = ((long[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }

        public System.IAsyncResult BeginNumberRangeGetNextValuePreviews(string AuthTicket, string[] Ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("NumberRangeGetNextValuePreviews", new object[] {
                        AuthTicket,
                        Ids}, callback, asyncState);
        }

        public ServiceResult EndNumberRangeGetNextValuePreviews(System.IAsyncResult asyncResult, out long[] PreviewValues, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            PreviewValues = ((long[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }

        public void NumberRangeGetNextValuePreviewsAsync(string AuthTicket, string[] Ids) {
            this.NumberRangeGetNextValuePreviewsAsync(AuthTicket, Ids, null);
        }

        public void NumberRangeGetNextValuePreviewsAsync(string AuthTicket, string[] Ids, object userState) {
            if ((this.NumberRangeGetNextValuePreviewsOperationCompleted == null)) {
                this.NumberRangeGetNextValuePreviewsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnNumberRangeGetNextValuePreviewsOperationCompleted);
            }
            this.InvokeAsync("NumberRangeGetNextValuePreviews", new object[] {
                        AuthTicket,
                        Ids}, this.NumberRangeGetNextValuePreviewsOperationCompleted, userState);
        }

        private void OnNumberRangeGetNextValuePreviewsOperationCompleted(object arg) {
            if ((this.NumberRangeGetNextValuePreviewsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.NumberRangeGetNextValuePreviewsCompleted(this, new NumberRangeGetNextValuePreviewsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/NumberRangeReset", RequestNamespace = "http://ice.raltador.de/studio/7.2", ResponseNamespace = "http://ice.raltador.de/studio/7.2", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult NumberRangeReset(string AuthTicket, string Id, out string AuthTicketUpdate) {
            object[] results = Invoke("NumberRangeReset", new object[] {
                        AuthTicket,
                        Id});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }

        public System.IAsyncResult BeginNumberRangeReset(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("NumberRangeReset", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }

        public ServiceResult EndNumberRangeReset(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }

        public void NumberRangeResetAsync(string AuthTicket, string Id) {
            this.NumberRangeResetAsync(AuthTicket, Id, null);
        }

        public void NumberRangeResetAsync(string AuthTicket, string Id, object userState) {
            if ((this.NumberRangeResetOperationCompleted == null)) {
                this.NumberRangeResetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnNumberRangeResetOperationCompleted);
            }
            this.InvokeAsync("NumberRangeReset", new object[] {
                        AuthTicket,
                        Id}, this.NumberRangeResetOperationCompleted, userState);
        }

        private void OnNumberRangeResetOperationCompleted(object arg) {
            if ((this.NumberRangeResetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.NumberRangeResetCompleted(this, new NumberRangeResetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/NumberRangeUpdate", RequestNamespace = "http://ice.raltador.de/studio/7.2", ResponseNamespace = "http://ice.raltador.de/studio/7.2", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult NumberRangeUpdate(string AuthTicket, NumberRangeInfo NumberRangeInfo, out string AuthTicketUpdate) {
            object[] results = Invoke("NumberRangeUpdate", new object[] {
                        AuthTicket,
                        NumberRangeInfo});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }

        public System.IAsyncResult BeginNumberRangeUpdate(string AuthTicket, NumberRangeInfo NumberRangeInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("NumberRangeUpdate", new object[] {
                        AuthTicket,
                        NumberRangeInfo}, callback, asyncState);
        }

        public ServiceResult EndNumberRangeUpdate(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }

        public void NumberRangeUpdateAsync(string AuthTicket, NumberRangeInfo NumberRangeInfo) {
            this.NumberRangeUpdateAsync(AuthTicket, NumberRangeInfo, null);
        }

        public void NumberRangeUpdateAsync(string AuthTicket, NumberRangeInfo NumberRangeInfo, object userState) {
            if ((this.NumberRangeUpdateOperationCompleted == null)) {
                this.NumberRangeUpdateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnNumberRangeUpdateOperationCompleted);
            }
            this.InvokeAsync("NumberRangeUpdate", new object[] {
                        AuthTicket,
                        NumberRangeInfo}, this.NumberRangeUpdateOperationCompleted, userState);
        }

        private void OnNumberRangeUpdateOperationCompleted(object arg) {
            if ((this.NumberRangeUpdateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.NumberRangeUpdateCompleted(this, new NumberRangeUpdateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjAttrDefGetIndexed", RequestNamespace = "http://ice.raltador.de/studio/7.2", ResponseNamespace = "http://ice.raltador.de/studio/7.2", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjAttrDefGetIndexed(string AuthTicket, string Id, out bool Indexed, out string AuthTicketUpdate) {
            object[] results = Invoke("ObjAttrDefGetIndexed", new object[] {
                        AuthTicket,
                        Id});
            Indexed = ((bool)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }

        public System.IAsyncResult BeginObjAttrDefGetIndexed(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjAttrDefGetIndexed", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }

        public ServiceResult EndObjAttrDefGetIndexed(System.IAsyncResult asyncResult, out bool Indexed, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            Indexed = ((bool)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }

        public void ObjAttrDefGetIndexedAsync(string AuthTicket, string Id) {
            this.ObjAttrDefGetIndexedAsync(AuthTicket, Id, null);
        }

        public void ObjAttrDefGetIndexedAsync(string AuthTicket, string Id, object userState) {
            if ((this.ObjAttrDefGetIndexedOperationCompleted == null)) {
                this.ObjAttrDefGetIndexedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjAttrDefGetIndexedOperationCompleted);
            }
            this.InvokeAsync("ObjAttrDefGetIndexed", new object[] {
                        AuthTicket,
                        Id}, this.ObjAttrDefGetIndexedOperationCompleted, userState);
        }

        private void OnObjAttrDefGetIndexedOperationCompleted(object arg) {
            if ((this.ObjAttrDefGetIndexedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjAttrDefGetIndexedCompleted(this, new ObjAttrDefGetIndexedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjAttrDefSetIndexed", RequestNamespace = "http://ice.raltador.de/studio/7.2", ResponseNamespace = "http://ice.raltador.de/studio/7.2", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjAttrDefSetIndexed(string AuthTicket, string Id, bool Indexed, out string AuthTicketUpdate) {
            object[] results = Invoke("ObjAttrDefSetIndexed", new object[] {
                        AuthTicket,
                        Id,
                        Indexed});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }

        public System.IAsyncResult BeginObjAttrDefSetIndexed(string AuthTicket, string Id, bool Indexed, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjAttrDefSetIndexed", new object[] {
                        AuthTicket,
                        Id,
                        Indexed}, callback, asyncState);
        }

        public ServiceResult EndObjAttrDefSetIndexed(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }

        public void ObjAttrDefSetIndexedAsync(string AuthTicket, string Id, bool Indexed) {
            this.ObjAttrDefSetIndexedAsync(AuthTicket, Id, Indexed, null);
        }

        public void ObjAttrDefSetIndexedAsync(string AuthTicket, string Id, bool Indexed, object userState) {
            if ((this.ObjAttrDefSetIndexedOperationCompleted == null)) {
                this.ObjAttrDefSetIndexedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjAttrDefSetIndexedOperationCompleted);
            }
            this.InvokeAsync("ObjAttrDefSetIndexed", new object[] {
                        AuthTicket,
                        Id,
                        Indexed}, this.ObjAttrDefSetIndexedOperationCompleted, userState);
        }

        private void OnObjAttrDefSetIndexedOperationCompleted(object arg) {
            if ((this.ObjAttrDefSetIndexedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjAttrDefSetIndexedCompleted(this, new ObjAttrDefSetIndexedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjectChangeObjType", RequestNamespace = "http://ice.raltador.de/studio/7.2", ResponseNamespace = "http://ice.raltador.de/studio/7.2", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjectChangeObjType(string AuthTicket, string Id, string ObjTypeId, out string AuthTicketUpdate) {
            object[] results = Invoke("ObjectChangeObjType", new object[] {
                        AuthTicket,
                        Id,
                        ObjTypeId});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }

        public System.IAsyncResult BeginObjectChangeObjType(string AuthTicket, string Id, string ObjTypeId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjectChangeObjType", new object[] {
                        AuthTicket,
                        Id,
                        ObjTypeId}, callback, asyncState);
        }

        public ServiceResult EndObjectChangeObjType(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }

        public void ObjectChangeObjTypeAsync(string AuthTicket, string Id, string ObjTypeId) {
            this.ObjectChangeObjTypeAsync(AuthTicket, Id, ObjTypeId, null);
        }

        public void ObjectChangeObjTypeAsync(string AuthTicket, string Id, string ObjTypeId, object userState) {
            if ((this.ObjectChangeObjTypeOperationCompleted == null)) {
                this.ObjectChangeObjTypeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjectChangeObjTypeOperationCompleted);
            }
            this.InvokeAsync("ObjectChangeObjType", new object[] {
                        AuthTicket,
                        Id,
                        ObjTypeId}, this.ObjectChangeObjTypeOperationCompleted, userState);
        }

        private void OnObjectChangeObjTypeOperationCompleted(object arg) {
            if ((this.ObjectChangeObjTypeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjectChangeObjTypeCompleted(this, new ObjectChangeObjTypeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjectCreate", RequestNamespace = "http://ice.raltador.de/studio/7.2", ResponseNamespace = "http://ice.raltador.de/studio/7.2", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjectCreate(string AuthTicket, string FolderId, string Name, string Description, string ObjTypeId, out ObjectInfoEx ObjectInfo, out string AuthTicketUpdate) {
            object[] results = Invoke("ObjectCreate", new object[] {
                        AuthTicket,
                        FolderId,
                        Name,
                        Description,
                        ObjTypeId});
            ObjectInfo = ((ObjectInfoEx)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }

        public System.IAsyncResult BeginObjectCreate(string AuthTicket, string FolderId, string Name, string Description, string ObjTypeId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjectCreate", new object[] {
                        AuthTicket,
                        FolderId,
                        Name,
                        Description,
                        ObjTypeId}, callback, asyncState);
        }

        public ServiceResult EndObjectCreate(System.IAsyncResult asyncResult, out ObjectInfoEx ObjectInfo, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            ObjectInfo = ((ObjectInfoEx)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }

        public void ObjectCreateAsync(string AuthTicket, string FolderId, string Name, string Description, string ObjTypeId) {
            this.ObjectCreateAsync(AuthTicket, FolderId, Name, Description, ObjTypeId, null);
        }

        public void ObjectCreateAsync(string AuthTicket, string FolderId, string Name, string Description, string ObjTypeId, object userState) {
            if ((this.ObjectCreateOperationCompleted == null)) {
                this.ObjectCreateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjectCreateOperationCompleted);
            }
            this.InvokeAsync("ObjectCreate", new object[] {
                        AuthTicket,
                        FolderId,
                        Name,
                        Description,
                        ObjTypeId}, this.ObjectCreateOperationCompleted, userState);
        }

        private void OnObjectCreateOperationCompleted(object arg) {
            if ((this.ObjectCreateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjectCreateCompleted(this, new ObjectCreateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjectCreateKey", RequestNamespace = "http://ice.raltador.de/studio/7.2", ResponseNamespace = "http://ice.raltador.de/studio/7.2", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjectCreateKey(string AuthTicket, string Id, string key, out string AuthTicketUpdate) {
            object[] results = Invoke("ObjectCreateKey", new object[] {
                        AuthTicket,
                        Id,
                        key});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }

        public System.IAsyncResult BeginObjectCreateKey(string AuthTicket, string Id, string key, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjectCreateKey", new object[] {
                        AuthTicket,
                        Id,
                        key}, callback, asyncState);
        }

        public ServiceResult EndObjectCreateKey(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }

        public void ObjectCreateKeyAsync(string AuthTicket, string Id, string key) {
            this.ObjectCreateKeyAsync(AuthTicket, Id, key, null);
        }

        public void ObjectCreateKeyAsync(string AuthTicket, string Id, string key, object userState) {
            if ((this.ObjectCreateKeyOperationCompleted == null)) {
                this.ObjectCreateKeyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjectCreateKeyOperationCompleted);
            }
            this.InvokeAsync("ObjectCreateKey", new object[] {
                        AuthTicket,
                        Id,
                        key}, this.ObjectCreateKeyOperationCompleted, userState);
        }

        private void OnObjectCreateKeyOperationCompleted(object arg) {
            if ((this.ObjectCreateKeyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjectCreateKeyCompleted(this, new ObjectCreateKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjectDeleteKey", RequestNamespace = "http://ice.raltador.de/studio/7.2", ResponseNamespace = "http://ice.raltador.de/studio/7.2", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjectDeleteKey(string AuthTicket, string Id, string Key, out string AuthTicketUpdate) {
            object[] results = Invoke("ObjectDeleteKey", new object[] {
                        AuthTicket,
                        Id,
                        Key});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }

        public System.IAsyncResult BeginObjectDeleteKey(string AuthTicket, string Id, string Key, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjectDeleteKey", new object[] {
                        AuthTicket,
                        Id,
                        Key}, callback, asyncState);
        }

        public ServiceResult EndObjectDeleteKey(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }

        public void ObjectDeleteKeyAsync(string AuthTicket, string Id, string Key) {
            this.ObjectDeleteKeyAsync(AuthTicket, Id, Key, null);
        }

        public void ObjectDeleteKeyAsync(string AuthTicket, string Id, string Key, object userState) {
            if ((this.ObjectDeleteKeyOperationCompleted == null)) {
                this.ObjectDeleteKeyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjectDeleteKeyOperationCompleted);
            }
            this.InvokeAsync("ObjectDeleteKey", new object[] {
                        AuthTicket,
                        Id,
                        Key}, this.ObjectDeleteKeyOperationCompleted, userState);
        }

        private void OnObjectDeleteKeyOperationCompleted(object arg) {
            if ((this.ObjectDeleteKeyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjectDeleteKeyCompleted(this, new ObjectDeleteKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjectDestroy", RequestNamespace = "http://ice.raltador.de/studio/7.2", ResponseNamespace = "http://ice.raltador.de/studio/7.2", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjectDestroy(string AuthTicket, string Id, out string AuthTicketUpdate) {
            object[] results = Invoke("ObjectDestroy", new object[] {
                        AuthTicket,
                        Id});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }

        public System.IAsyncResult BeginObjectDestroy(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjectDestroy", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }

        public ServiceResult EndObjectDestroy(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }

        public void ObjectDestroyAsync(string AuthTicket, string Id) {
            this.ObjectDestroyAsync(AuthTicket, Id, null);
        }

        public void ObjectDestroyAsync(string AuthTicket, string Id, object userState) {
            if ((this.ObjectDestroyOperationCompleted == null)) {
                this.ObjectDestroyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjectDestroyOperationCompleted);
            }
            this.InvokeAsync("ObjectDestroy", new object[] {
                        AuthTicket,
                        Id}, this.ObjectDestroyOperationCompleted, userState);
        }

        private void OnObjectDestroyOperationCompleted(object arg) {
            if ((this.ObjectDestroyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjectDestroyCompleted(this, new ObjectDestroyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjectExportDataXml", RequestNamespace = "http://ice.raltador.de/studio/7.2", ResponseNamespace = "http://ice.raltador.de/studio/7.2", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjectExportDataXml(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] out byte[] XmlContent, out string AuthTicketUpdate) {
            object[] results = Invoke("ObjectExportDataXml", new object[] {
                        AuthTicket,
                        Id});
            XmlContent = ((byte[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }

        public System.IAsyncResult BeginObjectExportDataXml(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjectExportDataXml", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }

        public ServiceResult EndObjectExportDataXml(System.IAsyncResult asyncResult, out byte[] XmlContent, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            XmlContent = ((byte[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }

        public void ObjectExportDataXmlAsync(string AuthTicket, string Id) {
            this.ObjectExportDataXmlAsync(AuthTicket, Id, null);
        }

        public void ObjectExportDataXmlAsync(string AuthTicket, string Id, object userState) {
            if ((this.ObjectExportDataXmlOperationCompleted == null)) {
                this.ObjectExportDataXmlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjectExportDataXmlOperationCompleted);
            }
            this.InvokeAsync("ObjectExportDataXml", new object[] {
                        AuthTicket,
                        Id}, this.ObjectExportDataXmlOperationCompleted, userState);
        }

        private void OnObjectExportDataXmlOperationCompleted(object arg) {
            if ((this.ObjectExportDataXmlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjectExportDataXmlCompleted(this, new ObjectExportDataXmlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjectGetDetails", RequestNamespace = "http://ice.raltador.de/studio/7.2", ResponseNamespace = "http://ice.raltador.de/studio/7.2", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjectGetDetails(string AuthTicket, string Id, out ObjectDetail ObjectDetail, out string AuthTicketUpdate) {
            object[] results = Invoke("ObjectGetDetails", new object[] {
                        AuthTicket,
                        Id});
            ObjectDetail = ((ObjectDetail)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }

        public System.IAsyncResult BeginObjectGetDetails(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjectGetDetails", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }

        public ServiceResult EndObjectGetDetails(System.IAsyncResult asyncResult, out ObjectDetail ObjectDetail, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            ObjectDetail = ((ObjectDetail)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }

        public void ObjectGetDetailsAsync(string AuthTicket, string Id) {
            this.ObjectGetDetailsAsync(AuthTicket, Id, null);
        }

        public void ObjectGetDetailsAsync(string AuthTicket, string Id, object userState) {
            if ((this.ObjectGetDetailsOperationCompleted == null)) {
                this.ObjectGetDetailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjectGetDetailsOperationCompleted);
            }
            this.InvokeAsync("ObjectGetDetails", new object[] {
                        AuthTicket,
                        Id}, this.ObjectGetDetailsOperationCompleted, userState);
        }

        private void OnObjectGetDetailsOperationCompleted(object arg) {
            if ((this.ObjectGetDetailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjectGetDetailsCompleted(this, new ObjectGetDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjectGetInfo", RequestNamespace = "http://ice.raltador.de/studio/7.2", ResponseNamespace = "http://ice.raltador.de/studio/7.2", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjectGetInfo(string AuthTicket, string Id, out ObjectInfoEx ObjectInfo, out string AuthTicketUpdate) {
            object[] results = Invoke("ObjectGetInfo", new object[] {
                        AuthTicket,
                        Id});
            ObjectInfo = ((ObjectInfoEx)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }

        public System.IAsyncResult BeginObjectGetInfo(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjectGetInfo", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }

        public ServiceResult EndObjectGetInfo(System.IAsyncResult asyncResult, out ObjectInfoEx ObjectInfo, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            ObjectInfo = ((ObjectInfoEx)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }

        public void ObjectGetInfoAsync(string AuthTicket, string Id) {
            this.ObjectGetInfoAsync(AuthTicket, Id, null);
        }
    }
}
