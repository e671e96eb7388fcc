using System;
using System.Collections.Generic;

using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Sdk.Service;


namespace RaltaDor.IceNet.Client.Studio.WebProxy.DatabaseClient
{
    public partial class StudioServiceDatabaseClient : IStudioServiceImpl, IStudioService
    {
        /// <summary>
        /// Erstellen eines neues Folder-Objektes.
        /// </summary>
        /// <param name="parentId">Auxiliary de Precondition (non-Null). Id ID des übergeordneten Studio Ordners.</param>
        /// <param name="name">Auxiliary de Precondition (non-Null). Name des neuen Ordners.</param>
        /// <param name="description">Auxiliary de Precondition (non-Null). Ein Text, der den Zweck des Ordners beschreibt.</param>
        /// <param name="id">newly created Id of Folder.</param>
        /// <returns>ServiceResult.</returns>
        public Interface.ServiceResult FolderCreate(System.String parentId, System.String name, System.String description, out System.String id)
        {
            LogMethodHeader("FolderCreate");
            // C# string concatenation turns a null argument into an empty string. A null parentId
            // is therefore logged as "[]", exactly like an empty one, so the log cannot tell the
            // two apart.
            LogMethodParams(MethodParametersType.Request, "parentId", "[" + parentId + "]", "name", "[" + name + "]", "description", "[" + description + "]");
            Interface.ServiceResult serviceResult = null;
            
            // The out value is cleared before the try block, so that C# sees it assigned on the
            // early return in the catch block. A failed result therefore always comes with a null
            // id.
            id = null;
            try
            {
                // A new service instance is created for every call, so no state carries over
                // between calls on this client. The handler below must be attached before the
                // service call, because it is what supplies the request infrastructure to this
                // fresh instance.
                RaltaDor.IceNet.Domain.Development.Service.StudioService studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                // Conversion runs inside the try block. A conversion exception is reported as a
                // failed result, the same way a service exception is, and never propagates to the
                // caller.
                string parentId_core = Convert.ToCore_String(parentId);
                string name_core = Convert.ToCore_String(name);
                string description_core = Convert.ToCore_String(description);
                
                string id_core = null; // out top Level
                
                studioService.FolderCreate(parentId_core, name_core, description_core, out id_core);
                
                // The id is only converted after the service call returns. If the call throws, the
                // id stays null.
                id = Convert.ToInterface_String(id_core);
                
            }
            catch (Exception ex)
            {
                LogException("FolderCreate", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            // The passed result is built only after every step in the try block has finished,
            // including the conversion of the out values.
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // The response is logged after the result, and only on success. A failed call logs no
            // response line.
            LogMethodParams(MethodParametersType.Response, "id", "[" + id + "]");
            return serviceResult;
        }

        /// <summary>
        /// Erstellen eines weiteren Ordner-Schlüssels. Dabei muss sichergestellt sein, dass der Schlüssel nicht für ein anderes Objekt (Ordner oder Datei) verwendet wird.
        /// </summary>
        /// <param name="id">Auxiliary de Precondition (non-Null). Id eines Studio Ordners.</param>
        /// <param name="key">Auxiliary de Precondition (non-Null). Neuer Schlüssel des Ordners.</param>
        /// <returns>ServiceResult.</returns>
        public Interface.ServiceResult FolderCreateKey(System.String id, System.String key)
        {
            LogMethodHeader("FolderCreateKey");
            // Keys are logged verbatim in the request line, for both creating and deleting a key.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "key", "[" + key + "]");
            Interface.ServiceResult serviceResult = null;
            
            try
            {
                RaltaDor.IceNet.Domain.Development.Service.StudioService studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                string id_core = Convert.ToCore_String(id);
                string key_core = Convert.ToCore_String(key);
                
                studioService.FolderCreateKey(id_core, key_core);
                
            }
            catch (Exception ex)
            {
                LogException("FolderCreateKey", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // A response line with no parameters is still written, so every successful call ends
            // with a response entry in the log.
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        /// <summary>
        /// Löschen eines Ordner-Schlüssels.
        /// </summary>
        /// <param name="id">Auxiliary de Precondition (non-Null). Id eines Studio Ordners.</param>
        /// <param name="key">Auxiliary de Precondition (non-Null). Zu löschender Schlüssel des Ordners.</param>
        /// <returns>ServiceResult.</returns>
        public Interface.ServiceResult FolderDeleteKey(System.String id, System.String key)
        {
            LogMethodHeader("FolderDeleteKey");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "key", "[" + key + "]");
            Interface.ServiceResult serviceResult = null;
            
            try
            {
                RaltaDor.IceNet.Domain.Development.Service.StudioService studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                string id_core = Convert.ToCore_String(id);
                string key_core = Convert.ToCore_String(key);
                
                studioService.FolderDeleteKey(id_core, key_core);
                
            }
            catch (Exception ex)
            {
                LogException("FolderDeleteKey", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        /// <summary>
        /// Ordner und alle darin enthaltenen Ressource aus der Datenbank löschen.
        /// </summary>
        /// <param name="id">Auxiliary de Precondition (non-Null). Id eines Studio Ordners.</param>
        /// <returns>ServiceResult.</returns>
        public Interface.ServiceResult FolderDestroy(System.String id)
        {
            LogMethodHeader("FolderDestroy");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
            Interface.ServiceResult serviceResult = null;
            
            try
            {
                RaltaDor.IceNet.Domain.Development.Service.StudioService studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                string id_core = Convert.ToCore_String(id);
                
                // Per the summary, this removes the folder together with everything it contains.
                // This client adds no confirmation and no check on the id before the call.
                studioService.FolderDestroy(id_core);
                
            }
            catch (Exception ex)
            {
                LogException("FolderDestroy", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        /// <summary>
        /// Exportiert den Inhalt eines Ordners als Xml.
        /// Es kann angegeben werden, ob alle enthaltenen Dateien, hier vor allem XiTask- und XiSession-Objekte, mit exportiert werden sollen. Außerdem kann angegegeben werden, ob die enthaltenen Unterordnerstruktur mit exportiert werden soll
        /// </summary>
        /// <param name="id">Auxiliary de Precondition (non-Null). Die ID eines Studio Ordners, der exportiert werden soll..</param>
        /// <param name="zipped">Auxiliary de Precondition (non-Null). Soll XML gezipped werden?.</param>
        /// <param name="folderStructure">Wenn true: Dann werden alle weiteren Objekte, die in Folder liegen mit exportiert, wie z.B. Unter-Ordner. </param>
        /// <param name="fileContent">Wenn true: Die binären Xi-Objekte (z.B. XiSession, XiView, XiStructure) müssen mit exportiert werden..</param>
        /// <param name="xmlContent">xmlContent aller inhaltlichen Objekte des abgelegten Ordners.</param>
        /// <param name="exportUuids2Ids">Liste mit allen Uuid-Id-Zuweisungen, falls es Bindings/Abhängigkeiten zu anderen Ordnern gibt.</param>
        /// <returns>ServiceResult.</returns>
        public Interface.ServiceResult FolderExportDataXml(System.String id, System.Boolean zipped, System.Boolean folderStructure, System.Boolean fileContent, out System.Byte[] xmlContent, out System.Collections.Generic.Dictionary<System.String, System.String> exportUuids2Ids)
        {
            LogMethodHeader("FolderExportDataXml");
            // Booleans are logged through ToString, which gives "True" or "False".
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "zipped", "[" + zipped.ToString() + "]", "folderStructure", "[" + folderStructure.ToString() + "]", "fileContent", "[" + fileContent.ToString() + "]");
            Interface.ServiceResult serviceResult = null;
            
            // Both out values are cleared up front. However, xmlContent is assigned before
            // exportUuids2Ids is converted. If that second conversion throws, the failed result
            // comes back with xmlContent already set. Callers should ignore the outputs whenever
            // the result is failed.
            xmlContent = null;
            exportUuids2Ids = null;
            try
            {
                RaltaDor.IceNet.Domain.Development.Service.StudioService studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                string id_core = Convert.ToCore_String(id);
                bool zipped_core = Convert.ToCore_Boolean(zipped);
                bool folderStructure_core = Convert.ToCore_Boolean(folderStructure);
                bool fileContent_core = Convert.ToCore_Boolean(fileContent);
                
                byte[] xmlContent_core = null; // out top Level
                System.Collections.Generic.Dictionary<string, string> exportUuids2Ids_core = null; // out top Level
                
                studioService.FolderExportDataXml(id_core, zipped_core, folderStructure_core, fileContent_core, out xmlContent_core, out exportUuids2Ids_core);
                
                xmlContent = Convert.ToInterface_Array_Byte(xmlContent_core);
                exportUuids2Ids = Convert.ToInterface_Dictionary_String_String(exportUuids2Ids_core);
                
            }
            catch (Exception ex)
            {
                LogException("FolderExportDataXml", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Only the array length and the dictionary count are logged, never their contents. For
            // example, a 2048-byte export with 3 mappings logs "<Array, Length=2048>" and
            // "<Dictionary, Count=3>".
            LogMethodParams(MethodParametersType.Response, "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">", "exportUuids2Ids", "<Dictionary, " + (exportUuids2Ids == null ? "null" : "Count=" + exportUuids2Ids.Count.ToString()) + ">");
            return serviceResult;
        }
        /// <summary>
        /// Abfrage einer detaillierten Objektbeschreibung als Metadaten für einen gegebenen Ordner.
        /// </summary>
        /// <param name="id">Auxiliary de Precondition (non-Null). Id eines  Studio Ordners.</param>
        /// <param name="folderInfo">Informationen zum Ordner.</param>
        /// <param name="parentFolderInfo">Informationen zum übergeordneten Ordner.</param>
        /// <param name="childFolderList">Informationen zu den  untergeordneten Ordnern.</param>
        /// <returns>ServiceResult.</returns>
        public Interface.ServiceResult FolderGetDetails(System.String id, out RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FolderInfoEx folderInfo, out RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FolderInfoEx parentFolderInfo, out RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FolderInfoEx[] childFolderList)
        {
            LogMethodHeader("FolderGetDetails");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
            Interface.ServiceResult serviceResult = null;
            
            // All three outputs are cleared first. They are then converted one after another, so a
            // conversion failure partway through can leave earlier outputs set on a failed result.
            folderInfo = null;
            parentFolderInfo = null;
            childFolderList = null;
            try
            {
                RaltaDor.IceNet.Domain.Development.Service.StudioService studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                string id_core = Convert.ToCore_String(id);
                
                // default of the domain FolderInfoEx is only a placeholder. The out argument in
                // the service call must assign it.
                RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx folderInfo_core = default(RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx); // out top Level
                RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx parentFolderInfo_core = default(RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx); // out top Level
                RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx[] childFolderList_core = null; // out top Level
                
                studioService.FolderGetDetails(id_core, out folderInfo_core, out parentFolderInfo_core, out childFolderList_core);
                
                folderInfo = Convert.ToInterface_FolderInfoEx(folderInfo_core);
                parentFolderInfo = Convert.ToInterface_FolderInfoEx(parentFolderInfo_core);
                childFolderList = Convert.ToInterface_Array_FolderInfoEx(childFolderList_core);
                
            }
            catch (Exception ex)
            {
                LogException("FolderGetDetails", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // The log marks a null folder or parent with ", null", so an empty parent (for
            // example, at a root folder) is visible in the log without printing the object.
            LogMethodParams(MethodParametersType.Response, "folderInfo", "<FolderInfoEx" + (folderInfo == null ? ", null" : "") + ">", "parentFolderInfo", "<FolderInfoEx" + (parentFolderInfo == null ? ", null" : "") + ">", "childFolderList", "<Array, " + (childFolderList == null ? "null" : "Length=" + childFolderList.Length.ToString()) + ">");
            return serviceResult;
        }
        /// <summary>
        /// Abfrage einer detaillierten Objektbeschreibung als Metadaten für einen gegebenen Ordner.
        /// </summary>
        /// <param name="id">Auxiliary de Precondition (non-Null). Id eines  Studio Ordners.</param>
        /// <param name="folderInfo">Informationen zum Ordner.</param>
        /// <returns>ServiceResult.</returns>
        public Interface.ServiceResult FolderGetInfo(System.String id, out RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FolderInfoEx folderInfo)
        {
            LogMethodHeader("FolderGetInfo");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
            Interface.ServiceResult serviceResult = null;
            
            folderInfo = null;
            try
            {
                RaltaDor.IceNet.Domain.Development.Service.StudioService studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                string id_core = Convert.ToCore_String(id);
                
                RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx folderInfo_core = default(RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx); // out top Level
                
                studioService.FolderGetInfo(id_core, out folderInfo_core);
                
                folderInfo = Convert.ToInterface_FolderInfoEx(folderInfo_core);
                
            }
            catch (Exception ex)
            {
                LogException("FolderGetInfo", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, "folderInfo", "<FolderInfoEx" + (folderInfo == null ? ", null" : "") + ">");
            return serviceResult;
        }

        /// <summary>
        /// Abfrage einer detaillierten Objektbeschreibung als Metadaten für einen gegebenen Ordner eines Schlüssels.
        /// </summary>
        /// <param name="key">Auxiliary de Precondition (non-Null). Schlüssel des Folder.</param>
        /// <param name="folderInfo">Informationen zum Ordner.</param>
        /// <returns>ServiceResult.</returns>
        public Interface.ServiceResult FolderGetInfoByKey(System.String key, out RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FolderInfoEx folderInfo)
        {
            LogMethodHeader("FolderGetInfoByKey");
            LogMethodParams(MethodParametersType.Request, "key", "[" + key + "]");
            Interface.ServiceResult serviceResult = null;
            
            folderInfo = null;
            try
            {
                RaltaDor.IceNet.Domain.Development.Service.StudioService studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                string key_core = Convert.ToCore_String(key);
                
                RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx folderInfo_core = default(RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx); // out top Level
                
                studioService.FolderGetInfoByKey(key_core, out folderInfo_core);
                
                folderInfo = Convert.ToInterface_FolderInfoEx(folderInfo_core);
                
            }
            catch (Exception ex)
            {
                LogException("FolderGetInfoByKey", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, "folderInfo", "<FolderInfoEx" + (folderInfo == null ? ", null" : "") + ">");
            return serviceResult;
        }
        /// <summary>
        /// Abfrage aller Ordner-Schlüssel.
        /// </summary>
        /// <param name="id">Auxiliary de Precondition (non-Null). Id eines  Studio Ordners.</param>
        /// <param name="keyList">Liste mit allen Ordern-Schlüsseln.</param>
        /// <returns>ServiceResult.</returns>
        public Interface.ServiceResult FolderGetKeyList(System.String id, out System.String[] keyList)
        {
            LogMethodHeader("FolderGetKeyList");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
            Interface.ServiceResult serviceResult = null;
            
            keyList = null;
            try
            {
                RaltaDor.IceNet.Domain.Development.Service.StudioService studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                string id_core = Convert.ToCore_String(id);
                
                string[] keyList_core = null; // out top Level
                
                studioService.FolderGetKeyList(id_core, out keyList_core);
                
                keyList = Convert.ToInterface_Array_String(keyList_core);
                
            }
            catch (Exception ex)
            {
                LogException("FolderGetKeyList", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, "keyList", "<Array, " + (keyList == null ? "null" : "Length=" + keyList.Length.ToString()) + ">");
            return serviceResult;
        }

        /// <summary>
        /// Abfrage aller gespeicherten Ordner bei denen der Ordner-Schlüssel auf das gegebene Schlüsselmuster zutrifft.
        /// </summary>
        /// <param name="keyPattern">Auxiliary de Precondition (non-Null). Ordner-Schlüsselmuster, der die abzufragenden Ordner einrenzt.</param>
        /// <param name="folderInfoList">Auxiliary de Precondition (non-Null). Liste der  Ordner-Informationen, die dem Ordnerfilter und dem Schlüsselmuster entsprechen.</param>
        /// <returns>ServiceResult.</returns>
        public Interface.ServiceResult FolderGetListByKeyPattern(System.String keyPattern, out RaltaDor.IceNet.Client.Studio.WebProxy.Interface.FolderInfoEx[] folderInfoList)
        {
            LogMethodHeader("FolderGetListByKeyPattern");
            LogMethodParams(MethodParametersType.Request, "keyPattern", "[" + keyPattern + "]");
            Interface.ServiceResult serviceResult = null;
            
            folderInfoList = null;
            try
            {
                RaltaDor.IceNet.Domain.Development.Service.StudioService studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                string keyPattern_core = Convert.ToCore_String(keyPattern);
                
                RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx[] folderInfoList_core = null; // out top Level
                
                // The key pattern is passed through unchanged. Its matching syntax is defined by
                // the service, not by this client.
                studioService.FolderGetListByKeyPattern(keyPattern_core, out folderInfoList_core);
                
                folderInfoList = Convert.ToInterface_Array_FolderInfoEx(folderInfoList_core);
                
            }
            catch (Exception ex)
            {
                LogException("FolderGetListByKeyPattern", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, "folderInfoList", "<Array, " + (folderInfoList == null ? "null" : "Length=" + folderInfoList.Length.ToString()) + ">");
            return serviceResult;
        }

        /// <summary>
        /// Abfrage der im übergebenen Ordner hinterlegten Datenobjekt-Informationen.
        /// </summary>
        /// <param name="id">Auxiliary de Precondition (non-Null). Id eines  Studio Ordners.</param>
        /// <param name="objectList">Auxiliary de Precondition (non-Null). Liste der  Objektbeschreibungen der im Ordner hinterlegten Datenobjekte.</param>
        /// <returns>ServiceResult.</returns>
        public Interface.ServiceResult FolderGetObjects(System.String id, out RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjectInfoEx[] objectList)
        {
            LogMethodHeader("FolderGetObjects");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
            Interface.ServiceResult serviceResult = null;
            
            objectList = null;
            try
            {
                RaltaDor.IceNet.Domain.Development.Service.StudioService studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                string id_core = Convert.ToCore_String(id);
                
                RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] objectList_core = null; // out top Level
                
                studioService.FolderGetObjects(id_core, out objectList_core);
                
                objectList = Convert.ToInterface_Array_ObjectInfoEx(objectList_core);
                
            }
            catch (Exception ex)
            {
                LogException("FolderGetObjects", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, "objectList", "<Array, " + (objectList == null ? "null" : "Length=" + objectList.Length.ToString()) + ">");
            return serviceResult;
        }
        /// <summary>
        /// Abfrage der im übergebenen Ordner hinterlegten Datenobjekte-Informations.
        /// </summary>
        /// <param name="id">Auxiliary de Precondition (non-Null). Id eines  Studio Ordners.</param>
        /// <param name="maxCount">Maximale Anzahl der hinterlegten Datenobjekte, die in der Liste zurückgegeben werden soll.</param>
        /// <param name="objectList">Auxiliary de Precondition (non-Null). Liste der  Objektbeschreibung der im Ordner hinterlegten Datenobjekte.</param>
        /// <returns>ServiceResult.</returns>
        public Interface.ServiceResult FolderGetSomeObjects(System.String id, System.Int32 maxCount, out RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjectInfoEx[] objectList)
        {
            LogMethodHeader("FolderGetSomeObjects");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "maxCount", "[" + maxCount.ToString() + "]");
            Interface.ServiceResult serviceResult = null;
            
            objectList = null;
            try
            {
                RaltaDor.IceNet.Domain.Development.Service.StudioService studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                string id_core = Convert.ToCore_String(id);
                // maxCount is passed through without any range check here. Zero, negative or very
                // large values are left for the service to handle.
                int maxCount_core = Convert.ToCore_Int32(maxCount);
                
                RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] objectList_core = null; // out top Level
                
                studioService.FolderGetSomeObjects(id_core, maxCount_core, out objectList_core);
                
                objectList = Convert.ToInterface_Array_ObjectInfoEx(objectList_core);
                
            }
            catch (Exception ex)
            {
                LogException("FolderGetSomeObjects", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, "objectList", "<Array, " + (objectList == null ? "null" : "Length=" + objectList.Length.ToString()) + ">");
            return serviceResult;
        }
        /// <summary>
        /// Importiert einen XML-Content analog RaltaDor-Xml-Schema als gepackte Content-Datei, der in die Datenbank des beziehungsweise der jeweiligen Vault/s zu importieren ist.
        /// </summary>
        /// <param name="id">Auxiliary de Precondition (non-Null). Optionale ID bzw. null. Potenzielle ID eines Studio Folders, in den die Importdaten importiert werden sollen..</param>
        /// <param name="vaultName">Auxiliary de Precondition (non-Null). Optionaler Vault-Name bzw. null. Potenzieller Vault-Name, in den die Importdaten pro Ordner importiert werden sollen..</param>
        /// <param name="keysIncluded">Auxiliary de Precondition (non-Null). Schlüssel mit  importieren? .</param>
        /// <param name="xmlContent">Exportierte Studio-Ordnercontent als XML.</param>
        /// <param name="importUuids2Uuids">Auxiliary de Precondition (non-Null). Liste mit den akuellen Uuid-Id-Zuweisungen des Imports.</param>
        /// <returns>ServiceResult.</returns>
        public Interface.ServiceResult FolderImportDataXml(System.String id, System.String vaultName, System.Boolean keysIncluded, System.Byte[] xmlContent, System.Collections.Generic.Dictionary<System.String, System.String> importUuids2Uuids)
        {
            LogMethodHeader("FolderImportDataXml");
            // The request log reports only the payload size and the mapping count. A null array or
            // a null dictionary is logged as "null" rather than causing an exception here.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "vaultName", "[" + vaultName + "]", "keysIncluded", "[" + keysIncluded.ToString() + "]", "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">", "importUuids2Uuids", "<Dictionary, " + (importUuids2Uuids == null ? "null" : "Count=" + importUuids2Uuids.Count.ToString()) + ">");
            Interface.ServiceResult serviceResult = null;
            try
            {
                RaltaDor.IceNet.Domain.Development.Service.StudioService studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                string id_core = Convert.ToCore_String(id);
                string vaultName_core = Convert.ToCore_String(vaultName);
                bool keysIncluded_core = Convert.ToCore_Boolean(keysIncluded);
                byte[] xmlContent_core = Convert.ToCore_Array_Byte(xmlContent);
                // The mapping dictionary goes to the service after conversion. This client does
                // not read it back after the call, so any changes the service makes are not
                // returned through this method.
                System.Collections.Generic.Dictionary<string, string> importUuids2Uuids_core = Convert.ToCore_Dictionary_String_String(importUuids2Uuids);
                
                studioService.FolderImportDataXml(id_core, vaultName_core, keysIncluded_core, xmlContent_core, importUuids2Uuids_core);
                
            }
            catch (Exception ex)
            {
                LogException("FolderImportDataXml", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        /// <summary>
        /// Fortsetzen von inkrementellen Xml-Uploud.
        /// </summary>
        /// <param name="id">Auxiliary de Precondition (non-Null). ID bzw. null. Potenzielle ID eines Studio-Folders, in den die Importdaten importiert werden sollen.</param>
        /// <param name="uploadId">Auxiliary de Precondition (non-Null). Id des Uploads um per Id eine Zuweisung herstellen zu können..</param>
        /// <param name="sequenceNumber">Nummer des jeweiligen Tranfers.</param>
        /// <param name="content">XML-Content  analog RaltaDor-Xml-Schema.</param>
        /// <returns>ServiceResult.</returns>
        public Interface.ServiceResult FolderImportDataXmlContentPartContinue(System.String id, System.String uploadId, System.Int32 sequenceNumber, System.Byte[] content)
        {
            // One step of the chunked upload. The uploadId must be the one returned by
            // FolderImportDataXmlContentPartStart. This client does not check the order or
            // uniqueness of sequenceNumber; it passes it to the service as given.
            LogMethodHeader("FolderImportDataXmlContentPartContinue");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "uploadId", "[" + uploadId + "]", "sequenceNumber", "[" + sequenceNumber.ToString() + "]", "content", "<Array, " + (content == null ? "null" : "Length=" + content.Length.ToString()) + ">");
            Interface.ServiceResult serviceResult = null;
            try
            {
                RaltaDor.IceNet.Domain.Development.Service.StudioService studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                string id_core = Convert.ToCore_String(id);
                string uploadId_core = Convert.ToCore_String(uploadId);
                int sequenceNumber_core = Convert.ToCore_Int32(sequenceNumber);
                byte[] content_core = Convert.ToCore_Array_Byte(content);
                
                studioService.FolderImportDataXmlContentPartContinue(id_core, uploadId_core, sequenceNumber_core, content_core);
                
            }
            catch (Exception ex)
            {
                LogException("FolderImportDataXmlContentPartContinue", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        /// <summary>
        /// Importieren eines Xml-Contents.
        /// </summary>
        /// <param name="id">Auxiliary de Precondition (non-Null). ID bzw. null. Potenzielle ID eines Studio-Folders, in den die Importdaten importiert werden sollen..</param>
        /// <param name="vaultName">Auxiliary de Precondition (non-Null). Optionaler Vault-Name bzw. null. Potenzieller Vault-Name, in den die Importdaten pro Ordner importiert werden sollen..</param>
        /// <param name="keysIncluded">Auxiliary de Precondition (non-Null). Schlüssel mit  importieren? .</param>
        /// <param name="uploadId">Auxiliary de Precondition (non-Null). Id des Uploads um per Id eine Zuweisung herstellen zu können..</param>
        /// <param name="numberOfParts">Anzahl der übertragenen XML-Content-Teile.</param>
        /// <param name="importUuids2Uuids">Auxiliary de Precondition (non-Null). Liste mit den akuellen Uuid-Id-Zuweisungen des Imports.</param>
        /// <returns>ServiceResult.</returns>
        public Interface.ServiceResult FolderImportDataXmlContentPartFinish(System.String id, System.String vaultName, System.Boolean keysIncluded, System.String uploadId, System.Int32 numberOfParts, System.Collections.Generic.Dictionary<System.String, System.String> importUuids2Uuids)
        {
            // Closes a chunked upload that was opened by FolderImportDataXmlContentPartStart and
            // filled through FolderImportDataXmlContentPartContinue. numberOfParts is passed
            // through unchecked, so any comparison with the parts actually sent happens in the
            // service.
            LogMethodHeader("FolderImportDataXmlContentPartFinish");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "vaultName", "[" + vaultName + "]", "keysIncluded", "[" + keysIncluded.ToString() + "]", "uploadId", "[" + uploadId + "]", "numberOfParts", "[" + numberOfParts.ToString() + "]", "importUuids2Uuids", "<Dictionary, " + (importUuids2Uuids == null ? "null" : "Count=" + importUuids2Uuids.Count.ToString()) + ">");
            Interface.ServiceResult serviceResult = null;
            try
            {
                RaltaDor.IceNet.Domain.Development.Service.StudioService studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                string id_core = Convert.ToCore_String(id);
                string vaultName_core = Convert.ToCore_String(vaultName);
                bool keysIncluded_core = Convert.ToCore_Boolean(keysIncluded);
                string uploadId_core = Convert.ToCore_String(uploadId);
                int numberOfParts_core = Convert.ToCore_Int32(numberOfParts);
                System.Collections.Generic.Dictionary<string, string> importUuids2Uuids_core = Convert.ToCore_Dictionary_String_String(importUuids2Uuids);
                
                studioService.FolderImportDataXmlContentPartFinish(id_core, vaultName_core, keysIncluded_core, uploadId_core, numberOfParts_core, importUuids2Uuids_core);
                
            }
            catch (Exception ex)
            {
                LogException("FolderImportDataXmlContentPartFinish", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        /// <summary>
        /// Starten eines XML-Uploads, um große Datenmengen in kleineren Paketen zu laden.
        /// </summary>
        /// <param name="id">Auxiliary de Precondition (non-Null). Optionale ID bzw. null. Potenzielle ID eines Studio Ordners, in den die Importdaten importiert werden sollen..</param>
        /// <param name="uploadId">Id des Uploads um per Id eine Zuweisung herstellen zu können.</param>
        /// <returns>ServiceResult.</returns>
        public Interface.ServiceResult FolderImportDataXmlContentPartStart(System.String id, out System.String uploadId)
        {
            // Opens a chunked upload. The returned uploadId ties together the later Continue and
            // Finish calls for the same import.
            LogMethodHeader("FolderImportDataXmlContentPartStart");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
            Interface.ServiceResult serviceResult = null;
            
            // On failure uploadId stays null. Callers must not go on to Continue or Finish with
            // it.
            uploadId = null;
            try
            {
                RaltaDor.IceNet.Domain.Development.Service.StudioService studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
                
                string id_core = Convert.ToCore_String(id);
                
                string uploadId_core = null; // out top Level
                
                studioService.FolderImportDataXmlContentPartStart(id_core, out uploadId_core);
                
                uploadId = Convert.ToInterface_String(uploadId_core);
                
            }
            catch (Exception ex)
            {
                LogException("FolderImportDataXmlContentPartStart", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // The uploadId is logged in full, because later calls for the same upload log the same
            // value. This lets the three steps be matched up in the log.
            LogMethodParams(MethodParametersType.Response, "uploadId", "[" + uploadId + "]");
            return serviceResult;
        }
    }
}
