using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;
using Newtonsoft.Json;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web.Rest;

namespace RaltaDor.IceNet.Studio.Web.Api
{
    #region AttrType

    public partial class StudioServiceController : IceNetApiController
    {
        /// <summary>
        /// Neuen Attributstyp anlegen.
        /// </summary>
        public partial class AttrTypeCreateRequest
        {
            /// <summary>
            /// Wertetyp.
            /// </summary>
            public AttrValueType valueType { get; set; }

            /// <summary>
            /// Maßeinheit (wird nur bei Float benötigt)
            /// </summary>
            public string unit { get; set; }

            /// <summary>
            /// Regelausdruck für Wertebereich.
            /// </summary>
            public string rangeSpec { get; set; }

            /// <summary>
            /// ID des Pakets zu dem der Attributstyp hinzugefügt werden soll, darf auch null sein
            /// </summary>
            public string packageId { get; set; }
        }

        /// <summary>
        /// Neuen Attributstyp anlegen.
        /// </summary>
        public class AttrTypeCreateResponse
        {
            /// <summary>
            /// ID des neuen Attributstyps.
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// id is the id of the new attribute type. The request's packageId may be null.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Attributstyp löschen.
        /// </summary>
        public class AttrTypeDestroyRequest
        {
            /// <summary>
            /// Id des Attributstyps.
            /// </summary>
            public string id { get; set; }
        }

        /// <summary>
        /// Attributstyp löschen.
        /// </summary>
        public class AttrTypeDestroyResponse
        {
            /// <summary>
            /// The attribute type with the given id is meant to be removed.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Gibt die Liste der gültigen (Enum-)Werte des Attributstyps wieder.
        /// </summary>
        public class AttrTypeGetEnumValuesRequest
        {
            /// <summary>
            /// Id des Attributstyps.
            /// </summary>
            public string id { get; set; }
        }

        /// <summary>
        /// Gibt die Liste der gültigen (Enum-)Werte des Attributstyps wieder.
        /// </summary>
        public class AttrTypeGetEnumValuesResponse
        {
            /// <summary>
            /// enumValueList holds the valid enum values of the attribute type, in the form that
            /// AttrTypeSetEnumValueIndices takes.
            /// </summary>
            public string[] enumValueList { get; set; }

            /// <summary>
            /// This is the result of reading the enum values.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Gibt ein AttrTypeInfo-Objekt zu einem Attributtyp zurück.
        /// </summary>
        public class AttrTypeGetInfoRequest
        {
            /// <summary>
            /// ID des Attributtyps.
            /// </summary>
            public string id { get; set; }
        }

        /// <summary>
        /// Gibt ein AttrTypeInfo-Objekt zu einem Attributtyp zurück.
        /// </summary>
        public class AttrTypeGetInfoResponse
        {
            /// <summary>
            /// attrTypeInfo is looked up by id.
            /// </summary>
            public AttrTypeInfo attrTypeInfo { get; set; }

            /// <summary>
            /// This is the result of the lookup by id.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Gibt ein AttrTypeInfo-Objekt zu einem Attributtyp zurück.
        /// </summary>
        public class AttrTypeGetInfoByNameRequest
        {
            /// <summary>
            /// Name des Attributtyps.
            /// </summary>
            public string name { get; set; }
        }

        /// <summary>
        /// Gibt ein AttrTypeInfo-Objekt zu einem Attributtyp zurück.
        /// </summary>
        public class AttrTypeGetInfoByNameResponse
        {
            /// <summary>
            /// attrTypeInfo is looked up by name, not by id.
            /// </summary>
            public AttrTypeInfo attrTypeInfo { get; set; }

            /// <summary>
            /// This is the result of the lookup by name.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Gibt Liste mit AttrTypeInfo-Objekten aller Attribute-Typen zurück.
        /// </summary>
        public class AttrTypeGetListRequest
        {
        }

        /// <summary>
        /// Gibt Liste mit AttrTypeInfo-Objekten aller Attribute-Typen zurück.
        /// </summary>
        public class AttrTypeGetListResponse
        {
            /// <summary>
            /// attrTypeList holds an info object for every attribute type.
            /// </summary>
            public AttrTypeInfo[] attrTypeList { get; set; }

            /// <summary>
            /// This is the result of the list request.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// RPC Parameter
        /// </summary>
        public class AttrTypeGetWhereUsedListRequest
        {
            /// <summary>
            /// Id des Attributstyps,
            /// </summary>
            public string id { get; set; }
        }
        /// <summary>
        /// RPC Response
        /// </summary>
        public class AttrTypeGetWhereUsedListResponse
        {
            /// <summary>
            /// objAttrDefs lists the object attribute definitions that use the attribute type.
            /// </summary>
            public AttrDefInfo[] objAttrDefs { get; set; }
            /// <summary>
            /// relAttrDefs lists the relationship attribute definitions that use the attribute
            /// type. The two lists together cover every use that is returned.
            /// </summary>
            public RelAttrDefInfo[] relAttrDefs { get; set; }

            /// <summary>
            /// This is the result of the where-used query for the attribute type given by id.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Attributstyp in ein anderes Paket verschieben.
        /// </summary>
        public class AttrTypeMoveToRequest
        {
            /// <summary>
            /// Id des Attributstyps.
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// Id des Paketes.
            /// </summary>
            public string packageId { get; set; }
        }

        /// <summary>
        /// Attributstyp in ein anderes Paket verschieben.
        /// </summary>
        public class AttrTypeMoveToResponse
        {
            /// <summary>
            /// The attribute type is meant to move into the package given by packageId.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Aus einer Liste einen (Enum-)Wert entfernen.
        /// </summary>
        public class AttrTypeRemoveEnumValueRequest
        {
            /// <summary>
            /// Id des Attributstyps.
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// Enumarationswert der aus der Liste entfernt werden soll.
            /// </summary>
            public string enumValue { get; set; }
        }

        /// <summary>
        /// Aus einer Liste einen (Enum-)Wert entfernen.
        /// </summary>
        public class AttrTypeRemoveEnumValueResponse
        {
            /// <summary>
            /// The single enumValue from the request is meant to be removed from the list.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Festlegen der Liste mit gültigen Enum-Werten.
        /// </summary>
        public class AttrTypeSetEnumValueIndicesRequest
        {
            /// <summary>
            /// Id des Attributstyps
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// Liste der gültigen (Enum-)Werte des Attributstyps.
            /// </summary>
            public string[] enumValueList { get; set; }
        }

        /// <summary>
        /// Festlegen der Liste mit gültigen Enum-Werten.
        /// </summary>
        public class AttrTypeSetEnumValueIndicesResponse
        {
            /// <summary>
            /// The sent enumValueList replaces the list of valid enum values as a whole.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Attributstyp aktualisieren.
        /// </summary>
        public class AttrTypeUpdateRequest
        {
            /// <summary>
            /// Info-Objekt des zu aktualisierenden Attribute-Typs.
            /// </summary>
            public AttrTypeInfo attrTypeInfo { get; set; }
        }

