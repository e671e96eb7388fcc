/*
 * Wraps the StudioService web-service proxy behind the interface types for folder lookups, folder
 * object listings, folder moves and updates, XML data import (whole or in uploaded parts), and GUI
 * relationship and sync queries. Every public method follows one pattern: log the request, convert
 * the arguments to proxy types, call m_pProxy with the current m_authenticationTicket, and convert
 * any returned data back only when the proxy reports success. The proxy hands back a new ticket
 * through an out parameter written straight into m_authenticationTicket, so every call depends on
 * the ticket left by the previous one. Exceptions never leave a method; they become a failed
 * ServiceResult.
 */
using System;
using System.Collections.Generic;
using System.Web.Services.Protocols;

using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient
{
	/// <summary>
	/// Web-Services-Client Adapter für den StudioService.
	/// </summary>
	public partial class StudioServiceWebServiceClient : IStudioServiceImpl, IStudioService
	{
		/// <summary>
		/// Fetches a folder together with its parent and its child folders in one proxy round trip,
		/// handing all three back through out parameters.
		/// </summary>
		public ServiceResult FolderGetDetails (string id
            , out FolderInfoEx folderInfo
            , out FolderInfoEx parentFolderInfo
            , out FolderInfoEx[] childFolderList)
        {
            LogMethodHeader("FolderGetDetails");
            LogMethodParams(MethodParametersType.Request
                , "id"             , "[" + id + "]"
            );

			// Every out parameter is set to null before the try block, so a caller sees null for
			// any value the proxy did not return or that was never converted because an exception
			// occurred.
			ServiceResult                                                   pServiceResult       = null;
			folderInfo       = null;
			parentFolderInfo = null;
			childFolderList  = null;

			try
			{
				// Argument conversion sits inside the try block, so a failing conversion turns
				// into a technical failure result instead of an exception for the caller.
				var                                                         wsId                 = Convert.ToWS_String(id);
				Proxy.FolderInfoEx                                          wsFolderInfo         = null;
				Proxy.FolderInfoEx                                          wsParentFolderInfo   = null;
				Proxy.FolderInfoEx[]                                        wsChildFolderList    = null;
				// m_authenticationTicket goes in as the first argument and comes back as the last
				// out argument, so the field is replaced by whatever ticket the service returns
				// with this call.
				var wsServiceResult = m_pProxy.FolderGetDetails(m_authenticationTicket, wsId, out wsFolderInfo, out wsParentFolderInfo, out wsChildFolderList, out m_authenticationTicket);
				// Results are only converted when the proxy reports success; on a service-level
				// failure the out parameters stay null. If wsServiceResult itself were null,
				// reading Success would throw and the catch block would report it as a technical
				// failure.
				if (wsServiceResult.Success)
				{
					// If one of these three conversions throws, the out parameters already
					// assigned above keep their converted values while the method still reports
					// failure.
					folderInfo       = Convert.ToInterface_FolderInfoEx(wsFolderInfo);
					parentFolderInfo = Convert.ToInterface_FolderInfoEx(wsParentFolderInfo);
					childFolderList  = Convert.ToInterface_Array_FolderInfoEx(wsChildFolderList);
				}
				// The interface result is built only after the data conversions, so a conversion
				// exception skips this line and is reported through the catch block instead.
				pServiceResult = CreateServiceResult(wsServiceResult);
                // A failed result reaching this line came from the service itself and is logged as
                // a Service failure; the Technical category is used only in the catch block.
                LogServiceResult(pServiceResult, FailedServiceResultType.Service);
                // Only the shape of the response is logged, never its contents: a present folder
                // logs as "<FolderInfoEx>", a missing one as "<FolderInfoEx, null>", and three
                // child folders as "<Array, Length=3>".
                if (pServiceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                        , "folderInfo"      , "<FolderInfoEx" + ( folderInfo      == null ? ", null" : "" ) + ">"
                        , "parentFolderInfo", "<FolderInfoEx" + ( parentFolderInfo== null ? ", null" : "" ) + ">"
                        , "childFolderList" , "<Array, "      + ( childFolderList == null ? "null" : "Length=" + childFolderList.Length.ToString() ) + ">"
                    );
                }
			}
			catch (Exception ex)
			{
				// Any exception from conversion, the proxy call or logging ends here and is turned
				// into a failed result, so callers check Success instead of catching exceptions.
				pServiceResult = CreateServiceResultFailed(ex);
                LogServiceResult(pServiceResult, FailedServiceResultType.Technical);
			}
			// Always returns a non-null result when CreateServiceResult and
			// CreateServiceResultFailed do; the out parameters are meaningful only when Success is
			// true.
			return pServiceResult;
		}

		
		/// <summary>
		/// Looks up a single folder by its id and returns it through folderInfo, which stays null
		/// unless the service reports success.
		/// </summary>
		public ServiceResult FolderGetInfo (string id
            , out FolderInfoEx folderInfo)
        {
            LogMethodHeader("FolderGetInfo");
            LogMethodParams(MethodParametersType.Request
                , "id"             , "[" + id + "]"
            );

			ServiceResult                                                   pServiceResult       = null;
			folderInfo       = null;

			try
			{
				var                                                         wsId                 = Convert.ToWS_String(id);
				Proxy.FolderInfoEx                                          wsFolderInfo         = null;
				// As in every method here, the ticket passed in is replaced by the ticket returned
				// through the last out argument.
				var wsServiceResult = m_pProxy.FolderGetInfo(m_authenticationTicket, wsId, out wsFolderInfo, out m_authenticationTicket);
				if (wsServiceResult.Success)
				{
					folderInfo       = Convert.ToInterface_FolderInfoEx(wsFolderInfo);
				}
				pServiceResult = CreateServiceResult(wsServiceResult);
                LogServiceResult(pServiceResult, FailedServiceResultType.Service);
                if (pServiceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                        , "folderInfo"      , "<FolderInfoEx" + ( folderInfo      == null ? ", null" : "" ) + ">"
                    );
                }
			}
			catch (Exception ex)
			{
				pServiceResult = CreateServiceResultFailed(ex);
                LogServiceResult(pServiceResult, FailedServiceResultType.Technical);
			}
			return pServiceResult;
		}

		
		/// <summary>
		/// Same lookup as FolderGetInfo but addressed by key instead of id; the key is logged in
		/// brackets exactly as received, so a null key logs as "[]".
		/// </summary>
		public ServiceResult FolderGetInfoByKey (string key
            , out FolderInfoEx folderInfo)
        {
            LogMethodHeader("FolderGetInfoByKey");
            LogMethodParams(MethodParametersType.Request
                , "key"             , "[" + key + "]"
            );

			ServiceResult                                                   pServiceResult       = null;
			folderInfo       = null;

			try
			{
				var                                                         wsKey                = Convert.ToWS_String(key);
				Proxy.FolderInfoEx                                          wsFolderInfo         = null;
				// The converted key is sent where FolderGetInfo sends the id; the proxy call shape
				// is otherwise identical.
				var wsServiceResult = m_pProxy.FolderGetInfoByKey(m_authenticationTicket, wsKey, out wsFolderInfo, out m_authenticationTicket);
				if (wsServiceResult.Success)
				{
					folderInfo       = Convert.ToInterface_FolderInfoEx(wsFolderInfo);
				}
				pServiceResult = CreateServiceResult(wsServiceResult);
                LogServiceResult(pServiceResult, FailedServiceResultType.Service);
                if (pServiceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                        , "folderInfo"      , "<FolderInfoEx" + ( folderInfo      == null ? ", null" : "" ) + ">"
                    );
                }
			}
			catch (Exception ex)
			{
				pServiceResult = CreateServiceResultFailed(ex);
                LogServiceResult(pServiceResult, FailedServiceResultType.Technical);
			}
			return pServiceResult;
		}

		
		/// <summary>
		/// Returns the list of keys the service associates with the folder id, as a string array
		/// that stays null unless the call succeeds.
		/// </summary>
		public ServiceResult FolderGetKeyList (string id
            , out string[] keyList)
        {
            LogMethodHeader("FolderGetKeyList");
            LogMethodParams(MethodParametersType.Request
                , "id"             , "[" + id + "]"
            );

			ServiceResult                                                   pServiceResult       = null;
			keyList          = null;

			try
			{
				var                                                         wsId                 = Convert.ToWS_String(id);
				string[]		                                            wsKeyList            = null;
				var wsServiceResult = m_pProxy.FolderGetKeyList(m_authenticationTicket, wsId, out wsKeyList, out m_authenticationTicket);
				if (wsServiceResult.Success)
				{
					// The string array goes through the interface conversion like the object
					// arrays do, so any mapping rules of Convert also apply to plain key lists.
					keyList          = Convert.ToInterface_Array_String(wsKeyList);
				}
				pServiceResult = CreateServiceResult(wsServiceResult);
                LogServiceResult(pServiceResult, FailedServiceResultType.Service);
                if (pServiceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                        , "keyList"      , "<Array, "      + ( keyList       == null ? "null" : "Length=" + keyList.Length.ToString() ) + ">"
                    );
                }
			}
			catch (Exception ex)
			{
				pServiceResult = CreateServiceResultFailed(ex);
                LogServiceResult(pServiceResult, FailedServiceResultType.Technical);
			}
			return pServiceResult;
		}

		
		/// <summary>
		/// Returns every folder the service matches against keyPattern; the pattern is passed
		/// through unchanged apart from string conversion, so its matching syntax is whatever the
		/// service accepts.
		/// </summary>
		public ServiceResult FolderGetListByKeyPattern (string keyPattern
            , out FolderInfoEx[] folderInfoList)
        {
            LogMethodHeader("FolderGetListByKeyPattern");
            LogMethodParams(MethodParametersType.Request
                , "keyPattern"             , "[" + keyPattern + "]"
            );

			ServiceResult                                                   pServiceResult       = null;
			folderInfoList   = null;

			try
			{
				var                                                         wsKeyPattern         = Convert.ToWS_String(keyPattern);
				Proxy.FolderInfoEx[]                                        wsFolderInfoList     = null;
				// An empty match and a null array both reach the conversion below; the response
				// log distinguishes them as "Length=0" and "null".
				var wsServiceResult = m_pProxy.FolderGetListByKeyPattern(m_authenticationTicket, wsKeyPattern, out wsFolderInfoList, out m_authenticationTicket);
				if (wsServiceResult.Success)
				{
					folderInfoList   = Convert.ToInterface_Array_FolderInfoEx(wsFolderInfoList);
				}
				pServiceResult = CreateServiceResult(wsServiceResult);
                LogServiceResult(pServiceResult, FailedServiceResultType.Service);
                if (pServiceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                        , "folderInfoList"      , "<Array, "      + ( folderInfoList       == null ? "null" : "Length=" + folderInfoList.Length.ToString() ) + ">"
                    );
                }
			}
			catch (Exception ex)
			{
				pServiceResult = CreateServiceResultFailed(ex);
                LogServiceResult(pServiceResult, FailedServiceResultType.Technical);
			}
			return pServiceResult;
		}

		
		/// <summary>
		/// Lists the objects contained in a folder, with no limit on the number returned by this
		/// client.
		/// </summary>
		public ServiceResult FolderGetObjects (string id
            , out ObjectInfoEx[] objectList)
        {
            LogMethodHeader("FolderGetObjects");
            LogMethodParams(MethodParametersType.Request
                , "id"             , "[" + id + "]"
            );

			ServiceResult                                                   pServiceResult       = null;
			objectList       = null;

			try
			{
				var                                                         wsId                 = Convert.ToWS_String(id);
				Proxy.ObjectInfoEx[]                                        wsObjectList         = null;
				var wsServiceResult = m_pProxy.FolderGetObjects(m_authenticationTicket, wsId, out wsObjectList, out m_authenticationTicket);
				if (wsServiceResult.Success)
				{
					objectList       = Convert.ToInterface_Array_ObjectInfoEx(wsObjectList);
				}
				pServiceResult = CreateServiceResult(wsServiceResult);
                LogServiceResult(pServiceResult, FailedServiceResultType.Service);
                if (pServiceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                        , "objectList"      , "<Array, "      + ( objectList       == null ? "null" : "Length=" + objectList.Length.ToString() ) + ">"
                    );
                }
			}
			catch (Exception ex)
			{
				pServiceResult = CreateServiceResultFailed(ex);
                LogServiceResult(pServiceResult, FailedServiceResultType.Technical);
			}
			return pServiceResult;
		}

		
		/// <summary>
		/// Bounded variant of FolderGetObjects: maxCount is forwarded to the service, and how the
		/// service treats zero or negative values is decided there, not here.
		/// </summary>
		public ServiceResult FolderGetSomeObjects(string id
            , int maxCount
            , out ObjectInfoEx[] objectList)
        {
            LogMethodHeader("FolderGetSomeObjects");
            // Numeric arguments are logged in brackets like strings, so a limit of 50 appears as
            // "[50]".
            LogMethodParams(MethodParametersType.Request
                , "id"             , "[" + id + "]"
                , "maxCount"       , "[" + maxCount.ToString() + "]"
            );

			ServiceResult                                                   pServiceResult       = null;
			objectList       = null;

			try
			{
				var                                                         wsId                 = Convert.ToWS_String(id);
				// maxCount goes through the same Convert layer as the strings, keeping all type
				// mapping in one place.
				var                                                         wsMaxCount           = Convert.ToWS_Int32(maxCount);
				Proxy.ObjectInfoEx[]                                        wsObjectList         = null;
				var wsServiceResult = m_pProxy.FolderGetSomeObjects(m_authenticationTicket, wsId, wsMaxCount, out wsObjectList, out m_authenticationTicket);
				if (wsServiceResult.Success)
				{
					objectList       = Convert.ToInterface_Array_ObjectInfoEx(wsObjectList);
				}
				pServiceResult = CreateServiceResult(wsServiceResult);
                LogServiceResult(pServiceResult, FailedServiceResultType.Service);
                if (pServiceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                        , "objectList"      , "<Array, "      + ( objectList       == null ? "null" : "Length=" + objectList.Length.ToString() ) + ">"
                    );
                }
			}
			catch (Exception ex)
			{
				pServiceResult = CreateServiceResultFailed(ex);
                LogServiceResult(pServiceResult, FailedServiceResultType.Technical);
			}
			return pServiceResult;
		}

		
		/// <summary>
		/// Imports XML data into a folder in a single call, sending the whole content as one byte
		/// array; for content sent in pieces, the Start, Continue and Finish methods below are used
		/// instead.
		/// </summary>
		public ServiceResult FolderImportDataXml(string id
            , string vaultName
            , bool keysIncluded
            , byte[] xmlContent
            , Dictionary<string, string> importUuids2Uuids)
        {
            LogMethodHeader("FolderImportDataXml");
            // Large inputs are summarized rather than dumped: a 2048-byte payload logs as "<Array,
            // Length=2048>" and a mapping with 5 entries as "<Dictionary, Count=5>".
            LogMethodParams(MethodParametersType.Request
                , "id"               , "[" + id + "]"
                , "vaultName"        , "[" + vaultName + "]"
                , "keysIncluded"     , "[" + keysIncluded.ToString() + "]"
                , "xmlContent"       , "<Array, "      + ( xmlContent      == null ? "null" : "Length=" + xmlContent.Length.ToString() ) + ">"
                , "importUuids2Uuids", "<Dictionary, " + ( importUuids2Uuids == null ? "null" : "Count="  + importUuids2Uuids.Count.ToString() ) + ">"
            );

			ServiceResult                                                   pServiceResult       = null;

			try
			{
				var                                                         wsId                 = Convert.ToWS_String(id);
				var                                                         wsVaultName          = Convert.ToWS_String(vaultName);
				var                                                         wsKeysIncluded       = Convert.ToWS_Boolean(keysIncluded);
				// Despite its name, wsXmlTicket holds the converted XML content bytes and is
				// passed in the content position of the proxy call.
				var                                                         wsXmlTicket          = Convert.ToWS_Array_Byte(xmlContent);
				// The identifier mapping dictionary is converted into the proxy's form here; a
				// null dictionary is passed to Convert as is.
				var                                                         wsImportUuids2Uuids  = Convert.ToWS_Dictionary_String_String(importUuids2Uuids);
				// No data comes back besides the result and the refreshed ticket, so no
				// success-only conversion block follows.
				var wsServiceResult = m_pProxy.FolderImportDataXml(m_authenticationTicket, wsId, wsVaultName, wsKeysIncluded, wsXmlTicket, wsImportUuids2Uuids, out m_authenticationTicket);
								pServiceResult = CreateServiceResult(wsServiceResult);
                LogServiceResult(pServiceResult, FailedServiceResultType.Service);
                if (pServiceResult.Success)
                {
                    // With no output values, the success log records only that a response arrived.
                    LogMethodParams(MethodParametersType.Response
                    );
                }
			}
			catch (Exception ex)
			{
				pServiceResult = CreateServiceResultFailed(ex);
                LogServiceResult(pServiceResult, FailedServiceResultType.Technical);
			}
			return pServiceResult;
		}

		
		/// <summary>
		/// Sends one part of a multi-part XML import, identified by the uploadId obtained from
		/// FolderImportDataXmlContentPartStart and by its sequenceNumber.
		/// </summary>
		public ServiceResult FolderImportDataXmlContentPartContinue(string id
            , string uploadId
            , int sequenceNumber
            , byte[] content)
        {
            LogMethodHeader("FolderImportDataXmlContentPartContinue");
            LogMethodParams(MethodParametersType.Request
                , "id"             , "[" + id + "]"
                , "uploadId"       , "[" + uploadId + "]"
                , "sequenceNumber" , "[" + sequenceNumber.ToString() + "]"
                , "content"        , "<Array, "      + ( content  == null ? "null" : "Length=" + content.Length.ToString() ) + ">"
            );

			ServiceResult                                                   pServiceResult       = null;

			try
			{
				var                                                         wsId                 = Convert.ToWS_String(id);
				var                                                         wsUploadId           = Convert.ToWS_String(uploadId);
				// The sequence number is forwarded unchanged; checking order, gaps or duplicates
				// is left entirely to the service.
				var                                                         wsSequenceNumber     = Convert.ToWS_Int32(sequenceNumber);
				var                                                         wsContent            = Convert.ToWS_Array_Byte(content);
				var wsServiceResult = m_pProxy.FolderImportDataXmlContentPartContinue(m_authenticationTicket, wsId, wsUploadId, wsSequenceNumber, wsContent, out m_authenticationTicket);
								pServiceResult = CreateServiceResult(wsServiceResult);
                LogServiceResult(pServiceResult, FailedServiceResultType.Service);
                if (pServiceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                    );
                }
			}
			catch (Exception ex)
			{
				pServiceResult = CreateServiceResultFailed(ex);
                LogServiceResult(pServiceResult, FailedServiceResultType.Technical);
			}
			return pServiceResult;
		}

		
		/// <summary>
		/// Completes a multi-part import: the same uploadId used for the parts is sent together
		/// with numberOfParts and the import options that the single-call FolderImportDataXml sends
		/// with its content.
		/// </summary>
		public ServiceResult FolderImportDataXmlContentPartFinish(string id
            , string vaultName
            , bool keysIncluded
            , string uploadId
            , int numberOfParts
            , Dictionary<string, string> importUuids2Uuids)
        {
            LogMethodHeader("FolderImportDataXmlContentPartFinish");
            LogMethodParams(MethodParametersType.Request
                , "id"               , "[" + id + "]"
                , "vaultName"        , "[" + vaultName + "]"
                , "keysIncluded"     , "[" + keysIncluded.ToString() + "]"
                , "uploadId"         , "[" + uploadId + "]"
                , "numberOfParts"    , "[" + numberOfParts.ToString() + "]"
                , "importUuids2Uuids", "<Dictionary, " + ( importUuids2Uuids == null ? "null" : "Count="  + importUuids2Uuids.Count.ToString() ) + ">"
            );

			ServiceResult                                                   pServiceResult       = null;

			try
			{
				var                                                         wsId                 = Convert.ToWS_String(id);
				var                                                         wsVaultName          = Convert.ToWS_String(vaultName);
				var                                                         wsKeysIncluded       = Convert.ToWS_Boolean(keysIncluded);
				// Here wsXmlTicket carries the converted uploadId string, placed where the
				// single-call import places its content.
				var                                                         wsXmlTicket          = Convert.ToWS_String(uploadId);
				// numberOfParts is passed as given; with parts numbered in the Continue calls,
				// this count lets the service tell whether all of them arrived.
				var                                                         wsNumberOfParts      = Convert.ToWS_Int32(numberOfParts);
				var                                                         wsImportUuids2Uuids  = Convert.ToWS_Dictionary_String_String(importUuids2Uuids);
				// Like the single-call import, this returns only a result and the refreshed
				// ticket.
				var wsServiceResult = m_pProxy.FolderImportDataXmlContentPartFinish(m_authenticationTicket, wsId, wsVaultName, wsKeysIncluded, wsXmlTicket, wsNumberOfParts, wsImportUuids2Uuids, out m_authenticationTicket);
								pServiceResult = CreateServiceResult(wsServiceResult);
                LogServiceResult(pServiceResult, FailedServiceResultType.Service);
                if (pServiceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                    );
                }
			}
			catch (Exception ex)
			{
				pServiceResult = CreateServiceResultFailed(ex);
                LogServiceResult(pServiceResult, FailedServiceResultType.Technical);
			}
			return pServiceResult;
		}

		
		/// <summary>
		/// Opens a multi-part XML import for the folder and returns the uploadId that
		/// FolderImportDataXmlContentPartContinue and FolderImportDataXmlContentPartFinish take as
		/// an argument.
		/// </summary>
		public ServiceResult FolderImportDataXmlContentPartStart(string id
            , out string uploadId)
        {
            LogMethodHeader("FolderImportDataXmlContentPartStart");
            LogMethodParams(MethodParametersType.Request
                , "id"             , "[" + id + "]"
            );

			ServiceResult                                                   pServiceResult       = null;
			uploadId         = null;

			try
			{
				var                                                         wsId                 = Convert.ToWS_String(id);
				string                                                      wsUploadId           = null;
				var wsServiceResult = m_pProxy.FolderImportDataXmlContentPartStart(m_authenticationTicket, wsId, out wsUploadId, out m_authenticationTicket);
				if (wsServiceResult.Success)
				{
					// uploadId is only set on success, so a caller that proceeds to upload parts
					// after a failed start would pass null.
					uploadId         = Convert.ToInterface_String(wsUploadId);
				}
				pServiceResult = CreateServiceResult(wsServiceResult);
                LogServiceResult(pServiceResult, FailedServiceResultType.Service);
                if (pServiceResult.Success)
                {
                    // Unlike the array outputs, the upload id is logged with its full value in
                    // brackets.
                    LogMethodParams(MethodParametersType.Response
                        , "uploadId"      , "[" + uploadId + "]"
                    );
                }
			}
			catch (Exception ex)
			{
				pServiceResult = CreateServiceResultFailed(ex);
                LogServiceResult(pServiceResult, FailedServiceResultType.Technical);
			}
			return pServiceResult;
		}

		
		/// <summary>
		/// Moves a folder under a new parent folder; both ids are converted and sent, and nothing
		/// but the result comes back.
		/// </summary>
		public ServiceResult FolderMoveTo(string id
            , string parentFolderId)
        {
            LogMethodHeader("FolderMoveTo");
            LogMethodParams(MethodParametersType.Request
                , "id"             , "[" + id + "]"
                , "parentFolderId" , "[" + parentFolderId + "]"
            );

			ServiceResult                                                   pServiceResult       = null;

			try
			{
				var                                                         wsId                 = Convert.ToWS_String(id);
				var                                                         wsParentFolderId     = Convert.ToWS_String(parentFolderId);
				// The proxy returns no folder data, so the caller must fetch the folder again to
				// see its new parent.
				var wsServiceResult = m_pProxy.FolderMoveTo(m_authenticationTicket, wsId, wsParentFolderId, out m_authenticationTicket);
								pServiceResult = CreateServiceResult(wsServiceResult);
                LogServiceResult(pServiceResult, FailedServiceResultType.Service);
                if (pServiceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                    );
                }
			}
			catch (Exception ex)
			{
				pServiceResult = CreateServiceResultFailed(ex);
                LogServiceResult(pServiceResult, FailedServiceResultType.Technical);
			}
			return pServiceResult;
		}

		
		/// <summary>
		/// Sends a complete folder description to the service for updating; the service identifies
		/// the folder from the data in folderInfo, since no separate id is passed.
		/// </summary>
		public ServiceResult FolderUpdate(FolderInfoEx folderInfo)
        {
            LogMethodHeader("FolderUpdate");
            // The folder object is logged only as present or null, not field by field.
            LogMethodParams(MethodParametersType.Request
                , "folderInfo"             , "<FolderInfoEx" + ( folderInfo == null ? ", null" : "" ) + ">"
            );

			ServiceResult                                                   pServiceResult       = null;

			try
			{
				// The interface object is converted to the proxy type inside the try block, so a
				// conversion failure becomes a technical failure result.
				Proxy.FolderInfoEx                                          wsFolderInfo         = Convert.ToWS_FolderInfoEx(folderInfo);
				var wsServiceResult = m_pProxy.FolderUpdate(m_authenticationTicket, wsFolderInfo, out m_authenticationTicket);
								pServiceResult = CreateServiceResult(wsServiceResult);
                LogServiceResult(pServiceResult, FailedServiceResultType.Service);
                if (pServiceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                    );
                }
			}
			catch (Exception ex)
			{
				pServiceResult = CreateServiceResultFailed(ex);
                LogServiceResult(pServiceResult, FailedServiceResultType.Technical);
			}
			return pServiceResult;
		}

		
		/// <summary>
		/// Fetches relationship records for the given object ids and relationship ids in one call;
		/// the two arrays are sent independently and either may be null or empty.
		/// </summary>
		public ServiceResult GuiServiceGetRelationships(string[] objectIdList
            , string[] relationshipIdList
            , out RelationshipInfo[] relationshipList)
        {
            LogMethodHeader("GuiServiceGetRelationships");
            LogMethodParams(MethodParametersType.Request
                , "objectIdList"          , "<Array, " + ( objectIdList == null       ? "null" : "Length=" + objectIdList.Length.ToString() ) + ">"
                , "relationshipIdList"    , "<Array, " + ( relationshipIdList == null ? "null" : "Length=" + relationshipIdList.Length.ToString() ) + ">"
            );

			ServiceResult                                                   pServiceResult       = null;
			relationshipList = null;

			try
			{
				// Both id lists go through the same string-array conversion, and any null handling
				// for them lives in Convert.
				var                                                         wsObjectIdList       = Convert.ToWS_Array_String(objectIdList);
				var                                                         wsRelationshipIdList = Convert.ToWS_Array_String(relationshipIdList);
				Proxy.RelationshipInfo[]                                    wsRelationshipList   = null;
				var wsServiceResult = m_pProxy.GuiServiceGetRelationships(m_authenticationTicket, wsObjectIdList, wsRelationshipIdList, out wsRelationshipList, out m_authenticationTicket);
				if (wsServiceResult.Success)
				{
					relationshipList = Convert.ToInterface_Array_RelationshipInfo(wsRelationshipList);
				}
				pServiceResult = CreateServiceResult(wsServiceResult);
                LogServiceResult(pServiceResult, FailedServiceResultType.Service);
                if (pServiceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                        , "relationshipList"      , "<Array, "      + ( relationshipList       == null ? "null" : "Length=" + relationshipList.Length.ToString() ) + ">"
                    );
                }
			}
			catch (Exception ex)
			{
				pServiceResult = CreateServiceResultFailed(ex);
                LogServiceResult(pServiceResult, FailedServiceResultType.Technical);
			}
			return pServiceResult;
		}

		
		/// <summary>
		/// Sends the object and relationship ids currently held by the caller and receives four
		/// lists back: ids of deleted objects and relationships, plus object and relationship data.
		/// </summary>
		public ServiceResult GuiServiceSyncData(string[] guiObjectList
            , string[] guiRelationshipList
            , out string[] deletedObjectList
            , out string[] deletedRelationshipList
            , out ObjectInfoEx[] objectList
            , out RelationshipInfo[] relationshipList)
        {
            LogMethodHeader("GuiServiceSyncData");
            LogMethodParams(MethodParametersType.Request
                , "guiObjectList"          , "<Array, " + ( guiObjectList == null       ? "null" : "Length=" + guiObjectList.Length.ToString() ) + ">"
                , "guiRelationshipList"    , "<Array, " + ( guiRelationshipList == null ? "null" : "Length=" + guiRelationshipList.Length.ToString() ) + ">"
            );

			ServiceResult                                                   pServiceResult       = null;
			// All four out arrays start as null and are only filled together on success.
			deletedObjectList       = null;
			deletedRelationshipList = null;
			objectList              = null;
			relationshipList        = null;

			try
			{
				var                                                         wsGuiObjectList      = Convert.ToWS_Array_String(guiObjectList);
				var                                                         wsGuiRelationshipList= Convert.ToWS_Array_String(guiRelationshipList);
				string[]                                                    wsDeletedObjectList  = null;
				string[]                                                    wsDeletedRelationshipList = null;
				Proxy.ObjectInfoEx[]                                        wsObjectList         = null;
				Proxy.RelationshipInfo[]                                    wsRelationshipList   = null;
				// Six data arguments and the ticket travel in one round trip, so the four returned
				// lists all come from the same service call.
				var wsServiceResult = m_pProxy.GuiServiceSyncData(m_authenticationTicket, wsGuiObjectList, wsGuiRelationshipList, out wsDeletedObjectList, out wsDeletedRelationshipList, out wsObjectList, out wsRelationshipList, out m_authenticationTicket);
				if (wsServiceResult.Success)
				{
					// The four conversions run in order; if a later one throws, earlier lists keep
					// their converted values even though the method reports failure.
					deletedObjectList       = Convert.ToInterface_Array_String(wsDeletedObjectList);
					deletedRelationshipList = Convert.ToInterface_Array_String(wsDeletedRelationshipList);
					objectList              = Convert.ToInterface_Array_ObjectInfoEx(wsObjectList);
					relationshipList        = Convert.ToInterface_Array_RelationshipInfo(wsRelationshipList);
				}
				pServiceResult = CreateServiceResult(wsServiceResult);
                LogServiceResult(pServiceResult, FailedServiceResultType.Service);
                if (pServiceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                        , "deletedObjectList"      , "<Array, " + ( deletedObjectList == null       ? "null" : "Length=" + deletedObjectList.Length.ToString() ) + ">"
                        , "deletedRelationshipList", "<Array, " + ( deletedRelationshipList == null ? "null" : "Length=" + deletedRelationshipList.Length.ToString() ) + ">"
                        , "objectList"             , "<Array, " + ( objectList == null              ? "null" : "Length=" + objectList.Length.ToString() ) + ">"
                        , "relationshipList"       , "<Array, " + ( relationshipList == null        ? "null" : "Length=" + relationshipList.Length.ToString() ) + ">"
                    );
                }
			}
			catch (Exception ex)
			{
				// Failures here, including exceptions raised while logging the four response
				// arrays, surface as a failed result logged as Technical.
				pServiceResult = CreateServiceResultFailed(ex);
                LogServiceResult(pServiceResult, FailedServiceResultType.Technical);
			}
			return pServiceResult;
		}
	}
}
