namespace RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService {
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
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
        
        private System.Threading.SendOrPostCallback PackagePreviewXmlOperationCompleted;
        
        private System.Threading.SendOrPostCallback PackageRemoveDependencyOperationCompleted;
        
        private System.Threading.SendOrPostCallback PackageUpdateOperationCompleted;
        
        private System.Threading.SendOrPostCallback PartyChangePwdOperationCompleted;
        
        private System.Threading.SendOrPostCallback PartyCreateOperationCompleted;
        
        private System.Threading.SendOrPostCallback PartyDeleteOperationCompleted;
        
        private System.Threading.SendOrPostCallback PartyGetInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback PartyGetInfoByNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback PartyGetListOperationCompleted;
        
        private System.Threading.SendOrPostCallback PartyIncludeOperationCompleted;
        
        private System.Threading.SendOrPostCallback PartyRemoveOperationCompleted;
        
        private System.Threading.SendOrPostCallback PartyUpdateOperationCompleted;
        
        private System.Threading.SendOrPostCallback PingOperationCompleted;
        
        private System.Threading.SendOrPostCallback ProfileCreateOperationCompleted;
        
        private System.Threading.SendOrPostCallback ProfileDestroyOperationCompleted;
        
        private System.Threading.SendOrPostCallback ProfileGetListOperationCompleted;
        
        private System.Threading.SendOrPostCallback ProfileUpdateOperationCompleted;
        
        private System.Threading.SendOrPostCallback QualificationCreateOperationCompleted;
        
        private System.Threading.SendOrPostCallback QualificationDestroyOperationCompleted;
        
        private System.Threading.SendOrPostCallback QualificationGetAssignmentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback QualificationGetListOperationCompleted;
        
        private System.Threading.SendOrPostCallback QualificationRemoveAssignmentOperationCompleted;
        
        private System.Threading.SendOrPostCallback QualificationSetAssignmentOperationCompleted;
        
        private System.Threading.SendOrPostCallback QualificationUpdateOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelationshipCreateOperationCompleted;
        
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
        
        private System.Threading.SendOrPostCallback RelTypeCreateAttrDefOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelTypeDestroyOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelTypeGetAttrDefsOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelTypeGetCompatibleListOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelTypeGetExtendedOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelTypeGetInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelTypeGetInfoByNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelTypeGetListOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelTypeMoveToOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelTypeRemoveAttrDefOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelTypeRemoveObjTypeOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelTypeSetAttrDefIndicesOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelTypeSetExtendedOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelTypeUpdateOperationCompleted;
        
        private System.Threading.SendOrPostCallback RelTypeUpdateAttrDefOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReportCreateOperationCompleted;
        
        private System.Threading.SendOrPostCallback RepositoryGetStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback RepositorySetModeOperationCompleted;
        
        private System.Threading.SendOrPostCallback SearchObjectsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ServiceCopyOperationCompleted;
        
        private System.Threading.SendOrPostCallback ServiceImportDevelopmentModelOperationCompleted;
        
        private System.Threading.SendOrPostCallback ServiceKeepAliveOperationCompleted;
        
        private System.Threading.SendOrPostCallback ServiceMoveOperationCompleted;
        
        private System.Threading.SendOrPostCallback SqlBridgeGenerateViewsOperationCompleted;
        
        private System.Threading.SendOrPostCallback VaultCreateOperationCompleted;
        
        private System.Threading.SendOrPostCallback VaultDeleteOperationCompleted;
        
        private System.Threading.SendOrPostCallback VaultGetFileContentInventoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback VaultGetFileContentInventory2OperationCompleted;
        
        private System.Threading.SendOrPostCallback VaultGetFileContentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback VaultGetInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback VaultGetListOperationCompleted;
        
        private System.Threading.SendOrPostCallback VaultGetParametersOperationCompleted;
        
        private System.Threading.SendOrPostCallback VaultGetProtocolInfoByNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback VaultSetParametersOperationCompleted;
        
        private System.Threading.SendOrPostCallback VaultUpdateOperationCompleted;
        