        /// <summary>
        /// Attributstyp aktualisieren.
        /// </summary>
        public class AttrTypeUpdateResponse
        {
            /// <summary>
            /// The whole AttrTypeInfo that was sent is used for the update.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region Auth

        /// <summary>
        /// Autorisierung einer übergebenen Partei deren Berechtigungslevel auf ein gegebenes Objekt setzen.
        /// </summary>
        public class AuthAddRequest
        {
            /// <summary>
            /// Typ des autorisierten Objekts
            /// </summary>
            public AuthorizedItemType authItemType { get; set; }

            /// <summary>
            /// ID des autorisierten Objekts
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// ID der autorisierten Partei
            /// </summary>
            public string partyId { get; set; }

            /// <summary>
            /// Berechtigungsebene, Wert aus Auth-Enumeration verwenden
            /// </summary>
            public int authLevel { get; set; }

            /// <summary>
            /// auf das Objekt auswirken oder auf darunter liegenden Objektstrukturen
            /// </summary>
            public bool propagateToSubItems { get; set; }
        }

        /// <summary>
        /// Autorisierung einer übergebenen Partei deren Berechtigungslevel auf ein gegebenes Objekt setzen.
        /// </summary>
        public class AuthAddResponse
        {
            /// <summary>
            /// authLevel is a plain int holding a value of the Auth enumeration.
            /// propagateToSubItems decides whether substructures are affected as well.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Setzt die Berechtigungsebene des spezifizierten Objekts auf alle
        /// Unterobjekte bzw. Unterelemente. Wurde zuvor von vorhandene Autorisierungseinträge abgeändert, ersetzt
        /// dieser Methodenaufruf diese.
        /// </summary>
        public class AuthApplyToSubstructureRequest
        {
            /// <summary>
            /// Typ des autorisierten Objekts
            /// </summary>
            public AuthorizedItemType authItemType { get; set; }

            /// <summary>
            /// ID des autorisierten Objekts
            /// </summary>
            public string id { get; set; }
        }

        /// <summary>
        /// Setzt die Berechtigungsebene des spezifizierten Objekts auf alle
        /// Unterobjekte bzw. Unterelemente. Wurde zuvor von vorhandene Autorisierungseinträge abgeändert, ersetzt
        /// dieser Methodenaufruf diese.
        /// </summary>
        public class AuthApplyToSubstructureResponse
        {
            /// <summary>
            /// The object's own authorization level is applied to all sub-objects and replaces
            /// entries that were changed there earlier.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// gibt die verfügbaren Autorisierungsebenen
        /// </summary>
        public class AuthGetLevelsRequest
        {

        }

        /// <summary>
        /// gibt die verfügbaren Autorisierungsebenen
        /// </summary>
        public class AuthGetLevelsResponse
        {
            /// <summary>
            /// authLevelList holds the levels that are available, from which AuthAdd's authLevel
            /// values are taken.
            /// </summary>
            public AuthLevelInfo[] authLevelList { get; set; }

            /// <summary>
            /// This is the result of the level query.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Gibt Liste mit AuthAssignmentInfo-Objekten zurück, die typische Informationen zur
        /// Autorisierung von einer Partei an dem spezifizierten Objekt enthalten.
        /// </summary>
        public class AuthGetListRequest
        {
            /// <summary>
            /// Typ des autorisierten Objekts
            /// </summary>
            public AuthorizedItemType authItemType { get; set; }

            /// <summary>
            /// ID des autorisierten Objekts
            /// </summary>
            public string id { get; set; }
        }

        /// <summary>
        /// Gibt Liste mit AuthAssignmentInfo-Objekten zurück, die typische Informationen zur
        /// Autorisierung von einer Partei an dem spezifizierten Objekt enthalten.
        /// </summary>
        public class AuthGetListResponse
        {
            /// <summary>
            /// authList holds one assignment for each party authorized on the object.
            /// </summary>
            public AuthAssignmentInfo[] authList { get; set; }

            /// <summary>
            /// This is the result of the authorization list query.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Autorisierungseintrag entfernen
        /// </summary>
        public class AuthRemoveRequest
        {
            /// <summary>
            /// Typ des autorisierten Objekts
            /// </summary>
            public AuthorizedItemType authItemType { get; set; }

            /// <summary>
            /// ID des autorisierten Objekts
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// ID der autorisierten Partei
            /// </summary>
            public string partyId { get; set; }

            /// <summary>
            /// auf das Objekt auswirken oder auf darunter liegenden Objektstrukturen
            /// </summary>
            public bool propagateToSubItems { get; set; }
        }

        /// <summary>
        /// Autorisierungseintrag entfernen
        /// </summary>
        public class AuthRemoveResponse
        {
            /// <summary>
            /// Removing an entry can also reach substructures when propagateToSubItems is set.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region DevelopmentDocument

        /// <summary>
        /// RPC Parameter
        /// </summary>
        public class DevelopmentDocumentationGenerateRequest
        {
            /// <summary>
            /// Id der Dokumentation
            /// </summary>
            public string documentationId { get; set; }
        }
        /// <summary>
        /// RPC Response
        /// </summary>
        public class DevelopmentDocumentationGenerateResponse
        {
            /// <summary>
            /// ZIP-Archiv Inhalt als Base64 String
            /// </summary>
            public string htmlZipContent { get; set; }

            /// <summary>
            /// htmlZipContent holds the ZIP archive as Base64 text, and the caller has to decode it
            /// before unzipping.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// RPC Get-Parameter
        /// </summary>
        public class DevelopmentDocumentationGenerateGetResultRequest
        {
            /// <summary>
            /// jobId is the id returned by DevelopmentDocumentationGenerateStart.
            /// </summary>
            public string jobId { get; set; }
        }
        /// <summary>
        /// RPC Get-Response
        /// </summary>
        public class DevelopmentDocumentationGenerateGetResultResponse
        {
            /// <summary>
            /// Gibt an ob die Generierung abgeschlossen ist
            /// </summary>
            public bool finished { get; set; }

            /// <summary>
            /// Gibt an ob die Dokumentation erfolgreich generiert wurde
            /// </summary>
            public bool success { get; set; }

            /// <summary>
            /// Fehlermeldung, falls die Dokumentation nicht erfolgreich generiert wurde
            /// </summary>
            public string errorMessage { get; set; }

            /// <summary>
            /// Generierter Inhalt, falls die Dokumentation erfolgreich generiert wurde. Die Generierung ist dann auch beendet
            /// </summary>
            public string zipContent { get; set; }

            /// <summary>
            /// zipContent is filled only once success is true, and success implies that finished is
            /// true too. While finished is false, the job is still running and should be polled
            /// again.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// RPC Start-Parameter
        /// </summary>
        public class DevelopmentDocumentationGenerateStartRequest
        {
            /// <summary>
            /// Id der Dokumentation
            /// </summary>
            public string documentationId { get; set; }

