/*
 * Each public method here adapts one interface-level call to the core StudioService (aliased from
 * Development.Service) and reports the outcome as a ServiceResult instead of letting exceptions
 * escape. All methods follow the same sequence: log the method header and request parameters,
 * reset out parameters, create a fresh service instance, attach the shared
 * RequestInfrastructureProvider handler, convert inputs to core types through Convert, call the
 * core method, and convert outputs back. An exception inside the try block is logged and turned
 * into a failed result that is returned at once. Only on success is a passed result built and the
 * response parameters logged. No state is kept between calls beyond what the partial class
 * provides.
 */
using System;

using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
using RaltaDor.IceNet.Sdk.Service;
using StudioService = RaltaDor.IceNet.Domain.Development.Service.StudioService;


namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.DatabaseClient
{
  public partial class StudioServiceDatabaseClient : IStudioServiceImpl, IStudioService
  {

    
    /// <summary>
    /// Fetches all policies. It takes no input, so the request log lists no parameters and only the
    /// conversion of the core array back to interface PolicyInfo items can differ from the shared
    /// pattern.
    /// </summary>
    public ServiceResult PolicyGetList(
      out PolicyInfo[] policyList)
    {
      // The header and request parameters are logged before the try block, so they appear even
      // when creating or calling the service fails later.
      LogMethodHeader("PolicyGetList");
      LogMethodParams(MethodParametersType.Request);

      // A null local is overwritten on both exits: by the failed result in the catch block or by
      // the passed result after the try block.
      ServiceResult serviceResult = null;
      // An out parameter must be assigned before any return, so it is set to null first; on
      // failure the caller gets null rather than a partial list.
      policyList = null;

      // Service creation, event subscription, the core call and the output conversion all share
      // this single try block, so a failure in any of them yields the same failed result.
      try
      {
        // instantiate service instance 
        StudioService service = ServiceFactory.CreateService<StudioService>();

        // subscribe event for providing request infrastructure
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        // call service method
        Development.Service.PolicyInfo[] core_policyList;
        // The core call fills a core-typed array, which is converted to interface PolicyInfo items
        // afterwards; the caller never sees core types.
        service.PolicyGetList(
          out core_policyList);

        // convert output parameters for service output
        policyList = Convert.ToInterface_Array_PolicyInfo(core_policyList);
      }
      catch (Exception exception)
      {
        // The method name is passed as a literal, so it must be kept in step with the header text
        // if the method is renamed.
        LogException("PolicyGetList", exception);

        // The exception goes into the failed result instead of being rethrown; the caller has to
        // inspect the returned ServiceResult to detect the error.
        serviceResult = CreateServiceResultFailed(exception);
        LogServiceResult(serviceResult);

        return serviceResult;
      }

      // Reached only when nothing in the try block threw, because the catch block returns on its
      // own.
      serviceResult = CreateServiceResultPassed();
      LogServiceResult(serviceResult);

      // Only the array size is logged, not its contents: three policies log as "<Array,
      // Length=3>", and a null array logs as "<Array, null>" without dereferencing it.
      LogMethodParams(MethodParametersType.Response,
        "policyList", "<Array, " + (policyList == null ? "null" : "Length=" + policyList.Length) + ">");

      return serviceResult;
    }

    /// <summary>
    /// Returns objects associated with a policy, capped by maxCount. totalCount is reported
    /// separately, so it can exceed the length of objectList when the core service returns more
    /// matches than it lists.
    /// </summary>
    public ServiceResult PolicyGetObjects(
      string id,
      System.Int32 maxCount,
      out ObjectInfoEx[] objectList,
      out System.Int32 totalCount)
    {
      LogMethodHeader("PolicyGetObjects");
      // Concatenating a null string in C# yields an empty string, so a null id logs as "[]" and a
      // maxCount of 50 logs as "[50]".
      LogMethodParams(MethodParametersType.Request,
        "id", "[" + id + "]",
        "maxCount", "[" + maxCount.ToString() + "]");

      ServiceResult serviceResult = null;
      objectList = null;
      // totalCount is an Int32 out parameter and cannot be null, so it defaults to 0; on failure
      // the caller receives null and 0.
      totalCount = 0;

      try
      {
        // instantiate service instance 
        StudioService service = ServiceFactory.CreateService<StudioService>();

        // subscribe event for providing request infrastructure
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        // convert input parameters for service call
        System.String core_id = Convert.ToCore_String(id);
        // maxCount is passed through a converter like the strings are, so any mapping between
        // interface and core integer values stays in Convert.
        System.Int32 core_maxCount = Convert.ToCore_Int32(maxCount);

        // call service method
        Development.Service.ObjectInfoEx[] core_objectList;
        System.Int32 core_totalCount;
        // Both core outputs come back through out locals and are converted only after the call
        // returns without throwing.
        service.PolicyGetObjects(
          core_id,
          core_maxCount,
          out core_objectList,
          out core_totalCount);

        // convert output parameters for service output
        objectList = Convert.ToInterface_Array_ObjectInfoEx(core_objectList);
        // The list is assigned before totalCount; if this second conversion threw, objectList
        // would already be set when the failed result is returned.
        totalCount = Convert.ToInterface_Int32(core_totalCount);
      }
      catch (Exception exception)
      {
        // The same failure path as the other methods: log the exception, build and log a failed
        // result, then return early without logging response parameters.
        LogException("PolicyGetObjects", exception);

        serviceResult = CreateServiceResultFailed(exception);
        LogServiceResult(serviceResult);

        return serviceResult;
      }

      serviceResult = CreateServiceResultPassed();
      LogServiceResult(serviceResult);

      // The list is logged by length and the count by value, for example "<Array, Length=10>" and
      // "[42]".
      LogMethodParams(MethodParametersType.Response,
        "objectList", "<Array, " + (objectList == null ? "null" : "Length=" + objectList.Length) + ">",
        "totalCount", "[" + totalCount.ToString() + "]");

      return serviceResult;
    }

    /// <summary>
    /// Removes the link between one policy and one object. It has no out parameters, so the result
    /// alone tells the caller whether it worked.
    /// </summary>
    public ServiceResult PolicyRemoveObject(
      string policyId,
      string objectId)
    {
      LogMethodHeader("PolicyRemoveObject");
      // Both identifiers are logged in brackets, which shows empty or null values as "[]" instead
      // of hiding them.
      LogMethodParams(MethodParametersType.Request,
        "policyId", "[" + policyId + "]",
        "objectId", "[" + objectId + "]");

      ServiceResult serviceResult = null;

      try
      {
        // instantiate service instance 
        StudioService service = ServiceFactory.CreateService<StudioService>();

        // subscribe event for providing request infrastructure
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        // convert input parameters for service call
        System.String core_policyId = Convert.ToCore_String(policyId);
        // Both ids are converted before the core call, so a conversion failure means the core
        // service is never called for this request.
        System.String core_objectId = Convert.ToCore_String(objectId);

        // call service method
        service.PolicyRemoveObject(
          core_policyId,
          core_objectId);
      }
      catch (Exception exception)
      {
        // Any exception from the factory, the converters or the core call ends up here and is
        // reported as a failed result.
        LogException("PolicyRemoveObject", exception);

        serviceResult = CreateServiceResultFailed(exception);
        LogServiceResult(serviceResult);

        return serviceResult;
      }

      // A passed result here only means that no exception was thrown; the core call returns
      // nothing to check.
      serviceResult = CreateServiceResultPassed();
      LogServiceResult(serviceResult);

      // A response entry with no parameters is still logged, so the request and response log
      // entries stay paired.
      LogMethodParams(MethodParametersType.Response);

      return serviceResult;
    }

    /// <summary>
    /// Replaces the policy identified by id with the values in policyUpdate. The id and the payload
    /// are converted separately and passed as two arguments to the core call.
    /// </summary>
    public ServiceResult PolicyUpdate(
      string id,
      PolicyInfo policyUpdate)
    {
      LogMethodHeader("PolicyUpdate");
      // Only the type name of the payload is logged, with ", null" appended when it is missing;
      // its fields never reach the log.
      LogMethodParams(MethodParametersType.Request,
        "id", "[" + id + "]",
        "policyUpdate", "<PolicyInfo" + (policyUpdate == null ? ", null" : "") + ">");

      ServiceResult serviceResult = null;

      try
      {
        // instantiate service instance 
        StudioService service = ServiceFactory.CreateService<StudioService>();

        // subscribe event for providing request infrastructure
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        // convert input parameters for service call
        System.String core_id = Convert.ToCore_String(id);
        // The interface PolicyInfo is mapped to the core PolicyInfo before the call; the converter
        // is handed policyUpdate even when it is null.
        Development.Service.PolicyInfo core_policyUpdate = Convert.ToCore_PolicyInfo(policyUpdate);

        // call service method
        service.PolicyUpdate(
          core_id,
          core_policyUpdate);
      }
      catch (Exception exception)
      {
        // The core PolicyUpdate call returns nothing, so only an exception marks this update as
        // failed.
        LogException("PolicyUpdate", exception);

        serviceResult = CreateServiceResultFailed(exception);
        LogServiceResult(serviceResult);

        return serviceResult;
      }

      serviceResult = CreateServiceResultPassed();
      LogServiceResult(serviceResult);

      LogMethodParams(MethodParametersType.Response);

      return serviceResult;
    }

    /// <summary>
    /// A liveness round trip: the core Pong returns a string directly instead of through an out
    /// parameter, and this method hands it back through message.
    /// </summary>
    public ServiceResult Pong(
      out System.String message)
    {
      LogMethodHeader("Pong");
      LogMethodParams(MethodParametersType.Request);

      ServiceResult serviceResult = null;
      // message stays null unless the core reply passes the required-output check below.
      message = null;

      try
      {
        // instantiate service instance 
        StudioService service = ServiceFactory.CreateService<StudioService>();

        // subscribe event for providing request infrastructure
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        // call service method
        System.String core_message = service.Pong();

        // check again required response value 
        CheckRequiredOutputParameter("message", core_message, true);

        // convert output parameters for service output
        message = core_message;
      }
      catch (Exception exception)
      {
        // A failure from CheckRequiredOutputParameter is handled like a failed service call,
        // because it runs inside the same try block.
        LogException("Pong", exception);

        serviceResult = CreateServiceResultFailed(exception);
        LogServiceResult(serviceResult);

        return serviceResult;
      }

      serviceResult = CreateServiceResultPassed();
      LogServiceResult(serviceResult);

      // The returned message is logged in full, unlike the array and object outputs elsewhere,
      // which are logged only as summaries.
      LogMethodParams(MethodParametersType.Response,
        "message", "[" + message + "]");

      return serviceResult;
    }

    /// <summary>
    /// Creates a profile from a name and a description and returns the id assigned by the core
    /// service.
    /// </summary>
    public ServiceResult ProfileCreate(
      string name,
      string description,
      out string id)
    {
      LogMethodHeader("ProfileCreate");
      // Both text inputs are logged verbatim inside brackets before any work starts.
      LogMethodParams(MethodParametersType.Request,
        "name", "[" + name + "]",
        "description", "[" + description + "]");

      ServiceResult serviceResult = null;
      // The caller gets a null id whenever creation fails, which distinguishes it from any id the
      // core service returns.
      id = null;

      try
      {
        // instantiate service instance 
        StudioService service = ServiceFactory.CreateService<StudioService>();

        // subscribe event for providing request infrastructure
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        // convert input parameters for service call
        System.String core_name = Convert.ToCore_String(name);
        System.String core_description = Convert.ToCore_String(description);

        // call service method
        System.String core_id;
        // The id comes back as a core string and goes through ToInterface_String before it reaches
        // the caller.
        service.ProfileCreate(
          core_name,
          core_description,
          out core_id);

        // convert output parameters for service output
        id = Convert.ToInterface_String(core_id);
      }
      catch (Exception exception)
      {
        LogException("ProfileCreate", exception);

        serviceResult = CreateServiceResultFailed(exception);
        LogServiceResult(serviceResult);

        return serviceResult;
      }

      serviceResult = CreateServiceResultPassed();
      LogServiceResult(serviceResult);

      // The new id is logged only after the passed result, so a failed creation leaves no id in
      // the response log.
      LogMethodParams(MethodParametersType.Response,
        "id", "[" + id + "]");

      return serviceResult;
    }

    /// <summary>
    /// Deletes the profile with the given id; like the other void-style wrappers, the ServiceResult
    /// is its only output.
    /// </summary>
    public ServiceResult ProfileDestroy(
      string id)
    {
      LogMethodHeader("ProfileDestroy");
      // A single id is the whole request, logged as "[id]".
      LogMethodParams(MethodParametersType.Request,
        "id", "[" + id + "]");

      ServiceResult serviceResult = null;

      try
      {
        // instantiate service instance 
        StudioService service = ServiceFactory.CreateService<StudioService>();

        // subscribe event for providing request infrastructure
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        // convert input parameters for service call
        System.String core_id = Convert.ToCore_String(id);

        // call service method
        service.ProfileDestroy(
          core_id);
      }
      catch (Exception exception)
      {
        // Errors from the core delete are caught here and returned as a failed result, so the
        // caller must check the result instead of catching exceptions.
        LogException("ProfileDestroy", exception);

        serviceResult = CreateServiceResultFailed(exception);
        LogServiceResult(serviceResult);

        return serviceResult;
      }

      serviceResult = CreateServiceResultPassed();
      LogServiceResult(serviceResult);

      LogMethodParams(MethodParametersType.Response);

      return serviceResult;
    }

    /// <summary>
    /// Lists all profiles, following the same shape as PolicyGetList with ProfileInfo element
    /// types.
    /// </summary>
    public ServiceResult ProfileGetList(
      out ProfileInfo[] profileList)
    {
      LogMethodHeader("ProfileGetList");
      LogMethodParams(MethodParametersType.Request);

      ServiceResult serviceResult = null;
      profileList = null;

      try
      {
        // instantiate service instance 
        StudioService service = ServiceFactory.CreateService<StudioService>();

        // subscribe event for providing request infrastructure
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        // call service method
        Development.Service.ProfileInfo[] core_profileList;
        // Fills a core ProfileInfo array that is converted afterwards to the interface element
        // type.
        service.ProfileGetList(
          out core_profileList);

        // convert output parameters for service output
        profileList = Convert.ToInterface_Array_ProfileInfo(core_profileList);
      }
      catch (Exception exception)
      {
        LogException("ProfileGetList", exception);

        serviceResult = CreateServiceResultFailed(exception);
        LogServiceResult(serviceResult);

        return serviceResult;
      }

      serviceResult = CreateServiceResultPassed();
      LogServiceResult(serviceResult);

      // Logs the count, for example "<Array, Length=0>" for an empty list, which differs from
      // "<Array, null>" for a missing one.
      LogMethodParams(MethodParametersType.Response,
        "profileList", "<Array, " + (profileList == null ? "null" : "Length=" + profileList.Length) + ">");

      return serviceResult;
    }

    /// <summary>
    /// Updates a profile from a full ProfileInfo object. Unlike PolicyUpdate there is no separate
    /// id argument, so any identification has to travel inside profileInfo.
    /// </summary>
    public ServiceResult ProfileUpdate(
      ProfileInfo profileInfo)
    {
      LogMethodHeader("ProfileUpdate");
      // A missing profileInfo shows up in the log as "<ProfileInfo, null>" before the conversion
      // is attempted.
      LogMethodParams(MethodParametersType.Request,
        "profileInfo", "<ProfileInfo" + (profileInfo == null ? ", null" : "") + ">");

      ServiceResult serviceResult = null;

      try
      {
        // instantiate service instance 
        StudioService service = ServiceFactory.CreateService<StudioService>();

        // subscribe event for providing request infrastructure
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        // convert input parameters for service call
        Development.Service.ProfileInfo core_profileInfo = Convert.ToCore_ProfileInfo(profileInfo);

        // call service method
        service.ProfileUpdate(
          core_profileInfo);
      }
      catch (Exception exception)
      {
        // A conversion failure and a core failure produce the same kind of failed result and
        // cannot be told apart by the code path alone.
        LogException("ProfileUpdate", exception);

        serviceResult = CreateServiceResultFailed(exception);
        LogServiceResult(serviceResult);

        return serviceResult;
      }

      serviceResult = CreateServiceResultPassed();
      LogServiceResult(serviceResult);

      LogMethodParams(MethodParametersType.Response);

      return serviceResult;
    }

    /// <summary>
    /// Creates a qualification from three text fields and returns its new id, matching
    /// ProfileCreate with an extra displayName.
    /// </summary>
    public ServiceResult QualificationCreate(
      string name,
      string displayName,
      string description,
      out string id)
    {
      LogMethodHeader("QualificationCreate");
      // All three inputs are logged, including displayName and description, which are passed on
      // unchanged in meaning.
      LogMethodParams(MethodParametersType.Request,
        "name", "[" + name + "]",
        "displayName", "[" + displayName + "]",
        "description", "[" + description + "]");

      ServiceResult serviceResult = null;
      id = null;

      try
      {
        // instantiate service instance 
        StudioService service = ServiceFactory.CreateService<StudioService>();

        // subscribe event for providing request infrastructure
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        // convert input parameters for service call
        System.String core_name = Convert.ToCore_String(name);
        // Each string is converted separately and in the same order as the arguments of the core
        // call that follows.
        System.String core_displayName = Convert.ToCore_String(displayName);
        System.String core_description = Convert.ToCore_String(description);

        // call service method
        System.String core_id;
        // Argument order here must match the core signature: name, displayName, description, then
        // the out id.
        service.QualificationCreate(
          core_name,
          core_displayName,
          core_description,
          out core_id);

        // convert output parameters for service output
        id = Convert.ToInterface_String(core_id);
      }
      catch (Exception exception)
      {
        LogException("QualificationCreate", exception);

        serviceResult = CreateServiceResultFailed(exception);
        LogServiceResult(serviceResult);

        return serviceResult;
      }

      serviceResult = CreateServiceResultPassed();
      LogServiceResult(serviceResult);

      LogMethodParams(MethodParametersType.Response,
        "id", "[" + id + "]");

      return serviceResult;
    }

    /// <summary>
    /// Deletes the qualification with the given id and reports only success or failure.
    /// </summary>
    public ServiceResult QualificationDestroy(
      string id)
    {
      LogMethodHeader("QualificationDestroy");
      LogMethodParams(MethodParametersType.Request,
        "id", "[" + id + "]");

      ServiceResult serviceResult = null;

      try
      {
        // instantiate service instance 
        StudioService service = ServiceFactory.CreateService<StudioService>();

        // subscribe event for providing request infrastructure
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        // convert input parameters for service call
        System.String core_id = Convert.ToCore_String(id);

        // call service method
        service.QualificationDestroy(
          core_id);
      }
      catch (Exception exception)
      {
        // The exception is recorded with the method name before the failed result is built, so the
        // log holds the error even if building the result throws.
        LogException("QualificationDestroy", exception);

        serviceResult = CreateServiceResultFailed(exception);
        LogServiceResult(serviceResult);

        return serviceResult;
      }

      serviceResult = CreateServiceResultPassed();
      LogServiceResult(serviceResult);

      LogMethodParams(MethodParametersType.Response);

      return serviceResult;
    }

    /// <summary>
    /// Reads the assignments of qualifications for one item, selected by its AuthorizedItemType
    /// kind and its id, and returns them as interface QualificationAssignmentInfo items.
    /// </summary>
    public ServiceResult QualificationGetAssignments(
      AuthorizedItemType authItemType,
      string id,
      out QualificationAssignmentInfo[] qualificationEntryList)
    {
      LogMethodHeader("QualificationGetAssignments");
      // The enum is logged through ToString, which gives the member name, for example "[Folder]"
      // if such a member exists, or the number when the value matches no named member.
      LogMethodParams(MethodParametersType.Request,
        "authItemType", "[" + authItemType.ToString() + "]",
        "id", "[" + id + "]");

      ServiceResult serviceResult = null;
      qualificationEntryList = null;

      try
      {
        // instantiate service instance 
        StudioService service = ServiceFactory.CreateService<StudioService>();

        // subscribe event for providing request infrastructure
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        // convert input parameters for service call
        Development.Service.AuthorizedItemType core_authItemType = Convert.ToCore_AuthorizedItemType(authItemType);
        // The item kind and the id are converted separately; the kind goes through its own enum
        // converter, not a cast.
        System.String core_id = Convert.ToCore_String(id);

        // call service method
        Development.Service.QualificationAssignmentInfo[] core_qualificationEntryList;
        // Kind and id together select the item whose assignments are returned through the out
        // array.
        service.QualificationGetAssignments(
          core_authItemType,
          core_id,
          out core_qualificationEntryList);

        // convert output parameters for service output
        qualificationEntryList = Convert.ToInterface_Array_QualificationAssignmentInfo(core_qualificationEntryList);
      }
      catch (Exception exception)
      {
        // qualificationEntryList stays null on this path, because it is only assigned after a
        // successful core call and conversion.
        LogException("QualificationGetAssignments", exception);

        serviceResult = CreateServiceResultFailed(exception);
        LogServiceResult(serviceResult);

        return serviceResult;
      }

      serviceResult = CreateServiceResultPassed();
      LogServiceResult(serviceResult);

      LogMethodParams(MethodParametersType.Response,
        "qualificationEntryList", "<Array, " + (qualificationEntryList == null ? "null" : "Length=" + qualificationEntryList.Length) + ">");

      return serviceResult;
    }

    /// <summary>
    /// Lists all qualifications, following the same list pattern as the policy and profile lists.
    /// </summary>
    public ServiceResult QualificationGetList(
      out QualificationInfo[] qualificationList)
    {
      LogMethodHeader("QualificationGetList");
      LogMethodParams(MethodParametersType.Request);

      ServiceResult serviceResult = null;
      qualificationList = null;

      try
      {
        // instantiate service instance 
        StudioService service = ServiceFactory.CreateService<StudioService>();

        // subscribe event for providing request infrastructure
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        // call service method
        Development.Service.QualificationInfo[] core_qualificationList;
        // The core array is passed back through an out parameter and converted only once the call
        // returns.
        service.QualificationGetList(
          out core_qualificationList);

        // convert output parameters for service output
        qualificationList = Convert.ToInterface_Array_QualificationInfo(core_qualificationList);
      }
      catch (Exception exception)
      {
        LogException("QualificationGetList", exception);

        serviceResult = CreateServiceResultFailed(exception);
        LogServiceResult(serviceResult);

        return serviceResult;
      }

      serviceResult = CreateServiceResultPassed();
      LogServiceResult(serviceResult);

      // Logged by size only, so the log shows "<Array, Length=5>" without any qualification names.
      LogMethodParams(MethodParametersType.Response,
        "qualificationList", "<Array, " + (qualificationList == null ? "null" : "Length=" + qualificationList.Length) + ">");

      return serviceResult;
    }

    /// <summary>
    /// Removes a named qualification held by a party on an item. propagateToSubItems is forwarded
    /// to the core call, so the effect on items below this one is left to the core service.
    /// </summary>
    public ServiceResult QualificationRemoveAssignment(
      string qualificationName,
      AuthorizedItemType authItemType,
      string id,
      string partyName,
      System.Boolean propagateToSubItems)
    {
      LogMethodHeader("QualificationRemoveAssignment");
      // A Boolean logs through ToString as "[True]" or "[False]", and the enum logs by member
      // name.
      LogMethodParams(MethodParametersType.Request,
        "qualificationName", "[" + qualificationName + "]",
        "authItemType", "[" + authItemType.ToString() + "]",
        "id", "[" + id + "]",
        "partyName", "[" + partyName + "]",
        "propagateToSubItems", "[" + propagateToSubItems.ToString() + "]");

      ServiceResult serviceResult = null;

      try
      {
        // instantiate service instance 
        StudioService service = ServiceFactory.CreateService<StudioService>();

        // subscribe event for providing request infrastructure
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        // convert input parameters for service call
        System.String core_qualificationName = Convert.ToCore_String(qualificationName);
        // The five inputs are converted in argument order; the core call is made only after every
        // conversion has succeeded.
        Development.Service.AuthorizedItemType core_authItemType = Convert.ToCore_AuthorizedItemType(authItemType);
        System.String core_id = Convert.ToCore_String(id);
        System.String core_partyName = Convert.ToCore_String(partyName);
        // Even the Boolean passes through a converter, so every interface-to-core mapping stays in
        // Convert.
        System.Boolean core_propagateToSubItems = Convert.ToCore_Boolean(propagateToSubItems);

        // call service method
        service.QualificationRemoveAssignment(
          core_qualificationName,
          core_authItemType,
          core_id,
          core_partyName,
          core_propagateToSubItems);
      }
      catch (Exception exception)
      {
        // A failed removal returns here without logging a response entry.
        LogException("QualificationRemoveAssignment", exception);

        serviceResult = CreateServiceResultFailed(exception);
        LogServiceResult(serviceResult);

        return serviceResult;
      }

      serviceResult = CreateServiceResultPassed();
      LogServiceResult(serviceResult);

      LogMethodParams(MethodParametersType.Response);

      return serviceResult;
    }

    /// <summary>
    /// Assigns a named qualification to a party on an item, with the same five inputs as
    /// QualificationRemoveAssignment, logged and converted the same way.
    /// </summary>
    public ServiceResult QualificationSetAssignment(
      string qualificationName,
      AuthorizedItemType authItemType,
      string id,
      string partyName,
      System.Boolean propagateToSubItems)
    {
      LogMethodHeader("QualificationSetAssignment");
      // These request parameters mirror those of QualificationRemoveAssignment, so a set and a
      // remove for the same assignment produce matching log entries.
      LogMethodParams(MethodParametersType.Request,
        "qualificationName", "[" + qualificationName + "]",
        "authItemType", "[" + authItemType.ToString() + "]",
        "id", "[" + id + "]",
        "partyName", "[" + partyName + "]",
        "propagateToSubItems", "[" + propagateToSubItems.ToString() + "]");

      ServiceResult serviceResult = null;

      try
      {
        // instantiate service instance 
        StudioService service = ServiceFactory.CreateService<StudioService>();

        // subscribe event for providing request infrastructure
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        // convert input parameters for service call
        System.String core_qualificationName = Convert.ToCore_String(qualificationName);
        Development.Service.AuthorizedItemType core_authItemType = Convert.ToCore_AuthorizedItemType(authItemType);
        System.String core_id = Convert.ToCore_String(id);
        System.String core_partyName = Convert.ToCore_String(partyName);
        // The propagation flag is converted last and passed to the core call as the fifth
        // argument.
        System.Boolean core_propagateToSubItems = Convert.ToCore_Boolean(propagateToSubItems);

        // call service method
        service.QualificationSetAssignment(
          core_qualificationName,
          core_authItemType,
          core_id,
          core_partyName,
          core_propagateToSubItems);
      }
      catch (Exception exception)
      {
        // A failed assignment is reported only through the returned result; no out values exist
        // here to reset.
        LogException("QualificationSetAssignment", exception);

        serviceResult = CreateServiceResultFailed(exception);
        LogServiceResult(serviceResult);

        return serviceResult;
      }

      serviceResult = CreateServiceResultPassed();
      LogServiceResult(serviceResult);

      LogMethodParams(MethodParametersType.Response);

      return serviceResult;
    }

    /// <summary>
    /// Updates a qualification from a full QualificationInfo object with no separate id, matching
    /// the ProfileUpdate shape.
    /// </summary>
    public ServiceResult QualificationUpdate(
      QualificationInfo qualificationInfo)
    {
      LogMethodHeader("QualificationUpdate");
      // Only presence is logged: "<QualificationInfo>" or "<QualificationInfo, null>".
      LogMethodParams(MethodParametersType.Request,
        "qualificationInfo", "<QualificationInfo" + (qualificationInfo == null ? ", null" : "") + ">");

      ServiceResult serviceResult = null;

      try
      {
        // instantiate service instance 
        StudioService service = ServiceFactory.CreateService<StudioService>();

        // subscribe event for providing request infrastructure
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        // convert input parameters for service call
        Development.Service.QualificationInfo core_qualificationInfo = Convert.ToCore_QualificationInfo(qualificationInfo);

        // call service method
        service.QualificationUpdate(
          core_qualificationInfo);
      }
      catch (Exception exception)
      {
        LogException("QualificationUpdate", exception);

        serviceResult = CreateServiceResultFailed(exception);
        LogServiceResult(serviceResult);

        return serviceResult;
      }

      serviceResult = CreateServiceResultPassed();
      LogServiceResult(serviceResult);

      LogMethodParams(MethodParametersType.Response);

      return serviceResult;
    }

    /// <summary>
    /// Creates a relationship of the given type from one object to another and returns the
    /// resulting RelationshipInfo, not just an id as the other create methods do.
    /// </summary>
    public ServiceResult RelationshipCreate(
      string relTypeId,
      string objectFromId,
      string objectToId,
      out RelationshipInfo relationshipInfo)
    {
      LogMethodHeader("RelationshipCreate");
      // The relationship type and both object ids are logged so the direction of the relationship
      // can be read from the log.
      LogMethodParams(MethodParametersType.Request,
        "relTypeId", "[" + relTypeId + "]",
        "objectFromId", "[" + objectFromId + "]",
        "objectToId", "[" + objectToId + "]");

      ServiceResult serviceResult = null;
      // relationshipInfo is null until the core call and its conversion both succeed.
      relationshipInfo = null;

      try
      {
        // instantiate service instance 
        StudioService service = ServiceFactory.CreateService<StudioService>();

        // subscribe event for providing request infrastructure
        service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

        // convert input parameters for service call
        System.String core_relTypeId = Convert.ToCore_String(relTypeId);
        System.String core_objectFromId = Convert.ToCore_String(objectFromId);
        System.String core_objectToId = Convert.ToCore_String(objectToId);

        // call service method
        Development.Service.RelationshipInfo core_relationshipInfo;
        // objectFromId and objectToId are passed in that order, so swapping the arguments would
        // reverse the relationship.
        service.RelationshipCreate(
          core_relTypeId,
          core_objectFromId,
          core_objectToId,
          out core_relationshipInfo);

        // convert output parameters for service output
        relationshipInfo = Convert.ToInterface_RelationshipInfo(core_relationshipInfo);
      }
      catch (Exception exception)
      {
        LogException("RelationshipCreate", exception);

        serviceResult = CreateServiceResultFailed(exception);
        LogServiceResult(serviceResult);

        return serviceResult;
      }

      serviceResult = CreateServiceResultPassed();
      LogServiceResult(serviceResult);

      // The result is logged like the other object values, by type name with ", null" only when
      // the converted info is null.
      LogMethodParams(MethodParametersType.Response,
        "relationshipInfo", "<RelationshipInfo" + (relationshipInfo == null ? ", null" : "") + ">");

      return serviceResult;
    }
  }
}