        private System.Threading.SendOrPostCallback LoginOperationCompleted;
        
        private System.Threading.SendOrPostCallback AttrDefChangeAttrTypeOperationCompleted;
        
        private System.Threading.SendOrPostCallback AttrDefGetInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback AttrTypeAddEnumValueOperationCompleted;
        
        private System.Threading.SendOrPostCallback AttrTypeCreateOperationCompleted;
        
        private System.Threading.SendOrPostCallback AttrTypeDestroyOperationCompleted;
        
        private System.Threading.SendOrPostCallback AttrTypeGetEnumValuesOperationCompleted;
        
        private System.Threading.SendOrPostCallback AttrTypeGetInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback AttrTypeGetInfoByNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback AttrTypeGetListOperationCompleted;
        
        private System.Threading.SendOrPostCallback AttrTypeGetWhereUsedListOperationCompleted;
        
        private System.Threading.SendOrPostCallback AttrTypeMoveToOperationCompleted;
        
        private System.Threading.SendOrPostCallback AttrTypeRemoveEnumValueOperationCompleted;
        
        private System.Threading.SendOrPostCallback AttrTypeSetEnumValueIndicesOperationCompleted;
        
        private System.Threading.SendOrPostCallback AttrTypeUpdateOperationCompleted;
        
        private System.Threading.SendOrPostCallback AuthAddOperationCompleted;
        
        private System.Threading.SendOrPostCallback AuthApplyToSubstructureOperationCompleted;
        
        private System.Threading.SendOrPostCallback AuthGetLevelsOperationCompleted;
        
        private System.Threading.SendOrPostCallback AuthGetListOperationCompleted;
        
        private System.Threading.SendOrPostCallback AuthRemoveOperationCompleted;
        
        private System.Threading.SendOrPostCallback DevelopmentDocumentationGenerateOperationCompleted;
        
        private System.Threading.SendOrPostCallback DevelopmentDocumentationGenerateGetResultOperationCompleted;
        
        private System.Threading.SendOrPostCallback DevelopmentDocumentationGenerateStartOperationCompleted;
        
        private System.Threading.SendOrPostCallback DevelopmentDocumentationGenerateXmlOperationCompleted;
        
        private System.Threading.SendOrPostCallback DevelopmentMarkupTextGetOperationCompleted;
        
        private System.Threading.SendOrPostCallback DevelopmentMarkupTextSaveOperationCompleted;
        
        private System.Threading.SendOrPostCallback DevelopmentPackageGetChartsOperationCompleted;
        
        private System.Threading.SendOrPostCallback DocumentationGetListOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileContentDestroyOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileContentGetInfoByUuidOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileContentGetListByHashOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileContentGetUsagesByUuidOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileContentReadContentByUuidOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileContentUpdateByUuidOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileDestroyContentVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileGetContentVersionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileGetIceVaultUrlReadOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileReadContentOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileReadContentPartOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileWriteContentPartCompleteOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileWriteContentPartContinueOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileWriteContentPartStartOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileWriteVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback FolderCreateOperationCompleted;
        
        private System.Threading.SendOrPostCallback FolderCreateKeyOperationCompleted;
        
        private System.Threading.SendOrPostCallback FolderDeleteKeyOperationCompleted;
        
        private System.Threading.SendOrPostCallback FolderDestroyOperationCompleted;
        
        private System.Threading.SendOrPostCallback FolderExportDataXmlOperationCompleted;
        
        private System.Threading.SendOrPostCallback FolderGetDetailsOperationCompleted;
        
        private System.Threading.SendOrPostCallback FolderGetInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback FolderGetInfoByKeyOperationCompleted;
        
        private System.Threading.SendOrPostCallback FolderGetKeyListOperationCompleted;
        
        private System.Threading.SendOrPostCallback FolderGetListByKeyPatternOperationCompleted;
        
        private System.Threading.SendOrPostCallback FolderGetObjectsOperationCompleted;
        
        private System.Threading.SendOrPostCallback FolderGetSomeObjectsOperationCompleted;
        
