/*
 * Wraps number range, object attribute definition and object operations of a web service proxy
 * behind the Interface service types, with one method per remote operation. Every method follows
 * the same path: it logs the call name and request values, converts each argument with a Convert
 * helper, and calls m_pProxy with the current authentication ticket. It copies converted outputs
 * back only when the reply reports success, then turns the reply into an Interface.ServiceResult
 * and logs it. The m_authenticationTicket field is shared state: each call sends it and receives
 * the replacement through an out argument, so every call sends the ticket left by the call before
 * it. Exceptions thrown inside each try block become failed results instead of propagating.
 */
using System;
using System.Net;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using StudioClient = RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.WebServiceClient
{
    public partial class StudioServiceWebServiceClient : Interface.IStudioServiceImpl, Interface.IStudioService
    {
        #region Service Implementations

        /// <summary>
        /// Forwards number range id to the proxy's NumberRangeDelete and returns only a
        /// ServiceResult, so the caller learns the outcome solely from that result.
        /// </summary>
        public Interface.ServiceResult NumberRangeDelete(string id)
        {
            // The header and request parameters are logged before the try block, so they appear
            // even when the call later fails.
            LogMethodHeader("NumberRangeDelete");

            // Request values are passed as name/value pairs, with strings wrapped in square
            // brackets, so a null id and an empty id both log as [].
            LogMethodParams(MethodParametersType.Request
                , "id", $"[{id}]"
                );

            // Assigned on both the normal path and in the catch block before it is returned.
            Interface.ServiceResult result = null;

            try
            {
                // Arguments are mapped to their web service form inside the try, so an exception
                // during conversion is caught below just like one from the proxy call.
                string ws_id = Convert.ToWS_String(id);

                // The ticket field is sent and then replaced by the proxy's out value in the same
                // call, so the next method called on this instance sends the ticket returned here.
                var ws_result = m_pProxy.NumberRangeDelete(
                    m_authenticationTicket
                    , ws_id
                    , out m_authenticationTicket);

                var success = ws_result.Success;

                // If the proxy returned null, reading ws_result.Success above already throws, and
                // the catch block turns that into a Technical failure instead.
                result = CreateServiceResult(ws_result);

                // Service marks a failure reported inside the reply, as opposed to the Technical
                // type used for exceptions.
                LogServiceResult(result, FailedServiceResultType.Service);

                // Response values are logged only for a successful result; this method has no
                // outputs, so only the Response type is passed.
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                        );
                }
            }
            catch(System.Exception ex)
            {
                // Any exception from conversion, the proxy call or result creation becomes a
                // failed ServiceResult built from the exception, so callers receive a result
                // rather than an exception.
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Fetches the record for number range id; numberRangeInfo is converted from
        /// StudioClient.NumberRangeInfo only when the reply's Success is true, so on any failure
        /// the caller gets null together with a failed result.
        /// </summary>
        public Interface.ServiceResult NumberRangeGetInfo(string id, out Interface.NumberRangeInfo numberRangeInfo)
        {
            LogMethodHeader("NumberRangeGetInfo");

            LogMethodParams(MethodParametersType.Request
                , "id", $"[{id}]"
                );

            Interface.ServiceResult result = null;

            // An out parameter must be assigned on every path; setting it before the try gives
            // callers null when the proxy throws or the reply reports failure.
            numberRangeInfo = null;

            try
            {
                string ws_id = Convert.ToWS_String(id);

                StudioClient.NumberRangeInfo ws_numberRangeInfo = null;

                var ws_result = m_pProxy.NumberRangeGetInfo(
                    m_authenticationTicket
                    , ws_id
                    , out ws_numberRangeInfo
                    , out m_authenticationTicket);

                // Checked on the raw reply rather than the converted result, so the conversion
                // runs only for successful replies.
                if (ws_result.Success)
                {
                    numberRangeInfo = Convert.ToInterface_NumberRangeInfo(ws_numberRangeInfo);
                }

                result = CreateServiceResult(ws_result);

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success)
                {
                    // Objects are logged by type name only, e.g. <NumberRangeInfo>, or
                    // <NumberRangeInfo, null> when the service succeeded but the converted record
                    // is null; field contents never reach the log.
                    LogMethodParams(MethodParametersType.Response
                        , nameof(numberRangeInfo), $"<{nameof(Interface.NumberRangeInfo)}{(numberRangeInfo == null ? ", null" : "")}>"
                        );
                }
            }
            catch(System.Exception ex)
            {
                // Same exception handling as the other methods: the out value keeps the null set
                // above.
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Retrieves the list of number ranges from the proxy, whose only input is the ticket; the
        /// array is converted with ToInterface_Array_NumberRangeInfo only on success.
        /// </summary>
        public Interface.ServiceResult NumberRangeGetList(out Interface.NumberRangeInfo[] numberRangeList)
        {
            LogMethodHeader("NumberRangeGetList");

            // There are no request arguments, so only the Request type is logged.
            LogMethodParams(MethodParametersType.Request
                );

            Interface.ServiceResult result = null;

            // Null is what the caller sees on failure, which differs from a successful empty list
            // if the service returns one.
            numberRangeList = null;

            try
            {
                StudioClient.NumberRangeInfo[] ws_numberRangeList = null;

                var ws_result = m_pProxy.NumberRangeGetList(
                    m_authenticationTicket
                    , out ws_numberRangeList
                    , out m_authenticationTicket);

                if (ws_result.Success)
                {
                    numberRangeList = Convert.ToInterface_Array_NumberRangeInfo(ws_numberRangeList);
                }

                result = CreateServiceResult(ws_result);

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success)
                {
                    // Arrays are logged by length only: a 5-element list gives <Array, Length=5>,
                    // a null array gives <Array, null>.
                    LogMethodParams(MethodParametersType.Response
                        , nameof(numberRangeList), $"<Array, {(numberRangeList == null ? "null" : $"Length={numberRangeList.Length}")}>"
                        );
                }
            }
            catch(System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Sends number range id and blockSize to the proxy's NumberRangeGetNextValueBlock and
        /// returns, through value, the long the service reports.
        /// </summary>
        public Interface.ServiceResult NumberRangeGetNextValueBlock(string id, int blockSize, out long value)
        {
            LogMethodHeader("NumberRangeGetNextValueBlock");

            // Integers are formatted with ToString inside brackets, so a blockSize of 10 logs as
            // [10].
            LogMethodParams(MethodParametersType.Request
                , "id", $"[{id}]"
                , nameof(blockSize), $"[{blockSize.ToString()}]"
                );

            Interface.ServiceResult result = null;

            // 0 is also what callers see on failure, so a value of 0 does not by itself mean
            // success; the returned result must be checked.
            value = 0L;

            try
            {
                string ws_id = Convert.ToWS_String(id);

                // This method does not check blockSize's range before conversion; zero and
                // negative sizes are passed on as given.
                int ws_blockSize = Convert.ToWS_Int32(blockSize);

                long ws_value = 0L;

                var ws_result = m_pProxy.NumberRangeGetNextValueBlock(
                    m_authenticationTicket
                    , ws_id
                    , ws_blockSize
                    , out ws_value
                    , out m_authenticationTicket);

                if (ws_result.Success)
                {
                    // Converted only on success, so value stays 0 for failed replies and for
                    // exceptions.
                    value = Convert.ToInterface_Int64(ws_value);
                }

                result = CreateServiceResult(ws_result);

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success)
                {
                    // Unlike array outputs, the returned number is logged in full.
                    LogMethodParams(MethodParametersType.Response
                        , nameof(value), $"[{value.ToString()}]"
                        );
                }
            }
            catch(System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Requests preview values for several number ranges in one call; the ids array and the
        /// returned previewValues array are passed through conversion without comparing their
        /// lengths.
        /// </summary>
        public Interface.ServiceResult NumberRangeGetNextValuePreviews(string[] ids, out long[] previewValues)
        {
            LogMethodHeader("NumberRangeGetNextValuePreviews");

            // A null ids array is logged as <Array, null> and is still handed to
            // ToWS_Array_String, so how null is treated depends on that helper and the service.
            LogMethodParams(MethodParametersType.Request
                , nameof(ids), $"<Array, {(ids == null ? "null" : $"Length={ids.Length}")}>"
                );

            Interface.ServiceResult result = null;

            previewValues = null;

            try
            {
                // The whole array is converted in one call, so an exception for any element fails
                // the entire request as Technical.
                string[] ws_ids = Convert.ToWS_Array_String(ids);

                long[] ws_previewValues = null;

                var ws_result = m_pProxy.NumberRangeGetNextValuePreviews(
                    m_authenticationTicket
                    , ws_ids
                    , out ws_previewValues
                    , out m_authenticationTicket);

                if (ws_result.Success)
                {
                    // The returned longs are converted together on success; on failure
                    // previewValues stays null rather than an empty array.
                    previewValues = Convert.ToInterface_Array_Int64(ws_previewValues);
                }

                result = CreateServiceResult(ws_result);

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                        , nameof(previewValues), $"<Array, {(previewValues == null ? "null" : $"Length={previewValues.Length}")}>"
                        );
                }
            }
            catch(System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Forwards number range id to the proxy's NumberRangeReset; it has no outputs, so only the
        /// result's Success tells the caller whether the call was accepted.
        /// </summary>
        public Interface.ServiceResult NumberRangeReset(string id)
        {
            LogMethodHeader("NumberRangeReset");

            LogMethodParams(MethodParametersType.Request
                , "id", $"[{id}]"
                );

            Interface.ServiceResult result = null;

            try
            {
                string ws_id = Convert.ToWS_String(id);

                var ws_result = m_pProxy.NumberRangeReset(
                    m_authenticationTicket
                    , ws_id
                    , out m_authenticationTicket);

                var success = ws_result.Success;

                result = CreateServiceResult(ws_result);

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                        );
                }
            }
            catch(System.Exception ex)
            {
                // The exception is kept in the failed result rather than rethrown, so callers
                // cannot distinguish it from a service failure except through the result's
                // contents.
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Sends a whole NumberRangeInfo to the proxy's NumberRangeUpdate; nothing comes back
        /// except the result.
        /// </summary>
        public Interface.ServiceResult NumberRangeUpdate(Interface.NumberRangeInfo numberRangeInfo)
        {
            LogMethodHeader("NumberRangeUpdate");

            // Only the type and a null marker are logged, never the record's fields, so a null
            // argument shows as <NumberRangeInfo, null>.
            LogMethodParams(MethodParametersType.Request
                , nameof(numberRangeInfo), $"<{nameof(Interface.NumberRangeInfo)}{(numberRangeInfo == null ? ", null" : "")}>"
                );

            Interface.ServiceResult result = null;

            try
            {
                // Conversion to StudioClient.NumberRangeInfo happens inside the try, so an
                // exception while mapping the record becomes a Technical failure before any proxy
                // call is made.
                StudioClient.NumberRangeInfo ws_numberRangeInfo = Convert.ToWS_NumberRangeInfo(numberRangeInfo);

                var ws_result = m_pProxy.NumberRangeUpdate(
                    m_authenticationTicket
                    , ws_numberRangeInfo
                    , out m_authenticationTicket);

                var success = ws_result.Success;

                result = CreateServiceResult(ws_result);

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                        );
                }
            }
            catch(System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Reads the indexed flag for attribute definition id; indexed defaults to false, so false
        /// is also what callers see on failure and must be read together with the result.
        /// </summary>
        public Interface.ServiceResult ObjAttrDefGetIndexed(string id, out bool indexed)
        {
            LogMethodHeader("ObjAttrDefGetIndexed");

            LogMethodParams(MethodParametersType.Request
                , "id", $"[{id}]"
                );

            Interface.ServiceResult result = null;

            indexed = false;

            try
            {
                string ws_id = Convert.ToWS_String(id);

                bool ws_indexed = false;

                var ws_result = m_pProxy.ObjAttrDefGetIndexed(
                    m_authenticationTicket
                    , ws_id
                    , out ws_indexed
                    , out m_authenticationTicket);

                if (ws_result.Success)
                {
                    // Assigned only on success; a failed reply leaves the false set above, even if
                    // the proxy filled ws_indexed.
                    indexed = Convert.ToInterface_Boolean(ws_indexed);
                }

                result = CreateServiceResult(ws_result);

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success)
                {
                    // Booleans are logged through ToString, giving [True] or [False].
                    LogMethodParams(MethodParametersType.Response
                        , nameof(indexed), $"[{indexed.ToString()}]"
                        );
                }
            }
            catch(System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Sends the indexed flag for attribute definition id to the proxy's ObjAttrDefSetIndexed;
        /// both the id and the flag are converted before the call.
        /// </summary>
        public Interface.ServiceResult ObjAttrDefSetIndexed(string id, bool indexed)
        {
            LogMethodHeader("ObjAttrDefSetIndexed");

            // Both request values are logged, so the log records which flag value was sent even
            // when the call fails.
            LogMethodParams(MethodParametersType.Request
                , "id", $"[{id}]"
                , nameof(indexed), $"[{indexed.ToString()}]"
                );

            Interface.ServiceResult result = null;

            try
            {
                string ws_id = Convert.ToWS_String(id);

                bool ws_indexed = Convert.ToWS_Boolean(indexed);

                var ws_result = m_pProxy.ObjAttrDefSetIndexed(
                    m_authenticationTicket
                    , ws_id
                    , ws_indexed
                    , out m_authenticationTicket);

                var success = ws_result.Success;

                result = CreateServiceResult(ws_result);

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                        );
                }
            }
            catch(System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Forwards object id together with the target objTypeId to the proxy's
        /// ObjectChangeObjType; both are plain strings, and nothing is returned besides the result.
        /// </summary>
        public Interface.ServiceResult ObjectChangeObjType(string id, string objTypeId)
        {
            LogMethodHeader("ObjectChangeObjType");

            LogMethodParams(MethodParametersType.Request
                , "id", $"[{id}]"
                , nameof(objTypeId), $"[{objTypeId}]"
                );

            Interface.ServiceResult result = null;

            try
            {
                string ws_id = Convert.ToWS_String(id);

                // Converted after id, so an exception on either string prevents the proxy call
                // entirely.
                string ws_objTypeId = Convert.ToWS_String(objTypeId);

                var ws_result = m_pProxy.ObjectChangeObjType(
                    m_authenticationTicket
                    , ws_id
                    , ws_objTypeId
                    , out m_authenticationTicket);

                var success = ws_result.Success;

                result = CreateServiceResult(ws_result);

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                        );
                }
            }
            catch(System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Forwards folderId, name, description and objTypeId to the proxy's ObjectCreate and, on
        /// success, returns the ObjectInfoEx the service sends back.
        /// </summary>
        public Interface.ServiceResult ObjectCreate(string folderId,string name,string description,string objTypeId, out Interface.ObjectInfoEx objectInfo)
        {
            LogMethodHeader("ObjectCreate");

            // All four request strings, including description, are written in full to the log
            // inside brackets.
            LogMethodParams(MethodParametersType.Request
                , nameof(folderId), $"[{folderId}]"
                , nameof(name), $"[{name}]"
                , nameof(description), $"[{description}]"
                , nameof(objTypeId), $"[{objTypeId}]"
                );

            Interface.ServiceResult result = null;

            // Stays null on failure, so callers must check the result before using objectInfo.
            objectInfo = null;

            try
            {
                string ws_folderId = Convert.ToWS_String(folderId);

                string ws_name = Convert.ToWS_String(name);

                string ws_description = Convert.ToWS_String(description);

                string ws_objTypeId = Convert.ToWS_String(objTypeId);

                StudioClient.ObjectInfoEx ws_objectInfo = null;

                var ws_result = m_pProxy.ObjectCreate(
                    m_authenticationTicket
                    , ws_folderId
                    , ws_name
                    , ws_description
                    , ws_objTypeId
                    , out ws_objectInfo
                    , out m_authenticationTicket);

                if (ws_result.Success)
                {
                    // Uses the same ToInterface_ObjectInfoEx conversion as ObjectGetInfo and
                    // ObjectGetInfoByKey, so all three methods return the same Interface type.
                    objectInfo = Convert.ToInterface_ObjectInfoEx(ws_objectInfo);
                }

                result = CreateServiceResult(ws_result);

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                        , nameof(objectInfo), $"<{nameof(Interface.ObjectInfoEx)}{(objectInfo == null ? ", null" : "")}>"
                        );
                }
            }
            catch(System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Forwards object id and key to the proxy's ObjectCreateKey; the key text is written to
        /// the log exactly as given.
        /// </summary>
        public Interface.ServiceResult ObjectCreateKey(string id, string key)
        {
            LogMethodHeader("ObjectCreateKey");

            LogMethodParams(MethodParametersType.Request
                , "id", $"[{id}]"
                , nameof(key), $"[{key}]"
                );

            Interface.ServiceResult result = null;

            try
            {
                string ws_id = Convert.ToWS_String(id);

                string ws_key = Convert.ToWS_String(key);

                var ws_result = m_pProxy.ObjectCreateKey(
                    m_authenticationTicket
                    , ws_id
                    , ws_key
                    , out m_authenticationTicket);

                var success = ws_result.Success;

                result = CreateServiceResult(ws_result);

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                        );
                }
            }
            catch(System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Takes the same arguments and follows the same flow as ObjectCreateKey, but calls the
        /// proxy's ObjectDeleteKey instead.
        /// </summary>
        public Interface.ServiceResult ObjectDeleteKey(string id, string key)
        {
            LogMethodHeader("ObjectDeleteKey");

            LogMethodParams(MethodParametersType.Request
                , "id", $"[{id}]"
                , nameof(key), $"[{key}]"
                );

            Interface.ServiceResult result = null;

            try
            {
                string ws_id = Convert.ToWS_String(id);

                string ws_key = Convert.ToWS_String(key);

                var ws_result = m_pProxy.ObjectDeleteKey(
                    m_authenticationTicket
                    , ws_id
                    , ws_key
                    , out m_authenticationTicket);

                var success = ws_result.Success;

                result = CreateServiceResult(ws_result);

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                        );
                }
            }
            catch(System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Forwards object id to the proxy's ObjectDestroy; there is no output, so the result alone
        /// reports the outcome.
        /// </summary>
        public Interface.ServiceResult ObjectDestroy(string id)
        {
            LogMethodHeader("ObjectDestroy");

            LogMethodParams(MethodParametersType.Request
                , "id", $"[{id}]"
                );

            Interface.ServiceResult result = null;

            try
            {
                string ws_id = Convert.ToWS_String(id);

                var ws_result = m_pProxy.ObjectDestroy(
                    m_authenticationTicket
                    , ws_id
                    , out m_authenticationTicket);

                var success = ws_result.Success;

                result = CreateServiceResult(ws_result);

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                        );
                }
            }
            catch(System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Returns, as a raw byte array, the content the proxy's ObjectExportDataXml supplies for
        /// object id; no decoding to text happens here.
        /// </summary>
        public Interface.ServiceResult ObjectExportDataXml(string id, out byte[] xmlContent)
        {
            LogMethodHeader("ObjectExportDataXml");

            LogMethodParams(MethodParametersType.Request
                , "id", $"[{id}]"
                );

            Interface.ServiceResult result = null;

            xmlContent = null;

            try
            {
                string ws_id = Convert.ToWS_String(id);

                byte[] ws_xmlContent = null;

                var ws_result = m_pProxy.ObjectExportDataXml(
                    m_authenticationTicket
                    , ws_id
                    , out ws_xmlContent
                    , out m_authenticationTicket);

                if (ws_result.Success)
                {
                    // The bytes go through ToInterface_Array_Byte only on success; otherwise
                    // xmlContent stays null.
                    xmlContent = Convert.ToInterface_Array_Byte(ws_xmlContent);
                }

                result = CreateServiceResult(ws_result);

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success)
                {
                    // Only the byte count is logged, never the content, so a 2048-byte reply logs
                    // as <Array, Length=2048>.
                    LogMethodParams(MethodParametersType.Response
                        , nameof(xmlContent), $"<Array, {(xmlContent == null ? "null" : $"Length={xmlContent.Length}")}>"
                        );
                }
            }
            catch(System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Returns the ObjectDetail for object id, converted from StudioClient.ObjectDetail only
        /// when the reply succeeds.
        /// </summary>
        public Interface.ServiceResult ObjectGetDetails(string id, out Interface.ObjectDetail objectDetail)
        {
            LogMethodHeader("ObjectGetDetails");

            LogMethodParams(MethodParametersType.Request
                , "id", $"[{id}]"
                );

            Interface.ServiceResult result = null;

            objectDetail = null;

            try
            {
                string ws_id = Convert.ToWS_String(id);

                StudioClient.ObjectDetail ws_objectDetail = null;

                var ws_result = m_pProxy.ObjectGetDetails(
                    m_authenticationTicket
                    , ws_id
                    , out ws_objectDetail
                    , out m_authenticationTicket);

                if (ws_result.Success)
                {
                    objectDetail = Convert.ToInterface_ObjectDetail(ws_objectDetail);
                }

                result = CreateServiceResult(ws_result);

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success)
                {
                    // Logged like the other object outputs: the type name, plus a null marker when
                    // the converted record is null.
                    LogMethodParams(MethodParametersType.Response
                        , nameof(objectDetail), $"<{nameof(Interface.ObjectDetail)}{(objectDetail == null ? ", null" : "")}>"
                        );
                }
            }
            catch(System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Looks up an object by id and returns its ObjectInfoEx; ObjectGetInfoByKey produces the
        /// same output type from a key instead.
        /// </summary>
        public Interface.ServiceResult ObjectGetInfo(string id, out Interface.ObjectInfoEx objectInfo)
        {
            LogMethodHeader("ObjectGetInfo");

            LogMethodParams(MethodParametersType.Request
                , "id", $"[{id}]"
                );

            Interface.ServiceResult result = null;

            objectInfo = null;

            try
            {
                string ws_id = Convert.ToWS_String(id);

                StudioClient.ObjectInfoEx ws_objectInfo = null;

                var ws_result = m_pProxy.ObjectGetInfo(
                    m_authenticationTicket
                    , ws_id
                    , out ws_objectInfo
                    , out m_authenticationTicket);

                if (ws_result.Success)
                {
                    objectInfo = Convert.ToInterface_ObjectInfoEx(ws_objectInfo);
                }

                result = CreateServiceResult(ws_result);

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                        , nameof(objectInfo), $"<{nameof(Interface.ObjectInfoEx)}{(objectInfo == null ? ", null" : "")}>"
                        );
                }
            }
            catch(System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Same flow as ObjectGetInfo, but the object is identified by key, which is converted and
        /// logged in place of an id.
        /// </summary>
        public Interface.ServiceResult ObjectGetInfoByKey(string key, out Interface.ObjectInfoEx objectInfo)
        {
            LogMethodHeader("ObjectGetInfoByKey");

            LogMethodParams(MethodParametersType.Request
                , nameof(key), $"[{key}]"
                );

            Interface.ServiceResult result = null;

            objectInfo = null;

            try
            {
                string ws_key = Convert.ToWS_String(key);

                StudioClient.ObjectInfoEx ws_objectInfo = null;

                var ws_result = m_pProxy.ObjectGetInfoByKey(
                    m_authenticationTicket
                    , ws_key
                    , out ws_objectInfo
                    , out m_authenticationTicket);

                if (ws_result.Success)
                {
                    objectInfo = Convert.ToInterface_ObjectInfoEx(ws_objectInfo);
                }

                result = CreateServiceResult(ws_result);

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
                        , nameof(objectInfo), $"<{nameof(Interface.ObjectInfoEx)}{(objectInfo == null ? ", null" : "")}>"
                        );
                }
            }
            catch(System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Returns the string array of keys the proxy's ObjectGetKeyList reports for object id.
        /// </summary>
        public Interface.ServiceResult ObjectGetKeyList(string id, out string[] keyList)
        {
            LogMethodHeader("ObjectGetKeyList");

            LogMethodParams(MethodParametersType.Request
                , "id", $"[{id}]"
                );

            Interface.ServiceResult result = null;

            keyList = null;

            try
            {
                string ws_id = Convert.ToWS_String(id);

                string[] ws_keyList = null;

                var ws_result = m_pProxy.ObjectGetKeyList(
                    m_authenticationTicket
                    , ws_id
                    , out ws_keyList
                    , out m_authenticationTicket);

                if (ws_result.Success)
                {
                    // The array is converted as a whole only on success; failure leaves keyList
                    // null.
                    keyList = Convert.ToInterface_Array_String(ws_keyList);
                }

                result = CreateServiceResult(ws_result);

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success)
                {
                    // Logs only the number of keys, not the keys themselves.
                    LogMethodParams(MethodParametersType.Response
                        , nameof(keyList), $"<Array, {(keyList == null ? "null" : $"Length={keyList.Length}")}>"
                        );
                }
            }
            catch(System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Reads the lock state of object id through three out values; all three keep their
        /// defaults (false, null, null) unless the reply succeeds, and are then set together.
        /// </summary>
        public Interface.ServiceResult ObjectGetLock(string id, out bool isLocked, out string lockedBy, out string lockedOn)
        {
            LogMethodHeader("ObjectGetLock");

            LogMethodParams(MethodParametersType.Request
                , "id", $"[{id}]"
                );

            Interface.ServiceResult result = null;

            isLocked = false;

            lockedBy = null;

            lockedOn = null;

            try
            {
                string ws_id = Convert.ToWS_String(id);

                bool ws_isLocked = false;

                // lockedOn arrives as a string rather than a date and stays a string after
                // ToInterface_String, so any parsing is left to callers.
                string ws_lockedBy = null;
                string ws_lockedOn = null;

                var ws_result = m_pProxy.ObjectGetLock(
                    m_authenticationTicket
                    , ws_id
                    , out ws_isLocked
                    , out ws_lockedBy
                    , out ws_lockedOn
                    , out m_authenticationTicket);

                if (ws_result.Success)
                {
                    // All three outputs are assigned in one block, so a caller never receives a
                    // mix of defaults and service values from a successful reply.
                    isLocked = Convert.ToInterface_Boolean(ws_isLocked);
                    lockedBy = Convert.ToInterface_String(ws_lockedBy);
                    lockedOn = Convert.ToInterface_String(ws_lockedOn);
                }

                result = CreateServiceResult(ws_result);

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success)
                {
                    // Unlike array and object outputs, lockedBy and lockedOn are logged in full,
                    // and a null value logs as [].
                    LogMethodParams(MethodParametersType.Response
                        , nameof(isLocked), $"[{isLocked.ToString()}]"
                        , nameof(lockedBy), $"[{lockedBy}]"
                        , nameof(lockedOn), $"[{lockedOn}]"
                        );
                }
            }
            catch(System.Exception ex)
            {
                // Any exception here leaves isLocked false and both strings null, the same as a
                // failed reply, so only the result tells the two cases apart.
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        #endregion Service Implementations
    }
}
