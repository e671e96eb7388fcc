using System;
using System.Reflection;
using System.Drawing;
using System.Collections;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Sdk.Utils;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Client.Studio.WebProxy.Utils;
using RaltaDor.IceNet.Domain.Development.BusinessObjects;

namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
    using System.Linq;
    using RaltaDor.IceNet.Sdk;

    /// <summary>
    /// Zusätzliche Klasse für Webmethode ServerVersion, die nicht zum Interface IDataService gehört.
    /// Enthält zusätzlich auch die Package-Basierten Methoden von MetadatenService.
    /// </summary>
    public partial class CDesktopServiceImpl : FileBasedServiceImplBase, IDataService
    {
        /// <summary>
        /// Gates LogMethodCall: while false, no stack trace is taken and nothing is logged. The
        /// constructor overwrites it with its debug argument.
        /// </summary>
        private bool IsDebugEnabled = false; // if true, print debug information in the log window
        /// <summary>
        /// Backing field of FileTransferChunkSize, in bytes. The constructor sets it to 2097152.
        /// </summary>
        private int m_FileTransferChunkSize;
        /// <summary>
        /// Package name that RequirePackageDependency never adds a dependency to, because it
        /// returns early when the depending package has this name.
        /// </summary>
        private const string corePackageConstant= "Core";
        /// <summary>
        /// Name of the protected development package. CheckModifyable refuses changes to it, and
        /// PreinstalledPackages appends it to the base list.
        /// </summary>
        private const string iceNetDevelpomentPackageConstant = "IceNet.Development";
        /// <summary>
        /// Each qualified name below joins a package name from above, a dot and a type name; for
        /// example Core plus File gives Core.File.
        /// </summary>
        private const string objectConstant = "Core.Object";
        private const string fileConstant = "Core.File";
        private const string chartConstant = "IceNet.Development.Chart";
        private const string modelChartConstant = "IceNet.Development.ModelChart";
        private const string dataChartConstant = "IceNet.Development.DataChart";
        private const string packageConstant = "IceNet.Development.Package";
        private const string packageChartConstant = "IceNet.Development.PackageChart";
        private const string organizationChartConstant = "IceNet.Development.OrganizationChart";
        private const string documentationConstant = "IceNet.Development.Documentation";

        #region Checks, ob Paket editierbar ist

        /// <summary>
        /// Löst eine ArgumentException aus, falls das Paket des angegebenen Objekttyps das IceNetDevelopmentPackage ist.
        /// </summary>
        private void CheckModifyable(IObjType pObjType)
        {
            // Resolves the object type's package and delegates, so every overload ends in the name
            // check of the IPackage overload.
            IPackage lPackage = pObjType.GetPackage();
            CheckModifyable(lPackage);
        }
        /// <summary>
        /// Löst eine ArgumentException aus, falls das Paket des angegebenen Beziehungstyps das IceNetDevelopmentPackage ist.
        /// </summary>
        private void CheckModifyable(IRelType pRelType)
        {
            IPackage lPackage = pRelType.GetPackage();
            CheckModifyable(lPackage);
        }
        /// <summary>
        /// Löst eine ArgumentException aus, falls das Paket des angegebenen AttributeDefinition das IceNetDevelopmentPackage ist.
        /// </summary>
        private void CheckModifyable(IAttrDef pAttrDef)
        {
            // The check goes through the owning object type; when GetObjType returns null, no
            // check happens and the call returns normally.
            IObjType lObjType = pAttrDef.GetObjType();
            if (lObjType != null)//directed beziehungsweise selfref
            {
                CheckModifyable(lObjType);
            }
        }

        /// <summary>
        /// Löst eine ArgumentException aus, falls das Paket des angegebenen AttributTyps das IceNetDevelopmentPackage ist.
        /// </summary>
        private void CheckModifyable(IAttrType pAttrType)
        {
            IPackage lPackage = pAttrType.GetPackage();
            CheckModifyable(lPackage);
        }
        /// <summary>
        /// Löst eine ArgumentException aus, falls das Paket des angegebenen Beziehungsattribut-Definition das IceNetDevelopmentPackage ist.
        /// </summary>
        private void CheckModifyable(IRelAttrDef pRelAttrDef)
        {
            // Checked through the attribute type's package; when the relation attribute definition
            // has no attribute type, the call returns without any check.
            IAttrType lAttrType = pRelAttrDef.GetAttrType();
            if (lAttrType != null)
            {
                CheckModifyable(lAttrType);
            }
        }
        /// <summary>
        /// Löst eine ArgumentException aus, falls das Paket das IceNetDevelopmentPackage ist.
        /// </summary>
        private void CheckModifyable(IPackage pPackage)
        {
            //IceNetDevelopmentpackage ist nicht mehr änderbar.
            if (pPackage.Name.Equals(iceNetDevelpomentPackageConstant))
            {
                // With exception=true, this logs an error, raises ServiceError and then throws a
                // ServiceErrorException, so the caller's change is never reached. The name
                // comparison uses string.Equals, which is case-sensitive. The public callers run
                // this inside their try blocks, so their catch logs the same message again, raises
                // ServiceError again, and throws a new ServiceErrorException.
                LogWebServiceResult(false, true, "Package " + iceNetDevelpomentPackageConstant + " is not editable.");
            }
        }

        #endregion

        //*** similar to Studio, in web methods ***
        //helper method for IDesktopDataService
        public bool IsDesktop()
        {
            // Constant answer for this implementation, whatever the repository state.
            return true;
        }

        /// <summary>
        /// Read and written freely. Nothing in this class checks the value for zero or negative
        /// sizes.
        /// </summary>
        public int FileTransferChunkSize
        {
            get { return m_FileTransferChunkSize; }
            set { m_FileTransferChunkSize = value; }
        }

        #region Dummy methods
        /// <summary>
        /// Accepts connection settings and ignores them; the repository comes from
        /// CreateRepository, not from these arguments.
        /// </summary>
        public void SetDatabaseConnection(string user, string sqltype, string dbstring, string vaultstring)
        {

        }
        #endregion

        #region helpers for package based service

        /// <summary>
        /// Maps the types one to one, keeping their order, so aInfo[i] describes aModel[i]. An
        /// empty input gives an empty array, not null. PackageId calls GetPackage() on every
        /// element, so each type must have a package.
        /// </summary>
        private void CreateObjTypeArray(IObjType[] aModel, out ObjectTypeInfo[] aInfo)
        {
            aInfo = new ObjectTypeInfo[aModel.Length];
            for (int i = 0; i < aModel.Length; i++)
            {
                ObjectTypeInfo lOTI = new ObjectTypeInfo();
                lOTI.Id = aModel[i].Id;
                lOTI.Name = aModel[i].Name;
                lOTI.DisplayName = aModel[i].DisplayName;
                lOTI.Description = aModel[i].Description;
                lOTI.IsAbstract = aModel[i].IsAbstract;
                lOTI.IsBulk = aModel[i].IsBulk;
                lOTI.PackageId = aModel[i].GetPackage().Id;
                aInfo[i] = lOTI;
            }
        }

        /// <summary>
        /// Builds one RelTypeInfo per relationship type in input order. Both role descriptions and
        /// both cardinalities are copied, and each direction's related object types are embedded as
        /// ObjectTypeInfo arrays.
        /// </summary>
        private void CreateRelTypeArray(IRelType[] aModel, out RelTypeInfo[] aInfo)
        {
            aInfo = new RelTypeInfo[aModel.Length];
            for (int i = 0; i < aModel.Length; i++)
            {
                IRelType lRelType = aModel[i];
                RelTypeInfo lRTI = new RelTypeInfo();
                lRTI.Id = lRelType.Id;
                lRTI.Name = lRelType.Name;
                lRTI.DisplayName = lRelType.DisplayName;
                lRTI.Description = lRelType.Description;
                lRTI.RoleDescrFrom = lRelType.DescriptionFrom;
                lRTI.RoleDescrTo = lRelType.DescriptionTo;
                // Cardinalities are converted with Cvt.CardinalityMd2Ws because the info structure
                // uses its own cardinality representation, not the model's.
                lRTI.CardinalityFrom = Cvt.CardinalityMd2Ws(lRelType.CardinalityFrom);
                lRTI.CardinalityTo = Cvt.CardinalityMd2Ws(lRelType.CardinalityTo);
                lRTI.IsOrderedFrom = lRelType.IsOrderedFrom;
                lRTI.IsOrderedTo = lRelType.IsOrderedTo;
                lRTI.PackageId = lRelType.GetPackage().Id;
                // From and To related types are fetched separately, and each is converted with
                // CreateObjTypeArray straight into the matching field of the info structure.
                IObjType[] lObjsFrom = lRelType.GetRelatedTypes(Core.Model.Direction.From);
                CreateObjTypeArray(lObjsFrom, out lRTI.ObjTypesFrom);
                IObjType[] lObjsTo = lRelType.GetRelatedTypes(Core.Model.Direction.To);
                CreateObjTypeArray(lObjsTo, out lRTI.ObjTypesTo);
                aInfo[i] = lRTI;
            }
        }

        /// <summary>
        /// Bereitet eine WebService-AttrDef-Struktur aus einem Net-AttrDef Objekt auf.
        /// </summary>
        private AttrDefInfo AttrDefMd2Ws(IAttrDef pAttributeDefinition)
        {
            // Copies the definition's own fields, then flattens its owning object type to an id
            // and its attribute type to id, name, range spec, display name, unit and value type.
            // Both GetObjType and GetAttrType are dereferenced without a null check.
            AttrDefInfo lAttrDef = new AttrDefInfo();
            lAttrDef.Id = pAttributeDefinition.Id;
            lAttrDef.Name = pAttributeDefinition.Name;
            lAttrDef.DisplayName = pAttributeDefinition.DisplayName;
            lAttrDef.Description = pAttributeDefinition.Description;
            lAttrDef.StorageType = Cvt.AttrStorageTypeMd2Ws(pAttributeDefinition.StorageType);
            IObjType lObjType = pAttributeDefinition.GetObjType();
            // Only the id of the owning object type is carried over. The client resolves the type
            // from this id.
            lAttrDef.ObjTypeId = lObjType.Id;
            IAttrType lAttrType = pAttributeDefinition.GetAttrType();
            lAttrDef.AttrTypeId = lAttrType.Id;
            lAttrDef.AttrTypeName = lAttrType.Name;
            lAttrDef.AttrTypeRangeSpec = lAttrType.RangeSpec;
            lAttrDef.AttrTypeDisplayName = lAttrType.DisplayName;
            lAttrDef.AttrTypeUom = lAttrType.Uom;
            lAttrDef.AttrTypeValueType = Cvt.AttrValueTypeMd2Ws(lAttrType.ValueType);
            return lAttrDef;
        }

        /// <summary>
        /// Bereitet eine WebService-RelAttrDef-Struktur aus einem Net-RelAttrDef Objekt auf.
        /// </summary>
        private RelAttrDefInfo RelAttrDefMd2Ws(IRelAttrDef pAttributeDefinition)
        {
            // Same flattening as AttrDefMd2Ws, except the owner is a relationship type, whose id
            // goes into RelTypeId.
            RelAttrDefInfo lRelAttrDef = new RelAttrDefInfo();
            lRelAttrDef.Id = pAttributeDefinition.Id;
            lRelAttrDef.Name = pAttributeDefinition.Name;
            lRelAttrDef.DisplayName = pAttributeDefinition.DisplayName;
            lRelAttrDef.Description = pAttributeDefinition.Description;
            lRelAttrDef.StorageType = Cvt.AttrStorageTypeMd2Ws(pAttributeDefinition.StorageType);
            IRelType lRelType = pAttributeDefinition.GetRelType();
            lRelAttrDef.RelTypeId = lRelType.Id;
            IAttrType lAttrType = pAttributeDefinition.GetAttrType();
            lRelAttrDef.AttrTypeId = lAttrType.Id;
            lRelAttrDef.AttrTypeName = lAttrType.Name;
            lRelAttrDef.AttrTypeRangeSpec = lAttrType.RangeSpec;
            lRelAttrDef.AttrTypeDisplayName = lAttrType.DisplayName;
            lRelAttrDef.AttrTypeUom = lAttrType.Uom;
            lRelAttrDef.AttrTypeValueType = Cvt.AttrValueTypeMd2Ws(lAttrType.ValueType);
            return lRelAttrDef;
        }

        #endregion

        #region Token, Logger for visual updates in Client Application
        /// <summary>
        /// Write-only. Assigning replaces any previously set handler instead of adding to it, so
        /// only the last assigned handler receives Touched notifications.
        /// </summary>
        public TouchedEventHandler TouchedEvent // event handler for the calling app instance, executed from server thread!
        {
            set { m_Touched = value; }
        }
        #endregion
        
        #region data members
        /// <summary>
        /// Holds file and content-version pairs; none of the members shown here read or write the
        /// list.
        /// </summary>
        protected List<Pair<IFile, ContentVersion>> m_ltFiles = new List<Pair<IFile, ContentVersion>>();
        internal string m_currentFolderId = ""; // id of virtual folder that initiated the GetDocument
        /// <summary>
        /// Raised with this service as argument after each successful package create, update,
        /// destroy and dependency change shown here. It is only set through TouchedEvent.
        /// </summary>
        private event TouchedEventHandler m_Touched;
        /// <summary>
        /// Returned by ConnectionName; it starts as an empty string.
        /// </summary>
        private string m_sConnectionName = "";
        /// <summary>
        /// These type and relationship ids start as empty strings; none of the members shown here
        /// assign them.
        /// </summary>
        private string fileTypeId = "";
        private string objectTypeId = "";
        private string modelChartTypeId = "";
        private string dataChartTypeId = "";
        private string packageTypeId = "";
        private string packageChartTypeId = "";
        private string organizationChartTypeId = "";
        private string packageChartsRelationshipTypeId = "";
        private string overviewChartsRelationshipTypeId = "";
        private string documentedPackagesRelationshipTypeId = "";
        #endregion

        /// <summary>
        /// The constructor assigns this event directly from its argument, so it starts with exactly
        /// that handler. OnLog raises it only when a handler is attached.
        /// </summary>
        public event LogEventHandler Log; // to be serviced by the calling Studio instance

        /// <summary>
        /// Raised by OnServiceError with an Ok=false hashtable each time LogWebServiceResult
        /// reports a failure.
        /// </summary>
        public event ServiceErrorEventHandler ServiceError;

        #region constructors & destructors
        /// <summary>
        /// Passes the assembly that holds the development business-object factories to the base
        /// class. It then sets the chunk size, the debug flag and the log handler, and subscribes a
        /// handler for the session vault directory.
        /// </summary>
        public CDesktopServiceImpl(bool debug, LogEventHandler logEventHandler)
            : base(new [] { typeof(DevelopmentBOFactories).Assembly })
        {
            // 2097152 bytes = 2 × 1024 × 1024, that is 2048 KB per transfer chunk.
            this.FileTransferChunkSize = 2097152; // 2048 KByte;
            IsDebugEnabled = debug;
            Log = logEventHandler;
            // Registers the session vault directory with FoldersCleaner each time the base raises
            // SessionVaultDirectoryCreated. SessionVaultDirectory is read when the event fires,
            // not when the handler is attached.
            SessionVaultDirectoryCreated += (sender, e) => FoldersCleaner.RegisterDir(new DirectoryInfo(SessionVaultDirectory));
        }
        #endregion

        #region repository setup

        private Image GetLocalImage(string imageId)
        {
            // The resource name is built from a fixed prefix, the id and ".png"; for example,
            // imageId "Folder" looks up "RaltaDor.IceNet.Client.Studio.WebProxy.Images.Folder.png"
            // in this assembly. An unknown id gives a null stream and the method returns null.
            Stream lImageStream = GetType().Assembly.GetManifestResourceStream("RaltaDor.IceNet.Client.Studio.WebProxy.Images." + imageId + ".png");
            if (lImageStream != null)
            {
                return new Bitmap(lImageStream);
            }
            return null;
        }

        /// <summary>
        /// Builds the base repository first, then imports the development model into it. The model
        /// types exist before the repository is handed back to the base class.
        /// </summary>
        protected override IRepository CreateRepository()
        {
            IRepository lRepository = base.CreateRepository();
            // The model XML is read from an embedded resource of the assembly that holds
            // DevelopmentConstants, not from disk.
            XmlDocument lModelDocument = ReflectionUtils.GetXmlResource(typeof(DevelopmentConstants).Assembly, "RaltaDor.IceNet.Domain.Development.ModelXml.IceNet.Development.icemodel");
            // DocumentElement["Model"] selects the first child element named Model. If the
            // resource has no such element, null is passed to ImportModel.
            XmlFactory.CreateModelImporter(lRepository).ImportModel(lModelDocument.DocumentElement["Model"]);
            return lRepository;
        }

        protected override string[] PreinstalledPackages
        {
            // Builds a new list from the base names and appends the development package name. For
            // example, a base list of {A} becomes {A, IceNet.Development}, and the base array
            // stays unchanged.
            get { return new List<string>(base.PreinstalledPackages) { iceNetDevelpomentPackageConstant }.ToArray(); }
        }

        /// <summary>
        /// Has no body, so the interface version check always passes here.
        /// </summary>
        public void CheckServiceInterfaceVersion()
        {
        }

        #endregion

        #region Event generating
        // methods are similar to FileBasedServiceImplBase

        protected void OnLog(LogMsgType msgType, string msg)
        {
            // Checks for a handler first so that logging without a subscriber is a no-op rather
            // than a NullReferenceException.
            if (Log != null)
                Log(this, new LogEventArgs(msgType, msg));
        }

        /// <summary>
        /// Public entry point for logging; it forwards unchanged to OnLog.
        /// </summary>
        public void LogMessage(LogMsgType msgType, string msg)
        {
            OnLog(msgType, msg);
        }

        /// <summary>
        /// Logs the name of the method at the given stack frame, then one line per declared
        /// parameter. Each parameter value is matched to the caller's arguments by position. The
        /// stack trace is only taken when debug is enabled.
        /// </summary>
        protected void LogMethodCall(int stackLevels, params object[] aParamValues)
        {
            if (IsDebugEnabled)
            {
                // A new StackTrace starts at this method, so frame 0 is this method and higher
                // numbers walk up to the callers.
                System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace();
                // GetFrame returns null when stackLevels lies beyond the stack depth, and
                // GetMethod would then fail.
                MethodBase info = trace.GetFrame(stackLevels).GetMethod();
                LogMessage(LogMsgType.Info, "Calling " + info.DeclaringType + "." + info.Name);
                ParameterInfo[] parameters = info.GetParameters();
                for (int i = 0; i < parameters.Length; i++)
                {
                    ParameterInfo param = parameters[i];
                    // Out parameters have no input value, so only a placeholder is logged and no
                    // entry of aParamValues is checked against them.
                    if (param.IsOut)
                    { LogMessage(LogMsgType.Info, string.Format("    {0,-20} = <out>", param.Name)); }
                    else
                    {
                        string value = string.Empty;
                        // The value array is indexed by the parameter's position, so out
                        // parameters still take up a slot. Fewer values than parameters, a null
                        // value, or a value of the wrong type each produce a placeholder instead
                        // of an exception.
                        if (aParamValues.Length <= i)
                            value = "<parameter array length mismatch>";
                        else if (aParamValues[i] == null)
                            value = "<null>";
                        else if (!param.ParameterType.IsInstanceOfType(aParamValues[i]))
                            value = "<parameter type mismatch>";
                        else
                            value = aParamValues[i].ToString();
                        // {0,-20} left-aligns the parameter name in a 20-character field, so
                        // values line up in the log, for example "    packageId            =
                        // [42]".
                        LogMessage(LogMsgType.Info, string.Format("    {0,-20} = [{1}]", param.Name, value));
                    }
                }
            }
        }

        /// <summary>
        /// Uses frame 2: frame 0 is the int overload, frame 1 is this overload, and frame 2 is the
        /// method that called it. A call whose first argument is an int binds to the int overload
        /// instead.
        /// </summary>
        protected void LogMethodCall(params object[] aParamValues)
        {
            // Adding or removing a wrapper around this call shifts the frame and would log the
            // wrong method.
            LogMethodCall(2, aParamValues);
        }

        /// <summary>
        /// Erzeugt ein Hashtable-Objekt für die ServiceErrorEvent-Methode speziell für Serverfehler.
        /// </summary>
        /// <param name="ok">Ok-Eigenschaft des Result-Hashtables</param>
        /// <param name="msg">ErrorMessage-Eigenschaft des Result-Hashtables</param>
        /// <returns></returns>
        private System.Collections.Hashtable CreateServiceErrorHashtable(bool ok, string msg)
        {
            // Builds the same two keys, Ok and ErrorMessage, both for the ServiceError event and
            // for the ServiceErrorException payload.
            System.Collections.Hashtable errorInfo = new System.Collections.Hashtable();
            errorInfo["Ok"] = ok;
            errorInfo["ErrorMessage"] = msg;
            return errorInfo;
        }

        /// <summary>
        /// Does nothing without subscribers; otherwise it always reports Ok=false with the given
        /// message.
        /// </summary>
        protected void OnServiceError(string msg)
        {
            if(ServiceError != null)
            {
                System.Collections.Hashtable errorInfo = CreateServiceErrorHashtable(false, msg);
                ServiceError(this, new ServiceErrorEventArgs(errorInfo));
            }
        }
        /// <summary>
        /// Wertet den Rückgabewert einer Webservicemethode aus und gibt Meldungen an Log mittels log-Event ab.
        /// </summary>
        /// <param name="ok">Ok-Wert des WebService-Result-Hashtables</param>
        /// <param name="exception">Gibt den Wert exception=True an, falls eine CLR-Exception für den Aufrufer erzeugt werden soll.</param>
        /// <param name="msg">ErrorMessage-Wert für das WebService-Result-Hashtable</param>
        private void LogWebServiceResult(bool ok, bool exception, string msg)
        {
            // The order matters: the error is logged and ServiceError raised before any exception
            // unwinds, so handlers see the failure even when the method aborts.
            if (ok)
            {
                OnLog(LogMsgType.Info, msg);
            }
            else
            {
                OnLog(LogMsgType.Error, msg);
                //the service-error event is informational
                OnServiceError(msg);

                // event is informational. Throw a CLR exception to ensure aborting a web method.
                if (exception)
                {
                    // A fresh hashtable is built for the exception, separate from the one passed
                    // to the ServiceError event.
                    throw new ServiceErrorException(msg, CreateServiceErrorHashtable(false, msg));
                }
            }
        }
        #endregion

        #region proxy

        /// <summary>
        /// Proxy settings are accepted and ignored because no network connection is made.
        /// </summary>
        public void SetProxy(string url, string user, string password)
        {
            // do nothing
        }

        public void SetIEProxy()
        {
            // not required
        }

        /// <summary>
        /// Fixed text; the service has no endpoint address.
        /// </summary>
        public string Url
        {
            get { return "no url"; }
        }

        public string ConnectionName
        {
            get { return m_sConnectionName; }
        }

        #endregion

        #region Desktop Data Service methods

        /// <summary>
        /// Smart-Client-Updates werden im Desktop-Betrieb nicht unterstützt.
        /// </summary>
        /// <param name="urlSupported">stets false</param>
        /// <param name="url">stets null</param>
        /// <param name="alternativeMessage">stets null</param>
        public bool ServiceGetSmartClientUpdateUrl(out bool urlSupported, out string url, out string alternativeMessage)
        {
            // Reports a successful call with no update URL, so callers must check urlSupported and
            // not the return value.
            urlSupported = false;
            url = null;
            alternativeMessage = null;
            return true;
        }

        /// <summary>
        /// Never checks the credentials or the password. It logs an error-level message and raises
        /// ServiceError, but passes exception=false, so nothing is thrown and the caller still gets
        /// true with errMessage "ok".
        /// </summary>
        public bool Login(string username, string password, out string errMessage)
        {
            errMessage = "ok";

            LogWebServiceResult(false, false, "Login - The method is not serviced. You are currently logged in as " + username + ".");

            // Login should be always successfull, because the stand-alone client determines the server connection database.
            return true;
        }
        #endregion

        #region Methoden zur Paketverwaltung

        #region PackageGetDependencies (ok)
        /// <summary>
        /// Gibt die Pakete, von denen die IDs packageId abhängt, zurück
        /// </summary>
        /// <param name="packageId">die Paket-ID</param>
        /// <param name="aDependencies">die Abhängigkeiten</param>
        public bool PackageGetDependencies(string packageId, out PackageInfo[] aDependencies)
        {
            // Stays null if the lookup fails, but in that case the catch throws, so callers only
            // ever see a filled array.
            aDependencies = null;
            try
            {
                // Any failure here, such as an unknown id, reaches the catch and is rethrown as a
                // ServiceErrorException carrying the original message.
                IPackage[] lDependencies = this.Repository.GetPackageById(packageId).GetDependencies();
                aDependencies = new PackageInfo[lDependencies.Length];
                for (int i = 0; i < lDependencies.Length; i++)
                {
                    PackageInfo lPI = new PackageInfo();
                    lPI.Id = lDependencies[i].Id;
                    lPI.Name = lDependencies[i].Name;
                    lPI.DisplayName = lDependencies[i].DisplayName;
                    lPI.Description = lDependencies[i].Description;
                    lPI.Version = lDependencies[i].Version;
                    aDependencies[i] = lPI;
                }
            }
            catch (System.Exception ex)
            {
                LogWebServiceResult(false, true, ex.Message);
            }
            // Reached only when the try block completed, because the catch always throws.
            LogWebServiceResult(true, false, "Package dependencies received.");
            return true;
        }
        #endregion

        #region PackageGetDependendPackages (ok)
        /// <summary>
        /// Gibt die Pakete, die von der angegebenen ID packageId abhängen
        /// </summary>
        /// <param name="packageId">die Paket-ID</param>
        /// <param name="aDependendPackages">die abhängigen Pakete ... Rückgabewert</param>
        public bool PackageGetDependendPackages(string packageId, out PackageInfo[] aDependendPackages)
        {
            // Same pattern as PackageGetDependencies, but asks for the packages that depend on
            // this one, the reverse direction.
            aDependendPackages = null;
            try
            {
                IPackage[] lDependendPackages = this.Repository.GetPackageById(packageId).GetDependentPackages();
                aDependendPackages = new PackageInfo[lDependendPackages.Length];
                for (int i = 0; i < lDependendPackages.Length; i++)
                {
                    PackageInfo lPI = new PackageInfo();
                    lPI.Id = lDependendPackages[i].Id;
                    lPI.Name = lDependendPackages[i].Name;
                    lPI.DisplayName = lDependendPackages[i].DisplayName;
                    lPI.Description = lDependendPackages[i].Description;
                    lPI.Version = lDependendPackages[i].Version;
                    aDependendPackages[i] = lPI;
                }
            }
            catch (System.Exception ex)
            {
                LogWebServiceResult(false, true, ex.Message);
            }
            LogWebServiceResult(true, false, "Dependend packages received.");
            return true;
        }
        #endregion

        #region RequestPackageDependency event
        /// <summary>
        /// Raised by RequirePackageDependency for a dependency that none of its fixed rules
        /// decides. A handler can set Cancel to veto adding the dependency.
        /// </summary>
        public event EventHandler<RequestPackageDependencyEventArgs> RequestPackageDependency;

        /// <summary>
        /// Determines if a certain package should depend on another pacakge and, if a subscribed event handler
        /// does not cancel the request, introduces such a dependency.
        /// </summary>
        /// <param name="pDependentPackage">must not be null</param>
        /// <param name="pDependingPackage">must not be null</param>
        private void RequirePackageDependency(IPackage pDependentPackage, IPackage pDependingPackage)
        {
            //bekannte Sonderfälle
            if (pDependingPackage.Name == corePackageConstant) return; 
            // A package never needs a dependency on itself.
            if (pDependentPackage.Id == pDependingPackage.Id) return;
            // If the dependency already exists, as answered by IsDependentOn with true, nothing is
            // added.
            if (pDependentPackage.IsDependentOn(pDependingPackage, true)) return;
            // If the depending package already depends on the dependent one, adding the reverse
            // edge would close a cycle, so an ApplicationException is thrown instead. For example,
            // with B depending on A, requiring A to depend on B throws.
            if (pDependingPackage.IsDependentOn(pDependentPackage, true))
            {
                throw new ApplicationException(string.Format("Package dependency violation: creating a dependency from Package [Name={0}] to Package [Name={1}] would introduce a dependency cycle.", pDependentPackage.Name, pDependingPackage.Name));
            }

            //unbekannte ...
            if (RequestPackageDependency != null)
            {
                // The event arguments carry package names, not ids, and the dependency is added
                // only after all handlers have run.
                RequestPackageDependencyEventArgs eventArgs = new RequestPackageDependencyEventArgs(pDependentPackage.Name, pDependingPackage.Name);
                RequestPackageDependency(this, eventArgs);
                // Without any subscriber the dependency is never added; a subscriber must exist
                // and leave Cancel false.
                if (!eventArgs.Cancel)
                {
                    // Goes through the public method, so the modifiability check on the dependent
                    // package and the Touched notification both apply.
                    this.PackageAddDependency(pDependentPackage.Id, pDependingPackage.Id);
                }
            }
        }
        #endregion

        #region PackageAddDependency (ok)
        /// <summary>
        /// Fügt eine Abhängigkeit zwischen zwei Pakten der Datenbank hinzu.
        /// Self-Dependencies werden ignoriert und führen nicht zu einer Ausnahme.
        /// </summary>
        /// <param name="packageFromId">die Paket_ID von</param>
        /// <param name="packageToId">die Paket_ID nach</param>
        public bool PackageAddDependency(string packageFromId, string packageToId)
        {
            // Only the From package is checked for modifiability; the To package may be the
            // protected development package, so other packages can depend on it.
            try
            {
                IPackage lPackageFrom = this.Repository.GetPackageById(packageFromId);
                IPackage lPackageTo = this.Repository.GetPackageById(packageToId);
                CheckModifyable(lPackageFrom);
                lPackageFrom.AddDependency(lPackageTo);
                // The Touched notification fires only after the dependency was stored; a failure
                // skips it and throws.
                if (m_Touched != null)
                    m_Touched(this);
            }
            catch (System.Exception ex)
            {
                LogWebServiceResult(false, true, ex.Message);
            }
            LogWebServiceResult(true, false, "Package dependency added.");
            return true;
        }
        #endregion

        #region PackageRemoveDependency (ok)
        /// <summary>
        /// Entfernt eine Abhängigkeit zwischen zwei Paketen.
        /// </summary>
        /// <param name="packageFromId">die Paket_ID von</param>
        /// <param name="packageToId">die Paket_ID nach</param>
        public bool PackageRemoveDependency(string packageFromId, string packageToId)
        {
            // As with adding, only the From package is protected against changes.
            try
            {
                IPackage pack1 = this.Repository.GetPackageById(packageFromId);
                IPackage pack2 = this.Repository.GetPackageById(packageToId);
                CheckModifyable(pack1);
                pack1.RemoveDependency(pack2);
                if (m_Touched != null)
                    m_Touched(this);
            }
            catch (System.Exception ex)
            {
                LogWebServiceResult(false, true, ex.Message);
            }
            LogWebServiceResult(true, false, "Package dependency removed.");
            return true;
        }
        #endregion

        #region PackageCreate (ok)
        /// <summary>
        /// Erstellt ein neues Paket.
        /// </summary>
        /// <param name="name">der Paket-Name (eindeutiger Bezeichner)</param>
        /// <param name="displayName">der angezeigte Name</param>
        /// <param name="description">eine Beschreibung</param>
        /// <param name="version">die Version</param>
        /// <param name="id">die Paket-ID</param>
        public bool PackageCreate(string name, string displayName, string description, string version, out string id)
        {
            // Stays null unless CreatePackage returns; on failure the catch throws anyway.
            id = null;
            try
            {
                // No modifiability check is made here, since a new package cannot yet be the
                // protected one. Duplicate names are left to the repository.
                IPackage lPackage = this.Repository.CreatePackage(name, displayName, description, version);
                id = lPackage.Id;
                if(m_Touched!=null)
                    m_Touched(this);
            }
            catch (System.Exception ex)
            {
                LogWebServiceResult(false, true, ex.Message);
            }
            LogWebServiceResult(true, false, "Package created.");
            return true;
        }
        #endregion

        #region PackageDestroy (ok)
        /// <summary>
        /// Löscht Paket mit der angegebenen packageId aus der Datenbank.
        /// </summary>
        /// <param name="packageId">die Paket-ID</param>
        public bool PackageDestroy(string packageId)
        {
            // The check runs before Destroy, so the development package cannot be deleted.
            try
            {
                IPackage lPackage = this.Repository.GetPackageById(packageId);
                CheckModifyable(lPackage);
                lPackage.Destroy();
                if (m_Touched != null)
                    m_Touched(this);
            }
            catch (System.Exception ex)
            {
                LogWebServiceResult(false, true, ex.Message);
            }
            LogWebServiceResult(true, false, "Package deleted.");
            return true;
        }
        #endregion

        #region PackageUpdate (ok)
        /// <summary>
        /// Ändert die Paket-Infos für ein Paket.
        /// </summary>
        /// <param name="sPackageInfo">Eine <see cref="PackageInfo"/>-Struktur, welche die neuen Paket-Infos erhält.</param>
        public bool PackageUpdate(PackageInfo sPackageInfo)
        {
            try
            {
                // The package is found by the Id inside the structure, and only name, display
                // name, description and version are passed to Update. The check uses the current
                // name, so renaming the protected package is refused, while renaming another
                // package to that name is not stopped here.
                IPackage lPackage = this.Repository.GetPackageById(sPackageInfo.Id);
                CheckModifyable(lPackage);
                lPackage.Update(sPackageInfo.Name, sPackageInfo.DisplayName, sPackageInfo.Description, sPackageInfo.Version);
                if (m_Touched != null)
                    m_Touched(this);
            }
            catch (System.Exception ex)
            {
                LogWebServiceResult(false, true, ex.Message);
            }
            LogWebServiceResult(true, false, "Package details updated.");
            return true;
        }
        #endregion

        #region PackageGetList (ok)
        /// <summary>
        /// Gibt die PaketInfos aller Pakete der Datenbank zurück.
        /// </summary>
        /// <param name="aPackages">Aus der Datenbank gewonnene Paket Infos.</param>
        public bool PackageGetList(out PackageInfo[] aPackages)
        {
            // Lists every package in the repository in the repository's order, including
            // preinstalled ones.
            aPackages = null;
            try
            {
                IPackage[] lPackages = this.Repository.GetPackages();
                aPackages = new PackageInfo[lPackages.Length];
                for (int i = 0; i < lPackages.Length; i++)
                {
                    PackageInfo lPI = new PackageInfo();
                    lPI.Id = lPackages[i].Id;
                    lPI.Name = lPackages[i].Name;
                    lPI.DisplayName = lPackages[i].DisplayName;
                    lPI.Description = lPackages[i].Description;
                    lPI.Version = lPackages[i].Version;
                    aPackages[i] = lPI;
                }
            }
            catch (System.Exception ex)
            {
                LogWebServiceResult(false, true, ex.Message);
            }
            LogWebServiceResult(true, false, "Packages received.");
            return true;
        }
        #endregion

        #region PackageGetAttrTypes (ok)
        /// <summary>
        /// Gibt die AttrType-Infos aller verfügbaren AttrTypes (Datenwerttypen)
        /// zu dem Paket mit der Paket-Id packageId zurück
        /// </summary>
        /// <param name="packageId">die ID des Pakets </param>
        /// <param name="aAttrTypes">die AttrType-Infos </param>
        public bool PackageGetAttrTypes(string packageId, out AttrTypeInfo[] aAttrTypes)
        {
            // Returns the attribute types owned by one package, with the value type converted by
            // Cvt.
            aAttrTypes = null;
            try
            {
                IAttrType[] lAttrTypes = this.Repository.GetPackageById(packageId).GetAttrTypes();
                aAttrTypes = new AttrTypeInfo[lAttrTypes.Length];
                for (int i = 0; i < lAttrTypes.Length; i++)
                {
                    AttrTypeInfo temp = new AttrTypeInfo();
                    temp.Id = lAttrTypes[i].Id;
                    temp.Name = lAttrTypes[i].Name;
                    temp.DisplayName = lAttrTypes[i].DisplayName;
                    temp.Description = lAttrTypes[i].Description; 
                    temp.ValueType = Cvt.AttrValueTypeMd2Ws(lAttrTypes[i].ValueType);
                    temp.Uom = lAttrTypes[i].Uom;
                    temp.RangeSpec = lAttrTypes[i].RangeSpec;
                    aAttrTypes[i] = temp;
                }
            }
            catch (System.Exception ex)
            {
                LogWebServiceResult(false, true, ex.Message);
            }
            LogWebServiceResult(true, false, "Attribut types received.");
            return true;
        }
        #endregion

        #region PackageGetRelTypes (ok)
        /// <summary>
        /// Gibt die RelType-Infos aller RelTypes (Beziehungstypen) des Pakets packageID  zurück
        /// </summary>
        /// <param name="packageId">die ID des Pakets </param>
        /// <param name="aRelTypeInfo">die RelTypes </param>
        public bool PackageGetRelTypes(string packageId, out RelTypeInfo[] aRelTypeInfo)
        {
            // Delegates to CreateRelTypeArray, so each returned relationship type also carries its
            // From and To object types.
            aRelTypeInfo = null;
            try
            {
                IRelType[] lRelTypes = this.Repository.GetPackageById(packageId).GetRelTypes();
                CreateRelTypeArray(lRelTypes, out aRelTypeInfo);
            }
            catch (System.Exception ex)
            {
                LogWebServiceResult(false, true, ex.Message);
            }
            LogWebServiceResult(true, false, "Relationship types received.");
            return true;
        }
        #endregion

        #region PackageGetObjTypes (ok)
        /// <summary>
        /// Gibt die ObjType-Infos aller Objekttypen des Pakets packageID zurück
        /// </summary>
        /// <param name="packageId">die ID des Pakets </param>
        /// <param name="aObjTypes">die Objekttypen</param>
        public bool PackageGetObjTypes(string packageId, out ObjectTypeInfo[] aObjTypes)
        {
            // Builds the same fields as CreateObjTypeArray, written out inline.
            aObjTypes = null;
            try
            {
                // PackageId is read from each type's own package, not from the argument.
                IObjType[] lObjTypes = this.Repository.GetPackageById(packageId).GetObjTypes();
                aObjTypes = new ObjectTypeInfo[lObjTypes.Length];
                for (int i = 0; i < lObjTypes.Length; i++)
                {
                    ObjectTypeInfo temp = new ObjectTypeInfo();
                    temp.Id = lObjTypes[i].Id;
                    temp.Name = lObjTypes[i].Name;
                    temp.DisplayName = lObjTypes[i].DisplayName;
                    temp.Description = lObjTypes[i].Description;
                    temp.IsAbstract = lObjTypes[i].IsAbstract;
                    temp.IsBulk = lObjTypes[i].IsBulk;
                    temp.PackageId = lObjTypes[i].GetPackage().Id;
                    aObjTypes[i] = temp;
                }
            }
            catch (System.Exception ex)
            {
                LogWebServiceResult(false, true, ex.Message);
            }
            LogWebServiceResult(true, false, "Object Types received.");
            return true;
        }
        #endregion

        #endregion

        #region Methoden zur Annotationsverwaltung

        /// <summary>
        /// Turns each annotation object of the package into an AnnotationInfo. The target
        /// description of each annotation is built from its own AnnotationTarget.
        /// </summary>
        public bool PackageGetAnnotationObjects(string packageId, out AnnotationInfo[] annotations)
        {
            annotations = null;
            try
            {
                IObject[] lAnnotations = this.Repository.GetPackageById(packageId).GetAnnotationObjects();

                // ToArray runs the lazy Select inside the try block, so cast or conversion
                // failures reach the catch.
                annotations = lAnnotations.Select((IObject annotationObj) =>
                {
                    // Each object is viewed as an IAnnotation through Cast; the results depend on
                    // every annotation object supporting that view.
                    IAnnotation lAnnotation = annotationObj.Cast<IAnnotation>();
                    AnnotationTargetInfo targetInfo = MakeAnnotationTargetInfo(lAnnotation.AnnotationTarget);
                    return MakeAnnotationInfo(lAnnotation, targetInfo);
                }).ToArray();
            }
            catch (Exception ex)
            {
                LogWebServiceResult(false, true, ex.Message);
            }
            LogWebServiceResult(true, false, "Annotation objects received.");
            return true;
        }


        #region AnnotationTargetGetAnnotations

        public bool AnnotationTargetGetAnnotations(string targetId, AnnotationTargetType targetType, out AnnotationInfo[] annotations)
        {
            annotations = null;
            try
            {
                IAnnotationTarget lAnnotationTarget = GetAnnotationTarget(targetType, targetId);
                // The target description is built once from the arguments and shared by all
                // returned annotations, instead of being derived again for each one.
                var targetInfo = new AnnotationTargetInfo { Id = targetId, Name = GetAnnotationTargetName(lAnnotationTarget), TargetType = targetType };
                
                // The annotations are enumerated and converted inside the try block because of
                // ToArray.
                annotations = lAnnotationTarget.GetAnnotations().Select((IObject annotationObj) =>
                {
                    IAnnotation lAnnotation = annotationObj.Cast<IAnnotation>();
                    return MakeAnnotationInfo(lAnnotation, targetInfo);
                }).ToArray();
            }
            catch (System.Exception ex)
            {
                LogWebServiceResult(false, true, ex.Message);
            }
            LogWebServiceResult(true, false, "Annotations received.");
            return true;
        }

        #endregion

        /// <summary>
        /// Starts from one package's annotation objects or from all packages, then narrows by each
        /// enabled filter in turn. The filters are annotation type id, target type and the package
        /// that holds the target. With no filter enabled, every annotation of the chosen scope is
        /// returned.
        /// </summary>
        public bool AnnotationSearch(AnnotationSearchOptions options, out AnnotationInfo[] searchResult)
        {
            searchResult = null;
            try
            {
                // When filtering by container package, only that package is searched; otherwise
                // SelectMany concatenates the annotation objects of all packages in package order.
                IEnumerable<IObject> lAnnotationObjs =  
                    options.FilterByContainerPackage ? 
                    this.Repository.GetPackageById(options.ContainerPackageId).GetAnnotationObjects() : 
                    this.Repository.GetPackages().SelectMany(p => p.GetAnnotationObjects());

                if(options.FilterByAnnotationType)
                {
                    // Compares the object type id exactly, so annotations of derived types are not
                    // matched.
                    lAnnotationObjs = lAnnotationObjs.Where(o => o.ObjType.Id == options.AnnotationTypeId);
                }

                var lAnnotations = lAnnotationObjs.Select(o => o.Cast<IAnnotation>());

                if(options.FilterByAnnotationTargetType)
                {
                    // Runs on the already narrowed sequence; the query stays lazy until ToArray
                    // below.
                    lAnnotations = lAnnotations.Where(a => isOfTargetType(a.AnnotationTarget, options.TargetTypes));
                }

                if(options.FilterByTargetItemPackage)
                {
                    // Compares the id of the package holding each annotation's target with
                    // options.TargetItemPackage.
                    lAnnotations = lAnnotations.Where(a => getAnnotationTargetContainerPackage(a.AnnotationTarget).Id == options.TargetItemPackage);
                }

                // ToArray evaluates the whole filter chain here, inside the try block, so errors
                // from any filter are caught.
                searchResult = lAnnotations.Select(a => MakeAnnotationInfo(a, MakeAnnotationTargetInfo(a.AnnotationTarget))).ToArray();
                // Returns directly on success, so the success log after the catch is not written
                // for a search.
                return true;
            }
            catch(Exception ex)
            {
                LogWebServiceResult(false, true, ex.Message);
            }
            // Unreachable in practice: the try returns and the catch always throws.
            LogWebServiceResult(true, false, "Annotations received.");
            return true;
        }

        #region AnnotationTargetCreateAnnotation

        public bool AnnotationTargetCreateAnnotation(AnnotationTargetType targetType, string targetId, string annotationTypeId, string name, string description, string packageId, out AnnotationInfo createdAnnotation)
        {
            // Starts as an empty AnnotationInfo rather than null; since the catch always throws,
            // callers only see a filled result.
            createdAnnotation = new AnnotationInfo();
            try
            {
                IAnnotationTarget lAnnotationTarget = GetAnnotationTarget(targetType, targetId);
                IPackage lPackage = Repository.GetPackageById(packageId);
                // The annotation type is looked up by id and creates the annotation on the target.
                // The new annotation is stored in the given package, which can differ from the
                // target's package.
                IObject lCreatedAnnotation = Repository.GetObjTypeById(annotationTypeId).CreateAnnotation(lAnnotationTarget, name, description, lPackage);
                // The target description comes from the arguments plus the target's name, the same
                // way as in AnnotationTargetGetAnnotations.
                var lAnnotationTargetInfo = new AnnotationTargetInfo { Id = targetId, Name = GetAnnotationTargetName(lAnnotationTarget), TargetType = targetType };
                createdAnnotation = MakeAnnotationInfo(lCreatedAnnotation.Cast<IAnnotation>(), lAnnotationTargetInfo);
            }
            catch (System.Exception ex)
            {
                LogWebServiceResult(false, true, ex.Message);
            }
            LogWebServiceResult(true, false, "Object Types received.");
            return true;
        }

        #endregion

        #endregion
    }
}