        private System.Threading.SendOrPostCallback FolderImportDataXmlOperationCompleted;
        
        private System.Threading.SendOrPostCallback FolderImportDataXmlContentPartContinueOperationCompleted;
        
        private System.Threading.SendOrPostCallback FolderImportDataXmlContentPartFinishOperationCompleted;
        
        private System.Threading.SendOrPostCallback FolderImportDataXmlContentPartStartOperationCompleted;
        
        private System.Threading.SendOrPostCallback FolderMoveToOperationCompleted;
        
        private System.Threading.SendOrPostCallback FolderUpdateOperationCompleted;
        
        private System.Threading.SendOrPostCallback GuiServiceGetRelationshipsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GuiServiceSyncDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback GuiServiceSyncModelOperationCompleted;
        
        private System.Threading.SendOrPostCallback GuiServiceSyncObjectsAndRelationshipsOperationCompleted;
        
        private System.Threading.SendOrPostCallback NumberRangeCreateOperationCompleted;
        
        private System.Threading.SendOrPostCallback NumberRangeDeleteOperationCompleted;
        
        private System.Threading.SendOrPostCallback NumberRangeGetInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback NumberRangeGetListOperationCompleted;
        
        private System.Threading.SendOrPostCallback NumberRangeGetNextValueBlockOperationCompleted;
        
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
        
        private System.Threading.SendOrPostCallback ObjectGetInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjectGetInfoByKeyOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjectGetKeyListOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjectGetLockOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjectGetRelationshipsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjectGetTableAttrValuesOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjectLockOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjectMoveToOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjectOrderRelationshipsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjectSetAttrValuesOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjectSetTableAttrValuesOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjectUnLockOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjectUpdateOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjTypeAddSupertypeOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjTypeCreateOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjTypeCreateAttrDefOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjTypeDestroyOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjTypeGetConnectableObjTypesOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjTypeGetDetailsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjTypeGetExtendedOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjTypeGetInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjTypeGetInfoByNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjTypeGetRolesOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObjTypeMoveAttrDefOperationCompleted;
        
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
        public StudioServiceWebService() {
            this.Url = "http://nowhere.org/dummy.asmx";
        }

        /// <remarks/>
        public event PackageGetDependenciesCompletedEventHandler PackageGetDependenciesCompleted;

        /// <remarks/>
        public event PackageGetDependentPackagesCompletedEventHandler PackageGetDependentPackagesCompleted;

        /// <remarks/>
        public event PackageGetInfoCompletedEventHandler PackageGetInfoCompleted;

        /// <remarks/>
        public event PackageGetInfoByNameCompletedEventHandler PackageGetInfoByNameCompleted;

        /// <remarks/>
        public event PackageGetListCompletedEventHandler PackageGetListCompleted;

        /// <remarks/>
        public event PackageGetObjTypesCompletedEventHandler PackageGetObjTypesCompleted;

        /// <remarks/>
        public event PackageGetRelTypesCompletedEventHandler PackageGetRelTypesCompleted;

        /// <remarks/>
        public event PackageImportXmlCompletedEventHandler PackageImportXmlCompleted;

        /// <remarks/>
        public event PackageIsDependentOnPackageCompletedEventHandler PackageIsDependentOnPackageCompleted;

        /// <remarks/>
        public event PackagePreviewUpdateStepCompletedEventHandler PackagePreviewUpdateStepCompleted;

        /// <remarks/>
        public event PackagePreviewXmlCompletedEventHandler PackagePreviewXmlCompleted;

        /// <remarks/>
        public event PackageRemoveDependencyCompletedEventHandler PackageRemoveDependencyCompleted;

        /// <remarks/>
        public event PackageUpdateCompletedEventHandler PackageUpdateCompleted;

        /// <remarks/>
        public event PartyChangePwdCompletedEventHandler PartyChangePwdCompleted;

        /// <remarks/>
        public event PartyCreateCompletedEventHandler PartyCreateCompleted;

        /// <remarks/>
        public event PartyDeleteCompletedEventHandler PartyDeleteCompleted;

