/*
 * Receives two POST requests that hand vault data to the core service. It also holds helpers
 * usable anywhere in the partial controller: required-parameter checks, logging, and converters
 * between web-facing types and core types. Each endpoint logs its request, authenticates, builds a
 * StudioService through ServiceFactory, registers providers, converts the body with the
 * Convert_ToCore helpers and calls the service. Any exception in those steps becomes a failed
 * ServiceResult, so the caller gets a response object rather than an exception. Converters come in
 * pairs, ToCore for incoming and ToWS for outgoing data, with array and enum variants built on the
 * single-object ones.
 */
using System;
using System.Collections.Generic;
using System.Web.Http;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.Rest;

namespace RaltaDor.IceNet.Studio.Web.Api
{
    public partial class StudioServiceController : IceNetApiController
    {
        #region service methods

  // VaultSetParameters
  [HttpPost]
  [Route("api/vaultSetParameters")]
  public VaultSetParametersResponse vaultSetParameters([FromBody] VaultSetParametersRequest content)
  {
   // log method interface
   LogMethodHeader("VaultSetParameters");
   // The request is logged before anything is checked. The id is wrapped in brackets and the array
   // is shown only by size: id "v1" with three parameters logs "[v1]" and "<Array, Length=3>", and
   // a missing array logs "<Array, null>". A null id concatenates as "[]". A null body is only
   // reported here; it is rejected inside the try block below.
   if (content != null)
    LogMethodParams(MethodParametersType.Request, "id", "[" + content.id + "]", "vaultParameters", "<Array, " + (content.vaultParameters == null ? "null" : ("Length=" + content.vaultParameters.Length)) + ">");
else
    LogMessage("ERROR: Request parameters for method [VaultSetParameters] could not be retrieved.");
   // Gets its value either from the try block on success or from the catch block on failure, and
   // is then logged and returned in the response.
   ServiceResult serviceResult = null;
   // The response is created before processing starts, so it exists on both the success and
   // failure paths. Only its serviceResult is filled in at the end.
   VaultSetParametersResponse response = new VaultSetParametersResponse();

   // process the request
   try
   {
    // STEP:0 check content object
    if (content == null)
     throw new IceNetServiceException(String.Format("Request parameters for method [VaultSetParameters] could not be retrieved."), IceNetExceptionCode.CommonParameterValueIsNull, "VaultSetParameters");

    // STEP:1 auth and init
    AuthenticateUserAndUpdateTicket();

    // STEP:2 Create service instance.
    StudioService service = ServiceFactory.CreateService<StudioService>();

    // STEP:3 Register service provider implementations.
    RegisterProviders(service);

    // STEP:4 call core service method
    String Id;
       // The arguments are converted before the service is called. Any exception thrown during
       // conversion goes straight to the catch block, and service.VaultSetParameters is never
       // reached.
       Id = Convert_ToCore_String(content.id);
    RaltaDor.IceNet.Core.Database.VaultParameter[] vaultParameters;
       // The core array uses the VaultParameter type from the Core.Database namespace, which is
       // why it is named in full in the declaration above.
       vaultParameters = Convert_ToCore_Array_VaultParameter(content.vaultParameters);
    // The service call returns nothing. Success is shown only by getting past this line without an
    // exception and reaching the passed result below.
    service.VaultSetParameters(Id, vaultParameters);

    

    // STEP:6 create service result
    serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
   }
   catch (Exception ex)
   {
    // Logs the failure with the endpoint name before it becomes the failed result. This path also
    // handles a null body, so that case appears twice in the log: once as the error message above
    // and once as the logged exception.
    LogException("VaultSetParameters", ex);
    // After this the method returns normally, and the caller learns of the failure only through
    // response.serviceResult.
    serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
   }


    // log method interface 
    LogServiceResult(serviceResult);
    // No name/value pairs are passed, so LogMethodParams gets an empty array and returns at once;
    // no response fields are logged. These closing steps are outside the try, so anything thrown
    // while logging leaves the method instead of becoming a failed ServiceResult.
    LogMethodParams(MethodParametersType.Response);

    // The result is the only thing this response carries back, whether the call passed or failed.
    response.serviceResult = serviceResult;
    return response;
  }
 
  // VaultUpdate
  [HttpPost]
  [Route("api/vaultUpdate")]
  public VaultUpdateResponse vaultUpdate([FromBody] VaultUpdateRequest content)
  {
   // log method interface
   LogMethodHeader("VaultUpdate");
   // Only whether vaultInfo is present is logged, as "<VaultInfo>" or "<VaultInfo, null>". None of
   // its fields are written out.
   if (content != null)
    LogMethodParams(MethodParametersType.Request, "vaultInfo", "<VaultInfo" + (content.vaultInfo == null ? ", null" : "") + ">");
else
    LogMessage("ERROR: Request parameters for method [VaultUpdate] could not be retrieved.");
   ServiceResult serviceResult = null;
   // Follows the same pattern as vaultSetParameters: the response is created first and
   // serviceResult is assigned in either the try or the catch block.
   VaultUpdateResponse response = new VaultUpdateResponse();

   // process the request
   try
   {
    // STEP:0 check content object
    if (content == null)
     throw new IceNetServiceException(String.Format("Request parameters for method [VaultUpdate] could not be retrieved."), IceNetExceptionCode.CommonParameterValueIsNull, "VaultUpdate");

    // STEP:1 auth and init
    AuthenticateUserAndUpdateTicket();

    // STEP:2 Create service instance.
    StudioService service = ServiceFactory.CreateService<StudioService>();

    // STEP:3 Register service provider implementations.
    RegisterProviders(service);

    // STEP:4 call core service method

        RaltaDor.IceNet.Domain.Development.Service.VaultInfo vaultInfo = Convert_ToCore_VaultInfo(content.vaultInfo);
    // The conversion on the line above runs first. If it throws, for example because of a null or
    // malformed vaultInfo, control goes to the catch below and VaultUpdate is not called.
    service.VaultUpdate(vaultInfo);

    

    // STEP:6 create service result
    serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
   }
   catch (Exception ex)
   {
    // Same failure path as vaultSetParameters. The method name is passed so that the logged
    // exception can be matched to this endpoint.
    LogException("VaultUpdate", ex);
    serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
   }


    // log method interface 
    LogServiceResult(serviceResult);
    // As above, this call logs nothing because it has no name/value pairs, and like the other
    // closing steps it runs outside the try block.
    LogMethodParams(MethodParametersType.Response);

    // Every path that gets here returns normally, with the outcome recorded only in serviceResult.
    response.serviceResult = serviceResult;
    return response;
  }
 