            // Das gewünschte Ausgabeformat
            public DocumentionFormat documentationFormat { get; set; }
        }
        /// <summary>
        /// RPC Start-Response
        /// </summary>
        public class DevelopmentDocumentationGenerateStartResponse
        {
            /// <summary>
            /// Die Id des angelegten Generierungs-Auftrages
            /// </summary>
            public string jobId { get; set; }

            /// <summary>
            /// jobId is what GenerateGetResult takes to poll for the result.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// RPC Parameter
        /// </summary>
        public class DevelopmentDocumentationGenerateXmlRequest
        {
            /// <summary>
            /// Id der Dokumentation
            /// </summary>
            public string documentationId { get; set; }
        }
        /// <summary>
        /// RPC Response
        /// </summary>
        public class DevelopmentDocumentationGenerateXmlResponse
        {
            /// <summary>
            /// ZIP-Archiv Inhalt als Base64 String
            /// </summary>
            public string xmlZipContent { get; set; }

            /// <summary>
            /// xmlZipContent holds the ZIP archive as Base64 text.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// RPC Get-Parameter
        /// </summary>
        public class DevelopmentMarkupTextGetRequest
        {
            /// <summary>
            /// ID der Dokumentation
            /// </summary>
            public string documentationId { get; set; }

            /// <summary>
            /// Typ des dokumentierbaren Elementes
            /// </summary>
            public DocumentableItemType itemType { get; set; }

            /// <summary>
            /// Die ID des Items, fuer das der Tag geholt werden soll
            /// </summary>
            public string itemId { get; set; }
        }
        /// <summary>
        /// RPC Get-Response
        /// </summary>
        public class DevelopmentMarkupTextGetResponse
        {
            /// <summary>
            /// Der zur Id gehoerige Markuptext
            /// </summary>
            public string markupText { get; set; }

            /// <summary>
            /// markupText is the text stored for the item within the documentation.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// RPC Parameter
        /// </summary>
        public class DevelopmentMarkupTextSaveRequest
        {
            /// <summary>
            /// ID der Dokumentation
            /// </summary>
            public string documentationId { get; set; }

            /// <summary>
            /// Typ des dokumentierbaren Elementes
            /// </summary>
            public DocumentableItemType itemType { get; set; }

            /// <summary>
            /// Die ID des Items, fuer das der Tag gesetzt werden soll
            /// </summary>
            public string itemId { get; set; }

            /// <summary>
            /// Der zu setzende Markuptext
            /// </summary>
            public string markupText { get; set; }
        }
        /// <summary>
        /// RPC Response
        /// </summary>
        public class DevelopmentMarkupTextSaveResponse
        {
            /// <summary>
            /// The markup text is saved for the combination of documentation, item type and item
            /// id.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region DevelopmentPackage

        /// <summary>
        /// RPC Parameter
        /// </summary>
        public class DevelopmentPackageGetChartsRequest
        {
            /// <summary>
            /// Name des Pakets, dessen Diagramme abgerufen werden sollen.
            /// </summary>
            public string packageName { get; set; }
        }
        /// <summary>
        /// RPC Response
        /// </summary>
        public class DevelopmentPackageGetChartsResponse
        {
            /// <summary>
            /// chartList holds the charts of the package named by packageName.
            /// </summary>
            public ObjectInfoEx[] chartList { get; set; }

            /// <summary>
            /// This is the result of the chart query.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region Documentation

        /// <summary>
        /// RPC Parameter
        /// </summary>
        public class DocumentationGetListRequest
        {
        }
        /// <summary>
        /// RPC Response
        /// </summary>
        public class DocumentationGetListResponse
        {
            /// <summary>
            /// documentations lists the documentations, whose ids the generate and markup calls
            /// take.
            /// </summary>
            public DocumentationInfo[] documentations { get; set; }

            /// <summary>
            /// This is the result of the documentation list query.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region FileContent

        #region ContentDestroy

        /// <summary>
        /// Die Parameter zum löschen des Datei-Inhaltes. Der Inhalt muss hier dann
        /// referenzlos sein, sonst gibt es einen Fehler
        /// </summary>
        public class FileContentDestroyRequest
        {
            /// <summary>
            /// Der Datei-Inhaltes-GUID
            /// </summary>
            public string uuid { get; set; }
        }

        /// <summary>
        /// Das Ergebnis der Inhalts-Löschung.
        /// </summary>
        public class FileContentDestroyResponse
        {
            /// <summary>
            /// The content to be deleted must not be referenced by anything, or the call fails.
            /// FileContentGetUsagesByUuid lists the references that are still in place.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region GetInfoByUuid

        /// <summary>
        /// Die Parameter zum Ermitteln zu Infos zu einem Datei-Inhalt.
        /// </summary>
        public class FileContentGetInfoByUuidRequest
        {
            /// <summary>
            /// Der Datei-Inhaltes-GUID
            /// </summary>
            public string uuid { get; set; }
        }

        /// <summary>
        /// Das Ergebnis der Inhalts-Abfrage.
        /// </summary>
        public class FileContentGetInfoByUuidResponse
        {
            /// <summary>
            /// Die Informationen zum Datei-Inhalt
            /// </summary>
            public FileContentInfo fileContent { get; set; }

            /// <summary>
            /// fileContent describes the content with the requested UUID.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region GetListByHash

        /// <summary>
        /// Die Parameter zum Ermitteln zu Infos zu einem Datei-Inhalt.
        /// </summary>
        public class FileContentGetListByHashRequest
        {
            /// <summary>
            /// Der Datei-Inhalts-Hash
            /// </summary>
            public string hash { get; set; }

            /// <summary>
            /// Das Maximum der zu ermittelnden FileContentInfos. 0, wenn sie alle ermittelt werden sollen.
            /// </summary>
            public int maxResults { get; set; }
        }

        /// <summary>
        /// Das Ergebnis der Inhalts-Abfrage.
        /// </summary>
        public class FileContentGetListByHashResponse
        {
            /// <summary>
            /// Die Liste der Datei-Inhalte mit dem angegebenen Hash
            /// </summary>
            public FileContentInfo[] fileContents { get; set; }

            /// <summary>
            /// If the request's maxResults is 0, every content with the hash is returned. Otherwise
            /// at most that many are returned.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region GetUsagesByUuid

        /// <summary>
        /// Die Parameter zum Ermitteln der Verwendung des Datei-Inhaltes.
        /// </summary>
        public class FileContentGetUsagesByUuidRequest
        {
            /// <summary>
            /// Der Datei-Inhaltes-GUID
            /// </summary>
            public string uuid { get; set; }
        }

        /// <summary>
        /// This response belongs to FileContentGetUsagesByUuidRequest.
        /// </summary>
        public class FileContentGetUsagesByUuidResponse
        {
            public FileContentUsageInfo[] usages { get; set; }

            /// <summary>
            /// usages lists where the content with the requested UUID is used. An entry here stops
            /// FileContentDestroy from succeeding.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region ReadContentByUuid

