#pragma warning disable 1591

namespace RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="StudioServiceWebServiceSoap", Namespace="http://ice.raltador.de/studio/7.2")]
    public partial class StudioServiceWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ObjTypeMoveToOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjTypeRemoveAttrDefOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjTypeRemoveSupertypeOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjTypeSetAttrDefIndicesOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjTypeSetExtendedOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjTypeUpdateOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjTypeUpdateAttrDefOperationCompleted;
        
        private System.Threading.SendOrPostCallback PackageAddDependencyOperationCompleted;
        
        private System.Threading.SendOrPostCallback PackageCreateOperationCompleted;
        
        private System.Threading.SendOrPostCallback PackageDestroyOperationCompleted;
        
        private System.Threading.SendOrPostCallback PackageExportXmlOperationCompleted;
        
        private System.Threading.SendOrPostCallback PackageGetAttrTypesOperationCompleted;
        
        /// <remarks/>
        private void OnObjTypeMoveAttrDefOperationCompleted(object arg) {
            if ((this.ObjTypeMoveAttrDefCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjTypeMoveAttrDefCompleted(this, new ObjTypeMoveAttrDefCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjTypeMoveTo", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjTypeMoveTo(string AuthTicket, string Id, string PackageId, out string AuthTicketUpdate) {
            object[] results = this.Invoke("ObjTypeMoveTo", new object[] {
                        AuthTicket,
                        Id,
                        PackageId});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginObjTypeMoveTo(string AuthTicket, string Id, string PackageId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjTypeMoveTo", new object[] {
                        AuthTicket,
                        Id,
                        PackageId}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndObjTypeMoveTo(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void ObjTypeMoveToAsync(string AuthTicket, string Id, string PackageId) {
            this.ObjTypeMoveToAsync(AuthTicket, Id, PackageId, null);
        }
        
        /// <remarks/>
        public void ObjTypeMoveToAsync(string AuthTicket, string Id, string PackageId, object userState) {
            if ((this.ObjTypeMoveToOperationCompleted == null)) {
                this.ObjTypeMoveToOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjTypeMoveToOperationCompleted);
            }
            this.InvokeAsync("ObjTypeMoveTo", new object[] {
                        AuthTicket,
                        Id,
                        PackageId}, this.ObjTypeMoveToOperationCompleted, userState);
        }
        
        private void OnObjTypeMoveToOperationCompleted(object arg) {
            if ((this.ObjTypeMoveToCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjTypeMoveToCompleted(this, new ObjTypeMoveToCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjTypeRemoveAttrDef", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjTypeRemoveAttrDef(string AuthTicket, string Id, string AttrDefId, out string AuthTicketUpdate) {
            object[] results = this.Invoke("ObjTypeRemoveAttrDef", new object[] {
                        AuthTicket,
                        Id,
                        AttrDefId});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginObjTypeRemoveAttrDef(string AuthTicket, string Id, string AttrDefId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjTypeRemoveAttrDef", new object[] {
                        AuthTicket,
                        Id,
                        AttrDefId}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndObjTypeRemoveAttrDef(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void ObjTypeRemoveAttrDefAsync(string AuthTicket, string Id, string AttrDefId) {
            this.ObjTypeRemoveAttrDefAsync(AuthTicket, Id, AttrDefId, null);
        }
        
        /// <remarks/>
        public void ObjTypeRemoveAttrDefAsync(string AuthTicket, string Id, string AttrDefId, object userState) {
            if ((this.ObjTypeRemoveAttrDefOperationCompleted == null)) {
                this.ObjTypeRemoveAttrDefOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjTypeRemoveAttrDefOperationCompleted);
            }
            this.InvokeAsync("ObjTypeRemoveAttrDef", new object[] {
                        AuthTicket,
                        Id,
                        AttrDefId}, this.ObjTypeRemoveAttrDefOperationCompleted, userState);
        }
        
        private void OnObjTypeRemoveAttrDefOperationCompleted(object arg) {
            if ((this.ObjTypeRemoveAttrDefCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjTypeRemoveAttrDefCompleted(this, new ObjTypeRemoveAttrDefCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjTypeRemoveSupertype", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjTypeRemoveSupertype(string AuthTicket, string Id, string SupertypeId, out string AuthTicketUpdate) {
            object[] results = this.Invoke("ObjTypeRemoveSupertype", new object[] {
                        AuthTicket,
                        Id,
                        SupertypeId});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginObjTypeRemoveSupertype(string AuthTicket, string Id, string SupertypeId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjTypeRemoveSupertype", new object[] {
                        AuthTicket,
                        Id,
                        SupertypeId}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndObjTypeRemoveSupertype(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void ObjTypeRemoveSupertypeAsync(string AuthTicket, string Id, string SupertypeId) {
            this.ObjTypeRemoveSupertypeAsync(AuthTicket, Id, SupertypeId, null);
        }
        
        /// <remarks/>
        public void ObjTypeRemoveSupertypeAsync(string AuthTicket, string Id, string SupertypeId, object userState) {
            if ((this.ObjTypeRemoveSupertypeOperationCompleted == null)) {
                this.ObjTypeRemoveSupertypeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjTypeRemoveSupertypeOperationCompleted);
            }
            this.InvokeAsync("ObjTypeRemoveSupertype", new object[] {
                        AuthTicket,
                        Id,
                        SupertypeId}, this.ObjTypeRemoveSupertypeOperationCompleted, userState);
        }
        
        private void OnObjTypeRemoveSupertypeOperationCompleted(object arg) {
            if ((this.ObjTypeRemoveSupertypeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjTypeRemoveSupertypeCompleted(this, new ObjTypeRemoveSupertypeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjTypeSetAttrDefIndices", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjTypeSetAttrDefIndices(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute("AttrDefIds")] string[] AttrDefIds, out string AuthTicketUpdate) {
            object[] results = this.Invoke("ObjTypeSetAttrDefIndices", new object[] {
                        AuthTicket,
                        Id,
                        AttrDefIds});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginObjTypeSetAttrDefIndices(string AuthTicket, string Id, string[] AttrDefIds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjTypeSetAttrDefIndices", new object[] {
                        AuthTicket,
                        Id,
                        AttrDefIds}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndObjTypeSetAttrDefIndices(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void ObjTypeSetAttrDefIndicesAsync(string AuthTicket, string Id, string[] AttrDefIds) {
            this.ObjTypeSetAttrDefIndicesAsync(AuthTicket, Id, AttrDefIds, null);
        }
        
        /// <remarks/>
        public void ObjTypeSetAttrDefIndicesAsync(string AuthTicket, string Id, string[] AttrDefIds, object userState) {
            if ((this.ObjTypeSetAttrDefIndicesOperationCompleted == null)) {
                this.ObjTypeSetAttrDefIndicesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjTypeSetAttrDefIndicesOperationCompleted);
            }
            this.InvokeAsync("ObjTypeSetAttrDefIndices", new object[] {
                        AuthTicket,
                        Id,
                        AttrDefIds}, this.ObjTypeSetAttrDefIndicesOperationCompleted, userState);
        }
        
        private void OnObjTypeSetAttrDefIndicesOperationCompleted(object arg) {
            if ((this.ObjTypeSetAttrDefIndicesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjTypeSetAttrDefIndicesCompleted(this, new ObjTypeSetAttrDefIndicesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjTypeSetExtended", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjTypeSetExtended(string AuthTicket, string Id, bool Extended, out string AuthTicketUpdate) {
            object[] results = this.Invoke("ObjTypeSetExtended", new object[] {
                        AuthTicket,
                        Id,
                        Extended});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginObjTypeSetExtended(string AuthTicket, string Id, bool Extended, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjTypeSetExtended", new object[] {
                        AuthTicket,
                        Id,
                        Extended}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndObjTypeSetExtended(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void ObjTypeSetExtendedAsync(string AuthTicket, string Id, bool Extended) {
            this.ObjTypeSetExtendedAsync(AuthTicket, Id, Extended, null);
        }
        
        /// <remarks/>
        public void ObjTypeSetExtendedAsync(string AuthTicket, string Id, bool Extended, object userState) {
            if ((this.ObjTypeSetExtendedOperationCompleted == null)) {
                this.ObjTypeSetExtendedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjTypeSetExtendedOperationCompleted);
            }
            this.InvokeAsync("ObjTypeSetExtended", new object[] {
                        AuthTicket,
                        Id,
                        Extended}, this.ObjTypeSetExtendedOperationCompleted, userState);
        }
        
        private void OnObjTypeSetExtendedOperationCompleted(object arg) {
            if ((this.ObjTypeSetExtendedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjTypeSetExtendedCompleted(this, new ObjTypeSetExtendedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjTypeUpdate", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjTypeUpdate(string AuthTicket, ObjTypeInfo ObjTypeInfo, out string AuthTicketUpdate) {
            object[] results = this.Invoke("ObjTypeUpdate", new object[] {
                        AuthTicket,
                        ObjTypeInfo});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginObjTypeUpdate(string AuthTicket, ObjTypeInfo ObjTypeInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjTypeUpdate", new object[] {
                        AuthTicket,
                        ObjTypeInfo}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndObjTypeUpdate(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void ObjTypeUpdateAsync(string AuthTicket, ObjTypeInfo ObjTypeInfo) {
            this.ObjTypeUpdateAsync(AuthTicket, ObjTypeInfo, null);
        }
        
        /// <remarks/>
        public void ObjTypeUpdateAsync(string AuthTicket, ObjTypeInfo ObjTypeInfo, object userState) {
            if ((this.ObjTypeUpdateOperationCompleted == null)) {
                this.ObjTypeUpdateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjTypeUpdateOperationCompleted);
            }
            this.InvokeAsync("ObjTypeUpdate", new object[] {
                        AuthTicket,
                        ObjTypeInfo}, this.ObjTypeUpdateOperationCompleted, userState);
        }
        
        private void OnObjTypeUpdateOperationCompleted(object arg) {
            if ((this.ObjTypeUpdateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjTypeUpdateCompleted(this, new ObjTypeUpdateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjTypeUpdateAttrDef", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjTypeUpdateAttrDef(string AuthTicket, string Id, string AttrDefId, string AttrDefName, string AttrDefDisplayName, string AttrDefDescription, AttrStorageType AttrDefStorageType, out string AuthTicketUpdate) {
            object[] results = this.Invoke("ObjTypeUpdateAttrDef", new object[] {
                        AuthTicket,
                        Id,
                        AttrDefId,
                        AttrDefName,
                        AttrDefDisplayName,
                        AttrDefDescription,
                        AttrDefStorageType});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginObjTypeUpdateAttrDef(string AuthTicket, string Id, string AttrDefId, string AttrDefName, string AttrDefDisplayName, string AttrDefDescription, AttrStorageType AttrDefStorageType, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjTypeUpdateAttrDef", new object[] {
                        AuthTicket,
                        Id,
                        AttrDefId,
                        AttrDefName,
                        AttrDefDisplayName,
                        AttrDefDescription,
                        AttrDefStorageType}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndObjTypeUpdateAttrDef(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void ObjTypeUpdateAttrDefAsync(string AuthTicket, string Id, string AttrDefId, string AttrDefName, string AttrDefDisplayName, string AttrDefDescription, AttrStorageType AttrDefStorageType) {
            this.ObjTypeUpdateAttrDefAsync(AuthTicket, Id, AttrDefId, AttrDefName, AttrDefDisplayName, AttrDefDescription, AttrDefStorageType, null);
        }
        
        /// <remarks/>
        public void ObjTypeUpdateAttrDefAsync(string AuthTicket, string Id, string AttrDefId, string AttrDefName, string AttrDefDisplayName, string AttrDefDescription, AttrStorageType AttrDefStorageType, object userState) {
            if ((this.ObjTypeUpdateAttrDefOperationCompleted == null)) {
                this.ObjTypeUpdateAttrDefOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjTypeUpdateAttrDefOperationCompleted);
            }
            this.InvokeAsync("ObjTypeUpdateAttrDef", new object[] {
                        AuthTicket,
                        Id,
                        AttrDefId,
                        AttrDefName,
                        AttrDefDisplayName,
                        AttrDefDescription,
                        AttrDefStorageType}, this.ObjTypeUpdateAttrDefOperationCompleted, userState);
        }
        
        private void OnObjTypeUpdateAttrDefOperationCompleted(object arg) {
            if ((this.ObjTypeUpdateAttrDefCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjTypeUpdateAttrDefCompleted(this, new ObjTypeUpdateAttrDefCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PackageAddDependency", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PackageAddDependency(string AuthTicket, string Id, string ToPackageId, out string AuthTicketUpdate) {
            object[] results = this.Invoke("PackageAddDependency", new object[] {
                        AuthTicket,
                        Id,
                        ToPackageId});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPackageAddDependency(string AuthTicket, string Id, string ToPackageId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PackageAddDependency", new object[] {
                        AuthTicket,
                        Id,
                        ToPackageId}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndPackageAddDependency(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void PackageAddDependencyAsync(string AuthTicket, string Id, string ToPackageId) {
            this.PackageAddDependencyAsync(AuthTicket, Id, ToPackageId, null);
        }
        
        /// <remarks/>
        public void PackageAddDependencyAsync(string AuthTicket, string Id, string ToPackageId, object userState) {
            if ((this.PackageAddDependencyOperationCompleted == null)) {
                this.PackageAddDependencyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPackageAddDependencyOperationCompleted);
            }
            this.InvokeAsync("PackageAddDependency", new object[] {
                        AuthTicket,
                        Id,
                        ToPackageId}, this.PackageAddDependencyOperationCompleted, userState);
        }
        
        private void OnPackageAddDependencyOperationCompleted(object arg) {
            if ((this.PackageAddDependencyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PackageAddDependencyCompleted(this, new PackageAddDependencyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PackageCreate", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PackageCreate(string AuthTicket, string Name, string DisplayName, string Description, string Version, out string Id, out string AuthTicketUpdate) {
            object[] results = this.Invoke("PackageCreate", new object[] {
                        AuthTicket,
                        Name,
                        DisplayName,
                        Description,
                        Version});
            Id = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPackageCreate(string AuthTicket, string Name, string DisplayName, string Description, string Version, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PackageCreate", new object[] {
                        AuthTicket,
                        Name,
                        DisplayName,
                        Description,
                        Version}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndPackageCreate(System.IAsyncResult asyncResult, out string Id, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            Id = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void PackageCreateAsync(string AuthTicket, string Name, string DisplayName, string Description, string Version) {
            this.PackageCreateAsync(AuthTicket, Name, DisplayName, Description, Version, null);
        }
        
        /// <remarks/>
        public void PackageCreateAsync(string AuthTicket, string Name, string DisplayName, string Description, string Version, object userState) {
            if ((this.PackageCreateOperationCompleted == null)) {
                this.PackageCreateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPackageCreateOperationCompleted);
            }
            this.InvokeAsync("PackageCreate", new object[] {
                        AuthTicket,
                        Name,
                        DisplayName,
                        Description,
                        Version}, this.PackageCreateOperationCompleted, userState);
        }
        
        private void OnPackageCreateOperationCompleted(object arg) {
            if ((this.PackageCreateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PackageCreateCompleted(this, new PackageCreateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PackageDestroy", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PackageDestroy(string AuthTicket, string Id, out string AuthTicketUpdate) {
            object[] results = this.Invoke("PackageDestroy", new object[] {
                        AuthTicket,
                        Id});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPackageDestroy(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PackageDestroy", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndPackageDestroy(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void PackageDestroyAsync(string AuthTicket, string Id) {
            this.PackageDestroyAsync(AuthTicket, Id, null);
        }
        
        /// <remarks/>
        public void PackageDestroyAsync(string AuthTicket, string Id, object userState) {
            if ((this.PackageDestroyOperationCompleted == null)) {
                this.PackageDestroyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPackageDestroyOperationCompleted);
            }
            this.InvokeAsync("PackageDestroy", new object[] {
                        AuthTicket,
                        Id}, this.PackageDestroyOperationCompleted, userState);
        }
        
        private void OnPackageDestroyOperationCompleted(object arg) {
            if ((this.PackageDestroyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PackageDestroyCompleted(this, new PackageDestroyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PackageExportXml", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PackageExportXml(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] XmlContent, out string AuthTicketUpdate) {
            object[] results = this.Invoke("PackageExportXml", new object[] {
                        AuthTicket,
                        Id});
            XmlContent = ((byte[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPackageExportXml(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PackageExportXml", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndPackageExportXml(System.IAsyncResult asyncResult, out byte[] XmlContent, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            XmlContent = ((byte[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void PackageExportXmlAsync(string AuthTicket, string Id) {
            this.PackageExportXmlAsync(AuthTicket, Id, null);
        }
        
        /// <remarks/>
        public void PackageExportXmlAsync(string AuthTicket, string Id, object userState) {
            if ((this.PackageExportXmlOperationCompleted == null)) {
                this.PackageExportXmlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPackageExportXmlOperationCompleted);
            }
            this.InvokeAsync("PackageExportXml", new object[] {
                        AuthTicket,
                        Id}, this.PackageExportXmlOperationCompleted, userState);
        }
        
        private void OnPackageExportXmlOperationCompleted(object arg) {
            if ((this.PackageExportXmlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PackageExportXmlCompleted(this, new PackageExportXmlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PackageGetAttrTypes", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PackageGetAttrTypes(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute("AttrTypeList")] out AttrTypeInfo[] AttrTypeList, out string AuthTicketUpdate) {
            object[] results = this.Invoke("PackageGetAttrTypes", new object[] {
                        AuthTicket,
                        Id});
            AttrTypeList = ((AttrTypeInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPackageGetAttrTypes(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PackageGetAttrTypes", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndPackageGetAttrTypes(System.IAsyncResult asyncResult, out AttrTypeInfo[] AttrTypeList, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AttrTypeList = ((AttrTypeInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void PackageGetAttrTypesAsync(string AuthTicket, string Id) {
            this.PackageGetAttrTypesAsync(AuthTicket, Id, null);
        }
        
        /// <remarks/>
        public void PackageGetAttrTypesAsync(string AuthTicket, string Id, object userState) {
            if ((this.PackageGetAttrTypesOperationCompleted == null)) {
                this.PackageGetAttrTypesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPackageGetAttrTypesOperationCompleted);
            }
            this.InvokeAsync("PackageGetAttrTypes", new object[] {
                        AuthTicket,
                        Id}, this.PackageGetAttrTypesOperationCompleted, userState);
        }
        
        private void OnPackageGetAttrTypesOperationCompleted(object arg) {
            if ((this.PackageGetAttrTypesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PackageGetAttrTypesCompleted(this, new PackageGetAttrTypesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}

#pragma warning restore 1591
