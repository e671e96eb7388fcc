namespace RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService {
    using System.Diagnostics;
    using System.Web.Services;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="StudioServiceWebServiceSoap", Namespace="http://ice.raltador.de/studio/7.2")]
    public partial class StudioServiceWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        private void OnObjectUpdateOperationCompleted(object arg) {
            if ((this.ObjectUpdateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjectUpdateCompleted(this, new ObjectUpdateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjTypeAddSupertype", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjTypeAddSupertype(string AuthTicket, string Id, string SupertypeId, out string AuthTicketUpdate) {
            object[] results = this.Invoke("ObjTypeAddSupertype", new object[] {
                        AuthTicket,
                        Id,
                        SupertypeId});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginObjTypeAddSupertype(string AuthTicket, string Id, string SupertypeId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjTypeAddSupertype", new object[] {
                        AuthTicket,
                        Id,
                        SupertypeId}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndObjTypeAddSupertype(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void ObjTypeAddSupertypeAsync(string AuthTicket, string Id, string SupertypeId) {
            this.ObjTypeAddSupertypeAsync(AuthTicket, Id, SupertypeId, null);
        }
        
        /// <remarks/>
        public void ObjTypeAddSupertypeAsync(string AuthTicket, string Id, string SupertypeId, object userState) {
            if ((this.ObjTypeAddSupertypeOperationCompleted == null)) {
                this.ObjTypeAddSupertypeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjTypeAddSupertypeOperationCompleted);
            }
            this.InvokeAsync("ObjTypeAddSupertype", new object[] {
                        AuthTicket,
                        Id,
                        SupertypeId}, this.ObjTypeAddSupertypeOperationCompleted, userState);
        }
        
        private void OnObjTypeAddSupertypeOperationCompleted(object arg) {
            if ((this.ObjTypeAddSupertypeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjTypeAddSupertypeCompleted(this, new ObjTypeAddSupertypeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjTypeCreate", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjTypeCreate(string AuthTicket, string Name, string DisplayName, string Description, bool Abstract, bool Bulk, string PackageId, out ObjTypeInfo ObjTypeInfo, out string AuthTicketUpdate) {
            object[] results = this.Invoke("ObjTypeCreate", new object[] {
                        AuthTicket,
                        Name,
                        DisplayName,
                        Description,
                        Abstract,
                        Bulk,
                        PackageId});
            ObjTypeInfo = ((ObjTypeInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginObjTypeCreate(string AuthTicket, string Name, string DisplayName, string Description, bool Abstract, bool Bulk, string PackageId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjTypeCreate", new object[] {
                        AuthTicket,
                        Name,
                        DisplayName,
                        Description,
                        Abstract,
                        Bulk,
                        PackageId}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndObjTypeCreate(System.IAsyncResult asyncResult, out ObjTypeInfo ObjTypeInfo, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            ObjTypeInfo = ((ObjTypeInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void ObjTypeCreateAsync(string AuthTicket, string Name, string DisplayName, string Description, bool Abstract, bool Bulk, string PackageId) {
            this.ObjTypeCreateAsync(AuthTicket, Name, DisplayName, Description, Abstract, Bulk, PackageId, null);
        }
        
        /// <remarks/>
        public void ObjTypeCreateAsync(string AuthTicket, string Name, string DisplayName, string Description, bool Abstract, bool Bulk, string PackageId, object userState) {
            if ((this.ObjTypeCreateOperationCompleted == null)) {
                this.ObjTypeCreateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjTypeCreateOperationCompleted);
            }
            this.InvokeAsync("ObjTypeCreate", new object[] {
                        AuthTicket,
                        Name,
                        DisplayName,
                        Description,
                        Abstract,
                        Bulk,
                        PackageId}, this.ObjTypeCreateOperationCompleted, userState);
        }
        
        private void OnObjTypeCreateOperationCompleted(object arg) {
            if ((this.ObjTypeCreateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjTypeCreateCompleted(this, new ObjTypeCreateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjTypeCreateAttrDef", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjTypeCreateAttrDef(string AuthTicket, string Id, string AttrDefName, string AttrDefDisplayName, string AttrDefDescription, AttrStorageType AttrDefStorageType, string AttrTypeId, out string AttrDefId, out string AuthTicketUpdate) {
            object[] results = this.Invoke("ObjTypeCreateAttrDef", new object[] {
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
        
        /// <remarks/>
        public System.IAsyncResult BeginObjTypeCreateAttrDef(string AuthTicket, string Id, string AttrDefName, string AttrDefDisplayName, string AttrDefDescription, AttrStorageType AttrDefStorageType, string AttrTypeId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjTypeCreateAttrDef", new object[] {
                        AuthTicket,
                        Id,
                        AttrDefName,
                        AttrDefDisplayName,
                        AttrDefDescription,
                        AttrDefStorageType,
                        AttrTypeId}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndObjTypeCreateAttrDef(System.IAsyncResult asyncResult, out string AttrDefId, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AttrDefId = ((string)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void ObjTypeCreateAttrDefAsync(string AuthTicket, string Id, string AttrDefName, string AttrDefDisplayName, string AttrDefDescription, AttrStorageType AttrDefStorageType, string AttrTypeId) {
            this.ObjTypeCreateAttrDefAsync(AuthTicket, Id, AttrDefName, AttrDefDisplayName, AttrDefDescription, AttrDefStorageType, AttrTypeId, null);
        }
        
        /// <remarks/>
        public void ObjTypeCreateAttrDefAsync(string AuthTicket, string Id, string AttrDefName, string AttrDefDisplayName, string AttrDefDescription, AttrStorageType AttrDefStorageType, string AttrTypeId, object userState) {
            if ((this.ObjTypeCreateAttrDefOperationCompleted == null)) {
                this.ObjTypeCreateAttrDefOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjTypeCreateAttrDefOperationCompleted);
            }
            this.InvokeAsync("ObjTypeCreateAttrDef", new object[] {
                        AuthTicket,
                        Id,
                        AttrDefName,
                        AttrDefDisplayName,
                        AttrDefDescription,
                        AttrDefStorageType,
                        AttrTypeId}, this.ObjTypeCreateAttrDefOperationCompleted, userState);
        }
        
        private void OnObjTypeCreateAttrDefOperationCompleted(object arg) {
            if ((this.ObjTypeCreateAttrDefCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjTypeCreateAttrDefCompleted(this, new ObjTypeCreateAttrDefCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjTypeDestroy", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjTypeDestroy(string AuthTicket, string Id, out string AuthTicketUpdate) {
            object[] results = this.Invoke("ObjTypeDestroy", new object[] {
                        AuthTicket,
                        Id});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginObjTypeDestroy(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjTypeDestroy", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndObjTypeDestroy(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void ObjTypeDestroyAsync(string AuthTicket, string Id) {
            this.ObjTypeDestroyAsync(AuthTicket, Id, null);
        }
        
        /// <remarks/>
        public void ObjTypeDestroyAsync(string AuthTicket, string Id, object userState) {
            if ((this.ObjTypeDestroyOperationCompleted == null)) {
                this.ObjTypeDestroyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjTypeDestroyOperationCompleted);
            }
            this.InvokeAsync("ObjTypeDestroy", new object[] {
                        AuthTicket,
                        Id}, this.ObjTypeDestroyOperationCompleted, userState);
        }
        
        private void OnObjTypeDestroyOperationCompleted(object arg) {
            if ((this.ObjTypeDestroyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjTypeDestroyCompleted(this, new ObjTypeDestroyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjTypeGetConnectableObjTypes", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjTypeGetConnectableObjTypes(string AuthTicket, string Id, RelDirection RelDirection, [System.Xml.Serialization.XmlElementAttribute("RelTypeList")] out RelTypeInfo[] RelTypeList, out string AuthTicketUpdate) {
            object[] results = this.Invoke("ObjTypeGetConnectableObjTypes", new object[] {
                        AuthTicket,
                        Id,
                        RelDirection});
            RelTypeList = ((RelTypeInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginObjTypeGetConnectableObjTypes(string AuthTicket, string Id, RelDirection RelDirection, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjTypeGetConnectableObjTypes", new object[] {
                        AuthTicket,
                        Id,
                        RelDirection}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndObjTypeGetConnectableObjTypes(System.IAsyncResult asyncResult, out RelTypeInfo[] RelTypeList, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            RelTypeList = ((RelTypeInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void ObjTypeGetConnectableObjTypesAsync(string AuthTicket, string Id, RelDirection RelDirection) {
            this.ObjTypeGetConnectableObjTypesAsync(AuthTicket, Id, RelDirection, null);
        }
        
        /// <remarks/>
        public void ObjTypeGetConnectableObjTypesAsync(string AuthTicket, string Id, RelDirection RelDirection, object userState) {
            if ((this.ObjTypeGetConnectableObjTypesOperationCompleted == null)) {
                this.ObjTypeGetConnectableObjTypesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjTypeGetConnectableObjTypesOperationCompleted);
            }
            this.InvokeAsync("ObjTypeGetConnectableObjTypes", new object[] {
                        AuthTicket,
                        Id,
                        RelDirection}, this.ObjTypeGetConnectableObjTypesOperationCompleted, userState);
        }
        
        private void OnObjTypeGetConnectableObjTypesOperationCompleted(object arg) {
            if ((this.ObjTypeGetConnectableObjTypesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjTypeGetConnectableObjTypesCompleted(this, new ObjTypeGetConnectableObjTypesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjTypeGetDetails", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjTypeGetDetails(string AuthTicket, string Id, bool Inherited, out ObjTypeInfo ObjTypeInfo, [System.Xml.Serialization.XmlElementAttribute("SupertypesList")] out ObjTypeInfo[] SupertypesList, [System.Xml.Serialization.XmlElementAttribute("SubtypesList")] out ObjTypeInfo[] SubtypesList, [System.Xml.Serialization.XmlElementAttribute("AttrDefList")] out AttrDefInfo[] AttrDefList, out string AuthTicketUpdate) {
            object[] results = this.Invoke("ObjTypeGetDetails", new object[] {
                        AuthTicket,
                        Id,
                        Inherited});
            ObjTypeInfo = ((ObjTypeInfo)(results[1]));
            SupertypesList = ((ObjTypeInfo[])(results[2]));
            SubtypesList = ((ObjTypeInfo[])(results[3]));
            AttrDefList = ((AttrDefInfo[])(results[4]));
            AuthTicketUpdate = ((string)(results[5]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginObjTypeGetDetails(string AuthTicket, string Id, bool Inherited, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjTypeGetDetails", new object[] {
                        AuthTicket,
                        Id,
                        Inherited}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndObjTypeGetDetails(System.IAsyncResult asyncResult, out ObjTypeInfo ObjTypeInfo, out ObjTypeInfo[] SupertypesList, out ObjTypeInfo[] SubtypesList, out AttrDefInfo[] AttrDefList, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            ObjTypeInfo = ((ObjTypeInfo)(results[1]));
            SupertypesList = ((ObjTypeInfo[])(results[2]));
            SubtypesList = ((ObjTypeInfo[])(results[3]));
            AttrDefList = ((AttrDefInfo[])(results[4]));
            AuthTicketUpdate = ((string)(results[5]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void ObjTypeGetDetailsAsync(string AuthTicket, string Id, bool Inherited) {
            this.ObjTypeGetDetailsAsync(AuthTicket, Id, Inherited, null);
        }
        
        /// <remarks/>
        public void ObjTypeGetDetailsAsync(string AuthTicket, string Id, bool Inherited, object userState) {
            if ((this.ObjTypeGetDetailsOperationCompleted == null)) {
                this.ObjTypeGetDetailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjTypeGetDetailsOperationCompleted);
            }
            this.InvokeAsync("ObjTypeGetDetails", new object[] {
                        AuthTicket,
                        Id,
                        Inherited}, this.ObjTypeGetDetailsOperationCompleted, userState);
        }
        
        private void OnObjTypeGetDetailsOperationCompleted(object arg) {
            if ((this.ObjTypeGetDetailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjTypeGetDetailsCompleted(this, new ObjTypeGetDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjTypeGetExtended", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjTypeGetExtended(string AuthTicket, string Id, out bool Extended, out string AuthTicketUpdate) {
            object[] results = this.Invoke("ObjTypeGetExtended", new object[] {
                        AuthTicket,
                        Id});
            Extended = ((bool)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginObjTypeGetExtended(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjTypeGetExtended", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndObjTypeGetExtended(System.IAsyncResult asyncResult, out bool Extended, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            Extended = ((bool)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void ObjTypeGetExtendedAsync(string AuthTicket, string Id) {
            this.ObjTypeGetExtendedAsync(AuthTicket, Id, null);
        }
        
        /// <remarks/>
        public void ObjTypeGetExtendedAsync(string AuthTicket, string Id, object userState) {
            if ((this.ObjTypeGetExtendedOperationCompleted == null)) {
                this.ObjTypeGetExtendedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjTypeGetExtendedOperationCompleted);
            }
            this.InvokeAsync("ObjTypeGetExtended", new object[] {
                        AuthTicket,
                        Id}, this.ObjTypeGetExtendedOperationCompleted, userState);
        }
        
        private void OnObjTypeGetExtendedOperationCompleted(object arg) {
            if ((this.ObjTypeGetExtendedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjTypeGetExtendedCompleted(this, new ObjTypeGetExtendedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjTypeGetInfo", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjTypeGetInfo(string AuthTicket, string Id, out ObjTypeInfo ObjTypeInfo, out string AuthTicketUpdate) {
            object[] results = this.Invoke("ObjTypeGetInfo", new object[] {
                        AuthTicket,
                        Id});
            ObjTypeInfo = ((ObjTypeInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginObjTypeGetInfo(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjTypeGetInfo", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndObjTypeGetInfo(System.IAsyncResult asyncResult, out ObjTypeInfo ObjTypeInfo, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            ObjTypeInfo = ((ObjTypeInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void ObjTypeGetInfoAsync(string AuthTicket, string Id) {
            this.ObjTypeGetInfoAsync(AuthTicket, Id, null);
        }
        
        /// <remarks/>
        public void ObjTypeGetInfoAsync(string AuthTicket, string Id, object userState) {
            if ((this.ObjTypeGetInfoOperationCompleted == null)) {
                this.ObjTypeGetInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjTypeGetInfoOperationCompleted);
            }
            this.InvokeAsync("ObjTypeGetInfo", new object[] {
                        AuthTicket,
                        Id}, this.ObjTypeGetInfoOperationCompleted, userState);
        }
        
        private void OnObjTypeGetInfoOperationCompleted(object arg) {
            if ((this.ObjTypeGetInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjTypeGetInfoCompleted(this, new ObjTypeGetInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjTypeGetInfoByName", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjTypeGetInfoByName(string AuthTicket, string Name, out ObjTypeInfo ObjTypeInfo, out string AuthTicketUpdate) {
            object[] results = this.Invoke("ObjTypeGetInfoByName", new object[] {
                        AuthTicket,
                        Name});
            ObjTypeInfo = ((ObjTypeInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginObjTypeGetInfoByName(string AuthTicket, string Name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjTypeGetInfoByName", new object[] {
                        AuthTicket,
                        Name}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndObjTypeGetInfoByName(System.IAsyncResult asyncResult, out ObjTypeInfo ObjTypeInfo, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            ObjTypeInfo = ((ObjTypeInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void ObjTypeGetInfoByNameAsync(string AuthTicket, string Name) {
            this.ObjTypeGetInfoByNameAsync(AuthTicket, Name, null);
        }
        
        /// <remarks/>
        public void ObjTypeGetInfoByNameAsync(string AuthTicket, string Name, object userState) {
            if ((this.ObjTypeGetInfoByNameOperationCompleted == null)) {
                this.ObjTypeGetInfoByNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjTypeGetInfoByNameOperationCompleted);
            }
            this.InvokeAsync("ObjTypeGetInfoByName", new object[] {
                        AuthTicket,
                        Name}, this.ObjTypeGetInfoByNameOperationCompleted, userState);
        }
        
        private void OnObjTypeGetInfoByNameOperationCompleted(object arg) {
            if ((this.ObjTypeGetInfoByNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjTypeGetInfoByNameCompleted(this, new ObjTypeGetInfoByNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjTypeGetRoles", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjTypeGetRoles(string AuthTicket, string Id, RelDirection RelDirection, bool Inherited, [System.Xml.Serialization.XmlElementAttribute("RelTypeList")] out RelTypeInfo[] RelTypeList, out string AuthTicketUpdate) {
            object[] results = this.Invoke("ObjTypeGetRoles", new object[] {
                        AuthTicket,
                        Id,
                        RelDirection,
                        Inherited});
            RelTypeList = ((RelTypeInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginObjTypeGetRoles(string AuthTicket, string Id, RelDirection RelDirection, bool Inherited, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjTypeGetRoles", new object[] {
                        AuthTicket,
                        Id,
                        RelDirection,
                        Inherited}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndObjTypeGetRoles(System.IAsyncResult asyncResult, out RelTypeInfo[] RelTypeList, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            RelTypeList = ((RelTypeInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void ObjTypeGetRolesAsync(string AuthTicket, string Id, RelDirection RelDirection, bool Inherited) {
            this.ObjTypeGetRolesAsync(AuthTicket, Id, RelDirection, Inherited, null);
        }
        
        /// <remarks/>
        public void ObjTypeGetRolesAsync(string AuthTicket, string Id, RelDirection RelDirection, bool Inherited, object userState) {
            if ((this.ObjTypeGetRolesOperationCompleted == null)) {
                this.ObjTypeGetRolesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjTypeGetRolesOperationCompleted);
            }
            this.InvokeAsync("ObjTypeGetRoles", new object[] {
                        AuthTicket,
                        Id,
                        RelDirection,
                        Inherited}, this.ObjTypeGetRolesOperationCompleted, userState);
        }
        
        private void OnObjTypeGetRolesOperationCompleted(object arg) {
            if ((this.ObjTypeGetRolesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObjTypeGetRolesCompleted(this, new ObjTypeGetRolesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/ObjTypeMoveAttrDef", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ObjTypeMoveAttrDef(string AuthTicket, string AttrDefId, string TargetObjTypeId, out string AuthTicketUpdate) {
            object[] results = this.Invoke("ObjTypeMoveAttrDef", new object[] {
                        AuthTicket,
                        AttrDefId,
                        TargetObjTypeId});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginObjTypeMoveAttrDef(string AuthTicket, string AttrDefId, string TargetObjTypeId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ObjTypeMoveAttrDef", new object[] {
                        AuthTicket,
                        AttrDefId,
                        TargetObjTypeId}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndObjTypeMoveAttrDef(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void ObjTypeMoveAttrDefAsync(string AuthTicket, string AttrDefId, string TargetObjTypeId) {
            this.ObjTypeMoveAttrDefAsync(AuthTicket, AttrDefId, TargetObjTypeId, null);
        }
        
        /// <remarks/>
        public void ObjTypeMoveAttrDefAsync(string AuthTicket, string AttrDefId, string TargetObjTypeId, object userState) {
            if ((this.ObjTypeMoveAttrDefOperationCompleted == null)) {
                this.ObjTypeMoveAttrDefOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObjTypeMoveAttrDefOperationCompleted);
            }
            this.InvokeAsync("ObjTypeMoveAttrDef", new object[] {
                        AuthTicket,
                        AttrDefId,
                        TargetObjTypeId}, this.ObjTypeMoveAttrDefOperationCompleted, userState);
        }
    }
}