   #endregion

   #region help methods

        /// <summary>
        /// Calls ExceptionUtils.ThrowServiceRequiredInputParameterMissing for a null value, or for
        /// an empty string when allowEmptyStrings is false. Non-string objects only need to be
        /// non-null. For example, "" with allowEmptyStrings false fails, "" with true passes, and "
        /// " always passes because only null or empty is tested.
        /// </summary>
        protected void CheckRequiredInputParameter(string parameterName, Object parameter, bool allowEmptyStrings)
        {
            // The cast runs only after the value is known to be a string. Null was already
            // rejected on the left, so IsNullOrEmpty can only match the empty string here.
            if (parameter == null || (parameter is string && !allowEmptyStrings && String.IsNullOrEmpty((string) parameter)))
                ExceptionUtils.ThrowServiceRequiredInputParameterMissing(parameterName);
        }

        /// <summary>
        /// Applies the same test as CheckRequiredInputParameter, but reports a missing value
        /// through the output-parameter helper instead of the input one.
        /// </summary>
        protected void CheckRequiredOutputParameter(string parameterName, Object parameter, bool allowEmptyStrings)
        {
            // The conditions are the same as in the input check, so the allowEmptyStrings examples
            // given there apply here unchanged.
            if (parameter == null || (parameter is string && !allowEmptyStrings && String.IsNullOrEmpty((string) parameter)))
                ExceptionUtils.ThrowServiceRequiredOutputParameterMissing(parameterName);
        }

        // log methods
        protected void LogMessage(string msg)
        {
            // Every log helper in this file goes through this single debug-level call except
            // LogException, which writes at info level.
            s_pLog.Debug(msg);
        }
        protected void LogMethodHeader(string method)
        {
            // Marks the start of each REST call in the log; for example, the update endpoint
            // writes "Service call (REST): VaultUpdate".
            LogMessage("Service call (REST): " + method);
        }
        /// <summary>
        /// Takes names and values in alternating order: element 0 is a name, element 1 its value,
        /// element 2 the next name, and so on. One log line is written per pair.
        /// </summary>
        protected void LogMethodParams(MethodParametersType parametersType, params string[] aParams)
        {
            // A call with no pairs, such as the response logging in both endpoints, writes nothing
            // at all.
            if (aParams == null || aParams.Length <= 0)
                return;

            // Integer halving counts the pairs. Four strings give two lines; with three strings
            // the loop runs once and the trailing unpaired string is never logged.
            for (int iParam = 0; iParam < (aParams.Length / 2); iParam++)
            {
                // For pair index 1 this reads elements 2 and 3; the value always sits one slot
                // after its name.
                string name = aParams[iParam * 2];
                string value = aParams[(iParam * 2) + 1];

                // Request and response lines differ only in their label. The name is left-aligned
                // in a 20-character column, so "id" is followed by 18 spaces before " = ".
                if (parametersType == MethodParametersType.Request)
                    LogMessage(String.Format("\tRequest:  {0,-20} = {1}", name, value));
                else
                    LogMessage(String.Format("\tResponse: {0,-20} = {1}", name, value));
            }
        }
        /// <summary>
        /// The result must not be null, because Success is read without a check. Both endpoints
        /// pass the value they assigned in their try or catch block.
        /// </summary>
        protected void LogServiceResult(ServiceResult result)
        {
            if (result.Success)
                LogMessage("\tResult: Success");
            else
            {
                // A failure is logged one field per line, so one error takes up several
                // consecutive log entries.
                LogMessage("\tResult: Error");
                LogMessage("\tErrorCategory: " + result.ErrorCategory);
                LogMessage("\tErrorMessage: " + result.ErrorMessage);
                LogMessage("\tErrorCode: " + result.PlatformErrorCode);
                // Error values are optional. When present, each value gets its own numbered line;
                // two values produce "ErrorValue[0]" and "ErrorValue[1]".
                if (result.PlatformErrorValues != null && result.PlatformErrorValues.Length > 0)
                {
                    for (int i = 0; i < result.PlatformErrorValues.Length; i++)
                    {
                        LogMessage("\tErrorValue[" + i + "]: " + result.PlatformErrorValues[i]);
                    }
                }
                // Developer details are always the last line of a failure block, even when they
                // are empty.
                LogMessage("\tDeveloperDetails: " + result.DeveloperDetails);
            }
        }
        /// <summary>
        /// Used by both endpoints inside their catch blocks, before the exception becomes a failed
        /// ServiceResult.
        /// </summary>
        protected void LogException(string methodName, Exception ex)
        {
            // Writes at info level rather than the debug level used by LogMessage, and passes the
            // exception object along with its message. This keeps failures visible when debug
            // output is filtered out.
            s_pLog.InfoFormat(ex, "Service Method [Name={0}] Error: {1}", methodName, ex.Message);
        }