        /// <remarks/>
        public event PartyGetInfoCompletedEventHandler PartyGetInfoCompleted;

        /// <remarks/>
        public event PartyGetInfoByNameCompletedEventHandler PartyGetInfoByNameCompleted;

        /// <remarks/>
        public event PartyGetListCompletedEventHandler PartyGetListCompleted;

        /// <remarks/>
        public event PartyIncludeCompletedEventHandler PartyIncludeCompleted;

        /// <remarks/>
        public event PartyRemoveCompletedEventHandler PartyRemoveCompleted;

        /// <remarks/>
        public event PartyUpdateCompletedEventHandler PartyUpdateCompleted;

        /// <remarks/>
        public event PingCompletedEventHandler PingCompleted;

        /// <remarks/>
        public event ProfileCreateCompletedEventHandler ProfileCreateCompleted;

        /// <remarks/>
        public event ProfileDestroyCompletedEventHandler ProfileDestroyCompleted;

        /// <remarks/>
        public event ProfileGetListCompletedEventHandler ProfileGetListCompleted;

        /// <remarks/>
        public event ProfileUpdateCompletedEventHandler ProfileUpdateCompleted;

        /// <remarks/>
        public event QualificationCreateCompletedEventHandler QualificationCreateCompleted;

        /// <remarks/>
        public event QualificationDestroyCompletedEventHandler QualificationDestroyCompleted;

        /// <remarks/>
        public event QualificationGetAssignmentsCompletedEventHandler QualificationGetAssignmentsCompleted;

        /// <remarks/>
        public event QualificationGetListCompletedEventHandler QualificationGetListCompleted;

        /// <remarks/>
        public event QualificationRemoveAssignmentCompletedEventHandler QualificationRemoveAssignmentCompleted;

        /// <remarks/>
        public event QualificationSetAssignmentCompletedEventHandler QualificationSetAssignmentCompleted;

        /// <remarks/>
        public event QualificationUpdateCompletedEventHandler QualificationUpdateCompleted;

        /// <remarks/>
        public event RelationshipCreateCompletedEventHandler RelationshipCreateCompleted;

        /// <remarks/>
        public event RelationshipDestroyCompletedEventHandler RelationshipDestroyCompleted;

        /// <remarks/>
        public event RelationshipGetAttrValuesCompletedEventHandler RelationshipGetAttrValuesCompleted;

        /// <remarks/>
        public event RelationshipGetInfoCompletedEventHandler RelationshipGetInfoCompleted;

        /// <remarks/>
        public event RelationshipSetAttrValuesCompletedEventHandler RelationshipSetAttrValuesCompleted;

        /// <remarks/>
        public event RelationshipUpdateCompletedEventHandler RelationshipUpdateCompleted;

        /// <remarks/>
        public event RelAttrDefChangeAttrTypeCompletedEventHandler RelAttrDefChangeAttrTypeCompleted;

        /// <remarks/>
        public event RelAttrDefGetIndexedCompletedEventHandler RelAttrDefGetIndexedCompleted;

        /// <remarks/>
        public event RelAttrDefGetInfoCompletedEventHandler RelAttrDefGetInfoCompleted;

        /// <remarks/>
        public event RelAttrDefSetIndexedCompletedEventHandler RelAttrDefSetIndexedCompleted;

        /// <remarks/>
        public event RelTypeAddObjTypeCompletedEventHandler RelTypeAddObjTypeCompleted;

        /// <remarks/>
        public event RelTypeCreateCompletedEventHandler RelTypeCreateCompleted;

        /// <remarks/>
        public event RelTypeCreateAttrDefCompletedEventHandler RelTypeCreateAttrDefCompleted;

        /// <remarks/>
        public event RelTypeDestroyCompletedEventHandler RelTypeDestroyCompleted;

        /// <remarks/>
        public event RelTypeGetAttrDefsCompletedEventHandler RelTypeGetAttrDefsCompleted;

        /// <remarks/>
        public event RelTypeGetCompatibleListCompletedEventHandler RelTypeGetCompatibleListCompleted;