        /// <summary>
        /// Die Parameter zum anfordern der Datei-Inhaltes.
        /// </summary>
        public class FileContentReadContentByUuidRequest
        {
            /// <summary>
            /// Der Datei-Inhaltes-UUID
            /// </summary>
            public string uuid { get; set; }
        }

        /// <summary>
        /// Die Rückgabe der Datei-Inhaltes.
        /// </summary>
        public class FileContentReadContentByUuidResponse
        {
            /// <summary>
            /// Der Datei-Inhalt
            /// </summary>
            public string content { get; set; }

            /// <summary>
            /// This is the content addressed by its content UUID, not by a file id.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region UpdateByUuid

        /// <summary>
        /// Parameter zum Hinzufügen oder updaten der Inhaltstabelle für eine gegebene Inhalts-UUID
        /// </summary>
        public class FileContentUpdateByUuidRequest
        {
            /// <summary>
            /// Die Inhalts-UUID
            /// </summary>
            public string uuid { get; set; }

            /// <summary>
            /// Die Größe der zu schreibenden Inhaltsdatei
            /// </summary>
            public Int64 size { get; set; }

            /// <summary>
            /// Die Datei-Hashs der zu schreibenden Inhaltsdatei
            /// </summary>
            public string hash { get; set; }
        }

        /// <summary>
        /// Ergebnis der UpdateByUuid-Anfrage
        /// </summary>
        public class FileContentUpdateByUuidResponse
        {
            /// <summary>
            /// The request records size and hash for the given content UUID. The request comment
            /// says it either adds or updates the table entry.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #endregion

        #region FileStorage

        #region DestroyContentVersion

        /// <summary>
        /// Die Parameter zum löschen der Datei-Inhaltsversion
        /// </summary>
        public class FileDestroyContentVersionRequest
        {
            /// <summary>
            /// Die Datei-GUID
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// Die Inhaltsversion der Datei
            /// </summary>
            public Int64 version { get; set; }
        }

        /// <summary>
        /// Das Ergebnis der Inhalts-Löschung.
        /// </summary>
        public class FileDestroyContentVersionResponse
        {
            /// <summary>
            /// Only the one content version given by id and version is meant to be removed.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region GetContentVersions

        /// <summary>
        /// Die Parameter zum Ermitteln der des Datei-Inhaltes mit seinen verschiedenen
        /// Versionen.
        /// </summary>
        public class FileGetContentVersionsRequest
        {
            /// <summary>
            /// Die Datei-GUID
            /// </summary>
            public string id { get; set; }
        }

        /// <summary>
        /// Das Ergebnis der Inhalts-Abfrage.
        /// </summary>
        public class FileGetContentVersionsResponse
        {
            /// <summary>
            /// Die Liste aller Dateiversionen, mit ihren Beschreibungs- sowie Dateidaten
            /// </summary>
            public ContentVersionInfo[] contentVersionList { get; set; }

            /// <summary>
            /// contentVersionList holds every version of the file, with its description and file
            /// data.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region GetIceVaultUrl

        /// <summary>
        /// Die Parameter zum holen der IceVault-Url
        /// </summary>
        public class FileGetIceVaultUrlReadRequest
        {
            /// <summary>
            /// Die Datei-GUID
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// Die Datei-Version
            /// </summary>
            public Int64 version { get; set; }

            /// <summary>
            /// Client if true Server URL if false
            /// </summary>
            public bool clientUrl { get; set; }
        }

        /// <summary>
        /// Das Ergebnis der IceVault-URL-Anfrage.
        /// </summary>
        public class FileGetIceVaultUrlReadResponse
        {
            /// <summary>
            /// The request's clientUrl flag decides whether this is the client URL (true) or the
            /// server URL (false) for the given file id and version.
            /// </summary>
            public string url { get; set; }

            /// <summary>
            /// This is the result of the URL request.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region ReadContent

        /// <summary>
        /// Die Parameter zum anfordern der Datei-Inhaltes.
        /// </summary>
        public class FileReadContentRequest
        {
            /// <summary>
            /// Die Datei-GUID
            /// </summary>
            public string id { get; set; }
        }

        /// <summary>
        /// Die Rückgabe der Datei-Inhaltes.
        /// </summary>
        public class FileReadContentResponse
        {
            /// <summary>
            /// Der Datei-Inhalt
            /// </summary>
            public string content { get; set; }

            /// <summary>
            /// content holds the file's content as a single string. For partial reads, use
            /// FileReadContentPart.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region ReadContentPart

        /// <summary>
        /// Die Parameter für das lesen der Datei-Inhaltes.
        /// </summary>
        public class FileReadContentPartRequest
        {
            /// <summary>
            /// Die Datei-GUID
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// Die Versionsnummer des Datei Inhaltes
            /// </summary>
            public Int64 version { get; set; }

            /// <summary>
            /// Der Offset vom Teil des Datei Inhaltes
            /// </summary>
            public Int64 partOffset { get; set; }

            /// <summary>
            /// Die Byte größe des zu lesenden Dateiinhaltesteiles.
            /// </summary>
            public int partSize { get; set; }
        }

        /// <summary>
        /// Die Rückgabe des Datei-Inhaltes.
        /// </summary>
        public class FileReadContentPartResponse
        {
            /// <summary>
            /// Die Größe des gesamten Dateiinhaltes in Bytes
            /// </summary>
            public int totalContentSize { get; set; }

            /// <summary>
            /// Der Dateiinhaltsteil
            /// </summary>
            public string partContent { get; set; }

            /// <summary>
            /// partContent holds the requested slice, starting at partOffset and at most partSize
            /// long. totalContentSize lets the caller work out how many further reads are needed.
            /// For example, a total of 10,000 with parts of 4,096 takes three reads, at offsets 0,
            /// 4,096 and 8,192.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region WriteContentPartComplete

        /// <summary>
        /// RPC Parameter
        /// </summary>
        public class FileWriteContentPartCompleteRequest
        {
            /// <summary>
            /// Id des Folder Objekts der Inhalt zum speichern zugewiesen werden soll.
            /// </summary>
            public string folderId { get; set; }

            /// <summary>
            /// Upload Id
            /// </summary>
            public string uploadId { get; set; }

            /// <summary>
            /// Correlation Id
            /// </summary>
            public string correlationId { get; set; }

            /// <summary>
            /// Anzahl übertragener Daten Blöcke die in den Dateiinhalt geschrieben werden sollen
            /// </summary>
            public int partCount { get; set; }
        }
        /// <summary>
        /// RPC Response
        /// </summary>
        public class FileWriteContentPartCompleteResponse
        {
            /// <summary>
            /// This ends the chunked upload started by FileWriteContentPartStart. Its request gives
            /// partCount, the number of blocks sent with Continue that are to be written into the
            /// content. The uploadId can then be passed as FileWriteVersionRequest.uploadId to turn
            /// the content into a file version.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region WriteContentPartContinue