        // core class converter helper methods
        private RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo Convert_ToCore_AnnotationInfo(AnnotationInfo input) 
        {
            // Builds a new core object field by field from the web-facing one. The input must not
            // be null because its fields are read directly. Its target must also be present, since
            // Convert_ToCore_AnnotationTargetInfo reads that object's fields in turn.
            return new RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo
            {
            Id = Convert_ToCore_String(input.id),                       // AnnotationInfo.Id <- AnnotationInfo.id: 
            Name = Convert_ToCore_String(input.name),                   // AnnotationInfo.Name <- AnnotationInfo.name: 
            Description = Convert_ToCore_String(input.description),     // AnnotationInfo.Description <- AnnotationInfo.description: 
            ObjTypeId = Convert_ToCore_String(input.objTypeId),         // AnnotationInfo.ObjTypeId <- AnnotationInfo.objTypeId: 
            ObjTypeName = Convert_ToCore_String(input.objTypeName),     // AnnotationInfo.ObjTypeName <- AnnotationInfo.objTypeName: 
            ObjTypeDisplayName = Convert_ToCore_String(input.objTypeDisplayName), // AnnotationInfo.ObjTypeDisplayName <- AnnotationInfo.objTypeDisplayName: 
            Target = Convert_ToCore_AnnotationTargetInfo(input.target), // AnnotationInfo.Target <- AnnotationInfo.target: 
            PackageId = Convert_ToCore_String(input.packageId),         // AnnotationInfo.PackageId <- AnnotationInfo.packageId: 
            PackageName = Convert_ToCore_String(input.packageName),     // AnnotationInfo.PackageName <- AnnotationInfo.packageName: 
            PackageDisplayName = Convert_ToCore_String(input.packageDisplayName), // AnnotationInfo.PackageDisplayName <- AnnotationInfo.packageDisplayName: 
            };
            
        }
        
        /// <summary>
        /// Unqualified type names in these converters resolve to the web-facing types, and fully
        /// qualified ones to the core types that share the same short names. This is the outgoing
        /// direction, and the same non-null rules apply to the core object and its Target.
        /// </summary>
        private AnnotationInfo Convert_ToWS_AnnotationInfo(RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo input) 
        {
            return new AnnotationInfo
            {
            id = Convert_ToWS_String(input.Id),                       // AnnotationInfo.id <- AnnotationInfo.Id: 
            name = Convert_ToWS_String(input.Name),                   // AnnotationInfo.name <- AnnotationInfo.Name: 
            description = Convert_ToWS_String(input.Description),     // AnnotationInfo.description <- AnnotationInfo.Description: 
            objTypeId = Convert_ToWS_String(input.ObjTypeId),         // AnnotationInfo.objTypeId <- AnnotationInfo.ObjTypeId: 
            objTypeName = Convert_ToWS_String(input.ObjTypeName),     // AnnotationInfo.objTypeName <- AnnotationInfo.ObjTypeName: 
            objTypeDisplayName = Convert_ToWS_String(input.ObjTypeDisplayName), // AnnotationInfo.objTypeDisplayName <- AnnotationInfo.ObjTypeDisplayName: 
            target = Convert_ToWS_AnnotationTargetInfo(input.Target), // AnnotationInfo.target <- AnnotationInfo.Target: 
            packageId = Convert_ToWS_String(input.PackageId),         // AnnotationInfo.packageId <- AnnotationInfo.PackageId: 
            packageName = Convert_ToWS_String(input.PackageName),     // AnnotationInfo.packageName <- AnnotationInfo.PackageName: 
            packageDisplayName = Convert_ToWS_String(input.PackageDisplayName), // AnnotationInfo.packageDisplayName <- AnnotationInfo.PackageDisplayName: 
            };
            
        }

        /// <summary>
        /// A null array becomes an empty core array rather than null, so callers can loop over the
        /// result without a null check. Otherwise length and order are kept: three entries yield
        /// three converted entries in the same positions.
        /// </summary>
        private RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo[] Convert_ToCore_Array_AnnotationInfo(AnnotationInfo[] input) 
        {
            if (input == null)
            {
            return new RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo[0];
            }

            // A null element inside a non-null array is passed to the single-object converter,
            // which fails when it reads that element's fields.
            List<RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo> result = new List<RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo>();
            for (int inputIndex = 0; inputIndex < input.Length; inputIndex++)
            {
            result.Add(Convert_ToCore_AnnotationInfo(input[inputIndex]));
            }
            return result.ToArray();
            
        }
        
        /// <summary>
        /// In the outgoing direction, a null core array also comes back as an empty array, so this
        /// helper never returns null for a list.
        /// </summary>
        private AnnotationInfo[] Convert_ToWS_Array_AnnotationInfo(RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo[] input) 
        {
            if (input == null)
            {
            return new AnnotationInfo[0];
            }

            List<AnnotationInfo> result = new List<AnnotationInfo>();
            for (int inputIndex = 0; inputIndex < input.Length; inputIndex++)
            {
            result.Add(Convert_ToWS_AnnotationInfo(input[inputIndex]));
            }
            return result.ToArray();
            
        }
        /// <summary>
        /// Maps the search flags and filter values. targetTypes goes through the array converter,
        /// so a null targetTypes gives an empty TargetTypes array rather than null. Any undefined
        /// enum value in it raises ArgumentException.
        /// </summary>
        private RaltaDor.IceNet.Domain.Development.Service.AnnotationSearchOptions Convert_ToCore_AnnotationSearchOptions(AnnotationSearchOptions input) 
        {
            return new RaltaDor.IceNet.Domain.Development.Service.AnnotationSearchOptions
            {
            FilterByAnnotationType = Convert_ToCore_Boolean(input.filterByAnnotationType), // AnnotationSearchOptions.FilterByAnnotationType <- AnnotationSearchOptions.filterByAnnotationType: 
            FilterByContainerPackage = Convert_ToCore_Boolean(input.filterByContainerPackage), // AnnotationSearchOptions.FilterByContainerPackage <- AnnotationSearchOptions.filterByContainerPackage: 
            FilterByAnnotationTargetType = Convert_ToCore_Boolean(input.filterByAnnotationTargetType), // AnnotationSearchOptions.FilterByAnnotationTargetType <- AnnotationSearchOptions.filterByAnnotationTargetType: 
            FilterByTargetItemPackage = Convert_ToCore_Boolean(input.filterByTargetItemPackage), // AnnotationSearchOptions.FilterByTargetItemPackage <- AnnotationSearchOptions.filterByTargetItemPackage: 
            AnnotationTypeId = Convert_ToCore_String(input.annotationTypeId), // AnnotationSearchOptions.AnnotationTypeId <- AnnotationSearchOptions.annotationTypeId: 
            ContainerPackageId = Convert_ToCore_String(input.containerPackageId), // AnnotationSearchOptions.ContainerPackageId <- AnnotationSearchOptions.containerPackageId: 
            TargetTypes = Convert_ToCore_Array_AnnotationTargetType(input.targetTypes), // AnnotationSearchOptions.TargetTypes <- AnnotationSearchOptions.targetTypes: 
            TargetItemPackage = Convert_ToCore_String(input.targetItemPackage), // AnnotationSearchOptions.TargetItemPackage <- AnnotationSearchOptions.targetItemPackage: 
            };
            
        }
        
