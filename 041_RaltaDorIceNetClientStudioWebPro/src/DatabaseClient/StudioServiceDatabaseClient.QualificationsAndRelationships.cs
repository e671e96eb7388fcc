/*
 * Forwards ping, profile, qualification and relationship operations from interface-side types to a
 * StudioService from ServiceFactory, and reports each outcome as an Interface.ServiceResult. Every
 * method runs the same sequence. It logs the method name and the request arguments, then gets a
 * service and attaches this client's RequestInfrastructureProvider handler to it. It converts each
 * argument to the domain type with a Convert.ToCore_* call, calls the matching service method, and
 * converts any out value back with a Convert.ToInterface_* call. Any exception in that sequence is
 * logged and returned as a failed result, with out parameters left null; the response values are
 * logged only on success.
 */
using System;
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using RaltaDor.IceNet.Sdk.Service;
using StudioService = RaltaDor.IceNet.Domain.Development.Service.StudioService;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.DatabaseClient
{
    public partial class StudioServiceDatabaseClient : IStudioServiceImpl, IStudioService
    {
        /// <summary>
        /// Asks the service for a reply string and returns it in message. Unlike the other out
        /// values here, the string is assigned directly without going through a
        /// Convert.ToInterface_* call.
        /// </summary>
        public Interface.ServiceResult Pong(out string message)
        {
            LogMethodHeader("Pong");
            // Pong takes no arguments, so an empty array is logged as its request parameter list.
            LogMethodParams(MethodParametersType.Request, Array.Empty<string>());

            // The result starts null and is replaced on exactly one of the two exits: the failed
            // result in the catch block or the passed result after the try.
            Interface.ServiceResult result=null;

            // The out parameter must be assigned on every path, including the early return from
            // the catch block. Setting it here means a failed call always reports message as null.
            message=null;
            try
            {
                // The service is requested from ServiceFactory inside the method and held only in
                // this local, so no service reference outlives the call.
                StudioService svc=ServiceFactory.CreateService<StudioService>();
                // The handler is attached before the service method is called, so any raising of
                // the event during that call reaches this client's handler.
                svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string _message_=svc.Pong();
                // The check runs before message is assigned. If it throws, the catch path returns
                // a failed result and message is still null.
                CheckRequiredOutputParameter("message", _message_, true);
                message=_message_;
            }
            catch(Exception ex)
            {
                // The same method name is logged here as in the header at entry, so the exception
                // entry can be matched to its request in the log.
                LogException("Pong", ex);
                // The exception does not reach the caller; it is turned into the returned result
                // instead.
                result=CreateServiceResultFailed(ex);
                LogServiceResult(result);
                // Returning here skips the passed result and the response logging below, so a
                // failed call logs no response values.
                return result;
            }

            // Reaching this line means the service call and every conversion inside the try
            // finished without an exception.
            result=CreateServiceResultPassed();
            LogServiceResult(result);
            // Response values are bracketed like request values. A null message logs as [] because
            // concatenating null with a string yields the empty string.
            LogMethodParams(MethodParametersType.Response, "message", "["+message+"]");
            return result;
        }

        /// <summary>
        /// Creates a profile from a name and a description and returns, in id, the identifier the
        /// service reports for it.
        /// </summary>
        public Interface.ServiceResult ProfileCreate(string name, string description, out string id)
        {
            LogMethodHeader("ProfileCreate");
            // Each argument is logged as its name followed by its value in brackets. For example,
            // name "Main" logs as [Main] and a null description logs as [].
            LogMethodParams(MethodParametersType.Request, "name", "["+name+"]", "description", "["+description+"]");

            Interface.ServiceResult result=null;

            // As in Pong, id starts null so the failure path returns it without any value from the
            // service.
            id=null;
            try
            {
                StudioService svc=ServiceFactory.CreateService<StudioService>();
                svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string _name_=Convert.ToCore_String(name);

                string _description_=Convert.ToCore_String(description);

                // The service writes the new identifier into this local, which is converted back
                // only after the call returns normally.
                string _id_=null;
                svc.ProfileCreate(_name_, _description_, out _id_);
                // If the service or either input conversion throws, this line is never reached and
                // id stays null.
                id=Convert.ToInterface_String(_id_);
            }
            catch(Exception ex)
            {
                LogException("ProfileCreate", ex);
                result=CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result=CreateServiceResultPassed();
            // The result is logged before the response values, in the same order as on the failure
            // path.
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, "id", "["+id+"]");
            return result;
        }

        /// <summary>
        /// Removes the profile with the given id. There is no out value, so success logs an empty
        /// response list.
        /// </summary>
        public Interface.ServiceResult ProfileDestroy(string id)
        {
            LogMethodHeader("ProfileDestroy");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");

            Interface.ServiceResult result=null;

            try
            {
                StudioService svc=ServiceFactory.CreateService<StudioService>();
                svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // The identifier is converted to the domain form before the call. An exception
                // from this conversion is caught below just like one from the service.
                string _id_=Convert.ToCore_String(id);
                svc.ProfileDestroy(_id_);
            }
            catch(Exception ex)
            {
                LogException("ProfileDestroy", ex);
                result=CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result=CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            return result;
        }

        /// <summary>
        /// Fetches the profile list from the service and returns it as an Interface.ProfileInfo
        /// array.
        /// </summary>
        public Interface.ServiceResult ProfileGetList(out Interface.ProfileInfo[] profileList)
        {
            LogMethodHeader("ProfileGetList");
            LogMethodParams(MethodParametersType.Request, Array.Empty<string>());

            Interface.ServiceResult result=null;

            profileList=null;
            try
            {
                StudioService svc=ServiceFactory.CreateService<StudioService>();
                svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

                RaltaDor.IceNet.Domain.Development.Service.ProfileInfo[] _profileList_=null;
                svc.ProfileGetList(out _profileList_);
                // The domain ProfileInfo array is converted to the interface array type. If that
                // conversion throws, profileList stays null and the call reports failure.
                profileList=Convert.ToInterface_Array_ProfileInfo(_profileList_);
            }
            catch(Exception ex)
            {
                LogException("ProfileGetList", ex);
                result=CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result=CreateServiceResultPassed();
            LogServiceResult(result);
            // Arrays are logged by size only, never by contents. Three profiles log as <Array,
            // Length=3>, an empty array as <Array, Length=0>, and a null array as <Array, null>.
            LogMethodParams(MethodParametersType.Response, "profileList", "<Array, "+(profileList==null?"null":"Length="+profileList.Length.ToString())+">");
            return result;
        }

        /// <summary>
        /// Sends a changed profile to the service and returns only the outcome.
        /// </summary>
        public Interface.ServiceResult ProfileUpdate(Interface.ProfileInfo profileInfo)
        {
            LogMethodHeader("ProfileUpdate");
            // Only whether the object is present is logged: <ProfileInfo> when given,
            // <ProfileInfo, null> when null. None of its fields are written.
            LogMethodParams(MethodParametersType.Request, "profileInfo", "<ProfileInfo"+(profileInfo==null?", null":"")+">");

            Interface.ServiceResult result=null;

            try
            {
                StudioService svc=ServiceFactory.CreateService<StudioService>();
                svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // A null profileInfo is still handed to the conversion; any exception from the
                // conversion or the service ends in a failed result.
                RaltaDor.IceNet.Domain.Development.Service.ProfileInfo _profileInfo_=Convert.ToCore_ProfileInfo(profileInfo);
                svc.ProfileUpdate(_profileInfo_);
            }
            catch(Exception ex)
            {
                LogException("ProfileUpdate", ex);
                result=CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result=CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            return result;
        }

        /// <summary>
        /// Creates a qualification from a name, a display name and a description, and returns the
        /// new identifier in id in the same way ProfileCreate does.
        /// </summary>
        public Interface.ServiceResult QualificationCreate(string name, string displayName, string description, out string id)
        {
            LogMethodHeader("QualificationCreate");
            LogMethodParams(MethodParametersType.Request, "name", "["+name+"]", "displayName", "["+displayName+"]", "description", "["+description+"]");

            Interface.ServiceResult result=null;

            id=null;
            try
            {
                StudioService svc=ServiceFactory.CreateService<StudioService>();
                svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string _name_=Convert.ToCore_String(name);

                string _displayName_=Convert.ToCore_String(displayName);

                string _description_=Convert.ToCore_String(description);

                string _id_=null;
                // The three converted strings are passed in the order received, and the service
                // writes the identifier into the local declared just above.
                svc.QualificationCreate(_name_, _displayName_, _description_, out _id_);
                id=Convert.ToInterface_String(_id_);
            }
            catch(Exception ex)
            {
                LogException("QualificationCreate", ex);
                result=CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result=CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, "id", "["+id+"]");
            return result;
        }

        /// <summary>
        /// Removes a qualification by identifier, following the same steps as ProfileDestroy.
        /// </summary>
        public Interface.ServiceResult QualificationDestroy(string id)
        {
            LogMethodHeader("QualificationDestroy");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");

            Interface.ServiceResult result=null;

            try
            {
                StudioService svc=ServiceFactory.CreateService<StudioService>();
                svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string _id_=Convert.ToCore_String(id);
                svc.QualificationDestroy(_id_);
            }
            catch(Exception ex)
            {
                LogException("QualificationDestroy", ex);
                result=CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result=CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            return result;
        }

        /// <summary>
        /// Lists the qualification assignments of one item, chosen by its authorized item type
        /// together with its id.
        /// </summary>
        public Interface.ServiceResult QualificationGetAssignments(Interface.AuthorizedItemType authItemType, string id, out Interface.QualificationAssignmentInfo[] qualificationEntryList)
        {
            LogMethodHeader("QualificationGetAssignments");
            // The enum is logged through ToString, so a defined member appears by its name rather
            // than its numeric value.
            LogMethodParams(MethodParametersType.Request, "authItemType", "["+authItemType.ToString()+"]", "id", "["+id+"]");

            Interface.ServiceResult result=null;

            qualificationEntryList=null;
            try
            {
                StudioService svc=ServiceFactory.CreateService<StudioService>();
                svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // The interface enum is mapped to the domain AuthorizedItemType, because the
                // service method takes the domain type.
                RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType _authItemType_=Convert.ToCore_AuthorizedItemType(authItemType);

                string _id_=Convert.ToCore_String(id);

                RaltaDor.IceNet.Domain.Development.Service.QualificationAssignmentInfo[] _qualificationEntryList_=null;
                svc.QualificationGetAssignments(_authItemType_, _id_, out _qualificationEntryList_);
                // The domain assignment array is converted back to the interface array. A
                // conversion failure leaves qualificationEntryList null and returns a failed
                // result.
                qualificationEntryList=Convert.ToInterface_Array_QualificationAssignmentInfo(_qualificationEntryList_);
            }
            catch(Exception ex)
            {
                LogException("QualificationGetAssignments", ex);
                result=CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result=CreateServiceResultPassed();
            LogServiceResult(result);
            // Logged by length only, for example <Array, Length=0> when the item has no
            // assignments, or <Array, null> when the conversion returned null.
            LogMethodParams(MethodParametersType.Response, "qualificationEntryList", "<Array, "+(qualificationEntryList==null?"null":"Length="+qualificationEntryList.Length.ToString())+">");
            return result;
        }

        /// <summary>
        /// Returns the qualification list that the service reports, converted to
        /// Interface.QualificationInfo.
        /// </summary>
        public Interface.ServiceResult QualificationGetList(out Interface.QualificationInfo[] qualificationList)
        {
            LogMethodHeader("QualificationGetList");
            LogMethodParams(MethodParametersType.Request, Array.Empty<string>());

            Interface.ServiceResult result=null;

            qualificationList=null;
            try
            {
                StudioService svc=ServiceFactory.CreateService<StudioService>();
                svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

                RaltaDor.IceNet.Domain.Development.Service.QualificationInfo[] _qualificationList_=null;
                svc.QualificationGetList(out _qualificationList_);
                qualificationList=Convert.ToInterface_Array_QualificationInfo(_qualificationList_);
            }
            catch(Exception ex)
            {
                LogException("QualificationGetList", ex);
                result=CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result=CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, "qualificationList", "<Array, "+(qualificationList==null?"null":"Length="+qualificationList.Length.ToString())+">");
            return result;
        }

        /// <summary>
        /// Removes the named qualification's assignment to a party on an item identified by its
        /// type and id, and forwards the propagateToSubItems flag to the service.
        /// </summary>
        public Interface.ServiceResult QualificationRemoveAssignment(string qualificationName, Interface.AuthorizedItemType authItemType, string id, string partyName, bool propagateToSubItems)
        {
            LogMethodHeader("QualificationRemoveAssignment");
            // The boolean is logged through ToString, so true appears as [True] and false as
            // [False].
            LogMethodParams(MethodParametersType.Request, "qualificationName", "["+qualificationName+"]", "authItemType", "["+authItemType.ToString()+"]", "id", "["+id+"]", "partyName", "["+partyName+"]", "propagateToSubItems", "["+propagateToSubItems.ToString()+"]");

            Interface.ServiceResult result=null;

            try
            {
                StudioService svc=ServiceFactory.CreateService<StudioService>();
                svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string _qualificationName_=Convert.ToCore_String(qualificationName);

                RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType _authItemType_=Convert.ToCore_AuthorizedItemType(authItemType);

                string _id_=Convert.ToCore_String(id);

                string _partyName_=Convert.ToCore_String(partyName);

                // The boolean also goes through Convert, in the same conversion step as the other
                // arguments.
                bool _propagateToSubItems_=Convert.ToCore_Boolean(propagateToSubItems);
                // Arguments reach the service in the order received: qualification name, item
                // type, id, party name, flag.
                svc.QualificationRemoveAssignment(_qualificationName_, _authItemType_, _id_, _partyName_, _propagateToSubItems_);
            }
            catch(Exception ex)
            {
                LogException("QualificationRemoveAssignment", ex);
                result=CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result=CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            return result;
        }

        /// <summary>
        /// Same signature, logging and conversion steps as QualificationRemoveAssignment; only the
        /// service method called differs.
        /// </summary>
        public Interface.ServiceResult QualificationSetAssignment(string qualificationName, Interface.AuthorizedItemType authItemType, string id, string partyName, bool propagateToSubItems)
        {
            LogMethodHeader("QualificationSetAssignment");
            LogMethodParams(MethodParametersType.Request, "qualificationName", "["+qualificationName+"]", "authItemType", "["+authItemType.ToString()+"]", "id", "["+id+"]", "partyName", "["+partyName+"]", "propagateToSubItems", "["+propagateToSubItems.ToString()+"]");

            Interface.ServiceResult result=null;

            try
            {
                StudioService svc=ServiceFactory.CreateService<StudioService>();
                svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string _qualificationName_=Convert.ToCore_String(qualificationName);

                RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType _authItemType_=Convert.ToCore_AuthorizedItemType(authItemType);

                string _id_=Convert.ToCore_String(id);

                string _partyName_=Convert.ToCore_String(partyName);

                bool _propagateToSubItems_=Convert.ToCore_Boolean(propagateToSubItems);
                // Any exception from the service or from the five conversions above is caught
                // below and returned as a failed result.
                svc.QualificationSetAssignment(_qualificationName_, _authItemType_, _id_, _partyName_, _propagateToSubItems_);
            }
            catch(Exception ex)
            {
                LogException("QualificationSetAssignment", ex);
                result=CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result=CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            return result;
        }

        /// <summary>
        /// Sends a changed qualification to the service. The request log records only whether the
        /// object was null.
        /// </summary>
        public Interface.ServiceResult QualificationUpdate(Interface.QualificationInfo qualificationInfo)
        {
            LogMethodHeader("QualificationUpdate");
            LogMethodParams(MethodParametersType.Request, "qualificationInfo", "<QualificationInfo"+(qualificationInfo==null?", null":"")+">");

            Interface.ServiceResult result=null;

            try
            {
                StudioService svc=ServiceFactory.CreateService<StudioService>();
                svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // The interface QualificationInfo is converted to the domain QualificationInfo
                // before the call, and a null argument is passed to that conversion as is.
                RaltaDor.IceNet.Domain.Development.Service.QualificationInfo _qualificationInfo_=Convert.ToCore_QualificationInfo(qualificationInfo);
                svc.QualificationUpdate(_qualificationInfo_);
            }
            catch(Exception ex)
            {
                LogException("QualificationUpdate", ex);
                result=CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result=CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            return result;
        }

        /// <summary>
        /// Creates a relationship of type relTypeId from objectFromId to objectToId. It returns the
        /// service's RelationshipInfo for the new relationship rather than only an identifier.
        /// </summary>
        public Interface.ServiceResult RelationshipCreate(string relTypeId, string objectFromId, string objectToId, out Interface.RelationshipInfo relationshipInfo)
        {
            LogMethodHeader("RelationshipCreate");
            LogMethodParams(MethodParametersType.Request, "relTypeId", "["+relTypeId+"]", "objectFromId", "["+objectFromId+"]", "objectToId", "["+objectToId+"]");

            Interface.ServiceResult result=null;

            relationshipInfo=null;
            try
            {
                StudioService svc=ServiceFactory.CreateService<StudioService>();
                svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string _relTypeId_=Convert.ToCore_String(relTypeId);

                string _objectFromId_=Convert.ToCore_String(objectFromId);

                string _objectToId_=Convert.ToCore_String(objectToId);

                RaltaDor.IceNet.Domain.Development.Service.RelationshipInfo _relationshipInfo_;
                // The local holds the domain type's default value until the service assigns it
                // through the out argument.
                _relationshipInfo_=default(RaltaDor.IceNet.Domain.Development.Service.RelationshipInfo);
                svc.RelationshipCreate(_relTypeId_, _objectFromId_, _objectToId_, out _relationshipInfo_);
                // If the conversion back to the interface type throws, relationshipInfo keeps the
                // null it was given before the try.
                relationshipInfo=Convert.ToInterface_RelationshipInfo(_relationshipInfo_);
            }
            catch(Exception ex)
            {
                LogException("RelationshipCreate", ex);
                result=CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result=CreateServiceResultPassed();
            LogServiceResult(result);
            // Success logs <RelationshipInfo>, or <RelationshipInfo, null> if the conversion
            // returned null.
            LogMethodParams(MethodParametersType.Response, "relationshipInfo", "<RelationshipInfo"+(relationshipInfo==null?", null":"")+">");
            return result;
        }

        /// <summary>
        /// Removes a relationship by identifier. Success returns a passed result and logs an empty
        /// response list.
        /// </summary>
        public Interface.ServiceResult RelationshipDestroy(string id)
        {
            LogMethodHeader("RelationshipDestroy");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");

            Interface.ServiceResult result=null;

            try
            {
                StudioService svc=ServiceFactory.CreateService<StudioService>();
                svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string _id_=Convert.ToCore_String(id);
                svc.RelationshipDestroy(_id_);
            }
            catch(Exception ex)
            {
                LogException("RelationshipDestroy", ex);
                result=CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result=CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            return result;
        }

        /// <summary>
        /// Reads the attribute values of one relationship and returns them as an
        /// Interface.AttrValueInfo array.
        /// </summary>
        public Interface.ServiceResult RelationshipGetAttrValues(string id, out Interface.AttrValueInfo[] attrValueList)
        {
            LogMethodHeader("RelationshipGetAttrValues");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");

            Interface.ServiceResult result=null;

            attrValueList=null;
            try
            {
                StudioService svc=ServiceFactory.CreateService<StudioService>();
                svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string _id_=Convert.ToCore_String(id);

                RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo[] _attrValueList_=null;
                svc.RelationshipGetAttrValues(_id_, out _attrValueList_);
                // If this conversion throws, attrValueList stays null and the method reports
                // failure.
                attrValueList=Convert.ToInterface_Array_AttrValueInfo(_attrValueList_);
            }
            catch(Exception ex)
            {
                LogException("RelationshipGetAttrValues", ex);
                result=CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result=CreateServiceResultPassed();
            LogServiceResult(result);
            // The size of the returned array is logged, for example <Array, Length=4> for four
            // values.
            LogMethodParams(MethodParametersType.Response, "attrValueList", "<Array, "+(attrValueList==null?"null":"Length="+attrValueList.Length.ToString())+">");
            return result;
        }

        /// <summary>
        /// Looks up one relationship by id. The output is converted and logged the same way as in
        /// RelationshipCreate.
        /// </summary>
        public Interface.ServiceResult RelationshipGetInfo(string id, out Interface.RelationshipInfo relationshipInfo)
        {
            LogMethodHeader("RelationshipGetInfo");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");

            Interface.ServiceResult result=null;

            relationshipInfo=null;
            try
            {
                StudioService svc=ServiceFactory.CreateService<StudioService>();
                svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string _id_=Convert.ToCore_String(id);

                RaltaDor.IceNet.Domain.Development.Service.RelationshipInfo _relationshipInfo_;
                _relationshipInfo_=default(RaltaDor.IceNet.Domain.Development.Service.RelationshipInfo);
                svc.RelationshipGetInfo(_id_, out _relationshipInfo_);
                // A conversion failure here leaves relationshipInfo null and returns a failed
                // result.
                relationshipInfo=Convert.ToInterface_RelationshipInfo(_relationshipInfo_);
            }
            catch(Exception ex)
            {
                LogException("RelationshipGetInfo", ex);
                result=CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result=CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, "relationshipInfo", "<RelationshipInfo"+(relationshipInfo==null?", null":"")+">");
            return result;
        }

        /// <summary>
        /// Writes attribute values to one relationship, the reverse direction of
        /// RelationshipGetAttrValues.
        /// </summary>
        public Interface.ServiceResult RelationshipSetAttrValues(string id, Interface.AttrValueInfo[] attrValueList)
        {
            LogMethodHeader("RelationshipSetAttrValues");
            // The incoming array is logged by length only, so two values log as <Array, Length=2>
            // and a null array as <Array, null>.
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]", "attrValueList", "<Array, "+(attrValueList==null?"null":"Length="+attrValueList.Length.ToString())+">");

            Interface.ServiceResult result=null;

            try
            {
                StudioService svc=ServiceFactory.CreateService<StudioService>();
                svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string _id_=Convert.ToCore_String(id);

                // The interface array is converted to the domain array before the call, and a null
                // array is passed to that conversion as is.
                RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo[] _attrValueList_=Convert.ToCore_Array_AttrValueInfo(attrValueList);
                svc.RelationshipSetAttrValues(_id_, _attrValueList_);
            }
            catch(Exception ex)
            {
                LogException("RelationshipSetAttrValues", ex);
                result=CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result=CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            return result;
        }

        /// <summary>
        /// Sends a changed relationship to the service after converting it to the domain
        /// RelationshipInfo. Success logs an empty response list.
        /// </summary>
        public Interface.ServiceResult RelationshipUpdate(Interface.RelationshipInfo relationshipInfo)
        {
            LogMethodHeader("RelationshipUpdate");
            LogMethodParams(MethodParametersType.Request, "relationshipInfo", "<RelationshipInfo"+(relationshipInfo==null?", null":"")+">");

            Interface.ServiceResult result=null;

            try
            {
                StudioService svc=ServiceFactory.CreateService<StudioService>();
                svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Any exception from this conversion or from the service call is caught below and
                // becomes a failed result.
                RaltaDor.IceNet.Domain.Development.Service.RelationshipInfo _relationshipInfo_=Convert.ToCore_RelationshipInfo(relationshipInfo);
                svc.RelationshipUpdate(_relationshipInfo_);
            }
            catch(Exception ex)
            {
                LogException("RelationshipUpdate", ex);
                result=CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result=CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, Array.Empty<string>());
            return result;
        }
    }
}