        /// <remarks/>
        public event RelTypeGetExtendedCompletedEventHandler RelTypeGetExtendedCompleted;

        /// <remarks/>
        public event RelTypeGetInfoCompletedEventHandler RelTypeGetInfoCompleted;

        /// <remarks/>
        public event RelTypeGetInfoByNameCompletedEventHandler RelTypeGetInfoByNameCompleted;

        /// <remarks/>
        public event RelTypeGetListCompletedEventHandler RelTypeGetListCompleted;

        /// <remarks/>
        public event RelTypeMoveToCompletedEventHandler RelTypeMoveToCompleted;

        /// <remarks/>
        public event RelTypeRemoveAttrDefCompletedEventHandler RelTypeRemoveAttrDefCompleted;

        /// <remarks/>
        public event RelTypeRemoveObjTypeCompletedEventHandler RelTypeRemoveObjTypeCompleted;

        /// <remarks/>
        public event RelTypeSetAttrDefIndicesCompletedEventHandler RelTypeSetAttrDefIndicesCompleted;

        /// <remarks/>
        public event RelTypeSetExtendedCompletedEventHandler RelTypeSetExtendedCompleted;

        /// <remarks/>
        public event RelTypeUpdateCompletedEventHandler RelTypeUpdateCompleted;

        /// <remarks/>
        public event RelTypeUpdateAttrDefCompletedEventHandler RelTypeUpdateAttrDefCompleted;

        /// <remarks/>
        public event ReportCreateCompletedEventHandler ReportCreateCompleted;

        /// <remarks/>
        public event RepositoryGetStatusCompletedEventHandler RepositoryGetStatusCompleted;

        /// <remarks/>
        public event RepositorySetModeCompletedEventHandler RepositorySetModeCompleted;

        /// <remarks/>
        public event SearchObjectsCompletedEventHandler SearchObjectsCompleted;

        /// <remarks/>
        public event ServiceCopyCompletedEventHandler ServiceCopyCompleted;

        /// <remarks/>
        public event ServiceImportDevelopmentModelCompletedEventHandler ServiceImportDevelopmentModelCompleted;

        /// <remarks/>
        public event ServiceKeepAliveCompletedEventHandler ServiceKeepAliveCompleted;

        /// <remarks/>
        public event ServiceMoveCompletedEventHandler ServiceMoveCompleted;

        /// <remarks/>
        public event SqlBridgeGenerateViewsCompletedEventHandler SqlBridgeGenerateViewsCompleted;

        /// <remarks/>
        public event VaultCreateCompletedEventHandler VaultCreateCompleted;

        /// <remarks/>
        public event VaultDeleteCompletedEventHandler VaultDeleteCompleted;

        /// <remarks/>
        public event VaultGetFileContentInventoryCompletedEventHandler VaultGetFileContentInventoryCompleted;

        /// <remarks/>
        public event VaultGetFileContentInventory2CompletedEventHandler VaultGetFileContentInventory2Completed;

        /// <remarks/>
        public event VaultGetFileContentsCompletedEventHandler VaultGetFileContentsCompleted;

        /// <remarks/>
        public event VaultGetInfoCompletedEventHandler VaultGetInfoCompleted;

        /// <remarks/>
        public event VaultGetListCompletedEventHandler VaultGetListCompleted;

        /// <remarks/>
        public event VaultGetParametersCompletedEventHandler VaultGetParametersCompleted;

        /// <remarks/>
        public event VaultGetProtocolInfoByNameCompletedEventHandler VaultGetProtocolInfoByNameCompleted;

        /// <remarks/>
        public event VaultSetParametersCompletedEventHandler VaultSetParametersCompleted;

        /// <remarks/>
        public event VaultUpdateCompletedEventHandler VaultUpdateCompleted;

        /// <remarks/>
        public event LoginCompletedEventHandler LoginCompleted;

        /// <remarks/>
        public event AttrDefChangeAttrTypeCompletedEventHandler AttrDefChangeAttrTypeCompleted;

        /// <remarks/>
        public event AttrDefGetInfoCompletedEventHandler AttrDefGetInfoCompleted;

