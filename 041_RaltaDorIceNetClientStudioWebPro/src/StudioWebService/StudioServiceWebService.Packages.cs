namespace RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="StudioServiceWebServiceSoap", Namespace="http://ice.raltador.de/studio/7.2")]
    public partial class StudioServiceWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback PackageGetDependenciesOperationCompleted;
        
        private System.Threading.SendOrPostCallback PackageGetDependentPackagesOperationCompleted;
        
        private System.Threading.SendOrPostCallback PackageGetInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback PackageGetInfoByNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback PackageGetListOperationCompleted;
        
        private System.Threading.SendOrPostCallback PackageGetObjTypesOperationCompleted;
        
        private System.Threading.SendOrPostCallback PackageGetRelTypesOperationCompleted;
        
        private System.Threading.SendOrPostCallback PackageImportXmlOperationCompleted;
        
        private System.Threading.SendOrPostCallback PackageIsDependentOnPackageOperationCompleted;
        
        private System.Threading.SendOrPostCallback PackagePreviewUpdateStepOperationCompleted;
        
        public event NumberRangeDeleteCompletedEventHandler NumberRangeDeleteCompleted;
        
        public event NumberRangeGetInfoCompletedEventHandler NumberRangeGetInfoCompleted;
        
        public event NumberRangeGetListCompletedEventHandler NumberRangeGetListCompleted;
        
        public event NumberRangeGetNextValueBlockCompletedEventHandler NumberRangeGetNextValueBlockCompleted;
        
        public event NumberRangeGetNextValuePreviewsCompletedEventHandler NumberRangeGetNextValuePreviewsCompleted;
        
        public event NumberRangeResetCompletedEventHandler NumberRangeResetCompleted;
        
        public event NumberRangeUpdateCompletedEventHandler NumberRangeUpdateCompleted;
        
        public event ObjAttrDefGetIndexedCompletedEventHandler ObjAttrDefGetIndexedCompleted;
        
        public event ObjAttrDefSetIndexedCompletedEventHandler ObjAttrDefSetIndexedCompleted;
        
        public event ObjectChangeObjTypeCompletedEventHandler ObjectChangeObjTypeCompleted;
        
        public event ObjectCreateCompletedEventHandler ObjectCreateCompleted;
        
        public event ObjectCreateKeyCompletedEventHandler ObjectCreateKeyCompleted;
        
        public event ObjectDeleteKeyCompletedEventHandler ObjectDeleteKeyCompleted;
        
        public event ObjectDestroyCompletedEventHandler ObjectDestroyCompleted;
        
        public event ObjectExportDataXmlCompletedEventHandler ObjectExportDataXmlCompleted;
        
        public event ObjectGetDetailsCompletedEventHandler ObjectGetDetailsCompleted;
        
        public event ObjectGetInfoCompletedEventHandler ObjectGetInfoCompleted;
        
        public event ObjectGetInfoByKeyCompletedEventHandler ObjectGetInfoByKeyCompleted;
        
        public event ObjectGetKeyListCompletedEventHandler ObjectGetKeyListCompleted;
        
        public event ObjectGetLockCompletedEventHandler ObjectGetLockCompleted;
        
        public event ObjectGetRelationshipsCompletedEventHandler ObjectGetRelationshipsCompleted;
        
        public event ObjectGetTableAttrValuesCompletedEventHandler ObjectGetTableAttrValuesCompleted;
        
        public event ObjectLockCompletedEventHandler ObjectLockCompleted;
        
        public event ObjectMoveToCompletedEventHandler ObjectMoveToCompleted;
        
        public event ObjectOrderRelationshipsCompletedEventHandler ObjectOrderRelationshipsCompleted;
        
        public event ObjectSetAttrValuesCompletedEventHandler ObjectSetAttrValuesCompleted;
        
        public event ObjectSetTableAttrValuesCompletedEventHandler ObjectSetTableAttrValuesCompleted;
        
        public event ObjectUnLockCompletedEventHandler ObjectUnLockCompleted;
        
        public event ObjectUpdateCompletedEventHandler ObjectUpdateCompleted;
        
        public event ObjTypeAddSupertypeCompletedEventHandler ObjTypeAddSupertypeCompleted;
        
        public event ObjTypeCreateCompletedEventHandler ObjTypeCreateCompleted;
        
        public event ObjTypeCreateAttrDefCompletedEventHandler ObjTypeCreateAttrDefCompleted;
        
        public event ObjTypeDestroyCompletedEventHandler ObjTypeDestroyCompleted;
        
        public event ObjTypeGetConnectableObjTypesCompletedEventHandler ObjTypeGetConnectableObjTypesCompleted;
        
        public event ObjTypeGetDetailsCompletedEventHandler ObjTypeGetDetailsCompleted;
        
        public event ObjTypeGetExtendedCompletedEventHandler ObjTypeGetExtendedCompleted;
        
        public event ObjTypeGetInfoCompletedEventHandler ObjTypeGetInfoCompleted;
        
        public event ObjTypeGetInfoByNameCompletedEventHandler ObjTypeGetInfoByNameCompleted;
        
        public event ObjTypeGetRolesCompletedEventHandler ObjTypeGetRolesCompleted;
        
        public event ObjTypeMoveAttrDefCompletedEventHandler ObjTypeMoveAttrDefCompleted;
        
        public event ObjTypeMoveToCompletedEventHandler ObjTypeMoveToCompleted;
        
        public event ObjTypeRemoveAttrDefCompletedEventHandler ObjTypeRemoveAttrDefCompleted;
        
        public event ObjTypeRemoveSupertypeCompletedEventHandler ObjTypeRemoveSupertypeCompleted;
        
        public event ObjTypeSetAttrDefIndicesCompletedEventHandler ObjTypeSetAttrDefIndicesCompleted;
        
        public event ObjTypeSetExtendedCompletedEventHandler ObjTypeSetExtendedCompleted;
        
        public event ObjTypeUpdateCompletedEventHandler ObjTypeUpdateCompleted;
        
        public event ObjTypeUpdateAttrDefCompletedEventHandler ObjTypeUpdateAttrDefCompleted;
        
        public event PackageAddDependencyCompletedEventHandler PackageAddDependencyCompleted;
        
        public event PackageCreateCompletedEventHandler PackageCreateCompleted;
        
        public event PackageDestroyCompletedEventHandler PackageDestroyCompleted;
        
        public event PackageExportXmlCompletedEventHandler PackageExportXmlCompleted;
        
        public event PackageGetAttrTypesCompletedEventHandler PackageGetAttrTypesCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PackageGetDependencies", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PackageGetDependencies(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute("Dependencies")] out PackageInfo[] Dependencies, out string AuthTicketUpdate) {
            object[] results = this.Invoke("PackageGetDependencies", new object[] {
                        AuthTicket,
                        Id});
            Dependencies = ((PackageInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginPackageGetDependencies(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PackageGetDependencies", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }

        public ServiceResult EndPackageGetDependencies(System.IAsyncResult asyncResult, out PackageInfo[] Dependencies, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            Dependencies = ((PackageInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void PackageGetDependenciesAsync(string AuthTicket, string Id) {
            this.PackageGetDependenciesAsync(AuthTicket, Id, null);
        }
        
        /// <remarks/>
        public void PackageGetDependenciesAsync(string AuthTicket, string Id, object userState) {
            if ((this.PackageGetDependenciesOperationCompleted == null)) {
                this.PackageGetDependenciesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPackageGetDependenciesOperationCompleted);
            }
            this.InvokeAsync("PackageGetDependencies", new object[] {
                        AuthTicket,
                        Id}, this.PackageGetDependenciesOperationCompleted, userState);
        }
        
        private void OnPackageGetDependenciesOperationCompleted(object arg) {
            if ((this.PackageGetDependenciesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PackageGetDependenciesCompleted(this, new PackageGetDependenciesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PackageGetDependentPackages", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PackageGetDependentPackages(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute("DependentPackages")] out PackageInfo[] DependentPackages, out string AuthTicketUpdate) {
            object[] results = this.Invoke("PackageGetDependentPackages", new object[] {
                        AuthTicket,
                        Id});
            DependentPackages = ((PackageInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPackageGetDependentPackages(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PackageGetDependentPackages", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndPackageGetDependentPackages(System.IAsyncResult asyncResult, out PackageInfo[] DependentPackages, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            DependentPackages = ((PackageInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void PackageGetDependentPackagesAsync(string AuthTicket, string Id) {
            this.PackageGetDependentPackagesAsync(AuthTicket, Id, null);
        }
        
        /// <remarks/>
        public void PackageGetDependentPackagesAsync(string AuthTicket, string Id, object userState) {
            if ((this.PackageGetDependentPackagesOperationCompleted == null)) {
                this.PackageGetDependentPackagesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPackageGetDependentPackagesOperationCompleted);
            }
            this.InvokeAsync("PackageGetDependentPackages", new object[] {
                        AuthTicket,
                        Id}, this.PackageGetDependentPackagesOperationCompleted, userState);
        }
        
        private void OnPackageGetDependentPackagesOperationCompleted(object arg) {
            if ((this.PackageGetDependentPackagesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PackageGetDependentPackagesCompleted(this, new PackageGetDependentPackagesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PackageGetInfo", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PackageGetInfo(string AuthTicket, string Id, out PackageInfo PackageInfo, out string AuthTicketUpdate) {
            object[] results = this.Invoke("PackageGetInfo", new object[] {
                        AuthTicket,
                        Id});
            PackageInfo = ((PackageInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPackageGetInfo(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PackageGetInfo", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndPackageGetInfo(System.IAsyncResult asyncResult, out PackageInfo PackageInfo, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            PackageInfo = ((PackageInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void PackageGetInfoAsync(string AuthTicket, string Id) {
            this.PackageGetInfoAsync(AuthTicket, Id, null);
        }
        
        /// <remarks/>
        public void PackageGetInfoAsync(string AuthTicket, string Id, object userState) {
            if ((this.PackageGetInfoOperationCompleted == null)) {
                this.PackageGetInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPackageGetInfoOperationCompleted);
            }
            this.InvokeAsync("PackageGetInfo", new object[] {
                        AuthTicket,
                        Id}, this.PackageGetInfoOperationCompleted, userState);
        }
        
        private void OnPackageGetInfoOperationCompleted(object arg) {
            if ((this.PackageGetInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PackageGetInfoCompleted(this, new PackageGetInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PackageGetInfoByName", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PackageGetInfoByName(string AuthTicket, string Name, out PackageInfo PackageInfo, out string AuthTicketUpdate) {
            object[] results = this.Invoke("PackageGetInfoByName", new object[] {
                        AuthTicket,
                        Name});
            PackageInfo = ((PackageInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPackageGetInfoByName(string AuthTicket, string Name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PackageGetInfoByName", new object[] {
                        AuthTicket,
                        Name}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndPackageGetInfoByName(System.IAsyncResult asyncResult, out PackageInfo PackageInfo, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            PackageInfo = ((PackageInfo)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void PackageGetInfoByNameAsync(string AuthTicket, string Name) {
            this.PackageGetInfoByNameAsync(AuthTicket, Name, null);
        }
        
        /// <remarks/>
        public void PackageGetInfoByNameAsync(string AuthTicket, string Name, object userState) {
            if ((this.PackageGetInfoByNameOperationCompleted == null)) {
                this.PackageGetInfoByNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPackageGetInfoByNameOperationCompleted);
            }
            this.InvokeAsync("PackageGetInfoByName", new object[] {
                        AuthTicket,
                        Name}, this.PackageGetInfoByNameOperationCompleted, userState);
        }
        
        private void OnPackageGetInfoByNameOperationCompleted(object arg) {
            if ((this.PackageGetInfoByNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PackageGetInfoByNameCompleted(this, new PackageGetInfoByNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PackageGetList", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PackageGetList(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute("PackageList")] out PackageInfo[] PackageList, out string AuthTicketUpdate) {
            object[] results = this.Invoke("PackageGetList", new object[] {
                        AuthTicket});
            PackageList = ((PackageInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPackageGetList(string AuthTicket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PackageGetList", new object[] {
                        AuthTicket}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndPackageGetList(System.IAsyncResult asyncResult, out PackageInfo[] PackageList, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            PackageList = ((PackageInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void PackageGetListAsync(string AuthTicket) {
            this.PackageGetListAsync(AuthTicket, null);
        }
        
        /// <remarks/>
        public void PackageGetListAsync(string AuthTicket, object userState) {
            if ((this.PackageGetListOperationCompleted == null)) {
                this.PackageGetListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPackageGetListOperationCompleted);
            }
            this.InvokeAsync("PackageGetList", new object[] {
                        AuthTicket}, this.PackageGetListOperationCompleted, userState);
        }
        
        private void OnPackageGetListOperationCompleted(object arg) {
            if ((this.PackageGetListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PackageGetListCompleted(this, new PackageGetListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PackageGetObjTypes", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PackageGetObjTypes(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute("ObjTypeList")] out ObjTypeInfo[] ObjTypeList, out string AuthTicketUpdate) {
            object[] results = this.Invoke("PackageGetObjTypes", new object[] {
                        AuthTicket,
                        Id});
            ObjTypeList = ((ObjTypeInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPackageGetObjTypes(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PackageGetObjTypes", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndPackageGetObjTypes(System.IAsyncResult asyncResult, out ObjTypeInfo[] ObjTypeList, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            ObjTypeList = ((ObjTypeInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void PackageGetObjTypesAsync(string AuthTicket, string Id) {
            this.PackageGetObjTypesAsync(AuthTicket, Id, null);
        }
        
        /// <remarks/>
        public void PackageGetObjTypesAsync(string AuthTicket, string Id, object userState) {
            if ((this.PackageGetObjTypesOperationCompleted == null)) {
                this.PackageGetObjTypesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPackageGetObjTypesOperationCompleted);
            }
            this.InvokeAsync("PackageGetObjTypes", new object[] {
                        AuthTicket,
                        Id}, this.PackageGetObjTypesOperationCompleted, userState);
        }
        
        private void OnPackageGetObjTypesOperationCompleted(object arg) {
            if ((this.PackageGetObjTypesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PackageGetObjTypesCompleted(this, new PackageGetObjTypesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PackageGetRelTypes", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PackageGetRelTypes(string AuthTicket, string Id, [System.Xml.Serialization.XmlElementAttribute("RelTypeList")] out RelTypeInfo[] RelTypeList, out string AuthTicketUpdate) {
            object[] results = this.Invoke("PackageGetRelTypes", new object[] {
                        AuthTicket,
                        Id});
            RelTypeList = ((RelTypeInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPackageGetRelTypes(string AuthTicket, string Id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PackageGetRelTypes", new object[] {
                        AuthTicket,
                        Id}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndPackageGetRelTypes(System.IAsyncResult asyncResult, out RelTypeInfo[] RelTypeList, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            RelTypeList = ((RelTypeInfo[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void PackageGetRelTypesAsync(string AuthTicket, string Id) {
            this.PackageGetRelTypesAsync(AuthTicket, Id, null);
        }
        
        /// <remarks/>
        public void PackageGetRelTypesAsync(string AuthTicket, string Id, object userState) {
            if ((this.PackageGetRelTypesOperationCompleted == null)) {
                this.PackageGetRelTypesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPackageGetRelTypesOperationCompleted);
            }
            this.InvokeAsync("PackageGetRelTypes", new object[] {
                        AuthTicket,
                        Id}, this.PackageGetRelTypesOperationCompleted, userState);
        }
        
        private void OnPackageGetRelTypesOperationCompleted(object arg) {
            if ((this.PackageGetRelTypesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PackageGetRelTypesCompleted(this, new PackageGetRelTypesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PackageImportXml", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PackageImportXml(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] XmlContent, bool UpdatePackage, bool UseAnalysis, bool AllowMainTypeTravel, bool AllowAttributeTravel, out string AuthTicketUpdate) {
            object[] results = this.Invoke("PackageImportXml", new object[] {
                        AuthTicket,
                        XmlContent,
                        UpdatePackage,
                        UseAnalysis,
                        AllowMainTypeTravel,
                        AllowAttributeTravel});
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPackageImportXml(string AuthTicket, byte[] XmlContent, bool UpdatePackage, bool UseAnalysis, bool AllowMainTypeTravel, bool AllowAttributeTravel, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PackageImportXml", new object[] {
                        AuthTicket,
                        XmlContent,
                        UpdatePackage,
                        UseAnalysis,
                        AllowMainTypeTravel,
                        AllowAttributeTravel}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndPackageImportXml(System.IAsyncResult asyncResult, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            AuthTicketUpdate = ((string)(results[1]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void PackageImportXmlAsync(string AuthTicket, byte[] XmlContent, bool UpdatePackage, bool UseAnalysis, bool AllowMainTypeTravel, bool AllowAttributeTravel) {
            this.PackageImportXmlAsync(AuthTicket, XmlContent, UpdatePackage, UseAnalysis, AllowMainTypeTravel, AllowAttributeTravel, null);
        }
        
        /// <remarks/>
        public void PackageImportXmlAsync(string AuthTicket, byte[] XmlContent, bool UpdatePackage, bool UseAnalysis, bool AllowMainTypeTravel, bool AllowAttributeTravel, object userState) {
            if ((this.PackageImportXmlOperationCompleted == null)) {
                this.PackageImportXmlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPackageImportXmlOperationCompleted);
            }
            this.InvokeAsync("PackageImportXml", new object[] {
                        AuthTicket,
                        XmlContent,
                        UpdatePackage,
                        UseAnalysis,
                        AllowMainTypeTravel,
                        AllowAttributeTravel}, this.PackageImportXmlOperationCompleted, userState);
        }
        
        private void OnPackageImportXmlOperationCompleted(object arg) {
            if ((this.PackageImportXmlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PackageImportXmlCompleted(this, new PackageImportXmlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PackageIsDependentOnPackage", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PackageIsDependentOnPackage(string AuthTicket, string Id, string Dependency, out bool IsDependent, out string AuthTicketUpdate) {
            object[] results = this.Invoke("PackageIsDependentOnPackage", new object[] {
                        AuthTicket,
                        Id,
                        Dependency});
            IsDependent = ((bool)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPackageIsDependentOnPackage(string AuthTicket, string Id, string Dependency, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PackageIsDependentOnPackage", new object[] {
                        AuthTicket,
                        Id,
                        Dependency}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndPackageIsDependentOnPackage(System.IAsyncResult asyncResult, out bool IsDependent, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            IsDependent = ((bool)(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void PackageIsDependentOnPackageAsync(string AuthTicket, string Id, string Dependency) {
            this.PackageIsDependentOnPackageAsync(AuthTicket, Id, Dependency, null);
        }
        
        /// <remarks/>
        public void PackageIsDependentOnPackageAsync(string AuthTicket, string Id, string Dependency, object userState) {
            if ((this.PackageIsDependentOnPackageOperationCompleted == null)) {
                this.PackageIsDependentOnPackageOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPackageIsDependentOnPackageOperationCompleted);
            }
            this.InvokeAsync("PackageIsDependentOnPackage", new object[] {
                        AuthTicket,
                        Id,
                        Dependency}, this.PackageIsDependentOnPackageOperationCompleted, userState);
        }
        
        private void OnPackageIsDependentOnPackageOperationCompleted(object arg) {
            if ((this.PackageIsDependentOnPackageCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PackageIsDependentOnPackageCompleted(this, new PackageIsDependentOnPackageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ice.raltador.de/studio/7.2/PackagePreviewUpdateStep", RequestNamespace="http://ice.raltador.de/studio/7.2", ResponseNamespace="http://ice.raltador.de/studio/7.2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult PackagePreviewUpdateStep(string AuthTicket, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] XmlContent, bool UseAnalysis, bool AllowMainTypeTravel, bool AllowAttributeTravel, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] HtmlReport, out string AuthTicketUpdate) {
            object[] results = this.Invoke("PackagePreviewUpdateStep", new object[] {
                        AuthTicket,
                        XmlContent,
                        UseAnalysis,
                        AllowMainTypeTravel,
                        AllowAttributeTravel});
            HtmlReport = ((byte[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPackagePreviewUpdateStep(string AuthTicket, byte[] XmlContent, bool UseAnalysis, bool AllowMainTypeTravel, bool AllowAttributeTravel, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PackagePreviewUpdateStep", new object[] {
                        AuthTicket,
                        XmlContent,
                        UseAnalysis,
                        AllowMainTypeTravel,
                        AllowAttributeTravel}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndPackagePreviewUpdateStep(System.IAsyncResult asyncResult, out byte[] HtmlReport, out string AuthTicketUpdate) {
            object[] results = this.EndInvoke(asyncResult);
            HtmlReport = ((byte[])(results[1]));
            AuthTicketUpdate = ((string)(results[2]));
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public void PackagePreviewUpdateStepAsync(string AuthTicket, byte[] XmlContent, bool UseAnalysis, bool AllowMainTypeTravel, bool AllowAttributeTravel) {
            this.PackagePreviewUpdateStepAsync(AuthTicket, XmlContent, UseAnalysis, AllowMainTypeTravel, AllowAttributeTravel, null);
        }
        
        /// <remarks/>
        public void PackagePreviewUpdateStepAsync(string AuthTicket, byte[] XmlContent, bool UseAnalysis, bool AllowMainTypeTravel, bool AllowAttributeTravel, object userState) {
            if ((this.PackagePreviewUpdateStepOperationCompleted == null)) {
                this.PackagePreviewUpdateStepOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPackagePreviewUpdateStepOperationCompleted);
            }
            this.InvokeAsync("PackagePreviewUpdateStep", new object[] {
                        AuthTicket,
                        XmlContent,
                        UseAnalysis,
                        AllowMainTypeTravel,
                        AllowAttributeTravel}, this.PackagePreviewUpdateStepOperationCompleted, userState);
        }
    }
}
