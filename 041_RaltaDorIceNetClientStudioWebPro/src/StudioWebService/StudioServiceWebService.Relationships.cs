namespace RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="StudioServiceWebServiceSoap", Namespace="http://ice.raltador.de/studio/7.2")]
    public partial class StudioServiceWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback RelationshipDestroyOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelationshipGetAttrValuesOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelationshipGetInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelationshipSetAttrValuesOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelationshipUpdateOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelAttrDefChangeAttrTypeOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelAttrDefGetIndexedOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelAttrDefGetInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelAttrDefSetIndexedOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelTypeAddObjTypeOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelTypeCreateOperationCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelationshipDestroy", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelationshipDestroy(string AuthTicket, string Id, out string AuthTicketUpdate) {
            object[] results = this.Invoke("RelationshipDestroy", new object[] {
                        AuthTicket,
                        Id});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginRelationshipDestroy(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelationshipDestroy", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        public ServiceResult EndRelationshipDestroy(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        public void RelationshipDestroyAsync(string AuthTicket, string Id) {
            this.RelationshipDestroyAsync(AuthTicket, Id, null);
        }
        
        public void RelationshipDestroyAsync(string AuthTicket, string Id, object userState) {
            if ((this.RelationshipDestroyOperationCompleted == null)) {
                this.RelationshipDestroyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelationshipDestroyOperationCompleted);
            }
            this.InvokeAsync("RelationshipDestroy", new object[] {
                        AuthTicket,
                        Id}, this.RelationshipDestroyOperationCompleted, userState);
        }
        
        private void OnRelationshipDestroyOperationCompleted(object arg) {
            if ((this.RelationshipDestroyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelationshipDestroyCompleted(this, new RelationshipDestroyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelationshipGetAttrValues", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelationshipGetAttrValues(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute("AttrValueList")] out AttrValueInfo[] AttrValueList, out string AuthTicketUpdate) {
            object[] results = this.Invoke("RelationshipGetAttrValues", new object[] {
                        AuthTicket,
                        Id});
            AttrValueList = ((AttrValueInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginRelationshipGetAttrValues(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelationshipGetAttrValues", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        public ServiceResult EndRelationshipGetAttrValues(System.IAsyncResult asyncResult, out AttrValueInfo[] AttrValueList, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AttrValueList = ((AttrValueInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        public void RelationshipGetAttrValuesAsync(string AuthTicket, string Id) {
            this.RelationshipGetAttrValuesAsync(AuthTicket, Id, null);
        }
        
        public void RelationshipGetAttrValuesAsync(string AuthTicket, string Id, object userState) {
            if ((this.RelationshipGetAttrValuesOperationCompleted == null)) {
                this.RelationshipGetAttrValuesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelationshipGetAttrValuesOperationCompleted);
            }
            this.InvokeAsync("RelationshipGetAttrValues", new object[] {
                        AuthTicket,
                        Id}, this.RelationshipGetAttrValuesOperationCompleted, userState);
        }
        
        private void OnRelationshipGetAttrValuesOperationCompleted(object arg) {
            if ((this.RelationshipGetAttrValuesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelationshipGetAttrValuesCompleted(this, new RelationshipGetAttrValuesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelationshipGetInfo", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelationshipGetInfo(string AuthTicket, string Id, out RelationshipInfo RelationshipInfo, out string AuthTicketUpdate) {
            object[] results = this.Invoke("RelationshipGetInfo", new object[] {
                        AuthTicket,
                        Id});
            RelationshipInfo = ((RelationshipInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginRelationshipGetInfo(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelationshipGetInfo", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        public ServiceResult EndRelationshipGetInfo(System.IAsyncResult asyncResult, out RelationshipInfo RelationshipInfo, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            RelationshipInfo = ((RelationshipInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        public void RelationshipGetInfoAsync(string AuthTicket, string Id) {
            this.RelationshipGetInfoAsync(AuthTicket, Id, null);
        }
        
        public void RelationshipGetInfoAsync(string AuthTicket, string Id, object userState) {
            if ((this.RelationshipGetInfoOperationCompleted == null)) {
                this.RelationshipGetInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelationshipGetInfoOperationCompleted);
            }
            this.InvokeAsync("RelationshipGetInfo", new object[] {
                        AuthTicket,
                        Id}, this.RelationshipGetInfoOperationCompleted, userState);
        }
        
        private void OnRelationshipGetInfoOperationCompleted(object arg) {
            if ((this.RelationshipGetInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelationshipGetInfoCompleted(this, new RelationshipGetInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelationshipSetAttrValues", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelationshipSetAttrValues(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute("AttrValueList")] AttrValueInfo[] AttrValueList, out string AuthTicketUpdate) {
            object[] results = this.Invoke("RelationshipSetAttrValues", new object[] {
                        AuthTicket,
                        Id,
                        AttrValueList});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginRelationshipSetAttrValues(string AuthTicket, string Id, AttrValueInfo[] AttrValueList, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelationshipSetAttrValues", new object[] {
                        AuthTicket,
                        Id,
                        AttrValueList}, callback, asyncState);
        }
        
        public ServiceResult EndRelationshipSetAttrValues(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        public void RelationshipSetAttrValuesAsync(string AuthTicket, string Id, AttrValueInfo[] AttrValueList) {
            this.RelationshipSetAttrValuesAsync(AuthTicket, Id, AttrValueList, null);
        }
        
        public void RelationshipSetAttrValuesAsync(string AuthTicket, string Id, AttrValueInfo[] AttrValueList, object userState) {
            if ((this.RelationshipSetAttrValuesOperationCompleted == null)) {
                this.RelationshipSetAttrValuesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelationshipSetAttrValuesOperationCompleted);
            }
            this.InvokeAsync("RelationshipSetAttrValues", new object[] {
                        AuthTicket,
                        Id,
                        AttrValueList}, this.RelationshipSetAttrValuesOperationCompleted, userState);
        }
        
        private void OnRelationshipSetAttrValuesOperationCompleted(object arg) {
            if ((this.RelationshipSetAttrValuesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelationshipSetAttrValuesCompleted(this, new RelationshipSetAttrValuesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelationshipUpdate", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelationshipUpdate(string AuthTicket, RelationshipInfo RelationshipInfo, out string AuthTicketUpdate) {
            object[] results = this.Invoke("RelationshipUpdate", new object[] {
                        AuthTicket,
                        RelationshipInfo});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginRelationshipUpdate(string AuthTicket, RelationshipInfo RelationshipInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelationshipUpdate", new object[] {
                        AuthTicket,
                        RelationshipInfo}, callback, asyncState);
        }
        
        public ServiceResult EndRelationshipUpdate(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        public void RelationshipUpdateAsync(string AuthTicket, RelationshipInfo RelationshipInfo) {
            this.RelationshipUpdateAsync(AuthTicket, RelationshipInfo, null);
        }
        
        public void RelationshipUpdateAsync(string AuthTicket, RelationshipInfo RelationshipInfo, object userState) {
            if ((this.RelationshipUpdateOperationCompleted == null)) {
                this.RelationshipUpdateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelationshipUpdateOperationCompleted);
            }
            this.InvokeAsync("RelationshipUpdate", new object[] {
                        AuthTicket,
                        RelationshipInfo}, this.RelationshipUpdateOperationCompleted, userState);
        }
        
        private void OnRelationshipUpdateOperationCompleted(object arg) {
            if ((this.RelationshipUpdateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelationshipUpdateCompleted(this, new RelationshipUpdateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelAttrDefChangeAttrType", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelAttrDefChangeAttrType(string AuthTicket, string RelAttrDefId, string AttrTypeId, out string AuthTicketUpdate) {
            object[] results = this.Invoke("RelAttrDefChangeAttrType", new object[] {
                        AuthTicket,
                        RelAttrDefId,
                        AttrTypeId});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginRelAttrDefChangeAttrType(string AuthTicket, string RelAttrDefId, string AttrTypeId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelAttrDefChangeAttrType", new object[] {
                        AuthTicket,
                        RelAttrDefId,
                        AttrTypeId}, callback, asyncState);
        }
        
        public ServiceResult EndRelAttrDefChangeAttrType(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        public void RelAttrDefChangeAttrTypeAsync(string AuthTicket, string RelAttrDefId, string AttrTypeId) {
            this.RelAttrDefChangeAttrTypeAsync(AuthTicket, RelAttrDefId, AttrTypeId, null);
        }
        
        public void RelAttrDefChangeAttrTypeAsync(string AuthTicket, string RelAttrDefId, string AttrTypeId, object userState) {
            if ((this.RelAttrDefChangeAttrTypeOperationCompleted == null)) {
                this.RelAttrDefChangeAttrTypeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelAttrDefChangeAttrTypeOperationCompleted);
            }
            this.InvokeAsync("RelAttrDefChangeAttrType", new object[] {
                        AuthTicket,
                        RelAttrDefId,
                        AttrTypeId}, this.RelAttrDefChangeAttrTypeOperationCompleted, userState);
        }
        
        private void OnRelAttrDefChangeAttrTypeOperationCompleted(object arg) {
            if ((this.RelAttrDefChangeAttrTypeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelAttrDefChangeAttrTypeCompleted(this, new RelAttrDefChangeAttrTypeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelAttrDefGetIndexed", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelAttrDefGetIndexed(string AuthTicket, string Id, out bool Indexed, out string AuthTicketUpdate) {
            object[] results = this.Invoke("RelAttrDefGetIndexed", new object[] {
                        AuthTicket,
                        Id});
            Indexed = ((bool)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginRelAttrDefGetIndexed(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelAttrDefGetIndexed", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        public ServiceResult EndRelAttrDefGetIndexed(System.IAsyncResult asyncResult, out bool Indexed, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            Indexed = ((bool)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        public void RelAttrDefGetIndexedAsync(string AuthTicket, string Id) {
            this.RelAttrDefGetIndexedAsync(AuthTicket, Id, null);
        }
        
        public void RelAttrDefGetIndexedAsync(string AuthTicket, string Id, object userState) {
            if ((this.RelAttrDefGetIndexedOperationCompleted == null)) {
                this.RelAttrDefGetIndexedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelAttrDefGetIndexedOperationCompleted);
            }
            this.InvokeAsync("RelAttrDefGetIndexed", new object[] {
                        AuthTicket,
                        Id}, this.RelAttrDefGetIndexedOperationCompleted, userState);
        }
        
        private void OnRelAttrDefGetIndexedOperationCompleted(object arg) {
            if ((this.RelAttrDefGetIndexedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelAttrDefGetIndexedCompleted(this, new RelAttrDefGetIndexedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelAttrDefGetInfo", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelAttrDefGetInfo(string AuthTicket, string RelAttrDefId, out RelAttrDefInfo RelAttrDefInfo, out string AuthTicketUpdate) {
            object[] results = this.Invoke("RelAttrDefGetInfo", new object[] {
                        AuthTicket,
                        RelAttrDefId});
            RelAttrDefInfo = ((RelAttrDefInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginRelAttrDefGetInfo(string AuthTicket, string RelAttrDefId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelAttrDefGetInfo", new object[] {
                        AuthTicket,
                        RelAttrDefId}, callback, asyncState);
        }
        
        public ServiceResult EndRelAttrDefGetInfo(System.IAsyncResult asyncResult, out RelAttrDefInfo RelAttrDefInfo, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            RelAttrDefInfo = ((RelAttrDefInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        public void RelAttrDefGetInfoAsync(string AuthTicket, string RelAttrDefId) {
            this.RelAttrDefGetInfoAsync(AuthTicket, RelAttrDefId, null);
        }
        
        public void RelAttrDefGetInfoAsync(string AuthTicket, string RelAttrDefId, object userState) {
            if ((this.RelAttrDefGetInfoOperationCompleted == null)) {
                this.RelAttrDefGetInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelAttrDefGetInfoOperationCompleted);
            }
            this.InvokeAsync("RelAttrDefGetInfo", new object[] {
                        AuthTicket,
                        RelAttrDefId}, this.RelAttrDefGetInfoOperationCompleted, userState);
        }
        
        private void OnRelAttrDefGetInfoOperationCompleted(object arg) {
            if ((this.RelAttrDefGetInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelAttrDefGetInfoCompleted(this, new RelAttrDefGetInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelAttrDefSetIndexed", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelAttrDefSetIndexed(string AuthTicket, string Id, bool Indexed, out string AuthTicketUpdate) {
            object[] results = this.Invoke("RelAttrDefSetIndexed", new object[] {
                        AuthTicket,
                        Id,
                        Indexed});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginRelAttrDefSetIndexed(string AuthTicket, string Id, bool Indexed, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelAttrDefSetIndexed", new object[] {
                        AuthTicket,
                        Id,
                        Indexed}, callback, asyncState);
        }
        
        public ServiceResult EndRelAttrDefSetIndexed(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        public void RelAttrDefSetIndexedAsync(string AuthTicket, string Id, bool Indexed) {
            this.RelAttrDefSetIndexedAsync(AuthTicket, Id, Indexed, null);
        }
        
        public void RelAttrDefSetIndexedAsync(string AuthTicket, string Id, bool Indexed, object userState) {
            if ((this.RelAttrDefSetIndexedOperationCompleted == null)) {
                this.RelAttrDefSetIndexedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelAttrDefSetIndexedOperationCompleted);
            }
            this.InvokeAsync("RelAttrDefSetIndexed", new object[] {
                        AuthTicket,
                        Id,
                        Indexed}, this.RelAttrDefSetIndexedOperationCompleted, userState);
        }
        
        private void OnRelAttrDefSetIndexedOperationCompleted(object arg) {
            if ((this.RelAttrDefSetIndexedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelAttrDefSetIndexedCompleted(this, new RelAttrDefSetIndexedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelTypeAddObjType", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelTypeAddObjType(string AuthTicket, string Id, string ObjTypeId, Direction Direction, out string AuthTicketUpdate) {
            object[] results = this.Invoke("RelTypeAddObjType", new object[] {
                        AuthTicket,
                        Id,
                        ObjTypeId,
                        Direction});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginRelTypeAddObjType(string AuthTicket, string Id, string ObjTypeId, Direction Direction, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelTypeAddObjType", new object[] {
                        AuthTicket,
                        Id,
                        ObjTypeId,
                        Direction}, callback, asyncState);
        }
        
        public ServiceResult EndRelTypeAddObjType(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        public void RelTypeAddObjTypeAsync(string AuthTicket, string Id, string ObjTypeId, Direction Direction) {
            this.RelTypeAddObjTypeAsync(AuthTicket, Id, ObjTypeId, Direction, null);
        }
        
        public void RelTypeAddObjTypeAsync(string AuthTicket, string Id, string ObjTypeId, Direction Direction, object userState) {
            if ((this.RelTypeAddObjTypeOperationCompleted == null)) {
                this.RelTypeAddObjTypeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelTypeAddObjTypeOperationCompleted);
            }
            this.InvokeAsync("RelTypeAddObjType", new object[] {
                        AuthTicket,
                        Id,
                        ObjTypeId,
                        Direction}, this.RelTypeAddObjTypeOperationCompleted, userState);
        }
        
        private void OnRelTypeAddObjTypeOperationCompleted(object arg) {
            if ((this.RelTypeAddObjTypeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelTypeAddObjTypeCompleted(this, new RelTypeAddObjTypeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelTypeCreate", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelTypeCreate(string AuthTicket, string Name, string DisplayName, string Description, string DescriptionFrom, string DescriptionTo, Cardinality CardinalityFrom, Cardinality CardinalityTo, bool OrderedFrom, bool OrderedTo, string PackageName, out string Id, out string AuthTicketUpdate) {
            object[] results = this.Invoke("RelTypeCreate", new object[] {
                        AuthTicket,
                        Name,
                        DisplayName,
                        Description,
                        DescriptionFrom,
                        DescriptionTo,
                        CardinalityFrom,
                        CardinalityTo,
                        OrderedFrom,
                        OrderedTo,
                        PackageName});
            Id = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginRelTypeCreate(string AuthTicket, string Name, string DisplayName, string Description, string DescriptionFrom, string DescriptionTo, Cardinality CardinalityFrom, Cardinality CardinalityTo, bool OrderedFrom, bool OrderedTo, string PackageName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelTypeCreate", new object[] {
                        AuthTicket,
                        Name,
                        DisplayName,
                        Description,
                        DescriptionFrom,
                        DescriptionTo,
                        CardinalityFrom,
                        CardinalityTo,
                        OrderedFrom,
                        OrderedTo,
                        PackageName}, callback, asyncState);
        }
        
        public ServiceResult EndRelTypeCreate(System.IAsyncResult asyncResult, out string Id, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            Id = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        public void RelTypeCreateAsync(string AuthTicket, string Name, string DisplayName, string Description, string DescriptionFrom, string DescriptionTo, Cardinality CardinalityFrom, Cardinality CardinalityTo, bool OrderedFrom, bool OrderedTo, string PackageName) {
            this.RelTypeCreateAsync(AuthTicket, Name, DisplayName, Description, DescriptionFrom, DescriptionTo, CardinalityFrom, CardinalityTo, OrderedFrom, OrderedTo, PackageName, null);
        }
        
        public void RelTypeCreateAsync(string AuthTicket, string Name, string DisplayName, string Description, string DescriptionFrom, string DescriptionTo, Cardinality CardinalityFrom, Cardinality CardinalityTo, bool OrderedFrom, bool OrderedTo, string PackageName, object userState) {
            if ((this.RelTypeCreateOperationCompleted == null)) {
                this.RelTypeCreateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelTypeCreateOperationCompleted);
            }
            this.InvokeAsync("RelTypeCreate", new object[] {
                        AuthTicket,
                        Name,
                        DisplayName,
                        Description,
                        DescriptionFrom,
                        DescriptionTo,
                        CardinalityFrom,
                        CardinalityTo,
                        OrderedFrom,
                        OrderedTo,
                        PackageName}, this.RelTypeCreateOperationCompleted, userState);
        }
        
        private void OnRelTypeCreateOperationCompleted(object arg) {
            if ((this.RelTypeCreateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RelTypeCreateCompleted(this, new RelTypeCreateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/RelTypeCreateAttrDef", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult RelTypeCreateAttrDef(string AuthTicket, string Id, string AttrDefName, string AttrDefDisplayName, string AttrDefDescription, AttrStorageType AttrDefStorageType, string AttrTypeId, out string AttrDefId, out string AuthTicketUpdate) {
            object[] results = this.Invoke("RelTypeCreateAttrDef", new object[] {
                        AuthTicket,
                        Id,
                        AttrDefName,
                        AttrDefDisplayName,
                        AttrDefDescription,
                        AttrDefStorageType,
                        AttrTypeId});
            AttrDefId = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginRelTypeCreateAttrDef(string AuthTicket, string Id, string AttrDefName, string AttrDefDisplayName, string AttrDefDescription, AttrStorageType AttrDefStorageType, string AttrTypeId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelTypeCreateAttrDef", new object[] {
                        AuthTicket,
                        Id,
                        AttrDefName,
                        AttrDefDisplayName,
                        AttrDefDescription,
                        AttrDefStorageType,
                        AttrTypeId}, callback, asyncState);
        }
        
        public ServiceResult EndRelTypeCreateAttrDef(System.IAsyncResult asyncResult, out string AttrDefId, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AttrDefId = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
    }
}
