/*
 * Forwards relationship-type operations and one relationship-attribute-definition operation from
 * the interface side to the generated proxy in m_pProxy, as part of the partial
 * StudioServiceWebServiceClient class. Every method takes the same path: it logs a header and the
 * request values, converts each argument through the nested Convert type, calls the proxy,
 * converts any returned data only on reported success, wraps the proxy result with
 * CreateServiceResult, and logs the outcome. The one piece of state these methods share is
 * m_authenticationTicket. Each proxy call sends the current ticket and writes the ticket the
 * service returns back into that field, so each call depends on the one before it on the same
 * instance. Exceptions raised inside each try block are not rethrown; they become a failed
 * ServiceResult logged as Technical, while failures reported by the service are logged as Service.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Web.Services.Protocols;
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.WebServiceClient
{
    /// <summary>
    /// Interface Class to IceNet StudioService (StudioService.asmx Web Service)
    /// </summary>
    public partial class StudioServiceWebServiceClient : IStudioServiceImpl, IStudioService
    {
        #region ============================ RelAttrDef ============================
        /// <summary>
        /// Method RelAttrDefSetIndexed
        /// </summary>
        /// <param name='id'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='indexed'>
        /// <see cref='System.Boolean'/> IN parameter
        /// </param>
        /// <returns>
        /// ServiceResult value
        /// </returns>
        public ServiceResult RelAttrDefSetIndexed(String id, Boolean indexed)
        {
            // Logging runs before the try block, so the header and request values are recorded
            // even for calls that fail later; an exception from these two logging calls is not
            // caught by this method.
            this.LogMethodHeader("RelAttrDefSetIndexed");
            // Request values are passed as alternating name and value strings, each value in
            // brackets. For id "R1" with indexed true the values read "[R1]" and "[True]", and a
            // null id concatenates to "[]".
            this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[] { 
								"id", "[" + id + "]", 
								"indexed", "[" + indexed + "]"});
            // Starts as null and is assigned on every path below, either from the proxy result or
            // from the caught exception, so the method never returns null from a completed try or
            // catch.
            ServiceResult serviceResult = null;

            try
            {
                // Each argument passes through the nested Convert type before reaching the proxy,
                // which keeps interface-side values apart from the StudioWebService values the
                // proxy accepts.
                String i_id = StudioServiceWebServiceClient.Convert.ToWS_String(id);
                Boolean i_indexed = StudioServiceWebServiceClient.Convert.ToWS_Boolean(indexed);
                // Debug.Assert is compiled only into debug builds; in other builds a null proxy
                // throws a NullReferenceException on the next line, and the catch block turns that
                // into a Technical failure.
                Debug.Assert(m_pProxy != null);
                // The ticket field is both sent and overwritten: the proxy receives the current
                // m_authenticationTicket and stores the ticket returned by the service in the same
                // field, and the next method call on this instance sends that stored ticket.
                StudioWebService.ServiceResult result = m_pProxy.RelAttrDefSetIndexed(m_authenticationTicket, i_id, i_indexed, out m_authenticationTicket);
                // Reading Success dereferences result, so a null result from the proxy throws here
                // and is handled by the catch block rather than by CreateServiceResult.
                Boolean success = result.Success;

                // Maps the proxy's StudioWebService.ServiceResult into the interface-side
                // ServiceResult that callers receive; it runs whether the service reported success
                // or failure.
                serviceResult = this.CreateServiceResult(result);
                // The Service type marks a result the service itself produced, as opposed to the
                // Technical type used in the catch block for exceptions.
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
                // The test reads the converted serviceResult, not the proxy result, so the
                // response entry appears only when the returned object reports success.
                if (serviceResult.Success == true)
                {
                    // This method returns no data besides the result, so the response entry
                    // carries no name and value pairs.
                    this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response);
                }

            }
            catch (Exception ex)
            {
                // Any exception from conversion, the proxy call or result mapping ends here and is
                // returned as a failed result instead of propagating to the caller.
                serviceResult = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
            }

            // Failure is signalled only through the returned ServiceResult, so callers must check
            // it.
            return serviceResult;
        }
        #endregion

        #region ============================ RelType ============================
        /// <summary>
        /// Method RelTypeAddObjType
        /// </summary>
        /// <param name='id'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='objTypeId'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='direction'>
        /// <see cref='RaltaDor.IceNet.Client.Studio.WebProxy.Interface.Direction'/> IN parameter
        /// </param>
        /// <returns>
        /// ServiceResult value
        /// </returns>
        public ServiceResult RelTypeAddObjType(String id, String objTypeId, Direction direction)
        {
            this.LogMethodHeader("RelTypeAddObjType");
            // The direction enum is concatenated through its ToString, so a defined member logs by
            // its name in brackets and a value with no named member logs as its number.
            this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[] { 
								"id", "[" + id + "]", 
								"objTypeId", "[" + objTypeId + "]", 
								"direction", "[" + direction + "]"});
            ServiceResult serviceResult = null;

            try
            {
                String i_id = StudioServiceWebServiceClient.Convert.ToWS_String(id);
                String i_objTypeId = StudioServiceWebServiceClient.Convert.ToWS_String(objTypeId);
                // The interface Direction and StudioWebService.Direction are distinct types, so
                // the value cannot reach the proxy without this conversion.
                StudioWebService.Direction i_direction = StudioServiceWebServiceClient.Convert.ToWS_Direction(direction);
                Debug.Assert(m_pProxy != null);
                // Proxy arguments follow one layout in every call here: ticket first, then the
                // converted inputs, then any data outputs, then the out ticket last.
                StudioWebService.ServiceResult result = m_pProxy.RelTypeAddObjType(m_authenticationTicket, i_id, i_objTypeId, i_direction, out m_authenticationTicket);
                Boolean success = result.Success;

                serviceResult = this.CreateServiceResult(result);
                // A service-reported failure is logged here and then returned; only exceptions
                // reach the Technical logging in the catch block.
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
                if (serviceResult.Success == true)
                {
                    this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response);
                }

            }
            catch (Exception ex)
            {
                // A failure here still leaves m_authenticationTicket holding whatever value the
                // field had when the exception occurred.
                serviceResult = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Method RelTypeCreate
        /// </summary>
        /// <param name='name'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='displayName'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='description'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='descriptionFrom'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='descriptionTo'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='cardinalityFrom'>
        /// <see cref='RaltaDor.IceNet.Client.Studio.WebProxy.Interface.Cardinality'/> IN parameter
        /// </param>
        /// <param name='cardinalityTo'>
        /// <see cref='RaltaDor.IceNet.Client.Studio.WebProxy.Interface.Cardinality'/> IN parameter
        /// </param>
        /// <param name='orderedFrom'>
        /// <see cref='System.Boolean'/> IN parameter
        /// </param>
        /// <param name='orderedTo'>
        /// <see cref='System.Boolean'/> IN parameter
        /// </param>
        /// <param name='packageName'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='id'>
        /// <see cref='System.String'/> OUT parameter
        /// </param>
        /// <returns>
        /// ServiceResult value
        /// </returns>
        public ServiceResult RelTypeCreate(String name, String displayName, String description, String descriptionFrom, String descriptionTo, Cardinality cardinalityFrom, Cardinality cardinalityTo, Boolean orderedFrom, Boolean orderedTo, String packageName, out String id)
        {
            this.LogMethodHeader("RelTypeCreate");
            // Ten inputs become twenty strings, name then value; the out id is not part of the
            // request log because it has no value until the service answers.
            this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[] { 
								"name", "[" + name + "]", 
								"displayName", "[" + displayName + "]", 
								"description", "[" + description + "]", 
								"descriptionFrom", "[" + descriptionFrom + "]", 
								"descriptionTo", "[" + descriptionTo + "]", 
								"cardinalityFrom", "[" + cardinalityFrom + "]", 
								"cardinalityTo", "[" + cardinalityTo + "]", 
								"orderedFrom", "[" + orderedFrom + "]", 
								"orderedTo", "[" + orderedTo + "]", 
								"packageName", "[" + packageName + "]"});
            // Set on every path below, like the result variables in the other methods.
            ServiceResult serviceResult = null;
            // C# requires an out parameter to be assigned on every exit path, including the catch
            // block; assigning null before the try means callers receive null whenever creation
            // fails.
            id = null;

            try
            {
                String i_name = StudioServiceWebServiceClient.Convert.ToWS_String(name);
                String i_displayName = StudioServiceWebServiceClient.Convert.ToWS_String(displayName);
                String i_description = StudioServiceWebServiceClient.Convert.ToWS_String(description);
                String i_descriptionFrom = StudioServiceWebServiceClient.Convert.ToWS_String(descriptionFrom);
                String i_descriptionTo = StudioServiceWebServiceClient.Convert.ToWS_String(descriptionTo);
                // The two cardinalities convert separately, From and To, from the interface
                // Cardinality to StudioWebService.Cardinality.
                StudioWebService.Cardinality i_cardinalityFrom = StudioServiceWebServiceClient.Convert.ToWS_Cardinality(cardinalityFrom);
                StudioWebService.Cardinality i_cardinalityTo = StudioServiceWebServiceClient.Convert.ToWS_Cardinality(cardinalityTo);
                // Booleans still pass through Convert, matching how every other argument reaches
                // the proxy.
                Boolean i_orderedFrom = StudioServiceWebServiceClient.Convert.ToWS_Boolean(orderedFrom);
                Boolean i_orderedTo = StudioServiceWebServiceClient.Convert.ToWS_Boolean(orderedTo);
                String i_packageName = StudioServiceWebServiceClient.Convert.ToWS_String(packageName);
                // The proxy writes the new id into a variable of its own; it stays null until the
                // proxy assigns it.
                String i_id = null;
                Debug.Assert(m_pProxy != null);
                // Two out arguments come back: the new id into the local i_id and the refreshed
                // ticket directly into the field.
                StudioWebService.ServiceResult result = m_pProxy.RelTypeCreate(m_authenticationTicket, i_name, i_displayName, i_description, i_descriptionFrom, i_descriptionTo, i_cardinalityFrom, i_cardinalityTo, i_orderedFrom, i_orderedTo, i_packageName, out i_id, out m_authenticationTicket);
                // The new id is converted only on reported success, so after a service-side
                // failure id keeps the null set above even if the proxy filled i_id.
                if (result.Success == true)
                {
                    // ToInterface_String is the reverse direction of ToWS_String, turning the
                    // proxy value into the value handed to the caller.
                    id = StudioServiceWebServiceClient.Convert.ToInterface_String(i_id);
                }

                serviceResult = this.CreateServiceResult(result);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
                if (serviceResult.Success == true)
                {
                    // On success the new id is logged in brackets, so an id of "R7" appears as
                    // "[R7]".
                    this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[] { 
								"id", "[" + id + "]"});
                }

            }
            catch (Exception ex)
            {
                // If an exception occurs after id was assigned, for example inside
                // CreateServiceResult, id keeps that assigned value while the returned result
                // reports failure.
                serviceResult = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Method RelTypeCreateAttrDef
        /// </summary>
        /// <param name='id'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='attrDefName'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='attrDefDisplayName'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='attrDefDescription'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='attrDefStorageType'>
        /// <see cref='RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AttrStorageType'/> IN parameter
        /// </param>
        /// <param name='attrTypeId'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='attrDefId'>
        /// <see cref='System.String'/> OUT parameter
        /// </param>
        /// <returns>
        /// ServiceResult value
        /// </returns>
        public ServiceResult RelTypeCreateAttrDef(String id, String attrDefName, String attrDefDisplayName, String attrDefDescription, AttrStorageType attrDefStorageType, String attrTypeId, out String attrDefId)
        {
            this.LogMethodHeader("RelTypeCreateAttrDef");
            // Six inputs become twelve strings; attrDefStorageType is an enum and logs by its
            // ToString form like the other enum arguments in this file.
            this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[] { 
								"id", "[" + id + "]", 
								"attrDefName", "[" + attrDefName + "]", 
								"attrDefDisplayName", "[" + attrDefDisplayName + "]", 
								"attrDefDescription", "[" + attrDefDescription + "]", 
								"attrDefStorageType", "[" + attrDefStorageType + "]", 
								"attrTypeId", "[" + attrTypeId + "]"});
            ServiceResult serviceResult = null;
            // Null up front so that a failed call, whether reported by the service or thrown,
            // leaves the caller with null.
            attrDefId = null;

            try
            {
                String i_id = StudioServiceWebServiceClient.Convert.ToWS_String(id);
                String i_attrDefName = StudioServiceWebServiceClient.Convert.ToWS_String(attrDefName);
                String i_attrDefDisplayName = StudioServiceWebServiceClient.Convert.ToWS_String(attrDefDisplayName);
                String i_attrDefDescription = StudioServiceWebServiceClient.Convert.ToWS_String(attrDefDescription);
                // AttrStorageType exists both on the interface side and in StudioWebService, so it
                // is mapped the same way as Direction and Cardinality.
                StudioWebService.AttrStorageType i_attrDefStorageType = StudioServiceWebServiceClient.Convert.ToWS_AttrStorageType(attrDefStorageType);
                String i_attrTypeId = StudioServiceWebServiceClient.Convert.ToWS_String(attrTypeId);
                // The proxy writes the new attribute definition id into this local; null until it
                // does.
                String i_attrDefId = null;
                Debug.Assert(m_pProxy != null);
                // The relationship type id and the definition fields go out together, and the id
                // of the new attribute definition comes back through i_attrDefId.
                StudioWebService.ServiceResult result = m_pProxy.RelTypeCreateAttrDef(m_authenticationTicket, i_id, i_attrDefName, i_attrDefDisplayName, i_attrDefDescription, i_attrDefStorageType, i_attrTypeId, out i_attrDefId, out m_authenticationTicket);
                if (result.Success == true)
                {
                    // Converted only on reported success, so a service-side failure leaves
                    // attrDefId null.
                    attrDefId = StudioServiceWebServiceClient.Convert.ToInterface_String(i_attrDefId);
                }

                serviceResult = this.CreateServiceResult(result);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
                if (serviceResult.Success == true)
                {
                    // Only the new definition id is logged in the response, in brackets.
                    this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[] { 
								"attrDefId", "[" + attrDefId + "]"});
                }

            }
            catch (Exception ex)
            {
                serviceResult = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Method RelTypeDestroy
        /// </summary>
        /// <param name='id'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <returns>
        /// ServiceResult value
        /// </returns>
        public ServiceResult RelTypeDestroy(String id)
        {
            this.LogMethodHeader("RelTypeDestroy");
            this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[] { 
								"id", "[" + id + "]"});
            ServiceResult serviceResult = null;

            try
            {
                // Destroying needs only the relationship type id, so this is the only converted
                // argument.
                String i_id = StudioServiceWebServiceClient.Convert.ToWS_String(id);
                Debug.Assert(m_pProxy != null);
                // Even with no data returned, the call still replaces the stored ticket with the
                // one the service sends back.
                StudioWebService.ServiceResult result = m_pProxy.RelTypeDestroy(m_authenticationTicket, i_id, out m_authenticationTicket);
                Boolean success = result.Success;

                serviceResult = this.CreateServiceResult(result);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
                if (serviceResult.Success == true)
                {
                    // Logged without values, as the call has no outputs besides the result and
                    // ticket.
                    this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response);
                }

            }
            catch (Exception ex)
            {
                serviceResult = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Method RelTypeGetAttrDefs
        /// </summary>
        /// <returns>
        /// attrDefList OUT parameter
        /// </returns>
        public ServiceResult RelTypeGetAttrDefs(String id, out RelAttrDefInfo[] attrDefList)
        {
            // The request log has a single id entry; the out list is logged only in the response.
            this.LogMethodHeader("RelTypeGetAttrDefs");
            this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[] { 
								"id", "[" + id + "]"});
            ServiceResult serviceResult = null;
            // Null until a reported success, so both service failures and exceptions give the
            // caller a null list.
            attrDefList = null;

            try
            {
                String i_id = StudioServiceWebServiceClient.Convert.ToWS_String(id);
                // The proxy fills this array of StudioWebService.RelAttrDefInfo; it stays null if
                // the proxy does not assign it.
                StudioWebService.RelAttrDefInfo[] i_attrDefList = null;
                Debug.Assert(m_pProxy != null);
                StudioWebService.ServiceResult result = m_pProxy.RelTypeGetAttrDefs(m_authenticationTicket, i_id, out i_attrDefList, out m_authenticationTicket);
                if (result.Success == true)
                {
                    // The whole proxy array is converted to the interface RelAttrDefInfo array in
                    // one Convert call; the response log below handles a null outcome.
                    attrDefList = StudioServiceWebServiceClient.Convert.ToInterface_Array_RelAttrDefInfo(i_attrDefList);
                }

                serviceResult = this.CreateServiceResult(result);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
                if (serviceResult.Success == true)
                {
                    // Arrays are logged only by length, such as "<Array, Length=3>" for three
                    // definitions or "<Array, null>", never by their elements.
                    this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[] { 
								"attrDefList", "<Array, " + (attrDefList == null ? "null" : ("Length=" + attrDefList.Length)) + ">"});
                }

            }
            catch (Exception ex)
            {
                serviceResult = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Method RelTypeGetCompatibleList
        /// </summary>
        /// <param name='objTypeFromId'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='objTypeToId'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <returns>
        /// relTypeList OUT parameter
        /// </returns>
        public ServiceResult RelTypeGetCompatibleList(String objTypeFromId, String objTypeToId, out RelTypeInfo[] relTypeList)
        {
            this.LogMethodHeader("RelTypeGetCompatibleList");
            // Two object type ids make four request strings; the returned list appears only in the
            // response log.
            this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[] { 
								"objTypeFromId", "[" + objTypeFromId + "]", 
								"objTypeToId", "[" + objTypeToId + "]"});
            ServiceResult serviceResult = null;
            // Null unless the service reports success.
            relTypeList = null;

            try
            {
                String i_objTypeFromId = StudioServiceWebServiceClient.Convert.ToWS_String(objTypeFromId);
                String i_objTypeToId = StudioServiceWebServiceClient.Convert.ToWS_String(objTypeToId);
                // Filled by the proxy with StudioWebService.RelTypeInfo entries.
                StudioWebService.RelTypeInfo[] i_relTypeList = null;
                Debug.Assert(m_pProxy != null);
                // Both object type ids are sent, and the relationship types the service lists for
                // that pair come back as a proxy array.
                StudioWebService.ServiceResult result = m_pProxy.RelTypeGetCompatibleList(m_authenticationTicket, i_objTypeFromId, i_objTypeToId, out i_relTypeList, out m_authenticationTicket);
                if (result.Success == true)
                {
                    // Same array conversion as RelTypeGetList, so both methods hand callers the
                    // same interface RelTypeInfo array type.
                    relTypeList = StudioServiceWebServiceClient.Convert.ToInterface_Array_RelTypeInfo(i_relTypeList);
                }

                serviceResult = this.CreateServiceResult(result);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
                if (serviceResult.Success == true)
                {
                    this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[] { 
								"relTypeList", "<Array, " + (relTypeList == null ? "null" : ("Length=" + relTypeList.Length)) + ">"});
                }

            }
            catch (Exception ex)
            {
                serviceResult = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Method RelTypeGetExtended
        /// </summary>
        /// <param name='id'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <returns>
        /// extended OUT parameter
        /// </returns>
        public ServiceResult RelTypeGetExtended(String id, out Boolean extended)
        {
            this.LogMethodHeader("RelTypeGetExtended");
            this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[] { 
								"id", "[" + id + "]"});
            ServiceResult serviceResult = null;
            // A Boolean cannot be null, so false serves as the failure value; a caller reading
            // extended without checking the result cannot tell a failure from a real false.
            extended = false;

            try
            {
                String i_id = StudioServiceWebServiceClient.Convert.ToWS_String(id);
                // Starts false so the local holds a defined value even if the proxy never assigns
                // it.
                Boolean i_extended = false;
                Debug.Assert(m_pProxy != null);
                // The flag comes back through an out argument alongside the refreshed ticket.
                StudioWebService.ServiceResult result = m_pProxy.RelTypeGetExtended(m_authenticationTicket, i_id, out i_extended, out m_authenticationTicket);
                if (result.Success == true)
                {
                    // Copied into the caller's out parameter only on reported success; otherwise
                    // it stays false from above.
                    extended = StudioServiceWebServiceClient.Convert.ToInterface_Boolean(i_extended);
                }

                serviceResult = this.CreateServiceResult(result);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
                if (serviceResult.Success == true)
                {
                    // The flag logs as "[True]" or "[False]".
                    this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[] { 
								"extended", "[" + extended + "]"});
                }

            }
            catch (Exception ex)
            {
                serviceResult = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Method RelTypeGetInfo
        /// </summary>
        /// <param name='id'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <returns>
        /// relTypeInfo OUT parameter
        /// </returns>
        public ServiceResult RelTypeGetInfo(String id, out RelTypeInfo relTypeInfo)
        {
            this.LogMethodHeader("RelTypeGetInfo");
            this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[] { 
								"id", "[" + id + "]"});
            ServiceResult serviceResult = null;
            // Null unless the service reports success.
            relTypeInfo = null;

            try
            {
                String i_id = StudioServiceWebServiceClient.Convert.ToWS_String(id);
                // Holds the single proxy-side object the service returns.
                StudioWebService.RelTypeInfo i_relTypeInfo = null;
                Debug.Assert(m_pProxy != null);
                // Looked up by id; RelTypeGetInfoByName makes the same request by name.
                StudioWebService.ServiceResult result = m_pProxy.RelTypeGetInfo(m_authenticationTicket, i_id, out i_relTypeInfo, out m_authenticationTicket);
                if (result.Success == true)
                {
                    // ToInterface_RelTypeInfo converts one object, unlike the array converters
                    // used by the list methods.
                    relTypeInfo = StudioServiceWebServiceClient.Convert.ToInterface_RelTypeInfo(i_relTypeInfo);
                }

                serviceResult = this.CreateServiceResult(result);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
                if (serviceResult.Success == true)
                {
                    // Only presence is logged: "<RelTypeInfo>" for an object and "<RelTypeInfo,
                    // null>" for null; none of its fields are written.
                    this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[] { 
								"relTypeInfo", "<RelTypeInfo" + (relTypeInfo == null ? ", null" : "") + ">"});
                }

            }
            catch (Exception ex)
            {
                serviceResult = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Method RelTypeGetInfoByName
        /// </summary>
        /// <param name='name'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <returns>
        /// relTypeInfo OUT parameter
        /// </returns>
        public ServiceResult RelTypeGetInfoByName(String name, out RelTypeInfo relTypeInfo)
        {
            this.LogMethodHeader("RelTypeGetInfoByName");
            this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[] { 
								"name", "[" + name + "]"});
            ServiceResult serviceResult = null;
            relTypeInfo = null;

            try
            {
                // The name goes through the same string conversion as ids do elsewhere.
                String i_name = StudioServiceWebServiceClient.Convert.ToWS_String(name);
                StudioWebService.RelTypeInfo i_relTypeInfo = null;
                Debug.Assert(m_pProxy != null);
                // Same outputs as RelTypeGetInfo, differing only in the lookup key sent to the
                // proxy.
                StudioWebService.ServiceResult result = m_pProxy.RelTypeGetInfoByName(m_authenticationTicket, i_name, out i_relTypeInfo, out m_authenticationTicket);
                if (result.Success == true)
                {
                    // Converted only on success, so a name the service does not accept leaves
                    // relTypeInfo null as long as the service reports it as a failure.
                    relTypeInfo = StudioServiceWebServiceClient.Convert.ToInterface_RelTypeInfo(i_relTypeInfo);
                }

                serviceResult = this.CreateServiceResult(result);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
                if (serviceResult.Success == true)
                {
                    this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[] { 
								"relTypeInfo", "<RelTypeInfo" + (relTypeInfo == null ? ", null" : "") + ">"});
                }

            }
            catch (Exception ex)
            {
                serviceResult = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Method RelTypeGetList
        /// </summary>
        /// <returns>
        /// relTypeList OUT parameter
        /// </returns>
        public ServiceResult RelTypeGetList(out RelTypeInfo[] relTypeList)
        {
            this.LogMethodHeader("RelTypeGetList");
            // With no inputs, the request log uses the overload without a name and value array,
            // the same form used for empty responses.
            this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request);
            ServiceResult serviceResult = null;
            // Null unless the service reports success.
            relTypeList = null;

            try
            {
                StudioWebService.RelTypeInfo[] i_relTypeList = null;
                Debug.Assert(m_pProxy != null);
                // The ticket is the only input; the full list comes back through the out array.
                StudioWebService.ServiceResult result = m_pProxy.RelTypeGetList(m_authenticationTicket, out i_relTypeList, out m_authenticationTicket);
                if (result.Success == true)
                {
                    // The same conversion as in RelTypeGetCompatibleList, giving the same
                    // interface array type.
                    relTypeList = StudioServiceWebServiceClient.Convert.ToInterface_Array_RelTypeInfo(i_relTypeList);
                }

                serviceResult = this.CreateServiceResult(result);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
                if (serviceResult.Success == true)
                {
                    // Only the list length, or null, is logged.
                    this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response, new string[] { 
								"relTypeList", "<Array, " + (relTypeList == null ? "null" : ("Length=" + relTypeList.Length)) + ">"});
                }

            }
            catch (Exception ex)
            {
                serviceResult = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Method RelTypeMoveTo
        /// </summary>
        /// <param name='id'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='packageId'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <returns>
        /// ServiceResult value
        /// </returns>
        public ServiceResult RelTypeMoveTo(String id, String packageId)
        {
            this.LogMethodHeader("RelTypeMoveTo");
            this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[] { 
								"id", "[" + id + "]", 
								"packageId", "[" + packageId + "]"});
            ServiceResult serviceResult = null;

            try
            {
                String i_id = StudioServiceWebServiceClient.Convert.ToWS_String(id);
                // The package id is converted in the same way as the relationship type id.
                String i_packageId = StudioServiceWebServiceClient.Convert.ToWS_String(packageId);
                Debug.Assert(m_pProxy != null);
                // Sends the relationship type id and the target package id; no data comes back
                // besides the result and ticket.
                StudioWebService.ServiceResult result = m_pProxy.RelTypeMoveTo(m_authenticationTicket, i_id, i_packageId, out m_authenticationTicket);
                Boolean success = result.Success;

                serviceResult = this.CreateServiceResult(result);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
                if (serviceResult.Success == true)
                {
                    this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response);
                }

            }
            catch (Exception ex)
            {
                serviceResult = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Method RelTypeRemoveAttrDef
        /// </summary>
        /// <param name='id'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='attrDefId'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <returns>
        /// ServiceResult value
        /// </returns>
        public ServiceResult RelTypeRemoveAttrDef(String id, String attrDefId)
        {
            this.LogMethodHeader("RelTypeRemoveAttrDef");
            this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[] { 
								"id", "[" + id + "]", 
								"attrDefId", "[" + attrDefId + "]"});
            ServiceResult serviceResult = null;

            try
            {
                String i_id = StudioServiceWebServiceClient.Convert.ToWS_String(id);
                // Two ids are sent: the relationship type and the attribute definition to remove
                // from it.
                String i_attrDefId = StudioServiceWebServiceClient.Convert.ToWS_String(attrDefId);
                Debug.Assert(m_pProxy != null);
                // The reverse of RelTypeCreateAttrDef, but it takes the definition id rather than
                // returning one.
                StudioWebService.ServiceResult result = m_pProxy.RelTypeRemoveAttrDef(m_authenticationTicket, i_id, i_attrDefId, out m_authenticationTicket);
                Boolean success = result.Success;

                serviceResult = this.CreateServiceResult(result);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
                if (serviceResult.Success == true)
                {
                    this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response);
                }

            }
            catch (Exception ex)
            {
                serviceResult = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Method RelTypeRemoveObjType
        /// </summary>
        /// <param name='id'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='objTypeId'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='direction'>
        /// <see cref='RaltaDor.IceNet.Client.Studio.WebProxy.Interface.Direction'/> IN parameter
        /// </param>
        /// <returns>
        /// ServiceResult value
        /// </returns>
        public ServiceResult RelTypeRemoveObjType(String id, String objTypeId, Direction direction)
        {
            this.LogMethodHeader("RelTypeRemoveObjType");
            this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[] { 
								"id", "[" + id + "]", 
								"objTypeId", "[" + objTypeId + "]", 
								"direction", "[" + direction + "]"});
            ServiceResult serviceResult = null;

            try
            {
                String i_id = StudioServiceWebServiceClient.Convert.ToWS_String(id);
                String i_objTypeId = StudioServiceWebServiceClient.Convert.ToWS_String(objTypeId);
                // Mirrors RelTypeAddObjType argument for argument, including the Direction
                // mapping; only the proxy method called differs.
                StudioWebService.Direction i_direction = StudioServiceWebServiceClient.Convert.ToWS_Direction(direction);
                Debug.Assert(m_pProxy != null);
                // Returns no data besides the result and refreshed ticket.
                StudioWebService.ServiceResult result = m_pProxy.RelTypeRemoveObjType(m_authenticationTicket, i_id, i_objTypeId, i_direction, out m_authenticationTicket);
                Boolean success = result.Success;

                serviceResult = this.CreateServiceResult(result);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
                if (serviceResult.Success == true)
                {
                    this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response);
                }

            }
            catch (Exception ex)
            {
                serviceResult = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Method RelTypeSetAttrDefIndices
        /// </summary>
        /// <param name='id'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='attrDefIds'>
        /// <see cref='System.String[]'/> IN parameter
        /// </param>
        /// <returns>
        /// ServiceResult value
        /// </returns>
        public ServiceResult RelTypeSetAttrDefIndices(String id, String[] attrDefIds)
        {
            this.LogMethodHeader("RelTypeSetAttrDefIndices");
            // The id array is logged only by length, so the order of the ids is not visible in the
            // log; a null array logs as "<Array, null>".
            this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[] { 
								"id", "[" + id + "]", 
								"attrDefIds", "<Array, " + (attrDefIds == null ? "null" : ("Length=" + attrDefIds.Length)) + ">"});
            ServiceResult serviceResult = null;

            try
            {
                String i_id = StudioServiceWebServiceClient.Convert.ToWS_String(id);
                // The array is converted as a whole by ToWS_Array_String rather than element by
                // element here; a null array reaches Convert unchanged.
                String[] i_attrDefIds = StudioServiceWebServiceClient.Convert.ToWS_Array_String(attrDefIds);
                Debug.Assert(m_pProxy != null);
                // The converted array is sent as a single argument next to the relationship type
                // id.
                StudioWebService.ServiceResult result = m_pProxy.RelTypeSetAttrDefIndices(m_authenticationTicket, i_id, i_attrDefIds, out m_authenticationTicket);
                Boolean success = result.Success;

                serviceResult = this.CreateServiceResult(result);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
                if (serviceResult.Success == true)
                {
                    // Logged without values, since no data comes back.
                    this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response);
                }

            }
            catch (Exception ex)
            {
                serviceResult = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Method RelTypeSetExtended
        /// </summary>
        /// <param name='id'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='extended'>
        /// <see cref='System.Boolean'/> IN parameter
        /// </param>
        /// <returns>
        /// ServiceResult value
        /// </returns>
        public ServiceResult RelTypeSetExtended(String id, Boolean extended)
        {
            this.LogMethodHeader("RelTypeSetExtended");
            this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[] { 
								"id", "[" + id + "]", 
								"extended", "[" + extended + "]"});
            ServiceResult serviceResult = null;

            try
            {
                String i_id = StudioServiceWebServiceClient.Convert.ToWS_String(id);
                // The setter counterpart of RelTypeGetExtended; the flag passes through
                // ToWS_Boolean on the way out.
                Boolean i_extended = StudioServiceWebServiceClient.Convert.ToWS_Boolean(extended);
                Debug.Assert(m_pProxy != null);
                // Returns no data besides the result and refreshed ticket.
                StudioWebService.ServiceResult result = m_pProxy.RelTypeSetExtended(m_authenticationTicket, i_id, i_extended, out m_authenticationTicket);
                Boolean success = result.Success;

                serviceResult = this.CreateServiceResult(result);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
                if (serviceResult.Success == true)
                {
                    this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response);
                }

            }
            catch (Exception ex)
            {
                serviceResult = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Method RelTypeUpdate
        /// </summary>
        /// <param name='relTypeInfo'>
        /// <see cref='RaltaDor.IceNet.Client.Studio.WebProxy.Interface.RelTypeInfo'/> IN parameter
        /// </param>
        /// <returns>
        /// ServiceResult value
        /// </returns>
        public ServiceResult RelTypeUpdate(RelTypeInfo relTypeInfo)
        {
            this.LogMethodHeader("RelTypeUpdate");
            // A whole RelTypeInfo is sent, so the request log records only whether the object is
            // null.
            this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[] { 
								"relTypeInfo", "<RelTypeInfo" + (relTypeInfo == null ? ", null" : "") + ">"});
            ServiceResult serviceResult = null;

            try
            {
                // ToWS_RelTypeInfo converts the complete interface object; a null relTypeInfo
                // reaches Convert unchanged, and any exception it raises is caught below as a
                // Technical failure.
                StudioWebService.RelTypeInfo i_relTypeInfo = StudioServiceWebServiceClient.Convert.ToWS_RelTypeInfo(relTypeInfo);
                Debug.Assert(m_pProxy != null);
                // The converted object is the only input besides the ticket, so every field it
                // carries is sent in one call.
                StudioWebService.ServiceResult result = m_pProxy.RelTypeUpdate(m_authenticationTicket, i_relTypeInfo, out m_authenticationTicket);
                Boolean success = result.Success;

                serviceResult = this.CreateServiceResult(result);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
                if (serviceResult.Success == true)
                {
                    this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response);
                }

            }
            catch (Exception ex)
            {
                serviceResult = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Method RelTypeUpdateAttrDef
        /// </summary>
        /// <param name='id'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='attrDefId'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='attrDefName'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='attrDefDisplayName'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='attrDefDescription'>
        /// <see cref='System.String'/> IN parameter
        /// </param>
        /// <param name='attrDefStorageType'>
        /// <see cref='RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AttrStorageType'/> IN parameter
        /// </param>
        /// <returns>
        /// ServiceResult value
        /// </returns>
        public ServiceResult RelTypeUpdateAttrDef(String id, String attrDefId, String attrDefName, String attrDefDisplayName, String attrDefDescription, AttrStorageType attrDefStorageType)
        {
            this.LogMethodHeader("RelTypeUpdateAttrDef");
            // Six inputs become twelve strings; the storage type logs by its enum name.
            this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Request, new string[] { 
								"id", "[" + id + "]", 
								"attrDefId", "[" + attrDefId + "]", 
								"attrDefName", "[" + attrDefName + "]", 
								"attrDefDisplayName", "[" + attrDefDisplayName + "]", 
								"attrDefDescription", "[" + attrDefDescription + "]", 
								"attrDefStorageType", "[" + attrDefStorageType + "]"});
            ServiceResult serviceResult = null;

            try
            {
                String i_id = StudioServiceWebServiceClient.Convert.ToWS_String(id);
                // Both ids are converted: the relationship type and the attribute definition being
                // changed.
                String i_attrDefId = StudioServiceWebServiceClient.Convert.ToWS_String(attrDefId);
                String i_attrDefName = StudioServiceWebServiceClient.Convert.ToWS_String(attrDefName);
                String i_attrDefDisplayName = StudioServiceWebServiceClient.Convert.ToWS_String(attrDefDisplayName);
                String i_attrDefDescription = StudioServiceWebServiceClient.Convert.ToWS_String(attrDefDescription);
                // The same AttrStorageType mapping as RelTypeCreateAttrDef.
                StudioWebService.AttrStorageType i_attrDefStorageType = StudioServiceWebServiceClient.Convert.ToWS_AttrStorageType(attrDefStorageType);
                Debug.Assert(m_pProxy != null);
                // Unlike RelTypeCreateAttrDef, this call sends no attribute type id and returns no
                // id; only the refreshed ticket comes back.
                StudioWebService.ServiceResult result = m_pProxy.RelTypeUpdateAttrDef(m_authenticationTicket, i_id, i_attrDefId, i_attrDefName, i_attrDefDisplayName, i_attrDefDescription, i_attrDefStorageType, out m_authenticationTicket);
                Boolean success = result.Success;

                serviceResult = this.CreateServiceResult(result);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Service);
                if (serviceResult.Success == true)
                {
                    // Logged without values, as the update returns no data.
                    this.LogMethodParams(StudioServiceWebServiceClient.MethodParametersType.Response);
                }

            }
            catch (Exception ex)
            {
                serviceResult = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(serviceResult, StudioServiceWebServiceClient.FailedServiceResultType.Technical);
            }

            // As everywhere in this file, the caller learns of failure only through the returned
            // result.
            return serviceResult;
        }
        #endregion
    }
}