        /// <summary>
        /// Copies the outgoing options one to one. Each filter flag is copied independently of
        /// whether its matching id field is set; no consistency between them is enforced here.
        /// </summary>
        private AnnotationSearchOptions Convert_ToWS_AnnotationSearchOptions(RaltaDor.IceNet.Domain.Development.Service.AnnotationSearchOptions input) 
        {
            return new AnnotationSearchOptions
            {
            filterByAnnotationType = Convert_ToWS_Boolean(input.FilterByAnnotationType), // AnnotationSearchOptions.filterByAnnotationType <- AnnotationSearchOptions.FilterByAnnotationType: 
            filterByContainerPackage = Convert_ToWS_Boolean(input.FilterByContainerPackage), // AnnotationSearchOptions.filterByContainerPackage <- AnnotationSearchOptions.FilterByContainerPackage: 
            filterByAnnotationTargetType = Convert_ToWS_Boolean(input.FilterByAnnotationTargetType), // AnnotationSearchOptions.filterByAnnotationTargetType <- AnnotationSearchOptions.FilterByAnnotationTargetType: 
            filterByTargetItemPackage = Convert_ToWS_Boolean(input.FilterByTargetItemPackage), // AnnotationSearchOptions.filterByTargetItemPackage <- AnnotationSearchOptions.FilterByTargetItemPackage: 
            annotationTypeId = Convert_ToWS_String(input.AnnotationTypeId), // AnnotationSearchOptions.annotationTypeId <- AnnotationSearchOptions.AnnotationTypeId: 
            containerPackageId = Convert_ToWS_String(input.ContainerPackageId), // AnnotationSearchOptions.containerPackageId <- AnnotationSearchOptions.ContainerPackageId: 
            targetTypes = Convert_ToWS_Array_AnnotationTargetType(input.TargetTypes), // AnnotationSearchOptions.targetTypes <- AnnotationSearchOptions.TargetTypes: 
            targetItemPackage = Convert_ToWS_String(input.TargetItemPackage), // AnnotationSearchOptions.targetItemPackage <- AnnotationSearchOptions.TargetItemPackage: 
            };
            
        }

        /// <summary>
        /// The object initializer runs in order, so the target kind is converted first. An
        /// undefined targetType throws ArgumentException before id and name are read.
        /// </summary>
        private RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo Convert_ToCore_AnnotationTargetInfo(AnnotationTargetInfo input) 
        {
            return new RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo
            {
            TargetType = Convert_ToCore_AnnotationTargetType(input.targetType), // AnnotationTargetInfo.TargetType <- AnnotationTargetInfo.targetType: 
            Id = Convert_ToCore_String(input.id),                       // AnnotationTargetInfo.Id <- AnnotationTargetInfo.id: 
            Name = Convert_ToCore_String(input.name),                   // AnnotationTargetInfo.Name <- AnnotationTargetInfo.name: 
            };
            
        }
        
        /// <summary>
        /// The reverse mapping for outgoing data, with the same rule that an unknown TargetType
        /// throws before any other field is copied.
        /// </summary>
        private AnnotationTargetInfo Convert_ToWS_AnnotationTargetInfo(RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo input) 
        {
            return new AnnotationTargetInfo
            {
            targetType = Convert_ToWS_AnnotationTargetType(input.TargetType), // AnnotationTargetInfo.targetType <- AnnotationTargetInfo.TargetType: 
            id = Convert_ToWS_String(input.Id),                       // AnnotationTargetInfo.id <- AnnotationTargetInfo.Id: 
            name = Convert_ToWS_String(input.Name),                   // AnnotationTargetInfo.name <- AnnotationTargetInfo.Name: 
            };
            
        }

        /// <summary>
        /// Behaves like the other array converters: null becomes empty, and order and length are
        /// kept.
        /// </summary>
        private RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo[] Convert_ToCore_Array_AnnotationTargetInfo(AnnotationTargetInfo[] input) 
        {
            if (input == null)
            {
            return new RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo[0];
            }

            List<RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo> result = new List<RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo>();
            for (int inputIndex = 0; inputIndex < input.Length; inputIndex++)
            {
            result.Add(Convert_ToCore_AnnotationTargetInfo(input[inputIndex]));
            }
            return result.ToArray();
            
        }
        