        /// <summary>
        /// RPC Parameter
        /// </summary>
        public class FileWriteContentPartContinueRequest
        {
            /// <summary>
            /// Id des Folder Objekts der Inhalt zum speichern zugewiesen werden soll.
            /// </summary>
            public string folderId { get; set; }

            /// <summary>
            /// Upload Id
            /// </summary>
            public string uploadId { get; set; }

            /// <summary>
            /// Correlation Id
            /// </summary>
            public string correlationId { get; set; }

            /// <summary>
            /// Anzahl der Datenblöcke
            /// </summary>
            public int partNumber { get; set; }

            /// <summary>
            /// Offset
            /// </summary>
            public long offset { get; set; }

            /// <summary>
            /// Der zu übertragende Dateiinhalt
            /// </summary>
            public string content { get; set; }
        }

        /// <summary>
        /// RPC Response
        /// </summary>
        public class FileWriteContentPartContinueResponse
        {
            /// <summary>
            /// Each Continue call sends one block together with the folderId, uploadId and
            /// correlationId from the Start response. The block's partNumber and byte offset are
            /// part of the request.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region WriteContentPartStart

        /// <summary>
        /// RPC Parameter
        /// </summary>
        public class FileWriteContentPartStartRequest
        {
            /// <summary>
            /// Id des Folder Objekts der Inhalt zum speichern zugewiesen werden soll.
            /// </summary>
            public string folderId { get; set; }

            /// <summary>
            /// Name des zu verwendenden IceVaults
            /// </summary>
            public string vaultName { get; set; }

            /// <summary>
            /// Die Größe der zu schreibenden Dateiinhaltsdaten 
            /// </summary>
            public Int64 fileSize { get; set; }

            /// <summary>
            /// Der Datei-Hash-Code
            /// </summary>
            public string fileHash { get; set; }
        }
        /// <summary>
        /// RPC Response
        /// </summary>
        public class FileWriteContentPartStartResponse
        {
            /// <summary>
            /// Die Upload Id
            /// </summary>
            public string uploadId { get; set; }

            /// <summary>
            /// Die "Korrelation" Id
            /// </summary>
            public string correlationId { get; set; }

            /// <summary>
            /// This response starts a chunked upload. The uploadId and correlationId it returns are
            /// the same two values that the Continue and Complete requests send back, so a client
            /// must keep both for the whole upload.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region WriteVersion

        /// <summary>
        /// RPC Parameter
        /// </summary>
        public class FileWriteVersionRequest
        {
            /// <summary>
            /// Die Id des zu erzeugenden Versionsdatei-Objekt
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// Die ID einer vorherigen Datei-Inhaltsübertragung bzw. Inhaltsdatei
            /// </summary>
            public string uploadId { get; set; }

            /// <summary>
            /// Die Beschreibung der Versionsdatei bzw. des Versionsdatei-Objektes
            /// </summary>
            public string description { get; set; }

            /// <summary>
            /// Der Dateiname 
            /// </summary>
            public string fileName { get; set; }

            /// <summary>
            /// Sollte die Datei in einem neuen Dateiobjekt als erste Version gespeichert werden?
            /// </summary>
            public bool newFileVersion { get; set; }
        }
        /// <summary>
        /// RPC Response
        /// </summary>
        public class FileWriteVersionResponse
        {
            /// <summary>
            /// Der erzeugte Datei-Version Info mit allen relevanten Dateidaten
            /// <remarks>Auch die Revisionsnummer
            /// der Datei wird in erhöht, wenn die Datei versioniert wurde, ebenso die Dateiversions-Vorgänger-Id
            /// etc.</remarks>
            /// </summary>
            public ContentVersionInfo contentVersionInfo { get; set; }

            /// <summary>
            /// contentVersionInfo describes the version just written. When a version was created,
            /// the file's revision number and predecessor id in it are already updated.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #endregion

        #region Folder

        #region Create

        /// <summary>
        /// Neues Verzeichnis anlegen.
        /// </summary>
        public class FolderCreateRequest
        {
            /// <summary>
            /// Id des Verzeichnisses, dem das neue Verzeichnis zugeordnet werden soll.
            /// </summary>
            public string parentId { get; set; }

            /// <summary>
            /// Name des Verzeichnisses.
            /// </summary>
            public string name { get; set; }

            /// <summary>
            /// Beschreibung des Verzeichnisses.
            /// </summary>
            public string description { get; set; }
        }

        /// <summary>
        /// Neues Verzeichnis anlegen.
        /// </summary>
        public class FolderCreateResponse
        {
            /// <summary>
            /// Id des neuen Verzeichnisses.
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// id is the id of the new folder, created under parentId.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region CreateKey

        /// <summary>
        /// RPC Parameter
        /// </summary>
        public class FolderCreateKeyRequest
        {
            /// <summary>
            /// Id des zu taggenden Ordners
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// Der zu „vergebene“ Schlüssel für den Ordner.
            /// </summary>
            public string key { get; set; }

        }

        /// <summary>
        /// RPC Response
        /// </summary>
        public class FolderCreateKeyResponse
        {
            /// <summary>
            /// After this call succeeds, the key can be used with FolderGetInfoByKey and
            /// FolderGetListByKeyPattern.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region DeleteKey

        /// <summary>
        /// RPC Parameter
        /// </summary>
        public class FolderDeleteKeyRequest
        {
            /// <summary>
            /// Id des zu un-taggenden Ordners
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// Der zu löschende Schlüssel
            /// </summary>
            public string key { get; set; }

        }

        /// <summary>
        /// RPC Response
        /// </summary>
        public class FolderDeleteKeyResponse
        {
            /// <summary>
            /// The key removed here is then gone from FolderGetKeyList.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region Destroy

        /// <summary>
        /// Löscht ein Verzeichnis.
        /// </summary>
        public class FolderDestroyRequest
        {
            /// <summary>
            /// ID des zu löschenden Verzeichnisses.
            /// </summary>
            public string id { get; set; }
        }

        /// <summary>
        /// Löscht ein Verzeichnis.
        /// </summary>
        public class FolderDestroyResponse
        {
            /// <summary>
            /// The folder with the given id is meant to be removed.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region ExportData

        /// <summary>
        /// RPC Parameter
        /// </summary>
        public class FolderExportDataXmlRequest
        {
            /// <summary>
            /// Die ID des zu exportierenden Folders
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// Wird der Inhalt "geziptt", sollte dieser Pramater auf true gesetzt werden.
            /// </summary>
            public bool zipped { get; set; }


            /// <summary>
            /// Wird auch die Struktur der Unterordner exportiert (rekursiv)?
            /// </summary>
            public bool folderStructure { get; set; }
            /// <summary>
            /// Wird auch der Dateiinhalt exportiert? Wird true übergeben, wird die Struktur
            /// zwingend auch exportiert!
            /// </summary>
            public bool fileContent { get; set; }
        }
        /// <summary>
        /// RPC Response
        /// </summary>
        public class FolderExportDataXmlResponse
        {
            /// <summary>
            /// Der exportierte Inhalt als xml oder das komprimierte GZIP Byte Array Base64-kodiert
            /// als String
            /// </summary>
            public string xmlContent { get; set; }