        /// <remarks/>
        public event AttrTypeAddEnumValueCompletedEventHandler AttrTypeAddEnumValueCompleted;

        /// <remarks/>
        public event AttrTypeCreateCompletedEventHandler AttrTypeCreateCompleted;

        /// <remarks/>
        public event AttrTypeDestroyCompletedEventHandler AttrTypeDestroyCompleted;

        /// <remarks/>
        public event AttrTypeGetEnumValuesCompletedEventHandler AttrTypeGetEnumValuesCompleted;

        /// <remarks/>
        public event AttrTypeGetInfoCompletedEventHandler AttrTypeGetInfoCompleted;

        /// <remarks/>
        public event AttrTypeGetInfoByNameCompletedEventHandler AttrTypeGetInfoByNameCompleted;

        /// <remarks/>
        public event AttrTypeGetListCompletedEventHandler AttrTypeGetListCompleted;

        /// <remarks/>
        public event AttrTypeGetWhereUsedListCompletedEventHandler AttrTypeGetWhereUsedListCompleted;

        /// <remarks/>
        public event AttrTypeMoveToCompletedEventHandler AttrTypeMoveToCompleted;

        /// <remarks/>
        public event AttrTypeRemoveEnumValueCompletedEventHandler AttrTypeRemoveEnumValueCompleted;

        /// <remarks/>
        public event AttrTypeSetEnumValueIndicesCompletedEventHandler AttrTypeSetEnumValueIndicesCompleted;

        /// <remarks/>
        public event AttrTypeUpdateCompletedEventHandler AttrTypeUpdateCompleted;

        /// <remarks/>
        public event AuthAddCompletedEventHandler AuthAddCompleted;

        /// <remarks/>
        public event AuthApplyToSubstructureCompletedEventHandler AuthApplyToSubstructureCompleted;

        /// <remarks/>
        public event AuthGetLevelsCompletedEventHandler AuthGetLevelsCompleted;

        /// <remarks/>
        public event AuthGetListCompletedEventHandler AuthGetListCompleted;

        /// <remarks/>
        public event AuthRemoveCompletedEventHandler AuthRemoveCompleted;

        /// <remarks/>
        public event DevelopmentDocumentationGenerateCompletedEventHandler DevelopmentDocumentationGenerateCompleted;

        /// <remarks/>
        public event DevelopmentDocumentationGenerateGetResultCompletedEventHandler DevelopmentDocumentationGenerateGetResultCompleted;

        /// <remarks/>
        public event DevelopmentDocumentationGenerateStartCompletedEventHandler DevelopmentDocumentationGenerateStartCompleted;

        /// <remarks/>
        public event DevelopmentDocumentationGenerateXmlCompletedEventHandler DevelopmentDocumentationGenerateXmlCompleted;

        /// <remarks/>
        public event DevelopmentMarkupTextGetCompletedEventHandler DevelopmentMarkupTextGetCompleted;

        /// <remarks/>
        public event DevelopmentMarkupTextSaveCompletedEventHandler DevelopmentMarkupTextSaveCompleted;

        /// <remarks/>
        public event DevelopmentPackageGetChartsCompletedEventHandler DevelopmentPackageGetChartsCompleted;

        /// <remarks/>
        public event DocumentationGetListCompletedEventHandler DocumentationGetListCompleted;

        /// <remarks/>
        public event FileContentDestroyCompletedEventHandler FileContentDestroyCompleted;

        /// <remarks/>
        public event FileContentGetInfoByUuidCompletedEventHandler FileContentGetInfoByUuidCompleted;

        /// <remarks/>
        public event FileContentGetListByHashCompletedEventHandler FileContentGetListByHashCompleted;

        /// <remarks/>
        public event FileContentGetUsagesByUuidCompletedEventHandler FileContentGetUsagesByUuidCompleted;

        /// <remarks/>
        public event FileContentReadContentByUuidCompletedEventHandler FileContentReadContentByUuidCompleted;

        /// <remarks/>
        public event FileContentUpdateByUuidCompletedEventHandler FileContentUpdateByUuidCompleted;