        /// <summary>
        /// Outgoing version of the array conversion above, also returning an empty array for null
        /// input.
        /// </summary>
        private AnnotationTargetInfo[] Convert_ToWS_Array_AnnotationTargetInfo(RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo[] input) 
        {
            if (input == null)
            {
            return new AnnotationTargetInfo[0];
            }

            List<AnnotationTargetInfo> result = new List<AnnotationTargetInfo>();
            for (int inputIndex = 0; inputIndex < input.Length; inputIndex++)
            {
            result.Add(Convert_ToWS_AnnotationTargetInfo(input[inputIndex]));
            }
            return result.ToArray();
            
        }
        /// <summary>
        /// Maps each of the six known target kinds by member name, so the two enums need not share
        /// numeric values. Any other value, such as an integer cast to the enum that names no
        /// member, falls through to the throw below.
        /// </summary>
        private RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType Convert_ToCore_AnnotationTargetType(AnnotationTargetType input) 
        {
            switch (input)
            {
            case AnnotationTargetType.Package:
            return RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.Package;
            case AnnotationTargetType.AttrType:
            return RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.AttrType;
            case AnnotationTargetType.ObjType:
            return RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.ObjType;
            case AnnotationTargetType.RelType:
            return RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.RelType;
            case AnnotationTargetType.ObjAttrDef:
            return RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.ObjAttrDef;
            case AnnotationTargetType.RelAttrDef:
            return RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.RelAttrDef;
            }
        
            // Gives "input" as the parameter name. When this converter runs inside an endpoint's
            // try block, the ArgumentException is caught there and turned into a failed
            // ServiceResult.
            throw new ArgumentException("Unexpected value!", "input");
            
        }
        
        /// <summary>
        /// Uses the same six cases in the outgoing direction. A core value outside them throws
        /// instead of sending an unmapped value to the client.
        /// </summary>
        private AnnotationTargetType Convert_ToWS_AnnotationTargetType(RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType input) 
        {
            switch (input)
            {
            case RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.Package:
            return AnnotationTargetType.Package;
            case RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.AttrType:
            return AnnotationTargetType.AttrType;
            case RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.ObjType:
            return AnnotationTargetType.ObjType;
            case RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.RelType:
            return AnnotationTargetType.RelType;
            case RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.ObjAttrDef:
            return AnnotationTargetType.ObjAttrDef;
            case RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.RelAttrDef:
            return AnnotationTargetType.RelAttrDef;
            }
        
            throw new ArgumentException("Unexpected value!", "input");
            
        }

        /// <summary>
        /// Converts element by element, so one undefined value anywhere in the array aborts the
        /// whole conversion with ArgumentException. No partial array is returned.
        /// </summary>
        private RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType[] Convert_ToCore_Array_AnnotationTargetType(AnnotationTargetType[] input) 
        {
            if (input == null)
            {
            return new RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType[0];
            }

            List<RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType> result = new List<RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType>();
            for (int inputIndex = 0; inputIndex < input.Length; inputIndex++)
            {
            result.Add(Convert_ToCore_AnnotationTargetType(input[inputIndex]));
            }
            return result.ToArray();
            
        }
        
        /// <summary>
        /// Outgoing version with the same rules: null becomes empty, and one unknown value aborts
        /// the whole array.
        /// </summary>
        private AnnotationTargetType[] Convert_ToWS_Array_AnnotationTargetType(RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType[] input) 
        {
            if (input == null)
            {
            return new AnnotationTargetType[0];
            }

            List<AnnotationTargetType> result = new List<AnnotationTargetType>();
            for (int inputIndex = 0; inputIndex < input.Length; inputIndex++)
            {
            result.Add(Convert_ToWS_AnnotationTargetType(input[inputIndex]));
            }
            return result.ToArray();
            
        }
        /// <summary>
        /// Copies the definition's own fields together with a flattened copy of its attribute
        /// type's id, name, display name, unit, range spec and value type. storageType and
        /// attrTypeValueType go through enum converters that throw on undefined values.
        /// </summary>
        private RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo Convert_ToCore_AttrDefInfo(AttrDefInfo input) 
        {
            return new RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo
            {
            Id = Convert_ToCore_String(input.id),                       // AttrDefInfo.Id <- AttrDefInfo.id: 
            Name = Convert_ToCore_String(input.name),                   // AttrDefInfo.Name <- AttrDefInfo.name: 
            DisplayName = Convert_ToCore_String(input.displayName),     // AttrDefInfo.DisplayName <- AttrDefInfo.displayName: 
            Description = Convert_ToCore_String(input.description),     // AttrDefInfo.Description <- AttrDefInfo.description: 
            StorageType = Convert_ToCore_AttrStorageType(input.storageType), // AttrDefInfo.StorageType <- AttrDefInfo.storageType: 
            ObjTypeId = Convert_ToCore_String(input.objTypeId),         // AttrDefInfo.ObjTypeId <- AttrDefInfo.objTypeId: 
            AttrTypeId = Convert_ToCore_String(input.attrTypeId),       // AttrDefInfo.AttrTypeId <- AttrDefInfo.attrTypeId: 
            AttrTypeName = Convert_ToCore_String(input.attrTypeName),   // AttrDefInfo.AttrTypeName <- AttrDefInfo.attrTypeName: 
            AttrTypeDisplayName = Convert_ToCore_String(input.attrTypeDisplayName), // AttrDefInfo.AttrTypeDisplayName <- AttrDefInfo.attrTypeDisplayName: 
            AttrTypeUom = Convert_ToCore_String(input.attrTypeUom),     // AttrDefInfo.AttrTypeUom <- AttrDefInfo.attrTypeUom: 
            AttrTypeRangeSpec = Convert_ToCore_String(input.attrTypeRangeSpec), // AttrDefInfo.AttrTypeRangeSpec <- AttrDefInfo.attrTypeRangeSpec: 
            AttrTypeValueType = Convert_ToCore_AttrValueType(input.attrTypeValueType), // AttrDefInfo.AttrTypeValueType <- AttrDefInfo.attrTypeValueType: 
            };
            
        }
        