            /// <summary>
            /// Die Assoziativen UUIDs (Key= Datei-Id, Value = UUID des Dateiinhaltes)
            /// </summary>
            public KeyValuePair_String_String[] exportUuids2Ids { get; set; }

            /// <summary>
            /// This is the result of the XML export. xmlContent holds either plain XML or Base64
            /// text of the GZIP bytes, depending on the request's zipped flag. exportUuids2Ids maps
            /// file ids to content UUIDs, and those UUIDs are what a later import's
            /// importUuids2Uuids uses as keys.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region GetDetails

        /// <summary>
        /// RPC Parameter
        /// </summary>
        public class FolderGetDetailsRequest
        {
            /// <summary>
            /// Folder ID
            /// </summary>
            public string id { get; set; }
        }
        /// <summary>
        /// RPC Response
        /// </summary>
        public class FolderGetDetailsResponse
        {
            /// <summary>
            /// Folder Info des gewünschten Folders
            /// </summary>
            public FolderInfoEx folderInfo { get; set; }

            /// <summary>
            /// Folder Info des gewünschten Parent-Folders (sofern vorhanden)
            /// </summary>
            public FolderInfoEx parentFolderInfo { get; set; }

            /// <summary>
            /// Liste der Folder Infos der Child-Folders (sofern vorhanden)
            /// </summary>
            public FolderInfoEx[] childFolderList { get; set; }

            /// <summary>
            /// parentFolderInfo and childFolderList are filled only where a parent or children
            /// exist, so a caller should expect them to be absent.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region GetInfo

        /// <summary>
        /// Die Parameter zum ermitteln der Folder-Info
        /// </summary>
        public class FolderGetInfoRequest
        {
            /// <summary>
            /// Folder ID
            /// </summary>
            public string id { get; set; }
        }

        /// <summary>
        /// Ergebnis der Folder-Info-Anfrage
        /// </summary>
        public class FolderGetInfoResponse
        {
            /// <summary>
            /// Folder Info 
            /// </summary>
            public FolderInfoEx folderInfo { get; set; }

            /// <summary>
            /// folderInfo is looked up by folder id.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region GetInfoByKey

        /// <summary>
        /// Die Parameter zum ermitteln der Folder-Info
        /// </summary>
        public class FolderGetInfoByKeyRequest
        {
            /// <summary>
            /// Der Key des zu ermittelnden Folders
            /// </summary>
            public string key { get; set; }
        }

        /// <summary>
        /// Ergebnis der Folder-Info-Anfrage
        /// </summary>
        public class FolderGetInfoByKeyResponse
        {
            /// <summary>
            /// Folder Info 
            /// </summary>
            public FolderInfoEx folderInfo { get; set; }

            /// <summary>
            /// folderInfo is looked up by a key that was set with FolderCreateKey.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region GetKeyList

        /// <summary>
        /// RPC Parameter
        /// </summary>
        public class FolderGetKeyListRequest
        {
            /// <summary>
            /// Die Id des Folders, dessen Schlüsselliste abgerufen werden soll
            /// </summary>
            public string id { get; set; }

        }

        /// <summary>
        /// RPC Response.
        /// </summary>
        public class FolderGetKeyListResponse
        {

            /// <summary>
            /// Die Schlüsselliste
            /// </summary>
            public string[] keyList { get; set; }

            /// <summary>
            /// keyList holds the keys set on the folder through FolderCreateKey, minus any removed
            /// with FolderDeleteKey.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }
        #endregion

        #region GetListByKeyPattern

        /// <summary>
        /// Die Parameter zum ermitteln der FolderInfo-Liste
        /// </summary>
        public class FolderGetListByKeyPatternRequest
        {
            /// <summary>
            /// Key Muster nach dem Folder-Info-Elemente gesucht werden sollen.
            /// </summary>
            public string keyPattern { get; set; }

        }

        /// <summary>
        /// Ergebnis der Folder-Info-Liste-Anfrage mit dem angegebenen Key-Muster
        /// </summary>
        public class FolderGetListByKeyPatternResponse
        {
            /// <summary>
            /// Die Folder-Info-Struktur-Liste
            /// </summary>
            public FolderInfoEx[] folderInfoList { get; set; }

            /// <summary>
            /// folderInfoList holds every folder with a key that matches keyPattern.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region GetObjects

        /// <summary>
        /// Die Parameter zum ermitteln der objektinhalte
        /// </summary>
        public class FolderGetObjectsRequest
        {
            /// <summary>
            /// Folder ID
            /// </summary>
            public string id { get; set; }
        }

        /// <summary>
        /// Ergebnis der Objekt-Info-Anfrage
        /// </summary>
        public class FolderGetObjectsResponse
        {
            public ObjectInfoEx[] objectList { get; set; }

            /// <summary>
            /// objectList holds the object contents of the folder given by id, with no count limit.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region GetSomeObjects

        /// <summary>
        /// Die Parameter zum ermitteln der objektinhalte
        /// </summary>
        public class FolderGetSomeObjectsRequest
        {
            /// <summary>
            /// Folder ID
            /// </summary>
            public string id { get; set; }
            /// <summary>
            /// Die Anzahl der zu ermittelnden Objekte des Folders. Ist der Wert kleiner 1, so wird die maximale Anzahl ermittelt
            /// </summary>
            public int maxCount { get; set; }
            
        }

        /// <summary>
        /// Ergebnis der Objekt-Info-Anfrage
        /// </summary>
        public class FolderGetSomeObjectsResponse
        {
            /// <summary>
            /// Die ermittelten Objekte
            /// </summary>
            public ObjectInfoEx[] objectList { get; set; }

            /// <summary>
            /// With maxCount below 1, the largest possible number of objects is returned rather
            /// than none.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region ImportDataXml

        /// <summary>
        /// RPC Parameter
        /// </summary>
        public class FolderImportDataXmlRequest
        {
            /// <summary>
            /// Die ID des zu importierenden Folders
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// Der zu verwendende IceVault-Name für eventuell zu importierende Dateiinhalte.
            /// </summary>
            public string vaultName { get; set; }

            /// <summary>
            /// Sind die KeyValues an den Folders schon im Xml enthalten?
            /// </summary>
            public bool keysIncluded { get; set; }

            /// <summary>
            /// Der zu importierende XML-Inhalt
            /// </summary>
            public string xmlContent { get; set; }

            /// <summary>
            /// Die Assoziativen alte UUIDs den neuen Content UUIDs (Key= alte Datei-UUID, Value = neue UUID des Dateiinhaltes).
            /// Falls leer wird keiner der Content Dateien importiert (weil möglicherweise schon existent)
            /// </summary>
            public KeyValuePair_String_String[] importUuids2Uuids { get; set; }
        }
        /// <summary>
        /// RPC Response
        /// </summary>
        public class FolderImportDataXmlResponse
        {
            /// <summary>
            /// In the one-shot import the whole XML arrives in xmlContent. An empty
            /// importUuids2Uuids means that no content files are imported.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }
        #endregion