        /// <remarks/>
        public event FileDestroyContentVersionCompletedEventHandler FileDestroyContentVersionCompleted;

        /// <remarks/>
        public event FileGetContentVersionsCompletedEventHandler FileGetContentVersionsCompleted;

        /// <remarks/>
        public event FileGetIceVaultUrlReadCompletedEventHandler FileGetIceVaultUrlReadCompleted;

        /// <remarks/>
        public event FileReadContentCompletedEventHandler FileReadContentCompleted;

        /// <remarks/>
        public event FileReadContentPartCompletedEventHandler FileReadContentPartCompleted;

        /// <remarks/>
        public event FileWriteContentPartCompleteCompletedEventHandler FileWriteContentPartCompleteCompleted;

        /// <remarks/>
        public event FileWriteContentPartContinueCompletedEventHandler FileWriteContentPartContinueCompleted;

        /// <remarks/>
        public event FileWriteContentPartStartCompletedEventHandler FileWriteContentPartStartCompleted;

        /// <remarks/>
        public event FileWriteVersionCompletedEventHandler FileWriteVersionCompleted;

        /// <remarks/>
        public event FolderCreateCompletedEventHandler FolderCreateCompleted;

        /// <remarks/>
        public event FolderCreateKeyCompletedEventHandler FolderCreateKeyCompleted;

        /// <remarks/>
        public event FolderDeleteKeyCompletedEventHandler FolderDeleteKeyCompleted;

        /// <remarks/>
        public event FolderDestroyCompletedEventHandler FolderDestroyCompleted;

        /// <remarks/>
        public event FolderExportDataXmlCompletedEventHandler FolderExportDataXmlCompleted;

        /// <remarks/>
        public event FolderGetDetailsCompletedEventHandler FolderGetDetailsCompleted;

        /// <remarks/>
        public event FolderGetInfoCompletedEventHandler FolderGetInfoCompleted;

        /// <remarks/>
        public event FolderGetInfoByKeyCompletedEventHandler FolderGetInfoByKeyCompleted;

        /// <remarks/>
        public event FolderGetKeyListCompletedEventHandler FolderGetKeyListCompleted;

        /// <remarks/>
        public event FolderGetListByKeyPatternCompletedEventHandler FolderGetListByKeyPatternCompleted;

        /// <remarks/>
        public event FolderGetObjectsCompletedEventHandler FolderGetObjectsCompleted;

        /// <remarks/>
        public event FolderGetSomeObjectsCompletedEventHandler FolderGetSomeObjectsCompleted;

        /// <remarks/>
        public event FolderImportDataXmlCompletedEventHandler FolderImportDataXmlCompleted;

        /// <remarks/>
        public event FolderImportDataXmlContentPartContinueCompletedEventHandler FolderImportDataXmlContentPartContinueCompleted;

        /// <remarks/>
        public event FolderImportDataXmlContentPartFinishCompletedEventHandler FolderImportDataXmlContentPartFinishCompleted;

        /// <remarks/>
        public event FolderImportDataXmlContentPartStartCompletedEventHandler FolderImportDataXmlContentPartStartCompleted;

        /// <remarks/>
        public event FolderMoveToCompletedEventHandler FolderMoveToCompleted;

        /// <remarks/>
        public event FolderUpdateCompletedEventHandler FolderUpdateCompleted;

        /// <remarks/>
        public event GuiServiceGetRelationshipsCompletedEventHandler GuiServiceGetRelationshipsCompleted;

        /// <remarks/>
        public event GuiServiceSyncDataCompletedEventHandler GuiServiceSyncDataCompleted;

        /// <remarks/>
        public event GuiServiceSyncModelCompletedEventHandler GuiServiceSyncModelCompleted;

        /// <remarks/>
        public event GuiServiceSyncObjectsAndRelationshipsCompletedEventHandler GuiServiceSyncObjectsAndRelationshipsCompleted;

        /// <remarks/>
        public event NumberRangeCreateCompletedEventHandler NumberRangeCreateCompleted;
}}