        /// <summary>
        /// The outgoing copy of the same flattened definition. StorageType and AttrTypeValueType
        /// must hold defined values or the enum converters throw.
        /// </summary>
        private AttrDefInfo Convert_ToWS_AttrDefInfo(RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo input) 
        {
            return new AttrDefInfo
            {
            id = Convert_ToWS_String(input.Id),                       // AttrDefInfo.id <- AttrDefInfo.Id: 
            name = Convert_ToWS_String(input.Name),                   // AttrDefInfo.name <- AttrDefInfo.Name: 
            displayName = Convert_ToWS_String(input.DisplayName),     // AttrDefInfo.displayName <- AttrDefInfo.DisplayName: 
            description = Convert_ToWS_String(input.Description),     // AttrDefInfo.description <- AttrDefInfo.Description: 
            storageType = Convert_ToWS_AttrStorageType(input.StorageType), // AttrDefInfo.storageType <- AttrDefInfo.StorageType: 
            objTypeId = Convert_ToWS_String(input.ObjTypeId),         // AttrDefInfo.objTypeId <- AttrDefInfo.ObjTypeId: 
            attrTypeId = Convert_ToWS_String(input.AttrTypeId),       // AttrDefInfo.attrTypeId <- AttrDefInfo.AttrTypeId: 
            attrTypeName = Convert_ToWS_String(input.AttrTypeName),   // AttrDefInfo.attrTypeName <- AttrDefInfo.AttrTypeName: 
            attrTypeDisplayName = Convert_ToWS_String(input.AttrTypeDisplayName), // AttrDefInfo.attrTypeDisplayName <- AttrDefInfo.AttrTypeDisplayName: 
            attrTypeUom = Convert_ToWS_String(input.AttrTypeUom),     // AttrDefInfo.attrTypeUom <- AttrDefInfo.AttrTypeUom: 
            attrTypeRangeSpec = Convert_ToWS_String(input.AttrTypeRangeSpec), // AttrDefInfo.attrTypeRangeSpec <- AttrDefInfo.AttrTypeRangeSpec: 
            attrTypeValueType = Convert_ToWS_AttrValueType(input.AttrTypeValueType), // AttrDefInfo.attrTypeValueType <- AttrDefInfo.AttrTypeValueType: 
            };
            
        }

        /// <summary>
        /// Same null-to-empty and order-keeping behaviour as the other array converters.
        /// </summary>
        private RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo[] Convert_ToCore_Array_AttrDefInfo(AttrDefInfo[] input) 
        {
            if (input == null)
            {
            return new RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo[0];
            }

            List<RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo> result = new List<RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo>();
            for (int inputIndex = 0; inputIndex < input.Length; inputIndex++)
            {
            result.Add(Convert_ToCore_AttrDefInfo(input[inputIndex]));
            }
            return result.ToArray();
            
        }
        
        /// <summary>
        /// Outgoing array version; a null input gives a zero-length array.
        /// </summary>
        private AttrDefInfo[] Convert_ToWS_Array_AttrDefInfo(RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo[] input) 
        {
            if (input == null)
            {
            return new AttrDefInfo[0];
            }

            List<AttrDefInfo> result = new List<AttrDefInfo>();
            for (int inputIndex = 0; inputIndex < input.Length; inputIndex++)
            {
            result.Add(Convert_ToWS_AttrDefInfo(input[inputIndex]));
            }
            return result.ToArray();
            
        }
        /// <summary>
        /// Maps eight comparison kinds by name, including None. None is an ordinary member here and
        /// converts like the others rather than being treated as missing.
        /// </summary>
        private RaltaDor.IceNet.Domain.Development.Service.AttrQueryType Convert_ToCore_AttrQueryType(AttrQueryType input) 
        {
            switch (input)
            {
            case AttrQueryType.None:
            return RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.None;
            case AttrQueryType.Equal:
            return RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Equal;
            case AttrQueryType.Like:
            return RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Like;
            case AttrQueryType.Between:
            return RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Between;
            case AttrQueryType.Less:
            return RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Less;
            case AttrQueryType.LessEqual:
            return RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.LessEqual;
            case AttrQueryType.Greater:
            return RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Greater;
            case AttrQueryType.GreaterEqual:
            return RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.GreaterEqual;
            }
        
            // Reached only when the value matches none of the eight cases above.
            throw new ArgumentException("Unexpected value!", "input");
            
        }
        
        /// <summary>
        /// The outgoing mapping uses the same eight names, so a round trip through both converters
        /// returns the original member.
        /// </summary>
        private AttrQueryType Convert_ToWS_AttrQueryType(RaltaDor.IceNet.Domain.Development.Service.AttrQueryType input) 
        {
            switch (input)
            {
            case RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.None:
            return AttrQueryType.None;
            case RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Equal:
            return AttrQueryType.Equal;
            case RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Like:
            return AttrQueryType.Like;
            case RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Between:
            return AttrQueryType.Between;
            case RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Less:
            return AttrQueryType.Less;
            case RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.LessEqual:
            return AttrQueryType.LessEqual;
            case RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.Greater:
            return AttrQueryType.Greater;
            case RaltaDor.IceNet.Domain.Development.Service.AttrQueryType.GreaterEqual:
            return AttrQueryType.GreaterEqual;
            }
        
            throw new ArgumentException("Unexpected value!", "input");
            
        }
        /// <summary>
        /// Recognises three storage kinds. Bulk, for example, maps to the core Bulk, while a
        /// numeric value that names none of the three members throws below.
        /// </summary>
        private RaltaDor.IceNet.Domain.Development.Service.AttrStorageType Convert_ToCore_AttrStorageType(AttrStorageType input) 
        {
            switch (input)
            {
            case AttrStorageType.Standard:
            return RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Standard;
            case AttrStorageType.Bulk:
            return RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Bulk;
            case AttrStorageType.Table:
            return RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Table;
            }
        
            throw new ArgumentException("Unexpected value!", "input");
            
        }
        