        #region ImportDataXml

        /// <summary>
        /// Nachdem die Datei aufgeteilt wurde, können die Einzelnen Blöcke händig übertragen werden
        /// </summary>
        public class FolderImportDataXmlContentPartContinueRequest
        {

            /// <summary>
            /// Die ID des zu importierenden Folders
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// Die Upload id des Start Requests
            /// </summary>
            public string uploadId { get; set; }

            /// <summary>
            /// Die Sequenznummer des Contents
            /// </summary>
            public int sequenceNumber { get; set; }

            /// <summary>
            /// Der zu importierende Content
            /// </summary>
            public string content { get; set; }

        }
        /// <summary>
        /// Resultat der Datei-Teile-Übertragung
        /// </summary>
        public class FolderImportDataXmlContentPartContinueResponse
        {
            /// <summary>
            /// Continue requests carry a sequenceNumber and no byte offset, so the position of each
            /// XML part is given by that number alone.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region ImportDataXml

        /// <summary>
        /// Beendet den Datei-Übertragungsablauf
        /// </summary>
        public class FolderImportDataXmlContentPartFinishRequest
        {
            /// <summary>
            /// Die ID des zu importierenden Folders
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// Der zu verwendende IceVault-Name für eventuell zu importierende Dateiinhalte.
            /// </summary>
            public string vaultName { get; set; }

            /// <summary>
            /// Sind die KeyValues an den Folders schon im Xml enthalten?
            /// </summary>
            public bool keysIncluded { get; set; }

            /// <summary>
            /// Die Upload ID, welche von der Start Methode zurück gegeben wurde
            /// </summary>
            public string uploadId { get; set; }

            /// <summary>
            /// Die Anzahl der Dateiteile
            /// </summary>
            public int numberOfParts { get; set; }

            /// <summary>
            /// Die Assoziativen alte UUIDs den neuen Content UUIDs (Key= alte Datei-UUID, Value = neue UUID des Dateiinhaltes).
            /// Falls leer oder null wird keiner der Content Dateien importiert (weil möglicherweise schon existent)
            /// </summary>
            public KeyValuePair_String_String[] importUuids2Uuids { get; set; }

        }
        /// <summary>
        /// Resultat des Datei-Import
        /// </summary>
        public class FolderImportDataXmlContentPartFinishResponse
        {
            /// <summary>
            /// Finish repeats the folder id, vault name and keysIncluded flag of the one-shot
            /// FolderImportDataXml request, and also gives the uploadId and numberOfParts. Its UUID
            /// map may be empty or null, and in that case no content files are imported.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region ImportDataXml

        /// <summary>
        /// Die Start Anfrage zum Teile-Übertragen eines Dateiinhaltes.
        /// </summary>
        public class FolderImportDataXmlContentPartStartRequest
        {
            /// <summary>
            /// Die ID des zu importierenden Folders
            /// </summary>
            public string id { get; set; }

        }
        /// <summary>
        /// Die Start Antwort vom Server, mit allen notwendigen Korrelations Informationen um einen Dateiteil zu übertragen.
        /// </summary>
        public class FolderImportDataXmlContentPartStartResponse
        {
            /// <summary>
            /// Die Server Upload Id
            /// </summary>
            public string uploadId { get; set; }

            /// <summary>
            /// This starts the chunked XML import. The uploadId returned here is sent with every
            /// Continue request and with the Finish request of the same import.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region MoveTo

        /// <summary>
        /// Verschiebt ein Verzeichnis.
        /// </summary>
        public class FolderMoveToRequest
        {
            /// <summary>
            /// ID des Verzeichnisses.
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// ID des neuen Parent-Verzeichnisses.
            /// </summary>
            public string parentFolderId { get; set; }
        }

        /// <summary>
        /// Verschiebt ein Verzeichnis.
        /// </summary>
        public class FolderMoveToResponse
        {
            /// <summary>
            /// The folder is meant to move under parentFolderId.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region Update

        /// <summary>
        /// Aktualisiert die Info bzw. Struktur des Folders
        /// </summary>
        public class FolderUpdateRequest
        {
            /// <summary>
            /// Die FolderInfo mit der die Folder Informationen aktualisiert werden sollen.
            /// Achtung! Die Changer, Creator etc. Daten werden aus den UserContext Information ermittelt!
            /// </summary>
            public FolderInfoEx folderInfo { get; set; }
        }

        /// <summary>
        /// Aktualisiert die Info bzw. Struktur des Folders
        /// </summary>
        public class FolderUpdateResponse
        {
            /// <summary>
            /// Changer, creator and similar fields come from the user context, not from the
            /// FolderInfoEx that was sent.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #endregion

        #region GuiService

        /// <summary>
        /// RPC Get-Parameter
        /// </summary>
        public class GuiServiceGetRelationshipsRequest
        {
            /// <summary>
            /// Id Liste der Objekte zu der die verbundenen Beziehungen abgerufen werden sollen.
            /// </summary>
            public string[] objectIdList { get; set; }

            /// <summary>
            /// Bestimmte Beziehungen die abgerufen werden sollen
            /// </summary>
            public string[] relationshipIdList { get; set; }
        }
        /// <summary>
        /// RPC Get-Response
        /// </summary>
        public class GuiServiceGetRelationshipsResponse
        {
            /// <summary>
            /// Die Beziehungen
            /// </summary>
            public RelationshipInfo[] relationshipList { get; set; }

            /// <summary>
            /// relationshipList holds the relationships for the requested object ids, narrowed to
            /// relationshipIdList.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// RPC Sync-Parameter
        /// </summary>
        public class GuiServiceSyncDataRequest
        {
            /// <summary>
            /// Die synchronisierten Objekte des GUI
            /// </summary>
            public string[] guiObjectList { get; set; }

            /// <summary>
            /// Die synchronisierten Beziehungen des GUI
            /// </summary>
            public string[] guiRelationshipList { get; set; }
        }
        /// <summary>
        /// RPC Sync-Response
        /// </summary>
        public class GuiServiceSyncDataResponse
        {
            /// <summary>
            /// Gelöschte Objekte, welche im GUI entfernt werden müssen
            /// </summary>
            public string[] deletedObjectList { get; set; }

            /// <summary>
            /// Gelöschte Beziehungen, welche im GUI entfernt werden müssen
            /// </summary>
            public string[] deletedRelationshipList { get; set; }

            /// <summary>
            /// Geänderte/Neue Objekte, welche im GUI eingetragen (aktualisiert) werden müssen
            /// </summary>
            public ObjectInfoEx[] objectList { get; set; }

            /// <summary>
            /// Geänderte/Neue Beziehungen, welche im GUI eingetragen (aktualisiert) werden müssen
            /// </summary>
            public RelationshipInfo[] relationshipList { get; set; }

