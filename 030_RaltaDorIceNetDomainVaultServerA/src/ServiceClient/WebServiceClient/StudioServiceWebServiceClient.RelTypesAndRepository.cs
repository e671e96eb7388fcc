/*
 * Forwards relation-type, report, repository, search and copy requests from the admin tool's
 * service interface to a web service proxy, translating values between the interface types and the
 * proxy types in both directions. Every method follows the same sequence: log a header and the
 * request arguments, preset any out parameters, convert inputs, call the proxy with the current
 * authentication ticket, convert outputs only when the proxy reports success, wrap the proxy
 * result, then log it. The shared m_authenticationTicket field is passed in and written back
 * through an out argument on every proxy call, so each call replaces the ticket that the next call
 * on this instance will send, and call order decides which ticket each request carries. Exceptions
 * raised inside each method's try block are turned into a failed ServiceResult instead of
 * propagating.
 */
using System;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient
{
    public partial class StudioServiceWebServiceClient : IStudioServiceImpl
    {
        #region Function Members

        /// <inheritdoc />
        public ServiceResult RelTypeGetCompatibleList(string objTypeFromId, string objTypeToId, out RelTypeInfo[] relTypeList)
        {
            // The header and the request logging run before the try block, so anything they throw
            // is not turned into a failed result and reaches the caller as an exception.
            LogMethodHeader("RelTypeGetCompatibleList");

            // Prepare log parameters
            LogMethodParams(MethodParametersType.Request, "objTypeFromId", "[" + objTypeFromId + "]", "objTypeToId", "[" + objTypeToId + "]");

            // Execute service method

            #region Service call

            ServiceResult result = null;

            // C# requires every out parameter to be assigned on every path, including the catch
            // path; presetting it before the try means a failed or throwing call hands the caller
            // null rather than an unassigned value.
            relTypeList = null;

            // Input conversion, the proxy call, output conversion and response logging are all
            // guarded, so a conversion error, a transport error or a null proxy result (its
            // Success read throws) all end in the catch below.
            try
            {

                // Convert In
                string _objTypeFromId = Convert.ToWS_String(objTypeFromId);

                // Both type ids go through the same converter and are sent in from-then-to order,
                // matching the interface parameters.
                string _objTypeToId = Convert.ToWS_String(objTypeToId);

                // Declare out
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.RelTypeInfo[] _relTypeList = null;


                // Call WS method
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.RelTypeGetCompatibleList(m_authenticationTicket, _objTypeFromId, _objTypeToId, out _relTypeList, out m_authenticationTicket);

                // Output is converted only when the proxy reports success; on failure the proxy
                // array is discarded and relTypeList keeps the null set above.
                if (wsResult.Success)
                {
                    // Convert Out
                    relTypeList = Convert.ToInterface_Array_RelTypeInfo(_relTypeList);
                }


                // The interface result is built from the proxy result whether it succeeded or not,
                // so server-side failures reach the caller as a returned result rather than as an
                // exception.
                result = CreateServiceResult(wsResult);
                // Logged under the Service kind because this result came back from the proxy call;
                // the catch block uses the Technical kind for results built from a caught
                // exception.
                LogServiceResult(result, FailedServiceResultType.Service);

                // Log
                if (result.Success)
                {
                    // Only the size is logged, never the elements: a converted array of three
                    // entries logs as "<Array, Length=3>", a null one as "<Array, null>".
                    LogMethodParams(MethodParametersType.Response, "relTypeList", "<Array, " + (relTypeList == null ? "null" : "Length=" + relTypeList.Length) + ">");
                }
            }
            catch (System.Exception ex)
            {
                // Any exception from conversion, the proxy call or result handling becomes a
                // failed result here, so every path through the try block returns a ServiceResult.
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            #endregion
            return result;
        }

        /// <inheritdoc />
        public ServiceResult RelTypeGetExtended(string id, out Boolean extended)
        {
            // Same flow as the compatible-list query, but it returns a single flag instead of an
            // array.
            LogMethodHeader("RelTypeGetExtended");

            // Prepare log parameters
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            // Execute service method

            #region Service call

            ServiceResult result = null;

            // false doubles as the value left after a failed call, so a false flag means nothing
            // unless the returned result reports success.
            extended = false;

            try
            {

                // Convert In
                string _id = Convert.ToWS_String(id);

                // Declare out
                Boolean _extended = false;


                // Call WS method
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.RelTypeGetExtended(m_authenticationTicket, _id, out _extended, out m_authenticationTicket);

                // The flag is copied only on success; whatever the proxy left in _extended on
                // failure is ignored.
                if (wsResult.Success)
                {
                    // Convert Out
                    extended = Convert.ToInterface_Boolean(_extended);
                }


                result = CreateServiceResult(wsResult);
                LogServiceResult(result, FailedServiceResultType.Service);

                // Log
                if (result.Success)
                {
                    // Boolean concatenates as "True" or "False", so this logs "[True]" or
                    // "[False]".
                    LogMethodParams(MethodParametersType.Response, "extended", "[" + extended + "]");
                }
            }
            catch (System.Exception ex)
            {
                // On an exception extended stays false from the preset above, while the result
                // reports a technical failure.
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            #endregion
            return result;
        }

        /// <inheritdoc />
        public ServiceResult RelTypeGetInfo(string id, out RelTypeInfo relTypeInfo)
        {
            // Looks up one relation type by id; RelTypeGetInfoByName below follows the same steps
            // and differs only in the key it sends.
            LogMethodHeader("RelTypeGetInfo");

            // Prepare log parameters
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            // Execute service method

            #region Service call

            ServiceResult result = null;

            // Preset so the out parameter is assigned even when the call fails or throws.
            relTypeInfo = null;

            try
            {

                // Convert In
                string _id = Convert.ToWS_String(id);

                // Declare out
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.RelTypeInfo _relTypeInfo = null;


                // Call WS method
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.RelTypeGetInfo(m_authenticationTicket, _id, out _relTypeInfo, out m_authenticationTicket);

                // Converted only on success; on failure the caller gets the null preset.
                if (wsResult.Success)
                {
                    // Convert Out
                    relTypeInfo = Convert.ToInterface_RelTypeInfo(_relTypeInfo);
                }


                result = CreateServiceResult(wsResult);
                LogServiceResult(result, FailedServiceResultType.Service);

                // Log
                if (result.Success)
                {
                    // The object's contents are never logged, only a marker: "<RelTypeInfo>" when
                    // the converted value exists, "<RelTypeInfo, null>" when it is null.
                    LogMethodParams(MethodParametersType.Response, "relTypeInfo", "<RelTypeInfo" + (relTypeInfo == null ? ", null" : "") + ">");
                }
            }
            catch (System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            #endregion
            return result;
        }

        /// <inheritdoc />
        public ServiceResult RelTypeGetInfoByName(string name, out RelTypeInfo relTypeInfo)
        {
            // Same steps as the lookup by id, with the name as the only key.
            LogMethodHeader("RelTypeGetInfoByName");

            // Prepare log parameters
            LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]");

            // Execute service method

            #region Service call

            ServiceResult result = null;

            // Null on every path that does not reach a successful conversion.
            relTypeInfo = null;

            try
            {

                // Convert In
                string _name = Convert.ToWS_String(name);

                // Declare out
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.RelTypeInfo _relTypeInfo = null;


                // Call WS method
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.RelTypeGetInfoByName(m_authenticationTicket, _name, out _relTypeInfo, out m_authenticationTicket);

                // Conversion runs only on success, as in the lookup by id.
                if (wsResult.Success)
                {
                    // Convert Out
                    relTypeInfo = Convert.ToInterface_RelTypeInfo(_relTypeInfo);
                }


                result = CreateServiceResult(wsResult);
                LogServiceResult(result, FailedServiceResultType.Service);

                // Log
                if (result.Success)
                {
                    // Logs presence only, e.g. "<RelTypeInfo, null>" when conversion yielded null.
                    LogMethodParams(MethodParametersType.Response, "relTypeInfo", "<RelTypeInfo" + (relTypeInfo == null ? ", null" : "") + ">");
                }
            }
            catch (System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            #endregion
            return result;
        }

        /// <inheritdoc />
        public ServiceResult RelTypeGetList(out RelTypeInfo[] relTypeList)
        {
            // Takes no inputs, so there is no input-conversion step and the request log carries no
            // argument pairs.
            LogMethodHeader("RelTypeGetList");

            // Prepare log parameters
            LogMethodParams(MethodParametersType.Request);

            // Execute service method

            #region Service call

            ServiceResult result = null;

            // Preset to null so failed and throwing calls still assign the out parameter.
            relTypeList = null;

            try
            {

                // Declare out
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.RelTypeInfo[] _relTypeList = null;


                // Call WS method
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.RelTypeGetList(m_authenticationTicket, out _relTypeList, out m_authenticationTicket);

                // The whole array is converted in one step and only on success.
                if (wsResult.Success)
                {
                    // Convert Out
                    relTypeList = Convert.ToInterface_Array_RelTypeInfo(_relTypeList);
                }


                result = CreateServiceResult(wsResult);
                LogServiceResult(result, FailedServiceResultType.Service);

                // Log
                if (result.Success)
                {
                    // Same size-only log format as the compatible-list query, e.g. "<Array,
                    // Length=12>".
                    LogMethodParams(MethodParametersType.Response, "relTypeList", "<Array, " + (relTypeList == null ? "null" : "Length=" + relTypeList.Length) + ">");
                }
            }
            catch (System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            #endregion
            return result;
        }

        /// <inheritdoc />
        public ServiceResult RelTypeMoveTo(string id, string packageId)
        {
            // Commands like this one have no out parameters, so there is nothing to preset and
            // nothing to convert back; the only outputs are the result and the replaced ticket.
            LogMethodHeader("RelTypeMoveTo");

            // Prepare log parameters
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "packageId", "[" + packageId + "]");

            // Execute service method

            #region Service call

            ServiceResult result = null;

            try
            {

                // Convert In
                string _id = Convert.ToWS_String(id);

                // Both ids are converted before the call, so a conversion error stops the request
                // before anything is sent.
                string _packageId = Convert.ToWS_String(packageId);


                // Call WS method
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.RelTypeMoveTo(m_authenticationTicket, _id, _packageId, out m_authenticationTicket);


                // Success here comes only from the proxy result, since the method has no out data
                // to check.
                result = CreateServiceResult(wsResult);
                LogServiceResult(result, FailedServiceResultType.Service);

                // Log
                if (result.Success)
                {
                    // The response log of a command carries no argument pairs; it only records
                    // that the call succeeded.
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            #endregion
            return result;
        }

        /// <inheritdoc />
        public ServiceResult RelTypeRemoveAttrDef(string id, string attrDefId)
        {
            // Both ids are logged in brackets before conversion, so the log shows what the caller
            // passed, not what the proxy received; a null id concatenates as empty and logs as
            // "[]".
            LogMethodHeader("RelTypeRemoveAttrDef");

            // Prepare log parameters
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "attrDefId", "[" + attrDefId + "]");

            // Execute service method

            #region Service call

            ServiceResult result = null;

            try
            {

                // Convert In
                string _id = Convert.ToWS_String(id);

                // Converted in parameter order, matching the argument order of the proxy call.
                string _attrDefId = Convert.ToWS_String(attrDefId);


                // Call WS method
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.RelTypeRemoveAttrDef(m_authenticationTicket, _id, _attrDefId, out m_authenticationTicket);


                // The result is wrapped without any output conversion, as in the other commands.
                result = CreateServiceResult(wsResult);
                LogServiceResult(result, FailedServiceResultType.Service);

                // Log
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            #endregion
            return result;
        }

        /// <inheritdoc />
        public ServiceResult RelTypeRemoveObjType(string id, string objTypeId, Direction direction)
        {
            // The direction enum is logged by its member name inside brackets, or as its number if
            // the value is not a defined member.
            LogMethodHeader("RelTypeRemoveObjType");

            // Prepare log parameters
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "objTypeId", "[" + objTypeId + "]", "direction", "[" + direction + "]");

            // Execute service method

            #region Service call

            ServiceResult result = null;

            try
            {

                // Convert In
                string _id = Convert.ToWS_String(id);

                string _objTypeId = Convert.ToWS_String(objTypeId);

                // The interface Direction and the proxy Direction are separate enum types, so the
                // value is mapped through the converter rather than passed directly.
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.Direction _direction = Convert.ToWS_Direction(direction);


                // Call WS method
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.RelTypeRemoveObjType(m_authenticationTicket, _id, _objTypeId, _direction, out m_authenticationTicket);


                // A failure from the server comes back through this wrapped result; only
                // exceptions take the catch path.
                result = CreateServiceResult(wsResult);
                LogServiceResult(result, FailedServiceResultType.Service);

                // Log
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            #endregion
            return result;
        }

        /// <inheritdoc />
        public ServiceResult RelTypeSetAttrDefIndices(string id, string[] attrDefIds)
        {
            // attrDefIds is logged by length only; a null array logs as "<Array, null>" and is
            // still handed to the converter, so this method leaves null handling to
            // ToWS_Array_String and the proxy.
            LogMethodHeader("RelTypeSetAttrDefIndices");

            // Prepare log parameters
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "attrDefIds", "<Array, " + (attrDefIds == null ? "null" : "Length=" + attrDefIds.Length) + ">");

            // Execute service method

            #region Service call

            ServiceResult result = null;

            try
            {

                // Convert In
                string _id = Convert.ToWS_String(id);

                // The id array is converted as a whole and sent in a single proxy call.
                string[] _attrDefIds = Convert.ToWS_Array_String(attrDefIds);


                // Call WS method
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.RelTypeSetAttrDefIndices(m_authenticationTicket, _id, _attrDefIds, out m_authenticationTicket);


                // No data is returned, so success is read only from the wrapped result.
                result = CreateServiceResult(wsResult);
                LogServiceResult(result, FailedServiceResultType.Service);

                // Log
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            #endregion
            return result;
        }

        /// <inheritdoc />
        public ServiceResult RelTypeSetExtended(string id, Boolean extended)
        {
            // Write counterpart of RelTypeGetExtended; the request line logs the flag as "[True]"
            // or "[False]".
            LogMethodHeader("RelTypeSetExtended");

            // Prepare log parameters
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "extended", "[" + extended + "]");

            // Execute service method

            #region Service call

            ServiceResult result = null;

            try
            {

                // Convert In
                string _id = Convert.ToWS_String(id);

                // The Boolean still passes through the converter like every other input, keeping
                // the input handling uniform across methods.
                Boolean _extended = Convert.ToWS_Boolean(extended);


                // Call WS method
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.RelTypeSetExtended(m_authenticationTicket, _id, _extended, out m_authenticationTicket);


                // As with the other commands, only the result and the replaced ticket come back.
                result = CreateServiceResult(wsResult);
                LogServiceResult(result, FailedServiceResultType.Service);

                // Log
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            #endregion
            return result;
        }

        /// <inheritdoc />
        public ServiceResult RelTypeUpdate(RelTypeInfo relTypeInfo)
        {
            // Sends a whole RelTypeInfo; the request log shows only whether it is null, never its
            // contents.
            LogMethodHeader("RelTypeUpdate");

            // Prepare log parameters
            LogMethodParams(MethodParametersType.Request, "relTypeInfo", "<RelTypeInfo" + (relTypeInfo == null ? ", null" : "") + ">");

            // Execute service method

            #region Service call

            ServiceResult result = null;

            // The interface object is converted to the proxy shape in one step; an exception from
            // that conversion is caught below as a technical failure before any proxy call is
            // made.
            try
            {

                // Convert In
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.RelTypeInfo _relTypeInfo = Convert.ToWS_RelTypeInfo(relTypeInfo);


                // Call WS method
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.RelTypeUpdate(m_authenticationTicket, _relTypeInfo, out m_authenticationTicket);


                // The update's outcome is known only from this result, since nothing is returned.
                result = CreateServiceResult(wsResult);
                LogServiceResult(result, FailedServiceResultType.Service);

                // Log
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            #endregion
            return result;
        }

        /// <inheritdoc />
        public ServiceResult RelTypeUpdateAttrDef(string id, string attrDefId, string attrDefName, string attrDefDisplayName, string attrDefDescription, AttrStorageType attrDefStorageType)
        {
            // Six arguments are logged; each string is bracketed with null logging as "[]", and
            // the storage type appears by its enum member name.
            LogMethodHeader("RelTypeUpdateAttrDef");

            // Prepare log parameters
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "attrDefId", "[" + attrDefId + "]", "attrDefName", "[" + attrDefName + "]", "attrDefDisplayName", "[" + attrDefDisplayName + "]", "attrDefDescription", "[" + attrDefDescription + "]", "attrDefStorageType", "[" + attrDefStorageType + "]");

            // Execute service method

            #region Service call

            ServiceResult result = null;

            try
            {

                // Convert In
                string _id = Convert.ToWS_String(id);

                // All five strings are converted one by one before the enum; a failure in any of
                // them stops the request before it is sent.
                string _attrDefId = Convert.ToWS_String(attrDefId);

                string _attrDefName = Convert.ToWS_String(attrDefName);

                string _attrDefDisplayName = Convert.ToWS_String(attrDefDisplayName);

                string _attrDefDescription = Convert.ToWS_String(attrDefDescription);

                // Like Direction, AttrStorageType exists as separate interface and proxy enums and
                // is mapped by a converter.
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AttrStorageType _attrDefStorageType = Convert.ToWS_AttrStorageType(attrDefStorageType);


                // Call WS method
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.RelTypeUpdateAttrDef(m_authenticationTicket, _id, _attrDefId, _attrDefName, _attrDefDisplayName, _attrDefDescription, _attrDefStorageType, out m_authenticationTicket);


                // Wrapped without output conversion, as for the other commands.
                result = CreateServiceResult(wsResult);
                LogServiceResult(result, FailedServiceResultType.Service);

                // Log
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            #endregion
            return result;
        }

        /// <inheritdoc />
        public ServiceResult ReportCreate(string name, ReportParam[] parameters, out Byte[] xmlContent)
        {
            // Sends a report name and a parameter array and receives a byte array; the request log
            // shows the name and the parameter count only.
            LogMethodHeader("ReportCreate");

            // Prepare log parameters
            LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "parameters", "<Array, " + (parameters == null ? "null" : "Length=" + parameters.Length) + ">");

            // Execute service method

            #region Service call

            ServiceResult result = null;

            // Preset to null so the out parameter is assigned on failure and exception paths.
            xmlContent = null;

            try
            {

                // Convert In
                string _name = Convert.ToWS_String(name);

                // Each ReportParam is converted as part of the array conversion; a conversion
                // failure aborts before the proxy call.
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ReportParam[] _parameters = Convert.ToWS_Array_ReportParam(parameters);

                // Declare out
                Byte[] _xmlContent = null;


                // Call WS method
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.ReportCreate(m_authenticationTicket, _name, _parameters, out _xmlContent, out m_authenticationTicket);

                // The bytes are converted only on success; on failure xmlContent stays null.
                if (wsResult.Success)
                {
                    // Convert Out
                    xmlContent = Convert.ToInterface_Array_Byte(_xmlContent);
                }


                result = CreateServiceResult(wsResult);
                LogServiceResult(result, FailedServiceResultType.Service);

                // Log
                if (result.Success)
                {
                    // Only the byte count is logged, e.g. a 2048-byte result logs as "<Array,
                    // Length=2048>", so the content never appears in the log.
                    LogMethodParams(MethodParametersType.Response, "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length) + ">");
                }
            }
            catch (System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            #endregion
            return result;
        }

        /// <inheritdoc />
        public ServiceResult RepositoryGetStatus(out RepositoryMode repositoryMode, out DateTime databaseTimestamp, out DateTime runtimeTimestamp, out DateTime modelTimestamp, out DateTime configTimestamp)
        {
            // Returns five values from one proxy call; every one of them is an out parameter and
            // must be assigned before any return, so all five are preset below.
            LogMethodHeader("RepositoryGetStatus");

            // Prepare log parameters
            LogMethodParams(MethodParametersType.Request);

            // Execute service method

            #region Service call

            ServiceResult result = null;

            // Design serves as the default mode; since it is also a real mode, a failed call can
            // only be recognised through the returned result, not through repositoryMode.
            repositoryMode = RepositoryMode.Design;
            // default(DateTime) is DateTime.MinValue, which stays in all four timestamps when the
            // call fails.
            databaseTimestamp = default(DateTime);
            runtimeTimestamp = default(DateTime);
            modelTimestamp = default(DateTime);
            configTimestamp = default(DateTime);

            try
            {

                // Declare out
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.RepositoryMode _repositoryMode = RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.RepositoryMode.Design;

                System.DateTime _databaseTimestamp = default(System.DateTime);

                System.DateTime _runtimeTimestamp = default(System.DateTime);

                System.DateTime _modelTimestamp = default(System.DateTime);

                System.DateTime _configTimestamp = default(System.DateTime);


                // Call WS method
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.RepositoryGetStatus(m_authenticationTicket, out _repositoryMode, out _databaseTimestamp, out _runtimeTimestamp, out _modelTimestamp, out _configTimestamp, out m_authenticationTicket);

                // All five values are converted only on success; if one of these conversions
                // throws, the values already assigned keep their converted values while the result
                // reports a technical failure.
                if (wsResult.Success)
                {
                    // Convert Out
                    repositoryMode = Convert.ToInterface_RepositoryMode(_repositoryMode);

                    databaseTimestamp = Convert.ToInterface_DateTime(_databaseTimestamp);

                    runtimeTimestamp = Convert.ToInterface_DateTime(_runtimeTimestamp);

                    modelTimestamp = Convert.ToInterface_DateTime(_modelTimestamp);

                    configTimestamp = Convert.ToInterface_DateTime(_configTimestamp);
                }


                result = CreateServiceResult(wsResult);
                LogServiceResult(result, FailedServiceResultType.Service);

                // Log
                if (result.Success)
                {
                    // DateTime values concatenate using the current culture's default format, so
                    // the same timestamp can look different in logs written on machines with
                    // different regional settings.
                    LogMethodParams(MethodParametersType.Response, "repositoryMode", "[" + repositoryMode + "]", "databaseTimestamp", "[" + databaseTimestamp + "]", "runtimeTimestamp", "[" + runtimeTimestamp + "]", "modelTimestamp", "[" + modelTimestamp + "]", "configTimestamp", "[" + configTimestamp + "]");
                }
            }
            catch (System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            #endregion
            return result;
        }

        /// <inheritdoc />
        public ServiceResult RepositorySetMode(RepositoryMode repositoryMode)
        {
            // The mode is mapped to the proxy's own RepositoryMode enum before sending; nothing
            // comes back besides the result and the replaced ticket.
            LogMethodHeader("RepositorySetMode");

            // Prepare log parameters
            LogMethodParams(MethodParametersType.Request, "repositoryMode", "[" + repositoryMode + "]");

            // Execute service method

            #region Service call

            ServiceResult result = null;

            // A conversion failure here is caught below, so no mode change is sent.
            try
            {

                // Convert In
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.RepositoryMode _repositoryMode = Convert.ToWS_RepositoryMode(repositoryMode);


                // Call WS method
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.RepositorySetMode(m_authenticationTicket, _repositoryMode, out m_authenticationTicket);


                result = CreateServiceResult(wsResult);
                LogServiceResult(result, FailedServiceResultType.Service);

                // Log
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            #endregion
            return result;
        }

        /// <inheritdoc />
        public ServiceResult SearchObjects(string folderId, QueryInfo queryInfo, Int32 maxResults, out ObjectInfoEx[] searchResult)
        {
            // folderId and maxResults are logged with their values, e.g. "[50]" for a maxResults
            // of 50, while the query object is logged only as present or null.
            LogMethodHeader("SearchObjects");

            // Prepare log parameters
            LogMethodParams(MethodParametersType.Request, "folderId", "[" + folderId + "]", "queryInfo", "<QueryInfo" + (queryInfo == null ? ", null" : "") + ">", "maxResults", "[" + maxResults + "]");

            // Execute service method

            #region Service call

            ServiceResult result = null;

            // Preset to null so the out parameter is assigned even when the search fails or
            // throws.
            searchResult = null;

            try
            {

                // Convert In
                string _folderId = Convert.ToWS_String(folderId);

                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.QueryInfo _queryInfo = Convert.ToWS_QueryInfo(queryInfo);

                // This method applies no range check to maxResults; any limit on 0 or negative
                // values is left to the converter and the proxy call.
                System.Int32 _maxResults = Convert.ToWS_Int32(maxResults);

                // Declare out
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ObjectInfoEx[] _searchResult = null;


                // Call WS method
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.SearchObjects(m_authenticationTicket, _folderId, _queryInfo, _maxResults, out _searchResult, out m_authenticationTicket);

                // The results are converted only on success; on failure searchResult stays null.
                if (wsResult.Success)
                {
                    // Convert Out
                    searchResult = Convert.ToInterface_Array_ObjectInfoEx(_searchResult);
                }


                result = CreateServiceResult(wsResult);
                LogServiceResult(result, FailedServiceResultType.Service);

                // Log
                if (result.Success)
                {
                    // Only the number of hits is logged, e.g. "<Array, Length=7>", never the
                    // objects themselves.
                    LogMethodParams(MethodParametersType.Response, "searchResult", "<Array, " + (searchResult == null ? "null" : "Length=" + searchResult.Length) + ">");
                }
            }
            catch (System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            #endregion
            return result;
        }

        /// <inheritdoc />
        public ServiceResult ServiceCopy(string[] folderIdList, string[] objectIdList, string targetFolderId)
        {
            // Both id arrays are logged by length only, so the log shows how many folders and
            // objects were sent but not which ones; targetFolderId is logged in full.
            LogMethodHeader("ServiceCopy");

            // Prepare log parameters
            LogMethodParams(MethodParametersType.Request, "folderIdList", "<Array, " + (folderIdList == null ? "null" : "Length=" + folderIdList.Length) + ">", "objectIdList", "<Array, " + (objectIdList == null ? "null" : "Length=" + objectIdList.Length) + ">", "targetFolderId", "[" + targetFolderId + "]");

            // Execute service method

            #region Service call

            ServiceResult result = null;

            try
            {

                // Convert In
                string[] _folderIdList = Convert.ToWS_Array_String(folderIdList);

                // The two lists are converted independently; either may be null here, as the
                // request log line already allows for.
                string[] _objectIdList = Convert.ToWS_Array_String(objectIdList);

                string _targetFolderId = Convert.ToWS_String(targetFolderId);


                // Call WS method
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult wsResult = m_pProxy.ServiceCopy(m_authenticationTicket, _folderIdList, _objectIdList, _targetFolderId, out m_authenticationTicket);


                // The copy's outcome is carried only by this result, since the command returns no
                // data.
                result = CreateServiceResult(wsResult);
                LogServiceResult(result, FailedServiceResultType.Service);

                // Log
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                // As in every method, the technical failure is logged and then returned through
                // the shared return below.
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            #endregion
            return result;
        }


        #endregion

    }
}