        /// <summary>
        /// The outgoing mapping uses the same three cases and throws on any other core value.
        /// </summary>
        private AttrStorageType Convert_ToWS_AttrStorageType(RaltaDor.IceNet.Domain.Development.Service.AttrStorageType input) 
        {
            switch (input)
            {
            case RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Standard:
            return AttrStorageType.Standard;
            case RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Bulk:
            return AttrStorageType.Bulk;
            case RaltaDor.IceNet.Domain.Development.Service.AttrStorageType.Table:
            return AttrStorageType.Table;
            }
        
            throw new ArgumentException("Unexpected value!", "input");
            
        }
        /// <summary>
        /// valueType goes through Convert_ToCore_AttrValueType. uom and rangeSpec are copied as
        /// plain strings, with no parsing or validation here.
        /// </summary>
        private RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo Convert_ToCore_AttrTypeInfo(AttrTypeInfo input) 
        {
            return new RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo
            {
            Id = Convert_ToCore_String(input.id),                       // AttrTypeInfo.Id <- AttrTypeInfo.id: 
            Name = Convert_ToCore_String(input.name),                   // AttrTypeInfo.Name <- AttrTypeInfo.name: 
            DisplayName = Convert_ToCore_String(input.displayName),     // AttrTypeInfo.DisplayName <- AttrTypeInfo.displayName: 
            Description = Convert_ToCore_String(input.description),     // AttrTypeInfo.Description <- AttrTypeInfo.description: 
            PackageId = Convert_ToCore_String(input.packageId),         // AttrTypeInfo.PackageId <- AttrTypeInfo.packageId: 
            ValueType = Convert_ToCore_AttrValueType(input.valueType),  // AttrTypeInfo.ValueType <- AttrTypeInfo.valueType: 
            Uom = Convert_ToCore_String(input.uom),                     // AttrTypeInfo.Uom <- AttrTypeInfo.uom: 
            RangeSpec = Convert_ToCore_String(input.rangeSpec),         // AttrTypeInfo.RangeSpec <- AttrTypeInfo.rangeSpec: 
            };
            
        }
        
        /// <summary>
        /// The reverse copy of the same eight fields. Only ValueType can fail, through its enum
        /// converter.
        /// </summary>
        private AttrTypeInfo Convert_ToWS_AttrTypeInfo(RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo input) 
        {
            return new AttrTypeInfo
            {
            id = Convert_ToWS_String(input.Id),                       // AttrTypeInfo.id <- AttrTypeInfo.Id: 
            name = Convert_ToWS_String(input.Name),                   // AttrTypeInfo.name <- AttrTypeInfo.Name: 
            displayName = Convert_ToWS_String(input.DisplayName),     // AttrTypeInfo.displayName <- AttrTypeInfo.DisplayName: 
            description = Convert_ToWS_String(input.Description),     // AttrTypeInfo.description <- AttrTypeInfo.Description: 
            packageId = Convert_ToWS_String(input.PackageId),         // AttrTypeInfo.packageId <- AttrTypeInfo.PackageId: 
            valueType = Convert_ToWS_AttrValueType(input.ValueType),  // AttrTypeInfo.valueType <- AttrTypeInfo.ValueType: 
            uom = Convert_ToWS_String(input.Uom),                     // AttrTypeInfo.uom <- AttrTypeInfo.Uom: 
            rangeSpec = Convert_ToWS_String(input.RangeSpec),         // AttrTypeInfo.rangeSpec <- AttrTypeInfo.RangeSpec: 
            };
            
        }

        /// <summary>
        /// Null input gives an empty array; otherwise each entry is converted in place order.
        /// </summary>
        private RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo[] Convert_ToCore_Array_AttrTypeInfo(AttrTypeInfo[] input) 
        {
            if (input == null)
            {
            return new RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo[0];
            }

            List<RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo> result = new List<RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo>();
            for (int inputIndex = 0; inputIndex < input.Length; inputIndex++)
            {
            result.Add(Convert_ToCore_AttrTypeInfo(input[inputIndex]));
            }
            return result.ToArray();
            
        }
        
        private AttrTypeInfo[] Convert_ToWS_Array_AttrTypeInfo(RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo[] input) 
        {
            if (input == null)
            {
            return new AttrTypeInfo[0];
            }

            List<AttrTypeInfo> result = new List<AttrTypeInfo>();
            for (int inputIndex = 0; inputIndex < input.Length; inputIndex++)
            {
            result.Add(Convert_ToWS_AttrTypeInfo(input[inputIndex]));
            }
            return result.ToArray();
            
        }
        /// <summary>
        /// No parsing or check against attrValueType is done here. The value string and the
        /// isValueAssigned flag are copied independently of each other.
        /// </summary>
        private RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo Convert_ToCore_AttrValueInfo(AttrValueInfo input) 
        {
            return new RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo
            {
            AttrDefId = Convert_ToCore_String(input.attrDefId),         // AttrValueInfo.AttrDefId <- AttrValueInfo.attrDefId: 
            AttrTypeId = Convert_ToCore_String(input.attrTypeId),       // AttrValueInfo.AttrTypeId <- AttrValueInfo.attrTypeId: 
            AttrValueType = Convert_ToCore_AttrValueType(input.attrValueType), // AttrValueInfo.AttrValueType <- AttrValueInfo.attrValueType: 
            IsValueAssigned = Convert_ToCore_Boolean(input.isValueAssigned), // AttrValueInfo.IsValueAssigned <- AttrValueInfo.isValueAssigned: 
            Value = Convert_ToCore_String(input.value),                 // AttrValueInfo.Value <- AttrValueInfo.value: 
            };
            
        }
        
        /// <summary>
        /// Outgoing copy of the same five fields, again without checking the value against its
        /// declared type.
        /// </summary>
        private AttrValueInfo Convert_ToWS_AttrValueInfo(RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo input) 
        {
            return new AttrValueInfo
            {
            attrDefId = Convert_ToWS_String(input.AttrDefId),         // AttrValueInfo.attrDefId <- AttrValueInfo.AttrDefId: 
            attrTypeId = Convert_ToWS_String(input.AttrTypeId),       // AttrValueInfo.attrTypeId <- AttrValueInfo.AttrTypeId: 
            attrValueType = Convert_ToWS_AttrValueType(input.AttrValueType), // AttrValueInfo.attrValueType <- AttrValueInfo.AttrValueType: 
            isValueAssigned = Convert_ToWS_Boolean(input.IsValueAssigned), // AttrValueInfo.isValueAssigned <- AttrValueInfo.IsValueAssigned: 
            value = Convert_ToWS_String(input.Value),                 // AttrValueInfo.value <- AttrValueInfo.Value: 
            };
            
        }