            /// <summary>
            /// The four lists tell the editor what to remove and what to insert or refresh, set
            /// against the object and relationship lists it sent.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// RPC Parameter
        /// </summary>
        public class GuiServiceSyncModelRequest
        {
            /// <summary>
            /// Die synchronisierten Objekttypen, die für die GUI verwendet wurden
            /// </summary>
            public string[] guiObjectTypeNameList { get; set; }

            /// <summary>
            /// Die synchronisierten Beziehungstypen, die für die GUI verwendet wurden
            /// </summary>
            public string[] guiRelationshipTypeNameList { get; set; }

            /// <summary>
            /// Die synchronisierten Packages, die für die GUI verwendet wurden
            /// </summary>
            public string[] guiPackageNameList { get; set; }

            /// <summary>
            /// Synchronisationsmodus
            /// </summary>
            public SyncMode syncMode { get; set; }
        }
        /// <summary>
        /// RPC Response
        /// </summary>
        public class GuiServiceSyncModelResponse
        {
            /// <summary>
            /// This holds the names of object types, from the sent list, that the editor must
            /// remove.
            /// </summary>
            public string[] deletedObjectTypeNameList { get; set; }
            /// <summary>
            /// This holds the names of relationship types that the editor must remove.
            /// </summary>
            public string[] deletedRelationshipTypeNameList { get; set; }
            /// <summary>
            /// This holds the names of packages that the editor must remove.
            /// </summary>
            public string[] deletedPackageNameList { get; set; }
            /// <summary>
            /// This holds object type details that the editor must insert or refresh. The request's
            /// syncMode governs the sync.
            /// </summary>
            public ObjTypeDetails[] objectTypeList { get; set; }
            /// <summary>
            /// This holds relationship type details that the editor must insert or refresh.
            /// </summary>
            public RelTypeDetails[] relationshipTypeList { get; set; }

            /// <summary>
            /// Like every response in this file, this one carries a serviceResult alongside its
            /// data.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// RPC Parameter
        /// </summary>
        public class GuiServiceSyncObjectsAndRelationshipsRequest
        {
            /// <summary>
            /// Die synchronisierten Objekte des GUI
            /// </summary>
            public string[] objectIdList { get; set; }

            /// <summary>
            /// Die synchronisierten Beziehungen des GUI
            /// </summary>
            public string[] relationshipIdList { get; set; }
        }

        /// <summary>
        /// RPC Response
        /// </summary>
        public class GuiServiceSyncObjectsAndRelationshipsResponse
        {
            /// <summary>
            /// Gelöschte Objekte, welche im GUI entfernt werden müssen
            /// </summary>
            public string[] deletedObjectIdList { get; set; }

            /// <summary>
            /// Gelöschte Beziehungen, welche im GUI entfernt werden müssen
            /// </summary>
            public string[] deletedRelationshipIdList { get; set; }

            /// <summary>
            /// This holds only deletions: the ids that were sent and that the editor must now
            /// remove.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        #endregion

        #region NumberRange

        /// <summary>
        /// Parameter zum anlegen einer Nummernreihe mit den für UI relevanten Informationen, Min/Max Wert muss expliziert dazu angegeben werden
        /// </summary>
        public class NumberRangeCreateRequest
        {
            /// <summary>
            /// Der Name der Nummernreihe (wird für CreateNext verwendet)
            /// </summary>
            public string name { get; set; }

            /// <summary>
            /// Der relevante Name für die Nummernreihe nach außen
            /// </summary>
            public string displayName { get; set; }

            /// <summary>
            /// Die Beschreibung über die Nummernreihe
            /// </summary>
            public string description { get; set; }

            /// <summary>
            /// Der minimale Wert für die Nummernreihe
            /// </summary>
            public Int64 minValue { get; set; }

            /// <summary>
            /// Der maximale Wert für die Nummernreihe
            /// </summary>
            public Int64 maxValue { get; set; }
        }

        /// <summary>
        /// Die Erzeugte Nummernreihen-ID
        /// </summary>
        public class NumberRangeCreateResponse
        {
            /// <summary>
            /// Die Nummernreihen-Id
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// id is the id of the new number range. minValue and maxValue have to be given
            /// explicitly.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Parameter zum löschen einer Nummernreihe.
        /// </summary>
        public class NumberRangeDeleteRequest
        {
            /// <summary>
            /// Der Name der Nummernreihe
            /// </summary>
            public string id { get; set; }
        }

        /// <summary>
        /// Das Ergebnis der Nummernreihen Löschung
        /// </summary>
        public class NumberRangeDeleteResponse
        {
            /// <summary>
            /// The request's id field is described as the range's name.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Parameter zum ermitteln einer Nummernreihenmit den für UI relevanten Informationen
        /// </summary>
        public class NumberRangeGetInfoRequest
        {
            /// <summary>
            /// Der Name der Nummernreihe
            /// </summary>
            public string id { get; set; }
        }

        /// <summary>
        /// Die Resultate zur Nummernreihen-Anfrage
        /// </summary>
        public class NumberRangeGetInfoResponse
        {
            /// <summary>
            /// numberRangeInfo holds the information the UI needs for one number range.
            /// </summary>
            public NumberRangeInfo numberRangeInfo { get; set; }

            /// <summary>
            /// This is the result of the single range query.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Parameter zum ermitteln alle Nummernreihen mit den für UI relevanten Informationen
        /// </summary>
        public class NumberRangeGetListRequest
        {
        }

        /// <summary>
        /// Die Resultate zur Nummernreihen-Anfrage
        /// </summary>
        public class NumberRangeGetListResponse
        {
            /// <summary>
            /// numberRangeList holds an entry for every number range.
            /// </summary>
            public NumberRangeInfo[] numberRangeList { get; set; }

            /// <summary>
            /// This is the result of the list query.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Parameter der Anfrage zum holen des nächsten Wertes mit dem Blockgröße
        /// </summary>
        public class NumberRangeGetNextValueBlockRequest
        {
            /// <summary>
            /// Der Name der Nummernreihe
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// Die Blockgröße
            /// </summary>
            public int blockSize { get; set; }
        }

        /// <summary>
        /// Die Ergebnisse der Anfrage zum holen des nächsten Wertes mit dem Blockgröße
        /// </summary>
        public class NumberRangeGetNextValueBlockResponse
        {
            /// <summary>
            /// Der blockweise berechnete Wert. Dieser Wert soll nach außen nicht genutzt werden
            /// </summary>
            public Int64 value { get; set; }

            /// <summary>
            /// value is computed block-wise for the given blockSize and is not meant to be used
            /// outside.
            /// </summary>
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// Die Parameter für die Anfrage zum Ermitteln der nächsten Werte.
        /// </summary>
        public class NumberRangeGetNextValuePreviewsRequest
        {
            /// <summary>
            /// Die Nummernreihen-Ids.
            /// </summary>
            public string[] ids { get; set; }
        }

        #endregion
    }
}