        /// <summary>
        /// Same null-to-empty and order-keeping behaviour; a null element fails inside
        /// Convert_ToCore_AttrValueInfo.
        /// </summary>
        private RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo[] Convert_ToCore_Array_AttrValueInfo(AttrValueInfo[] input) 
        {
            if (input == null)
            {
            return new RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo[0];
            }

            List<RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo> result = new List<RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo>();
            for (int inputIndex = 0; inputIndex < input.Length; inputIndex++)
            {
            result.Add(Convert_ToCore_AttrValueInfo(input[inputIndex]));
            }
            return result.ToArray();
            
        }
        
        private AttrValueInfo[] Convert_ToWS_Array_AttrValueInfo(RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo[] input) 
        {
            if (input == null)
            {
            return new AttrValueInfo[0];
            }

            List<AttrValueInfo> result = new List<AttrValueInfo>();
            for (int inputIndex = 0; inputIndex < input.Length; inputIndex++)
            {
            result.Add(Convert_ToWS_AttrValueInfo(input[inputIndex]));
            }
            return result.ToArray();
            
        }
        /// <summary>
        /// Unlike the other enum converters here, the core value type comes from
        /// RaltaDor.IceNet.Core.Model. The attribute definition, attribute type and attribute value
        /// converters above all share this converter.
        /// </summary>
        private RaltaDor.IceNet.Core.Model.AttrValueType Convert_ToCore_AttrValueType(AttrValueType input) 
        {
            switch (input)
            {
            case AttrValueType.String:
            return RaltaDor.IceNet.Core.Model.AttrValueType.String;
            case AttrValueType.Enum:
            return RaltaDor.IceNet.Core.Model.AttrValueType.Enum;
            case AttrValueType.Bool:
            return RaltaDor.IceNet.Core.Model.AttrValueType.Bool;
            case AttrValueType.Integer:
            return RaltaDor.IceNet.Core.Model.AttrValueType.Integer;
            case AttrValueType.Real:
            return RaltaDor.IceNet.Core.Model.AttrValueType.Real;
            case AttrValueType.DateTime:
            return RaltaDor.IceNet.Core.Model.AttrValueType.DateTime;
            }
        
            // Reached for any value outside the six value kinds. A bad value type in any of the
            // three attribute converters therefore surfaces as this ArgumentException.
            throw new ArgumentException("Unexpected value!", "input");
            
        }
        
        /// <summary>
        /// Reverse mapping over the same six kinds; an unlisted core value throws below.
        /// </summary>
        private AttrValueType Convert_ToWS_AttrValueType(RaltaDor.IceNet.Core.Model.AttrValueType input) 
        {
            switch (input)
            {
            case RaltaDor.IceNet.Core.Model.AttrValueType.String:
            return AttrValueType.String;
            case RaltaDor.IceNet.Core.Model.AttrValueType.Enum:
            return AttrValueType.Enum;
            case RaltaDor.IceNet.Core.Model.AttrValueType.Bool:
            return AttrValueType.Bool;
            case RaltaDor.IceNet.Core.Model.AttrValueType.Integer:
            return AttrValueType.Integer;
            case RaltaDor.IceNet.Core.Model.AttrValueType.Real:
            return AttrValueType.Real;
            case RaltaDor.IceNet.Core.Model.AttrValueType.DateTime:
            return AttrValueType.DateTime;
            }
        
            throw new ArgumentException("Unexpected value!", "input");
            
        }
        /// <summary>
        /// Carries a party and its authorization as a 32-bit integer. partyType goes through
        /// Convert_ToCore_PartyType and authorization through Convert_ToCore_Int32; no range check
        /// is applied to the integer here.
        /// </summary>
        private RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo Convert_ToCore_AuthAssignmentInfo(AuthAssignmentInfo input) 
        {
            return new RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo
            {
            PartyId = Convert_ToCore_String(input.partyId),             // AuthAssignmentInfo.PartyId <- AuthAssignmentInfo.partyId: 
            PartyName = Convert_ToCore_String(input.partyName),         // AuthAssignmentInfo.PartyName <- AuthAssignmentInfo.partyName: 
            PartyType = Convert_ToCore_PartyType(input.partyType),      // AuthAssignmentInfo.PartyType <- AuthAssignmentInfo.partyType: 
            Authorization = Convert_ToCore_Int32(input.authorization),  // AuthAssignmentInfo.Authorization <- AuthAssignmentInfo.authorization: 
            };
            
        }
        
        /// <summary>
        /// The outgoing counterpart, copying the same four fields with the matching ToWS
        /// converters.
        /// </summary>
        private AuthAssignmentInfo Convert_ToWS_AuthAssignmentInfo(RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo input) 
        {
            return new AuthAssignmentInfo
            {
            partyId = Convert_ToWS_String(input.PartyId),             // AuthAssignmentInfo.partyId <- AuthAssignmentInfo.PartyId: 
            partyName = Convert_ToWS_String(input.PartyName),         // AuthAssignmentInfo.partyName <- AuthAssignmentInfo.PartyName: 
            partyType = Convert_ToWS_PartyType(input.PartyType),      // AuthAssignmentInfo.partyType <- AuthAssignmentInfo.PartyType: 
            authorization = Convert_ToWS_Int32(input.Authorization),  // AuthAssignmentInfo.authorization <- AuthAssignmentInfo.Authorization: 
            };
            
        }

        #endregion
    }

}
